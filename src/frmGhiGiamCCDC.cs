/*
 * Runs a Windows Forms screen for write-off documents ("Số ghi giảm", "Ngày giảm") of document
 * type VT8, built on frmCNCT_VTHH_Parent. The constructor sizes the controls, shrinking them on
 * screens narrower than 1000 pixels, and wires focus handlers that show help text in lblHelp. On
 * Load it creates the GetDataIFS helper, blanks default codes in the shared static
 * frmParent.m_htBienht table that are missing from their catalogs, reads system settings, binds
 * both grids with the key "-1" and fills the lookup combos. toolbar_click sets button states and
 * the action field, which FormClosing reads to offer a save before closing during Add, Edit or
 * Copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using IFS.Data;
using IFS2008_DataAccess;
using IFS2008_Controls;
using IFS2008_Util;
using System.Data;
using DANHMUC;
namespace VTHH
{

    public partial class frmGhiGiamCCDC : frmCNCT_VTHH_Parent
    {
        #region Properties
        /// <summary>
        /// Starts false and is overwritten in Load from the SUDUNG_DUYET_CTU system variable, so it
        /// only reflects the real setting after Load has run.
        /// </summary>
        private bool SUDUNG_DUYET_CTU = false;
        public DataTable DataTableSearch
        {
            get { return this._dtSearch; }
            set { this._dtSearch = value; }
        }
        /// <summary>
        /// Hàm lấy các tham số từ Tag của frmGhiGiamCCDC có dạng param:PPTINH=1;VAT_RA=2;VAT_VAO=3
        /// </summary>
        private Dictionary<string, string> GetParams()
        {
            // The dictionary is built at most once and then reused. When the Tag holds no
            // parameters, _params stays null, null is returned, and the Tag is checked again on
            // the next call.
            if (_params == null)
            {
                string strParams = "";
                // The Tag must start with "param:". Everything after the first ':' is kept, so
                // "param:PPTINH=1;VAT_RA=2" leaves "PPTINH=1;VAT_RA=2".
                if ((this.Tag != null) && this.Tag.ToString().StartsWith("param:"))
                    strParams = this.Tag.ToString().Substring(this.Tag.ToString().IndexOf(":") + 1);
                if (strParams.Length == 0)   // Nếu rỗng thì trả về _params.
                    return _params;

                string[] arrParams = strParams.Split(';');   // Nếu có param => xử lý tách thành có dạng param:PPTINH=1;VAT_RA=2;VAT_VAO=3
                _params = new Dictionary<string, string>();
                foreach (string p in arrParams)
                {
                    // Each piece is split at its first '=', so "PPTINH=1" gives key "PPTINH" and
                    // value "1", and "A=b=c" gives key "A" and value "b=c".
                    string strKey = p.Substring(0, p.IndexOf('='));
                    string strValue = p.Substring(p.IndexOf('=') + 1);
                    _params.Add(strKey, strValue);
                }
            }
            return _params;
        }

        /// <summary>
        /// Hàm lấy một tham số theo khóa, trả về chuỗi rỗng nếu không có
        /// </summary>
        private string GetParams(string strKey)
        {
            // A null dictionary (no parameters in the Tag), an empty dictionary and a missing key
            // all give "", so callers get "" rather than null.
            Dictionary<string, string> dicParams = this.GetParams();
            if (dicParams == null)
                return "";

            if (dicParams.Count == 0)
                return "";

            string strValue;
            if (!dicParams.TryGetValue(strKey, out strValue))
                return "";
            return strValue;
        }
        public string LoaiCTU
        {
            // The same "VT8" code is passed to frmLocCTU in miFilter_Click, and Load uses it to
            // fetch the last document number into txtLAST_CTU.
            get { return "VT8"; }
        }
        private char NHAP_XUAT
        {
            // _NhapXuat is set to 'X' in the constructor and is ' ' only before that point.
            get { return _NhapXuat; }
        }
        #endregion
        private string MA_NVON_DEFAULT
        {
            get
        {
            // Reads the shared static setting table. Load replaces this entry with "" when the
            // code is missing from DM_NVON, so after Load this returns either a known code or "".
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
        private string MA_LOAIKHOAN_DEFAULT
        {
            get
            {
                // The raw default is passed through getDataIFS.GetLoaiChamKhoan. getDataIFS is
                // only created in Load, so this property must not be read before Load runs.
                string strMA_LOAI_KHOAN = IFS2008_Controls.frmParent.m_htBienht["DEFA_MALOAIKHOAN"].ToString();
                return getDataIFS.GetLoaiChamKhoan(strMA_LOAI_KHOAN);
            }
        }
        private bool AP_DUNG_THUE_VAT
        {
            get
            {
                // VAT applies when the setting is absent. It is switched off only when the trimmed
                // value exactly matches the text "Không áp dụng thuế giá trị gia tăng" (VAT not
                // applied); any other value keeps it on.
                if (!IFS2008_Controls.frmParent.m_htBienht.Contains("DEFA_THUE_GTGT"))
                    return true;
                else if (IFS2008_Controls.frmParent.m_htBienht["DEFA_THUE_GTGT"].ToString().Trim() == "Không áp dụng thuế giá trị gia tăng")
                    return false;
                else
                    return true;
            }
        }
        /// <summary>
        /// Sử dụng ràng buộc chứng từ đồng thời, MacDinh="true"
        /// </summary>
        private bool SUDUNG_CLK
        {
            get
            {
                // A missing SUDUNG_CLK key means true. Otherwise the stored value is converted
                // with IFS.ConvertIFS.ToBoolean.
                if (!IFS2008_Controls.frmParent.m_htBienht.ContainsKey("SUDUNG_CLK"))
                    return true;
                else
                    return (IFS.ConvertIFS.ToBoolean(IFS2008_Controls.frmParent.m_htBienht["SUDUNG_CLK"].ToString()));
            }
        }
        /// <summary>
        /// Sử dụng định khoản đồng thời, MacDinh="true"
        /// </summary>
        private bool SUDUNG_DINHKHOAN_DONGTHOI
        {
            get
            {
                // As with SUDUNG_CLK, a missing key means true and a stored value goes through
                // IFS.ConvertIFS.ToBoolean.
                if (!IFS2008_Controls.frmParent.m_htBienht.ContainsKey("SUDUNG_DINHKHOAN_DONGTHOI"))
                    return true;
                else
                    return (IFS.ConvertIFS.ToBoolean(IFS2008_Controls.frmParent.m_htBienht["SUDUNG_DINHKHOAN_DONGTHOI"].ToString()));
            }
        }
        public void SetDataTableSearch(DataTable tblFiltered)
        {
            // Removes the first column from the caller's own table before binding it to the left
            // grid, so the table passed in is changed and must have at least one column.
            tblFiltered.Columns.RemoveAt(0);
            this.dgrLeft_Bind(tblFiltered);
        }

        public frmGhiGiamCCDC()
        {
            // lblDonViTinhGoc is created by its field initializer before this body runs, so it can
            // be cleared and added to pnlBottomRight here.
            this.InitializeComponent();
            this.lblDonViTinhGoc.Text = "";
            this.pnlBottomRight.Controls.Add(this.lblDonViTinhGoc);
           
            // Screens narrower than 1000 pixels get a smaller minimum size and narrower controls.
            // With integer math a 200-pixel combo becomes 200 * 3 / 4 = 150, and cbbKho's text box
            // is halved.
            if (Screen.PrimaryScreen.Bounds.Width < 1000)
            {
                this.MinimumSize = new System.Drawing.Size(700, 400);
                cbbKho.Width = cbbKho.Width * 3 / 4; cbbKho.widthTextbox = cbbKho.widthTextbox / 2;
                cbbDTPhapNhan.Width = cbbDTPhapNhan.Width * 3 / 4; cbbDTPhapNhan.widthTextbox = cbbDTPhapNhan.widthTextbox * 3 / 4;
                cbbPTNX.Width = cbbPTNX.Width * 3 / 4; cbbPTNX.widthTextbox = cbbPTNX.widthTextbox * 3 / 4;
                txtDienGiai.Width = txtDienGiai.Width * 3 / 5;
                toolbar.tbbtnExit.Width = toolbar.tbbtnExit.Width * 3 / 4;
                toolbar.tbbtnPrint.Width = toolbar.tbbtnPrint.Width * 3 / 4;
                toolbar.tbbtnDel.Width = toolbar.tbbtnDel.Width * 3 / 4;
                toolbar.tbbtnSave.Width = toolbar.tbbtnSave.Width * 3 / 4;
                toolbar.tbbtnEdit.Width = toolbar.tbbtnEdit.Width * 3 / 4;
                dgrChiTiet.Height = dgrChiTiet.Height * 3 / 4;
                // The detail grid has just been shortened, so pnlBottomRight is moved to sit one
                // pixel below the grid's new bottom edge.
                this.pnlBottomRight.Location = new System.Drawing.Point(5, dgrChiTiet.Bottom + 1);
                this.lblHelp.BringToFront();
            }
            else
            {
                // On wider screens the legal-entity and movement-method combos each gain 60 pixels
                // instead.
                cbbDTPhapNhan.Width = cbbDTPhapNhan.Width + 60; cbbPTNX.Width = cbbPTNX.Width + 60;
            }
            this.btnGoTo.referDgr(ref dgrLeft);
            this.toolbar.tbbtnRefresh.Visible = false;
            this.toolbar.sepaRefresh.Visible = false;
            // Marks this form as the 'X' side of stock movement; NHAP_XUAT returns this value.
            _NhapXuat = 'X';
            // Both exchange-rate boxes use the NgoaiTeTySo number type, while the seven total
            // boxes below are decimals with at most 2 decimal places.
            txtTyGiaHT.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.NgoaiTeTySo;
            txtTyGiaTT.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.NgoaiTeTySo;
            txtTongTienHang.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongTienHang.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Decimal;
            txtTongChietKhau.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongChietKhau.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Decimal;
            txtTongThue.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongThue.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Decimal;
            txtTongChiPhi.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongChiPhi.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Decimal;
            txtTongCong.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongCong.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Decimal;
            txtTongThueNK.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongThueNK.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Decimal;
            txtTongThueTTDB.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            txtTongThueTTDB.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.Decimal;
            //thong tin Hang
            this.lblSoLuongTon.Text = "";
            this.lblHelp.Text = "";
            lblMaHang.Text = "";
            lblTonSoLuong.Text = "";
            lblTenVTU.Text = "";
            lblNgayNhapXuat.Text = "Ngày giảm";
            lblSoPhieu.Text = "Số ghi giảm";
            // Each lookup combo shows the shortcut help in lblHelp on focus and clears it on
            // leaving, through the shared handlers in the Events region.
            this.cbbDTPhapNhan.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            this.cbbDTPhapNhan.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            this.cbbPTNX.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            this.cbbPTNX.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            this.cbbKho.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            this.cbbKho.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            this.cbbMaNTE.gotFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            this.cbbMaNTE.lostFocusDelegate = new IFS2008_Controls.Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            this.txtSoCTGS.GotFocus += new EventHandler(this.txtSoCTGS_GotFocus);
            this.txtSoCTGS.LostFocus += new EventHandler(this.txtSoCTGS_LostFocus);
            // SetEventForCbb is called after the focus delegates are assigned, so the combos are
            // fully wired before the form is shown.
            SetEventForCbb();
            // The list is created when null, so the Add below never runs on a null reference.
            if (dgrChiTiet.arrColNotSetHeader == null)
                dgrChiTiet.arrColNotSetHeader = new ArrayList();

            dgrChiTiet.arrColNotSetHeader.Add("THANH_TIEN");

            // Wires the LostFocus handler of the write-off date box.
            this.txtNgayNhapXuat.LostFocus += new EventHandler(txtNgayNhapXuat_LostFocus);

            // Puts the legal-entity combo first in the tab order.
            this.cbbDTPhapNhan.TabIndex = 0;
            this.lblDonViTinhGoc.Visible = false;
        }
        IFS2008_Label lblDonViTinhGoc = new IFS2008_Label();
        #region Events
        private void txtSoCTGS_GotFocus(object sender, EventArgs e)
        {
            this.lblHelp.Text = MESSAGE_HELP_TEXTBOX;
        }

        private void txtSoCTGS_LostFocus(object sender, EventArgs e)
        {
            this.lblHelp.Text = "";
        }
        private void cbbListViewLabel_LostFocus(object sender)
        {
            this.lblHelp.Text = "";
            // cbbKho is sent to the back on both focus gain and focus loss; the other combos only
            // update the help text.
            if ((sender as Control).Name == this.cbbKho.Name)
            {
                (sender as Control).SendToBack();
            }
        }
        private void cbbListViewLabel_GotFocus(object sender)
        {
            this.lblHelp.Text = MESSAGE_HELP_CBBLISTVIEWLABEL;
            if ((sender as Control).Name == this.cbbKho.Name)
            {
                (sender as Control).SendToBack();
            }
        }
        /// <summary>
        /// Sets a shorter help text that mentions only F3; it is not wired to any control in the
        /// constructor.
        /// </summary>
        private void cbbListView_TimKiem_LostFocus(object sender)
        {
            this.lblHelp.Text = "";
        }
        private void cbbListView_TimKiem_GotFocus(object sender)
        {
            this.lblHelp.Text = MESSAGE_HELP_TIMKIEM;
        }
        #endregion
        #region Variable
        #region const
        private const bool DA_DUYET = false;

        /// <summary>
        /// Together with _ChungPPT and _PPTinh, this constant is part of the pricing-method
        /// settings that Load reads.
        /// </summary>
        private const int PPTINHGIA_DICH_DANH = 5;//phương pháp tính đích danh
        /// <summary>
        /// Group code used in Load to limit cbbPTNX to the movement methods of this group.
        /// </summary>
        private const string MA_NPTNX = "GG";
        //message
        private const string MESSAGE_HELP_CBBLISTVIEWLABEL = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        private const string MESSAGE_HELP_TEXTBOX = "F3 để mở Form tìm kiếm, click đúp chuột hoặc F9 để mở Form danh mục";
        private const string MESSAGE_HELP_TIMKIEM = "F3 để mở Form tìm kiếm";
        private const string MESSAGE_NUMBEROVERFLOW = "Số lượng hoặc đơn giá nhập quá lớn. Làm ơn nhập lại.";
        private const string MESSAGE_CONFIRM_DELETE = "Bạn có muốn xóa chứng từ này không?";
        private const string MESSAGE_CONFIRM_SAVE = "Bạn có muốn lưu không?";
        private const string MESSAGE_KHOA_SO_EDIT = "Đã khóa sổ kế toán bạn không được phép sửa đổi chứng từ.";
        private const string MESSAGE_KHOA_SO_DELETE = "Đã khóa sổ kế toán bạn không được phép xóa chứng từ.";
        private const string MESSAGE_KHOA_SO_SAVE = "Đã khóa sổ kế toán bạn không được phép lưu chứng từ.";

        #endregion
        /// <summary>
        /// Current toolbar mode. toolbar_click sets it for Add, Copy, Edit, Cancel and Default, and
        /// FormClosing uses it to decide whether to ask about saving.
        /// </summary>
        private ToolbarClick action;
        private object CtuKey;
        private char _NhapXuat = ' ';
        /// <summary>
        /// Starts at "-1", the same key Load passes when it first binds the left and detail grids.
        /// </summary>
        private string _soPhieuHienTai = "-1";
        private object _currentCellValue;

        /// <summary>
        /// Cache filled by GetParams() from the form's Tag; it stays null until a non-empty
        /// parameter string has been parsed.
        /// </summary>
        private Dictionary<string, string> _params;

        /// <summary>
        /// PostgreSQL connection and transaction objects from the Npgsql library, held as form
        /// state.
        /// </summary>
        private Npgsql.NpgsqlConnection connection;
        private Npgsql.NpgsqlTransaction transaction;
        private int intKeyHDON_NX;
        private int intKeySLGOC;

        /// <summary>
        /// Created in Load from m_getData and m_updateData. Every catalog lookup and
        /// system-variable read in this form goes through it.
        /// </summary>
        private GetDataIFS getDataIFS;

        private Hashtable _htbCTU_NXHH;
        private DataTable _dtDM_HHOA_TK;

        /// <summary>
        /// True means one pricing method applies everywhere; Load then reads that method into
        /// _PPTinh, which otherwise stays -1.
        /// </summary>
        private bool _ChungPPT = true;
        private int _PPTinh = -1;
        private string _MASO_VAT = "";

        private DataTable _dtSearch;
        private int _intCurrentRowIndex;
        private int _intCurrentColumnIndex;

        private bool isUpdate;
        private bool _isBindingSource;
        private decimal _tyGiaTT;

        private Dictionary<string, string> _cotSoTienDinhKhoan;

        private IFS2008_cbbListview _cboDVT;
        private IFS2008_cbbListview _cboDM_THUE;
        private IFS2008_cbbListview _cboGiaDichDanh;
        private IFS2008_cbbListview _cboDTTH;

        /// <summary>
        /// Flag for the account debit/credit combo cell-change handling.
        /// </summary>
        bool hande_CellValueChanged_CbbTK_NO_CO;
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components = null;
        private IFS2008_Label ifS2008_Label1;
        private IFS2008_Label lblMaHang;
        private IFS2008_Label lblTonSoLuong;
        private IFS2008_Label ifS2008_Label6;
        private IFS2008_DateTextBox txtNgayNhapXuat;
        private IFS2008_TextBoxNumberUnderline txtTongTienHang;
        private IFS2008_Label lblTongTienHang;
        private IFS2008_Label lblChiPhi;
        private IFS2008_Label ifS2008_Label18;
        private IFS2008_Label lblTongChietKhau;
        private IFS2008_Label lblTongCong;
        private IFS2008_Label lblTongThueVAT;
        private IFS2008_TextBox txtSoHoaDon;
        private IFS2008_Panel ifS2008_Panel10;
        private IFS2008_Label ifS2008_Label17;
        private IFS2008_DateTextBox txtNgayHoaDon;
        private IFS2008_Label ifS2008_Label11;
        private IFS2008_TextBoxNumberUnderline txtTongChietKhau;
        private IFS2008_TextBoxNumberUnderline txtTongThue;
        private IFS2008_TextBox txtSoSerieVAT;
        private IFS2008_Panel ifS2008_Panel11;
        private IFS2008_CheckBox chkTTHoaDon;
        private IFS2008_CheckBox chkNgoaiTe;
        private IFS2008_Label ifS2008_Label19;
        private IFS2008_TextBox txtSoCTGS;
        private IFS2008_DateTextBox txtNgayCTGS;
        private IFS2008_Label lblSoLuongTon;
        private IFS2008_Panel pnlCTGS;
        private IFS2008_TextBoxNumberUnderline txtTyGiaTT;
        private IFS2008_TextBoxNumberUnderline txtTyGiaHT;
        private IFS2008_cbbListview cbbMaNTE;
        private IFS2008_Label ifS2008_Label4;
        private IFS2008_Label ifS2008_Label10;
        private IFS2008_Label ifS2008_Label3;
        private IFS2008_CheckBox chkXuatNhapKhau;
        private IFS2008_Label ifS2008_Label20;
        private IFS2008_Label ifS2008_Label2;
        private IFS2008_ButtonText btnDelete;
        private IFS2008_ButtonText btnAdd;
        private IFS2008_DataGridView dgrChiTiet;
        private IFS2008_Panel ifS2008_Panel1;
        private IFS2008_cbbListview_Label cbbPTNX;
        private IFS2008_cbbListview_Label cbbKho;
        private IFS2008_Label lblHelp;
        private IFS2008_Panel pnlTTHoaDon;
        private IFS2008_Label lblSoPhieu;
        private IFS2008_TextBox txtUSERS__USER_NAME;
        private IFS2008_Label ifS2008_Label12;
        private IFS2008_TextBox txtLAST_CTU;
        private IFS2008_Panel pnlBottomRight;
        private IFS2008_TextBoxNumberUnderline txtTongChiPhi;
        private IFS2008_TextBoxNumberUnderline txtTongThueTTDB;
        private IFS2008_TextBoxNumberUnderline txtTongCong;
        private IFS2008_Label lblThueTTDB;
        private IFS2008_Label lblThueNK;
        private IFS2008_TextBoxNumberUnderline txtTongThueNK;
        private IFS2008_TextBox txtSoPhieuXuat;
        private IFS2008_Label lblNgayNhapXuat;
        private IFS2008_DateTextBox txtNgayHT;
        private IFS2008_Label ifS2008_Label21;
        private IFS2008_Label lblKho;
        private IFS2008_btnGoTo btnGoTo;
        private IFS2008_DataGridView dgrLeft;
        private IFS2008_Panel pnlNgayHT;
        private IFS2008_Panel pnlSoPhieu;
        private IFS2008_Panel pnlNgayNhapXuat;
        private IFS2008_TextBox txtDienGiai;
        private IFS2008_Label ifS2008_Label8;
        private IFS2008_cbbListview_Label cbbLoaiCT;
        private IFS2008_SplitContainer ifS2008_SplitContainer1;
        private IFS2008_Label lblUSERS__USER_NAME;
        private IFS2008_Label lblLAST_CTU;
        private IFS2008_ToolStrip_Standard toolbar;
        private IFS2008_cbbListview_Label cbbDTPhapNhan;
        private IFS2008_Label lblTenVTU;
        private IFS2008_Label lbl1;
        #endregion

        #region frmNhapXuatKhac2

        /// <summary>
        /// Starts null; it holds a text box reference as form state.
        /// </summary>
        private IFS2008_TextBox m_txtMAcurrent = null;
        private DataTable dtTableCTGS;
        private object objTemp;

        private void miInBX_Click(object sender, EventArgs e)
        {
            InPhieu();
        }

        private void miFilter_Click(object sender, EventArgs e)
        {
            Form frmLoc = null;
            // Scans every MDI sibling for a form named "frmLocCTU". Each match is activated and
            // the last one found is reused, so a second filter window is not opened. This needs
            // MdiParent to be set.
            foreach (Form frm in this.MdiParent.MdiChildren)//check form 
            {
                if (frm.Name.Equals("frmLocCTU"))
                {
                    frmLoc = frm;
                    frm.Activate();
                }
            }
            if (frmLoc == null)
            {
                // With no filter form open, one is created in the same MDI parent and shown before
                // it is asked to filter. Both branches pass this form's name and type "VT8".
                frmLocCTU frmlocctu = new frmLocCTU();
                frmlocctu.MdiParent = this.MdiParent;
                frmlocctu.Show();
                frmlocctu.btnFilterFromForm("frmGhiGiamCCDC", "VT8");
            }
            else
            {
                (frmLoc as frmLocCTU).btnFilterFromForm("frmGhiGiamCCDC", "VT8"); ;
            }
        }

        private void frmGhiGiamCCDC_Load(object sender, EventArgs e)
        {
            // Starts in Default mode with the controls read-only, so nothing can be edited until a
            // toolbar action changes the mode.
            action = ToolbarClick.Default;
            ControlReadOnly(true);
            this.txtUSERS__USER_NAME.Text = frmParent.m_strUser;
            // Must be created before the checks below and before the default-code properties are
            // read, since they all call getDataIFS.
            getDataIFS = new GetDataIFS(m_getData, m_updateData);

            #region Kiểm tra mã nguồn vốn, mã chương, mã loại khoản mặc định có tồn tại ko
            // frmParent.m_htBienht is static, so blanking a default code that is missing from its
            // catalog changes it for every form that reads the table, not just this one.
            if (!(getDataIFS.IsExits("DM_NVON", "MA_NVON", frmParent.m_htBienht["DEFA_NGUONVON"].ToString())))
                frmParent.m_htBienht["DEFA_NGUONVON"] = "";
            if (!(getDataIFS.IsExits("DM_CHUONG", "MA_CHUONG", frmParent.m_htBienht["DEFA_MACHUONG"].ToString())))
                frmParent.m_htBienht["DEFA_MACHUONG"] = "";
            if (!(getDataIFS.IsExits("DM_LOAIKHOAN", "MA_LOAIKHOAN", frmParent.m_htBienht["DEFA_MALOAIKHOAN"].ToString())))
                frmParent.m_htBienht["DEFA_MALOAIKHOAN"] = "";
            #endregion
            #region Đọc các biến hệ thống
            //kiem tra qlvthh_2008 có sử dụng duyệt chứng từ hay không
            SUDUNG_DUYET_CTU = IFS.ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("SUDUNG_DUYET_CTU"));

            //kiểm tra qlvthh_2008 có sử dụng phương pháp tính chung hay không
            _ChungPPT = IFS.ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("DEFAULT_PPT"));
            // _PPTinh is loaded only when the common pricing method is on. Otherwise it keeps -1.
            if (_ChungPPT)
                _PPTinh = IFS.ConvertIFS.ToInt32(getDataIFS.GetGIA_TRI_BIEN_HT("PPTINHGV_VTHH"));
            // The CTGS panel is shown only when the bookkeeping form setting equals "Chứng từ ghi
            // sổ"; any other value hides it.
            if (getDataIFS.GetGIA_TRI_BIEN_HT("DEFA_HINHTHUC_SOKT").ToString() == "Chứng từ ghi sổ")
                pnlCTGS.Visible = true;
            else
            {
                pnlCTGS.Visible = false;
                // With CTGS hidden, the number, date and posting-date panels all move right by the
                // gap. For example, pnlCTGS.Right 600 and pnlNgayHT.Right 450 give 150, so
                // pnlNgayHT's right edge lands where the hidden panel's was.
                int chenhLech = pnlCTGS.Right - pnlNgayHT.Right;
                pnlSoPhieu.Location = new System.Drawing.Point(pnlSoPhieu.Location.X + chenhLech, pnlSoPhieu.Location.Y);
                pnlNgayNhapXuat.Location = new System.Drawing.Point(pnlNgayNhapXuat.Location.X + chenhLech, pnlNgayNhapXuat.Location.Y);
                pnlNgayHT.Location = new System.Drawing.Point(pnlNgayHT.Location.X + chenhLech, pnlNgayHT.Location.Y);
            }
            #endregion

            // Both grids are first bound with the key "-1", and each bind is followed by its
            // format call.
            dgrLeft_Bind(GetCTU_NXHH("-1"));
            dgrLeft_Format();

            //Thêm cột nút Ẩn/hiện
            DataGridViewButtonColumn col = new DataGridViewButtonColumn();
            col.Name = "nutAnHien";
            dgrChiTiet.Columns.Insert(0, col);

            dgrChiTiet_Bind("-1");
            dgrChiTiet_Format();

            cbbMaNTE.dataTable = getDataIFS.GetNgoaiTe();
            cbbDTPhapNhan.dataTable = getDataIFS.GetDTPhapNhan();
            // Combo sources are loaded once here; the movement-method list is limited to group
            // MA_NPTNX ("GG").
            cbbPTNX.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
            cbbKho.dataTable = getDataIFS.GetKho();

            //Tạo giá trị txtLAST_CTU
            txtLAST_CTU.Text = getDataIFS.GetLastSoCTU(LoaiCTU).ToString();
        }
        #endregion

        #region frmCNCT_HH2
        private void toolbar_click(ToolbarClick e)
        {
            switch (e)
            {
                #region ADD
                // Add, Copy and Edit share one state: only Save and Cancel stay enabled, and the
                // navigation, print, search and delete buttons are off until the entry is saved or
                // cancelled.
                case ToolbarClick.Add:
                    {
                        this.toolbar.tbbtnAdd.Enabled = false;
                        this.toolbar.tbbtnEdit.Enabled = false;
                        this.toolbar.tbbtnCopy.Enabled = false;
                        this.toolbar.tbbtnCancel.Enabled = true;
                        this.toolbar.tbbtnSave.Enabled = true;
                        this.toolbar.tbbtnDel.Enabled = false;
                        this.toolbar.tbbtnRefresh.Enabled = false;
                        this.toolbar.tbbtnPrint.Enabled = false;
                        this.toolbar.tbbtnSearch.Enabled = false;

                        this.action = ToolbarClick.Add;
                        break;
                    }
                #endregion ADD
                #region SAVE
                // Save re-enables the normal buttons but does not set action, so the mode that was
                // active before is kept.
                case ToolbarClick.Save:
                    {
                        this.toolbar.tbbtnAdd.Enabled = true;
                        this.toolbar.tbbtnEdit.Enabled = true;
                        this.toolbar.tbbtnCopy.Enabled = true;
                        this.toolbar.tbbtnCancel.Enabled = false;
                        this.toolbar.tbbtnSave.Enabled = false;
                        this.toolbar.tbbtnDel.Enabled = true;
                        this.toolbar.tbbtnRefresh.Enabled = true;
                        this.toolbar.tbbtnPrint.Enabled = true;
                        this.toolbar.tbbtnSearch.Enabled = true;
                        break;
                    }
                #endregion SAVE
                #region CANCEL
                // Cancel and the default branch enable the same buttons and reset action to
                // Default, which ends the closing prompt in FormClosing.
                case ToolbarClick.Cancel:
                    {
                        this.toolbar.tbbtnAdd.Enabled = true;
                        this.toolbar.tbbtnEdit.Enabled = true;
                        this.toolbar.tbbtnCopy.Enabled = true;
                        this.toolbar.tbbtnCancel.Enabled = false;
                        this.toolbar.tbbtnSave.Enabled = false;
                        this.toolbar.tbbtnDel.Enabled = true;
                        this.toolbar.tbbtnRefresh.Enabled = true;
                        this.toolbar.tbbtnPrint.Enabled = true;
                        this.toolbar.tbbtnSearch.Enabled = true;
                        this.action = ToolbarClick.Default;
                        break;
                    }
                #endregion CANCEL
                #region Copy
                case ToolbarClick.Copy:
                    {
                        this.toolbar.tbbtnAdd.Enabled = false;
                        this.toolbar.tbbtnEdit.Enabled = false;
                        this.toolbar.tbbtnCopy.Enabled = false;
                        this.toolbar.tbbtnCancel.Enabled = true;
                        this.toolbar.tbbtnSave.Enabled = true;
                        this.toolbar.tbbtnDel.Enabled = false;
                        this.toolbar.tbbtnRefresh.Enabled = false;
                        this.toolbar.tbbtnPrint.Enabled = false;
                        this.toolbar.tbbtnSearch.Enabled = false;
                        this.action = ToolbarClick.Copy;
                        break;
                    }
                #endregion Copy
                #region Edit
                case ToolbarClick.Edit:
                    {
                        this.toolbar.tbbtnAdd.Enabled = false;
                        this.toolbar.tbbtnEdit.Enabled = false;
                        this.toolbar.tbbtnCopy.Enabled = false;
                        this.toolbar.tbbtnCancel.Enabled = true;
                        this.toolbar.tbbtnSave.Enabled = true;
                        this.toolbar.tbbtnDel.Enabled = false;
                        this.toolbar.tbbtnRefresh.Enabled = false;
                        this.toolbar.tbbtnPrint.Enabled = false;
                        this.toolbar.tbbtnSearch.Enabled = false;
                        this.action = ToolbarClick.Edit;
                        break;
                    }
                #endregion Edit
                #region Delete
                // Delete changes neither the buttons nor action.
                case ToolbarClick.Delete:
                    {
                        break;
                    }
                #endregion Delete
                #region Default
                default:
                    {
                        this.toolbar.tbbtnAdd.Enabled = true;
                        this.toolbar.tbbtnEdit.Enabled = true;
                        this.toolbar.tbbtnCopy.Enabled = true;
                        this.toolbar.tbbtnCancel.Enabled = false;
                        this.toolbar.tbbtnSave.Enabled = false;
                        this.toolbar.tbbtnDel.Enabled = true;
                        this.toolbar.tbbtnRefresh.Enabled = true;
                        this.toolbar.tbbtnPrint.Enabled = true;
                        this.toolbar.tbbtnSearch.Enabled = true;
                        this.action = ToolbarClick.Default;
                        break;
                    }
                #endregion

            }
        }
        private void frmGhiGiamCCDC_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The save prompt appears only while an Add, Edit or Copy is open; in any other mode
            // the form closes without asking.
            if (action == ToolbarClick.Edit || action == ToolbarClick.Add || action == ToolbarClick.Copy)
            {
                DialogResult result = alert.showDialog("Bạn có lưu không?", alertStyle.YesNoCancel);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    // Invalid data cancels the close, so the user stays on the form to fix it and
                    // nothing is saved.
                    if (!IsValid())
                    {
                        e.Cancel = true;
                        return;
                    }
                    // A successful save lets the close continue.
                    bool saved = SaveData();
                    if (saved)
                    {
                        return;
                    }
                    else
                    {
                        // When the save fails, the form goes back to browse mode (left grid and
                        // GoTo enabled, Default buttons, read-only controls) and the close is
                        // cancelled.
                        dgrLeft.Enabled = true; btnGoTo.Enabled = true;
                        toolbar_click(ToolbarClick.Default);
                        this.ControlReadOnly(true);
                        e.Cancel = true;
                        return;
                    }
                }
                else if (result == System.Windows.Forms.DialogResult.No)
                    return;
                else
                {
                    e.Cancel = true;
                    return;
                }
            }
        }
        #endregion
        #region toolbar
        private void toolbar_tbbtnExit_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so an open Add, Edit or Copy still gets the save prompt.
            this.Close();
        }
        #endregion
    }//end class
}//end namespace
