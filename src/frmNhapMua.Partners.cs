/*
 * Loads partner rows that have a PARENT value into a shared table and builds a lookup of their
 * codes, keyed by the trimmed upper-case code with the trimmed code as value. GetDTPN fills the
 * table through GetDM_DTPN before reading it.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using ExportOptions = CrystalDecisions.Shared.ExportOptions;
using IFS;
using Npgsql;

using IFS.DataAccess;

using VTHH.Properties;

namespace VTHH
{
    public partial class frmNhapMua : frmCNCT_VTHH_Parent
    {
        private void GetDTPN()
        {
            // This call sets dtDM_DTPN, which the lines below read. It sits outside the try, so
            // query errors are not handled here.
            GetDM_DTPN();
            try
            {
                m_tbDTPN = dtDM_DTPN;
                m_stListDTPN.Clear();

                foreach (DataRow row in m_tbDTPN.Rows)
                {
                    // Codes differing only in case or spacing, such as "ab " and "AB", share key
                    // "AB", and only the first row's value is kept.
                    if (!m_stListDTPN.Contains(row["MA_DTPN"].ToString().Trim().ToUpper()))
                    {
                        m_stListDTPN.Add(row["MA_DTPN"].ToString().Trim().ToUpper(),
                                         row["MA_DTPN"].ToString().Trim());
                    }
                }
            }
            catch (Exception ex)
            {
                IFS.ExceptionHandler.Process(ex);
            }
        }
        DataTable GetDM_DTPN()
        {
            // Skips rows whose PARENT is empty or null.
            string strSql =
            @"SELECT * 
              FROM ""DM_DTPN""
              WHERE ""PARENT"" <> '' AND ""PARENT"" notnull ;";

            dtDM_DTPN = m_getData.GetDataTableBySql(strSql);
            return dtDM_DTPN;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
