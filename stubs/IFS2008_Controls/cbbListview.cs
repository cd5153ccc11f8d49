// Stand-in for the maker's IFS2008_Controls library (not available): the code boxes with a
// drop-down list of their catalogue (dataTable: column 0 code, column 1 name) and their delegates.
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IFS2008_Controls.Delegates
{
    public delegate void gotFocusHandler(object sender);
    public delegate void keyPressFunc(object sender);
    public delegate void openFormHandle(object sender, string strFormName);
    public delegate void changeIndexHandle(object sender, EventArgs e);
}

namespace IFS2008_Controls
{
    /// <summary>A code box: Text is the code; typing or Down shows the matching rows of dataTable to
    /// pick from. F3 (keyName) runs kpFunc; F9 (keyHotLsv) or a double-click runs openForm; each
    /// change of the code raises selectedIndexChange.</summary>
    public class IFS2008_cbbListview : UserControl
    {
        protected readonly TextBox txt = new TextBox { Dock = DockStyle.Fill };
        readonly ListView lsv = new ListView { View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, Visible = false };
        DataTable _dataTable;
        bool _validate = true, _typed;

        public Delegates.keyPressFunc kpFunc;
        public Delegates.openFormHandle openForm;
        public Delegates.gotFocusHandler gotFocusDelegate;
        public Delegates.gotFocusHandler lostFocusDelegate;
        public event Delegates.changeIndexHandle selectedIndexChange;

        public IFS2008_cbbListview()
        {
            Controls.Add(txt);
            Height = txt.Height;
            lsv.Columns.Add("");
            lsv.Columns.Add("");
            txt.TextChanged += (s, e) => OnTextChanged(e);
            txt.KeyDown += (s, e) => OnKeyDown(e);
            txt.KeyPress += (s, e) => _typed = true;
            txt.GotFocus += (s, e) => { if (gotFocusDelegate != null) gotFocusDelegate(this); };
            txt.LostFocus += (s, e) =>
            {
                if (lostFocusDelegate != null) lostFocusDelegate(this);
                if (IsHandleCreated) BeginInvoke(new MethodInvoker(() => { if (!lsv.IsDisposed && !lsv.Focused) lsv.Visible = false; }));
            };
            txt.DoubleClick += (s, e) => OpenForm();
            lsv.Click += (s, e) => Pick();
            lsv.ItemActivate += (s, e) => Pick();
            lsv.Leave += (s, e) => lsv.Visible = false;
        }

        public DataTable dataTable
        {
            get { return _dataTable; }
            set { _dataTable = value; col2ListviewValue = NameOf(Text); }
        }

        public override string Text { get { return txt.Text; } set { txt.Text = value; } }

        /// <summary>The name (column 1) of the current code; null when the code is not in dataTable.</summary>
        public virtual string col2ListviewValue { get; set; }

        /// <summary>True when the code is in dataTable, or the box is empty and AcceptNull.</summary>
        public bool IsValidate
        {
            get { string s = Text.Trim(); return !_validate || (s.Length == 0 ? AcceptNull : checkValue(s)); }
            set { _validate = value; }
        }

        public bool checkValue(string code)
        {
            return Row(code) != null;
        }

        public string FormName { get; set; }
        public string keyName { get; set; } = "F3";
        public string keyHotLsv { get; set; } = "F9";
        public bool isOpenForm { get; set; } = true;
        public bool AcceptNull { get; set; } = true;
        /// <summary>Enter moves on to the next control.</summary>
        public bool EnterTab { get; set; }
        public int listviewWidth { get; set; } = 300;
        public int listviewColWidth1 { get; set; } = 90;
        public int listviewHeigh { get; set; } = 140;
        public int lsvWidthMax { get; set; }
        public string strToolTip { get; set; }
        public string msgOpenForm { get; set; }
        public string Msg { get; set; }
        public string charHot { get; set; }
        public bool autoSetDataTable { get; set; }
        public bool isStandard { get; set; }
        public Color colorOfText { get; set; }
        public string TextForDgr { get; set; }
        public string Sql { get; set; }
        public string SelectedText { get; set; }
        public object SelectedItem { get; set; }
        public int SelectedIndex { get; set; }
        public int RowDisplayNumber { get; set; }
        public object ParentValue { get; set; }
        public string ParentName { get; set; }
        public bool ParentIsForm { get; set; }
        public Control ParentControl { get; set; }
        public Control ChildControl { get; set; }
        public bool InvisibleLine { get; set; }
        public int Index { get; set; }
        public Font FontListviewParent { get; set; }
        public Font FontListviewChild { get; set; }
        public Color ColorListviewParent { get; set; }
        public Color ColorListviewChild { get; set; }
        public bool DRG { get; set; }
        public int CurrWidth { get; set; }
        public int CurrHeight { get; set; }
        public bool AlowParentFormBackcolor { get; set; }

        DataRow Row(string code)
        {
            return _dataTable == null || _dataTable.Columns.Count == 0 ? null
                : _dataTable.Rows.Cast<DataRow>().FirstOrDefault(r => r[0].ToString() == code);
        }

        string NameOf(string code)
        {
            DataRow r = Row(code.Trim());
            return r == null ? null : r.Table.Columns.Count > 1 ? r[1].ToString() : "";
        }

        protected override void OnTextChanged(EventArgs e)
        {
            col2ListviewValue = NameOf(Text);
            base.OnTextChanged(e);
            if (selectedIndexChange != null) selectedIndexChange(this, e);
            if (_typed && txt.Focused) ShowList();
            _typed = false;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            txt.Focus();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            if (CUtil.IsKey(e.KeyCode, keyName)) { if (kpFunc != null) kpFunc(this); }
            else if (CUtil.IsKey(e.KeyCode, keyHotLsv)) OpenForm();
            else if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
            {
                if (!lsv.Visible) ShowList();
                else if (lsv.Items.Count > 0)
                {
                    int i = lsv.SelectedIndices.Count == 0 ? -1 : lsv.SelectedIndices[0];
                    i = Math.Max(0, Math.Min(lsv.Items.Count - 1, i + (e.KeyCode == Keys.Down ? 1 : -1)));
                    lsv.Items[i].Selected = true;
                    lsv.EnsureVisible(i);
                }
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape) lsv.Visible = false;
            else if (e.KeyCode == Keys.Enter)
            {
                if (lsv.Visible && lsv.SelectedItems.Count > 0) Pick();
                else if (EnterTab) CUtil.TabNext(this, true);
            }
        }

        void OpenForm()
        {
            if (isOpenForm && openForm != null) openForm(this, FormName);
        }

        /// <summary>Shows the rows whose code starts with the text typed, under the box.</summary>
        void ShowList()
        {
            Form form = FindForm();
            if (_dataTable == null || form == null) return;
            string s = Text.Trim();
            lsv.BeginUpdate();
            lsv.Items.Clear();
            foreach (DataRow r in _dataTable.Rows)
                if (r[0].ToString().StartsWith(s, StringComparison.OrdinalIgnoreCase))
                    lsv.Items.Add(new ListViewItem(new[] { r[0].ToString(), _dataTable.Columns.Count > 1 ? r[1].ToString() : "" }));
            lsv.EndUpdate();
            if (lsv.Items.Count == 0) { lsv.Visible = false; return; }
            if (lsv.Parent != form) form.Controls.Add(lsv);
            Point p = form.PointToClient(txt.PointToScreen(new Point(0, txt.Height)));
            lsv.SetBounds(p.X, p.Y, listviewWidth, listviewHeigh);
            lsv.Columns[0].Width = listviewColWidth1;
            lsv.Columns[1].Width = Math.Max(20, listviewWidth - listviewColWidth1 - 24);
            lsv.Visible = true;
            lsv.BringToFront();
        }

        void Pick()
        {
            if (lsv.SelectedItems.Count == 0) return;
            Text = lsv.SelectedItems[0].Text;
            lsv.Visible = false;
            txt.Focus();
            txt.SelectionStart = txt.TextLength;
        }
    }

    /// <summary>A code box with the name of its code shown in a label beside it.</summary>
    public class IFS2008_cbbListview_Label : IFS2008_cbbListview
    {
        readonly Label lbl = new Label { Dock = DockStyle.Fill, AutoEllipsis = true, TextAlign = ContentAlignment.MiddleLeft };

        public IFS2008_cbbListview_Label()
        {
            txt.Dock = DockStyle.Left;
            txt.Width = 100;
            Controls.Add(lbl);
            lbl.BringToFront();
        }

        public override string col2ListviewValue
        {
            get { return base.col2ListviewValue; }
            set { base.col2ListviewValue = value; lbl.Text = value; }
        }

        public bool checkValue1(string code)
        {
            return checkValue(code);
        }

        public int widthTextbox { get { return txt.Width; } set { txt.Width = value; } }
        public Font fontOfLabel { get { return lbl.Font; } set { lbl.Font = value; } }
        public Color colorOfLabel { get { return lbl.ForeColor; } set { lbl.ForeColor = value; } }
        public int SelectionStart { get { return txt.SelectionStart; } set { txt.SelectionStart = value; } }
        public float SizeOfLabel { get; set; }
        public bool isLine { get; set; }
        public bool ChangeSizeOfTextbox { get; set; }
        public bool KillHandle { get; set; }
        public bool AlowValidate { get; set; }
        public bool Sorted { get; set; }
        public string SelectedContent { get; set; }
        public bool AutoSendTap { get; set; }
    }
}
