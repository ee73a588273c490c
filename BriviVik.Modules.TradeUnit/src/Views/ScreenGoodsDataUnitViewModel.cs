/*
 * Backs a screening workspace editor: it holds one StockUnitModel, mirrors its goods groups as
 * StockTreeUnitModel nodes in TradeUnits, and turns user commands into calls on
 * IScreenGoodsService followed by matching edits to the tree. Init must run first, because it
 * supplies the service and the model that nearly every other member dereferences; LoadStockUnits
 * can later replace the tree contents from another model. Most command handlers show a modal
 * dialog through IModuleService, validate input in an OkAction callback, call the service, and on
 * success set WorkspaceIsChanged and patch the affected nodes. Selection arrives through
 * SelectedTradeUnits and CurrentTradeUnit, and the reader helpers at the end map selected nodes
 * back to their owning group nodes. For tactic insertion, OperaterGoodsModel records the target
 * node before the picker opens, and the inserted callback reads it.
 */
using DevExpress.Mvvm;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Model;
using torsafen;
using CyvaNix.Log;
using CyvaNix.Common;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Common.StockUnit;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.TradeUnit.Resources;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Rpt.Views;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Services.Model.GoodsProperty;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.TradeUnit.Views.ScreenGoodsSubItems;
using ZenleTec.Services.GoodsProperty;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// Exported to MEF with a non-shared creation policy, so each import creates a separate view
    /// model with its own tree, selection and model.
    /// </summary>
    [Export(typeof(ScreenGoodsDataUnitViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ScreenGoodsDataUnitViewModel : DocumentModuleViewModel
    {
        /// <summary>
        /// Goods-setting service injected through the constructor; used to build default
        /// GoodsSettingModel instances for codes picked in the append dialogs.
        /// </summary>
        IGoodsSettingService m_GoodsService = null;
        /// <summary>
        /// Screening service supplied by Init, not by the constructor; it stays null until Init
        /// runs, so commands and status reads must not be used before then.
        /// </summary>
        IScreenGoodsService ScreenGoodsService = null;
        /// <summary>
        /// Target node for the next batch of inserted tactics. CreateTacticsGroup_Executed and
        /// AppendTacttic_Executed set it before opening the picker, and
        /// insertTacticService_Inserted reads it when the picker reports its selection.
        /// </summary>
        StockTreeGoodsModel OperaterGoodsModel = null;

        /// <summary>
        /// MEF calls this constructor with the goods-setting service. The collections are created
        /// here so bindings have objects before Init fills them, and the expand image starts in the
        /// collapsed state.
        /// </summary>
        [ImportingConstructor]
        public ScreenGoodsDataUnitViewModel(IGoodsSettingService service)
        {
            this.SetExpandImage(false);

            this.m_GoodsService = service;
            this.TradeUnits = new ObservableCollection<StockTreeUnitModel>();
            this.SelectedTradeUnits = new ObservableCollection<StockTreeGoodsModel>();
            InitCommands();
        }

        /// <summary>
        /// Binds the view model to a service and model and builds one tree node per existing goods
        /// group. Every group lacking a RefUnitID gets a fresh GUID first, so no group enters the
        /// tree without an identifier.
        /// </summary>
        public void Init(IScreenGoodsService service, StockUnitModel model)
        {
            //记录对象
            this.ScreenGoodsService = service;
            //恢复model

            this.StockUnitModel = model;

            foreach (StockUnitGoodsModel _Goods in model.Goods)
            {
                if (string.IsNullOrEmpty(_Goods.RefUnitID))
                {
                    _Goods.RefUnitID = Guid.NewGuid().ToString();
                }
                TradeUnits.Add(new StockTreeUnitModel(_Goods));
            }

            // Registers the callback through which the model asks to show or hide the placeholder
            // node; the placeholder wraps model.TmpGoods and is flagged IsTmp so the selection
            // readers can skip it.
            model.TmpGoodsDisplayAction = OnTmpGoodsDisplay;
            TmpTradeUnit = new StockTreeUnitModel(model.TmpGoods) { IsTmp = true };
            // Goes through the property setter, so an empty expression shows the prompt text while
            // the model keeps its own value.
            this.LogicalOptertionSetting = model.LogicalOptertionSetting;
        }

        /// <summary>
        /// Toggles the placeholder group at the top of the tree. The change is posted with
        /// BeginInvoke on View, so it runs on the control's UI thread; with no View set nothing
        /// happens.
        /// </summary>
        private void OnTmpGoodsDisplay(bool display)
        {
            View?.BeginInvoke(new Action(() =>
            {
                if (display)
                {
                    // The placeholder is shown only in an empty tree, which also keeps a second
                    // copy from being added.
                    if (TradeUnits.Count == 0)
                        TradeUnits.Add(TmpTradeUnit);
                }
                else
                {
                    if (TradeUnits.Count > 0)
                    {
                        // Removal checks index 0 only, where the display branch puts the
                        // placeholder; a real group at that position is left alone.
                        if (TradeUnits[0].IsTmp)
                        {
                            TradeUnits.RemoveAt(0);
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Replaces the tree with the goods of another model. The goods list is copied into a new
        /// List, but its entries are the same objects, so the tactic, ID and expansion edits below
        /// land on objects now held by StockUnitModel as well.
        /// </summary>
        public void LoadStockUnits(StockUnitModel stockUnitModel)
        {
            this.StockUnitModel.Goods = new List<StockUnitGoodsModel>(stockUnitModel.Goods);
            TradeUnits.Clear();

            // Each tactics group of the incoming model gets fresh CTacticSetting instances from
            // CKChartCopyHelper in place of its current list; the same step is repeated for each
            // goods group's own tactics below.
            foreach (ScreenTacticsGroup _TacticsGroup in stockUnitModel.Tactics.GetTacticsGroupList())
            {
                List<CTacticSetting> _CloneTacticsList = _TacticsGroup.ReadTactcsList();
                List<CTacticSetting> _NewTacticsList = CKChartCopyHelper.Instance.GetNewTacticSettings(_CloneTacticsList, null, true);
                _TacticsGroup.UpdateTactics(_NewTacticsList);
            }

            foreach (var stockUnit in stockUnitModel.Goods)
            {
                // Sub-goods IDs are handed out in sequence, starting from the group's next
                // sequence number.
                int id = stockUnit.ReadNextSeq();

                foreach (ScreenTacticsGroup _TacticsGroup in stockUnit.Tactics.GetTacticsGroupList())
                {
                    List<CTacticSetting> _CloneTacticsList = _TacticsGroup.ReadTactcsList();
                    List<CTacticSetting> _NewTacticsList = CKChartCopyHelper.Instance.GetNewTacticSettings(_CloneTacticsList, null, true);
                    _TacticsGroup.UpdateTactics(_NewTacticsList);
                }
                // The loaded tree starts collapsed: the main goods and every child are set to not
                // expanded.
                stockUnit.Main.Expand = false;
                int designCount = 0;
                foreach (var item in stockUnit.Childs)
                {
                    item.Expand = false;
                    // A plate child adds its plate's UnitCount to the design count and, after its
                    // goods list is built, resets id to the plate's own next sequence; any other
                    // child counts as one. Example: a plate with UnitCount 5 plus two plain goods
                    // gives a design count of 7.
                    if (item.GoodsType == eScreenGoodsType.Plate)
                    {
                        StockUnitService.CreatePlateGoodsList(item);
                        id = item.ReadNextSeq();
                        designCount += item.Plate.UnitCount;
                    }
                    else
                    {
                        designCount++;
                    }
                    foreach (var subGoods in item.Childs)
                    {
                        // IDs run on across children without restarting. Example: if id is 10 and
                        // the first plain child has two sub-goods, they get 10 and 11, and the
                        // next child's sub-goods start at 12 unless that child is a plate that
                        // resets id.
                        subGoods.ID = id++;
                    }

                }
                stockUnit.DesignTradeUnitCount = designCount;
                // Same rule as in Init: every group entering the tree has a RefUnitID.
                if (string.IsNullOrEmpty(stockUnit.RefUnitID))
                {
                    stockUnit.RefUnitID = Guid.NewGuid().ToString();
                }
                TradeUnits.Add(new StockTreeUnitModel(stockUnit));
            }
            // The display property and the owned model both take the incoming logical expression;
            // only the display setter substitutes the prompt text for an empty value.
            this.LogicalOptertionSetting = stockUnitModel.LogicalOptertionSetting;
            this.StockUnitModel.LogicalOptertionSetting = stockUnitModel.LogicalOptertionSetting;

            // Timed screening that is enabled in the loaded settings is restarted at once, which
            // also rewrites the timer status text and passes the model to SetTimeExec.
            if (StockUnitModel.TimeScreenMode.EnableTime == true)
            {
                StartTimeWork();
            }
        }

        /// <summary>
        /// Maps two flags to a status key: timed on and running gives allWork, timed on and idle
        /// gives timeWork, timed off and running gives normalWork, and both off leaves noWork.
        /// </summary>
        public string ReadStatus()
        {
            string statusText = "noWork";

            bool normalWork = ScreenGoodsService.IsExecting(StockUnitModel);

            if (StockUnitModel.TimeScreenMode.EnableTime == true)
            {
                if (normalWork == true)
                {
                    statusText = "allWork";

                }
                else
                {
                    statusText = "timeWork";
                }
            }
            else
            {
                if (normalWork == true)
                {
                    statusText = "normalWork";
                }
            }

            return statusText;
        }

        /// <summary>
        /// Runs a screening pass for the whole model through the service, without the checks and
        /// prompts that ApplyScreenGoods_Executed adds.
        /// </summary>
        public void StartNormalWork()
        {
            this.ScreenGoodsService.Exec(StockUnitModel);
        }

        public void StopNormalWork()
        {
            this.ScreenGoodsService.Stop(StockUnitModel);
        }

        /// <summary>
        /// Turns timed screening on. The flag is set before ReadDesc and SetTimeExec so that the
        /// status text and the service both see the new state.
        /// </summary>
        public void StartTimeWork()
        {
            StockUnitModel.TimeScreenMode.EnableTime = true;
            StockUnitModel.TimerStatusInfo = StockUnitModel.TimeScreenMode.ReadDesc();
            this.ScreenGoodsService.SetTimeExec(StockUnitModel);
        }

        /// <summary>
        /// Mirror of StartTimeWork with the flag cleared; the model is still passed to SetTimeExec,
        /// now with EnableTime false.
        /// </summary>
        public void StopTimeWork()
        {
            StockUnitModel.TimeScreenMode.EnableTime = false;
            StockUnitModel.TimerStatusInfo = StockUnitModel.TimeScreenMode.ReadDesc();
            ScreenGoodsService.SetTimeExec(StockUnitModel);
        }

        /// <summary>
        /// Clears the timed schedule first and then stops the running pass.
        /// </summary>
        public void StopAllWork()
        {
            StopTimeWork();
            StopNormalWork();
        }

        public StockUnitModel StockUnitModel { get; private set; }

        /// <summary>
        /// WinForms control used only to marshal placeholder updates onto its UI thread; while it
        /// is null those updates are skipped.
        /// </summary>
        public System.Windows.Forms.UserControl View { get; set; }

        /// <summary>
        /// Forwards to the model's dirty flag; command handlers set it after the changes they make
        /// to the model.
        /// </summary>
        public bool WorkspaceIsChanged
        {
            get { return StockUnitModel.WorkspaceIsChanged; }
            set { StockUnitModel.WorkspaceIsChanged = value; }
        }

        /// <summary>
        /// Root nodes of the tree, one per goods group, with the placeholder possibly at index 0.
        /// </summary>
        public ObservableCollection<StockTreeUnitModel> TradeUnits { get; }

        /// <summary>
        /// Focused node, stored through the base class's property helpers so bindings see changes;
        /// the single-node commands act on it.
        /// </summary>
        public StockTreeGoodsModel CurrentTradeUnit
        {
            get { return GetProperty(() => CurrentTradeUnit); }
            set { SetProperty(() => CurrentTradeUnit, value); }
        }

        /// <summary>
        /// Multi-selection from the tree; the reader helpers at the end filter and group it for the
        /// batch commands.
        /// </summary>
        public ObservableCollection<StockTreeGoodsModel> SelectedTradeUnits { get; private set; }

        public string ExpandImage
        {
            get { return GetProperty(() => ExpandImage); }
            set { SetProperty(() => ExpandImage, value); }
        }

        private StockTreeUnitModel TmpTradeUnit { get; set; }

        /// <summary>
        /// Display form of the set-operation expression. An empty value is replaced with a
        /// double-click prompt, so the binding shows text even when no expression is set;
        /// StockUnitModel keeps the raw value separately.
        /// </summary>
        public string LogicalOptertionSetting
        {
            get { return GetProperty(() => LogicalOptertionSetting); }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    SetProperty(() => LogicalOptertionSetting, "双击修改");
                }
                else
                {
                    SetProperty(() => LogicalOptertionSetting, value);
                }
            }
        }

        /// <summary>
        /// Command properties bound by the view; InitCommands assigns each one to its handler
        /// below.
        /// </summary>
        public DelegateCommand CreateGoodsGroupCommand { get; set; }

        public DelegateCommand DeleteGoodsGroupCommand { get; set; }

        public DelegateCommand BatchNewTradeUnitCommand { get; set; }

        public DelegateCommand<object> AppendMainGoodsCommand { get; set; }

        public DelegateCommand<object> AppendSubGoodsCommand { get; set; }

        public DelegateCommand CloseDataSourceCommand { get; set; }

        public DelegateCommand BatchSettingCommand { get; set; }

        public DelegateCommand SyncByMainRangeCommand { get; set; }

        public DelegateCommand ImportCommand { get; set; }

        public DelegateCommand ExportCommand { get; set; }

        public DelegateCommand ApplyScreenGoodsCommand { get; set; }

        public DelegateCommand TimeScreenGoodsCommand { get; set; }

        public DelegateCommand StopScreenGoodsCommand { get; set; }

        public DelegateCommand ExpandAllTradeUnitCommand { get; set; }

        public DelegateCommand ModifyLogicalOperatorCommand { get; set; }

        /// <summary>
        /// Raised by Import_Executed with a successfully parsed model; the subscriber decides how
        /// to load it.
        /// </summary>
        public Action<StockUnitModel> LoadStockUnitsNotify { get; set; }

        /// <summary>
        /// Wires the fifteen command properties to their handlers.
        /// </summary>
        void InitCommands()
        {
            CreateGoodsGroupCommand = new DelegateCommand(CreateGoodsGroup_Executed);
            DeleteGoodsGroupCommand = new DelegateCommand(DeleteGoodsGroup_Executed);

            BatchNewTradeUnitCommand = new DelegateCommand(BatchNewTradeUnit_Executed);

            AppendMainGoodsCommand = new DelegateCommand<object>(AppendMainGoods_Executed);
            AppendSubGoodsCommand = new DelegateCommand<object>(AppendSubGoods_Executed);

            CloseDataSourceCommand = new DelegateCommand(CloseDataSource_Executed);
            BatchSettingCommand = new DelegateCommand(BatchSetting_Executed);
            SyncByMainRangeCommand = new DelegateCommand(SyncByMainRange_Executed);

            ImportCommand = new DelegateCommand(Import_Executed);
            ExportCommand = new DelegateCommand(Export_Executed);

            ApplyScreenGoodsCommand = new DelegateCommand(ApplyScreenGoods_Executed);
            TimeScreenGoodsCommand = new DelegateCommand(TimeScreenGoods_Executed);
            StopScreenGoodsCommand = new DelegateCommand(StopScreenGoods_Executed);

            ExpandAllTradeUnitCommand = new DelegateCommand(ExpandAllTradeUnit_Executed);
            ModifyLogicalOperatorCommand = new DelegateCommand(ModifyLogicalOperator_Executed);
        }

        /// <summary>
        /// Creates a named group, then asks which goods to add to it. The group is created and
        /// shown as soon as the name is accepted, so cancelling the second dialog leaves the new,
        /// empty group in place.
        /// </summary>
        void CreateGoodsGroup_Executed()
        {
            ScreenGoodsCreateGroupUC _View = new ScreenGoodsCreateGroupUC();
            ScreenGoodsCreateGroupViewModel _ViewModel = _View.ControlModel;
            // Validation runs while the dialog is open; setting Cancel rejects the OK. Both checks
            // run, so one invalid name can produce two messages.
            _ViewModel.OkAction = delegate (CancelEventArgs x)
            {
                if (string.IsNullOrEmpty(_ViewModel.GroupName))
                {
                    MessageBoxService.ShowMessage("分组名不可为空!", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                }
                if (StockUnitModel.DataSourceGroups.Exists(_ViewModel.GroupName))
                {
                    MessageBoxService.ShowMessage(string.Format("分组:{0}, 已存在，请重先输入!", _ViewModel.GroupName), "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                }
            };

            var _Options = new FormOptions("策略雷达--创建分组")
            {
                Owner = null,
                FormSize = _View.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };


            // Any result other than OK abandons the command before anything is created.
            if (ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().DialogUserControl(_View, _Options) != DialogResult.OK)
            {
                return;
            }

            StockTreeUnitModel newUnit = new StockTreeUnitModel(this.ScreenGoodsService.AppendGoodsGroup(StockUnitModel, _ViewModel.GroupName));

            this.TradeUnits.Add(newUnit);
            this.SelectedTradeUnits.Add(newUnit);

            CreateTradeUnitViewModel _CreateViewModel = ShowCreateTradeUnitForm();
            if (_CreateViewModel == null)
            {
                return;
            }

            // Goods go only to the new group, not to whatever else is selected.
            List<StockTreeUnitModel> _OpList = new List<StockTreeUnitModel>();
            _OpList.Add(newUnit);

            WorkspaceIsChanged = true;
            CreateGoodsOnGroup(_OpList, _CreateViewModel);
        }

        /// <summary>
        /// Deletes the group that owns the focused node; focusing any goods node inside a group
        /// resolves to that group through ReadStockTreeUnit.
        /// </summary>
        void DeleteGoodsGroup_Executed()
        {
            StockTreeUnitModel _Node = ReadStockTreeUnit(CurrentTradeUnit);
            if (_Node == null)
            {
                MessageBoxService.ShowMessage("请选择要删除的数据源分组", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The group is removed from the model first, then its node leaves the tree.
            this.ScreenGoodsService.RemoveGoodsGroup(this.StockUnitModel, _Node.DataObject);

            TradeUnits.Remove(_Node);
        }

        /// <summary>
        /// Adds goods to every selected group. The goods dialog comes first; if the model has no
        /// groups yet, a default group is created and selected so that the selection reader below
        /// includes it.
        /// </summary>
        void BatchNewTradeUnit_Executed()
        {
            CreateTradeUnitViewModel _ViewModel = ShowCreateTradeUnitForm();
            if (_ViewModel == null)
            {
                return;
            }

            if (this.StockUnitModel.DataSourceGroups.Count == 0)
            {
                StockTreeUnitModel newUnit = new StockTreeUnitModel(this.ScreenGoodsService.AppendGoodsGroup(StockUnitModel, "分组1"));

                this.TradeUnits.Add(newUnit);
                this.SelectedTradeUnits.Add(newUnit);
            }

            // Selected nodes are reduced to their distinct, non-placeholder groups; with nothing
            // selected the list is empty and no goods are added.
            List<StockTreeUnitModel> _OpList = ReadSelectedStockTreeUnits();
            {
                WorkspaceIsChanged = true;
                CreateGoodsOnGroup(_OpList, _ViewModel);
            }
        }

        /// <summary>
        /// Shows the add-goods dialog and returns its view model on OK, or null on cancel, so
        /// callers test for null before reading any of its fields.
        /// </summary>
        CreateTradeUnitViewModel ShowCreateTradeUnitForm()
        {
            CreateTradeUnitForNewScreenUC _View = new CreateTradeUnitForNewScreenUC();
            CreateTradeUnitViewModel _ViewModel = _View.ViewModel;

            _ViewModel.Reset(false, false);

            _ViewModel.OkAction = delegate (CancelEventArgs x)
            {
                // Rejects an empty choice: at least one goods or one plate must be listed.
                if (_ViewModel.GoodsItems.Count < 1 && _ViewModel.PlateItems.Count < 1)
                {
                    MessageBoxService.ShowMessage("请最少添加一个商品或者板块", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                }
                // Creating plates without expanding them into their goods cannot be combined with
                // the BatchUnit mode.
                if (_ViewModel.EnablePlateCreate == true && _ViewModel.EnablePlateGoods == false
                    && _ViewModel.NewUnitFlag == EBatchNewUnitFlag.BatchUnit)
                {
                    MessageBoxService.ShowMessage("板块数据源创建时不支持叠加创建的方式", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                }
            };

            var _Options = new FormOptions("策略雷达--添加数据源")
            {
                Owner = null,
                FormSize = _View.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };

            if (ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().DialogUserControl(_View, _Options) != DialogResult.OK)
            {
                return null;
            }

            return _ViewModel;
        }

        /// <summary>
        /// Adds the dialog's choice to each listed group through the service, then patches each
        /// group node with the returned goods. Four paths: plates are either expanded to goods or
        /// kept as plates, and goods are added either as one layered entry per group (BatchUnit) or
        /// as separate entries.
        /// </summary>
        void CreateGoodsOnGroup(List<StockTreeUnitModel> listStockUnit, CreateTradeUnitViewModel _ViewModel)
        {
            if (_ViewModel.EnablePlateCreate)
            {
                List<PlateModel> _PlateModelList = _ViewModel.GetPlates();

                if (_ViewModel.EnablePlateGoods == true)
                {
                    // Expanding plates merges the goods settings of all chosen plates into one
                    // list. Example: plates holding 3 and 4 goods give 7 settings; BatchUnit then
                    // asks for a single layer per group built from all 7, while the other mode
                    // adds each returned goods as its own node.
                    List<GoodsSettingModel> _Setting = new List<GoodsSettingModel>();

                    foreach (PlateModel model in _PlateModelList)
                    {
                        _Setting.AddRange(model.GoodsSettingList);
                    }

                    if (_ViewModel.NewUnitFlag == EBatchNewUnitFlag.BatchUnit)
                    {
                        foreach (StockTreeUnitModel unitModel in listStockUnit)
                        {
                            // A null layer means the service returned nothing for that group, so
                            // its node is left unchanged.
                            StockGoodsModel layerModel = this.ScreenGoodsService.AddLayerGoodsOnUnit(unitModel.DataObject, _Setting);
                            if (layerModel != null)
                            {
                                unitModel.UpdateNode(layerModel);
                            }
                        }
                    }
                    else
                    {
                        foreach (StockTreeUnitModel unitModel in listStockUnit)
                        {
                            foreach (StockGoodsModel goodsModel in this.ScreenGoodsService.AddGoodsOnUnit(unitModel.DataObject, _Setting))
                            {
                                unitModel.UpdateNode(goodsModel);
                            }
                        }
                    }
                }
                else
                {
                    foreach (StockTreeUnitModel un in listStockUnit)
                    {
                        // Plates stay plates: one shared goods setting from the dialog, the chosen
                        // plates and the plate flag go to the service, and every returned model
                        // becomes a node.
                        foreach (StockGoodsModel layerModel in this.ScreenGoodsService.AddPlateOnUnit(un.DataObject, _ViewModel.GetGoodsSettingModel(), _PlateModelList, _ViewModel.NewPlateFlag))
                        {
                            un.UpdateNode(layerModel);
                        }
                    }
                }
            }
            else
            {
                if (_ViewModel.NewUnitFlag == EBatchNewUnitFlag.BatchUnit)
                {
                    foreach (StockTreeUnitModel unitModel in listStockUnit)
                    {
                        // Same two modes as above, using the individually picked goods instead of
                        // plate contents.
                        StockGoodsModel layerModel = this.ScreenGoodsService.AddLayerGoodsOnUnit(unitModel.DataObject, _ViewModel.GetGoods());
                        if (layerModel != null)
                        {
                            unitModel.UpdateNode(layerModel);
                        }
                    }
                }
                else
                {
                    foreach (StockTreeUnitModel unitModel in listStockUnit)
                    {
                        foreach (StockGoodsModel goodsModel in this.ScreenGoodsService.AddGoodsOnUnit(unitModel.DataObject, _ViewModel.GetGoods()))
                        {
                            unitModel.UpdateNode(goodsModel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds new top-level groups, one per goods from the quote types the user ticks. Returns
        /// early when the dialog is not confirmed or nothing is ticked.
        /// </summary>
        void AppendMainGoods_Executed(object obj)
        {
            var _View = new QuotesTypesView(false, true, null, null, null, false, true, false);
            var _Options = new FormOptions("板块")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                FormSize = _View.Size
            };

            if (ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().DialogUserControl(_View, _Options) != DialogResult.OK || _View.CheckedQuotesTypes.Count <= 0)
                return;

            string _CodeName = string.Empty;
            string _TradeCodeID = string.Empty;

            // Keyed by GoodsKey, so a code that belongs to several ticked types is added once.
            Dictionary<GoodsKey, GoodsSettingModel> _Dic = new Dictionary<GoodsKey, GoodsSettingModel>();
            foreach (var item in _View.CheckedQuotesTypes)
            {
                List<NativeCodeID> _CodeIDList = QuotesTypeDatas.GetCodeIDsByQuotesType(item, null);
                // Types that yield no code list are skipped.
                if (_CodeIDList == null || _CodeIDList.Count < 1)
                    continue;
                foreach (var cid in _CodeIDList)
                {
                    GoodsKey goodkey = new GoodsKey(cid);
                    if (_Dic.ContainsKey(goodkey))
                        continue;

                    // The lookup returns the code ID text later used as the goods name and fills
                    // _CodeName through ref; a code is kept only when _CodeName comes back empty.
                    _TradeCodeID = GoodsPropertyService.Instance.GetCodeNameByCodeID(goodkey, ref _CodeName);

                    if (!string.IsNullOrEmpty(_CodeName))
                        continue;
                    // Each kept code gets a default setting from the goods service, renamed to the
                    // looked-up code ID.
                    GoodsSettingModel _GoodsModel = this.m_GoodsService.GetGoodsSettingModelFromDefault(goodkey, false);
                    _GoodsModel.GoodsName = _TradeCodeID;
                    _Dic.Add(goodkey, _GoodsModel);
                }
            }

            if (_Dic.Count > 0)
            {
                // The service returns the groups it created; only those become nodes, and the
                // workspace is marked changed only when at least one was created.
                var list = this.ScreenGoodsService.AppendMainGoods(this.StockUnitModel, _Dic.Values.ToList(), false);

                if (list.Count > 0)
                {
                    WorkspaceIsChanged = true;
                    foreach (StockUnitGoodsModel item in list)
                    {
                        this.TradeUnits.Add(new StockTreeUnitModel(item));
                    }
                }
            }
        }

        /// <summary>
        /// Adds sub-goods under the selected top-level goods nodes. The append dialog picks the
        /// source of codes and the filters, one service call applies all changes, and then each
        /// affected node's children are rebuilt from the model.
        /// </summary>
        void AppendSubGoods_Executed(object obj)
        {
            List<StockTreeGoodsModel> _OpList = ReadSelectedGoodsGroup();

            // ReadSelectedGoodsGroup excludes group nodes, placeholders, empty nodes and nodes
            // that already have a parent, so an empty list means nothing valid is selected.
            if (_OpList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择要添加商品的商品组（板块类型商品与子商品下,不可以添加子商品)！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            BriviVik.Common.Interface.IModuleService _Service = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();

            // A null result means the dialog was cancelled.
            ScreenGoodsAppendSubModel _Model = _Service.ShowGoodsAppendSubView();
            if (_Model == null)
            {
                return;
            }
            List<GoodsKey> _CodeIDList = new List<GoodsKey>();
            // Only the two Design types take codes from the dialog; for the other types this list
            // stays empty and each node derives its own code in the loop below.
            switch (_Model.AppendSubType)
            {
                case EScreenGoodsAppendSubType.DesignGoods:
                    _CodeIDList.AddRange(_Model.DesignGoods);
                    break;
                case EScreenGoodsAppendSubType.DesignPlate:
                    _CodeIDList.AddRange(_Model.DesignPlateGoods);
                    break;
            }

            List<GoodsSettingModel> _CodeList = new List<GoodsSettingModel>();
            string _CodeName = string.Empty;
            string _tradeCodeID = string.Empty;

            // Codes are kept only when the name lookup leaves _CodeName empty; kept codes get
            // default settings named after the returned code ID.
            foreach (var cid in _CodeIDList)
            {
                _tradeCodeID = GoodsPropertyService.Instance.GetCodeNameByCodeID(cid, ref _CodeName);

                if (string.IsNullOrEmpty(_CodeName))
                {
                    GoodsSettingModel _Info = this.m_GoodsService.GetGoodsSettingModelFromDefault(cid, false);
                    _Info.GoodsName = _tradeCodeID;
                    _CodeList.Add(_Info);
                }
            }

            Dictionary<StockUnitAddSubGoods, StockTreeGoodsModel> opList = new Dictionary<StockUnitAddSubGoods, StockTreeGoodsModel>();
            foreach (StockTreeGoodsModel tempGoodsModel in _OpList)
            {
                // By default every selected goods node receives the same list built from the
                // chosen codes. The MainGoods, Main000Goods and Main999Goods modes replace it with
                // one setting derived from that node.
                List<GoodsSettingModel> _SettingList = _CodeList;
                if (_Model.AppendSubType == EScreenGoodsAppendSubType.MainGoods)
                {
                    // Empty goods nodes have no key to derive from and are skipped.
                    if (tempGoodsModel.IsEmptyGoodsModel == true)
                    {
                        continue;
                    }

                    GoodsSettingModel _Setting = null;

                    // For a plate node the key of the plate's first goods is used; a plate with no
                    // goods gives a warning and the node is skipped. Other nodes use their own
                    // key.
                    if (tempGoodsModel.GoodsModel.GoodsType == eScreenGoodsType.Plate)
                    {
                        if (tempGoodsModel.GoodsModel.Plate.Count == 0)
                        {
                            ClientMessage.ShowMessage("策略雷达添加商品", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                            "板块添加商品时，没有板块合约,添加失败!");
                            continue;
                        }
                        _Setting = this.m_GoodsService.GetGoodsSettingModelFromDefault(tempGoodsModel.GoodsModel.Plate.PlateGoodsList[0].GoodsSetting.GoodsKey, false);
                    }
                    else
                    {
                        _Setting = this.m_GoodsService.GetGoodsSettingModelFromDefault(tempGoodsModel.GoodsModel.GoodsSetting.GoodsKey, false);
                    }
                    // The new setting is named with the node's Abbr.
                    _Setting.GoodsName = tempGoodsModel.GoodsModel.Abbr;
                    _SettingList = new List<GoodsSettingModel>() { _Setting };

                }
                else if (_Model.AppendSubType == EScreenGoodsAppendSubType.Main000Goods)
                {
                    if (tempGoodsModel.IsEmptyGoodsModel == true)
                    {
                        continue;
                    }

                    // Starts from the node's own key and switches to the plate's first goods for
                    // plate nodes, as in the MainGoods case.
                    GoodsKey cid = new GoodsKey(tempGoodsModel.GoodsModel.GoodsSetting.GoodsKey);

                    if (tempGoodsModel.GoodsModel.GoodsType == eScreenGoodsType.Plate)
                    {
                        if (tempGoodsModel.GoodsModel.Plate.Count == 0)
                        {
                            ClientMessage.ShowMessage("策略雷达添加商品", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                            "板块添加商品时，没有板块合约,添加失败!");
                            continue;
                        }
                        cid = new GoodsKey(tempGoodsModel.GoodsModel.Plate.PlateGoodsList[0].GoodsSetting.GoodsKey);
                    }

                    // cid is passed as both arguments; the default setting and the name below are
                    // read for whatever key cid holds after this call.
                    GoodsPropertyService.Instance.GetMain000Or888CodeID(cid, true, cid);
                    GoodsSettingModel _Setting = this.m_GoodsService.GetGoodsSettingModelFromDefault(cid, false);
                    _Setting.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(cid, ref _CodeName);
                    _SettingList = new List<GoodsSettingModel>() { _Setting };
                }
                else if (_Model.AppendSubType == EScreenGoodsAppendSubType.Main999Goods)
                {
                    if (tempGoodsModel.IsEmptyGoodsModel == true)
                    {
                        continue;
                    }

                    GoodsKey cid = new GoodsKey(tempGoodsModel.GoodsModel.GoodsSetting.GoodsKey);

                    if (tempGoodsModel.GoodsModel.GoodsType == eScreenGoodsType.Plate)
                    {
                        if (tempGoodsModel.GoodsModel.Plate.Count == 0)
                        {
                            ClientMessage.ShowMessage("策略雷达添加商品", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                            "板块添加商品时，没有板块合约,添加失败!");
                            continue;
                        }
                        cid = new GoodsKey(tempGoodsModel.GoodsModel.Plate.PlateGoodsList[0].GoodsSetting.GoodsKey);
                    }

                    // Same flow as Main000Goods, but the key goes through GetMain999CodeID.
                    GoodsPropertyService.Instance.GetMain999CodeID(cid, cid);
                    GoodsSettingModel _Setting = this.m_GoodsService.GetGoodsSettingModelFromDefault(cid, false);
                    _Setting.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(cid, ref _CodeName);
                    _SettingList = new List<GoodsSettingModel>() { _Setting };
                }

                // The service applies the dialog's SelectTerms to this node's candidate list; a
                // node whose result is empty is left out of the batch.
                List<GoodsSettingModel> _AddedSettings = _Service.GetAppendSubGoodsSettingModel(_Model.SelectTerms, _SettingList);

                if (_AddedSettings.Count > 0)
                {
                    opList.Add(new StockUnitAddSubGoods
                    {
                        GoodsModel = tempGoodsModel.GoodsModel,
                        AddGoodsList = _AddedSettings,
                    }, tempGoodsModel);
                }
            }

            if (opList.Count < 1)
            {
                return;
            }

            // One service call applies every queued change with the dialog's AddType and
            // IgnoreSameMain. On error its note is shown and the rebuild loop below is skipped, so
            // no tree node is touched.
            NativeError _Error = ScreenGoodsService.ModifyChildsOnGoods(opList.Keys.ToList(), _Model.AddType, _Model.IgnoreSameMain);
            if (_Error != null && _Error.no != NativeErrCode.EN_OK)
            {
                MessageBoxService.ShowMessage(string.Format("修改商品失败，原因:{0}", _Error.note), "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            WorkspaceIsChanged = true;
            // Each changed node is rebuilt rather than patched: its children are cleared, the
            // plate's goods are added as temporary plate-goods nodes, then the model's real
            // children, and the node is expanded to show them.
            foreach (var v in opList)
            {
                v.Value.ClearChilds();

                foreach (StockGoodsModel pg in v.Key.GoodsModel.Plate.PlateGoodsList)
                {
                    // IsTmp and IsPlateGoods mark these nodes so that ReadSelectedGoodsGroup skips
                    // them and ReadSelectedStockUnitGoods drops them from batch operations.
                    StockTreeGoodsModel newPg = new StockTreeGoodsModel(v.Value.DataObject, pg)
                    {
                        IsTmp = true,
                        IsPlateGoods = true
                    };
                    v.Value.AddChild(newPg);
                }

                foreach (var g in v.Key.GoodsModel.Childs)
                {
                    StockTreeGoodsModel add = new StockTreeGoodsModel(v.Value.DataObject, g);
                    v.Value.AddChild(add);
                }
                v.Value.Expand = true;
            }
        }

        /// <summary>
        /// Removes the selected goods from the model, then mirrors the removal in the tree. The
        /// selection is grouped per group and excludes plate-sourced, empty and plate-goods nodes;
        /// nothing happens unless the user confirms.
        /// </summary>
        void CloseDataSource_Executed()
        {
            List<StockUnitSelectedGoods> _OpList = ReadSelectedStockUnitGoods(true);

            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择删除的数据源！板块下的商品不能删除！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (MessageBoxService.ShowMessage("确定要删除选中的数据源？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) == DevExpress.Mvvm.MessageResult.OK)
            {
                // On a service error the tree is left as it was.
                NativeError _Error = ScreenGoodsService.RemoveGoods(StockUnitModel, _OpList);
                if (_Error != null && _Error.no != NativeErrCode.EN_OK)
                {
                    MessageBoxService.ShowMessage(string.Format("删除数据源失败，原因:{0}", _Error.note), "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }

                WorkspaceIsChanged = true;
                foreach (StockUnitSelectedGoods selGoods in _OpList)
                {
                    // The first selected node of each group is handled last. If it is the group
                    // node itself, only the other selected nodes are removed and the group stays;
                    // otherwise it is removed too and the group's child tactics groups are
                    // recreated.
                    StockTreeGoodsModel parent = selGoods.SelectedGoodsList[0];
                    StockTreeUnitModel unit = null;
                    if (parent is StockTreeUnitModel)
                    {
                        unit = parent as StockTreeUnitModel;
                    }
                    else
                    {
                        unit = ReadStockTreeUnit(parent);
                    }

                    // Entries from index 1 on are detached from their parent goods when they have
                    // one, or else from the group directly.
                    for (int i = 1; i < selGoods.SelectedGoodsList.Count; i++)
                    {
                        var child = selGoods.SelectedGoodsList[i];
                        if (child.IsHaveParent)
                        {
                            unit.ReadSubGoods(child.ParentID).RemoveChild(child);
                        }
                        else
                        {
                            unit.RemoveSubGoods(child);
                        }
                    }
                    if (!(parent is StockTreeUnitModel))
                    {
                        if (parent.IsHaveParent)
                        {
                            unit.ReadSubGoods(parent.ParentID).RemoveChild(parent);
                        }
                        else
                        {
                            unit.RemoveSubGoods(parent);
                        }
                        unit.ReCreateChildTactcisGroup();
                    }
                }
            }
        }

        /// <summary>
        /// Opens a batch-settings dialog seeded from the first selected node's goods setting and
        /// the first group's program trade setting; the callback applies the chosen fields to every
        /// selected group through the service.
        /// </summary>
        void BatchSetting_Executed()
        {
            List<StockUnitSelectedGoods> _OpList = ReadSelectedStockUnitGoods(true);

            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择设定的数据源！板块下的商品不能参与设定！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // If that first selected node has no goods setting, the command stops with a message.
            var _Setting = _OpList[0].SelectedGoodsList.First().GoodsModel.GoodsSetting;

            if (_Setting == null)
            {
                MessageBoxService.ShowMessage("请选择有商品的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var _Service = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();

            _Service.ShowBatchSetting("策略雷达---批量设置", _Setting, _OpList[0].UnitModel.ProgramTradeSetting,
            delegate (EnableBatchSettingModel enableModel, GoodsSettingModel setting, CProgramTradeSetting unittradesetting)
            {
                // Runs when the dialog reports its choice; WorkspaceIsChanged is set only when the
                // service reports no error.
                NativeError _Error = ScreenGoodsService.BatchSetting(_OpList, enableModel, setting, unittradesetting);
                if (_Error != null && _Error.no != NativeErrCode.EN_OK)
                {
                    MessageBoxService.ShowMessage(string.Format("策略雷达---批量设置失败，原因:{0}", _Error.note), "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }

                WorkspaceIsChanged = true;
            });
        }

        /// <summary>
        /// Asks for confirmation, then has the service align each selected task's sub-goods data
        /// range with its main goods. No service result is read, so the workspace is marked changed
        /// after the call in every case.
        /// </summary>
        void SyncByMainRange_Executed()
        {
            List<StockUnitSelectedGoods> _OpList = ReadSelectedStockUnitGoods(true);

            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择用户的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var _Setting = _OpList[0].SelectedGoodsList.First().GoodsModel.GoodsSetting;

            if (_Setting == null)
            {
                MessageBoxService.ShowMessage("请选择有商品的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (MessageBoxService.ShowMessage("确定要将选中任务子商品的数据范围同步为和它们主商品的数据范围一致？", "数据范围同步确认", MessageButton.OKCancel, MessageIcon.Question) != DevExpress.Mvvm.MessageResult.OK)
            {
                return;
            }

            ScreenGoodsService.SyncByMainRange(_OpList);

            WorkspaceIsChanged = true;
        }

        /// <summary>
        /// Reads an exported workspace file and hands the parsed model to LoadStockUnitsNotify. The
        /// chosen folder is remembered even when parsing later fails.
        /// </summary>
        void Import_Executed()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = false;
            openFileDialog.Title = "导入策略雷达";
            openFileDialog.Filter = "策略雷达文件(*.xml)|*.xml";
            openFileDialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;

            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            DefineHelper.Instance.LastWorkSpaceDirPath = System.IO.Path.GetDirectoryName(openFileDialog.FileName);

            string contents = string.Empty;

            // Reads as UTF-8 while honouring a byte-order mark, with an 8192-byte buffer.
            using (System.IO.StreamReader sr = new System.IO.StreamReader(openFileDialog.FileName, System.Text.Encoding.UTF8, true, 8192))
            {
                contents = sr.ReadToEnd();
            }

            StockUnitModel model = null;

            // Any deserialisation exception is swallowed and treated as an unparseable file, which
            // leads to the warning in the else branch.
            try
            {
                model = BriviVik.Common.Serializer.XmlDeserializer<StockUnitModel>(contents);
            }
            catch
            {
                model = null;
            }
            if (model != null)
            {
                // A file without a Version is rejected; Export_Executed writes a Version, so files
                // it produces pass this check.
                if (string.IsNullOrEmpty(model.Version))
                {
                    ClientMessage.ShowMessage("策略雷达工作区恢复", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                            "旧版的策略雷达文件已不支持!");
                    return;
                }

                // This view model does not load the model itself; with no subscriber the import
                // ends here.
                LoadStockUnitsNotify?.Invoke(model);
            }
            else
            {
                ClientMessage.ShowMessage("策略雷达工作区恢复", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                        "解析失败，仅支持导入由策略雷达导出的文件!");
            }
        }

        /// <summary>
        /// Saves a copy of the model as XML. The copy carries a Version so that Import_Executed
        /// accepts it, and its ResultGoods list is emptied before serialising.
        /// </summary>
        void Export_Executed()
        {
            string _fileName = "策略雷达";

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = _fileName;

            saveFileDialog.Filter = "策略雷达文件(*.xml)|*.xml";
            saveFileDialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            saveFileDialog.Title = "导出策略雷达";
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            DefineHelper.Instance.LastWorkSpaceDirPath = System.IO.Path.GetDirectoryName(saveFileDialog.FileName);

            try
            {
                string fullPath = saveFileDialog.FileName;
                string _FileName = System.IO.Path.GetFileNameWithoutExtension(fullPath);
                StockUnitModel model = new StockUnitModel(StockUnitModel, true)
                {
                    Version = "1.0.0.1",
                };

                model.ResultGoods.Clear();
                string contents = Serializer.XmlSerializer(model);

                // Append is false, so an existing file is overwritten; the text is written as
                // UTF-8 with an 8192-byte buffer.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fullPath, false, System.Text.Encoding.UTF8, 8192))
                {
                    sw.Write(contents);
                }
            }
            catch (Exception _e)
            {
                // Failures are logged only; no message is shown to the user.
                Logger.Error("导出策略雷达出错", _e);
            }

        }

        /// <summary>
        /// Starts a screening pass after checks: at least one group must be set up, the user
        /// confirms when some groups lack formulas, and a pass already running is stopped, after
        /// confirmation, before the new one starts.
        /// </summary>
        void ApplyScreenGoods_Executed()
        {
            List<StockUnitGoodsModel> _OpList = StockUnitModel.ReadSettedStockUnitGoodsList();

            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("执行选股前，请先设定参与选股的商品及公式组！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // A count mismatch means some groups are not set up. Example: 3 groups with 2 set up
            // asks the question, and only Yes continues.
            if (StockUnitModel.Goods.Count != _OpList.Count)
            {
                if (MessageBoxService.ShowMessage("有数据源分组还没有设定选股的公式，是否继续执行选股?", "提示", MessageButton.YesNo, MessageIcon.Question) == MessageResult.No)
                {
                    return;
                }
            }

            if (ScreenGoodsService.IsExecting(StockUnitModel))
            {
                if (MessageBoxService.ShowMessage("需要参与选股的单元正在执行，是否取消正在执行选股，重新执行?", "提示", MessageButton.YesNo, MessageIcon.Question) == MessageResult.No)
                {
                    return;
                }
                ScreenGoodsService.Stop(StockUnitModel);
            }

            this.ScreenGoodsService.Exec(StockUnitModel);
        }

        /// <summary>
        /// Edits the timed-screening schedule in a dialog seeded with the current settings; on OK
        /// the settings are copied into the model, the status text is refreshed and the service is
        /// updated.
        /// </summary>
        void TimeScreenGoods_Executed()
        {
            var _View = new ScreenGoodsSubItems.ScreenGoodsTimeSettingUC();
            _View.ControlMode.Init(StockUnitModel.TimeScreenMode);
            var _Options = new FormOptions("定时选股")
            {
                Owner = null,
                FormSize = _View.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };


            if (ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().DialogUserControl(_View, _Options) == DialogResult.OK)
            {
                StockUnitModel.TimeScreenMode.CopyFrom(_View.ControlMode.TimeScreenModel);
                StockUnitModel.TimerStatusInfo = StockUnitModel.TimeScreenMode.ReadDesc();
                ScreenGoodsService.SetTimeExec(StockUnitModel);
                WorkspaceIsChanged = true;
            }
        }

        /// <summary>
        /// Confirmation is asked only while a pass is running; Stop is still called when nothing
        /// runs.
        /// </summary>
        void StopScreenGoods_Executed()
        {
            if (ScreenGoodsService.IsExecting(StockUnitModel))
            {
                if (MessageBoxService.ShowMessage("取消当前正在进行的选股任务?", "提示", MessageButton.YesNo, MessageIcon.Question) == MessageResult.No)
                {
                    return;
                }
            }
            ScreenGoodsService.Stop(StockUnitModel);
        }

        /// <summary>
        /// Last state chosen by the expand-all toggle, not read back from the nodes.
        /// </summary>
        public bool IsExpand { get; set; }

        /// <summary>
        /// Sets every group to the opposite of IsExpand. A group already in the target state is
        /// first set to the other value, so the final assignment is a change rather than a repeat.
        /// Example: IsExpand false and a group already expanded: it is set to false, then to true.
        /// </summary>
        void ExpandAllTradeUnit_Executed()
        {
            bool expand = !IsExpand;
            foreach (var item in TradeUnits)
            {
                if (item.Expand == expand)
                {
                    item.Expand = !expand;
                }
                item.Expand = expand;
            }

            IsExpand = expand;
            SetExpandImage(expand);
        }

        /// <summary>
        /// Picks the toggle-button image constant for the given state; the constructor calls it
        /// with false.
        /// </summary>
        void SetExpandImage(bool expand)
        {
            if (expand)
                ExpandImage = TradeUnitConst.ExpandImage;
            else
                ExpandImage = TradeUnitConst.CollapseImage;
        }

        /// <summary>
        /// Adds a tactics group to the group owning the focused node, records the returned node as
        /// the insert target and opens the tactic picker; the picked tactics arrive in
        /// insertTacticService_Inserted.
        /// </summary>
        void CreateTacticsGroup_Executed()
        {
            StockTreeUnitModel _Node = ReadStockTreeUnit(CurrentTradeUnit);
            if (_Node == null)
            {
                MessageBoxService.ShowMessage("请选择要添加策略分组的数据源", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            ScreenTacticsGroup model = this.ScreenGoodsService.AppendTacitcsGroup(StockUnitModel, _Node.DataObject);
            this.OperaterGoodsModel = _Node.UpdateNode(model);

            AddTactic();
        }

        /// <summary>
        /// Removes the focused tactics group from the model and from its node. A goods node that
        /// ends up with DataMode None is then dropped from its group.
        /// </summary>
        void DeleteTacticsGroup_Executed()
        {
            if (CurrentTradeUnit == null)
            {
                MessageBoxService.ShowMessage("请选择要删除的策略分组", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // DataMode is a flag set; the Tactics bit must be present, whatever other bits are
            // set.
            if ((CurrentTradeUnit.DataMode & EStockTreeGoodsDataMode.Tactics) == EStockTreeGoodsDataMode.Tactics)
            {
                this.ScreenGoodsService.RemoveTacticsGroup(CurrentTradeUnit.DataObject, CurrentTradeUnit.TacticsGroup);

                // The node drops the group before the DataMode check below, so that check sees the
                // state after removal.
                CurrentTradeUnit.RemoveTacticsGroup();

                if (CurrentTradeUnit.DataMode == EStockTreeGoodsDataMode.None && !(CurrentTradeUnit is StockTreeUnitModel))
                {
                    //子商品下的分组没了，将子商品删掉
                    StockTreeUnitModel unit = ReadStockTreeUnit(CurrentTradeUnit);
                    if (unit != null)
                    {
                        unit.RemoveSubGoods(CurrentTradeUnit);
                    }
                }
            }
            else
            {
                MessageBoxService.ShowMessage("请选择要删除的策略分组", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
        }

        /// <summary>
        /// Group nodes are accepted as they are; other nodes must carry a tactics group. The
        /// focused node becomes the insert target before the picker opens.
        /// </summary>
        void AppendTacttic_Executed()
        {
            if (CurrentTradeUnit == null)
            {
                MessageBoxService.ShowMessage("请选择要新增公式的数据源", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (!(CurrentTradeUnit is StockTreeUnitModel) && (CurrentTradeUnit.DataMode & EStockTreeGoodsDataMode.Tactics) != EStockTreeGoodsDataMode.Tactics)
            {
                MessageBoxService.ShowMessage("请选择要添加公式的策略分组", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            this.OperaterGoodsModel = CurrentTradeUnit;
            AddTactic();
        }

        /// <summary>
        /// Opens the tactic editor once for each tactic in the focused group, using each master's
        /// code and author; an empty group only shows a message.
        /// </summary>
        void EditorTactics_Executed()
        {
            if (CurrentTradeUnit == null || (CurrentTradeUnit.DataMode & EStockTreeGoodsDataMode.Tactics) != EStockTreeGoodsDataMode.Tactics)
            {
                MessageBoxService.ShowMessage("请选择要编辑的策略分组", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            List<CTacticSetting> _List = CurrentTradeUnit.TacticsGroup.ReadTactcsList();
            if (_List.Count == 0)
            {
                MessageBoxService.ShowMessage("当前选中的策略分组没有任何公式", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var _Service = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            foreach (var setting in _List)
            {
                _Service.ShowTacticEditor(setting.Master.Code, setting.Master.Author, false);
            }
        }

        /// <summary>
        /// Edits the filter condition of the focused tactics group. The dialog is seeded with the
        /// first existing condition, and on OK the list is replaced so that it holds only the
        /// edited condition.
        /// </summary>
        void ModifyCondition_Executed()
        {
            var _View = new ScreenGoodsSubItems.ScreenGoodsAddConditionUC();
            ScreenGoodsAddConditionViewModel _ViewModel = _View.ControlModel;

            if (CurrentTradeUnit == null || CurrentTradeUnit.TacticsGroup == null)
            {
                MessageBoxService.ShowMessage("请选择要设置过件过滤的公式组！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            _ViewModel.Init(CurrentTradeUnit.TacticsGroup);
            _ViewModel.LoadSetting(CurrentTradeUnit.TacticsGroup.Conditions.FirstOrDefault());

            var _Options = new FormOptions("添加条件")
            {
                Owner = null,
                FormSize = _View.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };

            if (ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().DialogUserControl(_View, _Options) == DialogResult.OK)
            {
                CurrentTradeUnit.TacticsGroup.Conditions.ConditionList.Clear();
                CurrentTradeUnit.TacticsGroup.Conditions.ConditionList.Add(_ViewModel.ScreenTacticsCondition);
                CurrentTradeUnit.RefreshTacticInfo();
            }
        }

        /// <summary>
        /// Lets the user re-pick the focused group's tactics. The dialog starts from the group's
        /// current list, or an empty one when there is no group, plus a fresh trade setting; on OK
        /// the group is cleared and refilled.
        /// </summary>
        void TacticsSetting_Executed()
        {
            if (CurrentTradeUnit == null || (CurrentTradeUnit.DataMode & EStockTreeGoodsDataMode.Tactics) != EStockTreeGoodsDataMode.Tactics)
            {
                MessageBoxService.ShowMessage("请选择要设定的策略分组", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            List<CTacticSetting> _SettingList = new List<CTacticSetting>();

            if (CurrentTradeUnit.TacticsGroup != null)
            {
                _SettingList = CurrentTradeUnit.TacticsGroup.ReadTactcsList();
            }

            CTacticTradeSetting _TradeSetting = new CTacticTradeSetting();

            TacticSettingUC _View = new TacticSettingUC(true, false, false);
            TacticSettingViewModel _ViewModel = _View.ViewModel;
            _ViewModel.Reset(_SettingList, _TradeSetting, 0, 0, false, false, false);

            var _Options = new FormOptions("策略雷达--公式应用设置")
            {
                Owner = null,
                FormSize = _View.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = false,
                PressEscKeyToClose = true
            };

            if (ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().DialogUserControl(_View, _Options) != DialogResult.OK)
            {
                return;
            }
            WorkspaceIsChanged = true;

            _SettingList = _ViewModel.TacticParamItemsViewModel.GetAllTacticSettings();

            var _TacticGroup = CurrentTradeUnit.TacticsGroup;
            _TacticGroup.Clear();
            // Entries are added only when their master code is not yet in the group, so the first
            // of any duplicates wins. Example: settings with codes A, B, A add A and B.
            foreach (var setting in _SettingList)
            {
                if (!_TacticGroup.Exists(setting.Master.Code))
                {
                    _TacticGroup.Add(setting);
                    WorkspaceIsChanged = true;
                }
            }
            CurrentTradeUnit.RefreshTacticInfo();
        }

        /// <summary>
        /// Clears every tactic from the focused group, not a single one, and refreshes the node's
        /// tactic text.
        /// </summary>
        void DeleteTactic_Executed()
        {
            if (CurrentTradeUnit == null || (CurrentTradeUnit.DataMode & EStockTreeGoodsDataMode.Tactics) != EStockTreeGoodsDataMode.Tactics)
            {
                MessageBoxService.ShowMessage("请选择要册除策略的策略分组", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (CurrentTradeUnit.TacticsGroup != null)
            {
                CurrentTradeUnit.TacticsGroup.Clear();
                CurrentTradeUnit.RefreshTacticInfo();
            }
        }

        /// <summary>
        /// Opens the tactic picker for stock-picking tactics; the result is delivered to
        /// insertTacticService_Inserted.
        /// </summary>
        void AddTactic()
        {
            ClientHelper.ShowInsertGoodsTactic(ESearchType.PickStockTactic, insertTacticService_Inserted, true, true, false);
        }

        /// <summary>
        /// Adds the picked tactics to the tactics group of OperaterGoodsModel. Nothing happens when
        /// the pick is empty, no target is recorded, or the target's owning group cannot be found.
        /// </summary>
        void insertTacticService_Inserted(object sender, InsertedEventArgs e)
        {
            if (e.InsertTacticItems == null || e.InsertTacticItems.Count == 0)
            {
                return;
            }
            if (OperaterGoodsModel == null)
            {
                return;
            }

            ScreenTacticsGroup _TacticsGroup = OperaterGoodsModel.TacticsGroup;
            StockTreeUnitModel _UnitModel = OperaterGoodsModel as StockTreeUnitModel;

            if (!(OperaterGoodsModel is StockTreeUnitModel))
            {
                _UnitModel = ReadStockTreeUnit(OperaterGoodsModel);
                if (_UnitModel == null)
                {
                    return;
                }
            }

            // With no group yet, one is created on the owning group's data object and its node is
            // patched in afterwards; otherwise the existing group is filled and its node
            // refreshed.
            if (_TacticsGroup == null)
            {
                _TacticsGroup = this.ScreenGoodsService.AppendTacitcsGroup(StockUnitModel, _UnitModel.DataObject);
                Dictionary<String, ScreenTacticsModel> _Dic;
                // GetInsertDependedSettings receives the group's existing strategy keys, and _Dic
                // maps each existing code to its model, so a tactic whose code is already present
                // replaces the old entry instead of duplicating it.
                foreach (CTacticSetting tactic in ClientHelper.GetInsertDependedSettings(e.InsertTacticItems, _TacticsGroup.ReadStrategyKeyCollection(out _Dic)))
                {
                    if (_Dic.ContainsKey(tactic.Master.Code))
                    {
                        _TacticsGroup.Remove(_Dic[tactic.Master.Code]);
                    }
                    _TacticsGroup.Add(tactic);
                    WorkspaceIsChanged = true;
                }
                _UnitModel.UpdateNode(_TacticsGroup);
            }
            else
            {
                Dictionary<String, ScreenTacticsModel> _Dic;
                // Same replace-or-add rule as the branch above, applied to the existing group.
                foreach (CTacticSetting tactic in ClientHelper.GetInsertDependedSettings(e.InsertTacticItems, _TacticsGroup.ReadStrategyKeyCollection(out _Dic)))
                {
                    if (_Dic.ContainsKey(tactic.Master.Code))
                    {
                        _TacticsGroup.Remove(_Dic[tactic.Master.Code]);
                    }
                    _TacticsGroup.Add(tactic);
                    WorkspaceIsChanged = true;
                }
                OperaterGoodsModel.RefreshTacticInfo();
            }
        }

        /// <summary>
        /// Edits the set-operation expression. The dialog starts from the model's raw value, not
        /// the display text, and an empty entry is refused; on OK both the model and the display
        /// property take the new text.
        /// </summary>
        void ModifyLogicalOperator_Executed()
        {
            var _View = new ScreenGoodsModifyLogicalUC();
            var _ViewModel = _View.ControlModel;
            _ViewModel.Content = StockUnitModel.LogicalOptertionSetting;

            _ViewModel.OkAction = delegate (CancelEventArgs x)
            {
                if (string.IsNullOrEmpty(_ViewModel.Content))
                {
                    MessageBoxService.ShowMessage("请输入逻辑运算表达式!", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                }
            };

            var _Options = new FormOptions("策略雷达---编辑集合运算")
            {
                Owner = null,
                FormSize = _View.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };

            if (ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().DialogUserControl(_View, _Options) != DialogResult.OK)
            {
                return;
            }
            StockUnitModel.LogicalOptertionSetting = _ViewModel.Content;
            this.LogicalOptertionSetting = _ViewModel.Content;
            WorkspaceIsChanged = true;
        }

        /// <summary>
        /// Keeps only top-level goods nodes: placeholders, group nodes, empty nodes and nodes with
        /// a parent are filtered out, and selection order is kept.
        /// </summary>
        List<StockTreeGoodsModel> ReadSelectedGoodsGroup()
        {
            List<StockTreeGoodsModel> list = new List<StockTreeGoodsModel>(SelectedTradeUnits.Count);

            foreach (StockTreeGoodsModel node in SelectedTradeUnits)
            {
                if (node.IsTmp)
                {
                    continue;
                }
                if (!(node is StockTreeUnitModel) && !node.IsEmptyGoodsModel && !node.IsHaveParent)
                {
                    list.Add(node);
                }
            }

            return list;
        }

        /// <summary>
        /// Reduces the selection to distinct groups, keyed by each node's DataObject. Example:
        /// selecting a group and two of its goods yields that group once. Placeholder groups are
        /// skipped, as are goods whose group is not found in TradeUnits.
        /// </summary>
        List<StockTreeUnitModel> ReadSelectedStockTreeUnits()
        {
            Dictionary<StockUnitGoodsModel, StockTreeUnitModel> _Dic = new Dictionary<StockUnitGoodsModel, StockTreeUnitModel>();

            foreach (StockTreeGoodsModel _TradeUnit in SelectedTradeUnits)
            {
                if (!_Dic.ContainsKey(_TradeUnit.DataObject))
                {
                    if (_TradeUnit is StockTreeUnitModel)
                    {
                        //单元节点
                        StockTreeUnitModel m = _TradeUnit as StockTreeUnitModel;
                        if (!m.IsTmp)
                        {
                            _Dic.Add(_TradeUnit.DataObject, m);
                        }
                    }
                    else
                    {
                        StockTreeUnitModel m = this.TradeUnits.FirstOrDefault((StockTreeUnitModel c) => { return c.DataObject == _TradeUnit.DataObject; });
                        if (m != null && !m.IsTmp)
                        {
                            _Dic.Add(_TradeUnit.DataObject, m);
                        }
                    }
                }
            }

            return _Dic.Values.ToList();
        }

        /// <summary>
        /// Finds the group node that owns a node. A group node is returned as it is, even a
        /// placeholder; other nodes are matched to a root node by DataObject, and a placeholder
        /// match or no match gives null.
        /// </summary>
        StockTreeUnitModel ReadStockTreeUnit(StockTreeGoodsModel stockTreeGoodsModel)
        {
            if (stockTreeGoodsModel == null)
            {
                return null;
            }

            if (stockTreeGoodsModel is StockTreeUnitModel)
            {
                return stockTreeGoodsModel as StockTreeUnitModel;
            }

            StockTreeUnitModel m = TradeUnits.FirstOrDefault((StockTreeUnitModel c) => { return c.DataObject == stockTreeGoodsModel.DataObject; });
            if (m != null && !m.IsTmp)
            {
                return m;
            }
            return null;
        }

        /// <summary>
        /// 读取选择的单元信息，去掉子节点下的商品的逻辑
        /// </summary>
        /// <returns></returns>
        List<StockUnitSelectedGoods> ReadSelectedStockUnitGoods(bool onlyUserLayer = false)
        {
            // Entries are grouped by each node's DataObject in selection order, so
            // SelectedGoodsList[0] of each entry is the first selected node of that group. With
            // onlyUserLayer, plate-sourced nodes are dropped; empty nodes and plate-goods nodes
            // are dropped in every case.
            Dictionary<StockUnitGoodsModel, StockUnitSelectedGoods> _Dic = new Dictionary<StockUnitGoodsModel, StockUnitSelectedGoods>();
            StockUnitSelectedGoods _StockUnitSelectedGoods;

            foreach (StockTreeGoodsModel _TradeUnit in SelectedTradeUnits)
            {
                if (onlyUserLayer == true)
                {
                    if (_TradeUnit.Source == eTradeGoodsSource.Plate)
                    {
                        continue;
                    }
                }

                if (_TradeUnit.IsEmptyGoodsModel == true)
                {
                    continue;
                }

                if (_TradeUnit.IsPlateGoods == true)
                {
                    continue;
                }

                if (!_Dic.ContainsKey(_TradeUnit.DataObject))
                {
                    //此处用创建是为批量修改使用
                    _StockUnitSelectedGoods = new StockUnitSelectedGoods(_TradeUnit.DataObject);
                    _Dic.Add(_TradeUnit.DataObject, _StockUnitSelectedGoods);
                }
                else
                {
                    _StockUnitSelectedGoods = _Dic[_TradeUnit.DataObject];
                }

                _StockUnitSelectedGoods.Append(_TradeUnit);
            }

            return _Dic.Values.ToList();
        }
    }
}
