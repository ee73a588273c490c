using System;
using System.Collections.Generic;
using BriviVik.Modules.Model;
using CyvaNix.Common;
using torsafen;

namespace BriviVik.Modules.KChart.Services
{
    /// <summary>
    /// 一笔成交明细：包装 NativeDealList，记住与上一笔相比的涨跌，并据此给出开平性质。
    /// </summary>
    public class DealEntity
    {
        private readonly NativeDealList deal;

        public DealEntity(NativeDealList deal, NativeDealList lastDeal)
        {
            this.deal = deal;
            if (lastDeal != null && deal.price != lastDeal.price)
            {
                IsUp = deal.price > lastDeal.price;
            }
        }

        public NativeDealList GetDeal()
        {
            return deal;
        }

        public double Price => deal.price;

        public long Volume => deal.volume;

        public long OpenIntChg => deal.openIntChg;

        /// <summary>
        /// true 上涨，false 下跌，null 未知
        /// </summary>
        public bool? IsUp { get; private set; }

        /// <summary>
        /// 显示用的时间文本，由列表按行格式化
        /// </summary>
        public string FormatTime { get; set; }

        /// <summary>
        /// 价格高于上一笔为涨，低于为跌，持平沿用上一笔的涨跌
        /// </summary>
        public void SetIsUp(double? lastPrice, double price, bool? lastIsUp)
        {
            if (lastPrice == null || price == lastPrice.Value)
            {
                IsUp = lastIsUp;
            }
            else
            {
                IsUp = price > lastPrice.Value;
            }
        }

        public DateTime GetTime()
        {
            return NormalCommon.UnixMillTimeToDateTime(deal.time);
        }

        /// <summary>
        /// 开平性质：仓差等于现手为双开，等于负现手为双平，为零为换手，其余按涨跌分开仓或平仓
        /// </summary>
        public NativeFutureType FutureType
        {
            get
            {
                if (deal.volume <= 0 || IsUp == null) { return NativeFutureType.FT_UNKNOWN; }
                bool up = IsUp.Value;
                if (deal.openIntChg >= deal.volume) { return NativeFutureType.FT_DOUBLE_OPEN; }
                if (deal.openIntChg <= -deal.volume) { return NativeFutureType.FT_DOUBLE_CLOSE; }
                if (deal.openIntChg == 0) { return up ? NativeFutureType.FT_LONG_CHANGE : NativeFutureType.FT_SHORT_CHANGE; }
                if (deal.openIntChg > 0) { return up ? NativeFutureType.FT_LONG_OPEN : NativeFutureType.FT_SHORT_OPEN; }
                return up ? NativeFutureType.FT_SHORT_CLOSE : NativeFutureType.FT_LONG_CLOSE;
            }
        }
    }

    /// <summary>
    /// 盘口明细窗口保存到工作区的设置
    /// </summary>
    public class WorkspacePartSetting
    {
        public List<GroupID> GroupIds { get; set; } = new List<GroupID>();

        public NativeCodeID CodeID { get; set; }

        public string WorkspaceName { get; set; }
    }
}
