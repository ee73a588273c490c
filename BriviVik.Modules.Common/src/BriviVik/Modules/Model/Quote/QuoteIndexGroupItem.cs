/*
 * Builds a flat list of rows for a tree view of one quote indicator group. The rows are the group
 * itself, one row per formula index in the group, and one row per plot of each formula that has
 * compiled. Rows are linked through ID and ParentID. Each plot row carries an IndexColumn that is
 * marked applied when the formula's variables include that plot's name. The refresh text shown for
 * the group comes from the description of the group's calculation type.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Tactic;
using DalnoTia.Modules.Quote.Services;
using DalnoTia.Modules.Quote.ViewModel.Templates;
using CyvaNix.Common;
using Microsoft.Practices.ServiceLocation;

namespace BriviVik.Modules.Model.Quote
{
    /// <summary>
    /// 指标分组子项
    /// </summary>
    public class QuoteIndexGroupItem : BindableBase
    {
        /// <summary>
        /// Every row produced by GetItems points to the same group. ResetGroupRefreshDesc reads
        /// that group's calculation type.
        /// </summary>
        public QuotesIndexSettingGroup SettingGroup { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// 父ID
        /// </summary>
        public Guid ParentID { get; set; }

        /// <summary>
        /// 行类型
        /// </summary>
        public EQuoteIndexGroupItemType ItemType { get; set; }

        /// <summary>
        /// 自带标识
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// 分组名称
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 刷新说明
        /// </summary>
        public string RefreshDesc { get; set; }

        /// <summary>
        /// 公式名称
        /// </summary>
        public string StrategyName { get; set; }

        /// <summary>
        /// 授权信息
        /// </summary>
        public string StrategyAuth { get; set; }

        /// <summary>
        /// 图形名称
        /// </summary>
        public string PlotName { get; set; }

        /// <summary>
        /// 图形列
        /// </summary>
        public IndexColumn PlotColumn { get; set; }

        /// <summary>
        /// 重置子项刷新说明
        /// </summary>
        public void ResetGroupRefreshDesc()
        {
            // RefreshDesc is a plain auto-property that raises no change notification itself. The
            // explicit RaisePropertyChanged is what lets a bound view update.
            RefreshDesc = NormalCommon.GetDesciption(SettingGroup.IndexCalcType.CalcType);
            RaisePropertyChanged(nameof(RefreshDesc));
        }

        /// <summary>
        /// If no root is given, a group row using the group's own Id is created and placed first.
        /// If a root is given, it is not added to the list, and the new rows attach to root.ID.
        /// Rows are added depth-first: each formula row is followed by its plot rows.
        /// </summary>
        public static List<QuoteIndexGroupItem> GetItems(QuotesIndexSettingGroup group,bool mulGroup, QuoteIndexGroupItem root = null)
        {
            List<QuoteIndexGroupItem> lsItems = new List<QuoteIndexGroupItem>();
            if (root == null)
            {
                root = new QuoteIndexGroupItem()
                {
                    SettingGroup = group,
                    ID = group.Id,
                    ItemType = EQuoteIndexGroupItemType.Group,
                    Tag = group,
                    GroupName = group.Name,
                    RefreshDesc = NormalCommon.GetDesciption(group.IndexCalcType.CalcType),
                };
                lsItems.Add(root);
            }
            var svc = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            group.IndexSetting.TacticIndexs.ForEach(t =>
            {
                // Formula and plot rows get a fresh Guid on every call, so their IDs differ
                // between two calls for the same group.
                var strategyItem = new QuoteIndexGroupItem()
                {
                    SettingGroup = group,
                    ID = Guid.NewGuid(),
                    ParentID = root.ID,
                    ItemType = EQuoteIndexGroupItemType.Strategy,
                    Tag = t,
                    StrategyName = t.TacticCode,
                    StrategyAuth = t.TacticAuth,
                };
                lsItems.Add(strategyItem);
                // A formula that cannot be found, is not compiled, or has no native strategy still
                // gets its own row, but no plot rows.
                var mdl = svc.GetStrategy(t.TacticCode, true, t.TacticAuth);
                if (mdl != null && mdl.IsCompile && mdl.NativeStrategy != null)
                {
                    mdl.NativeStrategy.GetPlotInfo().ForEach(p =>
                    {
                        lsItems.Add(new QuoteIndexGroupItem()
                        {
                            SettingGroup = group,
                            ID = Guid.NewGuid(),
                            ParentID = strategyItem.ID,
                            ItemType = EQuoteIndexGroupItemType.Plot,
                            Tag = p,
                            PlotName = p.strName,
                            PlotColumn = new IndexColumn(new IndexSnapshot(group.Id, group.Name,t.TacticCode,t.TacticAuth, p.strName, mulGroup).ConvertFrom(), t.TacticCode, t.TacticAuth)
                            {
                                Applied = t.Vars.Exists(c => c.Name.Equals(p.strName))
                            },
                        });
                    });
                }
            });
            return lsItems;
        }


    }
}
