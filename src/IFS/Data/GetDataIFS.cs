using System;
using System.Data;
using IFS2008_DataAccess;

namespace IFS.Data
{
    /// <summary>
    /// Reads and writes the module's tables for the voucher forms.
    /// </summary>
    public class GetDataIFS
    {
        private CGetData m_getData;
        private CUpdateData m_updateData;

        public GetDataIFS(CGetData getData, CUpdateData updateData)
        {
            m_getData = getData;
            m_updateData = updateData;
        }
    }
}
