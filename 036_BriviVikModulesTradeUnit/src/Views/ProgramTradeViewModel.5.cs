using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class ProgramTradeViewModel : BaseDocumentGangedViewModel
	{
		//	导出策略结果
		private void ExportUnitHisCapitals(string strFilePath, Dictionary<int, TradeUnitModel> ids)
		{
			string dir = Path.GetDirectoryName(strFilePath);
			string strFileName = Path.GetFileNameWithoutExtension(strFilePath);
			NativeUnitHisCapital[] uhclist = null;
			// Units are processed in key order, and uhclist[i] is taken to belong to idarr[i], so
			// the service must return the capital results in the same order as the ids it was
			// given.
			int[] idarr = ids.Keys.ToArray();
			m_ProgramTradeService.getUnitCapitals(idarr, ref uhclist);
			string strFullFileCapital = Path.Combine(dir, strFileName + "_资金数据.csv");
			FileCommon.FileIsExits(strFullFileCapital);
			try
			{
				List<string> excdetitle = new List<string>() {
            "分组" ,
            "单元名",
            "交易日期"  ,
            "初始资金"                ,
            "占用保证金"        ,
            "可用资金"            ,
            "平仓盈亏"        ,
            "浮动盈亏"        ,
            "总盈亏"                ,
            "动态权益"        ,
            "最大回撤"        ,
            "最大回撤比率"  ,
                   };

				// FileMode.Truncate throws if the file does not exist, so this relies on
				// FileIsExits just above having made sure the file is there. Any exception is
				// swallowed by the empty catch, and that export file is then skipped silently.
				FileStream fs1s = new FileStream(strFullFileCapital, FileMode.Truncate, FileAccess.Write, FileShare.Read);
				fs1s.SetLength(0);
				// Encoding.Default is the system ANSI code page, which lets spreadsheet tools on
				// the same machine read the Chinese headers without a byte order mark.
				StreamWriter sw1s = new StreamWriter(fs1s, Encoding.Default);
				sw1s.WriteLine(string.Join(",", excdetitle));
				for (int i = 0; i < idarr.Length; i++)
				{
					if (!ids.TryGetValue(idarr[i], out TradeUnitModel tsinfo)) continue;
					foreach (NativeDayCapital dc in uhclist[i].capitals)
					{
						// Values are written raw. A group or unit name that contains a comma will
						// shift every later column in that row.
						sw1s.WriteLine(string.Format("{0},{1}, {2}, {3},{4},{5},{6},{7},{8},{9},{10},{11}",
							tsinfo.GroupName, tsinfo.UnitName,
						dc.tradingDay, dc.initCapital, dc.usedMargin, dc.currentCapital, dc.netProfit, dc.positionProfit,
						dc.totalProfit, dc.currentEquity, dc.maxDrawDown, dc.maxDrawDownRatio));
					}
				}
				//关闭文书流 
				sw1s.Close();
				fs1s.Close();

			}
			catch
			{

			}


			string strFilePosition = Path.Combine(dir, strFileName + "_图层持仓.csv");
			FileCommon.FileIsExits(strFilePosition);
			try
			{
				List<string> excdetitleposition = new List<string>() {
						   
						   "分组" ,
						   "单元名",
						   "合约",
            "交易日期"  ,
            "多头持仓"                ,
            "空头持仓"        ,        

				   };
				FileStream fsposition = new FileStream(strFilePosition, FileMode.Truncate, FileAccess.Write, FileShare.Read);
				fsposition.SetLength(0);
				StreamWriter swposition = new StreamWriter(fsposition, Encoding.Default);
				swposition.WriteLine(string.Join(",", excdetitleposition));
				for (int i = 0; i < idarr.Length; i++)
				{
					if (!ids.TryGetValue(idarr[i], out TradeUnitModel tsinfo)) continue;
					NativeUnitHisCapital uhc = uhclist[i];

					// Units with no layer positions write no rows at all, not even an empty
					// placeholder row.
					if (uhc.layerPositions != null)
					{
						foreach (NativeLayerDayPosition ndc in uhc.layerPositions)
						{
							foreach (NativeDayPosition sdc in ndc.dayPositions)
							{
								swposition.WriteLine(string.Format("{0},{1},{2},{3}, {4},{5}",
								tsinfo.GroupName, tsinfo.UnitName, ndc.code, sdc.tradingDay, sdc.longPos, sdc.shortPos));
							}
						}
					}
				}

				//关闭文书流 
				swposition.Close();
				fsposition.Close();

			}
			catch
			{

			}

			string strFileSignal = Path.Combine(dir, strFileName + "_图层信号.csv");
			FileCommon.FileIsExits(strFileSignal);
			try
			{
				List<string> excdetitlesignal = new List<string>() {
						   
						   "分组" ,
						   "单元名",
						   "图层",
						   "合约",
            "时间"  ,
            "买卖方向"                ,
            "开平方向"        ,   
			"交易数量"           ,
			"价格"           ,
			"公式"           ,

				   };
				FileStream fssignal = new FileStream(strFileSignal, FileMode.Truncate, FileAccess.Write, FileShare.Read);
				fssignal.SetLength(0);
				StreamWriter swsignal = new StreamWriter(fssignal, Encoding.Default);
				swsignal.WriteLine(string.Join(",", excdetitlesignal));
				for (int i = 0; i < idarr.Length; i++)
				{
					if (!ids.TryGetValue(idarr[i], out TradeUnitModel tsinfo)) continue;
					NativeUnitHisCapital uhc = uhclist[i];
					// The layer column is the index of each signal list inside showSingals,
					// counting from 0. It goes up once per list, even when a list is empty, so the
					// numbers stay tied to the layer order.
					int layernum = 0;
					if (uhc.showSingals != null)
					{
						foreach (List<NativeShowSingal> ndc in uhc.showSingals)
						{
							foreach (NativeShowSingal sdc in ndc)
							{
								swsignal.WriteLine(string.Format("{0},{1},{2}, {3},{4},{5},{6},{7},{8},{9}",
								tsinfo.GroupName, tsinfo.UnitName, layernum, sdc.code, sdc.time, sdc.buyOrSell, sdc.entryOrExit, sdc.size, sdc.price, sdc.formula));
							}
							layernum++;
						}
					}
				}

				//关闭文书流 
				swsignal.Close();
				fssignal.Close();

			}
			catch
			{

			}

		}

		/// <summary>
		/// Opens the modal timer-setting dialog for TimeOptimizeModel. The workspace is marked
		/// changed after the dialog closes, whether or not anything was edited.
		/// </summary>
		private void TimerOptimizeTaskSetting_Executed()
		{
			TradeUnitTimeSettingUC timeTaskSettingUC = new TradeUnitTimeSettingUC();
			TradeUnitTimeSettingViewModel ttstVM = timeTaskSettingUC.ViewModel as TradeUnitTimeSettingViewModel;
			ttstVM.Init(m_ProgramTradeService, TimeOptimizeModel);

			IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
			moduleService.DialogUserControl(timeTaskSettingUC,
				new FormOptions(ttstVM.Title as string, timeTaskSettingUC.Size));

			WorkspaceIsChanged = true;
		}

		//新建定时优化任务
		private void AppendTimerOptimizeTask_Executed()
		{
			// Only units that have at least one formula allowing optimisation can be added to a
			// scheduled optimisation task.
			List<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel> opList = ReadSelectedTradeUnit(false).Where(
				c => c.Formulars.Exists(
						d => d.TacticSetting.AvailabOptimizing)).ToList();

			if (opList.Count < 1)
			{
				MessageBoxService.ShowMessage("请选择操作含策略的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
				return;
			}

			WorkspaceIsChanged = true;
			// An empty result means every selected unit is already in the task, so the "already
			// exists" message is shown.
			List<TradeUnitTimeData> newUnitList = m_TimeOptimizeService.AppendTimeDatas(TimeOptimizeModel, opList);
			if (newUnitList.Count < 1)
			{
				MessageBoxService.ShowMessage("该定时优化任务已存在！", "提示", MessageButton.OK, MessageIcon.Information);
				return;
			}

			MessageBoxService.ShowMessage("已新建定时优化任务！", "提示", MessageButton.OK, MessageIcon.Information);


		}

		//启动策略单元
		private void StartTradeUnit_Executed()
		{
			if (SelectedTradeUnits.Count == 0)
			{
				MessageBoxService.ShowMessage("请选择要启动的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
				return;
			}

			// The arguments passed to ReadSelectedTradeUnit here differ from those in the other
			// commands. The empty-list message in InternalStartTradeUnit suggests that units
			// already starting or started are left out.
			List<TradeUnitModel> listSelectedTradeUnit = ReadSelectedTradeUnit(true, false);

			InternalStartTradeUnit(listSelectedTradeUnit, true, out string msg);
		}

		//启动策略单元
		private void InternalStartTradeUnit(List<TradeUnitModel> listSelectedTradeUnit, bool bMsgPropt, out string msg)
		{
			msg = string.Empty;
			if (listSelectedTradeUnit.Count == 0)
			{
				msg = "请选择要启动的策略单元！正在启动的或已经启动的，需要重新启动，请先停止，再启动！";
				if (bMsgPropt)
				{
					MessageBoxService.ShowMessage(msg, "提示", MessageButton.OK, MessageIcon.Information);
				}
				return;
			}

			List<TradeUnitModel> opList = listSelectedTradeUnit.Where(c=>
				c.RunLock == false).ToList();
			// When every candidate is run-locked, a progress record with Total 0 is pushed so the
			// progress display can finish. This message box is shown even when bMsgPropt is false.
			if (opList.Count == 0)
			{
				TradeUnitProgressInfo info = new TradeUnitProgressInfo()
				{
					ProcName = "正在启动策略单元",
					Current = 0,
					Times = 1,
					Total = 0
				};
				
				PushProgressInfo(info);
				msg = "请选择要启动的策略单元！锁定运行的策略单元请先解锁！";
				MessageBoxService.ShowMessage(msg, "提示", MessageButton.OK, MessageIcon.Information);

				return;
			}

			// Starting runs on a worker thread, so the command returns at once. Any errors are
			// reported later through notifications or the log.
			Task.Run(() => { StartTradeUnits(opList, null, bMsgPropt); });
		}

		public void MobileStartTradeUnit(List<TradeUnitModel> tradeUnitModelList, out string msg)
		{
			List<TradeUnitModel> opList = tradeUnitModelList.Where(c=>
				c.Loaded && c.IsStatuWait).ToList();
			InternalStartTradeUnit(opList, false, out msg);
		}

		//启动策略单元
		private void StartTradeUnits(List<TradeUnitModel> units, List<TradeUnitModel> tradeunitlist, bool bMsgPropt)
		{
			// The wait and lock state is checked again here because it may have changed between
			// the selection and the time this runs on the background thread.
			List<TradeUnitModel> opList = units.Where(c=>
				c.IsStatuWait && !c.RunLock).ToList();

			// Tactics are reloaded before the units start, so each unit runs the latest compiled
			// version of its strategy.
			ReloadTactic(opList);
			TradeUnitProgressInfo info = new TradeUnitProgressInfo()
			{
				ProcName = "正在启动策略单元",
				Current = opList.Count,
				Times = 2,
				Total = opList.Count
			};

			// On the auto-trade path, auto trading is switched on for the list before the units
			// are started. Plain start calls pass null here and skip this step.
			if (tradeunitlist != null && tradeunitlist.Count > 0)
			{
				m_ProgramTradeService.StartAutoTrade(tradeunitlist, true);
			}
			foreach (TradeUnitModel item in opList)
			{
				string msg = m_ProgramTradeService.StartTradeUnit(item);

				info.Step();
				PushProgressInfo(info);

				if (!string.IsNullOrEmpty(msg))
				{
					if (bMsgPropt)
					{
						ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX,
							ENotifyMsgLevel.Prompt, msg);
					}
					else
					{
						Logger.Info("启动策略单元:" + item.ShowName + "出错, " + msg);
					}
				}
			}
		}

		private void ReloadTactic(List<TradeUnitModel> units)
		{
			TradeUnitProgressInfo info = new TradeUnitProgressInfo()
			{
				ProcName = "正在启动策略单元",
				Current = 0,
				Times = 2,
				Total = units.Count
			};

			var tacticMgrSvr = ServiceLocator.Current.GetInstance<ITacticManagerService>();
			// Keyed by strategy key with a custom comparer. Add throws if two compiled formulas
			// share the same key.
			Dictionary<CNativeStrategyKey, CFuncModel> htCompiledUserTactics = new Dictionary<CNativeStrategyKey, CFuncModel>(new CNativeStrategyKeyComparer());
			foreach (CFuncModel item in tacticMgrSvr.ReadAllFormulars())
			{
				if (item.IsCompile)
				{
					htCompiledUserTactics.Add(item.NativeStrategyKey, item);
				}
			}
			// With no compiled tactics, no unit is touched and no progress is pushed for this
			// phase.
			if (htCompiledUserTactics.Count < 1) return;

			// Units are handled in parallel, so CoverTradeFormular and PushProgressInfo must be
			// able to take calls from several threads, and info.Step is shared between them.
			Parallel.ForEach(units, (unitItem) =>
			{
				List<CTacticSetting> fml = new List<CTacticSetting>();
				foreach (TradeFormularModel item2 in unitItem.Formulars)
				{
					if (htCompiledUserTactics.ContainsKey(item2.TacticSetting.Master.NativeStrategyKey))
					{
						// A new setting is built from the compiled formula, and then any parameter
						// whose name matches exactly (case-sensitive) gets the unit's saved value.
						// Parameters the unit does not have keep their compiled defaults.
						CTacticSetting newTacticSetting = new CTacticSetting(
							htCompiledUserTactics[item2.TacticSetting.Master.NativeStrategyKey], true);
						//覆盖参数
						foreach (CTacticsParameter param in newTacticSetting.Parameters)
						{
							CTacticsParameter newParam = item2.TacticSetting.Parameters.Find(
								c => { return string.Compare(c.Name, param.Name) == 0; });
							if (newParam != null)
							{
								param.Value = newParam.Value;
							}
						}
						fml.Add(newTacticSetting);
					}
					else
					{
						// A formula that is not compiled keeps the unit's existing setting
						// unchanged.
						fml.Add(item2.TacticSetting);
					}
				}
				m_ProgramTradeService.CoverTradeFormular(unitItem, fml);

				info.Step();
				PushProgressInfo(info);
			});
		}

		//启动所有策略单元
		private void StartAllTradeUnit_Executed()
		{
			StartAllTradeUnit(true);
		}

		public void StartAllTradeUnit(bool showMsg)
		{
			List<TradeUnitModel> opList = TradeUnits.Where(c=>
				c.IsStatuWait && !c.DataObject.RunLock).Select(c=>
				c.DataObject).ToList();

			if (opList.Count == 0)
			{
				if (showMsg)
				{
					MessageBoxService.ShowMessage("没有需要启动的策略单元！锁定运行的策略单元请先解锁！", "提示", MessageButton.OK, MessageIcon.Information);
				}

				TradeUnitProgressInfo info = new TradeUnitProgressInfo()
				{
					ProcName = "正在启动策略单元",
					Current = 0,
					Times = 0,
					Total = 0
				};

				PushProgressInfo(info);

				return;
			}
			Task.Run(() => { StartTradeUnits(opList, null, showMsg); });
		}

		//停止策略单元
		private void StopTradeUnit_Executed()
		{
			// The query is deferred, so it is evaluated on the worker thread when the loop runs,
			// not at the moment of the click.
			IEnumerable<TradeUnitModel> opList = ReadSelectedTradeUnit(false).Where(c => !c.IsStatuWait);

			Task.Run(() =>
			{
				foreach (TradeUnitModel item in opList)
				{
					string msg = m_ProgramTradeService.StopTradeUnit(item);
					if (!string.IsNullOrEmpty(msg))
					{
						ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX,
							ENotifyMsgLevel.Prompt, msg);
					}
				}
			});
		}

		public void MobileStopTradeUnit(List<TradeUnitModel> tradeUnitModelList)
		{
			List<TradeUnitModel> opList = tradeUnitModelList.Where(c =>
			c.Loaded && !c.IsStatuWait).ToList();

			Task.Run(() =>
			{
				foreach (TradeUnitModel item in opList)
				{
					string msg = m_ProgramTradeService.StopTradeUnit(item);
					if (!string.IsNullOrEmpty(msg))
					{
						Logger.Error("移动端---停止策略单元:" + item.ShowName + " 出错， " + msg);
					}
				}
			});
		}

		//停止所有交易单元
		private void StopAllTradeUnit_Executed()
		{
			StopAllTradeUnit();
		}

		public void StopAllTradeUnit()
		{
			List<TradeUnitModel> opList = TradeUnits.Where(c =>
				!c.IsStatuWait).Select(d =>
				d.DataObject).ToList();

			// Unlike the stop of selected units, this runs synchronously on the calling thread.
			foreach (TradeUnitModel item in opList)
			{
				string msg = m_ProgramTradeService.StopTradeUnit(item);
				if (!string.IsNullOrEmpty(msg))
				{
					ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX,
						ENotifyMsgLevel.Prompt, msg);
				}
			}
		}

		private void StartAutoTrade_Executed()
		{
			List<TradeUnitModel> opList = ReadSelectedTradeUnit(false).Where(
				c =>
				 c.Loaded && !c.TradeLock && !c.IsStatuAuto && !c.IsStatuLoading).ToList();

			if (opList.Count == 0)
			{
				MessageBoxService.ShowMessage("请选择要启动自动交易的策略单元：锁定交易的策略单元请先解锁，加载中的单元请等待加载完成后再试！", "提示", MessageButton.OK, MessageIcon.Information);
				return;
			}
			// Only units that pass the account checks and the user confirmation are started. Their
			// auto trading is switched on inside StartTradeUnits.
			List<TradeUnitModel> p = StartAutoTrade(opList);
			if (p.Count > 0)
				StartTradeUnits(p, p, true);

		}

		public void MobileStartAutoTrade(List<TradeUnitModel> tradeUnitModelList)
		{
			List<TradeUnitModel> opList = tradeUnitModelList.Where(
				c =>
				 c.Loaded && !c.TradeLock && !c.IsStatuAuto && !c.IsStatuLoading).ToList();

			if (opList.Count == 0)
			{
				return;
			}
			List<TradeUnitModel> p = StartAutoTrade(opList, false);
			if (p.Count > 0)
				StartTradeUnits(p, p, false);
		}

		private List<TradeUnitModel> StartAutoTrade(List<TradeUnitModel> _OpList, bool bMsgPropt = true)
		{
			List<TradeUnitModel> tradableList = new List<TradeUnitModel>();
			List<CTradeUnitStrategyTradeSetting> settings = new List<CTradeUnitStrategyTradeSetting>();

			bool bChanged = false;
			foreach (TradeUnitModel item in _OpList)
			{
				bChanged = false;
				foreach (CTradeUnitAccountBinding accb in item.StrategyTradeSetting.AccountBindingList)
				{
					// A ticked binding with no account is unticked and saved. Because AccountID is
					// null here, the account code in the message is always empty.
					if (accb.Selected && accb.AccountID == null)
					{
						accb.Selected = false;
						bChanged = true;
						string msg = "账户" + accb.AccountID?.Code + "无权限，单元" + item.ShowName + "头寸管理中已取消勾选";

						if (bMsgPropt)
						{
							ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
								ENotifyMsgLevel.Prompt, msg);
						}
						else
						{
							Logger.Info(msg);
						}
						
					}
				}
				if (bChanged)
				{
					settings.Add(item.StrategyTradeSetting);
				}
			}

			if (settings.Count > 0)
			{
				m_ProgramTradeService.SetAccountSetting(settings);
			}

			// A Count is never negative, so this filter keeps every unit. The "no contract data"
			// reason below can therefore never be added.
			List<TradeUnitModel> opListGoodReady = _OpList.Where(c => c.Goods.Count >= 0).ToList();
			List<TradeUnitModel> opListTacticReady = opListGoodReady.Where(c =>
				c.Formulars.Exists(d => d.TacticSetting.AvailabTrading)).ToList();
			List<TradeUnitModel> opList = opListTacticReady;
			if (opList.Count > 0)
			{
				if (bMsgPropt)
				{
					if (!ServiceLocator.Current
						.GetInstance<IModuleService>()
						.ShowWarningOnStartAutoTradeView("自动交易", null))
					{
						// If the user declines the warning, nothing is started. The shortfall
						// message below is also skipped, because the method returns here.
						return tradableList;//只返回一个空的交易单元
					}
				}
				
				WorkspaceIsChanged = true;
				tradableList = opList;
			}

			// Each reason is added only when the matching filter removed units. The message says
			// "部分" (some) when at least one unit can still trade.
			if (tradableList.Count < _OpList.Count)
			{
				List<string> v = new List<string>();
				if (opListGoodReady.Count < _OpList.Count)
				{
					v.Add("未添加合约数据");
				}
				if (opListTacticReady.Count < opListGoodReady.Count)
				{
					v.Add("未加载交易策略");
				}
				if (tradableList.Count < opListTacticReady.Count)
				{
					v.Add("头寸设置中未勾选交易账户");
				}
				string strLog = "选择的"+ (tradableList.Count == 0 ? "" : "部分") +"策略单元" + string.Join("或", v) + "，不能启动自动交易！";
				if (bMsgPropt)
				{
					ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE,
						ENotifyMsgLevel.Prompt, strLog);
				}
				else
				{
					Logger.Info(strLog);
				}
				
			}

			return tradableList;
		}
	}
}
