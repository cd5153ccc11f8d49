using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using NpgsqlTypes;

namespace IFS.Util
{
    public static class UtilVTHH
    {
        /// <summary>
        /// Puts a value for one column into the record being written: null or DBNull takes the
        /// default, anything else becomes the plain value of the column's type (a blank stands for
        /// the default in a number, date or flag column).
        /// </summary>
        public static void AddValueToHashtable(Hashtable htb, string key, object value, object defaultValue, NpgsqlDbType type)
        {
            if (value == null || value is DBNull || (type != NpgsqlDbType.Varchar && value.ToString().Trim().Length == 0))
            {
                htb[key] = defaultValue;
                return;
            }
            switch (type)
            {
                case NpgsqlDbType.Numeric: htb[key] = ConvertIFS.ToDecimal(value); break;
                case NpgsqlDbType.Integer: htb[key] = ConvertIFS.ToInt32(value); break;
                case NpgsqlDbType.Boolean:
                case NpgsqlDbType.Bit: htb[key] = ConvertIFS.ToBoolean(value); break;
                case NpgsqlDbType.TimestampTZ:
                case NpgsqlDbType.Date:
                    DateTime date;
                    htb[key] = value is DateTime ? value
                        : DateTime.TryParse(value.ToString(), out date) ? date : defaultValue;
                    break;
                default: htb[key] = value.ToString(); break;
            }
        }

        /// <summary>Puts the value as it is, or the default when it is null or DBNull.</summary>
        public static void AddValueToHashtable(Hashtable htb, string key, object value, object defaultValue)
        {
            htb[key] = value == null || value is DBNull ? defaultValue : value;
        }

        /// <summary>Puts the value as it is; null is written as NULL.</summary>
        public static void AddValueToHashtable(Hashtable htb, string key, object value)
        {
            AddValueToHashtable(htb, key, value, DBNull.Value);
        }

        /// <summary>Sums each named column over the grid's rows (0 for a column the grid lacks).</summary>
        public static decimal[] TinhTong(DataGridView grid, params string[] cols)
        {
            decimal[] sums = new decimal[cols.Length];
            for (int i = 0; i < cols.Length; i++)
            {
                if (!grid.Columns.Contains(cols[i])) continue;
                foreach (DataGridViewRow row in grid.Rows)
                {
                    if (!row.IsNewRow) sums[i] += ConvertIFS.ToDecimal(row.Cells[cols[i]].Value);
                }
            }
            return sums;
        }

        /// <summary>The distinct non-blank values of each named column, in order of appearance.</summary>
        public static Dictionary<string, ArrayList> getDistinctItemInDataTable(DataTable table, params string[] cols)
        {
            Dictionary<string, ArrayList> result = new Dictionary<string, ArrayList>();
            foreach (string col in cols)
            {
                ArrayList items = new ArrayList();
                if (table != null && table.Columns.Contains(col))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        string item = row[col].ToString().Trim();
                        if (item.Length > 0 && !items.Contains(item)) items.Add(item);
                    }
                }
                result[col] = items;
            }
            return result;
        }

        /// <summary>The distinct values of the named columns joined as "152, 331".</summary>
        public static string GetStringDistinctItem(Dictionary<string, ArrayList> items, params string[] cols)
        {
            List<string> parts = new List<string>();
            foreach (string col in cols)
            {
                if (!items.ContainsKey(col)) continue;
                foreach (object item in items[col])
                {
                    if (!parts.Contains(item.ToString())) parts.Add(item.ToString());
                }
            }
            return string.Join(", ", parts.ToArray());
        }

        /// <summary>Removes the current row of the grid, and from the table it is bound to.</summary>
        public static void DeleteDataGridViewRow(DataGridView grid)
        {
            DataGridViewRow row = grid.CurrentRow;
            if (row == null || row.IsNewRow) return;
            DataRowView view = row.DataBoundItem as DataRowView;
            if (view != null)
                view.Row.Table.Rows.Remove(view.Row);
            else
                grid.Rows.Remove(row);
        }

        /// <summary>
        /// Works out a tax formula (DM_THUE.CONGTHUC) such as "(TIEN_HANG-TIEN_CK)*10/100" from
        /// the named amounts: numbers, names, + - * / and parentheses. An empty formula gives 0;
        /// an unknown name or a malformed formula throws FormatException.
        /// </summary>
        public static decimal TinhBieuThuc(string formula, Dictionary<string, decimal> values)
        {
            if (formula == null || formula.Trim().Length == 0) return 0;
            int pos = 0;
            decimal result = ParseSum(formula, ref pos, values);
            SkipSpaces(formula, ref pos);
            if (pos < formula.Length) throw new FormatException("Công thức không hợp lệ: " + formula);
            return result;
        }

        private static decimal ParseSum(string s, ref int pos, Dictionary<string, decimal> values)
        {
            decimal result = ParseProduct(s, ref pos, values);
            while (true)
            {
                SkipSpaces(s, ref pos);
                if (pos >= s.Length || (s[pos] != '+' && s[pos] != '-')) return result;
                char op = s[pos++];
                decimal right = ParseProduct(s, ref pos, values);
                result = op == '+' ? result + right : result - right;
            }
        }

        private static decimal ParseProduct(string s, ref int pos, Dictionary<string, decimal> values)
        {
            decimal result = ParseFactor(s, ref pos, values);
            while (true)
            {
                SkipSpaces(s, ref pos);
                if (pos >= s.Length || (s[pos] != '*' && s[pos] != '/')) return result;
                char op = s[pos++];
                decimal right = ParseFactor(s, ref pos, values);
                result = op == '*' ? result * right : result / right;
            }
        }

        private static decimal ParseFactor(string s, ref int pos, Dictionary<string, decimal> values)
        {
            SkipSpaces(s, ref pos);
            if (pos >= s.Length) throw new FormatException("Công thức không hợp lệ: " + s);
            char c = s[pos];
            if (c == '-' || c == '+')
            {
                pos++;
                decimal operand = ParseFactor(s, ref pos, values);
                return c == '-' ? -operand : operand;
            }
            if (c == '(')
            {
                pos++;
                decimal inner = ParseSum(s, ref pos, values);
                SkipSpaces(s, ref pos);
                if (pos >= s.Length || s[pos] != ')') throw new FormatException("Công thức không hợp lệ: " + s);
                pos++;
                return inner;
            }
            int start = pos;
            if (char.IsDigit(c) || c == '.')
            {
                while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.')) pos++;
                return decimal.Parse(s.Substring(start, pos - start), CultureInfo.InvariantCulture);
            }
            while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_')) pos++;
            string name = s.Substring(start, pos - start);
            decimal value;
            if (name.Length == 0 || !values.TryGetValue(name.ToUpperInvariant(), out value))
                throw new FormatException("Công thức không hợp lệ: " + s);
            return value;
        }

        private static void SkipSpaces(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
        }
    }
}
