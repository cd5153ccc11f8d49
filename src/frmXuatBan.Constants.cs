/*
 * Gives the partial frmXuatBan form a private toolbar-action enum and the decimal constant
 * TIEN_HANG_MAX.
 */
using System.Windows.Forms;

namespace VTHH
{
    public partial class frmXuatBan : frmCNCT_VTHH_Parent
    {
        private enum ToolbarClick { Add, Save, Cancel, Delete, Copy, Edit, Default, Search, Print };

        private static readonly decimal TIEN_HANG_MAX = 99999999999999;

    }
}
