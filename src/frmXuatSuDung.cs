/*
 * Drives the stock-issue voucher screen for document type "VT6" ('X', issue direction), built on a
 * shared parent form that supplies save, validation, grid binding and toolbar logic. The
 * constructor sizes and labels the controls and wires focus handlers that show help text. Load
 * then creates the data helper, checks the global defaults, reads the pricing method and flags,
 * and binds both grids and the lookup combos. Options can arrive through the form's Tag as
 * "param:key=value;...", and closing while editing asks whether to save first. The filter menu
 * opens or reuses one "frmLocCTU" window for this document type.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.Drawing;
using IFS2008_Controls;
using System.Collections.Generic;

namespace VTHH
{
    public partial class frmXuatSuDung : frmCNCT_VTHH_Parent
    {
        #region Mở menu thống kê
        /// <summary>
        /// data table addd in form
        /// </summary>
        public DataTable DataTableSearch
        {
            // Returns the same table that _dtSearch holds, so a caller and the form share one
            // DataTable and no copy is made here.
            get
            {
                return _dtSearch;
            }
            // Only stores the reference; nothing is rebound, so dgrLeft changes only when
            // SetDataTableSearch is called.
            set
            {
                _dtSearch = value;
            }
        }
        /// <summary>
        /// Cache for the parsed Tag options; it stays null until a Tag with a non-empty "param:"
        /// payload has been parsed once.
        /// </summary>
        private Dictionary<string, string> _params = null;
        /// <summary>
        /// Parses Tag text of the form "param:a=1;b=2" into {a:"1", b:"2"} on first call and reuses
        /// the result afterwards. When Tag is null, lacks the "param:" prefix or has nothing after
        /// the colon, it returns null and does not cache, so the next call reads Tag again.
        /// </summary>
        private Dictionary<string, string> GetParams()
        {
            if (_params == null)
            {
                string strParam = "";
                if (Tag != null && Tag.ToString().StartsWith("param:"))
                {
                    // Keeps everything after the first ':', so "param:x=1" yields "x=1".
                    strParam = Tag.ToString().Substring(Tag.ToString().IndexOf(":") + 1);
                }
                if (strParam.Length == 0)
                    return _params;
                // Each ';'-separated item must contain '=', and keys must not repeat, since
                // Dictionary.Add throws ArgumentException on a duplicate key.
                string[] strParamValue = strParam.Split(';');
                _params = new Dictionary<string, string>();
                foreach (string item in strParamValue)
                {
                    string key = item.Substring(0, item.IndexOf('='));
                    // The value is everything after the first '=', so "a=1=2" gives key "a" and
                    // value "1=2".
                    string value = item.Substring(item.IndexOf('=') + 1);
                    _params.Add(key, value);
                }
            }
            return _params;
        }
        /// <summary>
        /// Returns "" when no options were parsed; otherwise it indexes the dictionary directly, so
        /// a key absent from the Tag throws KeyNotFoundException.
        /// </summary>
        private string GetParams(string strKey)
        {
            Dictionary<string, string> param = GetParams();
            if (param == null)
                return "";
            if (param.Count == 0)
                return "";
            return param[strKey];
        }
        /// <summary>
        /// phu thuoc vao loai ctu de truyen qua
        /// </summary>
        public string LoaiCTU{
            // Fixed document type; the same "VT6" is also passed to frmLocCTU in miFilter_Click
            // and used in Load to fetch the last document number.
            get{
                return "VT6";
            }
        }
        /// <summary>
        /// phu thuoc vao loai ctu de truyen qua
        /// </summary>
        private char NHAP_XUAT{
            // Returns _NhapXuat, which the constructor sets to 'X' before any other code can read
            // it.
            get{
                return _NhapXuat;
            }
        }
        /// <summary>
        /// Gán bảng tìm kiếm
        /// </summary>
        /// <param name="tblFiltered">Bảng tìm kiếm</param>
        public void SetDataTableSearch(DataTable tblFiltered)
        {
            // Removes the first column from the caller's own table before binding, so the passed
            // table is changed in place and must have at least one column.
            tblFiltered.Columns.RemoveAt(0);
            dgrLeft_Bind(tblFiltered);
        }
        #endregion

        /// <summary>
        /// Loaded in Load from the system setting SUDUNG_DUYET_CTU and false until then.
        /// </summary>
        bool SUDUNG_DUYET_CTU = false;
        const bool DA_DUYET = false;

        /// <summary>
        /// Pricing-method codes compared with _PPTinh in Load: method 2 enables reading APGIAPXTD,
        /// and methods 3 and 4 show the "Áp giá" toolbar button.
        /// </summary>
        const int PPTINHGIA_DICH_DANH = 5;
        const int PPTINHGIA_BINH_QUAN_LIEN_HOAN = 2;
        const int PPTINHGIA_NTXT = 3;
        const int PPTINHGIA_NSXT = 4;
        /// <summary>
        /// Group code that filters the cbbPTNX list in Load.
        /// </summary>
        const string MA_NPTNX = "XS";

        /// <summary>
        /// Current toolbar mode; FormClosing prompts to save only while this is Edit, Add or Copy.
        /// </summary>
        ToolbarClick action = ToolbarClick.Default;

        object ctnxKey;
        IFS2008_Controls.IFS2008_Label lblDonViTinhGoc = new IFS2008_Controls.IFS2008_Label();
        
        bool isUpdate = false;

        private bool _isBindingSource = false;

        /// <summary>
        /// Connection, transaction and data helper are null until assigned; getDataIFS is created
        /// in Load, so anything that uses it, such as MA_LOAIKHOAN_DEFAULT, must run after Load.
        /// </summary>
        Npgsql.NpgsqlConnection connection;
        Npgsql.NpgsqlTransaction transaction;
        IFS.Data.GetDataIFS getDataIFS;

        Hashtable _htbCTU_NXHH = null;
        DataTable _dtSearch = null;

        int _intCurrentRowIndex = -1;
        int _intCurrentColumnIndex = -1;
        /// <summary>
        /// Starts at 1, so an amount multiplied by this rate stays unchanged until a real rate is
        /// set.
        /// </summary>
        decimal _tyGiaTT = 1;
        char _NhapXuat = ' ';

        string _soPhieuHienTai = "-1";

        /// <summary>
        /// _ChungPPT decides whether _PPTinh is read from settings in Load; if it is false, _PPTinh
        /// stays -1 and matches none of the pricing-method codes.
        /// </summary>
        bool _ChungPPT = true;
        int _PPTinh = -1;
        bool _ApGia = false;
        /// <summary>
        /// Declared without a value, so it stays null unless assigned elsewhere.
        /// </summary>
        Dictionary<string, string> _cotSoTienDinhKhoan;

        IFS2008_Controls.IFS2008_cbbListview _cboDVT = null;
        IFS2008_Controls.IFS2008_cbbListview _cboDM_THUE = null;
        IFS2008_Controls.IFS2008_cbbListview _cboGiaDichDanh = null;
        IFS2008_Controls.IFS2008_cbbListview _cboDTTH = null;
        string _MASO_VAT = "";

        /// <summary>
        /// Created empty here so the legal-entity table and sorted list are never null.
        /// </summary>
        DataTable m_tbDTPN = new DataTable();
        SortedList m_stListDTPN = new SortedList();

        /// <summary>
        /// Builds the layout before Load runs: it adds the extra unit label, adapts sizes to the
        /// screen width, sets up the toolbar, number formats and help handlers, and relabels the
        /// shared controls for an issue voucher.
        /// </summary>
        public frmXuatSuDung()
        {
            InitializeComponent();

            lblDonViTinhGoc.Text = "";
            pnlBottomRight.Controls.Add(lblDonViTinhGoc);

            // On screens narrower than 1000 px the controls shrink; integer arithmetic truncates,
            // so a width of 201 becomes 201*3/4 = 150.
            if (Screen.PrimaryScreen.Bounds.Width < 1000)
            {
                this.MinimumSize = new Size(700, 400);

                cbbKho.Width = cbbKho.Width * 3 / 4;
                cbbKho.widthTextbox = cbbKho.widthTextbox / 2;
                cbbDTPhapNhan.Width = cbbDTPhapNhan.Width * 3 / 4;
                cbbDTPhapNhan.widthTextbox = cbbDTPhapNhan.widthTextbox * 3 / 4;
                cbbPTNX.Width = cbbPTNX.Width * 3 / 4;
                cbbPTNX.widthTextbox = cbbPTNX.widthTextbox * 3 / 4;
                txtDienGiai.Width = txtDienGiai.Width * 3 / 5;

                toolbar.tbbtnExit.Width = toolbar.tbbtnExit.Width * 3 / 4;
                toolbar.tbbtnPrint.Width = toolbar.tbbtnPrint.Width * 3 / 4;
                toolbar.tbbtnDel.Width = toolbar.tbbtnDel.Width * 3 / 4;
                toolbar.tbbtnSave.Width = toolbar.tbbtnSave.Width * 3 / 4;
                toolbar.tbbtnEdit.Width = toolbar.tbbtnEdit.Width * 3 / 4;
                toolbar.tbbtnRefresh.Width = toolbar.tbbtnRefresh.Width * 3 / 4;

                dgrChiTiet.Height = dgrChiTiet.Height * 3 / 4;
                // After the detail grid is shortened, the bottom panel is moved to one pixel below
                // its new bottom edge so no gap is left.
                pnlBottomRight.Location = new Point(5, dgrChiTiet.Bottom + 1);
                lblHelp.BringToFront();
            }
            else
            {
                // On wider screens the three lookup combos are widened by a fixed 50 or 60 px
                // instead.
                cbbKho.Width = cbbKho.Width + 50;
                cbbDTPhapNhan.Width = cbbDTPhapNhan.Width + 60;
                cbbPTNX.Width = cbbPTNX.Width + 60;
            }

            // Links the go-to navigator to the header grid so moving through records follows
            // dgrLeft.
            btnGoTo.referDgr(ref dgrLeft);

            // The refresh button is hidden and renamed "Áp giá" here; Load shows it again only for
            // pricing methods 3 and 4.
            toolbar.tbbtnRefresh.Visible = false;
            toolbar.sepaRefresh.Visible = false;
            toolbar.tbbtnRefresh.Text = "Áp giá";
            toolbar.tbbtnRefresh.Image = VTHH.Properties.Resources.calculator;

            // Fixes the issue direction used by NHAP_XUAT; no other line in this form changes it.
            _NhapXuat = 'X';

            txtTyGiaHT.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.Decimal;
            txtTyGiaTT.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.Decimal;

            // All total boxes use the currency format with two decimal places, so they display
            // amounts such as 1234.50.
            txtTongTienHang.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongTienHang.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.Currency;
            txtTongChietKhau.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongChietKhau.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.Currency;
            txtTongThue.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongThue.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.Currency;
            txtTongChiPhi.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongChiPhi.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.Currency;
            txtTongCong.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongCong.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.Currency;
            txtTongThueNK.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongThueNK.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.Currency;
            txtTongThueTTDB.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongThueTTDB.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.Currency;

            lblSoLuongTon.Text = "";
            lblHelp.Text = "";
            lblMaHang.Text = "";
            lblTonSoLuong.Text = "";
            lblTenVTU.Text = "";

            // The same gotFocusHandler delegate type serves both got-focus and lost-focus
            // callbacks; the two handlers only show or clear lblHelp.
            cbbDTPhapNhan.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbbDTPhapNhan.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            cbbPTNX.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbbPTNX.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            cbbKho.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbbKho.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            cbbMaNTE.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbbMaNTE.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);

            txtSoCTGS.GotFocus += new EventHandler(txtSoCTGS_GotFocus);
            txtSoCTGS.LostFocus += new EventHandler(txtSoCTGS_LostFocus);

            // Wires the invoice-template code box with six options, then names the lookup form and
            // the F9 key that opens it.
            SetEventForTextBoxMa(txtMA_MAUHDON, true, true, true, true, true, true);
            txtMA_MAUHDON.FormName = "frmDM_MAUHDON";
            txtMA_MAUHDON.keyNameOpenForm = "F9";

            SetEventForCbb();

            lblKho.Text = "Kho xuất";
            lblNgayNhapXuat.Text = "Ngày xuất";
            lblSoPhieu.Text = "Số P.Xuất";
            chkXuatNhapKhau.Text = "Xuất khẩu";

            // The list may not exist yet, so it is created before THANH_TIEN is added to the
            // columns excluded from header setup.
            if (dgrChiTiet.arrColNotSetHeader == null)
            {
                dgrChiTiet.arrColNotSetHeader = new ArrayList();
            }
            dgrChiTiet.arrColNotSetHeader.Add("THANH_TIEN");

            txtNgayNhapXuat.LostFocus += new EventHandler(txtNgayNhapXuat_LostFocus);
        }

        #region [ BEGIN HÀM SETCONTROLEVENT CHO TOÀN BỘ FORM ]

        /// <summary>
        /// Shows the same F3/F9 hint as the combos while the ledger-voucher number box has focus.
        /// </summary>
        private void txtSoCTGS_GotFocus(object sender, EventArgs e)
        {
            lblHelp.Text = MESSAGE_HELP_CBBLISTVIEWLABEL;
        }

        /// <summary>
        /// Ẩn lbl trợ giúp khi user rời khỏi ô số CTGS
        /// </summary>
        /// <param name="sender"></param>
        private void txtSoCTGS_LostFocus(object sender, EventArgs e)
        {
            lblHelp.Text = "";
        }

        /// <summary>
        /// Ẩn lbl trợ giúp khi user rời khỏi cbb
        /// </summary>
        /// <param name="sender"></param>
        private void cbbListViewLabel_LostFocus(object sender)
        {
            lblHelp.Text = "";

            // Names are compared instead of references, so any control named like cbbKho gets the
            // same treatment.
            if ((sender as Control).Name == cbbKho.Name)
                (sender as Control).SendToBack();
        }

        /// <summary>
        /// Hiện lbl trợ giúp khi user đụng vào cbb
        /// </summary>
        /// <param name="sender"></param>
        private void cbbListViewLabel_GotFocus(object sender)
        {
            lblHelp.Text = MESSAGE_HELP_CBBLISTVIEWLABEL;

            if ((sender as Control).Name == cbbKho.Name)
                (sender as Control).SendToBack();
        }

        /// <summary>
        /// Ẩn lbl trợ giúp khi user rời khỏi (cbbListView_TimKiem)
        /// </summary>
        /// <param name="sender"></param>
        private void cbbListView_TimKiem_LostFocus(object sender)
        {
            lblHelp.Text = "";
        }

        /// <summary>
        /// Hiện lbl trợ giúp khi user đụng vào (cbbListView_TimKiem)
        /// </summary>
        /// <param name="sender"></param>
        private void cbbListView_TimKiem_GotFocus(object sender)
        {
            lblHelp.Text = MESSAGE_HELP_TIMKIEM;
        }
        #endregion [ END HÀM SETCONTROLEVENT CHO TOÀN BỘ FORM ]

        #region [ In phiếu xuất kho ]

        
        /// <summary>
        /// In phiếu xuất kho
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void miInBX_Click(object sender, EventArgs e)
        {
            InPhieu();
        }

        /// <summary>
        /// Searches every MDI child for a form named "frmLocCTU"; if several exist, each is
        /// activated and the last one found receives the filter call. Otherwise a new one is opened
        /// as a sibling MDI child. Either way it is told to filter for "frmXuatSuDung" and type
        /// "VT6". This form must have an MdiParent.
        /// </summary>
        private void miFilter_Click(object sender, EventArgs e)
        {
            Form frmLoc = null;
            foreach (Form item in this.MdiParent.MdiChildren)
            {
                if (item.Name.Equals("frmLocCTU"))
                {
                    frmLoc = item;
                    item.Activate();
                }
            }
            if (frmLoc == null)
            {
                frmLocCTU frm = new frmLocCTU();
                frm.MdiParent = this.MdiParent;
                frm.Show();
                frm.btnFilterFromForm("frmXuatSuDung", "VT6");
            }
            else
            {
                (frmLoc as frmLocCTU).btnFilterFromForm("frmXuatSuDung", "VT6");
            }
        }
        #endregion

        #region [ BEGIN PROPERTIES ]

        /// <summary>
        /// Reads the global default straight from the shared settings table; Load replaces the
        /// value with "" when it is not found in DM_NVON.
        /// </summary>
        private string MA_NVON_DEFAULT
        {
            get
            {
                return IFS2008_Controls.frmParent.m_htBienht["DEFA_NGUONVON"].ToString();
            }
        }
        private string MA_CHUONG_DEFAULT
        {
            get
            {
                return IFS2008_Controls.frmParent.m_htBienht["DEFA_MACHUONG"].ToString();
            }
        }
        /// <summary>
        /// Converts the stored default loan code through getDataIFS, so it can be used only after
        /// Load has created the helper.
        /// </summary>
        private string MA_LOAIKHOAN_DEFAULT
        {
            get
            {
                string strMaLoai = IFS2008_Controls.frmParent.m_htBienht["DEFA_MALOAIKHOAN"].ToString();
                return getDataIFS.GetLoaiChamKhoan(strMaLoai);
            }
        }

        /// <summary>
        /// Treated as true when the setting key is absent; the two flags below follow the same
        /// rule.
        /// </summary>
        private bool SUDUNG_CLK
        {
            get
            {
                if (IFS2008_Controls.frmParent.m_htBienht.ContainsKey("SUDUNG_CLK"))
                    return IFS.ConvertIFS.ToBoolean(IFS2008_Controls.frmParent.m_htBienht["SUDUNG_CLK"].ToString());
                else
                    return true;
            }
        }

        private bool SUDUNG_PBAN
        {
            get
            {
                if (IFS2008_Controls.frmParent.m_htBienht.ContainsKey("SUDUNG_PHONGBAN"))
                    return IFS.ConvertIFS.ToBoolean(IFS2008_Controls.frmParent.m_htBienht["SUDUNG_PHONGBAN"].ToString());
                else
                    return true;
            }
        }

        private bool SUDUNG_DINHKHOAN_DONGTHOI
        {
            get
            {
                if (IFS2008_Controls.frmParent.m_htBienht.ContainsKey("SUDUNG_DINHKHOAN_DONGTHOI"))
                    return IFS.ConvertIFS.ToBoolean(IFS2008_Controls.frmParent.m_htBienht["SUDUNG_DINHKHOAN_DONGTHOI"].ToString());
                else
                    return true;
            }
        }

        #endregion [ END PROPERTIES ]

        #region [ BEGIN FORM EVENT ]
        /// <summary>
        /// Runs once at startup and its order matters: the data helper is created first, the global
        /// defaults are checked against their catalog tables, the pricing settings are read, the
        /// layout is adjusted, and only then are the grids and combos bound.
        /// </summary>
        private void frmXuatSuDung_Load(object sender, EventArgs e)
        {
            action = ToolbarClick.Default;

            // Starts in read-only mode with the Default action, so nothing can be edited until a
            // toolbar action changes the mode.
            ControlReadOnly(true);
            txtUSERS__USER_NAME.Text = IFS2008_Controls.frmParent.m_strUser;


            getDataIFS = new IFS.Data.GetDataIFS(m_getData, m_updateData);

            // A default code missing from its catalog is set to "" in the shared table, so later
            // reads of the matching property return "" and not a code that does not exist.
            if (!getDataIFS.IsExits("DM_NVON", "MA_NVON", IFS2008_Controls.frmParent.m_htBienht["DEFA_NGUONVON"].ToString()))
            {
                IFS2008_Controls.frmParent.m_htBienht["DEFA_NGUONVON"] = "";
            }
            if (!getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", IFS2008_Controls.frmParent.m_htBienht["DEFA_MACHUONG"].ToString()))
            {
                IFS2008_Controls.frmParent.m_htBienht["DEFA_MACHUONG"] = "";
            }
            if (!getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", IFS2008_Controls.frmParent.m_htBienht["DEFA_MALOAIKHOAN"].ToString()))
            {
                IFS2008_Controls.frmParent.m_htBienht["DEFA_MALOAIKHOAN"] = "";
            }

            SUDUNG_DUYET_CTU = IFS.ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("SUDUNG_DUYET_CTU"));
                        
            _ChungPPT = IFS.ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("DEFAULT_PPT"));
            if (_ChungPPT)
            {
                // Pricing method is read only when the shared-method flag is true; example:
                // PPTINHGV_VTHH = 3 shows the "Áp giá" button below.
                _PPTinh = IFS.ConvertIFS.ToInt32(getDataIFS.GetGIA_TRI_BIEN_HT("PPTINHGV_VTHH"));
            }


            if (_PPTinh == PPTINHGIA_BINH_QUAN_LIEN_HOAN)
            {
                // The APGIAPXTD flag is read only for method 2; for other methods _ApGia stays
                // false.
                _ApGia = IFS.ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("APGIAPXTD"));
            }

            if (_PPTinh == PPTINHGIA_NSXT || _PPTinh == PPTINHGIA_NTXT)
            {
                toolbar.tbbtnRefresh.Visible = true;
            }
            else
            {
                toolbar.tbbtnRefresh.Visible = false;
            }

            // The ledger-voucher panel is shown only when the bookkeeping form setting equals
            // "Chứng từ ghi sổ" exactly.
            if (getDataIFS.GetGIA_TRI_BIEN_HT("DEFA_HINHTHUC_SOKT").ToString() == "Chứng từ ghi sổ")
            {
                pnlCTGS.Visible = true;
            }
            else
            {
                pnlCTGS.Visible = false;

                // When the panel is hidden, three date and number panels shift right by the gap
                // between its right edge and pnlNgayHT's right edge, so they take its space.
                int intOffset = pnlCTGS.Right - pnlNgayHT.Right;

                pnlSoPhieu.Location = new Point(pnlSoPhieu.Location.X + intOffset, pnlSoPhieu.Location.Y);
                pnlNgayNhapXuat.Location = new Point(pnlNgayNhapXuat.Location.X + intOffset, pnlNgayNhapXuat.Location.Y);
                pnlNgayHT.Location = new Point(pnlNgayHT.Location.X + intOffset, pnlNgayHT.Location.Y);
                
            }

            // Header grid is bound with key "-1" and formatted only after binding, so the format
            // applies to the bound columns.
            dgrLeft_Bind(GetCTU_NXHH("-1"));
            dgrLeft_Format();

            // The button column is inserted at index 0 before dgrChiTiet_Bind, so all bound detail
            // columns come after it.
            System.Windows.Forms.DataGridViewButtonColumn nutButton = new System.Windows.Forms.DataGridViewButtonColumn();
            nutButton.Name = "nutAnHien";
            dgrChiTiet.Columns.Insert(0, nutButton);

            dgrChiTiet_Bind("-1");
            dgrChiTiet_Format();

            //Bind dữ liệu vào các combobox
            cbbMaNTE.dataTable = getDataIFS.GetNgoaiTe();
            cbbDTPhapNhan.dataTable = getDataIFS.GetDTPhapNhan();
            // Issue methods are limited to group MA_NPTNX ("XS").
            cbbPTNX.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
            cbbKho.dataTable = getDataIFS.GetKho();

            // Shows the last document number stored for type "VT6".
            txtLAST_CTU.Text = getDataIFS.GetLastSoCTU(LoaiCTU).ToString();
        }

        /// <summary>
        /// Only Edit, Add and Copy modes prompt. Yes validates and saves: invalid input or a failed
        /// save keeps the form open, and a failed save also returns the screen to read-only Default
        /// mode. No closes without saving, and Cancel keeps the form open.
        /// </summary>
        private void frmCNCT_HH2_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (action == ToolbarClick.Edit || action == ToolbarClick.Add || action == ToolbarClick.Copy)
            {
                DialogResult result = IFS2008_Controls.alert.showDialog("Bạn có lưu không?", alertStyle.Question_Yes_No_Cancel);
                if (result == DialogResult.Yes)
                {
                    //Kiểm tra dữ liệu nhập vào có hợp lệ hay không.
                    if (!IsValid())
                    {
                        // Setting Cancel stops the close, so the user can correct the input.
                        e.Cancel = true;
                        return;
                    }

                    if (SaveData())
                    {
                        return;
                    }
                    else
                    {
                        // After a failed save, navigation and the header grid are enabled again
                        // and the toolbar goes back to Default before the close is cancelled.
                        dgrLeft.Enabled = true;
                        btnGoTo.Enabled = true;
                        toolbar_click(ToolbarClick.Default);
                        ControlReadOnly(true);
                        e.Cancel = true;
                    }
                }
                else if (result == DialogResult.No)
                {
                    return;
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }
        }
        #endregion [ END FORM EVENT ]

        #region [ BEGIN CÁC PHƯƠNG THỨC CHUNG VÀ BIẾN CỦA FORM ]       
        /// <summary>
        /// Starts true.
        /// </summary>
        bool hande_CellValueChanged_CbbTK_NO_CO = true;
        #endregion [ END CÁC PHƯƠNG THỨC CHUNG VÀ BIẾN CỦA FORM ]

        #region[ CÁC HẰNG GIÁ TRỊ ]
        /// <summary>
        /// Help texts shown in lblHelp; the combo and text-box hints are identical.
        /// </summary>
        const string MESSAGE_HELP_CBBLISTVIEWLABEL = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        const string MESSAGE_HELP_TEXTBOX = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        const string MESSAGE_HELP_TIMKIEM = "F3 để mở Form tìm kiếm";
        const string MESSAGE_NUMBEROVERFLOW = "Số lượng hoặc đơn giá nhập quá lớn. Làm ơn nhập lại.";
        const string MESSAGE_CONFIRM_DELETE = "Bạn có muốn xóa chứng từ này không?";
        const string MESSAGE_CONFIRM_SAVE = "Bạn có muốn lưu không?";
        const string MESSAGE_KHOA_SO_EDIT = "Đã khóa sổ kế toán bạn không được phép sửa đổi chứng từ.";
        const string MESSAGE_KHOA_SO_DELETE = "Đã khóa sổ kế toán bạn không được phép xóa chứng từ.";
        const string MESSAGE_KHOA_SO_SAVE = "Đã khóa sổ kế toán bạn không được phép lưu chứng từ.";
        #endregion [ END CÁC HẰNG GIÁ TRỊ ]

        /// <summary>
        /// Starts null and false.
        /// </summary>
        object _currentCellValue = null;
        bool rowUpdate = false;

        /// <summary>
        /// The three key values start at -1.
        /// </summary>
        int intKeyHDON_NX_Update = -1;
        int intKeyHDON_NX = -1;
        int intKeySLGOC = -1;
        #region [ BIẾN TÀI KHOẢN HÀNG HÓA ]
        /// <summary>
        /// Bảng data TaiKhoan
        /// </summary>
        DataTable _dtDM_HHOA_TK;

        /// <summary>
        /// Biến lưu giá trị IFS2008_TextBox được bấm F9
        /// </summary>
        IFS2008_Controls.IFS2008_TextBox m_txtMAcurrent = null;
        #endregion

        #region[ BIẾN CHỨNG TỪ GHI SỔ ]
        /// <summary>
        /// Ledger-voucher table and temporary holder; both start null.
        /// </summary>
        DataTable dtTableCTGS;
        object objTemp;
        #endregion [ BIẾN CHỨNG TỪ GHI SỔ ]

        DataTable dtDM_DTPN;

        public Form frmParentDM;

        #region [ CONTROLS ]
        /// <summary>
        /// Designer-created controls; InitializeComponent assigns them, so they are null until the
        /// constructor has called it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private IFS2008_Controls.IFS2008_SplitContainer ifS2008_SplitContainer1;
        private IFS2008_Controls.IFS2008_TextBox txtUSERS__USER_NAME;
        private IFS2008_Controls.IFS2008_TextBox txtLAST_CTU;
        private IFS2008_Controls.IFS2008_btnGoTo btnGoTo;
        private IFS2008_Controls.IFS2008_DataGridView dgrLeft;
        private IFS2008_Controls.IFS2008_Label lblUSERS__USER_NAME;
        private IFS2008_Controls.IFS2008_Label lblLAST_CTU;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label12;
        private IFS2008_Controls.IFS2008_cbbListview_Label cbbLoaiCT;
        private IFS2008_Controls.IFS2008_ToolStrip_Standard toolbar;
        private IFS2008_Controls.IFS2008_DataGridView dgrChiTiet;
        private IFS2008_Controls.IFS2008_TextBoxNumberUnderline txtTyGiaTT;
        private IFS2008_Controls.IFS2008_TextBoxNumberUnderline txtTyGiaHT;
        private IFS2008_Controls.IFS2008_cbbListview cbbMaNTE;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label4;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label10;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label3;
        private IFS2008_Controls.IFS2008_CheckBox chkXuatNhapKhau;
        private IFS2008_Controls.IFS2008_ButtonText btnDelete;
        private IFS2008_Controls.IFS2008_ButtonText btnAdd;
        private IFS2008_Controls.IFS2008_Label lblSoLuongTon;
        private IFS2008_Controls.IFS2008_Label lblHelp;
        private IFS2008_Controls.IFS2008_CheckBox chkNgoaiTe;
        private IFS2008_Controls.IFS2008_Panel pnlTTHoaDon;
        private IFS2008_Controls.IFS2008_Panel ifS2008_Panel1;
        private IFS2008_Controls.IFS2008_TextBox txtSoHoaDon;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label11;
        private IFS2008_Controls.IFS2008_Panel ifS2008_Panel10;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label17;
        private IFS2008_Controls.IFS2008_DateTextBox txtNgayHoaDon;
        private IFS2008_Controls.IFS2008_Panel ifS2008_Panel11;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label18;
        private IFS2008_Controls.IFS2008_TextBox txtSoSerieVAT;
        private IFS2008_Controls.IFS2008_CheckBox chkTTHoaDon;
        private IFS2008_Controls.IFS2008_Label lblKho;
        private IFS2008_Controls.IFS2008_Panel pnlCTGS;
        private IFS2008_Controls.IFS2008_DateTextBox txtNgayCTGS;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label19;
        private IFS2008_Controls.IFS2008_TextBox txtSoCTGS;
        private IFS2008_Controls.IFS2008_cbbListview_Label cbbPTNX;
        private IFS2008_Controls.IFS2008_cbbListview_Label cbbDTPhapNhan;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label20;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label2;
        private IFS2008_Controls.IFS2008_Panel pnlNgayHT;
        private IFS2008_Controls.IFS2008_DateTextBox txtNgayHT;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label21;
        private IFS2008_Controls.IFS2008_Panel pnlSoPhieu;
        private IFS2008_Controls.IFS2008_Label lblSoPhieu;
        private IFS2008_Controls.IFS2008_TextBox txtSoPhieuXuat;
        private IFS2008_Controls.IFS2008_Panel pnlNgayNhapXuat;
        private IFS2008_Controls.IFS2008_DateTextBox txtNgayNhapXuat;
        private IFS2008_Controls.IFS2008_Label lblNgayNhapXuat;
        private IFS2008_Controls.IFS2008_TextBox txtDienGiai;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label8;
        private IFS2008_Controls.IFS2008_cbbListview_Label cbbKho;
        private IFS2008_Controls.IFS2008_Panel pnlBottomRight;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label1;
        private IFS2008_Controls.IFS2008_Label lblMaHang;
        private IFS2008_Controls.IFS2008_Label lblTonSoLuong;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label6;
        private IFS2008_Controls.IFS2008_TextBoxNumberUnderline txtTongTienHang;
        private IFS2008_Controls.IFS2008_Label lblTongTienHang;
        private IFS2008_Controls.IFS2008_Label lblChiPhi;
        private IFS2008_Controls.IFS2008_Label lblTongChietKhau;
        private IFS2008_Controls.IFS2008_Label lblTongCong;
        private IFS2008_Controls.IFS2008_Label lblTongThueVAT;
        private IFS2008_Controls.IFS2008_TextBoxNumberUnderline txtTongChietKhau;
        private IFS2008_Controls.IFS2008_TextBoxNumberUnderline txtTongThue;
        private IFS2008_Controls.IFS2008_TextBoxNumberUnderline txtTongChiPhi;
        private IFS2008_Controls.IFS2008_TextBoxNumberUnderline txtTongThueTTDB;
        private IFS2008_Controls.IFS2008_TextBoxNumberUnderline txtTongCong;
        private IFS2008_Controls.IFS2008_Label lblThueTTDB;
        private IFS2008_Controls.IFS2008_Label lblThueNK;
        private IFS2008_Controls.IFS2008_TextBoxNumberUnderline txtTongThueNK;
        private IFS2008_Controls.IFS2008_Label lblTenVTU;
        private IFS2008_Controls.IFS2008_Label lbl1;
        private IFS2008_Controls.IFS2008_CheckBox chkSUAGIAVON;
        private IFS2008_Controls.IFS2008_Panel ifS2008_Panel2;
        private IFS2008_Controls.IFS2008_TextBox txtMA_MAUHDON;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label7;
        #endregion [ CONTROLS ]
    }
}
