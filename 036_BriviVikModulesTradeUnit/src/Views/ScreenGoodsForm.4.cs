using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit.Views
{
    using Resources = global::BriviVik.Modules.TradeUnit.Properties.Resources;
    /// <summary>
    /// 筛选行情窗口
    /// </summary>
    public partial class ScreenGoodsForm : BaseUserControl, ICleanup, IWorkspacePart
    {
        #region 窗口按比例伸缩
        /// <summary>
        /// 重载调整大小
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Resizes that happen before the control and its handle exist are skipped, so the
            // designer layout is not scaled. OrignalWidth also keeps its earlier value until the
            // first real resize.
            if (!Created || !IsHandleCreated)
                return;
            var newWidth = ClientSize.Width;
            //以下两句按比例设置
            plMainContainer.SplitterPosition = (int)(plMainContainer.SplitterPosition * 1.0 / OrignalWidth * newWidth);
            // This splitter is scaled by the width of the whole control, not by its own container,
            // so both panes keep the same ratio to the outer width.
            plDataSource.SplitterPosition = (int)(plDataSource.SplitterPosition * 1.0 / OrignalWidth * newWidth);
            // Updating OrignalWidth before the two splitter lines would make the ratio 1 and the
            // splitters would not move.
            OrignalWidth = newWidth;//两句之前赋值OriginalWidth不对
        }
        #endregion

        #region 加载工具栏图片
        /// <summary>
        /// 加载工具栏图片部分设置
        /// </summary>
        private void LoadToolBarImage()
        {
            barGoodsIcon.ImageOptions.Image = Resources.TradeUnitManager;
            miCreateGroup.ImageOptions.Image = Resources.BatchInsertTask;
            miBatchNewTradeUnit.ImageOptions.Image = Resources.BatchNew;
            miAppendSubGoods.ImageOptions.Image = Resources.AppendSubGoods;
            miCloseDataSource.ImageOptions.Image = Resources.Close;
            miBatchSetting.ImageOptions.Image = Resources.BatchSetting;
            miImportCommand.ImageOptions.Image = Resources.Import;
            miExportAsTradeUnit.ImageOptions.Image = Resources.Export;
            miApplyScreenGoods.ImageOptions.Image = Resources.ImplementSelection;
            miTimeScreenGoods.ImageOptions.Image = Resources.TimeScreenGoods1;
            miStop.ImageOptions.Image = Resources.StopTradeUnit;

            barTacticsIcon.ImageOptions.Image = Resources.TradeUnitManager;
            miCreateTacticsGroup.ImageOptions.Image = Resources.GroupReName;
            miDeleteTacticsGroup.ImageOptions.Image = Resources.DeleteSelected;
            miAppendTacttic.ImageOptions.Image = Resources.Addtatics;
            miParamSetting.ImageOptions.Image = Resources.TacticSetting;
            miTacticsCondition.ImageOptions.Image = Resources.OptimizeParamsSet;
            miDeleteTactic.ImageOptions.Image = Resources.Delete;
            miSetDataSource.ImageOptions.Image = Resources.DataSourceSetting;


            barTacticIcon.ImageOptions.Image = Resources.bar_15_16;
            miLogicalSet.ImageOptions.Image = Resources.OptimizeParamsSet;

            barOutputIcon.ImageOptions.Image = Resources.bar_15_16;
            miExportToFile.ImageOptions.Image = Resources.ExportTask;
            miAppendToCustom.ImageOptions.Image = Resources.AppendToCustom;
            miSaveAsPlate.ImageOptions.Image = Resources.SaveAsPlate;
            miDeleteGoods.ImageOptions.Image = Resources.Delete;

        }
        #endregion

        /// <summary>
        /// 键盘按下事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        #region 工作区
        /// <summary>
        /// 获取工作区是否有改变
        /// </summary>
        public bool WorkspaceIsChanged
        {
            get
            {
                // With no ViewModel (before it is set, or after Cleanup), the panel always reports
                // no change.
                if (ViewModel == null)
                    return false;

                return ViewModel.WorkspaceIsChanged;
            }
        }


        /// <summary>
        /// 获取工作去配置字符串
        /// </summary>
        /// <param name="workspaceName"></param>
        /// <returns></returns>
        public string GetWorkspaceSetting(string workspaceName)
        {
            if (ViewModel == null)
                return string.Empty;

            // Taking the setting counts as saving it, so the changed flag is cleared here as a
            // side effect, even when the caller only reads the string.
            ViewModel.WorkspaceIsChanged = false;
            // The copy, not the live model, is serialized, so setting Version does not touch
            // ViewModel.StockUnitModel.
            ZenleTec.Modules.Entities.StockUnit.StockUnitModel model = new ZenleTec.Modules.Entities.StockUnit.StockUnitModel(ViewModel.StockUnitModel, true);
            //用于标记现用的版本号
            model.Version = "1.0.0.1";
            return Serializer.XmlSerializer<ZenleTec.Modules.Entities.StockUnit.StockUnitModel>(model);
        }

        /// <summary>
        /// 加载工作区配置
        /// </summary>
        /// <param name="settingsXml"></param>
        public void LoadWorkspaceSetting(string settingsXml)
        {
            // With no ViewModel, or a null or empty string, the current workspace is left as it
            // is.
            if (ViewModel == null || string.IsNullOrEmpty(settingsXml))
                return;
            ZenleTec.Modules.Entities.StockUnit.StockUnitModel setting = Serializer.XmlDeserializer<ZenleTec.Modules.Entities.StockUnit.StockUnitModel>(settingsXml);

            // A deserialize result of null is ignored in the same way as empty input.
            if (setting != null)
            {
                //这个if语句是用于检查 是否是现用版本,保证工作区的正常加载
                if (setting.Version.IsNullOrEmpty())
                {
                    //老版本使用 给出该提示
                    CyvaNix.Common.ClientMessage.ShowMessage("策略雷达工作区恢复", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Info, "旧版的策略雷达文件已不支持!");
                    return;

                }

                ViewModel.LoadStockUnits(setting);
                // Cleared after loading, so a freshly restored workspace reads as unchanged until
                // the user edits it.
                ViewModel.WorkspaceIsChanged = false;
            }
        }

        /// <summary>
        /// 保存工作去设置
        /// </summary>
        /// <param name="workspaceName"></param>
        public void SaveWorkspaceSetting(string workspaceName)
        {
            // The string is stored on ModuleItemInfo, and the changed flag is cleared through
            // GetWorkspaceSetting.
            ModuleItemInfo.SettingsXml = GetWorkspaceSetting(workspaceName);
        }
        #endregion

        #region ViewModel
        /// <summary>
        /// 设置主ViewModel为ViewModel
        /// </summary>
        public ScreenGoodsViewModel ViewModel { get; set; }
        #endregion

        public override void Cleanup()
        {
            // Cleanup runs its body at most once. m_unload is set only after a ViewModel is known
            // to be present, so a call made while ViewModel is null returns early and leaves a
            // later call free to do the work.
            if (m_unload)
            {
                return;
            }
            if (ViewModel == null)
            {
                return;
            }
            m_unload = true;
            base.Cleanup();
            Logger.Info("ScreenGoodsForm.Cleanup Start...");

            //释放事件
            m_bsUnit.Dispose();
            m_bsStock.Dispose();
            m_bsOutput.Dispose();
            timer.Tick -= Timer_Tick;
            this.edtTacticCode.DoubleClick -= edtTacticCode_DoubleClick;
            RemoveControlEventHandler();

            // Closing the window and clearing the reference happen under one lock on the ViewModel
            // instance. Other code that locks the same object then never sees a closed ViewModel
            // still attached. After this block, ViewModel is null, so WorkspaceIsChanged and
            // GetWorkspaceSetting fall back to their empty results.
            lock (ViewModel)
            {
                this.ViewModel.CloseWinCommand.Execute(null);
                this.ViewModel = null;
            }
            Logger.Info("ScreenGoodsForm.Cleanup End");
        }

        #region barbutton事件处理
        private void miCreateGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.CreateGoodsGroupCommand.Execute(null);
        }

        private void miBatchNewTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.BatchNewTradeUnitCommand.Execute(null);
        }

        private void miAppendSubGoods_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.AppendSubGoodsCommand.Execute(null);
        }

        private void miCloseDataSource_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.CloseDataSourceCommand.Execute(null);
        }

        private void miBatchSetting_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.BatchSettingCommand.Execute(null);
        }

        private void miImportCommand_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.ImportCommand.Execute(null);
        }

        private void miExportAsTradeUnit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.ExportCommand.Execute(null);
        }
        #endregion

        #region 策略
        private void miCreateTacticsGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.TacticViewModel.CreateTacticsGroupCommand.Execute(null);
        }

        private void miDeleteTacticsGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.DeleteTacticsGroupCommand.Execute(null);
        }

        private void miSetDataSource_ItemClick(object sender, ItemClickEventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.SetGroupCommand.Execute(null);
        }

        private void miTacticsCondition_ItemClick(object sender, ItemClickEventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.ModifyConditionCommand.Execute(null);
        }

        private void miAppendTacttic_ItemClick(object sender, ItemClickEventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.AppendTactticCommand.Execute(null);
        }

        private void miParamSetting_ItemClick(object sender, ItemClickEventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.TacticsSettingCommand.Execute(null);
        }

        private void miDeleteTactic_ItemClick(object sender, ItemClickEventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.DeleteTacticCommand.Execute(null);
        }

        private void miApplyScreenGoods_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.ApplyScreenGoodsCommand.Execute(null);
        }

        private void miTimeScreenGoods_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.TimeScreenGoodsCommand.Execute(null);
        }

        private void miStop_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.StopScreenGoodsCommand.Execute(null);
        }
        #endregion

        #region 策略条件
        private void miLogicalSet_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.UnitViewModel.ModifyLogicalOperatorCommand.Execute(null);

        }
        #endregion

        #region 输出
        private void miExportToFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.ResultViewModel.ExportCommand.Execute(null);
        }

        private void miAppendToCustom_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.ResultViewModel.AppendToCustomCommand.Execute(null);
        }

        private void miSaveAsPlate_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ViewModel.ResultViewModel.SaveAsPlateCommand.Execute(null);
        }

        private void miDeleteGoods_ItemClick(object sender, ItemClickEventArgs e)
        {
            DeleteGoodsOnOutput();
        }

        /// <summary>
        /// 删除输出选中行
        /// </summary>
        private void DeleteGoodsOnOutput()
        {
            // SelectedGoods is refilled from the grid's current selection before the delete
            // command runs. Rows whose object is not a ScreenGoodsResultModel add null.
            int[] rows = this.viewOutput.GetSelectedRows();
            this.ViewModel.ResultViewModel.SelectedGoods.Clear();
            foreach (int i in rows)
            {
                this.ViewModel.ResultViewModel.SelectedGoods.Add(viewOutput.GetRow(i) as ScreenGoodsResultModel);
            }
            this.ViewModel.ResultViewModel.DeleteGoodsCommand.Execute(null);
        }
        #endregion

        /// <summary>
        /// This copies the tree's focus and multi-selection into the tactic view model before each
        /// tactic command. The commands read CurrentTactic and SelectedTactics rather than the
        /// tree. SelectedTactics is rebuilt from scratch on every call. A node whose Tag is not a
        /// StockTreeTacticsGroupModel adds a null entry.
        /// </summary>
        private void HandleTacticsSelection()
        {
            if (this.tlTactics.FocusedNode == null)
                this.ViewModel.TacticViewModel.CurrentTactic = null;
            else
                this.ViewModel.TacticViewModel.CurrentTactic = this.tlTactics.FocusedNode.Tag as StockTreeTacticsGroupModel;

            this.ViewModel.TacticViewModel.SelectedTactics.Clear();
            for (int i = 0; i < this.tlTactics.Selection.Count; i++)
            {
                var item = this.tlTactics.Selection[i];
                this.ViewModel.TacticViewModel.SelectedTactics.Add(item.Tag as StockTreeTacticsGroupModel);
            }
        }

        /// <summary>
        /// 缺省实现事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsCreateScreenGroup_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.CreateGoodsGroupCommand.Execute(null);
        }

        private void tsDeleteScreenGroup_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.DeleteGoodsGroupCommand.Execute(null);
        }

        private void tsBatchNewTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.BatchNewTradeUnitCommand.Execute(null);
        }


        private void tsDeleteDataSource_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.CloseDataSourceCommand.Execute(null);
        }

        private void tsAppendSubGoods_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.AppendSubGoodsCommand.Execute(null);
        }


        private void tsBatchSetting_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.BatchSettingCommand.Execute(null);
        }

        private void tsImport_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.ImportCommand.Execute(null);
        }


        private void tsExportAsTradeUnit_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.ExportCommand.Execute(null);
        }

        private void tsCreateTacticsGroup_Click(object sender, EventArgs e)
        {
            this.ViewModel.TacticViewModel.CreateTacticsGroupCommand.Execute(null);
        }

        private void tsDeleteTacticsGroup_Click(object sender, EventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.DeleteTacticsGroupCommand.Execute(null);
        }

        private void tsSetDataSoruceGroup_Click(object sender, EventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.SetGroupCommand.Execute(null);
        }

        private void tsDeleteTactics_Click(object sender, EventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.DeleteTacticCommand.Execute(null);
        }

        private void tsAddTactics_Click(object sender, EventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.AppendTactticCommand.Execute(null);
        }

        private void miDeleteTactics_Click(object sender, EventArgs e)
        {

        }

        private void tsSetParams_Click(object sender, EventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.TacticsSettingCommand.Execute(null);
        }

        private void tsSetConditions_Click(object sender, EventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.ModifyConditionCommand.Execute(null);
        }

        private void tsEditTactics_Click(object sender, EventArgs e)
        {
            HandleTacticsSelection();
            this.ViewModel.TacticViewModel.EditorTacticsCommand.Execute(null);
        }

        private void tsApplyScreenGoods_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.ApplyScreenGoodsCommand.Execute(null);
        }

        private void tsTimeScreenGoods_Click(object sender, EventArgs e)
        {
            this.ViewModel.UnitViewModel.TimeScreenGoodsCommand.Execute(null);
        }

        private void tsAppendMark_Click(object sender, EventArgs e)
        {
            // This is the same selection copy as DeleteGoodsOnOutput, followed by the mark command
            // instead of delete. Keep the two in step.
            int[] rows = this.viewOutput.GetSelectedRows();
            this.ViewModel.ResultViewModel.SelectedGoods.Clear();
            foreach (int i in rows)
            {
                this.ViewModel.ResultViewModel.SelectedGoods.Add(viewOutput.GetRow(i) as ScreenGoodsResultModel);
            }
            this.ViewModel.ResultViewModel.AppendMarkCommand.Execute(null);
        }

        private void tsExportToFile_Click(object sender, EventArgs e)
        {
            this.ViewModel.ResultViewModel.ExportCommand.Execute(null);
        }

        private void tsAddToCustomQuote_Click(object sender, EventArgs e)
        {
            this.ViewModel.ResultViewModel.AppendToCustomCommand.Execute(null);
        }

        private void tsSaveAsPlate_Click(object sender, EventArgs e)
        {
            this.ViewModel.ResultViewModel.SaveAsPlateCommand.Execute(null);
        }

        private void tsDeleteGoods_Click(object sender, EventArgs e)
        {
            DeleteGoodsOnOutput();
        }

        private void tsQuickOrder_Click(object sender, EventArgs e)
        {
            SetCurrentGoodsOnOutput();
            this.ViewModel.ResultViewModel.QuickOrderCommand.Execute(null);
        }

        /// <summary>
        /// 设置输出行情
        /// </summary>
        private void SetCurrentGoodsOnOutput()
        {
            // A focused handle of -1 clears CurrentGoods, so the order and trade commands see no
            // goods rather than one from an earlier focus.
            int rowhandle = viewOutput.FocusedRowHandle;
            if (rowhandle == -1)
            {
                this.ViewModel.ResultViewModel.CurrentGoods = null;
                return;
            }

            // The as cast also yields null for any row that is not a ScreenGoodsResultModel.
            this.ViewModel.ResultViewModel.CurrentGoods = viewOutput.GetRow(rowhandle) as ScreenGoodsResultModel;
        }

        private void tsTrader_Click(object sender, EventArgs e)
        {
            SetCurrentGoodsOnOutput();
            this.ViewModel.ResultViewModel.TraderCommand.Execute(null);
        }

        private void tsMulOrder_Click(object sender, EventArgs e)
        {
            SetCurrentGoodsOnOutput();
            this.ViewModel.ResultViewModel.MulOrderCommand.Execute(null);
        }

        private void barButtonMax_ItemClick(object sender, ItemClickEventArgs e)
        {
            // When the parent is not a BaseUserControl, null is passed to MaximizeOrRestore.
            BaseUserControl dockControl = this.Parent as BaseUserControl;
            MaximizeOrRestore(dockControl);

        }

        private void cmMain_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void edtTacticCode_DoubleClick(object sender, EventArgs e)
        {
            ViewModel.UnitViewModel.ModifyLogicalOperatorCommand.Execute(null);
        }


        protected override void Dispose(bool disposing)
        {
            // components is created only when the designer adds components, so it can be null
            // here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
