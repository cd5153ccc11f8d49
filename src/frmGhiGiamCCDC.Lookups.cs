/*
 * Connects this form's lookup controls (labelled combos, plain combos and text boxes) to catalogue
 * forms and to a two-column search dialog, then writes the chosen code back. OpenFrmDM opens a
 * catalogue by the control's FormName and then registers setTextForCbb and setDataForCbb in static
 * delegate fields. setDataForCbb reloads a control's list, and setTextForCbb sets the picked code.
 * When that code is a tax code in the detail grid, setTextForCbb also recomputes the current row's
 * amounts. OpenFrmSearch stores the sender in objTemp, and frm_SelectedIDs reads it to write the
 * search result back.
 */
#region Using Directives
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using IFS2008_Controls;
using IFS;
using DANHMUC;
using IFS.DataAccess;
using IFS.Data;
using System.Windows;
#endregion

namespace VTHH
{
    public partial class frmGhiGiamCCDC : frmCNCT_VTHH_Parent
    {
        #region Phương thức
        /// <summary>
        /// Mở form danh mục
        /// </summary>
        /// <param name="sender"></param>
        private void OpenFrmDM(object sender, string strFormName)
        {
            // Any failure while opening the catalogue goes to IFS.ExceptionHandler.Process instead
            // of reaching the caller.
            try
            {
                // Both strings stay empty when the sender is none of the three control types
                // below, and that empty name still reaches OpenFormByName.
                string _strFormName = "";
                string _strValue = "";
                // Types are compared with exact GetType equality, so a subclass of these controls
                // matches no branch and at most one branch runs.
                if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
                {
                    IFS2008_cbbListview_Label _sender = (IFS2008_cbbListview_Label)sender;
                    _strFormName = _sender.FormName;
                    _strValue = _sender.Text.Trim();
                }
                if (sender.GetType() == typeof(IFS2008_cbbListview))
                {
                    IFS2008_cbbListview _sender = (IFS2008_cbbListview)sender;
                    _strFormName = _sender.FormName;
                    _strValue = _sender.Text.Trim();
                }
                else if (sender.GetType() == typeof(IFS2008_TextBox))
                {
                    IFS2008_TextBox _sender = (IFS2008_TextBox)sender;
                    // A read-only text box opens nothing: returning here skips the catalogue and
                    // the delegate wiring below.
                    if (_sender.ReadOnly) return;
                    _strFormName = _sender.FormName;
                    _strValue = _sender.Text.Trim();
                    if (_sender.FormName == "frmDM_CTGS")
                    {
                        // Opening the CTGS catalogue from the text box discards the cached
                        // dtTableCTGS.
                        dtTableCTGS = null;
                    }
                }
                // Requests for frmDM_NTE are redirected to frmDM_TTE before the form is opened.
                if (_strFormName == "frmDM_NTE") _strFormName = "frmDM_TTE";
                DANHMUC.frmDANHMUC_Parent.OpenFormByName(_strFormName, this.ParentForm, sender);
                if (DANHMUC.frmDANHMUC_Parent.DM_DelegateJump != null)
                {
                    // The jump delegate gets the sender and its trimmed text, so a combo showing "
                    // K01 " passes "K01".
                    DANHMUC.frmDANHMUC_Parent.DM_DelegateJump(sender, _strValue);
                }
                //Gọi lại các delegate đến lúc open form xong
                IFS2008_DataGridView.Setvalue = new IFS2008_DataGridView.DlgSetValue(setTextForCbb);
                // Each call reassigns both static delegates and replaces whatever handler was set
                // before, so later callbacks reach this form's methods.
                DANHMUC.frmDANHMUC_Parent.DM_Delegate = new DANHMUC.frmDANHMUC_Parent.DM_DelegateHandel(setDataForCbb);
            }
            catch (Exception ex) { IFS.ExceptionHandler.Process(ex); }
        }                     

        /// <summary>
        /// Hàm binding dữ liệu cho control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="dtTable"></param>
        private void setDataForCbb(object sender, DataTable dtTable)
        {
            // Any exception shows as a full error dialog with ex.ToString(). This includes a
            // sender that is not a frmParent, or a Sort column that dtTable lacks.
            try
            {
                frmParent frmParent = (frmParent)sender;
                // objOpen names the control whose list is reloaded; when it is null the call does
                // nothing.
                if (frmParent.objOpen != null)
                {
                    //nếu là cbbListview_Label
                    if (frmParent.objOpen.GetType() == typeof(IFS2008_cbbListview_Label))
                    {
                        IFS2008_cbbListview_Label cbb = (IFS2008_cbbListview_Label)frmParent.objOpen;
                        DataView dv = new DataView(dtTable);
                        // The sort column comes from the text after the first underscore of
                        // FormName, so "frmDM_KHO" sorts on "MA_KHO". With no underscore, IndexOf
                        // returns -1 and the whole name is used.
                        dv.Sort = "MA_" + cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);
                        // Controls named here reload their list from getDataIFS and ignore
                        // dtTable. Any other control gets a sorted copy of the table that was
                        // passed in.
                        switch (cbb.Name)
                        {
                            case ("cbbDTPhapNhan"):
                                cbb.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case ("cbbPTNX"):
                                // The PTNX list is filtered by the group code held in MA_NPTNX.
                                cbb.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
                                break;
                            case ("cbbGrid_MA_VTU"):
                                cbb.dataTable = getDataIFS.GetDM_HHOA();
                                break;
                            case ("cbbGrid_MA_KMCP"):
                                cbb.dataTable = getDataIFS.GetDM_KMCP();
                                break;
                            case ("cbbGrid_MA_DTTH"):
                                cbb.dataTable = getDataIFS.GetDM_DTTH();
                                break;
                            case ("cbbGrid_MA_DTPN"):
                                cbb.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case ("cbbGrid_MA_NVON"):
                                cbb.dataTable = getDataIFS.GetDM_NVON();
                                break;
                            case ("cbbGrid_MA_CHUONG"):
                                cbb.dataTable = getDataIFS.GetDM_CHUONG();
                                break;
                            case ("cbbGrid_MA_LOAIKHOAN"):
                                cbb.dataTable = getDataIFS.GetDM_LOAIKHOAN();
                                break;
                            case ("cbbGrid_MA_CPXD"):
                                cbb.dataTable = getDataIFS.GetDM_CPXD();
                                break;
                            default:
                                // ToTable builds the rows in the view's sort order, and Copy gives
                                // the control its own table.
                                cbb.dataTable = dv.ToTable().Copy();
                                break;
                        }
                    }
                    //nếu là cbbListview
                    if (frmParent.objOpen.GetType() == typeof(IFS2008_cbbListview))
                    {
                        IFS2008_cbbListview cbb = (IFS2008_cbbListview)frmParent.objOpen;
                        DataView dv = new DataView(dtTable);
                        string FormName = cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);
                        // The HANGHOA catalogue's code column is MA_VTU, so "frmDM_HANGHOA" sorts
                        // on MA_VTU.
                        if (FormName == "HANGHOA")
                            FormName = "VTU";
                        dv.Sort = "MA_" + FormName;
                        switch (cbb.Name)
                        {
                            case ("cbbDTPhapNhan"):
                                cbb.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case ("cbbPTNX"):
                                cbb.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
                                break;
                            case ("cbbGrid_MA_VTU"):
                                cbb.dataTable = getDataIFS.GetDM_HHOA();
                                break;
                            case ("cbbGrid_MA_THUE"):
                                cbb.dataTable = getDataIFS.GetDM_THUE(true);
                                break;
                            case ("cbbGrid_MA_KMCP"):
                                cbb.dataTable = getDataIFS.GetDM_KMCP();
                                break;
                            case ("cbbGrid_MA_DTTH"):
                                // The MA_DTTH grid combo gets no table here. Instead the
                                // cell-enter logic for the MA_DTTH column reruns on the grid's
                                // current row, which must exist.
                                dgrChiTiet_CellEnter_ColumnMA_DTTH(dgrChiTiet, new DataGridViewCellEventArgs(dgrChiTiet.Columns["MA_DTTH"].Index, dgrChiTiet.CurrentRow.Index));
                                break;
                            case ("cbbGrid_MA_DTPN"):
                                cbb.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case ("cbbGrid_MA_NVON"):
                                cbb.dataTable = getDataIFS.GetDM_NVON();
                                break;
                            case ("cbbGrid_MA_CHUONG"):
                                cbb.dataTable = getDataIFS.GetDM_CHUONG();
                                break;
                            case ("cbbGrid_MA_LOAIKHOAN"):
                                cbb.dataTable = getDataIFS.GetDM_LOAIKHOAN();
                                break;
                            case ("cbbGrid_MA_CPXD"):
                                cbb.dataTable = getDataIFS.GetDM_CPXD();
                                break;
                            case ("cbbGrid_MA_NVU"):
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
                IFS2008_Controls.alert.showDialog(ex.ToString(), alertStyle.Error);
            }
        }

        /// <summary>
        /// Hàm gán giá trị cho cbb
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="strMa"></param>
        private void setTextForCbb(object sender, string strMa)
        {
            if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
            {
                IFS2008_cbbListview_Label _sender = (IFS2008_cbbListview_Label)sender;
                // _isLoaiHD is captured before Text is reassigned. It is true only when the PTNX
                // combo already shows the picked code, and only then is
                // cbbPTNX_selectedIndexChange called directly.
                bool _isLoaiHD = false;
                if (_sender.Name == "cbbPTNX" && _sender.Text == strMa) _isLoaiHD = true;
                //Kiểm tra xem nếu column đó nếu không cho phép thì không cho add vào
                if (_sender.checkValue1(strMa))
                {
                    if (_isLoaiHD == true) cbbPTNX_selectedIndexChange(null, null);
                    _sender.Text = strMa;
                    _sender.Focus();
                }
                else
                {
                    // A code rejected by checkValue1 leaves Text unchanged, shows a warning that
                    // the value may not be chosen, and returns focus to the combo.
                    IFS2008_Controls.alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.Warning);
                    _sender.Focus();
                }
            }
            // Plain combos use checkValue as the gate; the labelled combo above uses checkValue1.
            if (sender.GetType() == typeof(IFS2008_cbbListview))
            {
                IFS2008_cbbListview _sender = (IFS2008_cbbListview)sender;
                //Kiểm tra xem nếu column đó nếu không cho phép thì không cho add vào
                if (_sender.checkValue(strMa))
                {
                    _sender.Text = strMa;
                    // A valid pick in a grid-hosted combo (name containing "cbbGrid") ends by
                    // tabbing away. Other combos just keep focus.
                    if (_sender.Name.Contains("cbbGrid"))
                    {
                        if (_sender.Name == "cbbGrid_MA_VTU")
                        {
                            // Picking a goods code runs dgrChiTiet_CellValueChanged as if the
                            // current cell had been edited; this is skipped when no cell is
                            // current.
                            if (dgrChiTiet.CurrentCell != null)
                                dgrChiTiet_CellValueChanged(dgrChiTiet, new DataGridViewCellEventArgs(dgrChiTiet.CurrentCell.ColumnIndex, dgrChiTiet.CurrentCell.RowIndex));
                        }
                        //Cập nhật lại số tiền và số thuế theo thuế suất vừa chọn
                        if (_sender.Name == "cbbGrid_MA_THUE")
                            if (dgrChiTiet.CurrentRow != null)
                            {
                                // All amounts start at zero, so any step skipped below (no foreign
                                // currency, no import) adds nothing.
                                decimal SO_LUONG, DON_GIA, TIEN_HANG, TIEN_QD, TIEN_VON, TIEN_BAN, TIEN_THUE_NK, TIEN_TTTDB, TIEN_CK, CPHI_KHAC, thuesuat, TYGIA, TYLE_CK;
                                SO_LUONG = DON_GIA = TIEN_HANG = TIEN_QD = TIEN_VON = TIEN_BAN = TIEN_THUE_NK = TIEN_TTTDB = TIEN_CK = CPHI_KHAC = thuesuat = TYGIA = TYLE_CK = 0;
                                object objMA_THUE;
                                objMA_THUE = null;
                                thuesuat = 0;
                                bool vat_ttiep=false;
                                DataRow[] drThue;
                                drThue = null;
                                DataGridViewRow CurrRow = dgrChiTiet.CurrentRow;                                             
                                objMA_THUE = CurrRow.Cells["MA_THUE"].Value;
                                thuesuat = 0;
                                vat_ttiep=false;
                                // Single quotes in the tax code are doubled so the Select filter
                                // stays valid. An unknown code leaves vat_ttiep false.
                                drThue = _cboDM_THUE.dataTable.Select("MA_THUE = '" + objMA_THUE.ToString().Replace("'", "''") + "'");
                                if (drThue.Length != 0)
                                {
                                    vat_ttiep=drThue[0]["VAT_TTIEP"].ToString().ToBoolean();
                                    // This read sits inside the length check above, so a tax code not
                                    // found in the list leaves the rate at zero.
                                    thuesuat = drThue[0]["THUE_XUAT"].ToString().ToDecimal();
                                }
                                //Kiểm tra xem nếu là ngoại tệ thì convert về số tiền đã nhân theo tỷ giá

                                SO_LUONG = CUtil.removeSepaNumber(CurrRow.Cells["SO_LUONG"].Value.ToString()).ToDecimal();
                                // Quantity and DON_GIA1 are read as cell text, passed through
                                // CUtil.removeSepaNumber and converted. The gross amount TIEN_HANG
                                // is quantity times price.
                                DON_GIA = CUtil.removeSepaNumber(CurrRow.Cells["DON_GIA1"].Value.ToString()).ToDecimal();
                                TIEN_HANG = SO_LUONG * DON_GIA;
                                TIEN_VON = TIEN_HANG;
                                TIEN_BAN = TIEN_HANG;
                                TIEN_QD = TIEN_HANG;
                                if (vat_ttiep)
                                {
                                    // With VAT_TTIEP set, tax is taken out of the gross. For
                                    // example, 2 × 55,000 = 110,000 at rate 10 gives 110,000 × 100
                                    // / 110 = 100,000 for cost and sale, while TIEN_QD keeps
                                    // 110,000.
                                    TIEN_VON=(TIEN_HANG*100/(100+thuesuat));
                                    TIEN_BAN = TIEN_VON;
                                }
                                else
                                {                                     
                                     // Without VAT_TTIEP, cost and sale equal the gross amount.
                                     TIEN_VON = TIEN_HANG;
                                     TIEN_BAN = TIEN_VON;
                                }
                                if (chkNgoaiTe.Checked)
                                {
                                    // In foreign-currency mode, gross, cost and sale are
                                    // multiplied by the rate in txtTyGiaTT; for example, 100 at a
                                    // rate of 23,000 gives 2,300,000. Every later percentage
                                    // applies to these converted amounts.
                                    TYGIA = txtTyGiaTT.TextBoxNumber.Value.ToDecimal();
                                    TIEN_QD = TIEN_QD * TYGIA;
                                    TIEN_VON = TIEN_VON * TYGIA;
                                    TIEN_BAN = TIEN_BAN * TYGIA;
                                }
                                if (chkXuatNhapKhau.Checked)
                                {                                    
                                    decimal TyleThueTTDB, TyleThueNK;
                                    TyleThueTTDB = 0;
                                    TyleThueNK = 0;
                                    TyleThueNK = CUtil.removeSepaNumber(CurrRow.Cells["THUEXUATNK"].Value.ToString()).ToDecimal();
                                    TyleThueTTDB = CUtil.removeSepaNumber(CurrRow.Cells["THUETTDB"].Value.ToString()).ToDecimal();
                                    // Import and excise taxes are percentages of the converted
                                    // gross, so 200,000 at THUEXUATNK 5 gives 10,000. When the
                                    // import/export box is unchecked, both stay zero and their
                                    // cells are not touched.
                                    TIEN_THUE_NK = TIEN_QD * TyleThueNK / 100;
                                    TIEN_TTTDB = TIEN_QD * TyleThueTTDB / 100;
                                    CurrRow.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(TIEN_QD * TyleThueNK / 100);
                                    CurrRow.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(TIEN_QD * TyleThueTTDB / 100);
                                }
                                TYLE_CK = CUtil.removeSepaNumber(CurrRow.Cells["TYLE_CK"].Value.ToString()).ToDecimal();
                                // The discount is a percentage of TIEN_QD as well. The TIEN_HANG
                                // cell receives the converted gross, not the tax-stripped amount.
                                TIEN_CK = TIEN_QD * TYLE_CK / 100;
                                CurrRow.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(TIEN_QD * TYLE_CK / 100);
                                CurrRow.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(TIEN_QD);                                
                                CPHI_KHAC = CUtil.removeSepaNumber(CurrRow.Cells["CPHI_KHAC"].Value.ToString()).ToDecimal();
                                // TinhThue runs for the row before the cost or sale cell is
                                // written. It takes the row from CurrentCell, so a current cell is
                                // required here.
                                TinhThue(dgrChiTiet, dgrChiTiet.CurrentCell.RowIndex, 0);
                                // For NHAP_XUAT 'N' the extras go to TIEN_VON, and for any other
                                // value to TIEN_BAN. For example, 100,000 + 10,000 import + 0
                                // excise + 5,000 other cost − 2,000 discount = 113,000.
                                if(NHAP_XUAT=='N')
                                {
                                    TIEN_VON = TIEN_VON + TIEN_THUE_NK + TIEN_TTTDB + CPHI_KHAC - TIEN_CK;
                                    CurrRow.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(TIEN_VON);
                                   
                                }
                                else
                                {
                                    TIEN_BAN = TIEN_BAN + TIEN_THUE_NK + TIEN_TTTDB + CPHI_KHAC - TIEN_CK;
                                    CurrRow.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(TIEN_BAN);
                                }
                                // Form totals are recomputed only after the row's cells are
                                // written.
                                TinhTong();
                            }
                        btnDelete.Focus();
                        // keybd_event sends Tab down (flag 0) and then up (flag 2, key-up), so
                        // focus moves from btnDelete to the next control in tab order.
                        keybd_event(9, 0, 0, UIntPtr.Zero);
                        keybd_event(9, 0, 2, UIntPtr.Zero);
                    }
                    else
                        _sender.Focus();
                }
                else
                {
                    IFS2008_Controls.alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.Warning);
                    _sender.Focus();
                }
            }
            else if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox _sender = (IFS2008_TextBox)sender;
                // The text box takes the code without any checkValue gate.
                _sender.Text = strMa;
                if (_sender.FormName == "frmDM_CTGS")
                {
                    // The CTGS date is taken from a fresh GetDM_CTGS() row whose SO_CTGS matches
                    // txtSoCTGS's text. With no match, txtNgayCTGS keeps its old value.
                    DataRow[] dr = GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text.Replace("'", "''") + "'");
                    if (dr.Length != 0)
                    {
                        txtNgayCTGS.Text = dr[0]["NGAY_CTGS"].ToString();
                    }
                }
                _sender.Focus();
            }
            // The static close flag is set at the end of every call that does not throw, whichever
            // branch ran.
            IFS2008_Controls.IFS2008_DataGridView.booAlowCloseForm = true;
        }

        /// <summary>
        /// Mở form tìm kiếm
        /// </summary>
        /// <param name="sender"></param>
        private void OpenFrmSearch(object sender)
        {
            string _strFormName = "";
            string _strID = "";
            string _strValue = "";
            // objTemp keeps the sender for frm_SelectedIDs; each new search overwrites it.
            objTemp = sender;
            DataTable dt = new DataTable();
            if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
            {
                IFS2008_cbbListview_Label _sender = (IFS2008_cbbListview_Label)sender;
                dt = _sender.dataTable.Copy();
                if (dt.Columns.Count > 2)
                {
                    // Only the first two columns are kept (code and name). The loop runs from the
                    // end so RemoveAt never shifts an index still to be removed; with 5 columns it
                    // removes 4, 3 and 2.
                    for (int i = dt.Columns.Count - 1; i > 1; i--)
                    {
                        dt.Columns.RemoveAt(i);
                    }
                }
                // Dropping three characters and then two more gives the column names, so
                // "frmDM_KHO" gives "DM_KHO", then "MA_KHO" and "TEN_KHO".
                _strFormName = _sender.FormName.Substring(3);
                _strID = "MA" + _strFormName.Substring(2);
                _strValue = "TEN" + _strFormName.Substring(2);
            }
            if (sender.GetType() == typeof(IFS2008_cbbListview))
            {
                IFS2008_cbbListview _sender = (IFS2008_cbbListview)sender;
                dt = _sender.dataTable.Copy();
                if (dt.Columns.Count > 2)
                {
                    for (int i = dt.Columns.Count - 1; i > 1; i--)
                    {
                        dt.Columns.RemoveAt(i);
                    }
                }
                _strFormName = _sender.FormName.Substring(3);
                _strID = "MA" + _strFormName.Substring(2);
                _strValue = "TEN" + _strFormName.Substring(2);
            }
            else if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox _sender = (IFS2008_TextBox)sender;
                if (_sender.ReadOnly) return;
                dt = GetDM_CTGS();
                _strFormName = "DM_CTGS";
                // The CTGS search uses SO_CTGS as the code column and NGAY_CTGS as the second
                // column.
                _strID = "SO" + _strFormName.Substring(2);
                _strValue = "NGAY" + _strFormName.Substring(2);
            }
            // These catalogue names map to the column names used in the data: HANGHOA to VTU, and
            // LOAIKHOAN2 to LOAIKHOAN.
            if (_strID == "MA_HANGHOA") _strID = "MA_VTU";
            if (_strID == "MA_LOAIKHOAN2") _strID = "MA_LOAIKHOAN";
            Hashtable htHeaderName = new Hashtable();
            // The caption comes from m_htHeaderDgr_vi when that table holds a non-empty entry for
            // the column; otherwise the raw column name is shown.
            if (m_htHeaderDgr_vi != null && m_htHeaderDgr_vi.Contains(_strID) && m_htHeaderDgr_vi[_strID].ToString() != "")
                htHeaderName.Add(_strID, m_htHeaderDgr_vi[_strID].ToString());
            else
                htHeaderName.Add(_strID, _strID);
            //Kiểm tra xem có tên cột ngôn ngữ thì gán tên đó, ngược lại thì sử dụng tên mặc định trong sql
            if (_strValue == "TEN_HANGHOA") _strValue = "TEN_VTU";
            if (_strValue == "TEN_LOAIKHOAN2") _strValue = "TEN_LOAIKHOAN";
            // Like the ID lookup above, this one checks the header table for null and for the key.
            if (m_htHeaderDgr_vi != null && m_htHeaderDgr_vi.Contains(_strValue) && m_htHeaderDgr_vi[_strValue].ToString() != "")
                htHeaderName.Add(_strValue, m_htHeaderDgr_vi[_strValue].ToString());
            else
                htHeaderName.Add(_strValue, _strValue);
            Hashtable htColumnWidth = new Hashtable();
            // The code column is 100 wide and the second column 250.
            htColumnWidth.Add(_strID, 100);
            htColumnWidth.Add(_strValue, 250);
            frmSearch2 frmSearch = new frmSearch2(dt, htHeaderName, htColumnWidth, _strID, _strValue);
            try
            {
                // Detaching before attaching leaves exactly one subscription of frm_SelectedIDs on
                // this dialog.
                frmSearch.SelectChangerEventArgs -= new IFS2008_Controls.SelectChangerEventHandler(frm_SelectedIDs);
            }
            catch (Exception) { }
            frmSearch.SelectChangerEventArgs += new IFS2008_Controls.SelectChangerEventHandler(frm_SelectedIDs);
            // ShowDialog is modal, so this method returns only after the search window closes.
            frmSearch.ShowDialog();
        }

       
        /// <summary>
        /// Only the first selected ID is used. An empty selection just moves focus to txtSoCTGS.
        /// </summary>
        private void frm_SelectedIDs(System.Collections.ArrayList SelectedIDs)
        {
            if (SelectedIDs.Count > 0)
            {
                if (objTemp.GetType() == typeof(IFS2008_cbbListview_Label))
                {
                    IFS2008_cbbListview_Label _sender = (IFS2008_cbbListview_Label)objTemp;
                    _sender.Text = SelectedIDs[0].ToString();
                }
                if (objTemp.GetType() == typeof(IFS2008_cbbListview))
                {
                    IFS2008_cbbListview _sender = (IFS2008_cbbListview)objTemp;
                    _sender.Text = SelectedIDs[0].ToString();
                    if (!_sender.Visible)
                    {
                        // A hidden combo is shown again once the search has given it a value.
                        _sender.Visible = true;
                    }
                }
                else if (objTemp.GetType() == typeof(IFS2008_TextBox))
                {                    
                    IFS2008_TextBox _sender = (IFS2008_TextBox)objTemp;
                    _sender.Text = SelectedIDs[0].ToString();
                    // The date is looked up in the cached dtTableCTGS. A number not found there
                    // clears txtSoCTGS and returns with the date unchanged.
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
                txtSoCTGS.Focus();
        }
        #endregion

        /// <summary>
        /// The components container is disposed only when disposing is true; base.Dispose runs in
        /// both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
