/*
 * Drives the purchase receipt form through its toolbar and grid as a user would, then checks the
 * alert text, the fields on screen and the rows written to the document, invoice-line, ledger and
 * numbering tables. Each test opens a fresh form with Mo, which reseeds lookups and empties the
 * documents. Each test ends in DongForm inside finally, so a failing assert still closes the form
 * and clears data. The helpers build on one another: O types one cell, Dong adds a full detail
 * line through O, and ThemPhieu uses Dong to enter and save a two-line receipt. Dialogs are
 * answered by presetting alert.Answer before a click, and modal windows are handled by arming
 * KhiMo before the event that opens them.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using IFS2008_Controls;
using Xunit;
using static VTHH.Tests.TestData;

namespace VTHH.Tests
{
    /// <summary>The jobs of the purchase receipt form (frmNhapMua, VT2).</summary>
    public class NhapMuaTests
    {

        /// <summary>Types into a cell as a user does: a number cell in its editor, a code in the lookup box over the cell.</summary>
        private static void O(Form frm, int row, string col, string text)
        {
            // The target is always the dgrChiTiet grid, and row must already exist in it.
            IFS2008_DataGridView dgr = Tim<IFS2008_DataGridView>(frm, "dgrChiTiet");
            // Making the target cell current first lets BeginEdit open the editor on that column.
            dgr.CurrentCell = dgr.Rows[row].Cells[col];
            // Cells with a text editor take the value there. Otherwise the text goes to any
            // visible IFS2008_cbbListview the grid hosts over the cell.
            if (dgr.BeginEdit(true) && dgr.EditingControl != null)
            {
                dgr.EditingControl.Text = text;
                // EndEdit commits the typed text into the cell, so the form's cell handling and
                // recalculation run as they would after the user leaves the cell.
                dgr.EndEdit();
            }
            else
                foreach (Control c in dgr.Controls)
                    if (c is IFS2008_cbbListview && c.Visible) c.Text = text;
        }

        /// <summary>
        /// Appends one detail line and fills it in this order: item code, tax, goods kind,
        /// quantity, unit price. It always uses tax code T10 and kind HH, and HH is the kind that
        /// Mo seeds.
        /// </summary>
        private static void Dong(Form frm, string maVtu, string soLuong, string donGia)
        {
            TestData.Nhan(frm, "btnAdd");
            // The new line is taken to be the last grid row, so btnAdd must append at the end. For
            // VT01 2 x 100, this row's amount becomes 200.
            int row = Tim<DataGridView>(frm, "dgrChiTiet").Rows.Count - 1;
            // The item code goes first, so the later cells belong to a line that already has its
            // item.
            O(frm, row, "MA_VTU", maVtu);
            O(frm, row, "MA_THUE", "T10");
            O(frm, row, "MA_LHHDV", "HH");
            O(frm, row, "SO_LUONG", soLuong);
            O(frm, row, "DON_GIA1", donGia);
        }

        /// <summary>Add, the header on K01 / KH01 / NM01, lines VT01 2 x 100 and VT02 3 x 50, Save.</summary>
        private static void ThemPhieu(Form frm)
        {
            // Starts a new receipt first, so the header fields are open for input.
            TestData.Nhan(frm, "tbbtnAdd");
            Tim<Control>(frm, "cbbKho").Text = "K01";
            Tim<Control>(frm, "cbbDTPhapNhan").Text = "KH01";
            Tim<Control>(frm, "cbbPTNX").Text = "NM01";
            // The lines come to 2 x 100 + 3 x 50 = 350 of goods. The asserts show that T10 adds 35
            // of tax, for 385 in all.
            Dong(frm, "VT01", "2", "100");
            Dong(frm, "VT02", "3", "50");
            // On an empty table, saving here assigns the number NM0001.
            TestData.Nhan(frm, "tbbtnSave");
        }

        /// <summary>
        /// Reseeds the catalog, clears documents and replaces the goods-kind and currency rows
        /// before opening, so every test starts from the same numbering and lookups.
        /// </summary>
        private static Form Mo()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            // Each table is emptied before its insert, so only one HH row and one USD row exist.
            // USD carries the rate 25000, which the foreign currency test reads back as "25,000".
            TestData.Exec("DELETE FROM \"DM_LHHDV\"; INSERT INTO \"DM_LHHDV\" VALUES ('HH','Hàng hóa');" +
                "DELETE FROM \"DM_TTE\"; INSERT INTO \"DM_TTE\" VALUES ('USD','Đô la Mỹ',25000)");
            return TestData.Mo("frmNhapMua");
        }

        /// <summary>
        /// Closes the form without saving and wipes the documents, so the next test starts empty.
        /// </summary>
        private static void DongForm(Form frm)
        {
            // Answering No to any save prompt raised by Close keeps an unsaved receipt from being
            // written during cleanup.
            alert.Answer = DialogResult.No;
            frm.Close();
            // The answer is put back to OK, so later prompts get that reply by default.
            alert.Answer = DialogResult.OK;
            TestData.XoaChungTu();
        }

        private static object S(string sql, params object[] args)
        {
            return TestData.Scalar(sql, args);
        }

        /// <summary>Raises a key or mouse event on a control as the user's key press or double-click does.</summary>
        private static void Su(Control c, string onEvent, EventArgs e)
        {
            // OnKeyDown and OnMouseDoubleClick are protected on Control, so they are reached by
            // reflection. MethodInfo.Invoke on the virtual base method still runs the concrete
            // control's override, so the control's own F3, F9 or double-click handling fires.
            typeof(Control).GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        /// <summary>When a modal window of that type opens, acts on it as the user does, then closes it.</summary>
        private static void KhiMo(string loai, Action<Form> act)
        {
            // A Windows Forms timer ticks on the UI thread, and a modal dialog pumps messages, so
            // the tick still arrives while ShowDialog blocks. KhiMo must therefore be called
            // before the action that opens the window.
            Timer t = new Timer { Interval = 100 };
            t.Tick += delegate
            {
                // Forms are matched by type name and visibility, so hidden forms of that type are
                // skipped.
                foreach (Form f in Application.OpenForms)
                    if (f.GetType().Name == loai && f.Visible)
                    {
                        // The timer stops before act runs, so message pumping inside act cannot
                        // start a second round on the same window.
                        t.Stop();
                        act(f);
                        // If act left the window open, closing it ends the modal loop, so the call
                        // that opened it can return.
                        if (f.Visible) f.Close();
                        return;
                    }
            };
            t.Start();
        }

        /// <summary>
        /// Moves the current cell to the row whose col value equals ma. With several matches the
        /// last one wins; with none, the current cell stays where it was.
        /// </summary>
        private static void Chon(DataGridView dgr, string col, string ma)
        {
            foreach (DataGridViewRow r in dgr.Rows)
                if (Convert.ToString(r.Cells[col].Value) == ma) dgr.CurrentCell = r.Cells[col];
        }

        /// <summary>
        /// A fresh form lists no receipts and keeps the store and number fields locked until Add.
        /// The counter shows NM0000 because the documents were cleared.
        /// </summary>
        [Fact]
        public void Mo_DanhSachRong_TruongChiDoc_SoCuoi()
        {
            Form frm = Mo();
            try
            {
                Assert.Equal(0, Tim<DataGridView>(frm, "dgrLeft").Rows.Count);
                Assert.False(Tim<Control>(frm, "cbbKho").Enabled);
                Assert.True(Tim<TextBox>(frm, "txtSoPhieuXuat").ReadOnly);
                Assert.Equal("NM0000", Tim<TextBox>(frm, "txtLAST_CTU").Text);
            }
            finally { DongForm(frm); }
        }

        /// <summary>
        /// Checks one saved receipt end to end: the header, two invoice lines, ledger entries by
        /// account pair, and the counter.
        /// </summary>
        [Fact]
        public void ThemLuu_GhiChungTuDongButToan_VaSoCuoi()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal("NM0001", S("SELECT \"SO_CTU\" FROM \"CTU_NXHH\" WHERE \"MA_CTU\"='VT2' AND \"NHAP_XUAT\"='N' AND \"MA_KHO\"='K01' AND \"MA_DTPN\"='KH01'"));
                Assert.Equal(2L, S("SELECT COUNT(*) FROM \"HDON_NX\""));
                Assert.Equal(350m, S("SELECT SUM(\"TIEN_HANG\") FROM \"HDON_NX\""));
                Assert.Equal(35m, S("SELECT SUM(\"TIEN_THUE\") FROM \"HDON_NX\""));
                // The goods post 350 to debit 1561 against 331, and the tax posts 35 to 1331
                // against 331.
                Assert.Equal(350m, S("SELECT SUM(\"SO_TIEN\") FROM \"SLGOC\" WHERE \"TK_NO\"='1561' AND \"TK_CO\"='331'"));
                Assert.Equal(35m, S("SELECT SUM(\"SO_TIEN\") FROM \"SLGOC\" WHERE \"TK_NO\"='1331' AND \"TK_CO\"='331'"));
                Assert.Equal("NM0001", S("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT2'"));
                // The total on screen is goods plus tax, 350 + 35 = 385, shown without decimals.
                Assert.Equal("385", Tim<IFS2008_TextBoxNumberUnderline>(frm, "txtTongCong").TextBoxNumber.Text);
                DataGridView left = Tim<DataGridView>(frm, "dgrLeft");
                Assert.Equal(1, left.Rows.Count);
                Assert.Equal("NM0001", left.Rows[0].Cells["SO_CTU"].Value);
                DataGridView dgr = Tim<DataGridView>(frm, "dgrChiTiet");
                // Selecting a VT01 cell makes the form show that item's stock, which is 2 after
                // this receipt.
                dgr.CurrentCell = dgr.Rows[Hang(dgr, "VT01")].Cells["SO_LUONG"];
                Assert.Equal("2", Tim<Label>(frm, "lblTonSoLuong").Text);
            }
            finally { DongForm(frm); }
        }
        [Fact]
        public void NgoaiTeVaHoaDon_TheoTyGia_LuuVaHienLai()
        {
            Form frm = Mo();
            try
            {
                TestData.Nhan(frm, "tbbtnAdd");
                Tim<Control>(frm, "cbbKho").Text = "K01";
                Tim<Control>(frm, "cbbPTNX").Text = "NM01";
                Tim<CheckBox>(frm, "chkNgoaiTe").Checked = true;
                Tim<Control>(frm, "cbbMaNTE").Text = "USD";
                // Picking USD fills in the rate 25000 from the DM_TTE row that Mo inserted.
                Assert.Equal("25,000", Tim<IFS2008_TextBoxNumberUnderline>(frm, "txtTyGiaTT").TextBoxNumber.Text);
                Dong(frm, "VT01", "2", "10");
                Tim<CheckBox>(frm, "chkTTHoaDon").Checked = true;
                Assert.True(Tim<Panel>(frm, "pnlTTHoaDon").Visible);
                Tim<TextBox>(frm, "txtSoHoaDon").Text = "HD001";
                Tim<TextBox>(frm, "txtNgayHoaDon").Text = "05/12/2026";
                Tim<TextBox>(frm, "txtSoSerieVAT").Text = "AA/26";
                // 2 x 10 = 20 USD, and 20 x 25,000 = 500,000 in local currency, shown before
                // saving.
                Assert.Equal("500,000", Tim<IFS2008_TextBoxNumberUnderline>(frm, "txtTongTienHang").TextBoxNumber.Text);
                TestData.Nhan(frm, "tbbtnSave");

                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal(25000m, S("SELECT \"TYGIA_TTE\" FROM \"CTU_NXHH\" WHERE \"MA_NTE\"='USD' AND \"SOHD_KH\"='HD001' AND \"SERIE_VAT\"='AA/26'"));
                // The invoice date typed as 05/12/2026 is read day first, giving 5 December.
                Assert.Equal(new DateTime(2026, 12, 5), ((DateTime)S("SELECT \"NGAYHD_KH\" FROM \"CTU_NXHH\"")).Date);
                // THANH_TIEN keeps the currency amount of 20, while TIEN_HANG and the ledger carry
                // the converted 500,000.
                Assert.Equal(20m, S("SELECT \"THANH_TIEN\" FROM \"HDON_NX\""));
                Assert.Equal(500000m, S("SELECT \"TIEN_HANG\" FROM \"HDON_NX\""));
                Assert.Equal(500000m, S("SELECT \"SO_TIEN\" FROM \"SLGOC\" WHERE \"TK_NO\"='1561' AND \"MA_NTE\"='USD' AND \"SO_HDON\"='HD001'"));

                // Cancel after save reloads the saved receipt, so the currency and invoice fields
                // must come back from the stored header.
                TestData.Nhan(frm, "tbbtnCancel");
                Assert.True(Tim<CheckBox>(frm, "chkNgoaiTe").Checked);
                Assert.Equal("USD", Tim<Control>(frm, "cbbMaNTE").Text);
                Assert.True(Tim<Panel>(frm, "pnlTTHoaDon").Visible);
                Assert.Equal("HD001", Tim<TextBox>(frm, "txtSoHoaDon").Text);
            }
            finally { DongForm(frm); }
        }

        [Fact]
        public void TimKiem_LocCTULietKe_ChonPhieuThiHien()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                ThemPhieu(frm);
                // The form is closed directly, so both saved receipts stay in the tables for the
                // reopened form to find.
                frm.Close();
                frm = TestData.Mo("frmNhapMua");
                DataGridView left = Tim<DataGridView>(frm, "dgrLeft");
                Assert.Equal(0, left.Rows.Count);

                // Only the search fills the list. Picking a row then loads that receipt's header
                // and lines.
                TestData.Nhan(frm, "tbbtnSearch");
                Assert.Equal(2, left.Rows.Count);
                // Row 1 is expected to be NM0002, the second receipt saved.
                left.CurrentCell = left.Rows[1].Cells["SO_CTU"];
                Assert.Equal("NM0002", Tim<TextBox>(frm, "txtSoPhieuXuat").Text);
                Assert.Equal("K01", Tim<Control>(frm, "cbbKho").Text);
                Assert.Equal(2, Tim<DataGridView>(frm, "dgrChiTiet").Rows.Count);
            }
            finally
            {
                // The search leaves a frmLocCTU MDI child open, and it is closed here so it does
                // not outlive the test.
                foreach (Form f in TestSession.Main.MdiChildren)
                    if (f.Name == "frmLocCTU") f.Close();
                DongForm(frm);
            }
        }

        [Fact]
        public void Sua_LuuDongDaSua_DinhKhoanLaiButToan()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                TestData.Nhan(frm, "tbbtnEdit");
                // Only VT01 changes: 5 x 100 + 3 x 50 = 650 of goods, 65 of tax, 715 in total.
                O(frm, Hang(Tim<DataGridView>(frm, "dgrChiTiet"), "VT01"), "SO_LUONG", "5");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                Assert.Equal(5m, S("SELECT \"SO_LUONG\" FROM \"HDON_NX\" WHERE \"MA_VTU\"='VT01'"));
                Assert.Equal(2L, S("SELECT COUNT(*) FROM \"HDON_NX\""));
                // Four ledger rows, goods and tax for each of the two lines, show that the old
                // entries were replaced rather than added to.
                Assert.Equal(4L, S("SELECT COUNT(*) FROM \"SLGOC\""));
                Assert.Equal(650m, S("SELECT SUM(\"SO_TIEN\") FROM \"SLGOC\" WHERE \"TK_NO\"='1561'"));
                Assert.Equal(65m, S("SELECT SUM(\"SO_TIEN\") FROM \"SLGOC\" WHERE \"TK_NO\"='1331'"));
                Assert.Equal("715", Tim<IFS2008_TextBoxNumberUnderline>(frm, "txtTongCong").TextBoxNumber.Text);
            }
            finally { DongForm(frm); }
        }

        [Fact]
        public void SaoChep_PhieuThuHaiSoKeTiepCungDong()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                // Saving an unchanged receipt in edit mode before Copy checks that this round trip
                // leaves the lines intact for Copy.
                TestData.Nhan(frm, "tbbtnEdit");
                TestData.Nhan(frm, "tbbtnSave");
                TestData.Nhan(frm, "tbbtnCopy");
                // Before it is saved, the copy already takes the next number, NM0002.
                Assert.Equal("NM0002", Tim<TextBox>(frm, "txtSoPhieuXuat").Text);
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal(2L, S("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                object key = S("SELECT \"PR_KEY\" FROM \"CTU_NXHH\" WHERE \"SO_CTU\"='NM0002'");
                // The copy's lines are found through its own PR_KEY, with quantities in their
                // stored four-decimal form.
                Assert.Equal("VT01 2.0000, VT02 3.0000", S("SELECT string_agg(\"MA_VTU\" || ' ' || \"SO_LUONG\", ', ' ORDER BY \"MA_VTU\") FROM \"HDON_NX\" WHERE \"FR_KEY\"=@p0", key));
                Assert.Equal(4L, S("SELECT COUNT(*) FROM \"SLGOC\" WHERE \"CTNX_ID\"=@p0", key));
                Assert.Equal(0L, TestData.DinhKhoanLechDong("NM0002"));
                Assert.Equal("NM0002", S("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT2'"));
                Assert.Equal(2, Tim<DataGridView>(frm, "dgrLeft").Rows.Count);
            }
            finally { DongForm(frm); }
        }

        [Fact]
        public void Xoa_XoaHetVaLuiSoCuoi()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                // Deleting the only receipt removes its lines and ledger rows and steps the
                // counter back from NM0001 to NM0000.
                TestData.Nhan(frm, "tbbtnDel");
                Assert.Equal(0L, S("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                Assert.Equal(0L, S("SELECT COUNT(*) FROM \"HDON_NX\""));
                Assert.Equal(0L, S("SELECT COUNT(*) FROM \"SLGOC\""));
                Assert.Equal("NM0000", S("SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\"='VT2'"));
                Assert.Equal("NM0000", Tim<TextBox>(frm, "txtLAST_CTU").Text);
                Assert.Equal(0, Tim<DataGridView>(frm, "dgrLeft").Rows.Count);
            }
            finally { DongForm(frm); }
        }

        [Fact]
        public void KhoiPhuc_KhiThemHoacSua_HienLaiPhieuDaLuu_DongThiHoiLuu()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                TestData.Nhan(frm, "tbbtnEdit");
                O(frm, Hang(Tim<DataGridView>(frm, "dgrChiTiet"), "VT01"), "SO_LUONG", "9");
                TestData.Nhan(frm, "tbbtnCancel");
                // The grid is back to the saved 2 although 9 was typed, and the tables still hold
                // 2 + 3 = 5.
                Assert.Equal(2m, Tim<DataGridView>(frm, "dgrChiTiet").Rows[Hang(Tim<DataGridView>(frm, "dgrChiTiet"), "VT01")].Cells["SO_LUONG"].Value);
                Assert.Equal(5m, S("SELECT SUM(\"SO_LUONG\") FROM \"HDON_NX\""));

                TestData.Nhan(frm, "tbbtnAdd");
                // Add clears the detail grid; Cancel then brings back NM0001 with its two lines.
                Assert.Equal(0, Tim<DataGridView>(frm, "dgrChiTiet").Rows.Count);
                TestData.Nhan(frm, "tbbtnCancel");
                Assert.Equal("NM0001", Tim<TextBox>(frm, "txtSoPhieuXuat").Text);
                Assert.Equal(2, Tim<DataGridView>(frm, "dgrChiTiet").Rows.Count);

                TestData.Nhan(frm, "tbbtnAdd");
                // No is preset, so the save prompt raised by Close is refused and no second
                // receipt is added.
                alert.Answer = DialogResult.No;
                frm.Close();
                Assert.Equal("Bạn có lưu không?", alert.LastMessage);
                Assert.True(frm.IsDisposed);
                Assert.Equal(1L, S("SELECT COUNT(*) FROM \"CTU_NXHH\""));
            }
            finally { DongForm(frm); }
        }

        [Fact]
        public void DongChiTiet_ThemXoa_DongDaLuuXoaKhiLuu()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                DataGridView dgr = Tim<DataGridView>(frm, "dgrChiTiet");
                TestData.Nhan(frm, "tbbtnEdit");
                TestData.Nhan(frm, "btnAdd");
                Assert.Equal(3, dgr.Rows.Count);
                // A new line shows "..." in nutAnHien. Deleting it, as the current row, leaves the
                // two saved lines.
                Assert.Equal("...", dgr.Rows[2].Cells["nutAnHien"].Value);
                TestData.Nhan(frm, "btnDelete");
                Assert.Equal(2, dgr.Rows.Count);
                Assert.Equal(2L, S("SELECT COUNT(*) FROM \"HDON_NX\""));

                dgr.CurrentCell = dgr.Rows[Hang(dgr, "VT01")].Cells["SO_LUONG"];
                TestData.Nhan(frm, "btnDelete");
                Assert.Equal(1, dgr.Rows.Count);
                // VT01 is gone from the grid but still counted in HDON_NX until save.
                Assert.Equal(2L, S("SELECT COUNT(*) FROM \"HDON_NX\""));
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Cập nhật thành công.", alert.LastMessage);
                Assert.Equal("VT02", S("SELECT string_agg(\"MA_VTU\", ',') FROM \"HDON_NX\""));
                // After saving, only the VT02 line remains and its ledger rows all point to one
                // line id. The total is 3 x 50 + 15 = 165.
                Assert.Equal(1L, S("SELECT COUNT(DISTINCT \"HDNX_ID\") FROM \"SLGOC\""));
                Assert.Equal("165", Tim<IFS2008_TextBoxNumberUnderline>(frm, "txtTongCong").TextBoxNumber.Text);
            }
            finally { DongForm(frm); }
        }

        [Fact]
        public void TraCuu_F3TimKiem_F9DanhMuc_SoCuoiCungDoiDuoc()
        {
            Form frm = Mo();
            try
            {
                TestData.Nhan(frm, "tbbtnAdd");
                Control kho = Tim<Control>(frm, "cbbKho");
                // F3 opens the search as a modal window, so KhiMo is armed before the key press.
                // It chooses K02 and confirms.
                KhiMo("frmSearch2", f => { Chon(Tim<DataGridView>(f, "dgrSearch"), "MA_KHO", "K02"); TestData.Nhan(f, "btnChon"); });
                Su(kho, "OnKeyDown", new KeyEventArgs(Keys.F3));
                Assert.Equal("K02", kho.Text);

                Control ptnx = Tim<Control>(frm, "cbbPTNX");
                // F9 opens the catalog as an MDI child rather than modally, so it is found and
                // used directly.
                Su(ptnx, "OnKeyDown", new KeyEventArgs(Keys.F9));
                Form dm = Array.Find(TestSession.Main.MdiChildren, f => f.Name == "frmDM_PTNX");
                Chon(Tim<DataGridView>(dm, "dgrDanhMuc"), "MA_PTNX", "NM01");
                TestData.Nhan(dm, "btnChon");
                Assert.Equal("NM01", ptnx.Text);
                // Cancel leaves add mode before the counter field is double-clicked.
                TestData.Nhan(frm, "tbbtnCancel");

                KhiMo("frmCNCT_VTHH_SCTC", f =>
                {
                    DataGridView dgr = Tim<DataGridView>(f, "dgrDM_CTUKT");
                    Chon(dgr, "MA_CTU", "VT2");
                    // The VT2 counter is set to NM0010 and saved, so the next Add must hand out
                    // NM0011.
                    dgr.CurrentRow.Cells["LAST_CTU"].Value = "NM0010";
                    TestData.Nhan(f, "btnSave");
                });
                Su(Tim<TextBox>(frm, "txtLAST_CTU"), "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
                Assert.Equal("NM0010", Tim<TextBox>(frm, "txtLAST_CTU").Text);
                TestData.Nhan(frm, "tbbtnAdd");
                Assert.Equal("NM0011", Tim<TextBox>(frm, "txtSoPhieuXuat").Text);
            }
            finally { DongForm(frm); }
        }

        [Fact]
        public void In_MoHopInPhieuNhapKhoVoiCacDong()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                // Printing opens frmInBS_NHH as an MDI child with the stock receipt report and one
                // detail row per line.
                TestData.Nhan(frm, "tbbtnPrint");
                frmInBS_NHH inBS = (frmInBS_NHH)Array.Find(TestSession.Main.MdiChildren, f => f is frmInBS_NHH);
                Assert.Equal("\\RPT\\VTHH\\PhieuNhapKho.rpt", inBS._dataRPT.FileNameRPT);
                Assert.Equal(2, inBS._dataRPT.DataTableDetail.Rows.Count);
                Assert.Equal("Công ty Một", Tim<TextBox>(inBS, "txtHoTen").Text);
                Assert.Equal("Kho một", Tim<TextBox>(inBS, "txtTenKho").Text);
                // The print box is closed here, since DongForm closes only the receipt form.
                TestData.Nhan(inBS, "btnClose");
            }
            finally { DongForm(frm); }
        }

        [Fact]
        public void KhoaSo_TuChoiSuaXoaLuu()
        {
            Form frm = Mo();
            try
            {
                ThemPhieu(frm);
                // A closing row for VT2 in 2026 and the current month locks that period. Edit,
                // delete and save are then each refused with their own message.
                TestData.Exec("INSERT INTO \"KHOASO\" (\"NAM\",\"THANG\",\"MA_CTU\",\"MA_DONVI\") VALUES (2026,@p0,'VT2','1')", DateTime.Now.Month);
                TestData.Nhan(frm, "tbbtnEdit");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép sửa đổi chứng từ.", alert.LastMessage);
                // The refused edit also leaves Save disabled on the toolbar.
                Assert.False(Tim<IFS2008_ToolStrip_Standard>(frm, "toolbar").tbbtnSave.Enabled);
                TestData.Nhan(frm, "tbbtnDel");
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép xóa chứng từ.", alert.LastMessage);
                // A new receipt in the locked period is refused at save, so the tables keep only
                // the first receipt and its two lines.
                ThemPhieu(frm);
                Assert.Equal("Đã khóa sổ kế toán bạn không được phép lưu chứng từ.", alert.LastMessage);
                Assert.Equal(1L, S("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                Assert.Equal(2L, S("SELECT COUNT(*) FROM \"HDON_NX\""));
            }
            finally { DongForm(frm); }
        }

        [Fact]
        public void Luu_TuChoiThieuKho_MaSai_SoQuaLon_HoiKhiTrungSo()
        {
            Form frm = Mo();
            try
            {
                // The save checks run in turn: missing store, unknown PTNX code, amounts too
                // large. Each one blocks the write until the input is corrected.
                TestData.Nhan(frm, "tbbtnAdd");
                Dong(frm, "VT01", "2", "100");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Bạn hãy chọn kho.", alert.LastMessage);
                Tim<Control>(frm, "cbbKho").Text = "K01";
                Tim<Control>(frm, "cbbPTNX").Text = "XX99";
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Mã Phương thức nhập xuất không đúng.", alert.LastMessage);
                Tim<Control>(frm, "cbbPTNX").Text = "NM01";
                // 1,000,000,000 x 1,000,000 = 10^15, which the form rejects before writing
                // anything.
                O(frm, 0, "SO_LUONG", "1000000000");
                O(frm, 0, "DON_GIA1", "1000000");
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Số lượng hoặc đơn giá nhập quá lớn. Làm ơn nhập lại.", alert.LastMessage);
                Assert.Equal(0L, S("SELECT COUNT(*) FROM \"CTU_NXHH\""));
                O(frm, 0, "SO_LUONG", "2");
                O(frm, 0, "DON_GIA1", "100");
                TestData.Nhan(frm, "tbbtnSave");
                // The save succeeds although cbbDTPhapNhan was never filled in this test.
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);

                TestData.Nhan(frm, "tbbtnAdd");
                Tim<Control>(frm, "cbbKho").Text = "K01";
                // NM0001 is typed over the proposed number, so it collides with the receipt just
                // saved.
                Tim<TextBox>(frm, "txtSoPhieuXuat").Text = "NM0001";
                Dong(frm, "VT02", "1", "10");
                // No is preset, so the duplicate-number question is declined and the second
                // receipt is not written.
                alert.Answer = DialogResult.No;
                TestData.Nhan(frm, "tbbtnSave");
                Assert.Equal("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alert.LastMessage);
                Assert.Equal(1L, S("SELECT COUNT(*) FROM \"CTU_NXHH\""));
            }
            finally { DongForm(frm); }
        }
    }
}
