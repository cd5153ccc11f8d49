/*
 * Declares a private toolbar-action enum and a fourteen-digit decimal maximum for frmXuatSuDung.
 */
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.VisualBasic;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;

namespace VTHH
{
    public partial class frmXuatSuDung : frmCNCT_VTHH_Parent
    {

        /// <summary>
        /// The new modifier hides the inherited ToolbarClick inside this form.
        /// </summary>
        private new enum ToolbarClick
        {
            Add, Save, Cancel, Delete, Copy, Edit, Default, Search, Print
        }
        const decimal TIEN_HANG_MAX = 99999999999999;
       
    }
}
