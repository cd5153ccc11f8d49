/*
 * Handles the toolbar and grid events of a voucher form: header rows in dgrLeft, detail lines in
 * dgrChiTiet. Add, Copy and Edit go through toolbar_click to put the form into editing mode, and
 * Save or Cancel return it to browsing. isUpdate tells Save whether it is updating an existing
 * voucher or inserting a new one. During an edit, btnDelete_Click collects the PR_KEYs of already
 * saved lines in _deletedPR_KEYs. Save passes them to DeleteRemovedLines only after SaveData
 * succeeds, and Cancel and Edit clear the list. Delete removes the voucher in one Npgsql
 * transaction held in the connection and transaction fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

using IFS;
using Npgsql;
using NpgsqlTypes;
using CrystalDecisions.CrystalReports.Engine;

using IFS.Util;

using IFS2008_Controls;
using IFS2008_Util;
using IFS2008_DataAccess;

namespace VTHH
{
	public partial class frmXuatBan : frmCNCT_VTHH_Parent
	{
		/// <summary>
		/// Sets the toolbar for an action. Add, Copy and Edit leave only Save and Cancel enabled,
		/// while Save, Cancel and any other value enable the rest. Save does not change action, so
		/// it keeps its earlier value; Cancel and the default case reset it to Default.
		/// </summary>
		private void toolbar_click(ToolbarClick e)
		{
			switch (e)
			{
				case ToolbarClick.Add:
					{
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
					}
					break;
				case ToolbarClick.Save:
					{
						toolbar.tbbtnAdd.Enabled = true;
						toolbar.tbbtnEdit.Enabled = true;
						toolbar.tbbtnCopy.Enabled = true;
						toolbar.tbbtnCancel.Enabled = false;
						toolbar.tbbtnSave.Enabled = false;
						toolbar.tbbtnDel.Enabled = true;
						toolbar.tbbtnRefresh.Enabled = true;
						toolbar.tbbtnPrint.Enabled = true;
						toolbar.tbbtnSearch.Enabled = true;
					}
					break;
				case ToolbarClick.Cancel:
					{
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
					}
					break;
				case ToolbarClick.Copy:
					{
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
					}
					break;
				case ToolbarClick.Edit:
					{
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
					}
					break;
				// Delete leaves both the buttons and action untouched.
				case ToolbarClick.Delete:
					break;
				default:
					{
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
					}
					break;
			}
		}

		#region ToolBarStrip Events
		private void toolbar_tbbtnExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		/// <summary>
		/// Editing is refused when there are no vouchers, or when checkKSKT reports the month and
		/// year of txtNgayHT as locked for LoaiCTU. isUpdate becomes true, which is what makes
		/// btnDelete_Click record removed saved lines.
		/// </summary>
		private void toolbar_tbbtnEdit_Click(object sender, EventArgs e)
		{
			if (dgrLeft.Rows.Count == 0)
			{
				return;
			}

			if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
			{
				alert.showDialog(MESSAGE_KHOA_SO_EDIT, alertStyle.alertStyle_Error);
				return;
			}

			dgrLeft.Enabled = false;
			btnGoTo.Enabled = false;
			isUpdate = true;
			// Starts a fresh list so only lines removed in this edit session are deleted when it
			// is saved.
			_deletedPR_KEYs.Clear();
			toolbar_click(ToolbarClick.Edit);
			ControlReadOnly(false);
			// Keeps the voucher number as it was when editing began.
			_soPhieuHienTai = txtSoPhieuXuat.Text;


			cbbKho.Focus();
		}
		/// <summary>
		/// Deletes the selected voucher after the same lock check and a confirmation.
		/// </summary>
		private void toolbar_tbbtnDel_Click(object sender, EventArgs e)
		{
			if (dgrLeft.Rows.Count == 0)
			{
				return;
			}

			if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU))
			{
				alert.showDialog(MESSAGE_KHOA_SO_DELETE, alertStyle.alertStyle_Error);
				return;
			}

			if (alert.showDialog(MESSAGE_CONFIRM_DELETE, alertStyle.alertStyle_OkCancel) != DialogResult.OK)
			{
				return;
			}
			//Lay data
			connection = new NpgsqlConnection(frmParent.m_strCon);
			connection.Open();
			// Each step below runs only if the previous one returned true. The first false rolls
			// everything back, so no voucher is left half deleted.
			transaction = connection.BeginTransaction();

			bool bRunTransaction = false;

			object PR_KEY = null;

			PR_KEY = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;//MA_CTU
			string NHAP_XUAT = dgrLeft.CurrentRow.Cells["NHAP_XUAT"].Value.ToString();
			bool isNhap = NHAP_XUAT == "N";

			bRunTransaction = DeleteHDON_NX(PR_KEY);
			// When the deleted voucher carries the stored last number, that counter is moved back
			// with GeneratePreviousString in the same transaction. The text box follows only if
			// the update succeeds.
			if (txtSoPhieuXuat.Text.Equals(txtLAST_CTU.Text))
			{
				if (bRunTransaction)
				{
					string tempLast_ct = CSupportMethod.GeneratePreviousString(txtLAST_CTU.Text);
					bRunTransaction = getDataIFS.UpdateLAST_CTU(LoaiCTU, tempLast_ct, connection, ref transaction);
					if (bRunTransaction)
					{
						txtLAST_CTU.Text = tempLast_ct;
					}
				}
			}

			// Order is detail lines, counter, header, then DeleteSLGOC, all keyed by the same
			// PR_KEY.
			if (bRunTransaction)
			{
				bRunTransaction = DeleteCTU_NXHH(PR_KEY);
			}
			if (bRunTransaction)
			{
				bRunTransaction = DeleteSLGOC(PR_KEY);
			}

			if (bRunTransaction)
			{
				transaction.Commit();//commit        
				connection.Close();

				// The log entry reads the number, date and total still shown on the form, because
				// the controls have not been rebound yet.
				IFS2008_Util.CSupportMethod.insertToLOG(this.Text, EventsForLog.Delete, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));

				UtilVTHH.DeleteDataGridViewRow(dgrLeft);

				if (dgrLeft.CurrentRow != null)
				{
					// Setting CurrentCell to the cell it already holds would not change anything.
					// Passing through NGAY_CTU first forces a real cell change on the row that is
					// now current.
					if (dgrLeft.CurrentCell.ColumnIndex == dgrLeft.CurrentRow.Cells["SO_CTU"].ColumnIndex)
					{
						dgrLeft.CurrentCell = dgrLeft.CurrentRow.Cells["NGAY_CTU"];
						dgrLeft.CurrentCell = dgrLeft.CurrentRow.Cells["SO_CTU"];
					}
					else
						dgrLeft.CurrentCell = dgrLeft.CurrentRow.Cells["SO_CTU"];
				}
				else
					ResetControl1();
			}
			else
			{
				transaction.Rollback();//Rollback
				connection.Close();
				alert.showDialog("Xóa không thành công.", alertStyle.alertStyle_Information);
			}

		}
		/// <summary>
		/// Copy keeps the fields of the shown voucher, but isUpdate is false, so saving inserts a
		/// new voucher.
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
			// copied number stays and must be changed by hand.
			if (IFS2008_Util.CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= txtSoPhieuXuat.MaxLength)
				txtSoPhieuXuat.Text = IFS2008_Util.CSupportMethod.GenerateNextString(txtLAST_CTU.Text);
			cbbKho.Focus();
		}
		/// <summary>
		/// EndEdit commits any open cell edit before the controls are rebound from the selected
		/// voucher's PR_KEY, or from -1 when none is selected.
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
				string ct_user = dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString();

				// Same rights as dgrLeft_RowEnter. Admin or DEV groups, or the user who created
				// the voucher, may edit and delete it. When SUDUNG_DUYET_CTU is set, an approved
				// voucher (TRANGTHAIDUYET true) stays locked for them too; everyone else gets both
				// buttons disabled.
				if (frmParent.m_arrNhomquyen.Contains("Admin") || (frmParent.m_arrNhomquyen.Contains("DEV")))
				{
					if (SUDUNG_DUYET_CTU)
					{
						bool bCheck = IFS.ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
						toolbar.tbbtnEdit.Enabled = !bCheck;
						toolbar.tbbtnDel.Enabled = !bCheck;
					}
					else
					{
						toolbar.tbbtnEdit.Enabled = true;
						toolbar.tbbtnDel.Enabled = true;
					}
				}
				else if (ct_user == frmParent.m_strUser)
				{
					if (SUDUNG_DUYET_CTU)
					{
						bool bCheck = IFS.ConvertIFS.ToBoolean(dgrLeft.CurrentRow.Cells["TRANGTHAIDUYET"].Value);
						toolbar.tbbtnEdit.Enabled = !bCheck;
						toolbar.tbbtnDel.Enabled = !bCheck;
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
		/// Clears the form and enters Add mode with the next number and today's date in all three
		/// date fields.
		/// </summary>
		private void toolbar_tbbtnAdd_Click(object sender, EventArgs e)
		{		
			// xóa trắng textbox lên
			ResetControl1();

			// dos gia tri vao
			dgrLeft.Enabled = false;
			btnGoTo.Enabled = false;
			isUpdate = false;
			toolbar_click(ToolbarClick.Add);
			ControlReadOnly(false);
			if (IFS2008_Util.CSupportMethod.GenerateNextString(txtLAST_CTU.Text).Length <= txtSoPhieuXuat.MaxLength)
				txtSoPhieuXuat.Text = IFS2008_Util.CSupportMethod.GenerateNextString(txtLAST_CTU.Text);
			txtNgayHT.Date_DatabaseType = DateTime.Now;
			txtNgayNhapXuat.Date_DatabaseType = DateTime.Now;
			txtNgayHoaDon.Date_DatabaseType = DateTime.Now;
			cbbKho.Focus();
		}
		/// <summary>
		/// Applies cost prices to the selected voucher for the month of txtNgayNhapXuat, the year
		/// in m_strNamBC and the row's PR_KEY. The detail grid is reloaded whether or not pricing
		/// failed.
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
				getDataIFS.ApGiaPhieuXuatKhoKhiLuu(txtNgayNhapXuat.Date_DatabaseType.Month, ConvertIFS.ToInt32(frmParent.m_strNamBC), ConvertIFS.ToInt32(dgrLeft.CurrentRow.Cells["PR_KEY"].Value));
				alert.showDialog("Áp giá thành công.", alertStyle.alertStyle_Information);
			}
			catch (Exception)
			{
				alert.showDialog("Áp giá vốn lỗi.", alertStyle.alertStyle_Error);
			}
			dgrChiTiet_Bind(dgrLeft.CurrentRow.Cells["PR_KEY"].Value);

		}
		private void toolbar_tbbtnSave_Click(object sender, EventArgs e)
		{
			// A blank invoice number unticks chkTTHoaDon before validation runs.
			if (txtSoHoaDon.Text.Trim().Length == 0)
			{
				chkTTHoaDon.Checked = false;
			}

			if (!IsValid())//Kiểm tra dữ liệu
			{
				return;
			}
			bool bRunTransaction = false;
			try
			{
				bRunTransaction = SaveData();
				if (bRunTransaction)//SaveData thành công
				{
					// Removed saved lines are deleted only after SaveData has succeeded. A failed
					// save keeps them in the list.
					DeleteRemovedLines();
					dgrLeft.Enabled = true;
					btnGoTo.Enabled = true;
					toolbar_click(ToolbarClick.Default);
					ControlReadOnly(true);
					txtDienGiai.Focus();

					string sMess = "";
					if (isUpdate)
						sMess = "Cập nhật thành công.";
					else
						sMess = "Thêm mới thành công.";
					alert.showDialog(sMess, alertStyle.alertStyle_Information);
					toolbar.Focus();
					// With the toolbar focused, a key press followed by its release (flag 0x2) is
					// sent through keybd_event.
					keybd_event(0x27, 0, 0, UIntPtr.Zero);
					keybd_event(0x27, 0, 0x2, UIntPtr.Zero);
				}
				else
				{
					string sMess = "";
					if (isUpdate)
						sMess = "Cập nhật không thành công.";
					else
						sMess = "Thêm mới không thành công.";
					alert.showDialog(sMess, alertStyle.alertStyle_Error);
				}
			}
			catch (Exception ex)
			{
				// PostgreSQL SQLSTATE 22003 is recognised by its exact message text; any other
				// error goes to ExceptionHandler.
				if (ex.Message == "ERROR: 22003: numeric field overflow")
				{
					alert.showDialog("Số quá lớn. Làm ơn nhập lại.", alertStyle.alertStyle_Error);
				}
				else
					ExceptionHandler.Process(ex);
			}

			// After a failed or thrown save, the shared connection and transaction are closed and
			// disposed, but only if the connection is still open.
			if (!bRunTransaction)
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

		#region Grid Control Events
		/// <summary>
		/// Appends a row to the DataTable behind dgrChiTiet and recomputes totals. It then moves to
		/// MA_VTU of the last grid row, fills the default chapter, item and fund codes, and starts
		/// editing.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			DataTable dt = dgrChiTiet.DataSource as DataTable;
			DataRow dr = dt.NewRow();

			dt.Rows.Add(dr);
			TinhTong();
			dgrChiTiet.CurrentCell = dgrChiTiet.Rows[dgrChiTiet.Rows.Count - 1].Cells["MA_VTU"];
			dgrChiTiet.CurrentRow.Cells["nutAnHien"].Value = "...";
			dgrChiTiet.CurrentRow.Cells["MA_CHUONG"].Value = MA_CHUONG_DEFAULT;
			dgrChiTiet.CurrentRow.Cells["MA_LOAIKHOAN"].Value = MA_LOAIKHOAN_DEFAULT;
			dgrChiTiet.CurrentRow.Cells["MA_NVON"].Value = MA_NVON_DEFAULT;
			dgrChiTiet.BeginEdit(false);

		}
		/// <summary>
		/// Which row is selected after a removal depends on the position of the current row.
		/// Example with 5 rows: removing index 3 selects index 3, now the old last row; removing
		/// index 4 selects index 3. Removing the last of 2 rows selects index 0. Any other row is
		/// removed without choosing a new cell.
		/// </summary>
		private void btnDelete_Click(object sender, EventArgs e)
		{
			if (dgrChiTiet.CurrentRow == null) return;
			int row = 0, col = 0;

			if ((dgrChiTiet.Rows.Count > 2) && (dgrChiTiet.CurrentRow.Index == (dgrChiTiet.Rows.Count - 2)))
			{
				row = dgrChiTiet.CurrentCell.RowIndex;
				col = dgrChiTiet.CurrentCell.ColumnIndex;
				// Lines that were already saved are deleted from the database once the edited
				// voucher is saved. Cancel brings them back.
				if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.Rows[row].Cells["PR_KEY"].Value))
				{
					// Only lines that exist in HDON_NX, and only during Edit, are queued. In Add
					// or Copy, isUpdate is false, so copied lines are just dropped from the grid.
					if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.Rows[row].Cells["PR_KEY"].Value);
				}
				dgrChiTiet.Rows.RemoveAt(row);
				dgrChiTiet.CurrentCell = null;
				dgrChiTiet.CurrentCell = dgrChiTiet.Rows[row].Cells[col];
			}
			else if ((dgrChiTiet.CurrentRow.Index == (dgrChiTiet.Rows.Count - 1)) && (dgrChiTiet.Rows.Count == 2))
			{
				row = dgrChiTiet.CurrentCell.RowIndex;
				col = dgrChiTiet.CurrentCell.ColumnIndex;
				if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.Rows[row].Cells["PR_KEY"].Value))
				{
					if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.Rows[row].Cells["PR_KEY"].Value);
				}
				dgrChiTiet.Rows.RemoveAt(row);
				dgrChiTiet.CurrentCell = null;
				dgrChiTiet.CurrentCell = dgrChiTiet.Rows[row - 1].Cells[col];

			}
			else if ((dgrChiTiet.CurrentRow.Index == (dgrChiTiet.Rows.Count - 1)) && (dgrChiTiet.Rows.Count > 2))
			{
				row = dgrChiTiet.CurrentCell.RowIndex;
				col = dgrChiTiet.CurrentCell.ColumnIndex;
				if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.Rows[row].Cells["PR_KEY"].Value))
				{
					if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.Rows[row].Cells["PR_KEY"].Value);
				}
				dgrChiTiet.Rows.RemoveAt(row);
				dgrChiTiet.CurrentCell = null;
				dgrChiTiet.CurrentCell = dgrChiTiet.Rows[row - 1].Cells[col];
			}
			else
			{
				if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", dgrChiTiet.CurrentRow.Cells["PR_KEY"].Value))
				{
					if (isUpdate) _deletedPR_KEYs.Add(dgrChiTiet.CurrentRow.Cells["PR_KEY"].Value);
				}
				dgrChiTiet.Rows.Remove(dgrChiTiet.CurrentRow);//Xóa trên lưới
			}

			// An empty detail grid clears the stock label.
			if (dgrChiTiet.Rows.Count == 0)
			{
				lblSoLuongTon.Text = "";
			}
			// Totals are recomputed after every removal.
			TinhTong();  
		}
		void dgrLeft_RowEnter(object sender, DataGridViewCellEventArgs e)
		{
			// _isBindingSource is true only for the duration of this BindControl call.
			_isBindingSource = true;
			BindControl(dgrLeft.Rows[e.RowIndex].Cells["PR_KEY"].Value);
			_isBindingSource = false;

			// USER_NAME is compared with the logged-in user to decide the edit and delete rights
			// below.
			string ct_user = dgrLeft.Rows[e.RowIndex].Cells["USER_NAME"].Value.ToString();

			if (frmParent.m_arrNhomquyen.Contains("Admin") || (frmParent.m_arrNhomquyen.Contains("DEV")))
			{
				if (SUDUNG_DUYET_CTU)
				{
					bool bCheck = IFS.ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
					toolbar.tbbtnEdit.Enabled = !bCheck;
					toolbar.tbbtnDel.Enabled = !bCheck;
				}
				else
				{
					toolbar.tbbtnEdit.Enabled = true;
					toolbar.tbbtnDel.Enabled = true;
				}    
			}
			else if (ct_user == frmParent.m_strUser)
			{
				if (SUDUNG_DUYET_CTU)
				{
					bool bCheck = IFS.ConvertIFS.ToBoolean(dgrLeft.Rows[e.RowIndex].Cells["TRANGTHAIDUYET"].Value);
					toolbar.tbbtnEdit.Enabled = !bCheck;
					toolbar.tbbtnDel.Enabled = !bCheck;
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
		/// Refreshes a header row from _htbCTU_NXHH after a save. Approval is reset to false,
		/// TONG_TIEN takes the displayed total text, and USER_NAME takes the current user.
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
		/// Loads the vouchers returned by GetCTU_NXHH into the left grid.
		/// </summary>
		private void dgrLeft_Bind()
		{
			dgrLeft_Bind(GetCTU_NXHH());
		}
		private void dgrLeft_Bind(DataTable dt)
		{

			dgrLeft.DataSource = dt;
			// When rows exist but none is current, the first row's SO_CTU is selected so a row
			// becomes current.
			if (dgrLeft.Rows.Count > 0)
			{
				if (dgrLeft.CurrentRow == null)
				{
					dgrLeft.CurrentCell = dgrLeft.Rows[0].Cells["SO_CTU"];
				}
			}
		}
		/// <summary>
		/// Right-aligns the total, shows dates as day/month, and hides the key and account columns.
		/// TONG_TIEN is registered in NumberColumnsName.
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

			UtilIFS.VisibleColumnsDataGridView(dgrLeft, false, "MA_DTPN", "TRANGTHAIDUYET","USER_NAME");

			dgrLeft.NumberColumnsName.Add("TONG_TIEN");
		}
		private void dgrLeft_Refresh()
		{
		}
		/// <summary>
		/// Row index -1 is ignored. Stock for the line's item is shown only while the grid is
		/// read-only and the row has an MA_VTU, using the warehouse in cbbKho.Text and the year in
		/// m_strNamBC.
		/// </summary>
		private void dgrChiTiet_RowEnter(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex == -1)
			{
				return;
			}
			DataGridViewRow dr = dgrChiTiet.Rows[e.RowIndex];
			if (dgrChiTiet.Columns.Contains("MA_VTU"))
			{
				if (dgrChiTiet.ReadOnly)
				{
					if (dr.Cells["MA_VTU"].Value == null || dr.Cells["MA_VTU"].Value == DBNull.Value) return;
					HienSoLuongTon(lblMaHang, lblTonSoLuong, dr.Cells["MA_VTU"].Value, dr.Cells["TEN_VTU"].Value.ToString(), dr.Cells["MA_DVT1"].Value.ToString(), cbbKho.Text, frmParent.m_strNamBC);
				}
			}
		}
		private void dgrChiTiet_AddNewRow()
		{

		}
		/// <summary>
		/// Routes the grid's add-row request to btnAdd_Click, which does not use its sender or
		/// event arguments.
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
