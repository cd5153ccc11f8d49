// Stand-in for the maker's IFS2008_Controls library (not available): the data grid of the forms,
// its number cell and that cell's number settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace IFS2008_Controls
{
    public class IFS2008_DataGridView : DataGridView
    {
        public delegate void DlgSetValue(object sender, string strMa);
        public delegate void AddNewRowDelegate(object sender, EventArgs e);

        /// <summary>Hands the code chosen in a catalog window to the control that opened it.</summary>
        public static DlgSetValue Setvalue;
        public static bool booAlowCloseForm = true;
        /// <summary>Raised by Enter or Tab on the last cell of the last row.</summary>
        public event AddNewRowDelegate AddNewRowIFS;

        /// <summary>Columns whose caption dataBinding leaves as the form set it.</summary>
        public ArrayList arrColNotSetHeader;
        ArrayList numberColumns = new ArrayList();
        /// <summary>Further columns shown with the thousands separator.</summary>
        public ArrayList NumberColumnsName { get { return numberColumns; } set { numberColumns = value ?? new ArrayList(); } }
        /// <summary>Empties NumberColumnsName on each dataBinding.</summary>
        public bool ClearNumberFormatCols { get; set; }
        /// <summary>True: a cell goes into editing as soon as it is entered.</summary>
        public bool isBeginEdit
        {
            get { return EditMode == DataGridViewEditMode.EditOnEnter; }
            set { EditMode = value ? DataGridViewEditMode.EditOnEnter : DataGridViewEditMode.EditOnKeystrokeOrF2; }
        }
        /// <summary>Set while the form saves: entering a lookup cell does not show its box.</summary>
        public bool booHandleOnCellEnter { get; set; }
        public bool booHandeCellLeave { get; set; }
        public bool booHandeUpdate { get; set; }
        public bool booAllowAddRowByHotKey { get; set; }
        public bool booAllowAddRows { get; set; }
        public bool booAllowAutoAddRows { get; set; }
        public bool booAllowDeleteValueOnCell { get; set; }
        public bool booAllowSelectNextCellWhenReadonly { get; set; }
        public bool booEnableSaveWidthColumn { get; set; }
        public bool booKeepFootRow { get; set; }
        public bool IsChildDGV { get; set; }
        public bool AcceptLostfocus { get; set; }
        public bool SetViSiBleColumnOnResource { get; set; }
        public string ColReadonlyName { get; set; }
        public string ColSplitsName { get; set; }
        public Dictionary<string, Dictionary<string, Dictionary<string, string>>> AllHeader { get; set; }
        public Dictionary<string, bool> ColumnStatus { get; set; }

        readonly Dictionary<string, Control> combos = new Dictionary<string, Control>();
        DataGridViewCell comboCell;

        /// <summary>Binds the table: each column missing from the grid is added (a number cell for
        /// the columns in numberCols), and the captions come from frmParent.m_htHeaderDgr_vi.</summary>
        public void dataBinding(DataTable dt, ArrayList numberCols)
        {
            if (ClearNumberFormatCols) NumberColumnsName.Clear();
            AutoGenerateColumns = false;
            foreach (DataColumn dc in dt.Columns)
            {
                if (Columns.Contains(dc.ColumnName)) continue;
                bool number = numberCols != null && numberCols.Contains(dc.ColumnName);
                DataGridViewColumn col = dc.DataType == typeof(bool) ? new DataGridViewCheckBoxColumn()
                    : new DataGridViewColumn(number ? new DataGridViewTextboxNumberCell() : new DataGridViewTextBoxCell());
                col.Name = col.DataPropertyName = dc.ColumnName;
                if (number) col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                Columns.Add(col);
            }
            DataSource = dt;
            foreach (DataGridViewColumn col in Columns) SetHeader(col);
        }

        /// <summary>A copy of the table with the listed columns as formatted text.</summary>
        public DataTable formatCols_ToString(DataTable dt, ArrayList cols)
        {
            DataTable result = dt.Clone();
            foreach (DataColumn dc in result.Columns)
                if (cols.Contains(dc.ColumnName)) dc.DataType = typeof(string);
            foreach (DataRow row in dt.Rows)
                result.Rows.Add(dt.Columns.Cast<DataColumn>().Select(dc => cols.Contains(dc.ColumnName) && row[dc] != DBNull.Value
                    ? setNumberValue(row[dc].ToString()) : row[dc]).ToArray());
            return result;
        }

        /// <summary>"1234567.5" gives "1,234,567.5" (the session's separators, at most two decimals).</summary>
        public string setNumberValue(string value)
        {
            return DataGridViewTextBoxNumberEditingControl.Fmt(DataGridViewTextBoxNumberEditingControl.Parse(value), 2, true);
        }

        /// <summary>Shows the lookup box over the cells of the column while they are edited.</summary>
        public void addComboboxListview(int colIndex, Control cbo)
        {
            combos[Columns[colIndex].Name] = cbo;
            if (Controls.Contains(cbo)) return;
            cbo.Visible = false;
            Controls.Add(cbo);
            cbo.TextChanged += delegate
            {
                if (cbo.Visible && comboCell != null && combos[Columns[comboCell.ColumnIndex].Name] == cbo
                    && Convert.ToString(comboCell.Value) != cbo.Text)
                    comboCell.Value = cbo.Text;
            };
        }

        void SetHeader(DataGridViewColumn col)
        {
            object caption = frmParent.m_htHeaderDgr_vi[col.Name];
            if (caption != null && caption.ToString() != "" && (arrColNotSetHeader == null || !arrColNotSetHeader.Contains(col.Name)))
                col.HeaderText = caption.ToString();
        }

        void HideCombo()
        {
            if (comboCell == null) return;
            Control cbo = combos[Columns[comboCell.ColumnIndex].Name];
            // A row whose data is gone (its table cleared) takes no value back.
            if (cbo.Visible && (DataSource == null || comboCell.OwningRow.DataBoundItem != null) && Convert.ToString(comboCell.Value) != cbo.Text) comboCell.Value = cbo.Text;
            cbo.Visible = false;
            comboCell = null;
        }

        bool IsNumberColumn(int col)
        {
            return col >= 0 && (Columns[col].CellTemplate is DataGridViewTextboxNumberCell || NumberColumnsName.Contains(Columns[col].Name));
        }

        protected override DataGridViewRowCollection CreateRowsInstance()
        {
            return new RowCollection(this);
        }

        /// <summary>Removing a row of a grid bound to a table removes its data row as well, as the
        /// grid does on Windows (Mono's grid would only drop the row from the view); an edit of that
        /// row ends first, into that row.</summary>
        class RowCollection : DataGridViewRowCollection
        {
            public RowCollection(DataGridView grid) : base(grid) { }

            public override void Remove(DataGridViewRow dataGridViewRow)
            {
                DataRowView item = dataGridViewRow.DataBoundItem as DataRowView;
                if (DataGridView.CurrentCell != null && DataGridView.CurrentCell.RowIndex == dataGridViewRow.Index)
                    DataGridView.CurrentCell = null;
                if (item != null)
                    item.Row.Table.Rows.Remove(item.Row);
                else
                    base.Remove(dataGridViewRow);
            }
        }

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            SetHeader(e.Column);
            base.OnColumnAdded(e);
        }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            comboCell = null;
            foreach (Control cbo in combos.Values) cbo.Visible = false;
            base.OnDataSourceChanged(e);
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            object v = e.Value;
            if (!e.FormattingApplied && IsNumberColumn(e.ColumnIndex) && (v is decimal || v is double || v is float || v is int || v is long || v is short))
            {
                var cell = Columns[e.ColumnIndex].CellTemplate as DataGridViewTextboxNumberCell;
                e.Value = DataGridViewTextBoxNumberEditingControl.Fmt(Convert.ToDecimal(v), cell == null ? 2 : cell.m_ctr.Decimals, cell == null);
                e.FormattingApplied = true;
            }
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            base.OnCellBeginEdit(e);
            if (combos.ContainsKey(Columns[e.ColumnIndex].Name)) e.Cancel = true;
        }

        protected override void OnCellEnter(DataGridViewCellEventArgs e)
        {
            base.OnCellEnter(e);
            Control cbo;
            if (booHandleOnCellEnter || ReadOnly || e.RowIndex < 0 || Columns[e.ColumnIndex].ReadOnly
                || !combos.TryGetValue(Columns[e.ColumnIndex].Name, out cbo)) return;
            DataGridViewCell cell = this[e.ColumnIndex, e.RowIndex];
            cbo.Bounds = GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            cbo.Text = Convert.ToString(cell.Value);
            comboCell = cell;
            cbo.Visible = true;
            cbo.BringToFront();
            cbo.Focus();
        }

        /// <summary>Before the form's CellLeave handlers run, the number cell's m_ctr takes the
        /// text being left, so they read the value typed even when it is not committed yet.</summary>
        protected override void OnCellLeave(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.RowIndex < Rows.Count)
            {
                var cell = this[e.ColumnIndex, e.RowIndex] as DataGridViewTextboxNumberCell;
                if (cell != null)
                    cell.m_ctr.Text = IsCurrentCellInEditMode && EditingControl != null ? EditingControl.Text : Convert.ToString(cell.FormattedValue);
            }
            HideCombo();
            base.OnCellLeave(e);
        }

        /// <summary>As on Windows, binding a table again keeps the settings of the columns it still
        /// has (shown or hidden, caption, width, format); Mono's grid would make them anew.</summary>
        public new object DataSource
        {
            get { return base.DataSource; }
            set
            {
                var kept = Columns.Cast<DataGridViewColumn>().Select(c => new { c.Name, c.Visible, c.HeaderText, c.Width, c.DefaultCellStyle }).ToList();
                base.DataSource = value;
                foreach (var k in kept.Where(k => Columns.Contains(k.Name)))
                {
                    DataGridViewColumn col = Columns[k.Name];
                    col.HeaderText = k.HeaderText;
                    col.Width = k.Width;
                    col.DefaultCellStyle = k.DefaultCellStyle;
                    col.Visible = k.Visible;
                }
            }
        }

        bool validating;

        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            validating = true;
            try { base.OnCellValidating(e); }
            finally { validating = false; }
        }

        /// <summary>Called from a CellValidating handler, EndEdit only puts the text typed into the
        /// cell's Value, without validating the cell again (as the .NET grid does).</summary>
        public new bool EndEdit()
        {
            if (!validating) return base.EndEdit();
            if (IsCurrentCellInEditMode)
                CurrentCell.Value = CurrentCell.ParseFormattedValue(CurrentCell.EditedFormattedValue, CurrentCell.InheritedStyle, null, null);
            return true;
        }

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            base.OnEditingControlShowing(e);
            e.Control.KeyPress -= NumberKeyPress;
            e.Control.KeyPress += NumberKeyPress;
        }

        void NumberKeyPress(object sender, KeyPressEventArgs e)
        {
            var cell = CurrentCell as DataGridViewTextboxNumberCell;
            var box = sender as TextBox;
            if (cell != null && box != null && !char.IsControl(e.KeyChar))
                e.Handled = !cell.m_ctr.Accepts(box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, e.KeyChar.ToString()));
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            DataGridViewColumn last = Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None);
            if ((keyData == Keys.Enter || keyData == Keys.Tab) && booAllowAutoAddRows && AddNewRowIFS != null && CurrentCell != null
                && last != null && CurrentCell.RowIndex == Rows.Count - 1 && CurrentCell.ColumnIndex == last.Index)
            {
                EndEdit();
                AddNewRowIFS(this, EventArgs.Empty);
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }
    }

    /// <summary>A grid cell for numbers. m_ctr holds the number settings of its column (the cells
    /// of a column share it) and the text of the cell last left.</summary>
    public class DataGridViewTextboxNumberCell : DataGridViewTextBoxCell
    {
        public DataGridViewTextBoxNumberEditingControl m_ctr = new DataGridViewTextBoxNumberEditingControl();

        /// <summary>"2,500.25" gives 2500.25 (as text with separators for a text column); "" gives DBNull.</summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            string text = Convert.ToString(formattedValue).Trim();
            decimal v = DataGridViewTextBoxNumberEditingControl.Parse(text);
            Type type = ValueType == null || ValueType == typeof(object) ? typeof(decimal) : Nullable.GetUnderlyingType(ValueType) ?? ValueType;
            if (text == "") return type == typeof(string) ? (object)"" : DBNull.Value;
            return type == typeof(string) ? DataGridViewTextBoxNumberEditingControl.Fmt(v, 2, true) : Convert.ChangeType(v, type);
        }

        public override object Clone()
        {
            var cell = (DataGridViewTextboxNumberCell)base.Clone();
            cell.m_ctr = m_ctr;
            return cell;
        }
    }

    /// <summary>The number settings of a column of number cells (digits before and after the
    /// decimal point, sign) and the text of its cell last left; the grid lets into the cell's
    /// editor only what these settings accept.</summary>
    public class DataGridViewTextBoxNumberEditingControl : NumberTextBox
    {
        public bool AllowSoAm { get; set; } = true;
        public bool IsShowMessage { get; set; }
        public bool _isSerpare { get; set; } = true;

        public DataGridViewTextBoxNumberEditingControl()
        {
            _NumOfAfterDigitDecimal = ApterDecimal.HAI;
            _MaxLength = OverDecimal.Max;
        }

        internal int Decimals
        {
            get { return _IsDecimal ? Math.Max(MaxLengthDecimalTypeTexBoxNumber, (int)_NumOfAfterDigitDecimal) : 0; }
        }

        internal static decimal Parse(string text)
        {
            decimal v;
            string s = (text ?? "").Trim();
            if (frmParent.m_strSepaNumber != "") s = s.Replace(frmParent.m_strSepaNumber, "");
            decimal.TryParse(s.Replace(frmParent.m_strDecimal, "."), NumberStyles.Number, CultureInfo.InvariantCulture, out v);
            return v;
        }

        /// <summary>The number with the session's separators and the given decimals (at most
        /// that many when trim is set).</summary>
        internal static string Fmt(decimal v, int decimals, bool trim)
        {
            string s = v.ToString(decimals > 0 ? "#,##0." + new string(trim ? '#' : '0', decimals) : "#,##0", CultureInfo.InvariantCulture);
            return s.Replace(",", "\u0001").Replace(".", frmParent.m_strDecimal).Replace("\u0001", frmParent.m_strSepaNumber);
        }

        internal bool Accepts(string text)
        {
            if (text.StartsWith("-"))
            {
                if (!AllowSoAm) return false;
                text = text.Substring(1);
            }
            if (frmParent.m_strSepaNumber != "") text = text.Replace(frmParent.m_strSepaNumber, "");
            string[] parts = text.Split(new[] { frmParent.m_strDecimal }, StringSplitOptions.None);
            return parts.Length <= (Decimals > 0 ? 2 : 1) && parts.All(p => p.All(char.IsDigit))
                && (_MaxLength == 0 || parts[0].Length <= (int)_MaxLength) && (parts.Length < 2 || parts[1].Length <= Decimals);
        }
    }
}
