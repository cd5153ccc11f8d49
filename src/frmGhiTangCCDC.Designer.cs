using System;
using System.Drawing;
using System.Windows.Forms;
using IFS2008_Controls;

namespace VTHH
{
    public partial class frmGhiTangCCDC : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Layout of the tools increase voucher: toolbar on top; left the voucher list with the
        /// go-to box; right the header fields, the detail grid with its line buttons and the totals.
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
            this.lblKho = new IFS2008_Controls.IFS2008_Label();
            this.cbbKho = new IFS2008_Controls.IFS2008_cbbListview_Label();
            this.ifS2008_Label20 = new IFS2008_Controls.IFS2008_Label();
            this.cbbDTPhapNhan = new IFS2008_Controls.IFS2008_cbbListview_Label();
            this.ifS2008_Label2 = new IFS2008_Controls.IFS2008_Label();
            this.cbbPTNX = new IFS2008_Controls.IFS2008_cbbListview_Label();
            this.ifS2008_Label8 = new IFS2008_Controls.IFS2008_Label();
            this.txtDienGiai = new IFS2008_Controls.IFS2008_TextBox();
            this.pnlSoPhieu = new IFS2008_Controls.IFS2008_Panel();
            this.lblSoPhieu = new IFS2008_Controls.IFS2008_Label();
            this.txtSoPhieuXuat = new IFS2008_Controls.IFS2008_TextBox();
            this.pnlNgayNhapXuat = new IFS2008_Controls.IFS2008_Panel();
            this.lblNgayNhapXuat = new IFS2008_Controls.IFS2008_Label();
            this.txtNgayNhapXuat = new IFS2008_Controls.IFS2008_DateTextBox(this.components);
            this.pnlNgayHT = new IFS2008_Controls.IFS2008_Panel();
            this.ifS2008_Label21 = new IFS2008_Controls.IFS2008_Label();
            this.txtNgayHT = new IFS2008_Controls.IFS2008_DateTextBox(this.components);
            this.pnlCTGS = new IFS2008_Controls.IFS2008_Panel();
            this.ifS2008_Label19 = new IFS2008_Controls.IFS2008_Label();
            this.txtSoCTGS = new IFS2008_Controls.IFS2008_TextBox();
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
            this.chkXuatNhapKhau = new IFS2008_Controls.IFS2008_CheckBox();
            this.chkNgoaiTe = new IFS2008_Controls.IFS2008_CheckBox();
            this.ifS2008_Label3 = new IFS2008_Controls.IFS2008_Label();
            this.cbbMaNTE = new IFS2008_Controls.IFS2008_cbbListview();
            this.ifS2008_Label10 = new IFS2008_Controls.IFS2008_Label();
            this.txtTyGiaTT = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.btnAdd = new IFS2008_Controls.IFS2008_ButtonText();
            this.btnDelete = new IFS2008_Controls.IFS2008_ButtonText();
            this.dgrChiTiet = new IFS2008_Controls.IFS2008_DataGridView();
            this.pnlBottomRight = new IFS2008_Controls.IFS2008_Panel();
            this.ifS2008_Label1 = new IFS2008_Controls.IFS2008_Label();
            this.lblMaHang = new IFS2008_Controls.IFS2008_Label();
            this.lbl1 = new IFS2008_Controls.IFS2008_Label();
            this.lblTenVTU = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Label6 = new IFS2008_Controls.IFS2008_Label();
            this.lblTonSoLuong = new IFS2008_Controls.IFS2008_Label();
            this.lblSoLuongTon = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Label4 = new IFS2008_Controls.IFS2008_Label();
            this.txtTyGiaHT = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.ifS2008_Label12 = new IFS2008_Controls.IFS2008_Label();
            this.cbbLoaiCT = new IFS2008_Controls.IFS2008_cbbListview_Label();
            this.lblTongTienHang = new IFS2008_Controls.IFS2008_Label();
            this.txtTongTienHang = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.lblTongChietKhau = new IFS2008_Controls.IFS2008_Label();
            this.txtTongChietKhau = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.lblTongThueVAT = new IFS2008_Controls.IFS2008_Label();
            this.txtTongThue = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.lblChiPhi = new IFS2008_Controls.IFS2008_Label();
            this.txtTongChiPhi = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.lblThueNK = new IFS2008_Controls.IFS2008_Label();
            this.txtTongThueNK = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.lblThueTTDB = new IFS2008_Controls.IFS2008_Label();
            this.txtTongThueTTDB = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.lblTongCong = new IFS2008_Controls.IFS2008_Label();
            this.txtTongCong = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.lblHelp = new IFS2008_Controls.IFS2008_Label();
            ((System.ComponentModel.ISupportInitialize)(this.ifS2008_SplitContainer1)).BeginInit();
            this.ifS2008_SplitContainer1.Panel1.SuspendLayout();
            this.ifS2008_SplitContainer1.Panel2.SuspendLayout();
            this.ifS2008_SplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgrChiTiet)).BeginInit();
            this.pnlSoPhieu.SuspendLayout();
            this.pnlNgayNhapXuat.SuspendLayout();
            this.pnlNgayHT.SuspendLayout();
            this.pnlCTGS.SuspendLayout();
            this.pnlTTHoaDon.SuspendLayout();
            this.pnlBottomRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // ifS2008_SplitContainer1
            // 
            this.ifS2008_SplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ifS2008_SplitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.ifS2008_SplitContainer1.Name = "ifS2008_SplitContainer1";
            this.ifS2008_SplitContainer1.Size = new System.Drawing.Size(1131, 666);
            this.ifS2008_SplitContainer1.SplitterDistance = 199;
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.btnGoTo);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.dgrLeft);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.lblUSERS__USER_NAME);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.txtUSERS__USER_NAME);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.lblLAST_CTU);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.txtLAST_CTU);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblHelp);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlBottomRight);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.dgrChiTiet);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.btnAdd);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.btnDelete);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.txtTyGiaTT);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label10);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.cbbMaNTE);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label3);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.chkNgoaiTe);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.chkXuatNhapKhau);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlTTHoaDon);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.chkTTHoaDon);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlCTGS);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlNgayHT);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlNgayNhapXuat);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlSoPhieu);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.txtDienGiai);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label8);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.cbbPTNX);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label2);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.cbbDTPhapNhan);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label20);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.cbbKho);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblKho);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.toolbar);
            // 
            // btnGoTo
            // 
            this.btnGoTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGoTo.Location = new System.Drawing.Point(0, 3);
            this.btnGoTo.Name = "btnGoTo";
            this.btnGoTo.Size = new System.Drawing.Size(199, 22);
            // 
            // dgrLeft
            // 
            this.dgrLeft.AllowUserToAddRows = false;
            this.dgrLeft.AllowUserToDeleteRows = false;
            this.dgrLeft.AllowUserToResizeRows = false;
            this.dgrLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dgrLeft.BackgroundColor = System.Drawing.Color.White;
            this.dgrLeft.Location = new System.Drawing.Point(0, 31);
            this.dgrLeft.MultiSelect = false;
            this.dgrLeft.Name = "dgrLeft";
            this.dgrLeft.ReadOnly = true;
            this.dgrLeft.RowHeadersVisible = false;
            this.dgrLeft.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgrLeft.Size = new System.Drawing.Size(199, 606);
            this.dgrLeft.TabIndex = 1;
            this.dgrLeft.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrLeft_RowEnter);
            // 
            // lblUSERS__USER_NAME
            // 
            this.lblUSERS__USER_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblUSERS__USER_NAME.AutoSize = true;
            this.lblUSERS__USER_NAME.Location = new System.Drawing.Point(2, 647);
            this.lblUSERS__USER_NAME.Name = "lblUSERS__USER_NAME";
            this.lblUSERS__USER_NAME.Text = "NSD";
            // 
            // txtUSERS__USER_NAME
            // 
            this.txtUSERS__USER_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtUSERS__USER_NAME.ForeColor = System.Drawing.Color.Red;
            this.txtUSERS__USER_NAME.Location = new System.Drawing.Point(31, 644);
            this.txtUSERS__USER_NAME.Name = "txtUSERS__USER_NAME";
            this.txtUSERS__USER_NAME.ReadOnly = true;
            this.txtUSERS__USER_NAME.Size = new System.Drawing.Size(61, 20);
            // 
            // lblLAST_CTU
            // 
            this.lblLAST_CTU.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLAST_CTU.AutoSize = true;
            this.lblLAST_CTU.Location = new System.Drawing.Point(93, 647);
            this.lblLAST_CTU.Name = "lblLAST_CTU";
            this.lblLAST_CTU.Text = "SCTC";
            // 
            // txtLAST_CTU
            // 
            this.txtLAST_CTU.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtLAST_CTU.ForeColor = System.Drawing.Color.Red;
            this.txtLAST_CTU.Location = new System.Drawing.Point(128, 644);
            this.txtLAST_CTU.Name = "txtLAST_CTU";
            this.txtLAST_CTU.ReadOnly = true;
            this.txtLAST_CTU.Size = new System.Drawing.Size(66, 20);
            this.txtLAST_CTU.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtLAST_CTU.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.txtLAST_CTU_MouseDoubleClick);
            // 
            // toolbar
            // 
            this.toolbar.Name = "toolbar";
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
            // lblKho
            // 
            this.lblKho.AutoSize = true;
            this.lblKho.Location = new System.Drawing.Point(10, 64);
            this.lblKho.Name = "lblKho";
            this.lblKho.Text = "Kho nhập";
            // 
            // cbbKho
            // 
            this.cbbKho.FormName = "frmDM_KHO";
            this.cbbKho.Location = new System.Drawing.Point(105, 59);
            this.cbbKho.Name = "cbbKho";
            this.cbbKho.Size = new System.Drawing.Size(283, 22);
            this.cbbKho.TabIndex = 4;
            this.cbbKho.widthTextbox = 80;
            this.cbbKho.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbKho_selectedIndexChange);
            // 
            // ifS2008_Label20
            // 
            this.ifS2008_Label20.AutoSize = true;
            this.ifS2008_Label20.Location = new System.Drawing.Point(10, 92);
            this.ifS2008_Label20.Name = "ifS2008_Label20";
            this.ifS2008_Label20.Text = "ĐT pháp nhân";
            // 
            // cbbDTPhapNhan
            // 
            this.cbbDTPhapNhan.FormName = "frmDM_DTPN";
            this.cbbDTPhapNhan.Location = new System.Drawing.Point(105, 87);
            this.cbbDTPhapNhan.Name = "cbbDTPhapNhan";
            this.cbbDTPhapNhan.Size = new System.Drawing.Size(310, 22);
            this.cbbDTPhapNhan.TabIndex = 5;
            this.cbbDTPhapNhan.widthTextbox = 80;
            this.cbbDTPhapNhan.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbDTPhapNhan_selectedIndexChange);
            // 
            // ifS2008_Label2
            // 
            this.ifS2008_Label2.AutoSize = true;
            this.ifS2008_Label2.Location = new System.Drawing.Point(10, 120);
            this.ifS2008_Label2.Name = "ifS2008_Label2";
            this.ifS2008_Label2.Text = "Phương thức NX";
            // 
            // cbbPTNX
            // 
            this.cbbPTNX.FormName = "frmDM_PTNX";
            this.cbbPTNX.Location = new System.Drawing.Point(105, 115);
            this.cbbPTNX.Name = "cbbPTNX";
            this.cbbPTNX.Size = new System.Drawing.Size(310, 22);
            this.cbbPTNX.TabIndex = 6;
            this.cbbPTNX.widthTextbox = 80;
            this.cbbPTNX.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbPTNX_selectedIndexChange);
            // 
            // ifS2008_Label8
            // 
            this.ifS2008_Label8.AutoSize = true;
            this.ifS2008_Label8.Location = new System.Drawing.Point(10, 146);
            this.ifS2008_Label8.Name = "ifS2008_Label8";
            this.ifS2008_Label8.Text = "Diễn giải";
            // 
            // txtDienGiai
            // 
            this.txtDienGiai.Location = new System.Drawing.Point(105, 143);
            this.txtDienGiai.MaxLength = 200;
            this.txtDienGiai.Name = "txtDienGiai";
            this.txtDienGiai.Size = new System.Drawing.Size(470, 20);
            this.txtDienGiai.TabIndex = 7;
            // 
            // pnlSoPhieu
            // 
            this.pnlSoPhieu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSoPhieu.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.pnlSoPhieu.Controls.Add(this.lblSoPhieu);
            this.pnlSoPhieu.Controls.Add(this.txtSoPhieuXuat);
            this.pnlSoPhieu.Location = new System.Drawing.Point(561, 39);
            this.pnlSoPhieu.Name = "pnlSoPhieu";
            this.pnlSoPhieu.Size = new System.Drawing.Size(74, 42);
            this.pnlSoPhieu.TabIndex = 1;
            // 
            // lblSoPhieu
            // 
            this.lblSoPhieu.AutoSize = true;
            this.lblSoPhieu.Location = new System.Drawing.Point(1, 5);
            this.lblSoPhieu.Name = "lblSoPhieu";
            this.lblSoPhieu.Text = "Số P.Nhập";
            // 
            // txtSoPhieuXuat
            // 
            this.txtSoPhieuXuat.Location = new System.Drawing.Point(0, 22);
            this.txtSoPhieuXuat.MaxLength = 10;
            this.txtSoPhieuXuat.Name = "txtSoPhieuXuat";
            this.txtSoPhieuXuat.Size = new System.Drawing.Size(74, 20);
            // 
            // pnlNgayNhapXuat
            // 
            this.pnlNgayNhapXuat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlNgayNhapXuat.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.pnlNgayNhapXuat.Controls.Add(this.lblNgayNhapXuat);
            this.pnlNgayNhapXuat.Controls.Add(this.txtNgayNhapXuat);
            this.pnlNgayNhapXuat.Location = new System.Drawing.Point(637, 39);
            this.pnlNgayNhapXuat.Name = "pnlNgayNhapXuat";
            this.pnlNgayNhapXuat.Size = new System.Drawing.Size(74, 42);
            this.pnlNgayNhapXuat.TabIndex = 2;
            // 
            // lblNgayNhapXuat
            // 
            this.lblNgayNhapXuat.AutoSize = true;
            this.lblNgayNhapXuat.Location = new System.Drawing.Point(0, 5);
            this.lblNgayNhapXuat.Name = "lblNgayNhapXuat";
            this.lblNgayNhapXuat.Text = "Ngày nhập";
            // 
            // txtNgayNhapXuat
            // 
            this.txtNgayNhapXuat.Location = new System.Drawing.Point(0, 22);
            this.txtNgayNhapXuat.Name = "txtNgayNhapXuat";
            this.txtNgayNhapXuat.Size = new System.Drawing.Size(74, 20);
            // 
            // pnlNgayHT
            // 
            this.pnlNgayHT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlNgayHT.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.pnlNgayHT.Controls.Add(this.ifS2008_Label21);
            this.pnlNgayHT.Controls.Add(this.txtNgayHT);
            this.pnlNgayHT.Location = new System.Drawing.Point(713, 39);
            this.pnlNgayHT.Name = "pnlNgayHT";
            this.pnlNgayHT.Size = new System.Drawing.Size(74, 42);
            this.pnlNgayHT.TabIndex = 3;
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
            this.txtNgayHT.Location = new System.Drawing.Point(0, 22);
            this.txtNgayHT.Name = "txtNgayHT";
            this.txtNgayHT.Size = new System.Drawing.Size(74, 20);
            // 
            // pnlCTGS
            // 
            this.pnlCTGS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCTGS.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.pnlCTGS.Controls.Add(this.ifS2008_Label19);
            this.pnlCTGS.Controls.Add(this.txtSoCTGS);
            this.pnlCTGS.Controls.Add(this.txtNgayCTGS);
            this.pnlCTGS.Location = new System.Drawing.Point(789, 39);
            this.pnlCTGS.Name = "pnlCTGS";
            this.pnlCTGS.Size = new System.Drawing.Size(139, 42);
            this.pnlCTGS.TabIndex = 8;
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
            this.txtSoCTGS.Size = new System.Drawing.Size(65, 20);
            this.txtSoCTGS.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSoCTGS_KeyDown);
            this.txtSoCTGS.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.txtSoCTGS_MouseDoubleClick);
            // 
            // txtNgayCTGS
            // 
            this.txtNgayCTGS.Location = new System.Drawing.Point(65, 22);
            this.txtNgayCTGS.Name = "txtNgayCTGS";
            this.txtNgayCTGS.ReadOnly = true;
            this.txtNgayCTGS.Size = new System.Drawing.Size(74, 20);
            this.txtNgayCTGS.TabIndex = 1;
            // 
            // chkTTHoaDon
            // 
            this.chkTTHoaDon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkTTHoaDon.AutoSize = true;
            this.chkTTHoaDon.Location = new System.Drawing.Point(699, 89);
            this.chkTTHoaDon.Name = "chkTTHoaDon";
            this.chkTTHoaDon.TabIndex = 9;
            this.chkTTHoaDon.Text = "Hiện thông tin hóa đơn";
            this.chkTTHoaDon.CheckedChanged += new System.EventHandler(this.chkTTHoaDon_CheckedChanged);
            // 
            // pnlTTHoaDon
            // 
            this.pnlTTHoaDon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTTHoaDon.Controls.Add(this.ifS2008_Panel1);
            this.pnlTTHoaDon.Controls.Add(this.ifS2008_Panel10);
            this.pnlTTHoaDon.Controls.Add(this.ifS2008_Panel11);
            this.pnlTTHoaDon.Location = new System.Drawing.Point(680, 112);
            this.pnlTTHoaDon.Name = "pnlTTHoaDon";
            this.pnlTTHoaDon.Size = new System.Drawing.Size(248, 45);
            this.pnlTTHoaDon.TabIndex = 10;
            this.pnlTTHoaDon.Visible = false;
            // 
            // ifS2008_Panel1
            // 
            this.ifS2008_Panel1.Controls.Add(this.ifS2008_Label11);
            this.ifS2008_Panel1.Controls.Add(this.txtSoHoaDon);
            this.ifS2008_Panel1.Location = new System.Drawing.Point(2, 1);
            this.ifS2008_Panel1.Name = "ifS2008_Panel1";
            this.ifS2008_Panel1.Size = new System.Drawing.Size(80, 42);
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
            this.txtSoHoaDon.Size = new System.Drawing.Size(80, 20);
            // 
            // ifS2008_Panel10
            // 
            this.ifS2008_Panel10.Controls.Add(this.ifS2008_Label17);
            this.ifS2008_Panel10.Controls.Add(this.txtNgayHoaDon);
            this.ifS2008_Panel10.Location = new System.Drawing.Point(84, 1);
            this.ifS2008_Panel10.Name = "ifS2008_Panel10";
            this.ifS2008_Panel10.Size = new System.Drawing.Size(80, 42);
            this.ifS2008_Panel10.TabIndex = 1;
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
            this.txtNgayHoaDon.Location = new System.Drawing.Point(0, 22);
            this.txtNgayHoaDon.Name = "txtNgayHoaDon";
            this.txtNgayHoaDon.Size = new System.Drawing.Size(80, 20);
            // 
            // ifS2008_Panel11
            // 
            this.ifS2008_Panel11.Controls.Add(this.ifS2008_Label18);
            this.ifS2008_Panel11.Controls.Add(this.txtSoSerieVAT);
            this.ifS2008_Panel11.Location = new System.Drawing.Point(166, 1);
            this.ifS2008_Panel11.Name = "ifS2008_Panel11";
            this.ifS2008_Panel11.Size = new System.Drawing.Size(80, 42);
            this.ifS2008_Panel11.TabIndex = 2;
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
            this.txtSoSerieVAT.Size = new System.Drawing.Size(80, 20);
            // 
            // chkXuatNhapKhau
            // 
            this.chkXuatNhapKhau.AutoSize = true;
            this.chkXuatNhapKhau.Location = new System.Drawing.Point(13, 175);
            this.chkXuatNhapKhau.Name = "chkXuatNhapKhau";
            this.chkXuatNhapKhau.TabIndex = 11;
            this.chkXuatNhapKhau.Text = "Nhập khẩu";
            this.chkXuatNhapKhau.CheckedChanged += new System.EventHandler(this.chkXuatNhapKhau_CheckedChanged);
            // 
            // chkNgoaiTe
            // 
            this.chkNgoaiTe.AutoSize = true;
            this.chkNgoaiTe.Location = new System.Drawing.Point(105, 175);
            this.chkNgoaiTe.Name = "chkNgoaiTe";
            this.chkNgoaiTe.TabIndex = 12;
            this.chkNgoaiTe.Text = "Cập nhật chỉ tiêu ngoại tệ";
            this.chkNgoaiTe.CheckedChanged += new System.EventHandler(this.chkNgoaiTe_CheckedChanged);
            // 
            // ifS2008_Label3
            // 
            this.ifS2008_Label3.AutoSize = true;
            this.ifS2008_Label3.Location = new System.Drawing.Point(292, 177);
            this.ifS2008_Label3.Name = "ifS2008_Label3";
            this.ifS2008_Label3.Text = "Mã NTệ";
            // 
            // cbbMaNTE
            // 
            this.cbbMaNTE.FormName = "frmDM_NTE";
            this.cbbMaNTE.Location = new System.Drawing.Point(344, 173);
            this.cbbMaNTE.Name = "cbbMaNTE";
            this.cbbMaNTE.Size = new System.Drawing.Size(69, 22);
            this.cbbMaNTE.TabIndex = 13;
            this.cbbMaNTE.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbMaNTE_selectedIndexChange);
            // 
            // ifS2008_Label10
            // 
            this.ifS2008_Label10.AutoSize = true;
            this.ifS2008_Label10.Location = new System.Drawing.Point(420, 177);
            this.ifS2008_Label10.Name = "ifS2008_Label10";
            this.ifS2008_Label10.Text = "Tỷ giá TT";
            // 
            // txtTyGiaTT
            // 
            this.txtTyGiaTT.Location = new System.Drawing.Point(479, 176);
            this.txtTyGiaTT.Name = "txtTyGiaTT";
            this.txtTyGiaTT.Size = new System.Drawing.Size(110, 18);
            this.txtTyGiaTT.TabIndex = 14;
            this.txtTyGiaTT._GotFocus += new System.EventHandler(this.txtTyGiaTT__GotFocus);
            this.txtTyGiaTT._LostFocus += new System.EventHandler(this.txtTyGiaTT__LostFocus);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Location = new System.Drawing.Point(780, 171);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 16;
            this.btnAdd.Text = "&Thêm dòng";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Location = new System.Drawing.Point(861, 171);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(67, 23);
            this.btnDelete.TabIndex = 17;
            this.btnDelete.Text = "&Xóa dòng";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // dgrChiTiet
            // 
            this.dgrChiTiet.AllowUserToAddRows = false;
            this.dgrChiTiet.AllowUserToDeleteRows = false;
            this.dgrChiTiet.AllowUserToResizeRows = false;
            this.dgrChiTiet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dgrChiTiet.BackgroundColor = System.Drawing.Color.White;
            this.dgrChiTiet.booAllowAutoAddRows = true;
            this.dgrChiTiet.Location = new System.Drawing.Point(1, 200);
            this.dgrChiTiet.Name = "dgrChiTiet";
            this.dgrChiTiet.RowHeadersVisible = false;
            this.dgrChiTiet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgrChiTiet.Size = new System.Drawing.Size(927, 200);
            this.dgrChiTiet.TabIndex = 18;
            this.dgrChiTiet.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_RowEnter);
            this.dgrChiTiet.AddNewRowIFS += new IFS2008_Controls.IFS2008_DataGridView.AddNewRowDelegate(this.dgrChiTiet_AddNewRowIFS);
            this.dgrChiTiet.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgrChiTiet_CellBeginEdit);
            this.dgrChiTiet.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_CellEndEdit);
            this.dgrChiTiet.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_CellEnter);
            this.dgrChiTiet.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_CellLeave);
            this.dgrChiTiet.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_CellValueChanged);
            this.dgrChiTiet.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_CellContentClick);
            this.dgrChiTiet.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgrChiTiet_DataError);
            // 
            // pnlBottomRight
            // 
            this.pnlBottomRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBottomRight.Location = new System.Drawing.Point(6, 402);
            this.pnlBottomRight.Size = new System.Drawing.Size(922, 177);
            this.pnlBottomRight.Controls.Add(this.ifS2008_Label1);
            this.pnlBottomRight.Controls.Add(this.lblMaHang);
            this.pnlBottomRight.Controls.Add(this.lbl1);
            this.pnlBottomRight.Controls.Add(this.lblTenVTU);
            this.pnlBottomRight.Controls.Add(this.ifS2008_Label6);
            this.pnlBottomRight.Controls.Add(this.lblTonSoLuong);
            this.pnlBottomRight.Controls.Add(this.lblSoLuongTon);
            this.pnlBottomRight.Controls.Add(this.ifS2008_Label4);
            this.pnlBottomRight.Controls.Add(this.txtTyGiaHT);
            this.pnlBottomRight.Controls.Add(this.ifS2008_Label12);
            this.pnlBottomRight.Controls.Add(this.cbbLoaiCT);
            this.pnlBottomRight.Controls.Add(this.lblTongTienHang);
            this.pnlBottomRight.Controls.Add(this.txtTongTienHang);
            this.pnlBottomRight.Controls.Add(this.lblTongChietKhau);
            this.pnlBottomRight.Controls.Add(this.txtTongChietKhau);
            this.pnlBottomRight.Controls.Add(this.lblTongThueVAT);
            this.pnlBottomRight.Controls.Add(this.txtTongThue);
            this.pnlBottomRight.Controls.Add(this.lblChiPhi);
            this.pnlBottomRight.Controls.Add(this.txtTongChiPhi);
            this.pnlBottomRight.Controls.Add(this.lblThueNK);
            this.pnlBottomRight.Controls.Add(this.txtTongThueNK);
            this.pnlBottomRight.Controls.Add(this.lblThueTTDB);
            this.pnlBottomRight.Controls.Add(this.txtTongThueTTDB);
            this.pnlBottomRight.Controls.Add(this.lblTongCong);
            this.pnlBottomRight.Controls.Add(this.txtTongCong);
            this.pnlBottomRight.Name = "pnlBottomRight";
            this.pnlBottomRight.TabIndex = 19;
            // 
            // ifS2008_Label1
            // 
            this.ifS2008_Label1.AutoSize = true;
            this.ifS2008_Label1.Location = new System.Drawing.Point(8, 10);
            this.ifS2008_Label1.Name = "ifS2008_Label1";
            this.ifS2008_Label1.Text = "Mã vật tư:";
            // 
            // lblMaHang
            // 
            this.lblMaHang.AutoSize = true;
            this.lblMaHang.Location = new System.Drawing.Point(86, 10);
            this.lblMaHang.Name = "lblMaHang";
            this.lblMaHang.Text = "Mã hàng";
            // 
            // lbl1
            // 
            this.lbl1.AutoSize = true;
            this.lbl1.Location = new System.Drawing.Point(8, 31);
            this.lbl1.Name = "lbl1";
            this.lbl1.Text = "Tên vật tư:";
            // 
            // lblTenVTU
            // 
            this.lblTenVTU.AutoSize = true;
            this.lblTenVTU.Location = new System.Drawing.Point(86, 31);
            this.lblTenVTU.Name = "lblTenVTU";
            this.lblTenVTU.Text = "Tên vật tư";
            // 
            // ifS2008_Label6
            // 
            this.ifS2008_Label6.AutoSize = true;
            this.ifS2008_Label6.Location = new System.Drawing.Point(8, 53);
            this.ifS2008_Label6.Name = "ifS2008_Label6";
            this.ifS2008_Label6.Text = "Tồn số lượng:";
            // 
            // lblTonSoLuong
            // 
            this.lblTonSoLuong.AutoSize = true;
            this.lblTonSoLuong.Location = new System.Drawing.Point(86, 53);
            this.lblTonSoLuong.Name = "lblTonSoLuong";
            this.lblTonSoLuong.Text = "Tồn số lượng:";
            // 
            // lblSoLuongTon
            // 
            this.lblSoLuongTon.AutoSize = true;
            this.lblSoLuongTon.Location = new System.Drawing.Point(8, 75);
            this.lblSoLuongTon.Name = "lblSoLuongTon";
            this.lblSoLuongTon.Text = "so luong";
            // 
            // ifS2008_Label4
            // 
            this.ifS2008_Label4.AutoSize = true;
            this.ifS2008_Label4.Location = new System.Drawing.Point(282, 34);
            this.ifS2008_Label4.Name = "ifS2008_Label4";
            this.ifS2008_Label4.Text = "Tỷ giá HT";
            this.ifS2008_Label4.Visible = false;
            // 
            // txtTyGiaHT
            // 
            this.txtTyGiaHT.Location = new System.Drawing.Point(342, 34);
            this.txtTyGiaHT.Name = "txtTyGiaHT";
            this.txtTyGiaHT.Size = new System.Drawing.Size(110, 18);
            this.txtTyGiaHT.Visible = false;
            // 
            // ifS2008_Label12
            // 
            this.ifS2008_Label12.AutoSize = true;
            this.ifS2008_Label12.Location = new System.Drawing.Point(282, 128);
            this.ifS2008_Label12.Name = "ifS2008_Label12";
            this.ifS2008_Label12.Text = "Loại CT";
            this.ifS2008_Label12.Visible = false;
            // 
            // cbbLoaiCT
            // 
            this.cbbLoaiCT.Location = new System.Drawing.Point(342, 125);
            this.cbbLoaiCT.Name = "cbbLoaiCT";
            this.cbbLoaiCT.Size = new System.Drawing.Size(270, 22);
            this.cbbLoaiCT.Visible = false;
            this.cbbLoaiCT.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbLoaiCT_selectedIndexChange);
            // 
            // lblTongTienHang
            // 
            this.lblTongTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTongTienHang.AutoSize = true;
            this.lblTongTienHang.Location = new System.Drawing.Point(672, 10);
            this.lblTongTienHang.Name = "lblTongTienHang";
            this.lblTongTienHang.Text = "Tiền hàng";
            // 
            // txtTongTienHang
            // 
            this.txtTongTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienHang.Location = new System.Drawing.Point(751, 5);
            this.txtTongTienHang.Name = "txtTongTienHang";
            this.txtTongTienHang.ReadOnly = true;
            this.txtTongTienHang.Size = new System.Drawing.Size(168, 18);
            this.txtTongTienHang.TabIndex = 2;
            // 
            // lblTongChietKhau
            // 
            this.lblTongChietKhau.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTongChietKhau.AutoSize = true;
            this.lblTongChietKhau.Location = new System.Drawing.Point(672, 34);
            this.lblTongChietKhau.Name = "lblTongChietKhau";
            this.lblTongChietKhau.Text = "Chiết khấu";
            // 
            // txtTongChietKhau
            // 
            this.txtTongChietKhau.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongChietKhau.Location = new System.Drawing.Point(751, 29);
            this.txtTongChietKhau.Name = "txtTongChietKhau";
            this.txtTongChietKhau.ReadOnly = true;
            this.txtTongChietKhau.Size = new System.Drawing.Size(168, 18);
            this.txtTongChietKhau.TabIndex = 3;
            // 
            // lblTongThueVAT
            // 
            this.lblTongThueVAT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTongThueVAT.AutoSize = true;
            this.lblTongThueVAT.Location = new System.Drawing.Point(672, 58);
            this.lblTongThueVAT.Name = "lblTongThueVAT";
            this.lblTongThueVAT.Text = "Thuế VAT";
            // 
            // txtTongThue
            // 
            this.txtTongThue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongThue.Location = new System.Drawing.Point(751, 53);
            this.txtTongThue.Name = "txtTongThue";
            this.txtTongThue.ReadOnly = true;
            this.txtTongThue.Size = new System.Drawing.Size(168, 18);
            this.txtTongThue.TabIndex = 4;
            // 
            // lblChiPhi
            // 
            this.lblChiPhi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblChiPhi.AutoSize = true;
            this.lblChiPhi.Location = new System.Drawing.Point(672, 82);
            this.lblChiPhi.Name = "lblChiPhi";
            this.lblChiPhi.Text = "Chi phí";
            // 
            // txtTongChiPhi
            // 
            this.txtTongChiPhi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongChiPhi.Location = new System.Drawing.Point(751, 77);
            this.txtTongChiPhi.Name = "txtTongChiPhi";
            this.txtTongChiPhi.ReadOnly = true;
            this.txtTongChiPhi.Size = new System.Drawing.Size(168, 18);
            this.txtTongChiPhi.TabIndex = 5;
            // 
            // lblThueNK
            // 
            this.lblThueNK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblThueNK.AutoSize = true;
            this.lblThueNK.Location = new System.Drawing.Point(672, 106);
            this.lblThueNK.Name = "lblThueNK";
            this.lblThueNK.Text = "Thuế NK";
            // 
            // txtTongThueNK
            // 
            this.txtTongThueNK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongThueNK.Location = new System.Drawing.Point(751, 101);
            this.txtTongThueNK.Name = "txtTongThueNK";
            this.txtTongThueNK.ReadOnly = true;
            this.txtTongThueNK.Size = new System.Drawing.Size(168, 18);
            this.txtTongThueNK.TabIndex = 6;
            // 
            // lblThueTTDB
            // 
            this.lblThueTTDB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblThueTTDB.AutoSize = true;
            this.lblThueTTDB.Location = new System.Drawing.Point(672, 130);
            this.lblThueTTDB.Name = "lblThueTTDB";
            this.lblThueTTDB.Text = "Thuế TTĐB";
            // 
            // txtTongThueTTDB
            // 
            this.txtTongThueTTDB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongThueTTDB.Location = new System.Drawing.Point(751, 125);
            this.txtTongThueTTDB.Name = "txtTongThueTTDB";
            this.txtTongThueTTDB.ReadOnly = true;
            this.txtTongThueTTDB.Size = new System.Drawing.Size(168, 18);
            this.txtTongThueTTDB.TabIndex = 7;
            // 
            // lblTongCong
            // 
            this.lblTongCong.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTongCong.AutoSize = true;
            this.lblTongCong.Location = new System.Drawing.Point(672, 154);
            this.lblTongCong.Name = "lblTongCong";
            this.lblTongCong.Text = "Tổng cộng";
            // 
            // txtTongCong
            // 
            this.txtTongCong.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongCong.Location = new System.Drawing.Point(751, 149);
            this.txtTongCong.Name = "txtTongCong";
            this.txtTongCong.ReadOnly = true;
            this.txtTongCong.Size = new System.Drawing.Size(168, 18);
            this.txtTongCong.TabIndex = 8;
            // 
            // lblHelp
            // 
            this.lblHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblHelp.AutoSize = true;
            this.lblHelp.ForeColor = System.Drawing.Color.Blue;
            this.lblHelp.Location = new System.Drawing.Point(15, 644);
            this.lblHelp.Name = "lblHelp";
            // 
            // frmGhiTangCCDC
            // 
            this.ClientSize = new System.Drawing.Size(1040, 640);
            this.Controls.Add(this.ifS2008_SplitContainer1);
            this.Name = "frmGhiTangCCDC";
            this.Text = "Ghi tăng công cụ dụng cụ";
            this.Load += new System.EventHandler(this.frmGhiTangCCDC_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmGhiTangCCDC_FormClosing);
            this.ifS2008_SplitContainer1.Panel1.ResumeLayout(false);
            this.ifS2008_SplitContainer1.Panel1.PerformLayout();
            this.ifS2008_SplitContainer1.Panel2.ResumeLayout(false);
            this.ifS2008_SplitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ifS2008_SplitContainer1)).EndInit();
            this.ifS2008_SplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgrLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgrChiTiet)).EndInit();
            this.pnlSoPhieu.ResumeLayout(false);
            this.pnlSoPhieu.PerformLayout();
            this.pnlNgayNhapXuat.ResumeLayout(false);
            this.pnlNgayNhapXuat.PerformLayout();
            this.pnlNgayHT.ResumeLayout(false);
            this.pnlNgayHT.PerformLayout();
            this.pnlCTGS.ResumeLayout(false);
            this.pnlCTGS.PerformLayout();
            this.pnlTTHoaDon.ResumeLayout(false);
            this.pnlBottomRight.ResumeLayout(false);
            this.pnlBottomRight.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
