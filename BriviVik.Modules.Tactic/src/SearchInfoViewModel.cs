/*
 * Mirrors the tactic manager service's search results in a live grid and opens a result's tactic
 * with the matched word selected. Unlike the error view, the grid reads a private BindingList. The
 * constructor subscribes to the service's SearchInfos.ListChanged, and that handler only queues
 * ItemDeleted and Reset events under a lock. RefreshUIData later replays the queue against Infos:
 * deletions remove by index, and resets reload every row through ReadSearchInfosByLock. Opening a
 * row reads Author, Code, TacticType, LineNum and ColNum from the selected proxy and passes
 * OpenAction a select-word request whose length comes from the service.
 */
using DevExpress.Data;
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using LanroVik;
using torsafen;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Tactic;

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// 搜索结果信息视图模型
    /// </summary>
    [Export(typeof(SearchInfoViewModel)), PartCreationPolicy(CreationPolicy.Shared)]
    public class SearchInfoViewModel : TBViewModel, IDisposable
    {
        /// <summary>
        /// Ensures Dispose(bool) releases the RealTimeSource only once.
        /// </summary>
        private bool disposedValue;
        /// <summary>
        /// Pending change events, filled by SearchInfos_ListChanged and drained by RefreshUIData.
        /// Every access except the first count check in RefreshUIData happens under a lock on this
        /// list.
        /// </summary>
        private List<ListChangedEventArgs> listChanged = new List<ListChangedEventArgs>();
        /// <summary>
        /// 信息集合
        /// </summary>
        public BindingList<SearchInfoModel> Infos { get; set; } = new BindingList<SearchInfoModel>();

        /// <summary>
        /// 创建新的实例
        /// </summary>
        [ImportingConstructor]
        public SearchInfoViewModel(ITacticManagerService service)
        {
            OpenCommand = new DelegateCommand<object>(Open_Executed);
            SelectedChangedCommand = new DelegateCommand<object>(SelectedChanged_Executed);

            //从服务初始化
            ManagerService = service;
            GridIndicatorModel = ManagerService.SearchGridIndicatorModel;
            // From here on, deletions and resets of the service list are queued rather than
            // applied to Infos directly.
            ManagerService.SearchInfos.ListChanged += SearchInfos_ListChanged;

            // Infos was just created and is empty, so the net effect is a grid seeded with one
            // blank SearchInfoModel.
            Infos.Clear();

            Infos.Add(new SearchInfoModel());

            //数据源绑定
            Datas = new RealTimeSource()
            {
                DataSource = Infos
            };
        }

        private void SearchInfos_ListChanged(object sender, ListChangedEventArgs e)
        {
            // ItemAdded and ItemChanged events are ignored, so new results reach Infos only
            // through the reload that a later Reset triggers.
            if (e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.Reset)
            {
                lock (listChanged)
                {
                    listChanged.Add(e);
                }
            }
        }

        /// <summary>
        /// 刷新UI数据
        /// </summary>
        public void RefreshUIData()
        {
            // Unlocked quick exit. The count is checked again under the lock before the queue is
            // used.
            if(listChanged.Count == 0)
            {
                return;
            }

            lock (listChanged)
            {
                if(listChanged.Count == 0)
                {
                    return;
                }

                // Events are applied in arrival order. ItemDeleted uses NewIndex as a position in
                // Infos, so Infos must stay index-aligned with the service list. For example,
                // deletions queued at index 3 and then 1 remove Infos[3] and then Infos[1].
                foreach (ListChangedEventArgs item in listChanged)
                {
                    if (item.ListChangedType == ListChangedType.ItemDeleted)
                    {
                        Infos.RemoveAt(item.NewIndex);
                    }
                    else if (item.ListChangedType == ListChangedType.Reset)
                    {
                        Infos.Clear();
                        // A reset discards every current row, the blank seed included, and
                        // rebuilds from a fresh snapshot of the service.
                        AddSearchInfoFromService();
                    }
                }

                // Cleared while still holding the lock, so an event queued by the handler cannot
                // slip in between replay and clear and be lost.
                listChanged.Clear();
            }
        }

        /// <summary>
        /// 从服务端添加搜索信息
        /// </summary>
        private void AddSearchInfoFromService()
        {
            List<SearchInfoModel> newDatas = ManagerService.ReadSearchInfosByLock();
            foreach (SearchInfoModel info in newDatas)
            {
                // Rows are appended one at a time, and as a BindingList Infos raises a ListChanged
                // event for each add.
                Infos.Add(info);
            }
        }

        /// <summary>
        /// 实时数据
        /// </summary>
        public RealTimeSource Datas { get; set; }

        /// <summary>
        /// 网格视图指示模型
        /// </summary>
        public GridIndicatorModel GridIndicatorModel { get; set; }

        /// <summary>
        /// 管理服务
        /// </summary>
        public ITacticManagerService ManagerService { get; set; }

        /// <summary>
        /// 打开动作
        /// </summary>
        public Action<CFuncModel, GotoLineModel> OpenAction { get; set; }

        /// <summary>
        /// 打开命令
        /// </summary>
        public DelegateCommand<object> OpenCommand { get; set; }
        /// <summary>
        /// 选中改变命令
        /// </summary>
        public DelegateCommand<object> SelectedChangedCommand { get; set; }

        private void Open_Executed(object obj)
        {
            RealTimeProxyForObject _Model = obj as RealTimeProxyForObject;

            int nLine = 0;
            // Like nLine, stays 0 unless GetTacticBySelected reaches the position columns.
            int nCol = 0;
            CFuncModel model = GetTacticBySelected(_Model, ref nLine, ref nCol);
            if (model == null)
            {
                return;
            }

            if (model.IsSrcCodeEmpty)
            {
                // Uses the function wording for Func tactics and the formula wording for every
                // other category.
                MessageBoxService.ShowMessage($"不能打开无源码{(model.TacticsCategory == ETacticsCategory.Func ? "函数" : "公式")}！","提示",MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (model.IsSrcCodeInvisible)
            {
                MessageBoxService.ShowMessage($"不能打开密文源码{(model.TacticsCategory == ETacticsCategory.Func ? "函数" : "公式")}！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Without an OpenAction the lookup happens but nothing is opened.
            if (OpenAction != null)
            {
                OpenAction(model,new GotoLineModel()
                {
                    Type = EGotoLineType.SelectWord,
                    Line = nLine,
                    Col = nCol,
                    Length = ManagerService.SearchViewWordLength
                });
            }
        }

        private void SelectedChanged_Executed(object obj)
        {
        }

        private CFuncModel GetTacticBySelected(RealTimeProxyForObject _Model, ref int nLine, ref int nCol)
        {
            if (_Model == null || _Model.Content == null)
            {
                return null;
            }

            KeyValuePair<RealTimePropertyDescriptor, object> returnType = ((Dictionary<RealTimePropertyDescriptor, object>)_Model.Content).Where(n => n.Key.Name == "Author").FirstOrDefault();
            KeyValuePair<RealTimePropertyDescriptor, object> codeType = ((Dictionary<RealTimePropertyDescriptor, object>)_Model.Content).Where(n => n.Key.Name == "Code").FirstOrDefault();

            KeyValuePair<RealTimePropertyDescriptor, object> nTacticType = ((Dictionary<RealTimePropertyDescriptor, object>)_Model.Content).Where(n => n.Key.Name == "TacticType").FirstOrDefault();
            KeyValuePair<RealTimePropertyDescriptor, object> nLineType = ((Dictionary<RealTimePropertyDescriptor, object>)_Model.Content).Where(n => n.Key.Name == "LineNum").FirstOrDefault();
            // ColNum is the one column the search rows carry beyond those the error rows use, and
            // it feeds the column of the selection.
            KeyValuePair<RealTimePropertyDescriptor, object> nColType = ((Dictionary<RealTimePropertyDescriptor, object>)_Model.Content).Where(n => n.Key.Name == "ColNum").FirstOrDefault();

            string strCode = codeType.Value as string;
            // Unboxed before the Code check, so each row that reaches this line must carry a
            // NativeStrategyType in TacticType.
            NativeStrategyType strategyType = (NativeStrategyType)nTacticType.Value;
            if (string.IsNullOrEmpty(strCode))
            {
                return null;
            }

            string strDefine = returnType.Value as string;
            if (strDefine == null)
            {
                strDefine = string.Empty;
            }

            nLine = (int)nLineType.Value;
            // Both position columns must hold boxed ints whenever Code is non-empty.
            nCol = (int)nColType.Value;

            // The second argument is true only for user function or user formula strategy types.
            return ManagerService.GetStrategy(strCode, strategyType == NativeStrategyType.EStrategyType_UserFunction || strategyType == NativeStrategyType.EStrategyType_UserFormula,
                strDefine);
        }

        /// <summary>
        /// Only the disposing path releases the RealTimeSource. The flag makes any later calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (Datas != null)
                    {
                        Datas.Dispose();
                    }
                }

                disposedValue = true;
            }
        }

        #region IDisposable Support
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
