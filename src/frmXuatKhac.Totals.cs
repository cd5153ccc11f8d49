/*
 * Helpers for a stock voucher form that has header fields, a detail grid (dgrChiTiet) and total
 * boxes. They switch editing on and off, clear the form, sum grid columns into the total boxes,
 * and show an item's stock quantity for the chosen warehouse. They also fill each row's debit and
 * credit account cells, work out a row's tax from a stored formula, toggle the visibility of the
 * account columns, and check a table for an account pair flagged as a duplicate. TinhTong() must
 * fill the total boxes before TinhTongCong reads them back. DinhKhoanTuDong reloads the shared
 * field _dtDM_HHOA_TK on every call, and its fallback choices depend on whether _NhapXuat is 'N'.
 */
using IFS;
using IFS.DataAccess;
using IFS.Util;
using IFS2008_Controls;
using Npgsql;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace VTHH
{
    public partial class frmXuatKhac : frmCNCT_VTHH_Parent
    {
        #region <FUNCTION NHIỀU FORM>
        /// <summary>
        /// Passing true locks the header controls and the grid, and false unlocks them; every line
        /// sets the same state except the foreign-currency inputs.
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
            chkSUAGIAVON.Enabled = !b;
            cbbMaNTE.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            txtTyGiaHT.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            txtTyGiaTT.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            chkTTHoaDon.Enabled = !b;
            dgrChiTiet.ReadOnly = b;
            // The computed amount columns are passed true whatever b is, so they stay read-only
            // even when the grid is editable. The column check keeps this from running before the
            // grid has columns.
            if (dgrChiTiet.Columns.Count > 0)
                ReadOnlyColumns(dgrChiTiet, true, "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", "TIEN_THUE", "GIA_VON");
        }

        /// <summary>
        /// Returns every header field, total box, checkbox and stock label to empty or unchecked so
        /// a new voucher can be entered.
        /// </summary>
        void ResetControl1()
        {
            // The rows are removed through the bound DataTable, so the grid empties through its
            // binding; the row-count check skips this when the grid is already empty.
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
            // The total boxes are cleared through their inner TextBoxNumber, the same part that
            // TinhTong() writes to.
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
        /// Copies the Hashtable entry into the row under the same key, so the row's column name and
        /// the table key have to match.
        /// </summary>
        void AddValueToDataRow(DataRow dr, Hashtable htb, string key)
        {
            dr[key] = htb[key];
        }

        /// <summary>
        /// Adds up one column over all grid rows. Each cell's text goes through
        /// CUtil.removeSepaNumber before it is converted. Any failure, such as a null cell value, a
        /// missing column or text that will not convert, counts as 0 instead of stopping the sum.
        /// For example, cells 1000, null and 250 give 1000 + 0 + 250 = 1250.
        /// </summary>
        Decimal TinhTong(DataGridView dgr, string colName)
        {
            Decimal value, total = 0;
            foreach (DataGridViewRow r in dgr.Rows)
            {
                try
                {
                    value = ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(r.Cells[colName].Value.ToString()));
                }
                catch
                {
                    value = 0;
                }
                total = total + value;
            }
            return total;
        }

        /// <summary>
        /// Builds the grand total from the values already in the total boxes, not from the grid, so
        /// the boxes must be up to date first. Import tax and special consumption tax are added
        /// only when chkXuatNhapKhau is checked. For example, with goods 1000, VAT 100, costs 50,
        /// discount 30 and the box unchecked, a 20 import tax is ignored: 1000 + 100 + 50 + 0 + 0 -
        /// 30 = 1120.
        /// </summary>
        Decimal TinhTongCong()
        {
            decimal thue = 0, chiPhi = 0;
            decimal thueNK = 0, TTTDB = 0;
            if (chkXuatNhapKhau.Checked)
            {
                thueNK  = ConvertIFS.ToDecimal(txtTongThueNK.TextBoxNumber.Value);
                TTTDB   = ConvertIFS.ToDecimal(txtTongThueTTDB.TextBoxNumber.Value);
            }
            decimal ChietKhau = ConvertIFS.ToDecimal(txtTongChietKhau.TextBoxNumber.Value);
            decimal TienHang = ConvertIFS.ToDecimal(txtTongTienHang.TextBoxNumber.Value);
            thue = ConvertIFS.ToDecimal(txtTongThue.TextBoxNumber.Value);
            chiPhi = ConvertIFS.ToDecimal(txtTongChiPhi.TextBoxNumber.Value);
            return TienHang + thue + chiPhi + thueNK + TTTDB - ChietKhau;
        }

        /// <summary>
        /// UtilVTHH.TinhTong returns one sum per column name, in the order the names are passed, so
        /// index 0 is TIEN_HANG and index 5 is TIEN_TTTDB.
        /// </summary>
        void TinhTong()
        {
            decimal[] total = UtilVTHH.TinhTong(dgrChiTiet, "TIEN_HANG", "TIEN_THUE", "CPHI_KHAC", "TIEN_CK", "TIENTHUENK","TIEN_TTTDB");
            txtTongTienHang.TextBoxNumber.Value = total[0];
            txtTongThue.TextBoxNumber.Value = total[1];
            txtTongChiPhi.TextBoxNumber.Value = total[2];
            txtTongChietKhau.TextBoxNumber.Value = total[3];
            txtTongThueNK.TextBoxNumber.Value = total[4];
            txtTongThueTTDB.TextBoxNumber.Value = total[5];
            // This runs last because TinhTongCong reads the six boxes filled just above.
            txtTongCong.TextBoxNumber.Value = TinhTongCong();
        }

        /// <summary>
        /// Stock is read only when the warehouse combo has text and passes its IsValidate check;
        /// otherwise 0 is shown. The year string is converted to Int32 for the lookup.
        /// </summary>
        void HienSoLuongTon(Label lblSLTon, object maVTU, object maKho, string nam)
        {
            decimal soLuongTon = 0;
            if (cbbKho.Text.Trim().Length > 0 && cbbKho.IsValidate)
                soLuongTon = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, ConvertIFS.ToInt32(nam));
            lblSLTon.Text = "Mã hàng: " + maVTU.ToString() + " tồn số lượng: " + tinhtongCellReadOnly(soLuongTon);
        }

        /// <summary>
        /// Fills the item code, name, stock quantity and unit labels. It uses the same warehouse
        /// check as the shorter overload, so the quantity is 0 when no valid warehouse is selected.
        /// </summary>
        void HienSoLuongTon(Label lblMa, Label lblSLTon, object maVTU, string tenVTU, string maDVT, object maKho, string nam)
        {
            decimal soLuongTon = 0;
            if (cbbKho.Text.Trim().Length > 0 && cbbKho.IsValidate)
                soLuongTon = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, ConvertIFS.ToInt32(nam));
            lblMa.Text = maVTU.ToString();
            lblTenVTU.Text = tenVTU;
            // A throwaway number box of type Number formats the quantity, so the label uses the
            // same number format as the form's number inputs.
            IFS2008_TextBoxNumber txt = new IFS2008_TextBoxNumber();
            txt.TypeTextBoxNumBer = TypeTextBox.Number;
            txt.Value = soLuongTon;
            lblSLTon.Text = txt.Text;
            // The unit label goes 1 pixel to the right of the quantity label, after that label's
            // text is set, so it follows whatever width the label has at that moment.
            lblDonViTinhGoc.Location = new Point(lblSLTon.Location.X + lblSLTon.Width + 1, lblSLTon.Location.Y);
            lblDonViTinhGoc.Text = "(" + maDVT + ")";
        }

        /// <summary>
        /// Fills the debit/credit account pair that belongs to the edited amount column. If the
        /// PTNX code has no row in the combo's table, nothing changes. Otherwise the item's account
        /// row is loaded into _dtDM_HHOA_TK, which is shared and overwritten on each call. A zero
        /// or negative amount clears the pair. A positive amount takes accounts from the first of
        /// the six CONGTHUC slots that names the column. Some cases then fall back to the item's
        /// own accounts, depending on _NhapXuat.
        /// </summary>
        void DinhKhoanTuDong(IFS2008_DataGridView sender, int rowIndex, int colIndex, object maPTNX)
        {
            DataRow[] drs = cbbPTNX.dataTable.Select("MA_PTNX = '" + maPTNX.ToString() + "'");
            if (drs.Length == 0)
                return;
            DataRow dr = drs[0];
            DataGridViewRow r = sender.Rows[rowIndex];
            string colName = sender.Columns[colIndex].Name;
            // The item code read here selects which item's default accounts (TKGIAVON, TKDTHU) the
            // fallbacks below can use.
            string MA_VTU = sender.Rows[rowIndex].Cells["MA_VTU"].Value.ToString();
            _dtDM_HHOA_TK = getDataIFS.GetDM_HHOA_TK(MA_VTU);
            // Only the listed amount columns are handled; an edit to any other column just reloads
            // the item accounts.
            switch (colName)
            {
                case "TIEN_VON":
                    // The cell text loses its separators and is converted to decimal. Zero or less
                    // clears both account cells and leaves the switch.
                    if ((IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString()))) <= 0)
                    {
                        r.Cells["TKNO_TVON"].Value = "";
                        r.Cells["TKCO_TVON"].Value = "";
                        break;
                    }
                    // Each slot that does not match clears the pair before the next slot is tried,
                    // so the pair ends empty when no slot matches. For example, CONGTHUC1
                    // "TIEN_BAN" clears the pair, then CONGTHUC2 "tien_von" upper-cases to
                    // "TIEN_VON", matches, and TK_NO2/TK_CO2 are copied.
                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            r.Cells["TKNO_TVON"].Value = dr["TK_NO" + (i + 1)];
                            r.Cells["TKCO_TVON"].Value = dr["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            r.Cells["TKNO_TVON"].Value = "";
                            r.Cells["TKCO_TVON"].Value = "";
                        }
                    }
                    // For 'N', when item accounts exist and no debit came from PTNX, the debit
                    // defaults to the item's TKGIAVON and the credit is left as found.
                    if (_dtDM_HHOA_TK.Rows.Count > 0 && r.Cells["TKNO_TVON"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                        r.Cells["TKNO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                    break;
                case "GIA_VON":
                    if ((IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString()))) <= 0)
                    {
                        r.Cells["TKNO_TVON"].Value = "";
                        r.Cells["TKCO_TVON"].Value = "";
                        break;
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            r.Cells["TKNO_TVON"].Value = dr["TK_NO" + (i + 1)];
                            r.Cells["TKCO_TVON"].Value = dr["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            r.Cells["TKNO_TVON"].Value = "";
                            r.Cells["TKCO_TVON"].Value = "";
                        }
                    }
                    // With both cells empty, 'N' leaves them empty while other modes take debit
                    // TKDTHU and credit TKGIAVON. With a credit already set, nothing changes. With
                    // only a debit, non-'N' modes fill the credit with TKGIAVON.
                    if (_dtDM_HHOA_TK.Rows.Count > 0)
                    {
                        if (r.Cells["TKNO_TVON"].Value.ToString().Length == 0 && r.Cells["TKCO_TVON"].Value.ToString().Length == 0)
                        {
                            if (_NhapXuat == 'N')
                                break;
                            r.Cells["TKNO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKDTHU"];
                            r.Cells["TKCO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                        }
                        else if (r.Cells["TKCO_TVON"].Value.ToString().Length != 0)
                        {

                        }
                        else
                        {
                            if (_NhapXuat == 'N') break;
                            r.Cells["TKCO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                        }
                    }
                    break;

                case "TIEN_BAN":
                    if ((IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString()))) <= 0)
                    {
                        r.Cells["TKNO_TBAN"].Value = "";
                        r.Cells["TKCO_TBAN"].Value = "";
                        break;
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            r.Cells["TKNO_TBAN"].Value = dr["TK_NO" + (i + 1)];
                            r.Cells["TKCO_TBAN"].Value = dr["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            r.Cells["TKNO_TBAN"].Value = "";
                            r.Cells["TKCO_TBAN"].Value = "";
                        }
                    }
                    // TIEN_BAN is changed no further when the item has no account row or PTNX gave
                    // no debit.
                    if (_dtDM_HHOA_TK.Rows.Count == 0)
                        break;
                    if (r.Cells["TKNO_TBAN"].Value.ToString().Length == 0)
                        break;

                    // Outside 'N', the credit is replaced by the item's TKDTHU, even when the PTNX
                    // row supplied one.
                    if (_NhapXuat != 'N')
                        r.Cells["TKCO_TBAN"].Value = _dtDM_HHOA_TK.Rows[0]["TKDTHU"];
                    break;
                // The TIEN_GGIA, TIEN_LPHI, TIEN_CK and TIEN_THUE cases use only the PTNX slots
                // and have no item-account fallback.
                case "TIEN_GGIA":
                    if ((IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString()))) <= 0)
                    {
                        r.Cells["TKNO_GGIA"].Value = "";
                        r.Cells["TKCO_GGIA"].Value = "";
                        break;
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            r.Cells["TKNO_GGIA"].Value = dr["TK_NO" + (i + 1)];
                            r.Cells["TKCO_GGIA"].Value = dr["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            r.Cells["TKNO_GGIA"].Value = "";
                            r.Cells["TKCO_GGIA"].Value = "";
                        }
                    }
                    break;
                case "TIEN_LPHI":
                    if ((IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString()))) <= 0)
                    {
                        r.Cells["TKNO_LPHI"].Value = "";
                        r.Cells["TKCO_LPHI"].Value = "";
                        break;
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            r.Cells["TKNO_LPHI"].Value = dr["TK_NO" + (i + 1)];
                            r.Cells["TKCO_LPHI"].Value = dr["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            r.Cells["TKNO_LPHI"].Value = "";
                            r.Cells["TKCO_LPHI"].Value = "";
                        }
                    }
                    break;
                case "CPHI_KHAC":
                    if ((IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString()))) <= 0)
                    {
                        r.Cells["TKNO_CPHI"].Value = "";
                        r.Cells["TKCO_CPHI"].Value = "";
                        break;
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            r.Cells["TKNO_CPHI"].Value = dr["TK_NO" + (i + 1)];
                            r.Cells["TKCO_CPHI"].Value = dr["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            r.Cells["TKNO_CPHI"].Value = "";
                            r.Cells["TKCO_CPHI"].Value = "";
                        }
                    }
                    if (_dtDM_HHOA_TK.Rows.Count == 0)
                        break;

                    // This works like the TIEN_VON fallback: for 'N', an empty debit becomes the
                    // item's TKGIAVON.
                    if (r.Cells["TKNO_CPHI"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                        r.Cells["TKNO_CPHI"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];

                    break;
                case "TIEN_CK":
                    if ((IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString()))) <= 0)
                    {
                        r.Cells["TKNO_CK"].Value = "";
                        r.Cells["TKCO_CK"].Value = "";
                        break;
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            r.Cells["TKNO_CK"].Value = dr["TK_NO" + (i + 1)];
                            r.Cells["TKCO_CK"].Value = dr["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            r.Cells["TKNO_CK"].Value = "";
                            r.Cells["TKCO_CK"].Value = "";
                        }
                    }
                    break;
                case "TIEN_THUE":
                    if ((IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString()))) <= 0)
                    {
                        r.Cells["TKNO_VAT"].Value = "";
                        r.Cells["TKCO_VAT"].Value = "";
                        break;
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            r.Cells["TKNO_VAT"].Value = dr["TK_NO" + (i + 1)];
                            r.Cells["TKCO_VAT"].Value = dr["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            r.Cells["TKNO_VAT"].Value = "";
                            r.Cells["TKCO_VAT"].Value = "";
                        }
                    }
                    break;
                case "TIENTHUENK":
                    if ((IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString()))) <= 0)
                    {
                        r.Cells["TKNO_TNK"].Value = "";
                        r.Cells["TKCO_TNK"].Value = "";
                        break;
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            r.Cells["TKNO_TNK"].Value = dr["TK_NO" + (i + 1)];
                            r.Cells["TKCO_TNK"].Value = dr["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            r.Cells["TKNO_TNK"].Value = "";
                            r.Cells["TKCO_TNK"].Value = "";
                        }
                    }
                    // The import tax debit is filled from TKGIAVON only in 'N' mode, and only when
                    // PTNX gave a credit but no debit.
                    if (_dtDM_HHOA_TK.Rows.Count > 0 &&
                        r.Cells["TKNO_TNK"].Value.ToString().Length == 0 && r.Cells["TKCO_TNK"].Value.ToString().Length != 0)
                    {
                        if (_NhapXuat != 'N') break;
                        r.Cells["TKNO_TNK"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                    }

                    break;
                case "TIEN_TTTDB":
                    if ((IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString()))) <= 0)
                    {
                        r.Cells["TKNO_TTTDB"].Value = "";
                        r.Cells["TKCO_TTTDB"].Value = "";
                        break;
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1)].ToString().ToUpper() == colName)
                        {
                            r.Cells["TKNO_TTTDB"].Value = dr["TK_NO" + (i + 1)];
                            r.Cells["TKCO_TTTDB"].Value = dr["TK_CO" + (i + 1)];
                            break;
                        }
                        else
                        {
                            r.Cells["TKNO_TTTDB"].Value = "";
                            r.Cells["TKCO_TTTDB"].Value = "";
                        }
                    }
                    // This works like TIEN_VON: for 'N', an empty debit becomes the item's
                    // TKGIAVON.
                    if (_dtDM_HHOA_TK.Rows.Count > 0 && r.Cells["TKNO_TTTDB"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                    {
                        r.Cells["TKNO_TTTDB"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                    }

                    break;
            }
        }

        /// <summary>
        /// Looks up the row's tax code and works out TIEN_THUE by evaluating the tax's CONGTHUC
        /// expression. The values it can use are the row's goods amount, discount, price reduction,
        /// import tax and special consumption tax. If no tax row is found, both TIEN_THUE and
        /// DSOCHUAVAT are set to 0.
        /// </summary>
        void TinhThue(IFS2008_DataGridView sender, int rowIndex, int colIndex)
        {
            DataGridViewRow r = sender.Rows[rowIndex];
            DataTable dt = getDataIFS.GetDM_THUE_By_MA_THUE(r.Cells["MA_THUE"].Value);
            if (dt.Rows.Count > 0)
            {
                Decimal tienThue = 0;
                Decimal tienHang = 0;
                tienHang = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(r.Cells["TIEN_HANG"].Value.ToString()));
                string BieuThuc = dt.Rows[0]["CONGTHUC"].ToString();
                Dictionary<string, decimal> DIC = new Dictionary<string, decimal>();
                DIC.Add("TIEN_HANG", tienHang);
                DIC.Add("TIEN_CK", IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(r.Cells["TIEN_CK"].Value.ToString())));
                // The grid may have no TIEN_GGIA column, so the expression still gets that key,
                // set to 0.
                if (dgrChiTiet.Columns.Contains("TIEN_GGIA"))
                {
                    DIC.Add("TIEN_GGIA", IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(r.Cells["TIEN_GGIA"].Value.ToString())));
                }
                else
                {
                    DIC.Add("TIEN_GGIA", 0);
                }
                DIC.Add("TIENTHUENK", IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(r.Cells["TIENTHUENK"].Value.ToString())));
                DIC.Add("TIEN_TTTDB", IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(r.Cells["TIEN_TTTDB"].Value.ToString())));
                tienThue = IFS.Util.UtilVTHH.TinhBieuThuc(BieuThuc, DIC);
                // The cell gets the formatted tax value, while the untouched decimal is used below
                // for the amount without VAT.
                r.Cells["TIEN_THUE"].Value = tinhtongCellReadOnly(tienThue);
                // When VAT_TTIEP is true, the tax is taken out of the goods amount: 1100 goods
                // with 100 tax gives DSOCHUAVAT 1000. Otherwise DSOCHUAVAT is the full goods
                // amount.
                if (IFS.ConvertIFS.ToBoolean(dt.Rows[0]["VAT_TTIEP"].ToString()))
                    r.Cells["DSOCHUAVAT"].Value = tienHang - tienThue;
                else
                    r.Cells["DSOCHUAVAT"].Value = tienHang;
            }
            else
            {
                r.Cells["TIEN_THUE"].Value = 0;
                r.Cells["DSOCHUAVAT"].Value = 0;
            }
        }

        /// <summary>
        /// Each call flips the visibility of the twelve account columns. Each column is flipped on
        /// its own, so they show and hide together only while they start out alike.
        /// </summary>
        void AnHienCotDinhKhoan()
        {
            string[] cols = new string[] {
            "TKNO_TVON","TKCO_TVON",
            "TKNO_TBAN","TKCO_TBAN",
            "TKNO_VAT","TKCO_VAT",
            "TKNO_CK","TKCO_CK",
            "TKNO_LPHI","TKCO_LPHI",
            "TKNO_CPHI","TKCO_CPHI"};
            foreach (string col in cols)
            {
                dgrChiTiet.Columns[col].Visible = !dgrChiTiet.Columns[col].Visible;
            }
            // The import and special consumption account columns are flipped only when
            // chkXuatNhapKhau is checked; otherwise they are forced hidden.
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
        /// Doubles every single quote and turns null into an empty string, so "a'b" becomes "a''b"
        /// inside the SQL literal.
        /// </summary>
        static string SqlQuote(string s)
        {
            return (s ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Asks DM_CTUKT whether, for voucher type loaiCTU and account maTK1, the comma-separated
        /// TK_TRUNG list contains maTK2 as a whole item. The list item can be alone, first, in the
        /// middle or last. For example, "111,112,131" matches "112" through the middle pattern, but
        /// "111,1121" does not match "112". The codes are quoted but go into the regular
        /// expressions as they are.
        /// </summary>
        bool TaiKhoanTrung(string loaiCTU, string maTK1, string maTK2)
        {
            DataTable dt = m_getData.GetDataTableBySql(string.Format("SELECT COUNT('') > 0 FROM \"DM_CTUKT\" "
                + "WHERE \"TK_LQUAN\" ~'^{0}$' AND \"TK_TRUNG\" ~'^{1}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$' AND \"MA_CTU\" ~'^{2}$'", SqlQuote(maTK1), SqlQuote(maTK2), SqlQuote(loaiCTU)));
            try
            {
                // The boolean from COUNT('') > 0 is turned into "True" or "False" and parsed back.
                // An empty result or any failure gives false.
                return Convert.ToBoolean(dt.Rows[0][0].ToString());
            }
            catch { return false; }
        }
        #endregion

    }
}
