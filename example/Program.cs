/*
 * Runs the component calls in a fixed order, with each step feeding the next. The department and
 * the user are created only when their checks allow it. The user returned by the login supplies
 * the group stored in mySession and the ID passed to the audit. One trail object, holding a fresh
 * session ID, is passed by reference through the audit calls, and that session ID is used at the
 * end to read back the actions recorded under it. The last step builds a push request and prints
 * the reply.
 */
using System;
using Business.Entities;
using MIDENO.Business.Components;

namespace MIDENO.Example
{
    /// <summary>
    /// Uses the components as the portal's pages do: a department and a user, a login, one audited
    /// keyword assignment, and one SMS through the push API to the gateway stand-in.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            MIDENO_Department dept = new MIDENO_Department { DepartCode = "SALES", DepartName = "Sales", DepartDescription = "Sales team" };
            MIDENO_DepartmentBC departments = new MIDENO_DepartmentBC();
            // The insert runs only when the check returns true, so a second run skips it and still
            // prints the stored department.
            if (departments.chkUniqueDepart(dept))
                departments.insertDepartment(dept);
            Console.WriteLine("Department: " + departments.getDeptDetail(dept).DepartName);

            MIDENO_UserBC users = new MIDENO_UserBC();
            if (!users.IsDuplicateUserID("ann"))
                Console.WriteLine("New user key: " + users.CreateNew(new MIDENO_User { UserID = "ann", UserName = "Ann", Password = "pw", GroupID = "3", DeptCode = "SALES" }));

            MIDENO_User user = users.AuthenticateLogin("ann", "pw");
            Console.WriteLine("Login: " + (user == null ? "refused" : user.UserName + " of group " + user.GroupID));
            // The group is set from the login result before any of the calls that follow.
            mySession.GroupID = user.GroupID;
            // Format "N" gives the GUID as 32 hex digits with no hyphens.
            MIDENO_UserTrail trail = new MIDENO_UserTrail { SessionID = Guid.NewGuid().ToString("N") };
            MIDENO_AuditBC audit = new MIDENO_AuditBC();
            audit.UserLogin(user.UserID, trail);
            Console.WriteLine("Session: " + trail.SessionID + " since " + trail.LoginTime);

            MIDENO_KeywordBC keywords = new MIDENO_KeywordBC();
            MIDENO_Keyword keyword = new MIDENO_Keyword { DeptCode = "SALES", ShortCode = "32000", Keyword = "PROMO", Description = "Promotions" };
            if (!keywords.chkDuplicatedKeyword(keyword))
                keywords.insertKeyword(keyword);
            // The trail goes by reference, so each audit call works on the same variable that
            // later supplies the session ID.
            audit.setModule("KeywordMapping.aspx", ref trail);
            audit.setNewKeyMappingValue("SALES", "MY", "32000", "PROMO", "0", ref trail);
            audit.registerEditKeyword(ref trail);
            Console.WriteLine("Keywords of SALES on 32000: " + keywords.getAssignedKeyword(user.UserID, user.GroupID, "32000").Rows.Count);
            // The log filter has only the session ID set, so the lookup is by this run's session.
            Console.WriteLine("Audited actions: " + new MIDENO_AuditLogBC().getUserSession(new MIDENO_AuditLog { SessionID = trail.SessionID }).Rows.Count);

            MIDENO_PushAPI sms = new MIDENO_PushAPI { UserID = "kiosk", Password = "kiosk-secret", Msisdn = "60123456789", ShortCode = "32000", Keyword = "promo",
                Text = "Hello from MIDENO", Type = "1", CampaignID = "DEMO", DeptCode = "SALES", GroupID = "Kiosk" };
            Console.WriteLine("Push API reply: " + new MIDENO_PushAPIBC().ProcessBulkSMS(sms));
        }
    }
}
