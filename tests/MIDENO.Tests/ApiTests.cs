using System;
using System.Configuration;
using System.Data;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Business.Entities;
using MIDENO.Business.Components;
using MIDENO.Business.Data;
using Xunit;

namespace MIDENO.Tests
{
    public class ApiTests
    {
        /// <summary>
        /// A push API request from the API account "api", to a new whitelisted number.
        /// </summary>
        internal static MIDENO_PushAPI Request(string dept, string shortcode, string campaign, string keyword)
        {
            // ON CONFLICT DO NOTHING lets every call insert the account even when it already
            // exists. The values fill apiaccount's columns by position: login, then password.
            DB.Execute("INSERT INTO apiaccount VALUES ('api', 'secret') ON CONFLICT DO NOTHING");
            string msisdn = "60" + new Random().Next(10000000, 99999999);
            // Added through the business class, so the number passes the whitelist check. A number
            // that was never added is expected to get 417.
            new MIDENO_WhitelistBC().insertWhiteList(new MIDENO_Whitelist { Msisdn = msisdn });
            return new MIDENO_PushAPI { UserID = "api", Password = "secret", Msisdn = msisdn, ShortCode = shortcode, Keyword = keyword, Text = "Hello",
                Type = "1", CampaignID = campaign, DeptCode = dept, GroupID = "Kiosk" };
        }

        /// <summary>
        /// Marks the API account "resend" as the one used for resends.
        /// </summary>
        internal static void ResendAccount()
        {
            // The third value marks this account for resends. The '&' in its password lets the
            // test check that the password is escaped as %26.
            DB.Execute("INSERT INTO apiaccount VALUES ('resend', 'r&pw', true) ON CONFLICT DO NOTHING");
        }

        [Fact]
        public void ApiCredentialsAreChecked()
        {
            string user = TestDb.Unique("a");
            DB.Execute("INSERT INTO apiaccount VALUES ($1, 'pw')", user);
            DB.Execute("INSERT INTO mtuser VALUES ('CLIENT1', $1, 'mtpw')", user);
            MIDENO_APIBC bc = new MIDENO_APIBC();

            // An apiaccount password opens MO retrieval and sending MT, while getMISUserPass
            // accepts only the mtuser password.
            Assert.True(bc.chkMORetriavalUserPass(user, "pw"));
            Assert.False(bc.chkMORetriavalUserPass(user, "mtpw"));
            Assert.True(bc.chkSendMTUserPass(user, "pw"));
            Assert.True(bc.getMISUserPass(new APIparam { MTUser = user, MTPass = "mtpw" }));
            Assert.False(bc.getMISUserPass(new APIparam { MTUser = user, MTPass = "pw" }));
        }

        [Fact]
        public void ApiPasswordIsCheckedChangedAndGivenForResends()
        {
            string user = TestDb.Unique("a");
            DB.Execute("INSERT INTO apiaccount VALUES ($1, 'old')", user);
            ResendAccount();
            MIDENO_APIPassBC bc = new MIDENO_APIPassBC();

            Assert.True(bc.chkUserPass(user, "old"));
            Assert.True(bc.updatePass(user, "new"));
            Assert.False(bc.chkUserPass(user, "old"));
            Assert.True(bc.chkUserPass(user, "new"));
            // Changing the password of an account that does not exist is expected to return false.
            Assert.False(bc.updatePass("none", "new"));
            // The resend account comes back as a query fragment with its values URL-escaped.
            Assert.Equal("user=resend&pass=r%26pw", bc.getUserPassURL());
        }

        [Fact]
        public void MtIsPushedByTheShortCodesCategory()
        {
            TestDb.StartGateway();
            MIDENO_APIBC bc = new MIDENO_APIBC();
            foreach (string category in new[] { "1", "2", "3" })
            {
                APIparam mt = new APIparam { Shortcode = TestDb.ShortCode("MY", category), MTType = "1", Msisdn = "6591234567", MTmsg = new string('x', 200),
                    TelcoID = "7", MTUser = "mt", MTPass = "pw" };
                bc.pushMT(mt);
                Assert.Equal("OK", mt.MTStatus);
                // The gateway's counter starts at 1000 and is incremented before use, so every
                // MTID is above 1000.
                Assert.True(int.Parse(mt.MTID) > 1000);
                Assert.Equal("7", mt.TelcoID);
                Assert.Equal(1, mt.IntOp);
                Assert.Equal(2, mt.SMSCount);
            }

            // Without MTUser and MTPass, a category 2 shortcode is expected to get the gateway's
            // 401 as its status.
            APIparam premium = new APIparam { Shortcode = TestDb.ShortCode("MY", "2"), Msisdn = "6591234567", MTmsg = "Hi" };
            bc.pushMT(premium);
            Assert.Equal("401", premium.MTStatus);

            // A category 4 shortcode is expected to send nothing, leaving the status "" and MTID
            // null.
            APIparam unknown = new APIparam { Shortcode = TestDb.ShortCode("MY", "4"), Msisdn = "6591234567", MTmsg = "Hi" };
            bc.pushMT(unknown);
            Assert.Equal("", unknown.MTStatus);
            Assert.Null(unknown.MTID);
        }

        [Fact]
        public void BulkSmsIsLoggedSentAndUpdatedWithTheReply()
        {
            TestDb.StartGateway();
            string dept = TestDb.Department(), shortcode = TestDb.ShortCode("MY", "1"), campaign = TestDb.Unique("c");
            // The keyword is stored as "GO" while the request sends "go". The log is expected to
            // hold the stored form.
            new MIDENO_KeywordBC().insertKeyword(new MIDENO_Keyword { DeptCode = dept, ShortCode = shortcode, Keyword = "GO" });
            MIDENO_PushAPI request = Request(dept, shortcode, campaign, "go");

            string[] reply = new MIDENO_PushAPIBC().ProcessBulkSMS(request).Split(',');

            // The reply is split into msisdn, MTID, "OK", telco, IntOp and count. For a number
            // starting 60 with no telcoid, the gateway answers telco "1" and IntOp "0", and
            // "Hello" fits in one part.
            Assert.Equal(new[] { request.Msisdn, request.MTID, "OK", "1", "0", "1" }, reply);
            Assert.Equal("gwuser2", request.UserID);
            DataTable log = DB.Table("SELECT keyword, status, mtid, telcoid, intop, smscount FROM bulklog WHERE campaignid = $1", campaign);
            // intop and smscount come back as short values, since the columns are smallint.
            Assert.Equal(new object[] { "GO", "OK", reply[1], "1", (short)0, (short)1 }, log.Rows[0].ItemArray);
        }

        [Fact]
        public void ReplyWithoutTelcoFieldsIsStillLogged()
        {
            string dept = TestDb.Department(), campaign = TestDb.Unique("c");
            // Uses shortcode "S" and an empty keyword.
            MIDENO_PushAPI request = Request(dept, "S", campaign, "");
            string mesapi = ConfigurationManager.AppSettings["MESAPI"];
            // A one-off listener on port 5082 replies with only three fields. The MESAPI setting
            // is pointed at it and restored in finally, so later tests use the configured URL even
            // if the assert fails.
            using (HttpListener gateway = new HttpListener())
            {
                gateway.Prefixes.Add("http://127.0.0.1:5082/");
                gateway.Start();
                Task.Run(() =>
                {
                    // Answers exactly one request and then stops serving.
                    HttpListenerContext ctx = gateway.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes(request.Msisdn + ",77,OK");
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                });
                ConfigurationManager.AppSettings.Set("MESAPI", "http://127.0.0.1:5082/mes");
                try
                {
                    Assert.Equal(request.Msisdn + ",77,OK", new MIDENO_PushAPIBC().ProcessBulkSMS(request));
                }
                finally
                {
                    ConfigurationManager.AppSettings.Set("MESAPI", mesapi);
                }
            }
            DataTable log = DB.Table("SELECT status, mtid, telcoid, intop, smscount FROM bulklog WHERE campaignid = $1", campaign);
            // Reply fields that are missing are logged as a NULL telcoid and as zero for intop and
            // smscount.
            Assert.Equal(new object[] { "OK", "77", DBNull.Value, (short)0, (short)0 }, log.Rows[0].ItemArray);
        }

        [Fact]
        public void InvalidRequestsAreLoggedWithTheirCodeAndNotSent()
        {
            string dept = TestDb.Department(), campaign = TestDb.Unique("c");
            MIDENO_PushAPIBC bc = new MIDENO_PushAPIBC();
            // Each call builds a new request, with a new whitelisted number, and then applies one
            // change before sending.
            Func<Action<MIDENO_PushAPI>, string> send = change =>
            {
                MIDENO_PushAPI request = Request(dept, "S", campaign, "");
                change(request);
                return bc.ProcessBulkSMS(request);
            };

            // Expected codes: empty text gives 400, a wrong password 401, an unknown department
            // 410, a blocked number on an MRT request 409, and a number not on the whitelist 417.
            // None of these is sent, so the MTID part of each reply is empty.
            Assert.Equal(",,400", send(r => r.Text = ""));
            Assert.Equal(",,401", send(r => r.Password = "wrong"));
            Assert.Equal(",,410", send(r => r.DeptCode = "none"));
            Assert.Equal(",,409", send(r =>
            {
                r.GroupID = "MRT";
                new MIDENO_BlockNoBC().insertBlockListNo(new MIDENO_BlockNo { PhoneNo = r.Msisdn });
            }));
            Assert.Equal(",,417", send(r => r.Msisdn = "6500000000"));
            // The first column of the log rows, in insertion order, holds each rejected request's
            // code.
            Assert.Equal(new[] { "400", "401", "410", "409", "417" }, TestDb.Column(DB.Table("SELECT status, mtid FROM bulklog WHERE campaignid = $1 ORDER BY logid", campaign)));
            // The second column, mtid, is empty for all five rows.
            Assert.Equal(new[] { "", "", "", "", "" }, TestDb.Column(DB.Table("SELECT status, mtid FROM bulklog WHERE campaignid = $1 ORDER BY logid", campaign), 1));
        }

        [Fact]
        public void GatewayErrorGoesToTheExceptionLog()
        {
            TestDb.StartGateway();
            string campaign = TestDb.Unique("c");
            MIDENO_PushAPI request = Request(TestDb.Department(), "S", campaign, "");
            // With Priority "9", the test expects the gateway's 401 to be recorded with mtid '0'
            // in both bulkexception and bulklog.
            request.Priority = "9";

            Assert.Equal(",,401", new MIDENO_PushAPIBC().ProcessBulkSMS(request));
            Assert.Equal("401", DB.Scalar("SELECT status FROM bulkexception WHERE campaignid = $1 AND mtid = '0'", campaign));
            Assert.Equal("401", DB.Scalar("SELECT status FROM bulklog WHERE campaignid = $1 AND mtid = '0'", campaign));
        }
    }
}
