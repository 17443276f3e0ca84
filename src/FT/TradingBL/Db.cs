/*
 * Wraps Npgsql so callers pass a connection string, SQL and positional values. Table, Scalar and
 * ExecuteOne each give Run a callback that carries out their kind of execution on the prepared
 * command. Run opens a new connection for each call and disposes it afterwards.
 */
using System;
using System.Data;
using Npgsql;

namespace FT.TradingBL
{
    /// <summary>Runs SQL on PostgreSQL with the values as parameters @p0, @p1, ...</summary>
    internal static class Db
    {
        public static DataTable Table(string strConnection, string strSql, params object[] arrValues)
        {
            DataTable dt = new DataTable();
            Run(strConnection, strSql, arrValues, cmd => new NpgsqlDataAdapter(cmd).Fill(dt));
            return dt;
        }

        public static object Scalar(string strConnection, string strSql, params object[] arrValues)
        {
            object objValue = null;
            Run(strConnection, strSql, arrValues, cmd => objValue = cmd.ExecuteScalar());
            // A database NULL comes back as C# null, as does a query with no row, so callers can
            // use ?? or a null cast.
            return objValue == DBNull.Value ? null : objValue;
        }

        /// <summary>Runs a statement and answers whether it changed exactly one row.</summary>
        public static bool ExecuteOne(string strConnection, string strSql, params object[] arrValues)
        {
            int intRows = 0;
            Run(strConnection, strSql, arrValues, cmd => intRows = cmd.ExecuteNonQuery());
            // Zero rows and more than one row both give false; the actual count is not returned.
            return intRows == 1;
        }

        private static void Run(string strConnection, string strSql, object[] arrValues, Action<NpgsqlCommand> actRun)
        {
            using (NpgsqlConnection con = new NpgsqlConnection(strConnection))
            using (NpgsqlCommand cmd = new NpgsqlCommand(strSql, con))
            {
                for (int i = 0; i < arrValues.Length; i++)
                    cmd.Parameters.AddWithValue("p" + i, arrValues[i] ?? DBNull.Value);
                con.Open();
                actRun(cmd);
            }
        }
    }
}
