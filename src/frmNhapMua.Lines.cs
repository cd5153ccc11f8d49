/*
 * Turns one line of the purchase grid into column/value hashtables for the HDON_NX table, and into
 * one SLGOC record for each posting pair. GetHtbHDON_NX and GetHtbUpdateHDON_NX build the same
 * columns from the row's cells. Each catalogue code is checked with getDataIFS.IsExits, and most
 * codes are stored as null when the check fails. Only GetHtbHDON_NX adds FR_KEY and a new PR_KEY,
 * taking the next value of intKeyHDON_NX and writing it back into the row. InsertSLGOC walks the
 * nine debit/credit account pairs, maps each pair to its amount column through the cached
 * _cotSoTienDinhKhoan, and inserts through m_updateData on the shared connection and transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using IFS;
using IFS.Util;
using IFS2008_Controls;
using DANHMUC;
 
namespace VTHH
{
    public partial class frmNhapMua : frmCNCT_VTHH_Parent
    {
		/// <summary>
		/// Builds the column map for updating an existing HDON_NX line. It holds the same keys as
		/// GetHtbHDON_NX except FR_KEY and PR_KEY, so the stored keys are not part of the map.
		/// Every cell named here must exist in the grid, since row.Cells[name] throws on an unknown
		/// column name.
		/// </summary>
		private Hashtable GetHtbUpdateHDON_NX(DataGridViewRow row)
		{
			Hashtable htb = new Hashtable();
			
			// A catalogue-backed code is kept only when IsExits returns true for that table and
			// column. Otherwise the key is still added with a null value, so the key set is the
			// same in both branches.
			if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_VTU", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}

			// TEN_VTU and MA_LOHANG are copied as varchar without any catalogue check.
			IFS.Util.UtilVTHH.AddValueToHashtable(htb, "TEN_VTU", row.Cells["TEN_VTU"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);

			if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_DVT", row.Cells["MA_DVT"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);                    
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_DVT", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
				
			IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_DVT1", row.Cells["MA_DVT1"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			// Quantities and money go through AddDecimalValueToHashtable with 0 as the fallback.
			// SO_LUONG1, THUE_XUAT and DSOCHUAVAT are instead converted directly with
			// ConvertIFS.ToDecimal and added with Hashtable.Add.
			AddDecimalValueToHashtable(htb, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
			htb.Add("SO_LUONG1", IFS.ConvertIFS.ToDecimal(row.Cells["SO_LUONG1"].Value));
			AddDecimalValueToHashtable(htb, "SO_LUONG2", row.Cells["SO_LUONG"].Value, 0);
			AddDecimalValueToHashtable(htb, "DON_GIA1", row.Cells["DON_GIA1"].Value, 0);
			AddDecimalValueToHashtable(htb, "THANH_TIEN", row.Cells["THANH_TIEN"].Value, 0);
			AddDecimalValueToHashtable(htb, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);
			// NHAP_XUAT selects the cost fields: 'N' stores only TIEN_VON, and any other value
			// stores TIEN_BAN, DGIA_VON and GIA_VON. The two directions therefore produce
			// different key sets.
			if (NHAP_XUAT == 'N')
				AddDecimalValueToHashtable(htb, "TIEN_VON", row.Cells["TIEN_VON"].Value, 0);
			else
			{
				AddDecimalValueToHashtable(htb, "TIEN_BAN", row.Cells["TIEN_BAN"].Value, 0);
				AddDecimalValueToHashtable(htb, "DGIA_VON", row.Cells["DGIA_VON"].Value, 0);
				AddDecimalValueToHashtable(htb, "GIA_VON", row.Cells["GIA_VON"].Value, 0);
			}

			AddDecimalValueToHashtable(htb, "CPHI_KHAC", row.Cells["CPHI_KHAC"].Value, 0);

			// Unlike the other codes, MA_LHHDV is not added as null when the check fails. The map
			// then has no MA_LHHDV key at all. The cell must be non-null when the check passes,
			// because ToString is called on it.
			if (getDataIFS.IsExits("DM_LHHDV", "MA_LHHDV", row.Cells["MA_LHHDV"].Value))
			{
				htb.Add("MA_LHHDV", row.Cells["MA_LHHDV"].Value.ToString());                
			}
			AddDecimalValueToHashtable(htb, "THUEXUATNK", row.Cells["THUEXUATNK"].Value, 0);
			AddDecimalValueToHashtable(htb, "TIENTHUENK", row.Cells["TIENTHUENK"].Value, 0);
			AddDecimalValueToHashtable(htb, "THUETTDB", row.Cells["THUETTDB"].Value, 0);
			AddDecimalValueToHashtable(htb, "TIEN_TTTDB", row.Cells["TIEN_TTTDB"].Value, 0);
			AddDecimalValueToHashtable(htb, "TYLE_CK", row.Cells["TYLE_CK"].Value, 0);
			AddDecimalValueToHashtable(htb, "TIEN_CK", row.Cells["TIEN_CK"].Value, 0);
			if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_THUE", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);                
			}
			AddDecimalValueToHashtable(htb, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);

			htb.Add("THUE_XUAT", IFS.ConvertIFS.ToDecimal(row.Cells["THUE_XUAT"].Value));
			htb.Add("DSOCHUAVAT", IFS.ConvertIFS.ToDecimal(row.Cells["DSOCHUAVAT"].Value));

			// All eighteen debit/credit account columns are copied as varchar without any
			// catalogue check.
			foreach (string str in new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN",
            "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", 
            "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK",
            "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI"})
			{   
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, str, row.Cells[str].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			}

			if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_KMCP", row.Cells["MA_KMCP"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_KMCP", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", row.Cells["MA_DTTH"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);                
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);                
			}
			
			if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_NVON", row.Cells["MA_NVON"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_NVON", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", row.Cells["MA_CHUONG"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_PBAN", row.Cells["MA_PBAN"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_PBAN", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			// MA_LOAIKHOAN keeps only the text after the first dot. For "01.234", IndexOf gives 2
			// and Substring(3) gives "234". Text with no dot gives IndexOf -1, so Substring(0)
			// keeps it whole, and a blank value is left unchanged. The cell must not be null,
			// since ToString is called on it directly.
			string maLoaiKhoan = row.Cells["MA_LOAIKHOAN"].Value.ToString();
			if (maLoaiKhoan.Trim().Length > 0)
				maLoaiKhoan = maLoaiKhoan.Substring(maLoaiKhoan.IndexOf('.') + 1);
			if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", maLoaiKhoan))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", maLoaiKhoan, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            

			if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_CPXD", row.Cells["MA_CPXD"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_CPXD", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_NVU", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			
			return htb;
		}
		/// <summary>
		/// Builds the insert map for a new HDON_NX line. The body matches GetHtbUpdateHDON_NX field
		/// for field, including the null fallbacks and the NHAP_XUAT branch, and then appends the
		/// two key columns at the end.
		/// </summary>
		private Hashtable GetHtbHDON_NX(DataGridViewRow row)
		{
			Hashtable htb = new Hashtable();
			if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_VTU", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			
			IFS.Util.UtilVTHH.AddValueToHashtable(htb, "TEN_VTU", row.Cells["TEN_VTU"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);

			if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_DVT", row.Cells["MA_DVT"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);                    
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_DVT", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
				
			IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_DVT1", row.Cells["MA_DVT1"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			AddDecimalValueToHashtable(htb, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
			htb.Add("SO_LUONG1", IFS.ConvertIFS.ToDecimal(row.Cells["SO_LUONG1"].Value));
			AddDecimalValueToHashtable(htb, "SO_LUONG2", row.Cells["SO_LUONG"].Value, 0);
			AddDecimalValueToHashtable(htb, "DON_GIA1", row.Cells["DON_GIA1"].Value, 0);
			AddDecimalValueToHashtable(htb, "THANH_TIEN", row.Cells["THANH_TIEN"].Value, 0);
			AddDecimalValueToHashtable(htb, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);
			if (NHAP_XUAT == 'N')
				AddDecimalValueToHashtable(htb, "TIEN_VON", row.Cells["TIEN_VON"].Value, 0);
			else
			{
				AddDecimalValueToHashtable(htb, "TIEN_BAN", row.Cells["TIEN_BAN"].Value, 0);
				AddDecimalValueToHashtable(htb, "DGIA_VON", row.Cells["DGIA_VON"].Value, 0);
				AddDecimalValueToHashtable(htb, "GIA_VON", row.Cells["GIA_VON"].Value, 0);
			}

			AddDecimalValueToHashtable(htb, "CPHI_KHAC", row.Cells["CPHI_KHAC"].Value, 0);

			if (getDataIFS.IsExits("DM_LHHDV", "MA_LHHDV", row.Cells["MA_LHHDV"].Value))
			{
				htb.Add("MA_LHHDV", row.Cells["MA_LHHDV"].Value.ToString());                
			}
			AddDecimalValueToHashtable(htb, "THUEXUATNK", row.Cells["THUEXUATNK"].Value, 0);
			AddDecimalValueToHashtable(htb, "TIENTHUENK", row.Cells["TIENTHUENK"].Value, 0);
			AddDecimalValueToHashtable(htb, "THUETTDB", row.Cells["THUETTDB"].Value, 0);
			AddDecimalValueToHashtable(htb, "TIEN_TTTDB", row.Cells["TIEN_TTTDB"].Value, 0);
			AddDecimalValueToHashtable(htb, "TYLE_CK", row.Cells["TYLE_CK"].Value, 0);
			AddDecimalValueToHashtable(htb, "TIEN_CK", row.Cells["TIEN_CK"].Value, 0);
			if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_THUE", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);                
			}
			AddDecimalValueToHashtable(htb, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);

			htb.Add("THUE_XUAT", IFS.ConvertIFS.ToDecimal(row.Cells["THUE_XUAT"].Value));
			htb.Add("DSOCHUAVAT", IFS.ConvertIFS.ToDecimal(row.Cells["DSOCHUAVAT"].Value));

			string[] cacCotTK = new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN",
			"TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", 
			"TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK",
			"TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", 
			"TKNO_CPHI", "TKCO_CPHI" };
			for (int i = 0; i < cacCotTK.Length; i++)
			{
				string column = cacCotTK[i];
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, column, row.Cells[column].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
			}



			if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_KMCP", row.Cells["MA_KMCP"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_KMCP", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", row.Cells["MA_DTTH"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);                
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);                
			}
			
			if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_NVON", row.Cells["MA_NVON"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_NVON", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", row.Cells["MA_CHUONG"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_PBAN", row.Cells["MA_PBAN"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_PBAN", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			string maLoaiKhoan = row.Cells["MA_LOAIKHOAN"].Value.ToString();
			if (maLoaiKhoan.Trim().Length > 0)
				maLoaiKhoan = maLoaiKhoan.Substring(maLoaiKhoan.IndexOf('.') + 1);
			if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", maLoaiKhoan))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", maLoaiKhoan, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            

			if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_CPXD", row.Cells["MA_CPXD"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_CPXD", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(htb, "MA_NVU", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
			}
			
			// FR_KEY comes from LookupKey parsed as an int, so LookupKey must render as integer
			// text or int.Parse throws FormatException.
			htb.Add("FR_KEY", int.Parse(LookupKey.ToString()));
			// The pre-increment advances the shared counter before use. With intKeyHDON_NX at 41,
			// this line gets PR_KEY 42 and the counter stays at 42 for the next row. Each call
			// uses up a key, so calling this twice for one row gives two different keys.
			htb.Add("PR_KEY", ++intKeyHDON_NX);
			// Writing the new key back into the grid row keeps the row tied to the map that was
			// just built.
			row.Cells["PR_KEY"].Value = intKeyHDON_NX;

			return htb;
		}
		/// <summary>
		/// Inserts one SLGOC record for each usable posting pair of the row. It returns true only
		/// if every attempted insert returned true. A row without MA_VTU inserts nothing and counts
		/// as success.
		/// </summary>
		private bool InsertSLGOC(DataGridViewRow row)
		{
			bool flag = true;

			string tableName = "SLGOC";
			// A blank or whitespace-only MA_VTU ends the method early with true. A null cell value
			// throws here, since ToString is called on it.
			if (row.Cells["MA_VTU"].Value.ToString().Trim() == "")
				return true;
			
			// Each even index holds a debit column and the next odd index holds its matching
			// credit column. The loop below depends on this pairing.
			string[] cacCot = new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN",
                                                       "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT",
                                                       "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK",
                                                       "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
			
			// The debit-to-amount map is built once and cached in the field, so AP_DUNG_THUE_VAT
			// is read only on that first call. TKNO_TVON then points at TIEN_HANG when the flag is
			// true and at TIEN_VON otherwise. Later changes to the flag do not rebuild the map.
			if (_cotSoTienDinhKhoan == null)
			{
				_cotSoTienDinhKhoan = new Dictionary<string, string>();
                if (AP_DUNG_THUE_VAT)			
					_cotSoTienDinhKhoan.Add("TKNO_TVON", "TIEN_HANG");
                else
				    _cotSoTienDinhKhoan.Add("TKNO_TVON", "TIEN_VON");
                
				// There is one key for each of the nine debit columns in cacCot, so the lookup in
				// the loop always finds an entry.
				_cotSoTienDinhKhoan.Add("TKNO_TBAN", "TIEN_BAN");
				_cotSoTienDinhKhoan.Add("TKNO_TNK", "TIENTHUENK");
				_cotSoTienDinhKhoan.Add("TKNO_VAT", "TIEN_THUE");
				_cotSoTienDinhKhoan.Add("TKNO_TTTDB", "TIEN_TTTDB");
				_cotSoTienDinhKhoan.Add("TKNO_CK", "TIEN_CK");
				_cotSoTienDinhKhoan.Add("TKNO_GGIA", "TIEN_GGIA");
				_cotSoTienDinhKhoan.Add("TKNO_LPHI", "TIEN_LPHI");
				_cotSoTienDinhKhoan.Add("TKNO_CPHI", "CPHI_KHAC");
			}

			// Steps two at a time over the nine pairs i = 0, 2, …, 16. cacCot[i + 1] stays in
			// range because the array has eighteen entries.
			for (int i = 0; i < cacCot.Length; i += 2)
			{


                //Thêm bớt dữ liệu đinh khoản nếu không áp dụng thuế GTGT
                if (AP_DUNG_THUE_VAT || _cotSoTienDinhKhoan[cacCot[i]] != "TIEN_THUE")
                {
				    // A pair is skipped when its amount is zero after CUtil.removeSepaNumber and
				    // ToDecimal, or when either account cell is empty. For example, a row with
				    // TIEN_CK 0 writes no TKNO_CK/TKCO_CK record. The amount cell and both account
				    // cells must be non-null, since ToString is called on them.
				    if ((IFS.ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(row.Cells[_cotSoTienDinhKhoan[cacCot[i]]].Value.ToString())) == decimal.Zero) || (row.Cells[cacCot[i]].Value.ToString().Length <= 0) || (row.Cells[cacCot[i + 1]].Value.ToString().Length <= 0) )

                        continue;
				        // Because of &=, a failed insert does not stop the loop: later pairs are
				        // still attempted while the result stays false. All inserts share
				        // this.connection and the transaction passed by ref.
				        flag &= this.m_updateData.Insert(tableName, GetHtbSLGOC(row, cacCot[i], cacCot[i + 1]), this.connection, ref transaction);
                }
			}

			// flag starts as true, so a row whose pairs are all skipped also returns true.
			return flag;
		}
    }
}
