using GoodsProperty = ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Interfaces.Insert;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.TradeUnit.Services;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model;
using CyvaNix.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 策略交易
    /// </summary>
    public partial class ProgramTradeViewModel : BaseDocumentGangedViewModel
    {
        #region 方法

        #region 公共函数

        /// <param name="ignoreMainSame">是否忽略相同主商品跳过(不同合约格式方案使用)</param>
        void AppendTradeGoods(List<TradeUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods, bool ignoreMainSame = false)
        {
            // Returning here also skips SendCodeId, so an empty append sends nothing.
            if (lsGoods.Count == 0) return;

            foreach (var tradeunit in tradeunitlist)
            {
                List<GoodsSettingModel> lsins = lsGoods;
                if (ignoreMainSame)
                {
                    var mainidx = tradeunit.Goods.FindIndex(c => c.Source == eTradeGoodsSource.User);
                    // With no main instrument on the unit, the first incoming setting is treated
                    // as the main one, so it always survives the filter below.
                    var mainGoods = (mainidx >= 0) ? tradeunit.Goods[mainidx].GoodsSetting : lsGoods.First();
                    //忽略主商品相同的
                    lsins = lsGoods.Where(c => c == mainGoods || c.DataRangeSetting.DataRange.CheckChange(mainGoods.DataRangeSetting.DataRange, GoodsProperty.EDataRangeCopyFlag.All)).ToList();
                }

                // A unit left with nothing to insert after filtering is skipped, and its algo
                // state is not rechecked.
                if (lsins.Count < 1) continue;
                // A failure on one unit is reported and the loop goes on with the rest, so a
                // partial append across units is possible.
                var err = m_ProgramTradeService.AppendTradeGoodsItems(tradeunit, lsins, false);
                if (err != null && err.no != NativeErrCode.EN_OK)
                {
                    MessageBoxService.ShowMessage(string.Format("在策略单元:{0}上插入合约失败，原因:{1}", tradeunit.ShowName, err.note), "提示", MessageButton.OK, MessageIcon.Information);
                }

                // Runs even when the insert failed, so the algo enable flag always reflects the
                // unit's current instruments.
                m_ProgramTradeService.CheckResetAlgoEnable(tradeunit);
            }
            // Algo settings are pushed once for the whole list after every unit has been handled,
            // including skipped ones.
            m_ProgramTradeService.SetAlgoSetting(tradeunitlist);
            SendCodeId();
        }

        void RemoveTradeGoods(List<TradeUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods)
        {
            foreach (var tradeunit in tradeunitlist)
            {
                foreach (var goods in lsGoods)
                {
                    // Every setting is tried on every unit; a setting a unit does not hold simply
                    // matches nothing there.
                    RemoveTradeGoods(tradeunit, goods);
                }
            }
            // Sent once after all removals rather than per instrument.
            SendCodeId();
        }

        void RemoveTradeGoods(TradeUnitModel tradeunit, GoodsSettingModel setting)
        {
            // One setting can match several instruments on the unit, and each is removed in turn.
            var tgs = tradeunit.FindGoods(setting);
            foreach (var tg in tgs)
            {
                // Formula-produced instruments are never removed here; they are skipped silently.
                if (tg.Source == eTradeGoodsSource.Formular) continue;

                var err = m_ProgramTradeService.RemoveTradeGoods(tradeunit, tg.ID);
                // Errors are reported per instrument and do not stop the remaining removals.
                if (err != null && err.no != NativeErrCode.EN_OK)
                {
                    MessageBoxService.ShowMessage(string.Format("在策略单元:{0}上删除合约:{1}失败，原因:{2}", tradeunit.ShowName, tg.Code, err.note), "提示", MessageButton.OK, MessageIcon.Information);
                }
            }

        }

        #endregion

        #region 工具栏函数

        /// <summary>
        /// 设置数据源
        /// </summary>
        void SetDataSource_Executed()
        {
            // A unit that is not loaded has no instrument list to edit, so it is rejected like no
            // selection.
            if (CurrentTradeUnit == null || !CurrentTradeUnit.DataObject.Loaded)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var ucSetting = new SetUnitDataSourceUC();
            var vmSetting = ucSetting.ViewModel;
            vmSetting.Reset(
                CurrentTradeUnit.DataObject.Goods.Select(c => c.GoodsSetting).ToList(),
                TradeUnits.Where(d => d.DataObject.Loaded && d.DataObject.ID != CurrentTradeUnit.DataObject.ID).Select(e =>e.DataObject).ToList(),
                CurrentTradeUnit.DataObject.ShowName
                );

            // Invoked from inside the dialog to apply the chosen settings to other units while it
            // stays open.
            vmSetting.TradeUnitSetAction = () =>
            {
                var lsTradeUnits = new List<TradeUnitModel>();
                foreach (var tradeunit in vmSetting.TradeUnitSelects)
                {
                    if (!tradeunit.bSelected) continue;

                    var findNode = TradeUnits.FirstOrDefault(c => c.ID == tradeunit.nID);
                    if (findNode != null) lsTradeUnits.Add(findNode.DataObject);
                }
              
                // Nothing selected means nothing changes, so the workspace is not marked dirty.
                if (lsTradeUnits.Count < 1) return;
                WorkspaceIsChanged = true;

                //获取选择的商品设置
                var lsgoods = vmSetting.GetSelectGoods();
                foreach (var goods in lsgoods)
                {
                    //如果是口令,则检查数据范围主要参数是否越界
                    goods.DataRangeSetting.DataRange.CheckResetNValue();
                    goods.DataRangeSetting.SampleSettingToDataRange(true);
                }
             
                //设置数据范围或覆盖数据源
                switch (vmSetting.AddType)
                {
                    case EAddType.Cover://覆盖
                        CoverTradeGoods(lsTradeUnits, lsgoods);
                        break;
                    case EAddType.Add://追加
                        AppendTradeGoods(lsTradeUnits, lsgoods);
                        break;
                    case EAddType.Delete://删除
                        RemoveTradeGoods(lsTradeUnits, lsgoods);
                        break;
                }
                // Refreshes the dialog's unit summaries so later applies in the same session see
                // the new instruments.
                vmSetting.ResetInfos(lsTradeUnits);
            };


            var lsgs = ServiceLocator.Current.GetInstance<IModuleService>().ShowDataSourceSetting(ucSetting, null, string.Empty);
            // Cleared once the modal dialog returns so the closure, which captures this view
            // model, cannot be fired later.
            vmSetting.TradeUnitSetAction = null;
            // A null result means the dialog was cancelled, and the current unit is left
            // untouched.
            if (lsgs != null)
            {
                WorkspaceIsChanged = true;
                //如果是口令,则检查数据范围主要参数是否越界
                foreach (var goods in lsgs)
                {
                    goods.DataRangeSetting.DataRange.CheckResetNValue();
                    goods.DataRangeSetting.SampleSettingToDataRange(true);
                }
                // The final result always overwrites the current unit's sources, whatever add type
                // was picked for other units.
                CoverTradeGoods(new List<TradeUnitModel> { CurrentTradeUnit.DataObject }, lsgs);
            }
        }


        /// <summary>
        /// 批量设置数据源
        /// </summary>
        void BatchSetDataSource_Executed()
        {
            var selectgoodsInfos = ReadTradeUnitSelectedGoods(false, false, true).Where(c => c.TradeUnit.Loaded).ToList();
            if (selectgoodsInfos.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            //先排序,以和下面一致
            var firstUnit = selectgoodsInfos.First();
            // The first selected unit serves as the template; its selected IDs are sorted so the
            // order matches how settings are read from it later.
            firstUnit.SelectedGoodsIDList.Sort();

            // The template unit is excluded so it is not applied onto itself.
            var lsOtherTradeUnits = TradeUnits.Where(c => c.DataObject.Loaded && c.DataObject.ID != firstUnit.TradeUnit.ID).Select(c => c.DataObject).ToList();
            if (lsOtherTradeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("没有可批量操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var lsTradeUnitItems = new List<TradeUnitIDNamePair>(lsOtherTradeUnits.Count);
            // Every target starts unselected, so the user must opt each unit in.
            lsTradeUnitItems.AddRange(lsOtherTradeUnits.Select(tradeunit => new TradeUnitIDNamePair(tradeunit.ID, tradeunit.ShowName, string.Join(",", tradeunit.GetGoodsAndTerms()), false)));

            var _ApplyToTradeUnitsUC = new ApplyToTradeUnitsUC();
            var _ApplyToTradeUnitsVM = _ApplyToTradeUnitsUC.ViewModel;
            _ApplyToTradeUnitsVM.Reset(lsTradeUnitItems, false);
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(_ApplyToTradeUnitsUC, new FormOptions("批量应用", _ApplyToTradeUnitsUC.Size)) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            var lsTradeUnits = new List<TradeUnitModel>();
            foreach (var tradeunit in _ApplyToTradeUnitsVM.TradeUnits)
            {
                if (!tradeunit.bSelected) continue;
                var findNode = TradeUnits.FirstOrDefault(c => c.ID == tradeunit.nID);
                if (findNode != null) lsTradeUnits.Add(findNode.DataObject);
            }

            if (lsTradeUnits.Count < 1) return;
            WorkspaceIsChanged = true;

            //根据选择的商品进行设置
            var lsgoods = firstUnit.ReadAllGoodsSettings().Where(c => c.Source == eTradeGoodsSource.User).ToList();
            switch (_ApplyToTradeUnitsVM.AddType)
            {
                case EAddType.Cover://覆盖
                    CoverTradeGoods(lsTradeUnits, lsgoods);
                    break;
                case EAddType.Add://追加
                    AppendTradeGoods(lsTradeUnits, lsgoods);
                    break;
                case EAddType.Delete://删除
                    RemoveTradeGoods(lsTradeUnits, lsgoods);
                    break;
            }
        }

        /// <summary>
        /// 根据主合约的数据范围同步子合约
        /// </summary>
        void SyncByMainRange_Executed()
        {
            // Unlike the other readers, this call passes false as the third flag.
            var selectgoodsInfos = ReadTradeUnitSelectedGoods(false, false, false).Where(c => c.TradeUnit.Loaded).ToList();
            if (selectgoodsInfos.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (MessageBoxService.ShowMessage("确定要将选中子商品的数据范围同步为和它们主商品的数据范围一致？", "数据范围同步确认", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                return;
            }

            // The workspace is marked changed only after the user confirms and the sync has run.
            m_ProgramTradeService.SyncByMainRange(selectgoodsInfos);
            WorkspaceIsChanged = true;
        }

        /// <summary>
        /// 切换商品
        /// </summary>
        void SwitchGoods_Executed()
        {
            //获取操作的数据源节点
            var selectgoodsInfos = ReadTradeUnitSelectedGoods(false, false, true).Where(c => c.TradeUnit.Loaded).ToList();
            if (selectgoodsInfos.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源(公式产生的数据源不可修改)！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            Action<object, InsertedEventArgs> func = (obj, e) =>
            {
                // Only the first picked instrument is used; extra picks are ignored, and an empty
                // pick changes nothing.
                if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
                {
                    m_ProgramTradeService.SwitchGoods(selectgoodsInfos, e.InsertGoodsItems[0].CodeID);
                }
             
            };
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Goods | ESearchType.Category, func);
        }

        /// <summary>
        /// 删除数据源
        /// </summary>
        void DeleteDataSource_Executed()
        {
            var lsAllTradeUnitGoods = new List<KeyValuePair<TradeUnitModel, int>>();
            foreach (var node in SelectedTradeUnits)
            {
                // A negative GoodsID marks a node that is not an instrument, such as the unit row
                // itself, so it is skipped along with formula instruments.
                if (node.GoodsID >= 0 && node.DataObject.Loaded && node.Source != eTradeGoodsSource.Formular)
                {
                    lsAllTradeUnitGoods.Add(new KeyValuePair<TradeUnitModel, int>(node.DataObject, node.GoodsID));
                }
            }

            if (lsAllTradeUnitGoods.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择有效的数据源删除(公式产生的数据源不能删除)");
                return;
            }


            if (MessageBoxService.ShowMessage("确定要删除选中的数据源？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) == MessageResult.OK)
            {
                foreach (var tradeUnitgoods in lsAllTradeUnitGoods)
                {
                    // Unlike RemoveTradeGoods above, errors from the service are not shown here,
                    // and SendCodeId is not called.
                    m_ProgramTradeService.RemoveTradeGoods(tradeUnitgoods.Key, tradeUnitgoods.Value);
                }
                WorkspaceIsChanged = true;
            }

        }



        /// <summary>
        /// 一键策略
        /// </summary>
        void BatchNewTradeUnit_Executed()
        {
            // File names are read once before the dialog and used for the duplicate-name check on
            // every OK press.
            var lsAllFileNames = m_ProgramTradeService.GetAllTradeUnitFileNames();
            // Carries the user's answer on name clashes out of the OK handler to BatchNewUnits.
            var sPrompt = default(EBatchNewUnitPromptResult);

            var uc = new CreateTradeUnitUC();
            var vm = uc.ViewModel;
            vm.Reset(true);
            vm.OkAction = (x) =>
            {
                // An empty prefix is allowed; only a non-empty one must be a valid code.
                if (!string.IsNullOrEmpty(vm.StrPreFix) && !NormalCommon.IsValidCode(vm.StrPreFix))
                {
                    MessageBoxService.ShowMessage("策略单元组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                    return;
                }
                if (vm.EnableAddFormula && vm.TacticsOnCreateUnitViewModel.Tactics.Count < 1)
                {
                    MessageBoxService.ShowMessage("选择添加公式后，请最少添加一个公式", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                    return;
                }

                // Reset on each OK press so an answer from an earlier, cancelled attempt does not
                // leak through.
                sPrompt = default(EBatchNewUnitPromptResult);
                if (vm.IsBatchNewUnitHaveSameName(lsAllFileNames))
                {
                    sPrompt = uc.GetPromptResult();
                    // Abort keeps the dialog open; any other answer lets it close and is passed on
                    // as-is.
                    if (sPrompt == EBatchNewUnitPromptResult.Change)
                    {
                        x.Cancel = true;
                    }
                }
            };
            var options = new FormOptions("策略交易--新建策略单元")
            {
                Owner = null,
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, options) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            // Reached only when the dialog returned OK, so sPrompt holds the answer from the last
            // accepted OK press.
            BatchNewUnits(vm,sPrompt);
        }
        #endregion

        #endregion
    }
}
