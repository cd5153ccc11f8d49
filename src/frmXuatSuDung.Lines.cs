/*
 * Turns one row of the form's grid into column/value Hashtables for HDON_NX and books that row's
 * SLGOC posting rows. The two HDON_NX builders read the same cells and produce the same keys.
 * GetHtbHDON_NX also sets FR_KEY from ctnxKey and draws a fresh PR_KEY from intKeyHDON_NX, writing
 * that key back into the row. In both builders, code cells are checked against their catalog
 * tables through getDataIFS.IsExits, and amounts go through AddDecimalValueToHashtable with 0 as
 * default. The NHAP_XUAT mode decides which cost or sale columns are included, and InsertSLGOC
 * writes through m_updateData on the form's shared connection and transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using IFS.Data;
using IFS.Util;
using Npgsql;
using NpgsqlTypes;
using IFS2008_Controls;
using IFS;

namespace VTHH
{
    public partial class frmXuatSuDung : frmCNCT_VTHH_Parent
    {
        #region prv private Hashtable GetHtbUpdateHDON_NX(DataGridViewRow row)..
        /// <summary>
        /// Builds the column/value set for changing an existing HDON_NX line from one grid row. It
        /// carries no FR_KEY or PR_KEY, so the set itself holds no key that identifies which stored
        /// line it belongs to.
        /// </summary>
        private Hashtable GetHtbUpdateHDON_NX(DataGridViewRow row)
        {
            Hashtable htbUpdate = new Hashtable();
            // A code cell is kept only when IsExits returns true for DM_HHOA.MA_VTU; otherwise the
            // key is still added, with a null typed as Varchar. The same keep-or-null rule repeats
            // below for DVT, THUE, KMCP, DTTH, NVON, CHUONG, PBAN, LOAIKHOAN, CPXD and NVU.
            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
            { UtilVTHH.AddValueToHashtable(htbUpdate, "MA_VTU", row.Cells["MA_VTU"].Value, ""); }
            else
            { UtilVTHH.AddValueToHashtable(htbUpdate, "MA_VTU", null, null, NpgsqlDbType.Varchar); }
            UtilVTHH.AddValueToHashtable(htbUpdate, "TEN_VTU", row.Cells["TEN_VTU"].Value, "");
            UtilVTHH.AddValueToHashtable(htbUpdate, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "");
            if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
            { UtilVTHH.AddValueToHashtable(htbUpdate, "MA_DVT", row.Cells["MA_DVT"].Value, ""); }
            else
            {
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_DVT", null, null, NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(htbUpdate, "MA_DVT1", row.Cells["MA_DVT1"].Value, "");
            AddDecimalValueToHashtable(htbUpdate, "SO_LUONG",
                   row.Cells["SO_LUONG"].Value, 0);
            // SO_LUONG1 bypasses the helper and is added directly with Hashtable.Add, converted by
            // ConvertIFS.ToDecimal. Add throws if the key is already present, so this line must
            // not run twice on the same table.
            htbUpdate.Add("SO_LUONG1", ConvertIFS.ToDecimal(row.Cells["SO_LUONG1"].Value));
            AddDecimalValueToHashtable(htbUpdate, "SO_LUONG2",
                   row.Cells["SO_LUONG"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "DON_GIA1",
                   row.Cells["DON_GIA1"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "THANH_TIEN",
                   row.Cells["THANH_TIEN"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "TIEN_HANG",
                   row.Cells["TIEN_HANG"].Value, 0);
            // The mode changes the key set. With NHAP_XUAT 'N' only TIEN_VON is added; with any
            // other value, TIEN_BAN, DGIA_VON and GIA_VON are added and TIEN_VON is left out.
            if (NHAP_XUAT == 'N')
            {
                AddDecimalValueToHashtable(htbUpdate, "TIEN_VON",
                      row.Cells["TIEN_VON"].Value, 0);
            }
            else
            {
                AddDecimalValueToHashtable(htbUpdate, "TIEN_BAN", row.Cells["TIEN_BAN"].Value, 0);
                AddDecimalValueToHashtable(htbUpdate, "DGIA_VON",
                      row.Cells["DGIA_VON"].Value, 0);
                AddDecimalValueToHashtable(htbUpdate, "GIA_VON",
                      row.Cells["GIA_VON"].Value, 0);
            }
            AddDecimalValueToHashtable(htbUpdate, "CPHI_KHAC",
                   row.Cells["CPHI_KHAC"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "THUEXUATNK",
                   row.Cells["THUEXUATNK"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "TIENTHUENK",
                   row.Cells["TIENTHUENK"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "THUETTDB",
                   row.Cells["THUETTDB"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "TIEN_TTTDB",
                   row.Cells["TIEN_TTTDB"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "TYLE_CK",
                  row.Cells["TYLE_CK"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "TIEN_CK",
                  row.Cells["TIEN_CK"].Value, 0);
            if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlDbType.Varchar);
            }
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_THUE", null, null, NpgsqlDbType.Varchar);
            AddDecimalValueToHashtable(htbUpdate, "TIEN_THUE",
                  row.Cells["TIEN_THUE"].Value, 0);
            string maLoaiKhoan;
            // Nine debit/credit account pairs (TKNO_ then TKCO_), each copied from the cell of the
            // same name with "" as default. The grid must have a column for every key, or
            // row.Cells[key] throws.
            string[] acckeys = { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK" 
                               , "TKNO_VAT",  "TKCO_VAT" , "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK" 
                               , "TKNO_GGIA",  "TKCO_GGIA" , "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            foreach (string key in acckeys)
            {
                UtilVTHH.AddValueToHashtable(htbUpdate, key, row.Cells[key].Value, "");
            }
            if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_KMCP", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_KMCP", null, null, NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_DTTH", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_DTTH", null, null, NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_NVON", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_NVON", null, null, NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_CHUONG", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_CHUONG", null, null, NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_PBAN", row.Cells["MA_PBAN"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_PBAN", null, null, NpgsqlDbType.Varchar);
            // Only the text after the first '.' is looked up and stored, e.g. "02.15" becomes
            // "15". A value with no '.' is kept whole, because IndexOf returns -1 and Substring(0)
            // is the full string. Trim is used only for the blank test, not on the stored value,
            // and a null cell value would throw on ToString.
            maLoaiKhoan = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            if (maLoaiKhoan.Trim().Length > 0)
                maLoaiKhoan = maLoaiKhoan.Substring(maLoaiKhoan.IndexOf('.') + 1);
            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", maLoaiKhoan))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_LOAIKHOAN", maLoaiKhoan, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_LOAIKHOAN", null, null, NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_CPXD", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_CPXD", null, null, NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_NVU", null, null, NpgsqlDbType.Varchar);
            return htbUpdate;
        }
        #endregion
        #region prv private Hashtable GetHtbHDON_NX(DataGridViewRow row)...
        /// <summary>
        /// Builds the insert set for a new HDON_NX line: the same keys and keep-or-null rules as
        /// GetHtbUpdateHDON_NX, plus FR_KEY and PR_KEY. Each call consumes one key from
        /// intKeyHDON_NX and overwrites the row's PR_KEY cell, so calling it twice for one row
        /// leaves the row with the second key.
        /// </summary>
        private Hashtable GetHtbHDON_NX(DataGridViewRow row)
        {
            Hashtable htbUpdate = new Hashtable();

            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
            { UtilVTHH.AddValueToHashtable(htbUpdate, "MA_VTU", row.Cells["MA_VTU"].Value, ""); }
            else
            { UtilVTHH.AddValueToHashtable(htbUpdate, "MA_VTU", null, null, NpgsqlDbType.Varchar); }
            UtilVTHH.AddValueToHashtable(htbUpdate, "TEN_VTU", row.Cells["TEN_VTU"].Value, "");
            UtilVTHH.AddValueToHashtable(htbUpdate, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "");
            if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
            { UtilVTHH.AddValueToHashtable(htbUpdate, "MA_DVT", row.Cells["MA_DVT"].Value, ""); }
            else
            {
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_DVT", null, null, NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(htbUpdate, "MA_DVT1", row.Cells["MA_DVT1"].Value, "");
            AddDecimalValueToHashtable(htbUpdate, "SO_LUONG",
                   row.Cells["SO_LUONG"].Value, 0);
            htbUpdate.Add("SO_LUONG1", ConvertIFS.ToDecimal(row.Cells["SO_LUONG1"].Value));
            AddDecimalValueToHashtable(htbUpdate, "SO_LUONG2",
                   row.Cells["SO_LUONG"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "DON_GIA1",
                   row.Cells["DON_GIA1"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "THANH_TIEN",
                   row.Cells["THANH_TIEN"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "TIEN_HANG",
                   row.Cells["TIEN_HANG"].Value, 0);
            if (NHAP_XUAT == 'N')
            {
                AddDecimalValueToHashtable(htbUpdate, "TIEN_VON",
                      row.Cells["TIEN_VON"].Value, 0);
            }
            else
            {
                AddDecimalValueToHashtable(htbUpdate, "TIEN_BAN", row.Cells["TIEN_BAN"].Value, 0);
                AddDecimalValueToHashtable(htbUpdate, "DGIA_VON",
                      row.Cells["DGIA_VON"].Value, 0);
                AddDecimalValueToHashtable(htbUpdate, "GIA_VON",
                      row.Cells["GIA_VON"].Value, 0);
            }
            AddDecimalValueToHashtable(htbUpdate, "CPHI_KHAC",
                   row.Cells["CPHI_KHAC"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "THUEXUATNK",
                   row.Cells["THUEXUATNK"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "TIENTHUENK",
                   row.Cells["TIENTHUENK"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "THUETTDB",
                   row.Cells["THUETTDB"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "TIEN_TTTDB",
                   row.Cells["TIEN_TTTDB"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "TYLE_CK",
                  row.Cells["TYLE_CK"].Value, 0);
            AddDecimalValueToHashtable(htbUpdate, "TIEN_CK",
                  row.Cells["TIEN_CK"].Value, 0);
            if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value))
            {
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlDbType.Varchar);
            }
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_THUE", null, null, NpgsqlDbType.Varchar);
            AddDecimalValueToHashtable(htbUpdate, "TIEN_THUE",
                  row.Cells["TIEN_THUE"].Value, 0);
            string maLoaiKhoan;
            string[] acckeys = { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK"
                               , "TKNO_VAT",  "TKCO_VAT" , "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK"
                               , "TKNO_GGIA",  "TKCO_GGIA" , "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            for (int i = 0; i < acckeys.Length; i++)
            {
                var key = acckeys[i];
                UtilVTHH.AddValueToHashtable(htbUpdate, key, row.Cells[key].Value, "");
            }
            if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_KMCP", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_KMCP", null, null, NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_DTTH", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_DTTH", null, null, NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_NVON", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_NVON", null, null, NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_CHUONG", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_CHUONG", null, null, NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_PBAN", row.Cells["MA_PBAN"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_PBAN", null, null, NpgsqlDbType.Varchar);
            maLoaiKhoan = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            if (maLoaiKhoan.Trim().Length > 0)
                maLoaiKhoan = maLoaiKhoan.Substring(maLoaiKhoan.IndexOf('.') + 1);
            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", maLoaiKhoan))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_LOAIKHOAN", maLoaiKhoan, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_LOAIKHOAN", null, null, NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_CPXD", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_CPXD", null, null, NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbUpdate, "MA_NVU", null, null, NpgsqlDbType.Varchar);
            // FR_KEY is ctnxKey parsed as an int. A value that is not an integer string throws
            // FormatException here, before the PR_KEY counter is advanced.
            htbUpdate.Add("FR_KEY", int.Parse(ctnxKey.ToString()));

            // Pre-increment: the counter moves first and its new value becomes the key. For
            // example, intKeyHDON_NX at 41 gives PR_KEY 42 and leaves the counter at 42.
            htbUpdate.Add("PR_KEY", ++intKeyHDON_NX);
            // The same key goes back into the grid row, so the row and the inserted HDON_NX line
            // carry matching PR_KEY values.
            row.Cells["PR_KEY"].Value = intKeyHDON_NX;// add key
            return htbUpdate;
        }
        #endregion

        #region SLGOC
        /// <summary>
        /// Books one SLGOC posting row per account pair that has both accounts and a non-zero
        /// amount. It returns false if any insert it attempted failed, otherwise true, including
        /// when none was attempted.
        /// </summary>
        private bool InsertSLGOC(DataGridViewRow row)
        {
            // Starts true and can only turn false, so one failed insert makes the whole call
            // report failure.
            bool result = true;
            string tableName = "SLGOC";
            // A row with a blank MA_VTU books nothing and counts as success.
            if (row.Cells["MA_VTU"].Value.ToString().Trim() == "")
                return true;
            string[] acckeys = { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK"
                               , "TKNO_VAT",  "TKCO_VAT" , "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK"
                               , "TKNO_GGIA",  "TKCO_GGIA" , "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            // The debit-account-to-amount-column map is built on the first call and kept in the
            // field for later ones. Only TKNO_ keys are mapped, because the loop looks up the
            // amount by the even (debit) entry of each pair.
            if (_cotSoTienDinhKhoan == null)
            {
                _cotSoTienDinhKhoan = new Dictionary<string, string>();
                _cotSoTienDinhKhoan["TKNO_TVON"] = "TIEN_VON";
                _cotSoTienDinhKhoan["TKNO_TBAN"] = "TIEN_BAN";
                _cotSoTienDinhKhoan["TKNO_TNK"] = "TIENTHUENK";
                _cotSoTienDinhKhoan["TKNO_VAT"] = "TIEN_THUE";
                _cotSoTienDinhKhoan["TKNO_TTTDB"] = "TIEN_TTTDB";
                _cotSoTienDinhKhoan["TKNO_CK"] = "TIEN_CK";
                _cotSoTienDinhKhoan["TKNO_GGIA"] = "TIEN_GGIA";
                _cotSoTienDinhKhoan["TKNO_LPHI"] = "TIEN_LPHI";
                _cotSoTienDinhKhoan["TKNO_CPHI"] = "CPHI_KHAC";
            }
            decimal sotien;
            // Steps by two, so acckeys[i] is the debit account and acckeys[i+1] its credit
            // partner. For example, i = 6 pairs TKNO_VAT with TKCO_VAT and takes the amount from
            // the TIEN_THUE cell.
            for (int i = 0; i < acckeys.Length; i += 2)
            {
                // The amount cell's text goes through CUtil.removeSepaNumber before
                // ConvertIFS.ToDecimal. The cell must hold a value, since ToString on a null
                // reference throws.
                sotien = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells[_cotSoTienDinhKhoan[acckeys[i]]].Value.ToString()));
                // A pair is booked only when the amount is non-zero (negative amounts included)
                // and both account cells have text; e.g. a TIEN_CK of 0 skips the CK pair even
                // when both CK accounts are filled. Insert is placed before && result so it always
                // runs; with the operands swapped, every insert after the first failure would be
                // skipped.
                if (sotien != 0 && row.Cells[acckeys[i]].Value.ToString().Length > 0 && row.Cells[acckeys[i + 1]].Value.ToString().Length > 0)
                    result = m_updateData.Insert(tableName, GetHtbSLGOC(row, acckeys[i], acckeys[i + 1]), connection, ref transaction) && result;
            }
            // Under PPTINHGIA_DICH_DANH one more posting is made on the TVON account pair, with
            // its amount taken from GIA_VON. This comes on top of any TVON row the loop already
            // booked from TIEN_VON.
            if (_PPTinh == PPTINHGIA_DICH_DANH)
            {
                sotien = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["GIA_VON"].Value.ToString()));
                // Unlike the loop, this branch needs a strictly positive amount, so a zero or
                // negative GIA_VON books nothing here.
                if (sotien > 0 && row.Cells["TKNO_TVON"].Value.ToString().Length > 0 && row.Cells["TKCO_TVON"].Value.ToString().Length > 0)
                {
                    Hashtable htbTemp = GetHtbSLGOC(row, "TKNO_TVON", "TKCO_TVON");
                    // The indexer adds or replaces SO_TIEN, so this row carries GIA_VON whatever
                    // GetHtbSLGOC put under that key.
                    htbTemp["SO_TIEN"] = sotien;
                    result = m_updateData.Insert(tableName, htbTemp, connection, ref transaction) && result;
                }
            }
            return result;
        }
        #endregion
    }
}
