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
    public class ExcelOps
    {
        /// <summary>
        /// Converts the Excel range to an Excel table and applies the style.
        /// </summary>
        /// <param name="SourceRange">The Excel Range that contains the data. This can be generated from an Excel Worksheet.Range object as: Worksheet.Range["A1","AD10"]</param>
        /// <param name="TableName">Assigns the name of the Table. This is important for later.</param>
        /// <param name="TableStyleName">A Microsoft Excel Table Style ID. Examples include, excelTable.TableStyleMedium13, or "TableStyleLight9"</param>
        public static void FormatAsTable(Excel.Range SourceRange, string TableName, string TableStyleName)
        {
            //Add a new table based on the supplied range.
            SourceRange.Worksheet.ListObjects.Add
            (
              Excel.XlListObjectSourceType.xlSrcRange,
              SourceRange, Type.Missing,
              Excel.XlYesNoGuess.xlYes,
              Type.Missing
            ).Name = TableName; //Gave the table a name so we can refer to it later

            SourceRange.Select();
            // The table is looked up again by the name just given to it, so that name must be
            // unique on the sheet.
            SourceRange.Worksheet.ListObjects[TableName].TableStyle = TableStyleName;
        }
        /// <summary>
        /// This Helper function copies the given worksheet and renames it.
        /// </summary>
        /// <param name="book">The Excel workbook that contains the sheet</param>
        /// <param name="sheet">The sheet to be copied</param>
        /// <param name="name">The new name for the copied sheet</param>
        /// <returns></returns>
        public static Excel.Worksheet copySheet(Excel.Workbook book, Excel.Worksheet sheet, string name)
        {
            ((Excel._Worksheet)sheet).Copy(Type.Missing, sheet);

            // Copy with an After argument puts the copy directly after the source sheet, so it
            // sits at the next index.
            Excel.Worksheet ws = book.Sheets[sheet.Index + 1];


            ws.Name = name;

            return ws;
        }

        /// <summary>
        /// Converts the supplied column Index into an Excel Column Letter.
        /// </summary>
        /// <param name="colIndex">The index of the column to convert to a letter.</param>
        /// <returns>String that represents the equivalent Excel Column letter.</returns>
        public static string ColumnIndexToColumnLetter(int colIndex)
        {
            int div = colIndex;
            string colLetter = String.Empty;
            int mod = 0;

            // An index of zero or less returns an empty string.
            while (div > 0)
            {
                // Letters run 1 to 26 with no zero digit, so 1 is taken off before the modulo: 26
                // maps to "Z" rather than rolling over to "A0".
                mod = (div - 1) % 26;
                colLetter = (char)('A' + mod) + colLetter;
                // Subtracting mod before dividing removes this digit, e.g. 28 gives mod 1 ("B"),
                // then div (28-1)/26 = 1 gives "A", so the result is "AB".
                div = (div - mod) / 26;
            }
            return colLetter;
        }

        /// <summary>
        /// Searches Excel sheet for the given column name and returns its letter
        /// </summary>
        /// <param name="name"></param>
        /// <returns>String that represents the equivalent Excel Column letter.</returns>
        public static string ColumnNameToColumnLetter(Excel.Worksheet sheet, string name)
        {

            // The search only runs across the used width, so a header lying beyond UsedRange is
            // never found.
            int columnCount = sheet.UsedRange.Columns.Count;

            for (int i = 1; i <= columnCount; i++)
            {
                if (sheet.Cells[1, i].Value2 != null)//First row assumed as header
                {
                    // The cast throws if a header cell holds a non-string value such as a number.
                    string header = (string)sheet.Cells[1, i].Value2;

                    // The match is case-sensitive, and the first matching header wins.
                    if (String.Compare(header, name) == 0)
                    {
                        return ColumnIndexToColumnLetter(i);
                    }
                }

            }

            // An empty string means the header was not found.
            return "";
        }

        /// <summary>
        /// This function converts an Excel column letter to a column index.
        /// </summary>
        /// <param name="columnName">This is the name of the column that you wish to know the index for as it would appear in Excel</param>
        /// <returns></returns>
        public static int ColumnLetterToColumnIndex(string columnName)
        {
            // An empty name, such as the result of a header lookup that found nothing, throws here
            // rather than yielding index 0.
            if (String.IsNullOrEmpty(columnName)) throw new ArgumentNullException("columnName");

            columnName = columnName.ToUpperInvariant();

            int sum = 0;

            for (int i = 0; i < columnName.Length; i++)
            {
                sum *= 26;
                // Each letter counts 1 to 26 in base 26, e.g. "AB" = 1*26 + 2 = 28. Characters
                // outside A to Z are not rejected and give meaningless values.
                sum += (columnName[i] - 'A' + 1);
            }

            return sum;
        }


        /// <summary>
        /// This function gets the next Excel column letter for the given letter. Insert macros will then have a valid range to latch on.
        /// </summary>
        /// <param name="columnLetter">The column letter</param>
        /// <returns>The next Excel column letter</returns>
        public static string getNextColumnLetter(Excel.Worksheet sheet, string columnLetter)
        {
            return ColumnIndexToColumnLetter(ColumnLetterToColumnIndex(columnLetter) + 1);
        }


        /// <summary>
        /// Inserts a new column at the given letter, shifting that column and the ones right of it, and writes the header in row 1.
        /// </summary>
        /// <param name="sheet">The sheet to insert into</param>
        /// <param name="columnLetter">The letter of the new column</param>
        /// <param name="header">The header of the new column</param>
        /// <returns>The new column; its Cells[2,1] is the column's second row.</returns>
        public static Excel.Range InsertNewColumn(Excel.Worksheet sheet, string columnLetter, string header)
        {
            ((Excel.Range)sheet.Columns[columnLetter]).Insert(Excel.XlInsertShiftDirection.xlShiftToRight, Type.Missing);

            // Fetched again after the insert: the range taken before it moved right with the old column.
            Excel.Range column = (Excel.Range)sheet.Columns[columnLetter];

            column.Cells[1, 1].Value2 = header;

            return column;
        }

        /// <summary>
        /// Creates an empty pivot table at A3 of the target sheet over the first rows and columns of the source sheet.
        /// </summary>
        /// <returns>The new pivot table</returns>
        public static Excel.PivotTable AddPivotTable(Excel.Workbook book, Excel.Worksheet source, Excel.Worksheet target, int rows, int columns, string name)
        {
            string sourceData = "'" + source.Name + "'!R1C1:R" + rows + "C" + columns;

            Excel.PivotCache cache = book.PivotCaches().Create(Excel.XlPivotTableSourceType.xlDatabase, sourceData, Excel.XlPivotTableVersionList.xlPivotTableVersion12);

            return cache.CreatePivotTable(target.Cells[3, 1], name, Type.Missing, Excel.XlPivotTableVersionList.xlPivotTableVersion12);
        }

        /// <summary>
        /// Places the named field of the pivot table as a row, column or filter field. A field the trace does not have is skipped.
        /// </summary>
        public static void PlacePivotField(Excel.PivotTable table, string name, Excel.XlPivotFieldOrientation orientation)
        {
            Excel.PivotField field = FindPivotField(table, name);

            if (field != null)
            {
                field.Orientation = orientation;
            }
        }

        /// <summary>
        /// Adds the named field of the pivot table as a data field with the given function. A field the trace does not have is skipped.
        /// </summary>
        /// <returns>The data field, or null</returns>
        public static Excel.PivotField AddPivotDataField(Excel.PivotTable table, string name, string caption, Excel.XlConsolidationFunction function)
        {
            Excel.PivotField field = FindPivotField(table, name);

            return field == null ? null : table.AddDataField(field, caption, function);
        }

        /// <summary>
        /// Searches given pivot table for the given field name and returns it
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Excel.PivotField FindPivotField(Excel.PivotTable table,  string name)
        {
            try
            {
                // PivotFields throws instead of returning null for an unknown name, so the
                // exception is turned into a null return here.
                return table.PivotFields(name);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(name + " field is not found in pivot table");
                return null;
            }
        }
    }
}
