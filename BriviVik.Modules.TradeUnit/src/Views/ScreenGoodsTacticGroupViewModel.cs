/*
 * Shows the tactic groups of a StockUnitModel as rows and lets the user create and delete groups,
 * fill them with tactics, set their conditions and link them to goods groups. Init stores the
 * service and model, then InternalInit builds one StockTreeTacticsGroupModel row per tactic group
 * and joins the names of the goods groups that refer to it. Commands act on CurrentTactic
 * (SetGroup uses SelectedTactics), open modal dialogs through the IModuleService from
 * ServiceLocator, and set WorkspaceIsChanged on the shared model after edits. Adding tactics goes
 * through a picker whose callback writes into OperaterTacticsGroupModel, so that field is set
 * before AddTactic runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DevExpress.Mvvm;
using LanroVik;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.StockUnit;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.TradeUnit.Views.ScreenGoodsSubItems;
using ZenleTec.Modules.Rpt.Views;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Entities.Tactic;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Common.Interface;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// NonShared creation policy gives each import its own instance, so each document holds its own
    /// Tactics rows and model.
    /// </summary>
    [Export(typeof(ScreenGoodsTacticGroupViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ScreenGoodsTacticGroupViewModel : DocumentModuleViewModel
    {
        /// <summary>
        /// Only the collections and commands are created here; Init must run before any command,
        /// because the service and StockUnitModel are still null.
        /// </summary>
        [ImportingConstructor]
        public ScreenGoodsTacticGroupViewModel()
        {
            SelectedTactics = new System.Collections.ObjectModel.ObservableCollection<StockTreeTacticsGroupModel>();
            Tactics = new System.Collections.ObjectModel.ObservableCollection<StockTreeTacticsGroupModel>();
            InitCommands();
        }

        /// <summary>
        /// Assigned only by Init; the create, delete and set-group handlers call through it.
        /// </summary>
        IScreenGoodsService ScreenGoodsService = null;

        /// <summary>
        /// Target group for insertTacticService_Inserted. It is set just before AddTactic opens the
        /// picker and stays set afterwards, so a later insert still goes to the last group chosen.
        /// </summary>
        StockTreeTacticsGroupModel OperaterTacticsGroupModel = null;

        public void Init(IScreenGoodsService service, StockUnitModel model)
        {
            ScreenGoodsService = service;
            StockUnitModel = model;
            InternalInit(model);
        }

        /// <summary>
        /// Does two things for each goods item: it rebuilds the item's Tactics from the group Seqs
        /// in its relation list, and it records which goods group names refer to each Seq. Example:
        /// goods "X" with relations [1,2] and goods "Y" with [2] give {1:[X], 2:[X,Y]}, so the row
        /// for Seq 2 shows "X,Y". Rows are appended to Tactics, not replaced.
        /// </summary>
        internal void InternalInit(StockUnitModel model)
        {
            Dictionary<int, List<string>> dict = new Dictionary<int, List<string>>();
            foreach (var g in model.Goods)
            {
                // Cleared first, so a repeated call doesn't leave stale or doubled entries.
                g.Tactics.Clear();
                foreach (var i in g.TacticsGroupRelations.ListRelation)
                {
                    List<string> groups = null;
                    if (dict.ContainsKey(i))
                    {
                        groups = dict[i];
                    }
                    else
                    {
                        groups = new List<string>();
                        dict.Add(i, groups);
                    }
                    groups.Add(g.Group);

                    // A relation Seq with no matching group is still counted for the name list but
                    // adds no tactic.
                    var t = model.Tactics.Read(i);
                    if (t != null)
                    {
                        g.Tactics.Add(t);
                    }
                }
            }


            // Every group gets a row, and a group that no goods item refers to keeps
            // DataSourceGroup unset.
            foreach (var t in model.Tactics.GetTacticsGroupList())
            {
                StockTreeTacticsGroupModel tgm = new StockTreeTacticsGroupModel(model, t);
                if (dict.ContainsKey(t.Seq))
                {
                    tgm.DataSourceGroup = string.Join(",", dict[t.Seq]);
                }
                Tactics.Add(tgm);
            }
        }

        /// <summary>
        /// Builds rows from another model, adds each of its groups into this view's StockUnitModel,
        /// then rebuilds the rows against StockUnitModel and copies the joined group names.
        /// StockUnitModel must already be set by Init.
        /// </summary>
        public void LoadStockUnits(StockUnitModel stockUnitModel)
        {
            Tactics.Clear();
            InternalInit(stockUnitModel);
            // Snapshot is needed because Tactics is cleared and refilled inside the loop below.
            var loadedRows = Tactics.ToList();
            Tactics.Clear();
            foreach (var row in loadedRows)
            {
                StockUnitModel.Tactics.Add(row.TacticsGroup);
                Tactics.Add(new StockTreeTacticsGroupModel(StockUnitModel, row.TacticsGroup) { DataSourceGroup = row.DataSourceGroup });
            }
        }
        
        /// <summary>
        /// Set only through Init.
        /// </summary>
        public StockUnitModel StockUnitModel
        {
            get;
            private set;
        }
       
        /// <summary>
        /// Passes straight through to the model, so every handler that sets it marks the shared
        /// workspace as changed.
        /// </summary>
        public bool WorkspaceIsChanged
        {
            get
            {
                return StockUnitModel.WorkspaceIsChanged;
            }
            set
            {
                StockUnitModel.WorkspaceIsChanged = value;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<StockTreeTacticsGroupModel> Tactics
        {
            get;
            private set;
        }
        
        /// <summary>
        /// DevExpress GetProperty/SetProperty raise change notification. Most handlers act on this
        /// row and return early with a message when it is null.
        /// </summary>
        public StockTreeTacticsGroupModel CurrentTactic
        {
            get { return GetProperty(() => CurrentTactic); }
            set { SetProperty(() => CurrentTactic, value); }
        }
        
        /// <summary>
        /// Nothing in this class adds to it; SetGroup_Executed works on a snapshot of it.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<StockTreeTacticsGroupModel> SelectedTactics
        {
            get;
            private set;
        }


        /// <summary>
        /// Passed as onlyRead to the tactic setting control in TacticsSetting_Executed.
        /// </summary>
        public bool IsTacticCountReadOnly { get; set; }
        
        public DelegateCommand CreateTacticsGroupCommand { get; set; }

        public DelegateCommand DeleteTacticsGroupCommand { get; set; }

        public DelegateCommand AppendTactticCommand { get; set; }

        public DelegateCommand EditorTacticsCommand { get; set; }

        public DelegateCommand ModifyConditionCommand { get; set; }

        public DelegateCommand TacticsSettingCommand { get; set; }

        public DelegateCommand DeleteTacticCommand { get; set; }

        public DelegateCommand SetGroupCommand { get; set; }

        /// <summary>
        /// The commands have no CanExecute, so each handler checks the selection itself.
        /// </summary>
        private void InitCommands()
        {
            CreateTacticsGroupCommand = new DelegateCommand(CreateTacticsGroup_Executed);
            DeleteTacticsGroupCommand = new DelegateCommand(DeleteTacticsGroup_Executed);
            AppendTactticCommand = new DelegateCommand(AppendTacttic_Executed);
            EditorTacticsCommand = new DelegateCommand(EditorTactics_Executed);
            ModifyConditionCommand = new DelegateCommand(ModifyCondition_Executed);
            TacticsSettingCommand = new DelegateCommand(TacticsSetting_Executed);
            DeleteTacticCommand = new DelegateCommand(DeleteTactic_Executed);
            SetGroupCommand = new DelegateCommand(SetGroup_Executed);
        }

        /// <summary>
        /// The new row becomes the insert target but not CurrentTactic. Then the picker opens, so a
        /// group is created and filled in one step.
        /// </summary>
        private void CreateTacticsGroup_Executed()
        {

            ScreenTacticsGroup group = ScreenGoodsService.AppendTacitcsGroup(StockUnitModel);
            StockTreeTacticsGroupModel model = new StockTreeTacticsGroupModel(StockUnitModel, group);
            this.OperaterTacticsGroupModel = model;
            Tactics.Add(model);
            WorkspaceIsChanged = true;
            AddTactic();
        }

        private void DeleteTacticsGroup_Executed()
        {
            if (CurrentTactic == null)
            {
                MessageBoxService.ShowMessage("请选择要删除的公式组", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Only an OK answer goes on to delete.
            if (MessageBoxService.ShowMessage("确定要删除选中的公式组？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                return;
            }
            WorkspaceIsChanged = true;
            // The service removes the group from the model before the row leaves the list, while
            // CurrentTactic still refers to it.
            ScreenGoodsService.RemoveTacticsGroup(CurrentTactic.DataObject, CurrentTactic.TacticsGroup);
            Tactics.Remove(CurrentTactic);
        }
        
        private void AppendTacttic_Executed()
        {
            //如果没有选中分组，默认添加一个
            if (CurrentTactic == null)
            {
                CreateTacticsGroup_Executed();
                return;
            }
            this.OperaterTacticsGroupModel = CurrentTactic;
            AddTactic();
        }
        
        private void EditorTactics_Executed()
        {
            if (CurrentTactic == null)
            {
                MessageBoxService.ShowMessage("请选择要编辑的公式组", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Each tactic in the group opens its own editor, one call per setting.
            List<CTacticSetting> cs = CurrentTactic.TacticsGroup.ReadTactcsList();
            if (cs.Count == 0)
            {
                MessageBoxService.ShowMessage("当前选中的公式组没有任何公式", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            IModuleService moduleSvr = ServiceLocator.Current.GetInstance<IModuleService>();
            foreach (CTacticSetting setting in cs)
            {
                moduleSvr.ShowTacticEditor(setting.Master.Code, setting.Master.Author, false);
            }
        }

        private void ModifyCondition_Executed()
        {
            // The control is built before the selection check and is dropped if nothing is
            // selected.
            ScreenGoodsAddConditionUC c = new ScreenGoodsAddConditionUC();
            var vmodel = c.ControlModel;
            if (CurrentTactic == null)
            {
                MessageBoxService.ShowMessage("请选择要设置指标过滤的公式组！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            vmodel.Init(CurrentTactic.TacticsGroup);
            // Only the first condition is loaded, or null when the group has none.
            vmodel.LoadSetting(CurrentTactic.TacticsGroup.Conditions.FirstOrDefault());
            FormOptions fm = new FormOptions("添加条件")
            {
                Owner = null,
                FormSize = c.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };

            IModuleService moduleSvr = ServiceLocator.Current.GetInstance<IModuleService>();
            if (moduleSvr.DialogUserControl(c, fm) == System.Windows.Forms.DialogResult.OK)
            {
                WorkspaceIsChanged = true;
                // All conditions are replaced by the single condition from the dialog.
                CurrentTactic.TacticsGroup.Conditions.ConditionList.Clear();
                CurrentTactic.TacticsGroup.Conditions.ConditionList.Add(vmodel.ScreenTacticsCondition);
                CurrentTactic.RefreshTacticInfo();
            }
        }

        private void TacticsSetting_Executed()
        {

            if (CurrentTactic == null)
            {
                MessageBoxService.ShowMessage("请选择要设定的公式组", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Stays an empty list when the group is null, so Reset always gets a list.
            List<CTacticSetting> selectedTacticSettings = new List<CTacticSetting>();
            if (CurrentTactic.TacticsGroup != null)
            {
                selectedTacticSettings = CurrentTactic.TacticsGroup.ReadTactcsList();
            }

            TacticSettingUC ts = new TacticSettingUC(multiMode: true, onlyRead: IsTacticCountReadOnly, showPanSettings: false);
            TacticSettingViewModel vm = ts.ViewModel;
            // A new trade setting with zero and false arguments is passed, and only the tactic
            // list is read back afterwards.
            vm.Reset(selectedTacticSettings, new ZenleTec.Modules.Entities.TradeUnit.CTacticTradeSetting(), 0, 0, false, false, false);

            FormOptions fm = new FormOptions("策略雷达--公式应用设置")
            {
                Owner = null,
                FormSize = ts.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = false,
                PressEscKeyToClose = true
            };

            IModuleService moduleSvr = ServiceLocator.Current.GetInstance<IModuleService>();
            if (moduleSvr.DialogUserControl(ts, fm) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            WorkspaceIsChanged = true;
            selectedTacticSettings = vm.TacticParamItemsViewModel.GetAllTacticSettings();

            var group = CurrentTactic.TacticsGroup;
            // The group is cleared and rebuilt from the dialog result. Duplicate codes keep the
            // first one: settings A, B, A leave the group with A and B.
            group.Clear();
            foreach (CTacticSetting t in selectedTacticSettings)
            {
                if (!group.Exists(t.Master.Code))
                {
                    group.Add(t);
                    WorkspaceIsChanged = true;
                }
            }
            CurrentTactic.RefreshTacticInfo();
        }

        private void DeleteTactic_Executed()
        {
            if (CurrentTactic == null || CurrentTactic.TacticsGroup == null)
            {
                MessageBoxService.ShowMessage("请选择要册除公式的公式组", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Codes of tactics whose master is marked IsSightLess, which are listed in the
            // confirmation text.
            List<string> sightLessList = CurrentTactic.TacticsGroup.Tactics.Where(c => c.TacticSetting.Master.IsSightLess).Select(c => c.Code).ToList();

            // The && short-circuits, so the confirmation appears only when such tactics exist.
            if (sightLessList.Count > 0 && MessageBoxService.ShowMessage(string.Format("公式[{0}]仅限本工作区可用，删除后不可恢复，是否继续删除？", string.Join(",", sightLessList)), "删除确认", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                return;
            }
            WorkspaceIsChanged = true;
            // Removes every tactic from the group, while the group and its row remain.
            CurrentTactic.TacticsGroup.Clear();
            CurrentTactic.RefreshTacticInfo();
        }

        private void AddTactic()
        {
            // The picker reports the chosen items through the callback, which adds them to
            // OperaterTacticsGroupModel.
            ClientHelper.ShowInsertGoodsTactic(ESearchType.PickStockTactic, (o, e) => insertTacticService_Inserted(o, e), true, true, false);
        }

        /// <summary>
        /// Ignores an empty pick or a missing target. ReadStrategyKeyCollection fills dupldict with
        /// the group's existing entries by code, and an inserted setting with the same code
        /// replaces the old entry instead of being added twice. WorkspaceIsChanged is set only when
        /// at least one item is added.
        /// </summary>
        private void insertTacticService_Inserted(object sender, InsertedEventArgs e)
        {
            if (e.InsertTacticItems == null || e.InsertTacticItems.Count == 0)
            {
                return;
            }
            if (this.OperaterTacticsGroupModel == null)
            {
                return;
            }
            var group = OperaterTacticsGroupModel.TacticsGroup;
            var value = ClientHelper.GetInsertDependedSettings(e.InsertTacticItems, group.ReadStrategyKeyCollection(out var dupldict));
            foreach (var item in value)
            {
                if (dupldict.ContainsKey(item.Master.Code))
                {
                    group.Remove(dupldict[item.Master.Code]);
                }
                group.Add(item);
                WorkspaceIsChanged = true;
            }
            OperaterTacticsGroupModel.RefreshTacticInfo();
        }


        /// <summary>
        /// 将数据添加到一个公式组
        /// </summary>
        private void SetGroup_Executed()
        {
            // Copied, so later changes to the selection don't affect the loop below.
            List<StockTreeTacticsGroupModel> selectGroups = SelectedTactics.ToList();
            if (selectGroups.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择要指定分组的公式组！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (StockUnitModel.Goods.Count == 0)
            {
                MessageBoxService.ShowMessage("请先到数据源操作区添加数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            //创建数据源列表
            List<ScreenGoodsDataSourceGroup> dataSourceGroups = new List<ScreenGoodsDataSourceGroup>();
            // Preselects the first goods item that already relates to the first selected group.
            // Example: if goods "X" and "Y" both contain that Seq, "X" is kept because of the null
            // check. The other selected groups play no part in the preselection.
            StockUnitGoodsModel selGDSG = null;
            foreach (var g in StockUnitModel.Goods)
            {
                ScreenGoodsDataSourceGroup gg = new ScreenGoodsDataSourceGroup() { GroupName = g.Group, DataSourceGroup = g };

                dataSourceGroups.Add(gg);

                if (selGDSG == null && g.TacticsGroupRelations.Contains(selectGroups[0].TacticsGroup.Seq))
                {
                    selGDSG = g;
                }
            }


            ScreenGoodsSetDataSourceGroupUC uc = new ScreenGoodsSetDataSourceGroupUC();
            var vm = uc.ControlModel;
            vm.Init(dataSourceGroups, selGDSG);
            FormOptions fm = new FormOptions("策略雷达--设定关联的数据源分组")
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

            IModuleService moduleSvr = ServiceLocator.Current.GetInstance<IModuleService>();

            if (moduleSvr.DialogUserControl(uc, fm) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // The one goods item chosen in the dialog is applied to every selected group. The row
            // then shows that item's single Group name, which replaces any joined list set by
            // InternalInit.
            foreach (var selGroup in selectGroups)
            {
                ScreenGoodsService.ChangeDataSourceGroup(StockUnitModel, vm.SelectedDataSourceGroup, selGroup.TacticsGroup);

                //修改界面显示
                selGroup.DataSourceGroup = vm.SelectedDataSourceGroup.Group;
            }
        }


    }

}
