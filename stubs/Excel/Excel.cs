// Stand-in for Microsoft.Office.Interop.Excel (not served here; Excel is a host program): a plain
// in-memory workbook with only the members that part 001 calls. Workbooks.Open loads a CSV with its
// header in row 1; sheets hold cells with values, a formula kept as its text; list objects and pivot
// caches/tables/fields keep the layout the code sets but draw nothing. It is registered with no COM
// ProgID, so TraceReader.Main never reaches it; tests start behind that lookup.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlListObjectSourceType { xlSrcRange = 1 }

    public enum XlYesNoGuess { xlYes = 1 }

    public enum XlInsertShiftDirection { xlShiftToRight = -4161 }

    public enum XlPivotTableSourceType { xlDatabase = 1 }

    public enum XlPivotTableVersionList { xlPivotTableVersion12 = 3 }

    public enum XlPivotFieldOrientation { xlRowField = 1, xlColumnField = 2, xlPageField = 3, xlDataField = 4 }

    public enum XlConsolidationFunction { xlAverage = -4106, xlCount = -4112 }

    public enum XlPivotFieldCalculation { xlPercentOfRow = 6 }

    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks();
        }

        /// <summary>
        /// The version is fixed at 16.0 whatever is installed, and Ready below is always true;
        /// Excel reports its own version and whether it is busy.
        /// </summary>
        public string Version => "16.0";

        public bool Visible { get; set; }

        public bool DisplayAlerts { get; set; }

        public bool Ready => true;

        public Workbooks Workbooks { get; }

        public void Quit()
        {
            Workbooks.Books.Clear();
        }
    }

    public class Workbooks
    {
        internal List<Workbook> Books { get; } = new List<Workbook>();

        /// <summary>Loads a CSV file as a workbook of one sheet named after the file.</summary>
        public Workbook Open(string fileName)
        {
            var book = new Workbook();
            var sheet = new Worksheet(book, Path.GetFileNameWithoutExtension(fileName));
            book.Worksheets.List.Add(sheet);
            // Lines are split on every comma with no handling of quoted fields, and only CSV is
            // read; Excel parses quoted fields and also opens its own workbook formats.
            string[] lines = File.ReadAllLines(fileName);
            for (int r = 0; r < lines.Length; r++)
            {
                string[] values = lines[r].Split(',');
                for (int c = 0; c < values.Length; c++)
                {
                    bool number = double.TryParse(values[c], NumberStyles.Float, CultureInfo.InvariantCulture, out double d);
                    sheet.SetValue(r + 1, c + 1, values[c].Length == 0 ? null : number ? (object)d : values[c]);
                }
            }

            Books.Add(book);
            return book;
        }
    }

    public class Workbook
    {
        public Workbook()
        {
            Worksheets = new Sheets(this);
        }

        public Sheets Worksheets { get; }

        public Sheets Sheets => Worksheets;

        public PivotCaches PivotCaches() => new PivotCaches(this);
    }

    public class Sheets
    {
        private readonly Workbook book;

        internal Sheets(Workbook book)
        {
            this.book = book;
        }

        internal List<Worksheet> List { get; } = new List<Worksheet>();

        /// <summary>A sheet by its 1-based index or its name.</summary>
        public Worksheet this[object index] => index is string name ? List.First(s => s.Name == name) : List[Convert.ToInt32(index) - 1];

        /// <summary>Adds a new empty sheet right after <paramref name="After" />.</summary>
        public Worksheet Add(object Before, object After, object Count, object Type)
        {
            // Before, Count and Type are ignored and After must be a Worksheet, so one sheet is
            // always added right after it; Excel can also place a sheet before another or add
            // several at once.
            var sheet = new Worksheet(book, "Sheet" + (List.Count + 1));
            List.Insert(((Worksheet)After).Index, sheet);
            return sheet;
        }
    }

    public interface _Worksheet
    {
        void Copy(object Before, object After);
    }

    public class Worksheet : _Worksheet
    {
        private readonly SortedDictionary<(int Row, int Column), object> cells = new SortedDictionary<(int Row, int Column), object>();
        private readonly List<PivotTable> pivotTables = new List<PivotTable>();

        internal Worksheet(Workbook book, string name)
        {
            Parent = book;
            Name = name;
            ListObjects = new ListObjects();
        }

        public Workbook Parent { get; }

        public string Name { get; set; }

        public int Index => Parent.Worksheets.List.IndexOf(this) + 1;

        public ListObjects ListObjects { get; }

        /// <summary>From A1 to the last row and column that hold anything.</summary>
        public Range UsedRange => new Range(this, 1, 1, cells.Keys.Select(k => k.Row).DefaultIfEmpty(1).Max(), cells.Keys.Select(k => k.Column).DefaultIfEmpty(1).Max());

        public Range Cells => new Range(this, 1, 1, 1048576, 16384);

        public Range Columns => new Range(this, 1, 1, 1048576, 16384, RangeKind.Columns);

        /// <summary>
        /// Only a 1-based number works here; Excel also takes the pivot table's name.
        /// </summary>
        public PivotTable PivotTables(object Index) => pivotTables[Convert.ToInt32(Index) - 1];

        public void Activate()
        {
            // Nothing to show: the stand-in has no window.
        }

        public void Delete()
        {
            Parent.Worksheets.List.Remove(this);
        }

        /// <summary>Puts a copy of the cells right after <paramref name="After" />.</summary>
        public void Copy(object Before, object After)
        {
            // Only the cell values are copied, not pivot tables or list objects, and Before is
            // ignored; Excel copies the whole sheet.
            var copy = new Worksheet(Parent, Name + " (2)");
            foreach (var cell in cells)
            {
                copy.cells[cell.Key] = cell.Value;
            }

            Parent.Worksheets.List.Insert(((Worksheet)After).Index, copy);
        }

        internal void AddPivotTable(PivotTable table) => pivotTables.Add(table);

        internal object GetValue(int row, int column) => cells.TryGetValue((row, column), out object value) ? value : null;

        internal void SetValue(int row, int column, object value)
        {
            cells.Remove((row, column));
            if (value != null)
            {
                cells[(row, column)] = value;
            }
        }

        /// <summary>Moves every cell at or right of <paramref name="column" /> one column right.</summary>
        internal void InsertColumn(int column)
        {
            foreach (var cell in cells.Where(c => c.Key.Column >= column).OrderByDescending(c => c.Key.Column).ToList())
            {
                cells.Remove(cell.Key);
                cells[(cell.Key.Row, cell.Key.Column + 1)] = cell.Value;
            }
        }
    }

    internal enum RangeKind { Cells, Rows, Columns }

    public class Range
    {
        private readonly int row, column, rowCount, columnCount;
        private readonly RangeKind kind;

        internal Range(Worksheet sheet, int row, int column, int rowCount, int columnCount, RangeKind kind = RangeKind.Cells)
        {
            Worksheet = sheet;
            this.row = row;
            this.column = column;
            this.rowCount = rowCount;
            this.columnCount = columnCount;
            this.kind = kind;
        }

        public Worksheet Worksheet { get; }

        public Range Cells => new Range(Worksheet, row, column, rowCount, columnCount);

        public Range Rows => new Range(Worksheet, row, column, rowCount, columnCount, RangeKind.Rows);

        public Range Columns => new Range(Worksheet, row, column, rowCount, columnCount, RangeKind.Columns);

        public int Count => kind == RangeKind.Rows ? rowCount : kind == RangeKind.Columns ? columnCount : rowCount * columnCount;

        /// <summary>
        /// Of Cells: the cell at row and column, counted from this range's top left. Of Columns with
        /// one index: the whole column of that letter, as in Columns["G"].
        /// </summary>
        public Range this[object RowIndex, object ColumnIndex = null]
        {
            get
            {
                if (kind == RangeKind.Columns && ColumnIndex == null)
                {
                    return new Range(Worksheet, 1, column + LetterToIndex((string)RowIndex) - 1, 1048576, 1, RangeKind.Columns);
                }

                return new Range(Worksheet, row + Convert.ToInt32(RowIndex) - 1, column + Convert.ToInt32(ColumnIndex) - 1, 1, 1);
            }
        }

        /// <summary>The top-left cell's value; for a formula, its text.</summary>
        public object Value2
        {
            // A formula reads back as its text, where Excel gives the calculated value.
            get => Worksheet.GetValue(row, column);
            set => Worksheet.SetValue(row, column, value);
        }

        /// <summary>The top-left cell's formula, kept as its text.</summary>
        public object Formula
        {
            get => Worksheet.GetValue(row, column);
            set => Worksheet.SetValue(row, column, value);
        }

        public object Select() => true;

        /// <summary>Inserts empty columns here, shifting the cells at and right of it.</summary>
        public object Insert(object Shift, object CopyOrigin)
        {
            // Shift and CopyOrigin are ignored, cells always move right, and formula text is left
            // as it was; Excel rewrites references that point into the moved cells.
            for (int i = 0; i < columnCount; i++)
            {
                Worksheet.InsertColumn(column);
            }

            return true;
        }

        internal static int LetterToIndex(string letters) => letters.ToUpperInvariant().Aggregate(0, (sum, ch) => sum * 26 + ch - 'A' + 1);
    }

    public class ListObjects
    {
        private readonly List<ListObject> list = new List<ListObject>();

        public ListObject Add(XlListObjectSourceType SourceType, object Source, object LinkSource, XlYesNoGuess XlListObjectHasHeaders, object Destination)
        {
            var table = new ListObject { Name = "Table" + (list.Count + 1) };
            list.Add(table);
            return table;
        }

        public ListObject this[object index] => list.First(t => t.Name == (string)index);
    }

    public class ListObject
    {
        public string Name { get; set; }

        public object TableStyle { get; set; }
    }

    public class PivotCaches
    {
        private readonly Workbook book;

        internal PivotCaches(Workbook book)
        {
            this.book = book;
        }

        /// <summary>A cache over SourceData given as "'Sheet name'!R1C1:R9C9".</summary>
        public PivotCache Create(XlPivotTableSourceType SourceType, object SourceData, object Version)
        {
            // Only an R1C1 reference matches; an A1 reference leaves the sheet name empty, so the
            // sheet lookup throws, while Excel accepts both forms.
            Match m = Regex.Match((string)SourceData, @"^'?(.*?)'?!R(\d+)C(\d+):R(\d+)C(\d+)$");
            Worksheet sheet = book.Worksheets[m.Groups[1].Value];
            int top = int.Parse(m.Groups[2].Value), left = int.Parse(m.Groups[3].Value), right = int.Parse(m.Groups[5].Value);
            var fields = Enumerable.Range(left, right - left + 1).Select(c => Convert.ToString(new Range(sheet, top, c, 1, 1).Value2)).ToList();
            return new PivotCache(fields);
        }
    }

    public class PivotCache
    {
        private readonly List<string> fieldNames;

        internal PivotCache(List<string> fieldNames)
        {
            this.fieldNames = fieldNames;
        }

        public PivotTable CreatePivotTable(object TableDestination, object TableName, object ReadData, object DefaultVersion)
        {
            var destination = (Range)TableDestination;
            var table = new PivotTable(fieldNames.Select(n => new PivotField(n)).ToList());
            destination.Worksheet.AddPivotTable(table);
            return table;
        }
    }

    public class PivotTable
    {
        private readonly List<PivotField> fields;

        internal PivotTable(List<PivotField> fields)
        {
            this.fields = fields;
        }

        public List<PivotField> DataFields { get; } = new List<PivotField>();

        /// <summary>The source field of that name; an unknown name throws, as Excel's does.</summary>
        public PivotField PivotFields(object Index)
        {
            return fields.FirstOrDefault(f => f.Name == (string)Index) ?? throw new ArgumentException("Unable to get the PivotFields property of the PivotTable class");
        }

        public PivotField AddDataField(object Field, object Caption, object Function)
        {
            // Caption is ignored, so the data field keeps the source field's name; Excel names it
            // from Caption or from the function.
            var source = (PivotField)Field;
            var field = new PivotField(source.Name) { Function = (XlConsolidationFunction)Function, Orientation = XlPivotFieldOrientation.xlDataField };
            DataFields.Add(field);
            return field;
        }
    }

    public class PivotField
    {
        internal PivotField(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public XlPivotFieldOrientation Orientation { get; set; }

        public XlConsolidationFunction Function { get; set; }

        public XlPivotFieldCalculation Calculation { get; set; }
    }
}
