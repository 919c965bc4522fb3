/*
 * Drives the department, keyword, transaction type and report components through the shared test
 * database. Each test creates its departments, shortcodes and users with unique codes via TestDb.
 * Because of this, filtered lists can be checked for exact contents. Several tests pass a user
 * group ID string and check which departments it may see. Groups such as "3", "8" and "12" are
 * limited to the login's own department, while "1" and "13" see others. Register is shared with
 * ListTests and creates an MRT transaction type that involves one department.
 */
using System.IO;
using Business.Entities;
using MIDENO.Business.Components;
using MIDENO.Business.Data;
using Xunit;

namespace MIDENO.Tests
{
    public class DepartmentKeywordTests
    {
        [Fact]
        public void DepartmentsAreAddedUpdatedExportedAndDeleted()
        {
            MIDENO_DepartmentBC bc = new MIDENO_DepartmentBC();
            string code = TestDb.Unique("D"), shortcode = TestDb.ShortCode("MY", "1");
            MIDENO_Department dept = new MIDENO_Department { DepartCode = code, DepartName = "Sales", DepartDescription = "North" };
            // chkUniqueDepart is true while the code is unused and false once the department
            // exists.
            Assert.True(bc.chkUniqueDepart(dept));
            bc.insertDepartment(dept);
            Assert.False(bc.chkUniqueDepart(dept));
            Assert.Contains(code, TestDb.Column(bc.getDeptCodeList()));

            dept.DepartName = "Support " + code;
            bc.updateDepartment(dept);
            // The lookup and the name list, read from column index 1, both reflect the renamed
            // department.
            Assert.Equal(dept.DepartName, bc.getDeptDetail(new MIDENO_Department { DepartCode = code }).DepartName);
            Assert.Equal(new[] { dept.DepartName }, TestDb.Column(bc.getDeptNameList(new MIDENO_Department { DepartCode = code }), 1));

            string login = TestDb.User(null, code);
            // getUserDeptCode takes the numeric user ID as a string. Here it comes from signing
            // the new user in.
            Assert.Equal(code, bc.getUserDeptCode(new MIDENO_UserBC().AuthenticateLogin(login, "pw").ID.ToString()));
            // GetDeptID takes the login, not the numeric ID, and returns the department's deptid
            // as text.
            Assert.Equal(DB.Scalar("SELECT deptid FROM department WHERE deptcode = $1", code).ToString(), bc.GetDeptID(login));
            // A DepartName of "All" keeps the name filter off. The export is expected to contain
            // the CSV line code, name, description.
            Assert.Contains(code + ",Support " + code + ",North", File.ReadAllText(bc.exportDeptList(new MIDENO_Department { DepartCode = code, DepartName = "All" })));

            MIDENO_KeywordBC keywords = new MIDENO_KeywordBC();
            keywords.insertKeyword(new MIDENO_Keyword { DeptCode = code, ShortCode = shortcode, Keyword = "GO" });
            // Deleting the department is expected to reach its dependants. The code becomes free
            // again, the department's user can no longer sign in, and the keyword on the shortcode
            // disappears.
            bc.deleteDepartment(dept);
            Assert.True(bc.chkUniqueDepart(dept));
            Assert.Null(new MIDENO_UserBC().AuthenticateLogin(login, "pw"));
            Assert.Empty(keywords.getAssignedKeyword(shortcode).Rows);
        }

        [Fact]
        public void KeywordsAreAssignedListedExportedAndRemoved()
        {
            MIDENO_KeywordBC bc = new MIDENO_KeywordBC();
            string country = TestDb.Unique("C"), shortcode = TestDb.ShortCode(country, "2"), dept = TestDb.Unique("D");
            MIDENO_Keyword keyword = new MIDENO_Keyword { DeptCode = dept, ShortCode = shortcode, Keyword = "GO", Description = "first" };
            // Before the insert, the shortcode has no such keyword.
            Assert.False(bc.chkDuplicatedKeyword(keyword));
            bc.insertKeyword(keyword);
            // The duplicate check matches on shortcode and keyword alone, and "go" is expected to
            // clash with "GO".
            Assert.True(bc.chkDuplicatedKeyword(new MIDENO_Keyword { ShortCode = shortcode, Keyword = "go" }));

            // The country code is unique to this test, so its shortcode and assigned shortcode
            // lists can each be checked as exactly one entry.
            Assert.Contains(country, TestDb.Column(bc.getCountryList()));
            Assert.Equal(new[] { shortcode }, TestDb.Column(bc.getShortCodeList(country)));
            Assert.Equal(new[] { shortcode }, TestDb.Column(bc.getAssignedShortCode(country)));
            Assert.Equal(new[] { "GO" }, TestDb.Column(bc.getKeywordList(keyword)));
            keyword.Description = "second";
            bc.updateKeyword(keyword);
            // getEditKeywordList is expected to show the new description in column index 4.
            Assert.Equal(new[] { "second" }, TestDb.Column(bc.getEditKeywordList(keyword), 4));

            // Description "-1" together with "All" for country, shortcode and keyword leaves only
            // the department filter active.
            MIDENO_Keyword filter = new MIDENO_Keyword { Description = "-1", DeptCode = dept, Country = "All", ShortCode = "All", Keyword = "All" };
            // The export is expected to write department, country, shortcode, keyword and
            // description as one CSV line.
            Assert.Contains(dept + "," + country + "," + shortcode + ",GO,second", File.ReadAllText(bc.exportDeptKeywordList(filter, "", "1")));

            bc.delKeyword(keyword);
            Assert.Empty(bc.getAssignedKeyword(shortcode).Rows);
        }

        [Fact]
        public void GroupsThreeFourAndEightToTwelveSeeOnlyTheUsersDepartment()
        {
            string mine = TestDb.Department(), other = TestDb.Department(), shortcode = TestDb.ShortCode("MY", "1");
            string login = TestDb.User(null, mine);
            MIDENO_KeywordBC keywords = new MIDENO_KeywordBC();
            keywords.insertKeyword(new MIDENO_Keyword { DeptCode = mine, ShortCode = shortcode, Keyword = "MINE" });
            keywords.insertKeyword(new MIDENO_Keyword { DeptCode = other, ShortCode = shortcode, Keyword = "OTHER" });

            MIDENO_DepartmentBC departments = new MIDENO_DepartmentBC();
            // Group "8" only sees the login's department, while group "1" also sees the other one.
            Assert.Equal(new[] { mine }, TestDb.Column(departments.getDeptCodeList(login, "8")));
            Assert.Contains(other, TestDb.Column(departments.getDeptCodeList(login, "1")));

            // For assigned department codes, group "3" is limited to the login's department, but
            // group "4" is expected to see the other one too.
            Assert.Equal(new[] { mine }, TestDb.Column(keywords.getAssignedDeptCode(login, "3")));
            Assert.Contains(other, TestDb.Column(keywords.getAssignedDeptCode(login, "4")));
            // For keywords on the shared shortcode, group "4" sees only MINE and group "13" sees
            // both keywords.
            Assert.Equal(new[] { "MINE" }, TestDb.Column(keywords.getAssignedKeyword(login, "4", shortcode)));
            Assert.Equal(new[] { "MINE", "OTHER" }, TestDb.Column(keywords.getAssignedKeyword(login, "13", shortcode)));
            MIDENO_Keyword search = new MIDENO_Keyword { Description = "-1", DeptCode = "All", Country = "All", ShortCode = shortcode, Keyword = "All" };
            // Group "3" limits the search to the login's department, so exactly one keyword row
            // comes back.
            Assert.Single(keywords.getDeptKeywordList(search, login, "3").Rows);

            MIDENO_TransTypeBC transTypes = new MIDENO_TransTypeBC();
            // The transaction type involves only the other department, so it shows whether each
            // group may see types outside its own department.
            TransType transType = transTypes.getTransactionType(Register(other));
            string mineID = departments.GetDeptID(login);
            // With the login's department ID, group "12" sees nothing of this type, while group
            // "2" sees its one row.
            Assert.Empty(transTypes.getTransTypeList(transType.Name, null, "12", mineID).Rows);
            Assert.Single(transTypes.getTransTypeList(transType.Name, null, "2", mineID).Rows);
            // This overload takes group, department ID and API type. Group "10" leaves the type
            // out, while group "1" lists it.
            Assert.DoesNotContain(transType.Name, TestDb.Column(transTypes.getTransTypeList("10", mineID, ApiTypes.MRT), 1));
            Assert.Contains(transType.Name, TestDb.Column(transTypes.getTransTypeList("1", mineID, ApiTypes.MRT), 1));

            MIDENO_ReportBC reports = new MIDENO_ReportBC();
            // mySession.GroupID is set to the same group as the argument before each report call.
            mySession.GroupID = "3";
            // Group "3" only gets the keyword of the login's department, while group "1" gets
            // both.
            Assert.Equal(new[] { "MINE" }, TestDb.Column(reports.get_MOkeywordList(login, "3", new MIDENO_Report { Shortcode = shortcode })));
            mySession.GroupID = "1";
            Assert.Equal(new[] { "MINE", "OTHER" }, TestDb.Column(reports.get_MOkeywordList(login, "1", new MIDENO_Report { Shortcode = shortcode })));
        }

        [Fact]
        public void AllOrNoDescriptionMeansNoFilter()
        {
            string first = TestDb.Department(), second = TestDb.Department(), shortcode = TestDb.ShortCode("SG", "3");
            MIDENO_KeywordBC keywords = new MIDENO_KeywordBC();
            keywords.insertKeyword(new MIDENO_Keyword { DeptCode = first, ShortCode = shortcode, Keyword = "ALPHA" });

            string[] codes = TestDb.Column(new MIDENO_DepartmentBC().getDeptList(new MIDENO_Department { DepartCode = "All", DepartName = "All" }));
            Assert.Contains(first, codes);
            Assert.Contains(second, codes);
            Assert.Contains("ALPHA", TestDb.Column(keywords.getAssignedKeyword("All")));
            MIDENO_Keyword search = new MIDENO_Keyword { Description = "-1", DeptCode = "All", Country = "All", ShortCode = shortcode, Keyword = "All" };
            // The department filter is "All" and the shortcode is unique to this test. Only the
            // first department has a keyword there, so only it is returned.
            Assert.Equal(new[] { first }, TestDb.Column(keywords.getDeptKeywordList(search, "", "1")));
            MIDENO_Keyword other = new MIDENO_Keyword { Description = "", DeptCode = second, ShortCode = "none" };
            // An empty description turns the filter off, so the unrelated department and the
            // "none" shortcode do not hide the first department's row.
            Assert.Contains(first, TestDb.Column(keywords.getDeptKeywordList(other, "", "1")));
        }

        [Fact]
        public void ReportFiltersListWhatTheSendsWrote()
        {
            TestDb.StartGateway();
            string dept = TestDb.Department(), shortcode = TestDb.ShortCode("MY", "1"), campaign = TestDb.Unique("c");
            new MIDENO_KeywordBC().insertKeyword(new MIDENO_Keyword { DeptCode = dept, ShortCode = shortcode, Keyword = "GO" });
            MIDENO_PushAPIBC push = new MIDENO_PushAPIBC();
            // The lowercase "go" is sent against the keyword stored as "GO".
            push.ProcessBulkSMS(ApiTests.Request(dept, shortcode, campaign, "go"));
            MIDENO_PushAPI refused = ApiTests.Request(dept, shortcode, campaign, "GO");
            // Priority "9" is set on the second request. Since the shortcode is unique to this
            // test, the "Ex" lists checked below can only hold rows written by these two sends.
            refused.Priority = "9";
            push.ProcessBulkSMS(refused);

            MIDENO_ReportBC bc = new MIDENO_ReportBC();
            mySession.GroupID = "1";
            MIDENO_Report detail = new MIDENO_Report { Shortcode = shortcode };
            // The keyword and shortcode lists show the keyword as "GO" and the campaign only once,
            // even though two sends used it.
            Assert.Equal(new[] { shortcode }, TestDb.Column(bc.get_keywordList("", "1", detail)));
            Assert.Equal(new[] { "GO" }, TestDb.Column(bc.get_BulkKeywordList("", "1", detail)));
            Assert.Equal(new[] { campaign }, TestDb.Column(bc.get_BulkCampaignList(new MIDENO_Report { DeptCode = dept, Shortcode = "" })));
            Assert.Contains(shortcode, TestDb.Column(bc.get_ExBulkShortcodeList("", "1")));
            Assert.Equal(new[] { "GO" }, TestDb.Column(bc.get_ExBulkKeywordList("", "1", shortcode)));
        }

        /// <summary>
        /// Registers an MRT transaction type involving the department; returns its id.
        /// </summary>
        internal static int Register(string deptCode)
        {
            TransType transType = new TransType { Name = TestDb.Unique("t"), ApiTypes = ApiTypes.MRT };
            // The deptid looked up by code is unboxed straight to int, so a department code with
            // no row makes this line throw.
            transType.InvolvedDepartments.Add(new MIDENO_Department { DeptID = (int)DB.Scalar("SELECT deptid FROM department WHERE deptcode = $1", deptCode) });
            new MIDENO_TransTypeBC().RegisterTransactionType(transType);
            // The ID is read back from transType after registration, so RegisterTransactionType is
            // relied on to set it.
            return transType.ID;
        }
    }
}
