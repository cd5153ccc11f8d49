using System;
using System.Collections.Generic;
using System.Data;
using IFS2008_Controls;
using IFS2008_DataAccess;
using Npgsql;

namespace IFS.Data
{
    /// <summary>
    /// Reads and writes the module's tables for the voucher forms. Codes come from grid cells, so
    /// a null, DBNull or blank code finds nothing instead of failing. Counters, stock and locks
    /// belong to the working unit (frmParent.m_strMaDVthanhvien).
    /// </summary>
    public class GetDataIFS
    {
        private CGetData m_getData;
        private CUpdateData m_updateData;

        public GetDataIFS(CGetData getData, CUpdateData updateData)
        {
            m_getData = getData;
            m_updateData = updateData;
        }

        private static string DonVi { get { return frmParent.m_strMaDVthanhvien; } }

        private static int NamBC { get { return ConvertIFS.ToInt32(frmParent.m_strNamBC); } }

        #region Query helpers
        private static NpgsqlCommand Command(string sql, NpgsqlConnection conn, object[] values)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return cmd;
        }

        /// <summary>Runs a query whose values are given as @p0, @p1 ...</summary>
        private static DataTable Query(string sql, params object[] values)
        {
            DataTable dt = new DataTable();
            using (NpgsqlConnection conn = new NpgsqlConnection(frmParent.m_strCon))
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(Command(sql, conn, values)))
                da.Fill(dt);
            return dt;
        }

        private static object Scalar(string sql, params object[] values)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(frmParent.m_strCon))
            using (NpgsqlCommand cmd = Command(sql, conn, values))
            {
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>The code held by a cell, or null when it is null, DBNull or blank.</summary>
        private static string Code(object value)
        {
            if (value == null || value is DBNull || value.ToString().Trim().Length == 0) return null;
            return value.ToString();
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static string Columns(string[] cols)
        {
            return cols.Length == 0 ? "*" : string.Join(", ", Array.ConvertAll(cols, Quote));
        }

        /// <summary>A catalog list: code column first, then the name and the other columns asked for.</summary>
        private static DataTable Catalog(string table, params string[] cols)
        {
            return Query("SELECT " + Columns(cols) + " FROM " + Quote(table) + " ORDER BY " + Quote(cols[0]));
        }
        #endregion

        #region Keys, lookups and settings
        /// <summary>True when the code is in the catalog: one query per call.</summary>
        public bool IsExits(string table, string column, object value)
        {
            string code = Code(value);
            return code != null
                && Scalar("SELECT 1 FROM " + Quote(table) + " WHERE " + Quote(column) + " = @p0 LIMIT 1", code) != null;
        }

        /// <summary>True when the line with this key (a cell value such as "1,234") is saved.</summary>
        public bool IsExitsPR_KEY(string table, string column, object value)
        {
            int key = ConvertIFS.ToInt32(value);
            return key > 0
                && Scalar("SELECT 1 FROM " + Quote(table) + " WHERE " + Quote(column) + " = @p0 LIMIT 1", key) != null;
        }

        /// <summary>The highest key in use, 0 for an empty table.</summary>
        public int GetLastID(string table, string column)
        {
            return Convert.ToInt32(Scalar("SELECT COALESCE(MAX(" + Quote(column) + "), 0) FROM " + Quote(table)));
        }

        /// <summary>The given columns of the rows matching a raw condition ("" for all rows).</summary>
        public DataTable GetTable(string table, string where, params string[] cols)
        {
            string sql = "SELECT " + Columns(cols) + " FROM " + Quote(table);
            if (where != null && where.Trim().Length > 0) sql += " WHERE " + where;
            return m_getData.GetDataTableBySql(sql);
        }

        public DataTable GetCTU_NXHH(object key)
        {
            return Query("SELECT * FROM \"CTU_NXHH\" WHERE \"PR_KEY\" = @p0", ConvertIFS.ToInt32(key));
        }

        /// <summary>A system setting from BIEN_HT; "" when it is missing.</summary>
        public object GetGIA_TRI_BIEN_HT(string key)
        {
            object value = Scalar("SELECT \"GIA_TRI\" FROM \"BIEN_HT\" WHERE \"MA_BIEN\" = @p0", key);
            return value == null || value is DBNull ? "" : value;
        }

        public string GetFullName(string userId)
        {
            return Convert.ToString(Scalar("SELECT \"FULL_NAME\" FROM \"USERS\" WHERE \"USER_ID\" = @p0", userId ?? ""));
        }

        /// <summary>True when the period of the voucher type is locked (a KHOASO row).</summary>
        public bool checkKSKT(int month, int year, string maCTU)
        {
            return Scalar("SELECT 1 FROM \"KHOASO\" WHERE \"NAM\" = @p0 AND \"THANG\" = @p1 AND \"MA_CTU\" = @p2 AND \"MA_DONVI\" = @p3 LIMIT 1",
                year, month, maCTU ?? "", DonVi) != null;
        }
        #endregion

        #region Voucher numbers (DM_SOCTU, per unit and report year)
        /// <summary>The last number used for the voucher type; before the year's first save it is the one in DM_CTUKT.</summary>
        public string GetLastSoCTU(object maCTU)
        {
            return Convert.ToString(Scalar(
                "SELECT COALESCE((SELECT \"LAST_CTU\" FROM \"DM_SOCTU\" WHERE \"MA_CTU\" = @p0 AND \"NAM\" = @p1 AND \"MA_DONVI\" = @p2), " +
                "(SELECT \"LAST_CTU\" FROM \"DM_CTUKT\" WHERE \"MA_CTU\" = @p0), '')",
                Convert.ToString(maCTU), NamBC, DonVi));
        }

        /// <summary>Stores the last number inside the caller's transaction; false when nothing was written.</summary>
        public bool UpdateLAST_CTU(string maCTU, string lastCTU, NpgsqlConnection conn, ref NpgsqlTransaction tran)
        {
            using (NpgsqlCommand cmd = Command(
                "INSERT INTO \"DM_SOCTU\" (\"MA_CTU\", \"NAM\", \"MA_DONVI\", \"LAST_CTU\") VALUES (@p0, @p1, @p2, @p3) " +
                "ON CONFLICT (\"MA_CTU\", \"NAM\", \"MA_DONVI\") DO UPDATE SET \"LAST_CTU\" = EXCLUDED.\"LAST_CTU\"",
                conn, new object[] { maCTU, NamBC, DonVi, lastCTU }))
            {
                cmd.Transaction = tran;
                return cmd.ExecuteNonQuery() > 0;
            }
        }

        /// <summary>Gives the unit a counter row for the year for each of the module's voucher types.</summary>
        public void InsertLAST_CTU_VTHH()
        {
            Scalar("INSERT INTO \"DM_SOCTU\" (\"MA_CTU\", \"NAM\", \"MA_DONVI\", \"LAST_CTU\") " +
                "SELECT \"MA_CTU\", @p0, @p1, COALESCE(\"LAST_CTU\", '') FROM \"DM_CTUKT\" WHERE \"GHICHU\" = 'VTHH' " +
                "ON CONFLICT DO NOTHING", NamBC, DonVi);
        }

        /// <summary>True when the number is already used by a voucher of that type in that year.</summary>
        public bool IsExitsSO_CTU_VTHH(string maCTU, string soCTU, int year)
        {
            return Scalar("SELECT 1 FROM \"CTU_NXHH\" WHERE \"MA_CTU\" = @p0 AND \"SO_CTU\" = @p1 " +
                "AND EXTRACT(YEAR FROM \"NGAY_CTU\") = @p2 LIMIT 1", maCTU ?? "", soCTU ?? "", year) != null;
        }
        #endregion

        #region Goods
        /// <summary>The item's row with the given columns, in that order.</summary>
        public DataTable DM_HHOA_Get_By_MA_VTU(object maVtu, params string[] cols)
        {
            return Query("SELECT " + Columns(cols) + " FROM \"DM_HHOA\" WHERE \"MA_VTU\" = @p0", Code(maVtu));
        }

        /// <summary>
        /// The item's units with their factor to the base unit (MA_DVT, QUYDOI): the base unit with
        /// 1, then those of DM_HHOA_DVT. Null for an item that is not in the catalog.
        /// </summary>
        public DataTable GetDVT_From_DM_HHOA(object maVtu)
        {
            DataTable dt = Query(
                "SELECT \"MA_DVT\", 1::numeric AS \"QUYDOI\" FROM \"DM_HHOA\" WHERE \"MA_VTU\" = @p0 AND \"MA_DVT\" IS NOT NULL " +
                "UNION ALL SELECT \"MA_DVT\", \"QUYDOI\" FROM \"DM_HHOA_DVT\" WHERE \"MA_VTU\" = @p0", Code(maVtu));
            return dt.Rows.Count == 0 ? null : dt;
        }

        /// <summary>The item's cost-of-goods and revenue accounts (TKGIAVON, TKDTHU).</summary>
        public DataTable GetDM_HHOA_TK(string maVtu)
        {
            return Query("SELECT \"TKGIAVON\", \"TKDTHU\" FROM \"DM_HHOA\" WHERE \"MA_VTU\" = @p0", Code(maVtu));
        }

        /// <summary>
        /// Movements of an item in a warehouse during a year, in order: the opening balance of
        /// TON_HHOA, then every voucher line with its base quantity SL (positive in, negative out)
        /// and, for receipts, its value TIEN. A transfer issues from MA_KHO and receives into
        /// MA_KHO2 at its cost GIA_VON. A voucher saved without a unit counts for the session's unit.
        /// Parameters: @p0 item, @p1 warehouse, @p2 year, @p3 unit.
        /// </summary>
        private const string MovementsSql =
            "SELECT 0 AS \"THU_TU\", NULL::timestamptz AS \"NGAY\", 0 AS \"CTNX\", 0 AS \"HDNX\", " +
            "\"SO_LUONG\" AS \"SL\", \"SO_TIEN\" AS \"TIEN\", NULL::numeric AS \"DGIA\" FROM \"TON_HHOA\" " +
            "WHERE \"MA_VTU\" = @p0 AND \"MA_KHO\" = @p1 AND \"NAM\" = @p2 AND COALESCE(\"MA_DONVI\", '') = @p3 " +
            "UNION ALL SELECT 1, c.\"NGAY_CTU\", c.\"PR_KEY\", h.\"PR_KEY\", " +
            "CASE WHEN c.\"MA_KHO2\" = @p1 OR c.\"NHAP_XUAT\" = 'N' THEN h.\"SO_LUONG1\" ELSE -h.\"SO_LUONG1\" END, " +
            "CASE WHEN c.\"MA_KHO2\" = @p1 THEN h.\"GIA_VON\" WHEN c.\"NHAP_XUAT\" = 'N' THEN h.\"TIEN_VON\" ELSE 0 END, " +
            "h.\"DGIA_VON\" FROM \"HDON_NX\" h JOIN \"CTU_NXHH\" c ON c.\"PR_KEY\" = h.\"FR_KEY\" " +
            "WHERE h.\"MA_VTU\" = @p0 AND (c.\"MA_KHO\" = @p1 OR c.\"MA_KHO2\" = @p1) " +
            "AND EXTRACT(YEAR FROM c.\"NGAY_CTU\") = @p2 AND COALESCE(c.\"MA_DONVI\", @p3) = @p3";

        /// <summary>Quantity on hand in base units: opening balance of the year plus receipts minus issues.</summary>
        public decimal GetTON_HHOA_SoLuong(object maVtu, object maKho, int nam)
        {
            if (Code(maVtu) == null || Code(maKho) == null) return 0;
            return ConvertIFS.ToDecimal(Scalar("SELECT COALESCE(SUM(\"SL\"), 0) FROM (" + MovementsSql + ") m",
                Code(maVtu), Code(maKho), nam, DonVi));
        }

        /// <summary>
        /// Specific identification (method 5): the unit cost prices received up to the date with the
        /// quantity still on hand at each (DON_GIA1, SL_TON); issues take from the price in their
        /// DGIA_VON. Empty for the other methods.
        /// </summary>
        public DataTable GetGiaDichDanh(int nam, object maVtu, object maKho, int ppTinhGia, DateTime ngay)
        {
            return Query("SELECT ROUND(CASE WHEN \"SL\" > 0 THEN \"TIEN\" / \"SL\" ELSE \"DGIA\" END, 4) AS \"DON_GIA1\", " +
                "SUM(\"SL\") AS \"SL_TON\" FROM (" + MovementsSql + ") m " +
                "WHERE (\"NGAY\" IS NULL OR \"NGAY\"::date <= @p4::date) AND @p5 = " + (int)EPPTINH_GIA.Gia_dich_danh +
                " GROUP BY 1 HAVING SUM(\"SL\") > 0 ORDER BY 1",
                Code(maVtu), Code(maKho), nam, DonVi, ngay, ppTinhGia);
        }

        /// <summary>
        /// Prices the lines of one issue voucher at cost: DGIA_VON, GIA_VON and TIEN_VON of its
        /// lines in HDON_NX and SO_TIEN of their cost entries in SLGOC (the TKNO_TVON/TKCO_TVON
        /// pair; a line without that pair takes the accounts of its movement type's GIA_VON posting,
        /// and a line without its cost entry gets one). Each item is costed by its method (DM_HHOA.PPTINH_GIA, or PPTINHGV_VTHH for all
        /// items when DEFAULT_PPT is set): 2 moving average, 3 first in first out, 4 last in first
        /// out, over the movements of the year before the voucher (ordered by date and key). Items
        /// of other methods keep their prices. Throws when the voucher is missing or a write fails.
        /// </summary>
        public void ApGiaPhieuXuatKhoKhiLuu(int month, int year, int ctnxId)
        {
            DataTable head = GetCTU_NXHH(ctnxId);
            if (head.Rows.Count == 0) throw new InvalidOperationException("Không tìm thấy chứng từ " + ctnxId);
            string maKho = Convert.ToString(head.Rows[0]["MA_KHO"]);
            bool chungPPT = ConvertIFS.ToBoolean(GetGIA_TRI_BIEN_HT("DEFAULT_PPT"));
            int ppChung = ConvertIFS.ToInt32(GetGIA_TRI_BIEN_HT("PPTINHGV_VTHH"));
            Dictionary<int, decimal[]> prices = new Dictionary<int, decimal[]>();
            DataTable items = Query("SELECT DISTINCT h.\"MA_VTU\", d.\"PPTINH_GIA\" FROM \"HDON_NX\" h " +
                "LEFT JOIN \"DM_HHOA\" d ON d.\"MA_VTU\" = h.\"MA_VTU\" WHERE h.\"FR_KEY\" = @p0 AND h.\"MA_VTU\" IS NOT NULL", ctnxId);
            foreach (DataRow item in items.Rows)
            {
                int pp = chungPPT ? ppChung : ConvertIFS.ToInt32(item["PPTINH_GIA"]);
                if (pp < (int)EPPTINH_GIA.Binh_quan_di_dong || pp > (int)EPPTINH_GIA.Nhap_sau_xuat_truoc) continue;
                List<decimal[]> layers = new List<decimal[]>();   // { quantity, unit cost }
                decimal lastPrice = 0;
                bool reached = false;
                foreach (DataRow m in Query(MovementsSql + " ORDER BY 1, 2, 3, 4", item["MA_VTU"], maKho, year, DonVi).Rows)
                {
                    int ctnx = ConvertIFS.ToInt32(m["CTNX"]);
                    if (reached && ctnx != ctnxId) break;
                    reached = ctnx == ctnxId;
                    decimal sl = ConvertIFS.ToDecimal(m["SL"]);
                    if (sl > 0)
                    {
                        lastPrice = ConvertIFS.ToDecimal(m["TIEN"]) / sl;
                        // The average keeps one layer at the running mean price.
                        if (pp == (int)EPPTINH_GIA.Binh_quan_di_dong && layers.Count > 0)
                            layers[0] = new decimal[] { layers[0][0] + sl, (layers[0][0] * layers[0][1] + sl * lastPrice) / (layers[0][0] + sl) };
                        else
                            layers.Add(new decimal[] { sl, lastPrice });
                        continue;
                    }
                    decimal quantity = -sl, rest = -sl, cost = 0;
                    while (rest > 0 && layers.Count > 0)
                    {
                        int i = pp == (int)EPPTINH_GIA.Nhap_sau_xuat_truoc ? layers.Count - 1 : 0;
                        decimal take = Math.Min(rest, layers[i][0]);
                        cost += take * layers[i][1];
                        lastPrice = layers[i][1];
                        rest -= take;
                        layers[i][0] -= take;
                        if (layers[i][0] <= 0) layers.RemoveAt(i);
                    }
                    cost += rest * lastPrice;
                    if (reached)
                        prices[ConvertIFS.ToInt32(m["HDNX"])] = new decimal[] { quantity > 0 ? Math.Round(cost / quantity, 4) : 0, Math.Round(cost, 2) };
                }
            }
            string[] tk = { null, null };
            DataTable ptnx = Query("SELECT * FROM \"DM_PTNX\" WHERE \"MA_PTNX\" = @p0", Convert.ToString(head.Rows[0]["MA_PTNX"]));
            for (int i = 1; i <= 6 && ptnx.Rows.Count > 0 && tk[0] == null; i++)
                if (Convert.ToString(ptnx.Rows[0]["CONGTHUC" + i]).Trim().ToUpper() == "GIA_VON")
                    tk = new string[] { Convert.ToString(ptnx.Rows[0]["TK_NO" + i]), Convert.ToString(ptnx.Rows[0]["TK_CO" + i]) };
            using (NpgsqlConnection conn = new NpgsqlConnection(frmParent.m_strCon))
            {
                conn.Open();
                using (NpgsqlTransaction tran = conn.BeginTransaction())
                {
                    foreach (KeyValuePair<int, decimal[]> line in prices)
                    {
                        using (NpgsqlCommand cmd = Command(
                            "UPDATE \"HDON_NX\" SET \"DGIA_VON\" = @p1, \"GIA_VON\" = @p2, \"TIEN_VON\" = @p2, " +
                            "\"TKNO_TVON\" = COALESCE(NULLIF(\"TKNO_TVON\", ''), @p3), \"TKCO_TVON\" = COALESCE(NULLIF(\"TKCO_TVON\", ''), @p4) WHERE \"PR_KEY\" = @p0; " +
                            "UPDATE \"SLGOC\" s SET \"SO_TIEN\" = @p2 FROM \"HDON_NX\" h WHERE h.\"PR_KEY\" = @p0 " +
                            "AND s.\"HDNX_ID\" = h.\"PR_KEY\" AND s.\"TK_NO\" = h.\"TKNO_TVON\" AND s.\"TK_CO\" = h.\"TKCO_TVON\"; " +
                            "INSERT INTO \"SLGOC\" (\"PR_KEY\", \"CTNX_ID\", \"HDNX_ID\", \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"NGAY_HT\", \"DIEN_GIAI\", \"NO_CO\", " +
                            "\"SO_TIEN\", \"TK_NO\", \"TK_CO\", \"NHAP_XUAT\", \"MA_PTNX\", \"MA_KHO\", \"MA_VTU\", \"MA_DVT\", \"SO_LUONG\", \"USER_NAME\", \"MA_DONVI\") " +
                            "SELECT (SELECT COALESCE(MAX(\"PR_KEY\"), 0) + 1 FROM \"SLGOC\"), c.\"PR_KEY\", h.\"PR_KEY\", c.\"MA_CTU\", c.\"SO_CTU\", c.\"NGAY_CTU\", " +
                            "c.\"NGAY_VAOSO\", c.\"DIEN_GIAI\", (SELECT \"NO_CO\" FROM \"DM_CTUKT\" WHERE \"MA_CTU\" = c.\"MA_CTU\"), @p2, h.\"TKNO_TVON\", h.\"TKCO_TVON\", " +
                            "c.\"NHAP_XUAT\", c.\"MA_PTNX\", c.\"MA_KHO\", h.\"MA_VTU\", h.\"MA_DVT\", h.\"SO_LUONG\", c.\"USER_NAME\", c.\"MA_DONVI\" " +
                            "FROM \"HDON_NX\" h JOIN \"CTU_NXHH\" c ON c.\"PR_KEY\" = h.\"FR_KEY\" WHERE h.\"PR_KEY\" = @p0 AND @p2 <> 0 " +
                            "AND h.\"TKNO_TVON\" <> '' AND h.\"TKCO_TVON\" <> '' AND NOT EXISTS (SELECT 1 FROM \"SLGOC\" s " +
                            "WHERE s.\"HDNX_ID\" = h.\"PR_KEY\" AND s.\"TK_NO\" = h.\"TKNO_TVON\" AND s.\"TK_CO\" = h.\"TKCO_TVON\")",
                            conn, new object[] { line.Key, line.Value[0], line.Value[1], tk[0], tk[1] }))
                        {
                            cmd.Transaction = tran;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    tran.Commit();
                }
            }
        }
        #endregion

        #region Catalogs
        public DataTable GetDM_HHOA() { return Catalog("DM_HHOA", "MA_VTU", "TEN_VTU", "MA_DVT"); }

        public DataTable GetKho() { return Catalog("DM_KHO", "MA_KHO", "TEN_KHO", "DIA_CHI"); }

        public DataTable GetNgoaiTe() { return Catalog("DM_TTE", "MA_NTE", "TEN_NTE", "TYGIA_HT"); }

        private static readonly string[] DTPN_COLS = { "MA_DTPN", "TEN_DTPN", "DIA_CHI", "MASO_VAT", "DIEN_THOAI" };

        public DataTable GetDTPhapNhan() { return Catalog("DM_DTPN", DTPN_COLS); }

        public DataTable GetDTPhapNhan(string maDTPN)
        {
            return Query("SELECT " + Columns(DTPN_COLS) + " FROM \"DM_DTPN\" WHERE \"MA_DTPN\" = @p0", Code(maDTPN));
        }

        /// <summary>Movement types with their posting formulas and accounts (CONGTHUC1-6, TK_NO1-6, TK_CO1-6).</summary>
        public DataTable GetDM_PTNX()
        {
            return Query("SELECT * FROM \"DM_PTNX\" ORDER BY \"MA_PTNX\"");
        }

        /// <summary>The movement types of one direction, 'N' receipts or 'X' issues.</summary>
        public DataTable GetDM_PTNX(char nhapXuat)
        {
            return Query("SELECT * FROM \"DM_PTNX\" WHERE \"NHAP_XUAT\" = @p0 ORDER BY \"MA_PTNX\"", nhapXuat.ToString());
        }

        /// <summary>The movement types of one group (NM, NK, XB, XK, XC, XS, GT, GG).</summary>
        public DataTable GetDM_PTNX_ByNhom(string maNhom)
        {
            return Query("SELECT * FROM \"DM_PTNX\" WHERE \"MA_NPTNX\" = @p0 ORDER BY \"MA_PTNX\"", maNhom ?? "");
        }

        private const string THUE_SQL = "SELECT \"MA_THUE\", \"TEN_THUE\", \"THUE_XUAT\", \"VAT_TTIEP\", \"CONGTHUC\" FROM \"DM_THUE\"";

        public DataTable GetDM_THUE() { return GetDM_THUE(true, ""); }

        /// <summary>Tax codes for a receipt (true) or an issue (false) form; both list every code.</summary>
        public DataTable GetDM_THUE(bool nhap) { return GetDM_THUE(nhap, ""); }

        /// <summary>Tax codes matching a raw condition, e.g. "\"MA_THUE\" like 'TS%'".</summary>
        public DataTable GetDM_THUE(bool nhap, string where)
        {
            string sql = THUE_SQL;
            if (where != null && where.Trim().Length > 0) sql += " WHERE " + where;
            return Query(sql + " ORDER BY \"MA_THUE\"");
        }

        public DataTable GetDM_THUE_By_MA_THUE(object maThue)
        {
            return Query(THUE_SQL + " WHERE \"MA_THUE\" = @p0", Code(maThue));
        }

        public DataTable GetDM_TK() { return Catalog("DM_TK", "MA_TK", "TEN_TK"); }

        /// <summary>The module's voucher types (GHICHU 'VTHH').</summary>
        public DataTable GetDM_CTUKT() { return GetDM_CTUKT("\"GHICHU\" = 'VTHH'", "\"MA_CTU\""); }

        /// <summary>Voucher types matching a raw condition, in a raw order.</summary>
        public DataTable GetDM_CTUKT(string where, string orderBy)
        {
            string sql = "SELECT * FROM \"DM_CTUKT\"";
            if (where != null && where.Trim().Length > 0) sql += " WHERE " + where;
            if (orderBy != null && orderBy.Trim().Length > 0) sql += " ORDER BY " + orderBy;
            return m_getData.GetDataTableBySql(sql);
        }

        public DataTable GetDM_NVU() { return Catalog("DM_NVU", "MA_NVU", "TEN_NVU"); }

        public DataTable GetNghiepVu() { return GetDM_NVU(); }

        public DataTable GetDM_CHUONG() { return Catalog("DM_CHUONG", "MA_CHUONG", "TEN_CHUONG"); }

        public DataTable GetDM_NVON() { return Catalog("DM_NVON", "MA_NVON", "TEN_NVON"); }

        public DataTable GetDM_KMCP() { return Catalog("DM_KMCP", "MA_KMCP", "TEN_KMCP"); }

        public DataTable GetDM_CPXD() { return Catalog("DM_CPXD", "MA_CPXD", "TEN_CPXD"); }

        public DataTable GetDM_PBAN() { return Catalog("DM_PBAN", "MA_PBAN", "TEN_PBAN"); }

        public DataTable GetDM_DTTH() { return Catalog("DM_DTTH", "MA_DTTH", "TEN_DTTH", "MATK_LQ", "PARENT"); }

        public DataTable GetDM_LHHDV() { return Catalog("DM_LHHDV", "MA_LHHDV", "TEN_LHHDV"); }

        private const string LOAIKHOAN_MA = "CASE WHEN COALESCE(\"MA_LOAI\", '') <> '' THEN \"MA_LOAI\" || '.' || \"MA_LOAIKHOAN\" ELSE \"MA_LOAIKHOAN\" END";

        /// <summary>Categories, the code shown as "MA_LOAI.MA_LOAIKHOAN" when MA_LOAI is set.</summary>
        public DataTable GetDM_LOAIKHOAN()
        {
            return Query("SELECT " + LOAIKHOAN_MA + " AS \"MA_LOAIKHOAN\", \"TEN_LOAIKHOAN\" FROM \"DM_LOAIKHOAN\" ORDER BY 1");
        }

        /// <summary>The category code in its shown form ("MA_LOAI.MA_LOAIKHOAN"); "" when it is unknown.</summary>
        public string GetLoaiChamKhoan(string maLoaiKhoan)
        {
            return Convert.ToString(Scalar("SELECT " + LOAIKHOAN_MA + " FROM \"DM_LOAIKHOAN\" WHERE \"MA_LOAIKHOAN\" = @p0", Code(maLoaiKhoan)));
        }
        #endregion
    }
}
