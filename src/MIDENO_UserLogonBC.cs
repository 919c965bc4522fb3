/*
 * Forwards a session ID to UserLogonDAC.UpdateLastActive with no exception handling, so data-layer
 * errors reach the caller directly.
 */
using Business.Entities;
using System;
using MIDENO.Business.Data;

namespace MIDENO.Business.Components
{
    // Business Logic Class file.
   public class MIDENO_UserLogonBC
    {
        // DataAccess object.
        private UserLogonDAC dac = new UserLogonDAC();


        public void UpdateActive(String SessionID)
        {
            dac.UpdateLastActive(SessionID);
        }
    }
}
