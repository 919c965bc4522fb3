/*
 * Manages transaction types and the departments linked to each through MIDENO_TransTypeDAC.
 * Listing queries the types, then looks up the linked departments for each row and writes their
 * codes into that row's Department column; the export removes the ID column from that same table.
 * Registration and editing write the type and then replace its department links inside one
 * TransactionScope, so the type row and its links commit together or not at all. Exceptions are
 * rethrown.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using MIDENO.Business.Data;
using Business.Entities;
using System.Transactions;
using Common.Business.Components;

namespace MIDENO.Business.Components
{
    public class MIDENO_TransTypeBC
    {
        private MIDENO_TransTypeDAC dac = new MIDENO_TransTypeDAC();

        public DataTable getTransTypeList(string groupid, string deptid, ApiTypes apiType)
        {
            try
            {
                return dac.SelectTransType(groupid, deptid,apiType);
            }
            catch (Exception ex)
            {
              throw ex;
            }
        }


        public DataTable getTransTypeList(string transTypeName, ApiTypes? apiType, string groupID, string DeptID)
        {
            try
            {
                // For any group ID other than "3", "4" and "8" through "12", the department filter
                // is cleared to an empty string before the query.
                if (groupID != "3" && groupID != "4" && groupID != "8" && groupID != "9" && groupID != "10" && groupID != "11" && groupID != "12")
                {
                    DeptID = "";
                }

                DataTable dt = dac.Select(transTypeName, apiType, DeptID);

                // This makes one extra query per row, so a table of 20 types causes 20
                // SelectInvolvedDepartments calls. Linked codes A and B become "A,B", and a type
                // with no links gets an empty string.
                foreach (DataRow dr in dt.Rows)
                {
                    List<MIDENO_Department> involveDepts = dac.SelectInvolvedDepartments(Convert.ToInt32(dr["ID"]));
                    dr["Department"] = string.Join(",", involveDepts.Select(d => d.DepartCode));
                }

                return dt;
            }
            catch (Exception ex)
            {
             throw ex;
            }
        }

        public TransType getTransactionType(string transtypeName, ApiTypes apiType)
        {
            try
            {
                return dac.Select(transtypeName, apiType);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public TransType getTransactionType(int id)
        {
            try
            {
                TransType transType = dac.SelectByID(id);
                transType.InvolvedDepartments = dac.SelectInvolvedDepartments(transType.ID);

                return transType;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        } 

        public void RemoveTransactionType(int id)
        {
            try
            {
                dac.Delete(id);
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void RegisterTransactionType(TransType transType)
        {
            try
            {
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required))
                {
                    // Insert returns the new ID, which is stored on transType before the link rows
                    // are written so that they refer to it.
                    transType.ID = dac.Insert(transType);
                    // Clearing the existing links first makes the stored set follow the
                    // InvolvedDepartments list, with one insert call for each entry in that list.
                    dac.DeleteInvolvedDepartment(transType.ID);
                    foreach (MIDENO_Department depart in transType.InvolvedDepartments)
                    {
                        dac.InsertInvolvedDepartment(transType.ID, depart.DeptID);
                    }
                    // If any step throws before Complete, disposing the scope rolls back both the
                    // type write and the link changes.
                    scope.Complete();
                }
            }
            catch (Exception ex)
            {
             throw ex;
            }
        }



        public void EditTransactionType(TransType transType)
        {
            try
            {
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required))
                {
                    dac.Update(transType);
                    // The old links are removed and the current list is rewritten, so a department
                    // dropped from InvolvedDepartments loses its link.
                    dac.DeleteInvolvedDepartment(transType.ID);
                    foreach (MIDENO_Department depart in transType.InvolvedDepartments)
                    {
                        dac.InsertInvolvedDepartment(transType.ID, depart.DeptID);
                    }
                    scope.Complete();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        public string exportTransTypeList(string transTypeName, ApiTypes? apiType, string groupID, string DeptID)
        {
            try
            {
                DataTable result = getTransTypeList(transTypeName, apiType, groupID, DeptID);
             
                    // ID is removed only after the Department column has been filled, because the
                    // per-row lookup in getTransTypeList reads it.
                    result.Columns.Remove("ID");

                    CommonBC commonBC = new CommonBC();

                    // The file name is "Trans_" followed by the current day, month and four-digit
                    // year, with no separators.
                    return commonBC.ExportFileWithNoAppendedDate("Trans_" + DateTime.Now.ToString("ddMMyyyy"), result, "");
             }
            catch (Exception ex)
            {
                throw ex;
            }
        }



    }
}
