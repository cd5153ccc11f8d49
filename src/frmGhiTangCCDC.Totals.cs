/*
 * Supports the frmGhiTangCCDC form with helpers for clearing its fields, totalling the detail
 * grid, showing stock on hand for an item, computing a row's tax from a formula, and filling
 * debit/credit account cells from the chosen PTNX entry. The detail grid dgrChiTiet is the shared
 * state. TinhTong() reads six of its amount columns into the total boxes, and only then does
 * TinhTongCong combine those boxes, so that order must hold. DinhKhoanTuDong and TinhThue each
 * work on one grid row, and DinhKhoanTuDong leaves the item's account row in the _dtDM_HHOA_TK
 * field. TaiKhoanTrung asks the database whether an account pair is listed in DM_CTUKT.
 */
using System;
using System.Windows.Forms;
using IFS2008_Controls;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using IFS;
using IFS.Util;

namespace VTHH
{
    public partial class frmGhiTangCCDC : frmCNCT_VTHH_Parent
    {
        #region-----------Khởi tạo form--------------

        /// <summary>
        /// Returns the header fields, total boxes, checkboxes and stock labels to blank or
        /// unchecked. It also empties the detail lines.
        /// </summary>
        void ResetControl1()
        {
            // The grid is emptied by clearing the bound DataTable, not the grid's own row
            // collection, so this expects DataSource to be a DataTable. The bound view then
            // empties with it.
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
            // Numeric boxes are cleared through their inner TextBoxNumber.Text rather than by
            // setting Value.
            txtTyGiaTT.TextBoxNumber.Text = "";
            txtSoHoaDon.Text = "";
            txtSoSerieVAT.Text = "";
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
            lblSoLuongTon.Text = "";
            lblTonSoLuong.Text = "";
            lblMaHang.Text = "";
            lblDonViTinhGoc.Text = "";
            lblTenVTU.Text = "";
        }

        #region ----------Các hàm dùng chung----------
        /// <summary>
        /// Copies the entry stored under key into the column of the same name, so the hashtable
        /// keys must match the row's column names.
        /// </summary>
        private void AddValueToDataRow(DataRow dr, Hashtable htb, string key)
        {
            dr[key] = htb[key];
        }

        /// <summary>
        /// Adds up one column over every grid row. Each cell is read as text, passed through
        /// CUtil.removeSepaNumber and converted to decimal. For example, cells "1,000", empty and
        /// "250" give 1000 + 0 + 250 = 1250.
        /// </summary>
        private decimal TinhTong(DataGridView dgr, string colName)
        {
            decimal tonghang = 0;
            decimal tong = 0;
            foreach (DataGridViewRow dr in dgr.Rows)
            {
                // A cell that is null or can't be converted throws here and is caught below, so a
                // single bad cell never stops the sum.
                try
                {
                    tonghang = IFS.ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(dr.Cells[colName].Value.ToString()));
                }
                catch
                {
                    // A failed cell adds 0 instead of carrying over the previous row's value.
                    tonghang = 0;
                }
                tong += tonghang;
            }
            return tong;
        }

        /// <summary>
        /// Builds the grand total from the total boxes, not from the grid: goods + tax + other
        /// costs + TongThueNK + TongThueTTDB − discount. TinhTong() must fill those boxes first.
        /// </summary>
        private decimal TinhTongCong()
        {
            decimal tongthue = 0;
            decimal TongChiPhi = 0;
            decimal TongThueNK = 0;
            decimal TongThueTTDB = 0;
            decimal TongChietKhau = 0;
            // The TongThueNK and TongThueTTDB boxes count only when chkXuatNhapKhau is checked.
            // With goods 1000, tax 100, costs 50, NK 20, TTDB 10 and discount 30, the total is
            // 1150 when checked and 1120 when unchecked.
            if (chkXuatNhapKhau.Checked == true)
            {
                TongThueNK = IFS.ConvertIFS.ToDecimal(txtTongThueNK.TextBoxNumber.Value);
                TongThueTTDB = IFS.ConvertIFS.ToDecimal(txtTongThueTTDB.TextBoxNumber.Value);
            }
            TongChietKhau = IFS.ConvertIFS.ToDecimal(txtTongChietKhau.TextBoxNumber.Value);
            decimal tongcong = IFS.ConvertIFS.ToDecimal(txtTongTienHang.TextBoxNumber.Value);
            tongthue = IFS.ConvertIFS.ToDecimal(txtTongThue.TextBoxNumber.Value);
            TongChiPhi = IFS.ConvertIFS.ToDecimal(txtTongChiPhi.TextBoxNumber.Value);
            return tongcong + tongthue + TongChiPhi + TongThueNK + TongThueTTDB - TongChietKhau;
        }

        /// <summary>
        /// Tinh tong cua datagridview
        /// </summary>
        private void TinhTong()
        {
            decimal[] lstGt = new decimal[6];
            // UtilVTHH.TinhTong returns the sums in the same order as the column names given.
            // Indexes 0 to 5 below depend on that order, and the returned array replaces the one
            // just allocated.
            lstGt = IFS.Util.UtilVTHH.TinhTong(dgrChiTiet, new string[] { "TIEN_HANG", "TIEN_THUE", 
                "CPHI_KHAC", "TIEN_CK", "TIENTHUENK", "TIEN_TTTDB" });
            txtTongTienHang.TextBoxNumber.Value = lstGt[0];
            txtTongThue.TextBoxNumber.Value = lstGt[1];
            txtTongChiPhi.TextBoxNumber.Value = lstGt[2];
            txtTongChietKhau.TextBoxNumber.Value = lstGt[3];
            txtTongThueNK.TextBoxNumber.Value = lstGt[4];
            txtTongThueTTDB.TextBoxNumber.Value = lstGt[5];
            // Runs last because TinhTongCong reads the six boxes set just above.
            txtTongCong.TextBoxNumber.Value = TinhTongCong();
        }

        /// <summary>
        /// Writes "Mã hàng: &lt;item&gt; tồn số lượng: &lt;qty&gt;" into the given label, with the
        /// quantity formatted by tinhtongCellReadOnly.
        /// </summary>
        private void HienSoLuongTon(Label lblSLTon, object maVTU, object maKho, string nam)
        {
            decimal SoLuongTon = 0;
            // Stock is looked up only when the warehouse combo has non-blank text and IsValidate
            // is true. Otherwise the label shows 0. The year string nam goes through
            // ConvertIFS.ToInt32 before the lookup.
            if (cbbKho.Text.Trim().Length > 0 && cbbKho.IsValidate)
            {
                SoLuongTon = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, ConvertIFS.ToInt32(nam));
            }
            lblSLTon.Text = "Mã hàng: " + maVTU.ToString() + " tồn số lượng: " + tinhtongCellReadOnly(SoLuongTon);
        }

        /// <summary>
        /// Shows the item code, name, stock quantity and unit across separate labels. The lookup
        /// condition is the same as in the other overload. lblTenVTU and lblDonViTinhGoc are always
        /// the form's own labels, whatever labels are passed in.
        /// </summary>
        private void HienSoLuongTon(Label lblMa, Label lblSLTon, object maVTU, string tenVTU, string maDVT, object maKho, string nam)
        {
            decimal SoLuongTon = 0;
            if (cbbKho.Text.Trim().Length > 0 && cbbKho.IsValidate)
            {
                SoLuongTon = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, ConvertIFS.ToInt32(nam));
            }
            lblMa.Text = maVTU.ToString();
            lblTenVTU.Text = tenVTU;
            // A throwaway number box set to ecSIMPLE is used only to format the quantity. Its Text
            // is copied into the label, and the box is never added to the form.
            IFS2008_Controls.IFS2008_TextBoxNumber txTon = new IFS2008_Controls.IFS2008_TextBoxNumber();
            txTon.TypeTextBoxNumBer = TypeTextBox.ecSIMPLE;
            txTon.Value = SoLuongTon;
            lblSLTon.Text = txTon.Text;
            // The unit label is moved to sit 1 pixel to the right of the quantity label, on the
            // same line. The quantity text is set first, so its current width places the unit.
            lblDonViTinhGoc.Location = new System.Drawing.Point(lblSLTon.Location.X + lblSLTon.Width + 1,
                lblSLTon.Location.Y);
            lblDonViTinhGoc.Text = "(" + maDVT + ")";
        }

        /// <summary>
        /// Fills the debit/credit account cells that belong to the edited amount column of one row.
        /// The rules come from the MA_PTNX row in cbbPTNX.dataTable, and fallbacks come from the
        /// item's account row. Each amount column has its own cell pair (TIEN_VON and GIA_VON share
        /// TKNO_TVON/TKCO_TVON). A column not listed in the switch changes nothing.
        /// </summary>
        private void DinhKhoanTuDong(IFS2008_Controls.IFS2008_DataGridView sender, int rowIndex, int colIndex, object maPTNX)
        {
            // maPTNX is placed inside quotes in the DataTable filter expression. Only the first
            // matching row is used.
            DataRow[] drs = cbbPTNX.dataTable.Select("MA_PTNX = '" + maPTNX.ToString() + "'");
            // With no matching PTNX row, the account cells keep whatever they held.
            if (drs.Length == 0) return;
            DataRow dr = drs[0];
            DataGridViewRow dgr = sender.Rows[rowIndex];
            string colName = sender.Columns[colIndex].Name;
            // The row's MA_VTU picks the item account row, and it is reloaded into the shared
            // _dtDM_HHOA_TK field on every call.
            string maHang = sender.Rows[rowIndex].Cells["MA_VTU"].Value.ToString();
            _dtDM_HHOA_TK = getDataIFS.GetDM_HHOA_TK(maHang);
            switch (colName)
            {
                case "TIEN_VON":
                    // An amount of zero or less, after separators are removed, blanks both account
                    // cells of this column.
                    if (IFS.ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgr.Cells["TKNO_TVON"].Value = "";
                        dgr.Cells["TKCO_TVON"].Value = "";
                    }
                    else
                    {
                        // Slots 1 to 6 of the PTNX row pair CONGTHUCn with TK_NOn/TK_COn. The
                        // first slot whose formula, uppercased, equals the column name supplies
                        // the accounts. For example, CONGTHUC3 = "tien_von" takes TK_NO3 and
                        // TK_CO3.
                        for (int i = 0; i < 6; i++)
                        {

                            if (dr[("CONGTHUC" + (i + 1).ToString())].ToString().ToUpper() == colName)
                            {
                                dgr.Cells["TKNO_TVON"].Value = dr[("TK_NO" + (i + 1).ToString())];
                                dgr.Cells["TKCO_TVON"].Value = dr[("TK_CO" + (i + 1).ToString())];
                                break;
                            }
                            else
                            {
                                // Each slot that doesn't match blanks the pair. The loop breaks on
                                // a match, so the pair ends blank only when none of the six slots
                                // match.
                                dgr.Cells["TKNO_TVON"].Value = "";
                                dgr.Cells["TKCO_TVON"].Value = "";
                            }
                        }
                        // For TIEN_VON, when _NhapXuat is 'N', a blank debit falls back to the
                        // item's TKGIAVON. The credit is left as the formula gave it.
                        if (_dtDM_HHOA_TK.Rows.Count > 0 && dgr.Cells["TKNO_TVON"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                        {
                            dgr.Cells["TKNO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                        }
                    }
                    break;
                // GIA_VON writes into the same TVON pair as TIEN_VON but uses different fallbacks,
                // and those fallbacks apply only when _NhapXuat is not 'N'.
                case "GIA_VON":
                    if (IFS.ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgr.Cells["TKNO_TVON"].Value = "";
                        dgr.Cells["TKCO_TVON"].Value = "";
                    }
                    else
                    {
                        for (int i = 0; i < 6; i++)
                        {

                            if (dr[("CONGTHUC" + (i + 1).ToString())].ToString().ToUpper() == colName)
                            {
                                dgr.Cells["TKNO_TVON"].Value = dr[("TK_NO" + (i + 1).ToString())];
                                dgr.Cells["TKCO_TVON"].Value = dr[("TK_CO" + (i + 1).ToString())];
                                break;
                            }
                            else
                            {
                                dgr.Cells["TKNO_TVON"].Value = "";
                                dgr.Cells["TKCO_TVON"].Value = "";
                            }
                        }
                        if (_dtDM_HHOA_TK.Rows.Count > 0)
                        {
                            // With both cells blank, debit takes TKDTHU and credit takes TKGIAVON.
                            // When only the credit is blank, it alone takes TKGIAVON. When
                            // _NhapXuat is 'N', both cells stay as the formula left them.
                            if (dgr.Cells["TKNO_TVON"].Value.ToString().Length == 0 && dgr.Cells["TKCO_TVON"].Value.ToString().Length == 0)
                            {
                                if (_NhapXuat != 'N')
                                {
                                    dgr.Cells["TKNO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKDTHU"];
                                    dgr.Cells["TKCO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                                }
                            }
                            else if (dgr.Cells["TKCO_TVON"].Value.ToString().Length == 0 && _NhapXuat != 'N')
                            {
                                dgr.Cells["TKCO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                            }
                        }
                    }
                    break;
                case "TIEN_BAN":
                    if (IFS.ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgr.Cells["TKNO_TBAN"].Value = "";
                        dgr.Cells["TKCO_TBAN"].Value = "";
                    }
                    else
                    {
                        for (int i = 0; i < 6; i++)
                        {

                            if (dr[("CONGTHUC" + (i + 1).ToString())].ToString().ToUpper() == colName)
                            {
                                dgr.Cells["TKNO_TBAN"].Value = dr[("TK_NO" + (i + 1).ToString())];
                                dgr.Cells["TKCO_TBAN"].Value = dr[("TK_CO" + (i + 1).ToString())];
                                break;
                            }
                            else
                            {
                                dgr.Cells["TKNO_TBAN"].Value = "";
                                dgr.Cells["TKCO_TBAN"].Value = "";
                            }
                        }
                        // For TIEN_BAN, when a debit account was found and _NhapXuat is not 'N',
                        // the credit is replaced by the item's TKDTHU, even if a formula slot had
                        // already set it.
                        if (_dtDM_HHOA_TK.Rows.Count > 0 && dgr.Cells["TKNO_TBAN"].Value.ToString().Length > 0 && _NhapXuat != 'N')
                        {
                            dgr.Cells["TKCO_TBAN"].Value = _dtDM_HHOA_TK.Rows[0]["TKDTHU"];

                        }
                    }
                    break;
                // TIEN_GGIA, TIEN_LPHI, TIEN_CK and TIEN_THUE use only the formula slots and have
                // no fallback from the item account row.
                case "TIEN_GGIA":
                    if (IFS.ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgr.Cells["TKNO_GGIA"].Value = "";
                        dgr.Cells["TKCO_GGIA"].Value = "";
                    }
                    else
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            if (dr[("CONGTHUC" + (i + 1).ToString())].ToString().ToUpper() == colName)
                            {
                                dgr.Cells["TKNO_GGIA"].Value = dr[("TK_NO" + (i + 1).ToString())];
                                dgr.Cells["TKCO_GGIA"].Value = dr[("TK_CO" + (i + 1).ToString())];
                                break;
                            }
                            else
                            {
                                dgr.Cells["TKNO_GGIA"].Value = "";
                                dgr.Cells["TKCO_GGIA"].Value = "";
                            }
                        }
                    }
                    break;
                case "TIEN_LPHI":
                    if (IFS.ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgr.Cells["TKNO_LPHI"].Value = "";
                        dgr.Cells["TKCO_LPHI"].Value = "";
                    }
                    else
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            if (dr[("CONGTHUC" + (i + 1).ToString())].ToString().ToUpper() == colName)
                            {
                                dgr.Cells["TKNO_LPHI"].Value = dr[("TK_NO" + (i + 1).ToString())];
                                dgr.Cells["TKCO_LPHI"].Value = dr[("TK_CO" + (i + 1).ToString())];
                                break;
                            }
                            else
                            {
                                dgr.Cells["TKNO_LPHI"].Value = "";
                                dgr.Cells["TKCO_LPHI"].Value = "";
                            }
                        }
                    }
                    break;
                case "CPHI_KHAC":
                    if (IFS.ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgr.Cells["TKNO_CPHI"].Value = "";
                        dgr.Cells["TKCO_CPHI"].Value = "";
                    }
                    else
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            if (dr[("CONGTHUC" + (i + 1).ToString())].ToString().ToUpper() == colName)
                            {
                                dgr.Cells["TKNO_CPHI"].Value = dr[("TK_NO" + (i + 1).ToString())];
                                dgr.Cells["TKCO_CPHI"].Value = dr[("TK_CO" + (i + 1).ToString())];
                                break;
                            }
                            else
                            {
                                dgr.Cells["TKNO_CPHI"].Value = "";
                                dgr.Cells["TKCO_CPHI"].Value = "";
                            }
                        }
                        // For CPHI_KHAC, when _NhapXuat is 'N', a blank debit takes TKGIAVON, the
                        // same as for TIEN_VON.
                        if (_dtDM_HHOA_TK.Rows.Count > 0 && dgr.Cells["TKNO_CPHI"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                        {
                            dgr.Cells["TKNO_CPHI"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                        }
                    }
                    break;
                case "TIEN_CK":
                    if (IFS.ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgr.Cells["TKNO_CK"].Value = "";
                        dgr.Cells["TKCO_CK"].Value = "";
                    }
                    else
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            if (dr[("CONGTHUC" + (i + 1).ToString())].ToString().ToUpper() == colName)
                            {
                                dgr.Cells["TKNO_CK"].Value = dr[("TK_NO" + (i + 1).ToString())];
                                dgr.Cells["TKCO_CK"].Value = dr[("TK_CO" + (i + 1).ToString())];
                                break;
                            }
                            else
                            {
                                dgr.Cells["TKNO_CK"].Value = "";
                                dgr.Cells["TKCO_CK"].Value = "";
                            }
                        }
                    }
                    break;
                case "TIEN_THUE":
                    if (IFS.ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgr.Cells["TKNO_VAT"].Value = "";
                        dgr.Cells["TKCO_VAT"].Value = "";
                    }
                    else
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            if (dr[("CONGTHUC" + (i + 1).ToString())].ToString().ToUpper() == colName)
                            {
                                dgr.Cells["TKNO_VAT"].Value = dr[("TK_NO" + (i + 1).ToString())];
                                dgr.Cells["TKCO_VAT"].Value = dr[("TK_CO" + (i + 1).ToString())];
                                break;
                            }
                            else
                            {
                                dgr.Cells["TKNO_VAT"].Value = "";
                                dgr.Cells["TKCO_VAT"].Value = "";
                            }
                        }
                    }
                    break;
                case "TIENTHUENK":
                    if (IFS.ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgr.Cells["TKNO_TNK"].Value = "";
                        dgr.Cells["TKCO_TNK"].Value = "";
                    }
                    else
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            if (dr[("CONGTHUC" + (i + 1).ToString())].ToString().ToUpper() == colName)
                            {
                                dgr.Cells["TKNO_TNK"].Value = dr[("TK_NO" + (i + 1).ToString())];
                                dgr.Cells["TKCO_TNK"].Value = dr[("TK_CO" + (i + 1).ToString())];
                                break;
                            }
                            else
                            {
                                dgr.Cells["TKNO_TNK"].Value = "";
                                dgr.Cells["TKCO_TNK"].Value = "";
                            }
                        }
                        // The fallback for TIENTHUENK applies only when at least one of the pair
                        // is already filled. Together with the inner test, the debit gets TKGIAVON
                        // only when the credit was found, the debit is blank and _NhapXuat is 'N'.
                        if (_dtDM_HHOA_TK.Rows.Count > 0 && !(dgr.Cells["TKNO_TNK"].Value.ToString().Length == 0 && dgr.Cells["TKCO_TNK"].Value.ToString().Length == 0))
                        {
                            if (_dtDM_HHOA_TK.Rows.Count > 0 && dgr.Cells["TKNO_TNK"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                            {
                                dgr.Cells["TKNO_TNK"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                            }
                        }
                    }
                    break;
                case "TIEN_TTTDB":
                    if (IFS.ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgr.Cells["TKNO_TTTDB"].Value = "";
                        dgr.Cells["TKCO_TTTDB"].Value = "";
                    }
                    else
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            if (dr[("CONGTHUC" + (i + 1).ToString())].ToString().ToUpper() == colName)
                            {
                                dgr.Cells["TKNO_TTTDB"].Value = dr[("TK_NO" + (i + 1).ToString())];
                                dgr.Cells["TKCO_TTTDB"].Value = dr[("TK_CO" + (i + 1).ToString())];
                                break;
                            }
                            else
                            {
                                dgr.Cells["TKNO_TTTDB"].Value = "";
                                dgr.Cells["TKCO_TTTDB"].Value = "";
                            }
                        }
                        // TIEN_TTTDB follows the TIEN_VON rule: when _NhapXuat is 'N', a blank
                        // debit takes TKGIAVON.
                        if (_dtDM_HHOA_TK.Rows.Count > 0 && dgr.Cells["TKNO_TTTDB"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                        {
                            dgr.Cells["TKNO_TTTDB"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the row's TIEN_THUE by evaluating the CONGTHUC expression of the tax named in the
        /// row's MA_THUE. UtilVTHH.TinhBieuThuc evaluates it against five named amounts read from
        /// the same row.
        /// </summary>
        private void TinhThue(IFS2008_Controls.IFS2008_DataGridView sender, int rowIndex, int colIndex)
        {
            DataGridViewRow dgr = sender.Rows[rowIndex];
            DataTable dtDM_THUE = getDataIFS.GetDM_THUE_By_MA_THUE(dgr.Cells["MA_THUE"].Value);
            if (dtDM_THUE.Rows.Count > 0)
            {
                // The expression can refer only to the keys added to dicGT below: TIEN_HANG,
                // TIEN_CK, TIEN_GGIA, TIENTHUENK and TIEN_TTTDB.
                string congthuc = dtDM_THUE.Rows[0]["CONGTHUC"].ToString();
                Dictionary<string, decimal> dicGT = new Dictionary<string, decimal>();
                dicGT.Add("TIEN_HANG", IFS.ConvertIFS.ToDecimal(
                    CUtil.removeSepaNumber(dgr.Cells["TIEN_HANG"].Value.ToString())));
                dicGT.Add("TIEN_CK", IFS.ConvertIFS.ToDecimal(
                    CUtil.removeSepaNumber(dgr.Cells["TIEN_CK"].Value.ToString())));
                // The column check is made on dgrChiTiet, and the cell is read from sender's row.
                // When the column is absent, TIEN_GGIA is still defined as 0 so the formula can
                // resolve it.
                if (dgrChiTiet.Columns.Contains("TIEN_GGIA"))
                {
                    dicGT.Add("TIEN_GGIA", IFS.ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(dgr.Cells["TIEN_GGIA"].Value.ToString())));
                }
                else
                {
                    dicGT.Add("TIEN_GGIA", 0);
                }
                dicGT.Add("TIENTHUENK", IFS.ConvertIFS.ToDecimal(
                    CUtil.removeSepaNumber(dgr.Cells["TIENTHUENK"].Value.ToString())));
                dicGT.Add("TIEN_TTTDB", IFS.ConvertIFS.ToDecimal(
                    CUtil.removeSepaNumber(dgr.Cells["TIEN_TTTDB"].Value.ToString())));
                // The result goes through tinhtongCellReadOnly before it is stored, so the cell
                // holds its formatted value.
                dgr.Cells["TIEN_THUE"].Value = tinhtongCellReadOnly(IFS.Util.UtilVTHH.TinhBieuThuc(congthuc, dicGT));
            }
            else
            {
                // An unknown or empty tax code gives a tax of 0 rather than keeping the old value.
                dgr.Cells["TIEN_THUE"].Value = 0;
            }
        }

        /// <summary>
        /// Shows or hides the account columns. The TVON pair flips visibility on every call, so two
        /// calls restore it.
        /// </summary>
        private void AnHienCotDinhKhoan()
        {
            string[] lstCol = new string[] {"TKNO_TVON", "TKCO_TVON" };
            foreach (string col in lstCol)
            {
                dgrChiTiet.Columns[col].Visible = !dgrChiTiet.Columns[col].Visible;
            }
            // The TNK and TTTDB pairs flip only when chkXuatNhapKhau is checked. When it is
            // unchecked they are forced hidden, whatever their state was before.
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
        /// Doubles each single quote so the value can sit inside a quoted SQL string. Null is
        /// passed back unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns true when DM_CTUKT has a row for document type loaiCTU whose TK_LQUAN is exactly
        /// maTK1 and whose comma-separated TK_TRUNG list holds maTK2 as a whole entry.
        /// </summary>
        private bool TaiKhoanTrung(string loaiCTU, string maTK1, string maTK2)
        {
            // The ~ operator is a regular-expression match. The four alternatives accept maTK2 as
            // the whole list, the first entry, a middle entry or the last entry. With maTK2 =
            // "112", "111,112,113" matches, but "111,1121" does not, because each alternative
            // needs a comma or the end of the string right after 112.
            string sql = string.Format("SELECT COUNT('') > 0 FROM \"DM_CTUKT\" WHERE \"TK_LQUAN\" ~'^{0}$' AND \"TK_TRUNG\" ~'^{1}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$' AND \"MA_CTU\" ~'^{2}$'", EscapeSqlLiteral(maTK1), EscapeSqlLiteral(maTK2), EscapeSqlLiteral(loaiCTU));
            DataTable dt = m_getData.GetDataTableBySql(sql);
            try
            {
                // The single boolean cell is read through its text form. Any failure, such as no
                // row, a null value or unparsable text, makes the method return false.
                return Convert.ToBoolean(dt.Rows[0][0].ToString());
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Puts the two exchange-rate boxes and the seven total boxes into decimal mode with two
        /// digits after the decimal point. Nothing in these helpers switches them back.
        /// </summary>
        private void SetTextBoxNhapNgoaiTe()
        {
            txtTyGiaHT.TextBoxNumber._IsDecimal = true;
            txtTyGiaHT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.ecNumDigitTwo;
            txtTyGiaTT.TextBoxNumber._IsDecimal = true;
            txtTyGiaTT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.ecNumDigitTwo;
            txtTongTienHang.TextBoxNumber._IsDecimal = true;
            txtTongTienHang.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.ecNumDigitTwo;
            txtTongChietKhau.TextBoxNumber._IsDecimal = true;
            txtTongChietKhau.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.ecNumDigitTwo;
            txtTongThue.TextBoxNumber._IsDecimal = true;
            txtTongThue.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.ecNumDigitTwo;
            txtTongChiPhi.TextBoxNumber._IsDecimal = true;
            txtTongChiPhi.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.ecNumDigitTwo;
            txtTongCong.TextBoxNumber._IsDecimal = true;
            txtTongCong.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.ecNumDigitTwo;
            txtTongThueNK.TextBoxNumber._IsDecimal = true;
            txtTongThueNK.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.ecNumDigitTwo;
            txtTongThueTTDB.TextBoxNumber._IsDecimal = true;
            txtTongThueTTDB.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.ecNumDigitTwo;
        }
        #endregion
        #endregion
    }
}
