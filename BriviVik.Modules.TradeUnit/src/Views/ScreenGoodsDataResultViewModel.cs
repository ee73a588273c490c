/*
 * Holds and acts on a stock-screening result list. Init binds a screening service and a
 * StockUnitModel, copies the model's result entries that have a non-empty RefUnitID into
 * ResultGoods with Seq numbers, and makes OnGoodsResult the model's result callback, so later
 * results go to the front of the list on the view's thread. Commands built in the constructor work
 * on one of three sets: the user's SelectedGoods (marking, deleting), the key-deduplicated set
 * from GetAllGoods (custom quote groups, saving as a plate, batch orders), or the whole
 * ResultGoods (CSV export). Init must run before any command that touches ScreenGoodsService or
 * StockUnitModel, and View must be set before results arrive.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Interface;
using BriviVik.Common.Quote;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Entities.StockUnit;
using CyvaNix.Common;

#endregion

namespace BriviVik.Modules.TradeUnit.Views {
    /// <summary>
    /// Exported as a non-shared MEF part, so each import gets its own instance with its own result
    /// list and commands.
    /// </summary>
    [Export(typeof(ScreenGoodsDataResultViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ScreenGoodsDataResultViewModel : DocumentModuleViewModel {
        /// <summary>
        /// 选股
        /// </summary>
        private IScreenGoodsService ScreenGoodsService;

        /// <summary>
        /// 选中的商品列表
        /// </summary>
        public ObservableCollection<ScreenGoodsResultModel> SelectedGoods { get; private set; }
            = new ObservableCollection<ScreenGoodsResultModel>();

        /// <summary>
        /// Commands and the empty ResultGoods collection are created here, so Init and
        /// LoadStockUnits only fill an existing collection and never replace it.
        /// </summary>
        [ImportingConstructor]
        public ScreenGoodsDataResultViewModel() {
            InitCommands();
            ResultGoods = new ObservableCollection<ScreenGoodsResultModel>();
        }

        /// <summary>
        /// Stores the service and model used by the delete command and the result callback, then
        /// numbers the visible results and registers OnGoodsResult as the model's
        /// ScreenResultAction.
        /// </summary>
        public void Init(IScreenGoodsService service, StockUnitModel model) {
            ScreenGoodsService = service;
            StockUnitModel = model;

            // Entries with an empty RefUnitID are skipped and use no number. For example,
            // RefUnitIDs "a", "", "b" give Seq 1 and 2, and only two rows are shown.
            int nSeq = 0;
            //更新选股结果集
            foreach (var val in model.ResultGoods) {
                if (string.IsNullOrEmpty(val.RefUnitID))
                    continue;
                val.Seq = ++nSeq;
                ResultGoods.Add(val);
            }

            //选股任务执行结果回调
            model.ScreenResultAction = OnGoodsResult;
        }

        /// <summary>
        /// Needs an earlier Init, because it writes into the current StockUnitModel. It copies the
        /// other model's list into a new List and rebuilds ResultGoods with fresh Seq numbers. It
        /// leaves the service and the result callback as they are.
        /// </summary>
        public void LoadStockUnits(StockUnitModel stockUnitModel) {
            StockUnitModel.ResultGoods = new List<ScreenGoodsResultModel>(stockUnitModel.ResultGoods);
            ResultGoods.Clear();

            //更新选股结果集
            int nSeq = 0;
            foreach (ScreenGoodsResultModel val in stockUnitModel.ResultGoods) {
                if (string.IsNullOrEmpty(val.RefUnitID))
                    continue;
                val.Seq = ++nSeq;
                ResultGoods.Add(val);
            }
        }


        /// <summary>
        /// 获取所有的商品(去重自选和最新)
        /// </summary>
        public Dictionary<GoodsKey, ScreenGoodsResultModel> GetAllGoods() {
            // Deduplicates by GoodsKey and keeps the entry with the higher Seq. If key K appears
            // with Seq 2 and then Seq 5, the Seq 5 entry is kept; with equal Seq values the first
            // one seen stays. Seq is not assigned here, so entries added by OnGoodsResult compete
            // with whatever Seq they already carry.
            Dictionary<GoodsKey, ScreenGoodsResultModel> lsAllGoods = new Dictionary<GoodsKey, ScreenGoodsResultModel>();
            foreach (ScreenGoodsResultModel model in ResultGoods) {
                if (!lsAllGoods.ContainsKey(model.DataRange.GoodsKey)) {
                    lsAllGoods.Add(model.DataRange.GoodsKey, model);
                } else if (lsAllGoods[model.DataRange.GoodsKey].Seq < model.Seq) {
                    lsAllGoods[model.DataRange.GoodsKey] = model;
                }
            }
            return lsAllGoods;
        }

        #region Binding Property

        public StockUnitModel StockUnitModel { get; private set; }

        public UserControl View { get; set; }

        /// <summary>
        /// Passes straight through to StockUnitModel, so reading or setting it before Init throws;
        /// deletion sets it to true.
        /// </summary>
        public bool WorkspaceIsChanged {
            get { return StockUnitModel.WorkspaceIsChanged; }
            set { StockUnitModel.WorkspaceIsChanged = value; }
        }

        /// <summary>
        /// 选股结果集
        /// </summary>
        public ObservableCollection<ScreenGoodsResultModel> ResultGoods {
            get ;
            private set;
        }

        /// <summary>
        /// Uses the DevExpress GetProperty/SetProperty store so bindings are notified;
        /// ReadCurrentCodeID reads it for the trader command.
        /// </summary>
        public ScreenGoodsResultModel CurrentGoods {
            get { return GetProperty(() => CurrentGoods); }
            set { SetProperty(() => CurrentGoods, value); }
        }

        #endregion

        #region Commands

        public DelegateCommand AppendMarkCommand { get; set; }           //添加标记命令  
        public DelegateCommand ExportCommand { get; set; }               //导出命令
        public DelegateCommand<object> AppendToCustomCommand { get; set; } //添加到指定自定义行情命令
        public DelegateCommand SaveAsPlateCommand { get; set; }          //添加到自定义行情命令
        public DelegateCommand DeleteGoodsCommand { get; set; }          //删除选中商品命令
        public DelegateCommand QuickOrderCommand { get; set; }           //快速下单命令
        public DelegateCommand TraderCommand { get; set; }               //交易下单命令
        public DelegateCommand MulOrderCommand { get; set; }            //批量下单
        #endregion

        /// <summary>
        /// 初始化命令
        /// </summary>
        private void InitCommands() {
            AppendMarkCommand = new DelegateCommand(AppendMark_Executed);
            ExportCommand = new DelegateCommand(Export_Executed);
            AppendToCustomCommand = new DelegateCommand<object>(AppendToCustom_Executed);
            SaveAsPlateCommand = new DelegateCommand(SaveAsPlate_Executed);
            DeleteGoodsCommand = new DelegateCommand(DeleteGoods_Executed);
            QuickOrderCommand = new DelegateCommand(QuickOrder_Executed);
            TraderCommand = new DelegateCommand(Trader_Executed);
            MulOrderCommand = new DelegateCommand(MulOrder_Executed);
        }

        #region AppendMark_Executed

        /// <summary>
        /// SelectedGoods is copied to a list first, so the marking loop runs over a fixed snapshot.
        /// </summary>
        private void AppendMark_Executed() {
            var selectedItems = SelectedGoods.ToList();
            if (selectedItems.Count < 1) {
                MessageBoxService.ShowMessage("请选择要添加标记的条目！", "提示",
                    MessageButton.OK,
                    MessageIcon.Information);
                return;
            }

            ScreenGoodsAddMarkUC marklUc = new ScreenGoodsAddMarkUC();
            ScreenGoodsAddMarkModel markModel = marklUc.ControlModel;
            // Uses the mark control's own size and a modal, fixed-size dialog that Esc can close.
            FormOptions formOption = new FormOptions("策略雷达--添加标记") {
                Owner = null,
                FormSize = marklUc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };

            //弹出选股结果标记
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(marklUc, formOption) !=
                                         DialogResult.OK) {
                return;
            }

            // With no remark text, each item is marked on its own, and its creation time is the
            // description. An item created at 09:30:05.120 gets "yyyy/MM/dd 09:30:05.120". The
            // list is cleared each pass so every call carries one code. With remark text, all
            // selected codes share one call and one description.
            string description = markModel.RemarkDesc;
            List<NativeCodeID> lsCodeIDs = new List<NativeCodeID>();
            if (string.IsNullOrEmpty(description)) {
                foreach (ScreenGoodsResultModel item in selectedItems) {
                    lsCodeIDs.Clear();
                    lsCodeIDs.Add(item.DataRange.GoodsKey.ConvertToCodeID());
                    description = string.Format("{0:yyyy/MM/dd HH:mm:ss.fff}", item.Create);
                    CodeMarkHelper.SetCodeMark(lsCodeIDs, (int)markModel.RemarkID, description);
                }
            } else {
                foreach (ScreenGoodsResultModel item in selectedItems) {
                    lsCodeIDs.Add(item.DataRange.GoodsKey.ConvertToCodeID());
                }

                CodeMarkHelper.SetCodeMark(lsCodeIDs, (int)markModel.RemarkID, description);
            }
        }
        #endregion

        #region Export_Executed
        /// <summary>
        ///导出命令
        /// </summary>
        private void Export_Executed() {
            // An empty result list is reported to the user and no file dialog opens.
            if (ResultGoods.Count < 1) {
                MessageBoxService.ShowMessage("商品列表为空！", "提示",
                    MessageButton.OK,
                    MessageIcon.Information);
                return;
            }

            SaveFileDialog folderBD = new SaveFileDialog();
            folderBD.DefaultExt = "*.csv";
            folderBD.FileName = "选股导出商品";
            folderBD.Filter = "CSV(*.csv)|*.csv";
            folderBD.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            folderBD.Title = "选股导出商品";

            if (folderBD.ShowDialog() != DialogResult.OK) {
                return;
            }

            // The chosen folder is remembered as the starting folder for the next workspace file
            // dialog.
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(folderBD.FileName);
            try {
                // Any exception from writing the file becomes an error message here, so the
                // success message appears only when ExportGoodsItems returns normally.
                ExportGoodsItems(folderBD.FileName);
            } catch (Exception ex) {
                MessageBoxService.ShowMessage("导出失败！" + ex.Message, "提示",
                    MessageButton.OK,
                    MessageIcon.Error);
                return;
            }

            MessageBoxService.ShowMessage("导出成功！", "提示",
                MessageButton.OK,
                MessageIcon.Information);
        }
        #endregion

        #region 加入自选
        /// <summary>
        /// 加入自选
        /// </summary>
        private void AppendToCustom_Executed(object obj) {
            // Works on the deduplicated goods, not the selection, so every distinct key in the
            // result list is added.
            var lsAllGoods = GetAllGoods();
            if (lsAllGoods.Count < 1) {
                MessageBoxService.ShowMessage(@"没有条目！请执行选股后再执行此操作", "提示",
                    MessageButton.OK, MessageIcon.Information);
                return;
            }

            CustomQuotes ucSelectQuoteGroup = new CustomQuotes();
            FormOptions formOpts = new FormOptions("自定义行情设置") {
                //最小化和最大化按钮
                ShowMinimizeBox = false, ShowMaximizeBox = false,
                //不显示在桌面底部
                ShowInTaskbar = false,
                //不允许改变大小
                NoResize = true,
                //获取焦点
                ShowDialog = true,
                //大小
                FormSize = new System.Drawing.Size((int)(620 * Win32Helper.ScaleX), (int)(435 * Win32Helper.ScaleY)),
                //设置启动位置
                StartPosition = FormStartPosition.CenterScreen,
                //设置父窗口
                Owner = ClientHelper.GetOwnerForm(obj)
            };

            // The dialog result is not checked; only a non-null SelectedCustomQuote afterwards
            // decides whether goods are added.
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucSelectQuoteGroup, formOpts);

            if (ucSelectQuoteGroup.SelectedCustomQuote != null) {
                AddToCustomQuoteGroup(ucSelectQuoteGroup.SelectedCustomQuote.ID,
                    lsAllGoods);
            }
        }

        /// <summary>
        /// Builds three collections from the same keys: code IDs for the group, numeric code IDs
        /// for the comment lookup, and a map from numeric code ID to "TacticDesc,CreateDateDesc".
        /// Dictionary.Add throws if two keys share an nCodeID.
        /// </summary>
        public  void AddToCustomQuoteGroup(string customQuoteId,
            Dictionary<GoodsKey, ScreenGoodsResultModel> lsAllGoods) {
            var goods = new List<NativeCodeID>();
            var codeIds = new List<long>();
            Dictionary<long, string> dicCodeID2MarkDesc = new Dictionary<long, string>();
            foreach (KeyValuePair<GoodsKey, ScreenGoodsResultModel> pair in lsAllGoods) {
                goods.Add(pair.Key.ConvertToCodeID());
                codeIds.Add(pair.Key.nCodeID);
                dicCodeID2MarkDesc.Add(pair.Key.nCodeID,
                    string.Format("{0},{1}",
                        pair.Value.TacticDesc,
                        pair.Value.CreateDateDesc));
            }

            // The goods are added to the group before their comments are updated, so a failure in
            // the comment step leaves the group already filled.
            CustomQuoteHelper.AddToCustomQuoteGroup(customQuoteId, goods);

            // Only comments returned for these codes are changed. Mark slot 1 of each is
            // overwritten with its tactic and creation text, for example "TacticA,2020-01-01", and
            // then everything is saved back in one call.
            var lsCommentEx = CodeMarkHelper.GetCodeComments(codeIds);
            foreach (var item in lsCommentEx)
            {
                if (dicCodeID2MarkDesc.ContainsKey(item.CodeID))
                    item.SetMark(1, dicCodeID2MarkDesc[item.CodeID]);
            }

            CodeMarkHelper.SaveCodeComments(lsCommentEx);
        }
        
        #endregion

        #region SaveAsPlate_Executed
        /// <summary>
        /// 保存成板块 
        /// </summary>
        private void SaveAsPlate_Executed() {
            // Same empty check as adding to a custom group, but the target group is created
            // through a dialog rather than picked.
            var lsAllGoods = GetAllGoods();
            if (lsAllGoods.Count < 1) {
                MessageBoxService.ShowMessage(@"没有条目！请执行选股后再执行此操作", "提示",
                    MessageButton.OK, MessageIcon.Information);
                return;
            }
            ShowAddCustomQuotes(lsAllGoods);
        }

        #endregion

        #region DeleteGoods_Executed
        /// <summary>
        /// 删除选中商品执行
        /// </summary>
        private void DeleteGoods_Executed() {
            // The selection is snapshotted before removal, so removing items from ResultGoods
            // cannot change the list being looped over.
            var selectedItems = SelectedGoods.ToList();
            if (selectedItems.Count < 1) {
                MessageBoxService.ShowMessage("请选择要删除的条目！", "提示",
                    MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The workspace is flagged as changed before the service removes the entries from the
            // model. The visible collection is updated last.
            WorkspaceIsChanged = true;
            ScreenGoodsService.RemoveResultModels(StockUnitModel, selectedItems);

            foreach (ScreenGoodsResultModel item in selectedItems) {
                ResultGoods.Remove(item);
            }
        }

        /// <summary>
        /// With nothing selected, a default GoodsKey is converted, so callers always get a code ID
        /// even without a current row.
        /// </summary>
        private NativeCodeID ReadCurrentCodeID() {
            GoodsKey currentCodeKey = new GoodsKey();
            if (CurrentGoods != null) {
                currentCodeKey = CurrentGoods.DataRange.GoodsKey;
            }

            return currentCodeKey.ConvertToCodeID();
        }
        #endregion



        #region QuickOrder_Executed
        private void QuickOrder_Executed() {

        }
        #endregion

        #region Trader_Executed
        /// <summary>
        /// Needs View to be set, since its Parent becomes the owner of the order window; the
        /// current row's code, or the default one, is passed.
        /// </summary>
        private void Trader_Executed() {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPlaceOrder(View.Parent, ReadCurrentCodeID());
        }
        #endregion

        #region MulOrder_Executed
        /// <summary>
        /// Does nothing unless the view is attached to a parent; otherwise every distinct key from
        /// GetAllGoods is sent to the batch order window.
        /// </summary>
        private void MulOrder_Executed() {
            if (View == null || View.Parent == null) {
                return;
            }
            Dictionary<GoodsKey, ScreenGoodsResultModel> lsAllGoods = GetAllGoods();
            List<NativeCodeID> goods = new List<NativeCodeID>();
            foreach (KeyValuePair<GoodsKey, ScreenGoodsResultModel> pair in lsAllGoods) {
                goods.Add(pair.Key.ConvertToCodeID());
            }
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAddToBatchOrder(View.Parent, goods);
        }
        #endregion

        /// <summary>
        /// 显示添加自定义行情
        /// </summary>
        public void ShowAddCustomQuotes(Dictionary<GoodsKey, ScreenGoodsResultModel> lsAddGoods) {
            // Without a global custom quote list there is nowhere to attach a new plate, so the
            // method returns before showing any dialog.
            if (SysGlobals.CustomQuoteList == null)
                return;

            var menuCustomQuotes = CustomQuoteHelper.GetMenuCustomQuoteList();
            string customQuoteName = "保存为板块";
            // menuCustomQuotes is handed to the dialog, which is expected to append the new plate
            // to it; the code below treats its last entry as that plate.
            AddCustomQuotes addCustomQuotesUC = new AddCustomQuotes(null, null, menuCustomQuotes, customQuoteName);

            var formOptions = new FormOptions(customQuoteName) {
                Owner = null,
                FormSize = Win32Helper.DpiSize(320, 130),
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };

            // Cancelling, or ending with an empty menu list, adds nothing.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(addCustomQuotesUC, formOptions) !=
                DialogResult.OK || menuCustomQuotes.Count <= 0) {
                return;
            }

            // The new entry is put under the first group of the global list and takes that group's
            // name; if the global list is empty, FirstOrDefault returns null and the next lines
            // throw.
            var lastGroup = SysGlobals.CustomQuoteList.FirstOrDefault();
            var addQuoteItem = menuCustomQuotes.Last();
            addQuoteItem.GroupName = lastGroup.Name;
            lastGroup.CustomQuoteItems.Add(addQuoteItem);
            //添加成功将预选股的商品加载
            AddToCustomQuoteGroup(addQuoteItem.ID, lsAddGoods);
        }


        #region Event Handler

        /// <summary>
        /// 处理选股结果
        /// </summary>
        private void OnGoodsResult(UpdateScreenGoodsEventArgs eventArgs) {
            // The service updates the model on the calling thread first. An empty batch stops
            // here, after the model update, and queues no UI work.
            ScreenGoodsService.SetResultModels(StockUnitModel, eventArgs.ScreenGoods, eventArgs.UpdateMode);
            if (eventArgs.ScreenGoods.Count == 0) {
                return;
            }
            // BeginInvoke queues the collection change on the view's thread without waiting for
            // it. Each item is inserted at index 0, so a batch [A, B] ends up at the top as B, A.
            View.BeginInvoke(new Action(() => {
                foreach (ScreenGoodsResultModel goods in eventArgs.ScreenGoods) {
                    ResultGoods.Insert(0, goods);
                }
            }));
        }

        #endregion

        /// <summary>
        /// FileMode.Truncate throws if the file does not exist, so the file must already be there
        /// when the stream opens. Write errors are rethrown unchanged to Export_Executed, which
        /// shows them.
        /// </summary>
        private void ExportGoodsItems(string strFilePath) {
            FileCommon.FileIsExits(strFilePath);
            try
            {
                StringBuilder sb = new StringBuilder();
                FileStream fs = new FileStream(strFilePath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                fs.SetLength(0);
                // The text is written in the system default encoding, with "\n" line endings.
                StreamWriter swFromFile = new StreamWriter(fs, Encoding.Default);
                sb.Remove(0, sb.Length);
                // The header has four columns: code, name, exchange and category.
                sb.Append("代码,名称,交易所,分类");

                swFromFile.Write(sb);
                swFromFile.Write("\n");
                // Exports every row of ResultGoods in display order, not the deduplicated set, so
                // repeated keys produce repeated lines.
                foreach (var dataInfo in ResultGoods)
                {

                    sb.Remove(0, sb.Length);
                    // Fields are joined with bare commas and no quoting, so a comma inside a code
                    // or name would add a column to that row.
                    sb.Append(dataInfo.GoodsCode); sb.Append(",");
                    sb.Append(dataInfo.GoodsAbbr); sb.Append(",");
                    sb.Append(dataInfo.DataRange.GoodsKey.Exchange.ToString()); sb.Append(",");
                    sb.Append(dataInfo.DataRange.GoodsKey.Category.ToString());
                    
                    swFromFile.Write(sb);
                    swFromFile.Write("\n");
                }
                // The writer is closed before the underlying stream, so buffered text is flushed
                // to the file before it closes.
                swFromFile.Close();
                fs.Close();
            }
            catch
            {
                throw;
            }
        }
    }
}
