/*
 * Sets up and runs the detail grid dgrChiTiet of a stock issue/transfer voucher. dgrChiTiet_Format
 * hides and styles columns, sets the number rules and attaches lookup combos. It passes _cboDVT
 * and _cboGiaDichDanh by ref so that later handlers can swap their dataTable for the current item.
 * The cell events keep SO_LUONG1 as the quantity in the item's base unit, using the QUYDOI factor
 * of the chosen unit. They block quantities above stock, recompute the cost amounts from DGIA_VON
 * and rerun DinhKhoanTuDong. Most handlers return early while _isBindingSource is set, and
 * CellEndEdit relies on _currentCellValue captured in CellBeginEdit.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IFS;
using IFS.Data;
using IFS2008_Controls;
using System.Data.SqlClient;
using IFS2008_Util;

namespace VTHH
{
    public partial class frmXuatChuyenKho : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// One-time grid setup; the hide calls run before the SUDUNG_CLK / SUDUNG_PBAN lines, so
        /// those flags decide the final visibility of MA_CHUONG, MA_LOAIKHOAN and MA_PBAN.
        /// </summary>
        private void dgrChiTiet_Format()
        {
            // Swapping the template caps typed lot codes at 21 characters for cells created from
            // this template afterwards.
            this.dgrChiTiet.Columns["MA_LOHANG"].CellTemplate = new DataGridViewTextBoxCell() { MaxInputLength = 21 };
            // Puts the show/hide button column at the position that CPHI_KHAC holds in the column
            // collection (its Index, not its DisplayIndex); CPHI_KHAC itself is hidden just below.
            this.dgrChiTiet.Columns["nutAnHien"].DisplayIndex = this.dgrChiTiet.Columns["CPHI_KHAC"].Index;
            // The gray background marks GIA_VON as a computed value; it is filled with a formatted
            // string from tinhtongCellReadOnly.
            this.dgrChiTiet.Columns["GIA_VON"].DefaultCellStyle = new DataGridViewCellStyle() { BackColor = Color.LightGray, Alignment = DataGridViewContentAlignment.MiddleRight };
            dgrChiTiet.Columns["TEN_VTU"].DefaultCellStyle = new DataGridViewCellStyle() { BackColor = Color.LightGray };
            // Hides the keys, the second-unit columns and the amount/tax columns; THANH_TIEN,
            // TIEN_HANG and TIEN_VON stay hidden but are still written by the edit handlers.
            VisibleColumnsDataGridView(dgrChiTiet, false, "FR_KEY", "PR_KEY", "MA_DVT1", "MA_DVT2", "SO_LUONG1", "SO_LUONG2"
                                                , "DON_GIA1","TIEN_HANG","THANH_TIEN"
                                                , "TIEN_VON", "TIEN_BAN",

                                                 "TYLE_CK", "TIEN_CK", 

                                                 "THUEXUATNK", "TIENTHUENK", 

                                                 "THUETTDB", "TIEN_TTTDB", 

                                                 "MA_THUE", "TIEN_THUE",
            
                                                 "CPHI_KHAC", "MA_KMCP", "MA_CPXD",

                                                 "MA_CHUONG", "MA_PBAN", "MA_LOAIKHOAN","MA_NVON");

            this.dgrChiTiet.Columns["TIEN_LPHI"].Visible = false;

            this.dgrChiTiet.Columns["TIEN_GGIA"].Visible = false;

            this.dgrChiTiet.Columns["TKNO_GGIA"].Visible = false;
            this.dgrChiTiet.Columns["TKCO_GGIA"].Visible = false;

            this.dgrChiTiet.Columns["TKNO_TNK"].Visible = false;
            this.dgrChiTiet.Columns["TKCO_TNK"].Visible = false;

            this.dgrChiTiet.Columns["TKNO_TTTDB"].Visible = false;
            this.dgrChiTiet.Columns["TKCO_TTTDB"].Visible = false;

            // Runs after the bulk hide above, so SUDUNG_CLK overrides the hidden state of
            // MA_CHUONG set there.
            this.dgrChiTiet.Columns["MA_CHUONG"].Visible = SUDUNG_CLK;
            this.dgrChiTiet.Columns["MA_LOAIKHOAN"].Visible = SUDUNG_CLK;
            // Likewise re-shows MA_PBAN only when SUDUNG_PBAN is true.
            this.dgrChiTiet.Columns["MA_PBAN"].Visible = SUDUNG_PBAN;

            IFS.UtilIFS.VisibleColumnsDataGridView(dgrChiTiet, false, "TKNO_TBAN", "TKCO_TBAN",

                                                "TKNO_VAT", "TKCO_VAT",

                                                "TKNO_CK", "TKCO_CK",

                                                "TKNO_LPHI", "TKCO_LPHI",

                                                "TKNO_CPHI", "TKCO_CPHI");


            // Initial lock of the cost columns: always read-only for 'N'. Otherwise they are
            // editable only when _ChungPPT is set and _PPTinh is not Gia_dich_danh.
            // dgrChiTiet_CellEnter recomputes these locks each time a DGIA_VON cell is entered.
            if (NHAP_XUAT == 'N')
            {
                this.dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                this.dgrChiTiet.Columns["GIA_VON"].ReadOnly = true;
            }
            else
            {
                if (_ChungPPT)
                {
                    if (_PPTinh == (int)EPPTINH_GIA.Gia_dich_danh)
                    {
                        this.dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                        this.dgrChiTiet.Columns["GIA_VON"].ReadOnly = true;
                    }
                    else
                    {
                        this.dgrChiTiet.Columns["DGIA_VON"].ReadOnly = false;
                        this.dgrChiTiet.Columns["GIA_VON"].ReadOnly = false;
                    }
                }
                else
                {
                    this.dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                    this.dgrChiTiet.Columns["GIA_VON"].ReadOnly = true;
                }
            }

            // The account catalog is loaded once; each account column below gets its own Copy so
            // no two combos share one DataTable instance.
            DataTable tableCAT = getDataIFS.GetDM_TK();
            dgrChiTiet_ThietLapSoThapPhan();
            AnHienCotDinhKhoan();

            AddCboToDataGridView(dgrChiTiet, "MA_VTU", getDataIFS.GetDM_HHOA());
            // The unit combo starts with an empty table of MA_DVT plus a decimal QUYDOI factor.
            // Its rows are replaced per item in CellEnter and CellValueChanged, and QUYDOI is what
            // turns SO_LUONG into SO_LUONG1.
            DataTable dtTable_DVT = new DataTable(); dtTable_DVT.Columns.Add("MA_DVT"); dtTable_DVT.Columns.Add("QUYDOI", typeof(decimal));
            AddCboToDataGridView(this.dgrChiTiet, "MA_DVT", ref _cboDVT, dtTable_DVT);
            // Columns for the specific-identification price list: the unit cost DON_GIA1 and the
            // quantity on hand SL_TON.
            DataTable dtTable = new DataTable(); dtTable.Columns.Add("DON_GIA1", typeof(decimal)); dtTable.Columns.Add("SL_TON", typeof(decimal));
            // The price combo on DGIA_VON is only created when the form-level method is specific
            // identification; the handlers check _cboGiaDichDanh against null before using it.
            if (_PPTinh == (int)EPPTINH_GIA.Gia_dich_danh)
            {
                AddCboToDataGridView(this.dgrChiTiet, "DGIA_VON", ref _cboGiaDichDanh, dtTable);
            }
            AddCboToDataGridView(dgrChiTiet, "MA_DTTH", ref _cboDTTH, getDataIFS.GetDM_DTTH());
            AddCboToDataGridView(dgrChiTiet, "MA_PBAN", getDataIFS.GetDM_PBAN());
            AddCboToDataGridView(dgrChiTiet, "MA_CHUONG", getDataIFS.GetDM_CHUONG());
            AddCboToDataGridView(dgrChiTiet, "MA_LOAIKHOAN", getDataIFS.GetDM_LOAIKHOAN());
            AddCboToDataGridView(dgrChiTiet, "MA_NVU", getDataIFS.GetDM_NVU());

            // Each debit/credit account pair column gets a combo over a copy of the account
            // catalog.
            foreach (string colName in new string[] {
                                                "TKNO_TVON", "TKCO_TVON",

                                                "TKNO_TBAN", "TKCO_TBAN",

                                                "TKNO_TNK", "TKCO_TNK",

                                                "TKNO_VAT", "TKCO_VAT",

                                                "TKNO_TTTDB", "TKCO_TTTDB",

                                                "TKNO_CK", "TKCO_CK",

                                                "TKNO_GGIA", "TKCO_GGIA",

                                                "TKNO_LPHI", "TKCO_LPHI",

                                                "TKNO_CPHI", "TKCO_CPHI"})
            {
                AddCboToDataGridView(dgrChiTiet, colName, tableCAT.Copy());
            }

            // Turns off sorting on every column so header clicks cannot reorder the detail rows.
            foreach (DataGridViewColumn item in dgrChiTiet.Columns)
            {
                item.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        /// <summary>
        /// Configures the numeric editing control held in each column's cell template (m_ctr),
        /// which sets the input rules for SO_LUONG, DGIA_VON and GIA_VON.
        /// </summary>
        private void dgrChiTiet_ThietLapSoThapPhan()
        {
            #region SO_LUONG
            DataGridViewTextBoxNumberEditingControl ctrSO_LUONG = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["SO_LUONG"].CellTemplate).m_ctr;

            // Quantity uses two decimal places, the CHIN length limit, no negative values and no
            // message popups.
            ctrSO_LUONG.TypeTextBoxNumBer = TypeTextBox.TIEN_2SO_LE;
            ctrSO_LUONG._IsDecimal = true;
            ctrSO_LUONG._NumOfAfterDigitDecimal = ApterDecimal.HAI;
            ctrSO_LUONG._MaxLength = OverDecimal.CHIN;
            ctrSO_LUONG.IsShowMessage = false;
            ctrSO_LUONG.AllowSoAm = false;
            #endregion

            #region DGIA_VON
            DataGridViewTextBoxNumberEditingControl ctrDGIA_VON = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["DGIA_VON"].CellTemplate).m_ctr;

            // Unit cost is typed with four decimal places (TIEN_THAPPHAN_4SOLE) and the MUOI_BA
            // length limit.
            ctrDGIA_VON.MaxLengthDecimalTypeTexBoxNumber = 4;
            ctrDGIA_VON.TypeTextBoxNumBer = TypeTextBox.TIEN_THAPPHAN_4SOLE;
            ctrDGIA_VON._NumOfAfterDigitDecimal = ApterDecimal.HAI;
            ctrDGIA_VON._MaxLength = OverDecimal.MUOI_BA;
            ctrDGIA_VON.IsShowMessage = false;
            ctrDGIA_VON._IsDecimal = true;
            #endregion

            #region GIA_VON
            DataGridViewTextBoxNumberEditingControl ctrGIA_VON = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["GIA_VON"].CellTemplate).m_ctr;

            // Total cost uses two decimal places and the larger MUOI_BAY length limit.
            ctrGIA_VON.MaxLengthDecimalTypeTexBoxNumber = 2;
            ctrGIA_VON.TypeTextBoxNumBer = TypeTextBox.TIEN_THAPPHAN_2SOLE;
            ctrGIA_VON._NumOfAfterDigitDecimal = ApterDecimal.HAI;
            ctrGIA_VON._MaxLength = OverDecimal.MUOI_BAY;
            ctrGIA_VON.IsShowMessage = false;
            ctrGIA_VON._IsDecimal = true;
            #endregion
        }

        private void dgrChiTiet_Refresh()
        {
            
        }

        /// <summary>
        /// Stores the cell's value and position before editing; CellEndEdit compares the cell's
        /// value with _currentCellValue using == on object and skips the recalculation when they
        /// match.
        /// </summary>
        private void dgrChiTiet_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            _currentCellValue = (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            _intCurrentColumnIndex = e.ColumnIndex;
            _intCurrentRowIndex = e.RowIndex;
        }

        /// <summary>
        /// Stock check for SO_LUONG only. The entered quantity is converted to base units, and the
        /// edit is cancelled if this item's grid total would then exceed the stock of the issuing
        /// warehouse for year m_strNamBC.
        /// </summary>
        private void dgrChiTiet_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (this.dgrChiTiet.Columns[e.ColumnIndex].Name != "SO_LUONG") return;
            
            // Commits the pending edit before the row's cell values are read below.
            this.dgrChiTiet.EndEdit();
            DataRow[] arrDataRow = null;
            DataGridViewRow rowCurent = this.dgrChiTiet.Rows[e.RowIndex];
            decimal newCellValue = 0;

            // MA_DVT1 holds the item's base unit. If the chosen unit equals it, the quantity is
            // taken as is; otherwise it is multiplied by that unit's QUYDOI. If the unit is not in
            // the combo table, newCellValue stays 0.
            object newColValue = rowCurent.Cells["MA_DVT"].Value;
            object oldColValue = rowCurent.Cells["MA_DVT1"].Value;
            if (newColValue.ToString() == oldColValue.ToString())
            {
                newCellValue = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowCurent.Cells["SO_LUONG"].Value.ToString()));
            }
            else if (_cboDVT.dataTable != null)
            {
                arrDataRow = _cboDVT.dataTable.Select("MA_DVT = '" + newColValue.ToString().Replace("'", "''") + "'");

                if (arrDataRow.Length != 0)
                {
                    decimal conver = ConvertIFS.ToDecimal(arrDataRow[0]["QUYDOI"].ToString());

                    newCellValue = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowCurent.Cells["SO_LUONG"].Value.ToString())) * conver;
                }
                
            }
            object MA_VTU = this.dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
            // The warehouse is taken from the issuing-warehouse combo text, not from the row.
            object MA_KHO = cbbKhoXuat.Text;

            // This row's current base quantity, which is subtracted so the row is not counted
            // twice in the item total.
            decimal slCanXuat = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowCurent.Cells["SO_LUONG1"].Value.ToString()));
            
            TinhSoLuongTon(MA_VTU, MA_KHO, frmXuatChuyenKho.m_strNamBC);
            // Example: stock 10, item total 7 of which this row holds 3, new entry 2 boxes with
            // QUYDOI 5 gives 10; 7 - 3 + 10 = 17 > 10, so the edit is cancelled and the over-stock
            // message is shown.
            if ((TinhTong(this.dgrChiTiet, MA_VTU, "SO_LUONG1") - slCanXuat + newCellValue) > TinhSoLuongTon(MA_VTU, MA_KHO, frmXuatChuyenKho.m_strNamBC))
            {
                e.Cancel = true;
                alert.showDialog(MESSAGE_NHAP_QUA_SLTON, IFS2008_Controls.alertStyle.exclamation);
            }

            // Runs whether or not the check failed: while the grid has focus, the cell goes back
            // into edit mode with its text not selected.
            if (dgrChiTiet.Focused)
            {
                dgrChiTiet.BeginEdit(false);
            }
        }

        /// <summary>
        /// After a committed edit, recomputes SO_LUONG1 and the cost amounts for a SO_LUONG change.
        /// It is skipped during binding, for the header row, and when the cell still holds the
        /// value captured in CellBeginEdit.
        /// </summary>
        private void dgrChiTiet_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (_isBindingSource) return;
            if (e.RowIndex == -1) return;
            if (_currentCellValue == (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value) return;

            string colName = this.dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow rowCurent = this.dgrChiTiet.Rows[e.RowIndex];

            if (colName == "SO_LUONG")
            {
                if (_currentCellValue == (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value) return;
                decimal SL1 = 0;
                object newColValue = rowCurent.Cells["MA_DVT"].Value;
                object oldColValue = rowCurent.Cells["MA_DVT1"].Value;
                // Same unit conversion as in CellValidating. If the chosen unit has no row in the
                // combo table, SO_LUONG1 is left unchanged and SL1 stays 0, so the amounts below
                // become 0.
                if (newColValue.ToString() == oldColValue.ToString())
                {
                    decimal newValue = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowCurent.Cells["SO_LUONG"].Value.ToString()));
                    rowCurent.Cells["SO_LUONG1"].Value = newValue;
                    SL1 = newValue;
                }
                else if (_cboDVT.dataTable != null)
                {
                    DataRow[] arrDataRow = _cboDVT.dataTable.Select("MA_DVT = '" + newColValue.ToString().Replace("'", "''") + "'");
                    if (arrDataRow.Length != 0)
                    {
                        decimal conver = ConvertIFS.ToDecimal(arrDataRow[0]["QUYDOI"].ToString());

                        decimal newValue = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowCurent.Cells["SO_LUONG"].Value.ToString()));
                        rowCurent.Cells["SO_LUONG1"].Value = newValue * conver;
                        SL1 = newValue * conver;
                    }
                    
                }

                // With the cost columns hidden (a receipt voucher type), only the totals are
                // refreshed.
                if (!this.dgrChiTiet.Columns["DGIA_VON"].Visible)
                {
                    TinhTong();
                    return;
                }

                decimal SO_LUONG = 0, DON_GIA1 = 0, DGIA_VON = 0, THANH_TIEN = 0;

                SO_LUONG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowCurent.Cells["SO_LUONG"].Value.ToString()));
                DON_GIA1 = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowCurent.Cells["DON_GIA1"].Value.ToString()));
                DGIA_VON = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowCurent.Cells["DGIA_VON"].Value.ToString()));
                // Uses the base-unit quantity. Example: SO_LUONG 3 with QUYDOI 12 gives SL1 36;
                // with DGIA_VON 2.5, THANH_TIEN is 90.
                THANH_TIEN = SL1 * DGIA_VON;

                // The same amount is written to THANH_TIEN, TIEN_HANG and TIEN_VON, and as a
                // formatted string to GIA_VON.
                rowCurent.Cells["THANH_TIEN"].Value = THANH_TIEN;
                rowCurent.Cells["TIEN_HANG"].Value = THANH_TIEN;
                rowCurent.Cells["GIA_VON"].Value = tinhtongCellReadOnly(THANH_TIEN);
                rowCurent.Cells["TIEN_VON"].Value = THANH_TIEN;

                TinhTong();
                
            }
        }


        /// <summary>
        /// Prepares a cell when it is entered: loads the unit list or the specific-identification
        /// price list for the row's item, and resets the locks on the cost columns.
        /// </summary>
        private void dgrChiTiet_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1) return;

            string colName = this.dgrChiTiet.Columns[e.ColumnIndex].Name;

            #region MA_DVT
            //load bảng DVT theo mặc hàng
            if (colName == "MA_DVT")
            {
                object MA_VTU = this.dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
                // No unit list for the item clears the existing table's rows, keeping its columns
                // for the combo; otherwise the table is replaced.
                if(getDataIFS.GetDVT_From_DM_HHOA(MA_VTU) == null)
                {
                    _cboDVT.dataTable.Rows.Clear();
                }
                else
                {
                    _cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(MA_VTU);
                }
            }
            #endregion

            #region DGIA_VON
            if (colName == "DGIA_VON")
            {
                object MA_VTU = this.dgrChiTiet.Rows[e.RowIndex].Cells["MA_VTU"].Value;
                // Reads the item's own pricing method; PPTinh stays -1 when the item code is not
                // found, so the price lookup below is skipped.
                DataTable tblHangHoa = getDataIFS.DM_HHOA_Get_By_MA_VTU(MA_VTU, new string[] { "PPTINH_GIA" });
                int PPTinh = -1;
                if (tblHangHoa.Rows.Count > 0)
                    PPTinh = ConvertIFS.ToInt32(tblHangHoa.Rows[0]["PPTINH_GIA"]);

                if (NHAP_XUAT != 'N')
                {
                    // The price list is loaded only for items using specific identification, and
                    // only if the price combo was created in dgrChiTiet_Format.
                    if (PPTinh == (int)EPPTINH_GIA.Gia_dich_danh && _cboGiaDichDanh != null)
                    {
                        if (cbbKhoXuat.Text.Length > 0 && cbbKhoXuat.IsValidate)
                        {
                            int NAM = ConvertIFS.ToInt32(frmXuatChuyenKho.m_strNamBC);
                            object MA_KHO = cbbKhoXuat.Text;
                            DateTime NGAY_CT = txtNgayNhapXuat.Date_DatabaseType;

                            // Price rows come from the report year, item, issuing warehouse,
                            // method and voucher date. With no rows or no valid warehouse, the
                            // list is emptied and DGIA_VON on the current row is set to 0.
                            DataTable tblDonGia = getDataIFS.GetGiaDichDanh(NAM, MA_VTU, MA_KHO, PPTinh, NGAY_CT);

                            if (tblDonGia.Rows.Count == 0)
                            {
                                _cboGiaDichDanh.dataTable.Rows.Clear();
                                this.dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                            }
                            else
                            {
                                _cboGiaDichDanh.dataTable = tblDonGia;
                            }
                        }
                        else
                        {
                            _cboGiaDichDanh.dataTable.Rows.Clear();
                            this.dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                        }
                    }
                }

                if (NHAP_XUAT != 'N')
                {
                    if (_ChungPPT)
                    {
                        if (_PPTinh == (int)EPPTINH_GIA.Gia_dich_danh)
                        {
                            this.dgrChiTiet.Columns["DGIA_VON"].ReadOnly = false;
                        }
                        else
                        {
                            dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                        }
                    }
                    else
                    {
                        this.dgrChiTiet.Columns["DGIA_VON"].ReadOnly = false;
                    }

                    // This check runs last and decides the final lock: the cost columns are
                    // editable when chkSUAGIAVON is checked or the form-level method is specific
                    // identification, and read-only otherwise.
                    if (chkSUAGIAVON.Checked || _PPTinh == (int)EPPTINH_GIA.Gia_dich_danh)
                    {
                        this.dgrChiTiet.Columns["DGIA_VON"].ReadOnly = false;
                        this.dgrChiTiet.Columns["GIA_VON"].ReadOnly = false;
                    }
                    else
                    {
                        this.dgrChiTiet.Columns["DGIA_VON"].ReadOnly = true;
                        this.dgrChiTiet.Columns["GIA_VON"].ReadOnly = true;
                    }

                }
            }
            #endregion

            #region MA_DTTH
            // Called for every entered cell, not only MA_DTTH.
            this.dgrChiTiet_CellEnter_ColumnMA_DTTH(sender, e);
            #endregion

            #region TEN_VTU
            try
            {
                dgrChiTiet.Columns.Contains("TEN_VTU");
            }
            catch (Exception  ex)
            {
                IFS.ExceptionHandler.Process(ex);
            }

            #endregion
        }

        /// <summary>
        /// Sets ReadOnly to b on each listed column; names that are not in the grid are skipped
        /// without error.
        /// </summary>
        private void ReadOnlyColumns(IFS2008_DataGridView sender, bool b, params string[] colName)
        {
            foreach (string strColName in colName)
            {
                if (sender.Columns.Contains(strColName))
                {
                    sender.Columns[strColName].ReadOnly = b;
                }
            }
        }

        private void dgrChiTiet_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
    
        }

        /// <summary>
        /// Reacts to any value change: refreshes item data, base quantity or amounts per column,
        /// then always reruns automatic account posting for the changed cell.
        /// </summary>
        private void dgrChiTiet_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_isBindingSource) return;
            if (e.RowIndex == -1) return;

            string colName = this.dgrChiTiet.Columns[e.ColumnIndex].Name;
            DataGridViewRow rowCurent = this.dgrChiTiet.Rows[e.RowIndex];
            decimal newCellValue = 0;
            DataRow[] arrRows = null;

            switch (colName)
            {
                #region MA_VTU
                case "MA_VTU":
                    // A new item reloads its unit list, sets both the chosen unit and the base
                    // unit MA_DVT1 to the item's default unit, and fills TEN_VTU. If the item is
                    // not found, these cells keep their old values.
                    object MA_VTU = rowCurent.Cells["MA_VTU"].Value;
                    if(getDataIFS.GetDVT_From_DM_HHOA(MA_VTU) == null)
                    {
                        _cboDVT.dataTable.Rows.Clear();
                    }
                    else
                    {
                        _cboDVT.dataTable = getDataIFS.GetDVT_From_DM_HHOA(MA_VTU);
                    }
                    
                    DataTable tblFindVTU = getDataIFS.DM_HHOA_Get_By_MA_VTU(MA_VTU, new string[] { "MA_DVT", "TEN_VTU", "PPTINH_GIA" });
                    int PPTinh = -1;
                    if (tblFindVTU.Rows.Count > 0)
                    {
                        rowCurent.Cells["MA_DVT"].Value = tblFindVTU.Rows[0]["MA_DVT"];
                        rowCurent.Cells["MA_DVT1"].Value = tblFindVTU.Rows[0]["MA_DVT"];
                        rowCurent.Cells["TEN_VTU"].Value = tblFindVTU.Rows[0]["TEN_VTU"];
                        PPTinh = ConvertIFS.ToInt32(tblFindVTU.Rows[0]["PPTINH_GIA"]);
                    }

                    if (NHAP_XUAT != 'N')
                    {
                        // For issue vouchers the price list is reloaded as in CellEnter; here the
                        // item's method is passed to the query without first checking that it is
                        // specific identification.
                        if (NHAP_XUAT == 'X' && _cboGiaDichDanh != null)
                        {
                            if (cbbKhoXuat.Text.Length > 0 && cbbKhoXuat.IsValidate)
                            {
                                int NAM = ConvertIFS.ToInt32(frmXuatChuyenKho.m_strNamBC);
                                object MA_KHO = cbbKhoXuat.Text;
                                DateTime NGAY_CT = txtNgayNhapXuat.Date_DatabaseType;

                                DataTable tblDonGia = getDataIFS.GetGiaDichDanh(NAM, MA_VTU, MA_KHO, PPTinh, NGAY_CT);

                                if (tblDonGia.Rows.Count == 0)
                                {
                                    _cboGiaDichDanh.dataTable.Rows.Clear();
                                    this.dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                                }
                                else
                                {
                                    _cboGiaDichDanh.dataTable = tblDonGia;
                                }
                            }
                            else
                            {
                                _cboGiaDichDanh.dataTable.Rows.Clear();
                                this.dgrChiTiet.CurrentRow.Cells["DGIA_VON"].Value = 0;
                            }
                        }
                    }

                    // Shows the item code, name, base unit and stock of the issuing warehouse in
                    // the two labels.
                    this.HienSoLuongTon(lblMaHang, lblTonSoLuong, rowCurent.Cells["MA_VTU"].Value
                        , rowCurent.Cells["TEN_VTU"].Value.ToString(), rowCurent.Cells["MA_DVT1"].Value.ToString(), cbbKhoXuat.Text, frmXuatChuyenKho.m_strNamBC);

                    break;
                #endregion

                #region MA_DVT
                case "MA_DVT":
                    object newColValue = rowCurent.Cells["MA_DVT"].Value;
                    object oldColValue = rowCurent.Cells["MA_DVT1"].Value;
                    // A unit change only recomputes SO_LUONG1 (as quantity times QUYDOI, or the
                    // quantity itself for the base unit); the amounts are not recalculated in this
                    // case.
                    if (newColValue.ToString() == oldColValue.ToString())
                    {
                        newCellValue = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowCurent.Cells["SO_LUONG"].Value.ToString()));
                        rowCurent.Cells["SO_LUONG1"].Value = newCellValue;
                    }
                    else if (_cboDVT.dataTable != null)
                    {
                        arrRows = _cboDVT.dataTable.Select("MA_DVT = '" + newColValue.ToString().Replace("'", "''") + "'");
                        if (arrRows.Length != 0)
                        {
                            decimal conver = ConvertIFS.ToDecimal(arrRows[0]["QUYDOI"].ToString());

                            newCellValue = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowCurent.Cells["SO_LUONG"].Value.ToString()));

                            rowCurent.Cells["SO_LUONG1"].Value = newCellValue * conver;
                        }
                        
                    }
                    break;
                #endregion


                case "DGIA_VON":
                    decimal SO_LUONG = 0, DGIA_VON = 0, THANH_TIEN = 0;

                    SO_LUONG = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowCurent.Cells["SO_LUONG1"].Value.ToString()));
                    DGIA_VON = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(rowCurent.Cells["DGIA_VON"].Value.ToString()));
                    // Uses the base-unit quantity SO_LUONG1. Example: SO_LUONG1 36 at DGIA_VON 2.5
                    // gives 90, copied to TIEN_HANG and TIEN_VON and formatted into GIA_VON.
                    THANH_TIEN = SO_LUONG * DGIA_VON;

                    rowCurent.Cells["THANH_TIEN"].Value = THANH_TIEN;
                    rowCurent.Cells["TIEN_HANG"].Value = THANH_TIEN;
                    rowCurent.Cells["GIA_VON"].Value = tinhtongCellReadOnly(THANH_TIEN);
                    rowCurent.Cells["TIEN_VON"].Value = THANH_TIEN;

                    TinhTong();

                    break;


            }

            #region Tự định khoản
            {
                // The flag is true only while DinhKhoanTuDong runs. It is cleared before the
                // account-column handler is called directly with the same arguments.
                hande_CellValueChanged_CbbTK_NO_CO = true;
                DinhKhoanTuDong(sender as IFS2008_DataGridView,
                    e.RowIndex, e.ColumnIndex, cbbPTNX.Text);

                hande_CellValueChanged_CbbTK_NO_CO = false;
                dgrChiTiet_CellValueChanged_CbbTK_NO_CO(sender, e);
            }
            #endregion
        }

        /// <summary>
        /// Clicking the show/hide button toggles the posting-account columns and returns focus to
        /// the grid.
        /// </summary>
        private void dgrChiTiet_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (this.dgrChiTiet.Columns[e.ColumnIndex].Name == "nutAnHien")
            {
                AnHienCotDinhKhoan();
                this.dgrChiTiet.Focus();
            }
        }

        /// <summary>
        /// When the user leaves SO_LUONG on an editable grid of an active form with a zero
        /// quantity, the user is asked to confirm a save.
        /// </summary>
        private void dgrChiTiet_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (dgrChiTiet.ReadOnly) return;

            if (this.dgrChiTiet.Columns[e.ColumnIndex].Name != "SO_LUONG") return;

            if (!this.isActive) return;

            // Reads the value of the template's shared number editing control rather than the
            // cell's Value.
            if (ConvertIFS.ToDecimal((((DataGridViewTextboxNumberCell)dgrChiTiet["SO_LUONG", e.RowIndex]).m_ctr as NumberTextBox).Value) == 0)
            {
                // On Yes, the grid's cell-leave and cell-enter flags are raised around the save
                // call and cleared afterwards; in both outcomes the method returns here.
                if (alert.showDialog(MESSAGE_CONFIRM_SAVE, IFS2008_Controls.alertStyle.confirmOkCancel) == System.Windows.Forms.DialogResult.Yes)
                {
                    dgrChiTiet.booHandeCellLeave = true;
                    dgrChiTiet.booHandleOnCellEnter = true;
                    this.toolbar_tbbtnSave_Click(null,null);
                    this.dgrChiTiet.booHandeCellLeave = false;
                    this.dgrChiTiet.booHandleOnCellEnter = false;
                }
                return;
            }
        }

        /// <summary>
        /// Formats a decimal through the grid's setNumberValue; the string result is what GIA_VON
        /// cells receive.
        /// </summary>
        string tinhtongCellReadOnly(decimal valueCell)
        {
            return dgrChiTiet.setNumberValue(valueCell.ToString());
        }

        #region ===============================xử lý sự kiện của các control bộ phần chung ============================
        /// <summary>
        /// Stores the VAT number of the chosen legal entity; if the lookup returns no rows,
        /// _MASO_VAT keeps its previous value.
        /// </summary>
        private void cbbDTPhapNhan_selectedIndexChange(object sender, EventArgs e)
        {
            DataTable dtTable = getDataIFS.GetDTPhapNhan(cbbDTPhapNhan.Text);
            if (dtTable.Rows.Count == 0) return;
            _MASO_VAT = dtTable.Rows[0]["MASO_VAT"].ToString();
        }

        /// <summary>
        /// Switches labels and cost-column visibility by voucher type: VT1/VT2 set _NhapXuat to 'N'
        /// and hide the cost columns. VT3-VT5 set 'X' and show them unless _ChungPPT is set with a
        /// method other than specific identification. Any other type changes nothing.
        /// </summary>
        private void cbbLoaiCT_selectedIndexChange(object sender, EventArgs e)
        {
            string TEN_LOAI = cbbLoaiCT.Text;
            switch (TEN_LOAI)
            {
                case "VT2":
                case "VT1":
                    lblKho.Text = "Kho nhập";
                    lblNgayNhapXuat.Text = "Ngày nhập";
                    lblSoPhieu.Text = "Số P.Nhập";

                    this.dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                    this.dgrChiTiet.Columns["GIA_VON"].Visible = false;
                    _NhapXuat = 'N';
                    break;
                case "VT4":
                case "VT5":
                case "VT3":
                    lblKho.Text = "Kho xuất";
                    lblNgayNhapXuat.Text = "Ngày xuất";
                    lblSoPhieu.Text = "Số P.Xuất";

                    if (_ChungPPT)
                    {
                        if (_PPTinh == (int)EPPTINH_GIA.Gia_dich_danh)
                        {
                            this.dgrChiTiet.Columns["DGIA_VON"].Visible = true;
                            this.dgrChiTiet.Columns["GIA_VON"].Visible = true;
                        }
                        else
                        {
                            this.dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                            this.dgrChiTiet.Columns["GIA_VON"].Visible = false;
                        }
                    }
                    else
                    {
                        this.dgrChiTiet.Columns["DGIA_VON"].Visible = true;
                        this.dgrChiTiet.Columns["GIA_VON"].Visible = true;
                    }

                    _NhapXuat = 'X';
                    break;

            }

        }

        /// <summary>
        /// A new posting method reruns automatic posting for every row, using the TIEN_VON column
        /// as the changed cell; this is skipped during binding or when the grid has no TIEN_VON
        /// column.
        /// </summary>
        private void cbbPTNX_selectedIndexChange(object sender, EventArgs e)
        {
            if (_isBindingSource) return;
            foreach (DataGridViewRow row in dgrChiTiet.Rows)
            {
                if (dgrChiTiet.Columns.Contains("TIEN_VON"))
                {
                    DinhKhoanTuDong(dgrChiTiet, row.Index, row.Cells["TIEN_VON"].ColumnIndex,
                                cbbPTNX.Text);
                }
            }
        }
        #endregion

    

        /// <summary>
        /// Double-clicking the voucher-number box opens the catalog form named by its FormName.
        /// </summary>
        private void txtSoCTGS_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OpenFrmDM(sender, txtSoCTGS.FormName);
        }

    }
}
