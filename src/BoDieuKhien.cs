/*
 * Copies one value into the Tag of each direct child of a container that is a TextBox,
 * IFS2008_TextBox or IFS2008_cbbListview_Label; nested children are not visited.
 */
using System;
using System.Windows.Forms;
using IFS.Data;

namespace VTHH
{
    public class BoDieuKhien
    {
        public BoDieuKhien() { }
        public void DieuKHienID_MA(Object Cot, IFS2008_Controls.IFS2008_ContainerControl m_Con)
        {
            Control c = m_Con;
            foreach (Control b in c.Controls)
            {
                if (b is System.Windows.Forms.TextBox || b is IFS2008_Controls.IFS2008_TextBox || b is IFS2008_Controls.IFS2008_cbbListview_Label)
                {
                    b.Tag = Cot;
                }
            }
        }
    }
}
