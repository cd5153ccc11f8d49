/*
 * Runs the toolbar and grid handling for a stock voucher form with two grids: a left list of
 * vouchers and a right detail grid of item lines for the selected voucher. Moving to a row in the
 * left grid binds that voucher's header and detail rows, and a shared _isBindingSource flag stops
 * the detail grid's row-enter handler from querying stock while that binding runs. The detail grid
 * is set up once by dgrChiTiet_Format, which adds a button column, styles and hides columns,
 * attaches lookup combo boxes and sets numeric input rules. Saving first validates with IsValid,
 * then calls SaveData, then switches the form back to read-only browsing and reports the result.
 * Adding and deleting lines edit the detail grid directly and recompute totals with TinhTong.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using IFS;
using IFS2008_Controls;
using Npgsql;
using DANHMUC;

namespace VTHH
{
    public partial class frmCNCT_HH2 : frmCNCT_VTHH_Parent
    {
        #region Data

        #region Xử lý lưu (toolbar_tbbtnSave_Click, toolbar_tbbtnPrint_Click, toolbar_tbbtnSearch_Click)

        /// <summary>
        /// Validation comes first, so nothing is saved and no connection cleanup runs when IsValid
        /// fails.
        /// </summary>
        private void toolbar_tbbtnSave_Click(object sender, EventArgs e)
        {
            if (!IsValid()) return;

            // Starts false so that the cleanup block at the end also runs when SaveData throws
            // before it returns.
            bool returnValue = false;

            try
            {
                returnValue = SaveData();
                if (returnValue)
                {
                    // On success the form goes back to browsing: the voucher list and jump button
                    // are enabled again, the toolbar returns to its default state and the input
                    // controls become read-only.
                    dgrLeft.Enabled = true;
                    btnGoTo.Enabled = true;
                    toolbar_click(ToolbarClick.Default);
                    ControlReadOnly(true);
                    txtDienGiai.Focus();

                    string thongbao = "";
                    // isUpdate decides whether the message reports an update or an insert; the
                    // same flag picks the failure text below.
                    if (isUpdate)
                        thongbao = "Cập nhật thành công.";
                    else
                        thongbao = "Thêm mới thành công.";
                    alert.showDialog(thongbao, alertStyle.Information);
                    toolbar.Focus();

                    //Gọi phím mũi tên nhấn xuống để cho người dùng biết con trỏ đang ở cột mã vật tư
                    VTHH.frmCNCT_VTHH_Parent.keybd_event(
                            39, 0, 0, (UIntPtr)0);
                    // A key-down is followed by a key-up of the same key, so the key press is
                    // complete and the key is not left held down.
                    VTHH.frmCNCT_VTHH_Parent.keybd_event(
                        39, 0, VTHH.frmCNCT_VTHH_Parent.KEYEVENTF_KEYUP, (UIntPtr)0);
                }
                else
                {
                    string thongbao = "";
                    if (isUpdate)
                        thongbao = "Cập nhật không thành công.";
                    else
                        thongbao = "Thêm mới không thành công.";
                    alert.showDialog(thongbao, alertStyle.Warning);
                }
            }
            catch (Exception exc)
            {
                // A numeric overflow from the database is recognised only by this exact message
                // text. It gets a friendlier prompt instead of the general handler, and the
                // connection cleanup further down still runs for this case.
                if (exc.Message == "ERROR: 22003: numeric field overflow")
                {
                    alert.showDialog("Số quá lớn. Làm ơn nhập lại.", alertStyle.Warning);
                }
                else
                    ExceptionHandler.Process(exc);
            }

            // This is reached after SaveData returned false, or after any exception, including the
            // overflow message above. The connection and transaction are released only if the
            // connection is still open.
            if (!returnValue)
            {
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                    connection.Dispose();
                    transaction.Dispose();
                }
            }
        }

        private void toolbar_tbbtnPrint_Click(object sender, EventArgs e)
        {
            // Printing reuses the menu item's handler and passes on the same sender and arguments.
            miInBX_Click(sender, e);
        }

        private void toolbar_tbbtnSearch_Click(object sender, EventArgs e)
        {
            // Searching reloads the voucher list from GetCTU_NXHH and rebinds the left grid, the
            // same path dgrLeft_Bind() uses.
            dgrLeft_Bind(GetCTU_NXHH());
        }
        #endregion

        #region Sự kiện trên toolbar (btnAdd_Click, btnDelete_Click)
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The new line is added to the DataTable behind the grid, not to the grid itself, so
            // the binding creates the matching grid row.
            DataTable dt = dgrChiTiet.DataSource as DataTable;
            DataRow newRow = dt.NewRow();
            dt.Rows.Add(newRow);

            // Totals are recomputed right away, although the new row is still empty.
            TinhTong();

            // The grid's last row is taken to be the row just added. The cursor goes to its MA_VTU
            // column so the user starts with the item code.
            dgrChiTiet.CurrentCell = dgrChiTiet.Rows[dgrChiTiet.Rows.Count - 1].Cells["MA_VTU"];
            dgrChiTiet.CurrentRow.Cells["nutAnHien"].Value = "...";

            // Each new line gets the form's default MA_CHUONG, MA_LOAIKHOAN and MA_NVON values.
            // The user can change them later.
            dgrChiTiet.CurrentRow.Cells["MA_CHUONG"].Value = MA_CHUONG_DEFAULT;
            dgrChiTiet.CurrentRow.Cells["MA_LOAIKHOAN"].Value = MA_LOAIKHOAN_DEFAULT;
            dgrChiTiet.CurrentRow.Cells["MA_NVON"].Value = MA_NVON_DEFAULT;

            // Opens the editor on the MA_VTU cell at once. The false argument leaves the cell's
            // text unselected.
            dgrChiTiet.BeginEdit(false);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // With no current row there is nothing to delete, so the totals are not recomputed
            // either.
            if (dgrChiTiet.CurrentRow == null)
                return;

            int rowIndexSelected = 0;
            int colIndexSelected = 0;
            // The first branch covers the second-last row when more than two rows exist. After
            // removal the same index is selected again, which is now the row that was after it.
            // Example: 5 rows with the cursor on index 3; index 3 is removed and the cell at index
            // 3 (formerly index 4) in the same column becomes current.
            if (dgrChiTiet.CurrentRow.Index == dgrChiTiet.Rows.Count - 2 && dgrChiTiet.Rows.Count > 2)
            {
                rowIndexSelected = dgrChiTiet.CurrentCell.RowIndex;
                colIndexSelected = dgrChiTiet.CurrentCell.ColumnIndex;

                dgrChiTiet.Rows.RemoveAt(rowIndexSelected);

                // CurrentCell is cleared before it is set again so the grid leaves the removed
                // position before moving to the new cell.
                dgrChiTiet.CurrentCell = null;
                dgrChiTiet.CurrentCell = dgrChiTiet.Rows[rowIndexSelected].Cells[colIndexSelected];
            }
            else
                if (dgrChiTiet.CurrentRow.Index == dgrChiTiet.Rows.Count - 1 && dgrChiTiet.Rows.Count == 2)
                {
                    rowIndexSelected = dgrChiTiet.CurrentCell.RowIndex;
                    colIndexSelected = dgrChiTiet.CurrentCell.ColumnIndex;

                    dgrChiTiet.Rows.RemoveAt(rowIndexSelected);

                    dgrChiTiet.CurrentCell = null;
                    dgrChiTiet.CurrentCell = dgrChiTiet.Rows[rowIndexSelected - 1].Cells[colIndexSelected];
                }
                else
                    if (dgrChiTiet.CurrentRow.Index == dgrChiTiet.Rows.Count - 1 && dgrChiTiet.Rows.Count > 2)
                    {
                        rowIndexSelected = dgrChiTiet.CurrentCell.RowIndex;
                        colIndexSelected = dgrChiTiet.CurrentCell.ColumnIndex;

                        dgrChiTiet.Rows.RemoveAt(rowIndexSelected);

                        dgrChiTiet.CurrentCell = null;
                        dgrChiTiet.CurrentCell = dgrChiTiet.Rows[rowIndexSelected - 1].Cells[colIndexSelected];
                    }
                    else
                    {
                        // Any other position, such as the first of two rows or the only row, is
                        // removed with no explicit cursor move, so the grid picks the new current
                        // cell itself.
                        dgrChiTiet.Rows.Remove(dgrChiTiet.CurrentRow);
                    }
            // Once no detail rows are left, the stock-on-hand label is blanked, because no item
            // line remains to describe.
            if (dgrChiTiet.Rows.Count == 0)
            {
                lblSoLuongTon.Text = "";

            }
            TinhTong();
        }
        #endregion

        #region Xử lý DATAGRIDVIEW trái

        private void dgrLeft_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // The flag is raised only while BindControl runs. dgrChiTiet_RowEnter checks it and
            // does nothing, so rebinding the detail rows does not query stock for each row
            // entered.
            _isBindingSource = true;
            BindControl(dgrLeft.Rows[e.RowIndex].Cells["PR_KEY"].Value);
            _isBindingSource = false;
        }

        private void dgrLeft_UpdateRow(DataGridViewRow row)
        {
        }

        private void dgrLeft_AddRow(DataGridViewRow row)
        {
        }

        private void dgrLeft_Bind()
        {

                // Loads the voucher list fresh from GetCTU_NXHH and binds it through the overload
                // below.
                dgrLeft_Bind(GetCTU_NXHH());
        }
        private void dgrLeft_Bind(DataTable dt)
        {
            dgrLeft.DataSource = dt;
            // With rows present and no current row, the SO_CTU cell of the first row is selected.
            // An empty table leaves the grid with no selection.
            if (dgrLeft.Rows.Count > 0)
            {
                if (dgrLeft.CurrentRow == null)
                {
                    dgrLeft.CurrentCell = dgrLeft.Rows[0].Cells["SO_CTU"];
                }
            }
        }
        private void dgrLeft_Format()
        {
            //Right
            DataGridViewCellStyle ds = new DataGridViewCellStyle();
            // Only TONG_TIEN gets right alignment. The other visible columns keep the grid's
            // default style.
            ds.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgrLeft.Columns["TONG_TIEN"].DefaultCellStyle = ds;

            // The voucher date shows only day and month in the list.
            dgrLeft.Columns["NGAY_CTU"].DefaultCellStyle.Format = "dd/MM";
            // These columns stay bound, so their values can still be read from the rows, but they
            // are hidden in the list.
            dgrLeft.Columns["MA_CTU"].Visible = false;
            dgrLeft.Columns["MA_KHO"].Visible = false;
            dgrLeft.Columns["MA_KHO2"].Visible = false;
            dgrLeft.Columns["NHAP_XUAT"].Visible = false;
            dgrLeft.Columns["XNK"].Visible = false;
            dgrLeft.Columns["PR_KEY"].Visible = false;
            dgrLeft.Columns["TK_NO"].Visible = false;
            dgrLeft.Columns["TK_CO"].Visible = false;
            dgrLeft.Columns["DIEN_GIAI"].Visible = false;
            dgrLeft.Columns["SOHD_KH"].Visible = false;
            dgrLeft.Columns["NGAYHD_KH"].Visible = false;
        }
        private void dgrLeft_Refresh()
        {
        }

        #endregion

        #region Xử lý DATAGRIDVIEW phải

        #region dgrChiTiet_RowEnter
        private void dgrChiTiet_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Returns at once while the left grid is binding a voucher, and for the header row
            // index -1.
            if (_isBindingSource)
                return;
            if (e.RowIndex == -1)
                return;
            DataGridViewRow row = dgrChiTiet.Rows[e.RowIndex];

            //Kiem tra MA_VTU
            if (dgrChiTiet.Columns.Contains("MA_VTU"))
            {
                //Kiem tra null
                if (row.Cells["MA_VTU"].Value == null || row.Cells["MA_VTU"].Value == DBNull.Value)
                    return;
                // The stock query takes the item code, the warehouse text in cbbKho and the report
                // year from frmParent.m_strNamBC.
                HienSoLuongTon(lblSoLuongTon, row.Cells["MA_VTU"].Value, cbbKho.Text, IFS2008_Controls.frmParent.m_strNamBC);
            }
        }
        #endregion

        #region Thao tác trên datagridview (dgrChiTiet_AddNewRow- thêm, dgrChiTiet_DeleteRow- xóa)

        void dgrChiTiet_AddNewRow()
        {
        }

        void dgrChiTiet_DeleteRow(int rowIndex)
        {
        }

        void dgrChiTiet_DeleteRow(DataGridViewRow row)
        {
        }

        #endregion
        
        #region dgrChiTiet_Bind (bind nguồn dữ liệu cho datagridview)

        private void dgrChiTiet_Bind(object prKey)
        {
            // Loads the detail lines for the given voucher key. The list below names the numeric
            // columns and is passed to dataBinding together with the table.
            DataTable dt = GetHDON_NX(prKey);
            ArrayList lst = new ArrayList();
            lst.Add("SO_LUONG");
            lst.Add("DON_GIA1");
            lst.Add("THANH_TIEN");
            lst.Add("TIEN_VON");
            lst.Add("TIEN_BAN");
            lst.Add("TIEN_HANG");
            lst.Add("DGIA_VON");
            lst.Add("GIA_VON");
            lst.Add("TIEN_THUE");
            lst.Add("CPHI_KHAC");
            lst.Add("TYLE_CK");
            lst.Add("TIEN_CK");
            lst.Add("THUEXUATNK");
            lst.Add("TIENTHUENK");
            lst.Add("THUETTDB");
            lst.Add("TIEN_TTTDB");
            dgrChiTiet.dataBinding(dt,lst);
            // The numeric input rules are applied again after every rebind, so DON_GIA1's decimal
            // setting follows the current state of chkNgoaiTe.
            dgrChiTiet_ThietLapSoThapPhan();

            // Rows from the database get the "..." caption in the button column, the same caption
            // btnAdd_Click gives new lines.
            foreach (DataGridViewRow row in dgrChiTiet.Rows)
            {
                row.Cells["nutAnHien"].Value = "...";
            }
            // The checkbox handler is called directly with null sender and arguments so its column
            // logic runs for the freshly bound rows. It must therefore not rely on those
            // arguments.
            chkXuatNhapKhau_CheckedChanged(null, null);
        }

        #endregion

        #region dgrChiTiet_Format (Định dạng cột cho dgrChiTiet)
        void dgrChiTiet_Format()
        {
            //-----------Them cot button vao dgr Chi tiet 
            DataGridViewButtonColumn btnAnHien = new DataGridViewButtonColumn();
            // The button column is inserted at index 0 of the column collection but shown at the
            // display position given by TIEN_CK's index, so where it appears depends on column
            // order, not on its index in the collection.
            btnAnHien.Name = "nutAnHien";
            dgrChiTiet.Columns.Insert(0, btnAnHien);
            btnAnHien.DisplayIndex = dgrChiTiet.Columns["TIEN_CK"].Index;

            //-----------Dinh dang cot column
            DataGridViewCellStyle dsRi = new DataGridViewCellStyle();
            // Grey background marks the amount and name columns. The same style object is assigned
            // to each amount column.
            dsRi.BackColor = Color.LightGray;
            dsRi.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgrChiTiet.Columns["THANH_TIEN"].DefaultCellStyle = dsRi;
            dgrChiTiet.Columns["TIEN_VON"].DefaultCellStyle = dsRi;
            dgrChiTiet.Columns["TIEN_BAN"].DefaultCellStyle = dsRi;
            dgrChiTiet.Columns["TIEN_HANG"].DefaultCellStyle = dsRi;
            dgrChiTiet.Columns["GIA_VON"].DefaultCellStyle = dsRi;
            dgrChiTiet.Columns["TIEN_THUE"].DefaultCellStyle = dsRi;
            dgrChiTiet.Columns["TIENTHUENK"].DefaultCellStyle = dsRi;
            dgrChiTiet.Columns["TIEN_TTTDB"].DefaultCellStyle = dsRi;
            dgrChiTiet.Columns["TIEN_CK"].DefaultCellStyle = dsRi;


            DataGridViewCellStyle dsLe = new DataGridViewCellStyle();
            dsLe.BackColor = Color.LightGray;
            dgrChiTiet.Columns["TEN_VTU"].DefaultCellStyle = dsLe;


            dgrChiTiet.Columns["FR_KEY"].Visible = false;
            dgrChiTiet.Columns["PR_KEY"].Visible = false;

            // THANH_TIEN gets a foreign-currency header but is hidden a few lines below. The
            // header shows only if another step makes the column visible.
            dgrChiTiet.Columns["THANH_TIEN"].HeaderText = "Ngoại tệ";

            dgrChiTiet.Columns["MA_DVT1"].Visible = false;
            dgrChiTiet.Columns["MA_DVT2"].Visible = false;
            dgrChiTiet.Columns["SO_LUONG1"].Visible = false;
            dgrChiTiet.Columns["SO_LUONG2"].Visible = false;
            dgrChiTiet.Columns["TIEN_VON"].Visible = false;
            dgrChiTiet.Columns["TIEN_BAN"].Visible = false;
            dgrChiTiet.Columns["THANH_TIEN"].Visible = false;
            dgrChiTiet.Columns["TIEN_LPHI"].Visible = false;
            dgrChiTiet.Columns["TIEN_GGIA"].Visible = false;



            if (NHAP_XUAT == 'N')
            {
                //Nhâp mua
                dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                dgrChiTiet.Columns["GIA_VON"].Visible = false;
            }
            else //Xuất
            {
                if (_ChungPPT)
                {
                    //Xuất dùng chung pp
                    if (_PPTinh == PPTINHGIA_DICH_DANH)
                    {
                        dgrChiTiet.Columns["DGIA_VON"].Visible = true;
                        dgrChiTiet.Columns["GIA_VON"].Visible = true;
                    }
                    else
                    {
                        dgrChiTiet.Columns["DGIA_VON"].Visible = false;
                        dgrChiTiet.Columns["GIA_VON"].Visible = false;
                    }
                }
                else
                {
                    dgrChiTiet.Columns["DGIA_VON"].Visible = true;
                    dgrChiTiet.Columns["GIA_VON"].Visible = true;
                }
            }
            dgrChiTiet.Columns["DGIA_VON"].Visible = true;
            dgrChiTiet.Columns["GIA_VON"].Visible = true;

            // The account list is loaded once. Each account column below gets its own Copy, so no
            // two combo columns share the same DataTable instance.
            DataTable dtAcc = getDataIFS.GetDM_TK();

            // Numeric input rules are set before the combo boxes are attached.
            dgrChiTiet_ThietLapSoThapPhan();

            AnHienCotDinhKhoan();
            //Combobox trong lưới
            AddCboToDataGridView(dgrChiTiet, "MA_VTU", getDataIFS.GetDM_HHOA());
            // The unit combo starts from an empty table with only MA_DVT and a decimal QUYDOI
            // column, and it is passed by ref into cboUnit. Rows must be filled into that table
            // elsewhere.
            DataTable dtTmpDvt = new DataTable();
            dtTmpDvt.Columns.Add("MA_DVT");
            dtTmpDvt.Columns.Add("QUYDOI",typeof(decimal));
            AddCboToDataGridView(dgrChiTiet, "MA_DVT",ref cboUnit, dtTmpDvt);
            AddCboToDataGridView(dgrChiTiet, "MA_THUE", ref _cboDM_THUE, getDataIFS.GetDM_THUE());
            // The DGIA_VON combo works the same way: an empty table of unit price and stock
            // quantity, held in _cboGiaDichDanh.
            DataTable dtTmpGDD = new DataTable();
            dtTmpGDD.Columns.Add("DON_GIA1",typeof(decimal));
            dtTmpGDD.Columns.Add("SL_TON",typeof(decimal));
            AddCboToDataGridView(dgrChiTiet, "DGIA_VON",ref _cboGiaDichDanh, dtTmpGDD);
            AddCboToDataGridView(dgrChiTiet, "MA_KMCP", getDataIFS.GetDM_KMCP());
            AddCboToDataGridView(dgrChiTiet, "MA_DTTH", getDataIFS.GetDM_DTTH());
            AddCboToDataGridView(dgrChiTiet, "MA_CHUONG", getDataIFS.GetDM_CHUONG());
            AddCboToDataGridView(dgrChiTiet, "MA_LOAIKHOAN", getDataIFS.GetDM_LOAIKHOAN());
            AddCboToDataGridView(dgrChiTiet, "MA_NVON", getDataIFS.GetDM_NVON());
            AddCboToDataGridView(dgrChiTiet, "MA_CPXD", getDataIFS.GetDM_CPXD());
            AddCboToDataGridView(dgrChiTiet, "TKNO_TVON", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKCO_TVON", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKNO_TBAN", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKCO_TBAN", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKNO_TNK", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKCO_TNK", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKNO_VAT", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKCO_VAT", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKNO_TTTDB", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKCO_TTTDB", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKNO_CK", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKCO_CK", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKNO_GGIA", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKCO_GGIA", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKNO_LPHI", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKCO_LPHI", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKNO_CPHI", dtAcc.Copy());
            AddCboToDataGridView(dgrChiTiet, "TKCO_CPHI", dtAcc.Copy());


            // Sorting is switched off on every column, including the inserted button column, so
            // clicking a header never reorders the detail lines and row indexes used by the delete
            // logic keep their meaning.
            foreach (DataGridViewColumn col in dgrChiTiet.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        void dgrChiTiet_ThietLapSoThapPhan()
        {
            // Each block casts a column's CellTemplate to DataGridViewTextboxNumberCell and
            // changes its shared editing control m_ctr. A column with any other cell type makes
            // the cast throw an InvalidCastException.
            IFS2008_Controls.DataGridViewTextBoxNumberEditingControl m_ctr =null;
            //column 'SO_LUONG'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["SO_LUONG"].CellTemplate).m_ctr;
            m_ctr._IsDecimal = true;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;
            m_ctr._MaxLength = OverDecimal.Nine_Value;
            m_ctr.IsShowMessage = false;
            // Only SO_LUONG and DON_GIA1 forbid negative input here. The other columns keep
            // whatever AllowSoAm value their control already has.
            m_ctr.AllowSoAm = false;



            //column 'DON_GIA1'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["DON_GIA1"].CellTemplate).m_ctr;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;
            m_ctr._MaxLength = OverDecimal.Nine_Value;
            m_ctr.IsShowMessage = false;

            // Unit price accepts decimals only when the foreign-currency box is checked. Otherwise
            // it takes whole numbers, so this method must run again after chkNgoaiTe changes.
            if (this.chkNgoaiTe.Checked == true)
            {
                m_ctr._IsDecimal = true;
            }
            else
            {
                m_ctr._IsDecimal = false;
            }
            m_ctr.AllowSoAm = false;

            //column 'THANH_TIEN'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["THANH_TIEN"].CellTemplate).m_ctr;
            m_ctr._IsDecimal = true;
            m_ctr._MaxLength = OverDecimal.Seventeen_Value;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;
            m_ctr.IsShowMessage = false;

            //column 'TIEN_VON'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TIEN_VON"].CellTemplate).m_ctr;
            m_ctr._IsDecimal = true;
            m_ctr._MaxLength = OverDecimal.Seventeen_Value;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;
            m_ctr.IsShowMessage = false;

            //column 'TIEN_BAN'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TIEN_BAN"].CellTemplate).m_ctr;
            m_ctr._IsDecimal = true;
            m_ctr._MaxLength = OverDecimal.Seventeen_Value;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;
            m_ctr.IsShowMessage = false;

            //column 'TIEN_HANG'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TIEN_HANG"].CellTemplate).m_ctr;
            m_ctr._IsDecimal = true;
            m_ctr._MaxLength = OverDecimal.Seventeen_Value;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;
            m_ctr.IsShowMessage = false;

            //column 'DGIA_VON'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["DGIA_VON"].CellTemplate).m_ctr;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;
            m_ctr._MaxLength = OverDecimal.Nine_Value;
            m_ctr.IsShowMessage = false;
            m_ctr._IsDecimal = true;
            //column 'GIA_VON'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["GIA_VON"].CellTemplate).m_ctr;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;
            m_ctr._MaxLength = OverDecimal.Seventeen_Value;
            m_ctr.IsShowMessage = false;
            m_ctr._IsDecimal = true;
            //column 'CPHI_KHAC'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["CPHI_KHAC"].CellTemplate).m_ctr;
            m_ctr._IsDecimal = true;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;
            m_ctr._MaxLength = OverDecimal.Nine_Value;
            m_ctr.IsShowMessage = false;

            //column 'TIEN_THUE'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TIEN_THUE"].CellTemplate).m_ctr;
            // TIEN_THUE, TIEN_CK, TIENTHUENK and TIEN_TTTDB set no _MaxLength, so they keep the
            // control's existing limit.
            m_ctr._IsDecimal = true;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;
            m_ctr.IsShowMessage = false;

            //column 'TYLE_CK'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TYLE_CK"].CellTemplate).m_ctr;
            // TYLE_CK, THUEXUATNK and THUETTDB are rates and get the short OverDecimal.Two_Value
            // length limit, unlike the amount columns.
            m_ctr._IsDecimal = true;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;
            m_ctr._MaxLength = OverDecimal.Two_Value;
            m_ctr.IsShowMessage = false;

            //column 'TIEN_CK'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TIEN_CK"].CellTemplate).m_ctr;
            // TIEN_CK also leaves IsShowMessage unchanged, unlike the other columns.
            m_ctr._IsDecimal = true;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;

            //column 'THUEXUATNK'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["THUEXUATNK"].CellTemplate).m_ctr;
            m_ctr._IsDecimal = true;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;
            m_ctr._MaxLength = OverDecimal.Two_Value;
            m_ctr.IsShowMessage = false;

            //column 'TIENTHUENK'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TIENTHUENK"].CellTemplate).m_ctr;
            m_ctr._IsDecimal = true;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;
            m_ctr.IsShowMessage = false;

            //column 'THUETTDB'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["THUETTDB"].CellTemplate).m_ctr;
            m_ctr._IsDecimal = true;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;
            m_ctr._MaxLength =OverDecimal.Two_Value;
            m_ctr.IsShowMessage = false;
            //column 'TIEN_TTTDB'
            m_ctr = ((DataGridViewTextboxNumberCell)dgrChiTiet.Columns["TIEN_TTTDB"].CellTemplate).m_ctr;
            m_ctr._IsDecimal = true;
            m_ctr._NumOfAfterDigitDecimal = ApterDecimal.Two_Value;
            m_ctr.IsShowMessage = false;
        }
        private void dgrChiTiet_Refresh()
        {
        }
        #endregion

        #region DataGridView CellBeginEdit

        private void dgrChiTiet_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Before any edit starts, the cell's current value and its row and column are stored
            // in form fields, so the value from before the edit is still available once the edit
            // has changed the cell.
            _currentCellValue = (sender as IFS2008_DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            _intCurrentColumnIndex = e.ColumnIndex;
            _intCurrentRowIndex = e.RowIndex;
        }
        #endregion

        #endregion

        #endregion
    }
}
