/*
 * Gives the partial form a private enum of toolbar actions and a shared static decimal upper
 * bound.
 */
using System.Windows.Forms;

namespace VTHH
{
	public partial class frmGhiGiamCCDC : frmCNCT_VTHH_Parent
	{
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

		private static readonly decimal TIEN_HANG_MAX = 99999999999999;
	}
}
