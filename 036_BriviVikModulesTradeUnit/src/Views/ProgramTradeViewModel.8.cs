using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using System.Net.Mime;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using System.Xml.Serialization;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using BriviVik.Common.Interface;


using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Tactic;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Modules.Interfaces.TradeUnit;
using BriviVik.Modules.Common;
using BriviVik.Modules.Interfaces;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Interfaces.Tactic;
using DevExpress.Mvvm.UI;
using ZenleTec.Services;
using ZenleTec.Services.GoodsProperty;
using BriviVik.Common;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class ProgramTradeViewModel
    : BaseDocumentGangedViewModel
    {
        #region TreeUnitsSettings

        /// <summary>
        /// 批量设置公式
        /// </summary>
        private void BatchSetTactics_Executed()
        {
            #region 检查
            List<TradeTreeUnitModel> selectUnits = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();

            if (selectUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Ordering by Seq makes the unit with the lowest Seq the source; selection order plays
            // no part.
            selectUnits.Sort((a, b) => { return a.Seq.CompareTo(b.Seq); });

            TradeTreeUnitModel firstUnit = selectUnits.First();

            //去掉首图后面是否还有其他有效的图
            List<TradeTreeUnitModel> laterUnits = TradeUnits.Where(c => c.DataObject.Loaded && c.DataObject.ID != firstUnit.DataObject.ID).ToList();

            if (laterUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("没有可批量操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            #endregion

            #region 初始化应用视图
            List<TradeUnitIDNamePair> tradeUnits = new List<TradeUnitIDNamePair>(laterUnits.Count);

            foreach (TradeTreeUnitModel v in laterUnits)
            {
                // Each unit is listed with its formula codes joined by ", " and starts unselected.
                tradeUnits.Add(new TradeUnitIDNamePair(v.DataObject.ID, (v.DataObject as UnitNameBaseModel).ShowName,
                    string.Join(", ", v.DataObject.Formulars.Select(c => { return c.Code; })), false));
            }

            ApplyToTradeUnitsUC v2 = new ApplyToTradeUnitsUC();
            var viewModel = v2.ViewModel;
            // The dialog opens in Append mode by default; the user may switch to Cover or Remove.
            viewModel.Reset(tradeUnits, true, EAddType.Add, true);

            var shell = ServiceLocator.Current.GetInstance<IModuleService>();
            if (shell.DialogUserControl(v2, new FormOptions("批量应用", v2.Size, true, null)) != DialogResult.OK)
            {
                return;
            }
            #endregion

            #region 批量设置

            List<TradeUnitModel> lsUnits = new List<TradeUnitModel>();

            foreach (TradeUnitIDNamePair tradeunit in viewModel.TradeUnits)
            {
                if (tradeunit.bSelected)
                {
                    // The dialog gives back only IDs, so each selected ID is mapped back to its
                    // tree unit; IDs that no longer match a unit are skipped.
                    TradeTreeUnitModel tc = TradeUnits.FirstOrDefault(c => { return c.ID == tradeunit.nID; });

                    if (tc != null)
                    {
                        lsUnits.Add(tc.DataObject);
                    }
                }
            }

            // Nothing selected in the dialog: leave the workspace unchanged and not marked
            // changed.
            if (lsUnits.Count < 1)
            {
                return;
            }

            WorkspaceIsChanged = true;

            List<TacticItem> tactics = new List<TacticItem>();
            List<CTacticsParameterSelect> arg = new List<CTacticsParameterSelect>();

            // Every formula of the source unit is gathered along with all its parameters, each
            // keyed by the formula's Master code.
            foreach (TradeFormularModel formular in firstUnit.DataObject.Formulars)
            {
                tactics.Add(new TacticItem(formular.TacticSetting.Master));

                foreach (CTacticsParameter parameter in formular.TacticSetting.Parameters)
                {
                    // Parameters are sent keyed by formula code so the Cover and Append paths can
                    // match them to the right formula on each target.
                    arg.Add(new CTacticsParameterSelect(formular.TacticSetting.Master.Code, true, parameter, false));
                }
            }

            //公式
            switch (viewModel.AddType)
            {
                case EAddType.Cover:
                    {
                        CoverTradeFormulas(lsUnits, tactics, arg);
                        break;
                    }
                case EAddType.Add:
                    {
                        AppendTradeFormular(lsUnits, tactics, arg);
                        break;
                    }
                case EAddType.Delete:
                    {
                        // Remove needs only the formula list; parameters do not matter when
                        // formulas are taken away.
                        RemoveTradeFormular(lsUnits, tactics);
                        break;
                    }
            }

            //设置
            if (viewModel.EnableSetTrade)
            {
                foreach (TradeUnitModel lsunt in lsUnits)
                {
                    // CopyFrom fills the target's existing settings object, so the reference held
                    // by StrategyTradeSetting stays the same.
                    lsunt.StrategyTradeSetting.TradeSetting.CopyFrom(firstUnit.DataObject.StrategyTradeSetting.TradeSetting);
                }

                // All changed settings are sent to the service in one call after every copy is
                // done.
                m_ProgramTradeService.SetStrategySetting(lsUnits.Select(c => { return c.StrategyTradeSetting; }).ToList());
            }
            #endregion
        }

        /// <summary>
        /// 策略单元公式参数复制
        /// </summary>
        private void TacticsAryCopy_Executed()
        {
            List<TradeTreeUnitModel> selectUnits = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();

            if (selectUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            selectUnits.Sort((a, b) => { return a.Seq.CompareTo(b.Seq); });

            TradeTreeUnitModel firstUnit = selectUnits.First();

            // Parameter copy needs at least one formula on the source unit; with none there is
            // nothing to copy and the dialog is never opened.
            if (firstUnit.DataObject.Formulars.Count < 1)
            {
                MessageBoxService.ShowMessage("选择的策略单元无公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Other units are offered only when loaded and not the source unit, matched by ID, so
            // the source cannot copy onto itself.
            TacticAryCopyViewModel copyViewModel = new TacticAryCopyViewModel(firstUnit.DataObject.Formulars.Select(c => { return c.TacticSetting; }).ToArray(),
                TradeUnits.
                Where(d => d.DataObject.Loaded && d.DataObject.ID != firstUnit.DataObject.ID).
                Select(c => { return c.DataObject; }).ToArray());

            TacticArgCopyUC v2 = new TacticArgCopyUC(copyViewModel);

            FormOptions formOptions = new FormOptions("策略交易--公式参数复制")
            {
                Owner = null,
                FormSize = v2.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };

            IModuleService shell = ServiceLocator.Current.GetInstance<IModuleService>();

            if (shell.DialogUserControl(v2, formOptions) == DialogResult.OK)
            {
                SyncFormulaCopy(copyViewModel);
            }
        }

        /// <summary>
        /// 策略单元及状态区所有设置重新加载
        /// </summary>
        private void ReloadTactics_Executed()
        {
            #region 检查
            // Only loaded units with at least one user-type formula take part.
            List<TradeTreeUnitModel> selectTreeUnits = ReadSelectedTradeTreeUnits().
                Where(c => c.DataObject.Loaded && c.DataObject.Formulars.FindIndex(d => { return d.TacticSetting.Master.IsUserType; }) >= 0).
                ToList();

            if (selectTreeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择加载了用户公式的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            #endregion

            ITacticManagerService tacticManagerService = ServiceLocator.Current.GetInstance<ITacticManagerService>();

            // Only compiled user-type formulas are reloaded, so units showing only built-in
            // formulas were already filtered out above.
            List<CFuncModel> lsTactics = tacticManagerService.ReadFilterFormulars(c => c.IsCompile && c.IsUserType);

            if (lsTactics.Count < 1)
            {
                MessageBoxService.ShowMessage("没有可供重新加载的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The reload runs on a pool thread after Start, so this method returns before
            // reloading ends; the units list and formula list are captured here and must not be
            // changed by the caller meanwhile.
            Task t = new Task(() =>
                {
                    // IsRemove is false, so formulas are reloaded in place rather than taken off
                    // the units.
                    HandleReLoadTactics(null, new ReLoadTacticEventArgs()
                        {
                            Tactics = lsTactics,
                            IsRemove = false,
                            AllUnits = selectTreeUnits
                        });
                });

            t.Start();
        }

        #endregion

        #region TreeUnitsTrade
        /// <summary>
        /// 策略单元及状态区批量添加副图商品
        /// </summary>
        private void AppendSubGoods_Executed()
        {
            #region 检查
            List<TradeTreeUnitModel> selectUnits = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();

            if (selectUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            IModuleService shell = ServiceLocator.Current.GetInstance<IModuleService>();
            ScreenGoodsAppendSubModel screenGoods = shell.ShowGoodsAppendSubView();

            if (screenGoods == null)
            {
                return;
            }

            List<GoodsKey> sepcGoods = new List<GoodsKey>();

            switch (screenGoods.AppendSubType)
            {
                case EScreenGoodsAppendSubType.DesignGoods:
                    {
                        // DesignGoods uses the goods the user picked; ActiveGoods uses the goods
                        // of the picked plate.
                        sepcGoods.AddRange(screenGoods.DesignGoods);

                        break;
                    }
                case EScreenGoodsAppendSubType.MainGoods:
                    {
                        sepcGoods.AddRange(screenGoods.DesignPlateGoods);                        
                        break;
                    }
            }

            List<GoodsSettingModel> lsDesignGoods = new List<GoodsSettingModel>();
            string codeid = string.Empty;
            string name = string.Empty;
            IGoodsSettingService goodsSettingService = ServiceLocator.Current.GetInstance<IGoodsSettingService>();

            foreach (GoodsKey gk in sepcGoods)
            {
                name = GoodsPropertyService.Instance.GetCodeNameByCodeID(gk, ref codeid);

                // Goods are kept only when the lookup leaves codeid empty; codeid is shared across
                // the loop by ref, so each call must set it again.
                if (string.IsNullOrEmpty(codeid))
                {
                    GoodsSettingModel g = goodsSettingService.GetGoodsSettingModelFromDefault(gk);

                    g.GoodsName = name;

                    lsDesignGoods.Add(g);
                }
            }

            #endregion

            Dictionary<TradeUnitModel, List<GoodsSettingModel>> tradeunit2AppendSubGoods = new Dictionary<TradeUnitModel, List<GoodsSettingModel>>();

            foreach (TradeTreeUnitModel st in selectUnits)
            {
                if (screenGoods.AppendSubType == EScreenGoodsAppendSubType.DesignGoods)
                {
                    if (st.DataObject.Goods.Count < 1)
                    {
                        continue;
                    }

                    // The first goods of a unit is taken as its main goods for the bound and
                    // main-contract types.
                    TradeGoodsModel tgmodel = st.DataObject.Goods.First();

                    GoodsSettingModel g = goodsSettingService.GetGoodsSettingModelFromDefault(tgmodel.GoodsSetting.GoodsKey);

                    g.GoodsName = tgmodel.Abbr;

                    // For BoundGoods the design list is rebuilt per unit from its first goods,
                    // replacing any list built above; units with no goods are skipped.
                    lsDesignGoods = new List<GoodsSettingModel>() { g };
                }
                else if (screenGoods.AppendSubType == EScreenGoodsAppendSubType.Main000Goods)
                {
                    if (st.DataObject.Goods.Count < 1)
                    {
                        continue;
                    }

                    TradeGoodsModel tgmodel = st.DataObject.Goods.First();
                    GoodsKey goodsKey = new GoodsKey(tgmodel.GoodsSetting.GoodsKey);
                    // The key is copied first so the call fills a new key and leaves the unit's
                    // own goods key untouched.
                    GoodsPropertyService.Instance.GetMain000Or888CodeID(tgmodel.GoodsSetting.GoodsKey, true, goodsKey);

                    GoodsSettingModel g = goodsSettingService.GetGoodsSettingModelFromDefault(goodsKey);
                    g.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goodsKey, ref codeid);

                    lsDesignGoods = new List<GoodsSettingModel>() { g };
                }
                else if (screenGoods.AppendSubType == EScreenGoodsAppendSubType.Main999Goods)
                {
                    if (st.DataObject.Goods.Count < 1)
                    {
                        continue;
                    }

                    TradeGoodsModel tgmodel = st.DataObject.Goods.First();
                    GoodsKey goodsKey = new GoodsKey(tgmodel.GoodsSetting.GoodsKey);
                    GoodsPropertyService.Instance.GetMain999CodeID(tgmodel.GoodsSetting.GoodsKey, goodsKey);

                    GoodsSettingModel g = goodsSettingService.GetGoodsSettingModelFromDefault(goodsKey);
                    g.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goodsKey, ref codeid);

                    lsDesignGoods = new List<GoodsSettingModel>() { g };
                }

                // For DesignGoods and ActiveGoods the same design list serves every unit; for the
                // per-unit types it holds one goods taken from that unit.
                List<GoodsSettingModel> lsSubGoods = shell.GetAppendSubGoodsSettingModel(screenGoods.SelectTerms, lsDesignGoods);

                // Units that get no companion goods are left out, so Cover never clears a unit
                // that would receive nothing.
                if (lsSubGoods.Count > 0)
                {
                    tradeunit2AppendSubGoods.Add(st.DataObject, lsSubGoods);
                }
            }

            // No unit got goods, so the workspace is not marked changed.
            if (tradeunit2AppendSubGoods.Count < 1)
            {
                return;
            }

            WorkspaceIsChanged = true;

            switch (screenGoods.AddType) 
            {
                case EAddType.Cover:
                    {
                        // Each unit is handled alone because each has its own goods list.
                        foreach (KeyValuePair<TradeUnitModel, List<GoodsSettingModel>> item in tradeunit2AppendSubGoods)
                        {
                            CoverTradeGoods(new List<TradeUnitModel>() { item.Key }, item.Value, screenGoods.IgnoreSameMain);
                        }

                        break;
                    }
                case EAddType.Add:
                    {
                        foreach (KeyValuePair<TradeUnitModel, List<GoodsSettingModel>> item in tradeunit2AppendSubGoods)
                        {
                            AppendTradeGoods(new List<TradeUnitModel>() { item.Key }, item.Value, screenGoods.IgnoreSameMain);
                        }

                        break;
                    }
                case EAddType.Delete:
                    {
                        foreach (KeyValuePair<TradeUnitModel, List<GoodsSettingModel>> item in tradeunit2AppendSubGoods)
                        {
                            RemoveTradeGoods(new List<TradeUnitModel>() { item.Key }, item.Value);
                        }

                        break;
                    }
            }
        }

        private void CoverTradeGoods(List<TradeUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods, bool ignoreMainSame = false)
        {
            // 覆盖方式,先清除商品合约数据
            foreach (TradeUnitModel unit in tradeunitlist)
            {
                // Every unit is cleared first; a failure is shown but does not stop the loop, so
                // the goods are still appended to that unit.
                torsafen.NativeError err = m_ProgramTradeService.ClearTradeGoods(unit);
                if (err != null && err.no != torsafen.NativeErrCode.EN_OK)
                {
                    MessageBoxService.ShowMessage(String.Format("在策略单元:{0}上清空商品合约链失败，原因:{1}",
                        (unit as UnitNameBaseModel).ShowName, err.note), "提示", MessageButton.OK, MessageIcon.Information);
                }
            }

            // Adjust runs only after the append, once each unit holds its new goods.
            if (lsGoods.Count > 0)
            {
                AppendTradeGoods(tradeunitlist, lsGoods, ignoreMainSame);

                foreach (TradeUnitModel unit in tradeunitlist)
                {
                    m_ProgramTradeService.AdjustTradeGoods(unit);
                }
            }
            else
            {
                // With an empty goods list the units stay cleared and only the code IDs are sent
                // on.
                SendCodeId();
            }
        }
        #endregion
    }
}
