/*
 * A WinForms MDI child form for entering one kind of stock voucher, whose type code "VT7" drives
 * the last-number lookup and the filter form. The constructor fits the layout to the screen width,
 * sets numeric formats and captions, and wires focus handlers that show key hints in lblHelp. Load
 * must run before most other members, because it creates getDataIFS, checks the default codes held
 * in the shared frmParent.m_htBienht table, picks the pricing-method flags, and binds both grids
 * and the lookup combos. toolbar_click keeps the toolbar buttons and the action mode in step.
 * FormClosing reads that mode to decide whether to offer a save first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IFS.Data;
using Npgsql;
using IFS2008_Controls;
using NpgsqlTypes;
using System.Collections;
using System.Data.OleDb;
using IFS.Data.Report;
namespace VTHH
{
    public partial class frmGhiTangCCDC : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Whether voucher approval is in use; Load sets it from the system variable
        /// SUDUNG_DUYET_CTU.
        /// </summary>
        private bool SUDUNG_DUYET_CTU = false;
        /// <summary>
        /// Current editing mode. Load and toolbar_click set it, and FormClosing asks to save only
        /// while it is Add, Edit or Copy.
        /// </summary>
        ToolbarClick action;
        #region Variables
        /// <summary>
        /// Grid positions, parsed Tag parameters and pricing settings that the form's handlers
        /// share.
        /// </summary>
        object CtuKey;
        bool isUpdate;
        bool _isBindingSource = false;
        NpgsqlConnection connection;
        NpgsqlTransaction transaction;
        private IFS.Data.GetDataIFS getDataIFS;
        IFS2008_Controls.IFS2008_Label lblDonViTinhGoc = new IFS2008_Controls.IFS2008_Label();
        private Hashtable _htbCTU_NXHH = null;
        private DataTable _dtSearch = null;
        private Dictionary<string, string> _params = null;
        //vi tri row current ke tu dong
        private int _intCurrentRowIndex;
        //vi tri column current set column Datagridview
        private int _intCurrentColumnIndex;
        /// <summary>
        /// Pricing settings. Load overwrites _ChungPPT and _ApGia. _PPTinh stays -1, which matches
        /// none of the PPTINHGIA constants, unless DEFAULT_PPT is true.
        /// </summary>
        private decimal _tyGiaTT;
        private bool _ApGia = false;
        /// <summary>
        /// Set to 'X' in the constructor and exposed through NHAP_XUAT.
        /// </summary>
        private char _NhapXuat = ' ';
        /// <summary>
        /// Starts at "-1", the same key Load uses to bind both grids.
        /// </summary>
        private string _soPhieuHienTai = "-1";
        private bool _ChungPPT = true;
        private int _PPTinh = -1;
        private string _MASO_VAT = "";
        private Dictionary<string, string> _cotSoTienDinhKhoan;
        private IFS2008_Controls.IFS2008_cbbListview _cboDVT;
        private IFS2008_Controls.IFS2008_cbbListview _cboDM_THUE;
        private IFS2008_Controls.IFS2008_cbbListview _cboGiaDichDanh;
        private IFS2008_Controls.IFS2008_cbbListview _cboDTTH;
        private bool hande_CellValueChanged_CbbTK_NO_CO;
        private object _currentCellValue;
        private int intKeyHDON_NX;
        private int intKeySLGOC;
        #endregion
        #region Constants
        /// <summary>
        /// Values of _PPTinh as read from the PPTINHGV_VTHH system variable; Load compares against
        /// them to decide on re-pricing and the Refresh button.
        /// </summary>
        private const int PPTINHGIA_DICH_DANH = 5;
        private const int PPTINHGIA_BINH_QUAN_LIEN_HOAN = 2;
        private const int PPTINHGIA_NTXT = 3;
        private const int PPTINHGIA_NSXT = 4;
        /// <summary>
        /// Group code passed to GetDM_PTNX_ByNhom, so cbbPTNX lists only entries of this group.
        /// </summary>
        private const string MA_NPTNX = "GT";
        /// <summary>
        /// User-facing texts; the help strings go into lblHelp when a lookup control gains focus
        /// and are cleared on leaving it.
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
        #endregion
        /// <summary>
        /// Parses a Tag such as "param:a=1;b=2" into {a:"1", b:"2"} once and caches it. The key is
        /// the text before the first '=' and the value is the rest, so a value may itself contain
        /// '='. A segment without '=' makes Substring throw, and a repeated key makes Add throw.
        /// </summary>
        private Dictionary<string, string> GetParams()
        {
            if (this._params == null)
            {
                string param = "";
                if (this.Tag != null && this.Tag.ToString().StartsWith("param:"))
                {
                    param = this.Tag.ToString().Substring(this.Tag.ToString().IndexOf(":") + 1);
                }
                // No Tag, or a Tag not starting with "param:", returns null and leaves _params
                // null, so every later call checks the Tag again.
                if (param.Length == 0) return this._params;
                string[] prs = param.Split(new char[] { ';' });
                this._params = new Dictionary<string, string>();
                foreach (string pr in prs)
                {
                    string key = pr.Substring(0, pr.IndexOf('='));
                    string val = pr.Substring(pr.IndexOf('=') + 1);
                    this._params.Add(key, val);
                }
            }
            return this._params;
        }
        /// <summary>
        /// Returns "" when there are no parameters at all. When parameters exist but strKey is not
        /// among them, the indexer throws KeyNotFoundException.
        /// </summary>
        private string GetParams(string strKey)
        {
            Dictionary<string, string> strData = this.GetParams();
            if (strData == null) return "";
            if (strData.Count == 0) return "";
            return strData[strKey];
        }
        //gia tri mac dinh nguon von, chuong, loaikhoan
        #region Giatri mac dinh, ngoai te, id trong bien he thong
        private string MA_NVON_DEFAULT
        {
            // These defaults are read from the shared system-variable table on every access. A
            // missing key gives null and ToString throws; Load replaces codes not found in their
            // catalogs with "".
            get { return IFS2008_Controls.frmParent.m_htBienht["DEFA_NGUONVON"].ToString(); }
        }
        private string MA_CHUONG_DEFAULT
        {
            get { return IFS2008_Controls.frmParent.m_htBienht["DEFA_MACHUONG"].ToString(); }
        }
        private string MA_LOAIKHOAN_DEFAULT
        {
            get
            {
                // The stored code is mapped through getDataIFS, so this property works only after
                // Load has created getDataIFS.
                string maHieu = IFS2008_Controls.frmParent.m_htBienht["DEFA_MALOAIKHOAN"].ToString();
                return getDataIFS.GetLoaiChamKhoan(maHieu);
            }
        }
        #endregion
        private DataTable _dtDM_HHOA_TK = null;

        /// <summary>
        /// Holds a search result table that other code can set and read; this form stores it but
        /// does not rebind on set.
        /// </summary>
        public DataTable DataTableSearch
        {
            get { return _dtSearch; }
            set { _dtSearch = value; }
        }
        /// <summary>
        /// Voucher type code used for the last voucher number in Load.
        /// </summary>
        public string LoaiCTU { get { return "VT7"; } }
        /// <summary>
        /// True when the key is absent or its value converts to true. For example, a missing
        /// SUDUNG_CLK gives true and a stored false gives false; the next property follows the same
        /// rule.
        /// </summary>
        private bool SUDUNG_CLK { get { return (!IFS2008_Controls.frmParent.m_htBienht.ContainsKey("SUDUNG_CLK")) || (IFS.ConvertIFS.ToBoolean(frmParent.m_htBienht["SUDUNG_CLK"].ToString())); } }
        private bool SUDUNG_DINHKHOAN_DONGTHOI { get { return (!IFS2008_Controls.frmParent.m_htBienht.ContainsKey("SUDUNG_DINHKHOAN_DONGTHOI")) || (IFS.ConvertIFS.ToBoolean(frmParent.m_htBienht["SUDUNG_DINHKHOAN_DONGTHOI"].ToString())); } }
        private char NHAP_XUAT  {
            get { return _NhapXuat; }
        }
        const bool DA_DUYET = false;
        /// <summary>
        /// Removes column 0 of the caller's table in place before binding it to the left grid, so
        /// the table must have at least one column.
        /// </summary>
        public void SetDataTableSearch(DataTable tblFiltered)
        {
            tblFiltered.Columns.RemoveAt(0);
            this.dgrLeft_Bind(tblFiltered);
        }
        #region Cac Ham Constructor,.v.v
        public frmGhiTangCCDC()
        {
            // InitializeComponent must come first, because every later line changes controls it
            // creates.
            InitializeComponent();
          
            lblDonViTinhGoc.Text = "";
            // lblDonViTinhGoc is built in code, not by InitializeComponent, so it is added to the
            // bottom panel here.
            this.pnlBottomRight.Controls.Add(lblDonViTinhGoc);
            // Screens under 1000 pixels wide get a smaller minimum size and narrower controls.
            // Integer arithmetic truncates, so a 201-pixel cbbKho becomes 150 (201*3=603,
            // 603/4=150).
            if (Screen.PrimaryScreen.Bounds.Width < 1000)
            {//Laptop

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
                // After the detail grid shrinks, the bottom panel moves to sit 1 pixel below the
                // grid's new bottom edge.
                this.pnlBottomRight.Location = new Point(5, this.dgrChiTiet.Bottom + 1);
                this.lblHelp.BringToFront();

            }
            else
            {
                // On wider screens the three lookup combos are widened by a fixed number of pixels
                // instead.
                this.cbbKho.Width = this.cbbKho.Width + 50;
                this.cbbDTPhapNhan.Width = this.cbbDTPhapNhan.Width + 60;
                this.cbbPTNX.Width = this.cbbPTNX.Width + 60;
            }
            // Links the go-to button to the left grid of voucher records.
            this.btnGoTo.referDgr(ref dgrLeft);
            // The Refresh button is hidden and relabelled as a price-apply button. Load shows it
            // again only when the pricing method is 3 or 4.
            this.toolbar.tbbtnRefresh.Visible = false;
            this.toolbar.sepaRefresh.Visible = false;
            this.toolbar.tbbtnRefresh.Text = "Áp giá";
            this.toolbar.tbbtnRefresh.Image = Properties.Resources.calculator;
            _NhapXuat = 'X';


            // Exchange rates allow 4 decimal places and all totals allow 2.
            this.txtTyGiaHT.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.DECIMAL_18_4;
            //Ty Gia Thanh Toan           
            this.txtTyGiaTT.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.DECIMAL_18_4;
            //Tong Tien Hang           
            this.txtTongTienHang.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            this.txtTongTienHang.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.DECIMAL_18_2;
            //Tong Chiet Khau           
            this.txtTongChietKhau.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            this.txtTongChietKhau.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.DECIMAL_18_2;
            //Tong Thue           
            this.txtTongThue.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            this.txtTongThue.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.DECIMAL_18_2;
            //Tong Chi Phi           
            this.txtTongChiPhi.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            this.txtTongChiPhi.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.DECIMAL_18_2;
            //Tong Cong           
            this.txtTongCong.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            this.txtTongCong.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.DECIMAL_18_2;
            //Tong Thue Nhap Khau  
            this.txtTongThueNK.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            this.txtTongThueNK.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.DECIMAL_18_2;
            //Tong Thue Tieu Thu Dac Biet            
            this.txtTongThueTTDB.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
            this.txtTongThueTTDB.TextBoxNumber.TypeTextBoxNumBer = IFS2008_Controls.TypeTextBox.DECIMAL_18_2;
            // Detail labels start empty; other handlers fill them as rows are selected.
            lblSoLuongTon.Text = "";
            lblHelp.Text = "";
            lblMaHang.Text = "";
            lblTonSoLuong.Text = "";
            lblTenVTU.Text = "";
            //cap nhat so lieu cho label
            lblKho.Text = "Kho xuất";
            lblNgayNhapXuat.Text = "Ngày tăng";
            lblSoPhieu.Text = "Số ghi tăng";
            chkXuatNhapKhau.Text = "Xuất khẩu";
            //gotfocus va lostfocus
            cbbDTPhapNhan.gotFocusDelegate = cbbListViewLabel_GotFocus;
            cbbDTPhapNhan.lostFocusDelegate = cbbListViewLabel_LostFocus;
            cbbPTNX.gotFocusDelegate = cbbListViewLabel_GotFocus;
            cbbPTNX.lostFocusDelegate = cbbListViewLabel_LostFocus;
            cbbKho.gotFocusDelegate = cbbListViewLabel_GotFocus;
            cbbKho.lostFocusDelegate = cbbListViewLabel_LostFocus;
            cbbMaNTE.gotFocusDelegate = cbbListViewLabel_GotFocus;
            cbbMaNTE.lostFocusDelegate = cbbListViewLabel_LostFocus;
            //kiem tra so ctgs
            this.txtSoCTGS.GotFocus += new EventHandler(txtSoCTGS_GotFocus);
            this.txtSoCTGS.LostFocus += new EventHandler(txtSoCTGS_LostFocus);
            //set tu dong su kien cho cbb danh muc dung chung
            SetEventForCbb();
            // The column list can be null, so it is created before THANH_TIEN is added, which
            // keeps that column's header from being reset.
            if (dgrChiTiet.arrColNotSetHeader == null)
            {
                dgrChiTiet.arrColNotSetHeader = new ArrayList();
            }
            dgrChiTiet.arrColNotSetHeader.Add("THANH_TIEN");
            txtNgayNhapXuat.LostFocus += txtNgayNhapXuat_LostFocus;
        }
        private void txtSoCTGS_GotFocus(object sender, EventArgs e)
        {
            lblHelp.Text = MESSAGE_HELP_TEXTBOX;
        }
        private void txtSoCTGS_LostFocus(object sender, EventArgs e)
        {
            lblHelp.Text = "";
        }
        #endregion
        #region Ham om soatj gia tri
        /// <summary>
        /// Clears the hint. The Name comparison assumes sender is a Control; any other sender would
        /// make the cast null and the access throw.
        /// </summary>
        private void cbbListViewLabel_LostFocus(object sender)
        {
            lblHelp.Text = "";
            if ((sender as Control).Name == cbbKho.Name)
            {
                (sender as Control).SendToBack();
            }
        }
        /// <summary>
        /// Shows the F3/F9 hint. cbbKho is sent to the back on both focus gain and loss.
        /// </summary>
        private void cbbListViewLabel_GotFocus(object sender)
        {
            lblHelp.Text = MESSAGE_HELP_TEXTBOX;
            if ((sender as Control).Name == cbbKho.Name)
            {
                (sender as Control).SendToBack();
            }
        }
        /// <summary>
        /// Hint handlers for search-only combos, which offer just the F3 search key.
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
        #region menu click
        private void miInBX_Click(object sender, EventArgs e)
        {
            this.InPhieu();
        }
        /// <summary>
        /// Scans the MDI siblings for a form named "frmLocCTU" and reuses it, keeping the last
        /// match if there are several. Otherwise it creates and shows one. Either way the filter
        /// runs with this form's name and "VT7". MdiParent must not be null.
        /// </summary>
        private void miFilter_Click(object sender, EventArgs e)
        {
            Form filter = null;

            foreach (Form f in this.MdiParent.MdiChildren)
            {
                if (f.Name.Equals("frmLocCTU"))
                {
                    filter = f;
                    filter.Activate();
                }
            }
            if (filter == null)
            {
                frmLocCTU frmLoc = new frmLocCTU();
                frmLoc.MdiParent = this.MdiParent;
                // A new filter form is shown before btnFilterFromForm is called on it.
                frmLoc.Show();
                frmLoc.btnFilterFromForm("frmGhiTangCCDC", "VT7");
            }
            else
            {
                ((frmLocCTU)filter).btnFilterFromForm("frmGhiTangCCDC", "VT7");
            }
        }
        #endregion
        #region FORM LOAD
        private void frmGhiTangCCDC_Load(object sender, EventArgs e)
        {
            // The form opens read-only, in Default mode.
            action = ToolbarClick.Default;
            ControlReadOnly(true);
            this.txtUSERS__USER_NAME.Text = IFS2008_Controls.frmParent.m_strUser;
            // getDataIFS must exist before the checks below and before anything reads
            // MA_LOAIKHOAN_DEFAULT.
            getDataIFS = new GetDataIFS(m_getData, m_updateData);
            //check Nguon von, chuong, loai khoan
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
            // The pricing method is read only when DEFAULT_PPT is true; otherwise _PPTinh stays
            // -1, the Refresh button stays hidden and _ApGia stays false.
            if (_ChungPPT)
            {
                _PPTinh = IFS.ConvertIFS.ToInt32(getDataIFS.GetGIA_TRI_BIEN_HT("PPTINHGV_VTHH"));
            }
            // Price application is read only for method 2.
            if (_PPTinh == PPTINHGIA_BINH_QUAN_LIEN_HOAN)
            {
                _ApGia = IFS.ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("APGIAPXTD"));
            }
            // Methods 3 and 4 show the price-apply button.
            if (_PPTinh == PPTINHGIA_NSXT || _PPTinh == PPTINHGIA_NTXT)
            {
                this.toolbar.tbbtnRefresh.Visible = true;
            }
            else
            {
                this.toolbar.tbbtnRefresh.Visible = false;
            }

            // The CTGS panel appears only when the bookkeeping form system variable equals that
            // exact text.
            if (getDataIFS.GetGIA_TRI_BIEN_HT("DEFA_HINHTHUC_SOKT").ToString() == "Chứng từ ghi sổ")
            {
                pnlCTGS.Visible = true;
            }
            else
            {
                pnlCTGS.Visible = false;
                // Hiding the CTGS panel leaves a gap, so three panels shift right by the
                // difference. For example, if pnlCTGS.Right is 600 and pnlNgayHT.Right is 450,
                // each moves 150 pixels and pnlNgayHT ends where pnlCTGS did.
                int chenhLech = pnlCTGS.Right - pnlNgayHT.Right;
                pnlSoPhieu.Location = new Point(pnlSoPhieu.Location.X + chenhLech, pnlSoPhieu.Location.Y);
                pnlNgayNhapXuat.Location = new Point(pnlNgayNhapXuat.Location.X + chenhLech, pnlNgayNhapXuat.Location.Y);
                pnlNgayHT.Location = new Point(pnlNgayHT.Location.X + chenhLech, pnlNgayHT.Location.Y);
            }
            //Form DataGridViewLeft
            this.dgrLeft_Bind(GetCTU_NXHH("-1"));
            this.dgrLeft_Format();
            //form dataGridView
            DataGridViewButtonColumn nutAnHien = new DataGridViewButtonColumn();
            nutAnHien.Name = "nutAnHien";
            dgrChiTiet.Columns.Insert(0, nutAnHien);
            this.dgrChiTiet_Bind("-1");
            this.dgrChiTiet_Format();
            //set datatable cbb
            cbbMaNTE.dataTable = getDataIFS.GetNgoaiTe();
            cbbDTPhapNhan.dataTable = getDataIFS.GetDTPhapNhan();
            cbbPTNX.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
            cbbKho.dataTable = getDataIFS.GetKho();
            // Shows the last voucher number recorded for this voucher type.
            this.txtLAST_CTU.Text = getDataIFS.GetLastSoCTU(LoaiCTU).ToString();
        }
        /// <summary>
        /// Only the Add, Edit and Copy modes prompt. Yes validates and saves, No closes without
        /// saving, and any other answer keeps the form open.
        /// </summary>
        private void frmGhiTangCCDC_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (action == ToolbarClick.Edit || action == ToolbarClick.Add || action == ToolbarClick.Copy)
            {
                DialogResult dlr = IFS2008_Controls.alert.showDialog("Bạn có lưu không?", IFS2008_Controls.alertStyle.QUESTION);
                if (dlr == DialogResult.Yes)
                {
                    if (!IsValid())
                    {
                        // A failed validation cancels the close and leaves the user in edit mode
                        // to correct the data.
                        e.Cancel = true;
                        return;
                    }
                    if (!SaveData())
                    {

                        // A failed save returns the form to Default, read-only browsing and still
                        // cancels the close.
                        this.dgrLeft.Enabled = true;
                        this.btnGoTo.Enabled = true;
                        this.toolbar_click(ToolbarClick.Default);
                        this.ControlReadOnly(true);
                        e.Cancel = true;
                    }
                }
                else if (dlr == DialogResult.No)
                {

                }
                else
                {
                    e.Cancel = true;
                }
            }
        }
        /// <summary>
        /// Add, Copy and Edit lock navigation buttons and enable Save and Cancel. Cancel and the
        /// default case restore them and reset action to Default. The Save case restores the
        /// buttons but leaves action as it was, and Delete changes nothing.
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
            // Close raises FormClosing, so unsaved Add, Edit or Copy work still gets the save
            // prompt.
            this.Close();
        }

        #endregion

        /// <summary>
        /// Working state shared with other handlers of this form: a CTGS lookup table, the code
        /// textbox in current use and a scratch value.
        /// </summary>
        DataTable dtTableCTGS = null;
        private IFS2008_Controls.IFS2008_TextBox m_txtMAcurrent = null;
        object objTemp;

        #region Controls
        /// <summary>
        /// Controls of the form; the constructor and Load resize, relabel and fill them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private IFS2008_Controls.IFS2008_Label lblKho;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label21;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label2;
        private IFS2008_Controls.IFS2008_Label lblSoPhieu;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label20;
        private IFS2008_Controls.IFS2008_DateTextBox txtNgayNhapXuat;
        private IFS2008_Controls.IFS2008_TextBox txtSoPhieuXuat;
        private IFS2008_Controls.IFS2008_Panel pnlCTGS;
        private IFS2008_Controls.IFS2008_DateTextBox txtNgayCTGS;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label19;
        private IFS2008_Controls.IFS2008_TextBox txtSoCTGS;
        private IFS2008_Controls.IFS2008_Label lblNgayNhapXuat;
        private IFS2008_Controls.IFS2008_DateTextBox txtNgayHT;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label18;
        private IFS2008_Controls.IFS2008_Panel pnlNgayHT;
        private IFS2008_Controls.IFS2008_Panel pnlNgayNhapXuat;
        private IFS2008_Controls.IFS2008_SplitContainer ifS2008_SplitContainer1;
        private IFS2008_Controls.IFS2008_TextBox txtUSERS__USER_NAME;
        private IFS2008_Controls.IFS2008_TextBox txtLAST_CTU;
        private IFS2008_Controls.IFS2008_btnGoTo btnGoTo;
        private IFS2008_Controls.IFS2008_DataGridView dgrLeft;
        private IFS2008_Controls.IFS2008_Label lblUSERS__USER_NAME;
        private IFS2008_Controls.IFS2008_Label lblLAST_CTU;
        private IFS2008_Controls.IFS2008_Label lblHelp;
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
        private IFS2008_Controls.IFS2008_Panel pnlTTHoaDon;
        private IFS2008_Controls.IFS2008_Panel ifS2008_Panel1;
        private IFS2008_Controls.IFS2008_TextBox txtSoHoaDon;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label11;
        private IFS2008_Controls.IFS2008_Panel ifS2008_Panel10;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label17;
        private IFS2008_Controls.IFS2008_DateTextBox txtNgayHoaDon;
        private IFS2008_Controls.IFS2008_Panel ifS2008_Panel11;
        private IFS2008_Controls.IFS2008_TextBox txtSoSerieVAT;
        private IFS2008_Controls.IFS2008_CheckBox chkTTHoaDon;
        private IFS2008_Controls.IFS2008_Panel pnlSoPhieu;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label8;
        private IFS2008_Controls.IFS2008_CheckBox chkNgoaiTe;
        private IFS2008_Controls.IFS2008_Label lblSoLuongTon;
        private IFS2008_Controls.IFS2008_TextBoxNumberUnderline txtTyGiaTT;
        private IFS2008_Controls.IFS2008_TextBoxNumberUnderline txtTyGiaHT;
        private IFS2008_Controls.IFS2008_cbbListview cbbMaNTE;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label4;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label10;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label3;
        private IFS2008_Controls.IFS2008_CheckBox chkXuatNhapKhau;
        private IFS2008_Controls.IFS2008_ButtonText btnDelete;
        private IFS2008_Controls.IFS2008_ButtonText btnAdd;
        private IFS2008_Controls.IFS2008_Label ifS2008_Label12;
        private IFS2008_Controls.IFS2008_cbbListview_Label cbbLoaiCT;
        private IFS2008_Controls.IFS2008_ToolStrip_Standard toolbar;
        private IFS2008_Controls.IFS2008_DataGridView dgrChiTiet;
        private IFS2008_Controls.IFS2008_cbbListview_Label cbbKho;
        private IFS2008_Controls.IFS2008_cbbListview_Label cbbPTNX;
        private IFS2008_Controls.IFS2008_cbbListview_Label cbbDTPhapNhan;
        private IFS2008_Controls.IFS2008_TextBox txtDienGiai;
        private IFS2008_Controls.IFS2008_Label lblTenVTU;
        private IFS2008_Controls.IFS2008_Label lbl1;
        #endregion
    }
}
