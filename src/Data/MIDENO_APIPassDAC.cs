using System.Data;
using System.Web;

namespace MIDENO.Business.Data
{
    /// <summary>
    /// The API accounts that callers of the web API sign in with.
    /// </summary>
    public class MIDENO_APIPassDAC
    {
        public bool getMIDENOUserPass(string user, string pass)
        {
            return DB.Scalar("SELECT 1 FROM apiaccount WHERE userid = $1 AND password = $2", user, pass) != null;
        }

        public bool updateMIDENOPass(string user, string pass)
        {
            return DB.Execute("UPDATE apiaccount SET password = $2 WHERE userid = $1", user, pass) > 0;
        }

        /// <summary>
        /// "user=..&amp;pass=.." of the account used for resends; empty when none is marked.
        /// </summary>
        public string getMIDENOResendUserPass()
        {
            DataTable dt = DB.Table("SELECT userid, password FROM apiaccount WHERE resend ORDER BY userid LIMIT 1");
            if (dt.Rows.Count == 0)
                return "";
            return "user=" + HttpUtility.UrlEncode(dt.Rows[0]["userid"].ToString()) + "&pass=" + HttpUtility.UrlEncode(dt.Rows[0]["password"].ToString());
        }
    }
}
