using System.Data;
using Business.Entities;

namespace MIDENO.Business.Data
{
    /// <summary>
    /// Broadcast events and their phone numbers. An event whose numbers are keyed in (method
    /// "phone", "web", "1" or "3") is stored as broadcastType "1", one from an uploaded file as "2".
    /// </summary>
    public class MIDENO_BroadcastDAC
    {
        private static string broadcastType(string method)
        {
            return method == "phone" || method == "web" || method == "1" || method == "3" ? "1" : "2";
        }

        /// <summary>
        /// Returns the detail with its new EventID.
        /// </summary>
        public MIDENO_Broadcast broadcast_Insert(MIDENO_Broadcast detail)
        {
            detail.EventID = DB.Scalar("INSERT INTO broadcastevent (broadcasttype, eventdate, deptcode, campaigncode, broadcastmsg, languagetype, msgtype, filename, critical) " +
                "VALUES ($1, $2::timestamp, $3, $4, $5, $6, $7, $8, $9) RETURNING eventid", broadcastType(detail.BroadcastMethod), detail.BroadcastTime, detail.DepartmentCode,
                detail.CampaginCode, detail.MessageContent, detail.MessageLanguage, detail.MessageOption, detail.NewFileName, detail.Critical).ToString();
            return detail;
        }

        public void broadcastNo_Insert(string eventID, string phoneNo)
        {
            DB.Execute("INSERT INTO broadcastphone (eventid, phoneno) VALUES ($1::int, $2)", eventID, phoneNo);
        }

        public void broadcast_Update(MIDENO_Broadcast detail)
        {
            DB.Execute("UPDATE broadcastevent SET broadcasttype = $2, eventdate = $3::timestamp, deptcode = $4, campaigncode = $5, broadcastmsg = $6, languagetype = $7, " +
                "msgtype = $8, filename = $9 WHERE eventid = $1::int", detail.EventID, broadcastType(detail.BroadcastMethod), detail.BroadcastTime, detail.DepartmentCode,
                detail.CampaginCode, detail.MessageContent, detail.MessageLanguage, detail.MessageOption, detail.NewFileName);
        }

        public void broadcastPhone_Delete(string eventID)
        {
            DB.Execute("DELETE FROM broadcastphone WHERE eventid = $1::int", eventID);
        }

        public void broadcastFile_Update(string eventID, string fileName)
        {
            DB.Execute("UPDATE broadcastevent SET filename = $2 WHERE eventid = $1::int", eventID, fileName);
        }

        /// <summary>
        /// True once the event's time has come.
        /// </summary>
        public bool boolTime_Select(string eventID)
        {
            return Equals(DB.Scalar("SELECT eventdate <= localtimestamp FROM broadcastevent WHERE eventid = $1::int", eventID), true);
        }

        public DataTable broadcastDetail_Select(string eventID)
        {
            return DB.Table("SELECT broadcasttype AS \"broadcastType\", to_char(eventdate, 'YYYY-MM-DD HH24:MI:SS') AS eventdate, deptcode, campaigncode, broadcastmsg, " +
                "languagetype, msgtype, filename FROM broadcastevent WHERE eventid = $1::int", eventID);
        }

        /// <summary>
        /// The event's numbers, comma-joined.
        /// </summary>
        public string broadcastPhone_Select(string eventID)
        {
            return (string)DB.Scalar("SELECT string_agg(phoneno, ',' ORDER BY phoneno) FROM broadcastphone WHERE eventid = $1::int", eventID) ?? "";
        }

        /// <summary>
        /// The critical or normal events of the detail's kind ("web": numbers keyed in, else files)
        /// and department (empty: any). The phone column is left for the caller to fill.
        /// </summary>
        public DataTable broadcastEvent_Select(MIDENO_Broadcast detail, bool critical)
        {
            return DB.Table("SELECT eventid, to_char(eventdate, 'YYYY-MM-DD HH24:MI:SS') AS eventdate, deptcode, campaigncode, broadcastmsg, '' AS phone, filename, " +
                "totalrecp AS \"totalRecp\", (ARRAY['Waiting', 'Processing', 'Sent', 'Fail'])[filestatus + 1] AS \"fileStatus\" FROM broadcastevent " +
                "WHERE broadcasttype = $1 AND critical = $2 AND ($3 = '' OR deptcode = $3) ORDER BY eventdate DESC",
                broadcastType(detail.BroadcastMethod), critical, detail.DepartmentCode ?? "");
        }

        public void broadcastEvent_Delete(string eventID)
        {
            DB.Execute("DELETE FROM broadcastevent WHERE eventid = $1::int", eventID);
        }
    }
}
