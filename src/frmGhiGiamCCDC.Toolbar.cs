/*
 * Handles the toolbar, detail-grid buttons and the two grids of the voucher form. The toolbar
 * handlers move the form between browse mode (list enabled, controls read-only) and edit mode
 * (list and GoTo disabled, controls writable), and set isUpdate so that saving knows whether to
 * update or insert. Delete runs its steps on one Npgsql transaction, held in the shared connection
 * and transaction fields, and commits only if every step succeeds. Entering a row in dgrLeft fills
 * the controls through BindControl and sets which users may edit or delete that voucher.
 * dgrChiTiet holds the line items, and each change to its rows is followed by TinhTong.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using IFS2008_Controls;
using IFS2008_DataAccess;
using IFS.Util;
using IFS;
using IFS2008_Util;
using Npgsql;

namespace VTHH
{
    public partial class frmGhiGiamCCDC : frmCNCT_VTHH_Parent
    {
        #region core
        #region toolbar
        /// <summary>
        /// Enters edit mode for the voucher selected in dgrLeft, unless the list is empty or the
        /// voucher's accounting month (from txtNgayHT) is closed.
        /// </summary>
        private void toolbar_tbbtnEdit_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0) return;
            //Check khoa so
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                alert.showDialog(MESSAGE_KHOA_SO_EDIT, alertStyle.ERROR);
                return;
            }
            // The list and GoTo are locked so the selection cannot change while the voucher is
            // open for editing. Save or Cancel unlocks them.
            dgrLeft.Enabled = false;
            btnGoTo.Enabled = false;
            isUpdate = true;
            toolbar_click(ToolbarClick.Edit);
            ControlReadOnly(false);
            // Keeps the voucher number as it was before editing, so later code can tell whether
            // the user changed it.
            _soPhieuHienTai = txtSoPhieuXuat.Text;
            cbbDTPhapNhan.Focus();
        }
        /// <summary>
        /// Deletes the selected voucher after a period-lock check and user confirmation. The steps
        /// run in order on one transaction: detail rows, the stored last number, the header, then
        /// the SLGOC data. Each step runs only if the one before it succeeded.
        /// </summary>
        private void toolbar_tbbtnDel_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0) return;
            // Check khoa so
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                alert.showDialog(MESSAGE_KHOA_SO_DELETE, alertStyle.ERROR);
                return;
            }            
            if (alert.showDialog(MESSAGE_CONFIRM_DELETE, alertStyle.QUESTION) == System.Windows.Forms.DialogResult.No)
                return;
            // A new connection and transaction are stored in the shared fields, where the delete
            // helpers called below can reach them.
            connection = new NpgsqlConnection(frmParent.m_strCon);
            connection.Open();
            transaction = connection.BeginTransaction();
            bool isSuccess = false;
            Object prkey = null;
            prkey = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;
            if (dgrLeft.CurrentRow.Cells["NHAP_XUAT"].Value.ToString() == "N")
            {
                isSuccess = DeleteHDON_NX(prkey);

            }
            else
            {
                isSuccess = DeleteHDON_NX(prkey);
            }

            // Only the most recently numbered voucher moves the stored last number back. Deleting
            // an older voucher leaves the sequence unchanged.
            if (txtSoPhieuXuat.Text.Equals(txtLAST_CTU.Text))
            {
                if (isSuccess)
                {
                    {
                        string strLAST_CTU = CSupportMethod.GeneratePreviousString(txtLAST_CTU.Text);
                        // Runs inside the same transaction, so a later failure rolls the counter
                        // change back as well. txtLAST_CTU is updated only after this call
                        // succeeds.
                        isSuccess = getDataIFS.UpdateLAST_CTU(LoaiCTU, strLAST_CTU, connection, ref transaction);
                        if (isSuccess)
                        {
                            txtLAST_CTU.Text = strLAST_CTU;
                        }
                    }
                }
            }

            

            if (isSuccess)
            {
                isSuccess = DeleteCTU_NXHH(prkey);
            }
            if (isSuccess)
            {
                isSuccess = DeleteSLGOC(prkey);
            }

            if (isSuccess)
            {
                // The log entry and the grid update happen only after the commit, so a failed
                // delete leaves both untouched.
                transaction.Commit();
                connection.Close();
                CSupportMethod.insertToLOG(
                    this.Text,
                    EventsForLog.DELETE,
                    LoaiCTU,
                    txtSoPhieuXuat.Text,
                    txtNgayNhapXuat.GetValue2(),
                    ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value)
                    );
                UtilVTHH.DeleteDataGridViewRow(dgrLeft);
                if (dgrLeft.CurrentRow != null)
                {
                    // Assigning the cell that is already current does nothing in a DataGridView.
                    // The hop through NGAY_CTU makes the current cell really change on the row
                    // that is now selected.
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
                    // No rows are left after the delete, so the detail controls are cleared.
                    ResetControl1();
                }
            }
            else
            {
                // Any failed step undoes every earlier step of this delete.
                transaction.Rollback();
                connection.Close();
                alert.showDialog("Xóa không thành công.", alertStyle.WARNING);
            }
        }
        /// <summary>
        /// Starts a new voucher that keeps the current voucher's field values. Because isUpdate is
        /// false, saving inserts a new record instead of overwriting the source.
        /// </summary>
        private void toolbar_tbbtnCopy_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0) return;
            dgrLeft.Enabled = false;
            btnGoTo.Enabled = false;
            isUpdate = false;
            toolbar_click(ToolbarClick.Copy);
            ControlReadOnly(false);
            // The next number is taken from txtLAST_CTU only if it fits the field's MaxLength.
            // Otherwise the copied number stays in the box.
            if (CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= txtSoPhieuXuat.MaxLength)
            {
                txtSoPhieuXuat.Text = CSupportMethod.GenerateNextString(txtLAST_CTU.Text);
            }
            cbbDTPhapNhan.Focus();
        }
        /// <summary>
        /// Leaves edit mode without saving, reloads the selected voucher from its key, and sets the
        /// edit and delete buttons again.
        /// </summary>
        private void toolbar_tbbtnCancel_Click(object sender, EventArgs e)
        {
            // Commits any cell still being edited in the detail grid before the controls are
            // rebound.
            dgrChiTiet.EndEdit();
            dgrLeft.Enabled = true;
            btnGoTo.Enabled = true;
            toolbar_click(ToolbarClick.Default);
            ControlReadOnly(true);
            if (dgrLeft.CurrentRow == null)
            {
                // With no selected row, BindControl gets -1 instead of a key.
                BindControl(-1);
                return;
            }
            BindControl(dgrLeft.CurrentRow.Cells["PR_KEY"].Value);
            #region toolbar click 
            string userName = dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString();
            // Same rule as dgrLeft_RowEnter. Admin and DEV groups, or the user who created the
            // voucher, may edit or delete it. When SUDUNG_DUYET_CTU is on, an approved voucher
            // cannot be edited or deleted by anyone. All other users have both buttons disabled.
            if (frmParent.m_arrNhomquyen.Contains("Admin") || frmParent.m_arrNhomquyen.Contains("DEV"))
            {
                if (this.SUDUNG_DUYET_CTU)
                {
                    bool trangThaiDuyet = ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
                    toolbar.tbbtnEdit.Enabled = !trangThaiDuyet;
                    toolbar.tbbtnDel.Enabled = !trangThaiDuyet;
                    return;
                }
                toolbar.tbbtnEdit.Enabled = true;
                toolbar.tbbtnDel.Enabled = true;
            }
            else
            {
                if (userName == frmParent.m_strUser)
                {
                    if (this.SUDUNG_DUYET_CTU)
                    {
                        bool trangThaiDuyet = ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
                        toolbar.tbbtnEdit.Enabled = !trangThaiDuyet;
                        toolbar.tbbtnDel.Enabled = !trangThaiDuyet;
                        return;
                    }
                    toolbar.tbbtnEdit.Enabled = true;
                    toolbar.tbbtnDel.Enabled = true;
                }
                else
                {
                    toolbar.tbbtnEdit.Enabled = false;
                    toolbar.tbbtnDel.Enabled = false;
                }
            }
            #endregion
        }
        /// <summary>
        /// Clears the form and opens a blank voucher numbered after txtLAST_CTU, with all three
        /// dates set to the current date and time.
        /// </summary>
        private void toolbar_tbbtnAdd_Click(object sender, EventArgs e)
        {
            ResetControl1();
            dgrLeft.Enabled = false;
            btnGoTo.Enabled = false;
            isUpdate = false;
            toolbar_click(ToolbarClick.Add);
            ControlReadOnly(false);
            if (CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= txtSoPhieuXuat.MaxLength)
            {
                txtSoPhieuXuat.Text = CSupportMethod.GenerateNextString(txtLAST_CTU.Text);
            }
            txtNgayHT.Date_DatabaseType = DateTime.Now;
            txtNgayNhapXuat.Date_DatabaseType = DateTime.Now;
            txtNgayHoaDon.Date_DatabaseType = DateTime.Now;
            cbbDTPhapNhan.Focus();
        }
        /// <summary>
        /// Only makes the controls read-only. It does not reload data or change toolbar state.
        /// </summary>
        private void toolbar_tbbtnRefresh_Click(object sender, EventArgs e)
        {
            ControlReadOnly(true);
        }
        /// <summary>
        /// Validates and saves the voucher. On success it returns to browse mode and reports insert
        /// or update depending on isUpdate. On failure it reports the error, and if the shared
        /// connection is still open it closes and disposes it along with the transaction.
        /// </summary>
        private void toolbar_tbbtnSave_Click(object sender, EventArgs e)
        {
            // A blank invoice number forces chkTTHoaDon off before validation runs, so that box
            // cannot be saved as checked without an invoice number.
            if (txtSoHoaDon.Text.Trim().Length == 0)
            {
                chkTTHoaDon.Checked = false;
            }
            if (!IsValid()) return;
            bool isSuccess = false;//save
            try
            {
                isSuccess = SaveData();
                if (isSuccess)
                {
                    dgrLeft.Enabled = true;
                    btnGoTo.Enabled = true;
                    toolbar_click(ToolbarClick.Default);
                    ControlReadOnly(true);
                    txtDienGiai.Focus();
                    string str = "";
                    if (isUpdate)
                    {
                        str = "Cập nhật thành công.";
                    }
                    else
                    {
                        str = "Thêm mới thành công.";
                    }
                    alert.showDialog(str, alertStyle.WARNING);
                    toolbar.Focus();
                    // Sends a Right-arrow key press and then its release (flag 0x2 is the Win32
                    // key-up flag) to the focused toolbar.
                    keybd_event((byte)Keys.Right, 0x0, 0, UIntPtr.Zero);
                    keybd_event((byte)Keys.Right, 0x0, 0x2, UIntPtr.Zero);
                }
                else
                {
                    string str = "";
                    if (isUpdate)
                    {
                        str = "Cập nhật không thành công.";
                    }
                    else
                    {
                        str = "Thêm mới không thành công.";
                    }
                    alert.showDialog(str, alertStyle.ERROR);
                }
            }
            catch (Exception ex)
            {
                // PostgreSQL SQLSTATE 22003 (numeric value out of range) is caught by its exact
                // message text and shown as a "number too large" prompt. Every other exception
                // goes to ExceptionHandler.
                if (ex.Message == "ERROR: 22003: numeric field overflow")
                {
                    alert.showDialog("Số quá lớn. Làm ơn nhập lại.", alertStyle.ERROR);
                }
                else
                    ExceptionHandler.Process(ex);
            }
            if (!isSuccess)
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
        /// Print and Search reuse the menu handlers, so the toolbar and the menu behave the same.
        /// </summary>
        private void toolbar_tbbtnPrint_Click(object sender, EventArgs e)
        {
            miInBX_Click(sender, e);
        }
        #endregion
        private void toolbar_tbbtnSearch_Click(object sender, EventArgs e)
        {
            miFilter_Click(sender, e);
        }

        #region btn add delete
        /// <summary>
        /// Appends an empty row to the DataTable behind dgrChiTiet, recalculates totals, then moves
        /// to that row's MA_VTU cell. It fills in the default chapter, item and capital-source
        /// codes and opens the cell for editing.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            DataTable dt2 = dgrChiTiet.DataSource as DataTable;
            DataRow dr2 = dt2.NewRow();
            dt2.Rows.Add(dr2);
            TinhTong();
            dgrChiTiet.CurrentCell = dgrChiTiet.Rows[dgrChiTiet.Rows.Count - 1].Cells["MA_VTU"];
            dgrChiTiet.CurrentRow.Cells["nutAnHien"].Value = "...";
            dgrChiTiet.CurrentRow.Cells["MA_CHUONG"].Value = MA_CHUONG_DEFAULT;
            dgrChiTiet.CurrentRow.Cells["MA_LOAIKHOAN"].Value = MA_LOAIKHOAN_DEFAULT;
            dgrChiTiet.CurrentRow.Cells["MA_NVON"].Value = MA_NVON_DEFAULT;
            // false means the editor opens without selecting all of the cell's text.
            dgrChiTiet.BeginEdit(false);
        }
        /// <summary>
        /// Removes the current detail row and moves the current cell to a row that still exists,
        /// then recalculates totals.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dgrChiTiet.CurrentRow == null) return;
            int hangHienTai = 0;
            int cotHienTai = 0;
            // Second-to-last row with more than two rows: after the removal, the same index points
            // at what was the last row. For example, with 5 rows and row 3 removed, the old row 4
            // becomes row 3 and is selected in the same column.
            if (this.dgrChiTiet.CurrentRow.Index == this.dgrChiTiet.Rows.Count - 2 && this.dgrChiTiet.Rows.Count > 2)
            {
                #region 1
                hangHienTai = dgrChiTiet.CurrentCell.RowIndex;
                cotHienTai = dgrChiTiet.CurrentCell.ColumnIndex;
                dgrChiTiet.Rows.RemoveAt(hangHienTai);
                // The current cell is cleared before it is reassigned, so the grid lets go of the
                // removed position before taking the new one.
                dgrChiTiet.CurrentCell = null;
                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[hangHienTai].Cells[cotHienTai];
                #endregion
            }
            else if (this.dgrChiTiet.CurrentRow.Index == this.dgrChiTiet.Rows.Count - 1 && dgrChiTiet.Rows.Count == 2)
            {
                hangHienTai = dgrChiTiet.CurrentCell.RowIndex;
                cotHienTai = dgrChiTiet.CurrentCell.ColumnIndex;
                dgrChiTiet.Rows.RemoveAt(hangHienTai);
                dgrChiTiet.CurrentCell = null;
                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[hangHienTai - 1].Cells[cotHienTai];
            }
            else if (this.dgrChiTiet.CurrentRow.Index == this.dgrChiTiet.Rows.Count - 1 && this.dgrChiTiet.Rows.Count > 2)
            {
                hangHienTai = dgrChiTiet.CurrentCell.RowIndex;
                cotHienTai = dgrChiTiet.CurrentCell.ColumnIndex;
                dgrChiTiet.Rows.RemoveAt(hangHienTai);
                dgrChiTiet.CurrentCell = null;
                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[(hangHienTai) - 1].Cells[cotHienTai];
            }
            else
            {
                dgrChiTiet.Rows.Remove(dgrChiTiet.CurrentRow);
            }
            // With no rows left, the stock label is cleared because no item remains to describe.
            if (dgrChiTiet.Rows.Count == 0)
            {
                lblSoLuongTon.Text = "";
            }
            TinhTong();
        }
        #endregion
        #endregion

        #region dgrLeft
        /// <summary>
        /// Fills the form from the selected voucher's PR_KEY, then sets the edit and delete buttons
        /// from the user's groups, ownership and approval state.
        /// </summary>
        private void dgrLeft_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // The flag is true only while BindControl fills the controls from this row, and false
            // again afterwards.
            this._isBindingSource = true;
            BindControl(dgrLeft.Rows[e.RowIndex].Cells["PR_KEY"].Value);
            this._isBindingSource = false;

            #region toolbar click 
            string userName = dgrLeft.Rows[e.RowIndex].Cells["USER_NAME"].Value.ToString();
            if (frmParent.m_arrNhomquyen.Contains("Admin") || frmParent.m_arrNhomquyen.Contains("DEV"))
            {
                if (this.SUDUNG_DUYET_CTU)
                {
                    bool trangThaiDuyet = ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
                    toolbar.tbbtnEdit.Enabled = !trangThaiDuyet;
                    toolbar.tbbtnDel.Enabled = !trangThaiDuyet;
                    return;
                }
                toolbar.tbbtnEdit.Enabled = true;
                toolbar.tbbtnDel.Enabled = true;
            }
            else
            {
                if (userName == frmParent.m_strUser)
                {
                    if (this.SUDUNG_DUYET_CTU)
                    {
                        bool trangThaiDuyet = ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
                        toolbar.tbbtnEdit.Enabled = !trangThaiDuyet;
                        toolbar.tbbtnDel.Enabled = !trangThaiDuyet;
                        return;
                    }
                    toolbar.tbbtnEdit.Enabled = true;
                    toolbar.tbbtnDel.Enabled = true;
                }
                else
                {
                    toolbar.tbbtnEdit.Enabled = false;
                    toolbar.tbbtnDel.Enabled = false;
                }
            }
            #endregion
        }
        /// <summary>
        /// Copies six header values from _htbCTU_NXHH into a list row. The row is marked
        /// unapproved, takes its total from the total box and is owned by the current user, so the
        /// rights check in RowEnter treats it as the user's own.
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
            dr["TONG_TIEN"] = this.txtTongTienHang.TextBoxNumber.Text;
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
        /// Binds the list. If rows exist but none is current, the first row's SO_CTU cell becomes
        /// current, which also triggers RowEnter.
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
        /// Right-aligns the total column and registers it as numeric. It shows voucher dates as
        /// day/month only and hides key, account, description and bookkeeping columns that the list
        /// does not display.
        /// </summary>
        private void dgrLeft_Format()
        {
            DataGridViewCellStyle dgvCellStyle = new DataGridViewCellStyle();
            dgvCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgrLeft.Columns["TONG_TIEN"].DefaultCellStyle = dgvCellStyle;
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
        #region dgrChiTiet
        /// <summary>
        /// Shows the stock on hand for the entered row's item, in the selected warehouse and for
        /// the reporting year. It returns early for the header row (-1) and for rows with no item
        /// code yet.
        /// </summary>
        private void dgrChiTiet_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1) return;
            DataGridViewRow dr = dgrChiTiet.Rows[e.RowIndex];
            if (dgrChiTiet.Columns.Contains("MA_VTU"))
            {
                if (dr.Cells["MA_VTU"].Value == null || dr.Cells["MA_VTU"].Value == DBNull.Value)
                    return;
                string MA_DVT1 = dr.Cells["MA_DVT1"].Value.ToString();
                HienSoLuongTon(lblMaHang, lblTonSoLuong, dr.Cells["MA_VTU"].Value, dr.Cells["TEN_VTU"].Value.ToString(), MA_DVT1, cbbKho.Text, frmParent.m_strNamBC);
            }
        }

        private void dgrChiTiet_AddNewRow()
        {
        }

        /// <summary>
        /// A new-row request from the grid runs the same path as the Add button, so the defaults
        /// and totals match.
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
        /// <summary>
        /// Loads the detail lines for a voucher key. The listed columns are passed to dataBinding
        /// as numeric, and the decimal places are applied after binding.
        /// </summary>
        private void dgrChiTiet_Bind(object prKey)
        {
            DataTable dt = GetHDON_NX(prKey);
            ArrayList numericColumns = new ArrayList();
            numericColumns.Add("SO_LUONG");
            numericColumns.Add("DON_GIA1");
            numericColumns.Add("THANH_TIEN");
            numericColumns.Add("TIEN_VON");
            numericColumns.Add("TIEN_BAN");
            numericColumns.Add("TIEN_HANG");
            numericColumns.Add("DGIA_VON");
            numericColumns.Add("GIA_VON");
            numericColumns.Add("TIEN_THUE");
            numericColumns.Add("CPHI_KHAC");
            numericColumns.Add("TYLE_CK");
            numericColumns.Add("TIEN_CK");
            numericColumns.Add("THUEXUATNK");
            numericColumns.Add("TIENTHUENK");
            numericColumns.Add("THUETTDB");
            numericColumns.Add("TIEN_TTTDB");
            dgrChiTiet.dataBinding(dt, numericColumns);
            dgrChiTiet_ThietLapSoThapPhan();
            foreach (DataGridViewRow item in dgrChiTiet.Rows)
            {
                // Every bound row gets the "..." marker in nutAnHien, the same value btnAdd_Click
                // gives a new row.
                item.Cells["nutAnHien"].Value = "...";
            }
            // The import/export checkbox handler is re-run after each bind, so its effect on the
            // grid matches the loaded data.
            chkXuatNhapKhau_CheckedChanged(null, null);
            return;
        }
        #endregion

    }
}
