// Stand-in for Microsoft Excel's automation library (Microsoft.Office.Interop.Excel): Excel is a host
// program and is not rebuilt.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlDirection
    {
        xlDown = -4121,
        xlToLeft = -4159,
        xlToRight = -4161,
        xlUp = -4162
    }
}
