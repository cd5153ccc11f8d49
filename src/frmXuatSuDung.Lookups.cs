/*
 * Fills lookup controls on this form with catalog data, writes a chosen code back into a combo or
 * text box, and opens search and catalog forms for them. OpenFrmSearch stores its sender in
 * objTemp and shows a frmSearch2 dialog with a two-column table. frm_SelectedIDs later writes the
 * first selected ID back into that stored control. Text boxes wired by SetEventForTextBoxMa go
 * through OpenFormSearchDM or OpenFrmDMByTextOpent, which share m_txtMAcurrent and m_tbDTPN with
 * the callbacks frm_SelectChangerEventArgs and setTextForTextOpent. Picking a tax code in the grid
 * combo recomputes that detail row's amounts and then refreshes the form totals.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using VTHH;
using DANHMUC;
using IFS;
using IFS.Data;
using IFS2008_Controls;


namespace VTHH
{
    public partial class frmXuatSuDung : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Gives the combo held in the sender form's objOpen its item table. Most known control
        /// names get a fresh catalog from getDataIFS, and any other name gets dtTable sorted on a
        /// key column built from FormName. The sender must be a frmParent, otherwise the cast fails
        /// and the catch shows the error.
        /// </summary>
        private void setDataForCbb(object sender, System.Data.DataTable dtTable)
        {
            try
            {
                frmParent frm = (frmParent)sender;
                if (frm.objOpen != null)
                {
                    //Kiểm tra xem đối tượng có phải là cbbListview_etLabel hay ko
                    if (frm.objOpen.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview_Label))
                    {
                        IFS2008_Controls.IFS2008_cbbListview_Label cbb = (IFS2008_Controls.IFS2008_cbbListview_Label)frm.objOpen;
                        DataView dv = new DataView(dtTable);
                        // The sort key is "MA_" plus the text after the first underscore of
                        // FormName, so "frmDM_KHO" gives "MA_KHO". Without an underscore IndexOf
                        // returns -1 and the whole FormName is used. The sort is set before the
                        // switch, even for names whose case below ignores the view.
                        dv.Sort = "MA_" + cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);
                        switch (cbb.Name)
                        {
                            case "cbbDTPhapNhan": cbb.dataTable = getDataIFS.GetDTPhapNhan(); break;
                            case "cbbPTNX": cbb.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX); break;
                            case "cbbGrid_MA_VTU": cbb.dataTable = getDataIFS.GetDM_HHOA(); break;
                            case "cbbGrid_MA_KMCP": cbb.dataTable = getDataIFS.GetDM_KMCP(); break;
                            case "cbbGrid_MA_DTTH": cbb.dataTable = getDataIFS.GetDM_DTTH(); break;
                            case "cbbGrid_MA_DTPN": cbb.dataTable = getDataIFS.GetDTPhapNhan(); break;

                            case "cbbGrid_MA_NVON": cbb.dataTable = getDataIFS.GetDM_NVON(); break;
                            case "cbbGrid_MA_CHUONG": cbb.dataTable = getDataIFS.GetDM_CHUONG(); break;
                            case "cbbGrid_MA_PBAN": cbb.dataTable = getDataIFS.GetDM_PBAN(); break;
                            case "cbbGrid_MA_LOAIKHOAN": cbb.dataTable = getDataIFS.GetDM_LOAIKHOAN(); break;
                            case "cbbGrid_MA_CPXD": cbb.dataTable = getDataIFS.GetDM_CPXD(); break;

                            // ToTable returns the view's rows in sort order as a new table, and
                            // Copy gives the combo a further separate table.
                            default: cbb.dataTable = dv.ToTable().Copy(); break;
                        }
                    }

                    //Kiểm tra xem đối tượng có phải là cbbListview ko
                    if (frm.objOpen.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview))
                    {
                        IFS2008_Controls.IFS2008_cbbListview cbb = (IFS2008_Controls.IFS2008_cbbListview)frm.objOpen;
                        DataView dv = new DataView(dtTable);
                        string tmp = cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);
                        // A FormName ending in HANGHOA sorts on the VTU column, so "frmDM_HANGHOA"
                        // gives the key "MA_VTU".
                        if (tmp == "HANGHOA")
                        {
                            tmp = "VTU";
                        }
                        dv.Sort = "MA_" + tmp;
                        switch (cbb.Name)
                        {
                            case "cbbDTPhapNhan": cbb.dataTable = getDataIFS.GetDTPhapNhan(); break;
                            case "cbbPTNX": cbb.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX); break;
                            case "cbbGrid_MA_VTU": cbb.dataTable = getDataIFS.GetDM_HHOA(); break;
                            case "cbbGrid_MA_THUE": cbb.dataTable = getDataIFS.GetDM_THUE(false); break;
                            case "cbbGrid_MA_KMCP": cbb.dataTable = getDataIFS.GetDM_KMCP(); break;
                            // No table is assigned for this combo. Instead the grid's cell-enter
                            // handler for the MA_DTTH column of the current row is replayed, so
                            // dgrChiTiet.CurrentRow must be set at this point.
                            case "cbbGrid_MA_DTTH": dgrChiTiet_CellEnter_ColumnMA_DTTH(dgrChiTiet, new DataGridViewCellEventArgs(dgrChiTiet.Columns["MA_DTTH"].Index, dgrChiTiet.CurrentRow.Index)); break;
                            case "cbbGrid_MA_DTPN": cbb.dataTable = getDataIFS.GetDTPhapNhan(); break;

                            case "cbbGrid_MA_NVON": cbb.dataTable = getDataIFS.GetDM_NVON(); break;
                            case "cbbGrid_MA_CHUONG": cbb.dataTable = getDataIFS.GetDM_CHUONG();break;
                            case "cbbGrid_MA_PBAN": cbb.dataTable = getDataIFS.GetDM_PBAN(); break;
                            case "cbbGrid_MA_LOAIKHOAN": cbb.dataTable = getDataIFS.GetDM_LOAIKHOAN(); break;
                            case "cbbGrid_MA_CPXD": cbb.dataTable = getDataIFS.GetDM_CPXD(); break;
                            case "cbbGrid_MA_NVU": cbb.dataTable = getDataIFS.GetDM_NVU(); break;

                            default: cbb.dataTable = dv.ToTable().Copy(); break;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Any failure in this method is shown as an error dialog with the full exception
                // text and is not rethrown.
                alert.showDialog(exp.ToString(), alertStyle.Error);
            }
        }
        /// <summary>
        /// Writes a code chosen elsewhere into the sender after the control accepts it. Grid combos
        /// also run row recalculation and then move focus on. The final flag assignment runs for
        /// every sender type, including types that match no branch.
        /// </summary>
        private void setTextForCbb(object sender, string strMa)
        {
            if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview_Label))
            {
                IFS2008_Controls.IFS2008_cbbListview_Label cbb = (IFS2008_Controls.IFS2008_cbbListview_Label)sender;

                bool CallEvent = false;
                // CallEvent marks the case where cbbPTNX already shows strMa. The PTNX change
                // handler is then invoked directly, before the text is assigned.
                if (cbb.Name == "cbbPTNX" && cbb.Text == strMa)
                {
                    CallEvent = true;

                }

                // When checkValue1 rejects the code, the text stays unchanged, a warning is shown
                // and focus returns to the combo.
                if (cbb.checkValue1(strMa))
                {
                    if (CallEvent)
                    {
                        cbbPTNX_selectedIndexChange(null, null);
                    }

                    cbb.Text = strMa; cbb.Focus();
                }
                else
                {
                    alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.Warning); cbb.Focus();
                }
            }
            else if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview))
            {
                IFS2008_Controls.IFS2008_cbbListview cbb = (IFS2008_Controls.IFS2008_cbbListview)sender;
                if (cbb.checkValue(strMa))
                {
                    cbb.Text = strMa;
                    // Only combos whose name contains "cbbGrid" run the grid logic and leave by a
                    // simulated Tab. Other combos just keep focus.
                    if (cbb.Name.Contains("cbbGrid"))
                    {
                        if (cbb.Name == "cbbGrid_MA_VTU")
                        {
                            if (dgrChiTiet.CurrentCell != null)
                            {
                                // A new item code replays the grid's value-changed handler for the
                                // current cell so that columns depending on the item are updated.
                                dgrChiTiet_CellValueChanged(dgrChiTiet, new DataGridViewCellEventArgs(dgrChiTiet.CurrentCell.ColumnIndex, dgrChiTiet.CurrentCell.RowIndex));
                            }
                        }

                        if (cbb.Name == "cbbGrid_MA_THUE")
                        {
                            if (dgrChiTiet.CurrentRow != null)
                            {
                                // Recomputes the current detail row after its tax code changes.
                                // tien_thuenk and tien_ttdb start at 0, so they add nothing to the
                                // final sum unless the import/export box is checked.
                                decimal soluong, dongia, thanhtien, tt_nt, tien_von, tien_ban, tylechietkhau, tien_ck, cphi_khac, thue_ttdb, thuexuatnk, thue_xuat, tien_thuenk = 0, tien_ttdb = 0; object objthue = null; DataRow[] r = null; bool ItemVAT_TTIEP = false;

                                DataGridViewRow viewRow = dgrChiTiet.CurrentRow;

                                objthue = viewRow.Cells["MA_THUE"].Value;

                                soluong = tien_von = tien_ban = dongia = thanhtien = 0;
                                ItemVAT_TTIEP = false;
                                thue_xuat = 0;
                                // The row's tax code is looked up in the tax combo's table. With
                                // no match, VAT_TTIEP stays false and the rate stays 0, so the
                                // full gross amount is used.
                                r = _cboDM_THUE.dataTable.Select("MA_THUE = '" + objthue.ToString() + "'");
                                if (r.Length != 0)
                                {
                                    ItemVAT_TTIEP = ConvertIFS.ToBoolean((r[0])["VAT_TTIEP"].ToString());
                                    thue_xuat = ConvertIFS.ToDecimal(r[0]["THUE_XUAT"].ToString());
                                }

                                // Grid cells hold formatted numbers, so thousand separators are
                                // removed before conversion.
                                soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(viewRow.Cells["SO_LUONG"].Value.ToString()));
                                dongia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(viewRow.Cells["DON_GIA1"].Value.ToString()));
                                thanhtien = soluong * (dongia);
                                // When the tax code has VAT_TTIEP set, the net value is backed out
                                // of the gross. For example, 10 × 110000 = 1100000 at THUE_XUAT 10
                                // gives 1100000 × 100 / 110 = 1000000.
                                if (ItemVAT_TTIEP)
                                {
                                    //Kiểm tra xem có được phép nhập VAT trên tiền hàng hay ko -> Kiểm tra danh mục thuế VAT TTIEP = true
                                    tien_von = thanhtien * 100 / (100 + thue_xuat);
                                    tien_ban = tien_von;
                                }
                                else
                                {
                                    tien_von = thanhtien;
                                    tien_ban = tien_von;
                                }

                                tt_nt = thanhtien;
                                // With foreign currency checked, the amounts are multiplied by the
                                // rate in txtTyGiaTT. An amount of 100 at a rate of 23000 becomes
                                // 2300000.
                                if (chkNgoaiTe.Checked)
                                {
                                    decimal ngoaite = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                                    tt_nt = tt_nt * ngoaite;
                                    tien_von = tien_von * ngoaite;
                                    tien_ban = tien_ban * ngoaite;
                                }
                                // Duty percentages apply to the converted amount tt_nt. For
                                // example, 1000000 at THUEXUATNK 5 gives TIENTHUENK 50000, and
                                // THUETTDB is handled the same way.
                                if (chkXuatNhapKhau.Checked)
                                {
                                    thuexuatnk = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(viewRow.Cells["THUEXUATNK"].Value.ToString()));
                                    thue_ttdb = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(viewRow.Cells["THUETTDB"].Value.ToString()));
                                    tien_thuenk = tt_nt * thuexuatnk / 100;
                                    tien_ttdb = tt_nt * thue_ttdb / 100;
                                    viewRow.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly((tt_nt * thuexuatnk / 100));
                                    viewRow.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly((tt_nt * thue_ttdb / 100));
                                }
                                tylechietkhau = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(viewRow.Cells["TYLE_CK"].Value.ToString()));
                                // The discount is TYLE_CK percent of tt_nt, so a rate of 2 on
                                // 1000000 gives 20000.
                                tien_ck = tt_nt * tylechietkhau / 100;
                                viewRow.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(tt_nt * tylechietkhau / 100);
                                viewRow.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(tt_nt);
                                cphi_khac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(viewRow.Cells["CPHI_KHAC"].Value.ToString()));
                                // TinhThue runs for the row before the cost or sale value is
                                // written, and it uses the current cell's row index.
                                TinhThue(dgrChiTiet, dgrChiTiet.CurrentCell.RowIndex, 0);

                                // For NHAP_XUAT 'N' the result goes to TIEN_VON, otherwise to
                                // TIEN_BAN. The value is base + duty + special tax + other charges
                                // − discount, so 1000000 + 50000 + 0 + 10000 − 20000 = 1040000.
                                if (NHAP_XUAT == 'N')
                                {
                                    tien_von = tien_von + tien_thuenk + tien_ttdb + cphi_khac - tien_ck;
                                    viewRow.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(tien_von);
                                }
                                else
                                {
                                    tien_ban = tien_ban + tien_thuenk + tien_ttdb + cphi_khac - tien_ck;
                                    viewRow.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(tien_ban);
                                }
                                // Form totals are refreshed only after the row values have been
                                // written.
                                TinhTong();
                            }
                        }

                        // Focus first moves to btnDelete. Then a Tab key press (virtual key 9,
                        // flag 0) and release (flag 2) are simulated, so focus leaves the grid
                        // combo to the next control in tab order.
                        btnDelete.Focus();
                        keybd_event(9, 0, 0, (UIntPtr)0);
                        keybd_event(9, 0, 2, (UIntPtr)0);
                    }
                    else
                    {
                        cbb.Focus();
                    }
                }
                else
                {
                    alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.Warning); cbb.Focus();
                }
            }
            else if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_TextBox))
            {
                // For the CTGS catalog the date is filled from the row whose SO_CTGS matches
                // txtSoCTGS.Text. If no row matches, txtNgayCTGS keeps its value.
                IFS2008_Controls.IFS2008_TextBox txt = (IFS2008_Controls.IFS2008_TextBox)sender;

                txt.Text = strMa;
                if (txt.FormName == "frmDM_CTGS")
                {
                    DataRow[] rows = GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text + "'");
                    if (rows.Length != 0)
                    {
                        txtNgayCTGS.Text = rows[0]["NGAY_CTGS"].ToString();
                    }
                }
                txt.Focus();
            }

            IFS2008_Controls.IFS2008_DataGridView.booAlowCloseForm = true;
        }
        /// <summary>
        /// Builds a two-column table and headers for the sender and shows frmSearch2 modally.
        /// objTemp keeps the sender so that frm_SelectedIDs knows where to write. Names come from
        /// FormName: "frmDM_KHO" gives table "DM_KHO" and columns "MA_KHO" and "TEN_KHO".
        /// </summary>
        private void OpenFrmSearch(object sender)
        {
            string tableName = "";
            string colName1 = "";
            string colName2 = "";

            objTemp = sender;

            DataTable dt = new DataTable();
            if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview_Label))
            {
                IFS2008_Controls.IFS2008_cbbListview_Label cbb = (IFS2008_Controls.IFS2008_cbbListview_Label)sender;
                dt = cbb.dataTable.Copy();

                // Only the first two columns are kept. Columns are removed from the last index
                // down to 2, so the remaining indices stay valid during the loop.
                if (dt.Columns.Count > 2)
                {
                    for (int i = dt.Columns.Count - 1; i > 1; i--)
                    {
                        dt.Columns.RemoveAt(i);
                    }
                }
                tableName = cbb.FormName.Substring(3);
                colName1 = "MA" + tableName.Substring(2);
                colName2 = "TEN" + tableName.Substring(2);
            }

            // GetType equality matches a single exact type, so at most one branch that fills dt
            // runs.
            if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview))
            {
                IFS2008_Controls.IFS2008_cbbListview cbb = (IFS2008_Controls.IFS2008_cbbListview)sender;
                dt = cbb.dataTable.Copy();

                if (dt.Columns.Count > 2)
                {
                    for (int i = dt.Columns.Count - 1; i > 1; i--)
                    {
                        dt.Columns.RemoveAt(i);
                    }
                }

                tableName = cbb.FormName.Substring(3);
                colName1 = "MA" + tableName.Substring(2);
                colName2 = "TEN" + tableName.Substring(2);
            }
            else if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_TextBox))
            {
                IFS2008_Controls.IFS2008_TextBox txt = (IFS2008_Controls.IFS2008_TextBox)sender;
                // A read-only text box opens no search, but objTemp has already been set to it.
                if (txt.ReadOnly)
                {
                    return;
                }

                tableName = txt.FormName.Substring(3);
                colName1 = "MA" + tableName.Substring(2);
                colName2 = "TEN" + tableName.Substring(2);
                // The voucher catalog lists SO_CTGS and NGAY_CTGS instead of the MA_ and TEN_
                // pair.
                if (tableName == "DM_CTGS")
                {
                    colName1 = "SO" + tableName.Substring(2);
                    colName2 = "NGAY" + tableName.Substring(2);
                }

                // Text boxes read their list straight from the database, with quoted identifiers
                // and sorted on the first column.
                dt = m_getData.GetDataTableBySql("select \"" + colName1 + "\" ,\"" + colName2 + "\" from \"" + tableName + "\" order by\"" + colName1 + "\"");
            }
            // The HANGHOA and LOAIKHOAN2 names are mapped to the VTU and LOAIKHOAN keys before the
            // header lookup, and these keys are also what frmSearch2 receives.
            if (colName1 == "MA_HANGHOA")
            {
                colName1 = "MA_VTU";
            }
            if (colName1 == "MA_LOAIKHOAN2")
            {
                colName1 = "MA_LOAIKHOAN";
            }
            //Thêm dòng đổi tên header frm Search
            Hashtable h1 = new Hashtable();
            // A header comes from m_htHeaderDgr_vi when it is present and not empty. Otherwise the
            // column name itself is used as the header.
            if (m_htHeaderDgr_vi != null && m_htHeaderDgr_vi.Contains(colName1) && m_htHeaderDgr_vi[colName1].ToString() != "")
            {
                h1.Add(colName1, m_htHeaderDgr_vi[colName1].ToString());
            }
            else { h1.Add(colName1, colName1); }

            if (colName2 == "TEN_HANGHOA")
            {
                colName2 = "TEN_VTU";
            }
            if (colName2 == "TEN_LOAIKHOAN2")
            {
                colName2 = "TEN_LOAIKHOAN";
            }
            if (m_htHeaderDgr_vi[colName2] != null && m_htHeaderDgr_vi[colName2].ToString() != "")
            { h1.Add(colName2, m_htHeaderDgr_vi[colName2].ToString()); }
            else
            {
                h1.Add(colName2, colName2);
            }
            //đổi header end
            Hashtable h2 = new Hashtable();
            // Column widths for the dialog: 100 for the code column and 250 for the name column.
            h2.Add(colName1, 100);
            h2.Add(colName2, 250);

            frmSearch2 frm = new frmSearch2(dt, h1, h2, colName1, colName2);
            try
            {

                // Detaching before attaching keeps frm_SelectedIDs subscribed once, and any error
                // from the removal is ignored.
                frm.SelectChangerEventArgs -= new SelectChangerEventHandler(frm_SelectedIDs);


            }
            catch (Exception)
            {

            }

            frm.SelectChangerEventArgs += new SelectChangerEventHandler(frm_SelectedIDs);
                // ShowDialog returns only after the search dialog is closed.
                frm.ShowDialog();
        }
        /// <summary>
        /// Writes the first selected ID into the control saved in objTemp. An empty selection only
        /// moves focus to txtSoCTGS.
        /// </summary>
        void frm_SelectedIDs(ArrayList SelectedIDs)
        {
            if (SelectedIDs.Count > 0)
            {
                if (objTemp.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview_Label))
                {
                    (objTemp as IFS2008_Controls.IFS2008_cbbListview_Label).Text = SelectedIDs[0].ToString();
                }

                if (objTemp.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview))
                {
                    IFS2008_Controls.IFS2008_cbbListview cbb = (IFS2008_Controls.IFS2008_cbbListview)objTemp;
                    cbb.Text = SelectedIDs[0].ToString();
                    // A grid combo that is hidden is made visible again after a selection.
                    if (!cbb.Visible)
                    {
                        cbb.Visible = true;
                    }
                }
                else if (objTemp.GetType() == typeof(IFS2008_Controls.IFS2008_TextBox))
                {
                    Control control = (IFS2008_Controls.IFS2008_TextBox)objTemp;
                    control.Text = SelectedIDs[0].ToString();

                    // The filter column comes from the control name without "txt". "txtSoCTGS"
                    // becomes "SO_CTGS" and reloads the voucher table, and names containing
                    // MA_MAUHDON reload the invoice template table into dtTableCTGS. Other names
                    // filter whatever dtTableCTGS already holds.
                    string tableName = control.Name.Replace("txt", "");

                    if (tableName == "SoCTGS")
                    {
                        tableName = "SO_CTGS";
                        this.dtTableCTGS = GetDM_CTGS();
                    }
                    else if (tableName.Contains("MA_MAUHDON"))
                    {
                   
                        this.dtTableCTGS = GetDM_MAUHDON();
                    }

                    DataRow[] rows = this.dtTableCTGS.Select(tableName + " = '" + SelectedIDs[0].ToString() + "'");
                    // With no matching row txtSoCTGS is cleared. With a match the date is filled
                    // only when the table has an NGAY_CTGS column.
                    if (rows.Length == 0)
                    {
                        txtSoCTGS.Text = "";
                    }
                    else
                    {
                        if (rows[0].Table.Columns.Contains("NGAY_CTGS"))
                        {
                            txtNgayCTGS.Text = rows[0]["NGAY_CTGS"].ToString();
                        }
                    }
                }
            }
            else
            {
                txtSoCTGS.Focus();
            }
        }
        /// <summary>
        /// The checkbox switches the DGIA_VON and GIA_VON grid columns between editable and
        /// read-only.
        /// </summary>
        private void chkSUAGIAVON_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSUAGIAVON.Checked)
            {
                //Cho phép sửa GIA_VON
                dgrChiTiet.Columns["DGIA_VON"].ReadOnly = false;
                dgrChiTiet.Columns["GIA_VON"].ReadOnly = false;
            }
            else
            {
                //Không cho phép sửa GIA_VON
                dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                dgrChiTiet.Columns["GIA_VON"].ReadOnly = true;
            }
        }

        
        /// <summary>
        /// Each true flag attaches one handler. The four event flags add to existing subscriptions,
        /// so calling this twice subscribes twice, while kpFunc and openForm are plain assignments
        /// that replace any earlier delegate.
        /// </summary>
        private void SetEventForTextBoxMa(IFS2008_TextBox txt, bool CheckOnkeyTabSender, bool MouseDoubleClick, bool GotFocus, bool LostFocus, bool kpFunc, bool openForm)
        {
            if (CheckOnkeyTabSender) { txt.CheckOnkeyTabSender += new CheckOnkeyTabSender(txtMA_CheckOnkeyTabSender); }
            if (MouseDoubleClick) { txt.MouseDoubleClick += new MouseEventHandler(txtMA_DTPN_MouseDoubleClick); }
            if (GotFocus) { txt.GotFocus += new EventHandler(txtMA_DTPN_GotFocus); }
            if (LostFocus) { txt.LostFocus += new EventHandler(txtMA_DTPN_LostFocus); }
            if (kpFunc) { txt.kpFunc = new IFS2008_Controls.IFS2008_TextBox.keyPressFunc(OpenFrmSearchForTextOpent); }
            if (openForm) { txt.openForm = new IFS2008_Controls.IFS2008_TextBox.openFormHandle(OpenFrmDMByTextOpent); }
        }

        /// <summary>
        /// Receives the selection from the search opened by OpenFormSearchDM. An empty selection
        /// clears m_txtMAcurrent. Otherwise the first ID is written, key handling is turned back
        /// on, and names containing MaDTPN go on to FillDTPN.
        /// </summary>
        private void frm_SelectChangerEventArgs(ArrayList SelectedIDs)
        {
            if (SelectedIDs.Count == 0)
            {
                if (m_txtMAcurrent != null)
                {
                    m_txtMAcurrent.Text = "";
                }
                return;
            }
            if (m_txtMAcurrent != null)
            {
                m_txtMAcurrent.Text = SelectedIDs[0].ToString();
                m_txtMAcurrent.keyPressActive = true;
            }
            if (m_txtMAcurrent.Name.Contains("MaDTPN") && SelectedIDs != null && SelectedIDs.Count > 0)
            {
                FillDTPN(SelectedIDs[0].ToString());
            }
        }
        /// <summary>
        /// Returns true only when the user answers Yes.
        /// </summary>
        private bool ShowMessageOpenDM()
        {
            if (alert.showDialog("Chưa có dữ liệu bạn có muốn mở danh mục không ?", alertStyle.YesNo) == DialogResult.Yes)
                return true;
            return false;
        }

        /// <summary>
        /// A double-click records the box as current and opens a catalog only when its FormName
        /// contains "frm". The catalog name passed is txtMA_MAUHDON's FormName, whichever box was
        /// clicked.
        /// </summary>
        private void txtMA_DTPN_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            m_txtMAcurrent = (IFS2008_TextBox)sender;
            if (m_txtMAcurrent.FormName.Contains("frm"))
            {
                OpenFrmDM(sender,txtMA_MAUHDON.FormName);
            }
        }

        private void txtMA_DTPN_GotFocus(object sender, EventArgs e)
        {
            string tmp = ((IFS2008_TextBox)sender).Name;
            // The F9 and double-click hint is shown only for names containing one of these
            // fragments.
            if (tmp.Contains("DTPN") || tmp.Contains("MAKHOBAC") || tmp.Contains("MA_DAN") || tmp.Contains("MA_KHOBAC") || tmp.Contains("CTMT") || tmp.Contains("txtMANVON_BK"))
            {
                lblHelp.Text = "F3 để mở tìm kiếm , F9 hoặc click đúp mở danh mục ";
            }
            else
            {
                lblHelp.Text = "F3 để mở tìm kiếm ";
            }
        }
        private void txtMA_DTPN_LostFocus(object sender, EventArgs e)
        {
            lblHelp.Text = "";
        }
        /// <summary>
        /// Adapts the text box's keyPressFunc delegate to the search opener.
        /// </summary>
        private void OpenFrmSearchForTextOpent(object sender)
        {
            OpenFormSearchDM(sender);
        }

        /// <summary>
        /// Reloads the invoice template table into m_tbDTPN on every call, but shows a search only
        /// for names containing MA_MAUHDON. An empty table offers to open the catalog instead. Key
        /// handling stays off while the catalog is open, and setTextForTextOpent turns it back on.
        /// </summary>
        private void OpenFormSearchDM(object sender)
        {
            if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_TextBox))
            {
                IFS2008_Controls.IFS2008_TextBox txt = (IFS2008_Controls.IFS2008_TextBox)sender;
                m_txtMAcurrent = txt;
                string tableName = txt.Name;

                Hashtable h1 = new Hashtable();
                Hashtable h2 = new Hashtable();

                m_tbDTPN = GetDM_MAUHDON();


                if (tableName.Contains("MA_MAUHDON"))
                {
                    if (m_tbDTPN.Rows.Count == 0)
                    {
                        if (ShowMessageOpenDM())
                        {
                            txt.keyPressActive = false;
                            OpenFrmDMByTextOpent(sender, txt.FormName);
                        }
                        return;
                    }
                    h1.Add("MA_MAUHDON", "Ký hiệu mẫu hóa đơn");
                    h1.Add("TEN_MAUHDON", "Mẫu hóa đơn");

                    h2.Add("MA_MAUHDON", 50);
                    h2.Add("TEN_MAUHDON", 50);

                    DataTable dt = m_tbDTPN.Copy();
                    if (dt.Columns.Count > 2)
                    {
                        for (int i = 2; i < dt.Columns.Count; i--, i++)
                        {
                            dt.Columns.RemoveAt(i);
                        }
                    }

                    // Listing items opens the template catalog through frm_ListItemEventArgs, and
                    // a selection goes to frm_SelectChangerEventArgs.
                    frmSearch2 f = new frmSearch2(dt, h1, h2, "MA_MAUHDON", "TEN_MAUHDON");
                    f.ListItemEventArgs += new ListItemEventHandler(frm_ListItemEventArgs);
                    f.SelectChangerEventArgs += new SelectChangerEventHandler(frm_SelectChangerEventArgs);

                    f.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Opens the catalog form named by the text box's FormName, with "frmDM_NTE" redirected to
        /// "frmDM_TTE". DM_DelegateJump, when set, receives the box's trimmed text.
        /// setTextForTextOpent is then registered as the grid's Setvalue delegate so that a later
        /// pick in the catalog is written back to the box.
        /// </summary>
        private void OpenFrmDMByTextOpent(object sender, string strFormName)
        {
            try
            {
                string strTextName = "";
                string strValue = "";

                if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_TextBox))
                {
                    IFS2008_Controls.IFS2008_TextBox txt = (IFS2008_Controls.IFS2008_TextBox)sender;
                    strTextName = txt.FormName;
                    strValue = txt.Text.Trim();
                }

                if (strTextName == "frmDM_NTE") 
                {
                    strTextName = "frmDM_TTE";
                }
         
                // If the sender is not an IFS2008_TextBox, the name passed here stays empty.
                frmDANHMUC_Parent.OpenFormByName(strTextName, frmParentDM, sender);

                if (frmDANHMUC_Parent.DM_DelegateJump != null)
                {
                    frmDANHMUC_Parent.DM_DelegateJump(sender, strValue);
                }

                IFS2008_DataGridView.Setvalue = new IFS2008_DataGridView.DlgSetValue(setTextForTextOpent);

            }
            catch (Exception exp)
            {
                // Errors are passed to ExceptionHandler.Process and are not rethrown.
                ExceptionHandler.Process(exp);
            }
        }
        /// <summary>
        /// Writes a code picked in a catalog back into the text box and turns its key handling back
        /// on.
        /// </summary>
        private void setTextForTextOpent(object sender, string strMa)
        {

            // Bitmap.ToString returns its type name, so this check keeps an image value from being
            // written as a code.
            if (strMa.Equals("System.Drawing.Bitmap"))
            {
                return;
            }
            if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_TextBox))
            {
                IFS2008_Controls.IFS2008_TextBox txt = (IFS2008_Controls.IFS2008_TextBox)sender;
                txt.keyPressActive = true;
                string name = ((Control)txt).Name;
                ((Control)txt).Text = strMa;
                // Names containing DTPN reload the DTPN list, record this box as current and look
                // up the code.
                if (name.Contains("DTPN"))
                {
                    GetDTPN();
                    m_txtMAcurrent = txt;
                    FillDTPN(((Control)txt).Text);
                }

                txt.Focus();

            }
        }

        /// <summary>
        /// Scans m_tbDTPN for the first row whose trimmed MA_DTPN equals the trimmed code and stops
        /// at that row, keeping it in row.
        /// </summary>
        private void FillDTPN(string strmaDTPN)
        {
            DataRow row = null;
            foreach (DataRow item in m_tbDTPN.Rows)
            {
                if (item["MA_DTPN"].ToString().Trim() == strmaDTPN.Trim())
                {
                    row = item;
                    break;
                }
            }

        }

        /// <summary>
        /// Opens the invoice template catalog only when frmParentDM is set, then reloads the
        /// template table. Errors go to ExceptionHandler.Process.
        /// </summary>
        private void frm_ListItemEventArgs()
        {
            if (frmParentDM != null)
            {
                try
                {

                    frmDANHMUC_Parent.OpenFormByName("frmDM_MAUHDON", frmParentDM);
                    GetDM_MAUHDON();
                }
                catch (Exception exp)
                {
                    ExceptionHandler.Process(exp);
                }
            }
        }

        /// <summary>
        /// Reloads the DTPN rows into dtDM_DTPN and m_tbDTPN, then rebuilds m_stListDTPN keyed by
        /// the trimmed upper-case code with the trimmed code as value. For codes equal except for
        /// case or spaces, such as " ab1 " and "AB1", only the first is kept, under key "AB1".
        /// </summary>
        private void GetDTPN()
        {
            GetDM_DTPN();
            try
            {
                m_tbDTPN = dtDM_DTPN;
                m_stListDTPN.Clear();
                foreach (DataRow row in m_tbDTPN.Rows)
                {
                    if (!m_stListDTPN.Contains(row["MA_DTPN"].ToString().Trim().ToUpper()))
                    {
                        m_stListDTPN.Add((row["MA_DTPN"].ToString().Trim().ToUpper()), row["MA_DTPN"].ToString().Trim());
                    }
                }
            }
            catch (Exception exp)
            {
                ExceptionHandler.Process(exp);
            }
        }
        private DataTable GetDM_DTPN()
        {
            // Only rows with a PARENT that is not null and not empty are loaded.
            string query = "SELECT * FROM \"DM_DTPN\" WHERE \"PARENT\" <> '' AND \"PARENT\" notnull " + ";";
            dtDM_DTPN = m_getData.GetDataTableBySql(query);
            return dtDM_DTPN;
        }



        /// <summary>
        /// Disposes the designer components container when disposing, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
