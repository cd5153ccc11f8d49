// Stand-in for the maker's IFS2008_DataAccess library (not available): reads from PostgreSQL.
using System.Data;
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
    }
}
