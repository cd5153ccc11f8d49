/*
 * Builds and runs the database work behind a voucher that carries both a source and a destination
 * warehouse code (MA_KHO and MA_KHO2). It assembles one parameter hashtable per posting line, and
 * runs string-built UPDATE and DELETE statements on the form's shared connection and transaction.
 * It also loads voucher headers, detail lines, unit info and lookup lists. Loaded headers fill the
 * form controls, or the controls are cleared when no header is found. A set of overloads sums grid
 * columns, treating any cell that fails to convert as zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IFS.Util;
using IFS.DataAccess;
using IFS.Data;
using IFS2008_Controls;
namespace VTHH
{
    public partial class frmXuatChuyenKho : frmCNCT_VTHH_Parent
    {
        private Hashtable GetHtbSLGOC(DataGridViewRow row, string colName1, string colName2)
        {
            Hashtable htb = new Hashtable();
            UtilVTHH.AddValueToHashtable(htb, "MA_CTU", LoaiCTU, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTGS",txtSoCTGS.Text , "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // The (object) cast gives both branches of the conditional one type, so an empty date
            // box passes null instead of a DateTime.
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTGS", (txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2()), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_HT", (txtNgayHT.isTextNull ? null : (object)txtNgayHT.GetValue2()), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            // Filled once per form instance on first use, then reused. It maps each debit-account
            // column to the grid column holding its amount; for example, colName1 "TKNO_VAT" reads
            // the amount from "TIEN_THUE".
            if (this._cotSoTienDinhKhoan == null)
            {
                this._cotSoTienDinhKhoan = new Dictionary<string, string>();
                this._cotSoTienDinhKhoan.Add("TKNO_TBAN", "TIEN_BAN");
                this._cotSoTienDinhKhoan.Add("TKNO_TNK", "TIENTHUENK");
                this._cotSoTienDinhKhoan.Add("TKNO_VAT", "TIEN_THUE");
                this._cotSoTienDinhKhoan.Add("TKNO_TTTDB", "TIEN_TTTDB");
                this._cotSoTienDinhKhoan.Add("TKNO_CK", "TIEN_CK");
                this._cotSoTienDinhKhoan.Add("TKNO_GGIA", "TIEN_GGIA");
                this._cotSoTienDinhKhoan.Add("TKNO_LPHI", "TIEN_LPHI");
                this._cotSoTienDinhKhoan.Add("TKNO_CPHI", "CPHI_KHAC");
            }
            UtilVTHH.AddValueToHashtable(htb, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // Defaults to "N" when the voucher type has no DM_CTUKT row; the empty catch also
            // swallows any lookup or connection error and keeps "N".
            string no_co = "N";
            try
            {
                no_co = getDataIFS.GetTable("DM_CTUKT", string.Format(@"""MA_CTU"" = '{0}'", LoaiCTU.Replace("'", "''")),
                    new string[] { "NO_CO" }).Rows[0]["NO_CO"].ToString();
            }
            catch { }
            UtilVTHH.AddValueToHashtable(htb, "NO_CO", no_co, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // The amount comes from the column paired with colName1 in the map above, e.g.
            // "TKNO_CK" takes its value from "TIEN_CK".
            AddDecimalValueToHashtable(htb, "SO_TIEN", row.Cells[_cotSoTienDinhKhoan[colName1]].Value, 0);
            if (getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName1].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "TK_NO", row.Cells[colName1].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            if (getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName2].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "TK_CO", row.Cells[colName2].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            // The same legal-entity code from the header combo fills both the debit and credit
            // sides; the blocks below likewise copy one grid code to both sides.
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
            {
                UtilVTHH.AddValueToHashtable(htb, "DTPN_NO", cbbDTPhapNhan.Text, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "DTPN_CO", cbbDTPhapNhan.Text, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "KMCP_NO", row.Cells["MA_KMCP"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "KMCP_CO", row.Cells["MA_KMCP"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "DTTH_NO", row.Cells["MA_DTTH"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "DTTH_CO", row.Cells["MA_DTTH"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "NVON_NO", row.Cells["MA_NVON"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "NVON_CO", row.Cells["MA_NVON"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "CHUONG_NO", row.Cells["MA_CHUONG"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "CHUONG_CO", row.Cells["MA_CHUONG"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "PBAN_NO", row.Cells["MA_PBAN"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "PBAN_CO", row.Cells["MA_PBAN"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            // GetHDON_NX returns this code as "MA_LOAI.MA_LOAIKHOAN", so the prefix is removed
            // before the catalog check.
            string maLoaiKhoan = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            if (maLoaiKhoan.Trim().Length > 0)
            {
                // Keeps the text after the first '.', e.g. "01.123" becomes "123". Without a dot,
                // IndexOf gives -1, so the substring starts at 0 and the code is unchanged.
                maLoaiKhoan = maLoaiKhoan.Substring(maLoaiKhoan.IndexOf('.') + 1);
            }
            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", maLoaiKhoan))
            {
                UtilVTHH.AddValueToHashtable(htb, "LOAIKHOAN_NO", maLoaiKhoan, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "LOAIKHOAN_CO", maLoaiKhoan, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "CPXD_NO", row.Cells["MA_CPXD"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
                UtilVTHH.AddValueToHashtable(htb, "CPXD_CO", row.Cells["MA_CPXD"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(htb, "NHAP_XUAT", _NhapXuat.ToString(), "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_KHO", "MA_KHO", cbbKhoXuat.Text))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_KHO", cbbKhoXuat.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            // An empty unit code is skipped before the catalog lookup is made.
            if (row.Cells["MA_DVT"].Value.ToString().Trim().Length > 0 && getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value)) 
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DVT", row.Cells["MA_DVT"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(htb, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            AddDecimalValueToHashtable(htb, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
            AddDecimalValueToHashtable(htb, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);
            if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value)) 
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            AddDecimalValueToHashtable(htb, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);
            UtilVTHH.AddValueToHashtable(htb, "MASO_VAT", _MASO_VAT, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // TRUNG_DK and DA_DUYET go in through Hashtable.Add directly, not through the helper,
            // so the computed value is stored as it is.
            htb.Add("TRUNG_DK", (TaiKhoanTrung(LoaiCTU, row.Cells[colName1].Value.ToString(), row.Cells[colName2].Value.ToString())));
            htb.Add("DA_DUYET", DA_DUYET);
            UtilVTHH.AddValueToHashtable(htb, "CTNX_ID", ctnxKey, 0, NpgsqlTypes.NpgsqlDbType.Integer);
            // rowUpdate selects which detail-line key to link to: the key of the line being edited
            // or the key of a newly added line.
            if (rowUpdate)
            {
                UtilVTHH.AddValueToHashtable(htb, "HDNX_ID", intKeyHDON_NX_Update, 0, NpgsqlTypes.NpgsqlDbType.Integer);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(htb, "HDNX_ID", intKeyHDON_NX, 0, NpgsqlTypes.NpgsqlDbType.Integer);
            }
            // Prefix increment: the field is raised before its value is stored. If intKeySLGOC is
            // 41, this row gets PR_KEY 42 and the field stays at 42 for the next call.
            UtilVTHH.AddValueToHashtable(htb, "PR_KEY", ++intKeySLGOC, 0, NpgsqlTypes.NpgsqlDbType.Integer);
            // When editing, the row keeps the user name of the voucher selected in dgrLeft if that
            // user exists in USERS; otherwise, or for a new voucher, the logged-in user is
            // recorded. Update mode needs a current row in dgrLeft.
            if (isUpdate)
            {
                if (getDataIFS.IsExits("USERS", "USER_NAME", dgrLeft.CurrentRow.Cells["USER_NAME"].Value))
                {
                    UtilVTHH.AddValueToHashtable(htb, "USER_NAME", dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString(), "", NpgsqlTypes.NpgsqlDbType.Varchar);
                }
                else
                {
                    UtilVTHH.AddValueToHashtable(htb, "USER_NAME", frmParent.m_strUser, "", NpgsqlTypes.NpgsqlDbType.Varchar);
                }
            }
            else
            {
                UtilVTHH.AddValueToHashtable(htb, "USER_NAME", frmParent.m_strUser, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            }        
            // add value: MA_DONVI
            if (frmParent.m_strMaDVthanhvien.Length > 0)
            {
                htb.Add("MA_DONVI", frmParent.m_strMaDVthanhvien);
            }
            return htb;
        }
        /// <summary>
        /// Records the last used voucher number for a voucher type. It runs on the shared
        /// connection and transaction, so it commits or rolls back together with the other writes
        /// there.
        /// </summary>
        private bool UpdateLAST_CTU(Object maLoaiCTU, Object lastCTU)
        {
            // Quotes are doubled first and backslashes second, so O'B\1 becomes O''B\\1. The
            // reassignment only changes the local parameter.
            lastCTU = lastCTU.ToString().Replace("'", "''");
            lastCTU = lastCTU.ToString().Replace("\\", "\\\\");
            string sqlUpdate = "UPDATE \"DM_CTUKT\" SET \"LAST_CTU\" = '" + lastCTU.ToString() + "'" +
                                " WHERE \"MA_CTU\" = '" + maLoaiCTU.ToString().Replace("'", "''") + "'";
            // Units other than "1" or none keep their counter in DONVI_LAST_CTU, keyed by
            // MA_DONVI; otherwise the shared DM_CTUKT row is updated.
            if (!"1".Equals(frmParent.m_strMaDVthanhvien) && !"".Equals(frmParent.m_strMaDVthanhvien))
            {
                sqlUpdate = "UPDATE \"DONVI_LAST_CTU\" SET \"LAST_CTU\" = '" + lastCTU.ToString() + "'"
                    + " WHERE \"MA_CTU\" = '" + maLoaiCTU.ToString().Replace("'", "''") + "' and \"MA_DONVI\" = '" + frmParent.m_strMaDVthanhvien.Replace("'", "''") + "'";
            }
            return m_updateData.ExecuteQuery(sqlUpdate, connection, ref transaction);
        }
        /// <summary>
        /// Deletes the voucher header with this primary key inside the shared transaction and
        /// returns the result reported by Delete.
        /// </summary>
        private bool DeleteCTU_NXHH(Object key)
        {
            string strTableName = "CTU_NXHH";
            string strWhere = "\"PR_KEY\" = '" + key.ToString().Replace("'", "''") + "'";
            return m_updateData.Delete(strTableName, strWhere, connection, ref transaction);
        }
        /// <summary>
        /// Deletes every detail line whose FR_KEY points to the given header, inside the same
        /// transaction.
        /// </summary>
        private bool DeleteHDON_NX(Object frKey)
        {
            string strTableName = "HDON_NX";
            string strWhere = "\"FR_KEY\" = '" + frKey.ToString().Replace("'", "''") + "'";
            return m_updateData.Delete(strTableName, strWhere, connection, ref transaction);
        }
        /// <summary>
        /// Removes every SLGOC posting row carrying this CTNX_ID, which is the key GetHtbSLGOC
        /// writes into each row it builds.
        /// </summary>
        private bool DeleteSLGOC(Object CTNX_ID)
        {
            string strTableName = "SLGOC";
            string strWhere = "\"CTNX_ID\" = '" + CTNX_ID.ToString().Replace("'", "''") + "'";
            return m_updateData.Delete(strTableName, strWhere, connection, ref transaction);
        }
        /// <summary>
        /// Loads the detail lines of one header through FR_KEY. The left join rebuilds MA_LOAIKHOAN
        /// as "MA_LOAI.MA_LOAIKHOAN" when MA_LOAI is non-empty, e.g. "01" and "123" give "01.123".
        /// Otherwise the bare code is returned, and GetHtbSLGOC strips the prefix again.
        /// </summary>
        public DataTable GetHDON_NX(Object prKey)
        {
            string sql = "SELECT \"MA_VTU\", \"TEN_VTU\", \"MA_LOHANG\", \"MA_DVT\", \"MA_DVT1\", \"MA_DVT2\",\"SO_LUONG\", \"SO_LUONG1\", \"SO_LUONG2\", \"DON_GIA1\", \"THANH_TIEN\", \"TIEN_VON\", \"TIEN_BAN\", \"TIEN_HANG\", \"DGIA_VON\", \"GIA_VON\", \"THUEXUATNK\" ,\"TIENTHUENK\", \"THUETTDB\", \"TIEN_TTTDB\", \"TYLE_CK\", \"TIEN_CK\", \"MA_THUE\", \"TIEN_THUE\", \"CPHI_KHAC\", \"TIEN_GGIA\", \"TIEN_LPHI\", \"TKNO_TVON\", \"TKCO_TVON\", \"TKNO_TBAN\", \"TKCO_TBAN\", \"TKNO_TNK\", \"TKCO_TNK\", \"TKNO_TTTDB\", \"TKCO_TTTDB\", \"TKNO_CK\", \"TKCO_CK\", \"TKNO_VAT\", \"TKCO_VAT\", \"TKNO_GGIA\", \"TKCO_GGIA\", \"TKNO_LPHI\", \"TKCO_LPHI\", \"TKNO_CPHI\", \"TKCO_CPHI\", \"MA_NVON\",\"MA_PBAN\", \"MA_CHUONG\", CASE  WHEN \"DM_LOAIKHOAN\".\"MA_LOAI\" <>  '' THEN \"DM_LOAIKHOAN\".\"MA_LOAI\" || '.' || \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" WHEN \"DM_LOAIKHOAN\".\"MA_LOAI\" <> null THEN \"DM_LOAIKHOAN\".\"MA_LOAI\" || '.' || \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" ELSE \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" END as \"MA_LOAIKHOAN\", \"MA_KMCP\", \"MA_DTTH\", \"MA_CPXD\", \"MA_NVU\", \"FR_KEY\", \"PR_KEY\" FROM \"HDON_NX\" left join \"DM_LOAIKHOAN\" on \"HDON_NX\".\"MA_LOAIKHOAN\" = \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" where \"FR_KEY\" = '" + prKey.ToString().Replace("'", "''") + "'";
            return m_getData.GetDataTableBySql(sql);
        }
        public DataTable GetCTU_NXHH()
        {
            // Lists only headers with both warehouse codes filled in. TONG_TIEN is an empty text
            // column with no stored value behind it.
            string sql = "SELECT \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"MA_KHO\", \"MA_KHO2\", '' as \"TONG_TIEN\", \"DIEN_GIAI\", \"NHAP_XUAT\", \"XNK\",\"TK_NO\", \"TK_CO\", \"SOHD_KH\", \"NGAYHD_KH\", \"PR_KEY\" FROM \"CTU_NXHH\" where \"MA_KHO\" <> '' AND \"MA_KHO2\" <> ''";
            return m_getData.GetDataTableBySql(sql);
        }
        public DataTable GetCTU_NXHH(Object key)
        {
            // Same filter as the list query, narrowed to one key. TRANGTHAIDUYET is the constant
            // true for every row returned.
            string sql = "SELECT \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"MA_KHO\", \"MA_KHO2\", '' as \"TONG_TIEN\", \"DIEN_GIAI\", \"NHAP_XUAT\", \"XNK\", \"MA_DTPN\", cast('t' as boolean) as \"TRANGTHAIDUYET\", \"TK_NO\", \"TK_CO\", \"SOHD_KH\", \"NGAYHD_KH\", \"USER_NAME\", \"PR_KEY\" FROM \"CTU_NXHH\" where \"MA_KHO\" <> '' AND \"MA_KHO2\" <> '' and \"PR_KEY\" = '" + key.ToString().Replace("'", "''") + "'";
            return m_getData.GetDataTableBySql(sql);
        }

        /// <summary>
        /// Reads unit details through its own connection built from m_strConDBSYS, not the form's
        /// connection.
        /// </summary>
        public DataTable GetDonVi(string m_strConDBSYS, Object maDonVi)
        {
            string sql = "SELECT \"TEN_DONVI\", \"MASO_DV_SDNS\", \"DIACHI\" AS \"DIACHI_DONVI\", \"TEN_GIAMDOC_TTDV\" as \"THUTRUONGDONVI\", \"KETOAN_TRUONG\", \"TEN_NLB\" AS \"NGUOILAPBIEU\",\"TEN_THUKHO\" as \"THUKHO\" " +
                        " FROM \"DONVI\" " +
                        " where \"MA_DONVI\" = '" + maDonVi.ToString().Replace("'", "''") + "'";

            DataTable dt = new IFS2008_DataAccess.CGetData(m_strConDBSYS).GetDataTableBySql(sql);
            if (dt != null && dt.Rows.Count > 0)
            {
                string _maSo = dt.Rows[0]["MASO_DV_SDNS"].ToString();
                string _tenDonVi = dt.Rows[0]["TEN_DONVI"].ToString();

                // The code and name pass by reference through GetDonViMaSo and are written back
                // into the first row before the table is returned.
                IFS2008_Util.Common.GetDonViMaSo(ref _maSo, ref _tenDonVi);
                dt.Rows[0]["MASO_DV_SDNS"] = _maSo;
                dt.Rows[0]["TEN_DONVI"] = _tenDonVi;
            }
            return dt;
        }

        /// <summary>
        /// Lists voucher-register entries whose date falls in the year held in
        /// frmParent.m_strNamBC, with the date rendered as DD/MM/YYYY text. The result is also kept
        /// in dtTableCTGS.
        /// </summary>
        private DataTable GetDM_CTGS()
        {
            string strSQL = "select \"SO_CTGS\",to_char(\"NGAY_CTGS\",'DD/MM/YYYY') AS \"NGAY_CTGS\",\"TEN_CTGS\" from \"DM_CTGS\" " +
                " where to_char(\"NGAY_CTGS\",'YYYY') = '" + frmParent.m_strNamBC.Replace("'", "''") + "'" ;
            dtTableCTGS = m_getData.GetDataTableBySql(strSQL);
            return dtTableCTGS;
        }

        /// <summary>
        /// Takes a comma-separated list of account codes and returns the MA_DTTH items linked to
        /// them. It builds PostgreSQL regular expressions (the ~ operator) that treat MATK_LQ as a
        /// comma-separated list. An empty input, or one that matches nothing, returns the top-level
        /// items instead.
        /// </summary>
        private DataTable getDatatableDTTH_ByMA_TK(string strMA_TK)
        {
            if (!strMA_TK.Equals(""))
            {
                string strMaTK = "";
                // tách chuỗi theo dấu phẩy
                string[] arrayMaTK = strMA_TK.Split(',');

                foreach (string strMa_TK in arrayMaTK)
                {
                    string strMa = strMa_TK.Trim();
                    // The four alternatives match the code as the first, a middle, the last or the
                    // only element. A code of three or more characters also matches its first
                    // three characters: "1121" matches "1121" and "112", while "51" matches only
                    // "51".
                    strMa = strMa.Length < 3 ? string.Format("^{0},.+$|^.+,{0},.+$|^.+,{0}$|^{0}$", strMa) :
                        string.Format("^{0},.+$|^.+,{0},.+$|^.+,{0}$|^{0}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$|^{1}$", strMa, strMa.Substring(0, 3));


                    // Joins the patterns built for each code with '|' into one alternation.
                    strMaTK += strMaTK.Equals("") ? strMa : "|" + strMa;
                }


                // ketqua
                DataTable tableMA_DTTH = new DataTable();

                string sqlMain = @"SELECT ""MA_DTTH"", ""MATK_LQ"", ""PARENT"" FROM ""DM_DTTH"" WHERE ""MATK_LQ"" ~'{0}' ORDER BY ""MA_DTTH""";
                sqlMain = string.Format(sqlMain, strMaTK.Replace("'", "''"));

                tableMA_DTTH = m_getData.GetDataTableBySql(sqlMain);
                string strMaDTTH = "";
                string strParent = "";

                // select theo regular expression
                foreach (DataRow r in tableMA_DTTH.Rows)
                {
                    string maDTTH = r["MA_DTTH"].ToString().Replace("'", "''");
                    // Builds an exact-match list such as "^A01$|^B02$" from every item whose
                    // MATK_LQ matched.
                    strMaDTTH += !strMaDTTH.Equals("") ? string.Format("|^{0}$", maDTTH) :  string.Format("^{0}$", maDTTH);               
                    // For a matched item with no parent, children are also taken whose PARENT is
                    // that code followed only by digits. For example, ^A01\d*$ matches PARENT
                    // "A01" or "A012".
                    if (r["PARENT"].ToString().Equals(""))
                    {
                        strParent += !strParent.Equals("") ? string.Format("|^{0}\\d*$", maDTTH) : string.Format("^{0}\\d*$", maDTTH);
                    }
                }
                

                if (!strMaDTTH.Equals(""))
                {
                    string sql = @"SELECT ""MA_DTTH"", ""TEN_DTTH"" FROM ""DM_DTTH"" WHERE ({0} {1})  ORDER BY ""MA_DTTH""";

                    // The second query returns the matched items themselves, plus the children
                    // selected by the optional OR clause on PARENT.
                    strMaDTTH = string.Format(@"""MA_DTTH"" ~'{0}'", strMaDTTH);

                    if (!strParent.Equals(""))
                    {
                        strParent = string.Format(@"OR ""PARENT"" ~'{0}'", strParent);
                    }
                    sql = string.Format(sql, strMaDTTH, strParent);

                    tableMA_DTTH = m_getData.GetDataTableBySql(sql);

                    return tableMA_DTTH;
                }

                {
                    // Reached when no item matched: it returns the items whose PARENT consists
                    // only of '.' characters, the same result as an empty input.
                    string sqlEmp = @"SELECT ""MA_DTTH"", ""TEN_DTTH"" FROM ""DM_DTTH"" WHERE ""PARENT"" ~'^\.+$' ORDER BY ""MA_DTTH""";
                    return m_getData.GetDataTableBySql(sqlEmp);
                }
            }
            else
            {
                string sql1 = @"SELECT ""MA_DTTH"", ""TEN_DTTH"" FROM ""DM_DTTH"" WHERE ""PARENT"" ~'^\.+$' ORDER BY ""MA_DTTH""";
                return m_getData.GetDataTableBySql(sql1);
            }
        }

        /// <summary>
        /// Loads the header for key and copies it into the controls. If no header exists, the form
        /// is cleared instead.
        /// </summary>
        private void BindControl(Object key)
        {
            DataTable tabCTU_NXHH = getDataIFS.GetCTU_NXHH(key);
            if (tabCTU_NXHH.Rows.Count == 0)
            {
                ResetControl1();
                return;
            }
            DataRow rowCTU_NXHH = tabCTU_NXHH.Rows[0];

            cbbKhoXuat.Text = rowCTU_NXHH["MA_KHO"].ToString();
            cbbKhoNhap.Text = rowCTU_NXHH["MA_KHO2"].ToString();
            try
            {
                // An empty or unparsable date clears the field.
                txtNgayNhapXuat.Date_DatabaseType = DateTime.Parse(rowCTU_NXHH["NGAY_CTU"].ToString());
            }
            catch { txtNgayNhapXuat.Text = ""; }
            txtSoPhieuXuat.Text = rowCTU_NXHH["SO_CTU"].ToString();
            try
            {
                txtNgayHT.Date_DatabaseType = DateTime.Parse(rowCTU_NXHH["NGAY_VAOSO"].ToString());
            }
            catch { txtNgayHT.Text = ""; }
            txtSoCTGS.Text = rowCTU_NXHH["SO_CTGS"].ToString();
            try
            {
                // An empty NGAY_CTGS clears the box without trying to parse it.
                if (rowCTU_NXHH["NGAY_CTGS"].ToString().Length == 0) txtNgayCTGS.Text = "";
                else txtNgayCTGS.Date_DatabaseType = DateTime.Parse(rowCTU_NXHH["NGAY_CTGS"].ToString());
            }
            catch
            {
                txtNgayCTGS.Text = "";
            }
            txtDienGiai.Text = rowCTU_NXHH["DIEN_GIAI"].ToString();
            cbbDTPhapNhan.Text = rowCTU_NXHH["MA_DTPN"].ToString();
            cbbPTNX.Text = rowCTU_NXHH["MA_PTNX"].ToString();
            chkSUAGIAVON.Checked = IFS.ConvertIFS.ToBoolean(rowCTU_NXHH["SUAGIAVON"].ToString());
            // The detail grid is bound before TinhTong() runs, so the totals are computed from the
            // lines just loaded.
            dgrChiTiet_Bind(key);
            TinhTong();
        }
        /// <summary>
        /// b = true locks the header fields, buttons and grid for viewing, and b = false unlocks
        /// them.
        /// </summary>
        private void ControlReadOnly(bool b)
        {
            cbbKhoNhap.Enabled = !b;
            cbbKhoXuat.Enabled = !b;
            txtNgayNhapXuat.ReadOnly = b;
            txtSoPhieuXuat.ReadOnly = b;
            txtNgayHT.ReadOnly = b;
            txtSoCTGS.ReadOnly = b;
            txtDienGiai.ReadOnly = b;
            cbbDTPhapNhan.Enabled = !b;
            cbbPTNX.Enabled = !b;
            btnAdd.Enabled = !b;
            btnDelete.Enabled = !b;
            chkSUAGIAVON.Enabled = !b;
            dgrChiTiet.ReadOnly = b;
            // The call passes true whichever way b goes. It is skipped when the grid has no
            // columns yet.
            if (dgrChiTiet.Columns.Count > 0)
                ReadOnlyColumns(dgrChiTiet, true, new string[] { 
                    "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", 
                    "TIEN_THUE", "TIENTHUENK","TIEN_TTTDB","TIEN_CK","GIA_VON"});
        }

        /// <summary>
        /// Clears every header field, info label and the detail grid. The grid's DataSource is
        /// expected to be a DataTable, whose rows are emptied directly.
        /// </summary>
        private void ResetControl1()
        {
            if (dgrChiTiet.Rows.Count > 0)
            {
                (dgrChiTiet.DataSource as DataTable).Rows.Clear();
            }
            cbbKhoNhap.Text = "";
            cbbKhoXuat.Text = "";
            txtNgayNhapXuat.Text = "";
            txtSoPhieuXuat.Text = "";
            txtNgayHT.Text = "";
            txtSoCTGS.Text = "";
            txtNgayCTGS.Text = "";
            txtDienGiai.Text = "";
            cbbDTPhapNhan.Text = "";
            cbbPTNX.Text = "";
            lblSoLuongTon.Text = "";
            lblTonSoLuong.Text = "";
            lblMaHang.Text = "";
            lblDonViTinhGoc.Text = "";
            lblTenVTU.Text = "";
            chkSUAGIAVON.Checked = false;
        }
        /// <summary>
        /// Copies one value by name. The key must name a column of dr; Hashtable returns null for a
        /// key that was never added.
        /// </summary>
        private void AddValueToDataRow(DataRow dr, Hashtable htb, string key)
        {
            dr[key] = htb[key];
        }
        /// <summary>
        /// Sums one column over all grid rows after passing each cell's text through
        /// removeSepaNumber. A cell whose value is null or that fails to convert adds 0, so rows 5,
        /// null and 7 give 12.
        /// </summary>
        private decimal TinhTong(DataGridView dgr, string colName)
        {
            decimal value = 0;
            decimal TongTien = 0;
            foreach (DataGridViewRow row in dgr.Rows)
            {
                try
                {
                    value = IFS.ConvertIFS.ToDecimal(row.Cells[colName].Value.ToString().removeSepaNumber());
                }
                catch
                {
                    value = 0;
                }
                TongTien += value;
            }
            return TongTien;
        }

        /// <summary>
        /// Same sum, limited to rows whose MA_VTU equals maVTU by object.Equals. Values of
        /// different types, such as the int 5 and the string "5", do not match.
        /// </summary>
        private decimal TinhTong(DataGridView dgr, Object maVTU, string colName)
        {
            decimal value = 0;
            decimal TongTien = 0;
            foreach (DataGridViewRow row in dgr.Rows)
            {
                if(object.Equals(row.Cells["MA_VTU"].Value, maVTU))
                {
                    try
                    {
                        value = IFS.ConvertIFS.ToDecimal(row.Cells[colName].Value.ToString().removeSepaNumber());
                    }
                    catch
                    {
                        value = 0;
                    }
                    TongTien += value;
                }
            }
            return TongTien;
        }

        /// <summary>
        /// The flag decides whether each cell's text goes through removeSepaNumber before ToDecimal
        /// or is converted as it is. Any row that fails to convert adds 0.
        /// </summary>
        private decimal TinhTong(DataGridView dgr,Object maVTU, string colName,Boolean removeSepaNumber)
        {
            decimal value = 0;
            decimal TongTien = 0;
            foreach (DataGridViewRow row in dgr.Rows)
            {
                if (object.Equals(row.Cells["MA_VTU"].Value, maVTU))
                {
                    if (removeSepaNumber)
                    {
                        try
                        {
                            value = IFS.ConvertIFS.ToDecimal(row.Cells[colName].Value.ToString().removeSepaNumber());
                        }
                        catch
                        {
                            value = 0;
                        }
                    }
                    else
                    {
                        try
                        {
                            value = IFS.ConvertIFS.ToDecimal(row.Cells[colName].Value.ToString());
                        }
                        catch
                        {
                            value = 0;
                        }
                    }
                    TongTien += value;
                }
            }
            return TongTien; 
        }
    }
}
