/*
 * Checks what TestSession.Main loads into the shared frmParent session: user, year, permission
 * groups, system variables and the form-to-module map. It also checks how OpenFormByName opens MDI
 * children: a repeated name leaves one child, and an unknown name raises the error alert. A second
 * test checks that DieuKHienID_MA tags the plain, IFS and lookup boxes placed directly in a
 * container and leaves other controls alone.
 */
using System.Windows.Forms;
using IFS2008_Controls;
using VTHH;
using Xunit;

namespace VTHH.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartFillsSessionAndOpensFormsByName()
        {
            frmMain main = TestSession.Main;
            Assert.Equal("admin", frmParent.m_strUser);
            Assert.Equal("2026", frmParent.m_strNamBC);
            Assert.True(frmParent.m_arrNhomquyen.Contains("Admin"));
            Assert.Equal("2", frmParent.m_htBienht["PPTINHGV_VTHH"]);
            Assert.Equal("VTHH", frmParent.m_htAllForms["frmCNCT_VTHH_Parent"]);
            Assert.True(main.IsMdiContainer);

            frmCNCT_VTHH_Parent.OpenFormByName("frmCNCT_VTHH_Parent", main);
            // The form is opened twice on purpose: the Single assertion proves the second call
            // does not add another child.
            frmCNCT_VTHH_Parent.OpenFormByName("frmCNCT_VTHH_Parent", main);
            Assert.Single(main.MdiChildren, f => f is frmCNCT_VTHH_Parent);

            // Cleared so the next assertion can only pass on the message raised by this open.
            alert.LastMessage = null;
            frmCNCT_VTHH_Parent.OpenFormByName("frmKhongCo", main);
            Assert.Equal("Có lỗi xảy ra, không thể mở form này", alert.LastMessage);
            foreach (Form f in main.MdiChildren) f.Close();
        }

        [Fact]
        public void DieuKHienID_MA_TagsOnlyDirectTextBoxes()
        {
            IFS2008_ContainerControl con = new IFS2008_ContainerControl();
            TextBox txt = new TextBox();
            IFS2008_TextBox txtIFS = new IFS2008_TextBox();
            IFS2008_cbbListview_Label cbb = new IFS2008_cbbListview_Label();
            Button btn = new Button();
            Panel pnl = new Panel();
            TextBox txtNested = new TextBox();
            pnl.Controls.Add(txtNested);
            con.Controls.AddRange(new Control[] { txt, txtIFS, cbb, btn, pnl });

            new BoDieuKhien().DieuKHienID_MA("MA_VTU", con);

            Assert.Equal("MA_VTU", txt.Tag);
            Assert.Equal("MA_VTU", txtIFS.Tag);
            Assert.Equal("MA_VTU", cbb.Tag);
            Assert.Null(btn.Tag);
            // The text box inside the panel stays untagged, because only the container's direct
            // children are visited.
            Assert.Null(txtNested.Tag);
        }
    }
}
