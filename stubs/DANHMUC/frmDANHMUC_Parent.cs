// Stand-in for the separate catalog module DANHMUC (not available): a plain catalog window. For a
// form name frmDM_X it lists table DM_X; choosing a row hands its code to the control that opened
// the window (IFS2008_DataGridView.Setvalue) and the table to the opening form (DM_Delegate).
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IFS2008_Controls;
using Npgsql;

namespace DANHMUC
{
    public class frmDANHMUC_Parent : frmParent
    {
        public delegate void DM_DelegateHandel(object sender, DataTable dtTable);
        /// <summary>Set by the opening form after the window opens; gets this window and its table.</summary>
        public static DM_DelegateHandel DM_Delegate;
        /// <summary>Moves the window opened last to the row of a code.</summary>
        public static Action<object, string> DM_DelegateJump;

        readonly DataTable table = new DataTable();
        readonly string codeColumn;
        readonly DataGridView dgrDanhMuc = new DataGridView
        {
            Name = "dgrDanhMuc", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false
        };

        frmDANHMUC_Parent(string tableName, object sender)
        {
            using (var adapter = new NpgsqlDataAdapter("SELECT * FROM \"" + tableName.Replace("\"", "") + "\"", m_strCon))
                adapter.Fill(table);
            DataColumn code = table.Columns.Cast<DataColumn>().FirstOrDefault(c => c.ColumnName.StartsWith("MA_") || c.ColumnName.StartsWith("SO_"));
            codeColumn = (code ?? table.Columns[0]).ColumnName;
            table.DefaultView.Sort = "[" + codeColumn + "]";
            objOpen = sender;
            Name = "frmDM" + tableName.Substring(2);
            Text = "Danh mục " + tableName;
            Size = new Size(600, 450);
            Button btnChon = new Button { Name = "btnChon", Text = "Chọn", Dock = DockStyle.Bottom };
            Controls.AddRange(new Control[] { dgrDanhMuc, btnChon });
            dgrDanhMuc.DataSource = table;
            dgrDanhMuc.CellDoubleClick += delegate (object s, DataGridViewCellEventArgs e) { if (e.RowIndex >= 0) Choose(); };
            btnChon.Click += delegate { Choose(); };
        }

        static frmDANHMUC_Parent Create(string strFormName, object sender)
        {
            string name = strFormName != null && strFormName.StartsWith("frm") ? strFormName.Substring(3) : strFormName;
            if (string.IsNullOrEmpty(name) || !name.StartsWith("DM_") || name == "DM_") return null;
            return new frmDANHMUC_Parent(name == "DM_HANGHOA" ? "DM_HHOA" : name == "DM_NTE" ? "DM_TTE" : name, sender);
        }

        /// <summary>Opens the catalog as a dialog; nothing is handed back.</summary>
        public static void OpenFormByName(string strFormName, Form fMain)
        {
            frmDANHMUC_Parent frm = Create(strFormName, null);
            if (frm != null) frm.ShowDialog(fMain);
        }

        /// <summary>Opens the catalog beside the form (an MDI child of fMain unless the opening form
        /// is a dialog); the chosen code goes back to sender.</summary>
        public static void OpenFormByName(string strFormName, Form fMain, object sender)
        {
            DM_Delegate = null;
            DM_DelegateJump = null;
            IFS2008_DataGridView.Setvalue = null;
            frmDANHMUC_Parent frm = Create(strFormName, sender);
            if (frm == null) return;
            Control control = sender as Control;
            Form host = control == null ? null : control.FindForm();
            if (host != null && host.Modal)
                frm.Show(host);
            else
            {
                if (fMain != null && fMain.IsMdiContainer) frm.MdiParent = fMain;
                frm.Show();
            }
            DM_DelegateJump = frm.Jump;
        }

        void Jump(object sender, string code)
        {
            foreach (DataGridViewRow row in dgrDanhMuc.Rows)
                if (Convert.ToString(row.Cells[codeColumn].Value) == code)
                {
                    dgrDanhMuc.CurrentCell = row.Cells[codeColumn];
                    return;
                }
        }

        void Choose()
        {
            if (dgrDanhMuc.CurrentRow == null) return;
            string code = Convert.ToString(dgrDanhMuc.CurrentRow.Cells[codeColumn].Value);
            if (objOpen != null)
            {
                if (DM_Delegate != null) DM_Delegate(this, table);
                if (IFS2008_DataGridView.Setvalue != null) IFS2008_DataGridView.Setvalue(objOpen, code);
            }
            Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter) Choose();
            else if (keyData == Keys.Escape) Close();
            else return base.ProcessCmdKey(ref msg, keyData);
            return true;
        }
    }
}
