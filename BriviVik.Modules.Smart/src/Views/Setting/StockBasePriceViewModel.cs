/*
 * Edits a per-stock benchmark price table shown in a grid. At construction it reads saved entries
 * from an XML settings file and merges them with the full stock list from CommonHelper, which is
 * also indexed by normalized exchange-plus-code key in allCodeTypeBenchmarkPriceDic. That index is
 * the source for rows added later, whether by a keyboard message from this view or a batch of code
 * IDs, and for filling in rows read from a CSV import. Benchmark prices can be reset to the
 * previous close for one row or all rows. Saving writes the list, closes the dialog and broadcasts
 * a refresh message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Setting
{
    public class StockBasePriceViewModel : BaseGangedViewModel
    {
        #region Fields and Properties

        public StockBasePriceViewModel(IBenchmarkPrice view)
            : base(view)
        {
            this.view = view;
            // Every instance receives messages sent with the KeyBoardSprite token, so
            // ReceiveKeyboardMessage drops any whose Sender is not this view.
            Messenger.Default.Register<KeyboardMessage>(this, MessageIDs.KeyBoardSprite, ReceiveKeyboardMessage);
            // Loading runs here, so the grid list and the lookup index are both filled by the time
            // the constructor returns.
            InitData();
        }

        private IBenchmarkPrice view;

        private CodeTypeBenchmarkPrice selectedCodeTypeBenchmarkPrice;

        public CodeTypeBenchmarkPrice SelectedCodeTypeBenchmarkPrice
        {
            get { return this.selectedCodeTypeBenchmarkPrice; }
            set { selectedCodeTypeBenchmarkPrice = value; RaisePropertyChanged("SelectedCodeTypeBenchmarkPrice"); }
        }

        private BindingList<CodeTypeBenchmarkPrice> codeTypeBenchmarkPriceList;

        public BindingList<CodeTypeBenchmarkPrice> CodeTypeBenchmarkPriceList
        {
            // Created lazily so callers can Add or Clear before any setting is loaded.
            // SetSysBenchmarkPriceSettings reuses this same instance rather than calling the
            // setter.
            get { return codeTypeBenchmarkPriceList ?? (codeTypeBenchmarkPriceList = new BindingList<CodeTypeBenchmarkPrice>()); }
            set { codeTypeBenchmarkPriceList = value; RaisePropertyChanged("CodeTypeBenchmarkPriceList"); }
        }

        private DelegateCommand<CodeTypeBenchmarkPrice> syncBenchmarkPriceCmd;

        public DelegateCommand<CodeTypeBenchmarkPrice> SyncBenchmarkPriceCmd
        {
            get
            {
                return syncBenchmarkPriceCmd ??
                       (syncBenchmarkPriceCmd = new DelegateCommand<CodeTypeBenchmarkPrice>(SyncBenchmarkPriceCmdExecute));
            }
        }

        private DelegateCommand<CodeTypeBenchmarkPrice> benchmarkPriceChangedCmd;

        public DelegateCommand<CodeTypeBenchmarkPrice> BenchmarkPriceChangedCmd
        {
            get
            {
                return benchmarkPriceChangedCmd ?? (benchmarkPriceChangedCmd = new DelegateCommand<CodeTypeBenchmarkPrice>(BenchmarkPriceChangedCmdExecute));
            }
        }

        /// <summary>
        /// Holds the default entry for every known stock, keyed by CommonHelper.NormalizeCode(Exch,
        /// Code). SetSysBenchmarkPriceSettings rebuilds it, and the add methods clone from it.
        /// </summary>
        private Dictionary<string, CodeTypeBenchmarkPrice> allCodeTypeBenchmarkPriceDic = new Dictionary<string, CodeTypeBenchmarkPrice>();
        private bool isRunning = true;
        #endregion

        #region Methods

        private void ReceiveKeyboardMessage(KeyboardMessage keyboardMessage)
        {
            if (view != keyboardMessage.Sender)
                return;

            AddCodeTypeBenchmarkPriceByKeyValue(keyboardMessage.NativeCodeID);
        }

        /// <summary>
        /// Looks up the code ID's contract property entity and uses its Category both to search the
        /// grid's CodeType values and as the key into the index. If a matching row exists, it is
        /// selected and a message box reports it. Otherwise a clone of the index entry is appended
        /// and selected.
        /// </summary>
        private void AddCodeTypeBenchmarkPriceByKeyValue(torsafen.NativeCodeID codeId)
        {
            var cpe = BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeId.id, true, false);
            if (cpe == null)
                return;

            if (string.IsNullOrEmpty(cpe.Category))
                return;

            var selectedItems = CodeTypeBenchmarkPriceList.Where(it => it.CodeType == cpe.Category);
            if (selectedItems.Count() <= 0)
            {
                if (allCodeTypeBenchmarkPriceDic != null && allCodeTypeBenchmarkPriceDic.ContainsKey(cpe.Category))
                {
                    // Cloning keeps edits to the new row out of the shared index entry, so
                    // re-adding a deleted stock starts again from its default values.
                    var addItem = allCodeTypeBenchmarkPriceDic[cpe.Category].Clone() as CodeTypeBenchmarkPrice;
                    CodeTypeBenchmarkPriceList.Add(addItem);
                    SelectedCodeTypeBenchmarkPrice = addItem;
                }
            }
            else
            {
                SelectedCodeTypeBenchmarkPrice = selectedItems.FirstOrDefault();
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, "该股票的基准价格设置已添加，可以手动进行修改!");
            }
            // If nothing matched and nothing was added, the selection is unchanged and the grid
            // scrolls to the previous row.
            view.ScrollGridToDataRow(SelectedCodeTypeBenchmarkPrice);
        }

        private void InitData()
        {
            LoadSysBenchmarkPriceSettings();
        }

        #region Import and Export
        /// <summary>
        /// CSV rows carry Exch, CodeType and BenchmarkPrice, and CodeType goes into Code.
        /// SetSysBenchmarkPriceSettings fills the remaining fields from the index. The import
        /// replaces the grid contents rather than adding to them.
        /// </summary>
        public void ImportCsv(string fullFileName)
        {
            var cacheList = new List<CodeTypeBenchmarkPrice>();
            var list = CsvHelper.ImportCSV<CodeTypeBenchmarkPriceExport>(fullFileName);
            if (list != null)
            {
                foreach (var item in list)
                {
                    var csvBpItem = new CodeTypeBenchmarkPrice()
                    {
                        Exch = item.Exch,
                        Code = item.CodeType,
                        BenchmarkPrice = item.BenchmarkPrice
                    };
                    cacheList.Add(csvBpItem);
                }
            }
            SetSysBenchmarkPriceSettings(cacheList);
        }

        /// <summary>
        /// Writes rows in grid order with only exchange, code and benchmark price. These are the
        /// same three columns ImportCsv reads, so an exported file can be imported back.
        /// </summary>
        public void ExportCsv(string fullFileName)
        {
            if (CodeTypeBenchmarkPriceList == null)
                return;

            var list = new List<CodeTypeBenchmarkPriceExport>();
            foreach (var item in CodeTypeBenchmarkPriceList)
            {
                var exportItem = new CodeTypeBenchmarkPriceExport()
                {
                    Exch = item.Exch,
                    CodeType = item.Code,
                    BenchmarkPrice = item.BenchmarkPrice
                };
                list.Add(exportItem);
            }

            CsvHelper.ExportCSV<CodeTypeBenchmarkPriceExport>(list, fullFileName);         
        }
        #endregion Import and Export

        private void LoadSysBenchmarkPriceSettings()
        {
            var list = Serializer.XmlDeserializerFromFile<List<CodeTypeBenchmarkPrice>>(SystemConfig.SysStockBenchmarkPriceFile);
            SetSysBenchmarkPriceSettings(list);
        }

        /// <summary>
        /// Rebuilds the index first. Each entry in list whose normalized key is found then takes
        /// code, exchange, name, CustomField1 and previous close from the index, and its difference
        /// is recomputed. Entries with no match are kept exactly as given. If CommonHelper returns
        /// null, the old index stays in place. When two stocks share a normalized key, the later
        /// one wins.
        /// </summary>
        private void SetSysBenchmarkPriceSettings(List<CodeTypeBenchmarkPrice> list)
        {
            var allList = CommonHelper.GetAllStockBenchmarkPrice();
            //全部股票
            if (allList != null)
            {
                allCodeTypeBenchmarkPriceDic.Clear();
                foreach (var item in allList)
                {                    
                    var normalizeCode = CommonHelper.NormalizeCode(item.Exch, item.Code);
                    allCodeTypeBenchmarkPriceDic[normalizeCode] = item;
                }
            }

            if (list != null && list.Count > 0)
            {
                foreach (var item in list)
                {
                    var normalizeCode = CommonHelper.NormalizeCode(item.Exch, item.Code);
                    if (allCodeTypeBenchmarkPriceDic.ContainsKey(normalizeCode))
                    {
                        var cacheFullItem = allCodeTypeBenchmarkPriceDic[normalizeCode];
                        item.Code = cacheFullItem.Code;
                        item.Exch = cacheFullItem.Exch;
                        item.SymbolName = cacheFullItem.SymbolName;                        
                        item.CustomField1 = cacheFullItem.CustomField1;
                        item.PreClosePrice = cacheFullItem.PreClosePrice;
                        item.UpdateDifference();
                    }
                }
            }
            else
            {
                // An empty or missing saved list shows every stock with its default benchmark
                // price. If both lists are null, the grid is left empty.
                list = allList ?? new List<CodeTypeBenchmarkPrice>();   
            }

            // The grid keeps the same list instance, so existing bindings stay attached while its
            // rows are replaced.
            CodeTypeBenchmarkPriceList.Clear();
            foreach (var item in list)
            {
                CodeTypeBenchmarkPriceList.Add(item);
            }
        }

        /// <summary>
        /// Adds the index entry for each code ID that has a match and is not already in the grid.
        /// Unknown IDs are skipped without notice. WorkFinished is called on every exit path.
        /// </summary>
        public void BatchAddCodeTypeBenchmarkPrice(List<torsafen.NativeCodeID> codeBpList)
        {
            if (codeBpList == null || allCodeTypeBenchmarkPriceDic == null)
            {
                view?.WorkFinished();
                return;
            }

            CodeTypeBenchmarkPrice addItem = null;
            // Per-item ListChanged events are held back during the loop, and ResetBindings
            // afterwards gives the grid one refresh instead of one per added row.
            CodeTypeBenchmarkPriceList.RaiseListChangedEvents = false;
            foreach (var item in codeBpList)
            {               
                var normalizeCode = CommonHelper.NormalizeCode(item.exch, item.code);                
                if (allCodeTypeBenchmarkPriceDic.ContainsKey(normalizeCode))
                {
                    // This duplicate test compares the raw Code and Exch fields, while the index
                    // lookup above uses the normalized key.
                    if (!CodeTypeBenchmarkPriceList.Any(it => it.Code == item.code && it.Exch == item.exch))
                    {
                        addItem = allCodeTypeBenchmarkPriceDic[normalizeCode].Clone() as CodeTypeBenchmarkPrice;
                        CodeTypeBenchmarkPriceList.Add(addItem);
                    }
                }
            }
            CodeTypeBenchmarkPriceList.RaiseListChangedEvents = true;
            CodeTypeBenchmarkPriceList.ResetBindings();

            // Only the last row added in this batch is selected and scrolled to. If nothing was
            // added, the selection stays as it was.
            if (addItem != null)
            {
                SelectedCodeTypeBenchmarkPrice = addItem;
                view.ScrollGridToDataRow(SelectedCodeTypeBenchmarkPrice);
            }

            view?.WorkFinished();
        }

        /// <summary>
        /// Persists the whole grid through SysGlobals, then requests closing with a true dialog
        /// result. The ChangeBenchmarkPrice refresh message is sent only after the save call
        /// returns.
        /// </summary>
        public void SaveCmdExecute()
        {
            //保存参数
            SysGlobals.SaveStockBenchmarkPriceSettings(CodeTypeBenchmarkPriceList.ToList());
            OnClosingRequest(new DialogEventArgs(true));
            Messenger.Default.Send(MessageIDs.SettingIds.ChangeBenchmarkPrice, MessageIDs.RefreshSysSettings);
        }

        /// <summary>
        /// Sets one row's benchmark price to its previous close, and UpdateDifference recomputes
        /// the derived difference. A null command parameter is ignored.
        /// </summary>
        private void SyncBenchmarkPriceCmdExecute(CodeTypeBenchmarkPrice codeTypeBenchmarkPrice)
        {
            if (codeTypeBenchmarkPrice == null) return;

            codeTypeBenchmarkPrice.BenchmarkPrice = codeTypeBenchmarkPrice.PreClosePrice;
            codeTypeBenchmarkPrice.UpdateDifference();
        }

        /// <summary>
        /// Keeps a row's difference in step after its benchmark price is edited in the grid.
        /// </summary>
        private void BenchmarkPriceChangedCmdExecute(CodeTypeBenchmarkPrice codeTypeBenchmarkPrice)
        {
            if (codeTypeBenchmarkPrice == null) return;

            codeTypeBenchmarkPrice.UpdateDifference();
        }

        /// <summary>
        /// Applies the single-row sync to every row, with list events held back so the grid
        /// refreshes once at the end.
        /// </summary>
        public void SyncAllBenchmarkPriceCmdExecute()
        {
            CodeTypeBenchmarkPriceList.RaiseListChangedEvents = false;
            //全部同步                        
            foreach (var item in CodeTypeBenchmarkPriceList)
            {
                item.BenchmarkPrice = item.PreClosePrice;
                item.UpdateDifference();
            }
            CodeTypeBenchmarkPriceList.RaiseListChangedEvents = true;
            CodeTypeBenchmarkPriceList.ResetBindings();
        }

        /// <summary>
        /// Removes the rows the view reports as selected and skips null entries. BindingList.Remove
        /// leaves the list unchanged for an item it does not contain. WorkFinished is called
        /// whether or not there was a selection.
        /// </summary>
        public void DelCodeTypeBenchmarkPriceCmdExecute()
        {
            var selectedItems = view?.GetSelectedItems();
            if (selectedItems == null)
            {
                view?.WorkFinished();
                return;
            }
            
            CodeTypeBenchmarkPriceList.RaiseListChangedEvents = false;
            for (int i = 0; i < selectedItems.Count; i++)
            {
                var item = selectedItems[i];
                if (item != null)
                {
                    CodeTypeBenchmarkPriceList.Remove(item);
                }
            }            
            CodeTypeBenchmarkPriceList.RaiseListChangedEvents = true;
            CodeTypeBenchmarkPriceList.ResetBindings();
            view?.WorkFinished();
        }

        #endregion Methods
    }
}
