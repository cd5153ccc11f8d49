/*
 * Shows a Crystal report in a preview form and fills an Excel template when the viewer raises its
 * Excel-export event. On load, the report file named by the DataRPT object goes into the viewer
 * and the viewer's tab strip is squashed. For the two non-None TypeChungTu values, some report
 * objects are then moved or collapsed when the TEN_DONVI or DIACHI_DONVI text measures wider than
 * a limit. On export, Excel is probed and the template matching m_TypeChungTu is copied over the
 * chosen path. ExportXHH or ExportNHH then opens the copy through COM, appends header values to
 * the template's cell text, resizes the detail block to the row count, and writes the rows and a
 * rounded total. Both routines switch the thread culture to en-US and restore it in finally; on
 * failure they quit Excel and delete the copied file.
 */
using System;
using System.Data;
using System.Windows.Forms;
using IFS.Data.Report;
using IFS2008_Controls;
using IFS;
using System.Collections;
using System.Threading;
using System.Globalization;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;

namespace VTHH
{

    public partial class frmPrintPreviewVTHH: frmParent
    {
        /// <summary>
        /// Picks the template and fill routine on export; Load also relies on PhieuXuat and
        /// PhieuNhap being the consecutive values 1 and 2, since it tests the range between them.
        /// </summary>
        public enum TypeChungTu
        {
            None = 0,
            PhieuXuat = 1,
            PhieuNhap = 2
        };
        /// <summary>
        /// Must be assigned through DataRPT before the form loads, because the Load handler and
        /// XoaBoBanGhiTrang dereference it without a null check.
        /// </summary>
        private IFS.Data.Report.DataRPTIFS dataRPT = null;
        public DataRPTIFS DataRPT
        {
            set { dataRPT = value; }
        }
        /// <summary>
        /// Reset by each export routine and finally used as the offset added to rows 25, 27 and 29
        /// when the footer values are written; being a field, it is shared by both routines, so
        /// exports must not overlap.
        /// </summary>
        int numRowAdd = 0;
        /// <summary>
        /// Spare detail rows beyond the ten-row VungTrangDayDu that the export routines trim or
        /// extend; changing it shifts every footer row computed in ExportXHH and ExportNHH.
        /// </summary>
        int iSoDongThua = 20;
        /// <summary>
        /// Set by the caller before the form loads; None skips both the report-object repositioning
        /// in Load and the Excel export.
        /// </summary>
        public frmPrintPreviewVTHH.TypeChungTu m_TypeChungTu = frmPrintPreviewVTHH.TypeChungTu.None;


        /// <summary>
        /// Closes the preview when Escape is pressed
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Returning true marks Escape as handled once the form is closed; all other keys go
            // through normal processing.
            if (keyData == System.Windows.Forms.Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public frmPrintPreviewVTHH()
        {
            InitializeComponent();
            // Routes the viewer's export event to the handler that copies and fills an Excel
            // template; the handler receives the target path and a Hashtable of values.
            crystalReportViewer1.ExportToXLS_EventArgs += new ExportToXLS_EventHandler(crystalReportViewer1_ExportToXLS_EventArgs);
        }


        /// <summary>
        /// Keeps only current detail rows whose PR_KEY is greater than zero, copied into a new
        /// table by DataView.ToTable, so rows with zero, negative or null keys are dropped. If the
        /// filter cannot be evaluated, for example when there is no PR_KEY column, the unfiltered
        /// table is returned as is.
        /// </summary>
        private System.Data.DataTable XoaBoBanGhiTrang()
        {
            try
            {
                System.Data.DataView dataView1 = new System.Data.DataView(dataRPT.DataTableDetail, "PR_KEY >0", "", DataViewRowState.CurrentRows);
                return dataView1.ToTable();
            }
            catch (Exception)
            {
                return dataRPT.DataTableDetail;
            }
        }

        /// <summary>
        /// Called from the export catch blocks. Quits Excel, then releases the sheet, workbook and
        /// application COM references in that order and deletes the partly written copy. A failed
        /// delete is ignored, and the warning is shown only when Excel had been started and the
        /// file existed.
        /// </summary>
        private void CloseAppWhenErr(Excel.ApplicationClass App, Excel.Workbook WBook, Excel._Worksheet worksheet, string fileNameDelete)
        {
            bool isShowMessage = false;
            if (App != null)
            {
                // Quit runs first, while App still holds a live reference.
                App.Quit();
                CloseApp(worksheet);
                CloseApp(WBook);
                CloseApp(App);
                isShowMessage = true;
            }
            if (File.Exists(fileNameDelete))
            {
                try
                {
                    File.Delete(fileNameDelete);
                }
                catch { }
                if (isShowMessage)
                {
                    alert.showDialog(msgNotFoundExcelApp, alertStyle.Warning);
                }
            }
        }
        /// <summary>
        /// Calls ReleaseComObject until it reports a zero count, so every wrapper reference this
        /// process holds to the object is dropped; a null argument is ignored.
        /// </summary>
        private void CloseApp(object app)
        {
            if (app != null)
            {
                int i = -1;
                do
                {
                    i = System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                } while (i != 0);
            }
        }

        /// <summary>
        /// Starts a new Excel instance, opens sFileName and hands back its first workbook and first
        /// sheet through the ref parameters; Excel collections are 1-based. The culture it restores
        /// is whatever was current on entry, so when the export routines call it after switching to
        /// en-US, en-US stays in effect. If opening throws, the culture is not restored here; the
        /// callers' finally blocks do that, and App may already be set for their cleanup.
        /// </summary>
        private void OpenApp(ref Excel.ApplicationClass App, ref Excel.Workbook WBook, ref Excel._Worksheet worksheet, string sFileName)
        {
            CultureInfo oldCI = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            App = new Excel.ApplicationClass();
            App.Workbooks.Open(sFileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            WBook = App.Application.Workbooks[1];
            worksheet = (Excel._Worksheet)WBook.Sheets[1];
            System.Threading.Thread.CurrentThread.CurrentCulture = oldCI;

        }
        /// <summary>
        /// Warning shown when Excel cannot be started, or when an export fails after Excel was
        /// started.
        /// </summary>
        string msgNotFoundExcelApp = "Bạn phải cài ứng dụng Excel từ phiên bản 2000 trở lên mới thực hiện được chức năng này !";
        /// <summary>
        /// Returns true when the file exists; otherwise shows a Cancel-style alert naming the path
        /// and returns false.
        /// </summary>
        private bool CheckFileExist(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                return true;
            }

            alert.showDialog("Không tìm thấy " + fileName + " !", IFS2008_Controls.alertStyle.Cancel);
            return false;
        }
        /// <summary>
        /// Deletes any existing destFileName first, because File.Copy without overwrite throws when
        /// the target exists. Any failure, such as the target being locked by an open workbook,
        /// shows the alert and returns false, so no export is attempted.
        /// </summary>
        private bool CopyFile(string fileSource, string destFileName)
        {
            try
            {
                if (System.IO.File.Exists(destFileName))
                {
                    System.IO.File.Delete(destFileName);
                }
                System.IO.File.Copy(fileSource, destFileName);
                return true;
            }
            catch (Exception)
            {
                alert.showDialog("Nếu " + destFileName + " đang được mở bạn hãy đóng lại trước rồi mới Export !", IFS2008_Controls.alertStyle.Cancel);
                return false;
            }
        }

        /// <summary>
        /// Probes Excel, copies the template for m_TypeChungTu to filePath and fills it.
        /// htbContainAllNewValue supplies the header fields and the DINHDANGSO_* digit counts that
        /// the fill routines read.
        /// </summary>
        private void crystalReportViewer1_ExportToXLS_EventArgs(string filePath, Hashtable htbContainAllNewValue)
        {
            try
            {

                // Creating an instance and quitting it at once checks that Excel automation works
                // before any file is touched; if creation throws, the warning is shown and nothing
                // is copied.
                Excel.ApplicationClass App = new Excel.ApplicationClass();
                if (App == null)
                {
                    alert.showDialog(msgNotFoundExcelApp, alertStyle.Warning);
                    return;
                }
                App.Quit();
            }
            catch (Exception)
            {
                alert.showDialog(msgNotFoundExcelApp, alertStyle.Warning);
                return;
            }

            // Templates are looked up in the TEMPXLS folder beside the executable.
            string filePathCTU = System.Windows.Forms.Application.StartupPath + @"\TEMPXLS\";
			

            // Each case fills the file only when its template exists and the copy succeeded; None
            // or any other value does nothing.
            switch (m_TypeChungTu)
            {
                case frmPrintPreviewVTHH.TypeChungTu.PhieuXuat:
                    if (CheckFileExist(filePathCTU + @"\PHIEUXUATKHO.xls"))
                    {
                        if (CopyFile(filePathCTU + @"\PHIEUXUATKHO.xls", filePath))
                        {
                            ExportXHH(filePath, htbContainAllNewValue);
                        }
                    }
                    break;
                case frmPrintPreviewVTHH.TypeChungTu.PhieuNhap:
                    if (CheckFileExist(filePathCTU + @"\PHIEUNHAPKHO.xls"))
                    {
                        if (CopyFile(filePathCTU + @"\PHIEUNHAPKHO.xls", filePath))
                        {
                            ExportNHH(filePath, htbContainAllNewValue);
                        }
                    }
                    break;
                default:
                    break;
            }


        }

        /// <summary>
        /// Fills the copy of PHIEUXUATKHO.xls at sFileName in three stages: header cells, then the
        /// detail block resized to the row count, then the footer rows placed using numRowAdd. On
        /// success the workbook is saved and left open and visible; on failure Excel is quit and
        /// the file removed.
        /// </summary>
        void ExportXHH(string sFileName, Hashtable htbContainAllNewValue)
        {
            Excel.ApplicationClass App = null;
            Excel.Workbook WBook = null;
            Excel._Worksheet worksheet = null;
            // Cells are written under en-US so that numbers and dates reach Excel in that format;
            // the previous culture is restored afterwards.
            CultureInfo oldCI = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                OpenApp(ref App, ref WBook, ref worksheet, sFileName);
                // SETVALUECELL reads the text already in the template cell and returns it with the
                // value appended, so each header cell keeps its label; the read has to happen
                // before the cell is overwritten.
                App.Cells[2, "B"] = SETVALUECELL(worksheet, "B", 2, htbContainAllNewValue["TEN_DONVI"].ToString(), true);
                App.Cells[3, "B"] = SETVALUECELL(worksheet, "B", 3, htbContainAllNewValue["DIACHI_DONVI"].ToString(), true);
                App.Cells[4, "B"] = SETVALUECELL(worksheet, "B", 4, htbContainAllNewValue["MASO_DV_SDNS"].ToString(), true);
                // The date cell is replaced entirely rather than appended; it gets a dotted
                // placeholder when NGAYXUATNHAP is missing or cannot be converted.
                App.Cells[7, "F"] = GetFormatDate(htbContainAllNewValue["NGAYXUATNHAP"], "Ngày", "tháng", "năm");
                App.Cells[7, "L"] = SETVALUECELL(worksheet, "L", 7, htbContainAllNewValue["NO"].ToString(), true);
                App.Cells[8, "F"] = SETVALUECELL(worksheet, "F", 8, htbContainAllNewValue["SO_CTU"].ToString(), true);
                App.Cells[8, "L"] = SETVALUECELL(worksheet, "L", 8, htbContainAllNewValue["CO"].ToString(), true);
                App.Cells[9, "D"] = SETVALUECELL(worksheet, "D", 9, htbContainAllNewValue["NGUOINHANHANG"].ToString(), true);
                App.Cells[9, "G"] = SETVALUECELL(worksheet, "G", 9, htbContainAllNewValue["DIACHINGUOINHAN"].ToString(), true);
                App.Cells[10, "D"] = SETVALUECELL(worksheet, "D", 10, htbContainAllNewValue["LIDO"].ToString(), true);
                App.Cells[11, "B"] = SETVALUECELL(worksheet, "B", 11, htbContainAllNewValue["TENKHOXUAT"].ToString(), true);
                App.Cells[11, "G"] = SETVALUECELL(worksheet, "G", 11, htbContainAllNewValue["DIADIEMNHAP"].ToString(), true);
                //THÔNG TIN CHI TIẾT
                int iStartRow = 15;
                int ThuTu = 1;
                numRowAdd = 0;
                // Detail rows start at row 15; VungTrangDayDu plus iSoDongThua gives 30, the count
                // the three branches below compare against.
                int VungTrangDayDu = 10;
                decimal TONGTIEN = new decimal(0);
                System.Data.DataTable dataTable1 = XoaBoBanGhiTrang();
                // More than 30 rows: count - 31 copies of row 45 are inserted at that row. For
                // example, with 40 rows, 9 rows are inserted and numRowAdd becomes 29, then 30
                // after the increment below, which puts the total at row 55, directly under the
                // last detail row 54.
                if (dataTable1.Rows.Count > VungTrangDayDu + iSoDongThua)
                {
                    numRowAdd = dataTable1.Rows.Count - (VungTrangDayDu + iSoDongThua + 1);
                    INSERTROWEXCEL(worksheet, iStartRow + VungTrangDayDu + iSoDongThua, numRowAdd);
                    numRowAdd = numRowAdd + iSoDongThua;
                }
                else if (dataTable1.Rows.Count > VungTrangDayDu)
                {
                    // 11 to 30 rows: 31 - count rows are deleted, starting just below the last
                    // detail row. For example, with 15 rows, 16 rows are deleted from row 30 and
                    // numRowAdd ends at 4, then 5, so the total goes to row 30, right after detail
                    // row 29.
                    numRowAdd = iSoDongThua + VungTrangDayDu - dataTable1.Rows.Count;
                    DELETE_ROWEXCEL(worksheet, dataTable1.Rows.Count + iStartRow, numRowAdd + 1);
                    numRowAdd = iSoDongThua - numRowAdd - 1;
                }
                else
                {
                    // Ten rows or fewer: 20 rows are deleted from count + 16 and the offset
                    // becomes 1, so the total lands at row 26 whatever the count. With 5 rows,
                    // rows 21 to 40 are deleted and rows 20 to 25 are left without data.
                    numRowAdd = iSoDongThua;
                    DELETE_ROWEXCEL(worksheet, dataTable1.Rows.Count + 1 + iStartRow, numRowAdd);
                    numRowAdd = 0;
                }
                // Writes one sheet row per detail row, starting at row 15; the loop stops at the
                // first row whose PR_KEY is null or blank.
                foreach (DataRow dataRow1 in dataTable1.Rows)
                {
                    if (dataRow1["PR_KEY"] == System.DBNull.Value || dataRow1["PR_KEY"] == null || dataRow1["PR_KEY"].ToString().Trim() == "")
                    {
                        break;
                    }
                    // If one row fails, for example on a value that will not convert, the error is
                    // swallowed and the rest of that row stays unwritten, but the row position
                    // still advances, so later rows stay aligned.
                    try
                    {
                        // Rows with PR_KEY -1 are written without a sequence number and do not
                        // advance ThuTu.
                        if (dataRow1["PR_KEY"].ToString() != "-1")
                        {
                            App.Cells[iStartRow, "B"] = ThuTu;
                            ThuTu++;
                        }
                        App.Cells[iStartRow, "C"] = dataRow1["TEN_VTU"].ToString();
                        App.Cells[iStartRow, "E"] = dataRow1["MA_VTU"].ToString();
                        App.Cells[iStartRow, "F"] = dataRow1["A"].ToString();

                        // Quantity, unit price and amount are written only when GIA_VON holds a
                        // non-empty value other than the literal "0"; otherwise columns G, K and M
                        // keep the template's content and nothing is added to the total.
                        if (dataRow1["GIA_VON"] != null && dataRow1["GIA_VON"] != System.DBNull.Value && dataRow1["GIA_VON"].ToString().Trim() != "" && dataRow1["GIA_VON"].ToString().Trim() != "0")
                        {//có số lượng

                            // Each value is converted with ToDecimal, using the digit count stored
                            // under the matching DINHDANGSO_* key; if that entry is missing or not
                            // a number, the exception ends this row's writes through the catch
                            // below.
                            decimal SoLuongXuat = dataRow1["SO_LUONG"].ToString().ToDecimal((short.Parse(htbContainAllNewValue["DINHDANGSO_SOLUONG"].ToString())));
                            decimal ThanhTien = dataRow1["GIA_VON"].ToString().ToDecimal((short.Parse(htbContainAllNewValue["DINHDANGSO_THANHTIEN"].ToString())));
                            decimal DonGia = dataRow1["DGIA_VON"].ToString().ToDecimal((short.Parse(htbContainAllNewValue["DINHDANGSO_DONGIA"].ToString())));
                            App.Cells[iStartRow, "G"] = SoLuongXuat;
                            // The total sums the converted GIA_VON amounts, not quantity times
                            // unit price.
                            TONGTIEN += ThanhTien;
                            App.Cells[iStartRow, "K"] = DonGia;
                            App.Cells[iStartRow, "M"] = ThanhTien;
                        }

                    }
                    catch (Exception)
                    { }

                    iStartRow = iStartRow + 1;
                }
                // Rounded to the DINHDANGSO_THANHTIEN digit count only when positive, so a zero
                // total never parses that key.
                if (TONGTIEN > 0)
                {
                    TONGTIEN = decimal.Round(TONGTIEN, (short.Parse(htbContainAllNewValue["DINHDANGSO_THANHTIEN"].ToString())));
                }
                // After the increment, 25 + numRowAdd is the row directly below the detail block
                // (15 + row count, or 26 for ten rows or fewer); the next two footer rows follow
                // two and four rows lower.
                numRowAdd++;//================DÒNG TỔNG TIỀN==========================================
                App.Cells[25 + numRowAdd, "M"] = TONGTIEN;
                string sBangChu = "";
                // The string returned by Dichso.dichso is appended to the template text in column
                // B; sBangChu is passed only because the call takes it by ref.
                App.Cells[27 + numRowAdd, "B"] = SETVALUECELL(worksheet, "B", 27 + numRowAdd, Dichso.dichso(ref sBangChu, TONGTIEN), true);

                App.Cells[29 + numRowAdd, "B"] = SETVALUECELL(worksheet, "B", 29 + numRowAdd, htbContainAllNewValue["SOCHUNGTUKEMTHEO"].ToString(), true);
                // Excel is made visible and the workbook saved, leaving the instance running with
                // the filled file open.
                App.Visible = true;
                WBook.Save();
                System.Threading.Thread.CurrentThread.CurrentCulture = oldCI;
            }
            catch (Exception)
            {
                // Any exception from opening onward ends the export: Excel is quit and the copied
                // file deleted.
                CloseAppWhenErr(App, WBook, worksheet, sFileName);
            }
            finally
            {
                // Restores the caller's culture whether or not the fill succeeded.
                System.Threading.Thread.CurrentThread.CurrentCulture = oldCI;
            }
        }
        /// <summary>
        /// Fills PHIEUNHAPKHO.xls with the same detail layout and row arithmetic as ExportXHH. It
        /// differs in the header cells of rows 10 and 11 and in how the detail amounts are taken:
        /// TIEN_HANG gates and supplies the amount, and the unit price is derived from DON_GIA1 and
        /// TYGIA_NTE.
        /// </summary>
        void ExportNHH(string sFileName, Hashtable htbContainAllNewValue)
        {
            Excel.ApplicationClass App = null;
            Excel.Workbook WBook = null;
            Excel._Worksheet worksheet = null;
            CultureInfo oldCI = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                OpenApp(ref App, ref WBook, ref worksheet, sFileName);
                App.Cells[2, "B"] = SETVALUECELL(worksheet, "B", 2, htbContainAllNewValue["TEN_DONVI"].ToString(), true);
                App.Cells[3, "B"] = SETVALUECELL(worksheet, "B", 3, htbContainAllNewValue["DIACHI_DONVI"].ToString(), true);
                App.Cells[4, "B"] = SETVALUECELL(worksheet, "B", 4, htbContainAllNewValue["MASO_DV_SDNS"].ToString(), true);
                App.Cells[7, "F"] = GetFormatDate(htbContainAllNewValue["NGAYXUATNHAP"], "Ngày", "tháng", "năm");
                App.Cells[7, "L"] = SETVALUECELL(worksheet, "L", 7, htbContainAllNewValue["NO"].ToString(), true);
                App.Cells[8, "F"] = SETVALUECELL(worksheet, "F", 8, htbContainAllNewValue["SO_CTU"].ToString(), true);
                App.Cells[8, "L"] = SETVALUECELL(worksheet, "L", 8, htbContainAllNewValue["CO"].ToString(), true);
                App.Cells[9, "D"] = SETVALUECELL(worksheet, "D", 9, htbContainAllNewValue["NGUOINHANHANG"].ToString(), true);
                App.Cells[10, "C"] = SETVALUECELL(worksheet, "C", 10, htbContainAllNewValue["THEO"].ToString(), true);
                App.Cells[10, "D"] = SETVALUECELL(worksheet, "D", 10, htbContainAllNewValue["THEOSO"].ToString(), true);
                // THEONGAY is formatted with a lowercase first label, unlike the row 7 date.
                App.Cells[10, "E"] = GetFormatDate(htbContainAllNewValue["THEONGAY"], "ngày", "tháng", "năm");
                App.Cells[10, "J"] = SETVALUECELL(worksheet, "J", 10, htbContainAllNewValue["THEOCUA"].ToString(), true);
                App.Cells[11, "D"] = SETVALUECELL(worksheet, "D", 11, htbContainAllNewValue["TENKHONHAP"].ToString(), true);
                App.Cells[11, "G"] = SETVALUECELL(worksheet, "G", 11, htbContainAllNewValue["DIADIEMNHAP"].ToString(), true);
                //THÔN TIN CHI TIẾT
                int iStartRow = 15;
                int ThuTu = 1;
                numRowAdd = 0;
                int VungTrangDayDu = 10;
                decimal TONGTIEN = new decimal(0);
                System.Data.DataTable dataTable1 = XoaBoBanGhiTrang();
                // The three branches resize the detail block exactly as in ExportXHH; the worked
                // row numbers there apply unchanged.
                if (dataTable1.Rows.Count > VungTrangDayDu + iSoDongThua)
                {
                    numRowAdd = dataTable1.Rows.Count - (VungTrangDayDu + iSoDongThua + 1);
                    INSERTROWEXCEL(worksheet, iStartRow + VungTrangDayDu + iSoDongThua, numRowAdd);
                    numRowAdd = numRowAdd + iSoDongThua;
                }
                else if (dataTable1.Rows.Count > VungTrangDayDu)
                {
                    numRowAdd = iSoDongThua + VungTrangDayDu - dataTable1.Rows.Count;
                    DELETE_ROWEXCEL(worksheet, dataTable1.Rows.Count + iStartRow, numRowAdd + 1);
                    numRowAdd = iSoDongThua - numRowAdd - 1;
                }
                else
                {
                    numRowAdd = iSoDongThua;
                    DELETE_ROWEXCEL(worksheet, dataTable1.Rows.Count + 1 + iStartRow, numRowAdd);
                    numRowAdd = 0;
                }
                foreach (DataRow dataRow1 in dataTable1.Rows)
                {
                    if (dataRow1["PR_KEY"] == System.DBNull.Value || dataRow1["PR_KEY"] == null || dataRow1["PR_KEY"].ToString().Trim() == "")
                    {
                        break;
                    }
                    try
                    {
                        if (dataRow1["PR_KEY"].ToString() != "-1")
                        {
                            App.Cells[iStartRow, "B"] = ThuTu;
                            ThuTu++;
                        }
                        App.Cells[iStartRow, "C"] = dataRow1["TEN_VTU"].ToString();
                        App.Cells[iStartRow, "E"] = dataRow1["MA_VTU"].ToString();
                        App.Cells[iStartRow, "F"] = dataRow1["A"].ToString();

                        // Only rows with a non-empty TIEN_HANG other than the literal "0" get
                        // quantity, unit price and amount.
                        if (dataRow1["TIEN_HANG"] != null && dataRow1["TIEN_HANG"] != System.DBNull.Value && dataRow1["TIEN_HANG"].ToString().Trim() != "" && dataRow1["TIEN_HANG"].ToString().Trim() != "0")
                        { //có số lượng
                            decimal SoLuongNhap = dataRow1["SO_LUONG"].ToString().ToDecimal(short.Parse(htbContainAllNewValue["DINHDANGSO_SOLUONG"].ToString()));
                            // A zero quantity is shown as 1 in column G; the value is not used in
                            // any calculation.
                            if (SoLuongNhap == 0)
                            {
                                SoLuongNhap = 1;
                            }
                            decimal ThanhTien = dataRow1["TIEN_HANG"].ToString().ToDecimal((short.Parse(htbContainAllNewValue["DINHDANGSO_THANHTIEN"].ToString())));
                            decimal DonGiaNte = 0;

                            App.Cells[iStartRow, "G"] = SoLuongNhap;
                            // The unit price is DON_GIA1, converted with the parameterless
                            // ToDecimal, times TYGIA_NTE, then rounded to DINHDANGSO_DONGIA
                            // places. For example, 2.5 at a rate of 23000 gives 57500, which
                            // rounding to 0 places leaves unchanged.
                            DonGiaNte = dataRow1["DON_GIA1"].ToString().ToDecimal() * System.Convert.ToDecimal(htbContainAllNewValue["TYGIA_NTE"]);
                            // As in ExportXHH, the total adds the stored TIEN_HANG amounts, not
                            // the recomputed unit price times quantity.
                            TONGTIEN += ThanhTien;
                            App.Cells[iStartRow, "K"] = decimal.Round(DonGiaNte, (short.Parse(htbContainAllNewValue["DINHDANGSO_DONGIA"].ToString())));
                            App.Cells[iStartRow, "M"] = ThanhTien;
                        }
                    }
                    catch (Exception)
                    { }
                    iStartRow = iStartRow + 1;
                }
                if (TONGTIEN > 0)
                {
                    TONGTIEN = decimal.Round(TONGTIEN, (short.Parse(htbContainAllNewValue["DINHDANGSO_THANHTIEN"].ToString())));
                }
                numRowAdd++;//================DÒNG TỔNG TIỀN==========================================
                App.Cells[25 + numRowAdd, "M"] = TONGTIEN;
                string sBangChu = "";
                App.Cells[27 + numRowAdd, "B"] = SETVALUECELL(worksheet, "B", 27 + numRowAdd, Dichso.dichso(ref sBangChu, TONGTIEN), true);
                App.Cells[29 + numRowAdd, "B"] = SETVALUECELL(worksheet, "B", 29 + numRowAdd, htbContainAllNewValue["SOCHUNGTUKEMTHEO"].ToString(), true);
                App.Visible = true;
                WBook.Save();
                System.Threading.Thread.CurrentThread.CurrentCulture = oldCI;
            }
            catch (Exception)
            {
                CloseAppWhenErr(App, WBook, worksheet, sFileName);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = oldCI;
            }
        }
        /// <summary>
        /// Xóa từ dòng iStart xóa numRowDel dòng
        /// </summary>
        /// <param name="iStart">chỉ số của dòng muốn xóa</param>
        private void DELETE_ROWEXCEL(Excel._Worksheet worksheet, int iStart, int numRowDel)
        {
            // Deletes the same row index numRowDel times: each whole-row deletion moves the rows
            // below it up, so row iStart holds the next original row on the next pass. For
            // example, iStart 30 with 16 passes removes original rows 30 to 45. A failed pass is
            // skipped silently and the loop continues.
            for (int i = 0; i < numRowDel; i++)
            {
                try
                {
                    Excel.Range range = (Excel.Range)worksheet.Rows[iStart, Type.Missing];
                    range.Select();
                    range.Delete(Excel.XlDirection.xlUp);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// chèn number dòng tại vị trí dòng iStart
        /// </summary>
        /// <param name="iStart">chỉ số của dòng muốn chèn</param> 
        private void INSERTROWEXCEL(Excel._Worksheet worksheet, int iStart, int number)
        {
            // Each pass inserts a blank whole row at iStart, pushing the existing rows down. It
            // then copies the row now at iStart + 1, which is the one that was at iStart, into the
            // new row, so the new row carries that row's content and formatting. Repeating at the
            // same index stacks number copies above the original row; failed passes are skipped.
            for (int i = 0; i < number; i++)
            {
                try
                {
                    Excel.Range range = (Excel.Range)worksheet.Rows[iStart, Type.Missing];
                    range.Select();
                    range.Insert(Excel.XlDirection.xlUp);
                    (worksheet.Rows[iStart + 1, Type.Missing] as Excel.Range).Copy(worksheet.Rows[iStart, Type.Missing] as Excel.Range);
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// Trả về 1 chuỗi
        /// VD: 1/1/1970
        /// </summary>
        string GetFormatDate(object dt)
        {
            #region Set ngay thang, nam mac dinh

            // Null, DBNull or any value Convert.ToDateTime rejects falls through to the default
            // below, and a real value equal to that default also yields an empty string, since the
            // default serves as the no-date marker. Otherwise the result has a leading space and
            // an unpadded day/month/year.
            if (dt == null)
            {
                return "";
            }
            DateTime date = new DateTime(1970, 1, 1, 0, 0, 0);
            try
            {
                date = System.Convert.ToDateTime(dt);
            }
            catch
            {

            }
            if (date.Day == 1 && date.Month == 1 && date.Year == 1970)
            {
                return "";
            }

            #endregion

            return " " + date.Day + "/" + date.Month + "/" + date.Year;
        }
        /// <summary>
        /// Trả về 1 chuỗi
        /// VD: Ngày 1 tháng 1 năm 1970
        /// </summary>
        string GetFormatDate(object dt, string ngay, string thang, string nam)
        {
            #region Set ngay thang, nam mac dinh

            // Same rules as the overload above, but the empty case yields the three labels each
            // followed by dots, leaving a line to fill by hand; a valid date yields label, day,
            // label, month, label and year, separated by spaces.
            if (dt == null)
            {
                return ngay + "......" + thang + "......" + nam + ".......";
            }
            DateTime date = new DateTime(1970, 1, 1, 0, 0, 0);
            try
            {
                date = System.Convert.ToDateTime(dt);
            }
            catch
            {

            }
            if (date.Day == 1 && date.Month == 1 && date.Year == 1970)
            {
                return ngay + "......" + thang + "......" + nam + ".......";
            }

            #endregion

            return ngay + " " + date.Day + " " + thang + " " + date.Month + " " + nam + " " + date.Year;
        }
        /// <summary>
        /// replace giá trị
        /// </summary>
        string SETVALUECELL(Excel._Worksheet worksheet, string columNAME, int rowIndex, string newValue, bool isAddOldValue)
        {
            // Builds new cell content without writing it. With isAddOldValue the result is the
            // cell's displayed Text, as formatted by Excel and trimmed, plus a space and newValue;
            // otherwise it is a space and newValue. Any COM error yields an empty string, which
            // the callers then write into the cell.
            string s = "";
            try
            {
                Excel.Range range = (Excel.Range)worksheet.Cells[rowIndex, columNAME];

                if (isAddOldValue)
                {
                    s = range.Text.ToString().Trim() + " " + newValue;
                }
                else
                {
                    s = " " + newValue;
                }
            }
            catch (Exception)
            {
            }

            return s;
        }
        string SETVALUECELLByReplace(Excel._Worksheet worksheet, string columNAME, int rowIndex, string newValue, string FindKiTu)
        {
            // Returns the cell's displayed text with every occurrence of FindKiTu replaced by
            // newValue, without writing it back; any error gives an empty string, including a null
            // or empty FindKiTu, which string.Replace rejects.
            string s = "";
            try
            {
                Excel.Range range = (Excel.Range)worksheet.Cells[rowIndex, columNAME];
                s = range.Text.ToString().Trim().Replace(FindKiTu, newValue);
            }
            catch (Exception)
            {
            }

            return s;
        }
        private void frmPrintPreviewVTHH_Load(object sender, EventArgs e)
        {
            // The report path is StartupPath joined to FileNameRPT by plain concatenation; if
            // LoadFile returns false, the cursor is reset and the form closes.
            this.Cursor = Cursors.WaitCursor;

            if (!dataRPT.LoadFile(System.Windows.Forms.Application.StartupPath + dataRPT.FileNameRPT, crystalReportViewer1))
            {
                this.Cursor = Cursors.Default;
                this.Close();
                return;
            }
            #region Neu code ve de lay truc tiep trong man hinh Preview thi se bo vao day......
            // Finds the viewer's PageView child by type name, ignoring case, and shrinks the tab
            // headers of its inner TabControl to one pixel high as fixed-size buttons, so the tab
            // strip above the page barely shows. The PageView's Controls[0] must be that
            // TabControl, or the cast throws.
            foreach (Control Cnt in crystalReportViewer1.Controls)
            {
                if (string.Compare(Cnt.GetType().Name, "PageView", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    TabControl tc = (TabControl)((CrystalDecisions.Windows.Forms.PageView)Cnt).Controls[0];
                    tc.ItemSize = new System.Drawing.Size(0, 1);
                    tc.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
                    tc.Appearance = System.Windows.Forms.TabAppearance.Buttons;
                }
            }
            // The viewer stays hidden, as set in the designer, until the report has loaded and the
            // tabs are adjusted.
            crystalReportViewer1.Visible = true;
            this.Cursor = Cursors.Default;
            #endregion

            if (m_TypeChungTu >= frmPrintPreviewVTHH.TypeChungTu.PhieuXuat && m_TypeChungTu <= frmPrintPreviewVTHH.TypeChungTu.PhieuNhap)
            {
                #region ĐỔI VỊ TRÍ BÁO CÁO

                // Both keys are seeded with empty strings, so the ToString calls below do not hit
                // null if GetValueCurrent leaves them unset; the viewer gets the table through the
                // ref parameter.
                Hashtable htbContainAllValue = new Hashtable();
                {
                    htbContainAllValue.Add("TEN_DONVI", "");
                    htbContainAllValue.Add("DIACHI_DONVI", "");
                }
                crystalReportViewer1.GetValueCurrent(ref htbContainAllValue);

                System.Collections.ArrayList arrObjectName = new System.Collections.ArrayList();
                arrObjectName.Add("txtBANHANH1");
                arrObjectName.Add("txtBANHANH2");
                arrObjectName.Add("txtNGAYBANHANH");

                // 334 is the width limit passed in; the callee replaces it with 293 when the
                // object's font is 12 point.
                ChangeLocationObject((((CrystalDecisions.Windows.Forms.CrystalReportViewer)crystalReportViewer1).ReportSource) as CrystalDecisions.CrystalReports.Engine.ReportDocument, "TENDONVI1", htbContainAllValue["TEN_DONVI"].ToString().Trim(), 334, arrObjectName,150);
                arrObjectName.Clear();
                arrObjectName.Add("masodvsdns");
                // Runs the same width test on the diachidonvi object; when the text overflows,
                // masodvsdns moves down 150 for each line counted.
                ChangeLocationObjectDIACHI_DONVI((((CrystalDecisions.Windows.Forms.CrystalReportViewer)crystalReportViewer1).ReportSource) as CrystalDecisions.CrystalReports.Engine.ReportDocument, "diachidonvi", htbContainAllValue["DIACHI_DONVI"].ToString().Trim(), 334, arrObjectName,150);
                #endregion
            }
        }
        /// <summary>
        /// Measures CurrentValue in the font of the TextObject named NameOfmainObj. If it is wider
        /// than maxlength, the method counts the lines it needs, rounded up and capped at 3, and
        /// moves every object listed in arrObjectName down by buocnhay per counted line. For
        /// example, a width of 700 against 334 gives 2 with a remainder, so 3 lines and a 450
        /// shift; a width of 500 gives 2 lines and a 300 shift. Text that fits, or a missing main
        /// object, moves nothing.
        /// </summary>
        void ChangeLocationObjectDIACHI_DONVI(CrystalDecisions.CrystalReports.Engine.ReportDocument m_doc, string NameOfmainObj, string CurrentValue, int maxlength, System.Collections.ArrayList arrObjectName, int buocnhay)
        {
            bool isSmallMaxLength = false;
            int DongHienTai = 0;
            foreach (CrystalDecisions.CrystalReports.Engine.ReportObject rptObj in m_doc.ReportDefinition.ReportObjects)
            {

                if (rptObj.Name == NameOfmainObj)
                {
                    // The named object must be a TextObject, or the cast throws; only the first
                    // object with that name is measured, because the loop breaks after it.
                    System.Drawing.Font ft = ((CrystalDecisions.CrystalReports.Engine.TextObject)rptObj).Font;
                    System.Drawing.Size sz = System.Windows.Forms.TextRenderer.MeasureText(CurrentValue.Trim(), ft);
                    double Width = sz.Width;
                    // A 12-point font lowers the limit to 293 whatever maxlength was passed in.
                    if (ft.Size == 12)
                    {
                        maxlength = 293;
                    }
                    if (Width > maxlength)
                    {
                        DongHienTai = (int)(Width / maxlength);
                        if (Width % maxlength > 0)
                        {
                            DongHienTai++;
                        }
                        if (DongHienTai > 3)
                        {
                            DongHienTai = 3;
                        }
                        isSmallMaxLength = true;
                    }

                    break;
                }
            }
            if (isSmallMaxLength)
            {
                foreach (CrystalDecisions.CrystalReports.Engine.ReportObject rptObj in m_doc.ReportDefinition.ReportObjects)
                {

                    if (arrObjectName.Contains(rptObj.Name))
                    {
                        // The step is applied once per counted line, for DongHienTai times
                        // buocnhay in total.
                        for (int i = 0; i < DongHienTai; i++)
                        {
                            rptObj.Top = rptObj.Top + buocnhay;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Applies the same width test to the FieldObject named NameOfmainObj, but sets fixed
        /// positions by name instead of shifting by a step. When the text is too wide, txtBANHANH1
        /// goes to Top 370, txtBANHANH2 collapses to height 1 and txtNGAYBANHANH goes to Top 0,
        /// each only if listed in arrObjectName. When it fits, only txtBANHANH1 collapses to height
        /// 1.
        /// </summary>
        void ChangeLocationObject(CrystalDecisions.CrystalReports.Engine.ReportDocument m_doc, string NameOfmainObj, string CurrentValue, int maxlength, System.Collections.ArrayList arrObjectName,int buocnhay)
        {
            bool isSmallMaxLength = false;
            foreach (CrystalDecisions.CrystalReports.Engine.ReportObject rptObj in m_doc.ReportDefinition.ReportObjects)
            {

                if (rptObj.Name == NameOfmainObj)
                {
                    // Here the named object must be a FieldObject for the cast to succeed.
                    System.Drawing.Font ft = ((CrystalDecisions.CrystalReports.Engine.FieldObject)rptObj).Font;
                    System.Drawing.Size sz = System.Windows.Forms.TextRenderer.MeasureText(CurrentValue.Trim(), ft);
                    double Width = sz.Width;
                    if (ft.Size == 12)
                    {
                        maxlength = 293;
                    }
                    if (Width > maxlength)
                    {
                        isSmallMaxLength = true;
                    }

                    break;
                }
            }
            if (isSmallMaxLength)
            {
                foreach (CrystalDecisions.CrystalReports.Engine.ReportObject rptObj in m_doc.ReportDefinition.ReportObjects)
                {

                    if (arrObjectName.Contains(rptObj.Name))
                    {
                        if (rptObj.Name == "txtBANHANH1")
                        {
                            rptObj.Top =370;
                        }
                        else if (rptObj.Name == "txtBANHANH2")
                        {
                            rptObj.Height = 1;
                        }
                        else if (rptObj.Name == "txtNGAYBANHANH")
                        {
                            rptObj.Top = 0;
                        }
                    }
                }
            }
            else
            {
                foreach (CrystalDecisions.CrystalReports.Engine.ReportObject rptObj in m_doc.ReportDefinition.ReportObjects)
                {
                    foreach (string ObjName in arrObjectName)
                    {
                        if (rptObj.Name == ObjName)
                        {
                            if (ObjName == "txtBANHANH1")
                            {
                                rptObj.Height = 1;
                                // The break leaves the name loop once txtBANHANH1 is handled;
                                // other listed names are not changed in this branch.
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
