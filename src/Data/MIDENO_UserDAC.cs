/*
 * Reads and writes portal users in the users table. Lookups map the first row through toUser and
 * give null when nothing matches. The two lookups that take a password also require the active
 * flag, while the lookup by key alone returns inactive users too. Update leaves the password alone
 * and UpdatePassword changes only the password, so a full save of a new password needs both calls.
 */
using System;
using System.Data;
using Business.Entities;

namespace MIDENO.Business.Data
{
    public class MIDENO_UserDAC
    {
        /// <summary>
        /// Ends with a space so that each caller can append its WHERE clause directly.
        /// </summary>
        private const string columns = "SELECT id, userid, username, password, groupid, deptcode FROM users ";

        public MIDENO_User Find(string userid, string password)
        {
            return toUser(DB.Table(columns + "WHERE userid = $1 AND password = $2 AND active", userid, password));
        }

        public MIDENO_User FindByUID(string id, string password)
        {
            // The key arrives as text and is cast to int in SQL. A non-numeric id makes PostgreSQL
            // raise a cast error rather than return no row.
            return toUser(DB.Table(columns + "WHERE id = $1::int AND password = $2 AND active", id, password));
        }

        public MIDENO_User Find(string keyid)
        {
            // Has no active test, unlike the two lookups above.
            return toUser(DB.Table(columns + "WHERE id = $1::int", keyid));
        }

        public bool Delete(string id)
        {
            return DB.Execute("DELETE FROM users WHERE id = $1::int", id) > 0;
        }

        public bool IsDuplicateUserID(string userID)
        {
            return DB.Scalar("SELECT 1 FROM users WHERE userid = $1", userID) != null;
        }

        /// <summary>
        /// Returns the new user's key.
        /// </summary>
        public int CreateNew(MIDENO_User user)
        {
            return Convert.ToInt32(DB.Scalar("INSERT INTO users (userid, username, password, groupid, deptcode) VALUES ($1, $2, $3, $4, $5) RETURNING id",
                user.UserID, user.UserName, user.Password, user.GroupID, user.DeptCode));
        }

        public bool Update(MIDENO_User user)
        {
            // password is not in the SET list, so it keeps its stored value.
            return DB.Execute("UPDATE users SET userid = $1, username = $2, groupid = $3, deptcode = $4 WHERE id = $5",
                user.UserID, user.UserName, user.GroupID, user.DeptCode, user.ID) > 0;
        }

        public bool UpdatePassword(MIDENO_User user)
        {
            return DB.Execute("UPDATE users SET password = $1 WHERE id = $2", user.Password, user.ID) > 0;
        }

        public DataSet GetAll()
        {
            return DB.Set("SELECT id, userid, username, groupid, deptcode, active FROM users ORDER BY userid");
        }

        /// <summary>
        /// Users whose login or name contains the text.
        /// </summary>
        public DataSet SearchData(string condition)
        {
            // ILIKE makes the search case-insensitive. An empty condition matches every user. A %
            // or _ typed in the text acts as a wildcard.
            return DB.Set("SELECT id, userid, username, groupid, deptcode, active FROM users WHERE userid ILIKE '%' || $1 || '%' OR username ILIKE '%' || $1 || '%' ORDER BY userid", condition);
        }

        private static MIDENO_User toUser(DataTable dt)
        {
            if (dt.Rows.Count == 0)
                return null;
            DataRow dr = dt.Rows[0];
            return new MIDENO_User
            {
                ID = (int)dr["id"],
                UserID = dr["userid"].ToString(),
                UserName = dr["username"].ToString(),
                Password = dr["password"].ToString(),
                GroupID = dr["groupid"] as string,
                DeptCode = dr["deptcode"] as string
            };
        }
    }
}
