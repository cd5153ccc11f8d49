/*
 * Recomputes the money columns of each row in the detail grid dgrChiTiet, keeps the MA_DTTH lookup
 * in step with the row's account columns, attaches list-view combos to grid columns, runs
 * existence and key checks against the database, and prepares the data and parameters for printing
 * a voucher. Amount recalculation reads quantity, price and rate cells, writes results back into
 * read-only cells, and then calls TinhTong once for the whole grid. The shared fields NHAP_XUAT
 * and LoaiCTU pick the branches: which amount column is written, which report file is used and
 * which print form opens. Lookup forms are opened through static delegates on the catalogue parent
 * form, and whichever opener ran last receives the selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using IFS2008_Controls;
using Delegates = IFS2008_Controls.Delegates;
using Npgsql;
using System.Data.Common;
using IFS;
using IFS.Data;
using IFS.Util;
using IFS.Data.Report;

namespace VTHH
{
    public partial class frmXuatSuDung : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Works in two modes chosen by the sender's type. A checkbox sender switches the price
        /// editor between foreign-currency and local modes, resets every unit price to 0 and
        /// returns early. Any other sender, such as a rate change, recomputes every row's amounts
        /// from its current cells and then refreshes the totals.
        /// </summary>
        private void ThayDoiNgoaiTeVaTyGia(object sender)
        {
            DataGridViewTextBoxNumberEditingControl numberControl = null;
            decimal _DonGia1, _Tien, _TienHang, _TienBan, _SoLuong, _TyGia, _TyLeCK, _TienCK, _TienThueNK = 0, _TienTTTDB = 0, _CPhiKhac, _ThueSuat;
            // The editing control belongs to the column's cell template, so changing its settings
            // changes how every DON_GIA1 cell is edited, not just one row.
            numberControl = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["DON_GIA1"].CellTemplate).m_ctr;
            if (sender.GetType() == typeof(IFS2008_CheckBox))
            {
                if (chkNgoaiTe.Checked)
                {
                    numberControl.TypeTextBoxNumBer = TypeTextBox.ThanhTien;
                    numberControl._MaxLength = OverDecimal.Chin;
                    numberControl.IsShowMessage = false;
                    // The currency and rate boxes follow the checkbox's own Enabled state, so they
                    // stay disabled if the checkbox itself is disabled.
                    cbbMaNTE.Enabled = chkNgoaiTe.Enabled;
                    txtTyGiaTT.Enabled = chkNgoaiTe.Enabled;
                    dgrChiTiet.Columns["THANH_TIEN"].Visible = true;
                }
                else
                {
                    numberControl.TypeTextBoxNumBer = TypeTextBox.SoTien;
                    numberControl._MaxLength = OverDecimal.Chin;
                    numberControl.IsShowMessage = false;
                    cbbMaNTE.Enabled = false;
                    txtTyGiaTT.Enabled = false;
                    dgrChiTiet.Columns["THANH_TIEN"].Visible = false;
                    cbbMaNTE.Text = "";
                    txtTyGiaTT.TextBoxNumber.Text = "";
                }
                int indexColDonGia = dgrChiTiet.Columns["DON_GIA1"].Index;
                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    // Each price is set to 0 and the CellEndEdit handler is called directly, so
                    // the row is recalculated as though the user had typed the value.
                    row.Cells[indexColDonGia].Value = 0;
                    dgrChiTiet_CellEndEdit(dgrChiTiet, new DataGridViewCellEventArgs(indexColDonGia, row.Index));
                }
                return;
            }

            // The rate is read once and applied to every row in the loop below.
            _TyGia = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);

            foreach (DataGridViewRow row in dgrChiTiet.Rows)
            {
                object maThue = row.Cells["MA_THUE"].Value;
                decimal _ThueSuat_Ban = 0;
                bool vat_TTiep = false;
                DataRow[] rows = _cboDM_THUE.dataTable.Select("MA_THUE = '" + maThue.ToString() + "'");
                // When the tax code has no match in the tax table, vat_TTiep stays false and the
                // price is treated as excluding VAT.
                if (rows.Length > 0)
                {
                    vat_TTiep = ConvertIFS.ToBoolean(rows[0]["VAT_TTIEP"].ToString());
                }
                _SoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));

                _DonGia1 = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));

                // Goods amount is quantity times unit price, for example 4 × 25 = 100.
                _TienHang = _SoLuong * _DonGia1;
                _Tien = _TienHang;
                _TienBan = _TienHang;

                //Tính Thuế VAt, Tien lúc này là tiền sk
                if (vat_TTiep)
                {
                    _ThueSuat_Ban = ConvertIFS.ToDecimal(rows[0]["THUE_XUAT"].ToString());
                    // When the price includes VAT, the tax share is removed: 110 at a 10 percent
                    // rate gives 110 * 100 / 110 = 100.
                    _Tien = _TienHang * 100 / (100 + _ThueSuat_Ban);
                    _TienBan = _Tien;
                }
                else
                {
                    _Tien = _TienHang;
                    _TienBan = _Tien;
                }

                if (chkNgoaiTe.Checked)
                {
                    // All three amounts are multiplied by the same rate, so 100 at a rate of 25
                    // becomes 2500 in each.
                    _TienHang = _TienHang * _TyGia;
                    _Tien = _Tien * _TyGia;
                    _TienBan = _TienBan * _TyGia;
                }
                if (chkXuatNhapKhau.Checked)
                {
                    // _TyLeCK briefly holds the THUETTDB rate here. It is overwritten with the
                    // discount rate a few lines below.
                    _ThueSuat = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                    _TyLeCK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUETTDB"].Value.ToString()));
                    // _TienThueNK and _TienTTTDB start at 0 before the loop. They are set only in
                    // this branch, so without the checkbox they add nothing to the totals.
                    _TienThueNK = _TienHang * _ThueSuat / 100;
                    // The second tax applies to goods plus import tax. Goods 1000, import 10
                    // percent and second rate 20 percent give (1000 + 100) * 20 / 100 = 220.
                    _TienTTTDB = (_TienHang + _TienHang * _ThueSuat / 100) * _TyLeCK / 100;
                    row.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(_TienThueNK);
                    row.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(_TienTTTDB);
                }
                _TyLeCK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TYLE_CK"].Value.ToString()));

                // The discount is taken from _Tien, which has VAT removed when VAT is included,
                // not from the gross _TienHang.
                _TienCK = _Tien * _TyLeCK / 100;
                row.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(_Tien * _TyLeCK / 100);

                //cập nhật dữ liệu lên ô

                row.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(_TienHang);
                _CPhiKhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["CPHI_KHAC"].Value.ToString()));
                // TinhThue runs for this row after TIEN_HANG and TIEN_CK have been written and
                // before TIEN_VON or TIEN_BAN.
                TinhThue(dgrChiTiet, row.Index, 0);
                // Type 'N' writes the result to TIEN_VON and any other type writes it to TIEN_BAN.
                // Both use base + import tax + second tax + other cost − discount, for example 100
                // + 10 + 22 + 5 − 2 = 135.
                if (NHAP_XUAT == 'N')
                {
                    _Tien = _Tien + _TienThueNK + _TienTTTDB + _CPhiKhac - _TienCK;
                    row.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(_Tien);
                }
                else
                {

                    _TienBan = _TienBan + _TienThueNK + _TienTTTDB + _CPhiKhac - _TienCK;
                    row.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(_TienBan);
                }
            }
            // Totals are recomputed once, after all rows have been updated.
            TinhTong();
        }

        
        /// <summary>
        /// Does nothing while the flag hande_CellValueChanged_CbbTK_NO_CO is set. When one of the
        /// 18 account columns changes, it gathers the row's non-empty account codes into a comma
        /// list and reloads the MA_DTTH combo's table from that list. It then clears MA_DTTH if its
        /// value is no longer among the choices.
        /// </summary>
        private void dgrChiTiet_CellValueChanged_CbbTK_NO_CO(object sender, DataGridViewCellEventArgs e)
        {
            if (hande_CellValueChanged_CbbTK_NO_CO)//CbbTK_NO_CO
                return;
            
            IFS2008_DataGridView dgr = sender as IFS2008_DataGridView;
            DataGridViewRow _row = dgr.Rows[e.RowIndex];
            string[] colNames = {"TKNO_TVON","TKCO_TVON","TKNO_TBAN","TKCO_TBAN","TKNO_TNK","TKCO_TNK","TKNO_VAT","TKCO_VAT",
                                   "TKNO_TTTDB","TKCO_TTTDB","TKNO_CK","TKCO_CK","TKNO_GGIA","TKCO_GGIA","TKNO_LPHI","TKCO_LPHI",
                                      "TKNO_CPHI","TKCO_CPHI" };
            // The outer loop only tests whether the changed column is an account column. The break
            // stops it after the first match.
            foreach (string s in colNames)
            {
                if (s == dgr.Columns[e.ColumnIndex].Name)
                {
                    string tk = "";
                    foreach (string s1 in colNames)
                    {
                        object o = _row.Cells[s1].Value;
                        // Blank codes are skipped. With TKNO_TVON "632", TKCO_TVON "156" and the
                        // rest empty, tk becomes "632,156," before the trailing comma is removed.
                        if (o.ToString().Trim().Length > 0)
                            tk += o.ToString().Trim() + ",";
                    }
                    // If every account cell is empty, tk stays "" and the lookup is loaded for an
                    // empty list.
                    if (tk.Length > 0) tk = tk.Remove(tk.Length - 1);
                    _cboDTTH.dataTable = getDatatableDTTH_ByMA_TK(tk);
                    if (!_cboDTTH.checkValue((dgr.Rows[e.RowIndex].Cells["MA_DTTH"].Value.ToString())))
                    {
                        // MA_DTTH is not one of the account columns, so clearing it does not
                        // trigger another rebuild in this handler.
                        dgr.Rows[e.RowIndex].Cells["MA_DTTH"].Value = DBNull.Value;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Does the same account-based rebuild when the user enters the MA_DTTH cell, so the
        /// dropdown offers choices for the row's current accounts. Header-row events (index −1) are
        /// ignored.
        /// </summary>
        private void dgrChiTiet_CellEnter_ColumnMA_DTTH(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
                return;
            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "MA_DTTH")
            {
                string[] colNames = {"TKNO_TVON","TKCO_TVON","TKNO_TBAN","TKCO_TBAN","TKNO_TNK","TKCO_TNK","TKNO_VAT","TKCO_VAT",
                                   "TKNO_TTTDB","TKCO_TTTDB","TKNO_CK","TKCO_CK","TKNO_GGIA","TKCO_GGIA","TKNO_LPHI","TKCO_LPHI",
                                      "TKNO_CPHI","TKCO_CPHI" };
                DataGridViewRow _row = dgrChiTiet.Rows[e.RowIndex];
                string tk = "";
                foreach (string s1 in colNames)
                {
                    object o = _row.Cells[s1].Value;
                    if (o.ToString().Trim().Length > 0)
                        tk += o.ToString().Trim() + ",";
                }
                if (tk.Length > 0) tk = tk.Remove(tk.Length - 1);
                _cboDTTH.dataTable = getDatatableDTTH_ByMA_TK(tk);
                if (!_cboDTTH.checkValue(dgrChiTiet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()))
                {
                    dgrChiTiet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = DBNull.Value;
                }
            }
        }

        #region biến, hàm, sự kiện form Chi tiết

        #region hàm

        #region BTQ
        /// <summary>
        /// Reports whether any row of the table has newValue in the column. In update mode, rows
        /// holding oldKey are excluded, so a record that keeps its own value is not counted as a
        /// duplicate. Values go through ToSqlLiteral, while the table and column names are placed
        /// inside double quotes as given.
        /// </summary>
        private bool IsExits(string tableName, string columnName, object oldKey, object newKey, bool isUpdate)
        {
            bool result = false;
            string sql = "";
            // A null oldKey becomes ToSqlLiteral(null), which is an empty literal.
            string oldValue = ToSqlLiteral(oldKey == null ? null : oldKey.ToString());
            string newValue = ToSqlLiteral(newKey.ToString());
            if (isUpdate)
                sql = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" =" + newValue + " " +
                    "and  \"" + columnName + "\" <>" + oldValue;
            else
                sql = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" =" + newValue;

            DataSet dts = m_getData.GetDataSetBySql(sql);
            if (dts.Tables.Count > 0 && dts.Tables[0].Rows.Count > 0)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Counts CTU_NXHH rows with the form's LoaiCTU and the given number. Any result text other
        /// than "0" counts as existing.
        /// </summary>
        private bool IsExitsSO_CTU(object maCTU, string soCTU)
        {
            string sqlString = "select COUNT(*) from \"CTU_NXHH\" WHERE \"MA_CTU\" = '" + LoaiCTU + "' " +
                                                                        "AND \"SO_CTU\" = " + ToSqlLiteral(soCTU);
            if (m_getData.GetDataAsString(sqlString) == "0")
                return false;

            return true;
        }

        /// <summary>
        /// Builds a PostgreSQL E'' string literal. Backslashes are doubled because E strings treat
        /// them as escapes, and single quotes are doubled. For example a'b\c becomes E'a''b\\c',
        /// and null becomes E''.
        /// </summary>
        private static string ToSqlLiteral(string value)
        {
            return "E'" + (value ?? "").Replace("\\", "\\\\").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Draws non-negative random integers until IsExits finds no CTU_NXHH row with that PR_KEY.
        /// Each attempt costs one query, and the key is returned as a string.
        /// </summary>
        private string CreateKEY()
        {
            //sinh mã PR_KEY
            Random Rn = new Random();
            int result = Rn.Next();
            bool Exits = IsExits("CTU_NXHH", "PR_KEY", "", result.ToString(), false);
            while (Exits)
            {
                result = Rn.Next();
                Exits = IsExits("CTU_NXHH", "PR_KEY", "", result.ToString(), false);
            }
            return result.ToString();
        }

        /// <summary>
        /// Thêm combobox vào DataGridView
        /// </summary>
        /// <param name="dataGrid">DataGridView</param>
        /// <param name="colName">Tên Cột</param>
        /// <param name="dt">Bảng có dữ liệu</param>
        private void AddCboToDataGridView(IFS2008_DataGridView dataGrid, string colName, DataTable dt)
        {
            // colName must have at least five characters, because Substring(0, 5) is evaluated for
            // every name that gets this far.
            if (dt == null) return;
            IFS2008_cbbListview cbo = new IFS2008_cbbListview();
            cbo.EnterTab = true;
            cbo.listviewColWidth1 = 90;
            cbo.listviewWidth = 300;
            cbo.dataTable = dt;
            string FormName = "";
            string Name = "";
            if (colName.Substring(0, 3) == "MA_")
            {
                // The form name is the text after the first underscore, so MA_LOAIKHOAN gives
                // frmDM_LOAIKHOAN and the combo name cbbGrid_MA_LOAIKHOAN.
                FormName = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                Name = "cbbGrid_" + colName;
            }
            // Account columns get the account catalogue search and its focus handlers, but no
            // openForm delegate, and then return.
            if(colName.Substring(0, 5) == "TKNO_" || colName.Substring(0, 5) == "TKCO_")
            {
                FormName = "frmDM_TK";
                Name = "cbbGrid_DM_TK_" + colName;
                cbo.FormName = FormName;
                cbo.kpFunc = OpenFrmSearch;
                cbo.Name = Name;
                cbo.gotFocusDelegate += new Delegates.gotFocusHandler(cbbListView_TimKiem_GotFocus);
                cbo.lostFocusDelegate += new Delegates.gotFocusHandler(cbbListView_TimKiem_LostFocus);
                dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
                return;
            }
            // MA_VTU turns off EnterTab and uses the goods catalogue form, then falls through to
            // the default wiring at the end.
            if (colName == "MA_VTU")
            {
                cbo.EnterTab = false;
                FormName = "frmDM_HANGHOA";
            }
            if (colName == "MA_DVT")
            {
                FormName = "frmDM_HANGHOA";
                Name = "cbbGrid_DVT";
            }
            // DGIA_VON and MA_DVT are attached with only the data table and display settings: no
            // form name, delegates or combo name are set.
            if (colName == "DGIA_VON" || colName == "MA_DVT")
            {
                dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
                return;
            }
            // These three columns get search and the search-style focus handlers, but no openForm
            // delegate.
            if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_KMCP")
            {
                cbo.FormName = FormName;
                cbo.kpFunc = OpenFrmSearch;
                cbo.Name = Name;
                cbo.gotFocusDelegate += new Delegates.gotFocusHandler(cbbListView_TimKiem_GotFocus);
                cbo.lostFocusDelegate += new Delegates.gotFocusHandler(cbbListView_TimKiem_LostFocus);
                dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
                return;
            }
            // Every other column gets both the open-form and search delegates plus the label-style
            // focus handlers.
            cbo.FormName = FormName;
            cbo.openForm = OpenFrmDM;
            cbo.kpFunc = OpenFrmSearch;
            cbo.Name = Name;
            cbo.gotFocusDelegate += new Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbo.lostFocusDelegate += new Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }

        /// <summary>
        /// Works like the other overload but fills the caller's combo, creating one if null, so the
        /// caller keeps a reference to it. There is no account-column branch, so TKNO_ and TKCO_
        /// columns take the default wiring. MA_VTU keeps EnterTab true. The MA_CHUONG, MA_LOAIKHOAN
        /// and MA_KMCP branch sets no FormName. Handlers are added with +=, so passing the same
        /// combo again attaches them a second time.
        /// </summary>
        private void AddCboToDataGridView(IFS2008_DataGridView dataGrid, string colName,ref IFS2008_cbbListview cbo, DataTable dt)
        {
            if (dt == null) return;
            if (cbo == null) cbo = new IFS2008_cbbListview();

            cbo.EnterTab = true;
            cbo.listviewColWidth1 = 90;
            cbo.listviewWidth = 300;
            cbo.dataTable = dt;
            string FormName = "";
            string Name = "";
            if (colName.Substring(0, 3) == "MA_")
            {
                FormName = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                Name = "cbbGrid_" + colName;
            }
            if (colName == "MA_VTU")
            {
                FormName = "frmDM_HANGHOA";
            }
            if (colName == "MA_DVT")
            {
                FormName = "frmDM_HANGHOA";
                Name = "cbbGrid_DVT";
            }
            if (colName == "DGIA_VON" || colName == "MA_DVT")
            {
                dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
                return;
            }
            if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_KMCP")
            {
                cbo.kpFunc = OpenFrmSearch;
                cbo.Name = Name;
                cbo.gotFocusDelegate += new Delegates.gotFocusHandler(cbbListView_TimKiem_GotFocus);
                cbo.lostFocusDelegate += new Delegates.gotFocusHandler(cbbListView_TimKiem_LostFocus);
                dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
                return;
            }
            cbo.FormName = FormName;
            cbo.openForm = OpenFrmDM;
            cbo.kpFunc = OpenFrmSearch;
            cbo.Name = Name;
            cbo.gotFocusDelegate += new Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbo.lostFocusDelegate += new Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }

        /// <summary>
        /// Stores the value as a decimal after removing number separators. Null or DBNull stores
        /// defaultValue unchanged. Hashtable.Add throws if the key is already present.
        /// </summary>
        private void AddDecimalValueToHashtable(Hashtable htb, string key, object value, object defaultValue)
        {
            if (value == null || value == DBNull.Value)
            {
                htb.Add(key, defaultValue);
                return;
            }
            htb.Add(key, ConvertIFS.ToDecimal(CUtil.removeSepaNumber(value.ToString())));
        }

        /// <summary>
        /// Sets LASTID on the LIST_ID row matching the table and field names. It goes through
        /// m_updateData using the form's connection and transaction fields, and returns the
        /// update's result.
        /// </summary>
        private bool UpdateLIST_ID(string tableName, string keyName, int lastID)
        {
            string table = "LIST_ID";
            string criteria = "\"TABLES\" = " + ToSqlLiteral(tableName) + " and \"FIELD_NAME\" = " + ToSqlLiteral(keyName);
            Hashtable htb = new Hashtable();
            htb.Add("LASTID", lastID);
            bool result = m_updateData.Update(table, htb, criteria, connection, ref transaction);
            return result;
        }
        #endregion 

        #endregion hàm

        #region txtMA_CheckOnkeyTabSender
        /// <summary>
        /// Remembers the sender in m_txtMAcurrent for any key. Only Tab triggers the lookup of the
        /// typed invoice-template code.
        /// </summary>
        private void txtMA_CheckOnkeyTabSender(object Sender, Keys keyData)
        {
            m_txtMAcurrent = ((IFS2008_TextBox)Sender);
            if (keyData == Keys.Tab)
            {
                GetDM_MAUHDON();

                // The code goes into a DataTable filter with its quotes doubled. An unknown code on
                // Tab opens the search form.
                if ((GetDM_MAUHDON().Select("MA_MAUHDON = '" + m_txtMAcurrent.Text.Replace("'", "''") + "'")).Length == 0)
                {
                    // hien form tim kiem
                    OpenFrmSearch(Sender);
                }
            }
        }
        #endregion

        #region SetEventForCbb
        private void SetEventForCbb()
        {
            // FormName is set on txtSoCTGS because OpenFrmDM reads it to choose the form and to
            // clear dtTableCTGS.
            txtSoCTGS.FormName = "frmDM_CTGS";
            cbbDTPhapNhan.openForm = OpenFrmDM;
            cbbPTNX.openForm = OpenFrmDM;
            cbbMaNTE.openForm = OpenFrmDM;
            cbbKho.openForm = OpenFrmDM;

            txtSoCTGS.openForm = OpenFrmDM;
            txtMA_MAUHDON.openForm = OpenFrmDM;

            cbbPTNX.kpFunc = OpenFrmSearch;
            cbbDTPhapNhan.kpFunc = OpenFrmSearch;
            cbbMaNTE.kpFunc = OpenFrmSearch;
            cbbKho.kpFunc = OpenFrmSearch;

            txtSoCTGS.kpFunc = OpenFrmSearch;
            txtMA_MAUHDON.kpFunc = OpenFrmSearch;

        }
        #endregion

        #region OpenFrmDM
        /// <summary>
        /// Takes the catalogue form name and the current text from whichever control type sent the
        /// request. A read-only textbox stops it. frmDM_NTE is mapped to frmDM_TTE before the form
        /// opens. After opening, it jumps to the typed value when a jump delegate exists, then
        /// installs setTextForCbb and setDataForCbb so the selection flows back. Exceptions go to
        /// ExceptionHandler.Process.
        /// </summary>
        private void OpenFrmDM(object sender, string strFormName)
        {
            try
            {
                string tableName = "";
                string value = "";
                if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
                {
                    IFS2008_cbbListview_Label cbo = (IFS2008_cbbListview_Label)sender;
                    tableName = cbo.FormName;
                    value = cbo.Text.Trim();
                }
                if (sender.GetType() == typeof(IFS2008_cbbListview))
                {
                    IFS2008_cbbListview cbo = (IFS2008_cbbListview)sender;
                    tableName = cbo.FormName;
                    value = cbo.Text.Trim();
                }
                    else if (sender.GetType() == typeof(IFS2008_TextBox))
                    {
                        IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                        if (txt.ReadOnly)
                            return;
                        tableName = txt.FormName;
                        value = txt.Text.Trim();
                        if (txt.FormName == "frmDM_CTGS")
                            dtTableCTGS = null;
                    }
                    // For a sender of none of the three types, tableName is still "" when it
                    // reaches OpenFormByName.
                    if (tableName == "frmDM_NTE") tableName = "frmDM_TTE";
                    DANHMUC.frmDANHMUC_Parent.OpenFormByName(tableName, this.ParentForm, sender);
                    if (DANHMUC.frmDANHMUC_Parent.DM_DelegateJump != null)
                        DANHMUC.frmDANHMUC_Parent.DM_DelegateJump(sender, value);
                    // Both callbacks are static, so each call replaces them and the most recent
                    // opener receives the selection.
                    IFS2008_DataGridView.Setvalue = setTextForCbb;
                    DANHMUC.frmDANHMUC_Parent.DM_Delegate = setDataForCbb;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Process(ex);
                }
        }
        #endregion

        
        #endregion biến, hàm, sự kiện form Chi tiết

        #region InPhieu
        /// <summary>
        /// Returns at once for an empty grid. AcceptChanges marks every row of the grid's own table
        /// as unchanged, not just the copy. The copy is then converted so that the money and
        /// quantity columns of the report data become decimals without altering the grid's table.
        /// </summary>
        private void InPhieu(string strFileRPT)
        {
            if ((dgrChiTiet.DataSource as DataTable).Rows.Count == 0)
                return;

            this.Cursor = Cursors.WaitCursor;
            DataRPTIFS _dataRPT = new DataRPTIFS();
            DataTable dtDV = null;
            DataTable dt = null;
            DataTable dtData = null;

            Dictionary<string, object> _param = new Dictionary<string, object>();
            _dataRPT.FileNameRPT = strFileRPT;

            (dgrChiTiet.DataSource as DataTable).AcceptChanges();
            dtData = (dgrChiTiet.DataSource as DataTable).Copy();
            _dataRPT.ConvertToDecimal(ref dtData, new string[] { "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", "SO_LUONG", "DON_GIA1", "GIA_VON", "DGIA_VON" });

            dt = getDataIFS.GetDTPhapNhan(cbbDTPhapNhan.Text);
            // When no party matches the combo text, the five party parameters are still added as
            // empty strings, so the report always receives them.
            if (dt.Rows.Count > 0)
            {
                _param.Add("NGUOINHANHANG", dt.Rows[0]["TEN_DTPN"] == DBNull.Value ? "" : dt.Rows[0]["TEN_DTPN"].ToString());
                _param.Add("DIACHINGUOINHAN", dt.Rows[0]["DIA_CHI"] == DBNull.Value ? "" : dt.Rows[0]["DIA_CHI"].ToString());
                _param.Add("MA_DTPN", dt.Rows[0]["MA_DTPN"] == DBNull.Value ? "" : dt.Rows[0]["MA_DTPN"].ToString());
                _param.Add("SoDienThoai", dt.Rows[0]["DIEN_THOAI"] == DBNull.Value ? "" : dt.Rows[0]["DIEN_THOAI"].ToString());
                _param.Add("MaSoThueVAT", dt.Rows[0]["MASO_VAT"] == DBNull.Value ? "" : dt.Rows[0]["MASO_VAT"].ToString());
            }
            else
            {
                _param.Add("NGUOINHANHANG", "");
                _param.Add("DIACHINGUOINHAN", "");
                _param.Add("MA_DTPN", "");
                _param.Add("SoDienThoai", "");
                _param.Add("MaSoThueVAT", "");
            }
            _param.Add("MA_KHO", (cbbKho.Text));
            _param.Add("TENKHONHAP", cbbKho.col2ListviewValue==null?"":cbbKho.col2ListviewValue);
            // The warehouse address is looked up by the combo text and stays "" when no warehouse
            // matches.
            DataTable dt2 = getDataIFS.GetTable("DM_KHO",
                "\"MA_KHO\" = " + ToSqlLiteral(cbbKho.Text),
                new string[] { "DIA_CHI" });

            string diadiemnhap = "";
            if (dt2.Rows.Count > 0)
            {
                diadiemnhap = dt2.Rows[0]["DIA_CHI"].ToString();
            }
            
            _param.Add("DIADIEMNHAP", diadiemnhap);
            _param.Add("SOTIENCHU", txtTongTienHang.TextBoxNumber.Value);
            _dataRPT.Params.Add("NGAYKY", new DateTime(1970, 1, 1));
            _dataRPT.DataTableDetail = dtData;
            _dataRPT.Params.Add("SDungNgonNhuMB", true);
            _dataRPT.Params.Add("SO_CTU", (txtSoPhieuXuat.Text));
            _dataRPT.Params.Add("LIDO", (txtDienGiai.Text));
            _dataRPT.Params.Add("USER_FULLNAME", getDataIFS.GetFullName(m_strUserID));
            _dataRPT.Params.Add("THUKHO", "");
            _dataRPT.Params.Add("NUMBER_SEPARATOR", m_strSepaNumber);
            _dataRPT.Params.Add("DECIMAL_SYMBOL", m_strDecimal);
            _dataRPT.Params.Add("NGAYXUATNHAP", txtNgayNhapXuat.GetValueDefaul());

            // Each column of the first unit row becomes a ParamsHT entry named after the column,
            // with its value as text.
            dtDV = GetDonVi(m_strConDBSYS, m_strMaDV);
            if (dtDV.Rows.Count > 0)
            {
                for (int i = 0; i < dtDV.Columns.Count; i++)
                {
                    _dataRPT.ParamsHT.Add(dtDV.Columns[i].ColumnName, dtDV.Rows[0][i].ToString());
                }
            }

            this.Cursor = Cursors.Default;
            // Type 'N' opens the receipt print form with empty NO and CO. Other types collect the
            // distinct TKNO_TVON and TKCO_TVON values into NO and CO, and also add LIDO to _param.
            if (NHAP_XUAT == 'N')
            {
                frmInBS_NHH frm = new frmInBS_NHH(true);
                frm.isDonGiaNgoaiTe = chkNgoaiTe.Checked;
                _dataRPT.Params.Add("NO", "");
                _dataRPT.Params.Add("CO", "");
                frm._dataRPT = _dataRPT;
                frm._param = _param;
                frm.frmParentDM = this.ParentForm;
                frm.MdiParent = this.ParentForm;
                frm.Show();
            }
            else//XHH
            {
                frmInBS_XHH frm = new frmInBS_XHH();
                frm.isDonGiaNgoaiTe = chkNgoaiTe.Checked;
                Dictionary<string, ArrayList> dicTKdoiUng = UtilVTHH.getDistinctItemInDataTable(_dataRPT.DataTableDetail, new string[] { "TKNO_TVON", "TKCO_TVON" });
                _dataRPT.Params.Add("NO", UtilVTHH.GetStringDistinctItem(dicTKdoiUng, new string[] { "TKNO_TVON" }));
                _dataRPT.Params.Add("CO", UtilVTHH.GetStringDistinctItem(dicTKdoiUng, new string[] { "TKCO_TVON" }));
                frm._dataRPT = _dataRPT;
                _param.Add("LIDO", (txtDienGiai.Text));
                frm._param = _param;
                frm.frmParentDM = this.ParentForm;
                frm.MdiParent = this.ParentForm;
                frm.Show();
            }
        }

        /// <summary>
        /// Chooses the report by voucher type: VT1 and VT2 print PhieuNhapKho.rpt, VT3 to VT6 print
        /// PhieuXuatKho.rpt, and any other type prints nothing.
        /// </summary>
        private void InPhieu()
        {
            if ((dgrChiTiet.DataSource as DataTable).Rows.Count == 0)
                return;

            switch (LoaiCTU)
            {
                case "VT1":
                case "VT2":
                    InPhieu("\\RPT\\VTHH\\PhieuNhapKho.rpt");
                    break;
                case "VT6":
                case "VT4":
                case "VT5":
                case "VT3":
                    InPhieu("\\RPT\\VTHH\\PhieuXuatKho.rpt");
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
