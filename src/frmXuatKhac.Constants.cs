/*
 * Adds to the partial form class a shared goods-amount ceiling and a private enum naming the
 * toolbar actions.
 */
#region Đưa các Namespace

using System.Windows.Forms;

#endregion


namespace VTHH
{
    public partial class frmXuatKhac : frmCNCT_VTHH_Parent
    {
        /// <summary>
        /// Upper limit on the goods amount.
        /// </summary>
        private static readonly decimal TIEN_HANG_MAX = 99999999999999;
        
        private enum ToolbarClick
        {
            /// <summary>
            /// Members have no explicit values, so they number 0 to 8 in listed order, from Add = 0
            /// to Print = 8.
            /// </summary>
            Add, Save, Cancel, Delete, Copy, Edit, Default, Search, Print
        }
    }
}
