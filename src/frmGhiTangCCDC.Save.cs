/*
 * Drives a voucher form: field events keep the header and the detail grid in step, and IsValid and
 * SaveData check and then write the voucher. Changing the currency or the exchange rate calls
 * ThayDoiNgoaiTeVaTyGia, and changing the entry method re-runs DinhKhoanTuDong over the money
 * columns of every grid row. IsValid stops at the first failed check, shows an alert and focuses
 * the control at fault. SaveData performs no checks of its own. It opens a connection and a
 * transaction into the shared fields connection and transaction, which the insert, update and
 * delete helpers use. It then writes the header and detail rows, commits, refreshes the left list
 * and drops blank detail lines.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Drawing.Printing;
using Excel = Microsoft.Office.Interop.Excel;

using IFS2008_Controls;
using CrystalDecisions.CrystalReports.Engine;
using IFS2008_Util;

using System.Collections.Generic;
using System.Linq;

namespace VTHH
{
	public partial class frmGhiTangCCDC : frmCNCT_VTHH_Parent
	{
        /// <summary>
        /// An empty or invalid currency resets the amount column header and skips the rate lookup.
        /// Otherwise the TYGIA_HT of the matching row in the combo's own table fills the rate box.
        /// If no row matches, the current rate stays, but ThayDoiNgoaiTeVaTyGia still runs.
        /// </summary>
        private void cbbMaNTE_selectedIndexChange(object sender, EventArgs e)
        {
            if (cbbMaNTE.Text.Trim().Length == 0 || cbbMaNTE.IsValidate == false)
            {
                dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ";
                dgrChiTiet.Refresh();
                return;
            }
            DataRow[] rowTyGia = cbbMaNTE.dataTable.Select("MA_NTE = '" + cbbMaNTE.Text + "'");
            if (rowTyGia.Length > 0)
            {
                txtTyGiaTT.TextBoxNumber.Value = IFS.ConvertIFS.ToDouble(rowTyGia[0]["TYGIA_HT"]);
            }
            ThayDoiNgoaiTeVaTyGia(sender);
            dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ " + cbbMaNTE.Text;
            dgrChiTiet.Refresh();
        }

        private void cbbPTNX_selectedIndexChange(object sender, EventArgs e)
        {
            // Returns at once while _isBindingSource is true, so binding the form does not re-run
            // the automatic entries.
            if (_isBindingSource == true) return;
            // For each row, each listed money column that exists in the grid goes to
            // DinhKhoanTuDong with the new method text. The two import tax columns are included
            // only when chkXuatNhapKhau is checked.
            foreach (DataGridViewRow x in dgrChiTiet.Rows)
            {
                if (dgrChiTiet.Columns.Contains("TIEN_VON"))
                {
                    DinhKhoanTuDong(dgrChiTiet, x.Index, x.Cells["TIEN_VON"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("TIEN_BAN"))
                {
                    DinhKhoanTuDong(dgrChiTiet, x.Index, x.Cells["TIEN_BAN"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("TIEN_GGIA"))
                {
                    DinhKhoanTuDong(dgrChiTiet, x.Index, x.Cells["TIEN_GGIA"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("TIEN_LPHI"))
                {
                    DinhKhoanTuDong(dgrChiTiet, x.Index, x.Cells["TIEN_LPHI"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("CPHI_KHAC"))
                {
                    DinhKhoanTuDong(dgrChiTiet, x.Index, x.Cells["CPHI_KHAC"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("TIEN_CK"))
                {
                    DinhKhoanTuDong(dgrChiTiet, x.Index, x.Cells["TIEN_CK"].ColumnIndex, cbbPTNX.Text);
                }
                if (dgrChiTiet.Columns.Contains("TIEN_THUE"))
                {
                    DinhKhoanTuDong(dgrChiTiet, x.Index, x.Cells["TIEN_THUE"].ColumnIndex, cbbPTNX.Text);
                }
                if (chkXuatNhapKhau.Checked == true)
                {
                    if (dgrChiTiet.Columns.Contains("TIENTHUENK"))
                    {
                        DinhKhoanTuDong(dgrChiTiet, x.Index, x.Cells["TIENTHUENK"].ColumnIndex, cbbPTNX.Text);
                    }
                    if (dgrChiTiet.Columns.Contains("TIEN_TTTDB"))
                    {
                        DinhKhoanTuDong(dgrChiTiet, x.Index, x.Cells["TIEN_TTTDB"].ColumnIndex, cbbPTNX.Text);
                    }
                }
            }
        }
       

        private void txtSoCTGS_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OpenFrmDM(sender, txtSoCTGS.FormName);
        }

        private void txtSoCTGS_KeyDown(object sender, KeyEventArgs e)
        {
            // A read-only box ignores keys. Only Enter or Tab starts the lookup.
            if (txtSoCTGS.ReadOnly == true) return;
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                m_txtMAcurrent = (IFS2008_TextBox)sender;
                // An empty number also clears the CTGS date, so no stale date remains.
                if (m_txtMAcurrent.Text.Length == 0)
                {
                    txtNgayCTGS.Text = "";
                    return;
                }
                // keyPressActive is off while the lookup or the search form runs and comes back on
                // afterwards. Quotes are stripped from the typed text before it goes into the
                // filter. If no number matches, the search form opens; if one does, its NGAY_CTGS
                // fills the date box.
                txtSoCTGS.keyPressActive = false;
                DataRow[] dr = GetDM_CTGS().Select("SO_CTGS = '" + m_txtMAcurrent.Text.Replace("'", "") + "'");
                if (dr.Length == 0)
                {
                    OpenFrmSearch(sender);
                }
                else
                {
                    txtNgayCTGS.Text = dr[0]["NGAY_CTGS"].ToString();
                }
                txtSoCTGS.keyPressActive = true;
            }
        }

        private void txtTyGiaTT__GotFocus(object sender, EventArgs e)
        {
            // Keeps the rate as it was on entry, so LostFocus can tell whether the user changed
            // it.
            _tyGiaTT = IFS.ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
        }

        private void txtTyGiaTT__LostFocus(object sender, EventArgs e)
        {
            // Recalculation runs only on a real change. For example, 23000 changed to 23500
            // triggers ThayDoiNgoaiTeVaTyGia, while leaving 23000 unchanged does nothing.
            if (_tyGiaTT == IFS.ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value))
            {
                return;
            }
            ThayDoiNgoaiTeVaTyGia(sender);
        }

		private void txtLAST_CTU_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// After the modal dialog closes, the last voucher number for LoaiCTU is read again,
			// since the dialog may have changed it.
			frmCNCT_VTHH_SCTC frm = new frmCNCT_VTHH_SCTC();
			frm.ShowInTaskbar = false;
			frm.ShowDialog();
			txtLAST_CTU.Text = getDataIFS.GetLastSoCTU(LoaiCTU).ToString();
		}

		private void txtNgayNhapXuat_LostFocus(object sender, EventArgs e)
		{
			// The posting date follows the voucher date each time the voucher date box loses
			// focus.
			txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
		}

		private void cbbKho_selectedIndexChange(object sender, EventArgs e)
		{
			txtDienGiai.Text = "Ghi tăng CCDC - " + cbbKho.col2ListviewValue;
		}

		#region ========== CHECK VALIDATE ==========

		private bool IsValid()
		{
			bool ret = false;
			// If the CTGS box still has focus, its Enter handling never ran. Calling it here
			// resolves the typed number before it is checked.
			if (txtSoCTGS.Focused == true)
			{
				txtSoCTGS_KeyDown(txtSoCTGS, new KeyEventArgs(Keys.Return));
			}
			// Commits a pending cell edit so the loops below read the edited value.
			dgrChiTiet.EndEdit();
			if (IFS2008_Util.CSupportMethod.checkDateValiedate(txtNgayNhapXuat) == false)
			{
				txtNgayNhapXuat.isShowAlert = true;
				return false;
			}
			if (IFS2008_Util.CSupportMethod.checkDateValiedate(txtNgayHT) == false)
			{
				txtNgayHT.isShowAlert = true;
				return false;
			}
			// With focus still in the voucher date box, its LostFocus copy has not happened yet,
			// so the posting date is synced here.
			if (txtNgayNhapXuat.Focused == true)
			{
				txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
			}
			// checkKSKT is asked about the posting month and year for this voucher type. A true
			// result refuses the save.
			if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, LoaiCTU) == true)
			{
				alert.showDialog(MESSAGE_KHOA_SO_SAVE, alertStyle.Alert);
				txtNgayHT.Focus();
				return false;

			}
			if (pnlCTGS.Visible == true)
			{
				if (IFS2008_Util.CSupportMethod.checkDateValiedate(txtNgayCTGS) == false)
				{
					txtNgayCTGS.isShowAlert = true;
					return false;
				}
			}
			if (pnlTTHoaDon.Visible == true)
			{
				if (IFS2008_Util.CSupportMethod.checkDateValiedate(txtNgayHoaDon) == false)
				{
					txtNgayHoaDon.isShowAlert = true;
					return false;
				}
			}
			if (cbbKho.IsValidate == false || cbbKho.Text.Length == 0)
			{
				alert.showDialog("Bạn hãy chọn kho.", alertStyle.Alert);
				cbbKho.Focus();
				return ret;
			}
			if (txtSoPhieuXuat.Text.Trim().Length == 0)
			{
				alert.showDialog("Bạn hãy nhập số phiếu.", alertStyle.Alert);
				txtSoPhieuXuat.Focus();
				return ret;
			}
			if (txtNgayNhapXuat.isTextNull == true)
			{
				alert.showDialog("Bạn hãy nhập ngày.", alertStyle.Alert);
				txtNgayNhapXuat.Focus();
				return false;
			}
			// Both dates are compared as year strings with m_strNamBC, the report year, so a
			// voucher cannot fall outside it.
			if (txtNgayNhapXuat.Date_DatabaseType.Year.ToString() != frmParent.m_strNamBC)
			{
				alert.showDialog("Năm nhập xuất phải giống với năm báo cáo.", alertStyle.Alert);
				txtNgayNhapXuat.Focus();
				return false;
			}
			if (txtNgayHT.isTextNull == true)
			{
				alert.showDialog("Bạn hãy nhập ngày hạch toán", alertStyle.Alert);
				txtNgayHT.Focus();
				return false;
			}
			if (txtNgayHT.Date_DatabaseType.Year.ToString() != frmParent.m_strNamBC)
			{
				alert.showDialog("Năm hạch toán phải giống với năm báo cáo", alertStyle.Alert);
				txtNgayHT.Focus();
				return false;
			}
			if (pnlCTGS.Visible == true)
			{
				// Only a non-empty CTGS number is checked, so leaving it blank is allowed. Quotes
				// are doubled for the filter expression.
				if (txtSoCTGS.Text.Trim().Length > 0 && GetDM_CTGS().Select("SO_CTGS = '" + txtSoCTGS.Text.Replace("'", "''") + "'").Length == 0)
				{
					alert.showDialog("Số CTGS chưa đúng.", alertStyle.Alert);
					txtSoCTGS.Focus();
					return ret;
				}
			}
			if (cbbDTPhapNhan.IsValidate == false)
			{
				alert.showDialog("Mã Đối tượng pháp nhân không đúng.", alertStyle.Alert);
				cbbDTPhapNhan.Focus();
				return ret;
			}
			if (cbbPTNX.IsValidate == false)
			{
				alert.showDialog("Mã Phương thức nhập xuất không đúng.", alertStyle.Alert);
				cbbPTNX.Focus();
				return ret;
			}
			if (chkNgoaiTe.Checked == true)
			{
				if (cbbMaNTE.IsValidate == false || cbbMaNTE.Text.Trim().Length == 0)
				{
					alert.showDialog("Bạn hãy chọn Mã ngoại tệ.", alertStyle.Alert);
					cbbMaNTE.Focus();
					return ret;
				}
			}
			// iError records why no usable line was found: 1 means a line with no item code, 2 a
			// line with zero quantity, 3 a line with both faults. It is only read when no valid
			// line exists.
			int iError = 0;
			if (dgrChiTiet.Rows.Count > 0)
			{
				decimal dSL = 0;
				decimal dDonGia = 0;
				decimal dThanhTien = 0;
				decimal dThanhTien_VND = 0;
				decimal dTyGia = 0;
				// ret becomes true at the first row that has an item code and a positive quantity.
				// iError carries across the rows before it. A row with no code followed by a
				// zero-quantity row yields 3.
				foreach (DataGridViewRow dr in dgrChiTiet.Rows)
				{
					dSL = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(dr.Cells["SO_LUONG"].Value.ToString()));
					if (dr.Cells["MA_VTU"].Value.ToString().Length == 0)
					{
						iError = 1;
					}
					if (dSL == 0)
					{
						if (iError == 1)
						{
							iError = 3;
						}
						else
						{
							iError = 2;
						}
					}
					if (dr.Cells["MA_VTU"].Value.ToString().Length > 0 && dSL > 0)
					{
						ret = true;
						break;
					}
				}
				// Every row with an item code is checked, not only the valid one. The amount is
				// quantity times DON_GIA1, and in foreign currency it is also multiplied by the
				// rate. For example, 10 × 5,000 = 50,000, and at a rate of 23,000 that is
				// 1,150,000,000. Each figure must stay within TIEN_HANG_MAX, or the price cell is
				// focused.
				dTyGia = IFS.ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
				foreach (DataGridViewRow dr in dgrChiTiet.Rows)
				{
					if (dr.Cells["MA_VTU"].Value.ToString().Length > 0)
					{
						dSL = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(dr.Cells["SO_LUONG"].Value.ToString()));
						dDonGia = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(dr.Cells["DON_GIA1"].Value.ToString()));
						dThanhTien = dSL * dDonGia;
						if (chkNgoaiTe.Checked == true)
						{
							dThanhTien_VND = dThanhTien * dTyGia;
						}
						else
						{
							dThanhTien_VND = dThanhTien;
						}
						if (dThanhTien > TIEN_HANG_MAX)
						{
							alert.showDialog(MESSAGE_NUMBEROVERFLOW, alertStyle.Alert);
							dgrChiTiet.CurrentCell = dr.Cells["DON_GIA1"];
							dgrChiTiet.Focus();
							return false;
						}
						else if (dThanhTien_VND > TIEN_HANG_MAX)
						{
							alert.showDialog(MESSAGE_NUMBEROVERFLOW, alertStyle.Alert);
							dgrChiTiet.CurrentCell = dr.Cells["DON_GIA1"];
							dgrChiTiet.Focus();
							return false;
						}
					}
				}
			}
			else
			{
				// An empty grid gets a new line through btnAdd_Click. ret stays false, so the
				// message below is shown.
				btnAdd_Click(null, null);
			}
			if (ret == false)
			{
				string smgs = "";
				// iError 0 can only remain when rows exist but none is usable for another reason,
				// such as a negative quantity. It falls to the default message.
				switch (iError)
				{
					case 1:
						smgs = "Bạn hãy chọn Mã Vật tư hàng hóa.";
						break;
					case 2:
						smgs = "Bạn hãy nhập Số lượng, Đơn giá lớn hơn 0.";
						break;
					case 3:
						smgs = "Bạn hãy chọn Mã Vật tư hàng hóa và nhập Số lượng, Đơn giá lớn hơn 0";
						break;
					default:
						smgs = "Bạn hãy chọn Mã Vật tư hàng hóa.";
						break;
				}
				alert.showDialog(smgs, alertStyle.Alert);
				dgrChiTiet.Focus();
				return ret;
			}
			//Check lot
			string strMA_VTU = "";
			Object objMA_VTU = null;
			DataGridViewRow drCurrent = null;
			// Collects the codes of rows that have a non-zero quantity but no lot code, where the
			// item's TONTHEOLO flag is set. drCurrent ends on the last such row.
			foreach (DataGridViewRow dr in dgrChiTiet.Rows)
			{
				if (dr.Cells["MA_LOHANG"].Value.ToString().Trim().Length <= 0 && IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(dr.Cells["SO_LUONG"].Value.ToString())) != 0)
				{
					objMA_VTU = dr.Cells["MA_VTU"].Value;
					bool tontheolo = false;
					DataTable dt = getDataIFS.DM_HHOA_Get_By_MA_VTU(objMA_VTU, new string[] { "TONTHEOLO" });
					if (dt.Rows.Count > 0)
					{
						tontheolo = IFS.ConvertIFS.ToBoolean(dt.Rows[0][0]);
					}
					if (tontheolo == true)
					{
						strMA_VTU += objMA_VTU.ToString() + ", ";
						drCurrent = dr;
					}
				}
			}
			// The trailing ", " is cut off. Answering Yes moves to that row's lot cell and cancels
			// the save; No lets the save go on.
			if (strMA_VTU.Length > 2)
			{
				strMA_VTU = strMA_VTU.Remove(strMA_VTU.Length - 2);
				if (alert.showDialog("Những mã vật tư: " + strMA_VTU + " quản lý theo mã lo hàng. Bạn có muốn nhập mã lo hàng không?", alertStyle.YesNo) == DialogResult.Yes)
				{
					dgrChiTiet.CurrentCell = drCurrent.Cells["MA_LOHANG"];
					return false;
				}
			}

			if (txtSoPhieuXuat.Text.Trim().Length > 0)
			{
				string SO_PHIEU = txtSoPhieuXuat.Text;
				string LAST_CTU = txtLAST_CTU.Text;
				// When editing and the number is unchanged, the duplicate check is skipped because
				// the voucher would match itself. Otherwise the number is checked within this
				// voucher type and the voucher year, and the user may still choose to save a
				// duplicate.
				if (action == ToolbarClick.Edit && _soPhieuHienTai == SO_PHIEU)
				{
				}
				else
				{
					ret = getDataIFS.IsExitsSO_CTU_VTHH(LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.Date_DatabaseType.Year);
					if (ret == true)
					{
						if (alert.showDialog("Số phiếu này có rồi. Bạn có muốn lưu tiếp không?", alertStyle.YesNo) != DialogResult.Yes)
						{
							return false;
						}
					}
				}
			}
			// ret may hold the duplicate check's true or false, so it is set explicitly once every
			// check has passed.
			ret = true;
			return ret;
		}
		#endregion
		/// <summary>
		/// Each step's false result rolls back, closes the connection and returns false. Nothing is
		/// committed unless every step succeeds.
		/// </summary>
		bool SaveData()
		{
			bool ret = false;
			connection = new Npgsql.NpgsqlConnection(frmParent.m_strCon);
			connection.Open();
			transaction = connection.BeginTransaction();
			dgrChiTiet.EndEdit();
			string SO_PHIEU = txtSoPhieuXuat.Text;
			string LAST_CTU = txtLAST_CTU.Text;
			if (isUpdate == true)
			{
				// Update path: the key comes from the selected row of the left list. The header is
				// updated, and the existing HDON_NX and SLGOC rows are deleted and then rebuilt
				// from the grid.
				CtuKey = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;
				ret = UpdateCTU_NXHH(CtuKey);
				if (ret == false)
				{
					transaction.Rollback();
					connection.Close();
					return ret;
				}
				ret = DeleteHDON_NX(CtuKey);
				if (ret == false)
				{
					transaction.Rollback();
					connection.Close();
					return ret;
				}
				ret = DeleteSLGOC(CtuKey);
				if (ret == false)
				{
					transaction.Rollback();
					connection.Close();
					return ret;
				}
				// Both last IDs are read into fields before the insert loop. UpdateLIST_ID later
				// gets intKeySLGOC as it stands after the loop.
				intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
				intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");
				foreach (DataGridViewRow dr in dgrChiTiet.Rows)
				{
					ret = InsertHDON_NX(dr);
					if (ret == false)
					{
						transaction.Rollback();
						connection.Close();
						return ret;
					}
					ret = InsertSLGOC(dr);
					if (ret == false)
					{
						transaction.Rollback();
						connection.Close();
						return ret;
					}
				}
				ret = UpdateLIST_ID("SLGOC", "PR_KEY", intKeySLGOC);
				if (ret == false)
				{
					transaction.Rollback();
					connection.Close();
					return ret;
				}
				transaction.Commit();
				connection.Close();
				// The log is written after the commit, outside the transaction.
				CSupportMethod.insertToLOG(this.Text, EventsForLog.UPDATE, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), IFS.ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));
				// The matching left-list row is refreshed in place from the saved header values,
				// so the list is not reloaded.
				DataRow rowLeft = (dgrLeft.DataSource as DataTable).Select("PR_KEY = '" + CtuKey.ToString() + "'")[0];
				AddValueToDataRow(rowLeft, _htbCTU_NXHH, "MA_CTU");
				AddValueToDataRow(rowLeft, _htbCTU_NXHH, "SO_CTU");
				AddValueToDataRow(rowLeft, _htbCTU_NXHH, "NGAY_CTU");
				AddValueToDataRow(rowLeft, _htbCTU_NXHH, "MA_KHO");
				AddValueToDataRow(rowLeft, _htbCTU_NXHH, "NHAP_XUAT");
				rowLeft["TONG_TIEN"] = txtTongTienHang.TextBoxNumber.Text;
				rowLeft["USER_NAME"] = frmParent.m_strUser;
				// Re-pricing runs after the commit, so a failure only shows an alert and the saved
				// voucher stays. The detail grid is then rebound to show the new prices.
				if (_PPTinh == PPTINHGIA_BINH_QUAN_LIEN_HOAN && _ApGia == true)
				{
					try
					{
						getDataIFS.ApGiaPhieuXuatKhoKhiLuu(txtNgayNhapXuat.Date_DatabaseType.Month, IFS.ConvertIFS.ToInt32(frmParent.m_strNamBC), IFS.ConvertIFS.ToInt32(CtuKey));
					}
					catch (Exception)
					{
						alert.showDialog("Áp giá vốn lỗi.", alertStyle.Alert);
					}
					dgrChiTiet_Bind(CtuKey);
				}
			}
			else
			{
				// On insert, the result of the header insert is checked like the other steps.
				ret = InsertCTU_NXHH();
				if (ret == false)
				{
					transaction.Rollback();
					connection.Close();
					return ret;
				}
				intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
				intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");
				foreach (DataGridViewRow dr in dgrChiTiet.Rows)
				{
					ret = InsertHDON_NX(dr);
					if (ret == false)
					{
						transaction.Rollback();
						connection.Close();
						return ret;
					}
					ret = InsertSLGOC(dr);
					if (ret == false)
					{
						transaction.Rollback();
						connection.Close();
						return ret;
					}
				}
				ret = UpdateLIST_ID("SLGOC", "PR_KEY", intKeySLGOC);
				if (ret == false)
				{
					transaction.Rollback();
					connection.Close();
					return ret;
				}
				// Insert path: the last voucher number is advanced inside the same transaction, so
				// a failure also undoes it.
				ret = getDataIFS.UpdateLAST_CTU(LoaiCTU, txtSoPhieuXuat.Text, connection, ref transaction);
				if (ret == false)
				{
					transaction.Rollback();
					connection.Close();
					return ret;
				}
				txtLAST_CTU.Text = SO_PHIEU;
				transaction.Commit();
				connection.Close();
				CSupportMethod.insertToLOG(this.Text, EventsForLog.INSERT, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), IFS.ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));
				if (_PPTinh == PPTINHGIA_BINH_QUAN_LIEN_HOAN && _ApGia == true)
				{
					try
					{
						getDataIFS.ApGiaPhieuXuatKhoKhiLuu(txtNgayNhapXuat.Date_DatabaseType.Month, IFS.ConvertIFS.ToInt32(frmParent.m_strNamBC), IFS.ConvertIFS.ToInt32(CtuKey));
					}
					catch (Exception)
					{
						alert.showDialog("Áp giá vốn lỗi.", alertStyle.Alert);
					}
				}

				// A new left-list row is built from the saved header, including PR_KEY. It is
				// marked not approved and selected as the last row.
				DataTable dtbLeft = dgrLeft.DataSource as DataTable;
				DataRow newRow = dtbLeft.NewRow();
				AddValueToDataRow(newRow, _htbCTU_NXHH, "MA_CTU");
				AddValueToDataRow(newRow, _htbCTU_NXHH, "SO_CTU");
				AddValueToDataRow(newRow, _htbCTU_NXHH, "NGAY_CTU");
				AddValueToDataRow(newRow, _htbCTU_NXHH, "MA_KHO");
				AddValueToDataRow(newRow, _htbCTU_NXHH, "NHAP_XUAT");
				AddValueToDataRow(newRow, _htbCTU_NXHH, "PR_KEY");
				newRow["TRANGTHAIDUYET"] = false;
				newRow["TONG_TIEN"] = txtTongTienHang.TextBoxNumber.Text;
				newRow["USER_NAME"] = frmParent.m_strUser;
				dtbLeft.Rows.Add(newRow);
				dgrLeft.CurrentCell = dgrLeft.Rows[dgrLeft.Rows.Count - 1].Cells["SO_CTU"];
			}
			//remove row trong
			dgrChiTiet.ClearSelection();
			int RowCount = dgrChiTiet.Rows.Count - 1;
			DataTable dtbChiTiet = dgrChiTiet.DataSource as DataTable;
			for (int i = RowCount; i >= 0; --i)
			{
				DataRow dr = dtbChiTiet.Rows[i];
				decimal SL = 0;
				decimal DonGia = 0;
				decimal ThanhTien = 0;
				SL = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(dr["SO_LUONG"].ToString()));
				DonGia = IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(dr["DON_GIA1"].ToString()));
				ThanhTien = DonGia * SL;
				if (dr["MA_VTU"] == System.DBNull.Value || dr["MA_VTU"].ToString().Length == 0 || SL == 0)
				{
					dtbChiTiet.Rows.RemoveAt(i);
				}
			}
			dgrChiTiet.Refresh();
			return ret;
		}
		bool InsertCTU_NXHH()
		{
			string TableName = "CTU_NXHH";
			// Header values come from GetHtbCTU_NXHH and are written through the shared connection
			// and transaction.
			return m_updateData.Insert(TableName, GetHtbCTU_NXHH(), connection, ref transaction);
		}
		bool UpdateCTU_NXHH(Object key)
		{
			bool ret = false;
			string TableName = "CTU_NXHH";
			// The quoted column name and the key string select the single header row to overwrite.
			// An exception from Update is rethrown to SaveData.
			string WHERE = "\"PR_KEY\" = '" + key.ToString() + "'";
			try
			{
				ret = m_updateData.Update(TableName, GetHtbCTU_NXHH(key), WHERE, connection, ref transaction);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return ret;
		}
	}
}
