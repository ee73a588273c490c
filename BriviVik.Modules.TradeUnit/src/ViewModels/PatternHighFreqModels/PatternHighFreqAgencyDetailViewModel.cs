/*
 * Holds the high-frequency info rows shown for the focused trade unit and sends operator actions
 * out as published events. The view plugs in its delegates (focus, column fitting, filtering,
 * reading the selected row) and feeds back its visible row count; the view model calls those
 * delegates only when they are set. BindDataHighFreqInfos fills HighFreqInfos from the unit's
 * HighFreqManager, either in full or with only new keys, and empties NewInfoKeys so the next
 * incremental call sees only later arrivals. SendParamEvent and SendEventItem get
 * ISysGeneralEventService from the ServiceLocator and publish through it. TradeUint is assigned
 * from outside and must be set before SendEventItem runs.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Common.ViewModels;
using System.ComponentModel.Composition;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using System.ComponentModel;
using BriviVik.Modules.TradeUnit.Views.PatternHighFreqViews;
using DevExpress.Mvvm;
using System.Linq;
using DalnoTia.Modules.Interfaces.TradeUnit;
using Microsoft.Practices.ServiceLocation;

namespace BriviVik.Modules.TradeUnit.ViewModels.PatternHighFreqModels
{
    /// <summary>
    /// NonShared: every import gets a new instance, so the delegates, counters and TradeUint belong
    /// to one view.
    /// </summary>
    [Export(typeof(PatternHighFreqAgencyDetailViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PatternHighFreqAgencyDetailViewModel : BaseDocumentGangedViewModel
    {
        #region 属性
        //模型当前选择交易单元
        public PatternHighFreqCurrentTradeUint TradeUint { get; set; }
        /// <summary>
        /// 显示的信息
        /// </summary>
        public BindingList<CPatternHighFreqInfo> HighFreqInfos { get; private set; }

        /// <summary>
        /// 快速自适应
        /// </summary>
        public Action BestFitColumnsAction { get; set; }
        /// <summary>
        ///显示用高频交易信息数量
        /// </summary>
        private int InfoVisibleRowCount = 0;
        /// <summary>
        /// 高频交易信息数量
        /// </summary>
        private int InfosCount = 0;

        /// <summary>
        /// 定焦
        /// </summary>
        public Action SetFocusedRowHandleAction { get; set; }

        /// <summary>
        /// 自动筛选
        /// </summary>
        public Action<string> SetAutoFilterValueAction { get; set; }

        /// <summary>
        /// 取消自动筛选
        /// </summary>
        public event EventHandler<EventArgs> ClearColumnsFilterEvent;

        /// <summary>
        /// 取消自动筛选
        /// </summary>
        public Action ClearColumnsFilterAction { get; set; }

        /// <summary>
        /// 设置自动筛选的通知消息
        /// </summary>
        public event EventHandler<PatternHighFreqAgencyLogSetAutoFilterValueEventArgs> SetAutoFilterValueEvent;
        /// <summary>
        /// 获取紧急操作的当前选择行
        /// </summary>
        public Func<CPatternHighFreqInfo> ReadCurrentHighFreqInfoFunc { get; set; }

        /// <summary>
        /// 获取可见行数命令
        /// </summary>
        public DelegateCommand<object> GetVisibleRowCountCommand { get; set; }

        /// <summary>
        /// 按操作源筛选命令
        /// </summary>
        public DelegateCommand<object> MiFilterEventSourceCommand { get; set; }

        #endregion

        /// <summary>
        /// The injected service is not kept; nothing in this class uses it.
        /// </summary>
        [ImportingConstructor]
        public PatternHighFreqAgencyDetailViewModel(IPatternHighFreqService service)
        {
            // The grid binds to this list, so it is created once and then only changed in place.
            HighFreqInfos = new BindingList<CPatternHighFreqInfo>();
            GetVisibleRowCountCommand = new DelegateCommand<object>(GetVisibleRowCount_Executed);
            MiFilterEventSourceCommand = new DelegateCommand<object>(MiFilterEventSource_Executed);
        }

        /// <summary>
        /// 执行SourceCommand命令
        /// </summary>
        /// <param name="AutoFilterValue"></param>
        private void MiFilterEventSource_Executed(object AutoFilterValue)
        {
            // With no selected row the command does nothing at all, neither filtering nor
            // clearing.
            CPatternHighFreqInfo patternHighFreqInfo = ReadCurrentHighFreqInfoFunc?.Invoke();
            if (patternHighFreqInfo == null)
                return;
            // The parameter acts as a toggle: null filters by the selected row's Source, both in
            // this grid and through SetAutoFilterValueEvent; any other value clears the filters
            // here and raises ClearColumnsFilterEvent.
            if (AutoFilterValue == null)
            {
                SetAutoFilterValueAction?.Invoke(patternHighFreqInfo.Source);
                SetAutoFilterValueEvent?.Invoke(this, new PatternHighFreqAgencyLogSetAutoFilterValueEventArgs { highFreqInfoSource = patternHighFreqInfo.Source });
            }
            else
            {
                ClearColumnsFilterAction?.Invoke();
                ClearColumnsFilterEvent?.Invoke(this, new EventArgs());
            }
        }

        #region 定焦

        /// <summary>
        /// 高频交易信息定焦
        /// </summary>
        public void SetInfosFocusedRowHandle()
        {
            // Focusing is requested only when there is at least one row.
            if (HighFreqInfos.Count > 0)
            {
                SetFocusedRowHandleAction?.Invoke();
            }
        }
        #endregion

        /// <summary>
        /// The view reports how many rows fit on screen; the value must be a boxed int, since
        /// unboxing any other type throws.
        /// </summary>
        private void GetVisibleRowCount_Executed(object RowCount)
        {
            if (RowCount != null)
                InfoVisibleRowCount = (int)RowCount;
        }

        /// <summary>
        /// 快速自适应
        /// </summary>
        public void BestFitColumnsHighFreqInfosCount()
        {
            // Columns are refit only while every row still fits on screen, and only when the row
            // count has changed since the last fit. Example: with 10 visible rows, InfosCount 8
            // and 15 rows now, InfosCount becomes 15 and a fit runs. On the next call 15 <= 10
            // fails, so no more fits happen until the reported visible count reaches 15.
            if (InfoVisibleRowCount >= 1 && InfosCount <= InfoVisibleRowCount)
            {
                if (HighFreqInfos.Count > 0 && InfosCount != HighFreqInfos.Count)
                {
                    InfosCount = HighFreqInfos.Count;
                    BestFitColumnsAction?.Invoke();
                }
            }
        }

        /// <summary>
        /// 发送紧急操作事件
        /// </summary>
        /// <param name="lsInfos"></param>
        /// <param name="setting"></param>
        public void SendParamEvent(List<CPatternHighFreqInfo> lsInfos, CPatternHighFreqParamSetting setting)
        {
            // Every published event is addressed only to the unit named in the settings.
            List<string> lsTemp = new List<string>() { setting.PatternUnit.UnitName };
            ISysGeneralEventService srv = ServiceLocator.Current.GetInstance<ISysGeneralEventService>();

            //处理一次，把有多个参数的事件放到一起
            Dictionary<string, List<CTacticsParameter>> ldParam = new Dictionary<string, List<CTacticsParameter>>();
            // Parameters are grouped by EventName so that one event carries all of its keys.
            // Example: (A,k1), (A,k2), (B,k3) give A:[k1,k2] and B:[k3].
            List<CTacticsParameter> li;
            foreach (CTacticsParameter param in setting.Parameters)
            {
                if (!ldParam.TryGetValue(param.EventName, out li))
                {
                    ldParam.Add(param.EventName, li = new List<CTacticsParameter>());
                }
                li.Add(param);
            }

            //发送事件
            foreach (CPatternHighFreqInfo info in lsInfos)
            {
                // One event is published per info and per event name, so 3 infos and 2 groups give
                // 6 publishes.
                foreach (var item in ldParam)
                {
                    // A new dictionary for each publish keeps one group's keys out of the next
                    // group's event.
                    Dictionary<string, string> dRead = new Dictionary<string, string>();
                    dRead["资金账户"] = info.Account;
                    dRead["合约代码"] = info.GoodsCode;
                    dRead["操作源"] = info.Source;
                    foreach (var param in item.Value)
                    {
                        // Parameter keys are written after the three fixed keys, so an EventKey
                        // equal to one of them replaces its value; within a group, the last
                        // duplicate key wins.
                        dRead[param.EventKey] = param.Value;
                    }
                    srv.publishEvent(item.Key, dRead, lsTemp);
                }
            }

        }

        /// <summary>
        /// 发送命令事件
        /// </summary>
        /// <param name="items"></param>
        public void SendEventItem(List<UnitNameItem> items)
        {
            // CurrentTradeUnit may be null, but TradeUint itself must already be assigned.
            var model = TradeUint.CurrentTradeUnit?.DataObject;
            if (model == null)
                return;
            List<string> lsTemp = new List<string> { model.UnitName };
            ISysGeneralEventService srv = ServiceLocator.Current.GetInstance<ISysGeneralEventService>();
            // One dictionary is reused and cleared for each item, so each event carries exactly
            // one GroupName-to-UnitName pair.
            Dictionary<string, string> dParam = new Dictionary<string, string>();
            foreach (var info in items)
            {
                dParam.Clear();
                dParam.Add(info.GroupName, info.UnitName);
                // The item's WorkSpaceName is used as the event name.
                srv.publishEvent(info.WorkSpaceName, dParam, lsTemp);
            }
        }

        /// <summary>
        /// 绑定高频交易
        /// </summary>
        /// <param name="currentUnit"></param>
        /// <param name="bCheckChanged"></param>
        public void BindDataHighFreqInfos(PatternTreeUnitModel currentUnit, bool bCheckChanged)
        {
            // With no unit or no data object, the list is emptied and nothing else changes.
            if (currentUnit == null || currentUnit.DataObject == null)
            {
                if (HighFreqInfos.Count > 0)
                    HighFreqInfos.Clear();
                return;
            }
            // In incremental mode with nothing new, the method returns early and leaves both the
            // list and NewInfoKeys untouched.
            if (bCheckChanged)
            {
                var newKeys = currentUnit.DataObject.HighFreqManager.NewInfoKeys;
                if (newKeys.Count == 0)
                    return;
            }
            // ToList takes a copy first, because the next line clears NewInfoKeys; in incremental
            // mode, clearing before copying would lose the keys to add.
            var keys = bCheckChanged ? currentUnit.DataObject.HighFreqManager.NewInfoKeys.ToList() : currentUnit.DataObject.HighFreqManager.DtInfos.Keys.ToList();
            // Clearing in full mode too keeps keys that the full rebind has already shown from
            // being appended again by the next incremental call.
            currentUnit.DataObject.HighFreqManager.NewInfoKeys.Clear();
            CPatternHighFreqInfo info = null;
            // A full rebind replaces the rows already shown (BatchUpdate(true) clears the list),
            // while incremental mode appends.
            // Keys with no entry in DtInfos are skipped.
            using (HighFreqInfos.BatchUpdate(!bCheckChanged))
            {
                foreach (var key in keys)
                {
                    if (currentUnit.DataObject.HighFreqManager.DtInfos.TryGetValue(key, out info))
                    {
                        HighFreqInfos.Add(info);
                    }
                }
            }
        }
    }
}
