using System;
using System.Collections.Generic;
using System.IO;
using CyvaNix.Common;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Tests.CyvaNix
{
    public class MendedHelpersTests
    {
        // A file held open while its folder is copied is named in what the copy returns, also from a subfolder.
        [Fact]
        public void DirectoryCopyReturnsTheFileItCouldNotCopy()
        {
            string src = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string locked = Path.Combine(src, "sub", "b.txt");
            try
            {
                Directory.CreateDirectory(Path.Combine(src, "sub"));
                File.WriteAllText(Path.Combine(src, "a.txt"), "a");
                File.WriteAllText(locked, "b");
                using (new FileStream(locked, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    Assert.Equal("b.txt", FileHelper.DirectoryCopy(src, src + "copy"));
                }
            }
            finally
            {
                Directory.Delete(src, true);
                Directory.Delete(src + "copy", true);
            }
        }

        // A parameter row whose last column (e.g. 选项) is empty is still imported; a file that is not .csv is refused.
        [Fact]
        public void ReadCsvFileKeepsRowWithEmptyLastColumnAndRefusesOtherFiles()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            try
            {
                File.WriteAllText(file, "name,desc,value\r\nlen,length,\r\n");

                Assert.True(CsvHelper.ReadCsvFile(file, "name,desc,value", out string err, out List<List<string>> table));
                Assert.Single(table);
                Assert.Equal(new[] { "len", "length", "" }, table[0]);

                Assert.False(CsvHelper.ReadCsvFile(file + ".txt", "name,desc,value", out err, out table));
                Assert.NotNull(err);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // A settlement sheet row wider than 20 cells is read whole.
        [Fact]
        public void ReadExcelTakesRowsWiderThanTwentyCells()
        {
            var wb = new HSSFWorkbook();
            var row = wb.CreateSheet("s").CreateRow(0);
            for (int i = 0; i < 25; i++)
            {
                row.CreateCell(i).SetCellValue("c" + i);
            }
            var ms = new MemoryStream();
            wb.Write(ms);

            var table = ExcelIO.ConvertToDataSet(new MemoryStream(ms.ToArray()), new[] { "s" }).Tables[0];

            Assert.Equal("c24", table.Rows[0][24]);
        }

        // Two list numbers with no operator between them are a typing slip, not a valid expression.
        [Fact]
        public void SetExpressionMissingOperatorIsInvalid()
        {
            var datas = new List<List<object>> { new List<object> { 1 }, new List<object> { 2 } };
            var expression = new SetExpression();

            expression.Reset(datas, "1+2");
            Assert.True(expression.CheckSyntax());
            expression.Reset(datas, "1 2");
            Assert.False(expression.CheckSyntax());
        }
    }
}
