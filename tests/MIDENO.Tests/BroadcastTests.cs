using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Business.Entities;
using MIDENO.Business.Components;
using MIDENO.Business.Data;
using Xunit;

namespace MIDENO.Tests
{
    public class BroadcastTests
    {
        [Fact]
        public void BroadcastEventsAreAddedLoadedUpdatedListedExportedAndDeleted()
        {
            MIDENO_BroadcastBC bc = new MIDENO_BroadcastBC();
            // later is one day ahead and uses the same text format as the stored time. That keeps
            // the event from being due and lets the loaded time be compared as a plain string.
            string dept = TestDb.Unique("D"), later = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
            MIDENO_Broadcast added = bc.Insert_BroadcastEvent(new MIDENO_Broadcast { BroadcastMethod = "phone", PhoneNoList = "60111,60222", BroadcastTime = later,
                DepartmentCode = dept, CampaginCode = "C1", MessageContent = "Hi", MessageLanguage = "0", MessageOption = "1", NewFileName = "E.zip" });

            MIDENO_Broadcast loaded = new MIDENO_Broadcast { EventID = added.EventID };
            Assert.True(bc.getBroadcastDetail(ref loaded));
            // The method inserted as "phone" is expected back as "1", and every other field is
            // expected back unchanged.
            Assert.Equal(new[] { "60111,60222", "1", later, dept, "C1", "Hi", "0", "1", "E.zip" }, new[] { loaded.PhoneNoList, loaded.BroadcastMethod,
                loaded.BroadcastTime, loaded.DepartmentCode, loaded.CampaginCode, loaded.MessageContent, loaded.MessageLanguage, loaded.MessageOption, loaded.NewFileName });

            loaded.BroadcastMethod = "phone";
            loaded.PhoneNoList = "60333";
            // Each update is expected to return a new file name. The first adds "_1" to the stored
            // "E.zip". The second is expected to build the name from the event ID plus "_2".
            Assert.Equal("E_1.zip", bc.Update_BroadcastEvent(loaded).NewFileName);
            Assert.Equal(added.EventID + "_2.zip", bc.Update_BroadcastEvent(loaded).NewFileName);
            // The file name is then set directly, so the list below shows "F.zip" rather than
            // either generated name.
            bc.Update_NewFilename(new MIDENO_Broadcast { EventID = added.EventID, NewFileName = "F.zip" });

            MIDENO_Broadcast web = new MIDENO_Broadcast { BroadcastMethod = "web", DepartmentCode = dept };
            DataTable list = bc.getEventList(web, false);
            // The list exposes the columns "phone" and "filename", which hold the phone list from
            // the last update and the name set just above.
            Assert.Equal(new object[] { "60333", "F.zip" }, new[] { list.Rows[0]["phone"], list.Rows[0]["filename"] });
            string csv = File.ReadAllText(bc.exportEventList(web, false));
            Assert.Contains("60333", csv);
            // The exported CSV is expected to carry the phone list but not the file name column.
            Assert.DoesNotContain("F.zip", csv);
            // With the second argument true, this event (due tomorrow) is not listed. The file
            // test below shows a failed event in that same view.
            Assert.Empty(bc.getEventList(web, true).Rows);
            loaded.BroadcastMethod = "3";
            loaded.PhoneNoList = "60555";
            // An update with method code "3" still stores the new phone list in the web department
            // list.
            bc.Update_BroadcastEvent(loaded);
            Assert.Equal("60555", bc.getEventList(web, false).Rows[0]["phone"]);

            MIDENO_Broadcast due = bc.Insert_BroadcastEvent(new MIDENO_Broadcast { BroadcastMethod = "3", PhoneNoList = "60444", BroadcastTime = "2001-01-01 00:00:00", DepartmentCode = dept });
            // An event whose time has already passed is expected to make getBroadcastDetail return
            // false.
            Assert.False(bc.getBroadcastDetail(ref due));
            bc.deleteEvent(added);
            // After the delete, only the past event remains. TestDb.Column reads its phone list
            // from column index 5.
            Assert.Equal(new[] { "60444" }, TestDb.Column(bc.getEventList(web, false), 5));
        }

        [Fact]
        public void DueFilesAreTakenInTurnAndMarked()
        {
            MIDENO_BroadcastBC events = new MIDENO_BroadcastBC();
            string dept = TestDb.Unique("D");
            // add inserts a file event under this test's department with a unique file name and
            // returns the name as stored. The tests later compare picked events by that name.
            Func<string, bool, string> add = (time, critical) => events.Insert_BroadcastEvent(new MIDENO_Broadcast { BroadcastMethod = "file", BroadcastTime = time,
                DepartmentCode = dept, NewFileName = TestDb.Unique("f") + ".zip", Critical = critical }).NewFileName;
            string oldest = add("2001-01-01 00:00:00", false), critical = add("2001-01-02 00:00:00", true);
            add(DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"), false);
            BroadcastEventComponent bc = new BroadcastEventComponent();

            // Only the two past events are due. The plain call is expected to pick the oldest
            // non-critical one.
            BroadcastEvent next = bc.GetBroadcastFile();
            Assert.Equal(oldest, next.fileName);
            // An empty exclusion list with the critical flag true picks the critical event.
            BroadcastEvent nextCritical = bc.GetBroadcastFile(new List<int>(), true);
            Assert.Equal(critical, nextCritical.fileName);
            // IDs in the list are skipped. With the picked event excluded, neither query finds
            // anything else. The non-critical query does not fall back to the critical event.
            Assert.Null(bc.GetBroadcastFile(new List<int> { nextCritical.eventID }, true));
            Assert.Null(bc.GetBroadcastFile(new List<int> { next.eventID }, false));

            next.fileStatus = FileStatusType.Processing;
            next.totalNum = 5;
            // Marking the oldest event Processing with 5 recipients takes it out of the plain
            // pick, so the critical event comes next.
            bc.ProcessFileStatus(next);
            Assert.Equal(critical, bc.GetBroadcastFile().fileName);
            next.fileStatus = FileStatusType.Sent;
            next.totalNum = 9;
            // The Sent update carries 9 recipients, yet the list below still reports the 5 stored
            // while it was Processing.
            bc.ProcessFileStatus(next);
            nextCritical.fileStatus = FileStatusType.Fail;
            bc.ProcessFileStatus(nextCritical);

            MIDENO_Broadcast files = new MIDENO_Broadcast { BroadcastMethod = "file", DepartmentCode = dept };
            DataRow sent = events.getEventList(files, false).Rows[1];
            // Index 1 of the non-true list is expected to hold the oldest event, with the
            // recipient total 5 and the status "Sent".
            Assert.Equal(new object[] { oldest, 5, "Sent" }, new[] { sent["filename"], sent["totalRecp"], sent["fileStatus"] });
            Assert.Equal("Fail", events.getEventList(files, true).Rows[0]["fileStatus"]);
        }

        [Fact]
        public void BulkMessageIsResentOrFails()
        {
            TestDb.StartGateway();
            ApiTests.ResendAccount();
            MIDENO_BroadcastBC bc = new MIDENO_BroadcastBC();
            string campaign = TestDb.Unique("c"), query = "&type=1&text=Hi&to=60123456";
            MIDENO_PushAPI sent = new MIDENO_PushAPI { Msisdn = "60123456", Text = "Hi", CampaignID = campaign };
            MIDENO_PushAPI failed = new MIDENO_PushAPI { Msisdn = "60123456", Text = "Hi", CampaignID = campaign };

            // Credentials from getUserPassURL give "SUCCESS". An empty user gives "FAILED".
            Assert.Equal("SUCCESS", bc.resentBulkMessage(sent, "http://127.0.0.1:5081/mes?" + new MIDENO_APIPassBC().getUserPassURL() + query));
            Assert.Equal("FAILED", bc.resentBulkMessage(failed, "http://127.0.0.1:5081/mes?user=" + query));

            // Both attempts are logged in call order under the same campaign, with the gateway
            // statuses "OK" and "401".
            Assert.Equal(new[] { "OK", "401" }, TestDb.Column(DB.Table("SELECT status FROM bulklog WHERE campaignid = $1 ORDER BY logid", campaign)));
            // The successful resend writes its MTID onto the passed object, matching the logged
            // mtid. The failed attempt logs "0".
            Assert.Equal(new[] { sent.MTID, "0" }, TestDb.Column(DB.Table("SELECT mtid FROM bulklog WHERE campaignid = $1 ORDER BY logid", campaign)));
            // The failed attempt is also recorded in bulkexception with its 401 status.
            Assert.Equal("401", DB.Scalar("SELECT status FROM bulkexception WHERE campaignid = $1", campaign));
        }
    }
}
