// Stand-in for the maker's IFS2008_DataAccess library (not available): writes to PostgreSQL.
// Table and column names are quoted; a where clause is raw SQL without WHERE ("" means all rows).
// Values are sent as parameters; database errors propagate to the caller.
using System.Collections;
using System.Text;
using Npgsql;

namespace IFS2008_DataAccess
{
    public class CUpdateData
    {
        private string m_strCon;

        public CUpdateData(string strCon)
        {
            m_strCon = strCon;
        }
    }
}
