/*
 * Covers the issue-for-use voucher form (frmXuatSuDung, type VT6), using the form as the menu
 * opens it. Most tests write vouchers straight into CTU_NXHH and HDON_NX with Phieu, load them
 * through TimKiem, and then act through the toolbar. ThemPhieu builds new vouchers through the
 * controls instead, with Nhap typing into cells so the form's edit handlers run. Mo resets the
 * catalog and vouchers, runs any extra SQL, and only then opens the form, so its first load sees
 * that state. Dong closes all windows, declining saves, and clears vouchers. Modal dialogs are
 * handled by KhiMo callbacks registered before the blocking call.
 */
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
        /// <summary>
        /// The date given to every voucher written by Phieu or ThemPhieu, so all of them fall in
        /// one month. The closing-period test depends on this.
        /// </summary>
        static readonly DateTime Ngay = new DateTime(2026, 3, 10);

        /// <summary>
        /// Searches nested containers. A missing name makes the [0] index throw.
        /// </summary>
        static T C<T>(Control f, string ten) where T : Control
        {
            return (T)f.Controls.Find(ten, true)[0];
        }

        static IFS2008_DataGridView Luoi(Form f) { return C<IFS2008_DataGridView>(f, "dgrChiTiet"); }

        /// <summary>Types a value into a cell: a lookup cell through its box, a number cell through its editor.</summary>
        static void Nhap(DataGridView g, int dong, string cot, object giaTri)
        {
            // The cell is made current first, because the lookup box or editor appears only for
            // the current cell.
            g.CurrentCell = g.Rows[dong].Cells[cot];
            IFS2008_cbbListview cbo = g.Controls.OfType<IFS2008_cbbListview>().FirstOrDefault(c => c.Visible);
            // A visible lookup box means a code column, so the value is typed into the box.
            // Otherwise the cell editor is used, and EndEdit commits the value so the form
            // recomputes the line.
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
                // Matches either the form's Name or its class name, and it must be visible.
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => (x.Name == ten || x.GetType().Name == ten) && x.Visible);
                if (f == null) return;
                // The handler unhooks itself before acting, so the action runs once. Idle keeps
                // firing inside a modal dialog's own message loop, which is why this works while
                // ShowDialog blocks.
                Application.Idle -= h;
                act(f);
            };
            Application.Idle += h;
        }

        static void Goi(Control c, string su, EventArgs e)
        {
            // The method is looked up on Control, and Invoke still dispatches virtually, so an
            // override on the control runs. The lookup has no argument types, so it relies on the
            // name having a single overload.
            typeof(Control).GetMethod(su, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        /// <summary>A voucher written straight into the tables: header and lines (item, quantity, amount).</summary>
        static void Phieu(int key, string maCtu, string so, string nx, string kho, params object[] dong)
        {
            // Receipts (N) get method NK01 and issues get XS01. The description is "Phiếu "
            // followed by the number.
            TestData.Exec("INSERT INTO \"CTU_NXHH\" (\"PR_KEY\",\"MA_CTU\",\"SO_CTU\",\"NGAY_CTU\",\"NGAY_VAOSO\",\"NHAP_XUAT\",\"MA_KHO\",\"MA_PTNX\",\"DIEN_GIAI\",\"USER_NAME\",\"MA_DONVI\") " +
                "VALUES (@p0,@p1,@p2,@p3,@p3,@p4,@p5,@p6,'Phiếu ' || @p2,'admin','1')", key, maCtu, so, Ngay, nx, kho, nx == "N" ? "NK01" : "XS01");
            for (int i = 0; i < dong.Length; i += 3)
                TestData.Exec("INSERT INTO \"HDON_NX\" (\"PR_KEY\",\"FR_KEY\",\"MA_VTU\",\"TEN_VTU\",\"MA_DVT\",\"MA_DVT1\",\"SO_LUONG\",\"SO_LUONG1\",\"TIEN_VON\",\"GIA_VON\",\"DGIA_VON\",\"TKNO_TVON\",\"TKCO_TVON\",\"MA_LOHANG\") " +
                    "VALUES (@p0,@p1,@p2,@p2,'CAI','CAI',@p3,@p3,@p4,@p5,@p6,@p7,@p8,'')", key * 10 + i / 3, key, dong[i], dong[i + 1], dong[i + 2],
                    nx == "N" ? 0m : (decimal)dong[i + 2], nx == "N" ? 0m : (decimal)dong[i + 2] / (decimal)dong[i + 1], nx == "N" ? "1561" : "632", nx == "N" ? "331" : "1561");
        }

        static Form Mo(params string[] sql)
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            foreach (string s in sql) TestData.Exec(s);
            return TestData.Mo("frmXuatSuDung");
        }

        /// <summary>
        /// Starts the VT6 counter at XS0002, to match a voucher written with that number.
        /// </summary>
        const string SO_CUOI = "INSERT INTO \"DM_SOCTU\" VALUES ('VT6',2026,'1','XS0002')";

        /// <summary>Search: the filter window lists the vouchers of the type into the list.</summary>
        static DataGridView TimKiem(Form f)
        {
            TestData.Nhan(f, "tbbtnSearch");
            return C<DataGridView>(f, "dgrLeft");
        }

        /// <summary>
        /// Other MDI children, such as filter or catalog windows, are closed first with OK. The
        /// form itself is closed with No so an open add or edit is dropped. The null and IsDisposed
        /// check covers a setup that failed before the form opened.
        /// </summary>
        static void Dong(Form f)
        {
            foreach (Form x in TestSession.Main.MdiChildren)
                if (x != f) x.Close();
            alert.Answer = DialogResult.OK;
            if (f != null && !f.IsDisposed) { alert.Answer = DialogResult.No; f.Close(); }
            alert.Answer = DialogResult.OK;
            TestData.XoaChungTu();
        }

        /// <summary>Add, then the header and the lines (item, quantity and, when given, cost price by hand).</summary>
        static void ThemPhieu(Form f, params object[] dong)
        {
            // The header is set only after the add step, while it is editable. Both date fields
            // get Ngay so the voucher falls in the month of the written vouchers.
            TestData.Nhan(f, "tbbtnAdd");
            C<IFS2008_cbbListview_Label>(f, "cbbKho").Text = "K01";
            C<IFS2008_cbbListview_Label>(f, "cbbPTNX").Text = "XS01";
            C<IFS2008_cbbListview_Label>(f, "cbbDTPhapNhan").Text = "KH01";
            C<IFS2008_DateTextBox>(f, "txtNgayNhapXuat").Date_DatabaseType = Ngay;
            C<IFS2008_DateTextBox>(f, "txtNgayHT").Date_DatabaseType = Ngay;
            // Triples mean a cost price given by hand, so chkSUAGIAVON is ticked to allow typing
            // DGIA_VON. With only item and quantity (two values) the box stays clear, and the
            // single pass of the loop skips the cost.
            C<CheckBox>(f, "chkSUAGIAVON").Checked = dong.Length > 2;
            IFS2008_DataGridView g = Luoi(f);
            for (int i = 0; i < dong.Length; i += 3)
            {
                TestData.Nhan(f, "btnAdd");
                int r = g.Rows.Count - 1;
                Nhap(g, r, "MA_VTU", dong[i]);
                // The unit cost goes in before the quantity, so entering the quantity computes the
                // line cost from it.
                if (i + 2 < dong.Length) Nhap(g, r, "DGIA_VON", dong[i + 2]);
                Nhap(g, r, "SO_LUONG", dong[i + 1]);
            }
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
                // With no voucher the last number is the zero value of the XS series, and the
                // warehouse label reads as an issue warehouse.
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
                // Puts 50 units of VT01 in K01. The label reads 50 before saving and 50 − 3 = 47
                // after.
                TestData.Exec("INSERT INTO \"TON_HHOA\" VALUES (2026,'1','K01','VT01',50,5000)");
                // VT02 is 2 at unit cost 40 and VT01 is 3 at unit cost 100, so the costs are 80
                // and 300, and the total is 380.
                ThemPhieu(f, "VT02", 2m, 40m, "VT01", 3m, 100m);
                Assert.Equal("50", C<Label>(f, "lblTonSoLuong").Text);
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal("XS0001", TestData.Scalar("SELECT \"SO_CTU\" FROM \"CTU_NXHH\" WHERE \"MA_CTU\"='VT6' AND \"NHAP_XUAT\"='X' AND \"MA_KHO\"='K01' AND \"MA_PTNX\"='XS01'"));
                Assert.Equal(2L, TestData.Scalar("SELECT COUNT(*) FROM \"HDON_NX\""));
                Assert.Equal(300m, TestData.Scalar("SELECT \"GIA_VON\" FROM \"HDON_NX\" WHERE \"MA_VTU\"='VT01' AND \"SO_LUONG\"=3 AND \"TKNO_TVON\"='632'"));
                Assert.Equal("XS0001", TestData.Scalar("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT6'"));
                Assert.Equal("XS0001", C<TextBox>(f, "txtLAST_CTU").Text);
                Assert.Equal(380m, C<IFS2008_TextBoxNumberUnderline>(f, "txtTongTienHang").TextBoxNumber.Value);
                IFS2008_DataGridView g = Luoi(f);
                // Moving to VT02 first makes the move to VT01 a real change of current cell. That
                // change updates the stock label, which then reads the saved issue.
                g.CurrentCell = g.Rows[TestData.Hang(g, "VT02")].Cells["SO_LUONG"];
                g.CurrentCell = g.Rows[TestData.Hang(g, "VT01")].Cells["SO_LUONG"];
                Assert.Equal("47", C<Label>(f, "lblTonSoLuong").Text);
                DataGridView left = C<DataGridView>(f, "dgrLeft");
                Assert.Equal(1, left.Rows.Count);
                Assert.Equal("XS0001", left.Rows[0].Cells["SO_CTU"].Value);
            }
            finally { Dong(f); }
        }
    
        [Fact]
        public void Search_ListsVouchersOfTheType_AndShowsTheChosenOne()
        {
            Form f = Mo();
            try
            {
                Phieu(1, "VT6", "XS0001", "X", "K01", "VT01", 2m, 200m);
                // Two VT6 vouchers and one VT5. Only the two VT6 vouchers are listed, and the
                // first is shown on load.
                Phieu(2, "VT6", "XS0002", "X", "K02", "VT02", 1m, 50m);
                Phieu(3, "VT5", "XK0001", "X", "K01", "VT01", 1m, 100m);
                DataGridView left = TimKiem(f);
                Assert.Equal(2, left.Rows.Count);
                Assert.Equal("XS0001", C<TextBox>(f, "txtSoPhieuXuat").Text);
                left.CurrentCell = left.Rows[1].Cells["SO_CTU"];
                Assert.Equal("XS0002", C<TextBox>(f, "txtSoPhieuXuat").Text);
                Assert.Equal("K02", C<Control>(f, "cbbKho").Text);
                Assert.Equal("VT02", Luoi(f).Rows[0].Cells["MA_VTU"].Value);
                Assert.Equal(1, Luoi(f).Rows.Count);
            }
            finally { Dong(f); }
        }

        [Fact]
        public void EditLineSave_UpdatesTheLineAndRebuildsEntries()
        {
            Form f = Mo();
            try
            {
                Phieu(1, "VT6", "XS0001", "X", "K01", "VT01", 4m, 400m, "VT02", 2m, 100m);
                // Entry 99 is old and not built by the form. The save should remove it and write
                // one 632 / 1561 entry per line.
                TestData.Exec("INSERT INTO \"SLGOC\" (\"PR_KEY\",\"CTNX_ID\",\"HDNX_ID\",\"SO_TIEN\") VALUES (99,1,10,1)");
                TimKiem(f);
                TestData.Nhan(f, "tbbtnEdit");
                // The quantity goes from 4 to 5 at the written unit cost of 100, so the line cost
                // becomes 500 in the grid before the save.
                Nhap(Luoi(f), TestData.Hang(Luoi(f), "VT01"), "SO_LUONG", 5);
                Assert.Equal(500m, Convert.ToDecimal(Luoi(f).Rows[TestData.Hang(Luoi(f), "VT01")].Cells["GIA_VON"].Value));
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                Assert.Equal(500m, TestData.Scalar("SELECT \"GIA_VON\" FROM \"HDON_NX\" WHERE \"PR_KEY\"=10 AND \"SO_LUONG\"=5"));
                Assert.Equal(0L, TestData.Scalar("SELECT COUNT(*) FROM \"SLGOC\" WHERE \"PR_KEY\"=99"));
                Assert.Equal(2L, TestData.Scalar("SELECT COUNT(*) FROM \"SLGOC\" WHERE \"CTNX_ID\"=1 AND \"TK_NO\"='632' AND \"TK_CO\"='1561' AND \"MA_CTU\"='VT6'"));
            }
            finally { Dong(f); }
        }

        [Fact]
        public void CopySave_MakesASecondVoucherWithTheNextNumberAndTheSameLines()
        {
            Form f = Mo(SO_CUOI);
            try
            {
                // Written as XS0002, matching SO_CUOI. The copy then takes XS0003.
                Phieu(1, "VT6", "XS0002", "X", "K01", "VT01", 4m, 400m, "VT02", 2m, 100m);
                TimKiem(f);
                // An edit-save round with no change comes before the copy, so the copy starts from
                // a saved, displayed voucher.
                TestData.Nhan(f, "tbbtnEdit");
                TestData.Nhan(f, "tbbtnSave");
                TestData.Nhan(f, "tbbtnCopy");
                Assert.Equal("XS0003", C<TextBox>(f, "txtSoPhieuXuat").Text);
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                object key = TestData.Scalar("SELECT \"PR_KEY\" FROM \"CTU_NXHH\" WHERE \"SO_CTU\"='XS0003' AND \"MA_KHO\"='K01'");
                Assert.Equal("VT01:4.0000,VT02:2.0000", TestData.Scalar("SELECT string_agg(\"MA_VTU\" || ':' || \"SO_LUONG\", ',' ORDER BY \"MA_VTU\") FROM \"HDON_NX\" WHERE \"FR_KEY\"=@p0", key));
                // The copy gets its own lines with the same quantities, balanced entries, and the
                // counter moved to its number.
                Assert.Equal(0L, TestData.DinhKhoanLechDong("XS0003"));
                Assert.Equal("XS0003", TestData.Scalar("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT6'"));
                Assert.Equal(2, C<DataGridView>(f, "dgrLeft").Rows.Count);
            }
            finally { Dong(f); }
        }

        [Fact]
        public void Delete_RemovesLinesEntriesHeader_AndStepsTheCounterBack()
        {
            Form f = Mo(SO_CUOI);
            try
            {
                Phieu(1, "VT6", "XS0001", "X", "K01", "VT01", 1m, 100m);
                Phieu(2, "VT6", "XS0002", "X", "K01", "VT01", 4m, 400m, "VT02", 2m, 100m);
                // An entry tied to voucher 2 that should go with it on delete.
                TestData.Exec("INSERT INTO \"SLGOC\" (\"PR_KEY\",\"CTNX_ID\",\"HDNX_ID\",\"SO_TIEN\") VALUES (99,2,20,400)");
                DataGridView left = TimKiem(f);
                // XS0002, the higher number, is chosen and deleted after a Yes confirmation. The
                // counter steps back from XS0002 to XS0001.
                left.CurrentCell = left.Rows[1].Cells["SO_CTU"];
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(f, "tbbtnDel");
                Assert.Equal(0L, TestData.Scalar("SELECT COUNT(*) FROM \"HDON_NX\" WHERE \"FR_KEY\"=2"));
                Assert.Equal(0L, TestData.Scalar("SELECT COUNT(*) FROM \"SLGOC\""));
                Assert.Equal(1L, TestData.Scalar("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                Assert.Equal("XS0001", TestData.Scalar("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT6'"));
                Assert.Equal("XS0001", C<TextBox>(f, "txtLAST_CTU").Text);
                Assert.Equal(1, left.Rows.Count);
            }
            finally { Dong(f); }
        }

        [Fact]
        public void Cancel_DuringAddOrEdit_ShowsTheSavedVoucherAndWritesNothing()
        {
            Form f = Mo();
            try
            {
                Phieu(1, "VT6", "XS0001", "X", "K01", "VT01", 4m, 400m);
                TimKiem(f);
                TestData.Nhan(f, "tbbtnAdd");
                Assert.Equal(0, Luoi(f).Rows.Count);
                // Cancel on the save question keeps the form open in add mode. The question text
                // is checked, and the form is not disposed.
                alert.Answer = DialogResult.Cancel;
                f.Close();
                Assert.Equal("Bạn có lưu không?", alert.LastMessage);
                Assert.False(f.IsDisposed);
                alert.Answer = DialogResult.OK;
                // Cancel leaves add and shows the saved XS0001 again.
                TestData.Nhan(f, "tbbtnCancel");
                Assert.Equal("XS0001", C<TextBox>(f, "txtSoPhieuXuat").Text);
                TestData.Nhan(f, "tbbtnEdit");
                // The quantity is changed to 9 and cancelled. The grid shows the saved 4 in its
                // two-decimal format, and the table is unchanged.
                Nhap(Luoi(f), 0, "SO_LUONG", 9);
                TestData.Nhan(f, "tbbtnCancel");
                Assert.Equal("4.00", Luoi(f).Rows[0].Cells["SO_LUONG"].FormattedValue);
                Assert.True(Luoi(f).ReadOnly);
                Assert.Equal(4m, TestData.Scalar("SELECT \"SO_LUONG\" FROM \"HDON_NX\""));
                Assert.Equal(1L, TestData.Scalar("SELECT COUNT(*) FROM \"CTU_NXHH\""));
            }
            finally { Dong(f); }
        }

        [Fact]
        public void LineButtons_AddALine_AndDeleteASavedLineOnSave()
        {
            Form f = Mo();
            try
            {
                Phieu(1, "VT6", "XS0001", "X", "K01", "VT01", 4m, 400m, "VT02", 2m, 100m);
                TestData.Exec("INSERT INTO \"SLGOC\" (\"PR_KEY\",\"CTNX_ID\",\"HDNX_ID\",\"SO_TIEN\") VALUES (99,1,10,400)");
                TimKiem(f);
                TestData.Nhan(f, "tbbtnEdit");
                // The new row's code column becomes current. The first delete removes that empty
                // row.
                TestData.Nhan(f, "btnAdd");
                Assert.Equal(3, Luoi(f).Rows.Count);
                Assert.Equal("MA_VTU", Luoi(f).CurrentCell.OwningColumn.Name);
                TestData.Nhan(f, "btnDelete");
                Assert.Equal(2, Luoi(f).Rows.Count);
                Luoi(f).CurrentCell = Luoi(f).Rows[TestData.Hang(Luoi(f), "VT01")].Cells["SO_LUONG"];
                TestData.Nhan(f, "btnDelete");
                Assert.Equal(1, Luoi(f).Rows.Count);
                Assert.Equal(2L, TestData.Scalar("SELECT COUNT(*) FROM \"HDON_NX\""));
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("VT02", TestData.Scalar("SELECT string_agg(\"MA_VTU\", ',') FROM \"HDON_NX\""));
                Assert.Equal(0L, TestData.Scalar("SELECT COUNT(*) FROM \"SLGOC\" WHERE \"HDNX_ID\" = 10"));
            }
            finally { Dong(f); }
        }

        [Fact]
        public void Lookups_F3Search_F9Catalog_AndTheLastNumberDialog()
        {
            Form f = Mo();
            try
            {
                TestData.Nhan(f, "tbbtnAdd");
                IFS2008_cbbListview_Label kho = C<IFS2008_cbbListview_Label>(f, "cbbKho");
                // The search box is typed with K02 and the choice confirmed. The callback must be
                // registered before F3, which blocks on the modal search.
                KhiMo("frmSearch2", s => { C<TextBox>(s, "txtTimKiem").Text = "K02"; C<Button>(s, "btnChon").PerformClick(); });
                Goi(kho, "OnKeyDown", new KeyEventArgs(Keys.F3));
                Assert.Equal("K02", kho.Text);
                // The second column of the lookup carries the chosen warehouse's name.
                Assert.Equal("Kho hai", kho.col2ListviewValue);

                IFS2008_cbbListview_Label ptnx = C<IFS2008_cbbListview_Label>(f, "cbbPTNX");
                // F9 on the method field opens the method catalog as an MDI child, not as a modal
                // dialog.
                Goi(ptnx, "OnKeyDown", new KeyEventArgs(Keys.F9));
                Form dm = TestSession.Main.MdiChildren.First(x => x.Name == "frmDM_PTNX");
                DataGridView g = C<DataGridView>(dm, "dgrDanhMuc");
                g.CurrentCell = g.Rows.Cast<DataGridViewRow>().First(r => "XS01".Equals(r.Cells["MA_PTNX"].Value)).Cells["MA_PTNX"];
                C<Button>(dm, "btnChon").PerformClick();
                Assert.Equal("XS01", ptnx.Text);

                TestData.Nhan(f, "tbbtnCancel");
                // The double-click on the last-number field opens the counter dialog modally. The
                // callback sets VT6 to XS0041, saves and closes, so the next add gives XS0042.
                KhiMo("frmCNCT_VTHH_SCTC", s =>
                {
                    DataGridView d = C<DataGridView>(s, "dgrDM_CTUKT");
                    d.Rows.Cast<DataGridViewRow>().First(r => "VT6".Equals(r.Cells["MA_CTU"].Value)).Cells["LAST_CTU"].Value = "XS0041";
                    C<Button>(s, "btnSave").PerformClick();
                    s.Close();
                });
                Goi(C<TextBox>(f, "txtLAST_CTU"), "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
                Assert.Equal("XS0041", C<TextBox>(f, "txtLAST_CTU").Text);
                TestData.Nhan(f, "tbbtnAdd");
                Assert.Equal("XS0042", C<TextBox>(f, "txtSoPhieuXuat").Text);
            }
            finally { Dong(f); }
        }

        [Fact]
        public void Print_OpensTheIssueSlipDialog_AndPreviewShowsTheLines()
        {
            Form f = Mo();
            try
            {
                Phieu(1, "VT6", "XS0001", "X", "K01", "VT01", 4m, 400m, "VT02", 2m, 100m);
                TimKiem(f);
                TestData.Nhan(f, "tbbtnPrint");
                // The print step leaves frmInBS_XHH as an MDI child with the issue-slip report
                // path.
                frmInBS_XHH inPhieu = (frmInBS_XHH)TestSession.Main.MdiChildren.First(x => x is frmInBS_XHH);
                Assert.Equal("\\RPT\\VTHH\\PhieuXuatKho.rpt", inPhieu._dataRPT.FileNameRPT);
                // The preview reads StartupPath + FileNameRPT; under the test host StartupPath is the
                // host's folder, so the path is taken back to the test output, which holds RPT.
                inPhieu._dataRPT.FileNameRPT = "\\" + string.Concat(Enumerable.Repeat("..\\", Application.StartupPath.Count(ch => ch == '/')))
                    + AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + inPhieu._dataRPT.FileNameRPT;
                // Both values are filled inside the modal preview callback and read after it
                // closes.
                int dong = -1;
                string ten = null;
                KhiMo("frmPrintPreviewVTHH", p =>
                {
                    DataGridView d = C<DataGridView>(p, "dgrData");
                    dong = d.Rows.Count;
                    ten = string.Join(",", d.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells["MA_VTU"].Value)).OrderBy(m => m));
                    p.Close();
                });
                TestData.Nhan(inPhieu, "btnPrivew");
                Assert.Equal(2, dong);
                Assert.Equal("VT01,VT02", ten);
            }
            finally { Dong(f); }
        }

        [Fact]
        public void ApGia_OnSaveByAverage_AndRefreshByFifo_ShowsStock()
        {
            Form f = null;
            try
            {
                // Two receipts of 10 units each, at 1000 and 2000, under keys 1 and 2. The issue
                // added by ThemPhieu is therefore expected under key 3.
                f = Mo("UPDATE \"BIEN_HT\" SET \"GIA_TRI\"='True' WHERE \"MA_BIEN\"='APGIAPXTD'");
                Phieu(1, "VT1", "NK0001", "N", "K01", "VT01", 10m, 1000m);
                Phieu(2, "VT1", "NK0002", "N", "K01", "VT01", 10m, 2000m);
                ThemPhieu(f, "VT01", 15m);
                Assert.Equal("20", C<Label>(f, "lblTonSoLuong").Text);
                TestData.Nhan(f, "tbbtnSave");
                // Average cost is (1000 + 2000) / 20 = 150 per unit, so 15 units cost 2250.
                Assert.Equal("150.0000|2250.00", TestData.Scalar("SELECT \"DGIA_VON\" || '|' || \"GIA_VON\" FROM \"HDON_NX\" WHERE \"FR_KEY\"=3"));
                // The form is reopened so the new costing setting is read when it loads.
                f.Close();

                TestData.Exec("UPDATE \"BIEN_HT\" SET \"GIA_TRI\"='3' WHERE \"MA_BIEN\"='PPTINHGV_VTHH'");
                f = TestData.Mo("frmXuatSuDung");
                TimKiem(f);
                TestData.Nhan(f, "tbbtnRefresh");
                Assert.Equal("Áp giá thành công.", alert.LastMessage);
                // First in, first out takes 10 units at 100 and 5 at 200, so the cost is 1000 +
                // 1000 = 2000, and 2000 / 15 = 133.3333 per unit. The grid shows the same 2000
                // with grouping.
                Assert.Equal("133.3333|2000.00", TestData.Scalar("SELECT \"DGIA_VON\" || '|' || \"GIA_VON\" FROM \"HDON_NX\" WHERE \"FR_KEY\"=3"));
                Assert.Equal("2,000.00", Luoi(f).Rows[0].Cells["GIA_VON"].FormattedValue);
            }
            finally
            {
                // Both settings go back to their defaults even on failure, so later tests price
                // the usual way.
                TestData.Exec("UPDATE \"BIEN_HT\" SET \"GIA_TRI\"='False' WHERE \"MA_BIEN\"='APGIAPXTD';" +
                    "UPDATE \"BIEN_HT\" SET \"GIA_TRI\"='2' WHERE \"MA_BIEN\"='PPTINHGV_VTHH'");
                Dong(f);
            }
        }

        [Fact]
        public void LockedPeriod_RefusesEditDeleteAndSave()
        {
            // Closes the month of Ngay for VT6 before the form opens.
            Form f = Mo("INSERT INTO \"KHOASO\" VALUES (2026,3,'VT6','1')");
            try
            {
                Phieu(1, "VT6", "XS0001", "X", "K01", "VT01", 4m, 400m);
                TimKiem(f);
                TestData.Nhan(f, "tbbtnEdit");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép sửa đổi chứng từ.", alert.LastMessage);
                // A refused edit leaves the lines read-only. A refused delete keeps the line, and
                // a refused save writes no new header.
                Assert.True(Luoi(f).ReadOnly);
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(f, "tbbtnDel");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép xóa chứng từ.", alert.LastMessage);
                Assert.Equal(1L, TestData.Scalar("SELECT COUNT(*) FROM \"HDON_NX\""));
                ThemPhieu(f, "VT01", 1m);
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép lưu chứng từ.", alert.LastMessage);
                Assert.Equal(1L, TestData.Scalar("SELECT COUNT(*) FROM \"CTU_NXHH\""));
            }
            finally { Dong(f); }
        }

        [Fact]
        public void Checks_MissingWarehouseUnknownCodeNumberTooLargeDuplicateNumber()
        {
            Form f = Mo();
            try
            {
                Phieu(1, "VT6", "XS0001", "X", "K01", "VT01", 4m, 400m);
                // A quantity of 1000 is given without a hand cost. Each check that follows refuses
                // the save with its own message.
                ThemPhieu(f, "VT01", 1000m);
                Control kho = C<Control>(f, "cbbKho");
                kho.Text = "";
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Bạn hãy chọn kho.", alert.LastMessage);
                kho.Text = "K01";
                C<Control>(f, "cbbPTNX").Text = "ZZ";
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Mã Phương thức nhập xuất không đúng.", alert.LastMessage);
                C<Control>(f, "cbbPTNX").Text = "XS01";
                // A price of 10^12 goes straight into the cell and is refused as too large.
                // Setting it back to 0 lets the save reach the number check.
                Luoi(f).Rows[0].Cells["DON_GIA1"].Value = 1000000000000m;
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Số lượng hoặc đơn giá nhập quá lớn. Làm ơn nhập lại.", alert.LastMessage);
                Luoi(f).Rows[0].Cells["DON_GIA1"].Value = 0m;
                // The new number is XS0001, which is already taken by the written voucher, because
                // the counter is still at zero. No stops the save, and Yes saves a second voucher
                // with the same number.
                Assert.Equal("XS0001", C<TextBox>(f, "txtSoPhieuXuat").Text);
                alert.Answer = DialogResult.No;
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alert.LastMessage);
                Assert.Equal(1L, TestData.Scalar("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal(2L, TestData.Scalar("SELECT COUNT(*) FROM \"CTU_NXHH\" WHERE \"SO_CTU\"='XS0001'"));
            }
            finally { Dong(f); }
        }
    }
}
