/*
 * Runs the toolbar, detail-pane buttons and both grids of a voucher entry form. The left list
 * (dgrLeft) picks a voucher by PR_KEY; entering a row fills the header controls and the detail
 * grid (dgrChiTiet), and sets Edit and Delete from the user's group, the row's USER_NAME and, when
 * SUDUNG_DUYET_CTU is on, its approval flag. Add, Copy and Edit lock the list and set isUpdate,
 * which Save reads to pick its messages; Cancel and a successful Save unlock it. Delete uses the
 * shared connection and transaction fields in one transaction, and Save closes them if it fails.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using VTHH;
using IFS.Util;
using IFS.Data;
using IFS;
using IFS2008_Controls;
using IFS2008_DataAccess;
using IFS2008_Util;
using Npgsql;
using System.Linq;

namespace VTHH
{
    public partial class frmGhiTangCCDC : frmCNCT_VTHH_Parent
    {
        #region ToolbarEvents

        private void toolbar_tbbtnEdit_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0)
            {
                return;
            }
            // A period that checkKSKT reports as locked, by the month and year of txtNgayHT and
            // LoaiCTU, refuses the edit before any control is unlocked.
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                alert.showDialog(MESSAGE_KHOA_SO_EDIT, alertStyle.Error);
                return;
            }
            
            // The list and the GoTo button are disabled so the user can't move to another voucher
            // with unsaved edits open; Cancel and a successful Save turn them back on.
            dgrLeft.Enabled = false;
            btnGoTo.Enabled = false;
            isUpdate = true;
            toolbar_click(ToolbarClick.Edit);
            this.ControlReadOnly(false);
            // Stores the number the voucher had before editing, so it can still be compared after
            // the user changes txtSoPhieuXuat.
            this._soPhieuHienTai = txtSoPhieuXuat.Text;
            cbbKho.Focus();
        }

        private void toolbar_tbbtnDel_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0)
            {
                return;
            }
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
            {
                alert.showDialog(MESSAGE_KHOA_SO_DELETE, alertStyle.Error);
                return;
            }
            if (alert.showDialog(MESSAGE_CONFIRM_DELETE, alertStyle.YesNo) == DialogResult.No)
            {
                return;
            }

            // A new connection and transaction go into the shared fields; UpdateLAST_CTU is handed
            // them directly, and every later step runs only if the one before it returned true.
            connection = new NpgsqlConnection(frmParent.m_strCon);
            connection.Open();
            transaction = connection.BeginTransaction();

            bool isSuccess = false;
            object prKey = null;

            // The key and type come from the list's current row, not from the header controls.
            prKey = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;
            bool isNhap = dgrLeft.CurrentRow.Cells["NHAP_XUAT"].Value.ToString() == "N";
            isSuccess = DeleteHDON_NX(prKey);

            // If the deleted voucher holds the last issued number, the counter is stepped back
            // with GeneratePreviousString, so Add and Copy, which take GenerateNextString of
            // txtLAST_CTU, can hand that number out again. A failed counter update fails the whole
            // delete.
            if (txtSoPhieuXuat.Text.Equals(txtLAST_CTU.Text))
            {
                if (isSuccess)
                {
                    string lastLAST_CTU = CSupportMethod.GeneratePreviousString(txtLAST_CTU.Text);
                    isSuccess = getDataIFS.UpdateLAST_CTU(LoaiCTU, lastLAST_CTU, connection,  ref transaction);
                    if (isSuccess)
                    {
                        txtLAST_CTU.Text = lastLAST_CTU;
                    }
                }
            }
            if (isSuccess)
            {
                isSuccess = DeleteCTU_NXHH(prKey);
            }
            if (isSuccess)
            {
                isSuccess = DeleteSLGOC(prKey);
            }
            // Commit happens only when the detail rows, counter, header and SLGOC deletes all
            // succeeded; any false from them rolls everything back below.
            if (isSuccess)
            {
                transaction.Commit();
                connection.Close();

                // The log entry is written after commit, using the header controls, which still
                // show the deleted voucher at this point.
                CSupportMethod.insertToLOG(Text, EventsForLog.Delete, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), IFS.ConvertIFS.ToDouble(this.txtTongTienHang.TextBoxNumber.Value));

                //update dgrLeft
                IFS.Util.UtilVTHH.DeleteDataGridViewRow(dgrLeft);

                // After the row is removed the grid may have moved to a neighbouring row. When the
                // current cell is already in SO_CTU, moving to NGAY_CTU and back makes the grid
                // register a real cell change on that row. With no row left, the header controls
                // are cleared instead.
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
                    ResetControl1();
                }
            }
            else
            {
                transaction.Rollback();
                connection.Close();

                alert.showDialog("Xóa không thành công.", alertStyle.Success);
            }
        }

        private void toolbar_tbbtnCopy_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0)
            {
                return;
            }
            // Copy keeps the values bound from the current voucher and sets isUpdate to false, so
            // the save counts as a new voucher.
            dgrLeft.Enabled = false;
            btnGoTo.Enabled = false;
            isUpdate = false;
            toolbar_click(ToolbarClick.Copy);
            this.ControlReadOnly(false);
            // The next number is used only if it fits MaxLength of txtSoPhieuXuat; otherwise the
            // copied number stays and the user must change it.
            if (CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= txtSoPhieuXuat.MaxLength)
            {
                txtSoPhieuXuat.Text = CSupportMethod.GenerateNextString(txtLAST_CTU.Text);
            }
            cbbKho.Focus();
        }

        private void toolbar_tbbtnCancel_Click(object sender, EventArgs e)
        {
            // EndEdit commits a detail cell still being edited before the form returns to
            // read-only mode.
            this.dgrChiTiet.EndEdit();
            dgrLeft.Enabled = true;
            btnGoTo.Enabled = true;
            toolbar_click(ToolbarClick.Default);
            this.ControlReadOnly(true);
            // With no current row, BindControl gets -1; otherwise the header is reloaded from the
            // stored voucher, which drops any unsaved edits.
            if (this.dgrLeft.CurrentRow == null)
            {
                BindControl(-1);
            }
            else
            {
                BindControl(dgrLeft.CurrentRow.Cells["PR_KEY"].Value);
                string username = dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString();
                // Same rule as dgrLeft_RowEnter: Admin or DEV users and the voucher's owner may
                // edit and delete, but when SUDUNG_DUYET_CTU is on an approved voucher
                // (TRANGTHAIDUYET true) is locked for them too; anyone else gets both buttons
                // disabled.
                if (frmParent.m_arrNhomquyen.Contains("Admin") || frmParent.m_arrNhomquyen.Contains("DEV"))
                {
                    if (SUDUNG_DUYET_CTU)
                    {
                        bool trangthaiduyet = IFS.ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
                        toolbar.tbbtnEdit.Enabled = !trangthaiduyet;
                        toolbar.tbbtnDel.Enabled = !trangthaiduyet;
                    }
                    else
                    {
                        toolbar.tbbtnEdit.Enabled = true;
                        toolbar.tbbtnDel.Enabled = true;
                    }
                }
                else if (username == frmParent.m_strUser)
                {
                    if (SUDUNG_DUYET_CTU)
                    {
                        bool trangthaiduyet = IFS.ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
                        toolbar.tbbtnEdit.Enabled = !trangthaiduyet;
                        toolbar.tbbtnDel.Enabled = !trangthaiduyet;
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
            // Controls are cleared first, so nothing from the voucher shown before is carried into
            // the new one.
            this.ResetControl1();
            dgrLeft.Enabled = false;
            btnGoTo.Enabled = false;
            isUpdate = false;
            toolbar_click(ToolbarClick.Add);
            this.ControlReadOnly(false);
            // Proposes the number after txtLAST_CTU only if it fits MaxLength; otherwise the
            // number box keeps whatever ResetControl1 left in it.
            if (CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= txtSoPhieuXuat.MaxLength)
            {
                txtSoPhieuXuat.Text = CSupportMethod.GenerateNextString(txtLAST_CTU.Text);
            }

            // All three dates default to today; a voucher added late in a month still gets today's
            // month for the lock check and numbering.
            this.txtNgayHT.Date_DatabaseType = DateTime.Now;
            this.txtNgayNhapXuat.Date_DatabaseType = DateTime.Now;
            this.txtNgayHoaDon.Date_DatabaseType = DateTime.Now;
            cbbKho.Focus();
        }

        private void toolbar_tbbtnRefresh_Click(object sender, EventArgs e)
        {
            if (dgrLeft.Rows.Count == 0)
            {
                return;
            }
            // Both guards are needed: the list can have rows while CurrentRow is still null.
            if (dgrLeft.CurrentRow == null)
            {
                return;
            }
            try
            {
                // Recomputes pricing for the current voucher, using the month of txtNgayNhapXuat,
                // the year from m_strNamBC and the row's PR_KEY. Any exception is caught and only
                // shown as an error.
                this.getDataIFS.ApGiaPhieuXuatKhoKhiLuu(txtNgayNhapXuat.Date_DatabaseType.Month, IFS.ConvertIFS.ToInt32(frmParent.m_strNamBC), IFS.ConvertIFS.ToInt32(dgrLeft.CurrentRow.Cells["PR_KEY"].Value));
                alert.showDialog("Áp giá thành công.", alertStyle.Success);
            }
            catch (Exception)
            {
                alert.showDialog("Áp giá vốn lỗi.", alertStyle.Error);
            }
            // The detail grid is reloaded whether pricing worked or not, so it shows what is now
            // stored.
            this.dgrChiTiet_Bind(dgrLeft.CurrentRow.Cells["PR_KEY"].Value);
        }

        private void toolbar_tbbtnSave_Click(object sender, EventArgs e)
        {
            // An empty invoice number clears chkTTHoaDon before validation, so IsValid and
            // SaveData never see a checked box without a number.
            if (txtSoHoaDon.Text.Trim().Length == 0)
            {
                chkTTHoaDon.Checked = false;
            }
            if (!this.IsValid())
            {
                return;
            }

            bool isSuccess = false;
            try
            {
                // SaveData does the database work and reports success as a bool. Exceptions it
                // throws are handled below and leave isSuccess false.
                isSuccess = this.SaveData();

                if (isSuccess)
                {
                    dgrLeft.Enabled = true;
                    btnGoTo.Enabled = true;
                    // On success the form goes back to browse mode before the message is shown.
                    toolbar_click(ToolbarClick.Default);
                    this.ControlReadOnly(true);
                    txtDienGiai.Focus();
                    String strThongBao = "";
                    if (isUpdate)
                    {
                        strThongBao = "Cập nhật thành công.";
                    }
                    else
                    {
                        strThongBao = "Thêm mới thành công.";
                    }
                    alert.showDialog(strThongBao, alertStyle.Success);
                    toolbar.Focus();

                    // To bind value of dgrLeft
                    frmCNCT_VTHH_Parent.keybd_event(39, 0, 0, UIntPtr.Zero);
                    frmCNCT_VTHH_Parent.keybd_event(39, 0, 2, UIntPtr.Zero);/* Press and release the RIGHT ARROW key */
                }
                else
                {
                    string strThongBao = "";
                    if (isUpdate)
                    {
                        strThongBao = "Cập nhật không thành công.";
                    }
                    else
                    {
                        strThongBao = "Thêm mới không thành công.";
                    }
                    alert.showDialog(strThongBao, alertStyle.Error);
                }
            }
            catch (Exception ex)
            {
                // Npgsql reports the PostgreSQL overflow error 22003 in this exact message text,
                // so a numeric value too large for its column gets a friendly prompt to re-enter
                // it.
                if (ex.Message == "ERROR: 22003: numeric field overflow")
                {
                    alert.showDialog("Số quá lớn. Làm ơn nhập lại.", alertStyle.Error);
                }
                else
                    ExceptionHandler.Process(ex);
            }
            // When the save failed and the shared connection is still open, it is closed and
            // disposed along with the transaction; this also runs after an exception. A successful
            // save leaves them as SaveData left them.
            if (!(isSuccess) && (connection.State == ConnectionState.Open))
            {
                connection.Close();
                connection.Dispose();
                transaction.Dispose();
            }
        }

        private void toolbar_tbbtnPrint_Click(object sender, EventArgs e)
        {
            this.miInBX_Click(sender, e);
        }

        private void toolbar_tbbtnSearch_Click(object sender, EventArgs e)
        {
            this.miFilter_Click(sender, e);
        }

        #endregion

        #region Pane events

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The row is added to the DataTable behind the grid, not to the grid itself; TinhTong
            // recomputes totals right away.
            DataTable dt = dgrChiTiet.DataSource as DataTable;
            DataRow dr = dt.NewRow();
            dt.Rows.Add(dr);
            TinhTong();

            // Moves to MA_VTU on the last grid row and fills that row's button text and the
            // default MA_CHUONG, MA_LOAIKHOAN and MA_NVON values, then opens the cell for typing.
            dgrChiTiet.CurrentCell = dgrChiTiet.Rows[dgrChiTiet.Rows.Count - 1].Cells["MA_VTU"];
            this.dgrChiTiet.CurrentRow.Cells["nutAnHien"].Value = "...";
            this.dgrChiTiet.CurrentRow.Cells["MA_CHUONG"].Value = MA_CHUONG_DEFAULT;
            this.dgrChiTiet.CurrentRow.Cells["MA_LOAIKHOAN"].Value = MA_LOAIKHOAN_DEFAULT;
            this.dgrChiTiet.CurrentRow.Cells["MA_NVON"].Value = MA_NVON_DEFAULT;

            this.dgrChiTiet.BeginEdit(false);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {

            if (this.dgrChiTiet.CurrentRow == null)
            {
                return;
            }

            int rowIndex = 0;
            int columnIndex = 0;

            // The first three branches pick the cell to move to after a removal. If the current
            // row is second to last and there are more than 2 rows, the same index is kept, which
            // is now the row that moved up. For example, with 4 rows and current index 2, index 2
            // is selected again. If the current row is last, the row above is selected; for 2 rows
            // that is index 0. Clearing CurrentCell first detaches it from the removed row. Any
            // other row is simply removed.
            if ((this.dgrChiTiet.CurrentRow.Index) == dgrChiTiet.Rows.Count - 2 && dgrChiTiet.Rows.Count > 2)
            {
                rowIndex = this.dgrChiTiet.CurrentCell.RowIndex;
                columnIndex = this.dgrChiTiet.CurrentCell.ColumnIndex;
                this.dgrChiTiet.Rows.RemoveAt(rowIndex);
                this.dgrChiTiet.CurrentCell = null;
                this.dgrChiTiet.CurrentCell = dgrChiTiet.Rows[rowIndex].Cells[columnIndex];
            }
            else if ((this.dgrChiTiet.CurrentRow.Index) == dgrChiTiet.Rows.Count - 1 && dgrChiTiet.Rows.Count == 2)
            {
                rowIndex = this.dgrChiTiet.CurrentCell.RowIndex;
                columnIndex = this.dgrChiTiet.CurrentCell.ColumnIndex;
                this.dgrChiTiet.Rows.RemoveAt(rowIndex);
                this.dgrChiTiet.CurrentCell = null;
                this.dgrChiTiet.CurrentCell = dgrChiTiet.Rows[(rowIndex - 1)].Cells[columnIndex];
            }
            else if ((this.dgrChiTiet.CurrentRow.Index) == dgrChiTiet.Rows.Count - 1 && dgrChiTiet.Rows.Count > 2)
            {
                rowIndex = this.dgrChiTiet.CurrentCell.RowIndex;
                columnIndex = this.dgrChiTiet.CurrentCell.ColumnIndex;
                this.dgrChiTiet.Rows.RemoveAt(rowIndex);
                this.dgrChiTiet.CurrentCell = null;
                this.dgrChiTiet.CurrentCell = dgrChiTiet.Rows[(rowIndex - 1)].Cells[columnIndex];
            }
            else
            {
                dgrChiTiet.Rows.Remove(this.dgrChiTiet.CurrentRow);
            }
            // With no lines left, the stock label has no item to describe, so it is blanked.
            if (dgrChiTiet.Rows.Count == 0)
            {
                lblSoLuongTon.Text = "";
            }

            this.TinhTong();
        }

        #endregion

        #region DataGridView dgrLeft

        private void dgrLeft_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // _isBindingSource is true only while BindControl fills the controls from the entered
            // row.
            _isBindingSource = true;
            this.BindControl(dgrLeft.Rows[e.RowIndex].Cells["PR_KEY"].Value);
            _isBindingSource = false;
            // USER_NAME is read with ToString, so the row must carry a value there.
            string username = dgrLeft.Rows[e.RowIndex].Cells["USER_NAME"].Value.ToString();
            if (frmParent.m_arrNhomquyen.Contains("Admin") || frmParent.m_arrNhomquyen.Contains("DEV"))
            {
                if (SUDUNG_DUYET_CTU)
                {
                    bool trangthaiduyet = IFS.ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
                    toolbar.tbbtnEdit.Enabled = !trangthaiduyet;
                    toolbar.tbbtnDel.Enabled = !trangthaiduyet;
                }
                else
                {
                    toolbar.tbbtnEdit.Enabled = true;
                    toolbar.tbbtnDel.Enabled = true;
                }
            }
            else if (username == frmParent.m_strUser)
            {
                if (SUDUNG_DUYET_CTU)
                {
                    bool trangthaiduyet = IFS.ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
                    toolbar.tbbtnEdit.Enabled = !trangthaiduyet;
                    toolbar.tbbtnDel.Enabled = !trangthaiduyet;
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

        private void dgrLeft_UpdateRow(DataRow dr)
        {
            // Copies the key fields of the saved header from _htbCTU_NXHH into the list row. The
            // row is also marked as not approved, given the text of the total box and the current
            // user as owner.
            AddValueToDataRow(dr, this._htbCTU_NXHH, "MA_CTU");
            AddValueToDataRow(dr, this._htbCTU_NXHH, "SO_CTU");
            AddValueToDataRow(dr, this._htbCTU_NXHH, "NGAY_CTU");
            AddValueToDataRow(dr, this._htbCTU_NXHH, "MA_KHO");
            AddValueToDataRow(dr, this._htbCTU_NXHH, "NHAP_XUAT");
            AddValueToDataRow(dr, this._htbCTU_NXHH, "PR_KEY");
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
            this.dgrLeft_Bind(this.GetCTU_NXHH());
        }
        private void dgrLeft_Bind(DataTable dt)
        {
            dgrLeft.DataSource = dt;

            // When rows exist but none is current, the first row's SO_CTU is selected. This raises
            // RowEnter and so fills the header and buttons for that voucher.
            if (dgrLeft.Rows.Count > 0 && dgrLeft.CurrentRow == null)
            {
                dgrLeft.CurrentCell = dgrLeft.Rows[0].Cells["SO_CTU"];
            }
        }
        private void dgrLeft_Format()
        {
            // TONG_TIEN is right-aligned, and NGAY_CTU shows only the day and month (dd/MM), so
            // the year is not visible in the list.
            DataGridViewCellStyle cellstyleCurrency = new DataGridViewCellStyle();
            cellstyleCurrency.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgrLeft.Columns["TONG_TIEN"].DefaultCellStyle = cellstyleCurrency;

            this.dgrLeft.Columns["NGAY_CTU"].DefaultCellStyle.Format = "dd/MM";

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
            
            // These three columns stay in the data for the permission and approval checks but are
            // hidden from view.
            IFS.UtilIFS.VisibleColumnsDataGridView(dgrLeft, false, "MA_DTPN", "TRANGTHAIDUYET", "USER_NAME");

            this.dgrLeft.NumberColumnsName.Add("TONG_TIEN");
        }
        private void dgrLeft_Refresh()
        {
        }

        #endregion


        #region DataGridView dgrChiTiet

        private void dgrChiTiet_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Index -1 is a header row, with no data to read.
            if (e.RowIndex == -1)
            {
                return;
            }
            DataGridViewRow row = this.dgrChiTiet.Rows[e.RowIndex];
            // Columns are checked first because RowEnter can fire before the detail grid is bound
            // with its columns. A line with no MA_VTU, such as one just added, shows no stock.
            if (dgrChiTiet.Columns.Contains("MA_VTU"))
            {
                if (row.Cells["MA_VTU"].Value == null || row.Cells["MA_VTU"].Value == DBNull.Value)
                {
                    return;
                }
                // Shows stock for the item in the warehouse in cbbKho and the year m_strNamBC;
                // TEN_VTU and MA_DVT1 are read with ToString, so they must be filled whenever
                // MA_VTU is.
                this.HienSoLuongTon(lblMaHang, lblTonSoLuong, row.Cells["MA_VTU"].Value, row.Cells["TEN_VTU"].Value.ToString(),
                row.Cells["MA_DVT1"].Value.ToString(), cbbKho.Text, frmParent.m_strNamBC);
            }
        }

        private void dgrChiTiet_AddNewRow()
        {
        }
        private void dgrChiTiet_AddNewRowIFS(object sender, EventArgs e)
        {
            // Adding a line through the grid runs the same code as the Add button; btnAdd_Click
            // does not use its arguments, so nulls are passed.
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
            // Loads the detail lines of the voucher with this PR_KEY and binds them, marking these
            // 16 columns as numeric for the grid's dataBinding.
            DataTable dt = this.GetHDON_NX(prKey);
            ArrayList nummericColumns = new ArrayList();
            nummericColumns.Add("SO_LUONG");
            nummericColumns.Add("DON_GIA1");
            nummericColumns.Add("THANH_TIEN");
            nummericColumns.Add("TIEN_VON");
            nummericColumns.Add("TIEN_BAN");
            nummericColumns.Add("TIEN_HANG");
            nummericColumns.Add("DGIA_VON");
            nummericColumns.Add("GIA_VON");
            nummericColumns.Add("TIEN_THUE");
            nummericColumns.Add("CPHI_KHAC");
            nummericColumns.Add("TYLE_CK");
            nummericColumns.Add("TIEN_CK");
            nummericColumns.Add("THUEXUATNK");
            nummericColumns.Add("TIENTHUENK");
            nummericColumns.Add("THUETTDB");
            nummericColumns.Add("TIEN_TTTDB");
            dgrChiTiet.dataBinding(dt, nummericColumns);

            // Decimal places are set after binding, when the columns exist.
            this.dgrChiTiet_ThietLapSoThapPhan();

            #region config format
            // Every bound row gets the "..." text in nutAnHien, like rows added by btnAdd_Click.
            foreach (DataGridViewRow row in this.dgrChiTiet.Rows)
            {
                row.Cells["nutAnHien"].Value = "...";
            }
            #endregion

            // The chkXuatNhapKhau handler is run again so the settings it applies to the grid
            // match the check box for the new rows.
            this.chkXuatNhapKhau_CheckedChanged(null, null);
        }
        #endregion
    }
}
