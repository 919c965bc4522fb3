/*
 * Wraps MIDENO_KeywordDAC for keyword screens: lookups for countries, short codes and keywords, a
 * duplicate check, insert, update, delete, and a listing that can also be exported through
 * CommonBC. Before calling the data layer, several methods rewrite the caller's input. The filter
 * value "All" becomes an empty string, and the user group ID decides whether results are narrowed
 * to the caller's user ID or department. These rewrites change the passed MIDENO_Keyword object
 * itself, so the caller sees the blanked fields afterwards. Every method rethrows exceptions from
 * the data layer.
 */
using System;
using System.Data;
using MIDENO.Business.Data;
using Business.Entities;

namespace MIDENO.Business.Components
{
    // Business Logic Class file.
   public class MIDENO_KeywordBC
    {
        
       private MIDENO_KeywordDAC keywordDAC = new MIDENO_KeywordDAC();

       public DataTable getCountryList()
       {
           try
           {
               return keywordDAC.GetCountry();
           }
           catch (Exception ex)
           {
               throw ex;
           }
       }

       public DataTable getShortCodeList(string country)
       {
           try
           {
               return keywordDAC.keyword_genAvailShortCodeList(country);
           }
           catch (Exception ex)
           {
               throw ex;
           }
       }

       public DataTable getKeywordList(MIDENO_Keyword detail)
       {
           try
           {
               return keywordDAC.keyword_genAvailKeywordList(detail);
           }
           catch (Exception ex)
           {
               throw ex;
           }
       }

       public DataTable getEditKeywordList(MIDENO_Keyword detail)
       {
           try
           {
               return keywordDAC.keyword_genEditKeywordList(detail);
           }
           catch (Exception ex)
           {
               throw ex;
           }
       }


       /// <summary>
       /// The bool comes directly from keyword_checkDuplicated, and no field of detail is rewritten
       /// first.
       /// </summary>
       public bool chkDuplicatedKeyword(MIDENO_Keyword detail)
       {
           try
           {

               return keywordDAC.keyword_checkDuplicated(detail);
           }
           catch (Exception ex)
           {
               throw ex;
           }
       }

       public void insertKeyword(MIDENO_Keyword detail)
       {
           try
           {
               keywordDAC.keyword_Insert(detail);

           }
           catch (Exception ex)
           {
               throw ex;
           }
       }

       public void updateKeyword(MIDENO_Keyword detail)
       {
           try
           {
               keywordDAC.keyword_Update(detail);

           }
           catch (Exception ex)
           {
               throw ex;
           }
       }

       public DataTable getAssignedDeptCode(string userid, string groupid)
       {
           try
           {
               DataTable dt;

               // Group "3" gets the departments tied to its own user ID. Every other group ID,
               // including null, passes an empty string to keyword_genAssignedDept.
               if (groupid == "3")
               {
                   dt = keywordDAC.keyword_genAssignedDept(userid);
               }
               else
               {
                   dt = keywordDAC.keyword_genAssignedDept("");
               }

               return dt;
           }
           catch (Exception ex)
           {
               throw ex;
           }
       }

       public DataTable getAssignedShortCode(string country)
       {
           try
           {
               // Makes the same DAC call with the same argument as getShortCodeList, so both
               // methods return the same short code table for a given country.
               return keywordDAC.keyword_genAvailShortCodeList(country);
           }
           catch (Exception ex)
           {
               throw ex;
           }
       }


       public DataTable getAssignedKeyword(string shortcode)
       {
           try
           {
               // "All" is mapped to an empty string before the lookup; any other value, including
               // null, is passed on unchanged.
               if (shortcode == "All")
               {
                   shortcode = "";
               }

               return keywordDAC.keyword_genKeywordList(shortcode);
           }
           catch (Exception ex)
           {
               throw ex;
           }
       }

       public DataTable getAssignedKeyword(string userid, string groupid, string shortcode)
       {
           try
           {
               DataTable dt;

               // Groups "1", "2" and "13" list keywords for the short code with no department
               // argument; any other group is limited to one department. Unlike the
               // single-argument overload, this overload does not map "All" to an empty string.
               if (groupid == "1" || groupid == "2" || groupid == "13")
               {
                   dt = keywordDAC.keyword_genKeywordList(shortcode);
               }
               else
               {
                   MIDENO_DepartmentBC deptBC = new MIDENO_DepartmentBC();

                   // The department code is the first column of the first row from
                   // getDeptCodeList. If that table has no rows, Rows[0] throws, and the exception
                   // is rethrown.
                   dt = keywordDAC.keyword_genKeywordList(deptBC.getDeptCodeList(userid, groupid).Rows[0][0].ToString(), shortcode);
               }



               return dt;
           }
           catch (Exception ex)
           {
               throw ex;
           }
       }

       public DataTable getDeptKeywordList(MIDENO_Keyword detail, string userid, string groupid)
       {
           try
           {

               // Description "-1" selects the filtered search with the false flag. Any other
               // Description skips the "All" mapping and calls with true and an empty user ID.
               if (detail.Description == "-1")
               {
                   if (detail.DeptCode == "All")
                   {
                       detail.DeptCode = string.Empty;
                   }

                   if (detail.Country == "All")
                   {
                       detail.Country = string.Empty;
                   }
                   if (detail.ShortCode == "All")
                   {
                       detail.ShortCode = string.Empty;
                   }
                   if (detail.Keyword == "All")
                   {
                       detail.Keyword = string.Empty;
                   }
                   // Only group "3" passes its own user ID to the listing; every other group
                   // passes an empty string.
                   if (groupid == "3")            
                   {
                                return keywordDAC.keyword_DeptKeywordList(detail, false,userid);
                   }
                   else
                   {
                       return keywordDAC.keyword_DeptKeywordList(detail, false, string.Empty);
                   }
               }
               else
                   return keywordDAC.keyword_DeptKeywordList(detail, true, string.Empty);
           }
           catch (Exception ex)
           {
               throw ex;
           }
       }

       public string exportDeptKeywordList(MIDENO_Keyword detail, string userid, string groupid)
       {
           try
           {
               DataTable dt = new DataTable();
               Common.Business.Components.CommonBC commonBC = new Common.Business.Components.CommonBC();

               // Applies the same "All" mapping and the same group "3" rule as the "-1" branch of
               // getDeptKeywordList.
               if (detail.Description == "-1")
               {
                   if (detail.DeptCode == "All")
                   {
                       detail.DeptCode = "";
                   }

                   if (detail.Country == "All")
                   {
                       detail.Country = "";
                   }
                   if (detail.ShortCode == "All")
                   {
                       detail.ShortCode = "";
                   }
                   if (detail.Keyword == "All")
                   {
                       detail.Keyword = "";
                   }

                   if (groupid == "3")
                   {
                       dt = keywordDAC.keyword_DeptKeywordList(detail, false, userid);
                   }
                   else
                       dt = keywordDAC.keyword_DeptKeywordList(detail, false, "");
               }

               

               // The table is handed to CommonBC.ExportFile under the name "KeywordListing", and
               // the string that ExportFile returns is passed back to the caller.
               return  commonBC.ExportFile("KeywordListing", dt, "");

           }
           catch (Exception ex)
           {
               throw ex;
           }
       }

       public void delKeyword(MIDENO_Keyword detail)
       {
           try
           {
               keywordDAC.keyword_Delete(detail);


           }
           catch (Exception ex)
           {
               throw ex;
           }
       }
    }
}
