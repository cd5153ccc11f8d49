/*
 * Handles the detail grid of a goods voucher. When a user finishes editing quantity, unit price,
 * discount rate, import tax, special consumption tax or other cost, each line's amounts are
 * recalculated. When an item, unit, tax code or cost price changes, the row's details are
 * refreshed and automatic postings run. Other handlers switch labels, column visibility and the
 * layout of the totals area for the voucher type, import mode, currency and invoice panel.
 * _isBindingSource turns off recalculation in both cell handlers. Every amount written to a cell
 * goes through tinhtongCellReadOnly, so amounts are read back through CUtil.removeSepaNumber
 * before ConvertIFS.ToDecimal.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using IFS;
using IFS2008_Controls;
using IFS2008_DataAccess;
using IFS2008_Util;
using System.Data;
using CrystalDecisions.Shared;
using System.Drawing;
using System.Drawing.Imaging;


namespace VTHH
{
    public partial class frmGhiGiamCCDC : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Runs after an edit is committed and recomputes amounts only for the edited column. Where
        /// other columns depend on the change, it then calls TinhThue, the cost/sale step and
        /// TinhTong in that order. Each cell it writes also raises dgrChiTiet_CellValueChanged for
        /// that cell.
        /// </summary>
        private void dgrChiTiet_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // While data is being bound, the handler makes no changes to the row.
            if (_isBindingSource)
            {
                return;
            }
            // A row index of -1 is the header row, which holds no data.
            if (e.RowIndex == -1)
            {
                return;
            }
            // Leaves early when the cell's value compares equal (==) to _currentCellValue, so
            // nothing is recomputed.
            if (_currentCellValue == (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
            {
                return;

            }

            string columnname = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow row = dgrChiTiet.Rows[e.RowIndex];
            // Every amount starts at 0. The import and special consumption taxes stay 0 in the
            // cost formula unless the import/export box is checked.
            decimal soluong = 0;
            decimal sogiamua = 0;
            decimal tienhang = 0;
            decimal tienvon = 0;
            decimal tienban = 0;
            decimal tyle_ck = 0;
            decimal ck = 0;
            decimal sogiavon = 0;
            decimal giavon = 0;
            decimal tienttdb = 0;
            decimal thuenk = 0;
            decimal thuexuatnk = 0;
            decimal thuettdb = 0;
            decimal tygia = 0;
            decimal tiencphikhac = 0;
            object ma_thuekh = null;
            decimal tylethuexuat = 0;
            bool isVAT_TTIEP = false;

            DataRow[] _tblref = null;

            switch (columnname)
            {
                // The other-cost value is read inside the tax and cost steps, so only those steps
                // and the totals run again.
                case "CPHI_KHAC":
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;

                // The discount is a percentage of the stored TIEN_HANG. For example, TIEN_HANG
                // 2,000,000 at 5 gives TIEN_CK 100,000.
                case "TYLE_CK":
                    tyle_ck = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TYLE_CK"].Value.ToString()));
                    tienhang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString()));
                    row.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(tienhang * tyle_ck / 100);
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;

                // The import tax is a percentage of the stored TIEN_HANG. For example, 1,000,000
                // at 10 gives 100,000.
                case "THUEXUATNK":
                    thuexuatnk = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                    tienhang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString()));
                    row.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(tienhang * thuexuatnk / 100);
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;

                // The special consumption tax is charged on the goods value plus its import tax.
                // For example, TIEN_HANG 1,000 with import tax 10 and special tax 20 gives (1,000
                // + 100) × 20 / 100 = 220.
                case "THUETTDB":
                    thuettdb = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUETTDB"].Value.ToString()));
                    thuexuatnk = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                    tienhang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString()));
                    tienttdb = (tienhang + (tienhang * thuexuatnk / 100)) * thuettdb / 100;
                    row.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(tienttdb);
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;

                case "DON_GIA1" :
                case "SO_LUONG":
                    if (_currentCellValue == (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
            {
                return;

            }
                    
                    // Looks up the row's tax code in the tax list. If no row matches, the rate
                    // stays 0 and the price is treated as not including VAT.
                    ma_thuekh = row.Cells["MA_THUE"].Value;
                    tylethuexuat = 0;
                    isVAT_TTIEP = false;
                    _tblref = _cboDM_THUE.dataTable.Select("MA_THUE = '" + ma_thuekh.ToString() + "'");
                    if (_tblref.Length > 0)
                    {
                        isVAT_TTIEP = ConvertIFS.ToBoolean(_tblref[0]["VAT_TTIEP"].ToString());
                        tylethuexuat = ConvertIFS.ToDecimal(_tblref[0]["THUE_XUAT"].ToString());
                    }
                    object ma_dvt = row.Cells["MA_DVT"].Value;
                    object ma_dvt1 = row.Cells["MA_DVT1"].Value;
                    // When the entry unit matches the base unit, SO_LUONG1 copies SO_LUONG.
                    // Otherwise SO_LUONG is multiplied by the QUYDOI factor of the chosen unit.
                    // For example, 3 units with QUYDOI 12 give 36. If the unit list is null or has
                    // no match, SO_LUONG1 is left unchanged.
                    if (ma_dvt.ToString() == ma_dvt1.ToString())
                    {
                        soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                        row.Cells["SO_LUONG1"].Value = soluong;

                    }
                    else
                    {
                        if (_cboDVT.dataTable != null)
                        {
                            _tblref = _cboDVT.dataTable.Select("MA_DVT = '" + ma_dvt.ToString() + "'");
                            if (_tblref.Length > 0)
                            {
                                decimal quydoi = ConvertIFS.ToDecimal(_tblref[0]["QUYDOI"].ToString());
                                soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                                row.Cells["SO_LUONG1"].Value = soluong * quydoi;
                            }

                        }

                    }
                    // All inputs are read again from the row, so the result depends only on the
                    // row's current values.
                    soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                     sogiamua = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                     sogiavon = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DGIA_VON"].Value.ToString()));

                    tyle_ck = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TYLE_CK"].Value.ToString()));
                    thuettdb = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUETTDB"].Value.ToString()));
                    thuexuatnk = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                    tiencphikhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["CPHI_KHAC"].Value.ToString()));

                    /*1.lay phan giao dan*/
                    tienvon = soluong * sogiamua;
                    // The goods, cost and sale values all start as quantity × price in the
                    // document currency.
                    tienban = tienvon;
                    tienhang = tienvon;
                    // Cost value uses the converted quantity SO_LUONG1 and is not converted by the
                    // exchange rate. The DGIA_VON case in CellValueChanged uses the same
                    // quantity.
                    giavon = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG1"].Value.ToString())) * sogiavon;

                    // When the tax code marks prices as VAT-inclusive, VAT is taken out of the
                    // cost and sale bases only. For example, 1,100,000 at 10 gives 1,100,000 × 100
                    // / 110 = 1,000,000. TIEN_HANG keeps the gross amount.
                    if (isVAT_TTIEP)
                    {
                        tienvon = tienvon * 100 / (100 + tylethuexuat);
                        tienban = tienvon;
                    }
                    else
                    {
                        tienvon = tienvon;
                        tienban = tienvon;
                    }

                    /*3. doi money neu can*/
                    tygia = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                    // The exchange rate is read every time, but amounts are multiplied by it only
                    // in foreign-currency mode. In the tax and discount formulas below it is also
                    // used only in that mode.
                    if (chkNgoaiTe.Checked)
                    {

                        tienhang *= tygia;
                        tienvon *= tygia;
                        tienban *= tygia;
                    }
                    /*3.dinh khoan */
                    row.Cells["THANH_TIEN"].Value = tinhtongCellReadOnly(soluong * sogiamua);
                    row.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(tienhang);
                    row.Cells["GIA_VON"].Value = tinhtongCellReadOnly(giavon);

                    // Import and special consumption taxes are recomputed only when the
                    // import/export box is checked. Otherwise thuenk and tienttdb stay 0 in the cost
                    // total.
                    if (chkXuatNhapKhau.Checked)
                    {
                        thuexuatnk = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                        thuettdb = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUETTDB"].Value.ToString()));

                        if (chkNgoaiTe.Checked)
                        {

                            // The import tax is computed from price × rate × quantity. The special
                            // consumption tax is computed from tienhang, which is already
                            // converted and still includes VAT.
                            thuenk = sogiamua * tygia * soluong * thuexuatnk / 100;
                            row.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(thuenk);

                            tienttdb = (tienhang + (tienhang * thuexuatnk / 100)) * thuettdb / 100;
                            row.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(tienttdb);
                        }
                        else
                        {
                            thuenk = sogiamua * soluong * thuexuatnk / 100;
                            tienttdb = (tienhang + (tienhang * thuexuatnk / 100)) * thuettdb / 100;

                            row.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(thuenk);
                            row.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(tienttdb);
                        }
                    }
                    // The discount is taken on quantity × price, converted when in foreign
                    // currency, not on the amount with VAT removed. For example, 10 × 50,000 at 2
                    // gives 10,000.
                    tyle_ck = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TYLE_CK"].Value.ToString()));
                    if (chkNgoaiTe.Checked)
                    {
                        ck = sogiamua * tygia * soluong * tyle_ck / 100;
                        row.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(sogiamua * tygia * soluong * tyle_ck / 100);
                    }
                        
                    else
                    {
                        ck = sogiamua * soluong * tyle_ck / 100;
                        row.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(sogiamua * soluong * tyle_ck / 100);
                        
                    }
                    tiencphikhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["CPHI_KHAC"].Value.ToString()));
                    // TinhThue runs before the line's cost or sale value is written.
                    TinhThue( sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    
                    // A receipt ('N') writes TIEN_VON and anything else writes TIEN_BAN. In both
                    // cases the formula is base + import tax + special tax + other cost −
                    // discount. For example, 1,000,000 + 0 + 0 + 50,000 − 20,000 = 1,030,000.
                    if (NHAP_XUAT == 'N')
                    {
                        tienvon = tienvon + thuenk + tienttdb + tiencphikhac - ck;
                        
                        row.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(tienvon);
                    }
                    else
                    {
                        tienban = tienban + thuenk + tienttdb + tiencphikhac - ck;
                        row.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(tienban);
                    }
                    TinhTong();
                    break;

            }
        }

        /// <summary>
        /// Before the user edits a unit or cost-price cell, this reloads the drop-down lists that
        /// cell uses, then always runs the MA_DTTH enter handler.
        /// </summary>
        private void dgrChiTiet_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
            {
                return;
            }
            string columnname = dgrChiTiet.Columns[e.ColumnIndex].Name;
            // The unit list is replaced with the units of the row's item. If the lookup returns
            // null, the current list is emptied instead. The lookup is called twice.
            if (columnname == "MA_DVT")
            {
                object v_ma_vtu = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
                if (getDataIFS.GetDVT_From_DM_HHOA(v_ma_vtu) == null)
                {
                    _cboDVT.dataTable.Rows.Clear();
                }
                else
                {
                    _cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(v_ma_vtu);
                }

            }
            // pptinh_gia stays -1 when the item is not found. For issue vouchers, the price list
            // comes from the report year, item, warehouse, pricing method and voucher date. With
            // no valid warehouse or no price rows, the list is emptied and DGIA_VON on the current
            // row is set to 0.
            if (columnname == "DGIA_VON")
            {
                object v_ma_vtu = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
                DataTable dtb = getDataIFS.DM_HHOA_Get_By_MA_VTU(v_ma_vtu, "PPTINH_GIA");
                int pptinh_gia = -1;
                if (dtb.Rows.Count > 0) pptinh_gia = ConvertIFS.ToInt32(dtb.Rows[0]["PPTINH_GIA"]);
                if (NHAP_XUAT != 'N')
                {
                    if (cbbKho.Text.Length > 0 && cbbKho.IsValidate)
                    {
                        int v_nam = ConvertIFS.ToInt32(frmParent.m_strNamBC);
                        object v_ma_kho = cbbKho.Text;
                        DateTime v_ngay_ct = txtNgayNhapXuat.Date_DatabaseType;

                        DataTable dtbGiaDichDanh = getDataIFS.GetGiaDichDanh(v_nam, v_ma_vtu, v_ma_kho, pptinh_gia, v_ngay_ct);
                        if (dtbGiaDichDanh.Rows.Count == 0)
                        {
                            _cboGiaDichDanh.dataTable.Rows.Clear();
                            dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;

                        }
                        else
                        {
                            _cboGiaDichDanh.dataTable = dtbGiaDichDanh;
                        }


                    }
                    else
                    {
                        _cboGiaDichDanh.dataTable.Rows.Clear();
                        dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;


                    }
                }
            }
            dgrChiTiet_CellEnter_ColumnMA_DTTH(sender, e);
            try
            {
                if (dgrChiTiet.Columns.Contains("TEN_VTU")) { }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Process(ex);
            }


        }
        /// <summary>
        /// Sets the same ReadOnly flag on each column named in colName.
        /// </summary>
        private void ReadOnlyColumns(IFS2008_DataGridView sender, bool b, params string[] colName)
        {
            foreach (string col in colName)
            {
                sender.Columns[col].ReadOnly = b;

            }
        }

        /// <summary>
        /// Left empty. While it is attached to DataError, the grid does not show its default error
        /// dialog.
        /// </summary>
        private void dgrChiTiet_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }
        /// <summary>
        /// Runs for every value change, including values this file writes in code. Only the columns
        /// listed in the switch are recomputed, but every call that passes the guards ends by
        /// running the automatic postings for the row.
        /// </summary>
        private void dgrChiTiet_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_isBindingSource)
            {
                return;
            }
            if (e.RowIndex == -1)
            {
                return;
            }
            string columnname = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow row = dgrChiTiet.Rows[e.RowIndex];
            decimal soluong = 0;
            decimal sogiamua = 0;
            decimal tienhang = 0;
            decimal tienvon = 0;
            decimal tienban = 0;
            decimal tienck = 0;
            decimal tienhangqd = 0;
            decimal tienttdb = 0;
            decimal thuenk = 0;
            decimal tiencphikhac = 0;
            object ma_thuekh = null;
            decimal tylethuexuat = 0;
            bool isVAT_TTIEP = false;
            DataRow[] _tblref = null;


            switch (columnname)
            {
                // When the item changes, this reloads its unit list and copies its default unit
                // and name into the row. For issue vouchers it also loads the
                // specific-identification price list. Last, it shows the item's stock for the
                // selected warehouse.
                case "MA_VTU":

                    object v_ma_vtu = row.Cells["MA_VTU"].Value;

                    if (getDataIFS.GetDVT_From_DM_HHOA(v_ma_vtu) == null)
                    {
                        _cboDVT.dataTable.Rows.Clear();
                    }
                    else
                    {
                        _cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(v_ma_vtu);

                    }

                    {
                        DataTable dtbFormatInfo = getDataIFS.DM_HHOA_Get_By_MA_VTU(v_ma_vtu, "MA_DVT", "TEN_VTU", "PPTINH_GIA");
                        int pptinh_gia=-1;
                        if (dtbFormatInfo.Rows.Count > 0)
                        {
                            // Writing MA_DVT raises this handler again for that column before
                            // MA_DVT1 is set on the next line.
                            row.Cells["MA_DVT"].Value = dtbFormatInfo.Rows[0]["MA_DVT"];
                            row.Cells["MA_DVT1"].Value = dtbFormatInfo.Rows[0]["MA_DVT"];
                            row.Cells["TEN_VTU"].Value = dtbFormatInfo.Rows[0]["TEN_VTU"];
                            pptinh_gia = ConvertIFS.ToInt32(dtbFormatInfo.Rows[0]["PPTINH_GIA"]);
                        }

                        if (NHAP_XUAT != 'N')
                        {
                            if (cbbKho.Text.Length > 0 && cbbKho.IsValidate)
                            {
                                int v_nam = ConvertIFS.ToInt32(frmParent.m_strNamBC);
                                object v_ma_kho = cbbKho.Text;
                                DateTime v_ngay_ct = txtNgayNhapXuat.Date_DatabaseType;

                                DataTable dtbGiaDichDanh = getDataIFS.GetGiaDichDanh(v_nam, v_ma_vtu, v_ma_kho, pptinh_gia, v_ngay_ct);
                                if (dtbGiaDichDanh.Rows.Count == 0)
                                {
                                    _cboGiaDichDanh.dataTable.Rows.Clear();
                                    dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;

                                }
                                else
                                {
                                    _cboGiaDichDanh.dataTable = dtbGiaDichDanh;
                                }


                            }
                            else
                            {
                                _cboGiaDichDanh.dataTable.Rows.Clear();
                                dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;


                            }
                        }

                    }
                    HienSoLuongTon(lblMaHang, lblTonSoLuong, row.Cells["MA_VTU"].Value, row.Cells["TEN_VTU"].Value.ToString(),
                        row.Cells["MA_DVT1"].Value.ToString(), cbbKho.Text, frmParent.m_strNamBC);

                    break;

                // Same conversion as in the quantity case of CellEndEdit: SO_LUONG1 = SO_LUONG ×
                // QUYDOI of the chosen unit, or a plain copy when the unit equals MA_DVT1.
                case "MA_DVT":
                    object ma_dvt = row.Cells["MA_DVT"].Value;
                    object ma_dvt1 = row.Cells["MA_DVT1"].Value;
                    if (ma_dvt.ToString() == ma_dvt1.ToString())
                    {
                        soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                        row.Cells["SO_LUONG1"].Value = soluong;

                    }
                    else
                    {
                        if (_cboDVT.dataTable != null)
                        {
                            _tblref = _cboDVT.dataTable.Select("MA_DVT = '" + ma_dvt.ToString() + "'");
                            if (_tblref.Length > 0)
                            {
                                decimal quydoi = ConvertIFS.ToDecimal(_tblref[0]["QUYDOI"].ToString());
                                soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                                row.Cells["SO_LUONG1"].Value = soluong * quydoi;
                            }

                        }

                    }
                   
                    break;
                // A new tax code sets THUE_XUAT to the code's rate, or 0 when the code is not
                // found. TIEN_HANG and the cost or sale value are then recomputed. The taxes,
                // discount and other cost already in the row are reused instead of being
                // recalculated.
                case "MA_THUE":
                    ma_thuekh = row.Cells["MA_THUE"].Value;
                     tylethuexuat = 0;
                     isVAT_TTIEP = false;
                    _tblref = _cboDM_THUE.dataTable.Select("MA_THUE = '" + ma_thuekh.ToString() + "'");
                    if (_tblref.Length > 0)
                    {
                        isVAT_TTIEP = ConvertIFS.ToBoolean(_tblref[0]["VAT_TTIEP"].ToString());
                        tylethuexuat = ConvertIFS.ToDecimal(_tblref[0]["THUE_XUAT"]);
                    }
                    row.Cells["THUE_XUAT"].Value = tylethuexuat;

                    tylethuexuat =ConvertIFS.ToDecimal(tylethuexuat);
                    soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                    sogiamua = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                     tienhang = soluong * sogiamua;
                     tienvon = tienhang;
                   tienban = tienhang;
                   // tienhangqd starts as the goods value (quantity times price). It is converted by
                   // the exchange rate and then written to TIEN_HANG.
                   tienhangqd = tienhang;
                    if (isVAT_TTIEP)
                    {
                        tienvon = tienhang * 100 / (100 + tylethuexuat);
                        tienban = tienvon;
                    }
                    else
                    {
                        tienvon = tienhang;
                        tienban=tienvon;
                    }


                    /*3. doi money neu can*/
                    if (chkNgoaiTe.Checked)
                    {
                        decimal tygia=ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                        tienhangqd *= tygia;
                        tienvon *= tygia;
                        tienban *= tygia;
                    }
                    /*3.dinh khoan */
                    row.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(tienhangqd);
                     thuenk = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIENTHUENK"].Value.ToString()));
                     tienttdb = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_TTTDB"].Value.ToString()));
                     // The discount amount TIEN_CK is read back from the row and subtracted below.
                     tienck = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_CK"].Value.ToString()));
                     tiencphikhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["CPHI_KHAC"].Value.ToString()));

                     TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                     if (NHAP_XUAT == 'N')
                     {
                         tienvon = tienvon + thuenk + tienttdb + tiencphikhac - tienck;
                         // Unlike CellEndEdit, the value is written as a plain decimal, not
                         // through tinhtongCellReadOnly.
                         row.Cells["TIEN_VON"].Value = tienvon;
                     }
                     else
                     {
                         tienban = tienban + thuenk + tienttdb + tiencphikhac - tienck;
                         row.Cells["TIEN_BAN"].Value = tienban;

                     }
                    // Only the tax total and the grand total are refreshed here, not the full
                    // TinhTong() pass.
                    txtTongThue.TextBoxNumber.Value = TinhTong(dgrChiTiet,"TIEN_THUE");
                    txtTongCong.TextBoxNumber.Value = TinhTongCong();
                    break;

                // The cost value uses the converted quantity. For example, SO_LUONG1 36 × DGIA_VON
                // 5,000 gives GIA_VON 180,000.
                case "DGIA_VON":
                    decimal soluongn = 0;
                    decimal sogiavond = 0;
                    decimal tiengiavon = 0;
                    soluongn = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG1"].Value.ToString()));
                    sogiavond = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DGIA_VON"].Value.ToString()));
                    tiengiavon = soluongn * sogiavond;
                    row.Cells["GIA_VON"].Value = tinhtongCellReadOnly(tiengiavon);
                    break;
            }

            // hande_CellValueChanged_CbbTK_NO_CO is true only while DinhKhoanTuDong runs. It is
            // cleared before the account-column handler is called directly.
            hande_CellValueChanged_CbbTK_NO_CO = true;
            DinhKhoanTuDong(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex, cbbPTNX.Text);
            hande_CellValueChanged_CbbTK_NO_CO = false;
            dgrChiTiet_CellValueChanged_CbbTK_NO_CO(sender, e);


        }

        /// <summary>
        /// A click on the nutAnHien button column shows or hides the posting columns, then gives
        /// focus back to the grid.
        /// </summary>
        private void dgrChiTiet_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "nutAnHien")
            {
                AnHienCotDinhKhoan();
                dgrChiTiet.Focus();
            }
            
        }

        /// <summary>
        /// When the user leaves DON_GIA1 on an editable grid while the form is active and both
        /// quantity and price are 0, the user is asked whether to save.
        /// </summary>
        private void dgrChiTiet_CellLeave(object sender, DataGridViewCellEventArgs e)
        {

            if (dgrChiTiet.ReadOnly == true)
            {
                return;
            }
            decimal dongia = 0;
            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "DON_GIA1")
            {
                if (!isActive)
                {
                    return;

                }
                decimal soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrChiTiet.Rows[e.RowIndex].Cells["SO_LUONG"].Value.ToString()));
                // The price is read from the cell's NumberTextBox in m_ctr, not from the cell's
                // Value.
                dongia = ConvertIFS.ToDecimal(((((dgrChiTiet)["DON_GIA1", e.RowIndex]) as DataGridViewTextboxNumberCell).m_ctr as NumberTextBox).Value);
                if (soluong == 0 && dongia== 0)
                {
                    if (alert.showDialog(MESSAGE_CONFIRM_SAVE, alertStyle.CONFIRM_YES_NO) == DialogResult.Yes)
                    {
                        // Both grid flags are set to true only while the save runs, then reset to
                        // false.
                        dgrChiTiet.booHandeCellLeave = true;
                        dgrChiTiet.booHandleOnCellEnter = true;
                        this.toolbar_tbbtnSave_Click(null, null);
                        dgrChiTiet.booHandeCellLeave = false;
                        dgrChiTiet.booHandleOnCellEnter = false;                        
                    }
                }
            }
        }
        /// <summary>
        /// Returns the amount as the grid formats it, as a string, so any later reads must parse
        /// that string again.
        /// </summary>
        private string tinhtongCellReadOnly(decimal valueCell)
        {
            return dgrChiTiet.setNumberValue(valueCell.ToString());

        }
        /// <summary>
        /// Stores the VAT number of the selected legal entity. If no entity matches, _MASO_VAT
        /// keeps its previous value.
        /// </summary>
        private void cbbDTPhapNhan_selectedIndexChange(object sender, EventArgs e)
        {
            DataTable dtbDTPhapNhan = getDataIFS.GetDTPhapNhan(cbbDTPhapNhan.Text);
            if (dtbDTPhapNhan.Rows.Count == 0)
            {
                return;


            }
            _MASO_VAT = dtbDTPhapNhan.Rows[0]["MASO_VAT"].ToString();
        }

        private void cbbLoaiCT_selectedIndexChange(object sender, EventArgs e)
        {
            string type = cbbLoaiCT.Text;
            // VT1 and VT2 are receipts: labels switch to receiving wording, cost-price columns are
            // hidden and _NhapXuat becomes 'N'. For any type not listed in either branch, nothing
            // changes.
            if (type == "VT2" || type == "VT1")
            {
                lblKho.Text = "Kho nhập";
                lblNgayNhapXuat.Text = "Ngày nhập";

                lblSoPhieu.Text = "Số P.Nhập";

                dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                dgrChiTiet.Columns["GIA_VON"].Visible = false;
                _NhapXuat = 'N';



            }
            else if (type=="VT4"||type=="VT5"||type=="VT3")
            {
                lblKho.Text = "Kho xuất";
                lblNgayNhapXuat.Text = "Ngày xuất";

                lblSoPhieu.Text = "Số P.Xuất";
                // For issue types, cost-price columns are shown unless _ChungPPT is set and
                // _PPTinh is not PPTINHGIA_DICH_DANH.
                if (_ChungPPT)
                {
                    if (_PPTinh == PPTINHGIA_DICH_DANH)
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
            }
        }

        private void chkXuatNhapKhau_CheckedChanged(object sender, EventArgs e)
        {

            // The vertical gap between the discount and goods-total rows is used as the row
            // spacing when the grand-total row is moved.
            int distance = lblTongChietKhau.Location.Y - lblTongTienHang.Location.Y;
            int distance_number = txtTongChietKhau.Location.Y - txtTongTienHang.Location.Y;
            if (chkXuatNhapKhau.Checked)
            {
                dgrChiTiet.Columns["THUEXUATNK"].Visible = true;
                dgrChiTiet.Columns["TIENTHUENK"].Visible = true;
                dgrChiTiet.Columns["THUETTDB"].Visible = true;
                dgrChiTiet.Columns["TIEN_TTTDB"].Visible = true;
                // The import and special-tax account columns are shown only if TKNO_CPHI is
                // currently visible.
                dgrChiTiet.Columns["TKNO_TNK"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKCO_TNK"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKNO_TTTDB"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKCO_TTTDB"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                lblThueNK.Visible = true;
                txtTongThueNK.Visible = true;
                lblThueTTDB.Visible = true;
                txtTongThueTTDB.Visible = true;
                txtTongCong.Location = new System.Drawing.Point(txtTongThueTTDB.Location.X, txtTongThueTTDB.Location.Y + distance_number);
                lblTongCong.Location = new System.Drawing.Point(lblThueTTDB.Location.X, lblThueTTDB.Location.Y + distance);

            }
            else
            {
                // Turning import mode off sets both tax rates and both tax amounts to "0" on every
                // row. Each of these writes raises CellValueChanged.
                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    row.Cells["THUEXUATNK"].Value = "0";
                    row.Cells["THUETTDB"].Value = "0";
                    row.Cells["TIENTHUENK"].Value = "0";
                    row.Cells["TIEN_TTTDB"].Value = "0";
                }
                dgrChiTiet.Columns["THUEXUATNK"].Visible = false;
                dgrChiTiet.Columns["TIENTHUENK"].Visible = false;
                dgrChiTiet.Columns["THUETTDB"].Visible = false;
                dgrChiTiet.Columns["TIEN_TTTDB"].Visible = false;
                dgrChiTiet.Columns["TKNO_TNK"].Visible = false;
                dgrChiTiet.Columns["TKCO_TNK"].Visible = false;
                dgrChiTiet.Columns["TKNO_TTTDB"].Visible = false;
                dgrChiTiet.Columns["TKCO_TTTDB"].Visible = false;
                lblThueNK.Visible = false;
                txtTongThueNK.Visible = false;
                lblThueTTDB.Visible = false;
                txtTongThueTTDB.Visible = false;
                // With the tax totals hidden, the grand-total row moves up to one row below the
                // cost row.
                txtTongCong.Location = new System.Drawing.Point(txtTongCong.Location.X, txtTongChiPhi.Location.Y + distance_number);
                lblTongCong.Location = new System.Drawing.Point(lblTongCong.Location.X, lblChiPhi.Location.Y + distance);

            }
        }

        private void chkNgoaiTe_CheckedChanged(object sender, EventArgs e)
        {
            // Currency and exchange-rate handling is done in ThayDoiNgoaiTeVaTyGia.
            ThayDoiNgoaiTeVaTyGia(sender);
        }

        private void chkTTHoaDon_CheckedChanged(object sender, EventArgs e)
        {
            // The invoice panel is visible exactly when the box is checked.
            pnlTTHoaDon.Visible = chkTTHoaDon.Checked;
        }

    }
}
