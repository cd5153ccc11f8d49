// Stand-in for the maker's IFS2008_Controls library (not available): the base form of every
// window, holding the session's static state that the start fills in.
using System.Collections;
using System.Windows.Forms;

namespace IFS2008_Controls
{
    public class frmParent : Form
    {
        public static string m_strCon = "";
        public static string m_strConDBSYS = "";
        public static string m_strUser = "";
        public static string m_strUserID = "";
        public static ArrayList m_arrNhomquyen = new ArrayList();
        public static string m_strMaDV = "";
        public static string m_strMaDVthanhvien = "";
        public static string m_strNamBC = "";
        public static string m_strLanguage = "vi";
        public static string m_strSepaNumber = ",";
        public static string m_strDecimal = ".";
        public static Hashtable m_htBienht = new Hashtable();
        public static Hashtable m_htHeaderDgr_vi = new Hashtable();
        public static Hashtable m_htAllForms = new Hashtable();

        /// <summary>The control a lookup window was opened from.</summary>
        public object objOpen;

        public bool AllowReSizeForm { get; set; }
        public bool IsShowPreview { get; set; }
    }
}
