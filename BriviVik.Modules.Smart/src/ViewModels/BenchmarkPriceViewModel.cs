/*
 * Edits a grid of benchmark prices, one row per code type, inside a dialog. The constructor loads
 * the saved rows from the system config file and merges them with the full catalogue from
 * CommonHelper. It keeps that catalogue in a dictionary and uses it as templates for new rows.
 * Rows come in from keyboard sprite messages, batch adds and CSV import; they are removed through
 * the grid selection and can be reset to the previous close. Batch add, delete and save write the
 * list through SysGlobals. Save also closes the dialog and announces the change on the
 * RefreshSysSettings channel.
 */
using DevExpress.Mvvm;
using BriviVik.Common;
using System.Collections.Generic;
using System.ComponentModel;
using torsafen;
using System.Linq;
using BriviVik.Modules.Model.Settings;
using BriviVik.Common.Interface;
using CyvaNix.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using System;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.Smart.ViewModels
{
    public class BenchmarkPriceViewModel : BaseGangedViewModel
    {
        /// <summary>
        /// Supplies the grid's selected rows and scrolling, and is compared with each keyboard
        /// message's sender so that messages from other views are ignored.
        /// </summary>
        private IBenchmarkPrice view;
        private CodeTypeBenchmarkPrice selectedCodeTypeBenchmarkPrice;
        private BindingList<CodeTypeBenchmarkPrice> codeTypeBenchmarkPriceList;
        private DelegateCommand<CodeTypeBenchmarkPrice> syncBenchmarkPriceCmd;
        private DelegateCommand<CodeTypeBenchmarkPrice> benchmarkPriceChangedCmd;

        public CodeTypeBenchmarkPrice SelectedCodeTypeBenchmarkPrice
        {
            get
            { return selectedCodeTypeBenchmarkPrice; }
            set
            {
                selectedCodeTypeBenchmarkPrice = value;
                RaisePropertyChanged("SelectedCodeTypeBenchmarkPrice");
            }
        }

        public BindingList<CodeTypeBenchmarkPrice> CodeTypeBenchmarkPriceList
        {
            // The getter creates an empty list when needed, so it never returns null, even after
            // the setter is given null.
            get { return codeTypeBenchmarkPriceList ?? (codeTypeBenchmarkPriceList = new BindingList<CodeTypeBenchmarkPrice>()); }
            set
            {
                codeTypeBenchmarkPriceList = value;
                RaisePropertyChanged("CodeTypeBenchmarkPriceList");
            }
        }

        public DelegateCommand<CodeTypeBenchmarkPrice> SyncBenchmarkPriceCmd
        {
            get
            {
                return syncBenchmarkPriceCmd ??
                       (syncBenchmarkPriceCmd = new DelegateCommand<CodeTypeBenchmarkPrice>(SyncBenchmarkPriceCmdExecute));
            }
        }


        public DelegateCommand<CodeTypeBenchmarkPrice> BenchmarkPriceChangedCmd
        {
            get
            {
                return benchmarkPriceChangedCmd ??
                       (benchmarkPriceChangedCmd = new DelegateCommand<CodeTypeBenchmarkPrice>(BenchmarkPriceChangedCmdExecute));
            }
        }


        /// <summary>
        /// Catalogue of every code type from CommonHelper, keyed by
        /// CommonHelper.NormalizeCode(exchange, code type). Its entries are cloned as templates for
        /// new rows and supply the live fields merged into saved rows.
        /// </summary>
        Dictionary<string, CodeTypeBenchmarkPrice> allCodeTypeBenchmarkPriceDic = new Dictionary<string, CodeTypeBenchmarkPrice>();

        public BenchmarkPriceViewModel(IBenchmarkPrice view) : base((IUserControl)view)
        {
            this.view = view;
            // Keyboard sprite input for every view arrives on this channel, and
            // ReceiveKeyboardMessage keeps only the messages this view sent.
            Messenger.Default.Register<KeyboardMessage>(this, MessageIDs.KeyBoardSprite, ReceiveKeyboardMessage);
            InitData();
        }

        /// <summary>
        /// 接受精灵智能录入信息
        /// </summary>
        /// <param name="keyboardMessage">精灵信息</param>
        void ReceiveKeyboardMessage(KeyboardMessage keyboardMessage)
        {
            if (view != keyboardMessage.Sender) return;
            AddCodeTypeBenchmarkPriceByKeyValue(keyboardMessage.NativeCodeID);
        }

        /// <summary>
        /// 添加品种基准价格
        /// </summary>
        /// <param name="codeId">合约ID</param>
        void AddCodeTypeBenchmarkPriceByKeyValue(NativeCodeID codeId)
        {
            // A contract with no property entity or no Category cannot be mapped to a code type,
            // so nothing is added, selected or scrolled.
            var cpe = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeId.id, true, false);
            if (cpe == null) return;
            if (string.IsNullOrEmpty(cpe.Category)) return;
            // Matches on CodeType alone, unlike BatchAddCodeTypeBenchmarkPrice, which also
            // compares the exchange. A category already in the grid under any exchange is only
            // selected, with a prompt.
            var allSame = CodeTypeBenchmarkPriceList.Where(it => it.CodeType == cpe.Category);
            if (allSame.Count() <= 0)
            {
                //添加
                var template = allCodeTypeBenchmarkPriceDic == null ? null : allCodeTypeBenchmarkPriceDic.Values.FirstOrDefault(it => it.CodeType == cpe.Category);
                // The first catalogue entry with this category is cloned, so edits in the grid
                // leave the dictionary template unchanged. A category missing from the catalogue
                // adds nothing. This path changes only the in-memory list.
                if (template != null)
                {
                    var cbp = template.Clone() as CodeTypeBenchmarkPrice;
                    CodeTypeBenchmarkPriceList.Add(cbp);
                    SelectedCodeTypeBenchmarkPrice = cbp;
                }
            }
            else
            {
                SelectedCodeTypeBenchmarkPrice = allSame.FirstOrDefault();
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "该品种的基准价格设置已添加，可以手动进行修改!");
            }
            // Scrolls to the new or existing row; if no template was found, it scrolls to whatever
            // was selected before.
            view.ScrollGridToDataRow(SelectedCodeTypeBenchmarkPrice);
        }

        void InitData()
        {
            LoadSysBenchmarkPriceSettings();
        }

        /// <summary>
        /// 导入csv数据
        /// </summary>
        /// <param name="fullFileName">文件路径</param>
        public void ImportCsv(string fullFileName)
        {
            List<CodeTypeBenchmarkPrice> retList = new List<CodeTypeBenchmarkPrice>();
            // Only Exch, CodeType and BenchmarkPrice are read, the same three columns ExportCsv
            // writes. SetSysBenchmarkPriceSettings fills in the other fields from the catalogue.
            var list = CsvHelper.ImportCSV<CodeTypeBenchmarkPriceExport>(fullFileName);
            if (list != null)
            {
                foreach (var item in list)
                {
                    var temp = new CodeTypeBenchmarkPrice
                    {
                        Exch = item.Exch,
                        CodeType = item.CodeType,
                        BenchmarkPrice = item.BenchmarkPrice
                    };
                    retList.Add(temp);
                }
            }
            // Replaces the whole grid rather than appending, and does not save. If the file yields
            // no rows, the empty list makes SetSysBenchmarkPriceSettings fall back to the full
            // catalogue.
            SetSysBenchmarkPriceSettings(retList);
        }

        /// <summary>
        /// 导出csv数据
        /// </summary>
        /// <param name="fullFileName">文件路径</param>
        public void ExportCsv(string fullFileName)
        {
            if (CodeTypeBenchmarkPriceList == null) return;
            var listTemp = new List<CodeTypeBenchmarkPriceExport>();

            foreach (var item in CodeTypeBenchmarkPriceList)
            {
                var temp = new CodeTypeBenchmarkPriceExport
                {
                    Exch = item.Exch,
                    CodeType = item.CodeType,
                    BenchmarkPrice = item.BenchmarkPrice
                };
                listTemp.Add(temp);
            }
            CsvHelper.ExportCSV(listTemp, fullFileName);
        }

        /// <summary>
        /// 获取系统配置中品种基准价格设置，以此为基础根据配置信息集合顺序更新
        /// </summary>
        void LoadSysBenchmarkPriceSettings()
        {
            // Reads the saved rows from SystemConfig.SysCodeTypeBenchmarkPriceFile; a null or
            // empty result is treated as having no saved settings.
            var list = Serializer.XmlDeserializerFromFile<List<CodeTypeBenchmarkPrice>>(SystemConfig.SysCodeTypeBenchmarkPriceFile);
            SetSysBenchmarkPriceSettings(list);
        }

        /// <summary>
        /// 设置列表
        /// </summary>
        /// <param name="list"></param>
        void SetSysBenchmarkPriceSettings(List<CodeTypeBenchmarkPrice> list)
        {
            var allList = CommonHelper.GetAllCodeTypeBenchmarkPrice();
            if (allList != null)
            {

                // The dictionary is rebuilt on every call, and when two catalogue entries share a
                // normalized key the later one wins. If the catalogue is null, the previous
                // dictionary is kept.
                allCodeTypeBenchmarkPriceDic.Clear();
                foreach (var item in allList)
                {
                    allCodeTypeBenchmarkPriceDic[CommonHelper.NormalizeCode(item.Exch, item.CodeType)] = item;
                }
            }

            // With no saved rows, the catalogue list itself becomes the grid content, so every
            // known code type is listed.
            if (list == null || list.Count <= 0)//设置列表
                list = allList;
            else
            {
                foreach (var item in list)
                {
                    var key = CommonHelper.NormalizeCode(item.Exch, item.CodeType);

                    // A saved row found in the catalogue keeps its own BenchmarkPrice but takes
                    // code, exchange, symbol name, CustomField1 and previous close from the
                    // catalogue, then recomputes its difference. A saved row not found stays
                    // exactly as saved.
                    if (allCodeTypeBenchmarkPriceDic.ContainsKey(key))
                    {
                        CodeTypeBenchmarkPrice tmp = allCodeTypeBenchmarkPriceDic[key];

                        item.Code = tmp.Code;
                        item.Exch = tmp.Exch;
                        item.SymbolName = tmp.SymbolName;
                        item.CustomField1 = tmp.CustomField1;
                        item.PreClosePrice = tmp.PreClosePrice;
                        item.UpdateDifference();
                    }
                }
            }

            // Events are suspended during the refill and ResetBindings then sends a single reset,
            // so the grid redraws once rather than once per added row.
            CodeTypeBenchmarkPriceList.RaiseListChangedEvents = false;//关闭列表的自动提示，提高效率
            CodeTypeBenchmarkPriceList.Clear();
            foreach (var item in list)
            {
                CodeTypeBenchmarkPriceList.Add(item);
            }
            CodeTypeBenchmarkPriceList.RaiseListChangedEvents = true;
            CodeTypeBenchmarkPriceList.ResetBindings();//刷新所有数据
        }

        public void BatchAddCodeTypeBenchmarkPrice(List<CategoryEntity> codeTypeBpList)
        {
            if (codeTypeBpList == null || allCodeTypeBenchmarkPriceDic == null) return;

            CodeTypeBenchmarkPrice lastCbp = null;
            foreach (var cg in codeTypeBpList)
            {
                // Rows are keyed by exchange plus CategoryID. A category missing from the
                // catalogue is skipped, and so is one already in the grid with the same CodeType
                // and Exch.
                var key = CommonHelper.NormalizeCode(cg.Exch, cg.CategoryID);
                if (allCodeTypeBenchmarkPriceDic.ContainsKey(key))
                {
                    if (!CodeTypeBenchmarkPriceList.Any(it => it.CodeType == cg.CategoryID && it.Exch == cg.Exch))
                    {
                        //添加
                        lastCbp = allCodeTypeBenchmarkPriceDic[key].Clone() as CodeTypeBenchmarkPrice;
                        CodeTypeBenchmarkPriceList.Add(lastCbp);
                    }
                }
            }
            // Only the last row added in this batch is selected and scrolled to; if none was added
            // the selection stays as it was. The list is saved even when nothing was added.
            if (lastCbp != null)
            {
                SelectedCodeTypeBenchmarkPrice = lastCbp;
                view.ScrollGridToDataRow(SelectedCodeTypeBenchmarkPrice);
            }
            SysGlobals.SaveFutureBenchmarkPriceSettings(CodeTypeBenchmarkPriceList.ToList());
        }

        /// <summary>
        /// 新增保存品种基准价格配置信息
        /// </summary>
        public void SaveCmdExecute()
        {
            SysGlobals.SaveFutureBenchmarkPriceSettings(CodeTypeBenchmarkPriceList.ToList());
            OnClosingRequest(new DialogEventArgs(true));
            // Listeners on RefreshSysSettings receive the ChangeBenchmarkPrice id and compare it
            // to decide whether to react; TradeFinishedDetailViewModel ignores every id other than
            // IsShowOrderInfo.
            Messenger.Default.Send<string>(MessageIDs.SettingIds.ChangeBenchmarkPrice, MessageIDs.RefreshSysSettings);

        }

        void SyncBenchmarkPriceCmdExecute(CodeTypeBenchmarkPrice codeTypeBenchmarkPrice)
        {
            if (codeTypeBenchmarkPrice == null) return;
            // UpdateDifference follows each benchmark change in this class so the row's difference
            // is recomputed from the new value.
            codeTypeBenchmarkPrice.BenchmarkPrice = codeTypeBenchmarkPrice.PreClosePrice;
            codeTypeBenchmarkPrice.UpdateDifference();
        }

        void BenchmarkPriceChangedCmdExecute(CodeTypeBenchmarkPrice codeTypeBenchmarkPrice)
        {
            if (codeTypeBenchmarkPrice == null) return;
            // Recomputes the difference of the row passed in only; nothing is saved here.
            codeTypeBenchmarkPrice.UpdateDifference();
        }

        public void SyncAllBenchmarkPriceCmdExecute()
        {
            foreach (var item in CodeTypeBenchmarkPriceList)
            {
                // Applies the same reset as SyncBenchmarkPriceCmdExecute to every row, in memory
                // only.
                item.BenchmarkPrice = item.PreClosePrice;
                item.UpdateDifference();
            }
        }

        public void DelCodeTypeBenchmarkPriceCmdExecute()
        {
            // Deletes the rows the view reports as selected and then saves what remains; a null
            // selection does nothing.
            var list = view.GetSelectedItems();
            if (list == null) return;
            for (int i = 0; i < list.Count; i++)
            {
                var item = list[i];
                if (item != null)
                    CodeTypeBenchmarkPriceList.Remove(item);
            }
            SysGlobals.SaveFutureBenchmarkPriceSettings(CodeTypeBenchmarkPriceList.ToList());
        }

    }
}
