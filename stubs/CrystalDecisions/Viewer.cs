// Stand-in for the Crystal Reports runtime's viewer control (CrystalDecisions.Windows.Forms): the
// report renderer is a host program and is not rebuilt. The viewer shows the report plainly: its
// file, its parameter values and its data rows.
using System;
using System.Collections;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Windows.Forms
{
    public class CrystalReportViewer : UserControl
    {
        private readonly Label lblReport = new Label { Name = "lblReport", Dock = DockStyle.Top };
        private readonly ListView lvParams = new ListView { Name = "lvParams", Dock = DockStyle.Top, Height = 180, View = View.Details, FullRowSelect = true };
        private readonly DataGridView dgrData = new DataGridView { Name = "dgrData", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
        private object reportSource;

        public CrystalReportViewer()
        {
            lvParams.Columns.Add("Tham số", 180);
            lvParams.Columns.Add("Giá trị", 320);
            Controls.Add(dgrData);
            Controls.Add(lvParams);
            Controls.Add(lblReport);
        }

        public int ActiveViewIndex { get; set; }
        public string SelectionFormula { get; set; }
        public string ViewTimeSelectionFormula { get; set; }
        public ParameterFields ParameterFieldInfo { get; set; }

        public object ReportSource
        {
            get { return reportSource; }
            set
            {
                reportSource = value;
                ReportDocument doc = value as ReportDocument;
                lblReport.Text = doc == null ? "" : doc.FileName;
                lvParams.Items.Clear();
                if (ParameterFieldInfo != null)
                    foreach (DictionaryEntry p in ParameterFieldInfo)
                        lvParams.Items.Add(new ListViewItem(new[] { p.Key.ToString(), Convert.ToString(p.Value) }));
                dgrData.DataSource = doc == null ? null : doc.DataSource;
            }
        }
    }

    /// <summary>The page area of the host viewer; this plain viewer has none.</summary>
    public class PageView : Control
    {
    }
}
