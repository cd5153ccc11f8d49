/*
 * Shared declarations for this partial form class: a fixed decimal limit and a nine-member enum of
 * toolbar actions.
 */
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using Excel = Microsoft.Office.Interop.Excel;

namespace VTHH
{
    public partial class frmNhapKhac2 : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Fourteen nines, the largest whole number with fourteen digits.
        /// </summary>
        private static readonly decimal TIEN_HANG_MAX = 99999999999999M;
        /// <summary>
        /// Members take the values 0 through 8 in the order declared.
        /// </summary>
        private enum ToolbarClick
        {
            Add,
            Save,
            Cancel,
            Delete,
            Copy,
            Edit,
            Default,
            Search,
            Print
        }
    }
}
