/*
 * Event handlers that drive the edit cycle of a stock voucher form. They connect the toolbar, the
 * voucher list grid (dgrLeft) and the detail line grid (dgrChiTiet). toolbar_click only toggles
 * button states and records the mode in the action field. The Add, Copy and Edit handlers lock the
 * list, unlock the inputs and set isUpdate, which later tells Save whether it is inserting or
 * updating. Save and Cancel return the form to browse mode. Lines removed while editing are queued
 * in _deletedPR_KEYs until a save succeeds, and Cancel or a new Edit clears that queue.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Npgsql;
using IFS2008_Controls;
using IFS.Util;
using IFS2008_Util;
using IFS;

namespace VTHH
{
	public partial class frmXuatKhac : frmCNCT_VTHH_Parent
	{
        #region Join Events

        /// <summary>
        /// Sets which toolbar buttons are usable for a mode. Add, Copy and Edit allow only Save and
        /// Cancel. Save, Cancel and any other value re-enable the rest. Save leaves action as it
        /// was, and Delete changes nothing. Callers that need per-row rights narrow Edit and Delete
        /// again after calling this with Default.
        /// </summary>
        private void toolbar_click(ToolbarClick e)
        {

            switch (e)
            {
                #region case add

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
                    // The action field keeps the current mode for code that reads it outside this
                    // switch.
                    action = ToolbarClick.Add;
                    break;
                #endregion
                #region case save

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
                #endregion
                #region case cancel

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
                #endregion
                #region case copy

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
                #endregion
                #region case edit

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
                #endregion
                #region case delete

                case ToolbarClick.Delete:
                    break;
                #endregion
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
        /// Closes the form directly, without checking for an unsaved edit.
        /// </summary>
        private void toolbar_tbbtnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void toolbar_tbbtnEdit_Click(object sender, EventArgs e)
        {
            // With no voucher in the list there is nothing to edit.
            if (dgrLeft.Rows.Count == 0)
                return;

            // checkKSKT is asked about the month and year of txtNgayHT for this voucher type. When
            // it returns true, editing is refused with a warning.
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                alert.showDialog(MESSAGE_KHOA_SO_EDIT, alertStyle.Warning);
                return;
            }

            dgrLeft.Enabled = false;
            btnGoTo.Enabled = false;
            // isUpdate = true makes the next save update the existing voucher instead of inserting
            // a new one.
            isUpdate = true;
            // Starts with an empty list of removed lines, so only lines deleted during this edit
            // are removed on save.
            _deletedPR_KEYs.Clear();
            toolbar_click(ToolbarClick.Edit);
            ControlReadOnly(false);
            // Remembers the voucher number as it was before the edit began.
            _soPhieuHienTai = txtSoPhieuXuat.Text;
            cbbKho.Focus();
        }

        /// <summary>
        /// Deletes the selected voucher inside one transaction. The header lines, the
        /// document-number counter, the voucher row and the SLGOC rows are changed in that order.
        /// Each later step runs only if every earlier step returned true. Any failure rolls back
        /// the whole transaction.
        /// </summary>
        private void toolbar_tbbtnDel_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0)
                return;

            // Uses the same period-lock check as Edit, based on the month and year of txtNgayHT.
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                alert.showDialog(MESSAGE_KHOA_SO_DELETE, alertStyle.Warning);
                return;
            }
            if (alert.showDialog(MESSAGE_CONFIRM_DELETE, alertStyle.Question) == DialogResult.No)
                return;

            // The connection and transaction go into form fields, not locals, and are opened
            // before any of the delete helpers run.
            connection = new NpgsqlConnection(frmParent.m_strCon);
            connection.Open();
            transaction = connection.BeginTransaction();
            bool b = false;
            object PR_KEY = null;
            PR_KEY = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;
            string nhap_xuat = (dgrLeft.CurrentRow.Cells["NHAP_XUAT"].Value.ToString() == "N") ? "NHAP" : "XUAT";

            // Removes the detail lines first, using the selected row's PR_KEY.
            b = DeleteHDON_NX(PR_KEY); //xóa chứng từ nhập xuất điều chỉnh
            /*begin updateLAST_CTU*/
            if (txtSoPhieuXuat.Text.Equals(txtLAST_CTU.Text))
            {
                if (b)
                {
                    // Only deleting the voucher whose number equals the last issued number moves
                    // the counter back. The new value comes from GeneratePreviousString and goes
                    // through the same transaction, and the text box is updated only after that
                    // update succeeds.
                    string _temp = IFS2008_Util.CSupportMethod.GeneratePreviousString(txtLAST_CTU.Text);
                    b = getDataIFS.UpdateLAST_CTU(LoaiCTU, _temp, connection, ref transaction);
                    if (b)
                        txtLAST_CTU.Text = _temp;
                }
            }
            /*end updateLAST_CTU*/

            if (b)
                b = DeleteCTU_NXHH(PR_KEY); //xóa chứng từ điều chỉnh
            if (b)
                b = DeleteSLGOC(PR_KEY);
            if (b)
            {
                // Commits before the log entry is written and before the grid row is removed, so
                // the log and the grid show only deletions that were committed.
                transaction.Commit();
                connection.Close();
                //begin lưu LOG
                CSupportMethod.insertToLOG(this.Text, EventsForLog.Delete, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), IFS.ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));
                //end lưu LOG

                UtilVTHH.DeleteDataGridViewRow(dgrLeft);
                // After the row is removed the grid may select a neighbouring row. If no row is
                // left, the form is reset instead.
                if (dgrLeft.CurrentRow != null)
                {
                    if (dgrLeft.CurrentCell.ColumnIndex == dgrLeft.CurrentRow.Cells["SO_CTU"].ColumnIndex)
                    {
                        // Setting CurrentCell to the cell it already holds would not move the
                        // grid, so the focus goes to NGAY_CTU first and then back to SO_CTU.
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
                    ResetControl1();
                }
                return;
            }
            else
            {
                // A false from any step lands here. Nothing done in the transaction is kept.
                transaction.Rollback();
                connection.Close();
                alert.showDialog("Xóa không thành công.", alertStyle.Information);
            }
        }

        /// <summary>
        /// Starts a new voucher from the one on screen. isUpdate is false, so the save inserts a
        /// new record, and the copied fields stay as they are.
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
            // The next number after txtLAST_CTU is used only if it fits txtSoPhieuXuat.MaxLength.
            // Otherwise the field keeps the copied voucher's number.
            if (CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= txtSoPhieuXuat.MaxLength)
                txtSoPhieuXuat.Text = CSupportMethod.GenerateNextString(txtLAST_CTU.Text);
            cbbKho.Focus();
        }

        private void toolbar_tbbtnCancel_Click(object sender, EventArgs e)
        {
        	// Drops any queued line deletions, so cancelled removals never reach the database.
        	_deletedPR_KEYs.Clear();
            // EndEdit commits or closes an open cell edit before the controls are rebound.
            dgrChiTiet.EndEdit();
            dgrLeft.Enabled = true;
            btnGoTo.Enabled = true;
            toolbar_click(ToolbarClick.Default);
            ControlReadOnly(true);
            if (dgrLeft.CurrentRow == null)
            {
                // -1 is passed when the list has no current row.
                BindControl(-1);
            }
            else
            {
                // Reloads the controls from the stored voucher, which discards the unsaved changes
                // shown on screen.
                BindControl(dgrLeft.CurrentRow.Cells["PR_KEY"].Value);
                string username = dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString();
                // The same rights rule as in dgrLeft_RowEnter, and the two must stay in step.
                // Admin or DEV groups, and the user who created the voucher, may edit or delete
                // it. When SUDUNG_DUYET_CTU is on, that holds only while TRANGTHAIDUYET is false.
                // Everyone else gets both buttons disabled.
                if (frmParent.m_arrNhomquyen.Contains("Admin") || frmParent.m_arrNhomquyen.Contains("DEV"))
                {
                    if (SUDUNG_DUYET_CTU)
                    {
                        bool check = IFS.ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
                        toolbar.tbbtnEdit.Enabled = !check;
                        toolbar.tbbtnDel.Enabled = !check;
                    }
                    else
                    {
                        toolbar.tbbtnEdit.Enabled = true;
                        toolbar.tbbtnDel.Enabled = true;
                    }

                    return;
                }

                if (username == frmParent.m_strUser)
                {
                    if (SUDUNG_DUYET_CTU)
                    {
                        bool check = IFS.ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
                        toolbar.tbbtnEdit.Enabled = !check;
                        toolbar.tbbtnDel.Enabled = !check;
                    }
                    else
                    {
                        toolbar.tbbtnEdit.Enabled = true;
                        toolbar.tbbtnDel.Enabled = true;
                    }

                    return;
                }

                toolbar.tbbtnEdit.Enabled = false;
                toolbar.tbbtnDel.Enabled = false;
            }

        }

        /// <summary>
        /// ResetControl1 clears the previous voucher before the form switches to add mode, so no
        /// old values carry into the new record.
        /// </summary>
        private void toolbar_tbbtnAdd_Click(object sender, EventArgs e)
        {
            ResetControl1();
            dgrLeft.Enabled = false;
            btnGoTo.Enabled = false;
            isUpdate = false;
            toolbar_click(ToolbarClick.Add);
            ControlReadOnly(false);

            // Proposes the number after txtLAST_CTU, but only when it fits the field's MaxLength.
            if (CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= txtSoPhieuXuat.MaxLength)
                txtSoPhieuXuat.Text = CSupportMethod.GenerateNextString(txtLAST_CTU.Text);

            // All three dates start at the current date and time.
            txtNgayHT.Date_DatabaseType = System.DateTime.Now; //gán ngày hiện tại cho các điều khiến datetimepicker
            txtNgayNhapXuat.Date_DatabaseType = System.DateTime.Now;
            txtNgayHoaDon.Date_DatabaseType = System.DateTime.Now;
            cbbKho.Focus();
        }

        /// <summary>
        /// Runs the stored cost-pricing step for the selected voucher. The month comes from
        /// txtNgayNhapXuat, but the year comes from frmParent.m_strNamBC and not from that date.
        /// </summary>
        private void toolbar_tbbtnRefresh_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0)
                return;
            if (dgrLeft.CurrentRow == null)
                return;
            // Any exception from the pricing call only shows a warning, and the detail grid is
            // still reloaded below.
            try
            {
                getDataIFS.ApGiaPhieuXuatKhoKhiLuu(txtNgayNhapXuat.Date_DatabaseType.Month, IFS.ConvertIFS.ToInt32(frmParent.m_strNamBC), IFS.ConvertIFS.ToInt32(dgrLeft.CurrentRow.Cells["PR_KEY"].Value));
                alert.showDialog("Áp giá thành công.", alertStyle.Information);
            }
            catch (Exception ex)
            {
                alert.showDialog("Áp giá vốn lỗi.", alertStyle.Warning);
            }
            // Reloads the detail lines from the database in both outcomes, so prices written by
            // the pricing step become visible.
            dgrChiTiet_Bind(dgrLeft.CurrentRow.Cells["PR_KEY"].Value);
        }

        private void toolbar_tbbtnSave_Click(object sender, EventArgs e)
        {
            // A blank invoice number unticks chkTTHoaDon before validation runs.
            if (txtSoHoaDon.Text.Trim().Length == 0)
                chkTTHoaDon.Checked = false;

            // When validation fails, the method returns before any connection is touched, so the
            // cleanup at the end is not reached.
            if (!IsValid())
                return;
            bool b = false;
            try
            {
                b = SaveData();
                if (b)
                {
                    // Removal of queued lines runs only after SaveData has returned true.
                    DeleteRemovedLines();
                    dgrLeft.Enabled = true;
                    btnGoTo.Enabled = true;
                    toolbar_click(ToolbarClick.Default);
                    ControlReadOnly(true);
                    txtDienGiai.Focus();
                    string message = "";
                    if (isUpdate)
                        message = "Cập nhật thành công.";
                    else
                        message = "Thêm mới thành công.";
                        alert.showDialog(message, alertStyle.Information);
                    toolbar.Focus();
                    // Sends a key-down and then a key-up (flag 0x0002) for virtual-key code 39
                    // while the toolbar has focus.
                    keybd_event(39, 0, 0, UIntPtr.Zero);
                    keybd_event(39, 0, 0x0002, UIntPtr.Zero);
                }
                else
                {
                    string message = "";
                    if (isUpdate)
                        message = "Cập nhật không thành công.";
                    else
                        message = "Thêm mới không thành công.";
                    alert.showDialog(message, alertStyle.Warning);
                }

            }
            catch (Exception ex)
            {
                // A PostgreSQL numeric overflow (SQLSTATE 22003) is matched by its exact message
                // text and gets its own warning. Every other exception goes to
                // ExceptionHandler.Process.
                if (ex.Message == "ERROR: 22003: numeric field overflow")
                {
                    alert.showDialog("Số quá lớn. Làm ơn nhập lại.", alertStyle.Warning);
                }
                else
                    ExceptionHandler.Process(ex);

            }
            // After a failed or thrown save, a connection still open is closed, and it and the
            // transaction are disposed. After a successful save this block is skipped.
            if (!b && connection.State == ConnectionState.Open)
            {
                connection.Close();
                connection.Dispose();
                transaction.Dispose();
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
        #region Join Events

        /// <summary>
        /// Adds a blank line to the DataTable behind dgrChiTiet, not to the grid's rows. It then
        /// moves to that line's MA_VTU cell, fills in the default MA_CHUONG, MA_LOAIKHOAN and
        /// MA_NVON values, and opens the cell for typing.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            DataTable dt = dgrChiTiet.DataSource as DataTable;
            DataRow dr = dt.NewRow();

            dt.Rows.Add(dr);
            // Recalculates the totals right away, so the new empty line is counted.
            TinhTong();
            dgrChiTiet.CurrentCell = dgrChiTiet.Rows[dgrChiTiet.Rows.Count - 1].Cells["MA_VTU"];
            dgrChiTiet.CurrentRow.Cells["nutAnHien"].Value = "...";

            dgrChiTiet.CurrentRow.Cells["MA_CHUONG"].Value = MA_CHUONG_DEFAULT;
            dgrChiTiet.CurrentRow.Cells["MA_LOAIKHOAN"].Value = MA_LOAIKHOAN_DEFAULT;
            dgrChiTiet.CurrentRow.Cells["MA_NVON"].Value = MA_NVON_DEFAULT;

            // The false argument opens the editor without selecting the whole cell text.
            dgrChiTiet.BeginEdit(false);
        }

        /// <summary>
        /// Removes the current detail line and picks which cell becomes current next. If the line's
        /// PR_KEY already exists in HDON_NX during an edit, that key is queued for deletion on
        /// save.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dgrChiTiet.CurrentRow == null)
                return;

            int nRowIndex = 0;
            int nColIndex = 0;

            // Case for the row before the last one when there are more than two rows. After
            // removal the old last row moves to the same index. Example: with 5 rows and index 3
            // current, 4 rows remain and index 3 is selected again.
            if (dgrChiTiet.CurrentRow.Index == dgrChiTiet.Rows.Count - 2 && dgrChiTiet.Rows.Count > 2)
            {
                nRowIndex = dgrChiTiet.CurrentCell.RowIndex;
                nColIndex = dgrChiTiet.CurrentCell.ColumnIndex;

                // A line already stored in HDON_NX is deleted from the database, together with its
                // SLGOC rows, which are keyed by HDNX_ID, once the edited voucher is saved.
                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.Rows[nRowIndex].Cells["PR_KEY"].Value))
                {
                    if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.Rows[nRowIndex].Cells["PR_KEY"].Value);
                }

                dgrChiTiet.Rows.RemoveAt(nRowIndex);

                // Clearing CurrentCell first makes the following assignment select the new cell.
                dgrChiTiet.CurrentCell = null;
                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[nRowIndex].Cells[nColIndex];
            }
            else if (dgrChiTiet.CurrentRow.Index == dgrChiTiet.Rows.Count - 1 && dgrChiTiet.Rows.Count == 2)
            {

                nRowIndex = dgrChiTiet.CurrentCell.RowIndex;
                nColIndex = dgrChiTiet.CurrentCell.ColumnIndex;

                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.Rows[nRowIndex].Cells["PR_KEY"].Value))
                {
                    if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.Rows[nRowIndex].Cells["PR_KEY"].Value);
                }

                dgrChiTiet.Rows.RemoveAt(nRowIndex);

                dgrChiTiet.CurrentCell = null;

                // With two rows and the last one removed, the only remaining row is at nRowIndex - 1.
                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[nRowIndex - 1].Cells[nColIndex];

            }

            else if (dgrChiTiet.CurrentRow.Index == dgrChiTiet.Rows.Count - 1 && dgrChiTiet.Rows.Count > 2)
            {
                nRowIndex = dgrChiTiet.CurrentCell.RowIndex;
                nColIndex = dgrChiTiet.CurrentCell.ColumnIndex;

                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.Rows[nRowIndex].Cells["PR_KEY"].Value))
                {
                    if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.Rows[nRowIndex].Cells["PR_KEY"].Value);
                }

                dgrChiTiet.Rows.RemoveAt(nRowIndex);

                dgrChiTiet.CurrentCell = null;

                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[nRowIndex - 1].Cells[nColIndex];

            }
            else
            {
                // Any other position removes the current row and leaves the grid to choose the
                // next current row.
                if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.CurrentRow.Cells["PR_KEY"].Value))
                {
                    if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.CurrentRow.Cells["PR_KEY"].Value);
                }

                dgrChiTiet.Rows.Remove(dgrChiTiet.CurrentRow);
            }

            // An empty grid has no item whose stock could be shown, so the stock label is cleared.
            if (dgrChiTiet.Rows.Count == 0)
                lblSoLuongTon.Text = "";

            TinhTong();
        }

        /// <summary>
        /// Loads the voucher for the row being entered and sets Edit and Delete with the same
        /// rights rule used in Cancel.
        /// </summary>
        private void dgrLeft_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // _isBindingSource is true only while BindControl fills the controls for this row.
            _isBindingSource = true;
            BindControl(dgrLeft.Rows[e.RowIndex].Cells["PR_KEY"].Value);
            _isBindingSource = false;
            string username = dgrLeft.Rows[e.RowIndex].Cells["USER_NAME"].Value.ToString();
            if (frmParent.m_arrNhomquyen.Contains("Admin") || frmParent.m_arrNhomquyen.Contains("DEV"))
            {
                if (SUDUNG_DUYET_CTU)
                {
                    bool check = IFS.ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
                    toolbar.tbbtnEdit.Enabled = !check;
                    toolbar.tbbtnDel.Enabled = !check;
                }
                else
                {
                    toolbar.tbbtnEdit.Enabled = true;
                    toolbar.tbbtnDel.Enabled = true;
                }

                return;
            }

            if (username == frmParent.m_strUser)
            {
                if (SUDUNG_DUYET_CTU)
                {
                    bool check = IFS.ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
                    toolbar.tbbtnEdit.Enabled = !check;
                    toolbar.tbbtnDel.Enabled = !check;
                }
                else
                {
                    toolbar.tbbtnEdit.Enabled = true;
                    toolbar.tbbtnDel.Enabled = true;
                }

                return;
            }

            toolbar.tbbtnEdit.Enabled = false;
            toolbar.tbbtnDel.Enabled = false;

        }

        /// <summary>
        /// Copies the header values MA_CTU, SO_CTU, NGAY_CTU, MA_KHO, NHAP_XUAT and PR_KEY from
        /// ctuNxhhHashtable into a list row. It marks the row as not approved, takes the total from
        /// the text box, and stamps the current user as its owner.
        /// </summary>
        private void dgrLeft_UpdateRow(DataRow dr)
        {
            AddValueToDataRow(dr, ctuNxhhHashtable, "MA_CTU");
            AddValueToDataRow(dr, ctuNxhhHashtable, "SO_CTU");
            AddValueToDataRow(dr, ctuNxhhHashtable, "NGAY_CTU");
            AddValueToDataRow(dr, ctuNxhhHashtable, "MA_KHO");
            AddValueToDataRow(dr, ctuNxhhHashtable, "NHAP_XUAT");
            AddValueToDataRow(dr, ctuNxhhHashtable, "PR_KEY");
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
        /// Binds the list. If rows exist but none is current, the first row's SO_CTU cell is
        /// selected, which enters that row and loads its voucher.
        /// </summary>
        private void dgrLeft_Bind(DataTable dt)
        {
            dgrLeft.DataSource = dt;
            if (dgrLeft.Rows.Count > 0 && dgrLeft.CurrentRow == null)
                dgrLeft.CurrentCell = dgrLeft.Rows[0].Cells["SO_CTU"];
        }

        /// <summary>
        /// Right-aligns TONG_TIEN, shows NGAY_CTU as day and month only, and hides the key and
        /// account columns. TONG_TIEN is also registered in NumberColumnsName.
        /// </summary>
        private void dgrLeft_Format()
        {
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgrLeft.Columns["TONG_TIEN"].DefaultCellStyle = cellStyle;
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

            UtilIFS.VisibleColumnsDataGridView(dgrLeft, false, "MA_DTPN", "TRANGTHAIDUYET", "USER_NAME");
            dgrLeft.NumberColumnsName.Add("TONG_TIEN");
        }

        private void dgrLeft_Refresh()
        {

        }

        /// <summary>
        /// Shows the stock on hand for the line's item in the warehouse chosen in cbbKho, for the
        /// year in frmParent.m_strNamBC.
        /// </summary>
        private void dgrChiTiet_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 means the header, so there is no row to read.
            if (e.RowIndex == -1)
                return;
            DataGridViewRow row = dgrChiTiet.Rows[e.RowIndex];

            if (dgrChiTiet.Columns.Contains("MA_VTU"))
            {
                // Runs only in read-only browse mode. Lines with an empty MA_VTU, such as a newly
                // added blank line, are skipped.
                if (dgrChiTiet.ReadOnly)
                {
                    if (row.Cells["MA_VTU"].Value == null || row.Cells["MA_VTU"].Value == DBNull.Value)
                        return;

                    HienSoLuongTon(lblMaHang, lblTonSoLuong,
                    row.Cells["MA_VTU"].Value,
                    row.Cells["TEN_VTU"].Value.ToString(),
                    row.Cells["MA_DVT1"].Value.ToString(),
                    cbbKho.Text,
                    frmParent.m_strNamBC);
                }
            }
        }

        private void dgrChiTiet_AddNewRow()
        {
        }

        /// <summary>
        /// Sends the grid's add-new-row request to btnAdd_Click. That handler ignores its
        /// arguments, so passing null is accepted.
        /// </summary>
        private void dgrChiTiet_AddNewRowIFS(object sender, EventArgs e)
        {
            btnAdd_Click(null, null);
        }

        private void dgrChiTiet_DeleteRow(int rowIndex)
        {
        }
        #endregion
    }
}
