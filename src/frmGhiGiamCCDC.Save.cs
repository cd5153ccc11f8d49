/*
 * Handles the goods-reduction voucher form's field events and its save path. The currency, rate,
 * voucher-number and warehouse handlers keep dependent fields in step: the rate box, the amount
 * column header, the voucher date, the accounting date and the description. IsValid checks the
 * header and detail grid in a fixed order and stops at the first failure. SaveData writes the
 * header and detail rows inside one Npgsql transaction and then updates the left list grid. It
 * keeps that connection and transaction in the shared fields connection and transaction, which
 * InsertCTU_NXHH and UpdateCTU_NXHH read, so those two only work between its open and its commit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using IFS;

using IFS2008_Controls;
using IFS2008_Util;

using Npgsql;

namespace VTHH
{
    public partial class frmGhiGiamCCDC : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// An empty or invalid currency code resets the THANH_TIEN header to the plain label and
        /// returns without touching the rate. Otherwise the code's TYGIA_HT becomes the rate,
        /// ThayDoiNgoaiTeVaTyGia recalculates, and the code is appended to the header, e.g. code
        /// USD gives "Ngoại tệ USD".
        /// </summary>
        private void cbbMaNTE_selectedIndexChange(object sender, EventArgs e)
        {
            if (cbbMaNTE.Text.Trim().Length == 0 || !cbbMaNTE.IsValidate)
            {
                dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ";
                dgrChiTiet.Refresh();
                return;
            }

            // The filter is built from the combo text. If no row matches, the rate box keeps its
            // previous value, but the recalculation below still runs.
            DataRow[] row = cbbMaNTE.dataTable.Select("MA_NTE = '" + cbbMaNTE.Text + "'");
            if (row.Length > 0)
            {
                txtTyGiaTT.TextBoxNumber.Value = ConvertIFS.ToDouble(row[0]["TYGIA_HT"]);
            }

            // This runs after the rate box is set, so the recalculation uses the newly loaded rate
            // rather than the old one.
            ThayDoiNgoaiTeVaTyGia(sender);

            dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ " + cbbMaNTE.Text;
            dgrChiTiet.Refresh();
        }

        /// <summary>
        /// Re-runs DinhKhoanTuDong for every detail row and for each amount column present in the
        /// grid, passing the selected method text. Nothing happens while _isBindingSource is set.
        /// </summary>
        private void cbbPTNX_selectedIndexChange(object sender, EventArgs e)
        {
            if (_isBindingSource)
                return;

            foreach (DataGridViewRow dr in dgrChiTiet.Rows)
            {
                // Each column is tested with Contains first, because indexing dr.Cells with a
                // column name the grid lacks throws an ArgumentException.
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

                // The two import-tax columns take part only while chkXuatNhapKhau is checked.
                // Otherwise their postings are left as they are.
                if (chkXuatNhapKhau.Checked)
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

        /// <summary>
        /// On Enter or Tab, resolves the typed voucher number against GetDM_CTGS(). An empty box
        /// clears the voucher date, an unknown number opens the search form, and a match fills the
        /// date from NGAY_CTGS. keyPressActive is switched off only around the lookup, after the
        /// empty-text early return.
        /// </summary>
        private void txtSoCTGS_KeyDown(object sender, KeyEventArgs e)
        {
            if (txtSoCTGS.ReadOnly)
                return;

            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
            {
                m_txtMAcurrent = (IFS2008_TextBox)sender;
                if (m_txtMAcurrent.Text.Length == 0)
                {
                    txtNgayCTGS.Text = "";
                    return;
                }

                txtSoCTGS.keyPressActive = false;

                // Apostrophes are removed from the typed text before it goes into the filter
                // expression. So a number typed with an apostrophe is looked up without it.
                DataRow[] row = GetDM_CTGS().Select("SO_CTGS = '" + m_txtMAcurrent.Text.Replace("'", "") + "'");
                if (row.Length == 0)
                {
                    OpenFrmSearch(sender);
                }
                else
                {
                    //Lấy các giá trị từ DM_CTU
                    //Nếu txtNgayCTU không bắt các sự kiện của lớp cha thì có thể lấy trực tiếp
                    txtNgayCTGS.Text = row[0]["NGAY_CTGS"].ToString();
                }
                txtSoCTGS.keyPressActive = true;
            }
        }
        /// <summary>
        /// Remembers the rate as it was when the box got focus, so LostFocus can tell whether the
        /// user changed it.
        /// </summary>
        private void txtTyGiaTT__GotFocus(object sender, EventArgs e)
        {
            _tyGiaTT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
        }

        /// <summary>
        /// The recalculation runs only when the rate differs from the value captured on focus.
        /// Tabbing through the box without editing does nothing.
        /// </summary>
        private void txtTyGiaTT__LostFocus(object sender, EventArgs e)
        {
            if (_tyGiaTT == ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value))
                return;

            ThayDoiNgoaiTeVaTyGia(sender);
        }

        /// <summary>
        /// The dialog is modal, so the last voucher number is re-read from
        /// getDataIFS.GetLastSoCTU(LoaiCTU) only after it closes, picking up whatever the dialog
        /// changed.
        /// </summary>
        private void txtLAST_CTU_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Form frm = new frmCNCT_VTHH_SCTC();
            frm.ShowInTaskbar = false; frm.ShowDialog();
            //Lấy số chứng từ lớn nhất hiện hành
            txtLAST_CTU.Text = getDataIFS.GetLastSoCTU(LoaiCTU).ToString();
        }

        /// <summary>
        /// Every time the entry date loses focus, the accounting date is overwritten with it,
        /// including any accounting date the user typed.
        /// </summary>
        private void txtNgayNhapXuat_LostFocus(object sender, EventArgs e)
        {
            txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
        }

        /// <summary>
        /// Each warehouse change rebuilds the description from the warehouse's second list column,
        /// replacing any text typed before.
        /// </summary>
        private void cbbKho_selectedIndexChange(object sender, EventArgs e)
        {
            //Lập diễn giải theo kho
            txtDienGiai.Text = "Ghi giam CCDC - " + cbbKho.col2ListviewValue;
        }

        #region Các hàm thao tác với form
        /// <summary>
        /// Pending input is committed first. If the voucher-number box still has focus, a simulated
        /// Enter resolves it, and EndEdit pushes the grid cell being edited into its row. Each
        /// failing check then alerts or flags the control, usually focuses it, and returns false.
        /// True is returned only after every check passes.
        /// </summary>
        private bool IsValid()
        {
            bool bIsValid = false;
            if (txtSoCTGS.Focused)
            {
                txtSoCTGS_KeyDown(txtSoCTGS, new KeyEventArgs(Keys.Enter));
            }
            dgrChiTiet.EndEdit();
            // The date formats are checked before any later step reads Date_DatabaseType from
            // these boxes.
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
                           

            // This repeats the sync from txtNgayNhapXuat_LostFocus, because when saving with focus
            // still in the entry date, that handler may not have run yet.
            if (txtNgayNhapXuat.Focused)
            {
                txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
            }

            // checkKSKT is given the accounting date's month, year and LoaiCTU. A true result
            // blocks the save with MESSAGE_KHOA_SO_SAVE.
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                alert.showDialog(MESSAGE_KHOA_SO_SAVE, alertStyle.alertOK);
                txtNgayHT.Focus();
                return false;
            }
            // The voucher date and invoice date are only checked when their panels are shown.
            // Hidden panels impose no rule.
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

            if (cbbKho.Visible)
            {

                if (!cbbKho.IsValidate || cbbKho.Text.Length == 0)
                {
                    alert.showDialog("Bạn hãy chọn kho.", alertStyle.alertOK);
                    cbbKho.Focus();
                    return bIsValid;
                }
            }

            if (txtSoPhieuXuat.Text.Trim().Length == 0)
            {
                alert.showDialog("Bạn hãy nhập số phiếu.", alertStyle.alertOK);
                txtSoPhieuXuat.Focus();
                return bIsValid;
            }

            if (txtNgayNhapXuat.isTextNull)
            {
                alert.showDialog("Bạn hãy nhập ngày.", alertStyle.alertOK);
                txtNgayNhapXuat.Focus();
                return false;
            }

            // The year is compared as text against frmParent.m_strNamBC, so any entry date in a
            // different year is refused. The accounting date gets the same test below.
            if (txtNgayNhapXuat.Date_DatabaseType.Year.ToString() != frmParent.m_strNamBC)
            {
                alert.showDialog("Năm nhập xuất phải giống với năm báo cáo.", alertStyle.alertOK);
                txtNgayNhapXuat.Focus();
                return false;
            }
            if (txtNgayHT.isTextNull)
            {
                alert.showDialog("Bạn hãy nhập ngày hạch toán", alertStyle.alertOK);
                txtNgayHT.Focus();
                return false;
            }

            if (txtNgayHT.Date_DatabaseType.Year.ToString() != frmParent.m_strNamBC)
            {
                alert.showDialog("Năm hạch toán phải giống với năm báo cáo", alertStyle.alertOK);
                txtNgayHT.Focus();
                return false;
            }
            // A voucher number is optional. If one is entered while the panel is visible, it must
            // exist in GetDM_CTGS(); here quotes are doubled rather than stripped.
            if (pnlCTGS.Visible && txtSoCTGS.Text.Trim().Length > 0)
            {
                if (GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text.Replace("'", "''") + "'").Length == 0)
                {
                    alert.showDialog("Số CTGS chưa đúng.", alertStyle.alertOK);
                    txtSoCTGS.Focus();
                    return bIsValid;
                }
            }

            if (!cbbDTPhapNhan.IsValidate)
            {
                alert.showDialog("Mã Đối tượng pháp nhân không đúng.", alertStyle.alertOK);
                cbbDTPhapNhan.Focus();
                return bIsValid;
            }

            if (!cbbPTNX.IsValidate)
            {
                alert.showDialog("Mã Phương thức nhập xuất không đúng.", alertStyle.alertOK);
                cbbPTNX.Focus();
                return bIsValid;
            }

            // A foreign-currency voucher needs a valid currency code and a rate strictly above
            // zero. A rate of 0 or a negative rate is refused.
            if (chkNgoaiTe.Checked)
            {
                //Nếu có lựa chọn loại ngoại tệ trên toolbar.
                if (!cbbMaNTE.IsValidate || cbbMaNTE.Text.Trim().Length == 0)
                {
                    alert.showDialog("Bạn hãy chọn Mã ngoại tệ.", alertStyle.alertOK);
                    cbbMaNTE.Focus();
                    return bIsValid;
                }
                if (ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value) <= 0)
                {
                    alert.showDialog("Bạn hãy nhập tỷ giá > 0.", alertStyle.alertOK);
                    txtTyGiaTT.Focus();
                    return false;
                }
            }
            //Kiểm tra nhập mã vật tư mà có quản lý theo mã lô hàng hay không?
            String strMaVTUKhongCoMaPN = "";
            // This loop collects lot-tracked items entered without a lot code. Rows that already
            // have MA_LOHANG, and rows with both quantity and price zero, are skipped. drErrorPN
            // ends up as the last offending row.
            object oMaVTU = null;
            DataGridViewRow drErrorPN = null;
            foreach(DataGridViewRow drfirst in dgrChiTiet.Rows)
            {
                if (drfirst.Cells["MA_LOHANG"].Value.ToString().Trim().Length > 0)
                    continue;

                decimal decSoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(drfirst.Cells["SO_LUONG"].Value.ToString()));
                decimal decDonGia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(drfirst.Cells["DON_GIA1"].Value.ToString()));
                if (decSoLuong == 0 && decDonGia == 0)
                {
                    continue;
                }

                oMaVTU = drfirst.Cells["MA_VTU"].Value;
                bool bTonTheoLo = false;
                // Only TONTHEOLO is requested, so Rows[0][0] is that flag. An item with no row
                // returned counts as not lot-tracked.
                DataTable dtbKetqua = getDataIFS.DM_HHOA_Get_By_MA_VTU(oMaVTU, new string[] { "TONTHEOLO"});
                if (dtbKetqua.Rows.Count > 0)
                {
                    bTonTheoLo = ConvertIFS.ToBoolean(dtbKetqua.Rows[0][0]);
                }

                if (bTonTheoLo)
                {
                    strMaVTUKhongCoMaPN += oMaVTU.ToString() + ", ";
                    drErrorPN = drfirst;
                }
            }

            // Each flagged code adds ", ", so a length above 2 means at least one was found. For
            // items A and B, "A, B, " is trimmed to "A, B". Answering Yes moves the cursor to the
            // lot cell and fails; answering No lets validation continue.
            if (strMaVTUKhongCoMaPN.Length > 2)
            {
                strMaVTUKhongCoMaPN = strMaVTUKhongCoMaPN.Remove(strMaVTUKhongCoMaPN.Length - 2);
                if (alert.showDialog("Những mã vật tư: " + strMaVTUKhongCoMaPN + " quản lý theo mã lo hàng. Bạn có muốn nhập mã lo hàng không?", alertStyle.alertYESNO) == DialogResult.Yes)
                {
                    dgrChiTiet.CurrentCell= drErrorPN.Cells["MA_LOHANG"];
                    return false;
                }
            }

            //Kiểm tra tính hợp lệ của mã vật tư và Số lượng-Đơn giá
            int iEror = 0;
            // The first loop stops at the first row with an item code and a positive quantity or
            // price, setting bIsValid. iEror is reset per row: 1 means no item, 2 means zero
            // quantity and price, 3 means both. When nothing qualifies, it holds the last row's
            // code. For example, a code-less row followed by a coded zero row yields 2.
            if (dgrChiTiet.Rows.Count > 0)
            {
                decimal decSL = decimal.Zero;
                decimal decDG = decimal.Zero;
                decimal decThanhTien = decimal.Zero;
                decimal decThanhTienVND = decimal.Zero;
                decimal dectyGiaTT = decimal.Zero;
                foreach (DataGridViewRow dtrw in dgrChiTiet.Rows)
                {
                    iEror = 0;
                    decSL = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dtrw.Cells["SO_LUONG"].Value.ToString()));
                    decDG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dtrw.Cells["DON_GIA1"].Value.ToString()));

                    if (dtrw.Cells["MA_VTU"].Value.ToString().Length == 0) iEror = 1;
                    // A row with an item code and a negative quantity and zero price leaves iEror
                    // at 0 without qualifying. That falls through to the default message.
                    if (decSL == decimal.Zero && decDG == decimal.Zero)
                    {
                        if (iEror == 1)
                        {
                            iEror = 3;
                        }
                        else
                        {
                            iEror = 2;
                        }
                    }

                    if (dtrw.Cells["MA_VTU"].Value.ToString().Length > 0)
                    {
                        if (decSL > 0 || decDG > 0)
                        {
                            bIsValid = true;
                            break;
                        }
                    }
                }

                // The amount limit is checked for every row with an item code, even when the first
                // loop found no valid row. Amount = quantity × price, and the VND amount
                // multiplies that by the rate when foreign currency is on. For example, 10 × 2.5 =
                // 25 at rate 24000 gives 600000, and each is compared with TIEN_HANG_MAX.
                dectyGiaTT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                //Kiểm tra số lớn
                foreach (DataGridViewRow dtrw in dgrChiTiet.Rows)
                {
                    if (dtrw.Cells["MA_VTU"].Value.ToString().Length > 0)
                    {
                        decSL = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dtrw.Cells["SO_LUONG"].Value.ToString()));
                        decDG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dtrw.Cells["DON_GIA1"].Value.ToString()));

                        //Check thành tiền nguyên tệ hoặc cả VND
                        decThanhTien = decSL * decDG;
                        if (chkNgoaiTe.Checked)
                        {
                            decThanhTienVND = decThanhTien * dectyGiaTT;
                        }
                        else
                        {
                            decThanhTienVND = decThanhTien;
                        }

                        if (decThanhTien > TIEN_HANG_MAX)
                        {
                            alert.showDialog(MESSAGE_NUMBEROVERFLOW, alertStyle.alertOK);
                            dgrChiTiet.CurrentCell = dtrw.Cells["DON_GIA1"];
                            dgrChiTiet.Focus();
                            return false;
                        }

                        if (decThanhTienVND > TIEN_HANG_MAX)
                        {
                            alert.showDialog(MESSAGE_NUMBEROVERFLOW, alertStyle.alertOK);
                            dgrChiTiet.CurrentCell = dtrw.Cells["DON_GIA1"];
                            dgrChiTiet.Focus();
                            return false;
                        }
                    }

                }
            }
            else
            {
                //Tạo dòng mới default
                this.btnAdd_Click(null, null);
            }

            // This is reached with an empty grid too: btnAdd_Click adds a default row, but
            // bIsValid stays false, so the default message is shown.
            if (bIsValid == false)
            {
                String strErrorMsg = "";
                switch (iEror)
                {
                    case 1:
                        strErrorMsg = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;
                    case 2:
                        strErrorMsg = "Bạn hãy nhập Số lượng, Đơn giá lớn hơn 0.";
                        break;
                    case 3:
                        strErrorMsg = "Bạn hãy chọn Mã Vật tư hàng hóa và nhập Số lượng, Đơn giá lớn hơn 0";
                        break;
                    default:
                        strErrorMsg = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;
                }
                alert.showDialog(strErrorMsg, alertStyle.alertOK);
                dgrChiTiet.Focus();
                return bIsValid;
            }

            //Ngoài ra để log cho người sử dụng biết Số CTU có rồi.
            if (txtSoPhieuXuat.Text.Trim().Length > 0)
            {
                String strSoCTU = txtSoPhieuXuat.Text;
                String strLAST_CTU = txtLAST_CTU.Text;

                // The duplicate-number check runs for new vouchers, and for edits whose number
                // differs from _soPhieuHienTai. The lookup is scoped by LoaiCTU, the number and
                // the entry year. A duplicate only asks for confirmation, and any answer but Yes
                // aborts.
                if (action != ToolbarClick.Edit || _soPhieuHienTai != strSoCTU)
                {
                    bIsValid = getDataIFS.IsExitsSO_CTU_VTHH(LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.Date_DatabaseType.Year);

                    if (bIsValid && alert.showDialog("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alertStyle.alertYESNO) != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }

            // bIsValid was reused for the duplicate lookup result, so it is forced back to true
            // once every check has passed.
            bIsValid = true;
            return bIsValid;
        }

        /// <summary>
        /// Opens a new connection and transaction into the shared fields. Every write step returns
        /// a bool, and each false result rolls back, closes the connection and returns false.
        /// Logging and changes to the left grid's table happen only after Commit. Afterwards,
        /// detail rows with no item or with zero quantity and price are dropped from the detail
        /// grid's table.
        /// </summary>
        private Boolean SaveData()
        {
            bool bIsValid = false;

            #region Khởi tạo mở kết nối và transaction
            connection = new NpgsqlConnection(frmParent.m_strCon);
            connection.Open();
            transaction = connection.BeginTransaction();
            #endregion

            dgrChiTiet.EndEdit();
            String strSoCTU = txtSoPhieuXuat.Text;
            String strLAST_CTU = txtLAST_CTU.Text;

            // On update, the key comes from the current row of dgrLeft. The header is updated, all
            // HDON_NX and SLGOC rows for that key are deleted, and every grid row is re-inserted,
            // so the detail rows are replaced as a whole rather than matched.
            if (isUpdate)//update data(Có PR_KEY)
            {
                CtuKey = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;
                bIsValid = UpdateCTU_NXHH(CtuKey);
                if (!bIsValid)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsValid;
                }

                bIsValid = DeleteHDON_NX(CtuKey);
                if (!bIsValid)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsValid;
                }

                bIsValid = DeleteSLGOC(CtuKey);
                if (!bIsValid)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsValid;
                }

                //Insert HDON_NX và SLGOC
                this.intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
                this.intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");

                // Every grid row goes to both insert methods, including rows that the cleanup at
                // the end later removes from the grid.
                foreach (DataGridViewRow dtrw in dgrChiTiet.Rows)
                {
                    bIsValid = InsertHDON_NX(dtrw);
                    if (!bIsValid)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return bIsValid;
                    }

                    bIsValid = InsertSLGOC(dtrw);
                    if (!bIsValid)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return bIsValid;
                    }
                }

                //Set số MAX PR_KEY cho PR_KEY_LIST
                bIsValid = UpdateLIST_ID("SLGOC", "PR_KEY", this.intKeySLGOC);
                if (!bIsValid)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsValid;
                }

                //Các Update thành công. Commit dữ liệu.
                transaction.Commit();
                connection.Close();

                //Ghi Log
                CSupportMethod.insertToLOG(this.Text, EventsForLog.update, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));

                //Get DataRow từ DataTable cha
                DataTable dtb = (dgrLeft.DataSource as DataTable);
                // The matching left-grid row is found by PR_KEY, which assumes it is still in the
                // table, since index 0 of the result is taken. Five header fields are copied from
                // _htbCTU_NXHH, and TONG_TIEN receives the total's display text.
                DataRow dr = dtb.Select("PR_KEY = '" + CtuKey.ToString() + "'")[0];

                AddValueToDataRow(dr, _htbCTU_NXHH, "MA_CTU");
                AddValueToDataRow(dr, _htbCTU_NXHH, "SO_CTU");
                AddValueToDataRow(dr, _htbCTU_NXHH, "NGAY_CTU");
                AddValueToDataRow(dr, _htbCTU_NXHH, "MA_KHO");
                AddValueToDataRow(dr, _htbCTU_NXHH, "NHAP_XUAT");

                dr["TONG_TIEN"] = txtTongTienHang.TextBoxNumber.Text;

            }
            else//Insert data
            {

                // The insert path writes the header, then the detail rows and the SLGOC key, and
                // last the voucher number through UpdateLAST_CTU. All of these run in the same
                // transaction, so a failure at any step leaves nothing committed.
                bIsValid = InsertCTU_NXHH();
                if (!bIsValid)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsValid;
                }

                //Insert HDON_NX và SLGOC
                this.intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
                this.intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");

                foreach (DataGridViewRow dtrw in dgrChiTiet.Rows)
                {
                    bIsValid = InsertHDON_NX(dtrw);
                    if (!bIsValid)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return bIsValid;
                    }

                    bIsValid = InsertSLGOC(dtrw);
                    if (!bIsValid)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return bIsValid;
                    }
                }

                //Set số MAX PR_KEY cho PR_KEY_LIST
                bIsValid = UpdateLIST_ID("SLGOC", "PR_KEY", this.intKeySLGOC);
                if (!bIsValid)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsValid;
                }

                //Lưu số chứng từ
                bIsValid = getDataIFS.UpdateLAST_CTU(LoaiCTU, txtSoPhieuXuat.Text, connection, ref transaction);
                if (!bIsValid)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsValid;
                }
                // The last-number box shows the saved number before the commit runs. If the commit
                // itself throws, the box already shows the new number.
                txtLAST_CTU.Text = strSoCTU;

                //Các Update thành công. Commit dữ liệu.
                transaction.Commit();
                connection.Close();

                //Ghi Log
                CSupportMethod.insertToLOG(this.Text, EventsForLog.insert, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));

                //Add một dòng vào báo cáo.
                DataTable dtb = (dgrLeft.DataSource as DataTable);
                {
                    // The new left-grid row gets the header fields including PR_KEY, an unapproved
                    // TRANGTHAIDUYET, the total text and the current user. The cursor then moves
                    // to the last grid row.
                    DataRow dtrw = dtb.NewRow();
                    AddValueToDataRow(dtrw, _htbCTU_NXHH, "MA_CTU");
                    AddValueToDataRow(dtrw, _htbCTU_NXHH, "SO_CTU");
                    AddValueToDataRow(dtrw, _htbCTU_NXHH, "NGAY_CTU");
                    AddValueToDataRow(dtrw, _htbCTU_NXHH, "MA_KHO");
                    AddValueToDataRow(dtrw, _htbCTU_NXHH, "NHAP_XUAT");
                    AddValueToDataRow(dtrw, _htbCTU_NXHH, "PR_KEY");
                    dtrw["TRANGTHAIDUYET"] = false;
                    dtrw["TONG_TIEN"] = txtTongTienHang.TextBoxNumber.Text;

                    dtrw["USER_NAME"] = frmParent.m_strUser;
                    dtb.Rows.Add(dtrw);
                    //Đưa về trạng thái nhập mới.
                    dgrLeft.CurrentCell = dgrLeft.Rows[dgrLeft.Rows.Count - 1].Cells["SO_CTU"];
                }
            }

            // The cleanup walks backwards so that RemoveAt never shifts rows not yet visited. The
            // grid's row count is used as the index bound into its DataTable.
            dgrChiTiet.ClearSelection();
            //Xóa các dòng trống trên lưới.
            int k = dgrChiTiet.Rows.Count - 1;
            DataTable dtbDataSourece = dgrChiTiet.DataSource as DataTable;
            for (int i = k; i >= 0; i--)
            {
                DataRow row = dtbDataSourece.Rows[i];
                decimal deSoLuong = decimal.Zero;
                decimal dedDonGia = decimal.Zero;

                deSoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row["SO_LUONG"].ToString()));
                dedDonGia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row["DON_GIA1"].ToString()));

                if (row["MA_VTU"] == DBNull.Value
                 || row["MA_VTU"].ToString().Length == 0
                 || (deSoLuong == decimal.Zero && dedDonGia == decimal.Zero))
                {
                    dtbDataSourece.Rows.RemoveAt(i);
                }

            }
            dgrChiTiet.Refresh();
            return bIsValid;
        }

        /// <summary>
        /// Inserts the GetHtbCTU_NXHH() values into CTU_NXHH through the shared connection and
        /// transaction. It needs SaveData to have opened both, and it returns the helper's success
        /// flag unchanged.
        /// </summary>
        private bool InsertCTU_NXHH()
        {
            Boolean isValid = false;
            //Insert data to CTU_NXHH
            string strTable = "CTU_NXHH";

            isValid = m_updateData.Insert(strTable, GetHtbCTU_NXHH(), connection, ref transaction);

            return isValid;
        }

        /// <summary>
        /// Updates the CTU_NXHH row whose quoted PR_KEY equals the key, with quotes in the key
        /// doubled. The values come from the GetHtbCTU_NXHH(key) overload. Any exception from the
        /// update propagates to SaveData.
        /// </summary>
        private bool UpdateCTU_NXHH(object key)
        {
            Boolean isValid = false;
            string strTable = "CTU_NXHH";
            String strWhere = "\"PR_KEY\" = '" + key.ToString().Replace("'", "''") + "'";
            try
            {
                isValid = m_updateData.Update(strTable, GetHtbCTU_NXHH(key), strWhere, connection, ref transaction);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return isValid;
        }
        #endregion
    }
}
