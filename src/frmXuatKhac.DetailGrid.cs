/*
 * Sets up and drives the detail grid dgrChiTiet: column layout and lookup combos, number-editor
 * settings, data binding, and recomputing a row's cost or sale amount after an edit.
 * dgrChiTiet_Format and dgrChiTiet_Bind both call dgrChiTiet_ThietLapSoThapPhan, which adjusts the
 * number editors held by the columns' cell templates. dgrChiTiet_CellBeginEdit stores the value
 * and position of the cell being edited in _currentCellValue, _intCurrentColumnIndex and
 * _intCurrentRowIndex. dgrChiTiet_TinhTienVonTienBan reads _currentCellValue to skip cells whose
 * value is unchanged, and reads the tax table of the _cboDM_THUE combo that dgrChiTiet_Format
 * creates. NHAP_XUAT == 'N' selects TIEN_VON as the result column and makes the unit-cost columns
 * read-only; any other value selects TIEN_BAN.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IFS;
using IFS.Data;
using IFS2008_Controls;


namespace VTHH
{
    public partial class frmXuatKhac : frmCNCT_VTHH_Parent
    {
        private void dgrChiTiet_DeleteRow(DataGridViewRow row)
        {
        }

        /// <summary>
        /// Loads the detail rows for prKey through GetHDON_NX, binds them to the grid, and then
        /// reapplies the settings that depend on the bound grid and the current form state.
        /// </summary>
        private void dgrChiTiet_Bind(object prKey)
        {
            DataTable dtHdonNx = GetHDON_NX(prKey);
            // These are the same sixteen columns whose number editors
            // dgrChiTiet_ThietLapSoThapPhan configures. The list is passed to
            // dgrChiTiet.dataBinding together with the table.
            ArrayList alControlKeyPress = new ArrayList();
            alControlKeyPress.Add("SO_LUONG");
            alControlKeyPress.Add("DON_GIA1");
            alControlKeyPress.Add("THANH_TIEN");
            alControlKeyPress.Add("TIEN_VON");
            alControlKeyPress.Add("TIEN_BAN");
            alControlKeyPress.Add("TIEN_HANG");
            alControlKeyPress.Add("DGIA_VON");
            alControlKeyPress.Add("GIA_VON");
            alControlKeyPress.Add("TIEN_THUE");
            alControlKeyPress.Add("CPHI_KHAC");
            alControlKeyPress.Add("TYLE_CK");
            alControlKeyPress.Add("TIEN_CK");
            alControlKeyPress.Add("THUEXUATNK");
            alControlKeyPress.Add("TIENTHUENK");
            alControlKeyPress.Add("THUETTDB");
            alControlKeyPress.Add("TIEN_TTTDB");
            dgrChiTiet.dataBinding(dtHdonNx, alControlKeyPress);
            // Runs after binding so the bound numeric columns get the current editor settings.
            // This includes the DON_GIA1 mode, which is chosen from chkNgoaiTe at the moment of
            // the call.
            dgrChiTiet_ThietLapSoThapPhan();
            // Puts "..." in the nutAnHien cell of every bound row. dgrChiTiet_Format gives this
            // column a display position equal to CPHI_KHAC's column index.
            foreach (DataGridViewRow row in dgrChiTiet.Rows)
                row.Cells["nutAnHien"].Value = "...";
            // Invokes the checkbox handler directly, with a null sender and null event args, so
            // that whatever it sets up for the current chkXuatNhapKhau state is also applied to
            // the newly bound grid.
            chkXuatNhapKhau_CheckedChanged(null, null);
        }

        /// <summary>
        /// Configures the grid columns: cell templates, shared styles, visibility, the read-only
        /// state of the unit-cost columns, the lookup combos and the sort mode. It refers to the
        /// columns by name, so every named column must already exist.
        /// </summary>
        private void dgrChiTiet_Format()
        {
            DataGridViewColumn colLoHang = dgrChiTiet.Columns["MA_LOHANG"];
            // Cells built from the new template accept at most 21 characters in MA_LOHANG.
            DataGridViewTextBoxCell cellLoHang = new DataGridViewTextBoxCell();
            cellLoHang.MaxInputLength = 21;
            colLoHang.CellTemplate = cellLoHang;
            dgrChiTiet.Columns["nutAnHien"].DisplayIndex = dgrChiTiet.Columns["CPHI_KHAC"].Index;
            // A single style object is shared by six money columns, giving them a gray background
            // and right-aligned text.
            DataGridViewCellStyle styleNumber = new DataGridViewCellStyle();
            styleNumber.BackColor = Color.LightGray;
            styleNumber.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgrChiTiet.Columns["THANH_TIEN"].DefaultCellStyle = styleNumber;
            dgrChiTiet.Columns["TIEN_VON"].DefaultCellStyle = styleNumber;
            dgrChiTiet.Columns["TIEN_BAN"].DefaultCellStyle = styleNumber;
            dgrChiTiet.Columns["TIEN_HANG"].DefaultCellStyle = styleNumber;
            dgrChiTiet.Columns["GIA_VON"].DefaultCellStyle = styleNumber;
            dgrChiTiet.Columns["TIEN_THUE"].DefaultCellStyle = styleNumber;
            // TEN_VTU gets the same gray background but keeps the default alignment.
            DataGridViewCellStyle styleString = new DataGridViewCellStyle();
            styleString.BackColor = Color.LightGray;
            dgrChiTiet.Columns["TEN_VTU"].DefaultCellStyle = styleString;
            dgrChiTiet.Columns["FR_KEY"].Visible = false;
            dgrChiTiet.Columns["PR_KEY"].Visible = false;
            dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ";
            dgrChiTiet.Columns["MA_DVT1"].Visible = false;
            dgrChiTiet.Columns["MA_DVT2"].Visible = false;
            dgrChiTiet.Columns["SO_LUONG1"].Visible = false;
            dgrChiTiet.Columns["SO_LUONG2"].Visible = false;
            dgrChiTiet.Columns["TIEN_VON"].Visible = false;
            dgrChiTiet.Columns["TIEN_BAN"].Visible = false;
            // THANH_TIEN is hidden but keeps its cell values. dgrChiTiet_TinhTienVonTienBan still
            // reads it as the base amount.
            dgrChiTiet.Columns["THANH_TIEN"].Visible = false;
            dgrChiTiet.Columns["TIEN_LPHI"].Visible = false;
            dgrChiTiet.Columns["TIEN_GGIA"].Visible = false;
            dgrChiTiet.Columns["TKNO_GGIA"].Visible = false;
            dgrChiTiet.Columns["TKCO_GGIA"].Visible = false;
            dgrChiTiet.Columns["THUE_XUAT"].Visible = false;
            dgrChiTiet.Columns["DSOCHUAVAT"].Visible = false;
            // MA_CHUONG, MA_LOAIKHOAN and MA_PBAN are visible only while SUDUNG_CLK is true.
            dgrChiTiet.Columns["MA_CHUONG"].Visible = SUDUNG_CLK;
            dgrChiTiet.Columns["MA_LOAIKHOAN"].Visible = SUDUNG_CLK;
            dgrChiTiet.Columns["MA_PBAN"].Visible = SUDUNG_CLK;
            // Decides whether DGIA_VON and GIA_VON can be edited. With 'N' they are always
            // read-only. Otherwise, if _ChungPPT is set, they are editable only when _PPTinh
            // equals PPTINHGIA_DICH_DANH. If _ChungPPT is not set, they are editable. For example,
            // a direction other than 'N' with _ChungPPT true and any other _PPTinh makes them
            // read-only.
            if (NHAP_XUAT == 'N')
            {
                dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                dgrChiTiet.Columns["GIA_VON"].ReadOnly = true;
            }
            else if (this._ChungPPT)
            {
                if (this._PPTinh == PPTINHGIA_DICH_DANH)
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

            // The account list is fetched once. Each of the eighteen account columns below
            // receives its own Copy of it, so no two combos share one DataTable instance.
            DataTable dmTk = this.getDataIFS.GetDM_TK();
            this.dgrChiTiet_ThietLapSoThapPhan();
            this.AnHienCotDinhKhoan();
            this.AddCboToDataGridView(this.dgrChiTiet, "MA_VTU",
                this.getDataIFS.GetDM_HHOA());
            // The unit combo starts with an empty table that has only the MA_DVT and QUYDOI
            // columns. The combo is kept in _cboDVT through the ref argument.
            DataTable dmDvt = new DataTable();
            dmDvt.Columns.Add("MA_DVT");
            dmDvt.Columns.Add("QUYDOI", typeof(decimal));
            this.AddCboToDataGridView(this.dgrChiTiet, "MA_DVT", ref this._cboDVT,
                dmDvt);
            // The combo kept in _cboDM_THUE supplies the table that dgrChiTiet_TinhTienVonTienBan
            // queries for VAT_TTIEP and THUE_XUAT. This call must therefore happen before any
            // recompute.
            this.AddCboToDataGridView(this.dgrChiTiet, "MA_THUE", ref this._cboDM_THUE,
                this.getDataIFS.GetDM_THUE(false));
            // An empty price table with DON_GIA1 and SL_TON columns. It is attached to DGIA_VON
            // only when _PPTinh equals PPTINHGIA_DICH_DANH, and in any other case this method does
            // not assign _cboGiaDichDanh.
            DataTable giaDichDanh = new DataTable();
            giaDichDanh.Columns.Add("DON_GIA1", typeof(decimal));
            giaDichDanh.Columns.Add("SL_TON", typeof(decimal));
            if (_PPTinh == PPTINHGIA_DICH_DANH)
            {
                this.AddCboToDataGridView(this.dgrChiTiet, "DGIA_VON",
                    ref this._cboGiaDichDanh, giaDichDanh);
            }

            this.AddCboToDataGridView(this.dgrChiTiet, "MA_KMCP",
                this.getDataIFS.GetDM_KMCP());
            this.AddCboToDataGridView(this.dgrChiTiet, "MA_DTTH", ref this._cboDTTH,
                this.getDataIFS.GetDM_DTTH());
            this.AddCboToDataGridView(this.dgrChiTiet, "MA_CHUONG",
                this.getDataIFS.GetDM_CHUONG());
            this.AddCboToDataGridView(this.dgrChiTiet, "MA_LOAIKHOAN",
                this.getDataIFS.GetDM_LOAIKHOAN());
            this.AddCboToDataGridView(this.dgrChiTiet, "MA_PBAN",
                this.getDataIFS.GetDM_PBAN());
            this.AddCboToDataGridView(this.dgrChiTiet, "MA_NVON",
                this.getDataIFS.GetDM_NVON());
            this.AddCboToDataGridView(this.dgrChiTiet, "MA_CPXD",
                this.getDataIFS.GetDM_CPXD());
            this.AddCboToDataGridView(this.dgrChiTiet, "MA_NVU",
                this.getDataIFS.GetDM_NVU());
            // Nine TKNO_/TKCO_ pairs, eighteen columns in all, each get an account combo built
            // from a separate copy of dmTk.
            foreach (string columnName in new string[18]
            {
                "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT",
                "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI",
                "TKNO_CPHI", "TKCO_CPHI"
            })
                this.AddCboToDataGridView(this.dgrChiTiet, columnName, dmTk.Copy());
            // All columns are made non-sortable, so clicking a header never reorders the detail
            // rows.
            foreach (DataGridViewColumn column in this.dgrChiTiet.Columns)
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        /// <summary>
        /// For each of sixteen numeric columns, this casts the column's CellTemplate to
        /// DataGridViewTextboxNumberCell and sets options on its m_ctr editor. A column that is
        /// missing gives a NullReferenceException, and a column with a different template type
        /// gives an InvalidCastException.
        /// </summary>
        private void dgrChiTiet_ThietLapSoThapPhan()
        {
            IFS2008_Controls.DataGridViewTextBoxNumberEditingControl numberEditingControl = null;
            // One variable is reused for every column. Each block reassigns it before setting that
            // column's options.
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["SO_LUONG"]
                    .CellTemplate).m_ctr;
            numberEditingControl.TypeTextBoxNumBer = TypeTextBox.Vnd;
            numberEditingControl._IsDecimal = true;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            numberEditingControl._MaxLength = OverDecimal.NineDigit;
            numberEditingControl.IsShowMessage = false;
            numberEditingControl.AllowSoAm = false;
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["DON_GIA1"]
                    .CellTemplate).m_ctr;
            // DON_GIA1 uses the Usd type while chkNgoaiTe is checked and the DonGia type
            // otherwise. The choice is made only when this method runs.
            if (this.chkNgoaiTe.Checked)
                numberEditingControl.TypeTextBoxNumBer = TypeTextBox.Usd;
            else
                numberEditingControl.TypeTextBoxNumBer = TypeTextBox.DonGia;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            numberEditingControl._MaxLength = OverDecimal.ThirteenDigit;
            numberEditingControl.IsShowMessage = false;
            numberEditingControl.AllowSoAm = false;
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["THANH_TIEN"]
                    .CellTemplate).m_ctr;
            // THANH_TIEN uses the Ngoaite type with a SeventeenDigit length limit.
            numberEditingControl.MaxLengthDecimalTypeTexBoxNumber = 2;
            numberEditingControl.TypeTextBoxNumBer = TypeTextBox.Ngoaite;
            numberEditingControl._MaxLength = OverDecimal.SeventeenDigit;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            numberEditingControl.IsShowMessage = false;
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["TIEN_VON"]
                    .CellTemplate).m_ctr;
            numberEditingControl.MaxLengthDecimalTypeTexBoxNumber = 2;
            numberEditingControl.TypeTextBoxNumBer = TypeTextBox.VndAll;
            numberEditingControl._IsDecimal = true;
            numberEditingControl._MaxLength = OverDecimal.SeventeenDigit;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            numberEditingControl.IsShowMessage = false;
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["TIEN_BAN"]
                    .CellTemplate).m_ctr;
            numberEditingControl.MaxLengthDecimalTypeTexBoxNumber = 2;
            numberEditingControl.TypeTextBoxNumBer = TypeTextBox.VndAll;
            numberEditingControl._IsDecimal = true;
            numberEditingControl._MaxLength = OverDecimal.SeventeenDigit;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            numberEditingControl.IsShowMessage = false;
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["TIEN_HANG"]
                    .CellTemplate).m_ctr;
            numberEditingControl.MaxLengthDecimalTypeTexBoxNumber = 2;
            numberEditingControl.TypeTextBoxNumBer = TypeTextBox.VndAll;
            numberEditingControl._IsDecimal = true;
            numberEditingControl._MaxLength = OverDecimal.SeventeenDigit;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            numberEditingControl.IsShowMessage = false;
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["DGIA_VON"]
                    .CellTemplate).m_ctr;
            // DGIA_VON is the only column given 4 for MaxLengthDecimalTypeTexBoxNumber; the other
            // columns that set it use 2. Its length limit is NineDigit.
            numberEditingControl.MaxLengthDecimalTypeTexBoxNumber = 4;
            numberEditingControl.TypeTextBoxNumBer = TypeTextBox.DonGia;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            numberEditingControl._MaxLength = OverDecimal.NineDigit;
            numberEditingControl.IsShowMessage = false;
            numberEditingControl._IsDecimal = true;
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["GIA_VON"]
                    .CellTemplate).m_ctr;
            numberEditingControl.MaxLengthDecimalTypeTexBoxNumber = 2;
            numberEditingControl.TypeTextBoxNumBer = TypeTextBox.VndAll;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            numberEditingControl._MaxLength = OverDecimal.SeventeenDigit;
            numberEditingControl.IsShowMessage = false;
            numberEditingControl._IsDecimal = true;
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["CPHI_KHAC"]
                    .CellTemplate).m_ctr;
            numberEditingControl.MaxLengthDecimalTypeTexBoxNumber = 2;
            numberEditingControl.TypeTextBoxNumBer = TypeTextBox.VndAll;
            numberEditingControl._IsDecimal = true;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            // Unlike the other VndAll columns with a limit, which use SeventeenDigit, CPHI_KHAC is
            // limited to NineDigit.
            numberEditingControl._MaxLength = OverDecimal.NineDigit;
            numberEditingControl.IsShowMessage = false;
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["TIEN_THUE"]
                    .CellTemplate).m_ctr;
            numberEditingControl.MaxLengthDecimalTypeTexBoxNumber = 2;
            numberEditingControl.TypeTextBoxNumBer = TypeTextBox.VndAll;
            numberEditingControl._IsDecimal = true;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            numberEditingControl.IsShowMessage = false;
            // TYLE_CK, THUEXUATNK and THUETTDB each get a TwoDigit length limit, and none of them
            // sets TypeTextBoxNumBer here.
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["TYLE_CK"]
                    .CellTemplate).m_ctr;
            numberEditingControl._IsDecimal = true;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            numberEditingControl._MaxLength = OverDecimal.TwoDigit;
            numberEditingControl.IsShowMessage = false;
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["TIEN_CK"]
                    .CellTemplate).m_ctr;
            numberEditingControl.MaxLengthDecimalTypeTexBoxNumber = 2;
            numberEditingControl.TypeTextBoxNumBer = TypeTextBox.VndAll;
            numberEditingControl._IsDecimal = true;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["THUEXUATNK"]
                    .CellTemplate).m_ctr;
            numberEditingControl._IsDecimal = true;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            numberEditingControl._MaxLength = OverDecimal.TwoDigit;
            numberEditingControl.IsShowMessage = false;
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["TIENTHUENK"]
                    .CellTemplate).m_ctr;
            numberEditingControl.MaxLengthDecimalTypeTexBoxNumber = 2;
            numberEditingControl.TypeTextBoxNumBer = TypeTextBox.VndAll;
            numberEditingControl._IsDecimal = true;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            numberEditingControl.IsShowMessage = false;
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["THUETTDB"]
                    .CellTemplate).m_ctr;
            numberEditingControl._IsDecimal = true;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            numberEditingControl._MaxLength = OverDecimal.TwoDigit;
            numberEditingControl.IsShowMessage = false;
            numberEditingControl =
                ((IFS2008_Controls.DataGridViewTextboxNumberCell) this.dgrChiTiet.Columns["TIEN_TTTDB"]
                    .CellTemplate).m_ctr;
            numberEditingControl.MaxLengthDecimalTypeTexBoxNumber = 2;
            numberEditingControl.TypeTextBoxNumBer = TypeTextBox.VndAll;
            numberEditingControl._IsDecimal = true;
            numberEditingControl._NumOfAfterDigitDecimal = ApterDecimal.TwoDigitPoint;
            numberEditingControl.IsShowMessage = false;
        }

        private void dgrChiTiet_Refresh()
        {
        }

        /// <summary>
        /// Stores the cell value before editing begins, together with its row and column index.
        /// dgrChiTiet_TinhTienVonTienBan compares against this stored value.
        /// </summary>
        private void dgrChiTiet_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            this._currentCellValue = (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[
                e.ColumnIndex].Value;
            this._intCurrentColumnIndex = e.ColumnIndex;
            this._intCurrentRowIndex = e.RowIndex;
        }

        /// <summary>
        /// Recomputes the row total. It starts from THANH_TIEN. If the row's tax code has VAT_TTIEP
        /// set, it removes the tax at rate THUE_XUAT. In foreign-currency mode it multiplies by
        /// txtTyGiaTT. It then adds TIENTHUENK, TIEN_TTTDB and CPHI_KHAC and subtracts TIEN_CK. The
        /// result, passed through tinhtongCellReadOnly, goes to TIEN_VON when NHAP_XUAT is 'N' and
        /// to TIEN_BAN otherwise.
        /// </summary>
        private void dgrChiTiet_TinhTienVonTienBan(object sender, DataGridViewCellEventArgs e)
        {
            // Returns on the header row (index -1). It also returns when the cell's Value is the
            // same object as the one dgrChiTiet_CellBeginEdit stored; because both operands are
            // typed object, == here compares references.
            if (e.RowIndex == -1 || this._currentCellValue ==
                (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex]
                .Value)
                return;
            DataGridViewRow row = this.dgrChiTiet.Rows[e.RowIndex];
            Decimal thanhTien;
            Decimal tongTien;
            Decimal tyGia;
            Decimal tienThueNk;
            Decimal tienThueTtdb;

            {
                // Calling ToString on the cell Value requires THANH_TIEN to be non-null. The same
                // holds for TIENTHUENK, TIEN_TTTDB, TIEN_CK and CPHI_KHAC below.
                thanhTien = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THANH_TIEN"].Value.ToString()));
                object maThue = row.Cells["MA_THUE"].Value;
                bool vatTrucTiep = false;
                // Apostrophes in the code are doubled so the DataTable.Select filter stays a valid
                // string literal. If no row matches, vatTrucTiep stays false and the amount is
                // used as is.
                DataRow[] dataRowArray =
                    this._cboDM_THUE.dataTable.Select("MA_THUE = '" + Convert.ToString(maThue).Replace("'", "''") + "'");
                if (dataRowArray.Length != 0)
                    vatTrucTiep = ConvertIFS.ToBoolean(dataRowArray[0]["VAT_TTIEP"].ToString());
                if (vatTrucTiep)
                {
                    Decimal thueXuat = ConvertIFS.ToDecimal(dataRowArray[0]["THUE_XUAT"].ToString());
                    // Takes the tax out of a tax-inclusive amount. For example, 110 at THUE_XUAT
                    // 10 gives 110 * 100 / 110 = 100.
                    tongTien = thanhTien * 100M / (100M + thueXuat);
                }
                else
                    tongTien = thanhTien;

                // The exchange rate is always read, but it is applied only when chkNgoaiTe is
                // checked. For example, 100 at a rate of 23000 becomes 2,300,000.
                tyGia = ConvertIFS.ToDecimal(this.txtTyGiaTT.TextBoxNumber.Value);
                if (this.chkNgoaiTe.Checked)
                    tongTien *= tyGia;
                tienThueNk = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIENTHUENK"].Value.ToString()));
                tienThueTtdb = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_TTTDB"].Value.ToString()));
                Decimal tienCk = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TIEN_CK"].Value.ToString()));
                Decimal cphiKhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["CPHI_KHAC"].Value.ToString()));
                // Continuing the example: 2,300,000 + 50,000 TIENTHUENK + 0 TIEN_TTTDB + 10,000
                // CPHI_KHAC - 20,000 TIEN_CK = 2,340,000.
                tongTien = tongTien + tienThueNk + tienThueTtdb + cphiKhac - tienCk;
                // The direction picks the target cell: TIEN_VON for 'N' and TIEN_BAN for any other
                // NHAP_XUAT value.
                if (this.NHAP_XUAT == 'N')
                    row.Cells["TIEN_VON"].Value = this.tinhtongCellReadOnly(tongTien);
                else
                    row.Cells["TIEN_BAN"].Value = this.tinhtongCellReadOnly(tongTien);
            }
        }
    }
}
