using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using IFS2008_Controls;
using IFS2008_Util;

namespace VTHH
{
    public partial class frmNhapKhac2 : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Designer-generated layout; the voucher date fields default to a fixed designer date, and
        /// the invoice panel starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNhapKhac2));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.components = new System.ComponentModel.Container();
            this.txtNgayNhapXuat = new IFS2008_Controls.IFS2008_DateTextBox(this.components);
            this.lblNgayNhapXuat = new IFS2008_Controls.IFS2008_Label();
            this.pnlNgayHT = new IFS2008_Controls.IFS2008_Panel();
            this.txtNgayHT = new IFS2008_Controls.IFS2008_DateTextBox(this.components);
            this.ifS2008_Label21 = new IFS2008_Controls.IFS2008_Label();
            this.pnlNgayNhapXuat = new IFS2008_Controls.IFS2008_Panel();
            this.lblSoPhieu = new IFS2008_Controls.IFS2008_Label();
            this.lblKho = new IFS2008_Controls.IFS2008_Label();
            this.pnlSoPhieu = new IFS2008_Controls.IFS2008_Panel();
            this.txtSoPhieuXuat = new IFS2008_Controls.IFS2008_TextBox();
            this.txtDienGiai = new IFS2008_Controls.IFS2008_TextBox();
            this.ifS2008_Label8 = new IFS2008_Controls.IFS2008_Label();
            this.cbbLoaiCT = new IFS2008_Controls.IFS2008_cbbListview_Label();
            this.toolbar = new IFS2008_Controls.IFS2008_ToolStrip_Standard();
            this.txtUSERS__USER_NAME = new IFS2008_Controls.IFS2008_TextBox();
            this.txtLAST_CTU = new IFS2008_Controls.IFS2008_TextBox();
            this.btnGoTo = new IFS2008_Controls.IFS2008_btnGoTo();
            this.dgrLeft = new IFS2008_Controls.IFS2008_DataGridView();
            this.ifS2008_SplitContainer1 = new IFS2008_Controls.IFS2008_SplitContainer();
            this.lblUSERS__USER_NAME = new IFS2008_Controls.IFS2008_Label();
            this.lblLAST_CTU = new IFS2008_Controls.IFS2008_Label();
            this.lblHelp = new IFS2008_Controls.IFS2008_Label();
            this.pnlBottomRight = new IFS2008_Controls.IFS2008_Panel();
            this.ifS2008_Label1 = new IFS2008_Controls.IFS2008_Label();
            this.lblTenVTU = new IFS2008_Controls.IFS2008_Label();
            this.lblMaHang = new IFS2008_Controls.IFS2008_Label();
            this.lblTonSoLuong = new IFS2008_Controls.IFS2008_Label();
            this.LblFooterHint = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Label6 = new IFS2008_Controls.IFS2008_Label();
            this.txtTongTienHang = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.lblTongTienHang = new IFS2008_Controls.IFS2008_Label();
            this.txtTyGiaHT = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.lblSoLuongTon = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Label4 = new IFS2008_Controls.IFS2008_Label();
            this.lblChiPhi = new IFS2008_Controls.IFS2008_Label();
            this.lblTongChietKhau = new IFS2008_Controls.IFS2008_Label();
            this.lblTongCong = new IFS2008_Controls.IFS2008_Label();
            this.lblTongThueVAT = new IFS2008_Controls.IFS2008_Label();
            this.txtTongChietKhau = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.txtTongThue = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.txtTongChiPhi = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.txtTongThueTTDB = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.txtTongCong = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.lblThueTTDB = new IFS2008_Controls.IFS2008_Label();
            this.lblThueNK = new IFS2008_Controls.IFS2008_Label();
            this.txtTongThueNK = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.pnlTTHoaDon = new IFS2008_Controls.IFS2008_Panel();
            this.ifS2008_Panel1 = new IFS2008_Controls.IFS2008_Panel();
            this.txtSoHoaDon = new IFS2008_Controls.IFS2008_TextBox();
            this.ifS2008_Label11 = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Panel10 = new IFS2008_Controls.IFS2008_Panel();
            this.ifS2008_Label17 = new IFS2008_Controls.IFS2008_Label();
            this.txtNgayHoaDon = new IFS2008_Controls.IFS2008_DateTextBox(this.components);
            this.ifS2008_Panel11 = new IFS2008_Controls.IFS2008_Panel();
            this.ifS2008_Label18 = new IFS2008_Controls.IFS2008_Label();
            this.txtSoSerieVAT = new IFS2008_Controls.IFS2008_TextBox();
            this.chkTTHoaDon = new IFS2008_Controls.IFS2008_CheckBox();
            this.chkNgoaiTe = new IFS2008_Controls.IFS2008_CheckBox();
            this.pnlCTGS = new IFS2008_Controls.IFS2008_Panel();
            this.txtNgayCTGS = new IFS2008_Controls.IFS2008_DateTextBox(this.components);
            this.ifS2008_Label19 = new IFS2008_Controls.IFS2008_Label();
            this.txtSoCTGS = new IFS2008_Controls.IFS2008_TextBox();
            this.txtTyGiaTT = new IFS2008_Controls.IFS2008_TextBoxNumberUnderline();
            this.cbbMaNTE = new IFS2008_Controls.IFS2008_cbbListview();
            this.ifS2008_Label10 = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Label3 = new IFS2008_Controls.IFS2008_Label();
            this.chkXuatNhapKhau = new IFS2008_Controls.IFS2008_CheckBox();
            this.ifS2008_Label20 = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Label2 = new IFS2008_Controls.IFS2008_Label();
            this.btnDelete = new IFS2008_Controls.IFS2008_ButtonText();
            this.btnAdd = new IFS2008_Controls.IFS2008_ButtonText();
            this.dgrChiTiet = new IFS2008_Controls.IFS2008_DataGridView();
            this.cbbPTNX = new IFS2008_Controls.IFS2008_cbbListview_Label();
            this.cbbKho = new IFS2008_Controls.IFS2008_cbbListview_Label();
            this.cbbDTPhapNhan = new IFS2008_Controls.IFS2008_cbbListview_Label();
            this.ifS2008_Panel2 = new IFS2008_Controls.IFS2008_Panel();
            this.txtMA_MAUHDON = new IFS2008_Controls.IFS2008_TextBox();
            this.ifS2008_Label7 = new IFS2008_Controls.IFS2008_Label();
            this.pnlNgayHT.SuspendLayout();
            this.pnlNgayNhapXuat.SuspendLayout();
            this.pnlSoPhieu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrLeft)).BeginInit();
            this.ifS2008_SplitContainer1.Panel1.SuspendLayout();
            this.ifS2008_SplitContainer1.Panel2.SuspendLayout();
            this.ifS2008_SplitContainer1.SuspendLayout();
            this.pnlBottomRight.SuspendLayout();
            this.pnlTTHoaDon.SuspendLayout();
            this.ifS2008_Panel1.SuspendLayout();
            this.ifS2008_Panel10.SuspendLayout();
            this.ifS2008_Panel11.SuspendLayout();
            this.pnlCTGS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrChiTiet)).BeginInit();
            this.ifS2008_Panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtNgayNhapXuat
            // 
            this.txtNgayNhapXuat.AllowNoValidate = true;
            this.txtNgayNhapXuat.AllowNull = true;
            this.txtNgayNhapXuat.Date_DatabaseType = new System.DateTime(2014, 4, 28, 0, 0, 0, 0);
            this.txtNgayNhapXuat.displayDateDefault = true;
            this.txtNgayNhapXuat.isValidate = true;
            this.txtNgayNhapXuat.keyPressActive = true;
            this.txtNgayNhapXuat.Language = "vi";
            this.txtNgayNhapXuat.Location = new System.Drawing.Point(0, 22);
            this.txtNgayNhapXuat.Mask = "00/00/0000";
            this.txtNgayNhapXuat.Name = "txtNgayNhapXuat";
            this.txtNgayNhapXuat.setCheckYearNow = false;
            this.txtNgayNhapXuat.setCheckYearNowEqual = false;
            this.txtNgayNhapXuat.Size = new System.Drawing.Size(66, 20);
            this.txtNgayNhapXuat.TabIndex = 21;
            this.txtNgayNhapXuat.Text = "28042014";
            this.txtNgayNhapXuat.Text_DateDatabaseType = "2014/04/28";
            this.txtNgayNhapXuat.ValidatingType = typeof(System.DateTime);
            this.txtNgayNhapXuat.Year = 2014;
            // 
            // lblNgayNhapXuat
            // 
            this.lblNgayNhapXuat.app1 = null;
            this.lblNgayNhapXuat.AutoSize = true;
            this.lblNgayNhapXuat.currHeight = 0;
            this.lblNgayNhapXuat.currWidth = 0;
            this.lblNgayNhapXuat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNgayNhapXuat.Location = new System.Drawing.Point(0, 5);
            this.lblNgayNhapXuat.Name = "lblNgayNhapXuat";
            this.lblNgayNhapXuat.NewFont = null;
            this.lblNgayNhapXuat.NewSize = 0F;
            this.lblNgayNhapXuat.Size = new System.Drawing.Size(59, 13);
            this.lblNgayNhapXuat.TabIndex = 88;
            this.lblNgayNhapXuat.Text = "Ngày nhập";
            // 
            // pnlNgayHT
            // 
            this.pnlNgayHT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlNgayHT.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.pnlNgayHT.Controls.Add(this.txtNgayHT);
            this.pnlNgayHT.Controls.Add(this.ifS2008_Label21);
            this.pnlNgayHT.Location = new System.Drawing.Point(704, 39);
            this.pnlNgayHT.Name = "pnlNgayHT";
            this.pnlNgayHT.Size = new System.Drawing.Size(66, 42);
            this.pnlNgayHT.TabIndex = 3;
            // 
            // txtNgayHT
            // 
            this.txtNgayHT.AllowNoValidate = true;
            this.txtNgayHT.AllowNull = true;
            this.txtNgayHT.Date_DatabaseType = new System.DateTime(2014, 4, 28, 0, 0, 0, 0);
            this.txtNgayHT.displayDateDefault = true;
            this.txtNgayHT.isValidate = true;
            this.txtNgayHT.keyPressActive = true;
            this.txtNgayHT.Language = "vi";
            this.txtNgayHT.Location = new System.Drawing.Point(0, 22);
            this.txtNgayHT.Mask = "00/00/0000";
            this.txtNgayHT.Name = "txtNgayHT";
            this.txtNgayHT.setCheckYearNow = false;
            this.txtNgayHT.setCheckYearNowEqual = false;
            this.txtNgayHT.Size = new System.Drawing.Size(66, 20);
            this.txtNgayHT.TabIndex = 23;
            this.txtNgayHT.Text = "28042014";
            this.txtNgayHT.Text_DateDatabaseType = "2014/04/28";
            this.txtNgayHT.ValidatingType = typeof(System.DateTime);
            this.txtNgayHT.Year = 2014;
            // 
            // ifS2008_Label21
            // 
            this.ifS2008_Label21.app1 = null;
            this.ifS2008_Label21.AutoSize = true;
            this.ifS2008_Label21.currHeight = 0;
            this.ifS2008_Label21.currWidth = 0;
            this.ifS2008_Label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label21.Location = new System.Drawing.Point(1, 5);
            this.ifS2008_Label21.Name = "ifS2008_Label21";
            this.ifS2008_Label21.NewFont = null;
            this.ifS2008_Label21.NewSize = 0F;
            this.ifS2008_Label21.Size = new System.Drawing.Size(50, 13);
            this.ifS2008_Label21.TabIndex = 88;
            this.ifS2008_Label21.Text = "Ngày HT";
            // 
            // pnlNgayNhapXuat
            // 
            this.pnlNgayNhapXuat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlNgayNhapXuat.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.pnlNgayNhapXuat.Controls.Add(this.txtNgayNhapXuat);
            this.pnlNgayNhapXuat.Controls.Add(this.lblNgayNhapXuat);
            this.pnlNgayNhapXuat.Location = new System.Drawing.Point(636, 39);
            this.pnlNgayNhapXuat.Name = "pnlNgayNhapXuat";
            this.pnlNgayNhapXuat.Size = new System.Drawing.Size(66, 42);
            this.pnlNgayNhapXuat.TabIndex = 2;
            // 
            // lblSoPhieu
            // 
            this.lblSoPhieu.app1 = null;
            this.lblSoPhieu.AutoSize = true;
            this.lblSoPhieu.currHeight = 0;
            this.lblSoPhieu.currWidth = 0;
            this.lblSoPhieu.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSoPhieu.Location = new System.Drawing.Point(1, 5);
            this.lblSoPhieu.Name = "lblSoPhieu";
            this.lblSoPhieu.NewFont = null;
            this.lblSoPhieu.NewSize = 0F;
            this.lblSoPhieu.Size = new System.Drawing.Size(59, 13);
            this.lblSoPhieu.TabIndex = 89;
            this.lblSoPhieu.Text = "Số P.Nhập";
            // 
            // lblKho
            // 
            this.lblKho.app1 = null;
            this.lblKho.AutoSize = true;
            this.lblKho.currHeight = 0;
            this.lblKho.currWidth = 0;
            this.lblKho.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblKho.Location = new System.Drawing.Point(10, 64);
            this.lblKho.Name = "lblKho";
            this.lblKho.NewFont = null;
            this.lblKho.NewSize = 0F;
            this.lblKho.Size = new System.Drawing.Size(53, 13);
            this.lblKho.TabIndex = 86;
            this.lblKho.Text = "Kho nhập";
            // 
            // pnlSoPhieu
            // 
            this.pnlSoPhieu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSoPhieu.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.pnlSoPhieu.Controls.Add(this.lblSoPhieu);
            this.pnlSoPhieu.Controls.Add(this.txtSoPhieuXuat);
            this.pnlSoPhieu.Location = new System.Drawing.Point(573, 39);
            this.pnlSoPhieu.Name = "pnlSoPhieu";
            this.pnlSoPhieu.Size = new System.Drawing.Size(61, 42);
            this.pnlSoPhieu.TabIndex = 1;
            // 
            // txtSoPhieuXuat
            // 
            this.txtSoPhieuXuat.app1 = null;
            this.txtSoPhieuXuat.booAlowSendTabByKeyArrow = true;
            this.txtSoPhieuXuat.currHeight = 0;
            this.txtSoPhieuXuat.currWidth = 0;
            this.txtSoPhieuXuat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoPhieuXuat.FormName = "";
            this.txtSoPhieuXuat.isUpper = false;
            this.txtSoPhieuXuat.keyName = "F3";
            this.txtSoPhieuXuat.keyNameOpenForm = "F10";
            this.txtSoPhieuXuat.keyPressActive = true;
            this.txtSoPhieuXuat.Location = new System.Drawing.Point(0, 22);
            this.txtSoPhieuXuat.MaxLength = 10;
            this.txtSoPhieuXuat.Name = "txtSoPhieuXuat";
            this.txtSoPhieuXuat.NewFont = null;
            this.txtSoPhieuXuat.NewSize = 0F;
            this.txtSoPhieuXuat.onlyInputNumber = false;
            this.txtSoPhieuXuat.RegExNot = "";
            this.txtSoPhieuXuat.Size = new System.Drawing.Size(61, 20);
            this.txtSoPhieuXuat.strToolTip = null;
            this.txtSoPhieuXuat.TabIndex = 0;
            // 
            // txtDienGiai
            // 
            this.txtDienGiai.app1 = null;
            this.txtDienGiai.booAlowSendTabByKeyArrow = true;
            this.txtDienGiai.currHeight = 0;
            this.txtDienGiai.currWidth = 0;
            this.txtDienGiai.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDienGiai.FormName = "";
            this.txtDienGiai.isUpper = false;
            this.txtDienGiai.keyName = "F3";
            this.txtDienGiai.keyNameOpenForm = "F10";
            this.txtDienGiai.keyPressActive = true;
            this.txtDienGiai.Location = new System.Drawing.Point(105, 143);
            this.txtDienGiai.MaxLength = 200;
            this.txtDienGiai.Name = "txtDienGiai";
            this.txtDienGiai.NewFont = null;
            this.txtDienGiai.NewSize = 0F;
            this.txtDienGiai.onlyInputNumber = false;
            this.txtDienGiai.RegExNot = "";
            this.txtDienGiai.Size = new System.Drawing.Size(470, 20);
            this.txtDienGiai.strToolTip = null;
            this.txtDienGiai.TabIndex = 9;
            // 
            // ifS2008_Label8
            // 
            this.ifS2008_Label8.app1 = null;
            this.ifS2008_Label8.AutoSize = true;
            this.ifS2008_Label8.currHeight = 0;
            this.ifS2008_Label8.currWidth = 0;
            this.ifS2008_Label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label8.Location = new System.Drawing.Point(10, 146);
            this.ifS2008_Label8.Name = "ifS2008_Label8";
            this.ifS2008_Label8.NewFont = null;
            this.ifS2008_Label8.NewSize = 0F;
            this.ifS2008_Label8.Size = new System.Drawing.Size(48, 13);
            this.ifS2008_Label8.TabIndex = 250;
            this.ifS2008_Label8.Text = "Diễn giải";
            // 
            // cbbLoaiCT
            // 
            this.cbbLoaiCT.AcceptNull = true;
            this.cbbLoaiCT.AlowValidate = false;
            this.cbbLoaiCT.AutoSendTap = true;
            this.cbbLoaiCT.autoSetDataTable = true;
            this.cbbLoaiCT.BackColor = System.Drawing.Color.Transparent;
            this.cbbLoaiCT.ChangeSizeOfTextbox = false;
            this.cbbLoaiCT.charHot = "xx";
            this.cbbLoaiCT.ChildControl = null;
            this.cbbLoaiCT.col2ListviewValue = "";
            this.cbbLoaiCT.ColorListviewChild = System.Drawing.Color.Blue;
            this.cbbLoaiCT.ColorListviewParent = System.Drawing.Color.Blue;
            this.cbbLoaiCT.colorOfLabel = System.Drawing.SystemColors.ActiveCaption;
            this.cbbLoaiCT.dataTable = null;
            this.cbbLoaiCT.EnterTab = false;
            this.cbbLoaiCT.FontListviewChild = null;
            this.cbbLoaiCT.FontListviewParent = null;
            this.cbbLoaiCT.fontOfLabel = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbbLoaiCT.FormName = null;
            this.cbbLoaiCT.Index = -1;
            this.cbbLoaiCT.InvisibleLine = true;
            this.cbbLoaiCT.isLine = false;
            this.cbbLoaiCT.isOpenForm = true;
            this.cbbLoaiCT.IsValidate = true;
            this.cbbLoaiCT.keyHotLsv = "F10";
            this.cbbLoaiCT.keyName = "F3";
            this.cbbLoaiCT.KillHandle = false;
            this.cbbLoaiCT.listviewColWidth1 = 70;
            this.cbbLoaiCT.listviewHeigh = 150;
            this.cbbLoaiCT.listviewWidth = 267;
            this.cbbLoaiCT.Location = new System.Drawing.Point(12, 125);
            this.cbbLoaiCT.lsvWidthMax = 540;
            this.cbbLoaiCT.Msg = "Yeu cau nhap gia tri";
            this.cbbLoaiCT.msgOpenForm = "Không có form này";
            this.cbbLoaiCT.Name = "cbbLoaiCT";
            this.cbbLoaiCT.ParentControl = null;
            this.cbbLoaiCT.ParentName = "SPLITS";
            this.cbbLoaiCT.SelectedContent = "";
            this.cbbLoaiCT.SelectedIndex = -1;
            this.cbbLoaiCT.SelectedItem = null;
            this.cbbLoaiCT.SelectedText = "";
            this.cbbLoaiCT.SelectionStart = 0;
            this.cbbLoaiCT.Size = new System.Drawing.Size(270, 22);
            this.cbbLoaiCT.SizeOfLabel = 8.25F;
            this.cbbLoaiCT.Sorted = false;
            this.cbbLoaiCT.Sql = null;
            this.cbbLoaiCT.strToolTip = null;
            this.cbbLoaiCT.TabIndex = 0;
            this.cbbLoaiCT.Visible = false;
            this.cbbLoaiCT.widthTextbox = 100;
            this.cbbLoaiCT.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbLoaiCT_selectedIndexChange);
            // 
            // toolbar
            // 
            this.toolbar.AutoSize = false;
            this.toolbar.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolbar.htQuyen = ((System.Collections.Hashtable)(resources.GetObject("toolbar.htQuyen")));
            this.toolbar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolbar.Location = new System.Drawing.Point(0, 0);
            this.toolbar.Name = "toolbar";
            this.toolbar.sepaAddVisible = true;
            this.toolbar.sepaCancelVisible = true;
            this.toolbar.sepaCopylVisible = true;
            this.toolbar.sepaDelVisible = true;
            this.toolbar.sepaEditVisible = true;
            this.toolbar.sepaSaveVisible = true;
            this.toolbar.Size = new System.Drawing.Size(931, 36);
            this.toolbar.TabIndex = 25;
            this.toolbar.TabStop = true;
            this.toolbar.Text = "ifS2008_ToolStrip_Standard1";
            this.toolbar.tsbAddEnable = true;
            this.toolbar.tsbAddImage = ((System.Drawing.Image)(resources.GetObject("toolbar.tsbAddImage")));
            this.toolbar.tsbAddText = "&Thêm mới";
            this.toolbar.tsbAddVisible = true;
            this.toolbar.tsbAddWidth = 70;
            this.toolbar.tsbCancelEnable = false;
            this.toolbar.tsbCancelImage = ((System.Drawing.Image)(resources.GetObject("toolbar.tsbCancelImage")));
            this.toolbar.tsbCancelText = "&Khôi phục";
            this.toolbar.tsbCancelVisible = true;
            this.toolbar.tsbCancelWidth = 70;
            this.toolbar.tsbCopyEnable = true;
            this.toolbar.tsbCopyImage = ((System.Drawing.Image)(resources.GetObject("toolbar.tsbCopyImage")));
            this.toolbar.tsbCopyText = "S&ao chép";
            this.toolbar.tsbCopyVisible = true;
            this.toolbar.tsbCopyWidth = 70;
            this.toolbar.tsbDelEnable = true;
            this.toolbar.tsbDelImage = ((System.Drawing.Image)(resources.GetObject("toolbar.tsbDelImage")));
            this.toolbar.tsbDelText = "&Xóa";
            this.toolbar.tsbDelVisible = true;
            this.toolbar.tsbDelWidth = 70;
            this.toolbar.tsbEditEnable = true;
            this.toolbar.tsbEditImage = ((System.Drawing.Image)(resources.GetObject("toolbar.tsbEditImage")));
            this.toolbar.tsbEditText = "&Sửa";
            this.toolbar.tsbEditVisible = true;
            this.toolbar.tsbEditWidth = 70;
            this.toolbar.tsbExitEnable = true;
            this.toolbar.tsbExitImage = ((System.Drawing.Image)(resources.GetObject("toolbar.tsbExitImage")));
            this.toolbar.tsbExitText = "T&hoát";
            this.toolbar.tsbExitWidth = 70;
            this.toolbar.tsbPrintEnable = true;
            this.toolbar.tsbPrintImage = ((System.Drawing.Image)(resources.GetObject("toolbar.tsbPrintImage")));
            this.toolbar.tsbPrintText = "I&n";
            this.toolbar.tsbPrintWidth = 70;
            this.toolbar.tsbRefreshEnable = true;
            this.toolbar.tsbRefreshImage = ((System.Drawing.Image)(resources.GetObject("toolbar.tsbRefreshImage")));
            this.toolbar.tsbRefreshText = "Là&m mới";
            this.toolbar.tsbRefreshWidth = 70;
            this.toolbar.tsbSaveEnable = false;
            this.toolbar.tsbSaveImage = ((System.Drawing.Image)(resources.GetObject("toolbar.tsbSaveImage")));
            this.toolbar.tsbSaveText = "&Lưu";
            this.toolbar.tsbSaveVisible = true;
            this.toolbar.tsbSaveWidth = 70;
            this.toolbar.tsbSearchEnable = true;
            this.toolbar.tsbSearchImage = ((System.Drawing.Image)(resources.GetObject("toolbar.tsbSearchImage")));
            this.toolbar.tsbSearchText = "Tìm k&iếm";
            this.toolbar.tsbSearchWidth = 70;
            this.toolbar.tbbtnSearch_Click += new System.EventHandler(this.toolbar_tbbtnSearch_Click);
            this.toolbar.tbbtnPrint_Click += new System.EventHandler(this.toolbar_tbbtnPrint_Click);
            this.toolbar.tbbtnAdd_Click += new System.EventHandler(this.toolbar_tbbtnAdd_Click);
            this.toolbar.tbbtnRefresh_Click += new System.EventHandler(this.toolbar_tbbtnRefresh_Click);
            this.toolbar.tbbtnSave_Click += new System.EventHandler(this.toolbar_tbbtnSave_Click);
            this.toolbar.tbbtnDel_Click += new System.EventHandler(this.toolbar_tbbtnDel_Click);
            this.toolbar.tbbtnCancel_Click += new System.EventHandler(this.toolbar_tbbtnCancel_Click);
            this.toolbar.tbbtnEdit_Click += new System.EventHandler(this.toolbar_tbbtnEdit_Click);
            this.toolbar.tbbtnCopy_Click += new System.EventHandler(this.toolbar_tbbtnCopy_Click);
            this.toolbar.tbbtnExit_Click += new System.EventHandler(this.toolbar_tbbtnExit_Click);
            // 
            // txtUSERS__USER_NAME
            // 
            this.txtUSERS__USER_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtUSERS__USER_NAME.app1 = null;
            this.txtUSERS__USER_NAME.BackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            this.txtUSERS__USER_NAME.booAlowSendTabByKeyArrow = true;
            this.txtUSERS__USER_NAME.currHeight = 0;
            this.txtUSERS__USER_NAME.currWidth = 0;
            this.txtUSERS__USER_NAME.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUSERS__USER_NAME.ForeColor = System.Drawing.Color.Red;
            this.txtUSERS__USER_NAME.FormName = "";
            this.txtUSERS__USER_NAME.isUpper = false;
            this.txtUSERS__USER_NAME.keyName = "F3";
            this.txtUSERS__USER_NAME.keyNameOpenForm = "F10";
            this.txtUSERS__USER_NAME.keyPressActive = true;
            this.txtUSERS__USER_NAME.Location = new System.Drawing.Point(31, 644);
            this.txtUSERS__USER_NAME.Name = "txtUSERS__USER_NAME";
            this.txtUSERS__USER_NAME.NewFont = null;
            this.txtUSERS__USER_NAME.NewSize = 0F;
            this.txtUSERS__USER_NAME.onlyInputNumber = false;
            this.txtUSERS__USER_NAME.ReadOnly = true;
            this.txtUSERS__USER_NAME.RegExNot = "";
            this.txtUSERS__USER_NAME.Size = new System.Drawing.Size(61, 20);
            this.txtUSERS__USER_NAME.strToolTip = null;
            this.txtUSERS__USER_NAME.TabIndex = 2;
            // 
            // txtLAST_CTU
            // 
            this.txtLAST_CTU.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtLAST_CTU.app1 = null;
            this.txtLAST_CTU.BackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            this.txtLAST_CTU.booAlowSendTabByKeyArrow = true;
            this.txtLAST_CTU.currHeight = 0;
            this.txtLAST_CTU.currWidth = 0;
            this.txtLAST_CTU.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLAST_CTU.ForeColor = System.Drawing.Color.Red;
            this.txtLAST_CTU.FormName = "";
            this.txtLAST_CTU.isUpper = false;
            this.txtLAST_CTU.keyName = "F3";
            this.txtLAST_CTU.keyNameOpenForm = "F9";
            this.txtLAST_CTU.keyPressActive = true;
            this.txtLAST_CTU.Location = new System.Drawing.Point(128, 644);
            this.txtLAST_CTU.Name = "txtLAST_CTU";
            this.txtLAST_CTU.NewFont = null;
            this.txtLAST_CTU.NewSize = 0F;
            this.txtLAST_CTU.onlyInputNumber = false;
            this.txtLAST_CTU.ReadOnly = true;
            this.txtLAST_CTU.RegExNot = "";
            this.txtLAST_CTU.Size = new System.Drawing.Size(50, 20);
            this.txtLAST_CTU.strToolTip = null;
            this.txtLAST_CTU.TabIndex = 3;
            this.txtLAST_CTU.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtLAST_CTU.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.txtLAST_CTU_MouseDoubleClick);
            // 
            // btnGoTo
            // 
            this.btnGoTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGoTo.backColor = System.Drawing.SystemColors.Control;
            this.btnGoTo.flatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.btnGoTo.Location = new System.Drawing.Point(0, 3);
            this.btnGoTo.Name = "btnGoTo";
            this.btnGoTo.Size = new System.Drawing.Size(201, 22);
            this.btnGoTo.TabIndex = 0;
            // 
            // dgrLeft
            // 
            this.dgrLeft.AcceptLostfocus = true;
            this.dgrLeft.AllHeader = ((System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>>)(resources.GetObject("dgrLeft.AllHeader")));
            this.dgrLeft.AllowUserToAddRows = false;
            this.dgrLeft.AllowUserToDeleteRows = false;
            this.dgrLeft.AllowUserToResizeRows = false;
            this.dgrLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgrLeft.BackgroundColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.dgrLeft.booAllowAddRowByHotKey = true;
            this.dgrLeft.booAllowAddRows = false;
            this.dgrLeft.booAllowAutoAddRows = true;
            this.dgrLeft.booAllowDeleteValueOnCell = true;
            this.dgrLeft.booAllowSelectNextCellWhenReadonly = true;
            this.dgrLeft.booEnableSaveWidthColumn = true;
            this.dgrLeft.booHandeUpdate = false;
            this.dgrLeft.booKeepFootRow = false;
            this.dgrLeft.ClearNumberFormatCols = false;
            this.dgrLeft.ColReadonlyName = "READONLY";
            this.dgrLeft.ColSplitsName = "SPLITS";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgrLeft.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgrLeft.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgrLeft.ColumnStatus = ((System.Collections.Generic.Dictionary<string, bool>)(resources.GetObject("dgrLeft.ColumnStatus")));
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgrLeft.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgrLeft.GridColor = System.Drawing.Color.FromArgb(61, 149, 255);
            this.dgrLeft.isBeginEdit = false;
            this.dgrLeft.IsChildDGV = false;
            this.dgrLeft.Location = new System.Drawing.Point(0, 31);
            this.dgrLeft.MultiSelect = false;
            this.dgrLeft.Name = "dgrLeft";
            this.dgrLeft.NumberColumnsName = ((System.Collections.ArrayList)(resources.GetObject("dgrLeft.NumberColumnsName")));
            this.dgrLeft.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgrLeft.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgrLeft.RowHeadersVisible = false;
            this.dgrLeft.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgrLeft.SetViSiBleColumnOnResource = false;
            this.dgrLeft.Size = new System.Drawing.Size(199, 612);
            this.dgrLeft.TabIndex = 1;
            this.dgrLeft.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrLeft_RowEnter);
            // 
            // ifS2008_SplitContainer1
            // 
            this.ifS2008_SplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ifS2008_SplitContainer1.Location = new System.Drawing.Point(0, 0);
            this.ifS2008_SplitContainer1.Margin = new System.Windows.Forms.Padding(0);
            this.ifS2008_SplitContainer1.Name = "ifS2008_SplitContainer1";
            // 
            // ifS2008_SplitContainer1.Panel1
            // 
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.txtUSERS__USER_NAME);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.txtLAST_CTU);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.btnGoTo);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.dgrLeft);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.lblUSERS__USER_NAME);
            this.ifS2008_SplitContainer1.Panel1.Controls.Add(this.lblLAST_CTU);
            // 
            // ifS2008_SplitContainer1.Panel2
            // 
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblHelp);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlBottomRight);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlTTHoaDon);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.chkTTHoaDon);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.chkNgoaiTe);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblKho);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlCTGS);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.txtTyGiaTT);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.cbbMaNTE);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label10);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label3);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.chkXuatNhapKhau);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label20);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label2);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.btnDelete);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.btnAdd);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlNgayHT);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlSoPhieu);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.pnlNgayNhapXuat);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.ifS2008_Label8);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.toolbar);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.dgrChiTiet);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.cbbPTNX);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.cbbKho);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.cbbDTPhapNhan);
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.txtDienGiai);
            this.ifS2008_SplitContainer1.Size = new System.Drawing.Size(1131, 666);
            this.ifS2008_SplitContainer1.SplitterDistance = 199;
            this.ifS2008_SplitContainer1.SplitterWidth = 1;
            this.ifS2008_SplitContainer1.TabIndex = 2;
            // 
            // lblUSERS__USER_NAME
            // 
            this.lblUSERS__USER_NAME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblUSERS__USER_NAME.app1 = null;
            this.lblUSERS__USER_NAME.AutoSize = true;
            this.lblUSERS__USER_NAME.currHeight = 0;
            this.lblUSERS__USER_NAME.currWidth = 0;
            this.lblUSERS__USER_NAME.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUSERS__USER_NAME.Location = new System.Drawing.Point(2, 647);
            this.lblUSERS__USER_NAME.Name = "lblUSERS__USER_NAME";
            this.lblUSERS__USER_NAME.NewFont = null;
            this.lblUSERS__USER_NAME.NewSize = 0F;
            this.lblUSERS__USER_NAME.Size = new System.Drawing.Size(30, 13);
            this.lblUSERS__USER_NAME.TabIndex = 213;
            this.lblUSERS__USER_NAME.Text = "NSD";
            // 
            // lblLAST_CTU
            // 
            this.lblLAST_CTU.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLAST_CTU.app1 = null;
            this.lblLAST_CTU.AutoSize = true;
            this.lblLAST_CTU.currHeight = 0;
            this.lblLAST_CTU.currWidth = 0;
            this.lblLAST_CTU.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLAST_CTU.Location = new System.Drawing.Point(93, 647);
            this.lblLAST_CTU.Name = "lblLAST_CTU";
            this.lblLAST_CTU.NewFont = null;
            this.lblLAST_CTU.NewSize = 0F;
            this.lblLAST_CTU.Size = new System.Drawing.Size(35, 13);
            this.lblLAST_CTU.TabIndex = 214;
            this.lblLAST_CTU.Text = "SCTC";
            // 
            // lblHelp
            // 
            this.lblHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblHelp.app1 = null;
            this.lblHelp.AutoSize = true;
            this.lblHelp.currHeight = 0;
            this.lblHelp.currWidth = 0;
            this.lblHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHelp.Location = new System.Drawing.Point(15, 644);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.NewFont = null;
            this.lblHelp.NewSize = 0F;
            this.lblHelp.Size = new System.Drawing.Size(39, 13);
            this.lblHelp.TabIndex = 270;
            this.lblHelp.Text = "lblHelp";
            // 
            // pnlBottomRight
            // 
            this.pnlBottomRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBottomRight.Controls.Add(this.ifS2008_Label1);
            this.pnlBottomRight.Controls.Add(this.lblTenVTU);
            this.pnlBottomRight.Controls.Add(this.lblMaHang);
            this.pnlBottomRight.Controls.Add(this.lblTonSoLuong);
            this.pnlBottomRight.Controls.Add(this.LblFooterHint);
            this.pnlBottomRight.Controls.Add(this.ifS2008_Label6);
            this.pnlBottomRight.Controls.Add(this.txtTongTienHang);
            this.pnlBottomRight.Controls.Add(this.lblTongTienHang);
            this.pnlBottomRight.Controls.Add(this.txtTyGiaHT);
            this.pnlBottomRight.Controls.Add(this.lblSoLuongTon);
            this.pnlBottomRight.Controls.Add(this.ifS2008_Label4);
            this.pnlBottomRight.Controls.Add(this.lblChiPhi);
            this.pnlBottomRight.Controls.Add(this.lblTongChietKhau);
            this.pnlBottomRight.Controls.Add(this.lblTongCong);
            this.pnlBottomRight.Controls.Add(this.lblTongThueVAT);
            this.pnlBottomRight.Controls.Add(this.txtTongChietKhau);
            this.pnlBottomRight.Controls.Add(this.txtTongThue);
            this.pnlBottomRight.Controls.Add(this.txtTongChiPhi);
            this.pnlBottomRight.Controls.Add(this.txtTongThueTTDB);
            this.pnlBottomRight.Controls.Add(this.txtTongCong);
            this.pnlBottomRight.Controls.Add(this.lblThueTTDB);
            this.pnlBottomRight.Controls.Add(this.lblThueNK);
            this.pnlBottomRight.Controls.Add(this.txtTongThueNK);
            this.pnlBottomRight.Controls.Add(this.cbbLoaiCT);
            this.pnlBottomRight.Location = new System.Drawing.Point(6, 402);
            this.pnlBottomRight.Name = "pnlBottomRight";
            this.pnlBottomRight.Size = new System.Drawing.Size(922, 177);
            this.pnlBottomRight.TabIndex = 305;
            // 
            // ifS2008_Label1
            // 
            this.ifS2008_Label1.app1 = null;
            this.ifS2008_Label1.AutoSize = true;
            this.ifS2008_Label1.currHeight = 0;
            this.ifS2008_Label1.currWidth = 0;
            this.ifS2008_Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ifS2008_Label1.Location = new System.Drawing.Point(8, 10);
            this.ifS2008_Label1.Name = "ifS2008_Label1";
            this.ifS2008_Label1.NewFont = null;
            this.ifS2008_Label1.NewSize = 0F;
            this.ifS2008_Label1.Size = new System.Drawing.Size(55, 13);
            this.ifS2008_Label1.TabIndex = 270;
            this.ifS2008_Label1.Text = "Mã vật tư:";
            // 
            // lblTenVTU
            // 
            this.lblTenVTU.app1 = null;
            this.lblTenVTU.AutoSize = true;
            this.lblTenVTU.currHeight = 0;
            this.lblTenVTU.currWidth = 0;
            this.lblTenVTU.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTenVTU.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.lblTenVTU.Location = new System.Drawing.Point(86, 31);
            this.lblTenVTU.Name = "lblTenVTU";
            this.lblTenVTU.NewFont = null;
            this.lblTenVTU.NewSize = 0F;
            this.lblTenVTU.Size = new System.Drawing.Size(56, 13);
            this.lblTenVTU.TabIndex = 270;
            this.lblTenVTU.Text = "Tên vật tư";
            // 
            // lblMaHang
            // 
            this.lblMaHang.app1 = null;
            this.lblMaHang.AutoSize = true;
            this.lblMaHang.currHeight = 0;
            this.lblMaHang.currWidth = 0;
            this.lblMaHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaHang.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.lblMaHang.Location = new System.Drawing.Point(86, 10);
            this.lblMaHang.Name = "lblMaHang";
            this.lblMaHang.NewFont = null;
            this.lblMaHang.NewSize = 0F;
            this.lblMaHang.Size = new System.Drawing.Size(49, 13);
            this.lblMaHang.TabIndex = 270;
            this.lblMaHang.Text = "Mã hàng";
            // 
            // lblTonSoLuong
            // 
            this.lblTonSoLuong.app1 = null;
            this.lblTonSoLuong.AutoSize = true;
            this.lblTonSoLuong.currHeight = 0;
            this.lblTonSoLuong.currWidth = 0;
            this.lblTonSoLuong.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTonSoLuong.ForeColor = System.Drawing.Color.Red;
            this.lblTonSoLuong.Location = new System.Drawing.Point(86, 53);
            this.lblTonSoLuong.Name = "lblTonSoLuong";
            this.lblTonSoLuong.NewFont = null;
            this.lblTonSoLuong.NewSize = 0F;
            this.lblTonSoLuong.Size = new System.Drawing.Size(72, 13);
            this.lblTonSoLuong.TabIndex = 270;
            this.lblTonSoLuong.Text = "Tồn số lượng:";
            // 
            // LblFooterHint
            // 
            this.LblFooterHint.app1 = null;
            this.LblFooterHint.AutoSize = true;
            this.LblFooterHint.currHeight = 0;
            this.LblFooterHint.currWidth = 0;
            this.LblFooterHint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblFooterHint.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.LblFooterHint.Location = new System.Drawing.Point(8, 31);
            this.LblFooterHint.Name = "LblFooterHint";
            this.LblFooterHint.NewFont = null;
            this.LblFooterHint.NewSize = 0F;
            this.LblFooterHint.Size = new System.Drawing.Size(59, 13);
            this.LblFooterHint.TabIndex = 270;
            this.LblFooterHint.Text = "Tên vật tư:";
            // 
            // ifS2008_Label6
            // 
            this.ifS2008_Label6.app1 = null;
            this.ifS2008_Label6.AutoSize = true;
            this.ifS2008_Label6.currHeight = 0;
            this.ifS2008_Label6.currWidth = 0;
            this.ifS2008_Label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label6.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ifS2008_Label6.Location = new System.Drawing.Point(8, 53);
            this.ifS2008_Label6.Name = "ifS2008_Label6";
            this.ifS2008_Label6.NewFont = null;
            this.ifS2008_Label6.NewSize = 0F;
            this.ifS2008_Label6.Size = new System.Drawing.Size(72, 13);
            this.ifS2008_Label6.TabIndex = 270;
            this.ifS2008_Label6.Text = "Tồn số lượng:";
            // 
            // txtTongTienHang
            // 
            this.txtTongTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienHang.isTransparent = true;
            this.txtTongTienHang.keyupActive = true;
            this.txtTongTienHang.Location = new System.Drawing.Point(751, 5);
            this.txtTongTienHang.Name = "txtTongTienHang";
            this.txtTongTienHang.ReadOnly = true;
            this.txtTongTienHang.setBackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            this.txtTongTienHang.setFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienHang.setMaxLength = 32767;
            this.txtTongTienHang.setText = "";
            this.txtTongTienHang.setTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienHang.setValue = ((object)(new decimal(new int[] { 0, 0, 0, 0 })));
            this.txtTongTienHang.Size = new System.Drawing.Size(168, 18);
            this.txtTongTienHang.TabIndex = 18;
            // 
            // lblTongTienHang
            // 
            this.lblTongTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTongTienHang.app1 = null;
            this.lblTongTienHang.AutoSize = true;
            this.lblTongTienHang.currHeight = 0;
            this.lblTongTienHang.currWidth = 0;
            this.lblTongTienHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTongTienHang.Location = new System.Drawing.Point(672, 10);
            this.lblTongTienHang.Name = "lblTongTienHang";
            this.lblTongTienHang.NewFont = null;
            this.lblTongTienHang.NewSize = 0F;
            this.lblTongTienHang.Size = new System.Drawing.Size(55, 13);
            this.lblTongTienHang.TabIndex = 281;
            this.lblTongTienHang.Text = "Tiền hàng";
            // 
            // txtTyGiaHT
            // 
            this.txtTyGiaHT.isTransparent = true;
            this.txtTyGiaHT.keyupActive = true;
            this.txtTyGiaHT.Location = new System.Drawing.Point(342, 34);
            this.txtTyGiaHT.Name = "txtTyGiaHT";
            this.txtTyGiaHT.ReadOnly = false;
            this.txtTyGiaHT.setBackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            this.txtTyGiaHT.setFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTyGiaHT.setMaxLength = 30;
            this.txtTyGiaHT.setText = "";
            this.txtTyGiaHT.setTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTyGiaHT.setValue = ((object)(new decimal(new int[] { 0, 0, 0, 0 })));
            this.txtTyGiaHT.Size = new System.Drawing.Size(110, 18);
            this.txtTyGiaHT.TabIndex = 14;
            this.txtTyGiaHT.Visible = false;
            // 
            // lblSoLuongTon
            // 
            this.lblSoLuongTon.app1 = null;
            this.lblSoLuongTon.AutoSize = true;
            this.lblSoLuongTon.currHeight = 0;
            this.lblSoLuongTon.currWidth = 0;
            this.lblSoLuongTon.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSoLuongTon.Location = new System.Drawing.Point(30, 149);
            this.lblSoLuongTon.Name = "lblSoLuongTon";
            this.lblSoLuongTon.NewFont = null;
            this.lblSoLuongTon.NewSize = 0F;
            this.lblSoLuongTon.Size = new System.Drawing.Size(47, 13);
            this.lblSoLuongTon.TabIndex = 304;
            this.lblSoLuongTon.Text = "so luong";
            this.lblSoLuongTon.Visible = false;
            // 
            // ifS2008_Label4
            // 
            this.ifS2008_Label4.app1 = null;
            this.ifS2008_Label4.AutoSize = true;
            this.ifS2008_Label4.currHeight = 0;
            this.ifS2008_Label4.currWidth = 0;
            this.ifS2008_Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label4.Location = new System.Drawing.Point(282, 34);
            this.ifS2008_Label4.Name = "ifS2008_Label4";
            this.ifS2008_Label4.NewFont = null;
            this.ifS2008_Label4.NewSize = 0F;
            this.ifS2008_Label4.Size = new System.Drawing.Size(54, 13);
            this.ifS2008_Label4.TabIndex = 285;
            this.ifS2008_Label4.Text = "Tỷ giá HT";
            this.ifS2008_Label4.Visible = false;
            // 
            // lblChiPhi
            // 
            this.lblChiPhi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblChiPhi.app1 = null;
            this.lblChiPhi.AutoSize = true;
            this.lblChiPhi.currHeight = 0;
            this.lblChiPhi.currWidth = 0;
            this.lblChiPhi.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblChiPhi.Location = new System.Drawing.Point(672, 82);
            this.lblChiPhi.Name = "lblChiPhi";
            this.lblChiPhi.NewFont = null;
            this.lblChiPhi.NewSize = 0F;
            this.lblChiPhi.Size = new System.Drawing.Size(41, 13);
            this.lblChiPhi.TabIndex = 283;
            this.lblChiPhi.Text = "Chi phí";
            // 
            // lblTongChietKhau
            // 
            this.lblTongChietKhau.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTongChietKhau.app1 = null;
            this.lblTongChietKhau.AutoSize = true;
            this.lblTongChietKhau.currHeight = 0;
            this.lblTongChietKhau.currWidth = 0;
            this.lblTongChietKhau.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTongChietKhau.Location = new System.Drawing.Point(672, 34);
            this.lblTongChietKhau.Name = "lblTongChietKhau";
            this.lblTongChietKhau.NewFont = null;
            this.lblTongChietKhau.NewSize = 0F;
            this.lblTongChietKhau.Size = new System.Drawing.Size(58, 13);
            this.lblTongChietKhau.TabIndex = 280;
            this.lblTongChietKhau.Text = "Chiết khấu";
            // 
            // lblTongCong
            // 
            this.lblTongCong.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTongCong.app1 = null;
            this.lblTongCong.AutoSize = true;
            this.lblTongCong.currHeight = 0;
            this.lblTongCong.currWidth = 0;
            this.lblTongCong.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTongCong.Location = new System.Drawing.Point(672, 154);
            this.lblTongCong.Name = "lblTongCong";
            this.lblTongCong.NewFont = null;
            this.lblTongCong.NewSize = 0F;
            this.lblTongCong.Size = new System.Drawing.Size(59, 13);
            this.lblTongCong.TabIndex = 282;
            this.lblTongCong.Text = "Tổng cộng";
            // 
            // lblTongThueVAT
            // 
            this.lblTongThueVAT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTongThueVAT.app1 = null;
            this.lblTongThueVAT.AutoSize = true;
            this.lblTongThueVAT.currHeight = 0;
            this.lblTongThueVAT.currWidth = 0;
            this.lblTongThueVAT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTongThueVAT.Location = new System.Drawing.Point(672, 58);
            this.lblTongThueVAT.Name = "lblTongThueVAT";
            this.lblTongThueVAT.NewFont = null;
            this.lblTongThueVAT.NewSize = 0F;
            this.lblTongThueVAT.Size = new System.Drawing.Size(56, 13);
            this.lblTongThueVAT.TabIndex = 284;
            this.lblTongThueVAT.Text = "Thuế VAT";
            // 
            // txtTongChietKhau
            // 
            this.txtTongChietKhau.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongChietKhau.BackColor = System.Drawing.Color.Transparent;
            this.txtTongChietKhau.isTransparent = true;
            this.txtTongChietKhau.keyupActive = true;
            this.txtTongChietKhau.Location = new System.Drawing.Point(751, 29);
            this.txtTongChietKhau.Name = "txtTongChietKhau";
            this.txtTongChietKhau.ReadOnly = true;
            this.txtTongChietKhau.setBackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            this.txtTongChietKhau.setFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongChietKhau.setMaxLength = 32767;
            this.txtTongChietKhau.setText = "";
            this.txtTongChietKhau.setTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongChietKhau.setValue = ((object)(new decimal(new int[] { 0, 0, 0, 0 })));
            this.txtTongChietKhau.Size = new System.Drawing.Size(168, 18);
            this.txtTongChietKhau.TabIndex = 19;
            // 
            // txtTongThue
            // 
            this.txtTongThue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongThue.BackColor = System.Drawing.Color.Transparent;
            this.txtTongThue.isTransparent = true;
            this.txtTongThue.keyupActive = true;
            this.txtTongThue.Location = new System.Drawing.Point(751, 53);
            this.txtTongThue.Name = "txtTongThue";
            this.txtTongThue.ReadOnly = true;
            this.txtTongThue.setBackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            this.txtTongThue.setFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongThue.setMaxLength = 32767;
            this.txtTongThue.setText = "";
            this.txtTongThue.setTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongThue.setValue = ((object)(new decimal(new int[] { 0, 0, 0, 0 })));
            this.txtTongThue.Size = new System.Drawing.Size(168, 18);
            this.txtTongThue.TabIndex = 20;
            // 
            // txtTongChiPhi
            // 
            this.txtTongChiPhi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongChiPhi.BackColor = System.Drawing.Color.Transparent;
            this.txtTongChiPhi.isTransparent = true;
            this.txtTongChiPhi.keyupActive = true;
            this.txtTongChiPhi.Location = new System.Drawing.Point(751, 77);
            this.txtTongChiPhi.Name = "txtTongChiPhi";
            this.txtTongChiPhi.ReadOnly = true;
            this.txtTongChiPhi.setBackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            this.txtTongChiPhi.setFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongChiPhi.setMaxLength = 32767;
            this.txtTongChiPhi.setText = "";
            this.txtTongChiPhi.setTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongChiPhi.setValue = ((object)(new decimal(new int[] { 0, 0, 0, 0 })));
            this.txtTongChiPhi.Size = new System.Drawing.Size(168, 18);
            this.txtTongChiPhi.TabIndex = 21;
            // 
            // txtTongThueTTDB
            // 
            this.txtTongThueTTDB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongThueTTDB.BackColor = System.Drawing.Color.Transparent;
            this.txtTongThueTTDB.isTransparent = true;
            this.txtTongThueTTDB.keyupActive = true;
            this.txtTongThueTTDB.Location = new System.Drawing.Point(751, 125);
            this.txtTongThueTTDB.Name = "txtTongThueTTDB";
            this.txtTongThueTTDB.ReadOnly = true;
            this.txtTongThueTTDB.setBackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            this.txtTongThueTTDB.setFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongThueTTDB.setMaxLength = 32767;
            this.txtTongThueTTDB.setText = "";
            this.txtTongThueTTDB.setTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongThueTTDB.setValue = ((object)(new decimal(new int[] { 0, 0, 0, 0 })));
            this.txtTongThueTTDB.Size = new System.Drawing.Size(168, 18);
            this.txtTongThueTTDB.TabIndex = 23;
            // 
            // txtTongCong
            // 
            this.txtTongCong.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongCong.BackColor = System.Drawing.Color.Transparent;
            this.txtTongCong.isTransparent = true;
            this.txtTongCong.keyupActive = true;
            this.txtTongCong.Location = new System.Drawing.Point(751, 149);
            this.txtTongCong.Name = "txtTongCong";
            this.txtTongCong.ReadOnly = true;
            this.txtTongCong.setBackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            this.txtTongCong.setFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongCong.setMaxLength = 32767;
            this.txtTongCong.setText = "";
            this.txtTongCong.setTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongCong.setValue = ((object)(new decimal(new int[] { 0, 0, 0, 0 })));
            this.txtTongCong.Size = new System.Drawing.Size(168, 18);
            this.txtTongCong.TabIndex = 24;
            // 
            // lblThueTTDB
            // 
            this.lblThueTTDB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblThueTTDB.app1 = null;
            this.lblThueTTDB.AutoSize = true;
            this.lblThueTTDB.currHeight = 0;
            this.lblThueTTDB.currWidth = 0;
            this.lblThueTTDB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblThueTTDB.Location = new System.Drawing.Point(672, 130);
            this.lblThueTTDB.Name = "lblThueTTDB";
            this.lblThueTTDB.NewFont = null;
            this.lblThueTTDB.NewSize = 0F;
            this.lblThueTTDB.Size = new System.Drawing.Size(64, 13);
            this.lblThueTTDB.TabIndex = 290;
            this.lblThueTTDB.Text = "Thuế TTĐB";
            // 
            // lblThueNK
            // 
            this.lblThueNK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblThueNK.app1 = null;
            this.lblThueNK.AutoSize = true;
            this.lblThueNK.currHeight = 0;
            this.lblThueNK.currWidth = 0;
            this.lblThueNK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblThueNK.Location = new System.Drawing.Point(672, 106);
            this.lblThueNK.Name = "lblThueNK";
            this.lblThueNK.NewFont = null;
            this.lblThueNK.NewSize = 0F;
            this.lblThueNK.Size = new System.Drawing.Size(50, 13);
            this.lblThueNK.TabIndex = 287;
            this.lblThueNK.Text = "Thuế NK";
            // 
            // txtTongThueNK
            // 
            this.txtTongThueNK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongThueNK.BackColor = System.Drawing.Color.Transparent;
            this.txtTongThueNK.isTransparent = true;
            this.txtTongThueNK.keyupActive = true;
            this.txtTongThueNK.Location = new System.Drawing.Point(751, 101);
            this.txtTongThueNK.Name = "txtTongThueNK";
            this.txtTongThueNK.ReadOnly = true;
            this.txtTongThueNK.setBackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            this.txtTongThueNK.setFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongThueNK.setMaxLength = 32767;
            this.txtTongThueNK.setText = "";
            this.txtTongThueNK.setTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongThueNK.setValue = ((object)(new decimal(new int[] { 0, 0, 0, 0 })));
            this.txtTongThueNK.Size = new System.Drawing.Size(168, 18);
            this.txtTongThueNK.TabIndex = 22;
            // 
            // pnlTTHoaDon
            // 
            this.pnlTTHoaDon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTTHoaDon.Controls.Add(this.ifS2008_Panel2);
            this.pnlTTHoaDon.Controls.Add(this.ifS2008_Panel1);
            this.pnlTTHoaDon.Controls.Add(this.ifS2008_Panel10);
            this.pnlTTHoaDon.Controls.Add(this.ifS2008_Panel11);
            this.pnlTTHoaDon.Location = new System.Drawing.Point(614, 112);
            this.pnlTTHoaDon.Name = "pnlTTHoaDon";
            this.pnlTTHoaDon.Size = new System.Drawing.Size(314, 45);
            this.pnlTTHoaDon.TabIndex = 6;
            this.pnlTTHoaDon.Visible = false;
            // 
            // ifS2008_Panel1
            // 
            this.ifS2008_Panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ifS2008_Panel1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ifS2008_Panel1.Controls.Add(this.txtSoHoaDon);
            this.ifS2008_Panel1.Controls.Add(this.ifS2008_Label11);
            this.ifS2008_Panel1.Location = new System.Drawing.Point(84, 1);
            this.ifS2008_Panel1.Name = "ifS2008_Panel1";
            this.ifS2008_Panel1.Size = new System.Drawing.Size(66, 42);
            this.ifS2008_Panel1.TabIndex = 5;
            // 
            // txtSoHoaDon
            // 
            this.txtSoHoaDon.app1 = null;
            this.txtSoHoaDon.booAlowSendTabByKeyArrow = true;
            this.txtSoHoaDon.currHeight = 0;
            this.txtSoHoaDon.currWidth = 0;
            this.txtSoHoaDon.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoHoaDon.FormName = "";
            this.txtSoHoaDon.isUpper = false;
            this.txtSoHoaDon.keyName = "F3";
            this.txtSoHoaDon.keyNameOpenForm = "F10";
            this.txtSoHoaDon.keyPressActive = true;
            this.txtSoHoaDon.Location = new System.Drawing.Point(0, 22);
            this.txtSoHoaDon.MaxLength = 10;
            this.txtSoHoaDon.Name = "txtSoHoaDon";
            this.txtSoHoaDon.NewFont = null;
            this.txtSoHoaDon.NewSize = 0F;
            this.txtSoHoaDon.onlyInputNumber = false;
            this.txtSoHoaDon.RegExNot = "";
            this.txtSoHoaDon.Size = new System.Drawing.Size(66, 20);
            this.txtSoHoaDon.strToolTip = null;
            this.txtSoHoaDon.TabIndex = 87;
            // 
            // ifS2008_Label11
            // 
            this.ifS2008_Label11.app1 = null;
            this.ifS2008_Label11.AutoSize = true;
            this.ifS2008_Label11.currHeight = 0;
            this.ifS2008_Label11.currWidth = 0;
            this.ifS2008_Label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label11.Location = new System.Drawing.Point(1, 6);
            this.ifS2008_Label11.Name = "ifS2008_Label11";
            this.ifS2008_Label11.NewFont = null;
            this.ifS2008_Label11.NewSize = 0F;
            this.ifS2008_Label11.Size = new System.Drawing.Size(63, 13);
            this.ifS2008_Label11.TabIndex = 86;
            this.ifS2008_Label11.Text = "Số hóa đơn";
            // 
            // ifS2008_Panel10
            // 
            this.ifS2008_Panel10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ifS2008_Panel10.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ifS2008_Panel10.Controls.Add(this.ifS2008_Label17);
            this.ifS2008_Panel10.Controls.Add(this.txtNgayHoaDon);
            this.ifS2008_Panel10.Location = new System.Drawing.Point(153, 1);
            this.ifS2008_Panel10.Name = "ifS2008_Panel10";
            this.ifS2008_Panel10.Size = new System.Drawing.Size(80, 42);
            this.ifS2008_Panel10.TabIndex = 6;
            // 
            // ifS2008_Label17
            // 
            this.ifS2008_Label17.app1 = null;
            this.ifS2008_Label17.AutoSize = true;
            this.ifS2008_Label17.currHeight = 0;
            this.ifS2008_Label17.currWidth = 0;
            this.ifS2008_Label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label17.Location = new System.Drawing.Point(2, 5);
            this.ifS2008_Label17.Name = "ifS2008_Label17";
            this.ifS2008_Label17.NewFont = null;
            this.ifS2008_Label17.NewSize = 0F;
            this.ifS2008_Label17.Size = new System.Drawing.Size(75, 13);
            this.ifS2008_Label17.TabIndex = 86;
            this.ifS2008_Label17.Text = "Ngày hóa đơn";
            // 
            // txtNgayHoaDon
            // 
            this.txtNgayHoaDon.AllowNoValidate = true;
            this.txtNgayHoaDon.AllowNull = true;
            this.txtNgayHoaDon.Date_DatabaseType = new System.DateTime(2014, 4, 28, 0, 0, 0, 0);
            this.txtNgayHoaDon.displayDateDefault = true;
            this.txtNgayHoaDon.isValidate = true;
            this.txtNgayHoaDon.keyPressActive = true;
            this.txtNgayHoaDon.Language = "vi";
            this.txtNgayHoaDon.Location = new System.Drawing.Point(0, 22);
            this.txtNgayHoaDon.Mask = "00/00/0000";
            this.txtNgayHoaDon.Name = "txtNgayHoaDon";
            this.txtNgayHoaDon.setCheckYearNow = false;
            this.txtNgayHoaDon.setCheckYearNowEqual = false;
            this.txtNgayHoaDon.Size = new System.Drawing.Size(81, 20);
            this.txtNgayHoaDon.TabIndex = 4;
            this.txtNgayHoaDon.Text = "28042014";
            this.txtNgayHoaDon.Text_DateDatabaseType = "2014/04/28";
            this.txtNgayHoaDon.ValidatingType = typeof(System.DateTime);
            this.txtNgayHoaDon.Year = 2014;
            // 
            // ifS2008_Panel11
            // 
            this.ifS2008_Panel11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ifS2008_Panel11.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ifS2008_Panel11.Controls.Add(this.ifS2008_Label18);
            this.ifS2008_Panel11.Controls.Add(this.txtSoSerieVAT);
            this.ifS2008_Panel11.Location = new System.Drawing.Point(235, 1);
            this.ifS2008_Panel11.Name = "ifS2008_Panel11";
            this.ifS2008_Panel11.Size = new System.Drawing.Size(78, 42);
            this.ifS2008_Panel11.TabIndex = 7;
            // 
            // ifS2008_Label18
            // 
            this.ifS2008_Label18.app1 = null;
            this.ifS2008_Label18.AutoSize = true;
            this.ifS2008_Label18.currHeight = 0;
            this.ifS2008_Label18.currWidth = 0;
            this.ifS2008_Label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label18.Location = new System.Drawing.Point(2, 5);
            this.ifS2008_Label18.Name = "ifS2008_Label18";
            this.ifS2008_Label18.NewFont = null;
            this.ifS2008_Label18.NewSize = 0F;
            this.ifS2008_Label18.Size = new System.Drawing.Size(69, 13);
            this.ifS2008_Label18.TabIndex = 86;
            this.ifS2008_Label18.Text = "Số serie VAT";
            // 
            // txtSoSerieVAT
            // 
            this.txtSoSerieVAT.app1 = null;
            this.txtSoSerieVAT.booAlowSendTabByKeyArrow = true;
            this.txtSoSerieVAT.currHeight = 0;
            this.txtSoSerieVAT.currWidth = 0;
            this.txtSoSerieVAT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoSerieVAT.FormName = "";
            this.txtSoSerieVAT.isUpper = false;
            this.txtSoSerieVAT.keyName = "F3";
            this.txtSoSerieVAT.keyNameOpenForm = "F10";
            this.txtSoSerieVAT.keyPressActive = true;
            this.txtSoSerieVAT.Location = new System.Drawing.Point(0, 22);
            this.txtSoSerieVAT.MaxLength = 10;
            this.txtSoSerieVAT.Name = "txtSoSerieVAT";
            this.txtSoSerieVAT.NewFont = null;
            this.txtSoSerieVAT.NewSize = 0F;
            this.txtSoSerieVAT.onlyInputNumber = false;
            this.txtSoSerieVAT.RegExNot = "";
            this.txtSoSerieVAT.Size = new System.Drawing.Size(78, 20);
            this.txtSoSerieVAT.strToolTip = null;
            this.txtSoSerieVAT.TabIndex = 5;
            // 
            // chkTTHoaDon
            // 
            this.chkTTHoaDon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkTTHoaDon.AutoSize = true;
            this.chkTTHoaDon.BackColor = System.Drawing.Color.Transparent;
            this.chkTTHoaDon.HandledOnCheckChanged = false;
            this.chkTTHoaDon.keyPressActive = true;
            this.chkTTHoaDon.Location = new System.Drawing.Point(699, 89);
            this.chkTTHoaDon.Name = "chkTTHoaDon";
            this.chkTTHoaDon.Size = new System.Drawing.Size(135, 17);
            this.chkTTHoaDon.TabIndex = 5;
            this.chkTTHoaDon.Text = "Hiện thông tin hóa đơn";
            this.chkTTHoaDon.UseVisualStyleBackColor = false;
            this.chkTTHoaDon.CheckedChanged += new System.EventHandler(this.chkTTHoaDon_CheckedChanged);
            // 
            // chkNgoaiTe
            // 
            this.chkNgoaiTe.AutoSize = true;
            this.chkNgoaiTe.BackColor = System.Drawing.Color.Transparent;
            this.chkNgoaiTe.Enabled = false;
            this.chkNgoaiTe.HandledOnCheckChanged = false;
            this.chkNgoaiTe.keyPressActive = true;
            this.chkNgoaiTe.Location = new System.Drawing.Point(105, 175);
            this.chkNgoaiTe.Name = "chkNgoaiTe";
            this.chkNgoaiTe.Size = new System.Drawing.Size(147, 17);
            this.chkNgoaiTe.TabIndex = 11;
            this.chkNgoaiTe.Text = "Cập nhật chỉ tiêu ngoại tệ";
            this.chkNgoaiTe.UseVisualStyleBackColor = false;
            this.chkNgoaiTe.CheckedChanged += new System.EventHandler(this.chkNgoaiTe_CheckedChanged);
            // 
            // pnlCTGS
            // 
            this.pnlCTGS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCTGS.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.pnlCTGS.Controls.Add(this.txtNgayCTGS);
            this.pnlCTGS.Controls.Add(this.ifS2008_Label19);
            this.pnlCTGS.Controls.Add(this.txtSoCTGS);
            this.pnlCTGS.Location = new System.Drawing.Point(772, 39);
            this.pnlCTGS.Name = "pnlCTGS";
            this.pnlCTGS.Size = new System.Drawing.Size(156, 42);
            this.pnlCTGS.TabIndex = 4;
            // 
            // txtNgayCTGS
            // 
            this.txtNgayCTGS.AllowNoValidate = true;
            this.txtNgayCTGS.AllowNull = true;
            this.txtNgayCTGS.Date_DatabaseType = new System.DateTime(2014, 4, 28, 0, 0, 0, 0);
            this.txtNgayCTGS.displayDateDefault = true;
            this.txtNgayCTGS.isValidate = true;
            this.txtNgayCTGS.keyPressActive = true;
            this.txtNgayCTGS.Language = "vi";
            this.txtNgayCTGS.Location = new System.Drawing.Point(82, 22);
            this.txtNgayCTGS.Mask = "00/00/0000";
            this.txtNgayCTGS.Name = "txtNgayCTGS";
            this.txtNgayCTGS.ReadOnly = true;
            this.txtNgayCTGS.setCheckYearNow = false;
            this.txtNgayCTGS.setCheckYearNowEqual = false;
            this.txtNgayCTGS.Size = new System.Drawing.Size(74, 20);
            this.txtNgayCTGS.TabIndex = 25;
            this.txtNgayCTGS.Text = "28042014";
            this.txtNgayCTGS.Text_DateDatabaseType = "2014/04/28";
            this.txtNgayCTGS.ValidatingType = typeof(System.DateTime);
            this.txtNgayCTGS.Year = 2014;
            // 
            // ifS2008_Label19
            // 
            this.ifS2008_Label19.app1 = null;
            this.ifS2008_Label19.AutoSize = true;
            this.ifS2008_Label19.currHeight = 0;
            this.ifS2008_Label19.currWidth = 0;
            this.ifS2008_Label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label19.Location = new System.Drawing.Point(62, 5);
            this.ifS2008_Label19.Name = "ifS2008_Label19";
            this.ifS2008_Label19.NewFont = null;
            this.ifS2008_Label19.NewSize = 0F;
            this.ifS2008_Label19.Size = new System.Drawing.Size(36, 13);
            this.ifS2008_Label19.TabIndex = 89;
            this.ifS2008_Label19.Text = "CTGS";
            // 
            // txtSoCTGS
            // 
            this.txtSoCTGS.app1 = null;
            this.txtSoCTGS.booAlowSendTabByKeyArrow = true;
            this.txtSoCTGS.currHeight = 0;
            this.txtSoCTGS.currWidth = 0;
            this.txtSoCTGS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoCTGS.FormName = "";
            this.txtSoCTGS.isUpper = true;
            this.txtSoCTGS.keyName = "F3";
            this.txtSoCTGS.keyNameOpenForm = "F9";
            this.txtSoCTGS.keyPressActive = true;
            this.txtSoCTGS.Location = new System.Drawing.Point(0, 22);
            this.txtSoCTGS.MaxLength = 10;
            this.txtSoCTGS.Name = "txtSoCTGS";
            this.txtSoCTGS.NewFont = null;
            this.txtSoCTGS.NewSize = 0F;
            this.txtSoCTGS.onlyInputNumber = false;
            this.txtSoCTGS.RegExNot = "";
            this.txtSoCTGS.Size = new System.Drawing.Size(83, 20);
            this.txtSoCTGS.strToolTip = null;
            this.txtSoCTGS.TabIndex = 24;
            this.txtSoCTGS.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtSoCTGS.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSoCTGS_KeyDown);
            this.txtSoCTGS.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.txtSoCTGS_MouseDoubleClick);
            // 
            // txtTyGiaTT
            // 
            this.txtTyGiaTT.isTransparent = true;
            this.txtTyGiaTT.keyupActive = true;
            this.txtTyGiaTT.Location = new System.Drawing.Point(454, 176);
            this.txtTyGiaTT.Name = "txtTyGiaTT";
            this.txtTyGiaTT.ReadOnly = false;
            this.txtTyGiaTT.setBackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            this.txtTyGiaTT.setFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTyGiaTT.setMaxLength = 30;
            this.txtTyGiaTT.setText = "";
            this.txtTyGiaTT.setTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTyGiaTT.setValue = ((object)(new decimal(new int[] { 0, 0, 0, 0 })));
            this.txtTyGiaTT.Size = new System.Drawing.Size(110, 18);
            this.txtTyGiaTT.TabIndex = 13;
            this.txtTyGiaTT._GotFocus += new System.EventHandler(this.txtTyGiaTT__GotFocus);
            this.txtTyGiaTT._LostFocus += new System.EventHandler(this.txtTyGiaTT__LostFocus);
            // 
            // cbbMaNTE
            // 
            this.cbbMaNTE.AcceptNull = true;
            this.cbbMaNTE.AlowParentFormBackcolor = true;
            this.cbbMaNTE.autoSetDataTable = true;
            this.cbbMaNTE.BackColor = System.Drawing.Color.Transparent;
            this.cbbMaNTE.charHot = "xx";
            this.cbbMaNTE.ChildControl = null;
            this.cbbMaNTE.col2ListviewValue = null;
            this.cbbMaNTE.ColorListviewChild = System.Drawing.Color.Blue;
            this.cbbMaNTE.ColorListviewParent = System.Drawing.Color.Blue;
            this.cbbMaNTE.colorOfText = System.Drawing.Color.FromArgb(0, 0, 0);
            this.cbbMaNTE.CurrHeight = 22;
            this.cbbMaNTE.CurrWidth = 69;
            this.cbbMaNTE.dataTable = null;
            this.cbbMaNTE.DRG = false;
            this.cbbMaNTE.EnterTab = false;
            this.cbbMaNTE.FontListviewChild = null;
            this.cbbMaNTE.FontListviewParent = null;
            this.cbbMaNTE.FormName = "frmDM_NTE";
            this.cbbMaNTE.Index = -1;
            this.cbbMaNTE.InvisibleLine = true;
            this.cbbMaNTE.isOpenForm = true;
            this.cbbMaNTE.isStandard = true;
            this.cbbMaNTE.IsValidate = true;
            this.cbbMaNTE.keyHotLsv = "F9";
            this.cbbMaNTE.keyName = "F3";
            this.cbbMaNTE.listviewColWidth1 = 70;
            this.cbbMaNTE.listviewHeigh = 140;
            this.cbbMaNTE.listviewWidth = 267;
            this.cbbMaNTE.Location = new System.Drawing.Point(319, 172);
            this.cbbMaNTE.lsvWidthMax = 534;
            this.cbbMaNTE.Msg = "Yeu cau nhap gia tri";
            this.cbbMaNTE.msgOpenForm = "Không có form này";
            this.cbbMaNTE.Name = "cbbMaNTE";
            this.cbbMaNTE.ParentControl = null;
            this.cbbMaNTE.ParentIsForm = false;
            this.cbbMaNTE.ParentName = "SPLITS";
            this.cbbMaNTE.ParentValue = null;
            this.cbbMaNTE.RowDisplayNumber = 8;
            this.cbbMaNTE.SelectedIndex = -1;
            this.cbbMaNTE.SelectedItem = null;
            this.cbbMaNTE.SelectedText = "";
            this.cbbMaNTE.Size = new System.Drawing.Size(69, 22);
            this.cbbMaNTE.Sql = null;
            this.cbbMaNTE.strToolTip = null;
            this.cbbMaNTE.TabIndex = 12;
            this.cbbMaNTE.TextForDgr = "";
            this.cbbMaNTE.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbMaNTE_selectedIndexChange);
            // 
            // ifS2008_Label10
            // 
            this.ifS2008_Label10.app1 = null;
            this.ifS2008_Label10.AutoSize = true;
            this.ifS2008_Label10.currHeight = 0;
            this.ifS2008_Label10.currWidth = 0;
            this.ifS2008_Label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label10.Location = new System.Drawing.Point(395, 176);
            this.ifS2008_Label10.Name = "ifS2008_Label10";
            this.ifS2008_Label10.NewFont = null;
            this.ifS2008_Label10.NewSize = 0F;
            this.ifS2008_Label10.Size = new System.Drawing.Size(53, 13);
            this.ifS2008_Label10.TabIndex = 286;
            this.ifS2008_Label10.Text = "Tỷ giá TT";
            // 
            // ifS2008_Label3
            // 
            this.ifS2008_Label3.app1 = null;
            this.ifS2008_Label3.AutoSize = true;
            this.ifS2008_Label3.currHeight = 0;
            this.ifS2008_Label3.currWidth = 0;
            this.ifS2008_Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label3.Location = new System.Drawing.Point(267, 176);
            this.ifS2008_Label3.Name = "ifS2008_Label3";
            this.ifS2008_Label3.NewFont = null;
            this.ifS2008_Label3.NewSize = 0F;
            this.ifS2008_Label3.Size = new System.Drawing.Size(46, 13);
            this.ifS2008_Label3.TabIndex = 287;
            this.ifS2008_Label3.Text = "Mã NTệ";
            // 
            // chkXuatNhapKhau
            // 
            this.chkXuatNhapKhau.AutoSize = true;
            this.chkXuatNhapKhau.HandledOnCheckChanged = false;
            this.chkXuatNhapKhau.keyPressActive = true;
            this.chkXuatNhapKhau.Location = new System.Drawing.Point(13, 175);
            this.chkXuatNhapKhau.Name = "chkXuatNhapKhau";
            this.chkXuatNhapKhau.Size = new System.Drawing.Size(79, 17);
            this.chkXuatNhapKhau.TabIndex = 10;
            this.chkXuatNhapKhau.Text = "Nhập khẩu";
            this.chkXuatNhapKhau.UseVisualStyleBackColor = true;
            this.chkXuatNhapKhau.CheckedChanged += new System.EventHandler(this.chkXuatNhapKhau_CheckedChanged);
            // 
            // ifS2008_Label20
            // 
            this.ifS2008_Label20.app1 = null;
            this.ifS2008_Label20.AutoSize = true;
            this.ifS2008_Label20.currHeight = 0;
            this.ifS2008_Label20.currWidth = 0;
            this.ifS2008_Label20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label20.Location = new System.Drawing.Point(10, 92);
            this.ifS2008_Label20.Name = "ifS2008_Label20";
            this.ifS2008_Label20.NewFont = null;
            this.ifS2008_Label20.NewSize = 0F;
            this.ifS2008_Label20.Size = new System.Drawing.Size(76, 13);
            this.ifS2008_Label20.TabIndex = 284;
            this.ifS2008_Label20.Text = "ĐT pháp nhân";
            // 
            // ifS2008_Label2
            // 
            this.ifS2008_Label2.app1 = null;
            this.ifS2008_Label2.AutoSize = true;
            this.ifS2008_Label2.currHeight = 0;
            this.ifS2008_Label2.currWidth = 0;
            this.ifS2008_Label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label2.Location = new System.Drawing.Point(10, 122);
            this.ifS2008_Label2.Name = "ifS2008_Label2";
            this.ifS2008_Label2.NewFont = null;
            this.ifS2008_Label2.NewSize = 0F;
            this.ifS2008_Label2.Size = new System.Drawing.Size(86, 13);
            this.ifS2008_Label2.TabIndex = 282;
            this.ifS2008_Label2.Text = "Phương thức NX";
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.app1 = null;
            this.btnDelete.currHeight = 0;
            this.btnDelete.currWidth = 0;
            this.btnDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDelete.Location = new System.Drawing.Point(861, 171);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.NewFont = null;
            this.btnDelete.NewSize = 0F;
            this.btnDelete.Size = new System.Drawing.Size(67, 23);
            this.btnDelete.TabIndex = 16;
            this.btnDelete.Text = "&Xóa dòng";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.app1 = null;
            this.btnAdd.currHeight = 0;
            this.btnAdd.currWidth = 0;
            this.btnAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAdd.Location = new System.Drawing.Point(780, 171);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.NewFont = null;
            this.btnAdd.NewSize = 0F;
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 15;
            this.btnAdd.Text = "&Thêm dòng";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // dgrChiTiet
            // 
            this.dgrChiTiet.AcceptLostfocus = true;
            this.dgrChiTiet.AllHeader = ((System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>>)(resources.GetObject("dgrChiTiet.AllHeader")));
            this.dgrChiTiet.AllowUserToAddRows = false;
            this.dgrChiTiet.AllowUserToDeleteRows = false;
            this.dgrChiTiet.AllowUserToResizeRows = false;
            this.dgrChiTiet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgrChiTiet.BackgroundColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.dgrChiTiet.booAllowAddRowByHotKey = true;
            this.dgrChiTiet.booAllowAddRows = false;
            this.dgrChiTiet.booAllowAutoAddRows = true;
            this.dgrChiTiet.booAllowDeleteValueOnCell = true;
            this.dgrChiTiet.booAllowSelectNextCellWhenReadonly = true;
            this.dgrChiTiet.booEnableSaveWidthColumn = true;
            this.dgrChiTiet.booHandeUpdate = false;
            this.dgrChiTiet.booKeepFootRow = false;
            this.dgrChiTiet.ClearNumberFormatCols = false;
            this.dgrChiTiet.ColReadonlyName = "READONLY";
            this.dgrChiTiet.ColSplitsName = "SPLITS";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgrChiTiet.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgrChiTiet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgrChiTiet.ColumnStatus = ((System.Collections.Generic.Dictionary<string, bool>)(resources.GetObject("dgrChiTiet.ColumnStatus")));
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(216, 228, 248);
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgrChiTiet.DefaultCellStyle = dataGridViewCellStyle5;
            this.dgrChiTiet.GridColor = System.Drawing.Color.FromArgb(61, 149, 255);
            this.dgrChiTiet.isBeginEdit = false;
            this.dgrChiTiet.IsChildDGV = false;
            this.dgrChiTiet.Location = new System.Drawing.Point(1, 200);
            this.dgrChiTiet.Name = "dgrChiTiet";
            this.dgrChiTiet.NumberColumnsName = ((System.Collections.ArrayList)(resources.GetObject("dgrChiTiet.NumberColumnsName")));
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgrChiTiet.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dgrChiTiet.RowHeadersVisible = false;
            this.dgrChiTiet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgrChiTiet.SetViSiBleColumnOnResource = false;
            this.dgrChiTiet.Size = new System.Drawing.Size(927, 200);
            this.dgrChiTiet.TabIndex = 17;
            this.dgrChiTiet.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_CellValueChanged);
            this.dgrChiTiet.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgrChiTiet_CellBeginEdit);
            this.dgrChiTiet.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_CellLeave);
            this.dgrChiTiet.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_RowEnter);
            this.dgrChiTiet.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_CellEndEdit);
            this.dgrChiTiet.AddNewRowIFS += new IFS2008_Controls.IFS2008_DataGridView.AddNewRowDelegate(this.dgrChiTiet_AddNewRowIFS);
            this.dgrChiTiet.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgrChiTiet_DataError);
            this.dgrChiTiet.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_CellEnter);
            this.dgrChiTiet.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrChiTiet_CellContentClick);
            // 
            // cbbPTNX
            // 
            this.cbbPTNX.AcceptNull = true;
            this.cbbPTNX.AlowValidate = false;
            this.cbbPTNX.AutoSendTap = true;
            this.cbbPTNX.autoSetDataTable = true;
            this.cbbPTNX.BackColor = System.Drawing.Color.Transparent;
            this.cbbPTNX.ChangeSizeOfTextbox = false;
            this.cbbPTNX.charHot = "xx";
            this.cbbPTNX.ChildControl = null;
            this.cbbPTNX.col2ListviewValue = "";
            this.cbbPTNX.ColorListviewChild = System.Drawing.Color.Blue;
            this.cbbPTNX.ColorListviewParent = System.Drawing.Color.Blue;
            this.cbbPTNX.colorOfLabel = System.Drawing.SystemColors.ActiveCaption;
            this.cbbPTNX.dataTable = null;
            this.cbbPTNX.EnterTab = true;
            this.cbbPTNX.FontListviewChild = null;
            this.cbbPTNX.FontListviewParent = null;
            this.cbbPTNX.fontOfLabel = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbbPTNX.FormName = "frmDM_PTNX";
            this.cbbPTNX.Index = -1;
            this.cbbPTNX.InvisibleLine = true;
            this.cbbPTNX.isLine = false;
            this.cbbPTNX.isOpenForm = true;
            this.cbbPTNX.IsValidate = true;
            this.cbbPTNX.keyHotLsv = "F9";
            this.cbbPTNX.keyName = "F3";
            this.cbbPTNX.KillHandle = false;
            this.cbbPTNX.listviewColWidth1 = 70;
            this.cbbPTNX.listviewHeigh = 140;
            this.cbbPTNX.listviewWidth = 267;
            this.cbbPTNX.Location = new System.Drawing.Point(105, 115);
            this.cbbPTNX.lsvWidthMax = 540;
            this.cbbPTNX.Msg = "Yeu cau nhap gia tri";
            this.cbbPTNX.msgOpenForm = "Không có form này";
            this.cbbPTNX.Name = "cbbPTNX";
            this.cbbPTNX.ParentControl = null;
            this.cbbPTNX.ParentName = "SPLITS";
            this.cbbPTNX.SelectedContent = "";
            this.cbbPTNX.SelectedIndex = -1;
            this.cbbPTNX.SelectedItem = null;
            this.cbbPTNX.SelectedText = "";
            this.cbbPTNX.SelectionStart = 0;
            this.cbbPTNX.Size = new System.Drawing.Size(310, 22);
            this.cbbPTNX.SizeOfLabel = 8.25F;
            this.cbbPTNX.Sorted = false;
            this.cbbPTNX.Sql = null;
            this.cbbPTNX.strToolTip = null;
            this.cbbPTNX.TabIndex = 8;
            this.cbbPTNX.widthTextbox = 100;
            this.cbbPTNX.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbPTNX_selectedIndexChange);
            // 
            // cbbKho
            // 
            this.cbbKho.AcceptNull = true;
            this.cbbKho.AlowValidate = false;
            this.cbbKho.AutoSendTap = true;
            this.cbbKho.autoSetDataTable = true;
            this.cbbKho.BackColor = System.Drawing.Color.Transparent;
            this.cbbKho.ChangeSizeOfTextbox = false;
            this.cbbKho.charHot = "xx";
            this.cbbKho.ChildControl = null;
            this.cbbKho.col2ListviewValue = "";
            this.cbbKho.ColorListviewChild = System.Drawing.Color.Blue;
            this.cbbKho.ColorListviewParent = System.Drawing.Color.Blue;
            this.cbbKho.colorOfLabel = System.Drawing.SystemColors.ActiveCaption;
            this.cbbKho.dataTable = null;
            this.cbbKho.EnterTab = false;
            this.cbbKho.FontListviewChild = null;
            this.cbbKho.FontListviewParent = null;
            this.cbbKho.fontOfLabel = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbbKho.FormName = "frmDM_KHO";
            this.cbbKho.Index = -1;
            this.cbbKho.InvisibleLine = true;
            this.cbbKho.isLine = false;
            this.cbbKho.isOpenForm = true;
            this.cbbKho.IsValidate = true;
            this.cbbKho.keyHotLsv = "F9";
            this.cbbKho.keyName = "F3";
            this.cbbKho.KillHandle = false;
            this.cbbKho.listviewColWidth1 = 70;
            this.cbbKho.listviewHeigh = 140;
            this.cbbKho.listviewWidth = 267;
            this.cbbKho.Location = new System.Drawing.Point(105, 59);
            this.cbbKho.lsvWidthMax = 540;
            this.cbbKho.Msg = "Yeu cau nhap gia tri";
            this.cbbKho.msgOpenForm = "Không có form này";
            this.cbbKho.Name = "cbbKho";
            this.cbbKho.ParentControl = null;
            this.cbbKho.ParentName = "SPLITS";
            this.cbbKho.SelectedContent = "";
            this.cbbKho.SelectedIndex = -1;
            this.cbbKho.SelectedItem = null;
            this.cbbKho.SelectedText = "";
            this.cbbKho.SelectionStart = 0;
            this.cbbKho.Size = new System.Drawing.Size(283, 22);
            this.cbbKho.SizeOfLabel = 8.25F;
            this.cbbKho.Sorted = false;
            this.cbbKho.Sql = null;
            this.cbbKho.strToolTip = null;
            this.cbbKho.TabIndex = 0;
            this.cbbKho.widthTextbox = 100;
            this.cbbKho.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbKho_selectedIndexChange);
            // 
            // cbbDTPhapNhan
            // 
            this.cbbDTPhapNhan.AcceptNull = true;
            this.cbbDTPhapNhan.AlowValidate = false;
            this.cbbDTPhapNhan.AutoSendTap = true;
            this.cbbDTPhapNhan.autoSetDataTable = true;
            this.cbbDTPhapNhan.BackColor = System.Drawing.Color.Transparent;
            this.cbbDTPhapNhan.ChangeSizeOfTextbox = false;
            this.cbbDTPhapNhan.charHot = "xx";
            this.cbbDTPhapNhan.ChildControl = null;
            this.cbbDTPhapNhan.col2ListviewValue = "";
            this.cbbDTPhapNhan.ColorListviewChild = System.Drawing.Color.Blue;
            this.cbbDTPhapNhan.ColorListviewParent = System.Drawing.Color.Blue;
            this.cbbDTPhapNhan.colorOfLabel = System.Drawing.SystemColors.ActiveCaption;
            this.cbbDTPhapNhan.dataTable = null;
            this.cbbDTPhapNhan.EnterTab = true;
            this.cbbDTPhapNhan.FontListviewChild = null;
            this.cbbDTPhapNhan.FontListviewParent = null;
            this.cbbDTPhapNhan.fontOfLabel = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbbDTPhapNhan.FormName = "frmDM_DTPN";
            this.cbbDTPhapNhan.Index = -1;
            this.cbbDTPhapNhan.InvisibleLine = true;
            this.cbbDTPhapNhan.isLine = false;
            this.cbbDTPhapNhan.isOpenForm = true;
            this.cbbDTPhapNhan.IsValidate = true;
            this.cbbDTPhapNhan.keyHotLsv = "F9";
            this.cbbDTPhapNhan.keyName = "F3";
            this.cbbDTPhapNhan.KillHandle = false;
            this.cbbDTPhapNhan.listviewColWidth1 = 70;
            this.cbbDTPhapNhan.listviewHeigh = 140;
            this.cbbDTPhapNhan.listviewWidth = 267;
            this.cbbDTPhapNhan.Location = new System.Drawing.Point(105, 87);
            this.cbbDTPhapNhan.lsvWidthMax = 540;
            this.cbbDTPhapNhan.Msg = "Yeu cau nhap gia tri";
            this.cbbDTPhapNhan.msgOpenForm = "Không có form này";
            this.cbbDTPhapNhan.Name = "cbbDTPhapNhan";
            this.cbbDTPhapNhan.ParentControl = null;
            this.cbbDTPhapNhan.ParentName = "SPLITS";
            this.cbbDTPhapNhan.SelectedContent = "";
            this.cbbDTPhapNhan.SelectedIndex = -1;
            this.cbbDTPhapNhan.SelectedItem = null;
            this.cbbDTPhapNhan.SelectedText = "";
            this.cbbDTPhapNhan.SelectionStart = 0;
            this.cbbDTPhapNhan.Size = new System.Drawing.Size(310, 22);
            this.cbbDTPhapNhan.SizeOfLabel = 8.25F;
            this.cbbDTPhapNhan.Sorted = false;
            this.cbbDTPhapNhan.Sql = null;
            this.cbbDTPhapNhan.strToolTip = null;
            this.cbbDTPhapNhan.TabIndex = 7;
            this.cbbDTPhapNhan.widthTextbox = 100;
            this.cbbDTPhapNhan.selectedIndexChange += new IFS2008_Controls.Delegates.changeIndexHandle(this.cbbDTPhapNhan_selectedIndexChange);
            // 
            // ifS2008_Panel2
            // 
            this.ifS2008_Panel2.Controls.Add(this.txtMA_MAUHDON);
            this.ifS2008_Panel2.Controls.Add(this.ifS2008_Label7);
            this.ifS2008_Panel2.Location = new System.Drawing.Point(4, 0);
            this.ifS2008_Panel2.Name = "ifS2008_Panel2";
            this.ifS2008_Panel2.Size = new System.Drawing.Size(78, 45);
            this.ifS2008_Panel2.TabIndex = 4;
            // 
            // txtMA_MAUHDON
            // 
            this.txtMA_MAUHDON.app1 = null;
            this.txtMA_MAUHDON.booAlowSendTabByKeyArrow = true;
            this.txtMA_MAUHDON.currHeight = 0;
            this.txtMA_MAUHDON.currWidth = 0;
            this.txtMA_MAUHDON.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMA_MAUHDON.FormName = "";
            this.txtMA_MAUHDON.isUpper = false;
            this.txtMA_MAUHDON.keyName = "F3";
            this.txtMA_MAUHDON.keyNameOpenForm = "F9";
            this.txtMA_MAUHDON.keyPressActive = true;
            this.txtMA_MAUHDON.Location = new System.Drawing.Point(5, 22);
            this.txtMA_MAUHDON.Name = "txtMA_MAUHDON";
            this.txtMA_MAUHDON.NewFont = null;
            this.txtMA_MAUHDON.NewSize = 0F;
            this.txtMA_MAUHDON.onlyInputNumber = false;
            this.txtMA_MAUHDON.RegExNot = "";
            this.txtMA_MAUHDON.Size = new System.Drawing.Size(68, 20);
            this.txtMA_MAUHDON.strToolTip = null;
            this.txtMA_MAUHDON.TabIndex = 2;
            // 
            // ifS2008_Label7
            // 
            this.ifS2008_Label7.app1 = null;
            this.ifS2008_Label7.AutoSize = true;
            this.ifS2008_Label7.currHeight = 0;
            this.ifS2008_Label7.currWidth = 0;
            this.ifS2008_Label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label7.Location = new System.Drawing.Point(3, 5);
            this.ifS2008_Label7.Name = "ifS2008_Label7";
            this.ifS2008_Label7.NewFont = null;
            this.ifS2008_Label7.NewSize = 0F;
            this.ifS2008_Label7.Size = new System.Drawing.Size(71, 13);
            this.ifS2008_Label7.TabIndex = 86;
            this.ifS2008_Label7.Text = "Mẫu hóa đơn";
            // 
            // frmNhapKhac2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1131, 666);
            this.Controls.Add(this.ifS2008_SplitContainer1);
            this.MinimumSize = new System.Drawing.Size(950, 550);
            this.Name = "frmNhapKhac2";
            this.Text = "frmNhapKhac2";
            this.Load += new System.EventHandler(this.frmNhapKhac2_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCNCT_HH2_FormClosing);
            this.pnlNgayHT.ResumeLayout(false);
            this.pnlNgayHT.PerformLayout();
            this.pnlNgayNhapXuat.ResumeLayout(false);
            this.pnlNgayNhapXuat.PerformLayout();
            this.pnlSoPhieu.ResumeLayout(false);
            this.pnlSoPhieu.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrLeft)).EndInit();
            this.ifS2008_SplitContainer1.Panel1.ResumeLayout(false);
            this.ifS2008_SplitContainer1.Panel1.PerformLayout();
            this.ifS2008_SplitContainer1.Panel2.ResumeLayout(false);
            this.ifS2008_SplitContainer1.Panel2.PerformLayout();
            this.ifS2008_SplitContainer1.ResumeLayout(false);
            this.pnlBottomRight.ResumeLayout(false);
            this.pnlBottomRight.PerformLayout();
            this.pnlTTHoaDon.ResumeLayout(false);
            this.ifS2008_Panel1.ResumeLayout(false);
            this.ifS2008_Panel1.PerformLayout();
            this.ifS2008_Panel10.ResumeLayout(false);
            this.ifS2008_Panel10.PerformLayout();
            this.ifS2008_Panel11.ResumeLayout(false);
            this.ifS2008_Panel11.PerformLayout();
            this.pnlCTGS.ResumeLayout(false);
            this.pnlCTGS.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrChiTiet)).EndInit();
            this.ifS2008_Panel2.ResumeLayout(false);
            this.ifS2008_Panel2.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
