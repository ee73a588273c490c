/*
 * Edits a list of goods-mapping items for a dialog, where each item holds a goods key, a name and
 * a multiplier. Init copies the given items into MappingSubItems, fills in any blank name from
 * GoodsPropertyService, and only then marks the view model initialised. Before that point, changes
 * to CurrentItem do not refresh the CanDelete and IsNotEmpty flags. Items arrive from the insert
 * dialog callback or from CSV import, and both go through AddGoodsToList, which keeps one entry
 * per GoodsKey. Export writes the same five-column header that import demands, so an exported file
 * can be read back in. SetLastCurrentAction fires whenever an add or import makes the list longer.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using static BriviVik.Common.SysGlobals;
using BriviVik.Modules.Common;
using BriviVik.Modules.Interfaces;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using torsafen;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// 策略商品映射子窗体VM
    /// </summary>
    [Export(typeof(GoodsMappingSubSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class GoodsMappingSubSettingViewModel : TBViewModel
    {
        /// <summary>
        /// 是否已经初始化
        /// </summary>
        bool m_IsInited = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        [ImportingConstructor]
        public GoodsMappingSubSettingViewModel()
            :base()
        {
            // Created once, and later only cleared and refilled within this class, so a view bound
            // to it keeps the same collection instance.
            MappingSubItems = new System.Collections.ObjectModel.ObservableCollection<CTacticsGoodsMappingSetting>();
            InitCommands();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="lsSubItems">按照子项初始化</param>
        public void Init(List<CTacticsGoodsMappingSetting> lsSubItems)
        {
            // Clearing first makes Init replace the contents rather than append: calling it twice
            // with three items leaves three items, not six.
            MappingSubItems.Clear();
            // One error string is shared by all lookups, and Init never reads it, so a failed
            // lookup just leaves whatever name the service returned.
            string strError = string.Empty;
            foreach (var item in lsSubItems)
            {
                //深拷贝，避免在取消后润方
                var newItem = new CTacticsGoodsMappingSetting(item);
                if (string.IsNullOrWhiteSpace(newItem.GoodsName))
                {
                    // The name is looked up only when the incoming copy has none; names that are
                    // already set are kept as given.
                    newItem.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(newItem.GoodsKey, ref strError);
                }
                MappingSubItems.Add(newItem);
            }
            // Set after the list is filled; until then RefreshCanExecuteds returns without doing
            // anything.
            m_IsInited = true;
        }

        /// <summary>
        /// 设置最后一项为当前项
        /// </summary>
        public Action SetLastCurrentAction { get; set; } = null;

        /// <summary>
        /// 策略商品映射子项集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CTacticsGoodsMappingSetting> MappingSubItems { get; set; }

        /// <summary>
        /// 当前商品映射子项
        /// </summary>
        public CTacticsGoodsMappingSetting CurrentItem
        {
            get { return GetProperty(() => CurrentItem); }
            set
            {
                SetProperty(() => CurrentItem, value);
                // Every change of selection recomputes the delete and non-empty flags that the
                // view binds to.
                RefreshCanExecuteds();
            }
        }

        /// <summary>
        /// Calls both check methods only for their side effect of assigning CanDelete and
        /// IsNotEmpty, and ignores their return values.
        /// </summary>
        void RefreshCanExecuteds()
        {
            if (false == m_IsInited)
            {
                return;
            }
            Delete_Canexecuted();
            ListHaveItems();
        }

        #region 商品映射子项操作

        /// <summary>
        /// 插入
        /// </summary>
        public DelegateCommand InsertCommand { get; set; }

        /// <summary>
        /// 删除
        /// </summary>
        public DelegateCommand DeleteCommand { get; set; }

        /// <summary>
        /// 清除
        /// </summary>
        public DelegateCommand ClearCommand { get; set; }


        /// <summary>
        /// 导入
        /// </summary>
        public DelegateCommand ImportCommand { get; set; }

        /// <summary>
        /// 导出
        /// </summary>
        public DelegateCommand ExportCommand { get; set; }


        /// <summary>
        /// 初始化命令
        /// </summary>
        void InitCommands()
        {
            InsertCommand = new DelegateCommand(Insert_Executed);
            // Delete is gated on a selected item. Clear and Export are gated on a non-empty list,
            // while Insert and Import are always available.
            DeleteCommand = new DelegateCommand(Delete_Executed, Delete_Canexecuted);
            ClearCommand = new DelegateCommand(Clear_Executed, ListHaveItems);
            ImportCommand = new DelegateCommand(Import_Executed);
            ExportCommand = new DelegateCommand(Export_Executed, ListHaveItems);
        }

        /// <summary>
        /// 插入执行函数
        /// </summary>
        void Insert_Executed()
        {
            AddGoods();
        }

        /// <summary>
        /// 删除执行函数
        /// </summary>
        void Delete_Executed()
        {
            if (null == CurrentItem)
            {
                return;
            }
            // Removes the selected item; CurrentItem itself is not reset here.
            MappingSubItems.Remove(CurrentItem);
        }

        /// <summary>
        /// 是否可以删除
        /// </summary>
        public bool CanDelete
        {
            get { return GetProperty(() => CanDelete); }
            set { SetProperty(() => CanDelete, value); }
        }

        /// <summary>
        /// 删除可执行性检验
        /// </summary>
        /// <returns></returns>
        bool Delete_Canexecuted()
        {
            // The assignment inside return both answers the command's query and stores the result
            // in the bound CanDelete property.
            return CanDelete = (null != CurrentItem && MappingSubItems.Count > 0);
        }

        /// <summary>
        /// 清除执行函数
        /// </summary>
        void Clear_Executed()
        {
            // The list is cleared only after the user confirms with OK; Cancel leaves it
            // unchanged.
            if (MessageResult.OK != MessageBoxService.ShowMessage("确认要清空所有合约？", "确认", MessageButton.OKCancel, MessageIcon.Question))
            {
                return;
            }

            MappingSubItems.Clear();
        }

        /// <summary>
        /// 是否有内容
        /// </summary>
        public bool IsNotEmpty
        {
            get { return GetProperty(() => IsNotEmpty); }
            set { SetProperty(() => IsNotEmpty, value); }
        }

        /// <summary>
        /// 列表是否含有项
        /// </summary>
        /// <returns></returns>
        bool ListHaveItems()
        {
            // Same pattern as Delete_Canexecuted: the result is stored in IsNotEmpty as well as
            // returned.
            return IsNotEmpty = MappingSubItems.Count > 0;
        }

        #endregion

        #region 导入与导出命令

        /// <summary>
        /// 导入
        /// </summary>
        void Import_Executed()
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog { Multiselect = false };
            openFileDialog.Title = "导入合约倍数";
            openFileDialog.Filter = "csv file|*.csv";
            // Opens in the last used folder, which is updated below to the chosen file's folder
            // only after the user confirms.
            openFileDialog.InitialDirectory = CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath;
            if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(openFileDialog.FileName);
            // The count is saved so the last row is selected only if the import added new items.
            // An import that just overwrote the multipliers of existing items leaves the count
            // equal and the selection unchanged.
            int oldCount = MappingSubItems.Count;
            string strFeedBack = this.ImportGoodsItems(openFileDialog.FileName);
            if (oldCount < MappingSubItems.Count)
            {
                SetLastCurrentAction?.Invoke();
            }
            if (!string.IsNullOrEmpty(strFeedBack))
            {
                MessageBoxService.ShowMessage(strFeedBack, "提示", MessageButton.OK, MessageIcon.Information);
            }
            // Needed because import changes the list without going through the CurrentItem setter,
            // which would otherwise refresh the flags.
            RefreshCanExecuteds();
        }

        /// <summary>
        /// 导出
        /// </summary>
        void Export_Executed()
        {
            // Guards direct calls; the command's own check already disables Export when the list
            // is empty.
            if (MappingSubItems.Count < 1)
            {
                MessageBoxService.ShowMessage("合约列表为空！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.DefaultExt = "*.csv";
            saveFileDialog.FileName = "导出合约倍数";
            saveFileDialog.Filter = "CSV(*.csv)|*.csv";
            saveFileDialog.InitialDirectory = CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath;
            saveFileDialog.Title = "导出合约倍数";
            if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            // The folder is remembered before writing, so it is kept even if the export then
            // fails.
            CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(saveFileDialog.FileName);
            try
            {
                // Any exception from writing, including the one rethrown by ExportGoodsItems, ends
                // here as a failure message. The success message is shown only when no exception
                // occurs.
                this.ExportGoodsItems(saveFileDialog.FileName);
            }
            catch
            {
                MessageBoxService.ShowMessage("导出过程中遇到问题，导出失败!", "提示", MessageButton.OK, MessageIcon.Error);
                return;
            }
            MessageBoxService.ShowMessage("导出成功！", "提示", MessageButton.OK, MessageIcon.Information);
        }

        /// <summary>
        /// 导入策略合约
        /// </summary>
        /// <param name="strFilePath">文件路径</param>
        /// <returns>反馈</returns>
        string ImportGoodsItems(string strFilePath)
        {
            string strFeedBack = string.Empty;
            // EndsWith is case-sensitive here, so a file named like "data.CSV" gets the
            // unsupported-format message.
            if (strFilePath.EndsWith(".csv"))//通过.csv文件获取要交易的内容
            {
                try
                {
                    FileStream aFileStream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);
                    // Reads with the same Encoding.Default that ExportGoodsItems writes with, so
                    // exported names read back unchanged.
                    StreamReader readStream = new StreamReader(aFileStream, System.Text.Encoding.Default);
                    string title = readStream.ReadLine();
                    ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService manager = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>();
                    // StartsWith accepts a header with extra columns after the fifth, but the
                    // first five must match exactly, in this order.
                    if (title.StartsWith("商品代码,商品名称,交易所,分类,倍数"))
                    {
                        string strGoodsCode = string.Empty;
                        string strName = string.Empty;
                        // These locals are reused for every row; each TryParse overwrites its
                        // value on the row where it runs.
                        int nTimes = 1;
                        torsafen.NativeCategory category = torsafen.NativeCategory.CategoryFutures;
                        torsafen.NativeExchange exchange = torsafen.NativeExchange.DCE;
                        string strError = string.Empty;
                        while (!readStream.EndOfStream)
                        {
                            var arrItems = readStream.ReadLine().Split(',');
                            // Fields are split on every comma. Rows with fewer than five fields
                            // are skipped without notice, and fields past the fifth are ignored.
                            if (arrItems.Length >= 5)
                            {
                                // A row is used only when the code is not blank and the exchange,
                                // category and multiplier all parse; otherwise it is skipped. For
                                // example, the row "X,,DCE,CategoryFutures,3" gives key
                                // (CategoryFutures, DCE, "X") with multiplier 3 and a name to be
                                // looked up.
                                if (!string.IsNullOrWhiteSpace(strGoodsCode = arrItems[0]) && Enum.TryParse(arrItems[2], out exchange) && Enum.TryParse(arrItems[3], out category) && int.TryParse(arrItems[4], out nTimes))
                                {
                                    GoodsKey temp = new GoodsKey(category, exchange, strGoodsCode);
                                    strName = arrItems[1];
                                    if (string.IsNullOrWhiteSpace(strName))
                                    {
                                        // A blank name is filled from the service, and the row is
                                        // dropped if the lookup reports an error.
                                        strName = GoodsPropertyService.Instance.GetCodeNameByCodeID(temp, ref strError);
                                        if (!string.IsNullOrEmpty(strError))
                                        {
                                            continue;
                                        }
                                    }
                                    // Passes true for bCover, so a row whose key is already listed
                                    // overwrites that entry's multiplier instead of adding a
                                    // duplicate.
                                    AddGoodsToList(temp, strName, nTimes, true);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A header mismatch reads no data rows and returns this message.
                        strFeedBack = ".csv文件内容不符合规范，导入失败!";
                    }
                    readStream.Close();
                    aFileStream.Close();
                }
                catch
                {
                    // Any exception, such as a file that cannot be opened, gives this generic
                    // message. Rows added before the failure stay in the list.
                    strFeedBack = "导入过程中遇到问题，导入失败!";
                }
            }
            else
            {
                strFeedBack = "暂不支持.csv格式以外的文件，导入失败!";
            }
            // An empty string means no problem, and the caller shows a message only when this is
            // non-empty.
            return strFeedBack;
        }

        /// <summary>
        /// 导出策略要交易的内容到文件
        /// </summary>
        /// <param name="strFilePath">文件路径</param>
        void ExportGoodsItems(string strFilePath)
        {
            FileCommon.FileIsExits(strFilePath);
            try
            {
                StringBuilder sb = new StringBuilder();
                // FileMode.Truncate needs the file to exist already; FileIsExits is called first
                // for this. If opening still fails, the error is passed on to the caller.
                System.IO.FileStream aFileStream = new System.IO.FileStream(strFilePath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                aFileStream.SetLength(0);
                StreamWriter sw = new StreamWriter(aFileStream, System.Text.Encoding.Default);
                sb.Remove(0, sb.Length);
                // The header text is the same string Import checks, so the file can be imported
                // again.
                sb.Append("商品代码,商品名称,交易所,分类,倍数");
                sw.Write(sb);
                sw.Write("\n");
                foreach (var item in MappingSubItems)
                {
                    sb.Remove(0, sb.Length);
                    // Columns go in the order Import reads them. Exchange and category are written
                    // as enum names via ToString, which Import's Enum.TryParse parses back.
                    sb.Append(item.GoodsCode);//商品代码
                    sb.Append(",");
                    sb.Append(item.GoodsName);//商品名称
                    sb.Append(",");
                    sb.Append(item.GoodsKey.Exchange.ToString());//交易所
                    sb.Append(",");
                    sb.Append(item.GoodsKey.Category.ToString());//分类
                    sb.Append(",");
                    sb.Append(item.Times);//倍数
                    sw.Write(sb);
                    sw.Write("\n");
                }
                sw.Close();
                aFileStream.Close();
            }
            catch
            {
                // Rethrows to Export_Executed, which shows the failure message.
                throw;
            }
        }

        #endregion

        /// <summary>
        /// 实现添加合约
        /// </summary>
        void AddGoods()
        {
            // insertGoodsService_Inserted is passed as the callback that receives the goods chosen
            // in the insert dialog.
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Goods, insertGoodsService_Inserted, true, true, true);
        }

        /// <summary>
        /// 弹出窗体新增合约后的回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void insertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            // A null or empty result from the insert dialog changes nothing, not even the command
            // flags.
            if (null != e.InsertGoodsItems && e.InsertGoodsItems.Count > 0)
            {
                int oldCount = MappingSubItems.Count;
                // New goods are appended in the order the dialog returned them.
                foreach (GoodsItem item in e.InsertGoodsItems)
                {
                    //如果已经存在的就不做任何事情或者设置倍数为1
                    AddGoodsToList(item.CodeID, item.Name, 1, false);
                }
                if (oldCount < MappingSubItems.Count)
                {
                    // New goods are appended at the end, so selecting the last row shows one of
                    // the items just added.
                    SetLastCurrentAction?.Invoke();
                }
                RefreshCanExecuteds();
            }
        }

        /// <summary>
        /// 添加商品合约到列表
        /// </summary>
        /// <param name="goods">商品</param>
        /// <param name="strName">商品名称</param>
        /// <param name="nTime">倍数</param>
        /// <param name="bCover">是否重置数量</param>
        void AddGoodsToList(GoodsKey goods,string strName, int nTime, bool bCover)
        {
            // Matches by GoodsKey equality with a linear search; this lookup is what keeps at most
            // one entry per key.
            var mappingSubItem = MappingSubItems.FirstOrDefault(c => c.GoodsKey.Equals(goods));
            if (null != mappingSubItem)
            {
                // Example: the list holds key K with multiplier 2. Importing a row for K with 5
                // sets it to 5, while inserting K from the dialog leaves it at 2.
                if (bCover)
                {
                    mappingSubItem.Times = nTime; //不允许出现相同商品组合，但是倍数要修改
                }
                return;
            }
            // Added only when no entry has this key, so the count grows by at most one per call.
            MappingSubItems.Add(new CTacticsGoodsMappingSetting() {
                GoodsKey = goods,
                GoodsName = strName,
                Times = nTime,
            });
        }
    }
}
