/*
 * Runs the data-entry screen for one kind of goods-receipt voucher. The constructor sizes controls
 * to the screen width, sets number formats, and wires focus handlers that show or clear hints in
 * lblHelp. Load then creates getDataIFS, reads the settings in frmParent.m_htBienht, and blanks
 * any default code missing from its table. It also shows or hides the CTGS panel, binds both grids
 * with the key "-1", and fills the lookup combos. Members that call getDataIFS work only after
 * Load has run. Closing asks to save only while the form is adding, editing or copying.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Npgsql;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

using IFS;
using IFS.Data;
using IFS2008_Controls;
using IFS2008_DataAccess;
using IFS2008_Util;

using Excel = Microsoft.Office.Interop.Excel;

namespace VTHH
{
    public partial class frmNhapMua : frmCNCT_VTHH_Parent
    {
        #region Members
        private const bool DA_DUYET = false;
        private const int PPTINHGIA_DICH_DANH = 5;
        /// <summary>
        /// Group code that Load passes to GetDM_PTNX_ByNhom, so cbbPTNX lists only the entries of
        /// this group.
        /// </summary>
        private const string MA_NPTNX = "NM";

        /// <summary>
        /// Shown in lblHelp while txtSoCTGS or any combo wired to cbbListViewLabel_GotFocus has
        /// focus; the matching lost-focus handlers set lblHelp back to "".
        /// </summary>
        private const string MESSAGE_HELP_CBBLISTVIEWLABEL = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        private const string MESSAGE_HELP_TEXTBOX = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        /// <summary>
        /// Shown only by cbbListView_TimKiem_GotFocus.
        /// </summary>
        private const string MESSAGE_HELP_TIMKIEM = "F3 để mở Form tìm kiếm";
        private const string MESSAGE_NUMBEROVERFLOW = "Số lượng hoặc đơn giá nhập quá lớn. Làm ơn nhập lại.";
        private const string MESSAGE_CONFIRM_DELETE = "Bạn có muốn xóa chứng từ này không?";
        private const string MESSAGE_CONFIRM_SAVE = "Bạn có muốn lưu không?";
        private const string MESSAGE_KHOA_SO_EDIT = "Đã khóa sổ kế toán bạn không được phép sửa đổi chứng từ.";
        private const string MESSAGE_KHOA_SO_DELETE = "Đã khóa sổ kế toán bạn không được phép xóa chứng từ.";
        private const string MESSAGE_KHOA_SO_SAVE = "Đã khóa sổ kế toán bạn không được phép lưu chứng từ.";

        #region Variables
        /// <summary>
        /// Loaded once in Load from the SUDUNG_DUYET_CTU system variable; it stays false until
        /// then.
        /// </summary>
        private bool SUDUNG_DUYET_CTU;
        /// <summary>
        /// Starts as a blank char, and the constructor sets it to 'N'; it is read through
        /// NHAP_XUAT.
        /// </summary>
        private char _NhapXuat = ' ';
        /// <summary>
        /// Starts as "-1", the same key string Load passes to GetCTU_NXHH and dgrChiTiet_Bind for
        /// the first binding.
        /// </summary>
        private string _soPhieuHienTai = "-1";
        /// <summary>
        /// Current toolbar state; Load sets it to Default, and the closing handler prompts only
        /// when it is Edit, Add or Copy.
        /// </summary>
        private frmNhapMua.ToolbarClick action;
        private object LookupKey;
        private bool isUpdate;
        private bool _isBindingSource;
        private Npgsql.NpgsqlConnection connection;
        private Npgsql.NpgsqlTransaction transaction;
        /// <summary>
        /// Stays null until Load builds it from m_getData and m_updateData, so MA_LOAIKHOAN_DEFAULT
        /// and the Load lookups depend on Load having run first.
        /// </summary>
        private IFS.Data.GetDataIFS getDataIFS;
        private Hashtable _htbCTU_NXHH;
        private DataTable _dtSearch;
        /// <summary>
        /// Cache filled by GetParams() on first successful parse; it stays null when Tag carries no
        /// parameters, so each later call tries parsing again.
        /// </summary>
        private Dictionary<string, string> _params;
        private int _intCurrentRowIndex;
        private int _intCurrentColumnIndex;
        private decimal _tyGiaTT;

        private Dictionary<string, string> _cotSoTienDinhKhoan;
        #region CboShare
        private IFS2008_cbbListview _cboDVT;
        private IFS2008_cbbListview _cboDM_THUE;
        private IFS2008_cbbListview _cboGiaDichDanh;
        private IFS2008_cbbListview _cboDTTH;
        #endregion
        /// <summary>
        /// Defaults to true; Load overwrites it from DEFAULT_PPT.
        /// </summary>
        private bool _ChungPPT = true;
        /// <summary>
        /// Stays -1 unless _ChungPPT is true in Load, which then reads PPTINHGV_VTHH into it.
        /// </summary>
        private int _PPTinh = -1;
        private string _MASO_VAT = "";
        private bool hande_CellValueChanged_CbbTK_NO_CO = false;

        private object _currentCellValue;
        private bool rowUpdate;
        private int intKeyHDON_NX_Update;
        private int intKeyHDON_NX;
        private int intKeySLGOC;
        private DataTable _dtDM_HHOA_TK;
        private IFS2008_TextBox m_txtMAcurrent;
        private DataTable dtTableCTGS;
        private object objTemp;
        public Form frmParentDM;
        private DataTable dtDM_DTPN;
        private DataTable m_tbDTPN = new DataTable();
        private SortedList m_stListDTPN = new SortedList();
        #endregion

        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        private IFS2008_SplitContainer ifS2008_SplitContainer1;
        private IFS2008_TextBox txtUSERS__USER_NAME;
        private IFS2008_TextBox txtLAST_CTU;
        private IFS2008_btnGoTo btnGoTo;
        private IFS2008_DataGridView dgrLeft;
        private IFS2008_Label lblUSERS__USER_NAME;
        private IFS2008_Label lblLAST_CTU;
        private IFS2008_cbbListview_Label cbbLoaiCT;
        private IFS2008_ToolStrip_Standard toolbar;
        private IFS2008_DataGridView dgrChiTiet;
        private IFS2008_Label ifS2008_Label12;
        private IFS2008_TextBoxNumberUnderline txtTyGiaTT;
        private IFS2008_TextBoxNumberUnderline txtTyGiaHT;
        private IFS2008_cbbListview cbbMaNTE;
        private IFS2008_Label ifS2008_Label4;
        private IFS2008_Label ifS2008_Label10;
        private IFS2008_Label ifS2008_Label3;
        private IFS2008_CheckBox chkXuatNhapKhau;
        private IFS2008_ButtonText btnDelete;
        private IFS2008_ButtonText btnAdd;
        private IFS2008_Label lblSoLuongTon;
        private IFS2008_TextBoxNumberUnderline txtTongThueTTDB;
        private IFS2008_Label lblThueTTDB;
        private IFS2008_TextBoxNumberUnderline txtTongThueNK;
        private IFS2008_Label lblThueNK;
        private IFS2008_TextBoxNumberUnderline txtTongCong;
        private IFS2008_TextBoxNumberUnderline txtTongChiPhi;
        private IFS2008_TextBoxNumberUnderline txtTongThue;
        private IFS2008_TextBoxNumberUnderline txtTongChietKhau;
        private IFS2008_TextBoxNumberUnderline txtTongTienHang;
        private IFS2008_Label lblTongThueVAT;
        private IFS2008_Label lblTongCong;
        private IFS2008_Label lblTongChietKhau;
        private IFS2008_Label lblChiPhi;
        private IFS2008_Label lblTongTienHang;
        private IFS2008_Label lblHelp;
        private IFS2008_CheckBox chkNgoaiTe;
        private IFS2008_Panel pnlTTHoaDon;
        private IFS2008_Panel ifS2008_Panel1;
        private IFS2008_TextBox txtSoHoaDon;
        private IFS2008_Label ifS2008_Label11;
        private IFS2008_Panel ifS2008_Panel10;
        private IFS2008_Label ifS2008_Label17;
        private IFS2008_DateTextBox txtNgayHoaDon;
        private IFS2008_Panel ifS2008_Panel11;
        private IFS2008_Label ifS2008_Label18;
        private IFS2008_TextBox txtSoSerieVAT;
        private IFS2008_CheckBox chkTTHoaDon;
        private IFS2008_Label lblKho;
        private IFS2008_Panel pnlCTGS;
        private IFS2008_DateTextBox txtNgayCTGS;
        private IFS2008_Label ifS2008_Label19;
        private IFS2008_TextBox txtSoCTGS;
        private IFS2008_cbbListview_Label cbbPTNX;
        private IFS2008_cbbListview_Label cbbDTPhapNhan;
        private IFS2008_Label ifS2008_Label20;
        private IFS2008_Label ifS2008_Label2;
        private IFS2008_Panel pnlNgayHT;
        private IFS2008_DateTextBox txtNgayHT;
        private IFS2008_Label ifS2008_Label21;
        private IFS2008_Panel pnlSoPhieu;
        private IFS2008_Label lblSoPhieu;
        private IFS2008_TextBox txtSoPhieuXuat;
        private IFS2008_Panel pnlNgayNhapXuat;
        private IFS2008_DateTextBox txtNgayNhapXuat;
        private IFS2008_Label lblNgayNhapXuat;
        private IFS2008_TextBox txtDienGiai;
        private IFS2008_Label ifS2008_Label8;
        private IFS2008_cbbListview_Label cbbKho;
        private IFS2008_Label ifS2008_Label6;
        private IFS2008_Label lblTonSoLuong;
        private IFS2008_Label ifS2008_Label5;
        private IFS2008_Label lblTenHang;
        private IFS2008_Label ifS2008_Label1;
        private IFS2008_Label lblMaHang;
        private IFS2008_Panel pnlBottomRight;
        private IFS2008_Label lblDonViTinhGoc;
        private IFS2008_Label lblTenVTU;
        private IFS2008_Label ProductInfoLabel;
        private IFS2008_Label ifS2008_Label7;
        private IFS2008_Panel ifS2008_Panel2;
        private IFS2008_TextBox txtMA_MAUHDON;
        #endregion

        /// <summary>
        /// Read-only view of _NhapXuat, which holds 'N' for every constructed instance.
        /// </summary>
        private char NHAP_XUAT
        {
            get { return _NhapXuat; }
        }

        /// <summary>
        /// Returns the stored code as text; Load replaces it with "" when DM_NVON has no such
        /// MA_NVON, so a stale code reads as "". The key must be present, since ToString on the
        /// null a Hashtable gives for a missing key throws.
        /// </summary>
        private string MA_NVON_DEFAULT
        {
            get { return frmParent.m_htBienht["DEFA_NGUONVON"].ToString(); }
        }
        /// <summary>
        /// Same pattern as MA_NVON_DEFAULT; Load blanks the value when DM_CHUONG has no matching
        /// MA_CHUONG.
        /// </summary>
        private string MA_CHUONG_DEFAULT
        {
            get { return frmParent.m_htBienht["DEFA_MACHUONG"].ToString(); }
        }
        /// <summary>
        /// Passes the stored code through getDataIFS.GetLoaiChamKhoan rather than returning it as
        /// stored, so it needs getDataIFS created by Load.
        /// </summary>
        private string MA_LOAIKHOAN_DEFAULT
        {
            get
            {
                string maloaikhoan = frmParent.m_htBienht["DEFA_MALOAIKHOAN"].ToString();
                return getDataIFS.GetLoaiChamKhoan(maloaikhoan);
            }
        }

        /// <summary>
        /// True when the setting is absent; false only when the trimmed value equals the exact
        /// phrase below, so any other text, including "", gives true.
        /// </summary>
        private bool AP_DUNG_THUE_VAT
        {
            get
            {
                if (!frmParent.m_htBienht.Contains("DEFA_THUE_GTGT")) return true;
                else
                    return frmParent.m_htBienht["DEFA_THUE_GTGT"].ToString().Trim() == "Không áp dụng thuế giá trị gia tăng" ? false : true;
            }
        }

        /// <summary>
        /// If the key is missing, the flag defaults to true. If it is present, its text goes
        /// through ConvertIFS.ToBoolean. SUDUNG_PBAN and SUDUNG_DINHKHOAN_DONGTHOI below follow the
        /// same rule with their own keys.
        /// </summary>
        private bool SUDUNG_CLK
        {
            get { return frmParent.m_htBienht.ContainsKey("SUDUNG_CLK") ? ConvertIFS.ToBoolean(frmParent.m_htBienht["SUDUNG_CLK"].ToString()) : true; }
        }

        private bool SUDUNG_PBAN
        {
            get { return frmParent.m_htBienht.ContainsKey("SUDUNG_PHONGBAN") ? ConvertIFS.ToBoolean(frmParent.m_htBienht["SUDUNG_PHONGBAN"].ToString()) : true; }
        }

        private bool SUDUNG_DINHKHOAN_DONGTHOI
        {
            get { return frmParent.m_htBienht.ContainsKey("SUDUNG_DINHKHOAN_DONGTHOI") ? ConvertIFS.ToBoolean(frmParent.m_htBienht["SUDUNG_DINHKHOAN_DONGTHOI"].ToString()) : true; }
        }

        public DataTable DataTableSearch
        {
            get { return _dtSearch; }
            set { _dtSearch = value; }
        }
        /// <summary>
        /// Parses a Tag of the form "param:key=value;key=value" once and caches the result.
        /// Example: Tag "param:A=1;B=x=y" yields A → "1" and B → "x=y", because each pair splits at
        /// its first '='. A pair with no '=' makes Substring throw, a trailing ';' yields an empty
        /// pair that throws the same way, and a repeated key makes Add throw.
        /// </summary>
        private Dictionary<string, string> GetParams()
        {
            if (_params == null)
            {
                string strParams = "";
                // IndexOf(":") finds the colon of the "param:" prefix, so everything after the
                // prefix becomes the parameter text; a Tag without this prefix leaves the text
                // empty and the method returns null.
                if (this.Tag != null && this.Tag.ToString().StartsWith("param:"))
                    strParams = this.Tag.ToString().Substring(this.Tag.ToString().IndexOf(":") + 1);
                if (strParams.Length == 0)
                    return _params;
                string[] arrKeyValues = strParams.Split(';');
                _params = new Dictionary<string, string>();
                foreach (string strKeyValue in arrKeyValues)
                {
                    string strKey = strKeyValue.Substring(0, strKeyValue.IndexOf('='));
                    string strValue = strKeyValue.Substring(strKeyValue.IndexOf('=') + 1);
                    _params.Add(strKey, strValue);
                }
            }
            return _params;
        }
        /// <summary>
        /// Returns "" when there are no parameters; otherwise it uses the dictionary indexer, which
        /// throws KeyNotFoundException for a key that was not supplied.
        /// </summary>
        private string GetParams(string strKey)
        {
            Dictionary<string, string> paramsInfo = GetParams();
            if (paramsInfo == null)
                return "";
            if (paramsInfo.Count == 0)
                return "";
            return paramsInfo[strKey];
        }
        /// <summary>
        /// Removes column 0 from the caller's table in place before binding it to dgrLeft, so the
        /// table must have at least one column and is changed for the caller too.
        /// </summary>
        public void SetDataTableSearch(DataTable tblFiltered)
        {
            tblFiltered.Columns.RemoveAt(0);
            dgrLeft_Bind(tblFiltered);
        }

        /// <summary>
        /// Fixed voucher-type code; Load uses it to fetch the last voucher number, and
        /// miFilter_Click passes it to the filter form.
        /// </summary>
        public string LoaiCTU
        {
            get
            {
                return "VT2";
            }
        }

        /// <summary>
        /// Layout depends on the primary screen only, not on the screen the form actually opens on.
        /// </summary>
        public frmNhapMua()
        {
            InitializeComponent();
            #region Init controls
            // Below 1000 px of width, most controls shrink to three quarters. cbbKho's text box
            // halves, and txtDienGiai goes to three fifths. At 1000 px or wider, only the three
            // combos grow by a fixed 50 or 60 px.
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width < 1000)
            {
                this.MinimumSize = new System.Drawing.Size(700, 400);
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
                dgrChiTiet.Height = dgrChiTiet.Height * 3 / 4;
                // The detail grid just lost a quarter of its height (for example 400 → 300 px), so
                // the bottom panel is moved to sit one pixel below the grid's new bottom edge.
                this.pnlBottomRight.Location = new System.Drawing.Point(5, dgrChiTiet.Bottom + 1);
                lblHelp.BringToFront();
            }
            else
            {
                cbbKho.Width = cbbKho.Width + 50;
                cbbDTPhapNhan.Width = cbbDTPhapNhan.Width + 60;
                cbbPTNX.Width = cbbPTNX.Width + 60;
            }


            // Gives btnGoTo a reference to the left list grid so it can navigate within that grid.
            btnGoTo.referDgr(ref dgrLeft);
            toolbar.tbbtnRefresh.Visible = false;
            toolbar.sepaRefresh.Visible = false;
            _NhapXuat = 'N';
            txtTyGiaHT.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Double;
            txtTyGiaTT.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Double;

            // Every total box uses the Money type with two decimal places, while the two
            // exchange-rate boxes above use Double.
            txtTongTienHang.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongTienHang.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Money;

            txtTongChietKhau.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongChietKhau.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Money;

            txtTongThue.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongThue.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Money;

            txtTongChiPhi.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongChiPhi.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Money;

            txtTongCong.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongCong.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Money;

            txtTongThueNK.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongThueNK.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Money;

            txtTongThueTTDB.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongThueTTDB.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Money;

            lblSoLuongTon.Text = "";
            lblHelp.Text = "";
            lblMaHang.Text = "";
            lblTenHang.Text = "";
            lblTonSoLuong.Text = "";
            lblDonViTinhGoc.Text = "";
            lblTenVTU.Text = "";

            //cbb sự kiện khi gotfocus , lostfocus
            cbbDTPhapNhan.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            // Every combo shares the same pair of handlers, which show the help text on focus and
            // clear it on leaving.
            cbbDTPhapNhan.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);

            cbbPTNX.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbbPTNX.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);

            cbbKho.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbbKho.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);

            cbbMaNTE.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbbMaNTE.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);

            txtSoCTGS.GotFocus += new EventHandler(txtSoCTGS_GotFocus);
            txtSoCTGS.LostFocus += new EventHandler(txtSoCTGS_LostFocus);


            //txt sự kiện enter , leave
            SetEventForTextBoxMa(txtMA_MAUHDON, true, true, true, true, true, true);
            // With the flags set above, F9 in the template-code box opens the form named here.
            txtMA_MAUHDON.FormName = "frmDM_MAUHDON";
            txtMA_MAUHDON.keyNameOpenForm = "F9";
            SetEventForCbb();

            // THANH_TIEN is added only when the grid has no list yet; an existing list is left as
            // it is, and the column is not added to it.
            if (dgrChiTiet.arrColNotSetHeader == null)
            {
                dgrChiTiet.arrColNotSetHeader = new ArrayList();
                dgrChiTiet.arrColNotSetHeader.Add("THANH_TIEN");
            }
            // txtNgayNhapXuat_LostFocus is hooked up here, after all other control setup.
            txtNgayNhapXuat.LostFocus += new EventHandler(txtNgayNhapXuat_LostFocus);
            #endregion
        }

        /// <summary>
        /// Copies the receipt date into txtNgayHT so the posting date follows the receipt date.
        /// </summary>
        void txtNgayNhapXuat_DateTimeChangerEventArgs(object obj)
        {
            txtNgayHT.Date_DatabaseType = txtNgayNhapXuat.Date_DatabaseType;
        }

        #region Events

        void txtSoCTGS_GotFocus(object sender, EventArgs e)
        {
            lblHelp.Text = MESSAGE_HELP_CBBLISTVIEWLABEL;
        }

        void txtSoCTGS_LostFocus(object sender, EventArgs e)
        {
            lblHelp.Text = "";
        }

        /// <summary>
        /// Compares controls by Name. Like the got-focus handler, it sends cbbKho to the back of
        /// the z-order in addition to clearing the help text.
        /// </summary>
        private void cbbListViewLabel_LostFocus(object sender)
        {
            lblHelp.Text = "";
            if ((sender as Control).Name == cbbKho.Name)
                (sender as Control).SendToBack();
        }

        /// <summary>
        /// Only cbbKho is pushed to the back; the other combos just update the help text.
        /// </summary>
        private void cbbListViewLabel_GotFocus(object sender)
        {
            lblHelp.Text = MESSAGE_HELP_CBBLISTVIEWLABEL;
            if ((sender as Control).Name == cbbKho.Name)
                (sender as Control).SendToBack();
        }

        private void cbbListView_TimKiem_LostFocus(object sender)
        {
            lblHelp.Text = "";
        }

        private void cbbListView_TimKiem_GotFocus(object sender)
        {
            lblHelp.Text = MESSAGE_HELP_TIMKIEM;
        }

        /// <summary>
        /// Menu entry that prints the current voucher through InPhieu.
        /// </summary>
        private void miInBX_Click(object sender, EventArgs e)
        {
            InPhieu();
        }

        /// <summary>
        /// Reuses an open frmLocCTU among the MDI siblings, activating it, or else opens a new one;
        /// both paths ask it to filter for this form and voucher type. It needs an MdiParent, and
        /// if several filter forms are open, each is activated and the last one found is used.
        /// </summary>
        private void miFilter_Click(object sender, EventArgs e)
        {
            Form frmFiltered = null;
            foreach (Form frm in this.MdiParent.MdiChildren)
            {
                if (frm.Name.Equals("frmLocCTU"))
                {
                    frmFiltered = frm;
                    frm.Activate();
                }
            }
            if (frmFiltered == null)
            {
                frmLocCTU frmLocCTU = new frmLocCTU();
                frmLocCTU.MdiParent = this.MdiParent;
                frmLocCTU.Show();
                frmLocCTU.btnFilterFromForm("frmNhapMua", LoaiCTU);
            }
            else
            {
                (frmFiltered as frmLocCTU).btnFilterFromForm("frmNhapMua", LoaiCTU);
            }
        }
        /// <summary>
        /// Must complete before anything that uses getDataIFS; it also sets the starting state that
        /// the closing handler checks.
        /// </summary>
        private void frmNhapMua_Load(object sender, EventArgs e)
        {
            action = ToolbarClick.Default;
            // The form opens in browse mode: read-only with the Default action, so closing right
            // away does not prompt.
            ControlReadOnly(true);
            txtUSERS__USER_NAME.Text = frmParent.m_strUser;
            getDataIFS = new IFS.Data.GetDataIFS(this.m_getData, this.m_updateData);
            // Each default code must exist in its table; otherwise it is replaced with "", so the
            // default-code properties return "" rather than a stale code.
            if (!getDataIFS.IsExits("DM_NVON", "MA_NVON", frmParent.m_htBienht["DEFA_NGUONVON"].ToString()))
                frmParent.m_htBienht["DEFA_NGUONVON"] = "";
            if (!getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", frmParent.m_htBienht["DEFA_MACHUONG"].ToString()))
                frmParent.m_htBienht["DEFA_MACHUONG"] = "";
            if (!getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", frmParent.m_htBienht["DEFA_MALOAIKHOAN"].ToString()))
                frmParent.m_htBienht["DEFA_MALOAIKHOAN"] = "";

            SUDUNG_DUYET_CTU = ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("SUDUNG_DUYET_CTU"));

            _ChungPPT = ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("DEFAULT_PPT"));
            // The costing method is read only when the shared-method flag is on; otherwise _PPTinh
            // keeps -1.
            if (_ChungPPT)
                _PPTinh = ConvertIFS.ToInt32(getDataIFS.GetGIA_TRI_BIEN_HT("PPTINHGV_VTHH"));

            // The CTGS panel shows only when the bookkeeping form setting equals this exact text.
            if (getDataIFS.GetGIA_TRI_BIEN_HT("DEFA_HINHTHUC_SOKT").ToString() == "Chứng từ ghi sổ")
            {
                pnlCTGS.Visible = true;
            }
            else
            {
                pnlCTGS.Visible = false;
                // When the panel is hidden, the three date and number panels shift right by the
                // gap between the two panels' right edges. Example: pnlCTGS.Right 600 and
                // pnlNgayHT.Right 450 move each panel 150 px right, so pnlNgayHT ends where
                // pnlCTGS ended.
                int offset = pnlCTGS.Right - pnlNgayHT.Right;
                pnlSoPhieu.Location = new Point(pnlSoPhieu.Location.X + offset, pnlSoPhieu.Location.Y);
                pnlNgayNhapXuat.Location = new Point(pnlNgayNhapXuat.Location.X + offset, pnlNgayNhapXuat.Location.Y);
                pnlNgayHT.Location = new Point(pnlNgayHT.Location.X + offset, pnlNgayHT.Location.Y);
            }

            //Grid Left
            dgrLeft_Bind(GetCTU_NXHH("-1"));
            dgrLeft_Format();
            // The button column is inserted at index 0 before binding, so it stays the first
            // column of the detail grid.
            DataGridViewButtonColumn colNutAnHien = new DataGridViewButtonColumn();
            colNutAnHien.Name = "nutAnHien";
            dgrChiTiet.Columns.Insert(0, colNutAnHien);
            dgrChiTiet_Bind("-1");

            dgrChiTiet_Format();

            //Cbb
            cbbMaNTE.dataTable = getDataIFS.GetNgoaiTe();
            cbbDTPhapNhan.dataTable = getDataIFS.GetDTPhapNhan();
            cbbPTNX.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
            cbbKho.dataTable = this.getDataIFS.GetKho();
            // Shows the last voucher number of this voucher type.
            txtLAST_CTU.Text = this.getDataIFS.GetLastSoCTU(LoaiCTU).ToString();
        }

        /// <summary>
        /// Runs only in the Edit, Add or Copy states; in any other state the form closes
        /// without asking. Validation runs before saving, so invalid data cancels the close and
        /// keeps the form open for correction instead of being lost.
        /// </summary>
        private void frmCNCT_HH2_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (action == ToolbarClick.Edit || action == ToolbarClick.Add || action == ToolbarClick.Copy)
            {
                DialogResult result = alert.showDialog("Bạn có lưu không?", alertStyle.Question);
                if (result == DialogResult.Yes)
                {
                    if (!IsValid())
                    {
                        e.Cancel = true;
                        return;
                    }
                    else
                    {
                        // After a successful save, return leaves e.Cancel unset, so the form
                        // closes. After a failed save, the form goes back to the read-only Default
                        // state with the list re-enabled, and the close is cancelled.
                        if (SaveData())
                        {
                            return;
                        }
                        else
                        {
                            dgrLeft.Enabled = true;
                            btnGoTo.Enabled = true;
                            toolbar_click(ToolbarClick.Default);
                            ControlReadOnly(true);
                            e.Cancel = true;
                            return;
                        }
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
        #endregion
    }
}
