using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

using IFS;
using IFS.Data;

using Npgsql;
using NpgsqlTypes;

using IFS2008_Controls;
using IFS2008_Util;

using IFS.Util;
namespace VTHH
{
    public partial class frmXuatKhac : frmCNCT_VTHH_Parent
    {
        #region Phương thức riêng tư

        /// <summary>
        /// Builds the value set for updating an existing HDON_NX line. It does the same lookups and
        /// conversions as GetHtbHDON_NX but adds no FR_KEY or PR_KEY, and leaves intKeyHDON_NX and
        /// the row's PR_KEY cell unchanged. Any column change made here usually has to be mirrored
        /// in GetHtbHDON_NX.
        /// </summary>
        private Hashtable GetHtbUpdateHDON_NX(DataGridViewRow row)
        {
            Hashtable table = new Hashtable();

            // A code that getDataIFS.IsExits cannot find in its catalog table is stored as null
            // instead of the typed text. A blank or mistyped item code therefore reaches the
            // database as null.
            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_VTU", null, null, NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(table, "TEN_VTU", row.Cells["TEN_VTU"].Value, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(table, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_DVT", row.Cells["MA_DVT"].Value, "", NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_DVT", null, null, NpgsqlDbType.Varchar);

            UtilVTHH.AddValueToHashtable(table, "MA_DVT1", row.Cells["MA_DVT1"].Value, "", NpgsqlDbType.Varchar);
            // Amounts go through AddDecimalValueToHashtable with 0 as the fallback. SO_LUONG1,
            // THUE_XUAT and DSOCHUAVAT are added directly as ConvertIFS.ToDecimal results, with no
            // NpgsqlDbType.
            AddDecimalValueToHashtable(table, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
            table.Add("SO_LUONG1", ConvertIFS.ToDecimal(row.Cells["SO_LUONG1"].Value));
            AddDecimalValueToHashtable(table, "SO_LUONG2", row.Cells["SO_LUONG"].Value, 0);
            AddDecimalValueToHashtable(table, "DON_GIA1", row.Cells["DON_GIA1"].Value, 0);
            AddDecimalValueToHashtable(table, "THANH_TIEN", row.Cells["THANH_TIEN"].Value, 0);
            AddDecimalValueToHashtable(table, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);
            // NHAP_XUAT selects which cost columns are sent. 'N' sends only TIEN_VON. Any other
            // value sends TIEN_BAN, DGIA_VON and GIA_VON and omits TIEN_VON.
            if (NHAP_XUAT == 'N')
                AddDecimalValueToHashtable(table, "TIEN_VON", row.Cells["TIEN_VON"].Value, 0);
            else
            {
                AddDecimalValueToHashtable(table, "TIEN_BAN", row.Cells["TIEN_BAN"].Value, 0);
                AddDecimalValueToHashtable(table, "DGIA_VON", row.Cells["DGIA_VON"].Value, 0);
                AddDecimalValueToHashtable(table, "GIA_VON", row.Cells["GIA_VON"].Value, 0);
            }
            AddDecimalValueToHashtable(table, "CPHI_KHAC", row.Cells["CPHI_KHAC"].Value, 0);
            AddDecimalValueToHashtable(table, "THUEXUATNK", row.Cells["THUEXUATNK"].Value, 0);
            AddDecimalValueToHashtable(table, "TIENTHUENK", row.Cells["TIENTHUENK"].Value, 0);
            AddDecimalValueToHashtable(table, "THUETTDB", row.Cells["THUETTDB"].Value, 0);
            AddDecimalValueToHashtable(table, "TIEN_TTTDB", row.Cells["TIEN_TTTDB"].Value, 0);
            AddDecimalValueToHashtable(table, "TYLE_CK", row.Cells["TYLE_CK"].Value, 0);
            AddDecimalValueToHashtable(table, "TIEN_CK", row.Cells["TIEN_CK"].Value, 0);

            // From here on, the catalog codes that pass the existence check are passed with null
            // rather than "" as the fallback argument.
            if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_THUE", null, null, NpgsqlDbType.Varchar);
            AddDecimalValueToHashtable(table, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);
            table.Add("THUE_XUAT", ConvertIFS.ToDecimal(row.Cells["THUE_XUAT"].Value));
            table.Add("DSOCHUAVAT", ConvertIFS.ToDecimal(row.Cells["DSOCHUAVAT"].Value));
            string[] arrStrTK = { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            foreach (string item in arrStrTK)
                UtilVTHH.AddValueToHashtable(table, item, row.Cells[item].Value, "", NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_KMCP", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_KMCP", null, null, NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_DTTH", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_DTTH", null, null, NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_NVON", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_NVON", null, null, NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_CHUONG", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_CHUONG", null, null, NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_PBAN", row.Cells["MA_PBAN"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_PBAN", null, null, NpgsqlDbType.Varchar);

            // The stored MA_LOAIKHOAN is the text after the first '.'. For "01.123", IndexOf
            // returns 2, so Substring(3) gives "123". With no '.', IndexOf returns -1,
            // Substring(0) keeps the whole string, and that whole string is what gets looked up.
            string strMA_LOAIKHOAN = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            if (strMA_LOAIKHOAN.Trim().Length > 0)
                strMA_LOAIKHOAN = strMA_LOAIKHOAN.Substring(strMA_LOAIKHOAN.IndexOf('.') + 1);
            // A blank value skips the trimming above but is still checked against DM_LOAIKHOAN, so
            // it normally ends up as null.
            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", strMA_LOAIKHOAN) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_LOAIKHOAN", strMA_LOAIKHOAN, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_LOAIKHOAN", null, null, NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_CPXD", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_CPXD", null, null, NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_NVU", null, null, NpgsqlDbType.Varchar);

            // Every entry is added with Hashtable.Add, so each column name may appear only once in
            // the table.
            return table;
        }

        /// <summary>
        /// Hàm chạy riêng cho HDON_NX
        /// </summary>
        private Hashtable GetHtbHDON_NX(DataGridViewRow row)
        {
            // The body up to the key assignment matches GetHtbUpdateHDON_NX line for line.
            Hashtable table = new Hashtable();

            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_VTU", null, null, NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(table, "TEN_VTU", row.Cells["TEN_VTU"].Value, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(table, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_DVT", row.Cells["MA_DVT"].Value, "", NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_DVT", null, null, NpgsqlDbType.Varchar);

            UtilVTHH.AddValueToHashtable(table, "MA_DVT1", row.Cells["MA_DVT1"].Value, "", NpgsqlDbType.Varchar);
            AddDecimalValueToHashtable(table, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
            table.Add("SO_LUONG1", ConvertIFS.ToDecimal(row.Cells["SO_LUONG1"].Value));
            AddDecimalValueToHashtable(table, "SO_LUONG2", row.Cells["SO_LUONG"].Value, 0);
            AddDecimalValueToHashtable(table, "DON_GIA1", row.Cells["DON_GIA1"].Value, 0);
            AddDecimalValueToHashtable(table, "THANH_TIEN", row.Cells["THANH_TIEN"].Value, 0);
            AddDecimalValueToHashtable(table, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);
            if (NHAP_XUAT == 'N')
                AddDecimalValueToHashtable(table, "TIEN_VON", row.Cells["TIEN_VON"].Value, 0);
            else
            {
                AddDecimalValueToHashtable(table, "TIEN_BAN", row.Cells["TIEN_BAN"].Value, 0);
                AddDecimalValueToHashtable(table, "DGIA_VON", row.Cells["DGIA_VON"].Value, 0);
                AddDecimalValueToHashtable(table, "GIA_VON", row.Cells["GIA_VON"].Value, 0);
            }
            AddDecimalValueToHashtable(table, "CPHI_KHAC", row.Cells["CPHI_KHAC"].Value, 0);
            AddDecimalValueToHashtable(table, "THUEXUATNK", row.Cells["THUEXUATNK"].Value, 0);
            AddDecimalValueToHashtable(table, "TIENTHUENK", row.Cells["TIENTHUENK"].Value, 0);
            AddDecimalValueToHashtable(table, "THUETTDB", row.Cells["THUETTDB"].Value, 0);
            AddDecimalValueToHashtable(table, "TIEN_TTTDB", row.Cells["TIEN_TTTDB"].Value, 0);
            AddDecimalValueToHashtable(table, "TYLE_CK", row.Cells["TYLE_CK"].Value, 0);
            AddDecimalValueToHashtable(table, "TIEN_CK", row.Cells["TIEN_CK"].Value, 0);

            if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_THUE", null, null, NpgsqlDbType.Varchar);
            AddDecimalValueToHashtable(table, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);
            table.Add("THUE_XUAT", ConvertIFS.ToDecimal(row.Cells["THUE_XUAT"].Value));
            table.Add("DSOCHUAVAT", ConvertIFS.ToDecimal(row.Cells["DSOCHUAVAT"].Value));
            string[] arrStrTK = { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            foreach (string item in arrStrTK)
                UtilVTHH.AddValueToHashtable(table, item, row.Cells[item].Value, "", NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_KMCP", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_KMCP", null, null, NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_DTTH", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_DTTH", null, null, NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_NVON", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_NVON", null, null, NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_CHUONG", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_CHUONG", null, null, NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_PBAN", row.Cells["MA_PBAN"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_PBAN", null, null, NpgsqlDbType.Varchar);

            string strMA_LOAIKHOAN = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            if (strMA_LOAIKHOAN.Trim().Length > 0)
                strMA_LOAIKHOAN = strMA_LOAIKHOAN.Substring(strMA_LOAIKHOAN.IndexOf('.') + 1);
            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", strMA_LOAIKHOAN) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_LOAIKHOAN", strMA_LOAIKHOAN, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_LOAIKHOAN", null, null, NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_CPXD", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_CPXD", null, null, NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value) == true)
                UtilVTHH.AddValueToHashtable(table, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(table, "MA_NVU", null, null, NpgsqlDbType.Varchar);

            // int.Parse runs on CtnxId's text and throws if that text is not a whole number.
            table.Add("FR_KEY", int.Parse(CtnxId.ToString()));
            // Pre-increment means the first row gets intKeyHDON_NX + 1. Each call uses up one key,
            // so calling this twice for the same row skips a number.
            table.Add("PR_KEY", ++intKeyHDON_NX);
            // The assigned key is written back into the row's PR_KEY cell, so the grid line
            // carries the key it was inserted with.
            row.Cells["PR_KEY"].Value = intKeyHDON_NX;
            return table;
        }

        /// <summary>
        /// Writes the ledger entries for one grid row into SLGOC inside the caller's connection and
        /// transaction. The returned flag is false when any insert failed, and stays true when
        /// nothing was inserted.
        /// </summary>
        private bool InsertSLGOC(DataGridViewRow row)
        {
            // flag only ever changes through the && chains below. Once an insert returns false,
            // flag stays false for the rest of the call.
            bool flag = true;
            string tableName = "SLGOC";
            // A line with a blank item code counts as success and writes nothing. Value.ToString()
            // here, and on the account cells below, assumes the cells are not null.
            if (row.Cells["MA_VTU"].Value.ToString().Trim() == "")
                return true;
            // The array holds 9 pairs: an even index is a TKNO_* column and the next odd index is
            // its TKCO_* partner. Both columns of a pair are passed together to GetHtbSLGOC.
            string[] arrStrDinhKhoan = { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            // The map from each TKNO_* column to its amount column is built once, on first use,
            // and then kept in the field for later rows and later saves. It has keys only for the
            // TKNO_* names because lookups below use only even indexes.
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
            decimal decTienDinhKhoanChiTiet;

            // Stepping by 2 visits each pair once. For example, i = 6 reads the TIEN_THUE amount
            // and pairs TKNO_VAT with TKCO_VAT.
            for (int i = 0; i < arrStrDinhKhoan.Length; i += 2)
            {
                //so tien
                decTienDinhKhoanChiTiet = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells[_cotSoTienDinhKhoan[arrStrDinhKhoan[i]]].Value.ToString()));

                // A pair is written only when its amount is nonzero and both account cells are
                // non-empty. A negative amount still passes this test, but a pair with only one
                // account filled in is skipped silently.
                if (decTienDinhKhoanChiTiet != 0 && row.Cells[arrStrDinhKhoan[i]].Value.ToString().Length > 0 && row.Cells[arrStrDinhKhoan[i + 1]].Value.ToString().Length > 0)
                {
                    // Insert is evaluated before "&& flag", so every remaining pair is still
                    // inserted after an earlier one fails. The failure is still kept in flag.
                    flag = m_updateData.Insert(tableName, GetHtbSLGOC(row, arrStrDinhKhoan[i], arrStrDinhKhoan[i + 1]), connection, ref transaction) && flag;
                }
            }

            // Under PPTINHGIA_DICH_DANH, one more TVON entry is written, valued from GIA_VON. It
            // is in addition to any TVON entry the loop already wrote from TIEN_VON.
            if (_PPTinh == PPTINHGIA_DICH_DANH)
            {
                //so tien
                decTienDinhKhoanChiTiet = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["GIA_VON"].Value.ToString()));

                // This entry needs GIA_VON to be strictly positive, while the loop accepts any
                // nonzero amount. For example, if TIEN_VON is 0 and GIA_VON is 1500 with both TVON
                // accounts filled, the loop skips TVON and only this block inserts a row, with
                // SO_TIEN 1500.
                if (decTienDinhKhoanChiTiet > 0 && row.Cells["TKNO_TVON"].Value.ToString().Length > 0 && row.Cells["TKCO_TVON"].Value.ToString().Length > 0)
                {
                    Hashtable htbInsert = GetHtbSLGOC(row, "TKNO_TVON", "TKCO_TVON");
                    // SO_TIEN is overwritten after GetHtbSLGOC builds the row, so GIA_VON replaces
                    // whatever amount that builder put in for the TVON pair.
                    htbInsert["SO_TIEN"] = decTienDinhKhoanChiTiet;
                    flag = m_updateData.Insert(tableName, htbInsert, connection, ref transaction) && flag;
                }
            }

            // The result is true when nothing qualified for insertion, and false if at least one
            // Insert returned false.
            return flag;
        }

        #endregion Phương thức riêng tư
    }
}
