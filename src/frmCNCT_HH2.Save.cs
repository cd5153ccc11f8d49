/*
 * Handles the header and detail events of this voucher form, checks a voucher in IsValid and
 * writes it to PostgreSQL through Npgsql in SaveData. SaveData opens a connection and transaction
 * and keeps them in the connection and transaction fields, which the insert, update and delete
 * helpers all take by reference. The update path rewrites the CTU_NXHH header by PR_KEY and
 * replaces its HDON_NX and SLGOC lines. The insert path adds a header with the next PR_KEY and
 * also advances the stored last voucher number. Both GetHtbCTU_NXHH overloads leave their field
 * set in voucherHashtable, which SaveData copies into the left list grid after commit, and
 * incomplete detail rows are skipped on insert and removed from the grid afterwards.
 */
using IFS;
using IFS.Data;
using IFS.Util;
using IFS2008_Controls;
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace VTHH
{
    public partial class frmCNCT_HH2 : frmCNCT_VTHH_Parent
    {
        #region<Event>
        /// <summary>
        /// Reruns DinhKhoanTuDong for every money column present in each detail row, passing the
        /// newly chosen PTNX code. It is skipped while _isBindingSource is true, so changes raised
        /// during binding do not touch the rows.
        /// </summary>
        private void cbbPTNX_selectedIndexChange(object sender, EventArgs e)
        {
            if (_isBindingSource)
                return;
            // Each column is checked with Columns.Contains first, since row.Cells[name] would
            // throw for a column the grid does not have.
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

                // The TIENTHUENK and TIEN_TTTDB columns are handled only when chkXuatNhapKhau is
                // checked; otherwise they are left as they were.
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
        /// Double-click opens the list form named by txtSoCTGS.FormName.
        /// </summary>
        private void txtSoCTGS_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.OpenFrmDM(sender, this.txtSoCTGS.FormName);
        }

        /// <summary>
        /// On Enter or Tab, looks the typed number up in GetDM_CTGS. A match fills txtNgayCTGS with
        /// its NGAY_CTGS, and no match opens the search form. Read-only boxes and empty text do
        /// nothing.
        /// </summary>
        private void txtSoCTGS_KeyDown(object sender, KeyEventArgs e)
        {
            if (txtSoCTGS.ReadOnly) return;

            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
            {
                m_txtMAcurrent = (IFS2008_TextBox)sender;
                // This return comes before keyPressActive is cleared, so it leaves the flag
                // untouched.
                if (m_txtMAcurrent.Text.Length == 0) return;

                // keyPressActive stays false across the lookup and the search form and is set back
                // to true after; any early exit added in between would leave it off.
                txtSoCTGS.keyPressActive = false;
                // Single quotes are doubled for the DataTable.Select filter, so a number such as
                // AB'1 becomes 'AB''1' and does not break the expression.
                DataRow[] arrDrow = GetDM_CTGS().Select("SO_CTGS = '" + m_txtMAcurrent.Text.Replace("'", "''") + "'");

                if (arrDrow.Length == 0)
                {
                    OpenFrmSearch(sender);
                }
                else
                    txtNgayCTGS.Text = arrDrow[0]["NGAY_CTGS"].ToString();

                txtSoCTGS.keyPressActive = true;
            }
        }

        /// <summary>
        /// GotFocus records the rate, and LostFocus compares against it, so ThayDoiNgoaiTeVaTyGia
        /// runs only when the value changed (for example 23,500 to 24,000) and not on every pass
        /// through the box.
        /// </summary>
        private void txtTyGiaTT__GotFocus(object sender, EventArgs e)
        {
            exchangeRateAccounting = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
        }

        private void txtTyGiaTT__LostFocus(object sender, EventArgs e)
        {
            if (exchangeRateAccounting != ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value))
                ThayDoiNgoaiTeVaTyGia(sender);
        }

        /// <summary>
        /// Shows frmCNCT_VTHH_SCTC modally. Only after it closes is the box reloaded from
        /// GetLastSoCTU for the current LoaiCTU, so a number changed there appears here.
        /// </summary>
        private void txtLAST_CTU_MouseDoubleClick(object sender, MouseEventArgs e)
        {

            Form frm = new frmCNCT_VTHH_SCTC();
            frm.ShowInTaskbar = false;
            frm.ShowDialog();
            txtLAST_CTU.Text = getDataIFS.GetLastSoCTU(LoaiCTU).ToString();
            
        }
        #endregion

        #region <Method>
        /// <summary>
        /// Returns true only when the header fields, at least one complete detail row, the money
        /// limits and the voucher number all pass. Each failure shows a warning, moves focus to the
        /// field at fault and returns false.
        /// </summary>
        private bool IsValid()
        {
            bool valid = false;
            // EndEdit commits the cell being edited, so the loops below read the value the user
            // just typed rather than the old one.
            dgrChiTiet.EndEdit();

            if (!cbbLoaiCT.IsValidate || cbbLoaiCT.Text.Length == 0)
            {
                alert.showDialog("Bạn hãy chọn Loại chứng từ.", alertStyle.Warning);
                cbbLoaiCT.Focus();
                return valid;
            }
            if (!cbbKho.IsValidate || cbbKho.Text.Length == 0)
            {
                alert.showDialog("Bạn hãy chọn kho.", alertStyle.Warning);
                cbbKho.Focus();
                return valid;
            }


            // The year is compared as text with frmParent.m_strNamBC: a date in 2023 gives "2023",
            // which must equal that string exactly.
            if (txtNgayNhapXuat.Date_DatabaseType.Year.ToString() != frmParent.m_strNamBC)
            {
                alert.showDialog("Năm nhập xuất phải giống với năm báo cáo.", alertStyle.Warning);
                txtNgayNhapXuat.Focus();
                return false;
            }

            if (txtNgayHT.Date_DatabaseType.Year.ToString() != frmParent.m_strNamBC)
            {
                alert.showDialog("Năm hạch toán phải giống với năm báo cáo", alertStyle.Warning);
                txtNgayHT.Focus();
                return false;
            }

            // Checked only when the CTGS panel is visible and a number was typed; an empty number
            // passes.
            if (pnlCTGS.Visible && txtSoCTGS.Text.Trim().Length > 0 && GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text.Replace("'", "''") + "'").Length == 0)
            {
                alert.showDialog("Số CTGS chưa đúng.", alertStyle.Warning);
                txtSoCTGS.Focus();
                return valid;
            }

            if (!cbbDTPhapNhan.IsValidate)
            {
                alert.showDialog("Bạn hãy chọn Đối tượng pháp nhân.", alertStyle.Warning);
                cbbDTPhapNhan.Focus();
                return valid;
            }
            if (!cbbPTNX.IsValidate)
            {
                alert.showDialog("Bạn hãy chọn Phương thức nhập xuất.", alertStyle.Warning);
                cbbPTNX.Focus();
                return valid;
            }


            // A currency code is required only when chkNgoaiTe is checked.
            if (chkNgoaiTe.Checked)
            {
                if (!cbbMaNTE.IsValidate || cbbMaNTE.Text.Trim().Length == 0)
                {
                    alert.showDialog("Bạn hãy chọn Mã ngoại tệ.", alertStyle.Warning);
                    cbbMaNTE.Focus();
                    return valid;
                }

            }

            // thongbao picks the message shown if no row is complete: 1 means a missing code, 2 a
            // zero quantity or price, 3 both. It carries over from row to row, so the last rows
            // scanned shape it.
            int thongbao = 0;

            if (dgrChiTiet.Rows.Count > 0)
            {

                decimal so_luong = 0, don_gia = 0, tien_hang = 0, tien_hang_nt = 0, ty_gia = 0;

                // Stops at the first row with a code and a quantity and price above zero. Example:
                // row A has a code but quantity 0, giving thongbao 2; row B has no code, quantity
                // 5 and price 10, giving thongbao 1. No row is complete, so the item-code message
                // is shown. A negative quantity sets no flag and does not count as complete.
                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    so_luong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                    don_gia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                    if (row.Cells["MA_VTU"].Value.ToString().Length == 0)
                        thongbao = 1;
                    if (so_luong == 0 || don_gia == 0)
                    {
                        if (thongbao == 1)
                            thongbao = 3;
                        else
                            thongbao = 2;
                    }
                    if ((row.Cells["MA_VTU"].Value.ToString().Length > 0 && so_luong > 0 && don_gia > 0))
                    {
                        valid = true;
                        break;
                    }
                }

                // The second pass runs even when no complete row was found, so an overflow warning
                // takes precedence over the missing-row message.
                ty_gia = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);

                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    if (row.Cells["MA_VTU"].Value.ToString().Length > 0)
                    {
                        so_luong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                        don_gia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                        // Example: quantity 1,000 and price 50 give tien_hang 50,000. With foreign
                        // currency and a rate of 25,000, the converted amount is 1,250,000,000.
                        // Either figure above TIEN_HANG_MAX stops the save.
                        tien_hang = so_luong * don_gia;
                        if (chkNgoaiTe.Checked)
                            tien_hang_nt = tien_hang * ty_gia;
                        else
                            tien_hang_nt = tien_hang;

                        if (tien_hang > TIEN_HANG_MAX)
                        {
                            alert.showDialog(MESSAGE_NUMBEROVERFLOW, alertStyle.Warning);
                            // Puts the cursor on the price cell of the offending row before
                            // returning.
                            dgrChiTiet.CurrentCell = row.Cells["DON_GIA1"];
                            dgrChiTiet.Focus();
                            return false;
                        }

                        if (tien_hang_nt > TIEN_HANG_MAX)
                        {
                            alert.showDialog(MESSAGE_NUMBEROVERFLOW, alertStyle.Warning);
                            dgrChiTiet.CurrentCell = row.Cells["DON_GIA1"];
                            dgrChiTiet.Focus();
                            return false;
                        }
                    }
                }

            }
            else
            {
                // An empty grid gets a new line through btnAdd_Click. valid stays false, so
                // thongbao 0 falls to the default item-code message.
                btnAdd_Click(null, null);
            }
            if (!valid)
            {
                string thongbaotext = "";
                switch (thongbao)
                {
                    case 1:
                        thongbaotext = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;
                    case 2:
                        thongbaotext = "Bạn hãy nhập Số lượng, Đơn giá lớn hơn 0.";
                        break;
                    case 3:
                        thongbaotext = "Bạn hãy chọn Mã Vật tư hàng hóa và nhập Số lượng, Đơn giá lớn hơn 0";
                        break;
                    default:
                        thongbaotext = "Bạn hãy chọn Mã Vật tư hàng hóa.";
                        break;

                }

                alert.showDialog(thongbaotext, alertStyle.Warning);
                dgrChiTiet.Focus();
                return valid;
            }

            else
            {
                // The duplicate check is skipped for a blank number, and for an edit that keeps
                // the voucher's current number, so re-saving a voucher does not flag its own
                // number. If the number exists, the user may still choose to continue.
                if (txtSoPhieuXuat.Text.Trim().Length > 0)
                {
                    string _sophieuxuat = txtSoPhieuXuat.Text;
                    string _solastctu = txtLAST_CTU.Text;
                    if (!(action == frmCNCT_HH2.ToolbarClick.Edit && _soPhieuHienTai == _sophieuxuat))
                    {
                        valid = IsExitsSO_CTU(LoaiCTU, txtSoPhieuXuat.Text);
                        if (valid)
                        {
                            if (alert.showDialog("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alertStyle.Question) != DialogResult.Yes)
                                return false;
                        }
                    }
                }
            }

            // Reaching here means the checks passed or the user accepted a duplicate number.
            valid = true;
            return valid;
        }


        /// <summary>
        /// Writes the voucher inside one transaction on a new connection kept in the connection and
        /// transaction fields that every helper uses. Any helper returning false rolls back, closes
        /// the connection and returns false, so nothing partial is committed. After commit it
        /// updates the left list grid and prunes incomplete detail rows.
        /// </summary>
        private bool SaveData()
        {
            bool success = false;

            connection = new Npgsql.NpgsqlConnection(frmParent.m_strCon);
            connection.Open();
            transaction = connection.BeginTransaction();

            dgrChiTiet.EndEdit();
            string soPhieuXuat = txtSoPhieuXuat.Text;
            string soLastCTU = txtLAST_CTU.Text;

            // Update path: the key is taken from the current row of dgrLeft, so that row must
            // still be the voucher being edited.
            if (isUpdate)
            {

                key1 = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;
                success = UpdateCTU_NXHH(key1);
                if (!success)
                {
                    transaction.Rollback();
                    connection.Close();
                    return success;
                }

                // The existing HDON_NX and SLGOC lines for the key are deleted and all grid rows
                // are inserted again, rather than each line being matched and updated.
                success = DeleteHDON_NX(key1);
                if (!success)
                {
                    transaction.Rollback();
                    connection.Close();
                    return success;
                }

                success = DeleteSLGOC(key1);
                if (!success)
                {
                    transaction.Rollback();
                    connection.Close();
                    return success;
                }

                // The last HDON_NX and SLGOC keys are read into fields before the row loop;
                // intKeySLGOC is then passed to UpdateLIST_ID after the loop.
                intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
                intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");


                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    success = InsertHDON_NX(row);
                    if (!success)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return success;
                    }

                    success = InsertSLGOC(row);
                    if (!success)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return success;
                    }
                }

                success = UpdateLIST_ID("SLGOC", "PR_KEY", intKeySLGOC);
                if (!success)
                {
                    transaction.Rollback();
                    connection.Close();
                    return success;
                }
                transaction.Commit();
                connection.Close();

                DataRow row1;

                // Finds the list row by PR_KEY and copies in the header values left in
                // voucherHashtable by GetHtbCTU_NXHH. Select(...)[0] expects that row to exist.
                row1 = ((DataTable)dgrLeft.DataSource).Select("PR_KEY = '" + key1.ToString() + "'")[0];


                AddValueToDataRow(row1, voucherHashtable, ("MA_CTU"));
                AddValueToDataRow(row1, voucherHashtable, ("SO_CTU"));
                AddValueToDataRow(row1, voucherHashtable, ("NGAY_CTU"));
                AddValueToDataRow(row1, voucherHashtable, ("MA_KHO"));
                AddValueToDataRow(row1, voucherHashtable, ("NHAP_XUAT"));
                row1["TONG_TIEN"] = txtTongTienHang.Text;

            }
            else
            {


                // The header insert result is checked first; the line inserts, the SLGOC
                // counter and the last number then decide success on this path.
                success = InsertCTU_NXHH();
                if (!success)
                {
                    transaction.Rollback();
                    connection.Close();
                    return success;
                }

                intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
                intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");


                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    success = InsertHDON_NX(row);
                    if (!success)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return success;
                    }

                    success = InsertSLGOC(row);
                    if (!success)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return success;
                    }
                }

                success = UpdateLIST_ID("SLGOC", "PR_KEY", intKeySLGOC);
                if (!success)
                {
                    transaction.Rollback();
                    connection.Close();
                    return success;
                }

                // Only the insert path advances the stored last number for LoaiCTU, inside the
                // same transaction, and then shows the saved number in txtLAST_CTU.
                success = UpdateLAST_CTU(LoaiCTU, txtSoPhieuXuat.Text);
                if (!success)
                {
                    transaction.Rollback();
                    connection.Close();
                    return success;
                }
                txtLAST_CTU.Text = soPhieuXuat;
                transaction.Commit();
                connection.Close();

                // The new voucher is appended to the list with the PR_KEY assigned by
                // GetHtbCTU_NXHH, and selected by moving the current cell to its SO_CTU cell.
                DataTable dt = (DataTable)dgrLeft.DataSource;
                DataRow row1;
                row1 = dt.NewRow();

                AddValueToDataRow(row1, voucherHashtable, ("MA_CTU"));
                AddValueToDataRow(row1, voucherHashtable, ("SO_CTU"));
                AddValueToDataRow(row1, voucherHashtable, ("NGAY_CTU"));
                AddValueToDataRow(row1, voucherHashtable, ("MA_KHO"));
                AddValueToDataRow(row1, voucherHashtable, ("NHAP_XUAT"));
                AddValueToDataRow(row1, voucherHashtable, ("PR_KEY"));
                row1["TONG_TIEN"] = txtTongTienHang.Text;

                dt.Rows.Add(row1);
                dgrLeft.CurrentCell = dgrLeft.Rows[dgrLeft.Rows.Count - 1].Cells["SO_CTU"];
            }
            this.dgrChiTiet.ClearSelection();
            // Walks backwards so that removing a row does not shift rows not yet visited. It drops
            // the same rows InsertHDON_NX skipped: no code, or a zero quantity or price. This runs
            // only after a commit, since every failure returned earlier.
            for (int i = this.dgrChiTiet.Rows.Count - 1; i >= 0; i--)
            {
                DataGridViewRow row = this.dgrChiTiet.Rows[i];

                decimal so_luong = 0;
                decimal don_gia = 0;
                so_luong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                don_gia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));

                if (row.Cells["MA_VTU"].Value == DBNull.Value || row.Cells["MA_VTU"].Value.ToString().Length == 0 || so_luong == 0 || don_gia == 0)
                {
                    this.dgrChiTiet.Rows.Remove(row);
                }
            }
            return success;
        }

        /// <summary>
        /// Inserts the header into CTU_NXHH with the field set from GetHtbCTU_NXHH, which also sets
        /// key1 to the new PR_KEY.
        /// </summary>
        private bool InsertCTU_NXHH()
        {
            bool success = false;

            string strTable = "CTU_NXHH";

            success = m_updateData.Insert(strTable, GetHtbCTU_NXHH(), connection, ref transaction);
            return success;
        }

        private bool UpdateCTU_NXHH(object key)
        {
            bool success = false;


            string strTable = "CTU_NXHH";
            // Builds a filter like "PR_KEY" = '15' for key 15. Because of int.Parse, a key that is
            // not an integer throws FormatException before any update.
            string condition = "\"" + "PR_KEY" + "\" = '" + int.Parse(key.ToString()).ToString() + "'";
            try
            {
                success = m_updateData.Update(strTable, GetHtbCTU_NXHH(key), condition, connection, ref transaction);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return success;
        }

        /// <summary>
        /// Collects the header fields for a new voucher with their Npgsql types and a default
        /// argument for each: DateTime.Now for dates, an empty string for text, 0 for the rate and
        /// false for XNK.
        /// </summary>
        private Hashtable GetHtbCTU_NXHH()
        {
            Hashtable htb = new Hashtable();
            UtilVTHH.AddValueToHashtable(htb, "MA_CTU", LoaiCTU, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_KHO", cbbKho.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // An empty CTGS date passes null, with null as its default, unlike the other dates.
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "MA_NTE", cbbMaNTE.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlTypes.NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(htb, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // MA_PTNX gets null as its default here, while the keyed overload passes an empty
            // string.
            UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", cbbPTNX.Text, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlTypes.NpgsqlDbType.Boolean);

            htb.Add("NHAP_XUAT", _NhapXuat);
            // The next key is the last CTU_NXHH PR_KEY plus one (41 gives 42) and is stored in
            // key1 too. This happens on each call.
            key1 = getDataIFS.GetLastID("CTU_NXHH", "PR_KEY") + 1;
            htb.Add("PR_KEY", int.Parse(key1.ToString()));
            // voucherHashtable keeps this set so that SaveData can copy its values into the list
            // after commit.
            voucherHashtable = htb;
            return htb;
        }

        /// <summary>
        /// Has the same fields as the overload above, but keeps the given PR_KEY and leaves key1
        /// alone; it also replaces voucherHashtable.
        /// </summary>
        private Hashtable GetHtbCTU_NXHH(object key)
        {
            Hashtable htb = new Hashtable();

            UtilVTHH.AddValueToHashtable(htb, "MA_CTU", LoaiCTU, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_KHO", cbbKho.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // As on the insert path, an empty CTGS date is saved as null, not as the current time.
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "MA_NTE", cbbMaNTE.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlTypes.NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(htb, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", cbbPTNX.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlTypes.NpgsqlDbType.Boolean);

            htb.Add("NHAP_XUAT", _NhapXuat);
            htb.Add("PR_KEY", int.Parse(key.ToString()));

            voucherHashtable = htb;
            return htb;
        }

        /// <summary>
        /// Inserts one detail line into HDON_NX within the open transaction. Rows with a blank
        /// trimmed code or a zero quantity or price return true without inserting, so blank grid
        /// lines do not abort the save.
        /// </summary>
        private bool InsertHDON_NX(DataGridViewRow row)
        {
            bool success = false;

            string strTable = "HDON_NX";
            decimal so_luong = 0;
            decimal don_gia = 0;
            so_luong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
            don_gia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));

            if (row.Cells["MA_VTU"].Value.ToString().Trim() == "" || so_luong == 0 || don_gia == 0)
            {
                return true;
            }
            try
            {
                success = m_updateData.Insert(strTable, GetHtbHDON_NX(row), connection, ref transaction);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return success;
        }


        /// <summary>
        /// Sends the row's fields from GetHtbHDON_NX to m_updateData.Update with an empty condition
        /// string, using the connection and transaction that SaveData opened.
        /// </summary>
        private bool UpdateHDON_NX(DataGridViewRow row)
        {
            string strTable = "HDON_NX";
            string condition = "";
            return m_updateData.Update(strTable, GetHtbHDON_NX(row), condition, connection, ref transaction);
        }
        #endregion
    }
}
