/*
 * Lists the goods catalogue items whose PPTINH_GIA is 4, all ticked at first. When the user
 * confirms, it empties DMVT1, copies the ticked rows into DMVT1 in one transaction, and then calls
 * the stored procedure f_gvonvthhntxt_nsxtchobanghdon_nx with the chosen month, the report year
 * and the constant 4. Two connections are in play. conn is opened in the constructor and used by
 * the query helpers. connection and transaction are created afresh inside each SaveData call. The
 * order is Load, then optional tick changes, then btnOk_Click.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Npgsql;
using IFS2008_Controls;
using NpgsqlTypes;
namespace VTHH
{
    public class frmTINHGVNSXT : VTHH.frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Opened once in the constructor and shared by ExcuteNonQuery, FillDataTableReader,
        /// FillDataTable and ExecuteScalar; it stays open until Dispose.
        /// </summary>
        NpgsqlConnection conn;
        public string PP_GVON;
        DataTable dtGoc;
        /// <summary>
        /// Reassigned by every SaveData call and handed by ref to m_updateData.Insert, so each
        /// insert joins that call's transaction.
        /// </summary>
        NpgsqlConnection connection;
        NpgsqlTransaction transaction;
        private System.ComponentModel.IContainer components = null;
        private IFS2008_Controls.IFS2008_DataGridView dgr;
        private IFS2008_Controls.IFS2008_Button btnOk;
        private IFS2008_Controls.IFS2008_Button ifS2008_Button11;
        private IFS2008_Controls.IFS2008_Button btnNoneCheckAll;
        private IFS2008_Controls.IFS2008_Button btnCheckAll;
        private IFS2008_Controls.IFS2008_GroupBox ifS2008_GroupBox1;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label2;
        private IFS2008_Controls.IFS2008_Label txtNam;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label1;
        private IFS2008_Controls.IFS2008_NumericUpDown txtThang;
        private string strSQLCommand = "SELECT \"CHON_VTU\",\"MA_VTU\",\"TEN_VTU\",\"TEN_DVT\" FROM \"DMVT1\" ORDER BY \"MA_VTU\" ASC";
        public frmTINHGVNSXT()
        {
            conn = new NpgsqlConnection(frmParent.m_strCon);
            conn.Open();
            InitializeComponent();
        }
        /// <summary>
        /// Parameters are bound by position, pairing parameters[i] with sqldbtype[i] and values[i],
        /// so the other two arrays need at least parameters.Length entries. A handled exception
        /// leaves result at 0, the same value as a command that affects no rows.
        /// </summary>
        public int ExcuteNonQuery(string query, CommandType commandtype, string[] parameters, object[] values, NpgsqlDbType[] sqldbtype)
        {
            int result = 0;
            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = query;
                cmd.CommandType = commandtype;
                for (int i = 0; i < parameters.Length; i++)
                {
                    cmd.Parameters.Add(new NpgsqlParameter(parameters[i], sqldbtype[i])).Value = values[i];
                }
                result = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                IFS.ExceptionHandler.Process(ex);
            }
            return result;
        }

        /// <summary>
        /// Fills a DataTable completely, then returns a reader over it; returns null if the query
        /// throws.
        /// </summary>
        public DataTableReader FillDataTableReader(string strQuery, CommandType commandType)
        {
            DataTableReader resultTableRead = null;
            try
            {
                DataTable result = new DataTable();
                NpgsqlDataAdapter dtAdap = new NpgsqlDataAdapter(new NpgsqlCommand() { CommandText = strQuery, CommandType = commandType, Connection = conn });
                dtAdap.Fill(result);
                resultTableRead = result.CreateDataReader();
                dtAdap.Dispose();
            }
            catch (Exception ex)
            {
                IFS.ExceptionHandler.Process(ex);
            }
            return resultTableRead;
        }
        /// <summary>
        /// Returns an empty table rather than null when the query throws.
        /// </summary>
        public DataTable FillDataTable(string strQuery, CommandType commandType)
        {
            DataTable result = new DataTable();
            try
            {
                NpgsqlDataAdapter dtAdap = new NpgsqlDataAdapter(new NpgsqlCommand() { CommandText = strQuery, CommandType = commandType, Connection = conn });
                dtAdap.Fill(result);
                dtAdap.Dispose();
            }
            catch (Exception ex)
            {
                IFS.ExceptionHandler.Process(ex);
            }
            return result;
        }
        /// <summary>
        /// Returns null when the query throws, which looks the same as a query that yields no row.
        /// </summary>
        public Object ExecuteScalar(string strQuery, CommandType commandType)
        {
            Object result = null;
            NpgsqlCommand cmd = new NpgsqlCommand();
            cmd.CommandText = strQuery;
            cmd.Connection = conn;
            cmd.CommandType = commandType;
            try
            {
                result = cmd.ExecuteScalar();
            }
            catch (Exception ex)
            {
                IFS.ExceptionHandler.Process(ex);
            }
            return result;
        }
        
        private bool InsertHDON_NX(DataGridViewRow row)
        {
            return m_updateData.Insert("DMVT1", GetHtbHDON_NX(row), ref  transaction, ref connection);
        }
        /// <summary>
        /// Both null and DBNull become defaultValue. Hashtable.Add throws on a repeated key, so
        /// each key may be added only once per table.
        /// </summary>
        private void AddValueToHashtable(Hashtable htb, string key, Object value, Object defaultValue)
        {
            if (value == null || value == DBNull.Value)
            {
                htb.Add(key, defaultValue);
            }
            else
            {
                htb.Add(key, value);
            }
        }
        /// <summary>
        /// Keys mirror the grid columns and the DMVT1 columns; a missing CHON_VTU value is stored
        /// as true.
        /// </summary>
        private Hashtable GetHtbHDON_NX(DataGridViewRow row)
        {
            Hashtable htb = new Hashtable();
            AddValueToHashtable(htb, "MA_VTU", row.Cells["MA_VTU"].Value, "");
            AddValueToHashtable(htb, "TEN_VTU", row.Cells["TEN_VTU"].Value, "");
            AddValueToHashtable(htb, "TEN_DVT", row.Cells["TEN_DVT"].Value, "");
            AddValueToHashtable(htb, "CHON_VTU", row.Cells["CHON_VTU"].Value, true);
            return htb;
        }

        /// <summary>
        /// kq holds the result of the last insert, so it is true only if at least one row was
        /// ticked and every ticked insert succeeded. For example, with three rows where rows one
        /// and three are ticked and both inserts succeed, SaveData commits and returns true.
        /// </summary>
        private bool SaveData()
        {
            bool kq = false;
            connection = new NpgsqlConnection(frmParent.m_strCon);
            connection.Open();
            transaction = connection.BeginTransaction();
            int dem = 0;
            foreach (DataGridViewRow row in dgr.Rows)
            {
                if ((bool)row.Cells["CHON_VTU"].Value)
                {
                    // A failed insert abandons the whole save without committing, and with no
                    // ticked rows SaveData returns false and the costing is never run.
                    kq = InsertHDON_NX(row);
                    if (!kq) { connection.Close(); return false; }
                }
                else { dem++; }
            }
            // Reached only after every ticked row has been inserted.
            transaction.Commit();
            connection.Close();
            return kq;
        }
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Passing an empty condition clears DMVT1 outside SaveData's transaction, so the clear
            // stands even when SaveData returns false.
            m_updateData.Delete("DMVT1", "");
            if (SaveData() == true)
            {
                if (string.IsNullOrEmpty(txtThang.Value.ToString()))
                {
                    alert.showDialog(frmParent.m_strLanguage == "vi" ? "Chưa chọn tháng" : "English", alertStyle.Warning);
                    return;
                }
                // Arguments are the month from txtThang (1 to 12), the year parsed from the txtNam
                // text, and 4, the same method code the load query filters on. Any nonzero return
                // shows the first message; 0 shows the second.
                if (ExcuteNonQuery("f_gvonvthhntxt_nsxtchobanghdon_nx", System.Data.CommandType.StoredProcedure, new string[]{"$1",
                        "$2",
                        "$3" }, 
                    new object[]{Convert.ToDecimal(txtThang.Value.ToString().Trim()),
                        Convert.ToDecimal(txtNam.Text.Trim()),
                        4 }, 
                    new NpgsqlDbType[]{NpgsqlDbType.Numeric,
                        NpgsqlDbType.Numeric,
                        NpgsqlDbType.Numeric
                    }) !=0)
                {
                    alert.showDialog(frmParent.m_strLanguage == "vi" ? "Chương trình đã thực hiện song" : "English", alertStyle.Alert);
                    return;
                }
                else
                {
                alert.showDialog(frmParent.m_strLanguage == "vi" ? "Chưa tính giá vốn" : "English Error", alertStyle.Normal);
                return;
                }
            }
            // Reached only when SaveData returns false.
            alert.showDialog("Tính giá vốn không thành công.", IFS2008_Controls.alertStyle.Warning);
        }

        private void frmTINHGVNSXT_Load(object sender, EventArgs e)
        {
            txtNam.Text = frmParent.m_strNamBC;
            DataTable tbl=new DataTable();
            // CHON_VTU is a literal true, so every row starts ticked. The inner join leaves out
            // items whose MA_DVT has no match in DM_DVT.
            tbl = FillDataTable(" select True::boolean as \"CHON_VTU\", \"DM_HHOA\".\"MA_VTU\",\"DM_HHOA\".\"TEN_VTU\", \"DM_DVT\".\"TEN_DVT\" from \"DM_HHOA\" inner join \"DM_DVT\" on \"DM_HHOA\".\"MA_DVT\"=\"DM_DVT\".\"MA_DVT\" and \"DM_HHOA\".\"PPTINH_GIA\"=4 ", CommandType.Text);
            dgr.DataSource = tbl;
            // Indexes follow the select order: 0 is CHON_VTU, 1 is MA_VTU and 2 is TEN_VTU.
            dgr.Columns[0].Width = 50;
            dgr.Columns[1].Width = 70;
            dgr.Columns[2].Width = 100;
        }

        private void btnCheckAll_Click(object sender, EventArgs e)
        {
            // Column 0 is CHON_VTU, the flag SaveData reads to choose rows.
            for (int i = 0; i < dgr.Rows.Count; i++)
            {
                dgr[0, i].Value = true;
            }
        }

        private void btnNoneCheckAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < dgr.Rows.Count; i++)
            {
                dgr[0, i].Value = false;
            }
        }

        private void ifS2008_Button11_Click(object sender, EventArgs e)
        {
            this.Close();

        }

        /// <summary>
        /// Also disposes conn from the constructor; the per-save connection is closed inside
        /// SaveData instead.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (conn != null))
            {
                conn.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// txtThang is limited to 1 to 12 and starts at 1. txtNam is a label, so the year comes
        /// only from Load. dgr forbids user-added or user-deleted rows, so its rows are exactly the
        /// rows returned by the load query.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle headerStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgr = new IFS2008_Controls.IFS2008_DataGridView();
            this.btnOk = new IFS2008_Controls.IFS2008_Button();
            this.ifS2008_Button11 = new IFS2008_Controls.IFS2008_Button();
            this.btnNoneCheckAll = new IFS2008_Controls.IFS2008_Button();
            this.btnCheckAll = new IFS2008_Controls.IFS2008_Button();
            this.ifS2008_GroupBox1 = new IFS2008_Controls.IFS2008_GroupBox();
            this.ifS2008_Label2 = new IFS2008_Controls.IFS2008_Label();
            this.txtNam = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Label1 = new IFS2008_Controls.IFS2008_Label();
            this.txtThang = new IFS2008_Controls.IFS2008_NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.dgr)).BeginInit();
            this.ifS2008_GroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtThang)).BeginInit();
            this.SuspendLayout();
            // 
            // dgr
            // 
            this.dgr.AcceptLostfocus = true;
            this.dgr.AllowUserToAddRows = false;
            this.dgr.AllowUserToDeleteRows = false;
            this.dgr.AllowUserToResizeRows = false;
            this.dgr.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgr.booAllowAddRowByHotKey = true;
            this.dgr.booAllowAutoAddRows = true;
            this.dgr.booAllowDeleteValueOnCell = true;
            this.dgr.booAllowSelectNextCellWhenReadonly = true;
            this.dgr.booEnableSaveWidthColumn = true;
            this.dgr.booKeepFootRow = false;
            this.dgr.ClearNumberFormatCols = false;
            this.dgr.ColReadonlyName = "READONLY";
            this.dgr.ColSplitsName = "SPLITS";
            headerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = System.Drawing.SystemColors.Control;
            headerStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            headerStyle.ForeColor = System.Drawing.Color.Black;
            headerStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerStyle.SelectionForeColor = System.Drawing.Color.White;
            headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgr.ColumnHeadersDefaultCellStyle = headerStyle;
            this.dgr.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.Color.White;
            cellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = System.Drawing.Color.Black;
            cellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(228)))), ((int)(((byte)(248)))));
            cellStyle.SelectionForeColor = System.Drawing.Color.Black;
            cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgr.DefaultCellStyle = cellStyle;
            this.dgr.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            this.dgr.isBeginEdit = false;
            this.dgr.IsChildDGV = false;
            this.dgr.Location = new System.Drawing.Point(16, 107);
            this.dgr.Name = "dgr";
            this.dgr.RowHeadersVisible = false;
            this.dgr.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgr.Size = new System.Drawing.Size(431, 176);
            this.dgr.TabIndex = 66;
            // 
            // btnOk
            // 
            this.btnOk.app1 = null;
            this.btnOk.currHeight = 0;
            this.btnOk.currWidth = 0;
            this.btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.Image = global::VTHH.Properties.Resources._checked;
            this.btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOk.Location = new System.Drawing.Point(228, 77);
            this.btnOk.Name = "btnOk";
            this.btnOk.NewFont = null;
            this.btnOk.NewSize = 0F;
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 65;
            this.btnOk.Text = "Đồ&ng ý";
            this.btnOk.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // ifS2008_Button11
            // 
            this.ifS2008_Button11.app1 = null;
            this.ifS2008_Button11.currHeight = 0;
            this.ifS2008_Button11.currWidth = 0;
            this.ifS2008_Button11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Button11.Image = global::VTHH.Properties.Resources.Exit;
            this.ifS2008_Button11.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ifS2008_Button11.Location = new System.Drawing.Point(309, 77);
            this.ifS2008_Button11.Name = "ifS2008_Button11";
            this.ifS2008_Button11.NewFont = null;
            this.ifS2008_Button11.NewSize = 0F;
            this.ifS2008_Button11.Size = new System.Drawing.Size(74, 24);
            this.ifS2008_Button11.TabIndex = 64;
            this.ifS2008_Button11.Text = "&Thoát ra";
            this.ifS2008_Button11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ifS2008_Button11.UseVisualStyleBackColor = true;
            this.ifS2008_Button11.Click += new System.EventHandler(this.ifS2008_Button11_Click);
            // 
            // btnNoneCheckAll
            // 
            this.btnNoneCheckAll.app1 = null;
            this.btnNoneCheckAll.currHeight = 0;
            this.btnNoneCheckAll.currWidth = 0;
            this.btnNoneCheckAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNoneCheckAll.Image = global::VTHH.Properties.Resources.delete;
            this.btnNoneCheckAll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNoneCheckAll.Location = new System.Drawing.Point(90, 76);
            this.btnNoneCheckAll.Name = "btnNoneCheckAll";
            this.btnNoneCheckAll.NewFont = null;
            this.btnNoneCheckAll.NewSize = 0F;
            this.btnNoneCheckAll.Size = new System.Drawing.Size(90, 24);
            this.btnNoneCheckAll.TabIndex = 63;
            this.btnNoneCheckAll.Text = "&Bỏ chọn tất";
            this.btnNoneCheckAll.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNoneCheckAll.UseVisualStyleBackColor = true;
            this.btnNoneCheckAll.Click += new System.EventHandler(this.btnNoneCheckAll_Click);
            // 
            // btnCheckAll
            // 
            this.btnCheckAll.app1 = null;
            this.btnCheckAll.currHeight = 0;
            this.btnCheckAll.currWidth = 0;
            this.btnCheckAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCheckAll.Image = global::VTHH.Properties.Resources.a37;
            this.btnCheckAll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCheckAll.Location = new System.Drawing.Point(16, 76);
            this.btnCheckAll.Name = "btnCheckAll";
            this.btnCheckAll.NewFont = null;
            this.btnCheckAll.NewSize = 0F;
            this.btnCheckAll.Size = new System.Drawing.Size(72, 24);
            this.btnCheckAll.TabIndex = 62;
            this.btnCheckAll.Text = "&Chọn tất";
            this.btnCheckAll.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCheckAll.UseVisualStyleBackColor = true;
            this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
            // 
            // ifS2008_GroupBox1
            // 
            this.ifS2008_GroupBox1.Controls.Add(this.ifS2008_Label2);
            this.ifS2008_GroupBox1.Controls.Add(this.txtNam);
            this.ifS2008_GroupBox1.Controls.Add(this.ifS2008_Label1);
            this.ifS2008_GroupBox1.Controls.Add(this.txtThang);
            this.ifS2008_GroupBox1.Location = new System.Drawing.Point(12, 12);
            this.ifS2008_GroupBox1.Name = "ifS2008_GroupBox1";
            this.ifS2008_GroupBox1.Size = new System.Drawing.Size(431, 59);
            this.ifS2008_GroupBox1.TabIndex = 61;
            this.ifS2008_GroupBox1.TabStop = false;
            // 
            // ifS2008_Label2
            // 
            this.ifS2008_Label2.app1 = null;
            this.ifS2008_Label2.AutoSize = true;
            this.ifS2008_Label2.currHeight = 0;
            this.ifS2008_Label2.currWidth = 0;
            this.ifS2008_Label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label2.Location = new System.Drawing.Point(175, 23);
            this.ifS2008_Label2.Name = "ifS2008_Label2";
            this.ifS2008_Label2.NewFont = null;
            this.ifS2008_Label2.NewSize = 0F;
            this.ifS2008_Label2.Size = new System.Drawing.Size(29, 13);
            this.ifS2008_Label2.TabIndex = 2;
            this.ifS2008_Label2.Text = "Năm";
            // 
            // txtNam
            // 
            this.txtNam.app1 = null;
            this.txtNam.currHeight = 0;
            this.txtNam.currWidth = 0;
            this.txtNam.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNam.ForeColor = System.Drawing.Color.Black;
            this.txtNam.Location = new System.Drawing.Point(215, 23);
            this.txtNam.Name = "txtNam";
            this.txtNam.NewFont = null;
            this.txtNam.NewSize = 0F;
            this.txtNam.Size = new System.Drawing.Size(183, 16);
            this.txtNam.TabIndex = 3;
            // 
            // ifS2008_Label1
            // 
            this.ifS2008_Label1.app1 = null;
            this.ifS2008_Label1.AutoSize = true;
            this.ifS2008_Label1.currHeight = 0;
            this.ifS2008_Label1.currWidth = 0;
            this.ifS2008_Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label1.Location = new System.Drawing.Point(10, 24);
            this.ifS2008_Label1.Name = "ifS2008_Label1";
            this.ifS2008_Label1.NewFont = null;
            this.ifS2008_Label1.NewSize = 0F;
            this.ifS2008_Label1.Size = new System.Drawing.Size(62, 13);
            this.ifS2008_Label1.TabIndex = 0;
            this.ifS2008_Label1.Text = "Chọn tháng";
            // 
            // txtThang
            // 
            this.txtThang.Location = new System.Drawing.Point(78, 19);
            this.txtThang.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
            this.txtThang.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtThang.Name = "txtThang";
            this.txtThang.Size = new System.Drawing.Size(86, 20);
            this.txtThang.TabIndex = 1;
            this.txtThang.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // frmTINHGVNSXT
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(460, 293);
            this.Controls.Add(this.dgr);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.ifS2008_Button11);
            this.Controls.Add(this.btnNoneCheckAll);
            this.Controls.Add(this.btnCheckAll);
            this.Controls.Add(this.ifS2008_GroupBox1);
            this.Name = "frmTINHGVNSXT";
            this.Text = "Tính giá vốn nhập sau xuất trước";
            this.Load += new System.EventHandler(this.frmTINHGVNSXT_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgr)).EndInit();
            this.ifS2008_GroupBox1.ResumeLayout(false);
            this.ifS2008_GroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtThang)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
