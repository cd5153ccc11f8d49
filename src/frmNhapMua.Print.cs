/*
 * Sets decimal entry on the form's rate and total boxes. When chkNgoaiTe or the rate changes, it
 * recomputes each grid row's goods, duty, discount and cost or sale amounts. It keeps the MA_DTTH
 * cell in line with the account codes on its row. It turns the grid's DataTable into a report job
 * by copying the rows, collecting header, warehouse and unit parameters, and pairing debit and
 * credit account columns, then opens one of two print forms chosen by NHAP_XUAT. Database helpers
 * check for existing keys and document numbers, draw an unused random PR_KEY, and write LASTID
 * through the shared connection and transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Npgsql;
using IFS;
using IFS.Data;
using IFS.Data.Report;
using IFS.Util;
using IFS2008_Controls;
using IFS2008_Controls.Delegates;
using IFS2008_DataAccess;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
namespace VTHH
{
    public partial class frmNhapMua : frmCNCT_VTHH_Parent
    {
        #region Cac func dinh dang textboxnumber ngoai te
        /// <summary>
        /// Switches both rate boxes and the seven total boxes to decimal entry with two digits
        /// after the point; it only assigns these two properties on each box and reads no data.
        /// </summary>
        private void SetTextBoxNhapNgoaiTe()
        {
            this.txtTyGiaHT.TextBoxNumber._IsDecimal = true;
            this.txtTyGiaHT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.TwoNumAfter;
            this.txtTyGiaTT.TextBoxNumber._IsDecimal = true;
            this.txtTyGiaTT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.TwoNumAfter;

            this.txtTongTienHang.TextBoxNumber._IsDecimal = true;
            this.txtTongTienHang.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.TwoNumAfter;

            this.txtTongChietKhau.TextBoxNumber._IsDecimal = true;
            this.txtTongChietKhau.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.TwoNumAfter;

            this.txtTongThue.TextBoxNumber._IsDecimal = true;
            this.txtTongThue.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.TwoNumAfter;

            this.txtTongChiPhi.TextBoxNumber._IsDecimal = true;
            this.txtTongChiPhi.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.TwoNumAfter;

            this.txtTongCong.TextBoxNumber._IsDecimal = true;
            this.txtTongCong.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.TwoNumAfter;

            this.txtTongThueNK.TextBoxNumber._IsDecimal = true;
            this.txtTongThueNK.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.TwoNumAfter;

            this.txtTongThueTTDB.TextBoxNumber._IsDecimal = true;
            this.txtTongThueTTDB.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal.TwoNumAfter;
        }

        /// <summary>
        /// Branches on the sender's exact runtime type. If an IFS2008_CheckBox raised the change,
        /// it reconfigures the DON_GIA1 editor and zeroes every unit price. Any other sender is
        /// treated as a rate change, and every row's amounts are recomputed from SO_LUONG, DON_GIA1
        /// and the row's tax code.
        /// </summary>
        private void ThayDoiNgoaiTeVaTyGia(object sender)
        {
            DataGridViewTextBoxNumberEditingControl _ctrEdit1 = null;
            decimal _don_gia = 0;
            decimal _thanh_tien = 0;
            decimal _tienHang = 0;
            decimal _tienVon = 0;
            decimal _thueXuatNhapKhau = 0;
            decimal _thueTTDB = 0;
            decimal _tienThueXuatNhapKhau = 0;
            decimal _tienThueTTDB = 0;
            decimal _tyLeCK;

            decimal _cpKhac;

            decimal _tyGia = 0;

            object _maThue = null;
            decimal _thueSuat = 0;
            bool _isChiuthueTrucTiep = false;

            DataRow[] result = null;
            // The editing control is taken from the column's cell template, so the settings below
            // change how DON_GIA1 cells are edited, not the values already stored in them.
            _ctrEdit1 = ((DataGridViewTextboxNumberCell)(dgrChiTiet.Columns["DON_GIA1"].CellTemplate)).m_ctr;

            if (sender.GetType() == typeof(IFS2008_CheckBox))
            {
                if (chkNgoaiTe.Checked)
                {

                    // Checked: DON_GIA1 is edited as a numeric box, the currency and rate inputs
                    // follow chkNgoaiTe's own Enabled state, and THANH_TIEN becomes visible.
                    _ctrEdit1.TypeTextBoxNumBer = TypeTextBox.TextBoxNumber;
                    _ctrEdit1._MaxLength = OverDecimal.Hundred;
                    _ctrEdit1.IsShowMessage = false;

                    cbbMaNTE.Enabled = chkNgoaiTe.Enabled;
                    txtTyGiaTT.Enabled = chkNgoaiTe.Enabled;
                    dgrChiTiet.Columns["THANH_TIEN"].Visible = true;
                }
                else
                {
                    // Unchecked: the editor becomes a plain text box, the currency and rate inputs
                    // are disabled and emptied, and THANH_TIEN is hidden.
                    _ctrEdit1.TypeTextBoxNumBer = TypeTextBox.NormalTextBox;
                    _ctrEdit1._MaxLength = OverDecimal.Hundred;
                    _ctrEdit1.IsShowMessage = false;
                    cbbMaNTE.Enabled = false;
                    txtTyGiaTT.Enabled = false;


                    dgrChiTiet.Columns["THANH_TIEN"].Visible = false;

                    cbbMaNTE.Text = "";
                    txtTyGiaTT.TextBoxNumber.Text = "";
                }


                // Each row's unit price is set to 0 and the end-edit handler is called directly
                // with that cell's coordinates, so each row's derived amounts are recomputed as if
                // the user had typed the zero; prices entered under the previous mode are not
                // kept.
                int _indexDonGia = dgrChiTiet.Columns["DON_GIA1"].Index;
                foreach (DataGridViewRow rw in dgrChiTiet.Rows)
                {

                    rw.Cells[_indexDonGia].Value = 0;
                    dgrChiTiet_CellEndEdit(dgrChiTiet, new DataGridViewCellEventArgs(_indexDonGia, rw.Index));
                }
            }
            else
            {
                // Rate-change path: the rate is read once and reused for every row; when
                // chkNgoaiTe is unchecked it is read but never applied.
                _tyGia = IFS.ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);

                foreach (DataGridViewRow rw in dgrChiTiet.Rows)
                {
                    //Tính lại thuế
                    _maThue = rw.Cells["MA_THUE"].Value;
                    _thueSuat = 0;
                    _isChiuthueTrucTiep = false;

                    // Looks up the row's tax code in the cached _cboDM_THUE table; with no
                    // matching row _isChiuthueTrucTiep stays false and the else branch below makes
                    // the cost base equal the line amount.
                    result = _cboDM_THUE.dataTable.Select("MA_THUE = '" + _maThue.ToString() + "'");

                    if (result.Length > 0)
                    {
                        _isChiuthueTrucTiep = ConvertIFS.ToBoolean(result[0]["VAT_TTIEP"].ToString());
                    }

                    // Group separators are stripped from the quantity and price text before
                    // conversion; the line amount is quantity times price in the entry currency,
                    // e.g. 4 at 25 gives 100.
                    decimal _soluong = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rw.Cells["SO_LUONG"].Value.ToString()));
                    _don_gia = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rw.Cells["DON_GIA1"].Value.ToString()));
                    _thanh_tien = _soluong * _don_gia;
                    _tienHang = _thanh_tien;

                    decimal _tienBan = _thanh_tien;

                    // When VAT_TTIEP is true the tax rate is backed out of the line amount: 110 at
                    // THUE_XUAT 10 gives 110 * 100 / 110 = 100, which becomes both the cost and
                    // the sale base.
                    if (_isChiuthueTrucTiep)
                    {
                        _thueSuat = IFS.ConvertIFS.ToDecimal(result[0]["THUE_XUAT"].ToString());
                        _tienVon = _thanh_tien * 100 / (100 + _thueSuat);
                        _tienBan = _tienVon;
                    }
                    else
                    {
                        _tienVon = _thanh_tien;
                        _tienBan = _tienVon;

                    }

                    // All three bases are converted at the current rate, e.g. 100 at a rate of
                    // 23000 gives 2300000; the duty, discount and final amounts below are all
                    // computed from these converted values.
                    if (chkNgoaiTe.Checked)
                    {
                        _tienHang = _tienHang * _tyGia;
                        _tienVon = _tienVon * _tyGia;
                        _tienBan = _tienBan * _tyGia;
                    }

                    //>Thue xuat nhap khau_ChiPhiDau
                    if (chkXuatNhapKhau.Checked)//Tính thuế xuất nhập khẩu
                    {
                        //thue xuat nhap khau
                        _thueXuatNhapKhau = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rw.Cells["THUEXUATNK"].Value.ToString()));
                        _thueTTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rw.Cells["THUETTDB"].Value.ToString()));
                        // Duties are worked out on _tienHang, which is already in local
                        // currency when the foreign-currency box is ticked, so the rate must be
                        // applied before this step.
                        _tienThueXuatNhapKhau = _tienHang * _thueXuatNhapKhau / 100;
                        // The special duty is charged on goods plus import duty: goods 1000,
                        // THUEXUATNK 10 and THUETTDB 20 give an import duty of 100 and (1000 +
                        // 100) * 20 / 100 = 220.
                        _tienThueTTDB = (_tienHang + _tienHang * _thueXuatNhapKhau / 100) * _thueTTDB / 100;
                        // These cells are written only when chkXuatNhapKhau is checked; otherwise
                        // both duty amounts keep their initial 0 for every row, because the check
                        // state cannot change during the loop.
                        rw.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(_tienThueXuatNhapKhau);
                        rw.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(_tienThueTTDB);
                    }


                    //Tinh tien theo gia mua
                    //>Tien chiet khau
                    _tyLeCK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rw.Cells["TYLE_CK"].Value.ToString()));
                    // The discount percentage applies to the cost base, which for VAT_TTIEP codes
                    // is the amount after the rate was backed out: base 100 and TYLE_CK 5 give 5.
                    decimal _tienCK = (_tienVon * _tyLeCK / 100);
                    rw.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(_tienVon * _tyLeCK / 100);
                    rw.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(_tienHang);

                    //>Chi phi khac
                    _cpKhac = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rw.Cells["CPHI_KHAC"].Value.ToString()));

                    // TinhThue runs for this row after TIEN_HANG and TIEN_CK have been written and
                    // before TIEN_THUE is read in the branch below, so these steps must keep this
                    // order.
                    TinhThue(dgrChiTiet, rw.Index, 0);

                    // For NHAP_XUAT 'N' the final cost adds both duties and other costs and
                    // subtracts the discount: base 1000, duties 100 and 220, other 50 and discount
                    // 5 give 1365. When AP_DUNG_THUE_VAT is false, the row's TIEN_THUE is added as
                    // well.
                    if (NHAP_XUAT == 'N')
                    {
                        if (AP_DUNG_THUE_VAT)
                        {
                            _tienVon = _tienVon + _tienThueXuatNhapKhau + _tienThueTTDB + _cpKhac - _tienCK;
                        }
                        else
                        {
                            decimal _thue = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rw.Cells["TIEN_THUE"].Value.ToString()));
                            _tienVon = _tienVon + _tienThueXuatNhapKhau + _tienThueTTDB + _cpKhac - _tienCK + _thue;
                        }

                        rw.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(_tienVon);
                    }
                    else
                    {
                        // Any other NHAP_XUAT value builds the sale amount the same way, never
                        // adds TIEN_THUE, and writes TIEN_BAN instead of TIEN_VON.
                        _tienBan = _tienBan + _tienThueXuatNhapKhau + _tienThueTTDB + _cpKhac - _tienCK;
                        rw.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(_tienBan);
                    }
                }

                //Tinh Tong
                TinhTong();
            }
        }

        #endregion
        /// <summary>
        /// When one of the eighteen account columns changes, rebuilds the MA_DTTH choices from
        /// every account code on that row. If the row's MA_DTTH is no longer among those choices,
        /// it is cleared.
        /// </summary>
        private void dgrChiTiet_CellValueChanged_CbbTK_NO_CO(object sender, DataGridViewCellEventArgs e)
        {
            // While this flag is set the handler returns before reading the row, so no lookup
            // query runs and MA_DTTH is left as it is.
            if (hande_CellValueChanged_CbbTK_NO_CO)
            {
                return;
            }
            IFS2008_DataGridView dgr = sender as IFS2008_DataGridView;
            DataGridViewRow row = dgr.Rows[e.RowIndex];
            string[] cols = { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };

            // The outer loop only tests whether the changed column is an account column; on a
            // match the code list is built once and the loop breaks.
            foreach (string c in cols)
            {
                if (c == dgr.Columns[e.ColumnIndex].Name)
                {
                    string paramMatk = "";
                    foreach (string c1 in cols)
                    {
                        // Blank codes are skipped and the rest are joined with commas in array
                        // order, without removing duplicates: codes A and B with all others empty
                        // give "A,B".
                        object v = row.Cells[c1].Value;
                        if (v.ToString().Trim().Length > 0)
                        {
                            paramMatk += v.ToString().Trim() + ",";
                        }
                    }

                    if (paramMatk.Length > 0)
                    {
                        // Drops the trailing comma; a row with no codes passes an empty string to
                        // the lookup.
                        paramMatk = paramMatk.Remove(paramMatk.Length - 1);
                    }
                    // Replacing the combo's table means checkValue below tests only against the
                    // list for this row's codes.
                    _cboDTTH.dataTable = getDatatableDTTH_ByMA_TK(paramMatk);

                    if (!_cboDTTH.checkValue(dgr.Rows[e.RowIndex].Cells["MA_DTTH"].Value.ToString()))
                    {
                        // If this handler also fires for this change, MA_DTTH is not among the
                        // account columns, so the loop finds no match and nothing more happens.
                        dgr.Rows[e.RowIndex].Cells["MA_DTTH"].Value = DBNull.Value;
                    }

                    break;
                }
            }
        }
        /// <summary>
        /// On entering an MA_DTTH cell, performs the same rebuild, so the list offers only choices
        /// tied to the row's current account codes, and it clears a value that is not in that list.
        /// </summary>
        private void dgrChiTiet_CellEnter_ColumnMA_DTTH(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report row -1, which has no entry in Rows, so they are ignored.
            if (e.RowIndex == -1)
            {
                return;
            }

            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "MA_DTTH")
            {
                string[] cols = { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };

                DataGridViewRow row = dgrChiTiet.Rows[e.RowIndex];

                string strMaTk = "";
                foreach (string c in cols)
                {
                    object v = row.Cells[c].Value;
                    if (v.ToString().Trim().Length > 0)
                    {
                        strMaTk += v.ToString().Trim() + ",";
                    }
                }

                if (strMaTk.Length > 0)
                {
                    strMaTk = strMaTk.Remove(strMaTk.Length - 1);
                }

                _cboDTTH.dataTable = getDatatableDTTH_ByMA_TK(strMaTk);
                if (!_cboDTTH.checkValue(dgrChiTiet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()))
                {
                    dgrChiTiet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = DBNull.Value;
                }
            }
        }

        /// <summary>
        /// Pairs each row's debit and credit account columns into a table with columns Ten, NO and
        /// CO. One output row is added per pair where both codes are non-empty, so a row with only
        /// the TVON and CK pairs filled gives two rows; Ten holds the debit column name.
        /// </summary>
        private DataTable GetTableNO_CO()
        {
            DataTable _dtTableMaTkNo = new DataTable();
            _dtTableMaTkNo.Columns.Add("Ten");
            _dtTableMaTkNo.Columns.Add("NO");
            _dtTableMaTkNo.Columns.Add("CO");

            DataRow drChiTiet = null;
            string[] _arrayMaNo = { "TKNO_TVON", "TKCO_TVON",
                                      "TKNO_VAT", "TKCO_VAT",
                                      "TKNO_CK", "TKCO_CK",
                                      "TKNO_CPHI", "TKCO_CPHI",
                                      "TKNO_TNK", "TKCO_TNK",
                                      "TKNO_TTTDB", "TKCO_TTTDB"
                                  };

            // Rows come from the bound DataTable rather than from the grid's row collection.
            DataTable _tableData = dgrChiTiet.DataSource as DataTable;

            // With AP_DUNG_THUE_VAT true, the VAT pair is left out by skipping the index named
            // TKNO_VAT; the else branch is the same loop over all six pairs.
            if (AP_DUNG_THUE_VAT)
            {
                foreach (DataRow r in _tableData.Rows)
                {
                    // The step of 2 relies on _arrayMaNo listing each debit column immediately
                    // before its credit column.
                    for (int i = 0; i < _arrayMaNo.Length; i = i + 2)
                    {
                        if (_arrayMaNo[i] != "TKNO_VAT")
                        {
                            if (r[_arrayMaNo[i]].ToString().Length > 0 && r[_arrayMaNo[i + 1]].ToString().Length > 0)
                            {
                                drChiTiet = _dtTableMaTkNo.NewRow();
                                drChiTiet["Ten"] = _arrayMaNo[i];
                                drChiTiet["NO"] = r[_arrayMaNo[i]];
                                drChiTiet["CO"] = r[_arrayMaNo[i + 1]];

                                _dtTableMaTkNo.Rows.Add(drChiTiet);
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (DataRow r in _tableData.Rows)
                {
                    for (int i = 0; i < _arrayMaNo.Length; i = i + 2)
                    {
                        if (r[_arrayMaNo[i]].ToString().Length > 0 && r[_arrayMaNo[i + 1]].ToString().Length > 0)
                        {
                            drChiTiet = _dtTableMaTkNo.NewRow();
                            drChiTiet["Ten"] = _arrayMaNo[i];
                            drChiTiet["NO"] = r[_arrayMaNo[i]];
                            drChiTiet["CO"] = r[_arrayMaNo[i + 1]];

                            _dtTableMaTkNo.Rows.Add(drChiTiet);
                        }
                    }
                }
            }

            return _dtTableMaTkNo;
        }
        /// <summary>
        /// Loads the tax table and returns VAT_TTIEP for the first row whose MA_THUE matches
        /// exactly, cast to bool. A code that matches no row yields true, whereas the lookup in
        /// ThayDoiNgoaiTeVaTyGia reads the cached _cboDM_THUE table and treats an unknown code as
        /// false.
        /// </summary>
        private bool CheckLoaiThueTrucTiep(string _MaThue)
        {
            DataTable dtThue = getDataIFS.GetDM_THUE();
            foreach (DataRow r in dtThue.Rows)
            {
                if (r["MA_THUE"].ToString() == _MaThue)
                {
                    return (bool)r["VAT_TTIEP"];
                }
            }
            return true;
        }
        /// <summary>
        /// Builds a DataRPTIFS for the given report file and passes it, with a parameter
        /// dictionary, to a print form: frmInBS_NHH when NHAP_XUAT is 'N', otherwise frmInBS_XHH.
        /// Nothing is done when the grid's table has no rows.
        /// </summary>
        private void InPhieu(string strFileRPT)
        {

            if ((dgrChiTiet.DataSource as DataTable).Rows.Count == 0)
                return;

            // The wait cursor covers the database lookups below and is restored before the print
            // form opens.
            Cursor = Cursors.WaitCursor;

            DataRPTIFS dataRPT = new DataRPTIFS();
            DataTable DT_DONVI = null;

            string kieu_ct = cbbLoaiCT.Text;
            DataTable _tableResult = null;
            DataTable _Data = null;

            Dictionary<string, object> _paramsReport = new Dictionary<string, object>();

            dataRPT.FileNameRPT = strFileRPT;

            (dgrChiTiet.DataSource as DataTable).AcceptChanges();
            // AcceptChanges is applied to the bound table before copying, so the copy has no
            // pending row states and deleted rows are dropped; the grid's own table is committed
            // as a side effect.
            _Data = (dgrChiTiet.DataSource as DataTable).Copy();

            // The decimal conversion of these six columns is applied to the copy, not to the
            // grid's table.
            dataRPT.ConvertToDecimal(ref _Data, new string[] { "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", "SO_LUONG", "DON_GIA1" });

            // The first matching row for cbbDTPhapNhan supplies five header values, with DBNull
            // turned into empty strings. With no match, all five keys are still added as empty, so
            // both branches leave the same keys in the dictionary.
            _tableResult = getDataIFS.GetDTPhapNhan(cbbDTPhapNhan.Text);
            if (_tableResult.Rows.Count > 0)
            {
                _paramsReport.Add("NGUOINHANHANG", _tableResult.Rows[0]["TEN_DTPN"] == DBNull.Value ? "" : _tableResult.Rows[0]["TEN_DTPN"].ToString());
                _paramsReport.Add("DIACHINGUOINHAN", _tableResult.Rows[0]["DIA_CHI"] == DBNull.Value ? "" : _tableResult.Rows[0]["DIA_CHI"].ToString());
                _paramsReport.Add("MA_DTPN", _tableResult.Rows[0]["MA_DTPN"] == DBNull.Value ? "" : _tableResult.Rows[0]["MA_DTPN"].ToString());
                _paramsReport.Add("SoDienThoai", _tableResult.Rows[0]["DIEN_THOAI"] == DBNull.Value ? "" : _tableResult.Rows[0]["DIEN_THOAI"].ToString());
                _paramsReport.Add("MaSoThueVAT", _tableResult.Rows[0]["MASO_VAT"] == DBNull.Value ? "" : _tableResult.Rows[0]["MASO_VAT"].ToString());
            }
            else
            {
                _paramsReport.Add("NGUOINHANHANG", "");
                _paramsReport.Add("DIACHINGUOINHAN", "");
                _paramsReport.Add("MA_DTPN", "");
                _paramsReport.Add("SoDienThoai", "");
                _paramsReport.Add("MaSoThueVAT", "");
            }
            _paramsReport.Add("MA_KHO", cbbKho.Text);
            // TENKHONHAP falls back to an empty string when the combo has no second-column value.
            _paramsReport.Add("TENKHONHAP", cbbKho.col2ListviewValue == null ? "" : cbbKho.col2ListviewValue);
            // The warehouse code is placed in the filter with single quotes doubled and only
            // DIA_CHI is fetched; an unknown code leaves DIADIEMNHAP empty.
            DataTable dtKho =
                getDataIFS.GetTable(
                    "DM_KHO",
                    "\"MA_KHO\" = '" + cbbKho.Text.Replace("'", "''") + "'",
                    new string[]{"DIA_CHI" }
                    );
            string _DiaDiemNhap = "";
            if (dtKho.Rows.Count > 0)
            {
                _DiaDiemNhap = dtKho.Rows[0]["DIA_CHI"].ToString();
            }
            _paramsReport.Add("DIADIEMNHAP", _DiaDiemNhap);

            // SOTIENCHU takes the raw value of txtTongTienHang, not txtTongCong.
            _paramsReport.Add("SOTIENCHU", txtTongTienHang.TextBoxNumber.Value);
            // NGAYKY is a fixed constant date, while NGAYXUATNHAP below comes from the form's date
            // box.
            dataRPT.Params.Add("NGAYKY", new DateTime(1970, 01, 01));
            dataRPT.DataTableDetail = _Data;
            dataRPT.Params.Add("SDungNgonNhuMB", true);
            dataRPT.Params.Add("SO_CTU", txtSoPhieuXuat.Text);
            dataRPT.Params.Add("LIDO", txtDienGiai.Text);
            dataRPT.Params.Add("USER_FULLNAME", getDataIFS.GetFullName(frmParent.m_strUserID));
            dataRPT.Params.Add("THUKHO", "");
            dataRPT.Params.Add("NUMBER_SEPARATOR", frmParent.m_strSepaNumber);
            dataRPT.Params.Add("DECIMAL_SYMBOL", frmParent.m_strDecimal);
            dataRPT.Params.Add("NGAYXUATNHAP", txtNgayNhapXuat.GetValueDefaul());
            // TYGIA_NTE is the decimal rate when chkNgoaiTe is checked, otherwise the integer 1,
            // so amounts multiplied by it stay unchanged.
            if (chkNgoaiTe.Checked)
            {
                dataRPT.Params.Add("TYGIA_NTE", Convert.ToDecimal(txtTyGiaTT.TextBoxNumber.Value));
            }
            else
            {
                dataRPT.Params.Add("TYGIA_NTE", 1);
            }

            // Each column of the first unit row becomes a ParamsHT entry named after the column,
            // with its value as a string; an empty result adds no entries.
            DT_DONVI = GetDonVi(frmParent.m_strConDBSYS, frmParent.m_strMaDV);

            if (DT_DONVI.Rows.Count > 0)
            {
                for (int i = 0; i < DT_DONVI.Columns.Count; i++)
                {
                    dataRPT.ParamsHT.Add(DT_DONVI.Columns[i].ColumnName, DT_DONVI.Rows[0][i].ToString());
                }
            }
            Cursor = Cursors.Default;
            // Only the 'N' path adds NO and CO built from GetTableNO_CO, so those strings follow
            // the AP_DUNG_THUE_VAT rule there. The other path instead also puts LIDO in the
            // dictionary, in addition to dataRPT.Params.
            if (NHAP_XUAT == 'N')
            {
                frmInBS_NHH frm = new frmInBS_NHH(true);
                frm.isDonGiaNgoaiTe = chkNgoaiTe.Checked;
                frm._dataRPT = dataRPT;
                frm._param = _paramsReport;
                //tham so  => debit, credit
                DataTable TableNoCo = GetTableNO_CO();
                string NO = string.Empty;
                string CO = string.Empty;
                System.Collections.Generic.Dictionary<string, System.Collections.ArrayList> listDis = UtilVTHH.getDistinctItemInDataTable(TableNoCo, "NO", "CO");
                NO = UtilVTHH.GetStringDistinctItem(listDis, "NO");
                CO = UtilVTHH.GetStringDistinctItem(listDis, "CO");
                dataRPT.Params.Add("NO", NO);
                dataRPT.Params.Add("CO", CO);

                // The form is shown modeless as an MDI child of this form's parent, so InPhieu
                // returns without waiting for printing.
                frm.frmParentDM = this.ParentForm;
                frm.MdiParent = this.ParentForm;
                frm.Show();
            }
            else
            {
                frmInBS_XHH frm = new frmInBS_XHH();
                frm.isDonGiaNgoaiTe = chkNgoaiTe.Checked;
                frm._dataRPT = dataRPT;
                _paramsReport.Add("LIDO", txtDienGiai.Text);
                frm._param = _paramsReport;
                frm.frmParentDM = this.ParentForm;
                frm.MdiParent = this.ParentForm;
                frm.Show();
            }
        }

        /// <summary>
        /// Picks the report by LoaiCTU: VT1 and VT2 print PhieuNhapKho.rpt, and VT3, VT4 and VT5
        /// print PhieuXuatKho.rpt. Any other code prints nothing. The report file follows LoaiCTU,
        /// while the print form inside InPhieu(string) follows NHAP_XUAT.
        /// </summary>
        private void InPhieu()
        {

            if (!((dgrChiTiet.DataSource as DataTable).Rows.Count > 0))
            {
                return;
            }
            switch (LoaiCTU)
            {
                case "VT1":
                    InPhieu("\\RPT\\VTHH\\PhieuNhapKho.rpt"); break;
                case "VT2":
                    InPhieu("\\RPT\\VTHH\\PhieuNhapKho.rpt"); break;
                case "VT4":
                    InPhieu("\\RPT\\VTHH\\PhieuXuatKho.rpt"); break;
                case "VT5":
                    InPhieu("\\RPT\\VTHH\\PhieuXuatKho.rpt"); break;
                case "VT3":
                    InPhieu("\\RPT\\VTHH\\PhieuXuatKho.rpt"); break;
            }
        }

        /// <summary>
        /// Returns true when tableName has a row whose columnName equals newKey. With isUpdate,
        /// rows equal to oldKey are excluded, so keeping a record's own key is not a clash:
        /// renaming A to B is true only if another row holds B, and saving A unchanged gives = 'A'
        /// and &lt;&gt; 'A', which matches nothing.
        /// </summary>
        private bool IsExits(string tableName, string columnName, object oldKey, object newKey, bool isUpdate)
        {
            bool _kq = false;
            string _sql = "";

            if (oldKey != null)
            {
                // Keys are escaped by doubling single quotes and backslashes before being placed
                // in the SQL text; a null oldKey stays null and is concatenated as empty text.
                oldKey = oldKey.ToString().Replace("'", "''").Replace("\\", "\\\\");
            }

            newKey = newKey.ToString().Replace("'", "''").Replace("\\", "\\\\");

            if (isUpdate)
                _sql = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" ='" + newKey + "' and  \"" + columnName + "\" <>'" + oldKey + "'";
            else
                _sql = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" ='" + newKey + "'";

            // The answer is true only if the first returned table has at least one row; a data set
            // with no tables counts as not found.
            DataSet _ds = m_getData.GetDataSetBySql(_sql);

            if (_ds.Tables.Count > 0)
                if (_ds.Tables[0].Rows.Count > 0)
                {
                    _kq = true;
                }

            return _kq;
        }

        /// <summary>
        /// Counts CTU_NXHH rows with the form's LoaiCTU (null read as empty) and the given number,
        /// with quotes doubled. Only the exact text "0" means not found; any other returned text
        /// counts as found.
        /// </summary>
        private bool IsExitsSO_CTU(object maCTU, string soCTU)
        {
            soCTU = soCTU.Replace("'", "''");
            string sql = "select COUNT(*) from \"CTU_NXHH\" WHERE \"MA_CTU\" = '" + (LoaiCTU ?? "").Replace("'", "''") + "'" + " AND \"SO_CTU\" = '" + soCTU + "'";
            if (m_getData.GetDataAsString(sql) == "0")
                return false;
            else return true;
        }

        /// <summary>
        /// Draws non-negative random ints from one Random instance until IsExits finds none in
        /// CTU_NXHH.PR_KEY, then returns that number as a string; each draw costs one query.
        /// </summary>
        private string CreateKEY()
        {
            Random rnd = new Random();
            int _ketqua = rnd.Next();
            // The empty oldKey has no effect because isUpdate is false.
            bool _kq = IsExits("CTU_NXHH", "PR_KEY", "", _ketqua.ToString(), false);

            while (_kq)
            {
                _ketqua = rnd.Next();
                _kq = IsExits("CTU_NXHH", "PR_KEY", "", _ketqua.ToString(), false);
            }

            return _ketqua.ToString();
        }

        /// <summary>
        /// Creates a list combo for colName, fills it with dt and attaches it to that grid column,
        /// wiring its form name, search and focus handlers by column name; a null table attaches
        /// nothing. An MA_ column gets form frmDM_ plus the text after the first underscore, e.g.
        /// MA_KHO gives frmDM_KHO.
        /// </summary>
        private void AddCboToDataGridView(IFS2008_DataGridView dataGrid, string colName, DataTable dt)
        {
            if (dt == null)
                return;
            IFS2008_cbbListview cbo = new IFS2008_cbbListview();
            cbo.EnterTab = true;

            cbo.listviewColWidth1 = 90;
            cbo.listviewWidth = 300;
            cbo.dataTable = dt;
            string _form = "";
            string _name = "";

            if (colName.Substring(0, 3) == "MA_")
            {
                _form = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                _name = "cbbGrid_" + colName;
            }

            // This five-character prefix test needs colName to have at least five characters, or
            // Substring throws. Account columns get the account form, search and the TimKiem focus
            // handlers, then return early, so none of the rules below apply to them.
            if (colName.Substring(0, 5) == "TKNO_" || colName.Substring(0, 5) == "TKCO_")
            {
                _form = "frmDM_TK";
                _name = "cbbGrid_DM_TK_" + colName;
                cbo.FormName = _form;
                cbo.kpFunc = new keyPressFunc(OpenFrmSearch);//Tim kiem
                cbo.Name = _name;
                cbo.gotFocusDelegate += new gotFocusHandler(cbbListView_TimKiem_GotFocus);
                cbo.lostFocusDelegate += new gotFocusHandler(cbbListView_TimKiem_LostFocus);

                dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
                return;
            }

            // EnterTab is turned off for MA_VTU, and for MA_LHHDV when AP_DUNG_THUE_VAT is true;
            // MA_VTU uses frmDM_HANGHOA in place of the derived form name.
            if (colName == "MA_VTU")
            {
                cbo.EnterTab = false;
                _form = "frmDM_HANGHOA";
            }

            if (AP_DUNG_THUE_VAT && colName == "MA_LHHDV")
            {
                cbo.EnterTab = false;
            }

            if (colName == "MA_DVT")
            {
                _form = "frmDM_HANGHOA";
                _name = "cbbGrid_DVT";
            }
            // MA_DVT and DGIA_VON skip this block, so their combos are attached with only the
            // table, widths and EnterTab set.
            if (colName != "DGIA_VON" && colName != "MA_DVT")
            {
                // These four columns get search with the TimKiem focus handlers; every other
                // column also gets openForm bound to OpenFrmDM and the Label focus handlers.
                if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_LHHDV" || colName == "MA_KMCP")
                {
                    cbo.FormName = _form;
                    cbo.kpFunc = new keyPressFunc(OpenFrmSearch);//Tim kiem
                    cbo.Name = _name;
                    cbo.gotFocusDelegate += new gotFocusHandler(cbbListView_TimKiem_GotFocus);
                    cbo.lostFocusDelegate += new gotFocusHandler(cbbListView_TimKiem_LostFocus);
                }
                else
                {
                    cbo.FormName = _form;//Them
                    cbo.openForm = new openFormHandle(OpenFrmDM);
                    cbo.kpFunc = new keyPressFunc(OpenFrmSearch);//Tim kiem
                    cbo.Name = _name;
                    cbo.gotFocusDelegate += new gotFocusHandler(cbbListViewLabel_GotFocus);
                    cbo.lostFocusDelegate += new gotFocusHandler(cbbListViewLabel_LostFocus);
                }
            }
            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }

        /// <summary>
        /// Same as the other overload but works on a caller-held combo, creating one only when cbo
        /// is null; because cbo is passed by ref, the caller keeps the new instance. It has no
        /// account-column branch, always leaves EnterTab true, and its search-only group omits
        /// MA_LHHDV and sets no FormName.
        /// </summary>
        private void AddCboToDataGridView(IFS2008_DataGridView dataGrid, string colName, ref IFS2008_cbbListview cbo, DataTable dt)
        {
            if (dt == null)
                return;
            if (cbo == null)
                cbo = new IFS2008_cbbListview();
            cbo.EnterTab = true;

            cbo.listviewColWidth1 = 90;
            cbo.listviewWidth = 300;
            cbo.dataTable = dt;
            string _form = "";
            string _name = "";

            // Only the three-character prefix is tested here, so colName needs at least three
            // characters.
            if (colName.Substring(0, 3) == "MA_")
            {
                _form = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                _name = "cbbGrid_" + colName;
            }
            if (colName == "MA_VTU")
            {
                _form = "frmDM_HANGHOA";
            }
            if (colName == "MA_DVT")
            {
                _form = "frmDM_HANGHOA";
                _name = "cbbGrid_DVT";
            }
            if (colName != "DGIA_VON" && colName != "MA_DVT")
            {
                if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_KMCP")
                {
                    cbo.kpFunc = new keyPressFunc(OpenFrmSearch);//Tim kiem
                    cbo.Name = _name;
                    cbo.gotFocusDelegate += new gotFocusHandler(cbbListView_TimKiem_GotFocus);
                    cbo.lostFocusDelegate += new gotFocusHandler(cbbListView_TimKiem_LostFocus);
                }
                else
                {
                    cbo.FormName = _form;//Them
                    cbo.openForm = new openFormHandle(OpenFrmDM);
                    cbo.kpFunc = new keyPressFunc(OpenFrmSearch);//Tim kiem
                    cbo.Name = _name;
                    cbo.gotFocusDelegate += new gotFocusHandler(cbbListViewLabel_GotFocus);
                    cbo.lostFocusDelegate += new gotFocusHandler(cbbListViewLabel_LostFocus);
                }
            }
            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }

        /// <summary>
        /// Adds defaultValue for null or DBNull; otherwise it adds the value's text with separators
        /// removed, converted to decimal. Hashtable.Add throws if the key is already present, so
        /// each key may be added only once per table.
        /// </summary>
        private void AddDecimalValueToHashtable(Hashtable htb, string key, object value, decimal defaultValue = 0)
        {
            if (value == null || value == DBNull.Value)
            {
                htb.Add(key, defaultValue);
            }
            else
            {
                htb.Add(key, ConvertIFS.ToDecimal(CUtil.removeSepaNumber(value.ToString())));
            }

        }

        /// <summary>
        /// Sets LASTID on the LIST_ID row matching tableName and keyName, with null names read as
        /// empty and quotes doubled. It runs on the form's shared connection and passes the
        /// transaction by ref, and it returns Update's result.
        /// </summary>
        private bool UpdateLIST_ID(string tableName, string keyName, int lastID)
        {
            string _tableName = "LIST_ID";
            string _keyUpdate = "\"TABLES\" = '" + (tableName ?? "").Replace("'", "''") + "' and \"FIELD_NAME\" = '" + (keyName ?? "").Replace("'", "''") + "'";

            Hashtable _htb = new Hashtable();
            _htb.Add("LASTID", lastID);

            return m_updateData.Update(_tableName, _htb, _keyUpdate, connection, ref transaction);
        }

        /// <summary>
        /// Records the sender as m_txtMAcurrent on every key. On Tab it reloads dtTableCTGS for
        /// So_CTGS or MA_MAUHDON boxes and opens the search form when the typed text has no exact
        /// match. For any other box, dtTableCTGS keeps whatever it last held.
        /// </summary>
        private void txtMA_CheckOnkeyTabSender(object Sender, Keys keyData)
        {

            m_txtMAcurrent = (IFS2008_TextBox)Sender;

            if (keyData == Keys.Tab)
            {
                Control ctr = Sender as Control;
                string _name = ctr.Name;
                if (_name.Contains("So_CTGS"))
                {
                    dtTableCTGS = GetDM_CTGS();
                }
                else if (_name.Contains("MA_MAUHDON"))
                {
                    dtTableCTGS = GetDM_MAUHDON();
                }


                // The column name is the control name with every "txt" removed, and SoCTGS is
                // mapped to SO_CTGS; other boxes must be named so the remainder equals their
                // column name.
                string _name_col = ctr.Name.Replace("txt", "");
                if (_name_col == "SoCTGS")
                    _name_col = "SO_CTGS";

                // On Tab, if the typed code is not in the list, the search form opens. The text
                // goes into the filter with its quotes doubled.
                if (dtTableCTGS.Select(_name_col + " = '" + m_txtMAcurrent.Text.Replace("'", "''") + "'").Length == 0)
                {
                    OpenFrmSearch(Sender);
                }
            }

        }


    }
}
