using System;
using Business.Entities;
using Common.Business.Components;

namespace MIDENO.Business.Data
{
    /// <summary>
    /// The push API's checks and its logs: a bulk log row per request, an exception row per send
    /// that the gateway refused.
    /// </summary>
    public class MIDENO_PushAPIDAC
    {
        /// <summary>
        /// Returns the new log id, or 0 when the insert failed; the error is logged only when no
        /// retry is left.
        /// </summary>
        public int InsertBulkLog(MIDENO_PushAPI param, bool retryLeft)
        {
            try
            {
                return Convert.ToInt32(DB.Scalar("INSERT INTO bulklog (userid, msisdn, shortcode, keyword, message, type, campaignid, deptcode, groupid, priority, status) " +
                    "VALUES ($1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11) RETURNING logid", param.UserID, param.Msisdn, param.ShortCode, param.Keyword, param.Text,
                    param.Type, param.CampaignID, param.DeptCode, param.GroupID, param.Priority, param.Status));
            }
            catch (Exception ex)
            {
                if (!retryLeft)
                    CommonLogger.LogToFile("MIDENO_PushAPIDAC_err.txt", ex);
                return 0;
            }
        }

        /// <summary>
        /// Records the gateway's reply on the log row.
        /// </summary>
        public void UpdateBulkLog(MIDENO_PushAPI param, int logID)
        {
            DB.Execute("UPDATE bulklog SET status = $2, mtid = $3, telcoid = $4, intop = $5, smscount = $6 WHERE logid = $1",
                logID, param.Status, param.MTID, param.TelcoID, (short)param.IntOp, (short)param.SMSCount);
        }

        public void insBulkExceptionLog(MIDENO_PushAPI param)
        {
            DB.Execute("INSERT INTO bulkexception (msisdn, shortcode, keyword, message, campaignid, deptcode, status, mtid) VALUES ($1, $2, $3, $4, $5, $6, $7, $8)",
                param.Msisdn, param.ShortCode, param.Keyword, param.Text, param.CampaignID, param.DeptCode, param.Status, param.MTID);
        }

        /// <summary>
        /// The keyword as the department holds it (matched without case), else empty.
        /// </summary>
        public string chkKeyword(string keyword, string deptCode)
        {
            return (string)DB.Scalar("SELECT keyword FROM keyword WHERE active AND lower(keyword) = lower($1) AND deptcode = $2 LIMIT 1", keyword, deptCode) ?? "";
        }

        public bool getMIDENOUserPass(string user, string pass)
        {
            return new MIDENO_APIPassDAC().getMIDENOUserPass(user, pass);
        }

        /// <summary>
        /// How many departments hold the code.
        /// </summary>
        public int CheckDepartment(string deptCode)
        {
            return Convert.ToInt32(DB.Scalar("SELECT count(*) FROM department WHERE deptcode = $1", deptCode));
        }

        public bool isBlockList(string msisdn)
        {
            return DB.Scalar("SELECT 1 FROM blocklist WHERE phoneno = $1", msisdn) != null;
        }

        public bool CheckWhiteList(string msisdn)
        {
            return new MIDENO_APIDAC().CheckWhiteList(msisdn);
        }
    }
}
