/*
 * Sets up and recalculates the detail grid dgrChiTiet of a purchase or sale voucher form.
 * dgrChiTiet_Format prepares the columns: cell templates, colours, which columns are visible
 * (driven by NHAP_XUAT, AP_DUNG_THUE_VAT, SUDUNG_CLK, SUDUNG_PBAN, _ChungPPT and _PPTinh) and the
 * lookup combos kept in fields such as _cboDM_THUE. dgrChiTiet_Bind loads the rows for one key,
 * and both it and Format call dgrChiTiet_ThietLapSoThapPhan to configure numeric editing on the
 * cell templates. dgrChiTiet_CellBeginEdit stores the value a cell held before editing in
 * _currentCellValue. dgrChiTiet_TinhTienVonTienBan compares against that stored value and, when it
 * differs, rebuilds TIEN_VON or TIEN_BAN for the row, so begin-edit must run before it for the
 * comparison to mean anything.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using IFS;
using IFS2008_Controls;
using IFS2008_DataAccess;
using VTHH;

namespace VTHH
{
    /// <summary>
    /// Giao diện dùng chung cho nhâp mua và xuất bán
    /// </summary>
    public partial class frmNhapMua : frmCNCT_VTHH_Parent
    {
        #region Nap du lieu
        /// <summary>
        /// Bind dữ liệu cho các DataGridView
        /// </summary>
        private void dgrChiTiet_Bind(object prKey)
        {
            // Loads the detail rows for the given voucher key; the column-name list built below is
            // handed to dataBinding together with this table.
            DataTable dt = GetHDON_NX(prKey);
            ArrayList TienCot = new ArrayList();
            TienCot.Add("SO_LUONG");
            TienCot.Add("DON_GIA1");
            TienCot.Add("THANH_TIEN");
            TienCot.Add("TIEN_VON");
            TienCot.Add("TIEN_BAN");
            TienCot.Add("TIEN_HANG");
            TienCot.Add("DGIA_VON");
            TienCot.Add("GIA_VON");
            TienCot.Add("TIEN_THUE");
            TienCot.Add("CPHI_KHAC");
            TienCot.Add("TYLE_CK");
            TienCot.Add("TIEN_CK");
            TienCot.Add("THUEXUATNK");
            TienCot.Add("TIENTHUENK");
            TienCot.Add("THUETTDB");
            TienCot.Add("TIEN_TTTDB");
            dgrChiTiet.dataBinding(dt, TienCot);
            // Re-applies the numeric editing settings after binding, so they match the current
            // state of chkNgoaiTe.
            dgrChiTiet_ThietLapSoThapPhan();
            foreach (DataGridViewRow row in dgrChiTiet.Rows)
            {
                // Each bound row gets the text "..." in its nutAnHien cell.
                row.Cells["nutAnHien"].Value = "...";
            }
            // Calls the checkbox handler directly with null sender and args to re-apply whatever
            // depends on chkXuatNhapKhau to the freshly bound rows, so that handler must not use
            // its parameters.
            chkXuatNhapKhau_CheckedChanged(null, null);
        }
        /// <summary>
        /// Định dạng các đặc điểm của các DataGridView
        /// </summary>
        private void dgrChiTiet_Format()
        {
            #region Nhap lieu
            // Replaces the MA_LOHANG cell template with a plain text cell that accepts at most 21
            // characters of input.
            DataGridViewColumn columnMaLoHang = dgrChiTiet.Columns["MA_LOHANG"];
            DataGridViewTextBoxCell tbMaLoHang = new DataGridViewTextBoxCell();
            tbMaLoHang.MaxInputLength = 21;
            columnMaLoHang.CellTemplate = tbMaLoHang;
            //Thiết kế lại hiển thị thông tin trong datagridview
            dgrChiTiet.Columns["nutAnHien"].DisplayIndex = dgrChiTiet.Columns["TIEN_VON"].Index;
            #endregion
            #region Các bảng hiển thị thêm
            // One style instance is shared by all six amount columns below, so changing it later
            // changes every one of them at once.
            DataGridViewCellStyle lightGray = new DataGridViewCellStyle();
            lightGray.BackColor = Color.LightGray;
            lightGray.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgrChiTiet.Columns["THANH_TIEN"].DefaultCellStyle = lightGray;
            dgrChiTiet.Columns["TIEN_VON"].DefaultCellStyle = lightGray;
            dgrChiTiet.Columns["TIEN_BAN"].DefaultCellStyle = lightGray;
            dgrChiTiet.Columns["TIEN_HANG"].DefaultCellStyle = lightGray;
            dgrChiTiet.Columns["GIA_VON"].DefaultCellStyle = lightGray;
            dgrChiTiet.Columns["TIEN_THUE"].DefaultCellStyle = lightGray;
            // TEN_VTU gets its own style with only the grey background and keeps the default
            // alignment.
            DataGridViewCellStyle cellStyle1 = new DataGridViewCellStyle();
            cellStyle1.BackColor = Color.LightGray;
            dgrChiTiet.Columns["TEN_VTU"].DefaultCellStyle = cellStyle1;
            #endregion
            dgrChiTiet.Columns["FR_KEY"].Visible = false;
            dgrChiTiet.Columns["PR_KEY"].Visible = false;
            dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ";
            dgrChiTiet.Columns["MA_DVT1"].Visible = false;
            dgrChiTiet.Columns["MA_DVT2"].Visible = false;
            dgrChiTiet.Columns["SO_LUONG1"].Visible = false;
            dgrChiTiet.Columns["SO_LUONG2"].Visible = false;
            // TIEN_VON is shown only when AP_DUNG_THUE_VAT is false.
            dgrChiTiet.Columns["TIEN_VON"].Visible = !AP_DUNG_THUE_VAT;
            dgrChiTiet.Columns["TIEN_BAN"].Visible = false;
            dgrChiTiet.Columns["THANH_TIEN"].Visible = false;
            dgrChiTiet.Columns["TIEN_LPHI"].Visible = false;
            dgrChiTiet.Columns["TIEN_GGIA"].Visible = false;
            dgrChiTiet.Columns["TKNO_GGIA"].Visible = false;
            dgrChiTiet.Columns["TKCO_GGIA"].Visible = false;
            dgrChiTiet.Columns["THUE_XUAT"].Visible = false;
            dgrChiTiet.Columns["DSOCHUAVAT"].Visible = false;
            // The chapter and item-type columns appear only when SUDUNG_CLK is set, and MA_PBAN
            // only when SUDUNG_PBAN is set.
            dgrChiTiet.Columns["MA_CHUONG"].Visible = SUDUNG_CLK;
            dgrChiTiet.Columns["MA_LOAIKHOAN"].Visible = SUDUNG_CLK;
            dgrChiTiet.Columns["MA_PBAN"].Visible = SUDUNG_PBAN;
            IFS.UtilIFS.VisibleColumnsDataGridView(dgrChiTiet, false, "TKNO_TBAN", "TKCO_TBAN");
            // Cost columns DGIA_VON and GIA_VON are hidden when NHAP_XUAT is 'N'. Otherwise they
            // are shown, except when _ChungPPT is true and _PPTinh is anything other than the
            // moving-average method; for example _ChungPPT true with moving average shows them,
            // and _ChungPPT true with another method hides them.
            if (NHAP_XUAT == 'N')
            {
                dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                dgrChiTiet.Columns["GIA_VON"].Visible = false;
            }
            else
            {
                if (_ChungPPT)
                {
                    if (_PPTinh == (int)EPPTINH_GIA.Binh_quan_di_dong)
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

            #region Set CboSource
            // The account list is fetched once here and copied for each account column at the end
            // of this method.
            DataTable TaiKhoan = getDataIFS.GetDM_TK();
            // Numeric settings are applied before the combos are attached.
            dgrChiTiet_ThietLapSoThapPhan();
            this.AnHienCotDinhKhoan();
            AddCboToDataGridView(dgrChiTiet, "MA_VTU", getDataIFS.GetDM_HHOA());

            //Addcbo cho MA_DVT
            DataTable dttMaDVT = new DataTable();
            dttMaDVT.Columns.Add("MA_DVT");
            dttMaDVT.Columns.Add("QUYDOI",typeof(decimal));
            AddCboToDataGridView(dgrChiTiet, "MA_DVT", ref _cboDVT, dttMaDVT);

            // With VAT applied, the tax combo lists every tax code returned by GetDM_THUE(true).
            if (AP_DUNG_THUE_VAT)
            {
                AddCboToDataGridView(dgrChiTiet, "MA_THUE", ref _cboDM_THUE, getDataIFS.GetDM_THUE(true));
            }
            else
            {
                // Without VAT, the tax list is narrowed with a DataTable filter expression to
                // codes whose MA_THUE begins with "TS".
                string sMA_THUE_LIKE_TS = "\"MA_THUE\" LIKE 'TS%'";
                AddCboToDataGridView(dgrChiTiet, "MA_THUE", ref _cboDM_THUE, getDataIFS.GetDM_THUE(true, sMA_THUE_LIKE_TS));
            }
            // Mã giá dành cho CboSource của _cboGiaDichDanh
            DataTable GiaDichDanh = new DataTable();
            GiaDichDanh.Columns.Add("DON_GIA1", typeof(decimal));
            GiaDichDanh.Columns.Add("SL_TON", typeof(decimal));
            AddCboToDataGridView(dgrChiTiet, "DGIA_VON", ref _cboGiaDichDanh, GiaDichDanh);
            AddCboToDataGridView(dgrChiTiet, "MA_KMCP", getDataIFS.GetDM_KMCP());
            AddCboToDataGridView(dgrChiTiet, "MA_DTTH", ref _cboDTTH, getDataIFS.GetDM_DTTH());
            AddCboToDataGridView(dgrChiTiet, "MA_CHUONG", getDataIFS.GetDM_CHUONG());
            AddCboToDataGridView(dgrChiTiet, "MA_LOAIKHOAN", getDataIFS.GetDM_LOAIKHOAN());
            AddCboToDataGridView(dgrChiTiet, "MA_PBAN", getDataIFS.GetDM_PBAN());
            AddCboToDataGridView(dgrChiTiet, "MA_NVON", getDataIFS.GetDM_NVON());
            AddCboToDataGridView(dgrChiTiet, "MA_CPXD", getDataIFS.GetDM_CPXD());
            AddCboToDataGridView(dgrChiTiet, "MA_NVU", getDataIFS.GetDM_NVU());
            AddCboToDataGridView(dgrChiTiet, "MA_LHHDV", getDataIFS.GetDM_LHHDV());
            // Eighteen debit/credit account columns, nine pairs in all, each backed by the chart
            // of accounts.
            string[] arrFieldAddCbo ={"TKNO_TVON", "TKCO_TVON", 
                                      "TKNO_TBAN", "TKCO_TBAN", 
                                      "TKNO_TNK", "TKCO_TNK", 
                                      "TKNO_VAT", "TKCO_VAT", 
                                      "TKNO_TTTDB", "TKCO_TTTDB",                
                                      "TKNO_CK", "TKCO_CK",       
                                      "TKNO_GGIA", "TKCO_GGIA",      
                                      "TKNO_LPHI", "TKCO_LPHI",           
                                      "TKNO_CPHI", "TKCO_CPHI"};
            foreach (string sFieldAddCbo in arrFieldAddCbo)
            {
                // Copy() gives every account combo its own table instance instead of one shared
                // DataTable.
                AddCboToDataGridView(dgrChiTiet, sFieldAddCbo, TaiKhoan.Copy());
            }
            #endregion
            // Turns off sorting on every column.
            foreach (DataGridViewColumn dgrCol in dgrChiTiet.Columns)
            {
                dgrCol.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }
        /// <summary>
        /// Thiết lập số thập phân cho DataGridView
        /// </summary>
        private void dgrChiTiet_ThietLapSoThapPhan()
        {
            // Each block below casts a column's CellTemplate to DataGridViewTextboxNumberCell and
            // configures its m_ctr editing control; every listed column must use that cell type,
            // or the cast yields null and accessing m_ctr throws.
            DataGridViewTextBoxNumberEditingControl txtNumber;
            //so luong
            txtNumber = (dgrChiTiet.Columns["SO_LUONG"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            txtNumber.TypeTextBoxNumBer = TypeTextBox.TEN_DECIMAL;
            txtNumber._IsDecimal = true;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.SoLuong_GiaVon;
            txtNumber._MaxLength = OverDecimal.SoLuong_GiaVon;
            txtNumber.IsShowMessage = false;
            txtNumber.AllowSoAm = false;
            //Don Gia tien dong
            txtNumber = (dgrChiTiet.Columns["DON_GIA1"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            // The DON_GIA1 input type follows chkNgoaiTe at the moment of the call, which is why
            // this method runs again when the grid is bound.
            if (chkNgoaiTe.Checked)
                txtNumber.TypeTextBoxNumBer = TypeTextBox.NGOAI_TE;
            else
                txtNumber.TypeTextBoxNumBer = TypeTextBox.TONG_SO_TIEN_STAR_ORCOM;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.SoLuong_GiaVon;
            // DON_GIA1 takes its decimals from SoLuong_GiaVon but its maximum length from DonGia1.
            txtNumber._MaxLength = OverDecimal.DonGia1;
            txtNumber.IsShowMessage = false;
            txtNumber.AllowSoAm = false;
            //ThanhTien trong sol_tien_hhoa dau vao
            txtNumber = (dgrChiTiet.Columns["THANH_TIEN"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            txtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtNumber.TypeTextBoxNumBer = TypeTextBox.TONG_SO_TIEN_COMMA_PARA;
            txtNumber._MaxLength = OverDecimal.THANH_TIEN;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.THANH_TIEN;
            txtNumber.IsShowMessage = false;
            //Tien Von
            txtNumber = (dgrChiTiet.Columns["TIEN_VON"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            txtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtNumber.TypeTextBoxNumBer = TypeTextBox.TONG_SO_TIEN_COMMA;
            txtNumber._IsDecimal = true;
            txtNumber._MaxLength = OverDecimal.THANH_TIEN;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.THANH_TIEN;
            txtNumber.IsShowMessage = false;
            //Tien ban
            txtNumber = (dgrChiTiet.Columns["TIEN_BAN"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            txtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtNumber.TypeTextBoxNumBer = TypeTextBox.TONG_SO_TIEN_COMMA;
            txtNumber._IsDecimal = true;
            txtNumber._MaxLength = OverDecimal.THANH_TIEN;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.THANH_TIEN;
            txtNumber.IsShowMessage = false;
            //Tien hang
            txtNumber = (dgrChiTiet.Columns["TIEN_HANG"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            txtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtNumber.TypeTextBoxNumBer = TypeTextBox.TONG_SO_TIEN_COMMA;
            txtNumber._IsDecimal = true;
            txtNumber._MaxLength = OverDecimal.THANH_TIEN;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.THANH_TIEN;
            txtNumber.IsShowMessage = false;
            //Dgia von
            txtNumber = (dgrChiTiet.Columns["DGIA_VON"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            txtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtNumber.TypeTextBoxNumBer = TypeTextBox.TONG_SO_TIEN_STAR_ORCOM;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.SoLuong_GiaVon;
            txtNumber._MaxLength = OverDecimal.SoLuong_GiaVon;
            txtNumber.IsShowMessage = false;
            txtNumber._IsDecimal = true;
            //Gia Von
            txtNumber = (dgrChiTiet.Columns["GIA_VON"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            txtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtNumber.TypeTextBoxNumBer = TypeTextBox.TONG_SO_TIEN_COMMA;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.THANH_TIEN;
            txtNumber._MaxLength = OverDecimal.THANH_TIEN;
            txtNumber.IsShowMessage = false;
            txtNumber._IsDecimal = true;
            //Chi phi khac
            txtNumber = (dgrChiTiet.Columns["CPHI_KHAC"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            txtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtNumber.TypeTextBoxNumBer = TypeTextBox.TONG_SO_TIEN_COMMA;
            txtNumber._IsDecimal = true;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.THANH_TIEN;
            txtNumber._MaxLength = OverDecimal.SoLuong_GiaVon;
            txtNumber.IsShowMessage = false;
            //Tien thue
            txtNumber = (dgrChiTiet.Columns["TIEN_THUE"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            txtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtNumber.TypeTextBoxNumBer = TypeTextBox.TONG_SO_TIEN_COMMA;
            txtNumber._IsDecimal = true;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.THANH_TIEN;
            txtNumber.IsShowMessage = false;
            //Ty le ck
            txtNumber = (dgrChiTiet.Columns["TYLE_CK"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            txtNumber._IsDecimal = true;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.TY_LE;
            txtNumber._MaxLength = OverDecimal.TY_LE;
            txtNumber.IsShowMessage = false;
            //Tien CK
            txtNumber = (dgrChiTiet.Columns["TIEN_CK"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            txtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtNumber.TypeTextBoxNumBer = TypeTextBox.TONG_SO_TIEN_COMMA;
            txtNumber._IsDecimal = true;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.THANH_TIEN;
            //Thue nk
            txtNumber = (dgrChiTiet.Columns["THUEXUATNK"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            txtNumber._IsDecimal = true;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.THANH_TIEN;
            txtNumber._MaxLength = OverDecimal.TY_LE;
            txtNumber.IsShowMessage = false;
            //Tien thue NK
            txtNumber = (dgrChiTiet.Columns["TIENTHUENK"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            txtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtNumber.TypeTextBoxNumBer = TypeTextBox.TONG_SO_TIEN_COMMA;
            txtNumber._IsDecimal = true;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.THANH_TIEN;
            txtNumber.IsShowMessage = false;
            // Thue TTTDB
            txtNumber = (dgrChiTiet.Columns["THUETTDB"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            txtNumber._IsDecimal = true;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.THANH_TIEN;
            txtNumber._MaxLength = OverDecimal.TY_LE;
            txtNumber.IsShowMessage = false;
            // Tien TTTDB
            txtNumber = (dgrChiTiet.Columns["TIEN_TTTDB"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            txtNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtNumber.TypeTextBoxNumBer = TypeTextBox.TONG_SO_TIEN_COMMA;
            txtNumber._IsDecimal = true;
            txtNumber._NumOfAfterDigitDecimal = ApterDecimal.THANH_TIEN;
            txtNumber.IsShowMessage = false;
        }
        /// <summary>
        /// Định dạng lại trên các DataGridView
        /// </summary>
        private void dgrChiTiet_Refresh()
        {

        }
        #endregion
        #region Event DataGridView
        /// <summary>
        /// Lưu lại dữ liệu và thông tin của Row, Column có cell đang nhập.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgrChiTiet_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Stores the cell value and its position before editing; the recalculation handler
            // compares against _currentCellValue.
            _currentCellValue = (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            _intCurrentColumnIndex = e.ColumnIndex;
            _intCurrentRowIndex = e.RowIndex;
        }
        /// <summary>
        /// Kiểm tra có sự thay đổi trong Dgr không. Có tính lại Giá trị tồn, Tiền hàng.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgrChiTiet_TinhTienVonTienBan(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row, which holds no data.
            if (e.RowIndex == -1) { return; }
            // Phát hiện có sự thay đổi trọng DataGridView
            if (_currentCellValue == (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value) { return; }
            string ColumnName = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow r = dgrChiTiet.Rows[e.RowIndex];
            /// Tính lại Tiền hàng
            decimal TienHang = 0;                                                       // Tien hang
            decimal ThanhTien = 0;                                                      // Thanh tien
            decimal TyGia = 0;                                                          // Ty gia
            decimal ThueNK = 0;                                                         // Tien thue nhap khau
            decimal ThueTTDB = 0;                                                       // Tien thue tieu thu dac biet
            decimal Khaccong = 0;                                                       // Chi phi khac cong
            decimal Ckhautru = 0;                                                       // Chiet khau tru
            // Amount cells are read as text, separators are removed and the result is converted;
            // every cell read this way must hold a non-null value, since ToString is called on it.
            TienHang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["THANH_TIEN"].Value.ToString()));
            object oMA_THUE = r.Cells["MA_THUE"].Value;
            decimal nTHUE_XUAT = 0;
            bool bVAT_TTIEP = false;
            // Finds the row's tax code in the tax combo's table to learn whether the tax is
            // included in the entered amount.
            DataRow[] dtr = _cboDM_THUE.dataTable.Select("MA_THUE = '" + oMA_THUE.ToString() + "'");
            // With no matching tax code, bVAT_TTIEP stays false and the amount is used as entered.
            if (dtr.Length > 0)
            {
                bVAT_TTIEP = ConvertIFS.ToBoolean(dtr[0]["VAT_TTIEP"].ToString());
            }
            if (bVAT_TTIEP)
            {
                nTHUE_XUAT = ConvertIFS.ToDecimal(dtr[0]["THUE_XUAT"].ToString());
                // Removes tax that is already included. For example, TienHang 1,100,000 with
                // THUE_XUAT 10 gives 1,100,000 × 100 / 110 = 1,000,000.
                ThanhTien = TienHang * 100 / (100 + nTHUE_XUAT);
            }
            else
            {
                ThanhTien = TienHang;
            }
            // The rate is always read but is applied only to foreign-currency vouchers; for
            // example, 100 × a rate of 25,000 gives 2,500,000.
            TyGia = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
            if (chkNgoaiTe.Checked) ThanhTien = ThanhTien * TyGia;
            ThueNK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIENTHUENK"].Value.ToString()));
            ThueTTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_TTTDB"].Value.ToString()));
            Ckhautru = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_CK"].Value.ToString()));
            Khaccong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["CPHI_KHAC"].Value.ToString()));
            // With VAT applied, the separate tax amount stays out of the total. For example,
            // 1,000,000 + import tax 50,000 + excise 0 + other cost 20,000 − discount 10,000 =
            // 1,060,000. Without VAT, TIEN_THUE is added as well.
            if (AP_DUNG_THUE_VAT)
            { ThanhTien = ThanhTien + ThueNK + ThueTTDB + Khaccong - Ckhautru; }
            else
            {
                decimal Tien_Thue = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TIEN_THUE"].Value.ToString()));
                ThanhTien = ThanhTien + ThueNK + ThueTTDB + Khaccong - Ckhautru + Tien_Thue;
            }
            // Receipts store the total as cost (TIEN_VON); any other value of NHAP_XUAT stores it
            // as sale amount (TIEN_BAN).
            if (NHAP_XUAT == (char)theEnum.LoaiCT_NhapXuat.NHAP)
            {
                r.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(ThanhTien);
            }
            else
            {
                r.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(ThanhTien);
            }
        }
        #endregion  
    }
}
