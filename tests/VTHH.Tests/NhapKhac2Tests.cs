/*
 * Drives frmNhapKhac2 as a user would and checks both what it shows and what it writes to
 * CTU_NXHH, HDON_NX, SLGOC, DM_SOCTU and LOG_HT. Mo seeds the catalogues and opens a fresh form.
 * ThemPhieu fills and saves one two-line voucher through the toolbar and grid. Dong closes the
 * form and the windows it opened, then clears the vouchers, so each test starts from an empty
 * ledger. Input reaches the form through control text, grid cells typed by Go, and protected event
 * methods raised by Phim. Questions are answered through alert, and modal lookup dialogs are
 * handled by KhiHien from the idle loop.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using IFS2008_Controls;
using Xunit;

namespace VTHH.Tests
{
    /// <summary>Other receipts (VT1, movement group NK): the jobs of frmNhapKhac2 through the form.</summary>
    public class NhapKhac2Tests
    {
        /// <summary>
        /// Both date boxes of every voucher ThemPhieu saves get this date. Its year and month match
        /// the KHOASO row inserted in KhoaSo_TuChoiSuaXoaVaLuu.
        /// </summary>
        private static readonly DateTime Ngay = new DateTime(2026, 3, 10);

        /// <summary>
        /// Searches child controls at every depth and casts the first match. An absent name throws
        /// IndexOutOfRangeException on the empty array, and a wrong type throws
        /// InvalidCastException.
        /// </summary>
        private static T Ctl<T>(Form frm, string ten) where T : Control
        {
            return (T)frm.Controls.Find(ten, true)[0];
        }

        private static IFS2008_DataGridView ChiTiet(Form frm)
        {
            return Ctl<IFS2008_DataGridView>(frm, "dgrChiTiet");
        }

        /// <summary>
        /// Reads the decimal value behind a total box rather than its formatted text, so assertions
        /// can compare figures such as 11000m.
        /// </summary>
        private static decimal Tong(Form frm, string ten)
        {
            return Convert.ToDecimal(Ctl<IFS2008_TextBoxNumberUnderline>(frm, ten).TextBoxNumber.Value);
        }

        /// <summary>Types into a cell as a user does: into the code box shown over a lookup cell,
        /// otherwise into the cell's editor, ending the edit.</summary>
        private static void Go(IFS2008_DataGridView dgr, int dong, string cot, string text)
        {
            dgr.CurrentCell = dgr.Rows[dong].Cells[cot];
            // A visible IFS2008_cbbListview among the grid's own controls means the newly current
            // cell is a lookup column. The text goes into that box, and the cell editor is
            // skipped.
            foreach (Control c in dgr.Controls)
                if (c is IFS2008_cbbListview && c.Visible)
                {
                    c.Text = text;
                    return;
                }
            // BeginEdit(true) selects the existing text before it is replaced. If the cell cannot
            // enter edit mode, as on a read-only grid, nothing is typed. EndEdit commits the value
            // so the next call sees it.
            if (dgr.IsCurrentCellInEditMode || dgr.BeginEdit(true))
            {
                dgr.EditingControl.Text = text;
                dgr.EndEdit();
            }
        }

        /// <summary>
        /// Invokes a protected Control method such as OnKeyDown or OnMouseDoubleClick through
        /// reflection. This raises the same handlers a real key or mouse press would, without focus
        /// or real input. The name must match a single non-public instance method of Control.
        /// </summary>
        private static void Phim(Control ctl, string suKien, EventArgs e)
        {
            typeof(Control).GetMethod(suKien, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctl, new object[] { e });
        }

        /// <summary>Acts on a dialog of that type once it is shown (modal dialogs block the test).</summary>
        private static void KhiHien(string loai, Action<Form> lam)
        {
            // h starts as null so the delegate can refer to itself and unsubscribe. Idle keeps
            // firing while a modal dialog runs its own message loop, so the handler runs inside
            // the call that opened the dialog. Removing it before lam runs makes it act only once,
            // even when lam closes the dialog and more idle events follow.
            EventHandler h = null;
            h = delegate
            {
                foreach (Form f in Application.OpenForms)
                    if (f.GetType().Name == loai && f.Visible)
                    {
                        Application.Idle -= h;
                        lam(f);
                        return;
                    }
            };
            Application.Idle += h;
        }

        /// <summary>
        /// Scans every row, so with duplicate codes the last match becomes current. When nothing
        /// matches, the current cell stays as it was.
        /// </summary>
        private static void Chon(DataGridView dgr, string cot, string ma)
        {
            foreach (DataGridViewRow r in dgr.Rows)
                if (Convert.ToString(r.Cells[cot].Value) == ma) dgr.CurrentCell = r.Cells[cot];
        }

        /// <summary>
        /// Relies on btnAdd appending the new row at the end of the grid. Each row gets type HH,
        /// which Mo seeds.
        /// </summary>
        private static void ThemDong(Form frm, string vtu, string soLuong, string donGia)
        {
            IFS2008_DataGridView dgr = ChiTiet(frm);
            TestData.Nhan(frm, "btnAdd");
            int dong = dgr.Rows.Count - 1;
            Go(dgr, dong, "MA_VTU", vtu);
            Go(dgr, dong, "SO_LUONG", soLuong);
            Go(dgr, dong, "DON_GIA1", donGia);
            Go(dgr, dong, "MA_LHHDV", "HH");
        }

        /// <summary>Adds and saves a voucher in K01 with 5 VT01 at 1,000 and 2 VT02 at 3,000.</summary>
        private static void ThemPhieu(Form frm)
        {
            TestData.Nhan(frm, "tbbtnAdd");
            Ctl<Control>(frm, "cbbKho").Text = "K01";
            Ctl<IFS2008_DateTextBox>(frm, "txtNgayNhapXuat").Date_DatabaseType = Ngay;
            Ctl<IFS2008_DateTextBox>(frm, "txtNgayHT").Date_DatabaseType = Ngay;
            Ctl<Control>(frm, "cbbPTNX").Text = "NK01";
            // 5 × 1,000 + 2 × 3,000 = 11,000 is the voucher total the tests check against.
            ThemDong(frm, "VT01", "5", "1000");
            ThemDong(frm, "VT02", "2", "3000");
            TestData.Nhan(frm, "tbbtnSave");
        }

        private static Form Mo()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            // Deleting both codes first means each is stored once, however often the tests run. Go
            // fills HH, and F3_CotLoaiHangHoa_DienMaDaChon picks DV.
            TestData.Exec("DELETE FROM \"DM_LHHDV\" WHERE \"MA_LHHDV\" IN ('HH','DV'); INSERT INTO \"DM_LHHDV\" VALUES ('HH','Hàng hóa'),('DV','Dịch vụ')");
            return TestData.Mo("frmNhapKhac2");
        }

        /// <summary>
        /// Closes MDI children such as the filter, catalogue or print forms. frm and any window
        /// named frmNhapKhac2 are left open here.
        /// </summary>
        private static void Dong(Form frm)
        {
            foreach (Form f in TestSession.Main.MdiChildren)
                if (f != frm && f.Name != "frmNhapKhac2") f.Close();
            // Answer is No while frm closes, so a save question asked during add or edit is
            // declined. It is then reset to OK for the next test.
            alert.Answer = DialogResult.No;
            frm.Close();
            alert.Answer = DialogResult.OK;
            TestData.XoaChungTu();
        }

        private static object Sql(string sql, params object[] args)
        {
            return TestData.Scalar(sql, args);
        }

        [Fact]
        public void Mo_TuMenu_DanhSachTrong_ChiDoc_SoCuoiCung()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            // The item is found by its key in the drop-down of the first top-level menu.
            ToolStripItem mi = ((ToolStripMenuItem)TestSession.Main.MainMenuStrip.Items[0]).DropDownItems["mifrmNhapKhac2"];
            Assert.Equal("Phiếu nhập kho khác", mi.Text);
            mi.PerformClick();
            // Clicking the menu item opens the form as an MDI child that becomes the active one.
            Form frm = TestSession.Main.ActiveMdiChild;
            try
            {
                Assert.Equal("frmNhapKhac2", frm.Name);
                Assert.Equal(0, Ctl<DataGridView>(frm, "dgrLeft").Rows.Count);
                Assert.Equal(0, ChiTiet(frm).Rows.Count);
                // With no voucher loaded, the store box is disabled and the grid and number box
                // are read-only. The last-number box shows NK0000.
                Assert.False(Ctl<Control>(frm, "cbbKho").Enabled);
                Assert.True(ChiTiet(frm).ReadOnly);
                Assert.True(Ctl<TextBox>(frm, "txtSoPhieuXuat").ReadOnly);
                Assert.Equal("NK0000", Ctl<Control>(frm, "txtLAST_CTU").Text);
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void Them_HaiDong_Luu()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                // The saved number follows the NK0000 shown before, stored under code VT1 and
                // direction N.
                Assert.Equal("NK0001", Sql("SELECT \"SO_CTU\" FROM \"CTU_NXHH\" WHERE \"MA_CTU\"='VT1' AND \"MA_KHO\"='K01' AND \"NHAP_XUAT\"='N' AND \"MA_PTNX\"='NK01'"));
                Assert.Equal(11000m, Sql("SELECT SUM(\"TIEN_VON\") FROM \"HDON_NX\" h JOIN \"CTU_NXHH\" c ON h.\"FR_KEY\"=c.\"PR_KEY\""));
                Assert.Equal(7m, Sql("SELECT SUM(\"SO_LUONG\") FROM \"HDON_NX\""));
                // There is one SLGOC entry per detail line, linked through HDNX_ID and CTNX_ID.
                // Each debits 1561 and credits 331, and together they total 11,000.
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"SLGOC\" s JOIN \"HDON_NX\" h ON s.\"HDNX_ID\"=h.\"PR_KEY\" AND s.\"CTNX_ID\"=h.\"FR_KEY\" WHERE \"TK_NO\"='1561' AND \"TK_CO\"='331'"));
                Assert.Equal(11000m, Sql("SELECT SUM(\"SO_TIEN\") FROM \"SLGOC\""));
                Assert.Equal("NK0001", Sql("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT1' AND \"NAM\"=2026"));
                Assert.Equal("NK0001", Ctl<Control>(frm, "txtLAST_CTU").Text);
                Assert.Equal(11000m, Tong(frm, "txtTongTienHang"));
                Assert.Equal(11000m, Tong(frm, "txtTongCong"));
                DataGridView trai = Ctl<DataGridView>(frm, "dgrLeft");
                Assert.Equal(1, trai.Rows.Count);
                Assert.Equal("NK0001", trai.Rows[0].Cells["SO_CTU"].Value);
                // Moving onto the VT02 row refreshes the stock labels for that item. Its only
                // movement is this receipt of 2.
                ChiTiet(frm).CurrentCell = ChiTiet(frm).Rows[TestData.Hang(ChiTiet(frm), "VT02")].Cells["SO_LUONG"];
                Assert.Equal("VT02", Ctl<Control>(frm, "lblMaHang").Text);
                Assert.Equal("2", Ctl<Control>(frm, "lblTonSoLuong").Text);
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void TimKiem_LocCTU_LietKePhieuVT1_ChonMotPhieuHienPhieuDo()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                // This VT5 issue goes straight into the table, so the search must leave it out and
                // list only the VT1 voucher.
                TestData.Exec("INSERT INTO \"CTU_NXHH\" (\"PR_KEY\",\"MA_CTU\",\"SO_CTU\",\"NGAY_CTU\",\"NHAP_XUAT\",\"MA_KHO\",\"MA_DONVI\",\"USER_NAME\") " +
                    "VALUES (900,'VT5','XK0001','2026-03-11','X','K01','1','admin')");
                frm.Close();
                // A reopened form starts with an empty list, and vouchers appear only after a
                // search.
                frm = TestData.Mo("frmNhapKhac2");
                Assert.Equal(0, Ctl<DataGridView>(frm, "dgrLeft").Rows.Count);

                TestData.Nhan(frm, "tbbtnSearch");
                DataGridView trai = Ctl<DataGridView>(frm, "dgrLeft");
                Assert.Equal(1, trai.Rows.Count);
                Assert.Equal("NK0001", trai.Rows[0].Cells["SO_CTU"].Value);
                trai.CurrentCell = trai.Rows[0].Cells["SO_CTU"];
                Assert.Equal("NK0001", Ctl<Control>(frm, "txtSoPhieuXuat").Text);
                Assert.Equal("K01", Ctl<Control>(frm, "cbbKho").Text);
                Assert.Equal(2, ChiTiet(frm).Rows.Count);
                Assert.Equal(11000m, Tong(frm, "txtTongTienHang"));

                // The search leaves its filter form open as an MDI child. Filtering there on a
                // number with no voucher empties frm's list, the same grid held in trai.
                Form loc = null;
                foreach (Form f in TestSession.Main.MdiChildren)
                    if (f.Name == "frmLocCTU") loc = f;
                Ctl<Control>(loc, "txtSoCTU").Text = "NK0009";
                TestData.Nhan(loc, "btnLoc");
                Assert.Equal(0, trai.Rows.Count);
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void Sua_MotDong_Luu_DinhKhoanLamLai()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                TestData.Nhan(frm, "tbbtnEdit");
                // Quantity 5 → 7 at 1,000 makes 7,000, so the voucher becomes 7,000 + 6,000 =
                // 13,000.
                Go(ChiTiet(frm), TestData.Hang(ChiTiet(frm), "VT01"), "SO_LUONG", "7");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                Assert.Equal(7m, Sql("SELECT \"SO_LUONG\" FROM \"HDON_NX\" WHERE \"MA_VTU\"='VT01'"));
                Assert.Equal(7000m, Sql("SELECT \"TIEN_VON\" FROM \"HDON_NX\" WHERE \"MA_VTU\"='VT01'"));
                // Still two SLGOC rows and one header after saving: the postings are rebuilt, not
                // added alongside the old ones.
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"SLGOC\""));
                Assert.Equal(13000m, Sql("SELECT SUM(\"SO_TIEN\") FROM \"SLGOC\""));
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                Assert.Equal(13000m, Tong(frm, "txtTongTienHang"));
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void SaoChep_Luu_PhieuThuHaiSoKeTiep()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                // An edit is first saved unchanged. Copy then proposes the next number, NK0002.
                TestData.Nhan(frm, "tbbtnEdit");
                TestData.Nhan(frm, "tbbtnSave");
                TestData.Nhan(frm, "tbbtnCopy");
                Assert.Equal("NK0002", Ctl<Control>(frm, "txtSoPhieuXuat").Text);
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                // Both lines are copied with a fresh posting of 11,000, for which
                // DinhKhoanLechDong returns 0.
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"HDON_NX\" h JOIN \"CTU_NXHH\" c ON h.\"FR_KEY\"=c.\"PR_KEY\" WHERE c.\"SO_CTU\"='NK0002'"));
                Assert.Equal(11000m, Sql("SELECT SUM(\"SO_TIEN\") FROM \"SLGOC\" WHERE \"SO_CTU\"='NK0002'"));
                Assert.Equal(0L, TestData.DinhKhoanLechDong("NK0002"));
                Assert.Equal("NK0002", Sql("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT1'"));
                Assert.Equal(2, Ctl<DataGridView>(frm, "dgrLeft").Rows.Count);
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void Xoa_PhieuCuoi_SoCuoiLuiLai()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                // Deleting the only voucher removes its header, lines and postings and steps the
                // last number back to NK0000. It also logs one Delete event for NK0001.
                TestData.Nhan(frm, "tbbtnDel");
                Assert.Equal(0L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                Assert.Equal(0L, Sql("SELECT COUNT(*) FROM \"HDON_NX\""));
                Assert.Equal(0L, Sql("SELECT COUNT(*) FROM \"SLGOC\""));
                Assert.Equal("NK0000", Sql("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT1'"));
                Assert.Equal("NK0000", Ctl<Control>(frm, "txtLAST_CTU").Text);
                Assert.Equal(0, Ctl<DataGridView>(frm, "dgrLeft").Rows.Count);
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"LOG_HT\" WHERE \"SO_CTU\"='NK0001' AND \"SU_KIEN\"='Delete'"));
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void Huy_KhiThemVaKhiSua_HienLaiPhieuDaLuu()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                // Cancelling a half-filled new voucher in K02 shows the saved NK0001 again, with
                // its two lines.
                TestData.Nhan(frm, "tbbtnAdd");
                Ctl<Control>(frm, "cbbKho").Text = "K02";
                ThemDong(frm, "VT02", "9", "10");
                TestData.Nhan(frm, "tbbtnCancel");
                Assert.Equal("NK0001", Ctl<Control>(frm, "txtSoPhieuXuat").Text);
                Assert.Equal("K01", Ctl<Control>(frm, "cbbKho").Text);
                Assert.Equal(2, ChiTiet(frm).Rows.Count);

                // Cancelling an edit restores quantity 5 and read-only mode, and the 8 never
                // reaches the database.
                TestData.Nhan(frm, "tbbtnEdit");
                Go(ChiTiet(frm), TestData.Hang(ChiTiet(frm), "VT01"), "SO_LUONG", "8");
                TestData.Nhan(frm, "tbbtnCancel");
                Assert.Equal(5m, Convert.ToDecimal(ChiTiet(frm).Rows[TestData.Hang(ChiTiet(frm), "VT01")].Cells["SO_LUONG"].Value));
                Assert.True(ChiTiet(frm).ReadOnly);
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                Assert.Equal(5m, Sql("SELECT \"SO_LUONG\" FROM \"HDON_NX\" WHERE \"MA_VTU\"='VT01'"));
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void ThemDong_XoaDong_DongDaLuuXoaKhiLuu()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                TestData.Nhan(frm, "tbbtnEdit");
                IFS2008_DataGridView dgr = ChiTiet(frm);
                // A new row in edit mode starts on MA_VTU. Deleting that unsaved row only drops it
                // from the grid.
                TestData.Nhan(frm, "btnAdd");
                Assert.Equal(3, dgr.Rows.Count);
                Assert.Equal("MA_VTU", dgr.CurrentCell.OwningColumn.Name);
                TestData.Nhan(frm, "btnDelete");
                Assert.Equal(2, dgr.Rows.Count);

                // Deleting a saved line removes it from the grid only, and HDON_NX keeps VT01
                // until a save. Cancel brings the row back with both postings intact.
                dgr.CurrentCell = dgr.Rows[TestData.Hang(dgr, "VT01")].Cells["SO_LUONG"];
                TestData.Nhan(frm, "btnDelete");
                Assert.Equal(1, dgr.Rows.Count);
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"HDON_NX\" WHERE \"MA_VTU\"='VT01'"));
                TestData.Nhan(frm, "tbbtnCancel");
                Assert.Equal(2, dgr.Rows.Count);
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"SLGOC\""));

                // Delete then save removes the VT01 line and its posting, leaving VT02's 2 × 3,000
                // = 6,000.
                TestData.Nhan(frm, "tbbtnEdit");
                dgr.CurrentCell = dgr.Rows[TestData.Hang(dgr, "VT01")].Cells["SO_LUONG"];
                TestData.Nhan(frm, "btnDelete");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                Assert.Equal(0L, Sql("SELECT COUNT(*) FROM \"HDON_NX\" WHERE \"MA_VTU\"='VT01'"));
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"SLGOC\""));
                Assert.Equal(6000m, Tong(frm, "txtTongTienHang"));

                // Deleting VT02 in a copy leaves the saved voucher's VT02 line in the table.
                TestData.Nhan(frm, "tbbtnCopy");
                dgr.CurrentCell = dgr.Rows[TestData.Hang(dgr, "VT02")].Cells["SO_LUONG"];
                TestData.Nhan(frm, "btnDelete");
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"HDON_NX\" WHERE \"MA_VTU\"='VT02'"));
                TestData.Nhan(frm, "tbbtnCancel");
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void TraCuu_F3_F9_VaSoCuoiCung()
        {
            Form frm = Mo();
            try
            {
                TestData.Nhan(frm, "tbbtnAdd");
                Control kho = Ctl<Control>(frm, "cbbKho");
                // frmSearch2 is modal, so the choice is queued through KhiHien before F3 opens it.
                // Picking K02 and pressing btnChon fills the store box.
                KhiHien("frmSearch2", delegate (Form f)
                {
                    Chon(Ctl<DataGridView>(f, "dgrSearch"), "MA_KHO", "K02");
                    Ctl<Button>(f, "btnChon").PerformClick();
                });
                Phim(kho, "OnKeyDown", new KeyEventArgs(Keys.F3));
                Assert.Equal("K02", kho.Text);

                Control ptnx = Ctl<Control>(frm, "cbbPTNX");
                // F9 opens frmDM_PTNX as an MDI child rather than modally, so it is found among
                // the children after the key press and driven directly.
                Phim(ptnx, "OnKeyDown", new KeyEventArgs(Keys.F9));
                Form dm = null;
                foreach (Form f in TestSession.Main.MdiChildren)
                    if (f.Name == "frmDM_PTNX") dm = f;
                Chon(Ctl<DataGridView>(dm, "dgrDanhMuc"), "MA_PTNX", "NK01");
                Ctl<Button>(dm, "btnChon").PerformClick();
                Assert.Equal("NK01", ptnx.Text);
                // Choosing NK01 also fills the lookup box's second-column value.
                Assert.Equal("Loại NK", ((IFS2008_cbbListview)ptnx).col2ListviewValue);
                TestData.Nhan(frm, "tbbtnCancel");

                // Double-clicking the last-number box opens frmCNCT_VTHH_SCTC modally. Setting
                // VT1's LAST_CTU to NK0041 there and saving makes the next add propose NK0042.
                KhiHien("frmCNCT_VTHH_SCTC", delegate (Form f)
                {
                    DataGridView dgr = Ctl<DataGridView>(f, "dgrDM_CTUKT");
                    Chon(dgr, "MA_CTU", "VT1");
                    dgr.CurrentRow.Cells["LAST_CTU"].Value = "NK0041";
                    Ctl<Button>(f, "btnSave").PerformClick();
                    f.Close();
                });
                // Two clicks at point (5, 5), with wheel delta 0.
                Phim(Ctl<Control>(frm, "txtLAST_CTU"), "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
                Assert.Equal("NK0041", Ctl<Control>(frm, "txtLAST_CTU").Text);
                TestData.Nhan(frm, "tbbtnAdd");
                Assert.Equal("NK0042", Ctl<Control>(frm, "txtSoPhieuXuat").Text);
                TestData.Nhan(frm, "tbbtnCancel");
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void F3_CotLoaiHangHoa_DienMaDaChon()
        {
            Form frm = Mo();
            try
            {
                TestData.Nhan(frm, "tbbtnAdd");
                ThemDong(frm, "VT01", "5", "1000");
                IFS2008_DataGridView dgr = ChiTiet(frm);
                // Moving onto MA_LHHDV shows the lookup box hosted in the grid. F3 is raised on
                // that box, not the grid, and the chosen DV lands in the cell.
                dgr.CurrentCell = dgr.Rows[0].Cells["MA_LHHDV"];
                Control o = null;
                foreach (Control c in dgr.Controls)
                    if (c is IFS2008_cbbListview && c.Visible) o = c;
                KhiHien("frmSearch2", delegate (Form f)
                {
                    Chon(Ctl<DataGridView>(f, "dgrSearch"), "MA_LHHDV", "DV");
                    Ctl<Button>(f, "btnChon").PerformClick();
                });
                Phim(o, "OnKeyDown", new KeyEventArgs(Keys.F3));
                Assert.Equal("DV", dgr.Rows[0].Cells["MA_LHHDV"].Value);
                TestData.Nhan(frm, "tbbtnCancel");
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void In_PhieuNhapKho_XemCoCacDong()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                // Print opens frmInBS_NHH as an MDI child, with a report path relative to the
                // startup folder.
                TestData.Nhan(frm, "tbbtnPrint");
                frmInBS_NHH inPhieu = null;
                foreach (Form f in TestSession.Main.MdiChildren)
                    if (f is frmInBS_NHH) inPhieu = (frmInBS_NHH)f;
                Assert.Equal("\\RPT\\VTHH\\PhieuNhapKho.rpt", inPhieu._dataRPT.FileNameRPT);
                // The preview reads StartupPath + FileNameRPT; under the test host StartupPath is the
                // host's folder, so the name is led from there to the report beside the tests.
                inPhieu._dataRPT.FileNameRPT = "\\" + string.Concat(System.Linq.Enumerable.Repeat("..\\", Application.StartupPath.Split('/').Length - 1))
                    + AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + inPhieu._dataRPT.FileNameRPT;
                // Starts at -1 so the assertion shows that value if the preview never appears.
                int dong = -1;
                KhiHien("frmPrintPreviewVTHH", delegate (Form f)
                {
                    dong = Ctl<DataGridView>(f, "dgrData").Rows.Count;
                    f.Close();
                });
                // btnPrivew opens the preview modally. KhiHien counts its data rows, one per
                // voucher line, and then closes it.
                TestData.Nhan(inPhieu, "btnPrivew");
                Assert.Equal(2, dong);
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void KhoaSo_TuChoiSuaXoaVaLuu()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                // A KHOASO row with 2026, 3 and VT1, matching the voucher's date and code, makes
                // edit, delete and save refuse. The grid stays read-only and the count stays 1.
                // Copy itself still works; only its save is refused.
                TestData.Exec("INSERT INTO \"KHOASO\" VALUES (2026,3,'VT1','1')");
                TestData.Nhan(frm, "tbbtnEdit");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép sửa đổi chứng từ.", alert.LastMessage);
                Assert.True(ChiTiet(frm).ReadOnly);
                TestData.Nhan(frm, "tbbtnDel");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép xóa chứng từ.", alert.LastMessage);
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                TestData.Nhan(frm, "tbbtnCopy");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép lưu chứng từ.", alert.LastMessage);
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                TestData.Nhan(frm, "tbbtnCancel");
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void Luu_TuChoiThieuKhoMaSaiSoQuaLon_HoiKhiTrungSo()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                TestData.Nhan(frm, "tbbtnCopy");
                // Each save is tried with one problem at a time: an empty store, then unknown code
                // XX, then a unit price of 99999999999999. Each is put right before the next
                // attempt.
                Control kho = Ctl<Control>(frm, "cbbKho");
                kho.Text = "";
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Bạn hãy chọn kho.", alert.LastMessage);
                kho.Text = "K01";
                Ctl<Control>(frm, "cbbPTNX").Text = "XX";
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Mã Phương thức nhập xuất không đúng.", alert.LastMessage);
                Ctl<Control>(frm, "cbbPTNX").Text = "NK01";
                Go(ChiTiet(frm), TestData.Hang(ChiTiet(frm), "VT01"), "DON_GIA1", "99999999999999");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Số lượng hoặc đơn giá nhập quá lớn. Làm ơn nhập lại.", alert.LastMessage);
                Go(ChiTiet(frm), TestData.Hang(ChiTiet(frm), "VT01"), "DON_GIA1", "1000");

                // Reusing an existing number asks a question. No leaves the table unchanged, and
                // Yes saves a second voucher also numbered NK0001.
                Ctl<Control>(frm, "txtSoPhieuXuat").Text = "NK0001";
                alert.Answer = DialogResult.No;
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alert.LastMessage);
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\" WHERE \"SO_CTU\"='NK0001'"));
            }
            finally
            {
                Dong(frm);
            }
        }

        [Fact]
        public void Dong_HoiLuuKhiDangThem_KhongHoiKhiXem()
        {
            Form frm = Mo();
            try
            {
                TestData.Nhan(frm, "tbbtnAdd");
                // Clearing LastMessage keeps a message from earlier steps from satisfying the
                // checks below.
                alert.LastMessage = null;
                // Cancel on the save question keeps the form open and undisposed.
                alert.Answer = DialogResult.Cancel;
                frm.Close();
                Assert.Equal("Bạn có lưu không?", alert.LastMessage);
                Assert.False(frm.IsDisposed);
                TestData.Nhan(frm, "tbbtnCancel");
                // In view mode, closing asks nothing and disposes the form.
                alert.LastMessage = null;
                frm.Close();
                Assert.Null(alert.LastMessage);
                Assert.True(frm.IsDisposed);
            }
            finally
            {
                Dong(frm);
            }
        }
    }
}
