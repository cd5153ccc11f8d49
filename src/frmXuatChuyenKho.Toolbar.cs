/*
 * Handles the toolbar, detail-button and grid events of the stock transfer-out voucher form. The
 * voucher list dgrLeft drives everything: entering a row binds the header and detail controls and
 * decides whether Edit and Delete are enabled. Add and Copy switch the form into edit mode with
 * isUpdate false and propose the next number after txtLAST_CTU. Save calls SaveData and then
 * DeleteRemovedLines, while Cancel discards the _deletedPR_KEYs queue that btnDelete_Click fills.
 * Delete runs its steps in one Npgsql transaction held in the shared connection and transaction
 * fields, which Save also closes when it fails.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using IFS2008_Controls;
using IFS;
using System.Diagnostics;
using IFS2008_Util;
using System.Collections.Generic;
using IFS.Util;
using Npgsql;
using IFS.Data;
using DataTable = System.Data.DataTable;

namespace VTHH
{
    public partial class frmXuatChuyenKho : frmCNCT_VTHH_Parent
    {
        #region Toolbar Click
        private void toolbar_tbbtnDel_Click(object sender, EventArgs e)
        {
            // An empty voucher list means there is nothing selected to delete.
            if (dgrLeft.Rows.Count == 0)
            {
                return;
            }

            // When checkKSKT returns true for the month and year of the posting date txtNgayHT and
            // this voucher type, deletion is refused before any confirmation or database work.
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                IFS2008_Controls.alert.showDialog(MESSAGE_KHOA_SO_DELETE, alertStyle.alert);
                return;
            }

            if (IFS2008_Controls.alert.showDialog(MESSAGE_CONFIRM_DELETE, alertStyle.question) == DialogResult.No)
            {
                return;
            }

            // The connection and transaction fields are reassigned here. UpdateLAST_CTU receives
            // both (the transaction by ref), so its write joins the same transaction. Every path
            // below ends in either Commit or Rollback, followed by Close.
            connection = new NpgsqlConnection(IFS2008_Controls.frmParent.m_strCon);
            connection.Open();
            transaction = connection.BeginTransaction();

            bool result = false;
            object PR_KEY = null;

            // Each later step runs only if the previous one returned true. The first failure skips
            // the rest and falls through to the rollback at the end.
            PR_KEY = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;
            result = DeleteHDON_NX(PR_KEY);
            // The document counter is stepped back with GeneratePreviousString only when the
            // deleted voucher's number equals txtLAST_CTU. Deleting any other voucher leaves the
            // counter alone, and result keeps the value from DeleteHDON_NX.
            if (txtSoPhieuXuat.Text.Equals(txtLAST_CTU.Text))
            {
                if (result)
                {
                    string strLastCTU = CSupportMethod.GeneratePreviousString(txtLAST_CTU.Text);
                    result = getDataIFS.UpdateLAST_CTU(LoaiCTU, strLastCTU, this.connection, ref this.transaction);
                    if (result)
                    {
                        // The textbox is changed only after UpdateLAST_CTU reports success, so a
                        // failed counter update leaves both the database value and the displayed
                        // value unchanged.
                        txtLAST_CTU.Text = strLastCTU;
                    }
                }
            }
            if (result)
            {
                result = DeleteCTU_NXHH(PR_KEY);
            }
            if (result)
            {
                result = DeleteSLGOC(PR_KEY);
            }

            if (result)
            {
                // The log entry is written after the commit and before the row is removed. It
                // reads txtSoPhieuXuat, txtNgayNhapXuat and txtCongGiaVon, which still show the
                // deleted voucher at this point.
                transaction.Commit();
                this.connection.Close();
                CSupportMethod.insertToLOG(Text, EventsForLog.Delete, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtCongGiaVon.TextBoxNumber.Value));
                IFS.Util.UtilVTHH.DeleteDataGridViewRow(dgrLeft);
                if (dgrLeft.CurrentRow != null)
                {
                    // Either way SO_CTU ends up as the current cell. When SO_CTU is already
                    // current, the detour through NGAY_CTU turns the final assignment into a real
                    // cell change instead of a no-op.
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
                    // The last voucher was removed, so the header and detail controls are cleared.
                    ResetControl1();
                }
                return;
            }

            // Reached when any step returned false. The rollback also undoes the LAST_CTU update
            // if it had already run.
            transaction.Rollback();
            this.connection.Close();
            IFS2008_Controls.alert.showDialog("Xóa không thành công.", alertStyle.none);
        }

        /// <summary>
        /// Unlike Add, ResetControl1 is not called, so the controls keep the values of the selected
        /// voucher. Because isUpdate is false, Save stores them as a new voucher.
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

            // The next number is proposed only if it fits txtSoPhieuXuat.MaxLength. Otherwise the
            // field keeps the copied voucher's number, and the user has to change it.
            if (CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= this.txtSoPhieuXuat.MaxLength)
            {
                this.txtSoPhieuXuat.Text = CSupportMethod.GenerateNextString(txtLAST_CTU.Text);
            }
            cbbKhoXuat.Focus();
        }

        private void toolbar_tbbtnCancel_Click(object sender, EventArgs e)
        {
            // Clearing the queue means detail lines removed during this edit are not deleted from
            // the database. EndEdit commits any pending cell edit before the controls are rebound.
            _deletedPR_KEYs.Clear();
            dgrChiTiet.EndEdit();
            dgrLeft.Enabled = true;
            btnGoTo.Enabled = true;
            toolbar_click(ToolbarClick.Default);
            ControlReadOnly(true);

            if (dgrLeft.CurrentRow == null)
            {
                // With no current voucher, BindControl gets -1 in place of a PR_KEY.
                BindControl(-1);
            }
            else
            {
                BindControl(dgrLeft.CurrentRow.Cells["PR_KEY"].Value);

                // Edit and Delete are enabled for members of the Admin or DEV groups and for the
                // voucher's creator (USER_NAME equals m_strUser). When SUDUNG_DUYET_CTU is on, an
                // approved voucher (TRANGTHAIDUYET true) stays locked even for them. All other
                // users get both buttons disabled. dgrLeft_RowEnter applies the same rule.
                string userName = dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString();

                if ((frmParent.m_arrNhomquyen.Contains("Admin") || frmParent.m_arrNhomquyen.Contains("DEV")))
                {
                    if (SUDUNG_DUYET_CTU)
                    {
                        bool isApprove = ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
                        toolbar.tbbtnEdit.Enabled = !isApprove;
                        toolbar.tbbtnDel.Enabled = !isApprove;
                    }
                    else
                    {
                        toolbar.tbbtnEdit.Enabled = true;
                        toolbar.tbbtnDel.Enabled = true;
                    }
                }
                else if (userName == frmParent.m_strUser)
                {
                    if (SUDUNG_DUYET_CTU)
                    {
                        bool isApprove = ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
                        toolbar.tbbtnEdit.Enabled = !isApprove;
                        toolbar.tbbtnDel.Enabled = !isApprove;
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

        private void toolbar_tbbtnAdd_Click(object sender, EventArgs e)
        {
            // The controls are reset before entering edit mode, so nothing from the selected
            // voucher is carried into the new one.
            ResetControl1();
            dgrLeft.Enabled = false;
            btnGoTo.Enabled = false;
            isUpdate = false;
            toolbar_click(ToolbarClick.Add);
            ControlReadOnly(false);

            if (CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= this.txtSoPhieuXuat.MaxLength)
            {
                this.txtSoPhieuXuat.Text = CSupportMethod.GenerateNextString(txtLAST_CTU.Text);
            }
            // Both the posting date and the transfer date default to the current date and time.
            txtNgayHT.Date_DatabaseType = DateTime.Now;
            txtNgayNhapXuat.Date_DatabaseType = DateTime.Now;
            cbbKhoXuat.Focus();
        }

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
                // The cost price for the current voucher is applied using the month of
                // txtNgayNhapXuat and the report year from m_strNamBC. Any exception is reported
                // as a costing error instead of being rethrown.
                getDataIFS.ApGiaPhieuXuatKhoKhiLuu(txtNgayNhapXuat.Date_DatabaseType.Month, ConvertIFS.ToInt32(frmParent.m_strNamBC), ConvertIFS.ToInt32(dgrLeft.CurrentRow.Cells["PR_KEY"].Value));
                IFS2008_Controls.alert.showDialog("Áp giá thành công.", alertStyle.none);
            }
            catch (Exception)
            {
                IFS2008_Controls.alert.showDialog("Áp giá vốn lỗi.", alertStyle.alert);
            }
            // The detail grid is reloaded whether or not costing succeeded, so it shows the prices
            // as currently stored.
            dgrChiTiet_Bind(dgrLeft.CurrentRow.Cells["PR_KEY"].Value);
        }

        private void toolbar_tbbtnSave_Click(object sender, EventArgs e)
        {
            // Nothing is saved when IsValid fails, and the form stays in edit mode.
            if (!IsValid())
            {
                return;
            }
            bool flag = false;
            try
            {
                flag = SaveData();
                if (flag)
                {
                    // Queued line deletions run only after SaveData has succeeded. A failed save
                    // keeps the queue for the next attempt or for Cancel to clear.
                    DeleteRemovedLines();
                    dgrLeft.Enabled = true;
                    btnGoTo.Enabled = true;
                    toolbar_click(ToolbarClick.Default);
                    ControlReadOnly(true);
                    txtDienGiai.Focus();
                    string text = "";
                    if (isUpdate)
                    {
                        text = "Cập nhật thành công.";
                        // These two temporaries are cleared only after a successful update, not
                        // after an insert.
                        _dtChiTietTemp = null;
                        _maKhoTemp = null;
                    }
                    else
                    {
                        text = "Thêm mới thành công.";
                    }
                    IFS2008_Controls.alert.showDialog(text, alertStyle.none);

                    toolbar.Focus();
                    // With focus on the toolbar, a key-down and then a key-up event are sent for
                    // key code 39.
                    frmCNCT_VTHH_Parent.keybd_event(39, 0, 0, UIntPtr.Zero);
                    frmCNCT_VTHH_Parent.keybd_event(39, 0, 2, UIntPtr.Zero);
                }
                else
                {
                    string text = "";
                    if (isUpdate)
                    {
                        text = "Cập nhật không thành công.";
                    }
                    else
                    {
                        text = "Thêm mới không thành công.";
                    }
                    IFS2008_Controls.alert.showDialog(text, alertStyle.alert);
                }
            }
            catch (Exception ex)
            {
                // Only a PostgreSQL numeric overflow, recognised by its exact message text, gets a
                // friendly re-entry prompt. Every other exception goes to
                // ExceptionHandler.Process.
                if (ex.Message == "ERROR: 22003: numeric field overflow")
                {
                    IFS2008_Controls.alert.showDialog("Số quá lớn. Làm ơn nhập lại.", alertStyle.alert);
                }
                else
                    IFS.ExceptionHandler.Process(ex);
            }

            // flag is still false when SaveData returned false or threw. In those cases an open
            // connection is closed and the connection and transaction are disposed. After a
            // successful save they are left as SaveData left them.
            if (!flag && connection.State == ConnectionState.Open)
            {
                this.connection.Close();
                this.connection.Dispose();
                this.transaction.Dispose();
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

        #region Detail Button Click
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The new row is added to the bound DataTable, not to the grid directly. The code then
            // assumes the grid's last row is the one just added when it moves the current cell
            // there.
            DataTable dt = dgrChiTiet.DataSource as DataTable;
            DataRow dr = dt.NewRow();
            dt.Rows.Add(dr);
            TinhTong();
            this.dgrChiTiet.CurrentCell = this.dgrChiTiet.Rows[this.dgrChiTiet.Rows.Count - 1].Cells["MA_VTU"];
            // nutAnHien, MA_CHUONG and MA_LOAIKHOAN are filled in for the new line, and the MA_VTU
            // cell is opened for editing straight away.
            this.dgrChiTiet.CurrentRow.Cells["nutAnHien"].Value = "...";
            this.dgrChiTiet.CurrentRow.Cells["MA_CHUONG"].Value = MA_CHUONG_DEFAULT;
            this.dgrChiTiet.CurrentRow.Cells["MA_LOAIKHOAN"].Value = MA_LOAIKHOAN_DEFAULT;
            dgrChiTiet.BeginEdit(false);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dgrChiTiet.CurrentRow == null)
            {
                return;
            }

            int rowIndex = 0;
            int columnIndex = 0;
            // The branch decides which row becomes current after the removal. Example with 5 grid
            // rows: deleting index 3 (Count-2) reselects index 3, which now holds the former row
            // 4. Deleting index 4 (the last row) selects index 3. With exactly 2 rows, deleting
            // index 1 selects index 0. Any other position removes the current row and leaves the
            // selection to the grid.
            if (this.dgrChiTiet.CurrentRow.Index == this.dgrChiTiet.Rows.Count - 2 && this.dgrChiTiet.Rows.Count > 2)
            {
                rowIndex = this.dgrChiTiet.CurrentCell.RowIndex;
                columnIndex = this.dgrChiTiet.CurrentCell.ColumnIndex;
                // Lines that were already saved are deleted from the database, together with their
                // SLGOC rows, once the edited voucher is saved. Unsaved lines are only removed from
                // the grid.
                if (this.getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", this.dgrChiTiet.Rows[rowIndex].Cells["PR_KEY"].Value))
                {
                    // The key is queued only in edit mode. In Add or Copy mode, removing the row
                    // from the grid is all that happens.
                    if (isUpdate) _deletedPR_KEYs.Add(this.dgrChiTiet.Rows[rowIndex].Cells["PR_KEY"].Value);
                }

                this.dgrChiTiet.Rows.RemoveAt(rowIndex);
                this.dgrChiTiet.CurrentCell = null;
                this.dgrChiTiet.CurrentCell = this.dgrChiTiet.Rows[rowIndex].Cells[columnIndex];
            }
            else if (this.dgrChiTiet.CurrentRow.Index == this.dgrChiTiet.Rows.Count - 1 && this.dgrChiTiet.Rows.Count == 2)
            {
                rowIndex = this.dgrChiTiet.CurrentCell.RowIndex;
                columnIndex = this.dgrChiTiet.CurrentCell.ColumnIndex;
                if (this.getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", this.dgrChiTiet.Rows[rowIndex].Cells["PR_KEY"].Value))
                {
                    if (isUpdate) _deletedPR_KEYs.Add(this.dgrChiTiet.Rows[rowIndex].Cells["PR_KEY"].Value);
                }
                this.dgrChiTiet.Rows.RemoveAt(rowIndex);
                this.dgrChiTiet.CurrentCell = null;
                this.dgrChiTiet.CurrentCell = this.dgrChiTiet.Rows[rowIndex - 1].Cells[columnIndex];
            }
            else if (this.dgrChiTiet.CurrentRow.Index == this.dgrChiTiet.Rows.Count - 1 && this.dgrChiTiet.Rows.Count > 2)
            {
                rowIndex = this.dgrChiTiet.CurrentCell.RowIndex;
                columnIndex = this.dgrChiTiet.CurrentCell.ColumnIndex;
                if (this.getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", this.dgrChiTiet.Rows[rowIndex].Cells["PR_KEY"].Value))
                {
                    if (isUpdate) _deletedPR_KEYs.Add(this.dgrChiTiet.Rows[rowIndex].Cells["PR_KEY"].Value);
                }
                this.dgrChiTiet.Rows.RemoveAt(rowIndex);
                this.dgrChiTiet.CurrentCell = null;
                this.dgrChiTiet.CurrentCell = this.dgrChiTiet.Rows[rowIndex - 1].Cells[columnIndex];
            }
            else
            {
                if (this.getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", this.dgrChiTiet.CurrentRow.Cells["PR_KEY"].Value))
                {
                    if (isUpdate) _deletedPR_KEYs.Add(this.dgrChiTiet.CurrentRow.Cells["PR_KEY"].Value);
                }
                this.dgrChiTiet.Rows.Remove(this.dgrChiTiet.CurrentRow);
            }
            // With no lines left, the stock-on-hand label is cleared. The totals are always
            // recomputed.
            if (dgrChiTiet.Rows.Count == 0)
            {
                this.lblSoLuongTon.Text = "";
            }
            this.TinhTong();
        }
        #endregion

        #region Force Loading Data
        private void dgrLeft_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // _isBindingSource is true only while BindControl runs for the entered row.
            _isBindingSource = true;
            BindControl(dgrLeft.Rows[e.RowIndex].Cells["PR_KEY"].Value);
            _isBindingSource = false;

            // USER_NAME and TRANGTHAIDUYET come from the list row, not from the bound controls.
            // They feed the same Edit/Delete permission rule used in toolbar_tbbtnCancel_Click.
            string userName = dgrLeft.Rows[e.RowIndex].Cells["USER_NAME"].Value.ToString();

            if ((frmParent.m_arrNhomquyen.Contains("Admin") || frmParent.m_arrNhomquyen.Contains("DEV")))
            {
                if (SUDUNG_DUYET_CTU)
                {
                    bool isApprove = ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
                    toolbar.tbbtnEdit.Enabled = !isApprove;
                    toolbar.tbbtnDel.Enabled = !isApprove;
                }
                else
                {
                    toolbar.tbbtnEdit.Enabled = true;
                    toolbar.tbbtnDel.Enabled = true;
                }
            }
            else if (userName == frmParent.m_strUser)
            {
                if (SUDUNG_DUYET_CTU)
                {
                    bool isApprove = ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
                    toolbar.tbbtnEdit.Enabled = !isApprove;
                    toolbar.tbbtnDel.Enabled = !isApprove;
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

        #region DataGridView dgrLeft
        private void dgrLeft_UpdateRow(DataRow dr)
        {
            // Header values are copied from _htbCTU_NXHH into the list row. The row is then marked
            // unapproved and owned by the current user, whatever it held before.
            AddValueToDataRow(dr, _htbCTU_NXHH, "MA_CTU");
            AddValueToDataRow(dr, _htbCTU_NXHH, "SO_CTU");
            AddValueToDataRow(dr, _htbCTU_NXHH, "NGAY_CTU");
            AddValueToDataRow(dr, _htbCTU_NXHH, "MA_KHO");
            AddValueToDataRow(dr, _htbCTU_NXHH, "MA_KHO2");
            AddValueToDataRow(dr, _htbCTU_NXHH, "NHAP_XUAT");
            AddValueToDataRow(dr, _htbCTU_NXHH, "PR_KEY");
            dr["TRANGTHAIDUYET"] = false;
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
            // The voucher list is reloaded from GetCTU_NXHH.
            dgrLeft_Bind(GetCTU_NXHH());
        }
        private void dgrLeft_Bind(DataTable dt)
        {
            dgrLeft.DataSource = dt;
            // When rows exist but none is current, the first row's SO_CTU cell is selected. This
            // moves the grid onto a row, which raises dgrLeft_RowEnter and binds that voucher.
            if (dgrLeft.Rows.Count > 0 && dgrLeft.CurrentRow == null)
            {
                dgrLeft.CurrentCell = dgrLeft.Rows[0].Cells["SO_CTU"];
            }
        }

        private void dgrLeft_Format()
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            style.Alignment = DataGridViewContentAlignment.MiddleRight;
            // TONG_TIEN is right-aligned and registered as a number column. NGAY_CTU shows only
            // day and month. All other columns except those shown in the list are hidden.
            dgrLeft.Columns["TONG_TIEN"].DefaultCellStyle = style;
            dgrLeft.Columns["NGAY_CTU"].DefaultCellStyle.Format = "dd/MM";
            this.dgrLeft.Columns["MA_CTU"].Visible = false;
            this.dgrLeft.Columns["MA_KHO"].Visible = false;
            this.dgrLeft.Columns["MA_KHO2"].Visible = false;
            this.dgrLeft.Columns["NHAP_XUAT"].Visible = false;
            this.dgrLeft.Columns["XNK"].Visible = false;
            this.dgrLeft.Columns["PR_KEY"].Visible = false;
            this.dgrLeft.Columns["TK_NO"].Visible = false;
            this.dgrLeft.Columns["TK_CO"].Visible = false;
            this.dgrLeft.Columns["DIEN_GIAI"].Visible = false;
            this.dgrLeft.Columns["SOHD_KH"].Visible = false;
            this.dgrLeft.Columns["NGAYHD_KH"].Visible = false;
            UtilIFS.VisibleColumnsDataGridView(dgrLeft, false, new string[] { "MA_DTPN", "TRANGTHAIDUYET", "USER_NAME" });
            dgrLeft.NumberColumnsName.Add("TONG_TIEN");
        }

        private void dgrLeft_Refresh()
        {

        }
        #endregion

        #region DataGridView dgrChiTiet
        private void dgrChiTiet_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 refers to the header row and carries no line data.
            if (e.RowIndex == -1)
            {
                return;
            }
            DataGridViewRow row = dgrChiTiet.Rows[e.RowIndex];

            // Stock on hand is shown only while the grid is read-only (view mode) and the line has
            // an MA_VTU. It is calculated for the warehouse named in cbbKhoXuat and the report
            // year m_strNamBC.
            if (dgrChiTiet.Columns.Contains("MA_VTU") && dgrChiTiet.ReadOnly)
            {
                if (row.Cells["MA_VTU"].Value == null || row.Cells["MA_VTU"].Value == DBNull.Value)
                {
                    return;
                }
                HienSoLuongTon(lblMaHang, lblTonSoLuong, row.Cells["MA_VTU"].Value, row.Cells["TEN_VTU"].Value.ToString(), row.Cells["MA_DVT1"].Value.ToString(), cbbKhoXuat.Text, frmParent.m_strNamBC);
            }
        }

        private void dgrChiTiet_AddNewRow()
        {

        }

        private void dgrChiTiet_AddNewRowIFS(object sender, EventArgs e)
        {
            // Delegates to btnAdd_Click, so new lines get the same default values and cell focus.
            btnAdd_Click(null, null);
        }

        private void dgrChiTiet_DeleteRow(int rowIndex)
        {

        }

        private void dgrChiTiet_DeleteRow(DataGridViewRow row)
        {

        }

        private void dgrChiTiet_Bind(object prKey)
        {
            // The lines of the given voucher are loaded with GetHDON_NX and bound. SO_LUONG,
            // DGIA_VON and GIA_VON are passed as number columns before the decimal places are set.
            DataTable dt = GetHDON_NX(prKey);
            ArrayList numberCols = new ArrayList();
            numberCols.Add("SO_LUONG");
            numberCols.Add("DGIA_VON");
            numberCols.Add("GIA_VON");
            this.dgrChiTiet.dataBinding(dt, numberCols);
            this.dgrChiTiet_ThietLapSoThapPhan();
            foreach (DataGridViewRow row in this.dgrChiTiet.Rows)
            {
                // nutAnHien is filled with "..." for every row after binding, the same value
                // btnAdd_Click puts on new lines.
                row.Cells["nutAnHien"].Value = "...";
            }
        }
        #endregion
    }
}
