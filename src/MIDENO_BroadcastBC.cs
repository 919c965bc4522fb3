/*
 * Manages broadcast events: creating and updating them with their phone number lists, loading one
 * event's details, listing, exporting and deleting events. It also resends a bulk message over
 * HTTP and logs the result. Event and phone data go through one shared MIDENO_BroadcastDAC, while
 * resends log through a separate MIDENO_PushAPIDAC. Phone numbers travel as one comma-separated
 * PhoneNoList string and are stored as one row per number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Business.Entities;
using MIDENO.Business.Data;
using Common.Business.Components;


namespace MIDENO.Business.Components
{
    public class MIDENO_BroadcastBC
    {
        MIDENO_BroadcastDAC broadcastdac = new MIDENO_BroadcastDAC();

        public MIDENO_Broadcast Insert_BroadcastEvent(MIDENO_Broadcast broadcastDetail)
        {
            try
            {
                // Phone rows use the EventID of the returned object, so the event insert must come
                // first.
                MIDENO_Broadcast insertedDetail = broadcastdac.broadcast_Insert(broadcastDetail);


                if (insertedDetail.BroadcastMethod == "phone" || insertedDetail.BroadcastMethod == "3")
                {
                    // Each comma-separated piece becomes its own phone row, including an empty
                    // piece such as the one in "a,,b".
                    string[] PhoneNoList = insertedDetail.PhoneNoList.Split(',');
                    foreach (string phoneNo in PhoneNoList)
                    {
                        broadcastdac.broadcastNo_Insert(insertedDetail.EventID, phoneNo);
                    }
                }
                return insertedDetail;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public MIDENO_Broadcast Update_BroadcastEvent(MIDENO_Broadcast broadcastDetail)
        {
            try
            {
                String newName = "";
                int num = 0;
                MIDENO_Broadcast detail = broadcastDetail;
                // A file name without an underscore gets version 1, so "42.zip" becomes
                // "42_1.zip". Otherwise the text between the first underscore and the final four
                // characters is the version. For "42_3.zip", the underscore is at 2 and the length
                // is 8, so Substring(3, 1) gives 3 and the name becomes EventID_4.zip. Non-numeric
                // text in that place makes Convert.ToInt32 throw.
                if (!broadcastDetail.NewFileName.Contains("_"))
                    detail.NewFileName = broadcastDetail.NewFileName.Replace(".zip", "_1.zip");
                else
                {
                    newName = broadcastDetail.NewFileName;
                    num = Convert.ToInt32(newName.Substring((newName.IndexOf('_') + 1), (newName.Length - 5 - newName.IndexOf('_'))));
                    detail.NewFileName = broadcastDetail.EventID + "_" + (++num) + ".zip";
                }

                broadcastdac.broadcast_Update(detail);
                // Phone rows are always deleted, and re-inserted when the method is "phone" or "3",
                // as on insert.
                broadcastdac.broadcastPhone_Delete(detail.EventID);

                if (detail.BroadcastMethod == "phone" || detail.BroadcastMethod == "3")
                {
                    string[] PhoneNoList = detail.PhoneNoList.Split(',');
                    foreach (string phoneNo in PhoneNoList)
                    {
                        broadcastdac.broadcastNo_Insert(detail.EventID, phoneNo);
                    }
                }

                return detail;
            }
            catch (Exception ex) { throw ex; }
        }

        public void Update_NewFilename(MIDENO_Broadcast broadcastDetail)
        {
            try
            {
                broadcastdac.broadcastFile_Update(broadcastDetail.EventID, broadcastDetail.NewFileName);
            }
            catch (Exception ex) { throw ex; }
        }

        public Boolean getBroadcastDetail(ref MIDENO_Broadcast broadcastDetail)
        {
            try
            {
                // Details are loaded only when boolTime_Select returns false; otherwise the method
                // returns false and leaves broadcastDetail unchanged.
                if (broadcastdac.boolTime_Select(broadcastDetail.EventID) == false)
                {
                    DataTable dt = broadcastdac.broadcastDetail_Select(broadcastDetail.EventID);

                    // Only type "1" events get their phone list loaded. Every field comes from the
                    // first row, so a missing event throws.
                    if (dt.Rows[0]["broadcastType"].ToString() == "1")
                    {
                        broadcastDetail.PhoneNoList = broadcastdac.broadcastPhone_Select(broadcastDetail.EventID);
                    }

                    broadcastDetail.BroadcastTime = dt.Rows[0]["eventdate"].ToString();
                    broadcastDetail.DepartmentCode = dt.Rows[0]["deptcode"].ToString();
                    broadcastDetail.CampaginCode = dt.Rows[0]["campaigncode"].ToString();
                    broadcastDetail.MessageContent = dt.Rows[0]["broadcastmsg"].ToString();
                    broadcastDetail.BroadcastMethod = dt.Rows[0]["broadcastType"].ToString();
                    broadcastDetail.MessageLanguage = dt.Rows[0]["languagetype"].ToString();
                    if (broadcastDetail.MessageLanguage == "1")
                        broadcastDetail.MessageOption = dt.Rows[0]["msgtype"].ToString();
                    else
                        broadcastDetail.MessageOption = dt.Rows[0]["msgtype"].ToString();

                    broadcastDetail.NewFileName = dt.Rows[0]["filename"].ToString();

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public DataTable getEventList(MIDENO_Broadcast broadcastDetail, Boolean critical)
        {
            try
            {
                DataTable dt = broadcastdac.broadcastEvent_Select(broadcastDetail, critical);

                //get phone list
                if (broadcastDetail.BroadcastMethod == "web")
                {
                    // For method web, one extra phone query runs for each listed event to fill
                    // that row's phone column.
                    foreach (DataRow dr in dt.Rows)
                    {
                        dr["phone"] = broadcastdac.broadcastPhone_Select(dr["eventid"].ToString());
                    }
                }

                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string exportEventList(MIDENO_Broadcast broadcastDetail, Boolean critical)
        {
            try
            {

                // The exported columns depend on the method. Web lists get phone numbers and lose
                // filename, totalRecp and fileStatus; other lists lose only phone. ExportFile then
                // builds the EventListing output.
                DataTable dt = broadcastdac.broadcastEvent_Select(broadcastDetail, critical);

                //get phone list
                if (broadcastDetail.BroadcastMethod == "web")
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        dr["phone"] = broadcastdac.broadcastPhone_Select(dr["eventid"].ToString());
                    }

                    dt.Columns.Remove("filename");
                    dt.Columns.Remove("totalRecp");
                    dt.Columns.Remove("fileStatus");
                }
                else
                {
                    dt.Columns.Remove("phone");
                }

                return new CommonBC().ExportFile("EventListing", dt, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void deleteEvent(MIDENO_Broadcast broadcastDetail)
        {
            try
            {
                broadcastdac.broadcastEvent_Delete(broadcastDetail.EventID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Creates a bulk log row first, then calls resendUrl and stores the parsed reply on param
        /// before updating that row. Returns "SUCCESS" or "FAILED"; errors from the web request are
        /// not caught.
        /// </summary>
        public string resentBulkMessage(MIDENO_PushAPI param, string resendUrl)
        {
            // retryNo gives the extra tries: retryNo 2 allows three inserts, flagged true, true,
            // false. A missing setting converts to 0 and allows one try. A failed try waits one
            // second, even the last one.
            int retry = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["retryNo"]);
            MIDENO_PushAPIDAC baseDAC = new MIDENO_PushAPIDAC();
            int logid = 0;

            while (retry >= 0)
            {
                logid = baseDAC.InsertBulkLog(param, (retry > 0));

                if (logid != 0)
                    break;
                retry -= 1;
                System.Threading.Thread.Sleep(1000);
            }

            // A log id of 0 means no try succeeded, so no request is sent.
            if (logid == 0)
                return "FAILED";

            // The whole response body is read as text, and its comma-separated parts are parsed
            // below.
            System.Net.WebRequest request = System.Net.WebRequest.Create(resendUrl);
            string sResult;
            using (System.Net.WebResponse response = request.GetResponse())
            using (System.IO.StreamReader sReader = new System.IO.StreamReader(response.GetResponseStream()))
            {
                sResult = sReader.ReadToEnd();
            }

            string[] fields = sResult.Split(',');

            // A reply with fewer than three parts is treated as failed and logged as an exception.
            // The else branch reads indices 3 to 5 only when the reply holds them.
            if (fields.Length < 3)
            {
                param.MTID = "0";
                param.Status = sResult;
                sResult = "FAILED";

                baseDAC.insBulkExceptionLog(param);
            }
            else
            {
                // For the reply "60123,M100,OK,2,1,3", the trimmed parts give MTID M100, Status
                // OK, TelcoID 2, IntOp 1 and SMSCount 3. An SMS count of 300 does not fit a byte
                // and gives 0.
                param.MTID = fields[1].Trim();
                param.Status = fields[2].Trim();
                if (fields.Length > 3)
                    param.TelcoID = fields[3].Trim();

                byte intop = 0;
                byte smscount = 0;

                if (fields.Length < 5 || !byte.TryParse(fields[4], out intop))
                    intop = 0;
                if (fields.Length < 6 || !byte.TryParse(fields[5], out smscount))
                    smscount = 0;

                param.IntOp = intop;   
                param.SMSCount = smscount;   

                sResult = "SUCCESS";
            }

            // Both outcomes update the same log row, so the row records the reply even on failure.
            baseDAC.UpdateBulkLog(param, logid);
            

            return sResult;
        }

        /// <summary>
        /// Rows with langType 1 have their message changed from hex to text by HextoUcs, and other
        /// rows keep theirs. The langType column is then removed, so it is absent from the table
        /// afterwards.
        /// </summary>
        private void contentConverter(ref DataTable dtResult)
        {
            try
            {
                Converter CN = new Converter();
                foreach (DataRow dr in dtResult.Rows)
                {
                    if (dr["langType"].ToString()=="1")
                    {
                        dr["message"] = CN.HextoUcs(dr["message"].ToString());
                    }
                }
                dtResult.Columns.Remove("langType");
            }
            catch (Exception ex) { throw ex; }
        }
    }
}
