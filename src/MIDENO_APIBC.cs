/*
 * Checks API credentials and pushes MT messages through CommonBC, each call building its own
 * MIDENO_APIDAC. pushMT looks up the shortcode's category and uses it to pick both the push method
 * and the endpoint. It then parses the comma-separated reply back into the same APIparam, which is
 * how the caller sees MTID, status and counts.
 */
using System;
using System.Configuration;
using Business.Entities;
using MIDENO.Business.Data;
using Common.Business.Components;

namespace MIDENO.Business.Components
{
    /// <summary>
    /// API-side checks and MT pushing. Every method except CheckWhitelist logs exceptions to
    /// MIDENO_APIBC_err.txt and returns a default instead of throwing.
    /// </summary>
    public class MIDENO_APIBC
    {
        /// <summary>
        /// Makes the same check as chkSendMTUserPass, since both go to getMIDENOUserPass; a thrown
        /// error leaves the result false.
        /// </summary>
        public bool chkMORetriavalUserPass(string userID, string password)
        {
            bool valid = false;

            try
            {
                MIDENO_APIDAC dac = new MIDENO_APIDAC();

                valid = dac.getMIDENOUserPass(userID, password);
            }
            catch (Exception ex)
            {
                CommonLogger.LogToFile("MIDENO_APIBC_err.txt", ex);
            }

            return valid;

        }

        public bool chkSendMTUserPass(string userID, string password)
        {
            bool valid = false;

            try
            {
                MIDENO_APIDAC dac = new MIDENO_APIDAC();

                valid = dac.getMIDENOUserPass(userID, password);
            }
            catch (Exception ex)
            {
                CommonLogger.LogToFile("MIDENO_APIBC_err.txt", ex);
            }

            return valid;
        }

        /// <summary>
        /// The client ID comes from the MIDENOClientID app setting. If the setting is missing, a
        /// null ID is passed to the data layer.
        /// </summary>
        public bool getMISUserPass(APIparam apiParam)
        {
            bool valid = false;

            try
            {
                MIDENO_APIDAC dac = new MIDENO_APIDAC();

                string clientID = ConfigurationManager.AppSettings.Get("MIDENOClientID");

                valid = dac.getMTUserPass(clientID, apiParam);
            }
            catch (Exception ex)
            {
                CommonLogger.LogToFile("MIDENO_APIBC_err.txt", ex);
            }

            return valid;
        }

        /// <summary>
        /// Results come back only through apiParam; on an exception, apiParam keeps whatever was
        /// set before the failing step.
        /// </summary>
        public void pushMT(APIparam apiParam)
        {
            try
            {
                string result = "";

                CommonBC comBC = new CommonBC();

                MIDENO_APIDAC dac = new MIDENO_APIDAC();

                string category = dac.getCategoryFromShortCode(apiParam.Shortcode);
                // The URL lookup runs before the category checks. Convert.ToByte throws on a
                // non-numeric category, and control then goes straight to the log; a null category
                // converts to 0.
                string apiURL = ((Business.Configurations.MCPSectionHandler)ConfigurationManager.GetSection("MCPAPIConfig")).GetAPIURL(Convert.ToByte(category));

                // Categories 1, 2 and 3 pick the bulk, premium MY and premium SG pushes, and the
                // premium ones also send MTUser and MTPass. Any other category leaves result
                // empty, and the parsing below then sets MTStatus to an empty string.
                if (category == "1")
                {
                    result = comBC.PushBulkMT(apiParam.MTType, apiParam.Msisdn, apiParam.Shortcode, apiParam.MTmsg, apiParam.TelcoID, apiParam.Keyword, apiParam.SecKey, apiParam.MTcharge, apiParam.MOID, apiURL);
                }
                else if (category == "2")
                {
                    result = comBC.PushPremiumMTMY(apiParam.MTUser, apiParam.MTPass, apiParam.MTType, apiParam.Msisdn, apiParam.Shortcode, apiParam.MTmsg, apiParam.TelcoID, apiParam.Keyword, apiParam.SecKey, apiParam.MTcharge, apiParam.MOID, apiURL);
                }
                else if (category == "3")
                {
                    result = comBC.PushPremiumMTSG(apiParam.MTUser, apiParam.MTPass, apiParam.MTType, apiParam.Msisdn, apiParam.Shortcode, apiParam.MTmsg, apiParam.TelcoID, apiParam.Keyword, apiParam.SecKey, apiParam.MTcharge, apiParam.MOID, apiURL);
                }
                
                // The reply is split on commas, and its part count picks how it is read; any count
                // other than 3 or 6, including a reply with no commas, is stored whole as
                // MTStatus.
                string[] strArray = result.Split(',');

                // For a three-part reply such as "x,M100,OK", MTID becomes M100, MTStatus becomes
                // OK and SMSCount is fixed at 1; the first part is not used.
                if (strArray.Length == 3)
                {
                    apiParam.MTID = strArray[1];
                    apiParam.MTStatus = strArray[2];
                    apiParam.SMSCount = 1;
                }
                else if (strArray.Length == 6)
                {
                    apiParam.Msisdn = strArray[0];
                    apiParam.MTID = strArray[1];
                    apiParam.MTStatus = strArray[2];
                    apiParam.TelcoID = strArray[3];

                    byte intop = 0;
                    byte smscount = 0;

                    // A part that is not a whole number from 0 to 255 gives 0 rather than an
                    // error.
                    if (!byte.TryParse(strArray[4], out intop))
                        intop = 0;

                    if (!byte.TryParse(strArray[5], out smscount))
                        smscount = 0;

                    apiParam.IntOp = intop;
                    apiParam.SMSCount = smscount;
                }
                else
                    apiParam.MTStatus = result;

            }
            catch (Exception ex)
            {
                CommonLogger.LogToFile("MIDENO_APIBC_err.txt", ex);
            }

        }

        /// <summary>
        /// Returns exactly what dac.CheckWhiteList reports for the number.
        /// </summary>
        public bool CheckWhitelist(string msisdn)
        {
            bool check = true;
            MIDENO_APIDAC dac = new MIDENO_APIDAC();
            if (!dac.CheckWhiteList(msisdn))
                check = false;
            return check;
        }
    }
}
