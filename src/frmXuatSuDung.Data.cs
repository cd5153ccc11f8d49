/*
 * Builds the parameter sets and SQL behind one stock-issue document form, and moves its data
 * between the database and the controls. GetHtbSLGOC turns one detail-grid row, plus the header
 * controls, into a Hashtable of column values for an SLGOC record. The Update and Delete helpers
 * run on the shared connection and transaction, so their changes commit or roll back together. The
 * Get helpers build SELECT text with quotes doubled and return DataTables. BindControl loads one
 * CTU_NXHH header into the controls, then binds its detail grid. State shared across calls
 * includes intKeySLGOC, the lazily built _cotSoTienDinhKhoan map and dtTableCTGS.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;

using IFS;
using IFS.Data;
using IFS.Util;
using IFS2008_Controls;
using IFS2008_Util;
using IFS2008_DataAccess;

using Npgsql;
using NpgsqlTypes;
using System.Collections.Generic;

namespace VTHH
{
    public partial class frmXuatSuDung : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Builds the values for one SLGOC record from a grid row, with colName1 and colName2
        /// naming the debit and credit account columns. colName1 must be a key of
        /// _cotSoTienDinhKhoan, because SO_TIEN reads the amount cell mapped to it; any other name
        /// throws KeyNotFoundException. Most foreign-key values are added only when IsExits finds
        /// the code in its catalogue table, so a missing code leaves that key out of the table.
        /// </summary>
        private Hashtable GetHtbSLGOC(DataGridViewRow row,string colName1,string colName2)
        {
            Hashtable htbSlGoc = new Hashtable();

            //Add các tham số cơ bản
            UtilVTHH.AddValueToHashtable(htbSlGoc, "MA_CTU", LoaiCTU, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbSlGoc, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlDbType.Varchar);
            // NGAY_CTU passes DateTime.Now as the fallback argument, while NGAY_CTGS and NGAY_HT
            // below pass null when their box is empty.
            UtilVTHH.AddValueToHashtable(htbSlGoc, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htbSlGoc, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlDbType.Varchar);          
            UtilVTHH.AddValueToHashtable(htbSlGoc, "MA_MAUHDON", txtMA_MAUHDON.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbSlGoc, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlDbType.Varchar);
            // isTextNull is tested before GetValue2 is called, so an empty box gives null; the
            // (object) cast gives both branches of the conditional the same type.
            UtilVTHH.AddValueToHashtable(htbSlGoc, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htbSlGoc, "NGAY_HT", txtNgayHT.isTextNull ? null : (object)txtNgayHT.GetValue2(), null, NpgsqlDbType.TimestampTZ);

            // Built once per form instance on the first call. It maps each debit-account column to
            // the amount column used for SO_TIEN; for example colName1 "TKNO_VAT" takes SO_TIEN
            // from the row's "TIEN_THUE" cell.
            if (_cotSoTienDinhKhoan == null)
            {
                //cotSoTienDinhKhoan private property to unify the programming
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

            string dienGiai = this.txtDienGiai.Text;

            UtilVTHH.AddValueToHashtable(htbSlGoc, "DIEN_GIAI", dienGiai, "", NpgsqlDbType.Varchar);

            // "N" stays in place when the lookup throws, for example when DM_CTUKT has no row for
            // LoaiCTU and Rows[0] fails, because the catch block is empty.
            String NO_CO = "N";
            try
            {

                // Single quotes in LoaiCTU are doubled because the code is placed inside a quoted
                // SQL filter.
                NO_CO = getDataIFS.GetTable("DM_CTUKT", string.Format("\"MA_CTU\" = '{0}'", LoaiCTU.Replace("'", "''")), new string[] { "NO_CO" }).Rows[0]["NO_CO"].ToString();

            }
            catch
            {
            }

            UtilVTHH.AddValueToHashtable(htbSlGoc, "NO_CO", NO_CO, "", NpgsqlDbType.Varchar);

            //SO_TIEN (tùy từng loại mà các giá trị Số tiền tự sửa chỉnh)
            //Chỉnh SO_TIEN riêng cho một số trường tài khoản đặc biệt

            AddDecimalValueToHashtable(htbSlGoc, "SO_TIEN", row.Cells[_cotSoTienDinhKhoan[colName1]].Value, 0);     
                    
            //Chỉnh các giá trị FK
            //TK_NO, TK_CO           

            if (getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName1].Value))
            {
                // TK_NO and TK_CO are added only when the code exists in DM_TK. A code that is not
                // found leaves the key absent, so no account value is supplied for it.
                UtilVTHH.AddValueToHashtable(htbSlGoc, "TK_NO", row.Cells[colName1].Value, null, NpgsqlDbType.Varchar);
            }
            if (getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName2].Value))
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "TK_CO", row.Cells[colName2].Value, null, NpgsqlDbType.Varchar);
            }
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
            {
                // The same legal-entity code goes on both the NO and CO sides. The KMCP, DTTH,
                // NVON, CHUONG, PBAN, LOAIKHOAN and CPXD blocks below follow the same pattern.
                UtilVTHH.AddValueToHashtable(htbSlGoc, "DTPN_NO", cbbDTPhapNhan.Text, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbSlGoc, "DTPN_CO", cbbDTPhapNhan.Text, null, NpgsqlDbType.Varchar);
            }

            //KMCP_CO, KMCP_NO

            if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "KMCP_NO", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbSlGoc, "KMCP_CO", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
            }

            //DTTH_CO, DTTH_NO

            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "DTTH_NO", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbSlGoc, "DTTH_CO", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
            }

            //NVON_NO, NVON_CO

            if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "NVON_NO", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbSlGoc, "NVON_CO", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
            }

            //CHUONG_NO, CHUONG_CO
            if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "CHUONG_NO", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbSlGoc, "CHUONG_CO", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
            }

            //PBAN_NO, PBAN_CO            
            if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "PBAN_NO", row.Cells["MA_PBAN"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbSlGoc, "PBAN_CO", row.Cells["MA_PBAN"].Value, null, NpgsqlDbType.Varchar);
            }

            //LOAIKHOAN_NO, LOAIKHOAN_CO
            String LOAIKHOAN = row.Cells["MA_LOAIKHOAN"].Value.ToString();

            // GetHDON_NX returns this column as "MA_LOAI.MA_LOAIKHOAN" when MA_LOAI is present, so
            // the prefix is removed before the catalogue check.
            if (LOAIKHOAN.Trim().Length > 0)
            {
                // Keeps the text after the first dot: "01.123" becomes "123". With no dot, IndexOf
                // returns -1 and Substring(0) keeps the whole value.
                LOAIKHOAN = LOAIKHOAN.Substring(LOAIKHOAN.IndexOf('.') + 1);
            }

            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", LOAIKHOAN))
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "LOAIKHOAN_NO", LOAIKHOAN, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbSlGoc, "LOAIKHOAN_CO", LOAIKHOAN, null, NpgsqlDbType.Varchar);
            }

            //CPXD_NO, CPXD_CO

            if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "CPXD_NO", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htbSlGoc, "CPXD_CO", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
            }

            //MA_NVU

            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlDbType.Varchar);
            }

            //ngoại tệ
            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "MA_NTE", cbbMaNTE.Text, "", NpgsqlDbType.Varchar);
            }
            // The exchange rate is always added with fallback 0, even when MA_NTE was left out
            // because the currency code was not found.
            UtilVTHH.AddValueToHashtable(htbSlGoc, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(htbSlGoc, "SOHD_KH", this.txtSoHoaDon.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbSlGoc, "NGAYHD_KH", this.txtNgayHoaDon.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);

            UtilVTHH.AddValueToHashtable(htbSlGoc, "NHAP_XUAT", _NhapXuat.ToString(), "", NpgsqlDbType.Varchar);

            //PTNX
            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "MA_PTNX", this.cbbPTNX.Text, "", NpgsqlDbType.Varchar);
            }
            //kho
            if (getDataIFS.IsExits("DM_KHO", "MA_KHO", cbbKho.Text))
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "MA_KHO", this.cbbKho.Text, "", NpgsqlDbType.Varchar);
            }

            //MA_VTU
            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlDbType.Varchar);
            }

            //MA_DVT
            if ((row.Cells["MA_DVT"].Value.ToString().Trim().Length > 0) && getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
            {
                // The blank check before IsExits skips the DM_DVT query for an empty unit, so
                // MA_DVT is added only for a non-blank code that exists.
                UtilVTHH.AddValueToHashtable(htbSlGoc, "MA_DVT", row.Cells["MA_DVT"].Value, null, NpgsqlDbType.Varchar);
            }
            //MA_LOHANG
            UtilVTHH.AddValueToHashtable(htbSlGoc, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlDbType.Varchar);

            //Các chỉ tiêu toán học
            AddDecimalValueToHashtable(htbSlGoc, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);            
            // Amounts go through AddDecimalValueToHashtable with fallback 0, the same as SO_TIEN
            // and SO_LUONG.
            AddDecimalValueToHashtable(htbSlGoc, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);
            
            //MA_THUE
            if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlDbType.Varchar);
            }            
            AddDecimalValueToHashtable(htbSlGoc, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);
           
            UtilVTHH.AddValueToHashtable(htbSlGoc, "MASO_VAT", _MASO_VAT, "", NpgsqlDbType.Varchar);                   
            // TRUNG_DK and DA_DUYET are added directly with Hashtable.Add rather than through
            // UtilVTHH.AddValueToHashtable. TaiKhoanTrung receives the document type and the
            // string forms of the debit and credit account cells.
            htbSlGoc.Add("TRUNG_DK", TaiKhoanTrung(LoaiCTU, row.Cells[colName1].Value.ToString(), row.Cells[colName2].Value.ToString()));
            htbSlGoc.Add("DA_DUYET", DA_DUYET);

            // CTNX_ID ties each record to ctnxKey, and DeleteSLGOC removes records by this same
            // column.
            UtilVTHH.AddValueToHashtable(htbSlGoc, "CTNX_ID", ctnxKey, 0, NpgsqlDbType.Integer);

            // rowUpdate chooses which header key becomes HDNX_ID: intKeyHDON_NX_Update when true,
            // intKeyHDON_NX otherwise.
            if (rowUpdate)
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "HDNX_ID", intKeyHDON_NX_Update, 0, NpgsqlDbType.Integer);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "HDNX_ID", intKeyHDON_NX, 0, NpgsqlDbType.Integer);
            }
            // The pre-increment changes the shared field. If intKeySLGOC is 100, this record gets
            // 101 and the field stays at 101, so the next call gives 102. The field must be set
            // above existing keys before the first call.
            UtilVTHH.AddValueToHashtable(htbSlGoc, "PR_KEY", ++intKeySLGOC, 0, NpgsqlDbType.Integer);

            if (isUpdate)
            {
                // When editing, the user stored on the selected left-grid row is kept if USERS
                // still contains it. Otherwise the current login m_strUser is used, and new
                // documents always use m_strUser.
                if (getDataIFS.IsExits("USERS","USER_NAME", dgrLeft.CurrentRow.Cells["USER_NAME"].Value))
                {
                    UtilVTHH.AddValueToHashtable(htbSlGoc, "USER_NAME", dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString(), "", NpgsqlDbType.Varchar);
                }
                else
                {
                    UtilVTHH.AddValueToHashtable(htbSlGoc, "USER_NAME", IFS2008_Controls.frmParent.m_strUser, "", NpgsqlDbType.Varchar);
                }

            }
            else
            {
                UtilVTHH.AddValueToHashtable(htbSlGoc, "USER_NAME", IFS2008_Controls.frmParent.m_strUser, "", NpgsqlDbType.Varchar);
            }

            // MA_DONVI is added only when a member-unit code is set; an empty code leaves the key
            // out.
            if (IFS2008_Controls.frmParent.m_strMaDVthanhvien.Length > 0)
            {
                htbSlGoc.Add("MA_DONVI", IFS2008_Controls.frmParent.m_strMaDVthanhvien);
            }
            return htbSlGoc;            
        }

        /// <summary>
        /// Cập nhật LAST_CTU trong bảng DM_CTUKT
        /// </summary>
        /// <param name="maLoaiCTU">MA_CTU</param>
        /// <param name="lastCTU">LAST_CTU</param>
        private bool UpdateLAST_CTU(Object maLoaiCTU, Object lastCTU)
        {
            // Quotes are doubled, then backslashes are doubled, before the value is concatenated
            // into the SQL literal. For example, A'B\C becomes A''B\\C.
            lastCTU = lastCTU.ToString().Replace("'", "''");//xử lý k cho nhập dấu ' 
            lastCTU = lastCTU.ToString().Replace("\\", "\\\\");
            string sql = "UPDATE \"DM_CTUKT\" SET \"LAST_CTU\" = '" + lastCTU.ToString() 
                + "' WHERE \"MA_CTU\" = '" + maLoaiCTU.ToString().Replace("'", "''") + "'";
            // When the member-unit code is neither "1" nor empty, the counter is written per unit
            // in DONVI_LAST_CTU, keyed by MA_CTU and MA_DONVI, instead of in DM_CTUKT.
            if (!"1".Equals(frmParent.m_strMaDVthanhvien) && !"".Equals(frmParent.m_strMaDVthanhvien))
            {
                sql = "UPDATE \"DONVI_LAST_CTU\" SET \"LAST_CTU\" = '" + lastCTU.ToString()
                + "' WHERE \"MA_CTU\" = '" + maLoaiCTU.ToString().Replace("'", "''") + "' and \"MA_DONVI\" = '" + frmParent.m_strMaDVthanhvien.Replace("'", "''") + "'";
            }
            // Runs on the shared connection and transaction, so this update commits or rolls back
            // with the deletes and inserts of the same save.
            return m_updateData.ExecuteQuery(sql, connection, ref transaction);
        }
        /// <summary>
        /// hàm delete CTU_NXHH theo key
        /// </summary>
        private bool DeleteCTU_NXHH(Object key)
        {           
            string table = "CTU_NXHH";
            // The header is removed by its own PR_KEY. The key is compared as a quoted literal,
            // whatever its runtime type.
            string whereCondition = "\"PR_KEY\" = '" + key.ToString().Replace("'", "''") + "'";   
            return m_updateData.Delete(table, whereCondition, connection, ref transaction);
        }
        /// <summary>
        /// Hàm delete Hdon_NX theo Key
        /// </summary>
        private bool DeleteHDON_NX(Object frKey)
        {
            string table = "HDON_NX";
            // Detail lines refer to their header through FR_KEY, so this removes every HDON_NX
            // line of one document in a single statement.
            string whereCondition = "\"FR_KEY\" = '" + frKey.ToString().Replace("'", "''") + "'";
            return m_updateData.Delete(table, whereCondition, connection, ref transaction);
        }
        /// <summary>
        /// Hàm xóa số liệu gốc theo CTNX_ID
        /// </summary>
        private bool DeleteSLGOC(Object CTNX_ID)
        {
            string table = "SLGOC";
            // Matches the CTNX_ID that GetHtbSLGOC writes, so every SLGOC record of the document
            // is removed.
            string whereCondition = "\"CTNX_ID\" = '" + CTNX_ID.ToString().Replace("'", "''") + "'";
            return m_updateData.Delete(table, whereCondition, connection,ref transaction);
        }
        
        private DataTable GetHDON_NX(Object prKey)
        {
            // Loads the detail lines of one document, where FR_KEY is the header key. MA_LOAIKHOAN
            // becomes "MA_LOAI.MA_LOAIKHOAN" when MA_LOAI is non-empty. When MA_LOAI is null, both
            // tests yield null and the ELSE branch returns the bare code. Lines with no
            // DM_LOAIKHOAN match get null, because the joined column is the one selected.
            string strSql = 
                @"SELECT ""MA_VTU"", ""TEN_VTU"", ""MA_LOHANG"", ""MA_DVT"", ""MA_DVT1"", ""MA_DVT2"",""SO_LUONG"", 
""SO_LUONG1"", ""SO_LUONG2"", ""DON_GIA1"", ""THANH_TIEN"", ""TIEN_VON"", ""TIEN_BAN"", ""TIEN_HANG"", 
""DGIA_VON"", ""GIA_VON"", ""THUEXUATNK"" ,""TIENTHUENK"", ""THUETTDB"", ""TIEN_TTTDB"", ""TYLE_CK"", ""TIEN_CK"",  
""MA_THUE"", ""TIEN_THUE"", ""CPHI_KHAC"", ""TIEN_GGIA"", ""TIEN_LPHI"",  
""TKNO_TVON"", ""TKCO_TVON"", ""TKNO_TBAN"", ""TKCO_TBAN"", ""TKNO_TNK"", ""TKCO_TNK"", ""TKNO_TTTDB"",  
""TKCO_TTTDB"", ""TKNO_CK"", ""TKCO_CK"", ""TKNO_VAT"", ""TKCO_VAT"", ""TKNO_GGIA"", ""TKCO_GGIA"", ""TKNO_LPHI"",  
""TKCO_LPHI"", ""TKNO_CPHI"", ""TKCO_CPHI"", ""MA_NVON"",""MA_PBAN"", ""MA_CHUONG"",  
CASE 
WHEN ""DM_LOAIKHOAN"".""MA_LOAI"" <>  '' THEN ""DM_LOAIKHOAN"".""MA_LOAI"" || '.' || ""DM_LOAIKHOAN"".""MA_LOAIKHOAN""
WHEN ""DM_LOAIKHOAN"".""MA_LOAI"" <> null THEN ""DM_LOAIKHOAN"".""MA_LOAI"" || '.' || ""DM_LOAIKHOAN"".""MA_LOAIKHOAN""
ELSE ""DM_LOAIKHOAN"".""MA_LOAIKHOAN""
END as ""MA_LOAIKHOAN"", 
""MA_KMCP"", ""MA_DTTH"", ""MA_CPXD"", ""MA_NVU"", 
""FR_KEY"", ""PR_KEY"" 
FROM 
""HDON_NX"" left join 
""DM_LOAIKHOAN"" on ""HDON_NX"".""MA_LOAIKHOAN"" = ""DM_LOAIKHOAN"".""MA_LOAIKHOAN"" where ""FR_KEY"" = '" + prKey.ToString().Replace("'", "''") + "'";
            return m_getData.GetDataTableBySql(strSql);
        }


        /// <summary>
        /// Hàm lấy về Table CTU_NXHH không có kho nhận, cho bảng chính bên trái chọn dòng để binding
        /// </summary>
        private DataTable GetCTU_NXHH()
        {
            // Lists every header whose MA_KHO2 is null. TONG_TIEN is returned as an empty text
            // column rather than computed in SQL.
            string strSql =
            @"SELECT ""MA_CTU"", ""SO_CTU"", ""NGAY_CTU"", ""MA_KHO"", '' as ""TONG_TIEN"", 
""NHAP_XUAT"", ""XNK"", ""PR_KEY"" 
FROM ""CTU_NXHH""
where ""MA_KHO2"" IS NULL";
            return m_getData.GetDataTableBySql(strSql);
        }

        /// <summary>
        /// Hàm lấy về CTU_NXHH theo Key truyền vào để binding
        /// </summary>
        private DataTable GetCTU_NXHH(Object key)
        {
            // Same filter as the list query, narrowed to one PR_KEY. TRANGTHAIDUYET is always
            // returned as the constant true.
            string strSql =
            @"SELECT ""MA_CTU"", ""SO_CTU"", ""NGAY_CTU"", ""MA_KHO"", ""MA_KHO2"", '' AS ""TONG_TIEN"", ""DIEN_GIAI"", 
""NHAP_XUAT"", ""XNK"", ""MA_DTPN"", cast('t' as boolean) as ""TRANGTHAIDUYET"", ""TK_NO"", ""TK_CO"", 
""SOHD_KH"", ""NGAYHD_KH"", ""USER_NAME"", ""PR_KEY"" 
FROM ""CTU_NXHH""
where ""MA_KHO2"" IS NULL and ""PR_KEY"" = '" + key.ToString().Replace("'", "''") + @"'";

            return m_getData.GetDataTableBySql(strSql);
        }

        /// <summary>
        /// Reads unit details through a new CGetData built on the m_strConDBSYS connection string,
        /// not through m_getData.
        /// </summary>
        private DataTable GetDonVi(string m_strConDBSYS, Object maDonVi)
        {
            string strSql =
                @"SELECT ""TEN_DONVI"", ""MASO_DV_SDNS"", ""DIACHI"" AS ""DIACHI_DONVI"", 
""TEN_GIAMDOC_TTDV"" as ""THUTRUONGDONVI"", ""KETOAN_TRUONG"",""TEN_NLB"" AS ""NGUOILAPBIEU"",""TEN_THUKHO"" as ""THUKHO""  
FROM ""DONVI""  
where ""MA_DONVI"" = '" + maDonVi.ToString().Replace("'", "''") + "'";
            
            DataTable tbDonVi = new CGetData(m_strConDBSYS).GetDataTableBySql(strSql);
            // Only the first row is adjusted. Common.GetDonViMaSo receives the code and the name
            // by ref, and the values it returns are written back into the row; a null or empty
            // table is returned as is.
            if (tbDonVi != null && tbDonVi.Rows.Count > 0)
            {
                //tách mã số nếu có
                String maSo = tbDonVi.Rows[0]["MASO_DV_SDNS"].ToString();
                String tenDv = tbDonVi.Rows[0]["TEN_DONVI"].ToString();
                Common.GetDonViMaSo(ref maSo, ref tenDv);

                tbDonVi.Rows[0]["MASO_DV_SDNS"] = maSo;
                tbDonVi.Rows[0]["TEN_DONVI"] = tenDv;
            }
            return tbDonVi;
        }

        private DataTable GetDM_CTGS()
        {
            // Keeps only entries whose NGAY_CTGS year equals m_strNamBC, and returns the date as
            // DD/MM/YYYY text.
            string strSql = @"select ""SO_CTGS"",to_char(""NGAY_CTGS"",'DD/MM/YYYY') AS ""NGAY_CTGS"",""TEN_CTGS"" from ""DM_CTGS"" where to_char(""NGAY_CTGS"",'YYYY') = '" + frmParent.m_strNamBC.Replace("'", "''") + "'";
            dtTableCTGS = m_getData.GetDataTableBySql(strSql);
            return dtTableCTGS;
        }
        private DataTable GetDM_MAUHDON()
        {
            string strSql = @"select ""MA_MAUHDON"", ""TEN_MAUHDON"" from ""DM_MAUHDON"" order by ""MA_MAUHDON"" ";
            // Writes into the same dtTableCTGS field as GetDM_CTGS, so whichever of the two runs
            // last decides what the field holds.
            dtTableCTGS = m_getData.GetDataTableBySql(strSql);
            return dtTableCTGS;
        }  
        /// <summary>
        /// Finds DTTH codes whose MATK_LQ list refers to any of the comma-separated accounts, then
        /// widens the result with their children. An empty argument skips the search and returns
        /// the fallback list.
        /// </summary>
        private DataTable getDatatableDTTH_ByMA_TK(string strMA_TK)
        {
            if (!strMA_TK.Equals(""))
            {
                string[] arrMA_TK = strMA_TK.Split(',');
                string strRegMaTK = "";
                foreach (string ma_tk in arrMA_TK)
                {
                    string strMA_TK_Reg = ma_tk.Trim();
                    // The four alternatives match the code as the first, a middle, the last or the
                    // only element of a comma list. Codes of three or more characters also match
                    // their first three characters; for example, "1121" also matches MATK_LQ
                    // "111,112" through "112".
                    strMA_TK_Reg = strMA_TK_Reg.Length < 3 ?
                         //vd:  111
                         string.Format(@"^{0},.+$|^.+,{0},.+$|^.+,{0}$|^{0}$", strMA_TK_Reg)
                         :
                         //vd: 111|1121
                         string.Format(@"^{0},.+$|^.+,{0},.+$|^.+,{0}$|^{0}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$|^{1}$",
                                         strMA_TK_Reg, strMA_TK_Reg.Substring(0, 3));

                    // Each account's patterns are joined with "|", so a row matches if any listed
                    // account matches.
                    strRegMaTK += strRegMaTK.Equals("") ? strMA_TK_Reg : @"|" + strMA_TK_Reg;
                }
                
                DataTable tbResultTable = new DataTable();
                //Trước tiên phải lấy ra được một tiền tố phụ để lấy dl
                string strSql = @"SELECT ""MA_DTTH"", ""MATK_LQ"", ""PARENT"" FROM ""DM_DTTH"" WHERE ""MATK_LQ"" ~'{0}' ORDER BY ""MA_DTTH""";

                // Quotes are doubled because the pattern sits inside a quoted PostgreSQL ~ regex
                // literal.
                strSql = string.Format(strSql, strRegMaTK.Replace("'", "''"));
                tbResultTable = m_getData.GetDataTableBySql(strSql);

                //Sau đó phát sinh một bảng dtth cần lấy
                String strIn = "" ,strOut = "";
                // strIn matches each found MA_DTTH exactly. strOut is built only from found rows
                // with an empty PARENT; DBNull converts to "" here. For example, code "A1" adds
                // "^A1\d*$", which later selects rows whose PARENT is "A1" or "A1" followed by
                // digits.
                foreach (DataRow dr in tbResultTable.Rows)
                {
                    strIn += strIn.Equals("") ? string.Format("^{0}$", dr["MA_DTTH"].ToString()) :
                             string.Format(@"|^{0}$", dr["MA_DTTH"].ToString());
                    if (dr["PARENT"].ToString().Equals(""))
                    {
                        strOut += strOut.Equals("") ? string.Format(@"^{0}\d*$", dr["MA_DTTH"].ToString()) :
                                 string.Format(@"|^{0}\d*$", dr["MA_DTTH"].ToString());
                    }
                }
                if (!strIn.Equals(""))
                {
                    strSql = @"SELECT ""MA_DTTH"", ""TEN_DTTH"" FROM ""DM_DTTH"" WHERE ({0} {1})  ORDER BY ""MA_DTTH""";
                    // The "^x$" alternatives give exact matches, so a code cannot match a longer
                    // code that starts with it.
                    strIn = string.Format(@"""MA_DTTH"" ~'{0}'", strIn.Replace("'", "''"));//"MA_DTTH" ~'^(11111|22222)$'
                    if (!strOut.Equals(""))
                    {
                        // The OR clause is added only when a top-level code was found. Otherwise
                        // {1} formats as empty and only the exact codes are returned.
                        strOut = string.Format(@"OR ""PARENT"" ~'{0}'", strOut.Replace("'", "''"));//"PARENT" ~'^111$|^111\d*$'
                    }

                    strSql = string.Format(strSql, strIn, strOut);

                    tbResultTable = m_getData.GetDataTableBySql(strSql);
                    // Both branches return the same table, so an empty second result is passed
                    // back unchanged.
                    if (tbResultTable.Rows.Count > 0)
                    {
                      
                        return tbResultTable;
                    }
                    else
                    {
                       
                        return tbResultTable;
                    }
                }
                else
                {
                    // When no DM_DTTH row matched, this falls back to rows whose PARENT is made
                    // only of dots, the same query the empty-argument branch uses.
                    strSql = @"SELECT ""MA_DTTH"", ""TEN_DTTH"" FROM ""DM_DTTH"" WHERE ""PARENT"" ~'^\.+$' ORDER BY ""MA_DTTH""";
                    return m_getData.GetDataTableBySql(strSql);
                    
                }

                
            }
            else//nếu không có tham số gì  thì trả về dtth không bị cấm
            {
                string strSql = @"SELECT ""MA_DTTH"", ""TEN_DTTH"" FROM ""DM_DTTH"" WHERE ""PARENT"" ~'^\.+$' ORDER BY ""MA_DTTH""";
                return m_getData.GetDataTableBySql(strSql);
                
            }
        }

        /// <summary>
        /// Hàm binding chứng từ theo key lên các control
        /// </summary>
        /// <param name="key">PR_KEY của chứng từ</param>
        private void BindControl(Object key)
        {
            // Reads through getDataIFS.GetCTU_NXHH. With no row, the controls are reset and the
            // method returns before the detail grid is touched.
            DataTable tbCTU = getDataIFS.GetCTU_NXHH(key);
            if (tbCTU.Rows.Count == 0)
            {
                ResetControl1();
                return;
            }

            DataRow drCTU = tbCTU.Rows[0];
            cbbKho.Text = drCTU["MA_KHO"].ToString();
            // A date that fails to parse, or is empty, clears the control.
            try
            {
                // DateTime.Parse uses the current culture, and DBNull converts to "" and throws,
                // so an empty date clears the box through the catch block.
                txtNgayNhapXuat.Date_DatabaseType = DateTime.Parse(drCTU["NGAY_CTU"].ToString());
            }
            catch
            {
                txtNgayNhapXuat.Text = "";
            }
            txtSoPhieuXuat.Text = drCTU["SO_CTU"].ToString();
            try
            {
                // The box is filled from NGAY_VAOSO, while GetHtbSLGOC writes the same box out as
                // NGAY_HT.
                txtNgayHT.Date_DatabaseType = DateTime.Parse(drCTU["NGAY_VAOSO"].ToString());
            }
            catch
            {
                txtNgayHT.Text = "";
            }

            //chứng từ ghi sổ
            txtSoCTGS.Text = drCTU["SO_CTGS"].ToString();
            try
            {
                // An empty NGAY_CTGS is cleared directly instead of relying on the parse
                // exception.
                if (drCTU["NGAY_CTGS"].ToString().Length == 0)
                {
                    txtNgayCTGS.Text = "";
                }
                else
                {
                    txtNgayCTGS.Date_DatabaseType = DateTime.Parse(drCTU["NGAY_CTGS"].ToString());
                }
            }
            catch
            {
                txtNgayCTGS.Text = "";
            }

            txtDienGiai.Text = drCTU["DIEN_GIAI"].ToString();
            cbbDTPhapNhan.Text = drCTU["MA_DTPN"].ToString();
            cbbPTNX.Text = drCTU["MA_PTNX"].ToString();
            // XNK and SUAGIAVON arrive as text and are converted with ConvertIFS.ToBoolean.
            chkXuatNhapKhau.Checked = ConvertIFS.ToBoolean(drCTU["XNK"].ToString());
            chkSUAGIAVON.Checked = ConvertIFS.ToBoolean(drCTU["SUAGIAVON"].ToString());

            //ngoại tệ
            cbbMaNTE.Text = drCTU["MA_NTE"].ToString();
            // IsValidate is read after Text has been assigned, so the currency checkbox is ticked
            // only for a non-empty code the combo box accepts.
            if (cbbMaNTE.Text.Length > 0 && cbbMaNTE.IsValidate)
            {
                chkNgoaiTe.Checked = true;
            }
            else
            {
                chkNgoaiTe.Checked = false;
            }
            txtTyGiaTT.TextBoxNumber.Value = ConvertIFS.ToDecimal(drCTU["TYGIA_TTE"].ToString());

            //hóa đơn
            txtSoHoaDon.Text = drCTU["SOHD_KH"].ToString();
            try
            {
                txtNgayHoaDon.Date_DatabaseType = DateTime.Parse(drCTU["NGAYHD_KH"].ToString());
            }
            catch
            {
                txtNgayHoaDon.Text = "";
            }
            txtSoSerieVAT.Text = drCTU["SERIE_VAT"].ToString();
            txtMA_MAUHDON.Text = drCTU["MA_MAUHDON"].ToString();
            // The invoice checkbox follows whether SOHD_KH holds non-blank text, not whether an
            // invoice date was parsed.
            if (drCTU["SOHD_KH"].ToString().Trim().Length == 0)
            {
                chkTTHoaDon.Checked = false;
            }
            else
            {
                chkTTHoaDon.Checked = true;
            }

            // The header controls are filled first, then the detail grid is bound for the same
            // key, and TinhTong runs last.
            dgrChiTiet_Bind(key);
            TinhTong();
        }
    }
}
