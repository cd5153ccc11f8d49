/*
 * Moves voucher data between this goods-receipt form and the database. GetHtbSLGOC turns the
 * header controls and one detail grid row into a column-to-value Hashtable for an SLGOC record.
 * The update and delete helpers run on the shared connection and transaction fields, so a
 * transaction must already be open when they are called. The query helpers build SQL text, passing
 * each caller value through QuoteSql. BindControl fills the header from a saved voucher and then
 * rebinds the detail grid. GetHtbSLGOC relies on two pieces of state: the lazily built
 * _cotSoTienDinhKhoan map and the intKeySLGOC counter, which moves forward on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using IFS.Util;
using IFS2008_Controls;
using IFS2008_DataAccess;
using IFS2008_Util;

namespace VTHH
{
	public partial class frmNhapKhac2 : frmCNCT_VTHH_Parent
	{
		/// <summary>
		/// Doubles every single quote so the value can sit inside a single-quoted SQL literal. A
		/// null object becomes an empty string through Convert.ToString, so the literal is ''.
		/// </summary>
		private static string QuoteSql(object value)
		{
			return Convert.ToString(value).Replace("'", "''");
		}

		/// <summary>
		/// Builds one SLGOC record keyed by column name from the header controls and the given grid
		/// row. colName1 must be one of the nine keys of _cotSoTienDinhKhoan, or the SO_TIEN lookup
		/// throws KeyNotFoundException. It names the grid column whose code becomes TK_NO, and
		/// colName2 names the column used for TK_CO. For example, colName1 "TKNO_VAT" takes SO_TIEN
		/// from the row's "TIEN_THUE" cell.
		/// </summary>
		private Hashtable GetHtbSLGOC(DataGridViewRow row, string colName1, string colName2)
		{
			Hashtable hashtable = new Hashtable();
			UtilVTHH.AddValueToHashtable(hashtable, "MA_CTU", LoaiCTU, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(hashtable, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(hashtable, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
			UtilVTHH.AddValueToHashtable(hashtable, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(hashtable, "MA_MAUHDON", txtMA_MAUHDON.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(hashtable, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(hashtable, "NGAY_CTGS", (!txtNgayCTGS.isTextNull) ? (object)txtNgayCTGS.GetValue2() : null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
			UtilVTHH.AddValueToHashtable(hashtable, "NGAY_HT", (!txtNgayHT.isTextNull) ? (object)txtNgayHT.GetValue2() : null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
			UtilVTHH.AddValueToHashtable(hashtable, "SO_HDON", txtSoHoaDon.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			// NGAY_HDON gets a date only when the date box is filled and chkTTHoaDon is checked.
			// Otherwise it is stored as null.
			if (txtNgayHoaDon.isTextNull)
			{
				UtilVTHH.AddValueToHashtable(hashtable, "NGAY_HDON", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
			}
			else if (chkTTHoaDon.Checked)
			{
				UtilVTHH.AddValueToHashtable(hashtable, "NGAY_HDON", txtNgayHoaDon.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
			}
			else
			{
				UtilVTHH.AddValueToHashtable(hashtable, "NGAY_HDON", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
			}
			// The column map is created once on the first call and reused by every later call. It
			// pairs each account column with the amount column that supplies SO_TIEN.
			if (_cotSoTienDinhKhoan == null)
			{
				_cotSoTienDinhKhoan = new Dictionary<string, string>();
				_cotSoTienDinhKhoan.Add("TKNO_TVON", "TIEN_VON");
				_cotSoTienDinhKhoan.Add("TKNO_TBAN", "TIEN_BAN");
				_cotSoTienDinhKhoan.Add("TKNO_TNK", "TIENTHUENK");
				_cotSoTienDinhKhoan.Add("TKNO_VAT", "TIEN_THUE");
				_cotSoTienDinhKhoan.Add("TKNO_TTTDB", "TIEN_TTTDB");
				_cotSoTienDinhKhoan.Add("TKNO_CK", "TIEN_CK");
				_cotSoTienDinhKhoan.Add("TKNO_GGIA", "TIEN_GGIA");
				_cotSoTienDinhKhoan.Add("TKNO_LPHI", "TIEN_LPHI");
				_cotSoTienDinhKhoan.Add("TKNO_CPHI", "CPHI_KHAC");
			}
			UtilVTHH.AddValueToHashtable(hashtable, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			// NO_CO stays "N" when the DM_CTUKT lookup throws, which includes the case where no
			// row matches and Rows[0] is out of range.
			string value = "N";
			try
			{
				value = getDataIFS.GetTable("DM_CTUKT", "\"MA_CTU\" = '" + LoaiCTU + "'", new string[] { "NO_CO" }).Rows[0]["NO_CO"].ToString();
			}
			catch
			{
			}
			UtilVTHH.AddValueToHashtable(hashtable, "NO_CO", value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			AddDecimalValueToHashtable(hashtable, "SO_TIEN", row.Cells[_cotSoTienDinhKhoan[colName1]].Value, 0);
			// Each code is added only when it exists in its catalog table. An unknown or empty
			// code leaves its key out of the Hashtable entirely, rather than storing an invalid
			// value.
			if (getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName1].Value))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "TK_NO", row.Cells[colName1].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName2].Value))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "TK_CO", row.Cells[colName2].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			// Single-valued codes are written to both the _NO and _CO keys with the same value.
			if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "DTPN_NO", cbbDTPhapNhan.Text, null, NpgsqlTypes.NpgsqlDbType.Varchar);
				UtilVTHH.AddValueToHashtable(hashtable, "DTPN_CO", cbbDTPhapNhan.Text, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "KMCP_NO", row.Cells["MA_KMCP"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
				UtilVTHH.AddValueToHashtable(hashtable, "KMCP_CO", row.Cells["MA_KMCP"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "DTTH_NO", row.Cells["MA_DTTH"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
				UtilVTHH.AddValueToHashtable(hashtable, "DTTH_CO", row.Cells["MA_DTTH"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "NVON_NO", row.Cells["MA_NVON"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
				UtilVTHH.AddValueToHashtable(hashtable, "NVON_CO", row.Cells["MA_NVON"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "CHUONG_NO", row.Cells["MA_CHUONG"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
				UtilVTHH.AddValueToHashtable(hashtable, "CHUONG_CO", row.Cells["MA_CHUONG"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "PBAN_NO", row.Cells["MA_PBAN"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
				UtilVTHH.AddValueToHashtable(hashtable, "PBAN_CO", row.Cells["MA_PBAN"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			// The grid value may come in "prefix.code" form, as produced by the CASE in
			// GetHDON_NX, so everything up to the first dot is dropped. For example, "12.345"
			// becomes "345". With no dot, IndexOf returns -1 and Substring(0) keeps the whole
			// string.
			string maLoaiKhoan = row.Cells["MA_LOAIKHOAN"].Value.ToString();
			if (maLoaiKhoan.Trim().Length > 0)
			{
				maLoaiKhoan = maLoaiKhoan.Substring(maLoaiKhoan.IndexOf('.') + 1);
			}
			if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", maLoaiKhoan))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "LOAIKHOAN_NO", maLoaiKhoan, null, NpgsqlTypes.NpgsqlDbType.Varchar);
				UtilVTHH.AddValueToHashtable(hashtable, "LOAIKHOAN_CO", maLoaiKhoan, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "CPXD_NO", row.Cells["MA_CPXD"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
				UtilVTHH.AddValueToHashtable(hashtable, "CPXD_CO", row.Cells["MA_CPXD"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "MA_NTE", cbbMaNTE.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			UtilVTHH.AddValueToHashtable(hashtable, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlTypes.NpgsqlDbType.Numeric);
			UtilVTHH.AddValueToHashtable(hashtable, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			UtilVTHH.AddValueToHashtable(hashtable, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
			UtilVTHH.AddValueToHashtable(hashtable, "NHAP_XUAT", _NhapXuat.ToString(), "", NpgsqlTypes.NpgsqlDbType.Varchar);
			if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "MA_PTNX", cbbPTNX.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_KHO", "MA_KHO", cbbKho.Text))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "MA_KHO", cbbKho.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			// A blank unit code is skipped before the catalog lookup, so no query is made for it.
			if (row.Cells["MA_DVT"].Value.ToString().Trim().Length > 0 && getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "MA_DVT", row.Cells["MA_DVT"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			UtilVTHH.AddValueToHashtable(hashtable, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			AddDecimalValueToHashtable(hashtable, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
			AddDecimalValueToHashtable(hashtable, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);
			if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value))
			{
				UtilVTHH.AddValueToHashtable(hashtable, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			// THUE_XUAT and DSOCHUAVAT go in directly through Hashtable.Add, so these keys are
			// present on every call whatever the cell holds.
			hashtable.Add("THUE_XUAT", IFS.ConvertIFS.ToDecimal(row.Cells["THUE_XUAT"].Value));
			hashtable.Add("DSOCHUAVAT", IFS.ConvertIFS.ToDecimal(row.Cells["DSOCHUAVAT"].Value));
			AddDecimalValueToHashtable(hashtable, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);
			if (getDataIFS.IsExits("DM_LHHDV", "MA_LHHDV", row.Cells["MA_LHHDV"].Value))
			{
				hashtable.Add("MA_LHHDV", row.Cells["MA_LHHDV"].Value.ToString());
			}
			UtilVTHH.AddValueToHashtable(hashtable, "MASO_VAT", _MASO_VAT, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			// TRUNG_DK depends on the voucher type and both account codes, each read as a string
			// from the row.
			hashtable.Add("TRUNG_DK", TaiKhoanTrung(LoaiCTU, row.Cells[colName1].Value.ToString(), row.Cells[colName2].Value.ToString()));
			hashtable.Add("DA_DUYET", false);
			UtilVTHH.AddValueToHashtable(hashtable, "CTNX_ID", PrimaryKey, 0, NpgsqlTypes.NpgsqlDbType.Integer);
			// HDNX_ID comes from intKeyHDON_NX_Update when rowUpdate is set, and from
			// intKeyHDON_NX otherwise.
			if (rowUpdate)
			{
				UtilVTHH.AddValueToHashtable(hashtable, "HDNX_ID", intKeyHDON_NX_Update, 0, NpgsqlTypes.NpgsqlDbType.Integer);
			}
			else
			{
				UtilVTHH.AddValueToHashtable(hashtable, "HDNX_ID", intKeyHDON_NX, 0, NpgsqlTypes.NpgsqlDbType.Integer);
			}
			// Pre-increments the field, so every call uses up a new key even when the record is
			// never saved. For example, if the field holds 40, this record gets PR_KEY 41 and the
			// field stays at 41 for the next call.
			UtilVTHH.AddValueToHashtable(hashtable, "PR_KEY", ++intKeySLGOC, 0, NpgsqlTypes.NpgsqlDbType.Integer);
			// When updating, the voucher keeps the user stored on the current left-grid row if
			// that user still exists in USERS. Otherwise, and on every insert, the logged-in user
			// is recorded.
			if (isUpdate)
			{
				if (getDataIFS.IsExits("USERS", "USER_NAME", dgrLeft.CurrentRow.Cells["USER_NAME"].Value))
				{
					UtilVTHH.AddValueToHashtable(hashtable, "USER_NAME", dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString(), "", NpgsqlTypes.NpgsqlDbType.Varchar);
				}
				else
				{
					UtilVTHH.AddValueToHashtable(hashtable, "USER_NAME", frmParent.m_strUser, "", NpgsqlTypes.NpgsqlDbType.Varchar);
				}
			}
			else
			{
				UtilVTHH.AddValueToHashtable(hashtable, "USER_NAME", frmParent.m_strUser, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			// MA_DONVI is added only when a member-unit code is set.
			if (frmParent.m_strMaDVthanhvien.Length > 0)
			{
				hashtable.Add("MA_DONVI", frmParent.m_strMaDVthanhvien);
			}
			return hashtable;
		}
		
		/// <summary>
		/// Writes the last voucher number for a voucher type inside the open transaction and
		/// returns ExecuteQuery's result. Quotes and backslashes in lastCTU are doubled before it
		/// is placed in the literal. When the member-unit code is neither "1" nor empty, the
		/// per-unit DONVI_LAST_CTU row for that unit is updated instead of DM_CTUKT.
		/// </summary>
		private bool UpdateLAST_CTU(object maLoaiCTU, object lastCTU)
		{
			lastCTU = lastCTU.ToString().Replace("'", "''");
			lastCTU = lastCTU.ToString().Replace("\\", "\\\\");
			string sql = "UPDATE \"DM_CTUKT\" SET \"LAST_CTU\" = '" + lastCTU.ToString() + "' WHERE \"MA_CTU\" = '" + QuoteSql(maLoaiCTU) + "'";
			if (!"1".Equals(frmParent.m_strMaDVthanhvien) && !"".Equals(frmParent.m_strMaDVthanhvien))
			{
				sql = "UPDATE \"DONVI_LAST_CTU\" SET \"LAST_CTU\" = '" + lastCTU.ToString() + "' WHERE \"MA_CTU\" = '" + QuoteSql(maLoaiCTU) + "' and \"MA_DONVI\" = '" + QuoteSql(frmParent.m_strMaDVthanhvien) + "'";
			}
			return m_updateData.ExecuteQuery(sql, connection, ref transaction);
		}

		/// <summary>
		/// Removes the voucher header with this PR_KEY, using the shared connection and
		/// transaction.
		/// </summary>
		private bool DeleteCTU_NXHH(object key)
		{
			string tbl = "CTU_NXHH";
			string str = "\"PR_KEY\" = '" + QuoteSql(key) + "'";
			return m_updateData.Delete(tbl, str, connection, ref transaction);
		}
		
		/// <summary>
		/// Removes every detail line whose FR_KEY points to the given voucher key.
		/// </summary>
		private bool DeleteHDON_NX(object frKey)
		{
			string tbl = "HDON_NX";
			string str = "\"FR_KEY\" = '" + QuoteSql(frKey) + "'";
			return m_updateData.Delete(tbl, str, connection, ref transaction);
		}
		
		/// <summary>
		/// Removes every SLGOC row linked to the given CTNX_ID.
		/// </summary>
		private bool DeleteSLGOC(object CTNX_ID)
		{
			string tbl = "SLGOC";
			string str = "\"CTNX_ID\" = '" + QuoteSql(CTNX_ID) + "'";
			return m_updateData.Delete(tbl, str, connection, ref transaction);
		}

		/// <summary>
		/// Loads the detail lines of one voucher by FR_KEY. MA_LOAIKHOAN is returned as
		/// "MA_LOAI.MA_LOAIKHOAN" when MA_LOAI is non-empty, and as the plain code otherwise.
		/// Because of the left join, a line whose code has no DM_LOAIKHOAN match is still returned,
		/// with a null MA_LOAIKHOAN.
		/// </summary>
		private DataTable GetHDON_NX(object prKey)
		{
			string sql = "SELECT \"MA_VTU\", \"TEN_VTU\", \"MA_LOHANG\", \"MA_DVT\", \"MA_DVT1\", \"MA_DVT2\"," + " \"SO_LUONG\", \"SO_LUONG1\", \"SO_LUONG2\"," + " \"DON_GIA1\", \"THANH_TIEN\", \"TIEN_VON\", \"TIEN_BAN\", \"TIEN_HANG\", \"DGIA_VON\", \"GIA_VON\", \"THUEXUATNK\" ," + " \"TIENTHUENK\", \"THUETTDB\", \"TIEN_TTTDB\", \"TYLE_CK\", " + " \"TIEN_CK\", \"MA_THUE\", \"THUE_XUAT\", \"DSOCHUAVAT\", \"TIEN_THUE\", \"CPHI_KHAC\"," + " \"MA_LHHDV\", \"TIEN_GGIA\", \"TIEN_LPHI\", " + " \"TKNO_TVON\", \"TKCO_TVON\", \"TKNO_TBAN\", \"TKCO_TBAN\", \"TKNO_TNK\", \"TKCO_TNK\", \"TKNO_TTTDB\"," + " \"TKCO_TTTDB\", \"TKNO_CK\", \"TKCO_CK\", \"TKNO_VAT\", \"TKCO_VAT\", \"TKNO_GGIA\", \"TKCO_GGIA\"," + " \"TKNO_LPHI\", \"TKCO_LPHI\", \"TKNO_CPHI\", \"TKCO_CPHI\", \"MA_NVON\",\"MA_PBAN\", \"MA_CHUONG\", CASE " + " WHEN \"DM_LOAIKHOAN\".\"MA_LOAI\" <>  '' THEN \"DM_LOAIKHOAN\".\"MA_LOAI\" || '.' || \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" " + " WHEN \"DM_LOAIKHOAN\".\"MA_LOAI\" <> null THEN \"DM_LOAIKHOAN\".\"MA_LOAI\" || '.' || \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\"" + " ELSE \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" END as \"MA_LOAIKHOAN\", \"MA_KMCP\", \"MA_DTTH\", \"MA_CPXD\", \"MA_NVU\", \"FR_KEY\", \"PR_KEY\" " + " FROM \"HDON_NX\" left join \"DM_LOAIKHOAN\" on \"HDON_NX\".\"MA_LOAIKHOAN\" = \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" where \"FR_KEY\" = '" + QuoteSql(prKey) + "'";
			return m_getData.GetDataTableBySql(sql);
		}
		
		/// <summary>
		/// Lists vouchers with no MA_KHO2. TONG_TIEN comes back as an empty text column rather than
		/// a computed sum.
		/// </summary>
		private DataTable GetCTU_NXHH()
		{
			string sql = "SELECT \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"MA_KHO\", '' as \"TONG_TIEN\", \"NHAP_XUAT\", \"XNK\", \"PR_KEY\"" + " FROM \"CTU_NXHH\" where \"MA_KHO2\" IS NULL";
			return m_getData.GetDataTableBySql(sql);
		}
		
		/// <summary>
		/// Same filter as the listing, narrowed to one PR_KEY. TRANGTHAIDUYET is the constant true
		/// for every row.
		/// </summary>
		private DataTable GetCTU_NXHH(object key)
		{
			string sql = "SELECT \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"MA_KHO\", \"MA_KHO2\", '' AS \"TONG_TIEN\", \"DIEN_GIAI\", \"NHAP_XUAT\", \"XNK\"," + " \"MA_DTPN\", cast('t' as boolean) as \"TRANGTHAIDUYET\", \"TK_NO\", \"TK_CO\", \"SOHD_KH\", \"NGAYHD_KH\", \"USER_NAME\", \"PR_KEY\"" + " FROM \"CTU_NXHH\" where \"MA_KHO2\" IS NULL and \"PR_KEY\" = '" + QuoteSql(key) + "'";
			return m_getData.GetDataTableBySql(sql);
		}

		/// <summary>
		/// Reads the unit from the system database through its own connection string, not
		/// m_getData. The first row's code and name are passed by reference to Common.GetDonViMaSo
		/// and the results are written back into that row. A null or empty table is returned
		/// unchanged.
		/// </summary>
		private DataTable GetDonVi(string m_strConDBSYS, object maDonVi)
		{
			string sqlDV = "SELECT \"TEN_DONVI\", \"MASO_DV_SDNS\", \"DIACHI\" AS \"DIACHI_DONVI\", \"TEN_GIAMDOC_TTDV\" as \"THUTRUONGDONVI\", " + "\"KETOAN_TRUONG\", \"TEN_NLB\" AS \"NGUOILAPBIEU\",\"TEN_THUKHO\" as \"THUKHO\" " + " FROM \"DONVI\" " + " where \"MA_DONVI\" = '" + QuoteSql(maDonVi) + "'";
			DataTable dtDonVi = new CGetData(m_strConDBSYS).GetDataTableBySql(sqlDV);
			if (dtDonVi != null && dtDonVi.Rows.Count > 0)
			{
				string maSoDV = dtDonVi.Rows[0]["MASO_DV_SDNS"].ToString();
				string tenDonVi = dtDonVi.Rows[0]["TEN_DONVI"].ToString();
				Common.GetDonViMaSo(ref maSoDV, ref tenDonVi);
				dtDonVi.Rows[0]["MASO_DV_SDNS"] = maSoDV;
				dtDonVi.Rows[0]["TEN_DONVI"] = tenDonVi;
			}
			return dtDonVi;
		}
		
		/// <summary>
		/// Returns the CTGS entries dated in the report year m_strNamBC, with the date as
		/// DD/MM/YYYY text. The table is also kept in dtTableCTGS.
		/// </summary>
		private DataTable GetDM_CTGS()
		{
			string sql = "select \"SO_CTGS\",to_char(\"NGAY_CTGS\",'DD/MM/YYYY') AS \"NGAY_CTGS\",\"TEN_CTGS\" from \"DM_CTGS\" where to_char(\"NGAY_CTGS\",'YYYY') = '" + QuoteSql(frmParent.m_strNamBC) + "'";
			dtTableCTGS = m_getData.GetDataTableBySql(sql);
			return dtTableCTGS;
		}
		
		/// <summary>
		/// The result is stored in the same dtTableCTGS field that GetDM_CTGS uses, replacing its
		/// contents.
		/// </summary>
		private DataTable GetDM_MAUHDON()
		{
			string sql = "select \"MA_MAUHDON\", \"TEN_MAUHDON\" from \"DM_MAUHDON\" order by \"MA_MAUHDON\" ";
			dtTableCTGS = m_getData.GetDataTableBySql(sql);
			return dtTableCTGS;
		}

		/// <summary>
		/// Takes comma-separated account codes and returns matching DM_DTTH rows. The first query
		/// finds rows whose comma-separated MATK_LQ list contains one of the codes, or, for codes
		/// of three or more characters, their first three characters. The second query returns
		/// those rows plus the children of matched top-level rows. Empty input, or no match, falls
		/// back to rows whose PARENT consists only of dots.
		/// </summary>
		private DataTable getDatatableDTTH_ByMA_TK(string strMA_TK)
		{
			if (!strMA_TK.Equals(""))
			{
				string[] arrTK = strMA_TK.Split(',');
				string strPattern = "";
				foreach (string tk in arrTK)
				{
					string maTK = tk.Trim();
					// Four alternatives match the code as the first, a middle, the last or the
					// only element of the list. For example, "3311" also adds the same four for
					// "331". "33" is shorter than three characters, so it gets only its own four.
					maTK = ((maTK.Length < 3) ? $"^{maTK},.+$|^.+,{maTK},.+$|^.+,{maTK}$|^{maTK}$" : $"^{maTK},.+$|^.+,{maTK},.+$|^.+,{maTK}$|^{maTK}$|^{maTK.Substring(0, 3)},.+$|^.+,{maTK.Substring(0, 3)},.+$|^.+,{maTK.Substring(0, 3)}$|^{maTK.Substring(0, 3)}$");
					strPattern = ((!strPattern.Equals("")) ? (strPattern + "|" + maTK) : maTK);
				}
				DataTable dataTable = new DataTable();
				string sql = "SELECT \"MA_DTTH\", \"MATK_LQ\", \"PARENT\" FROM \"DM_DTTH\" WHERE \"MATK_LQ\" ~'{0}' ORDER BY \"MA_DTTH\"";
				sql = string.Format(sql, QuoteSql(strPattern));
				dataTable = m_getData.GetDataTableBySql(sql);
				string strMaDTTH = "";
				string strParent = "";
				foreach (DataRow row in dataTable.Rows)
				{
					// Each matched code becomes an exact ^code$ alternative tested against
					// MA_DTTH.
					strMaDTTH += ((!strMaDTTH.Equals("")) ? string.Format("|^{0}$", row["MA_DTTH"].ToString()) : string.Format("^{0}$", row["MA_DTTH"]));
					// Only rows with an empty PARENT add a ^code\d*$ alternative against PARENT.
					// That pulls in rows whose parent is the code followed only by digits.
					if (row["PARENT"].ToString().Equals(""))
					{
						strParent += ((!strParent.Equals("")) ? string.Format("|^{0}\\d*$", row["MA_DTTH"]) : string.Format("^{0}\\d*$", row["MA_DTTH"]));
					}
				}
				if (!strMaDTTH.Equals(""))
				{
					// {1} is either empty or an "OR" clause, so the WHERE stays valid when no
					// top-level rows matched.
					sql = "SELECT \"MA_DTTH\", \"TEN_DTTH\" FROM \"DM_DTTH\" WHERE ({0} {1})  ORDER BY \"MA_DTTH\"";
					strMaDTTH = string.Format("\"MA_DTTH\" ~'{0}'", QuoteSql(strMaDTTH));
					if (!strParent.Equals(""))
					{
						strParent = string.Format("OR \"PARENT\" ~'{0}'", QuoteSql(strParent));
					}
					sql = string.Format(sql, strMaDTTH, strParent);
					dataTable = m_getData.GetDataTableBySql(sql);
					if (dataTable.Rows.Count <= 0)
					{
						return dataTable;
					}
					return dataTable;
				}
				return m_getData.GetDataTableBySql("SELECT \"MA_DTTH\", \"TEN_DTTH\" FROM \"DM_DTTH\" WHERE \"PARENT\" ~'^\\.+$' ORDER BY \"MA_DTTH\"");
			}
			return m_getData.GetDataTableBySql("SELECT \"MA_DTTH\", \"TEN_DTTH\" FROM \"DM_DTTH\" WHERE \"PARENT\" ~'^\\.+$' ORDER BY \"MA_DTTH\"");
		}

		/// <summary>
		/// Fills the header controls from the saved voucher. A missing voucher resets the form
		/// instead. A date that is empty or fails to parse clears its control.
		/// </summary>
		private void BindControl(object key)
		{
			// Uses getDataIFS.GetCTU_NXHH, not this file's overload. The row it returns must carry
			// NGAY_VAOSO, SO_CTGS, MA_PTNX, MA_NTE, TYGIA_TTE, SERIE_VAT and MA_MAUHDON, none of
			// which the local GetCTU_NXHH(key) query selects.
			DataTable cTU_NXHH = getDataIFS.GetCTU_NXHH(key);
			if (cTU_NXHH.Rows.Count == 0)
			{
				ResetControl1();
			}
			else
			{
				DataRow dataRow = cTU_NXHH.Rows[0];
				cbbKho.Text = dataRow["MA_KHO"].ToString();
				try
				{
					txtNgayNhapXuat.Date_DatabaseType = DateTime.Parse(dataRow["NGAY_CTU"].ToString());
				}
				catch
				{
					txtNgayNhapXuat.Text = "";
				}
				txtSoPhieuXuat.Text = dataRow["SO_CTU"].ToString();
				try
				{
					txtNgayHT.Date_DatabaseType = DateTime.Parse(dataRow["NGAY_VAOSO"].ToString());
				}
				catch
				{
					txtNgayHT.Text = "";
				}
				txtSoCTGS.Text = dataRow["SO_CTGS"].ToString();
				try
				{
					if (dataRow["NGAY_CTGS"].ToString().Length == 0)
					{
						txtNgayCTGS.Text = "";
					}
					else
					{
						txtNgayCTGS.Date_DatabaseType = DateTime.Parse(dataRow["NGAY_CTGS"].ToString());
					}
				}
				catch
				{
					txtNgayCTGS.Text = "";
				}
				txtDienGiai.Text = dataRow["DIEN_GIAI"].ToString();
				cbbDTPhapNhan.Text = dataRow["MA_DTPN"].ToString();
				cbbPTNX.Text = dataRow["MA_PTNX"].ToString();
				// XNK is read as text and converted with ConvertIFS.ToBoolean.
				chkXuatNhapKhau.Checked = IFS.ConvertIFS.ToBoolean(dataRow["XNK"].ToString());
				cbbMaNTE.Text = dataRow["MA_NTE"].ToString();
				// The foreign-currency box is ticked only when a currency code is present and the
				// combo accepts it as valid.
				if (cbbMaNTE.Text.Length > 0 && cbbMaNTE.IsValidate)
				{
					chkNgoaiTe.Checked = true;
				}
				else
				{
					chkNgoaiTe.Checked = false;
				}
				txtTyGiaTT.TextBoxNumber.Value = IFS.ConvertIFS.ToDecimal(dataRow["TYGIA_TTE"].ToString());
				txtSoHoaDon.Text = dataRow["SOHD_KH"].ToString();
				try
				{
					txtNgayHoaDon.Date_DatabaseType = DateTime.Parse(dataRow["NGAYHD_KH"].ToString());
				}
				catch
				{
					txtNgayHoaDon.Text = "";
				}
				txtSoSerieVAT.Text = dataRow["SERIE_VAT"].ToString();
				txtMA_MAUHDON.Text = dataRow["MA_MAUHDON"].ToString();
				// The invoice box follows whether SOHD_KH is non-blank. This matters because
				// GetHtbSLGOC saves NGAY_HDON only while that box is checked.
				if (dataRow["SOHD_KH"].ToString().Trim().Length == 0)
				{
					chkTTHoaDon.Checked = false;
				}
				else
				{
					chkTTHoaDon.Checked = true;
				}
				// TinhTong runs after the detail grid has been rebound for this voucher.
				dgrChiTiet_Bind(key);
				TinhTong();
			}
		}
	}
}
