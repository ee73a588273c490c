using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.TradeUnit.ViewModels;
using BriviVik.Modules.TradeUnit.ViewModels.ColumnEditor;
using BriviVik.Modules.TradeUnit.Views.ColumnEditor;
using BriviVik.Modules.TradeUnit.Views.SettingSubItems;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class ProgramTradeViewModel : BaseDocumentGangedViewModel
    {
        #region 菜单命令


        /// <summary>
        /// 导出所有策略单元
        /// </summary>
        private void ExportAllTradeUnit_Executed()
        {
            var units = this.TradeUnits.Select(c => c.DataObject).ToList();
            ExportUnits(units, "导出所有策略单元");
        }

        /// <summary>
        /// 上移下移策略单元
        /// </summary>
        private void AdjustTradeUnit_Executed()
        {
            // Sorting is kept while the reorder dialog is open. The flag is set back to the
            // dialog's result, so sorting is cleared only if the user confirmed a new order.
            NeedClearSorting = false;
            var viewModel = ServiceLocator.Current.GetInstance<AdjustTradeUnitSeqViewModel>();
            viewModel.Init(this.TradeUnits);

            var control = new Views.SettingSubItems.AdjustTradeUnitSeqUC { ViewModel = viewModel };
            var dialogOptions = new FormOptions("策略单元---上移下移", control.Size);

            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(control, dialogOptions);

            NeedClearSorting = viewModel.ResultOK;
        }

        /// <summary>
        /// 批量设置
        /// </summary>
        private void BatchSetting_Executed()
        {
            var selUnits = ReadTradeUnitSelectedGoods(false).Where(c => c.TradeUnit.Loaded).ToList();
            if (selUnits.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The dialog is pre-filled from the first selected unit only. The other selected units
            // take whatever values are confirmed.
            var unitSetting = selUnits[0].ReadFirstGoodsSetting();
            var control = new BatchSettingUC();
            var viewModel = control.ViewModel;
            viewModel.Init(unitSetting, selUnits[0].TradeUnit.ProgramTradeSetting);
            // The algo template is applied straight away from inside the dialog. It does not
            // depend on the dialog closing with OK.
            viewModel.AlgoSettingAction = () =>
            {
                WorkspaceIsChanged = true;
                m_ProgramTradeService.SetAlgoTemplateSetting(selUnits, viewModel.AlgoSetting.Template);
            };
            var option = new FormOptions("策略交易--策略单元设置")
            {
                Owner = null,
                FormSize = control.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };
            var dlgResult = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(control, option);
            if (dlgResult != DialogResult.OK)
                return;

            WorkspaceIsChanged = true;

            // Term and range adjustments are made on the dialog's model before the split. Both
            // BatchSetting calls then receive the same adjusted values.
            if (viewModel.EnableBatchSettingModel.EnableTerm)
                viewModel.DataRangeSetting.DataRange.CheckResetNValue();

            if (viewModel.EnableBatchSettingModel.EnableRange)
            {
                viewModel.DataRangeSetting.SampleSettingToDataRange();  //样本区间转数据区间
            }

            // Selected sources are split by origin. Sources with source FORM go to tradeSetting
            // and all others go to notTradeSetting, because each group is applied with a different
            // OnlyTrade flag. A unit whose goods are all of one kind adds no empty entry to the
            // other list.
            List<CTradeUnitSelectedGoods> tradeSetting = new List<CTradeUnitSelectedGoods>();
            List<CTradeUnitSelectedGoods> notTradeSetting = new List<CTradeUnitSelectedGoods>();
            //循环查找对应的数据源对象
            foreach (var sel in selUnits)
            {
                var goods = sel.TradeUnit.ReadSelectedGoodsList(sel.SelectedGoodsIDList);
                CTradeUnitSelectedGoods tradeItem = new CTradeUnitSelectedGoods(sel.TradeUnit);
                CTradeUnitSelectedGoods noTradeItem = new CTradeUnitSelectedGoods(sel.TradeUnit);
                foreach (var quote in goods)
                {
                    if (quote.Source == eTradeGoodsSource.Formular)
                    {
                        tradeItem.SelectedGoodsIDList.Add(quote.ID);
                        continue;
                    }
                    noTradeItem.SelectedGoodsIDList.Add(quote.ID);
                }
                if (tradeItem.SelectedGoodsIDList.Count > 0)
                    tradeSetting.Add(tradeItem);
                if (noTradeItem.SelectedGoodsIDList.Count > 0)
                    notTradeSetting.Add(noTradeItem);
            }
            NativeError err = null;
            var setting = viewModel.GetGoodsSettingModel();
            if (notTradeSetting.Count > 0)
            {
                // The same EnableBatchSettingModel instance is reused, so OnlyTrade must be set
                // right before each BatchSetting call. The call order decides which flag value is
                // left on the model afterwards.
                viewModel.EnableBatchSettingModel.OnlyTrade = true;
                err = m_ProgramTradeService.BatchSetting(notTradeSetting, viewModel.EnableBatchSettingModel, setting, viewModel.ProgramTradeSetting);
            }
            if (tradeSetting.Count > 0)
            {
                viewModel.EnableBatchSettingModel.OnlyTrade = false;
                // err is overwritten here when both groups exist, so only the result of the last
                // BatchSetting call that ran is reported below.
                err = m_ProgramTradeService.BatchSetting(tradeSetting, viewModel.EnableBatchSettingModel, setting, viewModel.ProgramTradeSetting);
            }

            //策略单元设置
            if (err != null && err.no != NativeErrCode.EN_OK)
            {
                MessageBoxService.ShowMessage(String.Format("策略单元设置失败，原因:{0}", err.note), "提示", MessageButton.OK, MessageIcon.Information);
            }

            if (notTradeSetting.Count > 0 && viewModel.EnableBatchSettingModel.SelectNotTrade)
            {
                CyvaNix.Common.ClientMessage.ShowMessage("批量设置", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, string.Format("部分批量设置项失败，公式产生的数据源仅能设置以下项:{0}", viewModel.EnableBatchSettingModel.CanSetTradeDesc));
            }



        }
        #endregion

        /// <summary>
        /// 导出策略单元
        /// </summary>
        /// <param name="_OpList"></param>
        /// <param name="exportTitle"></param>
        private void ExportUnits(List<TradeUnitModel> _OpList, string exportTitle)
        {
            // Only loaded units can be exported. Unloaded ones are dropped here, so an empty
            // result after filtering ends the export without any message.
            _OpList = _OpList.Where(c => c.Loaded).ToList();
            if (_OpList.Count < 1)
            {
                return;
            }

            if (_OpList.Count > 1)//批量导出
            {
                var ctrl = new ExportRenameUC();
                var vm = ctrl.ViewModel;
                vm.Init(_OpList[0], "*.xml", "策略单元文件(*.xml)|*.xml");
                ctrl.CheckOkFunc = () =>
                {
                    if (string.IsNullOrEmpty(vm.PathStr))
                    {
                        MessageBoxService.ShowMessage("请设置导出目录！", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }

                    if (vm.EnableFix)
                    {
                        if (string.IsNullOrEmpty(vm.FixStr))
                        {
                            MessageBoxService.ShowMessage("请输入组名！", "提示", MessageButton.OK, MessageIcon.Information);
                            return false;
                        }
                        if (!NormalCommon.IsValidCode(vm.FixStr))
                        {
                            MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                            return false;
                        }
                    }

                    return true;
                };

                var dlgResult = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ctrl, new FormOptions("批量导出命名", ctrl.Size));
                if (dlgResult != DialogResult.OK)
                    return;

                string path = vm.PathStr;
                try
                {
                    Directory.CreateDirectory(path);//创建文件夹
                }
                catch { }

                var promptResult = ECoverPromptResult.Cancel;
                string exportFileName = string.Empty;
                string originalGroupName = string.Empty;
                try
                {
                    // The file name is worked out before the existence check. With a group name
                    // set, the clash check runs against the renamed file, not the unit's own name.
                    foreach (var op in _OpList)
                    {
                        //先获取导出文件名
                        if (vm.EnableFix)
                        {
                            exportFileName = op.GetFileNameWithNewGroup(vm.FixStr);
                        }
                        else
                        {
                            exportFileName = op.FileName;
                        }

                        // 文件是否已经存在
                        var exportFileFullName = Path.Combine(path, String.Format("{0}.xml", exportFileName));

                        // Once the user picks "cover all", later existing files are overwritten
                        // with no further prompts. "No change to all" skips every later file that
                        // already exists. Files that do not exist yet are always written.
                        if (File.Exists(exportFileFullName) && promptResult != ECoverPromptResult.AllYes)
                        {
                            //是否已经取消
                            if (promptResult == ECoverPromptResult.AllNo)
                            {
                                continue;
                            }

                            var covInfo = new CoverPromptUC();
                            var covViewModel = covInfo.ViewModel;
                            covViewModel.Init("覆盖策略单元", String.Format("策略单元文件[{0}]已经存在, 是否覆盖同名文件?", exportFileName), true);
                            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(covInfo, new FormOptions(covViewModel.FixStr, covInfo.Size));
                            promptResult = covViewModel.Result;
                            // None means the prompt was closed without a choice. This ends the
                            // whole batch, and units already saved stay on disk.
                            if (promptResult == ECoverPromptResult.Cancel)
                                return;

                            if (promptResult == ECoverPromptResult.No ||
                                 promptResult == ECoverPromptResult.AllNo)
                            {
                                continue;
                            }
                        }

                        // The new group name is set on the live unit only for the save, so the
                        // exported file carries it. The original name is put back right after so
                        // the workspace unit keeps its group.
                        if (vm.EnableFix)
                        {
                            originalGroupName = op.GroupName;
                            op.GroupName = vm.FixStr;
                            m_ProgramTradeService.SaveTradeUnit(op, exportFileFullName);
                            op.GroupName = originalGroupName;
                        }
                        else
                        {
                            m_ProgramTradeService.SaveTradeUnit(op, exportFileFullName);
                        }
                    }
                }
                catch (Exception ex)
                {

                    Logger.Error("导出策略单元出错", ex);
                }

            }
            else
            {
                var op = _OpList.First();
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = op.FileName;
                saveFileDialog.Filter = "策略单元文件(*.xml)|*.xml";
                saveFileDialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
                saveFileDialog.Title = exportTitle;
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                    return;
                // The chosen folder is remembered so the next single export or workspace dialog
                // opens there.
                DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(saveFileDialog.FileName);
                try
                {
                    m_ProgramTradeService.SaveTradeUnit(op, saveFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    Logger.Error("导出策略单元出错", ex);
                }

            }
        }

        #region 处理数据修改

        /// <summary>
        /// 策略单元导入时重名单元处理
        /// </summary>
        /// <param name="importRenameViewModel"></param>
        /// <param name="htAllNameUnits"></param>
        /// <returns></returns>
        private Task<bool> GetNameSameUnits(ImportRenameViewModel importRenameViewModel, Dictionary<string, TradeTreeUnitModel> htAllNameUnits)
        {
            // The clash check runs on a worker thread and returns false to keep the rename dialog
            // open. Empty selection, a bad group name or Cancel all return false.
            return Task.Run(() =>
            {
                if (importRenameViewModel.DtUnits.Count < 1)
                {
                    MessageBoxService.ShowMessage("请选择要导入的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                    return false;
                }

                if (importRenameViewModel.EnableFix)
                {
                    if (string.IsNullOrEmpty(importRenameViewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("请输入组名！", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                    if (!NormalCommon.IsValidCode(importRenameViewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        return false;
                    }
                }

                List<string> scName = new List<string>();
                Dictionary<string, object> htTotolUnits = new Dictionary<string, object>();
                foreach (KeyValuePair<string, object> toolunit in importRenameViewModel.DtUnits)
                {
                    TradeUnitModel tUnit = toolunit.Value as TradeUnitModel;

                    // With a group name set, the key is the renamed file name. Two imports whose
                    // names differ only by group can therefore collide here.
                    string fileName = importRenameViewModel.EnableFix ? tUnit.GetFileNameWithNewGroup(importRenameViewModel.FixStr) : toolunit.Key;
                    // A second import with the same file name replaces the first and counts as a
                    // clash. With "No" it is removed entirely, together with the earlier one.
                    if (htTotolUnits.ContainsKey(fileName))
                    {
                        htTotolUnits[fileName] = tUnit;     //重新导入
                        scName.Add(fileName);
                        continue;
                    }
                    htTotolUnits.Add(fileName, tUnit);
                    // This is a clash with a unit already in the workspace. "Yes" keeps it in the
                    // import set so it overwrites the existing unit, and "No" drops it.
                    if (htAllNameUnits.ContainsKey(fileName))
                    {
                        scName.Add(fileName);
                    }
                }
                if (scName.Count > 0)   //存在重名单元
                {
                    var rs = MessageBoxService.ShowMessage(String.Format("存在重名单元:{0}, [是] 则覆盖这些单元, [否] 则忽略这些单元, [取消] 可重新选择命名方式", string.Join(",", scName)), "确认覆盖", MessageButton.YesNoCancel, MessageIcon.Question);
                    switch (rs)
                    {
                        case MessageResult.Cancel:
                            return false;
                        case MessageResult.No:
                            foreach (var unitName in scName)
                            {
                                htTotolUnits.Remove(unitName);
                            }
                            break;
                        default:
                            break;
                    }

                }
                //最后覆盖原有DT
                importRenameViewModel.DtUnits = htTotolUnits;
                return true;
            });
        }

        #endregion

        #region 策略单元列设置

        /// <summary>
        /// 当前生效的元数据集
        /// </summary>
        public IEnumerable<TreeListColumnMetadata> TreeListColumnMetadatas
        {
            get { return TreeListColumnConfig?.Metadatas; }
        }
        /// <summary>
        /// 当前生效的列设置
        /// </summary>
        public TreeListColumnConfig TreeListColumnConfig { get; private set; }

        /// <summary>
        /// 当列设置更新之后触发。
        /// </summary>
        public event EventHandler ColumnConfigLoaded;
        /// <summary>
        /// 提交元数据。
        /// </summary>
        /// <param name="config"></param>
        public void LoadMetadataConfig(TreeListColumnConfig config)
        {
            // A null config leaves the current layout as it is. It only marks the workspace as
            // changed so the layout gets saved.
            if (config == null)
            {
                MarkConfigCanSave();
                return;
            }

            SetConfig(config);
            ColumnConfigLoaded?.Invoke(this, null);
        }
        /// <summary>
        /// 设置列设置信息
        /// </summary>
        /// <param name="config"></param>
        private void SetConfig(TreeListColumnConfig config)
        {
            Normalize(config.Metadatas);
            // ToDictionary throws if two metadata entries share a key, so keys must be unique
            // within a config.
            metadataLocator = config.Metadatas.ToDictionary(x => x.GetKey());

            // Visible columns are renumbered from zero in their current order, so gaps and
            // duplicates disappear. Hidden ones get -1. Example: visible indexes 3, 7, 5 become 0,
            // 2, 1.
            void Normalize(IEnumerable<TreeListColumnMetadata> data)
            {
                var visible = data.Where(x => x.Visible)
                    .OrderBy(x => x.VisibleIndex).ToArray();
                for (int i = 0; i < visible.Length; i++)
                {
                    visible[i].VisibleIndex = i;
                }

                foreach (var x in data.Where(x => !x.Visible))
                    x.VisibleIndex = -1;
            }

            TreeListColumnConfig = config;
        }
        /// <summary>
        /// 初始化默认设置
        /// </summary>
        /// <param name="defaultGetter"></param>
        public void InitDefaultConfig(Func<IEnumerable<TreeListColumnMetadata>> defaultGetter)
        {
            // The getter is kept so the editor can rebuild the defaults later for a reset.
            this.defaultGetter = defaultGetter;
            SetConfig(new TreeListColumnConfig
            {
                Metadatas = defaultGetter().ToList(),
            });
        }
        /// <summary>
        /// 修改列宽
        /// </summary>
        /// <param name="key"></param>
        /// <param name="newWidth"></param>
        public void ChangeColumnWidth(string key, int newWidth)
        {
            // metadataLocator must hold the key, or the indexer throws. The workspace is flagged
            // only when the width really changes.
            if (newWidth != metadataLocator[key].Width)
            {
                metadataLocator[key].Width = newWidth;
                MarkConfigCanSave();
            }
        }
        /// <summary>
        /// 创建列设置编辑器
        /// </summary>
        /// <returns></returns>
        public ColumnEditorViewModel CreateEditorViewModel()
        {
            return new ColumnEditorViewModel(
                Transform(TreeListColumnMetadatas),
                () => Transform(defaultGetter()));
        }
        /// <summary>
        /// 根据列设置编辑器的数据对列设置进行更新。
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public IEnumerable<TreeListColumnMetadata> RefreshMetadata(IEnumerable<ColumnInfoViewModel> infos)
        {
            // Editor entries with no matching metadata key are skipped. Matching metadata objects
            // are updated in place, so the live config changes too.
            var targets = infos.Where(x => metadataLocator.ContainsKey(x.Key));
            return targets.Select(x =>
            {
                var item = metadataLocator[x.Key];
                item.Caption = x.Title;
                item.Visible = x.Visible;
                item.VisibleIndex = x.SortIndex;
                item.Width = x.Width;
                return item;
            })
            .ToArray();
        }
        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="metadatas"></param>
        /// <returns></returns>
        internal static IEnumerable<ColumnInfoViewModel> Transform(IEnumerable<TreeListColumnMetadata> metadatas)
        {
            return metadatas.Select(x =>
            {
                // Locked columns go through a separate factory that takes no Visible argument.
                if (x.Lock)
                    return ColumnInfoViewModel.CreateLockOne(
                    x.GetKey(), x.Caption, x.VisibleIndex, x.Width);

                return new ColumnInfoViewModel(
                    x.GetKey(), x.Caption, x.VisibleIndex, x.Width, x.Visible);
            }).ToArray();
        }

        public void MarkConfigCanSave()
        {
            WorkspaceIsChanged = true;
        }

        private void SyncFormulaCopy(TacticAryCopyViewModel vm)
        {
            var tacticParams = vm.GetTacticParams();
            if (tacticParams.Count == 0)
                return;

            var selectUnits = vm.GetUnitsSelects();
            if (selectUnits.Count == 0)
                return;

            WorkspaceIsChanged = true;

            foreach (var unit in selectUnits)
            {
                foreach (var form in unit.Formulars)
                {
                    // Changes are made on a copy of the setting. The unit is touched only through
                    // the service call and only when at least one value changed.
                    var newSetting = new CTacticSetting(form.TacticSetting);
                    if (CopyTacticParameters(newSetting, tacticParams, vm.AllowDifferent))
                    {
                        var err = m_ProgramTradeService.SetFormularParameterSetting(unit, newSetting);
                        // A failure is reported as a notice and the loop goes on with the
                        // remaining formulas and units.
                        if (err != null && err.no != NativeErrCode.EN_OK)
                            CyvaNix.Common.ClientMessage.ShowMessage("策略交易参数复制", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                                $"在策略单元:{unit.ShowName}上修改策略:{form.Code}参数失败，原因:{err.note}");
                    }
                }
            }
        }

        private bool CopyTacticParameters(CTacticSetting tactic, List<CTacticsParameterSelect> parameters, bool allowDiff)
        {
            var hasModify = false;
            // Only selected parameters are copied. Without allowDiff, a parameter applies only to
            // formulas whose tactic code matches its own.
            foreach (var item in parameters.Where(p => p.bSelected))
            {
                if (allowDiff ||
                    tactic.Master.Code.NameEuqals(item.strTacticCode))
                {
                    // Only the first parameter with the same unique name and a different value is
                    // changed. Equal values do not count as a change.
                    var target = tactic.Parameters.FirstOrDefault(x => 
                    x.GetUniqueName().ParameterNameEquals(item.Parameter.GetUniqueName()) && x.Value!=item.Parameter.Value);
                    if (target != null)
                    {
                        target.Value = item.Parameter.Value;
                        hasModify = true;
                    }
                }
            }

            return hasModify;
        }
        #endregion
    }

    internal class TradeUnitChangeInfo
    {
        public eNodeType NodeType { get; set; }
        public NotifyCollectionChangedEventArgs EventData { get; set; }

    }

    internal class TradeUnitPropertyChangeInfo
    {
        public Object Sender { get; set; }
        public PropertyChangedEventArgs EventData { get; set; }
    }

    /// <summary>
    /// 策略单元进度
    /// </summary>
    public class TradeUnitProgressInfo
    {
        public string ProcName { get; set; }

        private int current;
        public int Current
        {
            get
            {
                return current;
            }
            set
            {
                current = value;
            }
        }

        public void Step()
        {
            // Step is atomic so it can be called from several threads. Setting Current directly is
            // not.
            Interlocked.Increment(ref current);
        }

        public bool IsFinish
        {
            // Each step stands for Times units of work. Example: with Times 2 and Total 10, the
            // progress is finished after 5 steps.
            get { return current * Times >= Total; }
        }

        public int Times { get; set; } = 1;


        public int Total { get; set; }
    }
}
