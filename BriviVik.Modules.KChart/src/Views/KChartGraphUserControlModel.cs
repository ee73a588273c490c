/*
 * Backs one chart window of candlestick ("K-line") layers and formula overlays, keeping three
 * views of the same state in step. TradeModel holds the layers (goods) and formulas, the trade
 * solution service runs them, and ViewAction draws them. Most edits follow one pattern: change
 * TradeModel at once, update the view, then send the change to the service with a failure callback
 * that restores the old state. View work from those callbacks is queued in m_ViewActionQueue.
 * Refresh is the pump that must be called repeatedly: it applies ganged code changes, runs queued
 * view actions, then pops service events and routes each to a handler that dequeues its data.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Entities;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix;
using static BriviVik.Modules.KChart.Views.CKLineGraph;
using System.Threading.Tasks;
using DevExpress.Mvvm.DataAnnotations;
using Microsoft.Practices.ServiceLocation;
using CyvaNix.Log;
using CyvaNix.Common;
using BriviVik.Modules.Services;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Services.Tactic;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Modules.Interfaces.Insert;
using System.ComponentModel.Composition.Hosting;
using torsafen;
using BriviVik.Common.Interface;
using BriviVik.Entities.Enums;
using BriviVik.Modules.Interfaces;
using DevExpress.Mvvm.POCO;
using LanroVik;
using ZenleTec.Modules.Entities;
using ZenleTec.Services;
using BriviVik.Modules.KChart.Properties;
using Resources = BriviVik.Common.Resources;
using BriviVik.Common.Common;
using BriviVik.Common.Services;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Rpt.Views;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Trade;
using DevExpress.Data.Filtering;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BriviVik.Modules.KChart.Views.Chart;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Services.Model.Trade;
using TradeSolutionModel = ZenleTec.Modules.Entities.KChart.TradeSolutionModel;
using ZenleTec.Services.Model.Authen;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.Model.Templates;
using System.Drawing;
using System.IO;
using System.Text;
using BriviVik.Modules.Common.View.Common;
using torsafen.FutureBiz;
using BriviVik.Common.CustomQuote;

namespace BriviVik.Modules.KChart.Views
{
	/// <summary>
	/// K线图视图
	/// </summary>
    /// <summary>
    /// 点图 / K线图 控件的模型类
    /// </summary>
    /// <summary>
    /// K线视图的视图模型
    /// </summary>
    [Export(typeof(KChartGraphUserControlModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class KChartGraphUserControlModel : BaseGangedViewModel, IDocumentContent, IKChartGraphInstance
	{
		/// <summary>
		/// Injected through the importing constructor and used to build default goods settings for
		/// a code in InsertMasterInstrument(DataRangeSetting) and InternalInsertChildInstrument.
		/// </summary>
		private ZenleTec.Modules.Interfaces.TradeUnit.IGoodsSettingService m_GoodsSettingService;
		public Action ActionSetFocus;
		/// <summary>
		/// Number of data-range zoom steps taken since OrgSampleCount was last assigned;
		/// ReloadByChangeDataRange adds 1000 samples per step on top of OrgSampleCount.
		/// </summary>
		private int changeSampleCount;
		/// <summary>
		/// Sample count read from the data range setting in InitData; it is the base that zoom
		/// steps are added to.
		/// </summary>
		private long orgSampleCount;
		/// <summary>
		/// Only ReloadByChangeDataRange raises this, and assigning OrgSampleCount resets it to
		/// zero.
		/// </summary>
		public int ChangeSampleCount
		{
			get
			{
				return changeSampleCount;
			}
			private set
			{
				changeSampleCount = value;
			}
		}
		/// <summary>
		/// Assigning a new base also zeroes changeSampleCount, so a reload after InitData starts
		/// again from the new base rather than adding old zoom steps to it.
		/// </summary>
		public long OrgSampleCount
		{
			get
			{
				return orgSampleCount;
			}
			set
			{
				orgSampleCount = value;
				changeSampleCount = 0;
			}
		}
		/// <summary>
		/// Lazily clones the global commodity settings on first read. Because InitData assigns its
		/// argument, which may be null, a null assignment makes the next read clone the global
		/// settings again instead of keeping null.
		/// </summary>
		public CommoditySettingsEntity CommoditySettings
		{
			get
			{
				return commoditySettings ?? (commoditySettings = SysGlobals.GlSysSettings.SysQuoteSettings.CommoditySettings.Clone() as CommoditySettingsEntity);
			}
			set
			{
				commoditySettings = value;
			}
		}

		private CommoditySettingsEntity commoditySettings;
		/// <summary>
		/// Backing field for CurTradeAccID; it is only read and written through that property.
		/// </summary>
		private torsafen.NativeTradeAccountID curTradeAccID;
		/// <summary>
		/// Current contract code; the CurCodeID setter substitutes a previous code for an empty
		/// one, while several methods write this field directly to skip that substitution and the
		/// CodeIDChanged event.
		/// </summary>
		private torsafen.NativeCodeID m_CurCodeID;
		private QuotesType quotesType;
		private torsafen.NativeTimeType timeType;
		/// <summary>
		/// Set on the first Close call so a second call returns at once instead of unregistering
		/// and disposing twice.
		/// </summary>
		private bool isClosing;
		/// <summary>
		/// Starts as an empty model and SetFixedName replaces it with a copy. GetUnitName returns
		/// it whenever it is non-null, GetNewUnitNameBaseModel returns it when its UnitName is set,
		/// and StartAutoTradeStatu returns early whenever it is non-null.
		/// </summary>
		private UnitNameBaseModel m_FixedName = new UnitNameBaseModel();
		/// <summary>
		/// Window registered by RegWindow; RefreshTitle rewrites its Text and Close clears the
		/// reference.
		/// </summary>
		private Form m_window;
		/// <summary>
		/// Group part of the unit name; SetGroupName replaces an empty value with a fixed default
		/// literal before it is used to build the solution name.
		/// </summary>
		private string m_strGroupName = string.Empty;
		/// <summary>
		/// Key returned by RegInstance for the instance manager; Close unregisters it only when
		/// RegInstance was called.
		/// </summary>
		private string m_KLineInstanceID;
		private ITradeSolutionService m_TradeSolutionService;
		/// <summary>
		/// Times one Refresh pass so the event loop can leave after 300 ms and let the window
		/// repaint.
		/// </summary>
		private Stopwatch watchRefresh = new Stopwatch();
		/// <summary>
		/// True only while HandelViewAction applies a code that came from a ganged message, so
		/// SendKlineCodeId does not send that same code back out.
		/// </summary>
		private bool m_receiveGanging = false;
		private const int C_BARNUMPERDRW = 50000;
		/// <summary>
		/// Scratch list reused for every bar in RefreshStrategyTradeSignal; it is cleared before
		/// each bar's signals are filtered into it.
		/// </summary>
		private List<ChartTradeSignal> m_TradeSignalsList = new List<ChartTradeSignal>();
		/// <summary>
		/// Layer id of the last master inserted by InsertMasterInstrument or BatchInsertInstrument.
		/// SwitchInstrument, RefreshTermCheckStatus and ChangeTerm compare against it to decide
		/// whether a change affects the main code and term.
		/// </summary>
		private int masterLayerIndex;
		/// <summary>
		/// Actions posted by service failure callbacks, batch inserts and title updates;
		/// HandelViewAction runs at most 50 of them per Refresh and only once the chart has been
		/// started.
		/// </summary>
		private ConcurrentQueue<Action> m_ViewActionQueue = new ConcurrentQueue<Action>();
		/// <summary>
		/// Codes received from ganged messages; HandelViewAction drains the whole queue and applies
		/// only the last code.
		/// </summary>
		private ConcurrentQueue<torsafen.NativeCodeID> changeCodeIDQueue = new ConcurrentQueue<torsafen.NativeCodeID>();
		/// <summary>
		/// Name last pushed to the trade solution; UpdateSolutionName skips the push when the newly
		/// built name equals it.
		/// </summary>
		private UnitNameBaseModel cacheUnitName = new UnitNameBaseModel();
		/// <summary>
		/// Backing field for WorkSpaceName; an empty value makes UpdateSolutionName do nothing.
		/// </summary>
		private string workSpaceName = string.Empty;
		/// <summary>
		/// Rows of an open data window; the refresh handlers append to it only when it is non-null.
		/// </summary>
		private  BindingList<UIKLine> m_KLineDataOnDataWin;
		/// <summary>
		/// Layers whose data is being reloaded by DataRefresh_Executed. A layer present here blocks
		/// a second refresh until ClearKLineData, MoveAllShowIndex or CoverGoods removes it.
		/// </summary>
		private  Dictionary<int,bool> m_htRefreshLayer = new Dictionary<int, bool>();
		private ExportDebugInfoViewModel _ExportDebugInfoViewModel;
		/// <summary>
		/// Two-step gate in IsAllowDataRangeZoom: the first qualifying key press only arms it and
		/// the second one lets the zoom through.
		/// </summary>
		private bool isReadyZoom = false;
		/// <summary>
		/// Time of the previous zoom key press, used to reject presses that come within
		/// SysGlobals.MouseWheelRepeatTime.
		/// </summary>
		private DateTime lastPressKeyTime;
		/// <summary>
		/// Becomes true only when StartOrStop(true) passes both promotion checks. The Refresh event
		/// loop and the queued view actions run only while it is true, and the LayerSetting event
		/// sets it back to false when a recreated layer set fails the promotion check.
		/// </summary>
		private bool m_startEnable;
		/// <summary>
		/// Builds the view model in a fixed order: title and display mode, a fresh TradeModel, all
		/// commands, a handler for tactic reloads, then a new trade solution service whose id
		/// becomes TradeModel.SolutionID and which is registered with the instance service. The
		/// layer display callbacks are wired before the trade settings are pushed, because pushing
		/// settings may already query them.
		/// </summary>
		[ImportingConstructor]
        public KChartGraphUserControlModel(ZenleTec.Modules.Interfaces.TradeUnit.IGoodsSettingService service)
		{
			Title = "K线";
			m_GoodsSettingService = service;
			// Resolved from the service locator here even though the property carries [Import], so
			// it is set whether or not composition fills it.
			this.InsertGoodsService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Insert.IInsertGoodsService>();
		    // Multi mode makes IsHandleGoodsChanged false, so ganged code messages are ignored
		    // until DiplayMode is set to Single.
		    this.DiplayMode = EKChartDisplayMode.Multi;
			TradeModel = new TradeSolutionModel();
			TradeModel.ReadSolumnNameFunc = new Func<string>(ReadSolumnName);
			this.IsInited = false;
			KLinePageSettingCommand = new DelegateCommand(KLinePageSetting_Executed);
			// EnableBatchGoodsSetting is a static read once here; changing it later does not
			// change the command of an existing instance.
			if (EnableBatchGoodsSetting)
				KLineGoodsSettingCommand = new DelegateCommand(KLineBatchGoodsSetting_Executed);
			else
				KLineGoodsSettingCommand = new DelegateCommand(KLineGoodsSetting_Executed);
			BatchSettingCommand = new DelegateCommand(BatchSetting_Executed);
			KLineTacticsSettingCommand = new DelegateCommand(KLineTacticsSetting_Executed);
			ParamDynamicChangeCommand = new DelegateCommand(ParamDynamicChange_Executed);
			InsertGoodsCommand = new DelegateCommand(InsertGoods_Executed);
			InsertTaticsCommand = new DelegateCommand(InsertTatics_Executed);
			InsertTaticsAndGoodsCommand = new DelegateCommand(InsertTaticsAndGoods_Executed);
			T1TermCommand = new DelegateCommand(T1Term_Executed);
			S10TermCommand = new DelegateCommand(S10Term_Executed);
			NSTermCommand = new DelegateCommand(NSTerm_Executed);
			M1TermCommand = new DelegateCommand(M1Term_Executed);
			M5TermCommand = new DelegateCommand(M5Term_Executed);
			M15TermCommand = new DelegateCommand(M15Term_Executed);
			M30TermCommand = new DelegateCommand(M30Term_Executed);
			H1TermCommand = new DelegateCommand(H1Term_Executed);
			H4TermCommand = new DelegateCommand(H4Term_Executed);
			NMTermCommand = new DelegateCommand(NMTerm_Executed);
			D1TermCommand = new DelegateCommand(D1Term_Executed);
			NDTermCommand = new DelegateCommand(NDTerm_Executed);
			W1TermCommand = new DelegateCommand(W1Term_Executed);
			MNTermCommand = new DelegateCommand(MNTerm_Executed);
			ParamOptimizeCommand = new DelegateCommand(ParamOptimize_Executed);
			// The can-execute delegate always returns true, so this command is never disabled.
			ProfitTestCommand = new DelegateCommand(ProfitTest_Executed, ProfitTest_CanExecuted);
			OptimizeRptManagerCommand = new DelegateCommand(OptimizeRptManager_Executed);
			BatchInsertOptimizeTaskCommand = new DelegateCommand(BatchInsertOptimizeTask_Executed);
			DataWindowCommand = new DelegateCommand(DataWindow_Executed);
			DataRefreshCommand = new DelegateCommand(DataRefresh_Executed);
			CloseWinCommand = new DelegateCommand(CloseWin_Executed);
			KeyDownCommand = new DelegateCommand<KeyEventArgs>(this.KeyDown_Executed);
			this.KeyPressCommand = new DelegateCommand<KeyPressEventArgs>(this.KeyPress_Executed);
			CopyChartCommand = new DelegateCommand(CopyChart_Executed);
			CopyTacticCommand = new DelegateCommand(CopyTactic_Executed);
			CopyChartAndTacticCommand = new DelegateCommand(CopyChartAndTactic_Executed);
			// Both paste commands are enabled from CKChartCopyHelper's copy flag;
			// RaisePastToChartCanExecute must be called after a copy so bound menus re-query them.
			PastToChartCommand = new DelegateCommand(PastToChart_Executed, PastToChart_CanExecuted);
			PastToChartWithInsertTacticCommand = new DelegateCommand(PastToChartWithInsertTactic_Executed, PastToChartWithInsertTactic_CanExecuted);
			ApplyTemplateCommand = new DelegateCommand(ApplyTemplate_Executed);
			SaveAsTemplateCommand = new DelegateCommand<Object[]>(this.SaveAsTemplate_Executed);
			PositionCalculationCommand = new DelegateCommand(PositionCalculation_Executed);
			ImportTradeUnitCommand = new DelegateCommand(ImportTradeUnit_Executed);
			ExportTradeUnitCommand = new DelegateCommand(ExportTradeUnit_Executed);
			AddToCustomQuoteCommand = new DelegateCommand<CustomQuoteItem>(AddToCustomQuote_Executed);
			EditorTacticsCommand = new DelegateCommand(EditorTactics_Executed);
			DeleteTaticsCommand = new DelegateCommand(DeleteTatics_Executed);
			QuickSendCommand = new DelegateCommand(QuickSend_Executed);
			CombiSendCommand = new DelegateCommand(CombiSend_Executed);
			EnableBatchSendCommand = new DelegateCommand(EnableBatchSend_Executed);
			AppendToBatchSendCommand = new DelegateCommand(AppendToBatchSend_Executed);
			ExportDebugInfoCommand = new DelegateCommand(ExportDebugInfo_Executed);

			// Close removes this handler; without that the tactic manager would keep this instance
			// alive and keep calling it.
			Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>().ReLoadTactics +=new EventHandler<ReLoadTacticEventArgs>(HandleReLoadTactics);
			
			m_TradeSolutionService = new CTradeSolutionService();
			// The solution's ID becomes TradeModel.SolutionID, which appears in every log line
			// this class writes.
			TradeModel.SolutionID = m_TradeSolutionService.TradeSolution.ID();

			// RegisterInstance receives the current RefID and its return value is stored back as
			// the RefID; Close passes that RefID to UnRegisterInstance.
			m_TradeSolutionService.RefID = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.TradeUnit.IInstanceService>().RegisterInstance(m_TradeSolutionService.RefID, TradeModel);
			
			// These callbacks let the service ask, per layer or per strategy and layer, whether
			// output should be shown, reading the answer from TradeModel.
			m_TradeSolutionService.FuncReadLayerDisplayMode = new Func<int, bool>(ReadLayerDisplayMode);
			m_TradeSolutionService.Spi.FuncReadLayerDisplayMode = new Func<int, bool>(ReadLayerDisplayMode);
			m_TradeSolutionService.Spi.FuncReadStrategyLayerDisplayMode = new Func<string, long, bool>(ReadStrategyLayerDisplayMode);

			// Every TradeGoodsModel created later copies this value into its
			// KChartGoodsDataSetting.
			TradeQuoteType = ZenleTec.Services.Model.GoodsProperty.eTradeQuoteType.ByGoodsSetting;
			// The null-conditional chain skips the system tactic setting when any level is
			// missing, leaving TradeModel's own default in place.
			if (SysGlobals.GlSysSettings.SysTradeSettings?.ProgramTradeSysSetting?.TacticTradeSetting?.TradeSetting != null)
			{
				TradeModel.SetTacticTradeSetting(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.TradeSetting);
			}

			// Each of these pushes a TradeModel setting to the service so both start with the same
			// trade, ignore, confirm and dialog settings.
			SetChartTradeSetting(TradeModel.StrategyTradeSetting.TradeSetting);

			SetIgnoreSingle(TradeModel.ProgramTradeSetting.IgnoreSetting);

			SetOrderConfirm(TradeModel.ProgramTradeSetting.ExSetting.OrderUserConfirm);

			SetStrategyShowDialog(TradeModel.ProgramTradeSetting.ExSetting.StrategyShowDialog);
		}
        public void setSubWithGqs()
        {
            m_TradeSolutionService.TradeSolution.SetSubWithQuant();
        }
		/// <summary>
		/// Joins the solution's workspace, group and unit names with "@", for example "ws@Group@1".
		/// </summary>
		private string ReadSolumnName()
		{
			var groupkey = TradeSolutionService.TradeSolution.GetName();
			return groupkey.workspace_name + "@" + groupkey.group_name + "@" + groupkey.unit_name;
		}
        public BriviVik.Modules.Common.Forms.BaseUserControl BaseView
        {
            get;
            set;
        }
		/// <summary>
		/// Passes straight through to the trade solution service; ModuleItem.IsUICanModify reads it
		/// to decide whether formulas may be edited.
		/// </summary>
		public torsafen.NativeImportSetting ModuleImportSetting
		{
			get
			{
				return TradeSolutionService.ModuleImportSetting;
			}
			set
			{
				TradeSolutionService.ModuleImportSetting = value;
			}
		}
        public bool IsUseWsSettings { get; set; }

        public bool IsLoadTacticList { get; set; } = true;

        public torsafen.NativeTradeAccountID CurTradeAccID
		{
			get
			{
				return curTradeAccID;
			}
			set
			{
				curTradeAccID = value;
			}
		}

        /// <summary>
        /// The change test runs against the incoming value before substitution: an empty code is
        /// replaced by CommonHelper.GetPreCodeID(), and CodeIDChanged is raised whenever the
        /// incoming value differed from the old one, even if the substituted code equals the old
        /// one.
        /// </summary>
        public torsafen.NativeCodeID CurCodeID
        {
            get 
            { 
                return m_CurCodeID; 
            }
            set
            {
                bool nCodeIDChg = !(this.m_CurCodeID.Equals(value));

                if (String.IsNullOrEmpty(value.code))
                {
                    m_CurCodeID = CommonHelper.GetPreCodeID();
                }
                else
                {
                    m_CurCodeID = value;
                }

                if (nCodeIDChg)
                    CodeIDChanged?.Invoke(this, null);
            }
        }

        public QuotesType QuotesType
        {
            get 
            {
                return quotesType;
            }
            set 
            {
                quotesType = value;
            }
        }
        public torsafen.NativeTimeType TimeType
        {
            get 
            {
                return timeType;
            }
            set 
            {
                timeType = value;
                this.RaisePropertyChanged("TimeType");
            }
        }

        /// <summary>
        /// Gives the position of the current code in QuotesList as "index/count", for example
        /// "3/20"; it is empty when the list is null or does not contain the code.
        /// </summary>
        public string CodeIDSeq
        {
            get
            {
                if (this.QuotesList == null) 
                {
                    return string.Empty;
                }

                var data = QuotesList.FirstOrDefault(it => it.TickEntity.CodeID.Equals(this.CurCodeID));

                if (data == null)
                {
                    return string.Empty;
                }

                return string.Format("{0}/{1}", data.Index, this.QuotesList.Count);
            }
        }

        public IList<TickDeepLevelModel> QuotesList { get; set; }

        /// <summary>
        /// True when QuotesList is null or holds no items.
        /// </summary>
        public bool NoQuotesList
        {
            get
            {
                var data = QuotesList?.Any();
                return !(data ?? false);
            }
        }

        public bool InWorkspace { get; set; }

        /// <summary>
        /// Raised by the CurCodeID setter with null event arguments.
        /// </summary>
        public EventHandler CodeIDChanged
        {
            get;
            set;
        }

        /// <summary>
        /// Raised by FireTimeTypeChanged after TimeType has been recomputed from CommoditySettings.
        /// </summary>
        public EventHandler TimeTypeChanged
        {
            get;
            set;
        }
        /// <summary>
        /// Loads the chart's first state: copies system trade settings into TradeModel and the
        /// service, picks the data range from the commodity settings, inserts the master layer for
        /// the current code, adds the default template formulas unless opened from a workspace,
        /// then publishes the time type. IsInited is set in finally, so a failure is logged and the
        /// chart still counts as initialised.
        /// </summary>
        public void InitData(CommoditySettingsEntity cse = null)
        {
            try
            {
                TradeModel.TacticTradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.TradeSetting);
                TradeModel.ProgramTradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.GetProgramTradeSetting());
                m_TradeSolutionService.SetChartTradeSetting(TradeModel.TacticTradeSetting);
                // A null cse leaves the backing field null, so the next CommoditySettings read
                // clones the global settings.
                this.CommoditySettings = cse;

                var gss = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.TradeUnit.IGoodsSettingService>();
                DataRangeSetting drs = null;
                if (gss != null)
                {
                    // The goods setting service turns the commodity settings into a data range;
                    // without it a default DataRangeSetting is used.
                    drs = gss.ConveretToDataRangeSetting(this.CommoditySettings);
                }
                else
                {
                    drs = new DataRangeSetting();
                }
                // Assigning OrgSampleCount also clears any zoom steps from before.
                this.OrgSampleCount = drs.SampleValue;
                
                if (string.IsNullOrEmpty(CurCodeID.code))
                {
                    // Going through the setter makes an empty code fall back to
                    // CommonHelper.GetPreCodeID().
                    CurCodeID = this.m_CurCodeID;
                }

                // The check is repeated because the fallback code can also be empty; the master
                // layer is still inserted with that empty key.
                if (string.IsNullOrEmpty(CurCodeID.code))
                    CyvaNix.Log.Logger.Info("初始化K线时，读取合约属性出错！");

                drs.DataRange.GoodsKey = new GoodsKey(CurCodeID);
                this.InsertMasterInstrument(drs);

                if (!IsUseWsSettings && IsLoadTacticList) //如果不是工作区打开，追加到SolutionEngine默认公式
                {
                    var cTacticSettings = ReadFormularTemplateSettings();

                    InsertStrategyes(cTacticSettings);
                }
                
                FireTimeTypeChanged();
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error(ex.ToString());
            }
            finally
            {
                this.IsInited = true;
            }
        }

        /// <summary>
        /// Takes the first default template for the main layer's category and returns fresh tactic
        /// settings built from its list; with no template it returns an empty list.
        /// </summary>
        public List<CTacticSetting> ReadFormularTemplateSettings()
        {
            var tempQuery = CKChartTemplateHelper.Instance.GetDefaultTemplate(this.GetMainGoodsCategory());
            if (tempQuery.Count < 1)
            {
                return new List<CTacticSetting>();
            }

            return CKChartCopyHelper.Instance.GetNewTacticSettings(tempQuery[0].TacticSettings, null, true);
        }

        /// <summary>
        /// Does nothing once initialised. With delayed loading (false) it only marks the chart
        /// initialised so later code changes go through the switch path; otherwise it runs InitData
        /// and then starts the layers.
        /// </summary>
        public void InitDataByDefault(bool initDataFromDefault)
        {
            if (!IsInited)
            {
                if (!initDataFromDefault)
                {//延时加载K线数据时，不走默认合约加载数据的流程
                    this.IsInited = true;
                    return;
                }

                InitData(CommoditySettings);
                // As after a code change, the loaded layers start running.
                StartOrStop(true);
            }
        }

        /// <summary>
        /// Answers whether a code change may proceed: the same code is refused unless isInit is
        /// set, and a master layer produced by a formula or a solution in automatic trading refuses
        /// any change and logs the reason.
        /// </summary>
        public bool IsChangeCodeID(torsafen.NativeCodeID codeID, bool isInit = false)
        {
            if (codeID.Equals(CurCodeID) && !isInit)
            {
                return false;
            }

            var masterTradeGoods = TradeModel.ReadTradeGoods(MasterLineLayerId);
            if (masterTradeGoods != null)
            {
                if (masterTradeGoods.Source == eTradeGoodsSource.Formular)
                {
                    string sErrMsg = String.Format("SolutionName:{3},SolutionID:{4}, 图层:{0}-{1}({2}),是公式产生的图层，不可以切换!", masterTradeGoods.Code, masterTradeGoods.TermDesc, masterTradeGoods.Abbr, TradeModel.ReadSolumnName(), TradeModel.SolutionID);
                    CyvaNix.Log.Logger.Info("KChartGraphViewModel::IsChangeCodeID("+ codeID.code + ") 不可以切换, 原因:"+ sErrMsg);
                    return false;
                }
                if (TradeModel.IsStatuAuto)
                {
                    string sErrMsg = String.Format("SolutionName:{0},SolutionID:{1},已启动自动交易,不可以切换!", TradeModel.ReadSolumnName(), TradeModel.SolutionID);
                    CyvaNix.Log.Logger.Info("KChartGraphViewModel::IsChangeCodeID(" + codeID.code + ") 不可以切换, 原因: " + sErrMsg);
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Applies a new main code: pauses, sets the code, and either initialises or switches the
        /// master layer to the new goods key with the category's default trade and delegate
        /// settings. Afterwards the stored code is re-read from the master layer, so the field
        /// matches what the chart really shows.
        /// </summary>
        public void ChangeCodeIDExecute(torsafen.NativeCodeID codeID, bool isInit = false)
        {
            if (codeID.Equals(CurCodeID) && !isInit)
            {
                return;
            }
            StartOrStop(false);
            CurCodeID = codeID;

            // Clears LayerCreated; RefreshRecreateTradeGoods sets it again once the service has
            // rebuilt the layers.
            ResetLayerCreated();            
            if (!this.IsInited)
            {
                InitData();
            }
            else
            {
               
                var masterTradeGoods = TradeModel.ReadTradeGoods(MasterLineLayerId);
                GoodsKey nGoodsKey = new GoodsKey(codeID);
                // Only a master showing a different goods key is switched; the old data range is
                // copied and keeps its term and range with the new key.
                if ( (masterTradeGoods != null) && (!(masterTradeGoods.GoodsSetting.GoodsKey.Equals(nGoodsKey))) )
                {
                    var drs = new DataRangeSetting(masterTradeGoods.GoodsSetting.DataRangeSetting);
                    drs.DataRange.GoodsKey = nGoodsKey;

                    torsafen.NativeCategoryID nCategoryID = new torsafen.NativeCategoryID();
                    GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(drs.DataRange.GoodsKey, ref nCategoryID);

                    var trs = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(nCategoryID);

                    SwitchInstrument(masterTradeGoods.ID, drs, masterTradeGoods.GoodsSetting.KChartGoodsDataSetting, trs.DefaultTradeSetting, trs.DefaultDelegateSetting);
                }
            }

            // With no layers left the code becomes an empty NativeCodeID, written to the field
            // directly so no CodeIDChanged is raised.
            if (TradeModel.TradeGoodsCount == 0)
            {
                m_CurCodeID = new torsafen.NativeCodeID();
            }
            else
            {
                var tgm = TradeModel.ReadTradeGoods(MasterLineLayerId);
                if (tgm != null)
                {
                    m_CurCodeID = tgm.GoodsSetting.GoodsKey.ConvertToCodeID();
                }
            }

            // Pause then start: StartOrStop(true) resumes the strategy when the chart has already
            // been enabled, or runs the promotion checks the first time.
            StartOrStop(false);
            StartOrStop(true);
        }

        /// <summary>
        /// Read from TradeModel on every access, so it follows layer deletions and switches without
        /// being stored here.
        /// </summary>
        public int MasterLineLayerId
        {
            get { return TradeModel.ReadMainGoodsLayerID(); }
        }

        /// <summary>
        /// Recomputes TimeType from CommoditySettings (its setter raises "TimeType"), then raises
        /// TimeTypeChanged.
        /// </summary>
        private void FireTimeTypeChanged()
        {
            TimeType = CsTimeTypeToTimeType(this.CommoditySettings);

            if (TimeTypeChanged != null)
            {
                TimeTypeChanged(this, null);
            }
        }

        /// <summary>
        /// Maps the commodity term type onto a native time type, starting from M1: null settings,
        /// and any sub type not listed, keep M1. For example Minute with M60 gives H1, Minute with
        /// M240 gives H4, and Second with SN gives Second20.
        /// </summary>
        private torsafen.NativeTimeType CsTimeTypeToTimeType(CommoditySettingsEntity cs)
        {
            torsafen.NativeTimeType ret = torsafen.NativeTimeType.M1;
            if (cs == null)
            {
                return ret;
            }

            //将合约K线设置类型转换为时间类型
            switch (cs.TimeBigType)
            {
                case TimeBigType.Second:
                    {
                        switch (cs.SelectedSecondType)
                        {
                            case SecondType.S10:
                                ret = torsafen.NativeTimeType.S10;
                                break;
                            case SecondType.SN:
                                ret = torsafen.NativeTimeType.Second20;
                                break;
                        }
                    }
                    break;
                case TimeBigType.Minute:
                    {
                        switch (cs.SelectedMinuteType)
                        {
                            case MinuteType.M1:
                                ret = torsafen.NativeTimeType.M1;
                                break;
                            case MinuteType.M5:
                                ret = torsafen.NativeTimeType.M5;
                                break;
                            case MinuteType.M15:
                                ret = torsafen.NativeTimeType.M15;
                                break;
                            case MinuteType.M30:
                                ret = torsafen.NativeTimeType.M30;
                                break;
                            case MinuteType.M60:
                                ret = torsafen.NativeTimeType.H1;
                                break;
                            case MinuteType.M240:
                                ret = torsafen.NativeTimeType.H4;
                                break;
                        }
                    }
                    break;
                case TimeBigType.Day:
                    {
                        switch (cs.SelectedDayType)
                        {
                            case DayType.D1:
                                ret = torsafen.NativeTimeType.D1;
                                break;
                        }
                    }
                    break;
                case TimeBigType.Week:
                    {
                        ret = torsafen.NativeTimeType.T1;
                    }
                    break;
                case TimeBigType.Month:
                    {
                        ret = torsafen.NativeTimeType.MON1;
                    }
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Broadcasts the chart's code to linked windows, except while a code that arrived from a
        /// ganged message is being applied, which would echo it back.
        /// </summary>
        public void SendKlineCodeId(torsafen.NativeCodeID codeId)
        {
            if (m_receiveGanging)
            {
                return;
            }

            SendCodeId(codeId, true);
        }

        /// <summary>
        /// Only charts in Single display mode react, and only to CodeID messages with a non-empty
        /// code. A message equal to the current code is queued only when no queued entry equals the
        /// current code, so repeats of the current code do not pile up. HandelViewAction applies
        /// the queue later on the refresh path.
        /// </summary>
        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            if (!this.IsHandleGoodsChanged)
                return;

            if (gangedMsg.GangedType != GangedType.CodeID)
            {
                return;
            }

            if (!string.IsNullOrEmpty(gangedMsg.ContractCodeId.code))
            {
                if (!gangedMsg.ContractCodeId.Equals(this.CurCodeID) || !this.changeCodeIDQueue.Any(it => it.Equals(this.CurCodeID)))
                {
                    this.changeCodeIDQueue.Enqueue(gangedMsg.ContractCodeId);
                }
            }
        }

        /// <summary>
        /// Shifts the block of displayed layers one step forward and wraps at the end. With 5
        /// layers, displayed [1,2] become [2,3]; displayed [3,4] give nMove = -3, so they become
        /// [0,1].
        /// </summary>
        public void ChangeNextGoods()
        {
            var allDataOldSeq = this.TradeModel.ReadAllTradeGoods();

            var vShowIndex = GetAllShowIndex(allDataOldSeq);
            if (vShowIndex.Count < 1)
            {
                return;
            }
            int nMove = 1;
            if (vShowIndex.Contains(allDataOldSeq.Count - 1))
            {
                nMove = 0 - vShowIndex.First();
            }
            if (nMove != 0)
            {
                MoveAllShowIndex(allDataOldSeq, vShowIndex, nMove);
            }
        }

        /// <summary>
        /// Shifts the displayed block one step back and wraps at the start. With 5 layers,
        /// displayed [2,3] become [1,2]; displayed [0,1] give nMove = 4 - 1 = 3, so they become
        /// [3,4].
        /// </summary>
        public void ChangePreGoods()
        {
            var allDataOldSeq = this.TradeModel.ReadAllTradeGoods();

            var vShowIndex = GetAllShowIndex(allDataOldSeq);
            if (vShowIndex.Count < 1)
            {
                return;
            }
            int nMove = -1;
            if (vShowIndex.Contains(0))
            {
                nMove = (allDataOldSeq.Count - 1) - vShowIndex.Last();
            }
            if (nMove != 0)
            {
                MoveAllShowIndex(allDataOldSeq, vShowIndex, nMove);
            }
        }

        /// <summary>
        /// Hides every old displayed layer (clearing its graph first), clears all signal, indicator
        /// and K-line drawing, then shows the layers at the shifted indexes. The first new index
        /// becomes the master graph and the rest children, and each is marked in m_htRefreshLayer.
        /// Every new index must lie inside alGoods; the callers' nMove keeps them in range.
        /// </summary>
        private void MoveAllShowIndex(List<TradeGoodsModel> alGoods, List<Int32> oldShowIndex, int nMove)
        {
            StartOrStop(false);
 
            List<Int32> nNewShowIndex = new List<Int32>();
            foreach (var it in oldShowIndex)
            {
                var instrument = alGoods[it];
                instrument.GoodsSetting.IsDisplay = false;
                var klineGraph = this.ViewAction.ReadKlineGraph(instrument.ID);
                //2017-06-06 修改 解决切换品种时，不清空数据，引起闪烁的问题
                if (klineGraph != null)
                {
                    // The graph is cleared before the layer is deleted so the old data is not
                    // briefly drawn under the new goods.
                    klineGraph.ClearData();
                }
                m_htRefreshLayer.Remove(instrument.ID);
                this.ViewAction.DeleteInstrument(instrument.ID);

                nNewShowIndex.Add(it + nMove);
            }
            this.ViewAction.SignalGraph.ClearData();
            this.ViewAction.ClearIndicatorData();
            this.ViewAction.ClearKLineData();
            m_htRefreshLayer.Clear();

            Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Sys.ISysSettingService>().SystemSetting.DataRefreshRange.ConvertToNativeRefreshRange();

            bool isMaster = false;
            foreach (var it in nNewShowIndex)
            {
                var newInstrument = alGoods[it];
                newInstrument.GoodsSetting.IsDisplay = true;
                if (isMaster)
                {

                    this.ViewAction.InsertChildInstrument(newInstrument.ID, newInstrument.Seq, newInstrument.GoodsSetting.DataRangeSetting, newInstrument.Digits);
                }
                else
                {
                    this.ViewAction.InsertMasterInstrument(newInstrument.ID, newInstrument.Seq, newInstrument.GoodsSetting.DataRangeSetting, newInstrument.Digits, newInstrument.Source);
                    isMaster = true;
                }

                this.ViewAction.SetKLineStyle(newInstrument.ID, newInstrument.GoodsSetting.GoodsLineSetting);
                if (!m_htRefreshLayer.ContainsKey(newInstrument.ID))
                {
                    m_htRefreshLayer.Add(newInstrument.ID, true);
                }
            }

            RefreshTermCheckStatus(this.ViewAction.CurrentKLineGraph);

            // Saves which formula layers are displayed so the new visible set persists, then
            // pauses and restarts the strategy.
            this.TradeModel.SaveDisplayFormularLayers();
            StartOrStop(false);
            StartOrStop(true);
        }

        /// <summary>
        /// Returns positions in the given list, not layer ids, ascending; for displayed flags
        /// [false,true,true] it returns [1,2].
        /// </summary>
        private List<Int32> GetAllShowIndex(List<TradeGoodsModel> alGoods)
        {
            List<Int32> retvalue = new List<Int32>();
            Int32 i = -1;
            foreach (var goods in alGoods)
            {
                i++;
                if (goods.GoodsSetting.IsDisplay)
                {
                    retvalue.Add(i);
                }
            }
            return retvalue;
        }

        /// <summary>
        /// An unknown layer counts as shown; otherwise only the On display mode does.
        /// </summary>
        private bool ReadLayerDisplayMode(int layerid)
        {
            var layer = this.TradeModel.ReadTradeGoods(layerid);
            if (layer == null) return true;
            return layer.GoodsSetting.Display == EDataSourceDisplayMode.On;
        }

        private bool ReadStrategyLayerDisplayMode(string strategyName, long layerid)
        {
            return this.TradeModel.MayShow(strategyName, layerid);
        }

        /// <summary>
        /// COUNT_FASTMODE_DELAYSEC * 10 = 50 caps how many queued view actions and blink notices
        /// one HandelViewAction call handles.
        /// </summary>
        private const int COUNT_FASTMODE_DELAYSEC = 5;
        #region 属性定义
        /// <summary>
        /// Tears the instance down once: clears the search text, unsubscribes from tactic reloads,
        /// unregisters the K-line instance, closes the view and drops window references.
        /// Unregistration and service disposal run on a background task, after which
        /// m_TradeSolutionService is null.
        /// </summary>
        [Command(false)]
        public void Close()
        {
            if (isClosing)
            {
                return;
            }
            isClosing = true;
            this.CloseInsertGoodsTactic();
            ServiceLocator.Current.GetInstance<ITacticManagerService>().ReLoadTactics -= HandleReLoadTactics;

            if (m_KLineInstanceID != null)
            {
                ZenleTec.Modules.Services.KLineInstanceManager.Instance.UnRegisterService(m_KLineInstanceID);
            }
            Task.Run(() =>
            {
                ServiceLocator.Current.GetInstance<IInstanceService>().UnRegisterInstance(this.m_TradeSolutionService.RefID);
                ServiceLocator.Current.GetInstance<IUnitNameManager>().RemoveUnitNameItem(TradeModel);

                this.m_TradeSolutionService.Dispose();
                this.m_TradeSolutionService = null;
            });
            if (ViewAction != null)
            {
                ViewAction.Close();
            }
            m_window = null;
            this.TradeModel.ReadSolumnNameFunc = null;
            BaseView = null;
        }

        /// <summary>
        /// Stores the view action interface and, when it is non-null, its view; most methods here
        /// dereference ViewAction, so this must be called before they run.
        /// </summary>
        [Command(false)]
        public void RegUIAction(IKChartFormAction viewaction)
        {
            ViewAction = viewaction;
            if (viewaction != null)
            {
                this.view = viewaction.View;
            }
        }

        /// <summary>
        /// Stores a copy of the given name, marks it fixed and clears UnitName before rebuilding
        /// the solution name from it.
        /// </summary>
        public void SetFixedName(UnitNameBaseModel nameModel)
        {
            m_FixedName = new UnitNameBaseModel(nameModel);
            this.IsFixedName = true;
            this.UnitName = string.Empty;
            UpdateSolutionName();
        }

        public bool IsFixedName { get; set; }

        /// <summary>
        /// Returns the fixed name when present, else a new model built from the solution's current
        /// name.
        /// </summary>
        public UnitNameBaseModel GetUnitName()
        {
            if (m_FixedName != null)
            {
                return m_FixedName;
            }
            return new UnitNameBaseModel(this.m_TradeSolutionService.TradeSolution.GetName());
        }


        /// <summary>
        /// Stores the window whose caption RefreshTitle updates and sets the group name, which also
        /// rebuilds the solution name.
        /// </summary>
        public void RegWindow(Form form, string groupName)
        {
            m_window = form;
            SetGroupName(groupName);
        }
        /// <summary>
        /// An empty group name falls back to a fixed default literal; the name is then pushed
        /// through UpdateSolutionName, which does nothing without a workspace name.
        /// </summary>
        private void SetGroupName(string groupName)
        {
            if (string.IsNullOrEmpty(groupName))
            {
                m_strGroupName = "K线";
            }
            else
            {
                m_strGroupName = groupName;
            }
            UpdateSolutionName();
        }

        /// <summary>
        /// Registers under the manager's current KLineInstanceID turned to a string; Close later
        /// unregisters the same key.
        /// </summary>
        [Command(false)]
        public void RegInstance()
        {
            m_KLineInstanceID = ZenleTec.Modules.Services.KLineInstanceManager.KLineInstanceID.ToString();
            ZenleTec.Modules.Services.KLineInstanceManager.Instance.RegisterService(m_KLineInstanceID, this);
        }


        public TradeSolutionModel TradeModel { get; set; }
        public IKChartFormAction ViewAction { get; private set; }
        
        public EKChartDisplayMode DiplayMode { get; set; }
        /// <summary>
        /// True only in Single display mode; it gates ganged code messages and whether term changes
        /// are written back to the commodity settings.
        /// </summary>
        public bool IsHandleGoodsChanged
        {
            get
            {
                return DiplayMode == EKChartDisplayMode.Single;
            }
        }

        public ZenleTec.Modules.Interfaces.KChart.ITradeSolutionService TradeSolutionService
        {
            get
            {
                return this.m_TradeSolutionService;
            }
        }

        [Import]
        private IInsertGoodsService InsertGoodsService { get; set; }

        public bool IsInited { get; set; } = false;

        /// <summary>
        /// The chart's pump, meant to be called repeatedly. It first handles code changes and
        /// queued view actions, then pops service events one at a time, each handler dequeuing its
        /// own data, until the event queue reports None, the chart stops being enabled, or the pass
        /// has used more than 300 ms; the rest wait for the next call.
        /// </summary>
        [Command(false)]
        public void Refresh()
        {
            this.watchRefresh.Restart();
#region 刷新coroutine
            HandelViewAction();

            while (this.m_startEnable)
            {
                var eventtype = this.m_TradeSolutionService.Spi.PopEventType();

                switch (eventtype)
                {
                    case eTradeSolutionSpiEventType.None:
                        goto LOOPEND;
                    case eTradeSolutionSpiEventType.ClearKLineData:
                        this.ClearKLineData();
                        break;
                    case eTradeSolutionSpiEventType.UpdateMarketKLineData:
                        this.RefreshMarketKLineData();
                        break;
                    case eTradeSolutionSpiEventType.UpdateHistoryKLineData:
                        this.RefreshHistoryKLineData();
                        break;
                    case eTradeSolutionSpiEventType.ProgressKLineData:
                        this.RefreshProgressData();
                        break;
                    case eTradeSolutionSpiEventType.ClearStrategyData:
                        this.ClearStrategyData();
                        break;
                    case eTradeSolutionSpiEventType.TradeSingal:
                        this.RefreshStrategyTradeSignal();
                        break;
                    case eTradeSolutionSpiEventType.Commentary:
                        this.RefreshStrategyCommentary();
                        break;
                    case eTradeSolutionSpiEventType.PlotItem:
                        this.RefreshStrategyIndicator();
                        break;
				    case eTradeSolutionSpiEventType.TBPlotItem:
					    this.RefreshStrategyTBIndicator();
					    break;
                    case eTradeSolutionSpiEventType.PlotKLine:
                        this.RefreshPlotKLineData();
                        break;
                    case eTradeSolutionSpiEventType.LayerSetting:
                        this.RefreshRecreateTradeGoods();
                        // When a recreated layer set fails the promotion check, the chart is
                        // stopped and every pending recreate entry is discarded, so later
                        // LayerSetting events find nothing to rebuild.
                        if(!CheckShowPromotion(this.TradeModel.ReadAllTradeGoods().Select(c => c.GoodsSetting.GoodsKey).ToList()))
                        {
                            m_startEnable = false;
                            this.StartOrStop(false);
                            while(this.m_TradeSolutionService.Spi.PopRecreateTradeGoodsInfo() != null)
                            {
                            }
                        }
                        break;
                    case eTradeSolutionSpiEventType.Print:
                        this.RefreshStrategyPrint();
                        break;
                    case eTradeSolutionSpiEventType.AutoTradeStatu:
                        this.RefreshAutoTradeStatu();
                        break;
                    case eTradeSolutionSpiEventType.BindAccountInfo:
                        this.RefreshBindAccountInfo();
                        break;
                    case eTradeSolutionSpiEventType.OrderConfirm:
                        this.RefreshOrderConfirm();
                        break;
                    default:
                        break;
                }

                //下面代码修正bug:如果刷新时间超过300ms，快速模式下考虑时间耗用，提出出循环，迅速刷新界面，保证界面响应
                watchRefresh.Stop();
                if(watchRefresh.ElapsedMilliseconds > 300)
                {
                    break;
                }
                watchRefresh.Start();
            }
            #endregion
            LOOPEND:
            watchRefresh.Stop();
        }

        /// <summary>
        /// Runs on the refresh path. It drains the ganged code queue and applies only the last
        /// code, with m_receiveGanging set so the change is not echoed back. Before the chart is
        /// started it stops there; after that it runs up to 50 queued view actions and shows up to
        /// 50 signal-blink notices.
        /// </summary>
        private void HandelViewAction()
        {
            int sommeValue = 0;
            torsafen.NativeCodeID codeID;
            if (this.changeCodeIDQueue.TryDequeue(out codeID))
            {
                torsafen.NativeCodeID nextCodeID;
                while (this.changeCodeIDQueue.TryDequeue(out nextCodeID))
                {
                    codeID = nextCodeID;
                }
                m_receiveGanging = true;
                // IsChangeCodeID refuses formula masters and charts in automatic trading, so a
                // ganged code can be dropped without any change.
                if (IsChangeCodeID(codeID, false))
                {
                    ChangeCodeIDExecute(codeID, false);
                }
                m_receiveGanging = false;
            }

            if (!m_startEnable)
            {
                return;
            }

            Action act;
            // The post-increment allows exactly 50 iterations, counting 0 through 49.
            while (sommeValue++ < COUNT_FASTMODE_DELAYSEC * 10)
            {
                if (!this.m_ViewActionQueue.TryDequeue(out act))
                {
                    break;
                }
                act();
            }
            sommeValue = 0;


            //信号闪光
            while (sommeValue++ < COUNT_FASTMODE_DELAYSEC * 10)
            {
                LayerSignalBlink blink;
                if (false == this.m_TradeSolutionService.Spi.StrategyBlinkQueue.TryDequeue(out blink))
                {
                    break;
                }
                // The blink's layer index names the layer; when the layer is gone the notice is
                // still shown with an empty code and term part.
                var trade = this.TradeModel.ReadTradeGoods((int)blink.LayerIndex);
                var tradestring = string.Empty;
                if (trade != null)
                {
                    tradestring = $"{trade.Code}_{trade.TermDesc}";
                }
                ClientMessage.ShowMessage(string.Empty, torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Commonly, $"K线: {this.Title}, 合约:{tradestring}, 时间:{ClientUtils.LongDateToDateTimeWithMS(blink.GeneratedTime):yyyy/MM/dd HH:mm:ss.fff} 发生信号闪烁！");
            }
        }






        /// <summary>
        /// Marked obsolete: it dequeues one layer's data and draws either its history or its market
        /// bars, a job now done by RefreshHistoryKLineData and RefreshMarketKLineData.
        /// </summary>
        [Obsolete("拆分成行情与历史")]
        private void RefreshKLineData()
        {
            if (ViewAction == null)
            {
                return;
            }

            LayerKLineData layer;
            if(false == this.m_TradeSolutionService.Spi.KLineDataQueue.TryDequeue(out layer))
            {
                return;
            }

            var layerIndex = (int)layer.ID;

            this.m_TradeSolutionService.Spi.UpdateLayerDataSeq(layerIndex, layer.Seq);

            var trade = this.TradeModel.ReadTradeGoods(layerIndex);
            if (trade == null)
            {
                return;
            }
            var kLineGraph = ViewAction.ReadKlineGraph(layerIndex);
            if (kLineGraph == null)
            {
                return;
            }

            if (layer.HasHistoryData)
            {
                var kLineList = layer.ReadHistoryData(1);
                kLineGraph.UpdateHistoryDataToGraph(kLineList);
            }
            else if (layer.HasMarketData)
            {
                var kLineList = layer.ReadMarketData(20000);
                if (m_KLineDataOnDataWin != null)
                {
                    UpdateMarketDataToDataWin(kLineList);
                }
                kLineGraph.UpdateMarketDataToGraph(kLineList);
            }
        }

        /// <summary>
        /// Dequeues one layer's data, records its sequence number with the service, and redraws the
        /// whole history when the layer still exists in TradeModel and in the view. History data
        /// also reaches the data window rows when that window is open.
        /// </summary>
        private void RefreshHistoryKLineData()
        {
            if (ViewAction == null)
            {
                return;
            }

            LayerKLineData layer;
            if(false == this.m_TradeSolutionService.Spi.KLineDataQueue.TryDequeue(out layer))
            {
                return;
            }

            var layerIndex = (int)layer.ID;

            // The sequence number is recorded before the layer checks, so it is kept even when the
            // layer is gone.
            this.m_TradeSolutionService.Spi.UpdateLayerDataSeq(layerIndex, layer.Seq);

            var trade = this.TradeModel.ReadTradeGoods(layerIndex);
            if (trade == null)
            {
                return;
            }
            var kLineGraph = ViewAction.ReadKlineGraph(layerIndex);
            if (kLineGraph == null)
            {
                return;
            }
            if (layer.HasHistoryData)
            {
                var kLineList = layer.ReadHistoryData(1);
                if (m_KLineDataOnDataWin != null)
                {
                    UpdateMarketDataToDataWin(kLineList);
                }
                CyvaNix.Log.Logger.Info($"KChartGraphViewModel.RefreshHistoryKLineData LayerID:{kLineGraph.LayerId}, Code:{kLineGraph.GoodsCode}, Term:{kLineGraph.TermValue}, SolutionID:{this.TradeModel.SolutionID})");
                kLineGraph.UpdateHistoryDataToGraph(kLineList);
                return;
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Dequeues one layer's data and appends its market bars to the data window rows, when
        /// open, and to the layer's graph; entries for deleted layers or without market data are
        /// dropped.
        /// </summary>
        private void RefreshMarketKLineData()
        {
            if (ViewAction == null)
            {
                return;
            }
            LayerKLineData layer;
            if(false == this.m_TradeSolutionService.Spi.KLineDataQueue.TryDequeue(out layer))
            {
                return;
            }

            var layerIndex = (int)layer.ID;
            var trade = this.TradeModel.ReadTradeGoods(layerIndex);
            if(trade == null)
            {
                return;
            }
            var kLineGraph = ViewAction.ReadKlineGraph(layerIndex);
            if (kLineGraph == null)
            {
                return;
            }

            if (layer.HasMarketData)
            {
                var kLineList = layer.ReadMarketData(20000);
                if (m_KLineDataOnDataWin != null)
                {
                    UpdateMarketDataToDataWin(kLineList);
                }
                kLineGraph.UpdateMarketDataToGraph(kLineList);
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Dequeues one layer id and copies the progress record's K-line begin time into that
        /// layer's model, where OnPatternOrder later reads it as lBeginTime.
        /// </summary>
        private void RefreshProgressData()
        {
            ulong layerID;
            if(false == this.m_TradeSolutionService.Spi.ProgressDataQueue.TryDequeue(out layerID))
            {
                return;
            }

            var kLineProgress = this.m_TradeSolutionService.Spi.ReadLayerKlineProgress(layerID);
            if(kLineProgress == null)
            {
                return;
            }

            var layerIndex = (int)layerID;
            var tradeGoods = this.TradeModel.ReadTradeGoods(layerIndex);
            if (tradeGoods != null)
            {
                tradeGoods.lBeginTime = kLineProgress.NativeKlineDataInfo.nKlineBeginTime;
            }
            ViewAction.ReadKlineGraph(layerIndex);
        }

        /// <summary>
        /// Each plotted K-line list is keyed by strategy; only layers that TradeModel.MayShow
        /// allows for that strategy are passed on to its indicator graph.
        /// </summary>
        private void RefreshPlotKLineData()
        {
            var plotKLineList = this.m_TradeSolutionService.Spi.ReadLayerPlotKLineList();
            if(plotKLineList == null)
            {
                return;
            }

            foreach (var item in plotKLineList)
            {
                var graph = ViewAction.ReadIndicatorGraph(item.Key);
                if (graph != null)
                {
                    var plotKLines = new List<LayerPlotKLineData>();
                    foreach (var layer in item.Value)
                    {
                        var show = this.TradeModel.MayShow(item.Key, layer.LayerIndex);
                        if (show)
                        {
                            plotKLines.Add(layer);
                        }
                    }
                    graph.UpdatePlotKLine(plotKLines);
                }
            }
        }

        /// <summary>
        /// Dequeues one layer id, clears that layer's graph and its refresh flag, so a new data
        /// refresh may start for it. All signal and indicator drawing is cleared too, since both
        /// are redrawn from the new data.
        /// </summary>
        private void ClearKLineData()
        {
            long layerIndex;
            if (!this.m_TradeSolutionService.Spi.KLineDataClearQueue.TryDequeue(out layerIndex))
            {
                return;
            }
            CyvaNix.Log.Logger.Info($"KChartGraphViewModel.ClearKLineData, Layer:{layerIndex}, SolutionID:{this.TradeModel.SolutionID}");
            var kLineGraph = ViewAction.ReadKlineGraph((int)layerIndex);
            if (kLineGraph != null)
            {
                kLineGraph.ClearData();
            }
            m_htRefreshLayer.Remove((int)layerIndex);
            ViewAction.SignalGraph.ClearData();
            ViewAction.ClearIndicatorData();
        }

        /// <summary>
        /// Dequeues one layer id only to log it; signal and indicator drawing are then cleared for
        /// the whole chart.
        /// </summary>
        private void ClearStrategyData()
        {
            int layerIndex;
            if (false == this.m_TradeSolutionService.Spi.StrategyClearQueue.TryDequeue(out layerIndex))
            {
                return;
            }
            CyvaNix.Log.Logger.Info($"KChartGraphViewModel.ClearStrategyData, Layer:{layerIndex}, SolutionID:{this.TradeModel.SolutionID}");
            
            ViewAction.SignalGraph.ClearData();
            ViewAction.ClearIndicatorData();
        }

        /// <summary>
        /// Rebuilds each layer's bars with only the signals TradeModel.MayShow allows for that
        /// signal name and layer. Filtering happens in place on each bar's own list through the
        /// scratch list; bars without a signal list are kept unchanged.
        /// </summary>
        private void RefreshStrategyTradeSignal()
        {
            var TradeSignalList = this.m_TradeSolutionService.Spi.ReadStrategyTradeSignalList();
            if (TradeSignalList.Count == 0)
            {
                return;
            }
            var validSignal = new List<LayerTradeSignal>();
            foreach (var layer in TradeSignalList)
            {
                var layerLogal = new LayerTradeSignal()
                {
                    LayerIndex = layer.LayerIndex,
                    BarTradeSignalList = new List<BarTradeSignal>(),
                };
                foreach (var bar in layer.BarTradeSignalList)
                {
                    if (bar.TradeSignals != null)
                    {
                        m_TradeSignalsList.Clear();
                        foreach (var ts in bar.TradeSignals)
                        {
                            var showSignal = this.TradeModel.MayShow(ts.Name, layer.LayerIndex);
                            if (showSignal)
                            {
                                m_TradeSignalsList.Add(ts);
                            }
                        }
                        bar.TradeSignals.Clear();
                        bar.TradeSignals.AddRange(m_TradeSignalsList);
                    }
                    layerLogal.BarTradeSignalList.Add(bar);
                }
                validSignal.Add(layerLogal);
            }
            if (validSignal.Count == 0)
            {
                return;
            }
            ViewAction.SignalGraph.UpdateSignalToGraph(validSignal);
        }

        /// <summary>
        /// Sends each strategy's plot list to that strategy's indicator graph, skipping empty lists
        /// and strategies without a graph; a first layer holding more than 100 bars is logged.
        /// </summary>
        private void RefreshStrategyIndicator()
        {
            var plotList = this.m_TradeSolutionService.Spi.ReadPlotList();
            if (plotList == null || plotList.Count == 0)
            {
                return;
            }
            foreach (var plot in plotList)
            {
                if (plot.LayerPlotList.Count == 0)
                {
                    continue;
                }
                var graph = ViewAction.ReadIndicatorGraph(plot.StrategyName);
                if (graph != null)
                {
                    var layerPlot = plot.LayerPlotList[0];
                    if (layerPlot.BarPlotList.Count > 100)
                    {
                        CyvaNix.Log.Logger.Info($"KChartGraphViewModel.RefreshStrategyIndicator(StrategyName:{plot.StrategyName},LayerIndex:{layerPlot.LayerIndex}, SolutionID:{this.TradeModel.SolutionID})");
                    }
                    graph.UpdateIndicator(plot);
                }
            }
        }

	    /// <summary>
	    /// Same routing as RefreshStrategyIndicator for the service's TB plot items, skipping
	    /// strategies with no items or no graph.
	    /// </summary>
	    private void RefreshStrategyTBIndicator()
	    {
		    var plotList = this.m_TradeSolutionService.Spi.ReadTBPlotList();
		    if (plotList == null)
		    {
			    return;
		    }
		    foreach (var plot in plotList)
		    {
				if (plot.PlotItems.Count == 0)
				{
					continue;
				}
			    var graph = ViewAction.ReadIndicatorGraph(plot.StrategyName);
			    if (graph != null)
			    {
				    graph.UpdateTBIndicator(plot);
			    }
		    }
	    }

        /// <summary>
        /// Routes each strategy's commentary to that strategy's indicator graph, if one exists.
        /// </summary>
        private void RefreshStrategyCommentary()
        {
            var commentaryList = this.m_TradeSolutionService.Spi.ReadCommentaryList();
            if (commentaryList == null || commentaryList.Count==0)
            {
                return;
            }
            foreach (var commentary in commentaryList)
            {
                var graph = ViewAction.ReadIndicatorGraph(commentary.StrategyName);
                if (graph != null)
                {
                    graph.UpdateCommentary(commentary);
                }
            }
        }
        /// <summary>
        /// Hands the whole print list to the chart in one batch, and only when the view and its
        /// chart exist.
        /// </summary>
        private void RefreshStrategyPrint()
        {
            var printList = this.m_TradeSolutionService.Spi.ReadPrintList();
            if (printList == null || printList.Count == 0)
            {
                return;
            }

            if (ViewAction != null && ViewAction.View != null && ViewAction.View.KLineChart != null)
            {
                ViewAction.View.KLineChart.BatchUpdatePrint(null, printList);
            }
        }

        /// <summary>
        /// Copies the latest automatic-trade status into TradeModel. During the goods, basic data
        /// and formula loading states tradeFlag is shown as a percentage, for example "45%".
        /// Otherwise it is read as flag bits: the option-trade-time bit gives "BSHC", else one
        /// letter per set bit, so B and H give "BH".
        /// </summary>
        private void RefreshAutoTradeStatu()
        {
            var statu = this.m_TradeSolutionService.Spi.GetLastStatus();
            if (statu == null)
            {
                return;
            }

            TradeModel.AutoTradeStatus = statu.loadStatus;
            TradeModel.AutoTradeStatusNote = torsafen.CNativeEnumConvert.ConvertToDescription(statu.loadStatus);
            if (statu.loadStatus == torsafen.NativeLoadStatus.LS_FLAG_GOODS_LOADING || statu.loadStatus == torsafen.NativeLoadStatus.LS_FLAG_BASIC_DATA_LOADING
                || statu.loadStatus == torsafen.NativeLoadStatus.LS_FLAG_FORMULAR_LOADING)
            {
                TradeModel.StatusProcess = $"{statu.tradeFlag}%";
            }
            else
            {
                var iflag = (torsafen.NativeAutoTradeFlag)statu.tradeFlag;
                if ((iflag & torsafen.NativeAutoTradeFlag.NatfOptionTradeTime) == torsafen.NativeAutoTradeFlag.NatfOptionTradeTime)
                {
                    this.TradeModel.IgnoreOption = "BSHC";
                }
                else
                {
                    var iglist = new List<char>();
                    if ((iflag & torsafen.NativeAutoTradeFlag.NatfOportunityB) == torsafen.NativeAutoTradeFlag.NatfOportunityB)
                    {
                        iglist.Add('B');
                    }
                    if ((iflag & torsafen.NativeAutoTradeFlag.NatfOportunityS) == torsafen.NativeAutoTradeFlag.NatfOportunityS)
                    {
                        iglist.Add('S');
                    }
                    if ((iflag & torsafen.NativeAutoTradeFlag.NatfOportunityH) == torsafen.NativeAutoTradeFlag.NatfOportunityH)
                    {
                        iglist.Add('H');
                    }
                    if ((iflag & torsafen.NativeAutoTradeFlag.NatfOportunityC) == torsafen.NativeAutoTradeFlag.NatfOportunityC)
                    {
                        iglist.Add('C');
                    }
                    this.TradeModel.IgnoreOption = new string(iglist.ToArray());
                }
            }

            ViewAction.UpdateAutoTradeStatus(statu);
        }

        /// <summary>
        /// Rebuilds the account bindings: an entry without an id only sets the base account rate,
        /// every other entry becomes a selected binding with its rate, and accounts bound before
        /// but missing from the list are kept unselected.
        /// </summary>
        private void RefreshBindAccountInfo()
        {
            List<torsafen.NativeTradeAccountBindingInfo> infos = this.m_TradeSolutionService.Spi.GetLastAccountInfos();
            if (infos == null)
            {
                return;
            }

            Dictionary<InvestorAccountID, CTradeUnitAccountBinding> bindAccounts = new Dictionary<InvestorAccountID, CTradeUnitAccountBinding>();

            foreach (var item in infos)
            {
                if (item.id == null)
                {
                    TradeModel.StrategyTradeSetting.BaseAccountSetting.Rate = item.rate;
                    continue;
                }
                var aid = new InvestorAccountID(item.id);
                var binding = new CTradeUnitAccountBinding(aid) { Selected = true, Rate = item.rate };
                bindAccounts[aid] = binding;
            }

            foreach (var item in TradeModel.StrategyTradeSetting.AccountBindingList)
            {
                if (!bindAccounts.ContainsKey(item.AccountID))
                {
                    item.Selected = false;
                    bindAccounts[item.AccountID] = item;
                }
            }
            TradeModel.StrategyTradeSetting.AccountBindingList = bindAccounts.Values.ToList();
        }

        /// <summary>
        /// Pops one order awaiting confirmation and hands it to the module service's confirmation
        /// view, then shows that view.
        /// </summary>
        private void RefreshOrderConfirm()
        {
            TradeUnitOrderInfo o2o = this.m_TradeSolutionService.Spi.PopOrderConfirmInfo();
            if (o2o == null)
            {
                return;
            }
            BriviVik.Common.Interface.IModuleService moduleService = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            moduleService.AppendAutoTradeOrderConfirm(new TradeUnitOrderConfirmModel(o2o));
            moduleService.ShowAutoTradeOrderConfirmView();
        }
        #endregion
        /// <summary>
        /// Applies one layer set the service rebuilt. It is skipped without a view, or while not
        /// initialised and no formula is loaded. An empty set that follows CoverGoods' DeleteAll is
        /// absorbed once. An update-only set just refreshes TradeModel; otherwise removed layers
        /// are deleted, changed layers redrawn, new layers added, and every formula is taken off
        /// and put back so it draws on the new layers.
        /// </summary>
        private void RefreshRecreateTradeGoods()
        {
            var tradeGoodsInfo = this.m_TradeSolutionService.Spi.PopRecreateTradeGoodsInfo();
            if (tradeGoodsInfo == null)
            {
                return;
            }
            if (ViewAction == null || (!IsInited && this.TradeModel.ReadAllFormular().Count < 1))
            {
                return;
            }
            var goodsSettiings = tradeGoodsInfo.ReadInfo();

            if (this.TradeModel.MayRecreateTradeGoods(goodsSettiings) == false)
            {
                return;
            }

            foreach(var item in goodsSettiings)
            {
                item.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = this.TradeQuoteType;
            }

            this.TradeModel.SetTacticTradeSetting(new CTacticTradeSetting(tradeGoodsInfo.NativeStrategyTradeSetting));

            // DeleteAll is set by CoverGoods before it removes all layers; the empty set that
            // removal produces is swallowed here and the flag cleared.
            if (this.TradeModel.DeleteAll && goodsSettiings.Count == 0)
            {
                this.TradeModel.DeleteAll = false;
                return;
            }

            if (tradeGoodsInfo.Update)
            {
                this.TradeModel.UpdateTradeGoods(goodsSettiings);
                return;
            }

            CyvaNix.Log.Logger.Info($"RefreshRecreateTradeGoods:{ViewAction.View.Title}, LayerCont:{goodsSettiings.Count}, SolutionID:{this.TradeModel.SolutionID}");
            var viewInfo = this.TradeModel.RecreateTradeGoods(goodsSettiings);
            foreach (var layer in viewInfo.DelLayerList)
            {
                ViewAction.DeleteInstrument(layer);
            }
            RefreshTermCheckStatus(this.ViewAction.CurrentKLineGraph);

            foreach (var goods in viewInfo.UserChangeLayerList)
            {
                ViewAction.ChangeInstrument(goods.LayerIndex, goods.GoodsSetting.DataRangeSetting);
            }

            List<CTacticSetting> strategys = new List<CTacticSetting>();
            foreach (var form in this.TradeModel.ReadAllFormular())
            {
                strategys.Add(form.TacticSetting);
                ViewAction.DeleteStrategy(form.Code);
            }

            // userCount counts displayed user layers; the displayed layer that brings it to
            // exactly 1 becomes the master graph and every later one a child. With UserCount 0 the
            // first displayed new layer is the master; with UserCount 2 all of them are children.
            var userCount = viewInfo.UserCount;
            for (var i = 0; i < viewInfo.AddLayerList.Count; i++)
            {
                var graph = viewInfo.AddLayerList[i];
                var gset = graph.GoodsSetting;
                if (gset.Display == EDataSourceDisplayMode.On)
                {
                    if (userCount > ChildGraphLimit)
                    {
                        gset.Display = EDataSourceDisplayMode.On;
                    }
                    else
                    {
                        userCount++;
                    }
                }
                if (gset.Display == EDataSourceDisplayMode.On)
                {
                    if (userCount == 1)
                    {
                        ViewAction.InsertMasterInstrument(graph.LayerIndex, graph.Seq, gset.DataRangeSetting, graph.Digits, graph.Source);
                    }
                    else
                    {
                        ViewAction.InsertChildInstrument(graph.LayerIndex, graph.Seq, graph.GoodsSetting.DataRangeSetting, graph.Digits);
                    }
                    ViewAction.SetKLineStyle(graph.LayerIndex, gset.GoodsLineSetting);
                }
            }
            ViewAction.InsertStrategyes(strategys);
            // Marks the rebuild as done; ChangeCodeIDExecute clears this flag before the next code
            // change.
            this.LayerCreated = true;
        }

        /// <summary>
        /// Returns true for every goods key.
        /// </summary>
        private bool TryInsertGoods(GoodsKey goodskey)
        {
            return true;
        }
        /// <summary>
        /// Builds the goods setting from the defaults for the given goods key, replaces its data
        /// range with the given one, and inserts it as the master layer.
        /// </summary>
        private void InsertMasterInstrument(DataRangeSetting goods)
        {
            var goodsSetting = m_GoodsSettingService.GetGoodsSettingModelFromDefault(goods.DataRange.GoodsKey, false);
            goodsSetting.DataRangeSetting = goods;
            this.InsertMasterInstrument(goodsSetting);
        }

        /// <summary>
        /// Adds a master layer under a new layer id. A negative id shows a failure message; an id
        /// already held by a layer is logged and ignored. Model and view change first; if the
        /// service then rejects the insert, the failure callback removes the layer again and shows
        /// a message.
        /// </summary>
        [Command(false)]
        public void InsertMasterInstrument(GoodsSettingModel _GoodsSetting)
        {
            var layerIndex = this.m_TradeSolutionService.GetNewLayerIndex();
            if(layerIndex < 0)
            {
                this.ShowMessage("插入合约失败!");
                return;
            }

            var gset = this.TradeModel.ReadTradeGoods(layerIndex);
            if (gset != null)
            {
                CyvaNix.Log.Logger.Error($"KChart Exist GoodsID:{gset.ID}, OldGoods:{gset.Code},{gset.Abbr}, NewGoods:{_GoodsSetting.GoodsCode}, SolutionID:{this.TradeModel.SolutionID}");
                return;
            }

            // Recorded before the service answers, so code and term checks treat this layer as
            // master even while the insert is pending.
            this.masterLayerIndex = layerIndex;
            var tradeGoods = new TradeGoodsModel(_GoodsSetting){ ID = layerIndex, LayerIndex = layerIndex };
            tradeGoods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = this.TradeQuoteType;
            this.TradeModel.AddTradeGoods(tradeGoods);
            if(ViewAction != null && _GoodsSetting.IsDisplay)
            {
                ViewAction.InsertMasterInstrument(layerIndex, tradeGoods.Seq, _GoodsSetting.DataRangeSetting, tradeGoods.Digits, tradeGoods.Source);
                ViewAction.SetKLineStyle(layerIndex, _GoodsSetting.GoodsLineSetting);
            }

            this.m_TradeSolutionService.InsertChildInstrument(tradeGoods, () =>
            {
            }, 
            () => 
            {
                this.TradeModel.DeleteTradeGoods(layerIndex);
                if (ViewAction != null && _GoodsSetting.IsDisplay)
                {
                    ViewAction.DeleteInstrument(layerIndex);
                }
                this.ShowMessage("插入合约失败!");
            });
        }
        private void ShowMessage(string msg)
        {
            System.Windows.Forms.MessageBox.Show(msg, "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }

        #region 交易单元

        /// <summary>
        /// 批量插入品种
        /// </summary>
        /// <param name="listGoodsSetting"></param>
        public void BatchInsertInstrument(List<GoodsSettingModel> listGoodsSetting)
        {
            // The first setting becomes the master layer and must be inserted before the rest.
            // Later settings become extra layers whose display is capped by ChildGraphLimit, and
            // their view inserts are queued for the next Refresh. All layers, master included, are
            // sent to the service in one call at the end.
            if (listGoodsSetting.Count == 0) return;
            List<TradeGoodsModel> list_TradeGoods = new List<TradeGoodsModel>(listGoodsSetting.Count);
            GoodsSettingModel goodsSetting = listGoodsSetting[0];
            //插入master，必须先执行
            int layerId = m_TradeSolutionService.GetNewLayerIndex();
            if (layerId < 0)
            {
                this.ShowMessage("插入合约失败!");
                return;
            }
            #region 恢复存储，批量合约过滤一个
            // A layer already holding the new id means the request repeats a restored one; it is
            // logged and the whole batch is dropped.
            var exists = TradeModel.ReadTradeGoods(layerId);
            if (exists != null)
            {
                Logger.Error(string.Format("KChart Exist GoodsID:{0}, OldGoods:{1},{2}, NewGoods:{3}, SolutionID:{4}",
                    exists.ID, exists.Code, exists.Abbr, goodsSetting.GoodsCode, TradeModel.SolutionID));
                return;
            }
            #endregion 恢复存储
            masterLayerIndex = layerId;
            TradeGoodsModel _TradeGoods = new TradeGoodsModel(goodsSetting)
            {
                ID = layerId,
                LayerIndex = layerId
            };
            list_TradeGoods.Add(_TradeGoods);
            _TradeGoods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = this.TradeQuoteType;
            this.TradeModel.AddTradeGoods(_TradeGoods);

            // Written to the field directly, so no CodeIDChanged event is raised for the batch's
            // main code.
            this.m_CurCodeID = _TradeGoods.GoodsSetting.DataRangeSetting.DataRange.GoodsKey.ConvertToCodeID();
            if (this.ViewAction != null && goodsSetting.IsDisplay)
            {
                this.ViewAction.InsertMasterInstrument(layerId, _TradeGoods.Seq, goodsSetting.DataRangeSetting, _TradeGoods.Digits, _TradeGoods.Source);
                this.ViewAction.SetKLineStyle(layerId, goodsSetting.GoodsLineSetting);
            }
            //插入slavers
            int bglimit = TradeModel.DisplayGoodsCount;
            for (int i = 1; i < listGoodsSetting.Count; i++)
            {
                GoodsSettingModel item = listGoodsSetting[i];

                // 免费合约添加个数控制
                if (item.Display == EDataSourceDisplayMode.On)
                {
                    if (bglimit > ChildGraphLimit)
                    {
                        item.Display = EDataSourceDisplayMode.Off;
                    }
                    else
                        bglimit++;
                }

                int layerId1 = m_TradeSolutionService.GetNewLayerIndex();
                if (layerId1 >= 0)
                {
                    TradeGoodsModel tradegoods = new TradeGoodsModel(item)
                    {
                        ID = layerId1,
                        LayerIndex = layerId1
                    };
                    tradegoods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = this.TradeQuoteType;
                    // Read before this layer is added, so the queued action draws it as master
                    // only when no layer was shown before it.
                    var is_haveShow = TradeModel.IsHaveShowLayer();
                    this.TradeModel.AddTradeGoods(tradegoods);

                    if (item.Display == EDataSourceDisplayMode.On)
                    {
                        m_ViewActionQueue.Enqueue(() =>
                            {
                                if (!is_haveShow)
                                {
                                    this.ViewAction.InsertMasterInstrument(tradegoods.ID, tradegoods.Seq, item.DataRangeSetting, tradegoods.Digits, tradegoods.Source);
                                }
                                else
                                {
                                    this.ViewAction.InsertChildInstrument(tradegoods.ID, tradegoods.Seq, item.DataRangeSetting, tradegoods.Digits);
                                }
                                this.ViewAction.SetKLineStyle(tradegoods.ID, item.GoodsLineSetting);
                            });
                    }

                    list_TradeGoods.Add(tradegoods);
                }
            }
            //服务端处理
            m_TradeSolutionService.InsertChildInstrument(list_TradeGoods);
        }

        /// <summary>
        /// Builds default settings for the goods key with the given range and display mode; when
        /// the view's master is a formula layer the new goods replace it, otherwise they are added
        /// as an extra layer.
        /// </summary>
        private void InternalInsertChildInstrument(DataRangeSetting goods, EDataSourceDisplayMode displaymode)
        {
            var goodsSetting = m_GoodsSettingService.GetGoodsSettingModelFromDefault(goods.DataRange.GoodsKey, false);
            goodsSetting.DataRangeSetting = goods;
            goodsSetting.Display = displaymode;
            if (this.ViewAction.MasterKLineGraphSource == eTradeGoodsSource.Formular)
            {
                this.SwitchMasterInstrument(goodsSetting);
            }
            else
            {
                this.InsertChildInstrument(goodsSetting);
            }
        }

        /// <summary>
        /// 切换MasterInstrument
        /// </summary>
        /// <param name="goodsSetting"></param>
        public void SwitchMasterInstrument(GoodsSettingModel goodsSetting)
        {
            // Adds a layer that takes over as the view's master. When it is displayed, formula
            // drawings are removed first and put back after the switch so they attach to the new
            // master. The view returns the layer id it demoted, whose line style is applied again.
            // A service failure removes the model entry and queues the view removal and a message.
            int layerId = m_TradeSolutionService.GetNewLayerIndex();
            if (layerId < 0)
            {
                return;
            }
            int seq = layerId;
            TradeGoodsModel _TradeGoods = new TradeGoodsModel(goodsSetting)
            {
                ID = layerId,
                LayerIndex = layerId
            };
            _TradeGoods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = this.TradeQuoteType;
            this.TradeModel.AddTradeGoods(_TradeGoods);
            // 显示图层进行切换
            if (goodsSetting.Display == EDataSourceDisplayMode.On)
            {
                var lsTactics = new List<CTacticSetting>();
                //显示策略切换
                foreach (var formular in this.TradeModel.ReadAllFormular())
                {
                    lsTactics.Add(formular.TacticSetting);
                    ViewAction.DeleteStrategy(formular.Code);
                }
                //显示品种切换
                var switchResult = this.ViewAction.SwitchMasterInstrument(_TradeGoods.ID, _TradeGoods.Seq, goodsSetting.DataRangeSetting, _TradeGoods.Digits, goodsSetting.Source);
                this.ViewAction.SetKLineStyle(layerId, goodsSetting.GoodsLineSetting);

                //如果图层需要切换
                var switchedGoods = this.TradeModel.ReadTradeGoods(switchResult);
                if (switchedGoods != null)
                {
                    // 刷新线段显示
                    this.ViewAction.SetKLineStyle(switchResult, switchedGoods.GoodsSetting.GoodsLineSetting);
                }
                this.ViewAction.InsertStrategyes(lsTactics);
            }
            //服务端处理
            m_TradeSolutionService.InsertChildInstrument(_TradeGoods, () =>
            {
                //成功
            }, () =>
            {
                //失败   
                this.TradeModel.DeleteTradeGoods(_TradeGoods.ID);
                if (goodsSetting.Display == EDataSourceDisplayMode.On)
                {
                    m_ViewActionQueue.Enqueue(() =>
                    {
                        this.ViewAction.DeleteInstrument(_TradeGoods.ID);
                    });
                }

                m_ViewActionQueue.Enqueue(() =>
                {
                    this.ShowMessage("插入合约失败!");
                });
            });
        }

        /// <summary>
        /// 插入子Instrument
        /// </summary>
        /// <param name="_GoodsSetting"></param>
        /// <param name="refid"></param>
        [Command(false)]
        public void InsertChildInstrument(GoodsSettingModel _GoodsSetting, string refid = "")
        {
            // Adds a non-master layer under a new layer id; a negative id returns silently. refid,
            // when given, is stored on the layer. Drawing a displayed layer is queued for the next
            // Refresh, and a service failure removes it from the model and queues the view removal
            // and a message.
            int layerId = m_TradeSolutionService.GetNewLayerIndex();
            if (layerId < 0)
            {
                return;
            }
            int seq = layerId;
            TradeGoodsModel _TradeGoods = new TradeGoodsModel(_GoodsSetting)
            {
                ID = layerId,
                LayerIndex = layerId
            };
            _TradeGoods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = this.TradeQuoteType;
            if (!string.IsNullOrEmpty(refid))
            {
                _TradeGoods.RefID = refid;
            }

            // Read before the add, so the queued insert draws this layer as master when it is the
            // first shown one.
            bool is_haveShow = TradeModel.IsHaveShowLayer();
            this.TradeModel.AddTradeGoods(_TradeGoods);
            if (_GoodsSetting.Display == EDataSourceDisplayMode.On)
            {
                m_ViewActionQueue.Enqueue(() =>
                {
                    if (!is_haveShow)
                    {
                        this.ViewAction.InsertMasterInstrument(_TradeGoods.ID, _TradeGoods.Seq, _GoodsSetting.DataRangeSetting, _TradeGoods.Digits, _TradeGoods.Source);
                    }
                    else
                    {
                        this.ViewAction.InsertChildInstrument(_TradeGoods.ID, _TradeGoods.Seq, _GoodsSetting.DataRangeSetting, _TradeGoods.Digits);
                    }
                    this.ViewAction.SetKLineStyle(layerId, _GoodsSetting.GoodsLineSetting);
                });
            }
            //服务端处理
            m_TradeSolutionService.InsertChildInstrument(_TradeGoods, () =>
            {
                //成功
            }, () =>
            {
                //失败   
                this.TradeModel.DeleteTradeGoods(_TradeGoods.ID);
                if (_GoodsSetting.Display == EDataSourceDisplayMode.On)
                {
                    m_ViewActionQueue.Enqueue(() =>
                    {
                        this.ViewAction.DeleteInstrument(_TradeGoods.ID);
                    });
                }

                m_ViewActionQueue.Enqueue(() =>
                {
                    this.ShowMessage("插入合约失败!");
                });
            });
        }

        /// <summary>
        /// 切换Instrument
        /// </summary>
        /// <param name="layerId"></param>
        public void SwitchInstrument(int layerId, DataRangeSetting goods, KChartGoodsDataSetting kChartGoodsDataSetting, GoodsTradeSetting goodstradesetting, GoodsDelegateSetting goodsDelegateSetting)
        {
            // Replaces a non-formula layer's goods and settings. Old settings are snapshotted
            // first so a service failure can restore model and view. When the layer is master, or
            // the only layer, the current code is changed and broadcast, and on failure the old
            // code is broadcast back and the time type re-fired.
            TradeGoodsModel tradegoods = this.TradeModel.ReadTradeGoods(layerId);
            if (tradegoods == null)
            {
                return;
            }
            if (tradegoods.Source == eTradeGoodsSource.Formular)
            {
                return;
            }

            NativeCodeID  oldCodeID = tradegoods.GoodsSetting.DataRangeSetting.DataRange.GoodsKey.ConvertFrom();
            DataRangeSetting oldDataRangeSetting = new DataRangeSetting(tradegoods.GoodsSetting.DataRangeSetting);
            KChartGoodsDataSetting oldKChartGoodsDataSetting = new KChartGoodsDataSetting(tradegoods.GoodsSetting.KChartGoodsDataSetting);
            GoodsTradeSetting oldGoodsTradeSetting = new GoodsTradeSetting(tradegoods.GoodsSetting.TradeSetting);
            GoodsDelegateSetting oldGoodsDelegateSetting = new GoodsDelegateSetting(tradegoods.GoodsSetting.DelegateSetting);
            if (layerId == masterLayerIndex || this.TradeModel.TradeGoodsCount < 2)
            {
                this.CurCodeID = goods.DataRange.GoodsKey.ConvertFrom();
                this.SendKlineCodeId(this.CurCodeID);
            }
            this.TradeModel.ChangeInstrument(layerId, goods);
            this.TradeModel.ChangeKChartGoodsDataSetting(layerId, kChartGoodsDataSetting);
            this.TradeModel.ChangeInstrumentTradeSetting(layerId, goodstradesetting);
            this.TradeModel.ChangeInstrumentDelegateSetting(layerId, goodsDelegateSetting);

            this.RefreshTermCheckStatus(ViewAction.CurrentKLineGraph);
            this.ViewAction.ChangeInstrument(layerId, goods);
            //服务端处理
            m_TradeSolutionService.SwitchInstrument(layerId, goods, kChartGoodsDataSetting, goodstradesetting, goodsDelegateSetting, () =>
            {
                //成功
            }, () =>
            {
                //失败   
                this.TradeModel.ChangeInstrument(layerId, oldDataRangeSetting);
                this.TradeModel.ChangeKChartGoodsDataSetting(layerId, oldKChartGoodsDataSetting);
                this.TradeModel.ChangeInstrumentTradeSetting(layerId, oldGoodsTradeSetting);
                this.TradeModel.ChangeInstrumentDelegateSetting(layerId, oldGoodsDelegateSetting);
            
                m_ViewActionQueue.Enqueue(() =>
                    {
                        if (layerId == masterLayerIndex || this.TradeModel.TradeGoodsCount < 2)
                        {
                            this.CurCodeID = oldCodeID;
                            this.SendKlineCodeId(this.CurCodeID);

                            this.FireTimeTypeChanged();
                        }
                        this.ViewAction.ChangeInstrument(layerId, oldDataRangeSetting);
                    });
            });

        }

        public void ChangeInstrument(int layerId, DataRangeSetting goods, KChartGoodsDataSetting kChartGoodsDataSetting)
        {
            // Changes a non-formula layer's range and chart data settings. The model is always
            // updated, but view and service are left alone when neither the full data range nor
            // the chart data setting actually changed. A service failure restores the old settings
            // and queues the view back to the old range.
            TradeGoodsModel tradegoods = this.TradeModel.ReadTradeGoods(layerId);
            if (tradegoods == null || tradegoods.Source == eTradeGoodsSource.Formular)
            {
                return;
            }
            // 保存改变前的K线数据配置
            var oldKChartGoodsDataSetting = new KChartGoodsDataSetting(tradegoods.GoodsSetting.KChartGoodsDataSetting);
            var oldDataRangeSetting = new DataRangeSetting(tradegoods.GoodsSetting.DataRangeSetting);
            this.TradeModel.ChangeInstrument(layerId, goods);
            this.TradeModel.ChangeKChartGoodsDataSetting(layerId, kChartGoodsDataSetting);
            this.RefreshTermCheckStatus(ViewAction.CurrentKLineGraph);

            // Both copies must report no change for the early return; a term-only change, for
            // example, still goes to the view and the service.
            if (!oldDataRangeSetting.DataRange.CheckChange(goods.DataRange, EDataRangeCopyFlag.All) && !oldKChartGoodsDataSetting.CheckChange(kChartGoodsDataSetting))
                return;

            this.ViewAction.ChangeInstrument(layerId, goods);
            //服务端处理
            m_TradeSolutionService.ChangeInstrument(layerId, goods, kChartGoodsDataSetting, () =>
            {
                //成功
            }, () =>
            {
                //失败   
                this.TradeModel.ChangeInstrument(layerId, oldDataRangeSetting);
                this.TradeModel.ChangeKChartGoodsDataSetting(layerId, oldKChartGoodsDataSetting);
                m_ViewActionQueue.Enqueue(() =>
                {
                    this.ViewAction.ChangeInstrument(layerId, oldDataRangeSetting);
                });
            });
        }

        /// <summary>
        /// 切换复权状态
        /// </summary>
        public void ChangeFormerRights()
        {
            // Flips the rights setting of every layer to the opposite of the first layer's value,
            // so mixed layers all end up equal, and sends all layers to the service in one call.
            List<TradeGoodsModel> listTradeGoodss = this.TradeModel.ReadAllTradeGoods();
            if (listTradeGoodss.Count == 0)
                return;

            bool fomerRights = !listTradeGoodss[0].GoodsSetting.KChartGoodsDataSetting.FormerRights;

            Logger.Info(string.Format("K线:{0}, 统一切换为后复权状态:{1},SolutionID:{2}", Title, fomerRights
                , TradeModel.SolutionID));
            
            foreach (TradeGoodsModel item in listTradeGoodss)
            {
                item.GoodsSetting.KChartGoodsDataSetting.FormerRights = fomerRights;
            }

            m_TradeSolutionService.ChangeFormerRights(listTradeGoodss);
        }

        /// <summary>
        /// Treats the formula named by code as tied to the rights state. When it is loaded, rights
        /// are switched off for every layer, and the formula is removed only if rights were already
        /// off. When it is absent, rights are switched on for every layer and the formula is
        /// inserted by its code.
        /// </summary>
        public void InsertOrDeleteRights(string code)
        {
            List<TradeGoodsModel> listTradeGoodss = this.TradeModel.ReadAllTradeGoods();
            if (listTradeGoodss.Count == 0)
                return;

            if (TradeModel.CheckTradeFormular(code))
            {
                //恢复非复权
                bool fomerRights = listTradeGoodss[0].GoodsSetting.KChartGoodsDataSetting.FormerRights;

                foreach (TradeGoodsModel goodsItem in listTradeGoodss)
                {
                    goodsItem.GoodsSetting.KChartGoodsDataSetting.FormerRights = false;
                }

                m_TradeSolutionService.ChangeFormerRights(listTradeGoodss);

                if (fomerRights)
                {
                    Logger.Info(string.Format("K线:{0}, 统一切换为后复权状态:false, SolutionID:{1}", Title, TradeModel.SolutionID));
                    ViewAction.View.UpdateBarItemStatus();
                }
                else
                {
                    DeleteStrategy(code);

                    Logger.Info(string.Format("K线:{0}, 移除后复权状态及公式;{1}, SolutionID:{2}", Title, code, TradeModel.SolutionID));
                }
            }
            else
            {
                Logger.Info(string.Format("K线:{0}, 统一切换为后复权状态:true, 添加公式:{1}, SolutionID:{2}", Title, code, TradeModel.SolutionID));

                foreach (TradeGoodsModel goodsItem in listTradeGoodss)
                {
                    goodsItem.GoodsSetting.KChartGoodsDataSetting.FormerRights = true;
                }

                m_TradeSolutionService.ChangeFormerRights(listTradeGoodss);

                this.InsertStrategyesByCode(code);
            }
        }

        /// <summary>
        /// True only when layers exist and the formula with this code is loaded.
        /// </summary>
        public bool CheckIsRights(string code)
        {
            List<TradeGoodsModel> listTradeGoodss = this.TradeModel.ReadAllTradeGoods();
            if (listTradeGoodss.Count == 0)
                return false;

            return TradeModel.CheckTradeFormular(code);
        }

        /// <summary>
        /// 交易设置
        /// </summary>
        /// <param name="layerId"></param>
        /// <param name="tradeSetting"></param>
        public void ChangeInstrumentTradeSetting(int layerId, GoodsTradeSetting tradeSetting)
        {
            // Formula layers and unknown ids are ignored. The new trade setting goes into the
            // model at once, and the service failure callback writes the old one back; no view
            // change is involved.
            TradeGoodsModel tradegoods = this.TradeModel.ReadTradeGoods(layerId);
            if (tradegoods == null || tradegoods.Source == eTradeGoodsSource.Formular)
            {
                return;
            }
            GoodsTradeSetting oldGoodsTradeSetting = new GoodsTradeSetting(tradegoods.GoodsSetting.TradeSetting);
            this.TradeModel.ChangeInstrumentTradeSetting(layerId, tradeSetting);

            //服务端处理
            m_TradeSolutionService.ChangeInstrumentTradeSetting(layerId, tradeSetting, () =>
            {
                //成功
            }, () =>
            {
                //失败   
                this.TradeModel.ChangeInstrumentTradeSetting(layerId, oldGoodsTradeSetting);
            });
        }

        /// <summary>
        /// 线段显示设置
        /// </summary>
        /// <param name="layerid"></param>
        /// <param name="goodsLineSetting"></param>
        public void ChangeInstrumentGoodsLineSetting(int layerid,GoodsLineSetting goodsLineSetting)
        {
            // Applied to the model and the view only; nothing is sent to the service.
            TradeModel.ChangeInstrumentGoodsLineSetting(layerid,goodsLineSetting);
            ViewAction.SetKLineStyle(layerid, goodsLineSetting);
        }

        /// <summary>
        /// Updates the view's bar items at once and queues the caption change for the next Refresh.
        /// The suffix is rewritten only when the caption does not already end with the matching
        /// text, so repeated calls do not stack suffixes.
        /// </summary>
        private void RefreshTitle()
        {
            ViewAction.View.UpdateBarItemStatus();
            if (null == this.m_window)
            {
                return;
            }
            this.m_ViewActionQueue.Enqueue(() =>
                {
                    bool startEnable = IsStartEnable();

                    if (!m_window.Text.EndsWith("(已启动)") && startEnable)
                    {
                        m_window.Text = string.Format("{0}{1}", this.Title, " (已启动)");
                    }
                    else if (!m_window.Text.EndsWith("(未启动)") && !startEnable)
                    {
                        m_window.Text = string.Format("{0}{1}", this.Title, " (未启动)");
                    }
                });
        }

        /// <summary>
        /// 删除基础Instrument
        /// </summary>
        /// <param name="layerId"></param>
        [Command(false)]
        public void DeleteInstrument(int layerId)
        {
            // Removes the layer from model and view before asking the service. On failure a queued
            // action adds the model back and, if it was displayed, redraws it as child when
            // another layer is shown, or else as master.
            TradeGoodsModel tradeGoodsModel = this.TradeModel.ReadTradeGoods(layerId);
            if (tradeGoodsModel == null)
            {
                return;
            }
            this.TradeModel.DeleteTradeGoods(layerId);
            this.ViewAction.DeleteInstrument(layerId);
            //服务端处理
            m_TradeSolutionService.DeleteInstrument(layerId, () =>
            {
                //成功
            }, () =>
            {
                //失败   
                m_ViewActionQueue.Enqueue(() =>
                    {
                        bool is_haveshow =  this.TradeModel.IsHaveShowLayer();
                        this.TradeModel.AddTradeGoods(tradeGoodsModel);                        
                        if (tradeGoodsModel.GoodsSetting.Display == EDataSourceDisplayMode.On)
                        {
                            if (is_haveshow)
                            {
                                this.ViewAction.InsertChildInstrument(layerId, tradeGoodsModel.Seq, tradeGoodsModel.GoodsSetting.DataRangeSetting, tradeGoodsModel.Digits);
                            }
                            else
                            {
                                this.ViewAction.InsertMasterInstrument(layerId, tradeGoodsModel.Seq, tradeGoodsModel.GoodsSetting.DataRangeSetting, tradeGoodsModel.Digits, tradeGoodsModel.Source);
                            }
                            this.ViewAction.SetKLineStyle(layerId, tradeGoodsModel.GoodsSetting.GoodsLineSetting);
                        }                        
                    });                
            });
        }

        /// <summary>
        /// 清除基础Instrument
        /// </summary>
        public void ClearChildInstrument()
        {
            // Deletes every layer but the first entry TradeModel returns, working from the last
            // backward, and sends all their ids to the service in one call; a failure is only
            // logged, leaving model and view without those layers.
            List<TradeGoodsModel> list = this.TradeModel.ReadAllTradeGoods();
            if (list.Count > 0)
            {
                list.RemoveAt(0);
            }
            if (list == null || list.Count < 1)
                return;

            //逆序处理
            list.Reverse();
            List<int> listlayerId = new List<int>();
            foreach (TradeGoodsModel item in list)
            {
                this.TradeModel.DeleteTradeGoods(item.ID);
                this.ViewAction.DeleteInstrument(item.ID);
                listlayerId.Add(item.ID);
            }
            //服务端处理
            m_TradeSolutionService.ClearChildInstrument(listlayerId, () =>
            {
                //成功
            }, () =>
            {
                //失败   
                Logger.Info(string.Format("{0} at ClearChildInstrument Failure! SolutionID:{1}",
                    this.Title, this.TradeModel.SolutionID));
            });
        }

        /// <summary>
        /// Replaces this chart's contents with an imported trade unit while paused: formulas and
        /// extra layers are cleared, trade settings applied, the existing master updated in place
        /// (or one inserted), user layers added under the display cap, formulas inserted, and the
        /// chart restarted. A null model or one without goods is ignored.
        /// </summary>
        public void ImportTradeUnit(TradeUnitModel model)
        {
            if (model == null || model.Goods.Count < 1)
                return;

            //启动还是未启动
            this.StartOrStop(false);

            this.WorkspaceIsChanged = true;

            //清除所有公式
            this.ClearStrategyes(false);
            //清除所有子品种
            this.ClearChildInstrument();

            //设置通用属性
            this.SetChartTradeSetting(model.StrategyTradeSetting.TradeSetting);

            TradeGoodsModel mainGoods = model.Goods[0];

            //恢复master
            var checkList = this.TradeModel.ReadAllTradeGoods();
            if (checkList.Count != 0)
            {
                TradeGoodsModel firstGoods = checkList.First();
                // Mapping and algo settings are copied into the first layer and then pushed for
                // all layers, before the goods switch below.
                firstGoods.GoodsSetting.MappingSetting.CopyFrom(mainGoods.GoodsSetting.MappingSetting);
                this.SetLayerMappingsToCore();
                firstGoods.GoodsSetting.AlgoTradeSetting.CopyFrom(mainGoods.GoodsSetting.AlgoTradeSetting, true);
                this.SetAlgoSettingsToCore();

                // change show status
                if (firstGoods.GoodsSetting.IsDisplay != mainGoods.GoodsSetting.IsDisplay)
                {
                    firstGoods.GoodsSetting.IsDisplay = mainGoods.GoodsSetting.IsDisplay;
                    m_ViewActionQueue.Enqueue(() =>
                        {
                            if (mainGoods.GoodsSetting.IsDisplay)
                            {
                                this.ViewAction.InsertMasterInstrument(firstGoods.ID, firstGoods.Seq, mainGoods.GoodsSetting.DataRangeSetting, mainGoods.Digits, mainGoods.Source);
                            }
                            else
                            {
                                this.ViewAction.DeleteInstrument(firstGoods.ID);
                            }
                        });
                }

                this.ChangeInstrumentGoodsLineSetting(firstGoods.ID, mainGoods.GoodsSetting.GoodsLineSetting);

                this.SwitchInstrument(firstGoods.ID, mainGoods.GoodsSetting.DataRangeSetting, mainGoods.GoodsSetting.KChartGoodsDataSetting,
                            mainGoods.GoodsSetting.TradeSetting, mainGoods.GoodsSetting.DelegateSetting);
            }
            else
            {
                this.InsertMasterInstrument(mainGoods.GoodsSetting);
            }

            //恢复slavers
            int bgcount = mainGoods.GoodsSetting.IsDisplay ? 1: 0;
            for (int i = 1; i < model.Goods.Count; i++)
            {
                TradeGoodsModel item = model.Goods[i];
                if (item.Source == eTradeGoodsSource.User)
                {
                    //显示个数超过限制，则标记为隐藏
                    var config = new GoodsSettingModel(item.GoodsSetting);

                    config.Display = bgcount > ChildGraphLimit ? EDataSourceDisplayMode.Off : item.GoodsSetting.Display;
                    if(config.IsDisplay)
                        bgcount ++;

                    this.InsertChildInstrument(config);
                }
            }
            this.RefreshTermCheckStatus(ViewAction.CurrentKLineGraph);

            //恢复公式
            if (model.Formulars.Count > 0)
            {
                List<CTacticSetting> listTacticSetting = new List<CTacticSetting>(model.Formulars.Count);                
                foreach (TradeFormularModel item in model.Formulars)
                {
                    CTacticSetting tactic = new CTacticSetting(item.TacticSetting);
                    // Goods links of imported formulas are emptied so they bind to this chart's
                    // layers.
                    tactic.GoodsCollection.Clear();
                    listTacticSetting.Add(tactic);
                }
                this.InsertStrategyes(listTacticSetting);
            }
            //启动还是未启动
            this.StartOrStop(true);
        }

        #endregion


        /// <summary>
        /// 只读形式获取来回公式
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public CTacticSetting GetTacticSettingByCode(string code)
        {
            // Returns a new setting built from the named strategy, or null when it is missing or
            // not compiled.
            var TacticManagerService =
                Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ITacticManagerService>();

            var tactic = TacticManagerService.GetStrategy(code, true, "");
            if (tactic == null || (!tactic.IsCompile))
            {
                return null;
            }
            return new CTacticSetting(tactic,true);
        }

        /// <summary>
        /// 按代码插入公式
        /// </summary>
        /// <param name="code"></param>
        public void InsertStrategyesByCode(string code)
        {
            // Missing or uncompiled strategies are ignored without a message.
            CTacticSetting tactic = GetTacticSettingByCode(code);
            if (tactic == null)
            {
                return;
            }
            this.InsertStrategyes(new List<CTacticSetting>() { tactic });
        }

        /// <summary>
        /// 推广判断
        /// </summary>
        /// <param name="lsGoods"></param>
        /// <returns></returns>
        public static bool CheckShowPromotion(List<GoodsKey> lsGoods)
        {
            // Asks the module service about each goods key, as a ("code", GoodsEx) pair; a refusal
            // is logged and returns false.
            List<Tuple<string, string>> tupleList = lsGoods.Select(c => new Tuple<string, string>("code", c.GoodsEx)).ToList();
            if (Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>().CheckShowPromotion(tupleList))//自制k线合约提取
            {
                return true;
            }
            else
            {
                Logger.Info("推广未完成，加载合约失败");
                return false;
            }
        }

        /// <summary>
        /// 推广判断
        /// </summary>
        /// <param name="lsTactics"></param>
        /// <returns></returns>
        public static bool CheckShowPromotion(List<CTacticSetting> lsTactics)
        {
            // Only formulas with a master that is not user-made are checked, each as a
            // ("strategy", code) pair; a refusal is logged and returns false.
            List<Tuple<string, string>> tupleList = lsTactics.Where(c => c.Master != null && !c.Master.IsUserType).Select(c => new Tuple<string, string>("strategy", c.StrategyCode)).ToList();
            if (Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>().CheckShowPromotion(tupleList))
            {
                return true;
            }
            else
            {
                Logger.Info("推广未完成，加载公式失败");
                return false;
            }
        }

		/// <summary>
		/// 插入指标
		/// </summary>
		/// <param name="lsTactics"></param>
		[Command(false)]
		public void InsertStrategyes(List<CTacticSetting> lsTactics)
		{
			// For each new setting: a loaded formula with the same code and author is skipped, and
			// one with the same code but another author is replaced. For example, inserting A by
			// one author while A by another is loaded deletes the old A and adds the new one.
			// Model and view change at once; a service failure removes the new formulas and queues
			// their view removal.
			if (lsTactics.Count == 0) return;

			lsTactics = CKChartCopyHelper.Instance.GetNewTacticSettings(lsTactics, null, true);

			var lsNewTactics = new List<CTacticSetting>();
			var lsDeleteIds = new List<string>();
			foreach (var newTactic in lsTactics)
			{
				if (TradeModel.CheckTradeFormular(newTactic.Master.Code))
				{
					if (TradeModel.ReadTradeFormular(newTactic.Master.Code).Author == newTactic.Master.Author)
						continue;
					lsDeleteIds.Add(newTactic.Master.Code);
				}
				lsNewTactics.Add(newTactic);
			}
			if (lsNewTactics.Count == 0) return;
			if (!CheckShowPromotion(lsNewTactics)) return;

			// The replaced formulas are deleted only after the promotion check, so a refused
			// insert keeps them. Each deletion goes through DeleteStrategy, which sends its own
			// service call and keeps its own rollback.
			foreach (var id in lsDeleteIds)
				DeleteStrategy(id);

			foreach (var tactic in lsNewTactics)
				TradeModel.AddTradeFormular(new TradeFormularModel(tactic));

			ViewAction.InsertStrategyes(lsNewTactics);

			RefreshTitle();

			m_TradeSolutionService.InsertStrategyes(lsNewTactics,
				() =>
				{
				},
				() =>
				{
					foreach (var tactic in lsNewTactics)
						TradeModel.DeleteTradeFormular(tactic.Master.Code);

					RefreshTitle();

					m_ViewActionQueue.Enqueue(
						() =>
						{
							foreach (var tactic in lsNewTactics)
								ViewAction.DeleteStrategy(tactic.Master.Code);
						});
				});
		}

		/// <summary>
		/// 清空指标
		/// </summary>
		/// <param name="bSightLessOut">是否需要清除只作用于当前设置的公式</param>
		[Command(false)]
		public void ClearStrategyes(bool bSightLessOut = false)
		{
			// The backup is read before clearing so a service failure can add every formula back
			// and queue their redraw. Only with bSightLessOut set are the user asked to confirm,
			// and only when some formula is limited to this workspace; cancelling leaves
			// everything unchanged.
			var backup = TradeModel.ReadAllFormular();

			if (bSightLessOut)
			{
				List<string> sightLessOuts = backup.Where(c => c.TacticSetting.Master.IsSightLess).Select(c => c.Code).ToList();

				if (sightLessOuts.Count > 0)
				{
					if (MessageBox.Show($"公式[{String.Join(",", sightLessOuts)}]仅限本工作区可用，删除后不可恢复，是否继续删除？", "清空确认",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                        return;
				}
			}

			TradeModel.ClearTradeFormulars();

			ViewAction.ClearStrategyes();

			RefreshTitle();

			m_TradeSolutionService.ClearStrategyes(
				() =>
				{
				},
				() =>
				{
					var lsTactics = new List<CTacticSetting>();
					foreach (var one in backup)
					{
						TradeModel.AddTradeFormular(one);
						lsTactics.Add(one.TacticSetting);
					}
					RefreshTitle();

					m_ViewActionQueue.Enqueue(
					() =>
					{
						ViewAction.InsertStrategyes(lsTactics);
					});
				});
		}

		/// <summary>
		/// 模块删除指标验证
		/// </summary>
		/// <param name="code"></param>
		/// <param name="isSightLess">当前指标是否只作用于本工作区设置的标志</param>
		/// <returns></returns>
		public string GetDeleteStrategyError(string code, out bool isSightLess)
		{
			// An empty string means the formula may be deleted. isSightLess is filled whenever the
			// formula exists, even when the workspace forbids deletion.
			isSightLess = false;
			var model = TradeModel.ReadTradeFormular(code);
			if (model == null)
				return "公式" + code + "不存在！";

			isSightLess = model.TacticSetting.Master.IsSightLess;
            if (!ModuleItem.IsUICanModify(ModuleImportSetting))
				return "本工作区不能增删公式！";
            return string.Empty;
		}

		/// <summary>
		/// 模块内部删除指标
		/// </summary>
		/// <param name="code"></param>
		[Command(false)]
		public void DeleteStrategy(string code)
		{
			// Unknown codes are ignored. The formula leaves model and view first; a service
			// failure adds it back to the model and queues its redraw.
			var model = TradeModel.ReadTradeFormular(code);
			if (model == null)
				return;
			TradeModel.DeleteTradeFormular(code);

			ViewAction.DeleteStrategy(code);

			RefreshTitle();

			m_TradeSolutionService.DeleteStrategy(code,
				() =>
				{
				},
				() =>
				{
					TradeModel.AddTradeFormular(model);

					RefreshTitle();

					m_ViewActionQueue.Enqueue(
					() =>
					{
						ViewAction.InsertStrategy(model.TacticSetting);
					});
				});
		}

		/// <summary>
		/// 设置审计交易参数
		/// </summary>
		/// <param name="tactictradesetting"></param>
		[Command(false)]
		public void SetChartTradeSetting(CTacticTradeSetting tactictradesetting)
		{
			// Model first, then service; no rollback is kept for this call.
			TradeModel.SetTacticTradeSetting(tactictradesetting);
			m_TradeSolutionService.SetChartTradeSetting(tactictradesetting);
		}

	    /// <summary>1秒菜单选择标记,绑定到菜单的CheckState</summary>
	    public bool T1TermChecked
	    {
	        // Each term flag is held through the base class's GetProperty/SetProperty, and
	        // RefreshTermCheckStatus keeps at most one of them true.
	        get { return GetProperty(() => T1TermChecked); }
	        set { SetProperty(() => T1TermChecked, value); }
	    }

	    public bool S10TermChecked
	    {
            get { return GetProperty(() => S10TermChecked); }
            set { SetProperty(() => S10TermChecked, value); }
        }

	    public bool NSTermChecked
	    {
            get { return GetProperty(() => NSTermChecked); }
            set { SetProperty(() => NSTermChecked, value); }
        }

	    /// <summary>1分钟菜单选择标记,绑定到菜单的CheckState</summary>
        public bool M1TermChecked
	    {
	        get { return GetProperty(() => M1TermChecked); }
	        set { SetProperty(() => M1TermChecked, value); }
	    }

        /// <summary>5分钟菜单选择标记,绑定到菜单的CheckState</summary>
        public bool M5TermChecked
        {
            get { return GetProperty(() => M5TermChecked); }
            set { SetProperty(() => M5TermChecked, value); }
        }
	    

        /// <summary>15分钟菜单选择标记,绑定到菜单的CheckState</summary>
        public bool M15TermChecked
        {
            get { return GetProperty(() => M15TermChecked); }
            set { SetProperty(() => M15TermChecked, value); }
        }

        /// <summary>30分钟菜单选择标记,绑定到菜单的CheckState</summary>
        public bool M30TermChecked
        {
            get { return GetProperty(() => M30TermChecked); }
            set { SetProperty(() => M30TermChecked, value); }
        }

        /// <summary>1小时菜单选择标记,绑定到菜单的CheckState</summary>
        public bool H1TermChecked
        {
            get { return GetProperty(() => H1TermChecked); }
            set { SetProperty(() => H1TermChecked, value); }
        }

        /// <summary>4小时菜单选择标记,绑定到菜单的CheckState</summary>
        public bool H4TermChecked
        {
            get { return GetProperty(() => H4TermChecked); }
            set { SetProperty(() => H4TermChecked, value); }
        }

        /// <summary>n分钟菜单选择标记,绑定到菜单的CheckState</summary>
        public bool NMTermChecked
        {
            get { return GetProperty(() => NMTermChecked); }
            set { SetProperty(() => NMTermChecked, value); }
        }

        /// <summary>1日菜单选择标记,绑定到菜单的CheckState</summary>
        public bool D1TermChecked
        {
            get { return GetProperty(() => D1TermChecked); }
            set { SetProperty(() => D1TermChecked, value); }
        }

        /// <summary>n日菜单选择标记,绑定到菜单的CheckState</summary>
        public bool NDTermChecked
        {
            get { return GetProperty(() => NDTermChecked); }
            set { SetProperty(() => NDTermChecked, value); }
        }

        /// <summary>1周菜单选择标记,绑定到菜单的CheckState</summary>
        public bool W1TermChecked
        {
            get { return GetProperty(() => W1TermChecked); }
            set { SetProperty(() => W1TermChecked, value); }
        }

        /// <summary>1月菜单选择标记,绑定到菜单的CheckState</summary>
        public bool MNTermChecked
        {
            get { return GetProperty(() => MNTermChecked); }
            set { SetProperty(() => MNTermChecked, value); }
        }

	    /// <summary>
	    /// Copied into each new TradeGoodsModel and into each layer of a recreated set.
	    /// </summary>
	    public eTradeQuoteType TradeQuoteType { get; set; }

        /// <summary>
        /// 调整菜单选中标记,便于用户一眼看出当前合约的周期设定
        /// </summary>
        [Command(false)]
        public void RefreshTermCheckStatus(CKLineGraph kinegraph)
        {
            // Clears every term flag, then sets the one matching the layer's term. Minutes 1, 5,
            // 15 and 30 and hours 1 and 4 have their own flags; any other minute or hour count
            // sets NMTermChecked, for example 10 minutes or 2 hours. Seconds use S10 only for 10,
            // days use D1 only for 1. When the current graph is master in Single mode the term is
            // also saved to the commodity settings.
            if (kinegraph == null)
                return;
            var valueByIndex = TradeModel.ReadTradeGoods(kinegraph.LayerId);
            if (valueByIndex == null)
                return;

            T1TermChecked = false;
            S10TermChecked = false;
            NSTermChecked = false;
            M1TermChecked = false;
            M5TermChecked = false;
            M15TermChecked = false;
            M30TermChecked = false;
            H1TermChecked = false;
            H4TermChecked = false;
            NMTermChecked = false;
            D1TermChecked = false;
            NDTermChecked = false;
            W1TermChecked = false;
            MNTermChecked = false;

            switch (valueByIndex.GoodsSetting.DataRangeSetting.DataRange.Term)
            {
                case ETerm.Tick:
                    T1TermChecked = true;
                    break;
                case ETerm.Seconds:
                {
                    var nValue =
                        valueByIndex.GoodsSetting.DataRangeSetting.DataRange.NValue;
                    if (nValue == 10)
                    {
                        S10TermChecked = true;
                    }
                    else
                    {
                        NSTermChecked = true;
                    }
                }
                    break;
                case ETerm.Minitus:
                    switch (valueByIndex.GoodsSetting.DataRangeSetting.DataRange.NValue)
                    {
                        case 1:
                            M1TermChecked = true;
                            break;
                        case 5:
                            M5TermChecked = true;
                            break;
                        case 15:
                            M15TermChecked = true;
                            break;
                        case 30:
                            M30TermChecked = true;
                            break;
                        default:
                            NMTermChecked = true;
                            break;
                    }
                    break;
                case ETerm.Hour:
                    switch (valueByIndex.GoodsSetting.DataRangeSetting.DataRange.NValue)
                    {
                        case 1:
                            H1TermChecked = true;
                            break;
                        case 4:
                            H4TermChecked = true;
                            break;
                        default:
                            NMTermChecked = true;
                            break;
                    }
                    break;
                case ETerm.Day:
                {
                    var nValue = valueByIndex.GoodsSetting.DataRangeSetting.DataRange.NValue;
                    if (nValue == 1)
                    {
                        D1TermChecked = true;
                    }
                    else
                    {
                        NDTermChecked = true;
                    }
                }
                    break;
                case ETerm.Week:
                {
                    W1TermChecked = true;
                }
                    break;
                case ETerm.Month:
                {
                    MNTermChecked = true;
                }
                    break;
            }

            ViewAction.ApplyTermCheckStatus();

            // The test reads the view's current graph rather than the argument, so the save
            // happens only when the selected graph is the master.
            if (ViewAction.CurrentKLineGraph.LayerId == masterLayerIndex && IsHandleGoodsChanged)
            {
                ApplyTermChanged(valueByIndex.GoodsSetting.DataRangeSetting);
            }
        }

        /// <summary>
        /// 更新K线商品LayerSeq
        /// </summary>
        [Command(false)]
        public void UpdateKChartGraphSeq(List<int> LayerIndexList)
        {
            // Stores the new layer order in TradeModel only; nothing is sent to the service.
            TradeModel.UpdateSeq(LayerIndexList);
        }

        #region 绑定命令
        /// <summary> K线页面设置 </summary>
        public DelegateCommand KLinePageSettingCommand { get; set; }

        /// <summary> K线商品设置 </summary>
        public DelegateCommand KLineGoodsSettingCommand { get; set; }

        /// <summary> 批量设置 </summary>
        public DelegateCommand BatchSettingCommand { get; set; }

        /// <summary> K线策略设置 </summary>
        public DelegateCommand KLineTacticsSettingCommand { get; set; }

        /// <summary> 参数快速调整 </summary>
        public DelegateCommand ParamDynamicChangeCommand { get; set; }

        /// <summary> 插入商品 </summary>
        public DelegateCommand InsertGoodsCommand { get; set; }

        /// <summary> 插入策略 </summary>
        public DelegateCommand InsertTaticsCommand { get; set; }

        /// <summary>插入策略和商品 </summary>
        public DelegateCommand InsertTaticsAndGoodsCommand { get; set; }

        /// <summary>1秒</summary>
        public DelegateCommand T1TermCommand { get; set; }

        /// <summary> 10秒 </summary>
        public DelegateCommand S10TermCommand { get; set; }

        /// <summary> N*秒 </summary>
        public DelegateCommand NSTermCommand { get; set; }
        
        /// <summary> 1分钟 </summary>
        public DelegateCommand M1TermCommand { get; set; }

        /// <summary> 5分钟 </summary>
        public DelegateCommand M5TermCommand { get; set; }

        /// <summary> 15分钟 </summary>
        public DelegateCommand M15TermCommand { get; set; }

        /// <summary> 30分钟 </summary>
        public DelegateCommand M30TermCommand { get; set; }

        /// <summary> 1小时 </summary>
        public DelegateCommand H1TermCommand { get; set; }

        /// <summary> 4小时 </summary>
        public DelegateCommand H4TermCommand { get; set; }

        /// <summary> N分钟 </summary>
        public DelegateCommand NMTermCommand { get; set; }
        
        /// <summary> 1日 </summary>
        public DelegateCommand D1TermCommand { get; set; }

        /// <summary> N日 </summary>
        public DelegateCommand NDTermCommand { get; set; }

        /// <summary> 1周 </summary>
        public DelegateCommand W1TermCommand { get; set; }

        /// <summary> 1月 </summary>
        public DelegateCommand MNTermCommand { get; set; }

        #region 优化命令


        /// <summary> 参数优化 </summary>
        public DelegateCommand ParamOptimizeCommand { get; set; }

        /// <summary> 盈利测试 </summary>
        public DelegateCommand ProfitTestCommand { get; set; }

        /// <summary> 优化报表管理 </summary>
        public DelegateCommand OptimizeRptManagerCommand { get; set; }

        /// <summary> 批量优化（添加优化任务到服务器） </summary>
        public DelegateCommand BatchInsertOptimizeTaskCommand { get; set; }

        #endregion
        /// <summary> 数据窗口 </summary>
        public DelegateCommand DataWindowCommand { get; set; }

        /// <summary> 数据刷新 </summary>
        public DelegateCommand DataRefreshCommand { get; set; }

        /// <summary> 窗口关闭 </summary>
        public DelegateCommand CloseWinCommand { get; set; }

        /// <summary> 按键按下 </summary>
        public DelegateCommand<System.Windows.Forms.KeyEventArgs> KeyDownCommand { get; set; }

        /// <summary> 按键弹起 </summary>
        public DelegateCommand<System.Windows.Forms.KeyPressEventArgs> KeyPressCommand { get; set; }

        #region 剪贴板
        /// <summary> 拷贝图形 </summary>
        public DelegateCommand CopyChartCommand { get; set; }

        /// <summary> 拷贝指标 </summary>
        public DelegateCommand CopyTacticCommand { get; set; }

        /// <summary> 拷贝图形和指标 </summary>
        public DelegateCommand CopyChartAndTacticCommand { get; set; }

        /// <summary> 粘贴到所选图形 </summary>
        public DelegateCommand PastToChartCommand { get; set; }

        /// <summary> 粘贴到所选图形并插入指标 </summary>
        public DelegateCommand PastToChartWithInsertTacticCommand { get; set; }

        /// <summary> 应用模板 </summary>
        public DelegateCommand ApplyTemplateCommand { get; set; }

        /// <summary> 模板另存为 </summary>
        public DelegateCommand<object[]> SaveAsTemplateCommand { get; set; }
        #endregion

        #region 本地模拟方案
        /// <summary> 仓位计算器 </summary>
        public DelegateCommand PositionCalculationCommand { get; set; }
        /// <summary> 导入方案信息 </summary>
        public DelegateCommand ImportTradeUnitCommand { get; set; }
        /// <summary> 导出方案信息 </summary>
        public DelegateCommand ExportTradeUnitCommand { get; set; }
        #endregion

        /// <summary>加入自选</summary>
        public DelegateCommand<CustomQuoteItem> AddToCustomQuoteCommand { get; set; }

        /// <summary>策略编辑器</summary>
        public DelegateCommand EditorTacticsCommand { get; set; }

        /// <summary>删除策略</summary>
        public DelegateCommand DeleteTaticsCommand { get; set; }

        /// <summary>直发小面板</summary>
        public DelegateCommand QuickSendCommand { get; set; }

        /// <summary>组合下单</summary>
        public DelegateCommand CombiSendCommand { get; set; }

        /// <summary>打开批量发送</summary>
        public DelegateCommand EnableBatchSendCommand { get; set; }

        /// <summary>添加委托到批量发送</summary>
        public DelegateCommand AppendToBatchSendCommand { get; set; }

        /// <summary>提取调试信息</summary>
        public DelegateCommand ExportDebugInfoCommand { get; set; }
        #endregion 绑定命令

        #region K线页面设置
        /// <summary>
        /// Shows the page setting dialog with a live preview: setting and coordinate events apply
        /// changes while it is open. OK keeps the dialog's model and marks the workspace changed;
        /// cancel restores a clone taken before the dialog opened. Both handlers are detached
        /// afterwards so the dialog model does not keep this instance.
        /// </summary>
        private void KLinePageSetting_Executed()
        {
            var uc = new KLinePageSettingUC();

            var viewModel = uc.ViewModel;
            if (viewModel == null) return;

            // Custom coordinate range is turned off before opening; it is turned on again only
            // when the dialog reports a coordinate change.
            ViewAction.SetCustomCoordinateRange(false);

            var modelSetting = ViewAction.GetPageSettingsModel();
            var cloneModel =modelSetting.Clone();

            viewModel.Init(modelSetting);
            viewModel.SettingChangedEvent += SettingChangedEventMethod;
            viewModel.CoordinateRangeChangedEvent += CoordinateRangeChangedEventMethod;
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("页面设置", uc.Size, true));
            if (viewModel.Result == MessageResult.OK)
            {
                ViewAction.ApplyPageSettings(viewModel.Model);
                WorkspaceIsChanged = true;
            }
            else
            {
                ViewAction.ApplyPageSettings(cloneModel);
            }

            viewModel.SettingChangedEvent -= SettingChangedEventMethod;
            viewModel.CoordinateRangeChangedEvent -= CoordinateRangeChangedEventMethod;
        }

        /// <summary>
        /// Null models are ignored; otherwise custom coordinates are enabled before the model is
        /// applied.
        /// </summary>
        private void CoordinateRangeChangedEventMethod(PageSettingModel model)
        {
            if (model == null) return;
            ViewAction.SetCustomCoordinateRange(true);
            ViewAction.ApplyPageSettings(model);
        }

        /// <summary>
        /// Changes only the axis type of the current page settings and applies them again.
        /// </summary>
        public void ChangeAxisType(EAxisType axisType)
        {
            var model = ViewAction.GetPageSettingsModel();
            model.CoordinateSetting.AxisType = axisType;
            ViewAction.ApplyPageSettings(model);
        }

        private void SettingChangedEventMethod(PageSettingModel model)
        {
            ViewAction.ApplyPageSettings(model);
        }
        #endregion

        #region K线商品设置
        private void KLineGoodsSetting_Executed()
        {
        }
        #endregion

		#region 属性
		public string UnitName { get; set; } = "";

		/// <summary>
		/// Chooses the unit name. A fixed name with a UnitName wins. Otherwise, with an empty
		/// UnitName, the smallest number not yet used in the workspace is taken: with "1" and "2"
		/// used it becomes "3". With a workspace name the entry is registered and the stored name
		/// copied back, and the result is also written into the fixed name when one exists.
		/// </summary>
		private ZenleTec.Modules.Entities.TradeUnit.UnitNameBaseModel GetNewUnitNameBaseModel() {
			if(m_FixedName != null && !string.IsNullOrEmpty(m_FixedName.UnitName))
			    return m_FixedName;
			var unitNameManager = ServiceLocator.Current.GetInstance<IUnitNameManager>();
			var newUnitNameModel = new ZenleTec.Modules.Entities.TradeUnit.UnitNameBaseModel(m_strGroupName, UnitName);
			if (string.IsNullOrEmpty(UnitName)) {
				var number = 1;
				newUnitNameModel.UnitName = number.ToString();
				while (unitNameManager.Contain(WorkSpaceName, newUnitNameModel)) {
					number++;
					newUnitNameModel.UnitName = number.ToString();
				}
			}
			if (!string.IsNullOrEmpty(WorkSpaceName)) {
				var unitNameItem = unitNameManager.AddOrReplaceUnitNameItme(WorkSpaceName, newUnitNameModel, TradeModel);
				newUnitNameModel.CopyNameFrom(unitNameItem);
			}
			UnitName = newUnitNameModel.UnitName;
			if (null != m_FixedName) {
				m_FixedName.UnitName = this.UnitName;
				return m_FixedName;
			}
			return newUnitNameModel;
		}

		/// <summary>
		/// Pushes a new name to the solution and title only when a workspace is set and the name
		/// differs from the last one pushed.
		/// </summary>
		public void UpdateSolutionName() {
			if (string.IsNullOrEmpty(WorkSpaceName)) 
				return;
			var newUnitNameModel = GetNewUnitNameBaseModel();
			if (null != cacheUnitName && cacheUnitName.EqualsName(newUnitNameModel)) 
				return;
			cacheUnitName = newUnitNameModel;
			var newGroupKey = cacheUnitName.ConvertToNativeName(WorkSpaceName);
			m_TradeSolutionService.TradeSolution.SetName(newGroupKey);
			Title = newGroupKey.group_name + newGroupKey.unit_name;
			Logger.Info($"KChartGraphUserControlModel.UpdateSolutionName workSpaceName:{newGroupKey.workspace_name}, GroupName:{newGroupKey.group_name}, UnitName:{newGroupKey.unit_name}, SolutionID:{TradeModel.SolutionID}");
		}

		public string WorkSpaceName {
			get {
				return workSpaceName;
			}
			// Unlike UpdateSolutionName, assigning a workspace always rebuilds and pushes the name
			// and title, even when it is unchanged or empty.
			set {
				workSpaceName = value;
				var newUnitNameModel = GetNewUnitNameBaseModel();
				cacheUnitName = newUnitNameModel;
				var newGroupKey = newUnitNameModel.ConvertToNativeName(value);
				
				m_TradeSolutionService.TradeSolution.SetName(newGroupKey);
				this.Title = newGroupKey.group_name + newGroupKey.unit_name;
				Logger.Info($"KChartGraphUserControlModel.UpdateSolutionName From WorkSpaceName workSpaceName:{newGroupKey.workspace_name}, GroupName:{newGroupKey.group_name}, UnitName:{newGroupKey.unit_name}, SolutionID:{TradeModel.SolutionID}");
			}
		}

		/// <summary>
		/// Set by editing commands so the workspace knows it must be saved.
		/// </summary>
		public bool WorkspaceIsChanged { get; set; }

		#endregion
		#region 自动化
		/// <summary>
		/// Returns true only when the solution is in the not-auto state and, if prompting, the user
		/// accepts the warning; the account binding check runs first. In any other state it returns
		/// false and, when prompting, explains the missing goods, account or formula.
		/// </summary>
		private bool StartAutoTrade(bool bMsgPropt= true) {
			if (TradeModel.AutoTradeStatus == NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE) {
				CheckResetBindingAccount();
				//auto开始时提示相应信息
				if (bMsgPropt && !ServiceLocator.Current.GetInstance<IModuleService>().ShowWarningOnStartAutoTradeView("自动交易", null)) 
					return false;
				return true;
			}
			else if (bMsgPropt) {
				switch (TradeModel.AutoTradeStatus) {
					case NativeLoadStatus.LS_FLAG_NO_GOODS:
						CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Info, "无有效商品，不能启动自动交易！");
						break;
					case NativeLoadStatus.LS_FLAG_NO_ACCOUNT:
						CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Info, "头寸设置中未勾选交易账户，不能启动自动交易！");
						break;
					case NativeLoadStatus.LS_FLAG_NO_TRADE_FORMULAR:
						CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Info, "未加载公式，不能启动自动交易！");
						break;
					default:
						break;
				}
			}
			return false;
		}

		/// <summary>
		/// Does nothing when a fixed name is present, when already automatic, or when
		/// StartAutoTrade refuses; otherwise asks the service to start automatic trading as a
		/// manual action.
		/// </summary>
		public void StartAutoTradeStatu(bool bShowMsg = true) {
			if (null != m_FixedName) {
				if(bShowMsg)
				   ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Info, "当前图表为辅助K线，不能启动自动交易！");
				return;
			}
			if (TradeModel.IsStatuAuto || !StartAutoTrade(bShowMsg)) return;
			m_TradeSolutionService.SetAutoStatu(true, bManual: true);
		}

		/// <summary>
		/// Unbinds one account while automatic trading runs. With byNoAlgoPri it acts only when
		/// some layer has algo trading enabled. The first selected binding whose key matches is
		/// deselected, the bindings are sent again, and automatic status is set to true again so
		/// the remaining accounts keep trading.
		/// </summary>
		public void StopAccountAutoTrade(InvestorAccountID account, bool byNoAlgoPri, bool bManual) {
			if (!TradeModel.IsStatuAuto)
				return;
			if (byNoAlgoPri) {
				var goodses = TradeModel.ReadAllTradeGoods();
				var existAlgo = goodses.Exists(c => c.GoodsSetting.AlgoTradeSetting.EnableAlgo);
				if (!existAlgo)
					return;
			}
			var userBinding =
			TradeModel.StrategyTradeSetting.AccountBindingList.FirstOrDefault(c => c.Selected && c.AccountID != null && string.Compare(account.Key, c.AccountID.Key) == 0);
			if (userBinding == null)
				return;
			userBinding.Selected = false;
			m_TradeSolutionService.SetTradeAccountBinding(TradeModel.StrategyTradeSetting.AccountBindingList);
			//存在模式算法时，账户停止后不重关闭智能算法开关
			m_TradeSolutionService.SetAutoStatu(true, bManual);
		}

		/// <summary>
		/// Only an automatic solution is stopped, and the stop is sent as a manual action.
		/// </summary>
		public void StopAutoTrade() {
			if (!TradeModel.IsStatuAuto) 
				return;
			m_TradeSolutionService.SetAutoStatu(false, true);
		}

		/// <summary>
		/// Returns the subscription keys whose event map contains the name; empty when nothing is
		/// subscribed.
		/// </summary>
		public List<string> GetEventTargets(string eventName) {
			List<string> ret = new List<string>();
			var targets = TradeSolutionService.GetEventSub();
			if (null == targets || targets.Count < 1)
				return ret;
			foreach (var g in targets) {
				var value = g.Value;
				if (null != value && value.ContainsKey(eventName))
					ret.Add(g.Key);
			}
			return ret;
		}

		/// <summary>
		/// Keeps only subscriptions that have events and shows them in the event send dialog; a
		/// message is shown instead when none remain.
		/// </summary>
		public void ShowEventSend() {
			var targets = TradeSolutionService.GetEventSub();
			if (null == targets || targets.Count < 1) {
				ShowMessage("未查询到可发送的事件！");
				return;
			}
			Dictionary<string, Dictionary<string, List<string>>> generalTargets = new Dictionary<string, Dictionary<string, List<string>>>();
			foreach (var g in targets) {
				var value = g.Value;
				if (null != value && value.Count > 0) {
					generalTargets[g.Key] = value;
				}
			}
			if (generalTargets.Count < 1) {
				ShowMessage("无事件可发送！");
				return;
			}
			ServiceLocator.Current.GetInstance<IModuleService>().ShowGeneralEventSend(generalTargets);
		}

		/// <summary>
		/// Copies the setting into the model's own instance and sends that instance, so later
		/// changes to the argument do not reach the model.
		/// </summary>
		public void SetIgnoreSingle(CProgramTradeIgnoreSetting setting) {
			TradeModel.ProgramTradeSetting.IgnoreSetting.CopyFrom(setting);
			m_TradeSolutionService.SetIgnoreSingle(TradeModel.ProgramTradeSetting.IgnoreSetting);
		}

		public void SetOrderConfirm(bool bShouldConfirm) {
			TradeModel.ProgramTradeSetting.ExSetting.OrderUserConfirm = bShouldConfirm;
			m_TradeSolutionService.SetOrderConfirm(bShouldConfirm);
		}

		public void SetStrategyShowDialog(bool bShowDialog) {
			TradeModel.ProgramTradeSetting.ExSetting.StrategyShowDialog = bShowDialog;
			m_TradeSolutionService.SetStrategyShowDialog(bShowDialog);
		}

		/// <summary>
		/// The model keeps the caller's list while the service receives a separate copy made by
		/// ToList.
		/// </summary>
		public void SetTradeAccountBinding(List<CTradeUnitAccountBinding> lsGoodsModels) {
			var list = lsGoodsModels.ToList();
			TradeModel.StrategyTradeSetting.AccountBindingList = lsGoodsModels;
			m_TradeSolutionService.SetTradeAccountBinding(list);
		}

		/// <summary>
		/// This method and the next two send all layers each time, not just a changed one.
		/// </summary>
		public void SetAlgoSettingsToCore() {
			var list = TradeModel.ReadAllTradeGoods();
			m_TradeSolutionService.SetAlgoSetting(list);
		}

		public void SetLayerMappingsToCore() {
			var list = TradeModel.ReadAllTradeGoods();
			m_TradeSolutionService.SetLayerMapping(list);
		}

		public void SetDelegatesToCore() {
			var list = TradeModel.ReadAllTradeGoods();
			m_TradeSolutionService.SetDelegateSetting(list);
		}

		/// <summary>
		/// Needs at least one dynamic-source layer and one logged-in account holding both the
		/// pattern and the tactic order privilege. Accounts already selected in this chart are
		/// preselected. OnPatternOrder is called back with the user's choices.
		/// </summary>
		public void ShowPatternOrderCreator() {
			var exist = TradeModel.ReadAllTradeGoods().Exists(c => c.Source == eTradeGoodsSource.tsDynamic);
			if (!exist) {
				ShowMessage("不存在有效的用户商品图层！");
				return;
			}
			var lsTradeAccounts = TradeService.Instance.GetAllLoginInvestorAccount();
			var lsAccountBindings = new List<CTradeUnitAccountBinding>();
			foreach (var c in lsTradeAccounts) {
				var patternPri = AuthenService.Instance.QryTradeAccountPrivilege(c.Code, (int)c.BrokeID.ID, NativePrivilegeType.nptPlusPatternTrading, false);
				if (!patternPri.Enable)
					continue;
				var tacticPri = AuthenService.Instance.QryTradeAccountPrivilege(c.Code, (int)c.BrokeID.ID, NativePrivilegeType.nptPlusSendTacticOrder, false);
				if (!tacticPri.Enable)
					continue;
				var model = new CTradeUnitAccountBinding(c);
				model.Selected = TradeModel.StrategyTradeSetting.AccountBindingList.Exists(r => r.Selected && string.Compare(r.Key, c.Key) == 0);
				lsAccountBindings.Add(model);
			}
			if (lsAccountBindings.Count < 1) {
				ShowMessage("请先登录有模式下单和程序化交易权限的账户！");
				return;
			}
			var existPlatformFormula = TradeModel.ReadAllFormular();
			ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternOrderCreator(TradeModel.TradeGoodsCount > 1, existPlatformFormula.Select(r => r.TacticSetting).ToList(), lsAccountBindings, OnPatternOrder);
		}


		/// <summary>
		/// Creates pattern units once the parameter and warning dialogs are accepted. A single-data
		/// pattern sends all dynamic layers at once; any other makes one unit per layer and stops
		/// at the first error. Each layer's range is rebuilt from its begin time. A positive wait
		/// time saves all unit configs in the background, and the temporary database is deleted
		/// when nothing succeeded, including when a dialog was cancelled.
		/// </summary>
		private string OnPatternOrder(CreateTmpPatternOrderParams orderParams) {
			var bSuccessed = false;
			string retError = string.Empty;
			var lsTactics = orderParams.createItem.PatternSet.TacticSettings.Select(c => c.TacticSetting).ToList();
			var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
			bool paramResult;

			if (moduleService.ShowPatternParamSettingUC(orderParams.patternItem, lsTactics, out paramResult, true, true, orderParams.form as System.Windows.Forms.Form, false) &&
				moduleService.ShowWarningOnStartAutoTradeView("模式确认", orderParams.form as System.Windows.Forms.Form)) {
				var goodesSettings = TradeModel.ReadAllTradeGoods().Where(c => c.Source == eTradeGoodsSource.tsDynamic).Select(c => new GoodsSettingModel(c.GoodsSetting) {
					DataRangeSetting = CPatternSet.GetDataRangeByOrigin(c.GoodsSetting.DataRangeSetting, c.lBeginTime)
				}).ToList();
				var tactictrading = new CTacticTradeSetting(TradeModel.StrategyTradeSetting.TradeSetting);
				var patternTradeService = ServiceLocator.Current.GetInstance<IPatternTradeService>();
				if (orderParams.patternItem.DataType == NativeRuleDataType.ERuleDT_SINGLE) {
					CreateTmpUnitParams unitParams = new CreateTmpUnitParams {
						PatternItem = orderParams.patternItem,
						PatternSet = orderParams.createItem.PatternSet,
						GoodsSettings = goodesSettings,
						Tactics = lsTactics,
						AccountBindings = orderParams.SelectAccounts,
						TacticTradeSetting = tactictrading,
						EnableTradeRule = orderParams.bTradeRule,
						IgnoreHistory = orderParams.bIgnoreHistory
					};
					retError = patternTradeService.CreatePatternUnitWithBatchGoods(unitParams);
					bSuccessed |= unitParams.isHaveSuccessed;
				}
				else {
					int waiteTime = 0;
					foreach (var subGoods in goodesSettings) {
						CreateTmpUnitParams unitParams = new CreateTmpUnitParams {
							PatternItem = orderParams.patternItem,
							PatternSet = orderParams.createItem.PatternSet,
							GoodsSetting = subGoods,
							Tactics = lsTactics,
							AccountBindings = orderParams.SelectAccounts,
							TacticTradeSetting = tactictrading,
							EnableTradeRule = orderParams.bTradeRule,
							IgnoreHistory = orderParams.bIgnoreHistory
						};
						retError = patternTradeService.CreatePatternUnit(unitParams, ref waiteTime);
						bSuccessed |= unitParams.isHaveSuccessed;
						if (!string.IsNullOrEmpty(retError))
							break;
					}
					if (waiteTime > 0) {
						new Task(() => {
							ZenleTec.Modules.Interfaces.TradeUnit.IPatternTradeService srv = ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.TradeUnit.IPatternTradeService>();
							srv.SaveAllUnitConfigs();
						}).Start();
					}
				}
			}
			if (!bSuccessed)
				TacticService.Instance.DeleteTempDB(orderParams.patternItem.Author);
			return retError;
		}

		/// <summary>
		/// Opens the strategy creator with the loaded formulas that have lines; a compiled result
		/// whose code is not already loaded is inserted.
		/// </summary>
		public void ShowStrategyCreator() {
			var existPlatformFormula = TradeModel.ReadAllFormular().Where(c => c.TacticSetting.Lines.Count > 0).Select(r => r.TacticSetting).ToList();
			var formula = ServiceLocator.Current.GetInstance<IModuleService>().ShowStrategyCreator(existPlatformFormula, null);
			if (null == formula || !formula.IsCompile)
				return;
			var containSame = TradeModel.CheckTradeFormular(formula.Code);
			if (containSame)
				return;
			InsertStrategyes(new List<CTacticSetting>() { new CTacticSetting(formula, true) });
		}
		/// <summary>
		/// Formulas without source or with hidden source are refused with a message. Strategy-type
		/// rules that have a creator item are reopened in the creator; the edited result replaces
		/// the formula, and is inserted again only when it compiles. Anything else opens the tactic
		/// editor.
		/// </summary>
		public void OnDoubleClickStrategyName(TradeFormularModel currentFormular) {
			if (null == currentFormular || null == currentFormular.TacticSetting.Master) {
				return;
			}
			if (currentFormular.TacticSetting.Master.IsSrcCodeEmpty) {
				System.Windows.Forms.MessageBox.Show($"无源码公式:{currentFormular.Code}不支持编辑！", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				return;
			}
			if (currentFormular.TacticSetting.Master.IsSrcCodeInvisible) {
				System.Windows.Forms.MessageBox.Show($"密文源码公式:{currentFormular.Code}不支持编辑！", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				return;
			}
			if (TacticService.Instance.GetTradeRuleType(currentFormular.Code, false, "") == NativeTradeRuleType.ERule_Strategy) {
				var strategyItem = ServiceLocator.Current.GetInstance<IStrategyCreatorService>().GetStrategyItem(currentFormular.Code);
				if (null != strategyItem) {
					var existStragryItems = TradeModel.ReadAllFormular().Where(c => c.TacticSetting.Lines.Count > 0).Select(r => r.TacticSetting);
					var newStrategyItem = ServiceLocator.Current.GetInstance<IModuleService>().ShowStrategyCreator(existStragryItems.ToList(), strategyItem);
					if (null != newStrategyItem) {
						DeleteStrategy(newStrategyItem.Code);
						if (newStrategyItem.IsCompile)
							InsertStrategyes(new List<CTacticSetting>() { new CTacticSetting(newStrategyItem, true) });
					}
					return;
				}
			}
			ServiceLocator.Current.GetInstance<IModuleService>().ShowTacticEditor(currentFormular.Code, currentFormular.Author, false);
		}
		#endregion
		#region IGoodsInstance
		private void T1Term_Executed() {
			ChangeTerm(false, ETerm.Tick, 1);
		}

		private void S10Term_Executed() {
			ChangeTerm(false, ETerm.Seconds, 10);
		}

		/// <summary>
		/// Passing true keeps the layer's existing seconds count instead of setting 10, as
		/// ChangeTerm only writes NValue when the flag is false.
		/// </summary>
		private void NSTerm_Executed() {
			ChangeTerm(true, ETerm.Seconds, 10);
		}

		private void M1Term_Executed() {
			ChangeTerm(false, ETerm.Minitus, 1);
		}

		private void M5Term_Executed() {
			ChangeTerm(false, ETerm.Minitus, 5);
		}

		private void M15Term_Executed() {
			ChangeTerm(false, ETerm.Minitus, 15);
		}

		private void M30Term_Executed() {
			ChangeTerm(false, ETerm.Minitus, 30);
		}

		private void H1Term_Executed() {
			ChangeTerm(false, ETerm.Hour, 1);
		}

		private void H4Term_Executed() {
			ChangeTerm(false, ETerm.Hour, 4);
		}

		private void NMTerm_Executed() {
			ChangeTerm(true, ETerm.Minitus, 1);
		}


		private void D1Term_Executed() {
			ChangeTerm(false, ETerm.Day, 1);//等效于 24小时
		}

		private void NDTerm_Executed() {
			ChangeTerm(true, ETerm.Day, 1);
		}

		private void W1Term_Executed() {
			ChangeTerm(false, ETerm.Week, 1);
		}

		private void MNTerm_Executed() {
			ChangeTerm(false, ETerm.Minitus, 1);
		}
		/// <summary>
		/// Needs at least one enabled trading formula, each still present in the strategy list. The
		/// dialog's OK result opens the optimize result view, while its task result pushes a batch
		/// optimize task named from the cached unit name.
		/// </summary>
		private void ParamOptimize_Executed() {
			if (AppHelper.IsTBSmart)
				return;
			var existFormula = TradeModel.ReadAvailabTradingFormular().Where(x => x.Enabled).ToList();
			if (existFormula.Count < 1) {
				ShowMessage("不存在有效的交易策略参数优化报告，请检查公式应用！");
				return;
			}
			var tacticManager = ServiceLocator.Current.GetInstance<ITacticManagerService>();
			foreach (var fc in existFormula) {
				var formula = tacticManager.GetStrategy(fc.Master.Code, true, fc.Master.Author);
				if (null == formula) {
					ShowMessage($"{fc.Master.Code}已从公式列表中删除，不允许进行参数优化！");
					return;
				}
			}
			var optimizeSettingsUC = new OptimizeSettingUC(false);
			var viewModel = optimizeSettingsUC.ViewModel;
			viewModel.Init(m_TradeSolutionService.TradeSolution.GetName(), existFormula);
			viewModel.CalcSetting.Update(TradeModel.TacticTradeSetting);
			FormOptions options = new FormOptions("优化参数设置") {
				Owner = null,
				ShowDialog = true,
				ShowMaximizeBox = false,
				ShowMinimizeBox = false,
				ShowInTaskbar = false,
				NoResize = false,
				PressEscKeyToClose = true,
				FormSize = optimizeSettingsUC.Size
			};
			ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(optimizeSettingsUC, options);
			if (EOptimizeViewResult.eOK == viewModel.eOptimizeViewResult) { //optimize
				ShowOptimizeResult(viewModel.OptimizeOptions, viewModel.CalcSetting);
			}
			else if(EOptimizeViewResult.eTask == viewModel.eOptimizeViewResult) {
				ServiceLocator.Current.GetInstance<IBatchOptimizeService>().PushTasks(new COptimizeRptArgs(cacheUnitName.GroupName, cacheUnitName.UnitName,
					TradeModel.ReadAllTradeGoods(), m_TradeSolutionService.TradeSolution, viewModel.OptimizeOptions, viewModel.CalcSetting, TradeModel.TacticTradeSetting), false);
			}
		}


		/// <summary>
		/// Appends the master layer's code and term to the group name, for example
		/// "Group_CODE_TERM"; without a master it is the group name alone.
		/// </summary>
		private string GetOptimizeTaskName() {
			string taskName = m_strGroupName;
			TradeGoodsModel kLine = TradeModel.ReadTradeGoods(MasterLineLayerId);
			if (null != kLine) {
				taskName = $"{taskName}_{kLine.Code}_{kLine.TermDesc}";
			}
			return taskName;
		}
		private string GetOptimizeUnitName() {
			string unitName = string.Empty;
			TradeGoodsModel kLine = TradeModel.ReadTradeGoods(MasterLineLayerId);
			if (null != kLine) {
				unitName = $"{kLine.Code}_{kLine.TermDesc}";
			}
			return unitName;
		}

		#endregion

		/// <summary>
		/// 打开优化任务
		/// </summary>
		/// <param name="optimizeoptions"></param>
		/// <param name="reportCalcSetting"></param>
		private void ShowOptimizeResult(COptimizeSetting optimizeoptions, ReportCalcSetting reportCalcSetting)
		{
			// Opens the result view as a dock document; sliding optimization uses a separate
			// module id.
			var optiView = BriviVik.Modules.Rpt.Views.OptimizeResultView.GetNewResultView(optimizeoptions);
			var optViewModel = optiView.ControlModel;
			optViewModel.Init(WorkSpaceName, cacheUnitName.GroupName, cacheUnitName.UnitName, TradeModel.ReadAllTradeGoods(),
				m_TradeSolutionService.TradeSolution, optimizeoptions, reportCalcSetting, TradeModel.TacticTradeSetting, this);
			var viewName = optiView.GetType().AssemblyQualifiedName;
			var id = optimizeoptions.SlidingArgsSetting.IsActitive ? BriviVik.Common.ModuleItemConstant.SlidingOptimizeResulView : BriviVik.Common.ModuleItemConstant.OptimizeResultView;
			ServiceLocator.Current.GetInstance<IModuleService>().ShowDockDocument(optiView as System.Windows.Forms.UserControl, viewName, optViewModel, id);
		}

		#region 测试报告

		private bool ProfitTest_CanExecuted()
		{
			return true;
		}
		/// <summary>
		/// 打开/切换 测试报告
		/// </summary>
		private void ProfitTest_Executed()
		{
			// The permission check prompts the user itself; the report opens only when the chart
			// selection returns at least one chart.
			if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(
				torsafen.NativePrivilegeType.PSA_PERFORMTEST, true).Enable)
			{
				return;
			}
			var argList = getAddDataSrcArgs();
			if (argList == null || argList.Count == 0)
			{
				return;
			}
			var rptArgs = new CombiRptLoadDataArgs()
			{
				WorkSpace = WorkSpaceName,
				ReportSource = EReportSource.Chart,
				ExInfos = argList
			};
			ServiceLocator.Current.GetInstance<IModuleService>().ShowOnlyPortfolioReport(rptArgs);
		}

		/// <summary>
		/// 判断公式加载情况，显示结果集条件判断
		/// </summary>
		/// <returns></returns>
		private List<CAddDataSrcArg> getAddDataSrcArgs()
		{
			// Collects the charts whose results go into a report. This chart must have formulas
			// and loaded data. In one product mode only this chart is checked; otherwise every
			// chart on the page with valid enabled formulas qualifies. Charts still loading are
			// dropped. When this chart is the only one left it is used directly; otherwise the
			// user picks in a dialog, with this chart preselected.
			if (!TradeModel.IsHaveFormular())
			{
				ShowMessage("当前图表未加载公式！");
				return null;
			}
			if (!TradeModel.IsStatuLoaded)
			{
				ShowMessage("当前图表数据未加载完成！");
				return null;
			}
			var mgService = ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>();
			var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
			List<KChartGraphUserControl> sKCharts = new List<KChartGraphUserControl>();
			if (AppHelper.IsQuasaTec)
			{
				var tactics = TradeModel.ReadAvailabTradingFormular().Where(x => x.Enabled).ToList();
				bool isError = false;
				if (tactics.Count < 1)
				{
					isError = true;
				}
				else
				{
					foreach (var tacticItem in tactics)
					{
						if (mgService.GetStrategy(tacticItem.Master.Code, true, tacticItem.Master.Author) == null)
						{
							isError = true;
							break;
						}
					}
				}
				if (isError)
				{
					ShowMessage("未加载公式或加载了无效公式，不可以查看测试报告");
					return null;
				}
				sKCharts.Add(ViewAction.View);
			}
			else
			{
				var kCharts = moduleService.GetCurrentPageModuleList<SuperChart>(this.view).Select(it => it.KLineChartInstance).ToList();
				// When the page lists no super charts, this chart's own view is checked instead.
				if (kCharts.Count == 0) kCharts.Add(this.view as KChartGraphUserControl);
				foreach (var mode in kCharts)
				{
					if (mode != null && mode.ViewModel != null)
					{
						var tacticsKcharts = mode.ViewModel.TradeModel.ReadAvailabTradingFormular().Where(x => x.Enabled).ToList();
						if (tacticsKcharts.Count >= 1)
						{
							bool isError = false;
							foreach (var tacticItemKchart in tacticsKcharts)
							{
								if (mgService.GetStrategy(tacticItemKchart.Master.Code, true, tacticItemKchart.Master.Author) == null)
								{
									isError = true;
									break;
								}
							}
							if (!isError)
							{
								sKCharts.Add(mode);
							}
						}
					}
				}
				if (sKCharts.Count < 1)
				{
					ShowMessage("当前工作区内不存在已加载公式的图表,无法查看报告");
					return null;
				}
			}
			sKCharts = sKCharts.Where(c => c.ViewModel.TradeModel.IsStatuLoaded).ToList();
			if (sKCharts.Count < 1)
			{
				ShowMessage("当前工作区内不存在数据已加载完成的图表，请等待加载完成后再查看报告");
				return null;
			}
			List<SelectKChartData> argList = new List<SelectKChartData>();
			if (sKCharts.Count == 1 && this.ViewAction.View == sKCharts[0])
			{
				argList.Add(new SelectKChartData(sKCharts[0], true));
			}
			else
			{
				var selectKCharts = new SelectKChartsView();
				foreach (var chart in sKCharts)
				{
					var selected = chart.ViewModel == this;
					var item = new SelectKChartData(chart, selected);
					selectKCharts.ViewModel.AllKCharts.Add(item);
				}
				var formOptions = new FormOptions(selectKCharts.Name)
				{
					Owner = this.m_window,
					FormSize = selectKCharts.Size,
					StartPosition = FormStartPosition.CenterScreen,
					ShowDialog = true,
					ShowMaximizeBox = false,
					ShowMinimizeBox = false,
					ShowInTaskbar = false
				};
				//打开测试报告选择图表窗口
				if (moduleService.DialogUserControl(selectKCharts, formOptions) != DialogResult.OK)
				{
					return null;
				}
				argList.AddRange(selectKCharts.ViewModel.AllKCharts.Where(c => c.Selected));
			}
			// Each chosen chart contributes its unit name, trade solution and all its layers.
			return argList.Select(c => new CAddDataSrcArg(WorkSpaceName, new ZenleTec.Modules.Entities.TradeUnit.UnitNameBaseModel(c.UnitNameBaseModel),
				c.Instance.ViewModel.TradeSolutionService.TradeSolution, c.Instance.ViewModel.TradeModel.ReadAllTradeGoods())).ToList();
		}

		/// <summary>
		/// Same chart selection as the profit test, but opens the portfolio report selection with
		/// the given layer flag.
		/// </summary>
		public void AddDataSrcToPortfolioReport(BatchLayerFlag batchLayerFlag)
		{
			var moduleSevice = ServiceLocator.Current.GetInstance<IModuleService>();
			if (!moduleSevice.QryPermissionAndPrompt(torsafen.NativePrivilegeType.PSA_PERFORMTEST, true).Enable)
			{
				return;
			}
			var argList = getAddDataSrcArgs();
			if (argList == null || argList.Count == 0)
			{
				return;
			}
			//组合报告加载数据
			var rptArgs = new CombiRptLoadDataArgs()
			{
				WorkSpace = WorkSpaceName,
				LayerFlag = batchLayerFlag,
				ReportSource = EReportSource.Chart,
				ExInfos = argList
			};
			//显示组合报告
			moduleSevice.ShowPortfolioReportSelect(rptArgs);
		}

		/// <summary>
		/// Offers only this chart's solution to the capital curve dialog, marked as connected.
		/// </summary>
		public void AddDataSrcToCapitalCurve()
		{
			var itemList = new List<CapitalCurveDataSourceItem>();
			itemList.Add(new CapitalCurveDataSourceItem()
			{
				ID = TradeModel.SolutionID,
				RefID = m_TradeSolutionService.RefID,
				ShowName = TradeModel.ReadSolumnName(),
				GoodsDesc = TradeModel.ReadCodeAndTermDesc(),
				Status = EDataSourceStatus.Connect
			});
			ServiceLocator.Current.GetInstance<IModuleService>().ShowCapitalCurveSelectDlg(itemList);
		}
		#endregion

		#region "策略优化"
		/// <summary>
		/// 策略优化的报表管理
		/// </summary>
		private void OptimizeRptManager_Executed()
		{
			ShowMessage("功能未实现!");
		}

		/// <summary>
		/// 批量优化
		/// </summary>
		private void BatchInsertOptimizeTask_Executed()
		{
			ShowMessage("功能未实现!");
		}
		#endregion

		/// <summary>
		/// 数据窗口
		/// </summary>
		private void DataWindow_Executed()
		{
			// Opens a data window for the selected layer, showing it as code and term. Prices use
			// the code's decimal digits, or 0 when the property lookup fails, and rows are read on
			// demand through the ReadLayerKLineData delegate. The cached row list is set to null
			// afterwards, so the refresh handlers do not write to it.
			CloseInsertGoodsTactic();
			if (ViewAction.CurrentKLineGraph == null)
			{
				ShowMessage("请选择操作的商品！");
				return;
			}
			int nLayerId = ViewAction.CurrentKLineGraph.LayerId;
			ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel goods = TradeModel.ReadTradeGoods(nLayerId);
			if (goods == null)
			{
				return;
			}
			DataWinUC win = new DataWinUC();
			DataWinViewModel model = win.ViewModel;
			win.ReadLayerKLineData = () =>
			{
				return m_TradeSolutionService.ReadLayerKLineData(nLayerId);
			};
			model.GoodsDesc = String.Format("{0}_{1}", goods.GoodsSetting.GoodsKey.GoodsEx, goods.TermDesc);

			var decDimits = 0;
			var item = new NativeCodeProperty();
			var errMsg = GoodsPropertyService.Instance.GetCodeProperty(goods.GoodsSetting.DataRangeSetting.DataRange.GoodsKey, ref item);
			if (string.IsNullOrEmpty(errMsg))
			{
				decDimits = item.decDigits;
			}
			model.Init(decDimits, goods.GoodsSetting.DataRangeSetting.DataRange.Term);
			ServiceLocator.Current.GetInstance<IModuleService>().ShowUserControl(win, new FormOptions(model.Title as string, win.Size, false, null)
			{
				StartPosition = FormStartPosition.CenterScreen
			});
			m_KLineDataOnDataWin = null;
		}

		/// <summary>
		/// Detaches itself from the closing form.
		/// </summary>
		private void DataWin_FormClosed(object sender, FormClosedEventArgs e)
		{
			var form = sender as Form;
			if (form != null)
			{
				form.FormClosed -= DataWin_FormClosed;
			}
		}

		/// <summary>
		/// Merges new bars by time: a later bar is appended, a bar with the same time as the last
		/// row replaces it, and an earlier one is dropped. With rows ending at time 100, bars 100,
		/// 90 and 110 replace the last row, are ignored, and are appended, in that order.
		/// </summary>
		private void UpdateMarketDataToDataWin(List<ZenleTec.Modules.Entities.KChart.KLineDataModel> klines)
		{
			double lastDate = ClientUtils.DateTimeToUnixTimestamp(new DateTime(0));
			if (m_KLineDataOnDataWin.Count > 0)
			{
				lastDate = (double)m_KLineDataOnDataWin.Last().Time;
			}
			foreach (var kline in klines)
			{
				if (lastDate < kline.time)
				{
					m_KLineDataOnDataWin.Add(new UIKLine(kline));
					lastDate = kline.time;
				}
				else if (lastDate == kline.time)
				{
					m_KLineDataOnDataWin.RemoveAt(m_KLineDataOnDataWin.Count - 1);
					m_KLineDataOnDataWin.Add(new UIKLine(kline));
				}
			}
		}

		/// <summary>
		/// Reloads the selected layer once: a layer already marked in m_htRefreshLayer returns at
		/// once, otherwise its graph is cleared before the service refresh. Without a selected
		/// graph -1 is sent as the layer id.
		/// </summary>
		private void DataRefresh_Executed()
		{
			CloseInsertGoodsTactic();
			int nLayerId = -1;
			if (ViewAction.CurrentKLineGraph != null)
			{
				nLayerId = ViewAction.CurrentKLineGraph.LayerId;
				if (m_htRefreshLayer.ContainsKey(nLayerId))
				{
					return;
				}
				m_htRefreshLayer.Add(nLayerId, true);
				ViewAction.CurrentKLineGraph.ClearData();
			}
			var nativeRefreshRange = ServiceLocator.Current.GetInstance<ISysSettingService>().SystemSetting.DataRefreshRange.ConvertToNativeRefreshRange();
			m_TradeSolutionService.RefreshChart(nLayerId, nativeRefreshRange);
		}

		private void CloseWin_Executed()
		{
			this.Close();
		}

		/// <summary>
		/// Insert opens the search in append mode, adding goods as extra layers; other keys replace
		/// the selected layer's goods. Custom strategies are searchable when the workspace allows
		/// edits; in one product mode the append mode is never used.
		/// </summary>
		private void KeyDown_Executed(KeyEventArgs arg)
		{
			var searchType = ESearchType.Goods | ESearchType.Tactic;
			var showCode = arg.KeyData == Keys.Insert;
			if (!AppHelper.IsCydaVik)
			{
				if (ModuleItem.IsUICanModify(ModuleImportSetting))
				{
					searchType |= ESearchType.CustomStrategys;
				}
			}
			else
			{
				showCode = false;
			}
			arg.Handled = showCode ? ClientHelper.ShowInsertGoodsTactic(arg, searchType, AppendGoodsTactic_Inserted, true) : ClientHelper.ShowInsertGoodsTactic(arg, searchType, InsertGoodsTactic_Inserted);
		}

		/// <summary>
		/// showCode is always false here, so typed characters always open the search in replace
		/// mode.
		/// </summary>
		private void KeyPress_Executed(KeyPressEventArgs arg)
		{
			var searchType = ESearchType.Goods | ESearchType.Tactic;
			var showCode = false;
			if (!AppHelper.IsCydaVik)
			{
				if (ModuleItem.IsUICanModify(ModuleImportSetting))
				{
					searchType |= ESearchType.CustomStrategys;
				}
			}
			else
			{
				showCode = false;
			}
			arg.Handled = showCode ? ClientHelper.ShowInsertGoodsTactic(arg, searchType, AppendGoodsTactic_Inserted, true) : ClientHelper.ShowInsertGoodsTactic(arg, searchType, InsertGoodsTactic_Inserted);
		}

		/// <summary>
		/// Clears the shared search text so a stale search does not stay open.
		/// </summary>
		private void CloseInsertGoodsTactic()
		{
			if (!String.IsNullOrEmpty(InsertGoodsService.SearchCode))
			{
				InsertGoodsService.SearchCode = String.Empty;
			}
		}

		/// <summary>
		/// 插入品种结束
		/// 调用Insert效果处理
		/// 目前用的是arg.InsertGoodsItems=null，表示没有插入品种
		/// </summary>
		private void InsertGoodsTactic_Inserted(object sender, InsertedEventArgs e)
		{
			// Replaces goods in one of three ways: switch the selected layer to the first chosen
			// code, using its category's default trade settings; insert a master when the chart is
			// empty; or append extra layers. Chosen formulas are inserted afterwards, and the
			// chart is paused throughout and restarted before focus returns.
			if (ViewAction.CurrentKLineGraph == null && AppHelper.IsCydaVik)
			{
				ClientMessage.ShowMessage(Resources.Prompt, ENotifyMsgType.G_MSG_TRADE_CHART, ENotifyMsgLevel.Error, "找不到可切换的图层");
				return;
			}

			bool bGoodsInserted = e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0;
			bool bTacticInserted = e.InsertTacticItems != null && e.InsertTacticItems.Count > 0;
			StartOrStop(false);
			if (bGoodsInserted)
			{
				if (ViewAction.CurrentKLineGraph != null)
				{
					int nLayerId = ViewAction.CurrentKLineGraph.LayerId;
					ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel goods = TradeModel.ReadTradeGoods(nLayerId);

					// Choosing the code the layer already has changes nothing.
					if (!goods.GoodsSetting.GoodsKey.Equals(e.InsertGoodsItems[0].CodeID))
					{
						DataRangeSetting dataRange = new DataRangeSetting(goods.GoodsSetting.DataRangeSetting);
						dataRange.DataRange.GoodsKey = e.InsertGoodsItems[0].CodeID;

						NativeCategoryID nativeCategoryId = new NativeCategoryID();
						GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(dataRange.DataRange.GoodsKey, ref nativeCategoryId);
						CategoryTradeSetting cateSetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(nativeCategoryId);
						SwitchInstrument(goods.ID, dataRange, goods.GoodsSetting.KChartGoodsDataSetting, cateSetting.DefaultTradeSetting, cateSetting.DefaultDelegateSetting);
						this.WorkspaceIsChanged = true;
					}
				}
				else if (TradeModel.TradeGoodsCount == 0)
				{
					DataRangeSetting dataRange = new DataRangeSetting();
					dataRange.DataRange.GoodsKey = new GoodsKey(e.InsertGoodsItems[0].CodeID);
					InsertMasterInstrument(dataRange);
					this.WorkspaceIsChanged = true;
				}
				else
				{
					OnGoodsInserted(sender, e);
				}
			}
			if (bTacticInserted)
			{
				HandleInsertTacticItems(e);
			}
			StartOrStop(true);
			ActionSetFocus?.Invoke();
		}

		/// <summary>
		/// 插入结束,增加品种
		/// </summary>
		private void AppendGoodsTactic_Inserted(object sender, InsertedEventArgs e)
		{
			// Adds every chosen code as an extra layer copying the selected layer's data range, or
			// a default range without one, then inserts chosen formulas, all while paused.
			StartOrStop(false);
			if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
			{
				DataRangeSetting dataRange = null;
				if (ViewAction.CurrentKLineGraph == null)
				{
					dataRange = new DataRangeSetting();
				}
				else
				{
					ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel goods = TradeModel.ReadTradeGoods(ViewAction.CurrentKLineGraph.LayerId);
					if (goods == null)
					{
						dataRange = new DataRangeSetting();
					}
					else
					{
						dataRange = goods.GoodsSetting.DataRangeSetting;
					}
				}
				this.WorkspaceIsChanged = true;
				AppendChildGoods(e.InsertGoodsItems, dataRange);
			}
			if (e.InsertTacticItems != null && e.InsertTacticItems.Count > 0)
			{
				HandleInsertTacticItems(e);
			}
			StartOrStop(true);
		}

		private void HandleInsertTacticItems(InsertedEventArgs e)
		{
			// Resolves chosen formulas together with their dependencies against what is already
			// loaded; nothing is inserted when the list is empty.
			var list = ClientHelper.GetInsertDependedSettings(e.InsertTacticItems, TradeModel.ReadFormularKeyCollection());
			if (list.Count > 0)
			{
				InsertStrategyes(list);
				this.WorkspaceIsChanged = true;
			}

		}

		#region "复制粘贴，套用模板"
		/// <summary>
		/// 复制图表
		/// </summary>
		private void CopyChart_Executed()
		{
			// Stores this chart's model in the shared copy helper with a flag for what was copied;
			// the paste commands then re-query whether they can run.
			CKChartCopyHelper.Instance.SetCopyModel(TradeModel, ZenleTec.Modules.Entities.KChart.EKChartCopyFlag.KChart);
			RaisePastToChartCanExecute();
		}
		/// <summary>
		/// 复制技术策略
		/// </summary>
		private void CopyTactic_Executed()
		{
			CKChartCopyHelper.Instance.SetCopyModel(TradeModel, ZenleTec.Modules.Entities.KChart.EKChartCopyFlag.Tactics);
			RaisePastToChartCanExecute();
		}
		/// <summary>
		/// 复制图表和技术策略
		/// </summary>
		private void CopyChartAndTactic_Executed()
		{
			CKChartCopyHelper.Instance.SetCopyModel(TradeModel, ZenleTec.Modules.Entities.KChart.EKChartCopyFlag.All);
			RaisePastToChartCanExecute();
		}
		/// <summary>
		/// 复制图表
		/// </summary>
		private void PastToChart_Executed()
		{
			// Pastes from the helper's backup of the copied model, so formulas missing at copy
			// time are filled from it.
			if (CKChartCopyHelper.Instance.CopyFlag == EKChartCopyFlag.None) { return; }
			//执行时发生技术策略缺少未加载的时候，将复制的数据用备份数据填充
			ApplyToKChart(ETacticInsertFlag.tifNone, CKChartCopyHelper.Instance.GetCopyModelBackup());
			this.WorkspaceIsChanged = true;
		}
		/// <summary>
		/// 判断能否复制图表
		/// </summary>
		private bool PastToChart_CanExecuted()
		{
			return CKChartCopyHelper.Instance.CopyFlag != EKChartCopyFlag.None;
		}

		/// <summary>
		/// 复制图表并插入技术策略
		/// </summary>
		private void PastToChartWithInsertTactic_Executed()
		{
			if (CKChartCopyHelper.Instance.CopyFlag == EKChartCopyFlag.None) { return; }
			//执行时发生技术策略缺少未加载的时候，将复制的数据用备份数据填充
			ApplyToKChart(ETacticInsertFlag.tifTactic, CKChartCopyHelper.Instance.GetCopyModelBackup());
			this.WorkspaceIsChanged = true;
		}
		/// <summary>
		/// 判断能否复制图表并插入技术策略
		/// </summary>
		private bool PastToChartWithInsertTactic_CanExecuted()
		{
			// Only copies that include formulas enable this paste.
			return (CKChartCopyHelper.Instance.CopyFlag & EKChartCopyFlag.Tactics) == EKChartCopyFlag.Tactics;
		}

		/// <summary>
		/// 使复制图表和复制图表并插入技术策略检测能否执行
		/// </summary>
		private void RaisePastToChartCanExecute()
		{
			// Bound menu items re-query CanExecute only after this call.
			PastToChartCommand.RaiseCanExecuteChanged();
			PastToChartWithInsertTacticCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// 套用图表模板
		/// </summary>
		/// <param name="template">模板</param>
		public void ApplyTemplate(CKChartTemplate template)
		{
			// Null templates are ignored; the applied template's name is remembered as the last
			// one used.
			if (template == null)
			{
				return;
			}
			ApplyToKChart(ETacticInsertFlag.tifNone, template);
			CKChartTemplateHelper.Instance.SetLastTemplate(template.TemplateName);
			this.WorkspaceIsChanged = true;
		}
		/// <summary>
		/// Replaces all formulas with the template's. When the first layer is a combined-day
		/// source, those layers are rebuilt: the first keeps its goods key but takes the template's
		/// range and chart settings. The template's formulas are then inserted.
		/// </summary>
		public void ApplyKChartTemplate(KChartRelationItem relationItem, KChartTemplateItemData data)
		{
			if (data == null)
			{
				return;
			}
			//覆盖技术策略
			ClearStrategyes(false);

			TradeModel.RelationItem = relationItem;

			var tradeGoodsList = TradeModel.ReadAllTradeGoods();
			var master = tradeGoodsList.FirstOrDefault();
			if (master != null && master.Source == eTradeGoodsSource.tgsCombiDay)
			{
				var masterSetting = new GoodsSettingModel(master.GoodsSetting)
				{
					DataRangeSetting = new DataRangeSetting(data.DataRangeSetting),
					KChartGoodsDataSetting = new KChartGoodsDataSetting(data.KChartGoodsDataSetting)
				};
				//重置主商品为K线,期间主商品可能发生变更
				masterSetting.DataRangeSetting.DataRange.GoodsKey = new GoodsKey(master.GoodsSetting.GoodsKey);
				var goodsSettings = tradeGoodsList.Where(c=>c !=master&&c.Source ==eTradeGoodsSource.tgsCombiDay).Select(c => c.GoodsSetting).ToList();
				goodsSettings.Insert(0, masterSetting);
				//覆盖商品
				CoverGoods(tradeGoodsList,goodsSettings, false);
			}


			var tacticSettings = CKChartCopyHelper.Instance.GetNewTacticSettings(data.TacticSettings, null, true);
			if (tacticSettings.Count > 0)
			{
				//插入技术策略中准备的内容
				InsertStrategyes(tacticSettings);
			}
			this.WorkspaceIsChanged = true;
		}

		/// <summary>
		/// 执行套用图表模板命令
		/// </summary>
		private void ApplyTemplate_Executed()
		{
			// Opens the template manager on the linked template, or on Guid.Empty when none is
			// linked.
			ServiceLocator.Current.GetInstance<IModuleService>().ShowKChartTemplateManager(
				TradeModel.RelationItem != null ? TradeModel.RelationItem.KChartTemplateId : Guid. Empty);
		}
		#endregion

		/// <summary>
		/// 获取主图品种所属于的类别
		/// 如果加载异常，用默认类别1
		/// </summary>
		/// <returns></returns>
		public NativeCategory GetMainGoodsCategory()
		{
			// Falls back to the futures category when there is no master layer.
			var goodsModel = TradeModel.ReadTradeGoods(MasterLineLayerId);
			if (goodsModel == null)
			{
				return NativeCategory.CategoryFutures;
			}
			return goodsModel.GoodsSetting.GoodsKey.Category;
		}

        #region 保存为模板

        /// <summary>
        /// Expects obj to hold, in order, the template id and name (or null), the chart heights and
        /// a relation flag. The save happens inside the name check: a bad or system-duplicate name
        /// returns an error, and a user duplicate needs overwrite confirmation. A successful save
        /// links the new id, and the relation flag, if set, updates the template link.
        /// </summary>
        private void SaveAsTemplate_Executed(object[] obj)
        {
            KChartTemplateIdAndName tempInfo = obj[0] as KChartTemplateIdAndName;
            List<int> chartSize = obj[1] as List<int>;
            EKChartRelationFlag relationFlag = (EKChartRelationFlag)obj[2];

            KChartTemplateItemData itemData = new KChartTemplateItemData()
            {
                TacticSettings = TradeModel.ReadAllFormular().Select(c => new CTacticSetting(c.TacticSetting)).ToList(),
                ChartDivHeightSet = chartSize
            };

            int nLayerId = TradeModel.ReadMainGoodsLayerID();
            if (nLayerId != -1)
            {
                TradeGoodsModel tradeGoods = TradeModel.ReadTradeGoods(nLayerId);
                itemData.DataRangeSetting = new DataRangeSetting(tradeGoods.GoodsSetting.DataRangeSetting);
                itemData.KChartGoodsDataSetting = new KChartGoodsDataSetting(tradeGoods.GoodsSetting.KChartGoodsDataSetting);
            }

            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            InputText input = new InputText();
            input.Description = "模板名称:";
            // System templates and new saves start with an empty name so a system template is not
            // overwritten by default.
            if (tempInfo == null || tempInfo.IsSystem) input.Input = string.Empty;
            else input.Input = tempInfo.Name;

            using (var form = moduleService.CreateUserControlForm(input, AppHelper.MainForm, true))
            {
                form.Text = "请输入要保存的模板名称";
                form.AcceptButton = input.btnOk;
                form.ShowInTaskbar = false;
                List<KChartTemplateIdAndName> templates = moduleService.GetKChartTemplateIdAndNames();
                input.CheckError = () =>
                {
                    string strName = input.Input.Trim();
                    if (string.IsNullOrEmpty(strName))
                        return "请输入模板名称！";
                    else if (!NormalCommon.IsValidCode(strName, false))
                        return "模板名称只能是字母、中文、数字或下划线！";

                    //检查是否重复
                    KChartTemplateIdAndName info = templates.FirstOrDefault(c => c.Name.Equals(strName));
                    if (info != null)
                    {
                        if (info.IsSystem)
                            return "与系统K线模板名称重复！";

                        if (MessageBox.Show("与用户K线模板名称重复，是否覆盖", "是否覆盖", MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question) != DialogResult.Yes)
                            return "与用户K线模板名称重复！";
                    }

                    KeyValuePair<Guid, string> result = moduleService.SaveKChartTemplate(strName, itemData);
                    // An empty message means the save succeeded, and only then is a non-empty
                    // template id stored.
                    if (string.IsNullOrEmpty(result.Value))
                    {
                        if (!Guid.Empty.Equals(result.Key))
                        {
                            // A chart opened without a template relation has none yet.
                            (TradeModel.RelationItem ?? (TradeModel.RelationItem = new KChartRelationItem())).KChartTemplateId = result.Key;
                            if (!relationFlag.Equals(EKChartRelationFlag.None))
                            {
                                ChangeTemplateLink(relationFlag, true);
                            }
                        }
                    }
                    return result.Value;
                };
                form.ShowDialog();
                //form.AcceptButton 和 input.CheckError 的引用无法被清除，若不清会引起内存泄露
                form.AcceptButton = null;
                input.CheckError = null;
            }
        }

        /// <summary>
        /// Updates the template link for the current quote type, or for the current code's
        /// category, exchange or classification depending on the flag; removal passes Guid.Empty.
        /// It is skipped when no template is linked, and code scopes are skipped when the current
        /// code is empty.
        /// </summary>
        public void ChangeTemplateLink(EKChartRelationFlag relationFlag, bool isAdd)
        {
            if (TradeModel.IsEmptyTemplate()) return;

            Guid tempId = isAdd ? TradeModel.RelationItem.KChartTemplateId : Guid.Empty;
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            if (relationFlag == EKChartRelationFlag.QuotesType)
            {
                if (QuotesType != null) moduleService.UpdateKChartTemplateRelation(QuotesType, tempId);
                return;
            }

            if (string.IsNullOrEmpty(CurCodeID.code)) return;

            //设置模板ID
            KChartRelationItem item = new KChartRelationItem() { KChartTemplateId = tempId };
            switch (relationFlag)
            {
                case EKChartRelationFlag.BigCategory:
                    item.Category = CurCodeID.category;
                    moduleService.UpdateKChartTemplateRelation(item);
                    break;
                case EKChartRelationFlag.Exchange:
                    item.Category = CurCodeID.category;
                    item.Exchange = CurCodeID.exch;
                    moduleService.UpdateKChartTemplateRelation(item);
                    break;
                case EKChartRelationFlag.Breeding:
                    item.Category = CurCodeID.category;
                    item.Exchange = CurCodeID.exch;
                    item.ClassifyID = GoodsPropertyService.Instance.GetCodeClassificationID(CurCodeID).ToString();
                    item.ClassifyName = GoodsPropertyService.Instance.GetCodeClassification(CurCodeID);
                    moduleService.UpdateKChartTemplateRelation(item);
                    break;
            }
            // Only an add stores the new scope item as the chart's relation.
            if (isAdd) TradeModel.RelationItem = item;
        }

        #endregion

        #region 头寸计算

        /// <summary>
        /// The service's code must be set before the control is created, because the control builds
        /// its view model from it when it loads.
        /// </summary>
        private void PositionCalculation_Executed()
        {
            if (ViewAction.CurrentKLineGraph == null) return;

            TradeGoodsModel tradeGoods = TradeModel.ReadTradeGoods(ViewAction.CurrentKLineGraph.LayerId);
            var posiServer = ServiceLocator.Current.GetInstance<IPositionCalculationService>();
            posiServer.SetCodeID(tradeGoods.GoodsSetting.GoodsKey); //设置商品代码
            PositionCalculationUC uc = new PositionCalculationUC();
            var viewModel = uc.ViewModel;
            //必须先设置商品代码，因为ViewModel就是从头寸计算控件加载后才生成
            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            service.DialogUserControl(uc, new FormOptions("头寸计算", uc.Size, true));
        }

        #endregion

        #region 策略单元导入导出

        /// <summary>
        /// Reads a trade unit file chosen by the user and remembers its folder. Files that do not
        /// deserialize are refused with a message, and units without a version first have their
        /// goods trade settings migrated before import.
        /// </summary>
        private void ImportTradeUnit_Executed()
        {
            OpenFileDialog openTradeUnit = new OpenFileDialog() { Multiselect = false };
            openTradeUnit.Title = "导入策略单元";
            openTradeUnit.Filter = "策略单元文件(*.xml)|*.xml";
            openTradeUnit.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            if (openTradeUnit.ShowDialog() != DialogResult.OK) return;

            string dlgFilename = openTradeUnit.FileName;
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(dlgFilename);
            TradeUnitModel tradeUnit = XmlSerialize.Deserialize<TradeUnitModel>(dlgFilename, "TradeUnit", true);
            if (tradeUnit == null)
            {
                ShowMessage(string.Format("文件： '{0}' 不是有效的策略单元文件，请检查后再试！", dlgFilename));
                return;
            }

            if (string.IsNullOrEmpty(tradeUnit.UnitVersion))
            {
                //早期的策略单元不包含每一个商品的交易属性，现在统一迁移到看盘窗口
                ServiceLocator.Current.GetInstance<IGoodsSettingService>().MigrateGoodsTradeSetting(tradeUnit);
            }
            ImportTradeUnit(tradeUnit);
        }

        /// <summary>
        /// Suggests a file name made of the formula codes, the master code and its term, joined
        /// with "_", or the group name when empty. Existing files get a numbered suffix that starts
        /// at 2: with "A_B.xml" present the next is "A_B_2.xml", then "A_B_3.xml". The chosen file
        /// name becomes the exported unit's name.
        /// </summary>
        private void ExportTradeUnit_Executed()
        {
            //添加本单元中包含的策略
            List<string> lsFormulars = new List<String>();
            foreach (var l in TradeModel.ReadAllFormular())
            {
                lsFormulars.Add(l.Code);
            }
            //添加主商品
            TradeGoodsModel g = TradeModel.ReadTradeGoods(MasterLineLayerId);
            if (g != null)
            {
                lsFormulars.Add(g.Code);
                lsFormulars.Add(g.GoodsSetting.DataRangeSetting.DataRange.TermDescEx);
            }

            //自动生成一个不存在的文件名
            string fileName = (lsFormulars.Count > 0) ? string.Join("_", lsFormulars) : m_strGroupName;
            int suffix = 1;
            string candidateName = fileName;
            string fullName = Path.Combine(DefineHelper.Instance.LastWorkSpaceDirPath, candidateName + ".xml");
            while (File.Exists(fullName))
            {
                candidateName = string.Format("{0}_{1}", fileName, ++suffix);
                fullName = Path.Combine(DefineHelper.Instance.LastWorkSpaceDirPath, candidateName + ".xml");
            }
            fileName = candidateName;

            //将策略单元模型 序列化供 资费等处使用
            SaveFileDialog exportTradeUnit = new SaveFileDialog()
            {
                FileName = fileName,
                Filter = "策略单元文件(*.xml)|*.xml",
                InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath,
                Title = "导出策略单元"
            };
            if (exportTradeUnit.ShowDialog() != DialogResult.OK) return;

            string dlgFilename = exportTradeUnit.FileName;
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(dlgFilename);
            TradeUnitModel tradeUnit = TradeModel.ConvertToTradeUnit(true); 
            tradeUnit.UnitName = Path.GetFileNameWithoutExtension(dlgFilename); //用户修改文件名称就认为修改了单元名称
            ServiceLocator.Current.GetInstance<IGoodsSettingService>().SaveTradeUnit(tradeUnit, dlgFilename);
        }

        #endregion

        #region 添加到自选组合

        /// <summary>
        /// Adds the selected layer's code to the chosen custom group; nothing happens without a
        /// selection or group.
        /// </summary>
        private void AddToCustomQuote_Executed(CustomQuoteItem customQuoteItem)
        {
            if (ViewAction.CurrentKLineGraph == null || customQuoteItem == null) return;
            List<NativeCodeID> list = new List<NativeCodeID>();
            list.Add(ViewAction.CurrentKLineGraph.GoodsCode);
            CustomQuoteHelper.AddToCustomQuoteGroup(customQuoteItem.ID, list);
        }
        #endregion

        #region 策略管理命令

        /// <summary>
        /// Edits the formula behind the selected indicator graph.
        /// </summary>
        private void EditorTactics_Executed()
        {
            if (ViewAction.CurrentIndicatorGraph == null) return;
            EditorTactics(ViewAction.CurrentIndicatorGraph.Indicatorinfo.Code);
        }

        /// <summary>
        /// Formulas that are unknown or have no master are ignored.
        /// </summary>
        public void EditorTactics(string code)
        {
            TradeFormularModel f = TradeModel.ReadTradeFormular(code);
            if (f == null || f.TacticSetting.Master == null) return;
            OnDoubleClickStrategyName(f);
        }

        /// <summary>
        /// 从K线草图中删除
        /// </summary>
        private void DeleteTatics_Executed()
        {
            // Deletes the selected indicator's formula after confirmation. Errors from
            // GetDeleteStrategyError are shown instead, and formulas limited to this workspace get
            // a stronger warning because they cannot be restored.
            if (ViewAction.CurrentIndicatorGraph == null) return;
            var strCode = ViewAction.CurrentIndicatorGraph.Indicatorinfo.Code;

            bool isCurrentWorkspace;
            var errorTipString = GetDeleteStrategyError(strCode,out isCurrentWorkspace);
            if (!string.IsNullOrEmpty(errorTipString))
            {
                MessageBox.Show(errorTipString, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (isCurrentWorkspace)
            {
                errorTipString = string.Format("公式[{0}]仅限本工作区可用，删除后不可恢复，是否继续删除？", strCode);
            }
            else
            {
                errorTipString = "您确定要删除选中的公式[" + strCode + "]吗？";
            }

            if (MessageBox.Show(errorTipString, "删除确认",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                DeleteStrategy(strCode);

                WorkspaceIsChanged = true;
            }
        }

        #endregion

        #region 报单相关命令

        private void QuickSend_Executed()
        {
            //QuickSend快捷下单中不在跳出下单界面
        }

        /// <summary>
        /// These order commands all need a selected layer and pass its code to the module service.
        /// </summary>
        private void CombiSend_Executed()
        {
            if (ViewAction.CurrentKLineGraph == null) return;
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPlaceOrder(ViewAction.CurrentKLineGraph.Owner, ViewAction.CurrentKLineGraph.GoodsCode);
        }

        private void EnableBatchSend_Executed()
        {
            if (ViewAction.CurrentKLineGraph == null) return;
            List<NativeCodeID> lst = new List<NativeCodeID>();
            lst.Add(ViewAction.CurrentKLineGraph.GoodsCode);
            ServiceLocator.Current.GetInstance<IModuleService>().
                ShowBatchOrder(ViewAction.CurrentKLineGraph.Owner, lst);
        }

        private void AppendToBatchSend_Executed()
        {
            if (ViewAction.CurrentKLineGraph == null) return;
            List<NativeCodeID> lst = new List<NativeCodeID>();
            lst.Add(ViewAction.CurrentKLineGraph.GoodsCode);
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAddToBatchOrder(null,lst);
        }

        #endregion

        #region 导出调试信息

        private void ExportDebugInfo_Executed()
        {
        }

        /// <summary>
        /// Writes one CSV of the layer's bars under the export path, named "id_code.csv", replacing
        /// any earlier file.
        /// </summary>
        private void OutKLineData(TradeGoodsModel _TradeGoods)
        {
            String FilePath = Path.Combine(_ExportDebugInfoViewModel.OutPath,
                                           String.Format("{0}_{1}.csv", _TradeGoods.ID, _TradeGoods.Code));
            File.Delete(FilePath);
            string TitleStr = "时间,开盘价,最高价,最低价,收盘价,成交量,持仓量";
            string DataFormat = "{0:yyyy/MM/dd HH:mm:ss.fff},{1:F},{2:F},{3:F},{4:F},{5},{6}";

            List<NativeKLineData> KLineDatas = m_TradeSolutionService.ReadLayerKLineData(_TradeGoods.ID);
            using (StreamWriter sw = new StreamWriter(FilePath, false, System.Text.Encoding.UTF8))
            {
                sw.WriteLine(TitleStr);
                foreach (NativeKLineData val in KLineDatas)
                {
                    DateTime RefDateTime = val.Time.LongDateToDateTimeWithMS();
                    sw.WriteLine(DataFormat, RefDateTime, val.OpenPrice, val.HighPrice, val.LowPrice, val.ClosePrice,
                                 val.Vol, val.OpenInt);
                }
            }
        }

        /// <summary>
        /// Reads the layer's printed strategy data and bars once, then writes signals, plots and
        /// commentary to separate files. Keys in the printed data are bar indexes and are turned
        /// into bar times, with indexes past the end clamped to the last bar. Nothing is written
        /// when the layer has no bars.
        /// </summary>
        private void OutStrategyData(TradeGoodsModel _TradeGoods, bool symble, bool plot, bool commentary)
        {
            //获取图层下面所有的公式输出
            NativeStrategyPrintData StrategyPrintData = m_TradeSolutionService.ReadStrategyPrintData(_TradeGoods.ID);
            List<NativeKLineData> KLineDatas = m_TradeSolutionService.ReadLayerKLineData(_TradeGoods.ID);
            int kLineCount = KLineDatas.Count;
            if (kLineCount == 0) return;
            int lastIndex = kLineCount - 1;
            if (symble)
            {
                Dictionary<long, NativeTradeSignal[]> tradeSignals = new Dictionary<long, NativeTradeSignal[]>();
                foreach (var item in StrategyPrintData.tradeSignals)
                {
                    int index = (int)item.Key;
                    if (index >= kLineCount)
                        index = lastIndex;
                    // When more than one key is clamped to the last bar, their signals are written
                    // together under that bar's time.
                    tradeSignals[KLineDatas[index].Time] = tradeSignals.TryGetValue(KLineDatas[index].Time, out var signals) ? signals.Concat(item.Value).ToArray() : item.Value;
                }
                string strategyFile = Path.Combine(_ExportDebugInfoViewModel.OutPath,
                                                String.Format("{0}_{1}_Strategy.csv", _TradeGoods.ID, _TradeGoods.Code));
                OutStrategySymble(strategyFile, tradeSignals);
            }
            if (plot)
            {
                Dictionary<long, Dictionary<string, Dictionary<String, NativePlotItem>>> plotitems =
                    new Dictionary<long, Dictionary<string, Dictionary<string, NativePlotItem>>>();
                //此处索引为K线图数据时间
                foreach (var item in StrategyPrintData.plotItems)
                {
                    // Plot keys are bar indexes like the signal keys; out-of-range indexes are
                    // clamped to the last bar, and when several share its time the plots of the
                    // last of them are kept.
                    int index = (int)item.Key;
                    if (index >= kLineCount)
                        index = lastIndex;
                    plotitems[KLineDatas[index].Time] = item.Value;
                }
                string plotFile = Path.Combine(_ExportDebugInfoViewModel.OutPath,
                                                String.Format("{0}_{1}_Plot.csv", _TradeGoods.ID, _TradeGoods.Code));
                OutStrategyPlot(plotFile, plotitems);
            }
            if (commentary)
            {
                Dictionary<long, Dictionary<string, string[]>> commentarys =
                    new Dictionary<long, Dictionary<string, string[]>>();
                foreach (var item in StrategyPrintData.allcommentarys)
                {
                    // Commentary keys follow the same index-to-time mapping; with 10 bars, indexes
                    // 9, 10 and 15 all become the time of bar 9, which keeps the comments of the
                    // last of them.
                    int index = (int)item.Key;
                    if (index >= kLineCount)
                        index = lastIndex;
                    commentarys[KLineDatas[index].Time] = item.Value;
                }
                string commentaryFile = Path.Combine(_ExportDebugInfoViewModel.OutPath,
                                                String.Format("{0}_{1}_Commentary.csv", _TradeGoods.ID, _TradeGoods.Code));
                OutStrategyCommentary(commentaryFile, commentarys);
            }
        }

        /// <summary>
        /// Turns the per-time signal map into a flat list through the layer signal helper and
        /// writes one CSV row per signal.
        /// </summary>
        private void OutStrategySymble(string filename, Dictionary<long, NativeTradeSignal[]> tradeSignals)
        {
            File.Delete(filename);
            string TitleStr = "Direct,Position,DealTime,Price,Quantity,OpenDeals,StrategyName";
            string DataFormat = "{0},{1},{2:yyyy/MM/dd HH:mm:ss.fff},{3:F},{4},{5},{6}";
            CTradeSolutionSpi.CLayerTradeSignal LayerTradeSignal = new CTradeSolutionSpi.CLayerTradeSignal();
            List<TradeSignal> tradeSignalList = LayerTradeSignal.HandleBarTradeSignal(tradeSignals);
            using (StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
            {
                sw.WriteLine(TitleStr);
                foreach (TradeSignal val in tradeSignalList)
                {
                    sw.WriteLine(DataFormat, val.direct, val.psType, val.dealTime.LongDateToDateTimeWithMS(),
                                 val.avgPrice, val.quantity, FormartOpenDealDesc(val.openDeals), val.strategyName);
                }
            }
        }

        /// <summary>
        /// Joins each open deal time and flag, separated by commas, without a trailing comma; an
        /// empty map gives an empty string.
        /// </summary>
        private String FormartOpenDealDesc(Dictionary<long, bool> openDeals)
        {
            StringBuilder OpenDesc = new StringBuilder(openDeals.Count * 50);
            foreach (var openDeal in openDeals)
            {
                OpenDesc.AppendFormat("{0:yyyy/MM/dd HH:mm:ss fff}({1})", openDeal.Key.LongDateToDateTimeWithMS(),
                                      openDeal.Value);
                OpenDesc.Append(",");
            }
            if (OpenDesc.Length > 0)
                OpenDesc.Remove(OpenDesc.Length - 1, 1);
            return OpenDesc.ToString();
        }

        /// <summary>
        /// Rows are written in ascending time order; unknown plot types leave the type and value
        /// columns empty.
        /// </summary>
        private void OutStrategyPlot(string filename,
            Dictionary<long, Dictionary<string, Dictionary<string, NativePlotItem>>> plotitems)
        {
            File.Delete(filename);
            string TitleStr = "DealTime,StrategyName,PlotName,DataType,DataValue,Locator,Color";
            string DataFormat = "{0:yyyy/MM/dd HH:mm:ss.fff},{1},{2},{3},{4},{5},{6}";

            using (StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
            {
                sw.WriteLine(TitleStr);
                List<long> LKLineDateTimes = plotitems.Keys.ToList();
                LKLineDateTimes.Sort();
                foreach (long LKLineDateTime in LKLineDateTimes)
                {
                    var ValueAry = plotitems[LKLineDateTime];
                    DateTime RefDateTime = LKLineDateTime.LongDateToDateTimeWithMS();
                    foreach (var strategyEntry in ValueAry)
                    {
                        foreach (var plotEntry in strategyEntry.Value)
                        {
                            string ValType = "", ValVal = "";
                            switch (plotEntry.Value.nType)
                            {
                                case NativePlotItemType.Bool:
                                    ValType = "Bool";
                                    ValVal = plotEntry.Value.bBoolValue.ToString();
                                    break;
                                case NativePlotItemType.Numeric:
                                    ValType = "Numeric";
                                    ValVal = plotEntry.Value.dDoubleValue.ToString();
                                    break;
                                case NativePlotItemType.String:
                                    ValType = "String";
                                    ValVal = plotEntry.Value.strStringValue;
                                    break;
                            }
                            sw.WriteLine(DataFormat, RefDateTime, strategyEntry.Key, plotEntry.Key, ValType, ValVal,
                                         (int)plotEntry.Value.dLocator, plotEntry.Value.nColor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flat variant that writes each comment with an empty strategy column, in ascending time
        /// order.
        /// </summary>
        private void OutStrategyCommentary(string filename, Dictionary<long, string[]> commentarys)
        {
            File.Delete(filename);
            string TitleStr = "DealTime,StrategyName,Commentary";
            string DataFormat = "{0:yyyy/MM/dd HH:mm:ss.fff},{1},{2}";
            using (StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
            {
                sw.WriteLine(TitleStr);
                List<long> LKLineDateTimes = commentarys.Keys.ToList();
                LKLineDateTimes.Sort();
                foreach (long LKLineDateTime in LKLineDateTimes)
                {
                    var ValueAry = commentarys[LKLineDateTime];
                    DateTime RefDateTime = LKLineDateTime.LongDateToDateTimeWithMS();
                    foreach (var val in ValueAry)
                    {
                        sw.WriteLine(DataFormat, RefDateTime, string.Empty, val);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one row per comment under its strategy name, in ascending time order.
        /// </summary>
        private void OutStrategyCommentary(string filename,
                                           Dictionary<long, Dictionary<string, string[]>> commentarys)
        {
            File.Delete(filename);
            string TitleStr = "DealTime,StrategyName,Commentary";
            string DataFormat = "{0:yyyy/MM/dd HH:mm:ss.fff},{1},{2}";
            using (StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
            {
                sw.WriteLine(TitleStr);
                List<long> LKLineDateTimes = commentarys.Keys.ToList();
                LKLineDateTimes.Sort();
                foreach (long LKLineDateTime in LKLineDateTimes)
                {
                    var ValueAry = commentarys[LKLineDateTime];
                    DateTime RefDateTime = LKLineDateTime.LongDateToDateTimeWithMS();
                    foreach (var val in ValueAry)
                    {
                        foreach (string comment in val.Value)
                        {
                            sw.WriteLine(DataFormat, RefDateTime, val.Key, comment);
                        }
                    }
                }
            }
        }
        #endregion

        #region IDocumentContent

        public IDocumentOwner DocumentOwner { get; set; }
        /// <summary>
        /// Closing is never cancelled here.
        /// </summary>
        public void OnClose(CancelEventArgs e) { }
        public void OnDestroy()
        { }

        /// <summary>
        /// Set from the group and unit names when the solution name changes, and shown by
        /// RefreshTitle in the window caption.
        /// </summary>
        public object Title { get; private set; }

        #endregion

        #region 指定添加策略，指定策略+商品 的右键菜单事件的执行命令委托

        private void AddTactic()
        {
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Tactic, OnTacticInserted, true,
                false, false);
        }

        private void AddTacticAndGoods()
        {
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Goods | ESearchType.Tactic, AppendGoodsTactic_Inserted, 
                true, false,false);
        }

        //插入策略处理事件
        private void OnTacticInserted(object sender, InsertedEventArgs e)
        {
            // Empty results are ignored; chosen formulas go through the same dependency handling
            // as other inserts.
            if (e.InsertTacticItems == null || e.InsertTacticItems.Count == 0) return;
            HandleInsertTacticItems(e);
        }

        /// <summary>
        ///替换策略参数
        /// </summary>
        /// <param name="lsTactics">替换为的策略参数</param>
        /// <param name="lsSelects">当前选择策略参数</param>
        private Boolean ResetTacticParameters(List<CTacticSetting> lsTactics,
            List<CTacticsParameterSelect> lsSelects)
        {
            // Copies the value of each selected parameter into the matching parameter of the same
            // tactic code; returns true only when at least one value actually changed.
            Boolean bResult = false;
            foreach (var item in lsSelects)
            {
                if (item.bSelected)
                {
                    var tmpSetting = lsTactics.FirstOrDefault(c => String.Compare(c.Master.Code, item.strTacticCode) == 0);
                    if (tmpSetting != null)
                    {
                        CTacticsParameter tmpParameter = tmpSetting.Parameters.Find(
                            c => String.Compare(c.Name, item.Parameter.Name) == 0);
                        if (tmpParameter != null)
                        {
                            if (String.Compare(tmpParameter.Value, item.Parameter.Value) != 0)
                            {
                                tmpParameter.Value = item.Parameter.Value;
                                bResult = true;
                            }
                        }
                    }
                }
            }
            return bResult;
        }
        
        /// <summary>
        /// 指定增加商品 执行事件
        /// </summary>
        private void AddGoods()
        {
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Goods, OnGoodsInserted, true, 
                false, false);
        }
        /// <summary>
        /// 指定添加商品回调方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGoodsInserted(object sender, InsertedEventArgs e)
        {
            // Adds each chosen code as an extra layer with display mode On.
            AppendChildGoods(e.InsertGoodsItems);
        }


        /// <summary>
        /// 添加图表数据源。添加成功后，会自动联机加载数据
        /// </summary>
        /// <param name="insertGoodsItems">添加的商品序列</param>
        /// <param name="appendDisplayModel">添加图表源的显示模式（叠加、新图层）</param>
        public void AppendChildGoods(List<GoodsItem> insertGoodsItems,
            EDataSourceDisplayMode appendDisplayModel = EDataSourceDisplayMode.On)
        {
            // Copies the selected layer's data range, or a default one, for the new layers and
            // marks the workspace changed; an empty list does nothing.
            if (insertGoodsItems == null || insertGoodsItems.Count == 0) return;

            DataRangeSetting mainGoodsDataRangeSetting = null;
            if (ViewAction.CurrentKLineGraph == null)
                mainGoodsDataRangeSetting = new DataRangeSetting();
            else
            {
                TradeGoodsModel g = TradeModel.ReadTradeGoods(ViewAction.CurrentKLineGraph.LayerId);
                if (g == null)
                    mainGoodsDataRangeSetting = new DataRangeSetting();
                else
                    mainGoodsDataRangeSetting = g.GoodsSetting.DataRangeSetting;
            }

            AppendChildGoods(insertGoodsItems, mainGoodsDataRangeSetting,appendDisplayModel);
            WorkspaceIsChanged = true;
        }

        #endregion

        /// <summary>
        /// Read by each constructor to choose the goods setting command.
        /// </summary>
        public static bool EnableBatchGoodsSetting = true;

        /// <summary>
        /// Sets both caption and title to the cached group name, which is null when no name has
        /// been cached.
        /// </summary>
        private void SetWindowCaption()
        {
            var caption = this.cacheUnitName?.GroupName;
            this.m_window.Text = caption;
            this.Title = caption;
        }

        #region 引入新品种

        /// <summary>
        /// Runs while paused and inserts each code as its own layer through
        /// InternalInsertChildInstrument, each with its own service call. The count starts from the
        /// displayed layers, and a count not above ChildGraphLimit with a mode other than On yields
        /// Off and is incremented.
        /// </summary>
        private void AppendChildGoods(List<GoodsItem> lsGoods, DataRangeSetting setting, EDataSourceDisplayMode displayModel = EDataSourceDisplayMode.Off)
        {
            StartOrStop(false);

            var intBackGroundcount = TradeModel.DisplayGoodsCount;
            var model = EDataSourceDisplayMode.Off;
            foreach (var goodsitem in lsGoods)
            {
                var dateRangeSetting = new DataRangeSetting(setting);
                dateRangeSetting.DataRange.GoodsKey = new GoodsKey(goodsitem.CodeID);
                if (intBackGroundcount <= ChildGraphLimit &&
                    displayModel != EDataSourceDisplayMode.On)
                {
                    model = EDataSourceDisplayMode.Off;
                    intBackGroundcount += 1;
                }
                else
                {
                    model = EDataSourceDisplayMode.On;
                }
                InternalInsertChildInstrument(dateRangeSetting, model);
            }

            StartOrStop(true);
        }

        /// <summary>
        /// 批量添加子品种
        /// </summary>
        private void AppendChildGoods(List<GoodsSettingModel> lsGoods)
        {
            // Gives each setting a new layer id, adds it to the model, queues its drawing for the
            // next Refresh, and sends every added layer to the service in one call. Settings that
            // get a negative id are skipped.
            var intBackGroundcount = TradeModel.DisplayGoodsCount;

            var lsTradeGoods = new List<TradeGoodsModel>();

            foreach (var _GoodsItem in lsGoods)
            {
                if (_GoodsItem.Display == EDataSourceDisplayMode.Off)
                {
                    if (intBackGroundcount > ChildGraphLimit)
                    {
                        _GoodsItem.Display = EDataSourceDisplayMode.On;
                    }
                    else
                    {
                        intBackGroundcount += 1;
                    }
                }

                var layerIndex = m_TradeSolutionService.GetNewLayerIndex();

                if (layerIndex < 0)
                {
                    continue;
                }

                var _TradeGoods = new TradeGoodsModel(_GoodsItem) { ID = layerIndex, LayerIndex = layerIndex };

                _TradeGoods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = this.TradeQuoteType;

                bool bHaveShowLayer = this.TradeModel.IsHaveShowLayer();

                TradeModel.AddTradeGoods(_TradeGoods);

                if (_GoodsItem.Display == EDataSourceDisplayMode.Off)
                {
                    m_ViewActionQueue.Enqueue(() =>
                    {
                        if (!bHaveShowLayer)
                        {
                            ViewAction.InsertMasterInstrument(_TradeGoods.ID, _TradeGoods.Seq, _GoodsItem.DataRangeSetting, _TradeGoods.Digits, _TradeGoods.Source);
                        }
                        else
                        {
                            ViewAction.InsertChildInstrument(_TradeGoods.ID, _TradeGoods.Seq, _GoodsItem.DataRangeSetting, _TradeGoods.Digits);
                        }
                        ViewAction.SetKLineStyle(_TradeGoods.ID, _GoodsItem.GoodsLineSetting);
                    });
                }
                lsTradeGoods.Add(_TradeGoods);
            }

            m_TradeSolutionService.InsertChildInstrument(lsTradeGoods);
        }

        #endregion 引入新品种

        /// <summary>
        /// K线子图个数上限
        /// </summary>
        public static int ChildGraphLimit
        {
            // Returns the configured limit minus one for values from 1 to 16, or for any value of
            // at least 1 in one product mode; anything else gives 3. For example 8 gives 7, while
            // 20 gives 3 unless that mode is active.
            get
            {
                if (SysGlobals.GlSysSettings == null || SysGlobals.GlSysSettings.SysTradeSettings == null)
                {
                    return 3;
                }
                if (SysGlobals.GlSysSettings.SysTradeSettings.DisplayGraphLimit >= 1 &&
                    (SysGlobals.GlSysSettings.SysTradeSettings.DisplayGraphLimit <= 16 ||
                    AppHelper.IsCydaVik))
                {
                    return SysGlobals.GlSysSettings.SysTradeSettings.DisplayGraphLimit - 1;
                }
                return 3;
            }
        }

        /// <summary>
        /// 应用修改时间周期，将其周期保存到KChart数据编辑服务
        /// </summary>
        /// <param name="dataRangeSetting"></param>
        public void ApplyTermChanged(DataRangeSetting dataRangeSetting)
        {
            // Writes only the term of the range into the commodity settings and publishes the new
            // time type.
            IGoodsSettingService service = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IGoodsSettingService>();

            if (service != null)
            {
                service.CopyToCommoditySettingsEntity(dataRangeSetting, this.CommoditySettings, EDataRangeCopyFlag.Term);
                this.FireTimeTypeChanged();
            }
        }

        /// <summary>
        /// 变更周期
        /// </summary>
        /// <param name="tType"></param>
        public void ChangeTerm(NativeTimeType tType)
        {
            // Maps a native time type onto a term change; the enum's default value opens the batch
            // goods setting instead, and types not listed do nothing.
            switch (tType)
            {
                case NativeTimeType.T1:
                    this.ChangeTerm(false, ETerm.Tick, 1);
                    break;

                case NativeTimeType.S10:
                    this.ChangeTerm(false, ETerm.Seconds, 10);
                    break;

                case NativeTimeType.EnumTimeTypeSecond15:
                    this.ChangeTerm(false, ETerm.Seconds, 15);
                    break;

                case NativeTimeType.M1:
                    this.ChangeTerm(false, ETerm.Minitus, 1);
                    break;

                case NativeTimeType.M5:
                    this.ChangeTerm(false, ETerm.Minitus, 5);
                    break;

                case NativeTimeType.M15:
                    this.ChangeTerm(false, ETerm.Minitus, 15);
                    break;

                case NativeTimeType.M30:
                    this.ChangeTerm(false, ETerm.Minitus, 30);
                    break;

                case NativeTimeType.H1:
                    this.ChangeTerm(false, ETerm.Hour, 1);
                    break;

                case NativeTimeType.H4:
                    this.ChangeTerm(false, ETerm.Hour, 4);
                    break;

                case NativeTimeType.D1:
                    this.ChangeTerm(false, ETerm.Day, 1);
                    break;

                case NativeTimeType.W1:
                    this.ChangeTerm(false, ETerm.Week, 1);
                    break;

                case NativeTimeType.MON1:
                    this.ChangeTerm(false, ETerm.Month, 1);
                    break;

                case default(NativeTimeType):
                    KLineBatchGoodsSetting_Executed();
                    break;
            }
        }
        /// <summary>
        /// 变更周期
        /// </summary>
        public void ChangeTerm(bool enablenvalue, ETerm term, int termvale)
        {
            // Changes the selected layer's term while paused. Formula layers are refused with a
            // message and their menu checks restored. The range is copied with the new term, and
            // the count is set only when the count flag is off, so N-style commands keep the
            // layer's current count. The master's term is saved to the commodity settings in
            // Single mode.
            if (this.ViewAction.CurrentKLineGraph == null)
            {
                return;
            }

            this.CloseInsertGoodsTactic();

            /* 支持自动暂停和启动 */
            this.StartOrStop(false);

            TradeGoodsModel tradeGoods = this.TradeModel.ReadTradeGoods(this.ViewAction.CurrentKLineGraph.LayerId);

            if (tradeGoods.Source == eTradeGoodsSource.Formular)
            {
                CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("图层:{0}-{1}({2}),是公式产生的图层，不可以切换周期!", tradeGoods.Code, tradeGoods.TermDesc, tradeGoods.Abbr));

                /* 恢复自动暂停和启动 */
                this.StartOrStop(true);

                this.ViewAction.ApplyTermCheckStatus();
                return;
            }
            DataRangeSetting dateRangeSetting = new DataRangeSetting(tradeGoods.GoodsSetting.DataRangeSetting);

            dateRangeSetting.DataRange.EnableNValue = enablenvalue;
            dateRangeSetting.DataRange.Term = term;
            if (!enablenvalue)
            {
                dateRangeSetting.DataRange.NValue = termvale;
            }

            this.ChangeInstrument(tradeGoods.ID, dateRangeSetting, tradeGoods.GoodsSetting.KChartGoodsDataSetting);

            if (this.ViewAction.CurrentKLineGraph.LayerId == masterLayerIndex && this.IsHandleGoodsChanged)
            {
                this.ApplyTermChanged(dateRangeSetting);
            }

            /* 恢复自动暂停和启动 */
            this.StartOrStop(true);

            this.WorkspaceIsChanged = true;
        }

        /// <summary>
        /// Removes each layer from model, view and refresh marks, then clears all instruments in
        /// the service with one call.
        /// </summary>
        private void DeleteInstrument(List<TradeGoodsModel> listTradeGoods)
        {
            foreach (TradeGoodsModel tradeGoods in listTradeGoods)
            {
                var layerIndex = tradeGoods.LayerIndex;

                this.TradeModel.DeleteTradeGoods(layerIndex);

                this.ViewAction.DeleteInstrument(layerIndex);

                m_htRefreshLayer.Remove(layerIndex);
            }

            m_TradeSolutionService.RemoveAllIntrument();
        }

        /// <summary>
        ///   生成一套新的图
        /// </summary>
        /// <param name="bUseMainGoodsDataRange"></param>
        /// <param name="lsOldGoods"></param>
        /// <param name="lsGoods"></param>
        private string CoverGoods(List<TradeGoodsModel> lsOldGoods, List<GoodsSettingModel> lsGoods, bool bUseMainGoodsDataRange)
        {
            // Replaces every layer with the given settings. DeleteAll is raised first so
            // RefreshRecreateTradeGoods can absorb the empty rebuild the removal produces. All
            // drawing is cleared, formula drawings come off and go back after the new layers are
            // added, and the first setting's code becomes the current code. In Single mode its
            // term and range go into the commodity settings.
            this.TradeModel.DeleteAll = lsGoods.Count > 0;
            this.DeleteInstrument(lsOldGoods);

            this.ViewAction.SignalGraph.ClearData();
            this.ViewAction.ClearIndicatorData();
            this.ViewAction.ClearKLineData();
            m_htRefreshLayer.Clear();

            if (lsGoods.Count < 1)
            {
                return string.Empty;
            }
            var lsOldTactics = new List<CTacticSetting>();

            foreach (var formula in this.TradeModel.ReadAllFormular())
            {
                lsOldTactics.Add(formula.TacticSetting);
                this.ViewAction.DeleteStrategy(formula.Code);
                ViewAction.ClearKLineData();
            }
            GoodsSettingModel goodsSetting = lsGoods.First();

            m_CurCodeID = goodsSetting.GoodsKey.ConvertToCodeID();

            AppendChildGoods(lsGoods);

            this.ViewAction.InsertStrategyes(lsOldTactics);

            if (this.IsHandleGoodsChanged)
            {
                IGoodsSettingService service = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IGoodsSettingService>();

                if (service != null)
                {
                    DataRangeSetting dateRangeSetting = new DataRangeSetting(goodsSetting.DataRangeSetting);
                    dateRangeSetting.DataRange.GoodsKey = new GoodsKey(goodsSetting.DataRangeSetting.DataRange.GoodsKey);
                    service.CopyToCommoditySettingsEntity(dateRangeSetting, this.CommoditySettings, EDataRangeCopyFlag.Term | EDataRangeCopyFlag.Term | EDataRangeCopyFlag.Range);
                    this.FireTimeTypeChanged();
                }
            }

            // Only multi-layer sets restore the tactics' per-layer display settings; both paths
            // refresh the menu checks.
            if (lsGoods.Count == 1)
            {
                this.RefreshTermCheckStatus(this.ViewAction.CurrentKLineGraph);
                return string.Empty;
            }
            else
            {
                this.TradeModel.RestoreTacticGoodsDisplaySetting();
            }

            this.RefreshTermCheckStatus(this.ViewAction.CurrentKLineGraph);

            return string.Empty;
        }


        #region K线策略

        //KChart -> 指标 + 策略
        private void ApplyToKChart(ETacticInsertFlag InsertFlag, CKChartTemplate template)
        {
            // Applies a copied chart or template. The chart part replaces this chart's layers with
            // the template's user layers when both sides have layers. The formula part depends on
            // the flag: clear and insert, delete matching ones, swap matching ones, insert only
            // new ones, or, in the last branch, reinsert only the template formulas already loaded
            // here.
            if (template.KChartTemplateType == EKChartCopyFlag.None)
            {
                return;
            }
            if ((template.KChartTemplateType & EKChartCopyFlag.KChart) == EKChartCopyFlag.KChart)
            {
                var lsOldGoods = this.TradeModel.ReadAllTradeGoods();
                var lsGoods = template.GoodsSettings.Where(c => c.Source == eTradeGoodsSource.User).ToList();

                if (lsOldGoods.Count > 0 && lsGoods.Count > 0)
                {
                    this.CoverGoods(lsOldGoods, lsGoods, false);
                }
            }

            //策略
            if ((template.KChartTemplateType & EKChartCopyFlag.Tactics) == EKChartCopyFlag.Tactics)
            {
                var lsAllTactics = template.TacticSettings;
                if (InsertFlag == ETacticInsertFlag.ClearOld)
                {
                    //覆盖
                    this.ClearStrategyes(false);
                    var lsNewTactics = BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.GetNewTacticSettings(lsAllTactics);
                    if (lsNewTactics.Count > 0)
                    {
                        this.InsertStrategyes(lsNewTactics);
                    }
                    return;
                }
                else if (InsertFlag == ETacticInsertFlag.Delete_NotExist)
                {
                    var lsOldFormulas = this.TradeModel.ReadAllFormular().FindAll(c => lsAllTactics.Any(t => BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.IsTheSameTactic(c.TacticSetting, t)));
                    foreach (var item in lsOldFormulas)
                    {
                        this.DeleteStrategy(item.Code);
                    }
                }
                else if (InsertFlag == ETacticInsertFlag.Insert_SwapSame)
                {
                    var lsNewTactics = BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.GetNewTacticSettings(lsAllTactics);
                    var lsOldFormulas = this.TradeModel.ReadAllFormular().FindAll(c => lsNewTactics.Any(t => BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.IsTheSameTactic(c.TacticSetting, t)));

                    foreach (var item in lsOldFormulas)
                    {
                        this.DeleteStrategy(item.Code);
                    }
                    if (lsNewTactics.Count > 0)
                    {
                        this.InsertStrategyes(lsNewTactics);
                    }
                    return;
                }
                else if (InsertFlag == ETacticInsertFlag.Insert_OnlyNew)
                {
                    //只插入新增的
                    var lsOldFormulas = this.TradeModel.ReadAllFormular();
                    var lsNewTactics = BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.GetNewTacticSettings(lsAllTactics.Where(c => !lsOldFormulas.Any(old => BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.IsTheSameTactic(old.TacticSetting, c))).ToList());

                    if (lsNewTactics.Count > 0)
                    {
                        this.InsertStrategyes(lsNewTactics);
                    }
                }
                else
                {
                    var lsOldFormulas = this.TradeModel.ReadAllFormular();

                    var lsOldTactics = lsAllTactics.FindAll(c => lsOldFormulas.Any(old => BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.IsTheSameTactic(old.TacticSetting, c)));

                    var lsNewTactics = BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.GetNewTacticSettings(lsOldTactics);
                    if (lsNewTactics.Count > 0)
                    {
                        this.InsertStrategyes(lsNewTactics);
                    }
                }
            }
        }
        #endregion

        #region 启动停止与自动启动

        #region 重新加载策略
        /// <summary>
        /// Follows reloaded or removed tactics. Removal deletes the matching loaded formulas. A
        /// reload rebuilds every loaded formula, taking a reloaded one's new definition while
        /// keeping its enabled flag and same-name parameter values, and queues a full clear and
        /// insert for the next Refresh.
        /// </summary>
        private void HandleReLoadTactics(object sender, ReLoadTacticEventArgs arg)
        {
            if (arg.Tactics == null || arg.Tactics.Count < 1)
            {
                return;
            }
            var lsFromulas = this.TradeModel.ReadAllFormular();
            if (lsFromulas.Count < 1)
            {
                return;
            }

            var dtTactics = new Dictionary<CNativeStrategyKey, CFuncModel>(new CNativeStrategyKeyComparer());

            foreach (var item in arg.Tactics)
            {
                dtTactics[item.NativeStrategyKey] = item;
            }

            var lsExistFormulas = lsFromulas.Where(c => dtTactics.ContainsKey(c.TacticSetting.Master.NativeStrategyKey)).ToList();

            if (lsExistFormulas.Count < 1)
            {
                return;
            }

            if (arg.IsRemove)
            {
                foreach (var formula in lsExistFormulas)
                {
                    this.DeleteStrategy(formula.Code);
                }
            }
            else
            {
                var lsNewTactics = new List<CTacticSetting>();
                foreach (var formula in lsFromulas)
                {
                    CFuncModel funcInfo;
                    if (dtTactics.TryGetValue(formula.TacticSetting.Master.NativeStrategyKey, out funcInfo))
                    {
                        var _NewTactic = new CTacticSetting(funcInfo, true);
                        _NewTactic.Enabled = formula.TacticSetting.Enabled;

                        //恢复子件的属性值
                        foreach (var param in _NewTactic.Parameters)
                        {
                            var oldparam = formula.TacticSetting.Parameters.Find(c => string.Compare(c.Name, param.Name) == 0);

                            if (oldparam != null)
                            {
                                param.Value = oldparam.Value;
                            }
                        }
                        lsNewTactics.Add(_NewTactic);
                    }
                    else
                    {
                        lsNewTactics.Add(formula.TacticSetting);
                    }
                }
                this.m_ViewActionQueue.Enqueue(() =>
                {
                    this.ClearStrategyes(false);

                    this.InsertStrategyes(lsNewTactics);

                    this.WorkspaceIsChanged = true;
                });
            }
        }
        #endregion
        /// <summary>
        /// 是否自动启动模式以及自动启动了
        /// </summary>
        /// <returns></returns>
        public bool IsStartEnable()
        {
            // Reports whether the chart has passed its promotion checks, not whether the strategy
            // is running now.
            return m_startEnable;
        }

        /// <summary>
        /// Stopping only pauses the strategy. Starting resumes it once the chart is enabled; the
        /// first start needs both promotion checks, on user goods and on formulas, to pass. If
        /// either fails nothing starts, m_startEnable stays false, and Refresh keeps skipping
        /// events.
        /// </summary>
        public void StartOrStop(bool start)
        {
            if (!start)
            {
                this.m_TradeSolutionService.PauseStrategy();
                return;
            }

            if (this.m_startEnable)
            {
                this.m_TradeSolutionService.StartStrategy();
                return;
            }
            else //是否弹促销广告
            {
                if (CheckShowPromotion(this.TradeModel.ReadAllTradeGoods().Where(c => c.Source == eTradeGoodsSource.User).Select(c => c.GoodsSetting.GoodsKey).ToList())
            && CheckShowPromotion(this.TradeModel.ReadAllFormular().Select(c => c.TacticSetting).ToList()))
                {
                    this.m_startEnable = true;
                    this.m_TradeSolutionService.StartStrategy();
                }
            }
        }
        #endregion

        #region 图层创建状态
        /// <summary>
        /// Set by RefreshRecreateTradeGoods after a rebuild and cleared before each code change.
        /// </summary>
        internal bool LayerCreated { get; private set; }

        internal void ResetLayerCreated()
        {
            LayerCreated = false;
        }
        #endregion

        #region 增长采样数目
        /// <summary>
        /// 增加采样数目并重新加载数据
        /// </summary>
        /// <returns></returns>
        public bool ReloadByChangeDataRange()
        {
            // Adds 1000 samples per accepted zoom step to every layer and reloads them while
            // paused. With OrgSampleCount 3000, the third step gives 3000 + 3 * 1000 = 6000.
            // Returns false when the zoom is not allowed.
            var lsGoods = this.TradeModel.ReadAllTradeGoods();
            if (!this.IsAllowDataRangeZoom(lsGoods))
            {
                return false;
            }
            this.ChangeSampleCount += 1;

            this.StartOrStop(false);
            foreach (var goods in lsGoods)
            {
                var dateRangeSetting = new DataRangeSetting(goods.GoodsSetting.DataRangeSetting);

                dateRangeSetting.SampleValue = this.OrgSampleCount + this.ChangeSampleCount * 1000;
                dateRangeSetting.SampleSettingToDataRange();

                this.ChangeInstrument(goods.ID, dateRangeSetting, goods.GoodsSetting.KChartGoodsDataSetting);
            }
            this.StartOrStop(true);
            return true;
        }
        #endregion          

        #region 键盘操作，增加增加采样技术
        /// <summary>
        /// 是否允许数据区间放大
        /// </summary>
        /// <returns></returns>
        private bool IsAllowDataRangeZoom(List<TradeGoodsModel> lsGoods)
        {
            //是否频繁触发
            var isFrequent = DateTime.Now.Subtract(this.lastPressKeyTime) < SysGlobals.MouseWheelRepeatTime;
            // Zoom is refused for presses within the repeat time, for an empty chart, during
            // automatic trading, for a first layer not ranged by sample size, or when the chart
            // holds more than 100 rows fewer than that range asks for. The press time is recorded
            // even when refused. A qualifying press only arms the gate and the next qualifying
            // press passes, so each step needs two presses.
            const int repaireCount = 100;
            lastPressKeyTime = DateTime.Now;

            if (isFrequent || lsGoods.Count < 1 || this.TradeModel.IsStatuAuto ||
                lsGoods[0].GoodsSetting.DataRangeSetting.DataRange.RangeType != NativeDataRangeType.SAMPLESIZE ||
                this.ViewAction.View.KLineChart.tradeChart.DataSource.Default.RowCount + repaireCount < lsGoods[0].GoodsSetting.DataRangeSetting.DataRange.RangeValue)
            {
                return false;
            }
            if (!this.isReadyZoom)
            {
                this.isReadyZoom = true;
                return false;
            }
            this.isReadyZoom = false;
            return true;
        }
        #endregion
    }
}
