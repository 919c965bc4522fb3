using System;
using System.Data;
using System.Linq;
using Business.Entities;
using MIDENO.Business.Components;
using MIDENO.Business.Data;
using SmsGateway;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MIDENO.Tests
{
    /// <summary>
    /// Reference rows that no component creates, unique names, so the tests run in any order on one database, and the gateway stand-in
    /// that the sending components talk to (127.0.0.1:5081, as App.config says).
    /// </summary>
    static class TestDb
    {
        private static readonly Lazy<Gateway> gateway = new Lazy<Gateway>(() => new Gateway("http://127.0.0.1:5081/"));

        public static void StartGateway()
        {
            _ = gateway.Value;
        }

        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static string[] Column(DataTable dt, int index = 0)
        {
            return dt.Rows.Cast<DataRow>().Select(r => r[index].ToString()).ToArray();
        }

        public static string ShortCode(string country, string category)
        {
            string shortcode = Unique("S");
            DB.Execute("INSERT INTO shortcode VALUES ($1, $2, $3)", shortcode, country, category);
            return shortcode;
        }

        public static string Department()
        {
            string code = Unique("D");
            new MIDENO_DepartmentBC().insertDepartment(new MIDENO_Department { DepartCode = code, DepartName = "Dept " + code });
            return code;
        }

        /// <summary>
        /// Creates a user of the group and department; returns its login.
        /// </summary>
        public static string User(string groupID, string deptCode)
        {
            string login = Unique("u");
            new MIDENO_UserBC().CreateNew(new MIDENO_User { UserID = login, UserName = "Ann", Password = "pw", GroupID = groupID, DeptCode = deptCode });
            return login;
        }

        public static MIDENO_UserTrail Login(string userID)
        {
            MIDENO_UserTrail trail = new MIDENO_UserTrail { SessionID = Unique("s") };
            new MIDENO_AuditBC().UserLogin(userID, trail);
            return trail;
        }
    }
}
