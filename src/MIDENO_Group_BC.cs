/*
 * Reads group records through a new MIDENO_GroupDAC for each call. Every method returns null when
 * the data layer throws, so callers must treat null as a failed or empty read.
 */
using System;
using System.Data;
using Business.Entities;
using Common.Business.Components;
using MIDENO.Business.Data;
using MIDENO.Business.Configurations;

namespace MIDENO.Business.Components
{
    public class MIDENO_Group_BC
    {
        #region Get(Reader)
        public DataSet GetAll()
        {
            try
            {
                return new MIDENO_GroupDAC().GetAll();
            }
            catch (Exception) { return null; }
        }

        public DataSet GetAllByAccess()
        {
            try
            {
                return new MIDENO_GroupDAC().GetAllByAccess();
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// This overload is limited by groupid and follows the same null-on-error rule.
        /// </summary>
        public DataSet GetAll(string groupid)
        {
            try
            {
                return new MIDENO_GroupDAC().GetAll(groupid);
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Returns the group for id, or null on any error.
        /// </summary>
        public MIDENO_Group Find(string id)
        {
            try
            {
                return new MIDENO_GroupDAC().Find(id);
            }
            catch (Exception) { return null; }
        }
        #endregion
    }
}
