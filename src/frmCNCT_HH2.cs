/*
 * Drives a WinForms voucher-entry screen for goods receipts and issues. A left grid lists
 * vouchers, while a detail grid and header controls show the selected voucher, and toolbar
 * handlers switch the screen between browsing and editing. Load builds a GetDataIFS helper from
 * the inherited data objects, reads system settings, binds both grids with the placeholder key
 * "-1" and fills the lookup combos; most other members need that helper, so Load must run first.
 * Add, Copy and Edit lock the left grid and GoTo button, open the controls and set action, which
 * FormClosing reads. Delete removes a voucher and its related rows inside one PostgreSQL
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Npgsql;
using IFS;
using IFS.Data;
using IFS.Util;
using IFS2008_Util;
using IFS2008_Controls;
using VTHH.Properties;
using CrystalDecisions.Windows.Forms;

namespace VTHH
{
    public partial class frmCNCT_HH2 : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Each delete opens a new connection and transaction in these fields, then commits or
        /// rolls back and closes the connection before the handler returns.
        /// </summary>
        private Npgsql.NpgsqlConnection connection;
        private Npgsql.NpgsqlTransaction transaction;
        /// <summary>
        /// Current toolbar mode. toolbar_click sets it to Add, Copy, Edit or Default, and
        /// FormClosing reads it to decide whether to ask about saving.
        /// </summary>
        private ToolbarClick action;
        private object key1 = new object();
        /// <summary>
        /// Edit sets this to true, and Add and Copy set it to false, so later code can tell an
        /// update of an existing voucher from a new one.
        /// </summary>
        private bool isUpdate = false;
        private bool _isBindingSource;

        /// <summary>
        /// Created in Load. Members that call it, such as MA_LOAIKHOAN_DEFAULT, throw a null
        /// reference if they are used before Load runs.
        /// </summary>
        private GetDataIFS getDataIFS;
        /// <summary>
        /// Holds the last computed import/export flag. NHAP_XUAT returns it unchanged when the
        /// voucher type matches none of its cases, and it starts as 'N'.
        /// </summary>
        private char _NhapXuat = 'N';
        /// <summary>
        /// Holds the voucher number captured when Edit starts, and "-1" until then.
        /// </summary>
        private string _soPhieuHienTai = "-1";
        /// <summary>
        /// Load reads this from the DEFAULT_PPT setting. Only when it is true is _PPTinh loaded;
        /// otherwise _PPTinh stays -1.
        /// </summary>
        private bool _ChungPPT = true;
        private int _PPTinh = -1;
        #region Germs
        /// <summary>
        /// The constructor replaces this with the item built by CSupportMethod.createMenuItem, so
        /// this first instance never reaches the toolbar.
        /// </summary>
        ToolStripMenuItem miHienThongTinHDon = new ToolStripMenuItem();
        Hashtable voucherHashtable = null;  
        DataTable _dtSearch = null;
        /// <summary>
        /// Parsed form parameters, filled lazily by GetParams(). The field stays null while the Tag
        /// holds no parameter text.
        /// </summary>
        Dictionary<string, string> _params = null;
        int _intCurrentRowIndex = 0;
        int _intCurrentColumnIndex = 0;
        decimal exchangeRateAccounting = 0;
        Dictionary<string, string> _cotSoTienDinhKhoan;


        #region cbbList trong lưới và thông báo

        /**
         * Các control cbbList dùng trong lưới chi tiết
         */
        IFS2008_cbbListview cboUnit;    // DVT là đơn vị tính
        IFS2008_cbbListview _cboDM_THUE;
        IFS2008_cbbListview _cboGiaDichDanh;
        private const int PPTINHGIA_DICH_DANH = 5; // phương pháp tính giá doanh nghiệp tự định giá

        private const string MESSAGE_HELP_CBBLISTVIEWLABEL = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        private const string MESSAGE_HELP_TEXTBOX = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        private const string MESSAGE_HELP_TIMKIEM = "F3 để mở Form tìm kiếm";
        private const string MESSAGE_NUMBEROVERFLOW = "Số lượng hoặc đơn giá nhập quá lớn. Làm ơn nhập lại.";
        private const string MESSAGE_CONFIRM_DELETE = "Bạn có muốn xóa chứng từ này không?";
        #endregion
        object _currentCellValue;
        int intKeyHDON_NX = 0;
        int intKeySLGOC;
        DataTable goodsAccountTable;
        IFS2008_TextBox m_txtMAcurrent;
        DataTable dtTableCTGS;
        object objTemp;
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        private IFS2008_SplitContainer ifS2008_SplitContainer1;
        private IFS2008_Label lblTongThueVAT;
        private IFS2008_Label lblChiPhi;
        private IFS2008_Label lblTongTienHang;
        private IFS2008_ToolStrip_Standard toolbar;
        private IFS2008_Label ifS2008_Label1;
        private IFS2008_DataGridView dgrChiTiet;
        private IFS2008_DataGridView dgrLeft;
        private IFS2008_btnGoTo btnGoTo;
        private IFS2008_cbbListview_Label cbbLoaiCT;
        private IFS2008_ButtonText btnDelete;
        private IFS2008_ButtonText btnAdd;
        private IFS2008_TextBox txtDienGiai;
        private IFS2008_Label ifS2008_Label8;
        private IFS2008_cbbListview_Label cbbDTPhapNhan;
        private IFS2008_Label ifS2008_Label20;
        private IFS2008_Label lblTongCong;
        private IFS2008_Panel ifS2008_Panel9;
        private IFS2008_DateTextBox txtNgayHT;
        private IFS2008_Label ifS2008_Label21;
        private IFS2008_Panel ifS2008_Panel12;
        private IFS2008_Label lblSoPhieu;
        private IFS2008_TextBox txtSoPhieuXuat;
        private IFS2008_Panel ifS2008_Panel13;
        private IFS2008_DateTextBox txtNgayNhapXuat;
        private IFS2008_Label lblNgayNhapXuat;
        private IFS2008_Label lblKho;
        private IFS2008_Panel pnlCTGS;
        private IFS2008_Label ifS2008_Label19;
        private IFS2008_TextBox txtSoCTGS;
        private IFS2008_TextBox txtUSERS__USER_NAME;
        private IFS2008_TextBox txtLAST_CTU;
        private IFS2008_Label lblUSERS__USER_NAME;
        private IFS2008_Label lblLAST_CTU;
        private IFS2008_cbbListview cbbKho;
        private IFS2008_DateTextBox txtNgayCTGS;
        private IFS2008_Label lblThueTTDB;
        private IFS2008_Label lblThueNK;
        private IFS2008_cbbListview_Label cbbPTNX;
        private IFS2008_CheckBox chkXuatNhapKhau;
        private IFS2008_TextBoxNumberUnderline txtTyGiaTT;
        private IFS2008_TextBoxNumberUnderline txtTyGiaHT;
        private IFS2008_cbbListview cbbMaNTE;
        private IFS2008_Label ifS2008_Label4;
        private IFS2008_Label ifS2008_Label10;
        private IFS2008_Label ifS2008_Label3;
        private IFS2008_Label ifS2008_Label2;
        private IFS2008_Label lblSoLuongTon;
        private IFS2008_Label lblCongThuc;
        private IFS2008_Label lblTongChietKhau;
        private IFS2008_Label lblHelp;
        private IFS2008_CheckBox chkNgoaiTe;
        private IFS2008_TextBox txtSoDienThoai;
        private IFS2008_TextBox txtMaSoThueVAT;
        private IFS2008_Panel pnlKho;
        private IFS2008_Label ifS2008_Label7;
        private IFS2008_Label ifS2008_Label6;
        private IFS2008_Label ifS2008_Label9;
        private IFS2008_TextBox txtDiaChi;
        private IFS2008_TextBoxNumber txtTongChietKhau;
        private IFS2008_TextBoxNumber txtTongTienHang;
        private IFS2008_TextBoxNumber txtTongCong;
        private IFS2008_TextBoxNumber txtTongThueTTDB;
        private IFS2008_TextBoxNumber txtTongThueNK;
        private IFS2008_TextBoxNumber txtTongChiPhi;
        private IFS2008_TextBoxNumber txtTongThue;
        private IFS2008_GroupBox ifS2008_GroupBox1;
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
        private IFS2008_Label ifS2008_Label5;
        private IFS2008_Label lblTonSoLuong;
        private IFS2008_Label ifS2008_Label12;
        private IFS2008_Label lblMaHang;
        #endregion

        #region Properties
        /// <summary>
        /// Read from the shared settings table frmParent.m_htBienht. If the DEFA_NGUONVON entry is
        /// missing, the indexer yields null and ToString throws.
        /// </summary>
        private string MA_NVON_DEFAULT
        {
            get
            {
                return frmParent.m_htBienht["DEFA_NGUONVON"].ToString();
            }
        }

        private string MA_CHUONG_DEFAULT
        {
            get
            {
                return frmParent.m_htBienht["DEFA_MACHUONG"].ToString();
            }
        }

        /// <summary>
        /// Takes the stored DEFA_MALOAIKHOAN code and passes it through
        /// getDataIFS.GetLoaiChamKhoan, so the result depends on the database and needs the helper
        /// created in Load.
        /// </summary>
        private string MA_LOAIKHOAN_DEFAULT
        {
            get
            {
                string strLoaiKhoanCu = frmParent.m_htBienht["DEFA_MALOAIKHOAN"].ToString();
                return getDataIFS.GetLoaiChamKhoan(strLoaiKhoanCu);
            }
        }

        /// <summary>
        /// Datatable search
        /// </summary>
        public System.Data.DataTable DataTableSearch
        {
            get { return _dtSearch; }
            set { _dtSearch = value; }
        }

        #region Lấy các tham số từ AddOns
        /// <summary>
        /// Lấy list dictionary params từ tag control
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> GetParams()
        {
            // Parsing happens once. After a successful parse, the cached dictionary is returned
            // without reading Tag again.
            if (this._params == null)
            {
                //vd: this.tag = param:key1=value1;key2=value2
                string param = "";
                // Only a Tag that begins with "param:" is parsed. For Tag "param:a=1;b=2", the
                // text after the first colon, "a=1;b=2", is kept.
                if (this.Tag != null && this.Tag.ToString().StartsWith("param:"))
                {
                    param = this.Tag.ToString().Substring(this.Tag.ToString().IndexOf(":") + 1);
                }

                // With no parameter text, _params is still null, so null is returned and the next
                // call tries to parse again.
                if (param.Length <= 0)
                {
                    return this._params;
                }

                string[] aParam = param.Split(';');
                this._params = new Dictionary<string, string>();

                // Each piece is split at its first '=', so "a=1" gives key "a" and value "1", and
                // "x=y=z" gives key "x" and value "y=z". A piece with no '=' makes Substring
                // throw; this includes the empty piece left by a trailing ';'. A repeated key
                // makes Add throw.
                foreach (string parameter in aParam)
                {
                    string key = parameter.Substring(0, parameter.IndexOf('='));
                    string value = parameter.Substring((parameter.IndexOf('=') + 1));
                    this._params.Add(key, value);
                }
            }
            return this._params;
        }

        /// <summary>
        /// Lấy param từ key chuyền vào.
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        private string GetParams(string strKey)
        {
            // Returns an empty string both when no parameters exist and when the dictionary is
            // empty. A key missing from a non-empty dictionary makes the indexer throw
            // KeyNotFoundException.
            Dictionary<string, string> parameters = this.GetParams();

            if (parameters == null)
            {
                return "";
            }

            if (parameters.Count <= 0)
            {
                return "";
            }

            return parameters[strKey];
        }
        #endregion

        /// <summary>
        /// The voucher type code as currently shown in cbbLoaiCT. Load uses it to look up the last
        /// voucher number, and Delete uses it to update that number.
        /// </summary>
        public string LoaiCTU
        {
            get { return this.cbbLoaiCT.Text; }
        }

        private char NHAP_XUAT
        {
            get
            {
                // VT1 and VT2 map to 'N', and VT3 to VT5 map to 'X'. For any other text the
                // previous value is kept, so after VT3 an unrecognised code still yields 'X'.
                switch (cbbLoaiCT.Text)
                {
                    case "VT1":
                        this._NhapXuat = 'N';
                        break;
                    case "VT2":
                        this._NhapXuat = 'N';
                        break;
                    case "VT3":
                        this._NhapXuat = 'X';
                        break;
                    case "VT4":
                        this._NhapXuat = 'X';
                        break;
                    case "VT5":
                        this._NhapXuat = 'X';
                        break;
                    default:
                        break;
                }
                return this._NhapXuat;
            }
        }
        public void SetDataTableSearch(DataTable tblFiltered)
        {
            // Rebinds the left grid with the result of GetCTU_NXHH called without a key.
            dgrLeft_Bind(GetCTU_NXHH());
        }
        #endregion

        #region Constructor
        public frmCNCT_HH2()
        {
            // The designer controls must exist before the GoTo button is linked to the left grid
            // and the toolbar is changed below.
            InitializeComponent();
            this.btnGoTo.referDgr(ref this.dgrLeft);

            // Adds the show-invoice-info item to the tbDDbtn1 drop-down. The drop-down is then
            // inserted before the last two toolbar items and made visible.
            miHienThongTinHDon = CSupportMethod.createMenuItem(Resources.a53, "miInBX", "Hiện thông tin hóa đơn", new EventHandler(this.miHienThongTinHDon_Click));
            toolbar.tbDDbtn1.DropDownItems.AddRange(new ToolStripItem[] { miHienThongTinHDon });
            toolbar.Items.Insert(toolbar.Items.Count - 2, toolbar.tbDDbtn1);
            toolbar.tbDDbtn1.Visible = true;

            // The refresh button and its separator are hidden, but toolbar_click still toggles the
            // button's Enabled state.
            toolbar.tbbtnRefresh.Visible = false;
            toolbar.sepaRefresh.Visible = false;


            // The exchange rates and all totals are set to decimal entry with
            // ApterDecimal._Standard2 digits after the point. Only the rate box txtTyGiaTT also
            // gets a maximum length, OverDecimal._Standard.
            txtTyGiaHT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._Standard2;
            txtTyGiaHT.TextBoxNumber._IsDecimal = true;

            txtTyGiaTT.TextBoxNumber._NumOfAfterDigitDecimal = ApterDecimal._Standard2;
            txtTyGiaTT.TextBoxNumber._MaxLength = OverDecimal._Standard;
            txtTyGiaTT.TextBoxNumber._IsDecimal = true;

            txtTongTienHang._NumOfAfterDigitDecimal = ApterDecimal._Standard2;
            txtTongTienHang._IsDecimal = true;

            txtTongChietKhau._NumOfAfterDigitDecimal = ApterDecimal._Standard2;
            txtTongChietKhau._IsDecimal = true;

            txtTongThue._NumOfAfterDigitDecimal = ApterDecimal._Standard2;
            txtTongThue._IsDecimal = true;

            txtTongChiPhi._NumOfAfterDigitDecimal = ApterDecimal._Standard2;
            txtTongChiPhi._IsDecimal = true;

            txtTongCong._NumOfAfterDigitDecimal = ApterDecimal._Standard2;
            txtTongCong._IsDecimal = true;

            txtTongThueNK._NumOfAfterDigitDecimal = ApterDecimal._Standard2;
            txtTongThueNK._IsDecimal = true;

            txtTongThueTTDB._NumOfAfterDigitDecimal = ApterDecimal._Standard2;
            txtTongThueTTDB._IsDecimal = true;

            // Clears the designer text so the stock label and the help box start empty.
            lblSoLuongTon.Text = "";
            lblHelp.Text = "";

            //Sự kiện trong label helpbox khi có sự chọn, focus vào control search
            cbbDTPhapNhan.gotFocusDelegate = this.cbbListViewLabel_GotFocus;
            cbbDTPhapNhan.lostFocusDelegate = this.cbbListViewLabel_LostFocus;

            cbbPTNX.gotFocusDelegate = this.cbbListViewLabel_GotFocus;
            cbbPTNX.lostFocusDelegate = this.cbbListViewLabel_LostFocus;

            cbbKho.gotFocusDelegate = this.cbbListViewLabel_GotFocus;
            cbbKho.lostFocusDelegate = this.cbbListViewLabel_LostFocus;

            cbbMaNTE.gotFocusDelegate = this.cbbListViewLabel_GotFocus;
            cbbMaNTE.lostFocusDelegate = this.cbbListViewLabel_LostFocus;

            // This plain text box uses the standard focus events instead of the delegate
            // properties of the list-view combos, but it shows the same help text.
            txtSoCTGS.GotFocus += new EventHandler(txtSoCTGS_GotFocus);
            txtSoCTGS.LostFocus += new EventHandler(txtSoCTGS_LostFocus);
            this.SetEventForCbb();


            // THANH_TIEN is added only when the list does not exist yet; an existing list is left
            // as it is.
            if (dgrChiTiet.arrColNotSetHeader == null)
            {
                dgrChiTiet.arrColNotSetHeader = new ArrayList();
                dgrChiTiet.arrColNotSetHeader.Add("THANH_TIEN");
            }
        }
        #endregion

        #region HelpBox event

        /// <summary>
        /// The help text appears while a lookup field has focus and is cleared when the field loses
        /// focus. The handlers below do the same for the list-view combos.
        /// </summary>
        void txtSoCTGS_GotFocus(object sender, EventArgs e)
        {
            this.lblHelp.Text = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        }

        void txtSoCTGS_LostFocus(object sender, EventArgs e)
        {
            this.lblHelp.Text = "";
        }

        void cbbListViewLabel_LostFocus(object sender)
        {
            lblHelp.Text = "";
        }

        void cbbListViewLabel_GotFocus(object sender)
        {
            lblHelp.Text = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        }

        void cbbListView_TimKiem_LostFocus(object sender)
        {
            lblHelp.Text = "";
        }

        /// <summary>
        /// For search-only fields, which get the shorter F3 hint instead of the full lookup hint.
        /// </summary>
        void cbbListView_TimKiem_GotFocus(object sender)
        {
            lblHelp.Text = MESSAGE_HELP_TIMKIEM;
        }
        #endregion

        #region Can thiệp vào Form cha
        private void miHienThongTinHDon_Click(object sender, EventArgs e)
        {
            // Toggles the invoice panel and changes the menu text so it always names the action
            // the next click will perform.
            pnlTTHoaDon.Visible = !pnlTTHoaDon.Visible;
            if (pnlTTHoaDon.Visible)
                miHienThongTinHDon.Text = "Ẩn thông tin hóa đơn";
            else
                miHienThongTinHDon.Text = "Hiện thông tin hóa đơn";
        }

        #region Menu in
        private void miInBX_Click(object sender, EventArgs e)
        {
            InPhieu();
        }
        #endregion
        #region Filter
        private void miFilter_Click(object sender, EventArgs e)
        {
           
        }
        #endregion
        #endregion


        #region Sự kiện lỗi(Load, Resize, Closing)
        /// <summary>
        /// Order matters here. The form starts in browse mode with read-only controls. getDataIFS
        /// must exist before any setting or lookup is read, and both grids are bound to the
        /// placeholder key "-1" before the combos receive their tables.
        /// </summary>
        private void frmCNCT_HH2_Load(object sender, EventArgs e)
        {
            action = ToolbarClick.Default;
            this.ControlReadOnly(true);
            txtUSERS__USER_NAME.Text = IFS2008_Controls.frmParent.m_strUser;
            getDataIFS = new GetDataIFS(this.m_getData, this.m_updateData);

            // _PPTinh is read only when the shared-method setting is true.
            _ChungPPT = ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("DEFAULT_PPT"));
            if (_ChungPPT)
            {
                _PPTinh = ConvertIFS.ToInt32(getDataIFS.GetGIA_TRI_BIEN_HT("PPTINHGV_VTHH"));
            }

            // The voucher-register panel is shown only when the DEFA_HINHTHUC_SOKT setting equals
            // this exact text; any other value hides it.
            if (getDataIFS.GetGIA_TRI_BIEN_HT("DEFA_HINHTHUC_SOKT").ToString() == "Chứng từ ghi sổ")
                pnlCTGS.Visible = true;
            else
                pnlCTGS.Visible = false;

            dgrLeft_Bind(GetCTU_NXHH("-1"));
            dgrLeft_Format();
            dgrChiTiet_Bind("-1");
            dgrChiTiet_Format();

            cbbLoaiCT.dataTable = getDataIFS.GetDM_CTUKT();
            cbbMaNTE.dataTable = getDataIFS.GetNgoaiTe();
            cbbDTPhapNhan.dataTable = getDataIFS.GetDTPhapNhan();
            cbbPTNX.dataTable = getDataIFS.GetDM_PTNX();
            cbbKho.dataTable = getDataIFS.GetKho();

            // Looks up the last voucher number for the type currently in cbbLoaiCT. Add and Copy
            // derive the next number from this text.
            txtLAST_CTU.Text = this.getDataIFS.GetLastSoCTU(this.LoaiCTU).ToString();
            frmCNCT_HH2_loc = this;
        }

        private void frmCNCT_HH2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing asks to save only in Edit, Copy and Add. While browsing the form closes
            // without asking.
            if (action == ToolbarClick.Edit || action == ToolbarClick.Add || action == ToolbarClick.Copy)
            {
                // Yes validates and then saves, and a failed validation cancels closing so the
                // data can be corrected. No closes without saving, and Cancel keeps the form open.
                DialogResult d = alert.showDialog("Bạn có lưu không?", alertStyle.YesNoCancel);
                if (d == DialogResult.Yes)
                {
                    if (!IsValid())
                    {
                        e.Cancel = true;
                        return;
                    }
                    // A successful save lets the form close. A failed save falls through, returns
                    // the form to browse mode with read-only controls, and cancels closing.
                    if (SaveData())
                    {
                        return;
                    }

                    this.dgrLeft.Enabled = true;
                    this.btnGoTo.Enabled = true;
                    this.toolbar_click(ToolbarClick.Default);
                    this.ControlReadOnly(true);
                    e.Cancel = true;
                    return;
                }
                else if (d == DialogResult.No)
                { return; }
                else
                    e.Cancel = true;
            }
        }
        #endregion


        #region Sự kiện chính
        #region Toolbar event
        /// <summary>
        /// Sets the button states for a mode. Add, Copy and Edit leave only Save and Cancel
        /// enabled, while Save, Cancel and the default branch restore the browsing buttons. The
        /// Save branch leaves action unchanged, and Delete changes nothing.
        /// </summary>
        private void toolbar_click(ToolbarClick e)
        {
            switch (e)
            {
                case ToolbarClick.Add:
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

                case ToolbarClick.Save:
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

                case ToolbarClick.Cancel:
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

                case ToolbarClick.Copy:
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

                case ToolbarClick.Edit:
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

                case ToolbarClick.Delete:
                    break;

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

        /// <summary>
        /// Edit needs a voucher in the list; with an empty left grid the form stays as it is.
        /// </summary>
        private void toolbar_tbbtnEdit_Click(object sender, EventArgs e)
        {
            if (this.dgrLeft.Rows.Count == 0)
                return;

            // The left grid and GoTo are disabled so the selection cannot move while the voucher
            // is being edited.
            this.dgrLeft.Enabled = false;
            this.btnGoTo.Enabled = false;

            isUpdate = true;
            this.toolbar_click(ToolbarClick.Edit);
            this.ControlReadOnly(false);
            // Keeps the voucher number from before editing, because the user may change the text
            // box.
            this._soPhieuHienTai = this.txtSoPhieuXuat.Text;

            this.cbbLoaiCT.Focus();
        }

        /// <summary>
        /// Needs a voucher in the list and a Yes to the confirmation; otherwise nothing is touched.
        /// </summary>
        private void toolbar_tbbtnDel_Click(object sender, EventArgs e)
        {
            if (this.dgrLeft.Rows.Count == 0)
                return;
            if (alert.showDialog(MESSAGE_CONFIRM_DELETE, alertStyle.YesNo) == DialogResult.No)
                return;

            // Every step below shares one transaction. Each later step runs only if all earlier
            // ones succeeded, and any failure rolls back the whole transaction.
            connection = new NpgsqlConnection(frmParent.m_strCon);
            connection.Open();
            transaction = connection.BeginTransaction();
            bool result = false;

            object intKeyNHAP_XUAT;
            intKeyNHAP_XUAT = this.dgrLeft.CurrentRow.Cells["PR_KEY"].Value;
            bool isNHAP = this.dgrLeft.CurrentRow.Cells["NHAP_XUAT"].Value.ToString() == "N";
            result = DeleteHDON_NX(intKeyNHAP_XUAT);
            //Nếu xóa phiếu mới nhất --> cập nhật lại lát đưa
            if (this.txtSoPhieuXuat.Text.Equals(this.txtLAST_CTU.Text))
            {
                // When the deleted voucher carries the last issued number, the stored last number
                // steps back through GeneratePreviousString, and the text box changes only after
                // that database update succeeds. For any other voucher this step is skipped.
                if (result)
                {
                    string strLastCTU = CSupportMethod.GeneratePreviousString(this.txtLAST_CTU.Text);
                    result = this.UpdateLAST_CTU(this.LoaiCTU, strLastCTU);
                    if (result)
                        this.txtLAST_CTU.Text = strLastCTU;
                }
            }

            // Next the voucher's CTU_NXHH rows and then its SLGOC rows are removed by the same
            // key. A failure here also undoes the earlier header delete and the change to the last
            // number.
            if (result)
                result = this.DeleteCTU_NXHH(intKeyNHAP_XUAT);
            //xóa SLGOC
            if (result)
                result = DeleteSLGOC(intKeyNHAP_XUAT);

            if (result)
            {
                transaction.Commit();
                connection.Close();

                // After the commit, the row is removed from the grid directly rather than by
                // reloading the list.
                UtilVTHH.DeleteDataGridViewRow(this.dgrLeft);
                // Moving to NGAY_CTU and back forces a current-cell change even when SO_CTU is
                // already current. When no row is left, ResetControl1 runs instead.
                if (this.dgrLeft.CurrentRow != null)
                    if (this.dgrLeft.CurrentCell.ColumnIndex == this.dgrLeft.CurrentRow.Cells["SO_CTU"].ColumnIndex)
                    {
                        this.dgrLeft.CurrentCell = this.dgrLeft.CurrentRow.Cells["NGAY_CTU"];
                        this.dgrLeft.CurrentCell = this.dgrLeft.CurrentRow.Cells["SO_CTU"];
                    }
                    else
                    {
                        this.dgrLeft.CurrentCell = this.dgrLeft.CurrentRow.Cells["SO_CTU"];
                    }
                else
                    this.ResetControl1();
            }
            else
            {
                transaction.Rollback();
                connection.Close();
                alert.showDialog("Xóa không thành công.", alertStyle.Error);
            }
        }

        /// <summary>
        /// Copy keeps the shown voucher's data in the controls and only proposes a new number, and
        /// isUpdate false marks the voucher as new.
        /// </summary>
        private void toolbar_tbbtnCopy_Click(object sender, EventArgs e)
        {
            if (this.dgrLeft.Rows.Count == 0)
                return;

            this.dgrLeft.Enabled = false;
            this.btnGoTo.Enabled = false;

            isUpdate = false;
            this.toolbar_click(ToolbarClick.Copy);
            this.ControlReadOnly(false);

            // The next number is used only if it fits within the text box's MaxLength; otherwise
            // the copied number stays in the field.
            if (( CSupportMethod.GenerateNextString(this.txtLAST_CTU.Text).Length) <= this.txtSoPhieuXuat.MaxLength)
                this.txtSoPhieuXuat.Text = CSupportMethod.GenerateNextString(this.txtLAST_CTU.Text); ;

            this.cbbLoaiCT.Focus();
        }

        private void toolbar_tbbtnCancel_Click(object sender, EventArgs e)
        {
            // EndEdit closes any open cell edit before the controls are rebound from the selected
            // voucher, so unsaved changes are replaced.
            this.dgrChiTiet.EndEdit();
            this.dgrLeft.Enabled = true;
            this.btnGoTo.Enabled = true;

            this.toolbar_click(ToolbarClick.Default);
            this.ControlReadOnly(true);

            if (this.dgrLeft.CurrentRow == null)
            {                
                // With no voucher selected, -1 is passed as the key, the same placeholder Load
                // uses.
                this.BindControl(-1);
                return;
            }

            this.BindControl(this.dgrLeft.CurrentRow.Cells["PR_KEY"].Value);
        }

        private void toolbar_tbbtnAdd_Click(object sender, EventArgs e)
        {
            // ResetControl1 runs before the controls become editable. Delete also calls it when no
            // row remains.
            this.ResetControl1();

            this.dgrLeft.Enabled = false;
            this.btnGoTo.Enabled = false;

            isUpdate = false;
            this.toolbar_click(ToolbarClick.Add);
            this.ControlReadOnly(false);

            // If the generated number would exceed MaxLength, the field keeps whatever
            // ResetControl1 left in it.
            if (( CSupportMethod.GenerateNextString(this.txtLAST_CTU.Text).Length) <= this.txtSoPhieuXuat.MaxLength)
                this.txtSoPhieuXuat.Text = CSupportMethod.GenerateNextString(this.txtLAST_CTU.Text); ;

            //Set gia tri mac dinh cho ngay hach toan kh vaof form
            txtNgayHT.Date_DatabaseType = DateTime.Now;
            txtNgayNhapXuat.Date_DatabaseType = DateTime.Now;

            // Focus starts on the voucher type, whose text drives LoaiCTU and NHAP_XUAT.
            this.cbbLoaiCT.Focus();
        }

        private void toolbar_tbbtnRefresh_Click(object sender, EventArgs e)
        {
            // Only returns the controls to read-only. The button states and action are unchanged,
            // and the constructor hides this button.
            this.ControlReadOnly(true);
        }
        #endregion
        #endregion
    }
}
