/*
 * Keeps the money cells of each dgrChiTiet row consistent with its quantity, unit, unit price, tax
 * code, discount rate, import and special tax rates, other cost and cost price. CellEndEdit
 * recomputes the row and the footer totals, CellValueChanged handles code changes and then always
 * reruns DinhKhoanTuDong, and CellEnter loads the unit and price lookup tables the row's combo
 * cells use. Derived values go into cells as formatted strings and are stripped back to decimals
 * on each read. Shared state includes the _isBindingSource guard, _currentCellValue, the NHAP_XUAT
 * direction and the foreign-currency and import/export check boxes, which other handlers here also
 * use to switch labels, column visibility and the layout of the total boxes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using IFS.DataAccess;
using Npgsql;
using Excel = Microsoft.Office.Interop.Excel;
using IFS2008_Controls;
using IFS;

namespace VTHH
{
    public partial class frmGhiTangCCDC : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Recomputes the edited row when editing ends. Only the columns named in the switch do any
        /// work. The rate and cost branches leave the final cost or sale amount to
        /// dgrChiTiet_TinhTienVonTienBan, while the quantity and price branch computes it inline.
        /// Every working branch calls TinhThue and ends with TinhTong.
        /// </summary>
        private void dgrChiTiet_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Nothing runs while _isBindingSource is set, nor for the header row (index -1).
            if (_isBindingSource) return;
            if ((e.RowIndex) == -1) return;
            // When the cell still holds the value stored in _currentCellValue, the edit counts as
            // no change and the row is left as it is.
            if (_currentCellValue == ((IFS2008_DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
            {
                return;
            }

            string tencot = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow r = dgrChiTiet.Rows[e.RowIndex];
            decimal soluong = 0;
            decimal soluong1 = 0;
            decimal dongia_von = 0;
            decimal giavon = 0, thanhtien = 0, tien_ban = 0, tien_von = 0, tien_hang = 0, tienck = 0,
                tiencphi = 0;
            decimal tyle_ck, thue_xuat, thue_ttdb;
            decimal tien_giavon = 0;
            decimal tien_thuenk = 0, tien_thuettdb = 0;
            decimal tltg;

            switch (tencot)
            {
                // Other cost changes only the final amount, so no row cell is recomputed before
                // the shared steps.
                case "CPHI_KHAC":
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;

                // The discount is a percentage of the goods amount: TIEN_HANG 1,000,000 with
                // TYLE_CK 5 gives TIEN_CK 50,000.
                case "TYLE_CK":
                    tyle_ck = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TYLE_CK"].Value.ToString()));
                    tien_hang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_HANG"].Value.ToString()));
                    r.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(tien_hang * tyle_ck / 100);
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;

                // Import tax is TIEN_HANG times THUEXUATNK percent, so 2,000,000 at 10 gives
                // TIENTHUENK 200,000.
                case "THUEXUATNK":
                    thue_xuat = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["THUEXUATNK"].Value.ToString()));
                    tien_hang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_HANG"].Value.ToString()));
                    r.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(tien_hang * thue_xuat / 100);
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;

                // Special tax is charged on the goods amount plus import tax: TIEN_HANG 1,000,
                // THUEXUATNK 10 and THUETTDB 20 give (1,000 + 100) × 20 / 100 = 220.
                case "THUETTDB":
                    thue_ttdb = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["THUETTDB"].Value.ToString()));
                    thue_xuat = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["THUEXUATNK"].Value.ToString()));
                    tien_hang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_HANG"].Value.ToString()));
                    tien_thuettdb = (tien_hang + tien_hang * thue_xuat / 100) * thue_ttdb / 100;
                    r.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(tien_thuettdb);
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhTong();
                    break;

                // Quantity and unit price share one branch that rebuilds the row's money cells in
                // a fixed order: unit conversion, amounts, VAT-inclusive split, currency
                // conversion, import and special taxes, discount, then the cost or sale total.
                case "DON_GIA1":
                case "SO_LUONG":
                    if (_currentCellValue == ((IFS2008_DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                    {
                        return;
                    }
                    // The tax code's row in _cboDM_THUE says whether the price already includes
                    // VAT (VAT_TTIEP). An unknown code leaves booVAT_TTIEP false.
                    object vMa_Thue = r.Cells["MA_THUE"].Value;
                    decimal tyle_vat = 0;
                    bool booVAT_TTIEP = false;
                    DataRow[] m_dr0 = _cboDM_THUE.dataTable.Select("MA_THUE = '" + vMa_Thue.ToString() + "'");
                    if (m_dr0.Length > 0) booVAT_TTIEP = ConvertIFS.ToBoolean(m_dr0[0]["VAT_TTIEP"].ToString());

                    // SO_LUONG1 is the quantity in the MA_DVT1 unit. With the same unit it copies
                    // SO_LUONG. Otherwise the entered unit's QUYDOI factor is applied, so 3 of a
                    // unit with QUYDOI 12 gives 36. If the unit table is null or lacks the unit,
                    // SO_LUONG1 is not updated and soluong1 stays 0, which makes GIA_VON 0 below.
                    object vMa_DVT0 = r.Cells["MA_DVT"].Value;
                    object vMa_DVT1 = r.Cells["MA_DVT1"].Value;
                    if (vMa_DVT0.ToString() == vMa_DVT1.ToString())
                    {
                        soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["SO_LUONG"].Value.ToString()));
                        r.Cells["SO_LUONG1"].Value = soluong;
                        soluong1 = soluong;
                    }
                    else
                    {
                        if (_cboDVT.dataTable != null)
                        {
                            DataRow[] m_drDVT = _cboDVT.dataTable.Select("MA_DVT = '" + vMa_DVT0.ToString() + "'");

                            if (m_drDVT.Length > 0)
                            {
                                decimal m_giaTriQuyDoiDVT = ConvertIFS.ToDecimal(m_drDVT[0]["QUYDOI"].ToString());
                                soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(
                                                              r.Cells["SO_LUONG"].Value.ToString()));
                                r.Cells["SO_LUONG1"].Value = soluong * m_giaTriQuyDoiDVT;
                                soluong1 = soluong * m_giaTriQuyDoiDVT;
                            }
                        }
                    }

                    // SO_LUONG is read again because the unit branch above may not have set
                    // soluong.
                    soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["SO_LUONG"].Value.ToString()));
                    dongia_von = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["DON_GIA1"].Value.ToString()));
                    giavon = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["DGIA_VON"].Value.ToString()));
                    thanhtien = soluong * dongia_von; //@THANH_TIEN 
                    tien_von = thanhtien;   //@TIEN_VON
                    tien_ban = thanhtien;
                    tien_hang = thanhtien;//@TIEN_HANG 
                    // The cost amount uses the converted quantity soluong1, not SO_LUONG, times
                    // the cost price DGIA_VON.
                    tien_giavon = soluong1 * giavon;
                    // m_dr0 has at least one row here, because booVAT_TTIEP is set only when the
                    // lookup found one. A VAT-inclusive amount is split back to its net: 110 at 10
                    // percent gives 110 × 100 / 110 = 100.
                    if (booVAT_TTIEP)
                    {
                        tyle_vat = ConvertIFS.ToDecimal(m_dr0[0]["THUE_XUAT"].ToString());
                        tien_von = thanhtien * 100 / (100 + tyle_vat);  //@TIEN_VON
                        tien_ban = tien_von;
                    }
                    else
                    {
                        tien_von = thanhtien; //@TIEN_VON
                        tien_ban = tien_von;
                    }
                    // With the foreign-currency box checked, the goods, cost and sale amounts are
                    // multiplied by the rate in txtTyGiaTT, while THANH_TIEN stays in the original
                    // currency. For example, 100 at a rate of 25,000 gives TIEN_HANG 2,500,000.
                    tltg = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                    if (chkNgoaiTe.Checked)
                    {
                        tien_hang = tien_hang * tltg;
                        tien_von = tien_von * tltg;
                        tien_ban = tien_ban * tltg;
                    }
                    r.Cells["THANH_TIEN"].Value = tinhtongCellReadOnly(thanhtien);
                    r.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(tien_hang);
                    r.Cells["GIA_VON"].Value = tinhtongCellReadOnly(tien_giavon);
                    // Import and special taxes are recomputed only when the import/export box is
                    // checked. Otherwise tien_thuenk and tien_thuettdb stay 0 in the total below,
                    // and the stored tax cells are not touched.
                    if (chkXuatNhapKhau.Checked)
                    {
                        thue_xuat = ConvertIFS.ToDecimal(CUtil.removeSepaNumber((r.Cells["THUEXUATNK"].Value.ToString())));
                        thue_ttdb = ConvertIFS.ToDecimal(CUtil.removeSepaNumber((r.Cells["THUETTDB"].Value.ToString())));

                        if (chkNgoaiTe.Checked)
                        {
                            // Both paths tax the converted amount. In this branch thanhtien × tltg
                            // equals the already converted tien_hang, and in the local branch
                            // tien_hang equals thanhtien.
                            tien_thuenk = thanhtien * tltg * thue_xuat / 100;
                            r.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(tien_thuenk);

                            tien_thuettdb = (tien_hang + (tien_hang * thue_xuat / 100)) * thue_ttdb / 100;
                            r.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(tien_thuettdb);
                        }
                        else
                        {
                            tien_thuenk = thanhtien * thue_xuat / 100;
                            tien_thuettdb = (tien_hang + (tien_hang * thue_xuat / 100)) * thue_ttdb / 100;
                            r.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(tien_thuenk);
                            r.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(tien_thuettdb);
                        }
                    }
                    // The discount is taken on the converted amount in the same way. tienck keeps
                    // the unformatted value for the final total.
                    tyle_ck = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TYLE_CK"].Value.ToString()));
                    if (chkNgoaiTe.Checked)
                    {
                        tienck = thanhtien * tltg * tyle_ck / 100;
                        r.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(thanhtien * tltg * tyle_ck / 100);
                    }
                    else
                    {
                        tienck = thanhtien * tyle_ck / 100;
                        r.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(thanhtien * tyle_ck / 100);
                    }

                    // TinhThue runs only after the row's amount, tax and discount cells above are
                    // written.
                    tiencphi = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["CPHI_KHAC"].Value.ToString()));
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    // Direction 'N' writes the total into TIEN_VON and any other direction into
                    // TIEN_BAN. For example, net 1,000 plus import tax 100, special tax 220 and
                    // other cost 50, minus discount 30, gives 1,340.
                    if (NHAP_XUAT == 'N')
                    {
                        tien_von = tien_von + tien_thuenk + tien_thuettdb + tiencphi - tienck;
                        r.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(tien_von);
                    }
                    else
                    {
                        tien_ban = tien_ban + tien_thuenk + tien_thuettdb + tiencphi - tienck;
                        r.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(tien_ban);
                    }
                    TinhTong();
                    break;

                // Columns not listed return at once, so no totals are recalculated for them.
                default:
                    return;
            }
        }

        /// <summary>
        /// Prepares lookup data for the cell being entered: the unit table for MA_DVT, and the
        /// GetGiaDichDanh price table for DGIA_VON. It also decides whether the DGIA_VON column can
        /// be edited.
        /// </summary>
        private void dgrChiTiet_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1) return;

            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "MA_DVT")
            {
                object vmaVatTu = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
                // The units of the row's item replace _cboDVT's table. When the lookup returns
                // null, the existing table is emptied instead, so units of a previously chosen
                // item are no longer offered.
                if (getDataIFS.GetDVT_From_DM_HHOA(vmaVatTu) == null)
                {
                    _cboDVT.dataTable.Rows.Clear();
                }
                else
                {
                    _cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(vmaVatTu);
                }
            }
            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "DGIA_VON")
            {

                object ma = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
                DataTable dt_pptinh = getDataIFS.DM_HHOA_Get_By_MA_VTU(ma, "PPTINH_GIA");
                // _PPtinhGia stays -1 when the item is not found.
                int _PPtinhGia = -1;
                if (dt_pptinh.Rows.Count > 0)
                {
                    _PPtinhGia = ConvertIFS.ToInt32(dt_pptinh.Rows[0]["PPTINH_GIA"]);
                }
                // A price table is loaded only for non-'N' rows whose item uses
                // PPTINHGIA_DICH_DANH. It is keyed by report year, item, warehouse text and the
                // voucher date as cutoff. No warehouse, an invalid warehouse or an empty result
                // clears the table and sets DGIA_VON on the current row to 0.
                if (this.NHAP_XUAT != 'N' && _PPtinhGia == PPTINHGIA_DICH_DANH)
                {
                    if (cbbKho.Text.Length > 0 && cbbKho.IsValidate)
                    {
                        int nam = ConvertIFS.ToInt32(frmParent.m_strNamBC);
                        object m_maKho = cbbKho.Text;
                        DateTime ngaycutoff = txtNgayNhapXuat.Date_DatabaseType;
                        DataTable dt = getDataIFS.GetGiaDichDanh(nam, ma, m_maKho, _PPtinhGia, ngaycutoff);
                        if (dt.Rows.Count == 0)
                        {
                            _cboGiaDichDanh.dataTable.Rows.Clear();
                            dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                        }
                        else
                        {
                            _cboGiaDichDanh.dataTable = dt;
                        }
                    }
                    else
                    {
                        _cboGiaDichDanh.dataTable.Rows.Clear();
                        dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                    }
                }
                // With _ChungPPT set, the form-wide _PPTinh decides, and the column is editable
                // only for PPTINHGIA_DICH_DANH. Without _ChungPPT it is always editable. ReadOnly
                // is set on the whole column, not on the cell. cbbLoaiCT_selectedIndexChange
                // applies the same rule to column visibility.
                if (this.NHAP_XUAT != 'N')
                {
                    if (_ChungPPT)
                    {
                        if (_PPTinh == PPTINHGIA_DICH_DANH)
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
                }
            }
            // Runs for every column, after the unit and price setup above.
            dgrChiTiet_CellEnter_ColumnMA_DTTH(sender, e);
            try
            {
                bool bResult = dgrChiTiet.Columns.Contains("TEN_VTU");
            }
            catch (Exception ex)
            {
                ExceptionHandler.Process(ex);
            }
        }

        /// <summary>
        /// Sets ReadOnly to b on each named column of the given grid. Passing no names changes
        /// nothing.
        /// </summary>
        private void ReadOnlyColumns(IFS2008_DataGridView sender, bool b, params string[] colName)
        {
            foreach (string item in colName)
            {
                sender.Columns[item].ReadOnly = b;
            }
        }

        private void dgrChiTiet_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Reacts to changes in the item, unit, tax code and cost price columns. Then, for any
        /// column change that passes the two guards, it reruns automatic account entry.
        /// </summary>
        private void dgrChiTiet_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_isBindingSource) return;
            if ((e.RowIndex) == -1) return;

            string tencot = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow r = dgrChiTiet.Rows[e.RowIndex];
            decimal soluong = 0;
            decimal soluong1 = 0;
            decimal dongia_von = 0;
            decimal giavon = 0, thanhtien = 0, tien_ban = 0, tien_von = 0, tien_hang = 0, tienck = 0,
                tiencphi = 0;
            decimal tien_thuenk, tien_thuettdb;
            object objValue;
            DataTable dt;
            int k;
            DataRow[] m_dr02, m_dr0;

            switch (tencot)
            {
                // A new item code reloads the unit table, puts the item's unit into both MA_DVT
                // and MA_DVT1 and its name into TEN_VTU, and reads its pricing method into k,
                // which stays -1 if the item is not found.
                case "MA_VTU":
                    objValue = r.Cells["MA_VTU"].Value;
                    if (getDataIFS.GetDVT_From_DM_HHOA(objValue) == null)
                    {
                        _cboDVT.dataTable.Rows.Clear();
                    }
                    else
                    {
                        _cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(objValue);
                    }
                    dt = getDataIFS.DM_HHOA_Get_By_MA_VTU(objValue, "MA_DVT", "TEN_VTU", "PPTINH_GIA");
                    k = -1;
                    if (dt.Rows.Count > 0)
                    {
                        r.Cells["MA_DVT"].Value = dt.Rows[0]["MA_DVT"];
                        r.Cells["MA_DVT1"].Value = dt.Rows[0]["MA_DVT"];
                        r.Cells["TEN_VTU"].Value = dt.Rows[0]["TEN_VTU"];
                        k = ConvertIFS.ToInt32(dt.Rows[0]["PPTINH_GIA"]);
                    }
                    // Unlike CellEnter, the price table is loaded for every non-'N' row here,
                    // whatever the item's pricing method, and k is passed through to
                    // GetGiaDichDanh.
                    if (this.NHAP_XUAT != 'N')
                    {
                        if (cbbKho.Text.Length > 0 && cbbKho.IsValidate)
                        {
                            int nam = ConvertIFS.ToInt32(frmParent.m_strNamBC);
                            object m_maKho = cbbKho.Text;
                            DateTime ngaycutoff = txtNgayNhapXuat.Date_DatabaseType;
                            DataTable tbl2 = getDataIFS.GetGiaDichDanh(nam, objValue, m_maKho, k, ngaycutoff);
                            if (tbl2.Rows.Count == 0)
                            {
                                _cboGiaDichDanh.dataTable.Rows.Clear();
                                dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                            }
                            else
                            {
                                _cboGiaDichDanh.dataTable = tbl2;
                            }

                        }
                        else
                        {
                            _cboGiaDichDanh.dataTable.Rows.Clear();
                            dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                        }
                    }
                    // Passes the item, its name, the MA_DVT1 unit, the warehouse text and the
                    // report year to HienSoLuongTon together with the lblMaHang and lblTonSoLuong
                    // labels.
                    HienSoLuongTon(lblMaHang, lblTonSoLuong, r.Cells["MA_VTU"].Value, r.Cells["TEN_VTU"].Value.ToString(), r.Cells["MA_DVT1"].Value.ToString(),
                        cbbKho.Text, frmParent.m_strNamBC);
                    break;
                // Same unit conversion as in CellEndEdit, but only SO_LUONG1 is updated. No money
                // cell is recomputed here.
                case "MA_DVT":
                    object vMa_DVT0 = r.Cells["MA_DVT"].Value;
                    object vMa_DVT1 = r.Cells["MA_DVT1"].Value;
                    if (vMa_DVT0.ToString() == vMa_DVT1.ToString())
                    {
                        soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["SO_LUONG"].Value.ToString()));
                        r.Cells["SO_LUONG1"].Value = soluong;
                    }
                    else
                    {
                        if (_cboDVT.dataTable != null)
                        {
                            m_dr02 = _cboDVT.dataTable.Select("MA_DVT = '" + vMa_DVT0.ToString() + "'");

                            if (m_dr02.Length > 0)
                            {
                                decimal m_giaTriQuyDoiDVT = ConvertIFS.ToDecimal(m_dr02[0]["QUYDOI"].ToString());
                                soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(
                                                              r.Cells["SO_LUONG"].Value.ToString()));
                                r.Cells["SO_LUONG1"].Value = soluong * m_giaTriQuyDoiDVT;
                            }
                        }
                    }
                    break;

                // Copies the tax rate into THUE_XUAT (0 for an unknown code), then rebuilds
                // TIEN_HANG and the cost or sale total. Unlike the quantity branch, import tax,
                // special tax, discount and other cost are read from their stored cells, not
                // recomputed.
                case "MA_THUE":
                    object vMa_Thue = r.Cells["MA_THUE"].Value;
                    decimal tyle_vat = 0;
                    bool booVAT_TTIEP = false;
                    m_dr0 = _cboDM_THUE.dataTable.Select("MA_THUE = '" + vMa_Thue.ToString() + "'");
                    if (m_dr0.Length > 0)
                    {
                        booVAT_TTIEP = ConvertIFS.ToBoolean(m_dr0[0]["VAT_TTIEP"].ToString());
                        tyle_vat = ConvertIFS.ToDecimal(m_dr0[0]["THUE_XUAT"]);
                    }
                    r.Cells["THUE_XUAT"].Value = tyle_vat;
                    tyle_vat = ConvertIFS.ToDecimal(tyle_vat);
                    soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["SO_LUONG"].Value.ToString()));
                    dongia_von = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["DON_GIA1"].Value.ToString()));
                    thanhtien = soluong * dongia_von; //@THANH_TIEN 
                    tien_ban = thanhtien;
                    tien_von = thanhtien;
                    tien_hang = thanhtien;//@TIEN_HANG
                    // Same VAT-inclusive split as in CellEndEdit: 220 at rate 10 gives 200.
                    if (booVAT_TTIEP)
                    {
                        tien_ban = thanhtien * 100 / (100 + tyle_vat);
                        tien_von = tien_ban;  //@TIEN_VON
                    }
                    if (chkNgoaiTe.Checked)
                    {
                        decimal tltg = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                        tien_hang = tien_hang * tltg;
                        tien_von = tien_von * tltg;
                        tien_ban = tien_ban * tltg;
                    }
                    r.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(tien_hang);
                    tien_thuenk = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIENTHUENK"].Value.ToString()));
                    tien_thuettdb = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_TTTDB"].Value.ToString()));
                    tienck = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_CK"].Value.ToString()));
                    tiencphi = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["CPHI_KHAC"].Value.ToString()));
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);

                    if (NHAP_XUAT == 'N')
                    {
                        tien_von = tien_von + tien_thuenk + tien_thuettdb + tiencphi - tienck;
                        r.Cells["TIEN_VON"].Value = tien_von;
                    }
                    else
                    {
                        tien_ban = tien_ban + tien_thuenk + tien_thuettdb + tiencphi - tienck;
                        r.Cells["TIEN_BAN"].Value = tien_ban;
                    }
                    // The tax total is summed from the TIEN_THUE column, and the grand total comes
                    // from TinhTongCong.
                    txtTongThue.TextBoxNumber.Value = TinhTong(dgrChiTiet, "TIEN_THUE");
                    txtTongCong.TextBoxNumber.Value = TinhTongCong();

                    break;
                // GIA_VON = SO_LUONG1 × DGIA_VON, so 36 units at 5,000 gives 180,000.
                case "DGIA_VON":
                    {
                        soluong1 = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["SO_LUONG1"].Value.ToString()));
                        giavon = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["DGIA_VON"].Value.ToString()));
                        thanhtien = soluong1 * giavon;
                        r.Cells["GIA_VON"].Value = tinhtongCellReadOnly(thanhtien);
                    }
                    break;

                default:
                    break;
            }

            // hande_CellValueChanged_CbbTK_NO_CO is true only while DinhKhoanTuDong runs. It is
            // cleared before dgrChiTiet_CellValueChanged_CbbTK_NO_CO is called directly, so that
            // handler runs with the flag false. This step also runs for columns that match no case
            // above.
            hande_CellValueChanged_CbbTK_NO_CO = true;
            DinhKhoanTuDong(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex, cbbPTNX.Text);
            hande_CellValueChanged_CbbTK_NO_CO = false;
            dgrChiTiet_CellValueChanged_CbbTK_NO_CO(sender, e);


        }
        private void dgrChiTiet_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "nutAnHien")
            {
                // gọi hàm ân hiện cac cột chứa định khoản TK Nợ , Tk có.
                AnHienCotDinhKhoan();
                // Focus returns to the grid after the accounting columns are toggled.
                dgrChiTiet.Focus();
            }
        }

        /// <summary>
        /// Offers to save when the user leaves a SO_LUONG cell that holds zero, but only while the
        /// grid is editable and isActive is set.
        /// </summary>
        private void dgrChiTiet_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (dgrChiTiet.ReadOnly)
            {
                return;
            }
            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "SO_LUONG")
            {
                if (!isActive)
                {
                    return;
                }
                // The value is read from the cell's NumberTextBox editor (m_ctr), not from the
                // cell's Value.
                if (ConvertIFS.ToDecimal(((IFS2008_Controls.NumberTextBox)((DataGridViewTextboxNumberCell)(object)dgrChiTiet["SO_LUONG", e.RowIndex])
                   .m_ctr).Value) == 0)
                {
                    if (IFS2008_Controls.alert.showDialog(MESSAGE_CONFIRM_SAVE, IFS2008_Controls.alertStyle.Alert_Question) == DialogResult.Yes)
                    {
                        // booHandeCellLeave and booHandleOnCellEnter are raised only around the
                        // save call and cleared after it. Answering No returns and leaves the row
                        // unchanged.
                        dgrChiTiet.booHandeCellLeave = true;
                        dgrChiTiet.booHandleOnCellEnter = true;
                        toolbar_tbbtnSave_Click(null, null);
                        dgrChiTiet.booHandeCellLeave = false;
                        dgrChiTiet.booHandleOnCellEnter = false;
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Turns a decimal into the grid's number text through setNumberValue. The result is a
        /// string, and later reads of these cells pass through CUtil.removeSepaNumber before
        /// ConvertIFS.ToDecimal.
        /// </summary>
        private string tinhtongCellReadOnly(decimal valueCell)
        {
            return dgrChiTiet.setNumberValue(valueCell.ToString());
        }

        /// <summary>
        /// Keeps the MASO_VAT of the first matching row in _MASO_VAT. When the lookup finds
        /// nothing, the previous value is kept.
        /// </summary>
        private void cbbDTPhapNhan_selectedIndexChange(object sender, EventArgs e)
        {
            DataTable tbl = getDataIFS.GetDTPhapNhan(cbbDTPhapNhan.Text);
            if (tbl.Rows.Count == 0)
                return;
            _MASO_VAT = tbl.Rows[0]["MASO_VAT"].ToString();
        }

        /// <summary>
        /// The voucher type sets direction and wording. VT1 and VT2 set _NhapXuat to 'N' and hide
        /// the cost-price columns. VT3, VT4 and VT5 set 'X' and show those columns under the same
        /// _ChungPPT/_PPTinh rule that CellEnter uses for editability. Any other type changes
        /// nothing.
        /// </summary>
        private void cbbLoaiCT_selectedIndexChange(object sender, EventArgs e)
        {
            switch (cbbLoaiCT.Text)
            {
                case "VT2":
                case "VT1":
                    lblKho.Text = "Kho nhập";
                    lblNgayNhapXuat.Text = "Ngày nhập";
                    lblSoPhieu.Text = "Số P.Nhập";
                    dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                    dgrChiTiet.Columns["GIA_VON"].Visible = false;
                    this._NhapXuat = 'N';
                    break;
                case "VT4":
                case "VT5":
                case "VT3":
                    lblKho.Text = "Kho xuất";
                    lblNgayNhapXuat.Text = "Ngày xuất";
                    lblSoPhieu.Text = "Số P.Xuất";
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
                    this._NhapXuat = 'X';
                    break;
                default:
                    break;
            }


        }

        private void chkXuatNhapKhau_CheckedChanged(object sender, EventArgs e)
        {
            // The vertical gaps from the goods-total row to the discount row are measured before
            // anything moves, separately for labels and text boxes. They are then used as the step
            // when placing the grand-total row.
            int SpaceBetweenTTDBandChietKhau = this.lblTongChietKhau.Location.Y - this.lblTongTienHang.Location.Y;
            int SpaceBetweenTTDBandChietKhauTxt = this.txtTongChietKhau.Location.Y - this.txtTongTienHang.Location.Y;
            if (chkXuatNhapKhau.Checked)
            {
                dgrChiTiet.Columns["THUEXUATNK"].Visible = true;
                dgrChiTiet.Columns["TIENTHUENK"].Visible = true;
                dgrChiTiet.Columns["THUETTDB"].Visible = true;
                dgrChiTiet.Columns["TIEN_TTTDB"].Visible = true;
                // The accounting columns for import and special tax are shown only if TKNO_CPHI is
                // currently visible.
                dgrChiTiet.Columns["TKNO_TNK"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKCO_TNK"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKNO_TTTDB"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                dgrChiTiet.Columns["TKCO_TTTDB"].Visible = dgrChiTiet.Columns["TKNO_CPHI"].Visible;
                lblThueNK.Visible = true;
                txtTongThueNK.Visible = true;
                lblThueTTDB.Visible = true;
                txtTongThueTTDB.Visible = true;
                // The grand total is placed one gap below the special-tax total. Unchecking places
                // it one gap below the cost total instead, so a 26-pixel gap puts it 26 pixels
                // under that row.
                this.txtTongCong.Location = new System.Drawing.Point(this.txtTongThueTTDB.Location.X, this.txtTongThueTTDB.Location.Y + SpaceBetweenTTDBandChietKhauTxt);
                this.lblTongCong.Location = new System.Drawing.Point(this.lblThueTTDB.Location.X, this.lblThueTTDB.Location.Y + SpaceBetweenTTDBandChietKhau);
            }
            else
            {
                // Turning the option off writes "0" into the four tax cells of every row before
                // the columns are hidden.
                foreach (DataGridViewRow r in dgrChiTiet.Rows)
                {
                    r.Cells["THUEXUATNK"].Value = "0";
                    r.Cells["THUETTDB"].Value = "0";
                    r.Cells["TIENTHUENK"].Value = "0";
                    r.Cells["TIEN_TTTDB"].Value = "0";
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
                this.txtTongCong.Location = new System.Drawing.Point(this.txtTongCong.Location.X, this.txtTongChiPhi.Location.Y + SpaceBetweenTTDBandChietKhauTxt);
                this.lblTongCong.Location = new System.Drawing.Point(this.lblTongCong.Location.X, this.lblChiPhi.Location.Y + SpaceBetweenTTDBandChietKhau);
            }
        }
        private void chkNgoaiTe_CheckedChanged(object sender, EventArgs e)
        {
            // The currency change is handled entirely by ThayDoiNgoaiTeVaTyGia.
            ThayDoiNgoaiTeVaTyGia(sender);
        }

        private void chkTTHoaDon_CheckedChanged(object sender, EventArgs e)
        {
            // The invoice panel is visible exactly while the box is checked.
            pnlTTHoaDon.Visible = chkTTHoaDon.Checked;
        }
    }
}
