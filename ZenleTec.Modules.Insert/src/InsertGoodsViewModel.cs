/*
 * Drives a search-and-insert popup. Reset loads the search type, the full item list and the
 * current search code from the injected service, then waits 250 ms and asks the view to focus the
 * input. Each change to SearchGoods or to a tactic toggle rebuilds ShowSearchItems through
 * ResetShowItems. That method merges a cached list of quotes-type and function items with the
 * service's items, ranks them in Search, and may add chart and sector action rows under exact
 * matches. InsertGoods either runs the selected action or passes the selection to the service,
 * then closes the owner unless the view is a child UI.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Mvvm;
using CyvaNix.Common;
using LanroVik;
using ZenleTec.Modules.Interfaces.Insert;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Entities.Insert;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Services.Futures;
using System.Linq;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace ZenleTec.Modules.Insert
{
    /// <summary>
    /// Exported as a shared part, so one instance is reused across openings; Reset must run before
    /// each use to reload its state.
    /// </summary>
    [Export(typeof(InsertGoodsViewModel)), PartCreationPolicy(CreationPolicy.Shared)]
    public class InsertGoodsViewModel : TBViewModel, IDocumentContent
    {
        private IInsertGoodsService m_service;
        private List<ISearchItem> m_allSearchItems;
        private List<ISearchItem> othersSearchItems;
        /// <summary>
        /// Only a default; Reset replaces it with the service's value before any search runs.
        /// </summary>
        private ESearchType SearchType { get; set; } = ESearchType.Goods | ESearchType.Function;
        private string searchGoods = string.Empty;
        private ISearchItem selectedSearchItem;
        private Form lastForm;
        /// <summary>
        /// Maps a goods Name to the real GoodsItem that received action rows in the last rebuild;
        /// ExecuteOthersAction finds the real item through the Name of a selected action row. A
        /// duplicate name overwrites the earlier entry.
        /// </summary>
        private Dictionary<string, GoodsItem> currentGoodsItemDic = new Dictionary<string, GoodsItem>();
        /// <summary>
        /// Suffixes appended to a goods Code to build the synthetic action rows;
        /// ExecuteOthersAction recognises those rows with EndsWith on these same strings.
        /// </summary>
        private readonly string OpenChart = "(打开图表)";
        private readonly string OpenQuotesType = "(所属板块)";

        [ImportingConstructor]
        public InsertGoodsViewModel(IInsertGoodsService InsertGoodsService)
        {
            if (InsertGoodsService == null)
            {
                throw new ArgumentNullException("InsertGoodsService");
            }
            ShowSearchItems = new BindingList<ISearchItem>();
            m_service = InsertGoodsService;
            // The list was just created and is empty, so this sets the selection to null.
            SelectedSearchItem = ShowSearchItems.FirstOrDefault<ISearchItem>();
            CloseCommand = new DelegateCommand(Close_Execute);
            ClosedCommand = new DelegateCommand(Closed_Execute);  
        }

        /// <summary>
        /// The order matters: SearchType and m_allSearchItems must be loaded and the cached others
        /// list cleared before SearchGoods is assigned, because its setter runs ResetShowItems,
        /// which reads them and rebuilds the cache.
        /// </summary>
        public void Reset(bool bHaveTactic, bool bIsChildUI = false, bool bIgnoreOther = false)
        {
            Loaded = false;
            IsChildUI = bIsChildUI;
            IsIgnoreOther = bIgnoreOther;
            SearchType = m_service.SearchType;
            m_allSearchItems = m_service.GetAllSearchItems();
            ClearOthersSearchItems();
            TacticVisible = bHaveTactic;

            SearchGoods = m_service.SearchCode;

            // One-shot delay: the handler stops the timer on its first tick, 250 ms later, on the
            // UI thread. Incrementing SearchStart always yields a new value, so a binding sees a
            // change even when the popup is reopened.
            Timer timer = new Timer();
            timer.Interval = 250;
            timer.Tick += (s, ag) =>
            {
                timer.Stop();

                SearchStart++;
                IsInputFocused = true;
            };
            timer.Start();

        }

        #region public property

        public bool Loaded { get; set; }

        /// <summary>
        /// The setter has no equality check, so assigning the same text still raises the change and
        /// rebuilds the list.
        /// </summary>
        public string SearchGoods
        {
            get
            {
                return searchGoods;
            }
            set
            {
                searchGoods = value;
                RaisePropertyChanged(() => SearchGoods);
                ResetShowItems();
            }
        }

        public bool IsInputFocused
        {
            get
            {
                return GetProperty(() => IsInputFocused);
            }
            set
            {
                SetProperty(() => IsInputFocused, value);
            }
        }

        public int SearchStart
        {
            get
            {
                return GetProperty(() => SearchStart);
            }
            set
            {
                SetProperty(() => SearchStart, value);
            }
        }

        public BindingList<ISearchItem> ShowSearchItems { get; set; }
        

        public ISearchItem SelectedSearchItem
        {
            get
            {
                return selectedSearchItem;
            }
            set
            {
                selectedSearchItem = value;
                RaisePropertyChanged(() => SelectedSearchItem);
            }
        }

        public bool TacticVisible
        {
            get { return GetProperty(() => TacticVisible); }
            set { SetProperty(() => TacticVisible, value); }
        }

        private bool enableusertactic = true;
        public bool EnableUserTactic
        {
            get { return enableusertactic; }
            set {
                // Returning early on an unchanged value avoids a needless rebuild of the list.
                if (enableusertactic == value)
                    return;
                enableusertactic = value;

                RaisePropertyChanged(() => EnableUserTactic);
                ResetShowItems();
            }
        }


        private bool enablesystactic = true;
        public bool EnableSysTactic
        {
            get { return enablesystactic; }
            set {
                if (enablesystactic == value)
                    return;
                enablesystactic = value;

                RaisePropertyChanged(() => EnableSysTactic);
                ResetShowItems();
            }

        }


        /// <summary>
        /// Set by Reset and cleared by Closed_Execute. While true, inserts and actions leave the
        /// owner open and Close_Execute does nothing.
        /// </summary>
        public bool IsChildUI { get; private set; }

        public bool IsIgnoreOther { get; private set; }

        /// <summary>
        /// Dropping the cached others list makes the next search rebuild it; the owner is closed
        /// only for a top-level popup.
        /// </summary>
        public void OpenKChart(GoodsItem goodsItem)
        {
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            moduleService.ShowTradeChart(goodsItem.CodeID.nCodeID, true);

            ClearOthersSearchItems();

            if (!IsChildUI)
            {
                CloseOwner();
            }
        }

        /// <summary>
        /// Acts only for a goods item the data center reports as valid; otherwise nothing happens
        /// and the popup stays open.
        /// </summary>
        public void OpenQuoteType(GoodsItem goodsItem)
        {
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            if (DataManager.Instance.DataCenter.ContractPropertyData.IsValidGoods(goodsItem.CodeID.nCodeID))
            {
                moduleService.ShowRelatedQuotesType(goodsItem.CodeID.nCodeID, false);
                ClearOthersSearchItems();

                if (!IsChildUI)
                {
                    CloseOwner();
                }
            }
        }

        #endregion

        #region public command

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand ClosedCommand { get; set; }

        #endregion

        #region 回车操作，可以是插入商品或者其他操作的

        /// <summary>
        /// An empty string from ExecuteInsertGoods means success; any other text is shown to the
        /// user and the popup stays open.
        /// </summary>
        public void InsertGoods(ObservableCollection<object> selectedItems, bool useShift)
        {
            if (selectedItems == null)
            {
                return;
            }
            string strErrorMsg = ExecuteInsertGoods(selectedItems, useShift);
            if (string.IsNullOrEmpty(strErrorMsg))
            {
                //插入成功，关闭搜索框
                if (!IsChildUI)
                {
                    CloseOwner();
                }
            }
            else
            {
                //显示错误
                MessageBoxService.ShowMessage(strErrorMsg, "提示", MessageButton.OK, MessageIcon.Information);
            }
        }

        #endregion

        #region 关闭处理

        /// <summary>
        /// 取消插入商品
        /// </summary>
        private void Close_Execute()
        {
            // For a top-level popup, cancelling tells the service that nothing was inserted (null
            // items, no shift) before closing.
            if (IsChildUI)
            {
                return;
            }
            m_service.SetInsertedItems(null, false);
            CloseOwner();
        }

        private void Closed_Execute()
        {
            // Clearing the service's search code makes the next Reset start with empty input.
            m_service.SearchCode = string.Empty;
            IsChildUI = false;
            m_service.ClearInsertEventFuncs();
        }


        #endregion


        #region 重置操作

        /// <summary>
        /// Set from outside; ResetShowItems consumes it once and then applies ResetText as the new
        /// search text.
        /// </summary>
        public bool IsNeedReset
        {
            get;
            set;
        }
        public string ResetText
        {
            get;
            set;
        }

        #endregion

        #region Search goods

        private void ResetShowItems()
        {
            // Change events are suppressed while the list is rebuilt, so bound views get one reset
            // notification at the end instead of one per item.
            ShowSearchItems.RaiseListChangedEvents = false;
            ShowSearchItems.Clear();
            string originText = searchGoods.ToLower();
            if (originText.Length > 0)
            {
                // The quotes-type and function items are built once and reused until
                // ClearOthersSearchItems drops the cache. Their Code is set to the lowercased
                // spelling of their name, so they can match in the code tests of Search.
                if (othersSearchItems == null)
                {
                    othersSearchItems = new List<ISearchItem>();
                    if ((SearchType & ESearchType.QuotesType) != 0)
                    {
                        othersSearchItems.AddRange(CommonHelper.GetQuotesTypeSearchItems());
                    }
                    if ((SearchType & ESearchType.Function) != 0)
                    {
                        othersSearchItems.AddRange(CommonHelper.GetFunctionSearchItems());

                    }

                    foreach (var item in othersSearchItems)
                    {
                        item.CNSpellName = SpellHelper.GetChineseSpell(item.Name);
                        item.CNSpellGroup = SpellHelper.GetChineseSpell(item.Group);
                        item.Code = item.CNSpellName.ToLower();
                    }


                }

                // Others come first, then the service items; Search keeps this relative order
                // inside each of its buckets.
                List<ISearchItem> allItems = new List<ISearchItem>();
                allItems.AddRange(othersSearchItems);
                allItems.AddRange(m_allSearchItems);
                List<ISearchItem> searchItems = Search(originText, allItems);
                // Moves items whose Code equals the raw search text exactly (case-sensitive) to
                // the front, keeping their order. Example with codes [ab, x, a, a] and text "a":
                // at i=0 the match at 2 moves to 0, giving [a, ab, x, a]; at i=1 the match at 3
                // moves to 1, giving [a, a, ab, x]; at i=2 nothing is found and the loop ends.
                for (int i = 0; ; i++)
                {
                    int index = searchItems.FindIndex(i, c => string.Compare(searchGoods, c.Code) == 0);
                    if (index < 0)
                        break;

                    if (index > i)
                    {
                        ISearchItem temp = searchItems[index];
                        searchItems.RemoveAt(index);
                        searchItems.Insert(i, temp);
                    }

                }
                // Action rows are inserted after the ranked items are in place, because they are
                // placed relative to the rows they belong to.
                AddRange(searchItems, ShowSearchItems);
                // 完全匹配的合约下插入"(打开图表)"与"(所属板块)"两行
                if (!IsIgnoreOther)
                {
                    InsertOtherActionItems();
                }

            }
            else
            {
                //输入为空，搜索所有的活跃合约
                if (!m_service.IsHaveValidOrExpiredGoods())
                {
                    // With empty input, the full list is shown only when the service reports no
                    // valid or expired goods. Non-tactic items always pass; tactic items must pass
                    // CheckTactic.
                    List<ISearchItem> result = new List<ISearchItem>();
                    foreach (var item in m_allSearchItems)
                    {
                        if (!(item is TacticItem) || CheckTactic((item as TacticItem).Tactic))
                        {
                            result.Add(item);
                        }
                    }
                    AddRange(result, ShowSearchItems);
                }
            }

            // Becomes null when no rows are shown.
            SelectedSearchItem = ShowSearchItems.FirstOrDefault<ISearchItem>();
            ShowSearchItems.RaiseListChangedEvents = true;
            // IsNeedReset is cleared before SearchGoods is reassigned; that assignment re-enters
            // this method, which then ends in the ResetBindings branch, so the recursion stops
            // after one level.
            if (IsNeedReset)
            {
                IsNeedReset = false;
                SearchGoods = ResetText;
            }
            else
            {
                ShowSearchItems.ResetBindings();
            }
        }

        /// <summary>
        /// Each item lands in exactly one bucket, chosen by the first test that hits. The tests run
        /// in this order: the spelled name starts with the text, the spelled group starts with it,
        /// Code starts with it, Name starts with it, Group starts with it, and finally the text
        /// appears anywhere. Items that match nothing, and tactic items that fail CheckTactic, are
        /// dropped. The buckets are then joined in a fixed rank order.
        /// </summary>
        List<ISearchItem> Search(string tmpSearchText, List<ISearchItem> allSearchItems)
        {
            List<ISearchItem> gSearchItems = new List<ISearchItem>();
            List<ISearchItem> equalCodeItems = new List<ISearchItem>();
            List<ISearchItem> containsCodeItems = new List<ISearchItem>();
            List<ISearchItem> equalNameItems = new List<ISearchItem>();
            List<ISearchItem> containsNameItems = new List<ISearchItem>();

            List<ISearchItem> equalCodeFirstItems = new List<ISearchItem>();
            List<ISearchItem> containsCodeFirstItems = new List<ISearchItem>();
            List<ISearchItem> containsNameFirstItems = new List<ISearchItem>();
            List<ISearchItem> equalNameFirstItems = new List<ISearchItem>();


            List<ISearchItem> containsGroupCodeFirstItems = new List<ISearchItem>();
            List<ISearchItem> containsGroupNameFirstItems = new List<ISearchItem>();
            List<ISearchItem> containsGroupAllFirstItems = new List<ISearchItem>();

            List<ISearchItem> equalGroupCodeFirstItems = new List<ISearchItem>();
            List<ISearchItem> equalGroupNameFirstItems = new List<ISearchItem>();



            foreach (ISearchItem item in allSearchItems)
            {
                TacticItem tacticItem;
                if ((tacticItem = item as TacticItem) != null)
                {
                    if (!CheckTactic(tacticItem.Tactic))
                        continue;
                }

                // CNSpellName, CNSpellGroup and Code are used without null checks, while Name and
                // Group are guarded.
                string cnText = item.CNSpellName;
                int cnIndex = cnText.IndexOf(tmpSearchText, StringComparison.CurrentCultureIgnoreCase);
                if (cnIndex == 0)
                {
                    if (string.Compare(cnText, tmpSearchText, true) == 0)
                    {
                        equalNameFirstItems.Add(item);
                    }
                    else
                    {
                        equalNameItems.Add(item);
                    }
                }
                else
                {
                    string cnGroup = item.CNSpellGroup;
                    int cnGroupIndex = cnGroup.IndexOf(tmpSearchText, StringComparison.CurrentCultureIgnoreCase);
                    if (cnGroupIndex == 0)
                    {
                        if (string.Compare(cnGroup, tmpSearchText, true) == 0)
                        {
                            equalGroupNameFirstItems.Add(item);
                        }
                        else
                        {
                            equalGroupCodeFirstItems.Add(item);
                        }

                    }
                    else
                    {

                        // Example with the text "if", when the spelling tests have not already
                        // placed the item: Code "IF" has the same length and goes to
                        // equalCodeItems, while "IFFR" goes to containsCodeItems, which ranks
                        // after it.
                        int codeIndex = item.Code.IndexOf(tmpSearchText, StringComparison.CurrentCultureIgnoreCase);
                        //完全代码匹配:IF  IFfr之类的 Code相同，但是IF > IFFR，所以前面优先
                        if (codeIndex == 0)
                        {
                            if (item.Code.Length == tmpSearchText.Length)
                            {
                                equalCodeItems.Add(item);
                            }
                            else
                            {
                                containsCodeItems.Add(item);
                            }
                        }
                        else
                        {
                            int nameIndex = string.IsNullOrEmpty(item.Name) ? -1 : item.Name.IndexOf(tmpSearchText, StringComparison.CurrentCultureIgnoreCase);
                            //首字符匹配
                            if (nameIndex == 0)
                            {
                                containsNameItems.Add(item);
                            }
                            else
                            {
                                int groupCodeIndex = string.IsNullOrEmpty(item.Group) ? -1 : item.Group.IndexOf(tmpSearchText, StringComparison.CurrentCultureIgnoreCase);
                                if (groupCodeIndex == 0)
                                {
                                    containsGroupNameFirstItems.Add(item);
                                }
                                else if (codeIndex >= 0 || nameIndex >= 0 || cnIndex >= 0 || groupCodeIndex >= 0 || cnGroupIndex >= 0)
                                {

                                    // Here no field starts with the text, so any positive index is
                                    // a mid-string hit. The first hit among spelled name, spelled
                                    // group, Code and Name picks the bucket; the final else is
                                    // reached only when the only hit is in Group.
                                    if (cnIndex > 0)
                                    {
                                        containsNameFirstItems.Add(item);
                                    }
                                    else if (cnGroupIndex > 0)
                                    {
                                        containsGroupAllFirstItems.Add(item);
                                    }
                                    else if (codeIndex > 0)
                                    {
                                        containsCodeFirstItems.Add(item);
                                    }
                                    else if (nameIndex > 0)
                                    {

                                        equalCodeFirstItems.Add(item);
                                    }
                                    else
                                    {
                                        containsGroupCodeFirstItems.Add(item);

                                    }

                                }
                            }
                        }
                    }

                }
            }

            // Final rank: exact code, code prefix, name prefix, exact spelled name, spelled name
            // prefix, group prefix, exact spelled group, spelled group prefix, then the mid-string
            // buckets.
            gSearchItems.AddRange(equalCodeItems);
            gSearchItems.AddRange(containsCodeItems);
            gSearchItems.AddRange(containsNameItems);
            gSearchItems.AddRange(equalNameFirstItems);
            gSearchItems.AddRange(equalNameItems);
            gSearchItems.AddRange(containsGroupNameFirstItems);
            gSearchItems.AddRange(equalGroupNameFirstItems);
            gSearchItems.AddRange(equalGroupCodeFirstItems);
            gSearchItems.AddRange(containsCodeFirstItems);
            gSearchItems.AddRange(equalCodeFirstItems);
            gSearchItems.AddRange(containsNameFirstItems);
            gSearchItems.AddRange(containsGroupCodeFirstItems);
            gSearchItems.AddRange(containsGroupAllFirstItems);
            // IsEquals is refreshed only when there are fewer than 100 results; otherwise items
            // keep the flags set by an earlier search. Exact code, exact spelled name and exact
            // spelled group items are flagged.
            if (gSearchItems.Count < 100)
            {
                gSearchItems.ForEach(it => it.IsEquals = false);
                equalCodeItems.ForEach(it => it.IsEquals = true);
                equalNameFirstItems.ForEach(it => it.IsEquals = true);
                equalGroupNameFirstItems.ForEach(it => it.IsEquals = true);
            }

            return gSearchItems;
        }


        /// <summary>
        /// Works on a snapshot copy because rows are inserted into ShowSearchItems during the loop.
        /// A GoodsItem gets action rows when it is flagged IsEquals or is the only row. The chart
        /// row goes directly below it and, for valid goods, the sector row below that. The
        /// synthetic rows copy only Name and the suffixed Code.
        /// </summary>
        void InsertOtherActionItems()
        {
            if (ShowSearchItems.Count > 100)
            {
                return;
            }
            // Rebuilt on every call, so only the action rows currently shown can be resolved.
            currentGoodsItemDic.Clear();
            List<ISearchItem> items = ShowSearchItems.ToList<ISearchItem>();
            foreach (ISearchItem item in items)
            {
                GoodsItem goodsItem = item as GoodsItem;
                if (goodsItem != null)
                {
                    if (goodsItem.IsEquals || items.Count == 1)
                    {
                        currentGoodsItemDic[goodsItem.Name] = goodsItem;
                        GoodsItem newItem1 = new GoodsItem() { Code = String.Format("{0} {1}", goodsItem.Code, this.OpenChart), Name = goodsItem.Name, };
                        ShowSearchItems.Insert(ShowSearchItems.IndexOf(item) + 1, newItem1);
                        if (DataManager.Instance.DataCenter.ContractPropertyData.IsValidGoods(goodsItem.CodeID.nCodeID))
                        {
                            GoodsItem newItem2 = new GoodsItem() { Code = String.Format("{0} {1}", goodsItem.Code, this.OpenQuotesType), Name = goodsItem.Name };
                            ShowSearchItems.Insert(ShowSearchItems.IndexOf(newItem1) + 1, newItem2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null tactic is always filtered out; otherwise the system or user toggle decides,
        /// depending on IsUserType.
        /// </summary>
        private bool CheckTactic(ZenleTec.Modules.Entities.Tactic.CFuncModel tactic)
        {
            if (tactic == null)
                return false;

            if (!tactic.IsUserType)
                return this.EnableSysTactic;

            return this.EnableUserTactic;

        }

        /// <summary>
        /// The caller passes the source first; CollectionCommon.AddBatch takes the destination
        /// first.
        /// </summary>
        void AddRange(ICollection<ISearchItem> Source, ICollection<ISearchItem> Dest)
        {
            CollectionCommon.AddBatch(Dest, Source);
        }

        /// <summary>
        /// A handled action short-circuits with success. Otherwise each selected object is cast
        /// with as, so non-ISearchItem entries become null. The service's return string is the
        /// error message, and an empty string means success.
        /// </summary>
        private string ExecuteInsertGoods(ObservableCollection<object> selectedItems, bool useShift)
        {
            if (ExecuteOthersAction(selectedItems))
            {
                ClearOthersSearchItems();
                return string.Empty;
            }

            List<ISearchItem> insertedItems = new List<ISearchItem>();
            foreach (var item in selectedItems)
            {
                var goodsItem = item as ISearchItem;
                insertedItems.Add(goodsItem);
            }

            return m_service.SetInsertedItems(insertedItems, useShift);
        }

        private void ClearOthersSearchItems()
        {
            if (othersSearchItems != null)
            {
                othersSearchItems.Clear();
                othersSearchItems = null;
            }
        }

        /// <summary>
        /// Only a single selection can be an action. A GoodsItem whose Name is in the map but whose
        /// Code lacks both suffixes returns false, so it is inserted normally. The chart form is
        /// kept in lastForm so that CloseOwner can activate it.
        /// </summary>
        private bool ExecuteOthersAction(ObservableCollection<object> selectedItems)
        {
            if (selectedItems == null || selectedItems.Count != 1)
                return false;
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            object firstItem = selectedItems.First();
            GoodsItem goodsItem = firstItem as GoodsItem;
            if (goodsItem != null)
            {
                if (!currentGoodsItemDic.ContainsKey(goodsItem.Name))
                {
                    return false;
                }
                GoodsItem realItem = currentGoodsItemDic[goodsItem.Name];
                if (goodsItem.Code.EndsWith(OpenChart))
                {
                    lastForm = moduleService.ShowTradeChart(realItem.CodeID.nCodeID, true);
                    return true;
                }

                if (goodsItem.Code.EndsWith(OpenQuotesType))
                {
                    moduleService.ShowRelatedQuotesType(realItem.CodeID.nCodeID, false);
                    return true;
                }
            }
            else if (firstItem is BriviVik.Modules.Model.QuotesTypeSearchItem)
            {
                BriviVik.Modules.Model.QuotesTypeSearchItem quotesTypeSearchItem = firstItem as BriviVik.Modules.Model.QuotesTypeSearchItem;
                moduleService.ActivateQuotesType(quotesTypeSearchItem.QuotesType);
                return true;
            }
            else if (firstItem is BriviVik.Modules.Model.FunctionSearchItem)
            {
                BriviVik.Modules.Model.FunctionSearchItem functionSearchItem = firstItem as BriviVik.Modules.Model.FunctionSearchItem;
                moduleService.InvokeFunction(functionSearchItem.FuncObject);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Closes through whichever owners are set, then activates the last chart form so it gets
        /// focus. Nothing in this class resets lastForm.
        /// </summary>
        void CloseOwner()
        {
            if (DocumentOwner != null)
            {
                DocumentOwner.Close(this, true);
            }
            if (Owner != null)
            {
                Owner.InvokeClose();
            }
            if (lastForm != null)
            {
                lastForm.Activate();
            }
        }
        #endregion

        #region IDocumentContent 成员

        public IDocumentOwner DocumentOwner { get; set; }
        public object Owner { get; set; }

        /// <summary>
        /// Both document callbacks are empty, so closing is never cancelled from here.
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
        }

        /// <summary>
        /// Never assigned in this class, so it stays null.
        /// </summary>
        public object Title
        {
            get;
            private set;
        }

        #endregion
    }
}
