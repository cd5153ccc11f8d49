/*
 * Tests drive the frmChuyenCTU form inside the shared main window against a live database. The
 * constructor takes keys above the current maximum SLGOC key and seeds accounts, three accounting
 * voucher types and five source entries. It opens the form only after seeding. Each test sets
 * named controls, clicks buttons and reads the grids' DataTables as key offsets from s. Dispose
 * closes every MDI child, deletes the rows seeded or written under the test's voucher types, and
 * replays the captured LIST_ID counters.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IFS2008_Controls;
using Xunit;
using static VTHH.Tests.TestData;

namespace VTHH.Tests
{
    /// <summary>
    /// frmChuyenCTU over five source entries of stock vouchers (offsets from key s): 0 and 1 debit
    /// 1111 in March, 2 credit 1111 in March, 3 debit 1111 of last year, 4 debit 1111 in April.
    /// </summary>
    public class ChuyenCTUTests : IDisposable
    {
        /// <summary>
        /// First key above all existing SLGOC rows; the seeds use s to s + 4, and Dispose deletes
        /// every SLGOC row at or above it.
        /// </summary>
        readonly int s;
        /// <summary>
        /// One UPDATE per LIST_ID row that puts LASTID back to its value before the test; for
        /// example a row ('CTKT', 40) gives an UPDATE that sets LASTID = 40 where TABLES = 'CTKT'.
        /// </summary>
        readonly string listId;
        /// <summary>
        /// Not readonly because the save test closes the form and opens it again.
        /// </summary>
        frmChuyenCTU frm;

        public ChuyenCTUTests()
        {
            frmMain main = TestSession.Main;
            // COALESCE makes s equal 1 when SLGOC is empty.
            s = Convert.ToInt32(Query("SELECT COALESCE(MAX(\"PR_KEY\"), 0) + 1 FROM \"SLGOC\"").Rows[0][0]);
            listId = string.Concat(Query("SELECT \"TABLES\", \"LASTID\" FROM \"LIST_ID\"").Rows.Cast<DataRow>().Select(r =>
                string.Format("UPDATE \"LIST_ID\" SET \"LASTID\" = {1} WHERE \"TABLES\" = '{0}';", r[0], r[1])));
            // Accounts are deleted first so the inserts cannot collide. TM1 starts at PT0009, so
            // the save test expects PT0010. NO_CO N or C sets the side each type uses. Entries 0
            // and 1 sum to 3500.5.
            Exec("DELETE FROM \"DM_TK\" WHERE \"MA_TK\" IN ('1111', '1121', '1561', '5111');" +
                "INSERT INTO \"DM_TK\" VALUES ('1111', 'Tiền mặt'), ('1121', 'Tiền gửi'), ('1561', 'Hàng hóa'), ('5111', 'Doanh thu');" +
                "INSERT INTO \"DM_CTUKT\" (\"MA_CTU\", \"TEN_CTU\", \"LAST_CTU\", \"GHICHU\", \"NO_CO\") VALUES ('TM1', 'Phiếu thu', 'PT0009', 'KTCB', 'N'), " +
                "('TM2', 'Phiếu chi', 'PC0000', 'KTCB', 'C'), ('NH1', 'Báo có', 'BC0000', 'KTCB', 'N');" +
                string.Format("INSERT INTO \"SLGOC\" (\"PR_KEY\", \"CTNX_ID\", \"MA_CTU\", \"NGAY_CTU\", \"TK_NO\", \"TK_CO\", \"SO_TIEN\", \"DIEN_GIAI\") VALUES " +
                "({0}, 1, 'VT3', '2026-03-05', '1111', '5111', 1000, 'A'), ({0} + 1, 1, 'VT3', '2026-03-20', '1111', '5111', 2500.5, 'B'), " +
                "({0} + 2, 2, 'VT2', '2026-03-06', '1561', '1111', 700, 'C'), ({0} + 3, 3, 'VT3', '2025-03-05', '1111', '5111', 400, 'D'), " +
                "({0} + 4, 4, 'VT3', '2026-04-05', '1111', '5111', 300, 'E')", s));
            frm = Open();
        }

        public void Dispose()
        {
            // Closes every MDI child so that Open's Single() finds exactly one frmChuyenCTU in the
            // next test.
            foreach (Form f in TestSession.Main.MdiChildren) f.Close();
            // Voucher lines go before their headers, and the LIST_ID restore runs last, after all
            // rows that used the counters are gone.
            Exec("DELETE FROM \"CTKT_CT\" WHERE \"FR_KEY\" IN (SELECT \"PR_KEY\" FROM \"CTKT\" WHERE \"MA_CTU\" IN ('TM1', 'TM2', 'NH1'));" +
                "DELETE FROM \"CTKT\" WHERE \"MA_CTU\" IN ('TM1', 'TM2', 'NH1');" +
                "DELETE FROM \"SLGOC\" WHERE \"PR_KEY\" >= " + s + ";" +
                "DELETE FROM \"DM_CTUKT\" WHERE \"MA_CTU\" IN ('TM1', 'TM2', 'NH1');" +
                "DELETE FROM \"DM_TK\" WHERE \"MA_TK\" IN ('1111', '1121', '1561', '5111');" + listId);
        }

        [Fact]
        public void SearchListsEntriesOfYearMonthDaysAndAccounts()
        {
            // With index 3, the expected rows are the March entries. With a from-day of 10 and a
            // to-day of 1, only entry 0 (5 March) is expected, not entry 1 (20 March).
            Find<ComboBox>("cboKyKeToan").SelectedIndex = 3;
            Find<NumericUpDown>("numTuNgay").Value = 10;
            Find<NumericUpDown>("numDenNgay").Value = 1;
            Find<TextBox>("txtTKNO").Text = "1111";
            Assert.Equal(new[] { 0 }, Search());

            // Zero for both days removes the day limit, so both March debit entries come back.
            Find<NumericUpDown>("numTuNgay").Value = 0;
            Find<NumericUpDown>("numDenNgay").Value = 0;
            Assert.Equal(new[] { 0, 1 }, Search());

            Find<TextBox>("txtTKNO").Text = "";
            // Searching the credit side instead finds only entry 2, the one crediting 1111.
            Find<TextBox>("txtTKCO").Text = "1111";
            Assert.Equal(new[] { 2 }, Search());

            // Index 0 is expected to cover March and April of the current year but not entry 3 of
            // last year.
            Find<ComboBox>("cboKyKeToan").SelectedIndex = 0;
            Find<TextBox>("txtTKCO").Text = "";
            Find<TextBox>("txtTKNO").Text = "1111";
            Assert.Equal(new[] { 0, 1, 4 }, Search());
        }

        [Fact]
        public void VoucherTypeSetsSideAndDefaultAccount()
        {
            // NH1 and TM1 carry NO_CO 'N' and TM2 carries 'C'. The label follows that side, and
            // the default account is 1121 for NH1 and 1111 for the other two.
            Control cbbLoaiCTU = Find<Control>("cbbLoaiCTU"), cbbTK = Find<Control>("cbbTK"), lblTK = Find<Control>("lblTK");
            cbbLoaiCTU.Text = "NH1";
            Assert.Equal(new[] { "TK Nợ", "1121" }, new[] { lblTK.Text, cbbTK.Text });
            cbbLoaiCTU.Text = "TM2";
            Assert.Equal(new[] { "TK Có", "1111" }, new[] { lblTK.Text, cbbTK.Text });
            cbbLoaiCTU.Text = "TM1";
            Assert.Equal(new[] { "TK Nợ", "1111" }, new[] { lblTK.Text, cbbTK.Text });
        }

        [Fact]
        public void AgreeMovesTickedRowsOfTheAccountAndSide()
        {
            Find<ComboBox>("cboKyKeToan").SelectedIndex = 3;
            Search();
            Click("btnChonTat");
            // With every row ticked, TM1 (debit 1111) takes entries 0 and 1 but not entry 2, which
            // credits 1111.
            Find<Control>("cbbLoaiCTU").Text = "TM1";
            Click("btnNhom");
            Assert.Equal(new[] { 0, 1 }, Keys("dgrBottom"));

            // Changing the type clears the bottom grid before any new agree.
            Find<Control>("cbbLoaiCTU").Text = "TM2";
            Assert.Empty(Keys("dgrBottom"));
            Click("btnNhom");
            Assert.Equal(new[] { 2 }, Keys("dgrBottom"));

            // Unticks all rows, then ticks only entry 1 by its key, so agreeing moves that row
            // alone.
            Click("btnBoChon");
            DataGridView dgrTop = Find<DataGridView>("dgrTop");
            foreach (DataGridViewRow row in dgrTop.Rows)
                if (Convert.ToInt32(row.Cells["PR_KEY"].Value) == s + 1) row.Cells["Chon"].Value = true;
            Find<Control>("cbbLoaiCTU").Text = "TM1";
            Click("btnNhom");
            Assert.Equal(new[] { 1 }, Keys("dgrBottom"));

            // The header of Chon unticks every row on its first click and ticks them on the next.
            for (int i = 0; i < 2; i++)
                Raise(dgrTop, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(dgrTop.Columns["Chon"].Index, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            // After the two header clicks every row is ticked again, so TM1 again takes entries 0
            // and 1.
            Click("btnNhom");
            Assert.Equal(new[] { 0, 1 }, Keys("dgrBottom"));
        }

        [Fact]
        public void SaveWritesVoucherLinesEntriesAndCounters()
        {
            Find<ComboBox>("cboKyKeToan").SelectedIndex = 3;
            Search();
            Click("btnChonTat");
            Find<Control>("cbbLoaiCTU").Text = "TM1";
            Click("btnNhom");
            Find<TextBox>("txtDienGiai").Text = "Thu tiền bán hàng";
            // The save runs over entries 0 and 1, agreed under TM1 with a description.
            Click("btnSave");

            Assert.Equal("Cập nhật thành công.", alert.LastMessage);
            DataRow ctkt = Query("SELECT * FROM \"CTKT\" WHERE \"MA_CTU\" = 'TM1'").Rows.Cast<DataRow>().Single();
            int k = (int)ctkt["PR_KEY"];
            // The number follows LAST_CTU PT0009. The amount is 1000 + 2500.5 = 3500.5 on debit
            // account 1111, and the voucher carries the year of the source entries.
            Assert.Equal(new object[] { "PT0010", 3500.5m, "1111", "N", "Thu tiền bán hàng", "VTHH", 2026 },
                new object[] { ctkt["SO_CTU"], ctkt["SO_TIEN"], ctkt["MA_TK"], ctkt["NO_CO"], ctkt["DIEN_GIAI"], ctkt["GHI_CHU"], ((DateTime)ctkt["NGAY_CTU"]).Year });
            // One voucher line per source entry, in key order, on the entries' credit account
            // 5111.
            Assert.Equal("5111:1000.00 5111:2500.50", Text("SELECT string_agg(\"MA_TK\" || ':' || \"SO_TIEN\", ' ' ORDER BY \"PR_KEY\") FROM \"CTKT_CT\" WHERE \"FR_KEY\" = " + k));
            // Both source entries must point to the new header and to one of its lines, and carry
            // its type and number.
            Assert.Equal("2 3500.50 TM1 PT0010", Text("SELECT count(*) || ' ' || sum(\"SO_TIEN\") || ' ' || min(\"MA_CTU\") || ' ' || min(\"SO_CTU\") FROM \"SLGOC\" " +
                "WHERE \"CTKT_ID\" = " + k + " AND \"CTKT_CT_ID\" IN (SELECT \"PR_KEY\" FROM \"CTKT_CT\" WHERE \"FR_KEY\" = " + k + ")"));
            Assert.Equal("PT0010", Text("SELECT \"LAST_CTU\" FROM \"DM_CTUKT\" WHERE \"MA_CTU\" = 'TM1'"));
            // Each LIST_ID counter must equal the highest key of its table. Tables other than CTKT
            // and CTKT_CT are compared with SLGOC, and three true values mean three LIST_ID rows.
            Assert.Equal("true true true", Text("SELECT string_agg((\"LASTID\" = (CASE \"TABLES\" WHEN 'CTKT' THEN (SELECT max(\"PR_KEY\") FROM \"CTKT\") " +
                "WHEN 'CTKT_CT' THEN (SELECT max(\"PR_KEY\") FROM \"CTKT_CT\") ELSE (SELECT max(\"PR_KEY\") FROM \"SLGOC\") END))::text, ' ') FROM \"LIST_ID\""));

            Assert.Contains("PT0010", LeftList());
            frm.Close();
            // Reopening checks that the saved voucher is read back from the database into the left
            // list.
            frm = Open();
            Assert.Contains("PT0010", LeftList());
        }

        [Fact]
        public void AgreeWithoutTypeOrAccountTellsTheUser()
        {
            // With no voucher type chosen, the first check fires.
            Click("btnNhom");
            Assert.Equal("Bạn hãy chọn Loại chứng từ.", alert.LastMessage);
            Find<Control>("cbbLoaiCTU").Text = "TM1";
            // 9999 is not among the seeded accounts, so the account check fires.
            Find<Control>("cbbTK").Text = "9999";
            Click("btnNhom");
            Assert.Equal("Bạn hãy chọn Tài khoản.", alert.LastMessage);
        }

        [Fact]
        public void F3OnAccountBoxPicksFromAccountList()
        {
            TextBox txtTKNO = Find<TextBox>("txtTKNO");
            // Ticks come from the UI message loop, so they can reach the search dialog that F3
            // opens during Raise. The handler waits until that dialog exists and then stops the
            // timer.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form search = Application.OpenForms.OfType<frmSearch2>().FirstOrDefault();
                if (search == null) return;
                timer.Stop();
                // Filtering by the name seeded for 1561 puts that account in the first row, which
                // is then chosen.
                search.Controls.Find("txtTimKiem", true)[0].Text = "Hàng hóa";
                DataGridView grid = (DataGridView)search.Controls.Find("dgrSearch", true)[0];
                grid.CurrentCell = grid.Rows[0].Cells[0];
                ((Button)search.Controls.Find("btnChon", true)[0]).PerformClick();
            };
            timer.Start();
            Raise(txtTKNO, "OnKeyDown", new KeyEventArgs(System.Windows.Forms.Keys.F3));
            timer.Dispose();
            Assert.Equal("1561", txtTKNO.Text);
        }

        static frmChuyenCTU Open()
        {
            frmCNCT_VTHH_Parent.OpenFormByName("frmChuyenCTU", TestSession.Main);
            return TestSession.Main.MdiChildren.OfType<frmChuyenCTU>().Single();
        }

        T Find<T>(string name) where T : Control
        {
            // Searches nested controls too; a name that matches nothing throws because of the [0]
            // index.
            return (T)frm.Controls.Find(name, true)[0];
        }

        void Click(string name)
        {
            Find<Button>(name).PerformClick();
        }

        static void Raise(Control c, string method, EventArgs e)
        {
            // Calls the control's protected On method by reflection, so its events fire as if the
            // user had acted.
            c.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(c, new object[] { e });
        }

        int[] Search()
        {
            Click("btnTimKiem");
            return Keys("dgrTop");
        }

        /// <summary>The rows of a grid as offsets from s, in order.</summary>
        int[] Keys(string grid)
        {
            // Sorted, so assertions do not depend on the grid's row order.
            return ((DataTable)Find<DataGridView>(grid).DataSource).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["PR_KEY"]) - s).OrderBy(i => i).ToArray();
        }

        string[] LeftList()
        {
            return ((DataTable)Find<DataGridView>("dgrLeft").DataSource).Rows.Cast<DataRow>().Select(r => r["SO_CTU"].ToString()).ToArray();
        }

        static string Text(string sql)
        {
            // First cell of the first row as text; a database null gives an empty string.
            return Query(sql).Rows[0][0].ToString();
        }
    }
}
