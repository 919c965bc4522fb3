/*
 * Maintains departments through one shared MIDENO_DepartmentDAC: uniqueness checks, insert,
 * update, delete, lookups and an export. Filter methods turn the value "All" into an empty string
 * before querying, and every method rethrows data-layer errors to the caller.
 */
using System;
using System.Data;
using Business.Entities;
using MIDENO.Business.Data;
using Common.Business.Components;


namespace MIDENO.Business.Components
{
    public class MIDENO_DepartmentBC
    {
        MIDENO_DepartmentDAC departDAC = new MIDENO_DepartmentDAC();

        /// <summary>
        /// Returns the data layer's uniqueness result for the department as is.
        /// </summary>
        public Boolean chkUniqueDepart(MIDENO_Department departDetail)
        {
            try
            {
                return departDAC.department_chkUnique(departDetail);
            }
            catch (Exception ex) { throw ex; }
        }

        public void insertDepartment(MIDENO_Department departDetail)
        {
            try
            {
                departDAC.department_Insert(departDetail);
            }
            catch (Exception ex) { throw ex; }
        }


        public DataTable getDeptCodeList()
        {
            try
            {
                return departDAC.department_GetDeptCodeList();
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Returns one department code for the user through the string-returning overload of
        /// department_GetDeptCodeList.
        /// </summary>
        public string getUserDeptCode(string uid)
        {
            try
            {
                return departDAC.department_GetDeptCodeList(uid);
            }
            catch (Exception ex) { throw ex; }
        }

        public DataTable getDeptCodeList(string userid, string groupid)
        {
            try
            {
                // Groups 3, 4 and 8 to 12 get the list built for that user ID; any other group ID,
                // including null, gets the list without a user.
                if ((groupid == "3") || (groupid == "4") || (groupid == "8") || (groupid == "9") ||(groupid == "10")||
                    (groupid == "11")||(groupid =="12"))
                {
                    return departDAC.department_GetAvailDeptCodeList(userid);
                }
                else
                {
                    return departDAC.department_GetAvailDeptCodeList();
                }
            }
            catch (Exception ex) { throw ex; }
        }

        public DataTable getDeptNameList(MIDENO_Department departDetail)
        {
            try
            {
                // "All" becomes an empty code before the query, so it is never sent as a literal
                // code.
                if (departDetail.DepartCode == "All")
                {
                    departDetail.DepartCode = "";
                }
                return departDAC.department_GetDeptNameList(departDetail);
            }
            catch (Exception ex) { throw ex; }
        }

        public DataTable getDeptList(MIDENO_Department departDetail)
        {
            try
            {
                if (departDetail.DepartCode == "All")
                {
                    departDetail.DepartCode = "";
                }
                if (departDetail.DepartName == "All")
                {
                    departDetail.DepartName = "";
                }
                return departDAC.department_GetDeptList(departDetail);
            }
            catch (Exception ex) { throw ex; }
        }

        public MIDENO_Department getDeptDetail(MIDENO_Department departDetail)
        {
            try
            {
                // Name and description are blanked first, so the query runs with only the other
                // fields of departDetail set. The first result row then supplies both values, and
                // an empty result throws.
                departDetail.DepartDescription = "";
                departDetail.DepartName = "";

                DataTable dt = departDAC.department_GetDeptList(departDetail);

                departDetail.DepartName = dt.Rows[0]["Department Name"].ToString();
                departDetail.DepartDescription = dt.Rows[0]["Description"].ToString();
                return departDetail;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void deleteDepartment(MIDENO_Department departDetail)
        {
            try
            {
                // The department is deleted first, then its users and then its keywords are marked
                // inactive. If one step throws, the later steps do not run and the earlier ones
                // are not undone here.
                departDAC.department_Delete(departDetail);
                departDAC.user_updateInactive(departDetail);
                departDAC.keyword_updateInactive(departDetail);
            }
            catch (Exception ex) { throw ex; }
        }

        public void updateDepartment(MIDENO_Department departDetail)
        {
            try
            {
                departDAC.department_Update(departDetail);
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Returns the department ID for the user as the data layer gives it.
        /// </summary>
        public string GetDeptID(string userid) 
        {
            try
            {
                return departDAC.department_GetDeptID(userid);
            }
            catch (Exception ex) { throw ex; }
        }

        public string exportDeptList(MIDENO_Department departDetail)
        {
            try
            {
                if (departDetail.DepartCode == "All")
                    departDetail.DepartCode = "";
                if (departDetail.DepartName == "All")
                    departDetail.DepartName = "";

                // getDeptList applies the same All mapping again, then the table goes to
                // CommonBC.ExportFile as DepartmentListing.
                DataTable dt = getDeptList(departDetail);

                return new CommonBC().ExportFile("DepartmentListing", dt, "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
