/*
 * Collects the recipient, warehouse, reason and signing date for a supplementary goods-issue
 * printout, copies them into report parameters and opens a print preview. The caller sets
 * _dataRPT, _param and frmParentDM before showing the form; Load dereferences _dataRPT and reads
 * prefill values from _param. Load also loads DM_DTPN rows into m_tbDTPN and an upper-cased code
 * lookup. The code box then validates typed codes against that lookup, opens a search dialog for
 * unknown codes, and opens the catalogue form on F9 or double-click. A grid callback writes the
 * chosen code back and fills the name field. The preview button builds the parameters, shows the
 * preview modally and then closes the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IFS2008_Controls;
using IFS2008_Util;
using IFS.Data.Report;
using DANHMUC;
using IFS.Data;


namespace VTHH
{
    public class frmInBS_XHH : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// DM_DTPN rows last loaded by GetDTPN; an empty table makes the search path offer to open
        /// the catalogue instead.
        /// </summary>
        private DataTable m_tbDTPN = new DataTable();
        /// <summary>
        /// Maps each trimmed, upper-cased code to the trimmed code as stored, so typed codes match
        /// case-insensitively; on duplicate keys the first row wins.
        /// </summary>
        private SortedList m_stListDTPN = new SortedList();

        public bool isDonGiaNgoaiTe ;
        private bool isNhap;
        public Dictionary<string,object> _param ;
        /// <summary>
        /// The code box last typed into, clicked or searched from; the search dialog's selection
        /// callback writes into it.
        /// </summary>
        private IFS2008_TextBox m_txtMAcurrent;
        /// <summary>
        /// Must be non-null before the form loads, because Load and InXuatKho use it without a null
        /// check.
        /// </summary>
        public DataRPTIFS _dataRPT = null;
        /// <summary>
        /// Owner handed to frmDANHMUC_Parent.OpenFormByName; when null, frm_ListItemEventArgs does
        /// nothing.
        /// </summary>
        public Form frmParentDM;
        /// <summary>
        /// Result of the most recent DM_DTPN query; GetDTPN copies it into m_tbDTPN.
        /// </summary>
        private DataTable dtDM_DTPN;

        public frmInBS_XHH()
        {
            InitializeComponent();
            // Keeps this dialog off the taskbar; InXuatKho sets the same value again before the
            // preview.
            ShowInTaskbar = false;
        }

        #region FunctionEvent

        private void frmInBS_XHH_Load(object sender, EventArgs e)
        {
            // Clears the designer's default date, so NGAYKY comes from dtNgayky.GetValueDefaul
            // unless the user enters a date.
            dtNgayky.Text = "";
            txtMaKho.ReadOnly = true;           

            // Only the code box gets the lookup handlers; F9 replaces the designer's F10 as its
            // open-catalogue key.
            SetEventForTextBoxMa(txtMaDTPN, true, true, true, true, true, true);
            txtMaDTPN.FormName = "frmDM_DTPN";
            txtMaDTPN.keyNameOpenForm = "F9";
           

            // Loads the lookup before prefilling, so later key handling can check codes against
            // it.
            GetDTPN();

            if (_param != null)
            {
                // A missing key throws and is swallowed, so fields after it stay unset while
                // fields before it keep their values.
                try
                {
                    txtMaDTPN.Text = _param["MA_DTPN"].ToString();
                    txtHoTen.Text = _param["NGUOINHANHANG"].ToString();
                    txtDiaChiDTPN.Text = _param["DIACHINGUOINHAN"].ToString();
                    txtMaKho.Text = _param["MA_KHO"].ToString();
                    txtTenKho.Text = _param["TENKHONHAP"].ToString();
                    txtDiaChiKho.Text = _param["DIADIEMNHAP"].ToString();
                    txtSoChungTuKemTheo.Text = "";
                    txtLidoXuat.Text = _param["LIDO"].ToString();                    
                }
                catch { }
            }

            // Runs whether or not _param was given; a null _dataRPT throws here.
            _dataRPT.SetValueForCol("A", "MA_DVT", "DM_DVT", "MA_DVT", "TEN_DVT");
        }
        #region SetEvent for forTextBoxMA

        /// <summary>
        /// Each true flag attaches one handler or delegate. Calling this twice on the same box
        /// stacks the event handlers, but the two delegate properties are simply replaced.
        /// </summary>
        private void SetEventForTextBoxMa(IFS2008_TextBox txt, bool CheckOnkeyTabSender, bool MouseDoubleClick, bool GotFocus, bool LostFocus, bool kpFunc, bool openForm)
        {
            if (CheckOnkeyTabSender)
            {
                txt.CheckOnkeyTabSender += txtMA_CheckOnkeyTabSender;
            }

            if (MouseDoubleClick)
            {
                txt.MouseDoubleClick += new MouseEventHandler(txtMA_DTPN_MouseDoubleClick);
            }

            if (GotFocus)
            {
                txt.GotFocus += new EventHandler(txtMA_DTPN_GotFocus);
            }

            if (LostFocus)
            {
                txt.LostFocus += new EventHandler(txtMA_DTPN_LostFocus);
            }

            if (kpFunc)
            {
                txt.kpFunc = new IFS2008_TextBox.keyPressFunc(OpenFrmSearchForTextOpent);
            }

            if (openForm)
            {
                txt.openForm = new IFS2008_TextBox.openFormHandle(OpenFrmDMByTextOpent);
            }
        }

        /// <summary>
        /// Raised by the search dialog. An empty selection clears the current box; otherwise the
        /// box gets the first ID and, for the code box, FillDTPN fills the recipient name.
        /// </summary>
        void frm_SelectChangerEventArgs(ArrayList SelectedIDs)
        {
            if (SelectedIDs.Count == 0)
            {
                if (m_txtMAcurrent != null)
                {
                    m_txtMAcurrent.Text = "";
                }

                return;
            }

            if (m_txtMAcurrent != null)
            {
                m_txtMAcurrent.Text = SelectedIDs[0].ToString();
                m_txtMAcurrent.keyPressActive = true;
            }

            //Set thông tin cho các TextBoxMa Cơ quan đơn vị,DTPN
            if (m_txtMAcurrent.Name.Contains("MaDTPN") && SelectedIDs != null && SelectedIDs.Count > 0)
            {
                FillDTPN(SelectedIDs[0].ToString());
            }
            
        }
        /// <summary>
        /// Returns true only when the user answers Yes to opening the catalogue.
        /// </summary>
        private bool ShowMessageOpenDM()
        {
            if (alert.showDialog("Chưa có dữ liệu bạn có muốn mở danh mục không ?", alertStyle.question) == DialogResult.Yes)
            {
                return true; // Open danh mục
            }
            return false;
        }

        #region CONTROLEVENTS

        /// <summary>
        /// Acts only on Return, Tab, Up and Down. The text is upper-cased and looked up; an unknown
        /// code clears the box and opens the search. A known code is replaced by its stored form,
        /// e.g. typing "kh01" when the stored code is "Kh01" finds key "KH01" and writes back
        /// "Kh01".
        /// </summary>
        private void txtMA_CheckOnkeyTabSender(object Sender, System.Windows.Forms.Keys keyData)
        {
            m_txtMAcurrent = (IFS2008_TextBox)Sender;
             if (keyData == Keys.Return || keyData == Keys.Tab || keyData == Keys.Up || keyData == Keys.Down)
            {
                
                //Get Value Textbox in form
                IFS2008_TextBox currenttxt = (IFS2008_TextBox)Sender;
                currenttxt.Text = currenttxt.Text.ToUpper();
                m_txtMAcurrent = currenttxt;
                
                string strName = currenttxt.Name;

                //Neu khong co du lieu tren text
                if (currenttxt.Text.Trim() == "")
                {
                    // Blank input is accepted without opening the search.
                    return;
                }

                if (strName.Contains("MaDTPN"))
                {


                    if (m_stListDTPN != null && !m_stListDTPN.Contains(currenttxt.Text.ToUpper()))
                    {
                        currenttxt.Text = "";
                        // Open From Search Freedinformation
                        OpenFormSearchDM(Sender);
                        return;
                    }
                    else
                    {
                        currenttxt.Text = m_stListDTPN[currenttxt.Text.ToUpper()].ToString();
                    }
                }
                
            }
        }
        
        /// <summary>
        /// Opens the catalogue only when FormName contains "frm"; Load sets it to "frmDM_DTPN" for
        /// the code box.
        /// </summary>
        private void txtMA_DTPN_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            m_txtMAcurrent = (IFS2008_TextBox)sender;
            if (m_txtMAcurrent.FormName.Contains("frm"))
            {
                OpenFrmDMByTextOpent(sender, m_txtMAcurrent.FormName);
            }
        }
        /// <summary>
        /// Boxes whose Name contains one of these fragments get the extra F9/double-click hint; any
        /// other box shows only the F3 hint.
        /// </summary>
        private void txtMA_DTPN_GotFocus(object sender, EventArgs e)
        {
            string strName = ((IFS2008_TextBox)sender).Name;
            if (strName.Contains("DTPN") || strName.Contains("MAKHOBAC") || strName.Contains("MA_DAN") || strName.Contains("MA_KHOBAC") || strName.Contains("CTMT") || strName.Contains("txtMANVON_BK") )
            {
                lbHelp.Text = "F3 để mở tìm kiếm , F9 hoặc click đúp mở danh mục ";
            }
            else
            {
                lbHelp.Text = "F3 để mở tìm kiếm ";
            }
        }
        private void txtMA_DTPN_LostFocus(object sender, EventArgs e)
        {
            lbHelp.Text = "";
        }
        /// <summary>
        /// Adapter that lets the box's kpFunc delegate open the search dialog.
        /// </summary>
        private void OpenFrmSearchForTextOpent(object sender)
        {
            OpenFormSearchDM(sender);
        }

        #endregion
        /// <summary>
        /// The exact type check means a subclass of IFS2008_TextBox is ignored.
        /// </summary>
        private void OpenFormSearchDM(object sender)
        {
            if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox currenttxt = (IFS2008_TextBox)sender;
                m_txtMAcurrent = currenttxt;
                string strName = currenttxt.Name;
                Hashtable htCols_Name = new Hashtable();
                Hashtable htCols_Width = new Hashtable();

                if (strName.Contains("MaDTPN"))
                {
                    // With no rows there is nothing to search. On Yes, keyPressActive is cleared
                    // before the catalogue opens; setTextForTextOpent sets it again when a code
                    // comes back.
                    if (m_tbDTPN.Rows.Count == 0)
                    {
                        if (ShowMessageOpenDM())
                        {
                            currenttxt.keyPressActive = false;
                            OpenFrmDMByTextOpent(sender, currenttxt.FormName);
                        }

                        return;
                    }
                    htCols_Name.Add("MA_DTPN", "Mã DTPN");
                    htCols_Name.Add("TEN_DTPN", "Tên Cá nhân");
                    htCols_Width.Add("MA_DTPN", 50);
                    htCols_Width.Add("TEN_DTPN", 50);
                   

                    // Works on a copy so the shared table keeps all its columns.
                    DataTable tbDataSearch = m_tbDTPN.Copy();
                    if (tbDataSearch.Columns.Count > 2)
                    {
                        // Decrementing i holds the index at 2, so each pass removes the current
                        // third column until only the first two remain; a five-column table ends
                        // with two. MA_DTPN and TEN_DTPN must be among those first two columns of
                        // the query result.
                        for (int i = 2; i < tbDataSearch.Columns.Count; i++)
                        {
                            tbDataSearch.Columns.RemoveAt(i);
                            i--;
                        }
                    }

                    frmSearch2 frm = new frmSearch2(tbDataSearch, htCols_Name, htCols_Width, "MA_DTPN", "TEN_DTPN");

                    frm.ListItemEventArgs += new ListItemEventHandler(frm_ListItemEventArgs);
                    frm.SelectChangerEventArgs += new SelectChangerEventHandler(frm_SelectChangerEventArgs);
                    // Modal: the selection handler runs before ShowDialog returns.
                    frm.ShowDialog();
                }               
            }
        }
        /// <summary>
        /// Opent form Define
        /// </summary>
        private void OpenFrmDMByTextOpent(object sender, string strFormName)
        {
            // strFormName is not used; the form name and the jump parameter come from the sender
            // box itself.
            try
            {
                string strFormopen = "";
                string strParam = "";
                if (sender.GetType() == typeof(IFS2008_TextBox))
                {
                    IFS2008_TextBox textbox = (IFS2008_TextBox)sender;
                    strFormopen = textbox.FormName;
                    strParam = textbox.Text.Trim();
                }
                // Requests for frmDM_NTE are redirected to frmDM_TTE.
                if (strFormopen == "frmDM_NTE") { strFormopen = "frmDM_TTE"; }

                frmDANHMUC_Parent.OpenFormByName(strFormopen, this.frmParentDM, sender);

                if (frmDANHMUC_Parent.DM_DelegateJump != null)
                {
                    // When the opened catalogue sets a jump delegate, it receives the trimmed text
                    // so it can position on that code.
                    frmDANHMUC_Parent.DM_DelegateJump(sender, strParam);
                }

                // Registers the write-back on a static grid delegate, replacing any earlier
                // handler, so a later pick in a catalogue grid lands in this form.
                IFS2008_Controls.IFS2008_DataGridView.Setvalue = new IFS2008_Controls.IFS2008_DataGridView.DlgSetValue(setTextForTextOpent);

            }
            catch (Exception ex)
            {
                IFS.ExceptionHandler.Process(ex);
            }
        }

        private void setTextForTextOpent(object sender, string strMa)
        {
            // A grid image cell arrives as its type name, which is ignored rather than written as
            // a code.
            if (strMa.Equals("System.Drawing.Bitmap")) { return; }

            if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox txt = (IFS2008_TextBox)sender;
                txt.keyPressActive = true;

                string strName = txt.Name;
                txt.Text = (strMa);

                if (strName.Contains("DTPN"))
                {
                    // Reloads the list first, because the catalogue may have added the chosen
                    // code.
                    GetDTPN();

                    m_txtMAcurrent = txt;
                    FillDTPN(txt.Text);
                }
                txt.Focus();
            }
        }
        /// <summary>
        /// Scans m_tbDTPN linearly and compares trimmed codes case-sensitively, taking the first
        /// match; with no match the name field keeps its current text.
        /// </summary>
        private void FillDTPN(string strmaDTPN)
        {
            DataRow row = null;
            foreach (DataRow dr in m_tbDTPN.Rows)
            {
                if (dr["MA_DTPN"].ToString().Trim() == strmaDTPN.Trim())
                {
                    row = dr;
                    break;
                }
            }

            if (row != null)
            {
                try
                {
                    txtHoTen.Text = row["TEN_DTPN"].ToString();
                }
                catch { }
            }
        }
        /// <summary>
        /// Raised by the search dialog; after the catalogue opens, the list is reloaded so new
        /// codes become valid.
        /// </summary>
        private void frm_ListItemEventArgs()
        {
            if (frmParentDM != null)
            {
                try
                {
                    frmDANHMUC_Parent.OpenFormByName("frmDM_DTPN", frmParentDM);
                    GetDTPN();
                }
                catch(Exception ex)
                {
                    IFS.ExceptionHandler.Process(ex);
                }
            }
        }

        /// <summary>
        /// Queries the database on every call and rebuilds the lookup from scratch; any error is
        /// reported and not rethrown.
        /// </summary>
        private void GetDTPN()
        {
            GetDM_DTPN();
            try
            {
                m_tbDTPN = dtDM_DTPN;
                m_stListDTPN.Clear();
                foreach (DataRow dr in m_tbDTPN.Rows)
                {
                    if (!m_stListDTPN.Contains(dr["MA_DTPN"].ToString().Trim().ToUpper()))
                    {
                        m_stListDTPN.Add(dr["MA_DTPN"].ToString().Trim().ToUpper(), dr["MA_DTPN"].ToString().Trim());
                    }   
                }
            }
            catch(Exception ex)
            {
                IFS.ExceptionHandler.Process(ex);
            }
        }
        private DataTable GetDM_DTPN()
        {
            // Keeps only rows whose PARENT is neither empty nor null; NOTNULL is PostgreSQL's
            // postfix form of IS NOT NULL.
            string strSQL = "SELECT * FROM \"DM_DTPN\" WHERE \"PARENT\" <> '' AND \"PARENT\" notnull ;";

            dtDM_DTPN = m_getData.GetDataTableBySql(strSQL);

            return dtDM_DTPN;
        }
        #endregion

        #region InXuatKho
        /// <summary>
        /// Gán giá trị cho _dataRPT.Params
        /// </summary>
        private void SetParam(string name, object value)
        {
            // Null becomes an empty string, and an existing key is overwritten, so the same
            // _dataRPT can be filled again on a second preview.
            if (value == null)
            {
                value = "";
            }

            if (!_dataRPT.Params.ContainsKey(name))
            {
                _dataRPT.Params.Add(name, value);
            }
            else
            {
                _dataRPT.Params[name] = value;
            }
        }
        private void InXuatKho()
        {
            try
            {
                SetParam("NGUOINHANHANG", txtHoTen.Text);
                SetParam("DIACHINGUOINHAN", txtDiaChiDTPN.Text);
                SetParam("LIDO", txtLidoXuat.Text);
                // The warehouse name is sent under both the receiving and the issuing key.
                SetParam("TENKHONHAP", txtTenKho.Text);
                SetParam("TENKHOXUAT", txtTenKho.Text);
                SetParam("DIADIEMNHAP", txtDiaChiKho.Text);
                SetParam("SOCHUNGTUKEMTHEO", txtSoChungTuKemTheo.Text);

                string so_chu = "";
                // The amount comes from _param, not from the form. If _param is null or the value
                // is not numeric, the exception is reported below, the remaining parameters are
                // not set and no preview opens.
                SetParam("SOTIENCHU", Dichso.dichso(ref so_chu, Convert.ToDecimal(_param["SOTIENCHU"])));
               
                SetParam("NGAYKY", dtNgayky.GetValueDefaul());

                SetParam("TIEN_HT", Dichso.m_tenvnd);

                // Convert.ToInt16 returns 0 for a missing (null) setting and throws for text that
                // is not a number; the amount format is fixed at 0.
                SetParam("DINHDANGSO_DONGIA", Convert.ToInt16(frmParent.m_htBienht["DEFA_TP_DGVND"]));
                SetParam("DINHDANGSO_THANHTIEN", 0);
                SetParam("DINHDANGSO_SOLUONG", Convert.ToInt16(frmParent.m_htBienht["DEFA_TP_SOLUONG"]));
                // The flag is sent as a bool: 1 gives true, any other value false.
                if ( Dichso.m_blSDungNgonNhuMB == 1 )
                    SetParam("SDungNgonNhuMB", true);
                else
                    SetParam("SDungNgonNhuMB", false);

            }
            catch (Exception ex)
            {
                // Any failure while building parameters stops here; the dialog stays open and no
                // preview is shown.
                IFS.ExceptionHandler.Process(ex);
                return;
            }
                // The preview opens only when every parameter above was set. The dialog closes
                // only after the preview is dismissed.
                frmPrintPreviewVTHH frm = new frmPrintPreviewVTHH();
                frm.DataRPT = this._dataRPT;
                // Resets the cursor before the modal preview.
                this.Cursor = Cursors.Default;
                this.ShowInTaskbar = false;
                frm.m_TypeChungTu = frmPrintPreviewVTHH.TypeChungTu.PhieuXuat;
                frm.ShowDialog();            
            // Reached only after the preview closes.
            this.Close();
        }

        #endregion
        #endregion

        #region button clock
        /// <summary>
        /// Runs the whole print path; see InXuatKho.
        /// </summary>
        private void btnPrivew_Click(object sender, EventArgs e)
        {
            InXuatKho();   
        }
        /// <summary>
        /// Closes without touching the report parameters.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private IFS2008_ButtonText btnClose;
        private IFS2008_ButtonText btnPrivew;
        private IFS2008_TextBox txtMaKho;
        private IFS2008_TextBox txtDiaChiKho;
        private IFS2008_Label ifS2008_Label5;
        private IFS2008_Label ifS2008_Label8;
        private IFS2008_TextBox txtTenKho;
        private IFS2008_Label ifS2008_Label10;
        private IFS2008_GroupBox grbDTPN;
        private IFS2008_TextBox txtDiaChiDTPN;
        private IFS2008_TextBox txtHoTen;
        private IFS2008_TextBox txtMaDTPN;
        private IFS2008_TextBox txtLidoXuat;
        private IFS2008_Label ifS2008_Label9;
        private IFS2008_Label ifS2008_Label6;
        private IFS2008_Label ifS2008_Label1;
        private IFS2008_Label ifS2008_Label20;
        private IFS2008_TextBox txtSoChungTuKemTheo;
        private IFS2008_Label ifS2008_Label7;
        private IFS2008_DateTextBox dtNgayky;
        private IFS2008_Label ifS2008_Label4;
        private IFS2008_Label lbHelp;

        /// <summary>
        /// Disposes the designer container, which owns dtNgayky, and then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The warehouse code and the attached-document number boxes accept digits
        /// only, and the warehouse code box is made read-only in Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnClose = new IFS2008_ButtonText();
            this.btnPrivew = new IFS2008_ButtonText();
            this.txtMaKho = new IFS2008_TextBox();
            this.txtDiaChiKho = new IFS2008_TextBox();
            this.ifS2008_Label5 = new IFS2008_Label();
            this.ifS2008_Label8 = new IFS2008_Label();
            this.txtTenKho = new IFS2008_TextBox();
            this.ifS2008_Label10 = new IFS2008_Label();
            this.grbDTPN = new IFS2008_GroupBox();
            this.dtNgayky = new IFS2008_DateTextBox(this.components);
            this.ifS2008_Label4 = new IFS2008_Label();
            this.txtSoChungTuKemTheo = new IFS2008_TextBox();
            this.ifS2008_Label7 = new IFS2008_Label();
            this.txtDiaChiDTPN = new IFS2008_TextBox();
            this.txtHoTen = new IFS2008_TextBox();
            this.txtMaDTPN = new IFS2008_TextBox();
            this.txtLidoXuat = new IFS2008_TextBox();
            this.ifS2008_Label9 = new IFS2008_Label();
            this.ifS2008_Label6 = new IFS2008_Label();
            this.ifS2008_Label1 = new IFS2008_Label();
            this.ifS2008_Label20 = new IFS2008_Label();
            this.lbHelp = new IFS2008_Label();
            this.grbDTPN.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.app1 = null;
            this.btnClose.currHeight = 0;
            this.btnClose.currWidth = 0;
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Image = global::VTHH.Properties.Resources.Exit;
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.Location = new System.Drawing.Point(430, 314);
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
            // btnPrivew
            // 
            this.btnPrivew.app1 = null;
            this.btnPrivew.currHeight = 0;
            this.btnPrivew.currWidth = 0;
            this.btnPrivew.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrivew.Image = global::VTHH.Properties.Resources.printpreview;
            this.btnPrivew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrivew.Location = new System.Drawing.Point(349, 314);
            this.btnPrivew.Name = "btnPrivew";
            this.btnPrivew.NewFont = null;
            this.btnPrivew.NewSize = 0F;
            this.btnPrivew.Size = new System.Drawing.Size(75, 23);
            this.btnPrivew.TabIndex = 1;
            this.btnPrivew.Text = "&Xem";
            this.btnPrivew.UseVisualStyleBackColor = true;
            this.btnPrivew.Click += new System.EventHandler(this.btnPrivew_Click);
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
            this.txtMaKho.Location = new System.Drawing.Point(130, 163);
            this.txtMaKho.MaxLength = 20;
            this.txtMaKho.Name = "txtMaKho";
            this.txtMaKho.NewFont = null;
            this.txtMaKho.NewSize = 0F;
            this.txtMaKho.onlyInputNumber = true;
            this.txtMaKho.RegExNot = "";
            this.txtMaKho.Size = new System.Drawing.Size(97, 20);
            this.txtMaKho.strToolTip = null;
            this.txtMaKho.TabIndex = 4;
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
            this.txtDiaChiKho.Location = new System.Drawing.Point(130, 212);
            this.txtDiaChiKho.MaxLength = 150;
            this.txtDiaChiKho.Name = "txtDiaChiKho";
            this.txtDiaChiKho.NewFont = null;
            this.txtDiaChiKho.NewSize = 0F;
            this.txtDiaChiKho.onlyInputNumber = false;
            this.txtDiaChiKho.RegExNot = "";
            this.txtDiaChiKho.Size = new System.Drawing.Size(347, 20);
            this.txtDiaChiKho.strToolTip = null;
            this.txtDiaChiKho.TabIndex = 6;
            // 
            // ifS2008_Label5
            // 
            this.ifS2008_Label5.app1 = null;
            this.ifS2008_Label5.AutoSize = true;
            this.ifS2008_Label5.currHeight = 0;
            this.ifS2008_Label5.currWidth = 0;
            this.ifS2008_Label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label5.Location = new System.Drawing.Point(12, 190);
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
            this.ifS2008_Label8.Location = new System.Drawing.Point(12, 215);
            this.ifS2008_Label8.Name = "ifS2008_Label8";
            this.ifS2008_Label8.NewFont = null;
            this.ifS2008_Label8.NewSize = 0F;
            this.ifS2008_Label8.Size = new System.Drawing.Size(40, 13);
            this.ifS2008_Label8.TabIndex = 260;
            this.ifS2008_Label8.Text = "Địa chỉ";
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
            this.txtTenKho.Location = new System.Drawing.Point(130, 187);
            this.txtTenKho.MaxLength = 150;
            this.txtTenKho.Name = "txtTenKho";
            this.txtTenKho.NewFont = null;
            this.txtTenKho.NewSize = 0F;
            this.txtTenKho.onlyInputNumber = false;
            this.txtTenKho.RegExNot = "";
            this.txtTenKho.Size = new System.Drawing.Size(347, 20);
            this.txtTenKho.strToolTip = null;
            this.txtTenKho.TabIndex = 5;
            // 
            // ifS2008_Label10
            // 
            this.ifS2008_Label10.app1 = null;
            this.ifS2008_Label10.AutoSize = true;
            this.ifS2008_Label10.currHeight = 0;
            this.ifS2008_Label10.currWidth = 0;
            this.ifS2008_Label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label10.Location = new System.Drawing.Point(12, 166);
            this.ifS2008_Label10.Name = "ifS2008_Label10";
            this.ifS2008_Label10.NewFont = null;
            this.ifS2008_Label10.NewSize = 0F;
            this.ifS2008_Label10.Size = new System.Drawing.Size(43, 13);
            this.ifS2008_Label10.TabIndex = 259;
            this.ifS2008_Label10.Text = "Mã kho";
            // 
            // grbDTPN
            // 
            this.grbDTPN.Controls.Add(this.dtNgayky);
            this.grbDTPN.Controls.Add(this.ifS2008_Label4);
            this.grbDTPN.Controls.Add(this.txtMaKho);
            this.grbDTPN.Controls.Add(this.txtSoChungTuKemTheo);
            this.grbDTPN.Controls.Add(this.txtDiaChiKho);
            this.grbDTPN.Controls.Add(this.ifS2008_Label7);
            this.grbDTPN.Controls.Add(this.ifS2008_Label5);
            this.grbDTPN.Controls.Add(this.txtDiaChiDTPN);
            this.grbDTPN.Controls.Add(this.ifS2008_Label8);
            this.grbDTPN.Controls.Add(this.txtHoTen);
            this.grbDTPN.Controls.Add(this.txtTenKho);
            this.grbDTPN.Controls.Add(this.ifS2008_Label10);
            this.grbDTPN.Controls.Add(this.txtMaDTPN);
            this.grbDTPN.Controls.Add(this.txtLidoXuat);
            this.grbDTPN.Controls.Add(this.ifS2008_Label9);
            this.grbDTPN.Controls.Add(this.ifS2008_Label6);
            this.grbDTPN.Controls.Add(this.ifS2008_Label1);
            this.grbDTPN.Controls.Add(this.ifS2008_Label20);
            this.grbDTPN.Location = new System.Drawing.Point(12, 12);
            this.grbDTPN.Name = "grbDTPN";
            this.grbDTPN.Size = new System.Drawing.Size(496, 290);
            this.grbDTPN.TabIndex = 0;
            this.grbDTPN.TabStop = false;
            // 
            // dtNgayky
            // 
            this.dtNgayky.AllowNoValidate = true;
            this.dtNgayky.AllowNull = true;
            this.dtNgayky.Date_DatabaseType = new System.DateTime(2012, 8, 7, 0, 0, 0, 0);
            this.dtNgayky.displayDateDefault = true;
            this.dtNgayky.isValidate = true;
            this.dtNgayky.keyPressActive = true;
            this.dtNgayky.Language = "vi";
            this.dtNgayky.Location = new System.Drawing.Point(130, 261);
            this.dtNgayky.Mask = "00/00/0000";
            this.dtNgayky.Name = "dtNgayky";
            this.dtNgayky.setCheckYearNow = false;
            this.dtNgayky.setCheckYearNowEqual = false;
            this.dtNgayky.Size = new System.Drawing.Size(97, 20);
            this.dtNgayky.TabIndex = 8;
            this.dtNgayky.Text = "07082012";
            this.dtNgayky.Text_DateDatabaseType = "2012/08/07";
            this.dtNgayky.ValidatingType = typeof(System.DateTime);
            this.dtNgayky.Year = 2012;
            // 
            // ifS2008_Label4
            // 
            this.ifS2008_Label4.app1 = null;
            this.ifS2008_Label4.AutoSize = true;
            this.ifS2008_Label4.currHeight = 0;
            this.ifS2008_Label4.currWidth = 0;
            this.ifS2008_Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label4.Location = new System.Drawing.Point(12, 264);
            this.ifS2008_Label4.Name = "ifS2008_Label4";
            this.ifS2008_Label4.NewFont = null;
            this.ifS2008_Label4.NewSize = 0F;
            this.ifS2008_Label4.Size = new System.Drawing.Size(46, 13);
            this.ifS2008_Label4.TabIndex = 265;
            this.ifS2008_Label4.Text = "Ngày ký";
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
            this.txtSoChungTuKemTheo.Location = new System.Drawing.Point(130, 236);
            this.txtSoChungTuKemTheo.MaxLength = 20;
            this.txtSoChungTuKemTheo.Name = "txtSoChungTuKemTheo";
            this.txtSoChungTuKemTheo.NewFont = null;
            this.txtSoChungTuKemTheo.NewSize = 0F;
            this.txtSoChungTuKemTheo.onlyInputNumber = true;
            this.txtSoChungTuKemTheo.RegExNot = "";
            this.txtSoChungTuKemTheo.Size = new System.Drawing.Size(97, 20);
            this.txtSoChungTuKemTheo.strToolTip = null;
            this.txtSoChungTuKemTheo.TabIndex = 7;
            // 
            // ifS2008_Label7
            // 
            this.ifS2008_Label7.app1 = null;
            this.ifS2008_Label7.AutoSize = true;
            this.ifS2008_Label7.currHeight = 0;
            this.ifS2008_Label7.currWidth = 0;
            this.ifS2008_Label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label7.Location = new System.Drawing.Point(12, 239);
            this.ifS2008_Label7.Name = "ifS2008_Label7";
            this.ifS2008_Label7.NewFont = null;
            this.ifS2008_Label7.NewSize = 0F;
            this.ifS2008_Label7.Size = new System.Drawing.Size(112, 13);
            this.ifS2008_Label7.TabIndex = 264;
            this.ifS2008_Label7.Text = "Số chứng từ kèm theo";
            // 
            // txtDiaChiDTPN
            // 
            this.txtDiaChiDTPN.app1 = null;
            this.txtDiaChiDTPN.booAlowSendTabByKeyArrow = true;
            this.txtDiaChiDTPN.currHeight = 0;
            this.txtDiaChiDTPN.currWidth = 0;
            this.txtDiaChiDTPN.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiaChiDTPN.FormName = "";
            this.txtDiaChiDTPN.isUpper = false;
            this.txtDiaChiDTPN.keyName = "F3";
            this.txtDiaChiDTPN.keyNameOpenForm = "F10";
            this.txtDiaChiDTPN.keyPressActive = true;
            this.txtDiaChiDTPN.Location = new System.Drawing.Point(130, 68);
            this.txtDiaChiDTPN.MaxLength = 150;
            this.txtDiaChiDTPN.Name = "txtDiaChiDTPN";
            this.txtDiaChiDTPN.NewFont = null;
            this.txtDiaChiDTPN.NewSize = 0F;
            this.txtDiaChiDTPN.onlyInputNumber = false;
            this.txtDiaChiDTPN.RegExNot = "";
            this.txtDiaChiDTPN.Size = new System.Drawing.Size(347, 20);
            this.txtDiaChiDTPN.strToolTip = null;
            this.txtDiaChiDTPN.TabIndex = 2;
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
            this.txtHoTen.Location = new System.Drawing.Point(130, 43);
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
            this.txtMaDTPN.Location = new System.Drawing.Point(130, 20);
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
            // txtLidoXuat
            // 
            this.txtLidoXuat.app1 = null;
            this.txtLidoXuat.booAlowSendTabByKeyArrow = true;
            this.txtLidoXuat.currHeight = 0;
            this.txtLidoXuat.currWidth = 0;
            this.txtLidoXuat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLidoXuat.FormName = "";
            this.txtLidoXuat.isUpper = false;
            this.txtLidoXuat.keyName = "F3";
            this.txtLidoXuat.keyNameOpenForm = "F10";
            this.txtLidoXuat.keyPressActive = true;
            this.txtLidoXuat.Location = new System.Drawing.Point(130, 93);
            this.txtLidoXuat.MaxLength = 200;
            this.txtLidoXuat.Name = "txtLidoXuat";
            this.txtLidoXuat.NewFont = null;
            this.txtLidoXuat.NewSize = 0F;
            this.txtLidoXuat.onlyInputNumber = false;
            this.txtLidoXuat.RegExNot = "";
            this.txtLidoXuat.Size = new System.Drawing.Size(347, 66);
            this.txtLidoXuat.strToolTip = null;
            this.txtLidoXuat.TabIndex = 3;
            // 
            // ifS2008_Label9
            // 
            this.ifS2008_Label9.app1 = null;
            this.ifS2008_Label9.AutoSize = true;
            this.ifS2008_Label9.currHeight = 0;
            this.ifS2008_Label9.currWidth = 0;
            this.ifS2008_Label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label9.Location = new System.Drawing.Point(12, 93);
            this.ifS2008_Label9.Name = "ifS2008_Label9";
            this.ifS2008_Label9.NewFont = null;
            this.ifS2008_Label9.NewSize = 0F;
            this.ifS2008_Label9.Size = new System.Drawing.Size(32, 13);
            this.ifS2008_Label9.TabIndex = 259;
            this.ifS2008_Label9.Text = "Lí do";
            // 
            // ifS2008_Label6
            // 
            this.ifS2008_Label6.app1 = null;
            this.ifS2008_Label6.AutoSize = true;
            this.ifS2008_Label6.currHeight = 0;
            this.ifS2008_Label6.currWidth = 0;
            this.ifS2008_Label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label6.Location = new System.Drawing.Point(12, 71);
            this.ifS2008_Label6.Name = "ifS2008_Label6";
            this.ifS2008_Label6.NewFont = null;
            this.ifS2008_Label6.NewSize = 0F;
            this.ifS2008_Label6.Size = new System.Drawing.Size(40, 13);
            this.ifS2008_Label6.TabIndex = 260;
            this.ifS2008_Label6.Text = "Địa chỉ";
            // 
            // ifS2008_Label1
            // 
            this.ifS2008_Label1.app1 = null;
            this.ifS2008_Label1.AutoSize = true;
            this.ifS2008_Label1.currHeight = 0;
            this.ifS2008_Label1.currWidth = 0;
            this.ifS2008_Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label1.Location = new System.Drawing.Point(12, 46);
            this.ifS2008_Label1.Name = "ifS2008_Label1";
            this.ifS2008_Label1.NewFont = null;
            this.ifS2008_Label1.NewSize = 0F;
            this.ifS2008_Label1.Size = new System.Drawing.Size(89, 13);
            this.ifS2008_Label1.TabIndex = 3;
            this.ifS2008_Label1.Text = "Người nhận hàng";
            // 
            // ifS2008_Label20
            // 
            this.ifS2008_Label20.app1 = null;
            this.ifS2008_Label20.AutoSize = true;
            this.ifS2008_Label20.currHeight = 0;
            this.ifS2008_Label20.currWidth = 0;
            this.ifS2008_Label20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifS2008_Label20.Location = new System.Drawing.Point(12, 22);
            this.ifS2008_Label20.Name = "ifS2008_Label20";
            this.ifS2008_Label20.NewFont = null;
            this.ifS2008_Label20.NewSize = 0F;
            this.ifS2008_Label20.Size = new System.Drawing.Size(76, 13);
            this.ifS2008_Label20.TabIndex = 5;
            this.ifS2008_Label20.Text = "ĐT pháp nhân";
            // 
            // lbHelp
            // 
            this.lbHelp.app1 = null;
            this.lbHelp.AutoSize = true;
            this.lbHelp.currHeight = 0;
            this.lbHelp.currWidth = 0;
            this.lbHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbHelp.Location = new System.Drawing.Point(19, 314);
            this.lbHelp.Name = "lbHelp";
            this.lbHelp.NewFont = null;
            this.lbHelp.NewSize = 0F;
            this.lbHelp.Size = new System.Drawing.Size(0, 13);
            this.lbHelp.TabIndex = 4;
            // 
            // frmInBS_XHH
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(517, 344);
            this.Controls.Add(this.lbHelp);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnPrivew);
            this.Controls.Add(this.grbDTPN);
            this.Name = "frmInBS_XHH";
            this.Text = "In bo sung xuat hang hoa";
            this.Load += new System.EventHandler(this.frmInBS_XHH_Load);
            this.grbDTPN.ResumeLayout(false);
            this.grbDTPN.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }

}
