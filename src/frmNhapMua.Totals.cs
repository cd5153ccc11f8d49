/*
 * Manages the detail grid and totals of a goods purchase entry form. It locks or unlocks the
 * header and grid, clears the form, sums grid amount columns into the total boxes and combines
 * them into a grand total, and shows stock on hand for an item. It also fills debit and credit
 * account cells for an edited amount column, computes each row's tax from a formula in the tax
 * catalog, toggles the accounting columns, and checks account overlap with a database query.
 * Account filling reads the selected PTNX row from cbbPTNX's table and the item's default
 * accounts, which it stores in the shared field _dtDM_HHOA_TK on every call. The _NhapXuat flag
 * decides which default accounts apply. Totals run in two steps: grid sums are written into the
 * total boxes first, and TinhTongCong then reads those boxes back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using IFS;
using IFS.Util;
using IFS2008_Controls;
using IFS2008_DataAccess;

namespace VTHH
{
    /// <summary>
    /// Cập nhật chứng từ nhập mua hàng hóa
    /// </summary>
    public partial class frmNhapMua : frmCNCT_VTHH_Parent
    {
        #region '||---   Methods   ----||'
        /// <summary>
        /// Khóa một số điều khiển không được phép sửa
        /// </summary>
        /// <param name="b">
        /// <item>b = true : Disable</item>
        /// <item>b = false: Enable</item>
        /// </param>
        private void ControlReadOnly(bool b)
        {
            // With b = true, combos and checkboxes are disabled and text boxes become read-only; b
            // = false reverses every one of them.
            cbbKho.Enabled           = !b;
            txtNgayNhapXuat.ReadOnly = b;
            txtSoPhieuXuat.ReadOnly  = b;
            txtNgayHT.ReadOnly       = b;
            txtSoCTGS.ReadOnly       = b;
            txtDienGiai.ReadOnly     = b;
            cbbDTPhapNhan.Enabled    = !b;
            cbbPTNX.Enabled          = !b;
            chkXuatNhapKhau.Enabled  = !b;

            btnAdd.Enabled    = !b;
            btnDelete.Enabled = !b;

            txtSoHoaDon.ReadOnly    = b;
            txtNgayHoaDon.ReadOnly  = b;
            txtSoSerieVAT.ReadOnly  = b;
            txtMA_MAUHDON.ReadOnly  = b;

            chkNgoaiTe.Enabled  = !b;
            // These three lines must stay after chkNgoaiTe.Enabled is set, because they read it.
            // With b = true they disable the currency and rate fields even when the
            // foreign-currency box is checked; with b = false they follow the check state.
            cbbMaNTE.Enabled    = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            txtTyGiaHT.Enabled  = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            txtTyGiaTT.Enabled  = chkNgoaiTe.Checked && chkNgoaiTe.Enabled;
            chkTTHoaDon.Enabled = !b;
            // The whole grid follows b, but the computed amount columns are handled separately
            // just below.
            dgrChiTiet.ReadOnly = b;

            // ReadOnlyColumns is always passed true here, whatever b is, so the listed amount
            // columns stay locked even after the form is unlocked. The column count check skips
            // this call before the grid has any columns.
            if (dgrChiTiet.Columns.Count > 0)
                ReadOnlyColumns(
                    dgrChiTiet
                    , true
                    , "THANH_TIEN"
                    , "TIEN_HANG"
                    , "TIEN_VON"
                    , "TIEN_BAN"
                    , "TIEN_THUE"
                    , "GIA_VON");
        }

        /// <summary>
        /// Khởi tạo như một bảng hạch toán mới
        /// </summary>
        private void ResetControl1()
        {
            // Rows are removed by clearing the grid's bound DataTable instead of the grid itself.
            // The row count check skips this when the grid is already empty.
            if (dgrChiTiet.Rows.Count > 0)
            {
                (dgrChiTiet.DataSource as DataTable).Rows.Clear();
            }

            // Header fields are reset to empty text; combos are cleared through Text only.
            cbbKho.Text             = "";
            txtNgayNhapXuat.Text    = "";
            txtSoPhieuXuat.Text     = "";
            txtNgayHT.Text          = "";
            txtSoCTGS.Text          = "";
            txtNgayCTGS.Text        = "";
            txtDienGiai.Text        = "";
            cbbDTPhapNhan.Text      = "";
            cbbMaNTE.Text           = "";
            // The rate box is cleared through its inner TextBoxNumber, the same way as the total
            // boxes below.
            txtTyGiaTT.TextBoxNumber.Text       = "";
            txtSoHoaDon.Text        = "";
            txtSoSerieVAT.Text      = "";
            txtMA_MAUHDON.Text      = "";
            
            cbbPTNX.Text            = "";
            
            // Unchecking import/export also makes TinhTongCong ignore the import and special
            // consumption tax totals until the box is checked again.
            chkXuatNhapKhau.Checked = false;

            //Thông kê tổng -----------------------------
            txtTongTienHang.TextBoxNumber.Text     = "";
            // Blank text in these boxes is what TinhTongCong later converts through
            // TextBoxNumber.Value.
            txtTongThue.TextBoxNumber.Text         = "";
            txtTongChiPhi.TextBoxNumber.Text       = "";
            txtTongCong.TextBoxNumber.Text         = "";
            txtTongChietKhau.TextBoxNumber.Text    = "";
            txtTongThueNK.TextBoxNumber.Text      = "";
            txtTongThueTTDB.TextBoxNumber.Text    = "";
            //-------------------------------------------
            chkNgoaiTe.Checked = false;
            // Unchecking the foreign-currency box here does not by itself change the Enabled state
            // set by ControlReadOnly.
            chkTTHoaDon.Checked = false;

            //Status bar --------------------------------------------
            lblSoLuongTon.Text      = "";
            // The status bar labels filled by HienSoLuongTon are blanked so that no previous
            // item's stock is left showing.
            lblTonSoLuong.Text      = "";
            lblMaHang.Text          = "";
            lblDonViTinhGoc.Text    = "";
            lblTenVTU.Text          = "";
            //--------------------------------------------------------
        }

        /// <summary>
        /// Thêm giá trị vào DataRow theo key trong Hashtable.
        /// </summary>
        /// <param name="dr">DataRow sẽ được thêm giá trị</param>
        /// <param name="htb">Hashtable</param>
        /// <param name="key">String</param>
        private void AddValueToDataRow(DataRow dr, Hashtable htb, string key)
        {
            // The key names both the Hashtable entry and the DataRow column, so the column must
            // exist in dr. An absent Hashtable key yields null rather than an exception.
            dr[key] = htb[key];
        }

        /// <summary>
        /// Tính tổng một cột trong DataGridView
        /// </summary>
        /// <param name="dgr">DataGridView</param>
        /// <param name="colName">string</param>
        /// <returns>Decimal</returns>
        private decimal TinhTong(DataGridView dgr, string colName)
        {
            // Sums one column across every grid row, including an uncommitted new row if the grid
            // shows one. Each cell's text passes through CUtil.removeSepaNumber before conversion.
            decimal value = 0;
            decimal sum = 0;

            foreach (DataGridViewRow dr in dgr.Rows)
            {
                // Any exception in a cell counts it as 0, so one bad cell does not stop the sum.
                // For example, cells converting to 1000, a null cell (its ToString throws) and 250
                // give 1250.
                try
                {
                    value = ConvertIFS.ToDecimal(CUtil.removeSepaNumber((dr.Cells[colName].Value).ToString()));
                }
                catch
                {
                    value = 0;
                }

                sum += value;
            }
            return sum;
        }

        /// <summary>
        /// Computes the grand total from the total boxes, not from the grid, so the boxes must
        /// already hold fresh sums.
        /// </summary>
        private decimal TinhTongCong()
        {
            decimal tongThue = 0;
            decimal tongCPhi = 0;
            decimal tongThueTTDB = 0;
            decimal tongThueNK = 0;
            decimal tongCK = 0;
            decimal tongTienHang = 0;

            // Import tax and special consumption tax count only while the import/export box is
            // checked; otherwise both stay 0.
            if (chkXuatNhapKhau.Checked == true)
            {
                tongThueNK = ConvertIFS.ToDecimal(txtTongThueNK.TextBoxNumber.Value);    // TONG_TIEN_THUE_NK
                tongThueTTDB = ConvertIFS.ToDecimal(txtTongThueTTDB.TextBoxNumber.Value);   // TONG_TIEN_THUE_TTDB
            }

            tongCK = ConvertIFS.ToDecimal(txtTongChietKhau.TextBoxNumber.Value);     // TONG_CHIET_KHAU
            tongTienHang = ConvertIFS.ToDecimal(txtTongTienHang.TextBoxNumber.Value);      // TONG_TIEN_HANG
            tongThue = ConvertIFS.ToDecimal(txtTongThue.TextBoxNumber.Value);          // TONG_THUE
            tongCPhi = ConvertIFS.ToDecimal(txtTongChiPhi.TextBoxNumber.Value);        // TONG_CHIE_PHI

            // Example: goods 1000, VAT 100, costs 50, import tax 200, special tax 30, discount 20
            // gives 1360 when checked and 1130 when unchecked.
            return tongTienHang + tongThue + tongCPhi + tongThueNK + tongThueTTDB - tongCK;
        }

        private void TinhTong()
        {
            // The returned array follows the order of the column names passed in. Reordering or
            // adding names means changing the index assignments below to match.
            decimal[] tong = UtilVTHH.TinhTong(dgrChiTiet, "TIEN_HANG", "TIEN_THUE", "CPHI_KHAC", "TIEN_CK", "TIENTHUENK", "TIEN_TTTDB");

            // Each index maps to the column in the same position of the name list above: 0 goods,
            // 1 VAT, 2 other costs, 3 discount, 4 import tax, 5 special tax.
            txtTongTienHang.TextBoxNumber.Value = tong[0];
            txtTongThue.TextBoxNumber.Value     = tong[1];
            txtTongChiPhi.TextBoxNumber.Value   = tong[2];
            txtTongChietKhau.TextBoxNumber.Value    = tong[3];
            txtTongThueNK.TextBoxNumber.Value  = tong[4];
            txtTongThueTTDB.TextBoxNumber.Value = tong[5];
            // Must stay last: TinhTongCong reads the boxes assigned on the lines above.
            txtTongCong.TextBoxNumber.Value     = TinhTongCong();
        }

        /// <summary>
        /// Hiện số lượng tồn của hàng hóa có mã maVTU, maKho và năm nam
        /// </summary>
        /// <param name="lblSLTon">Label maVTU và số lượng tồn</param>
        /// <param name="maVTU">Mã hàng hóa</param>
        /// <param name="maKho">Mã kho</param>
        /// <param name="nam">Năm</param>
        private void HienSoLuongTon(Label lblSLTon, object maVTU, object maKho, string nam)
        {

            // Stock stays 0 unless the store combo has non-blank text and passes IsValidate. The
            // year text is converted with ConvertIFS.ToInt32 before the lookup.
            decimal SL_TON = 0;
            if (cbbKho.Text.Trim().Length > 0 && cbbKho.IsValidate) SL_TON = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, ConvertIFS.ToInt32(nam));

            // maVTU must not be null, since ToString is called on it directly. The quantity passes
            // through tinhtongCellReadOnly before being appended.
            lblSLTon.Text = "Mã hàng: " + maVTU.ToString() +
                " tồn số lượng: " + tinhtongCellReadOnly(SL_TON);
        }
        /// <summary>
        /// Hien thi so luong ton
        /// </summary>
        /// <param name="lblMa">Label ma hang</param>
        /// <param name="lblSLTon">Label so luong ton</param>
        /// <param name="maVTU">ma hang</param>
        /// <param name="tenVTU">ten hang</param>
        /// <param name="maDVT">ma don vi tinh</param>
        /// <param name="maKho">ma kho</param>
        /// <param name="nam">nam</param>
        private void HienSoLuongTon(Label lblMa, Label lblSLTon, object maVTU, string tenVTU, string maDVT, object maKho, string nam)
        {

            // Uses the same guard as the other overload: without a valid store, the quantity shown
            // is 0.
            decimal SL_TON = 0;
            if (cbbKho.Text.Trim().Length > 0 && cbbKho.IsValidate) SL_TON = getDataIFS.GetTON_HHOA_SoLuong(maVTU, maKho, ConvertIFS.ToInt32(nam));
            // lblMa and lblSLTon come from the caller, but the name and unit labels are always
            // this form's own fields.
            lblMa.Text = maVTU.ToString();
            lblTenVTU.Text = tenVTU;
            // A throwaway number box set to decimal mode formats SL_TON into text. It is never
            // added to the form.
            IFS2008_TextBoxNumber ntb = new IFS2008_TextBoxNumber();
            ntb.TypeTextBoxNumBer = TypeTextBox.DecimalTextBox;
            ntb.Value = SL_TON;
            lblSLTon.Text = ntb.Text;
            // Places the unit label one pixel past the quantity label's right edge on the same
            // row. For example, X = 100 and Width = 80 put it at X = 181.
            lblDonViTinhGoc.Location = new Point(lblSLTon.Location.X + lblSLTon.Width + 1, lblSLTon.Location.Y);
            lblDonViTinhGoc.Text = "(" + maDVT + ")";
        }

        /// <summary>
        /// Thực hiện tính toán le tay kết hợp Với Mã phương thức nhập xuất
        /// Mặc định định khoản các phương thức nhập xuất chưa được thiết lập công thức để là hằng số "".
        /// Nếu phương thức nhập xuất đã được thiết lập để thì mặc nhiên hằng số sẽ được thay bằng giá trị
        /// thực tế truy vấn từ DM_HHOA_TK
        /// </summary>
        /// <param name="sender">Khung nhập</param>
        /// <param name="rowIndex">Dòng hiện hành</param>
        /// <param name="colIndex">Cột hiện hành</param>
        /// <param name="maPTNX">Mã phương thức nhập xuất</param>
        private void DinhKhoanTuDong(IFS2008_DataGridView sender, int rowIndex, int colIndex, object maPTNX)
        {
            // Finds the PTNX row in the combo's table. Single quotes are doubled for the Select
            // filter, and maPTNX must not be null. With no match, the method returns and leaves
            // every account cell unchanged.
            DataRow[] vrPTNX = cbbPTNX.dataTable.Select("MA_PTNX = '" + maPTNX.ToString().Replace("'", "''") + "'");
            if(vrPTNX.Length == 0)
                return;

            // Only the first matching PTNX row is used. Its columns CONGTHUC1..6, TK_NO1..6 and
            // TK_CO1..6 drive every case below.
            DataRow drPTNX = vrPTNX[0];

            DataGridViewRow drChiTiet = sender.Rows[rowIndex];
            
            /// Biến này chứa tên của cột sẽ thực hiện công thức
            string columnName   = sender.Columns[colIndex].Name;
            // The row's MA_VTU cell must hold a value, since ToString is called on it.
            string maVattu      = sender.Rows[rowIndex].Cells["MA_VTU"].Value.ToString();

            /// _dtDM_HHOA_TK lưu trử thông tin đinh khoản của hàng hóa hóa số 1
            _dtDM_HHOA_TK       = getDataIFS.GetDM_HHOA_TK(maVattu);
            // _dtDM_HHOA_TK is replaced with the item's default accounts on every call, even when
            // the column matches no case. In each case, a non-positive amount clears that column's
            // debit and credit pair and stops. Otherwise formula slots 1 to 6 are scanned for the
            // edited column's name.
            switch (columnName)
            {
                case "TIEN_VON":
                    // The amount cell must not be null. Zero and negative amounts both clear the
                    // pair.
                    if (ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[columnName].Value.ToString())) <= 0)
                    {
                        drChiTiet.Cells["TKNO_TVON"].Value = "";
                        drChiTiet.Cells["TKCO_TVON"].Value = "";
                        break;
                    }

                    // Only the PTNX side is upper-cased, so the column name must match exactly.
                    // For example, if CONGTHUC3 is "TIEN_VON", slots 1 and 2 clear the pair and
                    // slot 3 copies TK_NO3 and TK_CO3 before breaking. If no slot matches, the
                    // pair ends empty.
                    for (int index = 0; index < 6; index++)
                        if (drPTNX["CONGTHUC" + (index + 1).ToString()].ToString().ToUpper() == columnName)
                        {
                            drChiTiet.Cells["TKNO_TVON"].Value     = drPTNX["TK_NO" + (index + 1).ToString()];
                            drChiTiet.Cells["TKCO_TVON"].Value     = drPTNX["TK_CO" + (index + 1).ToString()];
                            break;
                        }
                        else
                        {
                            drChiTiet.Cells["TKNO_TVON"].Value = "";
                            drChiTiet.Cells["TKCO_TVON"].Value = "";
                        }

                    // For entries (_NhapXuat 'N'), an empty debit is filled from the item's
                    // TKGIAVON; the credit is left as the formula set it.
                    if (_dtDM_HHOA_TK.Rows.Count > 0 && drChiTiet.Cells["TKNO_TVON"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                    {
                        drChiTiet.Cells["TKNO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                    }
                    break;

                // Uses the same scan as TIEN_VON and writes the same TKNO_TVON/TKCO_TVON pair, but
                // with a different fallback.
                case "GIA_VON":
                    if (ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[columnName].Value.ToString())) <= 0)
                    {
                        drChiTiet.Cells["TKNO_TVON"].Value = "";
                        drChiTiet.Cells["TKCO_TVON"].Value = "";
                        break;
                    }

                    for (int index = 0; index < 6; index++)
                        if (drPTNX["CONGTHUC" + (index + 1).ToString()].ToString().ToUpper() == columnName)
                        {
                            drChiTiet.Cells["TKNO_TVON"].Value = drPTNX["TK_NO" + (index + 1).ToString()];
                            drChiTiet.Cells["TKCO_TVON"].Value = drPTNX["TK_CO" + (index + 1).ToString()];
                            break;
                        }
                        else
                        {
                            drChiTiet.Cells["TKNO_TVON"].Value = "";
                            drChiTiet.Cells["TKCO_TVON"].Value = "";
                        }

                    // Fallback applies only when _NhapXuat is not 'N'. If both sides are empty,
                    // the debit takes TKDTHU and the credit takes TKGIAVON. If only the credit is
                    // empty, it takes TKGIAVON. For 'N', nothing is filled.
                    if (_dtDM_HHOA_TK.Rows.Count > 0)
                    {
                        if (drChiTiet.Cells["TKNO_TVON"].Value.ToString().Length == 0 && drChiTiet.Cells["TKCO_TVON"].Value.ToString().Length == 0)
                        {
                            if(_NhapXuat != 'N'){
                                drChiTiet.Cells["TKNO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKDTHU"];
                                drChiTiet.Cells["TKCO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                            }

                        }
                        else if (drChiTiet.Cells["TKCO_TVON"].Value.ToString().Length == 0 && _NhapXuat != 'N')
                        {
                            drChiTiet.Cells["TKCO_TVON"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                        }
                    }
                        break;

                // Sale amount accounts go into the TBAN pair.
                case "TIEN_BAN":
                        if (ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[columnName].Value.ToString())) <= 0)
                        {
                            drChiTiet.Cells["TKNO_TBAN"].Value = "";
                            drChiTiet.Cells["TKCO_TBAN"].Value = "";
                            break;
                        }

                        for (int index = 0; index < 6; index++)
                            if ((drPTNX["CONGTHUC" + (index + 1).ToString()].ToString().ToUpper() == columnName))
                            {
                                drChiTiet.Cells["TKNO_TBAN"].Value = drPTNX["TK_NO" + (index + 1).ToString()];
                                drChiTiet.Cells["TKCO_TBAN"].Value = drPTNX["TK_CO" + (index + 1).ToString()];
                                break;
                            }
                            else
                            {
                                drChiTiet.Cells["TKNO_TBAN"].Value = "";
                                drChiTiet.Cells["TKCO_TBAN"].Value = "";
                            }

                        // When the formula gave a debit and _NhapXuat is not 'N', the credit is
                        // replaced by the item's TKDTHU, overriding any credit from the formula.
                        if (_dtDM_HHOA_TK.Rows.Count > 0 && drChiTiet.Cells["TKNO_TBAN"].Value.ToString().Length != 0 && _NhapXuat != 'N')
                        {
                            drChiTiet.Cells["TKCO_TBAN"].Value = _dtDM_HHOA_TK.Rows[0]["TKDTHU"];
                        }
                        break;

                // Price reduction and the two following cases (TIEN_LPHI, TIEN_CK) use only the
                // formula accounts, with no item fallback.
                case "TIEN_GGIA":
                            if (ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[columnName].Value.ToString())) <= 0)
                            {
                                drChiTiet.Cells["TKNO_GGIA"].Value = "";
                                drChiTiet.Cells["TKCO_GGIA"].Value = "";
                                break;
                            }

                            for (int index = 0; index < 6; index++)
                                if ((drPTNX["CONGTHUC" + (index + 1).ToString()].ToString().ToUpper() == columnName))
                                {
                                    drChiTiet.Cells["TKNO_GGIA"].Value = drPTNX["TK_NO" + (index + 1).ToString()];
                                    drChiTiet.Cells["TKCO_GGIA"].Value = drPTNX["TK_CO" + (index + 1).ToString()];
                                    break;
                                }
                                else
                                {
                                    drChiTiet.Cells["TKNO_GGIA"].Value = "";
                                    drChiTiet.Cells["TKCO_GGIA"].Value = "";
                                }
                            break;

                case "TIEN_LPHI":
                            if (ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[columnName].Value.ToString())) <= 0)
                            {
                                drChiTiet.Cells["TKNO_LPHI"].Value = "";
                                drChiTiet.Cells["TKCO_LPHI"].Value = "";
                                break;
                            }

                            for (int index = 0; index < 6; index++)
                                if ((drPTNX["CONGTHUC" + (index + 1).ToString()].ToString().ToUpper() == columnName))
                                {
                                    drChiTiet.Cells["TKNO_LPHI"].Value = drPTNX["TK_NO" + (index + 1).ToString()];
                                    drChiTiet.Cells["TKCO_LPHI"].Value = drPTNX["TK_CO" + (index + 1).ToString()];
                                    break;
                                }
                                else
                                {
                                    drChiTiet.Cells["TKNO_LPHI"].Value = "";
                                    drChiTiet.Cells["TKCO_LPHI"].Value = "";
                                }
                            break;

                // Other costs fall back like TIEN_VON: for 'N', an empty debit takes TKGIAVON.
                case "CPHI_KHAC":
                            if (ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[columnName].Value.ToString())) <= 0)
                            {
                                drChiTiet.Cells["TKNO_CPHI"].Value = "";
                                drChiTiet.Cells["TKCO_CPHI"].Value = "";
                                break;
                            }

                            for (int index = 0; index < 6; index++)
                                if ((drPTNX["CONGTHUC" + (index + 1).ToString()].ToString().ToUpper() == columnName))
                                {
                                    drChiTiet.Cells["TKNO_CPHI"].Value = drPTNX["TK_NO" + (index + 1).ToString()];
                                    drChiTiet.Cells["TKCO_CPHI"].Value = drPTNX["TK_CO" + (index + 1).ToString()];
                                    break;
                                }
                                else
                                {
                                    drChiTiet.Cells["TKNO_CPHI"].Value = "";
                                    drChiTiet.Cells["TKCO_CPHI"].Value = "";
                                }

                            if (_dtDM_HHOA_TK.Rows.Count > 0 && drChiTiet.Cells["TKNO_CPHI"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                                drChiTiet.Cells["TKNO_CPHI"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                            break;

                case "TIEN_CK":
                            if (ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[columnName].Value.ToString())) <= 0)
                            {
                                drChiTiet.Cells["TKNO_CK"].Value = "";
                                drChiTiet.Cells["TKCO_CK"].Value = "";
                                break;
                            }

                            for (int index = 0; index < 6; index++)
                                if ((drPTNX["CONGTHUC" + (index + 1).ToString()].ToString().ToUpper() == columnName))
                                {
                                    drChiTiet.Cells["TKNO_CK"].Value = drPTNX["TK_NO" + (index + 1).ToString()];
                                    drChiTiet.Cells["TKCO_CK"].Value = drPTNX["TK_CO" + (index + 1).ToString()];
                                    break;
                                }
                                else
                                {
                                    drChiTiet.Cells["TKNO_CK"].Value = "";
                                    drChiTiet.Cells["TKCO_CK"].Value = "";
                                }
                            break;

                // When AP_DUNG_THUE_VAT is false, a matching slot copies only the credit. The
                // debit keeps whatever it held before: it is empty if an earlier slot was scanned,
                // or its previous value if slot 1 matched.
                case "TIEN_THUE":
                            if (ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[columnName].Value.ToString())) <= 0)
                            {
                                drChiTiet.Cells["TKNO_VAT"].Value = "";
                                drChiTiet.Cells["TKCO_VAT"].Value = "";
                                break;
                            }

                            for (int index = 0; index < 6; index++)
                                if ((drPTNX["CONGTHUC" + (index + 1).ToString()].ToString().ToUpper() == columnName))
                                {
                                    if (AP_DUNG_THUE_VAT)
                                    {
                                        drChiTiet.Cells["TKNO_VAT"].Value = drPTNX["TK_NO" + (index + 1).ToString()];
                                        drChiTiet.Cells["TKCO_VAT"].Value = drPTNX["TK_CO" + (index + 1).ToString()];
                                    }
                                    else
                                        drChiTiet.Cells["TKCO_VAT"].Value = drPTNX["TK_CO" + (index + 1).ToString()];
                                    break;
                                }
                                else
                                {
                                    drChiTiet.Cells["TKNO_VAT"].Value = "";
                                    drChiTiet.Cells["TKCO_VAT"].Value = "";
                                }

                            // The fallback runs only if the formula produced at least one account.
                            // It then fills an empty debit with TKGIAVON only when the VAT flag is
                            // off and _NhapXuat is 'N'.
                            if (_dtDM_HHOA_TK.Rows.Count > 0 && (drChiTiet.Cells["TKNO_VAT"].Value.ToString().Length > 0 || drChiTiet.Cells["TKCO_VAT"].Value.ToString().Length > 0))
                            {
                                if (AP_DUNG_THUE_VAT == false && _dtDM_HHOA_TK.Rows.Count > 0 && drChiTiet.Cells["TKNO_VAT"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                                {
                                    drChiTiet.Cells["TKNO_VAT"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                                }
                            }
                            break;

                // Import tax follows the VAT pattern without the flag: the fallback needs at least
                // one account already set, then fills an empty debit for 'N'.
                case "TIENTHUENK":
                            if (ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[columnName].Value.ToString())) <= 0)
                            {
                                drChiTiet.Cells["TKNO_TNK"].Value = "";
                                drChiTiet.Cells["TKCO_TNK"].Value = "";
                                break;
                            }

                            for (int index = 0; index < 6; index++)
                                if ((drPTNX["CONGTHUC" + (index + 1).ToString()].ToString().ToUpper() == columnName))
                                {
                                    drChiTiet.Cells["TKNO_TNK"].Value = drPTNX["TK_NO" + (index + 1).ToString()];
                                    drChiTiet.Cells["TKCO_TNK"].Value = drPTNX["TK_CO" + (index + 1).ToString()];
                                    break;
                                }
                                else
                                {
                                    drChiTiet.Cells["TKNO_TNK"].Value = "";
                                    drChiTiet.Cells["TKCO_TNK"].Value = "";
                                }
                            if (_dtDM_HHOA_TK.Rows.Count > 0 && (drChiTiet.Cells["TKNO_TNK"].Value.ToString().Length > 0 || drChiTiet.Cells["TKCO_TNK"].Value.ToString().Length > 0))
                            {
                                if (_dtDM_HHOA_TK.Rows.Count > 0 && drChiTiet.Cells["TKNO_TNK"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                                {
                                    drChiTiet.Cells["TKNO_TNK"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                                }
                            }
                            break;

                // Special consumption tax falls back like CPHI_KHAC, even when the formula gave no
                // account at all.
                case "TIEN_TTTDB":
                            if (ConvertIFS.ToDecimal(CUtil.removeSepaNumber(sender.Rows[rowIndex].Cells[columnName].Value.ToString())) <= 0)
                            {
                                drChiTiet.Cells["TKNO_TTTDB"].Value = "";
                                drChiTiet.Cells["TKCO_TTTDB"].Value = "";
                                break;
                            }

                            for (int index = 0; index < 6; index++)
                                if ((drPTNX["CONGTHUC" + (index + 1).ToString()].ToString().ToUpper() == columnName))
                                {
                                    drChiTiet.Cells["TKNO_TTTDB"].Value = drPTNX["TK_NO" + (index + 1).ToString()];
                                    drChiTiet.Cells["TKCO_TTTDB"].Value = drPTNX["TK_CO" + (index + 1).ToString()];
                                    break;
                                }
                                else
                                {
                                    drChiTiet.Cells["TKNO_TTTDB"].Value = "";
                                    drChiTiet.Cells["TKCO_TTTDB"].Value = "";
                                }

                            if (_dtDM_HHOA_TK.Rows.Count > 0 && drChiTiet.Cells["TKNO_TTTDB"].Value.ToString().Length == 0 && _NhapXuat == 'N')
                                drChiTiet.Cells["TKNO_TTTDB"].Value = _dtDM_HHOA_TK.Rows[0]["TKGIAVON"];
                            break;

            }
        }

        /// <summary>
        /// Tính thuế và gán vào cột thành tiền và DSOCHUAVAT
        /// </summary>
        /// <param name="sender">IFS2008_DataGridView</param>
        /// <param name="rowIndex">int</param>
        /// <param name="colIndex">int</param>
        private void TinhThue(IFS2008_DataGridView sender, int rowIndex, int colIndex)
        {
            // Tax settings come from the catalog row for the row's MA_THUE; only the first
            // returned row is used.
            DataGridViewRow drNhap = sender.Rows[rowIndex];
            DataTable dt = getDataIFS.GetDM_THUE_By_MA_THUE(drNhap.Cells["MA_THUE"].Value);

            if (dt.Rows.Count > 0)
            {

               decimal thue = 0, tienhang = 0;

               tienhang = ConvertIFS.ToDecimal(CUtil.removeSepaNumber(drNhap.Cells["TIEN_HANG"].Value.ToString()));

               // The catalog's CONGTHUC expression is evaluated by UtilVTHH.TinhBieuThuc, with the
               // dictionary below supplying the variables it may reference.
               string congthuc = dt.Rows[0]["CONGTHUC"].ToString();
               Dictionary<string, decimal> dictionary = new Dictionary<string, decimal>();

               dictionary.Add("TIEN_HANG", tienhang);
               dictionary.Add("TIEN_CK", ConvertIFS.ToDecimal(CUtil.removeSepaNumber(drNhap.Cells["TIEN_CK"].Value.ToString())));

               // TIEN_GGIA is optional and defaults to 0 when the grid lacks that column. TIEN_CK,
               // TIENTHUENK and TIEN_TTTDB must exist and be non-null, or the conversion throws.
               if (dgrChiTiet.Columns.Contains("TIEN_GGIA"))
                   dictionary.Add("TIEN_GGIA", ConvertIFS.ToDecimal(CUtil.removeSepaNumber(drNhap.Cells["TIEN_GGIA"].Value.ToString())));
               else
                   dictionary.Add("TIEN_GGIA", 0);


               dictionary.Add("TIENTHUENK", ConvertIFS.ToDecimal(CUtil.removeSepaNumber(drNhap.Cells["TIENTHUENK"].Value.ToString())));
               dictionary.Add("TIEN_TTTDB", ConvertIFS.ToDecimal(CUtil.removeSepaNumber(drNhap.Cells["TIEN_TTTDB"].Value.ToString())));

               thue = UtilVTHH.TinhBieuThuc(congthuc, dictionary);

               // The tax cell receives the tinhtongCellReadOnly result of the computed value.
               drNhap.Cells["TIEN_THUE"].Value = tinhtongCellReadOnly(thue);

               // When VAT_TTIEP is true, the tax is taken out of the goods amount. For example,
               // TIEN_HANG 1100 and tax 100 give DSOCHUAVAT 1000; otherwise DSOCHUAVAT is 1100.
               if (ConvertIFS.ToBoolean(dt.Rows[0]["VAT_TTIEP"].ToString()))
               {
                   drNhap.Cells["DSOCHUAVAT"].Value = tienhang - thue;
               }
               else
               {
                   drNhap.Cells["DSOCHUAVAT"].Value = tienhang;
               }
            }
            else
            {
                // Without a catalog row, both tax and DSOCHUAVAT are set to 0.
                drNhap.Cells["TIEN_THUE"].Value = 0;
                drNhap.Cells["DSOCHUAVAT"].Value = 0;
            }

        }

        /// <summary>
        /// Ẩn hiện một số cột định khoản
        /// </summary>
        private void AnHienCotDinhKhoan()
        {
            // Each listed column flips its own visibility, so a second call restores the earlier
            // state. Columns that start out of step stay out of step.
            foreach (string  column in new string[] {
                "TKNO_TVON"
                ,"TKCO_TVON"
                ,"TKNO_VAT"
                ,"TKCO_VAT"
                ,"TKNO_CK"
                ,"TKCO_CK"
                ,"TKNO_LPHI"
                ,"TKCO_LPHI"
                ,"TKNO_CPHI"
                ,"TKCO_CPHI"})
            {
                 dgrChiTiet.Columns[column].Visible = !dgrChiTiet.Columns[column].Visible;
            }

            // The import and special tax account columns flip with the others only while
            // import/export is checked. When it is unchecked they are forced hidden, so after
            // checking the box, the next call shows them even if the main columns are then hidden.
            if (chkXuatNhapKhau.Checked == true)
            {

                dgrChiTiet.Columns["TKNO_TNK"].Visible = !dgrChiTiet.Columns["TKNO_TNK"].Visible;
                dgrChiTiet.Columns["TKCO_TNK"].Visible = !dgrChiTiet.Columns["TKCO_TNK"].Visible;
                dgrChiTiet.Columns["TKNO_TTTDB"].Visible = !dgrChiTiet.Columns["TKNO_TTTDB"].Visible;
                dgrChiTiet.Columns["TKCO_TTTDB"].Visible = !dgrChiTiet.Columns["TKCO_TTTDB"].Visible;
            }
            else
            {
                dgrChiTiet.Columns["TKNO_TNK"].Visible = false;
                dgrChiTiet.Columns["TKCO_TNK"].Visible = false;
                dgrChiTiet.Columns["TKNO_TTTDB"].Visible = false;
                dgrChiTiet.Columns["TKCO_TTTDB"].Visible = false;
            }
        }
        #endregion

        /// <summary>
        /// Kiểm tra xem tài khoảng TK1 có liên quan tới TK2 hay không
        /// </summary>
        /// <param name="loaiCTU">Loại chứng từ nghiệp vụ</param>
        /// <param name="maTK1">Mã tài khoảng 1</param>
        /// <param name="maTK2">Mã tài khoảng 2</param>
        /// <returns></returns>
        private bool TaiKhoanTrung(string loaiCTU, string maTK1, string maTK2)
        {
            // Counts DM_CTUKT rows on PostgreSQL with ~ regex matches. TK_LQUAN must equal maTK1
            // and MA_CTU must equal loaiCTU exactly, and maTK2 must be one whole element of the
            // comma list in TK_TRUNG. The four alternatives cover it standing alone, first, in the
            // middle, or last; for example, "111,112,331" matches 112. Null arguments become empty
            // text, and quotes are doubled.
            DataTable dt = m_getData.GetDataTableBySql(string.Format(@"SELECT COUNT('') > 0 FROM ""DM_CTUKT"" WHERE ""TK_LQUAN"" ~'^{0}$' AND ""TK_TRUNG"" ~'^{1}$|^{1},.+$|^.+,{1},.+$|^.+,{1}$' AND ""MA_CTU"" ~'^{2}$'",
                (maTK1 ?? "").Replace("'", "''"),
                (maTK2 ?? "").Replace("'", "''"),
                (loaiCTU ?? "").Replace("'", "''")));
            // The single cell is read as text and parsed with Convert.ToBoolean.
            try
            {
                return Convert.ToBoolean(dt.Rows[0][0].ToString());
            }
            catch
            {
                // Any failure, such as no result row or text that is not a boolean word, is
                // treated as no overlap.
                return false;
            }            
        }
    }
}
