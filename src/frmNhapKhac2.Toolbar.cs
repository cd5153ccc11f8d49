/*
 * Toolbar, detail-line and voucher-list handlers for frmNhapKhac2. toolbar_click switches the
 * toolbar between a browsing set (Add, Edit, Copy, Delete, Refresh, Print, Search) and an editing
 * set (Save, Cancel) and records the mode in action, while isUpdate marks whether the voucher
 * being saved already exists. Add, Edit and Copy lock dgrLeft and btnGoTo and unlock the entry
 * controls; a successful Save or a Cancel reverses that. Lines removed from dgrChiTiet during an
 * edit are queued in _deletedPR_KEYs and handed to DeleteRemovedLines only after SaveData
 * succeeds. Deleting a voucher runs DeleteHDON_NX, an optional LAST_CTU update, DeleteCTU_NXHH and
 * DeleteSLGOC while one Npgsql transaction is open in the connection and transaction fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using IFS2008_Controls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Npgsql;
using System.Diagnostics;
using IFS2008_Util;
using IFS;
using IFS.Data;
using IFS.Util;

namespace VTHH
{
    public partial class frmNhapKhac2 : VTHH.frmCNCT_VTHH_Parent
    {
        #region 2. CONTROL EVENTS

        #region 2.1. TOOLBAR

        /// <summary>
        /// Sets the Enabled state of the toolbar buttons for a mode and stores the mode in action.
        /// Add, Copy and Edit leave only Cancel and Save usable, and Save, Cancel and any other
        /// value enable everything except those two. Exit is never touched here. The Save case
        /// keeps action as it was, and Delete changes nothing at all.
        /// </summary>
        void toolbar_click(ToolbarClick e)
        {
            // Callers such as toolbar_tbbtnCancel_Click and dgrLeft_RowEnter may override Edit and
            // Delete afterwards based on user rights, so this switch only gives the default for
            // each mode.
            switch (e)
            {
                case ToolbarClick.Add:
                    toolbar.tbbtnAdd.Enabled = false;
                    toolbar.tbbtnEdit.Enabled = false;
                    toolbar.tbbtnCopy.Enabled = false;
                    toolbar.tbbtnCancel.Enabled = true;
                    toolbar.tbbtnSave.Enabled = true;
                    toolbar.tbbtnDel.Enabled = false;
                    toolbar.tbbtnRefresh.Enabled = false;
                    toolbar.tbbtnPrint.Enabled = false;
                    toolbar.tbbtnSearch.Enabled = false;
                    action = ToolbarClick.Add;
                    break;
                case ToolbarClick.Save:
                    toolbar.tbbtnAdd.Enabled = true;
                    toolbar.tbbtnEdit.Enabled = true;
                    toolbar.tbbtnCopy.Enabled = true;
                    toolbar.tbbtnCancel.Enabled = false;
                    toolbar.tbbtnSave.Enabled = false;
                    toolbar.tbbtnDel.Enabled = true;
                    toolbar.tbbtnRefresh.Enabled = true;
                    toolbar.tbbtnPrint.Enabled = true;
                    toolbar.tbbtnSearch.Enabled = true;
                    break;
                case ToolbarClick.Cancel:
                    toolbar.tbbtnAdd.Enabled = true;
                    toolbar.tbbtnEdit.Enabled = true;
                    toolbar.tbbtnCopy.Enabled = true;
                    toolbar.tbbtnCancel.Enabled = false;
                    toolbar.tbbtnSave.Enabled = false;
                    toolbar.tbbtnDel.Enabled = true;
                    toolbar.tbbtnRefresh.Enabled = true;
                    toolbar.tbbtnPrint.Enabled = true;
                    toolbar.tbbtnSearch.Enabled = true;
                    action = ToolbarClick.Default;
                    break;
                case ToolbarClick.Copy:
                    toolbar.tbbtnAdd.Enabled = false;
                    toolbar.tbbtnEdit.Enabled = false;
                    toolbar.tbbtnCopy.Enabled = false;
                    toolbar.tbbtnCancel.Enabled = true;
                    toolbar.tbbtnSave.Enabled = true;
                    toolbar.tbbtnDel.Enabled = false;
                    toolbar.tbbtnRefresh.Enabled = false;
                    toolbar.tbbtnPrint.Enabled = false;
                    toolbar.tbbtnSearch.Enabled = false;
                    action = ToolbarClick.Copy;
                    break;
                case ToolbarClick.Edit:
                    toolbar.tbbtnAdd.Enabled = false;
                    toolbar.tbbtnEdit.Enabled = false;
                    toolbar.tbbtnCopy.Enabled = false;
                    toolbar.tbbtnCancel.Enabled = true;
                    toolbar.tbbtnSave.Enabled = true;
                    toolbar.tbbtnDel.Enabled = false;
                    toolbar.tbbtnRefresh.Enabled = false;
                    toolbar.tbbtnPrint.Enabled = false;
                    toolbar.tbbtnSearch.Enabled = false;
                    action = ToolbarClick.Edit;
                    break;
                case ToolbarClick.Delete:
                    break;
                default:
                    toolbar.tbbtnAdd.Enabled = true;
                    toolbar.tbbtnEdit.Enabled = true;
                    toolbar.tbbtnCopy.Enabled = true;
                    toolbar.tbbtnCancel.Enabled = false;
                    toolbar.tbbtnSave.Enabled = false;
                    toolbar.tbbtnDel.Enabled = true;
                    toolbar.tbbtnRefresh.Enabled = true;
                    toolbar.tbbtnPrint.Enabled = true;
                    toolbar.tbbtnSearch.Enabled = true;
                    action = ToolbarClick.Default;
                    break;

            }
        }
        /// <summary>
        /// Closes the form without checking for unsaved changes, whatever the current mode.
        /// </summary>
        private void toolbar_tbbtnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Enters edit mode for the voucher selected in dgrLeft, after checking that the list is
        /// not empty and that the voucher date is accepted.
        /// </summary>
        private void toolbar_tbbtnEdit_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0)
                return;
            // When checkKSKT returns true for the month and year of txtNgayHT and the LoaiCTU
            // voucher type, editing is refused with an error dialog and nothing changes.
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU)
                )
            {
                alert.showDialog(MESSAGE_KHOA_SO_EDIT, alertStyle.Error);
                return;
            }
            // Disabling dgrLeft and btnGoTo keeps the selected voucher fixed while its controls
            // are being edited.
            this.dgrLeft.Enabled = false;
            this.btnGoTo.Enabled = false;
            this.isUpdate = true;
            // Starts each edit with an empty queue so line keys from an earlier, cancelled edit
            // are not deleted on this save.
            _deletedPR_KEYs.Clear();
            this.toolbar_click(ToolbarClick.Edit);
            this.ControlReadOnly(false);
            // Remembers the voucher number as it was before editing, because the user may change
            // txtSoPhieuXuat.
            this._soPhieuHienTai = txtSoPhieuXuat.Text;
            cbbKho.Focus();
        }
        /// <summary>
        /// Deletes the voucher selected in dgrLeft after the same checkKSKT test as editing and a
        /// confirmation dialog. The deletes run in a fixed order inside one transaction, and each
        /// step runs only if every earlier step returned true.
        /// </summary>
        private void toolbar_tbbtnDel_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0)
                return;
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU)
                )
            {
                alert.showDialog(MESSAGE_KHOA_SO_DELETE, alertStyle.Error);
                return;
            }
            if (alert.showDialog(MESSAGE_CONFIRM_DELETE, alertStyle.Confirm) == System.Windows.Forms.DialogResult.No)
                return;
            // A new connection and transaction are stored in the connection and transaction
            // fields, which the LAST_CTU update receives directly.
            connection = new NpgsqlConnection(frmParent.m_strCon);
            connection.Open();
            transaction = connection.BeginTransaction();
            bool isSucceded = false;
            object PR_KEY = null;
            PR_KEY = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;
            isSucceded = this.DeleteHDON_NX(PR_KEY);
            // When the deleted voucher has the number stored in txtLAST_CTU, the stored last
            // number is stepped back with GeneratePreviousString, so the next Add or Copy proposes
            // that number again.
            if (txtSoPhieuXuat.Text.Equals(txtLAST_CTU.Text))
            {
                if (isSucceded)
                {
                    string lastString = CSupportMethod.GeneratePreviousString(txtLAST_CTU.Text);
                    isSucceded = getDataIFS.UpdateLAST_CTU(LoaiCTU, lastString, connection, ref transaction);
                    if (isSucceded)
                    {
                        txtLAST_CTU.Text = lastString;
                    }
                }
            }
            if (isSucceded)
            {
                isSucceded = this.DeleteCTU_NXHH(PR_KEY);
            }
            if(isSucceded)
            {
                isSucceded = DeleteSLGOC(PR_KEY);
            }
            // Commit comes only after all deletes succeed; any false result leads to rollback and
            // an error dialog, and the grid row is left in place.
            if (isSucceded)
            {
                transaction.Commit();
                connection.Close();
                CSupportMethod.insertToLOG(this.Text, EventsForLog.Delete, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));

                // After the row is removed from the list, the next current row is reselected on
                // its SO_CTU cell, or the controls are reset when the list is empty.
                UtilVTHH.DeleteDataGridViewRow(dgrLeft);
                if (dgrLeft.CurrentRow != null)
                {
                    // If the current cell is already in SO_CTU, moving to NGAY_CTU first makes the
                    // final assignment a real change of current cell.
                    if (dgrLeft.CurrentCell.ColumnIndex == dgrLeft.CurrentRow.Cells["SO_CTU"].ColumnIndex)
                    {
                        dgrLeft.CurrentCell = dgrLeft.CurrentRow.Cells["NGAY_CTU"];
                        dgrLeft.CurrentCell = dgrLeft.CurrentRow.Cells["SO_CTU"];
                    }
                    else
                        dgrLeft.CurrentCell = dgrLeft.CurrentRow.Cells["SO_CTU"];
                }
                else
                    this.ResetControl1();
            }
            else
            {
                transaction.Rollback();
                connection.Close();
                alert.showDialog("Xóa không thành công.", alertStyle.Error);
            }
        }
        /// <summary>
        /// Starts a new voucher from the one on screen: the loaded header and lines are kept, but
        /// isUpdate is false so saving adds a new record.
        /// </summary>
        private void toolbar_tbbtnCopy_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0)
                return;
            this.dgrLeft.Enabled = false;
            this.btnGoTo.Enabled = false;
            this.isUpdate = false;
            this.toolbar_click(ToolbarClick.Copy);
            this.ControlReadOnly(false);
            // The proposed number is the successor of txtLAST_CTU, used only if it fits
            // txtSoPhieuXuat.MaxLength; otherwise the copied voucher's number stays in the box.
            if ((CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= txtSoPhieuXuat.MaxLength))
                txtSoPhieuXuat.Text = CSupportMethod.GenerateNextString(txtLAST_CTU.Text);
            cbbKho.Focus();
        }
        /// <summary>
        /// Leaves add, copy or edit mode without saving and reloads the selected voucher from
        /// dgrLeft, discarding any queued line deletions.
        /// </summary>
        private void toolbar_tbbtnCancel_Click(object sender, EventArgs e)
        {
            _deletedPR_KEYs.Clear();
            // EndEdit commits or ends a pending cell edit in dgrChiTiet before the controls are
            // rebound.
            this.dgrChiTiet.EndEdit();
            this.dgrLeft.Enabled = true;
            this.btnGoTo.Enabled = true;
            this.toolbar_click(ToolbarClick.Default);
            this.ControlReadOnly(true);
            if (dgrLeft.CurrentRow != null)
            {
                // Edit and Delete are then set from user rights with the same rules as
                // dgrLeft_RowEnter, and the two blocks must be changed together.
                BindControl(dgrLeft.CurrentRow.Cells["PR_KEY"].Value);
                string theLastUser = dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString();
                // Users in the Admin or DEV group may edit or delete any voucher, other users only
                // vouchers whose USER_NAME equals frmParent.m_strUser. With SUDUNG_DUYET_CTU on, a
                // row whose TRANGTHAIDUYET is true disables both buttons even for those users.
                if (frmParent.m_arrNhomquyen.Contains("Admin") || frmParent.m_arrNhomquyen.Contains("DEV"))
                {
                    if (SUDUNG_DUYET_CTU)
                    {
                        bool TRANGTHAIDUYET = ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
                        toolbar.tbbtnEdit.Enabled = !TRANGTHAIDUYET;
                        toolbar.tbbtnDel.Enabled = !TRANGTHAIDUYET;
                    }
                    else
                    {
                        toolbar.tbbtnEdit.Enabled = true;
                        toolbar.tbbtnDel.Enabled = true;
                    }
                }
                else if (theLastUser == frmParent.m_strUser)
                {
                    if (SUDUNG_DUYET_CTU)
                    {
                        bool TRANGTHAIDUYET = ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
                        toolbar.tbbtnEdit.Enabled = !TRANGTHAIDUYET;
                        toolbar.tbbtnDel.Enabled = !TRANGTHAIDUYET;
                    }
                    else
                    {
                        toolbar.tbbtnEdit.Enabled = true;
                        toolbar.tbbtnDel.Enabled = true;
                    }
                }
                else
                {
                    toolbar.tbbtnEdit.Enabled = false;
                    toolbar.tbbtnDel.Enabled = false;
                }
            }
            else
                BindControl(-1);
        }
        /// <summary>
        /// Prepares a blank voucher: clears the controls, proposes the next voucher number and sets
        /// all three date boxes to today.
        /// </summary>
        private void toolbar_tbbtnAdd_Click(object sender, EventArgs e)
        {
            this.ResetControl1();
            this.dgrLeft.Enabled = false;
            this.btnGoTo.Enabled = false;
            this.isUpdate = false;
            this.toolbar_click(ToolbarClick.Add);
            this.ControlReadOnly(false);
            // GenerateNextString is applied to txtLAST_CTU, and its result is used only when its
            // length does not exceed txtSoPhieuXuat.MaxLength, so a number that would be cut off
            // is not proposed.
            if ((CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= txtSoPhieuXuat.MaxLength))
                txtSoPhieuXuat.Text = CSupportMethod.GenerateNextString(txtLAST_CTU.Text);
            txtNgayHT.Date_DatabaseType = DateTime.Now;
            txtNgayNhapXuat.Date_DatabaseType = DateTime.Now;
            txtNgayHoaDon.Date_DatabaseType = DateTime.Now;
            cbbKho.Focus();
        }
        /// <summary>
        /// Only switches the controls back to read-only; the list and toolbar are not reloaded.
        /// </summary>
        private void toolbar_tbbtnRefresh_Click(object sender, EventArgs e)
        {
            this.ControlReadOnly(true);
        }
        /// <summary>
        /// Validates and saves the voucher, then returns to browsing mode and reports the result
        /// with a message chosen by isUpdate.
        /// </summary>
        private void toolbar_tbbtnSave_Click(object sender, EventArgs e)
        {
            // A blank invoice number forces chkTTHoaDon off before validation runs.
            if (txtSoHoaDon.Text.Trim().Length == 0)
                chkTTHoaDon.Checked = false;
            if (!this.IsValid()) return;
            bool isSavingSucceded = false;
            try
            {
                isSavingSucceded = SaveData();
                if (isSavingSucceded)
                {
                    // Queued line deletions are handed to DeleteRemovedLines only once SaveData
                    // has returned true, so a failed save leaves them queued.
                    DeleteRemovedLines();
                    this.dgrLeft.Enabled = true;
                    this.btnGoTo.Enabled = true;
                    this.toolbar_click(ToolbarClick.Default);
                    this.ControlReadOnly(true);
                    txtDienGiai.Focus();
                    string actString = "";
                    if (this.isUpdate)
                        actString = "Cập nhật thành công.";
                    else
                        actString = "Thêm mới thành công.";
                    alert.showDialog(actString, alertStyle.Success);
                    toolbar.Focus();
                    // With the toolbar focused, a press and release of virtual key 39 is simulated
                    // through keybd_event.
                    keybd_event(39, 0, 0, UIntPtr.Zero); keybd_event(39, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                }
                else
                {
                    string actString = "";
                    if (this.isUpdate)
                        actString = "Cập nhật không thành công.";
                    else
                        actString = "Thêm mới không thành công.";
                    alert.showDialog(actString, alertStyle.Error);
                }
            }
            catch (Exception ex)
            {
                // The message match is exact text on the PostgreSQL error with SQLSTATE 22003,
                // which is raised when a value is too large for a numeric column; any other
                // exception goes to ExceptionHandler.Process.
                if (ex.Message == "ERROR: 22003: numeric field overflow")
                {
                    alert.showDialog("Số quá lớn. Làm ơn nhập lại.", alertStyle.Error);
                }
                else
                    ExceptionHandler.Process(ex);
            }
            // After a failed or thrown save, a connection left open is closed and disposed
            // together with its transaction.
            if (!isSavingSucceded)
            {
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                    connection.Dispose();
                    transaction.Dispose();
                }
            }
        }
        /// <summary>
        /// Print and Search reuse the menu item handlers, so toolbar and menu behave the same.
        /// </summary>
        private void toolbar_tbbtnPrint_Click(object sender, EventArgs e)
        {
            miInBX_Click(sender, e);
        }
        private void toolbar_tbbtnSearch_Click(object sender, EventArgs e)
        {
            miFilter_Click(sender, e);
        }

        #endregion

        #region 2.2. RIGHT
        /// <summary>
        /// Appends an empty line to the DataTable bound to dgrChiTiet, recalculates totals, puts
        /// the cursor in the MA_VTU cell of the last grid row, fills the default MA_CHUONG,
        /// MA_LOAIKHOAN and MA_NVON values and opens that cell for editing.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            DataTable dataSource = this.dgrChiTiet.DataSource as DataTable;
            DataRow newRow = dataSource.NewRow();
            dataSource.Rows.Add(newRow);
            TinhTong();
            dgrChiTiet.CurrentCell = dgrChiTiet.Rows[dgrChiTiet.Rows.Count - 1].Cells["MA_VTU"];
            dgrChiTiet.CurrentRow.Cells["nutAnHien"].Value = "...";
            dgrChiTiet.CurrentRow.Cells["MA_CHUONG"].Value = MA_CHUONG_DEFAULT;
            dgrChiTiet.CurrentRow.Cells["MA_LOAIKHOAN"].Value = MA_LOAIKHOAN_DEFAULT;
            dgrChiTiet.CurrentRow.Cells["MA_NVON"].Value = MA_NVON_DEFAULT;
            dgrChiTiet.BeginEdit(false);
        }

        /// <summary>
        /// Removes the current detail line and picks which cell becomes current afterwards. Four
        /// cases depend on the current row index and the row count.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dgrChiTiet.CurrentRow == null)
                return;
            int RowgridIndex = 0;
            int ColumngridIndex = 0;
            // Case for the second-to-last row with more than two rows: focus stays on the same
            // index, which now holds the following row. With 5 rows and row 3 current, row 3 is
            // removed and the former row 4, now row 3, becomes current.
            if (dgrChiTiet.CurrentRow.Index == (dgrChiTiet.Rows.Count - 2) && dgrChiTiet.Rows.Count > 2)
            {
                RowgridIndex = dgrChiTiet.CurrentCell.RowIndex;
                ColumngridIndex = dgrChiTiet.CurrentCell.ColumnIndex;
                // Only lines already stored have an HDON_NX row. When editing, their keys are kept
                // so those rows and their SLGOC rows, keyed by HDNX_ID, are deleted once the voucher is saved.
                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.Rows[RowgridIndex].Cells["PR_KEY"].Value))
                {
                    if (this.isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.Rows[RowgridIndex].Cells["PR_KEY"].Value);
                }
                dgrChiTiet.Rows.RemoveAt(RowgridIndex);
                // Setting CurrentCell to null first clears the reference to the removed row before
                // a new cell is chosen.
                dgrChiTiet.CurrentCell = null;
                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[RowgridIndex].Cells[ColumngridIndex];
            }
            else if (dgrChiTiet.CurrentRow.Index == (dgrChiTiet.Rows.Count - 1) && dgrChiTiet.Rows.Count == 2)
            {
                RowgridIndex = dgrChiTiet.CurrentCell.RowIndex;
                ColumngridIndex = dgrChiTiet.CurrentCell.ColumnIndex;
                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.Rows[RowgridIndex].Cells["PR_KEY"].Value))
                {
                    if (this.isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.Rows[RowgridIndex].Cells["PR_KEY"].Value);
                }
                dgrChiTiet.Rows.RemoveAt(RowgridIndex);
                dgrChiTiet.CurrentCell = null;
                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[RowgridIndex - 1].Cells[ColumngridIndex];
            }
            else if (dgrChiTiet.CurrentRow.Index == (dgrChiTiet.Rows.Count - 1) && dgrChiTiet.Rows.Count > 2)
            {
                RowgridIndex = dgrChiTiet.CurrentCell.RowIndex;
                ColumngridIndex = dgrChiTiet.CurrentCell.ColumnIndex;
                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.Rows[RowgridIndex].Cells["PR_KEY"].Value))
                {
                    if (this.isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.Rows[RowgridIndex].Cells["PR_KEY"].Value);
                }
                dgrChiTiet.Rows.RemoveAt(RowgridIndex);
                dgrChiTiet.CurrentCell = null;
                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[RowgridIndex - 1].Cells[ColumngridIndex];
            }
            else
            {
                // Any other position simply removes the row and leaves the grid to pick the
                // current cell.
                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.CurrentRow.Cells["PR_KEY"].Value))
                {
                    if (this.isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.CurrentRow.Cells["PR_KEY"].Value);
                }
                dgrChiTiet.Rows.Remove(dgrChiTiet.CurrentRow);
            }
            // The stock label is cleared once no lines remain, and totals are always recalculated.
            if (dgrChiTiet.Rows.Count == 0)
                lblSoLuongTon.Text = "";
            TinhTong();
        }

        /// <summary>
        /// Loads the voucher of the entered dgrLeft row into the form and sets Edit and Delete from
        /// user rights and approval state.
        /// </summary>
        void dgrLeft_RowEnter(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // _isBindingSource is true only for the duration of BindControl, so code checking it
            // can tell that values are being loaded from the list.
            _isBindingSource = true;
            this.BindControl(dgrLeft.Rows[e.RowIndex].Cells["PR_KEY"].Value);
            _isBindingSource = false;
            string theLastUser = dgrLeft.Rows[e.RowIndex].Cells["USER_NAME"].Value.ToString();
            if (frmParent.m_arrNhomquyen.Contains("Admin") || frmParent.m_arrNhomquyen.Contains("DEV"))
            {
                if (SUDUNG_DUYET_CTU)
                {
                    bool TRANGTHAIDUYET = ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
                    toolbar.tbbtnEdit.Enabled = !TRANGTHAIDUYET;
                    toolbar.tbbtnDel.Enabled = !TRANGTHAIDUYET;
                }
                else
                {
                    toolbar.tbbtnEdit.Enabled = true;
                    toolbar.tbbtnDel.Enabled = true;
                }
            }
            else if (theLastUser == frmParent.m_strUser)
            {
                if (SUDUNG_DUYET_CTU)
                {
                    bool TRANGTHAIDUYET = ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
                    toolbar.tbbtnEdit.Enabled = !TRANGTHAIDUYET;
                    toolbar.tbbtnDel.Enabled = !TRANGTHAIDUYET;
                }
                else
                {
                    toolbar.tbbtnEdit.Enabled = true;
                    toolbar.tbbtnDel.Enabled = true;
                }
            }
            else
            {
                toolbar.tbbtnEdit.Enabled = false;
                toolbar.tbbtnDel.Enabled = false;
            }
        }

        #endregion

        #region 2.3. LEFT
        #region 2.3.1.dgrLeft
        /// <summary>
        /// Writes the header values of a saved voucher from _htbCTU_NXHH into a dgrLeft data row,
        /// marks it not approved, and sets its total from txtTongTienHang and its user to the
        /// current user.
        /// </summary>
        void dgrLeft_UpdateRow(DataRow dr)
        {
            AddValueToDataRow(dr, _htbCTU_NXHH, "MA_CTU");
            AddValueToDataRow(dr, _htbCTU_NXHH, "SO_CTU");
            AddValueToDataRow(dr, _htbCTU_NXHH, "NGAY_CTU");
            AddValueToDataRow(dr, _htbCTU_NXHH, "MA_KHO");
            AddValueToDataRow(dr, _htbCTU_NXHH, "NHAP_XUAT");
            AddValueToDataRow(dr, _htbCTU_NXHH, "PR_KEY");
            dr["TRANGTHAIDUYET"] = false;
            dr["TONG_TIEN"] = txtTongTienHang.TextBoxNumber.Text;
            dr["USER_NAME"] = frmParent.m_strUser;
        }
        void dgrLeft_UpdateRow(DataGridViewRow row)
        {
        }
        void dgrLeft_AddRow(DataGridViewRow row)
        {
        }

        void dgrLeft_Bind()
        {
            dgrLeft_Bind(GetCTU_NXHH());
        }

        /// <summary>
        /// If no row is current after binding, the SO_CTU cell of row 0 is made current so the
        /// first voucher is selected.
        /// </summary>
        void dgrLeft_Bind(DataTable dt)
        {
            dgrLeft.DataSource = dt;
            if ((dgrLeft.Rows.Count > 0) && (dgrLeft.CurrentRow == null))
                dgrLeft.CurrentCell = dgrLeft.Rows[0].Cells["SO_CTU"];
        }

        /// <summary>
        /// Right-aligns TONG_TIEN, shows NGAY_CTU as day and month only, and hides key, account and
        /// other columns not needed in the list; TONG_TIEN is also registered in NumberColumnsName.
        /// </summary>
        void dgrLeft_Format()
        {
            DataGridViewCellStyle styleRight = new DataGridViewCellStyle();
            styleRight.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgrLeft.Columns["TONG_TIEN"].DefaultCellStyle = styleRight;
            dgrLeft.Columns["NGAY_CTU"].DefaultCellStyle.Format = "dd/MM";
            dgrLeft.Columns["MA_CTU"].Visible = false;
            dgrLeft.Columns["MA_KHO"].Visible = false;
            dgrLeft.Columns["MA_KHO2"].Visible = false;
            dgrLeft.Columns["NHAP_XUAT"].Visible = false;
            dgrLeft.Columns["XNK"].Visible = false;
            dgrLeft.Columns["PR_KEY"].Visible = false;
            dgrLeft.Columns["TK_NO"].Visible = false;
            dgrLeft.Columns["TK_CO"].Visible = false;
            dgrLeft.Columns["DIEN_GIAI"].Visible = false;
            dgrLeft.Columns["SOHD_KH"].Visible = false;
            dgrLeft.Columns["NGAYHD_KH"].Visible = false;
            UtilIFS.VisibleColumnsDataGridView(dgrLeft, false, new string[]{
                "MA_DTPN",
                "TRANGTHAIDUYET",
                "USER_NAME"
            });
            dgrLeft.NumberColumnsName.Add("TONG_TIEN");
        }

        void dgrLeft_Refresh()
        {
        }
        #endregion

        #endregion

        #region 2.4. CENTER
        /// <summary>
        /// When dgrChiTiet is read-only, entering a line with a MA_VTU value shows that item's
        /// stock through HienSoLuongTon, using the warehouse in cbbKho and frmParent.m_strNamBC.
        /// Header rows (index -1) and lines without MA_VTU are ignored.
        /// </summary>
        private void dgrChiTiet_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1) return;
            DataGridViewRow row = dgrChiTiet.Rows[e.RowIndex];
            if (dgrChiTiet.Columns.Contains("MA_VTU") && dgrChiTiet.ReadOnly == true)
            {
                if (row.Cells["MA_VTU"].Value == null || row.Cells["MA_VTU"].Value == DBNull.Value)
                    return;
                string MA_DVT1 = row.Cells["MA_DVT1"].Value.ToString();
                this.HienSoLuongTon(lblMaHang, lblTonSoLuong, row.Cells["MA_VTU"].Value, row.Cells["TEN_VTU"].Value.ToString(), MA_DVT1, cbbKho.Text, frmParent.m_strNamBC);
            }
        }

        void dgrChiTiet_AddNewRow()
        {
        }
        #endregion

        #region 2.5. BOTTOM
        /// <summary>
        /// Adding a line from the grid takes the same path as btnAdd_Click, which does not use its
        /// sender or arguments.
        /// </summary>
        void dgrChiTiet_AddNewRowIFS(object sender, EventArgs e)
        {
            btnAdd_Click(null, null);
        }

        void dgrChiTiet_DeleteRow(int rowIndex)
        {
        }

        void dgrChiTiet_DeleteRow(DataGridViewRow row)
        {
            
        }
        #endregion

        #endregion
    }
}
