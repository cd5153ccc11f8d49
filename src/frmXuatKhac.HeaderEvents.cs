/*
 * Handles the header controls of a stock issue voucher form and checks the whole voucher before it
 * is saved. The toggle and combo handlers show or hide the import-tax and special-consumption-tax
 * columns and totals. They also refresh the exchange rate and call ThayDoiNgoaiTeVaTyGia, or call
 * DinhKhoanTuDong on every grid row to redo the account postings. State shared across handlers:
 * _tyGiaTT is captured on focus and compared on leave, _isBindingSource blocks reposting while a
 * record loads, and action with _soPhieuHienTai decides whether the duplicate-number check runs.
 * IsValid runs the header checks first, then the lot, row and overflow checks on the grid, then
 * the duplicate voucher number check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IFS2008_Controls;
using IFS;
using IFS.Data;
using IFS2008_Util;
namespace VTHH
{
    public partial class frmXuatKhac : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// The label gap and the text-box gap are measured between the discount row and the goods
        /// row. The total row is moved one gap below the last visible tax or cost row.
        /// </summary>
        private void chkXuatNhapKhau_CheckedChanged(object sender, EventArgs e)
        {
            // Both gaps come from the discount and goods rows, which this handler never moves, so
            // toggling back and forth keeps the same spacing. Example: goods label at Y=10 and
            // discount label at Y=32 give deltaLabelY = 22.
            int deltaLabelY = lblTongChietKhau.Location.Y - lblTongTienHang.Location.Y;
            int deltaTextboxY = txtTongChietKhau.Location.Y - txtTongTienHang.Location.Y;
            if (chkXuatNhapKhau.Checked)
            {
                dgrChiTiet.Columns["THUEXUATNK"].Visible = true;
                dgrChiTiet.Columns["TIENTHUENK"].Visible = true;
                dgrChiTiet.Columns["THUETTDB"].Visible = true;
                dgrChiTiet.Columns["TIEN_TTTDB"].Visible = true;
                // The four tax account columns copy the visibility of TKNO_CPHI, so they appear
                // only when the cost account columns are shown.
                dgrChiTiet.Columns["TKNO_TNK"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKCO_TNK"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKNO_TTTDB"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKCO_TTTDB"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                lblThueNK.Visible = true;
                txtTongThueNK.Visible = true;
                lblThueTTDB.Visible = true;
                txtTongThueTTDB.Visible = true;
                //dich chuyển vị trí cho phu hợp
                txtTongCong.Location = new Point(txtTongThueTTDB.Location.X, txtTongThueTTDB.Location.Y + deltaTextboxY);
                lblTongCong.Location = new Point(lblThueTTDB.Location.X, lblThueTTDB.Location.Y + deltaLabelY);

              
            }
            else
            {
                // Rates and amounts are set to the string "0" before the columns are hidden, so
                // hidden cells hold zero rather than values entered earlier.
                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    row.Cells["THUEXUATNK"].Value = "0";
                    row.Cells["THUETTDB"].Value = "0";

                    row.Cells["TIENTHUENK"].Value = "0";
                    row.Cells["TIEN_TTTDB"].Value = "0";
                }
                dgrChiTiet.Columns["THUEXUATNK"].Visible = false;
                dgrChiTiet.Columns["TIENTHUENK"].Visible = false;
                dgrChiTiet.Columns["THUETTDB"].Visible = false;
                dgrChiTiet.Columns["TIEN_TTTDB"].Visible = false;
                dgrChiTiet.Columns["TKNO_TNK"].Visible = false;
                dgrChiTiet.Columns["TKCO_TNK"].Visible = false;
                dgrChiTiet.Columns["TKNO_TTTDB"].Visible = false;
                dgrChiTiet.Columns["TKCO_TTTDB"].Visible = false;
                lblThueNK.Visible = false;
                txtTongThueNK.Visible = false;
                lblThueTTDB.Visible = false;
                txtTongThueTTDB.Visible = false;

                // The total row moves to one gap below the cost row, taking up the space the
                // hidden tax rows left.
                txtTongCong.Location = new Point(txtTongCong.Location.X, txtTongChiPhi.Location.Y + deltaTextboxY);
                lblTongCong.Location = new Point(lblTongCong.Location.X, lblChiPhi.Location.Y + deltaLabelY);

                
            }
        }

        private void chkNgoaiTe_CheckedChanged(object sender, EventArgs e)
        {
            // Uses the same currency and rate routine as the currency combo and the rate box's
            // leave handler.
            ThayDoiNgoaiTeVaTyGia(sender);
        }
        private void chkTTHoaDon_CheckedChanged(object sender, EventArgs e)
        {
            pnlTTHoaDon.Visible = chkTTHoaDon.Checked;
        }

        private void cbbMaNTE_selectedIndexChange(object sender, EventArgs e)
        {

            // With an empty or invalid currency, only the amount header is reset. The rate is left
            // as it is and ThayDoiNgoaiTeVaTyGia is not called.
            if (cbbMaNTE.Text.Trim().Length == 0 || !cbbMaNTE.IsValidate)
            {
                dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ";
                dgrChiTiet.Refresh();
                return;
            }
            // Apostrophes are doubled for the DataTable.Select filter. The first matching row
            // supplies TYGIA_HT, and with no match the current rate stays.
            DataRow[] dr = cbbMaNTE.dataTable.Select("MA_NTE = '" + cbbMaNTE.Text.Replace("'", "''") + "'");
            if (dr.Length > 0)
            {
                txtTyGiaTT.TextBoxNumber.Value = ConvertIFS.ToDouble(dr[0]["TYGIA_HT"]);
            }
            // Runs after the new rate is written, so the recalculation sees it.
            ThayDoiNgoaiTeVaTyGia(sender);
            dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ " + cbbMaNTE.Text;
            dgrChiTiet.Refresh();
        }
        private void cbbPTNX_selectedIndexChange(object sender, EventArgs e)
        {
            // Skipped while _isBindingSource is set, so binding a record does not recompute its
            // postings.
            if (_isBindingSource)
            {
                return;
            }
            
            // For each row, every amount column that exists in the grid is passed to
            // DinhKhoanTuDong with the chosen method text. Contains guards against columns the
            // grid does not have.
            foreach (DataGridViewRow row in dgrChiTiet.Rows)
            {
                if (dgrChiTiet.Columns.Contains("TIEN_VON"))
                {
                    DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIEN_VON"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("TIEN_BAN"))
                {
                    DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIEN_BAN"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("TIEN_GGIA"))
                {
                    DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIEN_GGIA"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("TIEN_LPHI"))
                {
                    DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIEN_LPHI"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("CPHI_KHAC"))
                {
                    DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["CPHI_KHAC"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("TIEN_CK"))
                {
                    DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIEN_CK"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("TIEN_THUE"))
                {
                    DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIEN_THUE"].ColumnIndex, cbbPTNX.Text);
                }
                // The import and special-consumption tax amounts are reposted only while the
                // checkbox is on, because otherwise those columns are hidden and zeroed.
                if (chkXuatNhapKhau.Checked)
                {
                    if (dgrChiTiet.Columns.Contains("TIENTHUENK"))
                    {
                        DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIENTHUENK"].ColumnIndex, cbbPTNX.Text);
                    }
                    if (dgrChiTiet.Columns.Contains("TIEN_TTTDB"))
                    {
                        DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIEN_TTTDB"].ColumnIndex, cbbPTNX.Text);
                    }
                }
            }
        }
        private void txtSoCTGS_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OpenFrmDM(sender, txtSoCTGS.FormName);
        }
        private void txtSoCTGS_KeyDown(object sender, KeyEventArgs e)
        {
            // A read-only number box ignores keys, so the date is neither cleared nor looked up.
            if (txtSoCTGS.ReadOnly)
            {
                return;
            }
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
            {
                // m_txtMAcurrent is set to the sending box before OpenFrmSearch may be called with
                // it.
                m_txtMAcurrent = (IFS2008_TextBox)sender;
                // An empty number clears the date and does no lookup.
                if (m_txtMAcurrent.Text.Length == 0)
                {
                    txtNgayCTGS.Text = "";
                    return;
                }
                // keyPressActive is off during the lookup and the possible search form, and is
                // switched back on afterward.
                txtSoCTGS.keyPressActive = false;
                // Apostrophes are removed from the number before filtering. No match opens the
                // search form, and a match fills the date from NGAY_CTGS.
                DataRow[] dr = GetDM_CTGS().Select("SO_CTGS = '" + m_txtMAcurrent.Text.Replace("'", "") + "'");
                if (dr.Length == 0)
                {
                    OpenFrmSearch(sender);
                }
                else
                {
                    txtNgayCTGS.Text = dr[0]["NGAY_CTGS"].ToString();
                }
                txtSoCTGS.keyPressActive = true;
            }
        }
        private void txtTyGiaTT__GotFocus(object sender, EventArgs e)
        {
            // Records the rate on entry, so the leave handler can tell whether it changed.
            _tyGiaTT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
        }
        private void txtTyGiaTT__LostFocus(object sender, EventArgs e)
        {
            // An unchanged value skips the recalculation. Example: 23000 on entry and 23000 on
            // leave makes no call.
            if (_tyGiaTT == ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value))
            {
                return;
            }
            ThayDoiNgoaiTeVaTyGia(sender);
        }
        private void txtLAST_CTU_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The dialog is modal, so the last voucher number is read again for LoaiCTU only after
            // it closes.
            Form frm = new frmCNCT_VTHH_SCTC();
            frm.ShowInTaskbar = false;
            frm.ShowDialog();
            txtLAST_CTU.Text = getDataIFS.GetLastSoCTU(LoaiCTU).ToString();
        }
        private void txtNgayNhapXuat_LostFocus(object sender, EventArgs e)
        {
            // The posting date takes the voucher date each time the voucher date box loses focus.
            txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
        }
        private void cbbKho_selectedIndexChange(object sender, EventArgs e)
        {
            // The description is rebuilt from the warehouse combo's second-column value, replacing
            // any typed text.
            txtDienGiai.Text = "Xuất khác - " + cbbKho.col2ListviewValue;
        }

        /// <summary>
        /// Returns true only when every check passes. Checks run in order and the first failure
        /// shows an alert, focuses the field and returns false. ketQua starts false, so every early
        /// "return ketQua" returns false, and it becomes true only when a grid row has a material
        /// code and a nonzero quantity or price.
        /// </summary>
        private bool IsValid()
        {
            bool ketQua = false;
            // If focus is still in the number box, its leave lookup has not run yet. Simulating
            // Enter fills the date or opens the search before the checks below.
            if (txtSoCTGS.Focused)
            {
                txtSoCTGS_KeyDown(txtSoCTGS, new KeyEventArgs(Keys.Enter));
            }
            // Commits any cell still being edited, so the grid reads below include it.
            dgrChiTiet.EndEdit();
            // Valid cac Text ngay
            if (!CSupportMethod.checkDateValiedate(txtNgayNhapXuat))
            {
                txtNgayNhapXuat.isShowAlert = true;
                return false;
            }
            if (!CSupportMethod.checkDateValiedate(txtNgayHT))
            {
                txtNgayHT.isShowAlert = true;
                return false;
            }
            // A voucher date box that still has focus has not copied its date into the posting
            // date, so the copy is done here before the lock check.
            if (txtNgayNhapXuat.Focused)
            {
                txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
            }
            // Fails when the month and year of the posting date are locked for LoaiCTU.
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                IFS2008_Controls.alert.showDialog(MESSAGE_KHOA_SO_SAVE, IFS2008_Controls.alertStyle.Warning);
                txtNgayHT.Focus();
                return false;
            }

            // Dates inside a panel are checked only while that panel is visible.
            if (pnlCTGS.Visible)
            {
                if (!CSupportMethod.checkDateValiedate(txtNgayCTGS))
                {
                    txtNgayCTGS.isShowAlert = true;
                    return false;
                }
            }
            if (pnlTTHoaDon.Visible)
            {
                if (!CSupportMethod.checkDateValiedate(txtNgayHoaDon))
                {
                    txtNgayHoaDon.isShowAlert = true;
                    return false;
                }
            }
            // Each branch of this chain stops at the first failure. The year checks compare
            // strings: a date in 2023 against m_strNamBC "2024" fails.
            if (!cbbKho.IsValidate || cbbKho.Text.Length == 0)
            {
                IFS2008_Controls.alert.showDialog("Bạn hãy chọn kho.", IFS2008_Controls.alertStyle.Warning);
                cbbKho.Focus();
                return ketQua;
            }
            else if (txtSoPhieuXuat.Text.Trim().Length == 0)
            {
                IFS2008_Controls.alert.showDialog("Bạn hãy nhập số phiếu.", IFS2008_Controls.alertStyle.Warning);
                txtSoPhieuXuat.Focus();
                return ketQua;
            }
            else if (txtNgayNhapXuat.isTextNull)
            {
                IFS2008_Controls.alert.showDialog("Bạn hãy nhập ngày.", IFS2008_Controls.alertStyle.Warning);
                txtNgayNhapXuat.Focus();
                return false;
            }
            else if (txtNgayNhapXuat.Date_DatabaseType.Year.ToString() != frmParent.m_strNamBC)
            {
                IFS2008_Controls.alert.showDialog("Năm nhập xuất phải giống với năm báo cáo.", IFS2008_Controls.alertStyle.Warning);
                txtNgayNhapXuat.Focus();
                return false;
            }
            else if (txtNgayHT.isTextNull)
            {
                IFS2008_Controls.alert.showDialog("Bạn hãy nhập ngày hạch toán", IFS2008_Controls.alertStyle.Warning);
                txtNgayHT.Focus();
                return false;
            }
            else if (txtNgayHT.Date_DatabaseType.Year.ToString() != frmParent.m_strNamBC)
            {
                IFS2008_Controls.alert.showDialog("Năm hạch toán phải giống với năm báo cáo", IFS2008_Controls.alertStyle.Warning);
                txtNgayHT.Focus();
                return false;
            }

            // The number is optional, but a non-empty one must exist in the list from GetDM_CTGS.
            if (pnlCTGS.Visible)
            {
                if (txtSoCTGS.Text.Trim().Length > 0)
                {
                    if (GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text.Replace("'", "''") + "'").Length == 0)
                    {
                        IFS2008_Controls.alert.showDialog("Số CTGS chưa đúng.", IFS2008_Controls.alertStyle.Warning);
                        txtSoCTGS.Focus();
                        return ketQua;
                    }
                }
            }
            if (!cbbDTPhapNhan.IsValidate)
            {
                IFS2008_Controls.alert.showDialog("Mã Đối tượng pháp nhân không đúng.", IFS2008_Controls.alertStyle.Warning);
                cbbDTPhapNhan.Focus();
                return ketQua;
            }
            if (!cbbPTNX.IsValidate)
            {
                IFS2008_Controls.alert.showDialog("Mã Phương thức nhập xuất không đúng.", IFS2008_Controls.alertStyle.Warning);
                cbbPTNX.Focus();
                return ketQua;
            }
            // Currency code and rate are required only for foreign-currency vouchers. A rate of
            // zero or less is rejected.
            if (chkNgoaiTe.Checked)
            {
                if (!cbbMaNTE.IsValidate || cbbMaNTE.Text.Trim().Length == 0)
                {
                    IFS2008_Controls.alert.showDialog("Bạn hãy chọn Mã ngoại tệ.", IFS2008_Controls.alertStyle.Warning);
                    cbbMaNTE.Focus();
                    return ketQua;
                }
                if (ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value) <= 0)
                {
                    IFS2008_Controls.alert.showDialog("Bạn hãy nhập tỷ giá > 0.", IFS2008_Controls.alertStyle.Warning);
                    txtTyGiaTT.Focus();
                    return false;
                }
            }
            //hỏi nếu vật tư quản lý theo lô hàng mà ko nhập lô hàng
            string Mavtu_ChuaNhap_LOHANG = "";
            object Mavtu_curr = null;
            DataGridViewRow R_curr = null;
            // Collects codes from rows that have no lot and a nonzero quantity or price, where the
            // material's TONTHEOLO flag is true. R_curr ends as the last such row.
            foreach (DataGridViewRow row in dgrChiTiet.Rows)
            {
                // Rows that already have a lot are skipped.
                if (row.Cells["MA_LOHANG"].Value.ToString().Trim().Length > 0)//nhập lô hàng => bỏ qua
                    continue;
                decimal soLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                decimal donGia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                
                if (soLuong == 0 && donGia == 0)
                    continue;
                Mavtu_curr = row.Cells["MA_VTU"].Value;
                bool tonTheoLo = false;
                // Each qualifying row queries the material's TONTHEOLO flag, and a material with
                // no row is treated as not tracked by lot.
                DataTable dt = getDataIFS.DM_HHOA_Get_By_MA_VTU(Mavtu_curr, new string[] { "TONTHEOLO" });

                if (dt.Rows.Count > 0)
                    tonTheoLo = ConvertIFS.ToBoolean(dt.Rows[0][0]);
                if (tonTheoLo)
                {
                    Mavtu_ChuaNhap_LOHANG += Mavtu_curr.ToString() + ", ";
                    R_curr = row;
                }
            }
            // Length over 2 means at least one code was added. The trailing ", " is cut off: "A,
            // B, " becomes "A, B".
            if (Mavtu_ChuaNhap_LOHANG.Length > 2)
            {
                Mavtu_ChuaNhap_LOHANG = Mavtu_ChuaNhap_LOHANG.Remove(Mavtu_ChuaNhap_LOHANG.Length - 2);
                // Yes moves the current cell to the lot cell of the last flagged row and fails
                // validation. No goes on with the checks.
                if (IFS2008_Controls.alert.showDialog("Những mã vật tư: " + Mavtu_ChuaNhap_LOHANG + " quản lý theo mã lo hàng. Bạn có muốn nhập mã lo hàng không?", IFS2008_Controls.alertStyle.YesNo) == DialogResult.Yes)
                {
                    dgrChiTiet.CurrentCell = R_curr.Cells["MA_LOHANG"];
                    return false;
                }
            }

            int errorCode = 0;
            if (dgrChiTiet.Rows.Count > 0)
            {
                decimal SL = 0, GTT = 0, TT = 0, tien_quy_doi;
                /*
                 * errorCode
                 * 1: chưa nhập mã vật tư
                 * 2: chưa nhập số lượng hoac gia thanh toan
                 * 3: chưa nhap co 2
                 */
                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    // errorCode is never reset between rows, so it reflects every row read before
                    // the break. A row with no code gives 1, and zero quantity and price give 2,
                    // or 3 if the code was missing. A prior 1 followed by a zero row gives 3.
                    SL = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                    GTT = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                    if (row.Cells["MA_VTU"].Value.ToString().Length == 0)
                    {
                        errorCode = 1;
                    }
                    if (SL == 0 && GTT == 0)
                    {
                        if (errorCode == 1)
                        {
                            errorCode = 3;
                        }
                        else
                        {
                            errorCode = 2;
                        }
                    }
                    // The first row with a code and a positive quantity or price ends the scan
                    // with ketQua true. Negative values do not count.
                    if (row.Cells["MA_VTU"].Value.ToString().Length > 0)
                    {
                        // Chọn mã vật tư và đồng thời có nhập số lượng hoặc đơn giá xuất.
                        if (SL > 0 || GTT > 0)
                        {
                            ketQua = true;
                            break;
                        }
                    }
                }
                // Every row with a code is checked, even when ketQua is still false, so an
                // overflow message comes before the missing-data message.
                decimal tyGiaTT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    if (row.Cells["MA_VTU"].Value.ToString().Length > 0)
                    {
                        SL = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                        GTT = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                        // Example: SL 10 and GTT 5 give TT 50. With foreign currency at rate
                        // 23000, the converted amount is 1,150,000. Both the original and the
                        // converted amount are compared with TIEN_HANG_MAX.
                        TT = SL * GTT;
                        if (chkNgoaiTe.Checked)
                        {
                            tien_quy_doi = TT * tyGiaTT;
                        }
                        else
                        {
                            tien_quy_doi = TT;
                        }
                        if (TT > TIEN_HANG_MAX)
                        {
                            IFS2008_Controls.alert.showDialog(MESSAGE_NUMBEROVERFLOW, IFS2008_Controls.alertStyle.Warning);
                            dgrChiTiet.CurrentCell = row.Cells["DON_GIA1"];
                            dgrChiTiet.Focus();
                            return false;
                        }
                        if (tien_quy_doi > TIEN_HANG_MAX)
                        {
                            IFS2008_Controls.alert.showDialog(MESSAGE_NUMBEROVERFLOW, IFS2008_Controls.alertStyle.Warning);
                            dgrChiTiet.CurrentCell = row.Cells["DON_GIA1"];
                            dgrChiTiet.Focus();
                            return false;
                        }
                    }
                }
            }
            else
            {
                // With an empty grid, a blank row is added. ketQua is still false, so the block
                // below reports the default "choose material" message and the save fails.
                btnAdd_Click(null, null);
            }
            // errorCode 0, which an empty grid leaves, falls to the default message.
            if (!ketQua)
            {
                string str = "";
                switch (errorCode)
                {
                    case 1:
                        str = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;
                    case 2:
                        str = "Bạn hãy nhập Số lượng, Đơn giá lớn hơn 0.";
                        break;
                    case 3:
                        str = "Bạn hãy chọn Mã Vật tư hàng hóa và nhập Số lượng, Đơn giá lớn hơn 0";
                        break;
                    default:
                        str = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;
                }
                IFS2008_Controls.alert.showDialog(str, IFS2008_Controls.alertStyle.Warning);
                dgrChiTiet.Focus();
                return ketQua;
            }
            // Kiem tra so phieu xuat
            if (txtSoPhieuXuat.Text.Trim().Length > 0)
            {
                string strSoPhieu = txtSoPhieuXuat.Text;
                // The duplicate check is skipped only when editing a record whose number is
                // unchanged. It is looked up by LoaiCTU, number and the year of the voucher date.
                if (action != ToolbarClick.Edit || _soPhieuHienTai != strSoPhieu)
                {
                    // ketQua is reused here: true means the number already exists.
                    ketQua = getDataIFS.IsExitsSO_CTU_VTHH(LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.Date_DatabaseType.Year);
                    // Trường hợp trùng số phiếu
                    if (ketQua && (IFS2008_Controls.alert.showDialog("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", IFS2008_Controls.alertStyle.YesNo) != System.Windows.Forms.DialogResult.Yes))
                    {
                        return false;
                    }
                }
            }
            // Set back to true, because the lookup above may have left it false for a number that
            // does not exist.
            ketQua = true;
            return ketQua;
        }
    }
}
