using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Templates;
using BriviVik.Modules.Entities;
using torsafen;
using BriviVik.Modules.Common.Interface;
using ZenleTec.Services;
using ZenleTec.Services.Authen;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Entities.Tactic;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public partial class SuperChart : BaseUserControl, ICanPageTurn, ISuperChart, IWorkspacePart
    {
        public IPageTurnPolicy PageTurnPolicy { get; set; }

        #region ICanPageTurn 成员

        bool ICanPageTurn.CanTurn
        {
            get { return PageTurnPolicy != null; }
        }

        void ICanPageTurn.PageDown()
        {
            // Requests made during a turn are dropped, not queued.
            if (PageTurnPolicy == null || PageTurnPolicy.IsTurning) return;
            PageTurnPolicy.PageDown();
        }

        void ICanPageTurn.PageUp()
        {
            if (PageTurnPolicy == null || PageTurnPolicy.IsTurning) return;
            PageTurnPolicy.PageUp();
        }

        bool ICanPageTurn.IsTurning
        {
            get { return PageTurnPolicy.IsTurning; }
        }

        #endregion

        /// <summary>
        /// 是否使用自身的环境配置，默认false；如果调用者另行设置，主要用于大盘页面翻页，由于大盘页面翻页时，会把每个k线都插入到workspace中
        /// 主要是用于策略分析处
        /// </summary>
        private bool isUseWsSettings = false;

        public bool IsUseWsSettings
        {
            get { return isUseWsSettings; }
            set
            {
                isUseWsSettings = value;
                if (kLineChartInstance != null)
                {
                    kLineChartInstance.ViewModel.IsUseWsSettings = IsUseWsSettings;
                }
                if (timeSharingChartInstance != null)
                {
                    timeSharingChartInstance.ViewModel.IsUseWsSettings = IsUseWsSettings;
                }
            }
        }

        readonly ModuleItem template = null;

        readonly bool
        useExternalTemplate = false;

        public bool IgnoreTitle = false;

        /// <summary>
        /// KLineChart是否已经初始化了数据，通过配置调整大小，配置合约播放时
        /// KLineChart可能会要多次初始化数据
        /// </summary>
        private bool isInitKLineData = false;

        public bool IsKLineChart { get; private set; }

        /// <summary>
        /// tab页中快捷键切换fenshik和kline用到的合约
        /// </summary>
        private torsafen.NativeCodeID curCodeID;

        public torsafen.NativeCodeID CurCodeID
        {
            get { return curCodeID; }
            set
            {
                curCodeID = value;
                // A blank code is stored but not forwarded to either view.
                if (!string.IsNullOrWhiteSpace(curCodeID.code))
                {
                    if (kLineChartInstance != null)
                    {
                        // The template relation is re-read for the new code before the k-line
                        // switches, so the template's goods key matches it.
                        SetKChartRelationItem(this.kChartRelation, curCodeID);

                        kLineChartInstance.ViewModel.ChangeCodeIDExecute(curCodeID, false);
                    }
                    if (timeSharingChartInstance != null)
                    {
                        timeSharingChartInstance.ViewModel.ChangeCodeIDExecute(curCodeID);
                    }
                }
            }
        }

        private IList<TickDeepLevelModel> quotesList = null;

        private KChartRelationItem kChartRelation = null;

        private KChartTemplateItemData templateItemData = null;

        private QuotesType quotesType;

        /// <summary>
        /// 是否后台报价
        /// </summary>
        public bool IsQuote { get; set; }

        public QuotesType QuotesType
        {
            get { return quotesType; }
            set
            {
                quotesType = value;
                // Only the k-line is updated here. The time-sharing view gets QuotesType from Init
                // or from a switch.
                if (kLineChartInstance != null)
                {
                    kLineChartInstance.ViewModel.QuotesType = quotesType;
                }
            }
        }

        private KChartGraphUserControl kLineChartInstance;

        public KChartGraphUserControl KLineChartInstance
        {
            get
            {
                if (kLineChartInstance == null)
                {
                    // Any read of this property builds the view if it does not exist yet.
                    var viewModel = new KChartGraphUserControlModel(ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.TradeUnit.IGoodsSettingService>());
                    viewModel.DiplayMode = EKChartDisplayMode.Single;
                    viewModel.CurCodeID = CurCodeID;

                    kLineChartInstance = new KChartGraphUserControl();
                    kLineChartInstance.SetViewModel(viewModel);
                    viewModel.RegUIAction(new KChartFormAction(kLineChartInstance));
                    viewModel.RegInstance();
                    viewModel.RegWindow(null, "K线");

                    kLineChartInstance.ViewModel.CodeIDChanged += KlineViewModel_CodeIDChanged;

                    kLineChartInstance.KLineChart.KLineInited = this.KLineInited;

                    kLineChartInstance.NewKeyDown += SuperChart_KeyDown;    //在kchart窗口快捷键处理

                    // The view joins the ganged list only when ViewModel is already a
                    // BaseGangedViewModel.
                    if (ViewModel != null)
                    {
                        ViewModel.SubGangedViewModelList.Add(kLineChartInstance.ViewModel);
                    }
                }

                return kLineChartInstance;
            }
        }

        private DateTime? navigateTime;

        private TimeSharingChart timeSharingChartInstance;

        public TimeSharingChart TimeSharingChartInstance
        {
            get
            {
                if (timeSharingChartInstance == null)
                {
                    // The code and navigation time are read only here, so they must be set before
                    // the first read of this property.
                    timeSharingChartInstance = new TimeSharingChart(this.CurCodeID, this.navigateTime);

                    timeSharingChartInstance.ViewModel.CodeIDChanged += TimeSharingViewModel_CodeIDChanged;

                    timeSharingChartInstance.ViewModel.DateChanged += ViewModel_DateChanged;

                    timeSharingChartInstance.NewKeyDown += SuperChart_KeyDown;

                    timeSharingChartInstance.ChangeTermAction += this.ChangeTerm;

                    if (ViewModel != null)
                    {
                        ViewModel.SubGangedViewModelList.Add(timeSharingChartInstance.ViewModel);
                    }
                }

                return timeSharingChartInstance;
            }
        }

        private object lockHelper = new object();

        private bool isLoadTacticList;

        private bool isLoadDefatulSetting = true;

        /// <summary>
        /// K线是否已在初始化时载入了工作区配置
        /// </summary>
        private bool kchartLoadedWorkspaceSetting;

        #region 十字光标相关

        /// <summary>
        /// 是否显示十字光标
        /// </summary>
        public bool ShowCrossHair
        {
            get
            {
                TradeChart tradeChart;
                // Only the active view is read, but its getter builds that view if it is missing.
                if (!IsKLineChart)
                {
                    tradeChart = TimeSharingChartInstance.TradeChart;
                }
                else
                {
                    tradeChart = KLineChartInstance.KLineChart?.tradeChart;
                }

                if (tradeChart == null)
                {
                    return false;
                }
                else
                {
                    return tradeChart.ShowCrossHair;
                }
            }
        }

        /// <summary>
        /// 十字光标改变事件
        /// </summary>
        public event CrosshairIndexChangedDelegate CrosshairIndexChanged;

        public void RaiseCrosshairIndexChanged(double time)
        {
            if (CrosshairIndexChanged != null)
            {
                CrosshairIndexChanged(this, new CrosshairIndexChangedEventArgs() { XValue = time });
            }
        }

        /// <summary>
        /// 控件内部鼠标单击事件
        /// </summary>
        public event ChartClickDelegate ChartClick;

        public void RaiseChartClick(double time)
        {
            if (ChartClick != null)
            {
                ChartClick(this, new CrosshairIndexChangedEventArgs() { XValue = time });
            }
        }

        public delegate void ChartClickDelegate(object sender, CrosshairIndexChangedEventArgs e);

        #endregion
        public BriviVik.Modules.Common.ViewModels.BaseGangedViewModel ViewModel
        {
            get
            {
                // This is null when the base view model is not a BaseGangedViewModel.
                return base.ViewModel as BriviVik.Modules.Common.ViewModels.BaseGangedViewModel;
            }
            private set
            {
                base.ViewModel = value;
            }
        }
    }
}
