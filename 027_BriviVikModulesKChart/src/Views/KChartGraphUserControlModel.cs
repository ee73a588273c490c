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

namespace BriviVik.Modules.KChart.Views
{
    [Export(typeof(KChartGraphUserControlModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class KChartGraphUserControlModel : BaseGangedViewModel, IDocumentContent, IKChartGraphInstance
	{
		private ZenleTec.Modules.Interfaces.TradeUnit.IGoodsSettingService m_GoodsSettingService;
		public Action ActionSetFocus;
		private int changeSampleCount;
		private long orgSampleCount;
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
		public long OrgSampleCount
		{
			get
			{
				return orgSampleCount;
			}
			set
			{
				orgSampleCount = value;
				// Any new original count discards accumulated changes.
				changeSampleCount = 0;
			}
		}
		public CommoditySettingsEntity CommoditySettings
		{
			get
			{
				// Lazily takes a copy of the system-wide commodity settings, so edits made in this
				// window do not touch the global settings.
				return commoditySettings ?? (commoditySettings = SysGlobals.GlSysSettings.SysQuoteSettings.CommoditySettings.Clone() as CommoditySettingsEntity);
			}
			set
			{
				commoditySettings = value;
			}
		}

		private CommoditySettingsEntity commoditySettings;
		private torsafen.NativeTradeAccountID curTradeAccID;
		private torsafen.NativeCodeID m_CurCodeID;
		private QuotesType quotesType;
		private torsafen.NativeTimeType timeType;
		private bool isClosing;
		private UnitNameBaseModel m_FixedName = new UnitNameBaseModel();
		private Form m_window;
		private string m_strGroupName = string.Empty;
		private string m_KLineInstanceID;
		private ITradeSolutionService m_TradeSolutionService;
		private Stopwatch watchRefresh;
		private bool m_receiveGanging = false;
		private const int C_BARNUMPERDRW = 50000;
		private List<ChartTradeSignal> m_TradeSignalsList = new List<ChartTradeSignal>();
		private int masterLayerIndex;
		private ConcurrentQueue<Action> m_ViewActionQueue = new ConcurrentQueue<Action>();
		private ConcurrentQueue<torsafen.NativeCodeID> changeCodeIDQueue = new ConcurrentQueue<torsafen.NativeCodeID>();
		private UnitNameBaseModel cacheUnitName = new UnitNameBaseModel();
		private string workSpaceName = string.Empty;
		private  BindingList<UIKLine> m_KLineDataOnDataWin;
		private  Dictionary<int,bool> m_htRefreshLayer = new Dictionary<int, bool>();
		private ExportDebugInfoViewModel _ExportDebugInfoViewModel;
		private bool isReadyZoom = false;
		private DateTime lastPressKeyTime;
		private bool m_startEnable;
		[ImportingConstructor]
        public KChartGraphUserControlModel(ZenleTec.Modules.Interfaces.TradeUnit.IGoodsSettingService service)
		{
			Title = "K线";
			m_GoodsSettingService = service;
			this.InsertGoodsService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Insert.IInsertGoodsService>();
		    this.DiplayMode = EKChartDisplayMode.Multi;
			TradeModel = new TradeSolutionModel();
			TradeModel.ReadSolumnNameFunc = new Func<string>(ReadSolumnName);
			this.IsInited = false;
			KLinePageSettingCommand = new DelegateCommand(KLinePageSetting_Executed);
			// EnableBatchGoodsSetting is read at construction, so changing it later does not swap
			// the goods settings command.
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

			// Reloading tactics anywhere raises HandleReLoadTactics on this instance.
			Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>().ReLoadTactics +=new EventHandler<ReLoadTacticEventArgs>(HandleReLoadTactics);
			
			m_TradeSolutionService = new CTradeSolutionService();
			TradeModel.SolutionID = m_TradeSolutionService.TradeSolution.ID();

			// Registration returns the reference id that the service keeps for this trade model.
			m_TradeSolutionService.RefID = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.TradeUnit.IInstanceService>().RegisterInstance(m_TradeSolutionService.RefID, TradeModel);
			
			m_TradeSolutionService.FuncReadLayerDisplayMode = new Func<int, bool>(ReadLayerDisplayMode);
			m_TradeSolutionService.Spi.FuncReadLayerDisplayMode = new Func<int, bool>(ReadLayerDisplayMode);
			m_TradeSolutionService.Spi.FuncReadStrategyLayerDisplayMode = new Func<string, long, bool>(ReadStrategyLayerDisplayMode);

			TradeQuoteType = ZenleTec.Services.Model.GoodsProperty.eTradeQuoteType.ByGoodsSetting;
			if (SysGlobals.GlSysSettings.SysTradeSettings?.ProgramTradeSysSetting?.TacticTradeSetting?.TradeSetting != null)
			{
				TradeModel.SetTacticTradeSetting(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.TradeSetting);
			}

			SetChartTradeSetting(TradeModel.StrategyTradeSetting.TradeSetting);

			SetIgnoreSingle(TradeModel.ProgramTradeSetting.IgnoreSetting);

			SetOrderConfirm(TradeModel.ProgramTradeSetting.ExSetting.OrderUserConfirm);

			SetStrategyShowDialog(TradeModel.ProgramTradeSetting.ExSetting.StrategyShowDialog);
		}
        public void setSubWithGqs()
        {
            m_TradeSolutionService.TradeSolution.SetSubWithQuant();
        }
		private string ReadSolumnName()
		{
			var groupkey = TradeSolutionService.TradeSolution.GetName();
			// Format is workspace@group@unit.
			return groupkey.workspace_name + "@" + groupkey.group_name + "@" + groupkey.unit_name;
		}
        public BriviVik.Modules.Common.Forms.BaseUserControl BaseView
        {
            get;
            set;
        }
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

        public torsafen.NativeCodeID CurCodeID
        {
            get 
            { 
                return m_CurCodeID; 
            }
            set
            {
                // The change flag is computed against the incoming value, before an empty code is
                // swapped for the previous code id, so CodeIDChanged can fire even when the stored
                // value ends up equal to the old one.
                bool nCodeIDChg = !(this.m_CurCodeID.Equals(value));

                // An empty code is never stored; it falls back to CommonHelper.GetPreCodeID().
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

        public string CodeIDSeq
        {
            get
            {
                if (this.QuotesList == null) 
                {
                    return string.Empty;
                }

                // Text such as "3/10": the Index of the current contract's entry, then the list
                // size. It is empty if the list is null or the contract is not in it.
                var data = QuotesList.FirstOrDefault(it => it.TickEntity.CodeID.Equals(this.CurCodeID));

                if (data == null)
                {
                    return string.Empty;
                }

                return string.Format("{0}/{1}", data.Index, this.QuotesList.Count);
            }
        }

        public IList<TickDeepLevelModel> QuotesList { get; set; }

        public bool NoQuotesList
        {
            get
            {
                // True when the list is null or empty.
                var data = QuotesList?.Any();
                return !(data ?? false);
            }
        }

        public bool InWorkspace { get; set; }

        public EventHandler CodeIDChanged
        {
            get;
            set;
        }

        public EventHandler TimeTypeChanged
        {
            get;
            set;
        }
        public void InitData(CommoditySettingsEntity cse = null)
        {
            try
            {
                TradeModel.TacticTradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.TradeSetting);
                TradeModel.ProgramTradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.GetProgramTradeSetting());
                m_TradeSolutionService.SetChartTradeSetting(TradeModel.TacticTradeSetting);
                // Passing null clears the field; the getter then rebuilds it from the system
                // settings on the next read.
                this.CommoditySettings = cse;

                var gss = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.TradeUnit.IGoodsSettingService>();
                DataRangeSetting drs = null;
                if (gss != null)
                {
                    drs = gss.ConveretToDataRangeSetting(this.CommoditySettings);
                }
                else
                {
                    drs = new DataRangeSetting();
                }
                // Setting OrgSampleCount also resets ChangeSampleCount to 0.
                this.OrgSampleCount = drs.SampleValue;
                
                // Reassigning through the setter replaces an empty code with the previous code id.
                if (string.IsNullOrEmpty(CurCodeID.code))
                {
                    CurCodeID = this.m_CurCodeID;
                }

                if (string.IsNullOrEmpty(CurCodeID.code))
                    CyvaNix.Log.Logger.Info("初始化K线时，读取合约属性出错！");

                drs.DataRange.GoodsKey = new GoodsKey(CurCodeID);
                this.InsertMasterInstrument(drs);

                // Default strategy templates are appended only when the window is not opened from
                // a workspace, and only when tactic loading is enabled.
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
                // IsInited is set even after an exception, so InitData is not retried on the next
                // code change.
                this.IsInited = true;
            }
        }

        public List<CTacticSetting> ReadFormularTemplateSettings()
        {
            var tempQuery = CKChartTemplateHelper.Instance.GetDefaultTemplate(this.GetMainGoodsCategory());
            // With no default template for the main goods category, no strategies are added.
            if (tempQuery.Count < 1)
            {
                return new List<CTacticSetting>();
            }

            return CKChartCopyHelper.Instance.GetNewTacticSettings(tempQuery[0].TacticSettings, null, true);
        }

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
            }
        }

        /// <summary>
        /// The same contract is refused unless isInit is set. A master layer produced by a formula,
        /// or a solution running automatic trading, is never switched.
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

        public void ChangeCodeIDExecute(torsafen.NativeCodeID codeID, bool isInit = false)
        {
            if (codeID.Equals(CurCodeID) && !isInit)
            {
                return;
            }
            // Drawing stops before the code changes and is restarted at the end after the layers
            // are rebuilt.
            StartOrStop(false);
            CurCodeID = codeID;

            ResetLayerCreated();            
            if (!this.IsInited)
            {
                InitData();
            }
            else
            {
               
                var masterTradeGoods = TradeModel.ReadTradeGoods(MasterLineLayerId);
                GoodsKey nGoodsKey = new GoodsKey(codeID);
                // The master layer is switched only when it shows a different goods key. Its data
                // range settings are kept, and the trade settings for the new contract's category
                // are used.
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

            // With no trade goods left the current code id is cleared; otherwise it is synced back
            // from the master layer, which may differ from the requested codeID.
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

            StartOrStop(false);
            StartOrStop(true);
        }

        public int MasterLineLayerId
        {
            get { return TradeModel.ReadMainGoodsLayerID(); }
        }

        private void FireTimeTypeChanged()
        {
            TimeType = CsTimeTypeToTimeType(this.CommoditySettings);

            if (TimeTypeChanged != null)
            {
                TimeTypeChanged(this, null);
            }
        }

        /// <summary>
        /// Maps the period chosen in the commodity settings to a native time type, defaulting to
        /// Minute1. Choices with no case here, such as Seconds30, Week1 and MinutesLevel, keep
        /// Minute1, and Hour1 maps to Minute120.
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

        public void SendKlineCodeId(torsafen.NativeCodeID codeId)
        {
            // While a ganged message is being handled, the code is not broadcast back, so linked
            // windows do not echo each other.
            if (m_receiveGanging)
            {
                return;
            }

            SendCodeId(codeId, true);
        }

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
                // Only enqueues when the message names a different contract, or when no pending
                // entry already matches the current contract; the queue is drained elsewhere, so
                // repeated broadcasts of the same contract are not piled up.
                if (!gangedMsg.ContractCodeId.Equals(this.CurCodeID) || !this.changeCodeIDQueue.Any(it => it.Equals(this.CurCodeID)))
                {
                    this.changeCodeIDQueue.Enqueue(gangedMsg.ContractCodeId);
                }
            }
        }

        public void ChangeNextGoods()
        {
            var allDataOldSeq = this.TradeModel.ReadAllTradeGoods();

            var vShowIndex = GetAllShowIndex(allDataOldSeq);
            if (vShowIndex.Count < 1)
            {
                return;
            }
            int nMove = 1;
            // When the last displayed instrument is already the final entry, the move wraps:
            // shifting by minus the first shown index brings the visible block back to the start.
            // Example: 5 instruments showing indexes 3 and 4 gives a move of -3, so 0 and 1 are
            // shown next.
            if (vShowIndex.Contains(allDataOldSeq.Count - 1))
            {
                nMove = 0 - vShowIndex.First();
            }
            // A move of zero means the visible block already spans the whole list, so there is
            // nothing to rotate.
            if (nMove != 0)
            {
                MoveAllShowIndex(allDataOldSeq, vShowIndex, nMove);
            }
        }

        public void ChangePreGoods()
        {
            var allDataOldSeq = this.TradeModel.ReadAllTradeGoods();

            var vShowIndex = GetAllShowIndex(allDataOldSeq);
            if (vShowIndex.Count < 1)
            {
                return;
            }
            int nMove = -1;
            // Mirror of the forward wrap: if index 0 is shown, the block jumps to the end.
            // Example: 5 instruments showing 0 and 1 gives a move of (5-1)-1 = 3, so 3 and 4 are
            // shown next.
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
        /// Hides the instruments at the old indexes and shows the ones shifted by nMove. Every
        /// resulting index must stay within alGoods; callers keep the shifted block inside the
        /// list.
        /// </summary>
        private void MoveAllShowIndex(List<TradeGoodsModel> alGoods, List<Int32> oldShowIndex, int nMove)
        {
            // Drawing is stopped before layers are removed and reinserted, and restarted only at
            // the end.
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
                    klineGraph.ClearData();
                }
                // The refresh table is rebuilt below from the newly shown instruments, so stale
                // layer ids must not survive.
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
            // The first instrument in the new block becomes the master layer and the rest are
            // inserted as children, so the order of oldShowIndex decides which one is master.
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

            this.TradeModel.SaveDisplayFormularLayers();
            // Stop is called again right before start, so the restart always begins from the
            // stopped state.
            StartOrStop(false);
            StartOrStop(true);
        }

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
        /// An unknown layer counts as displayed normally.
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
    }
}
