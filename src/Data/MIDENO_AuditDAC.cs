/*
 * Reads module names for a page and writes the audit tables: session rows in usersession, keyed by
 * session ID, and action rows in audittrail that carry that session ID. The four audit inserts
 * share one private insert. They differ only in what they put in the record, old-value and
 * new-value columns, passing empty strings where a kind has nothing to record.
 */
using Business.Entities;

namespace MIDENO.Business.Data
{
    /// <summary>
    /// Writes the audit trail: a session row per login, an action row per registered action.
    /// Times come as "yyyy-MM-dd HH:mm:ss" strings.
    /// </summary>
    public class MIDENO_AuditDAC
    {
        /// <summary>
        /// Null when no module row has the page, since DB.Scalar returns null when there is no row.
        /// </summary>
        public string mainmodule_Select(string page)
        {
            return (string)DB.Scalar("SELECT mainmodule FROM module WHERE page = $1", page);
        }

        public string submodule_Select(string page)
        {
            return (string)DB.Scalar("SELECT submodule FROM module WHERE page = $1", page);
        }

        public void session_Login(MIDENO_UserTrail trail)
        {
            DB.Execute("INSERT INTO usersession (sessionid, userid, logintime) VALUES ($1, $2, $3::timestamp)",
                trail.SessionID, trail.UserID, trail.LoginTime);
        }

        public void session_Logout(MIDENO_UserTrail trail)
        {
            DB.Execute("UPDATE usersession SET logouttime = $2::timestamp WHERE sessionid = $1", trail.SessionID, trail.LogoutTime);
        }

        public void auditNew_Insert(MIDENO_UserTrail trail)
        {
            insert(trail, trail.RequiredID, "", "");
        }

        public void auditEdit_Insert(MIDENO_UserTrail trail)
        {
            insert(trail, trail.EditTitle, trail.OldValue, trail.NewValue);
        }

        public void auditAction_Insert(MIDENO_UserTrail trail)
        {
            insert(trail, "", "", "");
        }

        public void auditKeywordEdit_Insert(MIDENO_UserTrail trail)
        {
            insert(trail, "", trail.OldMappingValue, trail.NewMappingValue);
        }

        private void insert(MIDENO_UserTrail trail, string recordID, string oldValue, string newValue)
        {
            // The action date string is cast to timestamp in SQL, so it must be in a form
            // PostgreSQL can parse.
            DB.Execute("INSERT INTO audittrail (sessionid, module, action, actiondate, recordid, oldvalue, newvalue) VALUES ($1, $2, $3, $4::timestamp, $5, $6, $7)",
                trail.SessionID, trail.Module, trail.ActionName, trail.ActionDate, recordID, oldValue, newValue);
        }
    }
}
