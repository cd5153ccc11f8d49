/*
 * Provides the lookups for this goods-entry form: it opens catalogue forms and frmSearch2 search
 * dialogs for combo boxes and text boxes, then writes the chosen code back into the control that
 * asked. OpenFrmDM and OpenFrmDMByTextOpent open a catalogue and assign callbacks to the static
 * delegates IFS2008_DataGridView.Setvalue and frmDANHMUC_Parent.DM_Delegate. The catalogue later
 * calls them with a picked code (setTextForCbb, setTextForTextOpent) or a refreshed table
 * (setDataForCbb). OpenFrmSearch and OpenFormSearchDM build a two-column table and show it
 * modally; the selection comes back through frm_SelectedIDs or frm_SelectChangerEventArgs. The
 * asking control is kept in objTemp or m_txtMAcurrent, which must be set before the dialog opens.
 * Picking a tax code in the detail grid also recomputes that row's money columns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Drawing;
using IFS2008_Controls;
using DANHMUC;
using IFS.Data;
using Npgsql;
using IFS2008_DataAccess;
using System.Collections;
using System.Drawing.Imaging;

namespace VTHH
{
    public partial class frmNhapKhac2 : frmCNCT_VTHH_Parent
    {
        #region private method
        /// <summary>
        /// mở chi tiết từ danh mục
        /// </summary>
        /// <param name="sender"></param>
        private void OpenFrmDM(object sender, string strFormName)
        {
            // Works out the catalogue form name and the control's current text, opens that
            // catalogue, jumps to the text, and then registers this form's callbacks for the value
            // the catalogue sends back.
            try
            {
                string strForm = "";
                string strValue = "";
                if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
                {
                    IFS2008_cbbListview_Label cbb = (IFS2008_cbbListview_Label)sender;
                    strForm = cbb.FormName;
                    strValue = cbb.Text.Trim();
                }
                // This is a separate if rather than an else-if of the label check. A label combo
                // therefore also falls through to the later branches, but its exact type matches
                // none of them.
                if (sender.GetType() == typeof(IFS2008_cbbListview))
                {
                    IFS2008_cbbListview cbb = (IFS2008_cbbListview)sender;
                    strForm = cbb.FormName;
                    strValue = cbb.Text.Trim();
                }
                else if (sender.GetType() == typeof(IFS2008_TextBox))
                {
                    IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                    // A read-only text box does not open a catalogue; the method returns before
                    // any form is opened or callback is registered.
                    if (txt.ReadOnly) return;
                    strForm = txt.FormName;
                    strValue = txt.Text.Trim();
                    // Dropping the cached voucher table makes frm_SelectedIDs reload it, so an
                    // entry added in the catalogue is seen.
                    if (txt.FormName == "frmDM_CTGS")
                        dtTableCTGS = null;
                }
                if (strForm == "frmDM_NTE")
                {
                    // The catalogue for frmDM_NTE is opened under the form name frmDM_TTE.
                    strForm = "frmDM_TTE";
                }
                frmDANHMUC_Parent.OpenFormByName(strForm, this.ParentForm, sender);
                //thực hiện nhảy đến chuỗi ký tự trong hàm DM_DelegateJump

                if (frmDANHMUC_Parent.DM_DelegateJump != null)
                    frmDANHMUC_Parent.DM_DelegateJump(sender, strValue);

                // These delegates are static and are assigned with =, not +=. Each call replaces
                // the handler left by any earlier lookup, so only this form receives the
                // catalogue's answer.
                IFS2008_DataGridView.Setvalue = new IFS2008_DataGridView.DlgSetValue(setTextForCbb);
                frmDANHMUC_Parent.DM_Delegate = new frmDANHMUC_Parent.DM_DelegateHandel(setDataForCbb);
            }
            catch (Exception ex)
            {
                // Any failure while opening the catalogue goes to the shared exception handler,
                // and the callbacks are then not registered.
                IFS.ExceptionHandler.Process(ex);
            }
        }

        /// <summary>
        /// tạo giá trị cho các DM 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="dtTable"></param>
        private void setDataForCbb(object sender, System.Data.DataTable dtTable)
        {
            // The sender is the catalogue dialog. objOpen is the control that opened it. This
            // method refreshes that control's item list after the catalogue has been used.
            try
            {
                IFS2008_Controls.frmParent dmDialog = (IFS2008_Controls.frmParent)sender;

                // chỉ trả giá trị nếu đã bấm nút mở DM
                if (dmDialog.objOpen != null)
                {
                    // Named combos reload their list from getDataIFS, and some of these are
                    // filtered. Any other combo takes the dialog's own table, sorted on its code
                    // column and copied.
                    if (dmDialog.objOpen.GetType() == typeof(IFS2008_cbbListview_Label))
                    {
                        IFS2008_Controls.IFS2008_cbbListview_Label cbbLabel = (IFS2008_Controls.IFS2008_cbbListview_Label)dmDialog.objOpen;
                        DataView dv = new DataView(dtTable);
                        // The sort key is built from the part of the form name after the first
                        // underscore, so "frmDM_X" sorts on "MA_X" (the goods catalogue on MA_VTU).
                        // It is used only by the default branch.
                        string tail = cbbLabel.FormName.Substring(cbbLabel.FormName.IndexOf('_') + 1);
                        if (tail == "HANGHOA")
                            tail = "VTU";
                        dv.Sort = "MA_" + tail;
                        switch (cbbLabel.Name)
                        {
                            case "cbbDTPhapNhan":
                                cbbLabel.dataTable = getDataIFS.GetDTPhapNhan();
                                break;

                            case "cbbPTNX":     // Phương thức nhập xuất
                                // The input/output methods are reloaded only for the group held in
                                // MA_NPTNX, not the whole catalogue.
                                cbbLabel.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
                                break;
                            case "cbbGrid_MA_VTU":
                                cbbLabel.dataTable = getDataIFS.GetDM_HHOA();
                                break;
                            case "cbbGrid_MA_KMCP":
                                cbbLabel.dataTable = getDataIFS.GetDM_KMCP();
                                break;
                            case "cbbGrid_MA_DTTH":
                                cbbLabel.dataTable = getDataIFS.GetDM_DTTH();
                                break;
                            case "cbbGrid_MA_DTPN":
                                cbbLabel.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case "cbbGrid_MA_NVON":
                                cbbLabel.dataTable = getDataIFS.GetDM_NVON();
                                break;
                            case "cbbGrid_MA_CHUONG":
                                cbbLabel.dataTable = getDataIFS.GetDM_CHUONG();
                                break;
                            case "cbbGrid_MA_PBAN":
                                cbbLabel.dataTable = getDataIFS.GetDM_PBAN();
                                break;
                            case "cbbGrid_MA_LOAIKHOAN":
                                cbbLabel.dataTable = getDataIFS.GetDM_LOAIKHOAN();
                                break;
                            case "cbbGrid_MA_CPXD":
                                cbbLabel.dataTable = getDataIFS.GetDM_CPXD();
                                break;
                            default:
                                cbbLabel.dataTable = dv.ToTable().Copy();
                                break;
                        }
                    }
                    // combobox Listview
                    if (dmDialog.objOpen.GetType() == typeof(IFS2008_cbbListview))
                    {
                        // This mirrors the label branch, with two extra cases: MA_THUE, which
                        // calls GetDM_THUE(true), and MA_NVU. It handles MA_DTTH differently.
                        IFS2008_Controls.IFS2008_cbbListview cbb = (IFS2008_Controls.IFS2008_cbbListview)dmDialog.objOpen;
                        DataView dv = new DataView(dtTable);
                        string tail = cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);
                        if (tail == "HANGHOA")
                            tail = "VTU";
                        dv.Sort = "MA_" + tail;
                        switch (cbb.Name)
                        {
                            case "cbbDTPhapNhan":
                                cbb.dataTable = getDataIFS.GetDTPhapNhan();
                                break;

                            case "cbbPTNX":     // Phương thức nhập xuất
                                cbb.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
                                break;
                            case "cbbGrid_MA_VTU":
                                cbb.dataTable = getDataIFS.GetDM_HHOA();
                                break;
                            case "cbbGrid_MA_THUE":
                                cbb.dataTable = getDataIFS.GetDM_THUE(true);
                                break;
                            case "cbbGrid_MA_KMCP":
                                cbb.dataTable = getDataIFS.GetDM_KMCP();
                                break;
                            case "cbbGrid_MA_DTTH":
                                // Instead of assigning a table, this re-runs the grid's cell-enter
                                // logic for the MA_DTTH column on the current row. It needs
                                // dgrChiTiet.CurrentRow; if that is null, the exception reaches
                                // the alert below.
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
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user with the full exception text and are not rethrown.
                alert.showDialog(ex.ToString(), alertStyle.Alert);
            }
        }

        /// <summary>
        /// fill item to combobox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="strMa"></param>
        private void setTextForCbb(object sender, string strMa)
        {

            // This is called by the catalogue or grid with the code the user picked. It accepts
            // the code only if the control's checkValue/checkValue1 allows it; otherwise it shows
            // an error and returns focus.
            if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview_Label))
            {
                IFS2008_Controls.IFS2008_cbbListview_Label cbb = (IFS2008_Controls.IFS2008_cbbListview_Label)sender;
                bool updateChiTiet = false;
                // If the input/output method combo already shows this code, the assignment below
                // does not change the text. The selection handler is therefore called directly so
                // the detail rows are still updated.
                if (cbb.Name == "cbbPTNX" && cbb.Text == strMa)// tai jump DM thi keo bang tay 
                    updateChiTiet = true;

                if (cbb.checkValue1(strMa))
                {
                    if (updateChiTiet)
                        cbbPTNX_selectedIndexChange(null, null);

                    cbb.Text = strMa;
                    cbb.Focus();
                }
                else
                {
                    alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.Error);
                    cbb.Focus();
                }
            }
            if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview))
            {
                IFS2008_Controls.IFS2008_cbbListview cbb = (IFS2008_Controls.IFS2008_cbbListview)sender;
                if (cbb.checkValue(strMa))
                {
                    cbb.Text = strMa;
                    // kiem tra cbb ben luoi
                    if (cbb.Name.Contains("cbbGrid"))
                    {
                        // Choosing a goods code in the grid combo re-raises the cell-changed
                        // handler for the current cell, so the row fills in from the new item.
                        if (cbb.Name == "cbbGrid_MA_VTU" && dgrChiTiet.CurrentCell != null)
                            dgrChiTiet_CellValueChanged(dgrChiTiet, new DataGridViewCellEventArgs(dgrChiTiet.CurrentCell.ColumnIndex, dgrChiTiet.CurrentCell.RowIndex));
                        if (cbb.Name == "cbbGrid_MA_THUE" && dgrChiTiet.CurrentRow != null)
                        {
                            DataGridViewRow row = dgrChiTiet.CurrentRow;
                            object maThue = row.Cells["MA_THUE"].Value;
                            decimal thueSuat = 0;
                            bool vatTrucTiep = false;
                            // The tax code's rate and its direct-VAT flag are read from the tax
                            // table. If no row matches, the rate stays 0 and the flag false.
                            DataRow[] drThue = _cboDM_THUE.dataTable.Select("MA_THUE = '" + maThue.ToString() + "'");
                            if (drThue.Length != 0)
                            {
                                vatTrucTiep = IFS.ConvertIFS.ToBoolean(drThue[0]["VAT_TTIEP"].ToString());
                                thueSuat = IFS.ConvertIFS.ToDecimal(drThue[0]["THUE_XUAT"].ToString());
                            }

                            decimal soLuong = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
                            decimal donGia = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
                            // Example: quantity 10 and unit price 110,000 give 1,100,000.
                            decimal thanhTien = soLuong * donGia;
                            decimal tienVon = thanhTien;
                            decimal tienBan = thanhTien;
                            decimal tienHang = thanhTien;
                            if (vatTrucTiep)
                            {
                                // With direct VAT the price includes tax, so the tax is taken out.
                                // At a rate of 10, 1,100,000 × 100 / 110 = 1,000,000. tienHang
                                // keeps the gross 1,100,000.
                                tienVon = thanhTien * 100 / (100 + thueSuat);
                                tienBan = tienVon;
                            }
                            else
                            {
                                tienVon = thanhTien;
                                tienBan = tienVon;
                            }

                            // For a foreign-currency voucher, all three amounts are converted at
                            // the entered exchange rate before taxes and discount are applied.
                            if (chkNgoaiTe.Checked)
                            {
                                decimal tyGia = IFS.ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                                tienHang *= tyGia;
                                tienVon *= tyGia;
                                tienBan *= tyGia;
                            }

                            decimal tienThueNK = 0;
                            decimal tienThueTTDB = 0;
                            if (chkXuatNhapKhau.Checked)
                            {
                                decimal thueSuatNK = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(row.Cells["THUEXUATNK"].Value.ToString()));
                                decimal thueSuatTTDB = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(row.Cells["THUETTDB"].Value.ToString()));
                                // Import duty and special-consumption tax are percentages of the
                                // goods amount. At 5%, 1,100,000 gives 55,000.
                                tienThueNK = tienHang * thueSuatNK / 100;
                                tienThueTTDB = tienHang * thueSuatTTDB / 100;
                                row.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(tienThueNK);
                                row.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(tienThueTTDB);
                            }

                            decimal tyLeCK = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(row.Cells["TYLE_CK"].Value.ToString()));
                            // The discount is also a percentage of the goods amount, not of the
                            // net amount.
                            decimal tienCK = tienHang * tyLeCK / 100;
                            row.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(tienCK);
                            row.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(tienHang);
                            decimal chiPhiKhac = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(row.Cells["CPHI_KHAC"].Value.ToString()));
                            // TinhThue runs after TIEN_HANG and TIEN_CK are written, so it sees
                            // this row's new values.
                            TinhThue(dgrChiTiet, dgrChiTiet.CurrentCell.RowIndex, 0);
                            // An input voucher ('N') adds taxes and other costs and subtracts the
                            // discount into the cost column TIEN_VON. Any other value puts the
                            // same total into the sale column TIEN_BAN. Example: 1,000,000 +
                            // 55,000 + 0 + 20,000 − 55,000 = 1,020,000.
                            if (NHAP_XUAT == 'N')
                            {
                                tienVon = tienVon + tienThueNK + tienThueTTDB + chiPhiKhac - tienCK;
                                row.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(tienVon);
                            }
                            else
                            {
                                tienBan = tienBan + tienThueNK + tienThueTTDB + chiPhiKhac - tienCK;
                                row.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(tienBan);
                            }
                            // The voucher totals are recomputed once the row's columns are set.
                            TinhTong();
                        }
                        // Focus goes to btnDelete, and then a Tab key press and release is sent
                        // (virtual-key 9). This moves focus on from the button instead of leaving
                        // it on the grid combo.
                        btnDelete.Focus();
                        frmNhapKhac2.keybd_event(9, 0, 0, UIntPtr.Zero);
                        frmNhapKhac2.keybd_event(9, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                    }
                    else
                        cbb.Focus();

                }
                else
                {
                    alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.Error);
                    cbb.Focus();
                }
            }
            else if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_TextBox))
            {
                IFS2008_Controls.IFS2008_TextBox txt = (IFS2008_Controls.IFS2008_TextBox)sender;
                txt.Text = strMa;
                // For a voucher number, the matching row's date is copied into txtNgayCTGS. The
                // lookup uses the text of txtSoCTGS, not the text box that was passed in.
                if (txt.FormName == "frmDM_CTGS")
                {
                    DataRow[] dr = GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text + "'");
                    if (dr.Length > 0)
                        txtNgayCTGS.Text = dr[0]["NGAY_CTGS"].ToString();
                }
                txt.Focus();
            }
            // This runs after every branch and sets the grid's shared close-permission flag.
            IFS2008_Controls.IFS2008_DataGridView.booAlowCloseForm = true;
        }

        //thao tác mở tìm kiếm trố FrmSearch
        private void OpenFrmSearch(object sender)
        {
            // Builds a code/name table for the asking control and shows it in frmSearch2. objTemp
            // remembers the control so frm_SelectedIDs knows where to write the pick.
            string strTable = "";
            string strMa = "";
            string strTen = "";
            objTemp = sender;
            DataTable tb = new DataTable();
            if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
            {
                IFS2008_cbbListview_Label cbb = (IFS2008_cbbListview_Label)sender;
                tb = cbb.dataTable.Copy();
                if (tb.Columns.Count > 2)
                {
                    // Columns are removed from the last one down to index 2, so only the first two
                    // (code and name) are kept.
                    for (int idx = tb.Columns.Count - 1; idx > 1; idx--)
                        tb.Columns.RemoveAt(idx);
                }

                // Column names come from the form name. "frmDM_X" becomes table "DM_X", code
                // "MA_X" and name "TEN_X".
                strTable = cbb.FormName.Substring(3);
                strMa = "MA" + strTable.Substring(2);
                strTen = "TEN" + strTable.Substring(2);
            }
            if (sender.GetType() == typeof(IFS2008_cbbListview))
            {
                IFS2008_cbbListview cbb = (IFS2008_cbbListview)sender;
                tb = cbb.dataTable.Copy();
                if (tb.Columns.Count > 2)
                {
                    for (int idx = tb.Columns.Count - 1; idx > 1; idx--)
                        tb.Columns.RemoveAt(idx);
                }

                strTable = cbb.FormName.Substring(3);
                strMa = "MA" + strTable.Substring(2);
                strTen = "TEN" + strTable.Substring(2);
            }
            else if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                if (txt.ReadOnly) return;
                strTable = txt.FormName.Substring(3);
                strMa = "MA" + strTable.Substring(2);
                strTen = "TEN" + strTable.Substring(2);
                if (strTable == "DM_CTGS")
                {
                    // The voucher catalogue uses the columns SO_CTGS and NGAY_CTGS in place of a
                    // code and a name.
                    strMa = "SO" + strTable.Substring(2);
                    strTen = "NGAY" + strTable.Substring(2);
                }
                // Text boxes have no cached list, so the two columns are read from the database,
                // ordered by code, with the identifiers quoted.
                tb = m_getData.GetDataTableBySql("select \"" + strMa + "\" ,\"" + strTen + "\" from \"" + strTable + "\" order by\"" + strMa + "\"");

            }
            // lam tam di theo ten cu 
            if (strMa == "MA_HANGHOA") strMa = "MA_VTU";
            if (strMa == "MA_LOAIKHOAN2") strMa = "MA_LOAIKHOAN";
            // Column headers use the captions in frmParent.m_htHeaderDgr_vi when one is present
            // and not empty; otherwise they use the raw column name.
            Hashtable hsHeaderID = new Hashtable();
            if (frmParent.m_htHeaderDgr_vi != null && frmParent.m_htHeaderDgr_vi.Contains(strMa) &&
                            !string.IsNullOrEmpty(frmParent.m_htHeaderDgr_vi[strMa].ToString()))
                hsHeaderID.Add(strMa, frmParent.m_htHeaderDgr_vi[strMa].ToString());
            else
                hsHeaderID.Add(strMa, strMa);
            // lam tam di theo ten cu 
            if (strTen == "TEN_HANGHOA") strTen = "TEN_VTU";
            if (strTen == "TEN_LOAIKHOAN2") strTen = "TEN_LOAIKHOAN";

            if (frmParent.m_htHeaderDgr_vi[strTen] != null &&
                        !string.IsNullOrEmpty(frmParent.m_htHeaderDgr_vi[strTen].ToString()))
                hsHeaderID.Add(strTen, frmParent.m_htHeaderDgr_vi[strTen].ToString());
            else
                hsHeaderID.Add(strTen, strTen);

            // The code column is 100 pixels wide and the name column 250.
            Hashtable hsWidth = new Hashtable();
            hsWidth.Add(strMa, 100);
            hsWidth.Add(strTen, 250);

            frmSearch2 frmSearch = new frmSearch2(tb, hsHeaderID, hsWidth, strMa, strTen);
            try
            {
                // The handler is removed before it is added. Adding it only once keeps
                // frm_SelectedIDs from running more than once per pick.
                frmSearch.SelectChangerEventArgs -= new SelectChangerEventHandler(frm_SelectedIDs);

            }
            catch (Exception ex)
            { }
            frmSearch.SelectChangerEventArgs += new SelectChangerEventHandler(frm_SelectedIDs);
            // ShowDialog is modal, so objTemp stays on this control until the user closes the
            // search.
            frmSearch.ShowDialog();
        }

        void frm_SelectedIDs(System.Collections.ArrayList SelectedIDs)
        {
            // Only the first selected ID is used. An empty selection moves focus to the
            // voucher-number box instead.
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
                    // A hidden grid combo is made visible again and the method stops here, with no
                    // further processing.
                    if (!cbb.Visible)
                    {
                        cbb.Visible = true;
                        return;
                    }
                }
                else if (objTemp.GetType() == typeof(IFS2008_TextBox))
                {
                    Control txt = (IFS2008_TextBox)objTemp;
                    txt.Text = SelectedIDs[0].ToString();
                    // The data column is taken from the control name without "txt". txtSoCTGS maps
                    // to the column SO_CTGS, and the voucher table is reloaded first.
                    string strColumnName = txt.Name.Replace("txt", "");
                    if (strColumnName == "SoCTGS")
                    {
                        strColumnName = "SO_CTGS";
                        dtTableCTGS = GetDM_CTGS();
                    }
                    else if (strColumnName.Contains("MA_MAUHDON"))
                    {
                        dtTableCTGS = GetDM_MAUHDON();
                    }
                    // When there is no cached table, or the table lacks the column, nothing more
                    // is filled in.
                    if (dtTableCTGS == null || !dtTableCTGS.Columns.Contains(strColumnName))
                        return;
                    DataRow[] dr = dtTableCTGS.Select(strColumnName + " = '" + SelectedIDs[0].ToString() + "'");
                    if (dr.Length == 0)
                    {
                        // A voucher number that is not in the table clears txtSoCTGS. A number
                        // that is found fills txtNgayCTGS from its NGAY_CTGS.
                        txtSoCTGS.Text = "";
                    }
                    else
                    {
                        if (dr[0].Table.Columns.Contains("NGAY_CTGS"))
                            txtNgayCTGS.Text = dr[0]["NGAY_CTGS"].ToString();
                    }
                }
            }
            else
                txtSoCTGS.Focus();
        }
        #endregion
        /// <summary>
        /// Thay đổi thuộc tính của các TextBox
        /// </summary>
        private void SetEventForTextBoxMa(IFS2008_TextBox txt, bool CheckOnkeyTabSender, bool MouseDoubleClick, bool GotFocus, bool LostFocus, bool kpFunc, bool openForm)
        {
            // Each flag wires one handler to the text box. The event flags use +=, so calling this
            // twice with a flag set runs that handler twice. kpFunc and openForm are plain
            // assignments and replace the earlier handler.
            if (CheckOnkeyTabSender)
                txt.CheckOnkeyTabSender += new CheckOnkeyTabSender(txtMA_CheckOnkeyTabSender);
            if (MouseDoubleClick)
                txt.MouseDoubleClick += new MouseEventHandler(txtMA_DTPN_MouseDoubleClick);
            if (GotFocus)
                txt.GotFocus += new EventHandler(txtMA_DTPN_GotFocus);
            if (LostFocus)
                txt.LostFocus += new EventHandler(txtMA_DTPN_LostFocus);
            if (kpFunc)
                txt.kpFunc = new IFS2008_Controls.IFS2008_TextBox.keyPressFunc(OpenFrmSearchForTextOpent);
            if (openForm)
                txt.openForm = new IFS2008_Controls.IFS2008_TextBox.openFormHandle(OpenFrmDMByTextOpent);
        }

        /// <summary>
        /// This receives the mau hoa don search result. An empty selection clears the current text
        /// box. Otherwise the first ID is written in and key handling is turned back on.
        /// </summary>
        private void frm_SelectChangerEventArgs(System.Collections.ArrayList SelectedIDs)
        {
            if (SelectedIDs.Count == 0)
            {
                if (m_txtMAcurrent != null)
                    m_txtMAcurrent.Text = "";
                return;
            }
            else
            {
                if (m_txtMAcurrent != null)
                {
                    m_txtMAcurrent.Text = SelectedIDs[0].ToString();
                    m_txtMAcurrent.keyPressActive = true;
                }
                // Names containing MaDTPN are then looked up in m_tbDTPN.
                if (m_txtMAcurrent.Name.Contains("MaDTPN") && SelectedIDs != null && SelectedIDs.Count > 0)
                    FillDTPN(SelectedIDs[0].ToString());
            }
        }

        /// <summary>
        /// Asks the user whether to open the catalogue when the search list is empty. It returns
        /// true only for Yes.
        /// </summary>
        private bool ShowMessageOpenDM()
        {
            if (alert.showDialog("Chưa có dữ liệu bạn có muốn mở danh mục không ?", alertStyle.Question) == DialogResult.Yes)
            {
                return true;
            }
            return false;
        }

        private void txtMA_DTPN_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Records the text box as current. A catalogue opens only if its FormName contains
            // "frm", and OpenFrmDM opens the form named by that text box.
            m_txtMAcurrent = (IFS2008_TextBox)sender;
            if (m_txtMAcurrent.FormName.Contains("frm"))
                OpenFrmDM(sender, txtMA_MAUHDON.FormName);
        }

        private void txtMA_DTPN_GotFocus(object sender, EventArgs e)
        {
            string name = ((IFS2008_TextBox)sender).Name;
            // Codes with a catalogue behind them get the help text for both search and catalogue;
            // all others get only the search hint.
            if (name.Contains("DTPN") || name.Contains("MAKHOBAC") || name.Contains("MA_DAN") || name.Contains("MA_KHOBAC") || name.Contains("CTMT") || name.Contains("txtMANVON_BK"))
                lblHelp.Text = "F3 để mở tìm kiếm , F9 hoặc click đúp mở danh mục ";
            else
                lblHelp.Text = "F3 để mở tìm kiếm ";
        }

        private void txtMA_DTPN_LostFocus(object sender, EventArgs e)
        {
            // The help text is cleared when focus leaves.
            lblHelp.Text = "";
        }

        private void OpenFrmSearchForTextOpent(object sender)
        {

            OpenFormSearchDM(sender);
        }

        private void OpenFormSearchDM(object sender)
        {
            if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_TextBox))
            {
                IFS2008_Controls.IFS2008_TextBox txt = (IFS2008_Controls.IFS2008_TextBox)sender;
                m_txtMAcurrent = txt;
                string strName = txt.Name;

                Hashtable tb_header = new Hashtable();
                Hashtable tb_width = new Hashtable();

                // m_tbDTPN is reloaded from the mau hoa don catalogue on every call, even though
                // only names containing MA_MAUHDON are handled.
                m_tbDTPN = GetDM_MAUHDON();
                if (strName.Contains("MA_MAUHDON"))
                {
                    if (m_tbDTPN.Rows.Count == 0)
                    {
                        if (ShowMessageOpenDM())
                        {
                            // Key handling is turned off before the catalogue opens.
                            // setTextForTextOpent turns it back on when a value returns.
                            txt.keyPressActive = false;
                            OpenFrmDMByTextOpent(sender, txt.FormName);
                        }

                        return;
                    }

                    tb_header.Add("MA_MAUHDON", "Ký hiệu mẫu hóa đơn");
                    tb_header.Add("TEN_MAUHDON", "Mẫu hóa đơn");
                    tb_width.Add("MA_MAUHDON", 50);
                    tb_width.Add("TEN_MAUHDON", 50);
                    DataTable dtTable = m_tbDTPN.Copy();
                    if (dtTable.Columns.Count > 2)
                    {
                        // The i-- and the i++ cancel out, so i stays at 2. The loop removes column
                        // 2 over and over until only the first two columns remain.
                        for (int i = 2; i < dtTable.Columns.Count; i--)
                        {
                            dtTable.Columns.RemoveAt(i);
                            i++;
                        }
                    }
                    
                    frmSearch2 frmSearch = new frmSearch2(dtTable, tb_header, tb_width, "MA_MAUHDON", "TEN_MAUHDON");
                    // ListItemEventArgs lets the user open the catalogue from the search dialog,
                    // and SelectChangerEventArgs returns the chosen code.
                    frmSearch.ListItemEventArgs += new ListItemEventHandler(frm_ListItemEventArgs);
                    frmSearch.SelectChangerEventArgs += new SelectChangerEventHandler(frm_SelectChangerEventArgs);
                    frmSearch.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Opens a catalogue for a text box under frmParentDM. Unlike OpenFrmDM, it registers only
        /// the value callback, setTextForTextOpent, and leaves DM_Delegate unchanged.
        /// </summary>
        private void OpenFrmDMByTextOpent(object sender, string strFormName)
        {
            try
            {
                string strForm = "";
                string strValue = "";
                if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_TextBox))
                {
                    IFS2008_Controls.IFS2008_TextBox txt = (IFS2008_Controls.IFS2008_TextBox)sender;
                    strForm = txt.FormName;
                    strValue = txt.Text.Trim();
                }

                if (strForm == "frmDM_NTE")
                {
                    strForm = "frmDM_TTE";
                }
                frmDANHMUC_Parent.OpenFormByName(strForm, frmParentDM, sender);
                //thực hiện nhảy đến chuỗi ký tự trong hàm DM_DelegateJump
                if (frmDANHMUC_Parent.DM_DelegateJump != null)
                    frmDANHMUC_Parent.DM_DelegateJump(sender, strValue);
                IFS2008_DataGridView.Setvalue = new IFS2008_DataGridView.DlgSetValue(setTextForTextOpent);
            }
            catch (Exception ex)
            {
                IFS.ExceptionHandler.Process(ex);
            }
        }

        private void setTextForTextOpent(object sender, string strMa)
        {
            // A Bitmap cell's ToString is its type name. A value picked from an image column
            // therefore arrives as this string and is ignored.
            if (strMa.Equals("System.Drawing.Bitmap"))
            {
                return;
            }
            if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_TextBox))
            {
                IFS2008_Controls.IFS2008_TextBox txt = (IFS2008_Controls.IFS2008_TextBox)sender;
                // This re-enables key handling that OpenFormSearchDM turned off before opening the
                // catalogue.
                txt.keyPressActive = true;
                string name = txt.Name;
                txt.Text = strMa;
                if (name.Contains("DTPN"))
                {
                    // For a DTPN code, the cached list is reloaded first so FillDTPN searches
                    // current data.
                    GetDTPN();
                    m_txtMAcurrent = txt;
                    FillDTPN(txt.Text);
                }
                txt.Focus();
            }
        }

        void FillDTPN(string strmaDTPN)
        {
            DataRow dr = null;
            // Compares trimmed codes and stops at the first matching row.
            foreach (DataRow dr1 in m_tbDTPN.Rows)
            {
                if (dr1["MA_DTPN"].ToString().Trim() == strmaDTPN.Trim())
                {
                    dr = dr1;
                    return;
                }
            }
        }

        private void frm_ListItemEventArgs()
        {
            if (frmParentDM != null)
            {
                try
                {
                    // Opens the mau hoa don catalogue from the search dialog and then reloads that
                    // catalogue's data.
                    frmDANHMUC_Parent.OpenFormByName("frmDM_MAUHDON", frmParentDM);
                    GetDM_MAUHDON();
                }
                catch (Exception ex)
                {
                    IFS.ExceptionHandler.Process(ex);
                }
            }
        }

        /// <summary>
        /// lấy danh sách DTPN
        /// </summary>
        void GetDTPN()
        {
            GetDM_DTPN();
            {
                try
                {
                    m_tbDTPN = dtDM_DTPN;
                    // The list is rebuilt from scratch. It is keyed by the trimmed upper-case
                    // code, with the trimmed original as the value. Codes that differ only in case
                    // are added once, keeping the first one found.
                    m_stListDTPN.Clear();
                    foreach (DataRow dr in m_tbDTPN.Rows)
                    {
                        if (!m_stListDTPN.Contains(dr["MA_DTPN"].ToString().Trim().ToUpper()))
                        {
                            m_stListDTPN.Add(dr["MA_DTPN"].ToString().Trim().ToUpper(), dr["MA_DTPN"].ToString().Trim());
                        }
                    }
                }
                catch (Exception ex)
                {
                    IFS.ExceptionHandler.Process(ex);
                }
            }
        }

        DataTable GetDM_DTPN()
        {
            // Only rows whose PARENT is neither empty nor null are loaded; "notnull" is
            // PostgreSQL's postfix null test. The result is also kept in dtDM_DTPN for GetDTPN.
            string sql = "SELECT * FROM \"DM_DTPN\" WHERE \"PARENT\" <> '' AND \"PARENT\" notnull ;";
            dtDM_DTPN = m_getData.GetDataTableBySql(sql);

            return dtDM_DTPN;
        }

        protected override void Dispose(bool disposing)
        {
            // The designer's component container is disposed only on an explicit dispose, before
            // the base form is released.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
