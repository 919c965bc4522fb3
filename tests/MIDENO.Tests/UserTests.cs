/*
 * Covers user accounts, login sessions, audit trail writing and reading, and group and module
 * access through the shared database. TestDb.Login opens a session under a fresh session ID. The
 * audit calls build up a MIDENO_UserTrail passed by ref until a register call writes it. The
 * matrix test sets mySession.GroupID and PageName before GetAccess reads the rights.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Business.Entities;
using MIDENO.Business.Components;
using MIDENO.Business.Data;
using Xunit;

namespace MIDENO.Tests
{
    public class UserTests
    {
        [Fact]
        public void UsersAreCreatedSignedInUpdatedAndDeleted()
        {
            MIDENO_UserBC bc = new MIDENO_UserBC();
            string login = TestDb.Unique("u");
            // CreateNew returns the new numeric user ID. For a login that already exists it
            // returns -1.
            int id = bc.CreateNew(new MIDENO_User { UserID = login, UserName = "Ann", Password = "pw" });

            Assert.True(bc.IsDuplicateUserID(login));
            Assert.Equal(-1, bc.CreateNew(new MIDENO_User { UserID = login, UserName = "Twin", Password = "pw" }));
            Assert.Equal(id, bc.AuthenticateLogin(login, "pw").ID);
            Assert.Null(bc.AuthenticateLogin(login, "wrong"));

            // AuthenticateLoginByUid signs in by numeric ID given as a string instead of by login.
            MIDENO_User user = bc.AuthenticateLoginByUid(id.ToString(), "pw");
            user.UserName = "Anna";
            user.Password = "new";
            Assert.True(bc.Update(user));
            // Both Update and UpdatePassword are called. Afterwards the new name is stored and the
            // new password signs in.
            Assert.True(bc.UpdatePassword(user));
            Assert.Equal("Anna", bc.Find(id.ToString()).UserName);
            Assert.NotNull(bc.AuthenticateLogin(login, "new"));
            // Searching with the login minus its first character still finds exactly this user,
            // whose login is in column index 1.
            Assert.Equal(new[] { login }, TestDb.Column(bc.SearchData(login.Substring(1)).Tables[0], 1));
            Assert.Contains(login, TestDb.Column(bc.GetAll().Tables[0], 1));

            Assert.True(bc.Delete(id.ToString()));
            Assert.Null(bc.Find(id.ToString()));
            // A second delete of the same ID reports false.
            Assert.False(bc.Delete(id.ToString()));
        }

        [Fact]
        public void SessionIsSignedInKeptActiveAndSignedOut()
        {
            MIDENO_UserTrail trail = TestDb.Login("ann");
            // UpdateActive stamps the session's last activity. The final count checks that it is
            // set and that logout cleared loggedin.
            new MIDENO_UserLogonBC().UpdateActive(trail.SessionID);
            new MIDENO_AuditBC().UserLogout(ref trail);

            MIDENO_AuditLog log = new MIDENO_AuditLog { SessionID = trail.SessionID };
            new MIDENO_AuditLogBC().getUserDetail(ref log);
            Assert.Equal("ann", log.UserID);
            // The stored start and end dates match the login and logout times written onto the
            // trail.
            Assert.Equal(trail.LoginTime, log.StartDate);
            Assert.Equal(trail.LogoutTime, log.EndDate);
            Assert.Equal(1L, DB.Scalar("SELECT count(*) FROM usersession WHERE sessionid = $1 AND NOT loggedin AND lastactive IS NOT NULL", trail.SessionID));
        }

        [Fact]
        public void AuditTrailRecordsNewEditActionAndKeywordMapping()
        {
            string page = TestDb.Unique("p");
            // The page is mapped to the module "Broadcast", "Event List", and the audit rows are
            // expected to show that pair as "Broadcast - Event List".
            DB.Execute("INSERT INTO module (page, mainmodule, submodule) VALUES ($1, 'Broadcast', 'Event List')", page);
            MIDENO_UserTrail trail = TestDb.Login("ann");
            MIDENO_AuditBC audit = new MIDENO_AuditBC();

            audit.setModule(page, ref trail);
            audit.registerAction("Add", "U7", ref trail);
            audit.setEditID("Dept A", ref trail);
            audit.setOldValue("Name", "A", ref trail);
            audit.setNewValue("Name", "B", ref trail);
            audit.setOldValue("Code", "D1", ref trail);
            // The Code field goes from "D1" to "D1". Only the changed Name field shows up in the
            // edit row, as "Name: A" and "Name: B".
            audit.setNewValue("Code", "D1", ref trail);
            audit.registerEdit(ref trail);
            audit.registerAction("Delete", ref trail);
            audit.setOldKeyMappingValue("D1", "MY", "32000", "GO", "0.50", ref trail);
            audit.setOldKeyMappingValue("D1", "MY", "32000", "STOP", "0.50", ref trail);
            audit.setNewKeyMappingValue("D2", "MY", "32000", "GO", "0.50", ref trail);
            // The keyword edit row has an empty ID. Each mapping is written as "dept : country",
            // then the shortcode and keyword on new lines, and several old mappings are joined by
            // a line break. The price value does not appear.
            audit.registerEditKeyword(ref trail);

            DataTable dt = new MIDENO_AuditLogBC().getUserSession(new MIDENO_AuditLog { SessionID = trail.SessionID });
            Assert.Equal(new[] { "Add", "Edit", "Delete", "Edit" }, TestDb.Column(dt, 1));
            Assert.All(TestDb.Column(dt, 0), module => Assert.Equal("Broadcast - Event List", module));
            Assert.Equal(new[] { "U7", "Dept A", "", "" }, TestDb.Column(dt, 3));
            Assert.Equal(new[] { "", "Name: A", "", "D1 : MY\n 32000\n GO\nD1 : MY\n 32000\n STOP" }, TestDb.Column(dt, 4));
            Assert.Equal(new[] { "", "Name: B", "", "D2 : MY\n 32000\n GO" }, TestDb.Column(dt, 5));
        }

        [Fact]
        public void FailedAuditWriteIsLoggedAndKeepsTheTrail()
        {
            MIDENO_UserTrail trail = new MIDENO_UserTrail { SessionID = TestDb.Unique("none") };
            // The audit text file's size is taken first, so the test can see whether the failed
            // write added to it.
            long logged = File.Exists("AuditAction.txt") ? new FileInfo("AuditAction.txt").Length : 0;

            // The session ID was never logged in, so the audit write is expected to fail. The
            // failure goes to AuditAction.txt while RequiredID stays on the trail.
            new MIDENO_AuditBC().registerAction("Add", "U8", ref trail);

            Assert.Equal("U8", trail.RequiredID);
            Assert.True(new FileInfo("AuditAction.txt").Length > logged);
        }

        [Fact]
        public void AuditLogIsFoundByUserAndDatesAndExported()
        {
            string user = TestDb.Unique("u");
            MIDENO_UserTrail trail = TestDb.Login(user);
            MIDENO_AuditBC audit = new MIDENO_AuditBC();
            audit.setEditID("Dept A", ref trail);
            audit.setOldValue("Name", "A", ref trail);
            audit.setNewValue("Name", "B", ref trail);
            audit.registerEdit(ref trail);

            MIDENO_AuditLogBC bc = new MIDENO_AuditLogBC();
            // today is the first ten characters of LoginTime, and tomorrow is that date plus one
            // day in the same "yyyy-MM-dd" form.
            string today = trail.LoginTime.Substring(0, 10), tomorrow = DateTime.Parse(today).AddDays(1).ToString("yyyy-MM-dd");
            Assert.Equal(new[] { trail.SessionID }, TestDb.Column(bc.RetrieveAuditLog(new MIDENO_AuditLog { UserID = user, StartDate = today, EndDate = today }).Tables[0]));
            // A start date of tomorrow with an empty end date finds none of today's sessions.
            Assert.Empty(bc.RetrieveAuditLog(new MIDENO_AuditLog { UserID = user, StartDate = tomorrow, EndDate = "" }).Tables[0].Rows);

            string file = new MIDENO_AuditLogBC().exportUserSession(new MIDENO_AuditLog { SessionID = trail.SessionID });
            // The export is expected to write the edit ID, old value and new value as one CSV
            // line.
            Assert.Contains("Dept A,Name: A,Name: B", File.ReadAllText(file));
        }

        [Fact]
        public void GroupsAreListedAndFound()
        {
            string group = TestDb.Unique("g"), idle = TestDb.Unique("g"), page = TestDb.Unique("p");
            DB.Execute("INSERT INTO usergroup VALUES ($1, 'Operators'), ($2, 'Idle')", group, idle);
            DB.Execute("INSERT INTO module (page, mainmodule, submodule) VALUES ($1, 'Report', 'MO')", page);
            // Only the first group gets a groupmodule row, with read but not write, so
            // GetAllByAccess is expected to list it and leave the idle group out.
            DB.Execute("INSERT INTO groupmodule SELECT $1, moduleid, true, false FROM module WHERE page = $2", group, page);
            MIDENO_Group_BC bc = new MIDENO_Group_BC();

            Assert.Equal("Operators", bc.Find(group).GroupName);
            Assert.Null(bc.Find("none"));
            // Passing a group ID narrows GetAll to that group, while the call without it includes
            // every group.
            Assert.Equal(new[] { group }, TestDb.Column(bc.GetAll(group).Tables[0]));
            Assert.Contains(idle, TestDb.Column(bc.GetAll().Tables[0]));
            string[] withAccess = TestDb.Column(bc.GetAllByAccess().Tables[0]);
            Assert.Contains(group, withAccess);
            Assert.DoesNotContain(idle, withAccess);
        }

        [Fact]
        public void MatrixIsSavedAllOrNoneListedAndGrantsAccess()
        {
            string group = TestDb.Unique("g"), page = TestDb.Unique("p");
            DB.Execute("INSERT INTO usergroup VALUES ($1, 'Operators')", group);
            int module = (int)DB.Scalar("INSERT INTO module (page, mainmodule, submodule) VALUES ($1, 'Report', 'MO') RETURNING moduleid", page);
            MIDENO_GroupModuleMatrixBC bc = new MIDENO_GroupModuleMatrixBC();

            DataSet matrix = bc.GetModuleWithRelation();
            // GetModuleWithRelation returns one row per group and module pair, so exactly one row
            // matches the new group and module.
            DataRow row = matrix.Tables[0].Select("groupid = '" + group + "' AND moduleid = " + module).Single();
            row["canread"] = true;
            Assert.True(bc.CreateNew(matrix));

            int uid = new MIDENO_UserBC().CreateNew(new MIDENO_User { UserID = TestDb.Unique("u"), UserName = "Ann", Password = "pw", GroupID = group });
            // Through its group, the user's module list holds the page in column index 1.
            Assert.Equal(new[] { page }, TestDb.Column(bc.GetAll(uid.ToString()).Tables[0], 1));
            mySession.GroupID = group;
            mySession.PageName = page;
            bool read, write;
            // GetAccess reads the group and page from mySession and reports the saved rights: read
            // but not write.
            bc.GetAccess(out read, out write);
            Assert.True(read);
            Assert.False(write);

            row["canwrite"] = true;
            // The added row names the group "none", which does not exist. Saving is expected to
            // fail as a whole, so the canwrite change on the valid row is not kept either.
            matrix.Tables[0].Rows.Add("none", "None", module, "Report", "MO", true, true);
            Assert.False(bc.CreateNew(matrix));
            bc.GetAccess(out read, out write);
            Assert.False(write);
        }
    }
}
