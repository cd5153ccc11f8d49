using System;
using System.Globalization;
using IFS2008_Controls;

namespace IFS
{
    /// <summary>
    /// Converts grid cells and settings to numbers and flags. Empty, null and unreadable values
    /// give 0 or false; thousands separators are dropped ("1,234.5" gives 1234.5).
    /// </summary>
    public static class ConvertIFS
    {
        public static decimal ToDecimal(object value)
        {
            if (value == null || value is DBNull) return 0;
            if (value is bool) return (bool)value ? 1 : 0;
            if (value is IConvertible && !(value is string) && !(value is char))
            {
                try { return Convert.ToDecimal(value, CultureInfo.InvariantCulture); }
                catch (Exception) { return 0; }
            }
            string text = value.ToString().Trim();
            if (frmParent.m_strSepaNumber.Length > 0) text = text.Replace(frmParent.m_strSepaNumber, "");
            if (frmParent.m_strDecimal.Length > 0 && frmParent.m_strDecimal != ".") text = text.Replace(frmParent.m_strDecimal, ".");
            decimal result;
            return decimal.TryParse(text, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public static int ToInt32(object value)
        {
            try { return Convert.ToInt32(ToDecimal(value)); }
            catch (OverflowException) { return 0; }
        }

        public static double ToDouble(object value)
        {
            return (double)ToDecimal(value);
        }

        /// <summary>True for a true flag, the text "True" in any case, or a non-zero number.</summary>
        public static bool ToBoolean(object value)
        {
            if (value is bool) return (bool)value;
            if (value == null || value is DBNull) return false;
            bool result;
            if (bool.TryParse(value.ToString().Trim(), out result)) return result;
            return ToDecimal(value) != 0;
        }
    }
}
