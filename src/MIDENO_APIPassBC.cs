using Business.Entities;
using MIDENO.Business.Data;

namespace MIDENO.Business.Components
{
    /// <summary>
    /// Thin pass-through to MIDENO_APIPassDAC. Nothing is caught, so data-layer exceptions reach
    /// the caller.
    /// </summary>
    public class MIDENO_APIPassBC
    {
        public bool chkUserPass(string username, string pass)
        {
            MIDENO_APIPassDAC passDAC = new MIDENO_APIPassDAC();
            return passDAC.getMIDENOUserPass(username, pass);
        }

        public bool updatePass(string username, string pass)
        {
            MIDENO_APIPassDAC passDAC = new MIDENO_APIPassDAC();
            return passDAC.updateMIDENOPass(username, pass);
        }

        /// <summary>
        /// Returns whatever getMIDENOResendUserPass yields, with no processing.
        /// </summary>
        public string getUserPassURL()
        {
            MIDENO_APIPassDAC passDAC = new MIDENO_APIPassDAC();
            return passDAC.getMIDENOResendUserPass(); 
        }
    }
}
