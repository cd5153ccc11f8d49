/*
 * Builds and reads the database rows behind the purchase-receipt form. GetHtbSLGOC turns the
 * header controls plus one detail grid row into a column-to-value Hashtable for an SLGOC ledger
 * entry, adding each catalogue code only when it exists in its catalogue table. The delete helpers
 * and UpdateLAST_CTU run on the shared connection and transaction fields, passed by ref, so the
 * caller must open that transaction first and commit or roll it back afterwards. The Get* methods
 * fill tables for headers, detail lines, unit data and lookups, and BindControl copies a stored
 * header back into the controls before binding the detail grid. GetHtbSLGOC advances intKeySLGOC
 * on every call and fills _cotSoTienDinhKhoan once, on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using IFS;
using IFS.Data;
using IFS2008_Controls;
using IFS2008_Util;
using IFS.Util;
using VTHH;
using Npgsql;

using System.CodeDom;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace VTHH
{
    public partial class frmNhapMua : VTHH.frmCNCT_VTHH_Parent
    {
        #region Ghi Loi vao  SLGOC
        /// <summary>
        /// Returns the SLGOC values for one posting of a detail row. colName1 names the
        /// debit-account column and colName2 the credit-account column. colName1 must be a key of
        /// _cotSoTienDinhKhoan, or the lookup for SO_TIEN throws KeyNotFoundException. Codes
        /// missing from their catalogue leave their key out of the table instead of storing the raw
        /// text.
        /// </summary>
        private Hashtable GetHtbSLGOC(DataGridViewRow row, string colName1, string colName2)
        {
            Hashtable htb = new Hashtable();
            UtilVTHH.AddValueToHashtable(htb, "MA_CTU", LoaiCTU, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_MAUHDON", txtMA_MAUHDON.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // A blank date control gives null here, so GetValue2 is never called on an empty
            // NGAY_CTGS or NGAY_HT box.
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTGS", (txtNgayCTGS.isTextNull == true) ? null : txtNgayCTGS.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_HT", (txtNgayHT.isTextNull == true) ? null : txtNgayHT.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_HDON", txtSoHoaDon.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // NGAY_HDON is set from the control only when a date is entered and chkTTHoaDon is
            // ticked; every other case stores null. NGAYHD_KH further down reads the same control
            // without this check.
            if (txtNgayHoaDon.isTextNull == true)
                UtilVTHH.AddValueToHashtable(htb, "NGAY_HDON", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            else
            {
                if (chkTTHoaDon.Checked)
                    UtilVTHH.AddValueToHashtable(htb, "NGAY_HDON", txtNgayHoaDon.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
                else
                    UtilVTHH.AddValueToHashtable(htb, "NGAY_HDON", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            }

            // Built once per form instance and reused on later calls. It maps each debit-account
            // column of the row to the amount column on the same row that holds the money for that
            // posting.
            if (_cotSoTienDinhKhoan == null)
            {
                //join voi ten field trong CTU_YC de lay gia tri can thiet.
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

            UtilVTHH.AddValueToHashtable(htb, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);

            // "N" is kept if the DM_CTUKT lookup fails for any reason. That includes no row for
            // LoaiCTU, where Rows[0] throws and the empty catch swallows it.
            string NO_CO = "N";
            try
            {
                NO_CO = getDataIFS.GetTable("DM_CTUKT", @"""MA_CTU"" = '" + LoaiCTU + "'", "NO_CO").Rows[0]["NO_CO"].ToString();
            }
            catch
            {
            }

            UtilVTHH.AddValueToHashtable(htb, "NO_CO", NO_CO, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // The amount comes from the column paired with colName1. For example, colName1
            // "TKNO_VAT" reads the row's TIEN_THUE cell, and "TKNO_CPHI" reads CPHI_KHAC.
            AddDecimalValueToHashtable(htb, "SO_TIEN", row.Cells[_cotSoTienDinhKhoan[colName1]].Value);

            // Debit and credit accounts are checked separately against DM_TK, so an entry can
            // carry one side and lack the other.
            if (getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName1].Value) == true)
                UtilVTHH.AddValueToHashtable(htb, "TK_NO", row.Cells[colName1].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName2].Value) == true)
                UtilVTHH.AddValueToHashtable(htb, "TK_CO", row.Cells[colName2].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);

            // One legal-entity code from the header fills both the debit and the credit side.
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text) == true)
            {
                UtilVTHH.AddValueToHashtable(htb, "DTPN_NO", cbbDTPhapNhan.Text, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "DTPN_CO", cbbDTPhapNhan.Text, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            // Each analysis code below is read from the row, checked in its own catalogue, and
            // written to matching _NO and _CO keys with the same value.
            if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value) == true)
            {
                UtilVTHH.AddValueToHashtable(htb, "KMCP_NO", row.Cells["MA_KMCP"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "KMCP_CO", row.Cells["MA_KMCP"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value) == true)
            {
                UtilVTHH.AddValueToHashtable(htb, "DTTH_NO", row.Cells["MA_DTTH"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "DTTH_CO", row.Cells["MA_DTTH"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value) == true)
            {
                UtilVTHH.AddValueToHashtable(htb, "NVON_NO", row.Cells["MA_NVON"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "NVON_CO", row.Cells["MA_NVON"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value) == true)
            {
                UtilVTHH.AddValueToHashtable(htb, "CHUONG_NO", row.Cells["MA_CHUONG"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "CHUONG_CO", row.Cells["MA_CHUONG"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value) == true)
            {
                UtilVTHH.AddValueToHashtable(htb, "PBAN_NO", row.Cells["MA_PBAN"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "PBAN_CO", row.Cells["MA_PBAN"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            // The grid shows this code as "MA_LOAI.MA_LOAIKHOAN" (see GetHDON_NX), so the text
            // after the first dot is kept. "01.123" becomes "123". With no dot, IndexOf returns
            // -1, +1 gives 0, and the whole string stays.
            string maLoaiKhoan = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            if (maLoaiKhoan.Trim().Length > 0)
            {
                maLoaiKhoan = maLoaiKhoan.Substring(maLoaiKhoan.IndexOf('.') + 1);
            }
            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", maLoaiKhoan) == true)
            {
                UtilVTHH.AddValueToHashtable(htb, "LOAIKHOAN_NO", maLoaiKhoan, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "LOAIKHOAN_CO", maLoaiKhoan, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value) == true)
            {
                UtilVTHH.AddValueToHashtable(htb, "CPXD_NO", row.Cells["MA_CPXD"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "CPXD_CO", row.Cells["MA_CPXD"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value) == true)
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }


            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text) == true)
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_NTE", cbbMaNTE.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            // The exchange rate is stored even when MA_NTE was left out because the currency code
            // is not in DM_TTE.
            UtilVTHH.AddValueToHashtable(htb, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlTypes.NpgsqlDbType.Numeric);

            // SOHD_KH repeats the invoice number already stored as SO_HDON, from the same text
            // box.
            UtilVTHH.AddValueToHashtable(htb, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "NHAP_XUAT", _NhapXuat.ToString(), "", NpgsqlTypes.NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text) == true)
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", cbbPTNX.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_KHO", "MA_KHO", cbbKho.Text) == true)
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_KHO", cbbKho.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value) == true)
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            // A blank unit code skips the DM_DVT lookup entirely, and MA_DVT is then absent.
            if (row.Cells["MA_DVT"].Value.ToString().Trim().Length > 0)
                if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value) == true)
                {
                    UtilVTHH.AddValueToHashtable(htb, "MA_DVT", row.Cells["MA_DVT"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                }

            UtilVTHH.AddValueToHashtable(htb, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);

            AddDecimalValueToHashtable(htb, "SO_LUONG", row.Cells["SO_LUONG"].Value);
            AddDecimalValueToHashtable(htb, "TIEN_HANG", row.Cells["TIEN_HANG"].Value);


            if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value) == true)
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            // THUE_XUAT and DSOCHUAVAT go straight into the table through the ToDecimal extension
            // instead of through the helper methods used for the other amounts.
            htb.Add("THUE_XUAT", row.Cells["THUE_XUAT"].Value.ToDecimal());

            htb.Add("DSOCHUAVAT", row.Cells["DSOCHUAVAT"].Value.ToDecimal());
            AddDecimalValueToHashtable(htb, "TIEN_THUE", row.Cells["TIEN_THUE"].Value);


            if (getDataIFS.IsExits("DM_LHHDV", "MA_LHHDV", row.Cells["MA_LHHDV"].Value) == true)
            {
                htb.Add("MA_LHHDV", row.Cells["MA_LHHDV"].Value.ToString());
            }

            UtilVTHH.AddValueToHashtable(htb, "MASO_VAT", _MASO_VAT, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // TRUNG_DK takes whatever TaiKhoanTrung returns for the document type and the row's
            // two account codes.
            htb.Add("TRUNG_DK", TaiKhoanTrung(LoaiCTU, row.Cells[colName1].Value.ToString(), row.Cells[colName2].Value.ToString()));
            htb.Add("DA_DUYET", DA_DUYET);


            UtilVTHH.AddValueToHashtable(htb, "CTNX_ID", this.LookupKey, 0, NpgsqlTypes.NpgsqlDbType.Integer);
            // rowUpdate selects which detail key the entry links to: intKeyHDON_NX_Update when a
            // row is being updated, otherwise intKeyHDON_NX.
            if (this.rowUpdate)
            {
                UtilVTHH.AddValueToHashtable(htb, "HDNX_ID", intKeyHDON_NX_Update, 0, NpgsqlTypes.NpgsqlDbType.Integer);
            }
            else
                UtilVTHH.AddValueToHashtable(htb, "HDNX_ID", intKeyHDON_NX, 0, NpgsqlTypes.NpgsqlDbType.Integer);
            // Pre-increment, so each call uses the next key and leaves the field equal to it. If
            // intKeySLGOC is 100, this entry gets 101 and the next call gets 102. The caller must
            // seed the field before the first call.
            UtilVTHH.AddValueToHashtable(htb, "PR_KEY", ++intKeySLGOC, 0, NpgsqlTypes.NpgsqlDbType.Integer);
            // When editing, the user who entered the document is kept if the selected dgrLeft row
            // names a user found in USERS; otherwise the current login is written. This branch
            // needs dgrLeft.CurrentRow to be non-null.
            if (this.isUpdate)
            {
                if (getDataIFS.IsExits("USERS", "USER_NAME", dgrLeft.CurrentRow.Cells["USER_NAME"].Value) == true)
                    UtilVTHH.AddValueToHashtable(htb, "USER_NAME", dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString(), "", NpgsqlTypes.NpgsqlDbType.Varchar);//Update nguoi nhap phieu
                else
                    UtilVTHH.AddValueToHashtable(htb, "USER_NAME", IFS2008_Controls.frmParent.m_strUser, "", NpgsqlTypes.NpgsqlDbType.Varchar);//Update nguoi nhap phieu
            }
            else
                UtilVTHH.AddValueToHashtable(htb, "USER_NAME", IFS2008_Controls.frmParent.m_strUser, "", NpgsqlTypes.NpgsqlDbType.Varchar);

            // MA_DONVI is added only when a member-unit code is set, so an empty code leaves the
            // key out.
            if (IFS2008_Controls.frmParent.m_strMaDVthanhvien.Length > 0)
                htb.Add("MA_DONVI", IFS2008_Controls.frmParent.m_strMaDVthanhvien);

            return htb;
        }
        #endregion Ghi Loi vao  SLGOC

        #region Update LAST_CTU
        /// <summary>
        /// Writes lastCTU as the latest number used for document type maLoaiCTU. Single quotes and
        /// backslashes are doubled before the value is embedded, so "A'1" is sent as "A''1". The
        /// result of ExecuteQuery is returned as is.
        /// </summary>
        private bool UpdateLAST_CTU(object maLoaiCTU, object lastCTU)
        {
            lastCTU = lastCTU.ToString().Replace("'", "''");
            lastCTU = lastCTU.ToString().Replace("\\", "\\\\");
            string strSql = "UPDATE \"DM_CTUKT\" SET \"LAST_CTU\" = '" + lastCTU.ToString() + @"' WHERE ""MA_CTU"" = '" + maLoaiCTU.ToString().Replace("'", "''") + "'";
            // For a member unit other than "1", the number is kept per unit in DONVI_LAST_CTU
            // instead of the shared DM_CTUKT row.
            if (IFS2008_Controls.frmParent.m_strMaDVthanhvien != "1" && IFS2008_Controls.frmParent.m_strMaDVthanhvien != "")
            {
                strSql = "UPDATE \"DONVI_LAST_CTU\" SET \"LAST_CTU\" = '" + lastCTU.ToString() + @"' WHERE ""MA_CTU"" = '" + maLoaiCTU.ToString().Replace("'", "''") + "' and \"MA_DONVI\" = '" + IFS2008_Controls.frmParent.m_strMaDVthanhvien.Replace("'", "''") + "'";
            }
            return m_updateData.ExecuteQuery(strSql, connection, ref transaction);
        }
        #endregion

        #region Delete CTU_NXHH
        /// <summary>
        /// Deletes the header row whose PR_KEY equals key, inside the shared transaction.
        /// </summary>
        private bool DeleteCTU_NXHH(object key)
        {
            string tableName = "CTU_NXHH";
            string whereClause = "\"PR_KEY\" = '" + key.ToString().Replace("'", "''") + "'";
            return m_updateData.Delete(tableName, whereClause, connection, ref transaction);
        }

        #endregion

        #region Delete HDON_NX
        /// <summary>
        /// Deletes every detail line whose FR_KEY points at the given header key, inside the shared
        /// transaction.
        /// </summary>
        private bool DeleteHDON_NX(object frKey)
        {
            string tableName = "HDON_NX";
            string whereClause = "\"FR_KEY\" = '" + frKey.ToString().Replace("'", "''") + "'";
            return m_updateData.Delete(tableName, whereClause, connection, ref transaction);
        }
        #endregion

        #region Delete SLGOC
        /// <summary>
        /// Deletes every SLGOC entry for one document. GetHtbSLGOC stores LookupKey in CTNX_ID, so
        /// this removes the entries it built for that key.
        /// </summary>
        private bool DeleteSLGOC(object CTNX_ID)
        {
            string tableName = "SLGOC";
            string whereClause = "\"CTNX_ID\" = '" + CTNX_ID.ToString().Replace("'", "''") + "'";
            return m_updateData.Delete(tableName, whereClause, connection, ref transaction);
        }
        #endregion

        #region Get HDON_NX
        /// <summary>
        /// Reads the detail lines of one header, identified by FR_KEY. The left join keeps lines
        /// with no matching DM_LOAIKHOAN row; those lines get a null MA_LOAIKHOAN from the ELSE
        /// branch.
        /// </summary>
        private DataTable GetHDON_NX(object prKey)
        {

            string strSql = "SELECT \"MA_VTU\", \"TEN_VTU\", \"MA_LOHANG\", \"MA_DVT\", \"MA_DVT1\", \"MA_DVT2\",";
            strSql += "\"SO_LUONG\", \"SO_LUONG1\", \"SO_LUONG2\", \"DON_GIA1\", \"THANH_TIEN\", ";
            strSql += "\"TIEN_BAN\", \"TIEN_HANG\", \"DGIA_VON\", \"GIA_VON\", \"THUEXUATNK\" ,\"TIENTHUENK\", ";
            strSql += "\"THUETTDB\", \"TIEN_TTTDB\", \"TYLE_CK\", \"TIEN_CK\", \"MA_THUE\", \"THUE_XUAT\", ";
            strSql += "\"DSOCHUAVAT\", \"TIEN_THUE\", \"CPHI_KHAC\", \"TIEN_VON\", \"MA_LHHDV\", ";
            strSql += "\"TIEN_GGIA\", \"TIEN_LPHI\", \"TKNO_TVON\", \"TKCO_TVON\", \"TKNO_TBAN\", \"TKCO_TBAN\", \"TKNO_TNK\", \"TKCO_TNK\", ";
            strSql += "\"TKNO_TTTDB\", \"TKCO_TTTDB\", \"TKNO_CK\", \"TKCO_CK\", \"TKNO_VAT\", \"TKCO_VAT\", ";
            strSql += "\"TKNO_GGIA\", \"TKCO_GGIA\", \"TKNO_LPHI\", \"TKCO_LPHI\", \"TKNO_CPHI\", \"TKCO_CPHI\", ";
            strSql += "\"MA_NVON\", \"MA_PBAN\", \"MA_CHUONG\", ";
            // A non-empty MA_LOAI gives the combined "MA_LOAI.MA_LOAIKHOAN" form, which
            // GetHtbSLGOC later strips back to the part after the dot. An empty or null MA_LOAI
            // falls through to the plain code.
            strSql += @"CASE ";
            strSql += @" WHEN ""DM_LOAIKHOAN"".""MA_LOAI"" <>  '' THEN ""DM_LOAIKHOAN"".""MA_LOAI"" || '.' || ""DM_LOAIKHOAN"".""MA_LOAIKHOAN""";
            strSql += @" WHEN ""DM_LOAIKHOAN"".""MA_LOAI"" <> null THEN ""DM_LOAIKHOAN"".""MA_LOAI"" || '.' || ""DM_LOAIKHOAN"".""MA_LOAIKHOAN""";
            strSql += @" ELSE ""DM_LOAIKHOAN"".""MA_LOAIKHOAN"" END as ""MA_LOAIKHOAN"", ";
            strSql += "\"MA_KMCP\", \"MA_DTTH\", \"MA_CPXD\", \"MA_NVU\", \"FR_KEY\", \"PR_KEY\" ";
            strSql += "FROM \"HDON_NX\" ";
            strSql += "left join \"DM_LOAIKHOAN\" on \"HDON_NX\".\"MA_LOAIKHOAN\" = \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" ";
            strSql += "where \"FR_KEY\" = '" + prKey.ToString().Replace("'", "''") + "'";

            return m_getData.GetDataTableBySql(strSql);
        }
        #endregion

        #region Get CTU_NXHH

        /// <summary>
        /// Lists headers that have no second warehouse (MA_KHO2 IS NULL). TONG_TIEN comes back as
        /// an empty text column, not a computed total.
        /// </summary>
        private DataTable GetCTU_NXHH()
        {
            string strSql = "SELECT \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"MA_KHO\", '' as \"TONG_TIEN\", \"NHAP_XUAT\", \"XNK\", \"MA_DTPN\", \"TRANGTHAIDUYET\", \"PR_KEY\" FROM \"CTU_NXHH\" where \"MA_KHO2\" IS NULL";

            return m_getData.GetDataTableBySql(strSql);
        }

        /// <summary>
        /// Reads one header by PR_KEY under the same MA_KHO2 filter. TRANGTHAIDUYET is returned as
        /// the constant true for every row, not read from the table.
        /// </summary>
        private DataTable GetCTU_NXHH(object key)
        {
            string strSql = "SELECT \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"MA_KHO\", \"MA_KHO2\", '' AS \"TONG_TIEN\", \"DIEN_GIAI\", \"NHAP_XUAT\", \"XNK\", \"MA_DTPN\", cast('t' as boolean) as \"TRANGTHAIDUYET\", \"TK_NO\", \"TK_CO\", \"SOHD_KH\", \"NGAYHD_KH\", \"USER_NAME\", \"PR_KEY\" FROM \"CTU_NXHH\" where \"MA_KHO2\" IS NULL and \"PR_KEY\" = '" + key.ToString().Replace("'", "''") + "'";

            return m_getData.GetDataTableBySql(strSql);
        }
        #endregion

        #region Get Don Vi
        /// <summary>
        /// Queries the DONVI table through a separate connection string, not through m_getData.
        /// Common.GetDonViMaSo receives the first row's code and name by ref, and whatever it
        /// leaves in them is written back into that row. A null or empty result is returned
        /// unchanged.
        /// </summary>
        private DataTable GetDonVi(string m_strConDBSYS, object maDonVi)
        {
            string strSql = "SELECT \"TEN_DONVI\", \"MASO_DV_SDNS\", \"DIACHI\" AS \"DIACHI_DONVI\", \"TEN_GIAMDOC_TTDV\" as \"THUTRUONGDONVI\", \"KETOAN_TRUONG\", \"TEN_NLB\" AS \"NGUOILAPBIEU\",\"TEN_THUKHO\" as \"THUKHO\" ";
            strSql += " FROM \"DONVI\" ";
            strSql += " where \"MA_DONVI\" = '" + maDonVi.ToString().Replace("'", "''") + "'";
            DataTable dt = new IFS2008_DataAccess.CGetData(m_strConDBSYS).GetDataTableBySql(strSql);
            if(dt != null && dt.Rows.Count > 0)
            {
                string maDV = dt.Rows[0]["MASO_DV_SDNS"].ToString();
                string tenDV = dt.Rows[0]["TEN_DONVI"].ToString();
                Common.GetDonViMaSo(ref maDV, ref tenDV);
                dt.Rows[0]["MASO_DV_SDNS"] = maDV;
                dt.Rows[0]["TEN_DONVI"] = tenDV;
            }
            return dt;
        }
        #endregion

        #region Get CTGS
        /// <summary>
        /// Returns the CTGS vouchers whose NGAY_CTGS year equals the report year m_strNamBC, with
        /// the date formatted as DD/MM/YYYY text. The result is also kept in dtTableCTGS.
        /// </summary>
        private DataTable GetDM_CTGS()
        {
            string strSql = "select \"SO_CTGS\",to_char(\"NGAY_CTGS\",'DD/MM/YYYY') AS \"NGAY_CTGS\",\"TEN_CTGS\" from \"DM_CTGS\" where to_char(\"NGAY_CTGS\",'YYYY') = '" + IFS2008_Controls.frmParent.m_strNamBC.Replace("'", "''") + "'";
            dtTableCTGS = m_getData.GetDataTableBySql(strSql);
            return dtTableCTGS;
        }
        #endregion

        #region Get DM_MAUHDON
        /// <summary>
        /// Also assigns dtTableCTGS, so after both lookups the field holds whichever of this method
        /// and GetDM_CTGS ran last.
        /// </summary>
        private DataTable GetDM_MAUHDON()
        {
            string strSql = "select \"MA_MAUHDON\", \"TEN_MAUHDON\" from \"DM_MAUHDON\" order by \"MA_MAUHDON\" ";
            dtTableCTGS = m_getData.GetDataTableBySql(strSql);
            return dtTableCTGS;
        }
        #endregion
        /// <summary>
        /// Returns the DM_DTTH rows linked to a comma-separated list of account codes.
        /// Related-account lists in MATK_LQ are matched by regular expression, then the matches and
        /// the children of matching root rows are loaded. An empty list, or no match at all, falls
        /// back to the rows whose PARENT is made only of dots.
        /// </summary>
        private DataTable getDatatableDTTH_ByMA_TK(string strMA_TK)
        {
            if (!strMA_TK.Equals(""))
            {
                string[] arrTK = strMA_TK.Split(',');
                string strPattern = "";
                foreach (string tk in arrTK)
                {
                    string ma_tk = tk.Trim();
                    // The four alternatives match the code as the only, first, middle or last
                    // element of a comma list. A code of three or more characters also matches its
                    // first three characters: "1121" adds the same four patterns for "112". A code
                    // like "33" gets only its own four.
                    ma_tk = (ma_tk.Length < 3) ? string.Format(@"^{0},.+$|^.+,{0},.+$|^.+,{0}$|^{0}$", ma_tk) : string.Format(@"^{0},.+$|^.+,{0},.+$|^.+,{0}$|^{0}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$|^{1}$", ma_tk, ma_tk.Substring(0, 3));
                    // Patterns for all codes are joined with "|", so a row matches if any code
                    // matches.
                    strPattern += strPattern.Equals("") ? ma_tk : "|" + ma_tk;
                }

                DataTable dataTable = new DataTable();

                string strSql = @"SELECT ""MA_DTTH"", ""MATK_LQ"", ""PARENT"" FROM ""DM_DTTH"" WHERE ""MATK_LQ"" ~'{0}' ORDER BY ""MA_DTTH""";
                strSql = string.Format(strSql, strPattern.Replace("'", "''"));

                dataTable = m_getData.GetDataTableBySql(strSql);
                string MA_DTTH = "";
                string PARENT = "";
                foreach (DataRow row in dataTable.Rows)
                {
                    // Builds an exact-match alternative such as "^A01$" for each matched code,
                    // joined with "|".
                    MA_DTTH += !MA_DTTH.Equals("") ? string.Format(@"|^{0}$", row["MA_DTTH"].ToString()) : string.Format(@"^{0}$", row["MA_DTTH"].ToString());
                    if (row["PARENT"].ToString().Equals(""))
                    {
                        // Only root rows, those with an empty PARENT, add a child pattern.
                        // "^A01\d*$" matches a PARENT of A01 followed by digits only.
                        PARENT += !PARENT.Equals("") ? string.Format(@"|^{0}\d*$", row["MA_DTTH"].ToString()) : string.Format(@"^{0}\d*$", row["MA_DTTH"].ToString());
                    }
                }

                if (!MA_DTTH.Equals(""))
                {
                    strSql = @"SELECT ""MA_DTTH"", ""TEN_DTTH"" FROM ""DM_DTTH"" WHERE ({0} {1})  ORDER BY ""MA_DTTH""";

                    MA_DTTH = string.Format(@"""MA_DTTH"" ~'{0}'", MA_DTTH);
                    if (!PARENT.Equals(""))
                    {
                        // The PARENT test is OR-ed in only when some matched row was a root;
                        // otherwise {1} is replaced by an empty string.
                        PARENT = string.Format(@"OR ""PARENT"" ~'{0}'", PARENT);
                    }
                    strSql = string.Format(strSql, MA_DTTH, PARENT);

                    dataTable = m_getData.GetDataTableBySql(strSql);
                    if (dataTable.Rows.Count > 0)
                        return dataTable;
                    else
                    {
                        return dataTable;
                    }
                }
                else
                {
                    // Account codes were given but no DM_DTTH row matched, so the dot-parent
                    // fallback list is returned.
                    strSql = @"SELECT ""MA_DTTH"", ""TEN_DTTH"" FROM ""DM_DTTH"" WHERE ""PARENT"" ~'^\.+$' ORDER BY ""MA_DTTH""";
                    dataTable = m_getData.GetDataTableBySql(strSql);
                    return dataTable;
                }
            }
            else
            {
                // An empty account list goes straight to the same fallback query.
                string strSql = @"SELECT ""MA_DTTH"", ""TEN_DTTH"" FROM ""DM_DTTH"" WHERE ""PARENT"" ~'^\.+$' ORDER BY ""MA_DTTH""";
                DataTable dataTable = m_getData.GetDataTableBySql(strSql);
                return dataTable;
            }
        }
        #region BindControl
        /// <summary>
        /// Loads header key through getDataIFS and fills the header controls from it. A missing
        /// header resets the form with ResetControl1 and binds no details.
        /// </summary>
        private void BindControl(object key)
        {
            DataTable dtHead = getDataIFS.GetCTU_NXHH(key);
            if (dtHead.Rows.Count == 0)
            {
                this.ResetControl1();
                return;
            }
            DataRow row = dtHead.Rows[0];
            cbbKho.Text = row["MA_KHO"].ToString();
            // Unparseable or missing dates clear the control.
            try
            {
                txtNgayNhapXuat.Date_DatabaseType = DateTime.Parse(row["NGAY_CTU"].ToString());
            }
            catch { txtNgayNhapXuat.Text = ""; }
            txtSoPhieuXuat.Text = row["SO_CTU"].ToString();

            try
            {
                txtNgayHT.Date_DatabaseType = DateTime.Parse(row["NGAY_VAOSO"].ToString());
            }
            catch
            {
                txtNgayHT.Text = "";
            }
            txtSoCTGS.Text = row["SO_CTGS"].ToString();
            try
            {
                // An empty NGAY_CTGS is cleared directly instead of relying on the parse failure.
                if (row["NGAY_CTGS"].ToString().Length == 0)
                    txtNgayCTGS.Text = "";
                else
                    txtNgayCTGS.Date_DatabaseType = DateTime.Parse(row["NGAY_CTGS"].ToString());
            }
            catch
            {
                txtNgayCTGS.Text = "";
            }
            txtDienGiai.Text = row["DIEN_GIAI"].ToString();
            cbbDTPhapNhan.Text = row["MA_DTPN"].ToString();
            cbbPTNX.Text = row["MA_PTNX"].ToString();
            chkXuatNhapKhau.Checked = row["XNK"].ToString().ToBoolean();
            cbbMaNTE.Text = row["MA_NTE"].ToString();
            // The foreign-currency box is ticked only when a currency code is present and the
            // combo reports it valid.
            if (cbbMaNTE.Text.Length > 0 && cbbMaNTE.IsValidate)
            {
                chkNgoaiTe.Checked = true;
            }
            else
            {
                chkNgoaiTe.Checked = false;
            }
            // The rate text is turned into a number by the ToDecimal extension before it is set.
            txtTyGiaTT.TextBoxNumber.Value = row["TYGIA_TTE"].ToString().ToDecimal();
            txtSoHoaDon.Text = row["SOHD_KH"].ToString();
            try
            {
                txtNgayHoaDon.Date_DatabaseType = DateTime.Parse(row["NGAYHD_KH"].ToString());
            }
            catch { txtNgayHoaDon.Text = ""; }
            txtSoSerieVAT.Text = row["SERIE_VAT"].ToString();
            txtMA_MAUHDON.Text = row["MA_MAUHDON"].ToString();
            // chkTTHoaDon follows whether an invoice number is stored. GetHtbSLGOC reads this box
            // to decide whether NGAY_HDON is saved.
            if (row["SOHD_KH"].ToString().Trim().Length == 0)
            {
                chkTTHoaDon.Checked = false;
            }
            else
            {
                chkTTHoaDon.Checked = true;
            }
            // TinhTong is called only after dgrChiTiet_Bind has loaded the detail rows for the
            // same key.
            dgrChiTiet_Bind(key);
            TinhTong();
        }
        #endregion
    }
}
