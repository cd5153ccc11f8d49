// Stand-in for the maker's IFS2008_Controls library (not available): its report viewer, the host
// viewer with parameter helpers and an Export button that hands the values to an Excel export.
using System;
using System.Collections;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;

namespace IFS2008_Controls
{
    public delegate void ExportToXLS_EventHandler(string filePath, Hashtable htbContainAllNewValue);

    public class IFS2008_CrystalReportViewer : CrystalReportViewer
    {
        /// <summary>Raised by the Export button with the chosen file and every parameter value.</summary>
        public event ExportToXLS_EventHandler ExportToXLS_EventArgs;

        public IFS2008_CrystalReportViewer()
        {
            Button btnExport = new Button { Name = "btnExport", Text = "Xuất Excel", Dock = DockStyle.Top };
            btnExport.Click += btnExport_Click;
            Controls.Add(btnExport);
        }

        /// <summary>Starts the parameter list of a newly loaded report.</summary>
        public void GetAllParamCurrentFile(ReportDocument doc)
        {
            ParameterFieldInfo = new ParameterFields();
        }

        public void addParam(string name, object value, ref ParameterFields pfs)
        {
            pfs[name] = value;
        }

        /// <summary>Gives a value to the parameters the report declares and nobody set; a
        /// placeholder report declares none.</summary>
        public void CheckNotSetValueForParam()
        {
        }

        /// <summary>Fills each key of htb with the current value of the parameter of that name.</summary>
        public void GetValueCurrent(ref Hashtable htb)
        {
            foreach (object key in new ArrayList(htb.Keys))
                if (ParameterFieldInfo != null && ParameterFieldInfo.Contains(key))
                    htb[key] = ParameterFieldInfo[key];
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog { Filter = "Excel (*.xls)|*.xls", DefaultExt = "xls" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK && ExportToXLS_EventArgs != null)
                    ExportToXLS_EventArgs(dlg.FileName, ParameterFieldInfo == null ? new Hashtable() : new Hashtable(ParameterFieldInfo));
            }
        }
    }
}
