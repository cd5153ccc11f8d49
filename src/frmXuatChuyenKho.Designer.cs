using System.Drawing;
using System.Windows.Forms;
using IFS2008_Controls;

namespace VTHH
{
    public partial class frmXuatChuyenKho
    {
        /// <summary>
        /// Layout of the transfer voucher: the voucher list on the left; on the right the toolbar,
        /// the issuing and receiving warehouses, the header fields, the detail grid and the totals.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ifS2008_SplitContainer1 = new IFS2008_SplitContainer();
            this.btnGoTo = new IFS2008_btnGoTo();
            this.dgrLeft = new IFS2008_DataGridView();
            this.lblUSERS__USER_NAME = new IFS2008_Label();
            this.txtUSERS__USER_NAME = new IFS2008_TextBox();
            this.lblLAST_CTU = new IFS2008_Label();
            this.txtLAST_CTU = new IFS2008_TextBox();
            this.toolbar = new IFS2008_ToolStrip_Standard();
            this.lblKho = new IFS2008_Label();
            this.cbbKhoXuat = new IFS2008_cbbListview_Label();
            this.lbl1 = new IFS2008_Label();
            this.cbbKhoNhap = new IFS2008_cbbListview_Label();
            this.ifS2008_Label20 = new IFS2008_Label();
            this.cbbDTPhapNhan = new IFS2008_cbbListview_Label();
            this.ifS2008_Label2 = new IFS2008_Label();
            this.cbbPTNX = new IFS2008_cbbListview_Label();
            this.ifS2008_Label8 = new IFS2008_Label();
            this.txtDienGiai = new IFS2008_TextBox();
            this.cbbLoaiCT = new IFS2008_cbbListview_Label();
            this.pnlSoPhieu = new IFS2008_Panel();
            this.lblSoPhieu = new IFS2008_Label();
            this.txtSoPhieuXuat = new IFS2008_TextBox();
            this.pnlNgayNhapXuat = new IFS2008_Panel();
            this.lblNgayNhapXuat = new IFS2008_Label();
            this.txtNgayNhapXuat = new IFS2008_DateTextBox(this.components);
            this.pnlNgayHT = new IFS2008_Panel();
            this.ifS2008_Label21 = new IFS2008_Label();
            this.txtNgayHT = new IFS2008_DateTextBox(this.components);
            this.pnlCTGS = new IFS2008_Panel();
            this.ifS2008_Label19 = new IFS2008_Label();
            this.txtSoCTGS = new IFS2008_TextBox();
            this.txtNgayCTGS = new IFS2008_DateTextBox(this.components);
            this.chkSUAGIAVON = new IFS2008_CheckBox();
            this.btnAdd = new IFS2008_ButtonText();
            this.btnDelete = new IFS2008_ButtonText();
            this.dgrChiTiet = new IFS2008_DataGridView();
            this.ifS2008_Label1 = new IFS2008_Label();
            this.lblMaHang = new IFS2008_Label();
            this.ifS2008_Label3 = new IFS2008_Label();
            this.lblTenVTU = new IFS2008_Label();
            this.ifS2008_Label6 = new IFS2008_Label();
            this.lblTonSoLuong = new IFS2008_Label();
            this.lblSoLuongTon = new IFS2008_Label();
            this.lblCongGiaVon = new IFS2008_Label();
            this.txtCongGiaVon = new IFS2008_TextBoxNumberUnderline();
            this.lblHelp = new IFS2008_Label();
            this.ifS2008_SplitContainer1.Panel1.SuspendLayout();
            this.ifS2008_SplitContainer1.Panel2.SuspendLayout();
            this.ifS2008_SplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgrChiTiet)).BeginInit();
            this.pnlSoPhieu.SuspendLayout();
            this.pnlNgayNhapXuat.SuspendLayout();
            this.pnlNgayHT.SuspendLayout();
            this.pnlCTGS.SuspendLayout();
            this.SuspendLayout();
            // 
            // ifS2008_SplitContainer1
            // 
            this.ifS2008_SplitContainer1.Dock = DockStyle.Fill;
            this.ifS2008_SplitContainer1.Name = "ifS2008_SplitContainer1";
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.btnGoTo);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.dgrLeft);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.lblUSERS__USER_NAME);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.txtUSERS__USER_NAME);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.lblLAST_CTU);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.txtLAST_CTU);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.toolbar);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblKho);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.cbbKhoXuat);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lbl1);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.cbbKhoNhap);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label20);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.cbbDTPhapNhan);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label2);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.cbbPTNX);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label8);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.txtDienGiai);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.cbbLoaiCT);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlSoPhieu);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlNgayNhapXuat);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlNgayHT);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlCTGS);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.chkSUAGIAVON);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.btnAdd);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.btnDelete);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.dgrChiTiet);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label1);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblMaHang);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label3);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblTenVTU);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label6);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblTonSoLuong);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblSoLuongTon);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblCongGiaVon);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.txtCongGiaVon);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblHelp);
            this.ifS2008_SplitContainer1.Size = new Size(1040, 640);
            this.ifS2008_SplitContainer1.SplitterDistance = 199;
            this.ifS2008_SplitContainer1.TabIndex = 0;
            // 
            // btnGoTo
            // 
            this.btnGoTo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.btnGoTo.Location = new Point(0, 3);
            this.btnGoTo.Name = "btnGoTo";
            this.btnGoTo.Size = new Size(199, 22);
            this.btnGoTo.TabIndex = 0;
            // 
            // dgrLeft
            // 
            this.dgrLeft.AllowUserToAddRows = false;
            this.dgrLeft.AllowUserToDeleteRows = false;
            this.dgrLeft.AllowUserToResizeRows = false;
            this.dgrLeft.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgrLeft.BackgroundColor = Color.White;
            this.dgrLeft.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgrLeft.Location = new Point(0, 31);
            this.dgrLeft.MultiSelect = false;
            this.dgrLeft.Name = "dgrLeft";
            this.dgrLeft.ReadOnly = true;
            this.dgrLeft.RowHeadersVisible = false;
            this.dgrLeft.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgrLeft.Size = new Size(199, 580);
            this.dgrLeft.TabIndex = 1;
            this.dgrLeft.RowEnter += new DataGridViewCellEventHandler(this.dgrLeft_RowEnter);
            // 
            // lblUSERS__USER_NAME
            // 
            this.lblUSERS__USER_NAME.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblUSERS__USER_NAME.AutoSize = true;
            this.lblUSERS__USER_NAME.Location = new Point(2, 621);
            this.lblUSERS__USER_NAME.Name = "lblUSERS__USER_NAME";
            this.lblUSERS__USER_NAME.Text = "NSD";
            // 
            // txtUSERS__USER_NAME
            // 
            this.txtUSERS__USER_NAME.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.txtUSERS__USER_NAME.BackColor = Color.FromArgb(216, 228, 248);
            this.txtUSERS__USER_NAME.ForeColor = Color.Red;
            this.txtUSERS__USER_NAME.Location = new Point(31, 618);
            this.txtUSERS__USER_NAME.Name = "txtUSERS__USER_NAME";
            this.txtUSERS__USER_NAME.ReadOnly = true;
            this.txtUSERS__USER_NAME.Size = new Size(61, 20);
            this.txtUSERS__USER_NAME.TabIndex = 2;
            // 
            // lblLAST_CTU
            // 
            this.lblLAST_CTU.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblLAST_CTU.AutoSize = true;
            this.lblLAST_CTU.Location = new Point(93, 621);
            this.lblLAST_CTU.Name = "lblLAST_CTU";
            this.lblLAST_CTU.Text = "SCTC";
            // 
            // txtLAST_CTU
            // 
            this.txtLAST_CTU.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.txtLAST_CTU.BackColor = Color.FromArgb(216, 228, 248);
            this.txtLAST_CTU.ForeColor = Color.Red;
            this.txtLAST_CTU.Location = new Point(128, 618);
            this.txtLAST_CTU.Name = "txtLAST_CTU";
            this.txtLAST_CTU.ReadOnly = true;
            this.txtLAST_CTU.Size = new Size(66, 20);
            this.txtLAST_CTU.TabIndex = 3;
            this.txtLAST_CTU.TextAlign = HorizontalAlignment.Center;
            this.txtLAST_CTU.MouseDoubleClick += new MouseEventHandler(this.txtLAST_CTU_MouseDoubleClick);
            // 
            // toolbar
            // 
            this.toolbar.AutoSize = false;
            this.toolbar.Font = new Font("Verdana", 8F);
            this.toolbar.Name = "toolbar";
            this.toolbar.Size = new Size(837, 36);
            this.toolbar.TabIndex = 20;
            this.toolbar.tsbCancelEnable = false;
            this.toolbar.tsbSaveEnable = false;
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
            this.lblKho.Location = new Point(10, 47);
            this.lblKho.Name = "lblKho";
            this.lblKho.Text = "Kho xuất";
            // 
            // cbbKhoXuat
            // 
            this.cbbKhoXuat.FormName = "frmDM_KHO";
            this.cbbKhoXuat.Location = new Point(105, 42);
            this.cbbKhoXuat.Name = "cbbKhoXuat";
            this.cbbKhoXuat.Size = new Size(310, 22);
            this.cbbKhoXuat.TabIndex = 0;
            this.cbbKhoXuat.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbKhoXuat_selectedIndexChange);
            this.cbbKhoXuat.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbKho_selectedIndexChange);
            // 
            // lbl1
            // 
            this.lbl1.AutoSize = true;
            this.lbl1.Location = new Point(10, 73);
            this.lbl1.Name = "lbl1";
            this.lbl1.Text = "Kho nhập";
            // 
            // cbbKhoNhap
            // 
            this.cbbKhoNhap.FormName = "frmDM_KHO";
            this.cbbKhoNhap.Location = new Point(105, 68);
            this.cbbKhoNhap.Name = "cbbKhoNhap";
            this.cbbKhoNhap.Size = new Size(310, 22);
            this.cbbKhoNhap.TabIndex = 1;
            this.cbbKhoNhap.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbKhoNhap_selectedIndexChange);
            // 
            // ifS2008_Label20
            // 
            this.ifS2008_Label20.AutoSize = true;
            this.ifS2008_Label20.Location = new Point(10, 99);
            this.ifS2008_Label20.Name = "ifS2008_Label20";
            this.ifS2008_Label20.Text = "ĐT pháp nhân";
            // 
            // cbbDTPhapNhan
            // 
            this.cbbDTPhapNhan.FormName = "frmDM_DTPN";
            this.cbbDTPhapNhan.Location = new Point(105, 94);
            this.cbbDTPhapNhan.Name = "cbbDTPhapNhan";
            this.cbbDTPhapNhan.Size = new Size(310, 22);
            this.cbbDTPhapNhan.TabIndex = 2;
            this.cbbDTPhapNhan.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbDTPhapNhan_selectedIndexChange);
            // 
            // ifS2008_Label2
            // 
            this.ifS2008_Label2.AutoSize = true;
            this.ifS2008_Label2.Location = new Point(10, 125);
            this.ifS2008_Label2.Name = "ifS2008_Label2";
            this.ifS2008_Label2.Text = "Phương thức NX";
            // 
            // cbbPTNX
            // 
            this.cbbPTNX.FormName = "frmDM_PTNX";
            this.cbbPTNX.Location = new Point(105, 120);
            this.cbbPTNX.Name = "cbbPTNX";
            this.cbbPTNX.Size = new Size(310, 22);
            this.cbbPTNX.TabIndex = 3;
            this.cbbPTNX.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbPTNX_selectedIndexChange);
            // 
            // ifS2008_Label8
            // 
            this.ifS2008_Label8.AutoSize = true;
            this.ifS2008_Label8.Location = new Point(10, 151);
            this.ifS2008_Label8.Name = "ifS2008_Label8";
            this.ifS2008_Label8.Text = "Diễn giải";
            // 
            // txtDienGiai
            // 
            this.txtDienGiai.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtDienGiai.Location = new Point(105, 148);
            this.txtDienGiai.MaxLength = 200;
            this.txtDienGiai.Name = "txtDienGiai";
            this.txtDienGiai.Size = new Size(727, 20);
            this.txtDienGiai.TabIndex = 4;
            // 
            // cbbLoaiCT
            // 
            this.cbbLoaiCT.Location = new Point(430, 120);
            this.cbbLoaiCT.Name = "cbbLoaiCT";
            this.cbbLoaiCT.Size = new Size(270, 22);
            this.cbbLoaiCT.TabStop = false;
            this.cbbLoaiCT.Visible = false;
            this.cbbLoaiCT.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbLoaiCT_selectedIndexChange);
            // 
            // pnlSoPhieu
            // 
            this.pnlSoPhieu.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pnlSoPhieu.BackColor = SystemColors.GradientInactiveCaption;
            this.pnlSoPhieu.Controls.Add(this.lblSoPhieu);
            this.pnlSoPhieu.Controls.Add(this.txtSoPhieuXuat);
            this.pnlSoPhieu.Location = new Point(482, 42);
            this.pnlSoPhieu.Name = "pnlSoPhieu";
            this.pnlSoPhieu.Size = new Size(61, 42);
            this.pnlSoPhieu.TabIndex = 5;
            // 
            // lblSoPhieu
            // 
            this.lblSoPhieu.AutoSize = true;
            this.lblSoPhieu.Location = new Point(1, 5);
            this.lblSoPhieu.Name = "lblSoPhieu";
            this.lblSoPhieu.Text = "Số P.Xuất";
            // 
            // txtSoPhieuXuat
            // 
            this.txtSoPhieuXuat.Location = new Point(0, 22);
            this.txtSoPhieuXuat.MaxLength = 10;
            this.txtSoPhieuXuat.Name = "txtSoPhieuXuat";
            this.txtSoPhieuXuat.Size = new Size(61, 20);
            this.txtSoPhieuXuat.TabIndex = 0;
            // 
            // pnlNgayNhapXuat
            // 
            this.pnlNgayNhapXuat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pnlNgayNhapXuat.BackColor = SystemColors.GradientInactiveCaption;
            this.pnlNgayNhapXuat.Controls.Add(this.lblNgayNhapXuat);
            this.pnlNgayNhapXuat.Controls.Add(this.txtNgayNhapXuat);
            this.pnlNgayNhapXuat.Location = new Point(545, 42);
            this.pnlNgayNhapXuat.Name = "pnlNgayNhapXuat";
            this.pnlNgayNhapXuat.Size = new Size(70, 42);
            this.pnlNgayNhapXuat.TabIndex = 6;
            // 
            // lblNgayNhapXuat
            // 
            this.lblNgayNhapXuat.AutoSize = true;
            this.lblNgayNhapXuat.Location = new Point(0, 5);
            this.lblNgayNhapXuat.Name = "lblNgayNhapXuat";
            this.lblNgayNhapXuat.Text = "Ngày xuất";
            // 
            // txtNgayNhapXuat
            // 
            this.txtNgayNhapXuat.AllowNull = true;
            this.txtNgayNhapXuat.Location = new Point(0, 22);
            this.txtNgayNhapXuat.Name = "txtNgayNhapXuat";
            this.txtNgayNhapXuat.Size = new Size(70, 20);
            this.txtNgayNhapXuat.TabIndex = 0;
            // 
            // pnlNgayHT
            // 
            this.pnlNgayHT.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pnlNgayHT.BackColor = SystemColors.GradientInactiveCaption;
            this.pnlNgayHT.Controls.Add(this.ifS2008_Label21);
            this.pnlNgayHT.Controls.Add(this.txtNgayHT);
            this.pnlNgayHT.Location = new Point(617, 42);
            this.pnlNgayHT.Name = "pnlNgayHT";
            this.pnlNgayHT.Size = new Size(70, 42);
            this.pnlNgayHT.TabIndex = 7;
            // 
            // ifS2008_Label21
            // 
            this.ifS2008_Label21.AutoSize = true;
            this.ifS2008_Label21.Location = new Point(1, 5);
            this.ifS2008_Label21.Name = "ifS2008_Label21";
            this.ifS2008_Label21.Text = "Ngày HT";
            // 
            // txtNgayHT
            // 
            this.txtNgayHT.AllowNull = true;
            this.txtNgayHT.Location = new Point(0, 22);
            this.txtNgayHT.Name = "txtNgayHT";
            this.txtNgayHT.Size = new Size(70, 20);
            this.txtNgayHT.TabIndex = 0;
            // 
            // pnlCTGS
            // 
            this.pnlCTGS.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pnlCTGS.BackColor = SystemColors.GradientInactiveCaption;
            this.pnlCTGS.Controls.Add(this.ifS2008_Label19);
            this.pnlCTGS.Controls.Add(this.txtSoCTGS);
            this.pnlCTGS.Controls.Add(this.txtNgayCTGS);
            this.pnlCTGS.Location = new Point(689, 42);
            this.pnlCTGS.Name = "pnlCTGS";
            this.pnlCTGS.Size = new Size(143, 42);
            this.pnlCTGS.TabIndex = 8;
            // 
            // ifS2008_Label19
            // 
            this.ifS2008_Label19.AutoSize = true;
            this.ifS2008_Label19.Location = new Point(55, 5);
            this.ifS2008_Label19.Name = "ifS2008_Label19";
            this.ifS2008_Label19.Text = "CTGS";
            // 
            // txtSoCTGS
            // 
            this.txtSoCTGS.Location = new Point(0, 22);
            this.txtSoCTGS.MaxLength = 10;
            this.txtSoCTGS.Name = "txtSoCTGS";
            this.txtSoCTGS.Size = new Size(73, 20);
            this.txtSoCTGS.TabIndex = 0;
            this.txtSoCTGS.TextAlign = HorizontalAlignment.Center;
            this.txtSoCTGS.KeyDown += new KeyEventHandler(this.txtSoCTGS_KeyDown);
            this.txtSoCTGS.MouseDoubleClick += new MouseEventHandler(this.txtSoCTGS_MouseDoubleClick);
            // 
            // txtNgayCTGS
            // 
            this.txtNgayCTGS.AllowNull = true;
            this.txtNgayCTGS.Location = new Point(73, 22);
            this.txtNgayCTGS.Name = "txtNgayCTGS";
            this.txtNgayCTGS.ReadOnly = true;
            this.txtNgayCTGS.Size = new Size(70, 20);
            this.txtNgayCTGS.TabStop = false;
            // 
            // chkSUAGIAVON
            // 
            this.chkSUAGIAVON.AutoSize = true;
            this.chkSUAGIAVON.Location = new Point(105, 176);
            this.chkSUAGIAVON.Name = "chkSUAGIAVON";
            this.chkSUAGIAVON.TabIndex = 9;
            this.chkSUAGIAVON.Text = "Sửa giá vốn";
            this.chkSUAGIAVON.CheckedChanged += new System.EventHandler(this.chkSUAGIAVON_CheckedChanged);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnAdd.Location = new Point(684, 173);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(75, 23);
            this.btnAdd.TabIndex = 10;
            this.btnAdd.Text = "&Thêm dòng";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDelete.Location = new Point(765, 173);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(67, 23);
            this.btnDelete.TabIndex = 11;
            this.btnDelete.Text = "&Xóa dòng";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // dgrChiTiet
            // 
            this.dgrChiTiet.AllowUserToAddRows = false;
            this.dgrChiTiet.AllowUserToDeleteRows = false;
            this.dgrChiTiet.AllowUserToResizeRows = false;
            this.dgrChiTiet.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgrChiTiet.BackgroundColor = Color.White;
            this.dgrChiTiet.booAllowAutoAddRows = true;
            this.dgrChiTiet.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgrChiTiet.Location = new Point(1, 202);
            this.dgrChiTiet.Name = "dgrChiTiet";
            this.dgrChiTiet.RowHeadersVisible = false;
            this.dgrChiTiet.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dgrChiTiet.Size = new Size(831, 324);
            this.dgrChiTiet.TabIndex = 12;
            this.dgrChiTiet.AddNewRowIFS += new IFS2008_DataGridView.AddNewRowDelegate(this.dgrChiTiet_AddNewRowIFS);
            this.dgrChiTiet.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.dgrChiTiet_CellBeginEdit);
            this.dgrChiTiet.CellContentClick += new DataGridViewCellEventHandler(this.dgrChiTiet_CellContentClick);
            this.dgrChiTiet.CellEndEdit += new DataGridViewCellEventHandler(this.dgrChiTiet_CellEndEdit);
            this.dgrChiTiet.CellEnter += new DataGridViewCellEventHandler(this.dgrChiTiet_CellEnter);
            this.dgrChiTiet.CellLeave += new DataGridViewCellEventHandler(this.dgrChiTiet_CellLeave);
            this.dgrChiTiet.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgrChiTiet_CellValidating);
            this.dgrChiTiet.CellValueChanged += new DataGridViewCellEventHandler(this.dgrChiTiet_CellValueChanged);
            this.dgrChiTiet.DataError += new DataGridViewDataErrorEventHandler(this.dgrChiTiet_DataError);
            this.dgrChiTiet.RowEnter += new DataGridViewCellEventHandler(this.dgrChiTiet_RowEnter);
            // 
            // ifS2008_Label1
            // 
            this.ifS2008_Label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.ifS2008_Label1.AutoSize = true;
            this.ifS2008_Label1.Location = new Point(8, 536);
            this.ifS2008_Label1.Name = "ifS2008_Label1";
            this.ifS2008_Label1.Text = "Mã vật tư:";
            // 
            // lblMaHang
            // 
            this.lblMaHang.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblMaHang.AutoSize = true;
            this.lblMaHang.Location = new Point(86, 536);
            this.lblMaHang.Name = "lblMaHang";
            // 
            // ifS2008_Label3
            // 
            this.ifS2008_Label3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.ifS2008_Label3.AutoSize = true;
            this.ifS2008_Label3.Location = new Point(8, 556);
            this.ifS2008_Label3.Name = "ifS2008_Label3";
            this.ifS2008_Label3.Text = "Tên vật tư:";
            // 
            // lblTenVTU
            // 
            this.lblTenVTU.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblTenVTU.AutoSize = true;
            this.lblTenVTU.Location = new Point(86, 556);
            this.lblTenVTU.Name = "lblTenVTU";
            // 
            // ifS2008_Label6
            // 
            this.ifS2008_Label6.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.ifS2008_Label6.AutoSize = true;
            this.ifS2008_Label6.Location = new Point(8, 576);
            this.ifS2008_Label6.Name = "ifS2008_Label6";
            this.ifS2008_Label6.Text = "Tồn số lượng:";
            // 
            // lblTonSoLuong
            // 
            this.lblTonSoLuong.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblTonSoLuong.AutoSize = true;
            this.lblTonSoLuong.Location = new Point(86, 576);
            this.lblTonSoLuong.Name = "lblTonSoLuong";
            // 
            // lblDonViTinhGoc
            // 
            this.lblDonViTinhGoc.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblDonViTinhGoc.AutoSize = true;
            this.lblDonViTinhGoc.Location = new Point(160, 576);
            this.lblDonViTinhGoc.Name = "lblDonViTinhGoc";
            // 
            // lblSoLuongTon
            // 
            this.lblSoLuongTon.AutoSize = true;
            this.lblSoLuongTon.Location = new Point(300, 576);
            this.lblSoLuongTon.Name = "lblSoLuongTon";
            this.lblSoLuongTon.Visible = false;
            // 
            // lblCongGiaVon
            // 
            this.lblCongGiaVon.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.lblCongGiaVon.AutoSize = true;
            this.lblCongGiaVon.Location = new Point(609, 536);
            this.lblCongGiaVon.Name = "lblCongGiaVon";
            this.lblCongGiaVon.Text = "Cộng giá vốn";
            // 
            // txtCongGiaVon
            // 
            this.txtCongGiaVon.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.txtCongGiaVon.Location = new Point(699, 532);
            this.txtCongGiaVon.Name = "txtCongGiaVon";
            this.txtCongGiaVon.ReadOnly = true;
            this.txtCongGiaVon.Size = new Size(133, 20);
            this.txtCongGiaVon.TabStop = false;
            // 
            // lblHelp
            // 
            this.lblHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblHelp.AutoSize = true;
            this.lblHelp.ForeColor = Color.Blue;
            this.lblHelp.Location = new Point(8, 618);
            this.lblHelp.Name = "lblHelp";
            // 
            // frmXuatChuyenKho
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1040, 640);
            this.Controls.Add(this.ifS2008_SplitContainer1);
            this.MinimumSize = new Size(900, 520);
            this.Name = "frmXuatChuyenKho";
            this.Text = "Phiếu xuất chuyển kho";
            this.FormClosing += new FormClosingEventHandler(this.frmCNCT_HH2_FormClosing);
            this.Load += new System.EventHandler(this.frmXuatChuyenKho_Load);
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
            this.ifS2008_SplitContainer1.Panel1.ResumeLayout(false);
            this.ifS2008_SplitContainer1.Panel1.PerformLayout();
            this.ifS2008_SplitContainer1.Panel2.ResumeLayout(false);
            this.ifS2008_SplitContainer1.Panel2.PerformLayout();
            this.ifS2008_SplitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
