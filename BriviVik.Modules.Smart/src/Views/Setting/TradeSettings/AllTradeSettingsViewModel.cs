/*
 * View model for a trade settings screen, holding the view it is given and a TradeSettings object.
 * Whenever the DefineHelper singleton reports a single trade account, auto-login is switched off
 * on each assigned settings object. The list of selectable markets is built once, on first read,
 * from broker state and LoginOutItemList. A command turns the picked market into two boolean flags
 * that raise change notifications for binding.
 */
using DevExpress.Mvvm;
using System.ComponentModel;
using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Smart.ViewModels;
using BriviVik.Modules.Smart.Views.Setting;
using ZenleTec.Modules.Interfaces;

namespace BriviVik.Modules.Smart.Views.Setting.TradeSettings
{
    public class AllTradeSettingsViewModel : ViewModelCore
    {

        public IAllTradeSettingsView view { get; set; }

        public AllTradeSettingsViewModel(IAllTradeSettingsView view)
        {
            this.view = view;
        }
        private BriviVik.Modules.Model.Settings.TradeSettings tradeSettings;
        public BriviVik.Modules.Model.Settings.TradeSettings TradeSettings
        {
            get
            {
                return tradeSettings;
            }
            set
            {
                // The value is stored before the flag is cleared, so the override lands on the
                // object the getter later returns.
                tradeSettings = value;
                if (CyvaNix.Common.DefineHelper.Instance.IsSingleTradeAccount)
                {
                    tradeSettings.IsTradeAutoLogin = false;
                }
            }
        }

        //交易下单市场
        public enum NativeMarketType
        {
            [Description("未知市场")]
            UnknowMarket = 0,//未知格式
            [Description("国内期货")]
            CHNFutureMarket = 1,//国内期货
            [Description("国内证券")]
            CHNStockMarket = 2,//国内证券
            [Description("期权市场")]
            CHNOptionMarket = 4,//期权市场类型
            [Description("国外期货")]
            GlobalMarket = 8,//国外期货
            [Description("国外证券")]
            GlobalStockMarket = 16,//国外证券
            [Description("现货")]
            CHNSpotMarket = 32,//现货 
            [Description("外汇")]
            Forexs = 64,//外汇
            [Description("资讯")]
            TBNewsMarket = 128,//资讯
            [Description("查询快照")]
            CHNStockSnap = 256,//查询快照
            [Description("移动监控")]
            MobileMonitor = 512,//移动监控
        }
        private object marketType;
        public object MarketType
        {
            get
            {
                // Built on first read and cached, so later changes in broker state or
                // LoginOutItemList do not change the list.
                if (marketType == null)
                {
                    // With broker common functions disabled, only the domestic stock market is
                    // offered. Otherwise each LoginOutItemList value is cast through int to
                    // NativeMarketType.
                    var markTypes = ImageConsts.BrokerInfo.BrokerCommFuncDisabled() ? new[] { NativeMarketType.CHNStockMarket } : LoginOutItemList.GetValues().Select(x => (NativeMarketType)(int)x).ToArray();
                    marketType = EnumDescription<NativeMarketType>.Filter(markTypes);
                }
                return marketType;
            }
        }

        /// <summary>
        /// Starts as domestic futures, but IsFutureMarket stays false until the command runs.
        /// </summary>
        private NativeMarketType selectedMarkerTypeList = NativeMarketType.CHNFutureMarket;
        public NativeMarketType SelectedMarkerTypeList
        {
            get { return selectedMarkerTypeList; }
            set
            {
                selectedMarkerTypeList = value;
                RaisePropertyChanged("SelectedMarkerTypeList");
            }
        }
        private bool isFutureMarket;
        public bool IsFutureMarket
        {
            get
            {
                return isFutureMarket;
            }
            set
            {
                isFutureMarket = value;
                RaisePropertyChanged("IsFutureMarket");
            }
        }
        private bool isStoclkMarket;
        public bool IsStoclkMarket
        {
            get
            {
                return isStoclkMarket;
            }
            set
            {
                isStoclkMarket = value;
                RaisePropertyChanged("IsStoclkMarket");
            }
        }

        /// <summary>
        /// Both visibility properties are read live from DefineHelper and raise no change
        /// notification, so a binding sees the account mode only when it evaluates them.
        /// </summary>
        public bool MulAccountVisiblity
        {
            get
            {
                return !SingleAccountVisiblity;
            }
        }

        public bool SingleAccountVisiblity
        {
            get
            {
                return CyvaNix.Common.DefineHelper.Instance.IsSingleTradeAccount;
            }
        }

        DelegateCommand<NativeMarketType> selecteMarketCmd;
        public DelegateCommand<NativeMarketType> SelecteMarketCmd
        {
            get
            {
                // Created on first access and reused afterwards.
                return selecteMarketCmd ?? (selecteMarketCmd = new DelegateCommand<NativeMarketType>(SelecteMarketCmdExecute));
            }
        }

        /// <summary>
        /// For example, CHNStockMarket gives IsFutureMarket false and IsStoclkMarket true, and
        /// GlobalMarket clears both flags. Any other market leaves the flags as they were.
        /// SelectedMarkerTypeList is not updated here.
        /// </summary>
        void SelecteMarketCmdExecute(NativeMarketType native)
        {
            switch (native)
            {
                case NativeMarketType.CHNFutureMarket:
                    IsFutureMarket = true;
                    IsStoclkMarket = false;
                    break;
                case NativeMarketType.CHNStockMarket:
                    IsFutureMarket = false;
                    IsStoclkMarket = true;
                    break;
                case NativeMarketType.GlobalMarket:
                    IsFutureMarket = false;
                    IsStoclkMarket = false;
                    break;
                default:
                    break;
            }
        }
    }
}
