/*
 * View model for the dialog that edits timed optimization across a set of trade units. Init keeps
 * the caller's model as the source, copies it into the working TimeModel and fills
 * TradeUnitTimeDatas from the service. The commands then add, remove, configure, copy and inspect
 * entries, mostly by opening dialogs and passing the results to the service. OkCommandExec checks
 * the concurrency limit, writes the working copy back into the source and tells the service about
 * timing that was switched off or units that were dropped. Init must run before the commands or
 * OkCommandExec, because they read m_tradeService and m_srcSetting.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Interfaces.TradeUnit;
using CyvaNix.Common;
using LanroVik;
using System.Collections.ObjectModel;
using BriviVik.Common;
using BriviVik.Common.Interface;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Forms;
using BriviVik.Modules.KChart.Views;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Rpt.Views;

namespace BriviVik.Modules.TradeUnit.Views
{
	/// <summary>
	/// MEF export with NonShared creation, so each import gets its own instance and its own working
	/// state.
	/// </summary>
	[Export(typeof(TradeUnitTimeSettingViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class TradeUnitTimeSettingViewModel : TBViewModel
	{
		#region ""

		private ITradeUnitTimeOptimizeService m_service;
		private IProgramTradeService m_tradeService;
		/// <summary>
		/// The model passed to Init. Edits go to TimeModel and reach this object only in
		/// OkCommandExec.
		/// </summary>
		private TradeUnitTimeModel m_srcSetting;
		/// <summary>
		/// Holds AutoSyncPosition from Init. While true, the next SyncChecked_Executed call clears
		/// it and returns without prompting.
		/// </summary>
		private bool FirstChecked;

		[ImportingConstructor]
		public TradeUnitTimeSettingViewModel(ITradeUnitTimeOptimizeService service)
		{
			m_service = service;
			// Created here so that Init can Clear and CopyFrom into existing objects.
			TradeUnitTimeDatas = new ObservableCollection<TradeUnitTimeData>();
			TimeModel = new TradeUnitTimeModel();

			InitCommands();
		}

		public void Init(IProgramTradeService tradeService, TradeUnitTimeModel model)
		{
			//定时优化
			ThreadDescWarn = BriviVik.Common.AppConfig.Instance.LogicalProcessorsCount;
			m_tradeService = tradeService;
			FirstChecked = model.AutoSyncPosition;

			// Fills the working copy. The untouched source is kept below so that OK can compare
			// old and new values.
			TimeModel.CopyFrom(model, false);

			m_srcSetting = model;
			TimeOptimizeMaxRunTasks = m_service.TimeOptimizeMaxRunTasks;

			// Clearing first keeps a repeated Init from duplicating entries.
			TradeUnitTimeDatas.Clear();
			var source = m_service.GetTimeDatas(tradeService,model);
			foreach (var data in source)
			{
				TradeUnitTimeDatas.Add(data);
			}
		}

		/// <summary>
		/// Returns false and changes nothing when the task limit is exceeded. For example, with 8
		/// logical processors a value of 10 shows the message and stops. Otherwise it commits and
		/// returns true.
		/// </summary>
		public Boolean OkCommandExec()
		{
			//定时优化
			if ( TimeOptimizeMaxRunTasks > ThreadDescWarn )
			{
				MessageBoxService.ShowMessage(String.Format("最大并发任务数不能超出本机逻辑CPU个数{0}",ThreadDescWarn), "提示", MessageButton.OK, MessageIcon.Information);
				return false;
			}
			// The service value is assigned only when it actually differs.
			if ( m_service.TimeOptimizeMaxRunTasks != TimeOptimizeMaxRunTasks )
				m_service.TimeOptimizeMaxRunTasks = TimeOptimizeMaxRunTasks;

			TimeModel.TradeUnitTimeDatas = TradeUnitTimeDatas.ToList();
			
			// Removed entries are source items missing from the edited list, matched by Contains.
			// They are computed only when timing was enabled both before and after.
			List<TradeUnitTimeData> removeDatas = null;
			if ( m_srcSetting.EnableTime && TimeModel.EnableTime)
				removeDatas = m_srcSetting.TradeUnitTimeDatas.Where(c => !TimeModel.TradeUnitTimeDatas.Contains(c)).ToList();

			// Both change flags must be taken before CopyFrom below overwrites the source. After
			// the copy the comparison would find no difference.
			Boolean isTimeRangeChanged = TimeModel.IsTimeRangeChanged(m_srcSetting);
			Boolean isEnableTimeChanged = TimeModel.EnableTime != m_srcSetting.EnableTime;

			m_srcSetting.CopyFrom(TimeModel, false);
			// A changed time range with timing on restarts the schedule at the new StartTime.
			if (isTimeRangeChanged && TimeModel.EnableTime)
				m_srcSetting.NextDoTime = TimeModel.StartTime;
			// Switching timing off takes precedence. In that case the removed-unit cleanup is not
			// also called.
			if ( isEnableTimeChanged && !TimeModel.EnableTime)
				m_service.UnEnableTimeOptimize(m_srcSetting);
			else if(removeDatas != null && removeDatas.Count > 0)
				m_service.DeleteTaskOnUnitRemoved(m_srcSetting, removeDatas);
			return true;
		}

		public TradeUnitTimeModel TimeModel { get; private set; }

		public ObservableCollection<TradeUnitTimeData> TradeUnitTimeDatas { get; set; }

		/// <summary>
		/// 生效日期
		/// </summary>
		public IList<KeyValuePair<Enum, string>> ApplyRangeList
		{
			// Item list for the apply-range selector, built from the ETradeUnitTimeApplyRange
			// enum.
			get { return typeof(ETradeUnitTimeApplyRange).ToList(); }
		}

		//定时优化
		/// <summary>
		/// 最大并发任务数
		/// </summary>
		public int TimeOptimizeMaxRunTasks
		{
			get { return GetProperty(() => TimeOptimizeMaxRunTasks); }
			set { SetProperty(() => TimeOptimizeMaxRunTasks, value); }
		}

		public int ThreadDescWarn { get; set; }

		/// <summary>
		/// Note text for the view. The last check time is appended only when TimeModel has one.
		/// </summary>
		public String StrLastDoTime
		{
			get
			{
				if (!String.IsNullOrEmpty(TimeModel.StrLastDoTime))
					return "注：只有运行中且数据更新的单元才会执行优化，最新检查时间" + TimeModel.StrLastDoTime;
				else
					return "注：只有运行中且数据更新的单元才会执行优化";
			}
		}

		/// <summary>
		/// Copies the source's last check time into TimeModel and raises the change only when the
		/// text differs. Two null values compare equal, so nothing is raised in that case.
		/// </summary>
		public void CheckLastDoTime()
		{
			if ( String.Compare( TimeModel.StrLastDoTime, m_srcSetting.StrLastDoTime ) == 0 )
				return;
			TimeModel.StrLastDoTime = m_srcSetting.StrLastDoTime;
			RaisePropertyChanged("StrLastDoTime");
		}

		public DelegateCommand SyncCheckedCommand { get; set; }
		public DelegateCommand BatchNewTradeUnitCommand { get; set; }
		public DelegateCommand<Object> CloseTradeUnitCommand { get; set; }
		public DelegateCommand<Object> TaskSettingCommand { get; set; }
		public DelegateCommand<Object> ArgOptCopyCommand { get; set; }
		public DelegateCommand ApplyHistoryCommand { get; set; }

		#endregion
//--------------------------------------------------------------------------  
		#region ""
		private void InitCommands()
		{
			SyncCheckedCommand = new DelegateCommand(SyncChecked_Executed);
            BatchNewTradeUnitCommand = new DelegateCommand(BatchNewTradeUnit_Executed);
			CloseTradeUnitCommand = new DelegateCommand<Object>(CloseTradeUnit_Executed);
			TaskSettingCommand = new DelegateCommand<Object>(TaskSetting_Executed);
			ArgOptCopyCommand = new DelegateCommand<Object>(ArgOptCopy_Executed);
			ApplyHistoryCommand = new DelegateCommand(ApplyHistory_Executed);
		}

		/// <summary>
		/// Unless FirstChecked consumes the call, the user must confirm. Any answer other than OK
		/// turns AutoSyncPosition back off.
		/// </summary>
		private void SyncChecked_Executed()
		{
			if (FirstChecked)
			{
				FirstChecked = false;
				return;
			}

			if (MessageBoxService.ShowMessage("需应用参数的单元启动了自动交易，且头寸监控启动了定时刷新与自动同步时，才有效，确认继续？", "确认", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
				TimeModel.AutoSyncPosition = false;
			return;
		}

		/// <summary>
		/// 批量新增交易单元
		/// </summary>
		private void BatchNewTradeUnit_Executed()
		{
		    // Candidates are units from the trade service that are not yet listed (matched by
		    // RefUnitID) and that have at least one formula whose tactic setting allows
		    // optimizing.
		    var unitTrees = m_tradeService.TradeUnits.Where(
		        c => TradeUnitTimeDatas.FindIndex(d => c.DataObject.RefUnitID.Equals(d.RefUnitID)) < 0
		             && c.DataObject.Formulars.Exists(e => e.TacticSetting.AvailabOptimizing) //含有策略的
		    ).ToList();
		    if (unitTrees.Count < 1)
		    {
                MessageBoxService.ShowMessage("没有可供添加的交易单元(需含有策略的单元才可添加)", "提示", MessageButton.OK, MessageIcon.Information);
                return;
		    }
		    var src = new List<TradeUnitIDNamePair>(unitTrees.Count);
		    foreach (var unit in unitTrees)
            {
                src.Add(new TradeUnitIDNamePair(unit.DataObject.ID, unit.DataObject.ShowName,String.Join(",",unit.DataObject.GetGoodsAndTerms()),false));
            }
         
		    var uc = new ApplyToTradeUnitsUC();
		    var viewModel = uc.ViewModel;
		    viewModel.Reset(src, false,EAddType.Cover);
		    // Opens the selection dialog prefilled with the candidates. Anything but OK aborts
		    // without changes.
		    var dr = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("批量应用", uc.Size, true));
		    if (dr != System.Windows.Forms.DialogResult.OK)
		        return;
		    var selectedUnits = new List<TradeUnitModel>();
		    // Maps each selected row back to its candidate by ID. Rows with no match are skipped.
		    foreach (var tradeunit in viewModel.TradeUnits)
            {
                if (!tradeunit.bSelected)
                    continue;
                var unit = unitTrees.FirstOrDefault(c => c.ID == tradeunit.nID);
                if ( unit != null )
                    selectedUnits.Add(unit.DataObject);
            }
		    if(selectedUnits.Count < 1)
		        return;
		    // The service builds time data for the chosen units, and each result is appended to
		    // the bound list.
		    var bList = m_service.AppendTimeDatas(TimeModel, selectedUnits);
		    foreach (var model in bList)
            {
                TradeUnitTimeDatas.Add(model);
            }
		}

		private void CloseTradeUnit_Executed(object obj)
		{
			// Expects the selected rows as a List<object>. An empty selection returns before
			// touching the service.
			var list = (obj as List<object>).Select(c => c as TradeUnitTimeData).ToList();
			if ( list.Count < 1 )
				return;
			// Entries are removed from the displayed list first. The service is then told to drop
			// them from TimeModel.
			foreach (var data in list)
				TradeUnitTimeDatas.Remove(data);
			m_service.RemoveTimeData(TimeModel, list);
		}

		private void TaskSetting_Executed(object obj)
		{
			var data = obj as TradeUnitTimeData;
            if (data == null)
            {
                MessageBoxService.ShowMessage("请选中操作的单元", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
			// Only entries whose last optimize layer has strategy argument settings can be
			// configured.
			var optLayer = data.OptimizeSetting.OptimizeLayers.LastOrDefault();
			if (optLayer == null || optLayer.StrategyArgSettings.Count < 1)
			{
                MessageBoxService.ShowMessage("请选择添加了交易公式的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
			}
			var optControl = new OptimizeSettingUC(false);
			var optViewModel = optControl.ViewModel;
			// The entry's OptimizeSetting is passed as both the first and second argument.
			optViewModel.Init(data.OptimizeSetting,data.OptimizeSetting,data.ReportCalcSetting, data.Formular,true);
			var option = new FormOptions(optViewModel.Title as string)
			{
				Owner = null,
				FormSize = optControl.Size,
				ShowDialog = true,
				ShowMaximizeBox = false,
				ShowMinimizeBox = false,
				ShowInTaskbar = false,
				NoResize = false,
				PressEscKeyToClose = true
			};
			ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(optControl, option);
            // Settings are stored through the service only when the dialog reports eOK.
            if (optViewModel.eOptimizeViewResult != EOptimizeViewResult.eOK)
	            return;
            m_service.SetArgOptSettings(data, optViewModel.OptimizeOptions, optViewModel.CalcSetting);
		}

		private void ArgOptCopy_Executed(object obj)
		{
			var currentTimeData = obj as TradeUnitTimeData;
			if (currentTimeData == null)
			{
				MessageBoxService.ShowMessage("请选中操作的单元", "提示", MessageButton.OK, MessageIcon.Information);
				return;
			}
			var optLayer = currentTimeData.OptimizeSetting.OptimizeLayers.LastOrDefault();
			if (optLayer == null || optLayer.StrategyArgSettings.Count < 1)
			{
				MessageBoxService.ShowMessage("请选择添加了交易公式的单元！", "提示", MessageButton.OK, MessageIcon.Information);
				return;
			}

			// Copy targets are the other entries, compared by reference, that have at least one
			// optimize layer. Each is paired with its setting and a label whose taskObj points
			// back to the entry.
			var infos = TradeUnitTimeDatas.Where(x => !ReferenceEquals(currentTimeData, x) && x.OptimizeSetting.OptimizeLayers.Count > 0)
						.Select(x => Tuple.Create(x.OptimizeSetting, new COptimizeRptArgsIDNamePair { strName = x.OptimizeSetting.ShowName, taskObj = x }))
						.ToArray();
			
			var copyVM = new ResearchUnitArgOptCopyViewModel(currentTimeData.Formular,
												currentTimeData.ReportCalcSetting,
												currentTimeData.OptimizeSetting,
												infos);
			var copyUC = new ResearchUnitArgOptCopyUC(copyVM);
			var option = new FormOptions("定时优化--优化参数复制")
			{
				Owner = null,
				FormSize = copyUC.Size,
				ShowDialog = true,
				ShowMaximizeBox = false,
				ShowMinimizeBox = false,
				ShowInTaskbar = false,
				NoResize = false,
				PressEscKeyToClose = true
			};
			var dr = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(copyUC, option);
			if (DialogResult.OK == dr)
			{
				foreach (var task in copyVM.SelectedTasks)
				{
					var data = task.taskObj as TradeUnitTimeData;
					if (data == null)
						continue;
					// Each target gets fresh settings built from its own current ones.
					// FillBackSetting then writes the copied values into them before the service
					// stores them.
					var optSetting = new COptimizeSetting(data.OptimizeSetting);
					var calcSetting = new ReportCalcSetting(data.ReportCalcSetting);

					copyVM.FillBackSetting(optSetting, calcSetting);

                    m_service.SetArgOptSettings(task.taskObj as TradeUnitTimeData, optSetting, calcSetting);
				}
			}
		}

		/// <summary>
		/// 查看优化应用历史记录
		/// </summary>
		private void ApplyHistory_Executed()
		{
			// Works on a snapshot of the list. Entries with a null Info or an empty history are
			// left out of the dictionary.
			var dataCol = TradeUnitTimeDatas.ToList();
			if (dataCol.Count < 1)
			{
                MessageBoxService.ShowMessage("无任务数据", "提示", MessageButton.OK, MessageIcon.Information);
                return;
			}

			//获取所有应用参数历史记录数据并过滤掉空的数据
			var allApplyHistory = new Dictionary<TradeUnitTimeData, List<TradeUnitTimeOptimizeApplyHistory>>();
			foreach (var timeData in dataCol)
			{
				var applyHistory = timeData.Info?.GetApplyHistorys();
				if (applyHistory != null && applyHistory.Count > 0)
					allApplyHistory.Add(timeData, applyHistory);
			}
			// The dialog opens only if at least one entry has apply records.
			if (allApplyHistory.Count < 1)
			{
				MessageBoxService.ShowMessage("无应用参数记录数据", "提示", MessageButton.OK, MessageIcon.Information);
				return;
			}

			var control = new TradeUnitTimeApplyHistoryUC();
			var viewModel = control.ControlModel;
			viewModel.Init(allApplyHistory);

			var option = new FormOptions(viewModel.FixedTitle)
			{
				Owner = null,
				FormSize = control.Size,
				ShowDialog = false,
				ShowMaximizeBox = true,
				ShowMinimizeBox = true,
				ShowInTaskbar = false,
				NoResize = false,
				PressEscKeyToClose = true
			};

			// ShowDialog is false and ShowUserControl is used, so the history window is shown
			// without waiting for it to close.
			ServiceLocator.Current.GetInstance<IModuleService>().ShowUserControl(control, option);
		}

		//---------------  
		public Object Title
		{
			// Fixed caption for the host window.
			get { return "策略交易之定时优化应用设定"; }
		}
		#endregion
	}
}
