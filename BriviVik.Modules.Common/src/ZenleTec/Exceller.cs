using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using torsafen;
using torsafen.FutureBiz;
using CyvaNix.Common;
using ZenleTec.Services.GoodsProperty;

namespace ZenleTec
{
    /// <summary>
    /// 读取保证金监控中心下载的逐日结算单(.xls)：结算日报取账户、交易日与资金，成交明细取成交，持仓汇总取持仓。
    /// </summary>
    public static class Exceller
    {
        const string SummarySheet = "客户交易结算日报";
        const string FillSheet = "成交明细";
        const string PositionSheet = "持仓汇总";

        static readonly Dictionary<string, string> Exchanges = new Dictionary<string, string>
        {
            { "上期所", "SHFE" }, { "大商所", "DCE" }, { "郑商所", "CZCE" }, { "中金所", "CFFEX" }, { "能源中心", "INE" }, { "能源所", "INE" }, { "广期所", "GFEX" },
        };

        /// <summary>
        /// 返回错误信息，成功时为空
        /// </summary>
        public static string Parse(string path, out NativeTradingData data)
        {
            data = null;
            try
            {
                var summary = ExcelIO.ReadExcel(path, new[] { SummarySheet }).Tables[0];
                var account = FindValue(summary, "客户号");
                var date = ToDate(FindValue(summary, "交易日期") ?? FindValue(summary, "日期"));
                if (string.IsNullOrEmpty(account) || date == null)
                {
                    return "结算单中没有客户号或交易日期";
                }
                var tid = new NativeTradeAccountID { tradeId = account };
                var day = new NativeTradingData1Day
                {
                    tradingDay = int.Parse(date.Value.ToString("yyyyMMdd")),
                    capital = new Capital
                    {
                        tradeAcccount = tid,
                        balance = ToDouble(FindValue(summary, "客户权益")),
                        available = ToDouble(FindValue(summary, "可用资金")),
                        margin = ToDouble(FindValue(summary, "保证金占用")),
                        commission = ToDouble(FindValue(summary, "当日手续费")),
                        positionProfit = ToDouble(FindValue(summary, "持仓盯市盈亏")),
                        closeProfit = ToDouble(FindValue(summary, "平仓盈亏")),
                    },
                    poss = ReadRows(path, PositionSheet).Select(row => new PositionSizeRecord
                    {
                        tradeAcc = tid,
                        codeId = GetCodeID(row),
                        Long = new PositionSize { total = (long)ToDouble(Get(row, "买持仓")), avgPrice = ToDouble(Get(row, "买均价")) },
                        Short = new PositionSize { total = (long)ToDouble(Get(row, "卖持仓")), avgPrice = ToDouble(Get(row, "卖均价")) },
                    }).ToList(),
                    fills = ReadRows(path, FillSheet).Select(row => new Trade
                    {
                        tradeAcc = tid,
                        codeId = GetCodeID(row),
                        tradeNo = Get(row, "成交序号"),
                        direct = Get(row, "买卖") == "买" ? Direct.Buy : Direct.Sell,
                        psType = GetPositionType(Get(row, "开平")),
                        aimType = GetAimType(Get(row, "投保")),
                        price = ToDouble(Get(row, "成交价")),
                        tradePrice = ToDouble(Get(row, "成交价")),
                        volume = (long)ToDouble(Get(row, "手数")),
                        tradeVolume = (long)ToDouble(Get(row, "手数")),
                        commissionCharge = ToDouble(Get(row, "手续费")),
                        tradeDate = (ToDate(Get(row, "成交日期")) ?? date.Value).ToString("yyyyMMdd"),
                        tradeTime = ToDate(Get(row, "成交日期")) ?? date.Value,
                    }).ToList(),
                    orders = new List<Order>(),
                    closeDetails = new List<NativeCloseDetail>(),
                    posDetails = new List<NativePositionDetail>(),
                    codeExtras = new List<NativeTradingDataCodeExtra>(),
                };
                data = new NativeTradingData { tid = tid, datas = new List<NativeTradingData1Day> { day } };
                return null;
            }
            catch (XlsFormatException e)
            {
                return e.Message;
            }
            catch (Exception e) when (e is FormatException || e is System.IO.IOException)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// 表中"名称"格右边第一个非空格的内容；名称忽略空格与冒号
        /// </summary>
        static string FindValue(DataTable table, string name)
        {
            foreach (DataRow row in table.Rows)
            {
                for (int i = 0; i < table.Columns.Count - 1; i++)
                {
                    if (Clean(row[i] as string) != name)
                    {
                        continue;
                    }
                    for (int j = i + 1; j < table.Columns.Count; j++)
                    {
                        var value = (row[j] as string)?.Trim();
                        if (!string.IsNullOrEmpty(value))
                        {
                            return value;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 明细表：含"合约"的一行为表头，其下各行按表头取值，到空行或合计行为止；无此表为空
        /// </summary>
        static List<Dictionary<string, string>> ReadRows(string path, string sheet)
        {
            var rows = new List<Dictionary<string, string>>();
            DataTable table;
            try
            {
                table = ExcelIO.ReadExcel(path, new[] { sheet }).Tables[0];
            }
            catch (NotFoundTableException)
            {
                return rows;
            }
            List<string> header = null;
            foreach (DataRow row in table.Rows)
            {
                var cells = row.ItemArray.Select(it => Clean(it as string)).ToList();
                if (header == null)
                {
                    header = cells.Contains("合约") ? cells : null;
                    continue;
                }
                if (string.IsNullOrEmpty(cells[0]) || cells[0].StartsWith("合计") || cells[0].StartsWith("共"))
                {
                    break;
                }
                rows.Add(header.Select((name, i) => new { name, value = cells[i] }).Where(it => !string.IsNullOrEmpty(it.name))
                    .GroupBy(it => it.name).ToDictionary(it => it.Key, it => it.First().value));
            }
            return rows;
        }

        static string Clean(string text)
        {
            return text?.Replace("/", "").Replace(" ", "").Trim('：', ':');
        }

        static string Get(Dictionary<string, string> row, string name)
        {
            string value;
            return row.TryGetValue(name, out value) ? value : null;
        }

        static NativeCodeID GetCodeID(Dictionary<string, string> row)
        {
            var exchange = Get(row, "交易所") ?? string.Empty;
            string code;
            return GoodsPropertyService.Instance.GetCodeidByCodeExchange(Get(row, "合约") + "." + (Exchanges.TryGetValue(exchange, out code) ? code : exchange));
        }

        static PositionType GetPositionType(string text)
        {
            if (text == null || text.StartsWith("开"))
            {
                return PositionType.Open;
            }
            return text.Contains("今") ? PositionType.CoverToday : PositionType.Cover;
        }

        static AimType GetAimType(string text)
        {
            switch (text)
            {
                case "保":
                case "套保":
                    return AimType.Hedging;
                case "套利":
                    return AimType.Arbitrage;
                default:
                    return AimType.Speculate;
            }
        }

        static DateTime? ToDate(string text)
        {
            DateTime date;
            return DateTime.TryParseExact(text, new[] { "yyyy-MM-dd", "yyyyMMdd", "yyyy/MM/dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : (DateTime?)null;
        }

        static double ToDouble(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }
}
