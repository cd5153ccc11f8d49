/*
 * Fills in the debit and credit account pairs and the tax amounts on the detail rows of a goods
 * receipt or issue voucher grid. It recomputes the rows when the foreign-currency option or the
 * exchange rate changes, and prints the voucher through a report form. DinhKhoanTuDong and
 * TinhThue each work on one cell or row. ThayDoiNgoaiTeVaTyGia walks all rows of dgrChiTiet,
 * rewrites the amount cells, calls TinhThue for each row so tax reads the fresh amounts, and ends
 * with TinhTong. The query strings built here put values through SqlText or through IsExits's own
 * escaping, and CreateKEY uses IsExits to draw a PR_KEY not yet stored in CTU_NXHH.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using IFS;
using IFS.Data;
using IFS.Util;
using IFS2008_Controls;
using DANHMUC;
using IFS.Data.Report;

namespace VTHH 
{
    public partial class frmCNCT_HH2 : frmCNCT_VTHH_Parent
    {
        #region Handle and process event
        /// <summary>
        /// Posts accounts for one amount cell of the detail grid, using the voucher's PTNX code. It
        /// finds the PTNX row whose MA_PTNX equals maPTNX and returns if there is none. Otherwise
        /// it reads the row's goods code, loads that item's accounts into the goodsAccountTable
        /// field and switches on the edited column name. Each case owns one TKNO_/TKCO_ pair, and
        /// columns not listed in the switch leave every cell untouched.
        /// </summary>
        private void DinhKhoanTuDong(IFS2008_DataGridView sender, int rowIndex, int colIndex, object maPTNX)
        {
            ///Kiểm tra xem trong PTNX có định khoản hay không
	        DataRow[] dr = cbbPTNX.dataTable.Select("MA_PTNX = '" + maPTNX .ToString() + "'");
            if (dr.Length == 0) return;
            DataRow drPTNX = dr[0];

	        //tiến hành định khoản
	        DataGridViewRow selectedRow = sender.Rows[rowIndex];
	        string columnName = sender.Columns[colIndex].Name;
	        // MA_VTU must hold a value, because a null cell throws here before any account is
	        // written.
	        string maVThh = sender.Rows[rowIndex].Cells["MA_VTU"].Value.ToString();
            // This is stored in a field rather than a local, so after the call it holds the
            // account rows of the last item posted.
            goodsAccountTable = getDataIFS.GetDM_HHOA_TK(maVThh);
            switch (columnName)
            {
                case "TIEN_VON":
                    // A zero or negative amount (after removeSepaNumber) clears both account cells
                    // and leaves the case, so "0" posts nothing.
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[columnName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        //xóa tài khoản giá vốn
                        selectedRow.Cells["TKNO_TVON"].Value = "";
                        selectedRow.Cells["TKCO_TVON"].Value = "";                        
                        break;
                    }
                    //Lấy tài khoản từ PTNX
                     //Tiến hành định khoản
                    for (int i = 0; i < 6; i++)
                    {
                        // Scans formula slots CONGTHUC1 to CONGTHUC6 for the first whose
                        // upper-cased text equals the column name, copies TK_NO{n}/TK_CO{n} and
                        // stops. Each miss blanks the pair, so if no slot names the column the
                        // pair ends up empty. Example: CONGTHUC3 = "tien_von" matches at i = 2 and
                        // copies TK_NO3 and TK_CO3.
                        if (drPTNX["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == columnName)
                        {
                            selectedRow.Cells["TKNO_TVON"].Value = drPTNX["TK_NO" + (i + 1).ToString()];
                            selectedRow.Cells["TKCO_TVON"].Value = drPTNX["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        else
                        {
                            selectedRow.Cells["TKNO_TVON"].Value = "";
                            selectedRow.Cells["TKCO_TVON"].Value = "";
                        }
                    }
                    //Lấy tài khoản từ HH
                    if (goodsAccountTable.Rows.Count > 0)
                    {
                        //Nhâp N
                        if (_NhapXuat == 'N')
                        {
                            //Tai khoan no
                            selectedRow.Cells["TKNO_TVON"].Value = goodsAccountTable.Rows[0]["TKGIAVON"];
                        }

                        else//Nhâp X
                        {
                            //Tai khoan co
                            selectedRow.Cells["TKCO_TVON"].Value = goodsAccountTable.Rows[0]["TKGIAVON"];
                        }
                    }
                    // By here, for an item with account rows, TKGIAVON has replaced the debit side
                    // when _NhapXuat is 'N' and the credit side for any other value, while the
                    // opposite side keeps the PTNX account.
                    break;
                // This case uses the same PTNX scan as TIEN_VON. Afterwards only an issue
                // (_NhapXuat 'X') has the item's TKDTHU replace the credit side, and a receipt
                // keeps the PTNX pair.
                case "TIEN_BAN":
                    if(ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[columnName].Value.ToString().removeSepaNumber()) <= 0)
                        {
                            //xóa tài khoản giá bán
                            selectedRow.Cells["TKNO_TBAN"].Value = "";
                            selectedRow.Cells["TKCO_TBAN"].Value = "";
                            break;
                        }
                        //Lấy tài khoản từ PTNX
                        //Tiến hành định khoản
                    for (int i = 0; i < 6; i++)
                        {
                            if (drPTNX["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == columnName)
                            {
                                selectedRow.Cells["TKNO_TBAN"].Value = drPTNX["TK_NO" + (i + 1).ToString()];
                                selectedRow.Cells["TKCO_TBAN"].Value = drPTNX["TK_CO" + (i + 1).ToString()];
                                break;
                            }
                            else
                            {
                                selectedRow.Cells["TKNO_TBAN"].Value = "";
                                selectedRow.Cells["TKCO_TBAN"].Value = "";
                            }
                        }
                        //Lấy tài khoản từ HH
                     if (goodsAccountTable.Rows.Count > 0 && _NhapXuat =='X')
                        {

                          //Tai khaon doanh thu
                            selectedRow.Cells["TKCO_TBAN"].Value = goodsAccountTable.Rows[0]["TKDTHU"];
                        }                  
                        
                    break;
                // From this case down, accounts come from PTNX only and the item's own accounts
                // play no part.
                case "TIEN_GGIA":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[columnName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        //xóa tài khoản giảm giá 
                        selectedRow.Cells["TKNO_GGIA"].Value = "";
                        selectedRow.Cells["TKCO_GGIA"].Value = "";                        
                        break;
                    }
                    //Lấy tài khoản từ PTNX
                    for (int i = 0; i < 6; i++)
                    {
                        //Tiến hành định khoản
                        if (drPTNX["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == columnName)
                        {
                            selectedRow.Cells["TKNO_GGIA"].Value = drPTNX["TK_NO" + (i + 1).ToString()];
                            selectedRow.Cells["TKCO_GGIA"].Value = drPTNX["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        else
                        {
                            selectedRow.Cells["TKNO_GGIA"].Value = "";
                            selectedRow.Cells["TKCO_GGIA"].Value = "";
                        }
                    }
                    break;
                // TIEN_LPHI posts to the _LPHI pair.
                case "TIEN_LPHI":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[columnName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        //xóa tài khoản
                        selectedRow.Cells["TKNO_LPHI"].Value = "";
                        selectedRow.Cells["TKCO_LPHI"].Value = "";
                        break;
                    }
                    ////Lấy tài khoản từ PTNX
                    //Tiến hành định khoản
                    for (int i = 0; i < 6; i++)
                    {
                        if (drPTNX["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == columnName)
                        {
                            selectedRow.Cells["TKNO_LPHI"].Value = drPTNX["TK_NO" + (i + 1).ToString()];
                            selectedRow.Cells["TKCO_LPHI"].Value = drPTNX["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        else
                        {
                            selectedRow.Cells["TKNO_LPHI"].Value = "";
                            selectedRow.Cells["TKCO_LPHI"].Value = "";
                        }
                    }
                    break;
                // CPHI_KHAC posts to the _CPHI pair.
                case "CPHI_KHAC":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[columnName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        //xóa tài khoản
                        selectedRow.Cells["TKNO_CPHI"].Value = "";
                        selectedRow.Cells["TKCO_CPHI"].Value = "";
                        break;
                    }
                    ////Lấy tài khoản từ PTNX
                    //Tiến hành định khoản
                    for (int i = 0; i < 6; i++)
                    {
                        if (drPTNX["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == columnName)
                        {
                            selectedRow.Cells["TKNO_CPHI"].Value = drPTNX["TK_NO" + (i + 1).ToString()];
                            selectedRow.Cells["TKCO_CPHI"].Value = drPTNX["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        else
                        {
                            selectedRow.Cells["TKNO_CPHI"].Value = "";
                            selectedRow.Cells["TKCO_CPHI"].Value = "";
                        }
                    }
                    break;
                // TIEN_CK posts to the _CK pair.
                case "TIEN_CK":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[columnName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        //xóa tài khoản
                        selectedRow.Cells["TKNO_CK"].Value = "";
                        selectedRow.Cells["TKCO_CK"].Value = "";
                        break;
                    }
                    ////Lấy tài khoản từ PTNX
                    //Tiến hành định khoản
                    for (int i = 0; i < 6; i++)
                    {
                        if (drPTNX["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == columnName)
                        {
                            selectedRow.Cells["TKNO_CK"].Value = drPTNX["TK_NO" + (i + 1).ToString()];
                            selectedRow.Cells["TKCO_CK"].Value = drPTNX["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        else
                        {
                            selectedRow.Cells["TKNO_CK"].Value = "";
                            selectedRow.Cells["TKCO_CK"].Value = "";
                        }
                    }
                    break;
                // The tax amount TIEN_THUE posts to the _VAT pair, not to a pair named after the
                // column.
                case "TIEN_THUE":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[columnName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        //xóa tài khoản
                        selectedRow.Cells["TKNO_VAT"].Value = "";
                        selectedRow.Cells["TKCO_VAT"].Value = "";
                        break;
                    }
                    //Tiến hành định khoản
                    ////lấy tài khoản từ PTNX
                    for (int i = 0; i < 6; i++)
                    {
                        if (drPTNX["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == columnName)
                        {
                            selectedRow.Cells["TKNO_VAT"].Value = drPTNX["TK_NO" + (i + 1).ToString()];
                            selectedRow.Cells["TKCO_VAT"].Value = drPTNX["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        else
                        {
                            selectedRow.Cells["TKNO_VAT"].Value = "";
                            selectedRow.Cells["TKCO_VAT"].Value = "";
                        }
                    }
                    break;
                // TIENTHUENK posts to the _TNK pair.
                case "TIENTHUENK":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[columnName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        //xóa tài khoản
                        selectedRow.Cells["TKNO_TNK"].Value = "";
                        selectedRow.Cells["TKCO_TNK"].Value = "";
                        break;
                    }
                    //Tiến hành định khoản
                    ////lấy tài khoản từ PTNX
                    for (int i = 0; i < 6; i++)
                    {
                        if (drPTNX["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == columnName)
                        {
                            selectedRow.Cells["TKNO_TNK"].Value = drPTNX["TK_NO" + (i + 1).ToString()];
                            selectedRow.Cells["TKCO_TNK"].Value = drPTNX["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        else
                        {
                            selectedRow.Cells["TKNO_TNK"].Value = "";
                            selectedRow.Cells["TKCO_TNK"].Value = "";
                        }
                    }
                    break;                
                // TIEN_TTTDB posts to the _TTTDB pair.
                case "TIEN_TTTDB":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[columnName].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        //xóa tài khoản
                        selectedRow.Cells["TKNO_TTTDB"].Value = "";
                        selectedRow.Cells["TKCO_TTTDB"].Value = "";
                        break;
                    }
                    //Tiến hành định khoản
                    ////lấy tài khoản từ PTNX
                    for (int i = 0; i < 6; i++)
                    {
                        if (drPTNX["CONGTHUC" + (i + 1).ToString()].ToString().ToUpper() == columnName)
                        {
                            selectedRow.Cells["TKNO_TTTDB"].Value = drPTNX["TK_NO" + (i + 1).ToString()];
                            selectedRow.Cells["TKCO_TTTDB"].Value = drPTNX["TK_CO" + (i + 1).ToString()];
                            break;
                        }
                        else
                        {
                            selectedRow.Cells["TKNO_TTTDB"].Value = "";
                            selectedRow.Cells["TKCO_TTTDB"].Value = "";
                        }
                    }
                    break;
            }           
        }
 
       #endregion

        #region Noi dinh nghia cac Methods
        /// <summary>
        /// Tinh thue 
        /// </summary>
        private void TinhThue(IFS2008_DataGridView sender, int rowIndex, int colIndex)
        {
            DataGridViewRow curRow = sender.Rows[rowIndex];
            // Looks up the row's MA_THUE in the tax catalogue; with no match, TIEN_THUE is set to
            // 0.
            DataTable dtThue =getDataIFS.GetDM_THUE_By_MA_THUE(curRow.Cells["MA_THUE"].Value);
            if (dtThue.Rows.Count > 0)
            {
                // The tax row's CONGTHUC is an expression evaluated by UtilVTHH.TinhBieuThuc, and
                // the five named amounts added below are the only values in the dictionary it
                // receives.
                string bieuThuc =dtThue.Rows[0]["CONGTHUC"].ToString();
                Dictionary<string, decimal> dicParam = new Dictionary<string, decimal>();
                dicParam.Add("TIEN_HANG", ConvertIFS.ToDecimal(curRow.Cells["TIEN_HANG"].Value.ToString().removeSepaNumber()));
                dicParam.Add("TIEN_CK", ConvertIFS.ToDecimal(curRow.Cells["TIEN_CK"].Value.ToString().removeSepaNumber()));
                // TIEN_GGIA is read only when dgrChiTiet has that column; otherwise the formula
                // sees 0 for it.
                if(dgrChiTiet.Columns.Contains("TIEN_GGIA"))
                    dicParam.Add("TIEN_GGIA", ConvertIFS.ToDecimal(curRow.Cells["TIEN_GGIA"].Value.ToString().removeSepaNumber()));
                else
                    dicParam.Add("TIEN_GGIA", 0);
                dicParam.Add("TIENTHUENK", ConvertIFS.ToDecimal(curRow.Cells["TIENTHUENK"].Value.ToString().removeSepaNumber()));
                dicParam.Add("TIEN_TTTDB", ConvertIFS.ToDecimal(curRow.Cells["TIEN_TTTDB"].Value.ToString().removeSepaNumber()));

                // The evaluated result passes through tinhtongCellReadOnly before it is stored,
                // the same path the other computed amount cells use.
                curRow.Cells["TIEN_THUE"].Value= tinhtongCellReadOnly(UtilVTHH.TinhBieuThuc(bieuThuc, dicParam));
              
            }
            else
                curRow.Cells["TIEN_THUE"].Value = 0;
        }

        /// <summary>
        /// Flips the visibility of the 18 posting-account columns, so one call shows them and the
        /// next hides them. Each column is flipped on its own, so columns that start in different
        /// states stay in different states.
        /// </summary>
        private void AnHienCotDinhKhoan()
        {
            String[] columnName = new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK","TKCO_TNK","TKNO_VAT",
                "TKCO_VAT","TKNO_TTTDB","TKCO_TTTDB","TKNO_CK","TKCO_CK","TKNO_GGIA","TKCO_GGIA","TKNO_LPHI","TKCO_LPHI","TKNO_CPHI","TKCO_CPHI"};
            foreach (string s in columnName)
            {
                this.dgrChiTiet.Columns[s].Visible = !this.dgrChiTiet.Columns[s].Visible;                
            }

        }

        /// <summary>
        /// Turns a value into text for a SQL string literal: null gives an empty string and each
        /// single quote is doubled, so a'b becomes a''b.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Asks whether DM_CTUKT has a row for voucher type loaiCTU whose TK_LQUAN is exactly maTK1
        /// and whose comma-separated TK_TRUNG list contains maTK2 as a whole entry. It uses
        /// PostgreSQL's ~ regex match, with ^ and $ anchors forcing whole-value matches.
        /// </summary>
        private bool TaiKhoanTrung(string loaiCTU, string maTK1, string maTK2)
        {
            // The four TK_TRUNG alternatives cover the entry alone, first, in the middle and last.
            // For maTK2 = 112, the lists "112", "112,131", "111,112,131" and "131,112" match,
            // while "1121" and "111,1121" do not. COUNT('') > 0 makes the query return a single
            // boolean.
            DataTable dt = m_getData.GetDataTableBySql(string.Format("SELECT COUNT('') > 0 FROM \"DM_CTUKT\" WHERE \"TK_LQUAN\" ~'^{0}$' AND \"TK_TRUNG\" ~'^{1}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$' AND \"MA_CTU\" ~'^{2}$'", SqlText(maTK1), SqlText(maTK2), SqlText(loaiCTU)));
            try
            {
                // Only the conversion is guarded: an empty result or a value Convert.ToBoolean
                // cannot parse yields false, while a failing query throws before the try.
                return Convert.ToBoolean( dt.Rows[0][0].ToString());
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Switches both exchange-rate boxes and the listed total boxes to decimal entry with two
        /// digits after the point.
        /// </summary>
        private void SetTextBoxNhapNgoaiTe()
        {
            txtTyGiaHT.TextBoxNumber._IsDecimal = true;
            txtTyGiaHT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.Two;
            txtTyGiaTT.TextBoxNumber._IsDecimal = true;
            txtTyGiaTT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.Two;

            txtTongTienHang._IsDecimal = true;
            txtTongTienHang._NumOfAfterDigitDecimal = ApterDecimal.Two;
            txtTongChietKhau._IsDecimal = true;
            txtTongChietKhau._NumOfAfterDigitDecimal = ApterDecimal.Two;
            txtTongThue._IsDecimal = true;
            txtTongThue._NumOfAfterDigitDecimal = ApterDecimal.Two;
            txtTongChiPhi._IsDecimal = true;
            txtTongChiPhi._NumOfAfterDigitDecimal = ApterDecimal.Two;
            txtTongCong._IsDecimal = true;
            txtTongCong._NumOfAfterDigitDecimal = ApterDecimal.Two;

            txtTongThueNK._IsDecimal = true;
            txtTongThueNK._NumOfAfterDigitDecimal = ApterDecimal.Two;
            txtTongThueTTDB._IsDecimal = true;
            txtTongThueTTDB._NumOfAfterDigitDecimal = ApterDecimal.Two;
        }

        /// <summary>
        /// Handles the foreign-currency checkbox or any other sender, which skips the checkbox
        /// block, and then recomputes every detail row. For each row it removes VAT from
        /// VAT-inclusive prices, applies the rate in txtTyGiaTT when in foreign currency, and adds
        /// import tax, excise tax and other costs less the discount. It writes TIEN_VON on a
        /// receipt or TIEN_BAN otherwise, then recalculates tax, and TinhTong runs once after all
        /// rows.
        /// </summary>
        private void ThayDoiNgoaiTeVaTyGia(object sender)
        {
            DataGridViewTextBoxNumberEditingControl _txtDonGia;
            // The unit-price editing control is taken from the DON_GIA1 column's CellTemplate, not
            // from a single cell.
            _txtDonGia = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["DON_GIA1"].CellTemplate).m_ctr;
            // Only a sender of exactly type IFS2008_CheckBox changes the mode; the test compares
            // exact types, so a subclass would not match.
            if (sender.GetType() == typeof(IFS2008_CheckBox))
            {
                if(chkNgoaiTe.Checked)
                {
                    _txtDonGia._MaxLength = OverDecimal.Max;
                    _txtDonGia._IsDecimal = true;
                    _txtDonGia.IsShowMessage = false;
                    cbbMaNTE.Enabled = chkNgoaiTe.Enabled;
                    txtTyGiaTT.Enabled = chkNgoaiTe.Enabled;
                    dgrChiTiet.Columns["THANH_TIEN"].Visible = true;
                }    
                else
                {
                    // Leaving foreign currency turns off decimal unit prices, disables and clears
                    // the currency code and the rate, and hides THANH_TIEN.
                    _txtDonGia._IsDecimal = false;
                    _txtDonGia._MaxLength = OverDecimal.Max;
                    _txtDonGia.IsShowMessage = false;
                    cbbMaNTE.Enabled = false;
                    txtTyGiaTT.Enabled = false;
                    dgrChiTiet.Columns["THANH_TIEN"].Visible = false;
                    cbbMaNTE.Text = "";
                    txtTyGiaTT.TextBoxNumber.Text = "";
                }
            }  
            // The rate is read once for all rows. It is applied only while chkNgoaiTe is checked,
            // so the rate cleared in local mode never multiplies any amount.
            decimal heSoQDoi = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
            foreach (DataGridViewRow dgr in dgrChiTiet.Rows)
            {
                object maThue = dgr.Cells["MA_THUE"].Value;
                decimal tlethue = 0;
                bool vatttiep = false;
                // MA_THUE is matched in the tax combo's table. An unknown code leaves vatttiep
                // false, and that keeps dr[0] below from being read on an empty result.
                DataRow[] dr = _cboDM_THUE.dataTable.Select("MA_THUE = '" + maThue .ToString() + "'");
                if(dr.Length != 0)
                {
                    vatttiep = ConvertIFS.ToBoolean(dr[0]["VAT_TTIEP"].ToString());
                }                    
                decimal soLuong = ConvertIFS.ToDecimal(dgr.Cells["SO_LUONG"].Value.ToString().removeSepaNumber());
                decimal donGia = ConvertIFS.ToDecimal(dgr.Cells["DON_GIA1"].Value.ToString().removeSepaNumber());
	            // Worked example: SO_LUONG 2, DON_GIA1 110 and a tax code with VAT_TTIEP true and
	            // THUE_XUAT 10 give thanhTien 220 and tienVon = tienBan = 220*100/110 = 200, while
	            // tienHang stays 220.
	            decimal thanhTien = soLuong * donGia;
	            decimal tienVon = thanhTien;
	            decimal tienBan = thanhTien;
	            decimal tienHang = thanhTien;
	            if(vatttiep == true)
	            {
                    tlethue = ConvertIFS.ToDecimal(dr[0]["THUE_XUAT"].ToString());
                    tienVon = thanhTien * 100 / (100 + tlethue);
                    tienBan = tienVon;
	            }
	            else
	            {
                    tienVon = thanhTien;
                    tienBan = tienVon;
	            }
                //tính tien theo ngoai te
                if (chkNgoaiTe.Checked)
                {
                    // With a rate of 2 the example gives tienHang 440 and tienBan = tienVon = 400,
                    // so TIEN_HANG keeps the VAT-inclusive amount.
                    tienHang = tienHang * heSoQDoi;
                    tienBan = tienBan*heSoQDoi;
                    tienVon = tienVon * heSoQDoi;
                }  
                
                decimal tienNK = 0;
                decimal tienTTĐB = 0;
                // Import and excise tax apply only when chkXuatNhapKhau is checked, as percentages
                // of tienVon. Otherwise both stay 0 and the TIENTHUENK and TIEN_TTTDB cells keep
                // their values. In the example, THUEXUATNK 5 gives tienNK 20.
                if(chkXuatNhapKhau.Checked)
	            {
                    decimal xuatNK = ConvertIFS.ToDecimal(dgr.Cells["THUEXUATNK"].Value.ToString().removeSepaNumber());
                    decimal xuatTTĐB = ConvertIFS.ToDecimal(dgr.Cells["THUETTDB"].Value.ToString().removeSepaNumber());
                    tienNK = tienVon * xuatNK / 100;
                    tienTTĐB = tienVon * xuatTTĐB / 100;
                    dgr.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(tienVon * xuatNK / 100);
                    dgr.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(tienVon * xuatTTĐB / 100);
	            }
	
	            // The discount is TYLE_CK percent of tienVon, which equals tienBan at this point;
	            // in the example TYLE_CK 10 gives 40.
	            decimal tlgiamgia = ConvertIFS.ToDecimal(dgr.Cells["TYLE_CK"].Value.ToString().removeSepaNumber());
	            decimal tienGiamGia;
	            tienGiamGia = tienVon * tlgiamgia / 100;
                dgr.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(tienVon * tlgiamgia / 100);
	
	            dgr.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(tienHang);	
	            decimal CPhiKhac = ConvertIFS.ToDecimal(dgr.Cells["CPHI_KHAC"].Value.ToString().removeSepaNumber());
	            // On a receipt the example gives 400 + 20 + 0 + 0 - 40 = 380 in TIEN_VON, with no
	            // excise tax or other cost. Any other NHAP_XUAT value puts the same sum into
	            // TIEN_BAN instead.
	            if(NHAP_XUAT == 'N') // NHAP THI GIA LA GIA VON
	            {
		            tienVon = tienVon + tienNK + tienTTĐB + CPhiKhac - tienGiamGia;
		            dgr.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(tienVon);
	            }
	            else// XUAT THI GIA LA GIA BAN
	            {
		            tienBan = tienBan + tienNK + tienTTĐB + CPhiKhac - tienGiamGia;
		            dgr.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(tienBan);
	            }
                // Tax must come after the amounts are written, because its formula reads
                // TIEN_HANG, TIEN_CK, TIENTHUENK and TIEN_TTTDB from the row.
                TinhThue(dgrChiTiet, dgr.Index, 0);
            }
            TinhTong();               
        }

        /// <summary>
        /// Prints the current voucher with the given report file, and prints nothing when the grid
        /// has no rows. It copies the detail table so the decimal conversion leaves the grid's data
        /// unchanged. It then gathers values for the receiving party, warehouse, voucher, user and
        /// unit, and hands them to the receipt print form when NHAP_XUAT is 'N' or to the issue
        /// print form otherwise.
        /// </summary>
        private void InPhieu(string strFileRPT)
        {
            if ((this.dgrChiTiet.DataSource as DataTable).Rows.Count == 0) return;
            this.Cursor = Cursors.WaitCursor;
            DataRPTIFS _dataRPT = new DataRPTIFS();
            DataTable dt_DonVi = null, dtRpt;
            Dictionary<string, object> _param = new Dictionary<string, object>();
            string LoaiPhieu = cbbLoaiCT.Text;
            DataTable _dtDTPhapNhan = null;
            _dataRPT.FileNameRPT = strFileRPT;
            dtRpt = (this.dgrChiTiet.DataSource as DataTable).Copy();
            // These six columns are converted in the copy only.
            _dataRPT.ConvertToDecimal(ref dtRpt, new string[] { "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", "SO_LUONG", "DON_GIA1" });
            //Lấy thông tin Đối tượng pháp nhân
            _dtDTPhapNhan = getDataIFS.GetDTPhapNhan(cbbDTPhapNhan.Text);
            // When no legal entity matches cbbDTPhapNhan, the same five keys are added with empty
            // strings, so _param holds them in both branches. DBNull fields also become empty
            // strings.
            if (_dtDTPhapNhan.Rows.Count >0)
            {
                _param.Add("NGUOINHANHANG", _dtDTPhapNhan.Rows[0]["TEN_DTPN"] == DBNull.Value ? "" : _dtDTPhapNhan.Rows[0]["TEN_DTPN"].ToString());
                _param.Add("DIACHINGUOINHAN", _dtDTPhapNhan.Rows[0]["DIA_CHI"] == DBNull.Value ? "" : _dtDTPhapNhan.Rows[0]["DIA_CHI"].ToString());
                _param.Add("MA_DTPN", _dtDTPhapNhan.Rows[0]["MA_DTPN"] == DBNull.Value ? "" : _dtDTPhapNhan.Rows[0]["MA_DTPN"].ToString());
                _param.Add("SoDienThoai", _dtDTPhapNhan.Rows[0]["DIEN_THOAI"] == DBNull.Value ? "" : _dtDTPhapNhan.Rows[0]["DIEN_THOAI"].ToString());
                _param.Add("MaSoThueVAT", _dtDTPhapNhan.Rows[0]["MASO_VAT"] == DBNull.Value ? "" : _dtDTPhapNhan.Rows[0]["MASO_VAT"].ToString());                
            }
            else
            {
                _param.Add("NGUOINHANHANG", "");
                _param.Add("DIACHINGUOINHAN", "");
                _param.Add("MA_DTPN", "");
                _param.Add("SoDienThoai", "");
                _param.Add("MaSoThueVAT", "");
            }
            _param.Add("MA_KHO", this.cbbKho.Text);
            _param.Add("TENKHONHAP", (this.cbbKho.col2ListviewValue == null ? "" : this.cbbKho.col2ListviewValue));
            // The warehouse address is read from DM_KHO by the code in cbbKho, quoted through
            // SqlText; with no match, DIADIEMNHAP is empty.
            DataTable _dataTableKho = this.getDataIFS.GetTable("DM_KHO", "\"MA_KHO\" = '" + SqlText(this.cbbKho.Text) + "'", new string[] { "DIA_CHI" });
            string Kho_diachi = "";
            if (_dataTableKho.Rows.Count > 0)
            {
                Kho_diachi = _dataTableKho.Rows[0]["DIA_CHI"].ToString();
            }
            _param.Add("DIADIEMNHAP", Kho_diachi);
            _param.Add("SOTIENCHU", this.txtTongTienHang.Value);
            _dataRPT.Params.Add("NGAYKY", new DateTime(1970, 1, 1));
            _dataRPT.DataTableDetail = dtRpt;
            _dataRPT.Params.Add("SDungNgonNhuMB", true);
            _dataRPT.Params.Add("SO_CTU", this.txtSoPhieuXuat.Text);
            _dataRPT.Params.Add("LIDO", this.txtDienGiai.Text);
            _dataRPT.Params.Add("USER_FULLNAME", getDataIFS.GetFullName(IFS2008_Controls.frmParent.m_strUserID));
            _dataRPT.Params.Add("THUKHO", "");
            _dataRPT.Params.Add("NO", "");
            _dataRPT.Params.Add("CO", "");
            _dataRPT.Params.Add("NUMBER_SEPARATOR", IFS2008_Controls.frmParent.m_strSepaNumber);
            _dataRPT.Params.Add("DECIMAL_SYMBOL", IFS2008_Controls.frmParent.m_strDecimal);
            _dataRPT.Params.Add("NGAYXUATNHAP", txtNgayNhapXuat.GetValueDefaul());

            // Each column of the first unit row becomes a ParamsHT entry named after the column;
            // with no row, nothing is added here.
            dt_DonVi = GetDonVi(IFS2008_Controls.frmParent.m_strConDBSYS, IFS2008_Controls.frmParent.m_strMaDV);
            if (dt_DonVi.Rows.Count > 0)
            {
                for (int i = 0; i < dt_DonVi.Columns.Count; i++)
                {
                    _dataRPT.ParamsHT.Add(dt_DonVi.Columns[i].ColumnName, dt_DonVi.Rows[0][i].ToString());
                }
            }
            // The wait cursor is reset before the modal dialog opens, so it is not shown while the
            // dialog is up.
            this.Cursor = Cursors.Default;
            if (this.NHAP_XUAT == 'N')
            {
                frmInBS_NHH _inNHH = new frmInBS_NHH(true);
                _inNHH._dataRPT = _dataRPT;
                _inNHH._param = _param;
                _inNHH.ShowDialog();
            }
            else
            {
                frmInBS_XHH _inXHH = new frmInBS_XHH();
                _inXHH._dataRPT = _dataRPT;
                // Only the issue form also gets LIDO in _param; both forms get it through
                // _dataRPT.Params.
                _param.Add("LIDO", this.txtDienGiai.Text);
                _inXHH._param = _param;

                _inXHH.ShowDialog();
            }
        }

        /// <summary>
        /// Chooses the report by voucher type: VT1 and VT2 use the receipt layout, VT3 to VT5 the
        /// issue layout, and any other LoaiCTU prints nothing.
        /// </summary>
        private void InPhieu()
        {
            if ((this.dgrChiTiet.DataSource as DataTable).Rows.Count == 0) return;
            switch (LoaiCTU)
            {
                case "VT1": case "VT2":
                    InPhieu("\\RPT\\VTHH\\PhieuNhapKho.rpt");
                    break;
                case "VT3":case "VT4":case "VT5":
                    InPhieu("\\RPT\\VTHH\\PhieuXuatKho.rpt");
                    break;
            }
        }

        /// <summary>
        /// Reports whether tableName has a row whose columnName equals newKey, after doubling
        /// quotes and backslashes. With isUpdate set, rows equal to oldKey are excluded so a record
        /// keeping its own key is not a duplicate. Renaming A to B finds only other B rows, and
        /// keeping A finds none.
        /// </summary>
        private bool IsExits(string tableName, string columnName, object oldKey, object newKey, Boolean isUpdate)
        {
            bool returnvalue = false;
            string strSql = "";
            if (oldKey != null)
                oldKey = oldKey.ToString().Replace("'", "''").Replace("\\", "\\\\");
            // newKey must not be null, since ToString is called on it directly.
            newKey = newKey.ToString().Replace("'", "''").Replace("\\", "\\\\");
            if (isUpdate)
                strSql = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" ='" + newKey + "' and  \"" + columnName + "\" <>'" + oldKey + "'";
            else
                strSql = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" ='" + newKey + "'";
            DataSet Ds = m_getData.GetDataSetBySql(strSql);

            // A missing result set and an empty one both count as not existing.
            if (Ds.Tables.Count > 0 && Ds.Tables[0].Rows.Count > 0)
            {
                returnvalue = true;
            }
            return returnvalue;
        }

        /// <summary>
        /// Checks whether a CTU_NXHH voucher of the current LoaiCTU already uses soCTU. The count
        /// is compared as text, so any answer other than "0" counts as taken.
        /// </summary>
        private bool IsExitsSO_CTU(object maCTU, string soCTU)
        {
            string strSql = "select COUNT(*) from \"CTU_NXHH\" WHERE \"MA_CTU\" = '" + SqlText(LoaiCTU) + "' AND \"SO_CTU\" = '" + SqlText(soCTU) + "'";
            if (m_getData.GetDataAsString(strSql) == "0")
                return false;
            else
                return true;
        }
        /// <summary>
        /// Draws random non-negative Int32 values until IsExits finds no CTU_NXHH row with that
        /// PR_KEY, then returns the value as text. isUpdate is false, so the empty oldKey is not
        /// used in the query.
        /// </summary>
        private string CreateKEY()
        {
            Random rnd = new Random();
            Int32 result = rnd.Next();

            Boolean resultCheck = IsExits("CTU_NXHH", "PR_KEY", "", result.ToString(), false);

            while (resultCheck)
            {
                result = rnd.Next();
                resultCheck = IsExits("CTU_NXHH", "PR_KEY", "", result.ToString(), false);
            }
            return result.ToString();
        }
        #endregion


    }
}
