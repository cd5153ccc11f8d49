/*
 * Runs the toolbar and both grids of a stock issue voucher form: each toolbar handler switches the
 * form between browsing and editing by locking or unlocking the voucher list (dgrLeft) and calling
 * toolbar_click to set the button layout and the `action` mode. Add, Copy and Edit set the shared
 * `isUpdate` flag that Save and the detail-line delete handler read. Lines removed from dgrChiTiet
 * while editing are queued in `_deletedPR_KEYs` and acted on only after a successful save, while
 * Cancel and Edit clear that queue. Voucher deletion and save both use the `connection` and
 * `transaction` fields. Entering a row in dgrLeft binds its data and decides whether Edit and
 * Delete are allowed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using IFS2008_DataAccess;
using IFS.Util;
using System.Windows.Forms;
using IFS2008_Util;
using IFS;
using IFS2008_Controls;
using CrystalDecisions.Windows.Forms;
using Npgsql;

namespace VTHH
{
    public partial class frmXuatSuDung : frmCNCT_VTHH_Parent
    {
        #region Method

        /// <summary>
        /// Sets the toolbar to one of two layouts. Add, Copy and Edit give the editing layout,
        /// where only Cancel and Save are enabled. Save, Cancel and any unlisted value give the
        /// browsing layout, where all buttons except Cancel and Save are enabled. Add, Copy and
        /// Edit record themselves in `action`, while Cancel and the default branch reset it to
        /// Default.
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
                // Restores the browsing layout but leaves `action` unchanged; the save handler in
                // this file passes Default instead, which also resets `action`.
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
                // Delete leaves both the buttons and `action` exactly as they were.
                case ToolbarClick.Delete:
                    break;
                // Reached with ToolbarClick.Default from the save and cancel handlers; same layout
                // and mode as Cancel.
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

        #endregion Method

        #region Toolbar

        /// <summary>
        /// Closes the form without checking whether an edit is in progress.
        /// </summary>
        private void toolbar_tbbtnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Starts editing the voucher selected in dgrLeft. Nothing happens when the list is empty.
        /// When checkKSKT returns true for the month and year of txtNgayHT and LoaiCTU, the edit is
        /// refused with MESSAGE_KHOA_SO_EDIT and the form stays in browsing mode.
        /// </summary>
        private void toolbar_tbbtnEdit_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0)
                return;

            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                alert.showDialog(MESSAGE_KHOA_SO_EDIT, alertStyle.Error);
                return;
            }

            // The list and GoTo button stay locked until Cancel or a successful Save, so the bound
            // voucher cannot change under the edit.
            dgrLeft.Enabled = false;
            btnGoTo.Enabled = false;

            // Marks the coming save as an update; btnDelete_Click queues removed saved lines only
            // while this is true.
            isUpdate = true;

            // Drops keys queued by an earlier edit so they are not deleted with this voucher's
            // save.
            _deletedPR_KEYs.Clear();

            toolbar_click(ToolbarClick.Edit);
            ControlReadOnly(false);


            // Keeps the voucher number as it was before any change made during this edit.
            _soPhieuHienTai = txtSoPhieuXuat.Text;
            cbbKho.Focus();

        }

        /// <summary>
        /// Deletes the current voucher in one new transaction held in the `connection` and
        /// `transaction` fields. After the empty-list check, the same period check as Edit and a
        /// Yes/No confirmation, the steps run in order and each runs only if all previous ones
        /// returned true, so a single failure rolls back the whole deletion.
        /// </summary>
        private void toolbar_tbbtnDel_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0)
                return;

            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                alert.showDialog(MESSAGE_KHOA_SO_DELETE, alertStyle.Error);
                return;
            }

            if (alert.showDialog(MESSAGE_CONFIRM_DELETE, alertStyle.Yes_No) == DialogResult.No)
                return;

            connection = new NpgsqlConnection(frmParent.m_strCon);
            connection.Open();
            transaction = connection.BeginTransaction();
            Boolean status = false;

            object prKey = null;

            prKey = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;

            status = DeleteHDON_NX(prKey);
            // Only when the deleted voucher carries the number shown in txtLAST_CTU is that
            // counter replaced by the string GeneratePreviousString derives from it, written in
            // the same transaction. In that case the counter update's result becomes the status
            // for the next steps. For any other voucher the counter is left alone.
            if (txtSoPhieuXuat.Text.Equals(txtLAST_CTU.Text))
            {
                if (status)
                {
                    string newstring = CSupportMethod.GeneratePreviousString(txtLAST_CTU.Text);
                    status = getDataIFS.UpdateLAST_CTU(LoaiCTU, newstring, connection, ref transaction);
                    if (status)
                    {
                        // The on-screen counter changes only when the database update reported
                        // success.
                        txtLAST_CTU.Text = newstring;
                    }
                }
            }
            if (status)
            {
                status = DeleteCTU_NXHH(prKey);
            }
            if (status)
            {
                status = DeleteSLGOC(prKey);
            }

            // Commits, then logs the deletion with the voucher number, issue date and total that
            // are still shown in the fields.
            if (status)
            {
                transaction.Commit();
                connection.Close();
                CSupportMethod.insertToLOG(this.Text, EventsForLog.XOA, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));

                UtilVTHH.DeleteDataGridViewRow(dgrLeft);


                // After the row is removed, focus goes to SO_CTU of whatever row is now current.
                // When SO_CTU is already the current column, the detour through NGAY_CTU makes the
                // final assignment an actual move, since setting the same cell again changes
                // nothing.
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
                    // The list is now empty, so the voucher fields are cleared.
                    ResetControl1();
                }
            }
            else
            {
                // Any false step ends here: nothing from the deletion is kept and the row stays in
                // the list.
                transaction.Rollback();
                connection.Close();
                alert.showDialog("Xóa không thành công.", alertStyle.Information);
            }
        }

        /// <summary>
        /// Enters editing with the displayed voucher's values kept as the starting point for a new
        /// voucher, because `isUpdate` is false and the fields are not reset. Unlike Edit and
        /// Delete, no period check runs here.
        /// </summary>
        private void toolbar_tbbtnCopy_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0)
                return;
            dgrLeft.Enabled = false;
            btnGoTo.Enabled = false;

            isUpdate = false;

            toolbar_click(ToolbarClick.Copy);
            ControlReadOnly(false);
            // The proposed number is GenerateNextString of txtLAST_CTU. It is used only if it fits
            // txtSoPhieuXuat.MaxLength; otherwise the copied voucher's number stays in the field.
            if (CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= txtSoPhieuXuat.MaxLength)
            {
                txtSoPhieuXuat.Text = CSupportMethod.GenerateNextString(txtLAST_CTU.Text);
            }
            cbbKho.Focus();
        }

        /// <summary>
        /// Abandons the edit: queued line deletions are forgotten, the detail grid's pending cell
        /// edit is ended, the form returns to browsing, and the fields are reloaded from the
        /// selected voucher. With no selected row, BindControl(-1) is used and the button check is
        /// skipped.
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
                return;
            }

            // The reload replaces any unsaved changes with the voucher's stored data, and the
            // rules below then recompute Edit and Delete for that voucher.
            BindControl((dgrLeft.CurrentRow.Cells["PR_KEY"].Value));
            string user = dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString();
            // Users in the Admin or DEV group may edit and delete any voucher. Others may do so
            // only when the row's USER_NAME equals m_strUser. When SUDUNG_DUYET_CTU is on, a row
            // whose TRANGTHAIDUYET is true disables both buttons for everyone. For example, user
            // "b" outside those groups viewing a voucher of user "a" gets both buttons disabled.
            if (frmParent.m_arrNhomquyen.Contains("Admin") || frmParent.m_arrNhomquyen.Contains("DEV"))
            {
                if (SUDUNG_DUYET_CTU)
                {
                    bool isDuyet = ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
                    toolbar.tbbtnEdit.Enabled = !isDuyet;
                    toolbar.tbbtnDel.Enabled = !isDuyet;
                }
                else
                {
                    toolbar.tbbtnEdit.Enabled = true;
                    toolbar.tbbtnDel.Enabled = true;
                }
            }
            else
            {
                if (user == frmParent.m_strUser)
                {
                    if (SUDUNG_DUYET_CTU)
                    {
                        bool isDuyet = ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
                        toolbar.tbbtnEdit.Enabled = !isDuyet;
                        toolbar.tbbtnDel.Enabled = !isDuyet;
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
        /// Starts a new voucher: the fields are cleared, `isUpdate` is set to false so Save
        /// inserts, the next voucher number is proposed, and the hosting date, issue date and
        /// invoice date are set to the current date and time.
        /// </summary>
        private void toolbar_tbbtnAdd_Click(object sender, EventArgs e)
        {
            ResetControl1();

            dgrLeft.Enabled = false;
            btnGoTo.Enabled = false;

            isUpdate = false;

            toolbar_click(ToolbarClick.Add);


            ControlReadOnly(false);
            // When the generated number is longer than MaxLength, the field keeps whatever
            // ResetControl1 left in it.
            if (CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= txtSoPhieuXuat.MaxLength)
            {
                txtSoPhieuXuat.Text = CSupportMethod.GenerateNextString(txtLAST_CTU.Text);
            }

            txtNgayHT.Date_DatabaseType = DateTime.Now;
            txtNgayNhapXuat.Date_DatabaseType = DateTime.Now;
            txtNgayHoaDon.Date_DatabaseType = DateTime.Now;

            cbbKho.Focus();
        }

        /// <summary>
        /// Does not reload the list; instead it runs ApGiaPhieuXuatKhoKhiLuu for the selected
        /// voucher's PR_KEY, using the month of txtNgayNhapXuat and the year in m_strNamBC, and
        /// reports success or failure. Any exception is reduced to an error message.
        /// </summary>
        private void toolbar_tbbtnRefresh_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0)
            {
                return;
            }
            if (dgrLeft.CurrentRow == null)
            {
                return;
            }
            try
            {
                getDataIFS.ApGiaPhieuXuatKhoKhiLuu(txtNgayNhapXuat.Date_DatabaseType.Month,
                    ConvertIFS.ToInt32(frmParent.m_strNamBC),
                    ConvertIFS.ToInt32(dgrLeft.CurrentRow.Cells["PR_KEY"].Value));
                alert.showDialog("Áp giá thành công.", alertStyle.Information);
            }
            catch (Exception)
            {
                alert.showDialog("Áp giá vốn lỗi.", alertStyle.Error);
            }
            // Rebinds the detail lines whether the pricing succeeded or threw, so the grid shows
            // the values now stored.
            dgrChiTiet_Bind(dgrLeft.CurrentRow.Cells["PR_KEY"].Value);
        }

        /// <summary>
        /// Validates and saves the voucher. On success it removes the queued lines, returns to
        /// browsing and shows an update or insert message chosen by `isUpdate`. On a false result
        /// or an exception the form stays in editing mode so the user can correct the data.
        /// </summary>
        private void toolbar_tbbtnSave_Click(object sender, EventArgs e)
        {
            // With a blank invoice number, chkTTHoaDon is forced off before IsValid and SaveData
            // run, so they see it unchecked.
            if (txtSoHoaDon.Text.Trim().Length == 0)
                chkTTHoaDon.Checked = false;

            if (!IsValid())
                return;

            Boolean status = false;
            try
            {
                status = SaveData();

                if (status == true)
                {
                    // Queued line deletions are applied only after SaveData returned true; a
                    // failed save leaves the queue for the next attempt.
                    DeleteRemovedLines();
                    dgrLeft.Enabled = true;
                    btnGoTo.Enabled = true;

                    toolbar_click(ToolbarClick.Default);
                    ControlReadOnly(true);
                    txtDienGiai.Focus();
                    string s = "";
                    if (isUpdate)
                        s = "Cập nhật thành công.";
                    else
                        s = "Thêm mới thành công.";
                    alert.showDialog(s, alertStyle.Information);
                    toolbar.Focus();
                    // Sends a Right Arrow key press (virtual key 0x27) and then its release (flag
                    // 0x0002) to the control that has focus, which is the toolbar just focused
                    // above.
                    keybd_event(0x27, 0, 0, UIntPtr.Zero);
                    keybd_event(0x27, 0, 0x0002, UIntPtr.Zero);
                }
                else
                {
                    string s = "";
                    if (isUpdate)
                        s = "Cập nhật không thành công.";
                    else
                        s = "Thêm mới không thành công.";
                    alert.showDialog(s, alertStyle.Error);
                }
            }
            catch (Exception ex)
            {
                // Only this exact error text, PostgreSQL's numeric overflow (SQLSTATE 22003), gets
                // its own message; every other exception goes to ExceptionHandler.Process. In both
                // cases `status` stays false.
                if (ex.Message == "ERROR: 22003: numeric field overflow")
                {
                    alert.showDialog("Số quá lớn. Làm ơn nhập lại.", alertStyle.Error);
                }
                else
                    ExceptionHandler.Process(ex);
            }

            // After a failed or thrown save, a connection that is still open is closed and
            // disposed along with the transaction field.
            if (!status)
            {
                if (connection.State == System.Data.ConnectionState.Open)
                {
                    connection.Close();
                    connection.Dispose();
                    transaction.Dispose();
                }
            }
        }

        /// <summary>
        /// Print is handled by the same code as the print menu item.
        /// </summary>
        private void toolbar_tbbtnPrint_Click(object sender, EventArgs e)
        {
            miInBX_Click(sender, e);
        }

        /// <summary>
        /// Search opens the same filter as the filter menu item.
        /// </summary>
        private void toolbar_tbbtnSearch_Click(object sender, EventArgs e)
        {
            miFilter_Click(sender, e);
        }

        #endregion

        #region dgrChiTiet

        /// <summary>
        /// Adds a blank detail line through the DataTable behind dgrChiTiet, which must be a
        /// DataTable, since `dt` is otherwise null. Totals are recomputed, focus goes to MA_VTU of
        /// the last grid row, that row gets the default MA_CHUONG, MA_LOAIKHOAN and MA_NVON values
        /// and the "..." text in nutAnHien, and editing begins.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            DataTable dt = dgrChiTiet.DataSource as DataTable;
            DataRow newRow = dt.NewRow();
            dt.Rows.Add(newRow);
            TinhTong();
            dgrChiTiet.CurrentCell = dgrChiTiet.Rows[dgrChiTiet.Rows.Count - 1].Cells["MA_VTU"];
            dgrChiTiet.CurrentRow.Cells["nutAnHien"].Value = "...";
            dgrChiTiet.CurrentRow.Cells["MA_CHUONG"].Value = MA_CHUONG_DEFAULT;
            dgrChiTiet.CurrentRow.Cells["MA_LOAIKHOAN"].Value = MA_LOAIKHOAN_DEFAULT;
            dgrChiTiet.CurrentRow.Cells["MA_NVON"].Value = MA_NVON_DEFAULT;
            dgrChiTiet.BeginEdit(false);
        }

        /// <summary>
        /// Removes the current detail line. When the line's PR_KEY already exists in HDON_NX and
        /// the voucher is being updated, the key is queued for deletion on save. The branches
        /// differ only in where focus goes afterwards. With 5 rows, removing index 3 (Count-2)
        /// focuses the row that moves up into index 3, while removing index 4 (the last row)
        /// focuses index 3. With exactly 2 rows, removing the last focuses index 0. Any other
        /// position is removed without moving focus explicitly.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dgrChiTiet.CurrentRow == null)
                return;

            int rowIndex = 0;
            int colIndex = 0;


            if ((dgrChiTiet.CurrentRow.Index == dgrChiTiet.Rows.Count - 2) && dgrChiTiet.Rows.Count > 2)
            {
                rowIndex = dgrChiTiet.CurrentCell.RowIndex;
                colIndex = dgrChiTiet.CurrentCell.ColumnIndex;

                // Lines that are already in the database are deleted, along with their SLGOC rows,
                // which are keyed by the line's PR_KEY, once the edited voucher is saved. Rows that
                // were never saved are only removed from the grid.
                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.Rows[rowIndex].Cells["PR_KEY"].Value) == true)
                {
                    if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.Rows[rowIndex].Cells["PR_KEY"].Value);
                }
                dgrChiTiet.Rows.RemoveAt(rowIndex);
                // Clears the current cell before the new one is set.
                dgrChiTiet.CurrentCell = null;
                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[rowIndex].Cells[colIndex];

            }
            else if ((dgrChiTiet.CurrentRow.Index == dgrChiTiet.Rows.Count - 1) && dgrChiTiet.Rows.Count == 2)
            {
                rowIndex = dgrChiTiet.CurrentCell.RowIndex;
                colIndex = dgrChiTiet.CurrentCell.ColumnIndex;

                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.Rows[rowIndex].Cells["PR_KEY"].Value) == true)
                {
                    if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.Rows[rowIndex].Cells["PR_KEY"].Value);
                }
                dgrChiTiet.Rows.RemoveAt(rowIndex);
                dgrChiTiet.CurrentCell = null;
                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[rowIndex - 1].Cells[colIndex];
            }
            else if ((dgrChiTiet.CurrentRow.Index == dgrChiTiet.Rows.Count - 1) && dgrChiTiet.Rows.Count > 2)
            {
                rowIndex = dgrChiTiet.CurrentCell.RowIndex;
                colIndex = dgrChiTiet.CurrentCell.ColumnIndex;

                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.Rows[rowIndex].Cells["PR_KEY"].Value) == true)
                {
                    if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.Rows[rowIndex].Cells["PR_KEY"].Value);
                }
                dgrChiTiet.Rows.RemoveAt(rowIndex);
                dgrChiTiet.CurrentCell = null;
                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[rowIndex - 1].Cells[colIndex];
            }
            else
            {

                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.CurrentRow.Cells["PR_KEY"].Value) == true)
                {
                    if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.CurrentRow.Cells["PR_KEY"].Value);
                }

                dgrChiTiet.Rows.Remove(dgrChiTiet.CurrentRow);
            }

            // With no detail lines left, the stock quantity label is cleared.
            if (dgrChiTiet.Rows.Count == 0)
                lblSoLuongTon.Text = "";

            // Totals are recomputed after every removal, queued or not.
            TinhTong();
        }

        #endregion dgrChiTiet

        #region dgrLeft

        /// <summary>
        /// Binds the fields to the voucher in the entered row, with `_isBindingSource` set to true
        /// only while BindControl runs. Edit and Delete are then enabled by the same ownership,
        /// group and approval rules as in the cancel handler.
        /// </summary>
        private void dgrLeft_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            _isBindingSource = true;
            BindControl(dgrLeft.Rows[e.RowIndex].Cells["PR_KEY"].Value);
            _isBindingSource = false;
            string user = dgrLeft.Rows[e.RowIndex].Cells["USER_NAME"].Value.ToString();
            if (frmParent.m_arrNhomquyen.Contains("Admin") || frmParent.m_arrNhomquyen.Contains("DEV"))
            {
                if (SUDUNG_DUYET_CTU)
                {
                    bool isDuyet = ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
                    toolbar.tbbtnEdit.Enabled = !isDuyet;
                    toolbar.tbbtnDel.Enabled = !isDuyet;
                }
                else
                {
                    toolbar.tbbtnEdit.Enabled = true;
                    toolbar.tbbtnDel.Enabled = true;
                }
            }
            else
            {
                if (user == frmParent.m_strUser)
                {
                    if (SUDUNG_DUYET_CTU)
                    {
                        bool isDuyet = ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
                        toolbar.tbbtnEdit.Enabled = !isDuyet;
                        toolbar.tbbtnDel.Enabled = !isDuyet;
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
        /// Writes the saved voucher back into its list row. MA_CTU, SO_CTU, NGAY_CTU, MA_KHO,
        /// NHAP_XUAT and PR_KEY are copied from `_htbCTU_NXHH` through AddValueToDataRow. The row
        /// is then marked unapproved, given the total as displayed text and owned by the current
        /// user, which the RowEnter permission check reads.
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

        /// <summary>
        /// Rebinds the list to the vouchers returned by GetCTU_NXHH.
        /// </summary>
        private void dgrLeft_Bind()
        {
            dgrLeft_Bind(GetCTU_NXHH());
        }

        /// <summary>
        /// When the new source has rows but no current row, SO_CTU of the first row becomes
        /// current, so the first voucher gets bound.
        /// </summary>
        private void dgrLeft_Bind(DataTable dt)
        {
            dgrLeft.DataSource = dt;
            if ((dgrLeft.Rows.Count > 0) && (dgrLeft.CurrentRow == null))
            {
                dgrLeft.CurrentCell = dgrLeft.Rows[0].Cells["SO_CTU"];
            }
        }

        /// <summary>
        /// Right-aligns the total and hides key, account, description, invoice, MA_DTPN, approval
        /// and user columns. These stay in the data, where RowEnter and Cancel still read PR_KEY,
        /// USER_NAME and TRANGTHAIDUYET. The total is also added to the grid's NumberColumnsName
        /// list.
        /// </summary>
        private void dgrLeft_Format()
        {

            DataGridViewCellStyle dataGridViewCellStyleRight = new DataGridViewCellStyle();
            dataGridViewCellStyleRight.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgrLeft.Columns["TONG_TIEN"].DefaultCellStyle = dataGridViewCellStyleRight;
            // Only day and month are shown; the year is not displayed in the list.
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
            UtilIFS.VisibleColumnsDataGridView(dgrLeft,
                false,
                "MA_DTPN", "TRANGTHAIDUYET", "USER_NAME");

            dgrLeft.NumberColumnsName.Add("TONG_TIEN");
        }

        private void dgrLeft_Refresh()
        {
        }

        #endregion

        /// <summary>
        /// Shows stock for the entered detail line only while the grid is read-only, which is
        /// browsing mode, and only when an MA_VTU column exists. Header rows (index -1) and lines
        /// with no MA_VTU value are ignored. The line's name, unit, the warehouse text in cbbKho
        /// and the year in m_strNamBC are passed to HienSoLuongTon.
        /// </summary>
        private void dgrChiTiet_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
                return;
            DataGridViewRow r = dgrChiTiet.Rows[e.RowIndex];
            if (dgrChiTiet.Columns.Contains("MA_VTU") && dgrChiTiet.ReadOnly == true)
            {
                if (r.Cells["MA_VTU"].Value == null || r.Cells["MA_VTU"].Value == DBNull.Value)
                    return;
                HienSoLuongTon(lblMaHang, lblTonSoLuong, r.Cells["MA_VTU"].Value,
                    r.Cells["TEN_VTU"].Value.ToString(), r.Cells["MA_DVT1"].Value.ToString(),
                    cbbKho.Text, frmParent.m_strNamBC);
            }
        }

        private void dgrChiTiet_AddNewRow()
        {
        }

        /// <summary>
        /// Adds a detail line the same way as the Add button; btnAdd_Click does not read its
        /// arguments, so passing null is harmless.
        /// </summary>
        private void dgrChiTiet_AddNewRowIFS(object sender, EventArgs e)
        {
            btnAdd_Click(null, null);
        }
    }
}
