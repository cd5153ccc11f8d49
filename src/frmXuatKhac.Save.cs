/*
 * Saves an inventory issue voucher from the form: a header row in CTU_NXHH, then one HDON_NX row
 * and one SLGOC row per detail grid line, all inside one Npgsql transaction. SaveData opens the
 * connection and transaction into shared fields that every insert and update helper passes on, and
 * any failed step rolls back, closes and returns false. The header builders also leave the key in
 * CtnxId and the column map in ctuNxhhHashtable, which SaveData reuses after commit to refresh the
 * voucher list grid. After commit it may apply cost prices, then drops empty lines from the detail
 * table.
 */
using IFS;
using IFS.Data;
using IFS.Util;

using IFS2008_Controls;
using IFS2008_DataAccess;
using IFS2008_Util;

using Npgsql;
using NpgsqlTypes;

using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace VTHH
{
    public partial class frmXuatKhac : frmCNCT_VTHH_Parent
    {
		#region Function

		#region SaveData
		/// <summary>
		/// Trả về true khi ghi thành công
		/// </summary>
		private bool SaveData()
		{
			// Stays false unless every step succeeds; each failing step returns early with it.
			bool returnValue = false;
			// The connection and transaction go into fields rather than locals so the helper
			// methods can enlist in the same transaction.
			connection = new NpgsqlConnection(frmParent.m_strCon);
			connection.Open();
			transaction = connection.BeginTransaction();

			// Commits any cell still being edited so the row loops below read the values the user
			// typed.
			dgrChiTiet.EndEdit();

			// Captured before saving; in the insert path it is shown as the last used number once
			// UpdateLAST_CTU succeeds.
			string soCT = txtSoPhieuXuat.Text;

			//Neu sua phieu xuat
			if (isUpdate)
			{
				//CTU_NXHH

				CtnxId = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;

				// Rewrites the header for the voucher selected in the left grid; this also refills
				// ctuNxhhHashtable, which the list-row refresh after commit reads.
				returnValue = UpdateCTU_NXHH(CtnxId);
				if (returnValue == false)
				{
					transaction.Rollback();
					connection.Close();
					return returnValue;
				}
				// SLGOC rows for this voucher are removed first because the loop below inserts one
				// SLGOC row for every grid line, whether that line is updated or new.
				returnValue = DeleteSLGOC(CtnxId);
				if (returnValue == false)
				{
					transaction.Rollback();
					connection.Close();
					return returnValue;
				}

				// Both last-used keys are read once, before the loop; only intKeySLGOC is written
				// back, through UpdateLIST_ID after the loop.
				intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
				intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");

				foreach (DataGridViewRow row in dgrChiTiet.Rows)
				{
					// A line whose PR_KEY already exists in HDON_NX is updated in place and any
					// other line is inserted. rowUpdate and intKeyHDON_NX_Update record which case
					// applied to the current line.
					if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", row.Cells["PR_KEY"].Value) == true)
					{
						returnValue = UpdateHDON_NX(row);
						intKeyHDON_NX_Update = ConvertIFS.ToInt32(CUtil.removeSepaNumber(row.Cells["PR_KEY"].Value.ToString()));
						rowUpdate = true;
					}
					else
					{
						rowUpdate = false;
						returnValue = InsertHDON_NX(row);
					}
					if (returnValue == false)
					{
						transaction.Rollback();
						connection.Close();
						return returnValue;
					}

					// Runs for every grid line, after its HDON_NX row is written.
					returnValue = InsertSLGOC(row);
					if (returnValue == false)
					{
						transaction.Rollback();
						connection.Close();
						return returnValue;
					}
				}
				returnValue = UpdateLIST_ID("SLGOC", "PR_KEY", intKeySLGOC);
				if (returnValue == false)
				{
					transaction.Rollback();
					connection.Close();
					return returnValue;
				}


				// Logging, the list refresh and cost pricing all happen after commit, so they
				// cannot undo the saved voucher.
				transaction.Commit();
				connection.Close();

				CSupportMethod.insertToLOG(this.Text, EventsForLog.UPDATE_NEW, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));

				// Finds the list row with the same PR_KEY and copies the header values just
				// written into it. Select(...)[0] requires that row to be present in the list
				// table.
				DataRow drow = (dgrLeft.DataSource as DataTable).Select("PR_KEY = '" + CtnxId.ToString() + "'")[0];

				AddValueToDataRow(drow, ctuNxhhHashtable, "MA_CTU");
				AddValueToDataRow(drow, ctuNxhhHashtable, "SO_CTU");
				AddValueToDataRow(drow, ctuNxhhHashtable, "NGAY_CTU");
				AddValueToDataRow(drow, ctuNxhhHashtable, "MA_KHO");
				AddValueToDataRow(drow, ctuNxhhHashtable, "NHAP_XUAT");
				drow["TONG_TIEN"] = txtTongTienHang.TextBoxNumber.Text;
				drow["USER_NAME"] = frmParent.m_strUser;

				// Cost pricing runs only for the three pricing methods tested below. It uses the
				// month of the voucher date and the year from m_strNamBC. A failure only shows a
				// message, because the data is already committed.
				if (applyCostPrice == true)
				{
					if (_PPTinh == PPTINHGIA_BINH_QUAN_LIEN_HOAN || _PPTinh == PPTINHGIA_NSXT || _PPTinh == PPTINHGIA_NTXT)
					{
						try
						{
							getDataIFS.ApGiaPhieuXuatKhoKhiLuu(txtNgayNhapXuat.Date_DatabaseType.Month, ConvertIFS.ToInt32(frmParent.m_strNamBC), ConvertIFS.ToInt32(CtnxId));
						}
						catch (Exception)
						{
							alert.showDialog("Áp giá vốn lỗi.", alertStyle.information);
						}
						// Rebinds the detail grid for this voucher so any repriced values show. It
						// runs even when pricing threw.
						dgrChiTiet_Bind(CtnxId);
					}
				}
			}
			//Neu them phieu xuat moi
			else
			{
				// This call also sets CtnxId and ctuNxhhHashtable, which the cost-price step and
				// the new list row below depend on.
				returnValue = InsertCTU_NXHH();
				// A new voucher has no existing lines, so every grid line is inserted and
				// rowUpdate stays false throughout.
				if (returnValue == false)
				{
					transaction.Rollback();
					connection.Close();
					return returnValue;
				}

				intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
				intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");
				rowUpdate = false;

				foreach (DataGridViewRow row in dgrChiTiet.Rows)
				{
					returnValue = InsertHDON_NX(row);
					if (returnValue == false)
					{
						transaction.Rollback();
						connection.Close();
						return returnValue;
					}
					returnValue = InsertSLGOC(row);
					if (returnValue == false)
					{
						transaction.Rollback();
						connection.Close();
						return returnValue;
					}
				}
				returnValue = UpdateLIST_ID("SLGOC", "PR_KEY", intKeySLGOC);
				if (returnValue == false)
				{
					transaction.Rollback();
					connection.Close();
					return returnValue;
				}
				// Records this voucher number as the last used for LoaiCTU, inside the same
				// transaction as the voucher rows.
				returnValue = getDataIFS.UpdateLAST_CTU(LoaiCTU, txtSoPhieuXuat.Text, connection, ref transaction);
				if (returnValue == false)
				{
					transaction.Rollback();
					connection.Close();
					return returnValue;
				}
				txtLAST_CTU.Text = soCT;

				transaction.Commit();

				connection.Close();

				CSupportMethod.insertToLOG(this.Text, EventsForLog.INSERT_NEW, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));


				// Unlike the update path, this path does not rebind the detail grid after pricing.
				if (applyCostPrice == true)
				{
					if (_PPTinh == PPTINHGIA_BINH_QUAN_LIEN_HOAN || _PPTinh == PPTINHGIA_NSXT || _PPTinh == PPTINHGIA_NTXT)
					{
						try
						{
							getDataIFS.ApGiaPhieuXuatKhoKhiLuu(txtNgayNhapXuat.Date_DatabaseType.Month, ConvertIFS.ToInt32(frmParent.m_strNamBC), ConvertIFS.ToInt32(CtnxId));
						}
						catch (Exception)
						{
							alert.showDialog("Áp giá vốn lỗi.", alertStyle.information);
						}
					}
				}

				// Appends a list row for the new voucher, including the PR_KEY that GetHtbCTU_NXHH
				// generated. The new voucher starts with TRANGTHAIDUYET false.
				DataTable dt = dgrLeft.DataSource as DataTable;

				DataRow dr = dt.NewRow();

				AddValueToDataRow(dr, ctuNxhhHashtable, "MA_CTU");
				AddValueToDataRow(dr, ctuNxhhHashtable, "SO_CTU");
				AddValueToDataRow(dr, ctuNxhhHashtable, "NGAY_CTU");
				AddValueToDataRow(dr, ctuNxhhHashtable, "MA_KHO");
				AddValueToDataRow(dr, ctuNxhhHashtable, "NHAP_XUAT");
				AddValueToDataRow(dr, ctuNxhhHashtable, "PR_KEY");
				dr["TRANGTHAIDUYET"] = false;
				dr["TONG_TIEN"] = txtTongTienHang.TextBoxNumber.Text;
				dr["USER_NAME"] = frmParent.m_strUser;
				dt.Rows.Add(dr);

				// Moves the list selection to the last row so the new voucher becomes the current
				// one.
				dgrLeft.CurrentCell = dgrLeft.Rows[dgrLeft.Rows.Count - 1].Cells["SO_CTU"];
			}

			dgrChiTiet.ClearSelection();

			//xoa cac row empty
			int intNumRow = dgrChiTiet.Rows.Count - 1;

			// Walks backwards so RemoveAt does not shift rows that are still to be checked. A line
			// is dropped when it has no MA_VTU, or when SO_LUONG and DON_GIA1 are both zero. This
			// is the same test InsertHDON_NX uses to skip a line. For example, quantity 0 with
			// price 0 is removed, but quantity 0 with price 5 is kept.
			DataTable dtChitiet = dgrChiTiet.DataSource as DataTable;

			for (int i = intNumRow; i >= 0; i--)
			{
				DataRow row = dtChitiet.Rows[i];

				decimal so_luong = new decimal();
				decimal don_gia1 = new decimal();

				so_luong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row["SO_LUONG"].ToString()));
				don_gia1 = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row["DON_GIA1"].ToString()));

				if (row["MA_VTU"] == System.DBNull.Value || row["MA_VTU"].ToString().Length == 0 || (so_luong == decimal.Zero && don_gia1 == decimal.Zero))
				{
					dtChitiet.Rows.RemoveAt(i);
				}
			}

			dgrChiTiet.Refresh();

			// Reaching this point means both save paths finished without an early return.
			return returnValue;
		}
		#endregion SaveData

		#region CTU_NXHH

		/// <summary>
		/// Chèn mới một CTU
		/// </summary>
		private bool InsertCTU_NXHH()
		{
			string strTable = "CTU_NXHH";
			// GetHtbCTU_NXHH() also assigns the new CtnxId, which SaveData later uses for cost
			// pricing and the list row.
			return m_updateData.Insert(strTable, GetHtbCTU_NXHH(), connection, ref transaction);
		}

		/// <summary>
		/// Cập nhật lại thông tin một CTU đã tồn tại trong bảng CTU_NXHH
		/// </summary>
		private bool UpdateCTU_NXHH(object key)
		{
			bool returnValue = false;

			string strTable = "CTU_NXHH";
			// int.Parse throws FormatException if the key text is not an integer.
			string strWhere = "\"PR_KEY\" = '" + int.Parse(key.ToString()) + "'";

			try
			{
				returnValue = m_updateData.Update(strTable,
					GetHtbCTU_NXHH(key),
					strWhere,
					connection, ref transaction);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return returnValue;
		}

		/// <summary>
		/// Builds the column map for a new header. MA_DTPN, MA_NTE and MA_PTNX are added only when
		/// the code exists in its catalog table; otherwise the column is left out of the insert.
		/// The update version writes null instead, so a cleared code is stored.
		/// </summary>
		private Hashtable GetHtbCTU_NXHH()
		{
			Hashtable htb = new Hashtable();
			UtilVTHH.AddValueToHashtable(htb, "MA_CTU", LoaiCTU, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "MASO_VAT", _MASO_VAT, "", NpgsqlDbType.Varchar);
			if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
			{
				UtilVTHH.AddValueToHashtable(htb, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlDbType.Varchar);
			}
			UtilVTHH.AddValueToHashtable(htb, "MA_KHO", cbbKho.Text, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
			UtilVTHH.AddValueToHashtable(htb, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
			UtilVTHH.AddValueToHashtable(htb, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : txtNgayCTGS.GetValue2(), null, NpgsqlDbType.TimestampTZ);
			if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
			{
				UtilVTHH.AddValueToHashtable(htb, "MA_NTE", cbbMaNTE.Text, "", NpgsqlDbType.Varchar);
			}
			UtilVTHH.AddValueToHashtable(htb, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlDbType.Numeric);

			UtilVTHH.AddValueToHashtable(htb, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlDbType.Varchar);
			// NGAYHD_KH gets a date only when one is entered and chkTTHoaDon is checked; in every
			// other case it is null.
			if (txtNgayHoaDon.isTextNull)
			{
				UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", null, null, NpgsqlDbType.TimestampTZ);
			}
			else
			{
				if (chkTTHoaDon.Checked)
				{
					UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), null, NpgsqlDbType.TimestampTZ);
				}
				else
				{
					UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", null, null, NpgsqlDbType.TimestampTZ);
				}
			}

			UtilVTHH.AddValueToHashtable(htb, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "MA_MAUHDON", txtMA_MAUHDON.Text, "", NpgsqlDbType.Varchar);
			if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
			{
				UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", cbbPTNX.Text, null, NpgsqlDbType.Varchar);
			}
			UtilVTHH.AddValueToHashtable(htb, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlDbType.Boolean);
			UtilVTHH.AddValueToHashtable(htb, "SUAGIAVON", chkSUAGIAVON.Checked, false, NpgsqlDbType.Boolean);

			// USER_NAME is set only here, so an update keeps the original user in CTU_NXHH.
			htb.Add("USER_NAME", frmParent.m_strUser);

			// MA_DONVI is included only when a member unit code is set.
			if (frmParent.m_strMaDVthanhvien.Length > 0)
			{
				htb.Add("MA_DONVI", frmParent.m_strMaDVthanhvien);
			}

			htb.Add("NHAP_XUAT", _NhapXuat);

			// The new key is the last PR_KEY plus one, e.g. last 57 gives 58. It is stored in
			// CtnxId, in the map, and in ctuNxhhHashtable for SaveData's list refresh.
			CtnxId = getDataIFS.GetLastID("CTU_NXHH", "PR_KEY") + 1;
			htb.Add("PR_KEY", int.Parse(CtnxId.ToString()));
			ctuNxhhHashtable = htb;
			return htb;
		}

		/// <summary>
		/// Same column map as for a new header, but keyed by the existing PR_KEY, without
		/// USER_NAME, and with explicit nulls for catalog codes that are not found.
		/// </summary>
		private Hashtable GetHtbCTU_NXHH(object key)
		{
			Hashtable htb = new Hashtable();
			UtilVTHH.AddValueToHashtable(htb, "MA_CTU", LoaiCTU, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "MASO_VAT", _MASO_VAT, "", NpgsqlDbType.Varchar);
			if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
			{
				UtilVTHH.AddValueToHashtable(htb, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlDbType.Varchar);
			}
			else
			{
				UtilVTHH.AddValueToHashtable(htb, "MA_DTPN", null, null, NpgsqlDbType.Varchar);
			}
			UtilVTHH.AddValueToHashtable(htb, "MA_KHO", cbbKho.Text, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
			UtilVTHH.AddValueToHashtable(htb, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
			UtilVTHH.AddValueToHashtable(htb, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : txtNgayCTGS.GetValue2(), null, NpgsqlDbType.TimestampTZ);
			if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
			{
				UtilVTHH.AddValueToHashtable(htb, "MA_NTE", cbbMaNTE.Text, "", NpgsqlDbType.Varchar);
			}
			else
			{
				UtilVTHH.AddValueToHashtable(htb, "MA_NTE", null, null, NpgsqlDbType.Varchar);
			}
			UtilVTHH.AddValueToHashtable(htb, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlDbType.Numeric);
			UtilVTHH.AddValueToHashtable(htb, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlDbType.Varchar);
			if (txtNgayHoaDon.isTextNull)
			{
				UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", null, null, NpgsqlDbType.TimestampTZ);
			}
			else
			{
				if (chkTTHoaDon.Checked)
				{
					UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), null, NpgsqlDbType.TimestampTZ);
				}
				else
				{
					UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", null, null, NpgsqlDbType.TimestampTZ);
				}
			}
			UtilVTHH.AddValueToHashtable(htb, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(htb, "MA_MAUHDON", txtMA_MAUHDON.Text, "", NpgsqlDbType.Varchar);
			if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
			{
				UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", cbbPTNX.Text, "", NpgsqlDbType.Varchar);
			}
			else
			{
				UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", null, null, NpgsqlDbType.Varchar);
			}
			UtilVTHH.AddValueToHashtable(htb, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlDbType.Boolean);
			UtilVTHH.AddValueToHashtable(htb, "SUAGIAVON", chkSUAGIAVON.Checked, false, NpgsqlDbType.Boolean);

			if (frmParent.m_strMaDVthanhvien.Length > 0)
			{
				htb.Add("MA_DONVI", frmParent.m_strMaDVthanhvien);
			}

			htb.Add("NHAP_XUAT", _NhapXuat);
			htb.Add("PR_KEY", int.Parse(key.ToString()));
			ctuNxhhHashtable = htb;
			return htb;
		}


		#endregion CTU_NXHH

		#region HDON_NX

		/// <summary>
		/// Blank lines, meaning no material code or both quantity and price zero, return true
		/// without inserting, so they do not fail the save.
		/// </summary>
		private bool InsertHDON_NX(DataGridViewRow row)
		{
			bool returnValue = false;

			string strTable = "HDON_NX";

			decimal so_luong = new decimal();
			decimal don_gia1 = new decimal();

			// Number separators are removed from the cell text before conversion to decimal.
			so_luong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
			don_gia1 = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));

			if (row.Cells["MA_VTU"].Value.ToString().Trim() == "" || (so_luong == decimal.Zero && don_gia1 == decimal.Zero))
			{
				return true;
			}
			try
			{
				returnValue = m_updateData.Insert(strTable, GetHtbHDON_NX(row), connection, ref transaction);
			}
			catch (Exception ex)
			{
				throw ex;
			}

			return returnValue;
		}

		/// <summary>
		/// Cập nhật lại thông tin một mã VẬT TƯ đã tồn tại trong bảng HDON_NX
		/// </summary>
		private bool UpdateHDON_NX(DataGridViewRow row)
		{
			string strTable = "HDON_NX";
			// Matches the HDON_NX row on the grid line's numeric PR_KEY.
			string strWhere = " " + "\"PR_KEY\"=" + ConvertIFS.ToInt32(CUtil.removeSepaNumber(row.Cells["PR_KEY"].Value.ToString())) + " ";
			// The column values come from GetHtbUpdateHDON_NX, not from the insert builder.
			return m_updateData.Update(strTable, GetHtbUpdateHDON_NX(row), strWhere, connection, ref transaction);
		}

		#endregion HDON_NX
		#endregion
	}
}
