/*
 * Gives a voucher form its key checks and its lookup wiring. It tests keys and voucher numbers
 * against the database with PostgreSQL queries built from escaped E'' literals, and draws random
 * numbers until one is free as a CTU_NXHH primary key. It attaches list comboboxes to detail-grid
 * columns and header controls, wiring them to OpenFrmDM, which opens a catalogue form, and to
 * OpenFrmSearch, which opens a frmSearch2 picker. OpenFrmDM installs setTextForCbb and
 * setDataForCbb as static callbacks that later write the chosen code back and reload the control's
 * list. OpenFrmSearch stores its sender in objTemp so that frm_SelectedIDs knows which control
 * receives the picked code.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.ComponentModel;
using Npgsql;
using IFS.Data;
using IFS2008_Controls;
using IFS2008_Controls.Delegates;
using DANHMUC;

namespace VTHH
{
    public partial class frmXuatChuyenKho : frmCNCT_VTHH_Parent
    {
        #region check exits primary key

        // Kiem tra Khoa co bi trung khong
        private bool IsExits(string tableName, string columnName, object oldKey, object newKey, bool isUpdate)
        {
            // Returns true when the query finds at least one row in its first table, and false
            // otherwise.
            bool bIsExits = false;
            string strSelect = "";
            if (isUpdate)
            {
                // On update, rows that still hold oldKey are excluded, so a record that keeps its
                // own key is not counted as a duplicate of itself. Both values pass through
                // ToSqlLiteral, while the table and column names are only wrapped in double
                // quotes.
                strSelect = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" =" + ToSqlLiteral(newKey) + " and  \"" + columnName + "\" <>" + ToSqlLiteral(oldKey);
            }
            else
            {
                strSelect = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" =" + ToSqlLiteral(newKey);
            }
            DataSet ds = m_getData.GetDataSetBySql(strSelect);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                bIsExits = true;
            }
            return bIsExits;
        }

        /// <summary>
        /// Builds a PostgreSQL escape-string literal. Each backslash is doubled because E'' strings
        /// treat backslash as an escape character, and each single quote is doubled as well. For
        /// example, O'B\x becomes E'O''B\\x'. Convert.ToString turns a null value into an empty
        /// string.
        /// </summary>
        private static string ToSqlLiteral(object value)
        {
            return "E'" + Convert.ToString(value).Replace("\\", "\\\\").Replace("'", "''") + "'";
        }

        private bool IsExitsSO_CTU(object maCTU, string soCTU)
        {
            // The count is filtered by the form's LoaiCTU value and by soCTU. Any reply other than
            // the exact string "0" counts as existing.
            string strSql = "select COUNT(*) from \"CTU_NXHH\" WHERE \"MA_CTU\" = " + ToSqlLiteral(LoaiCTU) + " AND \"SO_CTU\" = " + ToSqlLiteral(soCTU);
            if (m_getData.GetDataAsString(strSql) == "0")
            {
                return false;
            }
            return true;
        }

        // Xuất ra khoa ngau nhien
        private string CreateKEY()
        {
            // Random.Next returns a non-negative int below int.MaxValue. The Random instance is
            // created anew on each call.
            System.Random r = new System.Random();
            int key = r.Next();
            bool isEXITS = IsExits("CTU_NXHH", "PR_KEY", "", key.ToString(), false);
            // Draws again until no CTU_NXHH row has this PR_KEY, so the returned key is free at
            // the time of the check. The key is compared as a quoted text literal.
            while (isEXITS)
            {
                key = r.Next();
                isEXITS = IsExits("CTU_NXHH", "PR_KEY", "", key.ToString(), false);
            }
            return key.ToString();
        }
        #endregion
        #region Add combobox vào dgr
        /// <summary>
        /// Both prefix tests take substrings without checking length, so colName must have at least
        /// five characters or Substring throws.
        /// </summary>
        private void AddCboToDataGridView(IFS2008_DataGridView dataGrid, string colName, DataTable dt)
        {
            if (dt == null) return;
            IFS2008_cbbListview cbo = new IFS2008_cbbListview();
            cbo.EnterTab = true;
            cbo.listviewColWidth1 = 90;
            cbo.listviewWidth = 300;
            cbo.dataTable = dt;
            string sForm = "";
            string name = "";
            if (colName.Substring(0, 3) == "MA_")
            {
                // The form name is "frmDM_" plus everything after the first underscore. For
                // example, MA_KHO gives frmDM_KHO with combobox name cbbGrid_MA_KHO, and
                // MA_LOAIKHOAN gives frmDM_LOAIKHOAN.
                sForm = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                name = "cbbGrid_" + colName;
            }
            // Account columns (TKNO_/TKCO_) share the frmDM_TK catalogue. They get only the search
            // picker and search focus handlers, and they return early so the generic wiring below
            // is never applied to them.
            if (colName.Substring(0, 5) == "TKNO_" || colName.Substring(0, 5) == "TKCO_")
            {
                sForm = "frmDM_TK";
                name = "cbbGrid_DM_TK_" + colName;
                cbo.FormName = sForm;
                cbo.kpFunc = new keyPressFunc(OpenFrmSearch);
                cbo.Name = name;
                cbo.gotFocusDelegate += new gotFocusHandler(cbbListView_TimKiem_GotFocus);
                cbo.lostFocusDelegate += new gotFocusHandler(cbbListView_TimKiem_LostFocus);
                dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
                return;
            }
            if (colName == "MA_VTU")
            {
                // For MA_VTU, Enter does not tab onward. Its catalogue is frmDM_HANGHOA, while its
                // name stays cbbGrid_MA_VTU from the MA_ branch.
                cbo.EnterTab = false;
                sForm = "frmDM_HANGHOA";
            }
            if (colName == "MA_DVT")
            {
                // MA_DVT gets a form and a fixed name, but the condition below excludes it. It is
                // therefore added to the grid with only its data table and no form or search
                // handlers. DGIA_VON is treated the same way.
                sForm = "frmDM_HANGHOA";
                name = "cbbGrid_DVT";
            }
            if (colName != "DGIA_VON" && colName != "MA_DVT")
            {
                // These three columns get search only. No catalogue form is opened from them.
                if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_KMCP")
                {
                    cbo.FormName = sForm;
                    cbo.kpFunc = new keyPressFunc(OpenFrmSearch);
                    cbo.Name = name;
                    cbo.gotFocusDelegate += new gotFocusHandler(cbbListView_TimKiem_GotFocus);
                    cbo.lostFocusDelegate += new gotFocusHandler(cbbListView_TimKiem_LostFocus);
                }
                else
                {
                    cbo.FormName = sForm;
                    // All other columns can open their catalogue form through OpenFrmDM as well as
                    // the search picker. They use the label-style focus handlers.
                    cbo.openForm = new openFormHandle(OpenFrmDM);
                    cbo.kpFunc = new keyPressFunc(OpenFrmSearch);
                    cbo.Name = name;
                    cbo.gotFocusDelegate += new gotFocusHandler(cbbListViewLabel_GotFocus);
                    cbo.lostFocusDelegate += new gotFocusHandler(cbbListViewLabel_LostFocus);
                }
            }
            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }
        /// <summary>
        /// Same wiring as the overload above, but the combobox comes in by ref and is created only
        /// when null, so the caller keeps the instance that ends up in the grid. This overload has
        /// no TKNO_/TKCO_ branch. Its search-only branch leaves cbo.FormName as it was, yet
        /// OpenFrmSearch reads that name.
        /// </summary>
        private void AddCboToDataGridView(IFS2008_DataGridView dataGrid, string colName, ref IFS2008_cbbListview cbo, DataTable dt)
        {
            if (dt == null) return;
            if (cbo == null) cbo = new IFS2008_cbbListview();
            cbo.EnterTab = true;
            cbo.listviewColWidth1 = 90;
            cbo.listviewWidth = 300;
            cbo.dataTable = dt;
            string sForm = "";
            string name = "";
            if (colName.Substring(0, 3) == "MA_")
            {
                sForm = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                name = "cbbGrid_" + colName;
            }
            if (colName == "MA_VTU")
            {
                sForm = "frmDM_HANGHOA";
            }
            if (colName == "MA_DVT")
            {
                sForm = "frmDM_HANGHOA";
                name = "cbbGrid_DVT";
            }
            if (colName != "DGIA_VON" && colName != "MA_DVT")
            {
                if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_KMCP")
                {
                    cbo.kpFunc = new keyPressFunc(OpenFrmSearch);
                    cbo.Name = name;
                    cbo.gotFocusDelegate += new gotFocusHandler(cbbListView_TimKiem_GotFocus);
                    cbo.lostFocusDelegate += new gotFocusHandler(cbbListView_TimKiem_LostFocus);
                }
                else
                {
                    cbo.FormName = sForm;
                    cbo.openForm = new openFormHandle(OpenFrmDM);
                    cbo.kpFunc = new keyPressFunc(OpenFrmSearch);
                    cbo.Name = name;
                    cbo.gotFocusDelegate += new gotFocusHandler(cbbListViewLabel_GotFocus);
                    cbo.lostFocusDelegate += new gotFocusHandler(cbbListViewLabel_LostFocus);
                }
            }
            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }
        #endregion
        /// <summary>
        /// A null or DBNull value stores defaultValue. Anything else is passed as text through
        /// CUtil.removeSepaNumber and then converted with IFS.ConvertIFS.ToDecimal. Hashtable.Add
        /// throws if the key is already present.
        /// </summary>
        private void AddDecimalValueToHashtable(Hashtable htb, string key, object value, object defaultValue)
        {
            if (value == null || value == System.DBNull.Value)
                htb.Add(key, defaultValue);
            else
                htb.Add(key, IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(value.ToString())));
        }
        // Update so LIST_ID cho cac bang large volume
        private bool UpdateLIST_ID(string tableName, string keyName, int lastID)
        {
            // Writes lastID into the LIST_ID row whose TABLES and FIELD_NAME match. It runs on the
            // form's connection and transaction, so it commits or rolls back together with the
            // caller's other writes.
            string tbl = "LIST_ID";
            string strWhere = "\"TABLES\" = '" + tableName + "' and \"FIELD_NAME\" = '" + keyName + "'";
            Hashtable ht = new Hashtable();
            ht.Add("LASTID", lastID);
            return m_updateData.Update(tbl, ht, strWhere, connection, ref transaction);
        }
        private void VisibleColumnsDataGridView(IFS2008_DataGridView grid, bool b, params string[] colName)
        {
            foreach (string strColName in colName)
            {
                // Names that the grid does not contain are skipped without error.
                if (grid.Columns.Contains(strColName))
                    grid.Columns[strColName].Visible = b;
            }

        }
        private void txtMA_CheckOnkeyTabSender(Object Sender, Keys keyData)
        {
            // The sender is recorded for every key, but only Tab triggers the lookup.
            m_txtMAcurrent = (IFS2008_TextBox)Sender;
            if (keyData == System.Windows.Forms.Keys.Tab)
            {
                // Quotes are doubled for DataTable.Select filter syntax. With no matching SO_CTGS
                // the picker opens. With a match, the first row's NGAY_CTGS fills the date box.
                DataRow[] row = GetDM_CTGS().Select("SO_CTGS = '" + m_txtMAcurrent.Text.Replace("'", "''") + "'");
                if (row.Length == 0)
                {
                    OpenFrmSearch(Sender);
                }
                else
                    txtNgayCTGS.Text = row[0]["NGAY_CTGS"].ToString();

            }
        }

        private void SetEventForCbb()
        {
            // This form name is the marker that OpenFrmDM and setTextForCbb check to recognise the
            // CTGS text box.
            txtSoCTGS.FormName = "frmDM_CTGS";

            cbbDTPhapNhan.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            cbbPTNX.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            cbbKhoNhap.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            cbbKhoXuat.openForm = new IFS2008_Controls.Delegates.openFormHandle(OpenFrmDM);
            // The text box takes its own nested delegate types, not the shared ones in
            // IFS2008_Controls.Delegates.
            txtSoCTGS.openForm = new IFS2008_Controls.IFS2008_TextBox.openFormHandle(OpenFrmDM);

            cbbDTPhapNhan.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            cbbPTNX.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            cbbKhoNhap.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            cbbKhoXuat.kpFunc = new IFS2008_Controls.Delegates.keyPressFunc(OpenFrmSearch);
            txtSoCTGS.kpFunc = new IFS2008_Controls.IFS2008_TextBox.keyPressFunc(OpenFrmSearch);
        }
        private void OpenFrmDM(object sender, string strFormName)
        {
            try
            {
                string strForm = "";
                string OpenFormStr = "";
                // Type tests use exact runtime types, so a subclass of these controls matches none
                // of the branches. In that case strForm stays empty.
                if (sender.GetType() == (typeof(IFS2008_cbbListview_Label)))
                {
                    IFS2008_cbbListview_Label tmpcbo = (IFS2008_cbbListview_Label)sender;
                    strForm = tmpcbo.FormName;
                    OpenFormStr = tmpcbo.Text.Trim();
                }
                if (sender.GetType() == (typeof(IFS2008_cbbListview)))
                {
                    IFS2008_cbbListview tmpcbo = (IFS2008_cbbListview)sender;
                    strForm = tmpcbo.FormName;
                    OpenFormStr = tmpcbo.Text.Trim();
                }
                else if (sender.GetType() == typeof(IFS2008_TextBox))
                {
                    IFS2008_TextBox tmpcbo = (IFS2008_TextBox)sender;
                    // Read-only text boxes never open a catalogue.
                    if (tmpcbo.ReadOnly) return;
                    strForm = tmpcbo.FormName;
                    OpenFormStr = tmpcbo.Text.Trim();
                    // The CTGS table is cleared so that it is refreshed after the catalogue may
                    // have changed it.
                    if (tmpcbo.FormName == "frmDM_CTGS")
                        dtTableCTGS = null;
                }
                if (strForm == "frmDM_NTE")
                {
                    // The frmDM_NTE name is redirected to the frmDM_TTE form.
                    strForm = "frmDM_TTE";
                }
                // The sender is passed along so the opened catalogue can later report back which
                // control opened it, as setDataForCbb reads it from objOpen. If a jump delegate is
                // set, the control's current text is handed to it.
                frmDANHMUC_Parent.OpenFormByName(strForm, this.ParentForm, sender);
                if (frmDANHMUC_Parent.DM_DelegateJump != null)
                    frmDANHMUC_Parent.DM_DelegateJump(sender, OpenFormStr);
                // Both callbacks are static fields, so each call here points them at this form's
                // handlers, replacing whatever another form installed.
                IFS2008_Controls.IFS2008_DataGridView.Setvalue = new IFS2008_Controls.IFS2008_DataGridView.DlgSetValue(setTextForCbb);
                frmDANHMUC_Parent.DM_Delegate = new frmDANHMUC_Parent.DM_DelegateHandel(setDataForCbb);
            }
            catch (Exception ex) { IFS.ExceptionHandler.Process(ex); }
        }
        private void setDataForCbb(Object sender, DataTable dtTable)
        {
            try
            {
                // The sender must be a frmParent. A failed cast, like any other exception here,
                // ends in the alert dialog.
                frmParent frm = (frmParent)sender;

                if (frm.objOpen != null)
                {
                    if (frm.objOpen.GetType() == typeof(IFS2008_cbbListview_Label))
                    {
                        IFS2008_cbbListview_Label cbb = (IFS2008_cbbListview_Label)frm.objOpen;
                        DataView dv = new DataView(dtTable);
                        // The sort column is "MA_" plus the part of FormName after its first
                        // underscore, so frmDM_KHO sorts by MA_KHO. The sort is set before the
                        // switch, so it is evaluated for the named cases too.
                        dv.Sort = "MA_" + cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);
                        // Named controls reload their list from getDataIFS. Any other control gets
                        // a sorted copy of the table the catalogue sent back.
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
                        string temp = cbb.FormName.Substring(cbb.FormName.IndexOf('_') + 1);
                        // The goods catalogue is keyed by MA_VTU, not MA_HANGHOA, so frmDM_HANGHOA
                        // sorts by MA_VTU.
                        if (temp == "HANGHOA")
                        {
                            temp = "VTU";
                        }
                        dv.Sort = "MA_" + temp;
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
                                cbb.dataTable = getDataIFS.GetDM_THUE(false);
                                break;
                            case "cbbGrid_MA_KMCP":
                                cbb.dataTable = getDataIFS.GetDM_KMCP();
                                break;
                            case "cbbGrid_MA_DTTH":
                                // The MA_DTTH list is not reloaded directly. Instead the grid's
                                // cell-enter handler is rerun for that column on the current row,
                                // which requires dgrChiTiet.CurrentRow to be set.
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
                alert.showDialog(ex.ToString());
            }
        }

        private void setTextForCbb(object sender, string strMa)
        {
            if (sender.GetType() == (typeof(IFS2008_cbbListview_Label)))
            {
                IFS2008_cbbListview_Label tmpCboList = (IFS2008_cbbListview_Label)sender;
                // callEvent has to be decided before Text is assigned, because afterwards Text
                // always equals strMa. When cbbPTNX already shows the same code, the selection
                // handler is called directly.
                bool callEvent = false;
                if (tmpCboList.Name == "cbbPTNX"
                    && tmpCboList.Text == strMa)
                {
                    callEvent = true;
                }

                // checkValue1 decides whether the code may be chosen. A rejected code leaves Text
                // unchanged, shows a warning and refocuses the control.
                if (tmpCboList.checkValue1(strMa))
                {
                    if (callEvent)
                    {
                        cbbPTNX_selectedIndexChange(null, null);
                    }
                    tmpCboList.Text = strMa;
                    tmpCboList.Focus();
                }
                else
                {
                    alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.warning);
                    tmpCboList.Focus();
                }
            }
            else if (sender.GetType() == (typeof(IFS2008_cbbListview)))
            {
                IFS2008_cbbListview tmpCboList = (IFS2008_cbbListview)sender;
                if (tmpCboList.checkValue(strMa))
                {
                    tmpCboList.Text = strMa;
                    // Grid comboboxes do not keep focus. Focus goes to btnDelete, then a Tab key
                    // press and release (virtual key 9, with flag 2 meaning key up) is
                    // synthesised, so focus moves to the next control in tab order.
                    if (tmpCboList.Name.Contains("cbbGrid"))
                    {
                        // Choosing a goods code runs the grid's value-changed logic for the
                        // current cell, as if the user had edited it.
                        if (tmpCboList.Name == "cbbGrid_MA_VTU" && dgrChiTiet.CurrentCell != null)
                            dgrChiTiet_CellValueChanged(dgrChiTiet, new DataGridViewCellEventArgs(dgrChiTiet.CurrentCell.ColumnIndex, dgrChiTiet.CurrentCell.RowIndex));
                        btnDelete.Focus();
                        keybd_event(9, 0, 0, UIntPtr.Zero);
                        keybd_event(9, 0, 2, UIntPtr.Zero);
                    }
                    else tmpCboList.Focus();
                }
                else
                {
                    alert.showDialog("Bạn không được phép chọn giá trị này", alertStyle.warning);
                    tmpCboList.Focus();
                }
            }
            else if (sender.GetType() == (typeof(IFS2008_TextBox)))
            {
                IFS2008_TextBox tmpCboList = (IFS2008_TextBox)sender;
                // The text box takes the code without validation. For CTGS, the date is filled
                // from the first matching row, if there is one.
                tmpCboList.Text = strMa;
                if (tmpCboList.FormName == "frmDM_CTGS")
                {
                    DataRow[] row = GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text.Replace("'", "''") + "'");
                    if (row.Length != 0)
                        txtNgayCTGS.Text = row[0]["NGAY_CTGS"].ToString();
                }
                tmpCboList.Focus();
            }
            // Set at the end of every branch, including the rejected ones.
            IFS2008_Controls.IFS2008_DataGridView.booAlowCloseForm = true;
        }

        private void OpenFrmSearch(object sender)
        {
            string nameMa = "";
            string nameTen = "";
            string colName = "";
            // objTemp tells frm_SelectedIDs which control receives the picked code.
            objTemp = sender;
            System.Data.DataTable dtable = new DataTable();
            if (sender.GetType() == typeof(IFS2008_cbbListview_Label))
            {
                IFS2008_cbbListview_Label cbo = (IFS2008_cbbListview_Label)sender;
                dtable = cbo.dataTable.Copy();
                if (dtable.Columns.Count > 2)
                {
                    // Columns are removed from the end down to index 2, so the picker sees only
                    // the first two columns, taken to be code and name.
                    for (int i = dtable.Columns.Count - 1; i > 1; i--)
                    {
                        dtable.Columns.RemoveAt(i);
                    }
                }
                // Strips "frm" from the form name, then swaps the leading "DM" for "MA" or "TEN".
                // For example, frmDM_CHUONG gives DM_CHUONG, MA_CHUONG and TEN_CHUONG.
                colName = cbo.FormName.Substring(3);//DM_CHUONG
                nameMa = "MA" + colName.Substring(2);
                nameTen = "TEN" + colName.Substring(2);
            }
            if (sender.GetType() == typeof(IFS2008_cbbListview))
            {
                IFS2008_cbbListview cbo = (IFS2008_cbbListview)sender;
                dtable = cbo.dataTable.Copy();
                if (dtable.Columns.Count > 2)
                {
                    for (int i = dtable.Columns.Count - 1; i > 1; i--)
                    {
                        dtable.Columns.RemoveAt(i);
                    }
                }
                colName = cbo.FormName.Substring(3);//DM_CHUONG
                nameMa = "MA" + colName.Substring(2);
                nameTen = "TEN" + colName.Substring(2);
            }
            else if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                if (txt.ReadOnly) return;
                // The CTGS box uses the whole GetDM_CTGS table with SO_CTGS as the code column and
                // NGAY_CTGS as the name column, and its columns are not trimmed.
                dtable = GetDM_CTGS();
                colName = "DM_CTGS";//DM_CTGS
                nameMa = "SO" + colName.Substring(2);
                nameTen = "NGAY" + colName.Substring(2);
            }
            // Goods lookups use the VTU column names, and LOAIKHOAN2 lookups use the plain
            // LOAIKHOAN names, so headers and columns line up with the table.
            if (nameMa == "MA_HANGHOA")
            {
                nameMa = "MA_VTU";
            }
            if (nameMa == "MA_LOAIKHOAN2")
            {
                nameMa = "MA_LOAIKHOAN";
            }
            Hashtable hsheader = new Hashtable();
            // Headers come from the shared Vietnamese header table when it has a non-empty entry.
            // Otherwise the column name itself is shown.
            if (frmParent.m_htHeaderDgr_vi != null
                && frmParent.m_htHeaderDgr_vi.Contains(nameMa)
                && frmParent.m_htHeaderDgr_vi[nameMa].ToString() != "")
            {
                hsheader.Add(nameMa, frmParent.m_htHeaderDgr_vi[nameMa].ToString());
            }
            else
            {
                hsheader.Add(nameMa, nameMa);
            }
            if (nameTen == "TEN_HANGHOA")
            {
                nameTen = "TEN_VTU";
            }
            if (nameTen == "TEN_LOAIKHOAN2")
            {
                nameTen = "TEN_LOAIKHOAN";
            }
            if (frmParent.m_htHeaderDgr_vi[nameTen] != null && frmParent.m_htHeaderDgr_vi[nameTen].ToString() != "")
            {
                hsheader.Add(nameTen, frmParent.m_htHeaderDgr_vi[nameTen].ToString());
            }
            else
            {
                hsheader.Add(nameTen, nameTen);
            }
            Hashtable htcolwidth = new Hashtable();
            htcolwidth.Add(nameMa, 100);
            htcolwidth.Add(nameTen, 250);
            frmSearch2 frm = new frmSearch2(dtable, hsheader, htcolwidth, nameMa, nameTen);
            try
            {
                // Removing the handler before adding it leaves exactly one subscription. Any error
                // from the removal is ignored.
                frm.SelectChangerEventArgs -= new SelectChangerEventHandler(frm_SelectedIDs);
            }   
            catch {}

            frm.SelectChangerEventArgs += new SelectChangerEventHandler(frm_SelectedIDs);
            // The picker is modal, so frm_SelectedIDs runs before this method returns.
            frm.ShowDialog();
        }
        private void frm_SelectedIDs(ArrayList SelectedIDs)
        {
            // Only the first selected ID is used. An empty selection just moves focus to
            // txtSoCTGS, whichever control opened the picker.
            if (SelectedIDs.Count > 0)
            {
                if (objTemp.GetType() == typeof(IFS2008_cbbListview_Label))
                {
                    ((IFS2008_cbbListview_Label)objTemp).Text = SelectedIDs[0].ToString();
                }
                if (objTemp.GetType() == typeof(IFS2008_cbbListview))
                {
                    IFS2008_cbbListview cbbTmp = ((IFS2008_cbbListview)objTemp);
                    cbbTmp.Text = SelectedIDs[0].ToString();
                    // A grid combobox may be hidden by the time the picker closes, so it is shown
                    // again to display the chosen code.
                    if (!cbbTmp.Visible)
                    {
                        cbbTmp.Visible = true;
                    }
                }
                else if (objTemp.GetType() == typeof(IFS2008_TextBox))
                {
                    Control txt = ((IFS2008_TextBox)objTemp);
                    txt.Text = SelectedIDs[0].ToString();
                    // The filter column is the control name without "txt", so txtSoCTGS filters on
                    // SoCTGS. dtTableCTGS must be loaded at this point, because it is used without
                    // a null check.
                    string nameForm = txt.Name.Replace("txt", "");

                    DataRow[] row = dtTableCTGS.Select(nameForm + " = '" + SelectedIDs[0].ToString().Replace("'", "''") + "'");
                    if (row.Length == 0)
                    {
                        // A code with no matching CTGS row clears the number box, leaving the date
                        // untouched.
                        txtSoCTGS.Text = "";
                    }
                    else
                        if (row[0].Table.Columns.Contains("NGAY_CTGS"))
                            txtNgayCTGS.Text = row[0]["NGAY_CTGS"].ToString();
                }
            }
            else
            {
                txtSoCTGS.Focus();
            }
        }
        #region Event Click

        private void chkSUAGIAVON_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSUAGIAVON.Checked)
            {
                // Unit cost and cost are editable only while the checkbox is ticked. Unticking
                // makes them read-only again.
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

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not during
            // finalisation.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
