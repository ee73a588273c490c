/*
 * Keeps a client-side view of algorithmic parent orders and their child orders in step with a
 * native algorithm manager, and manages the trading templates stored there. The native side pushes
 * changes through OnAlgoOrderChg, and InitTotalDatas rebuilds everything from a full query. Both
 * replace m_TotalDatas as a whole dictionary keyed by the native order index. RefreshDatas then
 * runs three steps in order: it rebuilds the account and goods check filters, filters orders by
 * those checks into OriginalShownDatasBackUp, and filters that backup by run state into
 * OriginalShownDatas. Template lookups read the system settings service, while loading, saving and
 * deleting templates go through the native manager with algorithm type 1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using CyvaNix.Common;
using System.Xml.Linq;
using System.Threading.Tasks;
using BriviVik.Common;
using BriviVik.Modules.Model;
using GoodsProperty = ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Trade.Services
{
    [Export(typeof(IAlgorithmTradeService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CAlgorithmTradeHelper : CNativeAlgoDataSpi, IAlgorithmTradeService
    {
        /// <summary>
        /// The static field resolves the shared exported service when the type is first used, so
        /// Instance returns that container-managed object rather than any instance built by hand.
        /// </summary>
        private static IAlgorithmTradeService m_Instance = ServiceLocator.Current.GetInstance<IAlgorithmTradeService>();
        public static CAlgorithmTradeHelper Instance
        {
            get
            {
                // The `as` cast yields null if the registered IAlgorithmTradeService is some other
                // implementation.
                return m_Instance as CAlgorithmTradeHelper;
            }
        }

        public CNativeAlgoManager m_NativeAlgoManager;
        private bool m_inited = false;
        /// <summary>
        /// Holds the account/goods-filtered orders from the last RefreshShowDatas.
        /// UpdateOriginalOrder filters this list by run state, so changing eShowType never needs a
        /// new query.
        /// </summary>
        private List<CAlgorithmTradeOriginalOrder> OriginalShownDatasBackUp;     //保存刷新数据前的数据
        public Dictionary<InvestorAccountID, bool> DTAccountChecks;  // 账号勾选状态，查询时确定
        public Dictionary<GoodsProperty.GoodsKey, bool> DTGoodsChecks;    // 商品勾选状态，查询时确定
        public List<CAlgorithmTradeOriginalOrder> OriginalShownDatas;        // 展示单列表
        public List<CAlgorithmTradeSplitedOrder> SplitedShownDatas;         // 挂单列表
        private bool m_IsAllSelected;    // 全选状态
        /// <summary>
        /// Keyed by the native algo order index. Values carry a 1-based display Index that is kept
        /// contiguous as finished orders are removed.
        /// </summary>
        private Dictionary<long, CAlgorithmTradeOriginalOrder> m_TotalDatas = new Dictionary<long, CAlgorithmTradeOriginalOrder>();        // 报单数据
        /// <summary>
        /// Passed as the algorithm type to every native manager call that takes one. The template
        /// methods pass their own literal 1 instead.
        /// </summary>
        private int m_AlgoType = 1;
        /// <summary>
        /// While true, all three refresh steps return at once, so the lists that StopRefresh
        /// emptied stay empty until RestartRefresh.
        /// </summary>
        private bool bReseting;        // 在清空后刷新时，维持清空后的状态
        public Dictionary<string, CAlgorithmTradeTemplateSettings> AllTemplatesSettings = new Dictionary<string, CAlgorithmTradeTemplateSettings>();
        public CAlgorithmTradeHelper()
        {
            DTAccountChecks = new Dictionary<InvestorAccountID, bool>();
            DTGoodsChecks = new Dictionary<GoodsProperty.GoodsKey, bool>();
            OriginalShownDatas = new List<CAlgorithmTradeOriginalOrder>();
            OriginalShownDatasBackUp = new List<CAlgorithmTradeOriginalOrder>();
            SplitedShownDatas = new List<CAlgorithmTradeSplitedOrder>();
            IsOpened = false;
            bReseting = false;
            // All four run states start visible, so UpdateOriginalOrder removes nothing until the
            // user clears a flag.
            eShowType = EShowType.Running | EShowType.Paused | EShowType.Canceled | EShowType.Finished;
            bSortingDirection = true;
            nSortingColumn = 1;
            m_NativeAlgoManager = new CNativeAlgoManager();
        }

        public void Init()
        {
            // Init must run before the template lookups, which return null while m_inited is
            // false. RegisterSpi makes this object the receiver of the native OnAlgoOrderChg
            // callbacks.
            m_NativeAlgoManager.Init(AppConfig.Instance.User.Code);
            m_NativeAlgoManager.RegisterSpi(this);
            SetAlgoCenter(ServiceLocator.Current.GetInstance<ISysSettingService>().SystemSetting.AlgoCenterSetting);
            m_inited = true;
        }

        public void ApplyAlgoCenterSetting(CAlgoCenterSetting setting)
        {
            // The work runs on a thread-pool task, so the caller returns before the native
            // parameters are pushed and the settings are written.
            Task task = new Task(() => ApplyAlgoCenterSettingSyn(setting));
            task.Start();
        }

        private void ApplyAlgoCenterSettingSyn(CAlgoCenterSetting setting)
        {
            var systemSettingService = ServiceLocator.Current.GetInstance<ISysSettingService>();
            // The comparison must come before CopyFrom. Once the new values are copied into the
            // stored setting, the two would always compare equal and the native manager would
            // never be updated.
            CheckSetAlgoCenter(systemSettingService.SystemSetting, setting);
            systemSettingService.SystemSetting.AlgoCenterSetting.CopyFrom(setting);
            systemSettingService.SerializerSysSettings();
        }

        private void CheckSetAlgoCenter(CSystemSetting orginalSetting, CAlgoCenterSetting algoCenterSetting)
        {
            // Only these four interval and instrument fields trigger a native re-initialisation.
            // Changes to other fields, such as templates, are only persisted.
            if (orginalSetting.AlgoCenterSetting.SameinstrumentType != algoCenterSetting.SameinstrumentType
                || orginalSetting.AlgoCenterSetting.same_instrument_interval_millsecs != algoCenterSetting.same_instrument_interval_millsecs
                || orginalSetting.AlgoCenterSetting.AlgoTradeCenterInterval != algoCenterSetting.AlgoTradeCenterInterval
                || orginalSetting.AlgoCenterSetting.exec_interval_millsecs != algoCenterSetting.exec_interval_millsecs)
            {
                SetAlgoCenter(algoCenterSetting);
            }
        }

        private void SetAlgoCenter(CAlgoCenterSetting algoCenterSetting)
        {
            // The setting is converted to its tag structure and serialised to a string before it
            // is handed to the native manager.
            m_NativeAlgoManager.InitAlgoTradeParam(m_AlgoType, algoCenterSetting.ConvertToTagStruct().ObjectToString());
        }

        public override void OnAlgoOrderChg(NativeAlgoOrder algoOrder, List<NativeOrderRecord> subOrders)
        {
            if (algoOrder == null)
            {
                return;
            }

            // The dictionary is changed on a copy and swapped in at the end, so any code still
            // enumerating the old m_TotalDatas reference never sees it change mid-loop. The order
            // objects themselves are shared, so the Index renumbering below touches objects the
            // old dictionary also holds.
            Dictionary<long, CAlgorithmTradeOriginalOrder> tmpAlgoOrders = new Dictionary<long, CAlgorithmTradeOriginalOrder>(m_TotalDatas);
            if (tmpAlgoOrders.ContainsKey(algoOrder.index))   // 说明该算法交易母单被管理了
            {
                CAlgorithmTradeOriginalOrder tmpOriginalOrder = tmpAlgoOrders[algoOrder.index];
                // A finished order is dropped and the orders after it are renumbered. For example,
                // with Index 1, 2, 3, finishing Index 2 gives findIndex 1; after removal the count
                // is 2, so the element at position 1 (formerly Index 3) becomes Index 2.
                if (algoOrder.status == NativeAlgoStatus.ALGO_STATUS_FINISHED)    // 算法交易母单报单终止了
                {
                    var findIndex = tmpOriginalOrder.Index - 1;
                    tmpAlgoOrders.Remove(algoOrder.index);
                    ResetOriginalOrderIndex(findIndex, tmpAlgoOrders);
                }
                else
                {
                    // A fresh wrapper is built from the native data but keeps the old display
                    // Index, the known child orders and the user's check state, so an update never
                    // reorders rows or loses selections.
                    var originalOrder = new CAlgorithmTradeOriginalOrder(tmpOriginalOrder.Index, algoOrder);
                    // The error is reported only when the detail status changes to error, so
                    // repeated error updates for the same order raise a single message.
                    if (algoOrder.detailStatus == NativeAlgoDetailStatus.ALGO_DETAIL_ERROR && tmpOriginalOrder.algoDetailStatus != algoOrder.detailStatus)
                    {
                        ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE_NOTIFY, ENotifyMsgLevel.Error,string.Format("算法交易母单{0}下单失败: {1}", originalOrder.Index, originalOrder.strRunningInfos));
                    }
                    if (tmpOriginalOrder.SpliteOrders.Count > 0)
                    {
                        originalOrder.SpliteOrders.AddRange(tmpOriginalOrder.SpliteOrders);
                    }

                    originalOrder.bCheckState = tmpOriginalOrder.bCheckState;
                    tmpAlgoOrders[algoOrder.index] = originalOrder;
                    UpdateSpliteOrders(originalOrder, subOrders);
                }
            }
            else if (algoOrder.status != NativeAlgoStatus.ALGO_STATUS_FINISHED)   // 还没管理该算法交易母单
            {
                // A newly seen, unfinished order is numbered after all managed orders. An order
                // that is already finished when first seen is ignored.
                var originalOrder = new CAlgorithmTradeOriginalOrder(tmpAlgoOrders.Count + 1, algoOrder);
                if (algoOrder.detailStatus == NativeAlgoDetailStatus.ALGO_DETAIL_ERROR)
                {
                    ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE_NOTIFY, ENotifyMsgLevel.Error ,string.Format("算法交易母单{0}下单失败: {1}", originalOrder.Index, originalOrder.strRunningInfos));
                }
                UpdateSpliteOrders(originalOrder, subOrders);

                tmpAlgoOrders.Add(originalOrder.Seq, originalOrder);
            }

            m_TotalDatas = tmpAlgoOrders;
        }

        public void Reset()
        {
            if (m_NativeAlgoManager == null)
            {
                return;
            }

            m_NativeAlgoManager.Reset();
            InitTotalDatas();
        }
        /// <summary>
        /// 刷新账号和产品勾选状态，展示数据
        /// </summary>
        public void RefreshDatas()
        {
            RefreshAccountAndGoods();
            RefreshShowDatas();
            UpdateOriginalOrder();
        }

        private void UpdateSpliteOrders(CAlgorithmTradeOriginalOrder tmpOriginalOrder, List<NativeOrderRecord> subOrders)
        {
            // Each native record is matched to an existing child by Seq == OrderIndex. A match is
            // replaced but keeps its SubIndex. An unmatched record is appended with SubIndex Count
            // + 1, e.g. a third child after two existing ones gets 3.
            if (subOrders.Count > 0)
            {
                foreach (var itemNativeOrderRecord in subOrders)
                {
                    var fndIdx = tmpOriginalOrder.SpliteOrders.FindIndex(c => c.Seq == itemNativeOrderRecord.OrderIndex);
                    if (fndIdx >= 0)
                    {
                        tmpOriginalOrder.SpliteOrders[fndIdx] = new CAlgorithmTradeSplitedOrder(tmpOriginalOrder.SpliteOrders[fndIdx].SubIndex, itemNativeOrderRecord);
                    }
                    else
                    {
                        tmpOriginalOrder.SpliteOrders.Add(new CAlgorithmTradeSplitedOrder(tmpOriginalOrder.SpliteOrders.Count + 1, itemNativeOrderRecord));
                    }
                }
            }
        }

        private void ResetOriginalOrderIndex(int findIndex, Dictionary<long, CAlgorithmTradeOriginalOrder> totalDatas)
        {
            var totalDatasCount = totalDatas.Count;
            // Nothing happens when the removed order was last. Otherwise every entry from position
            // findIndex on, in dictionary enumeration order, gets Index position + 1.
            if (findIndex <= totalDatasCount - 1)
            {
                for (var index = findIndex; index < totalDatasCount; index++)
                {
                    totalDatas.ElementAt(index).Value.Index = index + 1;
                }
            }
        }

        public void InitTotalDatas()
        {
            Dictionary<long, CAlgorithmTradeOriginalOrder> tmpAlgoOrders = new Dictionary<long, CAlgorithmTradeOriginalOrder>();

            List<NativeAlgoOrder> totalAlgoOrders = new List<NativeAlgoOrder>();
            // A non-zero error number from the query leaves m_TotalDatas unchanged and skips the
            // refresh.
            if (m_NativeAlgoManager.GetAlgoOrder(m_AlgoType, ref totalAlgoOrders).no != 0)
            {
                return;
            }

            // Sorting by native index gives display numbers in creation order. The counter
            // advances only for unfinished orders, so Index values run 1..n with no gaps.
            List<NativeAlgoOrder> totalSortAlgoOrders = totalAlgoOrders.OrderBy(x => x.index).ToList();
            List<NativeOrderRecord> orderRecordFilters = new List<NativeOrderRecord>();
            var index = 1;
            var tmpOldDatas = m_TotalDatas;
            foreach (var itemAlgoOrder in totalSortAlgoOrders)
            {
                if (itemAlgoOrder.status == NativeAlgoStatus.ALGO_STATUS_FINISHED)
                {
                    continue;
                }

                var algoOrder = new CAlgorithmTradeOriginalOrder(index++, itemAlgoOrder);
                // The check state is carried over from the previous data for orders that are still
                // present, so a full rebuild keeps the user's row selections.
                if (tmpOldDatas.ContainsKey(itemAlgoOrder.index))
                {
                    algoOrder.bCheckState = tmpOldDatas[itemAlgoOrder.index].bCheckState;
                }

                // The buffer is reused for each order, so it is cleared before it is filled by
                // ref.
                orderRecordFilters.Clear();

                // If the child query fails, the parent is still added but with no child orders.
                // Children are sorted by OrderIndex and numbered from 1.
                if (m_NativeAlgoManager.GetSubOrders(algoOrder.Seq, ref orderRecordFilters).no == 0)
                {
                    List<NativeOrderRecord> subSortOrders = orderRecordFilters.OrderBy(x => x.OrderIndex).ToList();
                    var index1 = 1;
                    foreach (var item in subSortOrders)
                    {
                        algoOrder.SpliteOrders.Add(new CAlgorithmTradeSplitedOrder(index1++, item));
                    }
                }


                tmpAlgoOrders.Add(itemAlgoOrder.index, algoOrder);
            }

            m_TotalDatas = tmpAlgoOrders;
            RefreshDatas();
        }

        #region 展示型

        /// <summary>
        /// 刷新账号和产品勾选状态
        /// </summary>
        private void RefreshAccountAndGoods()
        {
            // Does nothing until the view is open, and also while refreshing is stopped.
            if (!IsOpened || bReseting)
            {
                return;
            }

            List<InvestorAccountID> tmpAccounts = new List<InvestorAccountID>();           // 报单数据中出现的账户
            List<GoodsProperty.GoodsKey> codeTypesStrategy = new List<GoodsProperty.GoodsKey>();    // 报单数据中出现的商品
            // Collects the distinct accounts and goods that appear in the current orders. Sorting
            // gives the check lists a stable order for display.
            foreach (var item in m_TotalDatas.Values)
            {
                if (!tmpAccounts.Exists(c => c.Equals(item.Account)))
                {
                    tmpAccounts.Add(item.Account);
                }
                if (!codeTypesStrategy.Exists(c => c.Equals(item.GoodsKey)))
                {
                    codeTypesStrategy.Add(item.GoodsKey);
                }
            }
            tmpAccounts.Sort();
            codeTypesStrategy.Sort();

            var tmpAccountChecks = new Dictionary<InvestorAccountID, bool>();           // 报单数据中出现的账户
            var tmpGoodsChecks = new Dictionary<GoodsProperty.GoodsKey, bool>();    // 报单数据中出现的商品

            // Known accounts keep their check state and new ones start checked. Accounts no longer
            // present in any order are dropped because the dictionaries are rebuilt from scratch.
            foreach (var item in tmpAccounts)
            {
                if (DTAccountChecks.ContainsKey(item))
                {
                    tmpAccountChecks.Add(item, DTAccountChecks[item]);
                }
                else
                {
                    tmpAccountChecks.Add(item, true);
                }
            }
            foreach (var item in codeTypesStrategy)
            {
                if (DTGoodsChecks.ContainsKey(item))
                {
                    tmpGoodsChecks.Add(item, DTGoodsChecks[item]);
                }
                else
                {
                    tmpGoodsChecks.Add(item, true);
                }
            }

            DTAccountChecks = tmpAccountChecks;
            DTGoodsChecks = tmpGoodsChecks;
        }

        /// <summary>
        /// 刷新展示数据
        /// </summary>
        public void RefreshShowDatas()
        {
            if (!IsOpened || bReseting)
            {
                return;
            }

            List<CAlgorithmTradeOriginalOrder> tmpData = new List<CAlgorithmTradeOriginalOrder>();
            var tmpAccountChecks = DTAccountChecks;
            var tmpGoodsChecks = DTGoodsChecks;
            foreach (var item in m_TotalDatas.Values)
            {
                // An order is shown only if both its account and its goods are present and
                // checked. This relies on RefreshAccountAndGoods having just added entries for
                // every order.
                if (tmpAccountChecks.ContainsKey(item.Account) && tmpAccountChecks[item.Account] == true && tmpGoodsChecks.ContainsKey(item.GoodsKey) && tmpGoodsChecks[item.GoodsKey] == true)
                {
                    tmpData.Add(item);
                }
            }
            // The first visible order becomes the current one and its children fill the child
            // list. With no visible orders, CurrentIndex becomes -1 and the child list is empty.
            if (tmpData.Count > 0)
            {
                CurrentIndex = tmpData.FirstOrDefault().Seq;
                SplitedShownDatas = new List<CAlgorithmTradeSplitedOrder>(tmpData[0].SpliteOrders);
            }
            else
            {
                SplitedShownDatas = new List<CAlgorithmTradeSplitedOrder>();
                CurrentIndex = -1;
            }

            // Check states are restored by Seq from the previous backup, which overrides the state
            // that came from m_TotalDatas.
            foreach (var item in tmpData)
            {
                var findItem = OriginalShownDatasBackUp.Find(c => c.Seq == item.Seq);
                if (findItem != null)
                {
                    item.bCheckState = findItem.bCheckState;
                }
            }

            OriginalShownDatas = tmpData;

            // The backup is a separate list holding the same order objects, so UpdateOriginalOrder
            // can filter it without altering OriginalShownDatas.
            OriginalShownDatasBackUp = tmpData.ToList();
        }

        public void StopRefresh()
        {
            // Stopping sets the flag first, so the refresh steps stay blocked after the shown
            // lists are emptied.
            bReseting = true;
            OriginalShownDatas = new List<CAlgorithmTradeOriginalOrder>();
            SplitedShownDatas = new List<CAlgorithmTradeSplitedOrder>();
        }
        public void RestartRefresh()
        {
            bReseting = false;
        }
        #endregion

        /// <summary>
        /// 判断模板名是否唯一
        /// </summary>
        /// <param name="name">所输入的名字</param>
        /// <returns></returns>
        public bool IsUniqueTemplateName(string name)
        {
            // Checks only the cached AllTemplatesSettings, using the dictionary's exact,
            // case-sensitive string key match.
            if (AllTemplatesSettings.ContainsKey(name))
            {
                return false;
            }
            return true;
        }
        public CAlgorithmTradeTemplate GetAlgorithmTradeTemplate(string codeType)
        {
            // Returns null before Init and for a blank goods code.
            if (!m_inited)
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(codeType))
            {
                return null;
            }

            var systemSetting = ServiceLocator.Current.GetInstance<ISysSettingService>();
            var settings = systemSetting.SystemSetting.AlgoCenterSetting.AlgorithmTradeTemplateSettings;
            CAlgorithmTradeTemplateSettings tmpSettingTemplate = null;
            // The first template whose attached goods match wins. A match is either an exact entry
            // in the ';'-separated list or a category from that list whose exchange/category goods
            // string equals codeType. Templates with no attached goods are skipped.
            foreach (var item in settings)
            {
                if (string.IsNullOrWhiteSpace(item.AttachedGoods))
                {
                    continue;
                }

                var strs = new List<string>(item.AttachedGoods.Split(new char[] { ';' }));
                if (strs.Exists(c => string.Compare(c, codeType) == 0))
                {
                    tmpSettingTemplate = item; break;
                }

                var codeTypes = systemSetting.GetCategoryIDsByStr(item.AttachedGoods);
                if (codeTypes.Exists(c => GoodsKey.GetGoodsEx(c.ExchangeID, c.CategoryCode).Equals(codeType)))
                {
                    tmpSettingTemplate = item; break;
                }
            }

            if (tmpSettingTemplate != null)
            {
                // A new template object is built from the stored one, so callers don't get the
                // settings instance itself.
                return new CAlgorithmTradeTemplate(tmpSettingTemplate.AlgorithmTradeTemplate);
            }
            return null;
        }

        public CAlgorithmTradeTemplate GetAlgorithmNewTradeTemplate(string codeType, CAlgorithmTradeTemplate template)
        {
            string templateName ;
            if (!m_inited || string.IsNullOrWhiteSpace(codeType))
            {
                return null;
            }

            // With no current template, this is the same as a plain lookup by goods.
            if (template == null)
            {
                return GetAlgorithmTradeTemplate(codeType);
            }
            var systemSetting = ServiceLocator.Current.GetInstance<ISysSettingService>();

            templateName = template.TemplateName;
            // The passed template is kept only if the stored template with the same name is
            // attached to codeType by either matching rule. Otherwise the first template attached
            // to the goods is returned, or null.
            var tmpSettingTemplate = systemSetting.SystemSetting.AlgoCenterSetting.AlgorithmTradeTemplateSettings.FirstOrDefault(c => string.Compare(c.AlgorithmTradeTemplate.TemplateName, templateName) == 0);

            if (tmpSettingTemplate != null && !string.IsNullOrWhiteSpace(tmpSettingTemplate.AttachedGoods))
            {
                var strs = new List<string>(tmpSettingTemplate.AttachedGoods.Split(new char[] { ';' }));
                if (strs.Exists(c => string.Compare(c, codeType) == 0))
                {
                    return template;
                }
                var codeTypes = systemSetting.GetCategoryIDsByStr(tmpSettingTemplate.AttachedGoods);
                if (codeTypes.Exists(c => GoodsKey.GetGoodsEx(c.ExchangeID, c.CategoryCode).Equals(codeType)))
                {
                    return template;
                }
            }
            return GetAlgorithmTradeTemplate(codeType);
        }

        public bool ValidatingSendOrderAlgoTemplate(CAlgorithmTradeTemplate template)
        {
            if (template == null)
            {
                return false;
            }

            return ValidatingAlgoTemplate(template);
        }

        public bool ValidatingAlgoTemplate(CAlgorithmTradeTemplate algoTradeSetting)
        {
            bool be = true;
            // Returns false at the first failed rule. Several ranges apply only in their mode:
            // SingleNum (≥1) and SingleRange (0–99) when bSingleOrHandicap is true, and
            // HandicapPercent (0–99) when it is false.
            if (algoTradeSetting.RunMinNum < 0 || algoTradeSetting.RunMinNum > int.MaxValue) 
            {
                return be = false;
            }
            if (algoTradeSetting.SingleNum < 1 || algoTradeSetting.SingleNum > int.MaxValue)
            {
                if (algoTradeSetting.bSingleOrHandicap)
                {
                    return be = false;
                }
            }
            if (algoTradeSetting.SingleRange < 0 || algoTradeSetting.SingleRange > 99)
            {
                if (algoTradeSetting.bSingleOrHandicap)
                {
                    return be = false;
                }
            }
            if (algoTradeSetting.HandicapPercent < 0 || algoTradeSetting.HandicapPercent > 99)
            {
                if (!algoTradeSetting.bSingleOrHandicap)
                {
                    return be = false;
                }
            }
            // OffsetHops must lie in -10..10 whatever the mode.
            if (algoTradeSetting.OffsetHops < -10 || algoTradeSetting.OffsetHops > 10)
            {
                return be = false;
            }

            if (algoTradeSetting.MinOrderHandicaps < 0 || algoTradeSetting.MinOrderHandicaps > int.MaxValue)
            {
                if (algoTradeSetting.bOrderDependency)
                {
                    return be = false;
                }
            }
            if (algoTradeSetting.OrderSpan < 0 || algoTradeSetting.OrderSpan > int.MaxValue)
            {
                if (algoTradeSetting.bTimeDependency)
                {
                    be = false;
                }
            }
            if (algoTradeSetting.OrderSpanRange < 0 || algoTradeSetting.OrderSpanRange > 99)
            {
                if (algoTradeSetting.bTimeDependency)
                {
                    return be = false;
                }
            }
            // TotalTime must be 1..50000, but only when bTimeDependency is false. The OrderSpan
            // and OrderSpanRange checks above apply when it is true.
            if (algoTradeSetting.TotalTime < 1 || algoTradeSetting.TotalTime > 50000)
            {
                if (!algoTradeSetting.bTimeDependency)
                {
                    return be = false;
                }
            }

            // Each hop threshold must be positive only when its matching harmful, child re-order
            // or benefit action is enabled.
            if (algoTradeSetting.MinHarmfulHops <= 0 || algoTradeSetting.MinHarmfulHops > int.MaxValue)
            {
                if (algoTradeSetting.bTakeActionsWhenHarmful)
                {
                    return be = false;
                }
            }
            if (algoTradeSetting.MinChildReOrderHarmfulHops <= 0 || algoTradeSetting.MinChildReOrderHarmfulHops > int.MaxValue)
            {
                if (algoTradeSetting.bChildReOrderWhenHarmful)
                {
                    return be = false;
                }
            }
            if (algoTradeSetting.MinBenefitHops <= 0 || algoTradeSetting.MinBenefitHops > int.MaxValue)
            {
                if (algoTradeSetting.bTakeActionsWhenBenefit)
                {
                    return be = false;
                }
            }
            return be;
        }

        #region CAlgorithmTradeManager 成员

        public bool IsAllSelected
        {
            get
            {
                return m_IsAllSelected;
            }
            set
            {
                m_IsAllSelected = value;
            }
        }

        public bool IsOpened
        {
            get;
            set;
        }

        public long CurrentIndex
        {
            get;
            set;
        }

        public CAlgorithmTradeOriginalOrder CurrentOrder
        {
            get
            {
                // Returns null when CurrentIndex is -1 or the current order is no longer among the
                // shown rows.
                return OriginalShownDatas.Find(c => c.Seq == CurrentIndex);
            }
        }

        public EShowType eShowType
        {
            get;
            set;
        }

        public int nSortingColumn
        {
            get;
            set;
        }

        public int nSortedColumn
        {
            get;
            set;
        }

        public bool bSortingDirection
        {
            get;
            set;
        }

        public bool bSortedDirection
        {
            get;
            set;
        }

        /// <summary>
        /// 获取系统里所有的模板
        /// </summary>
        /// <param name="algoSettings"></param>
        public void GetAllTemplatesSettings(List<CAlgorithmTradeTemplateSettings> algoSettings)
        {
            // The cache is rebuilt from the given list. Dictionary.Add throws if two entries share
            // a template name.
            AllTemplatesSettings.Clear();
            foreach (var item in algoSettings)
            {
                AllTemplatesSettings.Add(item.AlgorithmTradeTemplate.TemplateName, item);
            }
        }

        public void GetAllTemplatesSettings()
        {
            var algoType = 1; 
            var templateNames = GetAllTemplateNames(algoType);
            AllTemplatesSettings.Clear();
            Type tmpType = typeof(CTBAlgorithmTrade.tagAlgorithmTradeTemplateSetting);
            foreach (var item in templateNames)
            {
                var templateRelation = m_NativeAlgoManager.GetTemplateParamsByName(algoType, item);
                string strGoods = null;
                // Templates with an empty JSON string are skipped. Otherwise the JSON is
                // deserialised into the native template structure and wrapped.
                if (templateRelation.jsonTemplate != "" )
                {
                    CTBAlgorithmTrade.tagAlgorithmTradeTemplateSetting templateObject = (CTBAlgorithmTrade.tagAlgorithmTradeTemplateSetting)ObjectToJsonStringHelper.JsonToObject(templateRelation.jsonTemplate, tmpType);
                    var templateSetting = new CAlgorithmTradeTemplate(templateObject);
                    // Products are joined with ';' into AttachedGoods, the separator the lookup
                    // methods split on. With no products, AttachedGoods stays null, so the lookups
                    // skip this template.
                    if (templateRelation.products.Count() > 0)
                    {
                        strGoods = string.Join(";", templateRelation.products);
                    }
                    var setting = new CAlgorithmTradeTemplateSettings();
                    setting.AlgorithmTradeTemplate = templateSetting;
                    setting.AttachedGoods = strGoods;
                    AllTemplatesSettings.Add(templateSetting.TemplateName, setting);

                }
            }
        }

        /// <summary>
        /// 刷新本界面报单数据
        /// </summary>
        public void UpdateOriginalOrder()
        {
            // Filters the last account/goods result again by run state without going back to
            // m_TotalDatas.
            if (!IsOpened || bReseting)
            {
                return;
            }

            // 得到所有数据
            var tmpData = OriginalShownDatasBackUp.ToList();

            // 根据显示状态过滤数据
            if ((eShowType | EShowType.Running) != eShowType)
            {
                tmpData.RemoveAll(c => c.eRunState == NativeAlgoStatus.ALGO_STATUS_RUNNING);
            }
            if ((eShowType | EShowType.Paused) != eShowType)
            {
                tmpData.RemoveAll(c => c.eRunState == NativeAlgoStatus.ALGO_STATUS_PAUSE);
            }
            if ((eShowType | EShowType.Canceled) != eShowType)
            {
                tmpData.RemoveAll(c => c.eRunState == NativeAlgoStatus.ALGO_STATUS_CANCELED);
            }
            if ((eShowType | EShowType.Finished) != eShowType)
            {
                tmpData.RemoveAll(c => c.eRunState == NativeAlgoStatus.ALGO_STATUS_FINISHED);
            }

            OriginalShownDatas = tmpData;
        }
        #endregion


        /// <summary>
        /// 保存系统中所有的模板
        /// </summary>
        public void SaveAlgorithmTradeTemplate()
        {
            var algoType = 1;
            var systemSetting = ServiceLocator.Current.GetInstance<ISysSettingService>();
            // Each cached template is written back to the native manager under its name. Its
            // attached goods are turned into exchange/category goods strings through the category
            // lookup.
            foreach (var templateSetting in AllTemplatesSettings.Values)
            {
                var jsonTemplateSetting = templateSetting.AlgorithmTradeTemplate.ConvertToApi().ObjectToString();
                var strArrayProducts = new List<string>();
                // A template with no attached goods is saved with an empty products array.
                if (!string.IsNullOrEmpty(templateSetting.AttachedGoods))
                {
                    var codeTypes = systemSetting.GetCategoryIDsByStr(templateSetting.AttachedGoods);
                    strArrayProducts.AddRange(codeTypes.Select(c => GoodsKey.GetGoodsEx(c.ExchangeID, c.CategoryCode)));
                }


                NativeTemplateRelation products = new NativeTemplateRelation();
                products.jsonTemplate = jsonTemplateSetting;
                products.products = strArrayProducts.ToArray();
                m_NativeAlgoManager.SetTemplateParams(algoType, templateSetting.AlgorithmTradeTemplate.TemplateName, products);
            }

        }

        /// <summary>
        /// 获取服务器上所有的模板名称
        /// </summary>
        /// <returns></returns>
        public List<string> GetAllTemplateNames(int algoType)
        {
            return m_NativeAlgoManager.GetTemplateNames(algoType);
        }

        public NativeError DeleteAlgorithmTradeTemplate(string templateName)
        {
            var algoType = 1;
            // Only the native template is deleted. The AllTemplatesSettings cache is not changed
            // here.
            return m_NativeAlgoManager.DeleteTemplate(algoType,templateName);
        }
    }
}
