// Stand-in for the maker's IFS2008_DataAccess library (not available): reads from PostgreSQL.
using System;
using System.Data;
using System.Globalization;
using Npgsql;

namespace IFS2008_DataAccess
{
    public class CGetData
    {
        private string m_strCon;

        public CGetData(string strCon)
        {
            m_strCon = strCon;
        }

        public DataTable GetDataTableBySql(string sql)
        {
            DataTable dt = new DataTable();
            using (NpgsqlConnection conn = new NpgsqlConnection(m_strCon))
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(sql, conn))
                da.Fill(dt);
            return dt;
        }

        public DataSet GetDataSetBySql(string sql)
        {
            DataSet ds = new DataSet();
            using (NpgsqlConnection conn = new NpgsqlConnection(m_strCon))
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(sql, conn))
                da.Fill(ds);
            return ds;
        }

        /// <summary>The first cell of the result as text; "" when there is none.</summary>
        public string GetDataAsString(string sql)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(m_strCon))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                conn.Open();
                return Convert.ToString(cmd.ExecuteScalar(), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>Fills a table and hands back its adapter, with the commands to write changes back.</summary>
        public DataTable GetDataTableBySqlOutDataAdapter(string sql, out NpgsqlDataAdapter adapter)
        {
            DataTable dt = new DataTable();
            adapter = new NpgsqlDataAdapter(sql, new NpgsqlConnection(m_strCon));
            new NpgsqlCommandBuilder(adapter);
            adapter.Fill(dt);
            return dt;
        }
    }
}
