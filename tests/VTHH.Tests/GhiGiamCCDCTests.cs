/*
 * Drives the tools and equipment decrease form end to end: each test seeds catalog and voucher
 * rows with SQL, opens the form through Mo, then presses its buttons, types into its grid and
 * answers its dialogs, and checks both the controls and the voucher tables. Phieu writes saved
 * vouchers straight into CTU_NXHH, HDON_NX and SLGOC, while Them builds one through the form's own
 * Add path. KhiMo reaches a modal dialog from a timer, because the call that opens it does not
 * return until the dialog closes. Every test ends in Dong, which closes the windows and empties
 * the voucher tables so the next test starts from the same state.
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
    /// <summary>The jobs of the tools and equipment decrease voucher (VT8) through the form as the menu opens it.</summary>
    public class GhiGiamCCDCTests
    {
        /// <summary>
        /// Date of every header that Phieu writes and Them types, so seeded and entered vouchers
        /// fall in one period; the lock row in LockedPeriod_RefusesEditDeleteAndSave uses the same
        /// year and month.
        /// </summary>
        static readonly DateTime Ngay = new DateTime(2026, 3, 10);


        /// <summary>
        /// Detail grid of the shown voucher; its ReadOnly flag is how the tests tell view mode from
        /// add or edit mode.
        /// </summary>
        static IFS2008_DataGridView Luoi(Form f) { return Tim<IFS2008_DataGridView>(f, "dgrChiTiet"); }

        static decimal Tong(Form f) { return Tim<IFS2008_TextBoxNumberUnderline>(f, "txtTongTienHang").TextBoxNumber.Value.ToDecimal(); }

        /// <summary>Types into a cell: a lookup cell through its box, any other through the cell's editor.</summary>
        static void Nhap(DataGridView g, int dong, string cot, object giaTri)
        {
            // The cell is made current before looking for a visible lookup box, so a box that is
            // found belongs to this cell.
            g.CurrentCell = g.Rows[dong].Cells[cot];
            IFS2008_cbbListview cbo = g.Controls.OfType<IFS2008_cbbListview>().FirstOrDefault(c => c.Visible);
            // A lookup column takes the code as the box's text and returns without opening an edit
            // session.
            if (cbo != null) { cbo.Text = giaTri.ToString(); return; }
            // Any other column goes through a normal edit: the editor's text is replaced and
            // EndEdit commits it to the cell.
            g.BeginEdit(true);
            g.EditingControl.Text = giaTri.ToString();
            g.EndEdit();
        }

        static void Phim(Control c, Keys k)
        {
            // Calls the protected OnKeyDown by reflection, so the control's KeyDown handlers run
            // as if the key had been pressed on it.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new KeyEventArgs(k) });
        }

        /// <summary>Acts on the first visible window of type T that opens (a modal dialog), then closes it.</summary>
        static Timer KhiMo<T>(Action<T> act) where T : Form
        {
            // Ticks every 50 ms on the UI thread and keeps ticking while a modal dialog runs its
            // own message loop, which is how the callback reaches a dialog that blocks the test.
            Timer t = new Timer { Interval = 50 };
            t.Tick += delegate
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                // No visible window of that type yet: wait for the next tick.
                if (f == null) return;
                // Stopped before act runs, so a window or message loop opened inside act cannot
                // make this timer fire again.
                t.Stop();
                act(f);
                // Closing afterwards ends the modal loop and lets the blocked call in the test
                // return; a window that act already disposed is left alone.
                if (!f.IsDisposed) f.Close();
            };
            // Returned so the caller can dispose it in a using block, which also stops the polling
            // when no window of type T ever appeared.
            t.Start();
            return t;
        }

        /// <summary>A saved voucher written into the tables: header, lines (item, quantity, price) and one entry per line.</summary>
        static void Phieu(int key, string maCtu, string so, params object[] dong)
        {
            // Header of a saved issue ('X') voucher for warehouse K01, movement GG01 and partner
            // KH01, with Ngay (@p3) as both voucher and entry date and a description built from
            // the number.
            TestData.Exec("INSERT INTO \"CTU_NXHH\" (\"PR_KEY\",\"MA_CTU\",\"SO_CTU\",\"NGAY_CTU\",\"NGAY_VAOSO\",\"NHAP_XUAT\",\"MA_KHO\",\"MA_PTNX\",\"MA_DTPN\",\"DIEN_GIAI\",\"USER_NAME\",\"MA_DONVI\") " +
                "VALUES (@p0,@p1,@p2,@p3,@p3,'X','K01','GG01','KH01','Phiếu ' || @p2,'admin','1')", key, maCtu, so, Ngay);
            // dong is read in threes (item, quantity, price); quantity and price must be boxed
            // decimals because of the casts below, and a length that is not a multiple of three
            // fails on the missing values.
            for (int i = 0; i < dong.Length; i += 3)
            {
                int pk = key * 10 + i / 3;
                // The item code also fills the name, the lot is empty, and TIEN_HANG is quantity ×
                // price, e.g. 4 × 100 = 400.
                TestData.Exec("INSERT INTO \"HDON_NX\" (\"PR_KEY\",\"FR_KEY\",\"MA_VTU\",\"TEN_VTU\",\"MA_DVT\",\"MA_DVT1\",\"SO_LUONG\",\"SO_LUONG1\",\"DON_GIA1\",\"TIEN_HANG\",\"MA_LOHANG\") " +
                    "VALUES (@p0,@p1,@p2,@p2,'CAI','CAI',@p3,@p3,@p4,@p5,'')", pk, key, dong[i], dong[i + 1], dong[i + 2], (decimal)dong[i + 1] * (decimal)dong[i + 2]);
                // One entry per line, using the line's key as both PR_KEY and HDNX_ID, pointing at
                // the header through CTNX_ID, with a zero amount.
                TestData.Exec("INSERT INTO \"SLGOC\" (\"PR_KEY\",\"CTNX_ID\",\"HDNX_ID\",\"MA_CTU\",\"SO_TIEN\") VALUES (@p0,@p1,@p0,@p2,0)", pk, key, maCtu);
            }
        }

        /// <summary>
        /// Catalog reset, vouchers removed and the extra statements run before the form opens, so
        /// rows it reads on opening, such as a DM_SOCTU counter, are already in place.
        /// </summary>
        static Form Mo(params string[] sql)
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            foreach (string s in sql) TestData.Exec(s);
            return TestData.Mo("frmGhiGiamCCDC");
        }

        static void Dong(Form f)
        {
            // Other MDI children, such as a catalog opened by F9, are closed first so they do not
            // outlive the test.
            foreach (Form x in TestSession.Main.MdiChildren)
                if (x != f) x.Close();
            // The alert answer is No only while the form closes, then back to OK, the value the
            // tests start from, so an answer set mid-test is not carried over.
            alert.Answer = DialogResult.No;
            if (f != null && !f.IsDisposed) f.Close();
            alert.Answer = DialogResult.OK;
            TestData.XoaChungTu();
            // The voucher tables are left as new, so the next tests read lines in the order written.
            TestData.Exec("TRUNCATE \"SLGOC\", \"HDON_NX\", \"CTU_NXHH\"");
        }

        /// <summary>Search: the filter window lists the form's vouchers into the list.</summary>
        static DataGridView TimKiem(Form f)
        {
            // The list that the search fills; the tests then find the first listed voucher, GG0001
            // ahead of GG0002, already shown in the header.
            TestData.Nhan(f, "tbbtnSearch");
            return Tim<DataGridView>(f, "dgrLeft");
        }

        /// <summary>Add: warehouse, movement type, partner, dates and the lines (item, quantity, price).</summary>
        static void Them(Form f, params object[] dong)
        {
            // Add mode first: in view mode the header controls are disabled, as the Open test
            // checks on cbbKho.
            TestData.Nhan(f, "tbbtnAdd");
            Tim<Control>(f, "cbbKho").Text = "K01";
            Tim<Control>(f, "cbbPTNX").Text = "GG01";
            Tim<Control>(f, "cbbDTPhapNhan").Text = "KH01";
            Tim<IFS2008_DateTextBox>(f, "txtNgayNhapXuat").Date_DatabaseType = Ngay;
            Tim<IFS2008_DateTextBox>(f, "txtNgayHT").Date_DatabaseType = Ngay;
            IFS2008_DataGridView g = Luoi(f);
            // Each line needs its own btnAdd press; r is taken after the press, so it is the new
            // last row.
            for (int i = 0; i < dong.Length; i += 3)
            {
                TestData.Nhan(f, "btnAdd");
                int r = g.Rows.Count - 1;
                Nhap(g, r, "MA_VTU", dong[i]);
                Nhap(g, r, "SO_LUONG", dong[i + 1]);
                Nhap(g, r, "DON_GIA1", dong[i + 2]);
            }
        }

        [Fact]
        public void Open_ShowsEmptyListReadOnlyFieldsAndLastNumber()
        {
            Form f = Mo();
            try
            {
                // A fresh form is in view mode: empty list and grid, read-only grid and number,
                // disabled warehouse, counter GG0000 and the current user shown.
                Assert.Equal(0, Tim<DataGridView>(f, "dgrLeft").Rows.Count);
                Assert.Equal(0, Luoi(f).Rows.Count);
                Assert.True(Luoi(f).ReadOnly);
                Assert.True(Tim<TextBox>(f, "txtSoPhieuXuat").ReadOnly);
                Assert.False(Tim<Control>(f, "cbbKho").Enabled);
                Assert.Equal("GG0000", Tim<TextBox>(f, "txtLAST_CTU").Text);
                Assert.Equal("admin", Tim<TextBox>(f, "txtUSERS__USER_NAME").Text);
                Assert.Equal("Ngày giảm", Tim<Label>(f, "lblNgayNhapXuat").Text);
                Assert.Equal("Số ghi giảm", Tim<Label>(f, "lblSoPhieu").Text);
                // The toolbar's Refresh item is not offered on this form.
                Assert.False(Tim<ToolStrip>(f, "toolbar").Items["tbbtnRefresh"].Available);
            }
            finally { Dong(f); }
        }

        [Fact]
        public void AddSave_WritesHeaderLinesEntriesCounterAndList()
        {
            // Stock row for VT01 in K01, which the stock label reads as 50 once that line is
            // current; VT02 has none.
            Form f = Mo("INSERT INTO \"TON_HHOA\" VALUES (2026,'1','K01','VT01',50,5000)");
            try
            {
                // Two lines, 2 × 100 + 3 × 50, give the total of 350 checked next.
                Them(f, "VT01", 2m, 100m, "VT02", 3m, 50m);
                Assert.Equal("Ghi giam CCDC - Kho một", Tim<TextBox>(f, "txtDienGiai").Text);
                Assert.Equal(350m, Tong(f));
                IFS2008_DataGridView g = Luoi(f);
                // Making row 0 current puts that line's item and stock in the labels under the
                // grid.
                g.CurrentCell = g.Rows[0].Cells["SO_LUONG"];
                Assert.Equal("VT01", Tim<Label>(f, "lblMaHang").Text);
                Assert.Equal("50", Tim<Label>(f, "lblTonSoLuong").Text);
                // The counter stands at GG0000, so the save takes the next number, GG0001.
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                object key = TestData.Scalar("SELECT \"PR_KEY\" FROM \"CTU_NXHH\" WHERE \"MA_CTU\"='VT8' AND \"SO_CTU\"='GG0001' AND \"NHAP_XUAT\"='X' AND \"MA_KHO\"='K01' AND \"MA_PTNX\"='GG01' AND \"MA_DTPN\"='KH01'");
                Assert.NotNull(key);
                // Each line is stored with GIA_VON equal to quantity × price: 2 × 100 = 200 and 3
                // × 50 = 150.
                Assert.Equal("VT01:2.0000:200.00,VT02:3.0000:150.00", TestData.Scalar("SELECT string_agg(\"MA_VTU\" || ':' || \"SO_LUONG\" || ':' || \"GIA_VON\", ',' ORDER BY \"MA_VTU\") FROM \"HDON_NX\" WHERE \"FR_KEY\"=@p0", key));
                // Counted by distinct HDNX_ID, so this checks that the entries point at both saved
                // lines whatever the number of rows per line.
                Assert.Equal(2L, TestData.Scalar("SELECT COUNT(DISTINCT \"HDNX_ID\") FROM \"SLGOC\" WHERE \"CTNX_ID\"=@p0 AND \"MA_CTU\"='VT8' AND \"SO_CTU\"='GG0001' AND \"MA_KHO\"='K01'", key));
                // The saved number becomes the type's counter, both in DM_SOCTU and in the form's
                // box.
                Assert.Equal("GG0001", TestData.Scalar("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT8'"));
                Assert.Equal("GG0001", Tim<TextBox>(f, "txtLAST_CTU").Text);
                Assert.Equal(350m, Tong(f));
                DataGridView left = Tim<DataGridView>(f, "dgrLeft");
                Assert.Equal(1, left.Rows.Count);
                Assert.Equal("GG0001", left.Rows[0].Cells["SO_CTU"].Value);
            }
            finally { Dong(f); }
        }

        [Fact]
        public void Search_ListsTheVouchersOfTheType_AndShowsTheChosenOne()
        {
            Form f = Mo();
            try
            {
                // Seeded after the form opens, so the vouchers appear only when the search runs.
                Phieu(1, "VT8", "GG0001", "VT01", 2m, 100m);
                Phieu(2, "VT8", "GG0002", "VT02", 1m, 50m);
                // A VT7 voucher of the increase type must be left out, so the list holds two rows,
                // not three.
                Phieu(3, "VT7", "GT0001", "VT01", 1m, 10m);
                DataGridView left = TimKiem(f);
                Assert.Equal(2, left.Rows.Count);
                Assert.Equal("GG0001", Tim<TextBox>(f, "txtSoPhieuXuat").Text);
                // Choosing the second row loads its header and its single line, whose total is 1 ×
                // 50 = 50.
                left.CurrentCell = left.Rows[1].Cells["SO_CTU"];
                Assert.Equal("GG0002", Tim<TextBox>(f, "txtSoPhieuXuat").Text);
                Assert.Equal("K01", Tim<Control>(f, "cbbKho").Text);
                Assert.Equal(1, Luoi(f).Rows.Count);
                Assert.Equal("VT02", Luoi(f).Rows[0].Cells["MA_VTU"].Value);
                Assert.Equal(50m, Tong(f));
            }
            finally { Dong(f); }
        }

        [Fact]
        public void EditLineSave_UpdatesTheLineAndRebuildsEntries()
        {
            Form f = Mo();
            try
            {
                Phieu(1, "VT8", "GG0001", "VT01", 4m, 100m, "VT02", 2m, 50m);
                TimKiem(f);
                TestData.Nhan(f, "tbbtnEdit");
                // Hang's result is used as the row of VT01, so the edit does not depend on the
                // order the lines load in; afterwards 5 × 100 + 2 × 50 = 600.
                Nhap(Luoi(f), Hang(Luoi(f), "VT01"), "SO_LUONG", 5);
                Assert.Equal(600m, Tong(f));
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                Assert.Equal("VT01:5.0000:500.00,VT02:2.0000:100.00", TestData.Scalar("SELECT string_agg(\"MA_VTU\" || ':' || \"SO_LUONG\" || ':' || \"TIEN_HANG\", ',' ORDER BY \"MA_VTU\") FROM \"HDON_NX\" WHERE \"FR_KEY\"=1"));
                // The entries 10 and 11 that Phieu wrote are gone while both lines are still
                // covered, so the save writes the entries again instead of keeping the old rows.
                Assert.Equal(0L, TestData.Scalar("SELECT COUNT(*) FROM \"SLGOC\" WHERE \"PR_KEY\" IN (10,11)"));
                Assert.Equal(2L, TestData.Scalar("SELECT COUNT(DISTINCT \"HDNX_ID\") FROM \"SLGOC\" WHERE \"CTNX_ID\"=1 AND \"MA_CTU\"='VT8' AND \"MA_KHO\"='K01'"));
            }
            finally { Dong(f); }
        }

        [Fact]
        public void CopySave_MakesASecondVoucherWithTheNextNumberAndTheSameLines()
        {
            // Counter at GG0002, the number the seeded voucher also uses, so the copy takes
            // GG0003.
            Form f = Mo("INSERT INTO \"DM_SOCTU\" VALUES ('VT8',2026,'1','GG0002')");
            try
            {
                Phieu(1, "VT8", "GG0002", "VT01", 4m, 100m, "VT02", 2m, 50m);
                TimKiem(f);
                // Copy keeps the shown voucher's lines and proposes the next number at once.
                TestData.Nhan(f, "tbbtnCopy");
                Assert.Equal("GG0003", Tim<TextBox>(f, "txtSoPhieuXuat").Text);
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                object key = TestData.Scalar("SELECT \"PR_KEY\" FROM \"CTU_NXHH\" WHERE \"SO_CTU\"='GG0003' AND \"MA_KHO\"='K01'");
                // The copy has its own header key and the same quantities, 4 and 2.
                Assert.Equal("VT01:4.0000,VT02:2.0000", TestData.Scalar("SELECT string_agg(\"MA_VTU\" || ':' || \"SO_LUONG\", ',' ORDER BY \"MA_VTU\") FROM \"HDON_NX\" WHERE \"FR_KEY\"=@p0", key));
                Assert.Equal("GG0003", TestData.Scalar("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT8'"));
                // The list now shows the original and the copy.
                Assert.Equal(2, Tim<DataGridView>(f, "dgrLeft").Rows.Count);
            }
            finally { Dong(f); }
        }

        [Fact]
        public void Delete_RemovesLinesEntriesHeader_AndStepsTheCounterBack()
        {
            // Counter at GG0002, the higher seeded number, so deleting GG0002 steps it back to
            // GG0001.
            Form f = Mo("INSERT INTO \"DM_SOCTU\" VALUES ('VT8',2026,'1','GG0002')");
            try
            {
                Phieu(1, "VT8", "GG0001", "VT01", 1m, 100m);
                Phieu(2, "VT8", "GG0002", "VT01", 4m, 100m, "VT02", 2m, 50m);
                DataGridView left = TimKiem(f);
                // The second list row, GG0002, is the one deleted.
                left.CurrentCell = left.Rows[1].Cells["SO_CTU"];
                // Yes is the answer the delete's confirmation receives.
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(f, "tbbtnDel");
                Assert.Equal(0L, TestData.Scalar("SELECT COUNT(*) FROM \"HDON_NX\" WHERE \"FR_KEY\"=2"));
                Assert.Equal(0L, TestData.Scalar("SELECT COUNT(*) FROM \"SLGOC\" WHERE \"CTNX_ID\"=2"));
                // Only GG0001 remains; the list keeps one row and the form shows it.
                Assert.Equal(1L, TestData.Scalar("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                Assert.Equal("GG0001", TestData.Scalar("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT8'"));
                Assert.Equal("GG0001", Tim<TextBox>(f, "txtLAST_CTU").Text);
                Assert.Equal(1, left.Rows.Count);
                Assert.Equal("GG0001", Tim<TextBox>(f, "txtSoPhieuXuat").Text);
            }
            finally { Dong(f); }
        }

        [Fact]
        public void Cancel_DuringAddOrEdit_ShowsTheSavedVoucherAndWritesNothing()
        {
            Form f = Mo();
            try
            {
                Phieu(1, "VT8", "GG0001", "VT01", 4m, 100m);
                TimKiem(f);
                // Add clears the grid while the saved voucher stays in the tables.
                TestData.Nhan(f, "tbbtnAdd");
                Assert.Equal(0, Luoi(f).Rows.Count);
                // A changed warehouse that Cancel must undo.
                Tim<Control>(f, "cbbKho").Text = "K02";
                TestData.Nhan(f, "tbbtnCancel");
                Assert.Equal("GG0001", Tim<TextBox>(f, "txtSoPhieuXuat").Text);
                Assert.Equal("K01", Tim<Control>(f, "cbbKho").Text);
                TestData.Nhan(f, "tbbtnEdit");
                // Quantity 9 during an edit, which Cancel must put back to the stored 4 and the
                // total of 4 × 100 = 400.
                Nhap(Luoi(f), 0, "SO_LUONG", 9);
                TestData.Nhan(f, "tbbtnCancel");
                Assert.Equal(4m, Convert.ToDecimal(Luoi(f).Rows[0].Cells["SO_LUONG"].Value));
                Assert.Equal(400m, Tong(f));
                Assert.True(Luoi(f).ReadOnly);
                // The table still holds the one original line and header.
                Assert.Equal("4.0000", TestData.Scalar("SELECT string_agg(\"SO_LUONG\"::text, ',') FROM \"HDON_NX\""));
                Assert.Equal(1L, TestData.Scalar("SELECT COUNT(*) FROM \"CTU_NXHH\""));
            }
            finally { Dong(f); }
        }

        [Fact]
        public void LineButtons_AddAndDeleteGridLines_TheDatabaseChangesOnSave()
        {
            Form f = Mo();
            try
            {
                Phieu(1, "VT8", "GG0001", "VT01", 4m, 100m, "VT02", 2m, 50m);
                TimKiem(f);
                TestData.Nhan(f, "tbbtnEdit");
                IFS2008_DataGridView g = Luoi(f);
                // On the loaded two-line voucher, btnAdd appends a third row with the cursor in
                // its item cell.
                TestData.Nhan(f, "btnAdd");
                Assert.Equal(3, g.Rows.Count);
                Assert.Equal("MA_VTU", g.CurrentCell.OwningColumn.Name);
                Assert.Equal(2, g.CurrentRow.Index);
                // The first delete takes the new empty current row; the second takes VT01 after
                // moving to it, leaving VT02 at 2 × 50 = 100.
                TestData.Nhan(f, "btnDelete");
                Assert.Equal(2, g.Rows.Count);
                g.CurrentCell = g.Rows[Hang(g, "VT01")].Cells["SO_LUONG"];
                TestData.Nhan(f, "btnDelete");
                Assert.Equal(1, g.Rows.Count);
                Assert.Equal("VT02", g.Rows[0].Cells["MA_VTU"].Value);
                Assert.Equal(100m, Tong(f));
                // Grid deletes touch no table before Save: two lines are still stored.
                Assert.Equal(2L, TestData.Scalar("SELECT COUNT(*) FROM \"HDON_NX\""));
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                Assert.Equal("VT02", TestData.Scalar("SELECT string_agg(\"MA_VTU\", ',') FROM \"HDON_NX\""));
            }
            finally { Dong(f); }
        }

        [Fact]
        public void Lookups_F3SearchF9CatalogAndTheLastNumberDialog()
        {
            Form f = Mo();
            try
            {
                // The last-number dialog is modal, so its handler is set up before the
                // double-click that opens it; it sets the VT8 counter to GG0007 and saves.
                using (KhiMo<frmCNCT_VTHH_SCTC>(d =>
                {
                    DataGridView dgr = Tim<DataGridView>(d, "dgrDM_CTUKT");
                    dgr.Rows.Cast<DataGridViewRow>().First(r => "VT8".Equals(r.Cells["MA_CTU"].Value)).Cells["LAST_CTU"].Value = "GG0007";
                    Tim<Button>(d, "btnSave").PerformClick();
                }))
                    typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(Tim<TextBox>(f, "txtLAST_CTU"), new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) });
                // The form shows the new counter, and Add then numbers the next voucher GG0008.
                Assert.Equal("GG0007", Tim<TextBox>(f, "txtLAST_CTU").Text);
                TestData.Nhan(f, "tbbtnAdd");
                Assert.Equal("GG0008", Tim<TextBox>(f, "txtSoPhieuXuat").Text);

                Control dtpn = Tim<Control>(f, "cbbDTPhapNhan");
                // F3 on the partner box opens the search window; the handler types KH01 and
                // chooses it.
                using (KhiMo<frmSearch2>(s => { Tim<TextBox>(s, "txtTimKiem").Text = "KH01"; Tim<Button>(s, "btnChon").PerformClick(); }))
                    Phim(dtpn, Keys.F3);
                Assert.Equal("KH01", dtpn.Text);

                Control kho = Tim<Control>(f, "cbbKho");
                // F9 opens the warehouse catalog as an MDI child rather than a modal dialog, so it
                // is found in MdiChildren after the call returns and K02 is chosen there.
                Phim(kho, Keys.F9);
                Form dm = TestSession.Main.MdiChildren.First(x => x.Name == "frmDM_KHO");
                DataGridView dgrDm = Tim<DataGridView>(dm, "dgrDanhMuc");
                dgrDm.CurrentCell = dgrDm.Rows.Cast<DataGridViewRow>().First(r => "K02".Equals(r.Cells["MA_KHO"].Value)).Cells["MA_KHO"];
                Tim<Button>(dm, "btnChon").PerformClick();
                Assert.Equal("K02", kho.Text);
            }
            finally { Dong(f); }
        }

        [Fact]
        public void F3_InTheCostItemCell_PutsTheChosenCode()
        {
            // The cost item catalog is replaced by two known codes, so the search picks from
            // exactly CP01 and CP02.
            Form f = Mo("DELETE FROM \"DM_KMCP\"; INSERT INTO \"DM_KMCP\" VALUES ('CP01','Chi phí một'),('CP02','Chi phí hai')");
            try
            {
                Them(f, "VT01", 2m, 100m);
                IFS2008_DataGridView g = Luoi(f);
                // Moving to the MA_KMCP cell brings up its lookup box, the visible one that F3 is
                // sent to.
                g.CurrentCell = g.Rows[0].Cells["MA_KMCP"];
                using (KhiMo<frmSearch2>(s => { Tim<TextBox>(s, "txtTimKiem").Text = "CP02"; Tim<Button>(s, "btnChon").PerformClick(); }))
                    Phim(g.Controls.OfType<IFS2008_cbbListview>().First(c => c.Visible), Keys.F3);
                Assert.Equal("CP02", g.Rows[0].Cells["MA_KMCP"].Value);
            }
            finally { Dong(f); }
        }

        [Fact]
        public void Print_OpensTheIssueDialogWithLinesPaddedTo17Rows_AndXemShowsThePreview()
        {
            Form f = Mo();
            try
            {
                // Two lines, VT01 and VT02, which the print data pads to 17 detail rows.
                Phieu(1, "VT8", "GG0001", "VT01", 2m, 100m, "VT02", 3m, 50m);
                TimKiem(f);
                string rpt = null;
                int chiTiet = -1, xem = -1;
                object dong1 = null;
                using (KhiMo<frmInBS_XHH>(d =>
                {
                    rpt = d._dataRPT.FileNameRPT;
                    chiTiet = d._dataRPT.DataTableDetail.Rows.Count;
                    // The first three detail rows are the two lines and one blank pad row; sorted,
                    // the blank comes first, giving ",VT01,VT02".
                    dong1 = string.Join(",", d._dataRPT.DataTableDetail.Rows.Cast<System.Data.DataRow>().Take(3).Select(r => r["MA_VTU"].ToString()).OrderBy(x => x));
                    // The preview reads StartupPath + FileNameRPT; under the test host StartupPath is
                    // the host's folder, so the name leads from there to the report beside the tests.
                    d._dataRPT.FileNameRPT = "\\" + string.Concat(Enumerable.Repeat("..\\", Application.StartupPath.Count(ch => ch == '/')))
                        + AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + rpt;
                    // The preview is modal too and opens from the dialog's button, so its handler
                    // is nested and set before the click; it counts the preview rows, 17 again.
                    using (KhiMo<frmPrintPreviewVTHH>(p => xem = Tim<DataGridView>(p, "dgrData").Rows.Count))
                        Tim<Button>(d, "btnPrivew").PerformClick();
                }))
                    TestData.Nhan(f, "tbbtnPrint");
                // One comparison of report name, detail count, first rows and preview count, so a
                // mismatch shows all four values.
                Assert.Equal("\\RPT\\VTHH\\PhieuNhapKho.rpt 17 ,VT01,VT02 17", rpt + " " + chiTiet + " " + dong1 + " " + xem);
            }
            finally { Dong(f); }
        }

        [Fact]
        public void LockedPeriod_RefusesEditDeleteAndSave()
        {
            // Lock row for VT8 in the year and month of Ngay, in place before the form opens.
            Form f = Mo("INSERT INTO \"KHOASO\" VALUES (2026,3,'VT8','1')");
            try
            {
                Phieu(1, "VT8", "GG0001", "VT01", 1m, 100m);
                TimKiem(f);
                // Edit is refused with a message and the grid stays read-only.
                TestData.Nhan(f, "tbbtnEdit");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép sửa đổi chứng từ.", alert.LastMessage);
                Assert.True(Luoi(f).ReadOnly);
                // Yes, so the refusal comes from the lock and not from a declined confirmation.
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(f, "tbbtnDel");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép xóa chứng từ.", alert.LastMessage);
                alert.Answer = DialogResult.OK;
                // Add itself is allowed; only Save is refused, and no header or line joins the
                // seeded one.
                Them(f, "VT01", 1m, 10m);
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép lưu chứng từ.", alert.LastMessage);
                Assert.Equal(1L, TestData.Scalar("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                Assert.Equal(1L, TestData.Scalar("SELECT COUNT(*) FROM \"HDON_NX\""));
            }
            finally { Dong(f); }
        }

        [Fact]
        public void Save_RefusesAMissingWarehouseAndUnknownCodes()
        {
            Form f = Mo();
            try
            {
                // Each step mends the previous fault and brings in the next, so the messages
                // follow the save's order of checks: warehouse, partner, movement type.
                Them(f, "VT01", 1m, 10m);
                Tim<Control>(f, "cbbKho").Text = "";
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Bạn hãy chọn kho.", alert.LastMessage);
                // An unknown warehouse code gets the same message as an empty one.
                Tim<Control>(f, "cbbKho").Text = "K99";
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Bạn hãy chọn kho.", alert.LastMessage);
                Tim<Control>(f, "cbbKho").Text = "K01";
                Tim<Control>(f, "cbbDTPhapNhan").Text = "KH99";
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Mã Đối tượng pháp nhân không đúng.", alert.LastMessage);
                Tim<Control>(f, "cbbDTPhapNhan").Text = "KH01";
                Tim<Control>(f, "cbbPTNX").Text = "XX99";
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Mã Phương thức nhập xuất không đúng.", alert.LastMessage);
                Assert.Equal(0L, TestData.Scalar("SELECT COUNT(*) FROM \"CTU_NXHH\""));
            }
            finally { Dong(f); }
        }

        [Fact]
        public void Save_AsksBeforeUsingANumberThatExists()
        {
            Form f = Mo();
            try
            {
                // GG0001 is taken while the counter is still at GG0000, so Add proposes GG0001
                // again.
                Phieu(1, "VT8", "GG0001", "VT01", 1m, 100m);
                Them(f, "VT02", 1m, 10m);
                Assert.Equal("GG0001", Tim<TextBox>(f, "txtSoPhieuXuat").Text);
                // No at the duplicate question leaves the tables as they are; Yes then saves a
                // second voucher with the same number.
                alert.Answer = DialogResult.No;
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alert.LastMessage);
                Assert.Equal(1L, TestData.Scalar("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal(2L, TestData.Scalar("SELECT COUNT(*) FROM \"CTU_NXHH\" WHERE \"SO_CTU\"='GG0001'"));
            }
            finally { Dong(f); }
        }

        [Fact]
        public void Save_RefusesNumbersTooLarge_AndSavesOnceTheyAreMended()
        {
            Form f = Mo();
            try
            {
                // 1,000,000,000 × 1,000,000 = 10^15 is refused with the quantity-or-price message.
                Them(f, "VT01", 1000000000m, 1000000m);
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Số lượng hoặc đơn giá nhập quá lớn. Làm ơn nhập lại.", alert.LastMessage);
                IFS2008_DataGridView g = Luoi(f);
                // With price 0 the amount is zero, yet a quantity of 10^14 alone is refused with
                // the general too-large message, and nothing is saved.
                Nhap(g, 0, "DON_GIA1", 0);
                Nhap(g, 0, "SO_LUONG", 100000000000000m);
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Số quá lớn. Làm ơn nhập lại.", alert.LastMessage);
                Assert.Equal(0L, TestData.Scalar("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                // Mended values 5 × 10 save with TIEN_HANG 50.
                Nhap(g, 0, "SO_LUONG", 5);
                Nhap(g, 0, "DON_GIA1", 10);
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal(50m, TestData.Scalar("SELECT \"TIEN_HANG\" FROM \"HDON_NX\""));
            }
            finally { Dong(f); }
        }
    }
}
