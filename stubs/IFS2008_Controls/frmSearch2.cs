// Stand-in for the maker's IFS2008_Controls library (not available): the F3 search dialog. It lists
// a table, filters it as the user types and, when it closes, hands over the code of the chosen row
// (an empty list when nothing was chosen).
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace IFS2008_Controls
{
    public delegate void SelectChangerEventHandler(ArrayList SelectedIDs);
    public delegate void ListItemEventHandler();

    public class frmSearch2 : Form
    {
        /// <summary>Raised on closing with the chosen code.</summary>
        public event SelectChangerEventHandler SelectChangerEventArgs;
        /// <summary>Raised by the "Danh mục" button (F9): the caller opens the catalog.</summary>
        public event ListItemEventHandler ListItemEventArgs;

        readonly DataView view;
        readonly Hashtable headers, widths;
        readonly string idColumn;
        readonly ArrayList selected = new ArrayList();
        readonly TextBox txtTimKiem = new TextBox { Name = "txtTimKiem", Dock = DockStyle.Top };
        readonly DataGridView dgrSearch = new DataGridView
        {
            Name = "dgrSearch", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false
        };
        readonly Button btnChon = new Button { Name = "btnChon", Text = "Chọn", Dock = DockStyle.Right };
        readonly Button btnDanhMuc = new Button { Name = "btnDanhMuc", Text = "Danh mục", Dock = DockStyle.Left };

        public frmSearch2(DataTable dtTable, Hashtable htHeader, Hashtable htWidth, string strID, string strName)
        {
            view = new DataView(dtTable);
            headers = htHeader;
            widths = htWidth;
            idColumn = dtTable.Columns.Contains(strID) ? strID : dtTable.Columns[0].ColumnName;
            Text = "Tìm kiếm";
            Size = new Size(450, 420);
            StartPosition = FormStartPosition.CenterParent;
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            bottom.Controls.AddRange(new Control[] { btnChon, btnDanhMuc });
            Controls.AddRange(new Control[] { dgrSearch, txtTimKiem, bottom });
            dgrSearch.DataSource = view;
            txtTimKiem.TextChanged += delegate { Filter(); };
            dgrSearch.CellDoubleClick += delegate (object s, DataGridViewCellEventArgs e) { if (e.RowIndex >= 0) Choose(); };
            btnChon.Click += delegate { Choose(); };
            btnDanhMuc.Click += delegate { if (ListItemEventArgs != null) ListItemEventArgs(); };
        }

        void Filter()
        {
            StringBuilder pattern = new StringBuilder();
            foreach (char c in txtTimKiem.Text.Trim())
                pattern.Append("*%[]".IndexOf(c) >= 0 ? "[" + c + "]" : c == '\'' ? "''" : c.ToString());
            StringBuilder filter = new StringBuilder();
            foreach (DataColumn dc in view.Table.Columns)
                filter.Append((filter.Length > 0 ? " OR " : "") + "CONVERT([" + dc.ColumnName + "], 'System.String') LIKE '%" + pattern + "%'");
            view.RowFilter = pattern.Length == 0 ? "" : filter.ToString();
        }

        void Choose()
        {
            if (dgrSearch.CurrentRow == null) return;
            selected.Clear();
            selected.Add(((DataRowView)dgrSearch.CurrentRow.DataBoundItem)[idColumn]);
            Close();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            btnDanhMuc.Visible = ListItemEventArgs != null;
            foreach (DataGridViewColumn col in dgrSearch.Columns)
            {
                if (headers != null && headers[col.Name] != null) col.HeaderText = headers[col.Name].ToString();
                if (widths != null && widths[col.Name] != null) col.Width = Convert.ToInt32(widths[col.Name]);
            }
            txtTimKiem.Select();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Enter: Choose(); return true;
                case Keys.Escape: Close(); return true;
                case Keys.F9: btnDanhMuc.PerformClick(); return true;
                case Keys.Up:
                case Keys.Down:
                    if (!txtTimKiem.Focused || dgrSearch.CurrentRow == null) break;
                    int row = dgrSearch.CurrentRow.Index + (keyData == Keys.Down ? 1 : -1);
                    if (row >= 0 && row < dgrSearch.Rows.Count) dgrSearch.CurrentCell = dgrSearch.Rows[row].Cells[idColumn];
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (SelectChangerEventArgs != null) SelectChangerEventArgs(selected);
        }
    }
}
