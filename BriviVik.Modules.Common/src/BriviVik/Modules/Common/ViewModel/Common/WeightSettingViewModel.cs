/*
 * Holds a table of weights keyed by group and unit for editing, and moves it to and from a CSV
 * file whose header is 组名,策略单元,比例. Initialize turns a dictionary into the bindable WeightInfo
 * list, edits happen on those rows, and WeightDictionary builds a dictionary back from them;
 * Initialize must run before import, export or WeightDictionary, since WeightInfo is null until
 * then. Import and export each show a file dialog, store its folder in
 * DefineHelper.Instance.WeightSettingCsvDirPath for the next dialog, and report problems through a
 * message box. The same file also holds small rename and rate view models whose properties notify
 * through GetProperty and SetProperty.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;

using LanroVik;
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using torsafen;
using BriviVik.Common;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Interfaces;
using CyvaNix.Common;
using System.Windows.Forms;

namespace BriviVik.Modules.Common.ViewModel.Common
{
    /// <summary>
    /// MEF export with NonShared policy, so each import gets its own instance and its own weight
    /// list.
    /// </summary>
    [Export(typeof(WeightSettingViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class WeightSettingViewModel : TBViewModel, IDocumentContent
    {
        #region 属性集合

        #region 统计类型

        private NativeWeighType weightType = NativeWeighType.eNotWeigh;

        #endregion

        #endregion

        #region 构造

        /// <summary>
        /// Only the export command is created here; import is exposed as a method that returns
        /// whether any weight changed.
        /// </summary>
        public WeightSettingViewModel()
        {
            ExportCommand = new DelegateCommand(Export_Executed);
        }

        #endregion

        /// <summary>
        /// Replaces WeightInfo with one row per dictionary entry, in the dictionary's enumeration
        /// order. Import and export are marked visible only when at least one entry is given; a
        /// null dictionary throws at the Count check.
        /// </summary>
        public void Initialize(Dictionary<NativeGroupKey, double> dtGroupKeyValues)
        {
            ImportExportVisible = dtGroupKeyValues.Count > 0;
            Title = "策略权重设置";

            WeightInfo = new BindingList<WeightSettingInfo>();
            foreach (var pair in dtGroupKeyValues)
            {
                WeightInfo.Add(new WeightSettingInfo(pair.Key, pair.Value));
            }
        }

        public BindingList<WeightSettingInfo> WeightInfo { get; set; }
        /// <summary>
        /// Builds a new dictionary from the current rows on every read, so edits made in WeightInfo
        /// show up here; if two rows give equal group keys, Dictionary.Add throws.
        /// </summary>
        public Dictionary<NativeGroupKey, double> WeightDictionary
        {
            get
            {
                Dictionary<NativeGroupKey, double> ret = new Dictionary<NativeGroupKey, double>();
                foreach (var item in WeightInfo)
                {
                    ret.Add(item.GetGroupKey(), item.Weight);
                }
                return ret;
            }
        }

        /// <summary>
        /// 导入导出
        /// </summary>
        public bool ImportExportVisible { get; private set; }

        /// <summary>
        /// 统计类型
        /// </summary>
        public NativeWeighType WeightType
        {
            get { return weightType; }
            set
            {
                // Only eNotWeigh is stored; any other value is ignored without a change
                // notification, so the property keeps the value eNotWeigh.
                if (value != NativeWeighType.eNotWeigh)
                    return;

                weightType = value;
                RaisePropertyChanged(() => WeightType);
            }
        }

        public DelegateCommand ExportCommand { get; set; }
        /// <summary>
        /// Returns true only when at least one CSV row matched a row and set its weight; an empty
        /// list, a cancelled dialog or a file with no matches returns false.
        /// </summary>
        public bool Import_Executed()
        {
            if (WeightInfo.Count < 1)
                return false;

            OpenFileDialog fileDlg = new OpenFileDialog();
            fileDlg.Multiselect = false;
            fileDlg.Title = "头寸比例——导入文件";
            fileDlg.Filter = "csv file|*.csv";
            fileDlg.InitialDirectory = DefineHelper.Instance.WeightSettingCsvDirPath;
            if (fileDlg.ShowDialog() != DialogResult.OK)
                return false;

            string filePath = fileDlg.FileName;
            // Storing the chosen folder makes the next import or export dialog open there.
            DefineHelper.Instance.WeightSettingCsvDirPath = Path.GetDirectoryName(filePath);
            bool bRet = false;
            string strError = ImportWeights(filePath, out bRet);
            if (!string.IsNullOrEmpty(strError))
            {
                // A partial import still returns true after this warning is shown.
                MessageBoxService.ShowMessage(strError, "提示", MessageButton.OK, MessageIcon.Information);
            }

            return bRet;
        }
        /// <summary>
        /// Bound through ExportCommand; does nothing when there are no rows or the dialog is
        /// cancelled.
        /// </summary>
        private void Export_Executed()
        {
            if (WeightInfo.Count < 1)
                return;
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.DefaultExt = "*.csv";
            saveFileDlg.FileName = "头寸比例文件";
            saveFileDlg.Filter = "csv file|*.csv";
            saveFileDlg.InitialDirectory = DefineHelper.Instance.WeightSettingCsvDirPath;
            saveFileDlg.Title = "头寸比例——导出文件";

            if (saveFileDlg.ShowDialog() != DialogResult.OK)
                return;

            string filePath = saveFileDlg.FileName;
            DefineHelper.Instance.WeightSettingCsvDirPath = Path.GetDirectoryName(filePath);
            string strError = ExportWeights(filePath);
            if (!string.IsNullOrEmpty(strError))
            {
                MessageBoxService.ShowMessage(strError, "提示", MessageButton.OK, MessageIcon.Information);
            }
        }
        /// <summary>
        /// Returns an empty string on full success, otherwise the message to show; bHaveSuccess
        /// tells whether any weight was applied, so a partial import yields both a message and
        /// true. The extension check is case-sensitive, so a name ending in .CSV is rejected.
        /// </summary>
        private string ImportWeights(string filePath, out bool bHaveSuccess)
        {
            string strError = string.Empty;
            bool bOk = true;
            bHaveSuccess = false;
            if (filePath.EndsWith(".csv"))
            {
                FileStream fs = null;
                StreamReader r = null;
                try
                {
                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                // Reads with the same Encoding.Default that ExportWeights writes with, so an
                // exported header reads back unchanged.
                r = new StreamReader(fs, Encoding.Default);

                string line = r.ReadLine();
                // The first line must equal the header exactly; otherwise no row is read.
                if (line == "组名,策略单元,比例")
                {
                    double dbWeight = 0.0;
                    while (!r.EndOfStream)
                    {
                        string[] infos = r.ReadLine().Split(',');
                        // A row is skipped and counted as a partial failure when it lacks exactly
                        // three fields, its third field is not a number, or the weight is
                        // negative: "A,U1,-0.5" and "A,U1,abc" are skipped, "A,U1,0.5" passes. A
                        // comma inside a name also gives more than three fields.
                        if (infos.Length != 3 || !double.TryParse(infos[2], out dbWeight) || dbWeight < 0)
                        {
                            bOk = false;
                            continue;
                        }
                        // Matches on both group_name and unit_name with a case-sensitive compare;
                        // a row naming a pair not in the list is ignored without counting as a
                        // failure, and when several rows name the same pair the last one wins.
                        var item = WeightInfo.FirstOrDefault(c => string.Compare(c.GetGroupKey().group_name, infos[0]) == 0 && string.Compare(c.GetGroupKey().unit_name, infos[1]) == 0);
                        if (item != null)
                        {
                            bHaveSuccess = true;
                            item.Weight = dbWeight;
                        }
                    }

                    // No applied row means total failure even if every line was well formed;
                    // otherwise any skipped row gives the partial message.
                    if (!bHaveSuccess)
                        strError = "头寸比例导入失败！请检查!";
                    else if (!bOk)
                    {
                        strError = "部分头寸比例未能成功导入！请检查!";
                    }                    
                }
                else
                    strError = ".csv文件内容不符合规范，导入失败!";

                }
                catch (System.Exception ex)
                {
                    strError = "读取.csv文件失败，导入失败!" + ex.Message;
                }
                finally
                {
                    // Closing the reader also closes its stream, so the stream is closed directly
                    // only when the reader was never created.
                    if (r != null)
                        r.Close();
                    else if (fs != null)
                        fs.Close();
                }
            }
            else
            {
                strError = "暂不支持.csv格式以外的文件，导入失败!";
            }

            return strError;
        }
        /// <summary>
        /// Writes the header and then one line per row as group name, unit name and weight
        /// separated by commas, each ending in \n, and returns an empty string or the failure text.
        /// </summary>
        private string ExportWeights(string strFilePath)
        {
            try
            {
                FileCommon.FileIsExits(strFilePath);
                StringBuilder sbLine = new StringBuilder();
                // Truncate opens an existing file and empties it; if no file is there at this
                // point the constructor throws and the catch returns the failure text.
                FileStream fs = new FileStream(strFilePath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                fs.SetLength(0);
                StreamWriter sw = new StreamWriter(fs, Encoding.Default);
                sbLine.Remove(0, sbLine.Length);
                sbLine.Append("组名,策略单元,比例");
                sw.Write(sbLine);
                sw.Write("\n");
                foreach (var item in WeightInfo)
                {
                    sbLine.Remove(0, sbLine.Length);
                    sbLine.Append(item.GetGroupKey().group_name);
                    sbLine.Append(",");
                    sbLine.Append(item.GetGroupKey().unit_name);
                    sbLine.Append(",");
                    // The weight is appended with the default double formatting of the current
                    // culture.
                    sbLine.Append(item.Weight);
                    sw.Write(sbLine);
                    sw.Write("\n");
                }
                sw.Close();
                fs.Close();
            }
            catch (System.Exception ex)
            {
                return "头寸比例导出失败!" + ex.Message;
            }

            // Returns empty when writing succeeded, so the caller shows no error for export.
            return string.Empty;
        }

        public IDocumentOwner DocumentOwner { get; set; }
        /// <summary>
        /// Closing is never cancelled and nothing is torn down, because both IDocumentContent hooks
        /// are empty.
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {
        }
        public void OnDestroy()
        {
        }

        /// <summary>
        /// Set once in Initialize to the fixed dialog title.
        /// </summary>
        public object Title { get; private set; }
    }
    /// <summary>
    /// 批量修改账户比例ViewModel
    /// </summary>
    public class ChangeAccountRateViewModel : DocumentModuleViewModel
    {
        public ChangeAccountRateViewModel() : base()
        {
        }
        /// <summary>
        /// Goes through the Rate setter, so a negative rate is dropped here as well.
        /// </summary>
        public void Init(double rate)
        {
            Rate = rate;
        }
        /// <summary>
        /// 账户比例
        /// </summary>
        public double Rate
        {
            get { return GetProperty(() => Rate); }
            set {
                // Negative values are ignored without a notification, leaving the previous Rate in
                // place.
                if(value<0) return;
                SetProperty(() => Rate, value); }
        }
    }
    /// <summary>
    /// 批量更名提示框
    /// </summary>
    public class UnitRenameViewModel : DocumentModuleViewModel
    {
        public UnitRenameViewModel() : base()
        {

        }
        /// <summary>
        /// 是否单个改名控件
        /// </summary>
        public bool SingleVisible
        {
            get { return GetProperty(() => SingleVisible); }
            set { SetProperty(() => SingleVisible, value); }
        }
        /// <summary>
        /// 原名
        /// </summary>
        public string OldName
        {
            get { return GetProperty(() => OldName); }
            set { SetProperty(() => OldName, value); }
        }
        /// <summary>
        /// 新名
        /// </summary>
        public string Name
        {
            get { return GetProperty(() => Name); }
            set { SetProperty(() => Name, value); }
        }
        /// <summary>
        /// 命名操作标记
        /// </summary>
        public ZenleTec.Modules.Entities.TradeUnit.EUnitRenameFlag UnitRenameFlag
        {
            get { return GetProperty(() => UnitRenameFlag); }
            set { SetProperty(() => UnitRenameFlag, value); }
        }
        /// <summary>
        /// 替换旧值
        /// </summary>
        public string ReplaceSrc
        {
            get { return GetProperty(() => ReplaceSrc); }
            set { SetProperty(() => ReplaceSrc, value); }
        }
        /// <summary>
        /// 新值
        /// </summary>
        public string ReplaceDest
        {
            get { return GetProperty(() => ReplaceDest); }
            set { SetProperty(() => ReplaceDest, value); }
        }
        /// <summary>
        /// 确认命令
        /// </summary>
        public DelegateCommand<CancelEventArgs> OKCommand { get; set; }

    }
    /// <summary>
    /// 批量修正名称ViewModel
    /// </summary>
    public class UnitsRenameFixViewModel : DocumentModuleViewModel
    {
        public UnitsRenameFixViewModel()
            : base()
        {
            // New instances start with the Custom rename flag.
            UnitRenameFlag = ZenleTec.Modules.Entities.TradeUnit.EUnitRenameFlag.Custom;
        }
        /// <summary>
        /// 修正字符串
        /// </summary>
        public string FixStr
        {
            get { return GetProperty(() => FixStr); }
            set { SetProperty(() => FixStr, value); }
        }
        /// <summary>
        /// 命名操作标记
        /// </summary>
        public ZenleTec.Modules.Entities.TradeUnit.EUnitRenameFlag UnitRenameFlag
        {
            get { return GetProperty(() => UnitRenameFlag); }
            set { SetProperty(() => UnitRenameFlag, value); }
        }
        /// <summary>
        /// 替换旧值
        /// </summary>
        public string ReplaceSrc
        {
            get { return GetProperty(() => ReplaceSrc); }
            set { SetProperty(() => ReplaceSrc, value); }
        }
        /// <summary>
        /// 新值
        /// </summary>
        public string ReplaceDest
        {
            get { return GetProperty(() => ReplaceDest); }
            set { SetProperty(() => ReplaceDest, value); }
        }
        /// <summary>
        /// 确认命令
        /// </summary>
        public DelegateCommand<CancelEventArgs> OKCommand { get; set; }

    }
}
