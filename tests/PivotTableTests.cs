/*
 * Tests the pivot-table helpers against a workbook that Excel opens from a CSV trace in the test
 * output folder. Each test opens its own workbook through OpenTrace. The first test follows
 * TraceReader.Main's call order: format the used range as a table, then add two sheets after the
 * trace and build one pivot on each, passing the used range's row and column counts as the source
 * size. The other tests cover the delay sheet, column-letter conversions and how a field missing
 * from a narrow pivot source is handled.
 */
using System;
using System.IO;
using PivotTable;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests
{
    /// <summary>
    /// Part 001 on the Excel stand-in, started behind TraceReader.Main's COM lookup of Excel.
    /// </summary>
    public class PivotTableTests
    {
        /// <summary>
        /// Starts a new Excel application and opens data/trace.csv in it. The first sheet of the
        /// returned workbook holds the trace rows.
        /// </summary>
        private static Excel.Workbook OpenTrace()
        {
            // AppContext.BaseDirectory ties the path to the test output folder, so the file is
            // found whatever the working directory is.
            return new Excel.Application().Workbooks.Open(Path.Combine(AppContext.BaseDirectory, "data", "trace.csv"));
        }

        [Fact]
        public void TraceTableAndCustomAndTxRxPivotLayouts()
        {
            // The steps of TraceReader.Main after Excel opened the trace.
            Excel.Workbook book = OpenTrace();
            // Sheets is 1-based in the Excel object model, so index 1 is the sheet Excel built
            // from the CSV.
            Excel.Worksheet trace = (Excel.Worksheet)book.Sheets[1];
            ExcelOps.FormatAsTable(trace.UsedRange, "Table1", "TableStyleLight2");
            // Of Add's arguments (before, after, count, type), only After is set, so the new sheet
            // goes directly after the trace sheet.
            Excel.Worksheet ws = book.Worksheets.Add(Type.Missing, trace, Type.Missing, Type.Missing);
            ws.Name = "Pivot Table(Custom)";
            // The sizes are read after the range became Table1, so the row count includes the
            // header row.
            TraceReader.CreateCustomPivotTable(book, trace, ws, trace.UsedRange.Rows.Count, trace.UsedRange.Columns.Count);
            Excel.Worksheet ws2 = book.Worksheets.Add(Type.Missing, trace, Type.Missing, Type.Missing);
            ws2.Name = "Pivot Table(TX-RX)";
            TraceReader.CreateTxPivotTable(book, trace, ws2, trace.UsedRange.Rows.Count, trace.UsedRange.Columns.Count);

            Assert.Equal("TableStyleLight2", trace.ListObjects["Table1"].TableStyle);

            Excel.PivotTable custom = ws.PivotTables(1);
            Assert.Equal(Excel.XlPivotFieldOrientation.xlPageField, custom.PivotFields("PACKET_TYPE").Orientation);
            Assert.Equal(Excel.XlPivotFieldOrientation.xlRowField, custom.PivotFields("SOURCE_ID").Orientation);
            Assert.Equal(Excel.XlPivotFieldOrientation.xlColumnField, custom.PivotFields("DESTINATION_ID").Orientation);
            // Assert.Single first checks that there is exactly one data field and then returns it.
            // Here that field counts rows per source and destination pair, filtered by the
            // packet-type page field.
            Assert.Equal(Excel.XlConsolidationFunction.xlCount, Assert.Single(custom.DataFields).Function);

            Excel.PivotTable txRx = ws2.PivotTables(1);
            Assert.Equal(Excel.XlPivotFieldOrientation.xlRowField, txRx.PivotFields("TRANSMITTER_ID").Orientation);
            Assert.Equal(Excel.XlPivotFieldOrientation.xlRowField, txRx.PivotFields("RECEIVER_ID").Orientation);
            Assert.Equal(Excel.XlPivotFieldOrientation.xlColumnField, txRx.PivotFields("PACKET_STATUS").Orientation);
            // Both row fields nest receivers under transmitters. xlPercentOfRow shows each status
            // column as a share of its row's total.
            Assert.Equal(Excel.XlPivotFieldCalculation.xlPercentOfRow, Assert.Single(txRx.DataFields).Calculation);
        }

        [Fact]
        public void DelayColumnFollowsEndTimeWithFormulaAndPivot()
        {
            Excel.Workbook book = OpenTrace();
            Excel.Worksheet trace = (Excel.Worksheet)book.Sheets[1];

            // Afterwards the workbook should hold the original trace first, a copy with a delay
            // column second, and the delay pivot third.
            Delay.calculateDelay(book, trace);

            Excel.Worksheet delay = (Excel.Worksheet)book.Sheets[2];
            Assert.Equal("trace_Delay", delay.Name);
            Assert.Equal("Pivot Table(Delay)", book.Sheets[3].Name);
            Assert.Equal("I", ExcelOps.ColumnNameToColumnLetter(delay, "Delay(us)"));
            Assert.Equal("J", ExcelOps.ColumnNameToColumnLetter(delay, "PACKET_STATUS"));
            // For row 2 the delay is N/A when G2 is "N/A"; otherwise it is H2 minus G2.
            Assert.Equal("=IF(G2=\"N/A\",\"N/A\",(H2-G2))", delay.Cells[2, 9].Formula);
            // J1 on the original trace sheet stays empty, so the delay column is added only to the
            // copy.
            Assert.Null(trace.Cells[1, 10].Value2);

            Excel.PivotField average = Assert.Single(book.Sheets[3].PivotTables(1).DataFields);
            Assert.Equal("Delay(us)", average.Name);
            Assert.Equal(Excel.XlConsolidationFunction.xlAverage, average.Function);
        }

        [Fact]
        public void ColumnLettersAtTheirEdges()
        {
            // Worked edges: 26 is Z, 27 wraps to AA, and 52 is AZ. Index 0 gives an empty string,
            // and "az" maps back to 52 regardless of letter case. The step from AZ carries into BA
            // even with a null sheet, while an empty letter string throws instead of returning 0.
            Assert.Equal("Z", ExcelOps.ColumnIndexToColumnLetter(26));
            Assert.Equal("AA", ExcelOps.ColumnIndexToColumnLetter(27));
            Assert.Equal("AZ", ExcelOps.ColumnIndexToColumnLetter(52));
            Assert.Equal("", ExcelOps.ColumnIndexToColumnLetter(0));
            Assert.Equal(52, ExcelOps.ColumnLetterToColumnIndex("az"));
            Assert.Equal("BA", ExcelOps.getNextColumnLetter(null, "AZ"));
            Assert.Throws<ArgumentNullException>(() => ExcelOps.ColumnLetterToColumnIndex(""));
        }

        [Fact]
        public void UnknownPivotFieldIsNullAndSkipped()
        {
            Excel.Workbook book = OpenTrace();
            Excel.Worksheet trace = (Excel.Worksheet)book.Sheets[1];
            Excel.Worksheet ws = book.Worksheets.Add(Type.Missing, trace, Type.Missing, Type.Missing);
            // The pivot named "Narrow" takes only 4 rows by 3 columns of the trace, so fields
            // outside those columns are absent from it.
            Excel.PivotTable table = ExcelOps.AddPivotTable(book, trace, ws, 4, 3, "Narrow");

            // FindPivotField returns null for a field the source lacks instead of throwing.
            Assert.Null(ExcelOps.FindPivotField(table, "RECEIVER_ID"));
            // On the same sheet this becomes the second pivot table. It skips the missing field
            // and still places PACKET_TYPE as a page field.
            TraceReader.CreateTxPivotTable(book, trace, ws, 4, 3);
            Assert.Equal(Excel.XlPivotFieldOrientation.xlPageField, ws.PivotTables(2).PivotFields("PACKET_TYPE").Orientation);
        }
    }
}
