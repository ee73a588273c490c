/*
 * Edits the position monitor's advanced settings as a working copy. Init copies the watched goods
 * list, two filter flags and the account check states out of the service, the commands edit that
 * copy, and OK writes it back through SetToService and sets IsResultOK. Goods can be added from
 * the goods picker, removed, cleared, or exchanged with a CSV file whose header is 合约,交易所,类型 and
 * whose rows hold goods code, exchange name and category name. Import and export remember the last
 * folder in DefineHelper and return a problem message, which the command shows in a message box.
 */
using torsafen;
using DevExpress.Mvvm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using LanroVik;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using System.IO;
using BriviVik.Common;
using BriviVik.Modules.Common;

namespace ZenleTec.Modules.Trade.Views
{
    [Export(typeof(PositionMonitorAdvancedSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PositionMonitorAdvancedSettingViewModel : TBViewModel, IDocumentContent
    {
        IPositionMonitorService m_service;

        [ImportingConstructor]
        public PositionMonitorAdvancedSettingViewModel(IPositionMonitorService service)
        {
            if (service == null)
            {
                throw new ArgumentNullException("service is null");
            }
            // Placeholder lists so bindings have something before Init runs; Init later replaces
            // AccountStates.
            AccountStates = new BindingList<AccountState>();
            WatchGoods = new BindingList<GoodsKey>();

            m_service = service;
            AddGoodsCommand = new DelegateCommand(AddGoods_Executed);
            DeleteGoodsCommand = new DelegateCommand<object>(DeleteGoods_Executed);
            ClearGoodsCommand = new DelegateCommand(ClearGoods_Executed);
            ImportGoodsCommand = new DelegateCommand(ImportGoods_Executed);
            ExportGoodsCommand = new DelegateCommand(ExportGoods_Executed);
            OKCommand = new DelegateCommand(OK_Executed);
            CloseViewCommand = new DelegateCommand(CloseView_Executed);
        }

        /// <summary>
        /// Clears IsResultOK and rebuilds every edited value from the service, so a new showing
        /// starts from saved values and earlier unsaved edits are dropped.
        /// </summary>
        public void Init()
        {
            IsResultOK = false;
            PositionMonitorModel model = m_service.PositionMonitorModel;
            // With no model on the service, a default model supplies the initial values.
            if (model == null)
            {
                model = new PositionMonitorModel();
            }
            WatchGoodsIncludeOrNot = model.watchGoodsIncludeOrNot;
            FilterbyGoodsCategory = model.filterbyGoodsCategory;
            WatchGoods.Clear();
            foreach (var goods in model.watchGoodsList)
            {
                WatchGoods.Add(goods);
            }
            // A synthetic all-accounts row goes in at index 0, and every real account becomes its
            // child through ParentID, giving a two-level tree. The parent starts checked only when
            // there is at least one account and none is unchecked, so an empty list yields an
            // unchecked parent.
            var tmpSource = m_service.GetSettingAccountStates();
            var allCheck = new AccountState();
            allCheck.Checked = tmpSource.Count > 0 && tmpSource.FindIndex(c => !c.Checked) < 0;
            foreach (var item in tmpSource)
            {
                item.ParentID = allCheck.UID;
            }
            tmpSource.Insert(0, allCheck);
            AccountStates = tmpSource;
        }

        void SetToService()
        {
            m_service.PositionMonitorModel.watchGoodsIncludeOrNot = WatchGoodsIncludeOrNot;
            m_service.PositionMonitorModel.filterbyGoodsCategory = FilterbyGoodsCategory;
            // Copied into a new list so later edits in the view do not change the saved model.
            m_service.PositionMonitorModel.watchGoodsList = new List<GoodsKey>(WatchGoods);
            // Index 0 is the synthetic parent row added by Init, so it is dropped before the real
            // accounts go back to the service.
            var accountStates = AccountStates.ToList();
            if (accountStates.Count > 0)
            {
                accountStates.RemoveAt(0);
            }
            m_service.ApplySettingAccountStates(accountStates);
        }

        public bool IsResultOK { get; set; }
        public bool WatchGoodsIncludeOrNot
        {
            get { return GetProperty(() => WatchGoodsIncludeOrNot); }
            set { SetProperty(() => WatchGoodsIncludeOrNot, value); }
        }
        public bool FilterbyGoodsCategory
        {
            get { return GetProperty(() => FilterbyGoodsCategory); }
            set { SetProperty(() => FilterbyGoodsCategory, value); }
        }
        public BindingList<AccountState> AccountStates { get; private set; }
        public BindingList<GoodsKey> WatchGoods { get; private set; }
        public DelegateCommand AddGoodsCommand { get; set; }
        public DelegateCommand<object> DeleteGoodsCommand { get; set; }
        public DelegateCommand ClearGoodsCommand { get; set; }
        public DelegateCommand ImportGoodsCommand { get; set; }
        public DelegateCommand ExportGoodsCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CloseViewCommand { get; set; }

        private void AddGoods_Executed()
        {
            AddGoods();
        }
        private void DeleteGoods_Executed(object obj)
        {
            // The parameter is expected to be the selected rows as an IList<object>; anything
            // else, or an empty selection, does nothing.
            var selectedGoodsList = obj as IList<object>;
            if (selectedGoodsList == null || selectedGoodsList.Count <= 0)
                return;

            // The selection is copied first and the removals run only after that enumeration ends,
            // so removing rows cannot change the collection while it is being walked.
            List<GoodsKey> lsTmpGoodsKeys = new List<GoodsKey>();
            foreach (var data in selectedGoodsList)
            {
                lsTmpGoodsKeys.Add(data as GoodsKey);
            }

            foreach (var data in lsTmpGoodsKeys)
            {
                WatchGoods.Remove(data);
            }
        }
        private void ClearGoods_Executed()
        {
            WatchGoods.Clear();
        }
        void ImportGoods_Executed()
        {
            var errMsg = ImportTPMAdvancedSettingGoods();
            if (!string.IsNullOrEmpty(errMsg))
            {
                MessageBoxService.ShowMessage(errMsg, "提示", MessageButton.OK, MessageIcon.Information);
            }
        }

        private void ExportGoods_Executed()
        {
            var errMsg = ExportTPMAdvancedSettingGoods();
            if (!string.IsNullOrEmpty(errMsg))
            {
                MessageBoxService.ShowMessage(errMsg, "提示", MessageButton.OK, MessageIcon.Information);
            }
        }

        void OK_Executed()
        {
            SetToService();
            IsResultOK = true;
        }

        private void CloseView_Executed()
        {

        }
        #region 函数
        void AddGoods()
        {
            // Opens the goods picker for tradable goods; the picked items arrive in
            // insertGoodsService_Inserted.
            BriviVik.Modules.Common.ClientHelper.ShowInsertGoodsTactic(
                ZenleTec.Modules.Entities.Insert.ESearchType.TradeGoods,
                insertGoodsService_Inserted,
                true, true, false);
        }
        void insertGoodsService_Inserted(object sender, Interfaces.Insert.InsertedEventArgs e)
        {
            // Only each item's CodeID is kept, and codes already watched are skipped, so picking a
            // watched goods again changes nothing.
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count >= 1)
            {
                //过滤重复的合约
                foreach (var data in e.InsertGoodsItems)
                {
                    //重复合约
                    if (!WatchGoods.Contains(data.CodeID))
                    {
                        WatchGoods.Add(data.CodeID);
                    }
                }
            }
        }
        #endregion
        #region 头寸监控合约导入导出
        /// <summary>
        /// 导入同品种头寸监控设置合约
        /// </summary>
        /// <returns>导入结果状态信息</returns>
        string ImportTPMAdvancedSettingGoods()
        {
            // An empty return means either success or a cancelled dialog, and the caller then
            // shows nothing.
            string msg = string.Empty;
            System.Windows.Forms.OpenFileDialog OpenButton = new System.Windows.Forms.OpenFileDialog()
            {
                Multiselect = false,
                Title = "头寸监控高级设置——导入文件",
                Filter = "csv file|*.csv",
                InitialDirectory = DefineHelper.Instance.TPMCsvDirPath//初始化文件目录
            };
            if (OpenButton.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string path = OpenButton.FileName;
                // The folder is remembered as soon as a file is chosen, even if the import then
                // fails.
                DefineHelper.Instance.TPMCsvDirPath = Path.GetDirectoryName(path);//记住上次目录
                // The extension test is case-sensitive, so a name ending in .CSV gets the
                // unsupported-format message.
                if (path.EndsWith(".csv"))
                {
                    var tmpFileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
                    // Encoding.Default matches the encoding the exporter writes with, so exported
                    // files read back.
                    var tmpStreamReader = new StreamReader(tmpFileStream, System.Text.Encoding.Default);
                    // The first line must equal the header exactly, with no extra spaces or
                    // columns; otherwise nothing is imported.
                    if (tmpStreamReader.ReadLine() == "合约,交易所,类型")
                    {
                        List<GoodsKey> tmpGoodsKeyList = new List<GoodsKey>();
                        bool isSucceed = true;
                        NativeCategory tmpCategory = NativeCategory.CategoryFutures;
                        NativeExchange tmpExchange = NativeExchange.ZCE;
                        // Each row is checked on its own. A bad row sets isSucceed to false and
                        // the loop goes on, so one error does not stop the rest.
                        while (!tmpStreamReader.EndOfStream)
                        {
                            string[] strDataArr = tmpStreamReader.ReadLine().Split(',');
                            // A row needs exactly three fields, with an exchange and a category
                            // that Enum.TryParse accepts. A blank line splits into one field and
                            // counts as a bad row.
                            if (strDataArr.Length != 3 || !Enum.TryParse(strDataArr[1], out tmpExchange) || !Enum.TryParse(strDataArr[2], out tmpCategory))
                            {
                                isSucceed = false;
                                continue;
                            }
                            else
                            {
                                var tmpGoods = new GoodsKey(tmpCategory, tmpExchange, strDataArr[0]);
                                // A goods already read from the same file, or one that
                                // GoodsPropertyService reports as not tradable, is rejected. For
                                // example, rows "A,ZCE,CategoryFutures", "A,ZCE,CategoryFutures"
                                // and the two-field "B,ZCE" keep only the first A (if it is
                                // tradable), and the partial-import message follows.
                                if (!tmpGoodsKeyList.Exists(c => c.Equals(tmpGoods)) && GoodsPropertyService.Instance.IsGoodsCanTrade(tmpGoods))
                                {
                                    tmpGoodsKeyList.Add(tmpGoods);
                                }
                                else
                                {
                                    isSucceed = false;
                                }
                            }
                        }
                        // Accepted goods are merged into WatchGoods, skipping ones already
                        // watched. The partial-import warning appears only when something was also
                        // accepted; zero accepted rows give the failure message instead.
                        if (tmpGoodsKeyList.Count > 0)
                        {
                            if (!isSucceed)
                            {
                                msg = "部分合约未能成功导入！请检查!";
                            }
                            foreach (var key in tmpGoodsKeyList)
                            {
                                if (!WatchGoods.Contains(key))
                                {
                                    WatchGoods.Add(key);
                                }
                            }
                        }
                        else
                        {
                            msg = "监控合约导入失败！请检查!";
                        }
                    }
                    else
                    {
                        msg = ".csv文件内容不符合规范，导入失败!";
                    }
                    tmpStreamReader.Close();
                    tmpFileStream.Close();
                }
                else
                {
                    msg = "暂不支持.csv格式以外的文件，导入失败!";
                }
            }
            return msg;
        }
        /// <summary>
        /// 导出同品种头寸监控设置合约
        /// </summary>
        /// <returns>导出结果状态信息</returns>
        string ExportTPMAdvancedSettingGoods()
        {
            string msg = string.Empty;
            // With no watched goods, no dialog opens and a message is returned instead.
            if (WatchGoods.Count > 0)
            {
                var SaveButton = new System.Windows.Forms.SaveFileDialog(); ;
                SaveButton.DefaultExt = "*.csv";
                SaveButton.FileName = "头寸监控导出文件";
                SaveButton.Filter = "csv file|*.csv";
                SaveButton.InitialDirectory = DefineHelper.Instance.TPMCsvDirPath;//指定文件路径
                SaveButton.Title = "头寸监控高级设置——导出文件";
                if (SaveButton.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = SaveButton.FileName;
                    DefineHelper.Instance.TPMCsvDirPath = Path.GetDirectoryName(path);//记住上次目录
                    FileCommon.FileIsExits(path);
                    try
                    {
                        //1.准备
                        StringBuilder strBuilder = new StringBuilder();
                        // FileMode.Truncate opens an existing file and empties it. Any failure
                        // opening or writing inside this try becomes the returned message, with
                        // the exception text appended.
                        var tmpFileStream = new FileStream(path, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                        //1.1重置文件大小为0
                        tmpFileStream.SetLength(0);
                        var tmpStreamWriter = new StreamWriter(tmpFileStream, System.Text.Encoding.Default);
                        //2.输出表头
                        strBuilder.Remove(0, strBuilder.Length);
                        strBuilder.Append("合约,交易所,类型");
                        tmpStreamWriter.Write(strBuilder);
                        tmpStreamWriter.Write("\n");//换行保证下一条记录从正确的行开始
                        //3.输出数据
                        //3.1遍历数据
                        foreach (var key in WatchGoods)
                        {
                            strBuilder.Remove(0, strBuilder.Length);
                            // Each row is code, exchange, category, with enum names taken from
                            // ToString. This is the same layout and the same names the importer
                            // parses, and each row ends in a bare line feed.
                            strBuilder.AppendFormat("{0},{1},{2}", key.Goods, key.Exchange, key.Category);
                            tmpStreamWriter.Write(strBuilder);
                            tmpStreamWriter.Write("\n");//换行保证下一条记录从正确的行开始
                        }

                        //3.2写入缓冲区并更新StreamWriter的当前位置。
                        tmpStreamWriter.Close();
                        //3.3关闭文件
                        tmpFileStream.Close();
                    }
                    catch (Exception ex)
                    {
                        msg = "监控合约导出失败！" + ex.Message;
                    }
                }
            }
            else
            {
                msg = "不存在有效的监控合约列表，请检查！";
            }
            return msg;
        }
        #endregion

        #region IDocumentContent
        public IDocumentOwner DocumentOwner
        {
            get;
            set;
        }

        public void OnClose(CancelEventArgs e)
        {

        }

        public void OnDestroy()
        {

        }

        public object Title
        {
            get;
            private set;
        }
        #endregion
    }
}
