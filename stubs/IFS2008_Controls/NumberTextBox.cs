// Stand-in for the maker's IFS2008_Controls library (not available): the number boxes and the
// number helpers (separators from frmParent.m_strSepaNumber / m_strDecimal).
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace IFS2008_Controls
{
    public static class CUtil
    {
        /// <summary>"1,234.5" -> "1234.5": thousands separators dropped, the decimal mark made ".".</summary>
        public static string removeSepaNumber(this string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            if (!string.IsNullOrEmpty(frmParent.m_strSepaNumber)) s = s.Replace(frmParent.m_strSepaNumber, "");
            return string.IsNullOrEmpty(frmParent.m_strDecimal) ? s : s.Replace(frmParent.m_strDecimal, ".");
        }

        /// <summary>A number, or 0 for null, DBNull and text that is not a number.</summary>
        public static decimal ToDecimal(this object o)
        {
            decimal d;
            if (o == null || o is DBNull) return 0;
            if (!(o is string))
                try { return Convert.ToDecimal(o, CultureInfo.InvariantCulture); } catch { return 0; }
            return decimal.TryParse(((string)o).removeSepaNumber(), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        public static decimal ToDecimal(this string s, short places)
        {
            return Math.Round(((object)s).ToDecimal(), places);
        }

        public static bool ToBoolean(this string s)
        {
            bool b;
            s = (s ?? "").Trim();
            return bool.TryParse(s, out b) ? b : s == "1";
        }

        /// <summary>Moves the focus on from c, as Tab does.</summary>
        internal static void TabNext(Control c, bool forward)
        {
            Control box = c.Parent == null ? null : c.Parent.GetContainerControl() as Control;
            if (box != null) box.SelectNextControl(c, forward, true, true, true);
        }

        internal static bool IsKey(Keys key, string name)
        {
            Keys k;
            return !string.IsNullOrEmpty(name) && Enum.TryParse(name, true, out k) && k == key;
        }
    }

    /// <summary>A number box: Value shows with the thousands separator and up to Places decimals,
    /// and is parsed back from what is typed.</summary>
    public class NumberTextBox : TextBox
    {
        decimal _value;
        string _shown;
        TypeTextBox _type;
        bool _isDecimal;
        ApterDecimal _after;
        int _maxDecimal;

        public NumberTextBox()
        {
            TextAlign = HorizontalAlignment.Right;
        }

        public TypeTextBox TypeTextBoxNumBer { get { return _type; } set { _type = value; Reshow(); } }
        public bool _IsDecimal { get { return _isDecimal; } set { _isDecimal = value; Reshow(); } }
        public ApterDecimal _NumOfAfterDigitDecimal { get { return _after; } set { _after = value; Reshow(); } }
        public int MaxLengthDecimalTypeTexBoxNumber { get { return _maxDecimal; } set { _maxDecimal = value; Reshow(); } }
        /// <summary>Most digits before the decimal mark (0: no limit).</summary>
        public OverDecimal _MaxLength { get; set; }

        /// <summary>Decimals shown: on when _IsDecimal, a decimal kind (TypeTextBox value 100 and up)
        /// or a MaxLengthDecimalTypeTexBoxNumber is set.</summary>
        int Places
        {
            get
            {
                if (!_isDecimal && _maxDecimal == 0 && (int)_type < 100) return 0;
                return _maxDecimal > 0 ? _maxDecimal : (int)_type >= 200 ? 4 : _after > 0 ? (int)_after : 2;
            }
        }

        public object Value
        {
            get { return Text == _shown ? _value : Text.ToDecimal(); }
            set
            {
                _value = value.ToDecimal();
                _shown = value == null || value is DBNull || "".Equals(value) ? "" : Show(_value);
                Text = _shown;
            }
        }

        string Show(decimal v)
        {
            var f = new NumberFormatInfo { NumberGroupSeparator = frmParent.m_strSepaNumber, NumberDecimalSeparator = frmParent.m_strDecimal };
            int p = Places;
            return Math.Round(v, p).ToString(p > 0 ? "#,##0." + new string('#', p) : "#,##0", f);
        }

        void Reshow()
        {
            if (Text.Length > 0) Value = Value;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            string c = e.KeyChar.ToString(), dec = frmParent.m_strDecimal;
            int dot = Text.IndexOf(dec), max = (int)_MaxLength;
            bool ok = char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || c == frmParent.m_strSepaNumber
                || (c == "-" && SelectionStart == 0) || (c == dec && Places > 0 && dot < 0);
            if (ok && char.IsDigit(e.KeyChar) && max > 0 && SelectionLength == 0 && (dot < 0 || SelectionStart <= dot)
                && Text.Substring(0, dot < 0 ? Text.Length : dot).Count(char.IsDigit) >= max)
                ok = false;
            if (!ok) e.Handled = true;
        }

        protected override void OnLeave(EventArgs e)
        {
            if (Text != _shown) Value = Text;
            base.OnLeave(e);
        }
    }

    public class IFS2008_TextBoxNumber : NumberTextBox { }

    /// <summary>A number box drawn with a line under it.</summary>
    public class IFS2008_TextBoxNumberUnderline : UserControl
    {
        readonly NumberTextBox txt = new NumberTextBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None };

        public event EventHandler _GotFocus;
        public event EventHandler _LostFocus;

        public IFS2008_TextBoxNumberUnderline()
        {
            Padding = new Padding(0, 0, 0, 1);
            Controls.Add(txt);
            txt.GotFocus += (s, e) => { if (_GotFocus != null) _GotFocus(this, e); };
            txt.LostFocus += (s, e) => { if (_LostFocus != null) _LostFocus(this, e); };
        }

        public NumberTextBox TextBoxNumber { get { return txt; } }
        public object setValue { get { return txt.Value; } set { txt.Value = value; } }
        public string setText { get { return txt.Text; } set { txt.Text = value; } }
        public Font setFont { get { return txt.Font; } set { txt.Font = value; } }
        public Color setBackColor { get { return txt.BackColor; } set { txt.BackColor = value; } }
        public HorizontalAlignment setTextAlign { get { return txt.TextAlign; } set { txt.TextAlign = value; } }
        public int setMaxLength { get { return txt.MaxLength; } set { txt.MaxLength = value; } }
        public bool ReadOnly { get { return txt.ReadOnly; } set { txt.ReadOnly = value; } }
        public bool isTransparent { get; set; }
        public bool keyupActive { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, Height - 1, Width, Height - 1);
        }
    }
}
