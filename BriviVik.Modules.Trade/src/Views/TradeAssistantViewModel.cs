/*
 * Hosts the trade assistant document. Every data property passes straight through to
 * ITradeAssistantService, so this view model holds no copy of the model, config, accounts or
 * goods. The constructor wires an open-order and a close-order sub view model to the service's
 * open and close settings and lists, then creates the commands. Start/stop and save first update
 * flags on the calling thread, then leave the service calls to background tasks that are started
 * and not awaited.
 */
using DevExpress.Mvvm;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BriviVik.Common;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Trade.Services;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;

namespace ZenleTec.Modules.Trade.Views
{
    [System.ComponentModel.Composition.Export(typeof(Views.TradeAssistantViewModel))]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class TradeAssistantViewModel : DocumentModuleViewModel
    {
        private ITradeAssistantService m_service;
        [System.ComponentModel.Composition.ImportingConstructor]
        public TradeAssistantViewModel(ITradeAssistantService service, IDocumentService documentservice)
        {
            // Only the service is checked for null; the document service is used straight away to
            // name the document.
            if (service == null)
            {
                throw new ArgumentNullException("service is null");
            }
            this.m_service = service;
            // These flags are set on the service's model object, not on this instance, each time a
            // view model is constructed.
            this.AssistantModel.FormLoaded = false;
            this.AssistantModel.EnableSaveConfig = false;

            this.DocumentService = documentservice;
            this.Caption = this.DocumentService.GenericDocumentName(typeof(Views.TradeAssistantViewModel));

            this.ChartFunction = Entities.WorkSpace.EChartFunction.None;
            // Both sub view models share one service; they differ only in the settings object and
            // in the account and goods lists they are given.
            this.OpenOrderViewModel = new TradeAssistantSubOrderViewModel(service);
            this.OpenOrderViewModel.Init(this.AssistantModel.OpenSetting, this.OpenAccounts, this.OpenGoods);
            this.CloseOrderViewModel = new TradeAssistantSubOrderViewModel(service);
            this.CloseOrderViewModel.Init(this.AssistantModel.CloseSetting, this.CloseAccounts, this.CloseGoods);

            InitCommands();
        }

        public TradeAssistantConfig AssistantConfig
        {
            get
            {
                return m_service.AssistantConfig;
            }
        }

        public TradeAssistantModel AssistantModel
        {
            get
            {
                return m_service.AssistantModel;
            }
        }

        public BindingList<AccountState> OpenAccounts
        {
            get
            {
                return m_service.OpenAccounts;
            }
        }

        public BindingList<AccountState> CloseAccounts
        {
            get
            {
                return m_service.CloseAccounts;
            }
        }

        public BindingList<GoodsKey> OpenGoods
        {
            get
            {
                return m_service.OpenGoods;
            }
        }

        public BindingList<GoodsKey> CloseGoods
        {
            get
            {
                return m_service.CloseGoods;
            }
        }

        public TradeAssistantSubOrderViewModel OpenOrderViewModel { get; set; }

        public TradeAssistantSubOrderViewModel CloseOrderViewModel { get; set; }

        public DelegateCommand StartOrStopCommand { get; set; }

        public DelegateCommand SaveConfigCommand { get; set; }

        public DelegateCommand HelpCommand { get; set; }

        private void InitCommands()
        {
            this.StartOrStopCommand = new DelegateCommand(StartOrStop_Executed);
            this.SaveConfigCommand = new DelegateCommand(SaveConfig_Executed);
            this.HelpCommand = new DelegateCommand(Help_Executed);
        }

        private void StartOrStop_Executed()
        {
            // Does nothing while the service has no config or model. The chained assignment flips
            // the model flag and copies the new value to the config: false becomes true in both,
            // and true becomes false in both.
            if (AssistantConfig == null || AssistantModel == null)
            {
                return;
            }
            this.AssistantConfig.TradeAssistantOpened = this.AssistantModel.TradeAssistantOpened = !this.AssistantModel.TradeAssistantOpened;
            // Runs after the flags change, in this order: the service starts or stops, then saves
            // its config to file.
            new System.Threading.Tasks.Task(() =>
            {
                m_service.StartOrStop();
                m_service.SaveConfigToFile();
            }).Start();
        }

        private void SaveConfig_Executed()
        {
            // The open and close settings must each enable at least one of the three cancel
            // options. The open side is checked first, and a failure on either side stops the save
            // with a warning.
            if (!this.OpenOrderViewModel.OrderSetting.afterOneSecCancelOrNot &&
                !this.OpenOrderViewModel.OrderSetting.delayCancelOrderOrNot &&
                !this.OpenOrderViewModel.OrderSetting.priceCancelOrderOrNot)
            {
                ClientMessage.ShowMessage("交易助手开仓单设置", torsafen.ENotifyMsgType.G_MSG_TRADE_HELPER, torsafen.ENotifyMsgLevel.Warning
                    , "条件撤单下,请选择至少一种撤单方式!");
                return;
            }
            if (!this.CloseOrderViewModel.OrderSetting.afterOneSecCancelOrNot &&
                !this.CloseOrderViewModel.OrderSetting.delayCancelOrderOrNot &&
                !this.CloseOrderViewModel.OrderSetting.priceCancelOrderOrNot)
            {
                ClientMessage.ShowMessage("交易助手平仓单设置", torsafen.ENotifyMsgType.G_MSG_TRADE_HELPER, torsafen.ENotifyMsgLevel.Warning
                    , "条件撤单下,请选择至少一种撤单方式!");
                return;
            }
            // Save is disabled before the background work begins; nothing in this view model sets
            // it true again.
            this.AssistantModel.EnableSaveConfig = false;
            new System.Threading.Tasks.Task(() =>
            {
                // Settings are pushed to the service, applied, and then StartOrStop runs, strictly
                // in this order.
                m_service.SetSettingsToCLR();
                m_service.ApplySetting();
                m_service.StartOrStop();
            }).Start();
        }

        private void Help_Executed()
        {
            // The help page path is appended to the base URL that DefineHelper returns, and the
            // result is opened through ExploerUrlWithUserToken.
            string url = DefineHelper.Instance.UrlInfo.GetUrl(EUrlType.EUT_helperurlpath) + @"/dist/index.html";
            CommonHelper.ExploerUrlWithUserToken(url, null, false);
        }
    }
}
