using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Tactic;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class PatternTradeViewModel : BaseDocumentGangedViewModel
    {
        private void OpenSummaryRpt_Executed()
        {
        }

        private void TimerOptimizeTaskSetting_Executed()
        {
            ShowTimerOptimizeTaskSetting();
        }

        private void ShowTimerOptimizeTaskSetting()
        {
        }

        private void AppendTimerOptimizeTask_Executed()
        {
        }

        private bool CheckExistsTacticInTradeUnit(PatternUnitModel item, List<string> tacticCodes)
        {
            // A unit that is not loaded never counts as holding a tactic, whatever its Formulars
            // list holds.
            if (!item.Loaded) return false;
            //检查是否含有策略
            foreach (TradeFormularModel formularModelItem in item.Formulars)
            {
                if (tacticCodes.Exists(c => c.Equals(formularModelItem.Code)))
                {
                    return true;
                }
            }

            return false;
        }

        private void HandleAskLoadedTactics(object sender, AskLoadedTacticEventArgs arg)
        {
            // Another handler may already have set bLoaded; it stays true, and a null or empty
            // code list never sets it.
            if (arg.bLoaded || arg.TacticCodes == null || arg.TacticCodes.Count < 1) return;

            foreach (var item in TradeUnits)
            {
                if (item.DataObject.Loaded)
                {
                    //检查是否含有策略
                    if (CheckExistsTacticInTradeUnit(item.DataObject, arg.TacticCodes))
                    {
                        arg.bLoaded = true;
                        return;
                    }
                }
            }
        }

        private void HandleReLoadTactics(object sender, ReLoadTacticEventArgs arg)
        {
            if (arg.Tactics == null || arg.Tactics.Count < 1) return;

            // AllUnits is used only when it is a List<PatternTreeUnitModel>; null or any other
            // type falls back to the loaded units in TradeUnits.
            List<PatternTreeUnitModel> allUnits = arg.AllUnits as List<PatternTreeUnitModel>;
            if (allUnits == null)
            {
                allUnits = TradeUnits.Where(c => c.DataObject.Loaded).ToList();
            }
            if (allUnits.Count < 1) return;
            List<string> tacticCodes = arg.Tactics.Select(c => c.Code).ToList();

            List<PatternUnitModel> autoStartingItem = new List<PatternUnitModel>();
            List<CTacticSetting> settings = new List<CTacticSetting>();

            foreach (var item in allUnits)
            {
                //检查是否含有策略
                if (CheckExistsTacticInTradeUnit(item.DataObject, tacticCodes))
                {
                    // Auto-running units are recorded before their formulas change, and all of
                    // them are restarted together once every unit is updated.
                    if (item.AutoStarting)
                    {
                        //记录需要重新自动运行的组合
                        autoStartingItem.Add(item.DataObject);
                    }

                    if (arg.IsRemove)
                    {
                        //删除策略运算公式
                        foreach (var code in tacticCodes)
                        {
                            // Every code in the event is removed, including codes this unit does
                            // not hold.
                            PatternTradeService.RemoveTradeFormular(item.DataObject, code);
                        }
                    }
                    else
                    {
                        // The list is reused across units, so it is cleared to hold only this
                        // unit's formulas.
                        settings.Clear();
                        foreach (var tacticItem in item.DataObject.Formulars)
                        {
                            // If two tactics share a code, only the first one is used.
                            CFuncModel newTactic = arg.Tactics.Find(c => String.Compare(c.Code, tacticItem.Code) == 0);
                            if (newTactic == null)
                            {
                                // Formulas not being reloaded keep their current setting so that
                                // CoverTradeFormular does not drop them.
                                settings.Add(tacticItem.TacticSetting);
                                continue;
                            }

                            CTacticSetting newTacticSetting = new CTacticSetting(newTactic, true);

                            //比较参数，保存原有的参数
                            foreach (var param in newTacticSetting.Parameters)
                            {
                                // Parameters are matched by exact name. New parameters keep the
                                // value CTacticSetting gives them, and old parameters that are no
                                // longer present are dropped.
                                var curItem = tacticItem.TacticSetting.Parameters.Find(c => String.Compare(c.Name, param.Name) == 0);
                                if (curItem != null)
                                {
                                    param.Value = curItem.Value;
                                }
                            }
                            settings.Add(newTacticSetting);
                        }

                        //更新策略
                        PatternTradeService.CoverTradeFormular(item.DataObject, settings);
                    }
                }
            }

            //重新运行下运行完成的组合
            if (autoStartingItem.Count > 0)
            {
                PatternTradeService.StartAutoTrade(autoStartingItem, true);
            }
        }

        /// <summary>
        /// 订单确认完成事件
        /// </summary>
        private void ProgramTradeService_OrderConfirm(object sender, System.EventArgs e)
        {
            ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().ShowAutoTradeOrderConfirmView();
        }
    }
}
