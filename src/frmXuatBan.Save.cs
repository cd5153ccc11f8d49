/*
 * Saves a stock-issue voucher inside one Npgsql transaction: a header row in CTU_NXHH, detail
 * lines in HDON_NX and matching SLGOC records. SaveData opens the connection and transaction, then
 * takes the update path or the insert path depending on isUpdate. The helper methods build
 * hashtables from the form controls and pass them to m_updateData along with the shared connection
 * and transaction fields, so they are only meaningful while SaveData holds those open. After
 * commit SaveData writes a log entry and may apply cost prices. It then mirrors the header into
 * the left grid's DataTable and drops incomplete lines from the detail grid.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.Shared;
using Npgsql;
using NpgsqlTypes;
using IFS;
using IFS.Util;
using IFS.Data;
using IFS2008_Controls;
using IFS2008_Util;
namespace VTHH
{
    public partial class frmXuatBan : frmCNCT_VTHH_Parent
    {
        #region function thêm sửa xóa 
        bool SaveData()
        {
            bool blnResult = false;
            // The connection is created fresh on every save and stored in a field, because the
            // helper methods read the connection and transaction fields rather than taking
            // parameters.
            connection = new NpgsqlConnection(frmParent.m_strCon);
            try
            {
            connection.Open();
            transaction = connection.BeginTransaction();
            // EndEdit commits any cell still being edited, so the row values read below include
            // what the user just typed.
            dgrChiTiet.EndEdit();
            // The voucher number is captured before any database work; the insert path later
            // copies it into txtLAST_CTU.
            string old_SoCTU = txtSoPhieuXuat.Text;
            DataTable dtChiTiet;
            if (isUpdate)
            {
                // The update path takes the voucher key from whichever left-grid row is current,
                // so that row must be the voucher being edited.
                ctnxKey = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;
                blnResult = UpdateCTU_NXHH(ctnxKey);
                if (!blnResult)
                {
                    transaction.Rollback(); connection.Close();
                    return blnResult;
                }
                // The voucher's existing SLGOC records are deleted before the row loop, which is
                // why InsertSLGOC runs for every row below, updated and new alike.
                blnResult = DeleteSLGOC(ctnxKey);
                if (!blnResult)
                {
                    transaction.Rollback(); connection.Close();
                    return blnResult;
                }
                // Last keys are read once, before the loop, into fields; intKeySLGOC is passed to
                // UpdateLIST_ID after the loop finishes.
                intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
                intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");
                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    // A row whose PR_KEY already exists in HDON_NX is updated in place, and any
                    // other row is inserted. rowUpdate and intKeyHDON_NX_Update record which case
                    // applied before InsertSLGOC runs for the same row.
                    if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", row.Cells["PR_KEY"].Value))
                    {
                        blnResult = UpdateHDON_NX(row);
                        intKeyHDON_NX_Update = ConvertIFS.ToInt32(CUtil.removeSepaNumber(row.Cells["PR_KEY"].Value.ToString()));
                        rowUpdate = true;
                    }
                    else
                    {
                        rowUpdate = false;
                        blnResult = InsertHDON_NX(row);
                    }
                    // Any false result rolls back the whole voucher, so header, lines and SLGOC
                    // records are saved together or not at all.
                    if (!blnResult)
                    {
                        transaction.Rollback(); connection.Close();
                        return blnResult;
                    }
                    blnResult = InsertSLGOC(row);
                    if (!blnResult)
                    {
                        transaction.Rollback(); connection.Close();
                        return blnResult;
                    }
                }
                blnResult = UpdateLIST_ID("SLGOC", "PR_KEY", intKeySLGOC);
                if (!blnResult)
                {
                    transaction.Rollback(); connection.Close();
                    return blnResult;
                }
                // The connection is closed here, so an exception later in this method finds it not
                // Open, skips the rollback in the catch block and just rethrows. The saved data
                // stays committed.
                transaction.Commit(); connection.Close();
                // add log
                CSupportMethod.insertToLOG(this.Text, EventsForLog.Update, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));

                // The left-grid row is located by key and refreshed from _htbCTU_NXHH, which
                // GetHtbCTU_NXHH(key) filled during UpdateCTU_NXHH. Select(...)[0] requires that
                // row to still be in the table.
                DataRow du = (dgrLeft.DataSource as DataTable).Select("PR_KEY = '" + ctnxKey.ToString() + "'")[0];
                AddValueToDataRow(du, _htbCTU_NXHH, "MA_CTU");
                AddValueToDataRow(du, _htbCTU_NXHH, "SO_CTU");
                AddValueToDataRow(du, _htbCTU_NXHH, "NGAY_CTU");
                AddValueToDataRow(du, _htbCTU_NXHH, "MA_KHO");
                AddValueToDataRow(du, _htbCTU_NXHH, "NHAP_XUAT");
                du["TONG_TIEN"] = txtTongTienHang.TextBoxNumber.Text;
                // Cost prices are applied only when applyCostOnSave is set and the pricing method
                // is one of the three listed. A failure is shown as a warning and not rethrown,
                // because the voucher is already committed. The detail grid is then rebound from
                // the key.
                if (applyCostOnSave && (_PPTinh == PPTINHGIA_BINH_QUAN_LIEN_HOAN || _PPTinh == PPTINHGIA_NSXT || _PPTinh == PPTINHGIA_NTXT))
                {
                    try
                    {
                        getDataIFS.ApGiaPhieuXuatKhoKhiLuu(txtNgayNhapXuat.Date_DatabaseType.Month, ConvertIFS.ToInt32(frmParent.m_strNamBC), ConvertIFS.ToInt32(ctnxKey));
                    }
                    catch (Exception)
                    {
                        alert.showDialog("Áp giá vốn lỗi.", alertStyle.Warning);
                    }
                    dgrChiTiet_Bind(ctnxKey);
                }
            }
            else
            {
                // A failed header insert rolls the voucher back.
                blnResult = InsertCTU_NXHH();
                if (!blnResult)
                {
                    transaction.Rollback(); connection.Close();
                    return blnResult;
                }
                // The insert path reads the same last keys as the update path, and it sets
                // rowUpdate to false once because every line is new.
                intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
                intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");
                rowUpdate = false;

                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    // InsertHDON_NX returns true without inserting for incomplete lines, so those
                    // lines do not stop the loop.
                    blnResult = InsertHDON_NX(row);
                    if (!blnResult)
                    {
                        transaction.Rollback(); connection.Close();
                        return blnResult;
                    }
                    blnResult = InsertSLGOC(row);
                    if (!blnResult)
                    {
                        transaction.Rollback(); connection.Close();
                        return blnResult;
                    }
                }
                blnResult = UpdateLIST_ID("SLGOC", "PR_KEY", intKeySLGOC);
                if (!blnResult)
                {
                    transaction.Rollback(); connection.Close();
                    return blnResult;
                }
                // The voucher number is recorded for LoaiCTU inside the same transaction, so it
                // only takes effect if the whole insert commits.
                blnResult = getDataIFS.UpdateLAST_CTU(LoaiCTU, txtSoPhieuXuat.Text, connection, ref transaction);
                if (!blnResult)
                {
                    transaction.Rollback(); connection.Close();
                    return blnResult;
                }
                txtLAST_CTU.Text = old_SoCTU;
                transaction.Commit(); connection.Close();
                // add log
                CSupportMethod.insertToLOG(this.Text, EventsForLog.Insert, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));

                if (applyCostOnSave)
                {
                    if (_PPTinh == PPTINHGIA_BINH_QUAN_LIEN_HOAN || _PPTinh == PPTINHGIA_NSXT || _PPTinh == PPTINHGIA_NTXT)
                    {
                        try
                        {
                            // On this path ctnxKey is the new key assigned by GetHtbCTU_NXHH()
                            // during InsertCTU_NXHH.
                            getDataIFS.ApGiaPhieuXuatKhoKhiLuu(txtNgayNhapXuat.Date_DatabaseType.Month, ConvertIFS.ToInt32(frmParent.m_strNamBC), ConvertIFS.ToInt32(ctnxKey));
                        }
                        catch (Exception)
                        {
                            alert.showDialog("Áp giá vốn lỗi.", alertStyle.Warning);
                        }

                    }
                }
                // A new left-grid row is built from the header values just saved, including the
                // new PR_KEY. It starts with TRANGTHAIDUYET false and the current user, and
                // selecting its SO_CTU cell moves the grid to the new voucher.
                DataTable d = dgrLeft.DataSource as DataTable;
                {
                    DataRow dr = d.NewRow();
                    AddValueToDataRow(dr, _htbCTU_NXHH, "MA_CTU");
                    AddValueToDataRow(dr, _htbCTU_NXHH, "SO_CTU");
                    AddValueToDataRow(dr, _htbCTU_NXHH, "NGAY_CTU");
                    AddValueToDataRow(dr, _htbCTU_NXHH, "MA_KHO");
                    AddValueToDataRow(dr, _htbCTU_NXHH, "NHAP_XUAT");
                    AddValueToDataRow(dr, _htbCTU_NXHH, "PR_KEY");
                    dr["TRANGTHAIDUYET"] = false;
                    dr["TONG_TIEN"] = txtTongTienHang.TextBoxNumber.Text;
                    dr["USER_NAME"] = frmParent.m_strUser;
                    d.Rows.Add(dr);
                    dgrLeft.CurrentCell = dgrLeft.Rows[dgrLeft.Rows.Count - 1].Cells["SO_CTU"];
                }
            }
            dgrChiTiet.ClearSelection();
            // The loop runs backwards so RemoveAt never shifts rows not yet checked. For example,
            // with three rows it visits 2, 1, 0, and removing row 1 leaves row 0 at index 0.
            int count = dgrChiTiet.Rows.Count - 1;
            dtChiTiet = dgrChiTiet.DataSource as DataTable;
            for (int i = count; i >= 0; i--)
            {
                DataRow dr = dtChiTiet.Rows[i];
                decimal so_luong = 0; decimal don_gia = 0;
                so_luong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr["SO_LUONG"].ToString()));
                don_gia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr["DON_GIA1"].ToString()));
                // This is the same rule InsertHDON_NX uses to skip a line (empty material code,
                // zero quantity or zero price), plus a DBNull check. Lines that were never saved
                // are therefore removed from the screen too.
                if (dr["MA_VTU"] == DBNull.Value || dr["MA_VTU"].ToString().Length == 0 || so_luong == 0 || don_gia == 0)
                {
                    dtChiTiet.Rows.RemoveAt(i);
                }

            }
            dgrChiTiet.Refresh();
            }
            catch
            {
                // A rollback is attempted only while the connection is still open. The finally
                // block closes it even if the rollback throws, and throw rethrows the original
                // exception with its stack.
                if (connection.State == ConnectionState.Open)
                {
                    try { transaction.Rollback(); } finally { connection.Close(); }
                }
                throw;
            }
            return blnResult;
        }
        bool InsertCTU_NXHH()
        {
            string strCTU_NXHH = "CTU_NXHH";
            // GetHtbCTU_NXHH() also assigns ctnxKey and _htbCTU_NXHH, which SaveData relies on
            // after commit.
            return m_updateData.Insert(strCTU_NXHH, GetHtbCTU_NXHH(), connection, ref transaction);
        }
        bool UpdateCTU_NXHH(object key)
        {
            bool blnResult = false;
            string strCTU_NXHH = "CTU_NXHH";
            // The row to update is chosen by matching PR_KEY against the key's text form.
            string whereClause = "\"PR_KEY\" = '" + key.ToString() + "'";
            try
            {
                blnResult = m_updateData.Update(strCTU_NXHH, GetHtbCTU_NXHH(key), whereClause, connection, ref transaction);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return blnResult;
        }
        /// <summary>
        /// The insert hashtable is built from the form controls. MA_DTPN, MA_NTE and MA_PTNX are
        /// added only when the typed code exists in its catalog table; otherwise the column is left
        /// out entirely. NGAYHD_KH gets a value only when a date is entered and chkTTHoaDon is
        /// checked. USER_NAME is set only here, not on update.
        /// </summary>
        Hashtable GetHtbCTU_NXHH()
        {
            Hashtable htb = new Hashtable();
            UtilVTHH.AddValueToHashtable(htb, "MA_CTU", LoaiCTU, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MASO_VAT", _MASO_VAT, "", NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(htb, "MA_KHO", cbbKho.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : txtNgayCTGS.GetValue2(), null, NpgsqlDbType.TimestampTZ);
            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_NTE", cbbMaNTE.Text, "", NpgsqlDbType.Varchar);
            }

            UtilVTHH.AddValueToHashtable(htb, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(htb, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlDbType.Varchar);
            if (txtNgayHoaDon.isTextNull)
                UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", null, null, NpgsqlDbType.TimestampTZ);
            else if (chkTTHoaDon.Checked)
                UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), null, NpgsqlDbType.TimestampTZ);
            else UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", null, null, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_MAUHDON", txtMA_MAUHDON.Text, "", NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", cbbPTNX.Text, null, NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(htb, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlDbType.Boolean);
            UtilVTHH.AddValueToHashtable(htb, "SUAGIAVON", chkSUAGIAVON.Checked, false, NpgsqlDbType.Boolean);
            htb.Add("USER_NAME", frmParent.m_strUser);
            // MA_DONVI is written only when the member-unit code is non-empty; otherwise the
            // column is omitted.
            if (frmParent.m_strMaDVthanhvien.Length > 0)
            {
                htb.Add("MA_DONVI", frmParent.m_strMaDVthanhvien);
            }
            htb.Add("NHAP_XUAT", _NhapXuat);
            // The new key is one more than GetLastID returns, so a last PR_KEY of 41 gives 42. It
            // is stored in ctnxKey for the later cost step and grid row.
            ctnxKey = getDataIFS.GetLastID("CTU_NXHH", "PR_KEY") + 1;
            htb.Add("PR_KEY", int.Parse(ctnxKey.ToString()));
            // The finished hashtable is kept in _htbCTU_NXHH so SaveData can copy the saved values
            // into the left grid.
            _htbCTU_NXHH = htb;
            return htb;
        }
        /// <summary>
        /// The update overload differs from the insert one in three ways. Codes not found in their
        /// catalogs are written as null, which clears the stored column instead of leaving it
        /// unchanged. USER_NAME is not touched. PR_KEY comes from the key argument rather than a
        /// new ID.
        /// </summary>
        Hashtable GetHtbCTU_NXHH(object key)
        {
            Hashtable htb = new Hashtable();
            UtilVTHH.AddValueToHashtable(htb, "MA_CTU", LoaiCTU, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MASO_VAT", _MASO_VAT, "", NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlDbType.Varchar);
            }
            else UtilVTHH.AddValueToHashtable(htb, "MA_DTPN", null, null, NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_KHO", cbbKho.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlDbType.Varchar);
            // NGAY_CTGS becomes null when its date box is empty, and otherwise takes the entered
            // date.
            UtilVTHH.AddValueToHashtable(htb, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : txtNgayCTGS.GetValue2(), null, NpgsqlDbType.TimestampTZ);
            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_NTE", cbbMaNTE.Text, "", NpgsqlDbType.Varchar);
            }
            else UtilVTHH.AddValueToHashtable(htb, "MA_NTE", null, null, NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(htb, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlDbType.Varchar);
            if (txtNgayHoaDon.isTextNull)
                UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", null, null, NpgsqlDbType.TimestampTZ);
            else if (chkTTHoaDon.Checked)
                UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), null, NpgsqlDbType.TimestampTZ);
            else UtilVTHH.AddValueToHashtable(htb, "NGAYHD_KH", null, null, NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(htb, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "MA_MAUHDON", txtMA_MAUHDON.Text, "", NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
            {
                UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", cbbPTNX.Text, "", NpgsqlDbType.Varchar);
            }
            else UtilVTHH.AddValueToHashtable(htb, "MA_PTNX", null, null, NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htb, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlDbType.Boolean);
            UtilVTHH.AddValueToHashtable(htb, "SUAGIAVON", chkSUAGIAVON.Checked, false, NpgsqlDbType.Boolean);
            if (frmParent.m_strMaDVthanhvien.Length > 0)
            {
                htb.Add("MA_DONVI", frmParent.m_strMaDVthanhvien);
            }
            // NHAP_XUAT and PR_KEY are added directly, so they are always present in the update
            // hashtable.
            htb.Add("NHAP_XUAT", _NhapXuat);
            htb.Add("PR_KEY", int.Parse(key.ToString()));
            _htbCTU_NXHH = htb;
            return htb;
        }
        /// <summary>
        /// Inserts one detail line unless it is incomplete. Returning true for a skipped line lets
        /// SaveData carry on with the next row.
        /// </summary>
        bool InsertHDON_NX(DataGridViewRow row)
        {
            bool ketQua = false;

            string strHDON_NX = "HDON_NX";
            decimal so_luong = 0; decimal don_gia = 0;
            // removeSepaNumber strips number formatting from the displayed text before conversion;
            // a value that converts to 0 counts as missing.
            so_luong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
            don_gia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
            if (row.Cells["MA_VTU"].Value.ToString().Trim() == "" || so_luong == 0 || don_gia == 0)
            {
                return true;
            }
            try
            {
                ketQua = m_updateData.Insert(strHDON_NX, GetHtbHDON_NX(row), connection, ref transaction);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ketQua;
        }
        bool UpdateHDON_NX(DataGridViewRow row)
        {
            string strHDON_NX = "HDON_NX";
            // The HDON_NX row is matched by its PR_KEY, taken from the grid cell with separators
            // removed and converted to an integer.
            String where = " \"PR_KEY\"=" + ConvertIFS.ToInt32(CUtil.removeSepaNumber(row.Cells["PR_KEY"].Value.ToString())) + " ";
            // The column values come from GetHtbUpdateHDON_NX for this grid row, and the update
            // runs on the shared connection and transaction.
            return m_updateData.Update(strHDON_NX, GetHtbUpdateHDON_NX(row), where, connection, ref transaction);
        }
        #endregion
    }
}
