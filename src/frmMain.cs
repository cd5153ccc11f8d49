/*
 * Builds the main MDI window and loads the shared session state that the other forms read.
 * LoadSession fills static fields of frmParent from App.config, two lookup tables from the
 * database, and a map of every Form type in the assembly. The constructor reads m_strUser for the
 * title, so LoadSession must run first for the user name to appear. Each menu row becomes one item
 * whose Tag carries a form name, and clicking it passes that name and this window to
 * frmCNCT_VTHH_Parent.OpenFormByName.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using IFS2008_Controls;
using IFS2008_DataAccess;

namespace VTHH
{
    /// <summary>
    /// The main MDI window: one menu item per form a user opens directly.
    /// </summary>
    public class frmMain : Form
    {
        /// <summary>Form name and menu text of each form the menu opens.</summary>
        public static readonly string[,] m_arrMenu = new string[,]
        {
            { "frmNhapKhac2", "Phiếu nhập kho khác" },
            { "frmNhapMua", "Nhập mua hàng hóa" },
            { "frmXuatBan", "Phiếu xuất bán" },
            { "frmXuatChuyenKho", "Phiếu xuất chuyển kho" },
            { "frmXuatKhac", "Phiếu xuất khác" },
            { "frmXuatSuDung", "Phiếu xuất sử dụng" },
            { "frmGhiTangCCDC", "Ghi tăng công cụ dụng cụ" },
            { "frmGhiGiamCCDC", "Ghi giảm công cụ dụng cụ" },
            { "frmCNCT_HH2", "Cập nhật chứng từ hàng hóa" },
            { "frmChuyenCTU", "Chuyển chứng từ sang kế toán" },
            { "frmCNCT_VTHH_SCTC", "Số chứng từ cuối cùng" },
            { "frmChuyenTonKhoNamSau", "Chuyển tồn kho sang năm sau" },
            { "frmTINHGVNSXT", "Tính giá vốn nhập sau xuất trước" },
        };

        private MenuStrip menuStrip;

        public frmMain()
        {
            this.IsMdiContainer = true;
            this.Name = "frmMain";
            this.Text = "Vật tư hàng hóa - " + frmParent.m_strUser;
            this.Size = new System.Drawing.Size(1100, 760);
            this.WindowState = FormWindowState.Maximized;
            menuStrip = new MenuStrip();
            ToolStripMenuItem miVTHH = new ToolStripMenuItem("Vật tư hàng hóa");
            // Adds one item per row of m_arrMenu; column 0 holds the form name and column 1 the
            // menu text.
            for (int i = 0; i < m_arrMenu.GetLength(0); i++)
            {
                ToolStripMenuItem mi = new ToolStripMenuItem(m_arrMenu[i, 1]);
                mi.Name = "mi" + m_arrMenu[i, 0];
                mi.Tag = m_arrMenu[i, 0];
                mi.Click += delegate(object sender, EventArgs e)
                {
                    // The handler reads the name back from the sender's Tag instead of capturing
                    // i. All the handlers would share that one variable, which ends equal to the
                    // row count.
                    frmCNCT_VTHH_Parent.OpenFormByName(((ToolStripItem)sender).Tag.ToString(), this);
                };
                miVTHH.DropDownItems.Add(mi);
            }
            ToolStripMenuItem miThoat = new ToolStripMenuItem("Thoát");
            miThoat.Click += delegate { this.Close(); };
            menuStrip.Items.Add(miVTHH);
            menuStrip.Items.Add(miThoat);
            this.MainMenuStrip = menuStrip;
            this.Controls.Add(menuStrip);
        }

        /// <summary>
        /// Fills the session of frmParent from App.config and from the database.
        /// </summary>
        public static void LoadSession()
        {
            // If the connection string name is missing, the indexer returns null and this line
            // throws NullReferenceException.
            frmParent.m_strCon = ConfigurationManager.ConnectionStrings["VTHH"].ConnectionString;
            frmParent.m_strConDBSYS = ConfigurationManager.ConnectionStrings["DBSYS"].ConnectionString;
            frmParent.m_strUser = ConfigurationManager.AppSettings["UserName"];
            frmParent.m_strUserID = ConfigurationManager.AppSettings["UserID"];
            // Split keeps spaces, so "A, B" gives "A" and " B". A missing NhomQuyen key makes
            // Split throw here.
            frmParent.m_arrNhomquyen = new ArrayList(ConfigurationManager.AppSettings["NhomQuyen"].Split(','));
            frmParent.m_strMaDV = ConfigurationManager.AppSettings["MaDonVi"];
            frmParent.m_strMaDVthanhvien = ConfigurationManager.AppSettings["MaDonViThanhVien"];
            frmParent.m_strNamBC = ConfigurationManager.AppSettings["NamBC"];
            frmParent.m_strLanguage = ConfigurationManager.AppSettings["Language"];
            frmParent.m_strSepaNumber = ConfigurationManager.AppSettings["SepaNumber"];
            frmParent.m_strDecimal = ConfigurationManager.AppSettings["Decimal"];

            // Both lookup tables are read through the VTHH connection string, not the DBSYS one.
            CGetData getData = new CGetData(frmParent.m_strCon);
            frmParent.m_htBienht = new Hashtable();
            foreach (DataRow dr in getData.GetDataTableBySql("SELECT \"MA_BIEN\", \"GIA_TRI\" FROM \"BIEN_HT\"").Rows)
                frmParent.m_htBienht[dr["MA_BIEN"].ToString()] = dr["GIA_TRI"].ToString();
            frmParent.m_htHeaderDgr_vi = new Hashtable();
            foreach (DataRow dr in getData.GetDataTableBySql("SELECT \"FIELD_NAME\", \"HEADER_VI\" FROM \"HEADER_DGR\"").Rows)
                frmParent.m_htHeaderDgr_vi[dr["FIELD_NAME"].ToString()] = dr["HEADER_VI"].ToString();

            // Maps the type name of each Form subclass to its namespace, and frmMain and frmLocCTU
            // are included. If two namespaces hold the same type name, the later type in GetTypes
            // order wins.
            frmParent.m_htAllForms = new Hashtable();
            foreach (Type t in typeof(frmMain).Assembly.GetTypes())
                if (typeof(Form).IsAssignableFrom(t))
                    frmParent.m_htAllForms[t.Name] = t.Namespace;
        }
    }
}
