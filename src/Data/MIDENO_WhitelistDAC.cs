using System;
using System.Data;
using Business.Entities;

namespace MIDENO.Business.Data
{
    public class MIDENO_WhitelistDAC
    {
        /// <summary>
        /// Returns the new row's id.
        /// </summary>
        public int Whitelist_Insert(MIDENO_Whitelist detail)
        {
            return Convert.ToInt32(DB.Scalar("INSERT INTO whitelist (msisdn) VALUES ($1) RETURNING id", detail.Msisdn));
        }

        public void Whitelist_Edit(MIDENO_Whitelist detail)
        {
            DB.Execute("UPDATE whitelist SET msisdn = $1 WHERE id = $2", detail.Msisdn, detail.ID);
        }

        /// <summary>
        /// The entries whose number contains the detail's number; all of them when it is empty.
        /// </summary>
        public DataSet Whitelist_Select(MIDENO_Whitelist detail)
        {
            return DB.Set("SELECT id, msisdn FROM whitelist WHERE msisdn LIKE '%' || $1 || '%' ORDER BY msisdn", detail.Msisdn ?? "");
        }

        public bool Whitelist_Delete(int id)
        {
            return DB.Execute("DELETE FROM whitelist WHERE id = $1", id) > 0;
        }

        /// <summary>
        /// ids are comma-separated row ids.
        /// </summary>
        public bool Whitelist_DeleteItems(string ids)
        {
            return DB.Execute("DELETE FROM whitelist WHERE id = ANY (string_to_array($1, ',')::int[])", ids) > 0;
        }

        /// <summary>
        /// How many entries other than row id (none when id is empty) hold the number.
        /// </summary>
        public int Whitelist_Unique(string msisdn, string id)
        {
            return Convert.ToInt32(DB.Scalar("SELECT count(*) FROM whitelist WHERE msisdn = $1 AND id <> COALESCE(NULLIF($2, '')::int, 0)", msisdn, id ?? ""));
        }
    }
}
