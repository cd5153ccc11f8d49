/*
 * Handles the code lookups on this form: it fills picker combos with catalog rows, opens a
 * two-column search dialog, and writes a chosen code back into a combo or text box. OpenFrmSearch
 * stores the calling control in objTemp and shows a modal frmSearch2; when that dialog reports a
 * selection, frm_SelectedIDs writes the first chosen ID back into objTemp. setDataForCbb uses
 * frmParent.objOpen to find the combo to fill, while setTextForCbb checks a picked code and, for
 * grid combos, refreshes the current detail row. Setting the tax code of a grid row also
 * recalculates that row's amounts and the form totals.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using IFS;
using IFS.Data;
using IFS2008_Controls;
using IFS2008_DataAccess;
using System.Runtime.InteropServices;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;

namespace VTHH
{
    public partial class frmGhiTangCCDC : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Fills the data table of the combo that opened the frmParent in sender. Controls are
        /// matched by exact type, so subclasses of the two combo types are skipped. Any exception,
        /// including a failed cast of sender, is shown as an error dialog and not rethrown.
        /// </summary>
        private void setDataForCbb(object sender, DataTable dtTable)
        {
            try
            {
                frmParent frm = (frmParent)sender;

                if (frm.objOpen != null)
                {
                    if (frm.objOpen.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview_Label))
                    {
                        IFS2008_Controls.IFS2008_cbbListview_Label cbb = (IFS2008_Controls.IFS2008_cbbListview_Label)frm.objOpen;
                        DataView dv = new DataView(dtTable);
                        // The sort column comes from the text after the first underscore in
                        // FormName; for example "frmDM_KHO" gives "MA_KHO". Unlike the branch
                        // below, "HANGHOA" is not remapped here.
                        dv.Sort = "MA_" + cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);
                        // Combos named here reload their rows from the matching catalog and ignore
                        // dtTable. Only the default case uses the sorted copy of dtTable.
                        switch (cbb.Name)
                        {
                            //grid
                            case "cbbDTPhapNhan":
                                cbb.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case "cbbPTNX":
                                // The PTNX list is narrowed to the group held in MA_NPTNX.
                                cbb.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
                                break;
                            case "cbbGrid_MA_VTU":
                                cbb.dataTable = getDataIFS.GetDM_HHOA();
                                break;
                            case "cbbGrid_MA_KMCP":
                                cbb.dataTable = getDataIFS.GetDM_KMCP();
                                break;
                            case "cbbGrid_MA_DTTH":
                                cbb.dataTable = getDataIFS.GetDM_DTTH();
                                break;
                            case "cbbGrid_MA_DTPN":
                                cbb.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case "cbbGrid_MA_NVON":
                                cbb.dataTable = getDataIFS.GetDM_NVON();
                                break;
                            case "cbbGrid_MA_CHUONG":
                                cbb.dataTable = getDataIFS.GetDM_CHUONG();
                                break;
                            case "cbbGrid_MA_LOAIKHOAN":
                                cbb.dataTable = getDataIFS.GetDM_LOAIKHOAN();
                                break;
                            case "cbbGrid_MA_CPXD":
                                cbb.dataTable = getDataIFS.GetDM_CPXD();
                                break;
                            // Copying dv.ToTable() gives the combo a new table in the sorted order
                            // instead of a live view on dtTable.
                            default:
                                // tat ca vien lai
                                cbb.dataTable = dv.ToTable().Copy();
                                break;
                        }
                    }

                    // This is a second plain if rather than else-if. Because the checks compare
                    // exact types, at most one of the two branches runs.
                    if (frm.objOpen.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview))
                    {
                        IFS2008_Controls.IFS2008_cbbListview cbb = (IFS2008_Controls.IFS2008_cbbListview)frm.objOpen;
                        DataView dv = new DataView(dtTable);
                        string col = cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);
                        // The goods catalog form is keyed by MA_VTU, so "frmDM_HANGHOA" is sorted
                        // by "MA_VTU" rather than "MA_HANGHOA".
                        if (col == "HANGHOA")
                        {
                            col = "VTU";
                        }
                        dv.Sort = "MA_" + col;
                        switch (cbb.Name)
                        {
                            //grid
                            case "cbbDTPhapNhan":
                                cbb.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case "cbbPTNX":
                                cbb.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
                                break;
                            case "cbbGrid_MA_VTU":
                                cbb.dataTable = getDataIFS.GetDM_HHOA();
                                break;
                            case "cbbGrid_MA_THUE":
                                // The MA_THUE case is present only for this combo type and calls
                                // GetDM_THUE with false.
                                cbb.dataTable = getDataIFS.GetDM_THUE(false);
                                break;
                            case "cbbGrid_MA_KMCP":
                                cbb.dataTable = getDataIFS.GetDM_KMCP();
                                break;
                            case "cbbGrid_MA_DTTH":
                                {
                                    // The DTTH list is not loaded here. Instead, the grid's own
                                    // cell-enter handler runs for the MA_DTTH column of the
                                    // current row, which must exist.
                                    dgrChiTiet_CellEnter_ColumnMA_DTTH(dgrChiTiet, new DataGridViewCellEventArgs(dgrChiTiet.Columns["MA_DTTH"].Index, dgrChiTiet.CurrentRow.Index));
                                }
                                break;
                            case "cbbGrid_MA_DTPN":
                                cbb.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case "cbbGrid_MA_NVON":
                                cbb.dataTable = getDataIFS.GetDM_NVON();
                                break;
                            case "cbbGrid_MA_CHUONG":
                                cbb.dataTable = getDataIFS.GetDM_CHUONG();
                                break;
                            case "cbbGrid_MA_LOAIKHOAN":
                                cbb.dataTable = getDataIFS.GetDM_LOAIKHOAN();
                                break;
                            case "cbbGrid_MA_CPXD":
                                cbb.dataTable = getDataIFS.GetDM_CPXD();
                                break;
                            case "cbbGrid_MA_NVU":
                                cbb.dataTable = getDataIFS.GetDM_NVU();
                                break;
                            default:
                                // tat ca vien lai
                                cbb.dataTable = dv.ToTable().Copy();
                                break;
                        }
                    }
                }
            }
            catch (Exception ex) { alert.showDialog(ex.ToString(), alertStyle.error); }
        }

        /// <summary>
        /// Writes a code chosen from a lookup into the control in sender, after the control's own
        /// check. Rejected codes raise a warning, and focus goes back to the control. The static
        /// close flag at the end is set on every path.
        /// </summary>
        private void setTextForCbb(object sender, string strMa)
        {
            if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview_Label))
            {
                IFS2008_Controls.IFS2008_cbbListview_Label _cbb = (IFS2008_Controls.IFS2008_cbbListview_Label)sender;
                bool isCallEvent = false;
                // This must be captured before Text is assigned, because the check is whether PTNX
                // is being chosen again with the value it already shows.
                if (_cbb.Name == "cbbPTNX" && _cbb.Text == strMa)
                {
                    isCallEvent = true;
                }

                if (_cbb.checkValue1(strMa))
                {
                    // On a re-selection of the same PTNX value, the selection handler is called
                    // directly, with null arguments, before Text is set.
                    if (isCallEvent)
                        cbbPTNX_selectedIndexChange(null, null);

                    _cbb.Text = strMa;
                    _cbb.Focus();
                }
                else
                {
                    alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.warring);
                    _cbb.Focus();
                }
            }
            else if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview))
            {
                IFS2008_Controls.IFS2008_cbbListview _cbb = (IFS2008_Controls.IFS2008_cbbListview)sender;
                // The plain list combo uses checkValue, while the label combo above uses
                // checkValue1.
                if (_cbb.checkValue(strMa))
                {
                    _cbb.Text = strMa;
                    // Grid-hosted combos have names containing "cbbGrid". After a valid pick, they
                    // trigger row refreshes and then send focus away from the combo.
                    if (_cbb.Name.Contains("cbbGrid"))
                    {
                        if (_cbb.Name == "cbbGrid_MA_VTU" && dgrChiTiet.CurrentCell != null)
                        {
                            // Raising the cell-changed handler for the current cell makes the grid
                            // process the new goods code as if it had been typed.
                            dgrChiTiet_CellValueChanged(dgrChiTiet, new DataGridViewCellEventArgs(dgrChiTiet.CurrentCell.ColumnIndex, dgrChiTiet.CurrentCell.RowIndex));
                        }
                        // A new tax code means the row amounts must be recalculated, using the
                        // row's quantity, price, rates and the header check boxes.
                        if (_cbb.Name == "cbbGrid_MA_THUE" && dgrChiTiet.CurrentRow != null)
                        {
                            decimal ThanhTien = 0, SoLuong, DonGia, TienXuatNKQD = 0, TienTTDB = 0, TienHangQD, TienVon, TienBan, TyGia, Thuexuatnk, ThueTTDB, TienChietKhau = 0, TienCPKhac;
                            object objMA_THUE = null;
                            decimal THUE_XUAT = 0;
                            bool VAT_TTIEP = false;
                            DataRow[] dr = null;

                            DataGridViewRow row = dgrChiTiet.CurrentRow;

                            objMA_THUE = row.Cells["MA_THUE"].Value;
                            THUE_XUAT = 0; VAT_TTIEP = false;
                            // Quotes in the code are doubled so that the DataTable.Select filter
                            // stays a valid string literal.
                            dr = _cboDM_THUE.dataTable.Select("MA_THUE = '" + objMA_THUE.ToString().Replace("'", "''") + "'");
                            if (dr.Length > 0)
                            {
                                VAT_TTIEP = ConvertIFS.ToBoolean(dr[0]["VAT_TTIEP"].ToString());
                                // The rate is read from the first matching tax row; a MA_THUE
                                // code not in the tax catalog leaves it at 0.
                                THUE_XUAT = ConvertIFS.ToDecimal(dr[0]["THUE_XUAT"].ToString());
                            }

                            // Cell values are parsed after CUtil.removeSepaNumber, so SO_LUONG,
                            // DON_GIA1 and the other numeric cells read below must all be
                            // non-null.
                            SoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                            DonGia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                            ThanhTien = SoLuong * DonGia;
                            TienVon = ThanhTien;
                            TienBan = ThanhTien;
                            TienHangQD = ThanhTien;
                            // When VAT_TTIEP is set, the tax is taken out of the line amount. For
                            // example, 2 × 550,000 = 1,100,000 at a rate of 10 gives 1,100,000 ×
                            // 100 / 110 = 1,000,000. TienHangQD keeps the full 1,100,000.
                            if (VAT_TTIEP)
                            {
                                TienVon = ThanhTien * 100 / (100 + THUE_XUAT);
                                TienBan = TienVon;
                            }//end if
                            else
                            {
                                TienVon = ThanhTien;
                                TienBan = TienVon;
                            }//end else
                            // In foreign-currency mode, all three bases are multiplied by the rate
                            // in txtTyGiaTT. With a rate of 1 they stay the same.
                            if (chkNgoaiTe.Checked)
                            {
                                TyGia = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                                TienHangQD = TienHangQD * TyGia;
                                TienVon = TienVon * TyGia;
                                TienBan = TienBan * TyGia;
                            }//end if

                            #region tinh xuat nhap khau
                            // The import and excise amounts are percentages of TienHangQD. If the
                            // box is unchecked, both stay 0 and their cells are left as they are.
                            if (chkXuatNhapKhau.Checked)
                            {
                                Thuexuatnk = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                                ThueTTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["THUETTDB"].Value.ToString()));

                                // For example, a TienHangQD of 1,000,000 with a THUEXUATNK of 5
                                // gives 50,000.
                                TienXuatNKQD = TienHangQD * Thuexuatnk / 100;
                                TienTTDB = TienHangQD * ThueTTDB / 100;

                                row.Cells["TIENTHUENK"].Value = this.tinhtongCellReadOnly(TienHangQD * Thuexuatnk / 100);
                                row.Cells["TIEN_TTTDB"].Value = this.tinhtongCellReadOnly(TienHangQD * ThueTTDB / 100);
                            }
                            #endregion
                            #region tinh tien chiet khay
                            // The discount is TYLE_CK percent of TienHangQD; for example, 2% of
                            // 1,000,000 is 20,000. TIEN_HANG is rewritten with the converted goods
                            // amount.
                            decimal TY_LE_CK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["TYLE_CK"].Value.ToString()));
                            TienChietKhau = TienHangQD * TY_LE_CK / 100;
                            row.Cells["TIEN_CK"].Value = this.tinhtongCellReadOnly(TienHangQD * TY_LE_CK / 100);
                            row.Cells["TIEN_HANG"].Value = this.tinhtongCellReadOnly(TienHangQD);
                            #endregion
                            TienCPKhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["CPHI_KHAC"].Value.ToString()));

                            // The row's tax amounts are recalculated before the cost or sale total
                            // is written, using the current cell's row index and 0 as the last
                            // argument.
                            TinhThue(dgrChiTiet, dgrChiTiet.CurrentCell.RowIndex, 0);//tinh cac loai thue                            

                            // Only one total is written per row: for 'N', TIEN_VON; otherwise,
                            // TIEN_BAN. For example, 1,000,000 + 50,000 + 0 + 10,000 other costs −
                            // 20,000 discount = 1,040,000.
                            if (NHAP_XUAT == 'N')
                            {
                                TienVon = TienVon + TienXuatNKQD + TienTTDB + TienCPKhac - TienChietKhau;
                                row.Cells["TIEN_VON"].Value = this.tinhtongCellReadOnly(TienVon);
                            }
                            else
                            {
                                TienBan = TienBan + TienXuatNKQD + TienTTDB + TienCPKhac - TienChietKhau;
                                row.Cells["TIEN_BAN"].Value = this.tinhtongCellReadOnly(TienBan);
                            }

                            // The form totals are recomputed after the row cells are updated, so
                            // they include the new amounts.
                            TinhTong();
                        }
                        // Focus moves to btnDelete first. Then virtual key 9 is sent as a key-down
                        // followed by a key-up (flag 0x0002), so the synthetic keystroke starts
                        // from that button and not from the combo.
                        btnDelete.Focus();
                        keybd_event(9, 0, 0, UIntPtr.Zero);
                        keybd_event(9, 0, 0x0002, UIntPtr.Zero);
                    }
                    else { _cbb.Focus(); }

                }
                else
                {
                    alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.warring);
                    _cbb.Focus();
                }
            }
            else if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_TextBox))
            {
                IFS2008_Controls.IFS2008_TextBox _txt = (IFS2008_Controls.IFS2008_TextBox)sender;
              
                // The text box takes any code without a check. Only "frmDM_CTGS" lookups fill a
                // second field.
                _txt.Text = strMa;

                if (_txt.FormName == "frmDM_CTGS")
                {
                    // The date is looked up by the text of txtSoCTGS, not by _txt. If no row
                    // matches, txtNgayCTGS keeps its old value.
                    DataRow[] dr = this.GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text.Replace("'", "''") + "'");
                    if (dr.Length != 0)
                    {
                        txtNgayCTGS.Text = dr[0]["NGAY_CTGS"].ToString();
                    }
                }

                _txt.Focus();
            }
            // This static flag on IFS2008_DataGridView is set for every sender, including rejected
            // values and unmatched types.
            IFS2008_Controls.IFS2008_DataGridView.booAlowCloseForm = true;
        }

        /// <summary>
        /// Builds and shows a modal search dialog for the control in sender. The result comes back
        /// through frm_SelectedIDs, which reads objTemp, so objTemp must be set before the dialog
        /// opens.
        /// </summary>
        private void OpenFrmSearch(object sender)
        {          
            string formName = "";
            string MA = "";
            string TEN = "";
            objTemp = sender;

            DataTable dt = new DataTable();
            #region truong hop ham cha la IFS2008_cbbLisview_label
            if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview_Label))
            {
                IFS2008_Controls.IFS2008_cbbListview_Label _cbb = (IFS2008_Controls.IFS2008_cbbListview_Label)sender;
                // The search works on a copy of the combo's table, trimmed to its first two
                // columns by removing columns from the last one down. The combo's own table is
                // left unchanged.
                dt = _cbb.dataTable.Copy();
                if (dt.Columns.Count > 2)
                {
                    for (int i = (dt.Columns.Count - 1); i > 1; i--)
                    {
                        dt.Columns.RemoveAt(i);
                    }
                }

                // The column names come from FormName. For example, "frmDM_KHO" becomes "DM_KHO",
                // then "_KHO", which gives "MA_KHO" and "TEN_KHO".
                formName = _cbb.FormName.Substring(3);
                MA = "MA" + formName.Substring(2);
                TEN = "TEN" + formName.Substring(2);
            }
            #endregion
            #region truong hop ham cha la IFS2008_cbbLisview
            if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview))
            {
                IFS2008_Controls.IFS2008_cbbListview _cbb = (IFS2008_Controls.IFS2008_cbbListview)sender;
                dt = _cbb.dataTable.Copy();
                if (dt.Columns.Count > 2)
                {
                    for (int i = (dt.Columns.Count - 1); i > 1; i--)
                    {
                        dt.Columns.RemoveAt(i);
                    }
                }

                formName = _cbb.FormName.Substring(3);
                MA = "MA" + formName.Substring(2);
                TEN = "TEN" + formName.Substring(2);
            }
            #endregion
            else if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_TextBox))
            {
                // A read-only text box returns without opening a dialog. objTemp has already been
                // changed at this point.
                if (((IFS2008_Controls.IFS2008_TextBox)sender).ReadOnly == true)
                {
                    return;
                }
                dt = this.GetDM_CTGS();

                formName = "DM_CTGS";
                // "DM_CTGS".Substring(2) is "_CTGS", which gives the key column "SO_CTGS" and the
                // display column "NGAY_CTGS".
                MA = "SO" + formName.Substring(2);
                TEN = "NGAY" + formName.Substring(2);
            }

            // Derived names are mapped to the real column names: HANGHOA to VTU, and LOAIKHOAN2 to
            // LOAIKHOAN.
            if (MA == "MA_HANGHOA") { MA = "MA_VTU"; }

            if (MA == "MA_LOAIKHOAN2") { MA = "MA_LOAIKHOAN"; }

            Hashtable ht = new Hashtable();
            // The caption is the entry in frmParent.m_htHeaderDgr_vi when one exists and is not
            // empty. Otherwise, the raw column name is used.
            if (frmParent.m_htHeaderDgr_vi != null && frmParent.m_htHeaderDgr_vi.Contains(MA) && frmParent.m_htHeaderDgr_vi[MA].ToString() != "")
            {
                ht.Add(MA, frmParent.m_htHeaderDgr_vi[MA].ToString());
            }
            else
            {
                ht.Add(MA, MA);
            }

            if (TEN == "TEN_HANGHOA") { TEN = "TEN_VTU"; }

            if (TEN == "TEN_LOAIKHOAN2") { TEN = "TEN_LOAIKHOAN"; }

            if (frmParent.m_htHeaderDgr_vi != null && frmParent.m_htHeaderDgr_vi.Contains(TEN) && frmParent.m_htHeaderDgr_vi[TEN].ToString() != "")
            {
                ht.Add(TEN, frmParent.m_htHeaderDgr_vi[TEN].ToString());
            }
            else
            {
                ht.Add(TEN, TEN);
            }

            // The code column is 100 wide and the name column 250. Both tables are keyed by the
            // same names used for the columns and captions.
            Hashtable htWidths = new Hashtable();
            htWidths.Add(MA, 100);
            htWidths.Add(TEN, 250);

            IFS2008_Controls.frmSearch2 _frmSearch = new IFS2008_Controls.frmSearch2(
                dt
                , ht
                , htWidths
                , MA
                , TEN
            );

            // xoa
            try
            {
                // Detaching before attaching means frm_SelectedIDs is subscribed once. Any
                // exception from the removal is ignored.
                _frmSearch.SelectChangerEventArgs -= new IFS2008_Controls.SelectChangerEventHandler(frm_SelectedIDs);
            }
            catch (Exception)
            {
            }

            _frmSearch.SelectChangerEventArgs += new IFS2008_Controls.SelectChangerEventHandler(frm_SelectedIDs);

            // ShowDialog blocks until the dialog closes. Any selection is handled by
            // frm_SelectedIDs while the dialog is still running.
            _frmSearch.ShowDialog();
        }

        /// <summary>
        /// Receives the search dialog's result and writes it into the control saved in objTemp.
        /// Only the first selected ID is used.
        /// </summary>
        private void frm_SelectedIDs(ArrayList SelectedIDs)
        {
            if (SelectedIDs.Count > 0)
            {
                if (objTemp.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview_Label))
                {
                    ((IFS2008_Controls.IFS2008_cbbListview_Label)objTemp).Text = SelectedIDs[0].ToString();
                }
                // A grid-hosted list combo can be hidden when its search returns, so it is made
                // visible again after its text is set.
                if (objTemp.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview))
                {
                    IFS2008_Controls.IFS2008_cbbListview _cbb = (IFS2008_Controls.IFS2008_cbbListview)objTemp;
                    _cbb.Text = SelectedIDs[0].ToString();                

                    if (_cbb.Visible != true)
                    {
                        _cbb.Visible = true;                    
                    }
                  
                }
                else if (objTemp.GetType() == typeof(IFS2008_Controls.IFS2008_TextBox))
                {
                    ((IFS2008_Controls.IFS2008_TextBox)objTemp).Text = SelectedIDs[0].ToString();
                    // The match is checked against dtTableCTGS, not a fresh GetDM_CTGS() call. An
                    // unknown number clears txtSoCTGS and leaves the date as it was.
                    DataRow[] dr = dtTableCTGS.Select("SO_CTGS = '" + SelectedIDs[0].ToString().Replace("'", "''") + "'");
                    if (dr.Length == 0)
                    {
                        txtSoCTGS.Text = "";
                        return;
                    }
                    txtNgayCTGS.Text = dr[0]["NGAY_CTGS"].ToString();
                }
            }
            else
            {
                // An empty selection moves focus to txtSoCTGS, whichever control opened the
                // search.
                txtSoCTGS.Focus();
            }
        }

        #region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit dispose. When called from the
            // finalizer, only the base class cleanup runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
