/*
 * Sets up the detail grid dgrChiTiet and recalculates a row's amount after an edit.
 * dgrChiTiet_Format styles and hides columns, picks whether the cost-price columns show from
 * NHAP_XUAT and the pricing settings, calls dgrChiTiet_ThietLapSoThapPhan to configure the numeric
 * cell editors, and attaches lookup combos. One of these combos, _cboDM_THUE, is passed by ref and
 * later supplies the tax rows that dgrChiTiet_TinhTienVonTienBan reads, so formatting has to run
 * before any recalculation. dgrChiTiet_CellBeginEdit saves the cell value from before the edit in
 * _currentCellValue, and the recalculation compares against it before writing TIEN_VON or
 * TIEN_BAN.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using IFS.Data;
using IFS;
using IFS2008_Controls;

namespace VTHH
{
    public partial class frmGhiGiamCCDC : frmCNCT_VTHH_Parent
    {
        #region Event
        private void dgrChiTiet_Format()
        {

            // Cells made from this template accept at most 21 typed characters for the lot code.
            dgrChiTiet.Columns["MA_LOHANG"].CellTemplate = new DataGridViewTextBoxCell() { MaxInputLength = 21 };

            // Uses CPHI_KHAC's collection Index, not its DisplayIndex, so the button column lands
            // next to it only while the display order matches the collection order.
            dgrChiTiet.Columns["nutAnHien"].DisplayIndex = dgrChiTiet.Columns["CPHI_KHAC"].Index;
            // One style instance is shared by all the computed amount columns below, so a later
            // change to this object changes every one of them at once.
            DataGridViewCellStyle readonlyStyle = new DataGridViewCellStyle();
            readonlyStyle.BackColor = Color.LightGray;
            readonlyStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgrChiTiet.Columns["THANH_TIEN"].DefaultCellStyle = readonlyStyle;
            dgrChiTiet.Columns["TIEN_VON"].DefaultCellStyle = readonlyStyle;
            dgrChiTiet.Columns["TIEN_BAN"].DefaultCellStyle = readonlyStyle;
            dgrChiTiet.Columns["TIEN_HANG"].DefaultCellStyle = readonlyStyle;
            dgrChiTiet.Columns["GIA_VON"].DefaultCellStyle = readonlyStyle;
            dgrChiTiet.Columns["TIEN_THUE"].DefaultCellStyle = readonlyStyle;
            dgrChiTiet.Columns["TIENTHUENK"].DefaultCellStyle = readonlyStyle;
            dgrChiTiet.Columns["TIEN_TTTDB"].DefaultCellStyle = readonlyStyle;
            dgrChiTiet.Columns["TIEN_CK"].DefaultCellStyle = readonlyStyle;
            // A separate style keeps the item name gray but with default alignment, because the
            // right alignment above is meant for numbers.
            DataGridViewCellStyle textStyle = new DataGridViewCellStyle();
            textStyle.BackColor = Color.LightGray;
            dgrChiTiet.Columns["TEN_VTU"].DefaultCellStyle = textStyle;


            dgrChiTiet.Columns["FR_KEY"].Visible = false;
            dgrChiTiet.Columns["PR_KEY"].Visible = false;

            dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ";

            dgrChiTiet.Columns["MA_DVT1"].Visible = false;
            dgrChiTiet.Columns["MA_DVT2"].Visible = false;
            dgrChiTiet.Columns["SO_LUONG1"].Visible = false;
            dgrChiTiet.Columns["SO_LUONG2"].Visible = false;

            dgrChiTiet.Columns["TIEN_VON"].Visible = false;
            dgrChiTiet.Columns["TIEN_BAN"].Visible = false;
            dgrChiTiet.Columns["THANH_TIEN"].Visible = false;

            dgrChiTiet.Columns["TIEN_LPHI"].Visible = false;
            dgrChiTiet.Columns["TIEN_GGIA"].Visible = false;
            dgrChiTiet.Columns["TKNO_GGIA"].Visible = false;
            dgrChiTiet.Columns["TKCO_GGIA"].Visible = false;

            dgrChiTiet.Columns["THUE_XUAT"].Visible = false;
            dgrChiTiet.Columns["DSOCHUAVAT"].Visible = false;

            dgrChiTiet.Columns["MA_CHUONG"].Visible = SUDUNG_CLK;
            dgrChiTiet.Columns["MA_LOAIKHOAN"].Visible = SUDUNG_CLK;
            // Passes false for each listed posting account column; the same helper with false also
            // hides the discount, tax and other-cost group, including the nutAnHien button.
            UtilIFS.VisibleColumnsDataGridView(dgrChiTiet, false, new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_VAT", "TKCO_VAT"
            , "TKNO_CK", "TKCO_CK","TKNO_LPHI","TKCO_LPHI","TKNO_CPHI","TKCO_CPHI"});
            UtilIFS.VisibleColumnsDataGridView(dgrChiTiet, false, new string[] { "TYLE_CK", "TIEN_CK", "MA_THUE", "THUE_XUAT", "DSOCHUAVAT", "TIEN_THUE", "CPHI_KHAC", "nutAnHien" });

            //Xử lý riêng giá vốn
            if (NHAP_XUAT == 'N')
            {
                // For 'N' the cost-price columns are always hidden. Otherwise they show unless
                // _ChungPPT is set and _PPTinh differs from PPTINHGIA_DICH_DANH. For example, with
                // _ChungPPT true and another method they are hidden, and with _ChungPPT false they
                // show whatever _PPTinh is.
                dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                dgrChiTiet.Columns["GIA_VON"].Visible = false;
            }
            else
            {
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
            }
            // The account list is loaded once here and copied for each account column further
            // down.
            DataTable tbComboboxTK = getDataIFS.GetDM_TK();
            // The DON_GIA1 editor type is fixed from chkNgoaiTe at this moment, so it only follows
            // a later change of the checkbox if this runs again.
            dgrChiTiet_ThietLapSoThapPhan();
            // Runs after the fixed visibility settings above, so any column visibility it changes
            // takes precedence over them.
            AnHienCotDinhKhoan();

            AddCboToDataGridView(dgrChiTiet, "MA_VTU", getDataIFS.GetDM_HHOA());
            // The unit combo starts from an empty table with only MA_DVT and a decimal QUYDOI
            // column, and no rows are loaded here.
            DataTable tempTable = new DataTable();
            tempTable.Columns.Add("MA_DVT");
            tempTable.Columns.Add("QUYDOI", typeof(decimal));
            AddCboToDataGridView(dgrChiTiet, "MA_DVT", ref _cboDVT, tempTable);

            // _cboDM_THUE is passed by ref and its dataTable is queried by code and VAT_TTIEP
            // during recalculation, so this call must come before any edit triggers it.
            AddCboToDataGridView(dgrChiTiet, "MA_THUE", ref _cboDM_THUE, getDataIFS.GetDM_THUE(true));
            // The specific-cost-price combo also starts empty, with decimal DON_GIA1 and SL_TON
            // columns.
            DataTable tempTable1 = new DataTable();
            tempTable1.Columns.Add("DON_GIA1", typeof(decimal));
            tempTable1.Columns.Add("SL_TON", typeof(decimal));
            AddCboToDataGridView(dgrChiTiet, "DGIA_VON", ref _cboGiaDichDanh, tempTable1);

            AddCboToDataGridView(dgrChiTiet, "MA_KMCP", getDataIFS.GetDM_KMCP());
            AddCboToDataGridView(dgrChiTiet, "MA_DTTH", ref _cboDTTH, getDataIFS.GetDM_DTTH());

            AddCboToDataGridView(dgrChiTiet, "MA_CHUONG", getDataIFS.GetDM_CHUONG());
            AddCboToDataGridView(dgrChiTiet, "MA_LOAIKHOAN", getDataIFS.GetDM_LOAIKHOAN());
            AddCboToDataGridView(dgrChiTiet, "MA_NVON", getDataIFS.GetDM_NVON());
            AddCboToDataGridView(dgrChiTiet, "MA_CPXD", getDataIFS.GetDM_CPXD());
            AddCboToDataGridView(dgrChiTiet, "MA_NVU", getDataIFS.GetDM_NVU());
            AddCboToDataGridView(dgrChiTiet, "MA_LHHDV", getDataIFS.GetDM_LHHDV());
            AddCboToDataGridView(dgrChiTiet, "MA_PBAN", getDataIFS.GetDM_PBAN());
            foreach (string strColumn in new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" })
            {
                // Each of the 18 account columns gets its own Copy of the table rather than one
                // shared instance.
                AddCboToDataGridView(dgrChiTiet, strColumn, tbComboboxTK.Copy());
            }
            //ngăn ko cho sắp xếp
            foreach (DataGridViewColumn colum in dgrChiTiet.Columns)
            {
                // Runs last so it reaches every column present after the combo setup above.
                colum.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }
        /// <summary>
        /// Each block casts a column's CellTemplate to DataGridViewTextboxNumberCell and configures
        /// its m_ctr editor. A missing column or a different cell type throws here. Quantity and
        /// unit prices use the _9 length limit, amounts use _17, and the percentage columns
        /// TYLE_CK, THUEXUATNK and THUETTDB use _2. Only SO_LUONG and DON_GIA1 set AllowSoAm to
        /// false. TIEN_THUE, TIEN_CK, TIENTHUENK and TIEN_TTTDB keep the editor's default length,
        /// and TIEN_CK also keeps its default IsShowMessage.
        /// </summary>
        private void dgrChiTiet_ThietLapSoThapPhan()
        {
            DataGridViewTextBoxNumberEditingControl TextboxNumber = null;

            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["SO_LUONG"].CellTemplate).m_ctr;
            TextboxNumber.TypeTextBoxNumBer = TypeTextBox.Number;
            TextboxNumber._IsDecimal = true;
            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;
            TextboxNumber._MaxLength = OverDecimal._9;
            TextboxNumber.IsShowMessage = false;
            TextboxNumber.AllowSoAm = false;

            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["DON_GIA1"].CellTemplate).m_ctr;
            // In foreign-currency mode the unit price uses the NgoaiTe number type, and otherwise
            // it uses DonGia.
            if (chkNgoaiTe.Checked) TextboxNumber.TypeTextBoxNumBer = TypeTextBox.NgoaiTe;
            else
                TextboxNumber.TypeTextBoxNumBer = TypeTextBox.DonGia;

            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;
            TextboxNumber._MaxLength = OverDecimal._9;
            TextboxNumber.IsShowMessage = false;
            TextboxNumber.AllowSoAm = false;

            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["THANH_TIEN"].CellTemplate).m_ctr;
            TextboxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            TextboxNumber.TypeTextBoxNumBer = TypeTextBox.TienBao_ThangBao;
            TextboxNumber._MaxLength = OverDecimal._17;
            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;
            TextboxNumber.IsShowMessage = false;

            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TIEN_VON"].CellTemplate).m_ctr;
            TextboxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            TextboxNumber.TypeTextBoxNumBer = TypeTextBox.Amount;
            TextboxNumber._IsDecimal = true;
            TextboxNumber._MaxLength = OverDecimal._17;
            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;
            TextboxNumber.IsShowMessage = false;

            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TIEN_BAN"].CellTemplate).m_ctr;
            TextboxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            TextboxNumber.TypeTextBoxNumBer = TypeTextBox.Amount;
            TextboxNumber._IsDecimal = true;
            TextboxNumber._MaxLength = OverDecimal._17;
            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;
            TextboxNumber.IsShowMessage = false;

            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TIEN_HANG"].CellTemplate).m_ctr;
            TextboxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            TextboxNumber.TypeTextBoxNumBer = TypeTextBox.Amount;
            TextboxNumber._IsDecimal = true;
            TextboxNumber._MaxLength = OverDecimal._17;
            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;
            TextboxNumber.IsShowMessage = false;

            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["DGIA_VON"].CellTemplate).m_ctr;
            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;
            TextboxNumber._MaxLength = OverDecimal._9;
            TextboxNumber.IsShowMessage = false;
            TextboxNumber._IsDecimal = true;

            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["GIA_VON"].CellTemplate).m_ctr;
            TextboxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            TextboxNumber.TypeTextBoxNumBer = TypeTextBox.Amount;
            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;
            TextboxNumber._MaxLength = OverDecimal._17;
            TextboxNumber.IsShowMessage = false;
            TextboxNumber._IsDecimal = true;

            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["CPHI_KHAC"].CellTemplate).m_ctr;
            TextboxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            TextboxNumber.TypeTextBoxNumBer = TypeTextBox.Amount;
            TextboxNumber._IsDecimal = true;
            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;
            TextboxNumber._MaxLength = OverDecimal._9;
            TextboxNumber.IsShowMessage = false;

            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TIEN_THUE"].CellTemplate).m_ctr;
            TextboxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            TextboxNumber.TypeTextBoxNumBer = TypeTextBox.Amount;
            TextboxNumber._IsDecimal = true;
            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;
            TextboxNumber.IsShowMessage = false;

            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TYLE_CK"].CellTemplate).m_ctr;
            TextboxNumber._IsDecimal = true;
            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;
            TextboxNumber._MaxLength = OverDecimal._2;
            TextboxNumber.IsShowMessage = false;

            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TIEN_CK"].CellTemplate).m_ctr;
            TextboxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            TextboxNumber.TypeTextBoxNumBer = TypeTextBox.Amount;
            TextboxNumber._IsDecimal = true;
            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;

            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["THUEXUATNK"].CellTemplate).m_ctr;
            TextboxNumber._IsDecimal = true;
            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;
            TextboxNumber._MaxLength = OverDecimal._2;
            TextboxNumber.IsShowMessage = false;

            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TIENTHUENK"].CellTemplate).m_ctr;
            TextboxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            TextboxNumber.TypeTextBoxNumBer = TypeTextBox.Amount;
            TextboxNumber._IsDecimal = true;
            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;
            TextboxNumber.IsShowMessage = false;

            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["THUETTDB"].CellTemplate).m_ctr;
            TextboxNumber._IsDecimal = true;
            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;
            TextboxNumber._MaxLength = OverDecimal._2;
            TextboxNumber.IsShowMessage = false;


            TextboxNumber = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TIEN_TTTDB"].CellTemplate).m_ctr;
            TextboxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            TextboxNumber.TypeTextBoxNumBer = TypeTextBox.Amount;
            TextboxNumber._IsDecimal = true;
            TextboxNumber._NumOfAfterDigitDecimal = ApterDecimal._2_Chu_So_Thap_Phan;
            TextboxNumber.IsShowMessage = false;

        }
        private void dgrChiTiet_Refresh()
        {
        }
        /// <summary>
        /// Records the value and position before editing so the recalculation can tell whether the
        /// cell actually changed.
        /// </summary>
        private void dgrChiTiet_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            _currentCellValue = (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            _intCurrentColumnIndex = e.ColumnIndex;
            _intCurrentRowIndex = e.RowIndex;
        }
        /// <summary>
        /// Derives the goods amount from THANH_TIEN. It takes out VAT when the row's tax code
        /// includes it in the total, applies the exchange rate in foreign-currency mode, adds
        /// import tax, special consumption tax and other costs, and subtracts the discount.
        /// </summary>
        private void dgrChiTiet_TinhTienVonTienBan(object sender, DataGridViewCellEventArgs e)
        {
            // The header row reports index -1 and has no cells to recalculate.
            if (e.RowIndex == -1)
                return;
            // This is reference equality on object, so it returns early only when the cell still
            // holds the very instance captured at begin edit. An edit that yields an equal but
            // newly boxed value still recalculates.
            if (_currentCellValue == (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                return;
            string columnName = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow _dr = dgrChiTiet.Rows[e.RowIndex];
            decimal _thanhtien = 0, _thanhtien_hang = 0, _tygiatt = 0, _thuenk = 0, _tientttdb = 0, _tienck = 0, _chiphikhac = 0;
            object _thue = null;
            decimal _tyle_thue = 0;
            bool _vatinthanhtien = false;
            // Every amount cell read here must hold a non-null value, because ToString is called
            // on it directly before CUtil.removeSepaNumber and ConvertIFS.ToDecimal.
            _thanhtien = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(_dr.Cells["THANH_TIEN"].Value.ToString()));
            _thue = _dr.Cells["MA_THUE"].Value;
            _tyle_thue = 0;
            _vatinthanhtien = false;
            // MA_THUE must also be non-null. Only the first matching tax row is used, and with no
            // match the VAT flag stays false and the full amount is kept.
            DataRow[] _drs = _cboDM_THUE.dataTable.Select("MA_THUE = '" + _thue.ToString() + "'");
            if (_drs.Length > 0)
            {
                _vatinthanhtien = ConvertIFS.ToBoolean(_drs[0]["VAT_TTIEP"].ToString());
            }
            // Example: THANH_TIEN 1100 with THUE_XUAT 10 gives 1100 * 100 / 110 = 1000 before tax.
            if (_vatinthanhtien)
            {
                _tyle_thue = ConvertIFS.ToDecimal(_drs[0]["THUE_XUAT"].ToString());
                _thanhtien_hang = (_thanhtien * 100) / (100 + _tyle_thue);
            }
            else
            {
                _thanhtien_hang = _thanhtien;
            }

            // The rate is always read but applied only in foreign-currency mode. For example, 1000
            // at a rate of 25 becomes 25000.
            _tygiatt = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
            if (chkNgoaiTe.Checked) _thanhtien_hang = _thanhtien_hang * _tygiatt;


            _thuenk = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(_dr.Cells["TIENTHUENK"].Value.ToString()));
            _tientttdb = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(_dr.Cells["TIEN_TTTDB"].Value.ToString()));
            _tienck = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(_dr.Cells["TIEN_CK"].Value.ToString()));
            _chiphikhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(_dr.Cells["CPHI_KHAC"].Value.ToString()));
            // The added and subtracted amounts are taken as they are, after the rate conversion,
            // without being multiplied by the rate. Example: 1000 + 50 import tax + 0 special tax
            // + 20 other costs − 30 discount = 1040.
            _thanhtien_hang = _thanhtien_hang + _thuenk + _tientttdb + _chiphikhac - _tienck;
            // Only one target is written per call: TIEN_VON for 'N' and TIEN_BAN otherwise, both
            // through tinhtongCellReadOnly.
            if (NHAP_XUAT == 'N') _dr.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(_thanhtien_hang);
            else _dr.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(_thanhtien_hang);
        }
        #endregion Event
    }
}
