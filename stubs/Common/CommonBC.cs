// Stand-in for the maker's shared library Common.Business.Components: only the members this project calls.
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace Common.Business.Components
{
    /// <summary>Sends MT messages to the gateway and exports tables as CSV.</summary>
    public class CommonBC
    {
        private static readonly HttpClient Http = new HttpClient();

        /// <summary>Sends a bulk MT; returns the gateway reply.</summary>
        public string PushBulkMT(string type, string msisdn, string shortcode, string msg, string telcoID, string keyword, string secKey, string charge, string moID, string apiURL)
        {
            return Get(apiURL, "type", type, "msisdn", msisdn, "shortcode", shortcode, "msg", msg, "telcoid", telcoID,
                "keyword", keyword, "seckey", secKey, "charge", charge, "moid", moID);
        }

        /// <summary>Sends a premium MT (Malaysia); returns the gateway reply.</summary>
        public string PushPremiumMTMY(string user, string pass, string type, string msisdn, string shortcode, string msg, string telcoID, string keyword, string secKey, string charge, string moID, string apiURL)
        {
            return Get(apiURL, "user", user, "pass", pass, "type", type, "msisdn", msisdn, "shortcode", shortcode, "msg", msg,
                "telcoid", telcoID, "keyword", keyword, "seckey", secKey, "charge", charge, "moid", moID);
        }

        /// <summary>Sends a premium MT (Singapore); returns the gateway reply.</summary>
        public string PushPremiumMTSG(string user, string pass, string type, string msisdn, string shortcode, string msg, string telcoID, string keyword, string secKey, string charge, string moID, string apiURL)
        {
            return PushPremiumMTMY(user, pass, type, msisdn, shortcode, msg, telcoID, keyword, secKey, charge, moID, apiURL);
        }

        /// <summary>Writes the table to folder/fileName_yyyyMMddHHmmss.csv; returns the path.</summary>
        public string ExportFile(string fileName, DataTable dt, string folder)
        {
            return Write(Path.Combine(folder, fileName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv"), dt, folder);
        }

        /// <summary>Writes the table to folder/fileName.csv; returns the path.</summary>
        public string ExportFileWithNoAppendedDate(string fileName, DataTable dt, string folder)
        {
            return Write(Path.Combine(folder, fileName + ".csv"), dt, folder);
        }

        private static string Get(string url, params string[] pairs)
        {
            var q = new StringBuilder();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                q.Append(i == 0 ? "" : "&").Append(pairs[i]).Append('=').Append(Uri.EscapeDataString(pairs[i + 1] ?? ""));
            }
            string sep = url.Contains('?') ? "&" : "?";
            return Http.GetStringAsync(url + sep + q).GetAwaiter().GetResult();
        }

        private static string Write(string path, DataTable dt, string folder)
        {
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            var sb = new StringBuilder();
            sb.AppendLine(string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => Field(c.ColumnName))));
            foreach (DataRow r in dt.Rows)
            {
                sb.AppendLine(string.Join(",", r.ItemArray.Select(v => Field(Convert.ToString(v)))));
            }
            File.WriteAllText(path, sb.ToString());
            return path;
        }

        private static string Field(string s)
        {
            return s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? s : "\"" + s.Replace("\"", "\"\"") + "\"";
        }
    }
}
