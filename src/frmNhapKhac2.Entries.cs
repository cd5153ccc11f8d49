/*
 * Turns one line of the form's grid into hashtables of column values keyed by database column
 * name, and writes SLGOC rows for that line. The two hashtable builders use the same field
 * mapping. Codes are checked against their catalog tables through getDataIFS.IsExits and stored as
 * null when not found. Amounts go through AddDecimalValueToHashtable, and the NHAP_XUAT flag
 * decides which cost or sales columns are included. GetHtbHDON_NX also assigns FR_KEY from
 * PrimaryKey and PR_KEY from the intKeyHDON_NX counter, and writes that key back into the row.
 * InsertSLGOC walks fixed debit/credit account pairs and, for each pair that qualifies, inserts a
 * row built by GetHtbSLGOC on the shared connection and transaction.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System.Resources;
using Npgsql;
using NpgsqlTypes;
using IFS;
using CrystalDecisions.Shared;
using IFS.Data;
using IFS.Util;
using System.Collections.Generic;
using IFS2008_Controls;

namespace VTHH
{
    public partial class frmNhapKhac2 : VTHH.frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Builds the column map for an existing line. It mirrors GetHtbHDON_NX field for field but
        /// leaves out FR_KEY and PR_KEY, so calling it does not touch intKeyHDON_NX or the row's
        /// PR_KEY cell. A change to one mapping normally needs the same change in the other.
        /// </summary>
        private System.Collections.Hashtable GetHtbUpdateHDON_NX(DataGridViewRow row)
        {
            Hashtable htb = new Hashtable();
            // A code that IsExits cannot find in DM_HHOA is stored as a Varchar null instead of
            // the text typed in the cell. The same check-then-null pattern repeats for each
            // catalog-backed code below, so an unknown code never reaches its column.
            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_VTU", null, null, NpgsqlDbType.Varchar); }

            // TEN_VTU and MA_LOHANG are copied as typed, with no catalog check and "" as the
            // default argument.
            UtilVTHH.AddValueToHashtable(htb, "TEN_VTU", row.Cells["TEN_VTU"].Value, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DVT", row.Cells["MA_DVT"].Value, "", NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_DVT", null, null, NpgsqlDbType.Varchar); }

            UtilVTHH.AddValueToHashtable(htb, "MA_DVT1", row.Cells["MA_DVT1"].Value, "", NpgsqlDbType.Varchar);
            // Amounts go through AddDecimalValueToHashtable with 0 as the default argument.
            this.AddDecimalValueToHashtable(htb, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
            // SO_LUONG1 skips the helper and is added directly as the result of
            // ConvertIFS.ToDecimal. THUE_XUAT and DSOCHUAVAT below are handled the same way.
            // Hashtable.Add throws if a key is already present, so each column name may appear
            // only once in this method.
            htb.Add("SO_LUONG1", IFS.ConvertIFS.ToDecimal(row.Cells["SO_LUONG1"].Value));
            this.AddDecimalValueToHashtable(htb, "SO_LUONG2", row.Cells["SO_LUONG"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "DON_GIA1", row.Cells["DON_GIA1"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "THANH_TIEN", row.Cells["THANH_TIEN"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);
            // When NHAP_XUAT is 'N', only TIEN_VON is added. Any other value adds TIEN_BAN,
            // DGIA_VON and GIA_VON instead, so the set of keys in the hashtable differs by
            // direction.
            if (NHAP_XUAT == 'N')
            {
                this.AddDecimalValueToHashtable(htb, "TIEN_VON", row.Cells["TIEN_VON"].Value, 0);
            }
            else
            {
                this.AddDecimalValueToHashtable(htb, "TIEN_BAN", row.Cells["TIEN_BAN"].Value, 0);
                this.AddDecimalValueToHashtable(htb, "DGIA_VON", row.Cells["DGIA_VON"].Value, 0);
                this.AddDecimalValueToHashtable(htb, "GIA_VON", row.Cells["GIA_VON"].Value, 0);
            }
            this.AddDecimalValueToHashtable(htb, "CPHI_KHAC", row.Cells["CPHI_KHAC"].Value, 0);
            // Unlike the other codes, a MA_LHHDV that is not found leaves the key out of the
            // hashtable entirely rather than storing null. A found value is added as its plain
            // string, with no Npgsql type attached.
            if (getDataIFS.IsExits("DM_LHHDV", "MA_LHHDV", row.Cells["MA_LHHDV"].Value))
            {
                htb.Add("MA_LHHDV", row.Cells["MA_LHHDV"].Value.ToString());
            }
            this.AddDecimalValueToHashtable(htb, "THUEXUATNK", row.Cells["THUEXUATNK"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "TIENTHUENK", row.Cells["TIENTHUENK"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "THUETTDB", row.Cells["THUETTDB"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "TIEN_TTTDB", row.Cells["TIEN_TTTDB"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "TYLE_CK", row.Cells["TYLE_CK"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "TIEN_CK", row.Cells["TIEN_CK"].Value, 0);
            // MA_THUE and the catalog codes after it pass null rather than "" as the default
            // argument.
            if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlDbType.Varchar);
            }
            else
            { UtilVTHH.AddValueToHashtable(htb, "MA_THUE", null, null, NpgsqlDbType.Varchar); }
            this.AddDecimalValueToHashtable(htb, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);
            htb.Add("THUE_XUAT", IFS.ConvertIFS.ToDecimal(row.Cells["THUE_XUAT"].Value));
            htb.Add("DSOCHUAVAT", IFS.ConvertIFS.ToDecimal(row.Cells["DSOCHUAVAT"].Value));
            // Lists the eighteen account columns as nine debit/credit pairs. They are copied
            // unchecked as Varchar with "" as the default. InsertSLGOC relies on the same list in
            // the same order.
            string[] AccountNames = { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK",
                "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA",
            "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            foreach (string account in AccountNames)
            {
                UtilVTHH.AddValueToHashtable(htb, account, row.Cells[account].Value, "", NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_KMCP", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_KMCP", null, null, NpgsqlDbType.Varchar); }

            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", null, null, NpgsqlDbType.Varchar); }

            if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_NVON", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_NVON", null, null, NpgsqlDbType.Varchar); }

            if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", null, null, NpgsqlDbType.Varchar); }
            if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_PBAN", row.Cells["MA_PBAN"].Value, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_PBAN", null, null, NpgsqlDbType.Varchar); }

            // Only the text after the first '.' is kept before the catalog lookup, so "01.123"
            // becomes "123". With no '.', IndexOf returns -1 and Substring(0) leaves the string
            // whole. A blank value skips the cut and is looked up as it is.
            string strValue = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            if (strValue.Trim().Length > 0)
            {
                strValue = strValue.Substring(strValue.IndexOf('.') + 1);
            }
            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", strValue))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", strValue, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", null, null, NpgsqlDbType.Varchar); }

            if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_CPXD", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_CPXD", null, null, NpgsqlDbType.Varchar); }
            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_NVU", null, null, NpgsqlDbType.Varchar); }
            return htb;
        }
        /// <summary>
        /// Builds the column map for a new line. Each call uses up a key from intKeyHDON_NX, so it
        /// should run once per row that is inserted; calling it again for the same row gives the
        /// row a new key.
        /// </summary>
        private System.Collections.Hashtable GetHtbHDON_NX(DataGridViewRow row)
        {
            Hashtable htb = new Hashtable();
            // The fields from here on match GetHtbUpdateHDON_NX one for one, with the same catalog
            // checks and the same null fallbacks.
            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_VTU", null, null, NpgsqlDbType.Varchar); }

            UtilVTHH.AddValueToHashtable(htb, "TEN_VTU", row.Cells["TEN_VTU"].Value, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DVT", row.Cells["MA_DVT"].Value, "", NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_DVT", null, null, NpgsqlDbType.Varchar); }

            UtilVTHH.AddValueToHashtable(htb, "MA_DVT1", row.Cells["MA_DVT1"].Value, "", NpgsqlDbType.Varchar);
            this.AddDecimalValueToHashtable(htb, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
            htb.Add("SO_LUONG1", IFS.ConvertIFS.ToDecimal(row.Cells["SO_LUONG1"].Value));
            this.AddDecimalValueToHashtable(htb, "SO_LUONG2", row.Cells["SO_LUONG"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "DON_GIA1", row.Cells["DON_GIA1"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "THANH_TIEN", row.Cells["THANH_TIEN"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);
            // The direction split matches the update builder: 'N' gives TIEN_VON, anything else
            // gives the sales and cost-price columns.
            if (NHAP_XUAT == 'N')
            {
                this.AddDecimalValueToHashtable(htb, "TIEN_VON", row.Cells["TIEN_VON"].Value, 0);
            }
            else
            {
                this.AddDecimalValueToHashtable(htb, "TIEN_BAN", row.Cells["TIEN_BAN"].Value, 0);
                this.AddDecimalValueToHashtable(htb, "DGIA_VON", row.Cells["DGIA_VON"].Value, 0);
                this.AddDecimalValueToHashtable(htb, "GIA_VON", row.Cells["GIA_VON"].Value, 0);
            }
            this.AddDecimalValueToHashtable(htb, "CPHI_KHAC", row.Cells["CPHI_KHAC"].Value, 0);
            if (getDataIFS.IsExits("DM_LHHDV", "MA_LHHDV", row.Cells["MA_LHHDV"].Value))
            {
                htb.Add("MA_LHHDV", row.Cells["MA_LHHDV"].Value.ToString());
            }
            this.AddDecimalValueToHashtable(htb, "THUEXUATNK", row.Cells["THUEXUATNK"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "TIENTHUENK", row.Cells["TIENTHUENK"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "THUETTDB", row.Cells["THUETTDB"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "TIEN_TTTDB", row.Cells["TIEN_TTTDB"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "TYLE_CK", row.Cells["TYLE_CK"].Value, 0);
            this.AddDecimalValueToHashtable(htb, "TIEN_CK", row.Cells["TIEN_CK"].Value, 0);
            if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_THUE", null, null, NpgsqlDbType.Varchar); }
            this.AddDecimalValueToHashtable(htb, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);
            htb.Add("THUE_XUAT", IFS.ConvertIFS.ToDecimal(row.Cells["THUE_XUAT"].Value));
            htb.Add("DSOCHUAVAT", IFS.ConvertIFS.ToDecimal(row.Cells["DSOCHUAVAT"].Value));
            string[] AccountNames = { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK",
                "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA",
            "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            foreach (string account in AccountNames)
            {
                UtilVTHH.AddValueToHashtable(htb, account, row.Cells[account].Value, "", NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_KMCP", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_KMCP", null, null, NpgsqlDbType.Varchar); }
            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", null, null, NpgsqlDbType.Varchar); }
            if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_NVON", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_NVON", null, null, NpgsqlDbType.Varchar); }
            if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", null, null, NpgsqlDbType.Varchar); }
            if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_PBAN", row.Cells["MA_PBAN"].Value, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_PBAN", null, null, NpgsqlDbType.Varchar); }

            // The same cut after the first '.' as in the update builder, so both builders store
            // the same MA_LOAIKHOAN for a given cell.
            string strValue = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            if (strValue.Trim().Length > 0)
            {
                strValue = strValue.Substring(strValue.IndexOf('.') + 1);
            }
            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", strValue))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", strValue, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", null, null, NpgsqlDbType.Varchar); }

            if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_CPXD", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_CPXD", null, null, NpgsqlDbType.Varchar); }
            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlDbType.Varchar);
            }
            else { UtilVTHH.AddValueToHashtable(htb, "MA_NVU", null, null, NpgsqlDbType.Varchar); }

            // FR_KEY is the form's PrimaryKey parsed as an int. Int32.Parse throws on text that is
            // not numeric. Because that happens before the increment below, a failure here leaves
            // the counter unchanged.
            htb.Add("FR_KEY", Int32.Parse(PrimaryKey.ToString()));
            // Pre-increment means the counter must already hold the last key used. If
            // intKeyHDON_NX is 41, this line gets 42 and the counter is left at 42 for the next
            // row.
            htb.Add("PR_KEY", ++intKeyHDON_NX);
            // Writing the new key into the grid row keeps the row and the inserted values carrying
            // the same PR_KEY.
            row.Cells["PR_KEY"].Value = intKeyHDON_NX;
            return htb;
        }

        /// <summary>
        /// Returns true when there is nothing to insert, which happens when the item code is blank
        /// or no account pair qualifies. Returns false as soon as one insert fails. Rows already
        /// inserted before the failure remain in the transaction, so the caller decides what
        /// happens to them.
        /// </summary>
        private bool InsertSLGOC(DataGridViewRow row)
        {
            bool bRetVal = true;
            string table = "SLGOC";
            // A row without an item code counts as a success and writes no SLGOC rows.
            if (row.Cells["MA_VTU"].Value.ToString().Trim() == "")
            {
                return true;
            }

            // Even indexes hold the debit (TKNO_) column and the following index holds its
            // matching credit (TKCO_) column. The order must stay paired or the loop below will
            // join the wrong accounts.
            string[] sTaiKhoanDinhKhoan = { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK",
                "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA",
            "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            // Built once, on the first call, and kept in the field for later calls. It maps each
            // debit account column to the grid column that holds its amount. Only debit keys are
            // needed because the loop reads the map only at even indexes. Every even entry of the
            // array must have a key here, or the lookup throws KeyNotFoundException.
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
            // Steps by two across the nine pairs: n = 0 is TKNO_TVON/TKCO_TVON, n = 2 is
            // TKNO_TBAN/TKCO_TBAN, and so on up to n = 16, which is TKNO_CPHI/TKCO_CPHI.
            for (int n = 0; n < sTaiKhoanDinhKhoan.Length; n += 2)
            {
                // A pair qualifies only when three things hold. Its amount cell, passed through
                // CUtil.removeSepaNumber and then ConvertIFS.ToDecimal, must not be zero, and both
                // account cells must have text. For example, with TKNO_VAT and TKCO_VAT filled but
                // TIEN_THUE at zero, the VAT pair is skipped. The length test does not trim, so a
                // cell holding only spaces counts as filled.
                if (IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(
                    row.Cells[_cotSoTienDinhKhoan[sTaiKhoanDinhKhoan[n]]].Value.ToString())) != Decimal.Zero &&
                    row.Cells[sTaiKhoanDinhKhoan[n]].Value.ToString().Length > 0 &&
                    row.Cells[sTaiKhoanDinhKhoan[n + 1]].Value.ToString().Length > 0)
                {
                    // Each qualifying pair inserts its own SLGOC row on the shared connection and
                    // transaction. The first failed insert stops the loop and is returned.
                    bRetVal = m_updateData.Insert(table, GetHtbSLGOC(row, sTaiKhoanDinhKhoan[n], sTaiKhoanDinhKhoan[n + 1]), connection, ref transaction);
                    if (!bRetVal)
                    {
                        return false;
                    }
                }

            }
            // Reaching this point means every qualifying insert succeeded, or that no pair
            // qualified and bRetVal kept its starting true.
            return bRetVal;
        }
    }
}
