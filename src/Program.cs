using System;

namespace VTHH
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            // Must run before any window is created, or it throws; so it comes before Run.
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            frmMain.LoadSession();
            // The application exits when this form closes.
            System.Windows.Forms.Application.Run(new frmMain());
        }
    }
}
