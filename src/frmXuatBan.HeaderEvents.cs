/*
 * Handles the header controls of the frmXuatBan voucher form and checks the whole voucher before
 * it is saved. The check boxes show or hide the import and excise tax columns and totals, the
 * foreign-currency inputs and the invoice panel. Changes to the currency code, the exchange rate
 * or the currency check box all go through ThayDoiNgoaiTeVaTyGia. A change of cbbPTNX re-runs
 * DinhKhoanTuDong on every amount column of every grid row, unless _isBindingSource is set.
 * IsValid checks the header first and then the grid rows, and returns true only after every check
 * passes. The exchange-rate handlers share _tyGiaTT: GotFocus stores the value and LostFocus
 * compares against it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using CrystalDecisions.Windows.Forms;

using IFS;
using IFS.Data;
using IFS2008_Controls;
using IFS2008_Util;
using IFS2008_DataAccess;

namespace VTHH
{
    public partial class frmXuatBan : frmCNCT_VTHH_Parent
    {
        #region frmXuatBan_CheckedChanged
        /// <summary>
        /// Shows or hides the import-tax and excise columns and their totals, then moves the
        /// grand-total label and box below the last visible total. Example: if txtTongChietKhau
        /// sits 26 px below txtTongTienHang, txtTongCong goes 26 px below txtTongThueTTDB when
        /// checked, or 26 px below txtTongChiPhi when unchecked.
        /// </summary>
        private void chkXuatNhapKhau_CheckedChanged(object sender, EventArgs e)
        {
            //Xuất khẩu
            decimal locationYLabelCK = lblTongChietKhau.Location.Y - lblTongTienHang.Location.Y; //chênh nhau vị trí Y giữa tiền hàng và Chiết khấu.
            // Both gaps are read from the current positions on every call. This handler never
            // moves those four controls, so toggling repeatedly gives the same layout.
            decimal locationYTextboxCK = txtTongChietKhau.Location.Y - txtTongTienHang.Location.Y;//chênh nhau vị trí Y giữa tiền hàng và Chiết khấu.

            if (chkXuatNhapKhau.Checked == true)
            {
                dgrChiTiet.Columns["THUEXUATNK"].Visible = true;
                dgrChiTiet.Columns["TIENTHUENK"].Visible = true;

                dgrChiTiet.Columns["THUETTDB"].Visible = true;
                dgrChiTiet.Columns["TIEN_TTTDB"].Visible = true;

                // The tax account columns copy the visibility of TKNO_CPHI, so they appear only
                // when the cost account column is shown.
                dgrChiTiet.Columns["TKNO_TNK"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKCO_TNK"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;

                dgrChiTiet.Columns["TKNO_TTTDB"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKCO_TTTDB"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;

                lblThueNK.Visible = true;
                txtTongThueNK.Visible = true;

                lblThueTTDB.Visible = true;
                txtTongThueTTDB.Visible = true;
                // When checked, X comes from the excise controls; when unchecked, the total keeps
                // its own X and only Y changes.
                txtTongCong.Location = new Point(txtTongThueTTDB.Location.X, txtTongThueTTDB.Location.Y + (int)locationYTextboxCK);
                lblTongCong.Location = new Point(lblThueTTDB.Location.X, lblThueTTDB.Location.Y + (int)locationYLabelCK);
            }
            else
            {
                // When unchecked, every row's tax rate and tax amount is set to the string "0"
                // before the columns are hidden, so the hidden cells no longer hold earlier tax
                // values.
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
                txtTongCong.Location = new Point(txtTongCong.Location.X, txtTongChiPhi.Location.Y + (int)locationYTextboxCK);
                lblTongCong.Location = new Point(lblTongCong.Location.X, lblChiPhi.Location.Y + (int)locationYLabelCK);
            }
        }

        private void chkNgoaiTe_CheckedChanged(object sender, EventArgs e)
        {
            // All currency-related changes go through ThayDoiNgoaiTeVaTyGia, which receives the
            // control that raised the event.
            ThayDoiNgoaiTeVaTyGia(sender);
        }

        private void chkTTHoaDon_CheckedChanged(object sender, EventArgs e)
        {
            // The panel follows the check box. IsValid checks txtNgayHoaDon only while this panel
            // is visible.
            pnlTTHoaDon.Visible = chkTTHoaDon.Checked;
        }
        #endregion

        #region frmXuatBan_SelectedIndexChange
        private void cbbMaNTE_selectedIndexChange(object sender, EventArgs e)
        {
            // If the code is empty or the combo rejects it, only the column header is reset. The
            // exchange rate is left as it is and ThayDoiNgoaiTeVaTyGia is not called.
            if (cbbMaNTE.Text.Trim().Length == 0 || cbbMaNTE.IsValidate == false)
            {
                dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ";
                dgrChiTiet.Refresh();
                return;
            }

            // Looks up the system rate in the combo's own dataTable. If no row matches, the
            // current rate is kept, but ThayDoiNgoaiTeVaTyGia still runs.
            DataRow[] rows = (cbbMaNTE.dataTable).Select("MA_NTE = '" + cbbMaNTE.Text + "'");
            if (rows.Length > 0)
            {
                txtTyGiaTT.TextBoxNumber.Value = ConvertIFS.ToDouble(rows[0]["TYGIA_HT"]);
            }

            ThayDoiNgoaiTeVaTyGia(sender);

            dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ " + cbbMaNTE.Text;
            dgrChiTiet.Refresh();
        }

        private void cbbPTNX_selectedIndexChange(object sender, EventArgs e)
        {
            // Does nothing while _isBindingSource is true, so loading a record does not re-run the
            // automatic account entries.
            if (_isBindingSource == true)
            {
                return;
            }

            // For each row, each amount column that exists is posted through DinhKhoanTuDong with
            // the row index, that column's index and the current cbbPTNX text, in the fixed order
            // shown.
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

                // Import-tax and excise amounts are posted only while chkXuatNhapKhau is checked,
                // matching when their columns are visible.
                if (chkXuatNhapKhau.Checked == true)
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
        #endregion

        #region frmXuatBan_MouseDoubleClick
        private void txtSoCTGS_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OpenFrmDM(sender, txtSoCTGS.FormName);
        }
        #endregion

        #region frmXuatBan_KeyDown
        /// <summary>
        /// Runs only on Return or Tab. An empty code clears the CTGS date. Otherwise the code is
        /// looked up in GetDM_CTGS: a match fills the date, no match opens the search form.
        /// </summary>
        private void txtSoCTGS_KeyDown(object sender, KeyEventArgs e)
        {
            if (txtSoCTGS.ReadOnly)
            {
                return;
            }

            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                // m_txtMAcurrent records the box being resolved, and the code is read from it.
                this.m_txtMAcurrent = (IFS2008_TextBox)sender;
                if (this.m_txtMAcurrent.Text.Length == 0)
                {
                    txtNgayCTGS.Text = "";
                    return;
                }

                // keyPressActive is turned off during the lookup and any search dialog, and turned
                // back on afterwards.
                txtSoCTGS.keyPressActive = false;
                
                // Apostrophes are removed from the typed number before it goes into the filter
                // expression.
                DataRow[] rows = (GetDM_CTGS()).Select("SO_CTGS = '" + m_txtMAcurrent.Text.Replace("'", "") + "'");

                if (rows.Length == 0)
                {
                    this.OpenFrmSearch(sender);
                }
                else
                {
                    txtNgayCTGS.Text = rows[0]["NGAY_CTGS"].ToString();
                }

                txtSoCTGS.keyPressActive = true;
            }
        }
        #endregion

        #region frmXuatBan_GotFocus
        private void txtTyGiaTT__GotFocus(object sender, EventArgs e)
        {
            // Stores the rate at focus time so LostFocus can tell whether the user changed it.
            _tyGiaTT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
        }
        #endregion

        #region frmXuatBan_LostFocus
        private void txtTyGiaTT__LostFocus(object sender, EventArgs e)
        {
            // Recalculates only on a real change. Example: 23000 then 23000 returns here; 23000
            // then 24000 calls ThayDoiNgoaiTeVaTyGia.
            if (_tyGiaTT == ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value))
            {
                return;
            }
            
            ThayDoiNgoaiTeVaTyGia(sender);
        }
        #endregion

        #region frmXuatBan_MouseDoubleClick
        private void txtLAST_CTU_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Opens frmCNCT_VTHH_SCTC as a modal dialog. After it closes, the last voucher number
            // for LoaiCTU is read again.
            Form frm = new frmCNCT_VTHH_SCTC();
            frm.ShowInTaskbar = false;
            frm.ShowDialog();

            txtLAST_CTU.Text = this.getDataIFS.GetLastSoCTU(this.LoaiCTU).ToString();
        }
        #endregion

        #region frmXuatBan_LostFocus
        private void txtNgayNhapXuat_LostFocus(object sender, EventArgs e)
        {
            // Copies the movement date into the posting date each time the movement date loses
            // focus.
            txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
        }
        #endregion

        #region frmXuatBan_selectedIndexChange
        private void cbbKho_selectedIndexChange(object sender, EventArgs e)
        {
            // Rewrites the description from the selected warehouse's col2ListviewValue, replacing
            // any text the user typed.
            txtDienGiai.Text = "Xuất bán - " + cbbKho.col2ListviewValue;
        }
        #endregion

        #region frmXuatBan_IsValid
        /// <summary>
        /// Stops at the first failing check, usually after an alert and moving focus to the bad
        /// control, and returns true only at the end. Calling it can have side effects: it may run
        /// the CTGS key handler, it commits grid edits, and on an empty grid it calls btnAdd_Click.
        /// </summary>
        private bool IsValid()
        {
            bool ret = false;
            if (txtSoCTGS.Focused)
            {
                // If the CTGS box still has focus, its KeyDown never ran, so an Enter is simulated
                // to fill the date or open the search first.
                txtSoCTGS_KeyDown(txtSoCTGS, new KeyEventArgs(Keys.Return));
            }

            // Commits the cell being edited so the row loops read the values just typed.
            dgrChiTiet.EndEdit();
            
            if (CSupportMethod.checkDateValiedate(txtNgayNhapXuat) == false)
            {
                txtNgayNhapXuat.isShowAlert = true;
                return false;
            }

            if (CSupportMethod.checkDateValiedate(txtNgayHT) == false)
            {
                txtNgayHT.isShowAlert = true;
                return false;
            }

            if (txtNgayNhapXuat.Focused)
            {
                // The movement date's LostFocus has not fired yet, so its value is copied here,
                // before the lock check reads txtNgayHT.
                txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
            }

            // The period lock is checked against the month and year of the posting date and
            // LoaiCTU. A true result blocks saving.
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, this.LoaiCTU))
            {
                alert.showDialog(MESSAGE_KHOA_SO_SAVE, alertStyle.warring);
                txtNgayHT.Focus();
                return false;
            }

            if (pnlCTGS.Visible == true)
            {
                if (CSupportMethod.checkDateValiedate(txtNgayCTGS) == false)
                {
                    txtNgayCTGS.isShowAlert = true;
                    return false;
                }
            }

            if (pnlTTHoaDon.Visible == true)
            {
                if (CSupportMethod.checkDateValiedate(txtNgayHoaDon) == false)
                {
                    txtNgayHoaDon.isShowAlert = true;
                    return false;
                }
            }

            if (cbbKho.IsValidate == false || cbbKho.Text.Length == 0)
            {
                alert.showDialog("Bạn hãy chọn kho.", alertStyle.warring);
                cbbKho.Focus();
                // ret is still false here, so returning ret means returning false.
                return ret;
            }

            if (txtSoPhieuXuat.Text.Trim().Length == 0)
            {
                alert.showDialog("Bạn hãy nhập số phiếu.", alertStyle.warring);
                txtSoPhieuXuat.Focus();
                return ret;
            }

            if (txtNgayNhapXuat.isTextNull == true)
            {
                alert.showDialog("Bạn hãy nhập ngày.", alertStyle.warring);
                txtNgayNhapXuat.Focus();
                return false;
            }
            else if (txtNgayNhapXuat.Date_DatabaseType.Year.ToString() != frmParent.m_strNamBC)
            {
                alert.showDialog("Năm nhập xuất phải giống với năm báo cáo.", alertStyle.warring);
                txtNgayNhapXuat.Focus();
                return false;
            }

            if (txtNgayHT.isTextNull == true)
            {
                alert.showDialog("Bạn hãy nhập ngày hạch toán", alertStyle.warring);
                txtNgayHT.Focus();
                return false;
            }
            else if (txtNgayHT.Date_DatabaseType.Year.ToString() != frmParent.m_strNamBC)
            {
                alert.showDialog("Năm hạch toán phải giống với năm báo cáo", alertStyle.warring);
                txtNgayHT.Focus();
                return false;
            }

            if (pnlCTGS.Visible == true && txtSoCTGS.Text.Trim().Length > 0)
            {
                // Here apostrophes are doubled, not removed, when the filter is built.
                DataRow[] rows = GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text.Replace("'", "''") + "'");
                if (rows.Length == 0)
                {
                    alert.showDialog("Số CTGS chưa đúng.", alertStyle.warring);
                    txtSoCTGS.Focus();
                    return ret;
                }
            }

            if (cbbDTPhapNhan.IsValidate == false)
            {
                alert.showDialog("Mã Đối tượng pháp nhân không đúng.", alertStyle.warring);
                cbbDTPhapNhan.Focus();
                return ret;
            }

            if (cbbPTNX.IsValidate == false)
            {
                alert.showDialog("Mã Phương thức nhập xuất không đúng.", alertStyle.warring);
                cbbPTNX.Focus();
                return ret;
            }
            
            if (chkNgoaiTe.Checked == true)
            {
                if (cbbMaNTE.IsValidate == false || cbbMaNTE.Text.Trim().Length == 0)
                {
                    alert.showDialog("Bạn hãy chọn Mã ngoại tệ.", alertStyle.warring);
                    cbbMaNTE.Focus();
                    return ret;
                }

                if (ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value) <= 0)
                {
                    alert.showDialog("Bạn hãy nhập tỷ giá > 0.", alertStyle.warring);
                    txtTyGiaTT.Focus();
                    return false;
                }
            }

            // iStatus selects the message shown when no valid row exists. A row with an empty code
            // sets 1. A zero quantity or price turns 1 into 3, otherwise sets 2. Example: row 1
            // has no code but a nonzero amount (1), row 2 has a code and quantity 0, so 1 becomes
            // 3.
            int iStatus = 0;
            if (dgrChiTiet.Rows.Count > 0)
            {
                decimal soLuong = 0;
                decimal donGia = 0;
                decimal thanhTien = 0;
                decimal thanhTienQD = 0;
                decimal tyGiaTT = 0;

                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    // Each row's quantity and price text goes through removeSepaNumber before
                    // conversion. Value.ToString() expects every cell to hold a value.
                    soLuong = ConvertIFS.ToDecimal(row.Cells["SO_LUONG"].Value.ToString().removeSepaNumber());
                    donGia = ConvertIFS.ToDecimal(row.Cells["DON_GIA1"].Value.ToString().removeSepaNumber());

                    if (row.Cells["MA_VTU"].Value.ToString().Length <= 0)
                    {
                        iStatus = 1;//vật tư không đúng hoặc bỏ trống.
                    }
                    if (soLuong == 0 || donGia == 0)
                    {
                        if (iStatus == 1)
                        {
                            iStatus = 3;  //vật tư ko đúng và trống số lượng, đơn giá
                        }
                        else
                        {
                            iStatus = 2;//số lượng hoặc đơn giá bằng 0.
                        }
                    }

                    // The first row with a code and a quantity and price above zero ends the scan.
                    // A row with a negative quantity never sets ret and leaves iStatus unchanged.
                    if (row.Cells["MA_VTU"].Value.ToString().Length > 0 && soLuong > 0 && donGia > 0)
                    {
                        ret = true;
                        break;
                    }
                }

                tyGiaTT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);

                // The overflow check covers every row with a code, even when no row qualified
                // above, so an overflow alert comes before the missing-item message.
                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    if (row.Cells["MA_VTU"].Value.ToString().Length > 0)
                    {
                        soLuong = ConvertIFS.ToDecimal(row.Cells["SO_LUONG"].Value.ToString().removeSepaNumber());
                        donGia = ConvertIFS.ToDecimal(row.Cells["DON_GIA1"].Value.ToString().removeSepaNumber());

                        thanhTien = soLuong * donGia;
                        if (chkNgoaiTe.Checked == true)
                        {
                            // Example: quantity 1000 times price 50 gives 50000. At rate 25000 the
                            // converted amount is 1,250,000,000, and both amounts are compared
                            // with TIEN_HANG_MAX.
                            thanhTienQD = thanhTien * tyGiaTT;
                        }
                        else
                        {
                            thanhTienQD = thanhTien;
                        }

                        if (thanhTien > TIEN_HANG_MAX)
                        {
                            alert.showDialog(MESSAGE_NUMBEROVERFLOW, alertStyle.warring);
                            dgrChiTiet.CurrentCell = row.Cells["DON_GIA1"];
                            dgrChiTiet.Focus();
                            return false;
                        }
                        else
                        {
                            if (thanhTienQD > TIEN_HANG_MAX)
                            {
                                alert.showDialog(MESSAGE_NUMBEROVERFLOW, alertStyle.warring);
                                dgrChiTiet.CurrentCell = row.Cells["DON_GIA1"];
                                dgrChiTiet.Focus();
                                return false;
                            }
                        }
                    }
                }
            }
            else
            {
                // An empty grid gets a new row from btnAdd_Click. ret stays false, so the default
                // message below follows.
                btnAdd_Click(null, null);
            }

            if (!ret)
            {
                string message = "";
                switch (iStatus)
                {
                    case 1:
                        message = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;
                    case 2:
                        message = "Bạn hãy nhập Số lượng, Đơn giá lớn hơn 0.";
                        break;
                    case 3:
                        message = "Bạn hãy chọn Mã Vật tư hàng hóa và nhập Số lượng, Đơn giá lớn hơn 0";
                        break;
                    default:
                        message = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;
                }

                alert.showDialog(message, alertStyle.warring);
                dgrChiTiet.Focus();
                // ret is false in this branch.
                return ret;
            }

            #region Nếu muốn bắt buộc phải có lô hàng cho cãi mặt hàng có áp dụng cho lô hàng thì 
            string materialNeedLoHang = "";
            object MA_VTU = null;

            DataGridViewRow materialRow = null;
            // Looks for rows with an empty lot code and a nonzero quantity and price whose item
            // has TONTHEOLO set. Each check is a separate lookup by MA_VTU. materialRow keeps the
            // last matching row.
            foreach (DataGridViewRow row in dgrChiTiet.Rows)
            {
                if (row.Cells["MA_LOHANG"].Value.ToString().Trim().Length <= 0)
                {
                    decimal soluong = ConvertIFS.ToDecimal(row.Cells["SO_LUONG"].Value.ToString().removeSepaNumber());
                    decimal giaban = ConvertIFS.ToDecimal(row.Cells["DON_GIA1"].Value.ToString().removeSepaNumber());
                    if (soluong != 0 && giaban != 0)
                    {
                        MA_VTU = row.Cells["MA_VTU"].Value;

                        bool tontheolo = false;
                        DataTable tempData = getDataIFS.DM_HHOA_Get_By_MA_VTU(MA_VTU, new string[] { "TONTHEOLO" });
                        if (tempData.Rows.Count > 0)
                        {
                            tontheolo = ConvertIFS.ToBoolean(tempData.Rows[0][0]);
                        }

                        if (tontheolo == true)
                        {
                            materialNeedLoHang += MA_VTU.ToString() + ", ";
                            materialRow = row;
                        }
                    }
                }
            }

            if (materialNeedLoHang.Length > 2)
            {
                // Removes the trailing ", ": "A, B, " becomes "A, B".
                materialNeedLoHang = materialNeedLoHang.Remove(materialNeedLoHang.Length - 2);

                // Yes moves to the lot cell of the last listed row and returns false. No continues
                // with saving.
                if (alert.showDialog("Những mã vật tư: " + materialNeedLoHang + " quản lý theo mã lo hàng. Bạn có muốn nhập mã lo hàng không?", alertStyle.confirm) == DialogResult.Yes)
                {
                    dgrChiTiet.CurrentCell = materialRow.Cells["MA_LOHANG"];
                    return false;
                }
            }
            #endregion

            if (txtSoPhieuXuat.Text.Trim().Length > 0)
            {
                string SoCTU = txtSoPhieuXuat.Text;

                //Edit thì so sánh số chứng từ ban đầu và số chứng từ đang nhập vào, nếu giống nhau không cần kiểm tra tồn tại.
                if (!(action == ToolbarClick.Edit && _soPhieuHienTai == SoCTU))
                {
                    ret = getDataIFS.IsExitsSO_CTU_VTHH(this.LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.Date_DatabaseType.Year);
                    if (ret == true)
                    {
                        // A duplicate number is allowed only if the user confirms.
                        if (alert.showDialog("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alertStyle.confirm) != DialogResult.Yes)
                        {
                            return false;
                        }
                    }
                }
            }

            // Passing every check ends here. ret is set back to true whatever the duplicate lookup
            // returned.
            ret = true;
            return ret;
        }
        #endregion
    }
}
