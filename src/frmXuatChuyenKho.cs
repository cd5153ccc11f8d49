/*
 * Windows Forms editor for documents of type "VT4", with a document list on the left and a detail
 * grid of lines on the right. The header has two warehouse lookups, cbbKhoXuat and cbbKhoNhap,
 * both filled from getDataIFS.GetKho. The constructor sizes controls for the screen width and
 * wires focus handlers that show hints in lblHelp. The Load handler creates getDataIFS, clears
 * system defaults in m_htBienht that are not found in their catalog tables, reads the costing
 * settings that decide which controls appear, and binds the grids and lookups. The toolbar
 * handlers move the form between states through toolbar_click, and the closing handler reads that
 * state to offer a save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IFS2008_Controls;
using IFS2008_Controls.Delegates;
using IFS.Data;
using System.Data.OleDb;
using IFS;

namespace VTHH
{
    public partial class frmXuatChuyenKho : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Created in code rather than by the designer; the constructor blanks it and adds it to
        /// the right-hand split panel.
        /// </summary>
        IFS2008_Label lblDonViTinhGoc = new IFS2008_Label();
        System.Collections.Hashtable _htbCTU_NXHH = null;
        System.Data.DataTable _dtSearch;

        /// <summary>
        /// Declared as a constant; no code here reads it.
        /// </summary>
        const bool DA_DUYET = false;
        const int PPTINHGIA_DICH_DANH = 5;
        const int PPTINHGIA_BINH_QUAN_LIEN_HOAN = 2;
        const int PPTINHGIA_NTXT = 3;
        const int PPTINHGIA_NSXT = 4;
        /// <summary>
        /// Group code passed to GetDM_PTNX_ByNhom in the Load handler, so cbbPTNX lists only
        /// entries of this group.
        /// </summary>
        const string MA_NPTNX = "XC";

        #region nội dung của thông báo Help
        const string MESSAGE_HELP_CBBLISTVIEWLABEL = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        const string MESSAGE_HELP_TEXTBOX = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        const string MESSAGE_HELP_TIMKIEM = "F3 để mở Form tìm kiếm";
        const string MESSAGE_NUMBEROVERFLOW = "Số lượng hoặc đơn giá nhập quá lớn. Làm ơn nhập lại.";
        const string MESSAGE_CONFIRM_DELETE = "Bạn có muốn xóa chứng từ này không?";
        const string MESSAGE_NHAP_QUA_SLTON = "Số lượng phải nhỏ hơn hoặc bằng Số lượng tồn.";
        const string MESSAGE_CONFIRM_SAVE = "Bạn có muốn lưu không?";
        const string MESSAGE_KHOA_SO_EDIT = "Đã khóa sổ kế toán bạn không được phép sửa đổi chứng từ.";
        const string MESSAGE_KHOA_SO_DELETE = "Đã khóa sổ kế toán bạn không được phép xóa chứng từ.";
        const string MESSAGE_KHOA_SO_SAVE = "Đã khóa sổ kế toán bạn không được phép lưu chứng từ.";
        #endregion nội dung của thông báo Help
        #region Danh mục biến cục bộ

        /// <summary>
        /// Direction flag exposed through NHAP_XUAT; the constructor sets it to 'X' again, so it
        /// holds 'X' after construction whatever the initializer says.
        /// </summary>
        char _NhapXuat = 'X';
        #endregion Danh mục biến cục bộ

        object _currentCellValue;
        /// <summary>
        /// Current toolbar mode, written only by toolbar_click; the closing handler asks to save
        /// when it is Add, Edit or Copy.
        /// </summary>
        private ToolbarClick action = ToolbarClick.Default;
        object ctnxKey = null;
        bool isUpdate = false;
        bool rowUpdate = false;
        int intKeyHDON_NX_Update = 0;
        int intKeyHDON_NX = 0;
        int intKeySLGOC = 0;
        bool _isBindingSource = false;
        /// <summary>
        /// Number of the document being edited, set to txtSoPhieuXuat's text when editing starts;
        /// "-1" is also the key used to build the empty grids in the Load handler.
        /// </summary>
        string _soPhieuHienTai = "-1";
        /// <summary>
        /// Whether one costing method applies to everything; read from the DEFAULT_PPT setting in
        /// the Load handler.
        /// </summary>
        bool _ChungPPT = true;
        /// <summary>
        /// Costing method code compared with the PPTINHGIA_ constants; it stays -1 unless _ChungPPT
        /// is true, so no method-specific branch runs while the default is unset.
        /// </summary>
        int _PPTinh = -1;
        string _MASO_VAT = "";
        int _intCurrentRowIndex;
        int _intCurrentColumnIndex;
        bool hande_CellValueChanged_CbbTK_NO_CO;
        System.Data.DataTable _dtDM_HHOA_TK;
        IFS2008_TextBox m_txtMAcurrent;
        System.Data.DataTable dtTableCTGS;
        object objTemp;

        Npgsql.NpgsqlConnection connection;
        Npgsql.NpgsqlTransaction transaction;
        IFS.Data.GetDataIFS getDataIFS;

        System.Collections.Generic.Dictionary<string, string> _params = null;

        #region Controls
        private System.ComponentModel.IContainer components;
        private IFS2008_SplitContainer ifS2008_SplitContainer1;
        private IFS2008_DataGridView dgrChiTiet;
        private IFS2008_ButtonText btnDelete;
        private IFS2008_ButtonText btnAdd;
        private IFS2008_Label lblCongGiaVon;
        private IFS2008_Panel pnlSoPhieu;
        private IFS2008_Label lblSoPhieu;
        private IFS2008_TextBox txtSoPhieuXuat;
        private IFS2008_btnGoTo btnGoTo;
        private IFS2008_DataGridView dgrLeft;
        private IFS2008_ToolStrip_Standard toolbar;
        private IFS2008_TextBox txtUSERS__USER_NAME;
        private IFS2008_TextBox txtLAST_CTU;
        private IFS2008_Label lblUSERS__USER_NAME;
        private IFS2008_Label lblLAST_CTU;
        private IFS2008_Panel pnlCTGS;
        private IFS2008_DateTextBox txtNgayCTGS;
        private IFS2008_Label ifS2008_Label19;
        private IFS2008_TextBox txtSoCTGS;
        private IFS2008_Panel pnlNgayHT;
        private IFS2008_DateTextBox txtNgayHT;
        private IFS2008_Label ifS2008_Label21;
        private IFS2008_Label ifS2008_Label1;
        private IFS2008_Label lblKho;
        private IFS2008_Label ifS2008_Label20;
        private IFS2008_TextBox txtDienGiai;
        private IFS2008_Label ifS2008_Label8;
        private IFS2008_cbbListview_Label cbbLoaiCT;
        private IFS2008_Panel pnlNgayNhapXuat;
        private IFS2008_DateTextBox txtNgayNhapXuat;
        private IFS2008_Label lblNgayNhapXuat;
        private IFS2008_Label lblSoLuongTon;
        private IFS2008_cbbListview_Label cbbKhoNhap;
        private IFS2008_cbbListview_Label cbbKhoXuat;
        private IFS2008_cbbListview_Label cbbDTPhapNhan;
        private IFS2008_Label lblHelp;
        private IFS2008_cbbListview_Label cbbPTNX;
        private IFS2008_Label ifS2008_Label2;
        private IFS2008_TextBoxNumberUnderline txtCongGiaVon;
        private IFS2008_Label ifS2008_Label6;
        private IFS2008_Label lblTonSoLuong;
        private IFS2008_Label ifS2008_Label3;
        private IFS2008_Label lblMaHang;
        private IFS2008_Label lblTenVTU;
        private IFS2008_Label lbl1;
        private IFS2008_CheckBox chkSUAGIAVON;
        #endregion Controls

        #region Cấu hình hệ thống lấy sử dụng trong form

        /// <summary>
        /// MA_NVON
        /// </summary>
        private string MA_NVON_DEFAULT
        {
            get
            {
                // Reads the raw setting; the Load handler sets it to "" when no DM_NVON row has
                // that code. A missing key throws here because the indexer returns null and
                // ToString is called on it.
                return m_htBienht["DEFA_NGUONVON"].ToString();
            }
        }
        /// <summary>
        /// MA_CHUONG
        /// </summary>
        private string MA_CHUONG_DEFAULT
        {
            get
            {
                return m_htBienht["DEFA_MACHUONG"].ToString();
            }

        }
        /// <summary>
        /// MA_LK
        /// </summary>
        private string MA_LOAIKHOAN_DEFAULT
        {
            get
            {
                // The code is looked up through getDataIFS, so this property works only after the
                // Load handler has created getDataIFS.
                string strMaLoai = m_htBienht["DEFA_MALOAIKHOAN"].ToString();
                return getDataIFS.GetLoaiChamKhoan(strMaLoai);
            }
        }

        /// <summary>
        /// sử dụng cơ chế kế toán
        /// </summary>
        private Boolean SUDUNG_CLK
        {
            get
            {
                // An absent key counts as enabled, so a database without this setting behaves as
                // if it were turned on.
                if (!m_htBienht.ContainsKey("SUDUNG_CLK")) return true;
                if (IFS.ConvertIFS.ToBoolean(m_htBienht["SUDUNG_CLK"].ToString()) == true)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// sử dụng phòng ban
        /// </summary>
        private Boolean SUDUNG_PBAN
        {
            get
            {
                // Same rule as SUDUNG_CLK: no key means the department feature is treated as on.
                if (!m_htBienht.ContainsKey("SUDUNG_PHONGBAN")) return true;
                if (IFS.ConvertIFS.ToBoolean(m_htBienht["SUDUNG_PHONGBAN"].ToString()) == true)
                    return true;
                else
                    return false;
            }
        }
        private bool SUDUNG_DINHKHOAN_DONGTHOI
        {
            get
            {
                // No key means true; otherwise the stored text goes through ConvertIFS.ToBoolean.
                if (!m_htBienht.ContainsKey("SUDUNG_DINHKHOAN_DONGTHOI")) return true;
                return IFS.ConvertIFS.ToBoolean(m_htBienht["SUDUNG_DINHKHOAN_DONGTHOI"].ToString());
            }
        }
        /// <summary>
        /// Starts false and is overwritten in the Load handler from the SUDUNG_DUYET_CTU system
        /// value.
        /// </summary>
        bool SUDUNG_DUYET_CTU = false;

        #endregion Cấu hình hệ thống lấy sử dụng trong form
        #region Hanlde kiểm tra form hiện tại

        /// <summary>
        /// lấy giá trị Bind cho gridview DataTableSearch
        /// </summary>
        public DataTable DataTableSearch
        {
            get { return _dtSearch; }
            set
            {
                this._dtSearch = value;
            }
        }

        /// <summary>
        /// Lấy Parameter ở Tag property
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> GetParams()
        {
            // Parses once and caches the result in _params. When the tag has no "param:" prefix or
            // nothing follows it, _params stays null, so each later call parses the tag again and
            // returns null.
            if (this._params == null)
            {
                string strParam = "";
                if (Tag != null && Tag.ToString().StartsWith("param:"))
                {
                    // Takes everything after the first colon. For a tag "param:a=1;b=2" the text
                    // becomes "a=1;b=2".
                    strParam = Tag.ToString().Substring(this.Tag.ToString().IndexOf(":") + 1);
                }
                if (strParam.Length == 0)
                {
                    return this._params;
                }
                // Each ';'-separated piece splits at its first '='. "a=1;b=2" yields a→"1" and
                // b→"2", and "k=x=y" yields k→"x=y". A piece without '=' makes Substring throw,
                // and a repeated key makes Add throw.
                string[] arrParam = strParam.Split(';');
                _params = new Dictionary<string, string>();
                foreach (var item in arrParam)
                {
                    string Key = item.Substring(0, item.IndexOf('='));
                    string Value = item.Substring(item.IndexOf('=') + 1);
                    _params.Add(Key, Value);
                }
            }
            return _params;
        }
        private string GetParams(string strKey)
        {
            Dictionary<string, string> dicParam = GetParams();
            // Returns "" when the tag holds no parameters. A key that is not in a non-empty
            // dictionary throws KeyNotFoundException instead of returning "".
            if (dicParam == null)
            {
                return "";
            }
            if (dicParam.Count == 0)
            {
                return "";
            }
            return dicParam[strKey];
        }
        public string LoaiCTU
        {
            // Document type code passed to the period-lock check, the last-number lookup and the
            // filter form.
            get { return "VT4"; }
        }
        private char NHAP_XUAT
        {
            get { return _NhapXuat; }
        }


        #endregion Hanlde kiểm tra form hiện tại

        #region update form search

        public void SetDataTableSearch(DataTable tblFiltered)
        {
            // Drops the first column of the filtered table before it is bound, so the caller's
            // table is changed in place.
            tblFiltered.Columns.RemoveAt(0);
            dgrLeft_Bind(tblFiltered);
        }

        #endregion update form search
        #region  BIẾN CON TRỎ CBBLISTVIEWLABLE
        IFS2008_cbbListview _cboDVT;
        IFS2008_cbbListview _cboDM_THUE;
        IFS2008_cbbListview _cboGiaDichDanh;
        IFS2008_cbbListview _cboDTTH;
        decimal _tyGiaTT = 0;
        bool _ApGia = false;
        object _maKhoTemp;
        System.Data.DataTable _dtChiTietTemp;

        Dictionary<string, string> _cotSoTienDinhKhoan;
        #endregion BIẾN CON TRỎ CBBLISTVIEWLABLE
        public frmXuatChuyenKho()
        {
            InitializeComponent();
            lblDonViTinhGoc.Text = "";
            this.ifS2008_SplitContainer1.Panel2.Controls.Add(this.lblDonViTinhGoc);

            #region sử dụng trên màn hình nhỏ
            // Narrow screens shrink each combo by integer arithmetic. For example, a width of 400
            // becomes 400*3/4 = 300, and a text part of 150 on cbbKhoXuat becomes 75. Wider
            // screens instead add 50 or 60 pixels.
            if (Screen.PrimaryScreen.Bounds.Width < 1000)
            {
                this.MinimumSize = new Size(700, 400);
                cbbKhoXuat.Width = this.cbbKhoXuat.Width * 3 / 4;
                cbbKhoXuat.widthTextbox = cbbKhoXuat.widthTextbox / 2;

                cbbKhoNhap.Width = this.cbbKhoNhap.Width * 3 / 4;
                cbbKhoNhap.widthTextbox = cbbKhoNhap.widthTextbox / 2;

                cbbDTPhapNhan.Width = this.cbbDTPhapNhan.Width * 3 / 4;
                cbbDTPhapNhan.widthTextbox = cbbDTPhapNhan.widthTextbox * 3 / 4;

                cbbPTNX.Width = this.cbbPTNX.Width * 3 / 4;
                cbbPTNX.widthTextbox = this.cbbPTNX.widthTextbox * 3 / 4;

                this.txtDienGiai.Width = this.txtDienGiai.Width * 3 / 5;

                toolbar.tbbtnExit.Width = toolbar.tbbtnExit.Width * 3 / 4;
                toolbar.tbbtnPrint.Width = toolbar.tbbtnPrint.Width * 3 / 4;
                toolbar.tbbtnDel.Width = toolbar.tbbtnDel.Width * 3 / 4;
                toolbar.tbbtnSave.Width = toolbar.tbbtnSave.Width * 3 / 4;
                toolbar.tbbtnEdit.Width = toolbar.tbbtnEdit.Width * 3 / 4;
                toolbar.tbbtnRefresh.Width = toolbar.tbbtnRefresh.Width * 3 / 4;

                // Keeps the help label drawn above controls that may now overlap it after the
                // resize.
                lblHelp.BringToFront();
            }
            else
            {
                cbbKhoXuat.Width = this.cbbKhoXuat.Width + 50;

                cbbKhoNhap.Width = this.cbbKhoNhap.Width + 50;

                cbbDTPhapNhan.Width = this.cbbDTPhapNhan.Width + 60;

                cbbPTNX.Width = this.cbbPTNX.Width + 60;
            }
            #endregion sử dụng trên màn hình nhỏ
            // Hands the left grid to the go-to button by reference so it can navigate that grid's
            // rows.
            this.btnGoTo.referDgr(ref this.dgrLeft);
            toolbar.tbbtnRefresh.Visible = false;
            toolbar.sepaRefresh.Visible = false;
            // The hidden refresh button gets a new caption and a calculator image; the Load
            // handler shows it only for the PPTINHGIA_NSXT and PPTINHGIA_NTXT methods.
            toolbar.tbbtnRefresh.Text = "Áp giá";
            toolbar.tbbtnRefresh.Image = global::VTHH.Properties.Resources.calculator;
            _NhapXuat = 'X';
            // Limits the cost total box to two decimal places.
            txtCongGiaVon.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtCongGiaVon.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.ALL;
            lblSoLuongTon.Text = "";
            lblHelp.Text = "";
            lblMaHang.Text = "";
            lblTonSoLuong.Text = "";
            lblTenVTU.Text = "";
            // The three lookups share the same focus handlers, which set or clear the hint text in
            // lblHelp.
            cbbDTPhapNhan.gotFocusDelegate = new gotFocusHandler(this.cbbListViewLabel_GotFocus);
            cbbDTPhapNhan.lostFocusDelegate = new gotFocusHandler(this.cbbListViewLabel_LostFocus);

            cbbKhoXuat.gotFocusDelegate = new gotFocusHandler(this.cbbListViewLabel_GotFocus);
            cbbKhoXuat.lostFocusDelegate = new gotFocusHandler(this.cbbListViewLabel_LostFocus);

            cbbKhoNhap.gotFocusDelegate = new gotFocusHandler(this.cbbListViewLabel_GotFocus);
            cbbKhoNhap.lostFocusDelegate = new gotFocusHandler(this.cbbListViewLabel_LostFocus);

            this.txtSoCTGS.GotFocus += new EventHandler(txtSoCTGS_GotFocus);
            this.txtSoCTGS.LostFocus += new EventHandler(txtSoCTGS_LostFocus);

            #region sửa event gotfocus và lostfocus

            SetEventForCbb();
            #endregion
            this.txtNgayNhapXuat.LostFocus += new EventHandler(txtNgayNhapXuat_LostFocus);
        }
        #region Hanlde controls events

        #region txtSoCTGS
        void txtSoCTGS_GotFocus(object sender, EventArgs e)
        {
            lblHelp.Text = MESSAGE_HELP_TEXTBOX;
        }
        void txtSoCTGS_LostFocus(object sender, EventArgs e)
        {
            lblHelp.Text = "";
        }

        #endregion txtSoCTGS

        #region CbbListviewLabel

        void cbbListViewLabel_LostFocus(object sender)
        {
            lblHelp.Text = "";
            // Compares by Name, so only the issuing warehouse lookup is sent to the back when
            // focus leaves; other lookups change only the hint.
            if ((sender as Control).Name == this.cbbKhoXuat.Name)
                (sender as Control).SendToBack();

        }

        void cbbListViewLabel_GotFocus(object sender)
        {
            lblHelp.Text = MESSAGE_HELP_CBBLISTVIEWLABEL;
            if ((sender as Control).Name == this.cbbKhoXuat.Name)
                (sender as Control).SendToBack();// padding wrong when showing X button
        }
        #endregion CbbListviewLabel

        #region cbbListViewTimKiem 
        void cbbListView_TimKiem_LostFocus(object sender)
        {
            lblHelp.Text = "";
        }

        void cbbListView_TimKiem_GotFocus(object sender)
        {
            lblHelp.Text = MESSAGE_HELP_TIMKIEM;
        }


        #endregion cbbListViewTimKiem

        #region udc_DataGridGoTo
        void miInBX_Click(object sender, EventArgs e)
        {
            InPhieu();
        }
        #endregion udc_DataGridGoTo

        #region udc_DataGridGoTo
        /// <summary>
        /// Assumes the form is an MDI child, because it reads MdiParent.MdiChildren. Every open
        /// child named "frmLocCTU" is activated, and the last one found is reused.
        /// </summary>
        void miFilter_Click(object sender, EventArgs e)
        {
            Form f = null;
            foreach (Form i in MdiParent.MdiChildren)
            {
                if (i.Name.Equals("frmLocCTU"))
                {
                    f = i;
                    i.Activate();
                }
            }
            if (f == null)
            {
                // No filter form is open, so a new one is created in the same MDI parent and shown
                // before it is told which form and document type to filter.
                frmLocCTU frm = new frmLocCTU()
                {
                    MdiParent = MdiParent
                };
                frm.Show();
                frm.btnFilterFromForm("frmXuatChuyenKho", "VT4");
            }
            else
            {
                (f as frmLocCTU).btnFilterFromForm("frmXuatChuyenKho", "VT4");
            }
        }
        #endregion udc_DataGridGoTo

        #region frmXuatChuyenKho
        private void frmXuatChuyenKho_Load(object sender, EventArgs e)
        {
            action = ToolbarClick.Default;
            // Starts read-only with the action reset; editing is opened later by the toolbar
            // handlers.
            ControlReadOnly(true);
            txtUSERS__USER_NAME.Text = m_strUser;
            // Must come before anything that calls getDataIFS, including MA_LOAIKHOAN_DEFAULT and
            // the period-lock check.
            getDataIFS = new GetDataIFS(m_getData, m_updateData);
            // Each default code is checked against its catalog table and replaced by "" when
            // missing, so later uses get an empty code instead of one that does not exist.
            if (!getDataIFS.IsExits("DM_NVON", "MA_NVON", m_htBienht["DEFA_NGUONVON"].ToString()))
                m_htBienht["DEFA_NGUONVON"] = "";
            if (!getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", m_htBienht["DEFA_MACHUONG"].ToString()))
                m_htBienht["DEFA_MACHUONG"] = "";
            if (!getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", m_htBienht["DEFA_MALOAIKHOAN"].ToString()))
                m_htBienht["DEFA_MALOAIKHOAN"] = "";
            SUDUNG_DUYET_CTU = ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("SUDUNG_DUYET_CTU"));
            #region phương pháp tính giá vốn

            _ChungPPT = ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("DEFAULT_PPT"));
            // With a shared method, the cost total controls show only for PPTINHGIA_DICH_DANH (5).
            // With per-item methods they always show, because the method may differ between items.
            if (_ChungPPT == true)
            {
                _PPTinh = ConvertIFS.ToInt32(getDataIFS.GetGIA_TRI_BIEN_HT("PPTINHGV_VTHH"));
                if (_PPTinh == PPTINHGIA_DICH_DANH)//pptgv =5      
                {

                    lblCongGiaVon.Visible = true;
                    txtCongGiaVon.Visible = true;
                }
                else
                {
                    lblCongGiaVon.Visible = false;
                    txtCongGiaVon.Visible = false;
                }
            }
            else
            {
                lblCongGiaVon.Visible = true;
                txtCongGiaVon.Visible = true;
            }
            // The APGIAPXTD flag is read only for PPTINHGIA_BINH_QUAN_LIEN_HOAN; otherwise _ApGia
            // keeps false.
            if (_PPTinh == PPTINHGIA_BINH_QUAN_LIEN_HOAN)
                _ApGia = ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("APGIAPXTD"));

            if (_PPTinh == PPTINHGIA_NSXT || _PPTinh == PPTINHGIA_NTXT)
            {
                this.toolbar.tbbtnRefresh.Visible = true;
            }
            else
                this.toolbar.tbbtnRefresh.Visible = false;

            string strHinhThucSoKT = getDataIFS.GetGIA_TRI_BIEN_HT("DEFA_HINHTHUC_SOKT").ToString();
            // The CTGS panel shows only when the bookkeeping form setting matches this exact text.
            if (strHinhThucSoKT == "Chứng từ ghi sổ")
            {
                pnlCTGS.Visible = true;
            }
            else
            {
                pnlCTGS.Visible = false;
                // With the CTGS panel hidden, the three date and number panels shift horizontally
                // by the difference of right edges. For example, pnlCTGS.Right 800 and
                // pnlNgayHT.Right 600 add 200 to each panel's X.
                int iXmoveLeft = this.pnlCTGS.Right - this.pnlNgayHT.Right;
                this.pnlSoPhieu.Location = new Point(this.pnlSoPhieu.Location.X + iXmoveLeft, this.pnlSoPhieu.Location.Y);
                this.pnlNgayNhapXuat.Location = new Point(this.pnlNgayNhapXuat.Location.X + iXmoveLeft, this.pnlNgayNhapXuat.Location.Y);
                this.pnlNgayHT.Location = new Point(this.pnlNgayHT.Location.X + iXmoveLeft, this.pnlNgayHT.Location.Y);
            }
            #endregion phương pháp tính giá vốn
            #region khởi tạo cấu trúc DatagridView Left từ đầu, customize lại bind thể hiện
            // Binds with key "-1" so the left grid gets its columns before dgrLeft_Format arranges
            // them.
            dgrLeft_Bind(GetCTU_NXHH("-1"));
            dgrLeft_Format();//Tạo ra ban đầu
            #endregion khởi tạo cấu trúc DatagridView Left từ đầu, customize lại bind thể hiện
            #region lưới chi tiết
            DataGridViewButtonColumn nutAnHien = new DataGridViewButtonColumn();
            nutAnHien.Name = "nutAnHien";
            // The button column is inserted at index 0 before the detail grid is bound, so the
            // bound columns follow it.
            this.dgrChiTiet.Columns.Insert(0, nutAnHien);
            this.dgrChiTiet_Bind("-1");
            this.dgrChiTiet_Format();
            #endregion lưới chi tiết
            #region Bind các cbbListView
            // Both warehouse lookups call GetKho separately, so each gets its own table.
            cbbDTPhapNhan.dataTable = getDataIFS.GetDTPhapNhan();
            cbbPTNX.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
            cbbKhoXuat.dataTable = getDataIFS.GetKho();
            cbbKhoNhap.dataTable = getDataIFS.GetKho();
            #endregion

            // Shows the last document number for LoaiCTU.
            txtLAST_CTU.Text = getDataIFS.GetLastSoCTU(LoaiCTU).ToString();
        }
        private void frmCNCT_HH2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an unsaved Add, Edit or Copy prompts; in other modes the form closes with no
            // question.
            if (action == ToolbarClick.Edit || action == ToolbarClick.Add || action == ToolbarClick.Copy)
            {
                DialogResult confirmNotification = IFS2008_Controls.alert.showDialog("Bạn có lưu không?", alertStyle.No_Yes);
                if (confirmNotification == System.Windows.Forms.DialogResult.Yes)
                {
                    // When validation fails the close is cancelled and the form stays in edit mode
                    // so the user can correct the data.
                    if (IsValid() == false)
                    {
                        e.Cancel = true;
                        return;
                    }
                    // When SaveData returns false, the list and go-to button are re-enabled, the
                    // toolbar is reset to Default, the controls are locked again and the close is
                    // cancelled. When it returns true the close goes ahead.
                    if (!SaveData())
                    {
                        #region mở lại control sau khi lưu
                        this.dgrLeft.Enabled = true;
                        this.btnGoTo.Enabled = true;
                        #endregion
                        toolbar_click(ToolbarClick.Default);
                        ControlReadOnly(true);
                        e.Cancel = true;
                    }

                    return;
                }
                // No closes without saving; any other dialog result falls through and cancels the
                // close.
                if (confirmNotification == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }
                e.Cancel = true;
            }
        }
        #endregion frmXuatChuyenKho
        #region toolbar
        void toolbar_click(ToolbarClick e)
        {
            switch (e)
            {
                // Add, Copy and Edit share one layout: only Save and Cancel stay enabled, so
                // navigation, print and delete are blocked until the document is saved or
                // cancelled.
                case ToolbarClick.Add:
                    {
                        toolbar.tbbtnAdd.Enabled = false;
                        toolbar.tbbtnEdit.Enabled = false;
                        toolbar.tbbtnCopy.Enabled = false;
                        toolbar.tbbtnCancel.Enabled = true;
                        toolbar.tbbtnSave.Enabled = true;
                        toolbar.tbbtnDel.Enabled = false;
                        toolbar.tbbtnRefresh.Enabled = false;
                        toolbar.tbbtnPrint.Enabled = false;
                        toolbar.tbbtnSearch.Enabled = false;
                        action = ToolbarClick.Add;
                        break;
                    }
                // Restores the browse layout but leaves action as it was; the caller must set the
                // mode itself.
                case ToolbarClick.Save:
                    {
                        toolbar.tbbtnAdd.Enabled = true;
                        toolbar.tbbtnEdit.Enabled = true;
                        toolbar.tbbtnCopy.Enabled = true;
                        toolbar.tbbtnCancel.Enabled = false;
                        toolbar.tbbtnSave.Enabled = false;
                        toolbar.tbbtnDel.Enabled = true;
                        toolbar.tbbtnRefresh.Enabled = true;
                        toolbar.tbbtnPrint.Enabled = true;
                        toolbar.tbbtnSearch.Enabled = true;
                        break;
                    }
                case ToolbarClick.Cancel:
                    {
                        toolbar.tbbtnAdd.Enabled = true;
                        toolbar.tbbtnEdit.Enabled = true;
                        toolbar.tbbtnCopy.Enabled = true;
                        toolbar.tbbtnCancel.Enabled = false;
                        toolbar.tbbtnSave.Enabled = false;
                        toolbar.tbbtnDel.Enabled = true;
                        toolbar.tbbtnRefresh.Enabled = true;
                        toolbar.tbbtnPrint.Enabled = true;
                        toolbar.tbbtnSearch.Enabled = true;
                        action = ToolbarClick.Default;
                        break;
                    }
                case ToolbarClick.Copy:
                    {
                        toolbar.tbbtnAdd.Enabled = false;
                        toolbar.tbbtnEdit.Enabled = false;
                        toolbar.tbbtnCopy.Enabled = false;
                        toolbar.tbbtnCancel.Enabled = true;
                        toolbar.tbbtnSave.Enabled = true;
                        toolbar.tbbtnDel.Enabled = false;
                        toolbar.tbbtnRefresh.Enabled = false;
                        toolbar.tbbtnPrint.Enabled = false;
                        toolbar.tbbtnSearch.Enabled = false;
                        action = ToolbarClick.Copy;
                        break;
                    }
                case ToolbarClick.Edit:
                    {
                        toolbar.tbbtnAdd.Enabled = false;
                        toolbar.tbbtnEdit.Enabled = false;
                        toolbar.tbbtnCopy.Enabled = false;
                        toolbar.tbbtnCancel.Enabled = true;
                        toolbar.tbbtnSave.Enabled = true;
                        toolbar.tbbtnDel.Enabled = false;
                        toolbar.tbbtnRefresh.Enabled = false;
                        toolbar.tbbtnPrint.Enabled = false;
                        toolbar.tbbtnSearch.Enabled = false;
                        action = ToolbarClick.Edit;
                        break;
                    }
                // Delete changes neither the buttons nor action.
                case ToolbarClick.Delete:
                    break;
                // Default and any other value restore the browse layout and reset action to
                // Default.
                default:
                    toolbar.tbbtnAdd.Enabled = true;
                    toolbar.tbbtnEdit.Enabled = true;
                    toolbar.tbbtnCopy.Enabled = true;
                    toolbar.tbbtnCancel.Enabled = false;
                    toolbar.tbbtnSave.Enabled = false;
                    toolbar.tbbtnDel.Enabled = true;
                    toolbar.tbbtnRefresh.Enabled = true;
                    toolbar.tbbtnPrint.Enabled = true;
                    toolbar.tbbtnSearch.Enabled = true;
                    action = ToolbarClick.Default;
                    break;
            }
        }

        private void toolbar_tbbtnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void toolbar_tbbtnEdit_Click(object sender, EventArgs e)
        {
            // With no documents in the list there is nothing to edit.
            if (this.dgrLeft.Rows.Count == 0) return;
            // Checks whether the period given by the month and year of txtNgayHT is locked for
            // this document type. If it is, the form shows MESSAGE_KHOA_SO_EDIT and stays
            // read-only.
            if (getDataIFS.checkKSKT(txtNgayHT.Date_DatabaseType.Month, txtNgayHT.Date_DatabaseType.Year, this.LoaiCTU))
            {
                IFS2008_Controls.alert.showDialog(MESSAGE_KHOA_SO_EDIT, alertStyle.Warning_Ok);
            }
            else
            {
                (this.dgrChiTiet.DataSource as System.Data.DataTable).AcceptChanges();
                // AcceptChanges runs first, so the copy keeps the current detail values with every
                // row marked Unchanged.
                _dtChiTietTemp = (this.dgrChiTiet.DataSource as System.Data.DataTable).Copy();
                // The issuing warehouse text is kept together with the detail snapshot.
                _maKhoTemp = cbbKhoXuat.Text;
                // The list and go-to button are disabled so the user cannot move to another
                // document while this one is open for editing.
                this.dgrLeft.Enabled = false;
                this.btnGoTo.Enabled = false;
                isUpdate = true;
                // Each edit starts with _deletedPR_KEYs empty.
                _deletedPR_KEYs.Clear();
                toolbar_click(ToolbarClick.Edit);
                ControlReadOnly(false);
                _soPhieuHienTai = txtSoPhieuXuat.Text;
                // Editing starts at the issuing warehouse lookup.
                cbbKhoXuat.Focus();
            }
        }
        #endregion toolbar
        #endregion Hanlde controls events
    }
}
