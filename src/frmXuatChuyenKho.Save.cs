/*
 * Checks and saves a stock-transfer voucher that moves goods from an issuing warehouse
 * (cbbKhoXuat) to a receiving one (cbbKhoNhap). Input handlers fill dependent fields: the CTGS
 * date, the description and the accounting date. IsValid runs a fixed chain of header, stock,
 * detail-row, lot and duplicate-number checks. SaveData then writes the header to CTU_NXHH, each
 * grid row to HDON_NX and SLGOC, all inside one Npgsql transaction held in the connection and
 * transaction fields. After the commit it logs, may re-apply cost prices, mirrors the header into
 * the left grid from _htbCTU_NXHH and prunes empty detail rows.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using IFS;
using IFS.Util;
using IFS2008_Controls;
using IFS2008_Util;
using Npgsql;
using NpgsqlTypes;

namespace VTHH
{
    public partial class frmXuatChuyenKho : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// On Return or Tab, looks up the typed CTGS number in GetDM_CTGS(). A match copies its
        /// NGAY_CTGS into txtNgayCTGS, no match opens the search form, and empty text just clears
        /// the date; a read-only box ignores keys.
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
                // keyPressActive stays false while the lookup or the search form runs and is set
                // back to true at the end of the branch.
                txtSoCTGS.keyPressActive = false;
                // Single quotes are removed before building the Select filter, so typing O'1
                // searches for O1.
                DataRow[] rows = GetDM_CTGS().Select("SO_CTGS = '" + m_txtMAcurrent.Text.Replace("'", "") + "'");
                if (rows.Length == 0)
                {
                    OpenFrmSearch(sender);
                }
                else
                {
                    txtNgayCTGS.Text = rows[0]["NGAY_CTGS"].ToString();
                }
                txtSoCTGS.keyPressActive = true;
            }
        }

        /// <summary>
        /// Opens frmCNCT_VTHH_SCTC modally and only after it closes re-reads the last voucher
        /// number for LoaiCTU, so any change made in that dialog is shown.
        /// </summary>
        private void txtLAST_CTU_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Form frm = new frmCNCT_VTHH_SCTC();
            frm.ShowInTaskbar = false;
            frm.ShowDialog();
            txtLAST_CTU.Text = getDataIFS.GetLastSoCTU(LoaiCTU).ToString();
        }

        /// <summary>
        /// Keeps the accounting date equal to the entry date whenever the entry box loses focus;
        /// IsValid repeats this copy when the entry box still has focus, because LostFocus has not
        /// fired yet at that point.
        /// </summary>
        private void txtNgayNhapXuat_LostFocus(object sender, EventArgs e)
        {
            txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
        }

        private void cbbKho_selectedIndexChange(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the default description from the second-column values of both warehouse boxes,
        /// but only when both have text; otherwise the description is left as it is.
        /// </summary>
        private void cbbKhoNhap_selectedIndexChange(object sender, EventArgs e)
        {
            if (cbbKhoXuat.Text.Length == 0 || cbbKhoNhap.Text.Length == 0)
            {
                return;
            }
            txtDienGiai.Text = "Xuất chuyển kho - Từ kho: " + cbbKhoXuat.col2ListviewValue + " đến kho: " + cbbKhoNhap.col2ListviewValue;
        }

        private void cbbKhoXuat_selectedIndexChange(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// For each grid row, TinhTong sums SO_LUONG1 over all grid rows with that row's MA_VTU,
        /// and the sum is compared with the item's stock in the issuing warehouse for the report
        /// year. When _maKhoTemp matches the issuing warehouse, the matching quantity in
        /// _dtChiTietTemp is added to the allowance. Example: grid total 10, stock 4, earlier
        /// quantity 7 gives 10 &gt; 11, false, so the row passes. A total of zero or less always
        /// passes. The method returns false at the first item over its limit.
        /// </summary>
        private bool ValidateSoLuongTon()
        {
            // Commits any cell still in edit mode so its quantity is counted.
            dgrChiTiet.EndEdit();
            object maVtu = null;
            decimal tongSoLuong = default(decimal);
            decimal soLuongTon = default(decimal);
            decimal soLuongCu = default(decimal);
            foreach (DataGridViewRow row in dgrChiTiet.Rows)
            {
                maVtu = row.Cells["MA_VTU"].Value;
                tongSoLuong = TinhTong(dgrChiTiet, maVtu, "SO_LUONG1", false);
                soLuongTon = TinhSoLuongTon(maVtu, cbbKhoXuat.Text, frmParent.m_strNamBC);
                if (_maKhoTemp != null && _maKhoTemp.ToString() == cbbKhoXuat.Text)
                {
                    soLuongCu = TinhTong(_dtChiTietTemp, maVtu, "SO_LUONG1", false);
                }
                if (tongSoLuong > soLuongTon + soLuongCu && tongSoLuong > decimal.Zero)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each failed check shows a warning, or marks a date box with isShowAlert, moves focus to
        /// the offending control and returns false. Order: dates, locked period, warehouses,
        /// voucher number, years, CTGS number, legal entity, stock, detail rows, lot codes,
        /// duplicate number.
        /// </summary>
        private bool IsValid()
        {
            bool result = false;
            // Fires the CTGS Return handler first so a number typed but not yet confirmed gets its
            // date looked up before the checks below.
            if (txtSoCTGS.Focused)
            {
                txtSoCTGS_KeyDown(txtSoCTGS, new KeyEventArgs(Keys.Return));
            }
            dgrChiTiet.EndEdit();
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
            if (txtNgayNhapXuat.Focused)
            {
                txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
            }
            // When checkKSKT reports true for the accounting month and year of this voucher type,
            // saving is refused with MESSAGE_KHOA_SO_SAVE.
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                alert.showDialog(MESSAGE_KHOA_SO_SAVE, alertStyle.Warning);
                txtNgayHT.Focus();
                return false;
            }
            // The CTGS date is checked only while the CTGS panel is visible.
            if (pnlCTGS.Visible && !CSupportMethod.checkDateValiedate(txtNgayCTGS))
            {
                txtNgayCTGS.isShowAlert = true;
                return false;
            }
            if (!cbbKhoXuat.IsValidate || cbbKhoXuat.Text.Length == 0)
            {
                alert.showDialog("Bạn hãy chọn kho xuất.", alertStyle.Warning);
                cbbKhoXuat.Focus();
                return result;
            }
            if (!cbbKhoNhap.IsValidate || cbbKhoNhap.Text.Length == 0)
            {
                alert.showDialog("Bạn hãy chọn kho nhập.", alertStyle.Warning);
                cbbKhoNhap.Focus();
                return result;
            }
            // The same warehouse code in both boxes is rejected, because a transfer needs two
            // different warehouses.
            if (cbbKhoNhap.Text == cbbKhoXuat.Text)
            {
                alert.showDialog("Kho xuất và kho nhập phải khác nhau.", alertStyle.Warning);
                cbbKhoNhap.Focus();
                return result;
            }
            if (txtSoPhieuXuat.Text.Trim().Length == 0)
            {
                alert.showDialog("Bạn hãy nhập số phiếu.", alertStyle.Warning);
                txtSoPhieuXuat.Focus();
                return result;
            }
            if (txtNgayNhapXuat.isTextNull)
            {
                alert.showDialog("Bạn hãy nhập ngày.", alertStyle.Warning);
                txtNgayNhapXuat.Focus();
                return false;
            }
            // The entry date's year, converted to text, must equal frmParent.m_strNamBC exactly;
            // the accounting date gets the same test below.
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
            // An empty CTGS number is allowed. A non-empty one must exist in GetDM_CTGS(), and
            // here quotes are doubled in the filter, so a number with a quote is matched
            // literally.
            if (pnlCTGS.Visible && txtSoCTGS.Text.Trim().Length > 0 && GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text.Replace("'", "''") + "'").Length == 0)
            {
                alert.showDialog("Số CTGS chưa đúng.", alertStyle.Warning);
                txtSoCTGS.Focus();
                return result;
            }
            if (!cbbDTPhapNhan.IsValidate)
            {
                alert.showDialog("Mã Đối tượng pháp nhân không đúng.", alertStyle.Warning);
                cbbDTPhapNhan.Focus();
                return result;
            }
            // Stock is checked before the detail rows, so an over-issue is reported even when
            // other rows are incomplete.
            if (!ValidateSoLuongTon())
            {
                alert.showDialog(MESSAGE_NHAP_QUA_SLTON, alertStyle.Warning);
                dgrChiTiet.Focus();
                return false;
            }
            // errorCode keeps the latest problem across rows. 1 means an empty MA_VTU, 2 means a
            // zero amount, and 3 means a zero amount found while the code was 1. The scan stops at
            // the first complete row, which sets result to true.
            int errorCode = 0;
            if (dgrChiTiet.Rows.Count > 0)
            {
                decimal soLuong = default(decimal);
                decimal donGiaVon = default(decimal);
                // Both SO_LUONG and DGIA_VON must be non-zero and positive when _ChungPPT is
                // false, or when _PPTinh is PPTINHGIA_DICH_DANH. The other pricing methods under
                // _ChungPPT require only SO_LUONG.
                if (_ChungPPT)
                {
                    if (_PPTinh == PPTINHGIA_DICH_DANH)
                    {
                        // Example: row 1 has a blank code and quantity 0, so errorCode goes 1 and
                        // then 3. Row 2 has code A, quantity 5 and price 0; errorCode is 3, not 1,
                        // so it becomes 2. No row is complete, so the message for code 2 is shown.
                        foreach (DataGridViewRow row in dgrChiTiet.Rows)
                        {
                            soLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                            donGiaVon = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DGIA_VON"].Value.ToString()));
                            if (row.Cells["MA_VTU"].Value.ToString().Length == 0)
                            {
                                errorCode = 1;
                            }
                            if (soLuong == decimal.Zero || donGiaVon == decimal.Zero)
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
                            if (row.Cells["MA_VTU"].Value.ToString().Length > 0 && soLuong > decimal.Zero && donGiaVon > decimal.Zero)
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (DataGridViewRow row in dgrChiTiet.Rows)
                        {
                            soLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                            if (row.Cells["MA_VTU"].Value.ToString().Length == 0)
                            {
                                errorCode = 1;
                            }
                            if (soLuong == decimal.Zero)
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
                            if (row.Cells["MA_VTU"].Value.ToString().Length > 0 && soLuong > decimal.Zero)
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    foreach (DataGridViewRow row in dgrChiTiet.Rows)
                    {
                        soLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                        donGiaVon = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DGIA_VON"].Value.ToString()));
                        if (row.Cells["MA_VTU"].Value.ToString().Length == 0)
                        {
                            errorCode = 1;
                        }
                        if (soLuong == decimal.Zero || donGiaVon == decimal.Zero)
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
                        if (row.Cells["MA_VTU"].Value.ToString().Length > 0 && soLuong > decimal.Zero && donGiaVon > decimal.Zero)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                // With no detail rows, btnAdd_Click is called and result stays false with
                // errorCode 0, so the default "choose an item" message is shown.
                btnAdd_Click(null, null);
            }
            if (!result)
            {
                string message = "";
                switch (errorCode)
                {
                    case 1:
                        message = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;
                    case 2:
                        message = "Bạn hãy nhập Số lượng, Đơn giá vốn lớn hơn 0.";
                        break;
                    case 3:
                        message = "Bạn hãy chọn Mã Vật tư hàng hóa và nhập Số lượng, Đơn giá vốn lớn hơn 0";
                        break;
                    default:
                        message = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;
                }
                alert.showDialog(message, alertStyle.Warning);
                dgrChiTiet.Focus();
                return result;
            }
            // Collects items that are stocked by lot (TONTHEOLO) but have a non-zero quantity and
            // no MA_LOHANG. rowThieuLo keeps the last such row so the cursor can be sent there.
            string dsMaVtu = "";
            object maVtu = null;
            DataGridViewRow rowThieuLo = null;
            foreach (DataGridViewRow row in dgrChiTiet.Rows)
            {
                if (row.Cells["MA_LOHANG"].Value.ToString().Trim().Length <= 0 && ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString())) != decimal.Zero)
                {
                    maVtu = row.Cells["MA_VTU"].Value;
                    bool tonTheoLo = false;
                    DataTable dtHangHoa = getDataIFS.DM_HHOA_Get_By_MA_VTU(maVtu, new string[] { "TONTHEOLO" });
                    if (dtHangHoa.Rows.Count > 0)
                    {
                        tonTheoLo = ConvertIFS.ToBoolean(dtHangHoa.Rows[0][0]);
                    }
                    if (tonTheoLo)
                    {
                        dsMaVtu = dsMaVtu + maVtu.ToString() + ", ";
                        rowThieuLo = row;
                    }
                }
            }
            // A length over 2 means at least one code plus the trailing ", " was added; Remove
            // drops that separator, so "A, B, " becomes "A, B". Answering Yes jumps to the lot
            // cell and cancels the save, while No continues.
            if (dsMaVtu.Length > 2)
            {
                dsMaVtu = dsMaVtu.Remove(dsMaVtu.Length - 2);
                if (alert.showDialog("Những mã vật tư: " + dsMaVtu + " quản lý theo mã lo hàng. Bạn có muốn nhập mã lo hàng không?", alertStyle.YesNo) == DialogResult.Yes)
                {
                    dgrChiTiet.CurrentCell = rowThieuLo.Cells["MA_LOHANG"];
                    return false;
                }
            }
            if (txtSoPhieuXuat.Text.Trim().Length > 0)
            {
                string soPhieu = txtSoPhieuXuat.Text;
                // The duplicate-number lookup runs for new vouchers, or for edits whose number
                // differs from _soPhieuHienTai. A number that already exists for this voucher type
                // and year still saves if the user confirms Yes.
                if (action != ToolbarClick.Edit || _soPhieuHienTai != soPhieu)
                {
                    result = getDataIFS.IsExitsSO_CTU_VTHH(LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.Date_DatabaseType.Year);
                    if (result && alert.showDialog("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alertStyle.YesNo) != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }
            // result is reset because it may still hold the true/false outcome of the existence
            // lookup.
            result = true;
            return result;
        }

        /// <summary>
        /// isUpdate decides the path. Edit updates the header, then updates existing HDON_NX rows
        /// or inserts new ones. New inserts every row and advances the last voucher number. Every
        /// step that returns false rolls back, closes the connection and returns false.
        /// </summary>
        private bool SaveData()
        {
            bool result = false;
            // Opens a new connection and transaction in fields; the insert and update helpers use
            // that same connection and pass the transaction by ref.
            connection = new NpgsqlConnection(frmParent.m_strCon);
            connection.Open();
            transaction = connection.BeginTransaction();
            dgrChiTiet.EndEdit();
            string soPhieu = txtSoPhieuXuat.Text;
            DataTable dtChiTiet;
            if (isUpdate)
            {
                // In edit mode the voucher key comes from the current row of the left grid.
                ctnxKey = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;
                result = UpdateCTU_NXHH(ctnxKey);
                if (!result)
                {
                    transaction.Rollback();
                    connection.Close();
                    return result;
                }
                // DeleteSLGOC runs with the voucher key before the loop, which then inserts an
                // SLGOC row again for every grid row.
                result = DeleteSLGOC(ctnxKey);
                if (!result)
                {
                    transaction.Rollback();
                    connection.Close();
                    return result;
                }
                // The current highest keys of HDON_NX and SLGOC are read into fields before the
                // row loop; afterwards intKeySLGOC is written back through UpdateLIST_ID inside
                // the same transaction.
                intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
                intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");
                DataRow rowCTU;
                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    // A row whose PR_KEY already exists in HDON_NX is updated, and rowUpdate and
                    // intKeyHDON_NX_Update are set before InsertSLGOC runs for that row. Any other
                    // row is inserted with rowUpdate false.
                    if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", row.Cells["PR_KEY"].Value))
                    {
                        result = UpdateHDON_NX(row);
                        intKeyHDON_NX_Update = ConvertIFS.ToInt32(CUtil.removeSepaNumber(row.Cells["PR_KEY"].Value.ToString()));
                        rowUpdate = true;
                    }
                    else
                    {
                        rowUpdate = false;
                        result = InsertHDON_NX(row);
                    }
                    if (!result)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return result;
                    }
                    result = InsertSLGOC(row);
                    if (!result)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return result;
                    }
                }
                result = UpdateLIST_ID("SLGOC", "PR_KEY", intKeySLGOC);
                if (!result)
                {
                    transaction.Rollback();
                    connection.Close();
                    return result;
                }
                // The commit comes before logging and the cost-price step, so those run outside
                // the transaction and cannot undo the save.
                transaction.Commit();
                connection.Close();
                CSupportMethod.insertToLOG(Text, EventsForLog.Update, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtCongGiaVon.TextBoxNumber.Value));
                // Copies the saved header values from _htbCTU_NXHH into the cached left-grid row
                // for this key and stamps the current user on it.
                rowCTU = (dgrLeft.DataSource as DataTable).Select("PR_KEY = '" + ctnxKey.ToString() + "'")[0];
                AddValueToDataRow(rowCTU, _htbCTU_NXHH, "MA_CTU");
                AddValueToDataRow(rowCTU, _htbCTU_NXHH, "SO_CTU");
                AddValueToDataRow(rowCTU, _htbCTU_NXHH, "NGAY_CTU");
                AddValueToDataRow(rowCTU, _htbCTU_NXHH, "MA_KHO");
                AddValueToDataRow(rowCTU, _htbCTU_NXHH, "MA_KHO2");
                AddValueToDataRow(rowCTU, _htbCTU_NXHH, "NHAP_XUAT");
                rowCTU["USER_NAME"] = frmParent.m_strUser;
                // Cost prices are re-applied only when _ApGia is set and the method is
                // average-continuous, NSXT or NTXT. A failure only shows a warning, and the detail
                // grid is then rebound from the database for this key.
                if (_ApGia && (_PPTinh == PPTINHGIA_BINH_QUAN_LIEN_HOAN || _PPTinh == PPTINHGIA_NSXT || _PPTinh == PPTINHGIA_NTXT))
                {
                    try
                    {
                        getDataIFS.ApGiaPhieuXuatKhoKhiLuu(txtNgayNhapXuat.Date_DatabaseType.Month, ConvertIFS.ToInt32(frmParent.m_strNamBC), ConvertIFS.ToInt32(ctnxKey));
                    }
                    catch (Exception)
                    {
                        alert.showDialog("Áp giá vốn lỗi.", alertStyle.Warning);
                    }
                    dgrChiTiet_Bind(ctnxKey);
                }
            }
            else
            {
                // The header is inserted first, and its hashtable sets ctnxKey, which the
                // cost-price step below relies on; a failed insert rolls the voucher back.
                result = InsertCTU_NXHH();
                if (!result)
                {
                    transaction.Rollback();
                    connection.Close();
                    return result;
                }
                // These two keys are read only after InsertCTU_NXHH succeeds, in the same way as
                // in the edit path.
                intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
                intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");
                rowUpdate = false;
                DataRow newRow;
                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    result = InsertHDON_NX(row);
                    if (!result)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return result;
                    }
                    result = InsertSLGOC(row);
                    if (!result)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return result;
                    }
                }
                result = UpdateLIST_ID("SLGOC", "PR_KEY", intKeySLGOC);
                if (!result)
                {
                    transaction.Rollback();
                    connection.Close();
                    return result;
                }
                // Inside the transaction, records this voucher number as the last one for LoaiCTU;
                // the text box is updated to match before the commit.
                result = getDataIFS.UpdateLAST_CTU(LoaiCTU, txtSoPhieuXuat.Text, connection, ref transaction);
                if (!result)
                {
                    transaction.Rollback();
                    connection.Close();
                    return result;
                }
                txtLAST_CTU.Text = soPhieu;
                transaction.Commit();
                connection.Close();
                CSupportMethod.insertToLOG(Text, EventsForLog.Insert, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtCongGiaVon.TextBoxNumber.Value));
                // Uses the ctnxKey that GetHtbCTU_NXHH set during InsertCTU_NXHH. Unlike the edit
                // path, the detail grid is not rebound afterwards.
                if (_ApGia)
                {
                    if (_PPTinh == PPTINHGIA_BINH_QUAN_LIEN_HOAN || _PPTinh == PPTINHGIA_NSXT || _PPTinh == PPTINHGIA_NTXT)
                    {
                        try
                        {
                            getDataIFS.ApGiaPhieuXuatKhoKhiLuu(txtNgayNhapXuat.Date_DatabaseType.Month, ConvertIFS.ToInt32(frmParent.m_strNamBC), ConvertIFS.ToInt32(ctnxKey));
                        }
                        catch (Exception)
                        {
                            alert.showDialog("Áp giá vốn lỗi.", alertStyle.Warning);
                        }
                    }
                }
                // Adds the new voucher to the left grid with its PR_KEY, TRANGTHAIDUYET set to
                // false and the current user, then selects it by moving to its SO_CTU cell.
                DataTable dtLeft = dgrLeft.DataSource as DataTable;
                newRow = dtLeft.NewRow();
                AddValueToDataRow(newRow, _htbCTU_NXHH, "MA_CTU");
                AddValueToDataRow(newRow, _htbCTU_NXHH, "SO_CTU");
                AddValueToDataRow(newRow, _htbCTU_NXHH, "NGAY_CTU");
                AddValueToDataRow(newRow, _htbCTU_NXHH, "MA_KHO");
                AddValueToDataRow(newRow, _htbCTU_NXHH, "MA_KHO2");
                AddValueToDataRow(newRow, _htbCTU_NXHH, "NHAP_XUAT");
                AddValueToDataRow(newRow, _htbCTU_NXHH, "PR_KEY");
                newRow["TRANGTHAIDUYET"] = false;
                newRow["USER_NAME"] = frmParent.m_strUser;
                dtLeft.Rows.Add(newRow);
                dgrLeft.CurrentCell = dgrLeft.Rows[dgrLeft.Rows.Count - 1].Cells["SO_CTU"];
            }
            // On both paths, deletes detail rows with a blank MA_VTU or a zero SO_LUONG, going
            // backwards so that RemoveAt does not shift rows not yet visited.
            dgrChiTiet.ClearSelection();
            int lastIndex = dgrChiTiet.Rows.Count - 1;
            dtChiTiet = dgrChiTiet.DataSource as DataTable;
            for (int i = lastIndex; i >= 0; i--)
            {
                DataRow row = dtChiTiet.Rows[i];
                decimal soLuong = default(decimal);
                soLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row["SO_LUONG"].ToString()));
                if (row["MA_VTU"] == DBNull.Value || row["MA_VTU"].ToString().Length == 0 || soLuong == decimal.Zero)
                {
                    dtChiTiet.Rows.RemoveAt(i);
                }
            }
            dgrChiTiet.Refresh();
            return result;
        }

        /// <summary>
        /// Inserts the header from a freshly built hashtable; building it also assigns ctnxKey and
        /// _htbCTU_NXHH.
        /// </summary>
        private bool InsertCTU_NXHH()
        {
            string tableName = "CTU_NXHH";
            return m_updateData.Insert(tableName, GetHtbCTU_NXHH(), connection, ref transaction);
        }

        /// <summary>
        /// Updates the single CTU_NXHH row whose PR_KEY equals the key converted to an integer.
        /// </summary>
        private bool UpdateCTU_NXHH(object key)
        {
            bool result = false;
            string tableName = "CTU_NXHH";
            string where = "\"PR_KEY\" = '" + ConvertIFS.ToInt32(key).ToString() + "'";
            try
            {
                result = m_updateData.Update(tableName, GetHtbCTU_NXHH(key), where, connection, ref transaction);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Maps each CTU_NXHH column to its value from the form. MA_DTPN is added only when the
        /// code exists in DM_DTPN, and MA_DONVI only when a member unit is set.
        /// </summary>
        private Hashtable GetHtbCTU_NXHH()
        {
            Hashtable htb = new Hashtable();
            UtilVTHH.AddValueToHashtable(htb, "MA_CTU", LoaiCTU, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MASO_VAT", _MASO_VAT, "", NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(htb, "MA_KHO", cbbKhoXuat.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_KHO2", cbbKhoNhap.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", cbbPTNX.Text, null, NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "SUAGIAVON", chkSUAGIAVON.Checked, false, NpgsqlDbType.Boolean);
            htb.Add("USER_NAME", frmParent.m_strUser);
            if (frmParent.m_strMaDVthanhvien.Length > 0)
            {
                htb.Add("MA_DONVI", frmParent.m_strMaDVthanhvien);
            }
            htb.Add("NHAP_XUAT", _NhapXuat);
            // The new key is the current highest PR_KEY plus one, for example 41 gives 42. It is
            // stored both in ctnxKey and in the map, and _htbCTU_NXHH keeps the map so SaveData
            // can copy its values into the left grid.
            ctnxKey = getDataIFS.GetLastID("CTU_NXHH", "PR_KEY") + 1;
            htb.Add("PR_KEY", int.Parse(ctnxKey.ToString()));
            _htbCTU_NXHH = htb;
            return htb;
        }
    }
}
