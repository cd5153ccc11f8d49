/*
 * Shared members of the partial form frmCNCT_HH2: a static slot that can hold one instance, a
 * fixed decimal ceiling, and an enum that numbers toolbar actions from Add = 0 to Print = 8.
 */
using System.Windows.Forms;
using IFS2008_Util;
using IFS2008_Controls;
using IFS.Data;
using Npgsql;
using System.Xml.Serialization;

namespace VTHH
{
    public partial class frmCNCT_HH2 : frmCNCT_VTHH_Parent
    {
        public static frmCNCT_HH2 frmCNCT_HH2_loc = null;
        private static readonly decimal TIEN_HANG_MAX = 99999999999999;
        private enum ToolbarClick
        {
            Add = 0,
            Save = 1,
            Cancel = 2,
            Delete = 3,
            Copy = 4,
            Edit = 5,
            Default = 6,
            Search = 7,
            Print = 8,
        }
    }
}
