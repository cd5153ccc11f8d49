/*
 * Helpers for the frmXuatBan form: they lock or clear its header controls and detail grid
 * dgrChiTiet, total the grid's amount columns into the total boxes, and show an item's stock
 * quantity. They also fill debit and credit account cells for an edited amount column, compute
 * TIEN_THUE per row, flip account-column visibility and run a duplicate-account lookup against
 * DM_CTUKT. Totals flow one way: grid cells are summed into the total boxes by TinhTong(), and
 * TinhTongCong then reads those boxes back, so the boxes must be filled first. DinhKhoanTuDong
 * reloads the shared field _dtDM_HHOA_TK on each call, and _NhapXuat decides which item-level
 * account defaults it applies.
 */
#region

using System;
using System.Collections; // for Hashtable
using System.Collections.Generic; // for Dictionary
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
    
using IFS;
using IFS.Data;
using IFS2008_Controls;
using CrystalDecisions.CrystalReports.Engine;
using IFS.Util;


#endregion

namespace VTHH
{
    public partial class frmXuatBan : frmCNCT_VTHH_Parent
    {

        #region FUNCTION

        /// <summary>
        /// Locks the form when b is true and unlocks it when false. Text boxes switch through
        /// ReadOnly, while combos, checkboxes and buttons switch through Enabled = !b.
        /// </summary>
        void ControlReadOnly(bool b)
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
            // The three currency controls need chkNgoaiTe to be both checked and enabled. With b
            // true they are therefore disabled whatever the checkbox shows, and with b false they
            // follow its check state.
            cbbMaNTE.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            txtTyGiaHT.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            txtTyGiaTT.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            chkTTHoaDon.Enabled = !b;
            chkSUAGIAVON.Enabled = !b;

            // ReadOnlyColumns receives true for the six listed columns on every call, whether b is
            // true or false. The column-count guard skips that call while the grid has no columns
            // yet.
            dgrChiTiet.ReadOnly = b;
            if (dgrChiTiet.Columns.Count > 0)
                ReadOnlyColumns(dgrChiTiet, true, "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", "TIEN_THUE", "GIA_VON");
        }

        /// <summary>
        /// Clears the detail rows and every header field listed below. Numeric boxes are cleared
        /// through their inner TextBoxNumber.Text rather than a Value.
        /// </summary>
        void ResetControl1()
        {
            // Rows are cleared on the bound table, not on the grid, so the DataSource must be a
            // DataTable whenever the grid holds rows; otherwise the `as` cast yields null here.
            if (dgrChiTiet.Rows.Count > 0)
                (dgrChiTiet.DataSource as DataTable).Rows.Clear();

            cbbKho.Text = "";
            txtNgayNhapXuat.Text = "";
            txtSoPhieuXuat.Text = "";
            txtNgayHT.Text = "";
            txtSoCTGS.Text = "";
            txtNgayCTGS.Text = "";
            txtDienGiai.Text = "";
            cbbDTPhapNhan.Text = "";
            cbbMaNTE.Text = "";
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
        /// Copies one value from the hashtable into the row under the same key. Hashtable returns
        /// null for a missing key instead of throwing.
        /// </summary>
        private void AddValueToDataRow(DataRow dr, Hashtable htb, string key)
        {
            dr[key] = htb[key];
        }

        /// <summary>
        /// Sums one column over every row of dgr, including the new-row placeholder if the grid
        /// shows one. Any cell whose value is null, fails to convert, or whose column name is
        /// unknown adds 0 instead of stopping the sum. For example, cells converting to 1000, an
        /// empty cell and 250 give 1250; a wrong colName gives 0.
        /// </summary>
        decimal TinhTong(DataGridView dgr, string colName)
        {
            decimal value = 0;
            decimal sum = 0;
            foreach (DataGridViewRow dgrRows in dgr.Rows)
            {
                try
                {
                    value = ConvertIFS.ToDecimal(dgrRows.Cells[colName].Value.ToString().removeSepaNumber());
                }
                catch
                {
                    value = 0;
                }
                sum += value;
            }
            return sum;
        }

        /// <summary>
        /// Builds the grand total from the six total boxes: goods + tax + other costs + the two
        /// import-related boxes − discount. The two import boxes count only while chkXuatNhapKhau
        /// is checked. For example, 1000, 100 and 50 with discount 20 give 1130 unchecked, and 1170
        /// when checked with 30 and 10. The boxes are read as they stand, so they must already hold
        /// current sums.
        /// </summary>
        decimal TinhTongCong()
        {
            decimal dTTTDB = 0;
            decimal dTTNK = 0;
            decimal dChietKhau = 0;
            decimal dTongTienHang = 0;
            decimal dTongThue = 0;
            decimal dTongChiPhi = 0;

            if (chkXuatNhapKhau.Checked)
            {
                dTTNK = ConvertIFS.ToDecimal(txtTongThueNK.TextBoxNumber.Value);
                dTTTDB = ConvertIFS.ToDecimal(txtTongThueTTDB.TextBoxNumber.Value);
            }
            dChietKhau = ConvertIFS.ToDecimal(txtTongChietKhau.TextBoxNumber.Value);
            dTongTienHang = ConvertIFS.ToDecimal(txtTongTienHang.TextBoxNumber.Value);
            dTongThue = ConvertIFS.ToDecimal(txtTongThue.TextBoxNumber.Value);
            dTongChiPhi = ConvertIFS.ToDecimal(txtTongChiPhi.TextBoxNumber.Value);

            return dTongTienHang + dTongThue + dTongChiPhi + dTTNK + dTTTDB - dChietKhau;
        }

        void TinhTong()
        {
            // The six results come back in the same order as the column names passed, and the
            // assignments below rely on that order: index 0 is TIEN_HANG and index 5 is
            // TIEN_TTTDB.
            decimal[] decTinhTong = UtilVTHH.TinhTong(dgrChiTiet, "TIEN_HANG",
                                                       "TIEN_THUE",
                                                       "CPHI_KHAC",
                                                       "TIEN_CK",
                                                       "TIENTHUENK",
                                                       "TIEN_TTTDB");
            txtTongTienHang.TextBoxNumber.Value = decTinhTong[0];
            txtTongThue.TextBoxNumber.Value = decTinhTong[1];
            txtTongChiPhi.TextBoxNumber.Value = decTinhTong[2];
            txtTongChietKhau.TextBoxNumber.Value = decTinhTong[3];
            // The import boxes are filled even when chkXuatNhapKhau is unchecked; only
            // TinhTongCong leaves them out of the grand total.
            txtTongThueNK.TextBoxNumber.Value = decTinhTong[4];
            txtTongThueTTDB.TextBoxNumber.Value = decTinhTong[5];
            // Must come after the six assignments above, because TinhTongCong reads these boxes
            // rather than the grid.
            txtTongCong.TextBoxNumber.Value = TinhTongCong();
        }

        /// <summary>
        /// Writes the item code and its stock quantity into one label. The quantity is fetched only
        /// when cbbKho has non-blank text and reports IsValidate; otherwise 0 is shown. nam is
        /// converted with ConvertIFS.ToInt32 before the lookup.
        /// </summary>
        void HienSoLuongTon(Label lblSLTon, object maVTU, object maKho, string nam)
        {
            decimal iTonKho = 0;
            if (cbbKho.Text.Trim().Length > 0 && cbbKho.IsValidate)
                iTonKho = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, ConvertIFS.ToInt32(nam));
            lblSLTon.Text = "Mã hàng: " + maVTU.ToString() + " tồn số lượng: " + tinhtongCellReadOnly(iTonKho);
        }

        /// <summary>
        /// Shows the code, name, quantity and unit in separate labels. lblTenVTU and
        /// lblDonViTinhGoc are always the form's own labels, whatever labels are passed in.
        /// </summary>
        void HienSoLuongTon(Label lblMa, Label lblSLTon, object maVTU, string tenVTU, string maDVT, object maKho, string nam)
        {
            decimal iTonKho = 0;
            if (cbbKho.Text.Trim().Length > 0 && cbbKho.IsValidate)
                iTonKho = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, ConvertIFS.ToInt32(nam));
            lblMa.Text = maVTU.ToString();
            lblTenVTU.Text = tenVTU;
            // A throwaway IFS2008_TextBoxNumber set to SoNguyen formats the quantity, so the label
            // shows the same text that kind of box would show.
            IFS2008_TextBoxNumber txtSoLuongTon = new IFS2008_TextBoxNumber();
            txtSoLuongTon.TypeTextBoxNumBer = TypeTextBox.SoNguyen;
            txtSoLuongTon.Value = iTonKho;
            lblSLTon.Text = txtSoLuongTon.Text;

            // Places the unit label 1 pixel right of the quantity label on the same row. For
            // example, left 100 and width 40 give X = 141. The width used is whatever lblSLTon has
            // after its text is set.
            lblDonViTinhGoc.Location = new Point(lblSLTon.Location.X + lblSLTon.Width + 1, lblSLTon.Location.Y);
            lblDonViTinhGoc.Text = "(" + maDVT + ")";
        }

        /// <summary>
        /// Fills the debit/credit cell pair linked to the edited amount column of one row. The
        /// first cbbPTNX row with a matching MA_PTNX supplies up to six slots of CONGTHUCn, TK_NOn
        /// and TK_COn, and the first slot whose CONGTHUC, upper-cased, equals the column name wins.
        /// Some cases then fill blanks from the first row of _dtDM_HHOA_TK, depending on _NhapXuat.
        /// </summary>
        void DinhKhoanTuDong(IFS2008_DataGridView sender, int rowIndex, int colIndex, object maPTNX)
        {
            // The filter is built by string concatenation. If no row matches, the method returns
            // before touching any cell or _dtDM_HHOA_TK.
            DataRow[] drPTNX = cbbPTNX.dataTable.Select("MA_PTNX = '" + maPTNX.ToString() + "'");
            if (drPTNX.Length == 0) return;
            DataRow drDinhKhoan = drPTNX[0];

            DataGridViewRow dgrRow = sender.Rows[rowIndex];
            String colName = sender.Columns[colIndex].Name;
            string maVTU = sender.Rows[rowIndex].Cells["MA_VTU"].Value.ToString();
            // Reloaded on every call for the row's MA_VTU, even when the edited column matches no
            // case below and nothing else changes.
            _dtDM_HHOA_TK = getDataIFS.GetDM_HHOA_TK(maVTU);
            switch (colName)
            {
                case "TIEN_VON":
                    // A value of zero or below blanks this column's account pair and ends the
                    // method, so no defaults are applied.
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[colName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrRow.Cells["TKNO_TVON"].Value = "";
                        dgrRow.Cells["TKCO_TVON"].Value = "";
                        return;
                    }
                    // Each non-matching slot blanks the pair, so the pair ends empty if none of
                    // the six slots match. For example, CONGTHUC3 = "tien_von" matches at i = 2
                    // and copies TK_NO3 and TK_CO3; the break keeps slots 4 to 6 from blanking
                    // them again.
                    for (int i = 0; i < 6; i++)
                    {
                        if (drDinhKhoan["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_TVON"].Value = drDinhKhoan["TK_NO" + (i + 1)];
                            dgrRow.Cells["TKCO_TVON"].Value = drDinhKhoan["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            dgrRow.Cells["TKNO_TVON"].Value = "";
                            dgrRow.Cells["TKCO_TVON"].Value = "";
                        }
                    }
                    // Only when _NhapXuat is 'N' and no slot supplied a debit does TKGIAVON fill
                    // the debit; the credit cell is left as the loop set it.
                    if (_dtDM_HHOA_TK.Rows.Count > 0)
                    {
                        if (dgrRow.Cells["TKNO_TVON"].Value.ToString().Length == 0)
                        {
                            if (_NhapXuat == 'N')
                            {
                                dgrRow.Cells["TKNO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                            }
                        }
                    }
                    break;
                // GIA_VON writes the same TKNO_TVON/TKCO_TVON pair as TIEN_VON, so the account
                // pair reflects whichever of the two columns was edited last.
                case "GIA_VON":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[colName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrRow.Cells["TKNO_TVON"].Value = "";
                        dgrRow.Cells["TKCO_TVON"].Value = "";
                        return;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (drDinhKhoan["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_TVON"].Value = drDinhKhoan["TK_NO" + (i + 1)];
                            dgrRow.Cells["TKCO_TVON"].Value = drDinhKhoan["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            dgrRow.Cells["TKNO_TVON"].Value = "";
                            dgrRow.Cells["TKCO_TVON"].Value = "";
                        }
                    }
                    if (_dtDM_HHOA_TK.Rows.Count > 0)
                    {
                        // These defaults apply only when _NhapXuat is not 'N'. If both cells are
                        // blank, the debit gets TKDTHU and the credit gets TKGIAVON; if only the
                        // credit is blank, the credit gets TKGIAVON.
                        if (dgrRow.Cells["TKNO_TVON"].Value.ToString().Length == 0 &&
                            dgrRow.Cells["TKCO_TVON"].Value.ToString().Length == 0)
                        {
                            if (_NhapXuat != 'N')
                            {
                                dgrRow.Cells["TKNO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKDTHU"];
                                dgrRow.Cells["TKCO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                            }
                        }
                        else if (dgrRow.Cells["TKCO_TVON"].Value.ToString().Length == 0)
                        {
                            if (_NhapXuat != 'N')
                            {
                                dgrRow.Cells["TKCO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                            }
                        }
                    }
                    break;
                case "TIEN_BAN":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[colName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                       dgrRow.Cells["TKNO_TBAN"].Value = "";
                       dgrRow.Cells["TKCO_TBAN"].Value = "";
                        return;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (drDinhKhoan["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_TBAN"].Value = drDinhKhoan["TK_NO" + (i + 1)];
                            dgrRow.Cells["TKCO_TBAN"].Value = drDinhKhoan["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            dgrRow.Cells["TKNO_TBAN"].Value = "";
                            dgrRow.Cells["TKCO_TBAN"].Value = "";
                        }
                    }
                    if (_dtDM_HHOA_TK.Rows.Count > 0)
                    {
                        // When a slot supplied a debit and _NhapXuat is not 'N', the credit is
                        // replaced by TKDTHU even if the slot also gave a credit. A blank debit
                        // leaves the pair unchanged.
                        if (dgrRow.Cells["TKNO_TBAN"].Value.ToString().Length != 0 && _NhapXuat != 'N')
                        {
                            dgrRow.Cells["TKCO_TBAN"].Value = _dtDM_HHOA_TK.Rows[0]["TKDTHU"];
                        }
                    }
                    break;
                // TIEN_GGIA, TIEN_LPHI, TIEN_CK and TIEN_THUE take their accounts only from the
                // CONGTHUC slots and have no item-level default.
                case "TIEN_GGIA":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[colName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrRow.Cells["TKNO_GGIA"].Value = "";
                        dgrRow.Cells["TKCO_GGIA"].Value = "";
                        return;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (drDinhKhoan["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_GGIA"].Value = drDinhKhoan["TK_NO" + (i + 1)];
                            dgrRow.Cells["TKCO_GGIA"].Value = drDinhKhoan["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            dgrRow.Cells["TKNO_GGIA"].Value = "";
                            dgrRow.Cells["TKCO_GGIA"].Value = "";
                        }
                    }
                    break;
                case "TIEN_LPHI":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[colName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrRow.Cells["TKNO_LPHI"].Value = "";
                        dgrRow.Cells["TKCO_LPHI"].Value = "";
                        return;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (drDinhKhoan["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_LPHI"].Value = drDinhKhoan["TK_NO" + (i + 1)];
                            dgrRow.Cells["TKCO_LPHI"].Value = drDinhKhoan["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            dgrRow.Cells["TKNO_LPHI"].Value = "";
                            dgrRow.Cells["TKCO_LPHI"].Value = "";
                        }
                    }
                    break;
                case "CPHI_KHAC":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[colName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrRow.Cells["TKNO_CPHI"].Value = "";
                        dgrRow.Cells["TKCO_CPHI"].Value = "";
                        return;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (drDinhKhoan["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_CPHI"].Value = drDinhKhoan["TK_NO" + (i + 1)];
                            dgrRow.Cells["TKCO_CPHI"].Value = drDinhKhoan["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            dgrRow.Cells["TKNO_CPHI"].Value = "";
                            dgrRow.Cells["TKCO_CPHI"].Value = "";
                        }
                    }
                    // With _NhapXuat 'N' and no debit from the slots, the debit falls back to
                    // TKGIAVON.
                    if (_dtDM_HHOA_TK.Rows.Count > 0)
                    {
                        if (dgrRow.Cells["TKNO_CPHI"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                        {
                            dgrRow.Cells["TKNO_CPHI"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                        }
                    }
                    break;
                case "TIEN_CK":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[colName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrRow.Cells["TKNO_CK"].Value = "";
                        dgrRow.Cells["TKCO_CK"].Value = "";
                        return;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (drDinhKhoan["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_CK"].Value = drDinhKhoan["TK_NO" + (i + 1)];
                            dgrRow.Cells["TKCO_CK"].Value = drDinhKhoan["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            dgrRow.Cells["TKNO_CK"].Value = "";
                            dgrRow.Cells["TKCO_CK"].Value = "";
                        }
                    }
                    break;
                case "TIEN_THUE":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[colName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrRow.Cells["TKNO_VAT"].Value = "";
                        dgrRow.Cells["TKCO_VAT"].Value = "";
                        return;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (drDinhKhoan["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_VAT"].Value = drDinhKhoan["TK_NO" + (i + 1)];
                            dgrRow.Cells["TKCO_VAT"].Value = drDinhKhoan["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            dgrRow.Cells["TKNO_VAT"].Value = "";
                            dgrRow.Cells["TKCO_VAT"].Value = "";
                        }
                    }
                    break;
                case "TIENTHUENK":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[colName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrRow.Cells["TKNO_TNK"].Value = "";
                        dgrRow.Cells["TKCO_TNK"].Value = "";
                        return;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (drDinhKhoan["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_TNK"].Value = drDinhKhoan["TK_NO" + (i + 1)];
                            dgrRow.Cells["TKCO_TNK"].Value = drDinhKhoan["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            dgrRow.Cells["TKNO_TNK"].Value = "";
                            dgrRow.Cells["TKCO_TNK"].Value = "";
                        }
                    }
                    if (_dtDM_HHOA_TK.Rows.Count > 0)
                    {
                        // If the slots gave neither account, both stay blank. Only when a credit
                        // was found without a debit, and _NhapXuat is 'N', does the debit take
                        // TKGIAVON.
                        if (dgrRow.Cells["TKNO_TNK"].Value.ToString().Length == 0
                            && dgrRow.Cells["TKCO_TNK"].Value.ToString().Length == 0)
                        { }
                        else if (dgrRow.Cells["TKNO_TNK"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                        {
                            dgrRow.Cells["TKNO_TNK"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                        }
                    }
                    break;
                case "TIEN_TTTDB":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[colName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrRow.Cells["TKNO_TTTDB"].Value = "";
                        dgrRow.Cells["TKCO_TTTDB"].Value = "";
                        return;
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        if (drDinhKhoan["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_TTTDB"].Value = drDinhKhoan["TK_NO" + (i + 1)];
                            dgrRow.Cells["TKCO_TTTDB"].Value = drDinhKhoan["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            dgrRow.Cells["TKNO_TTTDB"].Value = "";
                            dgrRow.Cells["TKCO_TTTDB"].Value = "";
                        }
                    }
                    // Same rule as TIEN_VON: with _NhapXuat 'N' a blank debit takes TKGIAVON and
                    // the credit is left alone.
                    if (_dtDM_HHOA_TK.Rows.Count > 0)
                    {
                        if (dgrRow.Cells["TKNO_TTTDB"].Value.ToString().Length == 0)
                        {
                            if (_NhapXuat == 'N')
                            {
                                dgrRow.Cells["TKNO_TTTDB"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Recomputes TIEN_THUE and DSOCHUAVAT for one row from the row fetched for its MA_THUE.
        /// That row's CONGTHUC string goes to UtilVTHH.TinhBieuThuc with a dictionary of five
        /// amounts read from the row. With no matching MA_THUE, both cells are set to 0.
        /// </summary>
        void TinhThue(IFS2008_DataGridView sender, int rowIndex, int colIndex)
        {
            DataGridViewRow dgrRow = sender.Rows[rowIndex];
            var drThue = getDataIFS.GetDM_THUE_By_MA_THUE(dgrRow.Cells["MA_THUE"].Value);
            if (drThue.Rows.Count > 0)
            {
                decimal dResult = 0, numTienHang;
                numTienHang = ConvertIFS.ToDecimal((dgrRow.Cells["TIEN_HANG"].Value.ToString().removeSepaNumber()));
                string sCongThuc = drThue.Rows[0]["CONGTHUC"].ToString();
                var table = new Dictionary<string, decimal>();
                table.Add("TIEN_HANG", numTienHang);
                table.Add("TIEN_CK", ConvertIFS.ToDecimal(dgrRow.Cells["TIEN_CK"].Value.ToString().removeSepaNumber()));
                // TIEN_GGIA is read only if dgrChiTiet has that column; otherwise 0 is passed
                // under that key so the dictionary always holds the same five entries.
                table.Add("TIEN_GGIA", dgrChiTiet.Columns.Contains("TIEN_GGIA")? ConvertIFS.ToDecimal(dgrRow.Cells["TIEN_GGIA"].Value.ToString().removeSepaNumber()): 0);
                table.Add("TIENTHUENK", ConvertIFS.ToDecimal(dgrRow.Cells["TIENTHUENK"].Value.ToString().removeSepaNumber()));
                table.Add("TIEN_TTTDB", ConvertIFS.ToDecimal(dgrRow.Cells["TIEN_TTTDB"].Value.ToString().removeSepaNumber()));

                dResult = UtilVTHH.TinhBieuThuc(sCongThuc, table);

                // TIEN_THUE receives the tinhtongCellReadOnly form of the result, while DSOCHUAVAT
                // below receives a raw decimal.
                dgrRow.Cells["TIEN_THUE"].Value = tinhtongCellReadOnly(dResult);

                // When VAT_TTIEP converts to true, the result is subtracted from TIEN_HANG;
                // otherwise TIEN_HANG is copied unchanged. For example, 1,100,000 with a result of
                // 100,000 gives 1,000,000 when true and 1,100,000 when false.
                if (ConvertIFS.ToBoolean(drThue.Rows[0]["VAT_TTIEP"].ToString()))
                    dgrRow.Cells["DSOCHUAVAT"].Value = numTienHang - dResult;
                else
                    dgrRow.Cells["DSOCHUAVAT"].Value = numTienHang;
            }
            else
            {
                dgrRow.Cells["TIEN_THUE"].Value = 0;
                dgrRow.Cells["DSOCHUAVAT"].Value = 0;
            }
        }

        /// <summary>
        /// Flips the visibility of the twelve listed columns, so two calls restore them. The four
        /// import-related account columns flip only while chkXuatNhapKhau is checked and are forced
        /// hidden when it is not. If the checkbox changes between calls, those four can end up out
        /// of step with the twelve.
        /// </summary>
        void AnHienCotDinhKhoan()
        {
            var lstColAnHien = new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", 
                                               "TKNO_VAT", "TKCO_VAT", "TKNO_CK", "TKCO_CK", "TKNO_LPHI", 
                                               "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            foreach (string s in lstColAnHien)
            {
                dgrChiTiet.Columns[s].Visible = !dgrChiTiet.Columns[s].Visible;
            }

            if (chkXuatNhapKhau.Checked)
            {
                dgrChiTiet.Columns["TKNO_TNK"].Visible = !dgrChiTiet.Columns["TKNO_TNK"].Visible;
                dgrChiTiet.Columns["TKCO_TNK"].Visible = !dgrChiTiet.Columns["TKCO_TNK"].Visible;
                dgrChiTiet.Columns["TKNO_TTTDB"].Visible = !dgrChiTiet.Columns["TKNO_TTTDB"].Visible;
                dgrChiTiet.Columns["TKCO_TTTDB"].Visible = !dgrChiTiet.Columns["TKCO_TTTDB"].Visible;
            }
            else
            {
                dgrChiTiet.Columns["TKNO_TNK"].Visible = false;
                dgrChiTiet.Columns["TKCO_TNK"].Visible = false;
                dgrChiTiet.Columns["TKNO_TTTDB"].Visible = false;
                dgrChiTiet.Columns["TKCO_TTTDB"].Visible = false;
            }
        }

        /// <summary>
        /// Doubles each single quote so the text can sit inside a quoted SQL literal; for example,
        /// a'b becomes a''b. Null yields an empty string.
        /// </summary>
        static string SqlLiteral(string s)
        {
            return s == null ? "" : s.Replace("'", "''");
        }

        /// <summary>
        /// Returns whether any DM_CTUKT row has TK_LQUAN equal to maTK1, MA_CTU equal to loaiCTU,
        /// and maTK2 as one whole item of the comma-separated TK_TRUNG. The four alternatives cover
        /// maTK2 alone, first, in the middle or last. For example, "111,112,113" matches 112
        /// through ^.+,112,.+$, while "1120" does not match 112. The codes are inserted into the ~
        /// patterns as they are, so any regex characters in them act as pattern syntax.
        /// </summary>
        bool TaiKhoanTrung(string loaiCTU, string maTK1, string maTK2)
        {
            DataTable dt = m_getData.GetDataTableBySql(string.Format(
                @"SELECT COUNT('') > 0 FROM ""DM_CTUKT"" WHERE ""TK_LQUAN"" ~'^{0}$' AND ""TK_TRUNG"" ~'^{1}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$' AND ""MA_CTU"" ~'^{2}$'"
                    , SqlLiteral(maTK1), SqlLiteral(maTK2), SqlLiteral(loaiCTU)));
            // Only reading the single boolean cell is guarded, so a missing row or an unparsable
            // value returns false. An error thrown by GetDataTableBySql itself is not caught here.
            try
            {
                return Convert.ToBoolean(dt.Rows[0][0].ToString());
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
