/*
 * Builds the data side of the form: it assembles a parameter Hashtable for one detail grid row and
 * one account-column pair, reads and deletes rows in tables such as CTU_NXHH, HDON_NX, SLGOC and
 * DM_DTTH with SQL built as text, and fills or locks the form's controls from a stored record.
 * GetHtbSLGOC combines header control values with the given row's cells and checks most codes
 * against their catalogue table before adding them. It takes PR_KEY from the intKeySLGOC counter,
 * so each call uses up one key. Updates and deletes go through m_updateData with the shared
 * connection and transaction fields. Values spliced into SQL text have single quotes and
 * backslashes doubled first.
 */
using IFS;
using IFS.Util;
using IFS2008_Controls;
using IFS2008_DataAccess;
using IFS2008_Util;
using NpgsqlTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace VTHH
{
    /// <summary>
    /// : Ghi giam CCDC
    /// </summary>
    public partial class frmGhiGiamCCDC : frmCNCT_VTHH_Parent
    {
        #region Hashtable
        /// <summary>
        /// Builds one parameter set for a detail row and an account pair: colName1 must be a key of
        /// _cotSoTienDinhKhoan (for example "TKNO_VAT"), and colName2 names the paired account
        /// column. The amount and the description suffix both come from the amount column mapped
        /// from colName1, so "TKNO_VAT" reads SO_TIEN from the row's TIEN_THUE cell and appends
        /// that column's header text.
        /// </summary>
        private Hashtable GetHtbSLGOC(DataGridViewRow row, string colName1, string colName2)
        {
            Hashtable tbl = new Hashtable();
            UtilVTHH.AddValueToHashtable(tbl, "MA_CTU", LoaiCTU, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(tbl, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlDbType.Varchar);
            // The voucher date passes DateTime.Now as the helper's default argument, while the
            // bookkeeping dates below pass null when their box is empty and skip GetValue2
            // entirely.
            UtilVTHH.AddValueToHashtable(tbl, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(tbl, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(tbl, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(tbl, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(tbl, "NGAY_HT", txtNgayHT.isTextNull ? null : (object)txtNgayHT.GetValue2(), null, NpgsqlDbType.TimestampTZ);

            // The account-to-amount column map is built on the first call and reused by every
            // later call on this form.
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
            // The description joins voucher type, voucher number, the user's text and the amount
            // column header with single spaces, e.g. type "A", number "12", text "abc" and header
            // "H" give "A 12 abc H".
            string sDienGiai = this.LoaiCTU + " " + txtSoPhieuXuat.Text + " " + txtDienGiai.Text + " " + dgrChiTiet.Columns[_cotSoTienDinhKhoan[colName1]].HeaderText;
            UtilVTHH.AddValueToHashtable(tbl, "DIEN_GIAI", sDienGiai, "", NpgsqlDbType.Varchar);
            string sNO_CO = "N";
            // NO_CO is read from DM_CTUKT for the current voucher type; if the lookup throws for
            // any reason, including an empty result, the default "N" is kept.
            try { sNO_CO = getDataIFS.GetTable("DM_CTUKT", String.Format(@"""MA_CTU"" = '{0}'", EscapeSql(LoaiCTU)), new string[] { "NO_CO" }).Rows[0]["NO_CO"].ToString(); }
            catch { }
            UtilVTHH.AddValueToHashtable(tbl, "NO_CO", sNO_CO, "", NpgsqlDbType.Varchar);
            // SO_TIEN is the row's value in the amount column picked by colName1, with 0 as the
            // fallback argument.
            this.AddDecimalValueToHashtable(tbl, "SO_TIEN", row.Cells[_cotSoTienDinhKhoan[colName1]].Value, 0);

            // Account "005" is used as TKNB_CO only when that account exists in DM_TK.
            if (getDataIFS.IsExits("DM_TK", "MA_TK", "005"))
            {
                UtilVTHH.AddValueToHashtable(tbl, "TKNB_CO", "005", null, NpgsqlDbType.Varchar);
            }

            // Each code from here on is added only when IsExits finds it in its catalogue table;
            // an unknown code leaves its key out of the table.
            if (getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName1].Value))
            {
                // The debit account is the row's value in colName1 itself, not the amount column
                // it maps to.
                UtilVTHH.AddValueToHashtable(tbl, "TK_NO", row.Cells[colName1].Value, null, NpgsqlDbType.Varchar);
            }
            //MA_TK
            if (getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName2].Value))
            {
                UtilVTHH.AddValueToHashtable(tbl, "TK_CO", row.Cells[colName2].Value, null, NpgsqlDbType.Varchar);
            }

            //MA_DTPN
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
            {
                // The same legal-entity code fills both the NO and CO sides; the KMCP, DTTH, NVON
                // and CHUONG codes below follow the same pattern.
                UtilVTHH.AddValueToHashtable(tbl, "DTPN_NO", cbbDTPhapNhan.Text, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(tbl, "DTPN_CO", cbbDTPhapNhan.Text, null, NpgsqlDbType.Varchar);
            }

            //MA_KMCP
            if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
            {
                UtilVTHH.AddValueToHashtable(tbl, "KMCP_NO", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(tbl, "KMCP_CO", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
            }

            //MA_DTTH
            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
            {
                UtilVTHH.AddValueToHashtable(tbl, "DTTH_NO", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(tbl, "DTTH_CO", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
            }

            //MA_NVON
            if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
            {
                UtilVTHH.AddValueToHashtable(tbl, "NVON_NO", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(tbl, "NVON_CO", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
            }

            //MA_CHUONG
            if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
            {
                UtilVTHH.AddValueToHashtable(tbl, "CHUONG_NO", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(tbl, "CHUONG_CO", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
            }

            //MA_LOAIKHOAN
            string strMaLoaiKhoan = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            // Grid values can carry a "prefix." part, as GetHDON_NX builds them; everything up to
            // the first dot is cut, so "12.345" becomes "345". With no dot IndexOf returns -1 and
            // the whole string is kept.
            if (strMaLoaiKhoan.Trim().Length > 0)
            {
                strMaLoaiKhoan = strMaLoaiKhoan.Substring(strMaLoaiKhoan.IndexOf('.') + 1);
            }
            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", strMaLoaiKhoan))
            {
                UtilVTHH.AddValueToHashtable(tbl, "LOAIKHOAN_NO", strMaLoaiKhoan, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(tbl, "LOAIKHOAN_CO", strMaLoaiKhoan, null, NpgsqlDbType.Varchar);
            }

            //MA_CPXD
            if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
            {
                UtilVTHH.AddValueToHashtable(tbl, "CPXD_NO", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(tbl, "CPXD_CO", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
            }

            //MA_NVU
            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
            {
                UtilVTHH.AddValueToHashtable(tbl, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlDbType.Varchar);
            }

            //MA_NTE
            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
            {
                // The currency code comes from the combo box, not the row, so every row of one
                // voucher gets the same currency.
                UtilVTHH.AddValueToHashtable(tbl, "MA_NTE", cbbMaNTE.Text, "", NpgsqlDbType.Varchar);
            }

            //TYGIA_TTE
            UtilVTHH.AddValueToHashtable(tbl, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlDbType.Numeric);

            //SOHD_KH
            UtilVTHH.AddValueToHashtable(tbl, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlDbType.Varchar);

            //NGAYHD_KH
            UtilVTHH.AddValueToHashtable(tbl, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);

            //NHAP_XUAT
            UtilVTHH.AddValueToHashtable(tbl, "NHAP_XUAT", _NhapXuat.ToString(), "", NpgsqlDbType.Varchar);

            //MA_PTNX
            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
            {
                // Method, warehouse and material codes are each checked against their own
                // catalogue before being added.
                UtilVTHH.AddValueToHashtable(tbl, "MA_PTNX", cbbPTNX.Text, "", NpgsqlDbType.Varchar);
            }

            //MA_KHO
            if (getDataIFS.IsExits("DM_KHO", "MA_KHO", cbbKho.Text))
            {
                UtilVTHH.AddValueToHashtable(tbl, "MA_KHO", cbbKho.Text, "", NpgsqlDbType.Varchar);
            }

            //MA_VTU
            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
            {
                UtilVTHH.AddValueToHashtable(tbl, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlDbType.Varchar);
            }

            //MA_DVT
            if (row.Cells["MA_DVT"].Value.ToString().Trim().Length > 0 && getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
            {
                // Blank unit codes are rejected before the catalogue lookup is made.
                UtilVTHH.AddValueToHashtable(tbl, "MA_DVT", row.Cells["MA_DVT"].Value, null, NpgsqlDbType.Varchar);
            }

            //MA_LOHANG
            UtilVTHH.AddValueToHashtable(tbl, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlDbType.Varchar);

            //SO_LUONG
            this.AddDecimalValueToHashtable(tbl, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);

            //TIEN_HANG
            this.AddDecimalValueToHashtable(tbl, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);

            //MA_THUE
            if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value))
            {
                // THUE_XUAT and DSOCHUAVAT below are added directly with ConvertIFS.ToDecimal
                // instead of the helper.
                UtilVTHH.AddValueToHashtable(tbl, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlDbType.Varchar);
            }

            //THUE_XUAT
            tbl.Add("THUE_XUAT", IFS.ConvertIFS.ToDecimal(row.Cells["THUE_XUAT"].Value));

            //DSOCHUAVAT
            tbl.Add("DSOCHUAVAT", IFS.ConvertIFS.ToDecimal(row.Cells["DSOCHUAVAT"].Value));

            //TIEN_THUE
            this.AddDecimalValueToHashtable(tbl, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);

            //MA_LHHDV
            if (getDataIFS.IsExits("DM_LHHDV", "MA_LHHDV", row.Cells["MA_LHHDV"].Value))
            {
                // MA_LHHDV is stored as a string through a plain Add, only when found in DM_LHHDV.
                tbl.Add("MA_LHHDV", row.Cells["MA_LHHDV"].Value.ToString());
            }

            //MASO_VAT
            UtilVTHH.AddValueToHashtable(tbl, "MASO_VAT", _MASO_VAT, "", NpgsqlDbType.Varchar);

            //TRUNG_DK
            tbl.Add("TRUNG_DK", TaiKhoanTrung(LoaiCTU,
                row.Cells[colName1].Value.ToString(), row.Cells[colName2].Value.ToString()));

            // TRUNG_DK comes from TaiKhoanTrung using the voucher type and both raw account codes;
            // every new set starts with DA_DUYET false.
            tbl.Add("DA_DUYET", false);
            UtilVTHH.AddValueToHashtable(tbl, "CTNX_ID", CtuKey, 0, NpgsqlDbType.Integer);
            UtilVTHH.AddValueToHashtable(tbl, "HDNX_ID", intKeyHDON_NX, 0, NpgsqlDbType.Integer);
            // The counter is incremented before use, so if intKeySLGOC is 41 this set gets PR_KEY
            // 42 and the field stays at 42; calling twice for the same row yields two different
            // keys.
            UtilVTHH.AddValueToHashtable(tbl, "PR_KEY", ++intKeySLGOC, 0, NpgsqlDbType.Integer);

            //USER_NAME
            if (isUpdate)
            {
                // When updating, the author in the left grid's current row is kept if that user
                // still exists in USERS; otherwise, and for every new record, the logged-in user
                // is stored.
                if (getDataIFS.IsExits("USERS", "USER_NAME", dgrLeft.CurrentRow.Cells["USER_NAME"].Value))
                {
                    UtilVTHH.AddValueToHashtable(tbl, "USER_NAME", dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString(), "", NpgsqlDbType.Varchar);
                }
                else
                {
                    UtilVTHH.AddValueToHashtable(tbl, "USER_NAME", frmParent.m_strUser, "", NpgsqlDbType.Varchar);
                }
            }
            else
            {
                UtilVTHH.AddValueToHashtable(tbl, "USER_NAME", frmParent.m_strUser, "", NpgsqlDbType.Varchar);
            }
            // MA_DONVI is added only when a member unit code is set, so the key is absent for an
            // empty code.
            if (frmParent.m_strMaDVthanhvien.Length > 0)
            {
                tbl.Add("MA_DONVI", frmParent.m_strMaDVthanhvien);
            }
            return tbl;
        }

        #endregion

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal by doubling single quotes and
        /// backslashes, e.g. O'a\b becomes O''a\\b; null gives an empty string.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''").Replace(@"\", @"\\");
        }

        //-------  CONNECT TO GOI UPDATE
        private bool UpdateLAST_CTU(object maLoaiCTU, object lastCTU)
        {
            // The same two replacements as EscapeSql are applied inline; lastCTU is converted with
            // ToString, so it is expected to be non-null.
            lastCTU = lastCTU.ToString().Replace("'", "''");
            lastCTU = lastCTU.ToString().Replace(@"\", @"\\");
            string strSQL = @"UPDATE ""DM_CTUKT"" SET ""LAST_CTU"" = '" + lastCTU.ToString() +
                @"' WHERE ""MA_CTU"" = '" + EscapeSql(maLoaiCTU) + "'";
            // When the member unit code is neither "1" nor empty, the per-unit table
            // DONVI_LAST_CTU is updated instead, matched on both MA_CTU and MA_DONVI.
            if (!"1".Equals(frmParent.m_strMaDVthanhvien) && !"".Equals(frmParent.m_strMaDVthanhvien))
            {
                strSQL = @"UPDATE ""DONVI_LAST_CTU"" SET ""LAST_CTU"" = '" + lastCTU.ToString() +
               @"' WHERE ""MA_CTU"" = '" + EscapeSql(maLoaiCTU) + "' and \"MA_DONVI\" = '" + EscapeSql(frmParent.m_strMaDVthanhvien) + "'";
            }
            // Runs inside the shared transaction and returns the executor's success flag.
            return m_updateData.ExecuteQuery(strSQL, connection, ref transaction);
        }
        #region No Transaction
        /// <summary>
        /// Deletes a voucher header by its PR_KEY through the shared connection and transaction.
        /// </summary>
        private bool DeleteCTU_NXHH(object key)
        {
            string table = "CTU_NXHH";
            string where = "\"PR_KEY\" = '" + EscapeSql(key) + "'";
            return m_updateData.Delete(table, where, connection, ref transaction);
        }

        /// <summary>
        /// Deletes every HDON_NX line whose FR_KEY points to the given header key.
        /// </summary>
        private bool DeleteHDON_NX(object frKey)
        {
            string table = "HDON_NX";
            string where = "\"FR_KEY\" = '" + EscapeSql(frKey) + "'";
            return m_updateData.Delete(table, where, connection, ref transaction);
        }

        /// <summary>
        /// Deletes every SLGOC row carrying the given CTNX_ID.
        /// </summary>
        private bool DeleteSLGOC(object CTNX_ID)
        {
            string table = "SLGOC";
            string where = "\"CTNX_ID\" = '" + EscapeSql(CTNX_ID) + "'";
            return m_updateData.Delete(table, where, connection, ref transaction);
        }

        #endregion

        /// <summary>
        /// Returns the detail lines of one header (FR_KEY = prKey) with a left join to
        /// DM_LOAIKHOAN. MA_LOAIKHOAN is returned as "MA_LOAI.MA_LOAIKHOAN" when MA_LOAI is a
        /// non-empty string and as the bare code otherwise, and lines with no catalogue match get a
        /// null code. GetHtbSLGOC later strips this prefix back off.
        /// </summary>
        private DataTable GetHDON_NX(object prKey)
        {
            string sql = @"SELECT ""MA_VTU"", ""TEN_VTU"", ""MA_LOHANG"", ""MA_DVT"", ""MA_DVT1"", ""MA_DVT2""," +
                @"""SO_LUONG"", ""SO_LUONG1"", ""SO_LUONG2"", ""DON_GIA1"", ""THANH_TIEN"", ""TIEN_VON""," +
                @"""TIEN_BAN"", ""TIEN_HANG"", ""DGIA_VON"", ""GIA_VON"", ""THUEXUATNK"" ,""TIENTHUENK""," +
                @"""THUETTDB"", ""TIEN_TTTDB"", ""TYLE_CK"", ""TIEN_CK"", ""MA_THUE"", ""THUE_XUAT""," +
                @"""DSOCHUAVAT"", ""TIEN_THUE"", ""CPHI_KHAC"", ""MA_PBAN"", ""MA_LHHDV"", ""TIEN_GGIA""," +
                @"""TIEN_LPHI"", ""TKNO_TVON"", ""TKCO_TVON"", ""TKNO_TBAN"", ""TKCO_TBAN"", ""TKNO_TNK""," +
                @"""TKCO_TNK"", ""TKNO_TTTDB"", ""TKCO_TTTDB"", ""TKNO_CK"", ""TKCO_CK"", ""TKNO_VAT""," +
                @"""TKCO_VAT"", ""TKNO_GGIA"", ""TKCO_GGIA"", ""TKNO_LPHI"", ""TKCO_LPHI"", ""TKNO_CPHI""," +
                @"""TKCO_CPHI"", ""MA_NVON"", ""MA_CHUONG""," +
                @"CASE " +
                @" WHEN ""DM_LOAIKHOAN"".""MA_LOAI"" <>  '' THEN ""DM_LOAIKHOAN"".""MA_LOAI"" || '.' || ""DM_LOAIKHOAN"".""MA_LOAIKHOAN"""+
                @" WHEN ""DM_LOAIKHOAN"".""MA_LOAI"" <> null THEN ""DM_LOAIKHOAN"".""MA_LOAI"" || '.' || ""DM_LOAIKHOAN"".""MA_LOAIKHOAN"""+
                @" ELSE ""DM_LOAIKHOAN"".""MA_LOAIKHOAN"""+
                @" END as ""MA_LOAIKHOAN"","+
                @"""MA_KMCP"", ""MA_DTTH"", ""MA_CPXD"", ""MA_NVU"", ""FR_KEY"", ""PR_KEY"" FROM ""HDON_NX"" " +
                           @" left join ""DM_LOAIKHOAN"" on ""HDON_NX"".""MA_LOAIKHOAN"" = ""DM_LOAIKHOAN"".""MA_LOAIKHOAN"" " +
                @"where ""FR_KEY"" = '" + EscapeSql(prKey) + "'";
            return m_getData.GetDataTableBySql(sql);
        }

        /// <summary>
        /// Lists every CTU_NXHH header with no MA_KHO2; TONG_TIEN is an empty text column added
        /// only to give the result that column.
        /// </summary>
        private DataTable GetCTU_NXHH()
        {
            string sql = @"SELECT ""MA_CTU"", ""SO_CTU"", ""NGAY_CTU"", ""MA_KHO"", '' as ""TONG_TIEN""," +
                @"""NHAP_XUAT"", ""XNK"", ""PR_KEY"" FROM ""CTU_NXHH"" where ""MA_KHO2"" IS NULL";
            return m_getData.GetDataTableBySql(sql);
        }

        /// <summary>
        /// Reads one header by PR_KEY, again limited to rows without MA_KHO2; TRANGTHAIDUYET is the
        /// constant true, not a stored value.
        /// </summary>
        private DataTable GetCTU_NXHH(object key)
        {
            string sql = @"SELECT ""MA_CTU"", ""SO_CTU"", ""NGAY_CTU"", ""MA_KHO"", ""MA_KHO2"", " +
                @"'' AS ""TONG_TIEN"", ""DIEN_GIAI"", ""NHAP_XUAT"", ""XNK"", ""MA_DTPN"", " +
                @"cast('t' as boolean) as ""TRANGTHAIDUYET"", ""TK_NO"", ""TK_CO"", ""SOHD_KH"", ""NGAYHD_KH"", ""USER_NAME"", ""PR_KEY"" FROM ""CTU_NXHH""" +
                @" where ""MA_KHO2"" IS NULL and " +
                @" ""PR_KEY"" = '" + EscapeSql(key) + "'";
            return m_getData.GetDataTableBySql(sql);
        }

        /// <summary>
        /// Reads the unit's details through its own CGetData on the given connection string,
        /// renaming columns for display. If a table comes back, the first row's code and name are
        /// passed by ref through Common.GetDonViMaSo and the results are written back into that
        /// row.
        /// </summary>
        private DataTable GetDonVi(string m_strConDBSYS, object maDonVi)
        {
            string sql = @"SELECT ""TEN_DONVI"", ""MASO_DV_SDNS"", ""DIACHI"" AS ""DIACHI_DONVI"", ""TEN_GIAMDOC_TTDV"" as ""THUTRUONGDONVI"", ""KETOAN_TRUONG"", ""TEN_NLB"" AS ""NGUOILAPBIEU"",""TEN_THUKHO"" as ""THUKHO""  FROM ""DONVI""  where ""MA_DONVI"" = '" + EscapeSql(maDonVi) + "'";
            DataTable dtbl = (new CGetData(m_strConDBSYS)).GetDataTableBySql(sql);
            if (dtbl != null)
            {
                string maso = dtbl.Rows[0]["MASO_DV_SDNS"].ToString();
                string tendonvi = dtbl.Rows[0]["TEN_DONVI"].ToString();
                Common.GetDonViMaSo(ref maso, ref tendonvi);
                dtbl.Rows[0]["MASO_DV_SDNS"] = maso;
                dtbl.Rows[0]["TEN_DONVI"] = tendonvi;
            }
            return dtbl;
        }

        /// <summary>
        /// Caches the DM_CTGS list in dtTableCTGS on the first call, filtered to the year in
        /// m_strNamBC with dates as DD/MM/YYYY text; later calls return the cached table even if
        /// the year has changed.
        /// </summary>
        private DataTable GetDM_CTGS()
        {
            if (dtTableCTGS == null)
            {
                string sql = @"select ""SO_CTGS"",to_char(""NGAY_CTGS"",'DD/MM/YYYY') AS ""NGAY_CTGS"",""TEN_CTGS"" from ""DM_CTGS"" where to_char(""NGAY_CTGS"",'YYYY') = '" + EscapeSql(frmParent.m_strNamBC) + "'";
                dtTableCTGS = m_getData.GetDataTableBySql(sql);
            }
            return dtTableCTGS;
        }

        /// <summary>
        /// Returns the DTTH cost objects linked to a comma-separated account list through their
        /// MATK_LQ lists, plus the children of any linked top-level object. For "1121, 331", 1121
        /// matches as itself and as 112, and 331 matches as itself, since its three-character
        /// prefix is the same code. An empty list or no linked object returns every row whose
        /// PARENT is only dots.
        /// </summary>
        private DataTable getDatatableDTTH_ByMA_TK(string strMA_TK)
        {
            if (!strMA_TK.Equals(""))
            {
                string[] arrMA_TK = strMA_TK.Split(new char[] { ',' });
                string strMA_DTTH = "";
                for (int i = 0; i < arrMA_TK.Length; i++)
                {
                    string maTK = arrMA_TK[i].Trim();
                    string tk = EscapeSql(maTK);
                    if (maTK.Length < 3)
                    {
                        // The four alternatives match the account as the first, a middle, the
                        // last, or the only item of a comma-separated MATK_LQ value; an item that
                        // only contains the account as part of a longer code does not match.
                        tk = string.Format("^{0},.+$|^.+,{0},.+$|^.+,{0}$|^{0}$", tk);
                    }
                    else
                    {
                        // Accounts of three or more characters also match lists that name their
                        // first three characters, e.g. 1121 also matches 112.
                        tk = string.Format("^{0},.+$|^.+,{0},.+$|^.+,{0}$|^{0}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$|^{1}$", tk, EscapeSql(maTK.Substring(0, 3)));
                    }

                    // The per-account patterns are joined with "|" into a single PostgreSQL regex
                    // used with the ~ operator.
                    strMA_DTTH += (strMA_DTTH.Equals("") ? tk : "|" + tk);
                }

                DataTable dtbDTTH = new DataTable();
                string sSQL = @"SELECT ""MA_DTTH"", ""MATK_LQ"", ""PARENT"" FROM ""DM_DTTH"" WHERE ""MATK_LQ"" ~'{0}' ORDER BY ""MA_DTTH""";
                sSQL = string.Format(sSQL, strMA_DTTH);
                dtbDTTH = m_getData.GetDataTableBySql(sSQL);

                string strMaDTTH = "";
                string strMaParent = "";
                foreach (DataRow R in dtbDTTH.Rows)
                {
                    string maDTTH = EscapeSql(R["MA_DTTH"]);
                    // Each linked code becomes an anchored exact match, e.g. A1 gives ^A1$.
                    strMaDTTH += (!strMaDTTH.Equals("") ? string.Format("|^{0}$", maDTTH) : string.Format("^{0}$", maDTTH));
                    if (R["PARENT"].ToString().Equals(""))
                    {
                        // A linked code with an empty PARENT also yields a PARENT pattern of the
                        // code plus optional digits, so A1 matches PARENT values A1 or A12.
                        strMaParent += (!strMaParent.Equals("") ? string.Format("|^{0}\\d*$", maDTTH) : string.Format("^{0}\\d*$", maDTTH));
                    }
                }
                if (!strMaDTTH.Equals(""))
                {
                    // Exact codes must have a PARENT of one or more dots; children of a
                    // top-level cost object are OR-ed in through PARENT.
                    sSQL = @"SELECT ""MA_DTTH"", ""TEN_DTTH"" FROM ""DM_DTTH"" WHERE ({0} AND ""PARENT"" ~'^\.+$') {1} ORDER BY ""MA_DTTH""";
                    strMaDTTH = string.Format(@"""MA_DTTH"" ~'{0}'", strMaDTTH);
                    if (!strMaParent.Equals(""))
                    {
                        strMaParent = string.Format(@"OR ""PARENT"" ~'{0}'", strMaParent);
                    }
                    // The first placeholder takes the exact-code condition and the second takes
                    // the OR clause, or nothing when no linked object is top-level.
                    sSQL = string.Format(sSQL, strMaDTTH, strMaParent);
                    dtbDTTH = m_getData.GetDataTableBySql(sSQL);
                    return dtbDTTH;
                }
                else
                {
                    // No cost object mentions the accounts, so the full list of rows whose PARENT
                    // is only dots is returned.
                    string sSQLTatCa = @"SELECT ""MA_DTTH"", ""TEN_DTTH"" FROM ""DM_DTTH"" WHERE ""PARENT"" ~'^\.+$' ORDER BY ""MA_DTTH""";
                    return m_getData.GetDataTableBySql(sSQLTatCa);
                }
            }
            else
            {
                // An empty account string skips the MATK_LQ search and returns the same full list.
                string sSQL = @"SELECT ""MA_DTTH"", ""TEN_DTTH"" FROM ""DM_DTTH"" WHERE ""PARENT"" ~'^\.+$' ORDER BY ""MA_DTTH""";
                return m_getData.GetDataTableBySql(sSQL);
            }
        }

        //-------  ON USER INTERFACE
        private void BindControl(object key)
        {
            // Loads one header through getDataIFS; with no row the controls are reset and the grid
            // is left untouched.
            DataTable dtbl = getDataIFS.GetCTU_NXHH(key);
            if (dtbl.Rows.Count == 0)
            {
                ResetControl1();
                return;
            }

            DataRow row = dtbl.Rows[0];
            cbbKho.Text = row["MA_KHO"].ToString();
            // A date that does not parse clears the field.
            try
            {
                txtNgayNhapXuat.Date_DatabaseType = DateTime.Parse(row["NGAY_CTU"].ToString());
            }
            catch { txtNgayNhapXuat.Text = ""; }

            txtSoPhieuXuat.Text = row["SO_CTU"].ToString();
            try
            {
                // The posting-date box is filled from NGAY_VAOSO, not from a column named after
                // the box.
                txtNgayHT.Date_DatabaseType = DateTime.Parse(row["NGAY_VAOSO"].ToString());
            }
            catch { txtNgayHT.Text = ""; }

            txtSoCTGS.Text = row["SO_CTGS"].ToString();
            try
            {
                // An empty NGAY_CTGS clears the box directly instead of relying on a parse
                // failure.
                if (row["NGAY_CTGS"].ToString().Length == 0)
                {
                    txtNgayCTGS.Text = "";
                }
                else
                {
                    txtNgayCTGS.Date_DatabaseType = DateTime.Parse(row["NGAY_CTGS"].ToString());
                }
            }
            catch
            {
                txtNgayCTGS.Text = "";
            }

            txtDienGiai.Text = row["DIEN_GIAI"].ToString();
            cbbDTPhapNhan.Text = row["MA_DTPN"].ToString();
            cbbPTNX.Text = row["MA_PTNX"].ToString();
            chkXuatNhapKhau.Checked = IFS.ConvertIFS.ToBoolean(row["XNK"].ToString());
            cbbMaNTE.Text = row["MA_NTE"].ToString();
            // The foreign-currency box is ticked only when a currency code is present and the
            // combo validates it.
            if (cbbMaNTE.Text.Length > 0 && cbbMaNTE.IsValidate)
            {
                chkNgoaiTe.Checked = true;
            }
            else
            {
                chkNgoaiTe.Checked = false;
            }
            txtTyGiaTT.TextBoxNumber.Value = IFS.ConvertIFS.ToDecimal(row["TYGIA_TTE"].ToString());

            txtSoHoaDon.Text = row["SOHD_KH"].ToString();
            try
            {
                txtNgayHoaDon.Date_DatabaseType = DateTime.Parse(row["NGAYHD_KH"].ToString());
            }
            catch { txtNgayHoaDon.Text = ""; }
            txtSoSerieVAT.Text = row["SERIE_VAT"].ToString();

            // The invoice-info box follows SOHD_KH: ticked when the invoice number is not blank.
            if (row["SOHD_KH"].ToString().Trim().Length == 0)
            {
                chkTTHoaDon.Checked = false;
            }
            else
            {
                chkTTHoaDon.Checked = true;
            }

            // The detail grid is bound after the header fields, and TinhTong runs only once the
            // grid holds the loaded lines.
            dgrChiTiet_Bind(key);

            TinhTong();
        }

        /// <summary>
        /// Passing true locks the header fields, the add and delete buttons and the grid; false
        /// unlocks them.
        /// </summary>
        private void ControlReadOnly(bool b)
        {
            cbbKho.Enabled = !b;
            txtNgayNhapXuat.ReadOnly = b;
            txtSoPhieuXuat.ReadOnly = b;
            txtNgayHT.ReadOnly = b;
            txtSoCTGS.ReadOnly = b;
            txtDienGiai.ReadOnly = b;
            cbbDTPhapNhan.Enabled = !b;
            cbbPTNX.Enabled = !b;
            chkXuatNhapKhau.Enabled = !b;
            btnAdd.Enabled = !b;
            btnDelete.Enabled = !b;
            txtSoHoaDon.ReadOnly = b;
            txtNgayHoaDon.ReadOnly = b;
            txtSoSerieVAT.ReadOnly = b;
            chkNgoaiTe.Enabled = !b;
            // The currency code and both rate boxes are enabled only when the currency box is both
            // ticked and enabled, so locking the form disables them and unlocking leaves them
            // following the tick.
            cbbMaNTE.Enabled = (chkNgoaiTe.Checked && chkNgoaiTe.Enabled ? true : false);
            txtTyGiaHT.Enabled = (chkNgoaiTe.Checked && chkNgoaiTe.Enabled ? true : false);
            txtTyGiaTT.Enabled = (chkNgoaiTe.Checked && chkNgoaiTe.Enabled ? true : false);
            chkTTHoaDon.Enabled = !b;
            dgrChiTiet.ReadOnly = b;
            // The amount columns are set back to read-only after the grid's own setting, so they
            // stay locked even when b is false; this is skipped while the grid has no columns.
            if (dgrChiTiet.Columns.Count > 0)
            {
                ReadOnlyColumns(dgrChiTiet, true, new string[] { "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", "TIEN_THUE",
                  "TIENTHUENK", "TIEN_TTTDB", "TIEN_CK", "GIA_VON" });
            }
        }

    }
}
