/*
 * Records user audit trails: logins, logouts, page module names, and new, edit and plain action
 * rows. All of these travel in a MIDENO_UserTrail that the caller passes in and keeps between
 * calls. Public methods fill in fields and a timestamp, then hand the trail to private helpers
 * that write through one shared MIDENO_AuditDAC; any exception is logged to AuditAction.txt
 * instead of thrown. A typical sequence is setModule for the page, optional old and new value
 * calls, then a register call, which writes the row and resets the trail for the next action.
 */
using System;
using Business.Entities;
using MIDENO.Business.Data;
using Common.Business.Components;

namespace MIDENO.Business.Components
{
    public class MIDENO_AuditBC
    {
        /// <summary>
        /// One data object per MIDENO_AuditBC instance, shared by all its methods.
        /// </summary>
        MIDENO_AuditDAC auditdac = new MIDENO_AuditDAC();

        private string getModuleName(string page)
        {
            try
            {
                // The module text is "main - sub", for example "Reports - Audit" when the two
                // lookups return those names.
                return auditdac.mainmodule_Select(page)
                            + " - "
                            + auditdac.submodule_Select(page);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void registerUserLogin(MIDENO_UserTrail trailDetail)
        {
            try
            {
                auditdac.session_Login(trailDetail);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes the audit logout first, then marks the session logged out in the user logon data
        /// by SessionID; if the first write throws, the second never runs.
        /// </summary>
        private void registerUserLogout(MIDENO_UserTrail trailDetail)
        {
            UserLogonDAC dac = new UserLogonDAC();

            try
            {
                auditdac.session_Logout(trailDetail);
                dac.UpdateUserLogout(trailDetail.SessionID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void InsertAction(MIDENO_UserTrail trailDetail)
        {
            try
            {
                // Branch order matters. A non-empty RequiredID makes this a new-record row even
                // when EditTitle is also set. Only otherwise does a non-empty EditTitle make it an
                // edit row, checked by validateValue first. With both empty, it is a plain action
                // row.
                if (trailDetail.RequiredID != "")    //new
                {
                    auditdac.auditNew_Insert(trailDetail);
                }
                else if (trailDetail.EditTitle != "")  //edit
                {
                    trailDetail.validateValue();
                    auditdac.auditEdit_Insert(trailDetail);
                }
                else
                {
                    auditdac.auditAction_Insert(trailDetail);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void InsertKeywordEditAction(MIDENO_UserTrail trailDetail)
        {
            try
            {
                auditdac.auditKeywordEdit_Insert(trailDetail);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void UserLogin(string userid, MIDENO_UserTrail userTrail)
        {
            try
            {
                // Timestamps are local time as text in yyyy-MM-dd HH:mm:ss, the format every
                // method here uses.
                userTrail.LoginTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                userTrail.UserID = userid;

                registerUserLogin(userTrail);
            }
            catch (Exception ex)
            {
                CommonLogger.LogToFile("AuditAction.txt", ex);
            }
        }
        public void UserLogout(ref MIDENO_UserTrail userTrail)
        {
            try
            {
                userTrail.LogoutTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                registerUserLogout(userTrail);
            }
            catch (Exception ex)
            {
                CommonLogger.LogToFile("AuditAction.txt", ex);
            }
        }
        public void setModule(string pageName, ref MIDENO_UserTrail userTrail)
        {
            try
            {
                // resetTrail runs before Module is set, so the new module name survives the reset.
                userTrail.resetTrail();
                userTrail.Module = getModuleName(pageName);
            }
            catch (Exception ex)
            {
                CommonLogger.LogToFile("AuditAction.txt", ex);
            }
        }
        public void setEditID(string id, ref MIDENO_UserTrail userTrail)
        {
            userTrail.EditTitle = id;
        }
        public void registerAction(string action, ref MIDENO_UserTrail userTrail) //for edit new
        {
            try
            {
                userTrail.ActionName = action;
                userTrail.ActionDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // The row is written before resetTrail, so the trail's values reach the insert; if
                // the insert throws, the reset is skipped and the trail keeps them.
                InsertAction(userTrail);
                userTrail.resetTrail();
            }
            catch (Exception ex)
            {
                CommonLogger.LogToFile("AuditAction.txt", ex);
            }
        }
        public void registerAction(string action, string involvedID, ref MIDENO_UserTrail userTrail)//record involve user
        {
            try
            {
                userTrail.ActionName = action;
                userTrail.ActionDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // Setting RequiredID sends the row down the new-record branch of InsertAction.
                userTrail.RequiredID = involvedID;

                InsertAction(userTrail);
                userTrail.resetTrail();
            }
            catch (Exception ex)
            {
                CommonLogger.LogToFile("AuditAction.txt", ex);
            }
        }
        public void registerEdit(ref MIDENO_UserTrail userTrail) //for edit new
        {
            try
            {
                // The action name is fixed to Edit, but the kind of row written still depends on
                // RequiredID and EditTitle.
                userTrail.ActionName = "Edit";
                userTrail.ActionDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                InsertAction(userTrail);
                userTrail.resetTrail();
            }
            catch (Exception ex)
            {
                CommonLogger.LogToFile("AuditAction.txt", ex);
            }
        }

        public void registerEditKeyword(ref MIDENO_UserTrail userTrail) //for keyword mapping
        {
            try
            {
                userTrail.ActionName = "Edit";
                userTrail.ActionDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // Keyword edits skip InsertAction's branching and always go to
                // auditKeywordEdit_Insert.
                InsertKeywordEditAction(userTrail);
                userTrail.resetTrail();
            }
            catch (Exception ex)
            {
                CommonLogger.LogToFile("AuditAction.txt", ex);
            }
        }
        public void setNewValue(string fieldname, string nvalue, ref MIDENO_UserTrail userTrail)
        {
            try
            {
                userTrail.insertNewValue(fieldname, nvalue);
            }
            catch (Exception ex)
            {
                CommonLogger.LogToFile("AuditAction.txt", ex);
            }
        }
        public void setOldValue(string fieldname, string ovalue, ref MIDENO_UserTrail userTrail)
        {
            try
            {
                userTrail.insertOldValue(fieldname, ovalue);
            }
            catch (Exception ex)
            {
                CommonLogger.LogToFile("AuditAction.txt", ex);
            }
        }
        /// <summary>
        /// Builds a comma-joined list of "department : country, shortcode, keyword" entries, and
        /// price is not added. Starting from an empty value, calls with HR, MY, 32123, ABC and then
        /// IT, SG, 32123, XYZ give "HR : MY, 32123, ABC,IT : SG, 32123, XYZ".
        /// </summary>
        public void setOldKeyMappingValue(string department, string country, string shortcode, string keyword, string price, ref MIDENO_UserTrail userTrail)
        {
            if (userTrail.OldMappingValue != "")
                userTrail.OldMappingValue += "," + department + " : " + country + ", " + shortcode + ", " + keyword;
            else
                userTrail.OldMappingValue = department + " : " + country + ", " + shortcode + ", " + keyword;
        }
        /// <summary>
        /// Uses the same format as setOldKeyMappingValue, built into NewMappingValue instead.
        /// </summary>
        public void setNewKeyMappingValue(string department, string country, string shortcode, string keyword, string price, ref MIDENO_UserTrail userTrail)
        {
            if (userTrail.NewMappingValue != "")
                userTrail.NewMappingValue += "," + department + " : " + country + ", " + shortcode + ", " + keyword;
            else
                userTrail.NewMappingValue = department + " : " + country + ", " + shortcode + ", " + keyword;
        }
    }
}
