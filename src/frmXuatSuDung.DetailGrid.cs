/*
 * Sets up and keeps the detail grid `dgrChiTiet` of a goods voucher up to date: it binds rows for
 * a key, shapes the columns, configures the numeric cell editors and recalculates one amount per
 * row after an edit. `dgrChiTiet_Bind` loads the table through `GetHDON_NX`, binds it, re-applies
 * the numeric editor settings, fills the `"..."` button cells and then runs the
 * `chkXuatNhapKhau_CheckedChanged` handler. `dgrChiTiet_Format` needs the grid's columns to exist
 * already, since it reaches every column by name. `dgrChiTiet_CellBeginEdit` records the edited
 * cell's value and position in the shared fields `_currentCellValue`, `_intCurrentColumnIndex` and
 * `_intCurrentRowIndex`. `dgrChiTiet_TinhTienVonTienBan` checks `_currentCellValue` before it
 * writes `TIEN_VON` or `TIEN_BAN`, and it looks up tax codes in `_cboDM_THUE`, which
 * `dgrChiTiet_Format` creates.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IFS;
using IFS2008_Controls;
using Npgsql;
using NpgsqlTypes;

namespace VTHH
{
    public partial class frmXuatSuDung : frmCNCT_VTHH_Parent
    {
        private void dgrChiTiet_DeleteRow(int rowIndex)
        {


        }

        private void dgrChiTiet_DeleteRow(DataGridViewRow row)
        {


        }
        /// <summary>
        /// Loads the detail rows for `prKey` and binds them, passing the names of the amount and
        /// rate columns to `dataBinding` together with the table.
        /// </summary>
        private void dgrChiTiet_Bind(object prKey)
        {
            DataTable dt = GetHDON_NX(prKey);
            ArrayList columnsToFormat = new ArrayList();
            columnsToFormat.Add("SO_LUONG");
            columnsToFormat.Add("DON_GIA1");
            columnsToFormat.Add("THANH_TIEN");
            columnsToFormat.Add("TIEN_VON");
            columnsToFormat.Add("TIEN_BAN");
            columnsToFormat.Add("TIEN_HANG");
            columnsToFormat.Add("DGIA_VON");
            columnsToFormat.Add("GIA_VON");
            columnsToFormat.Add("TIEN_THUE");
            columnsToFormat.Add("CPHI_KHAC");
            columnsToFormat.Add("TYLE_CK");
            columnsToFormat.Add("TIEN_CK");
            columnsToFormat.Add("THUEXUATNK");
            columnsToFormat.Add("TIENTHUENK");
            columnsToFormat.Add("THUETTDB");
            columnsToFormat.Add("TIEN_TTTDB");

            dgrChiTiet.dataBinding(dt, columnsToFormat);
            // The numeric editors are configured again after each bind so that the `DON_GIA1` mask
            // matches the current state of `chkNgoaiTe`.
            dgrChiTiet_ThietLapSoThapPhan();
            foreach (DataGridViewRow row in dgrChiTiet.Rows)
            {
                // Every bound row gets `"..."` in the `nutAnHien` cell as its button caption.
                row.Cells["nutAnHien"].Value = "...";
            }
            // The handler is called with null sender and event args, so it must not read either of
            // them.
            chkXuatNhapKhau_CheckedChanged(null, null);
        }

       

        /// <summary>
        /// Shapes the grid columns in this order: text limits and styles, visibility, read-only
        /// rules, numeric editors, the account-column visibility from `AnHienCotDinhKhoan`, and
        /// finally the lookup combos.
        /// </summary>
        private void dgrChiTiet_Format()
        {
            // Replaces the `MA_LOHANG` cell template with a plain text cell that accepts at most
            // 21 characters.
            DataGridViewColumn c = dgrChiTiet.Columns["MA_LOHANG"];
            DataGridViewTextBoxCell cl = new DataGridViewTextBoxCell();
            cl.MaxInputLength = 21;
            c.CellTemplate = cl;

            // Moves the `nutAnHien` button column to the display position given by the index of
            // `CPHI_KHAC`.
            dgrChiTiet.Columns["nutAnHien"].DisplayIndex = dgrChiTiet.Columns["CPHI_KHAC"].Index;

            // One style object is shared by all six amount columns below, so any later change to
            // it affects all six at once.
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            defaultCellStyle.BackColor = Color.LightGray;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            dgrChiTiet.Columns["THANH_TIEN"].DefaultCellStyle = defaultCellStyle;
            dgrChiTiet.Columns["TIEN_VON"].DefaultCellStyle = defaultCellStyle;
            dgrChiTiet.Columns["TIEN_BAN"].DefaultCellStyle = defaultCellStyle;
            dgrChiTiet.Columns["TIEN_HANG"].DefaultCellStyle = defaultCellStyle;
            dgrChiTiet.Columns["GIA_VON"].DefaultCellStyle = defaultCellStyle;
            dgrChiTiet.Columns["TIEN_THUE"].DefaultCellStyle = defaultCellStyle;
           
            // `TEN_VTU` gets the gray background but keeps the default alignment.
            DataGridViewCellStyle defaultCellStyleColorGray = new DataGridViewCellStyle();
            defaultCellStyleColorGray.BackColor = Color.LightGray;
            dgrChiTiet.Columns["TEN_VTU"].DefaultCellStyle = defaultCellStyleColorGray;

            dgrChiTiet.Columns["FR_KEY"].Visible = false;
            dgrChiTiet.Columns["PR_KEY"].Visible = false;
            dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ";

            dgrChiTiet.Columns["MA_DVT1"].Visible = false;
            dgrChiTiet.Columns["MA_DVT2"].Visible = false;
            dgrChiTiet.Columns["SO_LUONG1"].Visible = false;
            dgrChiTiet.Columns["SO_LUONG2"].Visible = false;
            dgrChiTiet.Columns["DON_GIA1"].Visible = false;
            dgrChiTiet.Columns["TIEN_HANG"].Visible = false;
            dgrChiTiet.Columns["TIEN_VON"].Visible = false;
            dgrChiTiet.Columns["TIEN_BAN"].Visible = false;
            dgrChiTiet.Columns["THANH_TIEN"].Visible = false;
            dgrChiTiet.Columns["TIEN_LPHI"].Visible = false;
            dgrChiTiet.Columns["TIEN_GGIA"].Visible = false;
            dgrChiTiet.Columns["TKNO_GGIA"].Visible = false;
            dgrChiTiet.Columns["TKCO_GGIA"].Visible = false;

            dgrChiTiet.Columns["TYLE_CK"].Visible = false;
            dgrChiTiet.Columns["TIEN_CK"].Visible = false;
            dgrChiTiet.Columns["MA_THUE"].Visible = false;
            dgrChiTiet.Columns["TIEN_THUE"].Visible = false;

          
            // `MA_CHUONG` and `MA_LOAIKHOAN` are shown only when `SUDUNG_CLK` is true, and
            // `MA_PBAN` only when `SUDUNG_PBAN` is true.
            dgrChiTiet.Columns["MA_CHUONG"].Visible = SUDUNG_CLK;
            dgrChiTiet.Columns["MA_LOAIKHOAN"].Visible = SUDUNG_CLK;

            dgrChiTiet.Columns["MA_PBAN"].Visible = SUDUNG_PBAN;
            
         
            dgrChiTiet.Columns["CPHI_KHAC"].Visible = false;

           
            // Hides these account columns first; `AnHienCotDinhKhoan` runs later, so any
            // visibility it sets for them takes precedence.
            IFS.UtilIFS.VisibleColumnsDataGridView(dgrChiTiet, false, new string[] { "TKNO_TBAN", "TKCO_TBAN", "TKNO_VAT", "TKCO_VAT", "TKNO_CK", "TKCO_CK", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" });
            // `DGIA_VON` and `GIA_VON` become editable only when `NHAP_XUAT` is not 'N',
            // `_ChungPPT` is true and `_PPTinh` is not `Gia_dich_danh`. For example, 'N' gives
            // read-only; non-'N' with `_ChungPPT` false gives read-only; non-'N' with `_ChungPPT`
            // true and `Gia_dich_danh` gives read-only; any other method gives editable.
            if (NHAP_XUAT == 'N')
            {
                dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                dgrChiTiet.Columns["GIA_VON"].ReadOnly = true;
            }
            else
            {
                if (_ChungPPT)
                {
                    if (_PPTinh == (int)EPPTINH_GIA.Gia_dich_danh)
                    {
                        dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                        dgrChiTiet.Columns["GIA_VON"].ReadOnly = true;
                    }
                    else
                    {
                        dgrChiTiet.Columns["DGIA_VON"].ReadOnly = false;
                        dgrChiTiet.Columns["GIA_VON"].ReadOnly = false;
                    }
                }
                else
                {
                    dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                    dgrChiTiet.Columns["GIA_VON"].ReadOnly = true;
                }

            }

            // The account list is fetched once here, and each account column below receives its
            // own `Copy()` of it.
            DataTable dtTK = getDataIFS.GetDM_TK();
            dgrChiTiet_ThietLapSoThapPhan();
            AnHienCotDinhKhoan();
            AddCboToDataGridView(dgrChiTiet, "MA_VTU", getDataIFS.GetDM_HHOA());


            // The unit combo starts from an empty table with `MA_DVT` and `QUYDOI` columns; it is
            // kept in `_cboDVT` so that other code can reach it.
            DataTable dtDVT = new DataTable();
            dtDVT.Columns.Add("MA_DVT");
            dtDVT.Columns.Add("QUYDOI", typeof(decimal));
            AddCboToDataGridView(dgrChiTiet, "MA_DVT", ref _cboDVT, dtDVT);

            // The tax combo is kept in `_cboDM_THUE` because `dgrChiTiet_TinhTienVonTienBan` reads
            // `VAT_TTIEP` and `THUE_XUAT` from its `dataTable`.
            AddCboToDataGridView(dgrChiTiet, "MA_THUE", ref _cboDM_THUE, getDataIFS.GetDM_THUE(false));

            DataTable dtGiaDichDanh = new DataTable();
            dtGiaDichDanh.Columns.Add("DON_GIA1", typeof(decimal));
            dtGiaDichDanh.Columns.Add("SL_TON", typeof(decimal));
            // The `DGIA_VON` combo with `DON_GIA1` and `SL_TON` is added only under
            // `Gia_dich_danh`; under any other method `_cboGiaDichDanh` is not assigned here.
            if(_PPTinh == (int)EPPTINH_GIA.Gia_dich_danh)
                AddCboToDataGridView(dgrChiTiet, "DGIA_VON", ref _cboGiaDichDanh, dtGiaDichDanh);

            AddCboToDataGridView(dgrChiTiet, "MA_KMCP", getDataIFS.GetDM_KMCP());
            AddCboToDataGridView(dgrChiTiet, "MA_DTTH", ref _cboDTTH, getDataIFS.GetDM_DTTH());

           
            AddCboToDataGridView(dgrChiTiet, "MA_CHUONG", getDataIFS.GetDM_CHUONG());
            AddCboToDataGridView(dgrChiTiet, "MA_LOAIKHOAN", getDataIFS.GetDM_LOAIKHOAN());


            AddCboToDataGridView(dgrChiTiet, "MA_PBAN", getDataIFS.GetDM_PBAN());

            AddCboToDataGridView(dgrChiTiet, "MA_NVON", getDataIFS.GetDM_NVON());
      
            AddCboToDataGridView(dgrChiTiet, "MA_CPXD", getDataIFS.GetDM_CPXD());

            AddCboToDataGridView(dgrChiTiet, "MA_NVU", getDataIFS.GetDM_NVU());

            // Every debit/credit account column receives an account combo, including the ones
            // hidden above.
            foreach (string column in new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK",
                "TKNO_GGIA", "TKCO_GGIA" , "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI"})
            {
                AddCboToDataGridView(dgrChiTiet, column, dtTK.Copy());
            }

            // Every column, including the combo columns just added, is made not sortable, so
            // clicking a header does not reorder the rows.
            foreach (DataGridViewColumn col in dgrChiTiet.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            
        }

        /// <summary>
        /// Configures the number-entry control `m_ctr` held by each numeric column's cell template.
        /// Each named column must use a `DataGridViewTextboxNumberCell` template, or the explicit
        /// cast throws `InvalidCastException`.
        /// </summary>
        private void dgrChiTiet_ThietLapSoThapPhan()
        {
            // `ctr` is reused: each block below reassigns it before it sets any property.
            DataGridViewTextBoxNumberEditingControl ctr = null;
            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["SO_LUONG"].CellTemplate)).m_ctr);
            // Quantity accepts numbers only, with two decimal places and the nine-number length
            // limit, and `AllowSoAm` false refuses negative values.
            ctr.TypeTextBoxNumBer = TypeTextBox._ONLY_NUM;
            ctr._IsDecimal = true;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;
            ctr._MaxLength = OverDecimal.NINE_NUMBER;
            ctr.IsShowMessage = false;
            ctr.AllowSoAm = false;

            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["DON_GIA1"].CellTemplate)).m_ctr);
            // The unit price mask depends on `chkNgoaiTe`: the user-format mask when it is
            // checked, otherwise the VND-or-float mask.
            if (chkNgoaiTe.Checked)
                ctr.TypeTextBoxNumBer = TypeTextBox._NONE_AMOUT_MASK_USER_FORMAT;
            else
                ctr.TypeTextBoxNumBer = TypeTextBox._VND_AMOUNT_OR_FLOAT_MASK;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;
            ctr._MaxLength = OverDecimal.THIRTEEN_CHARACTOR;
            ctr.IsShowMessage = false;
            ctr.AllowSoAm = false;
            // `THANH_TIEN` uses the VND amount mask with the seventeen-character limit.
            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["THANH_TIEN"].CellTemplate)).m_ctr);
            ctr.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctr.TypeTextBoxNumBer = TypeTextBox._VND_AMOUNT_MASK;
            ctr._MaxLength = OverDecimal.SEVENTEEN_CHARACTOR;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;
            ctr.IsShowMessage = false;

            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_VON"].CellTemplate)).m_ctr);
            ctr.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctr.TypeTextBoxNumBer = TypeTextBox._ONLY_DECIMAL;
            ctr._IsDecimal = true;
            ctr._MaxLength = OverDecimal.SEVENTEEN_CHARACTOR;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;
            ctr.IsShowMessage = false;

            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_BAN"].CellTemplate)).m_ctr);
            ctr.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctr.TypeTextBoxNumBer = TypeTextBox._ONLY_DECIMAL;
            ctr._IsDecimal = true;
            ctr._MaxLength = OverDecimal.SEVENTEEN_CHARACTOR;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;
            ctr.IsShowMessage = false;

            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_HANG"].CellTemplate)).m_ctr);
            ctr.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctr.TypeTextBoxNumBer = TypeTextBox._ONLY_DECIMAL;
            ctr._IsDecimal = true;
            ctr._MaxLength = OverDecimal.SEVENTEEN_CHARACTOR;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;
            ctr.IsShowMessage = false;

            // Unlike the other amount columns, `MaxLengthDecimalTypeTexBoxNumber` is 4 here, and
            // the length limit is the nine-number one.
            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["DGIA_VON"].CellTemplate)).m_ctr);
            ctr.MaxLengthDecimalTypeTexBoxNumber = 4;
            ctr.TypeTextBoxNumBer = TypeTextBox._VND_AMOUNT_OR_FLOAT_MASK;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;
            ctr._MaxLength = OverDecimal.NINE_NUMBER;
            ctr.IsShowMessage = false;
            ctr._IsDecimal = true;

            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["GIA_VON"].CellTemplate)).m_ctr);
            ctr.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctr.TypeTextBoxNumBer = TypeTextBox._ONLY_DECIMAL;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;
            ctr._MaxLength = OverDecimal.SEVENTEEN_CHARACTOR;
            ctr.IsShowMessage = false;
            ctr._IsDecimal = true;

            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["CPHI_KHAC"].CellTemplate)).m_ctr);
            ctr.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctr.TypeTextBoxNumBer = TypeTextBox._ONLY_DECIMAL;
            ctr._IsDecimal = true;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;
            ctr._MaxLength = OverDecimal.NINE_NUMBER;
            ctr.IsShowMessage = false;


            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_THUE"].CellTemplate)).m_ctr);
            ctr.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctr.TypeTextBoxNumBer = TypeTextBox._ONLY_DECIMAL;
            ctr._IsDecimal = true;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;
            ctr.IsShowMessage = false;




            // The rate columns (`TYLE_CK`, `THUEXUATNK`, `THUETTDB`) are limited to `TWO_NUMBER`
            // and do not set `TypeTextBoxNumBer`, so they keep whatever type the control already
            // has.
            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TYLE_CK"].CellTemplate)).m_ctr);
            ctr._IsDecimal = true;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;
            ctr._MaxLength = OverDecimal.TWO_NUMBER;
            ctr.IsShowMessage = false;

            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_CK"].CellTemplate)).m_ctr);
            ctr.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctr.TypeTextBoxNumBer = TypeTextBox._ONLY_DECIMAL;
            ctr._IsDecimal = true;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;



            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["THUEXUATNK"].CellTemplate)).m_ctr);
            ctr._IsDecimal = true;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;
            ctr._MaxLength = OverDecimal.TWO_NUMBER;
            ctr.IsShowMessage = false;

            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIENTHUENK"].CellTemplate)).m_ctr);
            ctr.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctr.TypeTextBoxNumBer = TypeTextBox._ONLY_DECIMAL;
            ctr._IsDecimal = true;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;
            ctr.IsShowMessage = false;

            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["THUETTDB"].CellTemplate)).m_ctr);
            ctr._IsDecimal = true;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;
            ctr._MaxLength = OverDecimal.TWO_NUMBER;
            ctr.IsShowMessage = false;

            ctr = (((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_TTTDB"].CellTemplate)).m_ctr);
            ctr.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctr.TypeTextBoxNumBer = TypeTextBox._ONLY_DECIMAL;
            ctr._IsDecimal = true;
            ctr._NumOfAfterDigitDecimal = ApterDecimal.TWO_NUMBER_AFTER_DECIMAL;
            ctr.IsShowMessage = false;

        }

        private void dgrChiTiet_Refresh()
        {
            
        }

        /// <summary>
        /// Records the value and position of the cell about to be edited. `_currentCellValue` is
        /// typed `object`, so the `==` check in `dgrChiTiet_TinhTienVonTienBan` compares references
        /// and returns early only when the cell still holds the very same object.
        /// </summary>
        private void dgrChiTiet_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            _currentCellValue = (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;

            _intCurrentColumnIndex = e.ColumnIndex;
            _intCurrentRowIndex = e.RowIndex;
        }
        /// <summary>
        /// Recalculates the row's cost or sales amount after a cell edit. It starts from
        /// `THANH_TIEN`, removes VAT when the tax code has `VAT_TTIEP` set, converts by exchange
        /// rate when foreign currency is on, adds `TIENTHUENK`, `TIEN_TTTDB` and `CPHI_KHAC`, and
        /// subtracts `TIEN_CK`.
        /// </summary>
        private void dgrChiTiet_TinhTienVonTienBan(object sender, DataGridViewCellEventArgs e)
        {

            // Row index -1 is the header row, which has no cells to compute.
            if (e.RowIndex == -1)
                return;

            if (_currentCellValue == (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
                return;

            string prop = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow rCur = dgrChiTiet.Rows[e.RowIndex];

            decimal TIEN_GIA = 0;
            decimal TYGIA = 0;
            decimal TIEN_THUE = 0;
            decimal TIEN_TTTDB = 0;
            decimal TIEN_CK = 0;
            decimal CPHI_KHAC = 0;

            object MA_THUE_CUR = null;
            decimal THUE_SUAT = 0;
            Boolean ISCO = false;
            DataRow[] dr_Thue = null;

          

            // Separators are stripped before conversion. Each cell read this way must hold a
            // non-null value, because `ToString` is called on it directly.
            TIEN_GIA = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(rCur.Cells["THANH_TIEN"].Value.ToString()));

         
            MA_THUE_CUR = rCur.Cells["MA_THUE"].Value;
            THUE_SUAT = 0;
            ISCO = false;
            // The tax code is matched by a filter string. When no row matches, `ISCO` stays false
            // and `THUE_SUAT` stays 0, and `dr_Thue[0]` is read only when a row was found.
            dr_Thue = _cboDM_THUE.dataTable.Select("MA_THUE = '" + MA_THUE_CUR.ToString() + "'");
            if (dr_Thue.Length > 0)
            {
                ISCO = IFS.ConvertIFS.ToBoolean(dr_Thue[0]["VAT_TTIEP"].ToString());
            }
            if (ISCO)
            {
                THUE_SUAT = IFS.ConvertIFS.ToDecimal(dr_Thue[0]["THUE_XUAT"].ToString());

                // Removes the included VAT. For example, `THANH_TIEN` 110 at rate 10 gives 110 *
                // 100 / 110 = 100.
                TIEN_GIA = TIEN_GIA * 100 / (100 + THUE_SUAT);
            }



            // The rate is always read but applied only when `chkNgoaiTe` is checked. For example,
            // 100 at 23000 gives 2,300,000.
            TYGIA = IFS.ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
            if (chkNgoaiTe.Checked)
                TIEN_GIA = TIEN_GIA * TYGIA;

            TIEN_THUE = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(rCur.Cells["TIENTHUENK"].Value.ToString()));
          

            TIEN_TTTDB = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(rCur.Cells["TIEN_TTTDB"].Value.ToString()));
            
            TIEN_CK = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(rCur.Cells["TIEN_CK"].Value.ToString()));
           

            CPHI_KHAC = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(rCur.Cells["CPHI_KHAC"].Value.ToString()));

            // For example, 100 + import tax 5 + special tax 2 + other cost 3 − discount 10 = 100.
            TIEN_GIA = TIEN_GIA
                             + TIEN_THUE
                             + TIEN_TTTDB
                             + CPHI_KHAC - TIEN_CK;

            // The result goes to `TIEN_VON` for 'N' and to `TIEN_BAN` otherwise, in both cases
            // passed through `tinhtongCellReadOnly` before it is stored.
            if (NHAP_XUAT == 'N')
            {
                rCur.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(TIEN_GIA);
            }
            else
            {
                rCur.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(TIEN_GIA);
            }
        }
    }
}
