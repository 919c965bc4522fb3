namespace MIDENO.Business.Data
{
    /// <summary>
    /// The logon record of a session: whether it is still signed in, and when it was last active.
    /// </summary>
    public class UserLogonDAC
    {
        public void UpdateUserLogout(string sessionID)
        {
            DB.Execute("UPDATE usersession SET loggedin = false WHERE sessionid = $1", sessionID);
        }

        public void UpdateLastActive(string sessionID)
        {
            DB.Execute("UPDATE usersession SET lastactive = localtimestamp(0) WHERE sessionid = $1", sessionID);
        }
    }
}
