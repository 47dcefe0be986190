using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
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
    partial class TraceReader
    {
        static Excel.Workbook ptBook;
        static Excel.Application ptApp;
        static Excel.Worksheet ptSheet;

        static void Main(string[] args)
        {
            // If no Excel ProgID is registered, the trace file is opened through its shell
            // association instead. Without any argument the usage message below is shown.
            if (Type.GetTypeFromProgID("Excel.Application") == null && args.Length > 0)
            {
                Process.Start(new ProcessStartInfo { FileName = args[0], UseShellExecute = true });
                return;
            }

            if (args.Length < 2)
            {
                System.Console.WriteLine("Usage: TraceReader <Trace file name> <[1,0]>");
                System.Console.WriteLine("Press any key to continue...");
                System.Console.ReadKey();
                return;
            }
            //Start Excel and get Application object
            ptApp = (Excel.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));

            System.Console.WriteLine("Opening MS Excel. Supports versions above 12. Excel version is " + ptApp.Version);

            if (Convert.ToDouble(ptApp.Version) < 12)
            {
                ptApp.Quit();
                Process.Start(new ProcessStartInfo { FileName = args[0], UseShellExecute = true });
                return;
            }

            ptApp.Visible = true;
            // Alerts stay off while sheets are added and deleted, then are turned back on at the
            // end.
            ptApp.DisplayAlerts = false;
            //Open a saved workbook
            ptBook = ptApp.Workbooks.Open(args[0]);

            System.Console.WriteLine("Excel opened successfully");

            ptSheet = (Excel.Worksheet)ptBook.Sheets[1];

            System.Console.WriteLine("If program stops here then check if Excel requires user interaction");

            System.Console.WriteLine("Waiting for Excel to commence execution of NetSim C# program. This may take 5-10 seconds.");

            // A fixed wait is followed by a busy loop until Excel reports Ready. The loop has no
            // timeout and can spin forever if Excel waits on a dialog.
            System.Threading.Thread.Sleep(5000);
            do
            {
            } while (!ptApp.Ready);

            System.Console.WriteLine("NetSim program execution started in Excel..");

            System.Console.WriteLine();

            System.Console.WriteLine("Formatting as table...");

            ptSheet.Activate();

            // The table name "Table1" is fixed, so a workbook that already holds a table of that
            // name fails here.
            ExcelOps.FormatAsTable(ptSheet.UsedRange, "Table1", "TableStyleLight2");

            System.Console.WriteLine();

            System.Console.WriteLine("Adding Pivot table sheet....");

            Excel.Worksheet ws = ptBook.Worksheets.Add(Type.Missing, ptSheet, Type.Missing, Type.Missing);

            ws.Name = "Pivot Table(Custom)";

            try
            {
                // The dimensions come from the trace sheet after it became a table.
                CreateCustomPivotTable(ptBook, ptSheet, ws, ptSheet.UsedRange.Rows.Count, ptSheet.UsedRange.Columns.Count);
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception while creating empty pivot table.");
                System.Console.WriteLine("User can ignore the below message and use Excel GUI to create pivot table.");
                System.Console.WriteLine();
                System.Console.WriteLine(e.Message);
                System.Console.WriteLine(e.StackTrace);
                // When creation fails, the empty pivot sheet is removed, so the workbook does not
                // keep a blank tab.
                ws.Delete();
            }

            System.Console.WriteLine();

            // Only the exact string "1" enables the TX-RX sheet. Since that sheet is also added
            // right after the trace sheet, it ends up before the custom pivot sheet.
            if (String.Compare(args[1], "1") == 0)
            {
                Excel.Worksheet ws2 = ptBook.Worksheets.Add(Type.Missing, ptSheet, Type.Missing, Type.Missing);

                ws2.Name = "Pivot Table(TX-RX)";

                try
                {
                    CreateTxPivotTable(ptBook, ptSheet, ws2, ptSheet.UsedRange.Rows.Count, ptSheet.UsedRange.Columns.Count);

                }
                catch (Exception e)
                {
                    System.Console.WriteLine("Exception while creating Pivot Table(TX-RX).");
                    System.Console.WriteLine("User can ignore the below message and use Excel GUI to create pivot table.");
                    System.Console.WriteLine();
                    System.Console.WriteLine(e.Message);
                    System.Console.WriteLine(e.StackTrace);
                    ws2.Delete();
                }

            }
            System.Console.WriteLine();

            System.Console.WriteLine("Control passed to first sheet in Excel");

            ptSheet.Activate();

            System.Console.WriteLine("Enabling Excel's internal message display alert.");

            ptApp.DisplayAlerts = true;

        }

        /// <summary>
        /// Pivot table (custom): packets counted by source and destination, filtered by packet type.
        /// </summary>
        internal static void CreateCustomPivotTable(Excel.Workbook book, Excel.Worksheet source, Excel.Worksheet target, int rows, int columns)
        {
            Excel.PivotTable table = ExcelOps.AddPivotTable(book, source, target, rows, columns, "PivotTableCustom");

            ExcelOps.PlacePivotField(table, "PACKET_TYPE", Excel.XlPivotFieldOrientation.xlPageField);
            ExcelOps.PlacePivotField(table, "SOURCE_ID", Excel.XlPivotFieldOrientation.xlRowField);
            ExcelOps.PlacePivotField(table, "DESTINATION_ID", Excel.XlPivotFieldOrientation.xlColumnField);
            ExcelOps.AddPivotDataField(table, "PACKET_ID", "Count of packets", Excel.XlConsolidationFunction.xlCount);
        }

        /// <summary>
        /// Pivot table (TX-RX): for each transmitter and receiver, the share of packets in each PHY-layer status, which is the loss rate of the link.
        /// </summary>
        internal static void CreateTxPivotTable(Excel.Workbook book, Excel.Worksheet source, Excel.Worksheet target, int rows, int columns)
        {
            Excel.PivotTable table = ExcelOps.AddPivotTable(book, source, target, rows, columns, "PivotTableTxRx");

            ExcelOps.PlacePivotField(table, "PACKET_TYPE", Excel.XlPivotFieldOrientation.xlPageField);
            ExcelOps.PlacePivotField(table, "TRANSMITTER_ID", Excel.XlPivotFieldOrientation.xlRowField);
            ExcelOps.PlacePivotField(table, "RECEIVER_ID", Excel.XlPivotFieldOrientation.xlRowField);
            ExcelOps.PlacePivotField(table, "PACKET_STATUS", Excel.XlPivotFieldOrientation.xlColumnField);

            Excel.PivotField rate = ExcelOps.AddPivotDataField(table, "PACKET_ID", "Share of packets", Excel.XlConsolidationFunction.xlCount);

            if (rate != null)
            {
                rate.Calculation = Excel.XlPivotFieldCalculation.xlPercentOfRow;
            }
        }
    }

}
