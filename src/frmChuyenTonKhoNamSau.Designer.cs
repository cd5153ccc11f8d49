namespace VTHH
{
    partial class frmChuyenTonKhoNamSau
    {
        private System.ComponentModel.IContainer components = null;
        private IFS2008_Controls.IFS2008_GroupBox ifS2008_GroupBox1;
        private IFS2008_Controls.IFS2008_Button btnOk;
        private IFS2008_Controls.IFS2008_Button ifS2008_Button11;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label2;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label1;
        private IFS2008_Controls.IFS2008_TextBox txttonam;
        private IFS2008_Controls.IFS2008_TextBox txtfromnam;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ifS2008_GroupBox1 = new IFS2008_Controls.IFS2008_GroupBox();
            this.txttonam = new IFS2008_Controls.IFS2008_TextBox();
            this.txtfromnam = new IFS2008_Controls.IFS2008_TextBox();
            this.ifS2008_Label2 = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Label1 = new IFS2008_Controls.IFS2008_Label();
            this.btnOk = new IFS2008_Controls.IFS2008_Button();
            this.ifS2008_Button11 = new IFS2008_Controls.IFS2008_Button();
            this.ifS2008_GroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ifS2008_GroupBox1
            // 
            this.ifS2008_GroupBox1.Controls.Add(this.txttonam);
            this.ifS2008_GroupBox1.Controls.Add(this.txtfromnam);
            this.ifS2008_GroupBox1.Controls.Add(this.ifS2008_Label2);
            this.ifS2008_GroupBox1.Controls.Add(this.ifS2008_Label1);
            this.ifS2008_GroupBox1.Location = new System.Drawing.Point(7, 5);
            this.ifS2008_GroupBox1.Name = "ifS2008_GroupBox1";
            this.ifS2008_GroupBox1.Size = new System.Drawing.Size(463, 79);
            this.ifS2008_GroupBox1.TabIndex = 0;
            this.ifS2008_GroupBox1.TabStop = false;
            // 
            // txttonam
            // 
            this.txttonam.app1 = null;
            this.txttonam.BackColor = System.Drawing.SystemColors.Window;
            this.txttonam.booAlowSendTabByKeyArrow = true;
            this.txttonam.currHeight = 0;
            this.txttonam.currWidth = 0;
            this.txttonam.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txttonam.FormName = "";
            this.txttonam.isUpper = false;
            this.txttonam.keyName = "F3";
            this.txttonam.keyNameOpenForm = "F9";
            this.txttonam.keyPressActive = true;
            this.txttonam.Location = new System.Drawing.Point(300, 24);
            this.txttonam.Name = "txttonam";
            this.txttonam.NewFont = null;
            this.txttonam.NewSize = 0F;
            this.txttonam.onlyInputNumber = false;
            this.txttonam.ReadOnly = true;
            this.txttonam.Size = new System.Drawing.Size(100, 20);
            this.txttonam.strToolTip = null;
            this.txttonam.TabIndex = 2;
            // 
            // txtfromnam
            // 
            this.txtfromnam.app1 = null;
            this.txtfromnam.booAlowSendTabByKeyArrow = true;
            this.txtfromnam.currHeight = 0;
            this.txtfromnam.currWidth = 0;
            this.txtfromnam.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtfromnam.FormName = "";
            this.txtfromnam.isUpper = false;
            this.txtfromnam.keyName = "F3";
            this.txtfromnam.keyNameOpenForm = "F9";
            this.txtfromnam.keyPressActive = true;
            this.txtfromnam.Location = new System.Drawing.Point(84, 24);
            this.txtfromnam.MaxLength = 4;
            this.txtfromnam.Name = "txtfromnam";
            this.txtfromnam.NewFont = null;
            this.txtfromnam.NewSize = 0F;
            this.txtfromnam.onlyInputNumber = false;
            this.txtfromnam.Size = new System.Drawing.Size(100, 20);
            this.txtfromnam.strToolTip = null;
            this.txtfromnam.TabIndex = 1;
            this.txtfromnam.TextChanged += new System.EventHandler(this.txtfromnam_TextChanged);
            // 
            // ifS2008_Label2
            // 
            this.ifS2008_Label2.app1 = null;
            this.ifS2008_Label2.AutoSize = true;
            this.ifS2008_Label2.currHeight = 0;
            this.ifS2008_Label2.currWidth = 0;
            this.ifS2008_Label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label2.Location = new System.Drawing.Point(221, 27);
            this.ifS2008_Label2.Name = "ifS2008_Label2";
            this.ifS2008_Label2.NewFont = null;
            this.ifS2008_Label2.NewSize = 0F;
            this.ifS2008_Label2.Size = new System.Drawing.Size(55, 13);
            this.ifS2008_Label2.TabIndex = 4;
            this.ifS2008_Label2.Text = "Sang năm";
            // 
            // ifS2008_Label1
            // 
            this.ifS2008_Label1.app1 = null;
            this.ifS2008_Label1.AutoSize = true;
            this.ifS2008_Label1.currHeight = 0;
            this.ifS2008_Label1.currWidth = 0;
            this.ifS2008_Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label1.Location = new System.Drawing.Point(6, 27);
            this.ifS2008_Label1.Name = "ifS2008_Label1";
            this.ifS2008_Label1.NewFont = null;
            this.ifS2008_Label1.NewSize = 0F;
            this.ifS2008_Label1.Size = new System.Drawing.Size(72, 13);
            this.ifS2008_Label1.TabIndex = 3;
            this.ifS2008_Label1.Text = "Chyển từ năm";
            // 
            // btnOk
            // 
            this.btnOk.app1 = null;
            this.btnOk.currHeight = 0;
            this.btnOk.currWidth = 0;
            this.btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.Image = global::VTHH.Properties.Resources._checked;
            this.btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOk.Location = new System.Drawing.Point(7, 90);
            this.btnOk.Name = "btnOk";
            this.btnOk.NewFont = null;
            this.btnOk.NewSize = 0F;
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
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
            this.ifS2008_Button11.Location = new System.Drawing.Point(88, 90);
            this.ifS2008_Button11.Name = "ifS2008_Button11";
            this.ifS2008_Button11.NewFont = null;
            this.ifS2008_Button11.NewSize = 0F;
            this.ifS2008_Button11.Size = new System.Drawing.Size(74, 24);
            this.ifS2008_Button11.TabIndex = 4;
            this.ifS2008_Button11.Text = "&Thoát ra";
            this.ifS2008_Button11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ifS2008_Button11.UseVisualStyleBackColor = true;
            this.ifS2008_Button11.Click += new System.EventHandler(this.ifS2008_Button11_Click);
            // 
            // frmChuyenTonKhoNamSau
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.ifS2008_Button11);
            this.Controls.Add(this.ifS2008_GroupBox1);
            this.Name = "frmChuyenTonKhoNamSau";
            this.Load += new System.EventHandler(this.frmChuyenTonKhoNamSau_Load);
            this.ifS2008_GroupBox1.ResumeLayout(false);
            this.ifS2008_GroupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
