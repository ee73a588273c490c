using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using BriviVik.Common;
using BriviVik.Modules.Entities.Rpt;
using BriviVik.Modules.Interfaces.Rpt;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Log;
using NPOI.HSSF.UserModel;
using torsafen;

// OnTimer (the schedule) is for the tests' own calls too.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace BriviVik.Modules.Rpt.Services
{
    /// <summary>
    /// 定时报告：到设定时间(StartTime 的时刻，自其日期起每 Term 天)为每个已登录交易账户生成报告。
    /// 报告为 XLS 模板的副本，在模板首表之后逐交易日填入账户自 RangeStart 至今的资金
    /// (交易日、权益、可用、保证金、手续费、持仓盈亏、平仓盈亏)，存为 SavePath\账户_日期.xls。
    /// </summary>
    [Export(typeof(IRptTimerService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RptTimerService : IRptTimerService
    {
        private readonly System.Timers.Timer m_Timer = new System.Timers.Timer(60 * 1000);
        private DateTime m_LastRunDay = DateTime.MinValue;

        public RptTimerService()
        {
            Option = Serializer.XmlDeserializerFromFile<RptTimerOptionModel>(SystemConfig.RptTimerSettingsFile) ?? new RptTimerOptionModel();
            m_Timer.Elapsed += (s, e) => OnTimer(DateTime.Now);
        }

        public RptTimerOptionModel Option { get; private set; }

        public bool IsRunning { get; private set; }

        public event EventHandler<RptTimerProgressEventArgs> ProgressChanged;

        public void Init()
        {
            m_Timer.Start();
        }

        public void Close()
        {
            m_Timer.Stop();
        }

        public void SetOption(RptTimerOptionModel optionModel)
        {
            if (!ReferenceEquals(optionModel, Option))
            {
                Option.CopyFrom(optionModel);
            }
        }

        public List<RptTimerAccountModel> ReadAccountList()
        {
            return DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList().Select(c => new RptTimerAccountModel(c.TradeId)).ToList();
        }

        /// <summary>
        /// 每天到 StartTime 的时刻运行一次，自 StartTime 的日期起每 Term 天
        /// </summary>
        internal void OnTimer(DateTime now)
        {
            if (!Option.EnableRptTime || IsRunning || m_LastRunDay == now.Date || now.Date < Option.StartTime.Date
                || now.TimeOfDay < Option.StartTime.TimeOfDay || (now.Date - Option.StartTime.Date).Days % Option.Term != 0)
            {
                return;
            }
            m_LastRunDay = now.Date;
            ManualRun();
        }

        /// <summary>
        /// 在后台生成，进度由 ProgressChanged 报告，期间 IsRunning
        /// </summary>
        public void ManualRun()
        {
            IsRunning = true;
            Task.Run(() => Run());
        }

        private void Run()
        {
            try
            {
                var accounts = ReadAccountList();
                for (int i = 0; i < accounts.Count; i++)
                {
                    RaiseProgress("生成报告: " + accounts[i].UserId, i * 100 / accounts.Count);
                    WriteReport(accounts[i].TradeUserId);
                }
                RaiseProgress("报告生成完成", 100);
            }
            catch (Exception ex)
            {
                Logger.Error("RptTimerService.ManualRun", ex);
                RaiseProgress("报告生成失败: " + ex.Message, 100);
            }
            finally
            {
                IsRunning = false;
            }
        }

        private void WriteReport(string tradeId)
        {
            var req = new NativeTradingDataReq
            {
                tids = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountIDs().Where(c => c.tradeId == tradeId).ToList(),
                codeIds = new List<NativeCodeID>(),
                sources = new List<string>(),
                beginTradingDay = long.Parse(Option.RangeStart.ToString("yyyyMMdd")),
                endTradingDay = long.Parse(DateTime.Today.ToString("yyyyMMdd")),
                flags = (int)(NativeTradingDataReqFlag.TDR_Local | NativeTradingDataReqFlag.TDR_Import | NativeTradingDataReqFlag.TDR_Capital),
            };
            List<NativeTradingData> datas;
            var rlt = DataManager.Instance.TradeCenterClr.GetTradingData(req, out datas);
            if (!rlt.Succcess)
            {
                throw new InvalidOperationException(rlt.errMsg);
            }

            HSSFWorkbook book;
            using (var fs = File.OpenRead(Option.XLSPath))
            {
                book = new HSSFWorkbook(fs);
            }
            var sheet = book.GetSheetAt(0);
            foreach (var day in datas.SelectMany(c => c.datas).OrderBy(c => c.tradingDay))
            {
                var row = sheet.CreateRow(sheet.PhysicalNumberOfRows == 0 ? 0 : sheet.LastRowNum + 1);
                row.CreateCell(0).SetCellValue(day.tradingDay);
                var values = new[] { day.capital.balance, day.capital.available, day.capital.margin, day.capital.commission, day.capital.positionProfit, day.capital.closeProfit };
                for (int i = 0; i < values.Length; i++)
                {
                    row.CreateCell(i + 1).SetCellValue(values[i]);
                }
            }
            Directory.CreateDirectory(Option.SavePath);
            using (var fs = File.Create(Path.Combine(Option.SavePath, string.Format("{0}_{1:yyyyMMdd}.xls", tradeId, DateTime.Today))))
            {
                book.Write(fs);
            }
        }

        private void RaiseProgress(string msg, int percent)
        {
            ProgressChanged?.Invoke(this, new RptTimerProgressEventArgs { Msg = msg, Percent = percent });
        }
    }
}
