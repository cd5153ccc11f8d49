/*
 * Handles code lookups for this form: filling combo lists, showing search dialogs, writing a
 * picked code back into the control that asked, and recomputing a detail row's amounts when its
 * tax code is picked. Combo searches go through OpenFrmSearch, which stores the sender in objTemp
 * before showing frmSearch2; the dialog's selection event then lands in frm_SelectedIDs, which
 * reads objTemp. Code text boxes are wired by SetEventForTextBoxMa. F3 leads to OpenFormSearchDM
 * and then frm_SelectChangerEventArgs, both working through m_txtMAcurrent. Opening a category
 * goes through OpenFrmDMByTextOpent, which registers setTextForTextOpent as the grid's shared
 * Setvalue callback. m_tbDTPN is filled both with invoice templates and with the DTPN list, so
 * each reload replaces the other's data.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using IFS.Data;
using IFS2008_Controls;
using IFS;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Diagnostics;

namespace VTHH
{
    public partial class frmXuatKhac : frmCNCT_VTHH_Parent
    {
        #region FORM EVENT
        /// <summary>
        /// Fills the data table of the combo that opened a category form (frm.objOpen), given the
        /// table that form passes back. Most combos named in the switch reload their list from
        /// getDataIFS instead of using dtTable; only other combos get a sorted copy of dtTable. Any
        /// exception, including a missing sort column, is shown as an error dialog.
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
                        // The sort column is "MA_" plus the text after the first underscore of
                        // FormName, so "frmDM_KHO" gives "MA_KHO". With no underscore IndexOf
                        // returns -1 and the whole form name is appended. The column must exist in
                        // dtTable, or setting Sort throws into the catch below.
                        dv.Sort = "MA_" + cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);
                        switch (cbb.Name)
                        {
                            #region NGOAI
                            case "cbbDTPhapNhan":
                                cbb.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case "cbbPTNX":
                                // Payment methods are filtered by the group code held in MA_NPTNX
                                // rather than taken from dtTable.
                                cbb.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
                                break;
                            #endregion
                            #region DAY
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
                                // ToTable materialises the rows in the view's sort order; the copy
                                // keeps the combo from holding the same table the category form
                                // passed in.
                                cbb.dataTable = dv.ToTable().Copy();
                                break;
                                #endregion
                        }
                    }
                    // Plain list combos follow the same scheme as the labelled ones above, with
                    // extra THUE and NVU cases and a different DTTH path.
                    if (frm.objOpen.GetType() == typeof(IFS2008_cbbListview))
                    {
                        IFS2008_cbbListview cbb = (IFS2008_cbbListview)frm.objOpen;
                        DataView dv = new DataView(dtTable);
                        string strMA=cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);
                        // Example: "frmDM_HANGHOA" yields "HANGHOA", which is mapped so that the
                        // sort column becomes "MA_VTU".
                        if (strMA == "HANGHOA")
                        {
                            strMA = "VTU";
                        }
                        dv.Sort = "MA_" + strMA;
                        switch (cbb.Name)
                        {
                            #region NGOAI
                            case "cbbDTPhapNhan":
                                cbb.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case "cbbPTNX":
                                cbb.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
                                break;
                            #endregion
                            #region DAY
                            case "cbbGrid_MA_VTU":
                                cbb.dataTable = getDataIFS.GetDM_HHOA();
                                break;
                            case "cbbGrid_MA_THUE":
                                cbb.dataTable = getDataIFS.GetDM_THUE(false);
                                break;
                            case "cbbGrid_MA_KMCP":
                                cbb.dataTable = getDataIFS.GetDM_KMCP();
                                break;
                            case "cbbGrid_MA_DTTH":
                                // Instead of assigning a table, the DTTH list is rebuilt by
                                // running the grid's cell-enter logic for the current row's
                                // MA_DTTH cell. If the grid has no current row, this throws and
                                // lands in the catch.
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
                            case "cbbGrid_MA_PBAN":
                                cbb.dataTable = getDataIFS.GetDM_PBAN();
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
                                #endregion
                        }
                    }
                }                
               
            }           
            catch (Exception ex)
            {
                alert.showDialog(ex.ToString(),alertStyle.Error);
            }
        }
        /// <summary>
        /// Writes a code chosen elsewhere back into the control that requested it, once the
        /// control's own check (checkValue1 or checkValue) accepts it. A refused code shows a
        /// warning and refocuses the control. For grid combos it may also re-run row calculations.
        /// IFS2008_DataGridView.booAlowCloseForm is set to true at the end, whichever branch ran.
        /// </summary>
        private void setTextForCbb(object sender, string strMa)
        {
            if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
            {
                IFS2008_cbbListview_Label cbb = (IFS2008_cbbListview_Label)sender;
                bool bolSameValue = false;
                // bolSameValue is captured before Text is reassigned, so the PTNX handler still
                // runs when the picked value equals the current text.
                if (cbb.Name == "cbbPTNX" && cbb.Text == strMa)
                {
                    bolSameValue = true;
                }
                if (cbb.checkValue1(strMa))
                {
                    if (bolSameValue)
                    {
                        cbbPTNX_selectedIndexChange(null, null);
                    }
                    cbb.Text = strMa;
                    cbb.Focus();
                }
                else
                {
                    alert.showDialog("Bạn không được phép chọn giá trị này",alertStyle.Warning);
                    cbb.Focus();
                }
            }
            else if (sender.GetType() == typeof(IFS2008_cbbListview))
            {
                IFS2008_cbbListview cbb = (IFS2008_cbbListview)sender;
                if (cbb.checkValue(strMa))
                {
                    cbb.Text = strMa;
                    // Only combos whose names contain "cbbGrid" act as grid editors. After a valid
                    // pick, focus goes to btnDelete and a Tab keystroke is simulated, moving focus
                    // off the editor.
                    if (cbb.Name.Contains("cbbGrid"))
                    {
                        if (cbb.Name == "cbbGrid_MA_VTU" && dgrChiTiet.CurrentCell != null)
                        {
                            // Changing the goods code re-runs the grid's value-changed logic for
                            // the current cell so that dependent columns are refreshed.
                            dgrChiTiet_CellValueChanged(dgrChiTiet, new DataGridViewCellEventArgs(dgrChiTiet.CurrentCell.ColumnIndex, dgrChiTiet.CurrentCell.RowIndex));
                        }
                        // A new tax code triggers a full recomputation of the current row's
                        // amounts, followed by TinhThue and TinhTong.
                        if (cbb.Name == "cbbGrid_MA_THUE")
                        {
                            if (dgrChiTiet.CurrentRow != null)
                            {
                                decimal decSl = 0;
                                decimal decDonGia = 0;
                                decimal decThanhTien = 0;
                                decimal decThanhTien_cb = 0;
                                decimal decThue = 0;
                                decimal decThueTTDB = 0;
                                decimal decThanhTienGoc = 0;
                                decimal decThueXk = 0;
                                decimal decChiPhiKhac = 0;
                                decimal thueXk = 0;
                                decimal thueTTDB = 0;
                                object objMA_THUE = null;
                                DataGridViewRow dgr = dgrChiTiet.CurrentRow;                                
                                
                                objMA_THUE = dgr.Cells["MA_THUE"].Value;
                                decThue =  0;
                                bool bolVAT_TTIEP = false;
                                // The chosen code is looked up in _cboDM_THUE's table, where
                                // VAT_TTIEP says whether DON_GIA1 already includes tax. The
                                // MA_THUE cell must hold a value, since ToString is called on it.
                                DataRow[] arrRow = _cboDM_THUE.dataTable.Select("MA_THUE = '" + objMA_THUE.ToString() + "'");
                                if (arrRow.Length > 0)
                                    bolVAT_TTIEP = ConvertIFS.ToBoolean(arrRow[0]["VAT_TTIEP"].ToString());
                                // This read is skipped when no tax row matched, leaving the rate
                                // at 0.
                                if (arrRow.Length > 0)
                                    decThue = ConvertIFS.ToDecimal(arrRow[0]["THUE_XUAT"].ToString());
                                // SO_LUONG, DON_GIA1 and, later, THUEXUATNK, THUETTDB, TYLE_CK and
                                // CPHI_KHAC are read with thousand separators stripped. ToString
                                // is called on each cell's Value, so all these cells must hold a
                                // value.
                                decSl = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgr.Cells["SO_LUONG"].Value.ToString()));
                                decDonGia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgr.Cells["DON_GIA1"].Value.ToString()));
                                decThanhTien = decSl * decDonGia;
                                decThanhTienGoc = decThanhTien_cb = decThanhTien;
                                if (bolVAT_TTIEP)
                                {
                                    // Strips tax from a tax-inclusive price: 10 units at 110 give
                                    // 1100, and at a 10% rate 1100*100/110 = 1000. When VAT_TTIEP
                                    // is false, the pre-tax amount stays 1100. Both paths leave
                                    // decThanhTien_cb equal to decThanhTienGoc.
                                    decThanhTienGoc = (decThanhTien * 100) / (100 + decThue);
                                    decThanhTien_cb = decThanhTienGoc;
                                }
                                else
                                {
                                    decThanhTienGoc = decThanhTien;
                                    decThanhTien_cb = decThanhTienGoc;
                                }
                                //Ngoại Tệ
                                if (chkNgoaiTe.Checked)
                                {
                                    // Foreign-currency rows are converted with the rate in
                                    // txtTyGiaTT, so every later percentage applies to the
                                    // converted amount; 1000 at rate 2 becomes 2000.
                                    decimal decTyGia = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                                    decThanhTien = decThanhTien * decTyGia;
                                    decThanhTienGoc = decThanhTienGoc * decTyGia;
                                    decThanhTien_cb = decThanhTien_cb * decTyGia;
                                }
                                //XNK
                                if (chkXuatNhapKhau.Checked)
                                {
                                    // Export and special-consumption tax are percentages of the
                                    // gross amount decThanhTien, not of the pre-tax amount; on
                                    // 1100 at 5%, each is 55. When the import/export box is
                                    // unchecked, both stay 0 and their cells are left untouched.
                                    decThueXk = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgr.Cells["THUEXUATNK"].Value.ToString()));
                                    decThueTTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgr.Cells["THUETTDB"].Value.ToString()));
                                    thueXk = (decThanhTien * decThueXk) / 100;
                                    thueTTDB = (decThanhTien * decThueTTDB) / 100;
                                    dgr.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly((decThanhTien * decThueXk) / 100);
                                    dgr.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly((decThanhTien * decThueTTDB) / 100);
                                    
                                }
                                //Chiết khấu
                                decimal dectyLeCK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgr.Cells["TYLE_CK"].Value.ToString()));
                                // The discount is also a percentage of the gross amount: TYLE_CK 5
                                // on 1100 gives 55, which is written to TIEN_CK.
                                decimal tiencuaCK = (decThanhTien * dectyLeCK) / 100;
                                dgr.Cells["TIEN_CK"].Value = tinhtongCellReadOnly((decThanhTien * dectyLeCK) / 100);

                                // TIEN_HANG keeps the gross amount, which includes tax when
                                // VAT_TTIEP is set, while the cost or sale total below starts from
                                // the pre-tax amount.
                                dgr.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(decThanhTien);

                                decChiPhiKhac = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgr.Cells["CPHI_KHAC"].Value.ToString()));
                                // TinhThue runs on the current row after TIEN_HANG and TIEN_CK are
                                // written, so it sees the new values.
                                TinhThue(dgrChiTiet, dgrChiTiet.CurrentCell.RowIndex, 0);

                                // NHAP_XUAT 'N' stores the total in TIEN_VON; any other value
                                // stores it in TIEN_BAN. Example: pre-tax 1000, no import/export
                                // taxes, other costs 20 and discount 55 give 1000 + 20 - 55 = 965.
                                if (NHAP_XUAT == 'N')
                                {
                                    decThanhTienGoc = decThanhTienGoc + thueXk + thueTTDB + decChiPhiKhac-tiencuaCK;
                                    dgr.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(decThanhTienGoc);
                                }
                                else
                                {
                                    decThanhTien_cb = decThanhTien_cb + thueXk + thueTTDB + decChiPhiKhac-tiencuaCK;
                                    dgr.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(decThanhTien_cb);
                                }
                                // Tổng tiền các cột
                                TinhTong();
                            }
                        }
                        btnDelete.Focus();
                        // Virtual key 0x9 is Tab, and the second call with flag 0x0002 releases
                        // it, so together the pair sends one Tab keystroke to the focused control.
                        keybd_event(0x9, 0, 0, (UIntPtr)0);
                        keybd_event(0x9, 0, 0x0002, (UIntPtr)0);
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
                // The text box is written without any check, unlike in the combo branches.
                txt.Text = strMa;
                if (txt.FormName == "frmDM_CTGS")
                {
                    // The date comes from the DM_CTGS row whose SO_CTGS matches txtSoCTGS's text;
                    // when nothing matches, txtNgayCTGS is left unchanged.
                    DataRow[] arrRows = GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text +"'");
                    if (arrRows.Length > 0)
                    {
                        txtNgayCTGS.Text = arrRows[0]["NGAY_CTGS"].ToString();
                    }
                }
                txt.Focus();
            }
            IFS2008_DataGridView.booAlowCloseForm = true;
        } 
        /// <summary>
        /// Opens the modal frmSearch2 listing codes and names for the sender's category. The sender
        /// is kept in objTemp so that frm_SelectedIDs, raised by the dialog, knows which control to
        /// fill. Combos supply a two-column copy of their own table; text boxes query the table
        /// named by their FormName; read-only text boxes open nothing.
        /// </summary>
        private void OpenFrmSearch(object sender)
        {
            string tableName = "";
            string _ma = "";
            string _ten = "";
            objTemp = sender;
            DataTable dtTemp =new DataTable();
            if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
            {
                IFS2008_cbbListview_Label cbb = (IFS2008_cbbListview_Label)sender;
                dtTemp = cbb.dataTable.Copy();
                // Columns are removed from the end down to index 2, keeping only the first two for
                // the search grid. The combo's own table is untouched because this is a copy.
                if (dtTemp.Columns.Count > 2)
                {
                    for (int i = dtTemp.Columns.Count - 1; i > 1; i--)
                    {
                        dtTemp.Columns.RemoveAt(i);
                    }
                }
                // FormName minus its first three characters is the table name, and from its third
                // character on is the column suffix: "frmDM_KHO" gives table "DM_KHO", code
                // "MA_KHO" and name "TEN_KHO". FormName must be at least five characters long, or
                // Substring throws.
                tableName = cbb.FormName.Substring(3);
                _ma = "MA" +tableName.Substring(2);
                _ten = "TEN" + tableName.Substring(2);
            }
            if (sender.GetType() == typeof(IFS2008_cbbListview))
            {
                IFS2008_cbbListview cbb = (IFS2008_cbbListview)sender;
                dtTemp = cbb.dataTable.Copy();
                if (dtTemp.Columns.Count > 2)
                {
                    for (int i = dtTemp.Columns.Count - 1; i > 1; i--)
                    {
                        dtTemp.Columns.RemoveAt(i);
                    }
                }
                tableName = cbb.FormName.Substring(3);
                _ma = "MA" + tableName.Substring(2);
                _ten = "TEN" + tableName.Substring(2);
            }
            else if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                if (txt.ReadOnly)
                {
                    return;
                }
                tableName = txt.FormName.Substring(3);
                _ma = "MA" + tableName.Substring(2);
                _ten = "TEN" + tableName.Substring(2);
                // The voucher table uses SO_CTGS and NGAY_CTGS as its code and name columns.
                if (tableName == "DM_CTGS")
                {
                    _ma = "SO" + tableName.Substring(2);
                    _ten = "NGAY" + tableName.Substring(2);
                }
                // Selects just the two columns, ordered by code, with identifiers double-quoted so
                // their case is kept.
                dtTemp = m_getData.GetDataTableBySql("select \"" + _ma + "\" ,\"" + _ten + "\" from \"" + tableName + "\" order by\"" + _ma + "\"");
            }
            // These renames happen after dtTemp is built, so they change only the keys used for
            // captions, widths and the column names passed to frmSearch2.
            if (_ma == "MA_HANGHOA")
            {
                _ma = "MA_VTU";
            }
            if (_ma == "MA_LOAIKHOAN2") 
            {
                _ma = "MA_LOAIKHOAN";
            }
            Hashtable htFields = new Hashtable();
            // Captions come from the shared header table m_htHeaderDgr_vi when it holds a
            // non-empty entry; otherwise the column name itself is shown.
            if (frmParent.m_htHeaderDgr_vi != null && frmParent.m_htHeaderDgr_vi .Contains(_ma) && frmParent.m_htHeaderDgr_vi[_ma].ToString() != "")
            {
                htFields.Add(_ma, frmParent.m_htHeaderDgr_vi[_ma].ToString());
            }
            else
            {
                htFields.Add(_ma,_ma);
            }
            if (_ten =="TEN_HANGHOA")
            {
                _ten = "TEN_VTU";
            }
            if (_ten =="TEN_LOAIKHOAN2")
            {
                _ten = "TEN_LOAIKHOAN";
            }
            if (frmParent.m_htHeaderDgr_vi[_ten] != null && frmParent.m_htHeaderDgr_vi[_ten].ToString() != "")
            {
                htFields.Add(_ten, frmParent.m_htHeaderDgr_vi[_ten].ToString());
            }
            else
            {
                htFields.Add(_ten, _ten);
            }
            
            // The code column is 100 wide and the name column 250.
            Hashtable htWidth = new Hashtable();
            htWidth.Add(_ma, 100);
            htWidth.Add(_ten, 250);
            frmSearch2 frm = new frmSearch2(dtTemp, htFields, htWidth, _ma,_ten);
            try
            {
                // The form is freshly created, so after the removal and the add below it has
                // exactly one subscription; the empty catch ignores any error from the removal.
                frm.SelectChangerEventArgs -= new SelectChangerEventHandler(frm_SelectedIDs);
            }
            catch (Exception ex)
            {
            	
            }
            
            
               frm.SelectChangerEventArgs += new SelectChangerEventHandler(frm_SelectedIDs);
            // ShowDialog blocks until the search form closes.
            frm.ShowDialog();
          
        }
        /// <summary>
        /// Receives the search dialog's selection and writes its first ID into the control that
        /// OpenFrmSearch saved in objTemp. An empty selection only moves focus to txtSoCTGS.
        /// </summary>
        private void frm_SelectedIDs(System.Collections.ArrayList SelectedIDs)
        {
            if (SelectedIDs.Count > 0)
            {
                if (objTemp.GetType() == typeof(IFS2008_cbbListview_Label))
                {
                    ((IFS2008_cbbListview_Label)objTemp).Text = SelectedIDs[0].ToString();
                }
                if (objTemp.GetType() == typeof(IFS2008_cbbListview))
                {
                    IFS2008_cbbListview cbb = (IFS2008_cbbListview)objTemp;
                    cbb.Text = SelectedIDs[0].ToString();
                    // A grid combo may be hidden when this runs, so it is made visible again to
                    // show the chosen code.
                    if (!cbb.Visible)
                    {
                        cbb.Visible = true;
                    }
                }
                else if (objTemp.GetType() == typeof(IFS2008_TextBox))
                {
                    Control txt = (IFS2008_TextBox)objTemp;
                    txt.Text = SelectedIDs[0].ToString();
                    // The column to search is the text box name minus "txt". txtSoCTGS maps to
                    // SO_CTGS and reloads the voucher table. A name containing MA_MAUHDON loads
                    // invoice templates into dtTableCTGS. Any other name searches whatever
                    // dtTableCTGS already holds.
                    string strColumn = txt.Name.Replace("txt", "");
                    if (strColumn == "SoCTGS")
                    {
                        strColumn = "SO_CTGS";
                        dtTableCTGS = GetDM_CTGS();
                    }
                    else if(strColumn.Contains("MA_MAUHDON"))
                    {
                        dtTableCTGS = GetDM_MAUHDON();
                        
                    }
                    DataRow[] arrRows = dtTableCTGS.Select(strColumn + " = '" + SelectedIDs[0].ToString() + "'");
                    // When no row matches, txtSoCTGS is cleared and the method stops. A match
                    // fills txtNgayCTGS only when the row's table has a NGAY_CTGS column.
                    if (arrRows.Length == 0)
                    {
                        txtSoCTGS.Text = "";
                        return;
                    }
                    else if (arrRows[0].Table.Columns.Contains("NGAY_CTGS"))
                        txtNgayCTGS.Text = arrRows[0]["NGAY_CTGS"].ToString();
                    
                    
                }
            }
            else
            {
                txtSoCTGS.Focus();
            }
            
        }
        #endregion
        #region SUA GIA VON
        /// <summary>
        /// Ticking the box makes the DGIA_VON and GIA_VON columns editable; unticking it locks them
        /// again.
        /// </summary>
        private void chkSUAGIAVON_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSUAGIAVON.Checked)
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
        #endregion
        #region WBS / DONG TIEN
        /// <summary>
        /// Wires a code text box to this form's handlers, one flag per handler. Events are added
        /// with +=, so calling this twice with the same flag subscribes twice, while kpFunc and
        /// openForm are assigned, so a second call replaces them. kpFunc leads to the search dialog
        /// and openForm to the category form.
        /// </summary>
        private void SetEventForTextBoxMa(IFS2008_TextBox txt, bool CheckOnkeyTabSender, bool MouseDoubleClick, bool GotFocus, bool LostFocus, bool kpFunc, bool openForm)
        {
            if (CheckOnkeyTabSender)
            {
                txt.CheckOnkeyTabSender += new CheckOnkeyTabSender(txtMA_CheckOnkeyTabSender);
            }
            if (MouseDoubleClick)
            {
                txt.MouseDoubleClick += new MouseEventHandler(txtMA_DTPN_MouseDoubleClick);
            }
            if (GotFocus)
            {
                txt.GotFocus += new EventHandler(txtMA_DTPN_GotFocus);
            }
            if (LostFocus)
            {
                txt.LostFocus += new EventHandler(txtMA_DTPN_LostFocus);
            }
            if (kpFunc)
            {
                txt.kpFunc = new IFS2008_TextBox.keyPressFunc(OpenFrmSearchForTextOpent);
            }
            if (openForm)
            {
                txt.openForm = new IFS2008_TextBox.openFormHandle(OpenFrmDMByTextOpent);
            }
        }
        /// <summary>
        /// Handles a selection from the template search dialog opened by OpenFormSearchDM and
        /// writes it into m_txtMAcurrent. An empty selection clears the box; otherwise the first ID
        /// is written and keyPressActive is set back to true.
        /// </summary>
        void frm_SelectChangerEventArgs(ArrayList SelectedIDs)
        {
            if (SelectedIDs.Count == 0)
            {
                if (m_txtMAcurrent != null)
                {
                    m_txtMAcurrent.Text = "";
                }
            }
            else
            {
                if (m_txtMAcurrent != null)
                {
                    m_txtMAcurrent.Text = SelectedIDs[0].ToString();
                    m_txtMAcurrent.keyPressActive = true;
                }
                // Boxes whose names contain MaDTPN also run FillDTPN against m_tbDTPN.
                // m_txtMAcurrent must be non-null at this point.
                if (m_txtMAcurrent.Name.Contains("MaDTPN"))
                {
                    if (SelectedIDs != null && SelectedIDs.Count > 0)
                        FillDTPN(SelectedIDs[0].ToString());
                }
            }
        }
        /// <summary>
        /// Asks whether to open the category when the list has no data; only Yes returns true.
        /// </summary>
        private bool ShowMessageOpenDM()
        {
            DialogResult dlr= alert.showDialog("Chưa có dữ liệu bạn có muốn mở danh mục không ?", alertStyle.YesNo);
            if (dlr == System.Windows.Forms.DialogResult.Yes)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Records the double-clicked box as m_txtMAcurrent. The category form opened is taken from
        /// txtMA_MAUHDON's FormName, not the sender's, and only when the sender's FormName contains
        /// "frm".
        /// </summary>
        private void txtMA_DTPN_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            m_txtMAcurrent = (IFS2008_TextBox)sender;
            
            if (m_txtMAcurrent.FormName.Contains("frm"))
            {
                OpenFrmDM(sender, txtMA_MAUHDON.FormName);
            }
        }
        private void txtMA_DTPN_GotFocus(object sender, EventArgs e)
        {
            string strName = ((IFS2008_TextBox)sender).Name;
            // Boxes whose names contain one of these fragments can also open their category, so
            // their hint adds F9 and double-click; others show only the F3 search hint. The
            // LostFocus handler below clears the hint.
            if (strName.Contains("DTPN") || strName.Contains("MAKHOBAC") || strName.Contains("MA_DAN") || strName.Contains("MA_KHOBAC") || strName.Contains("CTMT") || strName.Contains("txtMANVON_BK"))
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
        private void OpenFrmSearchForTextOpent(object sender)
        {
            OpenFormSearchDM(sender);          
        }

        /// <summary>
        /// Search entry point for code text boxes. It sets m_txtMAcurrent and reloads invoice
        /// templates into m_tbDTPN on every call. GetDTPN fills the same field, so whichever ran
        /// last decides what FillDTPN searches. Only boxes whose names contain MA_MAUHDON open a
        /// dialog.
        /// </summary>
        private void OpenFormSearchDM(object sender)
        {
            if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                m_txtMAcurrent = txt;
                string strName = txt.Name;
                Hashtable htFields = new Hashtable();
                Hashtable htWidth = new Hashtable();
                m_tbDTPN = GetDM_MAUHDON();
                if (strName.Contains("MA_MAUHDON"))
                {
                    // With no templates, the user is offered the category form. keyPressActive is
                    // turned off before the form opens; setTextForTextOpent or
                    // frm_SelectChangerEventArgs turns it back on.
                    if (m_tbDTPN.Rows.Count == 0)
                    {
                        if (ShowMessageOpenDM())
                        {
                            txt.keyPressActive = false;
                            OpenFrmDMByTextOpent(sender, txt.FormName);
                        }
                        return;
                    }
                    // Both columns get width 50.
                    htFields.Add("MA_MAUHDON", "Ký hiệu mẫu hóa đơn");
                    htFields.Add("TEN_MAUHDON", "Mẫu hóa đơn");
                    htWidth.Add("MA_MAUHDON", 50);
                    htWidth.Add("TEN_MAUHDON", 50);
                    DataTable dtTemp = m_tbDTPN.Copy();
                    if (dtTemp.Columns.Count > 2)
                    {
                        for (int i = dtTemp.Columns.Count - 1; i > 1; i--)
                        {
                            dtTemp.Columns.RemoveAt(i);
                        }
                    }
                    frmSearch2 frm = new frmSearch2(dtTemp, htFields, htWidth, "MA_MAUHDON", "TEN_MAUHDON");
                    // The dialog's list-item event opens the template category through
                    // frm_ListItemEventArgs, and its selection event fills m_txtMAcurrent through
                    // frm_SelectChangerEventArgs.
                    frm.ListItemEventArgs += new ListItemEventHandler(frm_ListItemEventArgs);
                    frm.SelectChangerEventArgs += new SelectChangerEventHandler(frm_SelectChangerEventArgs);
                    frm.ShowDialog();
                
                }
            }
        }
        /// <summary>
        /// Opens the category form named by the text box's FormName and, when DM_DelegateJump is
        /// set, hands it the current code. It then registers setTextForTextOpent as the grid's
        /// shared Setvalue callback for returning a chosen code. For a sender that is not a text
        /// box, the form name stays empty. Errors go to ExceptionHandler.Process.
        /// </summary>
        private void OpenFrmDMByTextOpent(object sender, string strFormName)
        {
            try
            {
                string  strForm = "";
                string strMa = "";
                if (sender.GetType() == typeof(IFS2008_TextBox))
                {
                    IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                    strForm = txt.FormName;
                    strMa = txt.Text.Trim();
                }
                // frmDM_NTE opens frmDM_TTE instead.
                if (strForm == "frmDM_NTE")
                {
                    strForm = "frmDM_TTE";
                }
                DANHMUC .frmDANHMUC_Parent.OpenFormByName(strForm,frmParentDM,sender);
              

                if (DANHMUC.frmDANHMUC_Parent.DM_DelegateJump != null)
                {
                    DANHMUC.frmDANHMUC_Parent.DM_DelegateJump(sender, strMa);
                }
                


                // Setvalue is static, so this replaces whatever callback was registered before;
                // the assignment happens after the category form has been opened.
                IFS2008_DataGridView.Setvalue = new IFS2008_DataGridView.DlgSetValue(setTextForTextOpent);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Process(ex);
            }
        }
        /// <summary>
        /// Callback through which a category form returns a code. It sets the text and re-enables
        /// keyPressActive. For DTPN boxes it also reloads the DTPN list and runs FillDTPN, then it
        /// focuses the box.
        /// </summary>
        private void setTextForTextOpent(object sender, string strMa)
        {
            // A value equal to the text a Bitmap produces through ToString is ignored, so nothing
            // is written.
            if (strMa.Equals("System.Drawing.Bitmap") == true)
            {
                return;
            }
            if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox txt = (IFS2008_TextBox)sender;

                txt.keyPressActive = true;
                string txtName = txt.Name;
                
                txt.Text = strMa;
                
                if (txtName.Contains("DTPN"))
                {

                    GetDTPN();

                    m_txtMAcurrent = txt;
                    FillDTPN(txt.Text);


                }

                txt.Focus();

            }
        }
        /// <summary>
        /// Looks for the m_tbDTPN row whose trimmed MA_DTPN equals the trimmed argument, so " A01"
        /// matches "A01"; the comparison is case-sensitive, and the loop stops at the first match.
        /// </summary>
        private void FillDTPN(string strmaDTPN)
        {
            DataRow dr = null;
            foreach (DataRow row in m_tbDTPN.Rows)
            {

                if (row["MA_DTPN"].ToString().Trim() == strmaDTPN.Trim())
                {
                    dr = row;
                    return;
                }
            }

        }
        /// <summary>
        /// Opens the MAUHDON category on frmParentDM and then reloads the templates. Does nothing
        /// when frmParentDM is null; errors go to ExceptionHandler.Process.
        /// </summary>
        private void frm_ListItemEventArgs()
        {
            if (frmParentDM != null)
            {
                try
                {
                    DANHMUC.frmDANHMUC_Parent.OpenFormByName("frmDM_MAUHDON", frmParentDM);
                    GetDM_MAUHDON();
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Process(ex);
                }
            }
        }
        #region threadGetDM_CC
        /// <summary>
        /// Reloads DM_DTPN and rebuilds m_stListDTPN, keyed by the trimmed upper-case code with the
        /// trimmed original as value. Codes that differ only in case or surrounding spaces keep the
        /// first row, so "a01 " and "A01" share the key "A01". GetDM_DTPN runs outside the try, so
        /// its errors are not routed to ExceptionHandler.
        /// </summary>
        private void GetDTPN()
        {
            GetDM_DTPN();
            try
            {
                m_tbDTPN = dtDM_DTPN;
                m_stListDTPN.Clear();
                foreach (DataRow r in m_tbDTPN.Rows)
                {
                    if (m_stListDTPN.Contains(r["MA_DTPN"].ToString().Trim().ToUpper()))
                        continue;
                    else
                        m_stListDTPN.Add(r["MA_DTPN"].ToString().Trim().ToUpper(), r["MA_DTPN"].ToString().Trim());
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Process(ex);
            }
        }

        private DataTable GetDM_DTPN()
        {
            // Loads only rows with a non-empty, non-null PARENT, using PostgreSQL's NOTNULL form
            // and quoted identifiers; the result is kept in dtDM_DTPN as well as returned.
            string strSQL = "SELECT * FROM \"DM_DTPN\" WHERE \"PARENT\" <> '' AND \"PARENT\" notnull ;";
            dtDM_DTPN = m_getData.GetDataTableBySql(strSQL);
            return dtDM_DTPN;
        }
        #endregion
        #endregion
        /// <summary>
        /// On explicit disposal, releases the components container, then lets the base form dispose
        /// the rest.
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
