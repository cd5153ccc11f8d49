/*
 * Saves a goods receipt or issue voucher inside one Npgsql transaction: the header goes to
 * CTU_NXHH, the detail lines to HDON_NX, and each line also gets SLGOC rows. Then it mirrors the
 * saved header into the DataTable behind the left grid. SaveData branches on isUpdate. An edit
 * rewrites the header, deletes that key's SLGOC rows, then updates or inserts each detail row. A
 * new voucher inserts everything and records the last voucher number. The header hashtable is
 * cached in _htbCTU_NXHH, so SaveData can copy its values into the grid row after commit.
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
using IFS2008_DataAccess;
namespace VTHH
{
    public partial class frmNhapMua : frmCNCT_VTHH_Parent
    {
        #region Save - Update
        /// <summary>
        /// Returns false as soon as any step reports false; each such exit first rolls back the
        /// transaction and closes the connection. The value returned at the end is true, because
        /// every false result has already returned early.
        /// </summary>
        private bool SaveData()
        {
            bool bIsSave = false;
            #region Cập nhật dữ liệu CTU_NXHH

            // connection and transaction are form fields. The insert and update helpers below pass
            // them to m_updateData, so every write in this save joins the same transaction.
            connection = new Npgsql.NpgsqlConnection(frmParent.m_strCon);
            connection.Open();
            transaction = connection.BeginTransaction();
            // Commits the cell edit still in progress, so the value being typed is in the row
            // before the rows are read.
            dgrChiTiet.EndEdit();

            // The voucher number is captured before saving so it can be shown in txtLAST_CTU once
            // the new voucher is stored.
            string soCTU_Save = txtSoPhieuXuat.Text;

            if (isUpdate) // Cập nhật
            {

                // In update mode the header key comes from the selected row of the left grid, so
                // that row must be the voucher being edited.
                LookupKey = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;
                bIsSave = UpdateCTU_NXHH(LookupKey);
                if (!bIsSave)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsSave;
                }
                //Delete các store phụ thuộc SLGOC
                bIsSave = DeleteSLGOC(LookupKey);
                if (!bIsSave)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsSave;
                }
                // The current highest keys are read into fields before the loop. intKeySLGOC is
                // handed to UpdateLIST_ID once all rows are written.
                intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
                intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");

                foreach (DataGridViewRow row in dgrChiTiet.Rows)
                {
                    // A row whose PR_KEY already exists in HDON_NX is updated; any other row is
                    // inserted. rowUpdate and intKeyHDON_NX_Update record which path was taken, as
                    // shared state for InsertSLGOC, which runs right after for the same row.
                    if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", row.Cells["PR_KEY"].Value))
                    {
                        bIsSave = UpdateHDON_NX(row);
                        // The key text goes through removeSepaNumber before conversion, the same
                        // way UpdateHDON_NX builds its where clause.
                        intKeyHDON_NX_Update = ConvertIFS.ToInt32(CUtil.removeSepaNumber(row.Cells["PR_KEY"].Value.ToString()));
                        rowUpdate = true;
                    }
                    else
                    {
                        rowUpdate = false;
                        bIsSave = InsertHDON_NX(row);
                    }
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
                // Runs once after every row is written, storing intKeySLGOC against the SLGOC key
                // column.
                bIsSave = UpdateLIST_ID("SLGOC", "PR_KEY", intKeySLGOC);
                if (!bIsSave)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsSave;
                }

                // Commits before logging and before touching the grid, so the log and the left
                // table only reflect data that was stored.
                transaction.Commit();
                connection.Close();
                // The update path logs EventsForLog.Sua; the insert path below logs
                // EventsForLog.Them with the same arguments.
                CSupportMethod.insertToLOG(this.Text, EventsForLog.Sua, LoaiCTU, this.txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));
                //Update lại datatable cho bên left table
                DataRow row_left = ((dgrLeft.DataSource as DataTable).Select("PR_KEY = '" + LookupKey.ToString() + "'"))[0];
                // _htbCTU_NXHH was filled by GetHtbCTU_NXHH(key) during UpdateCTU_NXHH. PR_KEY is
                // not copied because the row found by Select already has it.
                AddValueToDataRow(row_left, _htbCTU_NXHH, "MA_CTU");
                AddValueToDataRow(row_left, _htbCTU_NXHH, "SO_CTU");
                AddValueToDataRow(row_left, _htbCTU_NXHH, "NGAY_CTU");
                AddValueToDataRow(row_left, _htbCTU_NXHH, "MA_KHO");
                AddValueToDataRow(row_left, _htbCTU_NXHH, "NHAP_XUAT");

                // TONG_TIEN takes the total box's displayed text, not its numeric Value.
                row_left["TONG_TIEN"] = txtTongTienHang.TextBoxNumber.Text;
            }
            else
            {
                /// insert cho bảng CTU_NXHH
                bIsSave = this.InsertCTU_NXHH();
                // InsertCTU_NXHH has also set LookupKey and _htbCTU_NXHH, which the left-grid row
                // below reads its PR_KEY from.
                if (!bIsSave)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsSave;
                }

                intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
                intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");
                // Every row of a new voucher is inserted, so the update flag stays false for the
                // whole loop.
                rowUpdate = false;

                ///Insert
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

                // Records this voucher number as the last one used for LoaiCTU, inside the same
                // transaction, so a later failure rolls it back too.
                bIsSave = getDataIFS.UpdateLAST_CTU(LoaiCTU, txtSoPhieuXuat.Text, connection, ref transaction);
                if (!bIsSave)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bIsSave;
                }

                txtLAST_CTU.Text = soCTU_Save;
                transaction.Commit();
                connection.Close();
                CSupportMethod.insertToLOG(this.Text, EventsForLog.Them, LoaiCTU, this.txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));

                //Update lại datatable cho bên left table
                DataTable dtb_left = (dgrLeft.DataSource as DataTable);
                // The new voucher is appended to the left table. TRANGTHAIDUYET starts false and
                // USER_NAME is the current user, matching the USER_NAME written by the insert
                // hashtable.
                DataRow row_left = dtb_left.NewRow();
                AddValueToDataRow(row_left, _htbCTU_NXHH, "MA_CTU");
                AddValueToDataRow(row_left, _htbCTU_NXHH, "SO_CTU");
                AddValueToDataRow(row_left, _htbCTU_NXHH, "NGAY_CTU");
                AddValueToDataRow(row_left, _htbCTU_NXHH, "MA_KHO");
                AddValueToDataRow(row_left, _htbCTU_NXHH, "NHAP_XUAT");
                AddValueToDataRow(row_left, _htbCTU_NXHH, "PR_KEY");
                row_left["TRANGTHAIDUYET"] = false;
                row_left["TONG_TIEN"] = txtTongTienHang.TextBoxNumber.Text;
                row_left["USER_NAME"] = frmParent.m_strUser;
                dtb_left.Rows.Add(row_left);
                // Selects the appended row. A later save on this form then reads its PR_KEY
                // through dgrLeft.CurrentRow in the update path.
                dgrLeft.CurrentCell = dgrLeft.Rows[dgrLeft.Rows.Count - 1].Cells["SO_CTU"];
            }
            ///Delete trường trống
            dgrChiTiet.ClearSelection();
            // The loop walks backward so RemoveAt never shifts a row not yet visited. For example,
            // with rows 0..3 where rows 1 and 2 are blank: i=3 is kept, i=2 and i=1 are removed,
            // i=0 is kept.
            int total = dgrChiTiet.Rows.Count - 1;


            DataTable dtb_chitiet = dgrChiTiet.DataSource as System.Data.DataTable;

            for (int i = total; i >= 0; i--)
            {
                DataRow row_del = dtb_chitiet.Rows[i];
                decimal SO_LUONG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row_del["SO_LUONG"].ToString()));
                decimal DON_GIA = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row_del["DON_GIA1"].ToString()));
                // Only rows whose MA_VTU is DBNull or empty text are dropped after saving.
                // InsertHDON_NX skips these same blank rows without writing them.
                if (row_del["MA_VTU"] == DBNull.Value || row_del["MA_VTU"].ToString().Length == 0)
                {
                    dtb_chitiet.Rows.RemoveAt(i);
                }
            }

            dgrChiTiet.Refresh();
            #endregion

            return bIsSave;
        }

        #endregion

        #region    INSERT
        /// <summary>
        /// Uses the parameterless GetHtbCTU_NXHH, which also assigns a fresh PR_KEY to LookupKey.
        /// </summary>
        private bool InsertCTU_NXHH()
        {
            string tableName = "CTU_NXHH";
            return m_updateData.Insert(tableName, GetHtbCTU_NXHH(), connection, ref transaction);
        }

        /// <summary>
        /// Matches the header by PR_KEY compared as quoted text. The update hashtable is built from
        /// the same key.
        /// </summary>
        private bool UpdateCTU_NXHH(Object key)
        {
            bool result = false;
            string tableName = "CTU_NXHH";
            String whereClause = ("\"PR_KEY\" = '" + key.ToString() + "'");
            try
            {
                result = m_updateData.Update(tableName, GetHtbCTU_NXHH(key), whereClause, connection, ref transaction);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Builds the header for a new voucher. MA_DTPN, MA_NTE and MA_PTNX are added only when the
        /// combo text exists in its catalog table; otherwise the column is left out of the insert.
        /// </summary>
        private Hashtable GetHtbCTU_NXHH()
        {
            Hashtable hash = new Hashtable();
            UtilVTHH.AddValueToHashtable(hash, "MA_CTU", LoaiCTU, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(hash, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(hash, "MASO_VAT", _MASO_VAT, "", NpgsqlTypes.NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
            {
                UtilVTHH.AddValueToHashtable(hash, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(hash, "MA_KHO", cbbKho.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(hash, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(hash, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(hash, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(hash, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(hash, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
            {
                UtilVTHH.AddValueToHashtable(hash, "MA_NTE", cbbMaNTE.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(hash, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlTypes.NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(hash, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            // The invoice date is written only when a date was entered and chkTTHoaDon is checked;
            // otherwise NGAYHD_KH is null.
            if (txtNgayHoaDon.isTextNull)
            {
                UtilVTHH.AddValueToHashtable(hash, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            }
            else if (chkTTHoaDon.Checked)
            {
                UtilVTHH.AddValueToHashtable(hash, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(hash, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            }

            UtilVTHH.AddValueToHashtable(hash, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(hash, "MA_MAUHDON", txtMA_MAUHDON.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
            {
                UtilVTHH.AddValueToHashtable(hash, "MA_PTNX", cbbPTNX.Text, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(hash, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlTypes.NpgsqlDbType.Boolean);
            // USER_NAME is set only here, as is MA_DONVI, which is added only when the member-unit
            // code is non-empty. The update variant omits both, so an edit leaves them as stored.
            hash.Add("USER_NAME", frmParent.m_strUser);
            if (frmParent.m_strMaDVthanhvien.Length > 0)
            {
                hash.Add("MA_DONVI", frmParent.m_strMaDVthanhvien);
            }
            hash.Add("NHAP_XUAT", _NhapXuat);
            //Kiểm tra xem có khóa nào chưa
            LookupKey = getDataIFS.GetLastID("CTU_NXHH", "PR_KEY") + 1;
            hash.Add("PR_KEY", int.Parse(LookupKey.ToString()));
            _htbCTU_NXHH = hash;
            return hash;
        }
        /// <summary>
        /// Differs from the insert variant. Catalog codes not found are written as explicit nulls,
        /// so a cleared combo overwrites the old value. USER_NAME and MA_DONVI are omitted. PR_KEY
        /// comes from the caller.
        /// </summary>
        private Hashtable GetHtbCTU_NXHH(Object key)
        {
            Hashtable hash = new Hashtable();
            UtilVTHH.AddValueToHashtable(hash, "MA_CTU", LoaiCTU, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(hash, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(hash, "MASO_VAT", _MASO_VAT, "", NpgsqlTypes.NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
            {
                UtilVTHH.AddValueToHashtable(hash, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(hash, "MA_DTPN", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(hash, "MA_KHO", cbbKho.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(hash, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(hash, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(hash, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            UtilVTHH.AddValueToHashtable(hash, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(hash, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
            {
                UtilVTHH.AddValueToHashtable(hash, "MA_NTE", cbbMaNTE.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(hash, "MA_NTE", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);

            }
            UtilVTHH.AddValueToHashtable(hash, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlTypes.NpgsqlDbType.Numeric);
            UtilVTHH.AddValueToHashtable(hash, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (txtNgayHoaDon.isTextNull)
            {
                UtilVTHH.AddValueToHashtable(hash, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            }
            else if (chkTTHoaDon.Checked)
            {
                UtilVTHH.AddValueToHashtable(hash, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(hash, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            }
            UtilVTHH.AddValueToHashtable(hash, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(hash, "MA_MAUHDON", txtMA_MAUHDON.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
            {
                UtilVTHH.AddValueToHashtable(hash, "MA_PTNX", cbbPTNX.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            else
            {
                UtilVTHH.AddValueToHashtable(hash, "MA_PTNX", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            }
            UtilVTHH.AddValueToHashtable(hash, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlTypes.NpgsqlDbType.Boolean);
            hash.Add("NHAP_XUAT", _NhapXuat);

            // The caller's key must be integer text, or int.Parse throws.
            hash.Add("PR_KEY", int.Parse(key.ToString()));
            _htbCTU_NXHH = hash;
            return hash;
        }

        /// <summary>
        /// Returns true without writing when MA_VTU is blank, or when quantity and price are both
        /// zero. Such rows count as saved: quantity 0 with price 0 is skipped, while quantity 5
        /// with price 0 is inserted.
        /// </summary>
        private bool InsertHDON_NX(DataGridViewRow row)
        {
            bool result = false;

            string tableName = "HDON_NX";
            decimal soluong = 0;
            decimal dongia = 0;
            soluong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
            dongia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));
            // Both conditions are checked after separators are removed, so "0" and "0.00" style
            // texts both give zero.
            if (row.Cells["MA_VTU"].Value.ToString().Trim() == "" || (soluong == 0 && dongia == 0))
            {
                return true;
            }
            try
            {
                result = m_updateData.Insert(tableName, GetHtbHDON_NX(row), connection, ref transaction);

            }
            catch (Exception ex)
            {
                throw ex;

            }
            return result;
        }

        /// <summary>
        /// Matches the detail row by PR_KEY as an unquoted integer and writes the values from
        /// GetHtbUpdateHDON_NX.
        /// </summary>
        private bool UpdateHDON_NX(DataGridViewRow row)
        {
            string tableName = "HDON_NX";
            String whereClause = " \"PR_KEY\"="
                + ConvertIFS.ToInt32(CUtil.removeSepaNumber(row.Cells["PR_KEY"].Value.ToString()))
                + " ";
            return m_updateData.Update(tableName, GetHtbUpdateHDON_NX(row), whereClause, connection, ref transaction);
        }
        #endregion
    }
}
