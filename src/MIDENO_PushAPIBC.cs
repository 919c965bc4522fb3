using System;
using System.Configuration;
using System.IO;
using System.Net;
using MIDENO.Business.Data;
using Business.Entities;

namespace MIDENO.Business.Components
{
    // Business Logic Class file
   public class MIDENO_PushAPIBC
    {
       /// <summary>
       /// Read once per instance; only the value "0" turns the whitelist check on, and a missing or
       /// any other value skips it.
       /// </summary>
       private string _skipWhitelist = ConfigurationManager.AppSettings["skipWhitelist"];


       /// <summary>
       /// Process the Rest API SMS processing. Handling API for Kiosk or Handling API for MRT.
       /// </summary>
       /// <param name="param">
       /// MIDENO_PushAPI object with all the parameters validated from WebAPI project.
       /// </param>
       /// <returns>
       /// String of API status combination with message type.
       /// Message Type : error simply show the Status Code in string. Success shows Status,ID and Telco ID in string format.
       /// </returns>
       public string ProcessBulkSMS(MIDENO_PushAPI param)
       {
           // A missing "retryNo" setting converts to 0, which still allows one insert attempt.
           int retryNo = Convert.ToInt32(ConfigurationManager.AppSettings["retryNo"]);

           Int32 logID = 0;
           String result = "";
           MIDENO_PushAPIDAC midenoAPIDac = new MIDENO_PushAPIDAC();



           if (!string.IsNullOrEmpty(param.Keyword))
           {
               // The keyword is swapped for whatever chkKeyword returns, before it is validated
               // and logged.
               param.Keyword = midenoAPIDac.chkKeyword(param.Keyword, param.DeptCode).ToString();
           }

           // Validation runs before logging so that a rejected request is still logged with its
           // status code.
           param.Status = ValidateParam(param);

           // Tries retryNo + 1 times in total, one second apart; only the last attempt passes
           // false to InsertBulkLog.
           while (retryNo >= 0)
           {
               logID = midenoAPIDac.InsertBulkLog(param, retryNo > 0);
               if (logID != 0)
                   break;

               retryNo--;
               System.Threading.Thread.Sleep(1000);
           }

           // A log row is needed before anything is sent, so if every attempt fails the gateway is
           // never called and "500" is returned.
           if (logID == 0)
               return ",,500";


           // Failed validation returns ",," plus the code, e.g. ",,401", without contacting the
           // gateway.
           if (!string.IsNullOrEmpty(param.Status))
               return ",," + param.Status;


           result = GenMESLink(param);
           string[] fields = result.Split(',');

           // A reply with fewer than three comma-separated fields is treated as a gateway error
           // and stored with MTID "0".
           if (fields.Length < 3)
           {
               param.MTID = "0";
               param.Status = result;
               result = ",," + result;
               midenoAPIDac.insBulkExceptionLog(param);
           }
           else
           {
               // Fields 1 to 5 are read by position; fields 3 to 5 only when the reply holds them.
               param.MTID = fields[1].Trim();
               param.Status = fields[2].Trim();
               if (fields.Length > 3)
                   param.TelcoID = fields[3].Trim();
               byte intOp = 0, smsCount = 0;
               // A missing, non-numeric or out-of-byte-range value such as "300" falls back to 0.
               if (fields.Length < 5 || !byte.TryParse(fields[4], out intOp))
                   intOp = 0;
               if (fields.Length < 6 || !byte.TryParse(fields[5], out smsCount))
                   smsCount = 0;
               param.IntOp = intOp;
               param.SMSCount = smsCount;
           }
           midenoAPIDac.UpdateBulkLog(param, logID);


           return result;
       }


       /// <summary>
       /// Validate the essential parameters required for RESTFull API.
       /// </summary>
       /// <param name="param">
       /// MIDENO_PushAPI object contains all the essential parameters.
       /// </param>
       /// <returns>
       /// String of the status code, or an empty string when all checks pass.
       /// </returns>
       public string ValidateParam(MIDENO_PushAPI param)
       {
           if (string.IsNullOrEmpty(param.UserID) ||
               string.IsNullOrEmpty(param.Password) ||
               string.IsNullOrEmpty(param.Msisdn) ||
               string.IsNullOrEmpty(param.ShortCode) ||
               string.IsNullOrEmpty(param.Text) ||
               string.IsNullOrEmpty(param.Type) ||
               string.IsNullOrEmpty(param.CampaignID) ||
               string.IsNullOrEmpty(param.DeptCode))
           {
               return "400";
           }
           MIDENO_PushAPIDAC midenoAPIDac = new MIDENO_PushAPIDAC();


           if (!midenoAPIDac.getMIDENOUserPass(param.UserID, param.Password))
           {
               return "401";
           }

           if (midenoAPIDac.CheckDepartment(param.DeptCode) <= 0)
           {
               return "410";
           }

           // The block list is checked only when GroupID is "MRT".
           if (param.GroupID == "MRT" && midenoAPIDac.isBlockList(param.Msisdn))
           {
               return "409";
           }


           if (!string.IsNullOrEmpty(_skipWhitelist) && _skipWhitelist == "0" && !midenoAPIDac.CheckWhiteList(param.Msisdn))
           {
               return "417";
           }

           return string.Empty;
       }


       /// <summary>
       /// Process the SMS through the SMS API and return the same value.
       /// </summary>
       /// <param name="param">
       /// MIDENO_PushAPI object holds all the required SMS parameters.
       /// </param>
       /// <returns>
       /// String of SMS API response.
       /// </returns>
       public string GenMESLink(MIDENO_PushAPI param)
       {
           string url;
           try
           {
               // An empty priority defaults to "2", which selects the "user2" and "password2"
               // settings.
               if (string.IsNullOrEmpty(param.Priority))
                   param.Priority = "2";

               // The caller's credentials are overwritten with configured gateway credentials, so
               // param no longer holds the values checked in ValidateParam.
               param.UserID = ConfigurationManager.AppSettings["user" + param.Priority];
               param.Password = ConfigurationManager.AppSettings["password" + param.Priority];
               // Type, text and number are URL-encoded; the configured user, password and link are
               // inserted as they are.
               url = ConfigurationManager.AppSettings["MESAPI"] +
                            "?user=" + param.UserID +
                            "&pass=" + param.Password +
                            "&type=" + System.Web.HttpUtility.UrlEncode(param.Type) +
                            "&from=MIDENO" +
                            "&text=" + System.Web.HttpUtility.UrlEncode(param.Text) +
                            "&to=" + System.Web.HttpUtility.UrlEncode(param.Msisdn) +
                            "&link=" + ConfigurationManager.AppSettings["link"];
               WebRequest wrGETURL = WebRequest.Create(url);

               // Any HTTP failure propagates to ProcessBulkSMS after its log row has been written.
               using (WebResponse objResponse = wrGETURL.GetResponse())
               using (StreamReader objReader = new StreamReader(objResponse.GetResponseStream()))
               {
                   return objReader.ReadToEnd();
               }
           }
           catch (Exception ex)
           {
               throw ex;
           }
       }

    }
}
