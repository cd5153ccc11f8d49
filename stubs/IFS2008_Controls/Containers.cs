// Stand-in for the maker's IFS2008_Controls library (not available): the input controls.
using System.Windows.Forms;

namespace IFS2008_Controls
{
    public class IFS2008_ContainerControl : ContainerControl
    {
    }

    public class IFS2008_TextBox : TextBox
    {
    }

    public class IFS2008_cbbListview_Label : UserControl
    {
    }
}
