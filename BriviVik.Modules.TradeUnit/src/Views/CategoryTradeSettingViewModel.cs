/*
 * Lets the user edit per-category trade settings in a grid, import them from or export them to a
 * comma-separated file, and confirm or discard the edits. Init copies the caller's
 * CategoryTradeSetting list and wraps each item in a CEditingGoodsSetting row of
 * BindGoodsSettings. Restore rebuilds the rows from that copy, and OK converts the rows back into
 * ResultSettings and closes with ResultOK set. Import, export and OK each run on a
 * BackgroundWorker that carries a CDoWorkInfo; SetUIState(false) turns commands off and shows the
 * progress bar until the completion handler turns them back on. While commands are off, OnClose
 * refuses to close.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Text;
using System.Linq;
using LanroVik;
using BriviVik.Common;
using torsafen;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix;
using CyvaNix.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    [Export(typeof(CategoryTradeSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CategoryTradeSettingViewModel : TBViewModel, IDocumentContent
    {
        #region 构造函数
        [ImportingConstructor]
        public CategoryTradeSettingViewModel()
        {
            // Created here and never replaced, so a caller holding the list sees every later Clear
            // and refill.
            ResultSettings = new List<CategoryTradeSetting>();
            BindGoodsSettings = new BindingList<CEditingGoodsSetting>();
            InitCommands();
            // SetUIState skips the call when EnableCommands already holds the value, so this only
            // has an effect if the property does not yet read true.
            SetUIState(true);
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// Must be called before Restore or Ok. It resets ResultOK and the result list so the view
        /// model can be reused for another editing session.
        /// </summary>
        public void Init(List<CategoryTradeSetting> lsSettings, GoodsTradeSetting defaultTradeSetting, GoodsDelegateSetting defaultDelegateSetting)
        {
            // A separate list copy, so changes the caller makes to its own list do not alter what
            // Restore brings back.
            m_srcList = new List<CategoryTradeSetting>(lsSettings);

            ResultOK = false;
            ResultSettings.Clear();
            BindGoodsSettings.Clear();
            SetUIState(true);
            using (BindGoodsSettings.BatchUpdate(true))
            {
                m_srcList.ForEach(it =>
                {
                    BindGoodsSettings.Add(new CEditingGoodsSetting(it));
                });
            }
        }
        #endregion

        #region 公共属性
        /// <summary>
        /// Set by the hosting view. Both Cancel and a finished OK invoke it if present, and skip it
        /// when it is null.
        /// </summary>
        public Action CloseFormAction { get; set; }

        /// <summary>
        /// 窗体是否OK关闭
        /// </summary>
        public bool ResultOK { get; private set; }

        /// <summary>
        /// 保存的结果集
        /// </summary>
        public List<CategoryTradeSetting> ResultSettings { get; private set; }

        public BindingList<CEditingGoodsSetting> BindGoodsSettings { get; private set; }

        /// <summary>
        /// False while a background job runs. OnClose uses it to block closing, and SetUIState
        /// keeps ProcessBarVisibil as its inverse.
        /// </summary>
        public bool EnableCommands
        {
            get { return GetProperty(() => EnableCommands); }
            set { SetProperty(() => EnableCommands, value); }
        }

        public bool ProcessBarVisibil
        {
            get { return GetProperty(() => ProcessBarVisibil); }
            set { SetProperty(() => ProcessBarVisibil, value); }
        }

        #region 命令
        public DelegateCommand RestoreCommand { get; set; }
        public DelegateCommand OkCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }

        private void InitCommands()
        {
            RestoreCommand = new DelegateCommand(Restore_Execute);
            OkCommand = new DelegateCommand(Ok_Execute);
            CancelCommand = new DelegateCommand(Cancel_Execute);
        }
        #endregion
        #endregion
        #region 交易设置导入导出
        /// <summary>
        /// The work runs in bgInput_DoWork and the merge in bgInput_RunWorkerCompleted. Commands
        /// stay disabled until that handler runs.
        /// </summary>
        public void ImportFile(string strPath)
        {
            SetUIState(false);

            CDoWorkInfo info = new CDoWorkInfo();
            info.FileName = strPath;

            BackgroundWorker bgInput = new BackgroundWorker();

            bgInput.DoWork += new DoWorkEventHandler(bgInput_DoWork);
            bgInput.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgInput_RunWorkerCompleted);
            bgInput.RunWorkerAsync(info);
        }

        /// <summary>
        /// 将所有的产品交易设置导出到文件中 进行保存
        /// </summary>
        public void ExportFile(string strPath)
        {
            SetUIState(false);

            CDoWorkInfo info = new CDoWorkInfo();
            info.FileName = strPath;
            // Copied on the UI thread, so the worker never reads the bound list itself.
            info.GoodsSettingList.AddRange(BindGoodsSettings);

            BackgroundWorker bgExportWorker = new BackgroundWorker();
            bgExportWorker.DoWork += new DoWorkEventHandler(bgExportWorker_DoWork);
            bgExportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgExportWorker_RunWorkerCompleted);
            bgExportWorker.RunWorkerAsync(info);
        }

        /// <summary>
        /// Merges imported rows into the current rows and does not replace the list wholesale. A
        /// file row replaces the existing row whose CategoryCode, BigCategoryDesc and ExchangeName
        /// all match (case-sensitive), and it takes over that row's Key and Category. File rows
        /// with no match are dropped, and unmatched existing rows stay. Example: if the grid holds
        /// A and B and the file holds B' and C, the grid becomes A and B', where B' carries B's
        /// Key, and C is ignored. If a file repeats a row, the later line wins.
        /// </summary>
        void bgInput_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetUIState(true);
            // Never null, because bgInput_DoWork stores the argument as the result, and
            // InputGoodsSetting catches its own exceptions, so DoWork does not throw.
            CDoWorkInfo workInfo = e.Result as CDoWorkInfo;

            if (workInfo.IsError)
            {

                this.MessageBoxService.ShowMessage(workInfo.ErrorDesc, "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            List<CEditingGoodsSetting> lsTemp = new List<CEditingGoodsSetting>(BindGoodsSettings);
            foreach (var item in workInfo.GoodsSettingList)
            {
                int index = lsTemp.FindIndex(c => string.Compare(c.CategoryCode, item.CategoryCode) == 0 &&
                                             string.Compare(c.BigCategoryDesc, item.BigCategoryDesc) == 0 &&
                                             string.Compare(c.ExchangeName, item.ExchangeName) == 0);

                if (index >= 0)
                {
                    item.Key = lsTemp[index].Key;
                    item.Category = lsTemp[index].Category;
                    lsTemp[index] = item;
                }
            }
            // The list is rebuilt from the merged copy so row order is kept and the grid sees the
            // replaced items.
            BindGoodsSettings.Clear();
            foreach (var item in lsTemp)
            {
                BindGoodsSettings.Add(item);
            }
        }

        void bgInput_DoWork(object sender, DoWorkEventArgs e)
        {
            var workInfo = e.Argument as CDoWorkInfo;
            // Stored before parsing. The same object is then filled in place, so the completion
            // handler reads the final IsError, ErrorDesc and rows.
            e.Result = workInfo;
            InputGoodsSetting(workInfo);
        }

        void bgExportWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetUIState(true);

            // OutputGoodsSetting returns an empty string on success or the exception message on
            // failure, so an empty result means the file was written.
            string strError = e.Result.ToString();
            if (string.IsNullOrEmpty(strError))
            {
                this.MessageBoxService.ShowMessage("已成功将所有的品种交易设置导出到文件!", "提示", MessageButton.OK, MessageIcon.Information);
            }
            else
            {
                this.MessageBoxService.ShowMessage(string.Format("导出交易设置失败，错误提示：{0}", strError), "提示", MessageButton.OK, MessageIcon.Information);
            }
        }

        void bgExportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var workInfo = e.Argument as CDoWorkInfo;

            string strResult = OutputGoodsSetting(workInfo);
            e.Result = strResult;
        }
        #endregion

        #region 命令执行方法

        /// <summary>
        /// Discards all edits and imports by building fresh wrappers from the copy taken in Init.
        /// The old wrapper objects are thrown away, not reset.
        /// </summary>
        private void Restore_Execute()
        {
            List<CEditingGoodsSetting> lsEditingGoodsSetting = new List<CEditingGoodsSetting>();
            foreach (CategoryTradeSetting item in m_srcList)
            {
                lsEditingGoodsSetting.Add(new CEditingGoodsSetting(item));
            }

            BindGoodsSettings.Clear();
            foreach (CEditingGoodsSetting item in lsEditingGoodsSetting)
            {
                BindGoodsSettings.Add(item);
            }
        }

        /// <summary>
        /// The rows are copied into the work info first, and the conversion to CategoryTradeSetting
        /// runs on the worker. ResultOK is set only in the completion handler.
        /// </summary>
        private void Ok_Execute()
        {
            SetUIState(false);
            CDoWorkInfo info = new CDoWorkInfo();
            info.GoodsSettingList.AddRange(BindGoodsSettings);

            BackgroundWorker bgWorker = new BackgroundWorker();
            bgWorker.DoWork += new DoWorkEventHandler(WriteDataBase_DoWork);
            bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WriteDataBase_RunWorkerCompleted);
            bgWorker.RunWorkerAsync(info);
        }

        private void Cancel_Execute()
        {
            // ResultOK keeps the false value from Init, so the caller can tell nothing was
            // confirmed.
            m_srcList = null;
            if (CloseFormAction != null)
            {
                CloseFormAction();
            }
        }
        #endregion
        #region IDocumentContent
        public IDocumentOwner DocumentOwner { get; set; }

        /// <summary>
        /// Keeps the document open while a worker runs, because EnableCommands is false from
        /// SetUIState(false) until the completion handler calls SetUIState(true).
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {
            if (!EnableCommands)
            {
                e.Cancel = true;
            }
        }
        public void OnDestroy()
        {
        }

        public object Title { get; private set; }
        #endregion

        #region 辅助方法
        private List<CategoryTradeSetting> m_srcList;

        void WriteDataBase_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // SetUIState(true) runs before CloseFormAction, so a close that goes through OnClose
            // is not cancelled by the still-disabled state.
            m_srcList = null;
            ResultOK = true;
            SetUIState(true);
            if (CloseFormAction != null)
            {
                CloseFormAction();
            }
        }

        /// <summary>
        /// Fills ResultSettings on the worker thread from the snapshot taken in Ok_Execute. The
        /// list is cleared first, so a repeated OK does not leave duplicate results.
        /// </summary>
        void WriteDataBase_DoWork(object sender, DoWorkEventArgs e)
        {
            CDoWorkInfo workInfo = e.Argument as CDoWorkInfo;
            ResultSettings.Clear();
            foreach (CEditingGoodsSetting item in workInfo.GoodsSettingList)
            {
                ResultSettings.Add(item.ConvertTradeSetting());
            }
        }

        /// <summary>
        /// Sets both flags together and skips when the value is unchanged, so ProcessBarVisibil is
        /// always the opposite of EnableCommands after a call.
        /// </summary>
        private void SetUIState(bool enableCommands)
        {
            if (EnableCommands == enableCommands)
            {
                return;
            }
            EnableCommands = enableCommands;
            ProcessBarVisibil = !enableCommands;
        }

        /// <summary>
        /// Writes the 11-column header, one line per row in the same column order, then a trailer.
        /// The trailer starts with the marker line that InputGoodsSetting stops at, followed by the
        /// accepted description texts for each enumerated column. Enum columns are written as their
        /// descriptions, which the Get*Mode helpers match back on import.
        /// </summary>
        private String OutputGoodsSetting(CDoWorkInfo info)
        {
            string filename = info.FileName;
            FileCommon.FileIsExits(filename);
            StringBuilder settingStr = new StringBuilder();
            try
            {
                // FileMode.Truncate requires an existing file; if it is missing, the
                // FileNotFoundException is caught below and returned as the error text.
                // FileShare.Read lets other readers open the file during the write.
                FileStream fs = new FileStream(filename, FileMode.Truncate, FileAccess.Write, System.IO.FileShare.Read);
                fs.SetLength(0);
                // Encoding.Default is the system's default encoding, and InputGoodsSetting reads
                // with the same one, so the header text round-trips on the same machine.
                StreamWriter sw = new StreamWriter(fs, Encoding.Default);
                settingStr.Remove(0, settingStr.Length);
                settingStr.Append("大类");
                settingStr.Append(",");
                settingStr.Append("交易所");
                settingStr.Append(",");
                settingStr.Append("品种代码");
                settingStr.Append(",");
                settingStr.Append("保证金率");
                settingStr.Append(",");
                settingStr.Append("手续费收取方式");
                settingStr.Append(",");
                settingStr.Append("手续费计算方式");
                settingStr.Append(",");
                settingStr.Append("手续费率");
                settingStr.Append(",");
                settingStr.Append("滑点方式");
                settingStr.Append(",");
                settingStr.Append("滑点值");
                settingStr.Append(",");
                settingStr.Append("委托模式");
                settingStr.Append(",");
                settingStr.Append("委托偏移值");
                // This header must match, character for character, the string that
                // InputGoodsSetting compares the first line against.
                sw.WriteLine(settingStr);
                foreach (CEditingGoodsSetting editSetting in info.GoodsSettingList)
                {
                    settingStr.Remove(0, settingStr.Length);
                    settingStr.Append(editSetting.BigCategoryDesc);
                    settingStr.Append(",");
                    settingStr.Append(editSetting.ExchangeName);
                    settingStr.Append(",");
                    settingStr.Append(editSetting.CategoryCode);
                    settingStr.Append(",");
                    settingStr.Append(editSetting.SecurityPercent);
                    settingStr.Append(",");
                    settingStr.Append(editSetting.CollectServiceChargeModeDesc);
                    settingStr.Append(",");
                    settingStr.Append(editSetting.ServiceChargeModeDesc);
                    settingStr.Append(",");
                    settingStr.Append(editSetting.ServiceChargeValue);
                    settingStr.Append(",");
                    settingStr.Append(editSetting.SlipPointModeDesc);
                    settingStr.Append(",");
                    settingStr.Append(editSetting.SlipPointValue);
                    settingStr.Append(",");
                    settingStr.Append(editSetting.OrderModeDesc);
                    settingStr.Append(",");
                    settingStr.Append(editSetting.MarketStep);
                    sw.WriteLine(settingStr);
                }

                // Everything from here on is the trailer. Import stops at its first line, so the
                // trailer is never parsed as data.
                settingStr.Remove(0, settingStr.Length);
                settingStr.AppendFormat("格式说明：");
                sw.WriteLine(settingStr);

                settingStr.Remove(0, settingStr.Length);
                settingStr.AppendFormat(
                    string.Format("手续费收取方式可以设置为:{0},{1}或{2};", ETradeServiceDirection.NotCloseToday.GetDesciption(), ETradeServiceDirection.OnlyClose.GetDesciption(), ETradeServiceDirection.All.GetDesciption()));
                sw.WriteLine(settingStr);

                settingStr.Remove(0, settingStr.Length);
                settingStr.AppendFormat(
                   string.Format("手续费计算方式可以设置为:{0},{1}或{2};", ETradeServiceCharge.PointByNum.GetDesciption(), ETradeServiceCharge.PercentOfTotalAccount.GetDesciption(), ETradeServiceCharge.AccountByNum.GetDesciption()));
                sw.WriteLine(settingStr);

                settingStr.Remove(0, settingStr.Length);
                settingStr.AppendFormat(
                    string.Format("滑点方式可以设置为:{0}或{1};", ETradeSlipPoint.AccountByNum.GetDesciption(), ETradeSlipPoint.PointByNum.GetDesciption()));
                sw.WriteLine(settingStr);

                settingStr.Remove(0, settingStr.Length);
                settingStr.AppendFormat(string.Format("委托模式可以设置为:{0}或{1};", EOrderMode.None.GetDesciption(), EOrderMode.ORDER_PRICE_OPP.GetDesciption()));
                sw.WriteLine(settingStr);

                sw.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                return ex.Message;

            }
            return string.Empty;
        }

        /// <summary>
        /// Fills info in place and reports problems through IsError and ErrorDesc, never by
        /// throwing. A missing or empty first line, or a header that is not an exact match, aborts
        /// with a format error. Rows are read until end of file or the trailer marker. A line that
        /// does not split into exactly 11 fields, or that has a blank category code, is skipped
        /// silently. If no rows remain, the result is an error.
        /// </summary>
        private void InputGoodsSetting(CDoWorkInfo info)
        {
            try
            {
                string strReadLine = "";

                // FileShare.None opens the file exclusively, so a file held open elsewhere fails
                // here and lands in the catch.
                FileStream fs = new FileStream(info.FileName, FileMode.Open, FileAccess.Read, System.IO.FileShare.None);
                StreamReader sr = new StreamReader(fs, Encoding.Default);

                strReadLine = sr.ReadLine();
                if (String.IsNullOrEmpty(strReadLine))
                {
                    sr.Close();
                    fs.Close();
                    info.IsError = true;
                    info.ErrorDesc = "格式错误！";
                    return;
                }

                if (string.Compare(strReadLine, "大类,交易所,品种代码,保证金率,手续费收取方式,手续费计算方式,手续费率,滑点方式,滑点值,委托模式,委托偏移值") != 0)
                {
                    sr.Close();
                    fs.Close();
                    info.IsError = true;
                    info.ErrorDesc = "格式错误！";
                    return;
                }

                info.GoodsSettingList.Clear();
                string[] split;
                strReadLine = sr.ReadLine();
                while (strReadLine != null)
                {
                    if (strReadLine.StartsWith("格式说明："))
                    {
                        break;
                    }
                    split = strReadLine.Split(',');

                    // A value that itself contains a comma changes the field count, so such a line
                    // is skipped too.
                    if (split.Length != 11)
                    {
                        strReadLine = sr.ReadLine();
                        continue;
                    }

                    // The parameterless constructor supplies Category and the other defaults. On
                    // merge, Key and Category are taken from the matching grid row.
                    CEditingGoodsSetting editSetting = new CEditingGoodsSetting();
                    int i = 0;
                    editSetting.BigCategoryDesc = split[i++];
                    editSetting.ExchangeName = split[i++];
                    editSetting.CategoryCode = split[i++];

                    if (string.IsNullOrWhiteSpace(editSetting.CategoryCode))
                    {
                        strReadLine = sr.ReadLine();
                        continue;
                    }

                    // Numbers that fail to parse become 0 instead of failing the import; for
                    // example, "abc" in the margin column gives SecurityPercent 0.
                    editSetting.SecurityPercent = StringToFloat(split[i++]);
                    editSetting.CollectServiceChargeMode = GetCollectServiceChargeMode(split[i++]);
                    editSetting.ServiceChargeMode = GetServiceChargeMode(split[i++]);
                    editSetting.ServiceChargeValue = StringToFloat(split[i++]);
                    editSetting.SlipPointMode = GetTradeSlipPoint(split[i++]);
                    editSetting.SlipPointValue = StringToInt(split[i++]);
                    editSetting.OrderMode = GetOrderMode(split[i++]);
                    editSetting.MarketStep = StringToInt(split[i++]);
                    info.GoodsSettingList.Add(editSetting);
                    strReadLine = sr.ReadLine();
                }
                sr.Close();
                fs.Close();

                if (info.GoodsSettingList.Count < 1)
                {
                    info.IsError = true;
                    info.ErrorDesc = "未读取到有效的数据, 请检查！";
                    return;
                }

                info.IsError = false;
            }
            catch (Exception ex)
            {
                info.IsError = true;
                info.ErrorDesc = string.Format("导入数据失败！错误提示为：{0}", ex.Message);
            }
        }

        /// <summary>
        /// float.TryParse uses the current culture, so a decimal separator other than the culture's
        /// makes the value fall back to 0.
        /// </summary>
        private float StringToFloat(string Percent)
        {
            float result = 0;
            if (float.TryParse(Percent, out result))
            {
                return result;
            }
            return 0;
        }

        private int StringToInt(string Percent)
        {
            int result = 0;
            if (int.TryParse(Percent, out result))
            {
                return result;
            }
            return 0;
        }

        /// <summary>
        /// Matches the exported description texts exactly. Any other text, including an empty
        /// field, maps to All.
        /// </summary>
        private ZenleTec.Modules.Entities.TradeUnit.ETradeServiceDirection GetCollectServiceChargeMode(string str)
        {
            if (String.Compare(str, ETradeServiceDirection.NotCloseToday.GetDesciption()) == 0)
            {
                return ETradeServiceDirection.NotCloseToday;
            }
            else if (String.Compare(str, ETradeServiceDirection.OnlyClose.GetDesciption()) == 0)
            {
                return ETradeServiceDirection.OnlyClose;
            }
            else
            {
                return ETradeServiceDirection.All;
            }
        }

        /// <summary>
        /// Text that matches neither description, including the PointByNum text itself, maps to
        /// PointByNum. This fallback differs from the parameterless constructor's AccountByNum
        /// default.
        /// </summary>
        private ZenleTec.Modules.Entities.TradeUnit.ETradeServiceCharge GetServiceChargeMode(string str)
        {
            if (string.Compare(str, ETradeServiceCharge.PercentOfTotalAccount.GetDesciption()) == 0)
            {
                return ETradeServiceCharge.PercentOfTotalAccount;
            }
            else if (string.Compare(str, ETradeServiceCharge.AccountByNum.GetDesciption()) == 0)
            {
                return ETradeServiceCharge.AccountByNum;
            }
            else
            {
                return ETradeServiceCharge.PointByNum;
            }


        }

        /// <summary>
        /// Only the AccountByNum description is checked. Anything else becomes PointByNum.
        /// </summary>
        private ZenleTec.Modules.Entities.TradeUnit.ETradeSlipPoint GetTradeSlipPoint(string str)
        {
            if (string.Compare(str, ETradeSlipPoint.AccountByNum.GetDesciption()) == 0)
            {
                return ETradeSlipPoint.AccountByNum;
            }
            else
            {
                return ETradeSlipPoint.PointByNum;
            }
        }

        /// <summary>
        /// Anything other than the ORDER_PRICE_OPP description becomes None, which
        /// ConvertTradeSetting turns into EnableMarketPrice false.
        /// </summary>
        private EOrderMode GetOrderMode(string str)
        {
            if (string.Compare(str, EOrderMode.ORDER_PRICE_OPP.GetDesciption()) == 0)
            {
                return EOrderMode.ORDER_PRICE_OPP;
            }
            else
            {
                return EOrderMode.None;
            }
        }
        #endregion
        /// <summary>
        /// An editable, grid-bound copy of one category's settings. The Desc properties give the
        /// enum texts used both in the CSV and by the import matchers.
        /// </summary>
        public class CEditingGoodsSetting
        {
            public CEditingGoodsSetting()
            {
                // Defaults for rows built by import. Every field the file supplies is overwritten
                // afterwards.
                this.SecurityPercent = 10;
                this.CollectServiceChargeMode = ETradeServiceDirection.All;
                this.ServiceChargeMode = ETradeServiceCharge.AccountByNum;
                this.ServiceChargeValue = 1;
                this.SlipPointMode = ETradeSlipPoint.PointByNum;
                this.SlipPointValue = 1;
                this.OrderMode = EOrderMode.None;
                this.MarketStep = 5;
                this.Category = NativeCategory.CategoryFutures;
                this.BigCategoryDesc = CNativeEnumConvert.ConvertToDescription(this.Category);
            }

            /// <summary>
            /// This constructor does not chain to the parameterless one. ServiceChargeMode and
            /// ServiceChargeValue keep their type defaults here, and ConvertTradeSetting does not
            /// write them back, so they only travel through the CSV.
            /// </summary>
            public CEditingGoodsSetting(CategoryTradeSetting src)
            {
                this.CategoryCode = src.CategoryCode;
                this.Key = src.Key;
                this.ExchangeName = src.ExchangeName;
                this.BigCategoryDesc = src.BigCategoryDesc;
                this.Category = src.BigCategory;
                // Overwrites the description from src with the description of BigCategory, so the
                // displayed text always follows Category.
                this.BigCategoryDesc = CNativeEnumConvert.ConvertToDescription(this.Category);
                this.SecurityPercent = src.DefaultTradeSetting.LongMargin;
                this.CollectServiceChargeMode = src.DefaultTradeSetting.TradeServiceDirection;
                this.SlipPointMode = src.DefaultTradeSetting.SlipPointMode;
                this.SlipPointValue = src.DefaultTradeSetting.SlipPointValue;
                this.MarketStep = src.DefaultDelegateSetting.MarketStep;
                // The cast keeps the numeric value, so an OrderPriceType of 3 becomes
                // ORDER_PRICE_OPP. Any value other than 0 or 3 gives an EOrderMode with no named
                // member.
                if (!src.DefaultDelegateSetting.EnableMarketPrice) this.OrderMode = EOrderMode.None;
                else this.OrderMode = (EOrderMode)src.DefaultDelegateSetting.OrderPriceType;
            }

            /// <summary>
            /// The reverse of the copy constructor. BigCategoryDesc is not written, and with
            /// OrderMode None, OrderPriceType stays as the new object set it.
            /// </summary>
            public CategoryTradeSetting ConvertTradeSetting()
            {
                CategoryTradeSetting result = new CategoryTradeSetting();

                result.Key = this.Key;
                result.CategoryCode = this.CategoryCode;
                result.ExchangeName = this.ExchangeName;
                result.BigCategory = this.Category;
                result.DefaultTradeSetting.LongMargin = this.SecurityPercent;
                result.DefaultTradeSetting.TradeServiceDirection = this.CollectServiceChargeMode;
                result.DefaultTradeSetting.SlipPointMode = this.SlipPointMode;
                result.DefaultTradeSetting.SlipPointValue = this.SlipPointValue;
                result.DefaultDelegateSetting.MarketStep = this.MarketStep;
                if (this.OrderMode == EOrderMode.None) result.DefaultDelegateSetting.EnableMarketPrice = false;
                else
                {
                    result.DefaultDelegateSetting.EnableMarketPrice = true;
                    result.DefaultDelegateSetting.OrderPriceType = (EOrderPriceType)this.OrderMode;
                }

                return result;
            }

            public string ExchangeName { get; set; }

            public string CategoryCode { get; set; }

            public string Key { get; set; }

            public NativeCategory Category { get; set; }

            public string BigCategoryDesc { get; set; }

            public double SecurityPercent { get; set; }

            public ETradeServiceDirection CollectServiceChargeMode { get; set; }

            public string CollectServiceChargeModeDesc { get { return CollectServiceChargeMode.GetDesciption(); } }

            public ETradeServiceCharge ServiceChargeMode { get; set; }

            public string ServiceChargeModeDesc { get { return ServiceChargeMode.GetDesciption(); } }

            public double ServiceChargeValue { get; set; }

            public ETradeSlipPoint SlipPointMode { get; set; }

            public string SlipPointModeDesc { get { return SlipPointMode.GetDesciption(); } }

            public double SlipPointValue { get; set; }

            public EOrderMode OrderMode { get; set; }

            public string OrderModeDesc { get { return OrderMode.GetDesciption(); } }

            public int MarketStep { get; set; }
        }

        /// <summary>
        /// Passed as the worker argument and filled or read on the worker thread. IsError starts
        /// false, and only the import sets it.
        /// </summary>
        public class CDoWorkInfo
        {
            public CDoWorkInfo()
            {
                GoodsSettingList = new List<CEditingGoodsSetting>();
                IsError = false;
            }

            public string FileName { get; set; }

            public List<CEditingGoodsSetting> GoodsSettingList { get; set; }

            public bool IsError { get; set; }

            public string ErrorDesc { get; set; }
        }

        /// <summary>
        /// The numeric values are what the casts in the copy constructor and ConvertTradeSetting
        /// carry to and from OrderPriceType. The descriptions are the texts written to and matched
        /// in the CSV.
        /// </summary>
        public enum EOrderMode
        {
            [EnumDescription("未启用偏移")]
            None = 0,

            [EnumDescription("对手价")]
            ORDER_PRICE_OPP = 3
        }
    }
}
