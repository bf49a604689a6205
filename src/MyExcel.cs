/*
 * Writes daily price rows for two assets into the first sheet of an existing workbook through
 * Excel automation. InitializeExcel must run first, because it starts a hidden Excel instance and
 * sets the workbook and sheet fields that every write uses. CloseExcel ends that instance. Each
 * write fills columns A to G of the given row, and two of the writes also extend the H to AA
 * formulas from the row above.
 */
using System;

using Microsoft.Office.Interop.Excel;
using System.ComponentModel;

namespace PairTradeXL
{
    public class MyExcel     
    {
        private Microsoft.Office.Interop.Excel.Workbook MyBook = null;
        private Microsoft.Office.Interop.Excel.Application MyApp = null;
        private Microsoft.Office.Interop.Excel.Worksheet MySheet = null;
        public BindingList<Stock> EmpList = new BindingList<Stock>();

        int lastRow = 0;

        public void InitializeExcel(string xlFilePath)
        {
            MyApp = new Microsoft.Office.Interop.Excel.Application();          
            MyApp.Visible = false;      
            MyBook = MyApp.Workbooks.Open(xlFilePath);  
            MySheet = (Worksheet)MyBook.Sheets[1];      
            // Row of the last used cell on the sheet, read once when the workbook is opened.
            lastRow = MySheet.Cells.SpecialCells(            
                Microsoft.Office.Interop.Excel.XlCellType.xlCellTypeLastCell, 
                Type.Missing).Row;                            
        }

        public void CloseExcel()
        {
            // Marking the workbook as saved lets Quit close Excel without a save prompt; each
            // write method has already saved its own row.
            MyBook.Saved = true;
            MyApp.Quit();
        }

        public void WriteExcelRowsWithPair(Stock stk1, Stock stk2,int row)
        {
            MySheet.Cells[row, 1] = stk1.DateTs;
            MySheet.Cells[row, 2] = stk1.High;
            MySheet.Cells[row, 3] = stk1.Low;
            MySheet.Cells[row, 4] = stk1.Close;
            MySheet.Cells[row, 5] = stk2.High;
            MySheet.Cells[row, 6] = stk2.Low;
            MySheet.Cells[row, 7] = stk2.Close;
            // Saving after each row means a failure later in a run leaves the rows already written
            // on disk.
            MyBook.Save();
        }

        public void WriteExcelRowsMinusStress(Stock stk1, Stock stk2, int row)
        {
            MySheet.Cells[row, 1] = stk1.DateTs;
            MySheet.Cells[row, 2] = stk1.High;
            MySheet.Cells[row, 3] = stk1.Low;
            MySheet.Cells[row, 4] = stk1.Close;
            MySheet.Cells[row, 5] = stk2.High;
            MySheet.Cells[row, 6] = stk2.Low;
            MySheet.Cells[row, 7] = stk2.Close;

            int prevRow = row - 1;
            // Copying H to AA of the row above and pasting only formulas lets Excel shift relative
            // references down one row, so the new row computes from its own A to G values; this
            // needs the row above to already hold those formulas.
            Range source = MySheet.get_Range("H" + prevRow, "AA" + prevRow);
            Range destination = MySheet.get_Range("H" + row, "AA" + row);

            source.Copy(Type.Missing);
            destination.PasteSpecial(
                XlPasteType.xlPasteFormulas,
                XlPasteSpecialOperation.xlPasteSpecialOperationNone,
                false,
                false);

            MyBook.Save();

        }

        /// <summary>
        /// Same steps as WriteExcelRowsMinusStress; the two differ only in which rows the caller
        /// passes.
        /// </summary>
        public void WriteExcelRowsWithSignal(Stock stk1, Stock stk2, int row)
        {
            MySheet.Cells[row, 1] = stk1.DateTs;
            MySheet.Cells[row, 2] = stk1.High;
            MySheet.Cells[row, 3] = stk1.Low;
            MySheet.Cells[row, 4] = stk1.Close;
            MySheet.Cells[row, 5] = stk2.High;
            MySheet.Cells[row, 6] = stk2.Low;
            MySheet.Cells[row, 7] = stk2.Close;
            
            int prevRow = row - 1;
            Range source = MySheet.get_Range("H" + prevRow, "AA" + prevRow);
            Range destination = MySheet.get_Range("H" + row, "AA" + row);

            source.Copy(Type.Missing);
            destination.PasteSpecial(
                XlPasteType.xlPasteFormulas,
                XlPasteSpecialOperation.xlPasteSpecialOperationNone,
                false,
                false);

            MyBook.Save();

        }

    }
}
