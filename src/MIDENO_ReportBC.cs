/*
 * Builds report lookup tables through MIDENO_ReportDAC after setting the department filter on a
 * MIDENO_Report object. For session groups "3" and "4", the filter is the first department code
 * that MIDENO_DepartmentBC returns for the userid and groupid arguments. For every other session
 * group, it is "-1". The branch is chosen by mySession.GroupID, and the groupid argument is used
 * only when it is passed to getDeptCodeList. Each method rethrows any exception.
 */
using System;
using System.Data;
using MIDENO.Business.Data;
using Business.Entities;
using Common.Business.Components;

namespace MIDENO.Business.Components
{
    public class MIDENO_ReportBC
    {
        private MIDENO_ReportDAC reportdac = new MIDENO_ReportDAC();

        public DataTable get_MOkeywordList(string userid, string groupid, MIDENO_Report detail)
        {
            try
            {

                MIDENO_DepartmentBC deptBC = new MIDENO_DepartmentBC();
                if (mySession.GroupID == "3" || mySession.GroupID == "4")
                {
                    // Takes column 0 of row 0; if getDeptCodeList returns no rows, Rows[0] throws
                    // and the exception is rethrown. The caller's detail object keeps the new
                    // DeptCode after the call.
                    detail.DeptCode = deptBC.getDeptCodeList(userid, groupid).Rows[0][0].ToString();
                }
                else
                {
                    // "-1" is the department value sent to Report_genMOKeywordList whenever the
                    // session group is neither "3" nor "4".
                    detail.DeptCode = "-1";
                
                }


                return reportdac.Report_genMOKeywordList(detail);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable get_keywordList(string userid, string groupid, MIDENO_Report detail)
        {
            try
            {

                MIDENO_DepartmentBC deptBC = new MIDENO_DepartmentBC();
                // Uses the same department rule as get_MOkeywordList, here feeding
                // Report_genKeywordList.
                if (mySession.GroupID == "3" || mySession.GroupID == "4")
                {
                    detail.DeptCode = deptBC.getDeptCodeList(userid, groupid).Rows[0][0].ToString();
                }
                else
                {
                    detail.DeptCode = "-1";
                }


                return reportdac.Report_genKeywordList(detail);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable get_BulkKeywordList(string userid, string groupid, MIDENO_Report detail)
        {
            try
            {

                MIDENO_DepartmentBC deptBC = new MIDENO_DepartmentBC();
                if (mySession.GroupID == "3" || mySession.GroupID == "4")
                {
                    detail.DeptCode = deptBC.getDeptCodeList(userid, groupid).Rows[0][0].ToString();
                }
                else
                {
                    detail.DeptCode = "-1";
                }


                return reportdac.Report_genBulkKeywordList(detail);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable get_ExBulkShortcodeList(string userid, string groupid)
        {
            try
            {
                // A fresh MIDENO_Report is used here, so DeptCode is the only field set before
                // Report_genBulkExShortcodeList runs; all other fields keep their defaults.
                MIDENO_Report detail = new MIDENO_Report();
                MIDENO_DepartmentBC deptBC = new MIDENO_DepartmentBC();
                if (mySession.GroupID == "3" || mySession.GroupID == "4")
                {
                    detail.DeptCode = deptBC.getDeptCodeList(userid, groupid).Rows[0][0].ToString();
                }
                else
                {
                    detail.DeptCode = "-1";
                }


                return reportdac.Report_genBulkExShortcodeList(detail);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable get_BulkCampaignList(MIDENO_Report detail)
        {
            try
            {
                // No department rule is applied here; detail goes to the data layer with whatever
                // DeptCode the caller set.
                return reportdac.Report_genBulkCampaignList(detail);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable get_ExBulkKeywordList(string userid, string groupid, string shortcode)
        {
            try
            {
                MIDENO_Report detail = new MIDENO_Report();
                MIDENO_DepartmentBC deptBC = new MIDENO_DepartmentBC();
                if (mySession.GroupID == "3" || mySession.GroupID == "4")
                {
                    detail.DeptCode = deptBC.getDeptCodeList(userid, groupid).Rows[0][0].ToString();
                }
                else
                {
                    detail.DeptCode = "-1";
                }
                // The short code is set on the new report object after the department filter, so
                // both values reach Report_genBulkExKeywordList together.
                detail.Shortcode = shortcode;

                return reportdac.Report_genBulkExKeywordList(detail);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
