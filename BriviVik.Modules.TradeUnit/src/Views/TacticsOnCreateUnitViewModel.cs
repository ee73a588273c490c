/*
 * Keeps an ordered list of StockFormularModel rows (Tactics), each wrapping a CTacticSetting,
 * together with the view-bound SelectedTactics and CurrentTactic. Commands edit, delete, reorder
 * and set parameters for those rows. After most changes they invoke the view-supplied
 * RefreshTacticAction, and after a move SetCurrentTacticAction receives the new index. New tactics
 * come from ClientHelper's insert dialog, whose callback merges the returned settings into the
 * list and replaces entries that have the same code. Reset and the public AddTactic let other code
 * fill the list directly.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using LanroVik;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.Tactic;
using System;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Entities.Insert;
using BriviVik.Modules.Common;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;

namespace BriviVik.Modules.TradeUnit.Views
{
    [Export(typeof(TacticsOnCreateUnitViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TacticsOnCreateUnitViewModel : DocumentModuleViewModel
    {
        [ImportingConstructor]
        public TacticsOnCreateUnitViewModel()
        {
            this.SelectedTactics = new ObservableCollection<StockFormularModel>();
            this.Tactics = new ObservableCollection<StockFormularModel>();
            this.InitCommands();
        }

        /// <summary>
        /// Callbacks are set by the view and null-checked before each use; SetCurrentTacticAction
        /// receives the index that a moved row now occupies.
        /// </summary>
        public Action RefreshTacticAction { get; set; }
        public Action<int> SetCurrentTacticAction { get; set; }

        /// <summary>
        /// Clears and refills the existing collection in input order, so bindings to Tactics stay
        /// attached; a null list throws in the foreach.
        /// </summary>
        public void Reset(List<CTacticSetting> tactics)
        {
            this.Tactics.Clear();
            foreach (var tacticsetting in tactics)
            {
                this.Tactics.Add(new StockFormularModel(tacticsetting));
            }
        }

        protected virtual IDialogService DialogService
        {
            get { return GetService<IDialogService>(); }
        }

        protected virtual IDocumentManagerService DocumentShowService
        {
            get { return GetService<IDocumentManagerService>(); }
        }
        /// <summary>
        /// Resolves the document manager registered under the key "wdDocumentDialog" rather than
        /// the default one.
        /// </summary>
        protected virtual IDocumentManagerService DocumentDialogDocumentManagerService
        {
            get { return GetService<IDocumentManagerService>("wdDocumentDialog"); }
        }

        public ObservableCollection<StockFormularModel> Tactics { get; private set; }
        public StockFormularModel CurrentTactic
        {
            get { return GetProperty(() => CurrentTactic); }
            set { SetProperty(() => CurrentTactic, value); }
        }
        /// <summary>
        /// Filled from the view's selection; edit and delete act on a ToList snapshot of it.
        /// </summary>
        public ObservableCollection<StockFormularModel> SelectedTactics { get; private set; }

        public DelegateCommand AppendTactticCommand { get; set; }
        public DelegateCommand EditorTacticsCommand { get; set; }

        public DelegateCommand<object> ParamSettingCommand { get; set; }

        public DelegateCommand DeleteTacticCommand { get; set; }

        public DelegateCommand TacticTradeSettingCommand { get; set; }

        public DelegateCommand SetGroupCommand { get; set; }

        /// <summary>
        /// 上移
        /// </summary>
        public DelegateCommand MoveUpCommand { get; set; }
        /// <summary>
        /// 下移
        /// </summary>
        public DelegateCommand MoveDownCommand { get; set; }

        #region Commands

        private void InitCommands()
        {
            this.AppendTactticCommand = new DelegateCommand(AppendTacttic_Executed);
            this.EditorTacticsCommand = new DelegateCommand(EditorTactics_Executed);
            this.ParamSettingCommand = new DelegateCommand<object>(ParamSetting_Executed);
            this.DeleteTacticCommand = new DelegateCommand(DeleteTactic_Executed);
            this.TacticTradeSettingCommand = new DelegateCommand(TacticTradeSetting_Executed);
            this.SetGroupCommand = new DelegateCommand(SetGroup_Executed);
            this.MoveUpCommand = new DelegateCommand(MoveUp_Executed);
            this.MoveDownCommand = new DelegateCommand(MoveDown_Executed);
        }

        private void AppendTacttic_Executed()
        {
            AddTactic();
        }

        private void EditorTactics_Executed()
        {
            // A snapshot is taken so the loop does not enumerate the live selection collection.
            var tacticlist = SelectedTactics.ToList();
            if (tacticlist.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择要编辑的公式！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            foreach (var item in tacticlist)
            {
                // Opens one editor per selected row, passing its code and author.
                moduleService.ShowTacticEditor(item.Code, item.Author, false);
            }   
        }

        private void ParamSetting_Executed(object formDialogService)
        {
            if (CurrentTactic == null)
            {
                MessageBoxService.ShowMessage("请选择要设置参数的公式！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // A false result from the parameter dialog ends the command without touching the row
            // or refreshing.
            if (!moduleService.ShowParamSettingUC(CurrentTactic.TacticSetting, false))
            {
                return;
            }
            // Copies the updated description from the setting onto the row model so the list shows
            // it.
            CurrentTactic.ParamDesc = CurrentTactic.TacticSetting.ParamDesc;
            if (RefreshTacticAction != null)
            {
                RefreshTacticAction();
            }
        }

        private void DeleteTactic_Executed()
        {
            var tacticlist = SelectedTactics.ToList();
            if (tacticlist.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择要删除的公式！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            foreach (var item in tacticlist)
            {
                // Removing a row that is not in Tactics does nothing, because
                // ObservableCollection.Remove just returns false.
                Tactics.Remove(item);
            }
            if (RefreshTacticAction != null)
            {
                RefreshTacticAction();
            }
        }

        private void TacticTradeSetting_Executed()
        {

        }

        private void SetGroup_Executed()
        {

        }

        private void MoveUp_Executed()
        {
            if (this.CurrentTactic == null) return;
            var tower = Tactics.IndexOf(CurrentTactic);
            // Index 0 (already first) or -1 (not in the list) leaves the order unchanged; for
            // example, a row at index 3 moves to 2, and SetCurrentTacticAction(2) follows.
            if (tower < 1) return;
            Tactics.Move(tower, tower - 1);
            if (RefreshTacticAction != null)
            {
                RefreshTacticAction();
            } 
            if (SetCurrentTacticAction != null)
            {
                SetCurrentTacticAction(tower - 1);
            }
        }

        private void MoveDown_Executed()
        {
            if (this.CurrentTactic == null) return;
            var tower = Tactics.IndexOf(CurrentTactic);
            // Only indexes 0 to Count-2 can move down; with 5 rows, index 4 returns and index 2
            // moves to 3.
            if (tower < 0 || tower > Tactics.Count - 2) return;
            Tactics.Move(tower, tower + 1);
            if (RefreshTacticAction != null)
            {
                RefreshTacticAction();
            }
            if (SetCurrentTacticAction != null)
            {
                SetCurrentTacticAction(tower + 1);
            }
        }

        #endregion
        
        #region insert 策略处理

        private void AddTactic()
        {
            // Opens the insert dialog restricted to tactics, with insertTacticService_Inserted as
            // the callback for the chosen items.
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Tactic, insertTacticService_Inserted, true, true, false);
        }

        private void insertTacticService_Inserted(object sender, InsertedEventArgs e)
        {
            // Nothing happens, not even a refresh, when the dialog returns no tactic items.
            if (e.InsertTacticItems != null && e.InsertTacticItems.Count > 0)
            {
                // Gathers the native strategy keys of all current rows and maps each code to its
                // first row; later rows with a duplicate code are not mapped.
                var keycollection = new StrategyKeyCollection();
                var ditSameModel = new Dictionary<string, StockFormularModel>();
                foreach (var d in Tactics)
                {
                    keycollection.Add(d.TacticSetting.Master.NativeStrategyKey);
                    if (!ditSameModel.ContainsKey(d.Code))
                    {
                        ditSameModel.Add(d.Code, d);
                    }
                }

                // ClientHelper turns the inserted items and the existing keys into the settings to
                // add; for each one, a row with the same master code is removed and the new row is
                // appended, so a replaced tactic moves to the end.
                foreach (var tacticSetting in ClientHelper.GetInsertDependedSettings(e.InsertTacticItems, keycollection))
                {
                    if (ditSameModel.ContainsKey(tacticSetting.Master.Code))
                    {
                        Tactics.Remove(ditSameModel[tacticSetting.Master.Code]);
                    }
                    Tactics.Add(new StockFormularModel(tacticSetting));
                }

                if (RefreshTacticAction != null)
                {
                    RefreshTacticAction();
                }
            }
        }

        /// <summary>
        /// Adds only when the item is not null, has a NativeStrategy, and no row has the same code
        /// under a case-sensitive string.Compare; RefreshTacticAction is not invoked here.
        /// </summary>
        public void AddTactic(CFuncModel tacticItem)
        {
            if (tacticItem != null && tacticItem.NativeStrategy != null && Tactics.FirstOrDefault(c => string.Compare(c.Code, tacticItem.Code) == 0) == null)
            {
                Tactics.Add(new StockFormularModel(new CTacticSetting(tacticItem, true)));
            }
        }

        #endregion
    }
}
