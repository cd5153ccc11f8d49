/*
 * Fills the lookup combos and code text boxes of this goods-issue form, validates what the user
 * picks in them, and writes the picked codes back into the form and the detail grid. Lookup data
 * comes either from a getDataIFS reload chosen by control name or from a sorted copy of a supplied
 * table. OpenFrmSearch and OpenFormSearchDM open a two-column frmSearch2 dialog. Its selection
 * returns through an event to frm_SelectedIDs or frm_SelectChangerEventArgs, which rely on the
 * fields objTemp and m_txtMAcurrent being set first. Picking a tax code on a grid row also
 * recomputes that row's goods, discount, duty, cost or sale amounts and then the totals.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IFS;
using IFS.Data;
using IFS2008_Controls;
using Control = System.Windows.Forms.Control;
using IFS2008_DataAccess;
using DANHMUC;
using Point = System.Drawing.Point;

namespace VTHH
{
    public partial class frmXuatBan : frmCNCT_VTHH_Parent
    {
        #region Init()

        /// <summary>
        /// Loads the data source for the control held in the sender's objOpen. The type checks use
        /// exact GetType equality, so a subclass of either combo type is left untouched. Any
        /// exception, including a cast failure when sender is not a frmParent, is shown as its full
        /// text in an error dialog instead of propagating.
        /// </summary>
        private void setDataForCbb(object sender, DataTable dtTable)
        {
            try
            {
                frmParent cbb = (frmParent)sender;
                if (cbb.objOpen != null)
                {
                    #region IFS2008_cbbListview_Label
                    if (cbb.objOpen.GetType() == typeof(IFS2008_cbbListview_Label))
                    {
                        IFS2008_cbbListview_Label objTemp = (IFS2008_cbbListview_Label)cbb.objOpen;
                        DataView dv = new DataView(dtTable);
                        // The sort column is MA_ plus whatever follows the first underscore of
                        // FormName: "frmDM_KHO" sorts by "MA_KHO". With no underscore, IndexOf
                        // returns -1 and the whole FormName is used. Sort is set before the
                        // switch, so a dtTable without that column throws here even for the named
                        // cases below.
                        dv.Sort = "MA_" + objTemp.FormName.Substring(objTemp.FormName.IndexOf('_') + 1);
                        // Named combos ignore dtTable and reload their own catalog from
                        // getDataIFS. Only unnamed ones get a detached copy of the sorted view.
                        switch (objTemp.Name)
                        {
                            case "cbbDTPhapNhan":
                                objTemp.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case "cbbPTNX":
                                objTemp.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
                                break;
                            case "cbbGrid_MA_VTU":
                                objTemp.dataTable = getDataIFS.GetDM_HHOA();
                                break;
                            case "cbbGrid_MA_KMCP":
                                objTemp.dataTable = getDataIFS.GetDM_KMCP();
                                break;
                            case "cbbGrid_MA_DTTH":
                                objTemp.dataTable = getDataIFS.GetDM_DTTH();
                                break;
                            case "cbbGrid_MA_DTPN":
                                objTemp.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case "cbbGrid_MA_NVON":
                                objTemp.dataTable = getDataIFS.GetDM_NVON();
                                break;
                            case "cbbGrid_MA_CHUONG":
                                objTemp.dataTable = getDataIFS.GetDM_CHUONG();
                                break;
                            case "cbbGrid_MA_PBAN":
                                objTemp.dataTable = getDataIFS.GetDM_PBAN();
                                break;
                            case "cbbGrid_MA_LOAIKHOAN":
                                objTemp.dataTable = getDataIFS.GetDM_LOAIKHOAN();
                                break;
                            case "cbbGrid_MA_CPXD":
                                objTemp.dataTable = getDataIFS.GetDM_CPXD();
                                break;                           
                            default:
                                // ToTable materialises the rows in sort order, and Copy gives the
                                // combo a table that does not share row objects with dtTable.
                                objTemp.dataTable = dv.ToTable().Copy();
                                break;
                        }
                    }
                    #endregion
                    #region IFS2008_cbbListview  
                    if (cbb.objOpen.GetType() == typeof(IFS2008_cbbListview))
                    {
                        IFS2008_cbbListview objTemp = (IFS2008_cbbListview)cbb.objOpen;
                        DataView dv = new DataView(dtTable);
                        // Same sort-column rule as above, except that the HANGHOA catalog is keyed
                        // by MA_VTU, so its suffix is remapped before building the sort name.
                        string Temp = objTemp.FormName.Substring(objTemp.FormName.IndexOf('_') + 1);
                        if (Temp == "HANGHOA")
                        {
                            Temp = "VTU";
                        }
                        dv.Sort = "MA_" + Temp;
                        switch (objTemp.Name)
                        {
                            case "cbbDTPhapNhan":
                                objTemp.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case "cbbPTNX":
                                objTemp.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
                                break;
                            case "cbbGrid_MA_VTU":
                                objTemp.dataTable = getDataIFS.GetDM_HHOA();
                                break;
                            case "cbbGrid_MA_THUE":
                                objTemp.dataTable = getDataIFS.GetDM_THUE(false);
                                break;
                            case "cbbGrid_MA_KMCP":
                                objTemp.dataTable = getDataIFS.GetDM_KMCP();
                                break;
                            case "cbbGrid_MA_DTTH":
                                // This case assigns no table. It re-runs the MA_DTTH cell-enter
                                // handler for the grid's current row, which needs
                                // dgrChiTiet.CurrentRow to be non-null; otherwise the exception
                                // lands in the catch.
                                dgrChiTiet_CellEnter_ColumnMA_DTTH(dgrChiTiet, new DataGridViewCellEventArgs(dgrChiTiet.Columns["MA_DTTH"].Index, dgrChiTiet.CurrentRow.Index));
                                break;
                            case "cbbGrid_MA_DTPN":
                                objTemp.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case "cbbGrid_MA_NVON":
                                objTemp.dataTable = getDataIFS.GetDM_NVON();
                                break;
                            case "cbbGrid_MA_CHUONG":
                                objTemp.dataTable = getDataIFS.GetDM_CHUONG();
                                break;
                            case "cbbGrid_MA_PBAN":
                                objTemp.dataTable = getDataIFS.GetDM_PBAN();
                                break;
                            case "cbbGrid_MA_LOAIKHOAN":
                                objTemp.dataTable = getDataIFS.GetDM_LOAIKHOAN();
                                break;
                            case "cbbGrid_MA_CPXD":
                                objTemp.dataTable = getDataIFS.GetDM_CPXD();
                                break;
                            case "cbbGrid_MA_NVU":
                                objTemp.dataTable = getDataIFS.GetDM_NVU();
                                break;
                            default:
                                objTemp.dataTable = dv.ToTable().Copy();
                                break;
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                alert.showDialog(ex.ToString(), alertStyle.Error);
            }
        }

        /// <summary>
        /// Writes a code chosen from a catalog back into the control that requested it. Combo
        /// values must pass the control's own check; text boxes accept any value. The shared flag
        /// at the end is set on every path, including the rejected ones.
        /// </summary>
        private void setTextForCbb(object sender, string strMa)
        {
            //set gia tri cbb vao o tuong ung
            if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
            {
                IFS2008_cbbListview_Label objTemp = (IFS2008_cbbListview_Label)sender;
                // Records whether cbbPTNX is being re-picked with the code it already shows. In
                // that case cbbPTNX_selectedIndexChange is invoked directly, before Text is
                // assigned, so the dependent logic still runs for an unchanged value.
                bool chonLaiPTNX = false;
                if (objTemp.Name == "cbbPTNX")
                {
                    if (objTemp.Text == strMa)
                        chonLaiPTNX = true;
                }
                if (objTemp.checkValue1(strMa))
                {
                    if (chonLaiPTNX)
                        cbbPTNX_selectedIndexChange(null, null);
                    objTemp.Text = strMa;
                    objTemp.Focus();
                }
                else
                {
                    alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.Warning);
                    objTemp.Focus();
                }
            }
            else if (sender.GetType() == typeof(IFS2008_cbbListview))
            {
                IFS2008_cbbListview objTemp = (IFS2008_cbbListview)sender;
                if (objTemp.checkValue(strMa))
                {
                    objTemp.Text = strMa;
                    // Only grid-hosted combos, whose names contain cbbGrid, trigger row
                    // recalculation and leave the cell. Other combos just keep focus.
                    if (objTemp.Name.Contains("cbbGrid"))
                    {
                        if (objTemp.Name == "cbbGrid_MA_VTU")
                        {
                            // Picking an item code replays the grid's CellValueChanged for the
                            // current cell, so item-dependent columns refresh as if the user had
                            // typed the code.
                            if (dgrChiTiet.CurrentCell != null)
                                dgrChiTiet_CellValueChanged(dgrChiTiet, new DataGridViewCellEventArgs(dgrChiTiet.CurrentCell.ColumnIndex, dgrChiTiet.CurrentCell.RowIndex));
                        }

                        if (objTemp.Name == "cbbGrid_MA_THUE")
                        {
                            if (dgrChiTiet.CurrentRow != null)
                            {
                                // Recomputes the current row's money columns after its tax code
                                // changes. Worked case: SO_LUONG 10 and DON_GIA1 110,000 give
                                // TienHang 1,100,000. With a VAT-inclusive tax of 10, the net is
                                // 1,000,000. With TYLE_CK 2 and no duties or other costs, TIEN_CK
                                // is 22,000, and TIEN_VON, on a receipt, is 1,000,000 - 22,000 =
                                // 978,000.
                                decimal SoLuong, DonGia1, TienHang, TienVon, TienHangQuyDoi, TienCK, TienBan, tyleCK, TienThueNK, TienThueTTDB;
                                SoLuong = 0;
                                DonGia1 = 0;
                                TienHang = 0;
                                tyleCK = 0;
                                TienVon = 0;
                                TienHangQuyDoi = 0;
                                TienCK = 0;
                                TienBan = 0;
                                TienThueNK = 0;
                                TienThueTTDB = 0;
                                object MA_THUE;
                                decimal THUE_XUAT = 0;
                                decimal TIEN_CPHI = 0;
                                bool VAT_TTIEP = false;
                                DataRow[] r = null;
                                DataGridViewRow dr = dgrChiTiet.CurrentRow;
                                MA_THUE = dr.Cells["MA_THUE"].Value;
                                THUE_XUAT = 0;
                                VAT_TTIEP = false;
                                // The tax code is embedded in a quoted filter string. When no
                                // catalog row matches, VAT_TTIEP stays false and THUE_XUAT stays
                                // 0, so the entered amount is taken as already net of VAT.
                                r = _cboDM_THUE.dataTable.Select("MA_THUE = '" + MA_THUE.ToString() + "'");
                                if (r.Length > 0)
                                {
                                    VAT_TTIEP = ConvertIFS.ToBoolean(r[0]["VAT_TTIEP"].ToString());
                                    THUE_XUAT = ConvertIFS.ToDecimal(r[0]["THUE_XUAT"].ToString());
                                }
                                // Every cell read in this block goes through Value.ToString, so
                                // SO_LUONG, DON_GIA1, TYLE_CK, CPHI_KHAC and, on import/export,
                                // the duty-rate cells must hold non-null values. Thousands
                                // separators are stripped before conversion.
                                SoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["SO_LUONG"].Value.ToString()));
                                DonGia1 = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["DON_GIA1"].Value.ToString()));
                                TienHang = SoLuong * DonGia1;
                                TienVon = TienHang;
                                TienBan = TienHang;
                                TienHangQuyDoi = TienHang;
                                if (VAT_TTIEP) //tinh VAT truoc
                                {
                                    // Backs VAT out of a tax-inclusive amount: 1,100,000 × 100 /
                                    // (100 + 10) = 1,000,000. TienHangQuyDoi keeps the gross
                                    // figure.
                                    TienVon = TienHang * 100 / (100 + THUE_XUAT);
                                    TienBan = TienVon;
                                }
                                else
                                {
                                    TienVon = TienHang;
                                    TienBan = TienVon;
                                }

                                if (chkNgoaiTe.Checked)
                                {
                                    // In foreign-currency mode the gross, cost and sale amounts
                                    // are all scaled by the rate in txtTyGiaTT. TIEN_HANG is
                                    // therefore written in converted currency, while TienHang
                                    // itself stays unconverted.
                                    decimal TyGiaCT = ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                                    TienHangQuyDoi = TienHangQuyDoi * TyGiaCT;
                                    TienVon = TienVon * TyGiaCT;
                                    TienBan = TienBan * TyGiaCT;
                                }

                                // Import and excise duty are percentages of the gross converted
                                // amount TienHangQuyDoi, not of the VAT-net amount. For example,
                                // 1,000,000 at 5 gives 50,000.
                                if (chkXuatNhapKhau.Checked)
                                {
                                    decimal tyleTNK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["THUEXUATNK"].Value.ToString()));
                                    decimal tyleTTDB = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["THUETTDB"].Value.ToString()));
                                    TienThueNK = TienHangQuyDoi * tyleTNK / 100;
                                    TienThueTTDB = TienHangQuyDoi * tyleTTDB / 100;
                                    dr.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(TienHangQuyDoi * tyleTNK / 100);
                                    dr.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(TienHangQuyDoi * tyleTTDB / 100);
                                }
                                tyleCK = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["TYLE_CK"].Value.ToString()));
                                // The discount is also taken on gross TienHangQuyDoi. For
                                // example, 1,000,000 at a TYLE_CK of 2 gives 20,000, which is later
                                // subtracted from cost or sale.
                                TienCK = TienHangQuyDoi * tyleCK / 100;
                                dr.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(TienHangQuyDoi * tyleCK / 100);
                                dr.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(TienHangQuyDoi);
                                TIEN_CPHI = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["CPHI_KHAC"].Value.ToString()));
                                // TinhThue runs after TIEN_CK and TIEN_HANG are written to the row
                                // and before TIEN_VON or TIEN_BAN is.
                                TinhThue(dgrChiTiet, dgrChiTiet.CurrentCell.RowIndex, 0);
                                // Inbound documents ('N') fold duties, other costs and the
                                // discount into cost. Every other value of NHAP_XUAT folds them
                                // into the sale amount instead, leaving the other column as it
                                // was.
                                if (NHAP_XUAT == 'N')
                                {
                                    TienVon = TienVon + TienThueNK + TienThueTTDB + TIEN_CPHI - TienCK;
                                    dr.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(TienVon);
                                }
                                else
                                {
                                    TienBan = TienBan + TienThueNK + TienThueTTDB + TIEN_CPHI - TienCK;
                                    dr.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(TienBan);
                                }

                                // Totals are recomputed only after the row's own cells are final.
                                TinhTong();
                            }
                        }
                        // Focus moves to btnDelete before the two keybd_event calls, so the
                        // synthesized input is delivered to the form rather than to the combo just
                        // closed.
                        btnDelete.Focus();
                        keybd_event(9, 0, 0, UIntPtr.Zero);
                        keybd_event(9, 0, 2, UIntPtr.Zero);
                    }
                    else
                        objTemp.Focus();
                }
                else
                {
                    alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.Warning);
                    objTemp.Focus();
                }
            }
            else if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox objTemp = (IFS2008_TextBox)sender;
                objTemp.Text = strMa;
                if (objTemp.FormName == "frmDM_CTGS")
                {
                    // The date lookup uses txtSoCTGS.Text, not objTemp, and fills txtNgayCTGS from
                    // the first matching row. If there is no match, the date is left as it was.
                    DataRow[] rows = GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text + "'");
                    if (rows.Length > 0)
                    {
                        txtNgayCTGS.Text = rows[0]["NGAY_CTGS"].ToString();
                    }
                }
                objTemp.Focus();
            }
            //so cho phep thay doi row
            IFS2008_DataGridView.booAlowCloseForm = true;
        }

        #endregion
        #region Object Event

        /// <summary>
        /// Opens the two-column search dialog for a combo or text box. The sender is stored in the
        /// objTemp field because frm_SelectedIDs reads it when the dialog reports a selection.
        /// Column names come from FormName: "frmDM_KHO" yields table DM_KHO, ID MA_KHO and name
        /// TEN_KHO.
        /// </summary>
        private void OpenFrmSearch(object sender)
        {
            string strTableName = "";
            string strID = "";
            string strName = "";
            objTemp = sender;
            DataTable dtDataNew = new DataTable();

            if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
            {
                IFS2008_cbbListview_Label master1 = (IFS2008_cbbListview_Label)sender;
                // The dialog shows only the first two columns. Removing from the last index down
                // to 2 keeps indices 0 and 1 stable while later columns go.
                dtDataNew = master1.dataTable.Copy();
                if (dtDataNew.Columns.Count > 2)
                {
                    for (int i = dtDataNew.Columns.Count - 1; i > 1; i--)
                    {
                        dtDataNew.Columns.RemoveAt(i);
                    }
                }
                strTableName = master1.FormName.Substring(3);
                strID = "MA" + strTableName.Substring(2);
                strName = "TEN" + strTableName.Substring(2);
            }
            // This is a fresh if, not an else-if, so a Label combo also falls through the next two
            // type tests. Neither of them matches it.
            if (sender.GetType() == typeof(IFS2008_cbbListview))
            {
                IFS2008_cbbListview master1 = (IFS2008_cbbListview)sender;
                dtDataNew = master1.dataTable.Copy();
                if (dtDataNew.Columns.Count > 2)
                {
                    for (int i = dtDataNew.Columns.Count - 1; i > 1; i--)
                    {
                        dtDataNew.Columns.RemoveAt(i);
                    }
                }
                strTableName = master1.FormName.Substring(3);
                strID = "MA" + strTableName.Substring(2);
                strName = "TEN" + strTableName.Substring(2);
            }
            else if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox master = (IFS2008_TextBox)sender;
                // A read-only text box opens no dialog at all.
                if (master.ReadOnly)
                    return;
                strTableName = master.FormName.Substring(3);
                strID = "MA" + strTableName.Substring(2);
                strName = "TEN" + strTableName.Substring(2);
                if (strTableName == "DM_CTGS")
                {
                    // The voucher-register catalog is keyed by SO_CTGS with NGAY_CTGS as its
                    // second column, not by MA_ and TEN_ columns.
                    strID = "SO" + strTableName.Substring(2);
                    strName = "NGAY" + strTableName.Substring(2);
                }
                // The text-box path queries the table directly, selecting only the ID and name
                // columns ordered by ID. Identifiers are double-quoted, so their case is kept as
                // written.
                dtDataNew = m_getData.GetDataTableBySql("select \"" + strID + "\" ,\"" + strName + "\" from \"" + strTableName + "\" order by\"" + strID + "\"");
            }

            // The header and width keys use the grid's column names, so the goods and second-level
            // type catalogs are mapped to MA_VTU and MA_LOAIKHOAN. The table's own column names
            // are not renamed.
            if (strID == "MA_HANGHOA")
                strID = "MA_VTU";
            if (strID == "MA_LOAIKHOAN2")
                strID = "MA_LOAIKHOAN";
            System.Collections.Hashtable dataHeader = new Hashtable();
            // A header comes from the Vietnamese header table when it has a non-empty entry.
            // Otherwise the raw column name is used as its own caption.
            if (m_htHeaderDgr_vi != null && m_htHeaderDgr_vi.Contains(strID) && m_htHeaderDgr_vi[strID].ToString() != "")
                dataHeader.Add(strID, m_htHeaderDgr_vi[strID].ToString());
            else
                dataHeader.Add(strID, strID);
            if (strName == "TEN_HANGHOA")
                strName = "TEN_VTU";
            if (strName == "TEN_LOAIKHOAN2")
                strName = "TEN_LOAIKHOAN";
            if (m_htHeaderDgr_vi[strName] != null && m_htHeaderDgr_vi[strName].ToString() != "")
                dataHeader.Add(strName, m_htHeaderDgr_vi[strName].ToString());
            else
                dataHeader.Add(strName, strName);
            Hashtable dataWidth = new Hashtable();
            dataWidth.Add(strID, 100);
            dataWidth.Add(strName, 250);
            frmSearch2 frm = new frmSearch2(dtDataNew, dataHeader, dataWidth, strID, strName);
            try
            {
                // Removing the handler first keeps it from being attached twice. Removing a
                // handler that was never attached has no effect.
                frm.SelectChangerEventArgs -= frm_SelectedIDs;
            }
            catch (Exception)
            {
            }
            frm.SelectChangerEventArgs += frm_SelectedIDs;
            // ShowDialog blocks until the dialog closes, so frm_SelectedIDs has already run, if it
            // runs at all, when this method returns.
            frm.ShowDialog();
        }

        /// <summary>
        /// Handles the selection from OpenFrmSearch, using only the first selected ID and the
        /// control saved in objTemp. An empty selection only moves focus to txtSoCTGS.
        /// </summary>
        private void frm_SelectedIDs(ArrayList SelectedIDs)
        {
            if (SelectedIDs.Count > 0)
            {

                //fill len luoi hoac Form
                if (objTemp.GetType() == typeof(IFS2008_cbbListview_Label))
                {
                    IFS2008_cbbListview_Label objDataTemp = (IFS2008_cbbListview_Label)objTemp;
                    objDataTemp.Text = SelectedIDs[0].ToString();
                }
                if (objTemp.GetType() == typeof(IFS2008_cbbListview))
                {
                    IFS2008_cbbListview objDataTemp = (IFS2008_cbbListview)objTemp;
                    objDataTemp.Text = SelectedIDs[0].ToString();
                    // A hidden grid combo is made visible with the new text and the method ends
                    // there.
                    if (!objDataTemp.Visible)
                    {
                        objDataTemp.Visible = true;
                        return;
                    }
                }
                else if (objTemp.GetType() == typeof(IFS2008_TextBox))
                {
                    Control objData = (IFS2008_TextBox)objTemp;
                    objData.Text = SelectedIDs[0].ToString();
                    // The filter column is the control name without "txt". txtSoCTGS maps to
                    // SO_CTGS, and a name containing MA_MAUHDON reloads dtTableCTGS with the
                    // invoice-template catalog. Any other text box filters whatever dtTableCTGS
                    // currently holds.
                    string strName = objData.Name.Replace("txt", "");
                    if (strName == "SoCTGS")
                    {
                        strName = "SO_CTGS";
                        dtTableCTGS = GetDM_CTGS();
                    }
                    else if (strName.Contains("MA_MAUHDON"))
                    {
                        dtTableCTGS = GetDM_MAUHDON();
                    }
                    DataRow[] rows = dtTableCTGS.Select(strName + " = '" + SelectedIDs[0].ToString() + "'");
                    // An ID not found in the catalog clears txtSoCTGS and leaves the date
                    // untouched.
                    if (rows.Length == 0)
                    {
                        txtSoCTGS.Text = "";
                        return;
                    }
                    // Only catalogs that carry NGAY_CTGS fill the date box, so an invoice-template
                    // pick sets the code alone.
                    if (rows[0].Table.Columns.Contains("NGAY_CTGS"))
                        txtNgayCTGS.Text = rows[0]["NGAY_CTGS"].ToString();
                }
            }
            else
            {
                txtSoCTGS.Focus();
            }
        }

        #endregion

        #region SelectedDatagrid

        /// <summary>
        /// Lets the user type over the unit cost and cost columns only while the checkbox is
        /// ticked. Unticking locks both columns again.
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

        #region set event nut chung muc

        /// <summary>
        /// Each true flag attaches one handler. Calling this twice for the same box attaches the
        /// event handlers twice, while kpFunc and openForm are plain assignments, so a later call
        /// replaces them.
        /// </summary>
        private void SetEventForTextBoxMa(IFS2008_TextBox txt,
                                          bool CheckOnkeyTabSender, bool MouseDoubleClick, bool GotFocus, bool LostFocus,
                                          bool kpFunc, bool openForm)
        {
            if (CheckOnkeyTabSender)
                txt.CheckOnkeyTabSender += txtMA_CheckOnkeyTabSender;
            if (MouseDoubleClick)
                txt.MouseDoubleClick += new MouseEventHandler(txtMA_DTPN_MouseDoubleClick);
            if (GotFocus)
                txt.GotFocus += new EventHandler(txtMA_DTPN_GotFocus);
            if (LostFocus)
                txt.LostFocus += new EventHandler(txtMA_DTPN_LostFocus);
            if (kpFunc)
                txt.kpFunc = OpenFrmSearchForTextOpent;
            if (openForm)
                txt.openForm = OpenFrmDMByTextOpent;
        }

        /// <summary>
        /// Handles the selection from the invoice-template search dialog opened by
        /// OpenFormSearchDM. It writes into m_txtMAcurrent, so that field must be set before the
        /// dialog opens. An empty selection clears the box.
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
            else
            {
                if (m_txtMAcurrent != null)
                {
                    m_txtMAcurrent.Text = SelectedIDs[0].ToString();
                    // keyPressActive is turned back on after a pick. OpenFormSearchDM turns it off
                    // when it opens the catalog instead.
                    m_txtMAcurrent.keyPressActive = true;
                }
                if ((m_txtMAcurrent.Name.Contains("MaDTPN")) && SelectedIDs != null && SelectedIDs.Count > 0)
                {
                    FillDTPN(SelectedIDs[0].ToString());
                }
            }
        }

        /// <summary>
        /// Returns true only when the user answers Yes to opening the catalog for an empty lookup.
        /// </summary>
        private bool ShowMessageOpenDM()
        {
            if (alert.showDialog("Chưa có dữ liệu bạn có muốn mở danh mục không ?", alertStyle.Question1) == DialogResult.Yes)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Remembers the clicked box as the current code box. Whichever box was clicked, the
        /// catalog opened is the one named by txtMA_MAUHDON.FormName, and only when the clicked
        /// box's FormName contains "frm".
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
            // Boxes whose names match these fragments also accept F9 or a double-click to open
            // their catalog, so the help line mentions it. All other boxes advertise only F3
            // search.
            if (strName.Contains("DTPN") || strName.Contains("MAKHOBAC") || strName.Contains("MA_DAN") || strName.Contains("MA_KHOBAC") || strName.Contains("CTMT") || strName.Contains("txtMANVON_BK"))
                lblHelp.Text = "F3 để mở tìm kiếm , F9 hoặc click đúp mở danh mục ";
            else
                lblHelp.Text = "F3 để mở tìm kiếm ";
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
        /// Only text boxes whose names contain MA_MAUHDON get a dialog; any other name does nothing
        /// beyond setting m_txtMAcurrent. m_tbDTPN is overwritten with the invoice-template catalog
        /// on every call, whatever the name.
        /// </summary>
        private void OpenFormSearchDM(object sender)
        {
            if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                m_txtMAcurrent = txt;
                string strName = txt.Name;
                Hashtable dataHeader = new Hashtable();
                Hashtable dataWidth = new Hashtable();
                m_tbDTPN = GetDM_MAUHDON();
                if (strName.Contains("MA_MAUHDON"))
                {
                    // An empty catalog offers to open the catalog form instead of an empty search.
                    // No search dialog is shown on that path, whatever the answer.
                    if (m_tbDTPN.Rows.Count == 0)
                    {
                        if (ShowMessageOpenDM())
                        {
                            txt.keyPressActive = false;
                            OpenFrmDMByTextOpent(sender, txt.FormName);
                        }
                        return;
                    }
                    dataHeader.Add("MA_MAUHDON", "Ký hiệu mẫu hóa đơn");
                    dataHeader.Add("TEN_MAUHDON", "Mẫu hóa đơn");
                    dataWidth.Add("MA_MAUHDON", 50);
                    dataWidth.Add("TEN_MAUHDON", 50);
                    DataTable dtDataNew = m_tbDTPN.Copy();
                    if (dtDataNew.Columns.Count > 2)
                    {
                        // Drops columns from index 2 onward until only the code and name remain.
                        // Tables with two or fewer columns pass through unchanged.
                        while (dtDataNew.Columns.Count > 2)
                        {
                            dtDataNew.Columns.RemoveAt(2);
                        }
                    }
                    frmSearch2 frm = new frmSearch2(dtDataNew, dataHeader, dataWidth, "MA_MAUHDON", "TEN_MAUHDON");
                    // Besides the selection event, the dialog's list-item event opens the template
                    // catalog through frm_ListItemEventArgs.
                    frm.ListItemEventArgs += frm_ListItemEventArgs;
                    frm.SelectChangerEventArgs += frm_SelectChangerEventArgs;
                    frm.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Opens the catalog form for a text box. The form name is taken from the sender's
        /// FormName, so a non-text-box sender leaves it empty. The trimmed text is passed to the
        /// catalog's jump delegate when one is set.
        /// </summary>
        private void OpenFrmDMByTextOpent(object sender, string strFormName)
        {
            try
            {
                string strForm = "";
                string strText = "";
                if (sender.GetType() == typeof(IFS2008_TextBox))
                {
                    IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                    strForm = txt.FormName;
                    strText = txt.Text.Trim();
                }
                // The frmDM_NTE name is redirected to the frmDM_TTE form.
                if (strForm == "frmDM_NTE")
                    strForm = "frmDM_TTE";
                frmDANHMUC_Parent.OpenFormByName(strForm, frmParentDM, sender);
                if (frmDANHMUC_Parent.DM_DelegateJump != null)
                    frmDANHMUC_Parent.DM_DelegateJump(sender, strText);
                // A value picked in the catalog comes back through this static callback into
                // setTextForTextOpent.
                IFS2008_DataGridView.Setvalue = setTextForTextOpent;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Process(ex);
            }
        }

        /// <summary>
        /// Writes a code returned from the catalog form into the text box. A DTPN box also
        /// refreshes the DTPN table and re-runs the DTPN lookup for the new code.
        /// </summary>
        private void setTextForTextOpent(object sender, string strMa)
        {
            // An image cell's value stringifies to its type name, so that text is ignored rather
            // than written into the box as a code.
            if (strMa.Equals("System.Drawing.Bitmap"))
                return;
            if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                txt.keyPressActive = true;
                string strName = txt.Name;
                txt.Text = strMa;
                if (strName.Contains("DTPN"))
                {
                    GetDTPN();
                    m_txtMAcurrent = txt;
                    FillDTPN(txt.Text);
                }
                txt.Focus();
            }
        }

        /// <summary>
        /// Scans m_tbDTPN for the first row whose trimmed MA_DTPN equals the trimmed argument and
        /// stops there. The table must have an MA_DTPN column, as the one loaded by GetDTPN does.
        /// </summary>
        private void FillDTPN(string strmaDTPN)
        {
            DataRow drDTPN = null;
            foreach (DataRow dr in m_tbDTPN.Rows)
            {
                if (dr["MA_DTPN"].ToString().Trim() == strmaDTPN.Trim())
                {
                    drDTPN = dr;
                    return;
                }
            }
        }

        /// <summary>
        /// Opens the invoice-template catalog form from the search dialog, then reloads that
        /// catalog. It does nothing when frmParentDM is null.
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
                catch (Exception ex)
                {
                    ExceptionHandler.Process(ex);
                }
            }
        }

        /// <summary>
        /// Reloads the DTPN catalog into m_tbDTPN and rebuilds m_stListDTPN keyed by upper-cased
        /// trimmed code, each mapped to its trimmed code.
        /// </summary>
        private void GetDTPN()
        {

            GetDM_DTPN();
            try
            {
                m_tbDTPN = dtDM_DTPN;
                m_stListDTPN.Clear();
                foreach (DataRow dr in m_tbDTPN.Rows)
                {
                    // Codes differing only in case or surrounding spaces share one key, so the
                    // first row's spelling wins: " ab1" and "AB1" both key "AB1", stored as "ab1".
                    if (!m_stListDTPN.Contains(dr["MA_DTPN"].ToString().Trim().ToUpper()))
                        m_stListDTPN.Add(dr["MA_DTPN"].ToString().Trim().ToUpper(), dr["MA_DTPN"].ToString().Trim());
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Process(ex);
            }
        }

        private DataTable GetDM_DTPN()
        {
            // Only rows with a non-empty, non-null PARENT are loaded. The result is cached in
            // dtDM_DTPN as well as returned.
            string strSql =
                     "SELECT * FROM \"DM_DTPN\" WHERE \"PARENT\" <> '' AND \"PARENT\" notnull ;";
                
            dtDM_DTPN = m_getData.GetDataTableBySql(strSql);
            return dtDM_DTPN;
        }

        /// <summary>
        /// Disposes the designer's component container when disposing is true, then lets the base
        /// class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #endregion
    }

}
