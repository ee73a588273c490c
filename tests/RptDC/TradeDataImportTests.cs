using System.IO;
using System.Threading;
using BriviVik.Base;
using NPOI.HSSF.UserModel;
using Xunit;
using ZenleTec.Modules.Rpt.Views;

namespace Tests.RptDC
{
    public class TradeDataImportTests
    {
        // The data centre's import button hands each chosen settlement sheet to the model: a sheet
        // without an account number fails to parse, counts as one failure and is not imported.
        [Fact]
        public void SettlementSheetWithoutAccountCountsAsFailedImport()
        {
            var path = Path.Combine(Path.GetTempPath(), "trade-import-" + System.Guid.NewGuid().ToString("N") + ".xls");
            var workbook = new HSSFWorkbook();
            var row = workbook.CreateSheet("客户交易结算日报").CreateRow(0);
            row.CreateCell(0).SetCellValue("交易日期");
            row.CreateCell(1).SetCellValue("20240105");
            using (var file = File.Create(path))
            {
                workbook.Write(file);
            }

            var stat = new OperationStatics();
            var progress = new ProgressHelper();
            progress.RegisterPayload("TradeDataUC", 1d);
            progress.Start();
            new TradeDataModel().ImportAsync(TradeDataModel.EImportType.Excel, path, progress, new CountProgressor(1), stat, CancellationToken.None).Wait();
            File.Delete(path);

            Assert.Equal(1, stat.FailCount);
            Assert.Equal(0, stat.SucceedCount);
        }
    }
}
