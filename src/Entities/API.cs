/*
 * Carries one API call each way. APIparam holds a single MT request, and the tests show pushMT
 * filling in MTStatus, MTID, TelcoID, IntOp and SMSCount from the gateway's reply. MIDENO_PushAPI
 * holds a bulk push request; the tests show ProcessBulkSMS writing MTID back and replacing UserID
 * with the gateway user.
 */
namespace Business.Entities
{
    /// <summary>
    /// An MT request of the API and, after pushMT, the gateway's reply.
    /// </summary>
    public class APIparam
    {
        public string Shortcode { get; set; }
        public string MTType { get; set; }
        public string Msisdn { get; set; }
        public string MTmsg { get; set; }
        public string TelcoID { get; set; }
        public string Keyword { get; set; }
        public string SecKey { get; set; }
        public string MTcharge { get; set; }
        public string MOID { get; set; }
        public string MTUser { get; set; }
        public string MTPass { get; set; }
        public string MTID { get; set; }
        public string MTStatus { get; set; }
        /// <summary>
        /// Small numbers taken from the reply. In the tests, a 200-character message to a number
        /// starting 65 gives IntOp 1 and SMSCount 2.
        /// </summary>
        public byte IntOp { get; set; }
        public byte SMSCount { get; set; }
    }

    /// <summary>
    /// A bulk SMS request of the push API and, after sending, the gateway's reply.
    /// </summary>
    public class MIDENO_PushAPI
    {
        /// <summary>
        /// Holds the caller's API account login on entry. The tests find it replaced by the gateway
        /// user after sending.
        /// </summary>
        public string UserID { get; set; }
        public string Password { get; set; }
        public string Msisdn { get; set; }
        public string ShortCode { get; set; }
        public string Keyword { get; set; }
        public string Text { get; set; }
        public string Type { get; set; }
        public string CampaignID { get; set; }
        public string DeptCode { get; set; }
        public string GroupID { get; set; }
        public string Priority { get; set; }
        public string Status { get; set; }
        public string MTID { get; set; }
        public string TelcoID { get; set; }
        /// <summary>
        /// In the tests these are logged as smallint columns, and they stay 0 when the reply lacks
        /// them.
        /// </summary>
        public byte IntOp { get; set; }
        public byte SMSCount { get; set; }
    }
}
