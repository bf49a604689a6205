/*
 * Runs the built program end to end as its own dotnet process, with HOME pointed at a fresh copy
 * of the example tree, then opens the workbooks it wrote with ClosedXML and checks their cells
 * against the symbols' price text files. Each test builds its own home, so the two tests share no
 * files. One covers a pair with no workbook yet; the other covers a pair whose workbook and empty
 * .txt file already exist.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Xunit;

namespace PairTradeXL.Tests
{
    /// <summary>
    /// Starts the built program with HOME at a fresh copy of example/ and reads the workbooks it writes.
    /// </summary>
    public class PairWorksheetTests
    {
        /// <summary>
        /// Four levels up from the test output directory.
        /// </summary>
        private static readonly string example = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../example"));

        private static string NewHome()
        {
            string home = Directory.CreateTempSubdirectory().FullName;
            // Keeps each file's relative path, so the program can change files without touching
            // example/.
            foreach (string file in Directory.GetFiles(example, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(home, Path.GetRelativePath(example, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            return home;
        }

        private static string Worksheets(string home) =>
            Path.Combine(home, "Documents", "Visual Studio 2012", "Projects", "PairTradeXL", "Pair Worksheets");

        private static void Run(string home)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "PairTradeXL.dll"))
            {
                RedirectStandardOutput = true
            };
            start.Environment["HOME"] = home;
            using Process program = Process.Start(start);
            program.StandardOutput.ReadToEnd();
            program.WaitForExit();
            // Reading standard output to its end first keeps a full pipe from blocking the child
            // and hanging WaitForExit.
            Assert.Equal(0, program.ExitCode);
        }

        // The fields of the symbol's price line that is newest-th from the end.
        private static string[] Bar(string home, string symbol, int newest) =>
            File.ReadAllLines(Path.Combine(home, "Documents", "MATLAB", "PairTradingAssets", symbol + "_D.txt"))
                .Reverse().ElementAt(newest - 1).Split(',');

        /// <summary>
        /// Columns A to G hold field 0 of the first symbol's line, then fields 2 to 4 of each
        /// symbol; field 1 is never checked.
        /// </summary>
        private static void AssertRow(IXLWorksheet sheet, int row, string[] bar1, string[] bar2) =>
            Assert.Equal(new[] { bar1[0], bar1[2], bar1[3], bar1[4], bar2[2], bar2[3], bar2[4] },
                Enumerable.Range(1, 7).Select(column => sheet.Cell(row, column).GetString()));

        [Fact]
        public void NewPairGetsItsBarsOldestFirst()
        {
            string home = NewHome();
            Run(home);

            using XLWorkbook book = new XLWorkbook(Path.Combine(Worksheets(home), "AAA BBB.xlsx"));
            IXLWorksheet sheet = book.Worksheet(1);
            // Rows 18 to 23 hold the bar at newest = 26 − row, so row 23 holds the third-newest
            // and row 18 the eighth-newest; row 4 fits the same rule with 22.
            foreach ((int row, int newest) in new[] { (4, 22), (18, 8), (19, 7), (20, 6), (21, 5), (22, 4), (23, 3) })
                AssertRow(sheet, row, Bar(home, "AAA", newest), Bar(home, "BBB", newest));
            // Column H divides D by G, the fourth field of each symbol on that row.
            Assert.Equal("D21/G21", sheet.Cell("H21").FormulaA1);
            Assert.True(sheet.Row(24).IsEmpty());
        }

        [Fact]
        public void MarkedPairIsUpdatedInPlace()
        {
            string home = NewHome();
            string path = Path.Combine(Worksheets(home), "AAA BBB.xlsx");
            // A1 is set by hand so the test can tell whether this workbook was kept.
            File.Copy(Path.Combine(Worksheets(home), "TSM Pairs Blank.xlsx"), path);
            using (XLWorkbook own = new XLWorkbook(path))
            {
                own.Worksheet(1).Cell("A1").Value = "own cell";
                own.Save();
            }
            File.WriteAllText(Path.Combine(Worksheets(home), "AAA BBB.txt"), "");
            Run(home);

            using XLWorkbook book = new XLWorkbook(path);
            IXLWorksheet sheet = book.Worksheet(1);
            // The surviving A1 shows the program wrote into the existing file instead of replacing
            // it.
            Assert.Equal("own cell", sheet.Cell("A1").GetString());
            AssertRow(sheet, 23, Bar(home, "AAA", 3), Bar(home, "BBB", 3));
        }
    }
}
