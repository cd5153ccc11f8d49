/*
 * Builds the column-to-value hashtables that a save writes into the voucher header table CTU_NXHH
 * and the invoice line table HDON_NX. It also inserts each grid line's debit/credit postings into
 * SLGOC, using m_updateData on the form's shared connection and transaction. The parameterless
 * header builder must run first in a save: it allocates the new header key into CtuKey.
 * GetHtbHDON_NX then reads CtuKey as each line's FR_KEY and takes the line's own PR_KEY from the
 * running counter intKeyHDON_NX, writing it back into the grid row. Catalogue codes from combo
 * boxes and grid cells are checked against their tables with getDataIFS.IsExits, and a code that
 * is not found is written as null or left out.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Npgsql;
using IFS;
using IFS2008_Controls;
using IFS2008_DataAccess;
using IFS2008_Util;
using IFS.Util;
using IFS.Data;
using NpgsqlTypes;

namespace VTHH
{
    public partial class frmGhiGiamCCDC : frmCNCT_VTHH_Parent
    {
        #region Hash
        /// <summary>
        /// Get Hashtable dữ liệu cho bảng CTU_NXHH
        /// </summary>
        /// <returns></returns>
        private System.Collections.Hashtable GetHtbCTU_NXHH()
        {
            // Builds the header for a new voucher from the form's text boxes, combo boxes and
            // check boxes; the keyed overload below builds the same columns for an existing
            // voucher.
            System.Collections.Hashtable htbValue = new System.Collections.Hashtable();

            UtilVTHH.AddValueToHashtable(htbValue, "MA_CTU", LoaiCTU, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbValue, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbValue, "MA_KHO", cbbKho.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbValue, "MASO_VAT", _MASO_VAT, "", NpgsqlDbType.Varchar);
            // In this new-voucher version, a legal-entity code not found in DM_DTPN leaves MA_DTPN
            // out of the hashtable entirely; MA_NTE and MA_PTNX below are handled the same way,
            // whereas the keyed overload adds them as explicit nulls.
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
            {
                UtilVTHH.AddValueToHashtable(htbValue, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(htbValue, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htbValue, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbValue, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htbValue, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlDbType.Varchar);
            // NGAY_CTGS is null when its date box is empty; the cast to object lets the
            // conditional expression mix null with the date value.
            UtilVTHH.AddValueToHashtable(htbValue, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlDbType.TimestampTZ);
            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
            {
                UtilVTHH.AddValueToHashtable(htbValue, "MA_NTE", cbbMaNTE.Text, "", NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(htbValue, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(htbValue, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlDbType.Varchar);
            // NGAYHD_KH holds the invoice date only when the date box is filled and chkTTHoaDon is
            // checked; a filled date with the box unchecked is still stored as null.
            if (txtNgayHoaDon.isTextNull == true)
            {
                UtilVTHH.AddValueToHashtable(htbValue, "NGAYHD_KH", null, null, NpgsqlDbType.TimestampTZ);
            }
            else
            {
                if (chkTTHoaDon.Checked)
                {
                    UtilVTHH.AddValueToHashtable(htbValue, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), null, NpgsqlDbType.TimestampTZ);
                }
                else
                {
                    UtilVTHH.AddValueToHashtable(htbValue, "NGAYHD_KH", null, null, NpgsqlDbType.TimestampTZ);
                }
            }
            UtilVTHH.AddValueToHashtable(htbValue, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
            {
                UtilVTHH.AddValueToHashtable(htbValue, "MA_PTNX", cbbPTNX.Text, null, NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(htbValue, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlDbType.Boolean);
            // USER_NAME is set only when a new header is built; the keyed overload does not add
            // it.
            htbValue.Add("USER_NAME", frmParent.m_strUser);
            // MA_DONVI is added only when the member-unit code is non-empty, so an empty code
            // leaves the column out rather than writing an empty string.
            if (frmParent.m_strMaDVthanhvien.Length > 0)
                htbValue.Add("MA_DONVI", frmParent.m_strMaDVthanhvien);
            htbValue.Add("NHAP_XUAT", _NhapXuat);
            // The new header key is the current maximum PR_KEY plus one. It is also kept in
            // CtuKey, because the detail lines use it as their FR_KEY.
            CtuKey = getDataIFS.GetLastID("CTU_NXHH", "PR_KEY") + 1;
            // int.Parse on the text form turns CtuKey into an int whatever its declared type; for
            // example, a largest existing PR_KEY of 41 gives CtuKey 42 and a header PR_KEY of 42.
            htbValue.Add("PR_KEY", int.Parse(CtuKey.ToString()));
            // The built table is also kept in _htbCTU_NXHH, and the same instance is returned.
            _htbCTU_NXHH = htbValue;
            return htbValue;
        }

        /// <summary>
        /// Get Hashtable dữ liệu cho bảng CTU_NXHH
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private System.Collections.Hashtable GetHtbCTU_NXHH(object key)
        {
            // Header for an existing voucher whose key is supplied. Catalogue codes that are not
            // found are written as explicit nulls instead of being omitted, USER_NAME is not set,
            // and CtuKey is left unchanged.
            System.Collections.Hashtable htbValue = new System.Collections.Hashtable();

            UtilVTHH.AddValueToHashtable(htbValue, "MA_CTU", LoaiCTU, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbValue, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbValue, "MA_KHO", cbbKho.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbValue, "MASO_VAT", _MASO_VAT, "", NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
            {
                UtilVTHH.AddValueToHashtable(htbValue, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlDbType.Varchar);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(htbValue, "MA_DTPN", null, null, NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(htbValue, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htbValue, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbValue, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htbValue, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbValue, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlDbType.TimestampTZ);
            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
            {
                UtilVTHH.AddValueToHashtable(htbValue, "MA_NTE", cbbMaNTE.Text, "", NpgsqlDbType.Varchar);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(htbValue, "MA_NTE", null, null, NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(htbValue, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(htbValue, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlDbType.Varchar);

            if (txtNgayHoaDon.isTextNull == true)
            {
                UtilVTHH.AddValueToHashtable(htbValue, "NGAYHD_KH", null, null, NpgsqlDbType.TimestampTZ);
            }
            else
            {
                if (chkTTHoaDon.Checked)
                {
                    UtilVTHH.AddValueToHashtable(htbValue, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), null, NpgsqlDbType.TimestampTZ);
                }
                else
                {
                    UtilVTHH.AddValueToHashtable(htbValue, "NGAYHD_KH", null, null, NpgsqlDbType.TimestampTZ);
                }
            }
            UtilVTHH.AddValueToHashtable(htbValue, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
            {
                UtilVTHH.AddValueToHashtable(htbValue, "MA_PTNX", cbbPTNX.Text, "", NpgsqlDbType.Varchar);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(htbValue, "MA_PTNX", null, null, NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(htbValue, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlDbType.Boolean);
            if (frmParent.m_strMaDVthanhvien.Length > 0)
                htbValue.Add("MA_DONVI", frmParent.m_strMaDVthanhvien);
            htbValue.Add("NHAP_XUAT", _NhapXuat);
            // The key goes through ToString and int.Parse, so a null key throws
            // NullReferenceException and text that is not an integer throws FormatException.
            htbValue.Add("PR_KEY", int.Parse(key.ToString()));
            _htbCTU_NXHH = htbValue;
            return htbValue;
        }

        /// <summary>
        /// Lưu dữ liệu vào bảng HDON_NX
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private bool InsertHDON_NX(System.Windows.Forms.DataGridViewRow row)
        {
            // Inserts one grid line into HDON_NX; rows that carry nothing to save are skipped
            // before any key is allocated.
            bool flag = false;
            string sTable = "HDON_NX";
            decimal soLuong;
            decimal donGia;
            // Separators are stripped from the cell text before conversion; a null cell Value
            // would throw here on ToString before any skip check runs.
            soLuong = ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
            donGia = ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
            // A row with no item code, or with both quantity and unit price at zero, is skipped
            // and returns true, so the caller counts it as a success. For example, quantity 0 and
            // price 0 skip the row, but quantity 0 and price 5 are inserted.
            if (row.Cells["MA_VTU"].Value.ToString().Trim() == "" || (soLuong == 0 && donGia == 0))
            { return true; }

            // GetHtbHDON_NX runs before the insert, so intKeyHDON_NX advances even when the insert
            // then fails; any exception is rethrown to the caller.
            try
            {
                flag = m_updateData.Insert(sTable, GetHtbHDON_NX(row), connection, ref transaction);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return flag;
        }

        /// <summary>
        /// Cập nhật dữ liệu bảng HDON_NX
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private bool UpdateHDON_NX(System.Windows.Forms.DataGridViewRow row)
        {
            // Builds the same hashtable as the insert, so calling this also advances intKeyHDON_NX
            // and overwrites the row's PR_KEY cell with a new value.
            string sTable = "HDON_NX";
            string sWhere = "";
            return m_updateData.Update(sTable, GetHtbHDON_NX(row), sWhere, connection, ref transaction);
        }

        /// <summary>
        /// Get Hashtable dữ bảng Thông tin hóa đơn của Phiếu nhập_xuấ
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private System.Collections.Hashtable GetHtbHDON_NX(System.Windows.Forms.DataGridViewRow row)
        {
            // Maps one grid row to HDON_NX columns. Every referenced cell name must exist as a
            // grid column, or the DataGridView indexer throws.
            System.Collections.Hashtable htbValue = new System.Collections.Hashtable();
            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlDbType.Varchar); }
            else
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_VTU", null, null, NpgsqlDbType.Varchar); }
            UtilVTHH.AddValueToHashtable(htbValue, "TEN_VTU", row.Cells["TEN_VTU"].Value, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbValue, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_DVT", row.Cells["MA_DVT"].Value, "", NpgsqlDbType.Varchar); }
            else
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_DVT", null, null, NpgsqlDbType.Varchar); }
            UtilVTHH.AddValueToHashtable(htbValue, "MA_DVT1", row.Cells["MA_DVT1"].Value, "", NpgsqlDbType.Varchar);
            AddDecimalValueToHashtable(htbValue, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
            // SO_LUONG1 is converted directly with ConvertIFS.ToDecimal and added without a
            // fallback, while SO_LUONG2 below is filled from the SO_LUONG cell, not from a column
            // of its own.
            htbValue.Add("SO_LUONG1", ConvertIFS.ToDecimal(row.Cells["SO_LUONG1"].Value));
            AddDecimalValueToHashtable(htbValue, "SO_LUONG2", row.Cells["SO_LUONG"].Value, 0);
            AddDecimalValueToHashtable(htbValue, "DON_GIA1", row.Cells["DON_GIA1"].Value, 0);
            AddDecimalValueToHashtable(htbValue, "THANH_TIEN", row.Cells["THANH_TIEN"].Value, 0);
            AddDecimalValueToHashtable(htbValue, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);
            // For a receipt ('N') only TIEN_VON is taken from its own cell. Otherwise TIEN_BAN and
            // GIA_VON both copy TIEN_HANG and DGIA_VON copies DON_GIA1; for example, TIEN_HANG
            // 500000 and DON_GIA1 100000 give TIEN_BAN 500000, GIA_VON 500000 and DGIA_VON 100000.
            if (NHAP_XUAT == 'N')
            {
                AddDecimalValueToHashtable(htbValue, "TIEN_VON", row.Cells["TIEN_VON"].Value, 0);
            }
            else
            {
                AddDecimalValueToHashtable(htbValue, "TIEN_BAN", row.Cells["TIEN_HANG"].Value, 0);
                AddDecimalValueToHashtable(htbValue, "DGIA_VON", row.Cells["DON_GIA1"].Value, 0);
                AddDecimalValueToHashtable(htbValue, "GIA_VON", row.Cells["TIEN_HANG"].Value, 0);
            }
            AddDecimalValueToHashtable(htbValue, "CPHI_KHAC", row.Cells["CPHI_KHAC"].Value, 0);
            // MA_LHHDV is added only when it is found in DM_LHHDV; otherwise the key is absent
            // rather than null, unlike the other catalogue codes in this method.
            if (getDataIFS.IsExits("DM_LHHDV", "MA_LHHDV", row.Cells["MA_LHHDV"].Value))
            { htbValue.Add("MA_LHHDV", row.Cells["MA_LHHDV"].Value.ToString()); }
            AddDecimalValueToHashtable(htbValue, "THUEXUATNK", row.Cells["THUEXUATNK"].Value, 0);
            AddDecimalValueToHashtable(htbValue, "TIENTHUENK", row.Cells["TIENTHUENK"].Value, 0);
            AddDecimalValueToHashtable(htbValue, "THUETTDB", row.Cells["THUETTDB"].Value, 0);
            AddDecimalValueToHashtable(htbValue, "TIEN_TTTDB", row.Cells["TIEN_TTTDB"].Value, 0);
            AddDecimalValueToHashtable(htbValue, "TYLE_CK", row.Cells["TYLE_CK"].Value, 0);
            AddDecimalValueToHashtable(htbValue, "TIEN_CK", row.Cells["TIEN_CK"].Value, 0);
            if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value))
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlDbType.Varchar); }
            else
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_THUE", null, null, NpgsqlDbType.Varchar); }
            AddDecimalValueToHashtable(htbValue, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);
            htbValue.Add("THUE_XUAT", ConvertIFS.ToDecimal(row.Cells["THUE_XUAT"].Value));
            htbValue.Add("DSOCHUAVAT", ConvertIFS.ToDecimal(row.Cells["DSOCHUAVAT"].Value));

            //Thông tin về tài khoản thanh toán
            string[] ArrTKTT = { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            // Copies the 18 debit/credit account cells, in nine pairs, as Varchar values;
            // InsertSLGOC walks the same list two at a time.
            for (int i = 0; i < ArrTKTT.Length; i++)
            {
                string tk = ArrTKTT[i];
                UtilVTHH.AddValueToHashtable(htbValue, tk, row.Cells[tk].Value, "", NpgsqlDbType.Varchar);
            }


            if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_KMCP", row.Cells["MA_KMCP"].Value, null, NpgsqlDbType.Varchar); }
            else
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_KMCP", null, null, NpgsqlDbType.Varchar); }
            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_DTTH", row.Cells["MA_DTTH"].Value, null, NpgsqlDbType.Varchar); }
            else
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_DTTH", null, null, NpgsqlDbType.Varchar); }
            if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_NVON", row.Cells["MA_NVON"].Value, null, NpgsqlDbType.Varchar); }
            else
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_NVON", null, null, NpgsqlDbType.Varchar); }
            if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_CHUONG", row.Cells["MA_CHUONG"].Value, null, NpgsqlDbType.Varchar); }
            else
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_CHUONG", null, null, NpgsqlDbType.Varchar); }
            // A MA_LOAIKHOAN cell may carry a prefix before a dot, and only the text after the
            // first dot is kept. "A.123" becomes "123", "1.2.3" becomes "2.3", and text with no
            // dot stays whole because IndexOf returns -1 and the substring starts at 0.
            string code_loaikhoan = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            if (code_loaikhoan.Trim().Length > 0)
            {
                code_loaikhoan = code_loaikhoan.Substring(code_loaikhoan.IndexOf('.') + 1);
            }
            // The trimmed-down code, not the raw cell text, is what gets checked against
            // DM_LOAIKHOAN and stored.
            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", code_loaikhoan))
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_LOAIKHOAN", code_loaikhoan, null, NpgsqlDbType.Varchar); }
            else
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_LOAIKHOAN", null, null, NpgsqlDbType.Varchar); }
            if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_CPXD", row.Cells["MA_CPXD"].Value, null, NpgsqlDbType.Varchar); }
            else
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_CPXD", null, null, NpgsqlDbType.Varchar); }
            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlDbType.Varchar); }
            else
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_NVU", null, null, NpgsqlDbType.Varchar); }
            if (getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_PBAN", row.Cells["MA_PBAN"].Value, null, NpgsqlDbType.Varchar); }
            else
            { UtilVTHH.AddValueToHashtable(htbValue, "MA_PBAN", null, null, NpgsqlDbType.Varchar); }

            // Links the detail line to the header. CtuKey is set only by the parameterless
            // GetHtbCTU_NXHH, so the header must be built first in the same save.
            htbValue.Add("FR_KEY", int.Parse(CtuKey.ToString()));
            // Pre-increment: a counter at 10 gives this line PR_KEY 11 and leaves the counter at
            // 11. The value is written back into the row's PR_KEY cell so the grid holds the key
            // that was saved.
            htbValue.Add("PR_KEY", ++intKeyHDON_NX);
            row.Cells["PR_KEY"].Value = intKeyHDON_NX;
            return htbValue;
        }

        #endregion
        #region Insert Into Tables
        /// <summary>
        /// Lưu dữ liệu vào bảng SLGOC
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private bool InsertSLGOC(System.Windows.Forms.DataGridViewRow row)
        {

            // Writes one SLGOC record per account pair that applies to this row. flag starts true
            // and is combined with each insert result.
            bool flag = true;
            string sTable = "SLGOC";
            // A row with no item code writes no postings and counts as a success.
            if (row.Cells["MA_VTU"].Value.ToString().Trim() == "")
            { return true; }
            //Thông tin về tài khoản thanh toán
            string[] ArrTKTT = { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            // The debit-account-to-amount-column map is built once, on first use, and then reused
            // by later calls. Each debit account column of a pair maps to the grid column holding
            // that pair's amount.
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
            decimal gia_tri;
            gia_tri = 0;
            // The loop steps by two, so ArrTKTT[i] is the debit account and ArrTKTT[i + 1] the
            // matching credit account of each of the nine pairs.
            for (int i = 0; i < ArrTKTT.Length; i += 2)
            {
                // The amount is read from the mapped column after separators are stripped, so
                // every mapped column, such as TIEN_GGIA or TIEN_LPHI, must exist in the grid.
                gia_tri = ConvertIFS.ToDecimal(IFS2008_Controls.CUtil.removeSepaNumber(row.Cells[_cotSoTienDinhKhoan[ArrTKTT[i]]].Value.ToString()));
                // The cost pair (TIEN_VON) is inserted unconditionally, even with a zero amount or
                // empty account cells.
                if (_cotSoTienDinhKhoan[ArrTKTT[i]] == "TIEN_VON")
                {
                    // Insert is evaluated before "&& flag", so a failed insert does not stop the
                    // remaining pairs from being attempted.
                    flag = m_updateData.Insert(sTable, GetHtbSLGOC(row, ArrTKTT[i], ArrTKTT[i + 1]), connection, ref transaction) && flag;
                }
                else if (gia_tri != 0 && row.Cells[ArrTKTT[i]].Value.ToString().Length > 0 && row.Cells[ArrTKTT[i + 1]].Value.ToString().Length > 0)
                {
                    flag = m_updateData.Insert(sTable, GetHtbSLGOC(row, ArrTKTT[i], ArrTKTT[i + 1]), connection, ref transaction) && flag;
                }
            }
            // False is returned when any pair's insert failed. A row that posts nothing returns
            // true.
            return flag;
        }
        #endregion
    }

}
