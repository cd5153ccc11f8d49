/*
 * Clears the voucher form, adds up the detail grid into the total boxes, shows the stock on hand
 * for an item, fills debit and credit account cells for an edited amount, works out a row's tax
 * from a stored formula, checks an account pair against DM_CTUKT, and sets two decimal places on
 * the exchange-rate and total boxes. TinhTong() writes the six column totals into the total boxes,
 * and TinhTongCong then reads those same boxes back, so the boxes must be filled before the grand
 * total is taken. TinhThue writes TIEN_THUE on a row, which TinhTong later adds up.
 * DinhKhoanTuDong reloads the shared field _dtDM_HHOA_TK for the edited item on each call and
 * reads _NhapXuat to choose fallback accounts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;
using IFS;
using IFS2008_Controls;
using System.Collections;
using IFS.Util;

namespace VTHH
{
    public partial class frmGhiGiamCCDC : frmCNCT_VTHH_Parent
    {
        #region Reset Control

        /// <summary>
        /// Empties the header fields, the total boxes, the check boxes and the stock labels. Grid
        /// rows are removed through the bound DataTable, so the grid must be bound to a DataTable
        /// whenever it has rows.
        /// </summary>
        private void ResetControl1()
        {
            // The rows are cleared from the bound table rather than from the grid itself, and the
            // grid follows its source. When the grid is already empty, this step is skipped.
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
            // The numeric boxes are blanked through the text of their inner TextBoxNumber, not
            // through its Value.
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

        #endregion

        #region Gán giá trị cho dòng dữ liệu

        /// <summary>
        /// Copies the hashtable entry under key into the row column with the same name, so both
        /// must use the same key.
        /// </summary>
        private void AddValueToDataRow(DataRow dr, Hashtable htb, string key)
        {
            dr[key] = htb[key];
        }

        #endregion

        #region Tinh tong

        /// <summary>
        /// Adds up one column over every grid row. Each cell's text goes through
        /// CUtil.removeSepaNumber and then ConvertIFS.ToDecimal. For example, cells "1,200" and
        /// "300" give 1500, and a cell whose value is null counts as 0 through the catch.
        /// </summary>
        private decimal TinhTong(DataGridView dgr, string colName)
        {
            decimal tienThue = 0;
            decimal tongTienThue = 0;
            foreach (DataGridViewRow row in dgr.Rows)
            {
                // The conversion is caught row by row, so one bad cell adds 0 and does not stop
                // the rest of the sum.
                try
                {
                    tienThue = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells[colName].Value.ToString()));
                }
                catch
                {
                    tienThue = 0;
                }
                tongTienThue += tienThue;
            }
            return tongTienThue;
        }
        /// <summary>
        /// Grand total = goods + tax + other costs + txtTongThueNK + txtTongThueTTDB − discount,
        /// all read from the total boxes. For example, goods 1,000, tax 100, costs 50 and discount
        /// 20 give 1,130. With chkXuatNhapKhau checked and txtTongThueNK at 30, the result is
        /// 1,160.
        /// </summary>
        private decimal TinhTongCong()
        {
            decimal tienThue = 0;
            decimal tongChiPhi = 0;
            decimal tongThueTTDB = 0;
            decimal tienthuenk = 0;
            decimal chietKhau = 0;
            // When chkXuatNhapKhau is unchecked, the two boxes inside this block are left out and
            // count as 0, even if they show a value.
            if (chkXuatNhapKhau.Checked)
            {
                tienthuenk = ConvertIFS.ToDecimal(txtTongThueNK.TextBoxNumber.Value);
                tongThueTTDB = ConvertIFS.ToDecimal(txtTongThueTTDB.TextBoxNumber.Value);    
            }

            chietKhau = ConvertIFS.ToDecimal(txtTongChietKhau.TextBoxNumber.Value);
            decimal tongTienHang = ConvertIFS.ToDecimal(txtTongTienHang.TextBoxNumber.Value);
            tienThue = ConvertIFS.ToDecimal(txtTongThue.TextBoxNumber.Value);
            tongChiPhi = ConvertIFS.ToDecimal(txtTongChiPhi.TextBoxNumber.Value);

            return tongTienHang + tienThue + tongChiPhi + tienthuenk + tongThueTTDB - chietKhau;
        }
        private void TinhTong()
        {
            // The indexes of the returned array follow the order of the column names here, so
            // index 0 is TIEN_HANG and index 5 is TIEN_TTTDB. If a name is added or moved, the
            // assignments below must change with it.
            decimal[] retVal = UtilVTHH.TinhTong(dgrChiTiet, new string[] { "TIEN_HANG", "TIEN_THUE", "CPHI_KHAC", "TIEN_CK", "TIENTHUENK", "TIEN_TTTDB" });
            txtTongTienHang.TextBoxNumber.Value = retVal[0];
            txtTongThue.TextBoxNumber.Value = retVal[1];
            txtTongChiPhi.TextBoxNumber.Value = retVal[2];
            txtTongChietKhau.TextBoxNumber.Value = retVal[3];
            txtTongThueNK.TextBoxNumber.Value = retVal[4];
            txtTongThueTTDB.TextBoxNumber.Value = retVal[5];
            // This runs last because TinhTongCong reads the boxes that were just filled.
            txtTongCong.TextBoxNumber.Value = TinhTongCong();
        }
        /// <summary>
        /// Looks up the stock quantity only when cbbKho has text and reports IsValidate; otherwise
        /// it shows 0. The year string is converted with ConvertIFS.ToInt32, and the label reads
        /// "Mã hàng: &lt;code&gt; tồn số lượng: &lt;formatted quantity&gt;".
        /// </summary>
        private void HienSoLuongTon(Label lblSLTon, object maVTU, object maKho, string nam)
        {
            decimal SLTon = 0;
            if (cbbKho.Text.Trim().Length > 0 && cbbKho.IsValidate)
            {
                SLTon = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, IFS.ConvertIFS.ToInt32(nam));
            }
            lblSLTon.Text = "Mã hàng: " + maVTU.ToString() + " tồn số lượng: " + tinhtongCellReadOnly(SLTon);
        }
        #endregion

        #region Tự tách thông tin mã hàng

        /// <summary>
        /// Uses the same stock rule as the shorter overload. It writes the code into lblMa and the
        /// name into the lblTenVTU field, not into a label passed in. It then shows the formatted
        /// quantity and puts the unit in brackets in lblDonViTinhGoc, just to the right of the
        /// quantity.
        /// </summary>
        private void HienSoLuongTon(Label lblMa, Label lblSLTon, object maVTU, string tenVTU, string maDVT, object maKho, string nam)
        {
            decimal SLTon = 0;
            if (cbbKho.Text.Trim().Length > 0 && cbbKho.IsValidate)
            {
                SLTon = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, IFS.ConvertIFS.ToInt32(nam));
            }
            lblMa.Text = maVTU.ToString();
            lblTenVTU.Text = tenVTU;
            // This throwaway control is used only to format the quantity: its Value is set and its
            // Text is read back.
            IFS2008_TextBoxNumber txt = new IFS2008_TextBoxNumber();
            txt.TypeTextBoxNumBer = TypeTextBox.Number;
            txt.Value = SLTon;
            lblSLTon.Text = txt.Text;
            // Places the unit label one pixel to the right of the quantity label's current Width,
            // on the same Y. This keeps the unit beside the number when the quantity text changes
            // length.
            lblDonViTinhGoc.Location = new Point(lblSLTon.Location.X + lblSLTon.Width + 1, lblSLTon.Location.Y);
            lblDonViTinhGoc.Text = "(" + maDVT + ")";
        }
        #endregion

        #region Dien thong tin tai khoan dinh khoan

        /// <summary>
        /// Finds the posting-method row for maPTNX in cbbPTNX.dataTable and returns at once if
        /// there is none; only the first match is used. It reloads _dtDM_HHOA_TK for the row's
        /// MA_VTU, then fills the TKNO_/TKCO_ cell pair that belongs to the edited amount column.
        /// </summary>
        private void DinhKhoanTuDong(IFS2008_DataGridView sender, int rowIndex, int colIndex, object maPTNX)
        {
            DataRow[] arrDr = cbbPTNX.dataTable.Select(String.Format("MA_PTNX = '{0}'", maPTNX.ToString()));
            if (arrDr.Length == 0)
                return;
            DataRow dr = arrDr[0];

            DataGridViewRow dgrRow = sender.Rows[rowIndex];
            string colName = sender.Columns[colIndex].Name;
            string maVTU = sender.Rows[rowIndex].Cells["MA_VTU"].Value.ToString();
            _dtDM_HHOA_TK = getDataIFS.GetDM_HHOA_TK(maVTU);

            // Every case follows the same steps. If the amount is zero or less, the pair is
            // cleared. Otherwise CONGTHUC1 to CONGTHUC6 of the posting row are searched for the
            // column name, upper-cased, and TK_NOi/TK_COi are copied from the slot that matches.
            // Some cases then fill empty cells from the item's own accounts.
            switch (colName)
            {
                case "TIEN_VON":
                    // The cell text has its separators removed before the comparison, and an
                    // amount of 0 or less blanks both account cells.
                    if (IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgrRow.Cells["TKNO_TVON"].Value = "";
                        dgrRow.Cells["TKCO_TVON"].Value = "";
                        break;
                    }
                    // Each slot that does not match blanks the pair, and the first match breaks
                    // out. After the loop the pair therefore holds the first matching slot, or is
                    // empty if none of the six match. For example, CONGTHUC3 = "tien_von" gives
                    // TK_NO3/TK_CO3.
                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_TVON"].Value = dr["TK_NO" + (i + 1).ToString()];
                            dgrRow.Cells["TKCO_TVON"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        dgrRow.Cells["TKNO_TVON"].Value = "";
                        dgrRow.Cells["TKCO_TVON"].Value = "";
                    }

                    // When _NhapXuat is 'N', the item has account rows and no debit came from the
                    // posting method, the debit falls back to TKGIAVON. The credit is left
                    // unchanged.
                    if (_dtDM_HHOA_TK.Rows.Count > 0 &&
                        dgrRow.Cells["TKNO_TVON"].Value.ToString().Length == 0 &&
                        _NhapXuat == 'N')
                    {
                        dgrRow.Cells["TKNO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                    }
                    break;
                // GIA_VON writes the same TKNO_TVON/TKCO_TVON pair as TIEN_VON, so whichever of
                // the two columns is edited last sets that pair.
                case "GIA_VON":
                    if (IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgrRow.Cells["TKNO_TVON"].Value = "";
                        dgrRow.Cells["TKCO_TVON"].Value = "";
                        break;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_TVON"].Value = dr["TK_NO" + (i + 1).ToString()];
                            dgrRow.Cells["TKCO_TVON"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        dgrRow.Cells["TKNO_TVON"].Value = "";
                        dgrRow.Cells["TKCO_TVON"].Value = "";
                    }

                    // This fallback applies only when _NhapXuat is not 'N'. If both cells are
                    // empty, the debit becomes TKDTHU and the credit TKGIAVON. If only the credit
                    // is empty, it becomes TKGIAVON.
                    if (_dtDM_HHOA_TK.Rows.Count > 0)
                    {
                        if ((dgrRow.Cells["TKNO_TVON"].Value.ToString().Length == 0) && dgrRow.Cells["TKCO_TVON"].Value.ToString().Length == 0)
                        {
                            if (_NhapXuat != 'N')
                            {
                                dgrRow.Cells["TKNO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKDTHU"];
                                dgrRow.Cells["TKCO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                            }
                        }
                        else if (dgrRow.Cells["TKCO_TVON"].Value.ToString().Length == 0 && _NhapXuat != 'N')
                            dgrRow.Cells["TKCO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                    }

                    break;
                case "TIEN_BAN":
                    if (IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgrRow.Cells["TKNO_TBAN"].Value = "";
                        dgrRow.Cells["TKCO_TBAN"].Value = "";
                        break;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_TBAN"].Value = dr["TK_NO" + (i + 1).ToString()];
                            dgrRow.Cells["TKCO_TBAN"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        dgrRow.Cells["TKNO_TBAN"].Value = "";
                        dgrRow.Cells["TKCO_TBAN"].Value = "";
                    }

                    // When a debit was found, _NhapXuat is not 'N' and item accounts exist, the
                    // credit is replaced with TKDTHU, overwriting the TK_CO taken from the posting
                    // method.
                    if (_dtDM_HHOA_TK.Rows.Count > 0 &&
                        dgrRow.Cells["TKNO_TBAN"].Value.ToString().Length > 0 && _NhapXuat != 'N')
                    {
                        dgrRow.Cells["TKCO_TBAN"].Value = _dtDM_HHOA_TK.Rows[0]["TKDTHU"];
                    }
                    break;
                // TIEN_GGIA, TIEN_LPHI, TIEN_CK and TIEN_THUE have no item-account fallback, so a
                // column name that matches no slot leaves their pair empty.
                case "TIEN_GGIA":
                    if (IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgrRow.Cells["TKNO_GGIA"].Value = "";
                        dgrRow.Cells["TKCO_GGIA"].Value = "";
                        break;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_GGIA"].Value = dr["TK_NO" + (i + 1).ToString()];
                            dgrRow.Cells["TKCO_GGIA"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        dgrRow.Cells["TKNO_GGIA"].Value = "";
                        dgrRow.Cells["TKCO_GGIA"].Value = "";
                    }
                    break;
                case "TIEN_LPHI":
                    if (IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgrRow.Cells["TKNO_LPHI"].Value = "";
                        dgrRow.Cells["TKCO_LPHI"].Value = "";
                        break;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_LPHI"].Value = dr["TK_NO" + (i + 1).ToString()];
                            dgrRow.Cells["TKCO_LPHI"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        dgrRow.Cells["TKNO_LPHI"].Value = "";
                        dgrRow.Cells["TKCO_LPHI"].Value = "";
                    }


                    break;
                case "CPHI_KHAC":
                    if (IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgrRow.Cells["TKNO_CPHI"].Value = "";
                        dgrRow.Cells["TKCO_CPHI"].Value = "";
                        break;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_CPHI"].Value = dr["TK_NO" + (i + 1).ToString()];
                            dgrRow.Cells["TKCO_CPHI"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        dgrRow.Cells["TKNO_CPHI"].Value = "";
                        dgrRow.Cells["TKCO_CPHI"].Value = "";
                    }

                    // Works like the TIEN_VON fallback: when _NhapXuat is 'N' and the debit is
                    // empty, TKGIAVON fills only the debit.
                    if (_dtDM_HHOA_TK.Rows.Count > 0 &&
                        dgrRow.Cells["TKNO_CPHI"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                    {
                        dgrRow.Cells["TKNO_CPHI"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                    }

                    break;
                case "TIEN_CK":
                    if (IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgrRow.Cells["TKNO_CK"].Value = "";
                        dgrRow.Cells["TKCO_CK"].Value = "";
                        break;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_CK"].Value = dr["TK_NO" + (i + 1).ToString()];
                            dgrRow.Cells["TKCO_CK"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        dgrRow.Cells["TKNO_CK"].Value = "";
                        dgrRow.Cells["TKCO_CK"].Value = "";
                    }
                    break;
                case "TIEN_THUE":
                    if (IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgrRow.Cells["TKNO_VAT"].Value = "";
                        dgrRow.Cells["TKCO_VAT"].Value = "";
                        break;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_VAT"].Value = dr["TK_NO" + (i + 1).ToString()];
                            dgrRow.Cells["TKCO_VAT"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        dgrRow.Cells["TKNO_VAT"].Value = "";
                        dgrRow.Cells["TKCO_VAT"].Value = "";
                    }
                    break;
                case "TIENTHUENK":
                    if (IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgrRow.Cells["TKNO_TNK"].Value = "";
                        dgrRow.Cells["TKCO_TNK"].Value = "";
                        break;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_TNK"].Value = dr["TK_NO" + (i + 1).ToString()];
                            dgrRow.Cells["TKCO_TNK"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        dgrRow.Cells["TKNO_TNK"].Value = "";
                        dgrRow.Cells["TKCO_TNK"].Value = "";
                    }

                    // The debit becomes TKGIAVON only when _NhapXuat is 'N', the debit is empty
                    // and the credit is not. For example, a posting slot with TK_CO set but TK_NO
                    // blank gets the TKGIAVON debit; if both are blank, both stay blank.
                    if (_dtDM_HHOA_TK.Rows.Count > 0 && !(dgrRow.Cells["TKNO_TNK"].Value.ToString().Length == 0 && dgrRow.Cells["TKCO_TNK"].Value.ToString().Length == 0) && (_dtDM_HHOA_TK.Rows.Count > 0 && dgrRow.Cells["TKNO_TNK"].Value.ToString().Length == 0 && _NhapXuat == 'N'))
                    {
                        dgrRow.Cells["TKNO_TNK"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                    }

                    break;
                case "TIEN_TTTDB":
                    if (IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[colName].Value.ToString())) <= 0)
                    {
                        dgrRow.Cells["TKNO_TTTDB"].Value = "";
                        dgrRow.Cells["TKCO_TTTDB"].Value = "";
                        break;
                    }

                    for (int i = 0; i < 6; i++)
                    {
                        if (dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == colName)
                        {
                            dgrRow.Cells["TKNO_TTTDB"].Value = dr["TK_NO" + (i + 1).ToString()];
                            dgrRow.Cells["TKCO_TTTDB"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        dgrRow.Cells["TKNO_TTTDB"].Value = "";
                        dgrRow.Cells["TKCO_TTTDB"].Value = "";
                    }
                    // Same fallback as TIEN_VON: when _NhapXuat is 'N' and no debit was found, the
                    // debit becomes TKGIAVON.
                    if (_dtDM_HHOA_TK.Rows.Count > 0 && dgrRow.Cells["TKNO_TTTDB"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                    {
                        dgrRow.Cells["TKNO_TTTDB"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                    }

                    break;
            }
        }
        #endregion

        #region An hien cot dinh khoan

        private void AnHienCotDinhKhoan()
        {
        }

        #endregion An hien cot dinh khoan

        #region Tính thuế

        /// <summary>
        /// Looks up the row's MA_THUE and evaluates that tax's CONGTHUC with UtilVTHH.TinhBieuThuc.
        /// The formula variables are TIEN_HANG, TIEN_CK, TIEN_GGIA, TIENTHUENK and TIEN_TTTDB, each
        /// read from the row with separators removed. The result is written to TIEN_THUE, and
        /// DSOCHUAVAT is set from it.
        /// </summary>
        private void TinhThue(IFS2008_DataGridView sender, int rowIndex, int colIndex)
        {
            DataGridViewRow dgrRow = sender.Rows[rowIndex];
            DataTable dtDM_THUE = getDataIFS.GetDM_THUE_By_MA_THUE(dgrRow.Cells["MA_THUE"].Value);
            if (dtDM_THUE.Rows.Count > 0)
            {
                decimal result = 0;
                decimal tienhang = 0;
                tienhang = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrRow.Cells["TIEN_HANG"].Value.ToString()));
                string congthuc = dtDM_THUE.Rows[0]["CONGTHUC"].ToString();
                Dictionary<string, decimal> dic = new Dictionary<string, decimal>();
                dic.Add("TIEN_HANG", tienhang);
                dic.Add("TIEN_CK", IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrRow.Cells["TIEN_CK"].Value.ToString())));
                // The column check is made on dgrChiTiet, not on sender. If that grid has no
                // TIEN_GGIA column, the formula gets 0 for it.
                if (dgrChiTiet.Columns.Contains("TIEN_GGIA"))
                    dic.Add("TIEN_GGIA", IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrRow.Cells["TIEN_GGIA"].Value.ToString())));
                else
                    dic.Add("TIEN_GGIA", 0);
                dic.Add("TIENTHUENK", IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrRow.Cells["TIENTHUENK"].Value.ToString())));
                dic.Add("TIEN_TTTDB", IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrRow.Cells["TIEN_TTTDB"].Value.ToString())));
                result = UtilVTHH.TinhBieuThuc(congthuc, dic);
                dgrRow.Cells["TIEN_THUE"].Value = tinhtongCellReadOnly(result);
                // When VAT_TTIEP is true, the tax is taken out of the goods amount: goods 1,100
                // with tax 100 gives DSOCHUAVAT 1,000. When it is false, DSOCHUAVAT equals the
                // goods amount.
                if (IFS.ConvertIFS.ToBoolean(dtDM_THUE.Rows[0]["VAT_TTIEP"].ToString()))
                    dgrRow.Cells["DSOCHUAVAT"].Value = tienhang - result;
                else
                    dgrRow.Cells["DSOCHUAVAT"].Value = tienhang;
            }
            else
            {
                // A tax code that matches no DM_THUE row sets both TIEN_THUE and DSOCHUAVAT to 0.
                dgrRow.Cells["TIEN_THUE"].Value = 0;
                dgrRow.Cells["DSOCHUAVAT"].Value = 0;
            }
        }

        #endregion

        #region kiem tra tai khoan

        // Kiem tra dinh khoan
        private bool TaiKhoanTrung(string loaiCTU, string maTK1, string maTK2)
        {
            // Asks whether a DM_CTUKT row for voucher type loaiCTU has TK_LQUAN matching maTK1 and
            // lists maTK2 in TK_TRUNG. The four anchored patterns accept maTK2 when it is the
            // whole list or its first, middle or last comma-separated item, so "111,112,131"
            // matches 112 but not 11. Nulls become empty strings and single quotes are doubled.
            DataTable dt = m_getData.GetDataTableBySql(string.Format("SELECT COUNT('') > 0 FROM \"DM_CTUKT\" WHERE \"TK_LQUAN\" ~'^{0}$' AND \"TK_TRUNG\" ~'^{1}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$' AND \"MA_CTU\" ~'^{2}$'", (maTK1 ?? "").Replace("'", "''"), (maTK2 ?? "").Replace("'", "''"), (loaiCTU ?? "").Replace("'", "''")));
            try
            {
                // The single boolean cell is read as text. If there is no row or the text does not
                // convert, the answer is false.
                return Convert.ToBoolean(dt.Rows[0][0].ToString());
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region set textbox so lẻ nhập ngoại tệ

        /// <summary>
        /// Puts the two exchange-rate boxes and the seven total boxes into decimal mode with two
        /// digits after the point, so foreign-currency amounts keep their fractional part in the
        /// totals that TinhTong writes.
        /// </summary>
        private void SetTextBoxNhapNgoaiTe()
        {
            //Đặt thuộc tính cho txtTyGiaHT
            txtTyGiaHT.TextBoxNumber._IsDecimal = true;
            txtTyGiaHT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;
            //Đặt thuộc tính cho txtTyGiaTT
            txtTyGiaTT.TextBoxNumber._IsDecimal = true;
            txtTyGiaTT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            //Đặt thuộc tính cho txtTongTienHang
            txtTongTienHang.TextBoxNumber._IsDecimal = true;
            txtTongTienHang.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;
            //Đặt thuộc tính cho txtTongChietKhau
            txtTongChietKhau.TextBoxNumber._IsDecimal = true;
            txtTongChietKhau.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;
            //Đặt thuộc tính cho txtTongThue
            txtTongThue.TextBoxNumber._IsDecimal = true;
            txtTongThue.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;
            //Đặt thuộc tính cho txtTongChiPhi
            txtTongChiPhi.TextBoxNumber._IsDecimal = true;
            txtTongChiPhi.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;
            //Đặt thuộc tính cho txtTongCong
            txtTongCong.TextBoxNumber._IsDecimal = true;
            txtTongCong.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;
            //Đặt thuộc tính cho txtTongThueNK
            txtTongThueNK.TextBoxNumber._IsDecimal = true;
            txtTongThueNK.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;
            //Đặt thuộc tính cho txtTongThueTTDB
            txtTongThueTTDB.TextBoxNumber._IsDecimal = true;
            txtTongThueTTDB.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;
        }
        #endregion
    }
}
