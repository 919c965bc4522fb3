/*
 * Reads and writes the department table, along with the users and keyword rows tied to a
 * department through deptcode. Every query passes its values as bound parameters. Optional text
 * filters are sent as empty strings and skipped in SQL through the ($n = '' OR ...) pattern.
 */
using System.Data;
using Business.Entities;

namespace MIDENO.Business.Data
{
    /// <summary>
    /// Departments, keyed by their code. An empty code or name is no filter.
    /// </summary>
    public class MIDENO_DepartmentDAC
    {
        /// <summary>
        /// True when no department holds the code yet.
        /// </summary>
        public bool department_chkUnique(MIDENO_Department detail)
        {
            // DB.Scalar returns null when no row matches, so null means the code is free.
            return DB.Scalar("SELECT 1 FROM department WHERE deptcode = $1", detail.DepartCode) == null;
        }

        public void department_Insert(MIDENO_Department detail)
        {
            // A null description is stored as an empty string, as it is in department_Update.
            DB.Execute("INSERT INTO department (deptcode, deptname, description) VALUES ($1, $2, $3)",
                detail.DepartCode, detail.DepartName, detail.DepartDescription ?? "");
        }

        public DataTable department_GetDeptCodeList()
        {
            return DB.Table("SELECT deptcode FROM department ORDER BY deptcode");
        }

        /// <summary>
        /// The department code of the user with key uid.
        /// </summary>
        public string department_GetDeptCodeList(string uid)
        {
            // The key is cast to int in SQL, so uid must hold digits; the result is null when no
            // user has that key.
            return (string)DB.Scalar("SELECT deptcode FROM users WHERE id = $1::int", uid);
        }

        /// <summary>
        /// The department of the user with login userid.
        /// </summary>
        public DataTable department_GetAvailDeptCodeList(string userid)
        {
            // The join gives no row when the login is unknown or its deptcode matches no
            // department.
            return DB.Table("SELECT d.deptcode, d.deptname FROM department d JOIN users u ON u.deptcode = d.deptcode WHERE u.userid = $1", userid);
        }

        public DataTable department_GetAvailDeptCodeList()
        {
            return DB.Table("SELECT deptcode, deptname FROM department ORDER BY deptcode");
        }

        public DataTable department_GetDeptNameList(MIDENO_Department detail)
        {
            return DB.Table("SELECT deptcode, deptname FROM department WHERE ($1 = '' OR deptcode = $1) ORDER BY deptname", detail.DepartCode ?? "");
        }

        public DataTable department_GetDeptList(MIDENO_Department detail)
        {
            // The aliases with spaces and capitals are quoted so they come back as written.
            return DB.Table("SELECT deptcode AS \"Department Code\", deptname AS \"Department Name\", description AS \"Description\" FROM department " +
                "WHERE ($1 = '' OR deptcode = $1) AND ($2 = '' OR deptname = $2) ORDER BY deptcode", detail.DepartCode ?? "", detail.DepartName ?? "");
        }

        public void department_Delete(MIDENO_Department detail)
        {
            // Only the department row is removed; users and keywords with the code are handled by
            // user_updateInactive and keyword_updateInactive, which clear active rather than
            // delete.
            DB.Execute("DELETE FROM department WHERE deptcode = $1", detail.DepartCode);
        }

        public void user_updateInactive(MIDENO_Department detail)
        {
            DB.Execute("UPDATE users SET active = false WHERE deptcode = $1", detail.DepartCode);
        }

        public void keyword_updateInactive(MIDENO_Department detail)
        {
            DB.Execute("UPDATE keyword SET active = false WHERE deptcode = $1", detail.DepartCode);
        }

        public void department_Update(MIDENO_Department detail)
        {
            // The code picks the row and is not itself changed.
            DB.Execute("UPDATE department SET deptname = $2, description = $3 WHERE deptcode = $1",
                detail.DepartCode, detail.DepartName, detail.DepartDescription ?? "");
        }

        /// <summary>
        /// The id of the department of the user with login userid.
        /// </summary>
        public string department_GetDeptID(string userid)
        {
            // The null-conditional gives null when no row matches, instead of throwing.
            return DB.Scalar("SELECT d.deptid FROM department d JOIN users u ON u.deptcode = d.deptcode WHERE u.userid = $1", userid)?.ToString();
        }
    }
}
