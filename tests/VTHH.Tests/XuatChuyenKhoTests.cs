/*
 * Tests drive the warehouse-transfer form through its toolbar and grid as a user would, then check
 * the saved header, lines, ledger entries, stock and document number in the database. Each test
 * starts from TestData.Catalog and TestData.XoaChungTu, opens the form with Mo, and calls Dong in
 * finally. Mo changes shared system settings and seeds stock, and Dong puts the settings back to
 * '2' and 'False', so that order must hold. Helpers enter headers and lines, read stock for year
 * 2026, and answer pop-up forms from Application.Idle.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IFS.Data;
using IFS2008_Controls;
using IFS2008_DataAccess;
using Xunit;
using static VTHH.Tests.TestData;

namespace VTHH.Tests
{
    /// <summary>The transfer between warehouses (frmXuatChuyenKho, VT4): K01 issues, K02 receives.</summary>
    public class XuatChuyenKhoTests
    {
        /// <summary>
        /// Expected description for a K01-to-K02 transfer; it is built from the two warehouse
        /// names, so swapping the warehouses swaps the names, as TraCuu_F3_F9_SoCuoiCungDuocDeNghi
        /// checks.
        /// </summary>
        private const string DIEN_GIAI = "Xuất chuyển kho - Từ kho: Kho một đến kho: Kho hai";

        /// <summary>Opens the form under costing method ppTinh (5 specific prices: lines carry their
        /// cost and cost entries) with APGIAPXTD, with stock in K01: VT01 100 (10,000 each), VT02 50.
        /// The transfer type XC01 posts the cost TIEN_VON from stock to stock (1561/1561).</summary>
        private static Form Mo(string ppTinh = "5", string apGia = "False", bool ton = true)
        {
            // Runs on every Mo call, so a reopened form always sees XC01 posting TIEN_VON to debit
            // 1561, whatever an earlier test left.
            TestData.Exec("UPDATE \"DM_PTNX\" SET \"CONGTHUC1\" = 'TIEN_VON', \"TK_NO1\" = '1561' WHERE \"MA_PTNX\" = 'XC01'");
            // Both settings rows are written in one batch with @p0 and @p1 bound to ppTinh and
            // apGia; they persist in the shared database until Dong resets them.
            TestData.Exec("UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = @p0 WHERE \"MA_BIEN\" = 'PPTINHGV_VTHH';" +
                "UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = @p1 WHERE \"MA_BIEN\" = 'APGIAPXTD'", ppTinh, apGia);
            // Each stock row stores quantity and total value, so unit cost is value divided by
            // quantity: VT01 1,000,000 / 100 = 10,000 and VT02 1,000,000 / 50 = 20,000. Year 2026
            // matches what Ton reads.
            if (ton)
                TestData.Exec("INSERT INTO \"TON_HHOA\" VALUES (2026,'1','K01','VT01',100,1000000),(2026,'1','K01','VT02',50,1000000)");
            // The form is opened only after the settings are written;
            // ApGia_KhiLuuBinhQuan_VaNutApGiaNhapTruocXuatTruoc closes and reopens it to switch
            // method rather than changing the settings on an open form.
            return TestData.Mo("frmXuatChuyenKho");
        }

        /// <summary>
        /// Closes the form, restores the two settings to '2' and 'False', then calls
        /// TestData.XoaChungTu; it tolerates a null form so a failed Mo still gets its settings
        /// reset.
        /// </summary>
        private static void Dong(Form frm)
        {
            // Answer is No only around Close and is put back to OK afterwards, so the next test
            // starts with OK.
            alert.Answer = DialogResult.No;
            if (frm != null) frm.Close();
            alert.Answer = DialogResult.OK;
            TestData.Exec("UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = '2' WHERE \"MA_BIEN\" = 'PPTINHGV_VTHH';" +
                "UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = 'False' WHERE \"MA_BIEN\" = 'APGIAPXTD'");
            TestData.XoaChungTu();
        }


        private static IFS2008_DataGridView Luoi(Form frm) { return Tim<IFS2008_DataGridView>(frm, "dgrChiTiet"); }

        /// <summary>Enters a value in a cell as a user does: in its lookup box, or typed into the cell.</summary>
        private static void O(IFS2008_DataGridView g, int r, string cot, object v)
        {
            // The current cell is set first, since the lookup box and the editor looked for below
            // belong to whichever cell is current.
            g.CurrentCell = g.Rows[r].Cells[cot];
            // A visible lookup control hosted in the grid takes the text; when none is visible the
            // cell is typed into instead.
            Control cbo = g.Controls.OfType<IFS2008_cbbListview>().FirstOrDefault(c => c.Visible);
            if (cbo != null)
                cbo.Text = Convert.ToString(v);
            else
            {
                // BeginEdit(true) opens the cell's editor and EndEdit commits it, so the grid's
                // own edit and validation handlers run as they would for typing. The grid must be
                // editable: when no edit starts, EditingControl is null.
                g.BeginEdit(true);
                g.EditingControl.Text = Convert.ToString(v);
                g.EndEdit();
            }
        }

        /// <summary>Header K01 to K02 with movement type XC01, then the lines (item, quantity, unit cost or null).</summary>
        private static void NhapPhieu(Form frm, params object[] dong)
        {
            Tim<IFS2008_cbbListview_Label>(frm, "cbbKhoXuat").Text = "K01";
            Tim<IFS2008_cbbListview_Label>(frm, "cbbKhoNhap").Text = "K02";
            Tim<IFS2008_cbbListview_Label>(frm, "cbbPTNX").Text = "XC01";
            IFS2008_DataGridView g = Luoi(frm);
            // dong is read as flat triples, so its length must be a multiple of three or dong[i +
            // 1] or dong[i + 2] runs past the end.
            for (int i = 0; i < dong.Length; i += 3)
            {
                // Each line is added with btnAdd and then filled in the last grid row, so lines
                // are entered in argument order.
                TestData.Nhan(frm, "btnAdd");
                int r = g.Rows.Count - 1;
                O(g, r, "MA_VTU", dong[i]);
                O(g, r, "SO_LUONG", dong[i + 1]);
                // A null cost leaves DGIA_VON to the form, which is how the costing test lets the
                // saved unit cost be computed rather than typed.
                if (dong[i + 2] != null) O(g, r, "DGIA_VON", dong[i + 2]);
            }
        }

        /// <summary>Adds and saves a transfer of VT01 10 at 10,000 and VT02 5 at 20,000.</summary>
        private static void Them(Form frm)
        {
            TestData.Nhan(frm, "tbbtnAdd");
            // Worked totals: VT01 10 × 10,000 = 100,000 and VT02 5 × 20,000 = 100,000, so the
            // transfer's cost is 200,000.
            NhapPhieu(frm, "VT01", "10", "10000", "VT02", "5", "20000");
            TestData.Nhan(frm, "tbbtnSave");
        }

        private static object Sql(string sql, params object[] args) { return TestData.Scalar(sql, args); }

        private static decimal Ton(string kho, string vtu)
        {
            // Reads the quantity on hand through the application's own data layer, with the form's
            // connection string, for year 2026.
            return new GetDataIFS(new CGetData(frmParent.m_strCon), new CUpdateData(frmParent.m_strCon)).GetTON_HHOA_SoLuong(vtu, kho, 2026);
        }

        /// <summary>Runs lam on the form of that type as soon as it shows (a modal dialog included).</summary>
        private static void KhiHien(string loai, Action<Form> lam)
        {
            // The handler is declared first and assigned after, so the delegate can refer to
            // itself and unsubscribe.
            EventHandler h = null;
            h = delegate
            {
                // Matches on the type name and on Visible, so a form that exists but is not yet
                // shown is skipped until a later idle pass.
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == loai && x.Visible);
                if (f == null) return;
                // It unsubscribes before calling lam, so lam runs once even if lam itself pumps
                // messages and raises more idle events. If the form never shows, the handler stays
                // attached and keeps checking.
                Application.Idle -= h;
                lam(f);
            };
            // It must be attached before the action that opens the form: a modal dialog blocks
            // that action's caller, and only idle events raised inside the dialog's loop can reach
            // it.
            Application.Idle += h;
        }

        private static void Goi(Control c, string ham, EventArgs e)
        {
            // Calls a protected On... method of Control by name. MethodInfo.Invoke dispatches
            // virtually, so an override in the custom control runs too. An unknown name makes
            // GetMethod return null and the call throw.
            typeof(Control).GetMethod(ham, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        [Fact]
        public void Mo_DanhSachRong_ChiDoc_SoCuoi()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            Form frm = Mo();
            try
            {
                // After XoaChungTu the list is empty and the last number reads XC0000. Header
                // fields and the grid stay read-only until Add or Edit.
                Assert.Equal(0, Tim<DataGridView>(frm, "dgrLeft").Rows.Count);
                Assert.Equal("XC0000", Tim<TextBox>(frm, "txtLAST_CTU").Text);
                Assert.True(Tim<TextBox>(frm, "txtSoPhieuXuat").ReadOnly);
                Assert.False(Tim<Control>(frm, "cbbKhoXuat").Enabled);
                Assert.False(Tim<Control>(frm, "cbbKhoNhap").Enabled);
                Assert.True(Luoi(frm).ReadOnly);
                Assert.Equal("admin", Tim<TextBox>(frm, "txtUSERS__USER_NAME").Text);
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void Them_Luu_ChuyenTonTuKhoXuatSangKhoNhap()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            Form frm = Mo();
            try
            {
                TestData.Nhan(frm, "tbbtnAdd");
                // The proposed number is the last number plus one: XC0000 becomes XC0001.
                Assert.Equal("XC0001", Tim<TextBox>(frm, "txtSoPhieuXuat").Text);
                NhapPhieu(frm, "VT01", "10", "10000", "VT02", "5", "20000");
                Assert.Equal(DIEN_GIAI, Tim<TextBox>(frm, "txtDienGiai").Text);
                // 200,000 = 10 × 10,000 + 5 × 20,000, summed from the two lines before saving.
                Assert.Equal(200000m, Tim<IFS2008_TextBoxNumberUnderline>(frm, "txtCongGiaVon").TextBoxNumber.Value);
                TestData.Nhan(frm, "tbbtnSave");

                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal("VT4|XC0001|K01|K02|X|" + DIEN_GIAI, Sql("SELECT \"MA_CTU\"||'|'||\"SO_CTU\"||'|'||\"MA_KHO\"||'|'||\"MA_KHO2\"||'|'||\"NHAP_XUAT\"||'|'||\"DIEN_GIAI\" FROM \"CTU_NXHH\""));
                Assert.Equal("VT01:10.0000:100000.00,VT02:5.0000:100000.00", Sql("SELECT string_agg(\"MA_VTU\"||':'||\"SO_LUONG1\"||':'||\"GIA_VON\", ',' ORDER BY \"MA_VTU\") FROM \"HDON_NX\""));
                // One debit/credit pair per line, each carrying that line's cost of 100,000.
                Assert.Equal("1561/1561:100000.00,1561/1561:100000.00", Sql("SELECT string_agg(\"TK_NO\"||'/'||\"TK_CO\"||':'||\"SO_TIEN\", ',') FROM \"SLGOC\""));
                // Saving advances the stored last number for VT4, and the form's last-number box
                // follows it.
                Assert.Equal("XC0001", Sql("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\" = 'VT4'"));
                Assert.Equal("XC0001", Tim<TextBox>(frm, "txtLAST_CTU").Text);
                DataGridView left = Tim<DataGridView>(frm, "dgrLeft");
                Assert.Equal(1, left.Rows.Count);
                Assert.Equal("XC0001", left.Rows[0].Cells["SO_CTU"].Value);

                // the stock falls in K01 and rises in K02 by the same quantity; the label shows K01's
                Assert.Equal(90m, Ton("K01", "VT01"));
                Assert.Equal(10m, Ton("K02", "VT01"));
                Assert.Equal(45m, Ton("K01", "VT02"));
                Assert.Equal(5m, Ton("K02", "VT02"));
                IFS2008_DataGridView g = Luoi(frm);
                // The current row moves away and back, since setting CurrentCell to the cell
                // already current raises no change, and the labels are refreshed on row change.
                g.CurrentCell = g.Rows[Hang(g, "VT02")].Cells["MA_VTU"];
                g.CurrentCell = g.Rows[Hang(g, "VT01")].Cells["MA_VTU"];
                Assert.Equal("VT01", Tim<Label>(frm, "lblMaHang").Text);
                Assert.Equal("90", Tim<Label>(frm, "lblTonSoLuong").Text);
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void TimKiem_LietKePhieuChuyenKho_ChonMotPhieu()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            Form frm = Mo(), loc = null;
            try
            {
                Them(frm);
                // XC0007 runs the other way, from K02 to K01, with one line. XK0001 has document
                // type VT5, so the list must leave it out.
                TestData.Exec("INSERT INTO \"CTU_NXHH\" (\"PR_KEY\",\"MA_CTU\",\"SO_CTU\",\"NGAY_CTU\",\"NHAP_XUAT\",\"MA_KHO\",\"MA_KHO2\",\"USER_NAME\",\"MA_DONVI\") VALUES " +
                    "(50,'VT4','XC0007','2026-02-01','X','K02','K01','admin','1'),(51,'VT5','XK0001','2026-02-02','X','K01',NULL,'admin','1');" +
                    "INSERT INTO \"HDON_NX\" (\"PR_KEY\",\"FR_KEY\",\"MA_VTU\",\"SO_LUONG\",\"SO_LUONG1\") VALUES (50,50,'VT02',3,3),(51,51,'VT01',1,1)");
                TestData.Nhan(frm, "tbbtnSearch");
                loc = frm.MdiParent.MdiChildren.First(f => f.Name == "frmLocCTU");
                DataGridView left = Tim<DataGridView>(frm, "dgrLeft");
                // Only VT4 documents appear, and the row shown first is loaded into the header:
                // XC0007 with K02 as the issuing warehouse and its single line.
                Assert.Equal(new object[] { "XC0007", "XC0001" }, left.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["SO_CTU"].Value).ToArray());
                Assert.Equal(new[] { "SO_CTU", "NGAY_CTU", "TONG_TIEN" }, left.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name).ToArray());
                Assert.Equal("XC0007", Tim<TextBox>(frm, "txtSoPhieuXuat").Text);
                Assert.Equal("K02", Tim<Control>(frm, "cbbKhoXuat").Text);
                Assert.Equal(1, Luoi(frm).Rows.Count);

                // Picking the second row reloads the header and grid from XC0001: receiving K02
                // and two lines.
                left.CurrentCell = left.Rows[1].Cells["SO_CTU"];
                Assert.Equal("XC0001", Tim<TextBox>(frm, "txtSoPhieuXuat").Text);
                Assert.Equal("K02", Tim<Control>(frm, "cbbKhoNhap").Text);
                Assert.Equal(2, Luoi(frm).Rows.Count);

                // Filtering on the number fragment "0007" leaves one row, which is loaded at once.
                Tim<TextBox>(loc, "txtSoCTU").Text = "0007";
                TestData.Nhan(loc, "btnLoc");
                Assert.Equal(1, left.Rows.Count);
                Assert.Equal("XC0007", Tim<TextBox>(frm, "txtSoPhieuXuat").Text);
            }
            finally
            {
                // The filter form is a separate MDI child, so it is closed apart from the transfer
                // form.
                if (loc != null) loc.Close();
                Dong(frm);
            }
        }

        [Fact]
        public void Sua_Luu_CapNhatDongVaButToan()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            Form frm = Mo();
            try
            {
                Them(frm);
                TestData.Nhan(frm, "tbbtnEdit");
                // Raising VT01 from 10 to 20 gives 20 × 10,000 + 100,000 = 300,000 before saving.
                O(Luoi(frm), Hang(Luoi(frm), "VT01"), "SO_LUONG", "20");
                Assert.Equal(300000m, Tim<IFS2008_TextBoxNumberUnderline>(frm, "txtCongGiaVon").TextBoxNumber.Value);
                TestData.Nhan(frm, "tbbtnSave");

                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                // Saving an edit updates the existing header rather than adding one, and rewrites
                // each line's cost and ledger amount.
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                Assert.Equal("VT01:20.0000:200000.00,VT02:5.0000:100000.00", Sql("SELECT string_agg(\"MA_VTU\"||':'||\"SO_LUONG1\"||':'||\"GIA_VON\", ',' ORDER BY \"MA_VTU\") FROM \"HDON_NX\""));
                Assert.Equal("VT01:200000.00,VT02:100000.00", Sql("SELECT string_agg(\"MA_VTU\"||':'||\"SO_TIEN\", ',' ORDER BY \"MA_VTU\") FROM \"SLGOC\""));
                // Stock is recomputed from the new quantity: K01 100 − 20 = 80 and K02 20.
                Assert.Equal(80m, Ton("K01", "VT01"));
                Assert.Equal(20m, Ton("K02", "VT01"));
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void SaoChep_Luu_PhieuThuHaiSoKeTiep()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            Form frm = Mo();
            try
            {
                Them(frm);
                // An Edit and Save with no change comes before Copy, so Copy starts from the saved
                // document.
                TestData.Nhan(frm, "tbbtnEdit");
                TestData.Nhan(frm, "tbbtnSave");
                TestData.Nhan(frm, "tbbtnCopy");
                // The copy takes the next number after XC0001 rather than the source's number.
                Assert.Equal("XC0002", Tim<TextBox>(frm, "txtSoPhieuXuat").Text);
                TestData.Nhan(frm, "tbbtnSave");

                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal("XC0001:VT01 10.0000 VT02 5.0000,XC0002:VT01 10.0000 VT02 5.0000", Sql("SELECT string_agg(x, ',' ORDER BY x) FROM (SELECT c.\"SO_CTU\"||':'||string_agg(h.\"MA_VTU\"||' '||h.\"SO_LUONG1\", ' ' ORDER BY h.\"MA_VTU\") x " +
                    "FROM \"CTU_NXHH\" c JOIN \"HDON_NX\" h ON h.\"FR_KEY\" = c.\"PR_KEY\" GROUP BY c.\"SO_CTU\") t"));
                // Two saved transfers of two lines each give 4 ledger rows.
                Assert.Equal(4L, Sql("SELECT COUNT(*) FROM \"SLGOC\""));
                Assert.Equal(0L, TestData.DinhKhoanLechDong("XC0002"));
                Assert.Equal("XC0002", Sql("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\" = 'VT4'"));
                Assert.Equal(2, Tim<DataGridView>(frm, "dgrLeft").Rows.Count);
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void Xoa_XoaPhieuVaLuiSoCuoi()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            Form frm = Mo();
            try
            {
                Them(frm);
                // Yes answers the delete confirmation; with any other answer nothing would be
                // deleted.
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(frm, "tbbtnDel");

                // Header, lines and ledger rows are all gone, summed in one query so that any
                // leftover fails the test.
                Assert.Equal(0L, Sql("SELECT (SELECT COUNT(*) FROM \"CTU_NXHH\") + (SELECT COUNT(*) FROM \"HDON_NX\") + (SELECT COUNT(*) FROM \"SLGOC\")"));
                // Deleting the latest document moves the stored last number back from XC0001 to
                // XC0000.
                Assert.Equal("XC0000", Sql("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\" = 'VT4'"));
                Assert.Equal("XC0000", Tim<TextBox>(frm, "txtLAST_CTU").Text);
                Assert.Equal("Delete", Sql("SELECT \"SU_KIEN\" FROM \"LOG_HT\" ORDER BY \"PR_KEY\" DESC LIMIT 1"));
                Assert.Equal(0, Tim<DataGridView>(frm, "dgrLeft").Rows.Count);
                // K01's VT01 stock returns to the seeded 100 once the transfer of 10 is removed.
                Assert.Equal(100m, Ton("K01", "VT01"));
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void KhoiPhuc_KhiSuaVaKhiThem_HienLaiPhieuDaLuu()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            Form frm = Mo();
            try
            {
                Them(frm);
                TestData.Nhan(frm, "tbbtnEdit");
                O(Luoi(frm), Hang(Luoi(frm), "VT01"), "SO_LUONG", "20");
                // Cancel during edit reloads the saved document, so the typed 20 goes back to 10
                // and the grid locks again.
                TestData.Nhan(frm, "tbbtnCancel");
                Assert.Equal(10m, Luoi(frm).Rows[Hang(Luoi(frm), "VT01")].Cells["SO_LUONG"].Value);
                Assert.True(Luoi(frm).ReadOnly);

                // Cancel during add, after changing the issuing warehouse, shows the last saved
                // document again: XC0001, K01 and two lines.
                TestData.Nhan(frm, "tbbtnAdd");
                Tim<Control>(frm, "cbbKhoXuat").Text = "K02";
                TestData.Nhan(frm, "tbbtnCancel");
                Assert.Equal("XC0001", Tim<TextBox>(frm, "txtSoPhieuXuat").Text);
                Assert.Equal("K01", Tim<Control>(frm, "cbbKhoXuat").Text);
                Assert.Equal(2, Luoi(frm).Rows.Count);
                // The database still holds one document whose largest line quantity is 10, so
                // neither cancelled change was written.
                Assert.Equal("1|10.0000", Sql("SELECT COUNT(DISTINCT c.\"PR_KEY\")||'|'||MAX(h.\"SO_LUONG1\") FROM \"CTU_NXHH\" c JOIN \"HDON_NX\" h ON h.\"FR_KEY\" = c.\"PR_KEY\""));
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void ThemDong_XoaDong_DongDaLuuXoaKhiLuu()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            Form frm = Mo();
            try
            {
                Them(frm);
                IFS2008_DataGridView g = Luoi(frm);
                TestData.Nhan(frm, "tbbtnEdit");
                TestData.Nhan(frm, "btnAdd");
                Assert.Equal(3, g.Rows.Count);
                // A row added during edit becomes the current row, index 2 after the two saved
                // lines.
                Assert.Equal(2, g.CurrentCell.RowIndex);
                // Deleting the new unsaved row changes only the grid; the database still has 2
                // lines.
                TestData.Nhan(frm, "btnDelete");
                Assert.Equal(2, g.Rows.Count);
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"HDON_NX\""));

                g.CurrentCell = g.Rows[Hang(g, "VT02")].Cells["MA_VTU"];
                // Deleting a saved line also leaves the database alone until Save; the count stays
                // 2 here and drops at save.
                TestData.Nhan(frm, "btnDelete");
                Assert.Equal(1, g.Rows.Count);
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"HDON_NX\""));
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                Assert.Equal("VT01", Sql("SELECT string_agg(\"MA_VTU\", ',') FROM \"HDON_NX\""));
                Assert.Equal("VT01", Sql("SELECT string_agg(\"MA_VTU\", ',') FROM \"SLGOC\""));
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void TraCuu_F3_F9_SoCuoiCungDuocDeNghi()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            Form frm = Mo();
            try
            {
                // Registered before the double-click, since the last-number form opens from it and
                // may be modal.
                KhiHien("frmCNCT_VTHH_SCTC", f =>
                {
                    DataGridView d = Tim<DataGridView>(f, "dgrDM_CTUKT");
                    // Setting VT4's last number to XC0009 and saving makes the next proposed
                    // number XC0010.
                    d.Rows.Cast<DataGridViewRow>().First(r => "VT4".Equals(r.Cells["MA_CTU"].Value)).Cells["LAST_CTU"].Value = "XC0009";
                    TestData.Nhan(f, "btnSave");
                    f.Close();
                });
                Goi(Tim<TextBox>(frm, "txtLAST_CTU"), "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
                Assert.Equal("XC0009", Tim<TextBox>(frm, "txtLAST_CTU").Text);
                TestData.Nhan(frm, "tbbtnAdd");
                Assert.Equal("XC0010", Tim<TextBox>(frm, "txtSoPhieuXuat").Text);

                IFS2008_cbbListview_Label khoXuat = Tim<IFS2008_cbbListview_Label>(frm, "cbbKhoXuat");
                // F3 opens a search list; the handler picks K02 there and confirms.
                KhiHien("frmSearch2", f =>
                {
                    DataGridView d = Tim<DataGridView>(f, "dgrSearch");
                    d.CurrentCell = d.Rows.Cast<DataGridViewRow>().First(r => "K02".Equals(r.Cells["MA_KHO"].Value)).Cells["MA_KHO"];
                    TestData.Nhan(f, "btnChon");
                });
                Goi(khoXuat, "OnKeyDown", new KeyEventArgs(Keys.F3));
                Assert.Equal("K02", khoXuat.Text);

                IFS2008_cbbListview_Label khoNhap = Tim<IFS2008_cbbListview_Label>(frm, "cbbKhoNhap");
                // F9 opens the warehouse list as an MDI child that is found after the call
                // returns, so no idle handler is needed.
                Goi(khoNhap, "OnKeyDown", new KeyEventArgs(Keys.F9));
                Form dm = frm.MdiParent.MdiChildren.First(f => f.Name == "frmDM_KHO");
                DataGridView dgr = Tim<DataGridView>(dm, "dgrDanhMuc");
                dgr.CurrentCell = dgr.Rows.Cast<DataGridViewRow>().First(r => "K01".Equals(r.Cells["MA_KHO"].Value)).Cells["MA_KHO"];
                TestData.Nhan(dm, "btnChon");
                Assert.Equal("K01", khoNhap.Text);
                // The description follows the chosen warehouses, now from K02's name to K01's.
                Assert.Equal("Xuất chuyển kho - Từ kho: Kho hai đến kho: Kho một", Tim<TextBox>(frm, "txtDienGiai").Text);
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void In_PhieuXuatKho_XemCacDong()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            Form frm = Mo();
            try
            {
                Them(frm);
                TestData.Nhan(frm, "tbbtnPrint");
                // Print opens a print-options MDI child whose report settings are read below.
                Form inBS = frm.MdiParent.MdiChildren.First(f => f is frmInBS_XHH);
                string[] dong = null;
                // Attached before btnPrivew is pressed. dong stays null unless the preview
                // appeared and lam ran before the press returned. The preview is closed in finally
                // even if reading the grid throws.
                KhiHien("frmPrintPreviewVTHH", f =>
                {
                    try
                    {
                        DataGridView d = Tim<DataGridView>(f, "dgrData");
                        // Blank item codes are dropped and the rest sorted, so empty rows and row
                        // order do not affect the comparison.
                        dong = d.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells["MA_VTU"].Value)).Where(v => v != "").OrderBy(v => v).ToArray();
                    }
                    finally { f.Close(); }
                });
                IFS.Data.Report.DataRPTIFS rpt = ((frmInBS_XHH)inBS)._dataRPT;
                Assert.Equal("\\RPT\\VTHH\\PhieuXuatKho.rpt", rpt.FileNameRPT);
                // the preview reads StartupPath + FileNameRPT, the test host's folder here: climb from it to this build's RPT
                rpt.FileNameRPT = "\\" + string.Concat(Enumerable.Repeat("..\\", Application.StartupPath.Count(ch => ch == '/')))
                    + AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + rpt.FileNameRPT;
                // The rewritten path gets one "..\" per '/' in StartupPath, climbing to the root
                // before BaseDirectory: a StartupPath of "/a/b" gives "\..\..\" and so reaches the
                // root from "/a/b".
                TestData.Nhan(inBS, "btnPrivew");
                Assert.Equal(new[] { "VT01", "VT02" }, dong);
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void ApGia_KhiLuuBinhQuan_VaNutApGiaNhapTruocXuatTruoc()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            // Two receipts into K01 of VT01: 10 worth 100,000, then 10 worth 120,000. Keys 1 and 2
            // let the checks below select the transfer's line with FR_KEY > 2.
            TestData.Exec("INSERT INTO \"CTU_NXHH\" (\"PR_KEY\",\"MA_CTU\",\"SO_CTU\",\"NGAY_CTU\",\"NHAP_XUAT\",\"MA_KHO\",\"MA_DONVI\") VALUES " +
                "(1,'VT1','NK0001','2026-01-05','N','K01','1'),(2,'VT1','NK0002','2026-01-10','N','K01','1');" +
                "INSERT INTO \"HDON_NX\" (\"PR_KEY\",\"FR_KEY\",\"MA_VTU\",\"SO_LUONG\",\"SO_LUONG1\",\"TIEN_VON\") VALUES (1,1,'VT01',10,10,100000),(2,2,'VT01',10,10,120000)");
            // No stock rows are seeded here; the cost comes from the two receipts, with price
            // application on save turned on.
            Form frm = Mo("2", "True", false);
            try
            {
                TestData.Nhan(frm, "tbbtnAdd");
                NhapPhieu(frm, "VT01", "15", null);
                TestData.Nhan(frm, "tbbtnSave");
                // Averaged cost: (100,000 + 120,000) / 20 = 11,000 each, and 15 × 11,000 =
                // 165,000.
                Assert.Equal("11000.0000|165000.00", Sql("SELECT \"DGIA_VON\"||'|'||\"GIA_VON\" FROM \"HDON_NX\" WHERE \"FR_KEY\" > 2"));
                Assert.Equal(165000m, Luoi(frm).Rows[0].Cells["GIA_VON"].Value);

                // The form is closed without Dong, so the saved transfer survives and the reopened
                // form can find it.
                frm.Close();
                frm = Mo("3", "False", false);
                Assert.True(Tim<ToolStrip>(frm, "toolbar").Items["tbbtnRefresh"].Visible);
                // The search loads the saved transfer before the price button re-prices it.
                TestData.Nhan(frm, "tbbtnSearch");
                TestData.Nhan(frm, "tbbtnRefresh");
                Assert.Equal("Áp giá thành công.", alert.LastMessage);
                // Receipts taken in order: 10 × 10,000 + 5 × 12,000 = 160,000, and 160,000 / 15 =
                // 10,666.6667.
                Assert.Equal("10666.6667|160000.00", Sql("SELECT \"DGIA_VON\"||'|'||\"GIA_VON\" FROM \"HDON_NX\" WHERE \"FR_KEY\" > 2"));
                Assert.Equal(160000m, Luoi(frm).Rows[0].Cells["GIA_VON"].Value);
            }
            finally
            {
                // frm was replaced by the reopened form, so the filter form is looked up from the
                // main window rather than from a closed form's parent.
                Form loc = TestSession.Main.MdiChildren.FirstOrDefault(f => f.Name == "frmLocCTU");
                if (loc != null) loc.Close();
                Dong(frm);
            }
        }

        [Fact]
        public void KhoaSo_TuChoiSuaXoaLuu()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            Form frm = Mo();
            try
            {
                Them(frm);
                // Closes VT4 for 2026 and the current month, after the first document has been
                // saved.
                TestData.Exec("INSERT INTO \"KHOASO\" VALUES (2026, @p0, 'VT4', '1')", DateTime.Now.Month);
                TestData.Nhan(frm, "tbbtnEdit");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép sửa đổi chứng từ.", alert.LastMessage);
                // The refused edit leaves the header read-only.
                Assert.True(Tim<TextBox>(frm, "txtSoPhieuXuat").ReadOnly);
                alert.Answer = DialogResult.Yes;
                // Delete is refused even with the confirmation answered Yes.
                TestData.Nhan(frm, "tbbtnDel");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép xóa chứng từ.", alert.LastMessage);
                TestData.Nhan(frm, "tbbtnAdd");
                NhapPhieu(frm, "VT01", "1", "10000");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép lưu chứng từ.", alert.LastMessage);
                // A new document in the closed period is refused at save, so only the first
                // document remains.
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void Kho_ThieuSaiTrungVaVuotTon_BiTuChoi()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            Form frm = Mo();
            try
            {
                TestData.Nhan(frm, "tbbtnAdd");
                NhapPhieu(frm, "VT01", "10", "10000");
                Control khoXuat = Tim<Control>(frm, "cbbKhoXuat"), khoNhap = Tim<Control>(frm, "cbbKhoNhap");
                // An empty warehouse and the unknown K99 both give the issuing-warehouse message.
                khoXuat.Text = "";
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Bạn hãy chọn kho xuất.", alert.LastMessage);
                khoXuat.Text = "K99";
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Bạn hãy chọn kho xuất.", alert.LastMessage);
                khoXuat.Text = "K01";
                khoNhap.Text = "K99";
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Bạn hãy chọn kho nhập.", alert.LastMessage);
                khoNhap.Text = "K01";
                TestData.Nhan(frm, "tbbtnSave");
                // A warehouse cannot transfer to itself.
                Assert.Equal("Kho xuất và kho nhập phải khác nhau.", alert.LastMessage);
                khoNhap.Text = "K02";
                // LastMessage is cleared so the assertion below proves the message came from
                // entering the quantity, not from an earlier save.
                alert.LastMessage = null;
                // 101 is one more than the 100 seeded in K01, so the quantity check fires as the
                // cell is committed.
                O(Luoi(frm), 0, "SO_LUONG", "101");
                Assert.Equal("Số lượng phải nhỏ hơn hoặc bằng Số lượng tồn.", alert.LastMessage);
                Assert.Equal(0L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void SoTrung_HoiTruocKhiLuu()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            Form frm = Mo();
            try
            {
                Them(frm);
                TestData.Nhan(frm, "tbbtnAdd");
                Tim<TextBox>(frm, "txtSoPhieuXuat").Text = "XC0001";
                NhapPhieu(frm, "VT01", "5", "10000");
                // No declines the duplicate-number prompt, so nothing is saved; Yes on the next
                // press saves a second XC0001.
                alert.Answer = DialogResult.No;
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alert.LastMessage);
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\" WHERE \"SO_CTU\" = 'XC0001'"));
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void SoQuaLon_BaoSoQuaLon_KhongLuu()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            Form frm = Mo();
            try
            {
                // Stock is raised so 100,000 passes the stock check and only the size check can
                // reject the save.
                TestData.Exec("UPDATE \"TON_HHOA\" SET \"SO_LUONG\" = 100000 WHERE \"MA_VTU\" = 'VT01'");
                TestData.Nhan(frm, "tbbtnAdd");
                // 100,000 × 9,999,999,999,999 = 999,999,999,999,900,000, which the form rejects as
                // too large.
                NhapPhieu(frm, "VT01", "100000", "9999999999999");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Số quá lớn. Làm ơn nhập lại.", alert.LastMessage);
                Assert.Equal(0L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
            }
            finally
            {
                Dong(frm);
            }
        }
    }
}
