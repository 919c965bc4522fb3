/*
 * Reads back the audit tables for display, formatting every timestamp with one to_char pattern and
 * quoting the aliases so the headers keep their case and spaces.
 */
using System.Data;
using Business.Entities;

namespace MIDENO.Business.Data
{
    public class MIDENO_AuditLogDAC
    {
        /// <summary>
        /// PostgreSQL to_char pattern; HH24 gives a 24-hour clock, matching the "yyyy-MM-dd
        /// HH:mm:ss" strings the audit writer stores.
        /// </summary>
        private const string time = "'YYYY-MM-DD HH24:MI:SS'";

        /// <summary>
        /// Sessions of the user that began between the two dates ("yyyy-MM-dd", both included);
        /// an empty user or date is no filter.
        /// </summary>
        public DataSet RetrieveData_simple(MIDENO_AuditLog auditLog)
        {
            // Empty strings become NULL through NULLIF and then open bounds. The end date has one
            // day added so its whole day counts: an end date of the 5th keeps logins before the
            // 6th.
            return DB.Set("SELECT sessionid, userid, to_char(logintime, " + time + ") AS \"loginDate\", to_char(logouttime, " + time + ") AS \"logoutDate\" FROM usersession " +
                "WHERE ($1 = '' OR userid = $1) AND logintime >= COALESCE(NULLIF($2, '')::date, '-infinity') AND logintime < COALESCE(NULLIF($3, '')::date + 1, 'infinity') ORDER BY logintime DESC",
                auditLog.UserID ?? "", auditLog.StartDate ?? "", auditLog.EndDate ?? "");
        }

        public DataTable UserDetail_Select(MIDENO_AuditLog detail)
        {
            return DB.Table("SELECT userid AS \"userID\", to_char(logintime, " + time + ") AS \"loginDate\", to_char(logouttime, " + time + ") AS \"logoutDate\" FROM usersession WHERE sessionid = $1",
                detail.SessionID);
        }

        public DataTable UserSession_Select(MIDENO_AuditLog detail)
        {
            return DB.Table("SELECT module AS \"Module\", action AS \"Action\", to_char(actiondate, " + time + ") AS \"Date\", recordid AS \"Record\", " +
                "oldvalue AS \"Old Value\", newvalue AS \"New Value\" FROM audittrail WHERE sessionid = $1 ORDER BY id", detail.SessionID);
        }
    }
}
