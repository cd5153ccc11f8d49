using System;
using System.Linq;
using System.Windows.Forms;
using Npgsql;
using IFS2008_Controls;

namespace VTHH.Tests
{
    /// <summary>SQL for the tests (parameters @p0, @p1 ...), the catalog rows the voucher forms
    /// need, and the clean-up of what the forms wrote.</summary>
    public static class TestData
    {
        private static NpgsqlCommand Command(NpgsqlConnection conn, string sql, object[] args)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
            for (int i = 0; i < args.Length; i++)
                cmd.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
            return cmd;
        }

        public static int Exec(string sql, params object[] args)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(frmParent.m_strCon))
            {
                conn.Open();
                return Command(conn, sql, args).ExecuteNonQuery();
            }
        }

        public static object Scalar(string sql, params object[] args)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(frmParent.m_strCon))
            {
                conn.Open();
                return Command(conn, sql, args).ExecuteScalar();
            }
        }

        public static System.Data.DataTable Query(string sql)
        {
            return new IFS2008_DataAccess.CGetData(frmParent.m_strCon).GetDataTableBySql(sql);
        }

        /// <summary>
        /// Warehouses K01 and K02; units CAI and HOP (a HOP of VT01 holds 10 CAI); goods VT01 and
        /// VT02 (costing method 2); partner KH01; accounts; tax T10 (10 % of the goods amount);
        /// and one movement type per group (NM, NK, XB, XC, XK, XS, GT, GG, named like the group
        /// with "01"): a receipt posts TIEN_VON and TIEN_THUE, an issue GIA_VON and TIEN_THUE, a sale TIEN_BAN too.
        /// </summary>
        public static void Catalog()
        {
            TestSession.Main.ToString();
            Exec("DELETE FROM \"DM_KHO\" WHERE \"MA_KHO\" IN ('K01','K02');" +
                "INSERT INTO \"DM_KHO\" VALUES ('K01','Kho một','Số 1 Hà Nội'),('K02','Kho hai','Số 2 Hà Nội');" +
                "DELETE FROM \"DM_DVT\" WHERE \"MA_DVT\" IN ('CAI','HOP');" +
                "INSERT INTO \"DM_DVT\" VALUES ('CAI','Cái'),('HOP','Hộp');" +
                "DELETE FROM \"DM_HHOA\" WHERE \"MA_VTU\" IN ('VT01','VT02');" +
                "INSERT INTO \"DM_HHOA\" (\"MA_VTU\",\"TEN_VTU\",\"MA_DVT\",\"PPTINH_GIA\",\"TKGIAVON\",\"TKDTHU\") VALUES " +
                "('VT01','Vật tư một','CAI',2,'1561','5111'),('VT02','Vật tư hai','CAI',2,'1561','5111');" +
                "DELETE FROM \"DM_HHOA_DVT\" WHERE \"MA_VTU\" IN ('VT01','VT02');" +
                "INSERT INTO \"DM_HHOA_DVT\" VALUES ('VT01','HOP',10);" +
                "DELETE FROM \"DM_DTPN\" WHERE \"MA_DTPN\" = 'KH01';" +
                "INSERT INTO \"DM_DTPN\" (\"MA_DTPN\",\"TEN_DTPN\",\"DIA_CHI\",\"MASO_VAT\") VALUES ('KH01','Công ty Một','Số 5 Hà Nội','0101');" +
                "DELETE FROM \"DM_TK\" WHERE \"MA_TK\" IN ('1561','1331','331','632','131','5111','33311');" +
                "INSERT INTO \"DM_TK\" VALUES ('1561','Hàng hóa'),('1331','Thuế GTGT được khấu trừ'),('331','Phải trả người bán'),"
                + "('632','Giá vốn hàng bán'),('131','Phải thu khách hàng'),('5111','Doanh thu'),('33311','Thuế GTGT đầu ra');" +
                "DELETE FROM \"DM_THUE\" WHERE \"MA_THUE\" = 'T10';" +
                "INSERT INTO \"DM_THUE\" VALUES ('T10','Thuế 10%',10,false,'TIEN_HANG*10/100');" +
                "DELETE FROM \"DM_PTNX\" WHERE \"MA_PTNX\" LIKE '__01';");
            foreach (string nhom in new string[] { "NM", "NK", "XB", "XC", "XK", "XS", "GT", "GG" })
            {
                bool nhap = nhom == "NM" || nhom == "NK", ban = nhom == "XB";
                Exec("INSERT INTO \"DM_PTNX\" (\"MA_PTNX\",\"TEN_PTNX\",\"MA_NPTNX\",\"NHAP_XUAT\",\"CONGTHUC1\",\"TK_NO1\",\"TK_CO1\"," +
                    "\"CONGTHUC2\",\"TK_NO2\",\"TK_CO2\",\"CONGTHUC3\",\"TK_NO3\",\"TK_CO3\") VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12)",
                    nhom + "01", "Loại " + nhom, nhom, nhap ? "N" : "X",
                    nhap ? "TIEN_VON" : "GIA_VON", nhap ? "1561" : "632", nhap ? "331" : "1561",
                    nhap ? "TIEN_THUE" : ban ? "TIEN_BAN" : null, nhap ? "1331" : "131", nhap ? "331" : "5111",
                    nhap ? null : "TIEN_THUE", nhap ? null : "131", nhap ? null : "33311");
            }
        }

        /// <summary>Opens a form by name from the main window, as its menu does, and returns it.</summary>
        public static Form Mo(string tenForm)
        {
            frmCNCT_VTHH_Parent.OpenFormByName(tenForm, TestSession.Main);
            foreach (Form f in TestSession.Main.MdiChildren)
                if (f.Name == tenForm) return f;
            return null;
        }

        /// <summary>The control of that name on the form.</summary>
        public static T Tim<T>(Control frm, string ten) where T : Control
        {
            return (T)frm.Controls.Find(ten, true)[0];
        }

        /// <summary>The grid line of an item (lines read back from the database come in no set order).</summary>
        public static int Hang(DataGridView g, string maVtu)
        {
            return g.Rows.Cast<DataGridViewRow>().First(r => maVtu.Equals(r.Cells["MA_VTU"].Value)).Index;
        }

        /// <summary>When a visible form of that type shows (a modal dialog), acts on it as a user would.</summary>
        public static void KhiMo(string loai, Action<Form> lam)
        {
            Timer t = new Timer { Interval = 100 };
            t.Tick += delegate
            {
                Form f = null;
                foreach (Form x in Application.OpenForms)
                    if (x.GetType().Name == loai && x.Visible) f = x;
                if (f == null) return;
                t.Stop();
                lam(f);
                t.Dispose();
            };
            t.Start();
        }

        /// <summary>Clicks the button or the tool strip button of that name.</summary>
        public static void Nhan(Form frm, string ten)
        {
            Control[] ctl = frm.Controls.Find(ten, true);
            if (ctl.Length > 0 && ctl[0] is Button)
            {
                ((Button)ctl[0]).PerformClick();
                return;
            }
            foreach (ToolStrip ts in FindAll<ToolStrip>(frm))
                if (ts.Items.ContainsKey(ten))
                {
                    ts.Items[ten].PerformClick();
                    return;
                }
            throw new ArgumentException("No button " + ten);
        }

        private static System.Collections.Generic.IEnumerable<T> FindAll<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T) yield return (T)c;
                foreach (T t in FindAll<T>(c)) yield return t;
            }
        }

        /// <summary>How many ledger entries of the voucher with that number point at a line
        /// (HDNX_ID) that is not one of its own.</summary>
        public static long DinhKhoanLechDong(string soCtu)
        {
            return (long)Scalar("SELECT COUNT(*) FROM \"SLGOC\" s JOIN \"CTU_NXHH\" c ON s.\"CTNX_ID\" = c.\"PR_KEY\" WHERE c.\"SO_CTU\" = @p0 " +
                "AND NOT EXISTS (SELECT 1 FROM \"HDON_NX\" h WHERE h.\"PR_KEY\" = s.\"HDNX_ID\" AND h.\"FR_KEY\" = c.\"PR_KEY\")", soCtu);
        }

        /// <summary>Deletes every voucher with its lines and entries, the log, the period locks
        /// and the year's number counters.</summary>
        public static void XoaChungTu()
        {
            Exec("DELETE FROM \"SLGOC\"; DELETE FROM \"HDON_NX\"; DELETE FROM \"CTU_NXHH\"; DELETE FROM \"LOG_HT\";" +
                "DELETE FROM \"KHOASO\"; DELETE FROM \"DM_SOCTU\"; DELETE FROM \"TON_HHOA\"; DELETE FROM \"DMVT1\";");
        }
    }
}
