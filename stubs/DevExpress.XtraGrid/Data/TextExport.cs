// Stand-in for the DevExpress grid and tree text export (written from the callers, no vendor code): writes a
// header line and one line per shown row, with the separator and encoding of the CSV options and their
// CustomizeCell hook.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Export;
using DevExpress.XtraPrinting;

namespace DevExpress.Data
{
    internal static class TextExport
    {
        private class Column : IColumn { public string Header { get; set; } }


        public static void Write(string filePath, string[] captions, string[] fieldNames, IEnumerable<object[]> rows, object options, string defaultSeparator)
        {
            var text = options as TextExportOptionsBase;
            var ex = options as CsvExportOptionsEx;
            string sep = text?.Separator ?? defaultSeparator;
            bool quote = text == null || text.QuoteStringsWithSeparators;
            string Cell(object v)
            {
                string s = System.Convert.ToString(v) ?? "";
                return quote && (s.Contains(sep) || s.IndexOfAny(new[] { '"', '\n', '\r' }) >= 0) ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
            }
            object Customize(SheetAreaType area, int row, int col, object value)
            {
                if (ex == null) return value;
                return ex.RaiseCustomizeCell(new CustomizeCellEventArgsExtended { AreaType = area, ColumnFieldName = fieldNames[col], Value = value, RowHandle = row, Column = new Column { Header = captions[col] } });
            }
            using (var w = new StreamWriter(filePath, false, text?.Encoding ?? System.Text.Encoding.UTF8))
            {
                if (ex == null || ex.ShowColumnHeaders)
                    w.WriteLine(string.Join(sep, captions.Select((c, i) => Cell(Customize(SheetAreaType.Header, -1, i, c)))));
                int r = 0;
                foreach (var row in rows)
                {
                    int h = r++;
                    w.WriteLine(string.Join(sep, row.Select((v, i) => Cell(Customize(SheetAreaType.DataArea, h, i, v)))));
                }
            }
        }
    }
}
