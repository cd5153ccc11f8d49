/*
 * Saves a goods-issue voucher in one database transaction. The voucher header goes to CTU_NXHH,
 * each detail grid line goes to HDON_NX with a matching SLGOC row, and then key counters are
 * written back. SaveData picks the update or insert path from isUpdate; every helper returns a
 * bool, and a false result rolls back, closes the connection and ends the save. The form fields
 * connection, transaction, ctnxKey, _htbCTU_NXHH, intKeySLGOC and rowUpdate carry state between
 * SaveData and its helpers, so the helpers only work once SaveData has opened the connection and
 * transaction. After commit it logs, may reprice, refreshes the left grid and drops empty detail
 * rows.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Npgsql;
using VTHH;
using IFS.Util;
using IFS;
using IFS2008_Controls;
using IFS2008_Util;
using IFS2008_DataAccess;

namespace VTHH
{
    public partial class frmXuatSuDung : frmCNCT_VTHH_Parent
    {
        #region Các sự kiện
        
        //save
        private bool SaveData()
        {
            bool bResult = false;

            connection = new NpgsqlConnection(frmParent.m_strCon);
            connection.Open();
            transaction = connection.BeginTransaction();
            // Commits any cell still being edited, so the loops below read the values the user
            // last typed rather than the values from before the edit.
            dgrChiTiet.EndEdit();

            #region InsertSuaCTU
            // Captured before anything is written; it is copied into txtLAST_CTU only on the
            // insert path, after the voucher-number counter update has succeeded.
            string sCurrentSoCTU = txtSoPhieuXuat.Text;
            string sLast_CTU = txtLAST_CTU.Text;

            if (isUpdate)
            {
                //--Update CTU_NXHH
                ctnxKey = dgrLeft.CurrentRow.Cells["PR_KEY"].Value;
                
                // UpdateCTU_NXHH also refreshes _htbCTU_NXHH with the header values, which are
                // later copied into the left grid row.
                bResult = UpdateCTU_NXHH(ctnxKey);
                if (!bResult) { transaction.Rollback(); connection.Close(); return bResult; }
                
                //Xóa trong SLGOC
                bResult = DeleteSLGOC(ctnxKey);
                if (!bResult) { transaction.Rollback(); connection.Close(); return bResult; }

                // Both last keys are read before the row loop; intKeySLGOC is the field later
                // handed to UpdateLIST_ID once every row has been written.
                intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
                intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");
                foreach (DataGridViewRow Row in dgrChiTiet.Rows)
                {
                    // A grid row whose PR_KEY already exists in HDON_NX is updated, and any other
                    // row is inserted, so lines added while editing become new detail rows.
                    if (getDataIFS.IsExitsPR_KEY("HDON_NX", "PR_KEY", Row.Cells["PR_KEY"].Value))
                    {
                        //Update HDON_NX
                        bResult = UpdateHDON_NX(Row);

                        // rowUpdate and intKeyHDON_NX_Update are shared form fields that record
                        // which case applied and the key of the updated row; the cell text goes
                        // through removeSepaNumber before conversion, as the quantity cells do.
                        intKeyHDON_NX_Update = IFS.ConvertIFS.ToInt32(CUtil.removeSepaNumber(Row.Cells["PR_KEY"].Value.ToString()));
                        rowUpdate = true;
                    }
                    else
                    {
                        rowUpdate = false;

                        //Insert HDON_NX
                        bResult = InsertHDON_NX(Row);
                    }
                    // A failed detail write undoes the header update and the earlier rows too,
                    // because they all share the one transaction.
                    if (!bResult)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return bResult;
                    }

                    //Thêm row vào SLGOC
                    bResult = InsertSLGOC(Row);
                    if (!bResult)
                    {
                        transaction.Rollback();
                        connection.Close();
                        return bResult;
                    }
                }
                // The SLGOC key counter is updated inside the transaction, so it advances only if
                // the whole save commits.
                bResult = UpdateLIST_ID("SLGOC", "PR_KEY", intKeySLGOC);
                if (!bResult)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bResult;
                }

                // Committed only after the header, every row and the counter have succeeded; the
                // log entry is written after commit, so a rolled-back save is never logged.
                transaction.Commit();
                connection.Close();

                //LOG
                CSupportMethod.insertToLOG(this.Text, EventsForLog.Update, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));
                
                //Cập nhật lại cột ở lưới Trái
                DataRow dtRow = (dgrLeft.DataSource as DataTable).Select("PR_KEY = '" + ctnxKey.ToString() + "'")[0];
                // Copies the saved header values into the existing left-grid row in place, so the
                // list reflects the edit without reloading; the Select above needs that row to
                // exist or indexing [0] throws.
                AddValueToDataRow(dtRow, _htbCTU_NXHH, "MA_CTU");
                AddValueToDataRow(dtRow, _htbCTU_NXHH, "SO_CTU");
                AddValueToDataRow(dtRow, _htbCTU_NXHH, "NGAY_CTU");
                AddValueToDataRow(dtRow, _htbCTU_NXHH, "MA_KHO");
                AddValueToDataRow(dtRow, _htbCTU_NXHH, "NHAP_XUAT");
                // TONG_TIEN is taken as the formatted text of the total box, not its numeric
                // value.
                dtRow["TONG_TIEN"] = txtTongTienHang.TextBoxNumber.Text;
                dtRow["USER_NAME"] = frmParent.m_strUser;

                // Repricing runs only when _ApGia is set and the pricing method is one of the
                // three listed.
                if (_ApGia)
                {
                    if (_PPTinh == PPTINHGIA_BINH_QUAN_LIEN_HOAN || _PPTinh == PPTINHGIA_NSXT || _PPTinh == PPTINHGIA_NTXT)
                    {
                        // This runs after commit, outside the transaction, so a failure here only
                        // shows an alert and the saved voucher stays.
                        try
                        {
                            // Arguments are the month of the voucher date, the report year and the
                            // voucher key.
                            getDataIFS.ApGiaPhieuXuatKhoKhiLuu(txtNgayNhapXuat.Date_DatabaseType.Month, ConvertIFS.ToInt32(frmParent.m_strNamBC), ConvertIFS.ToInt32(ctnxKey));
                        }
                        catch
                        {
                            alert.showDialog("Áp giá vốn lỗi.", alertStyle.Error);
                        }

                        // Sits after the try/catch, so the detail grid is reloaded for this
                        // voucher whether or not repricing succeeded.
                        dgrChiTiet_Bind(ctnxKey);
                    }
                }
            }
            
            #endregion

            #region Insert Phiếu nhập
            else
            {
                // GetHtbCTU_NXHH() sets ctnxKey to the last CTU_NXHH key plus one, and that key is
                // used below for repricing and for the new left-grid row.
                bResult = InsertCTU_NXHH();
                if (!bResult) { transaction.Rollback(); connection.Close(); return bResult; }

                intKeyHDON_NX = getDataIFS.GetLastID("HDON_NX", "PR_KEY");
                intKeySLGOC = getDataIFS.GetLastID("SLGOC", "PR_KEY");
                // Every row on this path is new, so the shared flag is cleared once for the whole
                // loop.
                rowUpdate = false;

                foreach (DataGridViewRow Row in dgrChiTiet.Rows)
                {
                        bResult = InsertHDON_NX(Row);
                        if (!bResult)
                        {
                            transaction.Rollback();
                            connection.Close();
                            return bResult;
                        }

                        //Thêm row vào SLGOC
                        bResult = InsertSLGOC(Row);

                        if (!bResult)
                        {
                            transaction.Rollback();
                            connection.Close();
                            return bResult;
                        }
                }
                bResult = UpdateLIST_ID("SLGOC", "PR_KEY", intKeySLGOC);
                if (!bResult)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bResult;
                }

                // The last-used voucher number is saved in the same transaction, so numbering
                // advances only when the voucher itself is committed.
                bResult = getDataIFS.UpdateLAST_CTU(LoaiCTU, txtSoPhieuXuat.Text, connection, ref transaction);
                if (!bResult)
                {
                    transaction.Rollback();
                    connection.Close();
                    return bResult;
                }

                // The form's last-number box changes only after every database step has succeeded.
                txtLAST_CTU.Text = sCurrentSoCTU;
                transaction.Commit();
                connection.Close();

                //LOG
                CSupportMethod.insertToLOG(this.Text, EventsForLog.Create, LoaiCTU, txtSoPhieuXuat.Text, txtNgayNhapXuat.GetValue2(), ConvertIFS.ToDouble(txtTongTienHang.TextBoxNumber.Value));

                if (_ApGia)
                {
                    if (_PPTinh == PPTINHGIA_BINH_QUAN_LIEN_HOAN || _PPTinh == PPTINHGIA_NSXT || _PPTinh == PPTINHGIA_NTXT)
                    {
                        try
                        {
                            // ctnxKey here holds the key just assigned by GetHtbCTU_NXHH(), so the
                            // new voucher is repriced.
                            getDataIFS.ApGiaPhieuXuatKhoKhiLuu(txtNgayNhapXuat.Date_DatabaseType.Month, ConvertIFS.ToInt32(frmParent.m_strNamBC), ConvertIFS.ToInt32(ctnxKey));
                        }
                        catch
                        {
                            alert.showDialog("Áp giá vốn lỗi.", alertStyle.Error);
                        }
                    }
                }

                // A new left-grid row is added, built from the header hashtable; unlike the update
                // path it also copies PR_KEY and marks the voucher as not approved.
                DataTable dtLeft = dgrLeft.DataSource as DataTable;
                {
                    DataRow row = dtLeft.NewRow();

                    AddValueToDataRow(row, _htbCTU_NXHH, "MA_CTU");
                    AddValueToDataRow(row, _htbCTU_NXHH, "SO_CTU");
                    AddValueToDataRow(row, _htbCTU_NXHH, "NGAY_CTU");
                    AddValueToDataRow(row, _htbCTU_NXHH, "MA_KHO");
                    AddValueToDataRow(row, _htbCTU_NXHH, "NHAP_XUAT");

                    AddValueToDataRow(row, _htbCTU_NXHH, "PR_KEY");
                    row["TRANGTHAIDUYET"] = false;
                    row["TONG_TIEN"] = txtTongTienHang.TextBoxNumber.Text;
                    row["USER_NAME"] = frmParent.m_strUser;

                    dtLeft.Rows.Add(row);

                    // Moves the current cell to the newly added last row, which selects the saved
                    // voucher.
                    dgrLeft.CurrentCell = dgrLeft.Rows[dgrLeft.Rows.Count - 1].Cells["SO_CTU"];
                }
            }
            #endregion

            // Runs after both paths: rows with no material code or zero quantity are removed from
            // the detail table, since InsertHDON_NX skipped them. Walking from the last index down
            // keeps RemoveAt from shifting rows not yet checked.
            dgrChiTiet.ClearSelection();
            int i1 = dgrChiTiet.Rows.Count - 1;
            DataTable dt = dgrChiTiet.DataSource as DataTable;
            for (int i = i1; i >= 0; i--)
            {
                DataRow dr = dt.Rows[i];
                decimal soluong = 0;
                // Quantity text has its separators removed before conversion; a quantity that
                // converts to 0 marks the row for removal.
                soluong = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr["SO_LUONG"].ToString()));
                decimal dongia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dr["DON_GIA1"].ToString()));

                if (dr["MA_VTU"] == DBNull.Value || dr["MA_VTU"].ToString().Length == 0 || soluong == 0)
                {
                    dt.Rows.RemoveAt(i);
                }
            }
            dgrChiTiet.Refresh();

            return bResult;
        }

        /// <summary>
        /// Builds the header through GetHtbCTU_NXHH(), which also fixes ctnxKey, and inserts it
        /// inside the open transaction.
        /// </summary>
        private bool InsertCTU_NXHH()
        {
            string sTableName = "CTU_NXHH";
            return m_updateData.Insert(sTableName, GetHtbCTU_NXHH(), connection, ref transaction);
        }

        /// <summary>
        /// The key is parsed with int.Parse, so a non-numeric key throws before any update; for key
        /// 15 the condition becomes "PR_KEY" = '15'.
        /// </summary>
        private bool UpdateCTU_NXHH(object key)
        {
            bool bResult = false;
            string sTableName = "CTU_NXHH";
            string whereCondition = "\"PR_KEY\" = '" + int.Parse(key.ToString()).ToString() + "'";
            try
            {
                bResult = m_updateData.Update(sTableName, GetHtbCTU_NXHH(key), whereCondition, connection, ref transaction);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bResult;
        }


        #region ---GetHashtable---
        /// <summary>
        /// Builds the header columns for an insert. MA_DTPN, MA_NTE and MA_PTNX are added only when
        /// the combo text exists in its catalog, so an unknown code leaves the column out of the
        /// insert. NGAYHD_KH is non-null only when a date is entered and chkTTHoaDon is checked.
        /// USER_NAME is added only here, not in the update version. The key is last ID plus one, so
        /// a last key of 120 gives 121. The table is kept in _htbCTU_NXHH for the left grid.
        /// </summary>
        private Hashtable GetHtbCTU_NXHH()
        {
            Hashtable htbtCTU_NXHH = new Hashtable();
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MA_CTU", LoaiCTU, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MASO_VAT", _MASO_VAT, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
                UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MA_KHO", cbbKho.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);

            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);

            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);

            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
                UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MA_NTE", cbbMaNTE.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlTypes.NpgsqlDbType.Numeric);

            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (txtNgayHoaDon.isTextNull)
                UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            else
            {
                if (chkTTHoaDon.Checked)
                    UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
                else
                    UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            }
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MA_MAUHDON", txtMA_MAUHDON.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);

            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
                UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MA_PTNX", cbbPTNX.Text, null, NpgsqlTypes.NpgsqlDbType.Varchar);

            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlTypes.NpgsqlDbType.Boolean);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "SUAGIAVON", chkSUAGIAVON.Checked, false, NpgsqlTypes.NpgsqlDbType.Boolean);


            htbtCTU_NXHH.Add("USER_NAME", frmParent.m_strUser);

            // MA_DONVI is written only when a member-unit code is set; an empty code leaves the
            // column out.
            if (frmParent.m_strMaDVthanhvien.Length > 0)
                htbtCTU_NXHH.Add("MA_DONVI", frmParent.m_strMaDVthanhvien);

            htbtCTU_NXHH.Add("NHAP_XUAT", _NhapXuat);

            ctnxKey = getDataIFS.GetLastID("CTU_NXHH", "PR_KEY") + 1;
            htbtCTU_NXHH.Add("PR_KEY", int.Parse(ctnxKey.ToString()));

            _htbCTU_NXHH = htbtCTU_NXHH;
            return htbtCTU_NXHH;
        }

        /// <summary>
        /// Builds the header columns for an update of the given key. Unlike the insert version,
        /// unknown catalog codes set MA_DTPN, MA_NTE and MA_PTNX to null explicitly, so clearing a
        /// combo clears the stored value. USER_NAME is not included, and the key is taken from the
        /// argument instead of the next ID. The result also replaces _htbCTU_NXHH.
        /// </summary>
        private Hashtable GetHtbCTU_NXHH(object key)
        {
            Hashtable htbtCTU_NXHH = new Hashtable();
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MA_CTU", LoaiCTU, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "DIEN_GIAI", txtDienGiai.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MASO_VAT", _MASO_VAT, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (getDataIFS.IsExits("DM_DTPN", "MA_DTPN", cbbDTPhapNhan.Text))
                UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MA_DTPN", cbbDTPhapNhan.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MA_DTPN", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MA_KHO", cbbKho.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "NGAY_CTU", txtNgayNhapXuat.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);


            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "SO_CTU", txtSoPhieuXuat.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "NGAY_VAOSO", txtNgayHT.GetValue2(), DateTime.Now, NpgsqlTypes.NpgsqlDbType.TimestampTZ);

            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "SO_CTGS", txtSoCTGS.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "NGAY_CTGS", txtNgayCTGS.isTextNull ? null : (object)txtNgayCTGS.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);

            if (getDataIFS.IsExits("DM_TTE", "MA_NTE", cbbMaNTE.Text))
                UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MA_NTE", cbbMaNTE.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MA_NTE", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "TYGIA_TTE", txtTyGiaTT.TextBoxNumber.Value, 0, NpgsqlTypes.NpgsqlDbType.Numeric);
            
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "SOHD_KH", txtSoHoaDon.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            if (txtNgayHoaDon.isTextNull)
                UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            else
            {
                if (chkTTHoaDon.Checked)
                    UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "NGAYHD_KH", txtNgayHoaDon.GetValue2(), null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
                else
                    UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "NGAYHD_KH", null, null, NpgsqlTypes.NpgsqlDbType.TimestampTZ);
            }
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "SERIE_VAT", txtSoSerieVAT.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MA_MAUHDON", txtMA_MAUHDON.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);


            if (getDataIFS.IsExits("DM_PTNX", "MA_PTNX", cbbPTNX.Text))
                UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MA_PTNX", cbbPTNX.Text, "", NpgsqlTypes.NpgsqlDbType.Varchar);
            else
                UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "MA_PTNX", null, null, NpgsqlTypes.NpgsqlDbType.Varchar);

            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "XNK", chkXuatNhapKhau.Checked, false, NpgsqlTypes.NpgsqlDbType.Boolean);
            UtilVTHH.AddValueToHashtable(htbtCTU_NXHH, "SUAGIAVON", chkSUAGIAVON.Checked, false, NpgsqlTypes.NpgsqlDbType.Boolean);

            if (frmParent.m_strMaDVthanhvien.Length > 0)
                htbtCTU_NXHH.Add("MA_DONVI", frmParent.m_strMaDVthanhvien);

            htbtCTU_NXHH.Add("NHAP_XUAT", _NhapXuat);

            htbtCTU_NXHH.Add("PR_KEY", int.Parse(key.ToString()));

            _htbCTU_NXHH = htbtCTU_NXHH;
            return htbtCTU_NXHH;
        }

        #region --HDON_NX--
        /// <summary>
        /// Inserts one detail row; a row with a blank material code or zero quantity is skipped and
        /// reported as success (true), so the save loop continues instead of rolling back.
        /// </summary>
        private bool InsertHDON_NX(DataGridViewRow row)
        {
            bool bResult = false;
            string sTableName = "HDON_NX";
            decimal soluong = 0;
            soluong = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["SO_LUONG"].Value.ToString()));
            decimal dongia = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(row.Cells["DON_GIA1"].Value.ToString()));

            // For example, quantity text "0" converts to 0 and the row is not written, matching
            // the rows later removed from the grid.
            if (row.Cells["MA_VTU"].Value.ToString().Trim() == "" || soluong == 0)
                return true;
            try
            {
                bResult = m_updateData.Insert(sTableName, GetHtbHDON_NX(row), connection, ref transaction);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bResult;
        }

        /// <summary>
        /// Updates an existing detail row by its numeric PR_KEY, written unquoted in the condition.
        /// Unlike InsertHDON_NX, it does not skip rows with a blank code or zero quantity, and it
        /// builds the columns with GetHtbUpdateHDON_NX.
        /// </summary>
        private bool UpdateHDON_NX(DataGridViewRow row)
        {
            string sTableName = "HDON_NX";
            string keyUpdate = " \"PR_KEY\"="
                                    + (ConvertIFS.ToInt32(CUtil.removeSepaNumber(row.Cells["PR_KEY"].Value.ToString())))
                                    + " ";

            return m_updateData.Update(sTableName, GetHtbUpdateHDON_NX(row), keyUpdate, connection, ref transaction);
        }
        #endregion


        #endregion
        #endregion
    }
}
