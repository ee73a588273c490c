using System;
using System.Collections.Generic;
using torsafen;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Services.Quote
{
    /// <summary>
    /// 行情服务：实时行情包装类的生命周期，最新行情从DataManager的深度行情缓存读取。
    /// 出错时返回错误信息，空字符串表示成功。
    /// </summary>
    public class QuoteService : IDisposable
    {
        static QuoteService m_Instance = new QuoteService();
        public static QuoteService Instance
        {
            get
            {
                return QuoteService.m_Instance;
            }
        }

        bool m_isDisposed = false;
        CNativeRtQuoteManager m_RtQuoteManager = new CNativeRtQuoteManager();

        private MarketDataDeepLevelData m_MarketData
        {
            get { return DataManager.Instance.DataCenter.MarketDataDeepLevelData; }
        }

        public string Init()
        {
            return ErrorMsg.GetFormatErrorMsg(m_RtQuoteManager.Init());
        }

        /// <summary>
        /// 取最新五档行情；合约不在缓存或尚无行情时返回错误，data为只带合约的空行情
        /// </summary>
        public string GetLastMarketData(GoodsKey goodsKey, ref NativeDepthMarketData data)
        {
            NativeCodeID codeID = goodsKey.ConvertToCodeID();
            NativeTickDeepLevel tick = m_MarketData.GetTickDeepLevelEntity(codeID.id)?.GetTick();
            if (tick == null || tick.time == 0)
            {
                data = new NativeDepthMarketData() { codeId = codeID };
                return string.Format("{0}无最新行情", goodsKey.Goods);
            }
            data = new NativeDepthMarketData()
            {
                codeId = codeID,
                time = tick.time,
                open = tick.open,
                last = tick.last,
                high = tick.high,
                low = tick.low,
                volume = tick.tickVol,
                totalVol = tick.totalVol,
                openInt = tick.openInt,
                avgPrice = tick.avgPrice,
                totalTurnOver = tick.totalTurnOver,
                insideVol = tick.InsideVol,
                outsideVol = tick.OutSideVol,
                todayEntryVol = tick.TodayEntryVol,
                todayExitVol = tick.TodayExitVol,
                todayClose = tick.todayClose,
                settlePrice = tick.settlePrice,
                tickChg = tick.tickChg,
                status = tick.status,
                displayFlag = tick.displayFlag,
                timeOffset = tick.timeOffset,
                upperLimit = tick.upperLimit,
                lowerLimit = tick.lowerLimit,
                preSettlePrice = tick.preSettlePrice,
                preClosePrice = tick.preClosePrice,
                preOpenInt = tick.preOpenInt,
                bidAsks = tick.bidAsks,
            };
            return string.Empty;
        }

        /// <summary>
        /// 批量取最新Tick，datas与ids一一对应（重新生成）；无行情的合约位置为null，并在返回的错误信息中列出
        /// </summary>
        public string GetLastMarketDatas(List<NativeCodeID> ids, ref List<NativeTickDeepLevel> datas)
        {
            datas = new List<NativeTickDeepLevel>();
            List<string> missing = new List<string>();
            foreach (NativeCodeID id in ids)
            {
                NativeTickDeepLevel tick = m_MarketData.GetTickDeepLevelEntity(id.id)?.GetTick();
                if (tick == null || tick.time == 0)
                {
                    tick = null;
                    missing.Add(id.code);
                }
                datas.Add(tick);
            }
            return missing.Count == 0 ? string.Empty : string.Format("{0}无最新行情", string.Join(",", missing));
        }

        public void Close()
        {
            if (m_isDisposed)
                return;
            m_isDisposed = true;
            m_RtQuoteManager.Release();
        }

        public void Dispose()
        {
            Close();
            GC.SuppressFinalize(this);
        }
    }
}
