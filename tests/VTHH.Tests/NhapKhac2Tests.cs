using System;
using System.Data;
using System.Windows.Forms;
using IFS2008_Controls;
using Xunit;

namespace VTHH.Tests
{
    /// <summary>Other receipts (VT1): the jobs of the voucher form through the form itself.</summary>
    public class NhapKhac2Tests
    {
        private static T Ctl<T>(Form frm, string ten) where T : Control
        {
            return (T)frm.Controls.Find(ten, true)[0];
        }

        /// <summary>Types text into a cell of the detail grid as a user does.</summary>
        private static void Go(IFS2008_DataGridView dgr, int dong, string cot, string text)
        {
            dgr.CurrentCell = dgr.Rows[dong].Cells[cot];
            foreach (Control c in dgr.Controls)
                if (c is IFS2008_cbbListview && c.Visible)
                {
                    c.Text = text;
                    return;
                }
            bool be = dgr.BeginEdit(true);
            System.IO.File.AppendAllText("/tmp/h7/log.txt", "\nGO " + cot + " be=" + be + " ec=" + (dgr.EditingControl == null ? "null" : dgr.EditingControl.GetType().Name) + " ro=" + dgr.CurrentCell.ReadOnly + " inedit=" + dgr.IsCurrentCellInEditMode);
            if ((dgr.IsCurrentCellInEditMode || be) && dgr.EditingControl != null)
            {
                dgr.EditingControl.Text = text;
                dgr.EndEdit();
            System.IO.File.AppendAllText("/tmp/h7/log.txt", "\n  val=" + dgr.CurrentCell.Value);
            }
            else
                dgr.CurrentCell.Value = text;
        }

        private static void Dong(Form frm, int dong, string vtu, string soLuong, string donGia)
        {
            IFS2008_DataGridView dgr = Ctl<IFS2008_DataGridView>(frm, "dgrChiTiet");
            TestData.Nhan(frm, "btnAdd");
            Go(dgr, dong, "MA_VTU", vtu);
            Go(dgr, dong, "SO_LUONG", soLuong);
            Go(dgr, dong, "DON_GIA1", donGia);
            Go(dgr, dong, "MA_LHHDV", "HH");
        }

        private static Form Mo()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            TestData.Exec("DELETE FROM \"DM_LHHDV\" WHERE \"MA_LHHDV\" = 'HH'; INSERT INTO \"DM_LHHDV\" VALUES ('HH','Hàng hóa')");
            return TestData.Mo("frmNhapKhac2");
        }

        private static void Dong(Form frm)
        {
            alert.Answer = DialogResult.No;
            frm.Close();
            alert.Answer = DialogResult.OK;
            TestData.XoaChungTu();
        }

        [Fact]
        public void Them_HaiDong_Luu()
        {
            Form frm = Mo();
            try
            {
                Assert.Equal(0, Ctl<DataGridView>(frm, "dgrLeft").Rows.Count);
                TestData.Nhan(frm, "tbbtnAdd");
                Ctl<Control>(frm, "cbbKho").Text = "K01";
                Ctl<Control>(frm, "cbbPTNX").Text = "NK01";
                Dong(frm, 0, "VT01", "5", "1000");
                Dong(frm, 1, "VT02", "2", "3000");
                foreach (DataGridViewRow r in Ctl<DataGridView>(frm, "dgrChiTiet").Rows)
                    System.IO.File.AppendAllText("/tmp/h7/log.txt", "\n" + "ROW " + r.Cells["MA_VTU"].Value + "|" + r.Cells["TEN_VTU"].Value + "|" + r.Cells["SO_LUONG"].Value + "|" + r.Cells["DON_GIA1"].Value + "|" + r.Cells["TIEN_VON"].Value + "|" + r.Cells["MA_LHHDV"].Value + "|" + r.Cells["TKNO_TVON"].Value);
                TestData.Nhan(frm, "tbbtnSave");
                System.IO.File.AppendAllText("/tmp/h7/log.txt", "\n" + "MSG " + alert.LastMessage);
                Assert.Equal("Thêm mới thành công.", alert.LastMessage);
                Assert.Equal(1L, TestData.Scalar("SELECT COUNT(*) FROM \"CTU_NXHH\" WHERE \"MA_CTU\"='VT1'"));
                Assert.Equal(2L, TestData.Scalar("SELECT COUNT(*) FROM \"HDON_NX\""));
                System.IO.File.AppendAllText("/tmp/h7/log.txt", "\n" + "SLGOC " + TestData.Scalar("SELECT COUNT(*) FROM \"SLGOC\""));
            }
            finally
            {
                Dong(frm);
            }
        }
    }
}
