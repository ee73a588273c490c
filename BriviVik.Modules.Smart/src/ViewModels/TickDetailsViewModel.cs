using System;
using System.ComponentModel;
using System.Linq;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;

namespace BriviVik.Modules.Smart.ViewModels
{
    /// <summary>
    /// 分笔成交明细：当前合约的行情逐笔到来时列出(最新的在前)，合约随联动组或键盘精灵切换
    /// </summary>
    public class TickDetailsViewModel : BaseGangedViewModel
    {
        private TickDeepLevelEntity currentTickEntity;
        private long lastTotalVol = -1;

        public torsafen.NativeCodeID CurCodeID { get; private set; }

        public BindingList<TickRow> Ticks { get; } = new BindingList<TickRow>();

        /// <summary>
        /// 合约切换或有新的分笔时调用(在行情线程上)
        /// </summary>
        public Action<Action> InvokeOnUI;

        public TickDetailsViewModel(IUserControl view, torsafen.NativeCodeID codeID) : base(view)
        {
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged += MarketDataDeepLevelData_DataDeepLevelDataChanged;
            ChangeCodeID(string.IsNullOrEmpty(codeID.code) ? CommonHelper.GetPreCodeID() : codeID);
        }

        private int WindowKey => GetHashCode() & int.MaxValue;

        public void ChangeCodeID(torsafen.NativeCodeID codeID)
        {
            SubscribeHelper.UnSubscribeQuote(WindowKey);
            CurCodeID = codeID;
            currentTickEntity = codeID.GetTickDeepLevelEntity();
            lastTotalVol = -1;
            Ticks.Clear();
            SubscribeHelper.SubscribeMarketData(new System.Collections.Generic.List<torsafen.NativeCodeID> { codeID }, WindowKey);
        }

        private void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, DataDeepLevelDataArgs e)
        {
            var tick = currentTickEntity;
            if (tick == null || !e.TickEntitys.Any(t => t.CodeID.Equals(tick.CodeID)) || tick.TotalVol == lastTotalVol)
            {
                return;
            }
            lastTotalVol = tick.TotalVol;
            // 时间为yyyyMMddHHmmss，取其时分秒
            var row = new TickRow { Time = (tick.Time % 1000000).ToString("00:00:00"), Price = tick.Last, Vol = tick.TickVol, Bid = tick.Bid0, Ask = tick.Ask0 };
            InvokeOnUI?.Invoke(() => Ticks.Insert(0, row));
        }

        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            if (gangedMsg.GangedType == GangedType.CodeID && !string.IsNullOrEmpty(gangedMsg.ContractCodeId.code) && !gangedMsg.ContractCodeId.Equals(CurCodeID))
            {
                InvokeOnUI?.Invoke(() => ChangeCodeID(gangedMsg.ContractCodeId));
            }
        }

        public override void Cleanup()
        {
            if (IsCleaned) { return; }
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -= MarketDataDeepLevelData_DataDeepLevelDataChanged;
            SubscribeHelper.UnSubscribeQuote(WindowKey);
            base.Cleanup();
        }

        /// <summary>
        /// 一笔行情
        /// </summary>
        public class TickRow
        {
            public string Time { get; set; }
            public double Price { get; set; }
            public long Vol { get; set; }
            public double Bid { get; set; }
            public double Ask { get; set; }
        }
    }
}
