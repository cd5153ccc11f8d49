using System.Windows.Forms;

namespace IFS
{
    public static class UtilIFS
    {
        /// <summary>Shows or hides the named columns of a grid; names the grid lacks are skipped.</summary>
        public static void VisibleColumnsDataGridView(DataGridView grid, bool visible, params string[] names)
        {
            foreach (string name in names)
            {
                if (grid.Columns.Contains(name)) grid.Columns[name].Visible = visible;
            }
        }
    }
}
