/*
 * Drives two period-end forms against the test database and checks the figures they write. Each
 * test seeds rows with SQL, opens the form with TestData.Mo, presses its buttons with
 * TestData.Nhan and reads results back with TestData.Scalar. ChungTu writes each voucher as one
 * CTU_NXHH header plus one matching HDON_NX line. Messages are checked through alert.LastMessage,
 * and alert.Answer is set before any press that asks a question. Vouchers are cleared before each
 * test and again in finally.
 */
using System.Windows.Forms;
using IFS2008_Controls;
using Xunit;

namespace VTHH.Tests
{
    /// <summary>Period jobs: carrying stock into next year and last-in-first-out costing.</summary>
    public class KyTests
    {
        /// <summary>
        /// Header and line share one key, so each voucher has exactly one line, for item VT01.
        /// Receipts (N) get code VT1 and put the amount in TIEN_VON with GIA_VON 0. Any other
        /// direction gets VT5 and the reverse. A non-null kho2 makes the voucher a movement from
        /// kho into kho2.
        /// </summary>
        private static void ChungTu(int key, string ngay, string nhapXuat, string kho, string kho2, decimal soLuong, decimal tien)
        {
            TestData.Exec("INSERT INTO \"CTU_NXHH\" (\"PR_KEY\",\"MA_CTU\",\"SO_CTU\",\"NGAY_CTU\",\"NHAP_XUAT\",\"MA_KHO\",\"MA_KHO2\",\"MA_DONVI\") " +
                "VALUES (@p0,@p1,@p2,@p3::timestamptz,@p4,@p5,@p6,'1')", key, nhapXuat == "N" ? "VT1" : "VT5", "T" + key, ngay, nhapXuat, kho, kho2);
            TestData.Exec("INSERT INTO \"HDON_NX\" (\"PR_KEY\",\"FR_KEY\",\"MA_VTU\",\"SO_LUONG\",\"SO_LUONG1\",\"TIEN_VON\",\"GIA_VON\") " +
                "VALUES (@p0,@p0,'VT01',@p1,@p1,@p2,@p3)", key, soLuong, nhapXuat == "N" ? tien : 0, nhapXuat == "N" ? 0 : tien);
        }

        [Fact]
        public void ChuyenTonKhoSangNamSau_ThenAgainAfterAsking()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            Form frm = TestData.Mo("frmChuyenTonKhoNamSau");
            try
            {
                // Opening balance for 2026 in K01 is 10 units worth 1,000.
                TestData.Exec("INSERT INTO \"TON_HHOA\" VALUES (2026,'1','K01','VT01',10,1000)");
                ChungTu(1, "2026-03-01", "N", "K01", null, 5, 600);
                ChungTu(2, "2026-04-01", "X", "K01", null, 3, 330);
                ChungTu(3, "2026-05-01", "X", "K01", "K02", 2, 220);
                // The form proposes 2027 as the year to carry into.
                Assert.Equal("2027", frm.Controls.Find("txttonam", true)[0].Text);

                TestData.Nhan(frm, "btnOk");
                Assert.Equal("Đã thực hiện xong", alert.LastMessage);
                // K01: 10 + 5 − 3 − 2 = 10 units and 1,000 + 600 − 330 − 220 = 1,050. The transfer
                // counts against K01 and gives K02 its 220.
                Assert.Equal(10m, TestData.Scalar("SELECT \"SO_LUONG\" FROM \"TON_HHOA\" WHERE \"NAM\"=2027 AND \"MA_KHO\"='K01'"));
                Assert.Equal(1050m, TestData.Scalar("SELECT \"SO_TIEN\" FROM \"TON_HHOA\" WHERE \"NAM\"=2027 AND \"MA_KHO\"='K01'"));
                Assert.Equal(220m, TestData.Scalar("SELECT \"SO_TIEN\" FROM \"TON_HHOA\" WHERE \"NAM\"=2027 AND \"MA_KHO\"='K02'"));

                // A 2026 receipt added after the carry-over leaves the 2027 figures out of date.
                ChungTu(4, "2026-06-01", "N", "K01", null, 4, 500);
                // Answering No to the question about the earlier carry-over leaves 2027 at 10.
                alert.Answer = DialogResult.No;
                TestData.Nhan(frm, "btnOk");
                Assert.StartsWith("Đã chuyển tồn kho sang năm  2027", alert.LastMessage);
                Assert.Equal(10m, TestData.Scalar("SELECT \"SO_LUONG\" FROM \"TON_HHOA\" WHERE \"NAM\"=2027 AND \"MA_KHO\"='K01'"));

                // Answering Yes redoes the carry-over, so K01 becomes 10 + 4 = 14. 2027 still
                // holds only two rows, so the rerun replaces the earlier rows instead of adding to
                // them.
                alert.Answer = DialogResult.Yes;
                TestData.Nhan(frm, "btnOk");
                Assert.Equal(14m, TestData.Scalar("SELECT \"SO_LUONG\" FROM \"TON_HHOA\" WHERE \"NAM\"=2027 AND \"MA_KHO\"='K01'"));
                Assert.Equal(2L, TestData.Scalar("SELECT COUNT(*) FROM \"TON_HHOA\" WHERE \"NAM\"=2027"));
            }
            finally
            {
                frm.Close();
                TestData.XoaChungTu();
            }
        }

        [Fact]
        public void TinhGiaVonNhapSauXuatTruoc_OfTickedItems()
        {
            TestData.Catalog();
            TestData.XoaChungTu();
            // VT01's PPTINH_GIA is set to 4 before any voucher exists. The expected costs below
            // follow newest-first order.
            TestData.Exec("UPDATE \"DM_HHOA\" SET \"PPTINH_GIA\" = 4 WHERE \"MA_VTU\" = 'VT01'");
            ChungTu(1, "2026-03-01", "N", "K01", null, 10, 1000);
            ChungTu(2, "2026-03-05", "N", "K01", null, 10, 1200);
            // An issue of 12 costs 10 × 120 = 1,200 plus 2 × 100 = 200, which is 1,400 or 116.6667
            // a unit. That leaves 8 at 100 in K01.
            ChungTu(3, "2026-03-10", "X", "K01", null, 12, 0);
            // Then K01 (8 left at 100) sends 5 to K02 (opening 2 at 90), K02 issues 6, sends 1 back
            // to K01 and K01 issues 2: by hand 5 x 100 = 500; 5 x 100 + 1 x 90 = 590; 1 x 90 = 90;
            // 1 x 90 + 1 x 100 = 190.
            TestData.Exec("INSERT INTO \"TON_HHOA\" VALUES (2026,'1','K02','VT01',2,180)");
            ChungTu(4, "2026-03-15", "X", "K01", "K02", 5, 0);
            ChungTu(5, "2026-03-20", "X", "K02", null, 6, 0);
            ChungTu(6, "2026-03-25", "X", "K02", "K01", 1, 0);
            ChungTu(7, "2026-03-28", "X", "K01", null, 2, 0);
            Form frm = TestData.Mo("frmTINHGVNSXT");
            try
            {
                ((NumericUpDown)frm.Controls.Find("txtThang", true)[0]).Value = 3;

                // With month 3 set and no items ticked, the job reports failure and voucher 3
                // keeps cost 0.
                TestData.Nhan(frm, "btnNoneCheckAll");
                TestData.Nhan(frm, "btnOk");
                Assert.Equal("Tính giá vốn không thành công.", alert.LastMessage);
                Assert.Equal(0m, TestData.Scalar("SELECT \"GIA_VON\" FROM \"HDON_NX\" WHERE \"PR_KEY\" = 3"));

                TestData.Nhan(frm, "btnCheckAll");
                TestData.Nhan(frm, "btnOk");
                Assert.Equal("Chương trình đã thực hiện song", alert.LastMessage);
                Assert.Equal(1400m, TestData.Scalar("SELECT \"GIA_VON\" FROM \"HDON_NX\" WHERE \"PR_KEY\" = 3"));
                Assert.Equal(116.6667m, TestData.Scalar("SELECT \"DGIA_VON\" FROM \"HDON_NX\" WHERE \"PR_KEY\" = 3"));
                // Costs of vouchers 4 to 7 in key order, as text with two decimals.
                Assert.Equal("500.00 590.00 90.00 190.00", TestData.Scalar("SELECT string_agg(\"GIA_VON\"::text, ' ' ORDER BY \"PR_KEY\") FROM \"HDON_NX\" WHERE \"PR_KEY\" > 3"));
            }
            finally
            {
                frm.Close();
                TestData.XoaChungTu();
            }
        }
    }
}
