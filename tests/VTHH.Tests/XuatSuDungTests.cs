using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IFS2008_Controls;
using Xunit;

namespace VTHH.Tests
{
    /// <summary>The jobs of the issue-for-use voucher form (VT6) through the form as the menu opens it.</summary>
    public class XuatSuDungTests
    {
        static readonly DateTime Ngay = new DateTime(2026, 3, 10);

        static T C<T>(Control f, string ten) where T : Control
        {
            return (T)f.Controls.Find(ten, true)[0];
        }

        static IFS2008_DataGridView Luoi(Form f) { return C<IFS2008_DataGridView>(f, "dgrChiTiet"); }

        /// <summary>Types a value into a cell: a lookup cell through its box, a number cell through its editor.</summary>
        static void Nhap(DataGridView g, int dong, string cot, object giaTri)
        {
            g.CurrentCell = g.Rows[dong].Cells[cot];
            IFS2008_cbbListview cbo = g.Controls.OfType<IFS2008_cbbListview>().FirstOrDefault(c => c.Visible);
            if (cbo != null) { cbo.Text = giaTri.ToString(); return; }
            g.BeginEdit(true);
            g.EditingControl.Text = giaTri.ToString();
            g.EndEdit();
        }

        /// <summary>Runs act on the first form named ten that opens (a modal dialog), once.</summary>
        static void KhiMo(string ten, Action<Form> act)
        {
            EventHandler h = null;
            h = delegate
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Name == ten && x.Visible);
                if (f == null) return;
                Application.Idle -= h;
                act(f);
            };
            Application.Idle += h;
        }

        static void Goi(Control c, string su, EventArgs e)
        {
            typeof(Control).GetMethod(su, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        /// <summary>A voucher written straight into the tables: header and lines (item, quantity, amount).</summary>
        static void Phieu(int key, string maCtu, string so, string nx, string kho, params object[] dong)
        {
            TestData.Exec("INSERT INTO \"CTU_NXHH\" (\"PR_KEY\",\"MA_CTU\",\"SO_CTU\",\"NGAY_CTU\",\"NGAY_VAOSO\",\"NHAP_XUAT\",\"MA_KHO\",\"MA_PTNX\",\"DIEN_GIAI\",\"USER_NAME\",\"MA_DONVI\") " +
                "VALUES (@p0,@p1,@p2,@p3,@p3,@p4,@p5,@p6,'Phiếu ' || @p2,'admin','1')", key, maCtu, so, Ngay, nx, kho, nx == "N" ? "NK01" : "XS01");
            for (int i = 0; i < dong.Length; i += 3)
                TestData.Exec("INSERT INTO \"HDON_NX\" (\"PR_KEY\",\"FR_KEY\",\"MA_VTU\",\"TEN_VTU\",\"MA_DVT\",\"MA_DVT1\",\"SO_LUONG\",\"SO_LUONG1\",\"TIEN_VON\",\"GIA_VON\",\"DGIA_VON\",\"TKNO_TVON\",\"TKCO_TVON\",\"MA_LOHANG\") " +
                    "VALUES (@p0,@p1,@p2,@p2,'CAI','CAI',@p3,@p3,@p4,@p5,@p6,@p7,@p8,'')", key * 10 + i / 3, key, dong[i], dong[i + 1], dong[i + 2],
                    nx == "N" ? 0m : (decimal)dong[i + 2], nx == "N" ? 0m : (decimal)dong[i + 2] / (decimal)dong[i + 1], nx == "N" ? "1561" : "632", nx == "N" ? "331" : "1561");
        }

        static Form Mo()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            return TestData.Mo("frmXuatSuDung");
        }

        static void Dong(Form f)
        {
            alert.Answer = DialogResult.OK;
            if (f != null && !f.IsDisposed) { alert.Answer = DialogResult.No; f.Close(); }
            alert.Answer = DialogResult.OK;
            TestData.XoaChungTu();
        }

        /// <summary>Add: header, two lines, Save.</summary>
        static void ThemPhieu(Form f, params object[] dong)
        {
            TestData.Nhan(f, "tbbtnAdd");
            C<IFS2008_cbbListview_Label>(f, "cbbKho").Text = "K01";
            C<IFS2008_cbbListview_Label>(f, "cbbPTNX").Text = "XS01";
            C<IFS2008_cbbListview_Label>(f, "cbbDTPhapNhan").Text = "KH01";
            C<IFS2008_DateTextBox>(f, "txtNgayNhapXuat").Date_DatabaseType = Ngay;
            C<IFS2008_DateTextBox>(f, "txtNgayHT").Date_DatabaseType = Ngay;
            C<CheckBox>(f, "chkSUAGIAVON").Checked = true;
            IFS2008_DataGridView g = Luoi(f);
            for (int i = 0; i < dong.Length; i += 3)
            {
                TestData.Nhan(f, "btnAdd");
                int r = g.Rows.Count - 1;
                Nhap(g, r, "MA_VTU", dong[i]);
                Nhap(g, r, "DGIA_VON", dong[i + 2]);
                Nhap(g, r, "SO_LUONG", dong[i + 1]);
            }
            TestData.Nhan(f, "tbbtnSave");
        }

        [Fact]
        public void Open_ShowsEmptyListReadOnlyFieldsAndLastNumber()
        {
            Form f = Mo();
            try
            {
                Assert.Equal(0, C<DataGridView>(f, "dgrLeft").Rows.Count);
                Assert.Equal(0, Luoi(f).Rows.Count);
                Assert.True(Luoi(f).ReadOnly);
                Assert.True(C<TextBox>(f, "txtSoPhieuXuat").ReadOnly);
                Assert.False(C<Control>(f, "cbbKho").Enabled);
                Assert.Equal("XS0000", C<TextBox>(f, "txtLAST_CTU").Text);
                Assert.Equal("Kho xuất", C<Label>(f, "lblKho").Text);
            }
            finally { Dong(f); }
        }

        [Fact]
        public void AddSave_WritesHeaderLinesCounterAndList()
        {
            Form f = Mo();
            try
            {
                TestData.Exec("INSERT INTO \"TON_HHOA\" VALUES (2026,'1','K01','VT01',50,5000)");
                ThemPhieu(f, "VT01", 3m, 100m, "VT02", 2m, 40m);
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal("XS0001", TestData.Scalar("SELECT \"SO_CTU\" FROM \"CTU_NXHH\" WHERE \"MA_CTU\"='VT6' AND \"NHAP_XUAT\"='X' AND \"MA_KHO\"='K01' AND \"MA_PTNX\"='XS01'"));
                Assert.Equal(2L, TestData.Scalar("SELECT COUNT(*) FROM \"HDON_NX\""));
                Assert.Equal(300m, TestData.Scalar("SELECT \"GIA_VON\" FROM \"HDON_NX\" WHERE \"MA_VTU\"='VT01' AND \"SO_LUONG\"=3 AND \"TKNO_TVON\"='632'"));
                Assert.Equal("XS0001", TestData.Scalar("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT6'"));
                Assert.Equal("XS0001", C<TextBox>(f, "txtLAST_CTU").Text);
                Assert.Equal(380m, C<IFS2008_TextBoxNumberUnderline>(f, "txtTongTienHang").TextBoxNumber.Value);
                Assert.Equal("47", C<Label>(f, "lblTonSoLuong").Text);
                DataGridView left = C<DataGridView>(f, "dgrLeft");
                Assert.Equal(1, left.Rows.Count);
                Assert.Equal("XS0001", left.Rows[0].Cells["SO_CTU"].Value);
            }
            finally { Dong(f); }
        }
    }
}
