/*
 * Reads and writes transaction types in the transtype table, and their links to departments in
 * transtypedept. Single-type lookups map the first matching row through toTransType and give null
 * when nothing matches. List queries return DataTables whose column aliases are display headings.
 * The type row and its department links are written by separate calls: Insert, Update and Delete
 * touch only transtype, while the links are cleared with DeleteInvolvedDepartment and added one
 * department at a time with InsertInvolvedDepartment.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Business.Entities;

namespace MIDENO.Business.Data
{
    /// <summary>
    /// Transaction types of the two APIs, and the departments each involves.
    /// </summary>
    public class MIDENO_TransTypeDAC
    {
        /// <summary>
        /// The API's transaction types; groups 3, 4 and 8 to 12 see only those that involve deptid.
        /// </summary>
        public DataTable SelectTransType(string groupid, string deptid, ApiTypes apiType)
        {
            // A group outside the listed ids skips the EXISTS check and sees every type of the
            // API. For example, group "5" sees all types, while group "3" with deptid "7" sees
            // only the types linked to department 7. A null groupid becomes "", which is not in
            // the list, so no department filter applies. The department id is compared as text
            // against deptid.
            return DB.Table("SELECT id AS \"ID\", name AS \"Name\" FROM transtype t WHERE apitype = $1 AND ($2 NOT IN ('3', '4', '8', '9', '10', '11', '12') " +
                "OR EXISTS (SELECT 1 FROM transtypedept d WHERE d.transtypeid = t.id AND d.deptid::text = $3)) ORDER BY name", (int)apiType, groupid ?? "", deptid ?? "");
        }

        /// <summary>
        /// The types with the name (empty: any), of the API (null: either), involving deptID
        /// (empty: any department); the Department column is left for the caller to fill.
        /// </summary>
        public DataTable Select(string name, ApiTypes? apiType, string deptID)
        {
            // A null apiType is passed as a null int. The ::int cast gives the parameter a type,
            // so the IS NULL test can switch off the API filter. The API column shows 'Kiosk' for
            // 0 and 'MRT' for any other value.
            return DB.Table("SELECT id AS \"ID\", name AS \"Transaction Type\", CASE apitype WHEN 0 THEN 'Kiosk' ELSE 'MRT' END AS \"API\", '' AS \"Department\" " +
                "FROM transtype t WHERE ($1 = '' OR name = $1) AND ($2::int IS NULL OR apitype = $2) " +
                "AND ($3 = '' OR EXISTS (SELECT 1 FROM transtypedept d WHERE d.transtypeid = t.id AND d.deptid::text = $3)) ORDER BY name",
                name ?? "", (int?)apiType, deptID ?? "");
        }

        public TransType Select(string name, ApiTypes apiType)
        {
            // Needs an exact name and the same API. Two types may share a name if their APIs
            // differ, since both fields are part of the lookup.
            return toTransType(DB.Table("SELECT id, name, apitype FROM transtype WHERE name = $1 AND apitype = $2", name, (int)apiType));
        }

        public TransType SelectByID(int id)
        {
            return toTransType(DB.Table("SELECT id, name, apitype FROM transtype WHERE id = $1", id));
        }

        public List<MIDENO_Department> SelectInvolvedDepartments(int id)
        {
            List<MIDENO_Department> departments = new List<MIDENO_Department>();
            // The join keeps only departments linked to the type, ordered by department code. A
            // type with no links gives an empty list, not null.
            foreach (DataRow dr in DB.Table("SELECT d.deptid, d.deptcode, d.deptname, d.description FROM department d JOIN transtypedept t ON t.deptid = d.deptid " +
                "WHERE t.transtypeid = $1 ORDER BY d.deptcode", id).Rows)
            {
                departments.Add(new MIDENO_Department
                {
                    DeptID = (int)dr["deptid"],
                    DepartCode = dr["deptcode"].ToString(),
                    DepartName = dr["deptname"].ToString(),
                    DepartDescription = dr["description"].ToString()
                });
            }
            return departments;
        }

        /// <summary>
        /// Returns the new type's id.
        /// </summary>
        public int Insert(TransType transType)
        {
            // RETURNING id sends the generated key back as the scalar result. Convert.ToInt32
            // turns that key into an int.
            return Convert.ToInt32(DB.Scalar("INSERT INTO transtype (name, apitype) VALUES ($1, $2) RETURNING id", transType.Name, (int)transType.ApiTypes));
        }

        public void Update(TransType transType)
        {
            DB.Execute("UPDATE transtype SET name = $1, apitype = $2 WHERE id = $3", transType.Name, (int)transType.ApiTypes, transType.ID);
        }

        public void Delete(int id)
        {
            // Only the transtype row is named here. Link rows are removed by
            // DeleteInvolvedDepartment.
            DB.Execute("DELETE FROM transtype WHERE id = $1", id);
        }

        public void DeleteInvolvedDepartment(int id)
        {
            // Removes every link of the type at once. New links can then be written one department
            // at a time with InsertInvolvedDepartment.
            DB.Execute("DELETE FROM transtypedept WHERE transtypeid = $1", id);
        }

        public void InsertInvolvedDepartment(int id, int deptID)
        {
            DB.Execute("INSERT INTO transtypedept (transtypeid, deptid) VALUES ($1, $2)", id, deptID);
        }

        private static TransType toTransType(DataTable dt)
        {
            // No row gives null. Otherwise only the first row is read.
            if (dt.Rows.Count == 0)
                return null;
            return new TransType
            {
                ID = (int)dt.Rows[0]["id"],
                Name = dt.Rows[0]["name"].ToString(),
                ApiTypes = (ApiTypes)(int)dt.Rows[0]["apitype"]
            };
        }
    }
}
