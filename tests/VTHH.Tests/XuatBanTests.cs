/*
 * Drives the sales issue form from the main window through each user job: add, search, edit, copy,
 * delete, cancel, line edits, lookups, print, cost pricing, period lock and save checks. It checks
 * the grid, the totals and the rows written to CTU_NXHH, HDON_NX, SLGOC and DM_SOCTU. Each test
 * opens through Mo, which resets the catalog and vouchers, sets two system variables and seeds two
 * VT01 receipts; each ends in Dong, which closes the form and undoes that state. Cells are typed
 * through the grid's editor or lookup box, so the form's own handlers compute the amounts.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IFS2008_Controls;
using Xunit;
using static VTHH.Tests.TestData;

namespace VTHH.Tests
{
    /// <summary>The sales issue form (VT3): each job through the form opened from the main window.</summary>
    public class XuatBanTests
    {
        /// <summary>The test catalog, with discounts posted on TIEN_CK; receipts of VT01 into K01 (10 at 100, 10 at 130).</summary>
        private static Form Mo(string ppTinh = "2", string apGiaKhiLuu = "False")
        {
            // Catalog touches TestSession.Main before its SQL, so the session is loaded first.
            // XoaChungTu then clears vouchers, entries, locks and counters, which is why every
            // test starts at number XB0000.
            TestData.Catalog();
            TestData.XoaChungTu();
            // Gives XB01 a fourth posting, the discount TIEN_CK debiting 5111 and crediting 131,
            // which is the source of the 5111/131 entries asserted below. It then sets the costing
            // method (PPTINHGV_VTHH) and APGIAPXTD from the arguments as @p0 and @p1.
            TestData.Exec("UPDATE \"DM_PTNX\" SET \"CONGTHUC4\" = 'TIEN_CK', \"TK_NO4\" = '5111', \"TK_CO4\" = '131' WHERE \"MA_PTNX\" = 'XB01';" +
                "UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = @p0 WHERE \"MA_BIEN\" = 'PPTINHGV_VTHH'; UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = @p1 WHERE \"MA_BIEN\" = 'APGIAPXTD'", ppTinh, apGiaKhiLuu);
            // Seeds two lots of VT01 in K01 on different days: 10 costing 1000 (unit 100) and 10
            // costing 1300 (unit 130), 20 on hand. ApGia derives its expected unit costs from
            // these: moving average 2300 / 20 = 115, first-in 100, last-in 130. Keys 1 and 2 are
            // taken here, so queries on FR_KEY = 3 expect the first voucher the form saves.
            NhapKho(1, "2026-01-05", 10, 1000);
            NhapKho(2, "2026-01-10", 10, 1300);
            return TestData.Mo("frmXuatBan");
        }

        private static void NhapKho(int key, string ngay, decimal soLuong, decimal tien)
        {
            // Inserts a receipt header of type VT1, numbered NK plus the key, with direction 'N'
            // and unit '1'; the date text is cast to timestamptz in SQL.
            TestData.Exec("INSERT INTO \"CTU_NXHH\" (\"PR_KEY\",\"MA_CTU\",\"SO_CTU\",\"NGAY_CTU\",\"NHAP_XUAT\",\"MA_KHO\",\"MA_DONVI\") " +
                "VALUES (@p0,'VT1',@p1,@p2::timestamptz,'N','K01','1')", key, "NK" + key, ngay);
            // @p0 fills both PR_KEY and FR_KEY, linking the line to the header of the same key;
            // the quantity goes into both SO_LUONG and SO_LUONG1.
            TestData.Exec("INSERT INTO \"HDON_NX\" (\"PR_KEY\",\"FR_KEY\",\"MA_VTU\",\"MA_DVT\",\"SO_LUONG\",\"SO_LUONG1\",\"TIEN_VON\") " +
                "VALUES (@p0,@p0,'VT01','CAI',@p1,@p1,@p2)", key, soLuong, tien);
        }

        private static void Dong(Form frm)
        {
            // Any question the form asks while closing is answered No. OK is put back afterwards
            // because alert.Answer is shared by every test.
            alert.Answer = DialogResult.No;
            if (frm != null) frm.Close();
            alert.Answer = DialogResult.OK;
            // Puts back the values Mo may have changed ('2' and 'False'), so later tests see the
            // default costing.
            TestData.Exec("UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = '2' WHERE \"MA_BIEN\" = 'PPTINHGV_VTHH'; UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = 'False' WHERE \"MA_BIEN\" = 'APGIAPXTD'");
            TestData.XoaChungTu();
        }


        private static IFS2008_DataGridView Luoi(Form frm) { return Tim<IFS2008_DataGridView>(frm, "dgrChiTiet"); }

        private static decimal O(Form frm, int row, string col) { return Luoi(frm).Rows[row].Cells[col].Value.ToDecimal(); }

        /// <summary>
        /// Reads the numeric value of a totals box such as txtTongCong through its inner
        /// TextBoxNumber.
        /// </summary>
        private static decimal Tong(Form frm, string ten) { return Tim<IFS2008_TextBoxNumberUnderline>(frm, ten).TextBoxNumber.Value.ToDecimal(); }

        private static object Sql(string sql, params object[] args) { return TestData.Scalar(sql, args); }

        /// <summary>Types into a cell as a user does: a number or text cell through its editor (so the
        /// form's CellBeginEdit/CellEndEdit run), a code cell through its lookup box.</summary>
        private static void Nhap(Form frm, int row, string col, string text)
        {
            IFS2008_DataGridView dgr = Luoi(frm);
            dgr.CurrentCell = dgr.Rows[row].Cells[col];
            // For a code cell, BeginEdit gives false or no editing control; only then does the
            // method fall through to the lookup box below.
            if (dgr.BeginEdit(true) && dgr.EditingControl != null)
            {
                dgr.EditingControl.Text = text;
                dgr.EndEdit();
                return;
            }
            // The first visible IFS2008_cbbListview hosted in the grid is taken as the current
            // cell's lookup box; First throws if none is showing.
            dgr.Controls.OfType<IFS2008_cbbListview>().First(c => c.Visible).Text = text;
        }

        /// <summary>Add, the header (warehouse K01, partner KH01, type XB01) and lines "item qty price tax discount%".</summary>
        private static void ThemPhieu(Form frm, params string[] dong)
        {
            TestData.Nhan(frm, "tbbtnAdd");
            Tim<Control>(frm, "cbbKho").Text = "K01";
            Tim<Control>(frm, "cbbDTPhapNhan").Text = "KH01";
            Tim<Control>(frm, "cbbPTNX").Text = "XB01";
            // Each line is split on single spaces: item, quantity, unit price DON_GIA1, then an
            // optional tax code ('-' for none) and a discount percent. For example, "VT02 3 500 -
            // 10" gives 3 × 500 = 1500 with no tax and a discount of 150.
            for (int i = 0; i < dong.Length; i++)
            {
                string[] v = dong[i].Split(' ');
                // Row i is filled right after its btnAdd, so the grid must be empty after tbbtnAdd
                // for each line to land at index i.
                TestData.Nhan(frm, "btnAdd");
                Nhap(frm, i, "MA_VTU", v[0]);
                Nhap(frm, i, "SO_LUONG", v[1]);
                Nhap(frm, i, "DON_GIA1", v[2]);
                if (v.Length > 3 && v[3] != "-") Nhap(frm, i, "MA_THUE", v[3]);
                if (v.Length > 4) Nhap(frm, i, "TYLE_CK", v[4]);
            }
        }

        private static void LapPhieu(Form frm, params string[] dong)
        {
            ThemPhieu(frm, dong);
            TestData.Nhan(frm, "tbbtnSave");
        }


        /// <summary>
        /// Makes current the first row whose cell text equals the code; First throws if there is
        /// none.
        /// </summary>
        private static void ChonDong(DataGridView dgr, string cot, string ma)
        {
            dgr.CurrentCell = dgr.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(r.Cells[cot].Value) == ma).Cells[cot];
        }

        /// <summary>
        /// Lists all ledger entries as 'debit/credit=amount', rounded to whole numbers and ordered
        /// by line key, then by accounts, so the string is the same for the same entries.
        /// </summary>
        private static string ButToan()
        {
            return Convert.ToString(Sql("SELECT string_agg(\"TK_NO\" || '/' || \"TK_CO\" || '=' || \"SO_TIEN\"::numeric(18,0), ' ' ORDER BY \"HDNX_ID\", \"TK_NO\", \"TK_CO\") FROM \"SLGOC\""));
        }

        [Fact]
        public void Mo_DanhSachRong_ChiDoc_SoCuoi()
        {
            Form frm = Mo();
            try
            {
                Assert.Equal("Phiếu xuất bán", frm.Text);
                Assert.Equal(0, Tim<DataGridView>(frm, "dgrLeft").Rows.Count);
                Assert.Equal(0, Luoi(frm).Rows.Count);
                Assert.True(Luoi(frm).ReadOnly);
                Assert.False(Tim<Control>(frm, "cbbKho").Enabled);
                Assert.True(Tim<TextBox>(frm, "txtSoPhieuXuat").ReadOnly);
                // DM_SOCTU was emptied in Mo, so the last number shows the zero counter of VT3.
                Assert.Equal("XB0000", Tim<Control>(frm, "txtLAST_CTU").Text);
                // Refresh, which applies cost prices, is hidden under costing method '2'; ApGia
                // checks that it shows for other methods.
                Assert.False(Tim<IFS2008_ToolStrip_Standard>(frm, "toolbar").tbbtnRefresh.Visible);
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void ThemMoi_HaiDong_Luu()
        {
            Form frm = Mo();
            try
            {
                // VT01: 2 × 1000 = 2000, with T10 tax of 200. VT02: 3 × 500 = 1500, less a 10 %
                // discount of 150, for a sale of 1350. Goods 3500, discount 150, total 3500 − 150
                // + 200 = 3550.
                ThemPhieu(frm, "VT01 2 1000 T10", "VT02 3 500 - 10");
                // The description is filled in once K01 is picked, using the warehouse name 'Kho
                // một'.
                Assert.Equal("Xuất bán - Kho một", Tim<Control>(frm, "txtDienGiai").Text);
                Assert.Equal("XB0001", Tim<Control>(frm, "txtSoPhieuXuat").Text);
                Assert.Equal(200m, O(frm, 0, "TIEN_THUE"));
                Assert.Equal(150m, O(frm, 1, "TIEN_CK"));
                Assert.Equal(1350m, O(frm, 1, "TIEN_BAN"));
                Assert.Equal(3500m, Tong(frm, "txtTongTienHang"));
                Assert.Equal(150m, Tong(frm, "txtTongChietKhau"));
                Assert.Equal(3550m, Tong(frm, "txtTongCong"));
                TestData.Nhan(frm, "tbbtnSave");

                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                // The header row carries type VT3 and direction X.
                Assert.Equal("K01|KH01|XB01|X", Sql("SELECT \"MA_KHO\"||'|'||\"MA_DTPN\"||'|'||\"MA_PTNX\"||'|'||\"NHAP_XUAT\" FROM \"CTU_NXHH\" WHERE \"SO_CTU\" = 'XB0001' AND \"MA_CTU\" = 'VT3'"));
                Assert.Equal("VT01 2 2000 200;VT02 3 1350 0", Sql("SELECT string_agg(\"MA_VTU\"||' '||\"SO_LUONG1\"::int||' '||\"TIEN_BAN\"::int||' '||\"TIEN_THUE\"::int, ';' ORDER BY \"MA_VTU\") FROM \"HDON_NX\" h JOIN \"CTU_NXHH\" c ON c.\"PR_KEY\" = h.\"FR_KEY\" WHERE c.\"MA_CTU\" = 'VT3'"));
                // There is one entry per posted amount: tax 131/33311, each line's sale 131/5111,
                // and the discount reversed as 5111/131. No 632/1561 cost entry is expected while
                // APGIAPXTD is 'False'; ApGia covers that case.
                Assert.Equal("131/33311=200 131/5111=2000 131/5111=1350 5111/131=150", ButToan());
                // THUE_XUAT carries T10's rate of 10.
                Assert.Equal(10m, Sql("SELECT MAX(\"THUE_XUAT\") FROM \"SLGOC\""));
                Assert.Equal("XB0001", Sql("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\" = 'VT3' AND \"NAM\" = 2026"));
                Assert.Equal("XB0001", Tim<Control>(frm, "txtLAST_CTU").Text);
                DataGridView left = Tim<DataGridView>(frm, "dgrLeft");
                Assert.Equal("XB0001", left.CurrentRow.Cells["SO_CTU"].Value);
                // Moving the current cell away and back to VT01 forces a row change, so the stock
                // labels refresh: 20 received − 2 issued = 18.
                Luoi(frm).CurrentCell = Luoi(frm).Rows[Hang(Luoi(frm), "VT02")].Cells["MA_VTU"];
                Luoi(frm).CurrentCell = Luoi(frm).Rows[Hang(Luoi(frm), "VT01")].Cells["MA_VTU"];
                Assert.Equal("VT01", Tim<Control>(frm, "lblMaHang").Text);
                Assert.Equal("18", Tim<Control>(frm, "lblTonSoLuong").Text);
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void TimKiem_LocCTU_ChonPhieu()
        {
            Form frm = Mo();
            Form loc = null;
            try
            {
                LapPhieu(frm, "VT01 1 1000");
                LapPhieu(frm, "VT01 2 1000");
                // After reopening, the list is empty; vouchers appear only after a search.
                frm.Close();
                frm = TestData.Mo("frmXuatBan");
                Assert.Equal(0, Tim<DataGridView>(frm, "dgrLeft").Rows.Count);
                TestData.Nhan(frm, "tbbtnSearch");
                // tbbtnSearch opens the filter form frmLocCTU as an MDI child and fills the list
                // with both vouchers.
                loc = TestSession.Main.MdiChildren.First(f => f.Name == "frmLocCTU");
                DataGridView left = Tim<DataGridView>(frm, "dgrLeft");
                Assert.Equal(new[] { "XB0001", "XB0002" }, left.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["SO_CTU"].Value).ToArray());
                // Filtering on the number fragment '0002' leaves one row.
                Tim<Control>(loc, "txtSoCTU").Text = "0002";
                TestData.Nhan(loc, "btnLoc");
                Assert.Equal(1, left.Rows.Count);
                // Selecting a list row loads that voucher's header and lines into the form.
                left.CurrentCell = left.Rows[0].Cells["SO_CTU"];
                Assert.Equal("XB0002", Tim<Control>(frm, "txtSoPhieuXuat").Text);
                Assert.Equal(2m, O(frm, 0, "SO_LUONG"));
            }
            finally { if (loc != null) loc.Close(); Dong(frm); }
        }

        [Fact]
        public void Sua_Luu_ButToanLapLai()
        {
            Form frm = Mo();
            try
            {
                LapPhieu(frm, "VT01 2 1000 T10", "VT02 3 500");
                TestData.Nhan(frm, "tbbtnEdit");
                // Changing VT01 from 2 to 4 gives goods of 4000 + 1500 = 5500, tax of 10 % of 4000
                // = 400, and a total of 5900.
                Nhap(frm, Hang(Luoi(frm), "VT01"), "SO_LUONG", "4");
                Assert.Equal(5900m, Tong(frm, "txtTongCong"));
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                Assert.Equal(4000m, Sql("SELECT \"TIEN_HANG\" FROM \"HDON_NX\" WHERE \"MA_VTU\" = 'VT01' AND \"FR_KEY\" = 3"));
                // Entries are rebuilt on save, not added to: three entries with the new amounts.
                Assert.Equal("131/33311=400 131/5111=4000 131/5111=1500", ButToan());
                // There is still one voucher, because editing saves in place.
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\" WHERE \"MA_CTU\" = 'VT3'"));
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void SaoChep_Luu_PhieuMoiSoTiepTheo()
        {
            Form frm = Mo();
            try
            {
                LapPhieu(frm, "VT01 2 1000 T10", "VT02 3 500");
                TestData.Nhan(frm, "tbbtnEdit");
                TestData.Nhan(frm, "tbbtnSave");
                // Copy gives the duplicate the next number before it is saved.
                TestData.Nhan(frm, "tbbtnCopy");
                Assert.Equal("XB0002", Tim<Control>(frm, "txtSoPhieuXuat").Text);
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal("XB0001:VT01,VT02 XB0002:VT01,VT02", Sql("SELECT string_agg(x, ' ' ORDER BY x) FROM (SELECT c.\"SO_CTU\"||':'||string_agg(h.\"MA_VTU\", ',' ORDER BY h.\"MA_VTU\") x " +
                    "FROM \"CTU_NXHH\" c JOIN \"HDON_NX\" h ON h.\"FR_KEY\" = c.\"PR_KEY\" WHERE c.\"MA_CTU\" = 'VT3' GROUP BY c.\"SO_CTU\") t"));
                // Six entries: three per voucher (VT01 tax, VT01 sale, VT02 sale).
                Assert.Equal(6L, Sql("SELECT COUNT(*) FROM \"SLGOC\""));
                // The copy's entries point at its own lines, not at the lines of XB0001.
                Assert.Equal(0L, TestData.DinhKhoanLechDong("XB0002"));
                Assert.Equal("XB0002", Sql("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\" = 'VT3'"));
                Assert.Equal(2, Tim<DataGridView>(frm, "dgrLeft").Rows.Count);
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void Xoa_HoiTruoc_LuiSoCuoi()
        {
            Form frm = Mo();
            try
            {
                LapPhieu(frm, "VT01 2 1000 T10", "VT02 3 500");
                // Answering Cancel at the confirmation must leave the voucher in place.
                alert.Answer = DialogResult.Cancel;
                TestData.Nhan(frm, "tbbtnDel");
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\" WHERE \"MA_CTU\" = 'VT3'"));
                alert.Answer = DialogResult.OK;
                TestData.Nhan(frm, "tbbtnDel");
                Assert.Equal("Bạn có muốn xóa chứng từ này không?", alert.LastMessage);
                Assert.Equal(0L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\" WHERE \"MA_CTU\" = 'VT3'"));
                // Only the two seeded receipt lines remain, so the voucher's lines were deleted
                // with it.
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"HDON_NX\""));
                Assert.Equal(0L, Sql("SELECT COUNT(*) FROM \"SLGOC\""));
                // Deleting the voucher that held the last number moves the counter back to XB0000.
                Assert.Equal("XB0000", Sql("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\" = 'VT3'"));
                Assert.Equal("XB0000", Tim<Control>(frm, "txtLAST_CTU").Text);
                Assert.Equal(0, Tim<DataGridView>(frm, "dgrLeft").Rows.Count);
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void KhoiPhuc_KhiThemHoacSua_KhongGhiGi()
        {
            Form frm = Mo();
            try
            {
                LapPhieu(frm, "VT01 2 1000 T10");
                TestData.Nhan(frm, "tbbtnEdit");
                Nhap(frm, 0, "SO_LUONG", "5");
                // Cancel during an edit restores the saved quantity of 2 and makes the grid
                // read-only again.
                TestData.Nhan(frm, "tbbtnCancel");
                Assert.Equal(2m, O(frm, 0, "SO_LUONG"));
                Assert.True(Luoi(frm).ReadOnly);
                // Cancel during an add returns to the saved XB0001 with its single line.
                ThemPhieu(frm, "VT02 3 500");
                TestData.Nhan(frm, "tbbtnCancel");
                Assert.Equal("XB0001", Tim<Control>(frm, "txtSoPhieuXuat").Text);
                Assert.Equal(1, Luoi(frm).Rows.Count);
                // The database still has one VT3 voucher, whose largest quantity is 2.
                Assert.Equal("1|2", Sql("SELECT COUNT(DISTINCT c.\"PR_KEY\")||'|'||MAX(h.\"SO_LUONG\")::int FROM \"CTU_NXHH\" c JOIN \"HDON_NX\" h ON h.\"FR_KEY\" = c.\"PR_KEY\" WHERE c.\"MA_CTU\" = 'VT3'"));
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void DongChiTiet_Them_XoaDongDaLuuKhiLuu()
        {
            Form frm = Mo();
            try
            {
                LapPhieu(frm, "VT01 2 1000 T10", "VT02 3 500");
                TestData.Nhan(frm, "tbbtnEdit");
                // btnAdd adds a third line and puts the cursor on its item code.
                TestData.Nhan(frm, "btnAdd");
                Assert.Equal(3, Luoi(frm).Rows.Count);
                Assert.Equal("MA_VTU", Luoi(frm).CurrentCell.OwningColumn.Name);
                Luoi(frm).CurrentCell = Luoi(frm).Rows[Hang(Luoi(frm), "VT02")].Cells["MA_VTU"];
                // Deleting a saved line removes it from the grid only; HDON_NX keeps both rows
                // until save.
                TestData.Nhan(frm, "btnDelete");
                Assert.Equal(2, Luoi(frm).Rows.Count);
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"HDON_NX\" WHERE \"FR_KEY\" = 3"));
                // What is left: VT01 at 2000 + tax 200 = 2200.
                Assert.Equal(2200m, Tong(frm, "txtTongCong"));
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                Assert.Equal("VT01", Sql("SELECT string_agg(\"MA_VTU\", ',') FROM \"HDON_NX\" WHERE \"FR_KEY\" = 3"));
                Assert.Equal("131/33311=200 131/5111=2000", ButToan());
                // After save, the grid and the database both hold the single VT01 line.
                Assert.Equal(1, Luoi(frm).Rows.Count);
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"HDON_NX\" WHERE \"FR_KEY\" = 3"));
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void TraCuu_F3_F9_SoCuoiCungNhapTay()
        {
            Form frm = Mo();
            try
            {
                TestData.Nhan(frm, "tbbtnAdd");
                IFS2008_cbbListview_Label kho = Tim<IFS2008_cbbListview_Label>(frm, "cbbKho");
                // KhiMo is armed before kpFunc because the lookup shows frmSearch2 as a dialog and
                // kpFunc returns only after it closes. The timer picks K02 and presses btnChon.
                KhiMo("frmSearch2", f => { ChonDong(Tim<DataGridView>(f, "dgrSearch"), "MA_KHO", "K02"); TestData.Nhan(f, "btnChon"); });
                kho.kpFunc(kho);
                Assert.Equal("K02", kho.Text);

                IFS2008_cbbListview_Label dtpn = Tim<IFS2008_cbbListview_Label>(frm, "cbbDTPhapNhan");
                // openForm leaves the catalog form frmDM_DTPN open without blocking, so it is
                // found in OpenForms and driven directly.
                dtpn.openForm(dtpn, dtpn.FormName);
                Form dm = Application.OpenForms.Cast<Form>().First(f => f.Name == "frmDM_DTPN");
                ChonDong(Tim<DataGridView>(dm, "dgrDanhMuc"), "MA_DTPN", "KH01");
                TestData.Nhan(dm, "btnChon");
                Assert.Equal("KH01", dtpn.Text);
                // The new voucher is cancelled before the counter form is opened.
                TestData.Nhan(frm, "tbbtnCancel");

                // This is armed before the double click, which opens the counter form as a dialog;
                // the handler sets VT3's last number to XB0007, saves and closes.
                KhiMo("frmCNCT_VTHH_SCTC", f =>
                {
                    DataGridView dgr = Tim<DataGridView>(f, "dgrDM_CTUKT");
                    ChonDong(dgr, "MA_CTU", "VT3");
                    dgr.CurrentRow.Cells["LAST_CTU"].Value = "XB0007";
                    TestData.Nhan(f, "btnSave");
                    f.Close();
                });
                Control last = Tim<Control>(frm, "txtLAST_CTU");
                // OnMouseDoubleClick is protected, so reflection raises the double click on
                // txtLAST_CTU as the mouse would.
                typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(last, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) });
                Assert.Equal("XB0007", last.Text);
                TestData.Nhan(frm, "tbbtnAdd");
                // The next number follows the edited counter: XB0007 + 1 = XB0008.
                Assert.Equal("XB0008", Tim<Control>(frm, "txtSoPhieuXuat").Text);
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void In_PhieuXuatKho_HopThoaiCoCacDong()
        {
            Form frm = Mo();
            frmInBS_XHH inPhieu = null;
            try
            {
                LapPhieu(frm, "VT01 2 1000 T10", "VT02 3 500");
                TestData.Nhan(frm, "tbbtnPrint");
                // Printing opens frmInBS_XHH without blocking, so it is found through
                // Application.OpenForms.
                inPhieu = Application.OpenForms.OfType<frmInBS_XHH>().First();
                Assert.Equal("KH01|K01|Xuất bán - Kho một", Tim<Control>(inPhieu, "txtMaDTPN").Text + "|" + Tim<Control>(inPhieu, "txtMaKho").Text + "|" + Tim<Control>(inPhieu, "txtLidoXuat").Text);
                Assert.EndsWith("PhieuXuatKho.rpt", inPhieu._dataRPT.FileNameRPT);
                // The report detail holds both lines; they are sorted first because their order is
                // not fixed.
                Assert.Equal(new object[] { "VT01", "VT02" }, inPhieu._dataRPT.DataTableDetail.Rows.Cast<System.Data.DataRow>().Select(r => r["MA_VTU"]).OrderBy(v => v).ToArray());
            }
            finally { if (inPhieu != null) inPhieu.Close(); Dong(frm); }
        }

        private static void ApGia(string ppTinh, string apGiaKhiLuu, decimal donGiaVon)
        {
            Form frm = Mo(ppTinh, apGiaKhiLuu);
            try
            {
                IFS2008_ToolStrip_Standard toolbar = Tim<IFS2008_ToolStrip_Standard>(frm, "toolbar");
                // Refresh is visible only when the costing method is not '2'.
                Assert.Equal(ppTinh != "2", toolbar.tbbtnRefresh.Visible);
                LapPhieu(frm, "VT01 5 2000 T10");
                // For methods other than '2', saving leaves the unit cost at 0 until tbbtnRefresh
                // applies prices.
                if (ppTinh != "2")
                {
                    Assert.Equal(0m, O(frm, 0, "DGIA_VON"));
                    TestData.Nhan(frm, "tbbtnRefresh");
                    Assert.Equal("Áp giá thành công.", alert.LastMessage);
                }
                // The expected unit cost per case: '2' with apply-on-save 'True' gives the moving
                // average 2300 / 20 = 115; '3' takes the first lot at 100; '4' takes the last lot
                // at 130. Five units fit within one lot of ten.
                Assert.Equal(donGiaVon, O(frm, 0, "DGIA_VON"));
                Assert.Equal(donGiaVon * 5, O(frm, 0, "GIA_VON"));
                Assert.Equal(donGiaVon * 5, Sql("SELECT \"GIA_VON\" FROM \"HDON_NX\" WHERE \"FR_KEY\" = 3"));
                // The cost entry 632/1561 is five times the unit cost, for example 5 × 115 = 575.
                Assert.Contains("632/1561=" + (donGiaVon * 5).ToString("0"), ButToan());
                // Clearing and then resetting the current cell forces a row change, so
                // lblTonSoLuong refreshes: 20 − 5 = 15.
                Luoi(frm).CurrentCell = null;
                Luoi(frm).CurrentCell = Luoi(frm).Rows[0].Cells["MA_VTU"];
                Assert.Equal("15", Tim<Control>(frm, "lblTonSoLuong").Text);
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void ApGia_KhiLuu_BinhQuanDiDong() { ApGia("2", "True", 115m); }

        [Fact]
        public void ApGia_NhapTruocXuatTruoc() { ApGia("3", "False", 100m); }

        [Fact]
        public void ApGia_NhapSauXuatTruoc() { ApGia("4", "False", 130m); }

        [Fact]
        public void SuaGiaVon_MoCotGiaVon()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm, "VT01 2 1000");
                Assert.True(Luoi(frm).Columns["DGIA_VON"].ReadOnly);
                Assert.True(Luoi(frm).Columns["GIA_VON"].ReadOnly);
                // Ticking chkSUAGIAVON unlocks the GIA_VON column.
                Tim<CheckBox>(frm, "chkSUAGIAVON").Checked = true;
                Assert.False(Luoi(frm).Columns["GIA_VON"].ReadOnly);
                // A unit cost of 120 on a quantity of 2 is recomputed as a GIA_VON of 240.
                Nhap(frm, 0, "DGIA_VON", "120");
                Assert.Equal(240m, O(frm, 0, "GIA_VON"));
                TestData.Nhan(frm, "tbbtnSave");
                // The header stores the SUAGIAVON flag alongside the line costs.
                Assert.Equal("true|120|240", Sql("SELECT c.\"SUAGIAVON\"||'|'||h.\"DGIA_VON\"::int||'|'||h.\"GIA_VON\"::int FROM \"CTU_NXHH\" c JOIN \"HDON_NX\" h ON h.\"FR_KEY\" = c.\"PR_KEY\" WHERE c.\"MA_CTU\" = 'VT3'"));
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void KhoaSo_TuChoiSuaXoaLuu()
        {
            Form frm = Mo();
            try
            {
                LapPhieu(frm, "VT01 2 1000");
                // Locks VT3 for unit '1' in the reporting year and the month the test runs in; the
                // voucher just saved is expected to fall in that month.
                TestData.Exec("INSERT INTO \"KHOASO\" VALUES (2026, @p0, 'VT3', '1')", DateTime.Now.Month);
                TestData.Nhan(frm, "tbbtnEdit");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép sửa đổi chứng từ.", alert.LastMessage);
                Assert.True(Luoi(frm).ReadOnly);
                TestData.Nhan(frm, "tbbtnDel");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép xóa chứng từ.", alert.LastMessage);
                // Saving a new voucher is refused too, so the count stays at one.
                LapPhieu(frm, "VT01 1 1000");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép lưu chứng từ.", alert.LastMessage);
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\" WHERE \"MA_CTU\" = 'VT3'"));
            }
            finally { Dong(frm); }
        }

        [Fact]
        public void Luu_TuChoiKhoMaSaiSoQuaLon_HoiSoTrung()
        {
            Form frm = Mo();
            try
            {
                LapPhieu(frm, "VT01 2 1000");
                ThemPhieu(frm, "VT01 1 1000");
                // The save checks are tripped one at a time: missing warehouse, unknown partner
                // code, oversized numbers, then a duplicate number; each fix uncovers the next
                // check.
                Tim<Control>(frm, "cbbKho").Text = "";
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Bạn hãy chọn kho.", alert.LastMessage);
                Tim<Control>(frm, "cbbKho").Text = "K01";
                Tim<Control>(frm, "cbbDTPhapNhan").Text = "KH99";
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Mã Đối tượng pháp nhân không đúng.", alert.LastMessage);
                Tim<Control>(frm, "cbbDTPhapNhan").Text = "KH01";
                Nhap(frm, 0, "SO_LUONG", "999999999");
                // 999999999 × 9999999999999 is far beyond what the save accepts.
                Nhap(frm, 0, "DON_GIA1", "9999999999999");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Số lượng hoặc đơn giá nhập quá lớn. Làm ơn nhập lại.", alert.LastMessage);
                Nhap(frm, 0, "SO_LUONG", "1");
                Nhap(frm, 0, "DON_GIA1", "1000");
                // Reusing XB0001 triggers the duplicate question: No saves nothing, while Yes
                // saves a second voucher with the same number.
                Tim<Control>(frm, "txtSoPhieuXuat").Text = "XB0001";
                alert.Answer = DialogResult.No;
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alert.LastMessage);
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\" WHERE \"MA_CTU\" = 'VT3'"));
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\" WHERE \"MA_CTU\" = 'VT3' AND \"SO_CTU\" = 'XB0001'"));
            }
            finally { Dong(frm); }
        }
    }
}
