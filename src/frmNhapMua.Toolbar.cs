/*
 * Handles the form's toolbar, its detail-line buttons and its two grids. Each toolbar handler
 * moves the form between browsing mode and editing mode. In browsing mode the left list and
 * btnGoTo are enabled and the controls are read-only; in editing mode the list is locked and the
 * controls are writable. toolbar_click sets the button layout for each mode and records it in
 * action. Add, Copy and Edit set isUpdate and work with _deletedPR_KEYs; Save and Cancel later
 * consume or discard that list. Delete runs several delete steps on one shared connection and
 * transaction and commits only if every step reports success.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using IFS2008_Controls;
using IFS2008_DataAccess;
using IFS2008_Util;
using Excel = Microsoft.Office.Interop.Excel;
using IFS;
using IFS.Data;
using CrystalDecisions.Windows.Forms;
using IFS.Util;
using CrystalDecisions.Shared;
using Npgsql;

#endregion

namespace VTHH
{
    public partial class frmNhapMua : frmCNCT_VTHH_Parent
    {
        #region "MAKER Event"

        #region ToolBar
        /// <summary>
        /// Sets which toolbar buttons are enabled for the given mode and records the mode in
        /// action. Add, Copy and Edit share one layout in which only Save and Cancel are enabled,
        /// so no other command can start while a record is being edited. Save, Cancel and the
        /// default case restore the browsing layout with Save and Cancel off.
        /// </summary>
        private void toolbar_click(ToolbarClick e)
        {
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
                // Save restores the browsing buttons but leaves action unchanged, unlike Cancel
                // and the default case, which reset it to Default.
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
                // Delete changes neither the buttons nor action, because deleting a record does
                // not leave browsing mode.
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
        private void toolbar_tbbtnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Puts the selected record into edit mode. Nothing happens when the left list is empty.
        /// Editing is refused with a warning when checkKSKT reports the month and year of txtNgayHT
        /// as closed for this document type.
        /// </summary>
        private void toolbar_tbbtnEdit_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0)
            {
                return;
            }

            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month,txtNgayHT.Date_DatabaseType.Year,LoaiCTU))
            {
                alert.showDialog(MESSAGE_KHOA_SO_EDIT, alertStyle.Warning);
                return;
            }

            dgrLeft.Enabled = false;
            btnGoTo.Enabled = false;
            // isUpdate = true marks the save as an update and lets btnDelete_Click queue removed
            // saved lines. The queue is cleared first so keys left from an earlier edit are not
            // deleted again.
            isUpdate = true;
            _deletedPR_KEYs.Clear();
            toolbar_click(ToolbarClick.Edit);
            ControlReadOnly(false);
            // Stores the record number as it was when editing began, before the user can change
            // txtSoPhieuXuat.
            _soPhieuHienTai = txtSoPhieuXuat.Text;

            cbbKho.Focus();
        }

        /// <summary>
        /// Deletes the selected record after the same empty-list and closed-period checks as Edit,
        /// plus a confirmation question. Every database step below shares one new connection and
        /// transaction held in the connection and transaction fields, so they commit or roll back
        /// together.
        /// </summary>
        private void toolbar_tbbtnDel_Click(object sender, EventArgs e)
        {
            if(dgrLeft.Rows.Count == 0)
            {
                return;
            }

            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                alert.showDialog(MESSAGE_KHOA_SO_DELETE, alertStyle.Warning);
                return;
            }
            if (IFS2008_Controls.alert.showDialog(MESSAGE_CONFIRM_DELETE, IFS2008_Controls.alertStyle.Question) == DialogResult.No)
            {
                return;
            }

            connection = new NpgsqlConnection(frmParent.m_strCon);
            connection.Open();
            transaction = connection.BeginTransaction();


            bool success = false;

            object pr_ctu_nxhh = null;

                // The record is identified by the hidden PR_KEY column of the left grid's current
                // row.
                pr_ctu_nxhh = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;

                success = DeleteHDON_NX(pr_ctu_nxhh);

                // When the deleted record carries the last issued number, the stored last number
                // is stepped back with GeneratePreviousString inside the same transaction. The
                // next Add then proposes that number again. txtLAST_CTU is updated only if the
                // database update succeeded.
                if (txtSoPhieuXuat.Text.Equals(txtLAST_CTU.Text))
                {
                    if (success)
                    {
                        string last_ctu = IFS2008_Util.CSupportMethod.GeneratePreviousString(txtLAST_CTU.Text);

                        success = getDataIFS.UpdateLAST_CTU(LoaiCTU, last_ctu, connection, ref transaction);
                        if (success)
                        {
                            txtLAST_CTU.Text = last_ctu;
                        }
                    }

                }


                // Each later step runs only if every earlier one succeeded, so the first failure
                // skips the rest and ends in rollback.
                if (success)
                {
                    success = DeleteCTU_NXHH(pr_ctu_nxhh);
                }

                if (success)
                {
                    success = DeleteSLGOC(pr_ctu_nxhh);
                }

                if (success)
                {
                    // The log entry is written only after the commit. It uses the number, date and
                    // total still shown in the controls, which still hold the deleted record.
                    transaction.Commit();
                    connection.Close();
                    IFS2008_Util.CSupportMethod.insertToLOG(this.Text, EventsForLog.Delete, LoaiCTU, txtSoPhieuXuat.Text,
                       txtNgayNhapXuat.GetValue2(),ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));
                    // After the row leaves the grid, the current cell is set again on the
                    // remaining current row. When SO_CTU was already the current cell it is moved
                    // to NGAY_CTU and back, so the current cell really changes.
                    UtilVTHH.DeleteDataGridViewRow(dgrLeft);
                    if (dgrLeft.CurrentRow != null)
                    {
                        if (dgrLeft.CurrentCell.ColumnIndex == dgrLeft.CurrentRow.Cells["SO_CTU"].ColumnIndex)
                        {
                            dgrLeft.CurrentCell = dgrLeft.CurrentRow.Cells["NGAY_CTU"];
                            dgrLeft.CurrentCell = dgrLeft.CurrentRow.Cells["SO_CTU"];
                        }
                        else
                        {
                            dgrLeft.CurrentCell = dgrLeft.CurrentRow.Cells["SO_CTU"];
                        }
                    }
                    else
                    {
                        // With no rows left, the controls are reset to an empty record.
                        ResetControl1();
                    }
                }
                else
                {
                    // A failed step rolls back everything done in this transaction, including any
                    // LAST_CTU change. The connection is then closed and a failure message shown.
                    transaction.Rollback();
                    connection.Close();
                    IFS2008_Controls.alert.showDialog("Xóa không thành công.", alertStyle.Information);
                }
        }

        /// <summary>
        /// Starts a new record that keeps the values of the one on screen. Unlike Add, it does not
        /// call ResetControl1 or reset the dates. isUpdate is false, so Save reports with the add
        /// messages.
        /// </summary>
        private void toolbar_tbbtnCopy_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0)
            {
                return;
            }

            dgrLeft.Enabled = false;
            btnGoTo.Enabled = false;
            isUpdate = false;
            toolbar_click(ToolbarClick.Copy);
            ControlReadOnly(false);


            // Proposes the number after txtLAST_CTU, but only if it fits txtSoPhieuXuat.MaxLength.
            // Otherwise the field keeps the copied record's number.
            if (IFS2008_Util.CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= txtSoPhieuXuat.MaxLength)
            {
                txtSoPhieuXuat.Text = IFS2008_Util.CSupportMethod.GenerateNextString(txtLAST_CTU.Text);
            }
            cbbKho.Focus();
        }

        /// <summary>
        /// Abandons the edit. Queued line deletions are dropped and any open detail cell edit is
        /// ended. The controls are then rebound with BindControl from the current left row's
        /// PR_KEY, or -1 when the list is empty, which replaces the values typed during the edit.
        /// </summary>
        private void toolbar_tbbtnCancel_Click(object sender, EventArgs e)
        {
            _deletedPR_KEYs.Clear();
            dgrChiTiet.EndEdit();
            dgrLeft.Enabled = true;
            btnGoTo.Enabled = true;
            toolbar_click(ToolbarClick.Default);
            ControlReadOnly(true);

            if (dgrLeft.CurrentRow == null)
            {
                BindControl(-1);
            }
            else
            {
                BindControl(dgrLeft.CurrentRow.Cells["PR_KEY"].Value);
                // toolbar_click has just enabled Edit and Delete unconditionally, so they are
                // narrowed again by the same ownership and approval rule as in dgrLeft_RowEnter.
                string username = dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString();
                if (frmParent.m_arrNhomquyen.Contains("Admin") || frmParent.m_arrNhomquyen.Contains("DEV"))
                {
                    if (this.SUDUNG_DUYET_CTU == true)
                    {
                        bool DaDuyet = ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
                        toolbar.tbbtnEdit.Enabled = (DaDuyet == false ? true : false);
                        toolbar.tbbtnDel.Enabled = (DaDuyet == false ? true : false);
                    }
                    else
                    {
                        toolbar.tbbtnEdit.Enabled = true;
                        toolbar.tbbtnDel.Enabled = true;
                    }
                }
                else if (username == frmParent.m_strUser)
                {
                    if (this.SUDUNG_DUYET_CTU == true)
                    {
                        bool DaDuyet = ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
                        toolbar.tbbtnEdit.Enabled = (DaDuyet == false ? true : false);
                        toolbar.tbbtnDel.Enabled = (DaDuyet == false ? true : false);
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
        }

        /// <summary>
        /// Starts a blank record: the controls are cleared, isUpdate is false and the proposed
        /// number comes from txtLAST_CTU as in Copy.
        /// </summary>
        private void toolbar_tbbtnAdd_Click(object sender, EventArgs e)
        {
            ResetControl1();
            dgrLeft.Enabled = false;
            btnGoTo.Enabled = false;
            isUpdate = false;
            toolbar_click(ToolbarClick.Add);
            ControlReadOnly(false);

            if (IFS2008_Util.CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= txtSoPhieuXuat.MaxLength)
            {
                txtSoPhieuXuat.Text = IFS2008_Util.CSupportMethod.GenerateNextString(txtLAST_CTU.Text);
            }

            // All three dates start at the current time. txtNgayHT is the date whose month and
            // year Edit and Delete pass to checkKSKT.
            txtNgayHT.Date_DatabaseType = DateTime.Now;
            txtNgayNhapXuat.Date_DatabaseType = DateTime.Now;
            txtNgayHoaDon.Date_DatabaseType = DateTime.Now;
            cbbKho.Focus();
        }

        private void toolbar_tbbtnRefresh_Click(object sender, EventArgs e)
        {
            ControlReadOnly(true);
        }

        /// <summary>
        /// Saves the record in progress. An invoice number that is empty after trimming forces
        /// chkTTHoaDon off before validation, so that box is never saved checked without a number.
        /// If IsValid fails, the form simply stays in edit mode.
        /// </summary>
        private void toolbar_tbbtnSave_Click(object sender, EventArgs e)
        {
            if (txtSoHoaDon.Text.Trim().Length == 0)
            {
                chkTTHoaDon.Checked = false;
            }

            if (!IsValid())
            {
                return;
            }

            bool success = false;
            try
            {
                success = SaveData();
                if (success)
                {
                    // Queued deletions of saved lines run only after SaveData succeeds, so a
                    // failed save leaves those lines in the database.
                    DeleteRemovedLines();
                    dgrLeft.Enabled = true;
                    btnGoTo.Enabled = true;
                    //Default
                    toolbar_click(ToolbarClick.Default);
                    //Control read only
                    ControlReadOnly(true);

                    txtDienGiai.Focus();

                    string mess = "";
                    // isUpdate picks the message. It is true only when editing began from the Edit
                    // button; Add and Copy clear it.
                    if (isUpdate)
                    {
                        mess = "Cập nhật thành công.";
                    }
                    else
                    {
                        mess = "Thêm mới thành công.";
                    }

                    IFS2008_Controls.alert.showDialog(mess, IFS2008_Controls.alertStyle.Information);
                    toolbar.Focus();

                    // Sends a key press followed by its release while the toolbar has focus.
                    keybd_event(39, 0, 0, System.UIntPtr.Zero);
                    keybd_event(39, 0, KEYEVENTF_KEYUP, System.UIntPtr.Zero);
                }
                else //success == false
                {
                    string mess = "";
                    if (isUpdate)
                    {
                        mess = "Cập nhật không thành công.";

                    }
                    else
                    {
                        mess = "Thêm mới không thành công.";
                    }

                    IFS2008_Controls.alert.showDialog(mess, IFS2008_Controls.alertStyle.Warning);
                }
            }
            catch(Exception ex)
            {
                // A numeric overflow from the database is recognised by its exact message text and
                // shown as a warning; any other exception goes to IFS.ExceptionHandler. If
                // SaveData itself threw, success is still false here.
                if (ex.Message == "ERROR: 22003: numeric field overflow")
                {
                    IFS2008_Controls.alert.showDialog("Số quá lớn. Làm ơn nhập lại.", alertStyle.Warning);
                }
                else
                {
                    IFS.ExceptionHandler.Process(ex);
                }
                
            }

            // After a failed save, a connection still open is closed and disposed together with
            // its transaction.
            if (!success)
            {
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                    connection.Dispose();
                    transaction.Dispose();
                }
            }
        }

        private void toolbar_tbbtnPrint_Click(object sender, EventArgs e)
        {
            miInBX_Click(sender, e);
        }

        private void toolbar_tbbtnSearch_Click(object sender, EventArgs e)
        {
            miFilter_Click(sender, e);
        }
        #endregion

        #region "btn Event"

        /// <summary>
        /// Appends an empty row to the DataTable behind the detail grid, so the grid's DataSource
        /// must be a DataTable. The totals are recalculated. The last grid row's MA_VTU cell is
        /// made current, and its chapter, item and funding-source defaults and the "..." button
        /// text are written through that current row before editing begins.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            DataTable dt = dgrChiTiet.DataSource as DataTable;
            DataRow dr = dt.NewRow();
            dt.Rows.Add(dr);

            TinhTong();

            dgrChiTiet.CurrentCell = dgrChiTiet.Rows[dgrChiTiet.Rows.Count - 1].Cells["MA_VTU"];
            dgrChiTiet.CurrentRow.Cells["nutAnHien"].Value = "...";
            dgrChiTiet.CurrentRow.Cells["MA_CHUONG"].Value = this.MA_CHUONG_DEFAULT;
            dgrChiTiet.CurrentRow.Cells["MA_LOAIKHOAN"].Value = this.MA_LOAIKHOAN_DEFAULT;
            dgrChiTiet.CurrentRow.Cells["MA_NVON"].Value = this.MA_NVON_DEFAULT;

            dgrChiTiet.BeginEdit(false);
        }

        /// <summary>
        /// Removes the current detail line and chooses which line becomes current afterwards. For
        /// example, with 5 rows and the cursor on index 3, index 3 (the old index 4) stays current.
        /// With the cursor on index 4, index 3 becomes current. With 2 rows and the cursor on index
        /// 1, index 0 becomes current. Any other position just removes the row without moving the
        /// cursor.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dgrChiTiet.CurrentRow == null)
            {
                return;
            }
            Int32 row = 0, col = 0; ;
            if (dgrChiTiet.CurrentRow.Index == dgrChiTiet.Rows.Count - 2 && dgrChiTiet.Rows.Count > 2)
            {

                row = dgrChiTiet.CurrentCell.RowIndex;
                col = dgrChiTiet.CurrentCell.ColumnIndex;    
                // A line that was already saved is removed from HDON_NX and SLGOC once the edited
                // voucher is saved, so Cancel brings it back. A line that was never saved only
                // leaves the grid.
                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.Rows[row].Cells["PR_KEY"].Value))
                {
                    // Keys are queued only in edit mode; in Add or Copy mode no saved line can
                    // belong to the new record.
                    if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.Rows[row].Cells["PR_KEY"].Value);

                }	
                dgrChiTiet.Rows.RemoveAt(dgrChiTiet.CurrentCell.RowIndex);
                // The current cell is cleared before being set on the neighbouring row, so the
                // grid leaves the removed position first.
                dgrChiTiet.CurrentCell = null;
                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[row].Cells[col];
            }
            else if (dgrChiTiet.CurrentRow.Index == dgrChiTiet.Rows.Count - 1 && dgrChiTiet.Rows.Count == 2)
            {
                row = dgrChiTiet.CurrentCell.RowIndex;
                col = dgrChiTiet.CurrentCell.ColumnIndex;
                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.Rows[row].Cells["PR_KEY"].Value))
                {
                    if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.Rows[row].Cells["PR_KEY"].Value);

                }	
                dgrChiTiet.Rows.RemoveAt(dgrChiTiet.CurrentCell.RowIndex);
                dgrChiTiet.CurrentCell = null;
                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[row-1].Cells[col];
               
            }
            else if (dgrChiTiet.CurrentRow.Index == dgrChiTiet.Rows.Count - 1 && dgrChiTiet.Rows.Count > 2)
            {
                row = dgrChiTiet.CurrentCell.RowIndex;
                col = dgrChiTiet.CurrentCell.ColumnIndex;
                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.Rows[row].Cells["PR_KEY"].Value))
                {
                    if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.Rows[row].Cells["PR_KEY"].Value);

                }	
                dgrChiTiet.Rows.RemoveAt(dgrChiTiet.CurrentCell.RowIndex);
                dgrChiTiet.CurrentCell = null;
                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[row - 1].Cells[col];
            }
            else
            {
                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.CurrentRow.Cells["PR_KEY"].Value))
                {
                    if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.CurrentRow.Cells["PR_KEY"].Value);

                }
                dgrChiTiet.Rows.Remove(dgrChiTiet.CurrentRow);
            }

            // The stock label is cleared when no lines remain. Totals are recalculated after every
            // removal.
            if (dgrChiTiet.Rows.Count == 0)
            {
                lblSoLuongTon.Text = "";
            }
            TinhTong();
        }
       
        #endregion

        #region "DataGridLeft - Event"

        /// <summary>
        /// Binds the controls to the entered row and decides whether it may be edited or deleted.
        /// _isBindingSource is true only while BindControl runs. Members of the Admin or DEV groups
        /// and the user named in the row's USER_NAME may edit and delete; anyone else may not. When
        /// SUDUNG_DUYET_CTU is on, an approved row (TRANGTHAIDUYET true) blocks both for everyone.
        /// For example, with approval on and the owner entering an approved row, Edit and Delete
        /// are both disabled.
        /// </summary>
        private void dgrLeft_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            _isBindingSource = true;
            BindControl(dgrLeft.Rows[e.RowIndex].Cells["PR_KEY"].Value);
            _isBindingSource = false;

            string username = dgrLeft.Rows[e.RowIndex].Cells["USER_NAME"].Value.ToString();
            if (frmParent.m_arrNhomquyen.Contains("Admin") || frmParent.m_arrNhomquyen.Contains("DEV"))
            {
                if (this.SUDUNG_DUYET_CTU == true)
                {
                    bool DaDuyet = ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
                    toolbar.tbbtnEdit.Enabled = (DaDuyet == false ? true : false);
                    toolbar.tbbtnDel.Enabled = (DaDuyet == false ? true : false);
                }
                else
                {
                    toolbar.tbbtnEdit.Enabled = true;
                    toolbar.tbbtnDel.Enabled = true;
                }
            }
            else if (username == frmParent.m_strUser)
            {
                if (this.SUDUNG_DUYET_CTU == true)
                {
                    bool DaDuyet = ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
                    toolbar.tbbtnEdit.Enabled = (DaDuyet == false ? true : false);
                    toolbar.tbbtnDel.Enabled = (DaDuyet == false ? true : false);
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

        /// <summary>
        /// Fills a left-list row from the values held in _htbCTU_NXHH after a save. The row always
        /// starts unapproved, owned by the current user, and with the total as the text shown in
        /// txtTongTienHang.
        /// </summary>
        private void dgrLeft_UpdateRow(DataRow dr)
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
        private void dgrLeft_UpdateRow(DataGridViewRow row)
        {

        }
        private void dgrLeft_AddRow(DataGridViewRow row)
        {

        }

        private void dgrLeft_Bind()
        {
            dgrLeft_Bind(GetCTU_NXHH());
        }

        /// <summary>
        /// When rows exist but none is current, the first row's SO_CTU cell is made current. That
        /// enters the row and binds the controls to it.
        /// </summary>
        private void dgrLeft_Bind(DataTable dt)
        {
            dgrLeft.DataSource = dt;
            if (dgrLeft.Rows.Count > 0 && dgrLeft.CurrentRow == null)
            {
                dgrLeft.CurrentCell = dgrLeft.Rows[0].Cells["SO_CTU"];
            }
        }

        /// <summary>
        /// Right-aligns the total and shows NGAY_CTU as day and month only. Key and detail columns
        /// are hidden so the list shows only the number, date and total. TONG_TIEN is registered in
        /// NumberColumnsName as a numeric column.
        /// </summary>
        private void dgrLeft_Format()
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            style.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgrLeft.Columns["TONG_TIEN"].DefaultCellStyle = style;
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
            UtilIFS.VisibleColumnsDataGridView(dgrLeft, false, new string[] { "MA_DTPN", "TRANGTHAIDUYET", "USER_NAME" });
            dgrLeft.NumberColumnsName.Add("TONG_TIEN");
        }

        private void dgrLeft_Refresh()
        {

        }

        #endregion

        #region "DataGridChiTiet - Event"

       

        /// <summary>
        /// Shows stock on hand for the entered line only while the detail grid is read-only, that
        /// is, while browsing. Header events (row -1) and lines with no MA_VTU are skipped. The
        /// lookup uses the item, its MA_DVT1 unit, the warehouse text in cbbKho and
        /// frmParent.m_strNamBC.
        /// </summary>
        private void dgrChiTiet_RowEnter(object sender, DataGridViewCellEventArgs e)
        {

            if (e.RowIndex == -1)
                return;

            DataGridViewRow row = dgrChiTiet.Rows[e.RowIndex];
            if (dgrChiTiet.Columns.Contains("MA_VTU"))
            {
                if (dgrChiTiet.ReadOnly == true)
                {
                    if (row.Cells["MA_VTU"].Value == null || row.Cells["MA_VTU"].Value == DBNull.Value)
                    {
                        return;
                    }
                    string maDVT1 = row.Cells["MA_DVT1"].Value.ToString();
                    HienSoLuongTon(lblMaHang, lblTonSoLuong, row.Cells["MA_VTU"].Value
                            , row.Cells["TEN_VTU"].Value.ToString(), maDVT1, cbbKho.Text, frmParent.m_strNamBC);
                }
            }
        }

        private void dgrChiTiet_AddNewRow()
        {
        }

        /// <summary>
        /// The grid's own request for a new line goes through the same path as the Add button, so
        /// it gets the same defaults and totals.
        /// </summary>
        private void dgrChiTiet_AddNewRowIFS(object sender, EventArgs e)
        {
            btnAdd_Click(null, null);
            
        }

        private void dgrChiTiet_DeleteRow(int rowIndex)
        {

        }

        private void dgrChiTiet_DeleteRow(DataGridViewRow row)
        {

        }
        #endregion

        #endregion
    }
}
