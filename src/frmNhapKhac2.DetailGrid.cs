/*
 * Runs the detail grid dgrChiTiet of the goods form: it loads and binds the lines for a document
 * key, sets up each column's visibility, colours, combo boxes and numeric editors, and recomputes
 * a line's cost or sale amount after a cell edit. dgrChiTiet_Format builds the column setup and
 * dgrChiTiet_Bind fills the rows. dgrChiTiet_CellBeginEdit and dgrChiTiet_TinhTienVonTienBan share
 * form fields: the first stores the cell's value and position, and the second uses that value to
 * skip unchanged edits. The amount uses the tax table held by _cboDM_THUE, the exchange rate in
 * txtTyGiaTT and the chkNgoaiTe and NHAP_XUAT settings.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IFS.Data;

using IFS;
using IFS2008_Controls;
using Npgsql;
using Excel = Microsoft.Office.Interop.Excel;

namespace VTHH
{
    public partial class frmNhapKhac2 : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Loads the lines for prKey through GetHDON_NX and binds them to the grid, passing the
        /// numeric column names below alongside the data. It then reapplies the numeric editor
        /// settings, fills the button column and refreshes the import-related state.
        /// </summary>
        private void dgrChiTiet_Bind(object prKey)
        {
            DataTable data = this.GetHDON_NX(prKey);
            // These names must match columns in the table returned by GetHDON_NX and in the grid,
            // since the grid receives them together with the data.
            ArrayList arrColumnTinhTong = new ArrayList();

            arrColumnTinhTong.Add("SO_LUONG");
            arrColumnTinhTong.Add("DON_GIA1");
            arrColumnTinhTong.Add("THANH_TIEN");
            arrColumnTinhTong.Add("TIEN_VON");
            arrColumnTinhTong.Add("TIEN_BAN");
            arrColumnTinhTong.Add("TIEN_HANG");
            arrColumnTinhTong.Add("DGIA_VON");
            arrColumnTinhTong.Add("GIA_VON");
            arrColumnTinhTong.Add("TIEN_THUE");
            arrColumnTinhTong.Add("CPHI_KHAC");
            arrColumnTinhTong.Add("TYLE_CK");
            arrColumnTinhTong.Add("TIEN_CK");
            arrColumnTinhTong.Add("THUEXUATNK");
            arrColumnTinhTong.Add("TIENTHUENK");
            arrColumnTinhTong.Add("THUETTDB");
            arrColumnTinhTong.Add("TIEN_TTTDB");
            dgrChiTiet.dataBinding(data, arrColumnTinhTong);

            // Rerun after binding so the DON_GIA1 editor matches the current chkNgoaiTe state for
            // the freshly loaded rows.
            dgrChiTiet_ThietLapSoThapPhan();


            // Every bound row gets "..." as the caption of its nutAnHien button cell; rows added
            // later are not touched by this loop.
            foreach (DataGridViewRow item in dgrChiTiet.Rows)
            {
                item.Cells["nutAnHien"].Value = "...";
            }
            // The checkbox handler is called directly with null sender and arguments, so it must
            // not depend on either.
            chkXuatNhapKhau_CheckedChanged(null, null);
        }

        /// <summary>
        /// Sets up the grid columns once: text limits, shading of calculated and read-only columns,
        /// hidden columns, visibility that depends on form settings, numeric editors, and combo
        /// boxes bound to lookup tables. The columns it names must already exist in the grid.
        /// </summary>
        private void dgrChiTiet_Format()
        {
            DataGridViewColumn col;
            col = dgrChiTiet.Columns["MA_LOHANG"];
            DataGridViewTextBoxCell cellLoHang = new DataGridViewTextBoxCell();
            // Lot codes typed into MA_LOHANG are capped at 21 characters by the template every new
            // cell in that column copies.
            cellLoHang.MaxInputLength = 21;
            col.CellTemplate = cellLoHang;

            //Button nútAn/Hiện
            dgrChiTiet.Columns["nutAnHien"].DisplayIndex = dgrChiTiet.Columns["CPHI_KHAC"].Index;

            // One style object is given to all six calculated columns below, shading them grey and
            // right-aligning their numbers.
            DataGridViewCellStyle styleTinhTong = new DataGridViewCellStyle
            {
                BackColor = Color.LightGray,
                Alignment = DataGridViewContentAlignment.MiddleRight,
            };

            dgrChiTiet.Columns["THANH_TIEN"].DefaultCellStyle = styleTinhTong;

            dgrChiTiet.Columns["TIEN_VON"].DefaultCellStyle = styleTinhTong;

            dgrChiTiet.Columns["TIEN_BAN"].DefaultCellStyle = styleTinhTong;

            dgrChiTiet.Columns["TIEN_HANG"].DefaultCellStyle = styleTinhTong;

            dgrChiTiet.Columns["GIA_VON"].DefaultCellStyle = styleTinhTong;

            dgrChiTiet.Columns["TIEN_THUE"].DefaultCellStyle = styleTinhTong;

            //Màu sắc phân biệt các côt không cho phép nhập
            dgrChiTiet.Columns["TEN_VTU"].DefaultCellStyle = new DataGridViewCellStyle
            {
                BackColor = Color.LightGray,
            };
            // The key columns stay in the grid so rows keep their FR_KEY and PR_KEY, but the user
            // never sees them.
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


            // These columns follow the form's SUDUNG_CLK and SUDUNG_PBAN flags, so they appear
            // only when those options are on.
            dgrChiTiet.Columns["MA_CHUONG"].Visible = SUDUNG_CLK;
            dgrChiTiet.Columns["MA_PBAN"].Visible = SUDUNG_PBAN;
            dgrChiTiet.Columns["MA_LOAIKHOAN"].Visible = SUDUNG_CLK;

            // The helper is called with false and the two sale-account columns TKNO_TBAN and
            // TKCO_TBAN.
            UtilIFS.VisibleColumnsDataGridView(dgrChiTiet, false, "TKNO_TBAN", "TKCO_TBAN");

            // DGIA_VON and GIA_VON are hidden when NHAP_XUAT is 'N'. Otherwise they are shown,
            // unless _ChungPPT is true and _PPTinh is something other than PPTINHGIA_DICH_DANH.
            // Example: a document that is not 'N', with _ChungPPT true and _PPTinh equal to
            // PPTINHGIA_DICH_DANH, shows both columns.
            if (NHAP_XUAT == 'N')
            {
                dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                dgrChiTiet.Columns["GIA_VON"].Visible = false;
            }
            else
            {
                if (_ChungPPT == true)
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

            // The account list is fetched once here and copied for each account column further
            // down.
            DataTable table_TK = getDataIFS.GetDM_TK();

            // Applies the numeric editor settings while the form is first set up, and
            // dgrChiTiet_Bind applies them again after each load.
            dgrChiTiet_ThietLapSoThapPhan();

            AnHienCotDinhKhoan();

            #region Phần tự viết
            //Hiển thị hàng hóa với đơn vị tính
            AddCboToDataGridView(dgrChiTiet, "MA_VTU", getDataIFS.GetDM_HHOA());

            // The unit table has only its schema here (MA_DVT and a decimal QUYDOI) and starts
            // empty; the combo is kept in _cboDVT.
            DataTable table_DVT = new DataTable();
            table_DVT.Columns.Add("MA_DVT");
            table_DVT.Columns.Add("QUYDOI", typeof(decimal));

            AddCboToDataGridView(dgrChiTiet, "MA_DVT", ref this._cboDVT, table_DVT);

            // The tax combo is stored in _cboDM_THUE. dgrChiTiet_TinhTienVonTienBan searches its
            // table by MA_THUE and reads VAT_TTIEP and THUE_XUAT from it.
            AddCboToDataGridView(dgrChiTiet, "MA_THUE", ref this._cboDM_THUE, getDataIFS.GetDM_THUE(true));

            // Like the unit table, this one starts empty with DON_GIA1 and SL_TON decimal columns;
            // its combo is kept in _cboGiaDichDanh and sits on DGIA_VON.
            DataTable table_GiaDichDanh = new DataTable();
            table_GiaDichDanh.Columns.Add("DON_GIA1", typeof(decimal));
            table_GiaDichDanh.Columns.Add("SL_TON", typeof(decimal));

            AddCboToDataGridView(dgrChiTiet, "DGIA_VON", ref this._cboGiaDichDanh, table_GiaDichDanh);
            AddCboToDataGridView(dgrChiTiet, "MA_KMCP", getDataIFS.GetDM_KMCP());

            AddCboToDataGridView(dgrChiTiet, "MA_DTTH", ref this._cboDTTH, getDataIFS.GetDM_DTTH());
            AddCboToDataGridView(dgrChiTiet, "MA_CHUONG", getDataIFS.GetDM_CHUONG());
            AddCboToDataGridView(dgrChiTiet, "MA_PBAN", getDataIFS.GetDM_PBAN());
            AddCboToDataGridView(dgrChiTiet, "MA_LOAIKHOAN", getDataIFS.GetDM_LOAIKHOAN());
            AddCboToDataGridView(dgrChiTiet, "MA_NVON", getDataIFS.GetDM_NVON());
            AddCboToDataGridView(dgrChiTiet, "MA_CPXD", getDataIFS.GetDM_CPXD());
            AddCboToDataGridView(dgrChiTiet, "MA_NVU", getDataIFS.GetDM_NVU());
            AddCboToDataGridView(dgrChiTiet, "MA_LHHDV", getDataIFS.GetDM_LHHDV());
            #endregion

            // Eighteen account columns, nine debit/credit pairs, all use the account list fetched
            // into table_TK.
            string[] arrCotDMTK = { 
                  "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK"
                , "TKNO_VAT","TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB"
                , "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI"
            };

            foreach (var tenCot in arrCotDMTK)
            {
                // Each column gets its own DataTable.Copy, so the combos do not share one table
                // and its rows.
                AddCboToDataGridView(dgrChiTiet, tenCot, table_TK.Copy());
            }


            // All columns are made not sortable, so clicking a header never reorders the lines.
            foreach (DataGridViewColumn item in dgrChiTiet.Columns)
            {
                item.SortMode = DataGridViewColumnSortMode.NotSortable;
            }


        }

        /// <summary>
        /// Configures the editing control (m_ctr) held by the cell template of each numeric column:
        /// its number type, whether decimals are allowed, digits after the point, maximum length,
        /// message display and negative entry. Each cast needs the column's CellTemplate to be a
        /// DataGridViewTextboxNumberCell, otherwise it throws InvalidCastException.
        /// </summary>
        private void dgrChiTiet_ThietLapSoThapPhan()
        {
            DataGridViewTextBoxNumberEditingControl ctrSetDataGrid = null;
            // Quantity accepts decimals with two digits after the point, uses
            // OverDecimal._9_So_Lon_Nhat as its length limit, and refuses negative values.
            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["SO_LUONG"].CellTemplate)).m_ctr;
            ctrSetDataGrid.TypeTextBoxNumBer = TypeTextBox._SoLuong1;
            ctrSetDataGrid._IsDecimal = true;
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;
            ctrSetDataGrid._MaxLength = OverDecimal._9_So_Lon_Nhat;
            ctrSetDataGrid.IsShowMessage = false;
            ctrSetDataGrid.AllowSoAm = false;

            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["DON_GIA1"].CellTemplate)).m_ctr;
            // The DON_GIA1 type is taken from chkNgoaiTe at the moment this runs. Changing the
            // checkbox later has no effect on the editor until this method runs again.
            if (chkNgoaiTe.Checked == true)
            {
                ctrSetDataGrid.TypeTextBoxNumBer = TypeTextBox._NgoaiTe_CT;
            }
            else
            {
                ctrSetDataGrid.TypeTextBoxNumBer = TypeTextBox._SoLuong2;
            }
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;
            ctrSetDataGrid._MaxLength = OverDecimal._13_So_Lon_Nhat;
            ctrSetDataGrid.IsShowMessage = false;
            ctrSetDataGrid.AllowSoAm = false;

            // The summed money columns from here on use OverDecimal._17_So_Lon_Nhat, a larger
            // limit than the _9 and _13 used for quantity and unit price.
            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["THANH_TIEN"].CellTemplate)).m_ctr;
            ctrSetDataGrid.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctrSetDataGrid.TypeTextBoxNumBer = TypeTextBox._TinhTong;
            ctrSetDataGrid._MaxLength = OverDecimal._17_So_Lon_Nhat;
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;
            ctrSetDataGrid.IsShowMessage = false;

            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_VON"].CellTemplate)).m_ctr;
            ctrSetDataGrid.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctrSetDataGrid.TypeTextBoxNumBer = TypeTextBox._ThanhTien;
            ctrSetDataGrid._IsDecimal = true;
            ctrSetDataGrid._MaxLength = OverDecimal._17_So_Lon_Nhat;
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;
            ctrSetDataGrid.IsShowMessage = false;

            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_BAN"].CellTemplate)).m_ctr;
            ctrSetDataGrid.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctrSetDataGrid.TypeTextBoxNumBer = TypeTextBox._ThanhTien;
            ctrSetDataGrid._IsDecimal = true;
            ctrSetDataGrid._MaxLength = OverDecimal._17_So_Lon_Nhat;
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;
            ctrSetDataGrid.IsShowMessage = false;

            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_HANG"].CellTemplate)).m_ctr;
            ctrSetDataGrid.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctrSetDataGrid.TypeTextBoxNumBer = TypeTextBox._ThanhTien;
            ctrSetDataGrid._IsDecimal = true;
            ctrSetDataGrid._MaxLength = OverDecimal._17_So_Lon_Nhat;
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;
            ctrSetDataGrid.IsShowMessage = false;

            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["DGIA_VON"].CellTemplate)).m_ctr;
            ctrSetDataGrid.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctrSetDataGrid.TypeTextBoxNumBer = TypeTextBox._SoLuong2;
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;
            ctrSetDataGrid._MaxLength = OverDecimal._9_So_Lon_Nhat;
            ctrSetDataGrid.IsShowMessage = false;
            ctrSetDataGrid._IsDecimal = true;

            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["GIA_VON"].CellTemplate)).m_ctr;
            ctrSetDataGrid.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctrSetDataGrid.TypeTextBoxNumBer = TypeTextBox._ThanhTien;
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;
            ctrSetDataGrid._MaxLength = OverDecimal._17_So_Lon_Nhat;
            ctrSetDataGrid.IsShowMessage = false;
            ctrSetDataGrid._IsDecimal = true;

            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["CPHI_KHAC"].CellTemplate)).m_ctr;
            ctrSetDataGrid.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctrSetDataGrid.TypeTextBoxNumBer = TypeTextBox._ThanhTien;
            ctrSetDataGrid._IsDecimal = true;
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;
            ctrSetDataGrid._MaxLength = OverDecimal._9_So_Lon_Nhat;
            ctrSetDataGrid.IsShowMessage = false;

            // TIEN_THUE sets no _MaxLength, so it keeps whatever limit its control already had.
            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_THUE"].CellTemplate)).m_ctr;
            ctrSetDataGrid.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctrSetDataGrid.TypeTextBoxNumBer = TypeTextBox._ThanhTien;
            ctrSetDataGrid._IsDecimal = true;
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;
            ctrSetDataGrid.IsShowMessage = false;

            // TYLE_CK, THUEXUATNK and THUETTDB are configured alike: decimals with two places,
            // limit OverDecimal._2_So_Lon_Nhat and no TypeTextBoxNumBer.
            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TYLE_CK"].CellTemplate)).m_ctr;
            ctrSetDataGrid._IsDecimal = true;
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;
            ctrSetDataGrid._MaxLength = OverDecimal._2_So_Lon_Nhat;
            ctrSetDataGrid.IsShowMessage = false;

            // TIEN_CK sets neither _MaxLength nor IsShowMessage, so those keep their current
            // values.
            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_CK"].CellTemplate)).m_ctr;
            ctrSetDataGrid.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctrSetDataGrid.TypeTextBoxNumBer = TypeTextBox._ThanhTien;
            ctrSetDataGrid._IsDecimal = true;
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;

            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["THUEXUATNK"].CellTemplate)).m_ctr;
            ctrSetDataGrid._IsDecimal = true;
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;
            ctrSetDataGrid._MaxLength = OverDecimal._2_So_Lon_Nhat;
            ctrSetDataGrid.IsShowMessage = false;

            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIENTHUENK"].CellTemplate)).m_ctr;
            ctrSetDataGrid.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctrSetDataGrid.TypeTextBoxNumBer = TypeTextBox._ThanhTien;
            ctrSetDataGrid._IsDecimal = true;
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;
            ctrSetDataGrid.IsShowMessage = false;

            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["THUETTDB"].CellTemplate)).m_ctr;
            ctrSetDataGrid._IsDecimal = true;
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;
            ctrSetDataGrid._MaxLength = OverDecimal._2_So_Lon_Nhat;
            ctrSetDataGrid.IsShowMessage = false;

            ctrSetDataGrid = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_TTTDB"].CellTemplate)).m_ctr;
            ctrSetDataGrid.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctrSetDataGrid.TypeTextBoxNumBer = TypeTextBox._ThanhTien;
            ctrSetDataGrid._IsDecimal = true;
            ctrSetDataGrid._NumOfAfterDigitDecimal = ApterDecimal._2_So_Sau_Dau_Phay;
            ctrSetDataGrid.IsShowMessage = false;
        }

        private void dgrChiTiet_Refresh()
        {

        }

        /// <summary>
        /// Runs before an edit starts and records the cell's value and its row and column, so the
        /// end-of-edit handler can compare against the old value.
        /// </summary>
        private void dgrChiTiet_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            _currentCellValue = (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            this._intCurrentColumnIndex = e.ColumnIndex;
            this._intCurrentRowIndex = e.RowIndex;

        }

        /// <summary>
        /// Recomputes the line total after a cell edit. It starts from THANH_TIEN, removes included
        /// VAT when the tax code says so, and converts by the exchange rate for foreign currency.
        /// It then adds import tax, special consumption tax and other costs, subtracts the
        /// discount, and writes the result to TIEN_VON or TIEN_BAN.
        /// </summary>
        private void dgrChiTiet_TinhTienVonTienBan(object sender, DataGridViewCellEventArgs e)
        {

            // Row index -1 is the header row, which has no values to work with.
            if (e.RowIndex == -1) return;

            // The two values are compared as objects with ==, which tests reference identity. The
            // method returns early only when the cell still holds the same object recorded in
            // dgrChiTiet_CellBeginEdit.
            if (_currentCellValue == (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value) return;

            String columnName = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow row = dgrChiTiet.Rows[e.RowIndex];
            decimal wTien = 0,
                    wTyGia = 0,
                    wTienThue = 0,
                    wTienTTDB = 0,
                    wTienCK = 0,
                    wCPK = 0;

            object wMaThue = null;
            decimal wThueSuat = 0;
            bool wTinhTrucTiep = false;
            // Thousands separators are stripped from the cell text before conversion, so a
            // formatted value like "1,100" is read as 1100.
            wTien = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THANH_TIEN"].Value.ToString()));

            wMaThue = row.Cells["MA_THUE"].Value;

            wThueSuat = 0;
            wTinhTrucTiep = false;
            // Single quotes in the code are doubled so a code containing an apostrophe still forms
            // a valid DataTable.Select filter string.
            DataRow[] wRows = _cboDM_THUE.dataTable.Select("MA_THUE = '" + wMaThue.ToString().Replace("'", "''") + "'");
            if (wRows.Length > 0)
            {
                wTinhTrucTiep = ConvertIFS.ToBoolean(wRows[0]["VAT_TTIEP"].ToString());
            }

            // wTinhTrucTiep can only be true when a matching tax row was found, so wRows[0] exists
            // here. Example: THANH_TIEN 110 with THUE_XUAT 10 gives 110 * 100 / 110 = 100 before
            // tax.
            if (wTinhTrucTiep == true)
            {
                wThueSuat = ConvertIFS.ToDecimal(wRows[0]["THUE_XUAT"].ToString());
                wTien = wTien * 100 / (100 + wThueSuat);
            }

            // The rate is always read but only applied when the foreign-currency box is checked.
            // Example: 100 at rate 25 becomes 2500.
            wTyGia = ConvertIFS.ToDecimal(this.txtTyGiaTT.TextBoxNumber.Value);

            if (chkNgoaiTe.Checked == true)
            {
                wTien = wTien * wTyGia;
            }


            wTienThue = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIENTHUENK"].Value.ToString()));
            wTienTTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_TTTDB"].Value.ToString()));

            wTienCK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_CK"].Value.ToString()));

            wCPK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["CPHI_KHAC"].Value.ToString()));

            // Example: a base of 100 with import tax 5, special tax 0, other costs 2 and discount
            // 3 gives 100 + 5 + 0 + 2 - 3 = 104.
            wTien = wTien + wTienThue + wTienTTDB + wCPK - wTienCK;

            // The same amount goes to TIEN_VON when NHAP_XUAT is 'N' and to TIEN_BAN for any other
            // value; the other column is left unchanged.
            if (NHAP_XUAT == 'N')
            {
                row.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(wTien);
            }
            else
            {
                row.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(wTien);
            }
        }
    }
}
