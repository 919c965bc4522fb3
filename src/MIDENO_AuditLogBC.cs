/*
 * Reads audit log data for display and export. Each method passes the MIDENO_AuditLog filter to
 * one shared MIDENO_AuditLogDAC and rethrows any error to the caller.
 */
using System;
using System.Data;
using Business.Entities;
using MIDENO.Business.Data;
using Common.Business.Components;


namespace MIDENO.Business.Components
{
    public class MIDENO_AuditLogBC
    {
        MIDENO_AuditLogDAC auditLogDAC = new MIDENO_AuditLogDAC();

        public DataSet RetrieveAuditLog(MIDENO_AuditLog auditLog)
        {
            try
            {
                return auditLogDAC.RetrieveData_simple(auditLog);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Fills UserID, StartDate and EndDate from the first row only, so an empty result throws
        /// when row 0 is read.
        /// </summary>
        public void getUserDetail(ref MIDENO_AuditLog detail)
        {
            try
            {
                DataTable dt = auditLogDAC.UserDetail_Select(detail);

                detail.UserID = dt.Rows[0]["userID"].ToString();
                detail.StartDate = dt.Rows[0]["loginDate"].ToString();
                detail.EndDate = dt.Rows[0]["logoutDate"].ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable getUserSession(MIDENO_AuditLog detail)
        {
            try
            {
                DataTable dt = auditLogDAC.UserSession_Select(detail);
                // Commas in Old Value and New Value become line breaks, so a stored list such as
                // "A,B" shows as one item per line.
                foreach (DataRow dr in dt.Rows)
                {
                    dr["Old Value"] = dr["Old Value"].ToString().Replace(",", "\n");
                    dr["New Value"] = dr["New Value"].ToString().Replace(",", "\n");
                }

                return dt;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string exportUserSession(MIDENO_AuditLog detail)
        {
            try
            {
                DataTable dt = auditLogDAC.UserSession_Select(detail);
                foreach (DataRow dr in dt.Rows)
                {
                    dr["Old Value"] = dr["Old Value"].ToString().Replace(",", "\n");
                    dr["New Value"] = dr["New Value"].ToString().Replace(",", "\n");
                }

                // Applies the same line-break change as getUserSession, then returns whatever
                // CommonBC.ExportFile produces under the AuditDetail name.
                return new CommonBC().ExportFile("AuditDetail", dt, "");

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
