/*
 * Declares shared constants for this form's partial class: a decimal ceiling and a set of toolbar
 * actions.
 */
using System.Windows.Forms;
using System.Resources;
using Excel = Microsoft.Office.Interop.Excel;

namespace VTHH {
    public partial class frmGhiTangCCDC : frmCNCT_VTHH_Parent {

        private static readonly decimal TIEN_HANG_MAX = 99999999999999m;
        /// <summary>
        /// Without explicit values, the members number from Add = 0 up to Print = 8, in the listed
        /// order.
        /// </summary>
        private enum ToolbarClick { Add, Save, Cancel, Delete, Copy, Edit, Default, Search, Print };

    }
}
