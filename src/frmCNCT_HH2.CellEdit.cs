/*
 * Recalculates the money columns of a goods detail grid when its cells are edited, and adjusts the
 * form when document type, import/export, currency or exchange rate change. Edit handlers read the
 * row's formatted cell text, strip separators, and compute the goods amount, net-of-VAT amount,
 * import tax, special consumption tax, discount and other cost. The result goes to TIEN_VON when
 * NHAP_XUAT is 'N' and to TIEN_BAN otherwise, followed by TinhThue and totals. _isBindingSource
 * and _currentCellValue let handlers skip binding updates and edits that left a cell unchanged.
 * Cell-enter and item changes refill the unit (cboUnit) and price (_cboGiaDichDanh) lists that
 * later edits look up.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IFS;
using IFS2008_Controls;

namespace VTHH
{
    public partial class frmCNCT_HH2 : VTHH.frmCNCT_VTHH_Parent
    {
        #region Nút tiện ích

        /// <summary>
        /// Rebuilds TIEN_VON or TIEN_BAN from the row's TIEN_HANG, TIENTHUENK, TIEN_TTTDB, TIEN_CK
        /// and CPHI_KHAC cells as they stand. CellEndEdit calls it after a rate column has
        /// rewritten its amount cell, so the new amount is read here.
        /// </summary>
        private void dgrChiTiet_TinhTienVonTienBan(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
                return;

            if (_currentCellValue == (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                return;

            String colName = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow rowData = dgrChiTiet.Rows[e.RowIndex];

            
            decimal Tien_Hang = 0;
            decimal Tien_Thue_GiaTriGiaTang = 0;
            decimal Tien_ThueNK = 0;
            decimal Tien_Thue_TTDB = 0;
            decimal Tien_ChietKhau = 0;
            decimal ChiPhiKhac = 0;
            object maThue = null;
            decimal Thue = 0;
            Boolean ThueVAT = false;
            DataRow[] drTmp = null;

            // Cells hold text formatted by tinhtongCellReadOnly, so digit separators are removed
            // before converting. The cell must hold a value, since ToString is called on it
            // directly.
            Tien_Hang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["TIEN_HANG"].Value.ToString()));

            maThue = rowData.Cells["MA_THUE"].Value;// Lấy ra mã thuế
            Thue = 0;
            ThueVAT = false;

            //Kiểm tra MA_THUE có VAT TRƯỚC THUẾ không - lấy giá trị VAT_TTIEP
            drTmp = _cboDM_THUE.dataTable.Select("MA_THUE = '" + maThue.ToString() + "'");
            // Only the first row matching the tax code counts. With no match, ThueVAT stays false
            // and TIEN_HANG is taken as a net amount.
            if (drTmp.Length > 0)
            {
                ThueVAT = ConvertIFS.ToBoolean(drTmp[0]["VAT_TTIEP"].ToString());
            }

            // drTmp[0] is only read on this branch, and ThueVAT can only be true when a matching
            // row was found.
            if (ThueVAT == true)
            {
                //Tính giá VỐN
                Thue = ConvertIFS.ToDecimal(drTmp[0]["THUE_XUAT"].ToString());
                // Removes VAT from a VAT-inclusive amount. For example, TIEN_HANG 110 at rate 10
                // gives 110 * 100 / 110 = 100.
                Tien_Thue_GiaTriGiaTang = Tien_Hang * 100 / (100 + Thue);
            }
            else
            {
                Tien_Thue_GiaTriGiaTang = Tien_Hang;
            }

            Tien_ThueNK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["TIENTHUENK"].Value.ToString()));
            Tien_Thue_TTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["TIEN_TTTDB"].Value.ToString()));
            Tien_ChietKhau = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["TIEN_CK"].Value.ToString()));
            ChiPhiKhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["CPHI_KHAC"].Value.ToString()));
            // Example: net 100, import tax 5, special consumption tax 3, other cost 2 and discount
            // 4 give 100 + 5 + 3 + 2 - 4 = 106.
            Tien_Thue_GiaTriGiaTang = Tien_Thue_GiaTriGiaTang + Tien_ThueNK + Tien_Thue_TTDB + ChiPhiKhac - Tien_ChietKhau;
            // Tính giá vốn nhập: NHAP_XUAT = 'N' - TIEN_VON
            if (NHAP_XUAT == 'N')
            {
                // Stored as formatted text, the same form every reader in this file strips
                // separators from.
                rowData.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(Tien_Thue_GiaTriGiaTang);
            }
            // Tính giá vốn xuất: NHAP_XUAT = 'X' - TIEN_BAN
            else
            {
                rowData.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(Tien_Thue_GiaTriGiaTang);
            }
        }

        /// <summary>
        /// Dispatches on the edited column. Rate columns (TYLE_CK, THUEXUATNK, THUETTDB) turn their
        /// percentage of TIEN_HANG into the matching amount cell. CPHI_KHAC reuses the stored
        /// amounts. SO_LUONG and DON_GIA1 recompute the whole row. Each case ends with
        /// dgrChiTiet_TinhTienVonTienBan or an inline equivalent, then TinhThue and TinhTong.
        /// </summary>
        private void dgrChiTiet_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores edits raised while the grid is being bound, so loaded rows are not
            // recalculated.
            if (_isBindingSource) return;
            if (e.RowIndex == -1)
                return;

            if (_currentCellValue == (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                return;

            string colName = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow rowData = dgrChiTiet.Rows[e.RowIndex];

            decimal So_Luong = 0;
            decimal Don_Gia = 0;
            decimal Don_Gia_Von = 0;
            decimal Thanh_Tien = 0;
            decimal Tien_Hang = 0;
            decimal TyLe_TTDB = 0;
            decimal Tien_Thue_GiaTriGiaTang = 0;

            decimal Tien_Hang_VT = 0;
            decimal Tien_Thue_Xuat = 0;
            decimal Tien_Thue_NK = 0;
            decimal Tien_Thue_TTDB = 0;
            decimal Tien_ChietKhau = 0;
            decimal Tien_CK = 0;
            decimal ChiPhiKhac = 0;
            object maThue = null;
            decimal Thue = 0;
            Boolean ThueVAT = false;
            DataRow[] drTmp = null;

            // Columns with no case here trigger no recalculation on end of edit.
            switch (colName)
            {
                case "CPHI_KHAC":
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    TinhTong();
                    break;
                case "TYLE_CK":
                    // This variable holds the TYLE_CK percentage, not a money amount. For example,
                    // TIEN_HANG 1000 at 5 gives TIEN_CK 50.
                    Tien_ChietKhau = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["TYLE_CK"].Value.ToString()));
                    Tien_Hang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["TIEN_HANG"].Value.ToString()));
                    rowData.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(Tien_Hang * Tien_ChietKhau / 100);
                    // The discount cell is written first because dgrChiTiet_TinhTienVonTienBan
                    // reads TIEN_CK back from the row.
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    TinhTong();
                    break;
                case "THUEXUATNK":
                    // Import tax amount is TIEN_HANG times the THUEXUATNK percentage. For example,
                    // 2000 at 10 gives 200, written to TIENTHUENK before the cost or sale value is
                    // rebuilt.
                    Tien_Thue_Xuat = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["THUEXUATNK"].Value.ToString()));
                    Tien_Hang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["TIEN_HANG"].Value.ToString()));
                    rowData.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(Tien_Hang * Tien_Thue_Xuat / 100);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    TinhTong();
                    break;
                case "THUETTDB":
                    // Special consumption tax amount is TIEN_HANG times the THUETTDB percentage,
                    // written to TIEN_TTTDB before the cost or sale value is rebuilt.
                    TyLe_TTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["THUETTDB"].Value.ToString()));
                    Tien_Hang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["TIEN_HANG"].Value.ToString()));
                    rowData.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(Tien_Hang * TyLe_TTDB / 100);
                    dgrChiTiet_TinhTienVonTienBan(sender, e);
                    TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                    TinhTong();
                    break;
                case "SO_LUONG":
                case "DON_GIA1":
                    {
                        if (_currentCellValue == (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                            return;

                        maThue = rowData.Cells["MA_THUE"].Value;
                        Thue = 0;
                        ThueVAT = false;

                        // Same tax-code lookup as in dgrChiTiet_TinhTienVonTienBan. VAT_TTIEP
                        // marks prices that already include VAT.
                        drTmp = _cboDM_THUE.dataTable.Select("MA_THUE = '" + maThue.ToString() + "'");
                        if (drTmp.Length > 0)
                        {
                            ThueVAT = ConvertIFS.ToBoolean(drTmp[0]["VAT_TTIEP"].ToString());
                        }

                        #region Lòng mề gà
                        // SO_LUONG1 holds the quantity in the item's base unit MA_DVT1. With the
                        // same unit it is copied. Otherwise it is multiplied by the chosen unit's
                        // QUYDOI, for example 3 boxes with QUYDOI 12 gives 36. With no matching
                        // unit row, SO_LUONG1 keeps its old value.
                        object ma_dvt = rowData.Cells["MA_DVT"].Value;
                        object ma_dvt1 = rowData.Cells["MA_DVT1"].Value;
                        if (ma_dvt.ToString() == ma_dvt1.ToString())
                        {
                            So_Luong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["SO_LUONG"].Value.ToString()));
                            rowData.Cells["SO_LUONG1"].Value = So_Luong;
                        }
                        else if (cboUnit.dataTable != null)
                        {
                            //Lấy ra số lượng đơn vị theo đơn vị tính 2
                            DataRow[] drDVT = cboUnit.dataTable.Select("MA_DVT = '" + ma_dvt.ToString() + "'");
                            if (drDVT.Length > 0)
                            {
                                decimal Quydoi = ConvertIFS.ToDecimal(drDVT[0]["QUYDOI"].ToString());
                                So_Luong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["SO_LUONG"].Value.ToString()));
                                rowData.Cells["SO_LUONG1"].Value = So_Luong * Quydoi;
                            }
                        }
                        #endregion

                        // THANH_TIEN is quantity times unit price in the entered currency. For
                        // example, 3 * 40 = 120.
                        So_Luong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["SO_LUONG"].Value.ToString()));
                        Don_Gia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["DON_GIA1"].Value.ToString()));
                        Don_Gia_Von = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["DGIA_VON"].Value.ToString()));
                        Thanh_Tien = So_Luong * Don_Gia;
                        Tien_Hang_VT = Thanh_Tien;
                        Tien_Hang = Thanh_Tien;
                        Tien_Thue_GiaTriGiaTang = Thanh_Tien;
                        // Cost value uses the base-unit quantity just computed above, times the
                        // DGIA_VON unit cost. The exchange rate is not applied to it.
                        decimal Gia_Von = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["SO_LUONG1"].Value.ToString())) * Don_Gia_Von;

                        // A VAT-inclusive price is reduced to its net value, which becomes the
                        // base for both cost (N) and sale (X) values.
                        if (ThueVAT == true)
                        {
                            Thue = ConvertIFS.ToDecimal(drTmp[0]["THUE_XUAT"].ToString());
                            Tien_Thue_GiaTriGiaTang = Thanh_Tien * 100 / (100 + Thue);
                            Tien_Hang_VT = Tien_Thue_GiaTriGiaTang;
                        }
                        else
                        {
                            Tien_Thue_GiaTriGiaTang = Thanh_Tien;
                            Tien_Hang_VT = Tien_Thue_GiaTriGiaTang;
                        }

                        // With foreign currency checked, goods and net amounts are converted at
                        // the rate in txtTyGiaTT while THANH_TIEN stays in the foreign currency.
                        // For example, 120 at rate 25000 gives TIEN_HANG 3,000,000.
                        decimal tyGia = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                        if (this.chkNgoaiTe.Checked)
                        {
                            Tien_Hang *= tyGia;
                            Tien_Thue_GiaTriGiaTang *= tyGia;
                            Tien_Hang_VT *= tyGia;
                        }

                        rowData.Cells["THANH_TIEN"].Value = tinhtongCellReadOnly(Thanh_Tien);
                        rowData.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(Tien_Hang);
                        rowData.Cells["GIA_VON"].Value = tinhtongCellReadOnly(Gia_Von);

                        // Import and special consumption taxes are recomputed only when the
                        // import/export box is checked. Otherwise both stay 0 in this sum and
                        // their cells are left as they are.
                        if (chkXuatNhapKhau.Checked)
                        {
                            Tien_Thue_Xuat = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["THUEXUATNK"].Value.ToString()));
                            TyLe_TTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["THUETTDB"].Value.ToString()));
                            if (this.chkNgoaiTe.Checked)
                            {
                                // Taxes are based on the gross THANH_TIEN converted at the
                                // exchange rate, not on the net-of-VAT amount.
                                Tien_Thue_NK = Thanh_Tien * tyGia * Tien_Thue_Xuat / 100;
                                Tien_Thue_TTDB = Thanh_Tien * tyGia * TyLe_TTDB / 100;
                                rowData.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(Thanh_Tien * tyGia * Tien_Thue_Xuat / 100);
                                rowData.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(Thanh_Tien * tyGia * TyLe_TTDB / 100);
                            }
                            else
                            {
                                Tien_Thue_NK = Thanh_Tien * Tien_Thue_Xuat / 100;
                                Tien_Thue_TTDB = Thanh_Tien * TyLe_TTDB / 100;
                                rowData.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(Thanh_Tien * Tien_Thue_Xuat / 100);
                                rowData.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(Thanh_Tien * TyLe_TTDB / 100);
                            }
                        }
                        // Discount is a percentage of the gross THANH_TIEN, converted when foreign
                        // currency is checked. For example, 200 at 2 gives 4.
                        Tien_ChietKhau = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["TYLE_CK"].Value.ToString()));
                        if (this.chkNgoaiTe.Checked)
                        {
                            Tien_CK = Thanh_Tien * tyGia * Tien_ChietKhau / 100;
                            rowData.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(Thanh_Tien * tyGia * Tien_ChietKhau / 100);
                        }
                        else
                        {
                            Tien_CK = Thanh_Tien * Tien_ChietKhau / 100;
                            rowData.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(Thanh_Tien * Tien_ChietKhau / 100);
                        }
                        ChiPhiKhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["CPHI_KHAC"].Value.ToString()));
                        // Tính TIEN_VON: NHAP_XUAT = 'N'
                        if (NHAP_XUAT == 'N')
                        {
                            // Incoming document: cost value is net amount plus import tax, special
                            // consumption tax and other cost, minus discount.
                            Tien_Thue_GiaTriGiaTang = Tien_Thue_GiaTriGiaTang + Tien_Thue_NK + Tien_Thue_TTDB + ChiPhiKhac - Tien_CK;
                            rowData.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(Tien_Thue_GiaTriGiaTang);
                        }
                        // Tính TIEN_BAN: NHAP_XUAT = 'X'
                        else
                        {
                            // Outgoing document: the sale value uses the same composition on
                            // Tien_Hang_VT, which equals the net amount here.
                            Tien_Hang_VT = Tien_Hang_VT + Tien_Thue_NK + Tien_Thue_TTDB + ChiPhiKhac - Tien_CK;
                            rowData.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(Tien_Hang_VT);
                        }
                        // Tax and totals run last, after every cell of the row has been rewritten.
                        TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                        TinhTong();
                        break;
                    }
            }
        }

        /// <summary>
        /// Prepares lookups when a cell gains focus. MA_DVT gets the units of the row's item.
        /// DGIA_VON on an outgoing document gets price lines for item, warehouse, method and date.
        /// The locked computed columns are then briefly unlocked so the grid can enter edit mode.
        /// </summary>
        private void dgrChiTiet_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
                return;

            String colName = dgrChiTiet.Columns[e.ColumnIndex].Name;

            if (colName == "MA_DVT")
            {
                object Ma_VTu = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
                // A null unit table empties the current list in place, so cboUnit.dataTable must
                // already exist. Otherwise the list is replaced by the item's units.
                if (getDataIFS.GetDVT_From_DM_HHOA(Ma_VTu) == null)
                {
                    this.cboUnit.dataTable.Rows.Clear();
                }
                else
                {
                    this.cboUnit.dataTable = getDataIFS.GetDVT_From_DM_HHOA(Ma_VTu);
                }
            }

            if (colName == "DGIA_VON")
            {
                object Ma_VTu = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
                // PPTINH_GIA stays -1 when the item is not found, and is passed on as is.
                DataTable dtDM_HHOA = getDataIFS.DM_HHOA_Get_By_MA_VTU(Ma_VTu, "PPTINH_GIA");
                int PPTINH_GIA = -1;
                if (dtDM_HHOA.Rows.Count > 0)
                    PPTINH_GIA = ConvertIFS.ToInt32(dtDM_HHOA.Rows[0]["PPTINH_GIA"]);

                // Only outgoing documents pick a cost price from a list. A blank or invalid
                // warehouse, or no price lines found, empties the list and sets DGIA_VON on the
                // current row to 0.
                if (NHAP_XUAT != 'N') // Hàng xuất
                {
                    if (this.cbbKho.Text.Length > 0 && this.cbbKho.IsValidate)
                    {
                        // The reporting year comes from the parent form as text and is converted
                        // before the price query.
                        int nam = ConvertIFS.ToInt32(frmParent.m_strNamBC);
                        object Ma_Kho = this.cbbKho.Text;
                        DateTime ngayNhapXuat = this.txtNgayNhapXuat.Date_DatabaseType;
                        DataTable dt = getDataIFS.GetGiaDichDanh(nam, Ma_VTu, Ma_Kho, PPTINH_GIA, ngayNhapXuat);
                        if (dt.Rows.Count == 0)
                        {
                            this._cboGiaDichDanh.dataTable.Rows.Clear();
                            dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                        }
                        else
                            this._cboGiaDichDanh.dataTable = dt;
                    }
                    else
                    {
                        this._cboGiaDichDanh.dataTable.Rows.Clear();
                        dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                    }
                }
            }

            // BeginEdit does not start editing a read-only cell, so the computed columns are
            // unlocked, edit mode is opened on the current cell, and they are locked again.
            // Exceptions are passed to ExceptionHandler.Process instead of propagating.
            try
            {
                if (dgrChiTiet.Columns.Contains("TEN_VTU"))
                {
                    ReadOnlyColumns(dgrChiTiet, false, "TEN_VTU", "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", "TIEN_THUE", "TIENTHUENK", "TIEN_TTTDB", "TIEN_CK", "GIA_VON");
                    dgrChiTiet.BeginEdit(false);
                    ReadOnlyColumns(dgrChiTiet, true, "TEN_VTU", "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", "TIEN_THUE", "TIENTHUENK", "TIEN_TTTDB", "TIEN_CK", "GIA_VON");
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Process(ex);
            }
        }

        /// <summary>
        /// Sets ReadOnly to b on every named column of the given grid.
        /// </summary>
        private void ReadOnlyColumns(IFS2008_DataGridView sender, bool b, params string[] colName)
        {
            foreach (string col in colName)
            {
                sender.Columns[col].ReadOnly = b;
            }
        }

        /// <summary>
        /// When wired to the grid's DataError event, an empty handler stops DataGridView's default
        /// error dialog, so conversion errors are silently dropped.
        /// </summary>
        private void dgrChiTiet_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Reacts to value changes, including ones written by code. MA_VTU loads item defaults and
        /// cost prices, MA_DVT converts quantity, MA_THUE recomputes amounts with the new tax code,
        /// and DGIA_VON recomputes cost value. Every change on a data row then ends with
        /// DinhKhoanTuDong.
        /// </summary>
        private void dgrChiTiet_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_isBindingSource) return;

            if (e.RowIndex == -1)
                return;

            string colName = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow rowData = dgrChiTiet.Rows[e.RowIndex];

            decimal So_Luong = 0;
            decimal Don_Gia = 0;
            decimal Don_Gia_Von = 0;
            decimal Thanh_Tien = 0;
            decimal Tien_Hang = 0;
            decimal Tien_Thue_GiaTriGiaTang = 0;
            decimal Tien_Hang_VT = 0;
            decimal Tien_Thue_Nk = 0;
            decimal Tien_Thue_TTDB = 0;
            decimal Tien_ChietKhau = 0;
            decimal ChiPhiKhac = 0;
            object maThue = null;
            decimal Thue = 0;
            Boolean ThueVAT = false;
            DataRow[] drTmp = null;

            switch (colName)
            {
                case "MA_VTU":
                    {
                        // Fetches the item's unit list the same way as on cell enter, so the unit
                        // dropdown matches the new item.
                        object Ma_VTu = rowData.Cells["MA_VTU"].Value;
                        if (getDataIFS.GetDVT_From_DM_HHOA(Ma_VTu) == null)
                        {
                            this.cboUnit.dataTable.Rows.Clear();
                        }
                        else
                        {
                            this.cboUnit.dataTable = getDataIFS.GetDVT_From_DM_HHOA(Ma_VTu);
                        }

                        DataTable dtDM_HHOA = getDataIFS.DM_HHOA_Get_By_MA_VTU(Ma_VTu, "MA_DVT", "TEN_VTU", "PPTINH_GIA");
                        int PPTINH_GIA = -1;
                        if (dtDM_HHOA.Rows.Count > 0)
                        {
                            // The unit and base unit both start as the item's default unit.
                            // Writing these cells raises CellValueChanged again for those columns.
                            rowData.Cells["MA_DVT"].Value = dtDM_HHOA.Rows[0]["MA_DVT"];
                            rowData.Cells["MA_DVT1"].Value = dtDM_HHOA.Rows[0]["MA_DVT"];
                            rowData.Cells["TEN_VTU"].Value = dtDM_HHOA.Rows[0]["TEN_VTU"];

                            PPTINH_GIA = ConvertIFS.ToInt32(dtDM_HHOA.Rows[0]["PPTINH_GIA"]);
                        }
                        // Same cost-price list loading as in dgrChiTiet_CellEnter, run because the
                        // item changed.
                        if (NHAP_XUAT != 'N') // Hàng xuất
                        {
                            if (this.cbbKho.Text.Length > 0 && this.cbbKho.IsValidate)
                            {
                                int nam = ConvertIFS.ToInt32(frmParent.m_strNamBC);
                                object Ma_Kho = this.cbbKho.Text;
                                DateTime ngayNhapXuat = this.txtNgayNhapXuat.Date_DatabaseType;
                                DataTable dt = getDataIFS.GetGiaDichDanh(nam, Ma_VTu, Ma_Kho, PPTINH_GIA, ngayNhapXuat);
                                if (dt.Rows.Count == 0)
                                {
                                    this._cboGiaDichDanh.dataTable.Rows.Clear();
                                    dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                                }
                                else
                                    this._cboGiaDichDanh.dataTable = dt;
                            }
                            else
                            {
                                this._cboGiaDichDanh.dataTable.Rows.Clear();
                                dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                            }
                        }
                        // Refreshes the stock-on-hand label for the new item, warehouse and
                        // reporting year.
                        HienSoLuongTon(lblSoLuongTon, rowData.Cells["MA_VTU"].Value, this.cbbKho.Text, frmParent.m_strNamBC);
                        break;
                    }
                case "MA_DVT":
                    {
                        #region Lòng mề gà
                        // Only SO_LUONG1 is updated here. For example, unit QUYDOI 12 and SO_LUONG
                        // 2 give 24. No money column is recomputed in this case.
                        object ma_dvt = rowData.Cells["MA_DVT"].Value;
                        object ma_dvt1 = rowData.Cells["MA_DVT1"].Value;
                        if (ma_dvt.ToString() == ma_dvt1.ToString())
                        {
                            So_Luong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["SO_LUONG"].Value.ToString()));
                            rowData.Cells["SO_LUONG1"].Value = So_Luong;
                        }
                        else if (cboUnit.dataTable != null)
                        {
                            //Lấy ra số lượng đơn vị theo đơn vị tính 2
                            drTmp = cboUnit.dataTable.Select("MA_DVT = '" + ma_dvt.ToString() + "'");
                            if (drTmp.Length > 0)
                            {
                                decimal Quydoi = ConvertIFS.ToDecimal(drTmp[0]["QUYDOI"].ToString());
                                So_Luong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["SO_LUONG"].Value.ToString()));
                                rowData.Cells["SO_LUONG1"].Value = So_Luong * Quydoi;
                            }
                        }
                        break;
                        #endregion
                    }
                case "MA_THUE":
                    {
                        maThue = rowData.Cells["MA_THUE"].Value;
                        Thue = 0;
                        ThueVAT = false;

                        // Both the VAT-inclusive flag and the rate come from the first row
                        // matching the new tax code. With no match, the rate stays 0 and amounts
                        // are taken as net.
                        drTmp = _cboDM_THUE.dataTable.Select("MA_THUE = '" + maThue.ToString() + "'");
                        if (drTmp.Length > 0)
                        {
                            ThueVAT = ConvertIFS.ToBoolean(drTmp[0]["VAT_TTIEP"].ToString());
                            Thue = ConvertIFS.ToInt32(drTmp[0]["THUE_XUAT"]);
                        }

                        // Goods amount and net amount are rebuilt from quantity and price, but
                        // import tax, special consumption tax and discount are read from their
                        // cells as already stored.
                        So_Luong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["SO_LUONG"].Value.ToString()));
                        Don_Gia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["DON_GIA1"].Value.ToString()));
                        Thanh_Tien = So_Luong * Don_Gia;
                        Tien_Thue_GiaTriGiaTang = Thanh_Tien;
                        Tien_Hang = Thanh_Tien;
                        Tien_Hang_VT = Thanh_Tien;

                        if (ThueVAT == true)
                        {
                            //Tính giá VỐN
                            Tien_Thue_GiaTriGiaTang = Thanh_Tien * 100 / (100 + Thue);
                            Tien_Hang_VT = Tien_Thue_GiaTriGiaTang;
                        }
                        else
                        {
                            Tien_Thue_GiaTriGiaTang = Thanh_Tien;
                            Tien_Hang_VT = Tien_Thue_GiaTriGiaTang;
                        }

                        decimal tyGia = ConvertIFS.ToDecimal(this.txtTyGiaTT.TextBoxNumber.Value);

                        if (this.chkNgoaiTe.Checked)
                        {
                            Tien_Hang *= tyGia;
                            Tien_Thue_GiaTriGiaTang *= tyGia;
                            Tien_Hang_VT *= tyGia;
                        }

                        rowData.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(Tien_Hang);

                        Tien_Thue_Nk = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["TIENTHUENK"].Value.ToString()));
                        Tien_Thue_TTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["TIEN_TTTDB"].Value.ToString()));
                        Tien_ChietKhau = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["TIEN_CK"].Value.ToString()));
                        ChiPhiKhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["CPHI_KHAC"].Value.ToString()));
                        // Tính TIEN_VON: NHAP_XUAT = 'N'
                        if (NHAP_XUAT == 'N')
                        {
                            Tien_Thue_GiaTriGiaTang = Tien_Thue_GiaTriGiaTang + Tien_Thue_Nk + Tien_Thue_TTDB + ChiPhiKhac - Tien_ChietKhau;
                            // Here the result is stored as a decimal rather than as text from
                            // tinhtongCellReadOnly.
                            rowData.Cells["TIEN_VON"].Value = Tien_Thue_GiaTriGiaTang;
                        }
                        // Tính TIEN_BAN: NHAP_XUAT = 'X'
                        else
                        {
                            Tien_Hang_VT = Tien_Hang_VT + Tien_Thue_Nk + Tien_Thue_TTDB + ChiPhiKhac - Tien_ChietKhau;
                            rowData.Cells["TIEN_BAN"].Value = Tien_Hang_VT;
                        }
                        
                        // Only the tax total and grand total are refreshed here, not every total
                        // that TinhTong() covers.
                        TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                        this.txtTongThue.Value = TinhTong(dgrChiTiet, "TIEN_THUE");
                        this.txtTongCong.Value = TinhTongCong();
                        break;
                    }
                // Cost value is base-unit quantity times unit cost. For example, SO_LUONG1 36 at
                // DGIA_VON 5 gives GIA_VON 180.
                case "DGIA_VON":
                    {
                        decimal So_Luong1 = 0;
                        decimal Don_Gia1 = 0;
                        decimal Gia_Von = 0;

                        So_Luong1 = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["SO_LUONG1"].Value.ToString()));
                        Don_Gia1 = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowData.Cells["DGIA_VON"].Value.ToString()));
                        Gia_Von = So_Luong1 * Don_Gia1;

                        rowData.Cells["GIA_VON"].Value = tinhtongCellReadOnly(Gia_Von);

                        break;
                    }
            }
            // Runs for every column that reaches here, handled by the switch or not, using the
            // posting type text in cbbPTNX.
            DinhKhoanTuDong(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex, cbbPTNX.Text);
        }

        private void dgrChiTiet_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // The nutAnHien button column shows or hides the posting columns, then focus goes back
            // to the grid.
            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "nutAnHien")
            {
                AnHienCotDinhKhoan();
                dgrChiTiet.Focus();
            }
        }

        /// <summary>
        /// Formats a decimal as the grid's number text. Every read in this file removes separators
        /// to undo this formatting.
        /// </summary>
        private String tinhtongCellReadOnly(decimal valueCell)
        {
            return dgrChiTiet.setNumberValue(valueCell.ToString());
        }
        #endregion

        #region Thay đổi giá trị của control

        private void cbbLoaiCT_selectedIndexChange(object sender, EventArgs e)
        {
            // VT1 and VT2 set up an incoming document ('N') and hide cost price columns. VT3 to
            // VT5 set up an outgoing one ('X'). Any other code leaves labels, columns and
            // _NhapXuat unchanged.
            switch (cbbLoaiCT.Text)
            {
                case "VT1": // Chứng từ nhập 
                case "VT2":
                    lblKho.Text = "Kho nhập";
                    lblNgayNhapXuat.Text = "Ngày nhập";
                    lblSoPhieu.Text = "Số P.Nhập";
                    chkXuatNhapKhau.Text = "Nhập khẩu";
                    this.dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                    this.dgrChiTiet.Columns["GIA_VON"].Visible = false;
                    _NhapXuat = 'N';
                    break;
                case "VT3":// CT xuất
                case "VT4":
                case "VT5":
                    lblKho.Text = "Kho xuất";
                    lblNgayNhapXuat.Text = "Ngày xuất";
                    lblSoPhieu.Text = "Số P.Xuất";
                    chkXuatNhapKhau.Text = "Xuất khẩu";
                    // With a shared pricing method, cost price columns appear only when that
                    // method is PPTINHGIA_DICH_DANH. Without one, they are always shown for
                    // outgoing documents.
                    if (_ChungPPT)
                    {
                        if (_PPTinh == PPTINHGIA_DICH_DANH)
                        {
                            this.dgrChiTiet.Columns["DGIA_VON"].Visible = true;
                            this.dgrChiTiet.Columns["GIA_VON"].Visible = true;
                        }
                        else
                        {
                            this.dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                            this.dgrChiTiet.Columns["GIA_VON"].Visible = false;
                        }
                    }
                    else
                    {
                        this.dgrChiTiet.Columns["DGIA_VON"].Visible = true;
                        this.dgrChiTiet.Columns["GIA_VON"].Visible = true;
                    }
                    _NhapXuat = 'X';
                    break;
            }
        }

        private void chkXuatNhapKhau_CheckedChanged(object sender, EventArgs e)
        {
            // The vertical step between the goods total row and the discount row is reused to
            // place the grand total one step below the last visible summary row.
            int chenhLechlblY = this.lblTongChietKhau.Location.Y - this.lblTongTienHang.Location.Y;
            int chenhLechtxtY = this.txtTongChietKhau.Location.Y - this.txtTongTienHang.Location.Y;
            if (this.chkXuatNhapKhau.Checked)
            {
                dgrChiTiet.Columns["THUEXUATNK"].Visible = true;
                dgrChiTiet.Columns["TIENTHUENK"].Visible = true;
                dgrChiTiet.Columns["THUETTDB"].Visible = true;
                dgrChiTiet.Columns["TIEN_TTTDB"].Visible = true;
                lblThueNK.Visible = true;
                txtTongThueNK.Visible = true;
                lblThueTTDB.Visible = true;
                txtTongThueTTDB.Visible = true;
                // With import/export on, the grand total sits one step below the special
                // consumption tax row. For example, a 25 px step puts it 25 px under that row.
                txtTongCong.Location = new System.Drawing.Point(this.txtTongThueTTDB.Location.X, this.txtTongThueTTDB.Location.Y + chenhLechtxtY);
                lblTongCong.Location = new System.Drawing.Point(this.lblThueTTDB.Location.X, this.lblThueTTDB.Location.Y + chenhLechlblY);
            }
            else
            {
                dgrChiTiet.Columns["THUEXUATNK"].Visible = false;
                dgrChiTiet.Columns["TIENTHUENK"].Visible = false;
                dgrChiTiet.Columns["THUETTDB"].Visible = false;
                dgrChiTiet.Columns["TIEN_TTTDB"].Visible = false;
                lblThueNK.Visible = false;
                txtTongThueNK.Visible = false;
                lblThueTTDB.Visible = false;
                txtTongThueTTDB.Visible = false;
                // With import/export off, the grand total moves back to one step below the
                // other-cost row and keeps its own X position.
                txtTongCong.Location = new System.Drawing.Point(this.txtTongCong.Location.X, this.txtTongChiPhi.Location.Y + chenhLechtxtY);
                lblTongCong.Location = new System.Drawing.Point(this.lblTongCong.Location.X, this.lblChiPhi.Location.Y + chenhLechlblY);
            }
        }

        private void chkNgoaiTe_CheckedChanged(object sender, EventArgs e)
        {
            // The same recalculation runs for the currency checkbox and for a currency change in
            // cbbMaNTE_selectedIndexChange.
            ThayDoiNgoaiTeVaTyGia(sender);
        }


        private void chkTTHoaDon_CheckedChanged(object sender, EventArgs e)
        {
        }

        #endregion

        private void cbbMaNTE_selectedIndexChange(object sender, EventArgs e)
        {
            // A blank or invalid currency only resets the amount column header. The exchange rate
            // is left unchanged.
            if (this.cbbMaNTE.Text.Trim().Length == 0 || !this.cbbMaNTE.IsValidate)
            {
                this.dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ";
                this.dgrChiTiet.Refresh();
                return;
            }
            DataRow[] dr = this.cbbMaNTE.dataTable.Select("MA_NTE = '" + this.cbbMaNTE.Text + "'");
            if (dr.Length > 0)
            {
                // The rate box takes TYGIA_HT from the first row for the chosen currency. It is
                // set before ThayDoiNgoaiTeVaTyGia runs, so that call sees the new value.
                this.txtTyGiaTT.TextBoxNumber.Value = ConvertIFS.ToDouble(dr[0]["TYGIA_HT"]);
            }
            ThayDoiNgoaiTeVaTyGia(sender);
            this.dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ " + this.cbbMaNTE.Text;
            this.dgrChiTiet.Refresh();
        }
    }
}
