/*
 * Passes whitelist work to one MIDENO_WhitelistDAC held by each MIDENO_WhitelistBC object. This
 * covers insert, edit, select by filter, delete by a single ID or by a string of IDs, and a
 * uniqueness count for an MSISDN. Each method rethrows exceptions from the data layer.
 */
using System;
using System.Data;
using MIDENO.Business.Data;
using Business.Entities;

namespace MIDENO.Business.Components
{
    // Business Logic Class file.
    public class MIDENO_WhitelistBC
    {
        private MIDENO_WhitelistDAC whitelistDAC = new MIDENO_WhitelistDAC();

        public int insertWhiteList(MIDENO_Whitelist phoneDetail)
        {
            try
            {

                // The int returned by Whitelist_Insert is passed back to the caller unchanged.
                return whitelistDAC.Whitelist_Insert(phoneDetail);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void editWhiteList(MIDENO_Whitelist phoneDetail)
        {
            try
            {
                whitelistDAC.Whitelist_Edit(phoneDetail);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetWhitelist(MIDENO_Whitelist phoneDetail)
        {
            try
            {
                DataSet ds = whitelistDAC.Whitelist_Select(phoneDetail);
                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Boolean DeleteWhitelist(Int32 ID)
        {
            try
            {
                return whitelistDAC.Whitelist_Delete(ID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Boolean DeleteWhitelistItems(string IDs)
        {
            try
            {
                // The IDs string is passed unchanged to Whitelist_DeleteItems in one call.
                return whitelistDAC.Whitelist_DeleteItems(IDs);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// id defaults to an empty string when the caller omits it. Both values go unchanged to
        /// Whitelist_Unique, and its Int32 result is returned as is.
        /// </summary>
        public Int32 MsisdnUnique(string msisdn, string id = "")
        {
            try
            {
                return whitelistDAC.Whitelist_Unique(msisdn, id);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
