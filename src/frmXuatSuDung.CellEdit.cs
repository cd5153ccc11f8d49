/*
 * Recomputes the money columns of a voucher's detail-grid row whenever the user edits a cell, and
 * keeps paired fields in step: a rate and its amount, a unit and its converted quantity, a tax
 * code and its rate. CellEndEdit handles the numeric columns and calls the shared routines
 * TinhThue, dgrChiTiet_TinhTienVonTienBan and TinhTong. CellValueChanged handles the item, unit,
 * tax code and cost-price lookups, then runs automatic account posting. CellEnter fills the unit
 * and specific-price combo lists and sets which cost columns are read-only. The voucher-type combo
 * sets _NhapXuat and the cost-column visibility, and the handlers branch on the receipt/issue flag
 * NHAP_XUAT; all of them share _isBindingSource, _currentCellValue and the _cboDVT, _cboDM_THUE
 * and _cboGiaDichDanh lists.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IFS;
using IFS.Data;

using IFS2008_Controls;
using DANHMUC;
using System.Drawing.Printing;


namespace VTHH
{
    public partial class frmXuatSuDung : frmCNCT_VTHH_Parent
    {
        // Begin --- Xử ly su kien datagrid XTRA
        // ***************************************************************************************************************/

        private void dgrChiTiet_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Edits raised while the grid is being filled from its binding source are ignored, so
            // recalculation runs only for user edits.
            if (_isBindingSource == true)
            {
                return;
            }
            // Row index -1 is the column header, which has no data row to recompute.
            if (e.RowIndex == -1)
            {
                return;
            }
            // Kiem tra neu gia tri ko thay doi thi khong xl tinh toan
            if (_currentCellValue == ((IFS2008_DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
            {
                // Both sides are object, so == compares references: the handler stops only when
                // the cell still holds the very object saved in _currentCellValue. A new value
                // with the same number still goes on to recompute.
                return;
            }

            string strTenCot = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow r = dgrChiTiet.Rows[e.RowIndex];
            // Every working value starts at zero, so a figure that a branch never reads adds
            // nothing to the sums it builds.
            decimal decSoLuong = 0;
            decimal decItemSoLuong1 = 0;
            decimal decDonGia = 0;
            decimal decThanhTien = 0;
            decimal decTienHang = 0;
            decimal decTienHangNgoaiTe = 0;
            decimal decTienHangQuyDoi = 0;
            decimal decThueSuatXNK = 0;
            decimal decItemTIENTHUENK = 0;
            decimal decThueSuatTTDB = 0;
            decimal decItemTIEN_TTTDB = 0;
            decimal decItemTienCK = 0;
            decimal decTyLeCK = 0;
            decimal decTyGiaTT = 0;
            decimal decChiPhiKhac = 0;
            decimal decItemGiaVon = 0;
            decimal decItemGiaVonHangBan = 0;
            object objMA_THUE = null;
            decimal decItemMaThue = 0;
            bool bolVAT_TTIEP = false;
            DataRow[] rowsVAT;

            // Each case first rewrites the partner of the edited column and then runs the common
            // tail: TinhThue for the row's tax, dgrChiTiet_TinhTienVonTienBan for the cost or sale
            // amount, and TinhTong for the form totals. These calls come after the partner cell is
            // written.
            switch (strTenCot)
            {
                // Other cost has no partner field, so only the common tail runs.
                case "CPHI_KHAC":
                    TinhThue((sender as IFS2008_DataGridView), e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;
                case "TYLE_CK":
                    // Cells hold formatted number strings, so removeSepaNumber strips the
                    // separators before ConvertIFS.ToDecimal parses them.
                    decTyLeCK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TYLE_CK"].Value.ToString()));
                    decTienHang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_HANG"].Value.ToString()));
                    // Discount amount = goods amount × rate / 100, e.g. 1,000 × 5 / 100 = 50.
                    r.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(decTienHang * decTyLeCK / 100);
                    TinhThue((sender as IFS2008_DataGridView), e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;
                case "TIEN_CK":
                    decItemTienCK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_CK"].Value.ToString()));
                    decTienHang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_HANG"].Value.ToString()));
                    // The reverse calculation divides by the goods amount. When that amount is
                    // zero the rate is left as it was, so there is no division by zero.
                    if (decTienHang != 0)
                    {
                        // Rate from amount: 50 × 100 / 1,000 = 5 percent.
                        r.Cells["TYLE_CK"].Value = tinhtongCellReadOnly(decItemTienCK * 100 / decTienHang);
                    }
                    TinhThue((sender as IFS2008_DataGridView), e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;
                case "THUEXUATNK":
                    decThueSuatXNK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["THUEXUATNK"].Value.ToString()));
                    decTienHang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_HANG"].Value.ToString()));
                    // Import tax amount = goods amount × rate / 100, e.g. 2,000 at 10 percent
                    // gives 200.
                    r.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(decTienHang * decThueSuatXNK / 100);
                    TinhThue((sender as IFS2008_DataGridView), e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;
                case "TIENTHUENK":
                    decItemTIENTHUENK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIENTHUENK"].Value.ToString()));
                    decTienHang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_HANG"].Value.ToString()));
                    if (decTienHang != 0)
                    {
                        // Inverse of the import tax formula: 200 × 100 / 2,000 = 10 percent. It is
                        // skipped when the goods amount is zero.
                        r.Cells["THUEXUATNK"].Value = tinhtongCellReadOnly(decItemTIENTHUENK * 100 / decTienHang);
                    }
                    TinhThue((sender as IFS2008_DataGridView), e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;
                case "THUETTDB":
                    decThueSuatTTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["THUETTDB"].Value.ToString()));
                    decThueSuatXNK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["THUEXUATNK"].Value.ToString()));
                    decTienHang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_HANG"].Value.ToString()));
                    // The excise (TTDB) base is the goods amount plus import tax. With goods
                    // 1,000, import rate 10 and TTDB rate 20: (1,000 + 100) × 20 / 100 = 220.
                    decItemTIEN_TTTDB = (decTienHang + decTienHang * decThueSuatXNK / 100) * decThueSuatTTDB / 100;
                    r.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(decItemTIEN_TTTDB);
                    TinhThue((sender as IFS2008_DataGridView), e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;
                case "TIEN_TTTDB":
                    decItemTIEN_TTTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_TTTDB"].Value.ToString()));
                    decThueSuatXNK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["THUEXUATNK"].Value.ToString()));
                    decTienHang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_HANG"].Value.ToString()));
                    if (decTienHang != 0)
                    {
                        // Inverse of the excise formula: 220 × 100 / (1,000 + 100) = 20 percent.
                        decThueSuatTTDB = decItemTIEN_TTTDB * 100 / (decTienHang + decTienHang * decThueSuatXNK / 100);
                        r.Cells["THUETTDB"].Value = tinhtongCellReadOnly(decThueSuatTTDB);
                    }
                    TinhThue((sender as IFS2008_DataGridView), e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;
                // Quantity and unit price share one full row recomputation: secondary quantity,
                // line total, goods amount, cost of goods, import and excise taxes, discount, and
                // finally TIEN_VON or TIEN_BAN.
                case "SO_LUONG":
                case "DON_GIA1":
                    if (_currentCellValue == ((IFS2008_DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                    {
                        return;
                    }
                    objMA_THUE = r.Cells["MA_THUE"].Value;
                
                    decItemMaThue = 0;
                    bolVAT_TTIEP = false;
                    // Kiểm tra trước khi tính toán: vd tính trong giá thuế VAT=false, tính ngoài giá thuế VAT=true, ???VAT= -1
                    rowsVAT = _cboDM_THUE.dataTable.Select("MA_THUE = '" + objMA_THUE.ToString().Replace("'", "''") + "'");
                    if (rowsVAT.Length > 0)
                    {
                        bolVAT_TTIEP = ConvertIFS.ToBoolean(rowsVAT[0]["VAT_TTIEP"].ToString());
                    }

                    // tính số lượng 1, có thể khác số lượng
                    object objMA_DVT = r.Cells["MA_DVT"].Value;
                    object objMA_DVT1 = r.Cells["MA_DVT1"].Value;
                    // When the unit equals MA_DVT1, SO_LUONG1 equals SO_LUONG. Otherwise the
                    // quantity is multiplied by the unit's QUYDOI factor, e.g. 3 units with QUYDOI
                    // 12 gives 36. If the unit is not found, SO_LUONG1 keeps its old value and
                    // decItemSoLuong1 stays 0.
                    if (objMA_DVT.ToString() == objMA_DVT1.ToString())
                    {
                        decSoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["SO_LUONG"].Value.ToString()));
                        r.Cells["SO_LUONG1"].Value = decSoLuong;
                        decItemSoLuong1 = decSoLuong;
                    }
                    else if (_cboDVT.dataTable != null)
                    {
                        // The same quote doubling is used for the unit filter.
                        DataRow[] rowsDVT = _cboDVT.dataTable.Select("MA_DVT = '" + objMA_DVT.ToString().Replace("'", "''") + "'");
                        if (rowsDVT.Length > 0)
                        {
                            decimal decQuyDoi = ConvertIFS.ToDecimal(rowsDVT[0]["QUYDOI"].ToString());
                            decSoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["SO_LUONG"].Value.ToString()));
                            r.Cells["SO_LUONG1"].Value = decSoLuong * decQuyDoi;
                            decItemSoLuong1 = decSoLuong * decQuyDoi;
                        }
                    }
                    // kết thúc phần tính số lượng 1

                    // Tính thành tiền và tiền hàng
                    decSoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["SO_LUONG"].Value.ToString()));
                    decDonGia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["DON_GIA1"].Value.ToString()));
                    decItemGiaVon = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["DGIA_VON"].Value.ToString()));
                    // Line total = quantity × unit price, e.g. 4 × 275 = 1,100.
                    decThanhTien = decSoLuong * decDonGia;
                    decTienHang = decThanhTien;
                    decTienHangNgoaiTe = decThanhTien;
                    decTienHangQuyDoi = decThanhTien;
                    // Cost of goods uses the secondary quantity and DGIA_VON. It is 0 when the
                    // unit conversion above found no row.
                    decItemGiaVonHangBan = decItemSoLuong1 * decItemGiaVon;
                    // The flag can be true only when the tax lookup found a row, so rowsVAT[0]
                    // exists here. A VAT-inclusive total is reduced to its net amount: 1,100 × 100
                    // / (100 + 10) = 1,000.
                    if (bolVAT_TTIEP == true)
                    {
                        decItemMaThue = ConvertIFS.ToDecimal(rowsVAT[0]["THUE_XUAT"].ToString());
                        decTienHang = decThanhTien * 100 / (100 + decItemMaThue);
                        decTienHangQuyDoi = decTienHang;
                    }
                    else
                    {
                        decTienHang = decThanhTien;
                        decTienHangQuyDoi = decTienHang;
                    }

                    // The exchange rate is read every time but applied only when the
                    // foreign-currency box is checked, e.g. 1,000 at rate 25 becomes 25,000.
                    decTyGiaTT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                    if (chkNgoaiTe.Checked == true)
                    {
                        decTienHangQuyDoi = decTienHangQuyDoi * decTyGiaTT;
                        decTienHang = decTienHang * decTyGiaTT;
                        decTienHangNgoaiTe = decTienHangNgoaiTe * decTyGiaTT;
                    }

                    r.Cells["THANH_TIEN"].Value = tinhtongCellReadOnly(decThanhTien);
                    // TIEN_HANG shows decTienHangNgoaiTe. That is the line total before any VAT is
                    // backed out, converted if in foreign currency. The net figure is used only in
                    // TIEN_VON or TIEN_BAN below.
                    r.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(decTienHangNgoaiTe);
                    r.Cells["GIA_VON"].Value = tinhtongCellReadOnly(decItemGiaVonHangBan);

                    // Xử lý tiền xuất nhập khẩu
                    if (chkXuatNhapKhau.Checked == true)
                    {
                        // Import and excise amounts are recomputed only when the import-export box
                        // is checked. Otherwise both stay 0 in this calculation, and the cells
                        // keep whatever they held.
                        decThueSuatXNK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["THUEXUATNK"].Value.ToString()));
                        decThueSuatTTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["THUETTDB"].Value.ToString()));
                        if (chkNgoaiTe.Checked == true)
                        {
                            // In foreign currency the import tax is converted by the rate: a total
                            // of 100 at rate 25 and 10 percent gives 250. The excise base uses
                            // decTienHangNgoaiTe, which is already converted.
                            decItemTIENTHUENK = decThanhTien * decTyGiaTT * decThueSuatXNK / 100;
                            r.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(decItemTIENTHUENK);
                            decItemTIEN_TTTDB = (decTienHangNgoaiTe + decTienHangNgoaiTe * decThueSuatXNK / 100) * decThueSuatTTDB / 100;
                            r.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(decItemTIEN_TTTDB);
                        }
                        else
                        {
                            // In local currency the same formulas run without the rate, e.g. total
                            // 1,100 at 10 percent gives import tax 110.
                            decItemTIENTHUENK = decThanhTien * decThueSuatXNK / 100;
                            decItemTIEN_TTTDB = (decTienHangNgoaiTe + decTienHangNgoaiTe * decThueSuatXNK / 100) * decThueSuatTTDB / 100;
                            r.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(decItemTIENTHUENK);
                            r.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(decItemTIEN_TTTDB);
                        }
                    }

                    // Xử lý tiền chiết khấu
                    decTyLeCK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TYLE_CK"].Value.ToString()));

                    // Discount follows the same conversion rule: total 1,100 at rate 25 and 2
                    // percent gives 550.
                    if (chkNgoaiTe.Checked == true)
                    {
                        decItemTienCK = decThanhTien * decTyGiaTT * decTyLeCK / 100;
                        r.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(decThanhTien * decTyGiaTT * decTyLeCK / 100);
                    }
                    else
                    {
                        decItemTienCK = decThanhTien * decTyLeCK / 100;
                        r.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(decThanhTien * decTyLeCK / 100);
                    }

                    // Other cost is taken as entered, with no currency conversion.
                    decChiPhiKhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["CPHI_KHAC"].Value.ToString()));

                    // TinhThue runs after TIEN_HANG, the tax cells and TIEN_CK are written, and
                    // before TIEN_VON or TIEN_BAN is set. This branch writes those two itself and
                    // does not call dgrChiTiet_TinhTienVonTienBan.
                    TinhThue((sender as IFS2008_DataGridView), e.RowIndex, e.ColumnIndex);

                    // Tính tiền vốn hay tiền bán theo phương pháp nhập xuất
                    if (NHAP_XUAT == 'N')
                    {
                        // For receipts, TIEN_VON = net goods + import tax + excise + other cost −
                        // discount, e.g. 1,000 + 100 + 220 + 30 − 50 = 1,300. For other vouchers
                        // the same sum on decTienHangQuyDoi, which equals decTienHang at this
                        // point, goes into TIEN_BAN.
                        decTienHang = decTienHang + decItemTIENTHUENK + decItemTIEN_TTTDB + decChiPhiKhac - decItemTienCK;
                        r.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(decTienHang);
                    }
                    else
                    {
                        decTienHangQuyDoi = decTienHangQuyDoi + decItemTIENTHUENK + decItemTIEN_TTTDB + decChiPhiKhac - decItemTienCK;
                        r.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(decTienHangQuyDoi);
                    }
                    // Form totals are refreshed once the whole row is written.
                    TinhTong();
                    break;
            }

        }
        // End --- Xử ly su kien datagrid XTRA


        // Begin --- Xử ly su kien datagrid
        // *************************************************************************************************************** /

        private void dgrChiTiet_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // The header row has no cell to prepare.
            if (e.RowIndex == -1)
            {
                return;
            }
            string strTenCot = dgrChiTiet.Columns[e.ColumnIndex].Name;
            // Entering the unit column loads the unit combo with the units of this row's item.
            // When the item has none, the existing list is emptied so the previous item's units
            // are not offered.
            if (strTenCot == "MA_DVT")
            {
                object objMA_VTU = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
                if (getDataIFS.GetDVT_From_DM_HHOA(objMA_VTU) == null)
                {
                    _cboDVT.dataTable.Rows.Clear();
                }
                else
                {
                    _cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(objMA_VTU);
                }
            }

            // Tim gia dich danh tuong ung
            if (strTenCot == "DGIA_VON")
            {
                object objMA_VTU = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
                // The item's PPTINH_GIA is read first. intPPTinh stays -1 when the item is not
                // found, so it cannot match specific identification.
                DataTable dtb = getDataIFS.DM_HHOA_Get_By_MA_VTU(objMA_VTU, new string[] { "PPTINH_GIA" });
                int intPPTinh = -1;
                if (dtb.Rows.Count > 0)
                {
                    intPPTinh = ConvertIFS.ToInt32(dtb.Rows[0]["PPTINH_GIA"]);
                }
                // For non-receipt vouchers whose item is priced by specific identification, the
                // price combo is loaded for the report year, warehouse and voucher date. With no
                // matching prices, or an empty or invalid warehouse, the list is emptied and
                // DGIA_VON is reset to 0.
                if (NHAP_XUAT != 'N' && intPPTinh == (int)EPPTINH_GIA.Gia_dich_danh && _cboGiaDichDanh != null)
                {
                    if (cbbKho.Text.Length > 0 && cbbKho.IsValidate == true)
                    {
                        int nam = ConvertIFS.ToInt32(frmParent.m_strNamBC);
                        object objMA_KHO = cbbKho.Text;
                        DateTime ngay = txtNgayNhapXuat.Date_DatabaseType;
                        DataTable dtb1 = getDataIFS.GetGiaDichDanh(nam, objMA_VTU, objMA_KHO, intPPTinh, ngay);

                        if (dtb1.Rows.Count == 0)
                        {
                            _cboGiaDichDanh.dataTable.Rows.Clear();
                            dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                        }
                        else
                        {
                            _cboGiaDichDanh.dataTable = dtb1;
                        }
                    }
                    else
                    {
                        _cboGiaDichDanh.dataTable.Rows.Clear();
                        dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                    }
                }
                /*Khóa cột giá vốn*/
                if (NHAP_XUAT != 'N')
                {
                    // These read-only rules apply only to non-receipt vouchers. The first block
                    // sets DGIA_VON from _ChungPPT and _PPTinh, but the second block then sets it
                    // again. The final state is editable for both cost columns only when
                    // chkSUAGIAVON is checked or _PPTinh is specific identification.
                    if (_ChungPPT == true)
                    {
                        if (_PPTinh == (int)EPPTINH_GIA.Gia_dich_danh)
                        {
                            dgrChiTiet.Columns["DGIA_VON"].ReadOnly = false;
                        }
                        else
                        {
                            dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                        }
                    }
                    else
                    {
                        dgrChiTiet.Columns["DGIA_VON"].ReadOnly = false;
                    }
                    if (chkSUAGIAVON.Checked == true || _PPTinh == (int)EPPTINH_GIA.Gia_dich_danh)
                    {
                        dgrChiTiet.Columns["DGIA_VON"].ReadOnly = false;
                        dgrChiTiet.Columns["GIA_VON"].ReadOnly = false;
                    }
                    else
                    {
                        dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                        dgrChiTiet.Columns["GIA_VON"].ReadOnly = true;
                    }
                }
            }

            // This runs for every entered cell, including the columns handled above.
            dgrChiTiet_CellEnter_ColumnMA_DTTH(sender, e);
            try
            {
                dgrChiTiet.Columns.Contains("TEN_VTU");
            }
            catch (Exception ex)
            {
                IFS.ExceptionHandler.Process(ex);
                
            }
        }


        /// <summary>
        /// Applies one read-only value b to each named column; an empty list changes nothing.
        /// </summary>
        private void ReadOnlyColumns(IFS2008_DataGridView sender, bool b, params string[] colName)
        {
            foreach (var col in colName)
            {
                sender.Columns[col].ReadOnly = b;
            }
        }

        /// <summary>
        /// Because a DataError handler is attached, DataGridView does not show its default error
        /// dialog, and formatting or parsing errors in cells pass without a message.
        /// </summary>
        private void dgrChiTiet_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        private void dgrChiTiet_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            
            // As in CellEndEdit, changes made by data binding are not processed.
            if (_isBindingSource == true)
            {
                return;
            }

            // The header row is skipped.
            if (e.RowIndex == -1)
            {
                return;
               
            }
            string strTenCot = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow r = dgrChiTiet.Rows[e.RowIndex];
            decimal decSoLuong = 0;
            decimal decItemSoLuong1 = 0;
            decimal decDonGia = 0;
            decimal decThanhTien = 0;
            decimal decTienHang = 0;
            decimal decTienHangNgoaiTe = 0;
            decimal decTienHangQuyDoi = 0;
            decimal decThueSuatXNK = 0;
            decimal decItemTIEN_TTTDB = 0;
            decimal decItemTienCK = 0;
            decimal decTyGiaTT = 0;
            decimal decChiPhiKhac = 0;
            decimal decItemGiaVonHangBan = 0;
            decimal decDonGiaItemVon = 0;
            object objMA_THUE = null;
            decimal decItemMaThue = 0;
            bool bolVAT_TTIEP = false;
            DataRow[] rowsVAT;

            switch (strTenCot)
            {
                // Changing the item reloads its unit list, then copies the item's unit into both
                // MA_DVT and MA_DVT1 and copies its name. As a result SO_LUONG1 follows SO_LUONG
                // until the user picks another unit.
                case "MA_VTU":
                    object objMA_VTU = r.Cells["MA_VTU"].Value;
                    if (getDataIFS.GetDVT_From_DM_HHOA(objMA_VTU) == null)
                    {
                        _cboDVT.dataTable.Rows.Clear();
                    }
                    else
                    {
                        _cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(objMA_VTU);
                    }

                    DataTable dtbReturn = getDataIFS.DM_HHOA_Get_By_MA_VTU(objMA_VTU, new string[] { "MA_DVT", "TEN_VTU", "PPTINH_GIA" });
                    int intPPTINH_GIA = -1;
                    if (dtbReturn.Rows.Count > 0)
                    {
                        // Setting cell values here raises CellValueChanged again, so the MA_DVT
                        // case below also runs for this row.
                        r.Cells["MA_DVT"].Value = dtbReturn.Rows[0]["MA_DVT"];
                        r.Cells["MA_DVT1"].Value = dtbReturn.Rows[0]["MA_DVT"];
                        r.Cells["TEN_VTU"].Value = dtbReturn.Rows[0]["TEN_VTU"];
                        intPPTINH_GIA = ConvertIFS.ToInt32(dtbReturn.Rows[0]["PPTINH_GIA"]);
                    }

                    /*Tím giá đích danh cho các chứng từ xuất*/
                    if (NHAP_XUAT != 'N')
                    {
                        // Only 'X' vouchers load specific prices here. The item's pricing method
                        // is passed through without checking it, unlike the check made in
                        // CellEnter.
                        if (NHAP_XUAT == 'X' && _cboGiaDichDanh != null)
                        {
                            if (cbbKho.Text.Length > 0 && cbbKho.IsValidate == true)
                            {
                                int nam = ConvertIFS.ToInt32(frmParent.m_strNamBC);
                                object objMA_KHO = cbbKho.Text;

                                DateTime ngay = txtNgayNhapXuat.Date_DatabaseType;
                                DataTable dtb1 = getDataIFS.GetGiaDichDanh(nam, objMA_VTU, objMA_KHO, intPPTINH_GIA, ngay);

                                if (dtb1.Rows.Count == 0)
                                {
                                    _cboGiaDichDanh.dataTable.Rows.Clear();
                                    dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                                }
                                else
                                {
                                    _cboGiaDichDanh.dataTable = dtb1;
                                }
                            }
                            else
                            {
                                _cboGiaDichDanh.dataTable.Rows.Clear();
                                dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                            }

                        }
                    }

                    // Hien thi so lượng tôn
                    HienSoLuongTon(lblMaHang, lblTonSoLuong, r.Cells["MA_VTU"].Value, r.Cells["TEN_VTU"].Value.ToString(), r.Cells["MA_DVT1"].Value.ToString(), cbbKho.Text, frmParent.m_strNamBC);
                    break;

                // A unit change recomputes only SO_LUONG1, with the same QUYDOI rule as
                // CellEndEdit. Line amounts are not recalculated, and rowsVAT is reused to hold
                // the unit rows.
                case "MA_DVT":
                    object objMA_DVT = r.Cells["MA_DVT"].Value;
                    object objMA_DVT1 = r.Cells["MA_DVT1"].Value;

                    if (objMA_DVT.ToString() == objMA_DVT1.ToString())
                    {
                        decSoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["SO_LUONG"].Value.ToString()));
                        r.Cells["SO_LUONG1"].Value = decSoLuong;
                    }
                    else if (_cboDVT.dataTable != null)
                    {
                        rowsVAT = _cboDVT.dataTable.Select("MA_DVT = '" + objMA_DVT.ToString().Replace("'", "''") + "'");
                        if (rowsVAT.Length > 0)
                        {
                            decimal decQuyDoi = ConvertIFS.ToDecimal(rowsVAT[0]["QUYDOI"].ToString());
                            decSoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["SO_LUONG"].Value.ToString()));
                            r.Cells["SO_LUONG1"].Value = decSoLuong * decQuyDoi;
                        }
                    }
                    break;

                // A tax code change stores the code's rate in THUE_XUAT, which is 0 for an unknown
                // code. It rebuilds the goods amount as CellEndEdit does, but takes import tax,
                // excise, discount and other cost as they already stand in the cells.
                case "MA_THUE":
                    objMA_THUE = r.Cells["MA_THUE"].Value;
                    decItemMaThue = 0;
                    bolVAT_TTIEP = false;
                    // Kiểm tra trước khi tính toán: vd tính trong giá thuế VAT=false, tính ngoài giá thuế VAT=true, ???VAT= -1
                    rowsVAT = _cboDM_THUE.dataTable.Select("MA_THUE = '" + objMA_THUE.ToString().Replace("'", "''") + "'");
                    if (rowsVAT.Length > 0)
                    {
                        bolVAT_TTIEP = ConvertIFS.ToBoolean(rowsVAT[0]["VAT_TTIEP"].ToString());
                        decItemMaThue = ConvertIFS.ToDecimal(rowsVAT[0]["THUE_XUAT"]);
                    }
                    // Writing THUE_XUAT raises CellValueChanged for that column, which falls to
                    // default and only runs the posting step.
                    r.Cells["THUE_XUAT"].Value = decItemMaThue;

                    decSoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["SO_LUONG"].Value.ToString()));
                    decDonGia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["DON_GIA1"].Value.ToString()));
                    decThanhTien = decSoLuong * decDonGia;
                    decTienHang = decThanhTien;

                    decTienHangNgoaiTe = decThanhTien;
                    decTienHangQuyDoi = decThanhTien;
                    if (bolVAT_TTIEP == true)
                    {
                        decTienHang = decThanhTien * 100 / (100 + decItemMaThue);
                        decTienHangQuyDoi = decTienHang;
                    }
                    else
                    {
                        decTienHang = decThanhTien;
                        decTienHangQuyDoi = decTienHang;
                    }

                    // The rate is read only in foreign currency here; otherwise decTyGiaTT stays 0
                    // and is not used.
                    if (chkNgoaiTe.Checked == true)
                    {
                        decTyGiaTT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                        decTienHangNgoaiTe = decTienHangNgoaiTe * decTyGiaTT;
                        decTienHangQuyDoi = decTienHangQuyDoi * decTyGiaTT;
                        decTienHang = decTienHang * decTyGiaTT;

                    }

                    r.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(decTienHangNgoaiTe);
                    // Xử lý tiền xuất nhập khẩu
                    decThueSuatXNK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIENTHUENK"].Value.ToString()));
                    decItemTIEN_TTTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_TTTDB"].Value.ToString()));

                    decItemTienCK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_CK"].Value.ToString()));
                    decChiPhiKhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["CPHI_KHAC"].Value.ToString()));

                    TinhThue((sender as IFS2008_DataGridView), e.RowIndex, e.ColumnIndex);

                    if (NHAP_XUAT == 'N')
                    {
                        decTienHang = decTienHang + decThueSuatXNK + decItemTIEN_TTTDB + decChiPhiKhac - decItemTienCK;
                        // TIEN_VON and TIEN_BAN receive raw decimals here, not strings formatted
                        // by tinhtongCellReadOnly.
                        r.Cells["TIEN_VON"].Value = decTienHang;
                    }
                    else
                    {
                        decTienHangQuyDoi = decTienHangQuyDoi + decThueSuatXNK + decItemTIEN_TTTDB + decChiPhiKhac - decItemTienCK;
                        r.Cells["TIEN_BAN"].Value = decTienHangQuyDoi;
                    }

                    // Only the tax total and the grand total are refreshed, from the TIEN_THUE
                    // column and TinhTongCong.
                    txtTongThue.TextBoxNumber.Value = TinhTong(dgrChiTiet, "TIEN_THUE");
                    txtTongCong.TextBoxNumber.Value = TinhTongCong();
                    break;
                case "DGIA_VON":
                    
                    decSoLuong = 0;
                    decItemSoLuong1 = 0;
                    decDonGiaItemVon = 0;
                    decItemGiaVonHangBan = 0;
                    // Cost of goods = SO_LUONG1 × DGIA_VON, e.g. 36 × 50 = 1,800, written through
                    // the number formatter.
                    decItemSoLuong1 = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["SO_LUONG1"].Value.ToString()));
                    decDonGiaItemVon = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["DGIA_VON"].Value.ToString()));
                    decItemGiaVonHangBan = decItemSoLuong1 * decDonGiaItemVon;
                    r.Cells["GIA_VON"].Value = tinhtongCellReadOnly(decItemGiaVonHangBan);
                    break;

                default:
                    break;
            }

            // After every column change, including columns not listed in the switch, automatic
            // posting runs. The flag is true only while DinhKhoanTuDong runs, and the debit/credit
            // handler that follows runs with it false again.
            hande_CellValueChanged_CbbTK_NO_CO = true;
            DinhKhoanTuDong(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex, cbbPTNX.Text);
            hande_CellValueChanged_CbbTK_NO_CO = false;
            dgrChiTiet_CellValueChanged_CbbTK_NO_CO(sender, e);

        }

        
        private void dgrChiTiet_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // The button column toggles the accounting columns, then focus returns to the grid.
            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "nutAnHien")
            {
                AnHienCotDinhKhoan();
                dgrChiTiet.Focus();
            }
        }

        private void dgrChiTiet_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            // Nothing is checked while the whole grid is read-only.
            if (dgrChiTiet.ReadOnly == true)
            {
                return;
            }
            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "SO_LUONG")
            {
                // The zero-quantity prompt appears only while the form is active.
                if (this.isActive == false)
                {
                    return;
                }
                // The quantity is read from the NumberTextBox held in the cell's m_ctr, not from
                // the cell's Value.
                DataGridViewTextboxNumberCell cellSoLuong = (DataGridViewTextboxNumberCell)dgrChiTiet["SO_LUONG", e.RowIndex];
                // Because of &&, the dialog appears only for a zero quantity, and the save runs
                // only when the user answers Yes.
                if (ConvertIFS.ToDecimal(((NumberTextBox)cellSoLuong.m_ctr).Value) == 0
                    && alert.showDialog(MESSAGE_CONFIRM_SAVE, alertStyle.YesNo) == DialogResult.Yes)
                {
                    // Both grid flags are true only for the duration of the toolbar save and are
                    // cleared right after it.
                    dgrChiTiet.booHandeCellLeave = true;
                    dgrChiTiet.booHandleOnCellEnter = true;
                    toolbar_tbbtnSave_Click(null, null);
                    dgrChiTiet.booHandeCellLeave = false;
                    dgrChiTiet.booHandleOnCellEnter = false;
                    return;
                }
            }
        }

        private string tinhtongCellReadOnly(decimal valueCell)
        {
            // Turns a decimal into the grid's formatted number string; values written this way are
            // parsed again through removeSepaNumber before ToDecimal.
            return dgrChiTiet.setNumberValue(valueCell.ToString());
        }



        private void cbbDTPhapNhan_selectedIndexChange(object sender, EventArgs e)
        {
            DataTable dtbDTPhapNhan = new DataTable();

            // The legal-entity combo text is used as the key for the lookup.
            dtbDTPhapNhan = getDataIFS.GetDTPhapNhan(cbbDTPhapNhan.Text);       //lấy mã số thuế

            // With no matching entity, _MASO_VAT keeps its previous value.
            if (dtbDTPhapNhan.Rows.Count == 0)
            {
                return;
            }

            // Only the first returned row's MASO_VAT is kept.
            _MASO_VAT = dtbDTPhapNhan.Rows[0]["MASO_VAT"].ToString();
        }

        private void cbbLoaiCT_selectedIndexChange(object sender, EventArgs e)
        {
            // VT1 and VT2 set receipt captions, hide both cost columns and set _NhapXuat to 'N'.
            // VT3 to VT5 set issue captions and set 'X'. Any other text leaves captions, columns
            // and the flag unchanged.
            switch (cbbLoaiCT.Text)
            {
                case "VT1":
                case "VT2":
                    lblKho.Text = "Kho nhập";
                    lblNgayNhapXuat.Text = "Ngày nhập";
                    lblSoPhieu.Text = "Số P.Nhập";
                    dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                    dgrChiTiet.Columns["GIA_VON"].Visible = false;
                    _NhapXuat = 'N';
                    break;
                case "VT3":
                case "VT4":
                case "VT5":
                    lblKho.Text = "Kho xuất";
                    lblNgayNhapXuat.Text = "Ngày xuất";
                    lblSoPhieu.Text = "Số P.Xuất";
                    // For issue vouchers the cost columns are hidden only when one shared method
                    // (_ChungPPT) is in use and it is not specific identification. In every other
                    // case they are shown.
                    if (_ChungPPT == true)
                    {
                        if (_PPTinh == (int)EPPTINH_GIA.Gia_dich_danh)
                        {
                            dgrChiTiet.Columns["DGIA_VON"].Visible = true;
                            dgrChiTiet.Columns["GIA_VON"].Visible = true;
                        }
                        else
                        {
                            dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                            dgrChiTiet.Columns["GIA_VON"].Visible = false;
                        }
                    }
                    else
                    {
                        dgrChiTiet.Columns["DGIA_VON"].Visible = true;
                        dgrChiTiet.Columns["GIA_VON"].Visible = true;
                    }
                    
                    _NhapXuat = 'X';
                    break;
            }
        }
    }
}
