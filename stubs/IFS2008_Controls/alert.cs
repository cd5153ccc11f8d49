// Stand-in for the maker's IFS2008_Controls library (not available): the message box.
// A test may set Answer so that no dialog blocks a run; the message shown is kept in LastMessage.
using System.Windows.Forms;

namespace IFS2008_Controls
{
    public enum alertStyle
    {
        none, Normal, alert, Alert, Alert_Acp, alertOK, OK, Ok, Warning_Ok, Success,
        Information, information, alertStyle_Information,
        Warning, warning, WARNING, warring, exclamation,
        Error, error, ERROR, Critical, alertStyle_Error,
        Question, question, QUESTION, Question1, Alert_Question, YesNo, yesno, Yes_No, No_Yes, alertYESNO, CONFIRM_YES_NO,
        Confirm, confirm, YesNoWarning,
        YesNoCancel, Question_Yes_No_Cancel, OkCancelNo,
        Cancel, confirmOkCancel, alertStyle_OkCancel
    }

    public static class alert
    {
        public static DialogResult? Answer;
        public static string LastMessage;

        public static DialogResult showDialog(string message)
        {
            return showDialog(message, alertStyle.Information);
        }

        public static DialogResult showDialog(string message, alertStyle style)
        {
            LastMessage = message;
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            MessageBoxIcon icon = MessageBoxIcon.Information;
            if (style >= alertStyle.Question && style <= alertStyle.YesNoWarning)
            {
                buttons = MessageBoxButtons.YesNo;
                icon = MessageBoxIcon.Question;
            }
            else if (style >= alertStyle.YesNoCancel && style <= alertStyle.OkCancelNo)
            {
                buttons = MessageBoxButtons.YesNoCancel;
                icon = MessageBoxIcon.Question;
            }
            else if (style >= alertStyle.Cancel)
                buttons = MessageBoxButtons.OKCancel;
            else if (style >= alertStyle.Warning && style <= alertStyle.exclamation)
                icon = MessageBoxIcon.Warning;
            else if (style >= alertStyle.Error && style <= alertStyle.alertStyle_Error)
                icon = MessageBoxIcon.Error;
            if (Answer.HasValue)
                return Answer.Value;
            return MessageBox.Show(message, Application.ProductName, buttons, icon);
        }
    }
}
