using System;
using IFS2.Equipment.Common.Settings;
using IFS2.Equipment.DataAccess;
using IFS2.Equipment.Common.Provider;
using IFS2.Equipment.Common.Util;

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
            // The application exits when this form closes.
            System.Windows.Forms.Application.Run(new frmCNCT_VTHH_Parent());
        }
    }
}
