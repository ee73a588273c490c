/*
 * View model for a dialog that edits per-category trading cost settings: commission, margin,
 * slippage and order mode. MergeDataInit loads the persisted settings into MergeSettingsList. The
 * tree helpers collect the checked node names into SelectNodeNameList, and RefreshData uses that
 * list to pick which merged rows appear in BindGoodsSettings, the grid's source. Import, export
 * and OK each hand a CDoWorkInfo to a BackgroundWorker: import parses a fourteen-column CSV and
 * overlays matching rows onto the merged list, and export writes the bound rows. OK converts the
 * edited rows into ResultSettings, sets ResultOK and closes the form, while cancel only closes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using BriviVik.Common;
using ZenleTec.Modules.Entities.Account;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Services.GoodsProperty;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit.ViewModels.SettingSubItemsModels
{
    //异步更新配置参数
    public class CDoWorkInfo
    {
        /// <summary>
        /// Starts with an empty list and IsError false, so a worker that never flags an error
        /// reports success.
        /// </summary>
        public CDoWorkInfo()
        {
            GoodsSettingList = new List<CEditingGoodsSetting>();
            IsError = false;
        }

        //配置列表
        public List<CEditingGoodsSetting> GoodsSettingList { get; set; }

        //错误标识
        public bool IsError { get; set; }

        //错误内容
        public string ErrorDesc { get; set; }

        /// <summary>
        /// Path read by the import worker or written by the export worker; the OK worker leaves it
        /// unset.
        /// </summary>
        public string FileName { set; get; }
    }

    /// <summary>
    /// Works on two levels: MergeSettingsList holds every editable setting, and BindGoodsSettings
    /// holds the subset shown for the checked tree nodes, referencing the same objects.
    /// </summary>
    public class CategoryTradeCostSettingViewModel : TBViewModel
    {
        #region Tree Bind
        /// <summary>
        /// After a filter it holds references taken from MergeSettingsList, so edits made in the
        /// grid change the merged entries directly.
        /// </summary>
        public BindingList<CEditingGoodsSetting> BindGoodsSettings { get; set; }
        #region 数据转换
        /// <summary>
        /// Maps each category description text to its enum member, used to parse the first CSV
        /// column; both maps are filled lazily on the first import.
        /// </summary>
        private Dictionary<string, torsafen.NativeCategory> CategoryDic = new Dictionary<string, torsafen.NativeCategory>();
        private Dictionary<string, torsafen.NativeExchange> ExchangeDic = new Dictionary<string, torsafen.NativeExchange>();
        #endregion
        #endregion

        /// <summary>
        /// 本地与远程服务器合并后的交易设置(注意:该列表为临时设置列表)
        /// </summary>
        public List<CEditingGoodsSetting> MergeSettingsList { set; get; }

        /// <summary>
        /// 交易设置结果
        /// </summary>
        public List<CategoryTradeSetting> ResultSettings { private set; get; }

        /// <summary>
        /// 当前选择的节点名称列表
        /// </summary>
        public List<string> SelectNodeNameList { set; get; }

        /// <summary>
        /// 导入的是否是旧文件的委托。旧文件中缺少：保证金率的方式、手续费的方式和委托偏移的方式。内存量化需要在产品切换到新文件中做映射
        /// </summary>
        public Action IsOldFileAction { set; get; }

        /// <summary>
        /// OK是否点击
        /// </summary>
        public bool ResultOK { get; private set; }

        /// <summary>
        /// 关闭窗体的动作
        /// </summary>
        public Action CloseFormAction { set; get; }

        /// <summary>
        /// 导入命令
        /// </summary>
        public DelegateCommand ImportCommand { set; get; }

        /// <summary>
        /// 导出命令
        /// </summary>
        public DelegateCommand ExportCommand { set; get; }

        /// <summary>
        /// 还原命令
        /// </summary>
        public DelegateCommand RestoreCommand { set; get; }

        /// <summary>
        /// 确定命令
        /// </summary>
        public DelegateCommand OkCommand { set; get; }

        /// <summary>
        /// 取消命令
        /// </summary>
        public DelegateCommand CancelCommand { set; get; }

        /// <summary>
        /// Every collection is created here, so the Clear calls in MergeDataInit and the filtering
        /// in RefreshData never meet a null list.
        /// </summary>
        public CategoryTradeCostSettingViewModel()
        {
            BindGoodsSettings = new BindingList<CEditingGoodsSetting>();
            ResultSettings = new List<CategoryTradeSetting>();
            SelectNodeNameList = new List<string>();
            RestoreCommand = new DelegateCommand(Restore_Execute);
            ImportCommand = new DelegateCommand(Import_Execute);
            ExportCommand = new DelegateCommand(Export_Execute);
            OkCommand = new DelegateCommand(Ok_Execute);
            CancelCommand = new DelegateCommand(Cancel_Execute);
            MergeSettingsList = new List<CEditingGoodsSetting>();
        }

        /// <summary>
        /// Resets the dialog state for a new session; any exception, for example from a null input
        /// list, is only logged and leaves the lists cleared or partly filled.
        /// </summary>
        public void MergeDataInit(List<CategoryTradeSetting> EnduringSettingsList)
        {
            try
            {
                ResultOK = false;
                ResultSettings.Clear();
                BindGoodsSettings.Clear();
                MergeSettingsList.Clear();

                foreach (var setting in EnduringSettingsList)
                {
                    MergeSettingsList.Add(new CEditingGoodsSetting(setting));
                }

                // Orders the merged list by Key with string CompareTo, so the list follows the
                // text of the keys rather than the input order.
                MergeSettingsList.Sort(delegate(CEditingGoodsSetting a, CEditingGoodsSetting b)
                {
                    return a.Key.CompareTo(b.Key);
                });
            }
            catch (Exception exp)
            {
                Logger.Info(exp.ToString());
            }
        }

        //初始化
        public void InitRicb(RepositoryItemComboBox ricb)
        {
            // The combo offers only its fixed items; the two display handlers then show each enum
            // value by its description.
            ricb.TextEditStyle = TextEditStyles.DisableTextEditor;
            ricb.CustomItemDisplayText += Ricb_CustomItemDisplayText;
            ricb.CustomDisplayText += Ricb_CustomDisplayText;
        }

        private void Ricb_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            // The bound value is cast to Enum, so the combo must hold enum members or the cast
            // throws.
            e.DisplayText = NormalCommon.GetDesciption((Enum)e.Value);
        }

        private void Ricb_CustomItemDisplayText(object sender, CustomItemDisplayTextEventArgs e)
        {
            e.DisplayText = NormalCommon.GetDesciption((Enum)e.Item);
        }

        /// <summary>
        /// All four fields must match and a null on either side gives false, so two settings
        /// without a Category never count as the same entry.
        /// </summary>
        private bool NativeCategoryIDEquals(torsafen.NativeCategoryID left, torsafen.NativeCategoryID right)
        {
            return left != null && right != null && left.BigCategory == right.BigCategory && left.CategoryCode == right.CategoryCode &&
                       left.CategoryName == right.CategoryName && left.ExchangeID == right.ExchangeID;
        }

        /// <summary>
        /// 导入交易设置
        /// </summary>
        private void Import_Execute()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Title = "TBNext导入品种交易设置文件",
                Filter = "csv文件|*.csv",
                InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath
            };

            //点击取消，返回
            if (openFileDialog.ShowDialog() != DialogResult.OK ||
                string.IsNullOrEmpty(openFileDialog.FileName)) return;

            // The chosen folder is remembered before the existence check, so it is kept even when
            // the file then turns out to be missing.
            DefineHelper.Instance.LastWorkSpaceDirPath = System.IO.Path.GetDirectoryName(openFileDialog.FileName);

            string path = openFileDialog.FileName;
            //检测文件是否存在
            if (!System.IO.File.Exists(path))
            {
                MessageBox.Show("文件不存在！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Returns at once; the parsed rows reach the view model only in
            // bgInput_RunWorkerCompleted.
            ImportFile(path);
        }

        /// <summary>
        /// 导出交易设置
        /// </summary>
        private void Export_Execute()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Title = "DalnoTia导出品种交易设置",
                FileName = "DalnoTia导出品种交易设置",
                Filter = "csv文件|*.csv",
                DefaultExt = "*.csv",
                InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath
            };

            //点击取消，返回
            if (saveFileDialog.ShowDialog() != DialogResult.OK ||
                string.IsNullOrEmpty(saveFileDialog.FileName)) return;

            DefineHelper.Instance.LastWorkSpaceDirPath = System.IO.Path.GetDirectoryName(saveFileDialog.FileName);

            string path = saveFileDialog.FileName;

            // ExportFile writes only BindGoodsSettings, the rows currently shown, not every merged
            // setting.
            ExportFile(path);
        }
        /// <summary>
        /// 还原
        /// </summary>
        private void Restore_Execute()
        {
            // Builds the default list first and then swaps it in, unlike MergeDataInit without
            // sorting, and reapplies the current tree selection.
            List<CEditingGoodsSetting> mList = new List<CEditingGoodsSetting>();
            foreach (var item in SysGlobals.BasicsSettingsList)
            {
                mList.Add(new CEditingGoodsSetting(item));
            }

            MergeSettingsList.Clear();
            foreach (var setting in mList)
            {
                MergeSettingsList.Add(setting);
            }

            RefreshData();

            Logger.Info("还原品种默认交易成本设置。");
        }

        /// <summary>        
        /// 根据 当前选择的树节点数 刷新表格数据
        /// </summary>
        public void RefreshData()
        {
            // The match key is the category description joined directly to ExchangeName with no
            // separator, mirroring the parent Name plus child Name that GetCheckedID builds; a
            // parent "P" with a checked child "Q" shows settings whose description is "P" and
            // whose exchange is "Q".
            var selectItems =
                MergeSettingsList.Where(
                    x => SelectNodeNameList.Contains(torsafen.CNativeEnumConvert.ConvertToDescription(x.BigCategory) + x.ExchangeName))
                    .ToList();

            // Refilled item by item so the BindingList raises change notifications for the grid.
            BindGoodsSettings.Clear();
            foreach (var bindItem in selectItems)
                BindGoodsSettings.Add(bindItem);
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void Ok_Execute()
        {
            // Combines the bound rows with every merged entry whose category is not among them, so
            // settings hidden by the tree filter are still saved; a merged entry with a null
            // Category is kept only if it is bound.
            CDoWorkInfo info = new CDoWorkInfo();

            info.GoodsSettingList.AddRange(BindGoodsSettings);

            foreach (var item in MergeSettingsList)
            {
                if (item.Category != null &&
                    BindGoodsSettings.FindIndex(x => NativeCategoryIDEquals(item.Category, x.Category)) < 0)
                {
                    info.GoodsSettingList.Add(item);
                }
            }

            // The form closes only in the completed handler, so ResultOK becomes true after
            // ResultSettings is fully rebuilt.
            BackgroundWorker bg = new BackgroundWorker();
            bg.DoWork += WriteDataBase_DoWork;
            bg.RunWorkerCompleted += WriteDataBase_RunWorkerCompleted;
            bg.RunWorkerAsync(info);
            
        }

        private void WriteDataBase_DoWork(object sender, DoWorkEventArgs e)
        {
            CDoWorkInfo info = e.Argument as CDoWorkInfo;

            // Rebuilt from scratch on each OK, so the result holds exactly the list passed in by
            // Ok_Execute.
            ResultSettings.Clear();
            //【注意】
            //1、这里无法直接插入数据库是因为 保存到数据库的类 和 此处的类型不同
            //2、使用CEditingGoodsSetting主要是修改key信息，用于后面导出存储
            foreach (var item in info.GoodsSettingList)
            {
                ResultSettings.Add(item.ConvertTradeSetting());
            }

            // Still on the worker thread, the current global risk management setting is also
            // passed to the system setting service.
            var riskManagementSetting = SysGlobals.GlSysSettings.SysTradeSettings.RiskManageSetting;
            var sysSettingService = ServiceLocator.Current.GetInstance<ISysSettingService>();
            sysSettingService.SetBanlancePositionAfterLimit(riskManagementSetting);
        }

        private void WriteDataBase_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Both closing paths clear this global list; ResultOK is set before the close action
            // so a caller reading it after the form closes sees true.
            SysGlobals.m_srcList = null;
            ResultOK = true;

            CloseFormAction?.Invoke();
        }
        /// <summary>
        /// 取消
        /// </summary>
        private void Cancel_Execute()
        {
            // ResultOK keeps the false value set by MergeDataInit, so the caller can tell cancel
            // from OK.
            SysGlobals.m_srcList = null;
            CloseFormAction?.Invoke();
        }

        //大类枚举转换
        private void ConvertToCategoryEnum()
        {
            // Members whose description is empty are skipped; Dictionary.Add throws if two members
            // share one description.
            foreach (torsafen.NativeCategory obj in Enum.GetValues(typeof(torsafen.NativeCategory)))
            {
                string strVal = torsafen.CNativeEnumConvert.ConvertToDescription(obj);
                if (strVal != "")
                {
                    CategoryDic.Add(strVal, obj);
                }
            }
        }

        //交易所枚举转换
        private void ConvertToExchangeEnum()
        {
            foreach (torsafen.NativeExchange obj in Enum.GetValues(typeof(torsafen.NativeExchange)))
            {
                string strVal = torsafen.CNativeEnumConvert.ConvertToDescription(obj);
                if (strVal != "")
                {
                    ExchangeDic.Add(strVal, obj);
                }
            }
        }

        //导出文件
        private string OutputGoodsSetting(CDoWorkInfo info)
        {
            // Returns an empty string on success or the exception message on failure, which
            // bgExportWorker_RunWorkerCompleted uses to choose its message.
            string path = info.FileName;
            FileCommon.FileIsExits(path);

            StringBuilder strStr = new StringBuilder();

            try
            {
                // FileMode.Truncate opens an existing file and empties it; if the file is absent
                // the constructor throws and the message is returned.
                System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Truncate, System.IO.FileAccess.Write, System.IO.FileShare.Read);
                fs.SetLength(0);
                // Written with Encoding.Default, the same encoding InputGoodsSetting reads with,
                // so files round-trip on machines sharing the same code page.
                System.IO.StreamWriter tw = new System.IO.StreamWriter(fs, Encoding.Default);

                //描述
                strStr.Remove(0, strStr.Length);
                // These fourteen headers, comma-joined with no trailing comma, must equal the
                // exact header string that InputGoodsSetting accepts.
                strStr.Append("大类" + ",");
                strStr.Append("交易所" + ",");
                strStr.Append("代码" + ",");
                strStr.Append("手续费计算方式" + ",");
                strStr.Append("开仓手续费率" + ",");
                strStr.Append("平仓手续费率" + ",");
                strStr.Append("平今手续费率" + ",");
                strStr.Append("保证金计算方式" + ",");
                strStr.Append("多头保证金率" + ",");
                strStr.Append("空头保证金率" + ",");
                strStr.Append("滑点方式" + ",");
                strStr.Append("滑点值" + ",");
                strStr.Append("委托模式" + ",");
                strStr.Append("委托偏移值");
                tw.WriteLine(strStr);

                foreach (var item in info.GoodsSettingList)
                {
                    strStr.Remove(0, strStr.Length);
                    // Columns follow the header order; enum fields are written as descriptions
                    // that the Get* parsers compare against, and numbers use default ToString, so
                    // a value containing a comma would split into extra fields and be skipped on
                    // import.
                    strStr.Append(torsafen.CNativeEnumConvert.ConvertToDescription(item.BigCategory) + ",");
                    strStr.Append(item.ExchangeName + ",");
                    strStr.Append(item.CategoryCode + ",");
                    strStr.Append(NormalCommon.GetDesciption(item.CommissionFlag) + ",");
                    strStr.Append(item.CommissionOpen + ",");
                    strStr.Append(item.CommissionClose + ",");
                    strStr.Append(item.CommissionCloseToday + ",");
                    strStr.Append(NormalCommon.GetDesciption(item.MarginFlag) + ",");
                    strStr.Append(item.LongMargin + ",");
                    strStr.Append(item.ShortMargin + ",");
                    strStr.Append(NormalCommon.GetDesciption(item.SlipPointMode) + ",");
                    strStr.Append(item.SlipPointValue + ",");
                    strStr.Append(NormalCommon.GetDesciption(item.OrderMode) + ",");
                    strStr.Append(item.MarketStep);

                    tw.WriteLine(strStr);
                }

                //格式说明
                strStr.Remove(0, strStr.Length);
                // Trailer lines follow the data; import stops reading at the line that starts with
                // this marker, and each later line lists the two accepted descriptions for one
                // enum column.
                strStr.AppendFormat("格式说明：");
                tw.WriteLine(strStr);

                strStr.Remove(0, strStr.Length);
                strStr.AppendFormat("手续费计算方式可以设置为:{0}或{1};",
                    NormalCommon.GetDesciption(ETradeSimulatorCommissionFlag.PercentOfTotalAccount),
                    NormalCommon.GetDesciption(ETradeSimulatorCommissionFlag.AccountByNum));
                tw.WriteLine(strStr);

                strStr.Remove(0, strStr.Length);
                strStr.AppendFormat("保证金计算方式可以设置为:{0}或{1};",
                    NormalCommon.GetDesciption(ETradeSimulatorMarginFlag.PercentOfTotalAccount),
                    NormalCommon.GetDesciption(ETradeSimulatorMarginFlag.AccountByNum));
                tw.WriteLine(strStr);

                strStr.Remove(0, strStr.Length);
                strStr.AppendFormat("滑点方式可以设置为:{0}或{1};",
                    NormalCommon.GetDesciption(ETradeSlipPoint.PointByNum),
                    NormalCommon.GetDesciption(ETradeSlipPoint.AccountByNum));
                tw.WriteLine(strStr);

                strStr.Remove(0, strStr.Length);
                strStr.AppendFormat("委托模式可以设置为:{0}或{1};",
                    NormalCommon.GetDesciption(EOrderMode.NearComparedWithLastPrice),
                    NormalCommon.GetDesciption(EOrderMode.AreaOrder));
                tw.WriteLine(strStr);

                strStr.Remove(0, strStr.Length);

                tw.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return string.Empty;
        }

        //导入文件
        public void ImportFile(string strPath)
        {
            // Public so a caller can import a known path without the dialog; the parse runs on a
            // worker and the result is applied on completion.
            CDoWorkInfo info = new CDoWorkInfo();
            info.FileName = strPath;

            BackgroundWorker bgInput = new BackgroundWorker();
            bgInput.DoWork += bgInput_DoWork;
            bgInput.RunWorkerCompleted += bgInput_RunWorkerCompleted;
            bgInput.RunWorkerAsync(info);
        }

        //导入文件
        private void InputGoodsSetting(CDoWorkInfo info)
        {
            try
            {
                string strLine = "";

                // FileShare.None opens the file exclusively, so a file another process holds open
                // throws here and the catch reports the message.
                System.IO.FileStream fs = new System.IO.FileStream(info.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);

                System.IO.StreamReader tr = new System.IO.StreamReader(fs, Encoding.Default);

                #region
                //读取列标题
                strLine = tr.ReadLine();
                // Three header outcomes: empty gives a format error, the older eleven-column
                // header gives the incompatibility message, and anything else not equal to the
                // current header gives a format error.
                if (string.IsNullOrEmpty(strLine))
                {
                    tr.Close();
                    fs.Close();
                    info.IsError = true;
                    info.ErrorDesc = "格式错误！";
                    return;
                }

                //20180420 add:兼容旧版
                if (string.Compare(strLine, "大类,交易所,品种代码,保证金率,手续费收取方式,手续费计算方式,手续费率,滑点方式,滑点值,委托模式,委托偏移值") == 0)
                {
                    tr.Close();
                    fs.Close();
                    info.IsError = true;
                    info.ErrorDesc = "旧版配置文件导入不兼容！";
                    return;
                }
                else
                {
                    if (string.Compare(strLine, "大类,交易所,代码,手续费计算方式,开仓手续费率,平仓手续费率,平今手续费率,保证金计算方式,多头保证金率,空头保证金率,滑点方式,滑点值,委托模式,委托偏移值") != 0)
                    {
                        tr.Close();
                        fs.Close();
                        info.IsError = true;
                        info.ErrorDesc = "格式错误！";
                        return;
                    }
                }

                #endregion

                info.GoodsSettingList.Clear();

                // strLine holds the header on entry, so the loop always starts; each pass reads
                // one line, and the end of the file yields null and stops it.
                while (strLine != null)
                {
                    string[] sContent;
                    CEditingGoodsSetting item;

                    strLine = tr.ReadLine();
                    if (strLine != null)
                    {
                        //描述跳出循环
                        if (strLine.StartsWith("格式说明："))
                        {
                            break;
                        }
                        sContent = strLine.Split(',');
                        //行数、索引不合要求的忽略
                        if (sContent.Length != 14 || string.IsNullOrWhiteSpace(sContent[2]))
                        {
                            continue;
                        }

                        int iIndex = 0;
                        item = new CEditingGoodsSetting();
                        // Fields are read by position with iIndex running from 0 to 13, in the
                        // same order the export writes them.
                        item.BigCategoryDesc = sContent[iIndex++].ToString();
                        item.ExchangeName = sContent[iIndex++].ToString();
                        item.CategoryCode = sContent[iIndex++].ToString();

                        // The Get* parsers fall back to the other enum value for any unmatched
                        // text, and the number converters return 0 for unparsable text, so bad
                        // cells never throw.
                        item.CommissionFlag = GetETradeSimulatorCommissionFlag(sContent[iIndex++]);
                        item.CommissionOpen = StringToDouble(sContent[iIndex++]);
                        item.CommissionClose = StringToDouble(sContent[iIndex++]);
                        item.CommissionCloseToday = StringToDouble(sContent[iIndex++]);

                        item.MarginFlag = GetETradeSimulatorMarginFlag(sContent[iIndex++]);                      
                        item.LongMargin = StringToDouble(sContent[iIndex++]);
                        item.ShortMargin = StringToDouble(sContent[iIndex++]);

                        item.SlipPointMode = GetTradeSlipPoint(sContent[iIndex++]);                    
                        item.SlipPointValue = StringToInt(sContent[iIndex++]);

                        item.OrderMode = GetOrderMode(sContent[iIndex++]);                       
                        item.MarketStep = StringToInt(sContent[iIndex++]);


                        // An unknown category or exchange description throws KeyNotFoundException,
                        // which the catch below turns into an error for the whole import.
                        item.BigCategory = CategoryDic[item.BigCategoryDesc];
                        item.ExchangeID = ExchangeDic[item.ExchangeName];
                        // The name argument is null, so imported IDs carry a null CategoryName,
                        // which NativeCategoryIDEquals also compares.
                        item.Category = GetNativeCategoryID(item.BigCategory, item.ExchangeID, item.CategoryCode, null);
                        // For the stock category the key uses the code resolved by
                        // GetNativeCategoryID; other categories keep the raw text from the file.
                        if (item.Category.BigCategory == torsafen.NativeCategory.CategoryStocks || item.Category.BigCategory == torsafen.NativeCategory.CategoryStocks)
                        {
                            item.Key = item.BigCategoryDesc + "." + item.ExchangeName + "." + item.Category.CategoryCode;
                        }
                        else
                        {
                            item.Key = item.BigCategoryDesc + "." + item.ExchangeName + "." + item.CategoryCode;
                        }
                        item.SortKey = NativeCategoryIDEx.GetKeyString(item.Category); //for（插入顺序）
                        info.GoodsSettingList.Add(item);
                    }
                }

                tr.Close();
                fs.Close();

                // A file whose header is valid but has no usable rows is still reported as an
                // error.
                if (info.GoodsSettingList.Count < 1)
                {
                    info.IsError = true;
                    info.ErrorDesc = "未读取到有效的数据, 请检查！";
                    return;
                }

                info.IsError = false;

                // Invoked on the worker thread, and only after a successful parse.
                IsOldFileAction?.Invoke();
            }
            catch (Exception ex)
            {
                info.IsError = true;
                info.ErrorDesc = string.Format("导入数据失败！错误提示为：{0}", ex.Message);
            }
        }

        //20180420 add:从字符串获取交易成本设置枚举
        private ETradeSimulatorCommissionFlag GetETradeSimulatorCommissionFlag(string str)
        {
            // Only an exact match with the PercentOfTotalAccount description selects it; any other
            // text, including an empty cell, yields AccountByNum.
            if (string.Compare(str, NormalCommon.GetDesciption(ETradeSimulatorCommissionFlag.PercentOfTotalAccount)) == 0)
            {
                return ETradeSimulatorCommissionFlag.PercentOfTotalAccount;
            }
            else
            {
                return ETradeSimulatorCommissionFlag.AccountByNum;
            }

        }
        private ETradeSimulatorMarginFlag GetETradeSimulatorMarginFlag(string str)
        {
            if (string.Compare(str, NormalCommon.GetDesciption(ETradeSimulatorMarginFlag.PercentOfTotalAccount)) == 0)
            {
                return ETradeSimulatorMarginFlag.PercentOfTotalAccount;
            }
            else
            {
                return ETradeSimulatorMarginFlag.AccountByNum;
            }
        }
        private ETradeSlipPoint GetTradeSlipPoint(string str)
        {
            if (string.Compare(str, NormalCommon.GetDesciption(ETradeSlipPoint.PointByNum)) == 0)
            {
                return ETradeSlipPoint.PointByNum;
            }
            else
            {
                return ETradeSlipPoint.AccountByNum;
            }
        }
        private EOrderMode GetOrderMode(string str)
        {
            // Here the fallback is NearComparedWithLastPrice; only the exact AreaOrder description
            // selects AreaOrder.
            if (string.Compare(str, NormalCommon.GetDesciption(EOrderMode.AreaOrder)) == 0)
            {
                return EOrderMode.AreaOrder;
            }
            else
            {
                return EOrderMode.NearComparedWithLastPrice;
            }

        }

        /// <summary>
        /// Builds the ID from the parsed fields; for the stock category, a code such as "abc(xyz)"
        /// passes the text between the last "(" and last ")" (here "xyz") to Name2Classification,
        /// and the result replaces the code.
        /// </summary>
        private torsafen.NativeCategoryID GetNativeCategoryID(torsafen.NativeCategory bigCategory, torsafen.NativeExchange exchangeID,
           string categoryCode, string categoryName)
        {
            torsafen.NativeCategoryID id = new torsafen.NativeCategoryID { BigCategory = bigCategory, ExchangeID = exchangeID, CategoryCode = categoryCode, CategoryName = categoryName };

            //01\STK大类:解析CategoryID时，读取不到行情信息
            if (bigCategory == torsafen.NativeCategory.CategoryStocks || bigCategory == torsafen.NativeCategory.CategoryStocks)
            {
                // If ")" comes before "(", Substring gets a negative length and throws; the catch
                // logs it and the raw code is kept.
                try
                {
                    if (categoryCode.Contains("(") && categoryCode.Contains(")"))
                    {
                        string strCategoryName = categoryCode.Substring(categoryCode.LastIndexOf("(") + 1, categoryCode.LastIndexOf(")") - categoryCode.LastIndexOf("(") - 1);
                        string strCategoryCode = GoodsPropertyService.Instance.Name2Classification(bigCategory, strCategoryName).ToString();
                        id.CategoryCode = strCategoryCode;
                    }
                }
                catch (Exception)
                {
                    Logger.Error("股票分类id获取失败！");
                }
            }          
            return id;
        }

        /// <summary>
        /// 20180322 add 异步导出交易成本设置
        /// </summary>
        /// <param name="strPath"></param>
        public void ExportFile(string strPath)
        {
            // Copies the current row references at call time, so rows added to or removed from the
            // grid later do not change what is written.
            CDoWorkInfo info = new CDoWorkInfo();
            info.FileName = strPath;
            info.GoodsSettingList.AddRange(BindGoodsSettings);

            //异步导出参数配置
            BackgroundWorker bgExportWorker = new BackgroundWorker();
            bgExportWorker.DoWork += bgExportWorker_DoWork;
            bgExportWorker.RunWorkerCompleted += bgExportWorker_RunWorkerCompleted;
            bgExportWorker.RunWorkerAsync(info);
        }

        //导入文件
        private void bgInput_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // DoWork stores the info object in e.Result before parsing, so the error flags set
            // during parsing are visible here.
            CDoWorkInfo info = e.Result as CDoWorkInfo;
            if (info.IsError)
            {
                this.MessageBoxService.ShowMessage(info.ErrorDesc, "提示",MessageButton.OK,MessageIcon.Information);
                return;
            }

            #region

            // Works on a copy; each imported row replaces the merged entry with an equal category
            // ID and inherits its Key, SortKey and Category. Imported rows with no match are
            // dropped, and because imported names are null, a merged entry matches only if its
            // CategoryName is null too.
            List<CEditingGoodsSetting> mList = new List<CEditingGoodsSetting>(MergeSettingsList);
            foreach (var item in info.GoodsSettingList)
            {
                int iFindPos = mList.FindIndex(x => NativeCategoryIDEquals(item.Category, x.Category));
                if (iFindPos >= 0)
                {
                    item.Key = mList[iFindPos].Key;
                    item.SortKey = mList[iFindPos].SortKey;
                    item.Category = mList[iFindPos].Category; //修改了品种代码
                    mList[iFindPos] = item;
                }
            }

            // Refilled in place, so the MergeSettingsList instance held elsewhere stays the same
            // object.
            MergeSettingsList.Clear();
            foreach (var setting in mList)
            {
                MergeSettingsList.Add(setting);
            }

            // After an import the grid shows every merged setting, not only those for the checked
            // tree nodes, until RefreshData runs again.
            BindGoodsSettings.Clear();
            foreach (var setting in MergeSettingsList)
            {
                BindGoodsSettings.Add(setting);
            }

            #endregion
        }

        //导入文件
        private void bgInput_DoWork(object sender, DoWorkEventArgs e)
        {
            // The lookup maps are built on the first import, on the worker thread, before
            // InputGoodsSetting uses them.
            if (CategoryDic.Count == 0 || ExchangeDic.Count == 0)
            {
                ConvertToCategoryEnum();
                ConvertToExchangeEnum();
            }

            CDoWorkInfo info = e.Argument as CDoWorkInfo;
            e.Result = info;

            InputGoodsSetting(info);
        }

        private void bgExportWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An empty string from OutputGoodsSetting means success; any other text is the
            // exception message.
            string strResult = e.Result.ToString();
            if (string.IsNullOrEmpty(strResult))
            {
                this.MessageBoxService.ShowMessage("已成功将所有的品种交易设置导出到文件!", "提示",MessageButton.OK,MessageIcon.Information);
            }
            else
            {
                this.MessageBoxService.ShowMessage(string.Format("导出交易设置失败，错误提示：{0}", strResult), "提示",MessageButton.OK,MessageIcon.Information);
            }
        }

        //导出文件
        private void bgExportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            CDoWorkInfo info = e.Argument as CDoWorkInfo;
            string strRet = OutputGoodsSetting(info);
            e.Result = strRet;
        }

        //字符转换
        private double StringToDouble(string Percent)
        {
            // Text that double.TryParse rejects under the current culture becomes 0, just as an
            // explicit zero would.
            double fValue = 0;
            if (double.TryParse(Percent, out fValue))
            {
                return fValue;
            }

            return 0;
        }
        private int StringToInt(string Percent)
        {
            int iValue = 0;
            if (int.TryParse(Percent, out iValue))
            {
                return iValue;
            }

            return 0;
        }

        //数据树子节点
        public void GetCheckedID(TreeListNode parentNode)
        {
            // Walks the tree depth-first and adds parent Name plus child Name for each checked
            // node at any depth; for a root "R" with a checked child "A" that has a checked child
            // "B", it adds "RA" and "AB". The list is never cleared here, so repeated calls append
            // entries.
            if (parentNode.Nodes.Count == 0)
            {
                return;
            }
            else
            {
                foreach (TreeListNode item in parentNode.Nodes)
                {
                    if (item.CheckState == CheckState.Checked)
                    {

                        string strChildName = item.GetValue("Name").ToString();
                        string strParentName = item.ParentNode.GetValue("Name").ToString();

                        SelectNodeNameList.Add(strParentName + strChildName);
                    }
                    GetCheckedID(item);
                }
            }
        }

        //数据树选中
        public void CheckTreeNodeChilds(TreeListNode treeNode)
        {
            // Copies the node's Checked value to every descendant, recursing only into children
            // that have their own children.
            if (treeNode == null)
            {
                return;
            }

            foreach (TreeListNode childNode in treeNode.Nodes)
            {
                childNode.Checked = treeNode.Checked;
                if (childNode.Nodes.Count > 0)
                {
                    CheckTreeNodeChilds(childNode);
                }
            }

        }

        //数据树子节点
        public void CheckTreeNodeParents(TreeListNode treeNode)
        {
            // The parent takes the node's state if all siblings share it, otherwise Indeterminate;
            // a checked node with an unchecked sibling makes the parent Indeterminate. The walk
            // then repeats upward until the root, which has no parent.
            if (treeNode.ParentNode == null)
            {
                return;
            }


            CheckState checkState = treeNode.CheckState;
            foreach (TreeListNode childnode in treeNode.ParentNode.Nodes)
            {
                if (childnode.CheckState != treeNode.CheckState)
                {
                    checkState = CheckState.Indeterminate;
                    break;
                }
            }
            treeNode.TreeList.SetNodeCheckState(treeNode.ParentNode, checkState);
            CheckTreeNodeParents(treeNode.ParentNode);
        }
    }
}
