/*
 * Recalculates the amounts on each row of the dgrChiTiet detail grid as the user edits it, then
 * the tax, the cost or sale amount and the voucher totals. CellEndEdit handles the quantity,
 * price, discount, TIENTHUENK, TIEN_TTTDB and other-cost columns, and CellValueChanged handles
 * item code, unit, tax code and unit cost, then always runs DinhKhoanTuDong and the TK_NO_CO
 * handler. Both read values back from formatted grid cells, and both skip work while
 * _isBindingSource is set. The unit, tax and price lists they look codes up in (_cboDVT,
 * _cboDM_THUE, _cboGiaDichDanh) are filled by CellEnter and the MA_VTU branch. The voucher-type
 * combo decides whether rows are treated as receipts ('N') or issues ('X').
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using IFS;
using VTHH;
using IFS.Data;

using System.Linq;
using Npgsql;
using Microsoft.VisualBasic;
using IFS.Data;
using IFS;
using IFS2008_Controls;
namespace VTHH
{
	public partial class frmNhapMua : frmCNCT_VTHH_Parent
    {
        //----------
        #region Events
        //---------
        //Sự kiện CellEndEdit cho dgrChiTiet
        private void dgrChiTiet_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Edits made while the grid is being bound are ignored, so loading a voucher does not
            // trigger any recalculation.
            if (_isBindingSource) return;

            // A RowIndex of -1 is the column header row, which has no cells to recalculate.
            if (e.RowIndex == -1) return;

            // Stops when the cell still holds the same object that was stored in
            // _currentCellValue; == on object compares references, not numeric values.
            if (_currentCellValue == (sender as IFS2008_Controls.IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                return;

            // The column name picks the branch below, and row gives every branch access to the
            // other cells of the edited line.
            string colName = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow row = dgrChiTiet.Rows[e.RowIndex];

            // Only some of these locals are used in each branch; those with no initial value are
            // always assigned before they are read in the branch that uses them.
            decimal soLuong = 0.0M;
            decimal donGia = 0.0M;
            decimal tienHang = 0.0M;
            decimal tongTien = 0.0M;
            decimal tienBan = 0.0M;
            decimal tienVon = 0.0M;
            decimal giaVon = 0.0M;
            decimal dGiaVon;
            decimal tygiaTT;
            decimal thueXuatNK;
            decimal thueTTDB;
            decimal tienThueNK = 0.0M;
            decimal tienTTDB = 0.0M;
            decimal tienCK;
            decimal tyleCK;
            object maThue = null;
            decimal VAT = 0.0M;
            bool vatTrongGia = false;

            DataRow[] dataRow = null;
            switch (colName)
            {
                // No cell on the row depends directly on CPHI_KHAC, so only the tax, the cost or
                // sale amount and the totals are refreshed.
                case "CPHI_KHAC":
                    {
                        //Tinh thue

                        TinhThue(sender as IFS2008_Controls.IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);

                        //Tính lại Tiền Vốn/Tiền Bán
                        dgrChiTiet_TinhTienVonTienBan(sender, e);

                        //Tính tổng
                        TinhTong();
                    }
                    break;
                case "TYLE_CK":
                    {
                        // Every numeric cell is read as text, passed through
                        // CUtil.removeSepaNumber and then converted, because values written back
                        // by tinhtongCellReadOnly are formatted strings.
                        tyleCK = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TYLE_CK"].Value.ToString()));
                        tienHang = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString()));

                        // The discount amount is a percentage of TIEN_HANG; for example TIEN_HANG
                        // 1,000,000 and TYLE_CK 5 give TIEN_CK 50,000.
                        row.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(tienHang * tyleCK / 100);


                        //Tinh thue
                        TinhThue(sender as IFS2008_Controls.IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);

                        //Tính lại Tiền Vốn/Tiền Bán
                        dgrChiTiet_TinhTienVonTienBan(sender, e);

                        //Tính tổng
                        TinhTong();
                    }
                    break;
                case "TIEN_CK":
                    {
                        // This is the reverse of the TYLE_CK branch: the amount entered is kept,
                        // and the rate is derived from it.
                        tienCK = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_CK"].Value.ToString()));
                        tienHang = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString()));

                        // When TIEN_HANG is 0 the rate cannot be derived, so TYLE_CK keeps its old
                        // value while the tax and totals are still refreshed.
                        if (tienHang != 0)
                        {
                            // For example TIEN_CK 50,000 on TIEN_HANG 1,000,000 gives TYLE_CK 5.
                            row.Cells["TYLE_CK"].Value = tinhtongCellReadOnly(tienCK * 100 / tienHang);
                        }

                        //Tinh thue
                        TinhThue(sender as IFS2008_Controls.IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);

                        //Tính lại Tiền Vốn/Tiền Bán
                        dgrChiTiet_TinhTienVonTienBan(sender, e);

                        //Tính tổng
                        TinhTong();
                    }
                    break;
                case "THUEXUATNK":
                    {
                        thueXuatNK = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                        tienHang = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString()));

                        // TIENTHUENK is TIEN_HANG times the THUEXUATNK percentage; for example
                        // 1,000 at 10 gives 100.
                        row.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(tienHang * thueXuatNK / 100);

                        //Tinh thue
                        TinhThue(sender as IFS2008_Controls.IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);

                        //Tính lại Tiền Vốn/Tiền Bán
                        dgrChiTiet_TinhTienVonTienBan(sender, e);

                        //Tính tổng
                        TinhTong();
                    }
                    break;
                case "TIENTHUENK":
                    {
                        tienHang = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString()));
                        // In this branch thueXuatNK holds the amount typed into TIENTHUENK, not a
                        // rate.
                        thueXuatNK = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIENTHUENK"].Value.ToString()));
                        if (tienHang != 0)
                        {
                            // The rate is derived back from the amount, so 100 on TIEN_HANG 1,000
                            // gives THUEXUATNK 10; when TIEN_HANG is 0 the rate is left unchanged.
                            row.Cells["THUEXUATNK"].Value = tinhtongCellReadOnly(thueXuatNK * 100 / tienHang);
                        }

                        //Tinh thue
                        TinhThue(sender as IFS2008_Controls.IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);

                        //Tính lại Tiền Vốn/Tiền Bán
                        dgrChiTiet_TinhTienVonTienBan(sender, e);

                        //Tính tổng
                        TinhTong();
                    }
                    break;
                case "THUETTDB":
                    {
                        //Format textbox TIEN_TTTDB

                        thueTTDB = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUETTDB"].Value.ToString()));
                        thueXuatNK = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                        tienHang = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString()));
                        // TIEN_TTTDB is the THUETTDB percentage of TIEN_HANG plus the THUEXUATNK
                        // amount; tienCK only carries this result. For example TIEN_HANG 1,000,
                        // THUEXUATNK 10 and THUETTDB 20 give (1,000 + 100) × 20 / 100 = 220.
                        tienCK = (tienHang + tienHang * thueXuatNK / 100) * thueTTDB / 100;

                        row.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(tienCK); ;


                        //Tinh thue
                        TinhThue(sender as IFS2008_Controls.IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);

                        //Tính lại Tiền Vốn/Tiền Bán
                        dgrChiTiet_TinhTienVonTienBan(sender, e);

                        //Tính tổng
                        TinhTong();
                    }
                    break;
                case "TIEN_TTTDB":
                    {
                        // Here thueTTDB holds the amount typed into TIEN_TTTDB, and the rate is
                        // derived from it.
                        thueTTDB = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_TTTDB"].Value.ToString()));
                        thueXuatNK = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                        tienHang = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString()));

                        // The divisor is TIEN_HANG × (1 + THUEXUATNK/100), which is zero only when
                        // TIEN_HANG is zero, so this guard is enough for the division below.
                        if (tienHang != 0)
                        {
                            // This reverses the THUETTDB formula: 220 × 100 / (1,000 + 100) gives
                            // back THUETTDB 20.
                            tienCK = (thueTTDB * 100) / (tienHang + tienHang * thueXuatNK / 100);
                            row.Cells["THUETTDB"].Value = tinhtongCellReadOnly(tienCK);

                        }

                        //Tinh thue
                        TinhThue(sender as IFS2008_Controls.IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);

                        //Tính lại Tiền Vốn/Tiền Bán
                        dgrChiTiet_TinhTienVonTienBan(sender, e);

                        //Tính tổng
                        TinhTong();
                    }
                    break;
                case "SO_LUONG"://Lưu ý không thêm hay chỉnh sửa ở nhánh này
                case "DON_GIA1":
                    {
                        // This test is the same one that already ran on entry to the handler.
                        if (_currentCellValue == (sender as IFS2008_Controls.IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                            return;

                        // The tax code is looked up to find out whether DON_GIA1 already includes
                        // VAT (VAT_TTIEP); when no row matches, vatTrongGia stays false and the
                        // price is treated as excluding VAT.
                        maThue = row.Cells["MA_THUE"].Value;
                        VAT = 0;
                        vatTrongGia = false;
                        dataRow = _cboDM_THUE.dataTable.Select("MA_THUE = '" + maThue.ToString() + "'");
                        if (dataRow.Length != 0)
                        {
                            vatTrongGia = IFS.ConvertIFS.ToBoolean(dataRow[0]["VAT_TTIEP"].ToString());
                        }


                        // MA_DVT is the unit chosen on the row, and MA_DVT1 is the item's base
                        // unit set by the MA_VTU branch; ToString is called on both, so both cells
                        // must hold values.
                        object maDVT = row.Cells["MA_DVT"].Value;
                        object maDVTQuyDoi = row.Cells["MA_DVT1"].Value;
                        #region Quy đổi Đơn vị tính
                        // When both units are the same, the base-unit quantity SO_LUONG1 simply
                        // copies SO_LUONG.
                        if (maDVT.ToString() == maDVTQuyDoi.ToString())
                        {
                            soLuong = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                            row.Cells["SO_LUONG1"].Value = soLuong;
                        }
                        else
                        {
                            // Otherwise SO_LUONG1 is SO_LUONG times the QUYDOI factor of the
                            // chosen unit; if the unit list is empty or has no row for the unit,
                            // SO_LUONG1 keeps its previous value.
                            if (_cboDVT.dataTable != null)
                            {
                                DataRow[] dvtRow = _cboDVT.dataTable.Select("MA_DVT = '" + maDVT.ToString() + "'");
                                if (dvtRow.Length != 0)
                                {
                                    decimal quyDoi = IFS.ConvertIFS.ToDecimal(dvtRow[0]["QUYDOI"].ToString());
                                    soLuong = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                                    // For example 3 units with a QUYDOI of 12 give SO_LUONG1 36.
                                    row.Cells["SO_LUONG1"].Value = soLuong * quyDoi;
                                }
                            }

                        }
                        #endregion
                        #region Tính thành tiền
                        // tongTien is quantity × price in the voucher's own currency; tienHang,
                        // tienVon and tienBan start from this value and are then adjusted
                        // separately.
                        soLuong = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                        donGia = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                        dGiaVon = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DGIA_VON"].Value.ToString()));
                        tongTien = soLuong * donGia;
                        tienVon = tongTien;
                        tienBan = tongTien;
                        tienHang = tongTien;
                        // GIA_VON here is the base-unit quantity SO_LUONG1 times the unit cost, as
                        // in the DGIA_VON case, and it is not converted by the exchange rate.
                        giaVon = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG1"].Value.ToString())) * dGiaVon;
                        #endregion

                        #region Tính VAT
                        // dataRow[0] is safe to use here because vatTrongGia can only be true when
                        // the tax-code lookup returned a row.
                        if (vatTrongGia)
                        {
                            VAT = IFS.ConvertIFS.ToDecimal(dataRow[0]["THUE_XUAT"].ToString());
                            // A VAT-inclusive amount is reduced to its net value; for example
                            // 1,100,000 at 10% VAT gives 1,000,000.
                            tienVon = tongTien * 100 / (100 + VAT);
                            tienBan = tienVon;
                        }
                        else
                        {
                            tienVon = tongTien;
                            tienBan = tienVon;
                        }
                        #endregion End tinh VAT

                        #region Tinh theo Ngoai Te
                        // The rate is read on every pass but is applied only when chkNgoaiTe is
                        // checked; the foreign-currency branches below rely on tygiaTT being set
                        // here.
                        tygiaTT = IFS.ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                        if (chkNgoaiTe.Checked)
                        {
                            // For example 100 units of foreign currency at a rate of 25,000 give a
                            // TIEN_HANG of 2,500,000, while tongTien stays at 100.
                            tienHang *= tygiaTT;
                            tienVon *= tygiaTT;
                            tienBan *= tygiaTT;
                        }
                        #endregion End tinh theo ngoai te

                        // THANH_TIEN keeps the amount in the voucher's currency, while TIEN_HANG
                        // holds the converted amount.
                        row.Cells["THANH_TIEN"].Value = tinhtongCellReadOnly(tongTien);
                        row.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(tienHang);
                        row.Cells["GIA_VON"].Value = tinhtongCellReadOnly(giaVon);
                        #region Tinh thue xuat nhap khau
                        // The duty and excise amounts are recalculated only when chkXuatNhapKhau
                        // is checked; otherwise tienThueNK and tienTTDB stay 0 and the cells keep
                        // their values.
                        if (chkXuatNhapKhau.Checked)
                        {
                            thueXuatNK = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                            thueTTDB = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUETTDB"].Value.ToString()));

                            if (chkNgoaiTe.Checked)
                            {
                                // tongTien × tygiaTT equals the already converted tienHang, so
                                // both currency branches compute TIENTHUENK on the converted goods
                                // amount.
                                tienThueNK = tongTien * tygiaTT * thueXuatNK / 100;
                                row.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(tienThueNK);

                                // The excise amount uses the same formula as the THUETTDB branch,
                                // applied to the converted tienHang.
                                tienTTDB = (tienHang + tienHang * thueXuatNK / 100) * thueTTDB / 100;
                                row.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(tienTTDB);
                            }
                            else
                            {
                                tienThueNK = tongTien * thueXuatNK / 100;

                                tienTTDB = (tienHang + tienHang * thueXuatNK / 100) * thueTTDB / 100;

                                row.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(tienThueNK);
                                row.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(tienTTDB);
                            }

                        }
                        #endregion

                        #region Tinh chiet khau
                        // The discount is based on tongTien, converted at the rate when chkNgoaiTe
                        // is checked, and not on the VAT-net amount.
                        tyleCK = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TYLE_CK"].Value.ToString()));
                        if (chkNgoaiTe.Checked == true)
                        {
                            tienCK = tongTien * tygiaTT * tyleCK / 100;
                            row.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(tongTien * tygiaTT * tyleCK / 100);
                        }
                        else
                        {
                            tienCK = tongTien * tyleCK / 100;
                            row.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(tongTien * tyleCK / 100);
                        }


                        #endregion

                        #region Tinh thue GTGT
                        // CPHI_KHAC is read before TinhThue runs, and the figure read here is the
                        // one added to the cost or sale amount below.
                        decimal cPhiKhac = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["CPHI_KHAC"].Value.ToString()));

                        // TinhThue runs before TIEN_THUE is read in the non-VAT branch below, so
                        // that branch reads the cell after TinhThue has run.
                        TinhThue(sender as IFS2008_Controls.IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                        //Tính lại Tiền vốn
                        if (NHAP_XUAT == 'N')
                        {
                            //Tính tiền vốn
                            if (AP_DUNG_THUE_VAT)
                            {
                                // For example a net amount of 1,000,000, duty of 100,000, no
                                // excise, other costs of 20,000 and a discount of 50,000 give
                                // TIEN_VON 1,070,000.
                                tienVon = tienVon + tienThueNK + tienTTDB + cPhiKhac - tienCK;
                            }
                            else
                            {
                                // When AP_DUNG_THUE_VAT is false, TIEN_THUE is added into the cost
                                // as well.
                                decimal tienThue = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_THUE"].Value.ToString()));
                                tienVon = tienVon + tienThueNK + tienTTDB + cPhiKhac - tienCK + tienThue;
                            }
                            // On receipts ('N') only TIEN_VON is written, and on other voucher
                            // types only TIEN_BAN is written.
                            row.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(tienVon);
                        }
                        else
                        {
                            //Tính tiền bán
                            tienBan = tienBan + tienThueNK + tienTTDB + cPhiKhac - tienCK;
                            row.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(tienBan);
                        }
                        #endregion




                        // TinhTong with no arguments is called last, after every cell of the row
                        // has been written.
                        TinhTong();
                    }
                    break;
            }
        }


        /*===== Sự kiện CellEnter cho dgrChiTiet =====*/
        private void dgrChiTiet_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks (-1) are skipped, as in the other handlers.
            if (e.RowIndex == -1) return;
            string colName = dgrChiTiet.Columns[e.ColumnIndex].Name;
            // Before a unit is chosen, the unit list is refilled with the units of the row's item,
            // so that the conversions in the SO_LUONG and MA_DVT branches look up the right QUYDOI
            // factors.
            if (colName == "MA_DVT")
            {
                object maHang = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;

                // When the item has no unit list, the rows of the current table are cleared
                // instead of replacing it, so _cboDVT.dataTable must already exist.
                if (getDataIFS.GetDVT_From_DM_HHOA(maHang) == null)
                {
                    _cboDVT.dataTable.Rows.Clear();
                }
                else
                {
                    _cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(maHang);
                }

            }
            // Before a unit cost is chosen, the item's PPTINH_GIA is fetched; it stays -1 when the
            // item is not found.
            if (colName == "DGIA_VON")
            {
                object maHang = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
                DataTable dt_DM_HHOA = getDataIFS.DM_HHOA_Get_By_MA_VTU(maHang, "PPTINH_GIA");
                int PPTINH_GIA = -1;
                if (dt_DM_HHOA.Rows.Count > 0)
                    PPTINH_GIA = IFS.ConvertIFS.ToInt32(dt_DM_HHOA.Rows[0]["PPTINH_GIA"]);

                // The list of GetGiaDichDanh prices is loaded only for vouchers that are not
                // receipts ('N').
                if (NHAP_XUAT != 'N')
                {
                    // A warehouse must be entered and accepted by cbbKho; otherwise the list is
                    // emptied and DGIA_VON is set to 0.
                    if (cbbKho.Text.Length > 0 && cbbKho.IsValidate == true)
                    {
                        // The lookup is keyed by the report year m_strNamBC, the item, the
                        // warehouse, the PPTINH_GIA value and the voucher date.
                        int nam = IFS.ConvertIFS.ToInt32(frmParent.m_strNamBC);
                        object MaKho = cbbKho.Text;
                        DateTime ngayCT = txtNgayNhapXuat.Date_DatabaseType;
                        DataTable dtGiaDichDanh = getDataIFS.GetGiaDichDanh(nam, maHang, MaKho, PPTINH_GIA, ngayCT);
                        if (dtGiaDichDanh.Rows.Count == 0)
                        {
                            _cboGiaDichDanh.dataTable.Rows.Clear();
                            // The zero is written to CurrentRow rather than to row e.RowIndex.
                            this.dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                        }
                        else
                            _cboGiaDichDanh.dataTable = dtGiaDichDanh;
                    }
                    else
                    {
                        _cboGiaDichDanh.dataTable.Rows.Clear();
                        this.dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;

                    }
                }
            }

            // The MA_DTTH column is handled separately, and this call runs for every column
            // entered.
            dgrChiTiet_CellEnter_ColumnMA_DTTH(sender, e);

            // Any exception raised here is passed to ExceptionHandler.Process instead of
            // propagating out of the event.
            try
            {
                dgrChiTiet.Columns.Contains("TEN_VTU");
            }
            catch (Exception ex)
            {
                ExceptionHandler.Process(ex);
            }
        }
        #endregion

        #region Functions & Subs
        //Hàm Read only(false)/Back color(...) cho các Columns
        private void ReadOnlyColumns(IFS2008_Controls.IFS2008_DataGridView sender, bool b, params string[] colName)
        {
            // Every named column is given the same ReadOnly flag b.
            foreach (string colItem in colName)
            {
                sender.Columns[colItem].ReadOnly = b;
            }
        }

        //Sự kiện DataError của DataGridView
        private void dgrChiTiet_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// Sự kiện CellValueChanged cho dgrChiTiet
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgrChiTiet_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Nếu chỉ thay đổi giá trị một cell thì mới chạy được tiếp, để kiểm soát chỉ thay đổi dữ liệu bởi người dùng
            if (_isBindingSource)
                return;

            //Trả thực hiện các sự kiện khi người dùng thay đổi thuộc tính của tiêu đề cột
            if (e.RowIndex == -1) return;

            // The column name selects the branch below; any column not listed still reaches the
            // DinhKhoanTuDong call at the end.
            string colName = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow row = dgrChiTiet.Rows[e.RowIndex];

            decimal soLuong;
            decimal donGia;
            decimal tongTien;
            decimal tienBan;
            decimal tienHang;
            decimal cPhiKhac;
            decimal tienVon;
            decimal tygiaTT;
            decimal tienThueNK;
            decimal tienTTDB;
            decimal tienThue;
            decimal tienCK;
            object maThue = null;
            decimal VAT = 0.0M;
            bool vatTrongGia = false;

            DataRow[] dataRow = null;

            #region Switch Case
            switch (colName)
            {
                /*++++++ Biến cố sự kiện MA_VTU++++++*/
                case "MA_VTU":
                    {
                        // A new item code refreshes the unit list, the item's default units and
                        // name, the price list, and the stock label.
                        object maHang = row.Cells["MA_VTU"].Value;
                        if (getDataIFS.GetDVT_From_DM_HHOA(maHang) == null)
                        {
                            _cboDVT.dataTable.Rows.Clear();
                        }
                        else
                        {
                            _cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(maHang);
                        }

                        // MA_DVT and MA_DVT1 are both set to the item's base unit, so immediately
                        // after this the two units match and SO_LUONG1 equals SO_LUONG.
                        DataTable dtDM_HHoa = getDataIFS.DM_HHOA_Get_By_MA_VTU(maHang, "MA_DVT", "TEN_VTU", "PPTINH_GIA");
                        int PPTINH_GIA = -1;
                        if (dtDM_HHoa.Rows.Count > 0)
                        {
                            row.Cells["MA_DVT"].Value = dtDM_HHoa.Rows[0]["MA_DVT"];
                            row.Cells["MA_DVT1"].Value = dtDM_HHoa.Rows[0]["MA_DVT"];
                            row.Cells["TEN_VTU"].Value = dtDM_HHoa.Rows[0]["TEN_VTU"];
                            // PPTINH_GIA stays -1 when the item code is not found, and that value
                            // is still passed to GetGiaDichDanh below.
                            PPTINH_GIA = IFS.ConvertIFS.ToInt32(dtDM_HHoa.Rows[0]["PPTINH_GIA"]);
                        }


                        //Loading giá dich danh 
                        if (NHAP_XUAT != 'N')
                        {
                            // Same warehouse rule as in CellEnter: without a valid cbbKho the list
                            // is cleared and DGIA_VON on CurrentRow is set to 0.
                            if (cbbKho.Text.Length > 0 && cbbKho.IsValidate == true)
                            {
                                int nam = IFS.ConvertIFS.ToInt32(frmParent.m_strNamBC);
                                object MaKho = cbbKho.Text;
                                DateTime ngayCT = txtNgayNhapXuat.Date_DatabaseType;
                                DataTable dtGiaDichDanh = getDataIFS.GetGiaDichDanh(nam, maHang, MaKho, PPTINH_GIA, ngayCT);
                                if (dtGiaDichDanh.Rows.Count == 0)
                                {
                                    _cboGiaDichDanh.dataTable.Rows.Clear();
                                    this.dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                                }
                                else
                                    _cboGiaDichDanh.dataTable = dtGiaDichDanh;


                            }
                            else
                            {
                                _cboGiaDichDanh.dataTable.Rows.Clear();
                                this.dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;

                            }
                        }

                        //Hiển thị số lượng tồn ngay sau khi có mã hàng
                        HienSoLuongTon(lblMaHang, lblTonSoLuong, row.Cells["MA_VTU"].Value, row.Cells["TEN_VTU"].Value.ToString(),
                            row.Cells["MA_DVT1"].Value.ToString(), cbbKho.Text, frmParent.m_strNamBC);
                    }
                    break;
                /*++++++ Kết thúc Biến cố sự kiện MA_VTU++++++*/

                #region Đơn vị tính
                case "MA_DVT":
                    {
                        //Quy đổi đơn vị tính
                        object maDVT = row.Cells["MA_DVT"].Value;
                        // Changing the unit only recomputes SO_LUONG1; no amounts are recalculated
                        // in this branch.
                        object maDVTQuyDoi = row.Cells["MA_DVT1"].Value;
                        if (maDVT.ToString() == maDVTQuyDoi.ToString())
                        {
                            soLuong = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                            row.Cells["SO_LUONG1"].Value = soLuong;// 
                        }
                        else
                        {
                            if (_cboDVT.dataTable != null)
                            {
                                // The matched row gives the QUYDOI factor; for example SO_LUONG 2
                                // with a factor of 24 gives SO_LUONG1 48.
                                dataRow = _cboDVT.dataTable.Select("MA_DVT = '" + maDVT.ToString() + "'");
                                if (dataRow.Length != 0)
                                {
                                    decimal quyDoi = IFS.ConvertIFS.ToDecimal(dataRow[0]["QUYDOI"].ToString());
                                    soLuong = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                                    row.Cells["SO_LUONG1"].Value = soLuong * quyDoi;
                                }
                            }
                        }
                    }
                    break;
                #endregion
                case "MA_THUE":
                    {
                        #region Tính VAT
                        // When the tax code is not found, VAT is 0 and vatTrongGia is false, so
                        // THUE_XUAT becomes 0 and the price is treated as excluding VAT.
                        maThue = row.Cells["MA_THUE"].Value;
                        VAT = 0;
                        vatTrongGia = false;
                        dataRow = _cboDM_THUE.dataTable.Select("MA_THUE = '" + maThue.ToString() + "'");
                        if (dataRow.Length != 0)
                        {
                            vatTrongGia = IFS.ConvertIFS.ToBoolean(dataRow[0]["VAT_TTIEP"].ToString());
                            VAT = IFS.ConvertIFS.ToDecimal(dataRow[0]["THUE_XUAT"]);
                        }
                        #endregion End tính VAT
                        #region Set lại thuế suất
                        // THUE_XUAT is written before TinhThue runs below.
                        row.Cells["THUE_XUAT"].Value = VAT;
                        #endregion
                        #region Tính thành tiền
                        soLuong = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                        donGia = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                        tongTien = soLuong * donGia;
                        tienVon = tongTien;
                        tienBan = tongTien;
                        tienHang = tongTien;
                        #endregion
                        #region Tính VAT
                        if (vatTrongGia)
                        {
                            // Same VAT-inclusive reduction as in the quantity branch, using the
                            // THUE_XUAT value just looked up.
                            tienVon = tongTien * 100 / (100 + VAT);
                            tienBan = tienVon;
                        }
                        else
                        {
                            tienVon = tongTien;
                            tienBan = tienVon;
                        }
                        #endregion End tinh VAT

                        #region Tinh theo Ngoai Te
                        if (chkNgoaiTe.Checked)
                        {
                            // Here the rate is read only when chkNgoaiTe is checked.
                            tygiaTT = IFS.ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                            tienHang *= tygiaTT;
                            tienVon *= tygiaTT;
                            tienBan *= tygiaTT;
                        }
                        #endregion End tinh theo ngoai te

                        // THANH_TIEN is not rewritten in this branch, and only TIEN_HANG is
                        // updated before the tax is recalculated.
                        row.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(tienHang);
                        #region Tính thuế Thuế XNK/TTDB

                        // Unlike the quantity branch, the duty, excise, discount and other-cost
                        // amounts already on the row are reused as they stand.
                        tienThueNK = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIENTHUENK"].Value.ToString()));
                        tienTTDB = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_TTTDB"].Value.ToString()));
                        tienCK = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_CK"].Value.ToString()));
                        cPhiKhac = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["CPHI_KHAC"].Value.ToString()));

                        #endregion

                        #region Tinh thue GTGT

                        // As in the quantity branch, TinhThue runs before TIEN_THUE is read.
                        TinhThue(sender as IFS2008_Controls.IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                        //Tính lại Tiền vốn
                        if (NHAP_XUAT == 'N')
                        {
                            //Tính tiền vốn
                            if (AP_DUNG_THUE_VAT)
                            {
                                tienVon = tienVon + tienThueNK + tienTTDB + cPhiKhac - tienCK;
                            }
                            else
                            {
                                tienThue = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_THUE"].Value.ToString()));
                                tienVon = tienVon + tienThueNK + tienTTDB + cPhiKhac - tienCK + tienThue;
                            }
                            // TIEN_VON and TIEN_BAN are written as raw decimals here, not through
                            // tinhtongCellReadOnly.
                            row.Cells["TIEN_VON"].Value = tienVon;
                        }
                        else
                        {
                            //Tính tiền bán
                            tienBan = tienBan + tienThueNK + tienTTDB + cPhiKhac - tienCK;
                            row.Cells["TIEN_BAN"].Value = tienBan;
                        }
                        #endregion
                        // Instead of the full TinhTong, only the tax total and the grand total are
                        // refreshed, using the TinhTong overload that sums the TIEN_THUE column.
                        this.txtTongThue.TextBoxNumber.Value = TinhTong(this.dgrChiTiet, "TIEN_THUE");
                        this.txtTongCong.TextBoxNumber.Value = TinhTongCong();

                    }
                    break;
                case "DGIA_VON":
                    {

                        soLuong = new decimal();
                        decimal giaVon = new decimal(); ;
                        decimal donGiaVon = new decimal(); ;
                        // GIA_VON is the base-unit quantity SO_LUONG1 times DGIA_VON, so it
                        // follows unit conversions; for example 36 × 5,000 = 180,000.
                        soLuong = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG1"].Value.ToString()));
                        donGiaVon = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DGIA_VON"].Value.ToString()));
                        giaVon = soLuong * donGiaVon;

                        row.Cells["GIA_VON"].Value = tinhtongCellReadOnly(giaVon);
                    }
                    break;
            }
            #endregion
            // The hande_CellValueChanged_CbbTK_NO_CO flag is true only while DinhKhoanTuDong runs
            // and is reset before the TK_NO_CO handler is called directly.
            hande_CellValueChanged_CbbTK_NO_CO = true;
            // DinhKhoanTuDong receives the grid, the cell position and the current cbbPTNX text.
            DinhKhoanTuDong(sender as IFS2008_Controls.IFS2008_DataGridView, e.RowIndex, e.ColumnIndex, cbbPTNX.Text);
            hande_CellValueChanged_CbbTK_NO_CO = false;
            dgrChiTiet_CellValueChanged_CbbTK_NO_CO(sender, e);
        }

        //Sự kiện Click nút Ẩn/Hiện định khoản
        private void dgrChiTiet_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only the nutAnHien button column toggles the columns; focus is then returned to the
            // grid.
            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "nutAnHien")
            {
                AnHienCotDinhKhoan();
                dgrChiTiet.Focus();
            }
        }

        //Sự kiện CellLeave trong dgrChiTiet
        private void dgrChiTiet_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            // Nothing is checked when the grid is read-only.
            if (dgrChiTiet.ReadOnly) return;
            decimal donGia = 0;
            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "DON_GIA1")
            {
                // The check runs only while isActive is true.
                if (!isActive) return;

                decimal soLuong = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrChiTiet.Rows[e.RowIndex].Cells["SO_LUONG"].Value.ToString()));
                // The price is taken from the cell's editing control m_ctr rather than from the
                // committed cell value.
                donGia = IFS.ConvertIFS.ToDecimal(((DataGridViewTextboxNumberCell)this.dgrChiTiet["DON_GIA1", e.RowIndex]).m_ctr.Value);
                // The confirmation dialog is shown only when both the quantity and the price are
                // 0.
                if (soLuong == 0 && donGia == 0 && alert.showDialog(MESSAGE_CONFIRM_SAVE, alertStyle.YesNo) == DialogResult.Yes)
                {
                    // The two grid flags are set only for the duration of the save call and are
                    // cleared afterwards.
                    dgrChiTiet.booHandeCellLeave = true;
                    dgrChiTiet.booHandleOnCellEnter = true;
                    // The save handler is called with null sender and arguments.
                    this.toolbar_tbbtnSave_Click(null, null);
                    dgrChiTiet.booHandeCellLeave = false;
                    dgrChiTiet.booHandleOnCellEnter = false;
                }
            }
        }
        private void dgrChiTiet_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {

        }
        //Hàm định dạng số cho cell
        private string tinhtongCellReadOnly(decimal valueCell)
        {
            // The value passes through setNumberValue and is stored as a string, which is why
            // later reads go through CUtil.removeSepaNumber.
            return dgrChiTiet.setNumberValue(valueCell.ToString());
        }
        private void cbbDTPhapNhan_selectedIndexChange(object sender, EventArgs e)
        {
            // When GetDTPhapNhan returns no rows, _MASO_VAT keeps its previous value.
            DataTable dtDTPhapNhan = getDataIFS.GetDTPhapNhan(cbbDTPhapNhan.Text);
            if (dtDTPhapNhan.Rows.Count == 0)
            {
                return;
            }
            _MASO_VAT = dtDTPhapNhan.Rows[0]["MASO_VAT"].ToString();
        }

        private void cbbLoaiCT_selectedIndexChange(object sender, EventArgs e)
        {
            // Any combo text other than VT1 to VT5 leaves the labels, the column visibility and
            // _NhapXuat unchanged.
            switch (cbbLoaiCT.Text)
            {
                case "VT2":
                // VT1 and VT2 are receipt types: the labels switch to receipt wording, the unit
                // cost columns are hidden, and _NhapXuat becomes 'N'.
                case "VT1":
                    lblKho.Text = "Kho nhập";
                    lblNgayNhapXuat.Text = "Ngày nhập";
                    lblSoPhieu.Text = "Số P.Nhập";
                    dgrChiTiet.Columns["DGIA_VON"].Visible = (false);
                    dgrChiTiet.Columns["GIA_VON"].Visible = (false);
                    _NhapXuat = 'N';
                    break;
                case "VT3":
                case "VT4":
                case "VT5":
                    lblKho.Text = "Kho xuất";
                    lblNgayNhapXuat.Text = "Ngày xuất";
                    lblSoPhieu.Text = "Số P.Xuất";
                    // For VT3 to VT5, when _ChungPPT is set, the unit cost columns are shown only
                    // when _PPTinh equals PPTINHGIA_DICH_DANH; when it is not set, they are always
                    // shown.
                    if (_ChungPPT)
                    {
                        if (_PPTinh == PPTINHGIA_DICH_DANH)
                        {
                            dgrChiTiet.Columns["DGIA_VON"].Visible = (true);
                            dgrChiTiet.Columns["GIA_VON"].Visible = (true);
                        }
                        else
                        {
                            dgrChiTiet.Columns["DGIA_VON"].Visible = (false);
                            dgrChiTiet.Columns["GIA_VON"].Visible = (false); 
                        }
                    }
                    else
                    {
                        dgrChiTiet.Columns["DGIA_VON"].Visible = (true);
                        dgrChiTiet.Columns["GIA_VON"].Visible = (true);
                    }
                    // Every issue type sets _NhapXuat to 'X'.
                    _NhapXuat = 'X';
                    break;
            }

        }
        #endregion

    }
}
