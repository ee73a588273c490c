/*
 * Drives the stock-picking screen's user actions and relays their results into ControlModel, which
 * holds the group, plan and run state. Group quote entities are mirrored into the tlGroups tree:
 * ConvertToRowData builds a row and GroupSettingData_PropertyChanged pushes later property edits
 * to the matching node. Settings for groups, plates, back-test trading, timer picking and output
 * plate are each edited in a modal dialog shown through IModuleService.DialogUserControl; where
 * the result is checked, only DialogResult.OK commits the change. Custom plans can be saved,
 * renamed, deleted, exported and imported, and system or custom plans load on double-click. Status
 * callbacks are marshalled onto the UI thread before ControlModel refreshes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Mvvm;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Practices.ServiceLocation;

using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Rpt.Views.StockSelect;

using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Common;
using BriviVik.Modules.Rpt;
using CyvaNix.Common;

namespace ZenleTec.Modules.Rpt.Views
{
    public partial class StockSelectUC : BaseUserControl, ICleanup
    {
        /// <summary>
        /// Builds one tree row for a group quote, sized to the tree's column count and filled in a
        /// fixed order: QuoteSeq, Name, RunStatu, Term, BeginDate, EndDate, BarVolume. This order
        /// must match tlGroups' column order. With fewer than seven columns the writes overflow the
        /// array; with more, the extra slots stay null.
        /// </summary>
        public object[] ConvertToRowData(StockSelectGroupQuote obj)
        {
            var values = new object[tlGroups.Columns.Count];
            var index = 0;

            values[index++] = obj.QuoteSeq;
            values[index++] = obj.Name;
            values[index++] = obj.RunStatu;
            values[index++] = obj.Term;
            values[index++] = obj.BeginDate;
            values[index++] = obj.EndDate;
            values[index++] = obj.BarVolume;

            return values;
        }

        /// <summary>
        /// 分组属性改变后，更新相关显示到界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GroupSettingData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only entities registered in htGroupNodes have a node to update; any other sender, or
            // a null one, is ignored without error.
            var entity = sender as StockSelectGroupQuote;
            if (entity == null || !htGroupNodes.TryGetValue(entity, out var node))
            {
                return;
            }

            // Each case writes into the column whose field name equals the property name, so the
            // tree columns must be named exactly after these properties. Properties not listed
            // here change the entity without touching the tree.
            switch (e.PropertyName)
            {
                case nameof(StockSelectGroupQuote.QuoteSeq):
                    node.SetValue(e.PropertyName, entity.QuoteSeq);
                    break;

                case nameof(StockSelectGroupQuote.Name):
                    node.SetValue(e.PropertyName, entity.Name);
                    break;

                case nameof(StockSelectGroupQuote.RunStatu):
                    node.SetValue(e.PropertyName, entity.RunStatu);
                    break;

                case nameof(StockSelectGroupQuote.Term):
                    node.SetValue(e.PropertyName, entity.Term);
                    break;

                case nameof(StockSelectGroupQuote.BeginDate):
                    node.SetValue(e.PropertyName, entity.BeginDate);
                    break;

                case nameof(StockSelectGroupQuote.EndDate):
                    node.SetValue(e.PropertyName, entity.EndDate);
                    break;

                case nameof(StockSelectGroupQuote.BarVolume):
                    node.SetValue(e.PropertyName, entity.BarVolume);
                    break;
            }
        }

        /// <summary>
        /// 设置条件设置等
        /// </summary>
        private void OnResetBindGroup()
        {
            // Without a model there is nothing to bind; callers may invoke this before
            // ControlModel is set.
            if (ControlModel == null)
            {
                return;
            }

            // Both data sources are replaced, so the conditions grid and every editor bound
            // through m_BsGroup switch together to the current BindGroup.
            gcConditions.DataSource = ControlModel.BindGroup.ConditionSettings;
            m_BsGroup.DataSource = ControlModel.BindGroup;
        }

        /// <summary>
        /// 询问执行方式
        /// </summary>
        /// <returns></returns>
        private bool? showConfirmWorkDirect()
        {
            // Returns the dialog's IsLocal choice (true or false) when the user confirms with OK,
            // and null for any other close, so callers can tell a cancel apart from either choice.
            var ucSetting = new ConfirmWorkDirectUC();
            var optSetting = new FormOptions("请选择执行方式")
            {
                ShowMinimizeBox = false,
                ShowMaximizeBox = false,
                ShowInTaskbar = false,
                ShowDialog = true,
                NoResize = true,
                FormSize = ucSetting.Size,
                Owner = FindForm(),

                StartPosition = FormStartPosition.CenterParent
            };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucSetting, optSetting) == DialogResult.OK)
            {
                return ucSetting.IsLocal;
            }

            return null;
        }

        #region 分组设置相关

        /// <summary>
        /// 增加分组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonGroupAdd_Click(object sender, EventArgs e)
        {
            // The new group is only filled in by the dialog and is added to the model on OK alone;
            // cancelling simply drops it. Reset gets false here, while the plate dialog passes
            // true with the current group.
            var newGroup = ControlModel.getNewGroup();

            StockSelectSettingUC ucSetting = new StockSelectSettingUC();
            StockSelectSettingViewModel viewModel = ucSetting.ViewModel;
            viewModel.Reset(newGroup, false);

            FormOptions optSetting = new FormOptions("策略选股-分组添加")
                                         {
                                             ShowMinimizeBox = false,
                                             ShowMaximizeBox = false,
                                             ShowInTaskbar = false,
                                             ShowDialog = true,
                                             NoResize = true,
                                             FormSize = ucSetting.Size,
                                             Owner = this.FindForm(),
                                             StartPosition = FormStartPosition.CenterParent
                                         };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucSetting, optSetting) == DialogResult.OK)
            {
                ControlModel.AddGroup(newGroup);
            }
        }

        /// <summary>
        /// 删除分组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonGroupRemove_Click(object sender, EventArgs e)
        {
            // At least one group must remain, and this count check runs before the running check,
            // so a single group always gets the "keep one" message.
            if (ControlModel.GroupSettings.Count <= 1)
            {
                MessageBox.Show("最少保留一个分组！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (ControlModel.IsRunningPickStock)
            {
                MessageBox.Show("运行中不可以删除分组！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Removes ControlModel.CurrentGroup, not the nodes selected in the tree.
            ControlModel.DeleteGroup(ControlModel.CurrentGroup);
        }

        #endregion

        #region 板块设置相关

        /// <summary>
        /// 添加板块
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtGroupAdd_Click(object sender, EventArgs e)
        {
            // Opens the same setting control as group creation, but reset on the current group
            // with the flag set to true, to pick plates for it.
            var sgscalled = new StockSelectSettingUC();
            var viewModel = sgscalled.ViewModel;
            viewModel.Reset(ControlModel.CurrentGroup, true);

            FormOptions opt = new FormOptions("策略选股-板块添加")
                                  {
                                      ShowMinimizeBox = false,
                                      ShowMaximizeBox = false,
                                      ShowInTaskbar = false,
                                      ShowDialog = true,
                                      FormSize = sgscalled.Size,
                                      NoResize = true,
                                      Owner = FindForm(),
                                      StartPosition = FormStartPosition.CenterParent
                                  };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(sgscalled, opt) ==
                DialogResult.OK)
            {
                // On OK each returned quote is appended to GroupQuotes one by one; no duplicate
                // check is made here.
                viewModel.ResultQuotes.ForEach(x => ControlModel.GroupQuotes.Add(x));
            }
        }

        /// <summary>
        /// 删除板块
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtGroupQuoteRemove_Click(object sender, EventArgs e)
        {
            // Passes the selected quote nodes, possibly an empty list, straight to the model for
            // deletion.
            ControlModel.DeleteGroupQuotes(getSelectGroupQuotes());
        }

        /// <summary>
        /// 板块信息编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtGroupSetting_Click(object sender, EventArgs e)
        {
            var list = getSelectGroupQuotes();
            // With no quote nodes selected the edit dialog is not opened at all.
            if (list.Count == 0)
            {
                return;
            }

            var sgscalled = new StockSelectSettingUC();
            var viewModel = sgscalled.ViewModel;
            // The dialog edits every selected quote at once through this overload of Reset.
            viewModel.Reset(list);

            FormOptions opt = new FormOptions("策略选股-板块设置")
                                  {
                                      ShowMinimizeBox = false,
                                      ShowMaximizeBox = false,
                                      ShowInTaskbar = false,
                                      ShowDialog = true,
                                      FormSize = sgscalled.Size,
                                      NoResize = true,
                                      Owner = FindForm(),
                                      StartPosition = FormStartPosition.CenterParent
                                  };

            // The dialog result is not examined, so any change to the quotes happens inside the
            // dialog's own view model.
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(sgscalled, opt);
        }

        /// <summary>
        /// 获取选中的板块
        /// </summary>
        /// <returns></returns>
        private List<StockSelectGroupQuote> getSelectGroupQuotes()
        {
            // Capacity is preset to the selection size; the result keeps selection order and holds
            // only nodes whose Tag is a StockSelectGroupQuote, so group nodes or untagged nodes
            // are skipped.
            var list = new List<StockSelectGroupQuote>(tlGroups.Selection.Count);
            for (int i = 0; i < tlGroups.Selection.Count; i++)
            {
                var node = tlGroups.Selection[i];
                if (node.Tag == null)
                {
                    continue;
                }

                if (node.Tag is StockSelectGroupQuote sgQuote)
                {
                    list.Add(sgQuote);
                }
            }

            return list;
        }

        #endregion

        /// <summary>
        /// 回测交易设定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtTradeSetting_Click(object sender, EventArgs e)
        {
            StockSelectTradeSettingUC ucSetting = new StockSelectTradeSettingUC();
            var viewModel = ucSetting.ViewModel;
            // The trade-setting dialog works on ControlModel.DataModel itself, and its dialog
            // result is not checked afterwards.
            viewModel.Reset(ControlModel.DataModel);

            var optSetting = new FormOptions("策略选股回测交易设置")
                                 {
                                     ShowMinimizeBox = false,
                                     ShowMaximizeBox = false,
                                     ShowInTaskbar = false,
                                     ShowDialog = true,
                                     FormSize = ucSetting.Size,
                                     NoResize = true,
                                     Owner = this.FindForm(),
                                     StartPosition = FormStartPosition.CenterParent
                                 };

            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucSetting, optSetting);
        }

        /// <summary>
        /// 通知板块选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TeOutputDest_DoubleClick(object sender, EventArgs e)
        {
            // The plate picker is opened with its add button hidden and, when an output plate is
            // already set, with that plate pre-checked.
            QuotesBlocksUC quotesUC = new QuotesBlocksUC(true, false, false, null, null, false, true, false);
            quotesUC.SetAddBtnVisible(false);
            if (ControlModel.DataModel.SelectOutPutPlate != null)
            {
                quotesUC.CheckQuotesType(new List<QuotesType> { ControlModel.DataModel.SelectOutPutPlate });
            }

            FormOptions formOptions = new FormOptions(quotesUC.Text)
            {
                ShowDialog = true,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                MininumSize = quotesUC.MinimumSize,
                FormSize = quotesUC.Size,
                Owner = this.FindForm()
            };

            // Any close other than OK leaves the current output plate unchanged.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(quotesUC, formOptions) != DialogResult.OK)
            {
                return;
            }

            ControlModel.DataModel.SelectOutPutPlate = quotesUC.SelectedQuotesType;
        }

        /// <summary>
        /// 设置选股模型
        /// </summary>
        private void OnResetDataModel()
        {
            // Rebinding m_BsData makes every control bound through it show the current DataModel.
            m_BsData.DataSource = ControlModel.DataModel;
        }

        /// <summary>
        /// 重置方案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtResetConfigs_Click(object sender, EventArgs e)
        {
            // Resetting is refused while either a pick run or a report run is active, and
            // otherwise still needs an explicit OK.
            if (ControlModel.IsRunningPickStock || ControlModel.IsRunningReport)
            {
                MessageBox.Show("运行中不可以重置方案！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (MessageBox.Show("确认要重置临时方案配置？", "确认重置", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                ControlModel?.ResetDataConfig();
            }
        }

        /// <summary>
        /// 保存方案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtSavePlan_Click(object sender, EventArgs e)
        {
            // SaveCustomPlan returns a position in CustomPlans, and only an in-range index changes
            // the grid. It is used directly as the grid row handle, so for example index 2 with
            // five plans clears the selection, then selects and focuses row 2, while -1 leaves the
            // grid as it was.
            var index = ControlModel.SaveCustomPlan();
            if (index >= 0 && index < ControlModel.CustomPlans.Count)
            {
                gvCustomPlan.ClearSelection();
                gvCustomPlan.SelectRow(index);
                gvCustomPlan.FocusedRowHandle = index;
            }
        }

        /// <summary>
        /// 自定义方案重命名
        /// </summary>
        private void BtCsPlanRename_Click(object sender, EventArgs e)
        {
            // Rows that are not CSelectStockPlanSetting become null entries in this list.
            var list = gvCustomPlan.GetSelectedRows().Select(c => gvCustomPlan.GetRow(c) as CSelectStockPlanSetting).ToList();
            if (list.Count < 1)
            {
                MessageBox.Show("请选择要改名的自定义方案！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Sorting by Seq makes the rename apply only to the selected plan with the lowest Seq;
            // with Seq 7 and 3 selected, plan 3 is renamed.
            list.Sort((a, b) => a.Seq.CompareTo(b.Seq));
            ControlModel.ReNamePlan(list[0]);
        }

        /// <summary>
        /// 删除方案
        /// </summary>
        private void BtCsPlanDelete_Click(object sender, EventArgs e)
        {
            var list = gvCustomPlan.GetSelectedRows().Select(c => gvCustomPlan.GetRow(c) as CSelectStockPlanSetting).ToList();
            if (list.Count < 1)
            {
                MessageBox.Show("请选择要删除的自定义方案！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // One confirmation covers every selected plan, and the whole list is handed to the
            // model in a single call.
            if (MessageBox.Show("确认删除所有选中方案？", "确认删除", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                ControlModel?.RemoveCustomPlan(list);
            }
        }

        /// <summary>
        /// 导出方案
        /// </summary>
        private void BtCsPlanExport_Click(object sender, EventArgs e)
        {
            var list = gvCustomPlan.GetSelectedRows().Select(c => gvCustomPlan.GetRow(c) as CSelectStockPlanSetting).ToList();
            if (list.Count < 1)
            {
                MessageBox.Show("请选择要导出的自定义方案！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            const string description = "加密导出选中的自定义方案";
            // The suggested name joins the application version with a timestamp down to the
            // second, so repeated exports suggest distinct names.
            var defaultFileName = $"DalnoTia选股方案V{DefineHelper.Instance.Version}-{DateTime.Now:yyyyMMddHHmmss}";
            var exportDirectoryName = string.Empty;
            // The chosen path is used as the name of a new export directory; an empty result means
            // the user cancelled.
            exportDirectoryName = ClientHelper.GetFileDialogFileName(defaultFileName, string.Empty, "DalnoTia选股方案目录|*.*", ExportType.Export, description, false);
            if (string.IsNullOrEmpty(exportDirectoryName))
            {
                return;
            }

            // An existing directory is rejected rather than reused, so an export never writes into
            // a folder that is already there.
            if (System.IO.Directory.Exists(exportDirectoryName))
            {
                MessageBox.Show(this, "有同名的目录，请重新输入选择的文件", Resources.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            ExportPlansUC exportUC = new ExportPlansUC();
            // The export control gets the target directory and the selected plans and does its
            // work within the dialog; the dialog result is not checked.
            exportUC.ViewModel.Init(exportDirectoryName, list);

            FormOptions opt = new FormOptions(description, exportUC.Size, true);
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(exportUC, opt);
        }

        /// <summary>
        /// 导入方案
        /// </summary>
        private void BtCsPlanImport_Click(object sender, EventArgs e)
        {
            // Import is blocked whenever the tactic compiler's state is anything other than
            // ECompileStateFlag.Null.
            if (ServiceLocator.Current.GetInstance<ITacticManagerService>().CompileStateFlag != ECompileStateFlag.Null)
            {
                MessageBox.Show("编译器工作中，请完成后再导入", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            var fileName = ClientHelper.GetFileDialogFileName(string.Empty, "sscf", SscfDescription, ExportType.Import, "导入自定义方案", true);
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            // The dialog result is split on commas into one path per file, so several chosen files
            // arrive as one comma-joined string.
            var arr = fileName.Split(new[] { "," }, StringSplitOptions.None);
            WorkspaceImportForSws("导入选中自定义方案", arr);
        }

        /// <summary>
        /// 导入工作区
        /// </summary>
        /// <param name="title"></param>
        /// <param name="listSignedFile"></param>
        private void WorkspaceImportForSws(string title, string[] listSignedFile)
        {
            // Files are keyed by name without extension; if two paths share a name, for example
            // one x.sscf in each of two folders, only the first is imported. Each entry starts
            // with NewName equal to Name.
            var workSpaces = new Dictionary<string, WorkSpaceSetting>();
            var bExist = false;
            foreach (var s in listSignedFile)
            {
                var workspaceName = System.IO.Path.GetFileNameWithoutExtension(s);
                if (!workSpaces.ContainsKey(workspaceName))
                {
                    workSpaces.Add(workspaceName, new WorkSpaceSetting { Name = workspaceName, NewName = workspaceName, XmlFile = s });
                    // bExist is set if any incoming name exactly matches an existing custom plan
                    // name; the comparison uses string.Equals, which is case-sensitive. Once it is
                    // true, further lookups are skipped.
                    if (!bExist && ControlModel.CustomPlans.FindIndex(c => c.Name.Equals(workspaceName)) >= 0)
                    {
                        bExist = true;
                    }
                }
            }

            var serviceUC = ServiceLocator.Current.GetInstance<IModuleService>();
            if (bExist)
            {
                // The rename dialog gets the same dictionary that is then passed to the import;
                // cancelling it aborts the whole import.
                if (!ImportWorkSpaceRename("导入自定义方案---更名", workSpaces))
                {
                    return;
                }
            }

            ImportPlansUC importWorkspace = new ImportPlansUC();
            var viewModel = importWorkspace.ViewModel;
            // The import control receives every entry together with ControlModel.UpdataPlans.
            viewModel.Init(workSpaces.Values.ToList(), ControlModel.UpdataPlans);
            var opt = new FormOptions(title, importWorkspace.Size, true) { ShowMaximizeBox = true, NoResize = false };
            serviceUC.DialogUserControl(importWorkspace, opt);

            // After a finished import with at least one success, the first successful plan is
            // found by name and its row is selected and focused, using its list index as the row
            // handle.
            if (viewModel.Finished && viewModel.SuccessPlans.Count > 0)
            {
                var index = ControlModel.CustomPlans.FindIndex(c => c.Name.Equals(viewModel.SuccessPlans[0].Name));
                if (index >= 0)
                {
                    gvCustomPlan.ClearSelection();
                    gvCustomPlan.SelectRow(index);
                    gvCustomPlan.FocusedRowHandle = index;
                }
            }

            // CloseDocument runs on every path that reaches the import dialog, whatever its
            // outcome.
            importWorkspace.CloseDocument();
        }

        /// <summary>
        /// 不允许工作区重名，要更名
        /// </summary>
        /// <param name="title"></param>
        /// <param name="htWorkspace"></param>
        /// <returns></returns>
        private bool ImportWorkSpaceRename(string title, Dictionary<string, WorkSpaceSetting> htWorkspace)
        {
            // Returns true only when the rename dialog closes with OK; every other result stops
            // the import.
            ImportPlansChangeNameUC ucWorkspaceRename = new ImportPlansChangeNameUC();
            var viewModel = ucWorkspaceRename.ViewModel;
            viewModel.Init(htWorkspace, false);

            var serviceUC = ServiceLocator.Current.GetInstance<IModuleService>();
            var opt = new FormOptions(title, ucWorkspaceRename.Size, true);
            if (serviceUC.DialogUserControl(ucWorkspaceRename, opt) != DialogResult.OK)
            {
                return false;
            }

            return true;
        }

        #region 双击加载方案

        /// <summary>
        /// 双击加载系统方案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GvSysPlan_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            // Only the left mouse button counts. A single click does nothing, and a double click
            // (Clicks > 1) loads the system plan with the flag set to true.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (e.Clicks > 1)
            {
                if (gvSysPlan.GetRow(e.RowHandle) is CSelectStockPlanSetting plan)
                {
                    if (ControlModel.IsRunningPickStock || ControlModel.IsRunningReport)
                    {
                        MessageBox.Show("运行中不可以加载方案！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }

                    ControlModel?.LoadPlan(plan, true);
                }
            }
        }

        /// <summary>
        /// 双击加载自定义方案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GvCustomPlan_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            // A click in the delete column removes that plan after confirmation, even on a single
            // click, and returns so the click can never also load the plan.
            if (e.Column == this.colCustomPlanDelete)
            {
                if (!(gvCustomPlan.GetRow(e.RowHandle) is CSelectStockPlanSetting plan))
                {
                    return;
                }

                if (MessageBox.Show($"确认删除方案 {plan.Name} ？", "确认删除", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    ControlModel?.RemoveCustomPlan(new List<CSelectStockPlanSetting> { plan });
                }

                return;
            }

            // A double click elsewhere loads the custom plan, passing false where system plans
            // pass true, and is refused while a pick or report run is active.
            if (e.Clicks > 1)
            {
                if (!(gvCustomPlan.GetRow(e.RowHandle) is CSelectStockPlanSetting plan))
                {
                    return;
                }

                if (ControlModel.IsRunningPickStock || ControlModel.IsRunningReport)
                {
                    MessageBox.Show("运行中不可以加载方案！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                ControlModel?.LoadPlan(plan, false);
            }
        }

        /// <summary>
        /// 自动跳转到自定义方案
        /// </summary>
        private void SelectCustomPlanPage()
        {
            tcPlans.SelectedTabPage = pageCustomPlans;
        }
        #endregion

        /// <summary>
        /// 状态发生改变
        /// </summary>
        private void OnStatuChanged()
        {
            // Checks disposal and model first, so late notifications after teardown do nothing.
            // Calls from other threads are re-run on the UI thread through the blocking Invoke,
            // which repeats these checks there before RefreshStatu.
            if (Disposing || IsDisposed || ControlModel == null)
            {
                return;
            }

            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    OnStatuChanged();
                }));
                return;
            }

            ControlModel?.RefreshStatu();
        }

        /// <summary>
        /// 分组状态改变
        /// </summary>
        private void OnGroupStatuChanged()
        {
            // Same marshalling pattern as OnStatuChanged, but ends in RefreshGroupStatu; the
            // caller's thread waits until the UI thread has run it.
            if (Disposing || IsDisposed || ControlModel == null)
            {
                return;
            }

            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    OnGroupStatuChanged();
                }));
                return;
            }

            ControlModel?.RefreshGroupStatu();
        }

        /// <summary>
        /// 设置选股筛选
        /// </summary>
        private void ResetResultColumnFilter()
        {
            // When checked, the result view is filtered on the pick column for the affirmative
            // value; when unchecked, empty column and value are passed to remove the filter.
            if (ckbOnlyShowPickStock.Checked)
            {
                m_readTapeUC.SetColumnFilter("选股", "是");
            }
            else
            {
                m_readTapeUC.SetColumnFilter(string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// 选股结果源显示
        /// </summary>
        private void ResetResultColumns()
        {
            // Clears the result rows with false as the ClearDatas argument and also drops any pick
            // filter, so the checkbox state is not reapplied here.
            m_readTapeUC.ClearDatas(false);
            m_readTapeUC.SetColumnFilter(string.Empty, string.Empty);
        }

        private void ResetReportColumns()
        {
            // Clears only the report rows; the report view gets no column filter.
            m_readTapeReportUC.ClearDatas(false);
        }

        /// <summary>
        /// 查看选股结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtShowPickResultDetail_Click(object sender, EventArgs e)
        {
            // A non-empty message from the model means the detail cannot be shown and is displayed
            // instead; otherwise the entity returned through out goes to the detail viewer. The
            // checkbox state is passed so the check can follow the current pick filter.
            var message = ControlModel.CheckPickResultDetail(ckbOnlyShowPickStock.Checked, out var entity);
            if (!string.IsNullOrEmpty(message))
            {
                MessageBox.Show(message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            ServiceLocator.Current.GetInstance<IModuleService>().ShowPickStockResultDetail(entity);
        }

        /// <summary>
        /// 开始或者停止回测
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtReportStartOrStop_Click(object sender, EventArgs e)
        {
            // One button both starts and stops the back-test; ControlModel decides which, and a
            // non-empty return is a message for the user.
            var message = ControlModel.ReportStartOrStop();
            if (!string.IsNullOrEmpty(message))
            {
                MessageBox.Show(message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }

        /// <summary>
        /// 开始或者停止选股
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtStartOrStop_Click(object sender, EventArgs e)
        {
            // Same start-or-stop toggle for stock picking, called with true; an empty message
            // means the model accepted the request.
            var message = ControlModel.StartOrStop(true);
            if (!string.IsNullOrEmpty(message))
            {
                MessageBox.Show(message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }

        /// <summary>
        /// 定时选股设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtTimerPickSetting_Click(object sender, EventArgs e)
        {
            // The timer dialog is built on LastConfig.TimerPickSetting, and SaveLastConfig is
            // called only when it closes with OK.
            var ucSetting = new TimerPickSettingUC(ControlModel.LastConfig.TimerPickSetting);
            var optSetting = new FormOptions("策略选股-定时设置")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterParent,
                FormSize = ucSetting.Size,
                Owner = this.FindForm()
            };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucSetting, optSetting) == DialogResult.OK)
            {
                ControlModel.SaveLastConfig();
            }
        }

        #region 指标相关

        /// <summary>
        /// 增加选股回测公式
        /// </summary>
        private void BtReportStrategyAdd_Click(object sender, EventArgs e)
        {
            // Opens the tactic search for ESearchType.Tactic; the selected formula reaches the
            // model through insertReportStrategyService_Inserted.
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Tactic, insertReportStrategyService_Inserted, true, true, false);
        }

        /// <summary>
        /// 删除回测公式
        /// </summary>
        private void BtReportStrategyRemove_Click(object sender, EventArgs e)
        {
            // The view model's delete command runs with a null parameter and acts on its own
            // current item.
            ControlModel.ReportTacticItemsVM.DeleteCommand.Execute(null);
        }

        /// <summary>
        /// 编辑回测公式
        /// </summary>
        private void BtReportStrategyEdit_Click(object sender, EventArgs e)
        {
            // The null-conditional chain passes null to ShowTacticEdit when there is no model, no
            // current tactic or no data object.
            ShowTacticEdit(ControlModel?.ReportTacticItemsVM.CurrentTactic?.DataObject?.Tactic);
        }

        /// <summary>
        /// 增加将时选股公式
        /// </summary>
        private void BtPickTimeStrategyAdd_Click(object sender, EventArgs e)
        {
            // Same insert flow as the report formulas, but searching ESearchType.TradeTactic and
            // returning through insertPickTimeStrategyService_Inserted.
            ClientHelper.ShowInsertGoodsTactic(ESearchType.TradeTactic, insertPickTimeStrategyService_Inserted, true, true, false);
        }

        /// <summary>
        /// 删除将时选股公式
        /// </summary>
        private void BtPickTimeStrategyRemove_Click(object sender, EventArgs e)
        {
            // Deletes from the pick-time list through its view model's delete command, also with a
            // null parameter.
            ControlModel.PickTimeTacticItemsVM.DeleteCommand.Execute(null);
        }

        /// <summary>
        /// 编辑将时选股公式
        /// </summary>
        private void BtPickTimeStrategyEdit_Click(object sender, EventArgs e)
        {
            // Like the report formula edit, any missing link in the chain passes null to
            // ShowTacticEdit.
            ShowTacticEdit(ControlModel?.PickTimeTacticItemsVM.CurrentTactic?.DataObject?.Tactic);
        }

        /// <summary>
        /// 增加定时选股公式
        /// </summary>
        private void BtPickStockStrategyAdd_Click(object sender, EventArgs e)
        {
            // Searches ESearchType.PickStockTactic; insertPickStockStrategyService_Inserted
            // receives the chosen formula.
            ClientHelper.ShowInsertGoodsTactic(ESearchType.PickStockTactic, insertPickStockStrategyService_Inserted, true, true, false);
        }

        #endregion
    }
}
