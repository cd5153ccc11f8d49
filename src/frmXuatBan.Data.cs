/*
 * Builds and runs the database work behind a goods-issue (sales) voucher form, in three parts.
 * GetHtbSLGOC turns one detail-grid row and one pair of debit/credit account columns into a
 * Hashtable of column values for an SLGOC posting record. It keeps the intKeySLGOC key counter and
 * a lazily built column map as shared state. The update and delete helpers build SQL by
 * concatenation, doubling single quotes, and run it on the form's shared connection and
 * transaction, so they must be called while that transaction is open. The loaders read header,
 * detail, unit and lookup data, and BindControl copies a stored voucher header into the controls
 * before binding the detail grid and totals.
 */
using System;
using System.Collections;
using IFS;
using IFS.Util;
using System.Data;
using System.Windows.Forms;
using NpgsqlTypes;
using Npgsql;
using System.Collections.Generic;
using IFS.Data;
using IFS2008_Util;
using IFS2008_DataAccess;
using IFS2008_Controls;

namespace VTHH
{
    public partial class frmXuatBan :frmCNCT_VTHH_Parent
    {
        #region method lay du lieu

        /// <summary>
        /// Collects every value for one posting line: header fields from the form controls and
        /// amounts, accounts and analysis codes from the grid row. colName1 must be a key of
        /// _cotSoTienDinhKhoan (a TKNO_ column), because the amount is looked up through it. A
        /// TKCO_ name or any other name throws KeyNotFoundException. Lookup codes are added only
        /// when they exist in their catalog table, so the key for an unknown code is left out of
        /// the Hashtable. Each call advances intKeySLGOC by one.
        /// </summary>
        Hashtable GetHtbSLGOC(DataGridViewRow row, string colName1, string colName2)
        {
            Hashtable htbTable = new Hashtable();

            UtilVTHH.AddValueToHashtable(htbTable, "MA_CTU", LoaiCTU, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbTable, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbTable, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htbTable, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbTable, "MA_MAUHDON", txtMA_MAUHDON.Text, "", NpgsqlDbType.Varchar);            
            UtilVTHH.AddValueToHashtable(htbTable, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbTable, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : txtNgayCTGS.GetValue2(), null, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htbTable, "NGAY_HT", txtNgayHT.isTextNull ? null : txtNgayHT.GetValue2(), null, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htbTable, "SO_HDON", txtSoHoaDon.Text, "", NpgsqlDbType.Varchar);
            // The invoice date is sent only when the date box is filled and chkTTHoaDon is
            // checked. In every other case NGAY_HDON gets null. NGAYHD_KH further down reads the
            // same date box without this check.
            if (txtNgayHoaDon.isTextNull)
            {
                UtilVTHH.AddValueToHashtable(htbTable, "NGAY_HDON", null, null, NpgsqlDbType.TimestampTZ);
            }
            else
            {
                if (chkTTHoaDon.Checked)
                {
                    UtilVTHH.AddValueToHashtable(htbTable, "NGAY_HDON", txtNgayHoaDon.GetValue2(), null, NpgsqlDbType.TimestampTZ);
                }
                else
                {
                    UtilVTHH.AddValueToHashtable(htbTable, "NGAY_HDON", null, null, NpgsqlDbType.TimestampTZ);
                }
            }
			// Built once on first use and kept on the form for later calls. It maps each
			// debit-account column of the grid to the grid column that holds the money amount for
			// that posting. For example, TKNO_VAT maps to TIEN_THUE.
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

            UtilVTHH.AddValueToHashtable(htbTable, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlDbType.Varchar);

			// Defaults to "N". Any failure reading NO_CO from DM_CTUKT is swallowed and keeps that
			// default, including a voucher type with no row, where Rows[0] throws.
			string no_co = "N";
			try
			{
				no_co = getDataIFS.GetTable("DM_CTUKT", "\"MA_CTU\" = '" + LoaiCTU.Replace("'", "''") + "'", new string[] { "NO_CO" }).Rows[0]["NO_CO"].ToString();
			}
			catch
			{
			}
			UtilVTHH.AddValueToHashtable(htbTable, "NO_CO", no_co, "", NpgsqlDbType.Varchar);
			
            // The amount comes from the column paired with the debit column. With colName1 =
            // "TKNO_TBAN", SO_TIEN is taken from the row's TIEN_BAN cell, or 0 per the default
            // argument.
            AddDecimalValueToHashtable(htbTable, "SO_TIEN", row.Cells[_cotSoTienDinhKhoan[colName1]].Value, 0);
			// The debit and credit accounts are checked separately, so one can be present in the
			// record while the other is left out.
			if (getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName1].Value))
			    UtilVTHH.AddValueToHashtable(htbTable, "TK_NO", row.Cells[colName1].Value, null, NpgsqlDbType.Varchar);
			if (getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName2].Value))
			    UtilVTHH.AddValueToHashtable(htbTable, "TK_CO", row.Cells[colName2].Value, null, NpgsqlDbType.Varchar);
			
			// The same legal-entity code from the header combo is written to both the debit and
			// the credit side. The analysis codes below follow the same pattern for each pair.
			if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
            {
                UtilVTHH.AddValueToHashtable(htbTable, "DTPN_NO", cbbDTPhapNhan.Text, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbTable, "DTPN_CO", cbbDTPhapNhan.Text, null, NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbTable, "KMCP_NO", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbTable, "KMCP_CO", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbTable, "DTTH_NO", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbTable, "DTTH_CO", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbTable, "NVON_NO", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbTable, "NVON_CO", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
            }

			if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbTable, "CHUONG_NO", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbTable, "CHUONG_CO", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
            }

			if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbTable, "PBAN_NO", row.Cells["MA_PBAN"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbTable, "PBAN_CO", row.Cells["MA_PBAN"].Value, null, NpgsqlDbType.Varchar);
            }

			// The grid can show the budget item as "MA_LOAI.MA_LOAIKHOAN", which is the form
			// GetHDON_NX builds. Only the part after the first dot is checked and stored. For
			// example, "13.070" becomes "070". A value with no dot is kept whole, because IndexOf
			// returns -1 and Substring(0) is the full string.
			string v_strLoaiKhoan = row.Cells["MA_LOAIKHOAN"].Value.ToString();
			if (v_strLoaiKhoan.Trim().Length > 0)
			{
                v_strLoaiKhoan = v_strLoaiKhoan.Substring(v_strLoaiKhoan.IndexOf('.') + 1);
			}
            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", v_strLoaiKhoan))
            {
                UtilVTHH.AddValueToHashtable(htbTable, "LOAIKHOAN_NO", v_strLoaiKhoan, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbTable, "LOAIKHOAN_CO", v_strLoaiKhoan, null, NpgsqlDbType.Varchar);
            }

			if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbTable, "CPXD_NO", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbTable, "CPXD_CO", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
                UtilVTHH.AddValueToHashtable(htbTable, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlDbType.Varchar);
            
            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
                UtilVTHH.AddValueToHashtable(htbTable, "MA_NTE", cbbMaNTE.Text, "", NpgsqlDbType.Varchar);

            UtilVTHH.AddValueToHashtable(htbTable, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlDbType.Numeric);

            UtilVTHH.AddValueToHashtable(htbTable, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbTable, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);

            UtilVTHH.AddValueToHashtable(htbTable, "NHAP_XUAT", _NhapXuat.ToString(), "", NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
                UtilVTHH.AddValueToHashtable(htbTable, "MA_PTNX", cbbPTNX.Text, "", NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_KHO", "MA_KHO", cbbKho.Text))
                UtilVTHH.AddValueToHashtable(htbTable, "MA_KHO", cbbKho.Text, "", NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
                UtilVTHH.AddValueToHashtable(htbTable, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlDbType.Varchar);
            // An empty unit code is skipped before the catalog lookup runs.
            if (row.Cells["MA_DVT"].Value.ToString().Trim().Length > 0 && getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
                UtilVTHH.AddValueToHashtable(htbTable, "MA_DVT", row.Cells["MA_DVT"].Value, null, NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbTable, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlDbType.Varchar);

            AddDecimalValueToHashtable(htbTable, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
            AddDecimalValueToHashtable(htbTable, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);
            if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value))
                UtilVTHH.AddValueToHashtable(htbTable, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlDbType.Varchar);
            // These two are added with a plain Add and no database type. The raw cell is converted
            // to decimal with ConvertIFS.
            htbTable.Add("THUE_XUAT", IFS.ConvertIFS.ToDecimal(row.Cells["THUE_XUAT"].Value));
            htbTable.Add("DSOCHUAVAT", IFS.ConvertIFS.ToDecimal(row.Cells["DSOCHUAVAT"].Value));
            AddDecimalValueToHashtable(htbTable, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);
            UtilVTHH.AddValueToHashtable(htbTable, "MASO_VAT", _MASO_VAT, "", NpgsqlDbType.Varchar);

			// The flag comes from the voucher type and the debit and credit account codes of this
			// row.
			htbTable.Add("TRUNG_DK", TaiKhoanTrung(LoaiCTU, row.Cells[colName1].Value.ToString(), row.Cells[colName2].Value.ToString()));
            htbTable.Add("DA_DUYET", DA_DUYET);

            //Lien ket
            UtilVTHH.AddValueToHashtable(htbTable, "CTNX_ID", ctnxKey, 0, NpgsqlDbType.Integer);
			// Rows being edited link to intKeyHDON_NX_Update. New rows link to intKeyHDON_NX.
			if (rowUpdate) {
				 UtilVTHH.AddValueToHashtable(htbTable, "HDNX_ID", intKeyHDON_NX_Update, 0, NpgsqlDbType.Integer);}
			else {
				 UtilVTHH.AddValueToHashtable(htbTable, "HDNX_ID", intKeyHDON_NX, 0, NpgsqlDbType.Integer);}

            // Uses a prefix increment, so the counter changes before its value is stored. If
            // intKeySLGOC is 100, this record gets 101 and the field stays at 101 for the next
            // call.
            UtilVTHH.AddValueToHashtable(htbTable, "PR_KEY", ++intKeySLGOC, 0, NpgsqlDbType.Integer);

            // When editing, the voucher keeps its original user from the left grid if that user
            // still exists in USERS. Otherwise, and for new vouchers, the logged-in user is
            // recorded.
            if (isUpdate)
            {
                if (getDataIFS.IsExits("USERS", "USER_NAME", dgrLeft.CurrentRow.Cells["USER_NAME"].Value))
                    UtilVTHH.AddValueToHashtable(htbTable, "USER_NAME", dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString(), "", NpgsqlDbType.Varchar);
                else
                    UtilVTHH.AddValueToHashtable(htbTable, "USER_NAME", IFS2008_Controls.frmParent.m_strUser, "", NpgsqlDbType.Varchar);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(htbTable, "USER_NAME", frmParent.m_strUser, "", NpgsqlDbType.Varchar);
            }

            // MA_DONVI is added only when a member-unit code is set. An empty code leaves the key
            // out.
            if (IFS2008_Controls.frmParent.m_strMaDVthanhvien.Length > 0)
            {
                htbTable.Add("MA_DONVI", IFS2008_Controls.frmParent.m_strMaDVthanhvien);
            }
            return htbTable;
        }

		#region frmXuatBan_Update

		///<summary>
		///Cập nhật số cuối cùng cho loại chứng từ khi kết thúc
		///</summary>
		///<returns>Trả về lỗi update lastCTU khi kết thúc</returns>
		private bool UpdateLAST_CTU(object maLoaiCTU, object lastCTU)
		{
			// The value is escaped for use inside a quoted SQL literal. Single quotes are doubled
			// first, then backslashes are doubled.
			lastCTU = lastCTU.ToString().Replace("'", "''");
			lastCTU = lastCTU.ToString().Replace("\\", "\\\\");
			string strSQL = "UPDATE \"DM_CTUKT\" " +
							"SET \"LAST_CTU\" = '" + lastCTU.ToString() + "' " +
							"WHERE \"MA_CTU\" = '" + maLoaiCTU.ToString().Replace("'", "''") + "'";
			// For a member unit, meaning any code other than "1" or empty, the last number is
			// stored per unit in DONVI_LAST_CTU instead of in DM_CTUKT.
			if (!"1".Equals(frmParent.m_strMaDVthanhvien) && !"".Equals(frmParent.m_strMaDVthanhvien))
			{
				strSQL = "UPDATE \"DONVI_LAST_CTU\" " +
				"SET \"LAST_CTU\" = '" + lastCTU.ToString() + "' " +
				"WHERE \"MA_CTU\" = '" + maLoaiCTU.ToString().Replace("'", "''") + "' and \"MA_DONVI\" = '" + frmParent.m_strMaDVthanhvien.Replace("'", "''") + "'";
			}
			// Runs inside the shared transaction, and the result of ExecuteQuery is returned
			// unchanged.
			return (m_updateData.ExecuteQuery(strSQL, connection, ref transaction));
		}

		///<summary>
		///Xóa CTU_NXHH theo Key
		///</summary>
		///<returns>Trả về lỗi xóa bảng CTU_NXHH</returns>
		private bool DeleteCTU_NXHH(object key)	
		{
			string strTableName = "CTU_NXHH";
			// The key is compared as a quoted text literal, and the delete joins the caller's open
			// transaction.
			string strCondition = "\"PR_KEY\" = '" + key.ToString().Replace("'", "''") + "'";
			return (m_updateData.Delete(strTableName, strCondition, connection, ref transaction));
		}

		///<summary>
		///Xóa bảng HDON_NX
		///</summary>
		///<returns>Trả về lỗi xóa bảng HDON_NX</returns>
		private bool DeleteHDON_NX(object frKey)
		{
			string strTableName = "HDON_NX";
			// Removes every detail line whose FR_KEY points at the given voucher key.
			string strCondition = "\"FR_KEY\" = '" + frKey.ToString().Replace("'", "''") + "'";
			return (m_updateData.Delete(strTableName, strCondition, connection, ref transaction));
		}

		///<summary>
		///Xóa bảng SLGOC
		///</summary>
		///<returns>Trả về lỗi xóa bảng SLGOC</returns>
		private bool DeleteSLGOC(object CTNX_ID)
		{
			string strTableName = "SLGOC";
			// Removes every SLGOC posting record linked to the given voucher through CTNX_ID.
			string strCondition = "\"CTNX_ID\" = '" + CTNX_ID.ToString().Replace("'", "''") + "'";
			return (m_updateData.Delete(strTableName, strCondition, connection, ref transaction));
		}
		#endregion

		#region frmXuatBan_LoadData
		///<summary>
		///Lấy dữ liệu từ câu lệnh select trả về DataTable
		///</summary>
		///<returns>Trả về DataTable hóa đơn xuất/nhập</returns>
        private DataTable GetHDON_NX(object prKey)
        {
            // The left join keeps detail lines that have no matching DM_LOAIKHOAN row. When
            // MA_LOAI is a non-empty string, the CASE returns "MA_LOAI.MA_LOAIKHOAN", and
            // GetHtbSLGOC later strips that prefix.
            string strSQL = "SELECT \"MA_VTU\", \"TEN_VTU\", \"MA_LOHANG\", \"MA_DVT\", \"MA_DVT1\", \"MA_DVT2\",\"SO_LUONG\", " +
                                "\"SO_LUONG1\", \"SO_LUONG2\", \"DON_GIA1\", \"THANH_TIEN\", \"TIEN_VON\", \"TIEN_BAN\", \"TIEN_HANG\", " +
                                "\"DGIA_VON\", \"GIA_VON\", \"THUEXUATNK\" ,\"TIENTHUENK\", \"THUETTDB\", \"TIEN_TTTDB\", \"TYLE_CK\", \"TIEN_CK\", " +
                                "\"MA_THUE\", \"THUE_XUAT\", \"DSOCHUAVAT\", \"TIEN_THUE\", \"CPHI_KHAC\", \"TIEN_GGIA\", \"TIEN_LPHI\", " +
                                "\"TKNO_TVON\", \"TKCO_TVON\", \"TKNO_TBAN\", \"TKCO_TBAN\", \"TKNO_TNK\", \"TKCO_TNK\", \"TKNO_TTTDB\", \"TKCO_TTTDB\", " +
                                "\"TKNO_CK\", \"TKCO_CK\", \"TKNO_VAT\", \"TKCO_VAT\", \"TKNO_GGIA\", \"TKCO_GGIA\", \"TKNO_LPHI\", \"TKCO_LPHI\", \"TKNO_CPHI\", " +
                                "\"TKCO_CPHI\", \"MA_NVON\",\"MA_PBAN\", \"MA_CHUONG\", " +
                                    "CASE " +
                                        " WHEN \"DM_LOAIKHOAN\".\"MA_LOAI\" <>  '' THEN \"DM_LOAIKHOAN\".\"MA_LOAI\" || '.' || \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" " +
                                        " WHEN \"DM_LOAIKHOAN\".\"MA_LOAI\" <> null THEN \"DM_LOAIKHOAN\".\"MA_LOAI\" || '.' || \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" " +
                                        "ELSE " +
                                            "\"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" " +
                                    "END as \"MA_LOAIKHOAN\", " +
                                "\"MA_KMCP\", \"MA_DTTH\", \"MA_CPXD\", \"MA_NVU\", \"FR_KEY\", \"PR_KEY\" " +
                             "FROM \"HDON_NX\" " +
                             "left join \"DM_LOAIKHOAN\" on \"HDON_NX\".\"MA_LOAIKHOAN\" = \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" " +
                             "where \"FR_KEY\" = '" + prKey.ToString().Replace("'", "''") + "'";
            return m_getData.GetDataTableBySql(strSQL);
        }
        
        private DataTable GetCTU_NXHH()
        {
			// TONG_TIEN is an empty placeholder column. Only vouchers with no second warehouse
			// (MA_KHO2 null) are listed.
			string strSQL = "SELECT \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"MA_KHO\", '' as \"TONG_TIEN\", " +
								"\"NHAP_XUAT\", \"XNK\", \"PR_KEY\" FROM \"CTU_NXHH\" where \"MA_KHO2\" IS NULL";
            return m_getData.GetDataTableBySql(strSQL);
        }

        private DataTable GetCTU_NXHH(object key)
        {
			// TRANGTHAIDUYET is a constant true column. The key filter returns at most the rows
			// for one voucher, and only when MA_KHO2 is null.
			string strSQL = "SELECT \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"MA_KHO\", \"MA_KHO2\", '' AS \"TONG_TIEN\", \"DIEN_GIAI\", " +
								"\"NHAP_XUAT\", \"XNK\", \"MA_DTPN\", cast('t' as boolean) as \"TRANGTHAIDUYET\", \"TK_NO\", \"TK_CO\", \"SOHD_KH\", \"NGAYHD_KH\", " +
								"\"USER_NAME\", \"PR_KEY\" " +
							"FROM \"CTU_NXHH\" where \"MA_KHO2\" IS NULL and \"PR_KEY\" = '" + key.ToString().Replace("'", "''") + "'";
            return m_getData.GetDataTableBySql(strSQL);
		}

		private DataTable GetDonVi(string strConDBSYS, object maDonVi)
		{
			string strSQL = "SELECT \"TEN_DONVI\", \"MASO_DV_SDNS\", \"DIACHI\" AS \"DIACHI_DONVI\", \"TEN_GIAMDOC_TTDV\" as \"THUTRUONGDONVI\"" +
					", \"KETOAN_TRUONG\", \"TEN_NLB\" AS \"NGUOILAPBIEU\",\"TEN_THUKHO\" as \"THUKHO\"  " +
				"FROM \"DONVI\"  where \"MA_DONVI\" = '" + maDonVi.ToString().Replace("'", "''") + "'";

        	// Reads from the system database given by strConDBSYS, not the connection behind
        	// m_getData.
        	CGetData cGetData = new CGetData(strConDBSYS);
			// When at least one row comes back, Common.GetDonViMaSo may rewrite the budget code
			// and unit name through its ref arguments, and the results are written back into the
			// first row. A null or empty table is returned untouched.
			DataTable dtb = cGetData.GetDataTableBySql(strSQL);
			if (dtb != null && dtb.Rows.Count > 0)
			{
				string maso_ns = dtb.Rows[0]["MASO_DV_SDNS"].ToString();
				string ten_dv = dtb.Rows[0]["TEN_DONVI"].ToString();
				Common.GetDonViMaSo(ref maso_ns, ref ten_dv);
				dtb.Rows[0]["MASO_DV_SDNS"] = maso_ns;
				dtb.Rows[0]["TEN_DONVI"] = ten_dv;
			}

			return dtb;
		}

        private DataTable GetDM_CTGS()
        {
            // Filters to the report year by comparing the four-digit year text of NGAY_CTGS with
            // frmParent.m_strNamBC. The result is also kept in dtTableCTGS.
            string strSQL = "select " +
                                "\"SO_CTGS\"," +
                                "to_char(\"NGAY_CTGS\",'DD/MM/YYYY') AS \"NGAY_CTGS\"," +
                                "\"TEN_CTGS\" from \"DM_CTGS\" where to_char(\"NGAY_CTGS\",'YYYY') = '" + frmParent.m_strNamBC.Replace("'", "''") + "'";
            this.dtTableCTGS = m_getData.GetDataTableBySql(strSQL);
            return this.dtTableCTGS;
        }

        private DataTable GetDM_MAUHDON()
        {
            string strSQL = "select "+
                                "\"MA_MAUHDON\", " +
                                "\"TEN_MAUHDON\" " +
                            "from \"DM_MAUHDON\" order by \"MA_MAUHDON\" ";
            // Writes the same dtTableCTGS field as GetDM_CTGS, so that field holds whichever of
            // the two tables was loaded last.
            this.dtTableCTGS = m_getData.GetDataTableBySql(strSQL);
            return this.dtTableCTGS;
        }

        /// <summary>
        /// Takes a comma-separated list of account codes and returns the analysis objects (MA_DTTH,
        /// TEN_DTTH) linked to them. It first finds DM_DTTH rows whose comma-separated MATK_LQ
        /// contains a matching code. It then returns those rows plus the children of the matched
        /// top-level rows. When the input is empty or nothing matches, it returns the rows whose
        /// PARENT is made only of dots.
        /// </summary>
        private DataTable getDatatableDTTH_ByMA_TK(string strMA_TK)
        {
            if (!strMA_TK.Equals(""))
            {
                string[] strValueArr = strMA_TK.Split(new char[] { ',' });
                string sTK_KT = "";
                foreach (string sMA_TK in strValueArr)
                {
                    string s_MA_TK = sMA_TK.Trim();

                    // Codes shorter than three characters match only themselves, which also avoids
                    // Substring(0, 3) throwing on them.
                    if (s_MA_TK.Length < 3)
                    {
                        // The four alternatives match the code as the whole list, the first item,
                        // a middle item or the last item of MATK_LQ.
                        s_MA_TK = string.Format("^{0},.+$|^.+,{0},.+$|^.+,{0}$|^{0}$", s_MA_TK);
                    }
                    else
                    {
                        // Longer codes also match their three-character prefix. For example,
                        // "1111" yields alternatives for both "1111" and "111".
                        s_MA_TK = string.Format("^{0},.+$|^.+,{0},.+$|^.+,{0}$|^{0}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$|^{1}$", s_MA_TK, s_MA_TK.Substring(0, 3));
                    }

                    sTK_KT += sTK_KT.Equals("") ? s_MA_TK : "|" + s_MA_TK;
                }

                DataTable dtb = new DataTable();
                string v_strSQL = "SELECT \"MA_DTTH\", \"MATK_LQ\", \"PARENT\" " +
                            "FROM \"DM_DTTH\" " +
                            "WHERE \"MATK_LQ\" ~'{0}' ORDER BY \"MA_DTTH\"";
                // Quotes are doubled only after the regular expression is fully assembled, so the
                // pattern inside the SQL literal stays as built.
                v_strSQL = string.Format(v_strSQL, sTK_KT.Replace("'", "''"));

                dtb = m_getData.GetDataTableBySql(v_strSQL);

                string t_strSQL = "";
                string parent_row = "";

                foreach (DataRow dr in dtb.Rows)
                {
                    // Every matched code becomes an exact-match alternative, for example
                    // "^A01$|^B02$".
                    t_strSQL += !t_strSQL.Equals("") ? string.Format("|^{0}$", dr["MA_DTTH"].ToString()) : string.Format("^{0}$", dr["MA_DTTH"].ToString());
                    if (dr["PARENT"].ToString().Equals(""))
                    {
                        // Matched rows with an empty PARENT also become prefix patterns such as
                        // "^A01\d*$", so rows whose PARENT is that code followed by digits are
                        // included.
                        parent_row += !parent_row.Equals("") ? string.Format("|^{0}\\d*$", dr["MA_DTTH"].ToString()) : string.Format("^{0}\\d*$", dr["MA_DTTH"].ToString());
                    }
                }
                if (!t_strSQL.Equals(""))
                {
                    v_strSQL = "SELECT \"MA_DTTH\", \"TEN_DTTH\" " +
                           "FROM \"DM_DTTH\" " +
                           "WHERE ({0} {1})  ORDER BY \"MA_DTTH\"";

                    t_strSQL = string.Format("\"MA_DTTH\" ~'{0}'", t_strSQL.Replace("'", "''"));

                    if (!parent_row.Equals(""))
                    {
                        parent_row = string.Format("OR \"PARENT\" ~'{0}'", parent_row.Replace("'", "''"));
                    }
                    v_strSQL = string.Format(v_strSQL, t_strSQL, parent_row);
                    dtb = m_getData.GetDataTableBySql(v_strSQL);
                    if (dtb.Rows.Count <= 0)
                    {
                        return dtb;
                    }
                    else
                    {
                        return dtb;
                    }
                }
                // Fallback when no DM_DTTH row matched the accounts.
                string strSQL = "SELECT \"MA_DTTH\", \"TEN_DTTH\" " +
                            "FROM \"DM_DTTH\" " +
                            "WHERE \"PARENT\" ~'^\\.+$' " +
                            "ORDER BY \"MA_DTTH\"";
                return m_getData.GetDataTableBySql(strSQL);
            }
            else
            {

                // Same fallback for an empty account list.
                string strSQL = "SELECT \"MA_DTTH\", \"TEN_DTTH\" " +
                            "FROM \"DM_DTTH\" " +
                            "WHERE \"PARENT\" ~'^\\.+$' " +
                            "ORDER BY \"MA_DTTH\"";
                return m_getData.GetDataTableBySql(strSQL);
            }
        }

        /// <summary>
        /// Fills the header controls from the voucher with the given key, then binds the detail
        /// grid and recomputes totals in that order. It reads columns such as NGAY_VAOSO, SO_CTGS,
        /// MA_PTNX and SUAGIAVON, which the local GetCTU_NXHH(key) overload does not select. For
        /// this reason it loads through getDataIFS.GetCTU_NXHH. When no row is found, the controls
        /// are reset and nothing else is bound.
        /// </summary>
        private void BindControl(object key)
        {
            DataTable dtb = getDataIFS.GetCTU_NXHH(key);
            if (dtb.Rows.Count == 0)
            {
                ResetControl1();
                return;
            }

            DataRow dr = dtb.Rows[0];
            cbbKho.Text = dr["MA_KHO"].ToString();
          
            // An unparsable or empty date clears the control.
            try
            {
                // DateTime.Parse throws on an empty or unparsable value, and the catch turns that
                // into an empty date box.
                txtNgayNhapXuat.Date_DatabaseType = DateTime.Parse(dr["NGAY_CTU"].ToString());
            }
            catch
            {
                txtNgayNhapXuat.Text = "";
            }
            txtSoPhieuXuat.Text = dr["SO_CTU"].ToString();
            try
            {
                txtNgayHT.Date_DatabaseType = DateTime.Parse(dr["NGAY_VAOSO"].ToString());
            }
            catch
            {
                txtNgayHT.Text = "";
            }
           
            txtSoCTGS.Text = dr["SO_CTGS"].ToString();

            try
            {
                // An empty NGAY_CTGS clears the box directly, without going through the exception
                // path.
                if (dr["NGAY_CTGS"].ToString().Length == 0)
                {
                    txtNgayCTGS.Text = "";
                }
                else
                {
                    txtNgayCTGS.Date_DatabaseType = DateTime.Parse(dr["NGAY_CTGS"].ToString());
                }
            }
            catch
            {
                txtNgayCTGS.Text = "";
            }

            txtDienGiai.Text = dr["DIEN_GIAI"].ToString();
            
            cbbDTPhapNhan.Text = dr["MA_DTPN"].ToString();
            cbbPTNX.Text = dr["MA_PTNX"].ToString();
            chkXuatNhapKhau.Checked = IFS.ConvertIFS.ToBoolean(dr["XNK"].ToString());
            chkSUAGIAVON.Checked = IFS.ConvertIFS.ToBoolean(dr["SUAGIAVON"].ToString());
            cbbMaNTE.Text = dr["MA_NTE"].ToString();
            // Foreign currency is switched on only when a currency code is present and the combo
            // accepts it as valid.
            if (cbbMaNTE.Text.Length > 0 && cbbMaNTE.IsValidate)
            {
                chkNgoaiTe.Checked = true;
            }
            else
            {
                chkNgoaiTe.Checked = false;
            }
            txtTyGiaTT.TextBoxNumber.Value = (IFS.ConvertIFS.ToDecimal(dr["TYGIA_TTE"].ToString()));
            
            txtSoHoaDon.Text = dr["SOHD_KH"].ToString();
            
            try
            {
                txtNgayHoaDon.Date_DatabaseType = DateTime.Parse(dr["NGAYHD_KH"].ToString());
            }
            catch
            {
                txtNgayHoaDon.Text = "";
            }
            txtSoSerieVAT.Text = dr["SERIE_VAT"].ToString();
            txtMA_MAUHDON.Text = dr["MA_MAUHDON"].ToString();
            // The invoice flag follows whether a customer invoice number is stored. GetHtbSLGOC
            // saves the invoice date as NGAY_HDON only while this flag is checked.
            if (dr["SOHD_KH"].ToString().Trim().Length == 0)
            {
                chkTTHoaDon.Checked = false;
            }            
            else
            {
                chkTTHoaDon.Checked = true;
            }
            dgrChiTiet_Bind(key);
            this.TinhTong();
        }
       
		#endregion
        #endregion
    }
}
