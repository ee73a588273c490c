/*
 * Reads named worksheets from a legacy binary Excel workbook (.xls, parsed by NPOI's HSSF reader)
 * into a DataSet with one DataTable per sheet. ReadExcel opens the file and passes the stream to
 * ConvertToDataSet. ConvertToDataSet parses the workbook once, then calls ConvertToDataTable for
 * each requested name, in the order given. Every cell becomes text under letter-named columns.
 */
using NPOI.HSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace CyvaNix.Common
{
    public static class ExcelIO
    {
        public static DataSet ReadExcel(string filePath, IEnumerable<string> sheetNames)
        {
            using (var fs = File.OpenRead(filePath))
            {
                return ConvertToDataSet(fs, sheetNames);
            }
        }

        /// <summary>
        /// 将Excel的Stream转化为DataSet
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="sheetNames"></param>
        /// <returns></returns>
        public static DataSet ConvertToDataSet(Stream stream, IEnumerable<string> sheetNames)
        {
            // Only OfficeXmlFileException, raised for an .xlsx (OOXML) stream, is translated here.
            // NotFoundTableException from a missing sheet passes through unchanged; it derives
            // from XlsFormatException, so one catch covers both.
            try
            {
                var ds = new DataSet();
                var wb = new HSSFWorkbook(stream);
                // A name listed twice makes Tables.Add throw, because DataSet table names must be
                // unique.
                foreach (var tableName in sheetNames)
                {
                    var tb = ConvertToDataTable(wb, tableName);
                    ds.Tables.Add(tb);
                }
                return ds;
            }
            catch (NPOI.POIFS.FileSystem.OfficeXmlFileException e)
            {
                throw new XlsFormatException("不是正确的Excel文件格式", e);
            }
        }

        /// <summary>
        /// 将Excel的内容转化为DataTable
        /// </summary>
        /// <param name="wb"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        private static DataTable ConvertToDataTable(HSSFWorkbook wb, string tableName)
        {
            var sheet = wb.GetSheet(tableName);
            if (sheet == null)
            {
                throw new NotFoundTableException(tableName);
            }
            var table = new DataTable(tableName);

            // Columns A through T always exist, even for narrow or empty sheets.
            void CreateColumns()
            {
                for (int i = 0; i < 20; i++)
                {
                    table.Columns.Add(Convert.ToChar(65 + i).ToString());
                }
            }
            CreateColumns();

            var rows = sheet.GetRowEnumerator();
            while (rows.MoveNext())
            {
                var row = (HSSFRow)rows.Current;
                // LastCellNum is one past the last cell index, so a row ending at index 21
                // (LastCellNum 22) first adds columns U and V.
                while (table.Columns.Count < row.LastCellNum)
                {
                    table.Columns.Add(Convert.ToChar(65 + table.Columns.Count).ToString());
                }
                var dr = table.NewRow();
                for (int t = 0; t < row.LastCellNum; t++)
                {
                    // An absent cell gives null. Rows missing from the sheet are skipped by the
                    // enumerator, so table row positions need not match sheet row numbers.
                    var cell = row.GetCell(t);
                    dr[t] = cell?.ToString();
                }
                table.Rows.Add(dr);
            }
            return table;
        }
    }
}
