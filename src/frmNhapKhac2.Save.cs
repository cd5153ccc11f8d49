/*
 * Saves the voucher on this form to PostgreSQL in one transaction: a header row in CTU_NXHH,
 * detail rows in HDON_NX, and a call to InsertSLGOC for every detail grid row. SaveData picks the
 * update or insert path from isUpdate and calls the header and detail helpers in order. The
 * helpers all share the connection and transaction fields, and any helper returning false makes
 * SaveData roll back and close the connection. The header builders leave PrimaryKey and
 * _htbCTU_NXHH set, and SaveData reads them after commit to refresh the left-hand list. Detail
 * lines with no item code, or with zero quantity and zero price, are skipped when inserting and
 * removed from the grid afterwards.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using IFS2008_Util;
using IFS2008_Controls;
using IFS;
using IFS.Data;
using IFS.Util;
using Npgsql;

namespace VTHH
{
    public partial class frmNhapKhac2 : frmCNCT_VTHH_Parent
    {
        #region Override
        /// <summary>
        /// Returns true only when every database step succeeded; the connection is opened here and
        /// every early return rolls back and closes it before leaving, so callers never see a
        /// half-written voucher.
        /// </summary>
        private bool SaveData()
        {
            bool bIsSave = false;
            // Khởi tạo kết nối và bắt đầu giao dịch                
            connection = new NpgsqlConnection(frmParent.m_strCon);
            // The connection and transaction fields must be set before any helper runs, because
            // every Insert/Update helper passes them on to m_updateData.
            connection.Open();
            transaction = connection.BeginTransaction();

            // EndEdit commits a cell still being typed in, so the loops below read its new value
            // instead of the old one.
            dgrChiTiet.EndEdit();
            //Lưu CTU_NXHH
            string strSoCTU = txtSoPhieuXuat.Text;
            string strSoLast = txtLAST_CTU.Text;

            if (isUpdate)//Update
            {
                // The update path needs a selected row in dgrLeft; its PR_KEY identifies the
                // header being rewritten.
                PrimaryKey = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;
                bIsSave = UpdateCTU_NXHH(PrimaryKey);
                if (!bIsSave)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsSave;
                }
                // DeleteSLGOC runs once for the header key before the loop, which then calls
                // InsertSLGOC for every grid row.
                bIsSave = DeleteSLGOC(PrimaryKey);
                if (!bIsSave)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsSave;
                }
                // The current highest PR_KEY values are stored in fields before any detail is
                // written; intKeySLGOC is passed to UpdateLIST_ID after the loop.
                intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
                intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY"); 
                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    // A grid row whose PR_KEY already exists in HDON_NX is updated in place, and
                    // any other row is inserted; rowUpdate and intKeyHDON_NX_Update stay set for
                    // the InsertSLGOC call that follows on the same row.
                    if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", row.Cells["PR_KEY"].Value))
                    {
                        bIsSave = UpdateHDON_NX(row); 
                        // The key text goes through removeSepaNumber before conversion, the same
                        // way UpdateHDON_NX builds its where clause.
                        intKeyHDON_NX_Update =ConvertIFS.ToInt32(CUtil.removeSepaNumber(row.Cells["PR_KEY"].Value.ToString()));
                        rowUpdate = true;
                    }
                    else
                    {
                        rowUpdate = false;
                        bIsSave = InsertHDON_NX(row);
                    }
                        // This single check covers the result of whichever branch ran above.
                        if (!bIsSave)
                        {
                            transaction.Rollback();
                            connection.Close();
                            return bIsSave;
                        }

                    bIsSave = InsertSLGOC(row);
                    if (!bIsSave)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return bIsSave;
                    }
                }
                // UpdateLIST_ID runs once after all rows, inside the same transaction, so its
                // write is undone with the rest if it fails.
                bIsSave = UpdateLIST_ID("SLGOC", "PR_KEY", intKeySLGOC);
                if (!bIsSave)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return bIsSave;
                    }

                    // Commit happens before logging and grid refresh, so a failure in those later
                    // steps cannot undo the saved data.
                    transaction.Commit();
                    connection.Close();
                    // The update path logs EventsForLog.Sua, while the insert path below logs
                    // EventsForLog.Them.
                    CSupportMethod.insertToLOG(this.Text, EventsForLog.Sua, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));
                    //Update lại DataRow tại dgrLeft
                    DataRow drNew = (dgrLeft.DataSource as DataTable).Select("PR_KEY = '" + PrimaryKey.ToString() + "'")[0];
                    // _htbCTU_NXHH was filled by GetHtbCTU_NXHH(key) during UpdateCTU_NXHH, so the
                    // list row is refreshed from the exact values just written; the Select above
                    // takes element [0], so a list row with this PR_KEY must exist.
                    AddValueToDataRow(drNew, _htbCTU_NXHH, "MA_CTU");
                    AddValueToDataRow(drNew, _htbCTU_NXHH, "SO_CTU");
                    AddValueToDataRow(drNew, _htbCTU_NXHH, "NGAY_CTU");
                    AddValueToDataRow(drNew, _htbCTU_NXHH, "MA_KHO");
                    AddValueToDataRow(drNew, _htbCTU_NXHH, "NHAP_XUAT");
                    // The header hashtable holds no TONG_TIEN entry, so the total is copied from
                    // the displayed text.
                    drNew["TONG_TIEN"] = txtTongTienHang.TextBoxNumber.Text;
                
            }
            else
            {
                // InsertCTU_NXHH builds its values with GetHtbCTU_NXHH(), which also sets
                // PrimaryKey to the new header key.
                bIsSave = InsertCTU_NXHH();
                if (!bIsSave)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsSave;
                }
                intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
                intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY"); 
                // Every detail is new on this path, so rowUpdate is false for all rows.
                rowUpdate = false;
                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    bIsSave = InsertHDON_NX(row);
                        if (!bIsSave)
                        {
                            transaction.Rollback();
                            connection.Close();
                            return bIsSave;
                        }

                    bIsSave = InsertSLGOC(row);
                    if (!bIsSave)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return bIsSave;
                    }
                }
                bIsSave = UpdateLIST_ID("SLGOC", "PR_KEY", intKeySLGOC);
                if (!bIsSave)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsSave;
                }

                // The last voucher number is advanced only when a new voucher is inserted, and
                // inside the same transaction.
                bIsSave = getDataIFS.UpdateLAST_CTU(LoaiCTU, txtSoPhieuXuat.Text, connection, ref transaction);
                if (!bIsSave)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsSave;
                }
                // strSoCTU was read from txtSoPhieuXuat before any write; txtLAST_CTU only
                // receives it once every step has succeeded.
                txtLAST_CTU.Text = strSoCTU;
                transaction.Commit();
                connection.Close();
                CSupportMethod.insertToLOG(this.Text, EventsForLog.Them, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));
                //Tạo dòng mới trong dgrLeft
                DataTable dt = dgrLeft.DataSource as DataTable;
                { 
                    // The new list row takes PR_KEY from the hashtable, so it carries the key
                    // generated in GetHtbCTU_NXHH().
                    DataRow drNew = dt.NewRow();
                    AddValueToDataRow(drNew, _htbCTU_NXHH, "MA_CTU");
                    AddValueToDataRow(drNew, _htbCTU_NXHH, "SO_CTU");
                    AddValueToDataRow(drNew, _htbCTU_NXHH, "NGAY_CTU");
                    AddValueToDataRow(drNew, _htbCTU_NXHH, "MA_KHO");
                    AddValueToDataRow(drNew, _htbCTU_NXHH, "NHAP_XUAT");
                    AddValueToDataRow(drNew, _htbCTU_NXHH, "PR_KEY");
                    drNew["TRANGTHAIDUYET"] = false;
                    drNew["TONG_TIEN"] = txtTongTienHang.TextBoxNumber.Text;
                    drNew["USER_NAME"] = frmParent.m_strUser;
                    dt.Rows.Add(drNew);
                    // Moving the current cell to the new last row makes a later save in update
                    // mode read this voucher's PR_KEY from dgrLeft.CurrentRow.
                    dgrLeft.CurrentCell = dgrLeft.Rows[dgrLeft.Rows.Count - 1].Cells["SO_CTU"];
                }

            }
            dgrChiTiet.ClearSelection();
            //Xóa dòng trống ở chi tiết
            int r = dgrChiTiet.Rows.Count - 1;
            DataTable dtChiTiet = dgrChiTiet.DataSource as DataTable;
            // The loop runs backwards so that RemoveAt(i) shifts only rows already checked; it
            // indexes dtChiTiet by grid row count, so grid rows and table rows are expected to
            // line up one to one.
            for (int i = r; i >= 0; i--)
            {
                DataRow drr = dtChiTiet.Rows[i];
                decimal soluong;
                decimal dongia;
                soluong = 0;
                dongia = 0;
                soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(drr["SO_LUONG"].ToString()));
                dongia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(drr["DON_GIA1"].ToString()));
                // Mirrors the skip rule in InsertHDON_NX and also catches a DBNull item code:
                // SO_LUONG 0 with DON_GIA1 0 removes the line, but SO_LUONG 0 with DON_GIA1 5
                // keeps it.
                if (drr["MA_VTU"] == DBNull.Value || drr["MA_VTU"].ToString().Length == 0 || (soluong == 0 && dongia == 0))
                    dtChiTiet.Rows.RemoveAt(i);
            }
            dgrChiTiet.Refresh();
            return bIsSave;
        }
        
        /// <summary>
        /// Writes the header through GetHtbCTU_NXHH(), which generates the new PR_KEY as a side
        /// effect.
        /// </summary>
        private bool InsertCTU_NXHH()
        {
            bool bResult = false;
            string strTableName = "CTU_NXHH";
            //Insert master - CTU_NXHH
            bResult = m_updateData.Insert(strTableName, GetHtbCTU_NXHH(), connection, ref transaction);

            return bResult;
        }
        /// <summary>
        /// The key is parsed as an int and placed in the where clause, so a key that is not an
        /// integer throws before any update runs.
        /// </summary>
        private bool UpdateCTU_NXHH(object key)
        {
            bool bResult = false;
            string strTableName = "CTU_NXHH";
            string strWhereClause = "\"PR_KEY\" = '" + int.Parse(key.ToString()) + "'";
            //Update master - CTU_NXHH
            try
            {
                bResult = m_updateData.Update(strTableName, GetHtbCTU_NXHH(key), strWhereClause, connection, ref transaction);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bResult;
        }
        /// <summary>
        /// Builds the header values for a new voucher. Code fields checked against a catalog
        /// (MA_DTPN, MA_NTE, MA_PTNX) are left out entirely when the code is not found, whereas the
        /// keyed builder writes null for them. Only this builder adds USER_NAME.
        /// </summary>
        private Hashtable GetHtbCTU_NXHH()
        {
            //Table CTU_NXHH
            Hashtable htbCTU_NXHH = new Hashtable();
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MA_CTU", LoaiCTU, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MASO_VAT", _MASO_VAT, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text)) UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MA_KHO", cbbKho.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.Date);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.Date);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.Date);
            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text)) UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MA_NTE", cbbMaNTE.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlTypes.NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // The invoice date is written only when it is filled in and chkTTHoaDon is checked; in
            // every other case NGAYHD_KH is null.
            if (txtNgayHoaDon.isTextNull)
                UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.Date);
            else
            {
                if (chkTTHoaDon.Checked)
                    UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.Date);
                else
                    UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.Date);
            }
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MA_MAUHDON", txtMA_MAUHDON.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text)) UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MA_PTNX", cbbPTNX.Text, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlTypes.NpgsqlDbType.Bit);
            htbCTU_NXHH.Add("USER_NAME", frmParent.m_strUser);
            // MA_DONVI is added only when the member-unit code is not empty, so headers without
            // one leave that column out.
            if (frmParent.m_strMaDVthanhvien.Length > 0)
            { htbCTU_NXHH.Add("MA_DONVI", frmParent.m_strMaDVthanhvien); }
            htbCTU_NXHH.Add("NHAP_XUAT", _NhapXuat);
            // The new key is the current highest header key plus one; for example, a highest
            // PR_KEY of 41 gives 42, and it is stored in PrimaryKey for SaveData to use later.
            PrimaryKey = getDataIFS.GetLastID("CTU_NXHH", "PR_KEY")+1;
            htbCTU_NXHH.Add("PR_KEY", int.Parse(PrimaryKey.ToString()));
            _htbCTU_NXHH = htbCTU_NXHH;
            return htbCTU_NXHH;
        }
        /// <summary>
        /// Builds the header values for an existing voucher, reusing the given key instead of
        /// generating one; unmatched catalog codes are written as null, so a cleared code
        /// overwrites the stored one.
        /// </summary>
        private Hashtable GetHtbCTU_NXHH(object key)
        {
            //Table CTU_NXHH
            Hashtable htbCTU_NXHH = new Hashtable();
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MA_CTU", LoaiCTU, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MASO_VAT", _MASO_VAT, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text)) UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            else UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MA_DTPN", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MA_KHO", cbbKho.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.Date);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.Date);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.Date);
            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text)) UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MA_NTE", cbbMaNTE.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            else UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MA_NTE", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlTypes.NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (txtNgayHoaDon.isTextNull)
                UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.Date);
            else
            {
                if (chkTTHoaDon.Checked)
                    UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.Date);
                else
                    UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.Date);
            }
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MA_MAUHDON", txtMA_MAUHDON.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text)) UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MA_PTNX", cbbPTNX.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            else UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "MA_PTNX", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbCTU_NXHH, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlTypes.NpgsqlDbType.Bit);
            if (frmParent.m_strMaDVthanhvien.Length > 0)
            { htbCTU_NXHH.Add("MA_DONVI", frmParent.m_strMaDVthanhvien); }
            htbCTU_NXHH.Add("NHAP_XUAT", _NhapXuat);
            // The key is parsed from its text form, so the same value that UpdateCTU_NXHH used in
            // its where clause is stored here.
            htbCTU_NXHH.Add("PR_KEY", int.Parse(key.ToString()));
            _htbCTU_NXHH = htbCTU_NXHH;
            return htbCTU_NXHH;
        }
        /// <summary>
        /// Returns true without writing when the item code is blank after Trim, or when quantity
        /// and price are both zero, so SaveData keeps looping; for example, an item code of "  " is
        /// skipped.
        /// </summary>
        private bool InsertHDON_NX(DataGridViewRow row)
        {
            bool bResult = false;
            string strTableName = "HDON_NX";
            //Insert detail - HDON_NX
            decimal soluong;
            decimal dongia;
            soluong = 0;
            dongia = 0;
            // Thousand separators are stripped before conversion, so formatted cell text can be
            // compared with zero.
            soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
            dongia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
            if (row.Cells["MA_VTU"].Value.ToString().Trim() == "" || (soluong == 0 && dongia == 0))
                return true;
            try
            {
                bResult = m_updateData.Insert(strTableName, GetHtbHDON_NX(row), connection, ref transaction);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return bResult;
        }
        /// <summary>
        /// Updates the HDON_NX row matching this grid row's numeric PR_KEY, using the values that
        /// GetHtbUpdateHDON_NX builds from the row.
        /// </summary>
        private bool UpdateHDON_NX(DataGridViewRow row)
        {
            string tableName = "HDON_NX";
            string whereClause = " \"PR_KEY\"=" + ConvertIFS.ToInt32(CUtil.removeSepaNumber(row.Cells["PR_KEY"].Value.ToString())) + " ";
            return m_updateData.Update(tableName, GetHtbUpdateHDON_NX(row), whereClause, connection, ref transaction);
        }

       
        #endregion Override
    }
}
