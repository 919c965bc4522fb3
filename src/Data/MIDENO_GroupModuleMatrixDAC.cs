using System;
using System.Data;
using System.Transactions;
using Business.Entities;

namespace MIDENO.Business.Data
{
    public class MIDENO_GroupModuleMatrixDAC
    {
        /// <summary>
        /// The modules that the group of the user with key uid may open.
        /// </summary>
        public DataSet GetAll(string uid)
        {
            return DB.Set("SELECT m.moduleid, m.page, m.mainmodule, m.submodule, g.canwrite FROM module m JOIN groupmodule g ON g.moduleid = m.moduleid " +
                "JOIN users u ON u.groupid = g.groupid WHERE u.id = $1::int AND g.canread ORDER BY m.moduleid", uid);
        }

        /// <summary>
        /// Every group with every module, and the group's read/write flags on it.
        /// </summary>
        public DataSet GetAllWithRelation()
        {
            return DB.Set("SELECT g.groupid, g.groupname, m.moduleid, m.mainmodule, m.submodule, " +
                "COALESCE(r.canread, false) AS canread, COALESCE(r.canwrite, false) AS canwrite FROM usergroup g CROSS JOIN module m " +
                "LEFT JOIN groupmodule r ON r.groupid = g.groupid AND r.moduleid = m.moduleid ORDER BY g.groupid, m.moduleid");
        }

        /// <summary>
        /// The access of mySession's group on mySession's page; none when no row grants it.
        /// </summary>
        public void GetAccess(out bool Read, out bool Write)
        {
            DataTable dt = DB.Table("SELECT r.canread, r.canwrite FROM groupmodule r JOIN module m ON m.moduleid = r.moduleid WHERE r.groupid = $1 AND m.page = $2",
                mySession.GroupID, mySession.PageName);
            Read = dt.Rows.Count > 0 && (bool)dt.Rows[0]["canread"];
            Write = dt.Rows.Count > 0 && (bool)dt.Rows[0]["canwrite"];
        }

        /// <summary>
        /// Saves each row (groupid, moduleid, canread, canwrite) of the first table, all or none.
        /// </summary>
        public bool CreateNew(DataSet modulelist)
        {
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required))
            {
                foreach (DataRow dr in modulelist.Tables[0].Rows)
                {
                    DB.Execute("INSERT INTO groupmodule (groupid, moduleid, canread, canwrite) VALUES ($1, $2, $3, $4) " +
                        "ON CONFLICT (groupid, moduleid) DO UPDATE SET canread = $3, canwrite = $4",
                        dr["groupid"].ToString(), Convert.ToInt32(dr["moduleid"]), Convert.ToBoolean(dr["canread"]), Convert.ToBoolean(dr["canwrite"]));
                }
                scope.Complete();
            }
            return true;
        }
    }
}
