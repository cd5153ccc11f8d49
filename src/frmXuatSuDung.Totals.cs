/*
 * Locks or clears the voucher header and detail grid of frmXuatSuDung, sums grid columns into its
 * totals boxes, shows an item's stock quantity, fills the account cells of a detail row and
 * recomputes that row's tax. Sums flow one way: TinhTong() writes the GIA_VON sum into
 * txtTongTienHang, and TinhTongCong then reads the totals boxes, so those boxes must be filled
 * before the grand total is taken. DinhKhoanTuDong picks the TKNO and TKCO accounts for the edited
 * amount column from the PTNX formula slots. Where the slots leave cells empty, it falls back to
 * item accounts that it loads into the shared _dtDM_HHOA_TK, and the choice depends on _NhapXuat.
 * TaiKhoanTrung checks an account pair against DM_CTUKT through regex filters built with
 * EscapeSql, and SetTextBoxNhapNgoaiTe sets the rate and total boxes to decimal input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IFS;
using IFS.Data;
using IFS.Util;
using IFS2008_Controls;
using IFS2008_DataAccess;

namespace VTHH
{
    public partial class frmXuatSuDung : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Locks the header fields, buttons and detail grid when b is true and unlocks them when
        /// false; combo boxes, check boxes and buttons are toggled through Enabled, text boxes
        /// through ReadOnly.
        /// </summary>
        private void ControlReadOnly(bool b)
        {
            cbbKho.Enabled = !b;
            txtNgayNhapXuat.ReadOnly = b;
            txtSoPhieuXuat.ReadOnly = b;
            txtNgayHT.ReadOnly = b;
            txtSoCTGS.ReadOnly = b;
            txtDienGiai.ReadOnly = b;
            cbbDTPhapNhan.Enabled = !b;
            cbbPTNX.Enabled = !b;
            chkXuatNhapKhau.Enabled = !b;
            btnAdd.Enabled = !b;
            btnDelete.Enabled = !b;
            txtSoHoaDon.ReadOnly = b;
            txtNgayHoaDon.ReadOnly = b;
            txtSoSerieVAT.ReadOnly = b;
            txtMA_MAUHDON.ReadOnly = b;
            chkNgoaiTe.Enabled = !b;
            chkSUAGIAVON.Enabled = !b;
            // The three currency fields are enabled only when chkNgoaiTe is both checked and
            // enabled; because chkNgoaiTe.Enabled was just set from b, these lines must stay after
            // that assignment, so locking the form also disables them even while the box is
            // checked.
            cbbMaNTE.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            txtTyGiaHT.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            txtTyGiaTT.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            chkTTHoaDon.Enabled = !b;
            dgrChiTiet.ReadOnly = b;
            // The computed money columns are made read-only with true whatever b is, so they stay
            // uneditable even when the grid is unlocked; the column count check skips this before
            // the grid has columns.
            if (dgrChiTiet.Columns.Count > 0)
            {
                ReadOnlyColumns(dgrChiTiet, true, new[]
                {
                    "THANH_TIEN",
                    "TIEN_HANG",
                    "TIEN_VON",
                    "TIEN_BAN",
                    "TIEN_THUE",
                    "GIA_VON"
                });
            }
        }
        /// <summary>
        /// Empties the detail grid and blanks the header fields, totals, check boxes and stock
        /// labels so a new voucher starts from nothing.
        /// </summary>
        private void ResetControl1()
        {
            // Rows are removed from the bound DataTable rather than from the grid, since the grid
            // shows what the table holds; when the grid has no rows the cast is never reached.
            if (dgrChiTiet.Rows.Count > 0)
            {
                (dgrChiTiet.DataSource as DataTable).Rows.Clear();
            }
            cbbKho.Text = "";
            txtNgayNhapXuat.Text = "";
            txtSoPhieuXuat.Text = "";
            txtNgayHT.Text = "";
            txtSoCTGS.Text = "";
            txtNgayCTGS.Text = "";
            txtDienGiai.Text = "";
            cbbDTPhapNhan.Text = "";
            cbbMaNTE.Text = "";
            // Numeric boxes are cleared through their inner TextBoxNumber.
            txtTyGiaTT.TextBoxNumber.Text = "";
            txtSoHoaDon.Text = "";
            txtSoSerieVAT.Text = "";
            txtMA_MAUHDON.Text = "";
            cbbPTNX.Text = "";
            chkXuatNhapKhau.Checked = false;
            txtTongTienHang.TextBoxNumber.Text = "";
            txtTongThue.TextBoxNumber.Text = "";
            txtTongChiPhi.TextBoxNumber.Text = "";
            txtTongCong.TextBoxNumber.Text = "";
            txtTongChietKhau.TextBoxNumber.Text = "";
            txtTongThueNK.TextBoxNumber.Text = "";
            txtTongThueTTDB.TextBoxNumber.Text = "";
            chkNgoaiTe.Checked = false;
            chkTTHoaDon.Checked = false;
            chkSUAGIAVON.Checked = false;
            lblSoLuongTon.Text = "";
            lblTonSoLuong.Text = "";
            lblMaHang.Text = "";
            lblDonViTinhGoc.Text = "";
            lblTenVTU.Text = "";
        }
        /// <summary>
        /// Copies the value stored under key in the hashtable into the column of the same name, so
        /// key must also be a column of dr.
        /// </summary>
        private void AddValueToDataRow(DataRow dr, Hashtable htb, string key)
        {
            dr[key] = htb[key];
        }

        /// <summary>
        /// Adds up colName over every grid row, passing each cell's text through
        /// CUtil.removeSepaNumber before converting it to decimal.
        /// </summary>
        private decimal TinhTong(DataGridView dgr, string colName)
        {
            decimal tinhTong = 0;
            decimal giaTri = 0;
            foreach (DataGridViewRow drRow in dgr.Rows)
            {
                // A null cell throws on ToString and unconvertible text throws on conversion; both
                // are caught and counted as 0, so rows holding 5, null and 7 sum to 12.
                try
                {
                    giaTri =
                        ConvertIFS.ToDecimal(CUtil.removeSepaNumber(drRow.Cells[colName].Value.ToString()));
                }
                catch
                {
                    giaTri = 0;
                }
                tinhTong = tinhTong + giaTri;
            }
            return tinhTong;
        }

        /// <summary>
        /// Adds the txtTongTienHang, txtTongThue, txtTongChiPhi, txtTongThueNK and txtTongThueTTDB
        /// values and subtracts txtTongChietKhau, so those boxes must already hold current sums.
        /// </summary>
        private decimal TinhTongCong()
        {
            decimal tongThue = 0, tongChiPhi = 0, tongThueTTDB = 0, tongThueNK = 0, tongChietKhau = 0;
            // The NK and TTDB totals count only when chkXuatNhapKhau is checked: with 1000, 100,
            // 50, discount box 20, NK 30 and TTDB 0, the result is 1130 unchecked and 1160
            // checked.
            if (chkXuatNhapKhau.Checked)
            {
                tongThueNK = ConvertIFS.ToDecimal(txtTongThueNK.TextBoxNumber.Value);
                tongThueTTDB = ConvertIFS.ToDecimal(txtTongThueTTDB.TextBoxNumber.Value);
            }
            tongChietKhau = ConvertIFS.ToDecimal(txtTongChietKhau.TextBoxNumber.Value);
            decimal tongCong = ConvertIFS.ToDecimal(txtTongTienHang.TextBoxNumber.Value);
            tongThue = ConvertIFS.ToDecimal(txtTongThue.TextBoxNumber.Value);
            tongChiPhi = ConvertIFS.ToDecimal(txtTongChiPhi.TextBoxNumber.Value);
            return tongCong + tongThue + tongChiPhi + tongThueNK + tongThueTTDB -
                   tongChietKhau;
        }

        /// <summary>
        /// UtilVTHH.TinhTong returns one sum per requested column, so TIEN[0] is the GIA_VON total,
        /// which becomes txtTongTienHang's value.
        /// </summary>
        private void TinhTong()
        {
            decimal[] TIEN = UtilVTHH.TinhTong(dgrChiTiet, new[] {"GIA_VON"});
            txtTongTienHang.TextBoxNumber.Value = TIEN[0];
        }

       /// <summary>
       /// Writes the stock quantity of maVTU in maKho for year nam into lblSLTon as one sentence,
       /// with the quantity formatted by tinhtongCellReadOnly.
       /// </summary>
       private void HienSoLuongTon(Label lblSLTon, object maVTU, object maKho, string nam)
        {
            decimal SoLuongTon = 0;
            // The database is queried only when the warehouse combo has text and passes its
            // IsValidate check; otherwise the quantity shown is 0.
            if (cbbKho.Text.Trim().Length > 0 && cbbKho.IsValidate)
            {
                SoLuongTon = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, ConvertIFS.ToInt32(nam));
            }
            lblSLTon.Text = "Mã hàng: " + maVTU + " tồn số lượng: " + tinhtongCellReadOnly(SoLuongTon);
        }

       /// <summary>
       /// Fills separate labels for code, name, quantity and unit. The quantity is formatted by a
       /// temporary IFS2008_TextBoxNumber of type PHAN_NGUYEN, and its Text is copied into the
       /// label. The name goes into lblTenVTU directly rather than into a parameter label.
       /// </summary>
       private void HienSoLuongTon(Label lblMa, Label lblSLTon, object maVTU, string tenVTU, string maDVT, object maKho , string nam)
        {
            decimal SoLuongTon = 0;
            if (cbbKho.Text.Trim().Length > 0 && cbbKho.IsValidate)
            {
                SoLuongTon = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, ConvertIFS.ToInt32(nam));
            }
            lblMa.Text = maVTU.ToString();
            lblTenVTU.Text = tenVTU;
            IFS2008_TextBoxNumber txtSoLuongTon = new IFS2008_TextBoxNumber();
            txtSoLuongTon.TypeTextBoxNumBer = TypeTextBox.PHAN_NGUYEN;
            txtSoLuongTon.Value = SoLuongTon;
            lblSLTon.Text = txtSoLuongTon.Text;
            // Places the unit label one pixel to the right of the quantity label on the same row,
            // using that label's width after its new text has been set.
            lblDonViTinhGoc.Location = new Point(lblSLTon.Location.X + lblSLTon.Width + 1, lblSLTon.Location.Y);
            lblDonViTinhGoc.Text = "(" + maDVT + ")";
        }
                /// <summary>
        /// Tìm tài khoản định khoản dòng hiện tại cho tự động định khoản
        /// </summary>
        /// <param name="sender">Đối tượng gọi hàm</param>
        /// <param name="rowIndex">Vị trí dòng trong đối tượng</param>
        /// <param name="colIndex">Vị trí cột trong đối tượng</param>
        /// <param name="maPTNX">Giá trị trong cột làm giá trị tham chiếu</param>
        private void DinhKhoanTuDong(IFS2008_DataGridView sender, int rowIndex, int colIndex, object maPTNX)
        {
            // Finds the row of the given PTNX code in the combo's table; if no row matches, no
            // cell changes. The code is placed into the Select filter text as it is.
            DataRow[] dr = cbbPTNX.dataTable.Select("MA_PTNX = '" + maPTNX + "'");
            if (dr.Length == 0)
                return;
            DataRow drPTNX = dr[0];
            DataGridViewRow row = sender.Rows[rowIndex];
            string colName = sender.Columns[colIndex].Name;
            // The MA_VTU cell must hold a value, since it is read before the switch for every
            // edited column.
            string maVTU = sender.Rows[rowIndex].Cells["MA_VTU"].Value.ToString();
            // Replaces the shared _dtDM_HHOA_TK with the account defaults of this item; its first
            // row supplies the TKGIAVON and TKDTHU fallbacks below, and the field keeps this
            // item's table after the method returns.
            _dtDM_HHOA_TK = getDataIFS.GetDM_HHOA_TK(maVTU);
            // Each amount column has its own pair of TKNO and TKCO cells. An amount of zero or
            // less clears the pair; otherwise the slots CONGTHUC1 to CONGTHUC6 are scanned for one
            // whose upper-cased text equals the column name. Columns not listed leave the row
            // unchanged.
            switch (colName)
            {
                case "TIEN_VON":
                    if (
                        ConvertIFS.ToDecimal(
                            CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <=
                        0)
                    {
                        row.Cells["TKNO_TVON"].Value = "";
                        row.Cells["TKCO_TVON"].Value = "";
                    }
                    else
                    {
                        // Every slot that does not match clears the pair, and the first match
                        // copies TK_NOn and TK_COn and stops. A match in CONGTHUC3 therefore gives
                        // TK_NO3 and TK_CO3, while no match leaves both cells empty.
                        for (int i = 0; i < 6; i++)
                        {
                            if (
                                drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() ==
                                colName)
                            {
                                row.Cells["TKNO_TVON"].Value = drPTNX["TK_NO" + (i + 1)];
                                row.Cells["TKCO_TVON"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            row.Cells["TKNO_TVON"].Value = "";
                            row.Cells["TKCO_TVON"].Value = "";
                        }
                        // When _NhapXuat is 'N' and no slot set TKNO_TVON, the item's TKGIAVON
                        // fills it.
                        if ((_dtDM_HHOA_TK.Rows.Count > 0) && (row.Cells["TKNO_TVON"].Value.ToString() == "") && _NhapXuat == 'N')
                        {
                            row.Cells["TKNO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                        }
                    }
                    break;
                // GIA_VON fills the same TVON pair as TIEN_VON, so whichever of the two columns
                // was edited last decides those accounts.
                case "GIA_VON":
                    if (
                        ConvertIFS.ToDecimal(
                            CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <=
                        0)
                    {
                        row.Cells["TKNO_TVON"].Value = "";
                        row.Cells["TKCO_TVON"].Value = "";
                    }
                    else
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            if (
                                drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() ==
                                colName)
                            {
                                row.Cells["TKNO_TVON"].Value = drPTNX["TK_NO" + (i + 1)];
                                row.Cells["TKCO_TVON"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            row.Cells["TKNO_TVON"].Value = "";
                            row.Cells["TKCO_TVON"].Value = "";
                        }
                        // Only when _NhapXuat is not 'N': if both cells are empty, TKNO takes
                        // TKDTHU and TKCO takes TKGIAVON; if only TKCO is empty, it takes
                        // TKGIAVON. Accounts set from a slot are otherwise kept.
                        if (_dtDM_HHOA_TK.Rows.Count > 0)
                        {
                            if ((row.Cells["TKNO_TVON"].Value.ToString() == "") && (row.Cells["TKCO_TVON"].Value.ToString() == ""))
                            {
                                if (_NhapXuat != 'N')
                                {
                                    row.Cells["TKNO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKDTHU"];
                                    row.Cells["TKCO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                                }
                            }
                            else if ((row.Cells["TKCO_TVON"].Value.ToString() == "") && _NhapXuat != 'N')
                            {
                                row.Cells["TKCO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                            }
                        }
                    }
                    break;
                case "TIEN_BAN":
                    if (
                        ConvertIFS.ToDecimal(
                            CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <=
                        0)
                    {
                        row.Cells["TKNO_TBAN"].Value = "";
                        row.Cells["TKCO_TBAN"].Value = "";
                    }
                    else 
                        for (int i = 0; i < 6; i++)
                        {
                            if (
                                drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() ==
                                colName)
                            {
                                row.Cells["TKNO_TBAN"].Value = drPTNX["TK_NO" + (i + 1)];
                                row.Cells["TKCO_TBAN"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            row.Cells["TKNO_TBAN"].Value = "";
                            row.Cells["TKCO_TBAN"].Value = "";
                        }
                    // Runs outside the else, but after a non-positive amount TKNO_TBAN is empty,
                    // so nothing changes. When TKNO_TBAN is present and _NhapXuat is not 'N',
                    // TKCO_TBAN is replaced by the item's TKDTHU, even if a slot supplied it.
                    if ((_dtDM_HHOA_TK.Rows.Count > 0) && (row.Cells["TKNO_TBAN"].Value.ToString() != "") && _NhapXuat != 'N')
                    {
                        row.Cells["TKCO_TBAN"].Value = _dtDM_HHOA_TK.Rows[0]["TKDTHU"];
                    }
                    break;
                    
                // TIEN_GGIA, TIEN_LPHI, TIEN_CK and TIEN_THUE take accounts from the slots only,
                // with no item fallback.
                case "TIEN_GGIA":
                    if (
                        ConvertIFS.ToDecimal(
                            CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <=
                        0)
                    {
                        row.Cells["TKNO_GGIA"].Value = "";
                        row.Cells["TKCO_GGIA"].Value = "";
                    }
                    else 
                        for (int i = 0; i < 6; i++)
                        {
                            if (
                                drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() ==
                                colName)
                            {
                                row.Cells["TKNO_GGIA"].Value = drPTNX["TK_NO" + (i + 1)];
                                row.Cells["TKCO_GGIA"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            row.Cells["TKNO_GGIA"].Value = "";
                            row.Cells["TKCO_GGIA"].Value = "";
                        }
                    break;
                case "TIEN_LPHI":
                    if (
                        ConvertIFS.ToDecimal(
                            CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <=
                        0)
                    {
                        row.Cells["TKNO_LPHI"].Value = "";
                        row.Cells["TKCO_LPHI"].Value = "";
                    }
                    else 
                        for (int i = 0; i < 6; i++)
                        {
                            if (
                                drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() ==
                                colName)
                            {
                                row.Cells["TKNO_LPHI"].Value = drPTNX["TK_NO" + (i + 1)];
                                row.Cells["TKCO_LPHI"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            row.Cells["TKNO_LPHI"].Value = "";
                            row.Cells["TKCO_LPHI"].Value = "";
                        }
                    break;
                case "CPHI_KHAC":
                    if (
                        ConvertIFS.ToDecimal(
                            CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <=
                        0)
                    {
                        row.Cells["TKNO_CPHI"].Value = "";
                        row.Cells["TKCO_CPHI"].Value = "";
                    }
                    else
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            if (
                                drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() ==
                                colName)
                            {
                                row.Cells["TKNO_CPHI"].Value = drPTNX["TK_NO" + (i + 1)];
                                row.Cells["TKCO_CPHI"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            row.Cells["TKNO_CPHI"].Value = "";
                            row.Cells["TKCO_CPHI"].Value = "";
                        }
                        // Same 'N' fallback as TIEN_VON: an empty TKNO_CPHI takes TKGIAVON.
                        if ((_dtDM_HHOA_TK.Rows.Count > 0) && (row.Cells["TKNO_CPHI"].Value.ToString() == "") && _NhapXuat == 'N')
                        {
                            row.Cells["TKNO_CPHI"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                        }
                    }
                    break;
                case "TIEN_CK":
                    if (
                        ConvertIFS.ToDecimal(
                            CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <=
                        0)
                    {
                        sender.Rows[rowIndex].Cells["TKNO_CK"].Value = "";
                        sender.Rows[rowIndex].Cells["TKCO_CK"].Value = "";
                    }
                    else
                        for (int i = 0; i < 6; i++)
                        {
                            if (
                                drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() ==
                                colName)
                            {
                                sender.Rows[rowIndex].Cells["TKNO_CK"].Value = drPTNX["TK_NO" + (i + 1)];
                                sender.Rows[rowIndex].Cells["TKCO_CK"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            sender.Rows[rowIndex].Cells["TKNO_CK"].Value = "";
                            sender.Rows[rowIndex].Cells["TKCO_CK"].Value = "";
                        }
                    break;
                case "TIEN_THUE":
                    if (
                        ConvertIFS.ToDecimal(
                            CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <=
                        0)
                    {
                        sender.Rows[rowIndex].Cells["TKNO_VAT"].Value = "";
                        sender.Rows[rowIndex].Cells["TKCO_VAT"].Value = "";
                    }
                    else
                        for (int i = 0; i < 6; i++)
                        {
                            if (
                                drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() ==
                                colName)
                            {
                                sender.Rows[rowIndex].Cells["TKNO_VAT"].Value = drPTNX["TK_NO" + (i + 1)];
                                sender.Rows[rowIndex].Cells["TKCO_VAT"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            sender.Rows[rowIndex].Cells["TKNO_VAT"].Value = "";
                            sender.Rows[rowIndex].Cells["TKCO_VAT"].Value = "";
                        }
                    break;
                case "TIENTHUENK":
                    if (
                        ConvertIFS.ToDecimal(
                            CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <=
                        0)
                    {
                        row.Cells["TKNO_TNK"].Value = "";
                        row.Cells["TKCO_TNK"].Value = "";
                    }
                    else 
                        for (int i = 0; i < 6; i++)
                        {
                            if (
                                drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() ==
                                colName)
                            {
                                row.Cells["TKNO_TNK"].Value = drPTNX["TK_NO" + (i + 1)];
                                row.Cells["TKCO_TNK"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            row.Cells["TKNO_TNK"].Value = "";
                            row.Cells["TKCO_TNK"].Value = "";
                            
                        }
                    // Traced case by case, TKNO_TNK takes TKGIAVON only when the item has an
                    // account row, TKNO_TNK is empty, TKCO_TNK is not empty and _NhapXuat is 'N'.
                    if ((_dtDM_HHOA_TK.Rows.Count != 0) && !(row.Cells["TKNO_TNK"].Value.ToString() == "" && row.Cells["TKCO_TNK"].Value.ToString() == "") && (_dtDM_HHOA_TK.Rows.Count > 0) && (row.Cells["TKNO_TNK"].Value.ToString() == "" && _NhapXuat == 'N'))
                    {
                        row.Cells["TKNO_TNK"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                    }
                    break;
                case "TIEN_TTTDB":
                    if (
                        ConvertIFS.ToDecimal(
                            CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <=
                        0)
                    {
                        row.Cells["TKNO_TTTDB"].Value = "";
                        row.Cells["TKCO_TTTDB"].Value = "";
                    }
                    else
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            if (
                                drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() ==
                                colName)
                            {
                                row.Cells["TKNO_TTTDB"].Value = drPTNX["TK_NO" + (i + 1)];
                                row.Cells["TKCO_TTTDB"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            row.Cells["TKNO_TTTDB"].Value = "";
                            row.Cells["TKCO_TTTDB"].Value = "";
                        }
                        // Same 'N' fallback as TIEN_VON: an empty TKNO_TTTDB takes TKGIAVON.
                        if ((_dtDM_HHOA_TK.Rows.Count > 0) && (row.Cells["TKNO_TTTDB"].Value.ToString() == "") && _NhapXuat == 'N')
                        {
                            row.Cells["TKNO_TTTDB"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                        }
                    }
                    break;
            }

        }
        /// <summary>
        /// Recomputes TIEN_THUE for one row from the CONGTHUC formula of its MA_THUE code; when the
        /// code is not found, the tax is set to 0.
        /// </summary>
        private void TinhThue(IFS2008_DataGridView sender, int rowIndex, int colIndex)
        {
            DataGridViewRow row = sender.Rows[rowIndex];
            DataTable dtThue = getDataIFS.GetDM_THUE_By_MA_THUE(row.Cells["MA_THUE"].Value);
            if (dtThue.Rows.Count > 0)
            {
                string congThuc = dtThue.Rows[0]["CONGTHUC"].ToString();
                // UtilVTHH.TinhBieuThuc evaluates the formula with these five values keyed by
                // column name, so the formula may refer to those names; TIEN_GGIA is 0 when
                // dgrChiTiet has no such column.
                Dictionary<string, decimal> param = new Dictionary<string, decimal>();
                param.Add("TIEN_HANG", ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString())));
                param.Add("TIEN_CK", ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_CK"].Value.ToString())));
                if (dgrChiTiet.Columns.Contains("TIEN_GGIA"))
                {
                    param.Add("TIEN_GGIA", ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_GGIA"].Value.ToString())));
                }
                else
                    param.Add("TIEN_GGIA", 0);
                param.Add("TIENTHUENK", ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIENTHUENK"].Value.ToString())));
                param.Add("TIEN_TTTDB", ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_TTTDB"].Value.ToString())));
                // The result is stored through tinhtongCellReadOnly, the same formatting the first
                // stock label uses.
                row.Cells["TIEN_THUE"].Value = tinhtongCellReadOnly(UtilVTHH.TinhBieuThuc(congThuc, param));
            }
            else
                row.Cells["TIEN_THUE"].Value = 0;

        }

        //Ẩn hiện cột Định khoản
        private void AnHienCotDinhKhoan()
        {
            // Each call flips the two TVON account columns, so two calls restore the original
            // visibility.
            foreach (string s in new[] {"TKNO_TVON", "TKCO_TVON"})
            {
                dgrChiTiet.Columns[s].Visible = !dgrChiTiet.Columns[s].Visible;
            }
        }
        /// <summary>
        /// Asks DM_CTUKT whether a row exists for document code loaiCTU whose TK_LQUAN is maTK1 and
        /// whose comma-separated TK_TRUNG contains maTK2.
        /// </summary>
        private bool TaiKhoanTrung(string loaiCTU, string maTK1, string maTK2)
        {
            // Uses PostgreSQL regex matching, where each anchored alternative accepts maTK2 as the
            // whole list or as its first, middle or last item. For maTK2 131, the value 111,131
            // matches through ^.+,131$, while 1311 matches none.
            DataTable dt =
                m_getData.GetDataTableBySql(
                    string.Format(
                        "SELECT COUNT('') > 0 FROM \"DM_CTUKT\" WHERE \"TK_LQUAN\" ~'^{0}$' AND \"TK_TRUNG\" ~'^{1}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$' AND \"MA_CTU\" ~'^{2}$'",
                        EscapeSql(maTK1), EscapeSql(maTK2), EscapeSql(loaiCTU)));
            // The single result cell is read as text and parsed as a boolean; no row, or text that
            // is not a boolean, gives false.
            try
            {
                return Convert.ToBoolean(dt.Rows[0][0].ToString());
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Prepares a value for the quoted literals above: null becomes empty, and each backslash
        /// and each single quote is doubled, so A'B becomes A''B.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? "").Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Cấu hình các textbox theo dạng nhập tiền ngoại tệ theo mã ngoại tệ
        /// </summary>
        private void SetTextBoxNhapNgoaiTe()
        {
            //txtTyGiaHT

            txtTyGiaHT.TextBoxNumber._IsDecimal = true;
            // Each rate and total box accepts decimals, with the number of digits after the point
            // taken from ApterDecimal.UserConfig.
            txtTyGiaHT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.UserConfig;
            txtTyGiaTT.TextBoxNumber._IsDecimal = true;
            txtTyGiaTT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.UserConfig;
            //txtTongTienHang
            txtTongTienHang.TextBoxNumber._IsDecimal = true;
            txtTongTienHang.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.UserConfig;
            //txtTongChietKhau
            txtTongChietKhau.TextBoxNumber._IsDecimal = true;
            txtTongChietKhau.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.UserConfig;
            //txtTongThue
            txtTongThue.TextBoxNumber._IsDecimal = true;
            txtTongThue.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.UserConfig;
            //txtTongChiPhi
            txtTongChiPhi.TextBoxNumber._IsDecimal = true;
            txtTongChiPhi.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.UserConfig;
            //txtTongCong
            txtTongCong.TextBoxNumber._IsDecimal = true;
            txtTongCong.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.UserConfig;

            //txtTongThueNK
            txtTongThueNK.TextBoxNumber._IsDecimal = true;
            txtTongThueNK.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.UserConfig;
            //txtTongThueTTDB
            txtTongThueTTDB.TextBoxNumber._IsDecimal = true;
            txtTongThueTTDB.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.UserConfig;

        }

    }
}
