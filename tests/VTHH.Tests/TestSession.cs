using System.Windows.Forms;
using IFS2008_Controls;
using VTHH;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VTHH.Tests
{
    /// <summary>The session as the start fills it, and the main window the forms open in.</summary>
    public static class TestSession
    {
        private static frmMain s_main;

        public static frmMain Main
        {
            get
            {
                if (s_main == null || s_main.IsDisposed)
                {
                    frmMain.LoadSession();
                    s_main = new frmMain();
                    s_main.Show();
                }
                alert.Answer = DialogResult.OK;
                return s_main;
            }
        }
    }
}
