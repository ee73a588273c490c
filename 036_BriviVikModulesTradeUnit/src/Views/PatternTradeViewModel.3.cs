using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using System.ComponentModel.Composition;
using BriviVik.Modules.Common.ViewModels;
using CyvaNix.Common;
using ZenleTec.Modules.Entities.TradeUnit;
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.IO;
using CyvaNix.Log;
using BriviVik.Common.Interface;
using System.Linq;
using System.Threading.Tasks;
using ZenleTec.Services.Tactic;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using BriviVik.Modules.KChart.Services;
using ZenleTec.Modules.Entities.StrategyCreator;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.Rpt;
using BriviVik.Modules.TradeUnit.Views;
using Microsoft.Practices.ServiceLocation;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Security.Principal;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Entities;
using BriviVik.Common;
using ZenleTec.Modules.Interfaces.TradeUnit;
using torsafen;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class PatternTradeViewModel : BaseDocumentGangedViewModel
    {

        #region  导出文件
        private void ExportAllTradeUnit_Executed()
        {
            ExportUnits(TradeUnits.Select(c => c.DataObject).ToList(), "导出所有模式单元");
        }
        private void ExportUnits(List<PatternUnitModel> _OpList, string exportTitle)
        {
            // Only loaded units can be exported; if none are loaded nothing happens and no dialog
            // opens.
            _OpList = _OpList.Where(c => c.Loaded).ToList();
            if (_OpList.Count < 1) return;
            // Two or more units go to a chosen folder under their own file names; a single unit
            // gets a normal save dialog instead.
            if (_OpList.Count > 1)
            {              
                ExportRenameUC uc = new ExportRenameUC();
                ExportRenameViewModel vm = uc.ViewModel;
                vm.Init(_OpList[0], "*.xml", "模式单元文件(*.xml)|*.xml");
                // Runs when OK is pressed and returning false keeps the dialog open, so the
                // folder, and the group name when enabled, are checked before any file is written.
                uc.CheckOkFunc = () =>
                    {
                        if (string.IsNullOrEmpty(vm.PathStr))
                        {
                            MessageBoxService.ShowMessage("请设置导出目录！", "提示", MessageButton.OK, MessageIcon.Information);
                            return false;
                        }
                        if (vm.EnableFix)
                        {
                            if (string.IsNullOrEmpty(vm.FixStr))
                            {
                                MessageBoxService.ShowMessage("请输入组名！", "提示", MessageButton.OK, MessageIcon.Information);
                                return false;
                            }
                            // The group name becomes part of the file name, so only codes accepted
                            // by IsValidCode (letters, Chinese, digits or underscore) are let
                            // through.
                            if (!CyvaNix.Common.NormalCommon.IsValidCode(vm.FixStr, false))
                            {
                                MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                                return false;
                            }
                        }
                        return true;
                    };

                if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc,
                    new FormOptions("批量导出命名", uc.Size)) != System.Windows.Forms.DialogResult.OK) return;

                string _Path = vm.PathStr;
                try { Directory.CreateDirectory(_Path); }
                catch { }

                ECoverPromptResult compareResult = ECoverPromptResult.Cancel;
                string fileName = string.Empty, groupName = string.Empty;
                // One failing unit ends the loop and is only logged; units saved before it stay
                // written.
                try
                {
                    foreach (PatternUnitModel mItem in _OpList)
                    {
                        // With a group name set, the file name comes from the unit under the new
                        // group, so two units can map to the same file and meet the overwrite
                        // prompt.
                        if (vm.EnableFix)
                            fileName = mItem.GetFileNameWithNewGroup(vm.FixStr);
                        else fileName = mItem.FileName;
                        string _SaveFile = Path.Combine(_Path, string.Format("{0}.xml", fileName));
                        // Once the user picks "overwrite all", existing files are written over
                        // without asking again; "skip all" skips every later existing file through
                        // the continue below.
                        if (File.Exists(_SaveFile) && (compareResult != ECoverPromptResult.AllYes))
                        {
                            if (compareResult == ECoverPromptResult.AllNo) continue;
                            CoverPromptUC uc2 = new CoverPromptUC();
                            CoverPromptViewModel vm2 = uc2.ViewModel;
                            vm2.Init("覆盖模式单元", string.Format("模式单元文件[{0}]已经存在, 是否覆盖同名文件?", fileName), true);
                            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc2,
                                new FormOptions(vm2.FixStr, uc2.Size));
                            compareResult = vm2.Result;
                            // A result of None ends the whole export, so units already written
                            // stay on disk and the rest are not written.
                            if (compareResult == ECoverPromptResult.Cancel) return;
                            // No skips only this file; NotAll is kept in compareResult so later
                            // existing files are skipped without a prompt.
                            if (compareResult == ECoverPromptResult.No || compareResult == ECoverPromptResult.AllNo) continue;
                        }
 
                        if (vm.EnableFix)
                        {
                            groupName = mItem.GroupName;
                            // The group name is swapped in only for the save so the file carries
                            // the new group, then restored at once so the unit in the list keeps
                            // its own group.
                            mItem.GroupName = vm.FixStr;
                            PatternTradeService.SaveTradeUnit(mItem, _SaveFile);
                            mItem.GroupName = groupName;
                        }
                        else
                        {
                            PatternTradeService.SaveTradeUnit(mItem, _SaveFile);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("导出模式单元出错", ex);
                }

            }
            else
            {
                PatternUnitModel mItem = _OpList.First();
                SaveFileDialog sd = new SaveFileDialog();
                sd.FileName = mItem.FileName;
                sd.Filter = "模式单元文件(*.xml)|*.xml";
                sd.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
                sd.Title = exportTitle;
                if (sd.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                // The chosen folder is kept as the start folder for the next save dialog, and is
                // stored before the save whether or not the save succeeds.
                DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(sd.FileName);
                try
                {
                    PatternTradeService.SaveTradeUnit(mItem, sd.FileName);
                }
                catch (Exception ex)
                {
                    Logger.Error("导出模式单元出错", ex);
                }
            }
        }
        #endregion

        #region 批量删除
        private void CloseTradeUnit_Executed()
        {

            List<PatternUnitModel> opList = ReadSelectedTradeUnit(false, false).Where(c => c.Loaded).ToList();
            if (opList.Count > 0 && MessageBoxService.ShowMessage("确定要删除选中的模式单元？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) == MessageResult.OK)
            {
                HashSet<string> removeCreatorList = new HashSet<string>();
                foreach (PatternUnitModel mItem in opList)
                {
                    // Authors of temporary patterns are gathered so their temporary formula
                    // library can be removed once no remaining unit uses it.
                    if (mItem.IsTempPattern && !string.IsNullOrEmpty(mItem.PatternAuthor) && !removeCreatorList.Contains(mItem.PatternAuthor))
                    {
                        removeCreatorList.Add(mItem.PatternAuthor);
                    }
                    PatternTradeService.RemoveTradeUnit(mItem);
                    PatternTradeService.RemoveItem(mItem);
                }
                WorkspaceIsChanged = true;
                // Sequence numbers are reset once after all removals, not per unit.
                PatternTradeService.ResetSeq();
                #region 删除无用的临时指标库
                if (removeCreatorList.Count > 0)
                {
                    // This list is taken after the removals, so only units still present can keep
                    // an author's temporary library alive.
                    List<PatternUnitModel> tradeUnit = TradeUnits.Select(c => c.DataObject).ToList();
                    foreach (string strTmp in removeCreatorList)
                    {
                        // The library is deleted only when no remaining temporary unit has the
                        // same author.
                        if (tradeUnit.FindIndex(c => c.IsTempPattern && string.Compare(c.PatternAuthor, strTmp) == 0) < 0)
                        {
                            TacticService.Instance.DeleteTempDB(strTmp);
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Removes loaded units without asking; unlike the delete command it leaves temporary
        /// formula libraries in place.
        /// </summary>
        public void DeletePatternUnit(List<PatternUnitModel> listPatternUnit)
        {
            foreach (PatternUnitModel mItem in listPatternUnit.Where(c => c.Loaded).ToList())
            {
                PatternTradeService.RemoveTradeUnit(mItem);
                PatternTradeService.RemoveItem(mItem);
            }
            WorkspaceIsChanged = true;
            PatternTradeService.ResetSeq();
        }
        #endregion

        #region 启动模式交易
        private void StartTradeUnit_Executed()
        {
            if (SelectedTradeUnits.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择要启动的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<PatternUnitModel> opList = ReadSelectedTradeUnit(true, false);
            if (opList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择要启动的模式单元！正在启动的或已经启动的，需要重新启动，请先停止，再启动！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Units locked for running are never started; when all picked units are locked, a
            // progress entry with a total of zero is pushed before the message.
            List<PatternUnitModel> canStartUnitList = opList.Where(c => !c.RunLock).ToList();
            if (canStartUnitList.Count == 0)
            {
                TradeUnitProgressInfo progress = new TradeUnitProgressInfo { ProcName = "正在启动模式单元", Current = 0, Times = 1, Total = 0 };
                PushProgressInfo(progress);
                MessageBoxService.ShowMessage("请选择要启动的模式单元！锁定运行的模式单元请先解锁！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            else
            {
                // Checks and start-up run off the UI thread, so failures are reported through
                // status updates and client messages, not message boxes.
                Task.Run(() =>
                {
                    // Units that are not trade-locked and report auto-trade on get StartAutoTrade
                    // with false before the start, while StartTradeUnits later calls it with true
                    // for the units that pass the checks.
                    List<PatternUnitModel> lockAuto = canStartUnitList.AsParallel().Where(c => !c.TradeLock && PatternTradeService.GetAutoTradeStart(c)).ToList();
                    if (lockAuto.Count > 0)
                    {
                        PatternTradeService.StartAutoTrade(lockAuto, false);
                    }

                    StartTradeUnits(canStartUnitList, true);
                });
            }
        }
        private void StartAllTradeUnit_Executed()
        {
            // Only waiting units that are not locked for running are taken, so running units are
            // left alone.
            List<PatternUnitModel> canStartUnitList = TradeUnits.Where(c => c.IsStatuWait && !c.DataObject.RunLock).Select(c => c.DataObject).ToList();
            if (canStartUnitList.Count == 0)
            {
                MessageBoxService.ShowMessage("没有需要启动的模式单元！锁定运行的模式单元请先解锁！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            else
            {
                Task.Run(() =>
                {
                    List<PatternUnitModel> lockAuto = canStartUnitList.Where(c => !c.TradeLock && PatternTradeService.GetAutoTradeStart(c)).ToList();
                    if (lockAuto.Count > 0)
                    {
                        PatternTradeService.StartAutoTrade(lockAuto, false);
                    }

                    StartTradeUnits(canStartUnitList, true);
                });
            }
        }

        /// <summary>
        /// Filters again on start state and run lock, since state may have moved between picking
        /// and this point on the worker thread.
        /// </summary>
        private void StartTradeUnits(List<PatternUnitModel> units, bool bManual)
        {
            List<PatternUnitModel> opList = units.Where(c => c.RunStatuCanStart && !c.RunLock).ToList();
            if (opList.Count < 1) return;
            // Units that fail any check are dropped here, so an empty result means nothing starts
            // and no progress is pushed.
            opList = ReloadTactic(opList);
            if (opList.Count < 1) return;
            PatternTradeService.StartAutoTrade(opList, true);
            // Times = 2 marks this as the second stage of the start progress; Current starts at
            // the unit count and Step moves it once per unit.
            TradeUnitProgressInfo progress = new TradeUnitProgressInfo { ProcName = "正在启动模式单元", Current = opList.Count, Times = 2, Total = opList.Count };
            foreach (PatternUnitModel mItem in opList)
            {
                string strMsg = PatternTradeService.StartTradeUnit(mItem, bManual);
                progress.Step();
                PushProgressInfo(progress);
                if (!string.IsNullOrEmpty(strMsg))
                {
                    //启动失败的通知消息加提示，避开客户端概览界面在准备中和启动失败状态时的消息通知重复
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, strMsg);
                }
            }
        }
        /// <summary>
        /// Checks each unit against its rule before start: the rule exists, has not expired, allows
        /// every selected account, and its formulas exist and compile. A unit failing any check is
        /// marked RunFail, or a client message is shown when it has no status action, and is left
        /// out of the result.
        /// </summary>
        private List<PatternUnitModel> ReloadTactic(List<PatternUnitModel> units)
        {
            List<PatternUnitModel> opList = new List<PatternUnitModel>();
            IPatternCreatorService patternCreatorService = ServiceLocator.Current.GetInstance<IPatternCreatorService>();
            foreach (PatternUnitModel mItem in units)
            {
                CNativeTradeRuleProperty property = TacticService.Instance.GetTradeRuleProerty(mItem.PatternCode, true, mItem.PatternAuthor);

                if (property == null)
                { 
                    if (mItem.UpdateStatusAction != null)
                    {
                        mItem.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "模式已失效或不存在"); //启动失败的通知消息加提示，避开客户端概览界面在准备中和启动失败状态时的消息通知重复
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, String.Format("模式单元 {0} 启动失败, 模式已失效或不存在", mItem.ShowName));
                    }
                    continue;
                }
                if (property.isExpired())
                {
                    if (mItem.UpdateStatusAction != null)
                    {
                        mItem.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "模式已过期");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, String.Format("模式单元 {0} 启动失败, 模式已过期", mItem.ShowName));
                    }
                    continue;
                }
                // Every selected account must be allowed by the rule; with no extended property
                // the flag 0 and a null account list are passed.
                if (mItem.StrategyTradeSetting.AccountBindingList.Exists(c => c.Selected && !CPatternItem.CheckTradeAccountEnable(property.ExtProperty == null ? 0 : property.ExtProperty.Flag, property.ExtProperty?.AccountList, c.AccountID.Code, c.AccountID.BrokeID.ID)))
                {
                    if (mItem.UpdateStatusAction != null)
                    {
                        mItem.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "模式账户限制");
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, String.Format("模式单元 {0} 启动失败, 模式账户限制", mItem.ShowName));
                    }
                    continue;
                }
                // Trade and report flags are taken from the rule's style each start, and both are
                // false when the rule has no extended property.
                mItem.EnablePatternTrade = property.ExtProperty != null && CPatternItem.IsStyleTrade(property.ExtProperty.styleType);
                mItem.EnablePatternReport = property.ExtProperty != null && property.ExtProperty.styleType == NativeRuleStyleType.ERuleStyle_Report;
                CPatternCreatorItem patternCreatorItem = patternCreatorService.GetStrategyItem(new CPatternItem(property), mItem.PatternCode, mItem.PatternAuthor);
                if (patternCreatorItem == null)
                {
                    if (mItem.UpdateStatusAction != null)
                    {
                        mItem.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, "模式已失效或不存在"); //启动失败的通知消息加提示，避开客户端概览界面在准备中和启动失败状态时的消息通知重复
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, String.Format("模式单元 {0} 启动失败, 模式已失效或不存在", mItem.ShowName));
                    }
                    continue;
                }
                // A non-empty message means the settings are not valid and the unit is not
                // started; the other out values are not used here.
                string strRetMsg = patternCreatorService.GetValidTacticSettings(patternCreatorItem,
                    out List<CTacticSetting> AllPatternList,
                    out bool hasUnsetMarketAlgo, out bool hasUnsetDefaultKLine);
                if (!String.IsNullOrEmpty(strRetMsg))
                {
                    if (mItem.UpdateStatusAction != null)
                    {
                        mItem.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, strRetMsg); //启动失败的通知消息加提示，避开客户端概览界面在准备中和启动失败状态时的消息通知重复
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, String.Format("模式单元 {0} 启动失败, {1}", mItem.ShowName, strRetMsg));
                    }
                    continue;
                }

                //拷贝模式公式
                List<CTacticSetting> formularList = patternCreatorService.GetTacticSettings(mItem.PatternCode, 
                    mItem.PatternAuthor, patternCreatorItem, mItem.Formulars.Select(c => c.TacticSetting).ToList());
                StrategyKeyCollection errorList = new StrategyKeyCollection();
                // Formulas are copied into new settings; any missing or uncompiled formula is put
                // in errorList and stops this unit.
                formularList = CKChartCopyHelper.Instance.GetNewTacticSettings(formularList, errorList, true);
                if (errorList.Count > 0)
                {
                    if (mItem.UpdateStatusAction != null)
                    {
                        mItem.UpdateStatusAction(NativeLoadStatus.LS_FLAG_ERROR, String.Format("不存在或未编译的公式[{0}]", errorList.ToString())); //启动失败的通知消息加提示，避开客户端概览界面在准备中和启动失败状态时的消息通知重复
                    }
                    else
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, String.Format("模式单元 {0} 启动失败, 不存在或未编译的公式[{1}]", mItem.ShowName, errorList.ToString()));
                    }
                    continue;
                }
                // Volume parameters are overwritten only for non-temporary patterns; temporary
                // ones keep the values they carry.
                if (!mItem.IsTempPattern) 
                {
                    string strLocalVolume = mItem.Volume.ToString();
                    // For minute-bar rules the default volume parameters take the unit's own
                    // volume first.
                    if (mItem.PatternDataType == NativeRuleDataType.ERuleDT_SINGLE)
                    {
                        foreach (CTacticSetting tacticSettingItem in formularList)
                        {
                            foreach (CTacticsParameter tacticParameter in tacticSettingItem.Parameters)
                            {
                                if (CPatternItem.IsDefaultVolumeParam(tacticParameter.DataType, tacticParameter.Name, ETraderVolumeRule.UserDefVolume))
                                {
                                    tacticParameter.Value = strLocalVolume;
                                }
                            }
                        }
                    }
                    // A place-order rule other than Default then sets matching parameters to its
                    // own value, over the default volume where they match.
                    if (mItem.PlaceOrderRuleType != ETraderVolumeRule.UserDefVolume)
                    {
                        strLocalVolume = mItem.PlaceOrderRuleValue.ToString();
                        foreach (CTacticSetting tacticSettingItem in formularList)
                        {
                            foreach (CTacticsParameter tacticParameter in tacticSettingItem.Parameters)
                            {
                                if (CPatternItem.IsDefaultVolumeParam(tacticParameter.DataType, tacticParameter.Name, mItem.PlaceOrderRuleType))
                                {
                                    tacticParameter.Value = strLocalVolume;
                                }
                            }
                        }
                    }
                }
                if (mItem.PatternDataType == NativeRuleDataType.ERuleDT_SINGLE)
                {
                    // Price parameters are reset from the first goods only; a unit with no goods
                    // keeps its values.
                    TradeGoodsModel atom = mItem.Goods.FirstOrDefault();
                    if (atom != null)
                    {
                        PatternTradeService.ResetPriceParamValue(atom.GoodsSetting.GoodsKey.nCodeID, formularList);
                    }
                }
                // The checked formulas replace the unit's formulas before it is added to the
                // startable list.
                PatternTradeService.CoverTradeFormular(mItem, formularList);
                opList.Add(mItem);
            }
            return opList;
        }
        #endregion

        #region 停止模式交易
        private void StopTradeUnit_Executed()
        {
            // Waiting units are already stopped and are left out.
            var opList = ReadSelectedTradeUnit(false, false).Where(c => !c.IsStatuWait);
            Task.Run(() =>
            {
                foreach (PatternUnitModel mItem in opList)
                {
                    string strMsg = PatternTradeService.StopTradeUnit(mItem, false);
                    if (!string.IsNullOrEmpty(strMsg))
                    {
                        //停止失败的通知消息加提示，避开客户端概览界面在停止中和停止失败状态时的消息通知重复
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, strMsg);

                    }
                }
            });

        }
        private void StopAllTradeUnit_Executed()
        {
            //不能直接遍历TradeUnits，有可能会发生“已经添加了具有键‘E42B16F7’的项目”
            var listOriginalUnit = TradeUnits.Where(c => !c.IsStatuWait).Select(d => d.DataObject).ToList();
            foreach (PatternUnitModel mItem in listOriginalUnit) 
            {
                // Stops run one after another on the calling thread, unlike the stop of selected
                // units.
                string strMsg = PatternTradeService.StopTradeUnit(mItem, false);
                if (!string.IsNullOrEmpty(strMsg))
                {
                    //停止失败的通知消息加提示，避开客户端概览界面在停止中和停止失败状态时的消息通知重复
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, strMsg);
                }
            }
        }
        #endregion
    }
}
