/*
 * Two data-layer tests run without a form: one evaluates a tax formula over named amounts, and one
 * checks stock and cost prices after a warehouse transfer. The transfer test takes keys above
 * GetLastID for each table and seeds two items, three stock vouchers with their lines and one
 * ledger entry. It switches DEFAULT_PPT to 'False' for the run. The finally block restores the
 * setting and deletes the seeded rows even when an assertion fails.
 */
using System.Collections.Generic;
using System.Data;
using IFS.Data;
using IFS.Util;
using IFS2008_Controls;
using IFS2008_DataAccess;
using Xunit;
using static VTHH.Tests.TestData;

namespace VTHH.Tests
{
    public class DataLayerTests
    {
        [Fact]
        public void TaxFormulaFollowsPrecedenceAndNames()
        {
            Dictionary<string, decimal> amounts = new Dictionary<string, decimal>
            {
                { "TIEN_HANG", 1000 }, { "TIEN_CK", 100 }, { "TIENTHUENK", 50 }
            };
            // Parentheses go first: (1000 - 100 + 50) * 10 / 100 = 950 * 10 / 100 = 95.
            Assert.Equal(95m, UtilVTHH.TinhBieuThuc("(TIEN_HANG - TIEN_CK + TIENTHUENK) * 10 / 100", amounts));
            // An empty formula yields zero rather than throwing.
            Assert.Equal(0m, UtilVTHH.TinhBieuThuc("", amounts));
        }

        /// <summary>
        /// Two receipts (10 at 100, then 10 at 130) of two items into K1, then a transfer of 12 of
        /// each to K2: stock moves between the warehouses, and applying cost prices to the
        /// transfer takes the first receipts for the FIFO item and the last for the LIFO one.
        /// </summary>
        [Fact]
        public void TransferMovesStockAndIsCostedFifoAndLifo()
        {
            frmMain.LoadSession();
            GetDataIFS data = new GetDataIFS(new CGetData(frmParent.m_strCon), new CUpdateData(frmParent.m_strCon));
            // c, h and s are the first free keys of the voucher, line and ledger tables; the seeds
            // use c to c + 2, h to h + 5 and s.
            int c = data.GetLastID("CTU_NXHH", "PR_KEY") + 1, h = data.GetLastID("HDON_NX", "PR_KEY") + 1;
            int s = data.GetLastID("SLGOC", "PR_KEY") + 1;
            // PPTINH_GIA is 3 for A and 4 for B. The assertions cost A from the first receipts and
            // B from the last.
            Exec("INSERT INTO \"DM_HHOA\" (\"MA_VTU\", \"TEN_VTU\", \"PPTINH_GIA\") VALUES ('TH3_A', 'A', 3), ('TH3_B', 'B', 4)");
            Exec("UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = 'False' WHERE \"MA_BIEN\" = 'DEFAULT_PPT'");
            try
            {
                // Receipts into K1 on 5 and 6 January, then a VT4 voucher on 7 January from K1 to
                // K2.
                Exec(string.Format("INSERT INTO \"CTU_NXHH\" (\"PR_KEY\", \"MA_CTU\", \"NGAY_CTU\", \"NHAP_XUAT\", \"MA_KHO\", \"MA_KHO2\", \"MA_DONVI\") VALUES " +
                    "({0}, 'VT1', '2026-01-05', 'N', 'TH3_K1', NULL, '1'), ({1}, 'VT1', '2026-01-06', 'N', 'TH3_K1', NULL, '1'), " +
                    "({2}, 'VT4', '2026-01-07', 'X', 'TH3_K1', 'TH3_K2', '1')", c, c + 1, c + 2));
                // Each item receives 10 at 1000 and 10 at 1300 (unit prices 100 and 130), then has
                // 12 transferred at zero cost.
                Exec(string.Format("INSERT INTO \"HDON_NX\" (\"PR_KEY\", \"FR_KEY\", \"MA_VTU\", \"SO_LUONG1\", \"TIEN_VON\", \"TKNO_TVON\", \"TKCO_TVON\") VALUES " +
                    "({0}, {4}, 'TH3_A', 10, 1000, NULL, NULL), ({1}, {5}, 'TH3_A', 10, 1300, NULL, NULL), " +
                    "({2}, {4}, 'TH3_B', 10, 1000, NULL, NULL), ({3}, {5}, 'TH3_B', 10, 1300, NULL, NULL), " +
                    "({6}, {8}, 'TH3_A', 12, 0, '1562', '1561'), ({7}, {8}, 'TH3_B', 12, 0, '1562', '1561')",
                    h, h + 1, h + 2, h + 3, c, c + 1, h + 4, h + 5, c + 2));
                // A ledger entry tied to A's transfer line, starting at zero so the costing must
                // fill it.
                Exec(string.Format("INSERT INTO \"SLGOC\" (\"PR_KEY\", \"CTNX_ID\", \"HDNX_ID\", \"TK_NO\", \"TK_CO\", \"SO_TIEN\") VALUES ({0}, {1}, {2}, '1562', '1561', 0)", s, c + 2, h + 4));

                // K1 holds 20 - 12 = 8 of A, and K2 holds the 12 transferred.
                Assert.Equal(8m, data.GetTON_HHOA_SoLuong("TH3_A", "TH3_K1", 2026));
                Assert.Equal(12m, data.GetTON_HHOA_SoLuong("TH3_A", "TH3_K2", 2026));

                data.ApGiaPhieuXuatKhoKhiLuu(1, 2026, c + 2);

                DataTable lines = Query("SELECT \"MA_VTU\", \"DGIA_VON\", \"GIA_VON\" FROM \"HDON_NX\" WHERE \"FR_KEY\" = " + (c + 2) + " ORDER BY 1");
                Assert.Equal(105m, (decimal)lines.Rows[0]["DGIA_VON"]);   // 10 x 100 + 2 x 130
                Assert.Equal(1260m, (decimal)lines.Rows[0]["GIA_VON"]);
                Assert.Equal(1500m, (decimal)lines.Rows[1]["GIA_VON"]);   // 10 x 130 + 2 x 100
                // The linked ledger entry takes A's cost of 1260, which is 12 x 105.
                Assert.Equal(1260m, (decimal)Query("SELECT \"SO_TIEN\" FROM \"SLGOC\" WHERE \"PR_KEY\" = " + s).Rows[0][0]);
            }
            finally
            {
                // Resets the setting before deleting; the ledger row and lines are deleted before
                // the vouchers that own them.
                Exec("UPDATE \"BIEN_HT\" SET \"GIA_TRI\" = 'True' WHERE \"MA_BIEN\" = 'DEFAULT_PPT'");
                Exec("DELETE FROM \"SLGOC\" WHERE \"PR_KEY\" = " + s);
                Exec(string.Format("DELETE FROM \"HDON_NX\" WHERE \"FR_KEY\" BETWEEN {0} AND {1}", c, c + 2));
                Exec(string.Format("DELETE FROM \"CTU_NXHH\" WHERE \"PR_KEY\" BETWEEN {0} AND {1}", c, c + 2));
                Exec("DELETE FROM \"DM_HHOA\" WHERE \"MA_VTU\" IN ('TH3_A', 'TH3_B')");
            }
        }
    }
}
