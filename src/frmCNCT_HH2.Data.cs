/*
 * Converts the form's header controls and detail grid rows into hashtables for inserts into
 * HDON_NX (one detail line per row) and SLGOC (one posting per filled debit/credit account pair).
 * It also deletes a voucher's records by key, reads vouchers, detail lines, unit data and the CTGS
 * catalog, fills the form from a stored voucher, switches edit state, clears the form and
 * recomputes totals. Writes share the form's connection and transaction. key1 serves as FR_KEY and
 * CTNX_ID, while intKeyHDON_NX and intKeySLGOC are pre-incremented to give new PR_KEY values.
 * Because GetHtbSLGOC reads intKeyHDON_NX without incrementing it, its HDNX_ID matches a detail
 * line only if GetHtbHDON_NX ran for the same row just before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using IFS2008_Controls;
using IFS2008_DataAccess;
using IFS.Util;

namespace VTHH
{
    public partial class frmCNCT_HH2 : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Builds the HDON_NX insert values for one grid row. Text cells are added with "" as the
        /// fallback and Varchar as the type, and numeric cells with 0 through
        /// AddDecimalValueToHashtable.
        /// </summary>
        private Hashtable GetHtbHDON_NX(DataGridViewRow row)
        {
            Hashtable htb = new Hashtable();
            UtilVTHH.AddValueToHashtable(htb, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "TEN_VTU", row.Cells["TEN_VTU"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_DVT", row.Cells["MA_DVT"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_DVT1", row.Cells["MA_DVT1"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            AddDecimalValueToHashtable(htb, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
            AddDecimalValueToHashtable(htb, "SO_LUONG1", row.Cells["SO_LUONG1"].Value, 0);
            AddDecimalValueToHashtable(htb, "SO_LUONG2", row.Cells["SO_LUONG"].Value, 0); // Gán SO_LUONG2 = SO_LUONG.
            AddDecimalValueToHashtable(htb, "DON_GIA1", row.Cells["DON_GIA1"].Value, 0);
            AddDecimalValueToHashtable(htb, "THANH_TIEN", row.Cells["THANH_TIEN"].Value, 0);
            AddDecimalValueToHashtable(htb, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);
            // The stored amount columns depend on direction. When NHAP_XUAT is 'N' only TIEN_VON
            // is kept; any other value keeps TIEN_BAN, DGIA_VON and GIA_VON instead.
            if (NHAP_XUAT == 'N')
            {
                AddDecimalValueToHashtable(htb, "TIEN_VON", row.Cells["TIEN_VON"].Value, 0);
            }
            else
            {
                AddDecimalValueToHashtable(htb, "TIEN_BAN", row.Cells["TIEN_BAN"].Value, 0);
                AddDecimalValueToHashtable(htb, "DGIA_VON", row.Cells["DGIA_VON"].Value, 0);
                AddDecimalValueToHashtable(htb, "GIA_VON", row.Cells["GIA_VON"].Value, 0);
            }

            AddDecimalValueToHashtable(htb, "CPHI_KHAC", row.Cells["CPHI_KHAC"].Value, 0);
            AddDecimalValueToHashtable(htb, "THUEXUATNK", row.Cells["THUEXUATNK"].Value, 0);
            AddDecimalValueToHashtable(htb, "TIENTHUENK", row.Cells["TIENTHUENK"].Value, 0);
            AddDecimalValueToHashtable(htb, "THUETTDB", row.Cells["THUETTDB"].Value, 0);
            AddDecimalValueToHashtable(htb, "TIEN_TTTDB", row.Cells["TIEN_TTTDB"].Value, 0);
            AddDecimalValueToHashtable(htb, "TYLE_CK", row.Cells["TYLE_CK"].Value, 0);
            AddDecimalValueToHashtable(htb, "TIEN_CK", row.Cells["TIEN_CK"].Value, 0);
            // MA_THUE, unlike the other text columns here, is given null rather than "" as its
            // fallback.
            UtilVTHH.AddValueToHashtable(htb, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            AddDecimalValueToHashtable(htb, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);
            // Holds eighteen names that form nine debit/credit pairs, each TKNO_x followed by its
            // TKCO_x. InsertSLGOC walks the same list two at a time and depends on this order.
            string[] accountColumnName = new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN",
            "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK",
            "TKNO_GGIA","TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            for (int i = 0; i < accountColumnName.Length; i++)
            {
                string colName = accountColumnName[i];
                UtilVTHH.AddValueToHashtable(htb, colName, row.Cells[colName].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            // thêm MA_KMCP, MA_DTTH, MA_NVON, MA_CHUONG, MA_LOAIKHOAN, MA_CPXD
            UtilVTHH.AddValueToHashtable(htb, "MA_KMCP", row.Cells["MA_KMCP"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", row.Cells["MA_DTTH"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_NVON", row.Cells["MA_NVON"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", row.Cells["MA_CHUONG"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", row.Cells["MA_LOAIKHOAN"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_CPXD", row.Cells["MA_CPXD"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // FR_KEY ties the line to its parent voucher. int.Parse throws if key1 does not render
            // as an integer.
            htb.Add("FR_KEY", int.Parse(key1.ToString()));
            // Pre-increment, so with intKeyHDON_NX at 40 this row gets PR_KEY 41 and the counter
            // stays at 41 for the SLGOC rows built next.
            htb.Add("PR_KEY", ++intKeyHDON_NX);
            return htb;
        }
        /// <summary>
        /// Writes the SLGOC postings for one grid row, at most nine. Returns true only if every
        /// attempted insert succeeds.
        /// </summary>
        private bool InsertSLGOC(DataGridViewRow row)
        {
            bool bRet = true;
            String strTableName = "SLGOC";

            // A row with a blank MA_VTU counts as an empty grid line and succeeds without any
            // insert.
            if (row.Cells["MA_VTU"].Value.ToString().Trim() == "") return true;

            string[] accountColumnName = new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN",
            "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK",
            "TKNO_GGIA","TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            // Steps by two so each pass takes one pair: i=0 gives TKNO_TVON/TKCO_TVON, i=2 gives
            // TKNO_TBAN/TKCO_TBAN, up to i=16 for TKNO_CPHI/TKCO_CPHI.
            for (int i = 0; i < accountColumnName.Length; i += 2)
            {
                string colName1 = accountColumnName[i];
                string colName2 = accountColumnName[i + 1];
                // A posting needs both accounts. A pair with only a debit or only a credit account
                // is skipped.
                if (row.Cells[colName1].Value.ToString().Length > 0 && row.Cells[colName2].Value.ToString().Length > 0)
                {
                    // bRet turns false when any pair's insert fails; a later success does not mask it.
                    bRet = m_updateData.Insert(strTableName, GetHtbSLGOC(row, colName1, colName2), connection, ref transaction) && bRet;
                }
            }

            return bRet;
        }
        /// <summary>
        /// Builds one SLGOC posting by combining header values read from the form's controls with
        /// the row's amounts for the given account pair. colName1 must be a TKNO_ column, because
        /// only those are keys in the amount map.
        /// </summary>
        private Hashtable GetHtbSLGOC(DataGridViewRow row, string colName1, string colName2)
        {
            Hashtable htb = new Hashtable();
            UtilVTHH.AddValueToHashtable(htb, "MA_CTU", LoaiCTU, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // If the voucher date control gives no value, the current time is the fallback.
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // An empty CTGS date control stores null rather than a date.
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            // The map from debit-account column to amount column is built once, on first use, and
            // kept in the field for later calls.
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
            // Describes the posting as voucher type, warehouse and amount column. For example,
            // type "PN", warehouse "K01" and pair TKNO_VAT give "PN K01 TIEN_THUE".
            string dienGiai = LoaiCTU + " " + cbbKho.Text + " " + _cotSoTienDinhKhoan[colName1];
            UtilVTHH.AddValueToHashtable(htb, "DIEN_GIAI", dienGiai, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            string NO_CO = "N";
            // Reads the debit/credit flag of the voucher type from DM_CTUKT. If no row matches,
            // Rows[0] throws, the catch absorbs it, and NO_CO stays "N".
            try
            {
                NO_CO = getDataIFS.GetTable("DM_CTUKT", "\"MA_CTU\" = '" + LoaiCTU.Replace("'", "''") + "'", new string[] { "NO_CO" }).Rows[0]["NO_CO"].ToString();
            }
            catch { }
            UtilVTHH.AddValueToHashtable(htb, "NO_CO", NO_CO, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // The posting amount comes from the mapped column, so TKNO_CPHI posts CPHI_KHAC and
            // TKNO_TNK posts TIENTHUENK.
            AddDecimalValueToHashtable(htb, "SO_TIEN", row.Cells[_cotSoTienDinhKhoan[colName1]].Value, 0);
            UtilVTHH.AddValueToHashtable(htb, "TK_NO", row.Cells[colName1].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "TK_CO", row.Cells[colName2].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_NTE", cbbMaNTE.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlTypes.NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(htb, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "NHAP_XUAT", _NhapXuat.ToString(), "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", cbbPTNX.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_KHO", cbbKho.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (row.Cells["MA_DVT"].Value.ToString().Trim().Length > 0)
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DVT", row.Cells["MA_DVT"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar); // Nếu MA_DVT trống độ dài dsoso lệch
            }
            UtilVTHH.AddValueToHashtable(htb, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            AddDecimalValueToHashtable(htb, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
            AddDecimalValueToHashtable(htb, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);
            UtilVTHH.AddValueToHashtable(htb, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            AddDecimalValueToHashtable(htb, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);
            // TRUNG_DK is whatever TaiKhoanTrung returns for the voucher type and the two account
            // codes. It is added directly, without the typed helper.
            htb.Add("TRUNG_DK", TaiKhoanTrung(LoaiCTU, row.Cells[colName1].Value.ToString(), row.Cells[colName2].Value.ToString()));
            // CTNX_ID links to the parent voucher. HDNX_ID reuses the current detail key without
            // incrementing it.
            UtilVTHH.AddValueToHashtable(htb, "CTNX_ID", key1, 0, NpgsqlTypes.NpgsqlDbType.Integer);
            UtilVTHH.AddValueToHashtable(htb, "HDNX_ID", intKeyHDON_NX, 0, NpgsqlTypes.NpgsqlDbType.Integer);
            // Each posting takes the next SLGOC key, so a row with three filled pairs advances
            // intKeySLGOC by three.
            UtilVTHH.AddValueToHashtable(htb, "PR_KEY", ++intKeySLGOC, 0, NpgsqlTypes.NpgsqlDbType.Integer);
            UtilVTHH.AddValueToHashtable(htb, "USER_NAME", frmParent.m_strUser, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            return htb;
        }
        /// <summary>
        /// Records the last voucher number for a voucher type in DM_CTUKT within the shared
        /// transaction. Single quotes in both values are doubled so they stay inside the SQL
        /// literals.
        /// </summary>
        private bool UpdateLAST_CTU(object maLoaiCTU, object lastCTU)
        {
            string sql = "UPDATE \"DM_CTUKT\" SET \"LAST_CTU\" = '" + lastCTU.ToString().Replace("'", "''") + "' WHERE \"MA_CTU\" = '" + maLoaiCTU.ToString().Replace("'", "''") + "'";
            return m_updateData.ExecuteQuery(sql, connection, ref transaction);
        }
        /// <summary>
        /// Removes the voucher header whose PR_KEY matches. The key's string form is placed in a
        /// quoted literal.
        /// </summary>
        private bool DeleteCTU_NXHH(object key)
        {
            string table = "CTU_NXHH";
            string where = "\"PR_KEY\" = '" + key.ToString() + "'";
            return m_updateData.Delete(table, where, connection, ref transaction);
        }
        /// <summary>
        /// Removes every detail line whose FR_KEY points at the given voucher.
        /// </summary>
        private bool DeleteHDON_NX(object frKey)
        {
            string table = "HDON_NX";
            string where = "\"FR_KEY\" = '" + frKey.ToString() + "'";
            return m_updateData.Delete(table, where, connection, ref transaction);
        }
        /// <summary>
        /// Removes every SLGOC posting whose CTNX_ID matches, which clears all account pairs of all
        /// rows of the voucher at once.
        /// </summary>
        private bool DeleteSLGOC(object CTNX_ID)
        {
            string table = "SLGOC";
            string where = "\"CTNX_ID\" = '" + CTNX_ID.ToString() + "'";
            return m_updateData.Delete(table, where, connection, ref transaction);
        }

        /// <summary>
        /// Loads all detail lines of one voucher, matched on FR_KEY, with the amount, account-pair
        /// and budget-code columns.
        /// </summary>
        private DataTable GetHDON_NX(object prKey)
        {
            string sql = "SELECT \"MA_VTU\", \"TEN_VTU\", \"MA_LOHANG\", \"MA_DVT\", \"MA_DVT1\", \"MA_DVT2\",\"SO_LUONG\", \"SO_LUONG1\", \"SO_LUONG2\", " +
                "\"DON_GIA1\", \"THANH_TIEN\", \"TIEN_VON\", \"TIEN_BAN\", \"TIEN_HANG\", \"DGIA_VON\", \"GIA_VON\", \"THUEXUATNK\" ," +
                "\"TIENTHUENK\", \"THUETTDB\", \"TIEN_TTTDB\", \"MA_THUE\", \"TIEN_THUE\", \"CPHI_KHAC\", \"TYLE_CK\", \"TIEN_CK\", " +
               "\"TIEN_GGIA\", \"TIEN_LPHI\", " +
                "\"TKNO_TVON\", \"TKCO_TVON\", \"TKNO_TBAN\", \"TKCO_TBAN\", \"TKNO_TNK\"," +
                " \"TKCO_TNK\", \"TKNO_VAT\", \"TKCO_VAT\", \"TKNO_TTTDB\", \"TKCO_TTTDB\", \"TKNO_CK\", \"TKCO_CK\", \"TKNO_GGIA\"," +
                " \"TKCO_GGIA\", \"TKNO_LPHI\"," +
                " \"TKCO_LPHI\", \"TKNO_CPHI\", \"TKCO_CPHI\"," +
                " \"MA_KMCP\", \"MA_DTTH\", \"MA_NVON\", \"MA_CHUONG\", \"MA_LOAIKHOAN\", \"MA_CPXD\", "+
                "\"FR_KEY\", \"PR_KEY\" " +
                "FROM \"HDON_NX\" where \"FR_KEY\" = '" + prKey.ToString() + "'";
            return m_getData.GetDataTableBySql(sql);
        }
        /// <summary>
        /// Lists vouchers whose MA_KHO2 is null. TONG_TIEN is returned as an empty string column.
        /// </summary>
        private DataTable GetCTU_NXHH()
        {
            string sql = "SELECT \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"MA_KHO\", '' as \"TONG_TIEN\", \"NHAP_XUAT\", \"XNK\", \"PR_KEY\" " +
                "FROM \"CTU_NXHH\" where \"MA_KHO2\" IS NULL";
            return m_getData.GetDataTableBySql(sql);
        }

        /// <summary>
        /// Same filter narrowed to one PR_KEY, with a few more header columns. An unknown key gives
        /// an empty table.
        /// </summary>
        private DataTable GetCTU_NXHH(object key)
        {
            string sql = "SELECT \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"MA_KHO\", \"MA_KHO2\", '' AS \"TONG_TIEN\", \"DIEN_GIAI\", \"NHAP_XUAT\", \"XNK\"," +
                "\"TK_NO\", \"TK_CO\", \"SOHD_KH\", \"NGAYHD_KH\", \"PR_KEY\" FROM \"CTU_NXHH\" where \"MA_KHO2\" IS NULL and \"PR_KEY\" = '" + key.ToString() + "'";
            return m_getData.GetDataTableBySql(sql);
        }

        /// <summary>
        /// Runs against the database named by the given connection string through a new CGetData,
        /// not through m_getData. Columns are aliased to the names the caller reads, such as
        /// DIACHI_DONVI and NGUOILAPBIEU.
        /// </summary>
        private DataTable GetDonVi(string m_strConDBSYS, object maDonVi)
        {
            string sql = "SELECT \"TEN_DONVI\", \"MASO_DV_SDNS\", \"DIACHI\" AS \"DIACHI_DONVI\", \"TEN_GIAMDOC_TTDV\" as \"THUTRUONGDONVI\", " +
                "\"KETOAN_TRUONG\", \"TEN_NLB\" AS \"NGUOILAPBIEU\" FROM \"DONVI\"  where \"MA_DONVI\" = '" + maDonVi.ToString().Replace("'", "''") + "'";
            return new CGetData(m_strConDBSYS).GetDataTableBySql(sql);
        }
        /// <summary>
        /// The CTGS catalog is queried once and cached in dtTableCTGS, and later calls return the
        /// same table. NGAY_CTGS comes back as DD/MM/YYYY text from to_char.
        /// </summary>
        private DataTable GetDM_CTGS()
        {
            if (dtTableCTGS == null)
            {
                string sql = "select \"SO_CTGS\",to_char(\"NGAY_CTGS\",'DD/MM/YYYY') AS \"NGAY_CTGS\",\"TEN_CTGS\" from \"DM_CTGS\"";
                dtTableCTGS = m_getData.GetDataTableBySql(sql);
            }
            return dtTableCTGS;
        }
        /// <summary>
        /// Fills the header controls from the voucher that getDataIFS returns for the key. If no
        /// row is found, the form is reset instead.
        /// </summary>
        private void BindControl(object key)
        {
            DataTable dataTable = getDataIFS.GetCTU_NXHH(key);
            if (dataTable.Rows.Count == 0)
            {
                ResetControl1();
                return;
            }
            DataRow row = dataTable.Rows[0];

            cbbLoaiCT.Text = row["MA_CTU"].ToString();
            cbbKho.Text = row["MA_KHO"].ToString();
            // A date that cannot be parsed, or is empty, clears its control.
            try
            {
                // Each date is set by parsing its column's text. An empty or unparsable value
                // throws, and the catch leaves that control blank.
                txtNgayNhapXuat.Date_DatabaseType = DateTime.Parse(row["NGAY_CTU"].ToString());
            }
            catch { txtNgayNhapXuat.Text = ""; }
            txtSoPhieuXuat.Text = row["SO_CTU"].ToString();
            try
            {
                txtNgayHT.Date_DatabaseType = DateTime.Parse(row["NGAY_VAOSO"].ToString());
            }
            catch { txtNgayHT.Text = ""; }
            txtSoCTGS.Text = row["SO_CTGS"].ToString();
            try
            {
                // An empty NGAY_CTGS is cleared directly rather than through a failed parse.
                if (row["NGAY_CTGS"].ToString().Length == 0) txtNgayCTGS.Text = "";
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
            chkXuatNhapKhau.Checked = IFS.ConvertIFS.ToBoolean(row["XNK"].ToString());
            cbbMaNTE.Text = row["MA_NTE"].ToString();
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
            txtTyGiaTT.TextBoxNumber.Value = IFS.ConvertIFS.ToDecimal(row["TYGIA_TTE"].ToString());
            txtSoHoaDon.Text = row["SOHD_KH"].ToString();
            try
            {
                txtNgayHoaDon.Date_DatabaseType = DateTime.Parse(row["NGAYHD_KH"].ToString());
            }
            catch
            {
                txtNgayHoaDon.Text = "";
            }
            txtSoSerieVAT.Text = row["SERIE_VAT"].ToString();
            // The grid must be bound before TinhTong runs, because the totals are summed from the
            // grid's cells.
            dgrChiTiet_Bind(key);
            TinhTong();
        }
        /// <summary>
        /// Passing true locks the header fields, the add/delete buttons and the grid, and passing
        /// false unlocks them.
        /// </summary>
        private void ControlReadOnly(bool b)
        {
            cbbLoaiCT.Enabled = !b;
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
            // The currency fields follow the checkbox. When b is true, chkNgoaiTe is disabled, so
            // these stay disabled even if it is ticked.
            cbbMaNTE.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            txtTyGiaHT.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            txtTyGiaTT.Enabled = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            dgrChiTiet.ReadOnly = b;
            // The computed amount columns are made read-only whenever columns exist, whatever b
            // is, so unlocking the grid still leaves them read-only.
            if (dgrChiTiet.Columns.Count > 0)
            {
                ReadOnlyColumns(dgrChiTiet, true, new string[] { "TEN_VTU", "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", "TIEN_THUE", "TIENTHUENK", 
                "TIEN_TTTDB", "TIEN_CK", "GIA_VON"});
            }
        }
        private void ResetControl1()
        {
            // Rows are cleared on the bound DataTable, so the grid's DataSource is expected to be
            // a DataTable here.
            if (dgrChiTiet.Rows.Count > 0)
            {
                (dgrChiTiet.DataSource as DataTable).Rows.Clear();
            }
            cbbLoaiCT.Text = "";
            cbbKho.Text = "";
            txtNgayNhapXuat.Text = "";
            txtSoPhieuXuat.Text = "";
            txtNgayHT.Text = "";
            txtSoCTGS.Text = "";
            txtNgayCTGS.Text = "";
            txtDienGiai.Text = "";
            cbbDTPhapNhan.Text = "";
            cbbMaNTE.Text = "";
            txtTyGiaTT.TextBoxNumber.Text = "";
            txtSoHoaDon.Text = "";
            txtSoSerieVAT.Text = "";
            cbbPTNX.Text = "";
            chkXuatNhapKhau.Checked = false;
            txtTongTienHang.Text = "";
            txtTongThue.Text = "";
            txtTongChiPhi.Text = "";
            txtTongCong.Text = "";
            txtTongChietKhau.Text = "";
            txtTongThueNK.Text = "";
            txtTongThueTTDB.Text = "";
            chkNgoaiTe.Checked = false;
            lblSoLuongTon.Text = "";
        }
        /// <summary>
        /// Copies a single key's value from the hashtable into the row's column of the same name.
        /// </summary>
        private void AddValueToDataRow(DataRow dr, Hashtable htb, string key)
        {
            dr[key] = htb[key];
        }

        /// <summary>
        /// Sums one column over every grid row. Each cell passes through CUtil.removeSepaNumber and
        /// ToDecimal, and a cell that throws adds 0. For example, cells 100 and 250 plus one that
        /// fails give 350.
        /// </summary>
        private decimal TinhTong(DataGridView dgr, string colName)
        {
            decimal decTongCot = 0, decTongDong = 0;
            foreach (DataGridViewRow row in dgr.Rows)
            {
                try
                {
                    decTongCot = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells[colName].Value.ToString()));
                }
                catch
                {
                    decTongCot = 0;
                }
                decTongDong += decTongCot;
            }
            return decTongDong;
        }

        /// <summary>
        /// Grand total = goods + tax + other costs + import tax + excise − discount. Import tax and
        /// excise count only when the import/export box is ticked. For example, 1000 + 100 + 50 +
        /// 20 + 0 − 30 = 1140 ticked, and 1120 unticked.
        /// </summary>
        private decimal TinhTongCong()
        {
            decimal tongThue = 0, tongCP = 0, decTongThueNK = 0, decTongThueTTDB = 0, decTongChietKhau = 0;
            if (chkXuatNhapKhau.Checked)
            {
                decTongThueNK = IFS.ConvertIFS.ToDecimal(txtTongThueNK.Value);
                decTongThueTTDB = IFS.ConvertIFS.ToDecimal(txtTongThueTTDB.Value);
            }
            decTongChietKhau = IFS.ConvertIFS.ToDecimal(txtTongChietKhau.Value);
            decimal tongTienHang = IFS.ConvertIFS.ToDecimal(txtTongTienHang.Value);
            tongThue = IFS.ConvertIFS.ToDecimal(txtTongThue.Value);
            tongCP = IFS.ConvertIFS.ToDecimal(txtTongChiPhi.Value);
            return tongTienHang + tongThue + tongCP + decTongThueNK + decTongThueTTDB - decTongChietKhau;
        }
        private void TinhTong()
        {
            // The results come back in the same order as the column names, which fixes the index
            // used for each total box below.
            decimal[] tongArray = UtilVTHH.TinhTong(dgrChiTiet, new string[] { "TIEN_HANG", "TIEN_THUE", "CPHI_KHAC", "TIEN_CK", "TIENTHUENK", "TIEN_TTTDB" });
            txtTongTienHang.Value = tongArray[0];
            txtTongThue.Value = tongArray[1];
            txtTongChiPhi.Value = tongArray[2];
            txtTongChietKhau.Value = tongArray[3];
            txtTongThueNK.Value = tongArray[4];
            txtTongThueTTDB.Value = tongArray[5];
            // This must come after the boxes are set, because TinhTongCong reads its inputs from
            // those boxes.
            txtTongCong.Value = TinhTongCong();
        }
        /// <summary>
        /// Shows the stock quantity of an item in the label. The year text is converted to an
        /// integer for the lookup.
        /// </summary>
        private void HienSoLuongTon(Label lblSLTon, object maVTU, object maKho, string nam)
        {
            decimal slt = 0;
            // The lookup runs only when the warehouse combo has non-blank, valid text, even though
            // the query uses the maKho argument. Otherwise the label shows 0.
            if (cbbKho.Text.Trim().Length > 0 && cbbKho.IsValidate)
            {
                slt = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, IFS.ConvertIFS.ToInt32(nam));
            }
            lblSLTon.Text = "Mã hàng: " + maVTU.ToString() + " tồn số lượng: " + slt.ToString();
        }
    }
}
