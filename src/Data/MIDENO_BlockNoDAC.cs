using System.Data;
using Business.Entities;

namespace MIDENO.Business.Data
{
    public class MIDENO_BlockNoDAC
    {
        /// <summary>
        /// The number of rows added: 0 when the number is already blocked.
        /// </summary>
        public int blockNo_Insert(MIDENO_BlockNo detail)
        {
            return DB.Execute("INSERT INTO blocklist (phoneno) VALUES ($1) ON CONFLICT DO NOTHING", detail.PhoneNo);
        }

        /// <summary>
        /// The blocked numbers containing the detail's number; all of them when it is empty.
        /// </summary>
        public DataSet blockNo_Select(MIDENO_BlockNo detail)
        {
            return DB.Set("SELECT phoneno FROM blocklist WHERE phoneno LIKE '%' || $1 || '%' ORDER BY phoneno", detail.PhoneNo ?? "");
        }

        public bool blockNo_Delete(string phoneNo)
        {
            return DB.Execute("DELETE FROM blocklist WHERE phoneno = $1", phoneNo) > 0;
        }
    }
}
