/*
 * Backs a settings screen that manages a list of algorithmic-trade template settings, each pairing
 * a template with a ';'-separated list of attached goods codes. Commands bound to the view add,
 * delete, edit, attach goods to, import from CSV and export to CSV the entries in
 * AlgoTradeTemplateSettings. Each add or remove on that list is paired with the same change, keyed
 * by template name, on CAlgorithmTradeHelper.Instance.AllTemplatesSettings, so the two must be
 * changed together. A cap of 50 templates is checked when adding and importing, and a goods code
 * may be attached to only one template. ValidatingAlgoTemplates checks every template through the
 * helper and, after the user confirms, removes the invalid ones.
 */
using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Layout;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LanroVik;
using BriviVik.Base;
using BriviVik.Common;
using BriviVik.Common.Interface;
using CyvaNix.Common;
using ZenleTec.Modules.Interfaces.Sys;
using System.IO;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Trade.Services;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Trade.Views.TradeCenter;

namespace ZenleTec.Modules.Trade.Views
{
    /// <summary>
    /// MEF creates one shared instance of this view model per container, so every importer of
    /// AlgoCenterSettingViewModel gets the same object and sees the same list and selection.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(AlgoCenterSettingViewModel))]
    public class AlgoCenterSettingViewModel : TBViewModel
    {
        [ImportingConstructor]
        public AlgoCenterSettingViewModel()
        {
            this.AlgoCenterSetting = new CAlgoCenterSetting();            
            AddTemplateCommand = new DelegateCommand(AddTemplate_Executed);
            DeleteTemplateCommand = new DelegateCommand(DeleteTemplate_Executed);
            SetTemplateCommand = new DelegateCommand(SetTemplate_Executed);
            SetContractCommand = new DelegateCommand(SetContract_Executed);
            ImportTemplateCommand = new DelegateCommand(ImportTemplate_Executed);
            ExportTemplateCommand = new DelegateCommand(ExportTemplate_Executed);

            // The list is captured once here; if AlgoCenterSetting is later replaced through its
            // setter, this property still refers to the list captured here unless it is set as
            // well. Export's empty check and validation read AlgoCenterSetting's list, while the
            // commands change this one.
            this.AlgoTradeTemplateSettings = this.AlgoCenterSetting.AlgorithmTradeTemplateSettings;
            // Gives the commands a non-null target before the view selects a row; this fresh
            // settings object is not in the list.
            this.SelectedAlgoTradeTemplateSettings = new CAlgorithmTradeTemplateSettings();
        }

        public Action RefreshTradeTemplateAction { get; set; }

        #region 模型属性

        /// <summary>
        /// Source of the template list, the same-instrument mode read by IsCycle and IsTos, and the
        /// default template name that AddTemplate_Executed refuses.
        /// </summary>
        public CAlgoCenterSetting AlgoCenterSetting { get; set; }
        /// <summary>
        /// The grid's rows. Every add or remove here in this class is matched by an add or remove
        /// of the same template name in CAlgorithmTradeHelper.Instance.AllTemplatesSettings;
        /// changing one without the other lets them drift apart.
        /// </summary>
        public BindingList<CAlgorithmTradeTemplateSettings> AlgoTradeTemplateSettings { get; set; }

        /// <summary>
        /// 选中算法交易模板应用
        /// </summary>
        public CAlgorithmTradeTemplateSettings SelectedAlgoTradeTemplateSetting
        {
            // Stored through the base class's GetProperty/SetProperty; the commands in this class
            // read SelectedAlgoTradeTemplateSettings instead of this property.
            get { return GetProperty(() => SelectedAlgoTradeTemplateSetting); }
            set { SetProperty(() => SelectedAlgoTradeTemplateSetting, value); }
        }

         /// <summary>
         /// Recomputed on every read from AlgoCenterSetting.SameinstrumentType; IsTos below works
         /// the same way for the Tos value.
         /// </summary>
         public bool IsCycle
         {
             get { return  AlgoCenterSetting.SameinstrumentType == CAlgoCenterSetting.EAlgoSameinstrumentType.Cycle; }
         }

         public bool IsTos
         {
             get { return AlgoCenterSetting.SameinstrumentType == CAlgoCenterSetting.EAlgoSameinstrumentType.Tos; }
         }

        /// <summary>
        /// Backing field for the row that delete, set-template and set-contract act on; the
        /// constructor seeds it with a detached settings object.
        /// </summary>
        private CAlgorithmTradeTemplateSettings selectedAlgoTradeTemplateSettings;
        /// <summary>
        /// 模板视图中当前所选行的算法交易模板
        /// </summary>
        public CAlgorithmTradeTemplateSettings SelectedAlgoTradeTemplateSettings
        {
            get { return selectedAlgoTradeTemplateSettings; }
            // The notification is raised by its string name, so renaming the property needs this
            // literal renamed too.
            set { selectedAlgoTradeTemplateSettings = value; RaisePropertyChanged("SelectedAlgoTradeTemplateSettings"); }
        }

        #endregion

        #region 命令

        /// <summary>
        /// 增加模板
        /// </summary>
        public DelegateCommand AddTemplateCommand { get; set; }
        /// <summary>
        /// 删除模板
        /// </summary>
        public DelegateCommand DeleteTemplateCommand { get; set; }
        /// <summary>
        /// 设置模板参数
        /// </summary>
        public DelegateCommand SetTemplateCommand { get; set; }
        /// <summary>
        /// 设置品种
        /// </summary>
        public DelegateCommand SetContractCommand { get; set; }
        /// <summary>
        /// 导入模板
        /// </summary>
        public DelegateCommand ImportTemplateCommand { get; set; }
        /// <summary>
        /// 导出模板
        /// </summary>
        public DelegateCommand ExportTemplateCommand { get; set; }

        /// <summary>
        /// 算法交易模板应用模板列表视图选择改变
        /// </summary>
        public DelegateCommand<object> SelectedChangedCommand { get; set; }

        #endregion

        #region 命令实现

        #region 导出

        /// <summary>
        /// Refuses an empty list, otherwise asks for a target path, remembers its folder in
        /// DefineHelper for the next file dialog, and shows either the error text returned by
        /// ExportTemplateInfo or a success message.
        /// </summary>
        private void ExportTemplate_Executed()
        {
            // The count is taken on AlgoCenterSetting's list while ExportTemplateInfo writes
            // AlgoTradeTemplateSettings; the two agree only while they refer to the same list, as
            // set up in the constructor.
            if (AlgoCenterSetting.AlgorithmTradeTemplateSettings.Count < 1)
            {
                MessageBoxService.ShowMessage("算法交易模板应用模板信息为空！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            SaveFileDialog openFileDg = new SaveFileDialog();
            openFileDg.DefaultExt = "*.csv";
            openFileDg.FileName = "算法交易模板应用导出模板信息";
            openFileDg.Filter = "CSV(*.csv)|*.csv";
            openFileDg.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            openFileDg.Title = "算法交易模板应用导出模板信息";
            if (openFileDg.ShowDialog() == DialogResult.OK)
            {
                // The folder is saved before writing, so it is remembered even if the export then
                // fails.
                DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(openFileDg.FileName);
                string strResRseTip = ExportTemplateInfo(openFileDg.FileName);
                if (!string.IsNullOrEmpty(strResRseTip))
                {
                    MessageBoxService.ShowMessage(strResRseTip, "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
                MessageBoxService.ShowMessage("导出成功！", "提示", MessageButton.OK, MessageIcon.Information);
            }
        }

        /// <summary>
        /// Writes one header row and one row per template, 28 comma-separated columns each, in
        /// exactly the order ImportTemplateInfo reads them back by index; adding, removing or
        /// reordering a column here must be matched there and in its 28-field check. Returns an
        /// empty string on success, or the exception message on any failure.
        /// </summary>
        string ExportTemplateInfo(string strFilePath)
        {
            FileCommon.FileIsExits(strFilePath);
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                // FileMode.Truncate opens an existing file and cuts it to zero length; it throws
                // if the file is missing, and that exception comes back as the returned message.
                FileStream fso = new FileStream(strFilePath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                fso.SetLength(0);
                // Encoding.Default depends on the machine's settings; import decodes with the same
                // encoding, so the Chinese header text round-trips between machines that share
                // that setting.
                StreamWriter csvWriter = new StreamWriter(fso, Encoding.Default);
                stringBuilder.Remove(0, stringBuilder.Length);
                // The header text matters: import accepts a file only if its first line starts
                // with the first three header names joined by commas, exactly as written here.
                stringBuilder.Append("模板名");
                stringBuilder.Append(",");
                stringBuilder.Append("应用品种");
                stringBuilder.Append(",");
                stringBuilder.Append("算法交易最小手数");
                stringBuilder.Append(",");
                stringBuilder.Append("单笔手数(true)/盘口数(false)");
                stringBuilder.Append(",");
                stringBuilder.Append("单笔手数");
                stringBuilder.Append(",");
                stringBuilder.Append("单笔手数随机变化率(%)");
                stringBuilder.Append(",");
                stringBuilder.Append("盘口量界定数量百分比(%)");
                stringBuilder.Append(",");
                stringBuilder.Append("价格基准");
                stringBuilder.Append(",");
                stringBuilder.Append("价格偏移跳数");
                stringBuilder.Append(",");
                stringBuilder.Append("是否根据盘口量下单");
                stringBuilder.Append(",");
                stringBuilder.Append("最小盘口量");
                stringBuilder.Append(",");
                stringBuilder.Append("委托间隔(true)/总时间(false)");
                stringBuilder.Append(",");
                stringBuilder.Append("委托间隔");
                stringBuilder.Append(",");
                stringBuilder.Append("委托间隔随机变化率(%)");
                stringBuilder.Append(",");
                stringBuilder.Append("总时间");
                stringBuilder.Append(",");
                stringBuilder.Append("总时间限制");
                stringBuilder.Append(",");
                stringBuilder.Append("当价格朝不利方向采取措施(true)/不采取(false)");
                stringBuilder.Append(",");
                stringBuilder.Append("最小移动跳数(不利方向)");
                stringBuilder.Append(",");
                stringBuilder.Append("当价格朝不利方向停止下单(true)/加速(false)");
                stringBuilder.Append(",");
                stringBuilder.Append("当价格朝有利方向采取措施(true)/不采取(false)");
                stringBuilder.Append(",");
                stringBuilder.Append("最小移动跳数(有利方向)");
                stringBuilder.Append(",");
                stringBuilder.Append("当价格朝有利方向停止下单(true)/加速(false)");
                stringBuilder.Append(",");
                stringBuilder.Append("当价格相对于委托价向不利偏移时重新委托(true)/不重新委托(false)");
                stringBuilder.Append(",");
                stringBuilder.Append("相对于委托价的价格基准");
                stringBuilder.Append(",");
                stringBuilder.Append("相对于委托价向不利偏移跳数");
                stringBuilder.Append(",");
                stringBuilder.Append("是否启动送算法交易");
                stringBuilder.Append(",");
                stringBuilder.Append("自动开平仓");
                stringBuilder.Append(",");
                stringBuilder.Append("盘口量维持Ticks数"); 

                // StreamWriter.Write(object) writes the builder's ToString(); each row ends with a
                // bare \n, which StreamReader.ReadLine treats as a line break on import.
                csvWriter.Write(stringBuilder);
                csvWriter.Write("\n");
                foreach (CAlgorithmTradeTemplateSettings tempSet in AlgoTradeTemplateSettings)
                {
                    stringBuilder.Remove(0, stringBuilder.Length);
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.TemplateName);
                    stringBuilder.Append(",");
                    // AttachedGoods is written as-is, keeping its ';' separators, which do not
                    // clash with the ',' column separator; a null value appends nothing and leaves
                    // the column empty.
                    stringBuilder.Append(tempSet.AttachedGoods);
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.RunMinNum);
                    stringBuilder.Append(",");
                    // Booleans are written with ToString() as True or False, which
                    // Convert.ToBoolean on import parses back without regard to case.
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.bSingleOrHandicap.ToString());
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.SingleNum);
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.SingleRange);
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.HandicapPercent);
                    stringBuilder.Append(",");
                    // Enum values go through Append(object) and are written as their names, which
                    // Enum.Parse on import turns back into the value.
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.OrderPriceType);
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.OffsetHops);
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.bOrderDependency.ToString());
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.MinOrderHandicaps);
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.bTimeDependency.ToString());
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.OrderSpan);
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.OrderSpanRange);
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.TotalTime);
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.eTotalTimeLimit);
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.bTakeActionsWhenHarmful.ToString());
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.MinHarmfulHops);
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.bStopOrAccelerateWhenHarmful.ToString());
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.bTakeActionsWhenBenefit.ToString());
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.MinBenefitHops);
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.bStopOrAccelerateWhenBenefit.ToString());
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.bChildReOrderWhenHarmful.ToString());
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.ChildReOrderPriceType);
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.MinChildReOrderHarmfulHops);
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.bCanAlgoTrade.ToString());
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.bAutoKP.ToString());
                    stringBuilder.Append(",");
                    stringBuilder.Append(tempSet.AlgorithmTradeTemplate.nBidAskTicks);
                    
                    csvWriter.Write(stringBuilder);
                    csvWriter.Write("\n");
                }
                csvWriter.Close();
                fso.Close();
            }
            catch (Exception ex)
            {
                // Any failure, such as a file locked by another program, is returned as text for
                // the caller to show rather than thrown.
                return ex.Message;
            }
            return string.Empty;
        }

        #endregion

        #region 导入

        /// <summary>
        /// Same flow as export: pick one file, remember its folder, then show either the message
        /// ImportTemplateInfo returns or success. An empty message is the only success signal, so
        /// ImportTemplateInfo must leave it empty on every successful path.
        /// </summary>
        void ImportTemplate_Executed()
        {
            OpenFileDialog openFileDg = new OpenFileDialog() { Multiselect = false };
            openFileDg.Title = "算法交易模板应用导入模板信息";
            openFileDg.Filter = "csv file|*.csv";
            openFileDg.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            if (openFileDg.ShowDialog() == DialogResult.OK)
            {
                DefineHelper.Instance.LastWorkSpaceDirPath = System.IO.Path.GetDirectoryName(openFileDg.FileName);
                string strResRseTip = ImportTemplateInfo(openFileDg.FileName);
                if (!String.IsNullOrEmpty(strResRseTip))
                {
                    MessageBoxService.ShowMessage(strResRseTip, "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
                MessageBoxService.ShowMessage("导入成功！", "提示", MessageButton.OK, MessageIcon.Information);
            }
        }        

        /// <summary>
        /// Parses every row into new settings objects first and changes nothing until the whole
        /// file has parsed, so a malformed value in any row aborts with the generic failure message
        /// and leaves the list as it was. It then checks the 50-template cap, asks once whether
        /// same-named templates may be replaced, and applies each template under the
        /// one-template-per-goods rule. Returns an empty string on full success, or a message for
        /// the failure or for templates rejected by goods conflicts.
        /// </summary>
        string ImportTemplateInfo(string strFilePath)
        {
            string strResRseTip = string.Empty;
            // EndsWith here is case-sensitive, so a path ending in .CSV falls to the
            // unsupported-format message.
            if (strFilePath.EndsWith(".csv"))
            {
                try
                {
                    FileStream fso = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);
                    StreamReader csvReader = new StreamReader(fso, Encoding.Default);
                    // An empty file yields a null header, and the StartsWith call then throws into
                    // the catch below, giving the generic failure message.
                    string strHeadInfo = csvReader.ReadLine();
                    ITacticManagerService manager = ServiceLocator.Current.GetInstance<ITacticManagerService>();
                    // Only the first three header names are checked; the remaining columns are
                    // matched by position, not by name.
                    if (strHeadInfo.StartsWith("模板名,应用品种,算法交易最小手数"))
                    {
                        List<CAlgorithmTradeTemplateSettings> tempSettings = new List<CAlgorithmTradeTemplateSettings>();
                        while (!csvReader.EndOfStream)
                        {
                            string[] mTemplateInfos = csvReader.ReadLine().Split(',');
                            // Rows with fewer than 28 fields, blank lines included, are skipped
                            // without a message; fields beyond index 27 are ignored.
                            if (mTemplateInfos.Length < 28)
                            {
                                continue;
                            }

                            // A row with an empty name is dropped, and when a name repeats within
                            // the file only its first row is kept; rows A, B, A give two
                            // templates, A taken from the first row. Names are compared
                            // case-sensitively.
                            if (!String.IsNullOrEmpty(mTemplateInfos[0]) &&
                                tempSettings.FirstOrDefault(c => string.Compare(c.AlgorithmTradeTemplate.TemplateName, mTemplateInfos[0]) == 0) == null)
                            {
                                CAlgorithmTradeTemplateSettings tempSetting = new CAlgorithmTradeTemplateSettings();
                                                                
                                tempSetting.AlgorithmTradeTemplate.TemplateName = mTemplateInfos[0];
                                tempSetting.AttachedGoods = mTemplateInfos[1];
                                // int.Parse, byte.Parse, sbyte.Parse and ushort.Parse throw on
                                // text that is not a number or is out of range, e.g. 300 in the
                                // SingleRange byte column or 200 in the OffsetHops sbyte column;
                                // the catch turns that into the generic failure and the whole file
                                // is rejected.
                                tempSetting.AlgorithmTradeTemplate.RunMinNum = int.Parse(mTemplateInfos[2]);
                                tempSetting.AlgorithmTradeTemplate.bSingleOrHandicap = Convert.ToBoolean(mTemplateInfos[3]);
                                tempSetting.AlgorithmTradeTemplate.SingleNum = int.Parse(mTemplateInfos[4]);
                                tempSetting.AlgorithmTradeTemplate.SingleRange = byte.Parse(mTemplateInfos[5]);
                                tempSetting.AlgorithmTradeTemplate.HandicapPercent = int.Parse(mTemplateInfos[6]);
                                tempSetting.AlgorithmTradeTemplate.OrderPriceType = (EAlgoOrderPriceType)Enum.Parse(typeof(EAlgoOrderPriceType), mTemplateInfos[7]);
                                tempSetting.AlgorithmTradeTemplate.OffsetHops = sbyte.Parse(mTemplateInfos[8]);
                                tempSetting.AlgorithmTradeTemplate.bOrderDependency = Convert.ToBoolean(mTemplateInfos[9]);
                                tempSetting.AlgorithmTradeTemplate.MinOrderHandicaps = int.Parse(mTemplateInfos[10]);
                                tempSetting.AlgorithmTradeTemplate.bTimeDependency = Convert.ToBoolean(mTemplateInfos[11]);
                                tempSetting.AlgorithmTradeTemplate.OrderSpan = int.Parse(mTemplateInfos[12]);
                                tempSetting.AlgorithmTradeTemplate.OrderSpanRange = byte.Parse(mTemplateInfos[13]);
                                tempSetting.AlgorithmTradeTemplate.TotalTime = ushort.Parse(mTemplateInfos[14]);
                                tempSetting.AlgorithmTradeTemplate.eTotalTimeLimit = (ETotalTimeLimit)Enum.Parse(typeof(ETotalTimeLimit), mTemplateInfos[15]);
                                tempSetting.AlgorithmTradeTemplate.bTakeActionsWhenHarmful = Convert.ToBoolean(mTemplateInfos[16]);
                                tempSetting.AlgorithmTradeTemplate.MinHarmfulHops = int.Parse(mTemplateInfos[17]);
                                tempSetting.AlgorithmTradeTemplate.bStopOrAccelerateWhenHarmful = Convert.ToBoolean(mTemplateInfos[18]);
                                tempSetting.AlgorithmTradeTemplate.bTakeActionsWhenBenefit = Convert.ToBoolean(mTemplateInfos[19]);
                                tempSetting.AlgorithmTradeTemplate.MinBenefitHops = int.Parse(mTemplateInfos[20]);
                                tempSetting.AlgorithmTradeTemplate.bStopOrAccelerateWhenBenefit = Convert.ToBoolean(mTemplateInfos[21]);
                                tempSetting.AlgorithmTradeTemplate.bChildReOrderWhenHarmful = Convert.ToBoolean(mTemplateInfos[22]);
                                tempSetting.AlgorithmTradeTemplate.ChildReOrderPriceType = (EAlgoOrderPriceType)Enum.Parse(typeof(EAlgoOrderPriceType), mTemplateInfos[23]);
                                tempSetting.AlgorithmTradeTemplate.MinChildReOrderHarmfulHops = int.Parse(mTemplateInfos[24]);
                                tempSetting.AlgorithmTradeTemplate.bCanAlgoTrade = Convert.ToBoolean(mTemplateInfos[25]);
                                tempSetting.AlgorithmTradeTemplate.bAutoKP = Convert.ToBoolean(mTemplateInfos[26]);
                                tempSetting.AlgorithmTradeTemplate.nBidAskTicks = int.Parse(mTemplateInfos[27]);

                                tempSettings.Add(tempSetting);

                            }
                        }
                        // Sorts the parsed templates by whether a template of the same name is
                        // already listed; only the new names count toward the cap, since
                        // same-named ones replace rather than add.
                        List<CAlgorithmTradeTemplateSettings> sameNameTemplates = new List<CAlgorithmTradeTemplateSettings>();
                        List<CAlgorithmTradeTemplateSettings> nonSameNameTemplates = new List<CAlgorithmTradeTemplateSettings>();
                        foreach (CAlgorithmTradeTemplateSettings template in tempSettings)
                        {
                            if (AlgoTradeTemplateSettings.FirstOrDefault(x => x.AlgorithmTradeTemplate.TemplateName == template.AlgorithmTradeTemplate.TemplateName) != null)
                            {
                                sameNameTemplates.Add(template);
                            }
                            else
                            {
                                nonSameNameTemplates.Add(template);
                            }
                        }
                        // With 45 existing templates, a file of 9 templates of which 3 share
                        // existing names adds 6, and 45 + 6 = 51 > 50, so nothing is imported.
                        if (AlgoTradeTemplateSettings.Count + nonSameNameTemplates.Count > 50)
                        {
                            strResRseTip = "算法交易模板的数目最大为50，导入失败!";
                        }
                        else
                        {
                            // The replace question is asked once for all duplicates; answering No
                            // skips only those, and templates with new names are still added.
                            bool bConfirm = false;
                            if (sameNameTemplates.Count > 0)
                            {
                                if (MessageBoxService.ShowMessage("导入模板与算法应用模板列表存在重复模板，是否替换？", "提示", MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
                                {
                                    bConfirm = true;
                                }
                            }
                            List<string> strError = new List<string>();
                            foreach (var temp in tempSettings)
                            {
                                // Looked up again per template because the list changes inside
                                // this loop.
                                CAlgorithmTradeTemplateSettings raw = AlgoTradeTemplateSettings.FirstOrDefault(x => x.AlgorithmTradeTemplate.TemplateName == temp.AlgorithmTradeTemplate.TemplateName);
                                if (raw == null || bConfirm)
                                {
                                    // An existing default template is not swapped: its parameters
                                    // are copied in place from the imported row, and the imported
                                    // AttachedGoods is dropped without any goods check.
                                    if (raw != null && raw.IsDefault)
                                    {
                                        raw.AlgorithmTradeTemplate.CopyFrom(temp.AlgorithmTradeTemplate, true, true);
                                    }
                                    else
                                    {
                                        // Passing raw as the setting to ignore keeps a replaced
                                        // template's own goods from counting as a conflict.
                                        // Templates already added from this same file are in the
                                        // list, so two imported templates sharing a code clash: X
                                        // with a;b then Y with b;c adds X and rejects Y.
                                        if (CheckSameCategoryUnique(temp.AttachedGoods, raw).Count > 0)
                                        {
                                            strError.Add(temp.AlgorithmTradeTemplate.TemplateName);
                                        }
                                        else
                                        {
                                            // Removing the old entry from both the list and the
                                            // helper's name-keyed map before adding keeps the two
                                            // in step; the replacement goes to the end of the
                                            // list, not to the old position.
                                            if (raw != null)
                                            {
                                                AlgoTradeTemplateSettings.Remove(raw);
                                                CAlgorithmTradeHelper.Instance.AllTemplatesSettings.Remove(temp.AlgorithmTradeTemplate.TemplateName);
                                            }
                                            AlgoTradeTemplateSettings.Add(temp);
                                            CAlgorithmTradeHelper.Instance.AllTemplatesSettings.Add(temp.AlgorithmTradeTemplate.TemplateName, temp);
                                        }
                                    }
                                }
                            }

                            // Rejected names are reported together while the other templates from
                            // the file stay applied, so this message follows a partial import.
                            if (strError.Count>0)
                            {
                                strResRseTip = string.Format("以下模版因品种冲突导入失败:{0}", string.Join(",", strError));
                            }
                        }
                    }
                    else
                    {
                        strResRseTip = ".csv文件内容不符合规范，导入失败!";
                    }
                    csvReader.Close();
                    fso.Close();
                }
                catch
                {
                    // Every exception in parsing or applying ends here with one generic message;
                    // the exception text itself is not shown.
                    strResRseTip = "导入过程中遇到问题，导入失败!";
                }
            }
            else
            {
                strResRseTip = "暂不支持.csv格式以外的文件，导入失败!";
            }

            return strResRseTip;
        }

        #endregion


        /// <summary>
        /// 设置 算法交易模板应用 品种
        /// </summary>
        private void SetContract_Executed()
        {
            // The default template takes no goods, and this check runs before any dialog opens.
            if (SelectedAlgoTradeTemplateSettings.IsDefault)
            {
                MessageBoxService.ShowMessage("默认模板不需要设置关联品种!", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            IAttachCategorySettingService attachCategoryService = ServiceLocator.Current.GetInstance<IAttachCategorySettingService>();

            // Loads the selected template's current goods into the category service and resets the
            // category view model; after the dialog closes, the result is read back from the same
            // service.
            attachCategoryService.SetAttachedCategories(SelectedAlgoTradeTemplateSettings.AttachedGoods, null, string.Empty);

            AttachCategorySettingViewModel vm = ServiceLocator.Current.GetInstance<AttachCategorySettingViewModel>();
            vm.ReSet(true);
            AttachCategorySettingUC uc = new AttachCategorySettingUC();
            FormOptions op = new FormOptions("关联品种设置")
            {
                Owner = null,
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
                StartPosition = FormStartPosition.CenterScreen
            };
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, op);
            // If the service reports that the dialog did not succeed, the template keeps its old
            // goods.
            if (!attachCategoryService.GetAttachCategorySuccess())
            { return; }
            // The selected template is passed as the one to ignore, so keeping a code it already
            // has is not a conflict; a code held by another template fails the whole selection and
            // none of it is applied.
            List<string> strError = CheckSameCategoryUnique(attachCategoryService.GetAttachedCategories(), SelectedAlgoTradeTemplateSettings);
            if (strError.Count > 0)
            {
                MessageBoxService.ShowMessage(string.Format("品种设置失败，品种{0}只能关联一个模板！", string.Join(",", strError)), "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            else
            {
                SelectedAlgoTradeTemplateSettings.AttachedGoods = attachCategoryService.GetAttachedCategories();
            }
        }
        /// <summary>
        /// 检查AttchedGoods列表的唯一性（算法交易模板应用 品种设置时，限制一个品种一个模板）
        /// </summary>
        private List<string> CheckSameCategoryUnique(string attchedGoods, CAlgorithmTradeTemplateSettings ignoreSetting)
        {
            // Splits the proposed goods on ';' and returns each code already present in another
            // template's goods, listed once. Proposing a;b when another template holds b;c returns
            // [b]; a null or empty proposal returns an empty list.
            List<string> newCategoriesHaveSame = new List<string>();
            if (!string.IsNullOrEmpty(attchedGoods))
            { newCategoriesHaveSame.AddRange(attchedGoods.Split(';')); }
            // Templates with null goods have nothing to clash with and are skipped; the ignored
            // template is matched by name, not by reference.
            var otherSettings = AlgoTradeTemplateSettings.Where(x => x.AttachedGoods != null);
            if (ignoreSetting != null)
            {
                otherSettings = otherSettings.Where(x => x.AlgorithmTradeTemplate.TemplateName != ignoreSetting.AlgorithmTradeTemplate.TemplateName);
            }
            List<string> strError = new List<string>();
            foreach (var settings in otherSettings)
            {
                List<string> existCategories = new List<string>(settings.AttachedGoods.Split(';'));
                foreach (string category in newCategoriesHaveSame)
                {
                    // Comparison is case-sensitive; the first condition stops a code from being
                    // reported twice when several templates hold it.
                    if (!strError.Exists(c => string.Compare(c, category) == 0)
                        && existCategories.Exists(c => string.Compare(c, category) == 0))
                    {
                        strError.Add(category);
                    }
                }

            }
            return strError;
        }

        /// <summary>
        /// 设置模板参数
        /// </summary>
        private void SetTemplate_Executed()
        {
            // Edits the selected template in a modal options dialog that is given both the
            // template and the whole list. On OK the selected entry's template is replaced by
            // optionsVM.AlgoTradeSetting; on cancel or close nothing changes. Entries added by
            // this class are the same settings objects in the helper's map, so the replacement
            // shows there too.
            AlgorithmTradeOptionsUC ucAlgorithmTradeOptions = new AlgorithmTradeOptionsUC();
            AlgorithmTradeOptionsViewModel optionsVM = ucAlgorithmTradeOptions.ViewModel;

            optionsVM.Init(SelectedAlgoTradeTemplateSettings.AlgorithmTradeTemplate,AlgoTradeTemplateSettings);
            
            FormOptions op = new FormOptions(optionsVM.FixedTitle)
            {
                Owner = null,
                FormSize = ucAlgorithmTradeOptions.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
                StartPosition = FormStartPosition.CenterScreen
            };
            DialogResult dr = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucAlgorithmTradeOptions, op);
            if (dr != DialogResult.OK)
            { return; }

            SelectedAlgoTradeTemplateSettings.AlgorithmTradeTemplate = optionsVM.AlgoTradeSetting;
        }

        /// <summary>
        /// 删除模板
        /// </summary>
        private void DeleteTemplate_Executed()
        {
            // The default template cannot be deleted. The name is read before removal because the
            // helper's map is keyed by name.
            if (SelectedAlgoTradeTemplateSettings.IsDefault)
            {
                MessageBoxService.ShowMessage("请选择操作的算法交易模板应用(默认模板不可删除)!", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            string strTemplateName = SelectedAlgoTradeTemplateSettings.AlgorithmTradeTemplate.TemplateName;
            AlgoTradeTemplateSettings.Remove(SelectedAlgoTradeTemplateSettings);
            CAlgorithmTradeHelper.Instance.AllTemplatesSettings.Remove(strTemplateName);
        }

        /// <summary>
        /// 增加模板
        /// </summary>
        private void AddTemplate_Executed()
        {
            // Asks for a name in a modal dialog, then in order rejects a blank name, rejects the
            // default template's name, handles a name the helper already knows, checks the
            // 50-template cap, and finally adds a fresh settings object under that name to both
            // the list and the helper's map.
            AddAlgoTradeTemplateUC ucNewPageTemplate = new AddAlgoTradeTemplateUC();
            AddAlgoTradeTemplateViewModel newPageTemplateVM = ucNewPageTemplate.ViewModel;

            FormOptions op = new FormOptions("新建模板")
            {
                Owner = null,
                FormSize = ucNewPageTemplate.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };
            DialogResult dr = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucNewPageTemplate, op);
            if (dr == DialogResult.OK)
            {
                if (string.IsNullOrWhiteSpace(newPageTemplateVM.TemplateName))
                {
                    MessageBoxService.ShowMessage("模板名称不能为空, 请重新输入!", "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
                if (string.Compare(newPageTemplateVM.TemplateName, AlgoCenterSetting.DefaultTemplateName) == 0)
                {
                    MessageBoxService.ShowMessage(string.Format("模板名称不能为[{0}], 请重新输入!", AlgoCenterSetting.DefaultTemplateName), "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
                // When the name is taken and the user agrees to replace, the existing entry keeps
                // its parameters and only its AttachedGoods is cleared; no entry is added and the
                // cap is not checked. Answering No changes nothing.
                if (!CAlgorithmTradeHelper.Instance.IsUniqueTemplateName(newPageTemplateVM.TemplateName))
                {
                    if (MessageBoxService.ShowMessage(string.Format("模板名称:{0}已存在，是否替换？", newPageTemplateVM.TemplateName), "算法交易模板管理", MessageButton.YesNo, MessageIcon.Question) == MessageResult.No)
                    {
                        return;
                    }
                    CAlgorithmTradeHelper.Instance.AllTemplatesSettings[newPageTemplateVM.TemplateName].AlgorithmTradeTemplate.TemplateName = newPageTemplateVM.TemplateName;
                    CAlgorithmTradeHelper.Instance.AllTemplatesSettings[newPageTemplateVM.TemplateName].AttachedGoods = null;
                    return;
                }
                // With 50 templates the add is refused; with 49 it goes through and the list
                // reaches 50.
                if (AlgoTradeTemplateSettings.Count >= 50)
                {
                    MessageBoxService.ShowMessage("算法交易模板的数目最大为50!", "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
                // The new template starts with whatever parameters
                // CAlgorithmTradeTemplateSettings' constructor gives it; only the name is set
                // here.
                CAlgorithmTradeTemplateSettings tempSetting = new CAlgorithmTradeTemplateSettings();
                tempSetting.AlgorithmTradeTemplate.TemplateName = newPageTemplateVM.TemplateName;
                AlgoTradeTemplateSettings.Add(tempSetting);
                CAlgorithmTradeHelper.Instance.AllTemplatesSettings.Add(newPageTemplateVM.TemplateName, tempSetting);
            }
        }


        #endregion

        /// <summary>
        /// 保存界面校验无效的模板
        /// </summary>
        public bool ValidatingAlgoTemplates()
        {
            // Returns true when every template passes the helper's check or when the user agrees
            // to delete the invalid ones, and false when the user cancels, in which case nothing
            // is removed.
            bool bRes = true;
            // Names are collected first and removal happens afterwards, because removing from the
            // list while foreach enumerates it would break the enumeration.
            List<string> unValidatingTemplateNames = new List<string>();
            foreach (var tempSetting in AlgoCenterSetting.AlgorithmTradeTemplateSettings)
            {
                if(!CAlgorithmTradeHelper.Instance.ValidatingAlgoTemplate(tempSetting.AlgorithmTradeTemplate))
                {
                    unValidatingTemplateNames.Add(tempSetting.AlgorithmTradeTemplate.TemplateName);
                }
            }
            if (unValidatingTemplateNames.Count > 0)
            {
                if (MessageBoxService.ShowMessage(string.Format("算法交易模板:{0}为无效模板，点击确定将删除无效模板，您要继续么？", string.Join(";", unValidatingTemplateNames)), "确认关闭", MessageButton.OKCancel, MessageIcon.Question) == MessageResult.OK) 
                {//确认
                    foreach (string tempName in unValidatingTemplateNames)
                    { 
                        // Removes the first entry with each invalid name from both the list and
                        // the helper's name-keyed map.
                        var templates = AlgoTradeTemplateSettings.Where(x=>x.AlgorithmTradeTemplate.TemplateName == tempName);
                        if (templates.Count() >= 1)
                        {
                            var template = templates.First();
                            AlgoTradeTemplateSettings.Remove(template);
                            CAlgorithmTradeHelper.Instance.AllTemplatesSettings.Remove(tempName);
                        }
                    }
                    return bRes = true;
                }
                else //cancel
                {
                    return bRes = false;
                }
            }
            return bRes;
        }

    }
}
