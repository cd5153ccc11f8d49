/*
 * Checks the voucher-number counter form: opened on an empty DM_SOCTU, it lists eight voucher
 * types and writes eight counter rows for the reporting year and unit '1'. A last number edited in
 * the grid and saved is then read back through GetLastSoCTU.
 */
using System.Data;
using System.Windows.Forms;
using IFS.Data;
using IFS2008_Controls;
using IFS2008_DataAccess;
using Xunit;

namespace VTHH.Tests
{
    public class SoChungTuTests
    {
        [Fact]
        public void ListsVoucherTypesOfTheYear_AndSavesAnEditedLastNumber()
        {
            frmMain main = TestSession.Main;
            // The table is emptied first, so the eight counter rows counted below can only have
            // been written by opening the form.
            TestData.Exec("DELETE FROM \"DM_SOCTU\"");
            frmCNCT_VTHH_Parent.OpenFormByName("frmCNCT_VTHH_SCTC", main);
            Form frm = main.ActiveMdiChild;
            try
            {
                DataGridView dgr = (DataGridView)frm.Controls.Find("dgrDM_CTUKT", true)[0];
                Assert.Equal(8, dgr.Rows.Count);
                Assert.Equal("VT1", dgr.Rows[0].Cells["MA_CTU"].Value);
                Assert.Equal(8L, TestData.Scalar("SELECT COUNT(*) FROM \"DM_SOCTU\" WHERE \"NAM\" = 2026 AND \"MA_DONVI\" = '1'"));

                dgr.Rows[0].Cells["LAST_CTU"].Value = "NK0007";
                ((Button)frm.Controls.Find("btnSave", true)[0]).PerformClick();
                Assert.Equal("Cập nhật thành công", alert.LastMessage);
                // A fresh data-access object reads the saved value from the database, not from the
                // grid.
                GetDataIFS data = new GetDataIFS(new CGetData(frmParent.m_strCon), new CUpdateData(frmParent.m_strCon));
                Assert.Equal("NK0007", data.GetLastSoCTU("VT1"));
            }
            finally
            {
                frm.Close();
                TestData.Exec("DELETE FROM \"DM_SOCTU\"");
            }
        }
    }
}
