/*
 * Passes block-list work straight through to one MIDENO_BlockNoDAC held by each MIDENO_BlockNoBC
 * object: inserting a number, selecting matches for a filter object, and deleting by phone number.
 * Every method rethrows any exception from the data layer to the caller.
 */
using System;
using System.Data;
using MIDENO.Business.Data;
using Business.Entities;

namespace MIDENO.Business.Components
{
    // Business Logic Class file.
   public class MIDENO_BlockNoBC
    {
        private MIDENO_BlockNoDAC blockNoDAC = new MIDENO_BlockNoDAC();

        public int insertBlockListNo(MIDENO_BlockNo phoneDetail)
        {
            try
            {

                return blockNoDAC.blockNo_Insert(phoneDetail);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetBlockList(MIDENO_BlockNo phoneDetail)
        {
            try
            {
                DataSet ds = blockNoDAC.blockNo_Select(phoneDetail);
                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Boolean DelBlockList(string PhoneNo)
        {
            try
            {

                // Deletion is keyed only by the phone number string, not by a row ID, and the
                // Boolean comes directly from blockNo_Delete.
                return blockNoDAC.blockNo_Delete(PhoneNo);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



    }
}
