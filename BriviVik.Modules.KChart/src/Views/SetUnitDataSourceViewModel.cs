/*
 * Backs a dialog that edits a unit's list of goods, where each goods carries a data range and
 * K-chart settings. A single shared DataRangeSettingViewModel editor shows the current goods.
 * Assigning CurrentGoods copies that goods' settings into the editor. Changes made in the editor
 * are copied back, through PropertyChanged handlers, to the current goods and to every selected
 * goods. Reset or Init must run first, because Init fills the list and attaches those handlers.
 * The flags m_inited and m_currentChanging mute the handlers while the list is being filled,
 * reordered or switched, so that copying values in one direction does not echo back in the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Mvvm;
using System.Collections.ObjectModel;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Interfaces;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using torsafen;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// MEF exports the type with the NonShared policy, so each import gets a new instance with its
    /// own list and selection.
    /// </summary>
    [Export(typeof (SetUnitDataSourceViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SetUnitDataSourceViewModel : DocumentModuleViewModel, IDocumentContent
    {
        #region 变量
        /// <summary>
        /// Supplies default settings for newly added goods in AddGoodsToList.
        /// </summary>
        private readonly IGoodsSettingService m_GoodsSettingService;
        /// <summary>
        /// Passed to the settings service when new goods are created. Init clears it, and only the
        /// research-unit overload of Reset sets it afterwards.
        /// </summary>
        private bool m_bRangeClose;            //是否全部设置
        /// <summary>
        /// Is false until Init has finished, and is also false while MoveUp or MoveDown is running.
        /// While it is false, CurrentChanged and the three editor handlers do nothing.
        /// </summary>
        private bool m_inited;
        /// <summary>
        /// Is true only while CurrentChanged copies the current goods into the editor, so the
        /// editor's change events do not write those same values back.
        /// </summary>
        private bool m_currentChanging;         //当前切换中
        #endregion

        /// <summary>
        /// MEF supplies the shared editor view model and the goods-setting service.
        /// </summary>
        [ImportingConstructor]
        public SetUnitDataSourceViewModel(DataRangeSettingViewModel dataRangeSettingViewModel,IGoodsSettingService service)
        {
            m_GoodsSettingService = service;

            DataRangeSettingViewModel = dataRangeSettingViewModel;
            // The collections are created here so that they are never null, even before Reset or
            // Init is called.
            GoodsItems = new ObservableCollection<GoodsSettingModel>();
            SelectedGoods = new List<GoodsSettingModel>();
            TradeUnitSelects = new List<TradeUnitIDNamePair>();
            
            InitCommands();
            
            // An empty name makes Title return the plain caption until Init sets a unit name.
            TradeUnitName = string.Empty;
        }

        #region 事件
        /// <summary>
        /// Each of these callbacks is set by the view and checked for null before it is called, so
        /// any of them may be left unset.
        /// </summary>
        public Action RefreshGoodsAction { get; set; }      //刷新GridControl
        public Action RefreshTermsAction { get; set; }      //刷新商品时间框架
        public Action RefreshRadioButtonAction { get; set; }//刷新范围按钮
        /// <summary>
        /// Receives the new row index after a move, for example 2 after moving up from index 3.
        /// </summary>
        public Action<int> SetCurrentGoodsAction { get; set; }  //设置当前商品
        #endregion


        /// <summary>
        /// 策略单元/研究单元
        /// </summary>
        /// <param name="lsGoodsModels"></param>
        /// <param name="lsTradeUnits"></param>
        /// <param name="unitName"></param>
        public void Reset(List<GoodsSettingModel> lsGoodsModels, List<TradeUnitModel> lsTradeUnits,string unitName)
        {
            // The choices are rebuilt from scratch. A null unit list leaves them empty, but Init
            // still runs.
            TradeUnitSelects.Clear();
            if (lsTradeUnits != null)
            {
                foreach (TradeUnitModel tradeUnit in lsTradeUnits)
                {
                    // Each pair holds the unit's ID, its display name and its goods-and-terms
                    // joined with commas. The last argument is false for every pair.
                    TradeUnitSelects.Add(new TradeUnitIDNamePair(tradeUnit.ID, tradeUnit.ShowName,
                        String.Join(",", tradeUnit.GetGoodsAndTerms()), false));
                }
            }
            Init(lsGoodsModels, unitName);
        }

        public void Reset(List<GoodsSettingModel> lsGoodsModels, List<ResearchUnitModel> lsTradeUnits, string unitName)
        {
            TradeUnitSelects.Clear();
            if (lsTradeUnits != null)
            {
                foreach (ResearchUnitModel tradeUnit in lsTradeUnits)
                {
                    // Research units use SeqModel.Seq as their ID, which is the key that the
                    // matching ResetInfos overload searches for.
                    TradeUnitSelects.Add(new TradeUnitIDNamePair(tradeUnit.SeqModel.Seq, tradeUnit.ShowName,
                        String.Join(",", tradeUnit.GetGoodsAndTerms()), false));
                }
            }
            Init(lsGoodsModels, unitName);

            // This must come after Init, because Init resets m_bRangeClose to false. Goods added
            // later to a research unit are then created with the flag set.
            m_bRangeClose = true;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="lsGoodsModels"></param>
        /// <param name="unitName"></param>
        public void Init(List<GoodsSettingModel> lsGoodsModels, string unitName)
        {
            // Clearing m_inited first means that assigning CurrentGoods below does not trigger
            // CurrentChanged. The editor is loaded directly through DataRangeSettingViewModel.Init
            // instead.
            m_bRangeClose = false;
            m_inited = false;
            // IsResultOK stays false unless OkCommand runs, so closing the dialog any other way
            // counts as a cancel.
            IsResultOK = false;
            AddType = EAddType.Cover;
            TradeUnitName = unitName;
            GoodsItems.Clear();
            string msg = string.Empty;
            if (lsGoodsModels != null)
            {
                foreach (GoodsSettingModel item in lsGoodsModels)
                {
                    // Each incoming model is wrapped in a new GoodsSettingModel built from the
                    // original item, and that new model is what gets listed and edited.
                    GoodsSettingModel goodsSettingModel = new GoodsSettingModel(item);
                    // A missing name is looked up from the goods key. The lookup's message is
                    // passed by reference and ignored here, so the name stays whatever the lookup
                    // returned.
                    if (string.IsNullOrEmpty(goodsSettingModel.GoodsName))
                    {
                        goodsSettingModel.GoodsName =
                            GoodsPropertyService.Instance.GetCodeNameByCodeID(
                                item.DataRangeSetting.DataRange.GoodsKey, ref msg);
                    }
                    GoodsItems.Add(goodsSettingModel);
                }
            }

            CurrentGoods = GoodsItems.FirstOrDefault();
            // With an empty list, the editor gets fresh default settings, so it still has objects
            // for the handlers below to attach to.
            if (CurrentGoods == null)
            {
                DataRangeSettingViewModel.Init(new DataRangeSetting(), new KChartGoodsDataSetting());
            }
            else
            {
                DataRangeSettingViewModel.Init(CurrentGoods.DataRangeSetting, CurrentGoods.KChartGoodsDataSetting);
            }
            // These handlers connect editor changes to the goods. OnTermChanged copies term
            // fields, OnRangeChanged copies range fields, and OnKChartDataChanged copies one named
            // property at a time.
            DataRangeSettingViewModel.DataRangeSetting.DataRange.PropertyChanged += OnTermChanged;
            DataRangeSettingViewModel.DataRangeSetting.PropertyChanged += OnRangeChanged;
            DataRangeSettingViewModel.KChartGoodsDataSetting.PropertyChanged += OnKChartDataChanged;
            // Only from here on do CurrentChanged and the editor handlers react to changes.
            m_inited = true;
            RaiseCanExecute();
        }

        /// <summary> 更新单元信息 </summary>
        public void ResetInfos(List<TradeUnitModel> lsTradeUnits)
        {
            // Only updates the info text of pairs that already exist, matched by unit ID. Units
            // not in TradeUnitSelects are ignored, and no pairs are added or removed.
            foreach (TradeUnitModel item in lsTradeUnits)
            {
                var pair = TradeUnitSelects.Find(c => c.nID == item.ID);
                if (pair != null)
                {
                    pair.strInfo = string.Join(",", item.GetGoodsAndTerms());
                }
            }
        }

        public void ResetInfos(List<ResearchUnitModel> lsTradeUnits)
        {
            foreach (ResearchUnitModel item in lsTradeUnits)
            {
                // Matches on SeqModel.Seq, the same key that the research-unit Reset stores as
                // nID.
                var pair = TradeUnitSelects.Find(c => c.nID == item.SeqModel.Seq);
                if (pair != null)
                {
                    pair.strInfo = string.Join(",", item.GetGoodsAndTerms());
                }
            }
        }
        public DataRangeSettingViewModel DataRangeSettingViewModel { get; set; }
        public ObservableCollection<GoodsSettingModel> GoodsItems { get; private set; }
        /// <summary>
        /// CurrentChanged runs after every assignment, which loads the editor from the new goods
        /// once m_inited is true.
        /// </summary>
        public GoodsSettingModel CurrentGoods { get { return GetProperty<GoodsSettingModel>(() => CurrentGoods); } set { SetProperty(() => CurrentGoods, value); CurrentChanged(); } }
        public List<GoodsSettingModel> SelectedGoods { get; set; }
        /// <summary>
        /// Is true when there is no current goods or when the current goods has the User source.
        /// RaiseCanExecute signals changes to it.
        /// </summary>
        public bool EnableUserChange { get { return CurrentGoods == null || CurrentGoods.Source == eTradeGoodsSource.User; } }
        public List<TradeUnitIDNamePair> TradeUnitSelects { get; private set; }
        public EAddType AddType { get; private set; }
        public string TradeUnitName { get; private set; }
        public Action TradeUnitSetAction { get; set; } 
        /// <summary>
        /// The button caption depends on whether a unit-apply callback is set, which matches the
        /// two branches of TradeUnitSet_Executed.
        /// </summary>
        public string BatchSettingStr { get { return TradeUnitSetAction != null ? "批量应用" : "修改全部商品"; } }
        public bool IsResultOK { get; private set; }
        public DelegateCommand AddCommand { get; set; }
        public DelegateCommand<object> AddByTreeCommand { get; set; }
        public DelegateCommand<object> AddByCustomQuoteCommand { get; set; }
        public DelegateCommand DeleteCommand { get; set; }
        public DelegateCommand ClearCommand { get; set; }
        public DelegateCommand MoveUpCommand { get; set; }
        public DelegateCommand MoveDownCommand { get; set; }
        public DelegateCommand ImportCommand { get; set; }
        public DelegateCommand ExportCommand { get; set; }
        public DelegateCommand TradeUnitSetCommand { get; set; }
        public DelegateCommand<object> SelectedChangedCommand { get; set; }
        public DelegateCommand OkCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }

        #region Commands
        /// <summary>
        /// Only Delete, MoveUp and MoveDown have CanExecute checks. The other commands are always
        /// enabled.
        /// </summary>
        private void InitCommands()
        {
            AddCommand = new DelegateCommand(Add_Executed);
            AddByCustomQuoteCommand = new DelegateCommand<object>(AddByCustomQuote_Executed);
            AddByTreeCommand = new DelegateCommand<object>(AddByTree_Executed);
            DeleteCommand = new DelegateCommand(Delete_Executed, Delete_CanExecuted);
            ClearCommand = new DelegateCommand(Clear_Executed);
            MoveUpCommand = new DelegateCommand(MoveUp_Executed, MoveUp_CanExecuted);
            MoveDownCommand = new DelegateCommand(MoveDown_Executed, MoveDown_CanExecuted);
            ImportCommand = new DelegateCommand(Import_Executed);
            ExportCommand = new DelegateCommand(Export_Executed);
            TradeUnitSetCommand = new DelegateCommand(TradeUnitSet_Executed);
            SelectedChangedCommand = new DelegateCommand<object>(SelectedChanged_Executed);
            OkCommand = new DelegateCommand(Ok_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);
        }

        //新增结束后，需要重置Current,而且如果当前为空，需要选中第一个
        private void ResetCurrentOnAppended()
        {
            // The grid is refreshed first so that it shows the added or removed rows before the
            // current goods is chosen.
            if (RefreshGoodsAction != null)
            {
                RefreshGoodsAction();
            }
            if (CurrentGoods == null)
            {
                // Assigning the first item runs CurrentChanged, which already calls
                // RaiseCanExecute. That is why the else branch calls it only when the current
                // goods is kept.
                CurrentGoods = GoodsItems.FirstOrDefault();
            }
            else
            {
                RaiseCanExecute();
            }
            //选中设置
            if (CurrentGoods != null)
            {
                // The selection is replaced by a new list holding just the current goods, so later
                // editor changes apply to that goods alone until the user selects more.
                SelectedGoods = new List<GoodsSettingModel>() { CurrentGoods };
            }
        }

        private void Add_Executed()
        {
            AddGoods();
        }

        private void AddByCustomQuote_Executed(object obj)
        {
            CustomQuotes view = new CustomQuotes(false);
            FormOptions option = new FormOptions("自定义行情设置");
            option.ShowMinimizeBox = false;
            option.ShowMaximizeBox = false;
            option.ShowInTaskbar = false;
            option.NoResize = true;
            option.ShowDialog = true;
            // The dialog size is scaled by the screen's X and Y scale factors. For example, with a
            // factor of 1.5 the 885 by 435 size becomes 1327 by 652, because the cast to int
            // truncates.
            option.FormSize = new System.Drawing.Size((int)(Win32Helper.ScaleX * 885), (int)(Win32Helper.ScaleY * 435));
            option.StartPosition = FormStartPosition.CenterScreen;
            option.Owner = ClientHelper.GetOwnerForm(obj);
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, option);

            // Goods come from the view's SelectedCodeIDs after the dialog closes. A null or empty
            // list adds nothing and leaves the current goods as it was.
            if (view.SelectedCodeIDs != null && view.SelectedCodeIDs.Count > 0)
            {
                string error = string.Empty;
                string strName = string.Empty;
                foreach (NativeCodeID id in view.SelectedCodeIDs)
                {
                    GoodsKey key = new GoodsKey(id);
                    strName = GoodsPropertyService.Instance.GetCodeNameByCodeID(key, ref error);
                    // A goods is added only when the error text is empty after its name lookup.
                    if (string.IsNullOrEmpty(error))
                    {
                        AddGoodsToList(key, strName);
                    }
                }
                // The current goods and the buttons are reset once, after the whole batch has been
                // added.
                ResetCurrentOnAppended();
            }
        }

        private void AddByTree_Executed(object obj)
        {
            ContractTree view = new ContractTree(false);
            FormOptions option = new FormOptions("商品选择");
            option.ShowMaximizeBox = false;
            option.ShowMinimizeBox = false;
            option.ShowInTaskbar = false;
            option.NoResize = true;
            option.ShowDialog = true;
            option.PressEscKeyToClose = false;
            option.FormSize = new System.Drawing.Size((int)(Win32Helper.ScaleX * 480), (int)(Win32Helper.ScaleY * 500));
            option.StartPosition = FormStartPosition.CenterScreen;
            option.Owner = ClientHelper.GetOwnerForm(obj);
            // Anything other than OK leaves the list unchanged.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, option) != DialogResult.OK)
            {
                return;
            }
            if (view.CheckedCodeIDList != null && view.CheckedCodeIDList.Count > 0)
            {
                string error = string.Empty;
                string strName = string.Empty;
                foreach (NativeCodeID id in view.CheckedCodeIDList)
                {
                    GoodsKey key = new GoodsKey(id);
                    strName = GoodsPropertyService.Instance.GetCodeNameByCodeID(key, ref error);
                    if (string.IsNullOrEmpty(error))
                    {
                        AddGoodsToList(key, strName);
                    }
                }
                ResetCurrentOnAppended();
            }
        }

        private void AddGoodsToList(GoodsKey goods, string strName)
        {
            // The new model is built from the service's defaults for this key and m_bRangeClose,
            // so it does not inherit the editor's current values.
            GoodsSettingModel item = m_GoodsSettingService.GetGoodsSettingModelFromDefault(goods, m_bRangeClose);
            item.GoodsName = strName;
            // The new goods is inserted just before the first User-source item, so User items stay
            // at the end. For example, with [A, B, U1] where only U1 is User, a new X becomes [A,
            // B, X, U1]. With no User items, X is appended.
            int index = GoodsItems.FindIndex(c => c.Source == eTradeGoodsSource.User);
            if (index >= 0)
            {
                GoodsItems.Insert(index, item);
            }
            else
            {
                GoodsItems.Add(item);
            }
        }

        public bool IsCanDelete
        {
            get
            {
                // Is true when at least one selected goods has the User source, because only those
                // goods can be deleted.
                return SelectedGoods.Exists(c => c.Source == eTradeGoodsSource.User);
            }
        }

        private bool Delete_CanExecuted()
        {
            // Every CanExecute query also signals IsCanDelete, so bindings to that property stay
            // in step with the command.
            RaisePropertyChanged("IsCanDelete");
            return IsCanDelete;
        }

        private void Delete_Executed()
        {
            if (CurrentGoods == null)
            {
                return;
            }
            // Only User-source goods in the selection are removed. Any other selected goods stay
            // in the list.
            List<GoodsSettingModel> lsUserSelected = SelectedGoods.Where(c => c.Source == eTradeGoodsSource.User).ToList();
            if (lsUserSelected.Count < 1)
            {
                return;
            }
            foreach (GoodsSettingModel item in lsUserSelected)
            {
                GoodsItems.Remove(item);
            }
            //新增结束后，需要重置Current,而且如果当前为空，需要选中第一个
            ResetCurrentOnAppended();
        }

        private void Clear_Executed()
        {
            // ToList takes a snapshot first, because removing items from GoodsItems while
            // enumerating the Where query over it would throw.
            foreach (GoodsSettingModel item in GoodsItems.Where(c => c.Source == eTradeGoodsSource.User).ToList())
            {
                GoodsItems.Remove(item);
            }
            //新增结束后，需要重置Current,而且如果当前为空，需要选中第一个
            ResetCurrentOnAppended();
        }

        public bool IsCanMoveUp
        {
            get
            {
                // A goods can move up only if it is not User-source, is not at index 0, and the
                // item above it is not User-source. For example, at index 0 the result is false.
                if (CurrentGoods == null)
                {
                    return false;
                }
                if (CurrentGoods.Source == eTradeGoodsSource.User)
                {
                    return false;
                }

                int index = GoodsItems.IndexOf(CurrentGoods);
                if (index < 1)
                {
                    return false;
                }
                else
                {
                    if (GoodsItems[index - 1].Source == eTradeGoodsSource.User)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Like Delete_CanExecuted, this signals the matching property each time the command is
        /// queried.
        /// </summary>
        private bool MoveUp_CanExecuted()
        {
            RaisePropertyChanged("IsCanMoveUp");
            return IsCanMoveUp;
        }

        private void MoveUp_Executed()
        {
            if (CurrentGoods == null)
            {
                return;
            }
            // Only the index is checked here. The Source rules in IsCanMoveUp are left to the
            // command's CanExecute.
            int index = GoodsItems.IndexOf(CurrentGoods);
            if (index < 1)
            {
                return;
            }
            if (!m_inited)
            {
                return;
            }
            // m_inited is cleared during the move so that current-goods changes caused by the grid
            // refresh or by SetCurrentGoodsAction do not reload the editor or write values back.
            // It also makes a second move started in the meantime return early.
            m_inited = false;
            GoodsItems.Move(index, index - 1);
            if (RefreshGoodsAction != null)
            {
                RefreshGoodsAction();
            }
            if (SetCurrentGoodsAction != null)
            {
                // The view is told the new row of the moved goods. For example, a move from index
                // 3 gives 2.
                SetCurrentGoodsAction(index - 1);
            }
            RaiseCanExecute();
            m_inited = true;
        }

        public bool IsCanMoveDown
        {
            get
            {
                if (CurrentGoods == null)
                {
                    return false;
                }
                if (CurrentGoods.Source == eTradeGoodsSource.User)
                {
                    return false;
                }

                int index = GoodsItems.IndexOf(CurrentGoods);
                // The last row cannot move down. For example, with 5 items, index 4 gives false,
                // because 4 >= 5 - 1.
                if (index < 0 || index >= GoodsItems.Count - 1)
                {
                    return false;
                }
                else
                {
                    if (GoodsItems[index + 1].Source == eTradeGoodsSource.User)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        private bool MoveDown_CanExecuted()
        {
            RaisePropertyChanged("IsCanMoveDown");
            return IsCanMoveDown;
        }

        private void MoveDown_Executed()
        {
            if (CurrentGoods == null)
            {
                return;
            }
            int index = GoodsItems.IndexOf(CurrentGoods);
            if (index < 0 || index >= GoodsItems.Count - 1)
            {
                return;
            }
            if (!m_inited)
            {
                return;
            }
            m_inited = false;
            // The mirror of MoveUp_Executed: it uses the same m_inited guard and passes the new
            // index, index + 1, to the view.
            GoodsItems.Move(index, index + 1);
            if (RefreshGoodsAction != null)
            {
                RefreshGoodsAction();
            }
            if (SetCurrentGoodsAction != null)
            {
                SetCurrentGoodsAction(index + 1);
            }
            RaiseCanExecute();
            m_inited = true;
        }

        private void Import_Executed()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "策略单元导入合约";
            openFileDialog.Filter = "csv file|*.csv";
            openFileDialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;

            //若取消导入窗口返回
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            //更新默认的初始化文件夹
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(openFileDialog.FileName);
            string errmsg = ImportGoodsItems(openFileDialog.FileName);

            // This runs even when an error is returned, so any rows imported before a failure
            // still show up in the grid.
            ResetCurrentOnAppended();
            if (!string.IsNullOrEmpty(errmsg))
            {
                MessageBoxService.ShowMessage(errmsg, "提示", MessageButton.OK, MessageIcon.Information);
            }
        }

        private void Export_Executed()
        {
            // An empty list stops the export with a message, before any file dialog opens.
            if (GoodsItems.Count < 1)
            {
                MessageBoxService.ShowMessage("合约列表为空！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = "*.csv";
            saveFileDialog.FileName = "策略单元导出合约";
            saveFileDialog.Filter = "CSV(*.csv)|*.csv";
            saveFileDialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            saveFileDialog.Title = "策略单元导出合约";

            //若取消导出或窗口返回
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
                return;
            //更新默认的初始化文件夹
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(saveFileDialog.FileName);
            //导出数据
            try
            {
                // Any exception from writing, including one rethrown by ExportGoodsItems, is
                // reported here as a failed export.
                ExportGoodsItems(saveFileDialog.FileName);
            }
            catch
            {
                MessageBoxService.ShowMessage("导出过程中遇到问题，导出失败!", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            MessageBoxService.ShowMessage("导出成功！", "提示", MessageButton.OK, MessageIcon.Information);
        }

        private void TradeUnitSet_Executed()
        {
            // With no unit callback, the editor's term and range settings and its K-chart settings
            // are applied to every goods in the list, not just the selected ones.
            if (TradeUnitSetAction == null)
            {
                if (GoodsItems.Count < 1)
                {
                    return;
                }
                // The editor's sample settings are written into its DataRange before copying, so
                // the copied range reflects what the editor shows.
                DataRangeSettingViewModel.DataRangeSetting.SampleSettingToDataRange(true);
                //周期和范围
                EDataRangeCopyFlag copyFlag = EDataRangeCopyFlag.Term | EDataRangeCopyFlag.Range;
                foreach (GoodsSettingModel item in GoodsItems)
                {
                    item.DataRangeSetting.DataRange.CopyFrom(DataRangeSettingViewModel.DataRangeSetting.DataRange, copyFlag);
                    item.KChartGoodsDataSetting.CopyFrom(DataRangeSettingViewModel.KChartGoodsDataSetting, true);
                    // Each goods is notified of the term change so that its displayed term
                    // updates.
                    item.RaisTermChanged();
                }
                if (RefreshGoodsAction != null)
                {
                    RefreshGoodsAction();
                }
            }
            else
            {
                ApplyToTradeUnitsUC view = new ApplyToTradeUnitsUC();
                ApplyToTradeUnitsViewModel viewModel = view.ViewModel;
                // The dialog starts from the current unit choices and AddType. AddType is Cover
                // after Init, or whatever the last accepted dialog chose.
                viewModel.Reset(TradeUnitSelects, false, AddType, true);
                if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, new FormOptions("批量应用", view.Size, true)) != DialogResult.OK)
                {
                    return;
                }
                // On OK, the dialog's AddType and unit list replace the stored ones before the
                // callback runs, so the callback sees the new choices.
                AddType = viewModel.AddType;
                TradeUnitSelects.Clear();
                TradeUnitSelects.AddRange(viewModel.TradeUnits);
                TradeUnitSetAction();
            }
        }

        private void SelectedChanged_Executed(object obj)
        {
            // Arguments that are not an IList<object> are ignored and the previous selection is
            // kept. Entries that are not GoodsSettingModel are dropped.
            IList<object> items = obj as IList<object>;
            if (items == null)
            {
                return;
            }
            SelectedGoods.Clear();
            foreach (object item in items)
            {
                GoodsSettingModel model = item as GoodsSettingModel;
                if (model != null)
                {
                    SelectedGoods.Add(model);
                }
            }
            RaisePropertyChanged("IsCanDelete");
            // Only the delete state is refreshed here. The move buttons depend on CurrentGoods,
            // not on the selection.
            DeleteCommand.RaiseCanExecuteChanged();
        }

        private void Ok_Executed()
        {
            // IsResultOK is set before closing, so code that reads it after the close sees true.
            // Cancel closes the same way but leaves it false.
            IsResultOK = true;
            if (DocumentOwner != null)
            {
                DocumentOwner.Close(this, true);
            }
        }

        private void Cancel_Executed()
        {
            if (DocumentOwner != null)
            {
                DocumentOwner.Close(this, true);
            }
        }

        /// <summary>
        /// Refreshes every command and property that depends on CurrentGoods or SelectedGoods.
        /// </summary>
        private void RaiseCanExecute()
        {
            DeleteCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged("IsCanDelete");
            MoveUpCommand.RaiseCanExecuteChanged();
            MoveDownCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged("EnableUserChange");
        }

        private void CurrentChanged()
        {
            if (!m_inited)
            {
                return;
            }
            // The buttons are refreshed even when the current goods becomes null, which disables
            // moving.
            RaiseCanExecute();
            if (CurrentGoods == null)
            {
                return;
            }
            // While this flag is set, the editor handlers ignore the change events caused by these
            // copies.
            m_currentChanging = true;
            DataRangeSettingViewModel.KChartGoodsDataSetting.CopyFrom(CurrentGoods.KChartGoodsDataSetting, true);
            // The K-chart settings and the full data range are loaded first.
            // SampleSettingFromDataRange then derives the editor's sample settings from that
            // range, and only after that is the UI refreshed.
            DataRangeSettingViewModel.DataRangeSetting.DataRange.CopyFrom(CurrentGoods.DataRangeSetting.DataRange, EDataRangeCopyFlag.All);
            DataRangeSettingViewModel.DataRangeSetting.SampleSettingFromDataRange();
            DataRangeSettingViewModel.GoodsDataRangeSettingViewModel.RefreshUI();
            if (RefreshRadioButtonAction != null)
            {
                RefreshRadioButtonAction();
            }
            m_currentChanging = false;
        }

        private void OnTermChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!m_inited || m_currentChanging)
            {
                return;
            }
            if (CurrentGoods != null)
            {
                // Only term fields are copied, so each goods keeps its own range settings.
                CurrentGoods.DataRangeSetting.DataRange.CopyFrom(DataRangeSettingViewModel.DataRangeSetting.DataRange, EDataRangeCopyFlag.Term);
                CurrentGoods.RaisTermChanged();
            }
            // Selected goods other than the current goods get the same term. Skipping the current
            // goods avoids copying to it twice.
            foreach (GoodsSettingModel item in GetSelectGoods())
            {
                if (item == CurrentGoods)
                {
                    continue;
                }
                item.DataRangeSetting.DataRange.CopyFrom(DataRangeSettingViewModel.DataRangeSetting.DataRange, EDataRangeCopyFlag.Term);
                item.RaisTermChanged();
            }
            if (RefreshTermsAction != null)
            {
                RefreshTermsAction();
            }
        }

        private void OnRangeChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!m_inited || m_currentChanging)
            {
                return;
            }
            // The editor's sample settings are pushed into its DataRange first, so the Range copy
            // that follows carries the latest values.
            DataRangeSettingViewModel.DataRangeSetting.SampleSettingToDataRange(true);
            if (CurrentGoods != null)
            {
                CurrentGoods.DataRangeSetting.DataRange.CopyFrom(DataRangeSettingViewModel.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range);
                // Each target rebuilds its own sample settings from the range it just received, so
                // its sample settings and its range stay consistent.
                CurrentGoods.DataRangeSetting.SampleSettingFromDataRange();
            }
            foreach (GoodsSettingModel item in GetSelectGoods())
            {
                if (item == CurrentGoods)
                {
                    continue;
                }
                item.DataRangeSetting.DataRange.CopyFrom(DataRangeSettingViewModel.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range);
                item.DataRangeSetting.SampleSettingFromDataRange();
            }
        }
        private void OnKChartDataChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!m_inited || m_currentChanging)
            {
                return;
            }
            if (CurrentGoods != null)
            {
                // Only the property named in the event is copied, so other K-chart values that
                // differ between goods are kept.
                CurrentGoods.KChartGoodsDataSetting.CopyProperty(DataRangeSettingViewModel.KChartGoodsDataSetting, e.PropertyName);
            }
            foreach (GoodsSettingModel item in GetSelectGoods())
            {
                if (item == CurrentGoods)
                {
                    continue;
                }
                item.KChartGoodsDataSetting.CopyProperty(DataRangeSettingViewModel.KChartGoodsDataSetting, e.PropertyName);
            }
        }

        public List<GoodsSettingModel> GetSelectGoods()
        {
            // Returns a copy, so the handlers loop over a snapshot even if SelectedGoods changes
            // while they run.
            return SelectedGoods.ToList();
        }
        #endregion

        /// <summary>
        /// 读取strFilePath路径的csv文件,将其中的合约加入商品列表(商品、名称、交易所、分类)
        /// </summary>
        /// <param name="strFilePath">读取路径</param>
        private string ImportGoodsItems(string strFilePath)
        {
            // Returns an empty string on success, or a message describing why the import failed.
            // Rows added before an exception stay in the list.
            string errmsg = string.Empty;
            //若文件为.csv
            if (strFilePath.EndsWith(".csv"))
            {
                try
                {
                    FileStream fs = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);

                    // Encoding.Default is used here, as it is in ExportGoodsItems, so an exported
                    // file reads back in the same encoding.
                    StreamReader reader = new StreamReader(fs, System.Text.Encoding.Default);

                    // For an empty file, ReadLine returns null, and the StartsWith call below
                    // throws. The catch then reports the general import failure.
                    string findLine = reader.ReadLine();

                    ITacticManagerService mgr = ServiceLocator.Current.GetInstance<ITacticManagerService>();

                    //文件内容开头为"商品,名称,交易所,分类"
                    if (findLine.StartsWith("商品,名称,交易所,分类"))
                    {
                        //保存合约代码代码
                        string strID = string.Empty;
                        string strName = string.Empty;
                        //保存合约分类类型
                        NativeCategory category = NativeCategory.CategoryFutures;
                        //保存合约交易所类型
                        NativeExchange exchange = NativeExchange.ZCE;
                        string msg = string.Empty;
                        //一直读到文件尾
                        while (reader.EndOfStream == false)
                        {
                            //按行读取
                            string[] strTemp = reader.ReadLine().Split(',');
                            //将每行按照逗号分隔后的数组内有4个
                            if (strTemp.Length >= 4)
                            {
                                // A row is used only if its code is non-empty and its third and
                                // fourth fields parse as exchange and category enum values. The
                                // name column is ignored, because the name is looked up again.
                                if (!string.IsNullOrEmpty(strID = strTemp[0])
                                    && Enum.TryParse(strTemp[2], out exchange)
                                    && Enum.TryParse(strTemp[3], out category))
                                {
                                    // For example, a row "X,Name,ZCE,CategoryFutures" produces a
                                    // key with category CategoryFutures, exchange ZCE and code X.
                                    GoodsKey codeID = new GoodsKey(category, exchange, strID);
                                    strName = GoodsPropertyService.Instance.GetCodeNameByCodeID(codeID, ref msg);
                                    // GetCodeNameByCodeID clears msg on every call, so no row is
                                    // skipped because of an earlier row.
                                    if (string.IsNullOrEmpty(msg))
                                    {
                                        // Goes through the same insertion path as the other add
                                        // commands, so imported goods also land before any
                                        // User-source items.
                                        AddGoodsToList(codeID, strName);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A file whose first line is not the expected header adds nothing and
                        // returns this message.
                        errmsg = ".csv文件内容不符合规范，导入失败!";
                    }
                    reader.Close();
                    fs.Close();
                }
                catch
                {
                    errmsg = "导入过程中遇到问题，导入失败!";
                }
            }
            else
            {
                // Only paths ending in ".csv" are read. Any other path returns a message without
                // opening the file.
                errmsg = "暂不支持.csv格式以外的文件，导入失败!";
            }
            return errmsg;
        }

        /// <summary>
        /// 将商品列表中的内容,写入strFilePath路径的csv文件
        /// </summary>
        /// <param name="strFilePath">写入路径</param>
        private void ExportGoodsItems(string strFilePath)
        {
            //检查文件Path.GetFileName(strFilePath)是否开启
            FileCommon.FileIsExits(strFilePath);
            try
            {
                // One builder is reused for every line and emptied before each line is written.
                StringBuilder sb = new StringBuilder();
                // FileMode.Truncate requires the file to already exist. If opening fails, the
                // error is passed on to the caller, which reports the failure.
                FileStream fs = new FileStream(strFilePath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                //清空文件内容
                fs.SetLength(0);
                // The file uses the same encoding as the import.
                StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);

                //先填充表头
                sb.Remove(0, sb.Length);
                sb.Append("商品");
                sb.Append(",");
                sb.Append("名称");
                sb.Append(",");
                sb.Append("交易所");
                sb.Append(",");
                sb.Append("分类");
                sw.Write(sb);
                // Lines end with a bare newline. The header has the four columns that
                // ImportGoodsItems checks for.
                sw.Write("\n");

                //读取每行数据
                foreach (GoodsSettingModel goods in GoodsItems)
                {
                    sb.Remove(0, sb.Length);
                    sb.Append(goods.GoodsCode);
                    sb.Append(",");
                    sb.Append(goods.GoodsName);
                    sb.Append(",");
                    // Exchange and category are written with ToString, which is the text form that
                    // the enum parsing in ImportGoodsItems reads back.
                    sb.Append(goods.DataRangeSetting.DataRange.GoodsKey.Exchange.ToString());
                    sb.Append(",");
                    sb.Append(goods.DataRangeSetting.DataRange.GoodsKey.Category.ToString());
                    sw.Write(sb);
                    sw.Write("\n");
                }
                sw.Close();
                fs.Close();
            }
            catch
            {
                // The exception is rethrown unchanged, so Export_Executed can show its failure
                // message.
                throw;
            }
        }


        private void AddGoods()
        {
            // Opens the goods search. The chosen goods arrive through insertGoodsService_Inserted.
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Goods, insertGoodsService_Inserted, true, true, true);
        }

        private void insertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            // An empty or null insert list leaves the list and the current goods unchanged.
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
            {
                foreach (GoodsItem item in e.InsertGoodsItems)
                {
                    // Each goods is added under the name given by the search result, with no new
                    // name lookup.
                    AddGoodsToList(item.CodeID, item.Name);
                }
                ResetCurrentOnAppended();
            }
        }

        public Func<List<GoodsSettingModel>> GetVisibleItemsFunc { get; set; }

        /// <summary>
        /// Set by the document host. Both Ok and Cancel close through it, and closing is skipped if
        /// it is null.
        /// </summary>
        public IDocumentOwner DocumentOwner { get; set; }
        /// <summary>
        /// The close is never canceled here, and nothing is cleaned up on close or destroy.
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {

        }

        public object Title
        {
            get
            {
                // The caption gets the unit name appended when one was given to Init.
                if (!string.IsNullOrEmpty(TradeUnitName))
                {
                    return "数据源设置--" + TradeUnitName;
                }
                return "数据源设置";
            }
        }
    }
}
