using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class StrategyResearchDataViewModel : BaseDocumentGangedViewModel
    {
        private void AppendSubGoods_Executed()
        {
            // 获取选择的操作单元信息
            List<ResearchTreeUnitModel> selectUnits = ReadSelectedResearchTreeUnits();
            if (selectUnits.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            IModuleService service = ServiceLocator.Current.GetInstance<IModuleService>();
            ScreenGoodsAppendSubModel screenGoodsAdd = service.ShowGoodsAppendSubView();
            if (screenGoodsAdd == null)
            {
                return;
            }
            // 收集合约
            List<GoodsKey> goodsSymbolsSource = new List<GoodsKey>();
            switch (screenGoodsAdd.AppendSubType)
            {
                case EScreenGoodsAppendSubType.Main999Goods:
                    goodsSymbolsSource.AddRange(screenGoodsAdd.DesignGoods);
                    break;
                case EScreenGoodsAppendSubType.DesignPlate:
                    goodsSymbolsSource.AddRange(screenGoodsAdd.DesignPlateGoods);
                    break;
            }

            // 合约设置
            List<GoodsSettingModel> defaultGoodsSettings = new List<GoodsSettingModel>();
            string attitude = string.Empty;
            string codeName = string.Empty;
            IGoodsSettingService goodsSetSrv = ServiceLocator.Current.GetInstance<IGoodsSettingService>();
            foreach (var goodsSymbol in goodsSymbolsSource)
            {
                // Names come back through the ref argument; only keys whose attitude stays empty
                // get a default setting, and the rest are dropped.
                codeName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goodsSymbol, ref attitude);
                if (string.IsNullOrEmpty(attitude))
                {
                    GoodsSettingModel set = goodsSetSrv.GetGoodsSettingModelFromDefault(goodsSymbol, true);
                    set.GoodsName = codeName;
                    defaultGoodsSettings.Add(set);
                }
            }

            // 追加设置
            Dictionary<ResearchTreeUnitModel, List<GoodsSettingModel>> appendGoodsSettingSource = new Dictionary<ResearchTreeUnitModel, List<GoodsSettingModel>>();
            foreach (var unitInfo in selectUnits)
            {
                List<GoodsSettingModel> targets;
                // In the three Append* modes the list built from the dialog is replaced per unit
                // by one setting derived from that unit's own main instrument. Units with no main,
                // or no setting on it, are skipped.
                if (screenGoodsAdd.AppendSubType == EScreenGoodsAppendSubType.MainGoods)
                {
                    if (unitInfo.DataObject.Main == null || unitInfo.DataObject.Main.GoodsSetting == null)
                    {
                        continue;
                    }
                    ResearchGoodsModel goodsModel = unitInfo.DataObject.Main;
                    GoodsSettingModel goodsSetting = goodsSetSrv.GetGoodsSettingModelFromDefault(goodsModel.GoodsSetting.GoodsKey, true);
                    goodsSetting.GoodsName = goodsModel.Abbr;
                    // The list is reassigned for each unit, so the Design360 and DesignPlate
                    // instruments gathered above are never used in these modes.
                    defaultGoodsSettings = new List<GoodsSettingModel>
                    {
                       goodsSetting
                    };
                }
                else if (screenGoodsAdd.AppendSubType == EScreenGoodsAppendSubType.DesignGoods)
                {
                    if (unitInfo.DataObject.Main == null || unitInfo.DataObject.Main.GoodsSetting == null)
                    {
                        continue;
                    }
                    ResearchGoodsModel goodsModel = unitInfo.DataObject.Main;
                    // The key is copied first so that the lookup below can write its result into
                    // the copy without touching the main's own key.
                    GoodsKey goodsSymbol = new GoodsKey(goodsModel.GoodsSetting.GoodsKey);
                    // The copy is filled in here, so its name and default setting are read only
                    // after this call.
                    GoodsPropertyService.Instance.GetMain000Or888CodeID(goodsModel.GoodsSetting.GoodsKey, true, goodsSymbol);
                    GoodsSettingModel goodsSetting = goodsSetSrv.GetGoodsSettingModelFromDefault(goodsSymbol, true);
                    goodsSetting.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goodsSymbol, ref attitude);
                    defaultGoodsSettings = new List<GoodsSettingModel> { goodsSetting };
                }
                else if (screenGoodsAdd.AppendSubType == EScreenGoodsAppendSubType.Main000Goods)
                {
                    if (unitInfo.DataObject.Main == null || unitInfo.DataObject.Main.GoodsSetting == null)
                    {
                        continue;
                    }
                    ResearchGoodsModel goodsModel = unitInfo.DataObject.Main;
                    GoodsKey goodsSymbol = new GoodsKey(goodsModel.GoodsSetting.GoodsKey);
                    // As with Appendfixed, the lookup writes into the copy, and name and setting
                    // are read afterwards.
                    GoodsPropertyService.Instance.GetMain999CodeID(goodsModel.GoodsSetting.GoodsKey, goodsSymbol);
                    GoodsSettingModel goodsSetting = goodsSetSrv.GetGoodsSettingModelFromDefault(goodsSymbol, true);
                    goodsSetting.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goodsSymbol, ref attitude);
                    defaultGoodsSettings = new List<GoodsSettingModel> { goodsSetting };
                }

                // The result depends on the selected terms, so it can differ per unit. A unit only
                // gets an entry when the result is non-empty.
                targets = service.GetAppendSubGoodsSettingModel(screenGoodsAdd.SelectTerms, defaultGoodsSettings);
                if (targets.Count > 0)
                {
                    appendGoodsSettingSource.Add(unitInfo, targets);
                }
            }

            // 修改
            if (appendGoodsSettingSource.Count < 1)
            {
                return;
            }
            this.WorkspaceIsChanged = true;
            switch (screenGoodsAdd.AddType)
            {
                case EAddType.Cover:
                    foreach (var item in appendGoodsSettingSource)
                    {
                        // Each unit is applied alone with its own list, because the lists can
                        // differ per unit. IgnoreSameMain comes from the dialog.
                        CoverTradeGoods(new List<ResearchTreeUnitModel> { item.Key }, item.Value, screenGoodsAdd.IgnoreSameMain);
                    }
                    break;
                case EAddType.Add:
                    foreach (var item in appendGoodsSettingSource)
                    {
                        AppendTradeGoods(new List<ResearchTreeUnitModel> { item.Key }, item.Value, screenGoodsAdd.IgnoreSameMain);
                    }
                    break;
                case EAddType.Delete:
                    foreach (var item in appendGoodsSettingSource)
                    {
                        RemoveTradeGoods(new List<ResearchTreeUnitModel> { item.Key }, item.Value);
                    }
                    break;
            }
        }

        private void SetDataSource_Executed()
        {
            // Editing is refused while units are still being created or loaded.
            if (this.IsCreatingUnits)
            {
                this.MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (this.CurrentResearchUnit == null)
            {
                this.MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            else if (!this.CurrentResearchUnit.DataObject.EnableChange)
            {
                this.MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            SetUnitDataSourceUC uc = new SetUnitDataSourceUC();
            SetUnitDataSourceViewModel model = uc.ViewModel;
            // Every unit except the current one is offered as a target, compared by data object.
            model.Reset(this.CurrentResearchUnit.DataObject.GetAllGoodsSettings(false), this.ResearchUnits.Where(d => d.DataObject != this.CurrentResearchUnit.DataObject).Select(c => c.DataObject).ToList(), this.CurrentResearchUnit.DataObject.ShowName);
            // This runs from inside the open dialog and applies the chosen instruments to the
            // other ticked units. The current unit is handled after the dialog closes.
            model.TradeUnitSetAction = () =>
            {
                List<ResearchTreeUnitModel> readyTradeUnits = new List<ResearchTreeUnitModel>();
                foreach (TradeUnitIDNamePair tradeunit in model.TradeUnitSelects)
                {
                    if (tradeunit.bSelected)
                    {
                        // Ticked entries are matched by Seq. Entries that match no unit, or whose
                        // unit cannot be edited, are dropped without a message.
                        ResearchTreeUnitModel target = this.ResearchUnits.FirstOrDefault(c => c.SeqModel.Seq == tradeunit.nID);
                        if (target != null && target.DataObject.EnableChange)
                        {
                            readyTradeUnits.Add(target);
                        }
                    }
                }

                if (readyTradeUnits.Count < 1)
                {
                    return;
                }
                this.WorkspaceIsChanged = true;

                List<GoodsSettingModel> goodsSettingSource = model.GetSelectGoods();
                // 修改合约后需要复制的属性
                foreach (var item in goodsSettingSource)
                {
                    // Each data range is normalised and the sample setting copied into it before
                    // the instruments are handed on, so the targets get the same range the dialog
                    // showed.
                    item.DataRangeSetting.DataRange.CheckResetNValue();
                    item.DataRangeSetting.SampleSettingToDataRange(true);
                }
                switch (model.AddType)
                {
                    case EAddType.Cover:
                        CoverTradeGoods(readyTradeUnits, goodsSettingSource, false);
                        break;
                    case EAddType.Add:
                        AppendTradeGoods(readyTradeUnits, goodsSettingSource, false);
                        break;
                    case EAddType.Delete:
                        RemoveTradeGoods(readyTradeUnits, goodsSettingSource);
                        break;
                }
                // 重置信息
                model.ResetInfos(readyTradeUnits.Select(c => c.DataObject).ToList());
            };
            // 设置交易单元数据源
            IModuleService service = ServiceLocator.Current.GetInstance<IModuleService>();
            List<GoodsSettingModel> settingSource = service.ShowDataSourceSetting(uc, null, string.Empty);
            // EnableChange is checked again because the unit's state may have changed while the
            // dialog was open. A null result means nothing is applied.
            if (settingSource != null && this.CurrentResearchUnit.DataObject.EnableChange)
            {
                this.WorkspaceIsChanged = true;
                // 修改合约后需要复制的属性
                foreach (var item in settingSource)
                {
                    item.DataRangeSetting.DataRange.CheckResetNValue();
                    item.DataRangeSetting.SampleSettingToDataRange(true);
                }

                // The tree entry is looked up again by data object. First throws if none matches.
                CoverTradeGoods(new List<ResearchTreeUnitModel> { this.ResearchUnits.First(c => c.DataObject == this.CurrentResearchUnit.DataObject) },
                        settingSource, false);
            }
        }

        private void BatchSetDataSource_Executed()
        {
            if (this.IsCreatingUnits)
            {
                this.MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // 交易单元数据源
            List<ResearchUnitSelectedGoods> selectUnits = ReadSelectedResearchUnitGoods(true);
            if (selectUnits.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作用户的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Selected units are sorted by Seq, and the lowest one supplies the instruments that
            // are copied to the others.
            selectUnits.Sort((ResearchUnitSelectedGoods a, ResearchUnitSelectedGoods b) =>
            {
                return a.UnitModel.SeqModel.Seq.CompareTo(b.UnitModel.SeqModel.Seq); // 集合按顺序排列取第一个
            });
            ResearchUnitSelectedGoods settingSource = selectUnits.First();

            // 获取其他交易单元
            if (this.ResearchUnits.Count < 2)
            {
                this.MessageBoxService.ShowMessage("没有可批量操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<TradeUnitIDNamePair> otherTradeUnits = new List<TradeUnitIDNamePair>(this.ResearchUnits.Count - 1);
            foreach (var unit in this.ResearchUnits)
            {
                // The source unit is left out of the targets. Targets are listed with their goods
                // and terms, none ticked, and Add is the preselected mode.
                if (unit.DataObject != settingSource.UnitModel)
                {
                    otherTradeUnits.Add(new TradeUnitIDNamePair(unit.DataObject.SeqModel.Seq, unit.DataObject.ShowName, string.Join(",", unit.DataObject.GetGoodsAndTerms()), false, null));
                }
            }
            ApplyToTradeUnitsUC uc = new ApplyToTradeUnitsUC();
            ApplyToTradeUnitsViewModel model = uc.ViewModel;
            model.Reset(otherTradeUnits, false, EAddType.Add, true);

            // 打开界面设置批量数据源设置
            IModuleService service = ServiceLocator.Current.GetInstance<IModuleService>();
            // Anything other than OK cancels the dialog, and nothing is changed.
            if (service.DialogUserControl(uc, new FormOptions("批量应用", uc.Size, true, null)) != DialogResult.OK)
            {
                return; // 取消设置
            }

            List<ResearchTreeUnitModel> readyTradeUnits = new List<ResearchTreeUnitModel>();
            foreach (TradeUnitIDNamePair tradeunit in model.TradeUnits)
            {
                if (tradeunit.bSelected)
                {
                    // Targets that cannot be edited are skipped without a message.
                    ResearchTreeUnitModel target = this.ResearchUnits.FirstOrDefault(c => c.SeqModel.Seq == tradeunit.nID);
                    if (target != null && target.DataObject.EnableChange)
                    {
                        readyTradeUnits.Add(target);
                    }
                }
            }

            if (readyTradeUnits.Count < 1)
            {
                return;
            }
            this.WorkspaceIsChanged = true;

            // Only the selected goods of the source unit are applied, not all of its goods.
            List<GoodsSettingModel> goodsSettingSource = settingSource.SelectedGoodsList.Select(c => c.GoodsSetting).ToList();

            switch (model.AddType)
            {
                case EAddType.Cover:
                    CoverTradeGoods(readyTradeUnits, goodsSettingSource, false);
                    break;
                case EAddType.Add:
                    AppendTradeGoods(readyTradeUnits, goodsSettingSource, false);
                    break;
                case EAddType.Delete:
                    RemoveTradeGoods(readyTradeUnits, goodsSettingSource);
                    break;
            }
        }

        /// <summary>
        /// 删除数据源
        /// </summary>
        private void DeleteDataSource_Executed()
        {
            List<ResearchUnitSelectedGoods> selectUnits = ReadSelectedResearchUnitGoodsMain(true);
            if (selectUnits.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择用户的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // 只有配置中不能删除
            List<ResearchUnitSelectedGoods> readyTradeUnits = selectUnits.Where(d => d.UnitModel.EnableChange).ToList();
            if (readyTradeUnits.Count == 0)
            {
                this.MessageBoxService.ShowMessage("只有状态是:配置中的单元，才可删除数据源 ！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (this.MessageBoxService.ShowMessage("确定要删除选中的数据源？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                return;
            }
            // The workspace is marked changed before any removal runs, so it stays marked even if
            // a removal fails below.
            this.WorkspaceIsChanged = true;
            foreach (var _TradeUnit in readyTradeUnits)
            {
                ResearchTreeUnitModel target = this.ResearchUnits.FirstOrDefault(c => c.DataObject == _TradeUnit.UnitModel);
                if (target != null)
                {
                    if (_TradeUnit.SelectedGoodsList.Count > 0)
                    {
                        // Sub instruments are removed through the service first. The tree entry is
                        // updated only when no error code comes back.
                        torsafen.NativeError error = ResearchService.RemoveChildGoods(this.StrategyResearchModel, _TradeUnit.UnitModel, _TradeUnit.SelectedGoodsList);
                        if (error != null && error.no != torsafen.NativeErrCode.EN_OK)
                        {
                            this.MessageBoxService.ShowMessage(string.Format("删除数据源失败，原因:{0}", error.note), "提示", MessageButton.OK, MessageIcon.Information);
                            // On the first failure the whole loop stops. Units already handled
                            // keep their changes, and later units are left untouched.
                            return;
                        }
                        target.RemoveSubGoods(_TradeUnit.SelectedGoodsList);
                    }
                    if (_TradeUnit.SelectedMain != null)
                    {
                        // After the main is deleted, the unit's Main is read again. If it is not
                        // null, another instrument has taken its place and is shown as the new
                        // main.
                        ResearchService.DeleteMainGoods(this.StrategyResearchModel, _TradeUnit.UnitModel);
                        if (_TradeUnit.UnitModel.Main != null)
                        {
                            // BarCount is saved before the refresh and set again afterwards, so
                            // the refresh cannot overwrite it.
                            uint barCount = _TradeUnit.UnitModel.Main.BarCount;
                            target.GoodsModel = _TradeUnit.UnitModel.Main;
                            // The instrument that is now the main is taken out of the sub list so
                            // it is not shown twice.
                            target.RemoveSubGoods(_TradeUnit.UnitModel.Main);
                            target.RefreshGoodsInfo();
                            target.BarCount = barCount;
                        }
                        else
                        {
                            target.ClearGoodsInfo();
                        }
                    }
                    // The goods count is refreshed for every matched unit, whether its subs, its
                    // main or both changed.
                    target.RefreshGoodsCount();
                }
            }
        }

        private void ClearDatas_Executed()
        {
            // The current unit is checked first, but the units that are cleared come from the
            // selection, not only from the current unit.
            if (this.CurrentResearchUnit == null)
            {
                this.MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            else if (!this.CurrentResearchUnit.DataObject.EnableChange)
            {
                this.MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Selected units that cannot be edited are left out. The clear happens without asking
            // for confirmation, and the workspace is not marked changed here.
            List<ResearchUnitModel> readyTradeUnits = ReadSelectedResearchUnits().Where(c => c.EnableChange).ToList();
            if (readyTradeUnits.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            this.ResearchService.ClearUnitDatas(this.StrategyResearchModel, readyTradeUnits);
        }
    }
}
