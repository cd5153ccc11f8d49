/*
 * Sets up the detail grid dgrChiTiet for this form and recalculates one row's cost or sale amount
 * after a cell is edited. dgrChiTiet_Format hides columns, sets styles and read-only rules, and
 * calls dgrChiTiet_ThietLapSoThapPhan to configure numeric input. It then attaches lookup combo
 * boxes, some kept in form fields such as _cboDM_THUE, which the recalculation uses to look up tax
 * codes. dgrChiTiet_CellBeginEdit records the cell value before editing starts.
 * dgrChiTiet_TinhTienVonTienBan compares against that value, and when it has changed it rebuilds
 * TIEN_VON or TIEN_BAN from THANH_TIEN, the tax code, the exchange rate and the row's extra
 * charges.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IFS;
using IFS.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using IFS2008_Controls;
namespace VTHH
{
    public partial class frmGhiTangCCDC : frmCNCT_VTHH_Parent
    {
        #region<<HàmSựKiệnLưới/Hàm DataGridview>>
        /// <summary>
        /// Builds the grid layout in a fixed order: column visibility and styles first, then
        /// read-only rules, then numeric editing settings, then combo boxes, and finally sorting is
        /// turned off for every column. It reads the form flags NHAP_XUAT, _ChungPPT, _PPTinh and
        /// SUDUNG_CLK, so their values at the time of the call decide the layout.
        /// </summary>
        private void dgrChiTiet_Format()
        {
            #region<<Các Hàm Format lưới Chi Tiết>>
            // Replaces the MA_LOHANG cell template with a plain text cell that accepts at most 21
            // characters of input.
            dgrChiTiet.Columns["MA_LOHANG"].CellTemplate = new DataGridViewTextBoxCell { MaxInputLength = 21 };
            // Moves the nutAnHien column to the display position equal to the collection index of
            // CPHI_KHAC.
            dgrChiTiet.Columns["nutAnHien"].DisplayIndex = dgrChiTiet.Columns["CPHI_KHAC"].Index;
            // One light-gray, right-aligned style is applied to all nine money columns below.
            // TEN_VTU gets a separate gray style that keeps the default alignment.
            DataGridViewCellStyle style1 = new DataGridViewCellStyle();
            style1.BackColor = Color.LightGray;
            style1.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgrChiTiet.Columns["THANH_TIEN"].DefaultCellStyle = style1;
            dgrChiTiet.Columns["TIEN_VON"].DefaultCellStyle = style1;
            dgrChiTiet.Columns["TIEN_BAN"].DefaultCellStyle = style1;
            dgrChiTiet.Columns["TIEN_HANG"].DefaultCellStyle = style1;
            dgrChiTiet.Columns["GIA_VON"].DefaultCellStyle = style1;
            dgrChiTiet.Columns["TIEN_THUE"].DefaultCellStyle = style1;
            dgrChiTiet.Columns["TIENTHUENK"].DefaultCellStyle = style1;
            dgrChiTiet.Columns["TIEN_TTTDB"].DefaultCellStyle = style1;
            dgrChiTiet.Columns["TIEN_CK"].DefaultCellStyle = style1;

            DataGridViewCellStyle style = new DataGridViewCellStyle();
            style.BackColor = Color.LightGray;
            dgrChiTiet.Columns["TEN_VTU"].DefaultCellStyle = style;
            dgrChiTiet.Columns["FR_KEY"].Visible = false;
            dgrChiTiet.Columns["PR_KEY"].Visible = false;
            // The header text is set even though the column is hidden a few lines below, so it is
            // ready if THANH_TIEN is made visible again.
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
            // MA_CHUONG and MA_LOAIKHOAN follow SUDUNG_CLK; every other column in this block is
            // hidden unconditionally.
            dgrChiTiet.Columns["MA_CHUONG"].Visible = SUDUNG_CLK;
            dgrChiTiet.Columns["MA_LOAIKHOAN"].Visible = SUDUNG_CLK;
            dgrChiTiet.Columns["CPHI_KHAC"].Visible = false;
            // Hides the ten listed account columns through the shared helper; passing false means
            // not visible.
            IFS.UtilIFS.VisibleColumnsDataGridView(dgrChiTiet, false, "TKNO_TBAN", "TKCO_TBAN", "TKNO_VAT", "TKCO_VAT", "TKNO_CK", "TKCO_CK", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI");
            // DGIA_VON and GIA_VON are editable in only one case: NHAP_XUAT is not 'N', _ChungPPT
            // is true, and _PPTinh differs from PPTINHGIA_DICH_DANH. In every other combination
            // both columns are read-only.
            if (NHAP_XUAT == 'N')
            {
                //Nhập Kho
                dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                dgrChiTiet.Columns["GIA_VON"].ReadOnly = true;
            }
            else if (_ChungPPT)//Phương pháp tính chung
            {
                if (_PPTinh == PPTINHGIA_DICH_DANH)// Kho điện tử ko nhập tiền vốn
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
                //đơn giá , tiền vốn ko cho nhập vì hệ thống tự tính
                dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                dgrChiTiet.Columns["GIA_VON"].ReadOnly = true;
            }

            //Cbo trong Lưới
            DataTable dtbTK = this.getDataIFS.GetDM_TK();

            // Numeric settings are applied before any combo box is attached to the grid.
            dgrChiTiet_ThietLapSoThapPhan();
            AnHienCotDinhKhoan(); 
            AddCboToDataGridView(dgrChiTiet, "MA_VTU", this.getDataIFS.GetDM_HHOA());

            // The unit combo starts with an empty table; only its columns MA_DVT and decimal
            // QUYDOI are defined here.
            DataTable dtblcbboQuyDoi = new DataTable();
            dtblcbboQuyDoi.Columns.Add("MA_DVT");
            dtblcbboQuyDoi.Columns.Add("QUYDOI", typeof(decimal));
            // _cboDVT is passed by ref, so the helper can assign that form field.
            AddCboToDataGridView(dgrChiTiet, "MA_DVT", ref this._cboDVT, dtblcbboQuyDoi);

            // The tax table behind _cboDM_THUE is what dgrChiTiet_TinhTienVonTienBan searches by
            // MA_THUE to read VAT_TTIEP and THUE_XUAT.
            AddCboToDataGridView(dgrChiTiet, "MA_THUE", ref _cboDM_THUE, this.getDataIFS.GetDM_THUE(false));
            // DGIA_VON also gets an empty combo table, with decimal columns DON_GIA1 and SL_TON,
            // held in _cboGiaDichDanh.
            DataTable dtb_GiaDichDanh = new DataTable();
            dtb_GiaDichDanh.Columns.Add("DON_GIA1", typeof(decimal));
            dtb_GiaDichDanh.Columns.Add("SL_TON", typeof(decimal));
            AddCboToDataGridView(dgrChiTiet, "DGIA_VON", ref _cboGiaDichDanh, dtb_GiaDichDanh);
            AddCboToDataGridView(dgrChiTiet, "MA_KMCP", this.getDataIFS.GetDM_KMCP());
            AddCboToDataGridView(dgrChiTiet, "MA_DTTH", ref this._cboDTTH, this.getDataIFS.GetDM_DTTH());

            AddCboToDataGridView(dgrChiTiet, "MA_CHUONG", this.getDataIFS.GetDM_CHUONG());
            AddCboToDataGridView(dgrChiTiet, "MA_LOAIKHOAN", this.getDataIFS.GetDM_LOAIKHOAN());
            AddCboToDataGridView(dgrChiTiet, "MA_NVON", this.getDataIFS.GetDM_NVON());
            AddCboToDataGridView(dgrChiTiet, "MA_CPXD", this.getDataIFS.GetDM_CPXD());
            AddCboToDataGridView(dgrChiTiet, "MA_NVU", this.getDataIFS.GetDM_NVU());
            AddCboToDataGridView(dgrChiTiet, "MA_PBAN", this.getDataIFS.GetDM_PBAN());
            foreach (string strColumn in new string[]{"TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT",
                    "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK",
                    "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI"})
            {
                // Each account column gets its own Copy of the account table, so no two columns
                // are bound to the same DataTable object.
                AddCboToDataGridView(dgrChiTiet, strColumn, dtbTK.Copy());
            }

            //Tat Sort
            foreach (DataGridViewColumn item in dgrChiTiet.Columns)
            {
                // Sorting is disabled on every column, including any added by the combo calls
                // above.
                item.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            #endregion
        }

        /// <summary>
        /// Configures the editing control of each numeric column through the m_ctr of its cell
        /// template. Each listed column must have a DataGridViewTextboxNumberCell template;
        /// otherwise the as-cast returns null and reading m_ctr throws.
        /// </summary>
        private void dgrChiTiet_ThietLapSoThapPhan()
        {
            #region<<Thiết lập số thập phân chi tiết >>
            // A single variable is reused, pointing at each column's control in turn.
            IFS2008_Controls.DataGridViewTextBoxNumberEditingControl _TxtNumber = null;
            // Quantity: large-number type, decimal, 2 digits after the point, length limit _9_,
            // negatives not allowed.
            _TxtNumber = (dgrChiTiet.Columns["SO_LUONG"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            _TxtNumber.TypeTextBoxNumBer = TypeTextBox.So_Lon;
            _TxtNumber._IsDecimal = true;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;
            _TxtNumber._MaxLength = OverDecimal._9_;
            _TxtNumber.IsShowMessage = false;
            _TxtNumber.AllowSoAm = false;

            _TxtNumber = (dgrChiTiet.Columns["DON_GIA1"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            // The currency type for DON_GIA1 is chosen from chkNgoaiTe at the moment this method
            // runs. Later changes to the checkbox do not update it unless this method runs again.
            if (chkNgoaiTe.Checked)
                _TxtNumber.TypeTextBoxNumBer = TypeTextBox.NgoaiTe;
            else
                _TxtNumber.TypeTextBoxNumBer = TypeTextBox.Decimal;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;
            _TxtNumber._MaxLength = OverDecimal._9_;
            _TxtNumber.IsShowMessage = false;
            _TxtNumber.AllowSoAm = false;

            // THANH_TIEN uses the foreign-money type with the _17_ length limit; its value is the
            // starting amount for the cost recalculation.
            _TxtNumber = (dgrChiTiet.Columns["THANH_TIEN"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            _TxtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            _TxtNumber.TypeTextBoxNumBer = TypeTextBox.TienNgoaiTe;
            _TxtNumber._MaxLength = OverDecimal._17_;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;
            _TxtNumber.IsShowMessage = false;

            // TIEN_VON, TIEN_BAN and TIEN_HANG share identical settings: comma grouping, decimal,
            // 2 decimals, length limit _17_.
            _TxtNumber = (dgrChiTiet.Columns["TIEN_VON"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            _TxtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            _TxtNumber.TypeTextBoxNumBer = TypeTextBox.Comma;
            _TxtNumber._IsDecimal = true;
            _TxtNumber._MaxLength = OverDecimal._17_;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;
            _TxtNumber.IsShowMessage = false;

            _TxtNumber = (dgrChiTiet.Columns["TIEN_BAN"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            _TxtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            _TxtNumber.TypeTextBoxNumBer = TypeTextBox.Comma;
            _TxtNumber._IsDecimal = true;
            _TxtNumber._MaxLength = OverDecimal._17_;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;
            _TxtNumber.IsShowMessage = false;

            _TxtNumber = (dgrChiTiet.Columns["TIEN_HANG"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            _TxtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            _TxtNumber.TypeTextBoxNumBer = TypeTextBox.Comma;
            _TxtNumber._IsDecimal = true;
            _TxtNumber._MaxLength = OverDecimal._17_;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;
            _TxtNumber.IsShowMessage = false;

            // The unit cost uses the Decimal type with limit _9_, while the total cost GIA_VON
            // below uses Comma with limit _17_.
            _TxtNumber = (dgrChiTiet.Columns["DGIA_VON"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            _TxtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            _TxtNumber.TypeTextBoxNumBer = TypeTextBox.Decimal;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;
            _TxtNumber._MaxLength = OverDecimal._9_;
            _TxtNumber.IsShowMessage = false;
            _TxtNumber._IsDecimal = true;

            _TxtNumber = (dgrChiTiet.Columns["GIA_VON"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            _TxtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            _TxtNumber.TypeTextBoxNumBer = TypeTextBox.Comma;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;
            _TxtNumber._MaxLength = OverDecimal._17_;
            _TxtNumber.IsShowMessage = false;
            _TxtNumber._IsDecimal = true;

            // Other charges use the comma format but the shorter _9_ length limit.
            _TxtNumber = (dgrChiTiet.Columns["CPHI_KHAC"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            _TxtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            _TxtNumber.TypeTextBoxNumBer = TypeTextBox.Comma;
            _TxtNumber._IsDecimal = true;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;
            _TxtNumber._MaxLength = OverDecimal._9_;
            _TxtNumber.IsShowMessage = false;


            // TIEN_THUE sets no _MaxLength, so it keeps whatever limit its template already has.
            _TxtNumber = (dgrChiTiet.Columns["TIEN_THUE"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            _TxtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            _TxtNumber.TypeTextBoxNumBer = TypeTextBox.Comma;
            _TxtNumber._IsDecimal = true;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;
            _TxtNumber.IsShowMessage = false;


            // TYLE_CK, THUEXUATNK and THUETTDB are rate columns: decimal with limit _2_ and no
            // TypeTextBoxNumBer assigned.
            _TxtNumber = (dgrChiTiet.Columns["TYLE_CK"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            _TxtNumber._IsDecimal = true;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;
            _TxtNumber._MaxLength = OverDecimal._2_;
            _TxtNumber.IsShowMessage = false;

            // TIEN_CK sets neither _MaxLength nor IsShowMessage, leaving both at the template's
            // existing values.
            _TxtNumber = (dgrChiTiet.Columns["TIEN_CK"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            _TxtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            _TxtNumber.TypeTextBoxNumBer = TypeTextBox.Comma;
            _TxtNumber._IsDecimal = true;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;


            _TxtNumber = (dgrChiTiet.Columns["THUEXUATNK"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            _TxtNumber._IsDecimal = true;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;
            _TxtNumber._MaxLength = OverDecimal._2_;
            _TxtNumber.IsShowMessage = false;


            // TIENTHUENK and TIEN_TTTDB are added into the recalculated amount, so they use the
            // same comma format as the other money columns.
            _TxtNumber = (dgrChiTiet.Columns["TIENTHUENK"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            _TxtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            _TxtNumber.TypeTextBoxNumBer = TypeTextBox.Comma;
            _TxtNumber._IsDecimal = true;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;
            _TxtNumber.IsShowMessage = false;



            _TxtNumber = (dgrChiTiet.Columns["THUETTDB"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            _TxtNumber._IsDecimal = true;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;
            _TxtNumber._MaxLength = OverDecimal._2_;
            _TxtNumber.IsShowMessage = false;


            _TxtNumber = (dgrChiTiet.Columns["TIEN_TTTDB"].CellTemplate as IFS2008_Controls.DataGridViewTextboxNumberCell).m_ctr;
            _TxtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            _TxtNumber.TypeTextBoxNumBer = TypeTextBox.Comma;
            _TxtNumber._IsDecimal = true;
            _TxtNumber._NumOfAfterDigitDecimal = ApterDecimal._2_;
            _TxtNumber.IsShowMessage = false;

            #endregion
        }

        private void dgrChiTiet_Refresh()
        {
        }
        /// <summary>
        /// Captures the cell value and its position when editing starts. The value is compared
        /// later in dgrChiTiet_TinhTienVonTienBan to skip rows whose value did not change. The
        /// sender must be an IFS2008_DataGridView.
        /// </summary>
        private void dgrChiTiet_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            _currentCellValue = (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            _intCurrentColumnIndex = e.ColumnIndex;
            _intCurrentRowIndex = e.RowIndex;
        }

        #region<<TinhYTOan>

        /// <summary>
        /// Recalculates the row's amount after a cell edit and writes it to TIEN_VON for NHAP_XUAT
        /// 'N', and to TIEN_BAN otherwise. It reads THANH_TIEN, MA_THUE, TIENTHUENK, TIEN_TTTDB,
        /// TIEN_CK and CPHI_KHAC from the row, and the rate from txtTyGiaTT.
        /// </summary>
        private void dgrChiTiet_TinhTienVonTienBan(object sender, DataGridViewCellEventArgs e)
        {
            #region NGAY_HD
            // Row index -1 is the header row, so there is nothing to recalculate.
            if (e.RowIndex == -1)
            {
                return;
            }
            // If the cell still holds the same object captured in dgrChiTiet_CellBeginEdit, the
            // recalculation is skipped.
            if (_currentCellValue == (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
            {
                return;
            }
            #endregion
            string strColumn = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow dtrRow = dgrChiTiet.Rows[e.RowIndex];
            decimal _nTonghang = 0;
            decimal _nTienVon = 0;
            decimal _nTyGia = 0;
            decimal _nTienTtDB = 0;
            decimal _nThueXuatNK = 0;
            decimal _nTienThueNK = 0;
            decimal _nTienCK = 0;
            decimal _nChiPhiKhac = 0;
            object ma_thue = null;
            decimal _TyLeThue = 0;
            bool _ThueTiep = false;
            // Ham tinh thành tiền
            _nTonghang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dtrRow.Cells["THANH_TIEN"].Value.ToString()));
            ma_thue = dtrRow.Cells["MA_THUE"].Value;
            _TyLeThue = 0;
            _ThueTiep = false;
            // The tax code is inserted inside single quotes in the DataTable filter expression; no
            // match leaves _ThueTiep false.
            DataRow[] arrRowThue = _cboDM_THUE.dataTable.Select("MA_THUE = '" + ma_thue.ToString() + "'");
            if (arrRowThue.Length > 0)
            {
                _ThueTiep = ConvertIFS.ToBoolean(arrRowThue[0]["VAT_TTIEP"].ToString());

            }
            // When the tax code has VAT_TTIEP set, the tax is removed from the amount. Example:
            // THANH_TIEN 110 with THUE_XUAT 10 gives 110 * 100 / 110 = 100.
            if (_ThueTiep == true)// nếu Ma_thue có thuế tiếp thì quy ngược về thuế giá Gốc nếu không có thì không cần
            {
                _TyLeThue = ConvertIFS.ToDecimal(arrRowThue[0]["THUE_XUAT"].ToString());
                // arrRowThue is indexed safely here only because _ThueTiep can be true only when
                // the lookup returned at least one row.
                _nTienVon = (_nTonghang * 100) / (100 + _TyLeThue);
            }
            else
            {
                _nTienVon = _nTonghang;

            }
            // The rate is read every time but applied only when chkNgoaiTe is checked. Example:
            // 100 at rate 23000 becomes 2,300,000.
            _nTyGia = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
            if (chkNgoaiTe.Checked)
            {
                _nTienVon = _nTienVon * _nTyGia;
            }
            // Tinh theo tien VON` hay TIen Ban
            _nTienThueNK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dtrRow.Cells["TIENTHUENK"].Value.ToString()));
            _nTienTtDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dtrRow.Cells["TIEN_TTTDB"].Value.ToString()));
            _nTienCK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dtrRow.Cells["TIEN_CK"].Value.ToString()));
            _nChiPhiKhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dtrRow.Cells["CPHI_KHAC"].Value.ToString()));

            // Import tax, special consumption tax and other charges are added and the discount is
            // subtracted. Example: 2,300,000 + 50,000 + 0 + 20,000 - 10,000 = 2,360,000.
            _nTienVon = _nTienVon + _nTienThueNK + _nTienTtDB + _nChiPhiKhac - _nTienCK;
            if (NHAP_XUAT == 'N')
            {
                // The result passes through tinhtongCellReadOnly before it is stored; the same
                // call is used for TIEN_BAN in the other branch.
                dtrRow.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(_nTienVon);
            }
            else
            {
                dtrRow.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(_nTienVon);
            }
        }

    }
}
#endregion
#endregion
