/*
 * Recalculates the detail grid of a stock voucher form when the currency or exchange rate changes,
 * and prints the voucher. Cell-change and cell-enter handlers keep the MA_DTTH pick list limited
 * to the accounts entered on the current row. Printing copies the grid's table, pads it, gathers
 * recipient, warehouse and unit parameters, and hands everything to a print form chosen by
 * NHAP_XUAT. Smaller helpers check for existing keys and voucher numbers, draw an unused random
 * PR_KEY, set up lookup comboboxes in grid columns, write LIST_ID and wire lookup callbacks on the
 * header controls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IFS2008_Controls;
using IFS.Data;
using IFS.Data.Report;
using IFS.Util;
using IFS;
using System.Collections;
using Npgsql;
using IFS2008_DataAccess;

namespace VTHH
{
    public partial class frmGhiGiamCCDC : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Works in two modes. If the sender is an IFS2008_CheckBox, it switches currency mode: it
        /// reconfigures the price editor, enables or disables the currency inputs, zeros every unit
        /// price and returns. For any other sender, it recomputes every row's amounts from
        /// quantity, price and the current rate, then calls TinhTong.
        /// </summary>
        private void ThayDoiNgoaiTeVaTyGia(object sender)
        {
            DataGridViewTextBoxNumberEditingControl txt = null;
            // The editing control belongs to the column's cell template, so the settings below
            // apply to the editor that every DON_GIA1 cell uses.
            txt = ((IFS2008_Controls.DataGridViewTextboxNumberCell)this.dgrChiTiet.Columns["DON_GIA1"].CellTemplate).m_ctr;
            if (sender.GetType() == typeof(IFS2008_CheckBox))
            {
                if (this.chkNgoaiTe.Checked)
                {
                    txt.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.Double;
                    txt._MaxLength = IFS2008_Controls.OverDecimal.Genaral;
                    txt.IsShowMessage = false;
                    
                    // The currency code and rate inputs copy the checkbox's Enabled state instead
                    // of being forced on, so they stay disabled while the checkbox itself is
                    // disabled.
                    this.cbbMaNTE.Enabled = this.chkNgoaiTe.Enabled;
                    txtTyGiaTT.Enabled = this.chkNgoaiTe.Enabled;

                    this.dgrChiTiet.Columns["THANH_TIEN"].Visible = true;
                }
                else
                {
                    txt.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.Money;
                    txt._MaxLength = IFS2008_Controls.OverDecimal.Genaral;
                    txt.IsShowMessage = false;
                    
                    this.cbbMaNTE.Enabled = false;
                    txtTyGiaTT.Enabled = false;
                    this.dgrChiTiet.Columns["THANH_TIEN"].Visible = false;
                    // Leaving currency mode also clears the currency code and the rate text.
                    this.cbbMaNTE.Text = "";
                    this.txtTyGiaTT.TextBoxNumber.Text = "";
                }


                int colIndex = this.dgrChiTiet.Columns["DON_GIA1"].Index;
                foreach (DataGridViewRow row in this.dgrChiTiet.Rows)
                {
                    // Setting the price to 0 and then calling CellEndEdit with an event built for
                    // that cell makes each row's dependent amounts recalculate as if the user had
                    // edited the price.
                    row.Cells[colIndex].Value = 0;
                    this.dgrChiTiet_CellEndEdit(dgrChiTiet, new DataGridViewCellEventArgs(colIndex, row.Index));
                }

                return;

            }

            // The rate is read once and applied to every row in the loop below.
            decimal tyGia = 0;
            tyGia = ConvertIFS.ToDecimal(this.txtTyGiaTT.TextBoxNumber.Value);

            decimal SL, DGN, tien, tt;
            decimal dblThueXuatNK = 0;
            decimal dblThueTTDB = 0;

            foreach (DataGridViewRow row in this.dgrChiTiet.Rows)
            {
                object maThue = row.Cells["MA_THUE"].Value;
                decimal tLeThue = 0;
                bool isVAT_TTIEP = false;
                // Finds the row's tax code in the tax combo's table. r[0] is read again further
                // down, but only inside the isVAT_TTIEP branch, and that flag can only be true
                // when a match was found.
                DataRow[] r = this._cboDM_THUE.dataTable.Select("MA_THUE = '" + maThue.ToString() + "'");
                if (r.Length > 0)
                {
                    isVAT_TTIEP = ConvertIFS.ToBoolean(r[0]["VAT_TTIEP"].ToString());
                }

                // Separators are stripped before conversion, so formatted cell text such as
                // "1,000" parses as a number.
                DGN = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                SL = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                tien = SL * DGN; //Thanh tien
                // tt keeps the gross quantity × price and feeds TIEN_HANG and the import-tax base.
                // tien_von and tien_ban take the net figure when the VAT flag is set.
                tt = tien;
                decimal tien_von = tien;
                decimal tien_ban = tien;

                if (isVAT_TTIEP)
                {
                    tLeThue = ConvertIFS.ToDecimal(r[0]["THUE_XUAT"].ToString());
                    // Removes the tax rate from the amount. For example, 1100 at 10% gives 1100 *
                    // 100 / 110 = 1000.
                    tien = tien * 100 / (100 + tLeThue);
                    tien_von = tien;
                    tien_ban = tien;

                }
                else
                {
                    tien_von = tien;
                    tien_ban = tien;
                }

                // In currency mode all three figures are converted by the rate. For example, 5 ×
                // 20 = 100 at a rate of 23000 gives tt = 2,300,000.
                if (this.chkNgoaiTe.Checked)
                {
                    tt = tt * tyGia;
                    tien_von = tien_von * tyGia;
                    tien_ban = tien_ban * tyGia;
                }
                if (this.chkXuatNhapKhau.Checked)
                {
                    decimal dblThueSuatXNK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                    decimal dblThueSuatTTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUETTDB"].Value.ToString()));
                    // The special-tax base includes the import tax. For tt = 1000, NK 10% and TTDB
                    // 20%: NK = 100 and TTDB = (1000 + 100) × 20 / 100 = 220. When the checkbox is
                    // off, both stay at 0.
                    dblThueXuatNK = tt * dblThueSuatXNK / 100;
                    dblThueTTDB = (tt + tt * dblThueSuatXNK / 100) * dblThueSuatTTDB / 100;
                    row.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(dblThueXuatNK);
                    row.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(dblThueTTDB);
                }
                decimal tyle_ck = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TYLE_CK"].Value.ToString())); //TL_CK
                // The discount is taken on the net, converted tien_von and is used for both import
                // and export. For example, 1000 at 5% gives 50.
                decimal tien_ck = tien_von * tyle_ck / 100;
                row.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(tien_von * tyle_ck / 100);

                row.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(tt);
                decimal cphikhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["CPHI_KHAC"].Value.ToString()));
                // TinhThue runs for this row after TIEN_HANG has been written.
                TinhThue(dgrChiTiet, row.Index, 0);

                // Only one total is written per row: TIEN_VON for 'N', otherwise TIEN_BAN. Both
                // use base + import tax + special tax + other costs − discount. For example, 1000
                // + 100 + 220 + 30 − 50 = 1300.
                if (NHAP_XUAT == 'N')
                {
                    tien_von = tien_von + dblThueXuatNK + dblThueTTDB + cphikhac - tien_ck;
                    row.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(tien_von);

                }
                else
                {
                    tien_ban = tien_ban + dblThueXuatNK + dblThueTTDB + cphikhac - tien_ck;
                    row.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(tien_ban);
                }
            }
            // The form totals are recalculated once, after every row has been updated.
            TinhTong();
        }


        /// <summary>
        /// Runs only when the changed column is one of the listed debit or credit account columns.
        /// It then joins the row's non-empty account codes, reloads the _cboDTTH list for those
        /// accounts, and clears MA_DTTH if the combo's current text is not in the new list.
        /// </summary>
        private void dgrChiTiet_CellValueChanged_CbbTK_NO_CO(object sender, DataGridViewCellEventArgs e)
        {
            // While this flag is set, the handler does nothing.
            if (this.hande_CellValueChanged_CbbTK_NO_CO)
                return;

            IFS2008_DataGridView dgrView = sender as IFS2008_DataGridView;
            DataGridViewRow row = dgrView.Rows[e.RowIndex];

            string[] listColumn4Filter = new string[] {"TKNO_TVON","TKCO_TVON","TKNO_TBAN","TKCO_TBAN",
                        "TKNO_TNK","TKCO_TNK","TKNO_VAT","TKCO_VAT","TKNO_TTTDB","TKCO_TTTDB","TKNO_CK",
                        "TKCO_CK","TKNO_GGIA","TKCO_GGIA","TKNO_LPHI","TKCO_LPHI","TKNO_CPHI","TKCO_CPHI"};

            foreach (string s in listColumn4Filter)
            {
                if (s == dgrView.Columns[e.ColumnIndex].Name)
                {
                    string strListOfTaiKhoan = "";
                    // The joined string follows the list order. For example, TKNO_TVON "156" and
                    // TKCO_TVON "331" with every other account empty give "156,331".
                    foreach (string s1 in listColumn4Filter)
                    {
                        object objectOfStr = row.Cells[s1].Value;
                        if (objectOfStr.ToString().Trim().Length > 0)
                        {
                            strListOfTaiKhoan += objectOfStr.ToString().Trim() + ",";
                        }
                    }
                    if (strListOfTaiKhoan.Length > 0)
                    {
                        // Drops the trailing comma. If the row has no accounts, an empty string is
                        // passed on.
                        strListOfTaiKhoan = strListOfTaiKhoan.Remove(strListOfTaiKhoan.Length - 1);
                    }
                    this._cboDTTH.dataTable = getDatatableDTTH_ByMA_TK(strListOfTaiKhoan);
                    // The check uses the combo's text, not the cell's stored value.
                    if (this._cboDTTH.checkValue(this._cboDTTH.Text) == false)
                    {
                        dgrView.Rows[e.RowIndex].Cells["MA_DTTH"].Value = DBNull.Value;
                    }
                    // Stops scanning once the changed column has matched, so the list is rebuilt
                    // at most once per change.
                    break;
                }
            }
        }

        /// <summary>
        /// Builds the same account-based filter when the user enters a MA_DTTH cell, so the pick
        /// list matches the row's current accounts. Header-row events (RowIndex −1) are ignored.
        /// </summary>
        private void dgrChiTiet_CellEnter_ColumnMA_DTTH(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
                return;
            if (this.dgrChiTiet.Columns[e.ColumnIndex].Name == "MA_DTTH")
            {
                string[] listColumn4Filter = new string[] {"TKNO_TVON","TKCO_TVON","TKNO_TBAN","TKCO_TBAN",
                        "TKNO_TNK","TKCO_TNK","TKNO_VAT","TKCO_VAT","TKNO_TTTDB","TKCO_TTTDB","TKNO_CK",
                        "TKCO_CK","TKNO_GGIA","TKCO_GGIA","TKNO_LPHI","TKCO_LPHI","TKNO_CPHI","TKCO_CPHI"};

                DataGridViewRow row = this.dgrChiTiet.Rows[e.RowIndex];
                string strListOfTaiKhoan = "";
                foreach (string s1 in listColumn4Filter)
                {
                    object objectOfStr = row.Cells[s1].Value;
                    if (objectOfStr.ToString().Trim().Length > 0)
                    {
                        strListOfTaiKhoan += objectOfStr.ToString().Trim() + ",";
                    }
                }
                if (strListOfTaiKhoan.Length > 0)
                {
                    strListOfTaiKhoan = strListOfTaiKhoan.Remove(strListOfTaiKhoan.Length - 1);
                }
                this._cboDTTH.dataTable = getDatatableDTTH_ByMA_TK(strListOfTaiKhoan);
                if (this._cboDTTH.checkValue(this._cboDTTH.Text) == false)
                {
                    // e.ColumnIndex is MA_DTTH here, so this clears the cell being entered.
                    this.dgrChiTiet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = DBNull.Value;
                }
            }
        }

        /// <summary>
        /// Flattens each grid row's account pairs into rows of (Ten, NO, CO), where Ten is the
        /// debit column's name. A pair is added only when both its debit and credit values are
        /// non-empty. For example, a row with TKNO_TVON "156" and TKCO_TVON "331" and nothing else
        /// gives one row ("TKNO_TVON", "156", "331").
        /// </summary>
        private DataTable GetTableNO_CO()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("Ten"));
            dt.Columns.Add(new DataColumn("NO"));
            dt.Columns.Add(new DataColumn("CO"));

            DataRow newRow = null;

            // Entries must stay in debit/credit order at positions i and i+1, because the loops
            // step by 2 and read the credit at i + 1.
            string[] listColumn4Filter = new string[] {"TKNO_TVON","TKCO_TVON","TKNO_VAT","TKCO_VAT","TKNO_CK",
                        "TKCO_CK","TKNO_CPHI","TKCO_CPHI","TKNO_TNK","TKCO_TNK","TKNO_TTTDB","TKCO_TTTDB"};

            DataTable dtSrc = this.dgrChiTiet.DataSource as DataTable;
            // Without VAT, the TKNO_VAT/TKCO_VAT pair is skipped. Otherwise all six pairs are
            // considered.
            if (AP_DUNG_THUE_VAT == false)
            {
                foreach (DataRow drSrc in dtSrc.Rows)
                {
                    for (int i = 0; i < listColumn4Filter.Length; i += 2)
                    {
                        if (listColumn4Filter[i] == "TKNO_VAT")
                            continue;

                        if (drSrc[listColumn4Filter[i]].ToString().Length > 0 && drSrc[listColumn4Filter[i + 1]].ToString().Length > 0)
                        {
                            newRow = dt.NewRow();

                            newRow["Ten"] = listColumn4Filter[i];
                            newRow["NO"] = drSrc[listColumn4Filter[i]];
                            newRow["CO"] = drSrc[listColumn4Filter[i + 1]];

                            dt.Rows.Add(newRow);
                        }
                    }
                }
                return dt;
            }

            foreach (DataRow drSrc in dtSrc.Rows)
            {
                for (int i = 0; i < listColumn4Filter.Length; i += 2)
                {
                    if (drSrc[listColumn4Filter[i]].ToString().Length > 0 && drSrc[listColumn4Filter[i + 1]].ToString().Length > 0)
                    {
                        newRow = dt.NewRow();

                        newRow["Ten"] = listColumn4Filter[i];
                        newRow["NO"] = drSrc[listColumn4Filter[i]];
                        newRow["CO"] = drSrc[listColumn4Filter[i + 1]];

                        dt.Rows.Add(newRow);
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Does nothing when the grid has no rows. Otherwise it builds a DataRPTIFS from a copy of
        /// the grid table plus two parameter sets: dataRPT.Params and hashParam, which the print
        /// form receives through _param. It then shows the print form modally.
        /// </summary>
        private void InPhieu(string strFileRPT)
        {
            DataTable srcDt = this.dgrChiTiet.DataSource as DataTable;

            if (srcDt.Rows.Count == 0)
            {
                return;
            }
            
            this.Cursor = Cursors.WaitCursor;
            DataRPTIFS dataRPT = new DataRPTIFS();
            DataTable dt = null;
            string strValue = this.cbbLoaiCT.Text;
            DataTable dtDonviNhanVatTu = null;
            DataTable dtDataGrid = null;
            Dictionary<string, object> hashParam = new Dictionary<string, object>();

            dataRPT.FileNameRPT = strFileRPT;

            //Copy table
            srcDt.AcceptChanges();
            // AcceptChanges commits pending row states on the grid's own table. The report then
            // works on a copy, so the padding rows added below never reach the grid.
            dtDataGrid = srcDt.Copy();

            dataRPT.ConvertToDecimal(ref dtDataGrid, new string[] { "THANH_TIEN", "TIEN_HANG", "TIEN_VON",
                "TIEN_BAN", "SO_LUONG", "DON_GIA1" });
            // Pads the copy to a multiple of 17 rows. For example, 20 rows leave 20 % 17 = 3, so
            // 14 empty rows are added for 34 in total. Exactly 17 rows gets no padding.
            if (dtDataGrid.Rows.Count % 17 > 0)
            {
                var numOrderRows = 17 - dtDataGrid.Rows.Count % 17;

                for (int i = 0; i < numOrderRows; i++)
                {
                    DataRow emptyRow = dtDataGrid.NewRow();
                    dtDataGrid.Rows.Add(emptyRow);
                }
            }
            //get ThongTin don vi nhan hang
            dtDonviNhanVatTu = getDataIFS.GetDTPhapNhan(this.cbbDTPhapNhan.Text);
            // Uses the first matching legal-entity row, with DBNull mapped to "". If there is no
            // match, the same five keys are still added with empty values.
            if (dtDonviNhanVatTu.Rows.Count > 0)
            {
                hashParam.Add("NGUOINHANHANG", dtDonviNhanVatTu.Rows[0]["TEN_DTPN"] == DBNull.Value ? "" : dtDonviNhanVatTu.Rows[0]["TEN_DTPN"].ToString());
                hashParam.Add("DIACHINGUOINHAN", dtDonviNhanVatTu.Rows[0]["DIA_CHI"] == DBNull.Value ? "" : dtDonviNhanVatTu.Rows[0]["DIA_CHI"].ToString());

                hashParam.Add("MA_DTPN", dtDonviNhanVatTu.Rows[0]["MA_DTPN"] == DBNull.Value ? "" : dtDonviNhanVatTu.Rows[0]["MA_DTPN"].ToString());
                hashParam.Add("SoDienThoai", dtDonviNhanVatTu.Rows[0]["DIEN_THOAI"] == DBNull.Value ? "" : dtDonviNhanVatTu.Rows[0]["DIEN_THOAI"].ToString());
                hashParam.Add("MaSoThueVAT", dtDonviNhanVatTu.Rows[0]["MASO_VAT"] == DBNull.Value ? "" : dtDonviNhanVatTu.Rows[0]["MASO_VAT"].ToString());
            }
            else
            {
                hashParam.Add("NGUOINHANHANG", "");
                hashParam.Add("DIACHINGUOINHAN", "");

                hashParam.Add("MA_DTPN", "");
                hashParam.Add("SoDienThoai", "");
                hashParam.Add("MaSoThueVAT", "");
            }
            hashParam.Add("MA_KHO", this.cbbKho.Text);
            hashParam.Add("TENKHONHAP", this.cbbKho.col2ListviewValue == null ? "" : this.cbbKho.col2ListviewValue);
            // Quotes in the warehouse code are doubled before the code is placed in the filter.
            DataTable dtDC_KHO = this.getDataIFS.GetTable("DM_KHO", "\"MA_KHO\" = '" + this.cbbKho.Text.Replace("'", "''") + "'", new string[] { "DIA_CHI" });
            string strDiaChi = "";
            if (dtDC_KHO.Rows.Count > 0)
            {
                strDiaChi = dtDC_KHO.Rows[0]["DIA_CHI"].ToString();
            }
            hashParam.Add("DIADIEMNHAP", strDiaChi);
            hashParam.Add("SOTIENCHU", this.txtTongTienHang.TextBoxNumber.Value);
            dataRPT.Params.Add("NGAYKY", new DateTime(1970, 1, 1));

            dataRPT.DataTableDetail = dtDataGrid;
            dataRPT.Params.Add("SDungNgonNhuMB", true);

            dataRPT.Params.Add("SO_CTU", this.txtSoPhieuXuat.Text);
            dataRPT.Params.Add("LIDO", this.txtDienGiai.Text);

            dataRPT.Params.Add("USER_FULLNAME", this.getDataIFS.GetFullName(frmParent.m_strUserID));
            dataRPT.Params.Add("THUKHO", "");

            dataRPT.Params.Add("NUMBER_SEPARATOR", frmParent.m_strSepaNumber);
            dataRPT.Params.Add("DECIMAL_SYMBOL", frmParent.m_strDecimal);
            dataRPT.Params.Add("NGAYXUATNHAP", txtNgayNhapXuat.GetValueDefaul());

            dataRPT.Params.Add("TYGIA_NTE", 1);
            // Each column of the first unit row becomes a ParamsHT entry under its column name.
            dt = this.GetDonVi(frmParent.m_strConDBSYS, frmParent.m_strMaDV);
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    dataRPT.ParamsHT.Add(dt.Columns[i].ColumnName, dt.Rows[0][i].ToString());
                }
            }
            // The cursor is restored before the modal dialog opens, so it is not left waiting
            // while the dialog is shown.
            this.Cursor = Cursors.Default;
            // For 'N', the receipt form gets empty NO and CO. Otherwise NO and CO are built from
            // the distinct TKNO_TVON and TKCO_TVON values of the padded detail table, and LIDO is
            // also added to hashParam on that path only.
            if (NHAP_XUAT == 'N')
            {
                frmInBS_NHH frm = new frmInBS_NHH(true);
                frm.isDonGiaNgoaiTe = this.chkNgoaiTe.Checked;
                dataRPT.Params.Add("NO", "");
                dataRPT.Params.Add("CO", "");
                frm._dataRPT = dataRPT;
                frm._param = hashParam;
                frm.ShowDialog();
            }
            else
            {
                frmInBS_XHH frm = new frmInBS_XHH();
                frm.isDonGiaNgoaiTe = this.chkNgoaiTe.Checked;
                Dictionary<string, ArrayList> distinctListOfDataTable = UtilVTHH.getDistinctItemInDataTable(dataRPT.DataTableDetail, new string[] {"TKNO_TVON","TKCO_TVON"});
                dataRPT.Params.Add("NO", UtilVTHH.GetStringDistinctItem(distinctListOfDataTable, new string[] { "TKNO_TVON" }));
                dataRPT.Params.Add("CO", UtilVTHH.GetStringDistinctItem(distinctListOfDataTable, new string[] { "TKCO_TVON" }));
                frm._dataRPT = dataRPT;
                hashParam.Add("LIDO", this.txtDienGiai.Text);
                frm._param = hashParam;
                frm.ShowDialog();
            }

        }

        /// <summary>
        /// Chooses the report by LoaiCTU: VT1, VT2 and VT8 use PhieuNhapKho.rpt, and VT3 to VT7 use
        /// PhieuXuatKho.rpt. Any other code prints nothing.
        /// </summary>
        private void InPhieu()
        {
            DataTable srcDt = this.dgrChiTiet.DataSource as DataTable;

            if (srcDt.Rows.Count == 0)
            {
                return;
            }
            switch (LoaiCTU)
            {
                case "VT1":
                case "VT2":
                case "VT8":
                    InPhieu("\\RPT\\VTHH\\PhieuNhapKho.rpt");
                    break;
                case "VT3":
                case "VT4":
                case "VT5":
                case "VT6":
                case "VT7":
                    InPhieu("\\RPT\\VTHH\\PhieuXuatKho.rpt");
                    break;
            }
        }

        /// <summary>
        /// Returns true when the first result table has any row. With isUpdate, the row holding
        /// oldKey is excluded, so a record that keeps its own value is not counted as a duplicate.
        /// Quotes and backslashes in both keys are doubled before being placed in the SQL.
        /// </summary>
        private bool IsExits(string tableName, string columnName, object oldKey, object newKey, bool isUpdate)
        {
            bool exists = false;
            string strSql = "";

            if (oldKey!=null) { oldKey = oldKey.ToString().Replace("'", "''").Replace(@"\", @"\\"); }
            newKey = newKey.ToString().Replace("'", "''").Replace(@"\", @"\\");
            strSql = isUpdate ? "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName +
                  "\" ='" + newKey + "' and  \"" + columnName + "\" <>'" + oldKey + "'" : "Select \"" + columnName +
                  "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" ='" + newKey + "'";

            DataSet ds = m_getData.GetDataSetBySql(strSql);
            if ((ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            {
                exists = true;
            }

            return exists;
        }

        /// <summary>
        /// Counts CTU_NXHH rows that have this form's LoaiCTU and the given number. The result is
        /// true unless the returned text is exactly "0".
        /// </summary>
        private bool IsExitsSO_CTU(object maCTU, string soCTU)
        {
            soCTU = soCTU.Replace("'", "''");
            string strSql =
                "select COUNT(*) from \"CTU_NXHH\" WHERE \"MA_CTU\" = '" + this.LoaiCTU + "' AND \"SO_CTU\" = '" + soCTU + "'";
            if (this.m_getData.GetDataAsString(strSql) == "0")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Draws non-negative random integers with Random.Next until IsExits finds none in
        /// CTU_NXHH.PR_KEY, then returns that number as a string. Each draw costs one database
        /// query.
        /// </summary>
        private string CreateKEY()
        {
            Random rd = new Random();
            int randomKey = rd.Next();
            bool isContinue = IsExits("CTU_NXHH", "PR_KEY", "", randomKey.ToString(), false);
            while (isContinue)
            {
                randomKey = rd.Next();
                isContinue = IsExits("CTU_NXHH", "PR_KEY", "", randomKey.ToString(), false);
            }

            return randomKey.ToString();
        }

        #region DataGridView
        /// <summary>
        /// Creates a lookup combo with default widths and the given table, then branches by column
        /// name. Account columns get search plus TimKiem focus handlers. MA_DVT and DGIA_VON are
        /// attached bare. MA_CHUONG, MA_LOAIKHOAN, MA_LHHDV and MA_KMCP get search only. Every
        /// other column gets open-form, search and label focus handlers. A null table attaches
        /// nothing. colName must have at least 5 characters for the Substring calls.
        /// </summary>
        private void AddCboToDataGridView(IFS2008_DataGridView dataGrid, string colName, DataTable dt)
        {
            if (dt == null)
            {
                return;
            }

            IFS2008_Controls.IFS2008_cbbListview cbo = new IFS2008_Controls.IFS2008_cbbListview();
            cbo.EnterTab = true;
            cbo.listviewColWidth1 = 90;
            cbo.listviewWidth = 300;
            cbo.dataTable = dt;

            string strFormName = "", strCboName = "";
            if (colName.Substring(0, 3) == "MA_")
            {
                // The form name is taken from the text after the first underscore. For example,
                // "MA_KHO" gives "frmDM_KHO" and the combo name "cbbGrid_MA_KHO".
                strFormName = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                strCboName = "cbbGrid_" + colName;
            }

            if (colName.Substring(0, 5) == "TKNO_" || colName.Substring(0, 5) == "TKCO_")
            {
                strFormName = "frmDM_TK";
                // "TKNO_TVON", for example, becomes "cbbGrid_DM_TK_TKNO_TVON". Account columns
                // return here and skip the branches below.
                strCboName = "cbbGrid_DM_TK_" + colName;

                cbo.FormName = strFormName;
                cbo.kpFunc = OpenFrmSearch;
                cbo.Name = strCboName;
                cbo.gotFocusDelegate += cbbListView_TimKiem_GotFocus;
                cbo.lostFocusDelegate += cbbListView_TimKiem_LostFocus;

                dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
                return;
            }

            if (colName == "MA_VTU")
            {
                // MA_VTU turns EnterTab off and uses the goods form, but keeps the combo name
                // "cbbGrid_MA_VTU".
                cbo.EnterTab = false;
                strFormName = "frmDM_" + "HANGHOA";
            }

            if (colName == "MA_DVT")
            {
                strFormName = "frmDM_" + "HANGHOA";
                strCboName = "cbbGrid_" + "DVT";
            }

            // These two columns get no form, callbacks or handlers. DGIA_VON also gets no name,
            // because it does not start with "MA_".
            if (colName == "DGIA_VON" || colName == "MA_DVT")
            {
                dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
                return;
            }

            // These columns get search and TimKiem focus handlers but no openForm callback.
            if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_LHHDV" || colName == "MA_KMCP")
            {
                cbo.FormName = strFormName;
                cbo.kpFunc = OpenFrmSearch;
                cbo.Name = strCboName;
                cbo.gotFocusDelegate += cbbListView_TimKiem_GotFocus;
                cbo.lostFocusDelegate += cbbListView_TimKiem_LostFocus;
            }
            else
            {
                cbo.FormName = strFormName;
                cbo.openForm = OpenFrmDM;
                cbo.kpFunc = OpenFrmSearch;
                cbo.Name = strCboName;
                cbo.gotFocusDelegate += cbbListViewLabel_GotFocus;
                cbo.lostFocusDelegate += cbbListViewLabel_LostFocus;
            }

            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }

        /// <summary>
        /// Reuses the caller's combo, or creates one and hands it back through ref. Unlike the
        /// other overload, it has no account-column branch, keeps EnterTab on for MA_VTU, leaves
        /// MA_LHHDV on the open-form path, and does not set FormName in the search-only branch.
        /// </summary>
        private void AddCboToDataGridView(IFS2008_DataGridView dataGrid, string colName, ref IFS2008_Controls.IFS2008_cbbListview cbo, DataTable dt)
        {
            if (dt == null)
            {
                return;
            }

            if (cbo == null)
            {
                cbo = new IFS2008_Controls.IFS2008_cbbListview();
            }
            cbo.EnterTab = true;
            cbo.listviewColWidth1 = 90;
            cbo.listviewWidth = 300;
            cbo.dataTable = dt;

            string strFormName = "", strCboName = "";
            if (colName.Substring(0, 3) == "MA_")
            {
                strFormName = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                strCboName = "cbbGrid_" + colName;
            }

            if (colName == "MA_VTU")
            {
                strFormName = "frmDM_" + "HANGHOA";
            }

            if (colName == "MA_DVT")
            {
                strFormName = "frmDM_" + "HANGHOA";
                strCboName = "cbbGrid_" + "DVT";
            }

            if (colName == "DGIA_VON" || colName == "MA_DVT")
            {
                dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
                return;
            }

            if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_KMCP")
            {
                cbo.kpFunc = OpenFrmSearch;
                cbo.Name = strCboName;
                cbo.gotFocusDelegate += cbbListView_TimKiem_GotFocus;
                cbo.lostFocusDelegate += cbbListView_TimKiem_LostFocus;
            }
            else
            {
                cbo.FormName = strFormName;
                cbo.openForm = OpenFrmDM;
                cbo.kpFunc = OpenFrmSearch;
                cbo.Name = strCboName;
                cbo.gotFocusDelegate += cbbListViewLabel_GotFocus;
                cbo.lostFocusDelegate += cbbListViewLabel_LostFocus;
            }

            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }
        #endregion

        #region Update value to database

        /// <summary>
        /// Null or DBNull stores defaultValue. Anything else is stripped of separators and stored
        /// as a decimal. Hashtable.Add throws if the key is already present.
        /// </summary>
        private void AddDecimalValueToHashtable(Hashtable htb, string key, object value, object defaultValue)
        {
            if ((value == null) || (value == System.DBNull.Value))
            {
                htb.Add(key, defaultValue);
            }
            else
            {
                htb.Add(key, ConvertIFS.ToDecimal(CUtil.removeSepaNumber(value.ToString())));
            }
        }
        /// <summary>
        /// Sets LASTID on the LIST_ID row for this table and field, inside the form's connection
        /// and transaction, and returns Update's result. Null names are matched as empty strings.
        /// </summary>
        private bool UpdateLIST_ID(string tableName, string keyName, int lastID)
        {
            string tblName = "LIST_ID";

            string whereCondition = "\"TABLES\" = '" + (tableName ?? "").Replace("'", "''") + "' and \"FIELD_NAME\" = '" + (keyName ?? "").Replace("'", "''") + "'";

            Hashtable ht = new Hashtable();
            ht.Add("LASTID", lastID);
            return m_updateData.Update(tblName, ht, whereCondition, this.connection, ref transaction);            
        }
        #endregion

        #region Other
        /// <summary>
        /// Remembers the sender as the current code box. On Tab, it looks the number up in the CTGS
        /// list: if there is no match it opens the search, and if there is a match it copies
        /// NGAY_CTGS into the date box. Other keys only record the sender.
        /// </summary>
        private void txtMA_CheckOnkeyTabSender(object Sender, Keys keyData)
        {
            m_txtMAcurrent = (IFS2008_Controls.IFS2008_TextBox)Sender;
            if (keyData == Keys.Tab)
            {
                DataRow[] rows = GetDM_CTGS().Select(string.Format("SO_CTGS = '{0}'", m_txtMAcurrent.Text.Replace("'", "''")));
                if (rows.Length == 0)
                {
                    OpenFrmSearch(Sender);
                }
                else
                {
                    txtNgayCTGS.Text = rows[0]["NGAY_CTGS"].ToString();
                }
            }
        }
        /// <summary>
        /// Wires open-form and search callbacks on the header lookups. Only txtSoCTGS also gets a
        /// FormName here.
        /// </summary>
        private void SetEventForCbb()
        {
            txtSoCTGS.FormName = "frmDM_CTGS";
            cbbDTPhapNhan.openForm = OpenFrmDM;
            cbbPTNX.openForm = OpenFrmDM;
            cbbMaNTE.openForm = OpenFrmDM;
            cbbKho.openForm = OpenFrmDM;
            txtSoCTGS.openForm = OpenFrmDM;
            this.cbbPTNX.kpFunc = OpenFrmSearch;
            cbbDTPhapNhan.kpFunc = OpenFrmSearch;
            cbbMaNTE.kpFunc = OpenFrmSearch;
            cbbKho.kpFunc = OpenFrmSearch;
            txtSoCTGS.kpFunc = OpenFrmSearch;
        }
       #endregion
    }
}
