using System.Data;
using Business.Entities;

namespace MIDENO.Business.Data
{
    /// <summary>
    /// Keywords of the short codes, each assigned to a department. An empty filter value is no
    /// filter; only active assignments are listed.
    /// </summary>
    public class MIDENO_KeywordDAC
    {
        private const string listing = "SELECT k.deptcode AS \"Department\", s.country AS \"Country\", k.shortcode AS \"Short Code\", k.keyword AS \"Keyword\", " +
            "k.description AS \"Description\" FROM keyword k JOIN shortcode s ON s.shortcode = k.shortcode WHERE k.active ";

        public DataTable GetCountry()
        {
            return DB.Table("SELECT DISTINCT country FROM shortcode ORDER BY country");
        }

        public DataTable keyword_genAvailShortCodeList(string country)
        {
            return DB.Table("SELECT shortcode FROM shortcode WHERE ($1 = '' OR country = $1) ORDER BY shortcode", country ?? "");
        }

        /// <summary>
        /// The keywords that the department holds on the short code.
        /// </summary>
        public DataTable keyword_genAvailKeywordList(MIDENO_Keyword detail)
        {
            return DB.Table("SELECT keyword FROM keyword WHERE active AND deptcode = $1 AND shortcode = $2 ORDER BY keyword", detail.DeptCode, detail.ShortCode);
        }

        /// <summary>
        /// The department's assignments, to be edited.
        /// </summary>
        public DataTable keyword_genEditKeywordList(MIDENO_Keyword detail)
        {
            return DB.Table(listing + "AND k.deptcode = $1 ORDER BY k.shortcode, k.keyword", detail.DeptCode);
        }

        /// <summary>
        /// True when the short code already has the keyword.
        /// </summary>
        public bool keyword_checkDuplicated(MIDENO_Keyword detail)
        {
            return DB.Scalar("SELECT 1 FROM keyword WHERE shortcode = $1 AND lower(keyword) = lower($2)", detail.ShortCode, detail.Keyword) != null;
        }

        public void keyword_Insert(MIDENO_Keyword detail)
        {
            DB.Execute("INSERT INTO keyword (deptcode, shortcode, keyword, description) VALUES ($1, $2, $3, $4)",
                detail.DeptCode, detail.ShortCode, detail.Keyword, detail.Description ?? "");
        }

        public void keyword_Update(MIDENO_Keyword detail)
        {
            DB.Execute("UPDATE keyword SET deptcode = $1, description = $4, active = true WHERE shortcode = $2 AND keyword = $3",
                detail.DeptCode, detail.ShortCode, detail.Keyword, detail.Description ?? "");
        }

        public void keyword_Delete(MIDENO_Keyword detail)
        {
            DB.Execute("DELETE FROM keyword WHERE shortcode = $1 AND keyword = $2", detail.ShortCode, detail.Keyword);
        }

        /// <summary>
        /// The departments holding keywords; with a user's login, only that user's department.
        /// </summary>
        public DataTable keyword_genAssignedDept(string userid)
        {
            return DB.Table("SELECT DISTINCT deptcode FROM keyword WHERE active AND ($1 = '' OR deptcode = (SELECT deptcode FROM users WHERE userid = $1)) ORDER BY deptcode", userid ?? "");
        }

        public DataTable keyword_genKeywordList(string shortcode)
        {
            return keyword_genKeywordList("", shortcode);
        }

        public DataTable keyword_genKeywordList(string deptcode, string shortcode)
        {
            return DB.Table("SELECT DISTINCT keyword FROM keyword WHERE active AND ($1 = '' OR deptcode = $1) AND ($2 = '' OR shortcode = $2) ORDER BY keyword",
                deptcode ?? "", shortcode ?? "");
        }

        /// <summary>
        /// Every assignment when all is true; else those matching the detail's department, country,
        /// short code and keyword, and with a user's login only that user's department.
        /// </summary>
        public DataTable keyword_DeptKeywordList(MIDENO_Keyword detail, bool all, string userid)
        {
            if (all)
                return DB.Table(listing + "ORDER BY 1, 3, 4");
            return DB.Table(listing + "AND ($1 = '' OR k.deptcode = $1) AND ($2 = '' OR s.country = $2) AND ($3 = '' OR k.shortcode = $3) AND ($4 = '' OR k.keyword = $4) " +
                "AND ($5 = '' OR k.deptcode = (SELECT deptcode FROM users WHERE userid = $5)) ORDER BY 1, 3, 4",
                detail.DeptCode ?? "", detail.Country ?? "", detail.ShortCode ?? "", detail.Keyword ?? "", userid ?? "");
        }
    }
}
