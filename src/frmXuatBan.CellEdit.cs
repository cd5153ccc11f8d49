/*
 * Recalculates the money columns of a stock voucher's detail grid (dgrChiTiet) when the user edits
 * it, and prepares its lookup lists. CellEndEdit handles edits to rates, amounts, quantity and
 * price. CellValueChanged handles changes to item, unit, tax code and unit cost, then runs
 * DinhKhoanTuDong and dgrChiTiet_CellValueChanged_CbbTK_NO_CO for every column. CellEnter loads
 * the unit and specific-price lists, and cbbLoaiCT sets _NhapXuat and column visibility by voucher
 * type. Amounts go into cells as formatted strings from tinhtongCellReadOnly and are read back
 * through CUtil.removeSepaNumber before any arithmetic. _isBindingSource stops both value handlers
 * while the grid is being filled.
 */
using System;
using System.Data;
using System.Windows.Forms;
using IFS;
using IFS2008_Controls;
using VTHH;
using Control = System.Windows.Forms.Control;
using DataGridView = System.Windows.Forms.DataGridView;
using DataGridViewColumn = System.Windows.Forms.DataGridViewColumn;
using DataGridViewRow = System.Windows.Forms.DataGridViewRow;

namespace VTHH {
    public partial class frmXuatBan : frmCNCT_VTHH_Parent {

        /// <summary>
        /// After an edit, works out the matching amount or rate for the edited column. Most cases
        /// then run TinhThue, dgrChiTiet_TinhTienVonTienBan and TinhTong, in that order.
        /// </summary>
        private void dgrChiTiet_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            // While the grid is being bound, values are loaded rather than typed, so nothing is
            // recalculated.
            if (_isBindingSource)
                return;

            #region NEW

            // Row index -1 is the column header row.
            if (e.RowIndex == -1)
                return;

            // Both sides are typed object, so this is a reference comparison with the value saved
            // in _currentCellValue.
            if (_currentCellValue == ((sender as IFS2008_DataGridView)).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                return;

            var colName = dgrChiTiet.Columns[e.ColumnIndex].Name;
            var drow = dgrChiTiet.Rows[e.RowIndex];

            // These start at 0 because some paths never assign them but the SO_LUONG/DON_GIA1
            // total still reads them. For example, TienVATNK and TienTThuDB stay 0 when
            // chkXuatNhapKhau is unchecked.
            decimal SoLuong1 = 0;
            decimal SoLuong;
            decimal DonGia;
            decimal ThanhTien;
            decimal TienHang;
            decimal TienHangQD;
            decimal TienCKhau;
            decimal TyLeCKhau;
            decimal VatXNK;
            decimal TienVATNK = 0;
            decimal TienVATTK;
            decimal TienTThuDB = 0;
            decimal TyLeTThuDB;
            decimal CPhiKhac;
            decimal GiaVon = 0;
            decimal DgiaVon;
            decimal TyGiaTT;
            decimal ThueXuat;
            object ma_thue = null;

            var isVAT_TTIEP = false;

            switch (colName) {
                case "THUEXUATNK": {
                    // Import tax rate edited: tax = goods × rate / 100. Example: TIEN_HANG
                    // 1,000,000 at 10% gives TIENTHUENK 100,000. With THUETTDB 20%, TIEN_TTTDB =
                    // (1,000,000 + 100,000) × 20 / 100 = 220,000.
                    VatXNK = ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(drow.Cells["THUEXUATNK"].Value.ToString()));
                    TienHang = ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(drow.Cells["TIEN_HANG"].Value.ToString()));
                    drow.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(TienHang * VatXNK / 100);
                    TyLeTThuDB = ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(drow.Cells["THUETTDB"].Value.ToString()));
                    drow.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly((TienHang + TienHang * VatXNK / 100) * TyLeTThuDB / 100);

                    // Same closing sequence as the other rate and amount cases, run after the
                    // row's cells have been rewritten.
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();

                    break;
                }
                case "TIENTHUENK": {
                    // Import tax amount edited: the rate is worked back as amount × 100 / goods,
                    // so 100,000 on 1,000,000 gives 10.
                    TienVATNK = ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(drow.Cells["TIENTHUENK"].Value.ToString()));
                    TienHang = ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(drow.Cells["TIEN_HANG"].Value.ToString()));
                    // When TIEN_HANG is 0 the rate cell keeps its old value, which avoids dividing
                    // by zero.
                    if (TienHang != 0)
                        drow.Cells["THUEXUATNK"].Value = tinhtongCellReadOnly(TienVATNK * 100 / TienHang);

                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();

                    break;
                }

                #region THUETTDB

                case "THUETTDB": {
                    // Special consumption tax is charged on goods plus import tax. Only the amount
                    // is recalculated from the new rate.
                    TyLeTThuDB = ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(drow.Cells["THUETTDB"].Value.ToString()));
                    VatXNK = ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(drow.Cells["THUEXUATNK"].Value.ToString()));
                    TienHang = ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(drow.Cells["TIEN_HANG"].Value.ToString()));
                    drow.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly((TienHang + TienHang * VatXNK / 100) * TyLeTThuDB / 100);

                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();

                    break;
                }
                    #endregion THUETTDB

                #region TIEN_TTTDB

                case "TIEN_TTTDB": {
                    // Amount edited: rate = amount × 100 / (goods + import tax). Example: 220,000
                    // × 100 / (1,000,000 + 100,000) = 20.
                    TienTThuDB = ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(drow.Cells["TIEN_TTTDB"].Value.ToString()));
                    VatXNK = ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(drow.Cells["THUEXUATNK"].Value.ToString()));
                    TienHang = ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(drow.Cells["TIEN_HANG"].Value.ToString()));

                    if (TienHang != 0) {
                        TyLeTThuDB = TienTThuDB * 100 / (TienHang + TienHang * VatXNK / 100);
                        drow.Cells["THUETTDB"].Value = tinhtongCellReadOnly(TyLeTThuDB);
                    }

                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();

                    break;
                }
                    #endregion

                #region TIEN_CK

                case "TIEN_CK": {
                    // Discount amount edited: rate = amount × 100 / goods. For example, 50,000 on
                    // 1,000,000 gives 5. The rate cell is left alone when goods are 0.
                    TienCKhau = ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(drow.Cells["TIEN_CK"].Value.ToString()));
                    var tien_hang = ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(drow.Cells["TIEN_HANG"].Value.ToString()));

                    if (tien_hang != 0)
                        drow.Cells["TYLE_CK"].Value = tinhtongCellReadOnly(TienCKhau * 100 / tien_hang);

                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();

                    break;
                }
                    #endregion TIEN_CK

                #region TY_LE_CK

                case "TYLE_CK": {
                    // Discount rate edited: amount = goods × rate / 100, so 5% of 1,000,000 gives
                    // 50,000.
                    TyLeCKhau = ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(drow.Cells["TYLE_CK"].Value.ToString()));
                    TienHang = ConvertIFS.ToDecimal(
                        CUtil.removeSepaNumber(drow.Cells["TIEN_HANG"].Value.ToString()));
                    drow.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(TienHang * TyLeCKhau / 100);

                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();

                    break;
                }
                #endregion
                // Other cost has no paired column, so it only triggers the closing sequence.
                case "CPHI_KHAC":
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;
                #region SO_LUONG - DON_GIA1
                // Quantity or price edited: the whole row is rebuilt, from the converted quantity
                // through to TIEN_VON or TIEN_BAN.
                case "DON_GIA1":
                case "SO_LUONG": {
                    if (_currentCellValue == ((sender as IFS2008_DataGridView)).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                        return;

                    #region Lấy thêm giá trị ma_thue, tlecp, tleth

                    // Reads the row's tax code and finds its VAT_TTIEP flag in the tax list. drs
                    // is kept for the THUE_XUAT lookup further down.
                    ma_thue = drow.Cells["MA_THUE"].Value;
                    ThueXuat = 0;

                    isVAT_TTIEP = false;
                    var drs = _cboDM_THUE.dataTable.Select("MA_THUE = '" + ma_thue + "'");
                    if (drs.Length > 0) {
                        isVAT_TTIEP = ConvertIFS.ToBoolean(drs[0]["VAT_TTIEP"].ToString());
                    }

                    #endregion

                    #region Tính số lượng 1
                    // SO_LUONG1 holds the quantity in unit MA_DVT1. If the units match, the
                    // quantity is copied. Otherwise it is multiplied by the QUYDOI of MA_DVT from
                    // _cboDVT, so 5 at QUYDOI 12 gives 60. If neither path applies, the cell is
                    // not touched and SoLuong1 stays 0.
                    var ma_dvt = drow.Cells["MA_DVT"].Value;
                    var ma_dvt1 = drow.Cells["MA_DVT1"].Value;
                    if (ma_dvt.ToString() == ma_dvt1.ToString()) {
                        SoLuong =
                            ConvertIFS.ToDecimal(
                                CUtil.removeSepaNumber(drow.Cells["SO_LUONG"].Value.ToString()));
                        drow.Cells["SO_LUONG1"].Value = SoLuong;
                        SoLuong1 = SoLuong;
                    }
                    else if (_cboDVT.dataTable != null) {
                        var drs1 = _cboDVT.dataTable.Select("MA_DVT = '" + ma_dvt + "'");
                        if (drs1.Length > 0) {
                            var Quydoi = ConvertIFS.ToDecimal(drs1[0]["QUYDOI"].ToString());
                            SoLuong =
                                ConvertIFS.ToDecimal(
                                    CUtil.removeSepaNumber(drow.Cells["SO_LUONG"].Value.ToString()));
                            drow.Cells["SO_LUONG1"].Value = SoLuong * Quydoi;
                            SoLuong1 = SoLuong * Quydoi;
                        }
                    }
                    #endregion

                    SoLuong =
                        ConvertIFS.ToDecimal(CUtil.removeSepaNumber(drow.Cells["SO_LUONG"].Value.ToString()));
                    DonGia =
                        ConvertIFS.ToDecimal(
                            CUtil.removeSepaNumber(drow.Cells["DON_GIA1"].Value.ToString()));

                    // DGIA_VON is a unit cost and is applied to the converted quantity SO_LUONG1,
                    // not to SO_LUONG.
                    DgiaVon = ConvertIFS.ToDecimal(
                                        CUtil.removeSepaNumber(drow.Cells["DGIA_VON"].Value.ToString()));


                    //'-------------Tinh tien
                    ThanhTien = SoLuong * DonGia;
                    // All three start as the line amount. Only TienVATTK and TienHangQD are
                    // adjusted for VAT-inclusive prices.
                    TienHang = ThanhTien;
                    TienHangQD = ThanhTien;
                    TienVATTK = ThanhTien;

                    // Example: SO_LUONG1 60 × DGIA_VON 2,000 = GIA_VON 120,000.
                    GiaVon = SoLuong1 * DgiaVon;

                    // VAT_TTIEP means the price already includes VAT, so the net is amount × 100 /
                    // (100 + rate); 1,100,000 at 10% gives 1,000,000. The flag can only be true
                    // when drs had a row, so drs[0] exists here.
                    if (isVAT_TTIEP) {
                        ThueXuat = ConvertIFS.ToDecimal(drs[0]["THUE_XUAT"].ToString());
                        TienVATTK = ThanhTien * 100 / (100 + ThueXuat);
                        TienHangQD = TienVATTK;
                    }
                    else {
                        TienVATTK = ThanhTien;
                        TienHangQD = TienVATTK;
                    }

                    // In foreign currency, the local-currency amounts are scaled by the exchange
                    // rate, so 100 × 23,000 = 2,300,000. ThanhTien is not scaled and goes to
                    // THANH_TIEN in the original currency.
                    TyGiaTT =
                        ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                    if (chkNgoaiTe.Checked) {
                        TienHang *= TyGiaTT;
                        TienVATTK *= TyGiaTT;
                        TienHangQD *= TyGiaTT;
                    }

                    drow.Cells["THANH_TIEN"].Value = tinhtongCellReadOnly(ThanhTien);
                    drow.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(TienHang);
                    drow.Cells["GIA_VON"].Value = tinhtongCellReadOnly(GiaVon);
                    // Import and special taxes are recalculated from the rates already stored in
                    // the row, using the new goods amount.
                    if (chkXuatNhapKhau.Checked) {

                        //lấy giá trị 4 cột: vat_xnk ,tien_vtnk ,thuetd_db ,tien_tttdb
                        VatXNK =
                            ConvertIFS.ToDecimal(
                                CUtil.removeSepaNumber(drow.Cells["THUEXUATNK"].Value.ToString()));
                        TyLeTThuDB =
                            ConvertIFS.ToDecimal(
                                CUtil.removeSepaNumber(drow.Cells["THUETTDB"].Value.ToString()));

                        if (chkNgoaiTe.Checked) {
                            // ThanhTien × TyGiaTT equals TienHang here, because TienHang was
                            // converted above.
                            TienVATNK = ThanhTien * TyGiaTT * VatXNK / 100;
                            drow.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(TienVATNK);

                            TienTThuDB = (TienHang + (TienHang * VatXNK / 100)) * TyLeTThuDB / 100;
                            drow.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(TienTThuDB);
                        }
                        else {
                            // Without foreign currency ThanhTien equals TienHang, so both taxes
                            // use the same base.
                            TienVATNK = ThanhTien * VatXNK / 100;

                            TienTThuDB = (TienHang + (TienHang * VatXNK / 100)) * TyLeTThuDB / 100;

                            drow.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(TienVATNK);
                            drow.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(TienTThuDB);
                        }
                    }

                    //lấy giá trị 3 cột: ty_le_ck ,tien_ck
                    TyLeCKhau =
                        ConvertIFS.ToDecimal(
                            CUtil.removeSepaNumber(drow.Cells["TYLE_CK"].Value.ToString()));
                    if (chkNgoaiTe.Checked) {
                        TienCKhau = ThanhTien * TyGiaTT * TyLeCKhau / 100;
                        drow.Cells["TIEN_CK"].Value =
                            tinhtongCellReadOnly(ThanhTien * TyGiaTT * TyLeCKhau / 100);
                    }
                    else {
                        TienCKhau = ThanhTien * TyLeCKhau / 100;
                        drow.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(ThanhTien * TyLeCKhau / 100);
                    }

                    ////lấy giá trị 1 cột cp_khac
                    CPhiKhac =
                        ConvertIFS.ToDecimal(
                            CUtil.removeSepaNumber(drow.Cells["CPHI_KHAC"].Value.ToString()));

                    // Runs after every row cell above is written, so it sees the new amounts.
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);

                    // NHAP_XUAT 'N' fills TIEN_VON, and any other value fills TIEN_BAN. Both use
                    // net + import tax + special tax + other cost − discount. Example: 1,000,000 +
                    // 100,000 + 220,000 + 0 − 50,000 = 1,270,000. This case sets those cells
                    // itself rather than calling dgrChiTiet_TinhTienVonTienBan.
                    if (NHAP_XUAT == 'N') {
                        TienVATTK = TienVATTK + TienVATNK + TienTThuDB + CPhiKhac - TienCKhau;
                        drow.Cells["TIEN_VON"].Value =tinhtongCellReadOnly(TienVATTK);


                    }
                    else {
                        TienHangQD = TienHangQD + TienVATNK + TienTThuDB + CPhiKhac - TienCKhau;
                        drow.Cells["TIEN_BAN"].Value =tinhtongCellReadOnly(TienHangQD);


                    }

                    TinhTong();
                    break;
                }
                #endregion SO_LUONG - DON_GIA1
            }

            #endregion
        }

        /// <summary>
        /// Before a cell is edited, fills the dropdown sources it needs, then always hands on to
        /// dgrChiTiet_CellEnter_ColumnMA_DTTH.
        /// </summary>
        private void dgrChiTiet_CellEnter(object sender, DataGridViewCellEventArgs e) {
            if (e.RowIndex == -1)
                return;
            var colName = dgrChiTiet.Columns[e.ColumnIndex].Name;

            #region
            // The unit list is limited to the units of the row's item. When the lookup returns
            // null, the existing table is emptied, so _cboDVT.dataTable must already exist.
            if (colName == "MA_DVT") {
                var ma_vtu = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;

                if (getDataIFS.GetDVT_From_DM_HHOA(ma_vtu) == null)
                    _cboDVT.dataTable.Rows.Clear();
                else
                    _cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(ma_vtu);

            }

            if (colName == "DGIA_VON") {
                var ma_vtu = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
                // The pricing method defaults to -1 when the item is not found, which never equals
                // PPTINH_GIA_DICH_DANH.
                var dt = getDataIFS.DM_HHOA_Get_By_MA_VTU(ma_vtu, new string[] { "PPTINH_GIA" });
                var pptinh_gia = -1;
                if (dt.Rows.Count > 0)
                    pptinh_gia = ConvertIFS.ToInt32(dt.Rows[0]["PPTINH_GIA"]);

                // For issues priced by specific identification, loads the price list for the
                // report year, warehouse and voucher date. If no price is found, or the warehouse
                // is empty or invalid, the list is cleared and the current row's DGIA_VON is set
                // to 0.
                if (NHAP_XUAT != 'N' && pptinh_gia == PPTINHGIA_DICH_DANH)
                    if (_cboGiaDichDanh != null)
                        if (cbbKho.Text.Length > 0 && cbbKho.IsValidate) {
                            var nam = ConvertIFS.ToInt32(m_strNamBC);
                            var ma_kho = cbbKho.Text;
                            var ngay_nx = txtNgayNhapXuat.Date_DatabaseType;
                            var dt1 = getDataIFS.GetGiaDichDanh(nam, ma_vtu, ma_kho, pptinh_gia, ngay_nx);
                            if (dt1.Rows.Count == 0) {
                                _cboGiaDichDanh.dataTable.Rows.Clear();
                                dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;

                            }
                            else {
                                _cboGiaDichDanh.dataTable = dt1;

                            }

                        }
                        else {
                            _cboGiaDichDanh.dataTable.Rows.Clear();
                            dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                        }

                // Sets whether the cost columns can be edited on issue vouchers. The chkSUAGIAVON
                // block is assigned after the _ChungPPT branch, so its result is what DGIA_VON
                // keeps.
                if (NHAP_XUAT != 'N') {
                    if (_ChungPPT) {
                        if (_PPTinh == PPTINHGIA_DICH_DANH)
                            dgrChiTiet.Columns["DGIA_VON"].ReadOnly = false;
                        else
                            dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                    }
                    else {
                        dgrChiTiet.Columns["DGIA_VON"].ReadOnly = false;
                    }

                    // Both cost columns become editable when cost editing is ticked or the method
                    // is specific identification, and read-only otherwise.
                    if (chkSUAGIAVON.Checked||_PPTinh == PPTINHGIA_DICH_DANH)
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

            #endregion

            dgrChiTiet_CellEnter_ColumnMA_DTTH(sender, e);
        }

        /// <summary>
        /// Sets the same ReadOnly flag on each column named in colName.
        /// </summary>
        void ReadOnlyColumns(IFS2008_DataGridView sender, bool b, params string[] colName) {
            foreach (var item in colName) {
                sender.Columns[item].ReadOnly = b;
            }
        }
        /// <summary>
        /// Because a handler is attached, the grid does not show its default error dialog for
        /// formatting or parsing failures.
        /// </summary>
        private void dgrChiTiet_DataError(object sender, DataGridViewDataErrorEventArgs e) {
        }

        /// <summary>
        /// Reacts to a committed cell value. Item, unit, tax code and unit cost each have their own
        /// case. After the switch, every column change also runs the automatic posting steps.
        /// </summary>
        private void dgrChiTiet_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            if (_isBindingSource) return;
            #region NEW
            if (e.RowIndex == -1)
                return;

            var colName = dgrChiTiet.Columns[e.ColumnIndex].Name;
            var dataRow = dgrChiTiet.Rows[e.RowIndex];

            decimal SoLuong;
            decimal DonGia;
            decimal ThanhTien;
            decimal TienHang;
            decimal TienCKhau;
            decimal VatXNK;
            decimal TienVATTK;
            decimal TienTThuDB;
            decimal CPhiKhac;
            decimal ThueXuat;

            object ma_thue = null;
            var isVAT_TTIEP = false;
            DataRow[] drs;
            switch (colName) {
                #region MA_VTU
                case "MA_VTU":
                    // A new item reloads its unit list and copies its unit into both MA_DVT and
                    // MA_DVT1, so the two start out equal. It also copies the item name.
                    var ma_vtu = dataRow.Cells["MA_VTU"].Value;
                    if (getDataIFS.GetDVT_From_DM_HHOA(ma_vtu) == null)
                        _cboDVT.dataTable.Rows.Clear();
                    else
                        _cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(ma_vtu);

                    var dt = getDataIFS.DM_HHOA_Get_By_MA_VTU(ma_vtu, new[] { "MA_DVT", "TEN_VTU", "PPTINH_GIA" });
                    var pptinh_gia = -1;
                    if (dt.Rows.Count > 0) {
                        dataRow.Cells["MA_DVT"].Value = dt.Rows[0]["MA_DVT"];
                        dataRow.Cells["MA_DVT1"].Value = dt.Rows[0]["MA_DVT"];
                        dataRow.Cells["TEN_VTU"].Value = dt.Rows[0]["TEN_VTU"];

                        pptinh_gia = ConvertIFS.ToInt32(dt.Rows[0]["PPTINH_GIA"]);
                    }

                    // Unlike CellEnter, the specific-price list is loaded only when NHAP_XUAT is
                    // exactly 'X'. Empty results or an invalid warehouse again zero DGIA_VON.
                    if (NHAP_XUAT != 'N')
                        if (NHAP_XUAT == 'X')
                            if (_cboGiaDichDanh != null)
                                if (cbbKho.Text.Length > 0 && cbbKho.IsValidate) {
                                    var nam = ConvertIFS.ToInt32(m_strNamBC);
                                    var ma_kho = cbbKho.Text;
                                    var ngay_nx = txtNgayNhapXuat.Date_DatabaseType;
                                    var dt1 = getDataIFS.GetGiaDichDanh(nam, ma_vtu, ma_kho, pptinh_gia, ngay_nx);
                                    if (dt1.Rows.Count == 0) {
                                        _cboGiaDichDanh.dataTable.Rows.Clear();
                                        dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;

                                    }
                                    else {
                                        _cboGiaDichDanh.dataTable = dt1;

                                    }

                                }
                                else {
                                    _cboGiaDichDanh.dataTable.Rows.Clear();
                                    dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                                }

                    // Shows the stock level of the item in the selected warehouse for the report
                    // year.
                    HienSoLuongTon(lblMaHang, lblTonSoLuong, dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value,
                       dgrChiTiet.Rows[e.RowIndex].Cells["TEN_VTU"].Value.ToString(),
                      dgrChiTiet.Rows[e.RowIndex].Cells["MA_DVT1"].Value.ToString(), cbbKho.Text,
                        m_strNamBC);
                    break;
                #endregion

                #region MA_DVT
                case "MA_DVT":

                    // Does the same unit conversion as the quantity case. It leaves SO_LUONG1
                    // unchanged when there is no unit table or no matching unit row.
                    var ma_dvt = dataRow.Cells["MA_DVT"].Value;
                    var ma_dvt1 = dataRow.Cells["MA_DVT1"].Value;
                    if (ma_dvt.ToString() == ma_dvt1.ToString()) {
                        SoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dataRow.Cells["SO_LUONG"].Value.ToString()));
                        dataRow.Cells["SO_LUONG1"].Value = SoLuong;


                    }
                    else {
                        if (_cboDVT.dataTable == null)
                            break;
                        drs = _cboDVT.dataTable.Select("MA_DVT = '" + ma_dvt + "'");
                        if (drs.Length == 0)
                            break;

                        decimal Quydoi = ConvertIFS.ToDecimal(drs[0]["QUYDOI"].ToString());
                        SoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dataRow.Cells["SO_LUONG"].Value.ToString()));
                        dataRow.Cells["SO_LUONG1"].Value = SoLuong * Quydoi;




                    }
                    break;
                #endregion

                #region MA_THUE

                case "MA_THUE":
                    // THUE_XUAT gets the code's rate, or 0 when the code is not in the tax list.
                    ma_thue = dataRow.Cells["MA_THUE"].Value;
                    ThueXuat = 0;
                    isVAT_TTIEP = false;
                    drs = _cboDM_THUE.dataTable.Select("MA_THUE = '" + ma_thue + "'");
                    if (drs.Length > 0) {
                        isVAT_TTIEP = ConvertIFS.ToBoolean(drs[0]["VAT_TTIEP"].ToString());

                        ThueXuat = ConvertIFS.ToDecimal(drs[0]["THUE_XUAT"]);
                    }
                    dataRow.Cells["THUE_XUAT"].Value = ThueXuat;
                    SoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dataRow.Cells["SO_LUONG"].Value.ToString()));
                    DonGia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dataRow.Cells["DON_GIA1"].Value.ToString()));
                    ThanhTien = SoLuong * DonGia;
                    TienVATTK = ThanhTien;
                    TienHang = ThanhTien;

                    if (isVAT_TTIEP) {
                        // A VAT-inclusive price is reduced to its net, for example 1,100,000 at
                        // 10% becomes 1,000,000.
                        TienVATTK = ThanhTien * 100 / (100 + ThueXuat);
                        TienHang = TienVATTK;
                    }
                    else {
                        TienVATTK = ThanhTien;
                        TienHang = TienVATTK;
                    }

                    if (chkNgoaiTe.Checked)
                    {
                        var TyGiaNT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                        ThanhTien *= TyGiaNT;
                        TienVATTK *= TyGiaNT;
                        TienHang *= TyGiaNT;
                    }

                    // Stores the converted line amount, not the VAT-excluded net, in TIEN_HANG.
                    dataRow.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(ThanhTien);


                    // Despite its name, VatXNK here holds the import tax amount from TIENTHUENK.
                    // It is added as an amount below.
                    VatXNK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dataRow.Cells["TIENTHUENK"].Value.ToString()));
                    TienTThuDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dataRow.Cells["TIEN_TTTDB"].Value.ToString()));

                    TienCKhau = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dataRow.Cells["TIEN_CK"].Value.ToString()));
                    CPhiKhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dataRow.Cells["CPHI_KHAC"].Value.ToString()));
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);

                    // The same net + taxes + other cost − discount total as in CellEndEdit. Here
                    // the decimal is stored directly, without tinhtongCellReadOnly formatting.
                    if (NHAP_XUAT == 'N') {
                        TienVATTK = TienVATTK + VatXNK + TienTThuDB
                            + CPhiKhac - TienCKhau;
                        dataRow.Cells["TIEN_VON"].Value = TienVATTK;

                    }
                    else {
                        TienHang = TienHang + VatXNK + TienTThuDB
                            + CPhiKhac - TienCKhau;
                        dataRow.Cells["TIEN_BAN"].Value = TienHang;

                    }

                    // Refreshes the tax total from the TIEN_THUE column and then the grand total.
                    txtTongThue.TextBoxNumber.Value = TinhTong(dgrChiTiet,
                        "TIEN_THUE");
                    txtTongCong.TextBoxNumber.Value = TinhTongCong();
                    break;
                #endregion MA_THUE

                #region DGIA_VON
                case "DGIA_VON":
                    SoLuong = 0;
                    decimal DonGiaV = 0;
                    decimal GiaV = 0;

                    // Uses the converted quantity. For example, SO_LUONG1 60 at DGIA_VON 2,000
                    // sets GIA_VON to 120,000.
                    SoLuong =
                        ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dataRow.Cells["SO_LUONG1"].Value.ToString()));
                    DonGiaV =
                        ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dataRow.Cells["DGIA_VON"].Value.ToString()));
                    GiaV = SoLuong * DonGiaV;

                    dataRow.Cells["GIA_VON"].Value = tinhtongCellReadOnly(GiaV);
                    break;

                #endregion DGIA_VON
            }

            // hande_CellValueChanged_CbbTK_NO_CO is true only while DinhKhoanTuDong runs, and is
            // cleared before the account handler is called directly.
            hande_CellValueChanged_CbbTK_NO_CO = true;

            DinhKhoanTuDong(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex,cbbPTNX.Text);

            hande_CellValueChanged_CbbTK_NO_CO = false;

            dgrChiTiet_CellValueChanged_CbbTK_NO_CO(sender, e);

            #endregion
        }

        /// <summary>
        /// The nutAnHien button column calls AnHienCotDinhKhoan and then puts focus back on the
        /// grid.
        /// </summary>
        private void dgrChiTiet_CellContentClick(object sender, DataGridViewCellEventArgs e) {
            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "nutAnHien") {
                AnHienCotDinhKhoan();
                dgrChiTiet.Focus();
            }
        }

        /// <summary>
        /// On leaving DON_GIA1 with the form active, if quantity or price is 0, asks
        /// MESSAGE_CONFIRM_SAVE. The price is read from the cell's hosted NumberTextBox, not from
        /// the cell Value.
        /// </summary>
        private void dgrChiTiet_CellLeave(object sender, DataGridViewCellEventArgs e) {
            if (dgrChiTiet.ReadOnly)
                return;

            decimal SoLuong;
            decimal DonGia = 0;

            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "DON_GIA1") {
                if (isActive == false)
                    return;
                SoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrChiTiet.Rows[e.RowIndex].Cells["SO_LUONG"].Value.ToString()));

                DonGia = ConvertIFS.ToDecimal(((NumberTextBox)((DataGridViewTextboxNumberCell)dgrChiTiet["DON_GIA1", e.RowIndex]).m_ctr).Value);
                if (SoLuong == 0 || DonGia == 0) {
                    if (alert.showDialog(MESSAGE_CONFIRM_SAVE, alertStyle.yesno) == DialogResult.Yes) {
                        // Both grid flags are true only during the save call and are reset
                        // afterwards. Answering no leaves the grid unchanged.
                        dgrChiTiet.booHandeCellLeave = true;
                        dgrChiTiet.booHandleOnCellEnter = true;
                        toolbar_tbbtnSave_Click(null, null);
                        dgrChiTiet.booHandeCellLeave = false;
                        dgrChiTiet.booHandleOnCellEnter = false;
                        return;

                    }
                }

            }
        }

        private void cbbDTPhapNhan_selectedIndexChange(object sender, EventArgs e) {
            // Updates _MASO_VAT from the first matching row. If nothing is found, the previous
            // value is kept.
            var dt = getDataIFS.GetDTPhapNhan(cbbDTPhapNhan.Text);
            if (dt.Rows.Count == 0)
                return;
            _MASO_VAT = dt.Rows[0]["MASO_VAT"].ToString();
        }

        /// <summary>
        /// Turns a decimal into the grid's number string. The handlers above store this string in
        /// cells and read it back through removeSepaNumber.
        /// </summary>
        private string tinhtongCellReadOnly(decimal valueCell) {
            return dgrChiTiet.setNumberValue(valueCell.ToString());
        }

        private void cbbLoaiCT_selectedIndexChange(object sender, EventArgs e) {
            // VT1 and VT2 are receipts: they show receipt labels, hide the cost columns and set
            // _NhapXuat to 'N'. VT3 to VT5 are issues and set 'X'. Any other type changes nothing.
            switch (cbbLoaiCT.Text) {
                case "VT1":
                case "VT2": {
                        lblKho.Text = "Kho nhập";
                        lblNgayNhapXuat.Text = "Ngày nhập";
                        lblSoPhieu.Text = "Số P.Nhập";
                        dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                    dgrChiTiet.Columns["GIA_VON"].Visible = false;
                        _NhapXuat = 'N';
                        break;

                    }
                case "VT3":
                case "VT4":
                case "VT5": {
                        lblKho.Text = "Kho xuất";
                        lblNgayNhapXuat.Text = "Ngày xuất";
                        lblSoPhieu.Text = "Số P.Xuất";
                        // On issues, the cost columns are hidden only when a shared method is used
                        // and it is not specific identification.
                        if (_ChungPPT) {
                            if (_PPTinh == PPTINHGIA_DICH_DANH) {
                                dgrChiTiet.Columns["DGIA_VON"].Visible = true;
                                dgrChiTiet.Columns["GIA_VON"].Visible = true;
                            }
                            else {
                                dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                                dgrChiTiet.Columns["GIA_VON"].Visible = false;
                            }
                        }
                        else {
                            dgrChiTiet.Columns["DGIA_VON"].Visible = true;
                            dgrChiTiet.Columns["GIA_VON"].Visible = true;
                        }
                        _NhapXuat = 'X';
                        break;
                    }
            }
        }

    }
}
