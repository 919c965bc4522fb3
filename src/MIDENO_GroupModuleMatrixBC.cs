/*
 * Reads and saves group-to-module access through a new MIDENO_GroupModuleMatrixDAC for each call.
 */
using System;
using System.Data;
using Business.Entities;
using MIDENO.Business.Data;

namespace MIDENO.Business.Components
{
    public class MIDENO_GroupModuleMatrixBC
    {
        #region Get(Read)
        /// <summary>
        /// A failed read returns null instead of throwing.
        /// </summary>
        public DataSet GetAll(string uid)
        {
            try
            {
                return new MIDENO_GroupModuleMatrixDAC().GetAll(uid);
            }
            catch (Exception) { return null; }
        }
        public DataSet GetModuleWithRelation()
        {
            try
            {
                return new MIDENO_GroupModuleMatrixDAC().GetAllWithRelation();
            }
            catch (Exception ex) { throw ex; }
        }
        #endregion

        /// <summary>
        /// Read and Write come from the data layer; if it throws, the exception reaches the caller.
        /// </summary>
        public void GetAccess(out bool Read, out bool Write)
        {
            try
            {
                new MIDENO_GroupModuleMatrixDAC().GetAccess(out Read, out Write);
            }
            catch (Exception ex) { throw ex; }

        }
        #region Create(Write)
        /// <summary>
        /// Any error yields false, the same value as a save the data layer reports as unsuccessful.
        /// </summary>
        public bool CreateNew(DataSet modulelist)
        {
            try
            {
                return new MIDENO_GroupModuleMatrixDAC().CreateNew(modulelist);
            }
            catch (Exception) { return false; }
        }
        #endregion
    }
}
