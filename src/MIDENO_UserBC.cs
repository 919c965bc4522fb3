/*
 * Delegates user login, lookup, creation, update and deletion to a new MIDENO_UserDAC on each
 * call, and builds a logout script. Some methods rethrow exceptions, while others turn them into a
 * fixed result: Delete and IsDuplicateUserID return false, CreateNew returns -1, and Find and
 * GetAll return null. Callers of those methods must check these values, because no exception
 * reaches them.
 */
using Business.Entities;
using System;
using System.Data;
using MIDENO.Business.Data;

namespace MIDENO.Business.Components
{
    public class MIDENO_UserBC
    {
        public MIDENO_User AuthenticateLogin(string username, string password)
        {
            try
            {
                return new MIDENO_UserDAC().Find(username, password);
            }
            catch (Exception ex)
            {
             throw ex;
            }
        }

        /// <summary>
        /// Has the same shape as AuthenticateLogin but calls FindByUID instead of Find with the two
        /// strings.
        /// </summary>
        public MIDENO_User AuthenticateLoginByUid(string username, string password)
        {
            try
            {
                return new MIDENO_UserDAC().FindByUID(username, password);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Boolean Delete(string id)
        {
            try
            {
                return new MIDENO_UserDAC().Delete(id);
            }
            catch (Exception)
            {
                return false;
            }           
        }

        public Boolean IsDuplicateUserID(string UserID)
        {
            try
            {
                return new MIDENO_UserDAC().IsDuplicateUserID(UserID);
            }
            catch (Exception)
            {
                // An exception during the check yields false.
                return false;
            }
        }

        public Int32 CreateNew(MIDENO_User user)
        {
            try
            {
                return new MIDENO_UserDAC().CreateNew(user);
            }
            catch (Exception)
            {
                // -1 is the result when the DAC throws; any other value comes straight from
                // CreateNew in the data layer.
                return -1;
            }
        }

        public bool Update(MIDENO_User auser)
        {
            try
            {
                return new MIDENO_UserDAC().Update(auser);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool UpdatePassword(MIDENO_User auser)
        {
            try
            {
                return new MIDENO_UserDAC().UpdatePassword(auser);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public MIDENO_User Find(string keyid)
        {
            try
            {
                return new MIDENO_UserDAC().Find(keyid);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public DataSet GetAll()
        {
            try
            {
                return new MIDENO_UserDAC().GetAll();
            }
            catch (Exception)
            {
                return null;
            }    
        }


        public DataSet SearchData(string condition)
        {
            try
            {
                return new MIDENO_UserDAC().SearchData(condition);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string getLogOut()            
        {
            // The script replaces the parent window's location with login.aspx, so a page shown
            // inside a frame sends the whole window to the login page.
            return    "<script> window.parent.location.replace('login.aspx');</script>";
        }

    }
}
