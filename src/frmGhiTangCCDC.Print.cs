/*
 * Maintains the detail grid of an inventory voucher form and prints the voucher. When the
 * foreign-currency checkbox or the currency/rate controls change, every row's goods, cost or sale,
 * discount and import-tax cells are recalculated from quantity and unit price, and then the totals
 * are refreshed. Edits to a row's debit/credit account columns reload the MA_DTTH combobox list
 * from those accounts. Printing copies the grid table, pads it, gathers header parameters and
 * hands both to an import or an export print form depending on NHAP_XUAT. The remaining helpers
 * check keys against the database, generate primary keys, wire grid comboboxes and route lookup
 * forms back to the controls through shared delegates.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using Npgsql;
using IFS;
using IFS2008_Controls;
using IFS2008_Util;
using DANHMUC;
using IFS.Data.Report;

namespace VTHH
{
    public partial class frmGhiTangCCDC : VTHH.frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Takes one of two paths by sender type. A checkbox sender reconfigures the DON_GIA1
        /// editor and the currency controls, zeroes every row's unit price and returns. Any other
        /// sender recomputes every row from SO_LUONG × DON_GIA1 through VAT removal, exchange-rate
        /// conversion, import taxes and discount, and then calls TinhTong once for the whole grid.
        /// </summary>
        private void ThayDoiNgoaiTeVaTyGia(Object sender)
        {
            DataGridViewTextBoxNumberEditingControl txtTextBoxNumberDONGIA1 = null;
            // Takes the editing control held by the DON_GIA1 column's cell template, so the
            // settings below change how unit prices are entered in that column.
            txtTextBoxNumberDONGIA1 = (DataGridViewTextBoxNumberEditingControl)((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["DON_GIA1"].CellTemplate).m_ctr;
            decimal DON_GIA1, TIEN_HANG, TIEN_VON, TIEN_HANG_QD, TIENTHUENK, TIEN_CK, TIEN_BAN, TY_GIA_TT, THUEXUATNK, THUETTDB, TIEN_TTTDB, CPHI_KHAC, TY_LE_CK;
            // TIENTHUENK and TIEN_TTTDB are assigned only when chkXuatNhapKhau is checked.
            // Otherwise they stay 0 from here, and the final cost or sale totals add no import
            // taxes.
            DON_GIA1 = TIEN_HANG = TIEN_VON = TIEN_HANG_QD = TIENTHUENK = TIEN_CK = TIEN_BAN = TY_GIA_TT = THUEXUATNK = THUETTDB = TIEN_TTTDB = CPHI_KHAC = TY_LE_CK = 0;
            object MA_THUE = new object();
            decimal SO_LUONG, THUE_XUAT;
            bool VAT_TTIEP;
            DataRow[] _drTHUE;
            // Compares the exact runtime type, so only an IFS2008_CheckBox itself, not a subclass,
            // takes the reconfigure-and-return path.
            if (sender.GetType() == typeof(IFS2008_CheckBox))
            {
                if (chkNgoaiTe.Checked == true)
                {
                    // In currency mode the editor uses the CHAR input type instead of NUMBER, and
                    // the converted THANH_TIEN column is shown.
                    txtTextBoxNumberDONGIA1.TypeTextBoxNumBer = TypeTextBox.CHAR;
                    txtTextBoxNumberDONGIA1._MaxLength = OverDecimal.Decimal_9;
                    txtTextBoxNumberDONGIA1.IsShowMessage = false;
                    cbbMaNTE.Enabled = chkNgoaiTe.Enabled;
                    txtTyGiaTT.Enabled = chkNgoaiTe.Enabled;
                    dgrChiTiet.Columns["THANH_TIEN"].Visible = true;
                }
                else
                {
                    txtTextBoxNumberDONGIA1.TypeTextBoxNumBer = TypeTextBox.NUMBER;
                    txtTextBoxNumberDONGIA1._MaxLength = OverDecimal.Decimal_9;
                    txtTextBoxNumberDONGIA1.IsShowMessage = false;
                    cbbMaNTE.Enabled = false;
                    txtTyGiaTT.Enabled = false;
                    dgrChiTiet.Columns["THANH_TIEN"].Visible = false;
                    // Switching back to local currency also clears the currency code and the rate,
                    // so stale values don't feed a later recalculation.
                    cbbMaNTE.Text = "";
                    txtTyGiaTT.TextBoxNumber.Text = "";
                }
                int col = dgrChiTiet.Columns["DON_GIA1"].Index;
                foreach (DataGridViewRow r in dgrChiTiet.Rows)
                {
                    // Each row's price is reset to 0 and the row goes through the grid's end-edit
                    // handler as though the user had just edited DON_GIA1, so the row's other
                    // cells are refreshed by that same handler.
                    r.Cells[col].Value = 0;
                    dgrChiTiet_CellEndEdit(dgrChiTiet, new DataGridViewCellEventArgs(col, r.Index));
                }
                // Returning here skips the per-row recalculation below; for the checkbox path the
                // end-edit calls above take its place.
                return;
            }
            //thao tac chon ngoai te
            TY_GIA_TT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
            // The rate is read once before the loop and applied to every row.
            foreach (DataGridViewRow r in dgrChiTiet.Rows)
            {
                MA_THUE = r.Cells["MA_THUE"].Value;
                THUE_XUAT = 0;
                VAT_TTIEP = false;
                // Looks up the row's tax code in the tax combobox's table. If nothing matches,
                // VAT_TTIEP stays false and the amounts are treated as exclusive of VAT.
                _drTHUE = this._cboDM_THUE.dataTable.Select("MA_THUE = '" + MA_THUE.ToString() + "'");
                if (_drTHUE.Length > 0)
                {
                    VAT_TTIEP = (ConvertIFS.ToBoolean(_drTHUE[0]["VAT_TTIEP"].ToString()));
                }
                // Thousands separators are stripped before conversion, because the cells hold
                // formatted text.
                SO_LUONG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["SO_LUONG"].Value.ToString()));
                DON_GIA1 = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["DON_GIA1"].Value.ToString()));
                // All four working amounts start from the gross line value. TIEN_HANG_QD keeps the
                // gross figure, while TIEN_VON and TIEN_BAN may be reduced below.
                TIEN_HANG = SO_LUONG * DON_GIA1;
                TIEN_VON = TIEN_HANG;
                TIEN_BAN = TIEN_HANG;
                TIEN_HANG_QD = TIEN_HANG;
                if (VAT_TTIEP == true)
                {

                    THUE_XUAT = ConvertIFS.ToDecimal(_drTHUE[0]["THUE_XUAT"].ToString());
                    // A VAT-inclusive price is reduced to its net value. For example, TIEN_HANG
                    // 110 with THUE_XUAT 10 gives 110 × 100 / 110 = 100 for both cost and sale.
                    TIEN_VON = TIEN_HANG * 100/ (100 + THUE_XUAT);
                    TIEN_BAN = TIEN_VON;
                }
                else
                {
                    TIEN_VON = TIEN_HANG;
                    TIEN_BAN = TIEN_VON;
                }
                if (chkNgoaiTe.Checked == true)
                {
                    // Converts to local currency by multiplying by the rate. For example, a net of
                    // 100 at rate 25 becomes 2500; the same rate scales the gross TIEN_HANG_QD.
                    TIEN_HANG_QD = TIEN_HANG_QD * TY_GIA_TT;
                    TIEN_VON = TIEN_VON * TY_GIA_TT;
                    TIEN_BAN = TIEN_BAN * TY_GIA_TT;
                }
                if (chkXuatNhapKhau.Checked == true)
                {
                    THUEXUATNK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["THUEXUATNK"].Value.ToString()));
                    THUETTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["THUETTDB"].Value.ToString()));
                    // Import duty is taken on the converted gross amount, and the
                    // special-consumption tax is taken on gross plus duty. For example, 1000 with
                    // duty 10 and special tax 20 gives TIENTHUENK 100 and TIEN_TTTDB (1000 + 100)
                    // × 20 / 100 = 220.
                    TIENTHUENK = TIEN_HANG_QD * THUEXUATNK / 100;
                    TIEN_TTTDB = (TIEN_HANG_QD + TIEN_HANG_QD*THUEXUATNK/100) * THUETTDB / 100;
                    r.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(TIENTHUENK);
                    r.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(TIEN_TTTDB);
                }
                TY_LE_CK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["TYLE_CK"].Value.ToString()));
                // The discount is a percentage of the net, converted TIEN_VON, even when the row
                // later feeds TIEN_BAN. For example, 1000 at 5 gives TIEN_CK 50.
                TIEN_CK = (TIEN_VON * TY_LE_CK / 100);
                r.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(TIEN_VON * TY_LE_CK/100);
                r.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(TIEN_HANG_QD);
                CPHI_KHAC = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(r.Cells["CPHI_KHAC"].Value.ToString()));
                // Runs after this row's TIEN_HANG, TIEN_CK and import-tax cells have been written,
                // so anything it reads from the row sees the new values.
                TinhThue(dgrChiTiet, r.Index, 0);
                // Import vouchers ('N') store the landed cost in TIEN_VON, and other vouchers
                // store the same build-up in TIEN_BAN. For example, 1000 + 100 + 220 + 30 − 50 =
                // 1300.
                if (NHAP_XUAT == 'N')
                {
                    TIEN_VON = TIEN_VON + TIENTHUENK + TIEN_TTTDB + CPHI_KHAC - TIEN_CK;
                    r.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(TIEN_VON);
                }
                else
                {
                    TIEN_BAN = TIEN_BAN + TIENTHUENK + TIEN_TTTDB +CPHI_KHAC - TIEN_CK;
                    r.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(TIEN_BAN);
                }
            }
            // Totals are recalculated once, after every row has been updated.
            TinhTong();
        }



        #region Event

        /// <summary>
        /// Reacts only when the changed column is one of the eighteen debit/credit account columns.
        /// It joins the row's non-blank account codes into a comma list, reloads the MA_DTTH
        /// combobox's table for those accounts, and clears the row's MA_DTTH when the combobox text
        /// no longer appears in that table.
        /// </summary>
        private void dgrChiTiet_CellValueChanged_CbbTK_NO_CO(object sender, DataGridViewCellEventArgs e)
        {
            // While this flag is set the handler does nothing, so cell changes made during that
            // time don't reload the list.
            if (hande_CellValueChanged_CbbTK_NO_CO) return;
            IFS2008_DataGridView dgr = sender as IFS2008_DataGridView;
            DataGridViewRow dr = dgr.Rows[e.RowIndex];

            string[] lstcolumnCheck = new string[]
            {
                "TKNO_TVON",
                "TKCO_TVON",
                "TKNO_TBAN",
                "TKCO_TBAN",
                "TKNO_TNK",
                "TKCO_TNK",
                "TKNO_VAT",
                "TKCO_VAT",
                "TKNO_TTTDB",
                "TKCO_TTTDB",
                "TKNO_CK",
                "TKCO_CK",
                "TKNO_GGIA",
                "TKCO_GGIA",
                "TKNO_LPHI",
                "TKCO_LPHI",
                "TKNO_CPHI",
                "TKCO_CPHI"
            };

            foreach (string columnName in lstcolumnCheck)
            {
                if (columnName == dgr.Columns[e.ColumnIndex].Name)
                {
                    string In = "";
                    // Every account column of the row is read, not just the changed one. For
                    // example, TKNO_TVON "AB" and TKCO_TVON "CD" with the rest blank yields
                    // "AB,CD".
                    foreach (string column in lstcolumnCheck)
                    {
                        object va = dr.Cells[column].Value;
                        if(va.ToString().Trim().Length > 0) 
                            In += va.ToString().Trim() + ",";
                    }
                    // Drops the trailing comma. If every account column is blank, the lookup
                    // receives an empty string.
                    if (In.Length > 0) In = In.Remove(In.Length - 1);
                    _cboDTTH.dataTable = this.getDatatableDTTH_ByMA_TK(In);

                    // The test uses the combobox's current Text, not the MA_DTTH cell value.
                    if (!this._cboDTTH.checkValue(_cboDTTH.Text))
                    {
                        dgr.Rows[e.RowIndex].Cells["MA_DTTH"].Value = DBNull.Value;
                    }
                    // One match is enough, so the outer scan stops.
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the MA_DTTH list whenever the user enters that cell, so the dropdown reflects
        /// the current row's accounts even if no account cell changed. Header-row events (index −1)
        /// are ignored.
        /// </summary>
        private void dgrChiTiet_CellEnter_ColumnMA_DTTH(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1) return;

            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "MA_DTTH")
            {
                string[] lstcolumnCheck = new string[]
                {
                "TKNO_TVON",
                "TKCO_TVON",
                "TKNO_TBAN",
                "TKCO_TBAN",
                "TKNO_TNK",
                "TKCO_TNK",
                "TKNO_VAT",
                "TKCO_VAT",
                "TKNO_TTTDB",
                "TKCO_TTTDB",
                "TKNO_CK",
                "TKCO_CK",
                "TKNO_GGIA",
                "TKCO_GGIA",
                "TKNO_LPHI",
                "TKCO_LPHI",
                "TKNO_CPHI",
                "TKCO_CPHI"
                };

                DataGridViewRow dr = dgrChiTiet.Rows[e.RowIndex];

                string In = "";
                foreach (string column in lstcolumnCheck)
                {
                    object va = dr.Cells[column].Value;
                    if (va.ToString().Trim().Length > 0)
                        In += va.ToString().Trim() + ",";
                }
                if (In.Length > 0) In = In.Remove(In.Length - 1);
                _cboDTTH.dataTable = this.getDatatableDTTH_ByMA_TK(In);

                if (!this._cboDTTH.checkValue(_cboDTTH.Text))
                {
                    // e.ColumnIndex is MA_DTTH here, so an entry that doesn't fit the row's
                    // accounts is cleared.
                    dgrChiTiet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = DBNull.Value;
                }
            }
        }

        #endregion

        
        
        #region In Phiếu

        /// <summary>
        /// Builds the report data and opens the print form. Nothing happens for an empty grid.
        /// </summary>
        private void InPhieu(String strFileRPT)
        {
            if ((dgrChiTiet.DataSource as DataTable).Rows.Count == 0)
                return;

            this.Cursor = Cursors.WaitCursor;
            DataRPTIFS dataRPT = new DataRPTIFS();
            DataTable dtDonVi = null;

            string LOAI_CTU = cbbLoaiCT.Text;
            Dictionary<string, object> dicParam = new Dictionary<string, object>();
            dataRPT.FileNameRPT = strFileRPT;
            (dgrChiTiet.DataSource as DataTable).AcceptChanges();
            // The copy gets the padding rows and decimal conversion, so the grid itself stays
            // untouched.
            DataTable dt = (dgrChiTiet.DataSource as DataTable).Copy();
            dataRPT.ConvertToDecimal(ref dt, new string[] { "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", "SO_LUONG", "DON_GIA1", "GIA_VON", "DGIA_VON" });
            // Pads the detail to a whole multiple of 17 rows with blank rows. For example, 20 rows
            // give 20 % 17 = 3, so 14 are added for 34; exactly 17 rows add none.
            if (dt.Rows.Count % 17 > 0)
                for (int ii = 0, iii = 17 - dt.Rows.Count % 17; ii < iii; ii++)
                {
                    DataRow emptyRow = dt.NewRow();
                    dt.Rows.Add(emptyRow);
                }
            // Looks up the counterparty by the combobox text, and DBNull fields become empty
            // strings.
            dtDonVi = getDataIFS.GetDTPhapNhan(cbbDTPhapNhan.Text);
            if (dtDonVi.Rows.Count > 0)
            {
                
                dicParam.Add("NGUOINHANHANG", (dtDonVi.Rows[0]["TEN_DTPN"] == DBNull.Value ? "" : dtDonVi.Rows[0]["TEN_DTPN"].ToString()));
                dicParam.Add("DIACHINGUOINHAN", (dtDonVi.Rows[0]["DIA_CHI"] == DBNull.Value ? "" : dtDonVi.Rows[0]["DIA_CHI"].ToString()));
                dicParam.Add("MA_DTPN", (dtDonVi.Rows[0]["MA_DTPN"] == DBNull.Value ? "" : dtDonVi.Rows[0]["MA_DTPN"].ToString()));
                dicParam.Add("SoDienThoai", (dtDonVi.Rows[0]["DIEN_THOAI"] == DBNull.Value ? "" : dtDonVi.Rows[0]["DIEN_THOAI"].ToString()));
                dicParam.Add("MaSoThueVAT", (dtDonVi.Rows[0]["MASO_VAT"] == DBNull.Value ? "" : dtDonVi.Rows[0]["MASO_VAT"].ToString()));
            }
            else
            {
                // With no counterparty found, the same five keys are still supplied as empty
                // strings.
                dicParam.Add("NGUOINHANHANG", "");
                dicParam.Add("DIACHINGUOINHAN", "");
                dicParam.Add("MA_DTPN", "");
                dicParam.Add("SoDienThoai", "");
                dicParam.Add("MaSoThueVAT", "");
            }
            dicParam.Add("MA_KHO", cbbKho.Text);
            dicParam.Add("TENKHONHAP", (cbbKho.col2ListviewValue == null ? "" : cbbKho.col2ListviewValue));
            // Single quotes in the warehouse code are doubled before it goes into the filter text.
            DataTable tbl = getDataIFS.GetTable("DM_KHO", "\"MA_KHO\" = '" + cbbKho.Text.Replace("'", "''") + "'", new string[] { "DIA_CHI" });
            string diaDiemNhapKho = "";
            if (tbl.Rows.Count > 0)
            {
                diaDiemNhapKho = tbl.Rows[0]["DIA_CHI"].ToString();

            }
            dicParam.Add("DIADIEMNHAP", diaDiemNhapKho);
            dicParam.Add("SOTIENCHU", txtTongTienHang.TextBoxNumber.Value);
            dataRPT.Params.Add("NGAYKY", new DateTime(1970, 1, 1));
            dataRPT.DataTableDetail = dt;
            dataRPT.Params.Add("SDungNgonNhuMB", true);
            dataRPT.Params.Add("SO_CTU", this.txtSoPhieuXuat.Text);
            dataRPT.Params.Add("LIDO", this.txtDienGiai.Text);
            dataRPT.Params.Add("USER_FULLNAME", getDataIFS.GetFullName(IFS2008_Controls.frmParent.m_strUserID));
            dataRPT.Params.Add("THUKHO", "");
            dataRPT.Params.Add("NUMBER_SEPARATOR", IFS2008_Controls.frmParent.m_strSepaNumber);
            dataRPT.Params.Add("DECIMAL_SYMBOL", IFS2008_Controls.frmParent.m_strDecimal);
            dataRPT.Params.Add("NGAYXUATNHAP", this.txtNgayNhapXuat.GetValueDefaul());
            

            // Copies every column of the first unit row into ParamsHT, keyed by column name.
            dtDonVi = GetDonVi(IFS2008_Controls.frmParent.m_strConDBSYS, IFS2008_Controls.frmParent.m_strMaDV);
            if (dtDonVi.Rows.Count > 0)
            {
                for (int i = 0; i < dtDonVi.Columns.Count; i++)
                {
                    dataRPT.ParamsHT.Add(dtDonVi.Columns[i].ColumnName, (dtDonVi.Rows[0][i].ToString()));
                }
            }
            this.Cursor = Cursors.Default;
            // Import vouchers send empty NO/CO parameters. Other vouchers send the distinct debit
            // and credit cost accounts collected from the padded detail table, and also add LIDO
            // to the parameter dictionary.
            if (NHAP_XUAT == 'N')
            {
                frmInBS_NHH _frmInBS_NHH = new frmInBS_NHH(true);
                _frmInBS_NHH.isDonGiaNgoaiTe = chkNgoaiTe.Checked;
                dataRPT.Params.Add("NO", "");
                dataRPT.Params.Add("CO", "");
                _frmInBS_NHH._dataRPT = dataRPT;
                _frmInBS_NHH._param = dicParam;
                _frmInBS_NHH.ShowDialog();
            }
            else
            {
                frmInBS_XHH _frmInBS_XHH = new frmInBS_XHH();
                _frmInBS_XHH.isDonGiaNgoaiTe = chkNgoaiTe.Checked;
                Dictionary<string, ArrayList> dis = IFS.Util.UtilVTHH.getDistinctItemInDataTable(dataRPT.DataTableDetail, new string[] { "TKNO_TVON", "TKCO_TVON" });
                dataRPT.Params.Add("NO", IFS.Util.UtilVTHH.GetStringDistinctItem(dis, new string[] { "TKNO_TVON" }));
                dataRPT.Params.Add("CO", IFS.Util.UtilVTHH.GetStringDistinctItem(dis, new string[] { "TKCO_TVON" }));
                _frmInBS_XHH._dataRPT = dataRPT;
                dicParam.Add("LIDO", this.txtDienGiai.Text);
                _frmInBS_XHH._param = dicParam;
                _frmInBS_XHH.ShowDialog();
            }
        }

        /// <summary>
        /// Chooses the report by voucher type: VT1, VT2 and VT8 print the receipt, and VT3 to VT7
        /// print the issue slip. Any other type prints nothing. The print form itself is still
        /// chosen by NHAP_XUAT in the overload.
        /// </summary>
        private void InPhieu()
        {
            if ((dgrChiTiet.DataSource as DataTable).Rows.Count == 0)
                return;
            switch (this.LoaiCTU)
            {
                case "VT1":
                case "VT2":
                case "VT8":
                    InPhieu(@"\RPT\VTHH\PhieuNhapKho.rpt");
                    break;
                case "VT3":
                case "VT4":
                case "VT5":
                case "VT6":
                case "VT7":
                    InPhieu(@"\RPT\VTHH\PhieuXuatKho.rpt");
                    break;
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Returns true when the table holds a row whose column equals newKey. With isUpdate it
        /// also excludes oldKey, so a record keeping its own value isn't counted. Quotes and
        /// backslashes are escaped first, and a null oldKey concatenates as an empty string.
        /// </summary>
        private bool IsExits(string tableName, string columnName, object oldKey, object newKey, bool isUpdate)
        {
            bool bl = false;
            string strSQL = "";
            if (oldKey != null)
            {
                oldKey = oldKey.ToString().Replace("'", "''").Replace("\\", "\\\\");
            }
            newKey = newKey.ToString().Replace("'", "''").Replace("\\", "\\\\");
            if (isUpdate)
            {
                strSQL = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" ='" + newKey + "' and  \"" + columnName + "\" <>'" + oldKey + "'";
            }
            else
                strSQL = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" ='" + newKey + "'";
            System.Data.DataSet ds = m_getData.GetDataSetBySql(strSQL);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                bl = true;
            return bl;

        }
        /// <summary>
        /// Counts vouchers with this SO_CTU under the form's LoaiCTU. Only the exact string "0"
        /// means the number is free.
        /// </summary>
        private bool IsExitsSO_CTU(object maCTU, String soCTU)
        {
            soCTU = soCTU.Replace("'", "''");
            string sqlTest = "select COUNT(*) from \"CTU_NXHH\" WHERE \"MA_CTU\" = '" + this.LoaiCTU + "' AND \"SO_CTU\" = '" + soCTU + "'";
            string count = m_getData.GetDataAsString(sqlTest);
            if (count == "0")
                return false;
            else
                return true;
        }
        /// <summary>
        /// Draws non-negative random integers until one is not already a PR_KEY in CTU_NXHH. Each
        /// call seeds a new Random, and oldKey is irrelevant because isUpdate is false.
        /// </summary>
        private string CreateKEY()
        {
            Random rd = new Random();
            int i = rd.Next();
            bool exits = IsExits("CTU_NXHH", "PR_KEY", "", i.ToString(), false);
            while (exits)
            {
                i = rd.Next();
                exits = IsExits("CTU_NXHH", "PR_KEY", "", i.ToString(), false);
            }
            return i.ToString();
        }
        /// <summary>
        /// Creates a listview combobox for a grid column and derives its lookup form and name from
        /// the column name. For example, MA_KHO gets frmDM_KHO and cbbGrid_MA_KHO, splitting at the
        /// first underscore. colName must be at least five characters long, or Substring throws.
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
            string frmName = "";
            string name = "";
            if (colName.Substring(0, 3) == "MA_")
            {
                frmName = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                name = "cbbGrid_" + colName;
            }
            // Account columns (TKNO_/TKCO_) all share the frmDM_TK form and the search focus
            // handlers. They get no openForm handler, and the method returns after attaching the
            // combobox.
            if (colName.Substring(0, 5) == "TKNO_" || colName.Substring(0, 5) == "TKCO_")
            {
                frmName = "frmDM_TK";
                name = "cbbGrid_DM_TK_" + colName;

                cbo.FormName = frmName;

                cbo.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
                cbo.Name = name;

                cbo.gotFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_GotFocus);
                cbo.lostFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_LostFocus);

                dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
                return;
            }

            if (colName == "MA_VTU")
            {
                cbo.EnterTab = false;
                frmName = "frmDM_HANGHOA";
            }
            if(colName == "MA_DVT")
            {
                frmName = "frmDM_HANGHOA";
                name = "cbbGrid_DVT";
            }
            // DGIA_VON and MA_DVT keep only the list settings: no form name, key handler, name or
            // focus handlers are assigned.
            if (colName == "DGIA_VON" || colName == "MA_DVT")
            {
            }
            else if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_KMCP")
            {
                cbo.FormName = frmName;
                cbo.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
                cbo.Name = name;

                cbo.gotFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_GotFocus);
                cbo.lostFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_LostFocus);
            }
            else
            {
                cbo.FormName = frmName;

                cbo.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
                cbo.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
                cbo.Name = name;

                cbo.gotFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
                cbo.lostFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            }
            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }

        /// <summary>
        /// Same setup as above, but it fills a combobox owned by the caller (creating one when null
        /// and returning it through ref). It has no separate account-column branch, and the
        /// budget-code branch leaves FormName unset. When dt is null it returns before creating
        /// anything, so cbo may stay null.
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
            string frmName = "";
            string name = "";
            if (colName.Substring(0, 3) == "MA_")
            {
                frmName = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                name = "cbbGrid_" + colName;
            }
            if (colName == "MA_VTU")
                frmName = "frmDM_HANGHOA";
            if (colName == "MA_DVT")
            {
                frmName = "frmDM_HANGHOA";
                name = "cbbGrid_DVT";
            }
            if (colName == "DGIA_VON" || colName == "MA_DVT")
            {
            }
            else if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_KMCP")
            {
                cbo.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
                cbo.Name = name;

                cbo.gotFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_GotFocus);
                cbo.lostFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_LostFocus);
            }
            else
            {
                cbo.FormName = frmName;

                cbo.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
                cbo.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
                cbo.Name = name;

                cbo.gotFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
                cbo.lostFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);

            }
            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }

        /// <summary>
        /// Adds a decimal under key, stripping separators first. A null or DBNull value stores
        /// defaultValue. Hashtable.Add throws on a duplicate key.
        /// </summary>
        private void AddDecimalValueToHashtable(System.Collections.Hashtable htb, string key, Object value, decimal defaultValue = 0)
        {
            if (value == null || value == DBNull.Value)
            {
                htb.Add(key, defaultValue);
                return;
            }
            htb.Add(key, ConvertIFS.ToDecimal(CUtil.removeSepaNumber(value.ToString())));
        }
        /// <summary>
        /// Writes lastID into the LIST_ID row for this table and field using the form's connection
        /// and transaction, so it commits or rolls back with the rest of that transaction.
        /// </summary>
        private bool UpdateLIST_ID(string tableName, string keyName, int lastID)
        {
            string sTable = "LIST_ID";
            string strWhere = "\"TABLES\" = '" + tableName + "' and \"FIELD_NAME\" = '" + keyName + "'";
            Hashtable ht1 = new Hashtable();
            ht1.Add("LASTID", lastID);
            return m_updateData.Update(sTable, ht1, strWhere, connection, ref transaction);
        }
        /// <summary>
        /// Every key records the sender as the current code box. Only Tab validates it: an unknown
        /// SO_CTGS opens the search form, and a known one fills the date from the matching row.
        /// </summary>
        private void txtMA_CheckOnkeyTabSender(Object Sender, System.Windows.Forms.Keys keyData)
        {
            this.m_txtMAcurrent = (IFS2008_TextBox)Sender;
            if (keyData == System.Windows.Forms.Keys.Tab)
            {
                DataRow[] dr = GetDM_CTGS().Select("SO_CTGS = '" + this.m_txtMAcurrent.Text.Replace("'", "''") + "'");
                if (dr.Length == 0)
                {
                    OpenFrmSearch(Sender);
                    return;
                }
                this.txtNgayCTGS.Text = dr[0]["NGAY_CTGS"].ToString();

            }
        }
        /// <summary>
        /// Wires the header controls so that each can open its catalogue form and its search form
        /// from the keyboard.
        /// </summary>
        private void SetEventForCbb()
        {
            txtSoCTGS.FormName = "frmDM_CTGS";
            cbbDTPhapNhan.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            cbbPTNX.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            cbbMaNTE.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            cbbKho.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            txtSoCTGS.openForm = new IFS2008_Controls.IFS2008_TextBox.openFormHandle(OpenFrmDM);


            cbbPTNX.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            cbbDTPhapNhan.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            cbbMaNTE.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            cbbKho.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);

            txtSoCTGS.kpFunc = new IFS2008_Controls.IFS2008_TextBox.keyPressFunc(OpenFrmSearch);
        }

        /// <summary>
        /// Resolves the form name and the current text from the sender's exact type, then opens
        /// that catalogue form and jumps it to the text. A read-only text box opens nothing, and
        /// frmDM_NTE is redirected to frmDM_TTE.
        /// </summary>
        private void OpenFrmDM(object sender, string strFormName)
        {
            try
            {
                String strFrmName = "";
                String strTextName = "";

                //Lay bang danh muc de hien thi
                if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
                {
                    IFS2008_cbbListview_Label cbb = (IFS2008_cbbListview_Label)sender;
                    strFrmName = cbb.FormName;
                    strTextName = cbb.Text.Trim();
                }
                // The exact-type checks mean at most one branch matches, even though this one is
                // not an else-if.
                if (sender.GetType() == typeof(IFS2008_cbbListview))
                {
                    IFS2008_cbbListview cbb = (IFS2008_cbbListview)sender;
                    strFrmName = cbb.FormName;
                    strTextName = cbb.Text.Trim();
                }
                else if (sender.GetType() == typeof(IFS2008_TextBox))
                {
                    IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                    if (txt.ReadOnly == true)
                        return;
                    strFrmName = txt.FormName;
                    strTextName = txt.Text.Trim();
                    if (txt.FormName == "frmDM_CTGS")
                    {
                        // Opening the CTGS catalogue clears the cached CTGS table held in
                        // dtTableCTGS.
                        this.dtTableCTGS = null;
                    }
                }
                if (strFrmName == "frmDM_NTE")
                    strFrmName = "frmDM_TTE";
                frmDANHMUC_Parent.OpenFormByName(strFrmName, this.ParentForm, sender);
                if (frmDANHMUC_Parent.DM_DelegateJump != null)
                    frmDANHMUC_Parent.DM_DelegateJump(sender, strTextName);

                // Both delegates are static members set on the types, so whichever form called
                // this last receives the chosen value through setTextForCbb or setDataForCbb.
                IFS2008_DataGridView.Setvalue = new IFS2008_DataGridView.DlgSetValue(setTextForCbb);

                frmDANHMUC_Parent.DM_Delegate = new frmDANHMUC_Parent.DM_DelegateHandel(setDataForCbb);
            }
            catch (Exception ex)
            {
                // Any failure while opening the form is passed to the shared exception handler
                // instead of propagating to the caller.
                IFS.ExceptionHandler.Process(ex);
            }
        }
        #endregion
    }
}
