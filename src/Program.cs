/*
 * Fills one workbook per asset pair listed in pairs.txt, where each line holds two symbols
 * separated by a space. For each pair it either copies a blank template or reuses the existing
 * workbook. It then reads the latest lines of each symbol's comma-separated price file and writes
 * them oldest first through MyExcel in three runs: plain price rows, then rows that also extend
 * the formula columns. Excel is closed in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.IO.Compression;
using System.Collections.Generic;

namespace PairTradeXL
{
    class Program
    {
        /// <summary>
        /// With populateDays 14 the first loop writes 15 rows, and with startRow 3 the first row
        /// written is 4, so the 20 entries used land in rows 4 to 23.
        /// </summary>
        static int numRows = 22;
        static int populateDays = 14;
        static int startRow = 3;
        static string curPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Visual Studio 2012", "Projects", "PairTradeXL", "Pair Worksheets") + Path.DirectorySeparatorChar;
        static string pairCSVDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "MATLAB", "PairTradingAssets") + Path.DirectorySeparatorChar;


        /// <summary>
        /// Returns the last num lines newest first, because Reverse runs before Take; a shorter
        /// file yields fewer entries. Column 1 of each line is skipped.
        /// </summary>
        private static List<Stock> populateStocksList(string symbol, int num)
        {
            //get last lines from csv
            List<string> lastLines = File.ReadLines(pairCSVDir + symbol + "_D.txt").Reverse().Take(num).ToList();




            //list of object Stock
            List<Stock> stkList = new List<Stock>();

            foreach (string line in lastLines) 
            {

                Stock stock = new Stock();
                string[] values = line.Split(',');

                stock.DateTs = values[0];
                stock.High = values[2];
                stock.Low = values[3];
                stock.Close = values[4];

                stkList.Add(stock);           
            }

            return stkList;

        }

        private static void populateExcel(string pair, int num)
        {
            //break to the two assets
            string[] arrSymbol = pair.Split(' ');

            //get assests as lists
            List<Stock> stkList1 = populateStocksList(arrSymbol[0],num);
            // Each file must have at least 20 lines, because the loops below index up to element
            // 19.
            List<Stock> stkList2 = populateStocksList(arrSymbol[1],num);

            // Reversing puts both lists oldest first, so index i is the same distance from the end
            // of both files and rows go down the sheet in file order.
            stkList1.Reverse();
            stkList2.Reverse();

            //get excel
            MyExcel xl = new MyExcel();
            string excelFile = curPath + pair + ".xlsx";

            xl.InitializeExcel(excelFile);
            try
            {
                Console.WriteLine("Populating " + excelFile);
  
                //(1)Populate lastTwoWeeks
                int x = 0, i = 0;
                // Running i from 0 to populateDays inclusive writes sheet rows 4 to 18 and leaves
                // x at 15.
                for (i = 0; i <= populateDays; i++)
                {
                    Stock stk1 = stkList1[i];
                    Stock stk2 = stkList2[i];
                    xl.WriteExcelRowsWithPair(stk1, stk2, i + startRow + 1);
                    x++;
                }
  
                //(2)Populate missing 3 days from calc
                for (i = x; i < x + 3; i++)
                {
                    Stock stk1 = stkList1[i];
                    Stock stk2 = stkList2[i];
                    // Indexes 15 to 17 go to rows 19 to 21; each copies formulas from the row
                    // above, so this must follow the first loop.
                    xl.WriteExcelRowsMinusStress(stk1, stk2, i + startRow + 1);
                }

                //(3)Populate todat + 2 days from algo 
                x += 3;
                // After x += 3, x is 18, so indexes 18 and 19 fill rows 22 and 23.
                for (i = x; i < x + 2; i++)
                {
                    Stock stk1 = stkList1[i];
                    Stock stk2 = stkList2[i];
                    xl.WriteExcelRowsWithSignal(stk1, stk2, i + startRow + 1);
                }
            }
            finally
            {
                //end AND close excel
                xl.CloseExcel();
            }
           
        }
        
        /// <summary>
        /// Overwrites any workbook of the pair's name with a fresh copy of the blank template
        /// before filling it.
        /// </summary>
        private static void buildXLS(string pair)
        {
            //create excel - add symbols from pair 
            File.Copy(Path.Combine(curPath, @"TSM Pairs Blank.xlsx"), Path.Combine(curPath, pair + ".xlsx"), true);

            // populate new excel
            Console.WriteLine("Creating EXCEL....");
            populateExcel(pair, numRows);
 
        }

        #region EXCEPRIMENTAL CODE

        private static void calculateXLS(string pair)
        {
            populateExcel(pair, numRows);
        }
        #endregion 

        /// <summary>
        /// The branch depends on a .txt file named after the pair, not on the workbook; both
        /// branches write the same rows.
        /// </summary>
        private static void processPairTradeXL(string pair)
        {
            //chk file?
            string outputFile = curPath + pair + ".txt";

            //build new pair excel file - populate excel
            if (!File.Exists(outputFile))
                buildXLS(pair);
            else
                //update existing pair excel file 
                calculateXLS(pair);

        }

        private static void findPairs()
        {
            //read all the pairs in text
            int countPairs = 0;
            string pair;
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Visual Studio 2012", "Projects", "PairTradeXL") + Path.DirectorySeparatorChar;
            StreamReader readStream = new StreamReader(path + @"pairs.txt");

            // Each whole line becomes the pair name, so it also names the workbook file.
            while ((pair = readStream.ReadLine()) != null)
            {
                Console.WriteLine("Pair: " + pair);
                processPairTradeXL(pair);
                countPairs += 1;
            }
            readStream.Close();

        }


        static void Main(string[] args)
        {
            findPairs();
        }


    }
}
