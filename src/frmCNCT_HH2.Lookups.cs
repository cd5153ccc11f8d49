/*
 * Wires the lookup controls of the goods voucher form to catalogue forms and a search dialog, and
 * writes the user's picks back into those controls and the detail grid. Grid columns get list
 * comboboxes whose open-form and key-press hooks lead to OpenFrmDM and OpenFrmSearch. OpenFrmDM
 * opens a catalogue form and then sets static callbacks, so that setTextForCbb receives a chosen
 * code and setDataForCbb receives refreshed catalogue data. OpenFrmSearch stores its sender in
 * objTemp before showing frmSearch2, and frm_SelectedIDs reads objTemp back, so only one search
 * should be open at a time. Choosing a tax code in the grid also recomputes that row's money
 * columns.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using IFS.Data;
using IFS2008_Controls;
using DANHMUC;

namespace VTHH
{
    public partial class frmCNCT_HH2 : frmCNCT_VTHH_Parent
    {
        #region Private Function

        /// <summary>
        /// Builds a list combobox over dt and attaches it to the grid column named colName. Names
        /// are derived from the column, e.g. "MA_KHO" gives frmName "frmDM_KHO" and cboName
        /// "cbbGrid_MA_KHO". A null dt adds nothing. colName must exist in dataGrid.Columns, or the
        /// indexer at the end fails.
        /// </summary>
        private void AddCboToDataGridView(IFS2008_DataGridView dataGrid, string colName, DataTable dt)
        {
            if (dt == null) return;
            IFS2008_cbbListview cbo = new IFS2008_cbbListview();
            cbo.EnterTab = true;
            cbo.listviewColWidth1 = 90;
            cbo.listviewWidth = 300;
            cbo.dataTable = dt;
            string frmName = "";
            string cboName = "";
            // Any "MA_" column maps to a catalogue form named after the text following the first
            // underscore. Later checks can overwrite both names for special columns.
            if (colName.Substring(0, 3) == "MA_")
            {
                frmName = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                cboName = "cbbGrid_" + colName;
            }

            // Debit and credit account columns share the account catalogue form; "TKNO_X" gives
            // cboName "cbbGrid_DM_TK_TKNO_X".
            if (colName.Substring(0, 5) == "TKNO_" || colName.Substring(0, 5) == "TKCO_")
            {
                frmName = "frmDM_TK";
                cboName = "cbbGrid_DM_TK_" + colName;
            }
            // The goods column keeps its generated cboName "cbbGrid_MA_VTU", which setDataForCbb
            // matches, but opens the goods form and does not jump on Enter.
            if (colName == "MA_VTU")
            {
                cbo.EnterTab = false;
                frmName = "frmDM_HANGHOA";
            }
            if (colName == "MA_DVT")
            {
                frmName = "frmDM_HANGHOA";
                cboName = "cbbGrid_DVT";
            }

            // DGIA_VON and MA_DVT columns get the data and layout only, with no form hooks, no
            // focus handlers and no name.
            if (colName != "DGIA_VON" && colName != "MA_DVT")
            {
                // These two columns get search-style focus handlers and no openForm hook, so only
                // the key-press search can open a lookup for them.
                if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN")
                {
                    cbo.FormName = frmName;
                    cbo.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
                    cbo.Name = cboName;
                    cbo.gotFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_GotFocus);
                    cbo.lostFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_LostFocus);
                }
                else
                {
                    cbo.FormName = frmName;
                    cbo.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
                    cbo.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
                    cbo.Name = cboName;
                    cbo.gotFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
                    cbo.lostFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
                }
            }
            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }
        /// <summary>
        /// Variant that fills a combobox supplied by the caller and hands it back through ref,
        /// creating one when cbo is null. A null dt returns at once and leaves cbo untouched, even
        /// when it is null. Unlike the overload above, it has no account-column branch, MA_VTU
        /// keeps EnterTab true, and MA_CHUONG and MA_LOAIKHOAN get no FormName.
        /// </summary>
        private void AddCboToDataGridView(IFS2008_DataGridView dataGrid, string colName, ref IFS2008_cbbListview cbo, DataTable dt)
        {
            if (dt == null) return;
            if (cbo == null)
                cbo = new IFS2008_cbbListview();
            cbo.EnterTab = true;
            cbo.listviewColWidth1 = 90;
            cbo.listviewWidth = 300;
            cbo.dataTable = dt;
            string frmName = "";
            string cboName = "";
            if (colName.Substring(0, 3) == "MA_")
            {
                frmName = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                cboName = "cbbGrid_" + colName;
            }

            if (colName == "MA_VTU") frmName = "frmDM_HANGHOA";

            if (colName == "MA_DVT")
            {
                frmName = "frmDM_HANGHOA";
                cboName = "cbbGrid_DVT";
            }

            // As in the other overload, DGIA_VON and MA_DVT get only data, with no hooks or name.
            if (colName != "DGIA_VON" && colName != "MA_DVT")
            {
                if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN")
                {
                    cbo.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
                    cbo.Name = cboName;
                    cbo.gotFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_GotFocus);
                    cbo.lostFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListView_TimKiem_LostFocus);
                }
                else
                {
                    cbo.FormName = frmName;
                    cbo.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
                    cbo.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
                    cbo.Name = cboName;
                    cbo.gotFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
                    cbo.lostFocusDelegate += new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
                }
            }
            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }

        /// <summary>
        /// Adds key to htb as a decimal, or as defaultValue when value is null or DBNull. Text such
        /// as "1,234.5" has its number separators stripped by CUtil.removeSepaNumber before
        /// conversion. Hashtable.Add throws if key is already present, so each key may be added
        /// only once.
        /// </summary>
        private void AddDecimalValueToHashtable(Hashtable htb, string key, object value, object defaultValue)
        {
            if (value == null || value == DBNull.Value)
            {
                htb.Add(key, defaultValue);
                return;
            }
            htb.Add(key, IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(value.ToString())));
        }

        /// <summary>
        /// Stores lastID as LASTID in the LIST_ID row whose TABLES and FIELD_NAME match, and
        /// returns the result of the update call. It runs on the form's connection and transaction
        /// fields, so a transaction must already be open. Single quotes are doubled and null names
        /// become empty strings before they are placed in the condition.
        /// </summary>
        private bool UpdateLIST_ID(string tableName, string keyName, int lastID)
        {
            string updateTableName = "LIST_ID";
            Hashtable hatbUpdateItem = new Hashtable();
            string strUpdateCondition = "\"TABLES\" = '" + (tableName ?? "").Replace("'", "''") + "' and \"FIELD_NAME\" = '" + (keyName ?? "").Replace("'", "''") + "'";
            hatbUpdateItem.Add("LASTID", lastID);
            return m_updateData.Update(updateTableName, hatbUpdateItem, strUpdateCondition, connection, ref transaction);
        }

        /// <summary>
        /// Key hook for a voucher-number text box. It remembers the box in m_txtMAcurrent, and only
        /// Tab does anything further.
        /// </summary>
        private void txtMA_CheckOnkeyTabSender(object Sender, Keys keyData)
        {
            m_txtMAcurrent = (IFS2008_TextBox)Sender;
            if (keyData == Keys.Tab)
            {
                // An unknown number opens the search dialog. A known one copies its NGAY_CTGS into
                // txtNgayCTGS, using the first match.
                DataRow[] drSelect = GetDM_CTGS().Select("SO_CTGS = '" + m_txtMAcurrent.Text.Replace("'", "''") + "'");
                if (drSelect.Length == 0)
                {
                    OpenFrmSearch(Sender);
                }
                else
                {
                    txtNgayCTGS.Text = drSelect[0]["NGAY_CTGS"].ToString();
                }
            }
        }

        /// <summary>
        /// Gives the header controls the same two hooks as the grid comboboxes. txtSoCTGS needs the
        /// "frmDM_CTGS" FormName, because OpenFrmDM and setTextForCbb check it to handle voucher
        /// numbers.
        /// </summary>
        private void SetEventForCbb()
        {
            txtSoCTGS.FormName = "frmDM_CTGS";
            cbbDTPhapNhan.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            cbbPTNX.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            cbbMaNTE.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            cbbKho.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            txtSoCTGS.openForm = new IFS2008_TextBox.openFormHandle(OpenFrmDM);
            cbbPTNX.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            cbbDTPhapNhan.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            cbbMaNTE.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            cbbKho.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            txtSoCTGS.kpFunc = new IFS2008_TextBox.keyPressFunc(OpenFrmSearch);
        }

        /// <summary>
        /// Opens the catalogue form for the control that raised the hook, reading the form name and
        /// current text from that control, so strFormName is not used. Read-only text boxes open
        /// nothing. Any exception goes to the shared handler.
        /// </summary>
        private void OpenFrmDM(object sender, string strFormName)
        {
            try
            {
                string frmName = "";
                string str = "";
                if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
                {
                    IFS2008_cbbListview_Label obj = (IFS2008_cbbListview_Label)sender;
                    frmName = obj.FormName;
                    str = obj.Text.Trim();
                }
                // This test is separate from the label check above, but a label-type sender fails
                // it and the TextBox test below, so the values read above stay.
                if (sender.GetType() == typeof(IFS2008_cbbListview))
                {
                    IFS2008_cbbListview obj = (IFS2008_cbbListview)sender;
                    frmName = obj.FormName;
                    str = obj.Text.Trim();
                }
                else if (sender.GetType() == typeof(IFS2008_TextBox))
                {
                    IFS2008_TextBox obj = (IFS2008_TextBox)sender;
                    if (obj.ReadOnly) return;
                    frmName = obj.FormName;
                    str = obj.Text.Trim();
                    // For the voucher-number box, dtTableCTGS is cleared. frm_SelectedIDs later
                    // calls Select on it, so it must hold a table again before a selection reaches
                    // that path.
                    if (obj.FormName == "frmDM_CTGS")
                    {
                        dtTableCTGS = null;
                    }
                }
                // The NTE lookup is shown through the TTE catalogue form.
                if (frmName == "frmDM_NTE")
                    frmName = "frmDM_TTE";
                frmDANHMUC_Parent.OpenFormByName(frmName, this.ParentForm, sender);
                // If the opened form provides a jump callback, it receives the typed text so it
                // can position on that code.
                if (frmDANHMUC_Parent.DM_DelegateJump != null)
                    frmDANHMUC_Parent.DM_DelegateJump(sender, str);
                // These are static hooks, set after the form opens and replaced on every call, so
                // the last control to open a form is the one whose picks and refreshes come back
                // to this form.
                IFS2008_DataGridView.Setvalue = new IFS2008_DataGridView.DlgSetValue(setTextForCbb);
                frmDANHMUC_Parent.DM_Delegate = new frmDANHMUC_Parent.DM_DelegateHandel(setDataForCbb);
            }
            catch (Exception ex)
            {
                IFS.ExceptionHandler.Process(ex);
            }
        }

        /// <summary>
        /// Callback from a catalogue form after its data changes. sender must be a frmParent, and
        /// its objOpen is the control that opened it. Known control names reload their list from
        /// getDataIFS. Other names take a copy of dtTable sorted by the code column, e.g. FormName
        /// "frmDM_KHO" sorts by "MA_KHO". Errors are shown in an information dialog.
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
                        DataView dsView = new DataView(dtTable);
                        // This sort is only used by the default case, but building it still needs
                        // a FormName that contains '_'.
                        dsView.Sort = "MA_" + cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);
                        switch (cbb.Name)
                        {
                            case "cbbDTPhapNhan":
                                cbb.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case "cbbPTNX":
                                // Label comboboxes pass NHAP_XUAT when loading the PTNX list,
                                // while the plain combobox case below loads it without that
                                // argument.
                                cbb.dataTable = getDataIFS.GetDM_PTNX(NHAP_XUAT);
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
                            default:
                                cbb.dataTable = dsView.ToTable().Copy();
                                break;
                        }

                    }
                    if (frm.objOpen.GetType() == typeof(IFS2008_cbbListview))
                    {
                        IFS2008_cbbListview cbb = (IFS2008_cbbListview)frm.objOpen;
                        DataView dsView = new DataView(dtTable);
                        string strFrmName = cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);
                        // The goods form is named HANGHOA, but its code column is MA_VTU, so the
                        // sort column is renamed to match.
                        if (strFrmName == "HANGHOA") strFrmName = "VTU";
                        dsView.Sort = "MA_" + strFrmName;
                        switch (cbb.Name)
                        {
                            case "cbbDTPhapNhan":
                                cbb.dataTable = getDataIFS.GetDTPhapNhan();
                                break;
                            case "cbbPTNX":
                                cbb.dataTable = getDataIFS.GetDM_PTNX();
                                break;
                            case "cbbGrid_MA_VTU":
                                cbb.dataTable = getDataIFS.GetDM_HHOA();
                                break;
                            case "cbbGrid_MA_THUE":
                                cbb.dataTable = getDataIFS.GetDM_THUE();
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
                            default:
                                cbb.dataTable = dsView.ToTable().Copy();
                                break;
                        }

                    }
                }
            }
            catch (Exception oneEx)
            {
                alert.showDialog(oneEx.ToString(), alertStyle.Information);
            }

        }

        /// <summary>
        /// Receives a code picked in a catalogue form and writes it into the control that opened
        /// it. Comboboxes accept it only if checkValue or checkValue1 passes, otherwise a critical
        /// alert is shown and focus returns to the control. On every path it ends by setting the
        /// static IFS2008_DataGridView.booAlowCloseForm to true.
        /// </summary>
        private void setTextForCbb(object sender, string strMa)
        {
            if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
            {
                IFS2008_cbbListview_Label cbo = (IFS2008_cbbListview_Label)sender;
                if (cbo.checkValue1(strMa))
                {
                    cbo.Text = strMa;
                    cbo.Focus();

                }
                else
                {
                    alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.Critical);
                    cbo.Focus();
                }
            }
            else if (sender.GetType() == typeof(IFS2008_cbbListview))
            {
                IFS2008_cbbListview cbo = (IFS2008_cbbListview)sender;
                if (cbo.checkValue(strMa))
                {
                    cbo.Text = strMa;
                    // Grid comboboxes move focus on after the value is written. Header comboboxes
                    // just take focus back.
                    if (cbo.Name.Contains("cbbGrid"))
                    {
                        // A new tax code means the current detail row's amounts must be recomputed
                        // from quantity and DON_GIA1.
                        if (cbo.Name == "cbbGrid_MA_THUE")
                        {
                            if (dgrChiTiet.CurrentRow != null)
                            {
                                decimal SO_LUONG, DON_GIA2, TIEN_BAN, TIEN_VON, TIEN_TTTDB, TIENTHUENK, TIEN_CK, TY_GIA, TIEN_HANG;
                                SO_LUONG = DON_GIA2 = TIEN_BAN = TIEN_VON = TIEN_TTTDB = TIENTHUENK = TIEN_CK = TY_GIA = TIEN_HANG = 0;
                                object OBJ_MA_THUE;
                                decimal THUE_GTGT = 0;
                                bool IS_VAT_TTIEP = false;
                                DataRow[] arrCboThue;
                                DataGridViewRow dr = dgrChiTiet.CurrentRow;
                                OBJ_MA_THUE = dr.Cells["MA_THUE"].Value;
                                THUE_GTGT = 0;
                                IS_VAT_TTIEP = false;
                                // Tax flags are looked up by the MA_THUE cell of the current row
                                // in the cached tax list. With no match, the rate stays 0 and the
                                // price is treated as excluding VAT.
                                arrCboThue = _cboDM_THUE.dataTable.Select("MA_THUE = '" + OBJ_MA_THUE.ToString() + "'");
                                if (arrCboThue.Length > 0)
                                {
                                    IS_VAT_TTIEP = IFS.ConvertIFS.ToBoolean(arrCboThue[0]["VAT_TTIEP"].ToString());
                                    THUE_GTGT = IFS.ConvertIFS.ToDecimal(arrCboThue[0]["THUE_XUAT"].ToString());
                                }
                                SO_LUONG = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["SO_LUONG"].Value.ToString()));
                                DON_GIA2 = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["DON_GIA1"].Value.ToString()));
                                // Example: SO_LUONG 2 and DON_GIA1 550 give 1100 for TIEN_BAN,
                                // TIEN_HANG and TIEN_VON.
                                TIEN_BAN = DON_GIA2 * SO_LUONG;
                                TIEN_HANG = TIEN_BAN;
                                TIEN_VON = TIEN_BAN;
                                if (IS_VAT_TTIEP)
                                {
                                    // VAT-inclusive prices are reduced to the net amount, e.g.
                                    // 1100 * 100 / (100 + 10) = 1000. TIEN_HANG keeps the gross
                                    // 1100.
                                    TIEN_BAN = TIEN_BAN * 100 / (100 + THUE_GTGT);
                                    TIEN_VON = TIEN_BAN;
                                }
                                else
                                {
                                    TIEN_VON = TIEN_BAN;
                                }
                                // In foreign-currency mode, all three amounts are multiplied by
                                // the exchange rate from txtTyGiaTT.
                                if (chkNgoaiTe.Checked)
                                {
                                    TY_GIA = IFS.ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
                                    TIEN_HANG = TIEN_HANG * TY_GIA;
                                    TIEN_BAN = TIEN_BAN * TY_GIA;
                                    TIEN_VON = TIEN_VON * TY_GIA;
                                }
                                // Import and special-tax amounts are percentages of TIEN_HANG and
                                // are written to the row only in import/export mode. Otherwise
                                // both stay 0 in the totals below.
                                if (chkXuatNhapKhau.Checked)
                                {
                                    decimal THUE_XUAT_NK, THUE_XUAT_DB;
                                    THUE_XUAT_NK = THUE_XUAT_DB = 0;
                                    THUE_XUAT_NK = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["THUEXUATNK"].Value.ToString()));
                                    THUE_XUAT_DB = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["THUETTDB"].Value.ToString()));
                                    TIENTHUENK = TIEN_HANG * THUE_XUAT_NK / 100;
                                    TIEN_TTTDB = TIEN_HANG * THUE_XUAT_DB / 100;
                                    dr.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(TIEN_HANG * THUE_XUAT_NK / 100);
                                    dr.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(TIEN_HANG * THUE_XUAT_DB / 100);
                                }
                                TIEN_CK = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["TYLE_CK"].Value.ToString()));
                                // Discount is TYLE_CK percent of TIEN_HANG, e.g. 5% of 1100 = 55.
                                decimal chietKhau = TIEN_HANG * TIEN_CK / 100;
                                dr.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(TIEN_HANG * TIEN_CK / 100);
                                dr.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(TIEN_HANG);
                                decimal CHI_PHI_KHAC = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr.Cells["CPHI_KHAC"].Value.ToString()));
                                // For 'N' vouchers, the computed value is TIEN_VON built on the
                                // net amount. Any other NHAP_XUAT value computes TIEN_BAN instead.
                                // Example for 'N': 1000 + 0 + 0 + 0 - 55 = 945.
                                if (NHAP_XUAT == 'N')
                                {
                                    TIEN_VON = TIEN_BAN + TIENTHUENK + TIEN_TTTDB + CHI_PHI_KHAC - chietKhau;
                                    dr.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(TIEN_VON);
                                }
                                else
                                {
                                    TIEN_BAN = TIEN_VON + TIENTHUENK + TIEN_TTTDB + CHI_PHI_KHAC - chietKhau;
                                    dr.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(TIEN_BAN);
                                }
                            }
                            // Tax is recomputed for the current cell's row even when CurrentRow
                            // was null above.
                            TinhThue(dgrChiTiet, dgrChiTiet.CurrentCell.RowIndex, 0);
                        }

                        // Focus moves to btnDelete and a Tab key press and release is then sent
                        // (virtual key 9, where flag 2 is the key-up event), so focus leaves the
                        // delete button for the next control.
                        btnDelete.Focus();
                        keybd_event(9, 0, 0, UIntPtr.Zero);
                        keybd_event(9, 0, 2, UIntPtr.Zero);
                    }
                    else
                        cbo.Focus();
                }
                else
                {
                    alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.Critical);
                    cbo.Focus();
                }
            }
            else if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                txt.Text = strMa;
                // For the voucher-number box, the voucher date is filled from the first matching
                // row.
                if (txt.FormName == "frmDM_CTGS")
                {
                    DataRow[] drSelect = GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text + "'");
                    if (drSelect.Length > 0)
                    {
                        txtNgayCTGS.Text = drSelect[0]["NGAY_CTGS"].ToString();
                    }                    
                }                 
                txt.Focus();                
            }
            IFS2008_DataGridView.booAlowCloseForm = true;
        }

        /// <summary>
        /// Opens frmSearch2 on a two-column copy of the control's list and remembers the control in
        /// objTemp for frm_SelectedIDs. Column names come from FormName, e.g. "frmDM_KHO" gives
        /// "DM_KHO", then "MA_KHO" and "TEN_KHO". The voucher-number box searches its voucher list
        /// by SO_CTGS and NGAY_CTGS instead. Read-only text boxes open nothing.
        /// </summary>
        private void OpenFrmSearch(object sender)
        {
            string frmName = "";
            string idName = "";
            string idName1 = "";
            objTemp = sender;
            DataTable dtTable = new DataTable();
            if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
            {
                IFS2008_cbbListview_Label obj = (IFS2008_cbbListview_Label)sender;
                dtTable = obj.dataTable.Copy();
                // Only the first two columns are kept. Removing from the end keeps the lower
                // indexes valid while the loop runs.
                if (dtTable.Columns.Count > 2)
                {
                    for (int i = dtTable.Columns.Count - 1; i > 1; i--)
                    {
                        dtTable.Columns.RemoveAt(i);
                    }
                }
                frmName = obj.FormName.Substring(3);
                idName = "MA" + frmName.Substring(2);
                idName1 = "TEN" + frmName.Substring(2);
            }
            // Separate from the label check above. For a label sender it fails, and the else-if
            // below is then skipped too.
            if (sender.GetType() == typeof(IFS2008_cbbListview))
            {
                IFS2008_cbbListview obj = (IFS2008_cbbListview)sender;
                dtTable = obj.dataTable.Copy();
                if (dtTable.Columns.Count > 2)
                {
                    for (int i = dtTable.Columns.Count - 1; i > 1; i--)
                    {
                        dtTable.Columns.RemoveAt(i);
                    }
                }
                frmName = obj.FormName.Substring(3);
                idName = "MA" + frmName.Substring(2);
                idName1 = "TEN" + frmName.Substring(2);
            }
            else if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox obj = (IFS2008_TextBox)sender;
                if (obj.ReadOnly) return;
                dtTable = GetDM_CTGS();
                frmName = "DM_CTGS";
                idName = "SO" + frmName.Substring(2);
                idName1 = "NGAY" + frmName.Substring(2);
            }



            // Form names that differ from their code column names are mapped back, so headers and
            // widths use the real column names of dtTable.
            if (idName == "MA_HANGHOA")
            {
                idName = "MA_VTU";
            }
            if (idName == "MA_LOAIKHOAN2")
            {
                idName = "MA_LOAIKHOAN";
            }
            Hashtable htbCoreHeader = new Hashtable();
            // The header is taken from the shared header table when it has a non-empty entry,
            // otherwise the raw column name is shown.
            if (frmParent.m_htHeaderDgr_vi != null && frmParent.m_htHeaderDgr_vi.Contains(idName) && frmParent.m_htHeaderDgr_vi[idName].ToString() != "")
                htbCoreHeader.Add(idName, frmParent.m_htHeaderDgr_vi[idName].ToString());
            else
                htbCoreHeader.Add(idName, idName);
            if (idName1 == "TEN_HANGHOA")
            {
                idName1 = "TEN_VTU";
            }
            if (idName1 == "TEN_LOAIKHOAN2")
            {
                idName1 = "TEN_LOAIKHOAN";
            }
            if (frmParent.m_htHeaderDgr_vi != null && frmParent.m_htHeaderDgr_vi.Contains(idName1) && frmParent.m_htHeaderDgr_vi[idName1].ToString() != "")
                htbCoreHeader.Add(idName1, frmParent.m_htHeaderDgr_vi[idName1].ToString());
            else
                htbCoreHeader.Add(idName1, idName1);
            // The code column is 100 wide and the name column 250.
            Hashtable htbCoreWidth = new Hashtable();
            htbCoreWidth.Add(idName, 100);
            htbCoreWidth.Add(idName1, 250);
            frmSearch2 frm = new frmSearch2(dtTable, htbCoreHeader, htbCoreWidth, idName, idName1);
            try
            {
                // Removing the handler before adding it keeps exactly one subscription. Any
                // exception from the removal is ignored.
                frm.SelectChangerEventArgs -= frm_SelectedIDs;
            }
            catch (Exception)
            {

            }
            frm.SelectChangerEventArgs += new SelectChangerEventHandler(frm_SelectedIDs);
            // The dialog is modal, so frm_SelectedIDs runs before this returns whenever a
            // selection is raised.
            frm.ShowDialog();
        }

        /// <summary>
        /// Handles the search dialog's selection, using only the first ID and the control stored in
        /// objTemp. An empty selection just moves focus to txtSoCTGS.
        /// </summary>
        private void frm_SelectedIDs(System.Collections.ArrayList SelectedIDs)
        {
            if (SelectedIDs.Count > 0)
            {
                if (objTemp.GetType() == typeof(IFS2008_cbbListview_Label))
                {
                    IFS2008_cbbListview_Label cbo = (IFS2008_cbbListview_Label)objTemp;
                    cbo.Text = SelectedIDs[0].ToString();
                }
                if (objTemp.GetType() == typeof(IFS2008_cbbListview))
                {
                    IFS2008_cbbListview cbo = (IFS2008_cbbListview)objTemp;
                    cbo.Text = SelectedIDs[0].ToString();                  
                    // A hidden grid combobox is shown again and the method returns right away.
                    if (!cbo.Visible)
                    {
                        cbo.Visible = true; return;
                    }
                }
                else if (objTemp.GetType() == typeof(IFS2008_TextBox))
                {
                    IFS2008_TextBox txt = (IFS2008_TextBox)objTemp;
                    txt.Text = SelectedIDs[0].ToString();
                    // The chosen number is checked against dtTableCTGS. With no match, txtSoCTGS
                    // is cleared. Otherwise the voucher date is copied.
                    DataRow[] dr = dtTableCTGS.Select("SO_CTGS = '" + SelectedIDs[0].ToString() + "'");
                    if (dr.Length == 0)
                    {
                        txtSoCTGS.Text = "";
                    }
                    else
                    {
                        txtNgayCTGS.Text = dr[0]["NGAY_CTGS"].ToString();
                    }
                }
            }
            else
            {
                txtSoCTGS.Focus();
            }
        }
        #endregion

        /// <summary>
        /// Standard disposal: designer components are released only when disposing is true, and
        /// then the base form cleans up.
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
