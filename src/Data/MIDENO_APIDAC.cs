using Business.Entities;

namespace MIDENO.Business.Data
{
    public class MIDENO_APIDAC
    {
        public bool getMIDENOUserPass(string user, string pass)
        {
            return new MIDENO_APIPassDAC().getMIDENOUserPass(user, pass);
        }

        /// <summary>
        /// True when the request's MTUser/MTPass is registered for the client.
        /// </summary>
        public bool getMTUserPass(string clientID, APIparam apiParam)
        {
            return DB.Scalar("SELECT 1 FROM mtuser WHERE clientid = $1 AND mtuser = $2 AND mtpass = $3", clientID, apiParam.MTUser, apiParam.MTPass) != null;
        }

        /// <summary>
        /// "1" bulk, "2" premium Malaysia, "3" premium Singapore; null for an unknown short code.
        /// </summary>
        public string getCategoryFromShortCode(string shortcode)
        {
            return (string)DB.Scalar("SELECT category FROM shortcode WHERE shortcode = $1", shortcode);
        }

        public bool CheckWhiteList(string msisdn)
        {
            return DB.Scalar("SELECT 1 FROM whitelist WHERE msisdn = $1", msisdn) != null;
        }
    }
}
