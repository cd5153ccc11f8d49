/*
 * Keeps the amount cells of each detail-grid row consistent while the user edits the grid. When an
 * edit ends or a cell value changes, it recomputes the dependent cells of that row: discount,
 * import tax, TTDB tax, goods value, cost value and cost or sale total. It then calls TinhThue,
 * dgrChiTiet_TinhTienVonTienBan, TinhTong and the automatic posting routines so that totals and
 * accounts follow. CellEnter loads the unit and price lists that the row's combo cells draw from,
 * and sets which cost columns are editable. The handlers share form state: _isBindingSource turns
 * recalculation off while data is bound, _currentCellValue is compared with the edited value,
 * NHAP_XUAT decides whether a row total goes to TIEN_VON or TIEN_BAN, and
 * cbbLoaiCT_selectedIndexChange sets _NhapXuat and the labels for the voucher kind.
 */
using System;
using System.Data;
using System.Windows.Forms;
using IFS2008_Controls;
using IFS;
using IFS.Data;
using DataTable = System.Data.DataTable;

namespace VTHH
{
    public partial class frmXuatKhac : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Recomputes the row that was just edited, and only for the numeric columns named in the
        /// switch. Each case derives the paired value from the one the user typed (rate to amount,
        /// or amount to rate). It then calls TinhThue, dgrChiTiet_TinhTienVonTienBan and TinhTong,
        /// in that order, so tax and totals are built from the freshly written cells.
        /// </summary>
        private void dgrChiTiet_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Binding fills cells programmatically, so recalculating then would overwrite loaded
            // amounts.
            if (_isBindingSource)
            {
                return;
            }
            // RowIndex -1 is the header row, which has no cells to read.
            if (e.RowIndex == -1)
            {
                return;
            }
            // Nothing is recomputed when the edited value is the same as _currentCellValue under
            // object ==.
            if (_currentCellValue == ((IFS2008_DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
            {
                return;
            }
            String columnName = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow row = dgrChiTiet.Rows[e.RowIndex];

            decimal SO_LUONG = 0;
            decimal SO_LUONG1 = 0;
            decimal DON_GIA1 = 0;
            decimal TIEN_HANG = 0;
            decimal TIEN_HANG2 = 0;
            decimal TIEN_HANG1 = 0;
            decimal TY_LE_CK = 0;
            decimal TIEN_CK = 0;
            decimal THUE_XUAT = 0;
            decimal TIEN_THUE_XUAT = 0;
            decimal THUE_TTDB = 0;
            decimal TIEN_TTDB = 0;
            decimal GIA_VON = 0;
            decimal DGIA_VON = 0;
            object MA_THUE = null;
            decimal thue_suat_vat = 0;
            bool bVAT = false;
            DataRow[] rows = null;
            switch (columnName)
            {               
                case "CPHI_KHAC"://chi phi khac              
                    {                       
                        TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);                       
                        dgrChiTiet_TinhTienVonTienBan(sender, e);
                        TinhTong();
                        break;
                    }
                case "TYLE_CK"://ty le ck
                    {
                        // Discount amount from rate: TIEN_HANG 2,000,000 with TYLE_CK 5 gives
                        // TIEN_CK 2,000,000 × 5 / 100 = 100,000.
                        TY_LE_CK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TYLE_CK"].Value.ToString()));
                        TIEN_HANG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString()));
                        row.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(TIEN_HANG * TY_LE_CK / 100);                        
                        TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                        dgrChiTiet_TinhTienVonTienBan(sender, e);
                        TinhTong();
                        break;
                    }
                case "TIEN_CK":
                    {
                        TIEN_CK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_CK"].Value.ToString()));
                        TIEN_HANG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString()));
                        // Reverse of the TYLE_CK case: 100,000 × 100 / 2,000,000 = 5. With
                        // TIEN_HANG 0 the rate cell is left as it was, which avoids a division by
                        // zero.
                        if (TIEN_HANG != 0)
                            row.Cells["TYLE_CK"].Value = tinhtongCellReadOnly(TIEN_CK * 100 / TIEN_HANG);
                        TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                        dgrChiTiet_TinhTienVonTienBan(sender, e);
                        TinhTong();
                        break;
                    }
                case "THUEXUATNK":
                    {
                        THUE_XUAT = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                        TIEN_HANG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString()));
                        // Import tax is a plain percentage of TIEN_HANG: 1,000 at 10 gives
                        // TIENTHUENK 100.
                        row.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(TIEN_HANG * THUE_XUAT / 100);
                        TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                        dgrChiTiet_TinhTienVonTienBan(sender, e);
                        TinhTong();
                        break;
                    }
                case "TIENTHUENK":
                    {
                        TIEN_THUE_XUAT = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIENTHUENK"].Value.ToString()));
                        TIEN_HANG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString()));
                        // The rate is derived back only when TIEN_HANG is non-zero, for example
                        // 100 × 100 / 1,000 = 10.
                        if (TIEN_HANG != 0)
                            row.Cells["THUEXUATNK"].Value = tinhtongCellReadOnly(TIEN_THUE_XUAT * 100 / TIEN_HANG);
                        TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                        dgrChiTiet_TinhTienVonTienBan(sender, e);
                        TinhTong();
                        break;
                    }                 
                case "THUETTDB":
                    {
                        THUE_TTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUETTDB"].Value.ToString()));
                        THUE_XUAT = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                        TIEN_HANG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString()));
                        // The TTDB base already includes import tax. TIEN_HANG 1,000 with
                        // THUEXUATNK 10 and THUETTDB 20 gives (1,000 + 100) × 20 / 100 = 220.
                        TIEN_TTDB = (TIEN_HANG + TIEN_HANG * THUE_XUAT / 100) * THUE_TTDB / 100;
                        row.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(TIEN_TTDB);
                        TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                        dgrChiTiet_TinhTienVonTienBan(sender, e);
                        TinhTong();
                        break;
                    }
                case "TIEN_TTTDB":
                    {
                        TIEN_TTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_TTTDB"].Value.ToString()));
                        THUE_XUAT = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                        TIEN_HANG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_HANG"].Value.ToString()));
                        if (TIEN_HANG != 0)
                        {
                            // Inverse of the THUETTDB case on the same base: 220 × 100 / 1,100 =
                            // 20. The rate cell is left unchanged when TIEN_HANG is 0.
                            THUE_TTDB = TIEN_TTDB * 100 / (TIEN_HANG + TIEN_HANG * THUE_XUAT / 100);
                            row.Cells["THUETTDB"].Value = tinhtongCellReadOnly(THUE_TTDB);
                        }
                        TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                        dgrChiTiet_TinhTienVonTienBan(sender, e);
                        TinhTong();
                        break;
                    }
                // Quantity and unit price share one path that rebuilds the whole row: converted
                // quantity, goods value, cost, import and TTDB tax, discount, and then the cost or
                // sale total.
                case "DON_GIA1":
                case "SO_LUONG":
                    {
                        if (_currentCellValue == ((IFS2008_DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                        {
                            return;
                        }
                        // MA_THUE must hold a value because ToString is called on it. The matching
                        // tax row is kept in rows, and the VAT-inclusive branch below reads
                        // THUE_XUAT from it.
                        MA_THUE = row.Cells["MA_THUE"].Value;
                        thue_suat_vat = 0;
                        bVAT = false;
                        rows = _cboDM_THUE.dataTable.Select("MA_THUE = '" + MA_THUE.ToString() + "'");
                        if (rows.Length > 0)
                        {
                            bVAT = ConvertIFS.ToBoolean(rows[0]["VAT_TTIEP"].ToString());
                        }

                        object MA_DVT = row.Cells["MA_DVT"].Value;
                        object MA_DVT1 = row.Cells["MA_DVT1"].Value;                        
                        // When the entered unit equals the base unit MA_DVT1, SO_LUONG1 copies
                        // SO_LUONG. Otherwise it is multiplied by the unit's QUYDOI, so 3 with
                        // QUYDOI 12 gives 36. If the unit list is null or has no match, the local
                        // SO_LUONG1 stays 0, which makes GIA_VON 0.
                        if (MA_DVT.ToString() == MA_DVT1.ToString())
                        {
                            SO_LUONG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                            row.Cells["SO_LUONG1"].Value = SO_LUONG;
                            SO_LUONG1 = SO_LUONG;
                        }
                        else if (_cboDVT.dataTable != null)
                        {
                            DataRow[] dvtRows = _cboDVT.dataTable.Select("MA_DVT = '" + MA_DVT.ToString() + "'");
                            if (dvtRows.Length > 0)
                            {
                                Decimal QUYDOI = ConvertIFS.ToDecimal(dvtRows[0]["QUYDOI"].ToString());
                                SO_LUONG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                                row.Cells["SO_LUONG1"].Value = SO_LUONG * QUYDOI;
                                SO_LUONG1 = SO_LUONG * QUYDOI;
                            }
                        }
                        SO_LUONG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                        DON_GIA1 = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                        DGIA_VON = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DGIA_VON"].Value.ToString()));
                        // TIEN_HANG starts as the gross quantity × price. TIEN_HANG2 and
                        // TIEN_HANG1 are the net bases that feed the cost total and the sale
                        // total.
                        TIEN_HANG = SO_LUONG * DON_GIA1;//TINH T.TIEN_HANG = SO_LUONG*DGIA
                        TIEN_HANG2 = TIEN_HANG;
                        TIEN_HANG1 = TIEN_HANG;
                        // Cost uses the quantity converted to the base unit, not the entered
                        // quantity: 36 × DGIA_VON 1,500 = 54,000.
                        GIA_VON = SO_LUONG1 * DGIA_VON;
                        if (bVAT == true)
                        {
                            thue_suat_vat = ConvertIFS.ToDecimal(rows[0]["THUE_XUAT"].ToString());
                            // When VAT_TTIEP is set, the price includes VAT, so the net value is
                            // taken out of it: 1,100 at 10 gives 1,100 × 100 / 110 = 1,000.
                            // TIEN_HANG itself stays gross.
                            TIEN_HANG2 = (TIEN_HANG * 100) / (100 + thue_suat_vat); //TINH GIA TRI KO BAO GOM THUE 
                            TIEN_HANG1 = TIEN_HANG2;
                        }
                        else
                        {
                            TIEN_HANG2 = TIEN_HANG;
                            TIEN_HANG1 = TIEN_HANG2;
                        }
                        // With chkNgoaiTe checked, all three values are converted by the rate in
                        // txtTyGiaTT. GIA_VON is not converted.
                        Decimal TG1 = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                        if (chkNgoaiTe.Checked)
                        {
                            TIEN_HANG *= TG1;
                            TIEN_HANG2 *= TG1;
                            TIEN_HANG1 *= TG1;
                        }
                        /// Ghi chu:  Phai La cac loai tien te
                        row.Cells["THANH_TIEN"].Value = tinhtongCellReadOnly(SO_LUONG * DON_GIA1);
                        row.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(TIEN_HANG);
                        row.Cells["GIA_VON"].Value = tinhtongCellReadOnly(GIA_VON);
                       
                        // Import and TTDB tax are recomputed only when chkXuatNhapKhau is checked.
                        // Otherwise both locals stay 0 in the total below.
                        if (chkXuatNhapKhau.Checked)
                        {
                            THUE_XUAT = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                            THUE_TTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUETTDB"].Value.ToString()));
                            if (chkNgoaiTe.Checked)
                            {
                                // The import tax base is gross quantity × price × rate. The TTDB
                                // base uses TIEN_HANG, which has already been converted, so no
                                // second rate is applied.
                                TIEN_THUE_XUAT = ((SO_LUONG * DON_GIA1) * TG1 * THUE_XUAT) / 100;
                                row.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(TIEN_THUE_XUAT);
                                TIEN_TTDB = ((TIEN_HANG + TIEN_HANG * THUE_XUAT / 100) * THUE_TTDB) / 100;
                                row.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(TIEN_TTDB);
                            }
                            else
                            {
                                TIEN_THUE_XUAT = ((SO_LUONG * DON_GIA1) * THUE_XUAT) / 100;
                                TIEN_TTDB = ((TIEN_HANG + TIEN_HANG * THUE_XUAT / 100) * THUE_TTDB) / 100;
                                row.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(TIEN_THUE_XUAT);
                                row.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(TIEN_TTDB);
                            }

                        }

                        // The discount is always recomputed from the stored TYLE_CK on the gross
                        // value, converted when chkNgoaiTe is checked. This overwrites any TIEN_CK
                        // typed by hand earlier.
                        TY_LE_CK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TYLE_CK"].Value.ToString()));
                        if (chkNgoaiTe.Checked)
                        {
                            TIEN_CK = ((SO_LUONG * DON_GIA1) * TG1 * TY_LE_CK) / 100;
                            row.Cells["TIEN_CK"].Value = tinhtongCellReadOnly((SO_LUONG * DON_GIA1) * TG1 * TY_LE_CK / 100);
                        }
                        else
                        {
                            TIEN_CK = ((SO_LUONG * DON_GIA1) * TY_LE_CK) / 100;
                            row.Cells["TIEN_CK"].Value = tinhtongCellReadOnly((SO_LUONG * DON_GIA1) * TY_LE_CK / 100);
                        }
                        /// end TIEN_CK
                        Decimal CPHI_KHAC = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["CPHI_KHAC"].Value.ToString()));
                        //TINH VON - BAN
                        TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                        // Row total = net value + import tax + TTDB + CPHI_KHAC − discount. For
                        // example, 1,000 + 100 + 220 + 50 − 30 = 1,340. It goes to TIEN_VON when
                        // NHAP_XUAT is 'N' and to TIEN_BAN otherwise.
                        if (NHAP_XUAT == 'N')
                        {
                            TIEN_HANG2 = TIEN_HANG2 + TIEN_THUE_XUAT + TIEN_TTDB + CPHI_KHAC - TIEN_CK;
                            row.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(TIEN_HANG2);
                        }
                        else
                        {
                            TIEN_HANG1 = TIEN_HANG1 + TIEN_THUE_XUAT + TIEN_TTDB + CPHI_KHAC - TIEN_CK;
                            row.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(TIEN_HANG1);
                        }
                        TinhTong();
                        break;
                    }
            }
        }
        /// <summary>
        /// Runs before a cell takes focus. For MA_DVT it loads that item's unit list into _cboDVT.
        /// For DGIA_VON it loads the price list of the chosen warehouse and sets which cost columns
        /// are editable. Every column then goes on to the MA_DTTH handler.
        /// </summary>
        private void dgrChiTiet_CellEnter(Object sender, DataGridViewCellEventArgs e)
        {

            if (e.RowIndex == -1)
            {
                return;
            }
            String columnName = dgrChiTiet.Columns[e.ColumnIndex].Name;
            // The unit combo is shared by all rows, so it is reloaded for the current row's MA_VTU
            // each time that cell is entered. A null result empties the existing table instead of
            // replacing it.
            if (columnName == "MA_DVT")
            {
                Object MA_VTU = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
                if (getDataIFS.GetDVT_From_DM_HHOA(MA_VTU) == null)
                    _cboDVT.dataTable.Rows.Clear();
                else
                    _cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(MA_VTU);
            }
            if (columnName == "DGIA_VON")
            {
                Object MA_VTU = dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
                System.Data.DataTable dt = getDataIFS.DM_HHOA_Get_By_MA_VTU(MA_VTU, "PPTINH_GIA");
                int pptinh_gia = -1; 
                // pptinh_gia stays -1 when the item is not in the catalogue, which never matches
                // PPTINHGIA_DICH_DANH.
                if (dt.Rows.Count > 0)
                {
                    pptinh_gia = ConvertIFS.ToInt32(dt.Rows[0]["PPTINH_GIA"]);
                }
                // The price list is loaded only for non-'N' vouchers whose item pricing method
                // equals PPTINHGIA_DICH_DANH.
                if (NHAP_XUAT != 'N' && pptinh_gia==PPTINHGIA_DICH_DANH)
                {
                    if (_cboGiaDichDanh != null)
                    {
                        // The lookup needs a valid warehouse in cbbKho, the report year m_strNamBC
                        // and the voucher date. With no warehouse or no price rows, the combo is
                        // emptied and DGIA_VON on CurrentRow is reset to 0.
                        if (cbbKho.Text.Length > 0 && cbbKho.IsValidate)
                        {//Khi Nhập kho rồi
                            int nam = ConvertIFS.ToInt32(frmParent.m_strNamBC);
                            object ma_kho = cbbKho.Text;
                            DateTime ngay_ct = txtNgayNhapXuat.Date_DatabaseType;
                            DataTable dtbGiaDD = getDataIFS.GetGiaDichDanh(nam, MA_VTU, ma_kho, pptinh_gia, ngay_ct);
                            if (dtbGiaDD.Rows.Count == 0)
                            { _cboGiaDichDanh.dataTable.Rows.Clear();
                            dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;

                            }
                            else
                            {
                                _cboGiaDichDanh.dataTable = dtbGiaDD;
                            }
                        }
                        else
                        {
                            _cboGiaDichDanh.dataTable.Rows.Clear();
                            dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                        }
                    }
                }
                // The editable state of the cost columns is only changed for vouchers whose
                // NHAP_XUAT is not 'N'.
                if (NHAP_XUAT != 'N')
                {
                    if (_ChungPPT)
                    {
                        if (_PPTinh == PPTINHGIA_DICH_DANH)
                            dgrChiTiet.Columns["DGIA_VON"].ReadOnly = false;
                        else
                            dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                    }
                    else
                    {
                        dgrChiTiet.Columns["DGIA_VON"].ReadOnly = false;
                    }
                    // The cost columns are editable when chkSUAGIAVON is checked or _PPTinh equals
                    // PPTINHGIA_DICH_DANH. Otherwise DGIA_VON and GIA_VON are locked.
                    if (chkSUAGIAVON.Checked || _PPTinh == PPTINHGIA_DICH_DANH)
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
            // Called for every column once the header-row check has passed, not only for the two
            // columns above.
            dgrChiTiet_CellEnter_ColumnMA_DTTH(sender, e);
        }
        /// <summary>
        /// Sets ReadOnly to b on each named column of the given grid. The names must exist in that
        /// grid's Columns.
        /// </summary>
        void ReadOnlyColumns(IFS2008_DataGridView sender, bool b, params string[] colName)
        {
            foreach (String columnName in colName)
            {
                sender.Columns[columnName].ReadOnly = b; ;
            }
        }       
        /// <summary>
        /// The body is empty, so grid data errors raised to this handler are ignored and nothing is
        /// shown to the user.
        /// </summary>
        private void dgrChiTiet_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }
        /// <summary>
        /// Reacts to committed value changes. MA_VTU fills item data, MA_DVT rescales SO_LUONG1,
        /// MA_THUE rebuilds the VAT-dependent values, and DGIA_VON recomputes GIA_VON. After the
        /// switch, every non-header change outside binding runs automatic posting.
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
            String columnName = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow row = dgrChiTiet.Rows[e.RowIndex];
            decimal SO_LUONG = 0;
            decimal SO_LUONG1 = 0;
            decimal DON_GIA1 = 0;
            decimal GIA_VON = 0;
            decimal DGIA_VON = 0;
            object MA_THUE = null;
            decimal thue_suat_vat = 0;
            bool bVAT = false;
            DataRow[] rows = null;
            switch (columnName)
            {
                case "MA_VTU":
                    {
                        // The unit list is reloaded first, so that the MA_DVT written next can be
                        // found in _cboDVT. MA_DVT1 also receives the catalogue unit and becomes
                        // the base unit for later conversions.
                        object MA_VTU = row.Cells["MA_VTU"].Value;
                        if (getDataIFS.GetDVT_From_DM_HHOA(MA_VTU) == null)
                            _cboDVT.dataTable.Rows.Clear();
                        else
                            _cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(MA_VTU);
                        DataTable dt = getDataIFS.DM_HHOA_Get_By_MA_VTU(MA_VTU, "MA_DVT", "TEN_VTU", "PPTINH_GIA");
                        int pptinh_gia = -1;
                        if (dt.Rows.Count > 0)
                        {
                            row.Cells["MA_DVT"].Value = dt.Rows[0]["MA_DVT"];
                            row.Cells["MA_DVT1"].Value = dt.Rows[0]["MA_DVT"];
                            row.Cells["TEN_VTU"].Value = dt.Rows[0]["TEN_VTU"];
                            pptinh_gia = ConvertIFS.ToInt32(dt.Rows[0]["PPTINH_GIA"]);
                        }                      
                        // This block runs only when NHAP_XUAT is 'X'. Unlike CellEnter it does not
                        // check the pricing method, and it passes pptinh_gia (possibly -1) to
                        // GetGiaDichDanh.
                        if (NHAP_XUAT != 'N' && NHAP_XUAT == 'X')
                        {
                            if (_cboGiaDichDanh != null)
                            {
                                if (cbbKho.Text.Length > 0 && cbbKho.IsValidate)
                                {//Khi Nhập kho rồi
                                    int nam = ConvertIFS.ToInt32(frmParent.m_strNamBC);
                                    object ma_kho = cbbKho.Text;
                                    DateTime ngay_ct = txtNgayNhapXuat.Date_DatabaseType;
                                    DataTable dtbGiaDD = getDataIFS.GetGiaDichDanh(nam, MA_VTU, ma_kho, pptinh_gia, ngay_ct);
                                    if (dtbGiaDD.Rows.Count == 0)
                                    {
                                        _cboGiaDichDanh.dataTable.Rows.Clear();
                                        dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;

                                    }
                                    else
                                    {
                                        _cboGiaDichDanh.dataTable = dtbGiaDD;
                                    }
                                }
                                else
                                {
                                    _cboGiaDichDanh.dataTable.Rows.Clear();
                                    dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                                }
                            }
                        }
                        // Shows the stock on hand for the item in the base unit MA_DVT1, the
                        // warehouse in cbbKho and the year m_strNamBC.
                        HienSoLuongTon(lblMaHang, lblTonSoLuong, row.Cells["MA_VTU"].Value, row.Cells["TEN_VTU"].Value.ToString(), row.Cells["MA_DVT1"].Value.ToString(), cbbKho.Text, frmParent.m_strNamBC);
                        break;                      
                    }
                // Rescales only SO_LUONG1: 2 units with QUYDOI 24 give 48. It breaks out early
                // when the units match, when there is no unit list or when the unit is not found;
                // only the no-list and not-found exits leave SO_LUONG1 as it was.
                case "MA_DVT":
                    {
                        object MA_DVT = row.Cells["MA_DVT"].Value;
                        object MA_DVT1 = row.Cells["MA_DVT1"].Value;
                        if (MA_DVT.ToString() == MA_DVT1.ToString())
                        {
                            SO_LUONG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                            row.Cells["SO_LUONG1"].Value = SO_LUONG;
                            break;
                        }
                        if (_cboDVT.dataTable == null) break;
                        rows = _cboDVT.dataTable.Select("MA_DVT = '" + MA_DVT.ToString() + "'");
                        if (rows.Length <= 0) break;
                        Decimal QUYDOI = ConvertIFS.ToDecimal(rows[0]["QUYDOI"].ToString());
                        SO_LUONG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                        row.Cells["SO_LUONG1"].Value = SO_LUONG * QUYDOI;
                        break;
                    }
                // Writes the tax rate of the code into THUE_XUAT, or 0 when the code is not found.
                // It then recomputes TIEN_HANG and the cost or sale total for the new VAT rule.
                case "MA_THUE":
                    {
                        MA_THUE = row.Cells["MA_THUE"].Value;
                        thue_suat_vat = 0;
                        bVAT = false;
                        rows = _cboDM_THUE.dataTable.Select("MA_THUE = '" + MA_THUE.ToString() + "'");
                        if (rows.Length > 0)
                        {
                            bVAT = ConvertIFS.ToBoolean(rows[0]["VAT_TTIEP"].ToString());
                            thue_suat_vat = ConvertIFS.ToDecimal(rows[0]["THUE_XUAT"]);
                        }
                        row.Cells["THUE_XUAT"].Value = thue_suat_vat;
                        SO_LUONG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                        DON_GIA1 = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                        decimal thanhTien = SO_LUONG * DON_GIA1;//TINH T.TIEN_HANG = SO_LUONG*DGIA                   
                        decimal tienVon = thanhTien;
                        decimal tienBan = thanhTien;
                        // tienHang is the gross goods value, converted but never VAT-reduced; it
                        // becomes TIEN_HANG. tienVon and tienBan carry the net value into cost or
                        // sale.
                        decimal tienHang = thanhTien;
                        if (bVAT == true)
                        {
                            // Same VAT split as in CellEndEdit: 2,200 at 10 gives 2,200 × 100 /
                            // 110 = 2,000.
                            tienVon = (thanhTien * 100) / (100 + thue_suat_vat);
                            tienBan = tienVon;
                        }
                        else
                        {
                            tienVon = thanhTien;
                            tienBan = tienVon;
                        }
                        if (chkNgoaiTe.Checked)
                        {
                            decimal TG = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                            tienHang *= TG;
                            tienVon *= TG;
                            tienBan *= TG;
                        }
                        row.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(tienHang);

                        // Import tax, TTDB, discount and other cost are read as they stand in the
                        // cells. This case does not recompute them.
                        decimal dTIENTHUENK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIENTHUENK"].Value.ToString()));
                        decimal dTIEN_TTTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_TTTDB"].Value.ToString()));                        
                        decimal TIEN_CK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_CK"].Value.ToString()));
                        decimal CPHI_KHAC = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["CPHI_KHAC"].Value.ToString()));
                        TinhThue(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex);
                        if (NHAP_XUAT == 'N')
                        {
                            tienVon = tienVon + dTIENTHUENK + dTIEN_TTTDB + CPHI_KHAC - TIEN_CK;
                            row.Cells["TIEN_VON"].Value = tienVon;
                        }
                        else
                        {
                            tienBan = tienBan + dTIENTHUENK + dTIEN_TTTDB + CPHI_KHAC - TIEN_CK;
                            row.Cells["TIEN_BAN"].Value = tienBan;
                        }
                        // Refreshes the tax total from the TIEN_THUE column and the grand total
                        // via TinhTongCong.
                        txtTongThue.TextBoxNumber.Value = TinhTong(dgrChiTiet, "TIEN_THUE");
                        txtTongCong.TextBoxNumber.Value = TinhTongCong();
                        break;
                    }
                case "DGIA_VON":
                    {
                        SO_LUONG = 0;
                        DGIA_VON = 0;
                        // Uses SO_LUONG1, the base-unit quantity: 48 × 1,500 gives GIA_VON 72,000.
                        SO_LUONG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG1"].Value.ToString()));
                        DGIA_VON = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DGIA_VON"].Value.ToString()));
                        GIA_VON = SO_LUONG * DGIA_VON;
                        row.Cells["GIA_VON"].Value = tinhtongCellReadOnly(GIA_VON);
                        break;
                    }
            }
            // hande_CellValueChanged_CbbTK_NO_CO is true only while DinhKhoanTuDong runs, and it
            // is reset before the account handler is called directly for this change.
            hande_CellValueChanged_CbbTK_NO_CO = true;
            DinhKhoanTuDong(sender as IFS2008_DataGridView, e.RowIndex, e.ColumnIndex, cbbPTNX.Text);
            hande_CellValueChanged_CbbTK_NO_CO = false;
            dgrChiTiet_CellValueChanged_CbbTK_NO_CO(sender, e);
        }
        /// <summary>
        /// A click on the nutAnHien button column shows or hides the posting columns through
        /// AnHienCotDinhKhoan, then returns focus to the grid.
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
        /// Leaving DON_GIA1 on an active, editable form with both quantity and price at 0 asks for
        /// confirmation and saves. The two grid flags are true only while toolbar_tbbtnSave_Click
        /// runs.
        /// </summary>
        private void dgrChiTiet_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (dgrChiTiet.ReadOnly) return;
            decimal donGia = 0;
            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "DON_GIA1")
            {
                if (isActive == false)
                    return;
                decimal soLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrChiTiet.Rows[e.RowIndex].Cells["SO_LUONG"].Value.ToString()));
                // The price is read from the cell's m_ctr control value rather than from the
                // cell's Value.
                donGia = ConvertIFS.ToDecimal(((DataGridViewTextboxNumberCell)dgrChiTiet["DON_GIA1", e.RowIndex]).m_ctr.Value); ;
                if (soLuong == 0 && donGia == 0)
                {
                    if (alert.showDialog(MESSAGE_CONFIRM_SAVE, alertStyle.YesNoWarning) == DialogResult.Yes)
                    {
                        dgrChiTiet.booHandeCellLeave = true;
                        dgrChiTiet.booHandleOnCellEnter = true;                        
                        toolbar_tbbtnSave_Click(null, null);
                        dgrChiTiet.booHandeCellLeave = false;
                        dgrChiTiet.booHandleOnCellEnter = false;
                    }
                }
            }
        }
        /// <summary>
        /// Every computed amount is stored as the string that dgrChiTiet.setNumberValue makes from
        /// the decimal, and it is read back later through removeSepaNumber.
        /// </summary>
        private string tinhtongCellReadOnly(decimal valueCell)
        {
            return dgrChiTiet.setNumberValue(valueCell.ToString());
        }
        private void cbbDTPhapNhan_selectedIndexChange(object sender, EventArgs e)
        {
            DataTable dt = getDataIFS.GetDTPhapNhan(cbbDTPhapNhan.Text);
            // When the party is not found, _MASO_VAT keeps its previous value.
            if (dt.Rows.Count == 0) return;
            _MASO_VAT = dt.Rows[0]["MASO_VAT"].ToString();
        }
        private void cbbLoaiCT_selectedIndexChange(object sender, EventArgs e)
        {
            String loai_ct = cbbLoaiCT.Text;
            // VT1 and VT2 set _NhapXuat to 'N', change the labels and hide the cost columns. VT3,
            // VT4 and VT5 set it to 'X'. Any other code changes nothing.
            if (loai_ct == "VT2" || loai_ct == "VT1")
            {
                lblKho.Text = "Kho nhập";
                lblNgayNhapXuat.Text = "Ngày nhập";
                lblSoPhieu.Text = "Số P.Nhập";
                dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                dgrChiTiet.Columns["GIA_VON"].Visible = false;
                _NhapXuat = 'N';
                return;
            }
            if (loai_ct == "VT4" || loai_ct == "VT5" || loai_ct=="VT3")
            {
                lblKho.Text = "Kho xuất";
                lblNgayNhapXuat.Text = "Ngày xuất";
                lblSoPhieu.Text = "Số P.Xuất";
                // For these codes the cost columns are visible unless _ChungPPT is set and _PPTinh
                // differs from PPTINHGIA_DICH_DANH.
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
                } else
                {
                    dgrChiTiet.Columns["DGIA_VON"].Visible = true;
                    dgrChiTiet.Columns["GIA_VON"].Visible = true;
                }
                _NhapXuat = 'X';
            }
        }
    }
}
