/*
 * Drives a stock-issue voucher form of type "VT5": the constructor sets the direction to 'X',
 * relabels the warehouse, date and number fields for issuing, sizes the layout to the screen width
 * and wires focus help text on the lookup controls. On Load the form builds the shared getDataIFS
 * helper, clears any default source, chapter or item code that no longer exists, and reads system
 * settings that pick the costing method and whether the journal-voucher panel is shown. It then
 * binds the voucher list and the detail grid and fills the lookup combos. The inherited settings
 * table m_htBienht backs the default-code properties, and GetParams lazily parses options passed
 * through the form's Tag. On closing while in add, edit or copy mode, the user is asked whether to
 * save, and the close is cancelled when the data is invalid or the save does not succeed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using System.Collections;

using IFS2008_DataAccess;
using IFS2008_Controls;

using IFS;
using IFS.Data;

using CrystalDecisions.CrystalReports.Engine;
using System.Data.OleDb;
using Npgsql;
using VTHH.Properties;

namespace VTHH
{
    public partial class frmXuatKhac : frmCNCT_VTHH_Parent
    {

        /// <summary>
        /// Set during Load from the SUDUNG_DUYET_CTU system variable, converted to a boolean.
        /// </summary>
        bool SUDUNG_DUYET_CTU;

        /// <summary>
        /// Current toolbar mode. Load sets it to Default, and FormClosing only prompts to save when
        /// it is Edit, Add or Copy.
        /// </summary>
        ToolbarClick action;
        

        /// <summary>
        /// Key of the current record (id).
        /// </summary>
        object CtnxId;

        bool isUpdate;
        bool _isBindingSource;
        
        private Npgsql.NpgsqlConnection connection;
        private Npgsql.NpgsqlTransaction transaction;

        /// <summary>
        /// Built in Load from the inherited data objects. MA_LOAIKHOAN_DEFAULT calls through it, so
        /// that property must not be read before Load has run.
        /// </summary>
        private IFS.Data.GetDataIFS getDataIFS;

        System.Collections.Hashtable ctuNxhhHashtable;

        /// <summary>
        /// Backing store for the public DataTableSearch property.
        /// </summary>
        System.Data.DataTable _dtSearch;
        /// <summary>
        /// Filled once by GetParams() from the Tag text. It stays null while the Tag is null or
        /// carries no "param:" payload, so parsing is retried on later calls.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> _params;

        private int _intCurrentRowIndex;
        private int _intCurrentColumnIndex;

        

        private decimal _tyGiaTT;

        /// <summary>
        /// Only assigned in Load when the costing method equals PPTINHGIA_BINH_QUAN_LIEN_HOAN.
        /// Otherwise it keeps the default false.
        /// </summary>
        private bool applyCostPrice;

        

        IFS2008_cbbListview _cboDVT;
        IFS2008_cbbListview _cboDM_THUE;
        IFS2008_cbbListview _cboGiaDichDanh;
        IFS2008_cbbListview _cboDTTH;

        System.Collections.Generic.Dictionary<string, string> _cotSoTienDinhKhoan;

        bool hande_CellValueChanged_CbbTK_NO_CO;

        private const bool DA_DUYET = false;

        //phương pháp tính giá
        private const int PPTINHGIA_DICH_DANH = 5;
        /// <summary>
        /// Costing-method codes compared with _PPTinh in Load. Codes 3 and 4 make the relabelled
        /// "Áp giá" toolbar button visible.
        /// </summary>
        private const int PPTINHGIA_BINH_QUAN_LIEN_HOAN = 2;
        private const int PPTINHGIA_NTXT = 3;
        private const int PPTINHGIA_NSXT = 4;

        /// <summary>
        /// Group code passed to GetDM_PTNX_ByNhom, so cbbPTNX only lists entries of this group.
        /// </summary>
        private const string MA_NPTNX = "XK";

        /// <summary>
        /// Help strings written into lblHelp while a lookup control or search box has focus, and
        /// cleared on focus loss.
        /// </summary>
        private const string MESSAGE_HELP_CBBLISTVIEWLABEL = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        private const string MESSAGE_HELP_TEXTBOX = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        private const string MESSAGE_HELP_TIMKIEM = "F3 để mở Form tìm kiếm";
        private const string MESSAGE_NUMBEROVERFLOW = "Số lượng hoặc đơn giá nhập quá lớn. Làm ơn nhập lại.";
        private const string MESSAGE_CONFIRM_DELETE = "Bạn có muốn xóa chứng từ này không?";
        private const string MESSAGE_CONFIRM_SAVE = "Bạn có muốn lưu không?";
        private const string MESSAGE_KHOA_SO_EDIT = "Đã khóa sổ kế toán bạn không được phép sửa đổi chứng từ.";
        private const string MESSAGE_KHOA_SO_DELETE = "Đã khóa sổ kế toán bạn không được phép xóa chứng từ.";
        private const string MESSAGE_KHOA_SO_SAVE = "Đã khóa sổ kế toán bạn không được phép lưu chứng từ.";

        private object _currentCellValue;
        private bool rowUpdate;
        private int intKeyHDON_NX_Update;
        private int intKeyHDON_NX;
        private int intKeySLGOC;

        /// <summary>
        /// Stays ' ' until the constructor sets it to 'X'. It is read back through NHAP_XUAT.
        /// </summary>
        private char _NhapXuat = ' ';

        /// <summary>
        /// Returns the default source code from the settings table. Load blanks it to "" when the
        /// code is not found in DM_NVON, so after Load it is either an existing code or empty.
        /// </summary>
        private string MA_NVON_DEFAULT
        {
            get
            {
                return m_htBienht["DEFA_NGUONVON"].ToString();
            }
        }
        /// <summary>
        /// Same pattern as MA_NVON_DEFAULT, checked against DM_CHUONG in Load.
        /// </summary>
        private string MA_CHUONG_DEFAULT
        {
            get
            {
                return m_htBienht["DEFA_MACHUONG"].ToString();
            }
        }
        /// <summary>
        /// Unlike the other defaults, this one maps the stored code through
        /// getDataIFS.GetLoaiChamKhoan rather than returning it directly.
        /// </summary>
        private string MA_LOAIKHOAN_DEFAULT
        {
            get
            {
                string LOAI_KHOAN = m_htBienht["DEFA_MALOAIKHOAN"].ToString();
                return getDataIFS.GetLoaiChamKhoan(LOAI_KHOAN);
            }
        }
        
        /// <summary>
        /// Returns true when the SUDUNG_CLK key is absent. Otherwise it converts the stored string,
        /// so only an explicit setting can turn the feature off.
        /// </summary>
        private bool SUDUNG_CLK
        {
            get
            {
                if (m_htBienht.ContainsKey("SUDUNG_CLK"))
                {
                    return IFS.ConvertIFS.ToBoolean(m_htBienht["SUDUNG_CLK"].ToString());
                }
                return true;
            }

        }

        /// <summary>
        /// Same default-to-true rule as SUDUNG_CLK, keyed on SUDUNG_PHONGBAN.
        /// </summary>
        private bool SUDUNG_PBAN
        {
            get
            {
                if (m_htBienht.ContainsKey("SUDUNG_PHONGBAN"))
                {
                    return IFS.ConvertIFS.ToBoolean(m_htBienht["SUDUNG_PHONGBAN"].ToString());
                }
                return true;
            }

        }

        /// <summary>
        /// Same default-to-true rule, keyed on SUDUNG_DINHKHOAN_DONGTHOI.
        /// </summary>
        private bool SUDUNG_DINHKHOAN_DONGTHOI
        {
            get
            {
                if (m_htBienht.ContainsKey("SUDUNG_DINHKHOAN_DONGTHOI"))
                {
                    return IFS.ConvertIFS.ToBoolean(m_htBienht["SUDUNG_DINHKHOAN_DONGTHOI"].ToString());
                }
                return true;
            }
        }

        string _soPhieuHienTai = "-1";

        /// <summary>
        /// _ChungPPT starts true but is overwritten in Load. _PPTinh stays -1 unless DEFAULT_PPT is
        /// true, and -1 matches none of the costing-method constants.
        /// </summary>
        private bool _ChungPPT = true;
        private int _PPTinh = -1;

        DataTable _dtDM_HHOA_TK;
        private string _MASO_VAT = "";
        
        

        IFS2008_TextBox m_txtMAcurrent;


        /// <summary>
        /// Exposes the search table. The setter stores the reference without copying or binding it.
        /// </summary>
        public DataTable DataTableSearch
        {
            get { return _dtSearch; }
            set { _dtSearch = value; }
        }
        System.Data.DataTable dtTableCTGS;

        private object objTemp;
        public System.Windows.Forms.Form frmParentDM;
        private System.Data.DataTable dtDM_DTPN;
        private System.Data.DataTable m_tbDTPN = new System.Data.DataTable();
        private System.Collections.SortedList m_stListDTPN = new System.Collections.SortedList();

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

        /// <summary>
        /// Load các tham số truyền vào form trong trường hợp form được mở bằng thuộc tính tag.
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> GetParams()
        {

            // Parses only on the first call that finds a Tag. The payload must start with "param:"
            // and is taken after the first colon, e.g. "param:A=1;B=x=y" yields A→"1" and B→"x=y".
            if (_params == null && this.Tag != null)
            {
                string param = "";
                if (this.Tag.ToString().StartsWith("param:"))
                {
                    param = this.Tag.ToString().Substring(this.Tag.ToString().IndexOf(":") + 1);
                }
                // With no payload this returns null and leaves _params unset.
                if (param.Length == 0)
                {
                    return _params;
                }

                // Each ';'-separated segment must contain '=' and a key unique within the payload,
                // because the key is cut at the first '=' and added with Dictionary.Add.
                string[] p = param.Split(new char[] { ';' });
                _params = new Dictionary<string, string>();
                foreach (string s in p)
                {
                    string key = s.Substring(0, s.IndexOf('='));
                    string val = s.Substring(s.IndexOf('=') + 1);
                    _params.Add(key, val);
                }
            }
            return _params;
        }

        /// <summary>
        /// Lấy tham số được truyền vào qua thuộc tính Tag dưới dạng <Key>1=<Value1>;<Key2>=<Value2>...
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        private string GetParams(string strKey)
        {
            // Returns "" when there are no parameters at all. With a non-empty set, the dictionary
            // indexer raises KeyNotFoundException for a key that is absent.
            Dictionary<string, string> getParams = GetParams();
            if (getParams == null)
            {
                return "";
            }
            if (getParams.Count == 0)
            {
                return "";
            }
            return getParams[strKey];
        }

        /// <summary>
        /// Voucher type code used to fetch the last voucher number in Load and passed to the filter
        /// form in miFilter_Click.
        /// </summary>
        public string LoaiCTU
        {
            get { return "VT5"; }
        }

        private char NHAP_XUAT
        {
            get { return _NhapXuat; }
        }

        /// <summary>
        /// Removes the first column from the caller's table in place before binding it to the left
        /// grid, so the table must have at least one column.
        /// </summary>
        public void SetDataTableSearch(DataTable tblFiltered)
        {
            tblFiltered.Columns.RemoveAt(0);
            this.dgrLeft_Bind(tblFiltered);
        }

        /// <summary>
        /// Created by the field initializer. The constructor adds it to pnlBottomRight after
        /// InitializeComponent, with empty text.
        /// </summary>
        IFS2008_Controls.IFS2008_Label lblDonViTinhGoc = new IFS2008_Controls.IFS2008_Label();

        public frmXuatKhac()
        {
            // Must run first, because every following line uses controls created by the designer
            // code.
            InitializeComponent();

            lblDonViTinhGoc.Text = "";
            this.pnlBottomRight.Controls.Add(lblDonViTinhGoc);

            // On screens narrower than 1000 px, widths are scaled with integer arithmetic, e.g. a
            // 200 px combo becomes 200*3/4 = 150. The grid is shortened to 3/4 and the bottom
            // panel is moved to 1 px below it. Wider screens instead widen the three combos by 50
            // or 60 px.
            if (Screen.PrimaryScreen.Bounds.Width < 1000)
            {
                this.MinimumSize = new System.Drawing.Size(700, 400);

                this.cbbKho.Width = this.cbbKho.Width * 3 / 4;
                this.cbbKho.widthTextbox = this.cbbKho.widthTextbox / 2;
                this.cbbDTPhapNhan.Width = this.cbbDTPhapNhan.Width * 3 / 4;
                this.cbbDTPhapNhan.widthTextbox = this.cbbDTPhapNhan.widthTextbox * 3 / 4;
                this.cbbPTNX.Width = this.cbbPTNX.Width * 3 / 4;
                this.cbbPTNX.widthTextbox = this.cbbPTNX.widthTextbox * 3 / 4;
                this.txtDienGiai.Width = this.txtDienGiai.Width * 3 / 5;

                this.toolbar.tbbtnExit.Width = this.toolbar.tbbtnExit.Width * 3 / 4;
                this.toolbar.tbbtnPrint.Width = this.toolbar.tbbtnPrint.Width * 3 / 4;
                this.toolbar.tbbtnDel.Width = this.toolbar.tbbtnDel.Width * 3 / 4;
                this.toolbar.tbbtnSave.Width = this.toolbar.tbbtnSave.Width * 3 / 4;
                this.toolbar.tbbtnEdit.Width = this.toolbar.tbbtnEdit.Width * 3 / 4;
                this.toolbar.tbbtnRefresh.Width = this.toolbar.tbbtnRefresh.Width * 3 / 4;

                this.dgrChiTiet.Height = this.dgrChiTiet.Height * 3 / 4;
                this.pnlBottomRight.Location = new System.Drawing.Point(5, dgrChiTiet.Bottom + 1);
                this.lblHelp.BringToFront();
            }
            else
            {
                this.cbbKho.Width = this.cbbKho.Width + 50;
                this.cbbDTPhapNhan.Width = this.cbbDTPhapNhan.Width + 60;
                this.cbbPTNX.Width = this.cbbPTNX.Width + 60;
            }
            // Links the go-to button to the left voucher grid by reference.
            this.btnGoTo.referDgr(ref dgrLeft);

            // The refresh button is hidden and repurposed as "Áp giá" with a calculator icon. Load
            // shows it again only for costing methods 3 and 4.
            this.toolbar.tbbtnRefresh.Visible = false;
            this.toolbar.sepaRefresh.Visible = false;
            toolbar.tbbtnRefresh.Text = "Áp giá";
            toolbar.tbbtnRefresh.Image = global::VTHH.Properties.Resources.calculator;

            // Sets this form's direction to issue. NHAP_XUAT returns this value.
            this._NhapXuat = 'X';

            // Exchange-rate boxes use the DECIMAL_TYPE_1 number format, and every total box below
            // uses MONEY with 2 decimals.
            this.txtTyGiaHT.TextBoxNumber.TypeTextBoxNumBer = IFS.DataAccess.Constant.DECIMAL_TYPE_1;
            this.txtTyGiaTT.TextBoxNumber.TypeTextBoxNumBer = IFS.DataAccess.Constant.DECIMAL_TYPE_1;
            
            this.txtTongTienHang.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            this.txtTongTienHang.TextBoxNumber.TypeTextBoxNumBer = IFS.DataAccess.Constant.MONEY;
            this.txtTongChietKhau.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            this.txtTongChietKhau.TextBoxNumber.TypeTextBoxNumBer = IFS.DataAccess.Constant.MONEY;
            this.txtTongThue.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            this.txtTongThue.TextBoxNumber.TypeTextBoxNumBer = IFS.DataAccess.Constant.MONEY;
            this.txtTongChiPhi.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            this.txtTongChiPhi.TextBoxNumber.TypeTextBoxNumBer = IFS.DataAccess.Constant.MONEY;
            this.txtTongCong.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            this.txtTongCong.TextBoxNumber.TypeTextBoxNumBer = IFS.DataAccess.Constant.MONEY;
            this.txtTongThueNK.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            this.txtTongThueNK.TextBoxNumber.TypeTextBoxNumBer = IFS.DataAccess.Constant.MONEY;
            this.txtTongThueTTDB.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            this.txtTongThueTTDB.TextBoxNumber.TypeTextBoxNumBer = IFS.DataAccess.Constant.MONEY;

            this.lblSoLuongTon.Text = "";
            this.lblHelp.Text = "";
            this.lblMaHang.Text = "";
            this.lblTonSoLuong.Text = "";
            this.lblTenVTU.Text = "";

            // All four lookup combos share the same focus handlers, which set or clear lblHelp.
            // Only cbbKho is also sent to the back.
            this.cbbDTPhapNhan.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            this.cbbDTPhapNhan.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            this.cbbPTNX.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            this.cbbPTNX.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            this.cbbKho.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            this.cbbKho.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            this.cbbMaNTE.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            this.cbbMaNTE.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);

            // txtSoCTGS shows the same help text as the lookup combos while it has focus.
            this.txtSoCTGS.GotFocus += new System.EventHandler(txtSoCTGS_GotFocus);
            this.txtSoCTGS.LostFocus += new System.EventHandler(txtSoCTGS_LostFocus);

            // Configures the invoice-template code box so that F9 opens the frmDM_MAUHDON list
            // form.
            SetEventForTextBoxMa(this.txtMA_MAUHDON, true, true, true, true, true, true);
            this.txtMA_MAUHDON.FormName = "frmDM_MAUHDON";
            this.txtMA_MAUHDON.keyNameOpenForm = "F9";
            SetEventForCbb();
            
            lblKho.Text = "Kho xuất";
            lblNgayNhapXuat.Text = "Ngày xuất";
            lblSoPhieu.Text = "Số P.Xuất";
            chkXuatNhapKhau.Text = "Xuất khẩu";

            // The list is created when null so the Add below cannot fail. THANH_TIEN is then
            // excluded from header setting.
            if (dgrChiTiet.arrColNotSetHeader == null)
            {
                dgrChiTiet.arrColNotSetHeader = new System.Collections.ArrayList();
            }
            dgrChiTiet.arrColNotSetHeader.Add("THANH_TIEN");
            txtNgayNhapXuat.LostFocus += new System.EventHandler(txtNgayNhapXuat_LostFocus);
        }

        void txtSoCTGS_GotFocus(object sender, EventArgs e)
        {
            this.lblHelp.Text = MESSAGE_HELP_CBBLISTVIEWLABEL;
        }
        void txtSoCTGS_LostFocus(object sender, EventArgs e)
        {
            this.lblHelp.Text = "";
        }

        /// <summary>
        /// Matches the sender by Name against cbbKho. The sender must be a Control, or the cast
        /// yields null and reading Name fails.
        /// </summary>
        void cbbListViewLabel_LostFocus(object sender)
        {
            this.lblHelp.Text = "";
            if ((sender as Control).Name == cbbKho.Name)
            {
                (sender as Control).SendToBack();
            }
        }
        /// <summary>
        /// Sends cbbKho to the back on focus gain as well as on focus loss.
        /// </summary>
        void cbbListViewLabel_GotFocus(object sender)
        {
            this.lblHelp.Text = MESSAGE_HELP_CBBLISTVIEWLABEL;
            if ((sender as Control).Name == cbbKho.Name)
            {
                (sender as Control).SendToBack();
            }
        }
        /// <summary>
        /// Variant for plain search boxes, clearing the shorter F3-only hint.
        /// </summary>
        void cbbListView_TimKiem_LostFocus(object sender)
        {
            this.lblHelp.Text = "";
        }
        void cbbListView_TimKiem_GotFocus(object sender)
        {
            this.lblHelp.Text = MESSAGE_HELP_TIMKIEM;
        }

        #region event click handled

        private void miInBX_Click(object sender, EventArgs e)
        {
            InPhieu();
        }

        /// <summary>
        /// Scans the MDI siblings for a form named "frmLocCTU" and activates each match, keeping
        /// the last one found. If there is none, a new one is created under the same MDI parent.
        /// Either way, it is asked to filter for this form and type "VT5". Requires MdiParent to be
        /// set.
        /// </summary>
        void miFilter_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Form filterForm = null;
            foreach (System.Windows.Forms.Form f in MdiParent.MdiChildren)
            {
                if (f.Name.Equals("frmLocCTU"))
                {
                    filterForm = f;
                    f.Activate();
                }
            }
            if (filterForm == null)
            {
                frmLocCTU frm = new frmLocCTU();
                frm.MdiParent = this.MdiParent;
                frm.Show();
                frm.btnFilterFromForm("frmXuatKhac", "VT5");
            }
            else
            {
                (filterForm as frmLocCTU).btnFilterFromForm("frmXuatKhac", "VT5");
            }

        }

        private void frmXuatKhac_Load(object sender, EventArgs e)
        {
            // Starts in Default mode with controls read-only, so nothing is editable until a
            // toolbar action changes the mode.
            this.action = ToolbarClick.Default;
            ControlReadOnly(true);

            this.txtUSERS__USER_NAME.Text = m_strUser;

            this.getDataIFS = new GetDataIFS(this.m_getData, this.m_updateData);

            // Each default code that is not found in its table is blanked in m_htBienht, so the
            // default-code properties then return "" rather than a code with no matching row.
            if (!getDataIFS.IsExits("DM_NVON", "MA_NVON", m_htBienht["DEFA_NGUONVON"].ToString()))
            {
                m_htBienht["DEFA_NGUONVON"] = "";
            }
            if (!getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", m_htBienht["DEFA_MACHUONG"].ToString()))
            {
                m_htBienht["DEFA_MACHUONG"] = "";
            }
            if (!getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", m_htBienht["DEFA_MALOAIKHOAN"].ToString()))
            {
                m_htBienht["DEFA_MALOAIKHOAN"] = "";
            }

            SUDUNG_DUYET_CTU = ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("SUDUNG_DUYET_CTU"));

            this._ChungPPT = ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("DEFAULT_PPT"));

            // The costing method is only read when DEFAULT_PPT is true. Otherwise _PPTinh stays
            // -1, so neither applyCostPrice nor the refresh button is turned on.
            if (this._ChungPPT)
                this._PPTinh = ConvertIFS.ToInt32(getDataIFS.GetGIA_TRI_BIEN_HT("PPTINHGV_VTHH"));

            // Only method 2 reads APGIAPXTD into applyCostPrice.
            if (this._PPTinh == PPTINHGIA_BINH_QUAN_LIEN_HOAN)
                applyCostPrice = ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("APGIAPXTD"));

            // Methods 3 and 4 show the "Áp giá" button. Every other value, including -1, keeps it
            // hidden.
            if (this._PPTinh == PPTINHGIA_NSXT || this._PPTinh == PPTINHGIA_NTXT)
            { 
                toolbar.tbbtnRefresh.Visible = true; 
            }
            else
            { 
                toolbar.tbbtnRefresh.Visible = false; 
            }
             

            // Compares the setting text with an exact literal. When it differs, the
            // journal-voucher panel is hidden and three panels are shifted by pnlCTGS.Right -
            // pnlNgayHT.Right, e.g. 600 - 450 = 150 px, so they move into the freed space.
            if (getDataIFS.GetGIA_TRI_BIEN_HT("DEFA_HINHTHUC_SOKT").ToString() == "Chứng từ ghi sổ")
            {
                pnlCTGS.Visible = true;
            }
            else
            {
                pnlCTGS.Visible = false;
                int RightAdjust = pnlCTGS.Right - this.pnlNgayHT.Right; 

                pnlSoPhieu.Location = new Point(pnlSoPhieu.Location.X + RightAdjust, pnlSoPhieu.Location.Y); 
                this.pnlNgayNhapXuat.Location = new Point(pnlNgayNhapXuat.Location.X + RightAdjust, pnlNgayNhapXuat.Location.Y); 
                this.pnlNgayHT.Location = new Point(pnlNgayHT.Location.X + RightAdjust, pnlNgayHT.Location.Y); 
            }



            //loading Left listview
            this.dgrLeft_Bind(GetCTU_NXHH("-1"));
            // Formatting runs after binding so it applies to the columns the bind created.
            this.dgrLeft_Format();

            // ẩn hiện row chiết khấu
            // khởi tạo cột anh hien
            DataGridViewButtonColumn btnColHienAn = new DataGridViewButtonColumn();
            // The button column is inserted at index 0 before the detail grid is bound, so it
            // stays the leftmost column, ahead of the bound data columns.
            btnColHienAn.Name = "nutAnHien";
            this.dgrChiTiet.Columns.Insert(0, btnColHienAn);
            this.dgrChiTiet_Bind("-1");
            this.dgrChiTiet_Format();

            //loading side
            cbbMaNTE.dataTable = getDataIFS.GetNgoaiTe();
            cbbDTPhapNhan.dataTable = getDataIFS.GetDTPhapNhan();
            cbbPTNX.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
            cbbKho.dataTable = getDataIFS.GetKho();


            // Shows the last voucher number recorded for type VT5.
            this.txtLAST_CTU.Text = this.getDataIFS.GetLastSoCTU(LoaiCTU).ToString();
        }

        #endregion

        private void frmCNCT_HH2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Prompts only while data may be unsaved, that is, in Add, Edit or Copy mode. In every
            // other mode the form closes without asking.
            if (action == ToolbarClick.Edit || action == ToolbarClick.Add || action == ToolbarClick.Copy)
            {
                System.Windows.Forms.DialogResult result = IFS2008_Controls.alert.showDialog("Bạn có lưu không?", alertStyle.OkCancelNo);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    // On a Yes answer, invalid data cancels the close so the user can correct it.
                    if (this.IsValid() == false)
                    {
                        e.Cancel = true;
                        return;
                    }
                    // A successful save returns without cancelling, so the form closes.
                    if (SaveData())
                    {
                        return;
                    }

                    // After a save that does not succeed, the list and go-to button are re-enabled
                    // and the toolbar returns to Default. The controls become read-only, and the
                    // close is still cancelled.
                    this.dgrLeft.Enabled = true;
                    this.btnGoTo.Enabled = true;

                    this.toolbar_click(ToolbarClick.Default);
                    ControlReadOnly(true);
                    e.Cancel = true;
                }
                else if (result == System.Windows.Forms.DialogResult.No)
                { }
                else
                {
                    // Any answer other than Yes or No keeps the form open in its current mode.
                    e.Cancel = true;
                }

            }
        }
    }
}
