/*
 * Lists the vouchers of one type and one report year from the CTU_NXHH table and hands the result
 * to an open MDI voucher form. The voucher form calls btnFilterFromForm with its own form name and
 * voucher type, which stores both and runs the first query. Later clicks on Lọc rerun the query
 * with whatever date, number and warehouse filters are filled in. On every run the caller is found
 * again by name among the MDI siblings, and it receives the table through its SetDataTableSearch
 * method, looked up by reflection.
 */
using System;
using System.Data;
using System.Windows.Forms;
using IFS2008_Controls;
using Npgsql;

namespace VTHH
{
    /// <summary>
    /// Lọc chứng từ: lists the vouchers of one type of the report year into the voucher form that
    /// opened it (its SetDataTableSearch), narrowed by date range, voucher number and warehouse.
    /// </summary>
    public class frmLocCTU : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Name of the calling form, matched against the names of the MdiChildren; it stays null
        /// until btnFilterFromForm runs.
        /// </summary>
        private string m_strFormName;
        private string m_strMaCTU;
        private IFS2008_Label lblTuNgay;
        private IFS2008_Label lblDenNgay;
        private IFS2008_Label lblSoCTU;
        private IFS2008_Label lblMaKho;
        private IFS2008_DateTextBox txtTuNgay;
        private IFS2008_DateTextBox txtDenNgay;
        private IFS2008_TextBox txtSoCTU;
        private IFS2008_TextBox txtMaKho;
        private IFS2008_Button btnLoc;
        private IFS2008_Button btnThoat;

        public frmLocCTU()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Remembers the voucher form and the voucher type, then filters.
        /// </summary>
        public void btnFilterFromForm(string strFormName, string strMaCTU)
        {
            m_strFormName = strFormName;
            m_strMaCTU = strMaCTU;
            this.Text = "Lọc chứng từ " + strMaCTU;
            // On a fresh form all filter boxes are empty, so this first run returns every voucher
            // of the type in the report year.
            btnLoc_Click(btnLoc, EventArgs.Empty);
        }

        private void btnLoc_Click(object sender, EventArgs e)
        {
            // Lọc does nothing until btnFilterFromForm has set the caller.
            if (m_strFormName == null) return;
            Form frmGoi = null;
            // The loop has no break, so if two children share the name, the last one in
            // MdiChildren is used.
            foreach (Form frm in this.MdiParent.MdiChildren)
                if (frm.Name == m_strFormName) frmGoi = frm;
            if (frmGoi == null)
            {
                alert.showDialog("Form " + m_strFormName + " đã đóng.", alertStyle.Warning);
                return;
            }
            string sql = "SELECT row_number() OVER (ORDER BY \"NGAY_CTU\", \"SO_CTU\") AS \"STT\", \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"MA_KHO\", \"MA_KHO2\", '' AS \"TONG_TIEN\", \"DIEN_GIAI\", \"NHAP_XUAT\", \"XNK\", \"MA_DTPN\", cast('t' as boolean) as \"TRANGTHAIDUYET\", \"TK_NO\", \"TK_CO\", \"SOHD_KH\", \"NGAYHD_KH\", \"USER_NAME\", \"PR_KEY\""
                + " FROM \"CTU_NXHH\" WHERE \"MA_CTU\" = @ma AND EXTRACT(YEAR FROM \"NGAY_CTU\") = @nam";
            NpgsqlCommand cmd = new NpgsqlCommand();
            cmd.Parameters.AddWithValue("ma", m_strMaCTU);
            // m_strNamBC must hold an integer, because Convert.ToInt32 throws FormatException on
            // any other text.
            cmd.Parameters.AddWithValue("nam", Convert.ToInt32(frmParent.m_strNamBC));
            // Each optional filter appends its condition and its parameter together. The ::date
            // cast drops the time of day, so both bounds include the whole day.
            if (!txtTuNgay.isTextNull)
            {
                sql += " AND \"NGAY_CTU\"::date >= @tu";
                cmd.Parameters.AddWithValue("tu", txtTuNgay.Date_DatabaseType.Date);
            }
            if (!txtDenNgay.isTextNull)
            {
                sql += " AND \"NGAY_CTU\"::date <= @den";
                cmd.Parameters.AddWithValue("den", txtDenNgay.Date_DatabaseType.Date);
            }
            if (txtSoCTU.Text.Trim() != "")
            {
                // The % wrapping makes this a case-insensitive contains match, so "12" matches
                // "PN0012".
                sql += " AND \"SO_CTU\" ILIKE @so";
                cmd.Parameters.AddWithValue("so", "%" + txtSoCTU.Text.Trim() + "%");
            }
            if (txtMaKho.Text.Trim() != "")
            {
                sql += " AND \"MA_KHO\" = @kho";
                cmd.Parameters.AddWithValue("kho", txtMaKho.Text.Trim());
            }
            cmd.CommandText = sql + " ORDER BY \"NGAY_CTU\", \"SO_CTU\"";
            DataTable dt = new DataTable();
            using (NpgsqlConnection conn = new NpgsqlConnection(frmParent.m_strCon))
            {
                cmd.Connection = conn;
                // Fill opens and closes the connection itself, and the using block disposes it
                // afterwards.
                new NpgsqlDataAdapter(cmd).Fill(dt);
            }
            // The caller needs a public SetDataTableSearch method that takes one DataTable;
            // otherwise GetMethod returns null and this line throws NullReferenceException.
            frmGoi.GetType().GetMethod("SetDataTableSearch").Invoke(frmGoi, new object[] { dt });
        }

        private void btnThoat_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lblTuNgay = new IFS2008_Label();
            this.lblDenNgay = new IFS2008_Label();
            this.lblSoCTU = new IFS2008_Label();
            this.lblMaKho = new IFS2008_Label();
            this.txtTuNgay = new IFS2008_DateTextBox(null);
            this.txtDenNgay = new IFS2008_DateTextBox(null);
            this.txtSoCTU = new IFS2008_TextBox();
            this.txtMaKho = new IFS2008_TextBox();
            this.btnLoc = new IFS2008_Button();
            this.btnThoat = new IFS2008_Button();
            this.SuspendLayout();
            this.lblTuNgay.Location = new System.Drawing.Point(12, 15);
            this.lblTuNgay.Size = new System.Drawing.Size(90, 20);
            this.lblTuNgay.Text = "Từ ngày";
            this.txtTuNgay.Location = new System.Drawing.Point(105, 12);
            this.txtTuNgay.Name = "txtTuNgay";
            this.txtTuNgay.Size = new System.Drawing.Size(100, 20);
            this.lblDenNgay.Location = new System.Drawing.Point(220, 15);
            this.lblDenNgay.Size = new System.Drawing.Size(70, 20);
            this.lblDenNgay.Text = "Đến ngày";
            this.txtDenNgay.Location = new System.Drawing.Point(295, 12);
            this.txtDenNgay.Name = "txtDenNgay";
            this.txtDenNgay.Size = new System.Drawing.Size(100, 20);
            this.lblSoCTU.Location = new System.Drawing.Point(12, 45);
            this.lblSoCTU.Size = new System.Drawing.Size(90, 20);
            this.lblSoCTU.Text = "Số chứng từ";
            this.txtSoCTU.Location = new System.Drawing.Point(105, 42);
            this.txtSoCTU.Name = "txtSoCTU";
            this.txtSoCTU.Size = new System.Drawing.Size(100, 20);
            this.lblMaKho.Location = new System.Drawing.Point(220, 45);
            this.lblMaKho.Size = new System.Drawing.Size(70, 20);
            this.lblMaKho.Text = "Mã kho";
            this.txtMaKho.Location = new System.Drawing.Point(295, 42);
            this.txtMaKho.Name = "txtMaKho";
            this.txtMaKho.Size = new System.Drawing.Size(100, 20);
            this.btnLoc.Location = new System.Drawing.Point(214, 75);
            this.btnLoc.Name = "btnLoc";
            this.btnLoc.Size = new System.Drawing.Size(85, 25);
            this.btnLoc.Text = "Lọc";
            this.btnLoc.Click += new EventHandler(this.btnLoc_Click);
            this.btnThoat.Location = new System.Drawing.Point(310, 75);
            this.btnThoat.Name = "btnThoat";
            this.btnThoat.Size = new System.Drawing.Size(85, 25);
            this.btnThoat.Text = "Thoát";
            this.btnThoat.Click += new EventHandler(this.btnThoat_Click);
            this.ClientSize = new System.Drawing.Size(410, 112);
            this.Controls.AddRange(new Control[] { lblTuNgay, txtTuNgay, lblDenNgay, txtDenNgay, lblSoCTU, txtSoCTU, lblMaKho, txtMaKho, btnLoc, btnThoat });
            this.Name = "frmLocCTU";
            this.Text = "Lọc chứng từ";
            this.ResumeLayout(false);
        }
    }
}
