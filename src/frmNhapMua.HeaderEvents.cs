/*
 * Event handlers for the header controls of a goods-receipt entry form, plus the check run before
 * saving. The handlers show or hide the import-tax and special-consumption-tax columns and totals,
 * switch currency and exchange rate, re-run automatic account assignment on every detail row, and
 * look up a voucher number's date. Currency, rate and checkbox changes all go through
 * ThayDoiNgoaiTeVaTyGia. The rate box stores its value in _tyGiaTT on focus, so leaving it
 * recalculates only when the value has changed. IsValid checks header fields, grid rows,
 * lot-tracked items and duplicate voucher numbers in a fixed order, and returns false at the first
 * failure after an alert or a field highlight.
 */
#region => Using_Declare_Namespace

using System;
using System.Windows.Forms;
using System.Data;
using IFS;
using IFS.Data;
using IFS2008_Controls;
using IFS2008_Util;
using System.Drawing;
using IFS2008_DataAccess;
using System.Collections.Generic;
using DANHMUC;

#endregion

namespace VTHH
{
	public partial class frmNhapMua : frmCNCT_VTHH_Parent
	{
        #region => Methods

        /// <summary>
        /// When checked, shows the import-tax and special-consumption-tax grid columns and their
        /// total boxes, then moves the grand total one row below the special-consumption total.
        /// When unchecked, zeroes those tax cells in every row, hides everything again and puts the
        /// grand total one row below the charges line.
        /// </summary>
        private void chkXuatNhapKhau_CheckedChanged(object sender, EventArgs e)
        {
            // The gap between two adjacent summary rows is used as the row pitch. For example, if
            // lblTongTienHang is at Y=10 and lblTongChietKhau at Y=35, the grand total is placed
            // 25 pixels below the last visible row.
            int deltaY = lblTongChietKhau.Location.Y - lblTongTienHang.Location.Y;
            int deltaYtxt = txtTongChietKhau.Location.Y - txtTongTienHang.Location.Y;
            if (chkXuatNhapKhau.Checked)
            {
                dgrChiTiet.Columns["THUEXUATNK"].Visible = true;
                dgrChiTiet.Columns["TIENTHUENK"].Visible = true;
                dgrChiTiet.Columns["THUETTDB"].Visible = true;
                dgrChiTiet.Columns["TIEN_TTTDB"].Visible = true;
                // The four tax-account columns are shown only when the charge debit-account column
                // TKNO_CPHI is visible, so account columns appear or disappear together.
                dgrChiTiet.Columns["TKNO_TNK"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKCO_TNK"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKNO_TTTDB"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKCO_TTTDB"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;

                lblThueNK.Visible = true;
                txtTongThueNK.Visible = true;
                lblThueTTDB.Visible = true;
                txtTongThueTTDB.Visible = true;

                txtTongCong.Location = new Point(txtTongThueTTDB.Location.X, txtTongThueTTDB.Location.Y + deltaYtxt);
                lblTongCong.Location = new Point(lblThueTTDB.Location.X, lblThueTTDB.Location.Y + deltaY);

            }
            else
            {
                // Amounts are cleared before the columns are hidden, so rows do not keep import or
                // special-consumption tax values the user can no longer see.
                foreach (DataGridViewRow rowDGr in dgrChiTiet.Rows)
                {
                    rowDGr.Cells["THUEXUATNK"].Value = "0";
                    rowDGr.Cells["THUETTDB"].Value = "0";
                    rowDGr.Cells["TIENTHUENK"].Value = "0";
                    rowDGr.Cells["TIEN_TTTDB"].Value = "0";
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

                // The X position is kept and only the vertical position changes, pulling the total
                // back up into the space freed by the hidden tax rows.
                txtTongCong.Location = new Point(txtTongCong.Location.X, txtTongChiPhi.Location.Y + deltaYtxt);
                lblTongCong.Location = new Point(lblTongCong.Location.X, lblChiPhi.Location.Y + deltaY);
            }
        }

        private void chkNgoaiTe_CheckedChanged(object sender, EventArgs e)
        {
            ThayDoiNgoaiTeVaTyGia(sender);
        }

        private void chkTTHoaDon_CheckedChanged(object sender, EventArgs e)
        {
            pnlTTHoaDon.Visible = chkTTHoaDon.Checked;
        }

        /// <summary>
        /// An empty or invalid currency code resets the amount column header to the bare label and
        /// returns without touching the rate. Otherwise the rate is taken from TYGIA_HT of the
        /// matching combo row, totals are recalculated, and the code is appended to the header,
        /// e.g. "Ngoại tệ USD".
        /// </summary>
        private void cbbMaNTE_selectedIndexChange(object sender, EventArgs e)
        {
            if (cbbMaNTE.Text.Trim().Length == 0 || !cbbMaNTE.IsValidate)
            {
                dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ";
                dgrChiTiet.Refresh();
                return;
            }
            DataRow[] rowsCheckValue = cbbMaNTE.dataTable.Select("MA_NTE = '" + cbbMaNTE.Text + "'");
            // If no row matches, the rate box keeps its current value, but the recalculation below
            // still runs.
            if (rowsCheckValue.Length > 0)
            {
                txtTyGiaTT.TextBoxNumber.Value = ConvertIFS.ToDouble(rowsCheckValue[0]["TYGIA_HT"]);
            }
            ThayDoiNgoaiTeVaTyGia(sender);
            dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ " + cbbMaNTE.Text;
            dgrChiTiet.Refresh();

        }

        /// <summary>
        /// While _isBindingSource is true, nothing is re-assigned. Otherwise, for each grid row,
        /// DinhKhoanTuDong is called once per money column that exists, passing that column's index
        /// and the new method text. The import and special-consumption tax columns are included
        /// only while chkXuatNhapKhau is checked.
        /// </summary>
        private void cbbPTNX_selectedIndexChange(object sender, EventArgs e)
        {
            if (_isBindingSource)
            {
                return;
            }
            foreach (DataGridViewRow row in dgrChiTiet.Rows)
            {
                if (dgrChiTiet.Columns.Contains("TIEN_VON"))
                    DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIEN_VON"].ColumnIndex, cbbPTNX.Text);
                if (dgrChiTiet.Columns.Contains("TIEN_BAN"))
                    DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIEN_BAN"].ColumnIndex, cbbPTNX.Text);
                if (dgrChiTiet.Columns.Contains("TIEN_GGIA"))
                    DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIEN_GGIA"].ColumnIndex, cbbPTNX.Text);
                if (dgrChiTiet.Columns.Contains("TIEN_LPHI"))
                    DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIEN_LPHI"].ColumnIndex, cbbPTNX.Text);
                if (dgrChiTiet.Columns.Contains("CPHI_KHAC"))
                    DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["CPHI_KHAC"].ColumnIndex, cbbPTNX.Text);
                if (dgrChiTiet.Columns.Contains("TIEN_CK"))
                    DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIEN_CK"].ColumnIndex, cbbPTNX.Text);
                if (dgrChiTiet.Columns.Contains("TIEN_THUE"))
                    DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIEN_THUE"].ColumnIndex, cbbPTNX.Text);
                if (chkXuatNhapKhau.Checked)
                {
                    if (dgrChiTiet.Columns.Contains("TIENTHUENK"))
                        DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIENTHUENK"].ColumnIndex, cbbPTNX.Text);
                    if (dgrChiTiet.Columns.Contains("TIEN_TTTDB"))
                        DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIEN_TTTDB"].ColumnIndex, cbbPTNX.Text);
                }
            }
        }

        /// <summary>
        /// Opens the list form named by txtSoCTGS.FormName so a voucher number can be picked by
        /// double-click.
        /// </summary>
        private void txtSoCTGS_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OpenFrmDM(sender, txtSoCTGS.FormName);
        }

        /// <summary>
        /// Reacts only to Return or Tab and ignores a read-only box. An empty number clears the
        /// date. A number found in the list fills NGAY_CTGS into the date box; an unknown number
        /// opens the search form instead. keyPressActive is switched off around the lookup and
        /// restored afterwards.
        /// </summary>
        private void txtSoCTGS_KeyDown(object sender, KeyEventArgs e)
        {
            if (txtSoCTGS.ReadOnly)
            {
                return;
            }
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                m_txtMAcurrent = (IFS2008_TextBox)sender;
                if (m_txtMAcurrent.Text.Length == 0)
                {
                    txtNgayCTGS.Text = "";
                    return;
                }
                txtSoCTGS.keyPressActive = false;
                // Single quotes are removed from the typed number before it is placed inside the
                // quoted DataTable.Select filter.
                DataRow[] rowsCheckValue = GetDM_CTGS().Select("SO_CTGS = '" + m_txtMAcurrent.Text.Replace("'", "") + "'");
                if (rowsCheckValue.Length > 0)
                {
                    txtNgayCTGS.Text = rowsCheckValue[0]["NGAY_CTGS"].ToString();
                }
                else
                {
                    OpenFrmSearch(sender);
                }
                txtSoCTGS.keyPressActive = true;
            }

        }

        /// <summary>
        /// Remembers the rate when the box gains focus, as the baseline for the lost-focus
        /// comparison.
        /// </summary>
        private void txtTyGiaTT__GotFocus(object sender, EventArgs e)
        {
            _tyGiaTT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
        }

        /// <summary>
        /// Skips the recalculation when the rate is unchanged, so just tabbing through the box does
        /// not re-run ThayDoiNgoaiTeVaTyGia.
        /// </summary>
        private void txtTyGiaTT__LostFocus(object sender, EventArgs e)
        {
            if (_tyGiaTT == ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value))
            {
                return;
            }
            ThayDoiNgoaiTeVaTyGia(sender);
        }

        /// <summary>
        /// Opens frmCNCT_VTHH_SCTC modally and, after it closes, shows the latest voucher number
        /// for LoaiCTU, which may have changed in that dialog.
        /// </summary>
        private void txtLAST_CTU_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Form frm = new frmCNCT_VTHH_SCTC();
            frm.ShowInTaskbar = false;
            frm.ShowDialog();
            txtLAST_CTU.Text = getDataIFS.GetLastSoCTU(LoaiCTU).ToString();
        }

        /// <summary>
        /// The accounting date follows the entry date each time the entry date loses focus; the
        /// user can still change it afterwards.
        /// </summary>
        private void txtNgayNhapXuat_LostFocus(object sender, EventArgs e)
        {
            txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
        }

        /// <summary>
        /// Rebuilds the description as "Nhập mua - " followed by the second-column value of the
        /// chosen warehouse, overwriting any text typed before.
        /// </summary>
        private void cbbKho_selectedIndexChange(object sender, EventArgs e)
        {
            txtDienGiai.Text = "Nhập mua - " + cbbKho.col2ListviewValue;
        }

        private bool IsValid()
        {
            bool isValid = false;
            // If the cursor is still in the voucher-number box, a Return key press is simulated so
            // its lookup and date fill run before validation.
            if (txtSoCTGS.Focused)
            {
                txtSoCTGS_KeyDown(txtSoCTGS, new KeyEventArgs(Keys.Return));
            }
            //---update to datatable
            dgrChiTiet.EndEdit();
            // Unreadable dates only set the field's isShowAlert flag and fail, without a dialog.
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
            // A still-focused entry date has not fired LostFocus yet, so it is copied into the
            // accounting date here, before that date's period is checked.
            if (txtNgayNhapXuat.Focused)
            {
                txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
            }
            // checkKSKT is given the month and year of the accounting date and LoaiCTU; a true
            // result means saving into that period is blocked, with MESSAGE_KHOA_SO_SAVE.
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                alert.showDialog(MESSAGE_KHOA_SO_SAVE, alertStyle.Warning);
                txtNgayHT.Focus();
                return false;
            }
            // Dates on the voucher and invoice panels are checked only when those panels are
            // visible.
            if (pnlCTGS.Visible && !CSupportMethod.checkDateValiedate(txtNgayCTGS))
            {
                txtNgayCTGS.isShowAlert = true;
                return false;
            }
            if (pnlTTHoaDon.Visible && !CSupportMethod.checkDateValiedate(txtNgayHoaDon))
            {
                txtNgayHoaDon.isShowAlert = true;
                return false;
            }
            if (!cbbKho.IsValidate || cbbKho.Text.Length == 0)
            {
                alert.showDialog("Bạn hãy chọn kho.", alertStyle.Warning);
                cbbKho.Focus();
                return isValid;
            }
            if (txtSoPhieuXuat.Text.Trim().Length == 0)
            {
                alert.showDialog("Bạn hãy nhập số phiếu.", alertStyle.Warning);
                txtSoPhieuXuat.Focus();
                return isValid;
            }
            if (txtNgayNhapXuat.isTextNull)
            {
                alert.showDialog("Bạn hãy nhập ngày.", alertStyle.Warning);
                txtNgayNhapXuat.Focus();
                return false;
            }
            // Years are compared as text against frmParent.m_strNamBC, e.g. 2024 becomes "2024",
            // so a date in any other year is refused.
            if (txtNgayNhapXuat.Date_DatabaseType.Year.ToString() != frmParent.m_strNamBC)
            {
                alert.showDialog("Năm nhập xuất phải giống với năm báo cáo.", alertStyle.Warning);
                txtNgayNhapXuat.Focus();
                return false;
            }
            if (txtNgayHT.isTextNull)
            {
                alert.showDialog("Bạn hãy nhập ngày hạch toán", alertStyle.Warning);
                txtNgayHT.Focus();
                return false;
            }
            if (txtNgayHT.Date_DatabaseType.Year.ToString() != frmParent.m_strNamBC)
            {
                alert.showDialog("Năm hạch toán phải giống với năm báo cáo", alertStyle.Warning);
                txtNgayHT.Focus();
                return false;
            }
            if (pnlCTGS.Visible && txtSoCTGS.Text.Trim().Length > 0)
            {
                // Here quotes are doubled so the number matches literally inside the filter
                // string.
                if (GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text.Replace("'", "''") + "'").Length == 0)
                {
                    alert.showDialog("Số CTGS chưa đúng.", alertStyle.Warning);
                    txtSoCTGS.Focus();
                    return isValid;
                }
            }
            //---DTPN
            if (!cbbDTPhapNhan.IsValidate)
            {
                alert.showDialog("Mã Đối tượng pháp nhân không đúng.", alertStyle.Warning);
                cbbDTPhapNhan.Focus();
                return isValid;
            }

            if (!cbbPTNX.IsValidate)
            {
                alert.showDialog("Mã Phương thức nhập xuất không đúng.", alertStyle.Warning);
                cbbPTNX.Focus();
                return isValid;
            }
            // Currency code and a rate above zero are required only when the foreign-currency box
            // is checked.
            if (chkNgoaiTe.Checked)
            {
                if (!cbbMaNTE.IsValidate || cbbMaNTE.Text.Trim().Length == 0)
                {
                    alert.showDialog("Bạn hãy chọn Mã ngoại tệ.", alertStyle.Warning);
                    cbbMaNTE.Focus();
                    return isValid;
                }
                if (ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value) <= 0)
                {
                    alert.showDialog("Bạn hãy nhập tỷ giá > 0.", alertStyle.Warning);
                    txtTyGiaTT.Focus();
                    return false;
                }
            }
            //--1) chi tiet  is valid
            int err = 0;
            // The first loop stops at the first row that has an item code and sets isValid. Before
            // that, err records the state of the row just read: 1 for no item code, 2 for zero
            // quantity or price, 3 for both. If no row has a code, err holds the last row's
            // result.
            if (dgrChiTiet.Rows.Count > 0)
            {
                decimal pSO_LUONG = decimal.Zero, pDON_GIA = decimal.Zero, GTRI_NTE = decimal.Zero, rTY_GIA = decimal.Zero, GTRI = decimal.Zero;
                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    err = 0;
                    pSO_LUONG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                    pDON_GIA = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));

                    if (row.Cells["MA_VTU"].Value.ToString().Length == 0)
                    {
                        err = 1;
                    }
                    if (pSO_LUONG == 0 || pDON_GIA == 0)
                    {
                        if (err == 1)
                        {
                            err = 3;
                        }
                        else
                        {
                            err = 2;
                        }
                    }
                    if (row.Cells["MA_VTU"].Value.ToString().Length > 0)
                    {
                        isValid = true;
                        break;
                    }
                }
                // The second loop covers rows that have an item code. Value = price × quantity,
                // and with foreign currency the converted value = value × rate; e.g. 10 × 2,000 =
                // 20,000, then × 25,000 = 500,000,000. Either one above TIEN_HANG_MAX stops the
                // save at that row's price cell.
                rTY_GIA = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    if (row.Cells["MA_VTU"].Value.ToString().Length > 0)
                    {
                        pSO_LUONG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                        pDON_GIA = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                        GTRI = pDON_GIA * pSO_LUONG;
                        if (chkNgoaiTe.Checked)
                        {
                            GTRI_NTE = GTRI * rTY_GIA;
                        }
                        else
                        {
                            GTRI_NTE = GTRI;
                        }
                        if (GTRI > TIEN_HANG_MAX)
                        {
                            alert.showDialog(MESSAGE_NUMBEROVERFLOW, alertStyle.Warning);
                            dgrChiTiet.CurrentCell = row.Cells["DON_GIA1"];
                            dgrChiTiet.Focus();
                            return false;
                        }
                        if (GTRI_NTE > TIEN_HANG_MAX)
                        {
                            alert.showDialog(MESSAGE_NUMBEROVERFLOW, alertStyle.Warning);
                            dgrChiTiet.CurrentCell = row.Cells["DON_GIA1"];
                            dgrChiTiet.Focus();
                            return false;
                        }
                        // With AP_DUNG_THUE_VAT on, each row with positive quantity and price must
                        // have an MA_LHHDV code.
                        if (AP_DUNG_THUE_VAT)
                        {
                            if (pSO_LUONG > 0 && pDON_GIA > 0)
                            {
                                if (row.Cells["MA_LHHDV"].Value.ToString().Length == 0)
                                {
                                    alert.showDialog("Bạn hãy nhập " + dgrChiTiet.Columns["MA_LHHDV"].HeaderText + ".", alertStyle.Warning);
                                    dgrChiTiet.CurrentCell = row.Cells["MA_LHHDV"];
                                    dgrChiTiet.Focus();
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // An empty grid gets a new row through btnAdd_Click. isValid stays false and err
                // stays 0, so the default message below is shown.
                btnAdd_Click(null, null);
            }

            // Maps err to a message; cases 1 and default share the same text.
            if (!isValid)
            {
                string messeages = "";
                switch (err)
                {
                    case 1:
                        messeages = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;
                    case 2:
                        messeages = "Bạn hãy nhập Số lượng, Đơn giá lớn hơn 0.";
                        break;
                    case 3:
                        messeages = "Bạn hãy chọn Mã Vật tư hàng hóa và nhập Số lượng, Đơn giá lớn hơn 0";
                        break;
                    default:
                        messeages = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;
                }
                alert.showDialog(messeages, alertStyle.Warning);
                dgrChiTiet.Focus();
                return isValid;
            }
            // Rows that already have a lot code, or have both quantity and price at zero, are
            // skipped. For the others, TONTHEOLO is read for the item code; items tracked by lot
            // are added to a comma-separated list, and the last such row is remembered.
            string maVTUTheoLo = "";
            object MA_VTU = null;
            DataGridViewRow rowHangTonLo = null;
            foreach (DataGridViewRow row in dgrChiTiet.Rows)
            {
                //Kiểm tra  hàng hóa. 
                if (row.Cells["MA_LOHANG"].Value.ToString().Trim().Length > 0)
                {
                    continue;
                }
                decimal SO_LUONG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                decimal DON_GIA = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                if (SO_LUONG == 0 && DON_GIA == 0)
                {
                    continue;
                }
                MA_VTU = row.Cells["MA_VTU"].Value;
                bool TONTHEOLO = false;
                DataTable dtHHOA = getDataIFS.DM_HHOA_Get_By_MA_VTU(MA_VTU, new string[] { "TONTHEOLO" });
                if (dtHHOA.Rows.Count > 0)
                {
                    TONTHEOLO = ConvertIFS.ToBoolean(dtHHOA.Rows[0][0]);
                }
                if (TONTHEOLO)
                {
                    maVTUTheoLo = maVTUTheoLo + MA_VTU.ToString() + ", ";
                    rowHangTonLo = row;
                }
            }
            // A length above 2 means at least one code was added; the trailing ", " is removed,
            // e.g. "A01, B02, " becomes "A01, B02". Yes moves the cursor to that row's lot cell
            // and cancels the save; No lets validation continue.
            if (maVTUTheoLo.Length > 2)
            {
                maVTUTheoLo = maVTUTheoLo.Remove(maVTUTheoLo.Length - 2);
                if (alert.showDialog("Những mã vật tư: " + maVTUTheoLo + " quản lý theo mã lo hàng. Bạn có muốn nhập mã lo hàng không?", alertStyle.Question) == DialogResult.Yes)
                {
                    dgrChiTiet.CurrentCell = rowHangTonLo.Cells["MA_LOHANG"];
                    return false;
                }
            }

            if (txtSoPhieuXuat.Text.Trim().Length > 0)
            {
                string SO_PHIEU_NHAP_NEW = txtSoPhieuXuat.Text;
                string LAST_CTU = txtLAST_CTU.Text;
                // The duplicate check is skipped when editing and the number equals
                // _soPhieuHienTai. Otherwise IsExitsSO_CTU_VTHH searches by LoaiCTU, number and
                // entry-date year, and a found number needs the user's Yes to continue.
                if (!(action == ToolbarClick.Edit && _soPhieuHienTai == SO_PHIEU_NHAP_NEW))
                {
                    isValid = getDataIFS.IsExitsSO_CTU_VTHH(LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.Date_DatabaseType.Year);
                    if (isValid)
                    {
                        if (alert.showDialog("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alertStyle.Question) != DialogResult.Yes)
                        {
                            return false;
                        }
                    }
                }
            }

            // Reached only after every check has passed, so the value left by the duplicate lookup
            // is replaced.
            isValid = true;
            return isValid;
        }
        #endregion


    }
}
