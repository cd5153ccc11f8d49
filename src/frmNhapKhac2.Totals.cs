/*
 * Supports a goods-receipt entry form: it locks or unlocks the header controls and detail grid,
 * clears the form, and sums amount columns into the total boxes and a grand total. It also shows
 * the on-hand quantity of an item in the chosen warehouse and fills debit/credit account cells
 * when an amount cell is edited. Tax per row comes from a stored formula, a set of account columns
 * can be shown or hidden, and a SQL query checks whether an account is listed as a duplicate of
 * another. DinhKhoanTuDong overwrites the shared `_dtDM_HHOA_TK` with the current item's account
 * rows on every call, and its fallbacks branch on `_NhapXuat` being 'N' or not. TinhTong must fill
 * the total boxes before TinhTongCong reads them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IFS;
using IFS2008_Controls;
using IFS2008_Util;
using IFS.Data;

namespace VTHH
{
    public partial class frmNhapKhac2 : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Passing true locks the form and false unlocks it. Most controls follow `b` directly,
        /// either as ReadOnly = b or as Enabled = !b.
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
            // The currency code and both exchange-rate boxes depend on chkNgoaiTe's Enabled state,
            // which is set just above. A locked form therefore always disables them, and an
            // unlocked form enables them only while foreign currency is ticked. Moving this block
            // above chkNgoaiTe.Enabled would make it read the old state.
            cbbMaNTE.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            txtTyGiaHT.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            txtTyGiaTT.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            chkTTHoaDon.Enabled = !b;
            dgrChiTiet.ReadOnly = b;
            // The listed computed columns are passed true even when `b` is false, so an unlocked
            // grid stays editable everywhere except these columns. The call is skipped while the
            // grid has no columns yet.
            if (dgrChiTiet.Columns.Count > 0)
            {
                ReadOnlyColumns(dgrChiTiet, true, new string[] { "TEN_VTU", "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", "TIEN_THUE", "GIA_VON" });
            }
        }

        /// <summary>
        /// Empties every header field, the total boxes, the check boxes and the stock labels. It
        /// also removes all detail rows.
        /// </summary>
        private void ResetControl1()
        {
            // The rows are removed from the bound DataTable rather than by resetting DataSource,
            // so the grid keeps its binding and column layout.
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
            txtTyGiaTT.TextBoxNumber.Text = "";
            txtSoHoaDon.Text = "";
            txtSoSerieVAT.Text = "";
            txtMA_MAUHDON.Text = "";
            cbbPTNX.Text = "";
            chkXuatNhapKhau.Checked = false;

            // The number boxes are cleared through their inner TextBoxNumber text, the same member
            // that TinhTong later writes Value to.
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



        /// <summary>
        /// Copies the entry stored under `key` into the row column of the same name, so the
        /// Hashtable keys must match the DataRow's column names.
        /// </summary>
        private void AddValueToDataRow(DataRow dr, Hashtable htb, string key)
        {

            dr[key] = htb[key];
        }

        /// <summary>
        /// Adds up one named column over every grid row. A row whose cell is null, such as the
        /// blank new-entry row, or whose text does not convert throws inside the try and counts as
        /// 0. For example, cells 1000, null and 250 give 1250.
        /// </summary>
        private decimal TinhTong(DataGridView dgr, string colName)
        {
            decimal giaTri = 0;
            decimal tong = 0;
            foreach (DataGridViewRow row in dgr.Rows)
            {
                try
                {
                    giaTri = ConvertIFS.ToDecimal(row.Cells[colName].Value.ToString().removeSepaNumber());
                }
                catch
                {
                    // `giaTri` is reset here, so a failed row never repeats the previous row's
                    // value.
                    giaTri = 0;
                }
                tong += giaTri;
            }
            return tong;
        }

        /// <summary>
        /// Builds the grand total from the values already in the total boxes rather than from the
        /// grid: goods + tax + other costs + import tax + special tax − discount.
        /// </summary>
        private decimal TinhTongCong()
        {
            decimal tongThue = 0, tongCPhi = 0, tongThueTTDB = 0, tongThueNK = 0;
            decimal tongCK = 0, tongTienHang = 0;
          
            // Import tax and special consumption tax count only while the import/export box is
            // ticked. With goods 1000, tax 100, costs 50, import 30, special 10 and discount 20,
            // the total is 1170 when ticked and 1130 when not.
            if(chkXuatNhapKhau.Checked)
            {
                tongThueNK = ConvertIFS.ToDecimal(txtTongThueNK.TextBoxNumber.Value);
                tongThueTTDB = ConvertIFS.ToDecimal(txtTongThueTTDB.TextBoxNumber.Value);
            }

            tongCK = ConvertIFS.ToDecimal(txtTongChietKhau.TextBoxNumber.Value);

            tongTienHang = ConvertIFS.ToDecimal(txtTongTienHang.TextBoxNumber.Value);
            tongThue = ConvertIFS.ToDecimal(txtTongThue.TextBoxNumber.Value);
            tongCPhi = ConvertIFS.ToDecimal(txtTongChiPhi.TextBoxNumber.Value);

            return tongTienHang + tongThue + tongCPhi + tongThueNK + tongThueTTDB - tongCK;
        }
        /// <summary>
        /// Recomputes every total box from the detail grid in one pass and then refreshes the grand
        /// total.
        /// </summary>
        private void TinhTong()
        {
            // The six returned sums are assigned by position, so arr[0] belongs to the first name
            // passed and so on. Changing the order of the names requires reordering the
            // assignments below.
            decimal[] arr = IFS.Util.UtilVTHH.TinhTong(dgrChiTiet,
                "TIEN_HANG", "TIEN_THUE", "CPHI_KHAC", "TIEN_CK", "TIENTHUENK", "TIEN_TTTDB");
            txtTongTienHang.TextBoxNumber.Value = arr[0];
            txtTongThue.TextBoxNumber.Value = arr[1];
            txtTongChiPhi.TextBoxNumber.Value = arr[2];
            txtTongChietKhau.TextBoxNumber.Value = arr[3];
            txtTongThueNK.TextBoxNumber.Value = arr[4];
            txtTongThueTTDB.TextBoxNumber.Value = arr[5];


            // This must stay last, because TinhTongCong reads the boxes that were just written.
            txtTongCong.TextBoxNumber.Value = TinhTongCong();
        }

        /// <summary>
        /// Writes a one-line stock message into the given label. The quantity is fetched for the
        /// item, warehouse and year only when the warehouse combo has non-blank text and passes
        /// IsValidate; otherwise the message shows 0. `nam` is turned into an integer by
        /// ConvertIFS.ToInt32 before the lookup.
        /// </summary>
        private void HienSoLuongTon(Label lblSLTon, object maVTU, object maKho, string nam)
        {
            decimal sl = 0;
            if (cbbKho.Text.Trim().Length > 0 && cbbKho.IsValidate)
            {
                sl = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, ConvertIFS.ToInt32(nam));
            }
            lblSLTon.Text = "Mã hàng: " + maVTU.ToString() + " tồn số lượng: " + tinhtongCellReadOnly(sl);
        }

        /// <summary>
        /// Spreads the same stock lookup over separate labels: the item code, the name and the
        /// quantity. The name always goes to the form's lblTenVTU whatever labels are passed, and
        /// the unit label is placed just after the quantity.
        /// </summary>
        private void HienSoLuongTon(Label lblMa, Label lblSLTon, object maVTU, string tenVTU, string maDVT, object maKho, string nam)
        {
            decimal sl = 0;
            if (cbbKho.Text.Trim().Length > 0 && cbbKho.IsValidate)
            {
                sl = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, ConvertIFS.ToInt32(nam));
            }
            lblMa.Text = maVTU.ToString();
            lblTenVTU.Text = tenVTU;
            // A temporary number box of type SoLuongQuyDoi is used only to format the quantity.
            // Its Text is copied to the label, and the box is never added to the form.
            IFS2008_TextBoxNumber _txtNum = new IFS2008_TextBoxNumber();
            _txtNum.TypeTextBoxNumBer = TypeTextBox.SoLuongQuyDoi;
            _txtNum.Value = sl;
            lblSLTon.Text = _txtNum.Text;
            // The unit label is moved after the quantity text has been set, so the width used is
            // the new one. For example, lblSLTon at X=100 with width 60 puts the unit label at
            // X=161 on the same Y.
            lblDonViTinhGoc.Location = new Point(lblSLTon.Location.X + lblSLTon.Width + 1,
                lblSLTon.Location.Y);
            lblDonViTinhGoc.Text = "(" + maDVT + ")";
        }

        /// <summary>
        /// Fills the debit/credit account pair that belongs to the edited amount column. The first
        /// of the six formula slots CONGTHUC1–6 on the selected PTNX row whose upper-cased text
        /// equals the column name supplies TK_NO and TK_CO of the same number. Some cases then fill
        /// blanks from the item's account table. An amount of zero or less clears the pair instead.
        /// When no PTNX row matches `maPTNX`, nothing changes and the item account table is not
        /// reloaded.
        /// </summary>
        private void DinhKhoanTuDong(IFS2008_DataGridView sender, int rowIndex, int colIndex, object maPTNX)
        {
            ///Tự động định khoản
            DataRow[] arr = cbbPTNX.dataTable.Select("MA_PTNX = '" + maPTNX.ToString() + "'");
            if (arr.Length == 0) return;
            DataRow drPTNX = arr[0];

            // `dgrr` and `tenCot` identify the edited cell. The item code read from the MA_VTU
            // cell selects the account rows loaded below.
            DataGridViewRow dgrr = sender.Rows[rowIndex];
            string tenCot = sender.Columns[colIndex].Name;
            string mavtu = sender.Rows[rowIndex].Cells["MA_VTU"].Value.ToString();

            //Load thông tin tài khoản được sử dụng cho hàng hóa
            _dtDM_HHOA_TK = getDataIFS.GetDM_HHOA_TK(mavtu);
            // A column not named in any case leaves all cells unchanged, although `_dtDM_HHOA_TK`
            // has already been replaced for this item.
            switch (tenCot)
            {
                // TIEN_VON and GIA_VON both write the TKNO_TVON/TKCO_TVON pair, so an edit to
                // either one overwrites the accounts the other set.
                case "TIEN_VON":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[tenCot].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrr.Cells["TKNO_TVON"].Value = "";
                        dgrr.Cells["TKCO_TVON"].Value = "";
                        return;
                    }
                    else
                    {
                        // Kiếm xem có công thức nào chứa tên cột này
                        for (int i = 0; i < 6; i++)  
                        {
                            // On a miss, each pass blanks the pair, so the loop ends with both
                            // cells empty unless a slot matched. Stale accounts from an earlier
                            // edit therefore never survive. For example, CONGTHUC3 = "tien_von"
                            // matches at i = 2 and copies TK_NO3/TK_CO3.
                            if (drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() == tenCot)
                            {
                                dgrr.Cells["TKNO_TVON"].Value = drPTNX["TK_NO" + (i + 1)];
                                dgrr.Cells["TKCO_TVON"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            else
                            {
                                dgrr.Cells["TKNO_TVON"].Value = "";
                                dgrr.Cells["TKCO_TVON"].Value = "";
                            }
                        }
                        // The fallbacks here and below read only the first row of the item's
                        // account table and do nothing when the table is empty.
                        if (_dtDM_HHOA_TK.Rows.Count > 0)
                        {
                            if ((dgrr.Cells["TKNO_TVON"].Value.ToString().Length == 0))
                            {

                                // For a 'N' document with no formula debit, the debit becomes
                                // TKGIAVON and the credit stays as the loop left it.
                                if (_NhapXuat == 'N')
                                {
                                    dgrr.Cells["TKNO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                                }
                            }

                        }
                    }
                    break;

                case "GIA_VON":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[tenCot].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrr.Cells["TKNO_TVON"].Value = "";
                        dgrr.Cells["TKCO_TVON"].Value = "";
                        return;
                    }
                    else
                    {
                        // Kiếm xem có công thức nào chứa tên cột này
                        for (int i = 0; i < 6; i++)
                        {
                            if (drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() == tenCot)
                            {
                                dgrr.Cells["TKNO_TVON"].Value = drPTNX["TK_NO" + (i + 1)];
                                dgrr.Cells["TKCO_TVON"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            else
                            {
                                dgrr.Cells["TKNO_TVON"].Value = "";
                                dgrr.Cells["TKCO_TVON"].Value = "";
                            }
                        }
                        if (_dtDM_HHOA_TK.Rows.Count > 0)
                        {

                            // For documents other than 'N' with both cells blank, the debit gets
                            // TKDTHU and the credit TKGIAVON. With an 'N' document nothing is
                            // filled.
                            if ((dgrr.Cells["TKNO_TVON"].Value.ToString().Length == 0) && (dgrr.Cells["TKCO_TVON"].Value.ToString().Length == 0))
                            {
                                if (_NhapXuat != 'N')
                                {
                                    dgrr.Cells["TKNO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKDTHU"];
                                    dgrr.Cells["TKCO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                                }
                            }
                            else
                            {
                                // This branch runs when at least one cell is set. Only a blank
                                // credit is filled, with TKGIAVON, and only for documents other
                                // than 'N'.
                                if ((dgrr.Cells["TKCO_TVON"].Value.ToString().Length == 0))
                                {
                                    if (_NhapXuat != 'N')
                                    {
                                        dgrr.Cells["TKCO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                                    }
                                }

                            }
                        }
                    }
                    break;
                // Uses the TKNO_TBAN/TKCO_TBAN pair.
                case "TIEN_BAN":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[tenCot].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrr.Cells["TKNO_TBAN"].Value = "";
                        dgrr.Cells["TKCO_TBAN"].Value = "";
                        return;
                    }
                    else
                    {
                        // Kiếm xem có công thức nào chứa tên cột này
                        for (int i = 0; i < 6; i++)
                        {
                            if (drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() == tenCot)
                            {
                                dgrr.Cells["TKNO_TBAN"].Value = drPTNX["TK_NO" + (i + 1)];
                                dgrr.Cells["TKCO_TBAN"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            else
                            {
                                dgrr.Cells["TKNO_TBAN"].Value = "";
                                dgrr.Cells["TKCO_TBAN"].Value = "";
                            }
                        }
                        if (_dtDM_HHOA_TK.Rows.Count > 0)
                        {

                            // The credit is replaced by TKDTHU whenever a debit exists and the
                            // document is not 'N', even if the matched formula slot already gave a
                            // credit.
                            if ((dgrr.Cells["TKNO_TBAN"].Value.ToString().Length != 0) && _NhapXuat != 'N')
                            {

                                dgrr.Cells["TKCO_TBAN"].Value = _dtDM_HHOA_TK.Rows[0]["TKDTHU"];
                            }
                        }
                    }
                    break;
                // Price reduction, fees, discount and VAT take accounts only from the formula
                // slots. Any of these columns with no matching slot ends with a blank pair.
                case "TIEN_GGIA":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[tenCot].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrr.Cells["TKNO_GGIA"].Value = "";
                        dgrr.Cells["TKCO_GGIA"].Value = "";
                        return;
                    }
                    else
                    {
                        // Kiếm xem có công thức nào chứa tên cột này
                        for (int i = 0; i < 6; i++)
                        {
                            if (drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() == tenCot)
                            {
                                dgrr.Cells["TKNO_GGIA"].Value = drPTNX["TK_NO" + (i + 1)];
                                dgrr.Cells["TKCO_GGIA"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            else
                            {
                                dgrr.Cells["TKNO_GGIA"].Value = "";
                                dgrr.Cells["TKCO_GGIA"].Value = "";
                            }
                        }
                    }
                    break;
                case "TIEN_LPHI":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[tenCot].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrr.Cells["TKNO_LPHI"].Value = "";
                        dgrr.Cells["TKCO_LPHI"].Value = "";
                        return;
                    }
                    else
                    {
                        // Kiếm xem có công thức nào chứa tên cột này
                        for (int i = 0; i < 6; i++)
                        {
                            if (drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() == tenCot)
                            {
                                dgrr.Cells["TKNO_LPHI"].Value = drPTNX["TK_NO" + (i + 1)];
                                dgrr.Cells["TKCO_LPHI"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            else
                            {
                                dgrr.Cells["TKNO_LPHI"].Value = "";
                                dgrr.Cells["TKCO_LPHI"].Value = "";
                            }
                        }
                    }
                    break;
                // Same fallback as TIEN_VON, applied to the TKNO_CPHI/TKCO_CPHI pair: a blank
                // debit on an 'N' document becomes TKGIAVON.
                case "CPHI_KHAC":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[tenCot].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrr.Cells["TKNO_CPHI"].Value = "";
                        dgrr.Cells["TKCO_CPHI"].Value = "";
                        return;
                    }
                    else
                    {
                        // Kiếm xem có công thức nào chứa tên cột này
                        for (int i = 0; i < 6; i++)
                        {
                            if (drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() == tenCot)
                            {
                                dgrr.Cells["TKNO_CPHI"].Value = drPTNX["TK_NO" + (i + 1)];
                                dgrr.Cells["TKCO_CPHI"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            else
                            {
                                dgrr.Cells["TKNO_CPHI"].Value = "";
                                dgrr.Cells["TKCO_CPHI"].Value = "";
                            }
                        }
                        if (_dtDM_HHOA_TK.Rows.Count > 0)
                        {
                            if ((dgrr.Cells["TKNO_CPHI"].Value.ToString().Length == 0))
                            {
                                //// Tự động kiếm tài khoản dựa trên bảng hàng hóa tài khoản
                                if (_NhapXuat == 'N')
                                {
                                    dgrr.Cells["TKNO_CPHI"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                                }
                            }
                        }
                    }
                    break;
                // Discount uses the TKNO_CK/TKCO_CK pair, with no item-table fallback.
                case "TIEN_CK":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[tenCot].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrr.Cells["TKNO_CK"].Value = "";
                        dgrr.Cells["TKCO_CK"].Value = "";
                        return;
                    }
                    else
                    {
                        // Kiếm xem có công thức nào chứa tên cột này
                        for (int i = 0; i < 6; i++)
                        {
                            if (drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() == tenCot)
                            {
                                dgrr.Cells["TKNO_CK"].Value = drPTNX["TK_NO" + (i + 1)];
                                dgrr.Cells["TKCO_CK"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            else
                            {
                                dgrr.Cells["TKNO_CK"].Value = "";
                                dgrr.Cells["TKCO_CK"].Value = "";
                            }
                        }
                    }
                    break;
                // VAT uses the TKNO_VAT/TKCO_VAT pair, with no item-table fallback.
                case "TIEN_THUE":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[tenCot].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrr.Cells["TKNO_VAT"].Value = "";
                        dgrr.Cells["TKCO_VAT"].Value = "";
                        return;
                    }
                    else
                    {
                        // Kiếm xem có công thức nào chứa tên cột này
                        for (int i = 0; i < 6; i++)
                        {
                            if (drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() == tenCot)
                            {
                                dgrr.Cells["TKNO_VAT"].Value = drPTNX["TK_NO" + (i + 1)];
                                dgrr.Cells["TKCO_VAT"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            else
                            {
                                dgrr.Cells["TKNO_VAT"].Value = "";
                                dgrr.Cells["TKCO_VAT"].Value = "";
                            }
                        }
                    }
                    break;
                // Import tax uses the TKNO_TNK/TKCO_TNK pair.
                case "TIENTHUENK":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[tenCot].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrr.Cells["TKNO_TNK"].Value = "";
                        dgrr.Cells["TKCO_TNK"].Value = "";
                        return;
                    }
                    else
                    {
                        // Kiếm xem có công thức nào chứa tên cột này
                        for (int i = 0; i < 6; i++)
                        {
                            if (drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() == tenCot)
                            {
                                dgrr.Cells["TKNO_TNK"].Value = drPTNX["TK_NO" + (i + 1)];
                                dgrr.Cells["TKCO_TNK"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            else
                            {
                                dgrr.Cells["TKNO_TNK"].Value = "";
                                dgrr.Cells["TKCO_TNK"].Value = "";
                            }
                        }
                        if (_dtDM_HHOA_TK.Rows.Count > 0)
                        {
                            // When both cells are blank, nothing is added. The fallback below
                            // applies only when a formula slot gave a credit but no debit, and
                            // then only for 'N' documents.
                            if ((dgrr.Cells["TKNO_TNK"].Value.ToString().Length == 0) && (dgrr.Cells["TKCO_TNK"].Value.ToString().Length == 0))
                            {

                            }
                            else
                            {
                                if ((dgrr.Cells["TKNO_TNK"].Value.ToString().Length == 0))
                                {
                                    if (_NhapXuat == 'N')
                                    {
                                        dgrr.Cells["TKNO_TNK"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                                    }
                                }

                            }
                        }
                    }
                    break;
                // Same fallback as TIEN_VON, applied to the TKNO_TTTDB/TKCO_TTTDB pair.
                case "TIEN_TTTDB":
                    if (ConvertIFS.ToDecimal(sender.Rows[rowIndex].Cells[tenCot].Value.ToString().removeSepaNumber()) <= 0)
                    {
                        dgrr.Cells["TKNO_TTTDB"].Value = "";
                        dgrr.Cells["TKCO_TTTDB"].Value = "";
                        return;
                    }
                    else
                    {
                        // Kiếm xem có công thức nào chứa tên cột này
                        for (int i = 0; i < 6; i++)
                        {
                            if (drPTNX["CONGTHUC" + (i + 1)].ToString().ToUpper() == tenCot)
                            {
                                dgrr.Cells["TKNO_TTTDB"].Value = drPTNX["TK_NO" + (i + 1)];
                                dgrr.Cells["TKCO_TTTDB"].Value = drPTNX["TK_CO" + (i + 1)];
                                break;
                            }
                            else
                            {
                                dgrr.Cells["TKNO_TTTDB"].Value = "";
                                dgrr.Cells["TKCO_TTTDB"].Value = "";
                            }
                        }
                        if (_dtDM_HHOA_TK.Rows.Count > 0)
                        {
                            if ((dgrr.Cells["TKNO_TTTDB"].Value.ToString().Length == 0))
                            {
                                if (_NhapXuat == 'N')
                                {
                                    dgrr.Cells["TKNO_TTTDB"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                                }
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Computes the row's tax from the formula stored for its MA_THUE. It then sets the pre-tax
        /// amount, and when no tax row exists both values are set to 0.
        /// </summary>
        private void TinhThue(IFS2008_DataGridView sender, int rowIndex, int colIndex)
        {
            DataGridViewRow dgrr = sender.Rows[rowIndex];
            DataTable dtDM_Thue = getDataIFS.GetDM_THUE_By_MA_THUE(dgrr.Cells["MA_THUE"].Value);
            if (dtDM_Thue.Rows.Count > 0)
            {
                decimal tienThue = 0, tongTien = 0;
                tongTien = ConvertIFS.ToDecimal(dgrr.Cells["TIEN_HANG"].Value.ToString().removeSepaNumber());
                string congThuc = dtDM_Thue.Rows[0]["CONGTHUC"].ToString();
                // The formula is evaluated against exactly these five named row amounts. TIEN_GGIA
                // counts as 0 when the form's grid has no such column.
                Dictionary<string, decimal> dic = new Dictionary<string, decimal>();
                dic.Add("TIEN_HANG", tongTien);
                dic.Add("TIEN_CK", ConvertIFS.ToDecimal(dgrr.Cells["TIEN_CK"].Value.ToString().removeSepaNumber()));
                if(dgrChiTiet.Columns.Contains("TIEN_GGIA"))
                    dic.Add("TIEN_GGIA", ConvertIFS.ToDecimal(dgrr.Cells["TIEN_GGIA"].Value.ToString().removeSepaNumber()));
                else
                    dic.Add("TIEN_GGIA", 0);
                dic.Add("TIENTHUENK", ConvertIFS.ToDecimal(dgrr.Cells["TIENTHUENK"].Value.ToString().removeSepaNumber()) );
                dic.Add("TIEN_TTTDB", ConvertIFS.ToDecimal(dgrr.Cells["TIEN_TTTDB"].Value.ToString().removeSepaNumber()));

                tienThue = IFS.Util.UtilVTHH.TinhBieuThuc(congThuc, dic);
                // TIEN_THUE receives the value formatted by tinhtongCellReadOnly, while DSOCHUAVAT
                // below is computed from the unformatted `tienThue`.
                dgrr.Cells["TIEN_THUE"].Value = tinhtongCellReadOnly(tienThue);

                // When VAT_TTIEP is true, the goods amount is treated as tax-inclusive, so 1100
                // with tax 100 gives a pre-tax amount of 1000. When it is false, the pre-tax
                // amount stays 1100.
                if (ConvertIFS.ToBoolean(dtDM_Thue.Rows[0]["VAT_TTIEP"].ToString()))
                {
                    dgrr.Cells["DSOCHUAVAT"].Value = tongTien - tienThue;
                }
                else
                {
                    dgrr.Cells["DSOCHUAVAT"].Value = tongTien;
                }
            }
            else
            {
                dgrr.Cells["TIEN_THUE"].Value = 0;
                dgrr.Cells["DSOCHUAVAT"].Value = 0;
            }
        }
        /// <summary>
        /// Flips the visibility of the account columns, so calling it twice restores the previous
        /// view.
        /// </summary>
        private void AnHienCotDinhKhoan()
        {
            string[] colns = new string[]{ "TKNO_TVON" , "TKCO_TVON", "TKNO_VAT", "TKCO_VAT",
                "TKNO_CK", "TKCO_CK","TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI"  };

            foreach (string str in colns)
            {
                dgrChiTiet.Columns[str].Visible = !dgrChiTiet.Columns[str].Visible;
            }

            // The import-tax and special-tax account columns are flipped from their own current
            // state only while import/export is ticked. When it is not ticked, they are always
            // hidden. After the box changes between calls, these four columns can be shown while
            // the other ten are hidden, or the reverse.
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
        /// Returns whether any DM_CTUKT row for document type `loaiCTU` has related account exactly
        /// `maTK1` and lists `maTK2` in its comma-separated TK_TRUNG field. The query uses the
        /// PostgreSQL ~ regex operator with anchored patterns.
        /// </summary>
        private bool TaiKhoanTrung(String loaiCTU, String maTK1, String maTK2)
        {
            // The four TK_TRUNG alternatives match `maTK2` as a whole list item when it stands
            // alone, first, in the middle or last. So "111,112,131" matches "112", but "111,1121"
            // does not.
            String sql = String.Format("SELECT COUNT('') > 0 FROM \"DM_CTUKT\" WHERE \"TK_LQUAN\" ~'^{0}$' AND " +
                                       "\"TK_TRUNG\" ~'^{1}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$' AND \"MA_CTU\" ~'^{2}$'",
                                       EscapeSqlLiteral(maTK1), EscapeSqlLiteral(maTK2), EscapeSqlLiteral(loaiCTU));
            DataTable dt = m_getData.GetDataTableBySql(sql);
            // An empty result or a value that does not convert to a boolean falls into the catch
            // and yields false.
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
        /// Doubles single quotes so that each value stays inside its SQL string literal. A null
        /// value is returned unchanged, and String.Format then inserts it as empty text.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
