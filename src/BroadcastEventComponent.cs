/*
 * Loads broadcast file records and writes file status back through a new BroadcastEventDAC created
 * for each call; no state is kept between calls.
 */
using System.Collections.Generic;
using Business.Entities;
using MIDENO.Business.Data;

namespace MIDENO.Business.Components
{
    public class BroadcastEventComponent
    {
        public BroadcastEvent GetBroadcastFile()
        {
            BroadcastEventDAC objBroadcastEventDAC = new BroadcastEventDAC();           // data object     

            return objBroadcastEventDAC.SelectBroadcastFile();
        }

        /// <summary>
        /// Passes the id list and critical flag straight to the data layer, which decides how they
        /// filter.
        /// </summary>
        public BroadcastEvent GetBroadcastFile(List<int> ids, bool isCritical)
        {
            BroadcastEventDAC objBroadcastEventDAC = new BroadcastEventDAC();           // data object     

            return objBroadcastEventDAC.SelectBroadcastFile(ids, isCritical);
        }

        public void ProcessFileStatus(BroadcastEvent detail)
        {
            BroadcastEventDAC objBroadcastEventDAC = new BroadcastEventDAC();           // data object     

            // Fail and Sent clear totalNum before the update; any other status keeps its value.
            switch (detail.fileStatus)
            {
                case FileStatusType.Fail: detail.totalNum = null; break;
                case FileStatusType.Sent: detail.totalNum = null; break;
            }

            objBroadcastEventDAC.UpdateFileStatusByFileName(detail);
        }
    }
}
