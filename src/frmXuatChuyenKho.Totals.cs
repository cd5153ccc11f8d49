/*
 * Works on the detail grid of a stock issue/transfer voucher form: it sums amounts, shows stock on
 * hand, fills debit/credit account pairs, computes tax and prints the voucher. DinhKhoanTuDong and
 * TinhThue each handle one grid row, reading amount cells and writing account or tax cells of that
 * same row. The two dgrChiTiet handlers then rebuild the _cboDTTH list from whatever accounts the
 * row holds. Stock lookups depend on cbbKhoXuat holding a valid entry, and account defaults depend
 * on _dtDM_HHOA_TK being reloaded for the current item. InPhieu() picks a report file by voucher
 * type and hands off to InPhieu(string), which gathers grid data and header values and opens a
 * print form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IFS.Data;
using IFS.Data.Report;
using IFS.Util;
using IFS2008_Controls;
using IFS;

namespace VTHH {
    public partial class frmXuatChuyenKho : frmCNCT_VTHH_Parent {

        /// <summary>
        /// Tính tổng
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="maVTU">Mã vật tư để tính tổng</param>
        /// <param name="colName">Tên cột cần tính tổng</param>
        /// <returns>Tổng</returns>
        decimal TinhTong(DataTable dt, object maVTU, string colName, bool removeSepaNumber) {
            // Returns 0 for a null table; otherwise adds up the colName value of every row whose
            // MA_VTU equals maVTU. object.Equals means the key must match in both value and boxed
            // type, so an int 5 does not match the string "5".
            if(dt == null) {
                return 0;
            }
            decimal sum = 0;
            decimal tempSum = 0;
            foreach(DataRow dr in dt.Rows) {
                if(object.Equals(dr["MA_VTU"], maVTU)) {
                    // When removeSepaNumber is true, grouping separators are stripped before
                    // conversion so grouped text can be parsed; any value that still fails to
                    // convert counts as 0 instead of aborting the sum.
                    if(removeSepaNumber) {
                        try {
                            tempSum = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr[colName].ToString()));
                        } catch(Exception) {
                            tempSum = 0;
                        }
                    } else {
                        try {
                            tempSum = ConvertIFS.ToDecimal(dr[colName].ToString());
                        } catch(Exception) {
                            tempSum = 0;
                        }
                    }
                    // Example: rows (A,10), (B,5), (A,2.5) summed for A give 10 + 2.5 = 12.5.
                    sum += tempSum;
                }
            }
            return sum;
        }

        /// <summary>
        /// Refreshes txtCongGiaVon with the GIA_VON total of dgrChiTiet, computed by a two-argument
        /// TinhTong overload that takes the grid itself.
        /// </summary>
        private void TinhTong() {
            this.txtCongGiaVon.TextBoxNumber.Value = TinhTong(dgrChiTiet, "GIA_VON");
        }

        /// <summary>
        /// Shows the stock on hand for maVTU in lblSLTon. The quantity is queried only while
        /// cbbKhoXuat holds non-blank, validated text; otherwise 0 is shown. The year string goes
        /// through ConvertIFS.ToInt32 before the lookup.
        /// </summary>
        private void HienSoLuongTon(Label lblSLTon, object maVTU, object maKho, string nam) {
            decimal soLuongTon = 0;
            if(this.cbbKhoXuat.Text.Trim().Length > 0 && this.cbbKhoXuat.IsValidate) {
                soLuongTon = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, ConvertIFS.ToInt32(nam));
            }
            lblSLTon.Text = "Mã hàng: " + maVTU.ToString() + " tồn số lượng: " + tinhtongCellReadOnly(soLuongTon);
        }
        /// <summary>
        /// Variant that spreads the code, name and quantity over separate labels; the name always
        /// goes to the form's lblTenVTU. The quantity is formatted by a temporary
        /// IFS2008_TextBoxNumber set to TMONEY, so it gets that control's number format.
        /// </summary>
        private void HienSoLuongTon(Label lblMa, Label lblSLTon, object maVTU, string tenVTU, string maDVT, object maKho, string nam) {
            decimal soLuongTon = 0;
            if(this.cbbKhoXuat.Text.Trim().Length > 0 && this.cbbKhoXuat.IsValidate) {
                soLuongTon = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, ConvertIFS.ToInt32(nam));
            }
            lblMa.Text = maVTU.ToString();
            lblTenVTU.Text = tenVTU;
            IFS2008_Controls.IFS2008_TextBoxNumber n = new IFS2008_Controls.IFS2008_TextBoxNumber();
            n.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.TMONEY;
            n.Value = soLuongTon;
            lblSLTon.Text = n.Text;
            // Keeps the unit label right after the quantity: it is placed 1 pixel past lblSLTon's
            // right edge on the same Y, so it follows the label's current width.
            this.lblDonViTinhGoc.Location = new Point(lblSLTon.Location.X + lblSLTon.Width + 1, lblSLTon.Location.Y);
            this.lblDonViTinhGoc.Text = "(" + maDVT + ")";
        }
        /// <summary>
        /// Same guarded lookup as HienSoLuongTon, but returns the raw quantity, which is 0 when the
        /// issuing warehouse box is blank or invalid.
        /// </summary>
        private decimal TinhSoLuongTon(object maVTU, object maKho, string nam) {
            decimal soLuongTon = 0;
            if(this.cbbKhoXuat.Text.Trim().Length > 0 && this.cbbKhoXuat.IsValidate) {
                soLuongTon = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, ConvertIFS.ToInt32(nam));
            }
            return soLuongTon;
        }

        /// <summary>
        /// Fills the debit/credit account cells that belong to the edited amount column. It uses
        /// the posting rules of the chosen MA_PTNX entry, with the item's default accounts as
        /// fallbacks.
        /// </summary>
        private void DinhKhoanTuDong(IFS2008_DataGridView sender, int rowIndex, int colIndex, object maPTNX) {
            // Looks up the entry in the combo's own table; with no match, nothing in the row is
            // touched.
            DataRow[] drPTNX = this.cbbPTNX.dataTable.Select("MA_PTNX = '" + maPTNX.ToString() + "'");
            if(drPTNX.Length == 0) { return; }
            DataRow dr = drPTNX[0];
            DataGridViewRow row = sender.Rows[rowIndex];
            string key = sender.Columns[colIndex].Name;
            string maVTU = sender.Rows[rowIndex].Cells["MA_VTU"].Value.ToString();

            // Reloads the shared _dtDM_HHOA_TK for this row's item on every call, so the fallback
            // accounts below belong to the current row and not to a previously edited one.
            _dtDM_HHOA_TK = getDataIFS.GetDM_HHOA_TK(maVTU);
            // Each case follows one pattern. A zero or negative amount clears that column's pair
            // and returns. Otherwise CONGTHUC1 to CONGTHUC6 are scanned for the column name, and
            // the matching TK_NOn/TK_COn are copied. Some cases then apply item fallbacks that
            // depend on _NhapXuat. Columns outside these cases change nothing.
            switch(key) {
                case "TIEN_VON":
                    if(ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[key].Value.ToString())) <= 0) {
                        row.Cells["TKNO_TVON"].Value = "";
                        row.Cells["TKCO_TVON"].Value = "";
                        return;
                    }
                    // Cells are cleared on each non-matching formula and the loop stops at the
                    // first match, so the pair ends empty when none of the six match. Example: if
                    // CONGTHUC3 holds tien_von, upper-casing makes it equal TIEN_VON and
                    // TK_NO3/TK_CO3 are copied; slots 1 and 2 only cleared the cells first.
                    for(int i = 0; i < 6; i++) {
                        if(dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == key) {
                            row.Cells["TKNO_TVON"].Value = dr["TK_NO" + (i + 1).ToString()];
                            row.Cells["TKCO_TVON"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        } else {
                            row.Cells["TKNO_TVON"].Value = "";
                            row.Cells["TKCO_TVON"].Value = "";
                        }
                    }
                    // For _NhapXuat 'N', an empty debit falls back to the item's TKGIAVON; the
                    // credit stays as the rule set it.
                    if(_dtDM_HHOA_TK.Rows.Count > 0 && row.Cells["TKNO_TVON"].Value.ToString().Length == 0 && this._NhapXuat == 'N') {
                        row.Cells["TKNO_TVON"].Value = this._dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                    }
                    break;
                // GIA_VON writes to the same TVON account pair as TIEN_VON, so whichever of the
                // two columns was edited last decides those cells.
                case "GIA_VON":
                    if(ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[key].Value.ToString())) <= 0) {
                        row.Cells["TKNO_TVON"].Value = "";
                        row.Cells["TKCO_TVON"].Value = "";
                        return;
                    }
                    for(int i = 0; i < 6; i++) {
                        if(dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == key) {
                            row.Cells["TKNO_TVON"].Value = dr["TK_NO" + (i + 1).ToString()];
                            row.Cells["TKCO_TVON"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        } else {
                            row.Cells["TKNO_TVON"].Value = "";
                            row.Cells["TKCO_TVON"].Value = "";
                        }
                    }
                    // Fallbacks apply only when _NhapXuat is not 'N'. If both accounts are empty,
                    // both become TKGIAVON; if a debit was found but the credit is empty, only the
                    // credit is filled.
                    if(_dtDM_HHOA_TK.Rows.Count > 0) {
                        if(row.Cells["TKNO_TVON"].Value.ToString().Length == 0 && row.Cells["TKCO_TVON"].Value.ToString().Length == 0) {
                            if(this._NhapXuat != 'N') {
                                row.Cells["TKNO_TVON"].Value = this._dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                                row.Cells["TKCO_TVON"].Value = this._dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                            }
                        } else if(row.Cells["TKCO_TVON"].Value.ToString().Length == 0 && this._NhapXuat != 'N') {
                            row.Cells["TKCO_TVON"].Value = this._dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                        }
                    }
                    break;
                case "TIEN_BAN":
                    if(ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[key].Value.ToString())) <= 0) {
                        row.Cells["TKNO_TBAN"].Value = "";
                        row.Cells["TKCO_TBAN"].Value = "";
                        return;
                    }

                    for(int i = 0; i < 6; i++) {
                        if(dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == key) {

                            row.Cells["TKNO_TBAN"].Value = dr["TK_NO" + (i + 1).ToString()];
                            row.Cells["TKCO_TBAN"].Value = dr["TK_CO" + (i + 1).ToString()];

                            break;
                        } else {
                            row.Cells["TKNO_TBAN"].Value = "";
                            row.Cells["TKCO_TBAN"].Value = "";
                        }
                    }
                    // When a rule gave a debit and _NhapXuat is not 'N', the credit is replaced by
                    // the item's TKDTHU, even if the rule supplied one.
                    if(_dtDM_HHOA_TK.Rows.Count > 0 && row.Cells["TKNO_TBAN"].Value.ToString().Length > 0 && this._NhapXuat != 'N') {
                        row.Cells["TKCO_TBAN"].Value = this._dtDM_HHOA_TK.Rows[0]["TKDTHU"];
                    }
                    break;

                // TIEN_GGIA, TIEN_LPHI, TIEN_CK and TIEN_THUE use only the rule accounts, with no
                // item fallback.
                case "TIEN_GGIA":
                    if(ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[key].Value.ToString())) <= 0) {
                        row.Cells["TKNO_GGIA"].Value = "";
                        row.Cells["TKCO_GGIA"].Value = "";
                        return;
                    }
                    for(int i = 0; i < 6; i++) {
                        if(dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == key) {
                            row.Cells["TKNO_GGIA"].Value = dr["TK_NO" + (i + 1).ToString()];
                            row.Cells["TKCO_GGIA"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        } else {
                            row.Cells["TKNO_GGIA"].Value = "";
                            row.Cells["TKCO_GGIA"].Value = "";
                        }
                    }
                    break;
                case "TIEN_LPHI":
                    if(ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[key].Value.ToString())) <= 0) {
                        row.Cells["TKNO_LPHI"].Value = "";
                        row.Cells["TKCO_LPHI"].Value = "";
                        return;
                    }
                    for(int i = 0; i < 6; i++) {
                        if(dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == key) {
                            row.Cells["TKNO_LPHI"].Value = dr["TK_NO" + (i + 1).ToString()];
                            row.Cells["TKCO_LPHI"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        } else {
                            row.Cells["TKNO_LPHI"].Value = "";
                            row.Cells["TKCO_LPHI"].Value = "";
                        }
                    }
                    break;
                case "CPHI_KHAC":
                    if(ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[key].Value.ToString())) <= 0) {
                        row.Cells["TKNO_CPHI"].Value = "";
                        row.Cells["TKCO_CPHI"].Value = "";
                        return;
                    }
                    for(int i = 0; i < 6; i++) {
                        if(dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == key) {
                            row.Cells["TKNO_CPHI"].Value = dr["TK_NO" + (i + 1).ToString()];
                            row.Cells["TKCO_CPHI"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        } else {
                            row.Cells["TKNO_CPHI"].Value = "";
                            row.Cells["TKCO_CPHI"].Value = "";
                        }
                    }
                    // For _NhapXuat 'N', an empty other-cost debit defaults to TKGIAVON.
                    if(_dtDM_HHOA_TK.Rows.Count > 0 && row.Cells["TKNO_CPHI"].Value.ToString().Length == 0 && this._NhapXuat == 'N') {
                        row.Cells["TKNO_CPHI"].Value = this._dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                    }
                    break;
                case "TIEN_CK":
                    if(ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[key].Value.ToString())) <= 0) {
                        row.Cells["TKNO_CK"].Value = "";
                        row.Cells["TKCO_CK"].Value = "";
                        return;
                    }
                    for(int i = 0; i < 6; i++) {
                        if(dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == key) {
                            row.Cells["TKNO_CK"].Value = dr["TK_NO" + (i + 1).ToString()];
                            row.Cells["TKCO_CK"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        } else {
                            row.Cells["TKNO_CK"].Value = "";
                            row.Cells["TKCO_CK"].Value = "";
                        }
                    }
                    break;
                case "TIEN_THUE":
                    if(ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[key].Value.ToString())) <= 0) {
                        row.Cells["TKNO_VAT"].Value = "";
                        row.Cells["TKCO_VAT"].Value = "";
                        return;
                    }
                    for(int i = 0; i < 6; i++) {
                        if(dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == key) {
                            row.Cells["TKNO_VAT"].Value = dr["TK_NO" + (i + 1).ToString()];
                            row.Cells["TKCO_VAT"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        } else {
                            row.Cells["TKNO_VAT"].Value = "";
                            row.Cells["TKCO_VAT"].Value = "";
                        }
                    }

                    break;
                case "TIENTHUENK":
                    if(ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[key].Value.ToString())) <= 0) {
                        row.Cells["TKNO_TNK"].Value = "";
                        row.Cells["TKCO_TNK"].Value = "";
                        return;
                    }
                    for(int i = 0; i < 6; i++) {
                        if(dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == key) {
                            row.Cells["TKNO_TNK"].Value = dr["TK_NO" + (i + 1).ToString()];
                            row.Cells["TKCO_TNK"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        } else {
                            row.Cells["TKNO_TNK"].Value = "";
                            row.Cells["TKCO_TNK"].Value = "";
                        }
                    }
                    // Here the debit defaults to TKGIAVON only when the rule left it empty but did
                    // give a credit, and only for _NhapXuat 'N'.
                    if(_dtDM_HHOA_TK.Rows.Count > 0 && row.Cells["TKNO_TNK"].Value.ToString().Length == 0 && row.Cells["TKCO_TNK"].Value.ToString().Length > 0) {
                        if(this._NhapXuat == 'N') {
                            row.Cells["TKNO_TNK"].Value = this._dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                        }
                    }
                    break;
                case "TIEN_TTTDB":
                    if(ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[key].Value.ToString())) <= 0) {
                        row.Cells["TKNO_TTTDB"].Value = "";
                        row.Cells["TKCO_TTTDB"].Value = "";
                        return;
                    }
                    for(int i = 0; i < 6; i++) {
                        if(dr["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == key) {
                            row.Cells["TKNO_TTTDB"].Value = dr["TK_NO" + (i + 1).ToString()];
                            row.Cells["TKCO_TTTDB"].Value = dr["TK_CO" + (i + 1).ToString()];
                            break;
                        } else {
                            row.Cells["TKNO_TTTDB"].Value = "";
                            row.Cells["TKCO_TTTDB"].Value = "";
                        }
                    }
                    // Same fallback as TIEN_VON: with _NhapXuat 'N', an empty debit takes
                    // TKGIAVON.
                    if(_dtDM_HHOA_TK.Rows.Count > 0 && row.Cells["TKNO_TTTDB"].Value.ToString().Length == 0 && this._NhapXuat == 'N') {
                        row.Cells["TKNO_TTTDB"].Value = this._dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                    }
                    break;
            }
        }

        /// <summary>
        /// Recomputes TIEN_THUE for one row by evaluating the tax formula stored for the row's
        /// MA_THUE; an unknown code sets the tax to 0.
        /// </summary>
        private void TinhThue(IFS2008_DataGridView sender, int rowIndex, int colIndex) {
            DataGridViewRow row = sender.Rows[rowIndex];
            DataTable dtCongThuc = getDataIFS.GetDM_THUE_By_MA_THUE(row.Cells["MA_THUE"].Value);
            if(dtCongThuc.Rows.Count > 0) {
                string congThuc = dtCongThuc.Rows[0]["CONGTHUC"].ToString();
                // Variables for the formula are keyed by column name, and each cell is stripped of
                // separators and converted to decimal.
                Dictionary<string, decimal> param = new Dictionary<string, decimal>();
                param.Add("TIEN_HANG", ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString())));
                param.Add("TIEN_CK", ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_CK"].Value.ToString())));
                // TIEN_GGIA may be missing from the grid layout; in that case it is still passed,
                // as 0, so the dictionary always holds the same five names.
                if(dgrChiTiet.Columns.Contains("TIEN_GGIA")) {
                    param.Add("TIEN_GGIA", ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_GGIA"].Value.ToString())));
                } else {
                    param.Add("TIEN_GGIA", 0);
                }
                param.Add("TIENTHUENK", ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIENTHUENK"].Value.ToString())));
                param.Add("TIEN_TTTDB", ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_TTTDB"].Value.ToString())));

                // The result goes through tinhtongCellReadOnly before being stored in the cell.
                row.Cells["TIEN_THUE"].Value = tinhtongCellReadOnly(UtilVTHH.TinhBieuThuc(congThuc, param));
            } else {
                row.Cells["TIEN_THUE"].Value = 0;
            }
        }
        /// <summary>
        /// Flips the visibility of the two TVON account columns; each call inverts the current
        /// state, so calling twice restores it.
        /// </summary>
        void AnHienCotDinhKhoan() {
            List<String> list = new List<string>() { "TKNO_TVON", "TKCO_TVON" };
            foreach(String item in list) {
                dgrChiTiet.Columns[item].Visible = !dgrChiTiet.Columns[item].Visible;
            }
        }
        /// <summary>
        /// Returns true when a DM_CTUKT row exists whose TK_LQUAN equals maTK1, whose MA_CTU equals
        /// loaiCTU, and whose comma-separated TK_TRUNG list contains maTK2.
        /// </summary>
        bool TaiKhoanTrung(string loaiCTU, string maTK1, string maTK2) {
            // Uses the PostgreSQL ~ regex operator with anchors. The four alternatives match maTK2
            // as the whole list, or as its first, a middle or its last item. Example: TK_TRUNG
            // 111,112,131 with maTK2 112 hits ^.+,112,.+$, while 1121 matches none. Null arguments
            // become empty strings and single quotes are doubled.
            string sql = string.Format("SELECT COUNT('') > 0 FROM \"DM_CTUKT\" WHERE \"TK_LQUAN\" ~'^{0}$' AND \"TK_TRUNG\" ~'^{1}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$' AND \"MA_CTU\" ~'^{2}$'", (maTK1 ?? "").Replace("'", "''"), (maTK2 ?? "").Replace("'", "''"), (loaiCTU ?? "").Replace("'", "''"));
            DataTable dt = m_getData.GetDataTableBySql(sql);
            // The SELECT yields one boolean cell; an empty result or an unparsable value falls
            // into the catch and reads as false.
            try {
                return Convert.ToBoolean(dt.Rows[0][0].ToString());
            } catch {
                return false;
            }
        }

        #region Event of dgrChiTiet
        /// <summary>
        /// Reacts only to edits in one of the 18 account columns, and does nothing while
        /// hande_CellValueChanged_CbbTK_NO_CO is set.
        /// </summary>
        private void dgrChiTiet_CellValueChanged_CbbTK_NO_CO(object sender, DataGridViewCellEventArgs e) {
            if(hande_CellValueChanged_CbbTK_NO_CO) { return; }
            IFS2008_DataGridView dgrSender = (sender as IFS2008_DataGridView);
            DataGridViewRow row = dgrSender.Rows[e.RowIndex];
            string[] colVisible = new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            foreach(string colName in colVisible) {
                if(colName == dgrSender.Columns[e.ColumnIndex].Name) {
                    // Joins every non-blank account in the row, trimmed, with commas. Example:
                    // TKNO_TVON 632 and TKCO_TVON 156, with the rest blank, give 632,156 once the
                    // trailing comma is removed.
                    string str = "";
                    foreach(string col in colVisible) {
                        object temp = row.Cells[col].Value;
                        if(temp.ToString().Trim().Length > 0) {
                            str += temp.ToString().Trim() + ",";
                        }
                    }
                    if(str.Length > 0) {
                        str = str.Remove(str.Length - 1);
                    }
                    // The _cboDTTH list is reloaded for these accounts, and a MA_DTTH value that
                    // is no longer in it is cleared to DBNull, so the row cannot keep a code the
                    // new accounts don't offer.
                    this._cboDTTH.dataTable = getDatatableDTTH_ByMA_TK(str);
                    if(!this._cboDTTH.checkValue(dgrSender.Rows[e.RowIndex].Cells["MA_DTTH"].Value.ToString())) {
                        dgrSender.Rows[e.RowIndex].Cells["MA_DTTH"].Value = DBNull.Value;
                    }
                    // Once the edited column is found the work is done; the outer loop only tests
                    // membership.
                    break;
                }
            }
        }
        /// <summary>
        /// Rebuilds the same account list and _cboDTTH data when the user enters the MA_DTTH cell,
        /// so its choices match the row's current accounts even if no account edit fired the
        /// handler above. Header cells (row -1) are ignored.
        /// </summary>
        private void dgrChiTiet_CellEnter_ColumnMA_DTTH(object sender, DataGridViewCellEventArgs e) {
            if(e.RowIndex == -1) { return; }
            if(this.dgrChiTiet.Columns[e.ColumnIndex].Name == "MA_DTTH") {
                string[] colVisible = new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
                DataGridViewRow row = this.dgrChiTiet.Rows[e.RowIndex];
                string str = "";
                foreach(string col in colVisible) {
                    object temp = row.Cells[col].Value;
                    if(temp.ToString().Trim().Length > 0) {
                        str += temp.ToString().Trim() + ",";
                    }
                }
                if(str.Length > 0) {
                    str = str.Remove(str.Length - 1);
                }
                this._cboDTTH.dataTable = getDatatableDTTH_ByMA_TK(str);
                if(!this._cboDTTH.checkValue(dgrChiTiet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString())) {
                    dgrChiTiet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = DBNull.Value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Hàm chuẩ bị dữ liệu và hiển thị phiếu in
        /// </summary>
        /// <param name="strFileRPT">Url của file rpt</param>
        void InPhieu(string strFileRPT) {
            // Nothing is printed when the grid's DataTable has no rows.
            DataTable dtSource = (dgrChiTiet.DataSource as DataTable);
            if(dtSource.Rows.Count == 0) { return; }
            this.Cursor = Cursors.WaitCursor;
            DataRPTIFS dataRPT = new DataRPTIFS();
            DataTable dtPhapNhan = null;
            string tenLoaiCT = this.cbbLoaiCT.Text;
            DataTable dtDonVi = null;
            DataTable dtKho = null;
            string diaChiKho = "";

            // param feeds the print form itself, while dataRPT.Params and ParamsHT go to the
            // report.
            Dictionary<string, object> param = new Dictionary<string, object>();

            dataRPT.FileNameRPT = strFileRPT; //Thay đổi đường dẫn vào file Report khi thay đổi Report

            (dgrChiTiet.DataSource as DataTable).AcceptChanges();
            // AcceptChanges first commits pending grid edits so the copy holds current values. The
            // report then works on the copy, so the decimal conversion below leaves the grid's
            // data untouched.
            dtSource = (dgrChiTiet.DataSource as DataTable).Copy();
            dataRPT.ConvertToDecimal(ref dtSource, new string[] { "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", "SO_LUONG", "DON_GIA1", "GIA_VON", "DGIA_VON" });

            dtPhapNhan = getDataIFS.GetDTPhapNhan(this.cbbDTPhapNhan.Text);
            // Receiver name, address, code, phone and VAT number come from the first legal-entity
            // row; DBNull columns and a missing entity both give empty strings.
            if(dtPhapNhan.Rows.Count > 0) {
                param.Add("NGUOINHANHANG", dtPhapNhan.Rows[0]["TEN_DTPN"] == DBNull.Value ? "" : dtPhapNhan.Rows[0]["TEN_DTPN"].ToString());
                param.Add("DIACHINGUOINHAN", dtPhapNhan.Rows[0]["DIA_CHI"] == DBNull.Value ? "" : dtPhapNhan.Rows[0]["DIA_CHI"].ToString());
                param.Add("MA_DTPN", dtPhapNhan.Rows[0]["MA_DTPN"] == DBNull.Value ? "" : dtPhapNhan.Rows[0]["MA_DTPN"].ToString());
                param.Add("SoDienThoai", dtPhapNhan.Rows[0]["DIEN_THOAI"] == DBNull.Value ? "" : dtPhapNhan.Rows[0]["DIEN_THOAI"].ToString());
                param.Add("MaSoThueVAT", dtPhapNhan.Rows[0]["MASO_VAT"] == DBNull.Value ? "" : dtPhapNhan.Rows[0]["MASO_VAT"].ToString());
            } else {
                param.Add("NGUOINHANHANG", "");
                param.Add("DIACHINGUOINHAN", "");
                param.Add("MA_DTPN", "");
                param.Add("SoDienThoai", "");
                param.Add("MaSoThueVAT", "");
            }
            param.Add("MA_KHO", this.cbbKhoXuat.Text);
            param.Add("TENKHONHAP", this.cbbKhoXuat.col2ListviewValue == null ? "" : this.cbbKhoXuat.col2ListviewValue);
            // The warehouse address is read from DM_KHO by the combo text, with quotes doubled; if
            // no row is found, it stays empty.
            dtKho = getDataIFS.GetTable("DM_KHO", "\"MA_KHO\" = '" + this.cbbKhoXuat.Text.Replace("'", "''") + "'", new string[] { "DIA_CHI" });
            if(dtKho.Rows.Count > 0) {
                diaChiKho = dtKho.Rows[0]["DIA_CHI"].ToString();
            }
            param.Add("DIADIEMNHAP", diaChiKho);
            // SOTIENCHU takes the current txtCongGiaVon value, so that total must be up to date
            // before printing.
            param.Add("SOTIENCHU", this.txtCongGiaVon.TextBoxNumber.Value);

            // Tham số mặc định bắt buộc
            dataRPT.Params.Add("NGAYKY", new DateTime(1970, 1, 1));
            // Data TT chưa ghi
            dataRPT.DataTableDetail = dtSource;

            dataRPT.Params.Add("SDungNgonNhuMB", true);
            dataRPT.Params.Add("SO_CTU", this.txtSoPhieuXuat.Text);
            dataRPT.Params.Add("LIDO", this.txtDienGiai.Text);
            dataRPT.Params.Add("USER_FULLNAME", getDataIFS.GetFullName(IFS2008_Controls.frmParent.m_strUserID));
            dataRPT.Params.Add("THUKHO", "");

            dataRPT.Params.Add("NUMBER_SEPARATOR", IFS2008_Controls.frmParent.m_strSepaNumber);
            dataRPT.Params.Add("DECIMAL_SYMBOL", IFS2008_Controls.frmParent.m_strDecimal);
            dataRPT.Params.Add("NGAYXUATNHAP", txtNgayNhapXuat.GetValueDefaul());
            // Tham số hệ thống bắt buộc chứa IFS
            dtDonVi = GetDonVi(IFS2008_Controls.frmParent.m_strConDBSYS, IFS2008_Controls.frmParent.m_strMaDV);
            // Every column of the first unit row becomes a system parameter named after that
            // column.
            if(dtDonVi.Rows.Count > 0) {
                for(int i = 0; i < dtDonVi.Columns.Count; i++) {
                    dataRPT.ParamsHT.Add(dtDonVi.Columns[i].ColumnName, dtDonVi.Rows[0][i].ToString());
                }
            }
            // The wait cursor covers only data preparation; it is reset before the print form
            // opens.
            this.Cursor = Cursors.Default;

            // Receipts ('N') open frmInBS_NHH with blank NO and CO. Other vouchers open
            // frmInBS_XHH, with NO and CO listing the distinct TKNO_TVON and TKCO_TVON accounts in
            // the detail rows, and also pass LIDO in param.
            if(this.NHAP_XUAT == 'N') {  //[NH]

                frmInBS_NHH frm = new frmInBS_NHH(true);
                #region Set thuộc tính của BC
                dataRPT.Params.Add("NO", "");
                dataRPT.Params.Add("CO", "");

                // gán datarpt cho report
                frm._dataRPT = dataRPT;
                frm._param = param;
                // xử lý role
                frm.frmParentDM = this.ParentForm;
                // The form is shown non-modally as an MDI child of this form's parent, so the
                // method returns at once.
                frm.MdiParent = this.ParentForm;
                #endregion
                frm.Show();
            }
            else {
                frmInBS_XHH frm = new frmInBS_XHH();

                #region Set thuộc tính của BC
                Dictionary<string, System.Collections.ArrayList> distinctItemsInDataTable = UtilVTHH.getDistinctItemInDataTable(dataRPT.DataTableDetail, "TKNO_TVON", "TKCO_TVON");
                dataRPT.Params.Add("NO", UtilVTHH.GetStringDistinctItem(distinctItemsInDataTable, "TKNO_TVON"));
                dataRPT.Params.Add("CO", UtilVTHH.GetStringDistinctItem(distinctItemsInDataTable, "TKCO_TVON"));
                // gán datarpt cho report
                frm._dataRPT = dataRPT;
                param.Add("LIDO", this.txtDienGiai.Text);
                frm._param = param;
                // xử lý role
                frm.frmParentDM = this.ParentForm;
                frm.MdiParent = this.ParentForm;
                #endregion
                frm.Show();
            }
        }
        /// <summary>
        /// Chooses the report file from LoaiCTU: VT1 and VT2 print the receipt layout, VT3 to VT5
        /// the issue layout. Any other type, or an empty grid, prints nothing.
        /// </summary>
        void InPhieu() {
            DataTable dtSource = (dgrChiTiet.DataSource as DataTable);
            if(dtSource.Rows.Count == 0) { return; }
            switch(this.LoaiCTU) {
                //Phiếu nhập kho
                case "VT1":
                case "VT2":
                    InPhieu("\\RPT\\VTHH\\PhieuNhapKho.rpt");
                    break;

                //Phiếu xuất kho
                case "VT3":
                case "VT4":
                case "VT5":
                    InPhieu("\\RPT\\VTHH\\PhieuXuatKho.rpt");
                    break;
            }
        }
    }
}
