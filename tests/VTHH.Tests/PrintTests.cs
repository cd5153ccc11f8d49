/*
 * Drives the voucher print flow for both voucher kinds (nhap true and false) against the test
 * database. Voucher seeds a partner, a warehouse, goods and a voucher with its lines, then builds
 * the report data and dialog parameters. Its Dispose deletes those rows and closes the MDI
 * children. Each test opens the print dialog, drives it through Find, Key and button clicks, and
 * uses WhenOpen to reach each window a click or key opens, act on it and close it so the caller
 * can go on. Other tests load a report file directly, or read back an Excel export with NPOI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IFS.Data.Report;
using IFS2008_Controls;
using IFS2008_DataAccess;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;
using static VTHH.Tests.TestData;

namespace VTHH.Tests
{
    public class PrintTests
    {
        /// <summary>Enter checks the partner code against DM_DTPN (an unknown one opens the search),
        /// F3 opens the search; Xem shows the preview with the unit, the number, the amount in words
        /// and the lines, whose unit names come from DM_DVT.</summary>
        [Theory, InlineData(true), InlineData(false)]
        public void DialogChecksPartnerAndPreviewShowsVoucher(bool nhap)
        {
            // Three lines, so the preview grid below is expected to hold 3 rows.
            using (Voucher v = new Voucher(nhap, 3))
            {
                Form frm = v.Dialog();
                IFS2008_TextBox txtMa = Find<IFS2008_TextBox>(frm, "txtMaDTPN"), txtHoTen = Find<IFS2008_TextBox>(frm, "txtHoTen");
                // Once the dialog is shown, the first detail row's A column holds the unit name
                // seeded in DM_DVT.
                Assert.Equal("Cái", v.Rpt.DataTableDetail.Rows[0]["A"]);
                txtMa.Text = "p6_dt";
                // Key raises KeyDown directly; a known code typed in lower case comes back
                // upper-cased, so p6_dt becomes P6_DT.
                Key(txtMa, Keys.Enter);
                Assert.Equal("P6_DT", txtMa.Text);

                bool searched = false;
                txtMa.Text = "P6_KHONGCO";
                // The timer starts before the key press so it can catch the search window the
                // press opens; disposing it at the end of the using stops it.
                using (WhenOpen<frmSearch2>(s => searched = true))
                    Key(txtMa, Keys.Enter);
                Assert.True(searched);
                // The unknown code is cleared once the search closes without a choice.
                Assert.Equal("", txtMa.Text);

                // The name is blanked first so the assert below shows that the F3 pick filled it
                // from DM_DTPN.
                txtHoTen.Text = "";
                using (WhenOpen<frmSearch2>(s => { Find<TextBox>(s, "txtTimKiem").Text = "P6_DT"; Find<Button>(s, "btnChon").PerformClick(); }))
                    Key(txtMa, Keys.F3);
                Assert.Equal("P6_DT", txtMa.Text);
                Assert.Equal("Công ty P6", txtHoTen.Text);

                Hashtable prm = null;
                int rows = -1;
                // The viewer's parameters are copied while the preview is open, because WhenOpen
                // closes it right after the callback.
                using (WhenOpen<frmPrintPreviewVTHH>(p =>
                {
                    prm = new Hashtable(Find<IFS2008_CrystalReportViewer>(p, "crystalReportViewer1").ParameterFieldInfo);
                    rows = Find<DataGridView>(p, "dgrData").Rows.Count;
                }))
                    Find<Button>(frm, "btnPrivew").PerformClick();
                // Opening the preview disposes the dialog itself.
                Assert.True(frm.IsDisposed);
                Assert.Equal(3, rows);
                Assert.Equal("Đơn vị 1", prm["TEN_DONVI"]);
                Assert.Equal("Số 1 Đường P6", prm["DIACHI_DONVI"]);
                Assert.Equal("P6-001", prm["SO_CTU"]);
                Assert.Equal("Công ty P6", prm["NGUOINHANHANG"]);
                // SOTIENCHU went into the dialog as the number 600m and reaches the viewer in
                // words.
                Assert.Equal("Sáu trăm đồng", prm["SOTIENCHU"]);
            }
        }

        [Fact]
        public void MissingReportFileIsReportedAndPreviewCloses()
        {
            using (Voucher v = new Voucher(true, 1))
            {
                // A report path that does not exist, so loading it must fail.
                v.Rpt.FileNameRPT = "\\RPT\\VTHH\\KhongCo.rpt";
                bool stuck = false;
                alert.LastMessage = null;
                // With a 3000 ms interval the callback fires only if a visible preview is still
                // open at a tick, so stuck stays false when the preview closes after reporting the
                // missing file.
                using (WhenOpen<frmPrintPreviewVTHH>(p => stuck = true, 3000))
                    Find<Button>(v.Dialog(), "btnPrivew").PerformClick();
                Assert.False(stuck);
                Assert.StartsWith("File Not Found !", alert.LastMessage);
                // The message ends with the upper-cased file name.
                Assert.EndsWith("KHONGCO.RPT", alert.LastMessage);
            }
        }

        /// <summary>Report data built from a detail table loads, and loads again on the same table;
        /// a blank quantity or price counts as 0.</summary>
        [Fact]
        public void ReportDataFromTableLoadsTwiceWithBlankQuantity()
        {
            // Columns added without a type hold strings, so the blank cells are empty strings, not
            // DBNull.
            DataTable detail = new DataTable();
            detail.Columns.Add("SO_LUONG");
            detail.Columns.Add("DON_GIA1");
            detail.Rows.Add("", "100");
            detail.Rows.Add("3", "");
            DataRPTIFS rpt = new DataRPTIFS(detail);
            alert.Answer = DialogResult.OK;
            // LastMessage is reset so that a null after both loads means nothing was reported.
            alert.LastMessage = null;
            string file = Bin + "/RPT/VTHH/PhieuNhapKho.rpt";
            using (IFS2008_CrystalReportViewer viewer = new IFS2008_CrystalReportViewer())
            {
                Assert.True(rpt.LoadFile(file, viewer));
                Assert.True(rpt.LoadFile(file, viewer));
            }
            Assert.Null(alert.LastMessage);
            // Row 0 has a blank quantity and price 100, giving 0 and 100; row 1 has quantity 3 and
            // a blank price, giving 3 and 0.
            Assert.Equal(new object[] { 0m, 100m, 3m, 0m }, new[] { detail.Rows[0]["SO_LUONG_VT"], detail.Rows[0]["SO_TIEN_VT"], detail.Rows[1]["SO_LUONG_VT"], detail.Rows[1]["SO_TIEN_VT"] });
        }

        /// <summary>The template's item area holds 30 lines: rows are deleted for fewer and
        /// inserted for more, so a total label put on the template's total row (46) stays on the
        /// total row. The handler
        /// takes the template from StartupPath (the test host's folder here), so the test copies
        /// it as the handler does and runs the export the handler calls.</summary>
        [Theory, InlineData(true, 2, 26), InlineData(false, 35, 50)]
        public void ExportFillsTemplate(bool nhap, int lines, int totalRow)
        {
            string file = Path.Combine(Path.GetTempPath(), "p6_export.xls");
            using (Voucher v = new Voucher(nhap, lines))
            {
                HSSFWorkbook book;
                // The template is read from the test folder, given a "Cộng" label at 0-based row
                // 45 (row 46 in cell's numbering), and saved to the temp file the export then
                // gets.
                using (FileStream fs = File.OpenRead(Path.Combine(Bin, "TEMPXLS", nhap ? "PHIEUNHAPKHO.xls" : "PHIEUXUATKHO.xls"))) book = new HSSFWorkbook(fs);
                book.GetSheetAt(0).CreateRow(45).CreateCell(1).SetCellValue("Cộng");
                using (FileStream fs = File.Create(file)) book.Write(fs);
                // The private export method is found by reflection and invoked with the output
                // file and a copy of the preview's parameters while the preview is open.
                using (WhenOpen<frmPrintPreviewVTHH>(p => typeof(frmPrintPreviewVTHH).GetMethod(nhap ? "ExportNHH" : "ExportXHH", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(p, new object[] { file, new Hashtable(Find<IFS2008_CrystalReportViewer>(p, "crystalReportViewer1").ParameterFieldInfo) })))
                    Find<Button>(v.Dialog(), "btnPrivew").PerformClick();
                ISheet sheet;
                using (FileStream fs = File.OpenRead(file)) sheet = new HSSFWorkbook(fs).GetSheetAt(0);
                // cell takes a 1-based row and a column letter: cell(15, "M") reads 0-based row
                // 14, column 12; the ?. turns a missing row into a null cell instead of an
                // exception.
                Func<int, string, string> cell = (r, c) => new DataFormatter().FormatCellValue(sheet.GetRow(r - 1)?.GetCell(c[0] - 'A'));
                Assert.Equal("Đơn vị 1", cell(2, "B").Trim());
                Assert.Equal("Số 1 Đường P6", cell(3, "B").Trim());
                Assert.Equal("P6-001", cell(8, "F").Trim());
                Assert.Equal("Ngày 5 tháng 1 năm 2026", cell(7, "F"));
                for (int i = 1; i <= lines; i++)
                    Assert.Equal(new[] { i.ToString(), "Hàng " + i, "P6_A", "Cái", "2", "100", "200" },
                        new[] { "B", "C", "E", "F", "G", "K", "M" }.Select(c => cell(14 + i, c)));
                Assert.Equal("Cộng", cell(totalRow, "B"));
                // The total is 200 per line, for example 400 for 2 lines and 7000 for 35.
                Assert.Equal((200 * lines).ToString(), cell(totalRow, "M"));
                string chu = "";
                // The amount in words two rows below the total is checked against Dichso's own
                // conversion, not a fixed string.
                Assert.Equal(Dichso.dichso(ref chu, 200 * lines), cell(totalRow + 2, "B").Trim());
                File.Delete(file);
            }
        }

        /// <summary>A voucher with its partner, warehouse, goods and lines, and the report data and
        /// dialog parameters the voucher forms' InPhieu builds from it.</summary>
        private sealed class Voucher : IDisposable
        {
            /// <summary>
            /// Shared with the tests, which read and change it directly as well as through the
            /// dialog.
            /// </summary>
            public readonly DataRPTIFS Rpt = new DataRPTIFS();
            /// <summary>
            /// Handed to the dialog as _param; these values reach the viewer only through the
            /// dialog.
            /// </summary>
            private readonly Dictionary<string, object> param = new Dictionary<string, object>();
            private readonly bool nhap;

            public Voucher(bool nhap, int lines)
            {
                this.nhap = nhap;
                frmMain main = TestSession.Main;
                // Every seeded key carries P6 so Dispose can remove these rows by key; the voucher
                // key is MAX(PR_KEY) + 1 (1 on an empty table) and line keys are the old line
                // maximum plus g for g from 1 to lines.
                Exec("UPDATE \"DONVI\" SET \"DIACHI\" = 'Số 1 Đường P6' WHERE \"MA_DONVI\" = '1';" +
                    "INSERT INTO \"DM_DVT\" VALUES ('P6_C', 'Cái'); INSERT INTO \"DM_HHOA\" (\"MA_VTU\", \"TEN_VTU\", \"MA_DVT\") VALUES ('P6_A', 'Hàng', 'P6_C');" +
                    "INSERT INTO \"DM_KHO\" VALUES ('P6_K', 'Kho P6', 'Số 2 Kho P6');" +
                    "INSERT INTO \"DM_DTPN\" (\"MA_DTPN\", \"TEN_DTPN\", \"DIA_CHI\", \"PARENT\") VALUES ('P6_DT', 'Công ty P6', 'Số 3 Phố P6', 'P6');" +
                    "INSERT INTO \"CTU_NXHH\" (\"PR_KEY\", \"MA_CTU\", \"SO_CTU\", \"NGAY_CTU\", \"NHAP_XUAT\", \"MA_KHO\", \"MA_DTPN\", \"DIEN_GIAI\", \"MA_DONVI\") " +
                    "SELECT COALESCE(MAX(\"PR_KEY\"), 0) + 1, " + (nhap ? "'VT1'" : "'VT5'") + ", 'P6-001', '2026-01-05', '" + (nhap ? 'N' : 'X') + "', 'P6_K', 'P6_DT', 'Lý do P6', '1' FROM \"CTU_NXHH\";" +
                    "INSERT INTO \"HDON_NX\" (\"PR_KEY\", \"FR_KEY\", \"MA_VTU\", \"TEN_VTU\", \"MA_DVT\", \"SO_LUONG\", \"DON_GIA1\", \"TIEN_HANG\", \"DGIA_VON\", \"GIA_VON\") " +
                    "SELECT (SELECT COALESCE(MAX(\"PR_KEY\"), 0) FROM \"HDON_NX\") + g, (SELECT \"PR_KEY\" FROM \"CTU_NXHH\" WHERE \"SO_CTU\" = 'P6-001'), " +
                    "'P6_A', 'Hàng ' || g, 'P6_C', 2, 100, 200, 100, 200 FROM generate_series(1, " + lines + ") g");
                // Ordering by PR_KEY follows generate_series order, so detail row i - 1 is "Hàng
                // i".
                DataTable detail = Query("SELECT l.* FROM \"HDON_NX\" l JOIN \"CTU_NXHH\" c ON l.\"FR_KEY\" = c.\"PR_KEY\" WHERE c.\"SO_CTU\" = 'P6-001' ORDER BY l.\"PR_KEY\"");
                // The preview reads StartupPath + FileNameRPT; under the test host StartupPath is the
                // host's folder, so the name leads from there to the report copied beside the tests.
                Rpt.FileNameRPT = "\\" + string.Concat(Enumerable.Repeat("..\\", Application.StartupPath.Count(ch => ch == '/'))) + Bin
                    + (nhap ? "\\RPT\\VTHH\\PhieuNhapKho.rpt" : "\\RPT\\VTHH\\PhieuXuatKho.rpt");
                Rpt.ConvertToDecimal(ref detail, new[] { "THANH_TIEN", "TIEN_HANG", "TIEN_VON", "TIEN_BAN", "SO_LUONG", "DON_GIA1", "GIA_VON", "DGIA_VON" });
                Rpt.DataTableDetail = detail;

                // Partner and warehouse both have DIA_CHI, so the warehouse one is renamed
                // DIA_CHI_KHO; USING joins on the shared key column names.
                DataRow h = Query("SELECT c.*, d.\"TEN_DTPN\", d.\"DIA_CHI\", k.\"TEN_KHO\", k.\"DIA_CHI\" AS \"DIA_CHI_KHO\" FROM \"CTU_NXHH\" c JOIN \"DM_DTPN\" d USING (\"MA_DTPN\") " +
                    "JOIN \"DM_KHO\" k USING (\"MA_KHO\") WHERE c.\"SO_CTU\" = 'P6-001'").Rows[0];
                param.Add("NGUOINHANHANG", h["TEN_DTPN"]);
                param.Add("DIACHINGUOINHAN", h["DIA_CHI"]);
                param.Add("MA_DTPN", h["MA_DTPN"]);
                param.Add("MA_KHO", h["MA_KHO"]);
                param.Add("TENKHONHAP", h["TEN_KHO"]);
                param.Add("DIADIEMNHAP", h["DIA_CHI_KHO"]);
                param.Add("SOTIENCHU", 600m);
                param.Add("LIDO", h["DIEN_GIAI"]);
                Rpt.Params.Add("NGAYKY", new DateTime(1970, 1, 1));
                Rpt.Params.Add("SO_CTU", h["SO_CTU"]);
                Rpt.Params.Add("LIDO", h["DIEN_GIAI"]);
                Rpt.Params.Add("NGAYXUATNHAP", h["NGAY_CTU"]);
                Rpt.Params.Add("TYGIA_NTE", 1);
                Rpt.Params.Add("NO", "1561");
                Rpt.Params.Add("CO", "3311");
                // Each unit column is copied as a string into ParamsHT, so DIACHI_DONVI carries
                // the address the seed set.
                DataTable dv = new CGetData(frmParent.m_strConDBSYS).GetDataTableBySql("SELECT \"TEN_DONVI\", \"MASO_DV_SDNS\", \"DIACHI\" AS \"DIACHI_DONVI\", " +
                    "\"TEN_GIAMDOC_TTDV\" as \"THUTRUONGDONVI\", \"KETOAN_TRUONG\", \"TEN_NLB\" AS \"NGUOILAPBIEU\",\"TEN_THUKHO\" as \"THUKHO\"  FROM \"DONVI\"  where \"MA_DONVI\" = '1'");
                foreach (DataColumn col in dv.Columns)
                    Rpt.ParamsHT.Add(col.ColumnName, dv.Rows[0][col].ToString());
            }

            /// <summary>The print dialog, opened as InPhieu opens it.</summary>
            public Form Dialog()
            {
                Form frm;
                // Both forms get the same report data, parameters and main form; MdiParent is set
                // before Show so the dialog is a child that Dispose later closes.
                if (nhap)
                    frm = new frmInBS_NHH(true) { _dataRPT = Rpt, _param = param, frmParentDM = TestSession.Main };
                else
                    frm = new frmInBS_XHH { _dataRPT = Rpt, _param = param, frmParentDM = TestSession.Main };
                frm.MdiParent = TestSession.Main;
                frm.Show();
                return frm;
            }

            public void Dispose()
            {
                // Lines are deleted first because they point to the voucher through FR_KEY; the
                // unit address goes back to NULL.
                Exec("DELETE FROM \"HDON_NX\" WHERE \"FR_KEY\" IN (SELECT \"PR_KEY\" FROM \"CTU_NXHH\" WHERE \"SO_CTU\" = 'P6-001');" +
                    "DELETE FROM \"CTU_NXHH\" WHERE \"SO_CTU\" = 'P6-001'; DELETE FROM \"DM_DTPN\" WHERE \"MA_DTPN\" = 'P6_DT';" +
                    "DELETE FROM \"DM_KHO\" WHERE \"MA_KHO\" = 'P6_K'; DELETE FROM \"DM_HHOA\" WHERE \"MA_VTU\" = 'P6_A';" +
                    "DELETE FROM \"DM_DVT\" WHERE \"MA_DVT\" = 'P6_C'; UPDATE \"DONVI\" SET \"DIACHI\" = NULL WHERE \"MA_DONVI\" = '1'");
                // Closing every MDI child leaves no dialog behind for the next test.
                foreach (Form f in TestSession.Main.MdiChildren) f.Close();
            }
        }

        /// <summary>
        /// The trailing '/' is trimmed so paths built as Bin + "/RPT/..." have one separator.
        /// </summary>
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');

        /// <summary>Runs act on the window of type T once it shows (checked every ms), then closes it.</summary>
        private static Timer WhenOpen<T>(Action<T> act, int ms = 50) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, so act can touch the form's controls
            // directly.
            Timer t = new Timer { Interval = ms };
            t.Tick += delegate
            {
                // Only a visible form counts, so one created but not yet shown is picked up on a
                // later tick.
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                // Stopped before act runs so a slow act gets no second tick on the same form.
                t.Stop();
                act(f);
                // act may already have closed the form, for example through a button that closes
                // it.
                if (!f.IsDisposed) f.Close();
            };
            t.Start();
            // The caller disposes the returned timer, which also stops it if no form ever
            // appeared.
            return t;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants; a missing name throws IndexOutOfRangeException and a wrong
            // type throws InvalidCastException.
            return (T)parent.Controls.Find(name, true)[0];
        }

        private static void Key(Control c, Keys key)
        {
            // OnKeyDown is protected, so reflection calls it to raise the KeyDown handlers without
            // a real key press; KeyPress and KeyUp do not fire.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new KeyEventArgs(key) });
        }
    }
}
