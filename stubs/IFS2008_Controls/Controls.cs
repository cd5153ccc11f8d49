// Stand-in for the maker's IFS2008_Controls library (not available): the plain input controls,
// the code text box, the date box and the go-to-voucher box.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IFS2008_Controls
{
    public delegate void CheckOnkeyTabSender(object sender, Keys keyData);

    public class IFS2008_Label : Label
    {
        public object app1 { get; set; }
        public int currWidth { get; set; }
        public int currHeight { get; set; }
        public float NewSize { get; set; }
        public Font NewFont { get; set; }
    }

    public class IFS2008_Button : Button
    {
        public object app1 { get; set; }
        public int currWidth { get; set; }
        public int currHeight { get; set; }
        public float NewSize { get; set; }
        public Font NewFont { get; set; }
    }

    public class IFS2008_ButtonText : IFS2008_Button { }
    public class IFS2008_Panel : Panel { }
    public class IFS2008_GroupBox : GroupBox { }
    public class IFS2008_SplitContainer : SplitContainer { }
    public class IFS2008_NumericUpDown : NumericUpDown { }
    public class IFS2008_ContainerControl : ContainerControl { }

    public class IFS2008_CheckBox : CheckBox
    {
        public bool keyPressActive { get; set; }
        public bool HandledOnCheckChanged { get; set; }
    }

    public class IFS2008_ComboBox : ComboBox
    {
        public bool keyPressActive { get; set; }
    }

    /// <summary>A text box for a code: F3 (keyName) runs kpFunc, F9 (keyNameOpenForm) runs openForm
    /// with FormName; Tab and Enter raise CheckOnkeyTabSender.</summary>
    public class IFS2008_TextBox : TextBox
    {
        public delegate void keyPressFunc(object sender);
        public delegate void openFormHandle(object sender, string strFormName);

        public keyPressFunc kpFunc;
        public openFormHandle openForm;
        public event CheckOnkeyTabSender CheckOnkeyTabSender;

        public string FormName { get; set; }
        public string keyName { get; set; } = "F3";
        public string keyNameOpenForm { get; set; } = "F9";
        public bool keyPressActive { get; set; } = true;
        public bool onlyInputNumber { get; set; }
        /// <summary>Characters matching this pattern are refused.</summary>
        public string RegExNot { get; set; }
        public bool isUpper
        {
            get { return CharacterCasing == CharacterCasing.Upper; }
            set { CharacterCasing = value ? CharacterCasing.Upper : CharacterCasing.Normal; }
        }
        public string strToolTip { get; set; }
        public bool booAlowSendTabByKeyArrow { get; set; }
        public object app1 { get; set; }
        public int currWidth { get; set; }
        public int currHeight { get; set; }
        public float NewSize { get; set; }
        public Font NewFont { get; set; }

        protected override bool IsInputKey(Keys keyData)
        {
            return (keyData & ~Keys.Shift) == Keys.Tab || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && keyPressActive)
            {
                if (CUtil.IsKey(e.KeyCode, keyName) && kpFunc != null) kpFunc(this);
                else if (CUtil.IsKey(e.KeyCode, keyNameOpenForm) && openForm != null) openForm(this, FormName);
                else if ((e.KeyCode == Keys.Tab || e.KeyCode == Keys.Enter) && CheckOnkeyTabSender != null)
                    CheckOnkeyTabSender(this, e.KeyData);
            }
            if (e.KeyCode == Keys.Tab) CUtil.TabNext(this, !e.Shift);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (char.IsControl(e.KeyChar)) return;
            if ((onlyInputNumber && !char.IsDigit(e.KeyChar))
                || (!string.IsNullOrEmpty(RegExNot) && Regex.IsMatch(e.KeyChar.ToString(), RegExNot)))
                e.Handled = true;
        }
    }

    /// <summary>A date box showing dd/MM/yyyy; Date_DatabaseType reads and sets the date.</summary>
    public class IFS2008_DateTextBox : TextBox
    {
        static readonly string[] formats = { "dd/MM/yyyy", "d/M/yyyy", "ddMMyyyy", "yyyy/MM/dd", "yyyy-MM-dd" };

        public IFS2008_DateTextBox(IContainer container)
        {
            if (container != null) container.Add(this);
            MaxLength = 10;
        }

        public bool isShowAlert { get; set; }
        public bool AllowNoValidate { get; set; }
        public bool AllowNull { get; set; }
        public bool displayDateDefault { get; set; }
        public bool isValidate { get; set; }
        public bool keyPressActive { get; set; }
        public string Language { get; set; }
        public string Mask { get; set; }
        public bool setCheckYearNow { get; set; }
        public bool setCheckYearNowEqual { get; set; }
        public Type ValidatingType { get; set; }
        public int Year { get; set; }

        static bool TryParse(string s, out DateTime d)
        {
            s = (s ?? "").Trim();
            return DateTime.TryParseExact(s, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                || DateTime.TryParse(s, out d);
        }

        /// <summary>A date in any of the accepted forms (or a database date's text) is shown as dd/MM/yyyy.</summary>
        public override string Text
        {
            get { return base.Text; }
            set { DateTime d; base.Text = TryParse(value, out d) ? d.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : value; }
        }

        public bool isTextNull { get { return Text.Replace("/", "").Trim().Length == 0; } }

        /// <summary>The date shown; DateTime.MinValue when the text is not a date.</summary>
        public DateTime Date_DatabaseType
        {
            get { DateTime d; return TryParse(Text, out d) ? d.Date : DateTime.MinValue; }
            set { Text = value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture); }
        }

        public string Text_DateDatabaseType
        {
            get { return isTextNull ? "" : Date_DatabaseType.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture); }
            set { Text = value; }
        }

        /// <summary>The date, or null when the box is empty or not a date.</summary>
        public DateTime? GetValue2()
        {
            DateTime d;
            return TryParse(Text, out d) ? d.Date : (DateTime?)null;
        }

        /// <summary>The date, or 1970-01-01 (the reports' "no date") when there is none.</summary>
        public DateTime GetValueDefaul()
        {
            return GetValue2() ?? new DateTime(1970, 1, 1);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '/';
        }

        protected override void OnLeave(EventArgs e)
        {
            Text = Text;
            if (isShowAlert && !isTextNull && GetValue2() == null)
                alert.showDialog("Ngày không hợp lệ (dd/MM/yyyy).", alertStyle.Warning);
            base.OnLeave(e);
        }
    }

    /// <summary>Goes to a voucher of the list: the number typed is looked up in the grid's SO_CTU
    /// column and that row becomes the current one.</summary>
    public class IFS2008_btnGoTo : UserControl
    {
        readonly TextBox txt = new TextBox { Dock = DockStyle.Fill };
        readonly Button btn = new Button { Dock = DockStyle.Right, Width = 40, Text = "Đến" };
        DataGridView dgr;

        public IFS2008_btnGoTo()
        {
            Controls.Add(txt);
            Controls.Add(btn);
            btn.Click += delegate { GoTo(); };
            txt.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) GoTo(); };
        }

        public override string Text { get { return txt.Text; } set { txt.Text = value; } }
        public FlatStyle flatStyle { get { return btn.FlatStyle; } set { btn.FlatStyle = value; } }
        public Color backColor { get { return btn.BackColor; } set { btn.BackColor = value; } }

        public void referDgr<T>(ref T grid) where T : DataGridView
        {
            dgr = grid;
        }

        void GoTo()
        {
            if (dgr == null || !dgr.Columns.Contains("SO_CTU")) return;
            foreach (DataGridViewRow row in dgr.Rows)
                if (string.Equals(Convert.ToString(row.Cells["SO_CTU"].Value).Trim(), txt.Text.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    dgr.CurrentCell = row.Cells["SO_CTU"];
                    return;
                }
            alert.showDialog("Không tìm thấy chứng từ số " + txt.Text.Trim() + ".", alertStyle.Warning);
        }
    }
}
