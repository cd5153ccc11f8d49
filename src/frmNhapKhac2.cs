/*
 * Drives one voucher-entry MDI child form whose voucher type is fixed at "VT1" and whose direction
 * flag is 'N'. The constructor sizes controls by screen width and wires focus handlers that show
 * hints in lblHelp. frmNhapKhac2_Load then builds getDataIFS from the inherited data objects and
 * reads system settings from frmParent.m_htBienht and GetGIA_TRI_BIEN_HT. It clears any default
 * code missing from its catalog, binds both grids with the key "-1" and fills the combo tables.
 * Members that call getDataIFS need Load to have run first. The shared action field decides
 * whether closing the form offers to save through IsValid and SaveData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

using Npgsql;

using CrystalDecisions.Windows.Forms;

using IFS;
using IFS.Data;
using IFS2008_Controls;
using Delegates = IFS2008_Controls.Delegates;

namespace VTHH
{
    public partial class frmNhapKhac2 : frmCNCT_VTHH_Parent
    {
        #region Search -> gan gia tri vao man hinh
        /// <summary>
        /// Only stores or returns _dtSearch. SetDataTableSearch below binds its argument directly
        /// and does not go through this field.
        /// </summary>
        public DataTable DataTableSearch
        {
            set { _dtSearch = value; }
            get { return _dtSearch; }
        }

        /// <summary>
        /// Gan du lieu da loc vao bang ben trai (bo cot dau tien)
        /// </summary>
        public void SetDataTableSearch(DataTable tblFiltered)
        {
            // RemoveAt works on the caller's own table, so the caller's table loses its first
            // column as well. Each further call on the same table drops one more column.
            tblFiltered.Columns.RemoveAt(0);
            dgrLeft_Bind(tblFiltered);
        }

        /// <summary>
        /// Parses the form's Tag once, in the form "param:key=value;key=value", and caches the
        /// result in _params. For example, "param:A=1;B=x=y" gives A→"1" and B→"x=y", because each
        /// segment splits at its first '='. If Tag is null, lacks the prefix or has nothing after
        /// it, this returns null and leaves _params null, so the next call parses Tag again.
        /// </summary>
        private Dictionary<string, string> GetParams()
        {
            if (_params == null) 
            {
                string tagParams = "";
                if (this.Tag != null && this.Tag.ToString().StartsWith("param:"))
                {
                    // IndexOf(":") finds the colon that ends "param:", so everything after the
                    // prefix is kept, including any later colons.
                    tagParams = this.Tag.ToString().Substring(this.Tag.ToString().IndexOf(":") + 1);
                }
                if (tagParams.Length == 0)
                {
                    return _params;
                }
                string[] arrParam = tagParams.Split(';');
                _params = new Dictionary<string, string>();
                // Every segment must contain '=' and every key must be unique. Dictionary.Add
                // throws on a repeated key, and a segment without '=' passes -1 to Substring.
                foreach (string param in arrParam)
                {
                    string key = param.Substring(0, param.IndexOf('='));
                    string value = param.Substring(param.IndexOf('=') + 1);
                    _params.Add(key, value);
                }

            }
            return _params;
        }

        /// <summary>
        /// Returns "" when the Tag carries no parameters. Otherwise it reads the key through the
        /// dictionary indexer, which throws KeyNotFoundException when that key was not given.
        /// </summary>
        private string GetParams(string strKey)
        {
            Dictionary<string, string> htParam = GetParams();
            if (htParam == null)
            {
                return "";
            }
            if(htParam.Count == 0)
            {
                return "";
            }
            return htParam[strKey];
        }
        #endregion


        #region Biến
        public string LoaiCTU
        {
            // The same code is passed to frmLocCTU as the filter type and to GetLastSoCTU when
            // Load fills txtLAST_CTU.
            get { return "VT1"; }
        }

        private char NHAP_XUAT
        {
            get { return _NhapXuat; }
        }

        private string MA_NVON_DEFAULT
        {
            // Returns "" after Load when the stored default was not found in DM_NVON, because Load
            // overwrites it. The same holds for the chapter and category defaults below.
            get { return frmParent.m_htBienht["DEFA_NGUONVON"].ToString(); }
        }
        private string MA_CHUONG_DEFAULT
        {
            get { return frmParent.m_htBienht["DEFA_MACHUONG"].ToString(); }
        }
        private string MA_LOAIKHOAN_DEFAULT
        {
            get
            {

                // getDataIFS is assigned only in frmNhapKhac2_Load, so this property cannot be
                // used before the form has loaded.
                string strValue = frmParent.m_htBienht["DEFA_MALOAIKHOAN"].ToString();
                return getDataIFS.GetLoaiChamKhoan(strValue);
            }
        }
        private bool AP_DUNG_THUE_VAT
        {
            // VAT applies by default. It is switched off only when the setting exists and, after
            // Trim, equals exactly the text below. Any other value, including "", keeps it on.
            get
            {
                if (!frmParent.m_htBienht.Contains("DEFA_THUE_GTGT"))
                {
                    return true;
                }
                if (frmParent.m_htBienht["DEFA_THUE_GTGT"].ToString().Trim() == "Không áp dụng thuế giá trị gia tăng")
                {
                    return false;
                }
                return true;
            }
        }

        private bool SUDUNG_DUYET_CTU = false;

        private const bool DA_DUYET = false;

        private bool SUDUNG_CLK
        {
            // These three switches share one rule: a missing key means true, and a present key is
            // converted with ConvertIFS.ToBoolean.
            get { return (!frmParent.m_htBienht.ContainsKey("SUDUNG_CLK") || IFS.ConvertIFS.ToBoolean(frmParent.m_htBienht["SUDUNG_CLK"].ToString())); }
        }
        private bool SUDUNG_PBAN
        {
            get { return (!frmParent.m_htBienht.ContainsKey("SUDUNG_PHONGBAN") || IFS.ConvertIFS.ToBoolean(frmParent.m_htBienht["SUDUNG_PHONGBAN"].ToString())); }
        }
        private bool SUDUNG_DINHKHOAN_DONGTHOI
        { get { return (!frmParent.m_htBienht.ContainsKey("SUDUNG_DINHKHOAN_DONGTHOI") || IFS.ConvertIFS.ToBoolean(frmParent.m_htBienht["SUDUNG_DINHKHOAN_DONGTHOI"].ToString())); } }
        private const int PPTINHGIA_DICH_DANH = 5;
        /// <summary>
        /// Holds the current toolbar mode. The closing handler offers to save only when this is
        /// Edit, Add or Copy, and Load resets it to Default.
        /// </summary>
        private frmNhapKhac2.ToolbarClick action = ToolbarClick.Default;

        private object PrimaryKey;

        private bool isUpdate;
        private bool _isBindingSource;//khi check vao datagridview

        private NpgsqlConnection connection;
        private NpgsqlTransaction transaction;

        private GetDataIFS getDataIFS;
        private Hashtable _htbCTU_NXHH;

        private DataTable _dtSearch;
        private Dictionary<string, string> _params;

        /// <summary>
        /// -1 means that no detail cell has been recorded yet.
        /// </summary>
        int _intCurrentRowIndex = -1;
        int _intCurrentColumnIndex = -1;

        /// <summary>
        /// Starts at 1, so amounts are unchanged by the rate until another rate is stored here.
        /// </summary>
        private decimal _tyGiaTT = 1;
        private Dictionary<string, string> _cotSoTienDinhKhoan;

        IFS2008_cbbListview _cboDVT;
        IFS2008_cbbListview _cboDM_THUE;
        IFS2008_cbbListview _cboGiaDichDanh;
        IFS2008_cbbListview _cboDTTH;
        bool hande_CellValueChanged_CbbTK_NO_CO = true;

        #endregion
        #region Cac hang so String - Integer
        private const string MA_NPTNX = "NK";
        // Cac hang so thong bao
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
        #region Cac variable static
        /// <summary>
        /// The constructor sets this to 'N', and NHAP_XUAT returns it.
        /// </summary>
        private char _NhapXuat = ' ';
        private string _soPhieuHienTai = "-1";
        private bool _ChungPPT = true;
        /// <summary>
        /// Stays -1 unless Load finds DEFAULT_PPT true. In that case Load reads the method number
        /// from PPTINHGV_VTHH.
        /// </summary>
        private int _PPTinh = -1;

        private string _MASO_VAT = "";

        private object _currentCellValue ;

        private bool rowUpdate = false;
        private int intKeyHDON_NX_Update;
        private int intKeyHDON_NX;
        private int intKeySLGOC;
        DataTable _dtDM_HHOA_TK = null;

        private DataTable dtDM_DTPN;
        private DataTable m_tbDTPN = new DataTable();
        private SortedList m_stListDTPN = new SortedList();
        #endregion
        #region Static methods
        private IFS2008_Controls.IFS2008_TextBox m_txtMAcurrent;
        public System.Windows.Forms.Form frmParentDM;
        private DataTable dtTableCTGS;
        private object objTemp;

        #endregion
        #region Init
        public frmNhapKhac2()
        {
            InitializeComponent();

            // This label is created by its field initializer, not by InitializeComponent. It has
            // to be added to pnlBottomRight here before it can show.
            lblDonViTinhGoc.Text = "";
            pnlBottomRight.Controls.Add(lblDonViTinhGoc);

            // Man hinh nho thi thu gon cac control
            if (Screen.PrimaryScreen.Bounds.Width < 1000)
            {
                // Used for screens narrower than 1000 pixels. Widths shrink by integer arithmetic:
                // a 200-pixel combo becomes 200*3/4 = 150, and the description box becomes 3/5 of
                // its width.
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

                dgrChiTiet.Height = dgrChiTiet.Height * 3 / 4;
                // The grid has just been made shorter, so the bottom panel is moved to sit one
                // pixel below the grid's new Bottom.
                pnlBottomRight.Location = new Point(5, dgrChiTiet.Bottom + 1);
                lblHelp.BringToFront();
            }
            else
            {
                // On wider screens the three lookup combos grow instead, by fixed pixel amounts.
                cbbKho.Width += 50;
                cbbDTPhapNhan.Width += 60;
                cbbPTNX.Width += 60;
            }

            // Gives the navigation control a reference to the left list grid.
            btnGoTo.referDgr(ref dgrLeft);
            toolbar.tbbtnRefresh.Visible = false;
            toolbar.sepaRefresh.Visible = false;
            _NhapXuat = 'N';

            txtTyGiaHT.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.TyGia;
            txtTyGiaTT.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.TyGia;

            // Cac o tong tien: 2 so le
            IFS2008_TextBoxNumberUnderline[] arrTong = new IFS2008_TextBoxNumberUnderline[]
            {
                txtTongTienHang, txtTongChietKhau, txtTongThue, txtTongChiPhi,
                txtTongCong, txtTongThueNK, txtTongThueTTDB
            };
            // All seven total boxes get the money input type, limited to 2 decimal places.
            foreach (IFS2008_TextBoxNumberUnderline txtTong in arrTong)
            {
                txtTong.TextBoxNumber.MaxLengthDecimalTypeTexBoxNumber = 2;
                txtTong.TextBoxNumber.TypeTextBoxNumBer = TypeTextBox.SoTien;
            }

            lblSoLuongTon.Text = "";
            lblHelp.Text = "";
            lblMaHang.Text = "";
            lblTonSoLuong.Text = "";
            lblTenVTU.Text = "";

            // All four lookup combos share one pair of handlers, which put the F3/F9 hint in
            // lblHelp and clear it.
            cbbDTPhapNhan.gotFocusDelegate = new Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbbDTPhapNhan.lostFocusDelegate = new Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            cbbPTNX.gotFocusDelegate = new Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbbPTNX.lostFocusDelegate = new Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            cbbKho.gotFocusDelegate = new Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbbKho.lostFocusDelegate = new Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);
            cbbMaNTE.gotFocusDelegate = new Delegates.gotFocusHandler(cbbListViewLabel_GotFocus);
            cbbMaNTE.lostFocusDelegate = new Delegates.gotFocusHandler(cbbListViewLabel_LostFocus);

            txtSoCTGS.GotFocus += new EventHandler(txtSoCTGS_GotFocus);
            txtSoCTGS.LostFocus += new EventHandler(txtSoCTGS_LostFocus);

            SetEventForTextBoxMa(txtMA_MAUHDON, true, true, true, true, true, true);
            txtMA_MAUHDON.FormName = "frmDM_MAUHDON";
            txtMA_MAUHDON.keyNameOpenForm = "F9";
            SetEventForCbb();

            // The list may not exist yet, so it is created before THANH_TIEN is added to the
            // columns that keep their own header.
            if (dgrChiTiet.arrColNotSetHeader == null)
            {
                dgrChiTiet.arrColNotSetHeader = new ArrayList();
            }
            dgrChiTiet.arrColNotSetHeader.Add("THANH_TIEN");

            txtNgayNhapXuat.LostFocus += new EventHandler(txtNgayNhapXuat_LostFocus);
        }

        #region Goi y tren thanh help
        private void txtSoCTGS_GotFocus(object sender, EventArgs e)
        {
            lblHelp.Text = MESSAGE_HELP_TEXTBOX;
        }

        private void txtSoCTGS_LostFocus(object sender, EventArgs e)
        {
            lblHelp.Text = "";
        }

        private void cbbListViewLabel_LostFocus(object sender)
        {
            lblHelp.Text = "";
            Control ctrl = sender as Control;
            // Only cbbKho is sent to the back, and this happens both when it gains focus and when
            // it loses it. The match is by control Name.
            if (ctrl.Name == cbbKho.Name)
            {
                ctrl.SendToBack();
            }
        }

        private void cbbListViewLabel_GotFocus(object sender)
        {
            lblHelp.Text = MESSAGE_HELP_CBBLISTVIEWLABEL;
            Control ctrl = sender as Control;
            if (ctrl.Name == cbbKho.Name)
            {
                ctrl.SendToBack();
            }
        }

        private void cbbListView_TimKiem_LostFocus(object sender)
        {
            lblHelp.Text = "";
        }

        private void cbbListView_TimKiem_GotFocus(object sender)
        {
            lblHelp.Text = MESSAGE_HELP_TIMKIEM;
        }
        #endregion
        #endregion
        #region Vung su kien form element thao tac voi form
        private void miInBX_Click(object sender, EventArgs e)
        {
            InPhieu();
        }

        /// <summary>
        /// Reuses an open frmLocCTU among the MDI siblings, matched by Name, and activates it. If
        /// none is open, a new one is created under the same MDI parent.
        /// </summary>
        private void miFilter_Click(object sender, EventArgs e)
        {
            Form frmLoc = null;
            foreach (Form frmChild in this.MdiParent.MdiChildren)
            {
                if (frmChild.Name.Equals("frmLocCTU"))
                {
                    frmLoc = frmChild;
                    frmChild.Activate();
                }
            }

            if (frmLoc == null)
            {
                frmLocCTU frmLocMoi = new frmLocCTU();
                frmLocMoi.MdiParent = this.MdiParent;
                // The new filter form is shown before btnFilterFromForm is called on it with this
                // form's name and voucher type.
                frmLocMoi.Show();
                frmLocMoi.btnFilterFromForm("frmNhapKhac2", "VT1");
                return;
            }
            ((frmLocCTU)frmLoc).btnFilterFromForm("frmNhapKhac2", "VT1");
        }

        private void frmNhapKhac2_Load(object sender, EventArgs e)
        {
            action = ToolbarClick.Default;

            // The form opens read-only, and edit modes must unlock it.
            this.ControlReadOnly(true);
            txtUSERS__USER_NAME.Text = frmParent.m_strUser;
            // Created first because every lookup below, and several properties, call getDataIFS.
            getDataIFS = new GetDataIFS(this.m_getData, this.m_updateData);

            // Neu giong don vi hoac nguon von default thay doi thi mac dinh lai null neu don vi khong ton tai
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
            SUDUNG_DUYET_CTU = ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("SUDUNG_DUYET_CTU"));

            //Dùng Phương pháp tính giá
            _ChungPPT = ConvertIFS.ToBoolean(getDataIFS.GetGIA_TRI_BIEN_HT("DEFAULT_PPT"));

            // When common pricing is off, _PPTinh keeps its initial -1.
            if (_ChungPPT)
            {
                _PPTinh = ConvertIFS.ToInt32(getDataIFS.GetGIA_TRI_BIEN_HT("PPTINHGV_VTHH"));
            }


            // Giao dien HTHi phieu nhap xuat
            if (getDataIFS.GetGIA_TRI_BIEN_HT("DEFA_HINHTHUC_SOKT").ToString() == "Chứng từ ghi sổ")//Chứng từ ghi sổ
            {
                pnlCTGS.Visible = true;
            }
            else
            {
                pnlCTGS.Visible = false;
                // Closes the gap left by the hidden CTGS panel by moving three panels right by the
                // same amount. For example, if pnlCTGS.Right is 600 and pnlNgayHT.Right is 450,
                // then x is 150 and each panel shifts 150 pixels right.
                int x = pnlCTGS.Right - pnlNgayHT.Right;
                this.pnlSoPhieu.Location = new System.Drawing.Point(this.pnlSoPhieu.Location.X + x, this.pnlSoPhieu.Location.Y);
                this.pnlNgayNhapXuat.Location = new System.Drawing.Point(this.pnlNgayNhapXuat.Location.X + x, this.pnlNgayNhapXuat.Location.Y);
                this.pnlNgayHT.Location = new System.Drawing.Point(this.pnlNgayHT.Location.X + x, this.pnlNgayHT.Location.Y);
            }

            // "-1" is passed as the voucher key when Load fills the left list.
            dgrLeft_Bind(GetCTU_NXHH("-1"));
            dgrLeft_Format();

            //datagridviewbutton duoc them vao bang chi tiet
            DataGridViewButtonColumn btnAnHien = new DataGridViewButtonColumn();
            btnAnHien.Name = "nutAnHien";
            // The button column is inserted at index 0 before dgrChiTiet_Bind and
            // dgrChiTiet_Format run, so it comes first among the detail columns.
            dgrChiTiet.Columns.Insert(0, btnAnHien);

            dgrChiTiet_Bind("-1");
            dgrChiTiet_Format();
            cbbMaNTE.dataTable = getDataIFS.GetNgoaiTe();
            cbbDTPhapNhan.dataTable = getDataIFS.GetDTPhapNhan();
            cbbPTNX.dataTable = getDataIFS.GetDM_PTNX_ByNhom(MA_NPTNX);
            cbbKho.dataTable = getDataIFS.GetKho();
            // Shows the last voucher number stored for type "VT1".
            txtLAST_CTU.Text = getDataIFS.GetLastSoCTU(LoaiCTU).ToString();


        }
        #endregion

        #region Form close
        /// <summary>
        /// 14/ Form close , thoat form thi khoi tao lai cac bien
        /// </summary>
        private void frmCNCT_HH2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The save prompt appears only in Edit, Add or Copy mode. Any other action closes
            // the form without asking.
            if (action == ToolbarClick.Edit
                || action == ToolbarClick.Add
                || action == ToolbarClick.Copy)
            {
                DialogResult result;
                // Yes validates and saves, No closes without saving, and Cancel or closing the
                // dialog keeps the form open.
                result = alert.showDialog("Bạn có lưu không?", IFS2008_Controls.alertStyle.YesNoCancel);

                if (result == DialogResult.Yes)
                {
                    // A failed validation cancels the close and leaves the data in the current
                    // mode so it can be corrected.
                    if (!IsValid())
                    {
                        e.Cancel = true;
                        return;
                    }
                    // Only a successful save lets the form close.
                    if (SaveData())
                    {
                        return;
                    }
                    // When the save fails, the form is put back into Default read-only mode with
                    // the list and navigation enabled, and the close is cancelled.
                    dgrLeft.Enabled = true;
                    btnGoTo.Enabled = true;
                    toolbar_click(ToolbarClick.Default);
                    this.ControlReadOnly(true);
                    e.Cancel = true;
                    return;

                }
                else
                {
                    if (result == DialogResult.No)
                    {
                        return;
                    }
                    else
                        e.Cancel = true;
                }
            }
        }
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created here by its initializer rather than in InitializeComponent, and placed on
        /// pnlBottomRight by the constructor.
        /// </summary>
        private IFS2008_Label lblDonViTinhGoc = new IFS2008_Label();
        private IFS2008_DateTextBox txtNgayNhapXuat;
        private IFS2008_Label lblNgayNhapXuat;
        private IFS2008_Panel pnlNgayHT;
        private IFS2008_DateTextBox txtNgayHT;
        private IFS2008_Label ifS2008_Label21;
        private IFS2008_Panel pnlNgayNhapXuat;
        private IFS2008_Label lblSoPhieu;
        private IFS2008_Label lblKho;
        private IFS2008_Panel pnlSoPhieu;
        private IFS2008_TextBox txtSoPhieuXuat;
        private IFS2008_TextBox txtDienGiai;
        private IFS2008_Label ifS2008_Label8;
        private IFS2008_cbbListview_Label cbbLoaiCT;
        private IFS2008_ToolStrip_Standard toolbar;
        private IFS2008_TextBox txtUSERS__USER_NAME;
        private IFS2008_TextBox txtLAST_CTU;
        private IFS2008_btnGoTo btnGoTo;
        private IFS2008_DataGridView dgrLeft;
        private IFS2008_SplitContainer ifS2008_SplitContainer1;
        private IFS2008_Label lblUSERS__USER_NAME;
        private IFS2008_Label lblLAST_CTU;
        private IFS2008_DataGridView dgrChiTiet;
        private IFS2008_TextBoxNumberUnderline txtTyGiaTT;
        private IFS2008_TextBoxNumberUnderline txtTyGiaHT;
        private IFS2008_cbbListview cbbMaNTE;
        private IFS2008_Label ifS2008_Label4;
        private IFS2008_Label ifS2008_Label10;
        private IFS2008_Label ifS2008_Label3;
        private IFS2008_cbbListview_Label cbbPTNX;
        private IFS2008_CheckBox chkXuatNhapKhau;
        private IFS2008_cbbListview_Label cbbDTPhapNhan;
        private IFS2008_Label ifS2008_Label20;
        private IFS2008_Label ifS2008_Label2;
        private IFS2008_ButtonText btnDelete;
        private IFS2008_ButtonText btnAdd;
        private IFS2008_Panel ifS2008_Panel11;
        private IFS2008_Label ifS2008_Label18;
        private IFS2008_TextBox txtSoSerieVAT;
        private IFS2008_Panel ifS2008_Panel10;
        private IFS2008_Label ifS2008_Label17;
        private IFS2008_DateTextBox txtNgayHoaDon;
        private IFS2008_Panel ifS2008_Panel1;
        private IFS2008_Label ifS2008_Label11;
        private IFS2008_Panel pnlCTGS;
        private IFS2008_DateTextBox txtNgayCTGS;
        private IFS2008_Label ifS2008_Label19;
        private IFS2008_TextBox txtSoCTGS;
        private IFS2008_Label lblSoLuongTon;
        private IFS2008_TextBox txtSoHoaDon;
        private IFS2008_Label lblHelp;
        private IFS2008_CheckBox chkNgoaiTe;
        private IFS2008_CheckBox chkTTHoaDon;
        private IFS2008_Panel pnlTTHoaDon;
        private IFS2008_cbbListview_Label cbbKho;
        private IFS2008_Panel pnlBottomRight;
        private IFS2008_Label ifS2008_Label1;
        private IFS2008_Label lblMaHang;
        private IFS2008_Label lblTonSoLuong;
        private IFS2008_Label ifS2008_Label6;
        private IFS2008_TextBoxNumberUnderline txtTongTienHang;
        private IFS2008_Label lblTongTienHang;
        private IFS2008_Label lblChiPhi;
        private IFS2008_Label lblTongChietKhau;
        private IFS2008_Label lblTongCong;
        private IFS2008_Label lblTongThueVAT;
        private IFS2008_TextBoxNumberUnderline txtTongChietKhau;
        private IFS2008_TextBoxNumberUnderline txtTongThue;
        private IFS2008_TextBoxNumberUnderline txtTongChiPhi;
        private IFS2008_TextBoxNumberUnderline txtTongThueTTDB;
        private IFS2008_TextBoxNumberUnderline txtTongCong;
        private IFS2008_Label lblThueTTDB;
        private IFS2008_Label lblThueNK;
        private IFS2008_TextBoxNumberUnderline txtTongThueNK;
        private IFS2008_Label LblFooterHint;
        private IFS2008_Label lblTenVTU;
        private IFS2008_Panel ifS2008_Panel2;
        /// <summary>
        /// The constructor sets this box's FormName to frmDM_MAUHDON and its form-opening key to
        /// F9.
        /// </summary>
        private IFS2008_TextBox txtMA_MAUHDON;
        private IFS2008_Label ifS2008_Label7;
        #endregion
    }

}
