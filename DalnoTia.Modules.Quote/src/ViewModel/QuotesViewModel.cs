using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using BriviVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Common.Quote;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;

namespace DalnoTia.Modules.Quote.ViewModel
{
    /// <summary>
    /// 行情报价列表：某一行情品种的合约行情，随行情推送刷新；点选的合约发给同组联动的窗口
    /// </summary>
    public class QuotesViewModel : BaseGangedViewModel
    {
        private readonly DepthMarketDataHelper depthMarketDataHelper = new DepthMarketDataHelper();

        /// <summary>
        /// 行情品种，为null时列出全部期货合约
        /// </summary>
        public QuotesType QuotesType { get; private set; }

        public List<TickDeepLevelModel> QuotesList { get; private set; } = new List<TickDeepLevelModel>();

        public NativeCodeID SelectedCodeID { get; set; }

        /// <summary>
        /// 列表中的合约有新行情时调用(在行情线程上)
        /// </summary>
        public Action RefreshUIAction;

        public QuotesViewModel(IUserControl view, QuotesType quotesType) : base(view)
        {
            QuotesType = quotesType;
            LoadQuotes();
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged += MarketDataDeepLevelData_DataDeepLevelDataChanged;
        }

        /// <summary>
        /// 所给合约的报价列表(如指数报价)
        /// </summary>
        public QuotesViewModel(IUserControl view, List<NativeCodeID> codeIDs) : base(view)
        {
            LoadQuotes(codeIDs);
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged += MarketDataDeepLevelData_DataDeepLevelDataChanged;
        }

        public List<NativeCodeID> CodeIDs => QuotesList.Select(x => x.TickEntity.CodeID).ToList();

        private void LoadQuotes()
        {
            LoadQuotes(QuotesType == null
                ? DataManager.Instance.DataCenter.ContractPropertyData.GetAllCodeID().Where(x => x.category == NativeCategory.CategoryFutures).ToList()
                : QuotesTypeDatas.GetCodeIDsByQuotesType(QuotesType));
        }

        private void LoadQuotes(List<NativeCodeID> codeIDs)
        {
            int index = 0;
            QuotesList = QuotesTypeDatas.GetTickEntityList(codeIDs).Select(x => new TickDeepLevelModel { Index = ++index, TickEntity = x }).ToList();
            if (QuotesList.Count > 0)
            {
                SelectedCodeID = QuotesList[0].TickEntity.CodeID;
            }
            depthMarketDataHelper.RefreshLastMarketDatas(QuotesList);
        }

        /// <summary>
        /// 本列表在SubscribeHelper中的窗口键：它只登记正的键，而Mono下GetHashCode有一半为负
        /// </summary>
        private int WindowKey => GetHashCode() & int.MaxValue;

        /// <summary>
        /// 选中合约并发给同组联动的窗口(图表、盘口等)
        /// </summary>
        public void SelectCode(NativeCodeID codeID)
        {
            SelectedCodeID = codeID;
            SendCodeId(codeID);
        }

        public void SubscribeVisibleCodes()
        {
            SubscribeHelper.SubscribeMarketData(CodeIDs, WindowKey);
        }

        public void UnSubscribeVisibleCodes()
        {
            SubscribeHelper.UnSubscribeQuote(WindowKey);
        }

        private void MarketDataDeepLevelData_DataDeepLevelDataChanged(object sender, DataDeepLevelDataArgs e)
        {
            var list = QuotesList;
            if (e.TickEntitys.Any(t => list.Any(x => x.TickEntity == t)))
            {
                RefreshUIAction?.Invoke();
            }
        }

        public override void Cleanup()
        {
            if (IsCleaned) { return; }
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -= MarketDataDeepLevelData_DataDeepLevelDataChanged;
            UnSubscribeVisibleCodes();
            depthMarketDataHelper.Dispose();
            base.Cleanup();
        }
    }
}
