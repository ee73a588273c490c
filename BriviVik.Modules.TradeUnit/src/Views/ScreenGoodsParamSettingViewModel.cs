/*
 * Backs an editor for one tactic's parameter list. Init fills the bindable Parameters collection
 * from the given parameters with every item selected, and SetAllSelect and CheckAllSelect keep the
 * select-all flag and each item's IsSelected in step. Import and Export move only the selected
 * items to and from CSV files. Export writes a six-column file. Import first reads that six-column
 * layout and, if that read returns a message, re-reads the same file as five columns without the
 * option column. Both remember the chosen folder in DefineHelper.Instance.LastWorkSpaceDirPath.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanroVik;
using ZenleTec.Modules.Entities.Tactic;
using System.IO;
using System.Windows.Forms;
using System;
using System.Linq;
using System.Text;
using BriviVik.Common;
using CyvaNix.Common;
using torsafen;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 策略雷达设置策略参数viewModel
    /// </summary>
    [Export(typeof(ScreenGoodsParamSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ScreenGoodsParamSettingViewModel : TBViewModel
    {
        [ImportingConstructor]
        public ScreenGoodsParamSettingViewModel()
        {
            // Created once here; Init clears and refills it rather than replacing it, so views
            // bound to the collection stay attached.
            Parameters = new ObservableCollection<CTacticsParameter>();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="tacticCode"></param>
        /// <param name="lsParams"></param>
        public void Init(string tacticCode, List<CTacticsParameter> lsParams)
        {
            // TacticCode must be set before Import or Export: export writes it into the first
            // column, and import skips every row whose first column differs from it.
            this.TacticCode = tacticCode;
            Parameters.Clear();
            foreach (var item in lsParams)
            {
                // Parameters holds new objects built from each input item, so selection changes
                // and imported values land on these objects rather than on the lsParams entries.
                var newItem = new CTacticsParameter(item);
                newItem.IsSelected = true; //默认都是选中的
                Parameters.Add(newItem);
            }
            // Matches what CheckAllSelect would return, since every item is selected; an empty
            // lsParams also gives true.
            AllSelect = true;
        }

        public void ResetNumricParams()
        {
            foreach (var item in Parameters)
            {
                // Rewrites each Value through GetValueWithDataType using that item's own DataType,
                // whether or not the item is selected.
                item.Value = COptimizeParameter.GetValueWithDataType(item.Value, item.DataType);
            }
        }

        public string TacticCode { get; set; }

        /// <summary>
        /// 策略参数集合（可绑定）
        /// </summary>
        public ObservableCollection<CTacticsParameter> Parameters { get; private set; }
        /// <summary>
        /// 全选标志（可绑定）
        /// </summary>
        public bool AllSelect
        {
            // Setting AllSelect alone leaves the items' IsSelected untouched; SetAllSelect changes
            // both.
            get { return GetProperty(() => AllSelect); }
            set { SetProperty(() => AllSelect, value); }
        }

        /// <summary>
        /// 设置集合项选择状态
        /// </summary>
        /// <param name="isSelect"></param>
        public void SetAllSelect(bool isSelect)
        {
            this.AllSelect = isSelect;
            SetItemsSelectState(isSelect);
        }

        /// <summary>
        /// 检查是否所有集合项都已选择
        /// </summary>
        /// <returns></returns>
        public bool CheckAllSelect()
        {
            // Returns true for an empty collection, because the loop never runs.
            bool isAll = true;
            foreach (var item in Parameters.ToList())
            {
                if (!item.IsSelected)
                {
                    isAll = false;
                    break;
                }
            }

            return isAll;
        }

        private void SetItemsSelectState(bool isSelect)
        {
            // Only items whose state differs are written, so items already in the target state get
            // no setter call.
            foreach (var item in Parameters.ToList())
            {
                if (item.IsSelected != isSelect)
                {
                    item.IsSelected = isSelect;
                }
            }
        }

        //导入导出
        #region Import Export Func

        private List<CTacticsParameter> GetSelectedTacticParams()
        {
            // Import and Export work only on this filtered list; unselected parameters are neither
            // written nor changed.
            return Parameters.Where(c => c.IsSelected).ToList();
        }

        /// <summary>
        /// 导入参数
        /// </summary>
        public void Import()
        {
            var lstSelectedTacticParams = GetSelectedTacticParams();
            if (lstSelectedTacticParams.Count < 1)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, "请勾选需要导入的参数！");
                return;
            }

            OpenFileDialog ofd = new OpenFileDialog { Multiselect = false };
            ofd.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            ofd.Title = "导入模式生成参数";
            ofd.Filter = "csv file|*.csv";
            // Cancelling returns before the remembered folder is updated.
            if (ofd.ShowDialog() != DialogResult.OK) return;
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(ofd.FileName);
            HashSet<string> successHs;
            // The six-column layout is tried first; an empty message means it was read.
            string msg = ReadTacticImport(ofd.FileName, lstSelectedTacticParams, out successHs);

            if (!string.IsNullOrEmpty(msg))
            {
                // On any message from the six-column read, the same file is re-read as five
                // columns and only this second message can be shown. Values the first attempt
                // assigned before it failed are kept.
                msg = ReadTacticImportParam(ofd.FileName, lstSelectedTacticParams, out successHs);

                if (!string.IsNullOrEmpty(msg))
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, msg);
                    return;
                }
                // successHs only ever holds TacticCode, so it is empty exactly when no row
                // assigned a value.
                if (successHs.IsEmpty())
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt,
                        "当前公式列表中，没有符合匹配原则:公式,名称,说明,类型,值的参数！");
                else
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt,
                        "符合匹配原则:公式,名称,说明,类型,值的参数导入成功！");
            }
            else
            {
                if (successHs.IsEmpty())
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt,
                        "当前公式列表中，没有符合匹配原则:公式,名称,说明,类型,值,选项的参数！");
                else
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt,
                        "符合匹配原则:公式,名称,说明,类型,值,选项的参数导入成功！");
            }
        }

        /// <summary>
        /// 导出参数
        /// </summary>
        public void Export()
        {
            var lstSelectedTacticParams = GetSelectedTacticParams();
            if (lstSelectedTacticParams.Count < 1)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, "请勾选需要导出的参数！");
                return;
            }

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            sfd.DefaultExt = "*.csv";
            sfd.FileName = "导出模式生成参数";
            sfd.Filter = "CSV(*.csv)|*.csv";
            sfd.Title = "导出公式参数";
            // Cancelling leaves both the file and the remembered folder untouched.
            if (sfd.ShowDialog() != DialogResult.OK) return;
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(sfd.FileName);
            ExportTacticParams(sfd.FileName, lstSelectedTacticParams);
            // There is no try/catch around the write, so a write failure throws past this prompt
            // and it shows only after ExportTacticParams completes.
            ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "导出成功！");
        }

        /// <summary>
        /// 导出公式参数
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="exportedParamList"></param>
        private void ExportTacticParams(string fileName, List<CTacticsParameter> exportedParamList)
        {
            // FileMode.Truncate below throws when the file does not exist, so opening the stream
            // relies on the file being present after this call.
            FileCommon.FileIsExits(fileName);
            using (FileStream fs = new FileStream(fileName, FileMode.Truncate, FileAccess.Write, FileShare.Read))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                {
                    // The header must equal the text ReadTacticImport passes to
                    // CsvHelper.ReadCsvFile, or re-importing an exported file fails that read.
                    sw.WriteLine("公式,名称,说明,类型,值,选项");
                    foreach (var item in exportedParamList)
                    {
                        // Example: TacticCode T1, Name N, Desc d, DataTypeDesc int, Value 5 and
                        // MotifyFlag X give T1,N,"d",int,"5",X. Only Desc and Value are quoted.
                        // The flag is written by its enum name, which Enum.TryParse reads back on
                        // import.
                        sw.WriteLine($"{TacticCode},{item.Name},\"{item.Desc}\",{item.DataTypeDesc},\"{item.Value}\",{item.MotifyFlag}");
                    }
                }
            }
        }

        /// <summary>
        /// 读取公式参数（未导入选项）
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <returns></returns>
        private string ReadTacticImportParam(string strFilePath, List<CTacticsParameter> importParamList,
            out HashSet<string> successTacticHs)
        {
            string errMsg;
            List<List<string>> ss;
            // The expected header has no option column, so this fallback reader never changes
            // MotifyFlag.
            if (!CsvHelper.ReadCsvFile(strFilePath, "公式,名称,说明,类型,值", out errMsg, out ss))
            {
                successTacticHs = null;
                return errMsg;
            }
            // Used as a flag for whether any value was applied, not as a list of parameters.
            successTacticHs = new HashSet<string>();
            try
            {
                foreach (List<string> item in ss)
                {
                    //首先检查是否当前策略代码
                    if (TacticCode != item[0])
                    {
                        continue;
                    }


                    // Each row updates at most the first selected parameter whose name,
                    // description and type text all match.
                    foreach (CTacticsParameter param in importParamList)
                    {
                        if (param.Name == item[1] && param.Desc == item[2] && param.DataTypeDesc == item[3])
                        {
                            // An enum parameter takes the value only if it is one of Enums;
                            // otherwise the row is consumed with no change.
                            if (param.Enums.Count > 0)
                            {
                                //下拉列表，看选项中有没有对应
                                if (param.Enums.Contains(item[4]))
                                {
                                    param.Value = item[4];
                                    successTacticHs.Add(TacticCode);
                                }
                            }
                            else
                            {
                                successTacticHs.Add(TacticCode);
                                param.Value = item[4];
                            }

                            // Breaks even when an enum value was rejected, so a later parameter
                            // with the same three keys is never tried for this row.
                            break;
                        }
                    }
                }
            }
            catch
            {
                // A row with fewer than five fields throws on indexing and lands here. The import
                // stops, but values already assigned stay.
                errMsg = "导入过程中遇到问题，导入失败!";
            }
            return errMsg;
        }

        /// <summary>
        /// 读取公式参数
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <returns></returns>
        private string ReadTacticImport(string strFilePath, List<CTacticsParameter> importParamList, out HashSet<string> successTacticHs)
        {
            string errMsg;
            List<List<string>> ss;
            if (!CsvHelper.ReadCsvFile(strFilePath, "公式,名称,说明,类型,值,选项", out errMsg, out ss))
            {
                successTacticHs = null;
                return errMsg;
            }
            successTacticHs = new HashSet<string>();
            try
            {
                foreach (List<string> item in ss)
                {
                    //首先检查是否当前策略代码
                    if (TacticCode != item[0])
                    {
                        continue;
                    }


                    foreach (CTacticsParameter param in importParamList)
                    {
                        if (param.Name == item[1] && param.Desc == item[2] && param.DataTypeDesc == item[3])
                        {
                            EParameterMotifyFlag motifyFlag;
                            // The flag is set whenever the sixth column parses as an
                            // EParameterMotifyFlag, even if the value below is then rejected by
                            // Enums. An unparseable flag leaves MotifyFlag as it was.
                            if (Enum.TryParse(item[5], out motifyFlag))
                            {
                                param.MotifyFlag = motifyFlag;
                            }


                            if (param.Enums.Count > 0)
                            {
                                //下拉列表，看选项中有没有对应
                                if (param.Enums.Contains(item[4]))
                                {
                                    param.Value = item[4];
                                    successTacticHs.Add(TacticCode);
                                }
                            }
                            else
                            {
                                successTacticHs.Add(TacticCode);
                                param.Value = item[4];
                            }

                            break;
                        }
                    }
                }
            }
            catch
            {
                // A row missing the sixth column throws and lands here. Import then retries the
                // file as five columns.
                errMsg = "导入过程中遇到问题，导入失败!";
            }
            return errMsg;
        }
        #endregion
    }
}
