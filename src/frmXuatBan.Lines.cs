/*
 * Turns one grid row of a stock voucher into database values and posts its ledger lines.
 * GetHtbHDON_NX and GetHtbUpdateHDON_NX read the same cells into a Hashtable keyed by column name.
 * Each catalog code is looked up in its own DM_ table, and null is passed in place of any code
 * that is not found there. The insert variant also stamps FR_KEY and a freshly numbered PR_KEY,
 * and writes that key back onto the row. InsertSLGOC posts one SLGOC entry per debit/credit
 * account pair through m_updateData, using the form's shared connection and transaction, and
 * NHAP_XUAT decides which amount columns both builders include.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using IFS;
using IFS.Data;
using IFS.Util;
using IFS2008_Controls;
using Npgsql;
using NpgsqlTypes;
using IFS2008_Util;
using Excel = Microsoft.Office.Interop.Excel;

namespace VTHH
{
    public partial class frmXuatBan :frmCNCT_VTHH_Parent
	{
		/// <summary>
		/// Builds the column values for updating an existing detail row. It matches GetHtbHDON_NX
		/// step for step but adds no FR_KEY or PR_KEY, so it neither uses nor advances the key
		/// counter, and the row's key cell is left as it is.
		/// </summary>
		private Hashtable GetHtbUpdateHDON_NX(DataGridViewRow row)
		{
			Hashtable ht = new Hashtable();

			// A code is stored only if IsExits finds it in its catalog table; otherwise null is
			// passed, so a typed-in but unknown code never reaches the table. MA_VTU and MA_DVT
			// pass "" as the third argument, while the later catalog codes pass null.
			if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_VTU", null, null, NpgsqlDbType.Varchar);
			}

			IFS.Util.UtilVTHH.AddValueToHashtable(ht, "TEN_VTU", row.Cells["TEN_VTU"].Value, "", NpgsqlDbType.Varchar);
			IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlDbType.Varchar);

			if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_DVT", row.Cells["MA_DVT"].Value, "", NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_DVT", null, null, NpgsqlDbType.Varchar);
			}

			IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_DVT1", row.Cells["MA_DVT1"].Value, "", NpgsqlDbType.Varchar);
			// Amounts go through AddDecimalValueToHashtable with 0 as the third argument.
			// Hashtable.Add throws on a repeated key, so each column name may be added only once
			// per table.
			AddDecimalValueToHashtable(ht, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);

			// SO_LUONG1, THUE_XUAT and DSOCHUAVAT skip the helper and are stored directly as the
			// result of ConvertIFS.ToDecimal.
			ht.Add("SO_LUONG1", (ConvertIFS.ToDecimal(row.Cells["SO_LUONG1"].Value)));
			AddDecimalValueToHashtable(ht, "SO_LUONG2", row.Cells["SO_LUONG"].Value, 0);
			AddDecimalValueToHashtable(ht, "DON_GIA1", row.Cells["DON_GIA1"].Value, 0);
			AddDecimalValueToHashtable(ht, "THANH_TIEN", row.Cells["THANH_TIEN"].Value, 0);
			AddDecimalValueToHashtable(ht, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);
			// The table's shape depends on direction. With 'N' only TIEN_VON is added; any other
			// NHAP_XUAT value adds TIEN_BAN, DGIA_VON and GIA_VON instead, so the target table
			// must accept whichever set is sent.
			if (NHAP_XUAT == 'N')
			{
				AddDecimalValueToHashtable(ht, "TIEN_VON", row.Cells["TIEN_VON"].Value, 0);
			}
			else
			{
				AddDecimalValueToHashtable(ht, "TIEN_BAN", row.Cells["TIEN_BAN"].Value, 0);
				AddDecimalValueToHashtable(ht, "DGIA_VON", row.Cells["DGIA_VON"].Value, 0);
				AddDecimalValueToHashtable(ht, "GIA_VON", row.Cells["GIA_VON"].Value, 0);
			}
			AddDecimalValueToHashtable(ht, "CPHI_KHAC", row.Cells["CPHI_KHAC"].Value, 0);
			AddDecimalValueToHashtable(ht, "THUEXUATNK", row.Cells["THUEXUATNK"].Value, 0);
			AddDecimalValueToHashtable(ht, "TIENTHUENK", row.Cells["TIENTHUENK"].Value, 0);
			AddDecimalValueToHashtable(ht, "THUETTDB", row.Cells["THUETTDB"].Value, 0);
			AddDecimalValueToHashtable(ht, "TIEN_TTTDB", row.Cells["TIEN_TTTDB"].Value, 0);
			AddDecimalValueToHashtable(ht, "TYLE_CK", row.Cells["TYLE_CK"].Value, 0);
			AddDecimalValueToHashtable(ht, "TIEN_CK", row.Cells["TIEN_CK"].Value, 0);

			if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_THUE", null, null, NpgsqlDbType.Varchar);
			}

			AddDecimalValueToHashtable(ht, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);

			ht.Add("THUE_XUAT", (ConvertIFS.ToDecimal(row.Cells["THUE_XUAT"].Value)));
			ht.Add("DSOCHUAVAT", (ConvertIFS.ToDecimal(row.Cells["DSOCHUAVAT"].Value)));

			string sLoaiKhoan;
			// Nine debit/credit pairs of account columns, debit first in each pair. They are
			// copied as text with no catalog check, and the same list and order drive the posting
			// loop in InsertSLGOC.
			string[] arrTKKT = {"TKNO_TVON", "TKCO_TVON",
			                    "TKNO_TBAN", "TKCO_TBAN",
			                    "TKNO_TNK", "TKCO_TNK",
			                    "TKNO_VAT", "TKCO_VAT",
			                    "TKNO_TTTDB", "TKCO_TTTDB",
			                    "TKNO_CK", "TKCO_CK",
			                    "TKNO_GGIA", "TKCO_GGIA",
			                    "TKNO_LPHI","TKCO_LPHI",
			                    "TKNO_CPHI", "TKCO_CPHI",
			};
			foreach (string sCot in arrTKKT)
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, sCot, row.Cells[sCot].Value, "", NpgsqlDbType.Varchar);
			}
			
			if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_KMCP", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_KMCP", null, null, NpgsqlDbType.Varchar);
			}

			if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_DTTH", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_DTTH", null, null, NpgsqlDbType.Varchar);
			}

			if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_NVON", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_NVON", null, null, NpgsqlDbType.Varchar);
			}

			if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_CHUONG", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_CHUONG", null, null, NpgsqlDbType.Varchar);
			}

			if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_PBAN", row.Cells["MA_PBAN"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_PBAN", null, null, NpgsqlDbType.Varchar);
			}

			// The cell must hold a value, because ToString is called on it directly. Everything up
			// to and including the first '.' is dropped: "A.123" becomes "123", and a value with
			// no dot stays whole because IndexOf returns -1 and the substring starts at 0.
			sLoaiKhoan = row.Cells["MA_LOAIKHOAN"].Value.ToString();
			if (sLoaiKhoan.Trim().Length > 0)
			{
				sLoaiKhoan = sLoaiKhoan.Substring(sLoaiKhoan.IndexOf('.') + 1);
			}
			// The catalog is checked with the trimmed code, and that trimmed code, not the raw
			// cell text, is what gets stored.
			if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", sLoaiKhoan))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_LOAIKHOAN", sLoaiKhoan, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_LOAIKHOAN", null, null, NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_CPXD", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_CPXD", null, null, NpgsqlDbType.Varchar);
			}

			if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_NVU", null, null, NpgsqlDbType.Varchar);
			}

			return ht;
		}

		/// <summary>
		/// Builds the column values for inserting a new detail row. It is the update builder's
		/// field list plus FR_KEY and PR_KEY, so each call uses up one key from intKeyHDON_NX.
		/// </summary>
		private Hashtable GetHtbHDON_NX(DataGridViewRow row)
		{
			Hashtable ht = new Hashtable();

			// Unknown codes become null here for the same catalog-lookup reason as in the update
			// builder.
			if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_VTU", null, null, NpgsqlDbType.Varchar);
			}

			IFS.Util.UtilVTHH.AddValueToHashtable(ht, "TEN_VTU", row.Cells["TEN_VTU"].Value, "", NpgsqlDbType.Varchar);
			IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlDbType.Varchar);

			if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_DVT", row.Cells["MA_DVT"].Value, "", NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_DVT", null, null, NpgsqlDbType.Varchar);
			}

			IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_DVT1", row.Cells["MA_DVT1"].Value, "", NpgsqlDbType.Varchar);
			AddDecimalValueToHashtable(ht, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);

			ht.Add("SO_LUONG1", (ConvertIFS.ToDecimal(row.Cells["SO_LUONG1"].Value)));
			AddDecimalValueToHashtable(ht, "SO_LUONG2", row.Cells["SO_LUONG"].Value,0);
			AddDecimalValueToHashtable(ht, "DON_GIA1", row.Cells["DON_GIA1"].Value,0);
			AddDecimalValueToHashtable(ht, "THANH_TIEN", row.Cells["THANH_TIEN"].Value,0);
			AddDecimalValueToHashtable(ht, "TIEN_HANG", row.Cells["TIEN_HANG"].Value,0);
			// Same direction split as the update builder: 'N' sends TIEN_VON, anything else sends
			// the sale and cost-price columns.
			if (NHAP_XUAT == 'N')
			{
				AddDecimalValueToHashtable(ht, "TIEN_VON", row.Cells["TIEN_VON"].Value, 0);
			}
			else
			{
				AddDecimalValueToHashtable(ht, "TIEN_BAN", row.Cells["TIEN_BAN"].Value, 0);
				AddDecimalValueToHashtable(ht, "DGIA_VON", row.Cells["DGIA_VON"].Value, 0);
				AddDecimalValueToHashtable(ht, "GIA_VON", row.Cells["GIA_VON"].Value, 0);
			}
			AddDecimalValueToHashtable(ht, "CPHI_KHAC", row.Cells["CPHI_KHAC"].Value,0);
			AddDecimalValueToHashtable(ht, "THUEXUATNK", row.Cells["THUEXUATNK"].Value,0);
			AddDecimalValueToHashtable(ht, "TIENTHUENK", row.Cells["TIENTHUENK"].Value,0);
			AddDecimalValueToHashtable(ht, "THUETTDB", row.Cells["THUETTDB"].Value,0);
			AddDecimalValueToHashtable(ht, "TIEN_TTTDB", row.Cells["TIEN_TTTDB"].Value, 0);
			AddDecimalValueToHashtable(ht, "TYLE_CK", row.Cells["TYLE_CK"].Value,0);
			AddDecimalValueToHashtable(ht, "TIEN_CK", row.Cells["TIEN_CK"].Value,0);

			if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_THUE", null, null, NpgsqlDbType.Varchar);
			}

			AddDecimalValueToHashtable(ht, "TIEN_THUE", row.Cells["TIEN_THUE"].Value,0);
			
			ht.Add("THUE_XUAT", (ConvertIFS.ToDecimal(row.Cells["THUE_XUAT"].Value)));
			ht.Add("DSOCHUAVAT", (ConvertIFS.ToDecimal(row.Cells["DSOCHUAVAT"].Value)));
			
			string sLoaiKhoan;
			// These are the same nine account pairs as in the update builder and InsertSLGOC, and
			// they must stay in step with both.
			string[] arrTKKT = {"TKNO_TVON", "TKCO_TVON",
			                    "TKNO_TBAN", "TKCO_TBAN",
			                    "TKNO_TNK", "TKCO_TNK",
			                    "TKNO_VAT", "TKCO_VAT",
			                    "TKNO_TTTDB", "TKCO_TTTDB",
			                    "TKNO_CK", "TKCO_CK",
			                    "TKNO_GGIA", "TKCO_GGIA",
			                    "TKNO_LPHI","TKCO_LPHI",
			                    "TKNO_CPHI", "TKCO_CPHI",
			};
			foreach (var sCot in arrTKKT)
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, sCot, row.Cells[sCot].Value, "", NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_KMCP", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_KMCP", null, null, NpgsqlDbType.Varchar);
			}

			if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_DTTH", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_DTTH", null, null, NpgsqlDbType.Varchar);
			}

			if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_NVON", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_NVON", null, null, NpgsqlDbType.Varchar);
			}

			if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_CHUONG", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_CHUONG", null, null, NpgsqlDbType.Varchar);
			}

			if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_PBAN", row.Cells["MA_PBAN"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_PBAN", null, null, NpgsqlDbType.Varchar);
			}

			// The code before and including the first dot is removed before the DM_LOAIKHOAN
			// lookup, as in the update builder.
			sLoaiKhoan = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            if (sLoaiKhoan.Trim().Length > 0)
			{
				sLoaiKhoan = sLoaiKhoan.Substring(sLoaiKhoan.IndexOf('.') + 1);
			}
			if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", sLoaiKhoan))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_LOAIKHOAN", sLoaiKhoan, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_LOAIKHOAN", null, null, NpgsqlDbType.Varchar);
			}
			if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_CPXD", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_CPXD", null, null, NpgsqlDbType.Varchar);
			}

			if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlDbType.Varchar);
			}
			else
			{
				IFS.Util.UtilVTHH.AddValueToHashtable(ht, "MA_NVU", null, null, NpgsqlDbType.Varchar);
			}

            // FR_KEY links the line to its voucher header. int.Parse throws if ctnxKey's text is
            // not a whole number, so the header key must be set first.
            ht.Add("FR_KEY", int.Parse(ctnxKey.ToString()));
			// Pre-increment gives a new key one above the last one handed out. The counter is form
			// state, so calling this twice for the same row wastes a key and leaves the row
			// holding the second one.
			ht.Add("PR_KEY", ++intKeyHDON_NX);
            // Writing the key back lets the grid row carry the same PR_KEY that is inserted for
            // it.
            row.Cells["PR_KEY"].Value = intKeyHDON_NX;
			return ht;
		}

		/// <summary>
		/// Posts one ledger entry per debit/credit pair whose amount is non-zero. The result is
		/// false if any insert failed, and true if none ran.
		/// </summary>
		private bool InsertSLGOC(DataGridViewRow row)
		{
			// blnOK starts true and only inserts can turn it false, so a row with nothing to post
			// reports success.
			bool blnOK = true;
			const string tableName = "SLGOC";
			// A row with a blank item code is treated as an empty grid line and posts nothing. The
			// cell must not be null, since ToString is called on it.
			if (row.Cells["MA_VTU"].Value.ToString().Trim() == "") return true;
			string[] arrTKKT = {"TKNO_TVON", "TKCO_TVON",
			                    "TKNO_TBAN", "TKCO_TBAN",
			                    "TKNO_TNK", "TKCO_TNK",
			                    "TKNO_VAT", "TKCO_VAT",
			                    "TKNO_TTTDB", "TKCO_TTTDB",
			                    "TKNO_CK", "TKCO_CK",
			                    "TKNO_GGIA", "TKCO_GGIA",
			                    "TKNO_LPHI","TKCO_LPHI",
			                    "TKNO_CPHI", "TKCO_CPHI",
			};
			// The map from each debit account column to its amount column is built lazily, once
			// per form instance, and then reused. Only debit names are keys, because the loop
			// below looks up only the even-indexed entries.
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
			decimal deTienDinhKhoan = 0;
			// Stepping by two walks the pairs. i=0 reads TKNO_TVON/TKCO_TVON with amount TIEN_VON;
			// i=16 reads TKNO_CPHI/TKCO_CPHI with amount CPHI_KHAC.
			for (int i = 0; i < arrTKKT.Length; i += 2)
			{
				// The amount text goes through removeSepaNumber before conversion. A zero result
				// skips the pair, while negative amounts are still posted.
				deTienDinhKhoan = ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(row.Cells[_cotSoTienDinhKhoan[arrTKKT[i]]].Value.ToString()));
				if (deTienDinhKhoan == 0)
					continue;
				// A pair is posted only when both account cells are non-empty; otherwise it is
				// skipped without affecting blnOK. Because Insert comes before "&& blnOK", every
				// qualifying pair is still attempted after an earlier failure, and any single
				// false makes the result false.
				if (row.Cells[arrTKKT[i]].Value.ToString().Length > 0 && row.Cells[arrTKKT[i + 1]].Value.ToString().Length > 0)
					blnOK = m_updateData.Insert(tableName, GetHtbSLGOC(row, arrTKKT[i], arrTKKT[i+1]), connection, ref transaction) && blnOK;
			}
			// Under PPTINHGIA_DICH_DANH an extra cost entry is posted on the TVON pair, using
			// GIA_VON as its amount. If TIEN_VON was non-zero, the loop has already posted on that
			// same pair, so two entries can result.
			if (_PPTinh == PPTINHGIA_DICH_DANH)
			{
				deTienDinhKhoan = ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(row.Cells["GIA_VON"].Value.ToString()));
				// Unlike the loop, this entry requires a strictly positive GIA_VON, and it also
				// needs both TVON account cells to be filled.
				if (deTienDinhKhoan > 0 && row.Cells["TKNO_TVON"].Value.ToString().Length > 0 && row.Cells["TKCO_TVON"].Value.ToString().Length >0 )
				{
					Hashtable htbSLGOC = GetHtbSLGOC(row, "TKNO_TVON", "TKCO_TVON" );
					// The SO_TIEN that GetHtbSLGOC filled in is replaced with GIA_VON. The indexer
					// either adds the key or overwrites it, so this cannot throw on a duplicate.
					htbSLGOC["SO_TIEN"] = deTienDinhKhoan;
					blnOK = m_updateData.Insert(tableName, htbSLGOC, connection, ref transaction) && blnOK;
				}
			}
			return blnOK;
		}
	}
}
