// Stands in for Microsoft Excel and its interop assembly, which cannot run here: only the members
// that MyExcel calls, with the workbook work handed on to ClosedXML.
using System.Collections.Generic;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlCellType { xlCellTypeLastCell = 11 }

    public enum XlPasteType { xlPasteFormulas = -4123 }

    public enum XlPasteSpecialOperation { xlPasteSpecialOperationNone = -4142 }

    public class Application
    {
        public bool Visible { get; set; }

        public Workbooks Workbooks { get; } = new Workbooks();

        // Closes every open workbook; what was not saved is lost.
        public void Quit()
        {
            foreach (Workbook book in Workbooks.Opened)
                book.Book.Dispose();
        }
    }

    public class Workbooks
    {
        internal readonly List<Workbook> Opened = new List<Workbook>();

        public Workbook Open(string Filename)
        {
            Workbook book = new Workbook { Book = new XLWorkbook(Filename) };
            Opened.Add(book);
            return book;
        }
    }

    public class Workbook
    {
        internal XLWorkbook Book;

        public bool Saved { get; set; }

        public Sheets Sheets => new Sheets { Book = Book };

        public void Save() => Book.Save();
    }

    public class Sheets
    {
        internal XLWorkbook Book;

        // 1-based, as in Excel.
        public object this[int Index] => new Worksheet { Sheet = Book.Worksheet(Index) };
    }

    public class Worksheet
    {
        internal IXLWorksheet Sheet;

        public Range Cells => new Range { Cells = Sheet.AsRange() };

        public Range get_Range(object Cell1, object Cell2) => new Range { Cells = Sheet.Range(Cell1 + ":" + Cell2) };
    }

    public class Range
    {
        // What Copy put on the clipboard, for the next PasteSpecial.
        private static IXLRange clipboard;

        internal IXLRange Cells;

        public int Row => Cells.FirstRow().RowNumber();

        public object this[int RowIndex, int ColumnIndex]
        {
            set => Cells.Cell(RowIndex, ColumnIndex).Value = XLCellValue.FromObject(value);
        }

        // The cell where the last used row and the last used column meet; A1 on an empty sheet.
        public Range SpecialCells(XlCellType Type, object Value)
        {
            IXLCell last = Cells.Worksheet.LastCellUsed() ?? Cells.Worksheet.Cell(1, 1);
            return new Range { Cells = last.AsRange() };
        }

        public void Copy(object Destination) => clipboard = Cells;

        // Formulas move by their relative references; a cell without one pastes its value.
        public void PasteSpecial(XlPasteType Paste, XlPasteSpecialOperation Operation, object SkipBlanks, object Transpose)
        {
            for (int row = 1; row <= clipboard.RowCount(); row++)
                for (int column = 1; column <= clipboard.ColumnCount(); column++)
                {
                    IXLCell from = clipboard.Cell(row, column), to = Cells.Cell(row, column);
                    if (from.HasFormula)
                        to.FormulaR1C1 = from.FormulaR1C1;
                    else
                        to.Value = from.Value;
                }
        }
    }
}
