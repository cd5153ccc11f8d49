/*
 * Builds the column-value hashtables used to write an entry-voucher header (CTU_NXHH), its grid
 * lines (HDON_NX) and each line's account postings (SLGOC), with every insert going through the
 * form's shared connection and transaction. Header and line values come from the form's controls
 * and grid cells, and each catalog code is written only when the matching DM_ table contains it.
 * The no-argument header builder allocates a new header key into CtuKey, while the keyed overload
 * reuses a key it is given. The line builder stamps that CtuKey as FR_KEY and takes a fresh PR_KEY
 * from the intKeyHDON_NX counter, so the header must be built before any line is inserted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using IFS;
using IFS.Util;
using IFS2008_Controls;
using IFS.Data;
namespace VTHH
{
    public partial class frmGhiTangCCDC : frmCNCT_VTHH_Parent
    {
        #region Phương thức
        /// <summary>
        /// Builds the header values for a new voucher, allocates its primary key, and caches the
        /// table in _htbCTU_NXHH before returning it.
        /// </summary>
        private Hashtable GetHtbCTU_NXHH()
        {
            Hashtable htb = new Hashtable();
            // Each call passes the column name, the control's value, a fallback and the Npgsql
            // column type to UtilVTHH.AddValueToHashtable.
            UtilVTHH.AddValueToHashtable(htb, "MA_CTU", this.LoaiCTU, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MASO_VAT", _MASO_VAT, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // A legal-entity code is written only when DM_DTPN has it; otherwise the key is left
            // out of the table entirely, whereas the keyed overload adds it as null.
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
                UtilVTHH.AddValueToHashtable(htb, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_KHO", cbbKho.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), System.DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_VAOSO", txtNgayHT.GetValue2(), System.DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // An empty date box is written as null rather than read through GetValue2.
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTGS", txtNgayCTGS.isTextNull?null:(object)txtNgayCTGS.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
                UtilVTHH.AddValueToHashtable(htb, "MA_NTE", cbbMaNTE.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlTypes.NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(htb, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // The invoice date is kept only when the box is filled and chkTTHoaDon is checked; the
            // empty-box case and the unchecked case both give null.
            if (txtNgayHoaDon.isTextNull)
                UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            else if (chkTTHoaDon.Checked)
                UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            else
                UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
                UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", cbbPTNX.Text, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlTypes.NpgsqlDbType.Boolean);
            // USER_NAME is added only by this overload, so the keyed overload's table has no such
            // entry.
            htb.Add("USER_NAME", IFS2008_Controls.frmParent.m_strUser);
            // MA_DONVI is included only when the member-unit code is non-empty, so an empty code
            // leaves the column out.
            if (IFS2008_Controls.frmParent.m_strMaDVthanhvien.Length > 0)
                htb.Add("MA_DONVI", IFS2008_Controls.frmParent.m_strMaDVthanhvien);
            htb.Add("NHAP_XUAT", this._NhapXuat);
            //Key
            CtuKey = getDataIFS.GetLastID("CTU_NXHH", "PR_KEY") + 1;
            // Going through ToString and int.Parse turns whatever type CtuKey holds into an int,
            // and it throws if the text is not a value in int range.
            htb.Add("PR_KEY", int.Parse(CtuKey.ToString()));
            _htbCTU_NXHH = htb;
            return htb;
        }
        /// <summary>
        /// Same header fields as the new-voucher overload, but with the caller's key. Codes missing
        /// from their catalogs (DM_DTPN, DM_TTE, DM_PTNX) are added as explicit nulls instead of
        /// being left out.
        /// </summary>
        private Hashtable GetHtbCTU_NXHH(object key)
        {
            Hashtable htb = new Hashtable();
            UtilVTHH.AddValueToHashtable(htb, "MA_CTU", this.LoaiCTU, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MASO_VAT", _MASO_VAT, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
                UtilVTHH.AddValueToHashtable(htb, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htb, "MA_DTPN", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);

            UtilVTHH.AddValueToHashtable(htb, "MA_KHO", cbbKho.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), System.DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_VAOSO", txtNgayHT.GetValue2(), System.DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
                UtilVTHH.AddValueToHashtable(htb, "MA_NTE", cbbMaNTE.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htb, "MA_NTE", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlTypes.NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(htb, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (txtNgayHoaDon.isTextNull)
                UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            else if (chkTTHoaDon.Checked)
                UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            else
                UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);

            UtilVTHH.AddValueToHashtable(htb, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
                UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", cbbPTNX.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlTypes.NpgsqlDbType.Boolean);
            if (IFS2008_Controls.frmParent.m_strMaDVthanhvien.Length > 0)
                htb.Add("MA_DONVI", IFS2008_Controls.frmParent.m_strMaDVthanhvien);
            // The key is parsed from its string form, so the caller's key must print as an int;
            // unlike the other overload, CtuKey is left untouched, and lines built afterwards take
            // FR_KEY from whatever CtuKey already holds.
            htb.Add("NHAP_XUAT", this._NhapXuat);
            //Key
            htb.Add("PR_KEY", int.Parse(key.ToString()));
            _htbCTU_NXHH = htb;
            return htb;
        }
        /// <summary>
        /// Inserts one grid row into HDON_NX within the shared transaction; placeholder rows count
        /// as success so the caller can keep going.
        /// </summary>
        private bool InsertHDON_NX(DataGridViewRow row)
        {
            bool ok = false;
            string table = "HDON_NX";
            decimal dSoLuong = 0;
            // Cell text has its separators removed by CUtil.removeSepaNumber before
            // ConvertIFS.ToDecimal reads it as the quantity.
            dSoLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
            decimal dDonGia1 = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
            // A row with a blank material code or a zero quantity is skipped and reported as true,
            // so empty grid rows do not stop a save.
            if (row.Cells["MA_VTU"].Value.ToString().Trim() == "" || dSoLuong == 0)
                return true;
            try
            {
                // GetHtbHDON_NX is called here, so every insert also moves intKeyHDON_NX forward
                // and writes the new key back to the row.
                ok = m_updateData.Insert(table, this.GetHtbHDON_NX(row), connection, ref transaction);

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            return ok;
        }
        /// <summary>
        /// Passes an empty SQL string to m_updateData.Update. Because GetHtbHDON_NX is called, this
        /// also uses up a new intKeyHDON_NX value and overwrites the row's PR_KEY cell.
        /// </summary>
        private bool UpdateHDON_NX(DataGridViewRow row)
        {
            string table = "HDON_NX";
            string sql = "";
            return m_updateData.Update(table, this.GetHtbHDON_NX(row), sql, connection, ref transaction);
        }
        /// <summary>
        /// Maps one grid row to HDON_NX columns: catalog codes are checked against their DM_
        /// tables, amounts go through AddDecimalValueToHashtable, and FR_KEY and PR_KEY are set at
        /// the end.
        /// </summary>
        private Hashtable GetHtbHDON_NX(DataGridViewRow row)
        {
            Hashtable htb = new Hashtable();
            // The same pattern repeats for each code column: the cell value is written when its
            // catalog has it, otherwise null.
            if (getDataIFS.IsExits("DM_HHOA", "MA_VTU", row.Cells["MA_VTU"].Value))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_VTU", row.Cells["MA_VTU"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            else
                UtilVTHH.AddValueToHashtable(htb, "MA_VTU", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "TEN_VTU", row.Cells["TEN_VTU"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_LOHANG", row.Cells["MA_LOHANG"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_DVT", "MA_DVT", row.Cells["MA_DVT"].Value))
                UtilVTHH.AddValueToHashtable(htb, "MA_DVT", row.Cells["MA_DVT"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htb, "MA_DVT", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);

            UtilVTHH.AddValueToHashtable(htb, "MA_DVT1", row.Cells["MA_DVT1"].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            AddDecimalValueToHashtable(htb, "SO_LUONG", row.Cells["SO_LUONG"].Value, 0);
            // SO_LUONG1 goes in directly as ConvertIFS.ToDecimal of the cell, without the
            // AddDecimalValueToHashtable fallback.
            htb.Add("SO_LUONG1", ConvertIFS.ToDecimal(row.Cells["SO_LUONG1"].Value));
            // SO_LUONG2 is filled from the SO_LUONG cell, so it holds the same quantity as
            // SO_LUONG.
            AddDecimalValueToHashtable(htb, "SO_LUONG2", row.Cells["SO_LUONG"].Value, 0);
            AddDecimalValueToHashtable(htb, "DON_GIA1", row.Cells["DON_GIA1"].Value, 0);
            AddDecimalValueToHashtable(htb, "THANH_TIEN", row.Cells["THANH_TIEN"].Value, 0);
            AddDecimalValueToHashtable(htb, "TIEN_HANG", row.Cells["TIEN_HANG"].Value, 0);
            // For NHAP_XUAT 'N' only the cost amount is written; any other value writes the sale
            // amount, unit cost and cost price instead.
            if (NHAP_XUAT == 'N')
                AddDecimalValueToHashtable(htb, "TIEN_VON", row.Cells["TIEN_VON"].Value, 0);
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
            if (getDataIFS.IsExits("DM_THUE", "MA_THUE", row.Cells["MA_THUE"].Value))
                UtilVTHH.AddValueToHashtable(htb, "MA_THUE", row.Cells["MA_THUE"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htb, "MA_THUE", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            AddDecimalValueToHashtable(htb, "TIEN_THUE", row.Cells["TIEN_THUE"].Value, 0);
            //Code định khoản
            string[] cols = new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            // Copies the 18 account columns, nine debit/credit pairs, as text; InsertSLGOC uses
            // the same list to decide which postings to write.
            for (int i = 0; i < cols.Length; i++)
            {
                string col = cols[i];
                UtilVTHH.AddValueToHashtable(htb, col, row.Cells[col].Value, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            }

            if (getDataIFS.IsExits("DM_KMCP", "MA_KMCP", row.Cells["MA_KMCP"].Value))
                UtilVTHH.AddValueToHashtable(htb, "MA_KMCP", row.Cells["MA_KMCP"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htb, "MA_KMCP", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_DTTH", "MA_DTTH", row.Cells["MA_DTTH"].Value))
                UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", row.Cells["MA_DTTH"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htb, "MA_DTTH", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_NVON", "MA_NVON", row.Cells["MA_NVON"].Value))
                UtilVTHH.AddValueToHashtable(htb, "MA_NVON", row.Cells["MA_NVON"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htb, "MA_NVON", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", row.Cells["MA_CHUONG"].Value))
                UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", row.Cells["MA_CHUONG"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htb, "MA_CHUONG", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            // When the cell is non-blank, everything up to and including the first '.' is dropped,
            // so "A.B" becomes "B". Text with no '.' is kept whole, because IndexOf gives -1 and
            // the substring then starts at 0.
            string LoaiKhoan = row.Cells["MA_LOAIKHOAN"].Value.ToString();
            if(LoaiKhoan.Trim().Length>0)
            {
                LoaiKhoan = LoaiKhoan.Substring(LoaiKhoan.IndexOf('.')+1);
            }
            if (getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", LoaiKhoan))
                UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", LoaiKhoan, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htb, "MA_LOAIKHOAN", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_CPXD", "MA_CPXD", row.Cells["MA_CPXD"].Value))
                UtilVTHH.AddValueToHashtable(htb, "MA_CPXD", row.Cells["MA_CPXD"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htb, "MA_CPXD", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_NVU", "MA_NVU", row.Cells["MA_NVU"].Value))
                UtilVTHH.AddValueToHashtable(htb, "MA_NVU", row.Cells["MA_NVU"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htb, "MA_NVU", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            if(getDataIFS.IsExits("DM_PBAN", "MA_PBAN", row.Cells["MA_PBAN"].Value))
                UtilVTHH.AddValueToHashtable(htb, "MA_PBAN", row.Cells["MA_PBAN"].Value, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htb, "MA_PBAN", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            // FR_KEY links the line to the header through CtuKey, which the no-argument
            // GetHtbCTU_NXHH sets.
            htb.Add("FR_KEY",int.Parse(CtuKey.ToString()));
            // The counter is incremented before use; if intKeyHDON_NX is 10, the line gets 11 and
            // the counter stays at 11. Writing the key back to the row keeps the grid in step with
            // the database.
            htb.Add("PR_KEY", ++intKeyHDON_NX);
            row.Cells["PR_KEY"].Value = intKeyHDON_NX;
            return htb;
        }
        /// <summary>
        /// Writes one SLGOC record for each debit/credit account pair on the row that has a
        /// non-zero amount and both accounts filled in.
        /// </summary>
        private bool InsertSLGOC(DataGridViewRow row)
        {
            bool ok = true;
            string table = "SLGOC";
            // Rows without a material code are skipped and count as success, as in InsertHDON_NX.
            if (row.Cells["MA_VTU"].Value.ToString().Trim() == "")
                return true;
            string[] cols = new string[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK", "TKNO_VAT", "TKCO_VAT", "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            // The map from each debit column to its amount column is built on the first call and
            // kept in the field for later rows. Its nine keys are exactly the even-indexed entries
            // of cols, so the lookup below always finds a key.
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
            
            // The loop steps by two, so cols[i] is a debit column and cols[i + 1] is its matching
            // credit column.
            for (int i = 0; i < cols.Length; i += 2)
            {
                // For example, the TKNO_VAT/TKCO_VAT pair is written only when TIEN_THUE is
                // non-zero after separators are removed and both account cells are non-empty.
                // Insert comes before && ok, so later pairs are still inserted after an earlier
                // one fails.
                if ((ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells[_cotSoTienDinhKhoan[cols[i]]].Value.ToString())) != 0) && (row.Cells[cols[i]].Value.ToString().Length > 0) && (row.Cells[cols[i + 1]].Value.ToString().Length > 0))
                    ok = m_updateData.Insert(table, this.GetHtbSLGOC(row, cols[i], cols[i + 1]), connection, ref transaction) && ok;
            }
            // If several pairs are written, ok is false when any of the inserts fails. A row
            // with no qualifying pair returns true.
            return ok;
        }
        #endregion 
    }
}
