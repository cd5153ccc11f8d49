/*
 * Collects header values for a printed receipt slip and opens a print preview with report data the
 * caller supplies. The only lookup box, txtMaDTPN, is checked against a list loaded from the
 * DM_DTPN table; an unknown code opens a search dialog, and a double click or F9 opens the catalog
 * form. Results from either come back through callbacks. Those callbacks write into whichever box
 * m_txtMAcurrent holds, so every handler sets that field before it opens a dialog. The caller must
 * assign _dataRPT before the form loads, and should assign _param and frmParentDM as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using IFS2008_Controls;
using DANHMUC;
using IFS.Data.Report;

namespace VTHH
{
    
    public partial class frmInBS_NHH : frmCNCT_VTHH_Parent
    {
        public Boolean isDonGiaNgoaiTe = false;
	    private Boolean isNhap = false;
        /// <summary>
        /// Values from the caller, read by key: MA_DTPN, NGUOINHANHANG, MA_KHO, TENKHONHAP and
        /// DIADIEMNHAP on load, and SOTIENCHU when printing.
        /// </summary>
        public Dictionary<string, Object> _param;
        private DataTable m_tbDTPN = new DataTable();
        public DataRPTIFS _dataRPT = null;
        /// <summary>
        /// Maps each trimmed, upper-cased MA_DTPN to its trimmed code as stored, so a typed code is
        /// matched without regard to case.
        /// </summary>
        private SortedList m_stListDTPN = new SortedList();
        /// <summary>
        /// The box that the search and catalog callbacks write their result into.
        /// </summary>
        private IFS2008_TextBox m_txtMAcurrent = null;
        
        /// <summary>
        /// Owner passed to the catalog forms. When it is null, frm_ListItemEventArgs does nothing.
        /// </summary>
        public Form frmParentDM = null;
        private DataTable dtDM_DTPN = null;
        
        public frmInBS_NHH(Boolean isNhap)
        {
            InitializeComponent();
            this.ShowInTaskbar = false;
        }

        private void frmInBS_NHH_Load(object sender, EventArgs e)
        {
            //load ngay ky
            
            dtNgayky.Text = dtTheoNgay.Text = "";
            
            //Set event sự kiện cho các text ma

            SetEventForTextBoxMa(txtMaDTPN, true, true, true, true, true, true);
            // Replaces the designer's empty FormName and F10 key, so F9 or a double click opens
            // the DM_DTPN catalog.
            txtMaDTPN.FormName = "frmDM_DTPN";
            txtMaDTPN.keyNameOpenForm = "F9";
            // Loads the code list before the caller's code is filled in, so the lookup handlers
            // have data to check against.
            GetDTPN();
            txtMaKho.ReadOnly = true;
            //nếu có param truyền vào thì load tiếp

            if (_param !=null)
	        {
                try
                {
                    // A missing key throws and the empty catch swallows it. Fields set before the
                    // failing key keep their values and later ones stay empty. For example,
                    // without MA_KHO the code and name are filled but the three warehouse boxes
                    // are not.
                    txtMaDTPN.Text = _param["MA_DTPN"].ToString();
                    txtHoTen.Text = _param["NGUOINHANHANG"].ToString();
                    txtMaKho.Text = _param["MA_KHO"].ToString();
                    txtTenKho.Text = _param["TENKHONHAP"].ToString();
                    txtDiaChiKho.Text = _param["DIADIEMNHAP"].ToString();
                }
                catch (Exception )
                {
                	
                }
	            
	        }

            _dataRPT.SetValueForCol("A", "MA_DVT", "DM_DVT", "MA_DVT", "TEN_DVT");
            
        }

        #region event controls

        //gan su kieng cho tao TextBoxMA event
        private void SetEventForTextBoxMa(IFS2008_TextBox txt, Boolean CheckOnkeyTabSender, Boolean MouseDoubleClick, Boolean GotFocus, Boolean LostFocus, Boolean kpFunc, Boolean openForm)
        {
            // Each flag attaches one handler. Calling this twice for the same box would attach
            // every handler twice.
            if (CheckOnkeyTabSender) txt.CheckOnkeyTabSender += txtMA_CheckOnkeyTabSender;
            if (MouseDoubleClick) txt.MouseDoubleClick += new MouseEventHandler(txtMA_DTPN_MouseDoubleClick);
            if (GotFocus) txt.GotFocus += new EventHandler(txtMA_DTPN_GotFocus);
            if (LostFocus) txt.LostFocus += new EventHandler(txtMA_DTPN_LostFocus);
            if (kpFunc) txt.kpFunc = new IFS2008_TextBox.keyPressFunc(OpenFrmSearchForTextOpent);
            if (openForm) txt.openForm = new IFS2008_TextBox.openFormHandle(OpenFrmDMByTextOpent);

        }

        //su kien change cua textbox Ma
        void frm_SelectChangerEventArgs(ArrayList SelectedIDs)
        {
            // An empty selection clears the current box instead of leaving the old code in it.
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

            // Only the code box also pulls the matching name into txtHoTen.
            if (m_txtMAcurrent.Name.Contains("MaDTPN"))
            {
                if (SelectedIDs != null && SelectedIDs.Count > 0)
                {
                    FillDTPN(SelectedIDs[0].ToString());
                }
            }
        }

        private Boolean ShowMessageOpenDM()
        {
            if (alert.showDialog("Chưa có dữ liệu bạn có muốn mở danh mục không ?", alertStyle.YesNo) == DialogResult.Yes)
            {
                return true;
            }
            return false;
        }

        private void txtMA_CheckOnkeyTabSender(Object Sender, Keys keyData)
        {
            m_txtMAcurrent = (IFS2008_TextBox)Sender;
            if (keyData == Keys.Return || keyData == Keys.Tab || keyData == Keys.Up || keyData == Keys.Down)
            {
                IFS2008_TextBox input = (IFS2008_TextBox)Sender;
                // Upper-cases the entry before the lookup, because the list keys are upper-cased.
                input.Text = input.Text.ToUpper();

                m_txtMAcurrent = input;
                string strControlName = input.Name;
                // An empty box is left alone, with no lookup and no search dialog.
                if (input.Text.Trim() == "") return;

                if (strControlName.Contains("MaDTPN"))
                {
                    // An unknown code is cleared and the search dialog opens in its place.
                    if (m_stListDTPN != null && m_stListDTPN.Contains(input.Text.ToUpper()) == false)
                    {
                        input.Text = "";     
                        OpenFormSearchDM(Sender);
                    }
                    else
                    {
                        // Swaps in the code as stored. For example, if "abc" is stored, the typed
                        // "ABC" becomes "abc" again.
                        input.Text = this.m_stListDTPN[input.Text.ToUpper()].ToString();
                    }
                    
                }
            }
        }

        void txtMA_DTPN_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            m_txtMAcurrent = (IFS2008_TextBox)sender;
            // FormName is "frmDM_DTPN" after Load, so double-clicking the code box opens that
            // catalog.
            if (m_txtMAcurrent.FormName.Contains("frm"))
            {
                OpenFrmDMByTextOpent(sender, m_txtMAcurrent.FormName);             
            }
        }

        void txtMA_DTPN_GotFocus(object sender, EventArgs e)
        {
            string strControlName = ((IFS2008_TextBox)sender).Name;
            // txtMaDTPN is the only box wired up here, and its name contains "DTPN", so the longer
            // hint with F9 is what appears on this form.
            if (strControlName.Contains("DTPN") || strControlName.Contains("MAKHOBAC") || strControlName.Contains("MA_DAN")
                || strControlName.Contains("MA_KHOBAC") || strControlName.Contains("CTMT")
                || strControlName.Contains("txtMANVON_BK"))
            {
                lbHelp.Text = "F3 để mở tìm kiếm , F9 hoặc click đúp mở danh mục ";
            }
            else
            {
                lbHelp.Text = "F3 để mở tìm kiếm ";
            }

        }

        void txtMA_DTPN_LostFocus(object sender, EventArgs e)
        {
            lbHelp.Text = "";
        }

        private void OpenFrmSearchForTextOpent(object sender)
        {
            OpenFormSearchDM(sender);
        }

        private void OpenFormSearchDM(Object sender)
        {
            if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox input = (IFS2008_TextBox)sender;
                m_txtMAcurrent = input;

                string strControlName = input.Name;

                Hashtable htCols = new Hashtable();
                Hashtable htWidthCols = new Hashtable();
                
                if (strControlName.Contains("MaDTPN"))
                {
                    // With no rows to search, the user is asked whether to open the catalog
                    // instead. keyPressActive stays false until setTextForTextOpent sets it back
                    // after a value is chosen.
                    if (m_tbDTPN.Rows.Count == 0)
                    {
                        if (ShowMessageOpenDM())
                        {
                            input.keyPressActive = false;
                            OpenFrmDMByTextOpent(sender, input.FormName);
                        }
                        return;
                    }
                    htCols.Add("MA_DTPN", "Mã DTPN");
                    htCols.Add("TEN_DTPN", "Tên Cá nhân");

                    htWidthCols.Add("MA_DTPN", 50);
                    htWidthCols.Add("TEN_DTPN", 50);

                    DataTable tbSelect = m_tbDTPN.Copy();
                    if (tbSelect.Columns.Count > 2)
                    {
                        // The decrement and increment cancel out, so i stays at 2. Each pass
                        // removes the third column until only MA_DTPN and TEN_DTPN are left, which
                        // assumes they are the first two columns.
                        for (int i = 2; i < tbSelect.Columns.Count; i=i-1,i++)
                        {
                            tbSelect.Columns.RemoveAt(i);
                        }
                    }

                    // Works on a copy, so removing columns leaves m_tbDTPN intact for FillDTPN.
                    frmSearch2 frm = new frmSearch2(tbSelect, htCols, htWidthCols, "MA_DTPN", "TEN_DTPN");
                    frm.ListItemEventArgs += new ListItemEventHandler(frm_ListItemEventArgs);

                    frm.SelectChangerEventArgs += new SelectChangerEventHandler(frm_SelectChangerEventArgs);

                    frm.ShowDialog();
                }

            }
        }

        private void OpenFrmDMByTextOpent(object sender, string strFormName)
        {
            try
            {
                string strDMType = "";
                string strMa = "";
                if (sender.GetType() == typeof(IFS2008_TextBox))
                {
                    IFS2008_TextBox input = (IFS2008_TextBox)sender;
                    strDMType = input.FormName;
                    strMa = input.Text.Trim();
                }
                // A request for frmDM_NTE opens frmDM_TTE instead.
                if (strDMType == "frmDM_NTE")
                {
                    strDMType = "frmDM_TTE";
                }

                frmDANHMUC_Parent.OpenFormByName(strDMType, frmParentDM, sender);

                // Passes the current code to the catalog through its jump delegate when one is
                // set.
                if(frmDANHMUC_Parent.DM_DelegateJump != null)
                    frmDANHMUC_Parent.DM_DelegateJump(sender, strMa);

                // Sets a static delegate, so a later call to it routes the chosen code back to
                // setTextForTextOpent with the original sender.
                IFS2008_DataGridView.Setvalue = new IFS2008_DataGridView.DlgSetValue(setTextForTextOpent);

            }
            catch (Exception ex)
            {
                IFS.ExceptionHandler.Process(ex);
            }
        }

        private void setTextForTextOpent(object sender, string strMa)
        {
            // Ignores the type name that ToString returns for an image value.
            if (strMa.Equals("System.Drawing.Bitmap")) return;

            if (sender.GetType() == typeof(IFS2008_TextBox))
            {
                IFS2008_TextBox input = (IFS2008_TextBox)sender;
                input.keyPressActive = true;

                string strControlName = input.Name;

                input.Text = strMa;

                if (strControlName.Contains("DTPN"))
                {
                    // Reloads the list first, so a code just added in the catalog is found by
                    // FillDTPN and by the Tab check.
                    GetDTPN();
                    m_txtMAcurrent = input;
                    FillDTPN(input.Text);
                }
                input.Focus();

            }

        }

        /// <summary>
        /// Linear search with trimmed, case-sensitive matching. If no row matches, txtHoTen is left
        /// unchanged.
        /// </summary>
        private void FillDTPN(String strmaDTPN)
        {
            DataRow r = null;
            foreach (DataRow rI in m_tbDTPN.Rows)
            {
                if (rI["MA_DTPN"].ToString().Trim() == strmaDTPN.Trim())
                {
                    r = rI;
                    break;
                }
            }
            if (r != null)
            {
                try
                {
                    txtHoTen.Text = r["TEN_DTPN"].ToString();
                }
                catch
                {
                }
            
            }
        }

        /// <summary>
        /// Called when the search dialog asks for the catalog. It opens the catalog and then
        /// reloads the list so that new codes show up.
        /// </summary>
        void frm_ListItemEventArgs()
        {

            if (frmParentDM != null)
            {
                try
                {
                    frmDANHMUC_Parent.OpenFormByName("frmDM_DTPN", frmParentDM);
                    GetDTPN();
                }
                catch (Exception ex)
                {
                    IFS.ExceptionHandler.Process(ex);
                }
            }
        }

        #endregion event controls

        private void GetDTPN()
        {
            GetDM_DTPN();
            try
            {

                m_tbDTPN = dtDM_DTPN;
                m_stListDTPN.Clear();
                foreach (DataRow rowDTPN in m_tbDTPN.Rows)
                {
                    // When two codes become the same after trimming and upper-casing, the first
                    // row wins. For example, "ab " and "AB" both become the key "AB", which maps
                    // to "ab".
                    if (!m_stListDTPN.Contains(rowDTPN["MA_DTPN"].ToString().Trim().ToUpper()))
                        m_stListDTPN.Add(rowDTPN["MA_DTPN"].ToString().Trim().ToUpper(), rowDTPN["MA_DTPN"].ToString().Trim());
                }

            }
            catch (Exception ex)
            {
                IFS.ExceptionHandler.Process(ex);
            }
            
        }

        private DataTable GetDM_DTPN()
        {
            // Keeps only rows whose PARENT is neither empty nor null.
            string sql = "SELECT * FROM \"DM_DTPN\" WHERE \"PARENT\" <> '' AND \"PARENT\" notnull ;"; 
            dtDM_DTPN = m_getData.GetDataTableBySql(sql);
            return dtDM_DTPN;
        }
      
        #region event form

        private void btnPrivew_Click(object sender, EventArgs e)
        {
                InNhapKho();
        }

        //function get set pram for crystal
        private void SetParam(string name, object value)
        {
            // Null becomes an empty string so the report never receives a null parameter.
            if (value == null)
            {
                value = "";
            }
            // Adds the parameter the first time and overwrites it after that, so repeated previews
            // never add a duplicate key.
            if (!_dataRPT.Params.ContainsKey(name))
            {
                _dataRPT.Params.Add(name, value);

            }
            else
            {
                _dataRPT.Params[name] = value;
            }
        }

        private void InNhapKho()
        {
            try
            {
		
                SetParam("NGUOINHANHANG", txtHoTen.Text);
                SetParam("THEO", txtTheo.Text);
                SetParam("THEOSO", txtTheoSo.Text);
                SetParam("THEONGAY", dtTheoNgay.GetValueDefaul());
                SetParam("THEOCUA", txtTheoCua.Text);
                SetParam("TENKHONHAP", txtTenKho.Text);
                // The source and destination warehouse names both get the same text.
                SetParam("TENKHOXUAT", txtTenKho.Text);
                SetParam("DIADIEMNHAP", txtDiaChiKho.Text);
                SetParam("SOCHUNGTUKEMTHEO", txtSoChungTuKemTheo.Text);
                string viettat = "";
                // SOTIENCHU comes from the caller's _param, not a field on this form; if _param is
                // null or lacks the key, the exception lands in the catch below, which reports it, and the
                // remaining parameters are not set and no preview opens.
                SetParam("SOTIENCHU", Dichso.dichso(ref viettat, Convert.ToDecimal(_param["SOTIENCHU"])));
                
                SetParam("NGAYKY", dtNgayky.GetValueDefaul());
                SetParam("TIEN_HT", Dichso.m_tenvnd);

                // The number formats come from the parent's shared settings table and must convert
                // to Int16. DINHDANGSO_THANHTIEN is fixed at 0.
                SetParam("DINHDANGSO_DONGIA", Convert.ToInt16(frmParent.m_htBienht["DEFA_TP_DGVND"]));
                SetParam("DINHDANGSO_THANHTIEN", 0);
                SetParam("DINHDANGSO_SOLUONG", Convert.ToInt16(frmParent.m_htBienht["DEFA_TP_SOLUONG"]));

                // A flag value of 1 maps to true, and any other value maps to false.
                if (Dichso.m_blSDungNgonNhuMB == 1)
                {
                    SetParam("SDungNgonNhuMB", true);
                }
                else
                {
                    SetParam("SDungNgonNhuMB", false);
                }
                
            }
            catch (Exception ex)
            {
                IFS.ExceptionHandler.Process(ex);
                return;
            	
            }
           
	        
	        // The preview opens only when every parameter above was set.
	        frmPrintPreviewVTHH frm = new frmPrintPreviewVTHH();
            frm.DataRPT = _dataRPT;
            Cursor = Cursors.Default;
            // Opens the preview as a receipt slip, then closes this form once the modal preview
            // returns.
            frm.m_TypeChungTu = frmPrintPreviewVTHH.TypeChungTu.PhieuNhap;
            frm.ShowInTaskbar = false;
            frm.ShowDialog();  
            this.Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion event form
    }
}
