/*
 * Handles header-control events of the frmXuatSuDung form and checks the voucher before it is
 * saved. chkXuatNhapKhau shows or hides four amount columns, their four account columns and two
 * total boxes, and moves the lblTongCong/txtTongCong pair so the totals column has no gap.
 * Currency, rate and cbbPTNX changes feed into ThayDoiNgoaiTeVaTyGia or DinhKhoanTuDong. The rate
 * focus handlers share _tyGiaTT, so a recompute runs only when the value really changed. IsValid
 * runs its checks in a fixed order and returns false at the first failure, after showing a message
 * and moving focus.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using IFS2008_Controls;
using IFS2008_Util;
using IFS;
using IFS.Data;

namespace VTHH
{
    public partial class frmXuatSuDung : frmCNCT_VTHH_Parent
    {
        private void chkXuatNhapKhau_CheckedChanged(object sender, EventArgs e)
        {
            // Both gaps are measured from the current layout and used as the height of one row in
            // the totals column. For example, if lblTongTienHang is at Y=10 and lblTongChietKhau
            // is at Y=35, the gap is 25, so lblTongCong lands 25 below whichever total is last
            // visible.
            int XN_Khoang_Cach_Lbl = (lblTongChietKhau.Location.Y - lblTongTienHang.Location.Y);
            int XN_Khoang_Cach_Txt = (txtTongChietKhau.Location.Y - txtTongTienHang.Location.Y);

            if (chkXuatNhapKhau.Checked == true)
            {
                dgrChiTiet.Columns["THUEXUATNK"].Visible = true;
                dgrChiTiet.Columns["TIENTHUENK"].Visible = true;
                dgrChiTiet.Columns["THUETTDB"].Visible = true;
                dgrChiTiet.Columns["TIEN_TTTDB"].Visible = true;
                
                // The four account columns copy the visibility of TKNO_CPHI, so they appear only
                // when the other account columns are already shown.
                dgrChiTiet.Columns["TKNO_TNK"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKCO_TNK"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKNO_TTTDB"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKCO_TTTDB"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;

                lblThueNK.Visible = true;
                txtTongThueNK.Visible = true;
                lblThueTTDB.Visible = true;
                txtTongThueTTDB.Visible = true;

                // The grand total moves one row below the TTDB total box, which has just been made
                // visible.
                txtTongCong.Location = new System.Drawing.Point(txtTongThueTTDB.Location.X, txtTongThueTTDB.Location.Y + XN_Khoang_Cach_Txt);
                lblTongCong.Location = new System.Drawing.Point(lblThueTTDB.Location.X, lblThueTTDB.Location.Y + XN_Khoang_Cach_Lbl);
                
            }
            else
            {
                // Every row is zeroed before the columns are hidden, so no row keeps amounts in
                // columns the user can no longer see. The values are written as the string "0".
                foreach (DataGridViewRow dr in dgrChiTiet.Rows)
                {
                    dr.Cells["THUEXUATNK"].Value = "0";
                    dr.Cells["THUETTDB"].Value = "0";
                    dr.Cells["TIENTHUENK"].Value = "0";
                    dr.Cells["TIEN_TTTDB"].Value = "0";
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

                // X is kept and Y is set one row below the chi phi row, which closes the space
                // left by the hidden tax boxes.
                txtTongCong.Location = new System.Drawing.Point(txtTongCong.Location.X, txtTongChiPhi.Location.Y + XN_Khoang_Cach_Txt);
                lblTongCong.Location = new System.Drawing.Point(lblTongCong.Location.X, lblChiPhi.Location.Y + XN_Khoang_Cach_Lbl);
                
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

        private void cbbMaNTE_selectedIndexChange(object sender, EventArgs e)
        {
            // An empty or invalid currency only resets the header text and returns, so the rate
            // and the totals are left untouched.
            if (cbbMaNTE.Text.Trim().Length == 0 || !cbbMaNTE.IsValidate)
            {
                dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ";
                dgrChiTiet.Refresh();

                return;
            }

            DataRow[] r;
            // The rate comes from the combo's own table, using the first matching row's TYGIA_HT.
            // If no row matches, the old rate stays, but ThayDoiNgoaiTeVaTyGia still runs.
            r = cbbMaNTE.dataTable.Select("MA_NTE = '" + cbbMaNTE.Text + "'");
            if (r.Length > 0)
            {
                txtTyGiaTT.TextBoxNumber.Value = ConvertIFS.ToDouble(r[0]["TYGIA_HT"]);
            }

            ThayDoiNgoaiTeVaTyGia(sender);

            // The header text ends with the chosen currency code, and Refresh repaints the grid so
            // the new header shows.
            dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ " + cbbMaNTE.Text;
            dgrChiTiet.Refresh();
        }

        private void cbbPTNX_selectedIndexChange(object sender, EventArgs e)
        {
            // While _isBindingSource is true, the handler returns at once and no row is re-posted.
            if (_isBindingSource)
            {
                return;
            }

            // For each row, each amount column that exists in the grid is passed to
            // DinhKhoanTuDong with the row index, the column index and the new cbbPTNX text.
            // Columns missing from the grid are skipped.
            foreach (DataGridViewRow dr in dgrChiTiet.Rows)
            {
                if (dgrChiTiet.Columns.Contains("TIEN_VON"))
                {
                    DinhKhoanTuDong(dgrChiTiet, dr.Index, dr.Cells["TIEN_VON"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("TIEN_BAN"))
                {
                    DinhKhoanTuDong(dgrChiTiet, dr.Index, dr.Cells["TIEN_BAN"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("TIEN_GGIA"))
                {
                    DinhKhoanTuDong(dgrChiTiet, dr.Index, dr.Cells["TIEN_GGIA"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("TIEN_LPHI"))
                {
                    DinhKhoanTuDong(dgrChiTiet, dr.Index, dr.Cells["TIEN_LPHI"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("CPHI_KHAC"))
                {
                    DinhKhoanTuDong(dgrChiTiet, dr.Index, dr.Cells["CPHI_KHAC"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("TIEN_CK"))
                {
                    DinhKhoanTuDong(dgrChiTiet, dr.Index, dr.Cells["TIEN_CK"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("TIEN_THUE"))
                {
                    DinhKhoanTuDong(dgrChiTiet, dr.Index, dr.Cells["TIEN_THUE"].ColumnIndex, cbbPTNX.Text);
                }

                // The two tax amount columns are re-posted only while chkXuatNhapKhau is checked.
                // When it is unchecked, they are hidden and zeroed by
                // chkXuatNhapKhau_CheckedChanged.
                if (chkXuatNhapKhau.Checked == true)
                {
                    if (dgrChiTiet.Columns.Contains("TIENTHUENK"))
                    {
                        DinhKhoanTuDong(dgrChiTiet, dr.Index, dr.Cells["TIENTHUENK"].ColumnIndex, cbbPTNX.Text);
                    }
                    if (dgrChiTiet.Columns.Contains("TIEN_TTTDB"))
                    {
                        DinhKhoanTuDong(dgrChiTiet, dr.Index, dr.Cells["TIEN_TTTDB"].ColumnIndex, cbbPTNX.Text);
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
            // A read-only box ignores keys, and only Enter or Tab triggers the lookup.
            if (txtSoCTGS.ReadOnly) return;
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                m_txtMAcurrent = (IFS2008_TextBox)sender;
                // Clearing the number also clears the CTGS date, and no search runs.
                if (m_txtMAcurrent.Text.Length == 0)
                {
                    txtNgayCTGS.Text = "";
                    return;
                }
                // keyPressActive is turned off while the lookup or the search form runs and turned
                // back on afterwards.
                txtSoCTGS.keyPressActive = false;
                DataRow[] dr;
                // Single quotes are stripped from the typed number before it is placed in the
                // filter. An unknown number opens the search form, while a known one copies its
                // NGAY_CTGS into txtNgayCTGS.
                dr = GetDM_CTGS().Select("SO_CTGS = '" + m_txtMAcurrent.Text.Replace("'", "") + "'");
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
            // The rate seen on entry is kept so that LostFocus can tell whether the user actually
            // changed it.
            _tyGiaTT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
        }
        private void txtTyGiaTT__LostFocus(object sender, EventArgs e)
        {
            // An unchanged rate skips the recompute.
            if (_tyGiaTT == ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value))
            {
                return;
            }

            ThayDoiNgoaiTeVaTyGia(sender);
        }

        private void txtLAST_CTU_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The dialog is modal, so the last voucher number for LoaiCTU is read again only after
            // it closes.
            Form frm = new frmCNCT_VTHH_SCTC();
            frm.ShowInTaskbar = false;
            frm.ShowDialog();
            txtLAST_CTU.Text = getDataIFS.GetLastSoCTU(LoaiCTU).ToString();
        }

        private void txtNgayNhapXuat_LostFocus(object sender, EventArgs e)
        {
            // The posting date follows the entry date each time the entry date box loses focus.
            txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
        }

        private void cbbKho_selectedIndexChange(object sender, EventArgs e)
        {
            // The description is rebuilt from fixed text plus the second column of the chosen
            // cbbKho row, so any earlier text is replaced.
            txtDienGiai.Text = "Xuất sử dụng - " + cbbKho.col2ListviewValue;
        }

        /// <summary>
        /// Kiem tra hop le cua chung tu 
        /// </summary>
        private Boolean IsValid()
        {
            // flag stays false until a detail row passes, so every early "return flag" returns
            // false.
            Boolean flag = false;

            // If the cursor is still in txtSoCTGS, a simulated Enter runs its lookup so that
            // txtNgayCTGS is filled before it is checked.
            if(txtSoCTGS.Focused)
                txtSoCTGS_KeyDown(txtSoCTGS, new System.Windows.Forms.KeyEventArgs(Keys.Return));
            // EndEdit commits a cell still being edited, so the row values read below include it.
            this.dgrChiTiet.EndEdit();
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

            // If txtNgayNhapXuat still has focus, its LostFocus has not copied the date yet, so
            // the copy is done here before the closed-period check uses txtNgayHT.
            if (txtNgayNhapXuat.Focused)
            {
                txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
            }

            //check Khoa so ke toan thi khong cho luu chung tu
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                alert.showDialog(MESSAGE_KHOA_SO_SAVE, alertStyle.Information);
                txtNgayHT.Focus();
                return false;
            }

            // The CTGS date is checked only while its panel is shown.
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
                    txtNgayHoaDon.isShowAlert = true; return false;
                }
            }

            if (!this.cbbKho.IsValidate || this.cbbKho.Text.Length == 0)
            {
                alert.showDialog("Bạn hãy chọn kho.", alertStyle.Information);
                this.cbbKho.Focus();
                return flag;
            }

            if (txtSoPhieuXuat.Text.Trim().Length == 0)
            {
                alert.showDialog("Bạn hãy nhập số phiếu.", alertStyle.Information);
                this.txtSoPhieuXuat.Focus();
                return flag;
            }

            if (txtNgayNhapXuat.isTextNull)
            {
                alert.showDialog("Bạn hãy nhập ngày.", alertStyle.Information);
                this.txtNgayNhapXuat.Focus();
                return false;
            }

            // The year is compared as text with frmParent.m_strNamBC. For example, a date in 2024
            // gives "2024" and must equal that string exactly.
            if (txtNgayNhapXuat.Date_DatabaseType.Year.ToString() != frmParent.m_strNamBC)
            {
                alert.showDialog("Năm nhập xuất phải giống với năm báo cáo.", alertStyle.Information);
                this.txtNgayNhapXuat.Focus();
                return false;
            }

            if (txtNgayHT.isTextNull)
            {
                alert.showDialog("Bạn hãy nhập ngày hạch toán", alertStyle.Information);
                txtNgayHT.Focus();
                return false;
            }

            if (txtNgayHT.Date_DatabaseType.Year.ToString() != frmParent.m_strNamBC)
            {
                alert.showDialog("Năm hạch toán phải giống với năm báo cáo", alertStyle.Information);
                txtNgayHT.Focus();
                return false;
            }

            if (pnlCTGS.Visible)
            {
                // An empty CTGS number is accepted. A non-empty one must exist in GetDM_CTGS, with
                // single quotes doubled in the filter.
                if (txtSoCTGS.Text.Trim().Length > 0)
                    if (GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text.Replace("'", "''") + "'").Length == 0)
                    {
                        alert.showDialog("Số CTGS chưa đúng.", alertStyle.Information);
                        this.txtSoCTGS.Focus();
                        return flag;
                    }
            }

            if (!cbbDTPhapNhan.IsValidate)
            {
                alert.showDialog("Mã Đối tượng pháp nhân không đúng.", alertStyle.Information);
                this.cbbDTPhapNhan.Focus();
                return flag;
            }

            if (!this.cbbPTNX.IsValidate)
            {
                alert.showDialog("Mã Phương thức nhập xuất không đúng.", alertStyle.Information);
                this.cbbPTNX.Focus();
                return flag;
            }

            if (chkNgoaiTe.Checked)
            {
                if (!cbbMaNTE.IsValidate || cbbMaNTE.Text.Trim().Length == 0)
                {
                    alert.showDialog("Bạn hãy chọn Mã ngoại tệ.", alertStyle.Information);
                    this.cbbMaNTE.Focus();
                    return flag;
                }
            }

            // check holds the latest problem found: 1 means a row without MA_VTU, 2 means zero
            // quantity, and 3 means both. It is not reset per row. For example, a row with an
            // empty code and quantity 0 gives 1 and then 3, and a following row with a code but
            // quantity 0 turns it into 2.
            int check = 0;
            if (dgrChiTiet.Rows.Count > 0)
            {

                // CHECK Số Lượng = 0 HOAC MA_VT CHUA NHAP 
                {

                    var soLuong = 0m;
                    var donGiaVon = 0m;
                    var thanhTien = 0m;
                    var thanhTienQD = 0m;
                    var tyGiaTT = 0m;
                    foreach (DataGridViewRow dr in dgrChiTiet.Rows)
                    {
                        // SO_LUONG is read as text with number separators removed before it is
                        // converted to decimal.
                        soLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["SO_LUONG"].Value.ToString()));

                        if (dr.Cells["MA_VTU"].Value.ToString().Length == 0)
                        {
                            check = 1;
                        }

                        if (soLuong == decimal.Zero)
                            if (check == 1)
                                check = 3;
                            else
                                check = 2;

                        // One row with both a code and a positive quantity is enough: flag becomes
                        // true and the scan stops.
                        if (dr.Cells["MA_VTU"].Value.ToString().Length > 0 && soLuong > decimal.Zero)
                        {
                            flag = true;
                            break;
                        }
                    }
                    // The second pass checks every row that has a code. It computes SO_LUONG ×
                    // DON_GIA1 and, when the currency is foreign, multiplies that by the rate. For
                    // example, 10 × 5 = 50, and at a rate of 23000 that gives 1,150,000. Either
                    // value above TIEN_HANG_MAX stops the save and moves the cursor to DON_GIA1.
                    tyGiaTT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                    foreach (DataGridViewRow dr in dgrChiTiet.Rows)
                    {
                        if (dr.Cells["MA_VTU"].Value.ToString().Length > 0)
                        {
                            soLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["SO_LUONG"].Value.ToString()));
                            donGiaVon = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["DON_GIA1"].Value.ToString()));
                            thanhTien = soLuong * donGiaVon;
                            if (chkNgoaiTe.Checked)
                            {
                                thanhTienQD = thanhTien * tyGiaTT;
                            }
                            else
                            {
                                thanhTienQD = thanhTien;
                            }

                            if (thanhTien > TIEN_HANG_MAX)
                            {
                                alert.showDialog(MESSAGE_NUMBEROVERFLOW, alertStyle.Information);
                                dgrChiTiet.CurrentCell = dr.Cells["DON_GIA1"];
                                dgrChiTiet.Focus();
                                return false;
                            }

                            if (thanhTienQD > TIEN_HANG_MAX)
                            {
                                alert.showDialog(MESSAGE_NUMBEROVERFLOW, alertStyle.Information);
                                dgrChiTiet.CurrentCell = dr.Cells["DON_GIA1"];
                                dgrChiTiet.Focus();
                                return false;
                            }
                        }
                    }
                }
                //END
            }
            else
            {
                // With no rows, btnAdd_Click is called and flag stays false, so the message below
                // shows with check 0, which falls to the default text.
                btnAdd_Click(null, null);
            }

            if (!flag)
            {
                string errMess = "";
                switch (check)
                {
                    case 1:
                        errMess = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;
                    case 2:
                        errMess = "Bạn hãy nhập Số lượng, Đơn giá lớn hơn 0.";
                        break;
                    case 3:
                        errMess = "Bạn hãy chọn Mã Vật tư hàng hóa và nhập Số lượng, Đơn giá lớn hơn 0";
                        break;
                    default:
                        errMess = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;
                }
                alert.showDialog(errMess, alertStyle.Information);
                this.dgrChiTiet.Focus();
                return flag;
            }

            // CHECK LO HANG

            string maVTUs = "";
            object MaVTU = null;
            DataGridViewRow drVTUs = null;
            // A row is collected only when its MA_LOHANG is blank, its quantity is non-zero, and
            // DM_HHOA_Get_By_MA_VTU returns TONTHEOLO true. If the item is not found, tonTheoLo
            // stays false. drVTUs ends as the last collected row.
            foreach (DataGridViewRow dr in dgrChiTiet.Rows)
            {
                if (dr.Cells["MA_LOHANG"].Value.ToString().Trim().Length <= 0 && ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["SO_LUONG"].Value.ToString())) != 0)
                {
                    MaVTU = dr.Cells["MA_VTU"].Value;
                    bool tonTheoLo = false;
                    DataTable dt = getDataIFS.DM_HHOA_Get_By_MA_VTU(MaVTU, new string[] { "TONTHEOLO" });
                    if (dt.Rows.Count > 0)
                    {
                        tonTheoLo = ConvertIFS.ToBoolean(dt.Rows[0][0]);
                    }
                    if (tonTheoLo == true)
                    {
                        maVTUs += MaVTU.ToString() + ", ";
                        drVTUs = dr;
                    }
                }
            }

            // A length above 2 means at least one code was added, and the trailing ", " is
            // removed. Answering Yes moves the cursor to the lot cell of the last listed row and
            // stops the save. Answering No lets the save go on.
            if (maVTUs.Length > 2)
            {
                maVTUs = maVTUs.Remove((maVTUs.Length - 2));
                if (alert.showDialog("Những mã vật tư: " + maVTUs + " quản lý theo mã lo hàng. Bạn có muốn nhập mã lo hàng không?", alertStyle.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    dgrChiTiet.CurrentCell = drVTUs.Cells["MA_LOHANG"];
                    return false;
                }
            }

            if (txtSoPhieuXuat.Text.Trim().Length > 0)
            {
                string soPX = txtSoPhieuXuat.Text;
                // The duplicate check is skipped only when editing and the number equals
                // _soPhieuHienTai. Here flag means "number already used in this year", and the
                // user may confirm to save anyway.
                if (action != ToolbarClick.Edit || _soPhieuHienTai != soPX)
                {
                    flag = getDataIFS.IsExitsSO_CTU_VTHH(LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.Date_DatabaseType.Year);

                    if (flag)
                    {
                        if (alert.showDialog("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alertStyle.YesNo) != System.Windows.Forms.DialogResult.Yes)
                            return false;
                    }
                }
            }
            // flag is set back to true because the duplicate check may have left it false.
            flag = true;
            return flag;
        }
    }
}
