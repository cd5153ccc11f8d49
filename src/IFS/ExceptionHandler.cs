using System;
using IFS2008_Controls;

namespace IFS
{
    public static class ExceptionHandler
    {
        /// <summary>Shows the error to the user; the caller carries on.</summary>
        public static void Process(Exception ex)
        {
            alert.showDialog(ex.Message, alertStyle.Error);
        }
    }
}
