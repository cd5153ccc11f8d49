/*
 * Drives the other-issue voucher form (frmXuatKhac) the same way a user would, with a clean
 * catalog and empty voucher tables, and then checks both the controls and the database tables it
 * writes: CTU_NXHH, HDON_NX, SLGOC, DM_SOCTU and LOG_HT. Mo resets the data and opens the form.
 * Them fills a header and detail lines through O, which types into grid cells so the form's own
 * edit handlers run. Each test closes its windows in finally through Dong, so the next test starts
 * with no open MDI child and no voucher. Dialogs that block the call that opens them are handled
 * by registering a KhiMo callback before the triggering call. Answers to questions are steered
 * through alert.Answer, and messages are read back from alert.LastMessage.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IFS2008_Controls;
using Xunit;

namespace VTHH.Tests
{
    /// <summary>The other-issue voucher form (VT5, movement group XK) opened from the main window.</summary>
    public class XuatKhacTests
    {
        /// <summary>
        /// Searches nested containers too, because controls sit inside panels and group boxes. A
        /// missing name makes the [0] index throw, so the test fails at the lookup and not later.
        /// </summary>
        private static T Ctl<T>(Form frm, string name) where T : Control
        {
            return (T)frm.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Every test reads and writes the detail lines through this grid, dgrChiTiet.
        /// </summary>
        private static IFS2008_DataGridView Luoi(Form frm)
        {
            return Ctl<IFS2008_DataGridView>(frm, "dgrChiTiet");
        }

        /// <summary>Types into a detail cell: a code column through its lookup box, a number
        /// column through the cell's editor, so the form's edit handlers run.</summary>
        private static void O(Form frm, int row, string col, string text)
        {
            // The current cell has to be set first, because the lookup box or editor only shows
            // for the current cell.
            IFS2008_DataGridView g = Luoi(frm);
            g.CurrentCell = g.Rows[row].Cells[col];
            // A code column puts a visible IFS2008_cbbListview over the current cell. When one is
            // visible, the value goes into that box and not into the cell.
            IFS2008_cbbListview cbo = g.Controls.OfType<IFS2008_cbbListview>().FirstOrDefault(c => c.Visible);
            if (cbo != null)
            {
                cbo.Text = text;
                return;
            }
            // A number column has no lookup box, so the value goes through the cell editor.
            // EndEdit then commits it, and the form recomputes amounts and totals.
            g.BeginEdit(true);
            g.EditingControl.Text = text;
            g.EndEdit();
        }

        /// <summary>Raises a key or mouse event on a control as the user's press would.</summary>
        private static void Phim(Control c, string method, EventArgs e)
        {
            // GetType gives the runtime class, so the protected OnKeyDown or OnMouseDoubleClick
            // that the control overrides is found. The exact argument type is passed so the
            // correct overload is chosen.
            c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        }

        /// <summary>Acts on the dialog of that type as soon as it shows (a modal dialog blocks the call opening it).</summary>
        private static void KhiMo(string ten, Action<Form> viec)
        {
            // This is the Windows Forms timer, so it ticks on the UI thread. A modal dialog runs
            // its own message loop, which lets the ticks still arrive while ShowDialog is blocking
            // the test.
            Timer t = new Timer { Interval = 100 };
            t.Tick += delegate
            {
                // The dialog is matched by its class name and must already be visible, so a form
                // that is still loading is skipped until a later tick.
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == ten && x.Visible);
                if (f == null) return;
                // The timer is disposed before the action runs, so the action runs once even if it
                // closes the dialog or takes longer than one interval.
                t.Dispose();
                viec(f);
            };
            t.Start();
        }

        /// <summary>Add; header K01 / KH01 / XK01; lines of item, quantity, price (tax T10).</summary>
        private static void Them(Form frm, params string[][] dong)
        {
            // The header codes are set only after the add step, while the fields are editable. The
            // test "Open" shows they are disabled outside add or edit.
            TestData.Nhan(frm, "tbbtnAdd");
            Ctl<IFS2008_cbbListview_Label>(frm, "cbbKho").Text = "K01";
            Ctl<IFS2008_cbbListview_Label>(frm, "cbbDTPhapNhan").Text = "KH01";
            Ctl<IFS2008_cbbListview_Label>(frm, "cbbPTNX").Text = "XK01";
            // Each array is one line: item code, quantity, unit price. Every line gets tax code
            // T10.
            foreach (string[] d in dong)
            {
                TestData.Nhan(frm, "btnAdd");
                // A new line is appended at the bottom, so the last row index is the line to fill.
                int r = Luoi(frm).Rows.Count - 1;
                // The item code goes in first, before tax, quantity and price, because the amount
                // columns depend on the item being set.
                O(frm, r, "MA_VTU", d[0]);
                O(frm, r, "MA_THUE", "T10");
                O(frm, r, "SO_LUONG", d[1]);
                O(frm, r, "DON_GIA1", d[2]);
            }
        }

        /// <summary>
        /// With tax T10 at the rate the saved rows show, VT01 gives 2 × 100 = 200 goods and 20 tax,
        /// and VT02 gives 3 × 50 = 150 goods and 15 tax.
        /// </summary>
        private static readonly string[] VT01 = { "VT01", "2", "100" }, VT02 = { "VT02", "3", "50" };

        /// <summary>The catalog and no voucher.</summary>
        private static void DanhMuc()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
        }

        /// <summary>
        /// The data is reset before the form opens, so its first load sees no voucher and the
        /// counter at zero.
        /// </summary>
        private static Form Mo()
        {
            DanhMuc();
            return TestData.Mo("frmXuatKhac");
        }

        /// <summary>Closes every window the test opened (no saving on the way) and the vouchers.</summary>
        private static void Dong()
        {
            // The child list is copied into an array first, because closing forms changes
            // MdiChildren during the loop.
            Form[] mo = TestSession.Main.MdiChildren;
            // No is answered to any save question raised while closing, so an unfinished add or
            // edit is dropped and never written. Answer then goes back to OK for the next test.
            alert.Answer = DialogResult.No;
            foreach (Form f in mo) f.Close();
            alert.Answer = DialogResult.OK;
            TestData.XoaChungTu();
        }

        private static object So(string sql, params object[] args)
        {
            return TestData.Scalar(sql, args);
        }

        [Fact]
        public void Open_EmptyList_ReadOnly_LastNumber()
        {
            Form frm = Mo();
            try
            {
                // With no voucher the left list is empty, the header and lines are locked, and the
                // last number shows the zero value of the XK series.
                Assert.Equal(0, Ctl<DataGridView>(frm, "dgrLeft").Rows.Count);
                Assert.False(Ctl<Control>(frm, "cbbKho").Enabled);
                Assert.True(Ctl<TextBox>(frm, "txtSoPhieuXuat").ReadOnly);
                Assert.True(Luoi(frm).ReadOnly);
                Assert.Equal("XK0000", Ctl<TextBox>(frm, "txtLAST_CTU").Text);
            }
            finally
            {
                Dong();
            }
        }

        [Fact]
        public void Add_TwoLines_Save_WritesVoucherLinesEntriesCounter()
        {
            Form frm = Mo();
            try
            {
                // Puts 10 units of each item in warehouse K01, so the stock label has a known
                // starting value.
                TestData.Exec("INSERT INTO \"TON_HHOA\" VALUES (2026,'1','K01','VT01',10,1000),(2026,'1','K01','VT02',10,500)");
                TestData.Nhan(frm, "tbbtnAdd");
                // The new number is the last used number plus one. With the counter at XK0000 that
                // gives XK0001.
                Assert.Equal("XK0001", Ctl<TextBox>(frm, "txtSoPhieuXuat").Text);
                Them(frm, VT01);
                // The stock labels follow the current line. VT01 is current after Them and shows
                // the 10 units inserted above.
                Assert.Equal("VT01", Ctl<Label>(frm, "lblMaHang").Text);
                Assert.Equal("10", Ctl<Label>(frm, "lblTonSoLuong").Text);
                // The second line is typed by hand at row 1 to show the totals updating line by
                // line.
                TestData.Nhan(frm, "btnAdd");
                O(frm, 1, "MA_VTU", "VT02");
                O(frm, 1, "MA_THUE", "T10");
                O(frm, 1, "SO_LUONG", "3");
                O(frm, 1, "DON_GIA1", "50");
                // Goods total is 200 + 150 = 350, tax is 20 + 15 = 35, and the grand total is 350
                // + 35 = 385.
                Assert.Equal("350", Ctl<IFS2008_TextBoxNumberUnderline>(frm, "txtTongTienHang").TextBoxNumber.Text);
                Assert.Equal("35", Ctl<IFS2008_TextBoxNumberUnderline>(frm, "txtTongThue").TextBoxNumber.Text);
                Assert.Equal("385", Ctl<IFS2008_TextBoxNumberUnderline>(frm, "txtTongCong").TextBoxNumber.Text);

                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal("VT5 XK0001 X K01 XK01 KH01 Xuất khác - Kho một", So("SELECT concat_ws(' ',\"MA_CTU\",\"SO_CTU\",\"NHAP_XUAT\",\"MA_KHO\",\"MA_PTNX\",\"MA_DTPN\",\"DIEN_GIAI\") FROM \"CTU_NXHH\""));
                // Each line stores quantity, price and amounts at their column scales, and posts
                // tax from account 131 to 33311. Ordering by item makes the string stable.
                Assert.Equal("VT01 2.0000 100.0000 200.00 20.00 131 33311,VT02 3.0000 50.0000 150.00 15.00 131 33311", So("SELECT string_agg(concat_ws(' ',\"MA_VTU\",\"SO_LUONG\",\"DON_GIA1\",\"TIEN_HANG\",\"TIEN_THUE\",\"TKNO_VAT\",\"TKCO_VAT\"), ',' ORDER BY \"MA_VTU\") FROM \"HDON_NX\""));
                // One tax entry per line is joined to the header. Sorting by amount descending
                // gives 20 before 15.
                Assert.Equal("131 33311 20.00,131 33311 15.00", So("SELECT string_agg(concat_ws(' ',s.\"TK_NO\",s.\"TK_CO\",s.\"SO_TIEN\"), ',' ORDER BY s.\"SO_TIEN\" DESC) FROM \"SLGOC\" s JOIN \"CTU_NXHH\" c ON c.\"PR_KEY\" = s.\"CTNX_ID\""));
                // On save the counter in DM_SOCTU and the field on the form both move to the
                // number just used.
                Assert.Equal("XK0001", So("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\" = 'VT5'"));
                Assert.Equal("XK0001", Ctl<TextBox>(frm, "txtLAST_CTU").Text);
                Assert.Equal("INSERT_NEW", So("SELECT \"SU_KIEN\" FROM \"LOG_HT\""));
                DataGridView left = Ctl<DataGridView>(frm, "dgrLeft");
                Assert.Equal("XK0001", left.Rows.Cast<DataGridViewRow>().Single().Cells["SO_CTU"].Value);
                // The current line is moved to VT02 so the stock label shows that item. The label
                // reads 10 − 3 = 7, which shows the saved issue is counted.
                Luoi(frm).CurrentCell = Luoi(frm).Rows[TestData.Hang(Luoi(frm), "VT02")].Cells["SO_LUONG"];
                Assert.Equal("7", Ctl<Label>(frm, "lblTonSoLuong").Text);
            }
            finally
            {
                Dong();
            }
        }

        [Fact]
        public void Search_ListsVouchersOfTheType_ChoosingOneShowsIt()
        {
            DanhMuc();
            // Each array holds key, type, number, direction and item. The two VT5 vouchers should
            // be listed and the VT1 receipt should not. The key also sets the day, so the vouchers
            // fall in key order.
            foreach (object[] v in new[] { new object[] { 1, "VT5", "XK0007", "X", "VT01" }, new object[] { 2, "VT5", "XK0008", "X", "VT02" }, new object[] { 3, "VT1", "NK0001", "N", "VT01" } })
            {
                TestData.Exec("INSERT INTO \"CTU_NXHH\" (\"PR_KEY\",\"MA_CTU\",\"SO_CTU\",\"NGAY_CTU\",\"NHAP_XUAT\",\"MA_KHO\",\"USER_NAME\",\"MA_DONVI\") VALUES (@p0,@p1,@p2,('2026-05-0' || @p0)::timestamptz,@p3,'K01','admin','1')", v);
                // Each voucher gets one line with the same key as its header, quantity 4, price
                // 10.
                TestData.Exec("INSERT INTO \"HDON_NX\" (\"PR_KEY\",\"FR_KEY\",\"MA_VTU\",\"SO_LUONG\",\"SO_LUONG1\",\"DON_GIA1\") VALUES (@p0,@p0,@p1,4,4,10)", v[0], v[4]);
            }
            Form frm = TestData.Mo("frmXuatKhac");
            try
            {
                TestData.Nhan(frm, "tbbtnSearch");
                DataGridView left = Ctl<DataGridView>(frm, "dgrLeft");
                // Only the type of this form is listed, in number order.
                Assert.Equal(new[] { "XK0007", "XK0008" }, left.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["SO_CTU"].Value.ToString()).ToArray());
                // Moving the list's current row loads that voucher into the header and the lines.
                left.CurrentCell = left.Rows[1].Cells["SO_CTU"];
                Assert.Equal("XK0008", Ctl<TextBox>(frm, "txtSoPhieuXuat").Text);
                Assert.Equal("VT02", Luoi(frm).Rows.Cast<DataGridViewRow>().Single().Cells["MA_VTU"].Value);

                // The search step leaves the filter window frmLocCTU open as an MDI child.
                // Filtering it by part of the number narrows the list, and the form shows the only
                // match.
                Form loc = TestSession.Main.MdiChildren.Single(f => f.Name == "frmLocCTU");
                Ctl<TextBox>(loc, "txtSoCTU").Text = "0007";
                TestData.Nhan(loc, "btnLoc");
                Assert.Equal("XK0007", left.Rows.Cast<DataGridViewRow>().Single().Cells["SO_CTU"].Value);
                Assert.Equal("XK0007", Ctl<TextBox>(frm, "txtSoPhieuXuat").Text);
            }
            finally
            {
                Dong();
            }
        }

        [Fact]
        public void Edit_Line_Save_UpdatesLineAndRebuildsEntries()
        {
            Form frm = Mo();
            try
            {
                // After one save, the edit changes VT01's quantity from 2 to 5. That gives 500
                // goods and 50 tax.
                Them(frm, VT01, VT02);
                TestData.Nhan(frm, "tbbtnSave");
                TestData.Nhan(frm, "tbbtnEdit");
                O(frm, TestData.Hang(Luoi(frm), "VT01"), "SO_LUONG", "5");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                // An edit updates the existing header in place and adds no second one.
                Assert.Equal(1L, So("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                Assert.Equal("5.0000 500.00 50.00", So("SELECT concat_ws(' ',\"SO_LUONG\",\"TIEN_HANG\",\"TIEN_THUE\") FROM \"HDON_NX\" WHERE \"MA_VTU\" = 'VT01'"));
                // The entries are rebuilt from the new lines. There are still two, and they total
                // 50 + 15 = 65.
                Assert.Equal("2 65.00", So("SELECT concat_ws(' ',COUNT(*),SUM(\"SO_TIEN\")) FROM \"SLGOC\""));
                Assert.Equal("UPDATE_NEW", So("SELECT \"SU_KIEN\" FROM \"LOG_HT\" ORDER BY \"NGAY_GIO\" DESC LIMIT 1"));
            }
            finally
            {
                Dong();
            }
        }

        [Fact]
        public void Copy_Save_SecondVoucherWithNextNumberAndSameLines()
        {
            Form frm = Mo();
            try
            {
                Them(frm, VT01, VT02);
                TestData.Nhan(frm, "tbbtnSave");
                // The edit-save round without changes comes before the copy, so the copy starts
                // from a saved, displayed voucher.
                TestData.Nhan(frm, "tbbtnEdit");
                TestData.Nhan(frm, "tbbtnSave");
                // The copy takes the next number, XK0002, while keeping the lines of XK0001.
                TestData.Nhan(frm, "tbbtnCopy");
                Assert.Equal("XK0002", Ctl<TextBox>(frm, "txtSoPhieuXuat").Text);
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal("XK0001,XK0002", So("SELECT string_agg(\"SO_CTU\", ',' ORDER BY \"SO_CTU\") FROM \"CTU_NXHH\""));
                // The copy gets its own two lines, worth 200 + 150 = 350, under the new header
                // key.
                Assert.Equal(2L, So("SELECT COUNT(*) FROM \"HDON_NX\" h JOIN \"CTU_NXHH\" c ON c.\"PR_KEY\" = h.\"FR_KEY\" WHERE c.\"SO_CTU\" = 'XK0002'"));
                Assert.Equal(350m, So("SELECT SUM(h.\"TIEN_HANG\") FROM \"HDON_NX\" h JOIN \"CTU_NXHH\" c ON c.\"PR_KEY\" = h.\"FR_KEY\" WHERE c.\"SO_CTU\" = 'XK0002'"));
                // Four entries means two per voucher. The copy got its own entries and did not
                // take those of the first voucher.
                Assert.Equal(4L, So("SELECT COUNT(*) FROM \"SLGOC\""));
                Assert.Equal(0L, TestData.DinhKhoanLechDong("XK0002"));
                Assert.Equal("XK0002", So("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\" = 'VT5'"));
                Assert.Equal(2, Ctl<DataGridView>(frm, "dgrLeft").Rows.Count);
            }
            finally
            {
                Dong();
            }
        }

        [Fact]
        public void Delete_LastVoucher_RemovesAllAndStepsCounterBack()
        {
            Form frm = Mo();
            try
            {
                // Two vouchers are saved, XK0001 with one line and XK0002 with two. The second
                // stays shown, so deleting it removes the last number.
                Them(frm, VT01);
                TestData.Nhan(frm, "tbbtnSave");
                Them(frm, VT01, VT02);
                TestData.Nhan(frm, "tbbtnSave");
                // Yes answers the delete confirmation.
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(frm, "tbbtnDel");
                // Only XK0001 and its single line and single entry remain.
                Assert.Equal("XK0001", So("SELECT string_agg(\"SO_CTU\", ',') FROM \"CTU_NXHH\""));
                Assert.Equal(1L, So("SELECT COUNT(*) FROM \"HDON_NX\""));
                Assert.Equal(1L, So("SELECT COUNT(*) FROM \"SLGOC\""));
                // Deleting the most recent number moves the counter back to XK0001, so the next
                // add would reuse XK0002.
                Assert.Equal("XK0001", So("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\" = 'VT5'"));
                Assert.Equal("XK0001", Ctl<TextBox>(frm, "txtLAST_CTU").Text);
                Assert.Equal("Delete XK0002", So("SELECT concat_ws(' ',\"SU_KIEN\",\"SO_CTU\") FROM \"LOG_HT\" ORDER BY \"NGAY_GIO\" DESC LIMIT 1"));
                Assert.Equal(1, Ctl<DataGridView>(frm, "dgrLeft").Rows.Count);
                // After the delete the form shows the remaining voucher.
                Assert.Equal("XK0001", Ctl<TextBox>(frm, "txtSoPhieuXuat").Text);
            }
            finally
            {
                Dong();
            }
        }

        [Fact]
        public void Cancel_DuringAddAndEdit_ShowsSavedVoucher_WritesNothing()
        {
            Form frm = Mo();
            try
            {
                Them(frm, VT01);
                TestData.Nhan(frm, "tbbtnSave");
                // The cancel during add comes while a new VT02 voucher is partly filled. The form
                // goes back to the saved XK0001 with its VT01 line.
                Them(frm, VT02);
                TestData.Nhan(frm, "tbbtnCancel");
                Assert.Equal("XK0001", Ctl<TextBox>(frm, "txtSoPhieuXuat").Text);
                Assert.Equal("VT01", Luoi(frm).Rows.Cast<DataGridViewRow>().Single().Cells["MA_VTU"].Value);
                TestData.Nhan(frm, "tbbtnEdit");
                // The quantity is changed to 7 during edit and then cancelled. The grid reloads
                // the saved 2, and the table still holds one line of 2.
                O(frm, 0, "SO_LUONG", "7");
                TestData.Nhan(frm, "tbbtnCancel");
                Assert.Equal(2m, Luoi(frm).Rows[0].Cells["SO_LUONG"].Value);
                Assert.True(Luoi(frm).ReadOnly);
                Assert.Equal("1 2.0000", So("SELECT concat_ws(' ',COUNT(*),MAX(\"SO_LUONG\")) FROM \"HDON_NX\""));
                Assert.Equal(1L, So("SELECT COUNT(*) FROM \"CTU_NXHH\""));
            }
            finally
            {
                Dong();
            }
        }

        [Fact]
        public void DetailLines_AddAndDelete_SavedLineGoesOnSave()
        {
            Form frm = Mo();
            try
            {
                Them(frm, VT01, VT02);
                TestData.Nhan(frm, "tbbtnSave");
                TestData.Nhan(frm, "tbbtnEdit");
                // During edit the add-line button appends an empty third row, which shows "..." in
                // its nutAnHien cell.
                TestData.Nhan(frm, "btnAdd");
                Assert.Equal(3, Luoi(frm).Rows.Count);
                Assert.Equal("...", Luoi(frm).Rows[2].Cells["nutAnHien"].Value);
                // The first delete removes the new empty row, which is still current. The second
                // removes saved line VT01 from the grid only.
                TestData.Nhan(frm, "btnDelete");
                Luoi(frm).CurrentCell = Luoi(frm).Rows[TestData.Hang(Luoi(frm), "VT01")].Cells["SO_LUONG"];
                TestData.Nhan(frm, "btnDelete");
                Assert.Equal("VT02", Luoi(frm).Rows.Cast<DataGridViewRow>().Single().Cells["MA_VTU"].Value);
                // Both saved lines stay in the table until the save. Then only VT02 remains, with
                // one entry, and the goods total becomes 150.
                Assert.Equal(2L, So("SELECT COUNT(*) FROM \"HDON_NX\""));
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                Assert.Equal("VT02", So("SELECT string_agg(\"MA_VTU\", ',') FROM \"HDON_NX\""));
                Assert.Equal(1L, So("SELECT COUNT(*) FROM \"SLGOC\""));
                Assert.Equal("150", Ctl<IFS2008_TextBoxNumberUnderline>(frm, "txtTongTienHang").TextBoxNumber.Text);
            }
            finally
            {
                Dong();
            }
        }

        [Fact]
        public void Lookups_F3Search_F9Catalog_LastNumberDialog()
        {
            Form frm = Mo();
            try
            {
                TestData.Nhan(frm, "tbbtnAdd");
                IFS2008_cbbListview_Label kho = Ctl<IFS2008_cbbListview_Label>(frm, "cbbKho");
                // The callback is registered before F3, because the search dialog is modal and
                // blocks Phim until it closes.
                KhiMo("frmSearch2", f =>
                {
                    DataGridView g = Ctl<DataGridView>(f, "dgrSearch");
                    g.CurrentCell = g.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["MA_KHO"].Value.ToString() == "K02").Cells[0];
                    TestData.Nhan(f, "btnChon");
                });
                Phim(kho, "OnKeyDown", new KeyEventArgs(Keys.F3));
                Assert.Equal("K02", kho.Text);
                // Choosing K02 also rewrites the description to end with that warehouse's name.
                Assert.Equal("Xuất khác - Kho hai", Ctl<TextBox>(frm, "txtDienGiai").Text);

                // F9 opens the warehouse catalog as a non-modal MDI child, so it can be used right
                // after the call returns.
                Phim(kho, "OnKeyDown", new KeyEventArgs(Keys.F9));
                Form dm = TestSession.Main.MdiChildren.Single(f => f.Name == "frmDM_KHO");
                DataGridView dmg = Ctl<DataGridView>(dm, "dgrDanhMuc");
                dmg.CurrentCell = dmg.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["MA_KHO"].Value.ToString() == "K01").Cells[0];
                TestData.Nhan(dm, "btnChon");
                Assert.Equal("K01", kho.Text);
                // The add is cancelled so that the last-number field is handled outside add or
                // edit.
                TestData.Nhan(frm, "tbbtnCancel");

                // The double-click opens the counter dialog modally. The callback sets the VT5
                // counter to XK0041, saves it and closes the dialog.
                KhiMo("frmCNCT_VTHH_SCTC", f =>
                {
                    DataGridView g = Ctl<DataGridView>(f, "dgrDM_CTUKT");
                    g.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["MA_CTU"].Value.ToString() == "VT5").Cells["LAST_CTU"].Value = "XK0041";
                    TestData.Nhan(f, "btnSave");
                    f.Close();
                });
                Phim(Ctl<TextBox>(frm, "txtLAST_CTU"), "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
                Assert.Equal("XK0041", Ctl<TextBox>(frm, "txtLAST_CTU").Text);
                TestData.Nhan(frm, "tbbtnAdd");
                // The next add continues from the edited counter: XK0041 + 1 = XK0042.
                Assert.Equal("XK0042", Ctl<TextBox>(frm, "txtSoPhieuXuat").Text);
            }
            finally
            {
                Dong();
            }
        }

        [Fact]
        public void Print_IssueSlipDialog_PreviewShowsLines()
        {
            Form frm = Mo();
            try
            {
                Them(frm, VT01, VT02);
                TestData.Nhan(frm, "tbbtnSave");
                TestData.Nhan(frm, "tbbtnPrint");
                // The print step opens frmInBS_XHH as an MDI child, with the issue-slip report
                // path relative to the program folder.
                frmInBS_XHH inPhieu = (frmInBS_XHH)TestSession.Main.MdiChildren.Single(f => f is frmInBS_XHH);
                Assert.Equal("\\RPT\\VTHH\\PhieuXuatKho.rpt", inPhieu._dataRPT.FileNameRPT);
                // The preview reads StartupPath + FileNameRPT; under the test host StartupPath is the
                // host's folder, so the path climbs from it to the test output, which holds RPT.
                inPhieu._dataRPT.FileNameRPT = "\\" + string.Concat(Enumerable.Repeat("..\\", Application.StartupPath.Count(ch => ch == '/')))
                    + AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + inPhieu._dataRPT.FileNameRPT;
                // Filled by the preview callback. The rows are sorted so the check does not depend
                // on grid order.
                string[] dong = null;
                KhiMo("frmPrintPreviewVTHH", f =>
                {
                    dong = Ctl<DataGridView>(f, "dgrData").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["MA_VTU"].Value + " " + r.Cells["SO_LUONG"].Value).OrderBy(s => s).ToArray();
                    f.Close();
                });
                TestData.Nhan(inPhieu, "btnPrivew");
                Assert.Equal(new[] { "VT01 2.0000", "VT02 3.0000" }, dong);
            }
            finally
            {
                Dong();
            }
        }

        [Fact]
        public void ApGia_AverageOnSave_FifoOnRefresh_CostEditing_StockShown()
        {
            Form frm = null;
            try
            {
                // APGIAPXTD set to True makes the form price issues at save time. The finally
                // block restores both settings so later tests see the defaults.
                DanhMuc();
                TestData.Exec("UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = 'True' WHERE \"MA_BIEN\" = 'APGIAPXTD'");
                // There are two receipts of VT01 into K01, each of 10 units with costs 1000 and
                // 1200, under keys 1 and 2. The new issue is therefore expected under key 3.
                foreach (object[] n in new[] { new object[] { 1, "2026-01-10", 1000 }, new object[] { 2, "2026-02-10", 1200 } })
                {
                    TestData.Exec("INSERT INTO \"CTU_NXHH\" (\"PR_KEY\",\"MA_CTU\",\"SO_CTU\",\"NGAY_CTU\",\"NHAP_XUAT\",\"MA_KHO\",\"MA_DONVI\") VALUES (@p0,'VT1','N' || @p0,@p1::timestamptz,'N','K01','1')", n[0], n[1]);
                    TestData.Exec("INSERT INTO \"HDON_NX\" (\"PR_KEY\",\"FR_KEY\",\"MA_VTU\",\"SO_LUONG\",\"SO_LUONG1\",\"TIEN_VON\") VALUES (@p0,@p0,'VT01',10,10,@p1)", n[0], n[2]);
                }
                frm = TestData.Mo("frmXuatKhac");
                // Under the current costing setting the refresh button is hidden. After
                // PPTINHGV_VTHH is changed it shows as "Áp giá".
                Assert.False(((IFS2008_ToolStrip_Standard)Ctl<ToolStrip>(frm, "toolbar")).tbbtnRefresh.Visible);
                Them(frm, new[] { "VT01", "12", "150" });
                // The stock label shows the 20 units received.
                Assert.Equal("20", Ctl<Label>(frm, "lblTonSoLuong").Text);
                TestData.Nhan(frm, "tbbtnSave");
                // Average cost is (1000 + 1200) / 20 = 110 per unit, and issuing 12 gives 12 × 110
                // = 1320.
                Assert.Equal("110.0000 1320.00", So("SELECT concat_ws(' ',\"DGIA_VON\",\"GIA_VON\") FROM \"HDON_NX\" WHERE \"FR_KEY\" = 3"));
                Assert.Equal(110m, Luoi(frm).Rows[0].Cells["DGIA_VON"].Value);
                frm.Close();

                // With PPTINHGV_VTHH at '3' the refresh re-prices first in, first out. The first
                // 10 units cost 1000 and 2 units of the second receipt cost 240, so the issue
                // costs 1240 and 1240 / 12 = 103.3333 per unit.
                TestData.Exec("UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = '3' WHERE \"MA_BIEN\" = 'PPTINHGV_VTHH'");
                frm = TestData.Mo("frmXuatKhac");
                ToolStripButton apGia = ((IFS2008_ToolStrip_Standard)Ctl<ToolStrip>(frm, "toolbar")).tbbtnRefresh;
                Assert.True(apGia.Visible);
                Assert.Equal("Áp giá", apGia.Text);
                TestData.Nhan(frm, "tbbtnSearch");
                TestData.Nhan(frm, "tbbtnRefresh");
                Assert.Equal("Áp giá thành công.", alert.LastMessage);
                Assert.Equal("103.3333 1240.00", So("SELECT concat_ws(' ',\"DGIA_VON\",\"GIA_VON\") FROM \"HDON_NX\" WHERE \"FR_KEY\" = 3"));
                Assert.Equal(103.3333m, Luoi(frm).Rows[0].Cells["DGIA_VON"].Value);
                // After the issue of 12, stock is 20 − 12 = 8.
                Assert.Equal("8", Ctl<Label>(frm, "lblTonSoLuong").Text);

                TestData.Nhan(frm, "tbbtnEdit");
                // Ticking chkSUAGIAVON unlocks the cost columns. A hand-entered unit cost of 125
                // gives 12 × 125 = 1500, and the header stores the flag as true.
                Ctl<CheckBox>(frm, "chkSUAGIAVON").Checked = true;
                Assert.False(Luoi(frm).Columns["GIA_VON"].ReadOnly);
                O(frm, 0, "DGIA_VON", "125");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("125.0000 1500.00 t", So("SELECT concat_ws(' ',h.\"DGIA_VON\",h.\"GIA_VON\",c.\"SUAGIAVON\") FROM \"HDON_NX\" h JOIN \"CTU_NXHH\" c ON c.\"PR_KEY\" = h.\"FR_KEY\" WHERE h.\"FR_KEY\" = 3"));
            }
            finally
            {
                TestData.Exec("UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = 'False' WHERE \"MA_BIEN\" = 'APGIAPXTD';" +
                    "UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = '2' WHERE \"MA_BIEN\" = 'PPTINHGV_VTHH'");
                Dong();
            }
        }

        [Fact]
        public void ErrorPaths_LockedPeriod_MissingOrUnknownCode_DuplicateNumber_TooLarge()
        {
            Form frm = Mo();
            try
            {
                // Each check refuses the save and leaves its message in alert.LastMessage. Only
                // the final corrected save writes a voucher.
                Them(frm, VT01);
                Ctl<IFS2008_cbbListview_Label>(frm, "cbbKho").Text = "";
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Bạn hãy chọn kho.", alert.LastMessage);
                Ctl<IFS2008_cbbListview_Label>(frm, "cbbKho").Text = "K01";
                Ctl<IFS2008_cbbListview_Label>(frm, "cbbPTNX").Text = "ZZ01";
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Mã Phương thức nhập xuất không đúng.", alert.LastMessage);
                Ctl<IFS2008_cbbListview_Label>(frm, "cbbPTNX").Text = "XK01";
                // 999999999 × 1000000 is about 10^15, which is refused as too large before
                // anything is written.
                O(frm, 0, "SO_LUONG", "999999999");
                O(frm, 0, "DON_GIA1", "1000000");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Số lượng hoặc đơn giá nhập quá lớn. Làm ơn nhập lại.", alert.LastMessage);
                O(frm, 0, "SO_LUONG", "2");
                O(frm, 0, "DON_GIA1", "100");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal(1L, So("SELECT COUNT(*) FROM \"CTU_NXHH\""));

                // A new voucher is given the number already used. No stops the save, and Yes saves
                // a second voucher with the same number.
                Them(frm, VT02);
                Ctl<TextBox>(frm, "txtSoPhieuXuat").Text = "XK0001";
                alert.Answer = DialogResult.No;
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alert.LastMessage);
                Assert.Equal(1L, So("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal(2L, So("SELECT COUNT(*) FROM \"CTU_NXHH\" WHERE \"SO_CTU\" = 'XK0001'"));
                alert.Answer = DialogResult.OK;

                // A closing row for VT5 in the current month is inserted. After that, edit, delete
                // and save are all refused with their own closing messages, and the voucher count
                // stays at 2.
                TestData.Exec("INSERT INTO \"KHOASO\" VALUES (2026, @p0, 'VT5', '1')", DateTime.Today.Month);
                TestData.Nhan(frm, "tbbtnEdit");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép sửa đổi chứng từ.", alert.LastMessage);
                TestData.Nhan(frm, "tbbtnDel");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép xóa chứng từ.", alert.LastMessage);
                Them(frm, VT01);
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép lưu chứng từ.", alert.LastMessage);
                Assert.Equal(2L, So("SELECT COUNT(*) FROM \"CTU_NXHH\""));
            }
            finally
            {
                Dong();
            }
        }
    }
}
