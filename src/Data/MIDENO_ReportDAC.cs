/*
 * Builds the lists that fill report filters by selecting the distinct values of one or two columns
 * from the keyword, bulklog or bulkexception table. Every public method passes a fixed column list
 * and table name to distinct, which narrows the rows by the report detail's department and
 * shortcode.
 */
using System.Data;
using Business.Entities;

namespace MIDENO.Business.Data
{
    /// <summary>
    /// The distinct values that fill a report's filters, for the detail's department ("-1" or
    /// empty: every department) and, where given, its short code.
    /// </summary>
    public class MIDENO_ReportDAC
    {
        public DataTable Report_genMOKeywordList(MIDENO_Report detail)
        {
            return distinct("keyword", "keyword", detail);
        }

        /// <summary>
        /// Gives shortcode and keyword pairs, so the same keyword appears once per shortcode,
        /// sorted by shortcode and then keyword.
        /// </summary>
        public DataTable Report_genKeywordList(MIDENO_Report detail)
        {
            return distinct("shortcode, keyword", "keyword", detail);
        }

        public DataTable Report_genBulkKeywordList(MIDENO_Report detail)
        {
            return distinct("keyword", "bulklog", detail);
        }

        public DataTable Report_genBulkExShortcodeList(MIDENO_Report detail)
        {
            return distinct("shortcode", "bulkexception", detail);
        }

        public DataTable Report_genBulkCampaignList(MIDENO_Report detail)
        {
            return distinct("campaignid", "bulklog", detail);
        }

        public DataTable Report_genBulkExKeywordList(MIDENO_Report detail)
        {
            return distinct("keyword", "bulkexception", detail);
        }

        private static DataTable distinct(string columns, string table, MIDENO_Report detail)
        {
            // A null or empty DeptCode, or "-1", skips the department test. A null or empty
            // Shortcode skips the shortcode test. For example, DeptCode "-1" with Shortcode ""
            // returns the values of every row. The column list also serves as the ORDER BY list.
            return DB.Table("SELECT DISTINCT " + columns + " FROM " + table + " WHERE ($1 IN ('', '-1') OR deptcode = $1) AND ($2 = '' OR shortcode = $2) ORDER BY " + columns,
                detail.DeptCode ?? "", detail.Shortcode ?? "");
        }
    }
}
