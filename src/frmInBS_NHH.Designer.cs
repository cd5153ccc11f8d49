namespace VTHH
{
    partial class frmInBS_NHH
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtSoChungTuKemTheo = new IFS2008_Controls.IFS2008_TextBox();
            this.txtTheoCua = new IFS2008_Controls.IFS2008_TextBox();
            this.ifS2008_Label20 = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Label7 = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Label6 = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Label9 = new IFS2008_Controls.IFS2008_Label();
            this.txtTheo = new IFS2008_Controls.IFS2008_TextBox();
            this.grbDTPN = new IFS2008_Controls.IFS2008_GroupBox();
            this.txtMaKho = new IFS2008_Controls.IFS2008_TextBox();
            this.txtDiaChiKho = new IFS2008_Controls.IFS2008_TextBox();
            this.dtNgayky = new IFS2008_Controls.IFS2008_DateTextBox(this.components);
            this.dtTheoNgay = new IFS2008_Controls.IFS2008_DateTextBox(this.components);
            this.ifS2008_Label5 = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Label8 = new IFS2008_Controls.IFS2008_Label();
            this.txtTheoSo = new IFS2008_Controls.IFS2008_TextBox();
            this.txtTenKho = new IFS2008_Controls.IFS2008_TextBox();
            this.ifS2008_Label10 = new IFS2008_Controls.IFS2008_Label();
            this.txtHoTen = new IFS2008_Controls.IFS2008_TextBox();
            this.txtMaDTPN = new IFS2008_Controls.IFS2008_TextBox();
            this.ifS2008_Label4 = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Label3 = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Label2 = new IFS2008_Controls.IFS2008_Label();
            this.ifS2008_Label1 = new IFS2008_Controls.IFS2008_Label();
            this.btnPrivew = new IFS2008_Controls.IFS2008_ButtonText();
            this.btnClose = new IFS2008_Controls.IFS2008_ButtonText();
            this.lbHelp = new IFS2008_Controls.IFS2008_Label();
            this.grbDTPN.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtSoChungTuKemTheo
            // 
            this.txtSoChungTuKemTheo.app1 = null;
            this.txtSoChungTuKemTheo.booAlowSendTabByKeyArrow = true;
            this.txtSoChungTuKemTheo.currHeight = 0;
            this.txtSoChungTuKemTheo.currWidth = 0;
            this.txtSoChungTuKemTheo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoChungTuKemTheo.FormName = "";
            this.txtSoChungTuKemTheo.isUpper = false;
            this.txtSoChungTuKemTheo.keyName = "F3";
            this.txtSoChungTuKemTheo.keyNameOpenForm = "F10";
            this.txtSoChungTuKemTheo.keyPressActive = true;
            this.txtSoChungTuKemTheo.Location = new System.Drawing.Point(140, 192);
            this.txtSoChungTuKemTheo.MaxLength = 4;
            this.txtSoChungTuKemTheo.Name = "txtSoChungTuKemTheo";
            this.txtSoChungTuKemTheo.NewFont = null;
            this.txtSoChungTuKemTheo.NewSize = 0F;
            this.txtSoChungTuKemTheo.onlyInputNumber = true;
            this.txtSoChungTuKemTheo.RegExNot = "";
            this.txtSoChungTuKemTheo.Size = new System.Drawing.Size(84, 20);
            this.txtSoChungTuKemTheo.strToolTip = null;
            this.txtSoChungTuKemTheo.TabIndex = 9;
            // 
            // txtTheoCua
            // 
            this.txtTheoCua.app1 = null;
            this.txtTheoCua.booAlowSendTabByKeyArrow = true;
            this.txtTheoCua.currHeight = 0;
            this.txtTheoCua.currWidth = 0;
            this.txtTheoCua.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTheoCua.FormName = "";
            this.txtTheoCua.isUpper = false;
            this.txtTheoCua.keyName = "F3";
            this.txtTheoCua.keyNameOpenForm = "F10";
            this.txtTheoCua.keyPressActive = true;
            this.txtTheoCua.Location = new System.Drawing.Point(140, 93);
            this.txtTheoCua.MaxLength = 20;
            this.txtTheoCua.Name = "txtTheoCua";
            this.txtTheoCua.NewFont = null;
            this.txtTheoCua.NewSize = 0F;
            this.txtTheoCua.onlyInputNumber = false;
            this.txtTheoCua.RegExNot = "";
            this.txtTheoCua.Size = new System.Drawing.Size(97, 20);
            this.txtTheoCua.strToolTip = null;
            this.txtTheoCua.TabIndex = 5;
            // 
            // ifS2008_Label20
            // 
            this.ifS2008_Label20.app1 = null;
            this.ifS2008_Label20.AutoSize = true;
            this.ifS2008_Label20.currHeight = 0;
            this.ifS2008_Label20.currWidth = 0;
            this.ifS2008_Label20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label20.Location = new System.Drawing.Point(15, 22);
            this.ifS2008_Label20.Name = "ifS2008_Label20";
            this.ifS2008_Label20.NewFont = null;
            this.ifS2008_Label20.NewSize = 0F;
            this.ifS2008_Label20.Size = new System.Drawing.Size(76, 13);
            this.ifS2008_Label20.TabIndex = 262;
            this.ifS2008_Label20.Text = "ĐT pháp nhân";
            // 
            // ifS2008_Label7
            // 
            this.ifS2008_Label7.app1 = null;
            this.ifS2008_Label7.AutoSize = true;
            this.ifS2008_Label7.currHeight = 0;
            this.ifS2008_Label7.currWidth = 0;
            this.ifS2008_Label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label7.Location = new System.Drawing.Point(15, 194);
            this.ifS2008_Label7.Name = "ifS2008_Label7";
            this.ifS2008_Label7.NewFont = null;
            this.ifS2008_Label7.NewSize = 0F;
            this.ifS2008_Label7.Size = new System.Drawing.Size(112, 13);
            this.ifS2008_Label7.TabIndex = 261;
            this.ifS2008_Label7.Text = "Số chứng từ kèm theo";
            // 
            // ifS2008_Label6
            // 
            this.ifS2008_Label6.app1 = null;
            this.ifS2008_Label6.AutoSize = true;
            this.ifS2008_Label6.currHeight = 0;
            this.ifS2008_Label6.currWidth = 0;
            this.ifS2008_Label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label6.Location = new System.Drawing.Point(15, 72);
            this.ifS2008_Label6.Name = "ifS2008_Label6";
            this.ifS2008_Label6.NewFont = null;
            this.ifS2008_Label6.NewSize = 0F;
            this.ifS2008_Label6.Size = new System.Drawing.Size(32, 13);
            this.ifS2008_Label6.TabIndex = 260;
            this.ifS2008_Label6.Text = "Theo";
            // 
            // ifS2008_Label9
            // 
            this.ifS2008_Label9.app1 = null;
            this.ifS2008_Label9.AutoSize = true;
            this.ifS2008_Label9.currHeight = 0;
            this.ifS2008_Label9.currWidth = 0;
            this.ifS2008_Label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label9.Location = new System.Drawing.Point(15, 95);
            this.ifS2008_Label9.Name = "ifS2008_Label9";
            this.ifS2008_Label9.NewFont = null;
            this.ifS2008_Label9.NewSize = 0F;
            this.ifS2008_Label9.Size = new System.Drawing.Size(26, 13);
            this.ifS2008_Label9.TabIndex = 259;
            this.ifS2008_Label9.Text = "Của";
            // 
            // txtTheo
            // 
            this.txtTheo.app1 = null;
            this.txtTheo.booAlowSendTabByKeyArrow = true;
            this.txtTheo.currHeight = 0;
            this.txtTheo.currWidth = 0;
            this.txtTheo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTheo.FormName = "";
            this.txtTheo.isUpper = false;
            this.txtTheo.keyName = "F3";
            this.txtTheo.keyNameOpenForm = "F10";
            this.txtTheo.keyPressActive = true;
            this.txtTheo.Location = new System.Drawing.Point(140, 69);
            this.txtTheo.MaxLength = 50;
            this.txtTheo.Name = "txtTheo";
            this.txtTheo.NewFont = null;
            this.txtTheo.NewSize = 0F;
            this.txtTheo.onlyInputNumber = false;
            this.txtTheo.RegExNot = "";
            this.txtTheo.Size = new System.Drawing.Size(97, 20);
            this.txtTheo.strToolTip = null;
            this.txtTheo.TabIndex = 2;
            // 
            // grbDTPN
            // 
            this.grbDTPN.Controls.Add(this.txtMaKho);
            this.grbDTPN.Controls.Add(this.txtDiaChiKho);
            this.grbDTPN.Controls.Add(this.dtNgayky);
            this.grbDTPN.Controls.Add(this.dtTheoNgay);
            this.grbDTPN.Controls.Add(this.ifS2008_Label5);
            this.grbDTPN.Controls.Add(this.txtSoChungTuKemTheo);
            this.grbDTPN.Controls.Add(this.ifS2008_Label8);
            this.grbDTPN.Controls.Add(this.txtTheoSo);
            this.grbDTPN.Controls.Add(this.txtTenKho);
            this.grbDTPN.Controls.Add(this.txtTheo);
            this.grbDTPN.Controls.Add(this.ifS2008_Label10);
            this.grbDTPN.Controls.Add(this.txtHoTen);
            this.grbDTPN.Controls.Add(this.txtMaDTPN);
            this.grbDTPN.Controls.Add(this.ifS2008_Label4);
            this.grbDTPN.Controls.Add(this.txtTheoCua);
            this.grbDTPN.Controls.Add(this.ifS2008_Label3);
            this.grbDTPN.Controls.Add(this.ifS2008_Label2);
            this.grbDTPN.Controls.Add(this.ifS2008_Label9);
            this.grbDTPN.Controls.Add(this.ifS2008_Label6);
            this.grbDTPN.Controls.Add(this.ifS2008_Label1);
            this.grbDTPN.Controls.Add(this.ifS2008_Label20);
            this.grbDTPN.Controls.Add(this.ifS2008_Label7);
            this.grbDTPN.Location = new System.Drawing.Point(13, 8);
            this.grbDTPN.Name = "grbDTPN";
            this.grbDTPN.Size = new System.Drawing.Size(504, 251);
            this.grbDTPN.TabIndex = 0;
            this.grbDTPN.TabStop = false;
            // 
            // txtMaKho
            // 
            this.txtMaKho.app1 = null;
            this.txtMaKho.booAlowSendTabByKeyArrow = true;
            this.txtMaKho.currHeight = 0;
            this.txtMaKho.currWidth = 0;
            this.txtMaKho.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaKho.FormName = "";
            this.txtMaKho.isUpper = false;
            this.txtMaKho.keyName = "F3";
            this.txtMaKho.keyNameOpenForm = "F10";
            this.txtMaKho.keyPressActive = true;
            this.txtMaKho.Location = new System.Drawing.Point(140, 118);
            this.txtMaKho.MaxLength = 20;
            this.txtMaKho.Name = "txtMaKho";
            this.txtMaKho.NewFont = null;
            this.txtMaKho.NewSize = 0F;
            this.txtMaKho.onlyInputNumber = true;
            this.txtMaKho.RegExNot = "";
            this.txtMaKho.Size = new System.Drawing.Size(97, 20);
            this.txtMaKho.strToolTip = null;
            this.txtMaKho.TabIndex = 6;
            // 
            // txtDiaChiKho
            // 
            this.txtDiaChiKho.app1 = null;
            this.txtDiaChiKho.booAlowSendTabByKeyArrow = true;
            this.txtDiaChiKho.currHeight = 0;
            this.txtDiaChiKho.currWidth = 0;
            this.txtDiaChiKho.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiaChiKho.FormName = "";
            this.txtDiaChiKho.isUpper = false;
            this.txtDiaChiKho.keyName = "F3";
            this.txtDiaChiKho.keyNameOpenForm = "F10";
            this.txtDiaChiKho.keyPressActive = true;
            this.txtDiaChiKho.Location = new System.Drawing.Point(140, 168);
            this.txtDiaChiKho.MaxLength = 150;
            this.txtDiaChiKho.Name = "txtDiaChiKho";
            this.txtDiaChiKho.NewFont = null;
            this.txtDiaChiKho.NewSize = 0F;
            this.txtDiaChiKho.onlyInputNumber = false;
            this.txtDiaChiKho.RegExNot = "";
            this.txtDiaChiKho.Size = new System.Drawing.Size(347, 20);
            this.txtDiaChiKho.strToolTip = null;
            this.txtDiaChiKho.TabIndex = 8;
            // 
            // dtNgayky
            // 
            this.dtNgayky.AllowNoValidate = true;
            this.dtNgayky.AllowNull = true;
            this.dtNgayky.Date_DatabaseType = new System.DateTime(2012, 8, 6, 0, 0, 0, 0);
            this.dtNgayky.displayDateDefault = true;
            this.dtNgayky.isValidate = true;
            this.dtNgayky.keyPressActive = true;
            this.dtNgayky.Language = "vi";
            this.dtNgayky.Location = new System.Drawing.Point(140, 216);
            this.dtNgayky.Mask = "00/00/0000";
            this.dtNgayky.Name = "dtNgayky";
            this.dtNgayky.setCheckYearNow = false;
            this.dtNgayky.setCheckYearNowEqual = false;
            this.dtNgayky.Size = new System.Drawing.Size(84, 20);
            this.dtNgayky.TabIndex = 10;
            this.dtNgayky.Text = "06082012";
            this.dtNgayky.Text_DateDatabaseType = "2012/08/06";
            this.dtNgayky.ValidatingType = typeof(System.DateTime);
            this.dtNgayky.Year = 2012;
            // 
            // dtTheoNgay
            // 
            this.dtTheoNgay.AllowNoValidate = true;
            this.dtTheoNgay.AllowNull = true;
            this.dtTheoNgay.Date_DatabaseType = new System.DateTime(2012, 8, 6, 0, 0, 0, 0);
            this.dtTheoNgay.displayDateDefault = true;
            this.dtTheoNgay.isValidate = true;
            this.dtTheoNgay.keyPressActive = true;
            this.dtTheoNgay.Language = "vi";
            this.dtTheoNgay.Location = new System.Drawing.Point(400, 68);
            this.dtTheoNgay.Mask = "00/00/0000";
            this.dtTheoNgay.Name = "dtTheoNgay";
            this.dtTheoNgay.setCheckYearNow = false;
            this.dtTheoNgay.setCheckYearNowEqual = false;
            this.dtTheoNgay.Size = new System.Drawing.Size(84, 20);
            this.dtTheoNgay.TabIndex = 4;
            this.dtTheoNgay.Text = "06082012";
            this.dtTheoNgay.Text_DateDatabaseType = "2012/08/06";
            this.dtTheoNgay.ValidatingType = typeof(System.DateTime);
            this.dtTheoNgay.Year = 2012;
            // 
            // ifS2008_Label5
            // 
            this.ifS2008_Label5.app1 = null;
            this.ifS2008_Label5.AutoSize = true;
            this.ifS2008_Label5.currHeight = 0;
            this.ifS2008_Label5.currWidth = 0;
            this.ifS2008_Label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label5.Location = new System.Drawing.Point(15, 146);
            this.ifS2008_Label5.Name = "ifS2008_Label5";
            this.ifS2008_Label5.NewFont = null;
            this.ifS2008_Label5.NewSize = 0F;
            this.ifS2008_Label5.Size = new System.Drawing.Size(47, 13);
            this.ifS2008_Label5.TabIndex = 262;
            this.ifS2008_Label5.Text = "Tên kho";
            // 
            // ifS2008_Label8
            // 
            this.ifS2008_Label8.app1 = null;
            this.ifS2008_Label8.AutoSize = true;
            this.ifS2008_Label8.currHeight = 0;
            this.ifS2008_Label8.currWidth = 0;
            this.ifS2008_Label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label8.Location = new System.Drawing.Point(15, 171);
            this.ifS2008_Label8.Name = "ifS2008_Label8";
            this.ifS2008_Label8.NewFont = null;
            this.ifS2008_Label8.NewSize = 0F;
            this.ifS2008_Label8.Size = new System.Drawing.Size(40, 13);
            this.ifS2008_Label8.TabIndex = 260;
            this.ifS2008_Label8.Text = "Địa chỉ";
            // 
            // txtTheoSo
            // 
            this.txtTheoSo.app1 = null;
            this.txtTheoSo.booAlowSendTabByKeyArrow = true;
            this.txtTheoSo.currHeight = 0;
            this.txtTheoSo.currWidth = 0;
            this.txtTheoSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTheoSo.FormName = "";
            this.txtTheoSo.isUpper = false;
            this.txtTheoSo.keyName = "F3";
            this.txtTheoSo.keyNameOpenForm = "F10";
            this.txtTheoSo.keyPressActive = true;
            this.txtTheoSo.Location = new System.Drawing.Point(269, 69);
            this.txtTheoSo.MaxLength = 10;
            this.txtTheoSo.Name = "txtTheoSo";
            this.txtTheoSo.NewFont = null;
            this.txtTheoSo.NewSize = 0F;
            this.txtTheoSo.onlyInputNumber = false;
            this.txtTheoSo.RegExNot = "";
            this.txtTheoSo.Size = new System.Drawing.Size(87, 20);
            this.txtTheoSo.strToolTip = null;
            this.txtTheoSo.TabIndex = 3;
            // 
            // txtTenKho
            // 
            this.txtTenKho.app1 = null;
            this.txtTenKho.booAlowSendTabByKeyArrow = true;
            this.txtTenKho.currHeight = 0;
            this.txtTenKho.currWidth = 0;
            this.txtTenKho.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenKho.FormName = "";
            this.txtTenKho.isUpper = false;
            this.txtTenKho.keyName = "F3";
            this.txtTenKho.keyNameOpenForm = "F10";
            this.txtTenKho.keyPressActive = true;
            this.txtTenKho.Location = new System.Drawing.Point(140, 143);
            this.txtTenKho.MaxLength = 150;
            this.txtTenKho.Name = "txtTenKho";
            this.txtTenKho.NewFont = null;
            this.txtTenKho.NewSize = 0F;
            this.txtTenKho.onlyInputNumber = false;
            this.txtTenKho.RegExNot = "";
            this.txtTenKho.Size = new System.Drawing.Size(347, 20);
            this.txtTenKho.strToolTip = null;
            this.txtTenKho.TabIndex = 7;
            // 
            // ifS2008_Label10
            // 
            this.ifS2008_Label10.app1 = null;
            this.ifS2008_Label10.AutoSize = true;
            this.ifS2008_Label10.currHeight = 0;
            this.ifS2008_Label10.currWidth = 0;
            this.ifS2008_Label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label10.Location = new System.Drawing.Point(15, 121);
            this.ifS2008_Label10.Name = "ifS2008_Label10";
            this.ifS2008_Label10.NewFont = null;
            this.ifS2008_Label10.NewSize = 0F;
            this.ifS2008_Label10.Size = new System.Drawing.Size(43, 13);
            this.ifS2008_Label10.TabIndex = 259;
            this.ifS2008_Label10.Text = "Mã kho";
            // 
            // txtHoTen
            // 
            this.txtHoTen.app1 = null;
            this.txtHoTen.booAlowSendTabByKeyArrow = true;
            this.txtHoTen.currHeight = 0;
            this.txtHoTen.currWidth = 0;
            this.txtHoTen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHoTen.FormName = "";
            this.txtHoTen.isUpper = false;
            this.txtHoTen.keyName = "F3";
            this.txtHoTen.keyNameOpenForm = "F10";
            this.txtHoTen.keyPressActive = true;
            this.txtHoTen.Location = new System.Drawing.Point(140, 44);
            this.txtHoTen.MaxLength = 150;
            this.txtHoTen.Name = "txtHoTen";
            this.txtHoTen.NewFont = null;
            this.txtHoTen.NewSize = 0F;
            this.txtHoTen.onlyInputNumber = false;
            this.txtHoTen.RegExNot = "";
            this.txtHoTen.Size = new System.Drawing.Size(347, 20);
            this.txtHoTen.strToolTip = null;
            this.txtHoTen.TabIndex = 1;
            // 
            // txtMaDTPN
            // 
            this.txtMaDTPN.app1 = null;
            this.txtMaDTPN.booAlowSendTabByKeyArrow = true;
            this.txtMaDTPN.currHeight = 0;
            this.txtMaDTPN.currWidth = 0;
            this.txtMaDTPN.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaDTPN.FormName = "";
            this.txtMaDTPN.isUpper = false;
            this.txtMaDTPN.keyName = "F3";
            this.txtMaDTPN.keyNameOpenForm = "F10";
            this.txtMaDTPN.keyPressActive = true;
            this.txtMaDTPN.Location = new System.Drawing.Point(140, 20);
            this.txtMaDTPN.MaxLength = 20;
            this.txtMaDTPN.Name = "txtMaDTPN";
            this.txtMaDTPN.NewFont = null;
            this.txtMaDTPN.NewSize = 0F;
            this.txtMaDTPN.onlyInputNumber = false;
            this.txtMaDTPN.RegExNot = "";
            this.txtMaDTPN.Size = new System.Drawing.Size(97, 20);
            this.txtMaDTPN.strToolTip = null;
            this.txtMaDTPN.TabIndex = 0;
            // 
            // ifS2008_Label4
            // 
            this.ifS2008_Label4.app1 = null;
            this.ifS2008_Label4.AutoSize = true;
            this.ifS2008_Label4.currHeight = 0;
            this.ifS2008_Label4.currWidth = 0;
            this.ifS2008_Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label4.Location = new System.Drawing.Point(15, 219);
            this.ifS2008_Label4.Name = "ifS2008_Label4";
            this.ifS2008_Label4.NewFont = null;
            this.ifS2008_Label4.NewSize = 0F;
            this.ifS2008_Label4.Size = new System.Drawing.Size(46, 13);
            this.ifS2008_Label4.TabIndex = 260;
            this.ifS2008_Label4.Text = "Ngày ký";
            // 
            // ifS2008_Label3
            // 
            this.ifS2008_Label3.app1 = null;
            this.ifS2008_Label3.AutoSize = true;
            this.ifS2008_Label3.currHeight = 0;
            this.ifS2008_Label3.currWidth = 0;
            this.ifS2008_Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label3.Location = new System.Drawing.Point(362, 71);
            this.ifS2008_Label3.Name = "ifS2008_Label3";
            this.ifS2008_Label3.NewFont = null;
            this.ifS2008_Label3.NewSize = 0F;
            this.ifS2008_Label3.Size = new System.Drawing.Size(32, 13);
            this.ifS2008_Label3.TabIndex = 260;
            this.ifS2008_Label3.Text = "Ngày";
            // 
            // ifS2008_Label2
            // 
            this.ifS2008_Label2.app1 = null;
            this.ifS2008_Label2.AutoSize = true;
            this.ifS2008_Label2.currHeight = 0;
            this.ifS2008_Label2.currWidth = 0;
            this.ifS2008_Label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label2.Location = new System.Drawing.Point(243, 72);
            this.ifS2008_Label2.Name = "ifS2008_Label2";
            this.ifS2008_Label2.NewFont = null;
            this.ifS2008_Label2.NewSize = 0F;
            this.ifS2008_Label2.Size = new System.Drawing.Size(20, 13);
            this.ifS2008_Label2.TabIndex = 260;
            this.ifS2008_Label2.Text = "Số";
            // 
            // ifS2008_Label1
            // 
            this.ifS2008_Label1.app1 = null;
            this.ifS2008_Label1.AutoSize = true;
            this.ifS2008_Label1.currHeight = 0;
            this.ifS2008_Label1.currWidth = 0;
            this.ifS2008_Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label1.Location = new System.Drawing.Point(15, 47);
            this.ifS2008_Label1.Name = "ifS2008_Label1";
            this.ifS2008_Label1.NewFont = null;
            this.ifS2008_Label1.NewSize = 0F;
            this.ifS2008_Label1.Size = new System.Drawing.Size(85, 13);
            this.ifS2008_Label1.TabIndex = 262;
            this.ifS2008_Label1.Text = "Người giao hàng";
            // 
            // btnPrivew
            // 
            this.btnPrivew.app1 = null;
            this.btnPrivew.currHeight = 0;
            this.btnPrivew.currWidth = 0;
            this.btnPrivew.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrivew.Image = global::VTHH.Properties.Resources.printpreview;
            this.btnPrivew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrivew.Location = new System.Drawing.Point(361, 265);
            this.btnPrivew.Name = "btnPrivew";
            this.btnPrivew.NewFont = null;
            this.btnPrivew.NewSize = 0F;
            this.btnPrivew.Size = new System.Drawing.Size(75, 23);
            this.btnPrivew.TabIndex = 1;
            this.btnPrivew.Text = "&Xem";
            this.btnPrivew.UseVisualStyleBackColor = true;
            this.btnPrivew.Click += new System.EventHandler(this.btnPrivew_Click);
            // 
            // btnClose
            // 
            this.btnClose.app1 = null;
            this.btnClose.currHeight = 0;
            this.btnClose.currWidth = 0;
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Image = global::VTHH.Properties.Resources.Exit;
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.Location = new System.Drawing.Point(442, 265);
            this.btnClose.Name = "btnClose";
            this.btnClose.NewFont = null;
            this.btnClose.NewSize = 0F;
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Đóng &lại";
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lbHelp
            // 
            this.lbHelp.app1 = null;
            this.lbHelp.AutoSize = true;
            this.lbHelp.currHeight = 0;
            this.lbHelp.currWidth = 0;
            this.lbHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbHelp.Location = new System.Drawing.Point(12, 267);
            this.lbHelp.Name = "lbHelp";
            this.lbHelp.NewFont = null;
            this.lbHelp.NewSize = 0F;
            this.lbHelp.Size = new System.Drawing.Size(0, 13);
            this.lbHelp.TabIndex = 3;
            // 
            // frmInBS_NHH
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(526, 295);
            this.Controls.Add(this.lbHelp);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnPrivew);
            this.Controls.Add(this.grbDTPN);
            this.Name = "frmInBS_NHH";
            this.Text = "In bo sung Nhap hang hoa";
            this.Load += new System.EventHandler(this.frmInBS_NHH_Load);
            this.grbDTPN.ResumeLayout(false);
            this.grbDTPN.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private IFS2008_Controls.IFS2008_TextBox txtSoChungTuKemTheo;
        private IFS2008_Controls.IFS2008_TextBox txtTheoCua;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label20;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label7;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label6;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label9;
        private IFS2008_Controls.IFS2008_TextBox txtTheo;
        private IFS2008_Controls.IFS2008_GroupBox grbDTPN;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label1;
        private IFS2008_Controls.IFS2008_TextBox txtHoTen;
        private IFS2008_Controls.IFS2008_TextBox txtMaDTPN;
        private IFS2008_Controls.IFS2008_TextBox txtMaKho;
        private IFS2008_Controls.IFS2008_TextBox txtDiaChiKho;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label5;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label8;
        private IFS2008_Controls.IFS2008_TextBox txtTenKho;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label10;
        private IFS2008_Controls.IFS2008_ButtonText btnPrivew;
        private IFS2008_Controls.IFS2008_ButtonText btnClose;
        private IFS2008_Controls.IFS2008_DateTextBox dtTheoNgay;
        private IFS2008_Controls.IFS2008_TextBox txtTheoSo;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label3;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label2;
        private IFS2008_Controls.IFS2008_DateTextBox dtNgayky;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label4;
        private IFS2008_Controls.IFS2008_Label lbHelp;
    }
}
