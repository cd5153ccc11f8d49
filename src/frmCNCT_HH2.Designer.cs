namespace VTHH
{
    public partial class frmCNCT_HH2
    {
        /// <summary>Kept hidden: the invoice panel is shown and hidden from the toolbar's drop-down (miHienThongTinHDon).</summary>
        private IFS2008_Controls.IFS2008_CheckBox chkTTHoaDon;

        /// <summary>
        /// Layout of the goods voucher form: the voucher list on the left; under the toolbar the voucher type,
        /// warehouse and header fields, the detail grid and the totals on the right. The invoice panel and the
        /// partner box start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ifS2008_SplitContainer1 = new IFS2008_Controls.IFS2008_SplitContainer();
            this.btnGoTo = new IFS2008_Controls.IFS2008_btnGoTo();
            this.dgrLeft = new IFS2008_Controls.IFS2008_DataGridView();
            this.lblUSERS__USER_NAME = new IFS2008_Controls.IFS2008_Label();
            this.txtUSERS__USER_NAME = new IFS2008_Controls.IFS2008_TextBox();
            this.lblLAST_CTU = new IFS2008_Controls.IFS2008_Label();
            this.txtLAST_CTU = new IFS2008_Controls.IFS2008_TextBox();
            this.toolbar = new IFS2008_Controls.IFS2008_ToolStrip_Standard();
            this.pnlKho = new IFS2008_Controls.IFS2008_Panel();
            this.ifS2008_Label1 = new IFS2008_Controls.IFS2008_Label();
            this.cbbLoaiCT = new IFS2008_Controls.IFS2008_cbbListview_Label();
            this.lblKho = new IFS2008_Controls.IFS2008_Label();
            this.cbbKho = new IFS2008_Controls.IFS2008_cbbListview();
            this.ifS2008_Label20 = new IFS2008_Controls.IFS2008_Label();
            this.cbbDTPhapNhan = new IFS2008_Controls.IFS2008_cbbListview_Label();
            this.ifS2008_Label2 = new IFS2008_Controls.IFS2008_Label();
            this.cbbPTNX = new IFS2008_Controls.IFS2008_cbbListview_Label();
            this.ifS2008_Label8 = new IFS2008_Controls.IFS2008_Label();
            this.txtDienGiai = new IFS2008_Controls.IFS2008_TextBox();
            this.ifS2008_Panel12 = new IFS2008_Controls.IFS2008_Panel();
            this.lblSoPhieu = new IFS2008_Controls.IFS2008_Label();
            this.txtSoPhieuXuat = new IFS2008_Controls.IFS2008_TextBox();
            this.ifS2008_Panel13 = new IFS2008_Controls.IFS2008_Panel();
            this.lblNgayNhapXuat = new IFS2008_Controls.IFS2008_Label();
            this.txtNgayNhapXuat = new IFS2008_Controls.IFS2008_DateTextBox(this.components);
            this.ifS2008_Panel9 = new IFS2008_Controls.IFS2008_Panel();
            this.ifS2008_Label21 = new IFS2008_Controls.IFS2008_Label();
            this.txtNgayHT = new IFS2008_Controls.IFS2008_DateTextBox(this.components);
            this.pnlCTGS = new IFS2008_Controls.IFS2008_Panel();
            this.ifS2008_Label19 = new IFS2008_Controls.IFS2008_Label();
            this.txtSoCTGS = new IFS2008_Controls.IFS2008_TextBox();
            this.ifS2008_Label12 = new IFS2008_Controls.IFS2008_Label();
            this.txtNgayCTGS = new IFS2008_Controls.IFS2008_DateTextBox(this.components);
            this.chkTTHoaDon = new IFS2008_Controls.IFS2008_CheckBox();
            this.pnlTTHoaDon = new IFS2008_Controls.IFS2008_Panel();
            this.ifS2008_Panel1 = new IFS2008_Controls.IFS2008_Panel();
            this.ifS2008_Label11 = new IFS2008_Controls.IFS2008_Label();
            this.txtSoHoaDon = new IFS2008_Controls.IFS2008_TextBox();
            this.ifS2008_Panel10 = new IFS2008_Controls.IFS2008_Panel();
            this.ifS2008_Label17 = new IFS2008_Controls.IFS2008_Label();
            this.txtNgayHoaDon = new IFS2008_Controls.IFS2008_DateTextBox(this.components);
            this.ifS2008_Panel11 = new IFS2008_Controls.IFS2008_Panel();
            this.ifS2008_Label18 = new IFS2008_Controls.IFS2008_Label();
            this.txtSoSerieVAT = new IFS2008_Controls.IFS2008_TextBox();
            this.ifS2008_GroupBox1 = new IFS2008_Controls.IFS2008_GroupBox();
            this.ifS2008_Label7 = new IFS2008_Controls.IFS2008_Label();
            this.txtDiaChi = new IFS2008_Controls.IFS2008_TextBox();
            this.ifS2008_Label6 = new IFS2008_Controls.IFS2008_Label();
            this.txtSoDienThoai = new IFS2008_Controls.IFS2008_TextBox();
            this.ifS2008_Label9 = new IFS2008_Controls.IFS2008_Label();
            this.txtMaSoThueVAT = new IFS2008_Controls.IFS2008_TextBox();
            this.chkXuatNhapKhau = new IFS2008_Controls.IFS2008_CheckBox();
            this.chkNgoaiTe = new IFS2008_Controls.IFS2008_CheckBox();
            this.ifS2008_Label3 = new IFS2008_Controls.IFS2008_Label();
            this.cbbMaNTE = new IFS2008_Controls.IFS2008_cbbListview();
            this.ifS2008_Label10 = new IFS2008_Controls.IFS2008_Label();
            this.txtTyGiaTT = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.ifS2008_Label4 = new IFS2008_Controls.IFS2008_Label();
            this.txtTyGiaHT = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.btnAdd = new IFS2008_Controls.IFS2008_ButtonText();
            this.btnDelete = new IFS2008_Controls.IFS2008_ButtonText();
            this.dgrChiTiet = new IFS2008_Controls.IFS2008_DataGridView();
            this.ifS2008_Label5 = new IFS2008_Controls.IFS2008_Label();
            this.lblSoLuongTon = new IFS2008_Controls.IFS2008_Label();
            this.lblMaHang = new IFS2008_Controls.IFS2008_Label();
            this.lblTonSoLuong = new IFS2008_Controls.IFS2008_Label();
            this.lblCongThuc = new IFS2008_Controls.IFS2008_Label();
            this.lblTongTienHang = new IFS2008_Controls.IFS2008_Label();
            this.txtTongTienHang = new IFS2008_Controls.IFS2008_TextBoxNumber();
            this.lblTongChietKhau = new IFS2008_Controls.IFS2008_Label();
            this.txtTongChietKhau = new IFS2008_Controls.IFS2008_TextBoxNumber();
            this.lblTongThueVAT = new IFS2008_Controls.IFS2008_Label();
            this.txtTongThue = new IFS2008_Controls.IFS2008_TextBoxNumber();
            this.lblChiPhi = new IFS2008_Controls.IFS2008_Label();
            this.txtTongChiPhi = new IFS2008_Controls.IFS2008_TextBoxNumber();
            this.lblThueNK = new IFS2008_Controls.IFS2008_Label();
            this.txtTongThueNK = new IFS2008_Controls.IFS2008_TextBoxNumber();
            this.lblThueTTDB = new IFS2008_Controls.IFS2008_Label();
            this.txtTongThueTTDB = new IFS2008_Controls.IFS2008_TextBoxNumber();
            this.lblTongCong = new IFS2008_Controls.IFS2008_Label();
            this.txtTongCong = new IFS2008_Controls.IFS2008_TextBoxNumber();
            this.lblHelp = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_SplitContainer1.Panel1.SuspendLayout();
            this.ifS2008_SplitContainer1.Panel2.SuspendLayout();
            this.ifS2008_SplitContainer1.SuspendLayout();
            this.pnlKho.SuspendLayout();
            this.ifS2008_Panel12.SuspendLayout();
            this.ifS2008_Panel13.SuspendLayout();
            this.ifS2008_Panel9.SuspendLayout();
            this.pnlCTGS.SuspendLayout();
            this.pnlTTHoaDon.SuspendLayout();
            this.ifS2008_Panel1.SuspendLayout();
            this.ifS2008_Panel10.SuspendLayout();
            this.ifS2008_Panel11.SuspendLayout();
            this.ifS2008_GroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgrChiTiet)).BeginInit();
            this.SuspendLayout();
            // 
            // ifS2008_SplitContainer1
            // 
            this.ifS2008_SplitContainer1.Name = "ifS2008_SplitContainer1";
            this.ifS2008_SplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.btnGoTo);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.dgrLeft);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.lblUSERS__USER_NAME);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.txtUSERS__USER_NAME);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.lblLAST_CTU);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.txtLAST_CTU);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.toolbar);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlKho);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Panel12);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Panel13);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Panel9);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlCTGS);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.chkTTHoaDon);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlTTHoaDon);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_GroupBox1);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.chkXuatNhapKhau);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.chkNgoaiTe);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label3);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.cbbMaNTE);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label10);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.txtTyGiaTT);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label4);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.txtTyGiaHT);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.btnAdd);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.btnDelete);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.dgrChiTiet);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label5);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblSoLuongTon);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblMaHang);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblTonSoLuong);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblCongThuc);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblTongTienHang);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.txtTongTienHang);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblTongChietKhau);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.txtTongChietKhau);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblTongThueVAT);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.txtTongThue);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblChiPhi);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.txtTongChiPhi);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblThueNK);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.txtTongThueNK);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblThueTTDB);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.txtTongThueTTDB);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblTongCong);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.txtTongCong);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblHelp);
            this.ifS2008_SplitContainer1.Size = new System.Drawing.Size(1131, 666);
            this.ifS2008_SplitContainer1.SplitterDistance = 199;
            this.ifS2008_SplitContainer1.SplitterWidth = 1;
            this.ifS2008_SplitContainer1.TabIndex = 0;
            // 
            // btnGoTo
            // 
            this.btnGoTo.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.btnGoTo.Location = new System.Drawing.Point(0, 3);
            this.btnGoTo.Name = "btnGoTo";
            this.btnGoTo.Size = new System.Drawing.Size(199, 22);
            this.btnGoTo.TabIndex = 0;
            // 
            // dgrLeft
            // 
            this.dgrLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.dgrLeft.Location = new System.Drawing.Point(0, 31);
            this.dgrLeft.Name = "dgrLeft";
            this.dgrLeft.ReadOnly = true;
            this.dgrLeft.Size = new System.Drawing.Size(199, 606);
            this.dgrLeft.TabIndex = 1;
            this.dgrLeft.AllowUserToAddRows = false;
            this.dgrLeft.AllowUserToDeleteRows = false;
            this.dgrLeft.BackgroundColor = System.Drawing.Color.White;
            this.dgrLeft.MultiSelect = false;
            this.dgrLeft.RowHeadersVisible = false;
            this.dgrLeft.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgrLeft.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrLeft_RowEnter);
            // 
            // lblUSERS__USER_NAME
            // 
            this.lblUSERS__USER_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblUSERS__USER_NAME.AutoSize = true;
            this.lblUSERS__USER_NAME.Location = new System.Drawing.Point(2, 647);
            this.lblUSERS__USER_NAME.Name = "lblUSERS__USER_NAME";
            this.lblUSERS__USER_NAME.Text = "NSD";
            // 
            // txtUSERS__USER_NAME
            // 
            this.txtUSERS__USER_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.txtUSERS__USER_NAME.BackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            this.txtUSERS__USER_NAME.ForeColor = System.Drawing.Color.Red;
            this.txtUSERS__USER_NAME.Location = new System.Drawing.Point(31, 644);
            this.txtUSERS__USER_NAME.Name = "txtUSERS__USER_NAME";
            this.txtUSERS__USER_NAME.ReadOnly = true;
            this.txtUSERS__USER_NAME.Size = new System.Drawing.Size(61, 20);
            this.txtUSERS__USER_NAME.TabIndex = 2;
            // 
            // lblLAST_CTU
            // 
            this.lblLAST_CTU.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblLAST_CTU.AutoSize = true;
            this.lblLAST_CTU.Location = new System.Drawing.Point(95, 647);
            this.lblLAST_CTU.Name = "lblLAST_CTU";
            this.lblLAST_CTU.Text = "SCTC";
            // 
            // txtLAST_CTU
            // 
            this.txtLAST_CTU.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.txtLAST_CTU.BackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            this.txtLAST_CTU.ForeColor = System.Drawing.Color.Red;
            this.txtLAST_CTU.Location = new System.Drawing.Point(133, 644);
            this.txtLAST_CTU.Name = "txtLAST_CTU";
            this.txtLAST_CTU.ReadOnly = true;
            this.txtLAST_CTU.Size = new System.Drawing.Size(64, 20);
            this.txtLAST_CTU.TabIndex = 3;
            this.txtLAST_CTU.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtLAST_CTU.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.txtLAST_CTU_MouseDoubleClick);
            // 
            // toolbar
            // 
            this.toolbar.Location = new System.Drawing.Point(0, 0);
            this.toolbar.Name = "toolbar";
            this.toolbar.Size = new System.Drawing.Size(931, 36);
            this.toolbar.TabIndex = 20;
            this.toolbar.AutoSize = false;
            this.toolbar.tsbAddText = "&Thêm mới";
            this.toolbar.tsbEditText = "&Sửa";
            this.toolbar.tsbCopyText = "S&ao chép";
            this.toolbar.tsbCancelText = "&Khôi phục";
            this.toolbar.tsbSaveText = "&Lưu";
            this.toolbar.tsbDelText = "&Xóa";
            this.toolbar.tsbRefreshText = "Là&m mới";
            this.toolbar.tsbPrintText = "I&n";
            this.toolbar.tsbSearchText = "Tìm k&iếm";
            this.toolbar.tsbExitText = "T&hoát";
            this.toolbar.tsbCancelEnable = false;
            this.toolbar.tsbSaveEnable = false;
            this.toolbar.tbDDbtn1.Text = "Tiện ích";
            this.toolbar.tbbtnAdd_Click += new System.EventHandler(this.toolbar_tbbtnAdd_Click);
            this.toolbar.tbbtnEdit_Click += new System.EventHandler(this.toolbar_tbbtnEdit_Click);
            this.toolbar.tbbtnCopy_Click += new System.EventHandler(this.toolbar_tbbtnCopy_Click);
            this.toolbar.tbbtnCancel_Click += new System.EventHandler(this.toolbar_tbbtnCancel_Click);
            this.toolbar.tbbtnSave_Click += new System.EventHandler(this.toolbar_tbbtnSave_Click);
            this.toolbar.tbbtnDel_Click += new System.EventHandler(this.toolbar_tbbtnDel_Click);
            this.toolbar.tbbtnRefresh_Click += new System.EventHandler(this.toolbar_tbbtnRefresh_Click);
            this.toolbar.tbbtnPrint_Click += new System.EventHandler(this.toolbar_tbbtnPrint_Click);
            this.toolbar.tbbtnSearch_Click += new System.EventHandler(this.toolbar_tbbtnSearch_Click);
            this.toolbar.tbbtnExit_Click += new System.EventHandler(this.toolbar_tbbtnExit_Click);
            // 
            // pnlKho
            // 
            this.pnlKho.Location = new System.Drawing.Point(0, 38);
            this.pnlKho.Name = "pnlKho";
            this.pnlKho.Size = new System.Drawing.Size(480, 138);
            this.pnlKho.TabIndex = 0;
            this.pnlKho.Controls.Add(this.ifS2008_Label1);
            this.pnlKho.Controls.Add(this.cbbLoaiCT);
            this.pnlKho.Controls.Add(this.lblKho);
            this.pnlKho.Controls.Add(this.cbbKho);
            this.pnlKho.Controls.Add(this.ifS2008_Label20);
            this.pnlKho.Controls.Add(this.cbbDTPhapNhan);
            this.pnlKho.Controls.Add(this.ifS2008_Label2);
            this.pnlKho.Controls.Add(this.cbbPTNX);
            this.pnlKho.Controls.Add(this.ifS2008_Label8);
            this.pnlKho.Controls.Add(this.txtDienGiai);
            // 
            // ifS2008_Label1
            // 
            this.ifS2008_Label1.AutoSize = true;
            this.ifS2008_Label1.Location = new System.Drawing.Point(10, 8);
            this.ifS2008_Label1.Name = "ifS2008_Label1";
            this.ifS2008_Label1.Text = "Loại chứng từ";
            // 
            // cbbLoaiCT
            // 
            this.cbbLoaiCT.Location = new System.Drawing.Point(105, 4);
            this.cbbLoaiCT.Name = "cbbLoaiCT";
            this.cbbLoaiCT.Size = new System.Drawing.Size(310, 22);
            this.cbbLoaiCT.TabIndex = 0;
            this.cbbLoaiCT.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbLoaiCT_selectedIndexChange);
            // 
            // lblKho
            // 
            this.lblKho.AutoSize = true;
            this.lblKho.Location = new System.Drawing.Point(10, 36);
            this.lblKho.Name = "lblKho";
            this.lblKho.Text = "Kho";
            // 
            // cbbKho
            // 
            this.cbbKho.FormName = "frmDM_KHO";
            this.cbbKho.Location = new System.Drawing.Point(105, 32);
            this.cbbKho.Name = "cbbKho";
            this.cbbKho.Size = new System.Drawing.Size(100, 22);
            this.cbbKho.TabIndex = 1;
            // 
            // ifS2008_Label20
            // 
            this.ifS2008_Label20.AutoSize = true;
            this.ifS2008_Label20.Location = new System.Drawing.Point(10, 64);
            this.ifS2008_Label20.Name = "ifS2008_Label20";
            this.ifS2008_Label20.Text = "ĐT pháp nhân";
            // 
            // cbbDTPhapNhan
            // 
            this.cbbDTPhapNhan.FormName = "frmDM_DTPN";
            this.cbbDTPhapNhan.EnterTab = true;
            this.cbbDTPhapNhan.Location = new System.Drawing.Point(105, 60);
            this.cbbDTPhapNhan.Name = "cbbDTPhapNhan";
            this.cbbDTPhapNhan.Size = new System.Drawing.Size(310, 22);
            this.cbbDTPhapNhan.TabIndex = 2;
            // 
            // ifS2008_Label2
            // 
            this.ifS2008_Label2.AutoSize = true;
            this.ifS2008_Label2.Location = new System.Drawing.Point(10, 92);
            this.ifS2008_Label2.Name = "ifS2008_Label2";
            this.ifS2008_Label2.Text = "Phương thức NX";
            // 
            // cbbPTNX
            // 
            this.cbbPTNX.FormName = "frmDM_PTNX";
            this.cbbPTNX.EnterTab = true;
            this.cbbPTNX.Location = new System.Drawing.Point(105, 88);
            this.cbbPTNX.Name = "cbbPTNX";
            this.cbbPTNX.Size = new System.Drawing.Size(310, 22);
            this.cbbPTNX.TabIndex = 3;
            this.cbbPTNX.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbPTNX_selectedIndexChange);
            // 
            // ifS2008_Label8
            // 
            this.ifS2008_Label8.AutoSize = true;
            this.ifS2008_Label8.Location = new System.Drawing.Point(10, 120);
            this.ifS2008_Label8.Name = "ifS2008_Label8";
            this.ifS2008_Label8.Text = "Diễn giải";
            // 
            // txtDienGiai
            // 
            this.txtDienGiai.Location = new System.Drawing.Point(105, 117);
            this.txtDienGiai.MaxLength = 200;
            this.txtDienGiai.Name = "txtDienGiai";
            this.txtDienGiai.Size = new System.Drawing.Size(370, 20);
            this.txtDienGiai.TabIndex = 4;
            // 
            // ifS2008_Panel12
            // 
            this.ifS2008_Panel12.Location = new System.Drawing.Point(490, 39);
            this.ifS2008_Panel12.Name = "ifS2008_Panel12";
            this.ifS2008_Panel12.Size = new System.Drawing.Size(61, 42);
            this.ifS2008_Panel12.TabIndex = 1;
            this.ifS2008_Panel12.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ifS2008_Panel12.Controls.Add(this.lblSoPhieu);
            this.ifS2008_Panel12.Controls.Add(this.txtSoPhieuXuat);
            // 
            // lblSoPhieu
            // 
            this.lblSoPhieu.AutoSize = true;
            this.lblSoPhieu.Location = new System.Drawing.Point(1, 5);
            this.lblSoPhieu.Name = "lblSoPhieu";
            this.lblSoPhieu.Text = "Số phiếu";
            // 
            // txtSoPhieuXuat
            // 
            this.txtSoPhieuXuat.Location = new System.Drawing.Point(0, 22);
            this.txtSoPhieuXuat.MaxLength = 10;
            this.txtSoPhieuXuat.Name = "txtSoPhieuXuat";
            this.txtSoPhieuXuat.Size = new System.Drawing.Size(61, 20);
            this.txtSoPhieuXuat.TabIndex = 0;
            // 
            // ifS2008_Panel13
            // 
            this.ifS2008_Panel13.Location = new System.Drawing.Point(553, 39);
            this.ifS2008_Panel13.Name = "ifS2008_Panel13";
            this.ifS2008_Panel13.Size = new System.Drawing.Size(66, 42);
            this.ifS2008_Panel13.TabIndex = 2;
            this.ifS2008_Panel13.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ifS2008_Panel13.Controls.Add(this.lblNgayNhapXuat);
            this.ifS2008_Panel13.Controls.Add(this.txtNgayNhapXuat);
            // 
            // lblNgayNhapXuat
            // 
            this.lblNgayNhapXuat.AutoSize = true;
            this.lblNgayNhapXuat.Location = new System.Drawing.Point(1, 5);
            this.lblNgayNhapXuat.Name = "lblNgayNhapXuat";
            this.lblNgayNhapXuat.Text = "Ngày NX";
            // 
            // txtNgayNhapXuat
            // 
            this.txtNgayNhapXuat.AllowNull = true;
            this.txtNgayNhapXuat.Location = new System.Drawing.Point(0, 22);
            this.txtNgayNhapXuat.Name = "txtNgayNhapXuat";
            this.txtNgayNhapXuat.Size = new System.Drawing.Size(66, 20);
            this.txtNgayNhapXuat.TabIndex = 0;
            // 
            // ifS2008_Panel9
            // 
            this.ifS2008_Panel9.Location = new System.Drawing.Point(621, 39);
            this.ifS2008_Panel9.Name = "ifS2008_Panel9";
            this.ifS2008_Panel9.Size = new System.Drawing.Size(66, 42);
            this.ifS2008_Panel9.TabIndex = 3;
            this.ifS2008_Panel9.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ifS2008_Panel9.Controls.Add(this.ifS2008_Label21);
            this.ifS2008_Panel9.Controls.Add(this.txtNgayHT);
            // 
            // ifS2008_Label21
            // 
            this.ifS2008_Label21.AutoSize = true;
            this.ifS2008_Label21.Location = new System.Drawing.Point(1, 5);
            this.ifS2008_Label21.Name = "ifS2008_Label21";
            this.ifS2008_Label21.Text = "Ngày HT";
            // 
            // txtNgayHT
            // 
            this.txtNgayHT.AllowNull = true;
            this.txtNgayHT.Location = new System.Drawing.Point(0, 22);
            this.txtNgayHT.Name = "txtNgayHT";
            this.txtNgayHT.Size = new System.Drawing.Size(66, 20);
            this.txtNgayHT.TabIndex = 0;
            // 
            // pnlCTGS
            // 
            this.pnlCTGS.Location = new System.Drawing.Point(689, 39);
            this.pnlCTGS.Name = "pnlCTGS";
            this.pnlCTGS.Size = new System.Drawing.Size(156, 42);
            this.pnlCTGS.TabIndex = 4;
            this.pnlCTGS.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.pnlCTGS.Controls.Add(this.ifS2008_Label19);
            this.pnlCTGS.Controls.Add(this.txtSoCTGS);
            this.pnlCTGS.Controls.Add(this.ifS2008_Label12);
            this.pnlCTGS.Controls.Add(this.txtNgayCTGS);
            // 
            // ifS2008_Label19
            // 
            this.ifS2008_Label19.AutoSize = true;
            this.ifS2008_Label19.Location = new System.Drawing.Point(1, 5);
            this.ifS2008_Label19.Name = "ifS2008_Label19";
            this.ifS2008_Label19.Text = "CTGS";
            // 
            // txtSoCTGS
            // 
            this.txtSoCTGS.Location = new System.Drawing.Point(0, 22);
            this.txtSoCTGS.Name = "txtSoCTGS";
            this.txtSoCTGS.Size = new System.Drawing.Size(80, 20);
            this.txtSoCTGS.TabIndex = 0;
            this.txtSoCTGS.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSoCTGS_KeyDown);
            this.txtSoCTGS.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.txtSoCTGS_MouseDoubleClick);
            // 
            // ifS2008_Label12
            // 
            this.ifS2008_Label12.AutoSize = true;
            this.ifS2008_Label12.Location = new System.Drawing.Point(83, 5);
            this.ifS2008_Label12.Name = "ifS2008_Label12";
            this.ifS2008_Label12.Text = "Ngày CTGS";
            // 
            // txtNgayCTGS
            // 
            this.txtNgayCTGS.AllowNull = true;
            this.txtNgayCTGS.Location = new System.Drawing.Point(82, 22);
            this.txtNgayCTGS.Name = "txtNgayCTGS";
            this.txtNgayCTGS.Size = new System.Drawing.Size(74, 20);
            this.txtNgayCTGS.TabIndex = 1;
            // 
            // chkTTHoaDon
            // 
            this.chkTTHoaDon.AutoSize = true;
            this.chkTTHoaDon.Location = new System.Drawing.Point(490, 88);
            this.chkTTHoaDon.Name = "chkTTHoaDon";
            this.chkTTHoaDon.TabIndex = 5;
            this.chkTTHoaDon.Text = "Hiện thông tin hóa đơn";
            this.chkTTHoaDon.Visible = false;
            this.chkTTHoaDon.CheckedChanged += new System.EventHandler(this.chkTTHoaDon_CheckedChanged);
            // 
            // pnlTTHoaDon
            // 
            this.pnlTTHoaDon.Location = new System.Drawing.Point(490, 88);
            this.pnlTTHoaDon.Name = "pnlTTHoaDon";
            this.pnlTTHoaDon.Size = new System.Drawing.Size(240, 45);
            this.pnlTTHoaDon.TabIndex = 6;
            this.pnlTTHoaDon.Visible = false;
            this.pnlTTHoaDon.Controls.Add(this.ifS2008_Panel1);
            this.pnlTTHoaDon.Controls.Add(this.ifS2008_Panel10);
            this.pnlTTHoaDon.Controls.Add(this.ifS2008_Panel11);
            // 
            // ifS2008_Panel1
            // 
            this.ifS2008_Panel1.Location = new System.Drawing.Point(0, 0);
            this.ifS2008_Panel1.Name = "ifS2008_Panel1";
            this.ifS2008_Panel1.Size = new System.Drawing.Size(78, 45);
            this.ifS2008_Panel1.TabIndex = 0;
            this.ifS2008_Panel1.Controls.Add(this.ifS2008_Label11);
            this.ifS2008_Panel1.Controls.Add(this.txtSoHoaDon);
            // 
            // ifS2008_Label11
            // 
            this.ifS2008_Label11.AutoSize = true;
            this.ifS2008_Label11.Location = new System.Drawing.Point(1, 5);
            this.ifS2008_Label11.Name = "ifS2008_Label11";
            this.ifS2008_Label11.Text = "Số hóa đơn";
            // 
            // txtSoHoaDon
            // 
            this.txtSoHoaDon.Location = new System.Drawing.Point(0, 22);
            this.txtSoHoaDon.Name = "txtSoHoaDon";
            this.txtSoHoaDon.Size = new System.Drawing.Size(78, 20);
            this.txtSoHoaDon.TabIndex = 0;
            // 
            // ifS2008_Panel10
            // 
            this.ifS2008_Panel10.Location = new System.Drawing.Point(80, 0);
            this.ifS2008_Panel10.Name = "ifS2008_Panel10";
            this.ifS2008_Panel10.Size = new System.Drawing.Size(78, 45);
            this.ifS2008_Panel10.TabIndex = 1;
            this.ifS2008_Panel10.Controls.Add(this.ifS2008_Label17);
            this.ifS2008_Panel10.Controls.Add(this.txtNgayHoaDon);
            // 
            // ifS2008_Label17
            // 
            this.ifS2008_Label17.AutoSize = true;
            this.ifS2008_Label17.Location = new System.Drawing.Point(1, 5);
            this.ifS2008_Label17.Name = "ifS2008_Label17";
            this.ifS2008_Label17.Text = "Ngày hóa đơn";
            // 
            // txtNgayHoaDon
            // 
            this.txtNgayHoaDon.AllowNull = true;
            this.txtNgayHoaDon.Location = new System.Drawing.Point(0, 22);
            this.txtNgayHoaDon.Name = "txtNgayHoaDon";
            this.txtNgayHoaDon.Size = new System.Drawing.Size(78, 20);
            this.txtNgayHoaDon.TabIndex = 0;
            // 
            // ifS2008_Panel11
            // 
            this.ifS2008_Panel11.Location = new System.Drawing.Point(160, 0);
            this.ifS2008_Panel11.Name = "ifS2008_Panel11";
            this.ifS2008_Panel11.Size = new System.Drawing.Size(78, 45);
            this.ifS2008_Panel11.TabIndex = 2;
            this.ifS2008_Panel11.Controls.Add(this.ifS2008_Label18);
            this.ifS2008_Panel11.Controls.Add(this.txtSoSerieVAT);
            // 
            // ifS2008_Label18
            // 
            this.ifS2008_Label18.AutoSize = true;
            this.ifS2008_Label18.Location = new System.Drawing.Point(1, 5);
            this.ifS2008_Label18.Name = "ifS2008_Label18";
            this.ifS2008_Label18.Text = "Số serie VAT";
            // 
            // txtSoSerieVAT
            // 
            this.txtSoSerieVAT.Location = new System.Drawing.Point(0, 22);
            this.txtSoSerieVAT.Name = "txtSoSerieVAT";
            this.txtSoSerieVAT.Size = new System.Drawing.Size(78, 20);
            this.txtSoSerieVAT.TabIndex = 0;
            // 
            // ifS2008_GroupBox1
            // 
            this.ifS2008_GroupBox1.Location = new System.Drawing.Point(490, 134);
            this.ifS2008_GroupBox1.Name = "ifS2008_GroupBox1";
            this.ifS2008_GroupBox1.Size = new System.Drawing.Size(374, 40);
            this.ifS2008_GroupBox1.TabIndex = 7;
            this.ifS2008_GroupBox1.Text = "Đối tượng pháp nhân";
            this.ifS2008_GroupBox1.Visible = false;
            this.ifS2008_GroupBox1.Controls.Add(this.ifS2008_Label7);
            this.ifS2008_GroupBox1.Controls.Add(this.txtDiaChi);
            this.ifS2008_GroupBox1.Controls.Add(this.ifS2008_Label6);
            this.ifS2008_GroupBox1.Controls.Add(this.txtSoDienThoai);
            this.ifS2008_GroupBox1.Controls.Add(this.ifS2008_Label9);
            this.ifS2008_GroupBox1.Controls.Add(this.txtMaSoThueVAT);
            // 
            // ifS2008_Label7
            // 
            this.ifS2008_Label7.AutoSize = true;
            this.ifS2008_Label7.Location = new System.Drawing.Point(4, 4);
            this.ifS2008_Label7.Name = "ifS2008_Label7";
            this.ifS2008_Label7.Text = "Địa chỉ";
            // 
            // txtDiaChi
            // 
            this.txtDiaChi.Location = new System.Drawing.Point(4, 17);
            this.txtDiaChi.Name = "txtDiaChi";
            this.txtDiaChi.ReadOnly = true;
            this.txtDiaChi.Size = new System.Drawing.Size(176, 20);
            this.txtDiaChi.TabIndex = 0;
            // 
            // ifS2008_Label6
            // 
            this.ifS2008_Label6.AutoSize = true;
            this.ifS2008_Label6.Location = new System.Drawing.Point(188, 4);
            this.ifS2008_Label6.Name = "ifS2008_Label6";
            this.ifS2008_Label6.Text = "Điện thoại";
            // 
            // txtSoDienThoai
            // 
            this.txtSoDienThoai.Location = new System.Drawing.Point(188, 17);
            this.txtSoDienThoai.Name = "txtSoDienThoai";
            this.txtSoDienThoai.ReadOnly = true;
            this.txtSoDienThoai.Size = new System.Drawing.Size(90, 20);
            this.txtSoDienThoai.TabIndex = 1;
            // 
            // ifS2008_Label9
            // 
            this.ifS2008_Label9.AutoSize = true;
            this.ifS2008_Label9.Location = new System.Drawing.Point(278, 4);
            this.ifS2008_Label9.Name = "ifS2008_Label9";
            this.ifS2008_Label9.Text = "Mã số thuế";
            // 
            // txtMaSoThueVAT
            // 
            this.txtMaSoThueVAT.Location = new System.Drawing.Point(278, 17);
            this.txtMaSoThueVAT.Name = "txtMaSoThueVAT";
            this.txtMaSoThueVAT.ReadOnly = true;
            this.txtMaSoThueVAT.Size = new System.Drawing.Size(90, 20);
            this.txtMaSoThueVAT.TabIndex = 2;
            // 
            // chkXuatNhapKhau
            // 
            this.chkXuatNhapKhau.AutoSize = true;
            this.chkXuatNhapKhau.Location = new System.Drawing.Point(13, 182);
            this.chkXuatNhapKhau.Name = "chkXuatNhapKhau";
            this.chkXuatNhapKhau.TabIndex = 8;
            this.chkXuatNhapKhau.Text = "Nhập khẩu";
            this.chkXuatNhapKhau.CheckedChanged += new System.EventHandler(this.chkXuatNhapKhau_CheckedChanged);
            // 
            // chkNgoaiTe
            // 
            this.chkNgoaiTe.AutoSize = true;
            this.chkNgoaiTe.Location = new System.Drawing.Point(105, 182);
            this.chkNgoaiTe.Name = "chkNgoaiTe";
            this.chkNgoaiTe.TabIndex = 9;
            this.chkNgoaiTe.Text = "Cập nhật chỉ tiêu ngoại tệ";
            this.chkNgoaiTe.CheckedChanged += new System.EventHandler(this.chkNgoaiTe_CheckedChanged);
            // 
            // ifS2008_Label3
            // 
            this.ifS2008_Label3.AutoSize = true;
            this.ifS2008_Label3.Location = new System.Drawing.Point(285, 183);
            this.ifS2008_Label3.Name = "ifS2008_Label3";
            this.ifS2008_Label3.Text = "Mã NTệ";
            // 
            // cbbMaNTE
            // 
            this.cbbMaNTE.FormName = "frmDM_NTE";
            this.cbbMaNTE.Location = new System.Drawing.Point(340, 179);
            this.cbbMaNTE.Name = "cbbMaNTE";
            this.cbbMaNTE.Size = new System.Drawing.Size(69, 22);
            this.cbbMaNTE.TabIndex = 10;
            this.cbbMaNTE.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbMaNTE_selectedIndexChange);
            // 
            // ifS2008_Label10
            // 
            this.ifS2008_Label10.AutoSize = true;
            this.ifS2008_Label10.Location = new System.Drawing.Point(418, 183);
            this.ifS2008_Label10.Name = "ifS2008_Label10";
            this.ifS2008_Label10.Text = "Tỷ giá TT";
            // 
            // txtTyGiaTT
            // 
            this.txtTyGiaTT.Location = new System.Drawing.Point(478, 181);
            this.txtTyGiaTT.Name = "txtTyGiaTT";
            this.txtTyGiaTT.Size = new System.Drawing.Size(110, 18);
            this.txtTyGiaTT.TabIndex = 11;
            this.txtTyGiaTT._GotFocus += new System.EventHandler(this.txtTyGiaTT__GotFocus);
            this.txtTyGiaTT._LostFocus += new System.EventHandler(this.txtTyGiaTT__LostFocus);
            // 
            // ifS2008_Label4
            // 
            this.ifS2008_Label4.AutoSize = true;
            this.ifS2008_Label4.Location = new System.Drawing.Point(600, 183);
            this.ifS2008_Label4.Name = "ifS2008_Label4";
            this.ifS2008_Label4.Text = "Tỷ giá HT";
            this.ifS2008_Label4.Visible = false;
            // 
            // txtTyGiaHT
            // 
            this.txtTyGiaHT.Location = new System.Drawing.Point(660, 181);
            this.txtTyGiaHT.Name = "txtTyGiaHT";
            this.txtTyGiaHT.Size = new System.Drawing.Size(110, 18);
            this.txtTyGiaHT.TabIndex = 12;
            this.txtTyGiaHT.Visible = false;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.btnAdd.Location = new System.Drawing.Point(780, 178);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 13;
            this.btnAdd.Text = "&Thêm dòng";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.btnDelete.Location = new System.Drawing.Point(861, 178);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(67, 23);
            this.btnDelete.TabIndex = 14;
            this.btnDelete.Text = "&Xóa dòng";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // dgrChiTiet
            // 
            this.dgrChiTiet.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.dgrChiTiet.Location = new System.Drawing.Point(1, 206);
            this.dgrChiTiet.Name = "dgrChiTiet";
            this.dgrChiTiet.Size = new System.Drawing.Size(927, 250);
            this.dgrChiTiet.TabIndex = 15;
            this.dgrChiTiet.AllowUserToAddRows = false;
            this.dgrChiTiet.AllowUserToDeleteRows = false;
            this.dgrChiTiet.BackgroundColor = System.Drawing.Color.White;
            this.dgrChiTiet.RowHeadersVisible = false;
            this.dgrChiTiet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgrChiTiet.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgrChiTiet_CellBeginEdit);
            this.dgrChiTiet.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_CellContentClick);
            this.dgrChiTiet.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_CellEndEdit);
            this.dgrChiTiet.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_CellEnter);
            this.dgrChiTiet.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_CellValueChanged);
            this.dgrChiTiet.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgrChiTiet_DataError);
            this.dgrChiTiet.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_RowEnter);
            // 
            // ifS2008_Label5
            // 
            this.ifS2008_Label5.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.ifS2008_Label5.AutoSize = true;
            this.ifS2008_Label5.Location = new System.Drawing.Point(10, 466);
            this.ifS2008_Label5.Name = "ifS2008_Label5";
            this.ifS2008_Label5.Text = "Tồn kho:";
            // 
            // lblSoLuongTon
            // 
            this.lblSoLuongTon.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblSoLuongTon.AutoSize = true;
            this.lblSoLuongTon.ForeColor = System.Drawing.Color.Red;
            this.lblSoLuongTon.Location = new System.Drawing.Point(62, 466);
            this.lblSoLuongTon.Name = "lblSoLuongTon";
            // 
            // lblMaHang
            // 
            this.lblMaHang.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblMaHang.AutoSize = true;
            this.lblMaHang.Location = new System.Drawing.Point(10, 490);
            this.lblMaHang.Name = "lblMaHang";
            this.lblMaHang.Text = "Mã hàng";
            this.lblMaHang.Visible = false;
            // 
            // lblTonSoLuong
            // 
            this.lblTonSoLuong.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblTonSoLuong.AutoSize = true;
            this.lblTonSoLuong.Location = new System.Drawing.Point(10, 514);
            this.lblTonSoLuong.Name = "lblTonSoLuong";
            this.lblTonSoLuong.Text = "Tồn số lượng:";
            this.lblTonSoLuong.Visible = false;
            // 
            // lblCongThuc
            // 
            this.lblCongThuc.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblCongThuc.AutoSize = true;
            this.lblCongThuc.Location = new System.Drawing.Point(10, 538);
            this.lblCongThuc.Name = "lblCongThuc";
            this.lblCongThuc.Text = "Công thức";
            this.lblCongThuc.Visible = false;
            // 
            // lblTongTienHang
            // 
            this.lblTongTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.lblTongTienHang.AutoSize = true;
            this.lblTongTienHang.Location = new System.Drawing.Point(672, 465);
            this.lblTongTienHang.Name = "lblTongTienHang";
            this.lblTongTienHang.Text = "Tiền hàng";
            // 
            // txtTongTienHang
            // 
            this.txtTongTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.txtTongTienHang.Location = new System.Drawing.Point(751, 462);
            this.txtTongTienHang.Name = "txtTongTienHang";
            this.txtTongTienHang.ReadOnly = true;
            this.txtTongTienHang.Size = new System.Drawing.Size(168, 20);
            this.txtTongTienHang.TabIndex = 16;
            this.txtTongTienHang.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTongChietKhau
            // 
            this.lblTongChietKhau.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.lblTongChietKhau.AutoSize = true;
            this.lblTongChietKhau.Location = new System.Drawing.Point(672, 489);
            this.lblTongChietKhau.Name = "lblTongChietKhau";
            this.lblTongChietKhau.Text = "Chiết khấu";
            // 
            // txtTongChietKhau
            // 
            this.txtTongChietKhau.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.txtTongChietKhau.Location = new System.Drawing.Point(751, 486);
            this.txtTongChietKhau.Name = "txtTongChietKhau";
            this.txtTongChietKhau.ReadOnly = true;
            this.txtTongChietKhau.Size = new System.Drawing.Size(168, 20);
            this.txtTongChietKhau.TabIndex = 17;
            this.txtTongChietKhau.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTongThueVAT
            // 
            this.lblTongThueVAT.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.lblTongThueVAT.AutoSize = true;
            this.lblTongThueVAT.Location = new System.Drawing.Point(672, 513);
            this.lblTongThueVAT.Name = "lblTongThueVAT";
            this.lblTongThueVAT.Text = "Thuế VAT";
            // 
            // txtTongThue
            // 
            this.txtTongThue.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.txtTongThue.Location = new System.Drawing.Point(751, 510);
            this.txtTongThue.Name = "txtTongThue";
            this.txtTongThue.ReadOnly = true;
            this.txtTongThue.Size = new System.Drawing.Size(168, 20);
            this.txtTongThue.TabIndex = 18;
            this.txtTongThue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblChiPhi
            // 
            this.lblChiPhi.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.lblChiPhi.AutoSize = true;
            this.lblChiPhi.Location = new System.Drawing.Point(672, 537);
            this.lblChiPhi.Name = "lblChiPhi";
            this.lblChiPhi.Text = "Chi phí";
            // 
            // txtTongChiPhi
            // 
            this.txtTongChiPhi.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.txtTongChiPhi.Location = new System.Drawing.Point(751, 534);
            this.txtTongChiPhi.Name = "txtTongChiPhi";
            this.txtTongChiPhi.ReadOnly = true;
            this.txtTongChiPhi.Size = new System.Drawing.Size(168, 20);
            this.txtTongChiPhi.TabIndex = 19;
            this.txtTongChiPhi.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblThueNK
            // 
            this.lblThueNK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.lblThueNK.AutoSize = true;
            this.lblThueNK.Location = new System.Drawing.Point(672, 561);
            this.lblThueNK.Name = "lblThueNK";
            this.lblThueNK.Text = "Thuế NK";
            // 
            // txtTongThueNK
            // 
            this.txtTongThueNK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.txtTongThueNK.Location = new System.Drawing.Point(751, 558);
            this.txtTongThueNK.Name = "txtTongThueNK";
            this.txtTongThueNK.ReadOnly = true;
            this.txtTongThueNK.Size = new System.Drawing.Size(168, 20);
            this.txtTongThueNK.TabIndex = 20;
            this.txtTongThueNK.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblThueTTDB
            // 
            this.lblThueTTDB.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.lblThueTTDB.AutoSize = true;
            this.lblThueTTDB.Location = new System.Drawing.Point(672, 585);
            this.lblThueTTDB.Name = "lblThueTTDB";
            this.lblThueTTDB.Text = "Thuế TTĐB";
            // 
            // txtTongThueTTDB
            // 
            this.txtTongThueTTDB.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.txtTongThueTTDB.Location = new System.Drawing.Point(751, 582);
            this.txtTongThueTTDB.Name = "txtTongThueTTDB";
            this.txtTongThueTTDB.ReadOnly = true;
            this.txtTongThueTTDB.Size = new System.Drawing.Size(168, 20);
            this.txtTongThueTTDB.TabIndex = 21;
            this.txtTongThueTTDB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblTongCong
            // 
            this.lblTongCong.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.lblTongCong.AutoSize = true;
            this.lblTongCong.Location = new System.Drawing.Point(672, 609);
            this.lblTongCong.Name = "lblTongCong";
            this.lblTongCong.Text = "Tổng cộng";
            // 
            // txtTongCong
            // 
            this.txtTongCong.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.txtTongCong.Location = new System.Drawing.Point(751, 606);
            this.txtTongCong.Name = "txtTongCong";
            this.txtTongCong.ReadOnly = true;
            this.txtTongCong.Size = new System.Drawing.Size(168, 20);
            this.txtTongCong.TabIndex = 22;
            this.txtTongCong.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblHelp
            // 
            this.lblHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblHelp.AutoSize = true;
            this.lblHelp.Location = new System.Drawing.Point(10, 644);
            this.lblHelp.Name = "lblHelp";
            // 
            // frmCNCT_HH2
            // 
            this.ClientSize = new System.Drawing.Size(1060, 640);
            this.Controls.Add(this.ifS2008_SplitContainer1);
            this.Name = "frmCNCT_HH2";
            this.Text = "Cập nhật chứng từ hàng hóa";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCNCT_HH2_FormClosing);
            this.Load += new System.EventHandler(this.frmCNCT_HH2_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgrLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgrChiTiet)).EndInit();
            this.ifS2008_SplitContainer1.Panel1.ResumeLayout(false);
            this.ifS2008_SplitContainer1.Panel1.PerformLayout();
            this.ifS2008_SplitContainer1.Panel2.ResumeLayout(false);
            this.ifS2008_SplitContainer1.Panel2.PerformLayout();
            this.ifS2008_SplitContainer1.ResumeLayout(false);
            this.pnlKho.ResumeLayout(false);
            this.pnlKho.PerformLayout();
            this.ifS2008_Panel12.ResumeLayout(false);
            this.ifS2008_Panel12.PerformLayout();
            this.ifS2008_Panel13.ResumeLayout(false);
            this.ifS2008_Panel13.PerformLayout();
            this.ifS2008_Panel9.ResumeLayout(false);
            this.ifS2008_Panel9.PerformLayout();
            this.pnlCTGS.ResumeLayout(false);
            this.pnlCTGS.PerformLayout();
            this.pnlTTHoaDon.ResumeLayout(false);
            this.pnlTTHoaDon.PerformLayout();
            this.ifS2008_Panel1.ResumeLayout(false);
            this.ifS2008_Panel1.PerformLayout();
            this.ifS2008_Panel10.ResumeLayout(false);
            this.ifS2008_Panel10.PerformLayout();
            this.ifS2008_Panel11.ResumeLayout(false);
            this.ifS2008_Panel11.PerformLayout();
            this.ifS2008_GroupBox1.ResumeLayout(false);
            this.ifS2008_GroupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
