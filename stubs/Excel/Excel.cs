// Stand-in for Microsoft Excel's automation library (Microsoft.Office.Interop.Excel): Excel is a host
// program and is not rebuilt. Workbooks are opened, changed and saved as .xls files through NPOI.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlDirection
    {
        xlDown = -4121,
        xlToLeft = -4159,
        xlToRight = -4161,
        xlUp = -4162
    }

    public class ApplicationClass
    {
        public Workbooks Workbooks { get; private set; } = new Workbooks();
        public ApplicationClass Application { get { return this; } }
        public bool Visible { get; set; }

        /// <summary>The cells of the active sheet of the last opened workbook.</summary>
        public Range Cells
        {
            get
            {
                HSSFWorkbook book = Workbooks.Open_[Workbooks.Open_.Count - 1].Book;
                return new Range(book.GetSheetAt(book.ActiveSheetIndex), 0, 0, false);
            }
        }

        /// <summary>Closes every workbook without saving.</summary>
        public void Quit()
        {
            Workbooks = new Workbooks();
        }
    }

    public class Workbooks
    {
        internal readonly List<Workbook> Open_ = new List<Workbook>();

        public Workbook this[int index] { get { return Open_[index - 1]; } }

        /// <summary>Opens an .xls file; the other arguments (format, password ...) are not used.</summary>
        public Workbook Open(string Filename, params object[] options)
        {
            Workbook wb = new Workbook(Filename);
            Open_.Add(wb);
            return wb;
        }
    }

    public class Workbook
    {
        private readonly string path;
        internal readonly HSSFWorkbook Book;

        internal Workbook(string path)
        {
            this.path = path;
            using (FileStream fs = File.OpenRead(path))
                Book = new HSSFWorkbook(fs);
            Sheets = new Sheets(Book);
        }

        public Sheets Sheets { get; private set; }

        public void Save()
        {
            using (FileStream fs = new FileStream(path, FileMode.Create))
                Book.Write(fs);
        }
    }

    public class Sheets
    {
        private readonly HSSFWorkbook book;

        internal Sheets(HSSFWorkbook book) { this.book = book; }

        public _Worksheet this[int index] { get { return new _Worksheet(book.GetSheetAt(index - 1)); } }
    }

    public class _Worksheet
    {
        private readonly ISheet sheet;

        internal _Worksheet(ISheet sheet) { this.sheet = sheet; }

        public Range Cells { get { return new Range(sheet, 0, 0, false); } }
        public Range Rows { get { return new Range(sheet, 0, 0, true); } }
    }

    /// <summary>A cell, a whole row, or all the cells or rows of a sheet (row and column from 1; 0 = all).</summary>
    public class Range
    {
        private readonly ISheet sheet;
        private readonly int row, col;
        private readonly bool rows;

        internal Range(ISheet sheet, int row, int col, bool rows)
        {
            this.sheet = sheet;
            this.row = row;
            this.col = col;
            this.rows = rows;
        }

        /// <summary>Cells[row, column] is a cell (the column a number or letters such as "B");
        /// Rows[row, Missing] is a whole row. Setting it sets the cell's value.</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get { return new Range(sheet, Convert.ToInt32(RowIndex), rows ? 0 : Column(ColumnIndex), false); }
            set { SetValue(Cell(sheet, Convert.ToInt32(RowIndex), Column(ColumnIndex)), value); }
        }

        /// <summary>The cell's value as shown.</summary>
        public string Text
        {
            get
            {
                IRow r = sheet.GetRow(row - 1);
                ICell c = r == null ? null : r.GetCell(col - 1);
                return c == null ? "" : new DataFormatter().FormatCellValue(c);
            }
        }

        /// <summary>Selecting changes nothing in the saved file.</summary>
        public void Select()
        {
        }

        /// <summary>Deletes the row; the rows below move up one.</summary>
        public void Delete(object Shift)
        {
            int r = row - 1;
            for (int i = sheet.NumMergedRegions - 1; i >= 0; i--)
                if (sheet.GetMergedRegion(i).FirstRow == r && sheet.GetMergedRegion(i).LastRow == r)
                    sheet.RemoveMergedRegion(i);
            IRow old = sheet.GetRow(r);
            if (old != null) sheet.RemoveRow(old);
            if (r < sheet.LastRowNum) sheet.ShiftRows(r + 1, sheet.LastRowNum, -1);
        }

        /// <summary>Inserts an empty row here; this row and those below move down one.</summary>
        public void Insert(object Shift)
        {
            if (row - 1 <= sheet.LastRowNum) sheet.ShiftRows(row - 1, sheet.LastRowNum, 1);
        }

        /// <summary>Copies the row (values, formats, height, one-row merges) onto the destination row.
        /// Formulas are copied as written.</summary>
        public void Copy(object Destination)
        {
            Range dest = (Range)Destination;
            IRow src = sheet.GetRow(row - 1), old = dest.sheet.GetRow(dest.row - 1);
            if (old != null) dest.sheet.RemoveRow(old);
            if (src == null) return;
            IRow dst = dest.sheet.CreateRow(dest.row - 1);
            dst.Height = src.Height;
            if (src.RowStyle != null) dst.RowStyle = src.RowStyle;
            foreach (ICell c in src.Cells)
            {
                ICell n = dst.CreateCell(c.ColumnIndex);
                n.CellStyle = c.CellStyle;
                switch (c.CellType)
                {
                    case CellType.Numeric: n.SetCellValue(c.NumericCellValue); break;
                    case CellType.String: n.SetCellValue(c.RichStringCellValue); break;
                    case CellType.Boolean: n.SetCellValue(c.BooleanCellValue); break;
                    case CellType.Formula: n.SetCellFormula(c.CellFormula); break;
                }
            }
            for (int i = sheet.NumMergedRegions - 1; i >= 0; i--)
            {
                CellRangeAddress m = sheet.GetMergedRegion(i);
                if (m.FirstRow == row - 1 && m.LastRow == row - 1)
                    dest.sheet.AddMergedRegion(new CellRangeAddress(dest.row - 1, dest.row - 1, m.FirstColumn, m.LastColumn));
            }
        }

        private static int Column(object column)
        {
            string s = column as string;
            if (s == null) return Convert.ToInt32(column);
            int n = 0;
            foreach (char ch in s.ToUpperInvariant()) n = n * 26 + ch - 'A' + 1;
            return n;
        }

        private static ICell Cell(ISheet sheet, int row, int col)
        {
            IRow r = sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1);
            return r.GetCell(col - 1) ?? r.CreateCell(col - 1);
        }

        private static void SetValue(ICell cell, object value)
        {
            if (value == null || value is DBNull) cell.SetCellType(CellType.Blank);
            else if (value is string) cell.SetCellValue((string)value);
            else if (value is DateTime) cell.SetCellValue((DateTime)value);
            else if (value is bool) cell.SetCellValue((bool)value);
            else cell.SetCellValue(Convert.ToDouble(value));
        }
    }
}
