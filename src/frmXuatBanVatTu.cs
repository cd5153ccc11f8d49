/*
 * A data-entry form for outgoing goods vouchers, hosted as an MDI child and built on
 * frmCNCT_VTHH_Parent. The constructor adjusts the layout to the screen width, fixes X as the
 * direction flag, and wires focus handlers that show key hints in lblHelp. On Load,
 * frmXuatBan_Load creates getDataIFS and reads system settings through it: it blanks default codes
 * that are missing from their catalogs, picks the pricing method, shows or hides the pricing
 * button and the CTGS panel, binds both grids to an empty key of "-1", and fills the combo lists.
 * The shared action field carries the toolbar mode, and the closing handler checks it to decide
 * whether to offer a save.
 */
using System;
using System.Data;
using System.Collections.Generic;
using IFS2008_Controls;
using IFS.Data;

namespace VTHH
{
    public partial class frmXuatBan : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Loaded in frmXuatBan_Load from the SUDUNG_DUYET_CTU system setting, so it is false until
        /// the form has loaded.
        /// </summary>
        private bool SUDUNG_DUYET_CTU = false;
        /// <summary>
        /// The current toolbar mode. Load sets it to Default, and the closing handler prompts for a
        /// save only when it is Edit, Add or Copy.
        /// </summary>
        private ToolbarClick action;
        private object ctnxKey;       
        private bool isUpdate = false;        

        private bool _isBindingSource;
        private Npgsql.NpgsqlConnection connection;
        private Npgsql.NpgsqlTransaction transaction;
        private IFS.Data.GetDataIFS getDataIFS;
        private System.Collections.Hashtable _htbCTU_NXHH = null;
        private DataTable _dtSearch = null;
        private Dictionary<string, string> _params = null;
        private int _intCurrentRowIndex;
        private int _intCurrentColumnIndex;
        private decimal _tyGiaTT = 0;
        private bool applyCostOnSave = false;
        private Dictionary<string, string> _cotSoTienDinhKhoan;

        private IFS2008_Controls.IFS2008_cbbListview _cboDVT;
        private IFS2008_Controls.IFS2008_cbbListview _cboDM_THUE;
        private IFS2008_Controls.IFS2008_cbbListview _cboGiaDichDanh;
        private IFS2008_Controls.IFS2008_cbbListview _cboDTTH;
        private bool hande_CellValueChanged_CbbTK_NO_CO;
        /// <summary>
        /// Created in code rather than by the designer. The constructor clears its text and adds it
        /// to pnlBottomRight after InitializeComponent has run.
        /// </summary>
        IFS2008_Label lblDonViTinhGoc = new IFS2008_Label();

        private const bool DA_DUYET = false;

        /// <summary>
        /// Holds a space until the constructor sets it to 'X'. It is read back through NHAP_XUAT.
        /// </summary>
        private char _NhapXuat = ' ';
        private string _soPhieuHienTai = "-1";
        /// <summary>
        /// Load replaces this default with the DEFAULT_PPT setting. Only when the result is true is
        /// _PPTinh read from PPTINHGV_VTHH.
        /// </summary>
        private bool _ChungPPT = true;
        /// <summary>
        /// Stays -1 when _ChungPPT is false, so no pricing-method code matches in Load,
        /// applyCostOnSave stays false and the refresh button stays hidden.
        /// </summary>
        private int _PPTinh = -1;
        private string _MASO_VAT = "";
        private System.Data.DataTable m_tbDTPN = new System.Data.DataTable();
        private System.Collections.SortedList m_stListDTPN = new System.Collections.SortedList();

        #region Định nghĩa const

        /// <summary>
        /// Pricing method codes compared against _PPTinh, which is read from the system setting
        /// PPTINHGV_VTHH in frmXuatBan_Load.
        /// </summary>
        private const int PPTINHGIA_DICH_DANH = 5;
        /// <summary>
        /// In Load, code 2 makes the APGIAPXTD setting drive applyCostOnSave, and codes 3 and 4
        /// make the relabelled refresh button visible.
        /// </summary>
        private const int PPTINHGIA_BINH_QUAN_LIEN_HOAN = 2;
        private const int PPTINHGIA_NTXT = 3;
        private const int PPTINHGIA_NSXT = 4;

        /// <summary>
        /// Passed as the group code to GetDM_PTNX_ByNhom in Load to fill the cbbPTNX list.
        /// </summary>
        private const string MA_NPTNX = "XB";

        #region Text các trường đặc biệt
        /// <summary>
        /// Shown in lblHelp while a list combo has focus. The identical text in the next constant
        /// is used for txtSoCTGS, and the search text is used by the TimKiem handlers.
        /// </summary>
        private const string MESSAGE_HELP_CBBLISTVIEWLABEL = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        private const string MESSAGE_HELP_TEXTBOX = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        private const string MESSAGE_HELP_TIMKIEM = "F3 để mở Form tìm kiếm";
        #endregion

        #region Text các thông báo
        private const string MESSAGE_NUMBEROVERFLOW = "Số lượng hoặc đơn giá nhập quá lớn. Làm ơn nhập lại.";
        private const string MESSAGE_CONFIRM_DELETE = "Bạn có muốn xóa chứng từ này không?";
        private const string MESSAGE_CONFIRM_SAVE = "Bạn có muốn lưu không?";
        private const string MESSAGE_KHOA_SO_EDIT = "Đã khóa sổ kế toán bạn không được phép sửa đổi chứng từ.";
        private const string MESSAGE_KHOA_SO_DELETE = "Đã khóa sổ kế toán bạn không được phép xóa chứng từ.";
        private const string MESSAGE_KHOA_SO_SAVE = "Đã khóa sổ kế toán bạn không được phép lưu chứng từ.";
        #endregion

        private object _currentCellValue;

        #endregion

        private bool rowUpdate;
        private int intKeyHDON_NX_Update;
        private int intKeyHDON_NX;
        private int intKeySLGOC;
        private System.Data.DataTable _dtDM_HHOA_TK;
        private IFS2008_Controls.IFS2008_TextBox m_txtMAcurrent;
        private System.Data.DataTable dtTableCTGS;
        private object objTemp;
        public System.Windows.Forms.Form frmParentDM;
        private System.Data.DataTable dtDM_DTPN;

        private System.ComponentModel.IContainer components;
        private IFS2008_Controls.IFS2008_cbbListview_Label cbbLoaiCT;
        private IFS2008_Controls.IFS2008_ToolStrip_Standard toolbar;
        private IFS2008_Controls.IFS2008_TextBox txtUSERS__USER_NAME;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label12;
        private IFS2008_Controls.IFS2008_TextBox txtLAST_CTU;
        private IFS2008_Controls.IFS2008_btnGoTo btnGoTo;
        private IFS2008_Controls.IFS2008_DataGridView dgrLeft;
        private IFS2008_Controls.IFS2008_SplitContainer ifS2008_SplitContainer1;
        private IFS2008_Controls.IFS2008_Label lblUSERS__USER_NAME;
        private IFS2008_Controls.IFS2008_Label lblLAST_CTU;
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

        #region Các hàm delegate, event system

      
        /// <summary>
        /// Reads the shared setting table on every access. Load blanks this entry when the code is
        /// not in DM_NVON, so the property can return an empty string. The key has to be present,
        /// because ToString is called on the looked-up value.
        /// </summary>
        private string MA_NVON_DEFAULT
        {
            get { return frmParent.m_htBienht["DEFA_NGUONVON"].ToString(); }
        }
        private string MA_CHUONG_DEFAULT
        {
            get { return frmParent.m_htBienht["DEFA_MACHUONG"].ToString(); }
        }
        /// <summary>
        /// Passes the stored default through getDataIFS.GetLoaiChamKhoan, so it can be used only
        /// after frmXuatBan_Load has created getDataIFS.
        /// </summary>
        private string MA_LOAIKHOAN_DEFAULT
        {
            get
            {
                string maLoaiKhoan = frmParent.m_htBienht["DEFA_MALOAIKHOAN"].ToString();
                return getDataIFS.GetLoaiChamKhoan(maLoaiKhoan);
            }
        }
        /// <summary>
        /// A missing SUDUNG_CLK key counts as true. Only a key that is present is converted with
        /// ConvertIFS.ToBoolean. The next two properties follow the same rule.
        /// </summary>
        private bool SUDUNG_CLK
        {
            get
            {
                if (!frmParent.m_htBienht.ContainsKey("SUDUNG_CLK"))
                    return true;
                return IFS.ConvertIFS.ToBoolean(frmParent.m_htBienht["SUDUNG_CLK"].ToString());
            }
        }

        private bool SUDUNG_PBAN
        {
            get
            {
                if (!frmParent.m_htBienht.ContainsKey("SUDUNG_PHONGBAN"))
                    return true;
                return IFS.ConvertIFS.ToBoolean(frmParent.m_htBienht["SUDUNG_PHONGBAN"].ToString());
            }
        }

        private bool SUDUNG_DINHKHOAN_DONGTHOI
        {
            get
            {
                if (!frmParent.m_htBienht.ContainsKey("SUDUNG_DINHKHOAN_DONGTHOI"))
                    return true;
                return IFS.ConvertIFS.ToBoolean(frmParent.m_htBienht["SUDUNG_DINHKHOAN_DONGTHOI"].ToString());
            }
        }

        public System.Data.DataTable DataTableSearch
        {
            get
            {
                return this._dtSearch;
            }
            set
            {
                this._dtSearch = value;
            }
        }

        /// <summary>
        /// Parses the form's Tag lazily and caches the result. For example, Tag
        /// "param:LoaiCTU=A;Kho=K1" gives the text after the first colon, "LoaiCTU=A;Kho=K1", which
        /// becomes the pairs LoaiCTU→A and Kho→K1.
        /// </summary>
        private Dictionary<string, string> GetParams()
        {
            if (_params == null)
            {
                string strTag = "";
                if (this.Tag != null && this.Tag.ToString().StartsWith("param:"))
                    strTag = this.Tag.ToString().Substring(this.Tag.ToString().IndexOf(":")+1);
                // When Tag is null, lacks the "param:" prefix or has nothing after it, the method
                // returns null and _params stays null, so the Tag is parsed again on the next
                // call.
                if (strTag.Length == 0)
                    return _params;
                string[] strParameters = strTag.Split(';');
                _params = new Dictionary<string, string>();
                foreach (string strItem in strParameters)
                {
                    // Items without '=', including empty items from ";;", are skipped.
                    if (strItem.IndexOf('=') < 0)
                        continue;
                    // Only the first '=' splits an item, so "a=b=c" gives key a the value "b=c". A
                    // repeated key makes Dictionary.Add throw.
                    string strKey = strItem.Substring(0, strItem.IndexOf('='));
                    string strVal = strItem.Substring(strItem.IndexOf('=') + 1);
                    _params.Add(strKey, strVal);
                }
            }
            return _params;
        }

        /// <summary>
        /// Returns an empty string, never null, when there are no parameters or the key is absent.
        /// Load relies on this when it fills cbbLoaiCT.
        /// </summary>
        private string GetParams(string strKey)
        {
            Dictionary<string,string> prms = GetParams();
            if (prms == null)
                return "";
            if (prms.Count == 0)
                return "";
            if (!prms.ContainsKey(strKey))
                return "";
            return prms[strKey];
        }

        /// <summary>
        /// The voucher type code passed to GetLastSoCTU in Load and to the filter form in
        /// miFilter_Click.
        /// </summary>
        public string LoaiCTU { get { return "VT3"; } }

        private Char NHAP_XUAT
        {
            get { return _NhapXuat; }
        }

        /// <summary>
        /// Removes the first column from the table the caller passed in, not from a copy, and then
        /// binds the rest to dgrLeft. The table needs at least one column.
        /// </summary>
        public void SetDataTableSearch(DataTable tblFiltered)
        {
            tblFiltered.Columns.RemoveAt(0);
            dgrLeft_Bind(tblFiltered);
        }

        public frmXuatBan()
        {
            InitializeComponent();
            lblDonViTinhGoc.Text = "";
            pnlBottomRight.Controls.Add(lblDonViTinhGoc);
            // On screens narrower than 1000 px, widths are scaled with integer arithmetic. For
            // example, a 201 px cbbKho becomes 201*3/4 = 150 px. Its text box is halved, while the
            // other two combos' text boxes keep three quarters.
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
                toolbar.tbbtnRefresh.Width = toolbar.tbbtnRefresh.Width * 3 / 4;
                dgrChiTiet.Height = dgrChiTiet.Height * 3 / 4;
                // Moves the bottom panel up to sit one pixel below the shortened detail grid, and
                // brings lblHelp to the front so the moved panel does not cover it.
                pnlBottomRight.Location = new System.Drawing.Point(5, dgrChiTiet.Bottom + 1);
                lblHelp.BringToFront();
            }
            else
            {
                // On wider screens the three combos are widened by a fixed number of pixels
                // instead.
                cbbKho.Width = cbbKho.Width + 50;
                cbbDTPhapNhan.Width = cbbDTPhapNhan.Width + 60;
                cbbPTNX.Width = cbbPTNX.Width + 60;
            }
            btnGoTo.referDgr(ref dgrLeft);
            // The refresh button starts hidden and is relabelled for pricing. Load shows it again
            // only for pricing codes 3 and 4.
            toolbar.tbbtnRefresh.Visible = false;
            toolbar.sepaRefresh.Visible = false;
            toolbar.tbbtnRefresh.Text = "Áp giá";
            toolbar.tbbtnRefresh.Image = global::VTHH.Properties.Resources.calculator;
            // Fixes this form as the outgoing direction. NHAP_XUAT returns this value.
            _NhapXuat = 'X';
            //Định dạng textbox
            txtTyGiaHT.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.TyGia;
            txtTyGiaTT.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.TyGia;
            txtTongTienHang.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongTienHang.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.TIEN;
            txtTongChietKhau.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongChietKhau.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.TIEN;
            txtTongThue.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongThue.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.TIEN;
            txtTongChiPhi.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongChiPhi.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.TIEN;
            txtTongCong.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongCong.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.TIEN;
            txtTongThueNK.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongThueNK.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.TIEN;
            txtTongThueTTDB.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongThueTTDB.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.TIEN;

            //Tón & Số lượng & Tên vật tư
            lblSoLuongTon.Text = "";
            lblHelp.Text = "";
            lblMaHang.Text = "";
            lblTonSoLuong.Text = "";
            lblTenVTU.Text = "";
            //Set ev cho các cbbListview
            cbbDTPhapNhan.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbbDTPhapNhan.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            cbbPTNX.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbbPTNX.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            cbbKho.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbbKho.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            cbbMaNTE.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbbMaNTE.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);

            this.txtSoCTGS.GotFocus += new EventHandler(txtSoCTGS_GotFocus);
            this.txtSoCTGS.LostFocus += new EventHandler(txtSoCTGS_LostFocus);

            // The six flags are passed as given to SetEventForTextBoxMa. The two settings after it
            // point the template code box at frmDM_MAUHDON and bind F9 to open it.
            SetEventForTextBoxMa(txtMA_MAUHDON, true, true, true, true, true, true);
            this.txtMA_MAUHDON.FormName = "frmDM_MAUHDON";
            this.txtMA_MAUHDON.keyNameOpenForm = "F9";

            SetEventForCbb();
            // These labels and the check box caption are set in code, which overrides their
            // designer text.
            lblKho.Text = "Kho xuất"; lblNgayNhapXuat.Text = "Ngày xuất"; lblSoPhieu.Text = "Số P.Xuất"; chkXuatNhapKhau.Text = "Xuất khẩu";
            
            // The list is created when it is null so that the THANH_TIEN column can be added to
            // the grid's arrColNotSetHeader list.
            if (dgrChiTiet.arrColNotSetHeader == null)
                dgrChiTiet.arrColNotSetHeader = new System.Collections.ArrayList();
            dgrChiTiet.arrColNotSetHeader.Add("THANH_TIEN");
            this.txtNgayNhapXuat.LostFocus += new EventHandler(txtNgayNhapXuat_LostFocus);       

            
        }

        private void txtSoCTGS_GotFocus(object sender, EventArgs e)
        {
            lblHelp.Text = MESSAGE_HELP_TEXTBOX;
        }

        private void txtSoCTGS_LostFocus(object sender, EventArgs e)
        {
            lblHelp.Text = "";
        }

        /// <summary>
        /// Clears the hint. Matching cbbKho by control Name sends it behind its neighbours, and the
        /// focus handler below does the same.
        /// </summary>
        private void cbbListViewLabel_LostFocus(object sender)
        {
            lblHelp.Text = "";
            if ((sender as System.Windows.Forms.Control).Name == cbbKho.Name)
            {
                (sender as System.Windows.Forms.Control).SendToBack();
            }
        }
        private void cbbListViewLabel_GotFocus(object sender)
        {
            lblHelp.Text = MESSAGE_HELP_CBBLISTVIEWLABEL;
            if ((sender as System.Windows.Forms.Control).Name == cbbKho.Name)
            {
                (sender as System.Windows.Forms.Control).SendToBack();
            }
        }

        /// <summary>
        /// Same hint pattern for search-only fields, with the shorter F3 text.
        /// </summary>
        private void cbbListView_TimKiem_LostFocus(object sender)
        {
            lblHelp.Text = "";
        }

        private void cbbListView_TimKiem_GotFocus(object sender)
        {
            lblHelp.Text = MESSAGE_HELP_TIMKIEM;
        }

        #endregion

        #region Xử lý và in phiếu XUẤT

        private void miInBX_Click(object sender, EventArgs e)
        {
            InPhieu();
        }

        /// <summary>
        /// Looks through the MDI siblings for a form named frmLocCTU. The loop does not stop at the
        /// first match, so every match is activated and the last one is kept. Only when none is
        /// found is a new filter form created and shown, and btnFilterFromForm is called after
        /// Show. base.MdiParent must be set.
        /// </summary>
        private void miFilter_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Form formFilter = null;
            foreach (System.Windows.Forms.Form fr in base.MdiParent.MdiChildren)
            {
                if (fr.Name.Equals("frmLocCTU"))
                {
                    formFilter = fr;
                    fr.Activate();
                }
            }
            if (formFilter == null)
            {
                frmLocCTU frm = new frmLocCTU();
                frm.MdiParent = base.MdiParent;
                frm.Show();
                frm.btnFilterFromForm("frmXuatBan", LoaiCTU);
            }
            else
            {
                (formFilter as VTHH.frmLocCTU).btnFilterFromForm("frmXuatBan", LoaiCTU);
            }
        }
        #endregion

        #region Load form, dgrLeft, dgrRight
        /// <summary>
        /// The order of steps matters here. getDataIFS has to exist before the setting checks and
        /// the default-code properties that use it. The button column is inserted before
        /// dgrChiTiet_Bind so that it sits at index 0.
        /// </summary>
        private void frmXuatBan_Load(object sender, EventArgs e)
        {
            action = ToolbarClick.Default;
            ControlReadOnly(true);
            txtUSERS__USER_NAME.Text = frmParent.m_strUser;
            getDataIFS = new GetDataIFS(m_getData, m_updateData);
            // A default code that is not found in its catalog is replaced by an empty string in
            // the shared setting table. This affects every later reader of that table, not just
            // this form.
            if (!getDataIFS.IsExits("DM_NVON", "MA_NVON", frmParent.m_htBienht["DEFA_NGUONVON"].ToString()))
            {
                frmParent.m_htBienht["DEFA_NGUONVON"] = "";
            }
            if (!getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", frmParent.m_htBienht["DEFA_MACHUONG"].ToString()))
            {
                frmParent.m_htBienht["DEFA_MACHUONG"] = "";
            }
            if (!getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", frmParent.m_htBienht["DEFA_MALOAIKHOAN"].ToString()))
            {
                frmParent.m_htBienht["DEFA_MALOAIKHOAN"] = "";
            }

            SUDUNG_DUYET_CTU = IFS.ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("SUDUNG_DUYET_CTU"));
            _ChungPPT = IFS.ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("DEFAULT_PPT"));

            if (_ChungPPT)
            {
                // Read only when _ChungPPT is true. Otherwise _PPTinh keeps -1.
                _PPTinh = IFS.ConvertIFS.ToInt32(getDataIFS.GetGIA_TRI_BIEN_HT("PPTINHGV_VTHH"));
            }

            //Set button áp giá dự toán khi ở form nhập xuất
            if (_PPTinh == PPTINHGIA_BINH_QUAN_LIEN_HOAN)
            {
                // Outside the code-2 pricing method this stays at its default of false.
                applyCostOnSave = IFS.ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("APGIAPXTD"));
            }
            if (_PPTinh == PPTINHGIA_NSXT || _PPTinh == PPTINHGIA_NTXT)
            {
                toolbar.tbbtnRefresh.Visible = true;
            }
            else
            {
                toolbar.tbbtnRefresh.Visible = false;
            }
            // Compares the setting's text with a fixed label. When it differs, the CTGS panel is
            // hidden and the three panels shift by the difference in right edges. For example, if
            // pnlCTGS ends 150 px further right than pnlNgayHT, each of the three panels moves 150
            // px right.
            if (getDataIFS.GetGIA_TRI_BIEN_HT("DEFA_HINHTHUC_SOKT").ToString() == "Chứng từ ghi sổ")
            {
                pnlCTGS.Visible = true;
            }
            else
            {
                pnlCTGS.Visible = false;
                int deltaX = pnlCTGS.Right - pnlNgayHT.Right;
                pnlSoPhieu.Location = new System.Drawing.Point(pnlSoPhieu.Location.X + deltaX, pnlSoPhieu.Location.Y);
                pnlNgayNhapXuat.Location = new System.Drawing.Point(pnlNgayNhapXuat.Location.X + deltaX, pnlNgayNhapXuat.Location.Y);
                pnlNgayHT.Location = new System.Drawing.Point(pnlNgayHT.Location.X + deltaX, pnlNgayHT.Location.Y);
            }
            // "-1" is used as the key for the initial load of both grids, before the user picks a
            // voucher.
            dgrLeft_Bind(GetCTU_NXHH("-1"));
            dgrLeft_Format();

            // The unbound button column named nutAnHien is inserted first, so it stays the
            // leftmost column after binding.
            System.Windows.Forms.DataGridViewButtonColumn _dgrBtn = new System.Windows.Forms.DataGridViewButtonColumn();
            _dgrBtn.Name = "nutAnHien";
            dgrChiTiet.Columns.Insert(0, _dgrBtn);
            dgrChiTiet_Bind("-1");
            dgrChiTiet_Format();

            // The combo lists are filled after the grids are set up. Each list comes from a
            // separate getDataIFS call.
            cbbMaNTE.dataTable = getDataIFS.GetNgoaiTe();
            cbbDTPhapNhan.dataTable = getDataIFS.GetDTPhapNhan();
            cbbPTNX.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
            cbbKho.dataTable = getDataIFS.GetKho();
            // Shows the last voucher number recorded for the fixed LoaiCTU type.
            txtLAST_CTU.Text = getDataIFS.GetLastSoCTU(LoaiCTU).ToString();            
            // Takes the voucher type from the LoaiCTU Tag parameter. The box is left empty when
            // the Tag carries no such parameter.
            cbbLoaiCT.Text = GetParams("LoaiCTU");
        }
        #endregion

        #region frmCNCT_VTHH_KIEM_Form Closing
        /// <summary>
        /// Yes validates the data and then saves. A failed IsValid keeps the form open. A failed
        /// SaveData re-enables the left grid and GoTo button, returns the toolbar to Default, locks
        /// the controls and keeps the form open. No closes without saving, and any other answer
        /// cancels closing. Other modes close without a prompt.
        /// </summary>
        private void frmCNCT_HH2_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (action == ToolbarClick.Edit || action == ToolbarClick.Add || action == ToolbarClick.Copy )
            {
                System.Windows.Forms.DialogResult _result = alert.showDialog("Bạn có lưu không?", alertStyle.YesNoCancel);
                if (_result == System.Windows.Forms.DialogResult.Yes)
                {
                    if (IsValid() == false)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        if (!SaveData())
                        {
                            dgrLeft.Enabled = true;
                            btnGoTo.Enabled = true;
                            toolbar_click(ToolbarClick.Default);
                            ControlReadOnly(true);
                            e.Cancel = true;
                        }
                    }
                }
                else if (_result == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }
                else
                    e.Cancel = true;
            }
        }
        #endregion
    }
}
