/*
 * Reads user groups, either all of them or by ID, and builds one group entity from the lookup by
 * ID.
 */
using System.Data;
using Business.Entities;

namespace MIDENO.Business.Data
{
    public class MIDENO_GroupDAC
    {
        public DataSet GetAll()
        {
            return DB.Set("SELECT groupid, groupname FROM usergroup ORDER BY groupid");
        }

        /// <summary>
        /// The groups that may open at least one module.
        /// </summary>
        public DataSet GetAllByAccess()
        {
            // EXISTS lists each group once, however many modules it can read.
            return DB.Set("SELECT groupid, groupname FROM usergroup g WHERE EXISTS (SELECT 1 FROM groupmodule m WHERE m.groupid = g.groupid AND m.canread) ORDER BY groupid");
        }

        public DataSet GetAll(string groupid)
        {
            return DB.Set("SELECT groupid, groupname FROM usergroup WHERE groupid = $1", groupid);
        }

        public MIDENO_Group Find(string id)
        {
            DataTable dt = GetAll(id).Tables[0];
            // Returns null for an unknown ID; when there are rows, only the first is used.
            if (dt.Rows.Count == 0)
                return null;
            return new MIDENO_Group { GroupID = dt.Rows[0]["groupid"].ToString(), GroupName = dt.Rows[0]["groupname"].ToString() };
        }
    }
}
