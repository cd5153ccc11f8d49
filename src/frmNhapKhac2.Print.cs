/*
 * Keeps the detail grid's amounts, lookup lists and printout in line with the header settings of
 * this stock voucher form. ThayDoiNgoaiTeVaTyGia recomputes each grid row from quantity, unit
 * price, the tax code's VAT-inclusive flag, the rate in txtTyGiaTT and the row's percentages,
 * writes the results back to the cells, and then calls TinhTong once. The two MA_DTTH handlers
 * rebuild the _cboDTTH list from the account codes in the row whenever an account cell changes or
 * the MA_DTTH cell is entered. InPhieu picks a report file from LoaiCTU, copies the grid table,
 * fills report parameters and opens a print form; for NHAP_XUAT 'N' it also uses GetTableNO_CO to
 * add the debit and credit account lists. The remaining helpers check keys against the database,
 * create random primary keys, attach list combo boxes to grid columns and wire lookup delegates on
 * header controls.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using IFS.Data.Report;

using IFS;

namespace VTHH
{
    public partial class frmNhapKhac2 : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Gives the rate box and each header total box decimal input, with the number of digits
        /// after the decimal point taken from ApterDecimal.TYGIA. The totals use that rate
        /// precision as well, not a separate amount precision.
        /// </summary>
        private void SetTextBoxNhapNgoaiTe()
        {
            txtTyGiaHT.TextBoxNumber._IsDecimal = true;
            txtTyGiaHT.TextBoxNumber._NumOfAfterDigitDecimal = IFS2008_Controls.ApterDecimal.TYGIA;
            txtTyGiaTT.TextBoxNumber._IsDecimal = true;
            txtTyGiaTT.TextBoxNumber._NumOfAfterDigitDecimal = IFS2008_Controls.ApterDecimal.TYGIA;
            txtTongTienHang.TextBoxNumber._IsDecimal = true;
            txtTongTienHang.TextBoxNumber._NumOfAfterDigitDecimal = IFS2008_Controls.ApterDecimal.TYGIA;
            txtTongChietKhau.TextBoxNumber._IsDecimal = true;
            txtTongChietKhau.TextBoxNumber._NumOfAfterDigitDecimal = IFS2008_Controls.ApterDecimal.TYGIA;
            txtTongThue.TextBoxNumber._IsDecimal = true;
            txtTongThue.TextBoxNumber._NumOfAfterDigitDecimal = IFS2008_Controls.ApterDecimal.TYGIA;
            txtTongChiPhi.TextBoxNumber._IsDecimal = true;
            txtTongChiPhi.TextBoxNumber._NumOfAfterDigitDecimal = IFS2008_Controls.ApterDecimal.TYGIA;
            txtTongCong.TextBoxNumber._IsDecimal = true;
            txtTongCong.TextBoxNumber._NumOfAfterDigitDecimal = IFS2008_Controls.ApterDecimal.TYGIA;
            txtTongThueNK.TextBoxNumber._IsDecimal = true;
            txtTongThueNK.TextBoxNumber._NumOfAfterDigitDecimal = IFS2008_Controls.ApterDecimal.TYGIA;
            txtTongThueTTDB.TextBoxNumber._IsDecimal = true;
            txtTongThueTTDB.TextBoxNumber._NumOfAfterDigitDecimal = IFS2008_Controls.ApterDecimal.TYGIA;
        }
        /// <summary>
        /// Works in two modes. When the sender is the checkbox, it switches the unit price editor
        /// and the currency controls, sets every DON_GIA1 cell to zero and returns. For any other
        /// sender, it recomputes every row with the current rate and then refreshes the totals.
        /// </summary>
        private void ThayDoiNgoaiTeVaTyGia(object sender)
        {
            IFS2008_Controls.DataGridViewTextBoxNumberEditingControl txtDonGia1 = null;

            // The editor is taken from the column's CellTemplate, so the type and length set below
            // apply to every DON_GIA1 cell, not just one.
            txtDonGia1 = ((IFS2008_Controls.DataGridViewTextboxNumberCell)dgrChiTiet.Columns["DON_GIA1"].CellTemplate).m_ctr;

            decimal dDonGia = 0, dSoLuong = 0, dThanhTien = 0, dTienThueNhapKhau = 0, dTienThueTTDB = 0, dTienChietKhau = 0, dTienHang = 0, dTienVon = 0, dTienBan = 0,
                dThueNhapKhau = 0, dThueTTDB = 0, dTyLeCK = 0, dChiPhiKhac = 0, TyGiaTT = 0;

            object objMaThue = null;
            decimal decThueVatXuat = 0;
            bool IsVatTiep = false;
            DataRow[] arrdr = null;

            // The check compares exact types, so a subclass of IFS2008_CheckBox falls through to
            // the recalculation branch.
            if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_CheckBox))
            {
                if (chkNgoaiTe.Checked == true)
                {
                    // When the box is checked, unit prices are entered as TienTe-type numbers, and
                    // the currency code, rate and THANH_TIEN column become available.
                    txtDonGia1.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.TienTe;
                    txtDonGia1._MaxLength = IFS2008_Controls.OverDecimal.GIA;
                    txtDonGia1.IsShowMessage = false;

                    //tyGia tt
                    cbbMaNTE.Enabled = chkNgoaiTe.Enabled;
                    txtTyGiaTT.Enabled = chkNgoaiTe.Enabled;

                    dgrChiTiet.Columns["THANH_TIEN"].Visible = true;
                }
                else
                {
                    txtDonGia1.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.DonGia;
                    txtDonGia1._MaxLength = IFS2008_Controls.OverDecimal.GIA;
                    txtDonGia1.IsShowMessage = false;

                    cbbMaNTE.Enabled = false;
                    txtTyGiaTT.Enabled = false;

                    dgrChiTiet.Columns["THANH_TIEN"].Visible = false;

                    //tyGia tt
                    cbbMaNTE.Text = "";
                    txtTyGiaTT.TextBoxNumber.Text = "";
                }

                // Each row's price is set to zero, and then the CellEndEdit handler is called
                // directly as if the user had finished editing that cell. This lets the row's
                // derived amounts be recomputed through the normal edit path.
                int indexColDonGia = dgrChiTiet.Columns["DON_GIA1"].Index;
                foreach (DataGridViewRow dr in dgrChiTiet.Rows)
                {
                    dr.Cells[indexColDonGia].Value = 0;
                    dgrChiTiet_CellEndEdit(dgrChiTiet, new DataGridViewCellEventArgs(indexColDonGia, dr.Index));
                }

                return;
            }

            // The rate is read once before the loop, so all rows use the same value.
            TyGiaTT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
            foreach (DataGridViewRow dr in dgrChiTiet.Rows)
            {
                objMaThue = dr.Cells["MA_THUE"].Value;
                decThueVatXuat = 0;
                IsVatTiep = false;

                // Looks up the row's tax code in the tax list; single quotes are doubled so the
                // Select filter stays valid. If no row matches, IsVatTiep stays false and the
                // price is treated as excluding VAT.
                arrdr = _cboDM_THUE.dataTable.Select("MA_THUE = '" + objMaThue.ToString().Replace("'", "''") + "'");
                if (arrdr.Length > 0)
                {
                    IsVatTiep = ConvertIFS.ToBoolean(arrdr[0]["VAT_TTIEP"].ToString());
                }

                dSoLuong = ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(dr.Cells["SO_LUONG"].Value.ToString()));
                dDonGia = ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(dr.Cells["DON_GIA1"].Value.ToString()));
                // All four amounts start from quantity times unit price. For example, 10 × 11
                // gives 110.
                dTienHang = dSoLuong * dDonGia;
                dTienVon = dTienHang;
                dTienBan = dTienHang;
                dThanhTien = dTienHang;

                if (IsVatTiep == true)
                {
                    decThueVatXuat = ConvertIFS.ToDecimal(arrdr[0]["THUE_XUAT"].ToString());
                    // Removes the VAT from a VAT-inclusive amount. With 110 and a VAT rate of 10,
                    // the result is 110 × 100 / 110 = 100.
                    dTienVon = dTienHang * 100 / (100 + decThueVatXuat); //Gía chưa thuế
                    dTienBan = dTienVon;
                }
                else
                {
                    dTienVon = dTienHang;
                    dTienBan = dTienVon;
                }

                // Converts by the rate: a row amount of 100 at rate 25 becomes 2500. dThanhTien
                // keeps the VAT-inclusive base, but dTienVon and dTienBan hold the amount without
                // VAT.
                if (chkNgoaiTe.Checked == true)
                {
                    dThanhTien *= TyGiaTT;
                    dTienVon *= TyGiaTT;
                    dTienBan *= TyGiaTT;
                }

                // Import duty is taken on dThanhTien, and the special tax is taken on that base
                // plus the duty. With a base of 1000, duty of 10 and special tax of 20, the duty
                // is 100 and the special tax is (1000 + 100) × 20 / 100 = 220.
                if (chkXuatNhapKhau.Checked == true)
                {
                    dThueNhapKhau = ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(dr.Cells["THUEXUATNK"].Value.ToString()));
                    dThueTTDB = ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(dr.Cells["THUETTDB"].Value.ToString()));
                    dTienThueNhapKhau = dThanhTien * dThueNhapKhau / 100;
                    dTienThueTTDB = (dThanhTien + dThanhTien * dThueNhapKhau / 100) * dThueTTDB / 100;
                    dr.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(dTienThueNhapKhau);
                    dr.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(dTienThueTTDB);
                }

                //Chiết khấu.    
                dTyLeCK = ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(dr.Cells["TYLE_CK"].Value.ToString()));
                // The discount percentage applies to the amount without VAT, after conversion:
                // 1000 at 5 gives 50.
                dTienChietKhau = dTienVon * dTyLeCK / 100;
                dr.Cells["TIEN_CK"].Value = tinhtongCellReadOnly((dTienVon) * dTyLeCK / 100);

                dr.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(dThanhTien);
                dChiPhiKhac = ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(dr.Cells["CPHI_KHAC"].Value.ToString()));

                // Runs the row's tax step only after the row's TIEN_HANG and TIEN_CK cells have
                // been written in this pass.
                TinhThue(dgrChiTiet, dr.Index, 0);

                // Import vouchers ('N') write the total into TIEN_VON, and other vouchers write it
                // into TIEN_BAN. With the figures above plus other costs of 30, the total is 1000
                // + 100 + 220 + 30 − 50 = 1300.
                if (NHAP_XUAT == 'N')
                {
                    dTienVon = dTienVon + dTienThueNhapKhau + dTienThueTTDB + dChiPhiKhac - dTienChietKhau;
                    dr.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(dTienVon);
                }
                else
                {
                    dTienBan = dTienBan + dTienThueNhapKhau + dTienThueTTDB + dChiPhiKhac - dTienChietKhau;
                    dr.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(dTienBan);
                }
            }
            // The header totals are refreshed once, after every row has been updated.
            TinhTong();
        }
        /// <summary>
        /// Responds to edits in any of the 18 account columns. It joins the row's non-blank account
        /// codes into a comma list, reloads the _cboDTTH list for those accounts, and clears
        /// MA_DTTH when its value is not in the new list. The flag checked first switches the
        /// handler off completely.
        /// </summary>
        private void dgrChiTiet_CellValueChanged_CbbTK_NO_CO(object sender, DataGridViewCellEventArgs e)
        {
            if(hande_CellValueChanged_CbbTK_NO_CO)
            {
                return;
            }

            IFS2008_Controls.IFS2008_DataGridView dgrTemp = (sender as IFS2008_Controls.IFS2008_DataGridView);
            DataGridViewRow dgrow = dgrTemp.Rows[e.RowIndex];

            // Each name here must match a grid column; Cells[name] throws for an unknown column
            // name.
            string[] strTK = { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB","TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            foreach (string TK in strTK)
            {
                // The outer loop only checks whether the edited column is an account column; the
                // break stops it after one rebuild.
                if (TK == dgrTemp.Columns[e.ColumnIndex].Name)
                {
                    string strMaTK = "";
                    foreach (string tenCot in strTK)
                    {
                        object objMa_TK = (dgrow.Cells[tenCot].Value);
                        if (objMa_TK.ToString().Trim().Length > 0)
                        {
                            // Accounts "152" and "331" give "152,331," here, and the trailing
                            // comma is removed below. When no accounts are filled in, an empty
                            // string is passed on.
                            strMaTK = strMaTK + objMa_TK.ToString().Trim() + ",";
                        }
                    }
                    if (strMaTK.Length > 0)
                    {
                        strMaTK = strMaTK.Remove(strMaTK.Length - 1);
                    }

                    _cboDTTH.dataTable = getDatatableDTTH_ByMA_TK(strMaTK);

                    if (!_cboDTTH.checkValue(dgrTemp.Rows[e.RowIndex].Cells["MA_DTTH"].Value.ToString()))
                    {
                        dgrTemp.Rows[e.RowIndex].Cells["MA_DTTH"].Value = DBNull.Value;
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Does the same list rebuild as the value-changed handler, but when the user enters the
        /// MA_DTTH cell. That way the dropdown reflects the current accounts even if no account
        /// cell fired a change. Header-row events (row index -1) are ignored.
        /// </summary>
        private void dgrChiTiet_CellEnter_ColumnMA_DTTH(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1) { return; }

            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "MA_DTTH")
            {
                string[] strTK = new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
                DataGridViewRow dgrow = dgrChiTiet.Rows[e.RowIndex];
                string tk = "";
                foreach (string s in strTK)
                {
                    object objMa_TK = (dgrow.Cells[s].Value);
                    if (objMa_TK.ToString().Trim().Length > 0)
                    {
                        tk = tk + objMa_TK.ToString().Trim() + ",";
                    }
                }
                if (tk.Length > 0)
                {
                    tk = tk.Remove(tk.Length - 1);
                }
                _cboDTTH.dataTable = getDatatableDTTH_ByMA_TK(tk);

                if (!_cboDTTH.checkValue(dgrChiTiet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()))
                {
                    dgrChiTiet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = DBNull.Value;
                }
            }
        }
        /// <summary>
        /// Builds a table with one row for each debit/credit account pair in each grid row. Even
        /// indexes in strTK are debit columns, and the next index is the matching credit column. A
        /// pair is added only when both accounts are filled in. Duplicates are kept here and
        /// removed later when InPhieu builds the NO and CO strings.
        /// </summary>
        private DataTable GetTableNO_CO()
        {
            DataTable dtTableNO_CO = new DataTable();
            dtTableNO_CO.Columns.Add("Ten");
            dtTableNO_CO.Columns.Add("NO");
            dtTableNO_CO.Columns.Add("CO");

            DataRow dr = null;
            string[] strTK = { "TKNO_TVON", "TKCO_TVON", "TKNO_VAT", "TKCO_VAT", "TKNO_CK", "TKCO_CK", "TKNO_CPHI", "TKCO_CPHI", "TKNO_TNK", "TKCO_TNK", "TKNO_TTTDB", "TKCO_TTTDB" };
            DataTable dtGrid = (dgrChiTiet.DataSource as DataTable);

            // When AP_DUNG_THUE_VAT is on, the VAT account pair is left out of the list.
            if (AP_DUNG_THUE_VAT)
            {
                foreach (DataRow dr1 in dtGrid.Rows)
                {
                    for (int i = 0; i < strTK.Length; i += 2)
                    {
                        if (strTK[i] != "TKNO_VAT" && dr1[strTK[i]].ToString().Length > 0 && dr1[strTK[i + 1]].ToString().Length > 0)
                        {
                            dr = dtTableNO_CO.NewRow();
                            dr["Ten"] = strTK[i];
                            dr["NO"] = dr1[strTK[i]];
                            dr["CO"] = dr1[strTK[i + 1]];
                            dtTableNO_CO.Rows.Add(dr);
                        }
                    }
                }
            }
            else
            {
                foreach (DataRow dr1 in dtGrid.Rows)
                {
                    for (int i = 0; i < strTK.Length; i += 2)
                    {
                        if (dr1[strTK[i]].ToString().Length > 0 && dr1[strTK[i + 1]].ToString().Length > 0)
                        {
                            dr = dtTableNO_CO.NewRow();
                            dr["Ten"] = strTK[i];
                            dr["NO"] = dr1[strTK[i]];
                            dr["CO"] = dr1[strTK[i + 1]];
                            dtTableNO_CO.Rows.Add(dr);
                        }
                    }
                }
            }
            return dtTableNO_CO;
        }
        /// <summary>
        /// Gathers everything the print form needs. The detail rows go into objData, header values
        /// into htb, and company unit fields into ParamsHT. It then opens either the import or the
        /// export print form as an MDI child of this form's parent. It does nothing when the grid
        /// has no rows.
        /// </summary>
        private void InPhieu(string strFileRPT)
        {
            if ((dgrChiTiet.DataSource as DataTable).Rows.Count == 0)
            {
                return;
            }
            this.Cursor = Cursors.WaitCursor;
            DataRPTIFS objData = new DataRPTIFS();
            DataTable dtDonVi = null;
            DataTable dtPhapNhan = null; //phapnhan
            DataTable dtTable = null; //phapnhan
            Dictionary<string, object> htb = new Dictionary<string, object>();

            objData.FileNameRPT = strFileRPT;

            (dgrChiTiet.DataSource as DataTable).AcceptChanges();

            // The report works on a copy, so the decimal conversion of the amount columns does not
            // change the grid's own table.
            dtTable = (dgrChiTiet.DataSource as DataTable).Copy();
            objData.ConvertToDecimal(ref dtTable, new string[] { "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", "SO_LUONG", "DON_GIA1" });

            dtPhapNhan = getDataIFS.GetDTPhapNhan(cbbDTPhapNhan.Text);
            // htb always gets the same five partner keys. When no legal-entity row is found, or a
            // field is DBNull, the value is an empty string.
            if (dtPhapNhan.Rows.Count > 0)
            {
                {
                    htb.Add("NGUOINHANHANG", dtPhapNhan.Rows[0]["TEN_DTPN"] == DBNull.Value ? "" : dtPhapNhan.Rows[0]["TEN_DTPN"].ToString());
                    htb.Add("DIACHINGUOINHAN", dtPhapNhan.Rows[0]["DIA_CHI"] == DBNull.Value ? "" : dtPhapNhan.Rows[0]["DIA_CHI"].ToString());
                    htb.Add("MA_DTPN", dtPhapNhan.Rows[0]["MA_DTPN"] == DBNull.Value ? "" : dtPhapNhan.Rows[0]["MA_DTPN"].ToString());
                    htb.Add("SoDienThoai", dtPhapNhan.Rows[0]["DIEN_THOAI"] == DBNull.Value ? "" : dtPhapNhan.Rows[0]["DIEN_THOAI"].ToString());
                    htb.Add("MaSoThueVAT", dtPhapNhan.Rows[0]["MASO_VAT"] == DBNull.Value ? "" : dtPhapNhan.Rows[0]["MASO_VAT"].ToString());
                }
            }
            else
            {
                htb.Add("NGUOINHANHANG", "");
                htb.Add("DIACHINGUOINHAN", "");
                htb.Add("MA_DTPN", "");
                htb.Add("SoDienThoai", "");
                htb.Add("MaSoThueVAT", "");
            }
            htb.Add("MA_KHO", cbbKho.Text);
            htb.Add("TENKHONHAP", cbbKho.col2ListviewValue == null ? "" : cbbKho.col2ListviewValue);
            // Fetches the warehouse address from DM_KHO. Quotes and backslashes in the code are
            // doubled before the code is placed in the SQL text.
            DataTable table = getDataIFS.GetTable("DM_KHO", "\"MA_KHO\" = '" + cbbKho.Text.Replace("'", "''").Replace("\\", "\\\\") + "'", new string[] { "DIA_CHI" });
            string diachi = "";
            if (table.Rows.Count > 0)
            {
                diachi = table.Rows[0]["DIA_CHI"].ToString();
            }

            htb.Add("DIADIEMNHAP", diachi);
            htb.Add("SOTIENCHU", txtTongTienHang.TextBoxNumber.Value);

            objData.Params.Add("NGAYKY", new DateTime(1970, 1, 1));

            objData.DataTableDetail = dtTable;
            objData.Params.Add("SDungNgonNhuMB", true);
            objData.Params.Add("SO_CTU", txtSoPhieuXuat.Text);
            objData.Params.Add("LIDO", txtDienGiai.Text);
            objData.Params.Add("USER_FULLNAME", getDataIFS.GetFullName(IFS2008_Controls.frmParent.m_strUserID));
            objData.Params.Add("THUKHO", "");
            objData.Params.Add("NUMBER_SEPARATOR", IFS2008_Controls.frmParent.m_strSepaNumber);
            objData.Params.Add("DECIMAL_SYMBOL", IFS2008_Controls.frmParent.m_strDecimal);

            objData.Params.Add("NGAYXUATNHAP", txtNgayNhapXuat.GetValueDefaul());
            // Without the foreign-currency option, the report gets a rate of 1, so amounts print
            // unchanged.
            if (chkNgoaiTe.Checked == true)
            {
                objData.Params.Add("TYGIA_NTE", Convert.ToDecimal(txtTyGiaTT.TextBoxNumber.Value));
            }
            else
            {
                objData.Params.Add("TYGIA_NTE", 1);
            }
            // Every column of the first unit row becomes a ParamsHT entry, named after the column
            // and holding the value as a string.
            dtDonVi = GetDonVi(IFS2008_Controls.frmParent.m_strConDBSYS, IFS2008_Controls.frmParent.m_strMaDV);
            if (dtDonVi.Rows.Count > 0)
            {
                for (int i = 0; i < dtDonVi.Columns.Count; i++)
                {
                    objData.ParamsHT.Add(dtDonVi.Columns[i].ColumnName, dtDonVi.Rows[0][i].ToString());
                }
            }
            this.Cursor = Cursors.Default;
           
           
            // For import vouchers, the distinct debit and credit accounts from GetTableNO_CO are
            // added to objData as NO and CO. Export vouchers get no account lists, but LIDO is
            // also put into htb.
            if (NHAP_XUAT == 'N')
            {
                frmInBS_NHH frm = new frmInBS_NHH(true);
                frm.isDonGiaNgoaiTe = chkNgoaiTe.Checked;
                frm._dataRPT = objData;
                frm._param = htb;
                DataTable dtTableNO_CO = GetTableNO_CO();
                string strNo = string.Empty;
                string strCo = string.Empty;
                Dictionary<string, ArrayList> listDis = IFS.Util.UtilVTHH.getDistinctItemInDataTable(dtTableNO_CO, new string[] { "NO", "CO" });
                strNo = IFS.Util.UtilVTHH.GetStringDistinctItem(listDis, new string[] { "NO" });
                strCo = IFS.Util.UtilVTHH.GetStringDistinctItem(listDis, new string[] { "CO" });
                objData.Params.Add("NO", strNo);
                objData.Params.Add("CO", strCo);

                frm.frmParentDM = this.ParentForm;
                frm.MdiParent = this.ParentForm;
                frm.Show();
            }
            else
            {
                frmInBS_XHH frm = new frmInBS_XHH();
                frm.isDonGiaNgoaiTe = chkNgoaiTe.Checked;
                frm._dataRPT = objData;
                htb.Add("LIDO", txtDienGiai.Text);
                frm._param = htb;
                frm.frmParentDM = this.ParentForm;
                frm.MdiParent = this.ParentForm;
                frm.Show();
            }
        }
        /// <summary>
        /// Chooses the report file from LoaiCTU. VT1 and VT2 print the receipt layout, and VT3, VT4
        /// and VT5 print the issue layout; any other code prints nothing.
        /// </summary>
        private void InPhieu()
        {
            if ((dgrChiTiet.DataSource as DataTable).Rows.Count == 0)
            {
                return;
            }

            switch (LoaiCTU)
            {
                case "VT1":
                    InPhieu("\\RPT\\VTHH\\PhieuNhapKho.rpt");
                    break;
                case "VT2":
                    InPhieu("\\RPT\\VTHH\\PhieuNhapKho.rpt");
                    break;
                case "VT4":
                    InPhieu("\\RPT\\VTHH\\PhieuXuatKho.rpt");
                    break;
                case "VT5":
                    InPhieu("\\RPT\\VTHH\\PhieuXuatKho.rpt");
                    break;
                case "VT3":
                    InPhieu("\\RPT\\VTHH\\PhieuXuatKho.rpt");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns true when tableName already has a row whose columnName equals newKey. In update
        /// mode, rows still holding oldKey are excluded, so a record keeping its own value does not
        /// count as a clash. Quotes and backslashes in both keys are doubled before they go into
        /// the SQL. A null oldKey becomes an empty string in the query text.
        /// </summary>
        private bool IsExits(string tableName, string columnName, object oldKey, object newKey, bool isUpdate)
        {
            bool result = false;
            string strSql = "";
            if (oldKey != null)
            {
                oldKey = oldKey.ToString().Replace("'", "''").Replace("\\", "\\\\");
            }
            newKey = newKey.ToString().Replace("'", "''").Replace("\\", "\\\\");

            if (isUpdate == true)
                strSql = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" ='" + newKey + "' and  \"" + columnName + "\" <>'" + oldKey + "'";
            else
                strSql = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" ='" + newKey + "'";
            DataSet ds = m_getData.GetDataSetBySql(strSql);

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Counts CTU_NXHH rows with this form's LoaiCTU and the given voucher number. The maCTU
        /// argument is not used in the query. Only a count returned as exactly "0" gives false.
        /// </summary>
        private bool IsExitsSO_CTU(object maCTU, string soCTU)
        {
            soCTU = soCTU.Replace("'", "''").Replace("\\", "\\\\");
            string Sql = "select COUNT(*) from \"CTU_NXHH\" WHERE \"MA_CTU\" = '" + this.LoaiCTU + "' AND \"SO_CTU\" = '" + soCTU + "'";
            if (m_getData.GetDataAsString(Sql) == "0")
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Draws non-negative random integers until one is not yet used as PR_KEY in CTU_NXHH, and
        /// returns it as a string. Each check is a database query, so every collision costs another
        /// round trip.
        /// </summary>
        private string CreateKEY()
        {
            Random ran = new Random();
            int newrandom = ran.Next();
            bool exits = IsExits("CTU_NXHH", "PR_KEY", "", newrandom.ToString(), false);

            while (exits)
            {
                newrandom = ran.Next();
                exits = IsExits("CTU_NXHH", "PR_KEY", "", newrandom.ToString(), false);
            }
            return newrandom.ToString();
        }
        /// <summary>
        /// Creates a list combo for a grid column and attaches it. The name-based setup is chosen
        /// by prefix: a column such as "MA_KHO" maps to form "frmDM_KHO" and combo
        /// "cbbGrid_MA_KHO". Account columns use the account form with search-style focus handlers
        /// and return early. Column names shorter than five characters make the Substring calls
        /// throw.
        /// </summary>
        private void AddCboToDataGridView(IFS2008_Controls.IFS2008_DataGridView dataGrid, string colName, DataTable dt)
        {
            if (dt == null)
            {
                return;
            }
            IFS2008_Controls.IFS2008_cbbListview cbb = new IFS2008_Controls.IFS2008_cbbListview();
            cbb.EnterTab = true;
            cbb.listviewColWidth1 = 90;
            cbb.listviewWidth = 300;
            cbb.dataTable = dt;
            string strfrmName = "";
            string strCbbName = "";
            if (colName.Substring(0, 3) == "MA_")
            {
                strfrmName = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                strCbbName = "cbbGrid_" + colName;
            }
            if (colName.Substring(0, 5) == "TKNO_" || colName.Substring(0, 5) == "TKCO_")
            {
                strfrmName = "frmDM_TK";
                strCbbName = "cbbGrid_DM_TK_" + colName;
                cbb.FormName = strfrmName;
                cbb.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
                cbb.Name = strCbbName;
                cbb.gotFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_GotFocus);
                cbb.lostFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_LostFocus);
                dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbb);
                return;
            }
            // The item column opens the goods list and turns off Enter-as-Tab in its combo.
            if (colName == "MA_VTU")
            {
                cbb.EnterTab = false;
                strfrmName = "frmDM_HANGHOA";
            }
            if (this.AP_DUNG_THUE_VAT == true && colName == "MA_LHHDV")
            {
                cbb.EnterTab = false;
            }
            if (colName == "MA_DVT")
            {
                strfrmName = "frmDM_HANGHOA";
                strCbbName = "cbbGrid_DVT";
            }
            // DGIA_VON and MA_DVT keep only the common settings. The four code columns get search
            // handlers without an open-form delegate, and every other column gets the open-form
            // delegate and the label-style focus handlers.
            if (colName != "DGIA_VON" && colName != "MA_DVT")
            {
                if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_LHHDV" || colName == "MA_KMCP")
                {
                    cbb.FormName = strfrmName;
                    cbb.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
                    cbb.Name = strCbbName;
                    cbb.gotFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_GotFocus);
                    cbb.lostFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_LostFocus);
                }
                else
                {
                    cbb.FormName = strfrmName;
                    cbb.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
                    cbb.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
                    cbb.Name = strCbbName;
                    cbb.gotFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
                    cbb.lostFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);

                }
            }
            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbb);
        }

        /// <summary>
        /// Sets up a combo the caller keeps, through ref, and creates one if the caller passed
        /// null. Unlike the other overload, it has no account-column branch, treats MA_LHHDV as a
        /// normal list column, and sets no FormName on search-style columns.
        /// </summary>
        private void AddCboToDataGridView(IFS2008_Controls.IFS2008_DataGridView dataGrid, string colName, ref IFS2008_Controls.IFS2008_cbbListview cbo, DataTable dt)
        {
            if (dt == null)
            {
                return;
            }
            if (cbo == null)
            {
                cbo = new IFS2008_Controls.IFS2008_cbbListview();
            }
            cbo.EnterTab = true;
            cbo.listviewColWidth1 = 90;
            cbo.listviewWidth = 300;
            cbo.dataTable = dt;
            string strfrmName = "";
            string strCbbName = "";
            if (colName.Substring(0, 3) == "MA_")
            {
                strfrmName = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                strCbbName = "cbbGrid_" + colName;
            }
            if (colName == "MA_VTU")
            {
                strfrmName = "frmDM_HANGHOA";
            }
            if (colName == "MA_DVT")
            {
                strfrmName = "frmDM_HANGHOA";
                strCbbName = "cbbGrid_DVT";
            }
            if (colName != "DGIA_VON" && colName != "MA_DVT")
            {
                if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_KMCP")
                {
                    cbo.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
                    cbo.Name = strCbbName;
                    cbo.gotFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_GotFocus);
                    cbo.lostFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_LostFocus);
                }
                else
                {
                    cbo.FormName = strfrmName;
                    cbo.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
                    cbo.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
                    cbo.Name = strCbbName;
                    cbo.gotFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
                    cbo.lostFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
                }
            }
            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }
        /// <summary>
        /// Stores the default for null or DBNull. Otherwise it stores the value as a decimal after
        /// removing the digit separators. Hashtable.Add throws if the key is already present.
        /// </summary>
        private void AddDecimalValueToHashtable(Hashtable htb, string key, object value, object defaultValue)
        {
            if (value == null || value == DBNull.Value)
            {
                htb.Add(key, defaultValue);
            }
            else
            {
                htb.Add(key, ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(value.ToString())));
            }
        }
        /// <summary>
        /// Sets LASTID on the LIST_ID row for the given table and key field. It uses the form's
        /// connection and transaction fields, so the update runs inside whatever transaction they
        /// hold.
        /// </summary>
        private bool UpdateLIST_ID(string tableName, string keyName, int lastID)
        {
            string tbName = "LIST_ID";
            string strWhere = "\"TABLES\" = '" + tableName + "' and \"FIELD_NAME\" = '" + keyName + "'";
            Hashtable hstbUpdate = new Hashtable();
            hstbUpdate.Add("LASTID", lastID);

            return m_updateData.Update(tbName, hstbUpdate, strWhere, connection, ref transaction);
        }
        /// <summary>
        /// Records the sender as the current code box. On Tab, it opens the search form when the
        /// typed code is not in the invoice template list; the single quotes are doubled for the
        /// Select filter.
        /// </summary>
        private void txtMA_CheckOnkeyTabSender(object Sender, Keys keyData)
        {
            m_txtMAcurrent = (IFS2008_Controls.IFS2008_TextBox)Sender;
            if (keyData == Keys.Tab)
            {
                GetDM_MAUHDON();
                if (GetDM_MAUHDON().Select("MA_MAUHDON = '" + m_txtMAcurrent.Text.Replace("'", "''") + "'").Length == 0)
                {
                    OpenFrmSearch(Sender);
                }
            }
        }
        /// <summary>
        /// Connects the header lookups to the shared handlers: OpenFrmDM opens a list form and
        /// OpenFrmSearch handles key presses. The voucher-number box also gets the name of the form
        /// it opens.
        /// </summary>
        private void SetEventForCbb()
        {
            txtSoCTGS.FormName = "frmDM_CTGS";

            cbbDTPhapNhan.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            cbbPTNX.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            cbbMaNTE.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            cbbKho.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            txtSoCTGS.openForm = new IFS2008_Controls.IFS2008_TextBox.openFormHandle(OpenFrmDM);
            txtMA_MAUHDON.openForm = new IFS2008_Controls.IFS2008_TextBox.openFormHandle(OpenFrmDM);


            cbbPTNX.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            cbbDTPhapNhan.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            cbbMaNTE.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            cbbKho.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            txtSoCTGS.kpFunc = new IFS2008_Controls.IFS2008_TextBox.keyPressFunc(OpenFrmSearch);
            txtMA_MAUHDON.kpFunc = new IFS2008_Controls.IFS2008_TextBox.keyPressFunc(OpenFrmSearch);
        }
    }
}
