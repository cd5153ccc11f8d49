/*
 * Connects the purchase-entry form's lookup controls (list combos and code text boxes) to two ways
 * of choosing a code: a full catalog form and a two-column search dialog. Opening a catalog
 * registers static callbacks on the catalog parent and grid classes, which later hand back either
 * a refreshed data table (setDataForCbb) or a chosen code (setTextForCbb, setTextForTextOpent).
 * The search dialog path stores the calling control in objTemp or m_txtMAcurrent, so the selection
 * handler knows which control to fill. Picking a tax code in the detail grid also recomputes that
 * row's amounts and the document totals. The SO_CTGS lookups fill the matching NGAY_CTGS date box.
 */
namespace VTHH
{
    #region Using

    using System;
    using System.Collections;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using IFS;
    using IFS2008_Controls;
    using IFS2008_Controls.Delegates;

    #endregion

    public partial class frmNhapMua : frmCNCT_VTHH_Parent
    {
        #region Method

         /// <summary>
         /// Wires each header lookup control to the shared handlers: openForm goes to OpenFrmDM
         /// (catalog form) and kpFunc goes to OpenFrmSearch (search dialog); both handlers read the
         /// control's FormName to decide which catalog to use.
         /// </summary>
         private void SetEventForCbb()
        {
            // txtSoCTGS needs this FormName before either handler runs, because OpenFrmDM and
            // OpenFrmSearch both derive the table and column names from it.
            this.txtSoCTGS.FormName = "frmDM_CTGS";

            this.cbbDTPhapNhan.openForm = new openFormHandle(OpenFrmDM);
            this.cbbPTNX.openForm = new openFormHandle(OpenFrmDM);
            this.cbbMaNTE.openForm = new openFormHandle(OpenFrmDM);
            this.cbbKho.openForm = new openFormHandle(OpenFrmDM);
            this.txtSoCTGS.openForm = new IFS2008_TextBox.openFormHandle(OpenFrmDM);
            this.txtMA_MAUHDON.openForm = new IFS2008_TextBox.openFormHandle(OpenFrmDM);

            this.cbbPTNX.kpFunc = new keyPressFunc(OpenFrmSearch);
            this.cbbDTPhapNhan.kpFunc = new keyPressFunc(OpenFrmSearch);
            this.cbbMaNTE.kpFunc = new keyPressFunc(OpenFrmSearch);
            this.cbbKho.kpFunc = new keyPressFunc(OpenFrmSearch);
            this.txtSoCTGS.kpFunc = new IFS2008_TextBox.keyPressFunc(OpenFrmSearch);
            this.txtMA_MAUHDON.kpFunc = new IFS2008_TextBox.keyPressFunc(OpenFrmSearch);
        }

        #region Event

        #region setTextForCbb

        /// <summary>
        /// Opens the catalog form named by the sender's FormName, positions it on the sender's
        /// current text, then registers the callbacks that push the result back; strFormName is not
        /// read, since the name always comes from the sender.
        /// </summary>
        private void OpenFrmDM(object sender, string strFormName)
        {
            try
            {
                string MA_DM = "";
                string strText = "";

                // The type checks use exact GetType equality, so a subclass of these controls
                // matches no branch and MA_DM stays empty.
                if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
                {
                    IFS2008_cbbListview_Label cbb = (IFS2008_cbbListview_Label)sender;
                    MA_DM = cbb.FormName;
                    strText = cbb.Text.Trim();
                }

                if (sender.GetType() == typeof(IFS2008_cbbListview))
                {
                    IFS2008_cbbListview cbb = (IFS2008_cbbListview)sender;
                    MA_DM = cbb.FormName;
                    strText = cbb.Text.Trim();
                }

                else if (sender.GetType() == typeof(IFS2008_TextBox))
                {
                    IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                    // A read-only text box must not be changed, so no catalog is opened for it.
                    if (txt.ReadOnly == true)
                    {
                        return;
                    }
                    else
                    {
                        MA_DM = txt.FormName;
                        strText = txt.Text.Trim();
                        if (txt.FormName == "frmDM_CTGS")
                        {
                            // Drops the cached CTGS table before the catalog opens;
                            // frm_SelectedIDs reloads it through GetDM_CTGS when a voucher is
                            // picked.
                            dtTableCTGS=null;
                        }
                    }
                }

                // The currency combo uses frmDM_NTE, but the catalog opened for it is frmDM_TTE.
                if (MA_DM == "frmDM_NTE")
                {
                    MA_DM = "frmDM_TTE";
                }

                DANHMUC.frmDANHMUC_Parent.OpenFormByName(MA_DM, this.ParentForm, sender);
                // DM_DelegateJump is optional; when a catalog sets it, it receives the trimmed
                // current text so the catalog can move to that entry.
                if (DANHMUC.frmDANHMUC_Parent.DM_DelegateJump != null)
                {
                    DANHMUC.frmDANHMUC_Parent.DM_DelegateJump(sender, strText);
                }

                //Cập nhật giá trị cho CBB
                IFS2008_DataGridView.Setvalue = new IFS2008_DataGridView.DlgSetValue(setTextForCbb);
                // Setvalue and DM_Delegate are static, so assigning them here replaces whatever
                // handler another form had registered; the last opener receives the next result.
                DANHMUC.frmDANHMUC_Parent.DM_Delegate = new DANHMUC.frmDANHMUC_Parent.DM_DelegateHandel(setDataForCbb);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Process(ex);
            }
        }

        /// <summary>
        /// Callback from the catalog form: sender is the catalog (a frmParent) and objOpen is the
        /// control that opened it. Known combos reload their list from getDataIFS; any other combo
        /// takes dtTable sorted by its code column.
        /// </summary>
        private void setDataForCbb(object sender, DataTable dtTable)
        {
            try
            {
                frmParent frm = (frmParent)sender;

                if (frm.objOpen != null)
                {
                    if (frm.objOpen.GetType() == typeof(IFS2008_cbbListview_Label))
                    {
                        IFS2008_cbbListview_Label cbb = (IFS2008_cbbListview_Label)frm.objOpen;
                        DataView dv = new DataView(dtTable);
                        // The sort column comes from the text after the first underscore in
                        // FormName, e.g. "frmDM_KHO" gives IndexOf('_') = 5, tail "KHO", sort
                        // "MA_KHO". Sort is set before the switch, so a table without that column
                        // throws here even for named cases, and the catch shows the error.
                        dv.Sort = "MA_" + cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);

                        switch (cbb.Name)
                        {
                            case "cbbDTPhapNhan":
                                cbb.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case "cbbPTNX":
                                // The PTNX list is limited to the group held in MA_NPTNX rather
                                // than taking the whole returned table.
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
                            case "cbbGrid_MA_PBAN":
                                cbb.dataTable = getDataIFS.GetDM_PBAN();
                                break;
                            case "cbbGrid_MA_LOAIKHOAN":
                                cbb.dataTable = getDataIFS.GetDM_LOAIKHOAN();
                                break;
                            case "cbbGrid_MA_CPXD":
                                cbb.dataTable = getDataIFS.GetDM_CPXD();
                                break;
                            default:
                                cbb.dataTable = dv.ToTable().Copy();
                                break;
                        }
                    }

                    if (frm.objOpen.GetType() == typeof(IFS2008_cbbListview))
                    {
                        IFS2008_cbbListview cbb = (IFS2008_cbbListview)frm.objOpen;
                        DataView dv = new DataView(dtTable);
                        string tail = cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);
                        // The goods catalog is named HANGHOA but its code column is MA_VTU, so
                        // "frmDM_HANGHOA" sorts by "MA_VTU".
                        if (tail == "HANGHOA")
                        {
                            tail = "VTU";
                        }
                        dv.Sort = "MA_" + tail;

                        switch (cbb.Name)
                        {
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
                                // When AP_DUNG_THUE_VAT is false, only tax codes starting with
                                // "TS" are loaded; otherwise the whole tax list is loaded.
                                if(AP_DUNG_THUE_VAT)
                                    cbb.dataTable = getDataIFS.GetDM_THUE(true);
                                else
                                    cbb.dataTable = getDataIFS.GetDM_THUE(true,"\"MA_THUE\" like 'TS%'");
                                break;
                            case "cbbGrid_MA_KMCP":
                                cbb.dataTable = getDataIFS.GetDM_KMCP();
                                break;
                            case "cbbGrid_MA_DTTH":
                                // For the MA_DTTH grid combo the list is not assigned here; the
                                // column's cell-enter handler is replayed for the current row so
                                // it rebuilds the list in its usual way. This expects a current
                                // row to exist.
                                dgrChiTiet_CellEnter_ColumnMA_DTTH(dgrChiTiet, new DataGridViewCellEventArgs(dgrChiTiet.Columns["MA_DTTH"].Index, dgrChiTiet.CurrentRow.Index));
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
                                cbb.dataTable = dv.ToTable().Copy();
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                alert.showDialog(ex.ToString(), alertStyle.Error);
            }
        }

        /// <summary>
        /// Receives the code picked in a catalog (through IFS2008_DataGridView.Setvalue) and writes
        /// it into the sender. Combo codes are first checked against the combo's list, and a
        /// rejected code shows a warning. A grid tax code also recomputes that detail row.
        /// </summary>
        private void setTextForCbb(object sender, string strMa)
        {
            if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
            {
                IFS2008_cbbListview_Label cbb = (IFS2008_cbbListview_Label)sender;
                bool updateChiTiet = false;
                // If cbbPTNX already shows the chosen code, setting Text changes nothing, so the
                // PTNX change handler is called directly to make sure the detail refresh still
                // runs.
                if (cbb.Name == "cbbPTNX" && cbb.Text == strMa)
                {
                    updateChiTiet = true;
                }
                // The label combo validates with checkValue1 and the plain combo with checkValue;
                // a code that is not in the list is never written.
                if (cbb.checkValue1(strMa))
                {
                    if (updateChiTiet == true)
                    {
                        this.cbbPTNX_selectedIndexChange(null, null);
                    }
                    cbb.Text = strMa;
                    cbb.Focus();
                }
                else
                {
                    alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.Warning);
                    cbb.Focus();
                }
            }

            else if (sender.GetType() == typeof(IFS2008_cbbListview))
            {
                IFS2008_cbbListview cbb = (IFS2008_cbbListview)sender;

                if (cbb.checkValue(strMa))
                {
                    cbb.Text = strMa;
                    if (cbb.Name.Contains("cbbGrid"))
                    {
                     
                        // A new goods code is passed through the grid's cell-value-changed handler
                        // for the current cell, so the row reacts as if the cell had been edited.
                        if(cbb.Name=="cbbGrid_MA_VTU"&& dgrChiTiet.CurrentCell !=null)
                            this.dgrChiTiet_CellValueChanged(dgrChiTiet, new DataGridViewCellEventArgs(dgrChiTiet.CurrentCell.ColumnIndex, dgrChiTiet.CurrentCell.RowIndex));
                        
                        // The row's base amounts are rebuilt from quantity and unit price whenever
                        // the tax code changes, because the tax rate and the VAT-included flag
                        // both affect the cost or sale value.
                        if(cbb.Name=="cbbGrid_MA_THUE" && dgrChiTiet.CurrentRow !=null )
                        {
                           decimal soluong=0,giaNT=0,tienNT=0,tienBan=0,tien=0,tienVon=0,tien_nk=0,tien_tdb=0,thue_nk,thue_tdb;
                            decimal tyle_ck,tienck;
                            decimal tygia,chiPhiKhac;
                            
                            object objMathue=null;
                            decimal thue_suat=0;
                            bool bVatTinhTruoc = false;
                            DataRow[] arrDr= null;
                            
                            DataGridViewRow dr = dgrChiTiet.CurrentRow;
                            objMathue=dr.Cells["MA_THUE"].Value;
                            thue_suat = 0;
                            bVatTinhTruoc = false;
                            // Reads the tax row's VAT_TTIEP flag (whether the price already
                            // includes VAT) and THUE_XUAT rate; with no match the rate stays 0 and
                            // the flag stays false.
                            arrDr = _cboDM_THUE.dataTable.Select("MA_THUE = '" + objMathue.ToString() + "'");
                            if (arrDr.Length > 0)
                            {
                                bVatTinhTruoc =
                                    ConvertIFS.ToBoolean(
                                        arrDr[0]["VAT_TTIEP"].ToString());
                                thue_suat = ConvertIFS.ToDecimal(arrDr[0]["THUE_XUAT"].ToString());
                            }

                           // Cell text is stripped of number separators by removeSepaNumber before
                           // ConvertIFS parses it.
                           soluong=ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["SO_LUONG"].Value.ToString()));
                            giaNT=ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["DON_GIA1"].Value.ToString()));
                            tienNT=soluong*giaNT;
                            tienVon=tienNT;
                            tienBan=tienNT;
                            tien=tienNT;
                             // A VAT-included price is converted back to its pre-tax value, e.g.
                             // 10 × 110 = 1,100 at a 10% rate gives 1,100 × 100 / 110 = 1,000.
                             // Note that tien itself keeps the full 1,100.
                             if (bVatTinhTruoc)
                            {
                                tienVon = tienNT * 100 / (100 + thue_suat);
                                tienBan=tienVon;
                            }
                             else
                             {
                                 tienVon = tienNT;
                                 tienBan = tienVon;
                             }
                            // Foreign-currency documents turn all three amounts into local
                            // currency with the rate from txtTyGiaTT, e.g. 1,000 × 23 = 23,000.
                            if(this.chkNgoaiTe.Checked)
                            {
                                tygia=ConvertIFS.ToDecimal(this.txtTyGiaTT.TextBoxNumber.Value);
                                tien=tien*tygia;
                                tienVon=tienVon*tygia;
                                tienBan=tienBan*tygia;
                            }
                            // Import duty and special-consumption tax are percentages of tien,
                            // e.g. 23,000 × 5 / 100 = 1,150; they stay 0 when the import box is
                            // unchecked.
                            if(this.chkXuatNhapKhau.Checked==true)
                            {
                                thue_nk=ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["THUEXUATNK"].Value.ToString()));
                                thue_tdb=ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["THUETTDB"].Value.ToString()));
                                tien_nk=tien * thue_nk / 100;
                                tien_tdb=tien * thue_tdb / 100;
                                dr.Cells["TIENTHUENK"].Value=tinhtongCellReadOnly(tien * thue_nk / 100);
                                dr.Cells["TIEN_TTTDB"].Value=tinhtongCellReadOnly(tien * thue_tdb / 100);
                            }                                
                            // The discount is also a percentage of tien, and it is taken off the
                            // cost or sale value further down.
                            tyle_ck=ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["TYLE_CK"].Value.ToString()));
                            tienck=tien * tyle_ck / 100;
                        
                            dr.Cells["TIEN_CK"].Value=tinhtongCellReadOnly(tien * tyle_ck / 100);
                            dr.Cells["TIEN_HANG"].Value=tinhtongCellReadOnly(tien);
                            
                           chiPhiKhac=ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["CPHI_KHAC"].Value.ToString()));
                            // Tinh thue
                            TinhThue(dgrChiTiet, this.dgrChiTiet.CurrentCell.RowIndex, 0);
                            // On receipts ('N') the cost is value + duties + other costs −
                            // discount. When VAT is not deductible (AP_DUNG_THUE_VAT false) the
                            // row's VAT is added to the cost too. Issues put the same sum, without
                            // VAT, into TIEN_BAN.
                            if (NHAP_XUAT == 'N')
                            {
                                if (AP_DUNG_THUE_VAT)
                                    tienVon = tienVon + tien_nk + tien_tdb + chiPhiKhac - tienck;
                                else
                                    tienVon =
                                        tienVon + tien_nk + tien_tdb + chiPhiKhac - tienck +
                                        ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["TIEN_THUE"].Value.ToString()));
                                dr.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(tienVon);
                            }
                            else
                            {
                                tienBan = tienBan + tien_nk + tien_tdb + chiPhiKhac - tienck;
                                dr.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(tienBan);
                            }
                                // Document totals are recalculated after the row cells have been
                                // updated.
                                TinhTong();
                        }
                        // Focus is parked on btnDelete; the synthetic Tab press and release
                        // (virtual key 0x09) that follow move focus on from there.
                        this.btnDelete.Focus();
                        frmCNCT_VTHH_Parent.keybd_event(0x09, 0, 0, (UIntPtr)(0));
                        frmCNCT_VTHH_Parent.keybd_event(0x09, 0, KEYEVENTF_KEYUP, (UIntPtr)(0));
                    }
                    else
                    {
                        cbb.Focus();
                    }
                }
                else
                {
                    alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.Warning);
                    cbb.Focus();
                }
            }
            else if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                txt.Text = strMa;
                
                // For the voucher number box, the matching NGAY_CTGS is copied from the CTGS
                // table; an unknown number leaves the date as it is.
                if (txt.FormName == "frmDM_CTGS")
                {
                    DataRow[] arrDr = this.GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text + "'");
                    if (arrDr.Length > 0)
                    {
                        this.txtNgayCTGS.Text = arrDr[0]["NGAY_CTGS"].ToString();
                    }
                }
                txt.Focus();
            }
            // Every completed pick sets this static grid flag, whichever branch ran.
            IFS2008_DataGridView.booAlowCloseForm = true;
        }

        #endregion

        #region OpenFrmSearch

        /// <summary>
        /// Opens a two-column search dialog for the sender. It derives the code and name column
        /// names from FormName, builds the headers and widths, and stores the sender in objTemp so
        /// frm_SelectedIDs can write the chosen code back.
        /// </summary>
        private void OpenFrmSearch(object sender)
        {
            string MA_DM = "";
            string ma = "";
            string ten = "";

            objTemp = sender;

            DataTable dtTable_Ma = new DataTable();

            if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
            {
                IFS2008_cbbListview_Label cbb = (IFS2008_cbbListview_Label)sender;
                // Works on a copy and removes every column after the first two from the end
                // backwards, so the dialog shows only code and name and the combo's own table is
                // untouched.
                dtTable_Ma = cbb.dataTable.Copy();
                if (dtTable_Ma.Columns.Count > 2)
                {
                    for (int i = dtTable_Ma.Columns.Count - 1; i > 1; i--)
                    {
                        dtTable_Ma.Columns.RemoveAt(i);
                    }
                }

                // FormName "frmDM_PTNX" gives MA_DM "DM_PTNX", ma "MA_PTNX" and ten "TEN_PTNX";
                // FormName must be at least five characters or Substring throws.
                MA_DM = cbb.FormName.Substring(3);
                ma = "MA" + MA_DM.Substring(2);
                ten = "TEN" + MA_DM.Substring(2);
            }

            if (sender.GetType() == typeof(IFS2008_cbbListview))
            {
                IFS2008_cbbListview cbb = (IFS2008_cbbListview)sender;
                dtTable_Ma = cbb.dataTable.Copy();
                if (dtTable_Ma.Columns.Count > 2)
                {
                    for (int i = dtTable_Ma.Columns.Count - 1; i > 1; i--)
                    {
                        dtTable_Ma.Columns.RemoveAt(i);
                    }
                }

                MA_DM = cbb.FormName.Substring(3);
                ma = "MA" + MA_DM.Substring(2);
                ten = "TEN" + MA_DM.Substring(2);
            }

            else if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                // Read-only text boxes get no search dialog, so the text box path returns before
                // any dialog or SQL is built.
                if (txt.ReadOnly == true)
                {
                    return;
                }

                MA_DM = txt.FormName.Substring(3);
                ma = "MA" + MA_DM.Substring(2);
                ten = "TEN" + MA_DM.Substring(2);

                // The voucher table uses SO_CTGS and NGAY_CTGS instead of MA_/TEN_ columns.
                if (MA_DM == "DM_CTGS")
                {
                    ma = "SO" + MA_DM.Substring(2);
                    ten = "NGAY" + MA_DM.Substring(2);
                }

                // Text boxes have no bound table, so one is queried directly with quoted
                // identifiers, e.g. select "SO_CTGS" ,"NGAY_CTGS" from "DM_CTGS" order
                // by"SO_CTGS".
                dtTable_Ma = m_getData.GetDataTableBySql("select \""+ma+"\" ,\""+ten+"\" from \""+MA_DM+"\" order by\""+ma+"\"");
            }


            // These renames only choose header and width keys; the dialog is also given the
            // renamed column names.
            if (ma == "MA_HANGHOA") { ma = "MA_VTU";}
            if (ma == "MA_LOAIKHOAN2") { ma = "MA_LOAIKHOAN"; }

            Hashtable htTableHeader = new Hashtable();
            // The header text comes from the shared Vietnamese header table when it has a
            // non-empty entry for the column; otherwise the raw column name is used.
            if (IFS2008_Controls.frmParent.m_htHeaderDgr_vi != null
                && IFS2008_Controls.frmParent.m_htHeaderDgr_vi.Contains(ma) && IFS2008_Controls.frmParent.m_htHeaderDgr_vi[ma].ToString() != "")
            {
                htTableHeader.Add(ma, IFS2008_Controls.frmParent.m_htHeaderDgr_vi[ma].ToString());
            }
            else
            {
                htTableHeader.Add(ma, ma);
            }
            if (ten == "TEN_HANGHOA") { ten = "TEN_VTU"; }
            if (ten == "TEN_LOAIKHOAN2") { ten = "TEN_LOAIKHOAN"; }
            if (IFS2008_Controls.frmParent.m_htHeaderDgr_vi[ten] != null
                && IFS2008_Controls.frmParent.m_htHeaderDgr_vi[ten].ToString() != "")
            {
                htTableHeader.Add(ten, IFS2008_Controls.frmParent.m_htHeaderDgr_vi[ten].ToString());
            }
            else
            {
                htTableHeader.Add(ten, ten);
            }

            Hashtable htColumnWidth = new Hashtable();
            // Code column 100 and name column 250 wide.
            htColumnWidth.Add(ma, 100);
            htColumnWidth.Add(ten, 250);

            IFS2008_Controls.frmSearch2 frmSch = new IFS2008_Controls.frmSearch2(dtTable_Ma,
                                                    htTableHeader, htColumnWidth, ma, ten);
            try
            {
                // Detaching and reattaching on a fresh dialog leaves exactly one frm_SelectedIDs
                // subscription; an exception from the detach is swallowed.
                frmSch.SelectChangerEventArgs -= new SelectChangerEventHandler(frm_SelectedIDs);
            }
            catch
            {

            }
            frmSch.SelectChangerEventArgs += new SelectChangerEventHandler(frm_SelectedIDs);
            frmSch.ShowDialog();
        }

        /// <summary>
        /// Receives the search dialog's selection and writes the first ID into the control saved in
        /// objTemp. For text boxes it also looks the code up in the matching table to fill the
        /// voucher date. An empty selection only moves focus to txtSoCTGS.
        /// </summary>
        private void frm_SelectedIDs(System.Collections.ArrayList SelectedIDs)
        {
            if (SelectedIDs.Count > 0)
            {
                if (objTemp.GetType() == typeof(IFS2008_cbbListview_Label))
                {
                    IFS2008_cbbListview_Label _Cbb = (IFS2008_cbbListview_Label)objTemp;
                    _Cbb.Text = SelectedIDs[0].ToString();
                }
                if (objTemp.GetType() == typeof(IFS2008_cbbListview))
                {
                    IFS2008_cbbListview _Cbb = (IFS2008_cbbListview)objTemp;
                    _Cbb.Text = SelectedIDs[0].ToString();

                    // A hidden grid combo is made visible again and the method returns early.
                    if (_Cbb.Visible == false)
                    {
                        _Cbb.Visible = true;
                        return;
                    }
                }
                else if (objTemp.GetType() == typeof(IFS2008_TextBox))
                {
                    IFS2008_TextBox txt = (IFS2008_TextBox)objTemp;
                    txt.Text = SelectedIDs[0].ToString();

                    // The lookup column is the text box name without "txt"; "SoCTGS" becomes
                    // SO_CTGS, and names containing MA_MAUHDON reload the invoice-template table
                    // into dtTableCTGS.
                    string strColumnName = txt.Name.Replace("txt", "");

                    if (strColumnName == "SoCTGS")
                    {
                        strColumnName = "SO_CTGS";
                        dtTableCTGS = GetDM_CTGS();
                    }
                    else if(strColumnName.Contains("MA_MAUHDON"))
                    {
                        dtTableCTGS = GetDM_MAUHDON();
                    }
                    // Other text boxes query whatever dtTableCTGS already holds. When no row
                    // matches, txtSoCTGS is cleared whichever box made the search.
                    DataRow[] arrDr = dtTableCTGS.Select(strColumnName + " = '" + SelectedIDs[0].ToString() + "'");
                    if (arrDr.Length == 0)
                    {
                        txtSoCTGS.Text = "";
                        return;
                    }
                    // Only tables that have NGAY_CTGS update the date box, so template lookups
                    // leave it alone.
                    if (arrDr[0].Table.Columns.Contains("NGAY_CTGS"))
                    {
                        txtNgayCTGS.Text = arrDr[0]["NGAY_CTGS"].ToString();
                    }
                }
            }
            else
            {
                txtSoCTGS.Focus();
            }
        }
    
        #endregion

        #region MA_DTPN
        /// <summary>
        /// Attaches the chosen handlers to a code text box, one flag per handler, so each box can
        /// opt into focus help, double-click catalog, search key and catalog key separately.
        /// </summary>
        private void SetEventForTextBoxMa(IFS2008_TextBox txt, bool CheckOnkeyTabSender, bool MouseDoubleClick, bool GotFocus, bool LostFocus, bool kpFunc,bool openForm)
        {
            if(CheckOnkeyTabSender)txt.CheckOnkeyTabSender +=new CheckOnkeyTabSender(txtMA_CheckOnkeyTabSender);
            if (MouseDoubleClick) txt.MouseDoubleClick += new MouseEventHandler(txtMA_DTPN_MouseDoubleClick);
            if (GotFocus) txt.GotFocus += new EventHandler(txtMA_DTPN_GotFocus);
            if (LostFocus) txt.LostFocus += new EventHandler(txtMA_DTPN_LostFocus);
            if (kpFunc) txt.kpFunc = new IFS2008_TextBox.keyPressFunc(OpenFrmSearchForTextOpent);
            if (openForm) txt.openForm = new IFS2008_TextBox.openFormHandle(OpenFrmDMByTextOpent);
        }
        /// <summary>
        /// Selection handler for the template search dialog: an empty selection clears the box
        /// saved in m_txtMAcurrent; otherwise it writes the first ID and turns key handling back
        /// on.
        /// </summary>
        private void frm_SelectChangerEventArgs(ArrayList SelectedIDs)
        {
            if (SelectedIDs.Count == 0)
            {
                if (m_txtMAcurrent != null) { m_txtMAcurrent.Text = ""; }
                return;
            }

            if (m_txtMAcurrent != null)
            {
                m_txtMAcurrent.Text = SelectedIDs[0].ToString();
                m_txtMAcurrent.keyPressActive = true;
            }

            // Box names containing "MaDTPN" then look the code up in m_tbDTPN.
            if (m_txtMAcurrent.Name.Contains("MaDTPN") && SelectedIDs != null && SelectedIDs.Count > 0)
            {
                FillDTPN(SelectedIDs[0].ToString());
            }
        }

        /// <summary>
        /// Asks whether to open the catalog when the lookup table is empty; Yes gives true and any
        /// other answer false.
        /// </summary>
        private bool ShowMessageOpenDM()
        {
            if (alert.showDialog("Chưa có dữ liệu bạn có muốn mở danh mục không ?", alertStyle.Question) == DialogResult.Yes)
            {
                return true;
            }
            return false;
        }
        #endregion MA_DTPN

        /// <summary>
        /// Double-click opens the catalog only when the box has a FormName containing "frm";
        /// OpenFrmDM reads that name from the sender.
        /// </summary>
        private void txtMA_DTPN_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            m_txtMAcurrent = (IFS2008_TextBox)sender;
            if (m_txtMAcurrent.FormName.Contains("frm"))
            {
                OpenFrmDM(sender, this.txtMA_MAUHDON.FormName);
            }
        }

        private void txtMA_DTPN_GotFocus(object sender, EventArgs e)
        {
            string name = ((IFS2008_TextBox)sender).Name;
            // The help line mentions F9 and double-click only for the boxes listed here; the
            // others are told about F3 alone.
            if (name.Contains("DTPN") || name.Contains("MAKHOBAC") || name.Contains("MA_DAN") ||
                name.Contains("MA_KHOBAC") || name.Contains("CTMT") ||
                name.Contains("txtMANVON_BK"))
            {
                this.lblHelp.Text = "F3 để mở tìm kiếm , F9 hoặc click đúp mở danh mục ";
            }
            else
            {
                this.lblHelp.Text = "F3 để mở tìm kiếm ";
            }
        }

        private void txtMA_DTPN_LostFocus(object sender, EventArgs e)
        {
            this.lblHelp.Text = "";
        }

        private void OpenFrmSearchForTextOpent(object sender)
        {
            OpenFormSearchDM(sender);
        }

        /// <summary>
        /// Search for code text boxes: only names containing MA_MAUHDON open a dialog. The template
        /// table is loaded into m_tbDTPN for every text box sender, whatever its name.
        /// </summary>
        private void OpenFormSearchDM(object sender)
        {
            if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                m_txtMAcurrent = txt;

                string txtName = txt.Name;
                Hashtable htTableHeader = new Hashtable();
                Hashtable htColumnWidth = new Hashtable();

                m_tbDTPN = GetDM_MAUHDON();
                if (txtName.Contains("MA_MAUHDON"))
                {
                    if (m_tbDTPN.Rows.Count == 0)
                    {
                        // With no templates, the user may open the catalog instead; key handling
                        // is switched off first, and setTextForTextOpent switches it back on when
                        // a code returns.
                        if (ShowMessageOpenDM())
                        {
                            txt.keyPressActive = false;
                            OpenFrmDMByTextOpent(sender, txt.FormName);
                        }
                        return;
                    }
                    htTableHeader.Add("MA_MAUHDON", "Ký hiệu mẫu hóa đơn");
                    htTableHeader.Add("TEN_MAUHDON", "Mẫu hóa đơn");
                    htColumnWidth.Add("MA_MAUHDON", 50);
                    htColumnWidth.Add("TEN_MAUHDON", 50);
                    DataTable _dtTable = m_tbDTPN.Copy();
                    if (_dtTable.Columns.Count > 2)
                    {
                        // i++ and i-- cancel out, so index 2 is removed repeatedly until only two
                        // columns remain, e.g. 5 columns need 3 removals.
                        for (int i = 2; i < _dtTable.Columns.Count; i++, i--)
                        {
                            _dtTable.Columns.RemoveAt(i);
                        }
                    }
                    frmSearch2 _frmSch = new frmSearch2(_dtTable, htTableHeader, htColumnWidth,
                                                "MA_MAUHDON", "TEN_MAUHDON");
                    // ListItemEventArgs opens the template catalog (frm_ListItemEventArgs), and
                    // SelectChangerEventArgs writes the selection back.
                    _frmSch.ListItemEventArgs += new ListItemEventHandler(frm_ListItemEventArgs);

                    _frmSch.SelectChangerEventArgs +=
                        new SelectChangerEventHandler(frm_SelectChangerEventArgs);
                    _frmSch.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Catalog opener for code text boxes: like OpenFrmDM but hosted by frmParentDM, and it
        /// registers only the Setvalue callback, so no table refresh comes back.
        /// </summary>
        private void OpenFrmDMByTextOpent(object sender, string strFormName)
        {
            try
            {
                string MA_DM = "";
                string strText = "";
                if (sender.GetType() == typeof(IFS2008_TextBox))
                {
                    IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                    MA_DM = txt.FormName;
                    strText = txt.Text.Trim();
                }

                if (MA_DM == "frmDM_NTE")
                {
                    MA_DM = "frmDM_TTE";
                }

                DANHMUC.frmDANHMUC_Parent.OpenFormByName(MA_DM, this.frmParentDM, sender);
                if (DANHMUC.frmDANHMUC_Parent.DM_DelegateJump != null)
                {
                    DANHMUC.frmDANHMUC_Parent.DM_DelegateJump(sender, strText);
                }

                IFS2008_DataGridView.Setvalue = new IFS2008_DataGridView.DlgSetValue(setTextForTextOpent);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Process(ex);
            }
        }

        /// <summary>
        /// Writes the catalog's chosen code into the text box and turns key handling back on. For
        /// boxes named with DTPN it also reloads the DTPN data and looks the code up.
        /// </summary>
        private void setTextForTextOpent(object sender, string strMa)
        {
            // ToString on a Bitmap gives this type name, so such a value is not a code and is
            // ignored.
            if (strMa.Equals("System.Drawing.Bitmap"))
            {
                return;
            }
            if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox txt = (IFS2008_TextBox)sender;

                txt.keyPressActive = true;
                string sName = txt.Name;
                txt.Text = strMa;

                if (sName.Contains("DTPN"))
                {
                    GetDTPN();
                    m_txtMAcurrent = txt;
                    FillDTPN(txt.Text);
                }
                txt.Focus();
            }
        }

        /// <summary>
        /// Finds the first row of m_tbDTPN whose MA_DTPN matches the code after both are trimmed,
        /// stopping at that row.
        /// </summary>
        private void FillDTPN(string strmaDTPN)
        {
            DataRow dtrvDTPN = null;

            foreach (DataRow dtrow in m_tbDTPN.Rows)
            {
                if (dtrow["MA_DTPN"].ToString().Trim() == strmaDTPN.Trim())
                {
                    dtrvDTPN = dtrow;
                    break;
                }
            }
        }

        
        /// <summary>
        /// Opens the template catalog and reloads the template table; nothing happens when there is
        /// no frmParentDM to host it.
        /// </summary>
        private void frm_ListItemEventArgs()
        {
            if (this.frmParentDM != null)
            {
                try
                {
                    DANHMUC.frmDANHMUC_Parent.OpenFormByName("frmDM_MAUHDON", this.frmParentDM);
                    GetDM_MAUHDON();
                }
                catch (Exception exc)
                {
                    ExceptionHandler.Process(exc);
                }
            }        
        }

        #endregion

        #endregion End Method
    }
}
