/*
 * Declares a decimal constant, TIEN_HANG_MAX, and an enum that numbers the toolbar actions from
 * Add at zero through Print.
 */
using System.Windows.Forms;
using IFS2008_Controls;
using IFS;

namespace VTHH
{
    public partial class frmNhapMua : frmCNCT_VTHH_Parent
    {
        private const decimal TIEN_HANG_MAX = 99999999999999;

        private enum ToolbarClick
        {
            Add = 0,
            Save,
            Cancel,
            Delete,
            Copy,
            Edit,
            Default,
            Search,
            Print
        };
    }
}
