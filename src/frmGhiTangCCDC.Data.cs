/*
 * Builds and runs the data access behind a voucher form. GetHtbSLGOC turns the header controls and
 * one detail grid row into a column-to-value Hashtable for one SLGOC posting, pairing a
 * debit-account column with its amount column. The update and delete helpers pass the form's
 * connection and transaction by ref to m_updateData, so the caller must have them open. The
 * readers return voucher, invoice-line, unit, CTGS catalogue and cost-object lists as DataTables.
 * BindControl copies one voucher header into the controls, then binds the detail grid and
 * recomputes totals, and ControlReadOnly switches the controls between editable and locked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Npgsql;
using System.Windows.Forms;
using IFS;
using IFS2008_Controls;
using DataTable = System.Data.DataTable;
using DataRow = System.Data.DataRow;
using IFS.Util;
namespace VTHH
{
    public partial class frmGhiTangCCDC : VTHH.frmCNCT_VTHH_Parent
    {
        #region  ACTIONLOG SUPPORT

        /// <summary>
        /// lấy ra hastable cho bảng SLGOC
        /// </summary>
        /// <param name="row">dòng chi tiết</param>
        /// <param name="colName1">tên cột tk nợ</param>
        /// <param name="colName2">tên cột tk có</param>
        /// <returns></returns>
        private Hashtable GetHtbSLGOC(DataGridViewRow row, string colName1, string colName2)
        {
            Hashtable htbInput = new Hashtable();
            UtilVTHH.AddValueToHashtable(htbInput, "MA_CTU", LoaiCTU, "");
            UtilVTHH.AddValueToHashtable(htbInput, "SO_CTU", txtSoPhieuXuat.Text, "");
            UtilVTHH.AddValueToHashtable(htbInput, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now , NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htbInput, "SERIE_VAT", txtSoSerieVAT.Text, "");
            UtilVTHH.AddValueToHashtable(htbInput, "SO_CTGS", txtSoCTGS.Text, "");
            // When the CTGS date box is empty, null is passed instead of GetValue2(), so no date
            // is derived from blank text; NGAY_HT below follows the same rule.
            UtilVTHH.AddValueToHashtable(htbInput, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htbInput, "NGAY_HT", txtNgayHT.isTextNull ? null : (object)txtNgayHT.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            // The map is built once and kept in the field for later calls. Each key is a
            // debit-account column and its value is the amount column posted with it. colName1
            // must be one of these keys, or the Dictionary indexer throws KeyNotFoundException.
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
            // The description joins the voucher type, the voucher number, the header description
            // and the grid header text of the amount column. For colName1 "TKNO_VAT" it ends with
            // the header of the TIEN_THUE column.
            string diengiai = LoaiCTU + " " + txtSoPhieuXuat.Text + " " + txtDienGiai.Text + " " + dgrChiTiet.Columns[_cotSoTienDinhKhoan[colName1]].HeaderText;
            UtilVTHH.AddValueToHashtable(htbInput, "DIEN_GIAI", diengiai, "");
            // NO_CO stays "N" unless DM_CTUKT has a row for this voucher type. Any exception from
            // the lookup is swallowed and leaves the default, including Rows[0] on an empty
            // result.
            string NO_CO = "N";
            try
            {
                NO_CO = getDataIFS.GetTable("DM_CTUKT", "\"MA_CTU\" = '" + LoaiCTU.Replace("'", "''") + "'", new string[] { "NO_CO" }).Rows[0]["NO_CO"].ToString();
            }
            catch
            {
            }
            UtilVTHH.AddValueToHashtable(htbInput, "NO_CO", NO_CO, "");
            // SO_TIEN is the amount cell paired with colName1 through the map, so each
            // debit-account column yields its own posting amount.
            AddDecimalValueToHashtable(htbInput, "SO_TIEN", row.Cells[_cotSoTienDinhKhoan[colName1]].Value);
            // Each catalogue-coded value is added only when IsExits finds it in its catalogue
            // table. An unknown or blank code leaves the key out of the hashtable rather than
            // storing it.
            if (getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName1].Value))
                UtilVTHH.AddValueToHashtable(htbInput, "TK_NO", row.Cells[colName1].Value, null);
            if (getDataIFS.IsExits("DM_TK", "MA_TK", row.Cells[colName2].Value))
                UtilVTHH.AddValueToHashtable(htbInput, "TK_CO", row.Cells[colName2].Value, null);
            // The same legal-entity code fills both the credit and debit sides. The KMCP, DTTH,
            // NVON, LOAIKHOAN, CHUONG and CPXD blocks below do the same.
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
            {
                UtilVTHH.AddValueToHashtable(htbInput, "DTPN_CO", cbbDTPhapNhan.Text, null);
                UtilVTHH.AddValueToHashtable(htbInput, "DTPN_NO", cbbDTPhapNhan.Text, null);
            }
            if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbInput, "KMCP_CO", row.Cells["MA_KMCP"].Value, null);
                UtilVTHH.AddValueToHashtable(htbInput, "KMCP_NO", row.Cells["MA_KMCP"].Value, null);
            }
            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbInput, "DTTH_CO", row.Cells["MA_DTTH"].Value, null);
                UtilVTHH.AddValueToHashtable(htbInput, "DTTH_NO", row.Cells["MA_DTTH"].Value, null);
            }
            if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbInput, "NVON_CO", row.Cells["MA_NVON"].Value, null);
                UtilVTHH.AddValueToHashtable(htbInput, "NVON_NO", row.Cells["MA_NVON"].Value, null);
            }
            // The grid shows MA_LOAIKHOAN as "MA_LOAI.MA_LOAIKHOAN", the form GetHDON_NX builds,
            // so only the text after the first dot is kept. "A.123" becomes "123", and a code with
            // no dot is kept whole because IndexOf returns -1 and Substring(0) is used.
            string MA_LOAI = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            if (MA_LOAI.Trim().Length > 0)
                MA_LOAI = MA_LOAI.Substring(MA_LOAI.IndexOf('.') + 1);
            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", MA_LOAI))
            {
                UtilVTHH.AddValueToHashtable(htbInput, "LOAIKHOAN_CO", MA_LOAI, null);
                UtilVTHH.AddValueToHashtable(htbInput, "LOAIKHOAN_NO", MA_LOAI, null);
            }
            if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbInput, "CHUONG_CO", row.Cells["MA_CHUONG"].Value, null);
                UtilVTHH.AddValueToHashtable(htbInput, "CHUONG_NO", row.Cells["MA_CHUONG"].Value, null);
            }
            if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbInput, "CPXD_CO", row.Cells["MA_CPXD"].Value, null);
                UtilVTHH.AddValueToHashtable(htbInput, "CPXD_NO", row.Cells["MA_CPXD"].Value, null);
            }
            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbInput, "MA_NVU", row.Cells["MA_NVU"].Value, null);
            }
            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
            {
                UtilVTHH.AddValueToHashtable(htbInput, "MA_NTE", cbbMaNTE.Text, "");
            }
            UtilVTHH.AddValueToHashtable(htbInput, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlTypes.NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(htbInput, "SOHD_KH", txtSoHoaDon.Text, "");
            UtilVTHH.AddValueToHashtable(htbInput, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htbInput, "NHAP_XUAT", _NhapXuat.ToString(), "");
            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
                UtilVTHH.AddValueToHashtable(htbInput, "MA_PTNX", cbbPTNX.Text, "");
            if (getDataIFS.IsExits("DM_KHO", "MA_KHO", cbbKho.Text))
                UtilVTHH.AddValueToHashtable(htbInput, "MA_KHO", cbbKho.Text, "");
            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
                UtilVTHH.AddValueToHashtable(htbInput, "MA_VTU", row.Cells["MA_VTU"].Value, "");
            // The unit is looked up only when its cell is non-blank, so an empty unit never
            // reaches the catalogue check.
            if (row.Cells["MA_DVT"].Value.ToString().Trim().Length > 0)
                if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
                    UtilVTHH.AddValueToHashtable(htbInput, "MA_DVT", row.Cells["MA_DVT"].Value, null);
            UtilVTHH.AddValueToHashtable(htbInput, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "");
            AddDecimalValueToHashtable(htbInput, "SO_LUONG", row.Cells["SO_LUONG"].Value);
            AddDecimalValueToHashtable(htbInput, "TIEN_HANG", row.Cells["TIEN_HANG"].Value);
            if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value))
                UtilVTHH.AddValueToHashtable(htbInput, "MA_THUE", row.Cells["MA_THUE"].Value, null);
            AddDecimalValueToHashtable(htbInput, "TIEN_THUE", row.Cells["TIEN_THUE"].Value);
            UtilVTHH.AddValueToHashtable(htbInput, "MASO_VAT", _MASO_VAT, "");
            // TRUNG_DK and DA_DUYET go in with Hashtable.Add directly and bypass the default
            // handling of AddValueToHashtable.
            htbInput.Add("TRUNG_DK", TaiKhoanTrung(LoaiCTU, row.Cells[colName1].Value.ToString(), row.Cells[colName2].Value.ToString()));
            htbInput.Add("DA_DUYET", DA_DUYET);
            // CTNX_ID links the posting to the voucher key, and DeleteSLGOC later removes postings
            // by this value.
            UtilVTHH.AddValueToHashtable(htbInput, "CTNX_ID", CtuKey, 0, NpgsqlTypes.NpgsqlDbType.Integer);
            UtilVTHH.AddValueToHashtable(htbInput, "HDNX_ID", intKeyHDON_NX, 0, NpgsqlTypes.NpgsqlDbType.Integer);
            // The pre-increment makes each call take the next key and advance the field. If
            // intKeySLGOC is 10, this row gets PR_KEY 11 and the next call gets 12.
            UtilVTHH.AddValueToHashtable(htbInput, "PR_KEY", ++intKeySLGOC, 0, NpgsqlTypes.NpgsqlDbType.Integer);
            // On update, the user stored on the voucher selected in dgrLeft is kept when USERS
            // still contains it. Otherwise, and for every new voucher, the current user m_strUser
            // is written.
            if (this.isUpdate)
            {
                if (getDataIFS.IsExits("USERS", "USER_NAME", dgrLeft.CurrentRow.Cells["USER_NAME"].Value))
                	UtilVTHH.AddValueToHashtable(htbInput,"USER_NAME",dgrLeft.CurrentRow.Cells["USER_NAME"].Value.ToString(), "");
                else
                	UtilVTHH.AddValueToHashtable(htbInput,"USER_NAME",m_strUser, "");
            }else
            {
                UtilVTHH.AddValueToHashtable(htbInput,"USER_NAME",m_strUser, "");
            }
            // MA_DONVI is set only when a member-unit code is present.
            if (m_strMaDVthanhvien.Length > 0)
            {
                htbInput.Add("MA_DONVI", m_strMaDVthanhvien);
            }
            return htbInput;
        }

        /// <summary>
        /// update lct đến số chứng từ mới nhất
        /// </summary>
        /// <param name="maLoaiCTU"></param>
        /// <param name="lastCTU"></param>
        /// <returns></returns>
        private bool UpdateLAST_CTU(object maLoaiCTU, object lastCTU)
        {
            // Single quotes are doubled so the values fit inside SQL string literals. Backslashes
            // in the number are doubled as well, so O'1 becomes O''1.
            lastCTU = lastCTU.ToString().Replace("'", "''");
            lastCTU = lastCTU.ToString().Replace("\\", "\\\\");
            maLoaiCTU = maLoaiCTU.ToString().Replace("'", "''");
            string strSql = "UPDATE \"DM_CTUKT\" SET \"LAST_CTU\" = '" + lastCTU.ToString() + "' WHERE \"MA_CTU\" = '" + maLoaiCTU.ToString() + "'";
            // For a member unit other than "1" and not empty, the last number is kept per unit in
            // DONVI_LAST_CTU instead of the shared DM_CTUKT row.
            if (!"1".Equals(m_strMaDVthanhvien) && !"".Equals(m_strMaDVthanhvien))
            {
                strSql = "UPDATE \"DONVI_LAST_CTU\" SET \"LAST_CTU\" = '" + lastCTU.ToString() + "' WHERE \"MA_CTU\" = '" + maLoaiCTU.ToString() + "' and \"MA_DONVI\" = '" + m_strMaDVthanhvien.Replace("'", "''") + "'";
            }
            // The statement runs inside the caller's transaction, and the bool returned is the
            // result of ExecuteQuery.
            return m_updateData.ExecuteQuery(strSql, connection, ref transaction);
        }

        /// <summary>
        /// Xóa CTU_NXHH
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private bool DeleteCTU_NXHH(object key)
        {
            string table = "CTU_NXHH";
            // The key is compared as a quoted text literal with quotes doubled. The removal joins
            // the caller's transaction like the other helpers.
            string where = "\"PR_KEY\" = '" + key.ToString().Replace("'", "''") + "'";
            return m_updateData.Delete(table, where, connection, ref transaction);
        }

        /// <summary>
        /// xóa hóa đơn NXHH
        /// </summary>
        /// <param name="frKey"></param>
        /// <returns></returns>
        private bool DeleteHDON_NX(object frKey)
        {
            string table = "HDON_NX";
            // Every invoice line whose FR_KEY equals the given voucher key is removed, which is
            // the same link GetHDON_NX reads by.
            string where = "\"FR_KEY\" = '" + frKey.ToString().Replace("'", "''") + "'";
            return m_updateData.Delete(table, where, connection, ref transaction);
        }

        /// <summary>
        /// xóa SLGOC
        /// </summary>
        /// <param name="CTNX_ID"></param>
        /// <returns></returns>
        private bool DeleteSLGOC(object CTNX_ID)
        {
            string table = "SLGOC";
            // SLGOC postings are removed by CTNX_ID, the voucher key that GetHtbSLGOC stores in
            // each posting.
            string where = "\"CTNX_ID\" = '" + CTNX_ID.ToString().Replace("'", "''") + "'";
            return m_updateData.Delete(table, where, connection, ref transaction);
        }

        /// <summary>
        /// lấy hóa đơn NXHH
        /// </summary>
        /// <param name="prKey"></param>
        /// <returns></returns>
        private DataTable GetHDON_NX(object prKey)
        {
            // The left join to DM_LOAIKHOAN turns MA_LOAIKHOAN into "MA_LOAI.MA_LOAIKHOAN" when
            // MA_LOAI is non-empty and keeps the bare code otherwise. GetHtbSLGOC strips that
            // prefix again. Rows are the invoice lines whose FR_KEY matches the voucher key.
            string strSql = "SELECT \"MA_VTU\", \"TEN_VTU\", \"MA_LOHANG\", \"MA_DVT\", \"MA_DVT1\", \"MA_DVT2\",\"SO_LUONG\", \"SO_LUONG1\", \"SO_LUONG2\", \"DON_GIA1\", \"THANH_TIEN\", \"TIEN_VON\", \"TIEN_BAN\", \"TIEN_HANG\", \"DGIA_VON\", \"GIA_VON\", \"THUEXUATNK\" ,\"TIENTHUENK\", \"THUETTDB\", \"TIEN_TTTDB\", \"TYLE_CK\", \"TIEN_CK\", \"MA_THUE\", \"TIEN_THUE\", \"CPHI_KHAC\", \"MA_PBAN\", \"TIEN_GGIA\", \"TIEN_LPHI\", \"TKNO_TVON\", \"TKCO_TVON\", \"TKNO_TBAN\", \"TKCO_TBAN\", \"TKNO_TNK\", \"TKCO_TNK\", \"TKNO_TTTDB\", \"TKCO_TTTDB\", \"TKNO_CK\", \"TKCO_CK\", \"TKNO_VAT\", \"TKCO_VAT\", \"TKNO_GGIA\", \"TKCO_GGIA\", \"TKNO_LPHI\", \"TKCO_LPHI\", \"TKNO_CPHI\", \"TKCO_CPHI\", \"MA_NVON\", \"MA_CHUONG\", CASE  WHEN \"DM_LOAIKHOAN\".\"MA_LOAI\" <>  '' THEN \"DM_LOAIKHOAN\".\"MA_LOAI\" || '.' || \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" WHEN \"DM_LOAIKHOAN\".\"MA_LOAI\" <> null THEN \"DM_LOAIKHOAN\".\"MA_LOAI\" || '.' || \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" ELSE \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" END as \"MA_LOAIKHOAN\", \"MA_KMCP\", \"MA_DTTH\", \"MA_CPXD\", \"MA_NVU\", \"FR_KEY\", \"PR_KEY\" FROM \"HDON_NX\" left join \"DM_LOAIKHOAN\" on \"HDON_NX\".\"MA_LOAIKHOAN\" = \"DM_LOAIKHOAN\".\"MA_LOAIKHOAN\" where \"FR_KEY\" = '" + prKey.ToString().Replace("'", "''") + "'";

            return m_getData.GetDataTableBySql(strSql);
        }

        /// <summary>
        /// lấy bảng ctu nxhh
        /// </summary>
        /// <returns></returns>
        private DataTable GetCTU_NXHH()
        {
            // TONG_TIEN is selected as an empty text column beside the stored columns, and only
            // vouchers with a null MA_KHO2 are listed.
            string strSql = "SELECT \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"MA_KHO\", '' as \"TONG_TIEN\", \"NHAP_XUAT\", \"XNK\", \"PR_KEY\" FROM \"CTU_NXHH\""
                            + " where \"MA_KHO2\" IS NULL";

            return m_getData.GetDataTableBySql(strSql);
        }

        /// <summary>
        /// lấy bảng ctu nxhh
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private DataTable GetCTU_NXHH(object key)
        {
            // TRANGTHAIDUYET is the constant true for the returned row. The MA_KHO2 IS NULL filter
            // matches the list query, so a key outside that list returns no row.
            string strSql = "SELECT \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"MA_KHO\", \"MA_KHO2\", '' AS \"TONG_TIEN\", " + "\"DIEN_GIAI\", \"NHAP_XUAT\", \"XNK\", \"MA_DTPN\", cast('t' as boolean) as \"TRANGTHAIDUYET\", "
                            + "\"TK_NO\", \"TK_CO\", \"SOHD_KH\", \"NGAYHD_KH\", \"USER_NAME\", \"PR_KEY\" FROM \"CTU_NXHH\" where \"MA_KHO2\" IS NULL and \"PR_KEY\" = '" + key.ToString().Replace("'", "''") + "'";

            return m_getData.GetDataTableBySql(strSql);
        }

        /// <summary>
        /// lấy bảng đơn vị
        /// </summary>
        /// <param name="maDonVi"></param>
        /// <returns></returns>
        private DataTable GetDonVi(string m_strConDBSYS, object maDonVi)
        {
            string strSql = "SELECT \"TEN_DONVI\", \"MASO_DV_SDNS\", \"DIACHI\" AS \"DIACHI_DONVI\", \"TEN_GIAMDOC_TTDV\" as \"THUTRUONGDONVI\", \"KETOAN_TRUONG\", \"TEN_NLB\" AS \"NGUOILAPBIEU\",\"TEN_THUKHO\" as \"THUKHO\" " +
                            " FROM \"DONVI\" " +
                            " where \"MA_DONVI\" = '" + maDonVi.ToString().Replace("'", "''") + "'";
            // The query runs against the system database named by m_strConDBSYS through a new
            // CGetData, not through m_getData.
            DataTable dt = (new IFS2008_DataAccess.CGetData(m_strConDBSYS)).GetDataTableBySql(strSql);
            // Only the first row's code and name pass through GetDonViMaSo by ref and are written
            // back. An empty or null result is returned unchanged.
            if (dt != null && dt.Rows.Count > 0)
            {
                string maso = dt.Rows[0]["MASO_DV_SDNS"].ToString();
                string tendonvi = dt.Rows[0]["TEN_DONVI"].ToString();
                IFS2008_Util.Common.GetDonViMaSo(ref maso, ref tendonvi);
                dt.Rows[0]["MASO_DV_SDNS"] = maso;
                dt.Rows[0]["TEN_DONVI"] = tendonvi;
            }
            return dt;
        }

        /// <summary>
        /// lay ve danh muc chung tu ghi so
        /// </summary>
        /// <returns></returns>
        private DataTable GetDM_CTGS()
        {
            // The CTGS list is cached in dtTableCTGS after the first call and is limited to the
            // year in m_strNamBC. NGAY_CTGS comes back as DD/MM/YYYY text.
            if (dtTableCTGS == null)
            {
                string query = "select \"SO_CTGS\",to_char(\"NGAY_CTGS\",'DD/MM/YYYY') AS \"NGAY_CTGS\",\"TEN_CTGS\""
                               + " from \"DM_CTGS\" where to_char(\"NGAY_CTGS\",'YYYY') = '" + m_strNamBC.Replace("'", "''") +
                               "'";
                dtTableCTGS = m_getData.GetDataTableBySql(query);
            }
            return dtTableCTGS;
        }

        /// <summary>
        /// Takes a comma-separated list of account codes and returns the MA_DTTH and TEN_DTTH rows
        /// of DM_DTTH reached through their MATK_LQ lists. An empty string returns every row whose
        /// PARENT is only dots.
        /// </summary>
        private DataTable getDatatableDTTH_ByMA_TK(string strMA_TK)
        {
            if (!strMA_TK.Equals(""))
            {
                string[] arrMATK = strMA_TK.Split(',');
                string strMATK_LQ = "";
                foreach (string strItem in arrMATK)
                {
                    string item = strItem.Trim();
                    // The alternatives match the code as a whole item of the comma list in
                    // MATK_LQ: first, middle, last or only item. Codes of three or more characters
                    // also match their first three characters, so "1521" matches MATK_LQ "111,152"
                    // through "^.+,152$".
                    item = (item.Length < 3) ? string.Format("^{0},.+$|^.+,{0},.+$|^.+,{0}$|^{0}$", item) : string.Format("^{0},.+$|^.+,{0},.+$|^.+,{0}$|^{0}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$|^{1}$", item, item.Substring(0, 3));
                    // The alternatives for all codes are joined with "|" into one regular
                    // expression for the ~ operator.
                    strMATK_LQ += (strMATK_LQ.Equals("")) ? item : "|" + item;
                }
                DataTable dt = new DataTable();
                string strSql = "SELECT \"MA_DTTH\", \"MATK_LQ\", \"PARENT\" FROM \"DM_DTTH\" " +
                                "WHERE \"MATK_LQ\" ~'{0}' ORDER BY \"MA_DTTH\"";
                strSql = string.Format(strSql, strMATK_LQ.Replace("'", "''"));
                dt = m_getData.GetDataTableBySql(strSql);
                string strChildMA_DTTH = "";
                string strParentMA_DTTH = "";
                // The child pattern exact-matches every MA_DTTH found. Rows with an empty PARENT
                // add a parent pattern that matches any PARENT made of that code followed by
                // digits.
                foreach (DataRow rowItem in dt.Rows)
                {
                    strChildMA_DTTH += (!strChildMA_DTTH.Equals("")) ? string.Format("|^{0}$", rowItem["MA_DTTH"].ToString()) : string.Format("^{0}$", rowItem["MA_DTTH"].ToString());
                    if (rowItem["PARENT"].ToString().Equals(""))
                    {
                        strParentMA_DTTH += (!strParentMA_DTTH.Equals("")) ? string.Format("|^{0}\\d*$", rowItem["MA_DTTH"].ToString()) : string.Format("^{0}\\d*$", rowItem["MA_DTTH"].ToString());
                    }
                }
                if (!strChildMA_DTTH.Equals(""))
                {
                    // Rows matched by code must have a PARENT of one or more dots; children of a
                    // top-level cost object are matched through PARENT.
                    strSql = "SELECT \"MA_DTTH\", \"TEN_DTTH\" FROM \"DM_DTTH\" WHERE ({0} AND \"PARENT\" ~'^\\.+$') {1} ORDER BY \"MA_DTTH\"";
                    strChildMA_DTTH = string.Format("\"MA_DTTH\" ~'{0}'", strChildMA_DTTH.Replace("'", "''"));
                    if (!strParentMA_DTTH.Equals(""))
                    {
                        strParentMA_DTTH = string.Format("OR \"PARENT\" ~'{0}'", strParentMA_DTTH.Replace("'", "''"));
                    }
                    strSql = string.Format(strSql, strChildMA_DTTH, strParentMA_DTTH);
                    dt = m_getData.GetDataTableBySql(strSql);
                    return dt;
                }
                else
                {
                    // When no cost object lists any of the accounts, every row whose PARENT is
                    // only dots is returned.
                    string strSql1 = "SELECT \"MA_DTTH\", \"TEN_DTTH\" FROM \"DM_DTTH\" WHERE \"PARENT\" ~'^\\.+$' ORDER BY \"MA_DTTH\"";
                    return m_getData.GetDataTableBySql(strSql1);
                }
            }
            else
            {
                string strSql = "SELECT \"MA_DTTH\", \"TEN_DTTH\" FROM \"DM_DTTH\" WHERE \"PARENT\" ~'^\\.+$' ORDER BY \"MA_DTTH\"";
                return m_getData.GetDataTableBySql(strSql);
            }
        }

        #endregion
        /// <summary>
        /// Bind dữ liệu CTU_NXHH cho các control
        /// </summary>
        private void BindControl(object key)
        {
            // The header comes from getDataIFS.GetCTU_NXHH, not the overload above, and it
            // supplies columns that overload does not select, such as NGAY_VAOSO, SO_CTGS,
            // MA_PTNX, MA_NTE, TYGIA_TTE and SERIE_VAT.
            DataTable tbl = getDataIFS.GetCTU_NXHH(key);
            // An unknown key resets the controls and stops before the grid is bound.
            if (tbl.Rows.Count == 0)
            {
                ResetControl1();
                return;
            }
            DataRow row = tbl.Rows[0];
            cbbKho.Text = row["MA_KHO"].ToString();
            try
            {
                // Unparsable or empty dates clear the control.
                txtNgayNhapXuat.Date_DatabaseType = DateTime.Parse(row["NGAY_CTU"].ToString());
            }
            catch { txtNgayNhapXuat.Text = ""; }
            txtSoPhieuXuat.Text = row["SO_CTU"].ToString();

            try
            {
                // NGAY_VAOSO fills the posting date box, and an empty or unparsable value clears
                // it.
                txtNgayHT.Date_DatabaseType = DateTime.Parse(row["NGAY_VAOSO"].ToString());
            }
            catch { txtNgayHT.Text = ""; }

            // thông tin chứng từ ghi sổ
            txtSoCTGS.Text = row["SO_CTGS"].ToString();

            try
            {
                // An empty CTGS date clears the box without parsing, and a parse failure clears it
                // as well.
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
            chkXuatNhapKhau.Checked = ConvertIFS.ToBoolean(row["XNK"].ToString());

            cbbMaNTE.Text = row["MA_NTE"].ToString();
            // The currency checkbox is ticked only when a code is present and the combo accepts it
            // as valid.
            if (cbbMaNTE.Text.Length > 0 && cbbMaNTE.IsValidate)
                chkNgoaiTe.Checked = true;
            else chkNgoaiTe.Checked = false;
            txtTyGiaTT.TextBoxNumber.Value = ConvertIFS.ToDecimal(row["TYGIA_TTE"].ToString());
            txtSoHoaDon.Text = row["SOHD_KH"].ToString();
            try
            {
                txtNgayHoaDon.Date_DatabaseType = DateTime.Parse(row["NGAYHD_KH"].ToString());
            }
            catch { txtNgayHoaDon.Text = ""; }
            txtSoSerieVAT.Text = row["SERIE_VAT"].ToString();
            // The invoice checkbox follows whether an invoice number is stored, ignoring
            // surrounding spaces.
            if (row["SOHD_KH"].ToString().Trim().Length == 0)
                chkTTHoaDon.Checked = false;
            else chkTTHoaDon.Checked = true;

            // Detail lines are bound after the header, and TinhTong runs last so the totals
            // reflect the bound lines.
            dgrChiTiet_Bind(key);
            TinhTong();
        }

        /// <summary>
        /// Ghi các control vào trạng thái READ ONLY
        /// </summary>
        /// <param name="b"></param>
        private void ControlReadOnly(bool b)
        {
            // Passing true locks the header, the detail grid and the add and delete buttons, and
            // false unlocks them.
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
            // The currency and rate fields are enabled only when their checkbox is both ticked and
            // enabled, so locking disables them whatever the tick state.
            cbbMaNTE.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            txtTyGiaHT.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            txtTyGiaTT.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            chkTTHoaDon.Enabled = !b;
            dgrChiTiet.ReadOnly = b;
            // The computed amount columns are set read-only with true even when b is false, and
            // only once the grid has columns.
            if (dgrChiTiet.Columns.Count > 0)
            {
                ReadOnlyColumns(dgrChiTiet, true, "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN",
                                "TIEN_THUE", "TIENTHUENK", "TIEN_TTTDB", "TIEN_CK", "GIA_VON");
            }
        }
    }
}
