using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Services.Option;

namespace DalnoTia.Modules.Quote.ViewModel
{
    /// <summary>
    /// T型报价：一个期权系列(品种、标的、到期)按行权价排成看涨|行权价|看跌的行，随行情推送刷新
    /// </summary>
    public class OptionQuotesViewModel : BaseGangedViewModel
    {
        private readonly OptionContractData optionContractData = new OptionContractData();

        public TShapeQuoteData TShapeQuoteData { get; } = new TShapeQuoteData();

        /// <summary>
        /// 全部期权系列
        /// </summary>
        public List<OptionSeries> SeriesList { get; } = new List<OptionSeries>();

        /// <summary>
        /// 列表中的合约(或标的)有新行情时调用(在行情线程上)
        /// </summary>
        public Action RefreshUIAction;

        private List<NativeCodeID> codeIDs = new List<NativeCodeID>();

        public OptionQuotesViewModel(IUserControl view) : base(view)
        {
            optionContractData.UpdateOptionContractPropertyData();
            foreach (var category in optionContractData.GetOptionCategoryList())
            {
                foreach (var target in optionContractData.GetOptionTargets(category))
                {
                    foreach (var expiredDate in optionContractData.GetOptionExpiredDates(category, target))
                    {
                        SeriesList.Add(new OptionSeries(category, target, expiredDate));
                    }
                }
            }
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged += MarketDataDeepLevelData_DataDeepLevelDataChanged;
        }

        private int WindowKey => GetHashCode() & int.MaxValue;

        /// <summary>
        /// 列出所给系列的行并订阅其合约与标的的行情
        /// </summary>
        public void LoadSeries(OptionSeries series)
        {
            SubscribeHelper.UnSubscribeQuote(WindowKey);
            TShapeQuoteData.Clear();
            TShapeQuoteData.TargetTick = BriviVik.Modules.Services.Option.OptionHelper.GetTickEntity(series.Target.Target);
            TShapeQuoteData.InitailizeTShapeTick(optionContractData.GetContractPropertyList(series.Category, series.Target, series.ExpiredDate));
            TShapeQuoteData.SortDisplayTickEntities();
            TShapeQuoteData.SetStrikePriceTypeByTargetPrice();
            codeIDs = TShapeQuoteData.TShapeTickEntities.SelectMany(x => new[] { x.Call.CodeID, x.Put.CodeID }).ToList();
            if (TShapeQuoteData.TargetTick != null)
            {
                codeIDs.Add(TShapeQuoteData.TargetTick.CodeID);
            }
            SubscribeHelper.SubscribeMarketData(codeIDs, WindowKey);
        }

        /// <summary>
        /// 选中合约并发给同组联动的窗口
        /// </summary>
        public void SelectCode(NativeCodeID codeID)
        {
            SendCodeId(codeID);
        }

        private void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, DataDeepLevelDataArgs e)
        {
            var list = codeIDs;
            if (e.TickEntitys.Any(t => list.Contains(t.CodeID)))
            {
                RefreshUIAction?.Invoke();
            }
        }

        public override void Cleanup()
        {
            if (IsCleaned) { return; }
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -= MarketDataDeepLevelData_DataDeepLevelDataChanged;
            SubscribeHelper.UnSubscribeQuote(WindowKey);
            base.Cleanup();
        }
    }

    /// <summary>
    /// 一个期权系列：品种、标的与到期
    /// </summary>
    public class OptionSeries
    {
        public OptionSeries(ContractCategory category, TargetInfo target, ContractExpiredInfo expiredDate)
        {
            Category = category;
            Target = target;
            ExpiredDate = expiredDate;
        }

        public ContractCategory Category { get; }

        public TargetInfo Target { get; }

        public ContractExpiredInfo ExpiredDate { get; }

        public override string ToString()
        {
            return $"{Target.Target} {ExpiredDate.ExpiredType}{ExpiredDate.ExpiredDate}".Trim();
        }
    }
}
