/*
 * Plain data carriers passed between the portal's business and data classes. They cover users,
 * groups, departments, keywords, report filters, blocked and whitelisted numbers, audit-log
 * searches and transaction types. The carriers hold no logic. mySession is the one piece of shared
 * state: its static properties hold a single value for the whole process.
 */
using System.Collections.Generic;

namespace Business.Entities
{
    public class MIDENO_User
    {
        public int ID { get; set; }
        public string UserID { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// MIDENO_UserDAC compares this text with the stored column using plain SQL equality.
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// Text. MIDENO_TransTypeDAC checks group ids "3", "4" and "8" to "12" to limit transaction
        /// types to a department.
        /// </summary>
        public string GroupID { get; set; }
        public string DeptCode { get; set; }
    }

    public class MIDENO_Group
    {
        public string GroupID { get; set; }
        public string GroupName { get; set; }
    }

    public class MIDENO_Department
    {
        public int DeptID { get; set; }
        public string DepartCode { get; set; }
        public string DepartName { get; set; }
        public string DepartDescription { get; set; }
    }

    public class MIDENO_Keyword
    {
        public string DeptCode { get; set; }
        public string Country { get; set; }
        public string ShortCode { get; set; }
        public string Keyword { get; set; }
        public string Description { get; set; }
    }

    public class MIDENO_Report
    {
        /// <summary>
        /// "-1", empty or null means every department in MIDENO_ReportDAC's filters.
        /// </summary>
        public string DeptCode { get; set; }
        public string Shortcode { get; set; }
    }

    public class MIDENO_BlockNo
    {
        public string PhoneNo { get; set; }
    }

    public class MIDENO_Whitelist
    {
        public int ID { get; set; }
        public string Msisdn { get; set; }
    }

    public class MIDENO_AuditLog
    {
        public string SessionID { get; set; }
        public string UserID { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }

    /// <summary>
    /// The two APIs that send through the push API.
    /// </summary>
    public enum ApiTypes
    {
        /// <summary>
        /// These numbers are the values stored in transtype.apitype. MIDENO_TransTypeDAC shows 0 as
        /// Kiosk and anything else as MRT.
        /// </summary>
        Kiosk = 0,
        MRT = 1
    }

    public class TransType
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public ApiTypes ApiTypes { get; set; }
        /// <summary>
        /// Starts as an empty list, so it is not null unless set so. MIDENO_TransTypeDAC's lookups
        /// do not fill it; SelectInvolvedDepartments supplies the departments.
        /// </summary>
        public List<MIDENO_Department> InvolvedDepartments { get; set; } = new List<MIDENO_Department>();
    }

    /// <summary>
    /// Stands in for the web session: the calling page sets the signed-in user's group and its
    /// own page name.
    /// </summary>
    public static class mySession
    {
        /// <summary>
        /// Static, so every caller in the process reads and overwrites the same value.
        /// </summary>
        public static string GroupID { get; set; }
        public static string PageName { get; set; }
    }
}
