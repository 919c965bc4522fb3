using System.Collections.Generic;
using System.Data;
using Business.Entities;

namespace MIDENO.Business.Data
{
    /// <summary>
    /// The uploaded files of broadcast events (broadcastType "2"), as the file processor takes them.
    /// </summary>
    public class BroadcastEventDAC
    {
        private const string due = "SELECT eventid, filename, filestatus, totalrecp FROM broadcastevent WHERE broadcasttype = '2' AND filestatus = 0 AND eventdate <= localtimestamp ";

        /// <summary>
        /// The waiting file whose time came first, or null.
        /// </summary>
        public BroadcastEvent SelectBroadcastFile()
        {
            return toEvent(DB.Table(due + "ORDER BY eventdate, eventid LIMIT 1"));
        }

        /// <summary>
        /// The same among the critical or normal events, skipping the ids already taken.
        /// </summary>
        public BroadcastEvent SelectBroadcastFile(List<int> ids, bool isCritical)
        {
            return toEvent(DB.Table(due + "AND critical = $1 AND NOT (eventid = ANY ($2)) ORDER BY eventdate, eventid LIMIT 1", isCritical, ids.ToArray()));
        }

        /// <summary>
        /// Sets the file's status, and its recipient count unless totalNum is null.
        /// </summary>
        public void UpdateFileStatusByFileName(BroadcastEvent detail)
        {
            DB.Execute("UPDATE broadcastevent SET filestatus = $2, totalrecp = COALESCE($3, totalrecp) WHERE filename = $1", detail.fileName, (int)detail.fileStatus, detail.totalNum);
        }

        private static BroadcastEvent toEvent(DataTable dt)
        {
            if (dt.Rows.Count == 0)
                return null;
            DataRow dr = dt.Rows[0];
            return new BroadcastEvent
            {
                eventID = (int)dr["eventid"],
                fileName = dr["filename"].ToString(),
                fileStatus = (FileStatusType)(int)dr["filestatus"],
                totalNum = dr["totalrecp"] as int?
            };
        }
    }
}
