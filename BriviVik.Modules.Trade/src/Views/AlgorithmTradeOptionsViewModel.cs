/*
 * Backs the dialog that edits one algorithmic trade template. Init copies the incoming template
 * twice: m_AlgoTemplate is kept as the restore point, and AlgoTradeSetting is bound to the panel
 * and edited. OK keeps the edits and Cancel rolls back to the restore point. Set-default writes
 * the edits into the local default entry and the system settings, then saves those settings on a
 * background task. Save-as copies the edits into a named user template, and template switching
 * loads a copy of another stored template into the panel. ValidatingInput must pass before OK or
 * set-default change anything.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using LanroVik;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Trade.Services;
using ZenleTec.Modules.Trade.Views.TradeCenter;
using CyvaNix.Common;
using BriviVik.Common.Interface;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Forms;

namespace ZenleTec.Modules.Trade.Views
{
    /// <summary>
    /// Exported as NonShared, so each MEF import yields a fresh instance with its own restore
    /// point, result flag and settings list.
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(Views.AlgorithmTradeOptionsViewModel))]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class AlgorithmTradeOptionsViewModel : LanroVik.TBViewModel, DevExpress.Mvvm.IDocumentContent
    {
        //算法模板的类名
        private string m_CategoryName;

        //Settings面板上暂存上一个算法模板
        private CAlgorithmTradeTemplate m_AlgoTemplate;

        /// <summary>
        /// False after construction and after the list-based Init; only the Init overload that
        /// takes a category name sets it true.
        /// </summary>
        public bool IsPlaceOrder = false;

        /// <summary>
        /// Read by the caller once the dialog closes: a successful Apply sets it true, while the
        /// constructor and Cancel set it false.
        /// </summary>
        public bool bResultOK { get; set; }

        /// <summary>
        /// Starts as an empty list, so set-default can search it before any Init has run. The
        /// list-based Init replaces it with the caller's own list, so templates added by save-as
        /// also appear in that caller's list.
        /// </summary>
        private BindingList<CAlgorithmTradeTemplateSettings> m_AlgoTradeTemplateSettings = new BindingList<CAlgorithmTradeTemplateSettings>();

        [System.ComponentModel.Composition.ImportingConstructor]
        public AlgorithmTradeOptionsViewModel()
        {
            // Starts with a blank template and the save-as header; Init later replaces the
            // template and, in the order-placement overload, the header and the IsPlaceOrder flag.
            this.FixedTitle = "算法交易设置模板";
            this.AlgoTradeSetting = new CAlgorithmTradeTemplate();
            this.SetDefaultCommand = new DevExpress.Mvvm.DelegateCommand(SetDefault_Executed);
            this.OkCommand = new DevExpress.Mvvm.DelegateCommand(Apply_Executed);
            this.CancelCommand = new DevExpress.Mvvm.DelegateCommand(Cancel_Executed);

            this.bResultOK = false;
            this.HeaderName = "另存为";
            this.IsPlaceOrder = false;
        }

        //示例算法交易的枚举类型
        public System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<System.Enum, string>> TotalTimeLimitTypes
        {
            get
            {
                // Calls ToList on each read and returns pairs of an enum value and a string, for
                // binding to a selector.
                return CyvaNix.Common.NormalCommon.ToList(typeof(ETotalTimeLimit));
            }
        }

        //示例算法交易的枚举类型
        public System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<System.Enum, string>> AlgoOrderPriceTypes
        {
            get
            {
                return CyvaNix.Common.NormalCommon.ToList(typeof(EAlgoOrderPriceType));
            }
        }

        public CAlgorithmTradeTemplate AlgoTradeSetting
        {
            get { return this.GetProperty(() => this.AlgoTradeSetting); }
            set
            {
                // Assigning a different object raises change notification so the panel rebinds;
                // edits to members of the current object do not pass through this setter.
                this.SetProperty(() => this.AlgoTradeSetting, value);
            }
        }

        public DelegateCommand SetDefaultCommand { get; set; }

        public DelegateCommand OkCommand { get; set; }

        public DelegateCommand CancelCommand { get; set; }

        public DelegateCommand SaveSettingsCommand { get; set; }
        public DelegateCommand SaveAsUserTemplateCommand { get; set; }

        public string FixedTitle
        {
            get { return this.GetProperty(() => this.FixedTitle); }
            set
            {
                this.SetProperty(() => this.FixedTitle, value);
                // Title returns FixedTitle, so the document host is told to refresh Title whenever
                // this value changes.
                RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// The constructor sets the save-as caption; only the Init overload that takes a category
        /// name switches it to the template-switch caption.
        /// </summary>
        public string HeaderName { get; private set; }

        public bool IsStock { get; private set; }
        public string StrRunMinNumUnit
        {
            get
            {
                // IsStock is set only by the Init overload that takes a category name and defaults
                // to false; it picks the unit word in these labels, lots when false and shares
                // when true.
                if (!IsStock)
                    return "手的启动算法交易";
                return "股的启动算法交易";
            }
        }
        public string StrSingleNumUnit
        {
            get
            {
                if (!IsStock)
                    return "手，并随机化±";
                return "股，并随机化±";
            }
        }

        /// <summary>
        /// Save-as setup: snapshots and binds two separate copies of the template and keeps the
        /// caller's settings list by reference. Title, header, IsStock and IsPlaceOrder keep their
        /// constructor values.
        /// </summary>
        public void Init(CAlgorithmTradeTemplate template, BindingList<CAlgorithmTradeTemplateSettings> algoTradeTemplateSettings)
        {
            this.m_AlgoTemplate = new CAlgorithmTradeTemplate(template);
            this.AlgoTradeSetting = new CAlgorithmTradeTemplate(template);
           
            this.m_AlgoTradeTemplateSettings = algoTradeTemplateSettings;
        }
        /// <summary>
        /// Order-placement setup: records the category name for titles built later and builds the
        /// title as prefix-category-template name. It makes two independent copies, so edits to the
        /// bound copy leave the snapshot intact for Cancel.
        /// </summary>
        public void Init(CAlgorithmTradeTemplate template, string name,bool bStock = false)
        {
            this.IsStock = bStock;
            this.m_CategoryName = name;
            this.FixedTitle = string.Format("{0}-{1}-{2}", "算法交易设置模板", name, template.TemplateName);
            this.m_AlgoTemplate = new CAlgorithmTradeTemplate(template);
            //算法交易设置的模板有名字
            this.AlgoTradeSetting = new CAlgorithmTradeTemplate(template);
            this.HeaderName = "模板切换";
            this.IsPlaceOrder = true;
        }

        //保存为默认模板
        private void SetDefault_Executed()
        {
            // Nothing is written unless every check passes; ValidatingInput has already shown the
            // message for the first field that failed.
            if (!ValidatingInput())
            {
                return;
            }
            // Only the first entry flagged IsDefault is updated, and only when the list has one;
            // with the empty list from the constructor, this step is skipped.
            CAlgorithmTradeTemplateSettings tempDefaultTemplateSettings = m_AlgoTradeTemplateSettings.FirstOrDefault(c => c.IsDefault);
            if (tempDefaultTemplateSettings != null)
                tempDefaultTemplateSettings.AlgorithmTradeTemplate.CopyFrom(this.AlgoTradeSetting);
            ISysSettingService sysInstance = ServiceLocator.Current.GetInstance<ISysSettingService>();
            // The system-wide default is updated whether or not a local default was found. It is
            // updated through CopyFrom on the existing object rather than by replacing that
            // object.
            sysInstance.SystemSetting.AlgoCenterSetting.GetDefaultTemplateSetting().AlgorithmTradeTemplate.CopyFrom(this.AlgoTradeSetting);

            // Serialization runs on a task that is started and never awaited, so the command
            // returns at once and an exception inside the task is not observed here.
            Task task = new Task(() => {
                sysInstance.SerializerSysSettings();
            });
            task.Start();
        }

        private void Apply_Executed()
        {
            // On success, the snapshot is pointed at the edited object itself rather than at a
            // copy, so both fields share one instance afterwards. On failure nothing changes, and
            // bResultOK keeps its previous value.
            if (ValidatingInput())
            {
                this.m_AlgoTemplate = this.AlgoTradeSetting;
                this.bResultOK = true;
            }
        }

        /// <summary>
        /// Rolls back by binding the snapshot instance again, which raises change notification so
        /// the panel shows whatever the snapshot holds.
        /// </summary>
        private void Cancel_Executed()
        {
            //用户可能更改了模板参数，再用内存中的m_AlgoTemplate恢复界面AlgoTradeSetting
            this.AlgoTradeSetting = this.m_AlgoTemplate;
            this.bResultOK = false;
        }

        //Save当前设置面板中的内容到用户模板中，模板最大数量为50
        public void SaveAsUserTemplate_Executed()
        {
            // Shows the naming dialog modally; the code below runs only when that dialog closes
            // with OK.
            AddAlgoTradeTemplateUC uc1 = new AddAlgoTradeTemplateUC();
            AddAlgoTradeTemplateViewModel viewModel = uc1.ViewModel;
            FormOptions options = new FormOptions("另存为模板")
            {
                Owner = null,
                FormSize = uc1.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
                StartPosition = FormStartPosition.CenterScreen
            };
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            if (moduleService.DialogUserControl(uc1, options) == DialogResult.OK)
            {
                if (String.IsNullOrWhiteSpace(viewModel.TemplateName))
                {
                    this.MessageBoxService.ShowMessage("模板名称不能为空, 请重新输入!", "提示", MessageButton.OK, MessageIcon.Information);
                }
                else
                {
                    // The reserved default-template name is refused using a case-sensitive
                    // comparison, so a variant that differs only in case passes this check.
                    if (String.Compare(viewModel.TemplateName, "默认模板") == 0)
                    {
                        this.MessageBoxService.ShowMessage(string.Format("模板名称不能为[{0}], 请重新输入!", "默认模板"),
                            "提示", MessageButton.OK, MessageIcon.Information);
                        return;
                    }

                    // Uniqueness is checked against the helper's collection. A duplicate name is
                    // replaced only after the user answers Yes; No returns and leaves both
                    // collections unchanged.
                    if (!CAlgorithmTradeHelper.Instance.IsUniqueTemplateName(viewModel.TemplateName))
                    {
                        if (this.MessageBoxService.ShowMessage(string.Format("模板名称:{0}已存在，是否替换？", viewModel.TemplateName),
                        "算法交易模板管理", MessageButton.YesNo, MessageIcon.Question) == MessageResult.No)
                        {
                            return;
                        }
                        // Replacing an existing name swaps in a copy of the edited object,
                        // and returns before the add below, so the count limit does not apply.
                        CAlgorithmTradeHelper.Instance.AllTemplatesSettings[viewModel.TemplateName].AlgorithmTradeTemplate = new CAlgorithmTradeTemplate(this.AlgoTradeSetting);
                        // The copy still carries the panel's template name, so it is renamed to
                        // the key it is stored under.
                        CAlgorithmTradeHelper.Instance.AllTemplatesSettings[viewModel.TemplateName].AlgorithmTradeTemplate.TemplateName = viewModel.TemplateName;
                        return;
                    }
                    else
                    {
                        // The limit is counted on this view model's list, not on the helper's
                        // collection: at 50 or more entries, nothing is added.
                        if (m_AlgoTradeTemplateSettings.Count >= 50)
                        {
                            this.MessageBoxService.ShowMessage("算法交易模板的数目最大为50!", "提示", MessageButton.OK, MessageIcon.Information);
                            return;
                        }
                    }
                }


                // The stored template is a copy of the panel's settings renamed to the entered
                // name. It goes both into the list this view model holds and, keyed by that name,
                // into the helper's collection.
                CAlgorithmTradeTemplateSettings tempAlgoTradeSettings = new CAlgorithmTradeTemplateSettings();
                tempAlgoTradeSettings.AlgorithmTradeTemplate = new CAlgorithmTradeTemplate(this.AlgoTradeSetting);
                tempAlgoTradeSettings.AlgorithmTradeTemplate.TemplateName = viewModel.TemplateName;
                m_AlgoTradeTemplateSettings.Add(tempAlgoTradeSettings);
                CAlgorithmTradeHelper.Instance.AllTemplatesSettings.Add(viewModel.TemplateName, tempAlgoTradeSettings);
            }
        }

        public void SwitchToOtherTemplate_Executed()
        {
            // Reads the system settings list directly, not the list passed to Init, so it offers
            // every stored template, including ones added by other dialogs.
            BindingList<CAlgorithmTradeTemplateSettings> algorithmTradeTemplateSettings = ServiceLocator.Current.GetInstance<ISysSettingService>().SystemSetting.AlgoCenterSetting.AlgorithmTradeTemplateSettings;
            List<CAlgorithmTradeTemplate> algoTradeTemplates = new List<CAlgorithmTradeTemplate>();
            foreach (var x in algorithmTradeTemplateSettings)
            {
                //除去当前算法模板
                if (x.AlgorithmTradeTemplate.TemplateName != AlgoTradeSetting.TemplateName)
                    algoTradeTemplates.Add(new CAlgorithmTradeTemplate(x.AlgorithmTradeTemplate));
            }
            AlgoTradeTempateListsUC algoTradeTempateListsUC = new AlgoTradeTempateListsUC();
            //向listUC传入监听的list
            AlgoTradeTempateListsViewModel viewModel = algoTradeTempateListsUC.ViewModel;
            viewModel.Init(algoTradeTemplates);

            string strTitle = viewModel.Title as string;
            // The outcome is read afterwards from the list view model's bResultOK, not from a
            // dialog result.
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(algoTradeTempateListsUC, new BriviVik.Common.Interface.FormOptions(strTitle,
                algoTradeTempateListsUC.Size, true, null));

            //如果用户点击了切换模板的OK按钮
            if (viewModel.bResultOK)
            {
                // The chosen template is bound as a copy, and the title is rebuilt with the
                // category name stored by Init. m_AlgoTemplate is left as it was, so a later
                // Cancel restores the snapshot, not this switched template.
                if (viewModel.SelectedAlgoTradeTemplate != null)
                {
                    this.AlgoTradeSetting = new CAlgorithmTradeTemplate(viewModel.SelectedAlgoTradeTemplate);
                    this.FixedTitle = string.Format("{0}-{1}-{2}", "算法交易设置模板", m_CategoryName, AlgoTradeSetting.TemplateName);
                }
            }
        }

        //验证当前算法交易设置面板中给定参数的正确性
        public bool ValidatingInput()
        {
            // Checks run in a fixed order and return at the first failure, so each call shows at
            // most one message. Several ranges apply only while their feature flag is on. For
            // example, with bSingleOrHandicap false, a SingleNum of 0 passes, but HandicapPercent
            // is then checked and must lie in 0..99.
            bool bResult = true;

            if (AlgoTradeSetting.RunMinNum < 0 || AlgoTradeSetting.RunMinNum > int.MaxValue)
            {
                bResult = false;
            }
            if (!bResult)
            {
                this.MessageBoxService.ShowMessage("参数 启动算法交易的最小委托数量 设置有误！", "提示", MessageButton.OK, MessageIcon.Information);
                return bResult;
            }

            // The single-order quantity must be at least 1 and its random range must lie in 0..99,
            // but both are checked only while bSingleOrHandicap is true.
            if ((AlgoTradeSetting.SingleNum < 1 || AlgoTradeSetting.SingleNum > int.MaxValue) && AlgoTradeSetting.bSingleOrHandicap)
            {
                bResult = false;
            }
            if (!bResult)
            {
                this.MessageBoxService.ShowMessage("参数 单笔数量手数 设置有误！", "提示", MessageButton.OK, MessageIcon.Information);
                return bResult;
            }

            if ((AlgoTradeSetting.SingleRange < 0 || AlgoTradeSetting.SingleRange > 99) && AlgoTradeSetting.bSingleOrHandicap)
            {
                bResult = false;
            }
            if (!bResult)
            {
                this.MessageBoxService.ShowMessage("参数 单笔数量手数随机变化率 设置有误！", "提示", MessageButton.OK, MessageIcon.Information);
                return bResult;
            }

            // The opposite branch: the percentage is checked only while bSingleOrHandicap is
            // false.
            if ((AlgoTradeSetting.HandicapPercent < 0 || AlgoTradeSetting.HandicapPercent > 99) && !AlgoTradeSetting.bSingleOrHandicap)
            {
                bResult = false;
            }
            if (!bResult)
            {
                this.MessageBoxService.ShowMessage("参数 盘口数量界定数量百分比 设置有误！", "提示", MessageButton.OK, MessageIcon.Information);
                return bResult;
            }

            // The price offset is checked regardless of any flag: -10 through 10 hops pass, while
            // 11 or -11 fails.
            if (AlgoTradeSetting.OffsetHops < -10 || AlgoTradeSetting.OffsetHops > 10)
            {
                bResult = false;
            }
            if (!bResult)
            {
                this.MessageBoxService.ShowMessage("参数价格偏移跳数 设置有误！", "提示", MessageButton.OK, MessageIcon.Information);
                return bResult;
            }


            // While bChildReOrderWhenHarmful is true, 0 fails and 1 passes; while it is false, any
            // value is accepted.
            if ((AlgoTradeSetting.MinChildReOrderHarmfulHops <= 0 || AlgoTradeSetting.MinChildReOrderHarmfulHops > int.MaxValue) &&
                AlgoTradeSetting.bChildReOrderWhenHarmful)
            {
                bResult = false;
            }
            if (!bResult)
            {
                this.MessageBoxService.ShowMessage("参数子单区间价格相对于委托价向不利偏移跳数要大于0 设置有误！", "提示", MessageButton.OK, MessageIcon.Information);
                return bResult;
            }


            // Zero is allowed here, and only negative values fail; the check applies only while
            // bOrderDependency is true.
            if ((AlgoTradeSetting.MinOrderHandicaps < 0 || AlgoTradeSetting.MinOrderHandicaps > int.MaxValue) && AlgoTradeSetting.bOrderDependency)
            {
                bResult = false;
            }
            if (!bResult)
            {
                this.MessageBoxService.ShowMessage("参数 下单所需最小盘口数量 设置有误！", "提示", MessageButton.OK, MessageIcon.Information);
                return bResult;
            }

            // While bTimeDependency is true, OrderSpan must be positive and OrderSpanRange must
            // lie in 0..99; while it is false, TotalTime is checked instead and must lie in
            // 1..50000.
            if ((AlgoTradeSetting.OrderSpan <= 0 || AlgoTradeSetting.OrderSpan > int.MaxValue) && AlgoTradeSetting.bTimeDependency)
            {
                bResult = false;
            }
            if (!bResult)
            {
                this.MessageBoxService.ShowMessage("参数 委托间隔 设置有误！", "提示", MessageButton.OK, MessageIcon.Information);
                return bResult;
            }

            if ((AlgoTradeSetting.OrderSpanRange < 0 || AlgoTradeSetting.OrderSpanRange > 99) && AlgoTradeSetting.bTimeDependency)
            {
                bResult = false;
            }
            if (!bResult)
            {
                this.MessageBoxService.ShowMessage("参数 委托间隔随机变化率 设置有误！", "提示", MessageButton.OK, MessageIcon.Information);
                return bResult;
            }

            if ((AlgoTradeSetting.TotalTime < 1 || AlgoTradeSetting.TotalTime > 50000) && !AlgoTradeSetting.bTimeDependency)
            {
                bResult = false;
            }
            if (!bResult)
            {
                this.MessageBoxService.ShowMessage("参数 总时间 设置有误！", "提示", MessageButton.OK, MessageIcon.Information);
                return bResult;
            }


            // The harmful and beneficial move thresholds must each be above zero, but only while
            // their own action flag is set.
            if ((AlgoTradeSetting.MinHarmfulHops <= 0 || AlgoTradeSetting.MinHarmfulHops > int.MaxValue) && AlgoTradeSetting.bTakeActionsWhenHarmful)
            {
                bResult = false;
            }
            if (!bResult)
            {
                this.MessageBoxService.ShowMessage("参数 价格朝不利方向移动跳数 设置有误！", "提示", MessageButton.OK, MessageIcon.Information);
                return bResult;
            }


            if ((AlgoTradeSetting.MinBenefitHops <= 0 || AlgoTradeSetting.MinBenefitHops > int.MaxValue) && AlgoTradeSetting.bTakeActionsWhenBenefit)
            {
                bResult = false;
            }
            if (!bResult)
            {
                this.MessageBoxService.ShowMessage("参数 价格朝有利方向移动跳数 设置有误！", "提示", MessageButton.OK, MessageIcon.Information);
                return bResult;
            }
            return bResult;
        }

        /////////////////////////////////////IDocumentContent//////////////////////////////////////
        public IDocumentOwner DocumentOwner { get; set; }

        public void OnClose(System.ComponentModel.CancelEventArgs e)
        {

        }

        public void OnDestroy()
        {

        }

        public object Title
        {
            get { return this.FixedTitle; }
        }
        ///////////////////////////////////////////////////////////////////////////////////////////
    }
}
