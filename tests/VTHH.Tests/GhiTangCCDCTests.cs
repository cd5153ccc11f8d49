/*
 * Drives the tools increase form, whose vouchers are stored as issues ('X') of type VT7, through
 * open, search, add, edit, copy, delete, cancel, lookups, print, costing and the save checks. Mo
 * sets two BIEN_HT settings and seeds rows before opening the form; Dong closes every MDI child
 * and puts the settings back to '2' and 'False'. Phieu writes costed lines straight into the
 * tables, while Them enters the header and lines (item and quantity only) through the form. KhiMo
 * reaches a modal window from Application.Idle and must be registered before the action that opens
 * it, since that action blocks until the window closes.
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
    /// <summary>The jobs of the tools increase voucher (VT7, lines issued 'X' from the warehouse)
    /// through the form as the menu opens it.</summary>
    public class GhiTangCCDCTests
    {
        /// <summary>
        /// Date of every seeded and typed voucher; KHOA's lock row matches its year and month.
        /// </summary>
        static readonly DateTime Ngay = new DateTime(2026, 3, 10);


        static IFS2008_DataGridView Luoi(Form f) { return Tim<IFS2008_DataGridView>(f, "dgrChiTiet"); }

        /// <summary>
        /// List of vouchers that the search fills.
        /// </summary>
        static DataGridView Trai(Form f) { return Tim<DataGridView>(f, "dgrLeft"); }

        /// <summary>
        /// Text of any named control, used alike for labels, boxes and combo boxes.
        /// </summary>
        static string Text(Form f, string ten) { return Tim<Control>(f, ten).Text; }

        static object Sql(string sql, params object[] p) { return TestData.Scalar(sql, p); }

        /// <summary>Types into a cell: a lookup cell through its box, another through its editor.</summary>
        static void O(DataGridView g, int dong, string cot, object giaTri)
        {
            // The cell is made current first, so a visible lookup box found next belongs to this
            // cell.
            g.CurrentCell = g.Rows[dong].Cells[cot];
            IFS2008_cbbListview cbo = g.Controls.OfType<IFS2008_cbbListview>().FirstOrDefault(c => c.Visible);
            if (cbo != null) { cbo.Text = giaTri.ToString(); return; }
            // A non-lookup cell: the editor's text is replaced and EndEdit commits it.
            g.BeginEdit(true);
            g.EditingControl.Text = giaTri.ToString();
            g.EndEdit();
        }

        static void Goi(Control c, string su, EventArgs e)
        {
            // Runs a protected On… method by name through reflection, e.g. OnKeyDown with F3 or
            // OnMouseDoubleClick, as if the user had acted.
            typeof(Control).GetMethod(su, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        /// <summary>Acts once on the window of that type when it shows (a modal one blocks the caller).</summary>
        static void KhiMo<T>(Action<T> act) where T : Form
        {
            // h is declared before it is assigned so the delegate can remove itself.
            EventHandler h = null;
            h = delegate
            {
                // Idle is raised whenever a message loop, a modal window's included, runs out of
                // messages; until a visible T exists nothing happens.
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                // Removed before act, so it runs once and a loop opened by act does not call it
                // again; it does not close the window, so act closes it where needed.
                Application.Idle -= h;
                act(f);
            };
            // Registered only: the caller must then do whatever opens the window.
            Application.Idle += h;
        }

        /// <summary>Catalog, the settings and rows given, then the form opened from the main window.</summary>
        static Form Mo(string pptinh, string apGia, params string[] sql)
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            // One statement sets both settings: PPTINHGV_VTHH gets pptinh and APGIAPXTD gets
            // apGia; the WHERE keeps other BIEN_HT rows untouched.
            TestData.Exec("UPDATE \"BIEN_HT\" SET \"GIA_TRI\"=CASE \"MA_BIEN\" WHEN 'PPTINHGV_VTHH' THEN @p0 ELSE @p1 END WHERE \"MA_BIEN\" IN ('PPTINHGV_VTHH','APGIAPXTD')", pptinh, apGia);
            foreach (string s in sql) TestData.Exec(s);
            return TestData.Mo("frmGhiTangCCDC");
        }

        /// <summary>
        /// Defaults '2' and 'False', the values Dong restores.
        /// </summary>
        static Form Mo(params string[] sql) { return Mo("2", "False", sql); }

        static void Dong()
        {
            Form[] mo = TestSession.Main.MdiChildren;
            // The alert answer is No while every child closes, then OK again.
            alert.Answer = DialogResult.No;
            foreach (Form x in mo) x.Close();
            alert.Answer = DialogResult.OK;
            TestData.XoaChungTu();
            // Puts back the defaults of the parameterless Mo, so a test that changed them does not
            // pass them on.
            TestData.Exec("UPDATE \"BIEN_HT\" SET \"GIA_TRI\"=CASE \"MA_BIEN\" WHEN 'PPTINHGV_VTHH' THEN '2' ELSE 'False' END WHERE \"MA_BIEN\" IN ('PPTINHGV_VTHH','APGIAPXTD')");
        }

        /// <summary>
        /// Stock of VT01 in K01, quantity 50 worth 5000, so costing prices an issue at 5000 / 50 =
        /// 100 a unit and the stock label reads 50.
        /// </summary>
        const string TON = "INSERT INTO \"TON_HHOA\" VALUES (2026,'1','K01','VT01',50,5000)";
        /// <summary>
        /// Lock row for VT7 in the year and month of Ngay.
        /// </summary>
        const string KHOA = "INSERT INTO \"KHOASO\" VALUES (2026,3,'VT7','1')";

        /// <summary>A voucher written into the tables: header, and lines of item, quantity and
        /// cost price, priced (GIA_VON = TIEN_VON) and posted 632/1561.</summary>
        static void Phieu(int key, string ma, string so, params object[] dong)
        {
            // Issue header for K01 with movement GT01 and no partner; the number doubles as the
            // description.
            TestData.Exec("INSERT INTO \"CTU_NXHH\" (\"PR_KEY\",\"MA_CTU\",\"SO_CTU\",\"NGAY_CTU\",\"NGAY_VAOSO\",\"NHAP_XUAT\",\"MA_KHO\",\"MA_PTNX\",\"DIEN_GIAI\",\"USER_NAME\",\"MA_DONVI\") " +
                "VALUES (@p0,@p1,@p2,@p3,@p3,'X','K01','GT01',@p2,'admin','1')", key, ma, so, Ngay);
            // dong in threes (item, quantity, unit cost) through Convert.ToDecimal, so ints such
            // as 4 and 100 are accepted; keys are key × 10 + index, e.g. 10 and 11 for voucher 1,
            // and GIA_VON and TIEN_VON are both quantity × unit cost, 4 × 100 = 400, posted
            // 632/1561.
            for (int i = 0; i < dong.Length; i += 3)
                TestData.Exec("INSERT INTO \"HDON_NX\" (\"PR_KEY\",\"FR_KEY\",\"MA_VTU\",\"TEN_VTU\",\"MA_DVT\",\"MA_DVT1\",\"SO_LUONG\",\"SO_LUONG1\",\"DGIA_VON\",\"GIA_VON\",\"TIEN_VON\",\"TKNO_TVON\",\"TKCO_TVON\",\"MA_LOHANG\") " +
                    "VALUES (@p0,@p1,@p2,@p2,'CAI','CAI',@p3,@p3,@p4,@p3*@p4,@p3*@p4,'632','1561','')", key * 10 + i / 3, key, dong[i], Convert.ToDecimal(dong[i + 1]), Convert.ToDecimal(dong[i + 2]));
        }

        /// <summary>Search: the filter window lists the vouchers of the type into the list.</summary>
        static DataGridView TimKiem(Form f)
        {
            TestData.Nhan(f, "tbbtnSearch");
            return Trai(f);
        }

        /// <summary>Add: warehouse, movement type, partner, dates and the lines (item, quantity).</summary>
        static void Them(Form f, params object[] dong)
        {
            // Add mode, then the header; K01, GT01 and KH01 are the codes that pass the save's
            // checks.
            TestData.Nhan(f, "tbbtnAdd");
            Tim<Control>(f, "cbbKho").Text = "K01";
            Tim<Control>(f, "cbbPTNX").Text = "GT01";
            Tim<Control>(f, "cbbDTPhapNhan").Text = "KH01";
            Tim<IFS2008_DateTextBox>(f, "txtNgayNhapXuat").Date_DatabaseType = Ngay;
            Tim<IFS2008_DateTextBox>(f, "txtNgayHT").Date_DatabaseType = Ngay;
            IFS2008_DataGridView g = Luoi(f);
            // dong in pairs of item and quantity; no unit price is typed, since the grid hides
            // DON_GIA1.
            for (int i = 0; i < dong.Length; i += 2)
            {
                TestData.Nhan(f, "btnAdd");
                // The row index is read after btnAdd adds the row, so each pair fills the newest
                // row.
                O(g, g.Rows.Count - 1, "MA_VTU", dong[i]);
                O(g, g.Rows.Count - 1, "SO_LUONG", dong[i + 1]);
            }
        }

        [Fact]
        public void Open_ShowsEmptyListReadOnlyFieldsAndLastNumber()
        {
            Form f = Mo();
            try
            {
                // A fresh form is in view mode: empty list and grid, read-only fields, disabled
                // warehouse, counter GT0000 and the Refresh item hidden.
                Assert.Equal(0, Trai(f).Rows.Count);
                Assert.Equal(0, Luoi(f).Rows.Count);
                Assert.True(Luoi(f).ReadOnly);
                Assert.True(Tim<TextBox>(f, "txtSoPhieuXuat").ReadOnly);
                Assert.False(Tim<Control>(f, "cbbKho").Enabled);
                Assert.Equal("GT0000", Text(f, "txtLAST_CTU"));
                Assert.Equal("Kho xuất|Ngày tăng|Số ghi tăng", Text(f, "lblKho") + "|" + Text(f, "lblNgayNhapXuat") + "|" + Text(f, "lblSoPhieu"));
                Assert.False(Tim<ToolStrip>(f, "toolbar").Items["tbbtnRefresh"].Available);
            }
            finally { Dong(); }
        }

        [Fact]
        public void AddSave_WritesHeaderLinesCounterAndList_AndPricesTheIssue()
        {
            // Settings '2' and 'True' with VT01 stock, so the save costs VT01 at 5000 / 50 = 100,
            // 3 × 100 = 300, while VT02 has no stock and gets 0.
            Form f = Mo("2", "True", TON);
            try
            {
                Them(f, "VT01", 3, "VT02", 2);
                // The labels follow the last line typed, VT02, until row 0 is made current and
                // shows VT01's stock of 50.
                Assert.Equal("VT02", Text(f, "lblMaHang"));
                Luoi(f).CurrentCell = Luoi(f).Rows[0].Cells["SO_LUONG"];
                Assert.Equal("50", Text(f, "lblTonSoLuong"));
                Assert.Equal("Ghi tăng CCDC - Kho một", Text(f, "txtDienGiai"));
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal("GT0001", Sql("SELECT \"SO_CTU\" FROM \"CTU_NXHH\" WHERE \"MA_CTU\"='VT7' AND \"NHAP_XUAT\"='X' AND \"MA_KHO\"='K01' AND \"MA_PTNX\"='GT01' AND \"MA_DTPN\"='KH01'"));
                Assert.Equal("VT01:3.0000:100.0000:300.00,VT02:2.0000:0.0000:0.00", Sql("SELECT string_agg(\"MA_VTU\"||':'||\"SO_LUONG\"||':'||\"DGIA_VON\"||':'||\"GIA_VON\", ',' ORDER BY \"MA_VTU\") FROM \"HDON_NX\""));
                Assert.Equal("GT0001", Sql("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT7'"));
                Assert.Equal("GT0001", Text(f, "txtLAST_CTU"));
                // Save also writes one LOG_HT row for the number.
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"LOG_HT\" WHERE \"SO_CTU\"='GT0001'"));
                Assert.Equal("GT0001", Trai(f).Rows[0].Cells["SO_CTU"].Value);
                Assert.Equal(1, Trai(f).Rows.Count);
            }
            finally { Dong(); }
        }

        [Fact]
        public void Search_ListsVouchersOfTheType_AndShowsTheChosenOne()
        {
            Form f = Mo();
            try
            {
                // Seeded after opening and listed once the search runs; the VT6 voucher is another
                // type and is left out.
                Phieu(1, "VT7", "GT0001", "VT01", 2, 100);
                Phieu(2, "VT7", "GT0002", "VT02", 1, 50, "VT01", 4, 100);
                Phieu(3, "VT6", "XS0001", "VT01", 1, 100);
                DataGridView left = TimKiem(f);
                Assert.Equal(2, left.Rows.Count);
                Assert.Equal("GT0001", Text(f, "txtSoPhieuXuat"));
                // Choosing GT0002 loads its two lines.
                left.CurrentCell = left.Rows[1].Cells["SO_CTU"];
                Assert.Equal("GT0002", Text(f, "txtSoPhieuXuat"));
                Assert.Equal("K01", Text(f, "cbbKho"));
                Assert.Equal(2, Luoi(f).Rows.Count);
                Assert.Contains(Luoi(f).Rows.Cast<DataGridViewRow>(), r => "VT02".Equals(r.Cells["MA_VTU"].Value));
            }
            finally { Dong(); }
        }

        [Fact]
        public void EditLineSave_UpdatesTheLineAndRebuildsTheEntries()
        {
            // Costing on, with VT01 stock at 100 a unit.
            Form f = Mo("2", "True", TON);
            try
            {
                Phieu(1, "VT7", "GT0001", "VT01", 4, 100, "VT02", 2, 0);
                // A stray entry on voucher 1's VT01 line (HDNX_ID 10); after Save only the rebuilt
                // entry remains.
                TestData.Exec("INSERT INTO \"SLGOC\" (\"PR_KEY\",\"CTNX_ID\",\"HDNX_ID\",\"SO_TIEN\") VALUES (99,1,10,1)");
                TimKiem(f);
                TestData.Nhan(f, "tbbtnEdit");
                // Quantity 5 costs the line again in the grid at once: 5 × 100 = 500.
                O(Luoi(f), Hang(Luoi(f), "VT01"), "SO_LUONG", 5);
                Assert.Equal(500m, Convert.ToDecimal(Luoi(f).Rows[Hang(Luoi(f), "VT01")].Cells["GIA_VON"].Value));
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                Assert.Equal(500m, Sql("SELECT \"GIA_VON\" FROM \"HDON_NX\" WHERE \"FR_KEY\"=1 AND \"MA_VTU\"='VT01' AND \"SO_LUONG\"=5"));
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"HDON_NX\" WHERE \"FR_KEY\"=1"));
                // The rebuilt entry posts VT01's cost on 632/1561; VT02's line, costed 0, leaves
                // no entry, so the table holds a single row.
                Assert.Equal("632/1561:500.00", Sql("SELECT string_agg(\"TK_NO\"||'/'||\"TK_CO\"||':'||\"SO_TIEN\", ',') FROM \"SLGOC\" WHERE \"CTNX_ID\"=1 AND \"MA_CTU\"='VT7' AND \"NHAP_XUAT\"='X'"));
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"SLGOC\""));
            }
            finally { Dong(); }
        }

        [Fact]
        public void CopySave_MakesASecondVoucherWithTheNextNumberAndTheSameLines()
        {
            // Counter at GT0002, so Copy proposes GT0003 and Save stores it as the new counter.
            Form f = Mo("INSERT INTO \"DM_SOCTU\" VALUES ('VT7',2026,'1','GT0002')");
            try
            {
                Phieu(1, "VT7", "GT0002", "VT01", 4, 100, "VT02", 2, 50);
                TimKiem(f);
                TestData.Nhan(f, "tbbtnCopy");
                Assert.Equal("GT0003", Text(f, "txtSoPhieuXuat"));
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                object key = Sql("SELECT \"PR_KEY\" FROM \"CTU_NXHH\" WHERE \"SO_CTU\"='GT0003' AND \"MA_CTU\"='VT7'");
                Assert.Equal("VT01:4.0000,VT02:2.0000", Sql("SELECT string_agg(\"MA_VTU\"||':'||\"SO_LUONG\", ',' ORDER BY \"MA_VTU\") FROM \"HDON_NX\" WHERE \"FR_KEY\"=@p0", key));
                Assert.Equal("GT0003", Sql("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT7'"));
                Assert.Equal(2, Trai(f).Rows.Count);
            }
            finally { Dong(); }
        }

        [Fact]
        public void Delete_RemovesLinesEntriesAndHeader_AndStepsTheCounterBack()
        {
            Form f = Mo("INSERT INTO \"DM_SOCTU\" VALUES ('VT7',2026,'1','GT0002')");
            try
            {
                Phieu(1, "VT7", "GT0001", "VT01", 1, 100);
                Phieu(2, "VT7", "GT0002", "VT01", 4, 100, "VT02", 2, 50);
                // Entry tied to voucher 2, which the delete must remove with the lines.
                TestData.Exec("INSERT INTO \"SLGOC\" (\"PR_KEY\",\"CTNX_ID\",\"HDNX_ID\",\"SO_TIEN\") VALUES (99,2,20,400)");
                DataGridView left = TimKiem(f);
                // GT0002 is deleted; the counter steps back to GT0001, the list keeps one row and
                // the form shows GT0001.
                left.CurrentCell = left.Rows[1].Cells["SO_CTU"];
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(f, "tbbtnDel");
                Assert.Equal(0L, Sql("SELECT COUNT(*) FROM \"HDON_NX\" WHERE \"FR_KEY\"=2"));
                Assert.Equal(0L, Sql("SELECT COUNT(*) FROM \"SLGOC\""));
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                Assert.Equal("GT0001", Sql("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT7'"));
                Assert.Equal("GT0001", Text(f, "txtLAST_CTU"));
                Assert.Equal(1, left.Rows.Count);
                Assert.Equal("GT0001", Text(f, "txtSoPhieuXuat"));
            }
            finally { Dong(); }
        }

        [Fact]
        public void Cancel_DuringAddOrEdit_ShowsTheSavedVoucherAndWritesNothing()
        {
            Form f = Mo();
            try
            {
                Phieu(1, "VT7", "GT0001", "VT01", 4, 100);
                TimKiem(f);
                // Add clears the grid; Cancel brings back the saved voucher and its one line.
                TestData.Nhan(f, "tbbtnAdd");
                Assert.Equal(0, Luoi(f).Rows.Count);
                TestData.Nhan(f, "tbbtnCancel");
                Assert.Equal("GT0001", Text(f, "txtSoPhieuXuat"));
                Assert.Equal(1, Luoi(f).Rows.Count);
                TestData.Nhan(f, "tbbtnEdit");
                // Quantity 7 is dropped by Cancel, and the stored 4 is back in both grid and
                // table.
                O(Luoi(f), 0, "SO_LUONG", 7);
                TestData.Nhan(f, "tbbtnCancel");
                Assert.Equal(4m, Convert.ToDecimal(Luoi(f).Rows[0].Cells["SO_LUONG"].Value));
                Assert.True(Luoi(f).ReadOnly);
                Assert.Equal(4m, Sql("SELECT \"SO_LUONG\" FROM \"HDON_NX\""));
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
            }
            finally { Dong(); }
        }

        [Fact]
        public void LineButtons_AddALineWithDefaults_AndDeleteOnlyFromTheGridUntilSave()
        {
            Form f = Mo();
            try
            {
                Phieu(1, "VT7", "GT0001", "VT01", 4, 100, "VT02", 2, 50);
                TimKiem(f);
                TestData.Nhan(f, "tbbtnEdit");
                IFS2008_DataGridView g = Luoi(f);
                // The new row gets '...' in nutAnHien and the cursor in MA_VTU.
                TestData.Nhan(f, "btnAdd");
                Assert.Equal(3, g.Rows.Count);
                Assert.Equal("MA_VTU", g.CurrentCell.OwningColumn.Name);
                Assert.Equal("...", g.Rows[2].Cells["nutAnHien"].Value);
                // The first delete removes the new row; the second removes VT02 after moving to
                // it.
                TestData.Nhan(f, "btnDelete");
                g.CurrentCell = g.Rows[Hang(g, "VT02")].Cells["SO_LUONG"];
                TestData.Nhan(f, "btnDelete");
                Assert.Equal(1, g.Rows.Count);
                // Two lines stay stored until Save, after which only VT01 remains.
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"HDON_NX\""));
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("VT01", Sql("SELECT string_agg(\"MA_VTU\", ',') FROM \"HDON_NX\""));
            }
            finally { Dong(); }
        }

        [Fact]
        public void Lookups_F3SearchF9CatalogAndLastNumberDialog()
        {
            Form f = Mo();
            try
            {
                // Them with no pairs: only the header is filled in add mode, and one line is added
                // by hand.
                Them(f);
                IFS2008_DataGridView g = Luoi(f);
                TestData.Nhan(f, "btnAdd");
                g.CurrentCell = g.Rows[0].Cells["MA_VTU"];
                // Search handler registered before F3; it picks the second row of the search list,
                // here VT02, whose name also fills TEN_VTU.
                KhiMo<frmSearch2>(s =>
                {
                    DataGridView d = Tim<DataGridView>(s, "dgrSearch");
                    d.CurrentCell = d.Rows[1].Cells[0];
                    Tim<Button>(s, "btnChon").PerformClick();
                });
                Goi(g.Controls.OfType<IFS2008_cbbListview>().First(c => c.Visible), "OnKeyDown", new KeyEventArgs(Keys.F3));
                Assert.Equal("VT02|Vật tư hai", g.Rows[0].Cells["MA_VTU"].Value + "|" + g.Rows[0].Cells["TEN_VTU"].Value);

                // F9 opens the warehouse catalog as an MDI child, not modally, so it is found
                // after the call and K02 is chosen.
                Goi(Tim<Control>(f, "cbbKho"), "OnKeyDown", new KeyEventArgs(Keys.F9));
                Form dm = TestSession.Main.MdiChildren.First(x => x.Name == "frmDM_KHO");
                DataGridView dd = Tim<DataGridView>(dm, "dgrDanhMuc");
                dd.CurrentCell = dd.Rows.Cast<DataGridViewRow>().First(r => "K02".Equals(r.Cells["MA_KHO"].Value)).Cells["MA_KHO"];
                Tim<Button>(dm, "btnChon").PerformClick();
                Assert.Equal("K02", Text(f, "cbbKho"));

                // The last-number handler saves GT0005 for VT7 and closes the window itself, since
                // this KhiMo does not.
                KhiMo<frmCNCT_VTHH_SCTC>(s =>
                {
                    DataGridView d = Tim<DataGridView>(s, "dgrDM_CTUKT");
                    d.Rows.Cast<DataGridViewRow>().First(r => "VT7".Equals(r.Cells["MA_CTU"].Value)).Cells["LAST_CTU"].Value = "GT0005";
                    Tim<Button>(s, "btnSave").PerformClick();
                    s.Close();
                });
                // Add mode is cancelled before the counter box is double-clicked; afterwards Add
                // numbers the next voucher GT0006.
                TestData.Nhan(f, "tbbtnCancel");
                Goi(Tim<Control>(f, "txtLAST_CTU"), "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
                Assert.Equal("GT0005", Text(f, "txtLAST_CTU"));
                TestData.Nhan(f, "tbbtnAdd");
                Assert.Equal("GT0006", Text(f, "txtSoPhieuXuat"));
            }
            finally { Dong(); }
        }

        [Fact]
        public void Print_OpensTheIssueSlipPaddedTo17Rows_AndXemPreviewsTheLines()
        {
            Form f = Mo();
            try
            {
                Phieu(1, "VT7", "GT0001", "VT01", 4, 100, "VT02", 2, 50);
                TimKiem(f);
                int dongIn = -1, dongXem = -1;
                object vtu = null;
                // Nested handlers: the print dialog's handler registers the preview's before
                // pressing btnPrivew, since both windows are modal.
                KhiMo<frmInBS_XHH>(x =>
                {
                    // Two lines padded to 17 detail rows.
                    dongIn = x._dataRPT.DataTableDetail.Rows.Count;
                    // The preview reads StartupPath + FileNameRPT: from the test host's folder back to this build's RPT.
                    x._dataRPT.FileNameRPT = "\\" + string.Concat(Enumerable.Repeat("..\\", Application.StartupPath.Count(ch => ch == '/')))
                        + AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + x._dataRPT.FileNameRPT;
                    KhiMo<frmPrintPreviewVTHH>(p =>
                    {
                        DataGridView d = Tim<DataGridView>(p, "dgrData");
                        dongXem = d.Rows.Count;
                        // Takes the preview cell that holds VT01, or null when no row does.
                        vtu = d.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["MA_VTU"].Value).FirstOrDefault(v => "VT01".Equals(v));
                        p.Close();
                    });
                    Tim<Button>(x, "btnPrivew").PerformClick();
                });
                TestData.Nhan(f, "tbbtnPrint");
                Assert.Equal(17, dongIn);
                Assert.Equal(17, dongXem);
                Assert.Equal("VT01", vtu);
            }
            finally { Dong(); }
        }

        [Fact]
        public void ApGia_PricesTheIssueFirstInFirstOut_AndShowsStock()
        {
            // Setting '3' with opening stock of 10 worth 1000, 100 a unit.
            Form f = Mo("3", "False", "INSERT INTO \"TON_HHOA\" VALUES (2026,'1','K01','VT01',10,1000)");
            try
            {
                // An earlier receipt ('N') of 10 worth 1200, 120 a unit, into K01.
                TestData.Exec("INSERT INTO \"CTU_NXHH\" (\"PR_KEY\",\"MA_CTU\",\"SO_CTU\",\"NGAY_CTU\",\"NHAP_XUAT\",\"MA_KHO\",\"MA_DONVI\") VALUES (5,'VT1','NK0001','2026-02-01','N','K01','1');" +
                    "INSERT INTO \"HDON_NX\" (\"PR_KEY\",\"FR_KEY\",\"MA_VTU\",\"SO_LUONG\",\"SO_LUONG1\",\"TIEN_VON\") VALUES (50,5,'VT01',10,10,1200)");
                // An issue of 15 with no cost yet.
                Phieu(1, "VT7", "GT0001", "VT01", 15, 0);
                TimKiem(f);
                ToolStripItem apGia = Tim<ToolStrip>(f, "toolbar").Items["tbbtnRefresh"];
                // The Refresh item is offered here, captioned as the costing action.
                Assert.True(apGia.Available);
                Assert.Equal("Áp giá", apGia.Text);
                TestData.Nhan(f, "tbbtnRefresh");
                Assert.Equal("Áp giá thành công.", alert.LastMessage);
                // First in, first out: 10 × 100 from the opening stock plus 5 × 120 from the
                // receipt = 1600, and 1600 / 15 = 106.6667 at four places.
                Assert.Equal("106.6667:1600.00", Sql("SELECT \"DGIA_VON\"||':'||\"GIA_VON\" FROM \"HDON_NX\" WHERE \"FR_KEY\"=1"));
                Assert.Equal(1600m, Convert.ToDecimal(Luoi(f).Rows[0].Cells["GIA_VON"].Value));
                Luoi(f).CurrentCell = Luoi(f).Rows[0].Cells["SO_LUONG"];
                // Stock left: 10 + 10 − 15 = 5.
                Assert.Equal("5", Text(f, "lblTonSoLuong"));
            }
            finally { Dong(); }
        }

        [Fact]
        public void LockedPeriod_RefusesEditDeleteAndSave()
        {
            Form f = Mo();
            try
            {
                Phieu(1, "VT7", "GT0001", "VT01", 4, 100);
                TimKiem(f);
                // The lock is added after the search, so the voucher loads and only the actions
                // are refused.
                TestData.Exec(KHOA);
                TestData.Nhan(f, "tbbtnEdit");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép sửa đổi chứng từ.", alert.LastMessage);
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(f, "tbbtnDel");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép xóa chứng từ.", alert.LastMessage);
                alert.Answer = DialogResult.OK;
                // Add still works; Save is refused and the tables keep the one seeded voucher and
                // line.
                Them(f, "VT01", 1);
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép lưu chứng từ.", alert.LastMessage);
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"HDON_NX\""));
            }
            finally { Dong(); }
        }

        [Fact]
        public void Save_RefusesAMissingWarehouseAndAnUnknownCode()
        {
            Form f = Mo();
            try
            {
                Them(f, "VT01", 1);
                // An empty warehouse first, then an unknown movement code GT99; neither save
                // reaches the tables.
                Tim<Control>(f, "cbbKho").Text = "";
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Bạn hãy chọn kho.", alert.LastMessage);
                Tim<Control>(f, "cbbKho").Text = "K01";
                Tim<Control>(f, "cbbPTNX").Text = "GT99";
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Mã Phương thức nhập xuất không đúng.", alert.LastMessage);
                Assert.Equal(0L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
            }
            finally { Dong(); }
        }

        [Fact]
        public void DuplicateNumber_AsksFirst()
        {
            Form f = Mo();
            try
            {
                // GT0001 is taken while the counter still stands at GT0000, so Add proposes it
                // again.
                Phieu(1, "VT7", "GT0001", "VT01", 4, 100);
                Them(f, "VT01", 1);
                Assert.Equal("GT0001", Text(f, "txtSoPhieuXuat"));
                // No leaves a single voucher; Yes then saves a second GT0001.
                alert.Answer = DialogResult.No;
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alert.LastMessage);
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal(2L, Sql("SELECT COUNT(*) FROM \"CTU_NXHH\" WHERE \"SO_CTU\"='GT0001'"));
            }
            finally { Dong(); }
        }

        [Fact]
        public void TooLargeAmount_IsRefused()
        {
            Form f = Mo();
            try
            {
                Phieu(1, "VT7", "GT0001", "VT01", 4, 100);
                // The grid hides DON_GIA1, so the unit price checked is one the line was stored with.
                TestData.Exec("UPDATE \"HDON_NX\" SET \"SO_LUONG\"=1000000, \"DON_GIA1\"=100000000");
                TimKiem(f);
                // Edit then Save straight away: the stored 1,000,000 × 100,000,000 = 10^14 is
                // refused and the line keeps its quantity.
                TestData.Nhan(f, "tbbtnEdit");
                TestData.Nhan(f, "tbbtnSave");
                Assert.Equal("Số lượng hoặc đơn giá nhập quá lớn. Làm ơn nhập lại.", alert.LastMessage);
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM \"HDON_NX\" WHERE \"SO_LUONG\"=1000000"));
            }
            finally { Dong(); }
        }
    }
}
