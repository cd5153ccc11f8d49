// Stand-in for the maker's IFS2008_Util library (not available): helpers shared by the forms.
using System.Windows.Forms;

namespace IFS2008_Util
{
    public class CSupportMethod
    {
        /// <summary>True when a form of the same type (and parameter) is already open in the MDI
        /// window; that form is then brought to the front.</summary>
        public static bool checkForm(Form frm, Form mdi)
        {
            return checkForm(frm, mdi, null);
        }

        public static bool checkForm(Form frm, Form mdi, string param)
        {
            foreach (Form child in mdi.MdiChildren)
            {
                if (child.GetType() == frm.GetType() && (param == null || object.Equals(child.Tag, param)))
                {
                    child.Activate();
                    frm.Dispose();
                    return true;
                }
            }
            return false;
        }
    }
}
