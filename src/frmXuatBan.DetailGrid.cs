/*
 * Loads, lays out and recalculates the line-item grid dgrChiTiet of this issue/receipt form.
 * dgrChiTiet_Bind fills the grid with the rows returned by GetHDON_NX, and dgrChiTiet_Format sets
 * column visibility, read-only state, styles and lookup combo boxes. dgrChiTiet_ThietLapSoThapPhan
 * configures the numeric editor behind each amount column, and both of the other methods call it.
 * dgrChiTiet_CellBeginEdit saves the cell's value and position in form fields before an edit.
 * dgrChiTiet_TinhTienVonTienBan compares against that saved value and recomputes the row's cost or
 * sale amount.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using IFS2008_Controls;
using IFS.Data;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using IFS;
using Microsoft.SqlServer.Server;
namespace VTHH
{
    public partial class frmXuatBan : frmCNCT_VTHH_Parent
    {
        #region Phương thức dùng chung
        private void dgrChiTiet_DeleteRow(DataGridViewRow row)
        {

        }
        //Bind dgrChiTiet
        private void dgrChiTiet_Bind(object prKey)
        {
            // Fetches the line rows that belong to the document key prKey.
            DataTable dtbValue = this.GetHDON_NX(prKey);
            // Names of the numeric amount and rate columns, handed to dataBinding together with
            // the table.
            ArrayList arrList = new ArrayList();
            arrList.Add("SO_LUONG");
            arrList.Add("DON_GIA1");
            arrList.Add("THANH_TIEN");
            arrList.Add("TIEN_VON");
            arrList.Add("TIEN_BAN");
            arrList.Add("TIEN_HANG");
            arrList.Add("DGIA_VON");
            arrList.Add("GIA_VON");
            arrList.Add("TIEN_THUE");
            arrList.Add("CPHI_KHAC");
            arrList.Add("TYLE_CK");
            arrList.Add("TIEN_CK");
            arrList.Add("THUEXUATNK");
            arrList.Add("TIENTHUENK");
            arrList.Add("THUETTDB");
            arrList.Add("TIEN_TTTDB");
            dgrChiTiet.dataBinding(dtbValue, arrList);
            // Editor settings are applied after binding because the method reads each column's
            // CellTemplate, so the columns must already exist.
            dgrChiTiet_ThietLapSoThapPhan();
            foreach (DataGridViewRow r in dgrChiTiet.Rows)
            {
                // Every bound row gets the text "..." in its nutAnHien cell.
                r.Cells["nutAnHien"].Value = "...";
            }
            //Bind luôn 
            this.chkXuatNhapKhau_CheckedChanged(null, null);

        }
        //Format dữ liệu
        private void dgrChiTiet_Format()
        {
            //Set textbox lô hàng về tối đa 21 kí tự

            DataGridViewColumn col = dgrChiTiet.Columns["MA_LOHANG"];
            // A new template cell caps typed input for MA_LOHANG at 21 characters, for cells
            // created from the template.
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.MaxInputLength = 21;
            col.CellTemplate = cell;
            // nutAnHien takes a display position equal to CPHI_KHAC's column index, which places
            // it at that slot in the visible order.
            dgrChiTiet.Columns["nutAnHien"].DisplayIndex = dgrChiTiet.Columns["CPHI_KHAC"].Index;
            //Thiết lập màu dòng có giá trị mặc định
            DataGridViewCellStyle styleNumber = new DataGridViewCellStyle();
            // This one style object is shared by six computed columns, so a later change to it
            // affects all of them.
            styleNumber.BackColor = Color.LightGray;
            styleNumber.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgrChiTiet.Columns["THANH_TIEN"].DefaultCellStyle = styleNumber;
            dgrChiTiet.Columns["TIEN_VON"].DefaultCellStyle = styleNumber;
            dgrChiTiet.Columns["TIEN_BAN"].DefaultCellStyle = styleNumber;
            dgrChiTiet.Columns["TIEN_HANG"].DefaultCellStyle = styleNumber;
            dgrChiTiet.Columns["GIA_VON"].DefaultCellStyle = styleNumber;
            dgrChiTiet.Columns["TIEN_THUE"].DefaultCellStyle = styleNumber;
            DataGridViewCellStyle styleString = new DataGridViewCellStyle();
            styleString.BackColor = Color.LightGray;
            dgrChiTiet.Columns["TEN_VTU"].DefaultCellStyle = styleString;
            // The key columns stay bound for saving but are hidden from the user.
            dgrChiTiet.Columns["FR_KEY"].Visible = false;
            dgrChiTiet.Columns["PR_KEY"].Visible = false;
            //Mặc định ẩn các cột (End set giá trị tính)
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
            // Chapter and item-type columns show only when SUDUNG_CLK is on, and MA_PBAN only when
            // SUDUNG_PBAN is on.
            dgrChiTiet.Columns["MA_CHUONG"].Visible = SUDUNG_CLK;
            dgrChiTiet.Columns["MA_LOAIKHOAN"].Visible = SUDUNG_CLK;
            dgrChiTiet.Columns["MA_PBAN"].Visible = SUDUNG_PBAN;
            // For 'N' documents the cost columns are hidden. Otherwise, when _ChungPPT is set,
            // they are editable only under the specific-identification method. In every other case
            // they stay editable.
            if (NHAP_XUAT == 'N')
            {
                dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                dgrChiTiet.Columns["GIA_VON"].Visible = false;
            }
            else if (_ChungPPT)
            {
                if (_PPTinh == PPTINHGIA_DICH_DANH)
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
            else
            {
                dgrChiTiet.Columns["DGIA_VON"].ReadOnly = false;
                dgrChiTiet.Columns["GIA_VON"].ReadOnly = false;
            }


            // The account list is loaded once here and copied for each account column further
            // down.
            DataTable dtbDM_TK = getDataIFS.GetDM_TK();
            //thiết lập số thập phân
            this.dgrChiTiet_ThietLapSoThapPhan();
            //Hiện/ẩn cột
            this.AnHienCotDinhKhoan();
            //Thêm combobox vào Datagridview
            AddCboToDataGridView(dgrChiTiet, "MA_VTU", getDataIFS.GetDM_HHOA());
            // Unit-of-measure combo starts with an empty table holding MA_DVT and a decimal QUYDOI
            // column. It is passed by ref so AddCboToDataGridView can store the created combo in
            // _cboDVT.
            DataTable dtbDM_DVT = new DataTable();
            dtbDM_DVT.Columns.Add("MA_DVT");
            dtbDM_DVT.Columns.Add("QUYDOI",typeof(decimal));
            AddCboToDataGridView(dgrChiTiet, "MA_DVT",ref  _cboDVT, dtbDM_DVT);
            AddCboToDataGridView(dgrChiTiet, "MA_THUE", ref _cboDM_THUE, getDataIFS.GetDM_THUE(false));
            // Empty table with unit price and stock quantity columns, used only for the
            // specific-identification cost combo.
            DataTable dtbDGIA_VON_TENMOI = new DataTable();
            dtbDGIA_VON_TENMOI.Columns.Add("DON_GIA1", typeof(decimal));
            dtbDGIA_VON_TENMOI.Columns.Add("SL_TON", typeof(decimal));
            if (_PPTinh == PPTINHGIA_DICH_DANH)//Nếu phương pháp tính là giá nhập đích danh 
            {
                AddCboToDataGridView(dgrChiTiet, "DGIA_VON", ref _cboGiaDichDanh, dtbDGIA_VON_TENMOI);
            }
            AddCboToDataGridView(dgrChiTiet, "MA_KMCP", getDataIFS.GetDM_KMCP());
            AddCboToDataGridView(dgrChiTiet, "MA_DTTH", ref _cboDTTH, getDataIFS.GetDM_DTTH());
            AddCboToDataGridView(dgrChiTiet, "MA_CHUONG", getDataIFS.GetDM_CHUONG());
            AddCboToDataGridView(dgrChiTiet, "MA_LOAIKHOAN", getDataIFS.GetDM_LOAIKHOAN());
            AddCboToDataGridView(dgrChiTiet, "MA_PBAN", getDataIFS.GetDM_PBAN());
            AddCboToDataGridView(dgrChiTiet, "MA_NVON", getDataIFS.GetDM_NVON());
            AddCboToDataGridView(dgrChiTiet, "MA_CPXD", getDataIFS.GetDM_CPXD());
            AddCboToDataGridView(dgrChiTiet, "MA_NVU", getDataIFS.GetDM_NVU());

            // Eighteen account columns, in debit (TKNO) and credit (TKCO) pairs, for each posting
            // type.
            string[] dinhKhoanList={"TKNO_TVON","TKCO_TVON","TKNO_TBAN","TKCO_TBAN","TKNO_TNK","TKCO_TNK","TKNO_VAT","TKCO_VAT","TKNO_TTTDB","TKCO_TTTDB","TKNO_CK","TKCO_CK","TKNO_GGIA","TKCO_GGIA","TKNO_LPHI","TKCO_LPHI","TKNO_CPHI","TKCO_CPHI"};
            
            foreach (string item in dinhKhoanList )
            {
                // Each column gets its own copy of the account table rather than one shared
                // instance.
                AddCboToDataGridView(dgrChiTiet, item, dtbDM_TK.Copy());            
            }
            // Sorting is disabled on every column, so the user cannot reorder the rows by clicking
            // a header.
            foreach (DataGridViewColumn column in dgrChiTiet.Columns) 
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
          

        }
        /// <summary>
        /// Thiết lập số thập phân
        /// </summary>
        private void dgrChiTiet_ThietLapSoThapPhan()
        {
            // Each numeric column's editing control is reached through its template's m_ctr and
            // configured one by one, and the settings differ per column. Quantity is set to
            // non-negative, two decimals and OverDecimal.SO_9 length.
            DataGridViewTextBoxNumberEditingControl cell = null;
            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["SO_LUONG"].CellTemplate)).m_ctr;
            cell.TypeTextBoxNumBer = TypeTextBox.SO_NGUYEN;
            cell._IsDecimal = true;
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            cell._MaxLength = OverDecimal.SO_9;
            cell.IsShowMessage = false;
            cell.AllowSoAm = false;
            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["DON_GIA1"].CellTemplate)).m_ctr;
            // The unit-price editor type follows chkNgoaiTe at the moment this runs, which is one
            // reason the method is called again from dgrChiTiet_Bind.
            if (chkNgoaiTe.Checked)
            {
                cell.TypeTextBoxNumBer = TypeTextBox.NGOAI_TE;
            }
            else
            {
                cell.TypeTextBoxNumBer = TypeTextBox.TIEN_VIET;
            }
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            cell._MaxLength = OverDecimal.SO_13;
            cell.IsShowMessage = false;
            cell.AllowSoAm = false;
            // THANH_TIEN uses the TINH_TOAN type with OverDecimal.SO_17 length. Unlike quantity
            // and price, it does not set AllowSoAm here.
            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["THANH_TIEN"].CellTemplate)).m_ctr;
            cell.MaxLengthDecimalTypeTexBoxNumber = 2;
            cell.TypeTextBoxNumBer = TypeTextBox.TINH_TOAN;
            cell._MaxLength = OverDecimal.SO_17;
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            cell.IsShowMessage = false;

            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_VON"].CellTemplate)).m_ctr;
            cell.MaxLengthDecimalTypeTexBoxNumber = 2;
            cell.TypeTextBoxNumBer = TypeTextBox.THAP_PHAN;
            cell._IsDecimal = true;
            cell._MaxLength = OverDecimal.SO_17;
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            cell.IsShowMessage = false;

            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_BAN"].CellTemplate)).m_ctr;
            cell.MaxLengthDecimalTypeTexBoxNumber = 2;
            cell.TypeTextBoxNumBer = TypeTextBox.THAP_PHAN;
            cell._IsDecimal = true;
            cell._MaxLength = OverDecimal.SO_17;
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            cell.IsShowMessage = false;

            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_HANG"].CellTemplate)).m_ctr;
            cell.MaxLengthDecimalTypeTexBoxNumber = 2;
            cell.TypeTextBoxNumBer = TypeTextBox.THAP_PHAN;
            cell._IsDecimal = true;
            cell._MaxLength = OverDecimal.SO_17;
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            cell.IsShowMessage = false;
            //GIA VON
            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["DGIA_VON"].CellTemplate)).m_ctr;
            // DGIA_VON sets MaxLengthDecimalTypeTexBoxNumber to 4, where the other amount columns
            // set it to 2.
            cell.MaxLengthDecimalTypeTexBoxNumber = 4;
            cell.TypeTextBoxNumBer = TypeTextBox.TIEN_VIET;
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            cell._MaxLength = OverDecimal.SO_9;
            cell.IsShowMessage = false;
            cell._IsDecimal = true;
            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["GIA_VON"].CellTemplate)).m_ctr;
            cell.MaxLengthDecimalTypeTexBoxNumber = 2;
            cell.TypeTextBoxNumBer = TypeTextBox.THAP_PHAN;
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            cell._MaxLength = OverDecimal.SO_17;
            cell.IsShowMessage = false;
            cell._IsDecimal = true;
            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["CPHI_KHAC"].CellTemplate)).m_ctr;
            cell.MaxLengthDecimalTypeTexBoxNumber = 2;
            cell.TypeTextBoxNumBer = TypeTextBox.THAP_PHAN;
            cell._IsDecimal = true;
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            cell._MaxLength = OverDecimal.SO_9;
            cell.IsShowMessage = false;
            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_THUE"].CellTemplate)).m_ctr;
            cell.MaxLengthDecimalTypeTexBoxNumber = 2;
            cell.TypeTextBoxNumBer = TypeTextBox.THAP_PHAN;
            cell._IsDecimal = true;
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            cell.IsShowMessage = false;
            // TYLE_CK, THUEXUATNK and THUETTDB set only decimals, OverDecimal.SO_2 length and the
            // message flag. They leave TypeTextBoxNumBer as the template already had it.
            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TYLE_CK"].CellTemplate)).m_ctr;
            cell._IsDecimal = true;
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            cell._MaxLength = OverDecimal.SO_2;
            cell.IsShowMessage = false;
            // TIEN_CK sets type and decimals but does not set _MaxLength or IsShowMessage.
            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_CK"].CellTemplate)).m_ctr;
            cell.MaxLengthDecimalTypeTexBoxNumber = 2;
            cell.TypeTextBoxNumBer = TypeTextBox.THAP_PHAN;
            cell._IsDecimal = true;
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            //Thuế xuất khẩu nhập khẩu
            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["THUEXUATNK"].CellTemplate)).m_ctr;
            cell._IsDecimal = true;
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            cell._MaxLength = OverDecimal.SO_2;
            cell.IsShowMessage = false;
            //Thuế nhập khẩu
            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIENTHUENK"].CellTemplate)).m_ctr;
            cell.MaxLengthDecimalTypeTexBoxNumber = 2;
            cell.TypeTextBoxNumBer = TypeTextBox.THAP_PHAN;
            cell._IsDecimal = true;
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            cell.IsShowMessage = false;
            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["THUETTDB"].CellTemplate)).m_ctr;
            cell._IsDecimal = true;
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            cell._MaxLength = OverDecimal.SO_2;
            cell.IsShowMessage = false;
            cell = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["TIEN_TTTDB"].CellTemplate)).m_ctr;
            cell.MaxLengthDecimalTypeTexBoxNumber = 2;
            cell.TypeTextBoxNumBer = TypeTextBox.THAP_PHAN;
            cell._IsDecimal = true;
            cell._NumOfAfterDigitDecimal = ApterDecimal.Hai;
            cell.IsShowMessage = false;
        }
        #endregion
        #region  Phương thức tự tạo ra

        private void dgrChiTiet_Refresh()
        {

        }
        /// <summary>
        /// Saves the cell's value and its row and column indexes before editing, so the end-of-edit
        /// calculation can tell whether anything changed.
        /// </summary>
        private void dgrChiTiet_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            this._currentCellValue = ((IFS2008_DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            this._intCurrentColumnIndex = e.ColumnIndex;
            this._intCurrentRowIndex = e.RowIndex;
        }



        /// <summary>
        /// Hàm tính tiền vốn và tiền bán và nguyên tệ dùng chung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgrChiTiet_TinhTienVonTienBan(object sender, DataGridViewCellEventArgs e)
        {
            // Index -1 is the header row, which has no data to recalculate.
            if (e.RowIndex == -1)
            {
                return;
            }
            // The current cell value is compared with the value saved in dgrChiTiet_CellBeginEdit
            // using object ==, and the method returns early when they match.
            if (this._currentCellValue == ((IFS2008_DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value)
            {
                // nếu như giá  trị của cell không thay đổi thì không tính tiền lại
                return;
            }
            string tenCot = dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow row = dgrChiTiet.Rows[e.RowIndex];
            decimal dThanhTien = 0, dTienBeforeThue, dTyGia, dThueNhapKhau, dTienThueTTDB, dTienCK, dCPhiKhac, dThueSuat = 0;
            Object mthue = null;
            bool thue_VAT = false;

            // Thousands separators are stripped from the displayed text before it is converted to
            // decimal.
            dThanhTien = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THANH_TIEN"].Value.ToString()));
            mthue = row.Cells["MA_THUE"].Value;
            dThueSuat = 0;
            thue_VAT = false;
            // Looks up the row's tax code in the tax combo's table. Single quotes are doubled so
            // that a code containing one does not break the Select filter expression.
            DataRow[] drsThue = this._cboDM_THUE.dataTable.Select("MA_THUE = '" + mthue.ToString().Replace("'", "''") + "'");
            if (drsThue.Length > 0)
            {
                thue_VAT = ConvertIFS.ToBoolean(drsThue[0]["VAT_TTIEP"].ToString());
            }
            // Tax is taken out of THANH_TIEN only when the tax code is marked VAT_TTIEP. Example:
            // 110 at a 10% rate gives 110*100/110 = 100. Unmatched or unmarked codes keep the full
            // amount.
            if (thue_VAT)
            {
                dThueSuat = ConvertIFS.ToDecimal(drsThue[0]["THUE_XUAT"].ToString());
                dTienBeforeThue = (dThanhTien * 100) / (100 + dThueSuat);
            }
            else
            {
                dTienBeforeThue = dThanhTien;
            }
            // The exchange rate is always read but applied only to foreign-currency documents.
            // Example: 100 at a rate of 23,000 gives 2,300,000.
            dTyGia = ConvertIFS.ToDecimal(this.txtTyGiaTT.TextBoxNumber.Value);
            if (this.chkNgoaiTe.Checked)
            {
                dTienBeforeThue = dTienBeforeThue * dTyGia;
            }
            dThueNhapKhau = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIENTHUENK"].Value.ToString()));
            dTienThueTTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_TTTDB"].Value.ToString()));
            dTienCK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_CK"].Value.ToString()));
            dCPhiKhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["CPHI_KHAC"].Value.ToString()));
            // Import tax, special consumption tax and other costs are added and the discount is
            // subtracted. Example: 100 + 5 + 0 + 2 - 3 = 104.
            dTienBeforeThue = dTienBeforeThue + dThueNhapKhau + dTienThueTTDB + dCPhiKhac - dTienCK;
            // 'N' documents write the result into TIEN_VON, and every other document writes it
            // into TIEN_BAN.
            if (NHAP_XUAT == 'N')
            {
                row.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(dTienBeforeThue);
            }
            else
            {
                row.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(dTienBeforeThue);
            }
        }
        #endregion


    }
}
