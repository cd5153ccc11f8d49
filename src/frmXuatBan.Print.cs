/*
 * Formats the form's numeric total boxes, recalculates every row of the dgrChiTiet grid when
 * chkNgoaiTe or the rate fields change, and keeps each row's MA_DTTH cell in step with the account
 * codes in that row. It also builds report data and parameters from the grid and header fields,
 * then opens frmInBS_NHH or frmInBS_XHH. The remaining helpers run SQL existence checks, generate
 * PR_KEY values, attach list-view combos to grid columns, update LIST_ID inside the caller's
 * connection and transaction, and open category forms. NHAP_XUAT decides, in both the
 * recalculation and the printing, whether the 'N' path or the other path is taken. _cboDTTH's
 * table is replaced on each MA_DTTH check, and OpenFrmDM points static delegates on
 * frmDANHMUC_Parent and IFS2008_DataGridView at this form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using IFS;
using IFS.Data;
using IFS.Data.Report;
using IFS2008_Controls;
using DANHMUC;
using IFS.Util;
using CrystalDecisions.CrystalReports.Engine;
namespace VTHH
{
    public partial class frmXuatBan : frmCNCT_VTHH_Parent
    {
        #region "Method"

        /// <summary>
        /// Gives each of the nine header amount and rate boxes decimal input with two digits after
        /// the separator.
        /// </summary>
        private void SetTextBoxNhapNgoaiTe()
        {
            txtTyGiaHT.TextBoxNumber._IsDecimal = true;
            txtTyGiaHT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTyGiaTT.TextBoxNumber._IsDecimal = true;
            txtTyGiaTT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTongTienHang.TextBoxNumber._IsDecimal = true;
            txtTongTienHang.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTongChietKhau.TextBoxNumber._IsDecimal = true;
            txtTongChietKhau.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTongThue.TextBoxNumber._IsDecimal = true;
            txtTongThue.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTongChiPhi.TextBoxNumber._IsDecimal = true;
            txtTongChiPhi.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTongCong.TextBoxNumber._IsDecimal = true;
            txtTongCong.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTongThueNK.TextBoxNumber._IsDecimal = true;
            txtTongThueNK.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;

            txtTongThueTTDB.TextBoxNumber._IsDecimal = true;
            txtTongThueTTDB.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._2;
        }
        /// <summary>
        /// Takes one of two paths depending on the sender's exact type. When the sender is the
        /// IFS2008_CheckBox, it switches the grid and header into or out of the chkNgoaiTe mode and
        /// resets prices. Otherwise it recomputes every row's amounts from SO_LUONG and DON_GIA1
        /// and then refreshes totals.
        /// </summary>
        private void ThayDoiNgoaiTeVaTyGia(object sender)
        {
            // The editing control comes from the column's cell template, so changing its type here
            // changes how every DON_GIA1 cell is edited.
            DataGridViewTextBoxNumberEditingControl txtDonGia = (dgrChiTiet.Columns["DON_GIA1"].CellTemplate as DataGridViewTextboxNumberCell).m_ctr;
            decimal tienHang;
            decimal donGia, tienQD, tienNT, tienCK, tienHang_QD, thueXuatNK, thueXuatNK_NT, thueTTDB_NT, thueTTDB;
            decimal tyGia;
            // These are zeroed once before the row loop and only reassigned inside the
            // chkXuatNhapKhau branch, so with that box unchecked they contribute 0 to every row.
            tienNT = 0;
            tienHang = 0;
            tienCK = 0;
            tienHang_QD = 0;
            thueXuatNK_NT = 0;
            thueTTDB_NT = 0;
            thueTTDB = 0;
            object objMA_Thue;
            decimal thue;
            bool isVAT_TTIEP;
            System.Data.DataRow[] drrVAT;
            if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_CheckBox))//thay đổi chk
            {
                // Checked mode allows only positive prices and shows THANH_TIEN; unchecked mode
                // clears cbbMaNTE and txtTyGiaTT and hides that column.
                if (chkNgoaiTe.Checked)
                {
                    txtDonGia.TypeTextBoxNumBer = TypeTextBox.decimalNo0_Positive;
                    txtDonGia._MaxLength = OverDecimal._9;
                    txtDonGia.IsShowMessage = false;
                    cbbMaNTE.Enabled = chkNgoaiTe.Enabled;
                    txtTyGiaTT.Enabled = chkNgoaiTe.Enabled;
                    dgrChiTiet.Columns["THANH_TIEN"].Visible = true;
                }
                else
                {
                    txtDonGia.TypeTextBoxNumBer = TypeTextBox.DecimalNo0;
                    txtDonGia._MaxLength = OverDecimal._9;
                    txtDonGia.IsShowMessage = false;
                    cbbMaNTE.Enabled = false;
                    txtTyGiaTT.Enabled = false;
                    dgrChiTiet.Columns["THANH_TIEN"].Visible = false;
                    cbbMaNTE.Text = "";
                    txtTyGiaTT.TextBoxNumber.Text = "";
                }
                // Every DON_GIA1 is zeroed and dgrChiTiet_CellEndEdit is invoked by hand for each
                // row, so each row's dependent cells are recomputed. This path returns without
                // calling TinhTong.
                int indexDonGia = dgrChiTiet.Columns["DON_GIA1"].Index;
                foreach (DataGridViewRow dgr in dgrChiTiet.Rows)
                {
                    dgr.Cells[indexDonGia].Value = 0;
                    dgrChiTiet_CellEndEdit(dgrChiTiet, new DataGridViewCellEventArgs(indexDonGia, dgr.Index));
                }
                return;
            }
            // The rate is read once for all rows and is applied only when chkNgoaiTe is checked.
            tyGia = IFS.ConvertIFS.ToDecimal(txtTyGiaTT.TextBoxNumber.Value);
            foreach (DataGridViewRow dgr in dgrChiTiet.Rows)
            {
                objMA_Thue = dgr.Cells["MA_THUE"].Value;
                thue = 0;
                isVAT_TTIEP = false;
                // Only the first matching tax row is used. With no match, isVAT_TTIEP stays false
                // and the VAT_TTIEP branch is skipped.
                drrVAT = _cboDM_THUE.dataTable.Select("MA_THUE = '" + objMA_Thue.ToString() + "'");
                if (drrVAT.Length > 0)
                    isVAT_TTIEP = IFS.ConvertIFS.ToBoolean(drrVAT[0]["VAT_TTIEP"].ToString());
                decimal soLuong = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgr.Cells["SO_LUONG"].Value.ToString()));
                donGia = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgr.Cells["DON_GIA1"].Value.ToString()));

                // Example: SO_LUONG 10 and DON_GIA1 11,000 give tienNT 110,000.
                tienNT = soLuong * donGia;

                tienQD = tienNT;
                tienHang_QD = tienNT;
                tienHang = tienNT;

                if (isVAT_TTIEP)//Thuế theo VAT trực tiếp => phải trừ VAT đi
                {
                    thue = ConvertIFS.ToDecimal(drrVAT[0]["THUE_XUAT"].ToString());

                    // A VAT_TTIEP price already includes the tax, so it is backed out. With
                    // THUE_XUAT 10: 110,000 * 100 / 110 = 100,000. tienHang keeps the full
                    // 110,000, so TIEN_HANG shows the gross amount while the discount and TIEN_VON
                    // or TIEN_BAN use the net amount.
                    tienQD = tienNT * 100 / (100 + thue);
                    tienHang_QD = tienQD;
                }
                else
                {
                    tienQD = tienNT;
                    tienHang_QD = tienQD;
                }

                // All three amounts are multiplied by the rate. With rate 2, the net 100,000
                // becomes 200,000.
                if (chkNgoaiTe.Checked)
                {
                    tienHang *= tyGia;
                    tienQD *= tyGia;
                    tienHang_QD *= tyGia;
                }


                if (chkXuatNhapKhau.Checked)
                {
                    thueXuatNK = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgr.Cells["THUEXUATNK"].Value.ToString()));
                    thueTTDB = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgr.Cells["THUETTDB"].Value.ToString()));
                    // NK tax is computed on tienHang; TTDB is computed on tienHang plus that NK
                    // tax. Example: tienHang 100, THUEXUATNK 10, THUETTDB 20 give NK 10 and TTDB
                    // (100 + 10) * 20 / 100 = 22.
                    thueXuatNK_NT = tienHang * thueXuatNK / 100;
                    thueTTDB_NT = (tienHang + tienHang * thueXuatNK / 100) * thueTTDB / 100;
                    dgr.Cells["TIENTHUENK"].Value = tinhtongCellReadOnly(thueXuatNK_NT);
                    dgr.Cells["TIEN_TTTDB"].Value = tinhtongCellReadOnly(thueTTDB_NT);
                }


                decimal tyleCK = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgr.Cells["TYLE_CK"].Value.ToString()));
                // The discount is taken on the net, converted amount, not on tienHang. Example:
                // 100,000 with TYLE_CK 2 gives 2,000.
                tienCK = tienQD * tyleCK / 100;



                dgr.Cells["TIEN_CK"].Value = tinhtongCellReadOnly(tienQD * tyleCK / 100);
                dgr.Cells["TIEN_HANG"].Value = tinhtongCellReadOnly(tienHang);

                decimal cPhiKhac = IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(dgr.Cells["CPHI_KHAC"].Value.ToString()));

                // TinhThue runs for this row after TIEN_HANG, TIEN_CK and the NK/TTDB cells have
                // been written.
                TinhThue(dgrChiTiet, dgr.Index, 0);

                // tienQD and tienHang_QD hold the same value at this point, so both branches
                // produce the same sum. Only the target cell differs: TIEN_VON for 'N', TIEN_BAN
                // otherwise. Example: 100,000 + 10,000 + 22,000 + CPHI_KHAC 5,000 - 2,000 =
                // 135,000.
                if (NHAP_XUAT == 'N')
                {
                    tienQD = tienQD + thueXuatNK_NT + thueTTDB_NT + cPhiKhac - tienCK;
                    dgr.Cells["TIEN_VON"].Value = tinhtongCellReadOnly(tienQD);

                }
                else
                {

                    tienHang_QD = tienHang_QD + thueXuatNK_NT + thueTTDB_NT + cPhiKhac - tienCK;
                    dgr.Cells["TIEN_BAN"].Value = tinhtongCellReadOnly(tienHang_QD);

                }
            }
            TinhTong();
        }


        /// <summary>
        /// Reacts only when the changed column is one of the eighteen account columns, and
        /// hande_CellValueChanged_CbbTK_NO_CO lets callers suppress it. It rebuilds _cboDTTH from
        /// all non-blank account codes in the row, then clears MA_DTTH if its current value is not
        /// in the new list.
        /// </summary>
        private void dgrChiTiet_CellValueChanged_CbbTK_NO_CO(object sender, DataGridViewCellEventArgs e)
        {
            if (hande_CellValueChanged_CbbTK_NO_CO)
                return;
            IFS2008_DataGridView dgrThis = sender as IFS2008_DataGridView;
            DataGridViewRow dgrRow = dgrThis.Rows[e.RowIndex];


            string[] arrColumn = new[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK","TKNO_VAT", "TKCO_VAT",
                "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
            foreach (string item in arrColumn)
            {
                // The outer loop only tests membership of the edited column; both branches below
                // break, so the rebuild runs at most once per event.
                if (item == dgrThis.Columns[e.ColumnIndex].Name)
                {
                    string inputStr = "";
                    foreach (string item2 in arrColumn)
                    {
                        object ma_tk = dgrRow.Cells[item2].Value;
                        if (ma_tk.ToString().Trim().Length > 0)
                        {
                            // Codes are trimmed and comma-joined. For example, cells "131" and "
                            // 5111 " give "131,5111," before the trailing comma is removed.
                            inputStr += ma_tk.ToString().Trim() + ",";
                        }
                    }
                    // If every account cell is blank, an empty string is passed to
                    // getDatatableDTTH_ByMA_TK.
                    if (inputStr.Length > 0)
                        inputStr = inputStr.Remove(inputStr.Length - 1);

                    _cboDTTH.dataTable = getDatatableDTTH_ByMA_TK(inputStr);
                    if (!_cboDTTH.checkValue(dgrThis.Rows[e.RowIndex].Cells["MA_DTTH"].Value.ToString()))
                    {
                        dgrThis.Rows[e.RowIndex].Cells["MA_DTTH"].Value = DBNull.Value;//Set null when MA_DTTH is not found
                        break;
                    }
                    else
                        break;
                }
            }
        }

        /// <summary>
        /// Performs the same rebuild whenever the user enters the MA_DTTH cell, so its dropdown
        /// reflects the row's current account codes even if no account cell changed. The header row
        /// (index -1) is ignored.
        /// </summary>
        private void dgrChiTiet_CellEnter_ColumnMA_DTTH(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
                return;
            if (dgrChiTiet.Columns[e.ColumnIndex].Name == "MA_DTTH")
            {


                string[] arrColumn = new[] { "TKNO_TVON", "TKCO_TVON", "TKNO_TBAN", "TKCO_TBAN", "TKNO_TNK", "TKCO_TNK","TKNO_VAT", "TKCO_VAT",
                "TKNO_TTTDB", "TKCO_TTTDB", "TKNO_CK", "TKCO_CK", "TKNO_GGIA", "TKCO_GGIA", "TKNO_LPHI", "TKCO_LPHI", "TKNO_CPHI", "TKCO_CPHI" };
                DataGridViewRow dgrRow = dgrChiTiet.Rows[e.RowIndex];
                string inputStr = "";
                foreach (string item2 in arrColumn)
                {
                    object ma_tk = dgrRow.Cells[item2].Value;
                    if (ma_tk.ToString().Trim().Length > 0)
                    {
                        inputStr += ma_tk.ToString().Trim() + ",";
                    }
                }
                if (inputStr.Length > 0)
                    inputStr = inputStr.Remove(inputStr.Length - 1);

                _cboDTTH.dataTable = getDatatableDTTH_ByMA_TK(inputStr);
                if (!_cboDTTH.checkValue(dgrChiTiet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()))
                {
                    dgrChiTiet.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = DBNull.Value;//Set null when MA_DTTH is not found
                }
            }
        }

        /// <summary>
        /// Returns without doing anything when the grid's bound table has no rows. Otherwise it
        /// fills a DataRPTIFS with a copy of the detail rows plus header parameters and shows a
        /// print form non-modally as an MDI child, so the method returns while that form stays
        /// open.
        /// </summary>
        private void InPhieu(string strFileRPT)
        {
            if ((dgrChiTiet.DataSource as DataTable).Rows.Count == 0)
                return;
            this.Cursor = Cursors.WaitCursor;
            DataRPTIFS dataRPT = new DataRPTIFS();
            dataRPT.FileNameRPT = strFileRPT;
            DataTable dataTablePrint = null;

            DataTable dtTableDTPN = null;
            DataTable dataTableHangHoa = null;
            string loaiCT = cbbLoaiCT.Text;
            // ht goes to the print form as _param. Dictionary.Add throws on a repeated key, which
            // is why LIDO is added to ht only on the export path.
            Dictionary<string, object> ht = new Dictionary<string, object>();

            dataTablePrint = ((dgrChiTiet.DataSource as DataTable));
            // Pending edits on the grid's own bound table are committed before it is copied. The
            // decimal conversion below works on the copy, so the grid's table keeps its columns
            // unchanged.
            dataTablePrint.AcceptChanges();
            dataTableHangHoa = ((dgrChiTiet.DataSource as DataTable)).Copy();

            dataRPT.ConvertToDecimal(ref dataTableHangHoa, new[] {  "THANH_TIEN" ,"TIEN_HANG", "TIEN_VON","TIEN_BAN", "SO_LUONG"
        ,"DON_GIA1", "GIA_VON", "DGIA_VON"});

            #region "Khoi Tao tham Bien"
            // Only the first row of the looked-up record is used, and DBNull becomes "". When
            // nothing is found, the five keys are still added with empty strings, so the report
            // always receives them.
            dtTableDTPN = getDataIFS.GetDTPhapNhan(cbbDTPhapNhan.Text);
            if (dtTableDTPN.Rows.Count > 0)
            {
                ht.Add("NGUOINHANHANG", dtTableDTPN.Rows[0]["TEN_DTPN"] == DBNull.Value ? "" : dtTableDTPN.Rows[0]["TEN_DTPN"].ToString());
                ht.Add("DIACHINGUOINHAN", dtTableDTPN.Rows[0]["DIA_CHI"] == DBNull.Value ? "" : dtTableDTPN.Rows[0]["DIA_CHI"].ToString());
                ht.Add("MA_DTPN", dtTableDTPN.Rows[0]["MA_DTPN"] == DBNull.Value ? "" : dtTableDTPN.Rows[0]["MA_DTPN"].ToString());
                ht.Add("SoDienThoai", dtTableDTPN.Rows[0]["DIEN_THOAI"] == DBNull.Value ? "" : dtTableDTPN.Rows[0]["DIEN_THOAI"].ToString());
                ht.Add("MaSoThueVAT", dtTableDTPN.Rows[0]["MASO_VAT"] == DBNull.Value ? "" : dtTableDTPN.Rows[0]["MASO_VAT"].ToString());
            }
            else
            {
                ht.Add("NGUOINHANHANG", "");
                ht.Add("DIACHINGUOINHAN", "");
                ht.Add("MA_DTPN", "");
                ht.Add("SoDienThoai", "");
                ht.Add("MaSoThueVAT", "");
            }
            ht.Add("MA_KHO", cbbKho.Text);
            ht.Add("TENKHONHAP", cbbKho.col2ListviewValue == null ? "" : cbbKho.col2ListviewValue);

            // Quotes in the MA_KHO text are doubled for the filter; DIADIEMNHAP is the first row's
            // DIA_CHI, or "" when no warehouse row matches.
            DataTable dtKho = getDataIFS.GetTable("DM_KHO", "\"MA_KHO\" = '" + cbbKho.Text.Replace("'", "''") + "'", new[] { "DIA_CHI" });
            string diaDiemNhap = "";
            if (dtKho.Rows.Count > 0)
                diaDiemNhap = dtKho.Rows[0]["DIA_CHI"].ToString();
            ht.Add("DIADIEMNHAP", diaDiemNhap);
            ht.Add("SOTIENCHU", txtTongTienHang.TextBoxNumber.Value);
            #endregion

            dataRPT.Params.Add("NGAYKY", new System.DateTime(1970, 1, 1));
            dataRPT.DataTableDetail = dataTableHangHoa;
            dataRPT.Params.Add("SDungNgonNhuMB", true);
            dataRPT.Params.Add("SO_CTU", txtSoPhieuXuat.Text);
            dataRPT.Params.Add("LIDO", txtDienGiai.Text);
            dataRPT.Params.Add("USER_FULLNAME", getDataIFS.GetFullName(frmParent.m_strUserID));
            dataRPT.Params.Add("THUKHO", "");
            dataRPT.Params.Add("NUMBER_SEPARATOR", frmParent.m_strSepaNumber);
            dataRPT.Params.Add("DECIMAL_SYMBOL", frmParent.m_strDecimal);
            dataRPT.Params.Add("NGAYXUATNHAP", txtNgayNhapXuat.GetValueDefaul());
            // Every column of the first unit row is passed to ParamsHT as a string, keyed by its
            // column name.
            DataTable tableDonVi = GetDonVi(frmParent.m_strConDBSYS, frmParent.m_strMaDV);
            if (tableDonVi.Rows.Count > 0)
            {
                for (int j = 0; j < tableDonVi.Columns.Count; j++)
                    dataRPT.ParamsHT.Add(tableDonVi.Columns[j].ColumnName, tableDonVi.Rows[0][j].ToString());
            }

            this.Cursor = Cursors.Default;
            // On the 'N' path the report gets empty NO/CO values. On the other path NO and CO are
            // built from the distinct TKNO_TVON and TKCO_TVON values of the detail copy.
            if (NHAP_XUAT == 'N')
            {
                frmInBS_NHH printForm = new frmInBS_NHH(true);
                printForm.isDonGiaNgoaiTe = chkNgoaiTe.Checked;

                dataRPT.Params.Add("NO", "");
                dataRPT.Params.Add("CO", "");
                printForm._dataRPT = dataRPT;
                printForm._param = ht;
                printForm.frmParentDM = ParentForm;
                printForm.MdiParent = ParentForm;
                printForm.Show();
            }
            else
            {
                frmInBS_XHH printForm = new frmInBS_XHH();
                printForm.isDonGiaNgoaiTe = chkNgoaiTe.Checked;
                Dictionary<string, ArrayList> dic = UtilVTHH.getDistinctItemInDataTable(dataRPT.DataTableDetail, "TKNO_TVON", "TKCO_TVON");
                dataRPT.Params.Add("NO", UtilVTHH.GetStringDistinctItem(dic, "TKNO_TVON"));
                dataRPT.Params.Add("CO", UtilVTHH.GetStringDistinctItem(dic, "TKCO_TVON"));
                printForm._dataRPT = dataRPT;
                ht.Add("LIDO", txtDienGiai.Text);
                printForm._param = ht;
                printForm.frmParentDM = ParentForm;
                printForm.MdiParent = ParentForm;
                printForm.Show();
            }

        }


        /// <summary>
        /// Chooses the report by LoaiCTU: VT1 and VT2 print PhieuNhapKho.rpt, while VT3, VT4 and
        /// VT5 print PhieuXuatKho.rpt. Any other code prints nothing.
        /// </summary>
        private void InPhieu()
        {
            if ((dgrChiTiet.DataSource as DataTable).Rows.Count == 0)
                return;
            switch (LoaiCTU)
            {
                case "VT1":
                case "VT2":
                    InPhieu("\\RPT\\VTHH\\PhieuNhapKho.rpt");
                    break;
                case "VT4":
                case "VT5":
                case "VT3":
                    InPhieu("\\RPT\\VTHH\\PhieuXuatKho.rpt");
                    break;
            }

        }

        /// <summary>
        /// Returns true when at least one row of tableName has columnName equal to newKey. In
        /// update mode, rows still holding oldKey are excluded, so renaming "A" to "B" reports only
        /// other rows already using "B". Both keys have quotes and backslashes doubled before being
        /// placed in the SQL.
        /// </summary>
        private bool IsExits(string tableName, string columnName, object oldKey, object newKey, bool isUpdate)
        {
            bool kq = false;
            string sql = "";
            if (oldKey != null)
                oldKey = oldKey.ToString().Replace("'", "''").Replace("\\", "\\\\");
            newKey = newKey.ToString().Replace("'", "''").Replace("\\", "\\\\");
            if (isUpdate)
                sql = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" ='" + newKey + "' and  \"" + columnName + "\" <>'" + oldKey + "'";
            else
                sql = "Select \"" + columnName + "\" FROM \"" + tableName + "\" WHERE \"" + columnName + "\" ='" + newKey + "'";

            DataSet ds = m_getData.GetDataSetBySql(sql);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                kq = true;
            }
            return kq;
        }

        /// <summary>
        /// Counts CTU_NXHH rows for the form's LoaiCTU and the given number. Only an exact "0"
        /// result returns false; any other string returns true.
        /// </summary>
        private bool IsExitsSO_CTU(object maCTU, string soCTU)
        {
            soCTU = soCTU.Replace("'", "''");

            string sql = "select COUNT(*) from \"CTU_NXHH\" WHERE \"MA_CTU\" = '" + LoaiCTU + "' AND \"SO_CTU\" = '" + soCTU + "'";

            string so = m_getData.GetDataAsString(sql);
            if (so == "0")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Draws a non-negative random int from a new Random and redraws until no CTU_NXHH row has
        /// it as PR_KEY, then returns it as text. Each draw costs one query.
        /// </summary>
        private string CreateKEY()
        {
            Random r = new Random();
            int key = r.Next();
            bool flag = IsExits("CTU_NXHH", "PR_KEY", "", key.ToString(), false);
            while (flag)
            {
                key = r.Next();
                flag = IsExits("CTU_NXHH", "PR_KEY", "", key.ToString(), false);
            }
            return key.ToString();
        }
        /// <summary>
        /// Builds a list-view combo over dt and attaches it to colName's column; a null table
        /// attaches nothing. colName must be at least five characters long, because Substring(0, 5)
        /// throws on shorter names.
        /// </summary>
        private void AddCboToDataGridView(IFS2008_DataGridView dataGrid, string colName, DataTable dt)
        {
            if (dt == null)
                return;
            IFS2008_cbbListview cbo = new IFS2008_cbbListview();
            cbo.EnterTab = true;

            //Do rộng của cột danh mục trên lưới
            cbo.listviewColWidth1 = 90;
            //Độ rộng của danh mục
            cbo.listviewWidth = 300;
            cbo.dataTable = dt;
            string formName = "";

            string nameControl = "";
            // MA_ columns derive their form name from the text after the first underscore; for
            // example, MA_KHO gives frmDM_KHO and control name cbbGrid_MA_KHO.
            if (colName.Substring(0, 3) == "MA_")
            {
                formName = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                nameControl = "cbbGrid_" + colName;
            }

            // Account columns use frmDM_TK with search only, no openForm, and return early, so
            // none of the rules below apply to them.
            if (colName.Substring(0, 5) == "TKNO_" || colName.Substring(0, 5) == "TKCO_")
            {
                formName = "frmDM_TK";
                nameControl = "cbbGrid_DM_TK_" + colName;
                cbo.FormName = formName;
                cbo.kpFunc = OpenFrmSearch;
                cbo.Name = nameControl;
                cbo.gotFocusDelegate += cbbListView_TimKiem_GotFocus;
                cbo.lostFocusDelegate += cbbListView_TimKiem_LostFocus;
                dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
                return;
            }
            if (colName == "MA_VTU")
            {
                cbo.EnterTab = false;
                formName = "frmDM_HANGHOA";
            }
            // MA_DVT and DGIA_VON skip the branch below, so their combos are attached with only
            // the settings made above.
            if (colName == "MA_DVT")
            {
                formName = "frmDM_HANGHOA";
                nameControl = "cbbGrid_DVT";
            }
            else if (colName != "DGIA_VON")
            {
                // These three columns get search and its focus handlers but no openForm. Every
                // other column also gets openForm and the label focus handlers.
                if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_KMCP")
                {
                    cbo.FormName = formName;
                    cbo.kpFunc = OpenFrmSearch;
                    cbo.Name = nameControl;
                    cbo.gotFocusDelegate += cbbListView_TimKiem_GotFocus;
                    cbo.lostFocusDelegate += cbbListView_TimKiem_LostFocus;
                }
                else
                {
                    cbo.FormName = formName;
                    cbo.openForm = OpenFrmDM;
                    cbo.kpFunc = OpenFrmSearch;
                    cbo.Name = nameControl;
                    cbo.gotFocusDelegate += cbbListViewLabel_GotFocus;
                    cbo.lostFocusDelegate += cbbListViewLabel_LostFocus;
                }
            }

            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }
        /// <summary>
        /// Reuses the caller's combo, or creates one and returns it through ref so the caller keeps
        /// a reference. Unlike the other overload, it has no TKNO_/TKCO_ branch and keeps EnterTab
        /// true for MA_VTU. For MA_CHUONG, MA_LOAIKHOAN and MA_KMCP it does not set FormName.
        /// </summary>
        private void AddCboToDataGridView(IFS2008_DataGridView dataGrid, string colName, ref IFS2008_cbbListview cbo, DataTable dt)
        {
            if (dt == null)
                return;
            if (cbo == null)
                cbo= new IFS2008_cbbListview();
            cbo.EnterTab = true;

            //Do rộng của cột danh mục trên lưới
            cbo.listviewColWidth1 = 90;
            //Độ rộng của danh mục
            cbo.listviewWidth = 300;
            cbo.dataTable = dt;
            string formName = "";

            string nameControl = "";
            if (colName.Substring(0, 3) == "MA_")
            {
                formName = "frmDM_" + colName.Substring(colName.IndexOf('_') + 1);
                nameControl = "cbbGrid_" + colName;
            }

            if (colName == "MA_VTU")
            {
                formName = "frmDM_HANGHOA";
            }
            if (colName == "MA_DVT")
            {
                formName = "frmDM_HANGHOA";
                nameControl = "cbbGrid_DVT";
            }
            else if (colName != "DGIA_VON")
            {
                if (colName == "MA_CHUONG" || colName == "MA_LOAIKHOAN" || colName == "MA_KMCP")
                {
                    cbo.kpFunc = OpenFrmSearch;
                    cbo.Name = nameControl;
                    cbo.gotFocusDelegate += cbbListView_TimKiem_GotFocus;
                    cbo.lostFocusDelegate += cbbListView_TimKiem_LostFocus;
                }
                else
                {
                    cbo.FormName = formName;
                    cbo.openForm = OpenFrmDM;
                    cbo.kpFunc = OpenFrmSearch;
                    cbo.Name = nameControl;
                    cbo.gotFocusDelegate += cbbListViewLabel_GotFocus;
                    cbo.lostFocusDelegate += cbbListViewLabel_LostFocus;
                }
            }

            dataGrid.addComboboxListview(dataGrid.Columns[colName].Index, cbo);
        }

        /// <summary>
        /// Stores defaultValue for null or DBNull. Otherwise it strips number separators and stores
        /// a decimal, so "1,250.5" is stored as 1250.5 under the default separators. Hashtable.Add
        /// throws if the key is already present.
        /// </summary>
        private void AddDecimalValueToHashtable(Hashtable htb, string key, object value, object defaultValue)
        {
            if (value == null || value == DBNull.Value)
                htb.Add(key, defaultValue);
            else
                htb.Add(key, IFS.ConvertIFS.ToDecimal(CUtil.removeSepaNumber(value.ToString())));
        }

        /// <summary>
        /// Sets LASTID on the LIST_ID row matching tableName and keyName, using the form's
        /// connection and transaction passed by ref, so the change commits or rolls back with the
        /// caller's transaction. The result mirrors m_updateData.Update.
        /// </summary>
        private bool UpdateLIST_ID(string tableName, string keyName, int lastID)
        {
            string nameTable = "LIST_ID";
        
            string sqlWhere = "\"TABLES\" = '" + tableName + "' and \"FIELD_NAME\" = '" + keyName + "'";
            Hashtable htbUpdate = new Hashtable();
            htbUpdate.Add("LASTID", lastID);
            if (m_updateData.Update(nameTable, htbUpdate, sqlWhere, connection, ref transaction))
                return true;
            else
                return false;
        }

        private void txtMA_CheckOnkeyTabSender(object Sender, Keys keyData)
        {
            // The sender is remembered in m_txtMAcurrent before any check, so the search form
            // opened below acts on this box.
            m_txtMAcurrent = (IFS2008_TextBox)Sender;

            if (keyData == Keys.Tab)
            {
                GetDM_MAUHDON();
                // On Tab, text that matches no MA_MAUHDON row in the loaded table opens the search
                // form instead of accepting the value. Quotes are doubled for the filter.
                if (GetDM_MAUHDON().Select("MA_MAUHDON = '" + m_txtMAcurrent.Text.Replace("'", "''") + "'").Length == 0)
                    OpenFrmSearch(Sender);
            }
        }

        /// <summary>
        /// Points the header lookups at OpenFrmDM and OpenFrmSearch. The FormName set on txtSoCTGS
        /// is what lets OpenFrmDM recognise it and clear dtTableCTGS.
        /// </summary>
        private void SetEventForCbb()
        {
            txtSoCTGS.FormName = "frmDM_CTGS";
            cbbDTPhapNhan.openForm = OpenFrmDM;
            cbbPTNX.openForm = OpenFrmDM;
            cbbMaNTE.openForm = OpenFrmDM;
            cbbKho.openForm = OpenFrmDM;
            txtSoCTGS.openForm = OpenFrmDM;
            txtMA_MAUHDON.openForm = OpenFrmDM;
            cbbPTNX.kpFunc = OpenFrmSearch;
            cbbDTPhapNhan.kpFunc = OpenFrmSearch;
            cbbMaNTE.kpFunc = OpenFrmSearch;
            cbbKho.kpFunc = OpenFrmSearch;
            txtSoCTGS.kpFunc = OpenFrmSearch;
            txtMA_MAUHDON.kpFunc = OpenFrmSearch;
        }

        /// <summary>
        /// Reads the form name and key from the sender by exact type; a read-only IFS2008_TextBox
        /// returns without opening anything. It opens the category form, passes the key to
        /// DM_DelegateJump when one is set, then routes values chosen there back to this form.
        /// Exceptions are passed to ExceptionHandler.Process.
        /// </summary>
        private void OpenFrmDM(object sender, string strFormName)
        {
            try
            {
                string strFrmName = "";
                string primaryKey = "";
                if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview_Label))
                {
                    IFS2008_Controls.IFS2008_cbbListview_Label obj = (IFS2008_Controls.IFS2008_cbbListview_Label)sender;
                    strFrmName = obj.FormName;
                    primaryKey = obj.Text.Trim();
                }
                if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_cbbListview))
                {
                    IFS2008_Controls.IFS2008_cbbListview obj = (IFS2008_Controls.IFS2008_cbbListview)sender;
                    strFrmName = obj.FormName;
                    primaryKey = obj.Text.Trim();
                }
                else if (sender.GetType() == typeof(IFS2008_Controls.IFS2008_TextBox))
                {
                    IFS2008_Controls.IFS2008_TextBox obj = (IFS2008_Controls.IFS2008_TextBox)sender;
                    if (obj.ReadOnly)
                        return;
                    strFrmName = obj.FormName;
                    primaryKey = obj.Text.Trim();
                    if (obj.FormName == "frmDM_CTGS")
                        dtTableCTGS = null;
                }

                // Senders whose FormName is frmDM_NTE open frmDM_TTE instead.
                if (strFrmName == "frmDM_NTE")
                    strFrmName = "frmDM_TTE";
                DANHMUC.frmDANHMUC_Parent.OpenFormByName(strFrmName, this.ParentForm, sender);

                if (DANHMUC.frmDANHMUC_Parent.DM_DelegateJump != null)
                {
                    DANHMUC.frmDANHMUC_Parent.DM_DelegateJump(sender, primaryKey);
                }

                // These are static, so each call replaces the handlers left by whichever form
                // called last.
                IFS2008_DataGridView.Setvalue = setTextForCbb;
                DANHMUC.frmDANHMUC_Parent.DM_Delegate = setDataForCbb;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Process(ex);
            }

        }
        #endregion

    }
}
