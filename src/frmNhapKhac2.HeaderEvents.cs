/*
 * Handles the header events of the form and checks the voucher before it is saved. The checkbox
 * and combo handlers show or hide the tax columns and total rows, load the exchange rate, and
 * rerun DinhKhoanTuDong on every detail row when the PTNX combo changes. The rate box records its
 * value on focus and recomputes on leaving only if that value changed. IsValid runs header checks,
 * then lot, quantity, price, overflow and MA_LHHDV checks on the grid, then a duplicate
 * voucher-number check. At the first failure it shows a message, moves focus and returns false.
 */
using System;
using System.Windows.Forms;

namespace VTHH
{
    public partial class frmNhapKhac2 : frmCNCT_VTHH_Parent
    {
        #region Các hàm xử lí sự kiện

        /// <summary>
        /// Toggles the THUEXUATNK, TIENTHUENK, THUETTDB and TIEN_TTTDB columns with their account
        /// columns, the two tax total rows, and the position of the grand-total row.
        /// </summary>
        private void chkXuatNhapKhau_CheckedChanged(object sender, EventArgs e)
        {
            int deltaYtxt;
            int deltaY;
            // deltaY and deltaYtxt are the vertical gaps between the discount row and the
            // goods-total row, for labels and for text boxes. The grand-total row is placed that
            // same distance below the last visible total row, so it moves up when the tax rows are
            // hidden.
            deltaY = this.lblTongChietKhau.Location.Y - this.lblTongTienHang.Location.Y;
            deltaYtxt = this.txtTongChietKhau.Location.Y - this.txtTongTienHang.Location.Y;
            if (chkXuatNhapKhau.Checked)
            {
                dgrChiTiet.Columns["THUEXUATNK"].Visible = true;
                dgrChiTiet.Columns["TIENTHUENK"].Visible = true;
                dgrChiTiet.Columns["THUETTDB"].Visible = true;
                dgrChiTiet.Columns["TIEN_TTTDB"].Visible = true;

                // The four tax account columns copy the visibility of TKNO_CPHI, so they appear
                // only when that account column is already shown.
                dgrChiTiet.Columns["TKNO_TNK"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKCO_TNK"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKNO_TTTDB"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKCO_TTTDB"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;

                lblThueNK.Visible = true;
                txtTongThueNK.Visible = true;

                lblThueTTDB.Visible = true;
                txtTongThueTTDB.Visible = true;
                // The grand total goes one row gap below the TTDB total row. For example, if
                // txtTongThueTTDB is at Y=200 and the gap is 26, txtTongCong moves to Y=226.
                this.txtTongCong.Location = new System.Drawing.Point(this.txtTongThueTTDB.Location.X, this.txtTongThueTTDB.Location.Y + deltaYtxt);
                this.lblTongCong.Location = new System.Drawing.Point(this.lblThueTTDB.Location.X, this.lblThueTTDB.Location.Y + deltaY);
            }
            else
            {
                // Every row's tax rate and tax amount are reset to "0" before the columns are
                // hidden, so no tax value is left in a column the user can no longer see.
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

                // X is kept and only Y changes: the grand-total row returns to one gap below the
                // cost row, filling the space the hidden tax rows used.
                this.txtTongCong.Location = new System.Drawing.Point(this.txtTongCong.Location.X, this.txtTongChiPhi.Location.Y + deltaYtxt);
                this.lblTongCong.Location = new System.Drawing.Point(this.lblTongCong.Location.X, this.lblChiPhi.Location.Y + deltaY);
            }
        }

        private void chkNgoaiTe_CheckedChanged(object sender, EventArgs e)
        {
            // Currency checkbox, currency combo and rate box all end in ThayDoiNgoaiTeVaTyGia,
            // which does the recalculation for a currency or rate change.
            ThayDoiNgoaiTeVaTyGia(sender);
        }

        private void chkTTHoaDon_CheckedChanged(object sender, EventArgs e)
        {
            pnlTTHoaDon.Visible = chkTTHoaDon.Checked;
        }

        private void cbbMaNTE_selectedIndexChange(object sender, EventArgs e)
        {
            // With a blank or invalid currency, only the column header is reset. The rate is left
            // as it was and no recalculation runs.
            if (cbbMaNTE.Text.Trim().Length == 0 || cbbMaNTE.IsValidate == false)
            {
                dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ";
                dgrChiTiet.Refresh();
                return;
            }
            // The rate comes from TYGIA_HT of the first matching combo row. If nothing matches,
            // the rate box keeps its old value but ThayDoiNgoaiTeVaTyGia still runs.
            System.Data.DataRow[] rowData = cbbMaNTE.dataTable.Select("MA_NTE = '" + cbbMaNTE.Text + "'");
            if (rowData.Length > 0)
            {
                txtTyGiaTT.TextBoxNumber.Value = IFS.ConvertIFS.ToDouble(rowData[0]["TYGIA_HT"]);
            }
            ThayDoiNgoaiTeVaTyGia(sender);

            // The amount column header is suffixed with the chosen currency code, and Refresh
            // redraws the grid so the new header shows at once.
            dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ " + cbbMaNTE.Text;
            dgrChiTiet.Refresh();
        }

        private void cbbPTNX_selectedIndexChange(object sender, EventArgs e)
        {
            // Skipped while _isBindingSource is set, so loading data into the form does not
            // rewrite the existing account postings.
            if (_isBindingSource) return;

            // For each row, every amount column that exists is reposted with the new PTNX text.
            // The two import-tax amount columns are reposted only while chkXuatNhapKhau is
            // checked, matching their visibility.
            foreach (DataGridViewRow dataGridViewRow in dgrChiTiet.Rows)
            {
                if (dgrChiTiet.Columns.Contains("TIEN_VON")) DinhKhoanTuDong(dgrChiTiet, dataGridViewRow.Index, dataGridViewRow.Cells["TIEN_VON"].ColumnIndex, cbbPTNX.Text);
                if (dgrChiTiet.Columns.Contains("TIEN_BAN")) DinhKhoanTuDong(dgrChiTiet, dataGridViewRow.Index, dataGridViewRow.Cells["TIEN_BAN"].ColumnIndex, cbbPTNX.Text);
                if (dgrChiTiet.Columns.Contains("TIEN_GGIA")) DinhKhoanTuDong(dgrChiTiet, dataGridViewRow.Index, dataGridViewRow.Cells["TIEN_GGIA"].ColumnIndex, cbbPTNX.Text);
                if (dgrChiTiet.Columns.Contains("TIEN_LPHI")) DinhKhoanTuDong(dgrChiTiet, dataGridViewRow.Index, dataGridViewRow.Cells["TIEN_LPHI"].ColumnIndex, cbbPTNX.Text);
                if (dgrChiTiet.Columns.Contains("CPHI_KHAC")) DinhKhoanTuDong(dgrChiTiet, dataGridViewRow.Index, dataGridViewRow.Cells["CPHI_KHAC"].ColumnIndex, cbbPTNX.Text);
                if (dgrChiTiet.Columns.Contains("TIEN_CK")) DinhKhoanTuDong(dgrChiTiet, dataGridViewRow.Index, dataGridViewRow.Cells["TIEN_CK"].ColumnIndex, cbbPTNX.Text);
                if (dgrChiTiet.Columns.Contains("TIEN_THUE")) DinhKhoanTuDong(dgrChiTiet, dataGridViewRow.Index, dataGridViewRow.Cells["TIEN_THUE"].ColumnIndex, cbbPTNX.Text);
                if (chkXuatNhapKhau.Checked)
                {
                    if (dgrChiTiet.Columns.Contains("TIENTHUENK")) DinhKhoanTuDong(dgrChiTiet, dataGridViewRow.Index, dataGridViewRow.Cells["TIENTHUENK"].ColumnIndex, cbbPTNX.Text);
                    if (dgrChiTiet.Columns.Contains("TIEN_TTTDB")) DinhKhoanTuDong(dgrChiTiet, dataGridViewRow.Index, dataGridViewRow.Cells["TIEN_TTTDB"].ColumnIndex, cbbPTNX.Text);
                }
            }
        }

        private void txtSoCTGS_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            OpenFrmDM(sender, txtSoCTGS.FormName);
        }

        private void txtSoCTGS_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // A read-only voucher number box ignores Enter and Tab entirely.
            if (txtSoCTGS.ReadOnly) return;
            if (e.KeyCode == System.Windows.Forms.Keys.Enter || e.KeyCode == System.Windows.Forms.Keys.Tab)
            {
                // The sender is stored in m_txtMAcurrent before the lookup. An empty number clears
                // the voucher date and skips the lookup.
                m_txtMAcurrent = (IFS2008_Controls.IFS2008_TextBox)sender;
                if (m_txtMAcurrent.Text.Length == 0)
                {
                    txtNgayCTGS.Text = "";
                    return;
                }

                // keyPressActive is off during the lookup and the search dialog, and is turned
                // back on once either finishes.
                txtSoCTGS.keyPressActive = false;
                // Single quotes are stripped so the DataTable filter expression stays well formed.
                // For example, A'1 is looked up as A1.
                System.Data.DataRow[] rowData = GetDM_CTGS().Select("SO_CTGS = '" + m_txtMAcurrent.Text.Replace("'", "") + "'");
                if (rowData.Length > 0)
                {
                    txtNgayCTGS.Text = rowData[0]["NGAY_CTGS"].ToString();
                }
                else
                {
                    // An unknown number opens the search form instead of filling the date.
                    OpenFrmSearch(sender);
                }
                txtSoCTGS.keyPressActive = true;
            }
        }

        private void txtTyGiaTT__GotFocus(object sender, EventArgs e)
        {
            // The rate at focus time is kept in _tyGiaTT so LostFocus can tell whether the user
            // changed it.
            _tyGiaTT = IFS.ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
        }

        private void txtTyGiaTT__LostFocus(object sender, EventArgs e)
        {
            // Leaving the box with the same rate does nothing, which avoids a recalculation of the
            // whole voucher on every focus change.
            if (_tyGiaTT == IFS.ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value)) return;

            ThayDoiNgoaiTeVaTyGia(sender);
        }

        private void txtLAST_CTU_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The dialog is modal, so the last-number box is refreshed only after it closes,
            // showing any change made there for LoaiCTU.
            System.Windows.Forms.Form frm = new frmCNCT_VTHH_SCTC();
            frm.ShowInTaskbar = false;
            frm.ShowDialog();
            txtLAST_CTU.Text = getDataIFS.GetLastSoCTU(LoaiCTU).ToString();
        }

        private void txtNgayNhapXuat_LostFocus(object sender, EventArgs e)
        {
            // Leaving the receipt date copies it into the accounting date, overwriting whatever
            // was there.
            txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
        }

        private void cbbKho_selectedIndexChange(object sender, EventArgs e)
        {
            // The description is rebuilt from the fixed prefix and the warehouse's second list
            // column on each warehouse change, replacing any text the user typed.
            txtDienGiai.Text = "Nhập khác - " + this.cbbKho.col2ListviewValue;
        }

        /// <summary>
        /// Hàm kiểm tra các tham số đầu vào
        /// </summary>
        private bool IsValid()
        {
            #region Khai báo
            // result stays false unless the first grid loop finds a usable row. It is then reused
            // for the duplicate check and finally forced to true.
            bool result = false;

            if (txtSoCTGS.Focused)
            {
                // If the voucher number box still has focus, a simulated Enter runs its lookup
                // first, so the voucher date is filled before the date checks below.
                txtSoCTGS_KeyDown(txtSoCTGS, new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Enter));
            }

            // EndEdit commits the cell being edited so the grid loops read the value the user just
            // typed.
            dgrChiTiet.EndEdit();

            if (IFS2008_Util.CSupportMethod.checkDateValiedate(txtNgayNhapXuat) == false)
            {
                txtNgayNhapXuat.isShowAlert = true;
                return false;
            }

            if (IFS2008_Util.CSupportMethod.checkDateValiedate(txtNgayHT) == false)
            {
                txtNgayHT.isShowAlert = true;
                return false;
            }

            if (txtNgayNhapXuat.Focused)
            {
                // The date is copied here as well because txtNgayNhapXuat_LostFocus has not run
                // while that box still has focus.
                txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
            }

            // checkKSKT is asked about the month and year of the accounting date for this voucher
            // type. A true answer blocks saving with MESSAGE_KHOA_SO_SAVE.
            if (this.getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                IFS2008_Controls.alert.showDialog(MESSAGE_KHOA_SO_SAVE, IFS2008_Controls.alertStyle.ERROR);
                txtNgayHT.Focus();
                return false;
            }

            // The voucher date and invoice date are checked only while their panels are visible,
            // so hidden panels never block saving.
            if (pnlCTGS.Visible)
            {
                if (!IFS2008_Util.CSupportMethod.checkDateValiedate(txtNgayCTGS))
                {
                    txtNgayCTGS.isShowAlert = true;
                    return false;
                }
            }

            if (pnlTTHoaDon.Visible)
            {
                if (!IFS2008_Util.CSupportMethod.checkDateValiedate(txtNgayHoaDon))
                {
                    txtNgayHoaDon.isShowAlert = true;
                    return false;
                }
            }

            #endregion

            #region Check các thông tin đầu vào chứng từ

            if (!cbbKho.IsValidate || cbbKho.Text.Length == 0)
            {
                IFS2008_Controls.alert.showDialog("Bạn hãy chọn kho.", IFS2008_Controls.alertStyle.ERROR);
                cbbKho.Focus();
                return result;
            }

            if (txtSoPhieuXuat.Text.Trim().Length == 0)
            {
                IFS2008_Controls.alert.showDialog("Bạn hãy nhập số phiếu.", IFS2008_Controls.alertStyle.ERROR);
                txtSoPhieuXuat.Focus();
                return result;
            }

            if (txtNgayNhapXuat.isTextNull)
            {
                IFS2008_Controls.alert.showDialog("Bạn hãy nhập ngày.", IFS2008_Controls.alertStyle.ERROR);
                txtNgayNhapXuat.Focus();
                return false;
            }
            // Both dates must fall in the reporting year. The year is compared as text with
            // m_strNamBC, so the strings must match exactly.
            if (txtNgayNhapXuat.Date_DatabaseType.Year.ToString() != IFS2008_Controls.frmParent.m_strNamBC)
            {
                IFS2008_Controls.alert.showDialog("Năm nhập xuất phải giống với năm báo cáo.", IFS2008_Controls.alertStyle.ERROR);
                txtNgayNhapXuat.Focus();
                return false;
            }

            if (txtNgayHT.isTextNull)
            {
                IFS2008_Controls.alert.showDialog("Bạn hãy nhập ngày hạch toán", IFS2008_Controls.alertStyle.ERROR);
                txtNgayHT.Focus();
                return false;
            }
            if (txtNgayHT.Date_DatabaseType.Year.ToString() != IFS2008_Controls.frmParent.m_strNamBC)
            {
                IFS2008_Controls.alert.showDialog("Năm hạch toán phải giống với năm báo cáo", IFS2008_Controls.alertStyle.ERROR);
                txtNgayHT.Focus();
                return false;
            }

            // The voucher number is checked again here because it may have been typed without
            // pressing Enter or Tab. Single quotes are removed from the filter, as in the lookup.
            if (pnlCTGS.Visible && txtSoCTGS.Text.Trim().Length > 0)
            {
                System.Data.DataRow[] rowData = GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text.Replace("'", "") + "'");
                if (rowData.Length == 0)
                {
                    IFS2008_Controls.alert.showDialog("Số CTGS chưa đúng.", IFS2008_Controls.alertStyle.ERROR);
                    txtSoCTGS.Focus();
                    return result;
                }
            }

            if (!cbbDTPhapNhan.IsValidate)
            {
                IFS2008_Controls.alert.showDialog("Mã Đối tượng pháp nhân không đúng.", IFS2008_Controls.alertStyle.ERROR);
                cbbDTPhapNhan.Focus();
                return result;
            }

            if (!cbbPTNX.IsValidate)
            {
                IFS2008_Controls.alert.showDialog("Mã Phương thức nhập xuất không đúng.", IFS2008_Controls.alertStyle.ERROR);
                cbbPTNX.Focus();
                return result;
            }

            // Currency code and a positive rate are required only when foreign currency is
            // checked. A rate of 0 or below is refused.
            if (chkNgoaiTe.Checked)
            {
                if (!cbbMaNTE.IsValidate || cbbMaNTE.Text.Trim().Length == 0)
                {
                    IFS2008_Controls.alert.showDialog("Bạn hãy chọn Mã ngoại tệ.", IFS2008_Controls.alertStyle.ERROR);
                    cbbMaNTE.Focus();
                    return result;
                }

                if (IFS.ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value) <= 0)
                {
                    IFS2008_Controls.alert.showDialog("Bạn hãy nhập tỷ giá > 0.", IFS2008_Controls.alertStyle.ERROR);
                    txtTyGiaTT.Focus();
                    return false;
                }
            }

            //Kiểm tra Vật tư quản lý theo lo hàng mà chưa chọn lo hàng//
            string maVTUTheoLo = "";
            object maVTU;
            DataGridViewRow rowTheoLo = null;

            // A row with no lot code is skipped when quantity and unit price are both zero, so
            // blank lines never trigger the lot prompt. rowTheoLo keeps the last lot-tracked row
            // found, and that row receives the cursor if the user chooses to enter lot codes.
            foreach (DataGridViewRow itemRow in this.dgrChiTiet.Rows)
            {
                if (itemRow.Cells["MA_LOHANG"].Value.ToString().Trim().Length <= 0)
                {
                    decimal soLuong = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(itemRow.Cells["SO_LUONG"].Value.ToString()));
                    decimal donGia = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(itemRow.Cells["DON_GIA1"].Value.ToString()));
                    //bỏ qua nếu s_lượng và đgiá bằng 0
                    if (soLuong == 0 && donGia == 0) continue;

                    maVTU = itemRow.Cells["MA_VTU"].Value;
                    bool tonTheoLo = false;
                    // The TONTHEOLO flag is read from the goods catalogue. If no catalogue row is
                    // returned, the item counts as not lot-tracked.
                    var dtHangHoa = this.getDataIFS.DM_HHOA_Get_By_MA_VTU(maVTU, new[] { "TONTHEOLO" });
                    if (dtHangHoa.Rows.Count > 0) tonTheoLo = IFS.ConvertIFS.ToBoolean(dtHangHoa.Rows[0][0]);
                    if (tonTheoLo == true)
                    {
                        maVTUTheoLo += maVTU.ToString() + ", ";
                        rowTheoLo = itemRow;
                    }
                }
            }
            // A length above 2 means at least one code plus its ", " separator. The trailing
            // separator is cut, so "A, B, " becomes "A, B".
            if (maVTUTheoLo.Length > 2)
            {
                maVTUTheoLo = maVTUTheoLo.Remove(maVTUTheoLo.Length - 2);
                // Answering Yes puts the cursor on the last lot-tracked row and stops the save.
                // Any other answer continues with the remaining checks.
                if (IFS2008_Controls.alert.showDialog("Những mã vật tư: " + maVTUTheoLo + " quản lý theo mã lo hàng. Bạn có muốn nhập mã lo hàng không?", IFS2008_Controls.alertStyle.QUESTION) == System.Windows.Forms.DialogResult.Yes)
                {
                    this.dgrChiTiet.CurrentCell = rowTheoLo.Cells["MA_LOHANG"];
                    return false;
                }
            }

            int loi = 0;
            //KIEM TRA LOI SL, DGIA
            if (this.dgrChiTiet.Rows.Count > 0)
            {
                decimal soLuong = 0;
                decimal donGia = 0;
                decimal thanhTien = 0;
                decimal tyGia = 0;
                decimal thanhTienNgoaiTe;

                #region Kiểm tra chi tiết + tính thành tiền
                // loi is reset on every row, so after the loop it describes the last row examined.
                // The loop stops at the first row that has a code and a quantity or price above
                // zero. Codes: 1 means no item code, 2 means zero quantity and price, 3 means
                // both. A row with no code and quantity 5 gives 1, and a blank row gives 3.
                foreach (DataGridViewRow item in this.dgrChiTiet.Rows)
                {
                    loi = 0;
                    soLuong = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(item.Cells["SO_LUONG"].Value.ToString()));
                    donGia = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(item.Cells["DON_GIA1"].Value.ToString()));

                    if (item.Cells["MA_VTU"].Value.ToString().Length == 0)
                    {
                        loi = 1;
                    }
                    if (soLuong == 0 && donGia == 0)
                    {
                        if (loi == 1)
                        {
                            loi = 3;
                        }
                        else
                        {
                            loi = 2;
                        }
                    }
                    //kiem tra ton tai 1 dong valid
                    if (item.Cells["MA_VTU"].Value.ToString().Length > 0)
                    {
                        if (soLuong > 0 || donGia > 0)
                        {
                            result = true;
                            break;
                        }
                    }
                }

                // The rate is read once and applied to every row of the second loop.
                tyGia = IFS.ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);

                // This loop checks every row with an item code, even when the first loop stopped
                // early. Rows without a code are not checked.
                foreach (DataGridViewRow item in this.dgrChiTiet.Rows)
                {
                    if (item.Cells["MA_VTU"].Value.ToString().Length > 0)
                    {
                        soLuong = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(item.Cells["SO_LUONG"].Value.ToString()));
                        donGia = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(item.Cells["DON_GIA1"].Value.ToString()));
                        // thanhTien is quantity times unit price, and with foreign currency
                        // thanhTienNgoaiTe is that times the rate. For example, 10 × 2.5 = 25, and
                        // at rate 20 that gives 500. Either figure above TIEN_HANG_MAX stops the
                        // save on that row's price cell.
                        thanhTien = soLuong * donGia;

                        if (chkNgoaiTe.Checked) thanhTienNgoaiTe = thanhTien * tyGia;
                        else thanhTienNgoaiTe = thanhTien;

                        if (thanhTien > TIEN_HANG_MAX)
                        {
                            IFS2008_Controls.alert.showDialog(MESSAGE_NUMBEROVERFLOW, IFS2008_Controls.alertStyle.ERROR);
                            dgrChiTiet.CurrentCell = item.Cells["DON_GIA1"];
                            dgrChiTiet.Focus();
                            return false;
                        }
                        if (thanhTienNgoaiTe > TIEN_HANG_MAX)
                        {
                            IFS2008_Controls.alert.showDialog(MESSAGE_NUMBEROVERFLOW, IFS2008_Controls.alertStyle.ERROR);
                            dgrChiTiet.CurrentCell = item.Cells["DON_GIA1"];
                            dgrChiTiet.Focus();
                            return false;
                        }

                        // When AP_DUNG_THUE_VAT is on, each row with a nonzero quantity or price
                        // must carry MA_LHHDV. The message uses the column's own header text.
                        if (AP_DUNG_THUE_VAT)
                        {
                            if (soLuong > 0 || donGia > 0)
                            {
                                if (item.Cells["MA_LHHDV"].Value.ToString().Length == 0)
                                {
                                    IFS2008_Controls.alert.showDialog("Bạn hãy nhập " + dgrChiTiet.Columns["MA_LHHDV"].HeaderText + ".", IFS2008_Controls.alertStyle.ERROR);
                                    dgrChiTiet.CurrentCell = item.Cells["MA_LHHDV"];
                                    dgrChiTiet.Focus();
                                    return false;
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            else
            {
                // With no rows, btnAdd_Click is called with null arguments. result stays false and
                // loi stays 0, so the default message follows.
                btnAdd_Click(null, null);
            }

            if (result == false)
            {
                string mess = "";
                // The message is chosen from loi as left by the first loop. loi 0 only occurs with
                // an empty grid and falls to the default.
                switch (loi)
                {
                    case 1:
                        mess = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;
                    case 2:
                        mess = "Bạn hãy nhập Số lượng, Đơn giá lớn hơn 0.";
                        break;
                    case 3:
                        mess = "Bạn hãy chọn Mã Vật tư hàng hóa và nhập Số lượng, Đơn giá lớn hơn 0";
                        break;
                    default:
                        mess = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;
                }
                IFS2008_Controls.alert.showDialog(mess, IFS2008_Controls.alertStyle.ERROR);
                dgrChiTiet.Focus();
                return result;
            }

            if (txtSoPhieuXuat.Text.Trim().Length > 0)
            {
                string soPhieuMoi = txtSoPhieuXuat.Text;

                // On add, or on edit when the number differs from _soPhieuHienTai, the number is
                // checked for duplicates within the receipt date's year. An existing number needs
                // a Yes to continue.
                if (action != ToolbarClick.Edit || _soPhieuHienTai != soPhieuMoi)
                {
                    //Check trung trong 1 nam
                    result = this.getDataIFS.IsExitsSO_CTU_VTHH(LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.Date_DatabaseType.Year);
                    if (result && IFS2008_Controls.alert.showDialog("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", IFS2008_Controls.alertStyle.QUESTION) != System.Windows.Forms.DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }
            #endregion

            // Reached only after every check passed or was accepted, so the value left by the
            // duplicate lookup is discarded.
            result = true;
            return result;
        }

        #endregion
    }
}
