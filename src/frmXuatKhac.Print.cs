/*
 * Holds helper code for a stock receipt/issue voucher form. It formats the numeric total boxes and
 * recalculates each detail row's amounts when foreign-currency mode or the exchange rate changes.
 * It narrows the MA_DTTH choices to the accounts entered on a row, builds report data and opens a
 * print-preview child form, and draws random primary keys checked against CTU_NXHH. It also wires
 * the grid's lookup combos to catalog and search forms. The NHAP_XUAT flag ('N' for receipt,
 * anything else for issue) decides both which amount column the recalculation fills and which
 * preview form printing opens.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using IFS;
using IFS.Data.Report;
using IFS2008_DataAccess;
using IFS2008_Controls;
using Delegates = IFS2008_Controls.Delegates;
using System.Data.OleDb;
using IFS.Util;
namespace VTHH
{
    public partial class frmXuatKhac : frmCNCT_VTHH_Parent
    {
        #region function 

        /// <summary>
        /// Formatting only: every exchange-rate and total box is set to decimal input with two
        /// digits after the point, and no value is changed.
        /// </summary>
        private void SetTextBoxNhapNgoaiTe()
        {
            txtTyGiaHT.TextBoxNumber._IsDecimal = true;
            txtTyGiaHT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTyGiaTT.TextBoxNumber._IsDecimal = true;
            txtTyGiaTT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTongTienHang.TextBoxNumber._IsDecimal = true;
            txtTongTienHang.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTongChietKhau.TextBoxNumber._IsDecimal = true;
            txtTongChietKhau.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTongThue.TextBoxNumber._IsDecimal = true;
            txtTongThue.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTongChiPhi.TextBoxNumber._IsDecimal = true;
            txtTongChiPhi.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTongCong.TextBoxNumber._IsDecimal = true;
            txtTongCong.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTongThueNK.TextBoxNumber._IsDecimal = true;
            txtTongThueNK.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTongThueTTDB.TextBoxNumber._IsDecimal = true;
            txtTongThueTTDB.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;
        }
        /// <summary>
        /// Two paths. If the sender is the checkbox, the DON_GIA1 editor and column visibility are
        /// switched, then every row's price is reset and re-run through the end-edit handler. Any
        /// other sender recomputes every row from its own cells using the current rate, then
        /// refreshes the totals once.
        /// </summary>
        private void ThayDoiNgoaiTeVaTyGia(Object sender)
        {
            DataGridViewTextBoxNumberEditingControl txtDonGia;
            // The settings below are applied to the editing control held by the DON_GIA1 column's
            // cell template, not to any single row's cell.
            txtDonGia = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["DON_GIA1"].CellTemplate).m_ctr;

            decimal _dSoLuong = 0, _dDonGia = 0, _dTienHangNT = 0, _dTyLeCK = 0, _dThueSuat = 0, _dTongTienThue = 0, _dTienHang = 0, _dTienVon = 0, _dTienBan = 0
                , _dTienThueNK_NT = 0, _dTienThueTTDB_NT = 0, _dThueNK = 0, _dThueTTDB = 0;
            Object _oMaThue = null; decimal _dTyGiaTT = 0;

            // This is an exact type comparison, not "is", so a subclass of IFS2008_CheckBox would
            // fall through to the recalculation branch.
            if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_CheckBox))
            {
                if (this.chkNgoaiTe.Checked)
                {
                    txtDonGia.TypeTextBoxNumBer = TypeTextBox.CURRENCY;
                    txtDonGia._MaxLength = OverDecimal._0;
                    txtDonGia.IsShowMessage = false;
                    // Enabled follows chkNgoaiTe.Enabled rather than true, so a disabled checkbox
                    // keeps the currency and rate boxes disabled even while checked.
                    cbbMaNTE.Enabled = chkNgoaiTe.Enabled;
                    txtTyGiaTT.Enabled = chkNgoaiTe.Enabled;
                    dgrChiTiet.Columns["THANH_TIEN"].Visible = true;
                }
                else
                {
                    txtDonGia.TypeTextBoxNumBer = TypeTextBox.CURRENCY_DEFAULT;
                    txtDonGia._MaxLength = OverDecimal._0;
                    txtDonGia.IsShowMessage = false;
                    cbbMaNTE.Enabled = false;
                    txtTyGiaTT.Enabled = false;
                    dgrChiTiet.Columns["THANH_TIEN"].Visible = false;

                    // Currency code and rate are cleared so neither stays on the voucher while
                    // foreign-currency mode is off.
                    cbbMaNTE.Text = "";
                    txtTyGiaTT.TextBoxNumber.Text = "";
                }

                int iCol = dgrChiTiet.Columns["DON_GIA1"].Index;
                foreach (DataGridViewRow dgrRow in dgrChiTiet.Rows)
                {
                    // Prices go to 0 on both check and uncheck. Each row then passes through
                    // dgrChiTiet_CellEndEdit as if the user had edited it, so its dependent cells
                    // are recomputed from the zero price.
                    dgrRow.Cells[iCol].Value = 0;
                    dgrChiTiet_CellEndEdit(dgrChiTiet, new DataGridViewCellEventArgs(iCol, dgrRow.Index));
                }
            }
            else
            {
                _dTyGiaTT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                foreach (DataGridViewRow dgrRow in dgrChiTiet.Rows)
                {
                    _oMaThue = dgrRow.Cells["MA_THUE"].Value;
                    _dThueSuat = 0;
                    bool VAT_TTIEP = false;
                    // If the row's tax code is not found in the tax catalog, VAT_TTIEP stays false
                    // and the row is treated as having no VAT included in its price.
                    DataRow[] rowThue = _cboDM_THUE.dataTable.Select("MA_THUE = '" + _oMaThue.ToString() + "'");
                    if (rowThue.Length > 0)
                    {
                        VAT_TTIEP = ConvertIFS.ToBoolean(rowThue[0]["VAT_TTIEP"].ToString());
                    }
                    _dSoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrRow.Cells["SO_LUONG"].Value.ToString()));
                    _dDonGia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrRow.Cells["DON_GIA1"].Value.ToString()));
                    //Tiền hàng = số lượng * đơn giá NT
                    _dTienHangNT = _dSoLuong * _dDonGia;
                    _dTienVon = _dTienHangNT;
                    _dTienBan = _dTienHangNT;
                    //Tiền hàng = tiền hàng NT * Tỷ giá TT
                    _dTienHang = _dTienHangNT;

                    // For direct-VAT items the amount includes VAT, which is backed out to a net
                    // value. Example: 1,100 at tax rate 10 gives 1,100 * 100 / 110 = 1,000 for
                    // both cost and sale value.
                    if (VAT_TTIEP)//Mặt hàng chịu thuế VAT trực tiếp
                    {
                        _dThueSuat = ConvertIFS.ToDecimal(rowThue[0]["THUE_XUAT"].ToString());
                        _dTienVon = _dTienHangNT * 100 / (100 + _dThueSuat);
                        _dTienBan = _dTienVon;
                    }
                    else
                    {
                        _dTienVon = _dTienHangNT;
                        _dTienBan = _dTienVon;
                    }

                    // Conversion happens after the VAT back-out. TIEN_HANG takes the gross amount,
                    // while cost and sale take the net. Example: net 1,000 NT at rate 25 gives
                    // 25,000.
                    if (chkNgoaiTe.Checked)
                    {
                        _dTienHang = _dTienHangNT * _dTyGiaTT;
                        _dTienVon = _dTienVon * _dTyGiaTT;
                        _dTienBan = _dTienBan * _dTyGiaTT;
                    }

                    // The checkbox applies to the whole loop, so when it is unchecked both
                    // import-tax amounts stay 0 for every row. Example: goods 1,000 with NK 10
                    // gives 100; the excise base is then 1,100, and at TTDB 20 gives 220.
                    if (chkXuatNhapKhau.Checked)
                    {
                        _dThueNK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrRow.Cells["THUEXUATNK"].Value.ToString()));
                        _dThueTTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrRow.Cells["THUETTDB"].Value.ToString()));
                        //Tiền thuế Nhập khẩu = Tiền hàng * thuế NK/100
                        _dTienThueNK_NT = _dTienHang * _dThueNK / 100;
                        ///Tiền thuế TTTĐB= (Tiền hàng + tiền hàng * thuế NK/100) * thuế TTTĐB
                        _dTienThueTTDB_NT = (_dTienHang + ((_dTienHang * _dThueNK / 100))) * _dThueTTDB / 100;
                        dgrRow.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(_dTienThueNK_NT);
                        dgrRow.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(_dTienThueTTDB_NT);
                    }

                    // The discount is taken from the net cost already converted to base currency.
                    // Example: 25,000 at TYLE_CK 2 gives 500, and the same value goes to TIEN_CK
                    // and into _dTienCKNT.
                    _dTyLeCK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrRow.Cells["TYLE_CK"].Value.ToString()));
                    //Tiền chiết khấu = tiền hàng * tỷ lệ chiết khấu/100
                    decimal _dTienCKNT = _dTienVon * _dTyLeCK / 100;
                    dgrRow.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(_dTienVon * _dTyLeCK / 100);
                    dgrRow.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(_dTienHang);

                    //Tiền chi phí
                    decimal _dTienChiPhi = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgrRow.Cells["CPHI_KHAC"].Value.ToString()));
                    // TinhThue runs only after TIEN_HANG and TIEN_CK have been written for this
                    // row.
                    TinhThue(dgrChiTiet, dgrRow.Index, 0);
                    // A receipt fills TIEN_VON and an issue fills TIEN_BAN, each as net + import
                    // tax + excise + other cost − discount. Example: 25,000 + 100 + 220 + 300 −
                    // 500 = 25,120.
                    if (NHAP_XUAT == 'N')
                    {
                        _dTienVon = _dTienVon + _dTienThueNK_NT + _dTienThueTTDB_NT + _dTienChiPhi - _dTienCKNT;
                        dgrRow.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(_dTienVon);
                    }
                    else
                    {
                        _dTienBan = _dTienBan + _dTienThueNK_NT + _dTienThueTTDB_NT + _dTienChiPhi - _dTienCKNT;
                        dgrRow.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(_dTienBan);
                    }
                }
                // Totals are recomputed once, after every row is updated, not once per row.
                TinhTong();
            }
        }
        #region sự kiện trên Datagridview
        /// <summary>
        /// Returns at once while hande_CellValueChanged_CbbTK_NO_CO is set. Otherwise the outer
        /// loop only checks whether the changed column is one of the 18 debit/credit account
        /// columns. On a match, all non-empty account codes in the row are joined and used to
        /// reload the MA_DTTH choices, and the break stops the loop if the current MA_DTTH is still
        /// valid.
        /// </summary>
        private void dgrChiTiet_CellValueChanged_CbbTK_NO_CO(object sender, DataGridViewCellEventArgs e)
        {
            if (hande_CellValueChanged_CbbTK_NO_CO) return;

            IFS2008_DataGridView dgrThis = sender as IFS2008_DataGridView;
            DataGridViewRow dgrRow = dgrThis.Rows[e.RowIndex];
            string[] strColumns = new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT"
                , "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            foreach (string str in strColumns)
            {
                if (str == dgrThis.Columns[e.ColumnIndex].Name)
                {
                    string strTK = "";
                    foreach (string str1 in strColumns)
                    {
                        Object ovalue = dgrRow.Cells[str1].Value;
                        if (ovalue.ToString().Trim().Length > 0)
                            strTK += ovalue.ToString().Trim() + ",";
                    }

                    // When no account is filled in, an empty string is passed to
                    // getDatatableDTTH_ByMA_TK.
                    if (strTK.Length > 0)
                        strTK = strTK.Remove(strTK.Length - 1);

                    // The shared _cboDTTH gets a new data table, and checkValue then tests the
                    // row's current MA_DTTH against it.
                    _cboDTTH.dataTable = getDatatableDTTH_ByMA_TK(strTK);

                    if (_cboDTTH.checkValue(dgrThis.Rows[e.RowIndex].Cells["MA_DTTH"].Value.ToString()))
                        break;

                    // A MA_DTTH value that is no longer among the allowed choices is cleared to
                    // DBNull rather than left on the row.
                    dgrThis.Rows[e.RowIndex].Cells["MA_DTTH"].Value = System.DBNull.Value;
                }
            }
        }
        /// <summary>
        /// Applies the same account-based filtering when the user enters the MA_DTTH cell, so the
        /// choice list matches the row's current accounts. Header cells (row index -1) are ignored.
        /// </summary>
        private void dgrChiTiet_CellEnter_ColumnMA_DTTH(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
                return;
            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "MA_DTTH")
            {
                string[] strColumns = new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT"
                    , "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
                DataGridViewRow dgrRow = dgrChiTiet.Rows[e.RowIndex];

                string strTK = "";
                foreach (string str in strColumns)
                {
                    Object ovalue = dgrRow.Cells[str].Value;
                    if (ovalue.ToString().Trim().Length > 0)
                        strTK += ovalue.ToString().Trim() + ",";
                }

                if (strTK.Length > 0)
                    strTK = strTK.Remove(strTK.Length - 1);

                _cboDTTH.dataTable = getDatatableDTTH_ByMA_TK(strTK);

                // Only the entered cell is cleared, and only when its value is not in the filtered
                // list.
                if (!_cboDTTH.checkValue(dgrChiTiet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()))
                    dgrChiTiet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = System.DBNull.Value;
            }
        }
        #endregion

        /// <summary>
        /// Does nothing for an empty grid. The detail table is committed and copied, amount columns
        /// are converted, and recipient, warehouse, voucher and company fields are gathered. A
        /// receipt or issue preview is then opened as an MDI child of this form's parent. Values go
        /// into two places: the reportParams dictionary handed over as _param, and
        /// dataRPT.Params/ParamsHT.
        /// </summary>
        private void InPhieu(string strFileRPT)
        {
            if ((dgrChiTiet.DataSource as DataTable).Rows.Count == 0)
            {
                return;
            }
            this.Cursor = Cursors.WaitCursor;
            DataRPTIFS dataRPT = new DataRPTIFS();
            DataTable dt = null, dtBody = null, dtKho = null;
            Dictionary<string, object> reportParams = new Dictionary<string, object>();

            dataRPT.FileNameRPT = strFileRPT;

            (dgrChiTiet.DataSource as DataTable).AcceptChanges();
            // Working on a copy keeps the ConvertToDecimal changes out of the table bound to the
            // grid.
            dtBody = (dgrChiTiet.DataSource as DataTable).Copy();

            dataRPT.ConvertToDecimal(ref dtBody, new string[] { "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", "SO_LUONG", "DON_GIA1", "GIA_VON", "DGIA_VON" }); ;
            //Lấy thông tin đơn vị phân phối nhận hàng
            dt = getDataIFS.GetDTPhapNhan(cbbDTPhapNhan.Text);
            // Thông tin MST, điện thoại
            if (dt.Rows.Count > 0)
            {
                // DBNull fields become "". Both branches add the same five keys, so the report
                // gets them even when the legal-entity lookup returns no row.
                reportParams.Add("NGUOINHANHANG", dt.Rows[0]["TEN_DTPN"] == System.DBNull.Value ? "" : dt.Rows[0]["TEN_DTPN"].ToString());
                reportParams.Add("DIACHINGUOINHAN", dt.Rows[0]["DIA_CHI"] == System.DBNull.Value ? "" : dt.Rows[0]["DIA_CHI"].ToString());
                reportParams.Add("MA_DTPN", dt.Rows[0]["MA_DTPN"] == System.DBNull.Value ? "" : dt.Rows[0]["MA_DTPN"].ToString());
                reportParams.Add("SoDienThoai", dt.Rows[0]["DIEN_THOAI"] == System.DBNull.Value ? "" : dt.Rows[0]["DIEN_THOAI"].ToString());
                reportParams.Add("MaSoThueVAT", dt.Rows[0]["MASO_VAT"] == System.DBNull.Value ? "" : dt.Rows[0]["MASO_VAT"].ToString());
            }
            else
            {
                reportParams.Add("NGUOINHANHANG", "");
                reportParams.Add("DIACHINGUOINHAN", "");
                reportParams.Add("MA_DTPN", "");
                reportParams.Add("SoDienThoai", "");
                reportParams.Add("MaSoThueVAT", "");
            }
            reportParams.Add("MA_KHO", cbbKho.Text);
            reportParams.Add("TENKHONHAP", cbbKho.col2ListviewValue == null ? "" : cbbKho.col2ListviewValue);
            // Looks up the warehouse address by code with single quotes doubled. An unknown code
            // leaves DIADIEMNHAP as "".
            dtKho = getDataIFS.GetTable("DM_KHO", "\"MA_KHO\" = '" + cbbKho.Text.Replace("'", "''") + "'", new string[] { "DIA_CHI" });
            string strDiachiKho = "";
            if (dtKho.Rows.Count > 0)
            {
                strDiachiKho = dtKho.Rows[0]["DIA_CHI"].ToString();
            }
            reportParams.Add("DIADIEMNHAP", strDiachiKho);
            reportParams.Add("SOTIENCHU", txtTongTienHang.TextBoxNumber.Value);
            dataRPT.Params.Add("NGAYKY", new DateTime(1970, 1, 1));
            dataRPT.DataTableDetail = dtBody;
            dataRPT.Params.Add("SDungNgonNhuMB", true);
            dataRPT.Params.Add("SO_CTU", txtSoPhieuXuat.Text);
            dataRPT.Params.Add("LIDO", txtDienGiai.Text);
            dataRPT.Params.Add("USER_FULLNAME", getDataIFS.GetFullName(IFS2008_Controls.frmParent.m_strUserID));
            dataRPT.Params.Add("THUKHO", "");
            dataRPT.Params.Add("NUMBER_SEPARATOR", frmParent.m_strSepaNumber);
            dataRPT.Params.Add("DECIMAL_SYMBOL", frmParent.m_strDecimal);
            dataRPT.Params.Add("NGAYXUATNHAP", txtNgayNhapXuat.GetValueDefaul());

            // Each column of the first company row becomes a ParamsHT entry named after that
            // column, so the available keys depend on what GetDonVi returns.
            dt = GetDonVi(frmParent.m_strConDBSYS, frmParent.m_strMaDV);
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    dataRPT.ParamsHT.Add(dt.Columns[i].ColumnName, dt.Rows[0][i].ToString());
                }
            }
            this.Cursor = Cursors.Default;
            if (NHAP_XUAT == 'N')
            {
                frmInBS_NHH _frmInBS_NHH = new frmInBS_NHH(true);
                _frmInBS_NHH.isDonGiaNgoaiTe = chkNgoaiTe.Checked;
                // A receipt sends empty NO/CO. An issue sends the distinct cost debit and credit
                // accounts found in the detail rows.
                dataRPT.Params.Add("NO", "");
                dataRPT.Params.Add("CO", "");
                _frmInBS_NHH._dataRPT = dataRPT;
                _frmInBS_NHH._param = reportParams;
                _frmInBS_NHH.frmParentDM = this.ParentForm;
                _frmInBS_NHH.MdiParent = this.ParentForm;
                _frmInBS_NHH.Show();
            }
            else
            {
                frmInBS_XHH _frmInBS_XHH = new VTHH.frmInBS_XHH();
                _frmInBS_XHH.isDonGiaNgoaiTe = chkNgoaiTe.Checked;
                // Collects the distinct TKNO_TVON and TKCO_TVON values across all detail rows.
                // Each is then turned into one string for the NO and CO parameters.
                Dictionary<string, ArrayList> _tkData = UtilVTHH.getDistinctItemInDataTable(dataRPT.DataTableDetail, new string[] { "TKNO_TVON", "TKCO_TVON" });
                dataRPT.Params.Add("NO", UtilVTHH.GetStringDistinctItem(_tkData, new string[] { "TKNO_TVON" }));
                dataRPT.Params.Add("CO", UtilVTHH.GetStringDistinctItem(_tkData, new string[] { "TKCO_TVON" }));
                _frmInBS_XHH._dataRPT = dataRPT;
                // LIDO goes into reportParams only for issues; dataRPT.Params carries it in both
                // cases.
                reportParams.Add("LIDO", txtDienGiai.Text);
                _frmInBS_XHH._param = reportParams;
                _frmInBS_XHH.frmParentDM = this.ParentForm;
                _frmInBS_XHH.MdiParent = this.ParentForm;
                _frmInBS_XHH.Show();
            }
        }

        /// <summary>
        /// The template is chosen from LoaiCTU: VT1 and VT2 use the receipt template, VT3 to VT5
        /// use the issue template, and any other type prints nothing. The preview form is chosen
        /// separately, from NHAP_XUAT.
        /// </summary>
        private void InPhieu()
        {
            if ((dgrChiTiet.DataSource as DataTable).Rows.Count == 0)
            {
                return;
            }
            switch (LoaiCTU)
            {
                case "VT1":
                case "VT2":
                    InPhieu("\\RPT\\VTHH\\PhieuNhapKho.rpt");
                    break;
                case "VT4":
                case "VT5":
                case "VT3":
                    InPhieu("\\RPT\\VTHH\\PhieuXuatKho.rpt");
                    break;
                default:
                    return;
            }
        }

        #region DB

        /// <summary>
        /// Returns true when any row has newKey in columnName. With isUpdate, rows equal to oldKey
        /// are excluded, so a record keeping its own key is not counted as a duplicate. Single
        /// quotes and backslashes are doubled before the values are placed in the SQL.
        /// </summary>
        private bool IsExits(string tableName, string columnName, object oldKey, object newKey, bool isUpdate)
        {
            bool _result = false;
            string _strSql = "";

            if (oldKey != null)
                oldKey = oldKey.ToString().Replace("'", "''").Replace(@"\", @"\\");

            // newKey must not be null, because ToString is called on it.
            newKey = newKey.ToString().Replace("'", "''").Replace(@"\", @"\\");

            if (isUpdate)
            {
                _strSql = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" ='" + newKey + "' and  \"" + columnName + "\" <>'" + oldKey + "'";
            }
            else
            {
                _strSql = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" ='" + newKey + "'";
            }

            DataSet ds = m_getData.GetDataSetBySql(_strSql);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                _result = true;
            }
            return _result;
        }
        /// <summary>
        /// Counts CTU_NXHH rows with the form's current LoaiCTU (null treated as "") and the given
        /// number. Only a count string of exactly "0" means the number is free.
        /// </summary>
        private bool IsExitsSO_CTU(object maCTU, string soCTU)
        {
            soCTU = soCTU.Replace("'", "''").Replace(@"\", @"\\");
            string strMaCTU = (LoaiCTU ?? "").Replace("'", "''").Replace(@"\", @"\\");
            string _strSql = "select COUNT(*) from \"CTU_NXHH\" WHERE \"MA_CTU\" = '" + strMaCTU + "' AND \"SO_CTU\" = '" + soCTU + "'";
            if (m_getData.GetDataAsString(_strSql) == "0")
                return false;
            return true;
        }
        /// <summary>
        /// Draws non-negative random ints until one is not already a PR_KEY in CTU_NXHH, running
        /// one query per attempt, and returns it as a string.
        /// </summary>
        private string CreateKEY()
        {
            Random rd = new Random();
            int key = rd.Next();
            bool isExit = IsExits("CTU_NXHH", "PR_KEY", "", key.ToString(), false);
            while (isExit)
            {
                key = rd.Next();
                isExit = IsExits("CTU_NXHH", "PR_KEY", "", key.ToString(), false);
            }
            return key.ToString();
        }
        #endregion
        /// <summary>
        /// Builds a new lookup combo for one grid column and registers it there. A "MA_X" name maps
        /// to form frmDM_X and combo name cbbGrid_MA_X; for example, MA_KHO splits after its first
        /// '_' into frmDM_KHO and cbbGrid_MA_KHO. A null table adds nothing.
        /// </summary>
        private void AddCboToDataGridView(IFS2008_DataGridView dataGrid, string colName, DataTable dt)
        {
            if (dt == null)
            {
                return;
            }
            IFS2008_cbbListview _cbb = new IFS2008_cbbListview();
            _cbb.EnterTab = true;
            _cbb.listviewColWidth1 = 90;
            _cbb.listviewWidth = 300;
            _cbb.dataTable = dt;
            string _strFormName = ""; string _cbbGridName = "";
            if (colName.Substring(0, 3) == "MA_")
            {
                _strFormName = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                _cbbGridName = "cbbGrid_" + colName;
            }
            // A colName shorter than five characters makes Substring(0, 5) throw. TKNO_/TKCO_
            // columns get the account catalog and search-only focus handlers, then return early
            // without an openForm handler.
            if (colName.Substring(0, 5) == "TKNO_" || colName.Substring(0, 5) == "TKCO_")
            {
                _strFormName = "frmDM_TK"; _cbbGridName = "cbbGrid_DM_TK_" + colName;

                _cbb.FormName = _strFormName;
                _cbb.kpFunc = new Delegates.keyPressFunc(OpenFrmSearch);
                _cbb.Name = _cbbGridName;
                _cbb.gotFocusDelegate += new Delegates.gotFocusHandler(cbbListView_TimKiem_GotFocus);
                _cbb.lostFocusDelegate += new Delegates.gotFocusHandler(cbbListView_TimKiem_LostFocus);
                dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, _cbb);
                return;
            }
            if (colName == "MA_VTU")
            {
                // For MA_VTU, Enter does not move focus on, and the catalog is the goods list
                // rather than frmDM_VTU.
                _cbb.EnterTab = false;
                _strFormName = "frmDM_HANGHOA";
            }
            if (colName == "MA_DVT")
            {
                _strFormName = "frmDM_HANGHOA"; _cbbGridName = "cbbGrid_DVT";
            }
            // DGIA_VON and MA_DVT get only data and registration, with no handlers. For MA_DVT the
            // name cbbGrid_DVT is set, but it is never assigned to the combo in this method.
            if (colName != "DGIA_VON" && colName != "MA_DVT")
            {
                // These three columns get search and focus handlers but no openForm, so they
                // cannot open a catalog form.
                if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_KMCP")
                {
                    _cbb.FormName = _strFormName;
                    _cbb.kpFunc = new Delegates.keyPressFunc(OpenFrmSearch);
                    _cbb.Name = _cbbGridName;
                    _cbb.gotFocusDelegate += new Delegates.gotFocusHandler(cbbListView_TimKiem_GotFocus);
                    _cbb.lostFocusDelegate += new Delegates.gotFocusHandler(cbbListView_TimKiem_LostFocus);
                }
                else
                {
                    _cbb.FormName = _strFormName;
                    _cbb.openForm = new Delegates.openFormHandle(OpenFrmDM);
                    _cbb.kpFunc = new Delegates.keyPressFunc(OpenFrmSearch);
                    _cbb.Name = _cbbGridName;
                    _cbb.gotFocusDelegate += new Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
                    _cbb.lostFocusDelegate += new Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
                }
            }
            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, _cbb);
        }
        /// <summary>
        /// Applies the same mapping to a caller-supplied combo, creating one only when null; ref
        /// hands a new instance back. There is no TKNO_/TKCO_ branch, MA_VTU keeps EnterTab true,
        /// and the MA_CHUONG group gets no FormName. Handlers are added with +=, so a repeated call
        /// on the same instance attaches them again.
        /// </summary>
        private void AddCboToDataGridView(IFS2008_DataGridView dataGrid, string colName, ref IFS2008_cbbListview cbo, DataTable dt)
        {
            if (dt == null)
            {
                return;
            }
            if (cbo == null)
            {
                cbo = new IFS2008_cbbListview();
            }
            cbo.EnterTab = true;
            cbo.listviewColWidth1 = 90;
            cbo.listviewWidth = 300;
            cbo.dataTable = dt;
            string _strFormName = ""; string _cbbGridName = "";
            if (colName.Substring(0, 3) == "MA_")
            {
                _strFormName = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                _cbbGridName = "cbbGrid_" + colName;
            }
            if (colName == "MA_VTU")
            {
                _strFormName = "frmDM_HANGHOA";
            }
            if (colName == "MA_DVT")
            {
                _strFormName = "frmDM_HANGHOA";
                _cbbGridName = "cbbGrid_DVT";
            }
            if (colName != "DGIA_VON" && colName != "MA_DVT")
            {
                if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_KMCP")
                {
                    cbo.kpFunc = new Delegates.keyPressFunc(OpenFrmSearch);
                    cbo.Name = _cbbGridName;
                    cbo.gotFocusDelegate += new Delegates.gotFocusHandler(cbbListView_TimKiem_GotFocus);
                    cbo.lostFocusDelegate += new Delegates.gotFocusHandler(cbbListView_TimKiem_LostFocus);
                }
                else
                {
                    cbo.FormName = _strFormName;
                    cbo.openForm = new Delegates.openFormHandle(OpenFrmDM);
                    cbo.kpFunc = new Delegates.keyPressFunc(OpenFrmSearch);
                    cbo.Name = _cbbGridName;
                    cbo.gotFocusDelegate += new Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
                    cbo.lostFocusDelegate += new Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
                }
            }

            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }

        #endregion

        #region AddDataToHashtale
        /// <summary>
        /// Null and DBNull store defaultValue; anything else is stored as a decimal parsed from its
        /// string. Hashtable.Add throws if key is already present.
        /// </summary>
        private void AddDecimalValueToHashtable(Hashtable htb, string key, object value, Object defaultValue)
        {
            if (value == null || value == System.DBNull.Value)
            {
                htb.Add(key, defaultValue);
            }
            else
            {
                htb.Add(key, ConvertIFS.ToDecimal(CUtil.removeSepaNumber(value.ToString())));
            }
        }
        #endregion
        /// <summary>
        /// Sets LASTID in LIST_ID for the given table and field, using the form's connection and
        /// transaction fields, so it commits or rolls back with whatever transaction those hold.
        /// </summary>
        private bool UpdateLIST_ID(string tableName, string keyName, int lastID)
        {
            string tableUpdate = "LIST_ID";
            string whereCondition = "\"TABLES\" = '" + tableName + "' and \"FIELD_NAME\" = '" + keyName + "'";
            Hashtable htbValueParameter = new Hashtable();
            htbValueParameter.Add("LASTID", lastID);
            return m_updateData.Update(tableUpdate, htbValueParameter, whereCondition, connection, ref transaction);

        }
        /// <summary>
        /// The sender is stored in m_txtMAcurrent on every call, before the key is checked.
        /// </summary>
        private void txtMA_CheckOnkeyTabSender(object Sender, Keys keyData)
        {
            m_txtMAcurrent = ((IFS2008_TextBox)Sender);
            if (keyData == Keys.Tab)
            {
                // The first call's result is discarded, and the code is looked up again in a
                // second call. The typed code's quotes are doubled in the filter. An unknown code on
                // Tab opens the search form.
                GetDM_MAUHDON();

                if (GetDM_MAUHDON().Select("MA_MAUHDON = '" + m_txtMAcurrent.Text.Replace("'", "''") + "'").Length == 0)
                {
                    OpenFrmSearch(Sender);
                }
            }
        }
        /// <summary>
        /// Wires the header controls so that opening goes to OpenFrmDM and a search key press goes
        /// to OpenFrmSearch. Setting txtSoCTGS's FormName is what lets OpenFrmDM recognise it.
        /// </summary>
        private void SetEventForCbb()
        {
            txtSoCTGS.FormName = "frmDM_CTGS";
            cbbDTPhapNhan.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            cbbPTNX.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            cbbMaNTE.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            cbbKho.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);

            txtSoCTGS.openForm = new IFS2008_TextBox.openFormHandle(OpenFrmDM);
            txtMA_MAUHDON.openForm = new IFS2008_TextBox.openFormHandle(OpenFrmDM);

            cbbPTNX.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            cbbDTPhapNhan.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            cbbMaNTE.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            cbbKho.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);

            txtSoCTGS.kpFunc = new IFS2008_TextBox.keyPressFunc(OpenFrmSearch);
            txtMA_MAUHDON.kpFunc = new IFS2008_TextBox.keyPressFunc(OpenFrmSearch);
        }
        /// <summary>
        /// Reads the form name and current code from the sender's exact type, and does nothing for
        /// a read-only textbox. frmDM_NTE is redirected to frmDM_TTE. After the catalog opens,
        /// DM_DelegateJump (if set) gets the current code. The two static callbacks are then
        /// pointed at this form's setters, so each call replaces any callback set earlier.
        /// Exceptions go to ExceptionHandler.Process and are not rethrown.
        /// </summary>
        private void OpenFrmDM(object sender, string strFormName)
        {
            try
            {
                string strDMName = "";
                string strMaDuocChon = "";
                if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
                {
                    IFS2008_cbbListview_Label obj = (IFS2008_cbbListview_Label)sender;
                    strDMName = obj.FormName;
                    strMaDuocChon = obj.Text.Trim();
                }
                else if (sender.GetType() == typeof(IFS2008_cbbListview))
                {
                    IFS2008_cbbListview obj = (IFS2008_cbbListview)sender;
                    strDMName = obj.FormName;
                    strMaDuocChon = obj.Text.Trim();
                }
                else if (sender.GetType() == typeof(IFS2008_TextBox))
                {
                    IFS2008_TextBox obj = (IFS2008_TextBox)sender;
                    if (obj.ReadOnly)
                        return;
                    strDMName = obj.FormName;
                    strMaDuocChon = obj.Text.Trim(); ;
                    if (obj.FormName == "frmDM_CTGS")
                    {
                        // Opening the CTGS catalog sets dtTableCTGS to null.
                        dtTableCTGS = null;
                    }
                }
                if (strDMName == "frmDM_NTE") strDMName = "frmDM_TTE";
                DANHMUC.frmDANHMUC_Parent.OpenFormByName(strDMName, this.ParentForm, sender);
            
                if (DANHMUC.frmDANHMUC_Parent.DM_DelegateJump != null)
                    DANHMUC.frmDANHMUC_Parent.DM_DelegateJump(sender, strMaDuocChon);
                IFS2008_DataGridView.Setvalue = new IFS2008_DataGridView.DlgSetValue(setTextForCbb);
                DANHMUC.frmDANHMUC_Parent.DM_Delegate = new DANHMUC.frmDANHMUC_Parent.DM_DelegateHandel(setDataForCbb);
            }
            catch (Exception ex)
            {
                IFS.ExceptionHandler.Process(ex);
            }
        }
    }
}
