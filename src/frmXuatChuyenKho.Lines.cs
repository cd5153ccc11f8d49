/*
 * Builds Hashtables of column values from the form controls and the grid rows of a stock voucher
 * that names both a source and a destination store. It writes the detail rows to HDON_NX and their
 * debit/credit entries to SLGOC through m_updateData, using the shared connection and transaction.
 * GetHtbCTU_NXHH builds the header map and keeps it in _htbCTU_NXHH. InsertHDON_NX and
 * UpdateHDON_NX wrap two nearly identical row mappers: the insert mapper also takes a new PR_KEY
 * from intKeyHDON_NX and writes it back to the grid. InsertSLGOC fills and caches
 * _cotSoTienDinhKhoan on its first call. ctnxKey must hold the header key before any row is
 * inserted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using IFS;
using IFS.Util;
using IFS2008_Controls;
using Npgsql;


namespace VTHH
{
    public partial class frmXuatChuyenKho : frmCNCT_VTHH_Parent
    {
        #region Functions

        /// <summary>
        /// Reads the header fields from the form controls. key is parsed with int.Parse on its
        /// string form, so a non-integer key throws FormatException and a null key throws before
        /// anything is returned. The finished map is also stored in _htbCTU_NXHH, so the last
        /// header built stays available to the rest of the class.
        /// </summary>
        private Hashtable GetHtbCTU_NXHH(object key)
        {
            Hashtable htb = new Hashtable();


            UtilVTHH.AddValueToHashtable(htb, "MA_CTU", LoaiCTU);
            UtilVTHH.AddValueToHashtable(htb, "DIEN_GIAI", txtDienGiai.Text);
            UtilVTHH.AddValueToHashtable(htb, "MASO_VAT", _MASO_VAT);
            // A legal-entity code is stored only when IsExits finds the combo text in DM_DTPN.
            // Otherwise null is passed with the Varchar type, so text typed freely into the combo
            // does not reach MA_DTPN.
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DTPN", cbbDTPhapNhan.Text);
            }
            else
            {
                // The four-argument form passes the value, a second value and an explicit Npgsql
                // type. It is used wherever the value may be null, so that the parameter still
                // carries a type.
                UtilVTHH.AddValueToHashtable(htb, "MA_DTPN", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(htb, "MA_KHO", cbbKhoXuat.Text);
            UtilVTHH.AddValueToHashtable(htb, "MA_KHO2", cbbKhoNhap.Text);
            // For both required dates, the second argument is DateTime.Now, in the slot that holds
            // null or false in the other calls. The type is TimestampTZ.
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTU", txtSoPhieuXuat.Text);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTGS", txtSoCTGS.Text);
            // NGAY_CTGS is optional. When the date box has no text, null is passed and GetValue2
            // is not read at all.
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);

            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", cbbPTNX.Text);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(htb, "SUAGIAVON", chkSUAGIAVON.Checked, false, NpgsqlTypes.NpgsqlDbType.Boolean);
            // These keys go in with Hashtable.Add, which throws on a duplicate key. None of them
            // is set by the AddValueToHashtable calls above. MA_DONVI is added only when the
            // member-unit code is non-empty, so for a single unit the key is absent rather than
            // empty.
            if (IFS2008_Controls.frmParent.m_strMaDVthanhvien.Length > 0) htb.Add("MA_DONVI", IFS2008_Controls.frmParent.m_strMaDVthanhvien);
            htb.Add("NHAP_XUAT", _NhapXuat);
            // For example, key "15" gives PR_KEY 15 as an int.
            htb.Add("PR_KEY", int.Parse(key.ToString()));
            _htbCTU_NXHH = htb;
            return htb;
        }




        #region Đổi hash table theo định dang phieu nx chung với SLGOC

        /// <summary>
        /// Maps one grid row to the HDON_NX columns for an insert. Each catalogue code is checked
        /// with IsExits, and a code not found is replaced by a typed null. The method also takes
        /// the next detail key, so it should be called once per row that is actually inserted.
        /// </summary>
        Hashtable GetHtbHDON_NX(DataGridViewRow row)
        {
            Hashtable htb = new Hashtable();

            #region Chi tiet phieu
            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_VTU", row.Cells["MA_VTU"].Value);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_VTU", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            UtilVTHH.AddValueToHashtable(htb, "TEN_VTU", row.Cells["TEN_VTU"].Value);
            UtilVTHH.AddValueToHashtable(htb, "MA_LOHANG", row.Cells["MA_LOHANG"].Value);

            if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DVT", row.Cells["MA_DVT"].Value);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DVT", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            UtilVTHH.AddValueToHashtable(htb, "MA_DVT1", row.Cells["MA_DVT1"].Value);
            // SO_LUONG and SO_LUONG2 both come from the SO_LUONG cell. SO_LUONG1 is converted
            // directly with ConvertIFS.ToDecimal and added with Add, without the 0 default the
            // other quantities use.
            AddDecimalValueToHashtable(htb, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
            htb.Add("SO_LUONG1", ConvertIFS.ToDecimal(row.Cells["SO_LUONG1"].Value));
            AddDecimalValueToHashtable(htb, "SO_LUONG2", row.Cells["SO_LUONG"].Value, 0);


            // THANH_TIEN, TIEN_HANG and GIA_VON all take the GIA_VON cell, so all three hold the
            // same amount for the row.
            AddDecimalValueToHashtable(htb, "THANH_TIEN", row.Cells["GIA_VON"].Value, 0);


            AddDecimalValueToHashtable(htb, "TIEN_HANG", row.Cells["GIA_VON"].Value, 0);
            AddDecimalValueToHashtable(htb, "GIA_VON", row.Cells["GIA_VON"].Value, 0);
            // The unit-cost columns are written in two cases. When _ChungPPT is true, they are
            // written only if _PPTinh equals PPTINHGIA_DICH_DANH. When _ChungPPT is false, they
            // are always written. For example, _ChungPPT true with any other method leaves
            // DON_GIA1 and DGIA_VON out of the map.
            if (_ChungPPT)
            {
                if (_PPTinh == PPTINHGIA_DICH_DANH)
                {
                    AddDecimalValueToHashtable(htb, "DON_GIA1", row.Cells["DGIA_VON"].Value, 0);
                    AddDecimalValueToHashtable(htb, "DGIA_VON", row.Cells["DGIA_VON"].Value, 0);
                }
            }
            else
            {
                AddDecimalValueToHashtable(htb, "DON_GIA1", row.Cells["DGIA_VON"].Value, 0);
                AddDecimalValueToHashtable(htb, "DGIA_VON", row.Cells["DGIA_VON"].Value, 0);
            }
            // The nine debit/credit account column pairs are copied only under
            // PPTINHGIA_DICH_DANH. Each name is used as a grid column name, so a grid without one
            // of these columns throws ArgumentException here.
            if (_PPTinh == PPTINHGIA_DICH_DANH)
            {
                string[] tmpCol = { "TKNO_TVON", "TKCO_TVON",
                                    "TKNO_TBAN", "TKCO_TBAN",
                                    "TKNO_TNK", "TKCO_TNK",
                                    "TKNO_VAT", "TKCO_VAT", 
                                    "TKNO_TTTDB", "TKCO_TTTDB",
                                    "TKNO_CK", "TKCO_CK",
                                    "TKNO_GGIA", "TKCO_GGIA",
                                    "TKNO_LPHI", "TKCO_LPHI",
                                    "TKNO_CPHI", "TKCO_CPHI"};
                foreach (var item in tmpCol)
                {
                    UtilVTHH.AddValueToHashtable(htb, item, row.Cells[item].Value);
                }
            }
            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", row.Cells["MA_DTTH"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            else 
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_PBAN", row.Cells["MA_PBAN"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_PBAN", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", row.Cells["MA_CHUONG"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            // Keeps the text after the first '.'. For example, "01.123" becomes "123". With no
            // dot, IndexOf returns -1, so Substring(0) keeps the whole string. A null cell value
            // throws on ToString before this check.
            string sMA_LOAIKHOAN = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            if (sMA_LOAIKHOAN.Trim().Length > 0)
                sMA_LOAIKHOAN = sMA_LOAIKHOAN.Substring(sMA_LOAIKHOAN.IndexOf('.') + 1);

            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", sMA_LOAIKHOAN))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", sMA_LOAIKHOAN, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_NVU", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            #endregion


            // FR_KEY links the row to the header through ctnxKey. PR_KEY uses pre-increment: if
            // intKeyHDON_NX is 41, the row gets 42 and the counter stays at 42. The key is written
            // back into the grid cell so that UpdateHDON_NX can later address this row by PR_KEY.
            htb.Add("FR_KEY", int.Parse(ctnxKey.ToString()));
            htb.Add("PR_KEY", ++intKeyHDON_NX);
            row.Cells["PR_KEY"].Value = intKeyHDON_NX;

            return htb;
        }


        /// <summary>
        /// Rows with an empty MA_VTU or a zero quantity are skipped and return true, so a caller
        /// that combines results treats blank grid lines as success. The quantity is parsed after
        /// removing the thousands separators, so "1,000" counts as 1000.
        /// </summary>
        bool InsertHDON_NX(DataGridViewRow row)
        {
            string tableName1 = "HDON_NX";

            Decimal soLg;
            soLg = new Decimal();
            soLg = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));

            if (row.Cells["MA_VTU"].Value.ToString().Trim() == "" || soLg == 0)
            {
                return true;
            }
            // GetHtbHDON_NX runs only after the skip check, so skipped rows do not take a PR_KEY.
            return m_updateData.Insert(tableName1, GetHtbHDON_NX(row), connection, ref transaction);
        }

        bool UpdateHDON_NX(DataGridViewRow row)
        {
            string tableName1 = "HDON_NX";
            // The WHERE clause is built from the row's PR_KEY cell, after removing separators. A
            // key such as "1,234" becomes "PR_KEY"=1234.
            string dkienWhere = " \"PR_KEY\"=" + ConvertIFS.ToInt32(CUtil.removeSepaNumber(row.Cells["PR_KEY"].Value.ToString())) + " ";
            // The update map has no PR_KEY or FR_KEY, so the row keeps its key and its link to the
            // header.
            return m_updateData.Update(tableName1, GetHtbUpdateHDON_NX(row), dkienWhere, connection, ref transaction);
        }

        /// <summary>
        /// Holds the same field mapping as GetHtbHDON_NX, without the key columns. It does not
        /// touch intKeyHDON_NX or the grid, so it can be called repeatedly. A change to one mapping
        /// needs the same change in the other to keep inserts and updates consistent.
        /// </summary>
        Hashtable GetHtbUpdateHDON_NX(DataGridViewRow row)
        {
            Hashtable htb = new Hashtable();

            #region Chi tiet phieu
            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_VTU", row.Cells["MA_VTU"].Value);
            }
            else UtilVTHH.AddValueToHashtable(htb, "MA_VTU", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);

            UtilVTHH.AddValueToHashtable(htb, "TEN_VTU", row.Cells["TEN_VTU"].Value);
            UtilVTHH.AddValueToHashtable(htb, "MA_LOHANG", row.Cells["MA_LOHANG"].Value);
            if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DVT", row.Cells["MA_DVT"].Value);
            }
            else UtilVTHH.AddValueToHashtable(htb, "MA_DVT", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_DVT1", row.Cells["MA_DVT1"].Value);
            AddDecimalValueToHashtable(htb, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
            htb.Add("SO_LUONG1", ConvertIFS.ToDecimal(row.Cells["SO_LUONG1"].Value));
            AddDecimalValueToHashtable(htb, "SO_LUONG2", row.Cells["SO_LUONG"].Value, 0);


            AddDecimalValueToHashtable(htb, "THANH_TIEN", row.Cells["GIA_VON"].Value, 0);


            AddDecimalValueToHashtable(htb, "TIEN_HANG", row.Cells["GIA_VON"].Value, 0);
            AddDecimalValueToHashtable(htb, "GIA_VON", row.Cells["GIA_VON"].Value, 0);
            if (_ChungPPT)
            {
                if (_PPTinh == PPTINHGIA_DICH_DANH)
                {
                    AddDecimalValueToHashtable(htb, "DON_GIA1", row.Cells["DGIA_VON"].Value, 0);
                    AddDecimalValueToHashtable(htb, "DGIA_VON", row.Cells["DGIA_VON"].Value, 0);
                }
            }
            else
            {
                AddDecimalValueToHashtable(htb, "DON_GIA1", row.Cells["DGIA_VON"].Value, 0);
                AddDecimalValueToHashtable(htb, "DGIA_VON", row.Cells["DGIA_VON"].Value, 0);
            }
            if (_PPTinh == PPTINHGIA_DICH_DANH)
            {
                foreach (var item in new string[]{"TKNO_TVON", "TKCO_TVON",
                                    "TKNO_TBAN", "TKCO_TBAN",
                                    "TKNO_TNK", "TKCO_TNK",
                                    "TKNO_VAT", "TKCO_VAT", 
                                    "TKNO_TTTDB", "TKCO_TTTDB",
                                    "TKNO_CK", "TKCO_CK",
                                    "TKNO_GGIA", "TKCO_GGIA",
                                    "TKNO_LPHI", "TKCO_LPHI",
                                    "TKNO_CPHI", "TKCO_CPHI"})
                {
                    UtilVTHH.AddValueToHashtable(htb, item, row.Cells[item].Value);
                }
            }
            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", row.Cells["MA_DTTH"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            else UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_PBAN", row.Cells["MA_PBAN"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            else UtilVTHH.AddValueToHashtable(htb, "MA_PBAN", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", row.Cells["MA_CHUONG"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            else UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);

            string sMA_LOAIKHOAN = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            if (sMA_LOAIKHOAN.Trim().Length > 0)
                sMA_LOAIKHOAN = sMA_LOAIKHOAN.Substring(sMA_LOAIKHOAN.IndexOf('.') + 1);
            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", sMA_LOAIKHOAN))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", sMA_LOAIKHOAN, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            else UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            else UtilVTHH.AddValueToHashtable(htb, "MA_NVU", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            #endregion

            return htb;
        }
        /// <summary>
        /// Writes one SLGOC row per filled debit/credit pair of a grid row. Unlike InsertHDON_NX,
        /// this method only skips rows whose MA_VTU is empty: it does not test the quantity.
        /// </summary>
        bool InsertSLGOC(DataGridViewRow row)
        {
            bool isSuccess = true;
            string tableName1 = "SLGOC";

            if (row.Cells["MA_VTU"].Value.ToString().Trim() == "")
            {
                return true;
            }

            // Pairs are stored as debit then credit, and the loop steps by 2. The TVON pair is not
            // in this list, because it is handled separately below with GIA_VON as the amount.
            string[] values = { "TKNO_TBAN", "TKCO_TBAN",
                              "TKNO_TNK", "TKCO_TNK",
                               "TKNO_VAT","TKCO_VAT",
                                "TKNO_TTTDB", "TKCO_TTTDB",
                               "TKNO_CK", "TKCO_CK",
                                "TKNO_GGIA", "TKCO_GGIA",
                                "TKNO_LPHI", "TKCO_LPHI",
                                "TKNO_CPHI", "TKCO_CPHI",
                              };
            // The debit-column-to-amount-column map is built once and then reused. Whether
            // TKNO_TVON is included depends on _PPTinh at the first call only, because later calls
            // find the map already built.
            if (_cotSoTienDinhKhoan == null)
            {
                _cotSoTienDinhKhoan = new Dictionary<string, string>();
                if (_PPTinh == PPTINHGIA_DICH_DANH)
                {
                    _cotSoTienDinhKhoan.Add("TKNO_TVON", "TIEN_VON");
                }
                _cotSoTienDinhKhoan.Add("TKNO_TBAN", "TIEN_BAN");
                _cotSoTienDinhKhoan.Add("TKNO_TNK", "TIENTHUENK");
                _cotSoTienDinhKhoan.Add("TKNO_VAT", "TIEN_THUE");
                _cotSoTienDinhKhoan.Add("TKNO_TTTDB", "TIEN_TTTDB");
                _cotSoTienDinhKhoan.Add("TKNO_CK", "TIEN_CK");
                _cotSoTienDinhKhoan.Add("TKNO_GGIA", "TIEN_GGIA");
                _cotSoTienDinhKhoan.Add("TKNO_LPHI", "TIEN_LPHI");
                _cotSoTienDinhKhoan.Add("TKNO_CPHI", "CPHI_KHAC");
            }

            Decimal soTien;
            soTien = new Decimal();

            for (int i = 0; i < values.Length; i += 2)
            {
                // The amount is taken from the column mapped to the debit name. For example,
                // TKNO_VAT reads TIEN_THUE. Each debit name in values has a map entry, so this
                // lookup does not throw KeyNotFoundException.
                soTien = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells[_cotSoTienDinhKhoan[values[i]]].Value.ToString()));
                // Zero amounts are skipped. A pair is written only when both its debit and credit
                // account cells are non-empty.
                if (soTien == 0)
                    continue;
                if (row.Cells[values[i]].Value.ToString().Length > 0 &&
                    row.Cells[values[i + 1]].Value.ToString().Length > 0)
                {
                    // Insert is evaluated before && isSuccess, so later pairs are still written
                    // after an earlier failure. The flag keeps the first false.
                    isSuccess = m_updateData.Insert(tableName1, GetHtbSLGOC(row, values[i], values[i + 1]), connection, ref transaction) && isSuccess;
                }
            }
            // Under PPTINHGIA_DICH_DANH, a cost entry uses GIA_VON as its amount, and only when
            // that amount is positive. The SO_TIEN entry from GetHtbSLGOC is then replaced with
            // this amount before the insert.
            if (_PPTinh == PPTINHGIA_DICH_DANH)
            {
                soTien = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["GIA_VON"].Value.ToString()));
                if (soTien > 0)
                {
                    if (row.Cells["TKNO_TVON"].Value.ToString().Length > 0 &&
                        row.Cells["TKCO_TVON"].Value.ToString().Length > 0)
                    {
                        Hashtable htb = GetHtbSLGOC(row, "TKNO_TVON", "TKCO_TVON");
                        htb["SO_TIEN"] = soTien;
                        isSuccess = m_updateData.Insert(tableName1, htb, connection, ref transaction) && isSuccess;
                    }
                }
            }
            // isSuccess is false when any Insert that ran failed. It is true when no entry was
            // written at all.
            return isSuccess;
        }
        #endregion

        #endregion Functions
    }
}
