// Stand-in for the maker's IFS2008_Util library (not available): helpers shared by the forms.
using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IFS2008_Controls;
using Npgsql;

namespace IFS2008_Util
{
    public class CSupportMethod
    {
        /// <summary>True when a form of the same type (and parameter) is already open in the MDI
        /// window; that form is then brought to the front.</summary>
        public static bool checkForm(Form frm, Form mdi)
        {
            return checkForm(frm, mdi, null);
        }

        public static bool checkForm(Form frm, Form mdi, string param)
        {
            foreach (Form child in mdi.MdiChildren)
            {
                if (child.GetType() == frm.GetType() && (param == null || object.Equals(child.Tag, param)))
                {
                    child.Activate();
                    frm.Dispose();
                    return true;
                }
            }
            return false;
        }

        /// <summary>Writes a row into LOG_HT: who did what to which voucher, and when.</summary>
        public static void insertToLOG(string formText, EventsForLog suKien, string maCTU, string soCTU, object ngayCTU, double soTien)
        {
            DateTime ngay;
            object date = ngayCTU is DateTime ? ngayCTU : TryDate(Convert.ToString(ngayCTU), out ngay) ? (object)ngay : DBNull.Value;
            object[] values = { formText, suKien.ToString(), maCTU, soCTU, date, (decimal)soTien, frmParent.m_strUser };
            using (var connection = new NpgsqlConnection(frmParent.m_strCon))
            using (var command = new NpgsqlCommand("INSERT INTO \"LOG_HT\" (\"FORM_NAME\", \"SU_KIEN\", \"MA_CTU\", \"SO_CTU\", " +
                "\"NGAY_CTU\", \"SO_TIEN\", \"USER_NAME\", \"NGAY_GIO\") VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, now())", connection))
            {
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        public static ToolStripMenuItem createMenuItem(Image image, string name, string text, EventHandler onClick)
        {
            return new ToolStripMenuItem(text, image, onClick) { Name = name };
        }

        /// <summary>True when the box holds a date (dd/MM/yyyy, or a date the culture reads).</summary>
        public static bool checkDateValiedate(Control dateBox)
        {
            DateTime date;
            return TryDate(dateBox.Text, out date);
        }

        static bool TryDate(string text, out DateTime date)
        {
            text = (text ?? "").Trim();
            return DateTime.TryParseExact(text, new[] { "dd/MM/yyyy", "d/M/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(text, out date);
        }

        /// <summary>"PX0004" gives "PX0005": the trailing number goes up by one, keeping its width
        /// ("PX9999" gives "PX10000"); a text without a trailing number gets "1" appended.</summary>
        public static string GenerateNextString(string text)
        {
            return Step(text, 1);
        }

        /// <summary>"PX0005" gives "PX0004"; a text without a trailing number, or ending in zero,
        /// stays as it is.</summary>
        public static string GeneratePreviousString(string text)
        {
            return Step(text, -1);
        }

        static string Step(string text, int step)
        {
            text = text ?? "";
            Match number = Regex.Match(text, @"\d+$");
            if (!number.Success) return step > 0 ? text + "1" : text;
            decimal value = decimal.Parse(number.Value, CultureInfo.InvariantCulture) + step;
            return value < 0 ? text : text.Substring(0, number.Index) + value.ToString(CultureInfo.InvariantCulture).PadLeft(number.Length, '0');
        }
    }

    /// <summary>The events written to LOG_HT.SU_KIEN, under the names the forms use.</summary>
    public enum EventsForLog
    {
        Insert, Update, Delete, Them, Sua, XOA, Create, Edit, INSERT, UPDATE, DELETE, insert, update, INSERT_NEW, UPDATE_NEW
    }

    public class Common
    {
        /// <summary>Splits a unit code written before the unit name ("1234567 - Trường A"): the name
        /// keeps the rest, the code takes the number when it is empty. Both come back trimmed.</summary>
        public static void GetDonViMaSo(ref string maSo, ref string tenDonVi)
        {
            Match m = Regex.Match(tenDonVi ?? "", @"^\s*(\d+)\s*-\s*(.+)$");
            if (m.Success)
            {
                if (string.IsNullOrWhiteSpace(maSo)) maSo = m.Groups[1].Value;
                tenDonVi = m.Groups[2].Value;
            }
            maSo = (maSo ?? "").Trim();
            tenDonVi = (tenDonVi ?? "").Trim();
        }
    }
}
