using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace PivotTable
{
    /// <summary>
    /// This program is experimental and aims to automatically analyse an input NETSIM trace file.
    /// It starts an Excel instance, opens the trace file and adds worksheets (3rd worksheet is optional)
    /// (1) Table1 - the trace file as a table
    /// (2) Pivot table (custom) - pivot table with predefined row column labels and filters that shows various packet report
    /// (3) Pivot table (TX-RX) - pivot table that shows transmission and reception loss rate of packets after PHY layer.
    /// </summary>
    public partial class Delay
    {
        /// <summary>
        /// This function adds a new column "Delay(us)" , with formula "=PHY_LAYER_END_TIME(US), APP_LAYER_ARRIVAL_TIME(US)".
        /// This helper function will create an excel worksheet for this calculation.
        /// </summary>
        /// <param name="book"> The current active Excel workbook </param>
        /// <param name="sheet">The sheet where the trace file was opened </param>
        public static void calculateDelay(Excel.Workbook book, Excel.Worksheet sheet)
        {
            Excel.Worksheet ws = AddDelayColumn(book, sheet);

            // The pivot sheet is placed after the delay sheet and reads its data from it.
            Excel.Worksheet ws2 = book.Worksheets.Add(Type.Missing, ws, Type.Missing, Type.Missing);

            ws2.Name = "Pivot Table(Delay)";

            AddDelayPivotTable(book,ws,ws2);
        }


        /// <summary>
        /// This function adds a new column "Delay(us)" , with formula "=PHY_LAYER_END_TIME(US), APP_LAYER_ARRIVAL_TIME(US). 
        /// </summary>
        /// <param name="book">The current active Excel workbook </param>
        /// <param name="sheet">The sheet where the trace file was opened</param>
        /// <returns></returns>
        private static Excel.Worksheet AddDelayColumn(Excel.Workbook book, Excel.Worksheet sheet)
        {
            Console.WriteLine("Copying " + sheet.Name + " to new sheet.");

            // The trace sheet is copied rather than edited, so the sheet that was opened keeps its
            // original columns.
            Excel.Worksheet ws = ExcelOps.copySheet(book, sheet, sheet.Name + "_Delay");

            ws.Activate();

            Console.WriteLine("Inserting new column delay");

            string firstcol = ExcelOps.ColumnNameToColumnLetter(ws, "PHY_LAYER_END_TIME(US)");

            // Column letters are computed from the header row before the insert, so the new column
            // lands just right of PHY_LAYER_END_TIME(US), e.g. "F" becomes "G".
            firstcol = ExcelOps.getNextColumnLetter(ws, firstcol);//Inserted new column will shift old columns to right. so increment it.

            Excel.Range xlrange = ExcelOps.InsertNewColumn(ws, firstcol,"Delay(us)");

            Console.WriteLine("Adding delay formula");

            // The letters are looked up again after the insert, because the insert can shift the
            // arrival-time column one place right.
            string endtime  = ExcelOps.ColumnNameToColumnLetter(ws, "PHY_LAYER_END_TIME(US)");

            string starttime = ExcelOps.ColumnNameToColumnLetter(ws, "APP_LAYER_ARRIVAL_TIME(US)");

            // Only row 2 gets the formula; cells below fill down if the sheet's table
            // calculated-column behaviour applies, which this code does not force. The result is
            // "N/A" when the arrival time is "N/A", otherwise the end time minus the arrival time.
            xlrange.Cells[2,1].Formula = "=IF(" + starttime + "2=\"N/A\",\"N/A\"," + "(" + endtime + "2-" + starttime + "2)" + ")";

            return ws;
        }

        /// <summary>
        /// Adds a pivot table of the average "Delay(us)" for each source and destination, filtered by packet type.
        /// </summary>
        /// <param name="book">The current active Excel workbook</param>
        /// <param name="delaySheet">The sheet with the delay column</param>
        /// <param name="pivotSheet">The sheet that gets the pivot table</param>
        private static void AddDelayPivotTable(Excel.Workbook book, Excel.Worksheet delaySheet, Excel.Worksheet pivotSheet)
        {
            Excel.PivotTable table = ExcelOps.AddPivotTable(book, delaySheet, pivotSheet, delaySheet.UsedRange.Rows.Count, delaySheet.UsedRange.Columns.Count, "PivotTableDelay");

            ExcelOps.PlacePivotField(table, "PACKET_TYPE", Excel.XlPivotFieldOrientation.xlPageField);
            ExcelOps.PlacePivotField(table, "SOURCE_ID", Excel.XlPivotFieldOrientation.xlRowField);
            ExcelOps.PlacePivotField(table, "DESTINATION_ID", Excel.XlPivotFieldOrientation.xlRowField);
            ExcelOps.AddPivotDataField(table, "Delay(us)", "Average of Delay(us)", Excel.XlConsolidationFunction.xlAverage);
        }
    }
}
