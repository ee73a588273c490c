/*
 * Command handlers for a K-line chart view model. Each setting handler opens a dialog and returns
 * early on cancel. On OK it pauses with StartOrStop(false), copies the results into TradeModel,
 * pushes the same values to m_TradeSolutionService, restarts with StartOrStop(true) and marks the
 * workspace changed. Two handlers check algorithm-trading permission the same way: any selected
 * bound account whose logic_TradeEvent privilege is not enabled turns algorithm trading off for
 * the affected goods and raises a warning. CheckResetBindingAccount instead deselects accounts
 * lacking privileges and reports whether it changed anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Modules.Services;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Model.GoodsProperty;
using DalnoTia.Modules.Interfaces.TradeUnit;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.KChart.Views
{
    public partial class KChartGraphUserControlModel : BaseGangedViewModel, DevExpress.Mvvm.IDocumentContent, IKChartGraphInstance
    {
        /// <summary>
        /// 策略单元设置
        /// </summary>
        private void KLineBatchGoodsSetting_Executed()
        {
            this.CloseInsertGoodsTactic();

            // tsOldGoods keeps formula-sourced goods too. The two loops further down pair each
            // non-formula entry, in order, with the next entry of tsSetting, so they rely on that
            // count and order matching the user-sourced items the dialog returns.
            var tsOldGoods = this.TradeModel.ReadAllTradeGoods();
            KChartGoodsSettingUC uc = new KChartGoodsSettingUC();
            KChartGoodsSettingViewModel viewModel = uc.ViewModel;
            // The initial selection defaults to 0 when no K-line graph is current; otherwise it is
            // the Seq of the current graph.
            var iSelectIndex = 0;
            if (this.ViewAction.CurrentKLineGraph != null)
            {
                iSelectIndex = this.ViewAction.CurrentKLineGraph.Seq;
            }
            // Only the GoodsSetting of each goods goes to the dialog, together with the
            // program-level setting, which may still be null here.
            viewModel.Init(tsOldGoods.Select(c => { return c.GoodsSetting; }).ToList(), iSelectIndex, this.TradeModel.ProgramTradeSetting);

            IModuleService moduleService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>();
            moduleService.DialogUserControl(uc, new FormOptions("策略单元设置", uc.Size, true));

            // The result is read from the view model after DialogUserControl returns; on cancel
            // neither TradeModel nor WorkspaceIsChanged is touched.
            if (!viewModel.IsResultOK)
            {
                return;
            }

            this.WorkspaceIsChanged = true;

            // Only User-sourced items are kept, which is what lets the later loops skip Formular
            // goods while stepping through this list by index.
            List<GoodsSettingModel> tsSetting = viewModel.GoodsSettingListViewModel.GoodsItems.Where(c => { return c.Source == eTradeGoodsSource.User; }).ToList();
            if (tsSetting.Count > 0)
            {
                // Only the first user item's sample value is used; with no user items
                // OrgSampleCount keeps its previous value.
                this.OrgSampleCount = tsSetting[0].DataRangeSetting.SampleValue;
            }
            foreach (GoodsSettingModel gsItem in tsSetting)
            {
                // Converts each sample setting into its DataRange before the loops below compare
                // DataRange values against the current goods.
                gsItem.DataRangeSetting.SampleSettingToDataRange(true);
            }

            // From here every normal path ends in StartOrStop(true), both the early return for
            // changed goods and the end of the method.
            this.StartOrStop(false);
            // Ensures a target object exists for the CopyFrom calls below.
            if (this.TradeModel.ProgramTradeSetting == null)
                this.TradeModel.ProgramTradeSetting = new CProgramTradeSetting();

            //修改排除设置   单信号，订单确认，策略等弹出窗口，初始资金
            CProgramTradeSetting tsProgramTradeSetting = viewModel.ProgramTradeSetting;
            // Each program-level value is first written into TradeModel and then the TradeModel
            // value is sent to the service, so both hold the same setting.
            this.TradeModel.ProgramTradeSetting.IgnoreSetting.CopyFrom(tsProgramTradeSetting.IgnoreSetting);
            this.m_TradeSolutionService.SetIgnoreSingle(this.TradeModel.ProgramTradeSetting.IgnoreSetting);

            this.TradeModel.ProgramTradeSetting.ExSetting.OrderUserConfirm = tsProgramTradeSetting.ExSetting.OrderUserConfirm;
            this.m_TradeSolutionService.SetOrderConfirm(this.TradeModel.ProgramTradeSetting.ExSetting.OrderUserConfirm);

            this.TradeModel.ProgramTradeSetting.ExSetting.StrategyShowDialog = tsProgramTradeSetting.ExSetting.StrategyShowDialog;
            this.m_TradeSolutionService.SetStrategyShowDialog(this.TradeModel.ProgramTradeSetting.ExSetting.StrategyShowDialog);

            this.TradeModel.ProgramTradeSetting.UnitSetting.CopyFrom(tsProgramTradeSetting.UnitSetting);
            // UnitSetting also refreshes TacticTradeSetting, and it is TacticTradeSetting, not
            // UnitSetting, that the service receives.
            this.TradeModel.TacticTradeSetting.Update(tsProgramTradeSetting.UnitSetting);
            this.m_TradeSolutionService.SetChartTradeSetting(this.TradeModel.TacticTradeSetting);

            // Only goods whose dialog settings have algorithm trading switched on take part in the
            // permission check.
            List<GoodsSettingModel> algorithmSetting = tsSetting.Where(c => { return c.AlgoTradeSetting.EnableAlgo; }).ToList();
            if (algorithmSetting.Count > 0)
            {
                List<string> bindAccounts = new List<string>();
                foreach (CTradeUnitAccountBinding accountBinding in this.TradeModel.StrategyTradeSetting.AccountBindingList)
                {
                    // An account is skipped when it is unselected, has no AccountID, or the
                    // privilege query reports logic_TradeEvent enabled, so only selected accounts
                    // lacking the privilege are collected. Example: A selected and privileged, B
                    // selected without privilege, C unselected gives bindAccounts = [B's Desc].
                    if ((!accountBinding.Selected)
                        || (accountBinding.AccountID == null)
                        || (AuthenService.Instance.QryTradeAccountPrivilege(accountBinding.AccountID.Code, (int)accountBinding.AccountID.BrokeID.ID, torsafen.NativePrivilegeType.logic_TradeEvent, false).Enable))
                    {
                        continue;
                    }
                    // Descriptions are de-duplicated with a culture-sensitive string.Compare, so
                    // two bindings to the same account are listed once.
                    var hadAccount = bindAccounts.Exists(c => { return string.Compare(c, accountBinding.AccountID.Desc) == 0; });
                    if (!hadAccount)
                    {
                        bindAccounts.Add(accountBinding.AccountID.Desc);
                    }
                }
                // enableAlgo is true only when no offending account was found; a single one turns
                // algorithm trading off for every item in algorithmSetting.
                var enableAlgo = !(bindAccounts.Count > 0);
                //算法交易账户验证没有通过，使用之前配置的算法模板设置(不进行修改)
                CAlgorithmTradeTemplate algoTemplate = null;
                foreach (GoodsSettingModel gsItem in algorithmSetting)
                {
                    gsItem.AlgoTradeSetting.EnableAlgo = enableAlgo;
                    // Only items still enabled and not yet initialised get the default template;
                    // already initialised items keep their own template.
                    if ((gsItem.AlgoTradeSetting.EnableAlgo) && (!gsItem.AlgoTradeSetting.HaveInited))
                    {
                        // The default template is fetched lazily, at most once per call, and
                        // shared by all items that need it.
                        if (algoTemplate == null)
                        {
                            algoTemplate = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Sys.ISysSettingService>().SystemSetting.AlgoCenterSetting.GetDefaultTemplateSetting().AlgorithmTradeTemplate;
                        }
                        gsItem.AlgoTradeSetting.UpdateTemplateSetting(algoTemplate);
                    }
                }
                if (!enableAlgo)
                {
                    // The warning names the task and lists the offending account descriptions
                    // joined with commas.
                    ClientMessage.ShowMessage("无算法交易权限", torsafen.ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, torsafen.ENotifyMsgLevel.Warning, string.Format("K线{0}绑定的交易账户:{1} 没有算法交易权限，启动失败!", this.GetOptimizeTaskName(), string.Join(",", bindAccounts)));
                }
            }

            //修改品种设置   
            if (viewModel.GoodsSettingListViewModel.GoodsChanged)
            {
                // When the goods list itself changed, display layers are saved from all dialog
                // items and CoverGoods rebuilds the goods from tsSetting; the per-goods loops
                // below are skipped and the restart happens here.
                this.TradeModel.SaveDisplayFormularLayers(viewModel.GoodsSettingListViewModel.GoodsItems.ToList());
                // A non-empty message returned by CoverGoods is shown to the user; an empty one
                // means nothing to report.
                string tsMessage = this.CoverGoods(tsOldGoods, tsSetting, false);
                if (!string.IsNullOrEmpty(tsMessage))
                {
                    this.ShowMessage(tsMessage);
                }
                this.StartOrStop(true);
                return;
            }

            // First pass: iSettingIndex advances only on non-formula goods, copying mapping,
            // delegate, aim and algorithm settings into the existing goods objects.
            int iSettingIndex = 0;
            foreach (var goods in tsOldGoods)
            {
                if (goods.Source == eTradeGoodsSource.Formular)
                {
                    continue;
                }
                GoodsSettingModel tsSet = tsSetting[iSettingIndex++];
                goods.GoodsSetting.MappingSetting.CopyFrom(tsSet.MappingSetting);
                goods.GoodsSetting.DelegateSetting.CopyFrom(tsSet.DelegateSetting);
                goods.GoodsSetting.AimSetting.CopyFrom(tsSet.AimSetting);
                // The second argument of this CopyFrom is true here, whereas the batch handler
                // passes false.
                goods.GoodsSetting.AlgoTradeSetting.CopyFrom(tsSet.AlgoTradeSetting, true);
            }

            // These run after the first pass so the core receives every goods' updated algorithm,
            // mapping and delegate settings together.
            this.SetAlgoSettingsToCore();
            this.SetLayerMappingsToCore();
            this.SetDelegatesToCore();


            // Second pass restarts the index and repeats the same pairing for chart-related
            // settings.
            iSettingIndex = 0;
            foreach (var goods in tsOldGoods)
            {
                if (goods.Source == eTradeGoodsSource.Formular)
                {
                    continue;
                }
                GoodsSettingModel tsSet = tsSetting[iSettingIndex++];
                goods.GoodsSetting.GoodsLineSetting.CopyFrom(tsSet.GoodsLineSetting);

                //修改更改周期、交易范围、复权设值
                if (goods.GoodsSetting.DataRangeSetting.DataRange.CheckChangeExceptGoods(tsSet.DataRangeSetting.DataRange)  //非品种变化
                    || goods.GoodsSetting.KChartGoodsDataSetting.CheckChange(tsSet.KChartGoodsDataSetting))
                {
                    this.ChangeInstrument(goods.ID, tsSet.DataRangeSetting, tsSet.KChartGoodsDataSetting);
                }
                else
                {
                    // Without such a change only the term check status of
                    // ViewAction.CurrentKLineGraph is refreshed.
                    RefreshTermCheckStatus(ViewAction.CurrentKLineGraph);
                }
                // The trade setting and line style are applied to every non-formula goods whether
                // or not they changed.
                this.ChangeInstrumentTradeSetting(goods.ID, tsSet.TradeSetting);

                this.ViewAction.SetKLineStyle(goods.ID, tsSet.GoodsLineSetting);
            }

            this.StartOrStop(true);
        }

        /// <summary>
        /// 批量设置
        /// </summary>
        private void BatchSetting_Executed()
        {
            // When EnableBatchGoodsSetting is set this handler does nothing.
            if (EnableBatchGoodsSetting)
            { return; }

            this.CloseInsertGoodsTactic();
            // Two guards share one message: no current graph, or no goods at all.
            if (this.ViewAction.CurrentKLineGraph == null)
            {
                this.ShowMessage("请选择操作的商品！");
                return;
            }

            var lsOldGoods = this.TradeModel.ReadAllTradeGoods();
            if (lsOldGoods.Count < 1)
            {
                this.ShowMessage("请选择操作的商品！");
                return;
            }
            // The dialog is seeded from the goods of the currently selected graph; its
            // AlgoTradeSetting is later copied to every goods.
            int gID = this.ViewAction.CurrentKLineGraph.LayerId;
            var goodsSetting = this.TradeModel.ReadTradeGoods(gID).GoodsSetting;
            CProgramTradeSetting programSetting = this.TradeModel.ProgramTradeSetting;
            // Refreshes UnitSetting from TacticTradeSetting so the dialog starts from the current
            // capital settings.
            programSetting.UnitSetting.Update(this.TradeModel.TacticTradeSetting);

            //打开批量设置对话框
            IModuleService moduleService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>();
            EnableBatchSettingModel enableModel = null;
            GoodsSettingModel batchGoodsSetting = null;
            CProgramTradeSetting batchProgramSetting = null;
            // Both dialog paths fill the same three results: which parts are enabled, the goods
            // settings and the program settings.
            if (BriviVik.Common.AppHelper.IsQuasaTec)
            {
                //quasatec使用此弹窗
                moduleService.ShowBatchSetting("K线--批量设置", goodsSetting, programSetting, (enables, settings, unittradesettings) =>
                {
                    // If this callback never runs, enableModel stays null and the check below
                    // treats that as a cancel.
                    enableModel = enables;
                    batchGoodsSetting = settings;
                    batchProgramSetting = unittradesettings;
                    // The callback clears WorkspaceIsChanged; it is set back to true near the end
                    // of the method once settings are applied.
                    this.WorkspaceIsChanged = false;
                });
                if (enableModel == null)
                {
                    return;
                }
            }
            else
            {
                BatchSettingUC uc = new BatchSettingUC();
                BatchSettingViewModel viewModel = uc.ViewModel;
                viewModel.Init(goodsSetting, programSetting);
                //设置更新算法模板
                viewModel.AlgoSettingAction = () =>
                {
                    // When the dialog invokes this action, the dialog's template is applied to
                    // every goods, formula-sourced ones included, and the whole list is sent to
                    // the service.
                    foreach (var goodsTradeSetting in lsOldGoods)
                    {
                        goodsTradeSetting.GoodsSetting.AlgoTradeSetting.UpdateTemplateSetting(viewModel.AlgoSetting.Template);
                    }
                    this.m_TradeSolutionService.SetAlgoSetting(lsOldGoods);
                };
                FormOptions options = new FormOptions("K线--批量设置") { Owner = null, FormSize = uc.Size, ShowDialog = true, ShowMaximizeBox = false, ShowMinimizeBox = false, ShowInTaskbar = false, NoResize = true, PressEscKeyToClose = true };
                // Any result other than OK returns before anything is changed.
                if (moduleService.DialogUserControl(uc, options) != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                if (viewModel.EnableBatchSettingModel.EnableTerm) { viewModel.DataRangeSetting.DataRange.CheckResetNValue(); }
                //如果需要 应用交易区间
                if (viewModel.EnableBatchSettingModel.EnableRange)
                {
                    // Converts the sample range into DataRange only when the range part is
                    // enabled, so a disabled range keeps its current values.
                    viewModel.DataRangeSetting.SampleSettingToDataRange(true);
                }
                enableModel = viewModel.EnableBatchSettingModel;
                batchGoodsSetting = viewModel.GetGoodsSettingModel();
                batchProgramSetting = viewModel.ProgramTradeSetting;
            }

            // Paused before applying; resumed further down after all goods and service updates.
            this.StartOrStop(false);

            //应用到程序级别的－控制忽略单信号、交易确认（弹窗）
            if (enableModel.EnableIgnore)
            {
                //排除单信号下单
                this.TradeModel.ProgramTradeSetting.IgnoreSetting.CopyFrom(batchProgramSetting.IgnoreSetting);
                // Each program-level part is applied only when its flag in enableModel is set, and
                // the TradeModel value is what reaches the service.
                this.m_TradeSolutionService.SetIgnoreSingle(this.TradeModel.ProgramTradeSetting.IgnoreSetting);
            }
            if (enableModel.EnableConfirm)
            {//订单确认

                this.TradeModel.ProgramTradeSetting.ExSetting.OrderUserConfirm = batchProgramSetting.ExSetting.OrderUserConfirm;
                this.m_TradeSolutionService.SetOrderConfirm(this.TradeModel.ProgramTradeSetting.ExSetting.OrderUserConfirm);
            }
            if (enableModel.EnableStrategyShowDialog)
            {//策略弹出窗口
                this.TradeModel.ProgramTradeSetting.ExSetting.StrategyShowDialog = batchProgramSetting.ExSetting.StrategyShowDialog;
                this.m_TradeSolutionService.SetStrategyShowDialog(this.TradeModel.ProgramTradeSetting.ExSetting.StrategyShowDialog);
            }
            if (enableModel.EnableInitCapital)
            {//初始资金
                this.TradeModel.ProgramTradeSetting.UnitSetting.CopyFrom(batchProgramSetting.UnitSetting);
                this.TradeModel.TacticTradeSetting.Update(batchProgramSetting.UnitSetting);
                // As in the unit-settings handler, the service receives TacticTradeSetting after
                // it has been updated from the batch UnitSetting.
                this.m_TradeSolutionService.SetChartTradeSetting(this.TradeModel.TacticTradeSetting);
            }

            //检查绑定账户选是否允许启动算法交易
            List<string> bindAccounts = new List<string>();
            // The account check runs only when the batch enables the algorithm part and the
            // selected goods has algorithm trading on; otherwise bindAccounts stays empty and
            // enableAlgo ends up true.
            if (enableModel.EnableAlgo && goodsSetting.AlgoTradeSetting.EnableAlgo)
            {

                foreach (CTradeUnitAccountBinding accountBinding in this.TradeModel.StrategyTradeSetting.AccountBindingList)
                {
                    if ((!accountBinding.Selected)
                        || (accountBinding.AccountID == null)
                        || (AuthenService.Instance.QryTradeAccountPrivilege(accountBinding.AccountID.Code, (int)accountBinding.AccountID.BrokeID.ID, torsafen.NativePrivilegeType.logic_TradeEvent, false).Enable))
                    {
                        continue;
                    }
                    var hadAccount = bindAccounts.Exists(c => { return string.Compare(c, accountBinding.AccountID.Desc) == 0; });
                    if (!hadAccount)
                    {
                        bindAccounts.Add(accountBinding.AccountID.Desc);
                    }
                }
            }

            // A single selected account without the logic_TradeEvent privilege makes this false
            // for every goods below.
            var enableAlgo = !(bindAccounts.Count > 0);
            CAlgorithmTradeTemplate algoTemplate = null;
            foreach (var goods in lsOldGoods)
            {
                // Formula-sourced goods receive only the algorithm part; every other part below
                // requires a non-formula goods.
                var isSource = (goods.Source == eTradeGoodsSource.Formular);
                //数据范围
                if ((!isSource) && (enableModel.EnableTerm || enableModel.EnableRange || enableModel.EnableFormerRights || enableModel.EnableKChartData || enableModel.EnableCCSetting || enableModel.EnableKCutSetting))
                {
                    // Works on copies of the current settings so fields not selected in the batch
                    // keep their values, and ChangeInstrument is called at most once per goods.
                    // Example: only EnableTerm set copies just the term fields, and kGoodsSetting
                    // stays an unchanged copy.
                    DataRangeSetting dataRange = new DataRangeSetting(goods.GoodsSetting.DataRangeSetting);
                    if (enableModel.EnableTerm)
                    {
                        //范围周期
                        dataRange.DataRange.CopyFrom(batchGoodsSetting.DataRangeSetting.DataRange, EDataRangeCopyFlag.Term);
                    }
                    if (enableModel.EnableRange)
                    {
                        //范围
                        dataRange.DataRange.CopyFrom(batchGoodsSetting.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range);
                        // After range fields are copied, the sample setting is rebuilt from the
                        // data range, the reverse of the conversion done after the dialog.
                        dataRange.SampleSettingFromDataRange();
                    }

                    KChartGoodsDataSetting kGoodsSetting = new KChartGoodsDataSetting(goods.GoodsSetting.KChartGoodsDataSetting);
                    if (enableModel.EnableFormerRights)
                    {
                        //历史股本
                        kGoodsSetting.FormerRights = batchGoodsSetting.KChartGoodsDataSetting.FormerRights;
                    }
                    if (enableModel.EnableKChartData)
                    {
                        //数据范围
                        kGoodsSetting.eKChartDataRange = batchGoodsSetting.KChartGoodsDataSetting.eKChartDataRange;
                    }
                    if (enableModel.EnableCCSetting)
                    {
                        //总量设置
                        kGoodsSetting.EnableCC = batchGoodsSetting.KChartGoodsDataSetting.EnableCC;
                    }
                    if (enableModel.EnableKCutSetting)
                    {
                        //除息设置
                        kGoodsSetting.CopyKCutSetting(batchGoodsSetting.KChartGoodsDataSetting);
                    }

                    this.ChangeInstrument(goods.ID, dataRange, kGoodsSetting);
                }

                if ((!isSource)
                    && (enableModel.EnablePercent || enableModel.EnableService || enableModel.EnableSlipPoint))
                {
                    // The three flags tell CopyFrom which trade parts to take from the batch; the
                    // rest come from the goods' current trade setting.
                    GoodsTradeSetting goodTradeSet = new GoodsTradeSetting(goods.GoodsSetting.TradeSetting);
                    goodTradeSet.CopyFrom(batchGoodsSetting.TradeSetting,
                            enableModel.EnablePercent,
                            enableModel.EnableService,
                            enableModel.EnableSlipPoint);

                    this.ChangeInstrumentTradeSetting(goods.ID, goodTradeSet);
                }
                if ((!isSource) && enableModel.EnableMapping)
                {
                    goods.GoodsSetting.MappingSetting.CopyFrom(batchGoodsSetting.MappingSetting);
                }
                if ((!isSource) && enableModel.EnableDelegate)
                {
                    goods.GoodsSetting.DelegateSetting.CopyFrom(batchGoodsSetting.DelegateSetting);
                }
                if ((!isSource) && enableModel.EnableAim)
                {
                    goods.GoodsSetting.AimSetting.CopyFrom(batchGoodsSetting.AimSetting);
                }

                if (enableModel.EnableAlgo)
                {
                    // Algorithm settings come from the selected graph's goods, not from the batch
                    // result, with CopyFrom's second argument false.
                    goods.GoodsSetting.AlgoTradeSetting.CopyFrom(goodsSetting.AlgoTradeSetting, false);
                    // EnableAlgo is the batch choice ANDed with the permission result, so a failed
                    // check switches it off for all goods.
                    goods.GoodsSetting.AlgoTradeSetting.EnableAlgo = enableAlgo && batchGoodsSetting.AlgoTradeSetting.EnableAlgo;
                    //算法交易账户验证没有通过，使用之前配置的算法模板设置(不进行修改)
                    if ((goods.GoodsSetting.AlgoTradeSetting.EnableAlgo) && (!goods.GoodsSetting.AlgoTradeSetting.HaveInited))
                    {
                        if (algoTemplate == null)
                        {
                            algoTemplate = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Sys.ISysSettingService>().SystemSetting.AlgoCenterSetting.GetDefaultTemplateSetting().AlgorithmTradeTemplate;
                        }
                        goods.GoodsSetting.AlgoTradeSetting.UpdateTemplateSetting(algoTemplate);
                    }
                }
            }
            // The service gets the whole goods list once per enabled part, after the loop has
            // updated every goods.
            if (enableModel.EnableMapping)
            {
                this.m_TradeSolutionService.SetLayerMapping(lsOldGoods);
            }
            if (enableModel.EnableDelegate)
            {
                this.m_TradeSolutionService.SetDelegateSetting(lsOldGoods);
            }
            if (enableModel.EnableAlgo)
            {
                this.m_TradeSolutionService.SetAlgoSetting(lsOldGoods);
            }

            this.StartOrStop(true);

            // Set after the restart; on the callback path this overrides the false written inside
            // the callback.
            this.WorkspaceIsChanged = true;

            if (!enableAlgo)
            {
                // The warning is raised only when at least one offending account was collected,
                // which needs both algorithm flags on.
                ClientMessage.ShowMessage("无算法交易权限", torsafen.ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, torsafen.ENotifyMsgLevel.Warning, string.Format("K线{0}绑定的交易账户:{1} 没有算法交易权限，启动失败!", this.GetOptimizeTaskName(), string.Join(",", bindAccounts)));
            }
        }

        /// <summary>
        /// 公式设置
        /// </summary>
        private void KLineTacticsSetting_Executed()
        {
            this.CloseInsertGoodsTactic();
            // The dialog is created read-only when IsUICanModify reports that the module import
            // setting does not allow changes.
            StrategySettingUC uc = new StrategySettingUC(!BriviVik.Modules.Model.ModuleItem.IsUICanModify(this.ModuleImportSetting));
            StrategySettingViewModel viewModel = uc.ViewModel;
            var olFormular = this.TradeModel.ReadAllFormular();
            // The view is updated with the current formula list before the dialog is set up.
            this.ViewAction.UpdateStrategySetting(olFormular);
            // curFormular is null when no indicator graph is current or there are no formulas;
            // otherwise it is looked up by the indicator's code.
            var curFormular = (this.ViewAction.CurrentIndicatorGraph == null || olFormular.Count < 1) ? null : this.TradeModel.ReadTradeFormular(this.ViewAction.CurrentIndicatorGraph.Indicatorinfo.Code);
            var olGoods = this.TradeModel.ReadAllTradeGoods();
            viewModel.Reset(olFormular, curFormular, olGoods, this.TradeModel.TacticTradeSetting,
                (tradeSetting) =>
                {
                    // Trade settings reported by the dialog are forwarded to SetChartTradeSetting
                    // through this callback.
                    SetChartTradeSetting(tradeSetting);
                },
                this.m_TradeSolutionService.TradeSolution, false);
            IModuleService moduleService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>();
            moduleService.DialogUserControl(uc, new FormOptions("公式应用设置", uc.Size, true) { NoResize = false, MininumSize = uc.Size, ShowMaximizeBox = true });
            // SetCrossLock runs whether the dialog was accepted or cancelled.
            this.ViewAction.SetCrossLock();

            if (!viewModel.IsResultOK)
            {
                return;
            }

            this.WorkspaceIsChanged = true;

            Logger.Info(string.Format("K线:{0} 公式重设! SolutionID:{1}", this.Title, this.TradeModel.SolutionID));
            // Numeric parameters are reset before the tactics are read from the dialog.
            viewModel.ResetNumricParams();

            var tacticList = new List<ZenleTec.Modules.Entities.Tactic.CTacticSetting>();
            foreach (var tactic in viewModel.Tactics)
            {
                tacticList.Add(tactic);
            }

            //移除现有策略
            this.ClearStrategyes(false);
            this.InsertStrategyes(tacticList);

            //公式参数优化
            if (viewModel.NextActionAfterClose == StrategySettingViewModel.ENextActionAfterClose.ParamOptimize)
            {
                this.ParamOptimize_Executed();
            }
            else if (viewModel.NextActionAfterClose == StrategySettingViewModel.ENextActionAfterClose.ProfitRpt)
            {
                //收益评估
                this.ProfitTest_Executed();
            }
        }
        /// <summary>
        /// 参数动态修改
        /// </summary>
        private void ParamDynamicChange_Executed()
        {
            var olFormular = this.TradeModel.ReadAllFormular();
            // Nothing can be edited when there are no formulas or none of them has parameters.
            if (olFormular.Count < 1 || !olFormular.Exists(c => { return c.TacticSetting.Parameters.Count > 0; }))
            {
                ShowMessage(@"没有可以修改的公式参数！");
                return;
            }
            //打开参数设置窗口
            IModuleService moduleService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>();
            // A null result means the dialog was cancelled.
            List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> modifyResult = moduleService.ShowTacticParamSettingUC(null, @"参数动态修改 - 运行中动态修改参数，不重新运行", olFormular.Select(c =>
                {
                    return c.TacticSetting;
                }).ToList(), false);
            if (modifyResult == null)
            {
                return;
            }
            #region 参数修改后，动态改变公式重新应用
            try
            {
                ISysGeneralEventService generalEvent = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ISysGeneralEventService>();
                foreach (var signal in modifyResult)
                {
                    // Signals without parameters are skipped, since there is nothing to publish
                    // for them.
                    if (signal.Parameters.Count < 1)
                    {
                        continue;
                    }
                    // A change event is published only when a create source is found for the
                    // strategy code, sending parameters as a name-to-value dictionary; the running
                    // strategy is not restarted.
                    string createSource = TradeSolutionService.TradeSolution.GetCreateSource(signal.StrategyCode);
                    if (!string.IsNullOrEmpty(createSource))
                    {

                        // Any exception, including one from ToDictionary on duplicate parameter
                        // names, ends the loop and is discarded by the empty catch, so later
                        // signals are not published.
                        generalEvent.publishParamChangeEvent(createSource, signal.Parameters.ToDictionary(c => { return c.Name; }, d => { return d.Value; }));
                        this.WorkspaceIsChanged = true;
                    }
                }
            }
            catch
            { }
            #endregion
        }


        /// <summary>
        /// 使用证券或指数品种K线
        /// </summary>
        private void InsertGoods_Executed()
        {
            // The three insert handlers each call CloseInsertGoodsTactic before delegating to the
            // matching add method.
            this.CloseInsertGoodsTactic();
            this.AddGoods();
        }

        /// <summary>
        /// 插入公式
        /// </summary>
        private void InsertTatics_Executed()
        {
            this.CloseInsertGoodsTactic();
            this.AddTactic();
        }

        /// <summary>
        /// 插入公式及品种
        /// </summary>
        private void InsertTaticsAndGoods_Executed()
        {
            this.CloseInsertGoodsTactic();
            this.AddTacticAndGoods();
        }

        /// <summary>
        /// 打开账户管理
        /// </summary>
        public void ShowAccountManager()
        {
            // The account manager receives a one-item list holding this chart's strategy trade
            // setting.
            List<CTradeUnitStrategyTradeSetting> lsGoodsSetting = new List<CTradeUnitStrategyTradeSetting>();
            lsGoodsSetting.Add(this.TradeModel.StrategyTradeSetting);

            IModuleService moduleService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>();
            moduleService.ShowAccountManager(string.Empty, lsGoodsSetting, this.ModuleImportSetting, (dCapital, lsSettings) =>
            {
                // Equity is set from the returned capital and the base rate reset to 1 before the
                // binding list is cleared and rebuilt.
                this.TradeModel.StrategyTradeSetting.BaseAccountSetting.Equity = dCapital;
                this.TradeModel.StrategyTradeSetting.BaseAccountSetting.Rate = 1;

                this.TradeModel.StrategyTradeSetting.AccountBindingList.Clear();
                // With a null or empty result no bindings remain, and the service and
                // WorkspaceIsChanged are not updated.
                if (lsSettings == null || lsSettings.Count < 1)
                {
                    return;
                }
                foreach (CTradeUnitAccountRateSetting setting in lsSettings)
                {
                    // The base account entry only supplies the base rate; every other entry
                    // becomes a binding carrying its Selected and Rate.
                    if (setting.bBaseAccount)
                    {
                        this.TradeModel.StrategyTradeSetting.BaseAccountSetting.Rate = setting.Rate;
                    }
                    else
                    {
                        CTradeUnitAccountBinding binding = new CTradeUnitAccountBinding(setting.AccountID) { Selected = setting.Selected, Rate = setting.Rate };
                        this.TradeModel.StrategyTradeSetting.AccountBindingList.Add(binding);
                    }
                }

                // The rebuilt bindings go to the service, followed by the algorithm settings of
                // all goods.
                this.m_TradeSolutionService.SetTradeAccountBinding(this.TradeModel.StrategyTradeSetting.AccountBindingList);

                var lsAlgorithmSetting = this.TradeModel.ReadAllTradeGoods();
                this.m_TradeSolutionService.SetAlgoSetting(lsAlgorithmSetting);

                this.WorkspaceIsChanged = true;
            });
        }

        /// <summary>
        /// 检查算法交易账户绑定权限
        /// </summary>
        private bool CheckResetBindingAccount()
        {
            bool bRet = false;
            // logic_TradeEvent is required only when at least one goods has algorithm trading
            // enabled.
            bool isAlogEnable = TradeModel.ReadAllTradeGoods().Exists(c => { return c.GoodsSetting.AlgoTradeSetting.EnableAlgo; });
            foreach (CTradeUnitAccountBinding accountBinding in this.TradeModel.StrategyTradeSetting.AccountBindingList)
            {
                if (!accountBinding.Selected)
                {
                    continue;
                }
                // A selected account is deselected when it has no AccountID or
                // IsTradeAccountEnableAuto rejects incre_operatorTradeTask. When algorithm trading
                // is on it is also deselected if logic_TradeEvent is rejected. Example: with
                // algorithm trading on, an account allowed the first privilege but not the second
                // is deselected.
                if ((accountBinding.AccountID == null)
                    || (!BriviVik.Modules.Model.ModuleItem.IsTradeAccountEnableAuto(ModuleImportSetting, accountBinding.AccountID.Code, accountBinding.AccountID.BrokeID.ID, torsafen.NativePrivilegeType.incre_operatorTradeTask))
                    || ((isAlogEnable) && (!BriviVik.Modules.Model.ModuleItem.IsTradeAccountEnableAuto(ModuleImportSetting, accountBinding.AccountID.Code, accountBinding.AccountID.BrokeID.ID, torsafen.NativePrivilegeType.logic_TradeEvent))))
                {
                    accountBinding.Selected = false;
                    bRet = true;
                }
            }
            // Bindings are pushed to the service only when at least one account was deselected,
            // and the returned flag reports exactly that.
            if (bRet)
            {
                this.m_TradeSolutionService.SetTradeAccountBinding(this.TradeModel.StrategyTradeSetting.AccountBindingList);
            }

            return bRet;
        }
    }

}
