/*
 * Shows, and lets the user edit, the last-used voucher number LAST_CTU for each voucher code,
 * limited to the logged-in unit and reporting year. On load it first calls InsertLAST_CTU_VTHH,
 * then fills the grid through binGrid. When _strWhere is non-empty it uses DM_SOCTU joined to
 * DM_CTUKT; otherwise it reads DM_CTUKT alone. Each binGrid call replaces the bound DataTable dt
 * and the adapter adt. Save reads the grid's table back and sends one DM_SOCTU update per row,
 * matched on code, year and unit.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using Npgsql;
using IFS;
using IFS2008_Controls;
using IFS2008_Util;
using IFS.Data;
using System.Drawing;

namespace VTHH
{
    /// <summary>
    /// M?c tiêu: C?p nh?t l?i s? ch?ng t? l?n cu?i c? so v?i th?c t?
    /// </summary>
    public class frmCNCT_VTHH_SCTC : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// This clause is inserted unquoted into binGrid(string)'s WHERE, so it must be a complete
        /// SQL condition. Because the default is non-empty, Load takes the joined DM_SOCTU query.
        /// </summary>
        public string _strWhere = "\"GHICHU\" = 'VTHH'";
        private NpgsqlDataAdapter adt;
        DataTable dt = new DataTable();

        private System.ComponentModel.IContainer components;
        private IFS2008_Controls.IFS2008_DataGridView dgrDM_CTUKT;
        private IFS2008_Controls.IFS2008_Panel ifS2008_Panel1;
        private IFS2008_Controls.IFS2008_Button btnClose;
        private IFS2008_Controls.IFS2008_Button btnSave;

        public frmCNCT_VTHH_SCTC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Doubles single quotes so a value fits inside a '...' SQL literal, so a'b becomes a''b.
        /// Convert.ToString turns null into an empty string.
        /// </summary>
        private static string SqlValue(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        #region ham xu ly du lieu
        #region Event Handler

        #region luu va dong
        private void btnSave_Click(object sender, EventArgs e)
        {
            // cap nhat lai danh muc cap nhat chung tu       
            try
            {
                // The rows come from the DataTable that binGrid bound to the grid, including the
                // user's edits to LAST_CTU.
                DataTable dt1 = (dgrDM_CTUKT.DataSource as DataTable);
                string strtablename = "DM_SOCTU";
                string strWhere = "";

                Hashtable ht = null;
                // Every row is written, whether edited or not. Rows that share an MA_CTU hit the
                // same record, because the match uses only code, year and unit.
                foreach (DataRow row in dt1.Rows)
                {
                    ht = new Hashtable();
                    // The value is stored as text, so an empty (DBNull) cell is sent as an empty
                    // string.
                    ht.Add("LAST_CTU", row["LAST_CTU"].ToString());
                    strWhere = "\"MA_CTU\" = '" + SqlValue(row["MA_CTU"].ToString()) + "' AND \"NAM\" = '" + SqlValue(frmParent.m_strNamBC) + "'";
                    strWhere = strWhere + " AND \"MA_DONVI\" = '" + SqlValue(frmParent.m_strMaDVthanhvien) + "'";
                    m_updateData.Update(strtablename, ht, strWhere);
                }
                // hien thi thong bao
                alert.showDialog("Cập nhật thành công", alertStyle.Ok);
            }
            catch (Exception)
            {
                // An exception on any row skips the remaining rows and shows this alert instead of
                // the success message.
                alert.showDialog("Có lỗi xảy ra hoặc khóa chính bị trùng", alertStyle.Error);
            }
        }
        #endregion

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Ham xu ly du lieu
        private void binGrid()
        {
            try
            {
                string strSQL = @"select ""MA_CTU"",""TEN_CTU"",""NAME"",""LAST_CTU"", ""ENABLED"" from ""DM_CTUKT"" order by ""MA_CTU""";
                // Applies only when _strWhere is empty. A unit code other than "1" or empty swaps
                // in a query limited to that unit.
                if (!"1".Equals(frmParent.m_strMaDVthanhvien) && !"".Equals(frmParent.m_strMaDVthanhvien))
                {
                    strSQL = @"select ""MA_CTU"",""LAST_CTU"" from ""DM_CTUKT"" order by ""MA_CTU"" where ""MA_DONVI"" = '" + SqlValue(frmParent.m_strMaDVthanhvien) + @"'";
                }
                // Copy gives the grid its own table, separate from the one the adapter filled; adt
                // keeps the adapter from the call.
                dt = m_getData.GetDataTableBySqlOutDataAdapter(strSQL, out adt).Copy();
                dgrDM_CTUKT.DataSource = dt;
                // With the five-column query, "vi" hides column 2 (NAME) and any other language
                // hides column 1 (TEN_CTU), so one name column shows.
                if (dgrDM_CTUKT.Columns.Count > 3)
                {
                    if (frmParent.m_strLanguage.Equals("vi"))
                    {
                        dgrDM_CTUKT.Columns[2].Visible = false;
                    }
                    else
                    {
                        dgrDM_CTUKT.Columns[1].Visible = false;
                    }
                }
                // khong cho sua them 2 truong ma va ten
                dgrDM_CTUKT.Columns[0].ReadOnly = true;
                dgrDM_CTUKT.Columns[1].ReadOnly = true;
                dgrDM_CTUKT.Columns[2].ReadOnly = true;
                // set name cho so ISnuse
                dgrDM_CTUKT.Columns["ENABLED"].HeaderText = "Đang sử dụng";

            }
            catch (Exception ex)
            {
                alert.showDialog(ex.Message, alertStyle.Error);
            }
        }

        private void binGrid(string strWhere)
        {
            try
            {
                // The LEFT join keeps DM_SOCTU rows that have no DM_CTUKT entry; their TEN_CTU is
                // null.
                string strSQL = @"select ""DM_SOCTU"".""MA_CTU"", ""DM_CTUKT"".""TEN_CTU"", ""DM_SOCTU"".""LAST_CTU"", ""NAM"", ""MA_DONVI"" " +
                                    @"FROM ""DM_SOCTU"" LEFT join ""DM_CTUKT"" ON ""DM_SOCTU"".""MA_CTU"" = ""DM_CTUKT"".""MA_CTU"" ";
                // Filters are added in order: unit, then the caller's clause, then year. With the
                // default _strWhere this reads unit AND "GHICHU" = 'VTHH' AND year.
                strSQL = strSQL + @" WHERE ""DM_SOCTU"".""MA_DONVI"" = '" + SqlValue(frmParent.m_strMaDVthanhvien) + @"' ";
                // An empty strWhere adds nothing, leaving only the unit and year filters.
                if (strWhere.Length > 0)
                {
                    strSQL = strSQL + @" AND " + strWhere;
                }
                strSQL = strSQL + @" and ""DM_SOCTU"".""NAM"" = '" + SqlValue(frmParent.m_strNamBC) + "'";
                strSQL = strSQL + @" order by ""DM_SOCTU"".""MA_CTU""";
                dt = m_getData.GetDataTableBySqlOutDataAdapter(strSQL, out adt).Copy();
                dgrDM_CTUKT.DataSource = dt;
                // khong cho sua them 2 truong ma va ten
                dgrDM_CTUKT.Columns["MA_CTU"].ReadOnly = true;
                dgrDM_CTUKT.Columns["TEN_CTU"].ReadOnly = true;
                dgrDM_CTUKT.Columns["MA_DONVI"].ReadOnly = true;
                //set mau cho 2 truong isread
                DataGridViewCellStyle cellstyle = new DataGridViewCellStyle();
                cellstyle.BackColor = Color.LightGray;
                dgrDM_CTUKT.Columns["MA_CTU"].DefaultCellStyle = cellstyle;
                dgrDM_CTUKT.Columns["TEN_CTU"].DefaultCellStyle = cellstyle;
                // NAM is fixed by the year filter, so it holds the same value on every row.
                UtilIFS.VisibleColumnsDataGridView(dgrDM_CTUKT, false, "NAM");
            }
            catch (Exception ex)
            {
                alert.showDialog(ex.Message, alertStyle.Error);
            }
        }
        #endregion
        #endregion
        #region cac su kien tren form
        private void frmCNCT_KT_SCTC_Load(object sender, EventArgs e)
        {
            /* 1. Neu ma don vi dang nhap chua thay the Chung tu vao danh sach chung tu
             * 2. Kiem tra xem don vi cua: DM_CTUKT co trong DM_SOCTU hay chay (moi don vi tu quan ly chung tu 
             *    nên khi tạo DVT mới phải cấu hình DM chứng tù = tay chu khong tu lay het chung tu.
             */
            new GetDataIFS(m_getData, m_updateData).InsertLAST_CTU_VTHH();

            // New-row entry is turned off before binding because Save only updates existing
            // DM_SOCTU rows and inserts none.
            dgrDM_CTUKT.AllowUserToAddRows = false;
            if (_strWhere.Length > 0)
            {
                binGrid(_strWhere);
            }
            else
            {
                binGrid();
            }
            // Editing is switched on only after the grid is bound; the designer starts it as
            // false.
            dgrDM_CTUKT.isBeginEdit = true;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the grid sits in a panel anchored on all sides, and Save and Close are
        /// anchored bottom-right. The Load handler and both Click handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgrDM_CTUKT = new IFS2008_Controls.IFS2008_DataGridView();
            this.ifS2008_Panel1 = new IFS2008_Controls.IFS2008_Panel();
            this.btnClose = new IFS2008_Controls.IFS2008_Button();
            this.btnSave = new IFS2008_Controls.IFS2008_Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgrDM_CTUKT)).BeginInit();
            this.ifS2008_Panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgrDM_CTUKT
            // 
            this.dgrDM_CTUKT.AcceptLostfocus = true;
            this.dgrDM_CTUKT.AllowUserToAddRows = false;
            this.dgrDM_CTUKT.AllowUserToDeleteRows = false;
            this.dgrDM_CTUKT.AllowUserToResizeRows = false;
            this.dgrDM_CTUKT.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgrDM_CTUKT.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgrDM_CTUKT.booAllowAddRowByHotKey = true;
            this.dgrDM_CTUKT.booAllowAutoAddRows = true;
            this.dgrDM_CTUKT.booAllowDeleteValueOnCell = true;
            this.dgrDM_CTUKT.booAllowSelectNextCellWhenReadonly = true;
            this.dgrDM_CTUKT.booEnableSaveWidthColumn = true;
            this.dgrDM_CTUKT.booKeepFootRow = false;
            this.dgrDM_CTUKT.ClearNumberFormatCols = false;
            this.dgrDM_CTUKT.ColReadonlyName = "READONLY";
            this.dgrDM_CTUKT.ColSplitsName = "SPLITS";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgrDM_CTUKT.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgrDM_CTUKT.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgrDM_CTUKT.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgrDM_CTUKT.GridColor = System.Drawing.Color.FromArgb(61, 149, 255);
            this.dgrDM_CTUKT.isBeginEdit = false;
            this.dgrDM_CTUKT.IsChildDGV = false;
            this.dgrDM_CTUKT.Location = new System.Drawing.Point(2, 2);
            this.dgrDM_CTUKT.Name = "dgrDM_CTUKT";
            this.dgrDM_CTUKT.RowHeadersVisible = false;
            this.dgrDM_CTUKT.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgrDM_CTUKT.Size = new System.Drawing.Size(497, 333);
            this.dgrDM_CTUKT.TabIndex = 1;
            // 
            // ifS2008_Panel1
            // 
            this.ifS2008_Panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ifS2008_Panel1.Controls.Add(this.dgrDM_CTUKT);
            this.ifS2008_Panel1.Location = new System.Drawing.Point(-2, -2);
            this.ifS2008_Panel1.Name = "ifS2008_Panel1";
            this.ifS2008_Panel1.Size = new System.Drawing.Size(500, 337);
            this.ifS2008_Panel1.TabIndex = 8;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.app1 = null;
            this.btnClose.currHeight = 0;
            this.btnClose.currWidth = 0;
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Image = global::VTHH.Properties.Resources.Exit;
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.Location = new System.Drawing.Point(422, 341);
            this.btnClose.Name = "btnClose";
            this.btnClose.NewFont = null;
            this.btnClose.NewSize = 0F;
            this.btnClose.Size = new System.Drawing.Size(63, 25);
            this.btnClose.TabIndex = 10;
            this.btnClose.Text = "Đó&ng";
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.app1 = null;
            this.btnSave.currHeight = 0;
            this.btnSave.currWidth = 0;
            this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.Image = global::VTHH.Properties.Resources.save;
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSave.Location = new System.Drawing.Point(353, 341);
            this.btnSave.Name = "btnSave";
            this.btnSave.NewFont = null;
            this.btnSave.NewSize = 0F;
            this.btnSave.Size = new System.Drawing.Size(63, 25);
            this.btnSave.TabIndex = 9;
            this.btnSave.Text = "&Lưu";
            this.btnSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // frmCNCT_KT_SCTC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(497, 372);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.ifS2008_Panel1);
            this.Name = "frmCNCT_KT_SCTC";
            this.Text = "Cap nhat so chung tu";
            this.Load += new System.EventHandler(this.frmCNCT_KT_SCTC_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgrDM_CTUKT)).EndInit();
            this.ifS2008_Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
