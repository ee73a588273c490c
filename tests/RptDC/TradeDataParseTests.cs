using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using torsafen;
using torsafen.FutureBiz;
using Xunit;
using ZenleTec;

namespace Tests.RptDC
{
    public class TradeDataParseTests
    {
        private static void Row(HSSFSheet sheet, int index, params string[] cells)
        {
            var row = sheet.CreateRow(index);
            for (int i = 0; i < cells.Length; i++)
            {
                row.CreateCell(i).SetCellValue(cells[i]);
            }
        }

        // A settlement sheet as the margin centre gives it: account, day and capital from the daily
        // report, one fill per row of the fill sheet under its header, up to the total line.
        [Fact]
        public void SettlementSheetGivesAccountDayCapitalAndFills()
        {
            var path = Path.Combine(Path.GetTempPath(), "trade-parse-" + System.Guid.NewGuid().ToString("N") + ".xls");
            var workbook = new HSSFWorkbook();
            var summary = (HSSFSheet)workbook.CreateSheet("客户交易结算日报");
            Row(summary, 0, "客户号：", "", "880001", "客户名称", "测试");
            Row(summary, 1, "交易日期", "2024-01-05");
            Row(summary, 2, "客户权益", "1000576.6", "平仓盈亏", "600");
            var fills = (HSSFSheet)workbook.CreateSheet("成交明细");
            Row(fills, 0, "成交明细");
            Row(fills, 1, "成交日期", "交易所", "合约", "买/卖", "投/保", "成交价", "手数", "开/平", "手续费", "成交序号");
            Row(fills, 2, "20240105", "中金所", "IF2507", "买", "投", "3900", "1", "开", "11.7", "T1");
            Row(fills, 3, "20240105", "中金所", "IF2507", "卖", "保", "3902", "1", "平今", "11.7", "T2");
            Row(fills, 4, "合计", "", "", "", "", "", "2");
            using (var file = File.Create(path))
            {
                workbook.Write(file);
            }

            string error = Exceller.Parse(path, out NativeTradingData data);
            File.Delete(path);

            Assert.Null(error);
            Assert.Equal("880001", data.tid.tradeId);
            var day = data.datas.Single();
            Assert.Equal(20240105, day.tradingDay);
            Assert.Equal(1000576.6, day.capital.balance);
            Assert.Equal(600, day.capital.closeProfit);
            Assert.Empty(day.poss);
            Assert.Equal(new[] { "T1", "T2" }, day.fills.Select(f => f.tradeNo).ToArray());
            var cover = day.fills[1];
            Assert.Equal("IF2507", cover.codeId.code);
            Assert.Equal(Direct.Sell, cover.direct);
            Assert.Equal(PositionType.CoverToday, cover.psType);
            Assert.Equal(AimType.Hedging, cover.aimType);
            Assert.Equal(3902, cover.tradePrice);
            Assert.Equal(1, cover.tradeVolume);
        }
    }
}
