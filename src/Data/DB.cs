using System;
using System.Configuration;
using System.Data;
using Npgsql;

namespace MIDENO.Business.Data
{
    /// <summary>
    /// Runs one statement on its own connection to the MIDENO database (connection string
    /// "MIDENO"). The values are bound in order to $1, $2, ...; null is sent as NULL. Inside a
    /// TransactionScope the connection enlists in the ambient transaction.
    /// </summary>
    internal static class DB
    {
        private static NpgsqlCommand command(string sql, object[] values)
        {
            NpgsqlConnection conn = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["MIDENO"].ConnectionString);
            NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
            foreach (object value in values)
                cmd.Parameters.Add(new NpgsqlParameter { Value = value ?? DBNull.Value });
            conn.Open();
            return cmd;
        }

        public static DataTable Table(string sql, params object[] values)
        {
            DataTable dt = new DataTable();
            using (NpgsqlCommand cmd = command(sql, values))
            using (cmd.Connection)
            {
                new NpgsqlDataAdapter(cmd).Fill(dt);
            }
            return dt;
        }

        public static DataSet Set(string sql, params object[] values)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(Table(sql, values));
            return ds;
        }

        public static int Execute(string sql, params object[] values)
        {
            using (NpgsqlCommand cmd = command(sql, values))
            using (cmd.Connection)
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The first column of the first row, or null when there is no row.
        /// </summary>
        public static object Scalar(string sql, params object[] values)
        {
            using (NpgsqlCommand cmd = command(sql, values))
            using (cmd.Connection)
            {
                object value = cmd.ExecuteScalar();
                return value == DBNull.Value ? null : value;
            }
        }
    }
}
