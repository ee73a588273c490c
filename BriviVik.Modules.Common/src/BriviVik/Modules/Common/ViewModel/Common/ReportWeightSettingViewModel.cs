/*
 * Backs a dialog that sets report weights for each unit. Initialize wraps each group key and its
 * weight in a ReportWeightSettingInfo row, groups the rows by group name, and keeps a capital
 * callback that later calls reuse. Return rates are each weight divided by a total in which a
 * named group counts only once. Unit and total capital are asked of the callback with a
 * key-to-weight dictionary and a flag. Initialize must run first, since it creates WeightInfo,
 * DtAccountInfos and the callback the other members depend on. Weights can be written to and read
 * back from a three-column CSV file through file dialogs, and any error text is shown in a message
 * box.
 */
using DevExpress.Mvvm;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using LanroVik;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModel.Common;
using CyvaNix.Common;
using torsafen;

namespace BriviVik.Modules.Common.ViewModel.Common
{
    /// <summary>
    /// One grid row: a group key with its weight, its computed return rate and its capital figures,
    /// which raise change notifications for binding.
    /// </summary>
    public class ReportWeightSettingInfo : BindableBase
    {
        private NativeGroupKey m_GroupKey;
        public ReportWeightSettingInfo(NativeGroupKey groupKey, double dValue)
        {
            m_GroupKey = groupKey;
            Weight = dValue;
        }

        public NativeGroupKey GetGroupKey()
        {
            return m_GroupKey;
        }

        /// <summary>
        /// Joins group and unit with an underscore when a group is present, e.g. group "A", unit
        /// "u1" gives "A_u1"; with no group name only "u1" is shown.
        /// </summary>
        public string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(m_GroupKey.group_name))
                {
                    return string.Format("{0}_{1}", m_GroupKey.group_name, m_GroupKey.unit_name);
                }
                return m_GroupKey.unit_name;
            }
        }

        public double Weight
        {
            get { return GetProperty(() => Weight); }
            // Negative values are ignored, so the previous weight stays; a negative value passed
            // to the constructor leaves Weight at its unset value.
            set
            {
                if (value < 0.0)
                {
                    return;
                }
                SetProperty(() => Weight, value);
            }

        }
       
        public double ReturnRate
        {
            get { return GetProperty(() => ReturnRate); }
            set { SetProperty(() => ReturnRate, value); }
        }
        public double MaxCapital
        {
            get { return GetProperty(() => MaxCapital); }
            set { SetProperty(() => MaxCapital, value); }
        }

        /// <summary>
        /// Filled once by Initialize from the callback with weight 1.0 and flag true, and copied
        /// back into MaxCapital by ResetWeights.
        /// </summary>
        public double MaxCapitalDefault { get; set; }

        /// <summary>
        /// Division that yields 0 instead of infinity or NaN when NormalCommon.IsZero reports the
        /// divisor as zero.
        /// </summary>
        public static double GetDivResult(double dLeft, double dRight)
        {
            if (NormalCommon.IsZero(dRight))
            {
                return 0;
            }
            return dLeft / dRight;
        }
        /// <summary>
        /// Single-entry key-to-weight map, the form the capital callback expects when asked about
        /// one unit.
        /// </summary>
        public Dictionary<NativeGroupKey, double> GetDt()
        {
            return new Dictionary<NativeGroupKey, double> { { GetGroupKey(), Weight } };
        }
    }

    /// <summary>
    /// NonShared creation gives each import its own view model, so rows and settings are not shared
    /// between open dialogs.
    /// </summary>
    [Export(typeof(ReportWeightSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ReportWeightSettingViewModel : TBViewModel, IDocumentContent
    {
        #region  成员变量
        private NativeWeighType weightType = NativeWeighType.eStaticWeigh;
        #endregion
        #region  构造函数
        public ReportWeightSettingViewModel()
        {
            ExportCommand = new DelegateCommand(Export_Executed);
        }
        #endregion
        /// <summary>
        /// Builds the rows from the given keys, counts accounts, then computes rates, unit capital
        /// and total capital in that order, so that each step works on freshly built rows.
        /// </summary>
        public void Initialize(Dictionary<NativeGroupKey, double> dtGroupKeyValues, double capital, Func<Dictionary<NativeGroupKey, double>, bool, double> getCapitalFunc)
        {
            ImportExportVisible = (dtGroupKeyValues.Count > 0);
            Title = "报告权重设置";
            DtAccountInfos = new Dictionary<string, List<ReportWeightSettingInfo>>();
            List<ReportWeightSettingInfo> infos = null;
            WeightInfo = new BindingList<ReportWeightSettingInfo> { };
            GetCapitalFunc = getCapitalFunc;
            int count = 0;
            // Reused for each key; cleared so that the callback sees only the current key with
            // weight 1.0.
            Dictionary<NativeGroupKey, double> dtW = new Dictionary<NativeGroupKey, double>();
            foreach (var pair in dtGroupKeyValues)
            {
                var info = new ReportWeightSettingInfo(pair.Key, pair.Value);
                dtW.Clear();
                dtW.Add(pair.Key, 1.0);
                info.MaxCapitalDefault = getCapitalFunc(dtW, true);

                WeightInfo.Add(info);
                // Rows without a group name each count as one account and are not put in
                // DtAccountInfos.
                if (string.IsNullOrEmpty(pair.Key.group_name))
                {
                    ++count;
                    continue;
                }
                if (!DtAccountInfos.TryGetValue(pair.Key.group_name, out infos))
                {
                    DtAccountInfos.Add(pair.Key.group_name, infos = new List<ReportWeightSettingInfo>());
                }
                infos.Add(info);
            }
            // Distinct group names plus ungrouped units, e.g. keys A_u1, A_u2 and u3 give 1 group
            // + 1 = 2 accounts.
            AccountCount = DtAccountInfos.Count + count;
            TotalCapital = capital;
            if(WeightType == NativeWeighType.eNotWeigh)
            {
                ResetWeights();
                return;
            }
            RefershRates();
            RefreshAllUnitCapital();
            CalcTotalCapital(false);
        }

        public void RefreshAllUnitCapital()
        {
            foreach (var info in WeightInfo)
            {
                RefreshUnitCapital(info);
            }
        }
        /// <summary>
        /// Asks the callback for this row alone, with its current weight and flag false.
        /// </summary>
        public void RefreshUnitCapital(ReportWeightSettingInfo info)
        {
            info.MaxCapital = GetCapitalFunc(info.GetDt(), false);
        }

        /// <summary>
        /// Puts every weight back to 1 and every MaxCapital back to the default captured in
        /// Initialize, then recomputes rates and asks for the total with flag true.
        /// </summary>
        public void ResetWeights()
        {
            WeightType = NativeWeighType.eStaticWeigh;
            foreach (var info in WeightInfo)
            {
                info.Weight = 1;
                info.MaxCapital = info.MaxCapitalDefault;
            }
            RefershRates();
            CalcTotalCapital(true);
        }

        /// <summary>
        /// The total adds every ungrouped weight, but only the first row met for each group name,
        /// e.g. u1=1, u2=3 and group A rows 2 and 5 give a total of 1+3+2 = 6, so u2 gets 0.5 and
        /// both A rows use their own weight over 6.
        /// </summary>
        public void RefershRates()
        {
            double dTotal = 0;
            HashSet<string> ss = new HashSet<string>();
            foreach (var info in WeightInfo)
            {
                string strKey = info.GetGroupKey().group_name;
                if (string.IsNullOrEmpty(strKey))
                {
                    dTotal += info.Weight;
                    continue;
                }
                if (!ss.Contains(strKey))
                {
                    ss.Add(strKey);
                    dTotal += info.Weight;
                }
            }
            foreach (var info in WeightInfo)
            {
                info.ReturnRate = ReportWeightSettingInfo.GetDivResult(info.Weight, dTotal);
            }
        }

        #region 属性
        public BindingList<ReportWeightSettingInfo> WeightInfo { get; set; }
        public int AccountCount { get; private set; }
        public Dictionary<string, List<ReportWeightSettingInfo>> DtAccountInfos { get; private set; }
        /// <summary>
        /// Built anew on each read; Add throws on a repeated key, but rows made by Initialize come
        /// from dictionary keys and so are distinct.
        /// </summary>
        public Dictionary<NativeGroupKey, double> WeightDictionary
        {
            get
            {
                var dtK2V = new Dictionary<NativeGroupKey, double>();
                foreach (var info in WeightInfo)
                {
                    dtK2V.Add(info.GetGroupKey(), info.Weight);
                }
                return dtK2V;
            }
        }
        public bool ImportExportVisible { get; private set; }
        public NativeWeighType WeightType
        {
            get { return weightType; }
            // Only eStaticWeigh is accepted; any other value leaves the field unchanged and raises
            // no notification.
            set
            {
                if (value != NativeWeighType.eStaticWeigh)
                {
                    return;
                }
                weightType = value;
                RaisePropertyChanged(() => WeightType);
            }
        }
        public double TotalCapital
        {
            get
            {
                return GetProperty(() => TotalCapital);
            }
            set
            {
                // Negative values and zero are stored as 0.
                SetProperty(() => TotalCapital, (value > 0) ? value : 0);
            }
        }
        public Func<Dictionary<NativeGroupKey, double>, bool, double> GetCapitalFunc { get; set; }
        public void CalcTotalCapital(bool isOrginal)
        {
            if (GetCapitalFunc == null)
            {
                return;
            }
            TotalCapital = GetCapitalFunc(WeightDictionary, isOrginal);
        }
        /// <summary>
        /// Scales every weight by mul and refreshes each unit's capital; rates are not recomputed,
        /// since a common positive factor keeps every ratio, e.g. weights 1 and 3 become 2 and 6,
        /// still 0.25 and 0.75. A negative mul leaves weights unchanged, as the Weight setter
        /// ignores negatives.
        /// </summary>
        public void OnCapitalChanged(double mul)
        {
            if (GetCapitalFunc == null)
            {
                return;
            }
            foreach (var info in WeightInfo)
            {
                info.Weight *= mul;
                RefreshUnitCapital(info);
            }
        }
        #endregion

        #region 导入导出
        public DelegateCommand ExportCommand { get; set; }
        /// <summary>
        /// Returns true only when at least one row's weight was taken from the file; only those
        /// rows get their unit capital refreshed, and any message still appears after a partial
        /// import.
        /// </summary>
        public bool Import_Executed()
        {
            if (WeightInfo.Count < 1)
            {
                return false;
            }
            var dlg = new OpenFileDialog { Multiselect = false };
            dlg.InitialDirectory = DefineHelper.Instance.WeightSettingCsvDirPath;
            dlg.Title = "头寸比例——导入文件";
            dlg.Filter = "csv file|*.csv";//只能选择csv格式文件，如果想通过filter属性实现多种格式文件，可用|间隔开
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            string strFileName = dlg.FileName;
            // Remembers the folder, so the next import or export dialog opens there.
            DefineHelper.Instance.WeightSettingCsvDirPath = System.IO.Path.GetDirectoryName(strFileName);
            HashSet<ReportWeightSettingInfo> hsInfos = new HashSet<ReportWeightSettingInfo>();
            string strErrMsg = ImportWeights(strFileName, hsInfos);
            foreach (var info in hsInfos)
            {
                RefreshUnitCapital(info);
            }
            if (!string.IsNullOrEmpty(strErrMsg))
            {
                MessageBoxService.ShowMessage(strErrMsg, "提示", MessageButton.OK, MessageIcon.Question);
            }
            return (hsInfos.Count > 0);
        }

        private void Export_Executed()
        {
            if (WeightInfo.Count < 1)
            {
                return;
            }
            var dlg = new SaveFileDialog();
            dlg.DefaultExt = "*.csv";
            dlg.FileName = "头寸比例文件";//default file name
            dlg.Filter = "csv file|*.csv"; //只能选择csv格式文件，如果想通过filter属性实现多种格式文件，可用|间隔开
            dlg.InitialDirectory = DefineHelper.Instance.WeightSettingCsvDirPath;
            dlg.Title = "头寸比例——导出文件";

            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            string strFileName = dlg.FileName;
            DefineHelper.Instance.WeightSettingCsvDirPath = System.IO.Path.GetDirectoryName(strFileName);
            string strErrMsg = ExportWeights(strFileName);
            if (!string.IsNullOrEmpty(strErrMsg))
            {
                MessageBoxService.ShowMessage(strErrMsg, "提示", MessageButton.OK, MessageIcon.Question);
            }
        }

        /// <summary>
        /// Fills hsInfos with the rows that were updated and returns an error text, or an empty
        /// string when every line was accepted.
        /// </summary>
        private string ImportWeights(string filePath, HashSet<ReportWeightSettingInfo> hsInfos)
        {
            string strErrMsg = string.Empty;
            bool bPartNotImported = true;
            // The path must end in ".csv" exactly, letter case included.
            if (filePath.EndsWith(".csv"))
            {
                try
                {
                    FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                    var sr = new StreamReader(fileStream, Encoding.Default);
                    //首行比对
                    string tableHead = sr.ReadLine();
                    // The first line must match the header that ExportWeights writes; otherwise no
                    // row is read.
                    if (tableHead == "组名,策略单元,比例")
                    {
                        double dValue = 0;
                        while (!sr.EndOfStream)
                        {
                            string[] strValues = sr.ReadLine().Split(',');
                            // A line is rejected unless it has exactly three fields and a
                            // non-negative number in the third; lines that match no row are
                            // skipped without changing the flag.
                            if (strValues.Length != 3 || !double.TryParse(strValues[2], out dValue) || dValue < 0)
                            {
                                bPartNotImported = false;
                                continue;
                            }
                            // A row matches only when both its group name and its unit name equal
                            // the first two fields.
                            var info2 = WeightInfo.FirstOrDefault(c => string.Compare(c.GetGroupKey().group_name, strValues[0]) == 0
                                && string.Compare(c.GetGroupKey().unit_name, strValues[1]) == 0);
                            if (info2 != null)
                            {
                                // The set holds each row once, even when several lines hit it; the
                                // last of those lines sets the weight.
                                if(!hsInfos.Contains(info2))
                                {
                                    hsInfos.Add(info2);
                                }
                                info2.Weight = dValue;
                            }
                        }
                        // With at least one match, a message is produced only when some line was
                        // rejected; with no match, the import is reported as failed.
                        if (hsInfos.Count > 0)
                        {
                            if (!bPartNotImported)
                            {
                                strErrMsg = "部分头寸比例未能成功导入！请检查!";
                            }
                        }
                        else
                        {
                            strErrMsg = "头寸比例导入失败！请检查!";
                        }
                    }
                    else
                    {
                        strErrMsg = ".csv文件内容不符合规范，导入失败!";
                    }
                    sr.Close();
                    fileStream.Close();
                }
                catch (System.Exception toErr)
                {
                    // Exceptions, for example when the file cannot be opened, are returned as the
                    // message instead of being thrown.
                    strErrMsg = toErr.Message;
                }
            }
            else
            {
                strErrMsg = "暂不支持.csv格式以外的文件，导入失败!";
            }
            return strErrMsg;
        }

        /// <summary>
        /// Writes the header line, then one "group,unit,weight" line per row in grid order, using
        /// "\n" line endings and Encoding.Default, as ImportWeights reads. Returns an exception
        /// message, or an empty string on success.
        /// </summary>
        private string ExportWeights(string strFilePath)
        {
            FileCommon.FileIsExits(strFilePath);
            try
            {
                //写
                StringBuilder FileStr = new StringBuilder(); //写入文件字符串
                // FileMode.Truncate opens an existing file and empties it; it throws when the file
                // does not exist.
                FileStream tableFile = new FileStream(strFilePath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                tableFile.SetLength(0);
                StreamWriter sw = new StreamWriter(tableFile, Encoding.Default);
                FileStr.Remove(0, FileStr.Length);
                //首行

                FileStr.Append("组名,策略单元,比例");
                sw.Write(FileStr);
                sw.Write("\n");
                foreach (var info in WeightInfo)
                {
                    FileStr.Remove(0, FileStr.Length);
                    FileStr.Append(info.GetGroupKey().group_name);
                    FileStr.Append(",");
                    FileStr.Append(info.GetGroupKey().unit_name);
                    FileStr.Append(",");
                    // Appended with the current culture's default number format.
                    FileStr.Append(info.Weight);
                    sw.Write(FileStr);
                    sw.Write("\n");
                }
                sw.Close();
                tableFile.Close();
            }
            catch (Exception toE)
            {
                return toE.Message;
            }
            return string.Empty;
        }

        #endregion

        #region IDocumentContent
        public IDocumentOwner DocumentOwner { get; set; }
        public void OnClose(CancelEventArgs e)
        {
        }
        public void OnDestroy()
        {
        }
        /// <summary>
        /// Set by Initialize to the dialog caption.
        /// </summary>
        public object Title { get; private set; }
        #endregion
    }
}
