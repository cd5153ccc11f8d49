/*
 * Builds and runs the SQL behind the frmXuatKhac form, splicing values into statement text through
 * EscapeSqlValue and running it through m_getData, getDataIFS, m_updateData or a CGetData on a
 * separate connection string. The write helpers (UpdateLAST_CTU and the three Delete methods) all
 * pass the form's connection and transaction fields by ref, so they act inside whatever
 * transaction those fields currently hold. GetHtbSLGOC turns one detail grid row plus the header
 * controls into a column-to-value Hashtable and takes a fresh PR_KEY from intKeySLGOC on every
 * call. BindControl goes the other way: it loads one header row into the controls, then binds the
 * detail grid and runs TinhTong. The remaining methods return catalog lists such as CTGS books,
 * invoice templates and DTTH entries filtered by account codes.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using NpgsqlTypes;
using IFS;
using IFS.Util;
using IFS2008_DataAccess;
using IFS2008_Controls;
using System.Collections.Generic;
using IFS2008_Util;

namespace VTHH
{
    public partial class frmXuatKhac : frmCNCT_VTHH_Parent
    {
        #region Private method

        /// <summary>
        /// Đưa giá trị về dạng an toàn để ghép vào chuỗi SQL
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            // Converts the value to text, then doubles each single quote and each backslash, so a
            // value such as a'b\c becomes a''b\\c. A null value comes back as an empty string. The
            // result is only meant to sit between single quotes in the statements below.
            return Convert.ToString(value).Replace("'", "''").Replace(@"\", @"\\");
        }

        /// <summary>
        /// Collects the column values for one detail row. Header fields come from the form's
        /// controls, amounts and codes come from the row's cells, and colName1 and colName2 name
        /// the debit and credit account columns to use. Most catalog codes are added only after
        /// getDataIFS.IsExits finds them, so an unknown code leaves its key out of the table
        /// instead of storing a bad value. Each call also advances intKeySLGOC.
        /// </summary>
        private Hashtable GetHtbSLGOC(DataGridViewRow row, string colName1, string colName2)
        {
            Hashtable htb = new Hashtable();

            UtilVTHH.AddValueToHashtable(htb, "MA_CTU", LoaiCTU, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);

            UtilVTHH.AddValueToHashtable(htb, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_MAUHDON", txtMA_MAUHDON.Text, "", NpgsqlDbType.Varchar);

            UtilVTHH.AddValueToHashtable(htb, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : txtNgayCTGS.GetValue2(), null, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_HT", txtNgayHT.isTextNull ? null : txtNgayHT.GetValue2(), null, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_HDON", txtSoHoaDon.Text, "", NpgsqlDbType.Varchar);

            // NGAY_HDON gets a real date only when the invoice date box has text and chkTTHoaDon
            // is checked. In both other cases it is stored as null.
            if (txtNgayHoaDon.isTextNull)
            {
                UtilVTHH.AddValueToHashtable(htb, "NGAY_HDON", null, null, NpgsqlDbType.TimestampTZ);
            }
            else if (chkTTHoaDon.Checked)
            {
                UtilVTHH.AddValueToHashtable(htb, "NGAY_HDON", txtNgayHoaDon.GetValue2(), null, NpgsqlDbType.TimestampTZ);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(htb, "NGAY_HDON", null, null, NpgsqlDbType.TimestampTZ);
            }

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

            UtilVTHH.AddValueToHashtable(htb, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlDbType.Varchar);

            //Số tiền
            string noCo = "N";
            // Defaults to "N". Any failure of the lookup, including an empty result where Rows[0]
            // throws, is swallowed and leaves that default in place.
            try
            {
                noCo = getDataIFS.GetTable("DM_CTUKT", @"""MA_CTU"" = '" + EscapeSqlValue(LoaiCTU) + "'", new string[] { "NO_CO" }).Rows[0]["NO_CO"].ToString();
            }
            catch
            {
            }
            UtilVTHH.AddValueToHashtable(htb, "NO_CO", noCo, "", NpgsqlDbType.Varchar);

            // colName1 must be one of the nine keys above. For example, "TKNO_VAT" makes SO_TIEN
            // come from the row's TIEN_THUE cell. Any other name makes the dictionary indexer
            // throw KeyNotFoundException.
            AddDecimalValueToHashtable(htb, "SO_TIEN", row.Cells[_cotSoTienDinhKhoan[colName1]].Value, 0);

            //TK
            bool dataExits = getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName1].Value);
            // TK_NO and TK_CO are each added only when their account code exists in DM_TK, so
            // either key can be missing from the returned table.
            if (dataExits)
            {
                UtilVTHH.AddValueToHashtable(htb, "TK_NO", row.Cells[colName1].Value, null, NpgsqlDbType.Varchar);
            }

            dataExits = getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName2].Value);
            if (dataExits)
            {
                UtilVTHH.AddValueToHashtable(htb, "TK_CO", row.Cells[colName2].Value, null, NpgsqlDbType.Varchar);
            }


            //DTPN
            dataExits = getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text);
            // The same legal-entity code from the combo is written to both the debit side and the
            // credit side.
            if (dataExits)
            {
                UtilVTHH.AddValueToHashtable(htb, "DTPN_NO", cbbDTPhapNhan.Text, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "DTPN_CO", cbbDTPhapNhan.Text, null, NpgsqlDbType.Varchar);
            }

            //KMCP
            dataExits = getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value);
            // From here down, each row-level code (KMCP, DTTH, NVON, CHUONG, PBAN and the rest)
            // follows one pattern: it is checked against its catalog table and then copied to both
            // its _NO and _CO keys.
            if (dataExits)
            {
                UtilVTHH.AddValueToHashtable(htb, "KMCP_NO", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "KMCP_CO", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
            }

            dataExits = getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value);
            if (dataExits)
            {
                UtilVTHH.AddValueToHashtable(htb, "DTTH_NO", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "DTTH_CO", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
            }

            //NVChi
            dataExits = getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value);
            if (dataExits)
            {
                UtilVTHH.AddValueToHashtable(htb, "NVON_NO", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "NVON_CO", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
            }

            //CHUONG
            dataExits = getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value);
            if (dataExits)
            {
                UtilVTHH.AddValueToHashtable(htb, "CHUONG_NO", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "CHUONG_CO", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
            }

            //MA_PBAN
            dataExits = getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value);
            if (dataExits)
            {
                UtilVTHH.AddValueToHashtable(htb, "PBAN_NO", row.Cells["MA_PBAN"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "PBAN_CO", row.Cells["MA_PBAN"].Value, null, NpgsqlDbType.Varchar);
            }

            //MA_LOAIKHOAN
            string loaiKhoan = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            // Cuts everything up to and including the first dot, undoing the MA_LOAI.MA_LOAIKHOAN
            // form that GetHDON_NX builds. "12.345" becomes "345". A value with no dot is kept
            // whole, because IndexOf returns -1 and the cut starts at 0.
            if (loaiKhoan.Trim().Length > 0)
            {
                loaiKhoan = loaiKhoan.Substring(loaiKhoan.IndexOf('.') + 1);
            }
            dataExits = getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", loaiKhoan);
            if (dataExits)
            {
                UtilVTHH.AddValueToHashtable(htb, "LOAIKHOAN_NO", loaiKhoan, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "LOAIKHOAN_CO", loaiKhoan, null, NpgsqlDbType.Varchar);
            }

            //MA_CPXD
            dataExits = getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value);
            if (dataExits)
            {
                UtilVTHH.AddValueToHashtable(htb, "CPXD_NO", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "CPXD_CO", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
            }

            //MA_NVU
            dataExits = getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value);
            if (dataExits)
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlDbType.Varchar);
            }

            //MA_NTE, TYGIA_TTE, SOHD_KH, NGAYHD_KH
            dataExits = getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text);
            if (dataExits)
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_NTE", cbbMaNTE.Text, "", NpgsqlDbType.Varchar);
            }
            // The exchange rate and customer invoice fields are added without a catalog check.
            // Only MA_NTE above depends on DM_TTE.
            UtilVTHH.AddValueToHashtable(htb, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(htb, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);

            UtilVTHH.AddValueToHashtable(htb, "NHAP_XUAT", _NhapXuat.ToString(), "", NpgsqlDbType.Varchar);
            //MA_PTNX
            dataExits = getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text);
            if (dataExits)
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", cbbPTNX.Text, "", NpgsqlDbType.Varchar);
            }

            //MA_KHO
            dataExits = getDataIFS.IsExits("DM_KHO", "MA_KHO", cbbKho.Text);
            if (dataExits)
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_KHO", cbbKho.Text, "", NpgsqlDbType.Varchar);
            }

            //MA_VTU
            dataExits = getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value);
            if (dataExits)
            {
                // MA_VTU is checked against DM_HHOA, which is a different table name from the
                // column being checked.
                UtilVTHH.AddValueToHashtable(htb, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlDbType.Varchar);
            }

            //MA_DVT
            if (row.Cells["MA_DVT"].Value.ToString().Trim().Length > 0 &&
                getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
            {
                // A blank unit code skips the catalog lookup entirely, and MA_DVT is then left out
                // of the table.
                UtilVTHH.AddValueToHashtable(htb, "MA_DVT", row.Cells["MA_DVT"].Value, null, NpgsqlDbType.Varchar);
            }

            //MA_LOHANG
            UtilVTHH.AddValueToHashtable(htb, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlDbType.Varchar);

            AddDecimalValueToHashtable(htb, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
            AddDecimalValueToHashtable(htb, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);

            //MA_THUE
            dataExits = getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value);
            if (dataExits)
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlDbType.Varchar);
            }
            // These two go in through Hashtable.Add directly rather than the helper. Hashtable.Add
            // throws on a duplicate key, so every key in this method must be added exactly once.
            htb.Add("THUE_XUAT", IFS.ConvertIFS.ToDecimal(row.Cells["THUE_XUAT"].Value));
            htb.Add("DSOCHUAVAT", IFS.ConvertIFS.ToDecimal(row.Cells["DSOCHUAVAT"].Value));
            AddDecimalValueToHashtable(htb, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);
            UtilVTHH.AddValueToHashtable(htb, "MASO_VAT", _MASO_VAT, "", NpgsqlDbType.Varchar);
            //TRUNG_DK
            htb.Add("TRUNG_DK", TaiKhoanTrung(LoaiCTU, row.Cells[colName1].Value.ToString(), row.Cells[colName2].Value.ToString()));
            //DA_DUYET
            htb.Add("DA_DUYET", DA_DUYET);

            //PR_KEY
            UtilVTHH.AddValueToHashtable(htb, "CTNX_ID", CtnxId, 0, NpgsqlDbType.Integer);

            // An edited row is linked to intKeyHDON_NX_Update and a new row is linked to
            // intKeyHDON_NX.
            if (rowUpdate == true)
                UtilVTHH.AddValueToHashtable(htb, "HDNX_ID", intKeyHDON_NX_Update, 0, NpgsqlDbType.Integer);
            else
                UtilVTHH.AddValueToHashtable(htb, "HDNX_ID", intKeyHDON_NX, 0, NpgsqlDbType.Integer);

            // Pre-increments the field, so each call takes the next number. With intKeySLGOC at
            // 10, this row gets PR_KEY 11 and the field is left at 11. The counter moves even if
            // the caller later throws the table away.
            UtilVTHH.AddValueToHashtable(htb, "PR_KEY", ++intKeySLGOC, 0, NpgsqlDbType.Integer);
                        
            // In update mode the original author from the selected dgrLeft row is kept if that
            // user still exists in USERS, and the current user is used otherwise. This branch
            // reads dgrLeft.CurrentRow, so a row must be selected there.
            if (isUpdate)
            {
                //UPDATE_BY  
                if (getDataIFS.IsExits("USERS", "USER_NAME", dgrLeft.CurrentRow.Cells["USER_NAME"].Value))
                {
                    UtilVTHH.AddValueToHashtable(htb, "USER_NAME", dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString(), "", NpgsqlDbType.Varchar);
                }
                else
                {
                    UtilVTHH.AddValueToHashtable(htb, "USER_NAME", frmParent.m_strUser, "", NpgsqlDbType.Varchar);
                }                
            }
            else
            {
                //CREATE_BY
                UtilVTHH.AddValueToHashtable(htb, "USER_NAME", frmParent.m_strUser, "", NpgsqlDbType.Varchar);
            }
            //MA_DONVI
            if (frmParent.m_strMaDVthanhvien.Length > 0)
                htb.Add("MA_DONVI", frmParent.m_strMaDVthanhvien);

            // Keys whose catalog check failed are absent, and MA_DONVI is present only for a
            // non-empty member unit code. Code that reads this table has to handle missing keys.
            return htb;
        }

        /// <summary>
        /// Cập nhật bảng DM_CTUKT
        /// Cập nhật số cuối cùng dùng cho chứng từ
        /// </summary>
        /// <param name="maLoaiCTU"></param>
        /// <param name="lastCTU"></param>
        /// <returns></returns>
        private bool UpdateLAST_CTU(object maLoaiCTU, object lastCTU)
        {
            // Escapes lastCTU inline the same way EscapeSqlValue does, so it is not escaped a
            // second time when it is spliced in below.
            lastCTU = lastCTU.ToString().Replace("'", "''");
            lastCTU = lastCTU.ToString().Replace(@"\", @"\\");
            // By default the DM_CTUKT row for the voucher type gets the new last number.
            string sql = @"UPDATE ""DM_CTUKT"" SET ""LAST_CTU"" = '" +
                lastCTU.ToString() + @"' WHERE ""MA_CTU"" = '" +
                EscapeSqlValue(maLoaiCTU) + @"'";
            //thêm them phần thay đổi số chứng từ vào bảng DONVI_LAST_CTU            
            //kiểm tra nếu khác 1 nghĩa là đơn vị thành viên
            if (!"1".Equals(frmParent.m_strMaDVthanhvien) && !"".Equals(frmParent.m_strMaDVthanhvien))
            {
                // When a member unit code is set and is neither empty nor "1", this statement
                // replaces the one above. Only DONVI_LAST_CTU is then updated, limited to that
                // unit, and DM_CTUKT is left untouched.
                sql = @"UPDATE ""DONVI_LAST_CTU"" SET ""LAST_CTU"" = '" + lastCTU.ToString() + @"' WHERE ""MA_CTU"" = '" + EscapeSqlValue(maLoaiCTU) + @"' and ""MA_DONVI"" = '" + EscapeSqlValue(frmParent.m_strMaDVthanhvien) + "'";
            }

            // Runs on the shared connection and transaction fields, the same ones the Delete
            // helpers below use.
            return m_updateData.ExecuteQuery(sql, connection, ref transaction);
        }

        /// <summary>
        /// Each Delete helper removes every row in one table whose key column equals the given
        /// value, compared as a quoted text literal.
        /// </summary>
        private bool DeleteCTU_NXHH(object key)
        {
            string tableName = "CTU_NXHH";
            string condition = @"""PR_KEY"" = '" + EscapeSqlValue(key) + "'";
            return m_updateData.Delete(tableName, condition, connection, ref transaction);
        }

        /// <summary>
        /// Deletes by FR_KEY, so it removes all HDON_NX detail rows that belong to one header key.
        /// </summary>
        private bool DeleteHDON_NX(object frKey)
        {
            string tableName = "HDON_NX";
            string condition = @"""FR_KEY"" = '" + EscapeSqlValue(frKey) + "'";
            return m_updateData.Delete(tableName, condition, connection, ref transaction);
        }

        /// <summary>
        /// Removes all SLGOC rows for one CTNX_ID.
        /// </summary>
        private bool DeleteSLGOC(object CTNX_ID)
        {
            string tableName = "SLGOC";
            string condition = @"""CTNX_ID"" = '" + EscapeSqlValue(CTNX_ID) + "'";
            return m_updateData.Delete(tableName, condition, connection, ref transaction);
        }

        /// <summary>
        /// Lấy về bảng hóa đơn nhập xuất
        /// </summary>
        /// <param name="prKey"></param>
        /// <returns></returns>
        private DataTable GetHDON_NX(object prKey)
        {
            // Returns the detail lines of one header (FR_KEY = prKey). The CASE rebuilds
            // MA_LOAIKHOAN as MA_LOAI.MA_LOAIKHOAN when MA_LOAI is non-empty, and GetHtbSLGOC
            // strips that prefix off again. Because of the left join, a detail row with no
            // matching DM_LOAIKHOAN entry is still returned, but its computed MA_LOAIKHOAN is
            // null.
            string sql = @"SELECT ""MA_VTU"", ""TEN_VTU"", ""MA_LOHANG"", ""MA_DVT"", ""MA_DVT1"", ""MA_DVT2""," +
                @" ""SO_LUONG"", ""SO_LUONG1"", ""SO_LUONG2"", ""DON_GIA1"", ""THANH_TIEN""," +
                @" ""TIEN_VON"", ""TIEN_BAN"", ""TIEN_HANG"", ""DGIA_VON"", ""GIA_VON"", ""THUEXUATNK"" ,""TIENTHUENK"", ""THUETTDB"", ""TIEN_TTTDB""," +
                @" ""TYLE_CK"", ""TIEN_CK"", ""MA_THUE"", ""THUE_XUAT"", ""DSOCHUAVAT"", ""TIEN_THUE"", ""CPHI_KHAC"", ""TIEN_GGIA"", ""TIEN_LPHI""," +
                @" ""TKNO_TVON"", ""TKCO_TVON""," +
                @" ""TKNO_TBAN"", ""TKCO_TBAN"", ""TKNO_TNK"", ""TKCO_TNK"", ""TKNO_TTTDB"", ""TKCO_TTTDB""," +
                @" ""TKNO_CK"", ""TKCO_CK""," +
                @" ""TKNO_VAT"", ""TKCO_VAT"", ""TKNO_GGIA"", ""TKCO_GGIA"", ""TKNO_LPHI"", ""TKCO_LPHI"", ""TKNO_CPHI"", ""TKCO_CPHI""," +
                @" ""MA_NVON"",""MA_PBAN"", ""MA_CHUONG""," +
                @" CASE " +
                @" 	WHEN ""DM_LOAIKHOAN"".""MA_LOAI"" <>  '' THEN ""DM_LOAIKHOAN"".""MA_LOAI"" || '.' || ""DM_LOAIKHOAN"".""MA_LOAIKHOAN""" +
                @" 	WHEN ""DM_LOAIKHOAN"".""MA_LOAI"" <> null THEN ""DM_LOAIKHOAN"".""MA_LOAI"" || '.' || ""DM_LOAIKHOAN"".""MA_LOAIKHOAN""" +
                @" 	ELSE ""DM_LOAIKHOAN"".""MA_LOAIKHOAN""" +
                @" END as ""MA_LOAIKHOAN"", ""MA_KMCP"", ""MA_DTTH"", ""MA_CPXD"", ""MA_NVU"", ""FR_KEY"", ""PR_KEY""" +
                @" FROM ""HDON_NX"" left join ""DM_LOAIKHOAN"" on ""HDON_NX"".""MA_LOAIKHOAN"" = ""DM_LOAIKHOAN"".""MA_LOAIKHOAN""" +
                " where \"FR_KEY\" = '" + EscapeSqlValue(prKey) + "'";

            return m_getData.GetDataTableBySql(sql);
        }

        /// <summary>
        /// Lấy bảng chứng từ nhập xuất
        /// </summary>
        /// <returns></returns>
        private DataTable GetCTU_NXHH()
        {
            // Lists every CTU_NXHH header whose MA_KHO2 is null. TONG_TIEN comes back as an empty
            // text column on every row, not as a stored total.
            string sql = @"SELECT ""MA_CTU"", ""SO_CTU"", ""NGAY_CTU"", ""MA_KHO"", '' as ""TONG_TIEN"", ""NHAP_XUAT"", ""XNK"", ""PR_KEY""" +
                " FROM \"CTU_NXHH\" where \"MA_KHO2\" IS NULL";

            return m_getData.GetDataTableBySql(sql);
        }

        /// <summary>
        /// Lấy bảng chứng từ nhập xuất
        /// </summary>
        /// <returns></returns>
        private DataTable GetCTU_NXHH(object key)
        {
            // Returns the same kind of header as the overload above, limited to one PR_KEY.
            // TRANGTHAIDUYET is the constant true for every row returned.
            string sql = @"SELECT ""MA_CTU"", ""SO_CTU"", ""NGAY_CTU"", ""MA_KHO"", ""MA_KHO2""," +
                              @" '' AS ""TONG_TIEN"", ""DIEN_GIAI"", ""NHAP_XUAT"", ""XNK"", ""MA_DTPN"", cast('t' as boolean) as ""TRANGTHAIDUYET"", ""TK_NO"", ""TK_CO""," +
                              @" ""SOHD_KH"", ""NGAYHD_KH"", ""USER_NAME"", ""PR_KEY""" +
                              " FROM \"CTU_NXHH\" where \"MA_KHO2\" IS NULL and \"PR_KEY\" = '" + EscapeSqlValue(key) + "'";


            return m_getData.GetDataTableBySql(sql);
        }

        /// <summary>
        /// Lấy thông tin đơn vị
        /// </summary>
        /// <returns></returns>
        private DataTable GetDonVi(string m_strConDBSYS, object maDonVi)
        {
            // Reads from the database behind m_strConDBSYS through its own CGetData, not through
            // m_getData. Several columns are renamed with AS to the names used for signatures and
            // the unit header.
            string sql = @"SELECT ""TEN_DONVI"", ""MASO_DV_SDNS"", ""DIACHI"" AS ""DIACHI_DONVI"", ""TEN_GIAMDOC_TTDV"" as ""THUTRUONGDONVI"", ""KETOAN_TRUONG"", ""TEN_NLB"" AS ""NGUOILAPBIEU"",""TEN_THUKHO"" as ""THUKHO""" +
                "  FROM \"DONVI\" " +
                " where \"MA_DONVI\" = '" + EscapeSqlValue(maDonVi) + "'";
            //Load ra bảng DONVI
            CGetData getData = new CGetData(m_strConDBSYS);
            DataTable dataDonVi = getData.GetDataTableBySql(sql);

            // Only null is guarded here. A non-null result is expected to have at least one row,
            // because Rows[0] is read directly.
            if (dataDonVi != null)
            {
                string maSo = dataDonVi.Rows[0]["MASO_DV_SDNS"].ToString();
                string tenDonVi = dataDonVi.Rows[0]["TEN_DONVI"].ToString();
                // Common.GetDonViMaSo receives the code and name by ref. Whatever it leaves in
                // them is written back into the first row.
                Common.GetDonViMaSo(ref maSo, ref tenDonVi);
                dataDonVi.Rows[0]["MASO_DV_SDNS"] = maSo;
                dataDonVi.Rows[0]["TEN_DONVI"] = tenDonVi;
            }

            return dataDonVi;
        }

        /// <summary>
        /// Lấy danh mục quyển sổ
        /// </summary>
        /// <returns></returns>
        private DataTable GetDM_CTGS()
        {
            // Keeps only books whose NGAY_CTGS falls in the year m_strNamBC, and returns NGAY_CTGS
            // as DD/MM/YYYY text, not as a date.
            string sql = @"select ""SO_CTGS"",to_char(""NGAY_CTGS"",'DD/MM/YYYY') AS ""NGAY_CTGS"",""TEN_CTGS"" from ""DM_CTGS"" where to_char(""NGAY_CTGS"",'YYYY') = '" + EscapeSqlValue(frmParent.m_strNamBC) + "'";
            // GetDM_MAUHDON assigns the same dtTableCTGS field, so the field holds whichever list
            // was loaded last.
            dtTableCTGS = m_getData.GetDataTableBySql(sql);
            return dtTableCTGS;
        }

        /// <summary>
        /// Lấy danh mục mẫu hóa đơn
        /// </summary>
        /// <returns></returns>
        private DataTable GetDM_MAUHDON()
        {
            // Returns all invoice templates sorted by code, with no filter.
            string sql = @"select ""MA_MAUHDON"", ""TEN_MAUHDON"" from ""DM_MAUHDON"" order by ""MA_MAUHDON"" ";
            dtTableCTGS = m_getData.GetDataTableBySql(sql);
            return dtTableCTGS;
        }

        /// <summary>
        /// Lấy dữ liệu bảng dm_dttt từ chuỗi ma_tk
        /// </summary>
        /// <param name="strMA_TK"></param>
        /// <returns></returns>
        private DataTable getDatatableDTTH_ByMA_TK(string strMA_TK)
        {
            // An empty account string falls through to the fallback query at the end of the
            // method.
            if (!strMA_TK.Equals(""))
            {
                // MATK_LQ holds comma-separated account codes. Each input code becomes a regex
                // that matches it as a whole item anywhere in that list.
                string[] dsMaTK = strMA_TK.Split(',');
                string sMaTK = "";

                foreach (string strTK in dsMaTK)
                {
                    string value = strTK.Trim();
                    // The four alternatives cover the code as the first item, a middle item, the
                    // last item, or the only item. A code of three or more characters also matches
                    // by its first three characters: "1121" yields alternatives for both "1121"
                    // and "112", while "11" yields only its own four.
                    if (value.Length < 3)
                        value = string.Format("^{0},.+$|^.+,{0},.+$|^.+,{0}$|^{0}$", value);
                    else
                        value = string.Format("^{0},.+$|^.+,{0},.+$|^.+,{0}$|^{0}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$|^{1}$",
                            value, value.Substring(0, 3));

                    // Joins the patterns for all the input codes with "|", so a DTTH row matches
                    // if any of the codes appears in its list.
                    sMaTK += sMaTK.Equals("") ? value : "|" + value;
                }
                //lay vao datatable danh sách dtth tương thích
                DataTable dtDtth = new DataTable();
                string sSQL = "SELECT \"MA_DTTH\", \"MATK_LQ\", \"PARENT\" FROM \"DM_DTTH\" "
                    + "WHERE \"MATK_LQ\" ~'{0}' ORDER BY \"MA_DTTH\"";
                // ~ is PostgreSQL's case-sensitive POSIX regex match. The whole combined pattern
                // is escaped once, as a single literal.
                sSQL = string.Format(sSQL, EscapeSqlValue(sMaTK));
                dtDtth = m_getData.GetDataTableBySql(sSQL);

                //lay vao string cac gia trị tuong thich
                string strTRUE = "";
                string strTRUE_PARENT = "";

                // Builds an exact-match pattern such as ^A1$ for every DTTH row found. Rows with
                // an empty PARENT also add ^A1\d*$, which later pulls in rows whose PARENT is that
                // code optionally followed by digits.
                foreach (DataRow row in dtDtth.Rows)
                {
                    strTRUE += strTRUE.Equals("")
                        ? string.Format("^{0}$", EscapeSqlValue(row["MA_DTTH"]))
                        : string.Format("|^{0}$", EscapeSqlValue(row["MA_DTTH"]));

                    // Nhung truong cha thi phai check them cac truong con (da update trong bang)
                    if (row["PARENT"].ToString().Equals(""))
                    {
                        strTRUE_PARENT += strTRUE_PARENT.Equals("")
                            ? string.Format("^{0}\\d*$", EscapeSqlValue(row["MA_DTTH"]))
                            : string.Format("|^{0}\\d*$", EscapeSqlValue(row["MA_DTTH"]));
                    }
                }

                //lay bang dtth  tuong thich
                if (!strTRUE.Equals(""))
                {
                    // The second pass returns the matched codes plus, through the OR on PARENT,
                    // the children of the matched top-level entries. When no top-level entry
                    // matched, {1} is empty and only MA_DTTH is tested.
                    sSQL = "SELECT \"MA_DTTH\", \"TEN_DTTH\" FROM \"DM_DTTH\" WHERE ({0} {1}) ORDER BY \"MA_DTTH\"";
                    strTRUE = string.Format("\"MA_DTTH\" ~'{0}'", strTRUE);
                    strTRUE_PARENT = strTRUE_PARENT.Equals("") ? "" : string.Format("OR \"PARENT\" ~'{0}'", strTRUE_PARENT);
                    sSQL = string.Format(sSQL, strTRUE, strTRUE_PARENT);
                    dtDtth = m_getData.GetDataTableBySql(sSQL);
                    return dtDtth;
                }
            }

            // Reached when the input is empty or the first query found nothing. It returns the
            // rows whose PARENT consists only of one or more dots.
            string query = "SELECT \"MA_DTTH\", \"TEN_DTTH\" FROM \"DM_DTTH\" WHERE \"PARENT\" ~'^\\.+$' ORDER BY \"MA_DTTH\"";
            return m_getData.GetDataTableBySql(query);
        }
        #endregion

        #region Public Method

        private void BindControl(object key)
        {
            // Loads the header through getDataIFS and fills the header controls from its first
            // row.
            DataTable dataTable = getDataIFS.GetCTU_NXHH(key);

            // When the key finds no row, the controls are reset and the detail grid and totals are
            // left as they are.
            if (dataTable.Rows.Count == 0)
            {
                ResetControl1();
                return;
            }
            DataRow row = dataTable.Rows[0];

            //MA_KHO
            cbbKho.Text = row["MA_KHO"].ToString();

            //NGAY_CTU
            try
            {
                // Unparseable or missing dates clear the control.
                txtNgayNhapXuat.Date_DatabaseType = DateTime.Parse(row["NGAY_CTU"].ToString());
            }
            catch
            {
                // A missing or unparseable date (DBNull turns into "", which DateTime.Parse
                // rejects) clears the box instead of failing the whole load.
                txtNgayNhapXuat.Text = "";
            }

            //SO_CTU
            txtSoPhieuXuat.Text = row["SO_CTU"].ToString();

            //NGAY_VAOSO
            try
            {
                txtNgayHT.Date_DatabaseType = DateTime.Parse(row["NGAY_VAOSO"].ToString());
            }
            catch
            {
                txtNgayHT.Text = "";
            }

            //SO_CTGS
            txtSoCTGS.Text = row["SO_CTGS"].ToString();

            //NGAY_CTGS
            try
            {
                // An empty NGAY_CTGS is cleared up front, without going through the exception
                // path.
                if (row["NGAY_CTGS"].ToString().Length == 0)
                    txtNgayCTGS.Text = "";
                else
                    txtNgayCTGS.Date_DatabaseType = DateTime.Parse(row["NGAY_CTGS"].ToString());
            }
            catch
            {
                txtNgayCTGS.Text = "";
            }

            //DIEN_GIAI
            txtDienGiai.Text = row["DIEN_GIAI"].ToString();

            //MA_DTPN
            cbbDTPhapNhan.Text = row["MA_DTPN"].ToString();
            //MA_PTNX
            cbbPTNX.Text = row["MA_PTNX"].ToString();
            //XUAT_NHAP_KHAU = XNK
            chkXuatNhapKhau.Checked = ConvertIFS.ToBoolean(row["XNK"].ToString());
            //SUAGIAVON
            chkSUAGIAVON.Checked = ConvertIFS.ToBoolean(row["SUAGIAVON"].ToString());
            //MA_NTE
            cbbMaNTE.Text = row["MA_NTE"].ToString();
            // The foreign-currency box is checked only when a code was loaded and the combo also
            // reports it as valid.
            if (cbbMaNTE.Text.Length > 0 && cbbMaNTE.IsValidate)
            {
                chkNgoaiTe.Checked = true;
            }
            else
            {
                chkNgoaiTe.Checked = false;
            }
            //TYGIA_TTE
            txtTyGiaTT.TextBoxNumber.Value = ConvertIFS.ToDecimal(row["TYGIA_TTE"].ToString());
            //SOHD_KH
            txtSoHoaDon.Text = row["SOHD_KH"].ToString();
            //NGAYHD_KH
            try
            {
                txtNgayHoaDon.Date_DatabaseType = DateTime.Parse(row["NGAYHD_KH"].ToString());
            }
            catch
            {
                txtNgayHoaDon.Text = "";
            }

            //SERIE_VAT
            txtSoSerieVAT.Text = row["SERIE_VAT"].ToString();

            //MA_MAUHDON
            txtMA_MAUHDON.Text = row["MA_MAUHDON"].ToString();

            // chkTTHoaDon follows whether SOHD_KH is blank. GetHtbSLGOC later reads this checkbox
            // to decide whether NGAY_HDON is stored or set to null.
            if (row["SOHD_KH"].ToString().Trim().Length == 0)
                chkTTHoaDon.Checked = false;
            else
                chkTTHoaDon.Checked = true;

            // The detail rows are bound only after every header control is filled, and TinhTong
            // runs last of all.
            dgrChiTiet_Bind(key);

            TinhTong();
        }
        #endregion
    }
}
