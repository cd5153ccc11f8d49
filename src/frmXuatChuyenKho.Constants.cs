using System.Windows.Forms;
using CrystalDecisions.Windows.Forms;
using System.Runtime.ConstrainedExecution;
using Npgsql;
using NpgsqlTypes;

using DANHMUC;

namespace VTHH
{
    #region Less5 + Accelerator

    public partial class frmXuatChuyenKho : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Upper bound for the goods amount TT = SoLuongYC * Gia stored in the database; a product
        /// above this is treated as overflow, e.g. 1,000,000 * 100,000,000 = 10^14 exceeds it.
        /// </summary>
        private static readonly decimal TIEN_HANG_MAX = 99999999999999m; // lưu vào DateBase là TT = (SoLuongYC * Gia) -> kiểm tra giá trị "OVerflow" trên ô này

        /// <summary>
        /// Toolbar
        /// </summary>
        private enum ToolbarClick
        {
            /// <summary>
            /// Values are explicit, so reordering members keeps each action's number.
            /// </summary>
            Add = 0,
            Save = 1,
            Cancel = 2,
            Delete = 3,
            Copy = 4,
            Edit = 5,
            Default = 6,
            Search = 7,
            Print = 8
        }    
    }

    #endregion Less5 + Accelerator
}
