using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Templates;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Common.CustomQuote;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// 点图 / K线图 控件的模型类
    /// </summary>
    public partial class KChartGraphUserControlModel : BaseGangedViewModel, IDocumentContent, IKChartGraphInstance
    {
        #region 保存为模板

        private void SaveAsTemplate_Executed(object[] obj)
        {
            KChartTemplateIdAndName tempInfo = obj[0] as KChartTemplateIdAndName;
            List<int> chartSize = obj[1] as List<int>;
            EKChartRelationFlag relationFlag = (EKChartRelationFlag)obj[2];

            KChartTemplateItemData itemData = new KChartTemplateItemData()
            {
                TacticSettings = TradeModel.ReadAllFormular().Select(c => new CTacticSetting(c.TacticSetting)).ToList(),
                ChartDivHeightSet = chartSize
            };

            int nLayerId = TradeModel.ReadMainGoodsLayerID();
            if (nLayerId != -1)
            {
                TradeGoodsModel tradeGoods = TradeModel.ReadTradeGoods(nLayerId);
                itemData.DataRangeSetting = new DataRangeSetting(tradeGoods.GoodsSetting.DataRangeSetting);
                itemData.KChartGoodsDataSetting = new KChartGoodsDataSetting(tradeGoods.GoodsSetting.KChartGoodsDataSetting);
            }

            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            InputText input = new InputText();
            input.Description = "模板名称:";
            // A system template is never offered as the default name, because saving under a
            // system template's name is rejected below.
            if (tempInfo == null || tempInfo.IsSystem) input.Input = string.Empty;
            else input.Input = tempInfo.Name;

            using (var form = moduleService.CreateUserControlForm(input, AppHelper.MainForm, true))
            {
                form.Text = "请输入要保存的模板名称";
                form.AcceptButton = input.btnOk;
                form.ShowInTaskbar = false;
                List<KChartTemplateIdAndName> templates = moduleService.GetKChartTemplateIdAndNames();
                input.CheckError = () =>
                {
                    string strName = input.Input.Trim();
                    if (string.IsNullOrEmpty(strName))
                        return "请输入模板名称！";
                    else if (!NormalCommon.IsValidCode(strName, false))
                        return "模板名称只能是字母、中文、数字或下划线！";

                    //检查是否重复
                    KChartTemplateIdAndName info = templates.FirstOrDefault(c => c.Name.Equals(strName));
                    if (info != null)
                    {
                        if (info.IsSystem)
                            return "与系统K线模板名称重复！";

                        // Answering No returns an error text, which keeps the dialog open so
                        // another name can be typed; answering Yes lets the save below overwrite
                        // the user template.
                        if (MessageBox.Show("与用户K线模板名称重复，是否覆盖", "是否覆盖", MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question) != DialogResult.Yes)
                            return "与用户K线模板名称重复！";
                    }

                    // Saving happens inside the validation callback, so the dialog stays open
                    // whenever a non-empty error text is returned, including a save failure
                    // reported by the service.
                    KeyValuePair<Guid, string> result = moduleService.SaveKChartTemplate(strName, itemData);
                    if (string.IsNullOrEmpty(result.Value))
                    {
                        // An empty Guid with no error text means nothing was saved, so the chart
                        // keeps its current template link.
                        if (!Guid.Empty.Equals(result.Key))
                        {
                            TradeModel.RelationItem.KChartTemplateId = result.Key;
                            if (!relationFlag.Equals(EKChartRelationFlag.None))
                            {
                                // The link is updated only after the new template id is stored on
                                // RelationItem, because ChangeTemplateLink reads the id from
                                // there.
                                ChangeTemplateLink(relationFlag, true);
                            }
                        }
                    }
                    return result.Value;
                };
                form.ShowDialog();
                //form.AcceptButton 和 input.CheckError 的引用无法被清除，若不清会引起内存泄露
                form.AcceptButton = null;
                input.CheckError = null;
            }
        }

        /// <summary>
        /// Links the current template to the chart's market type, category, exchange or
        /// classification. With isAdd false the relation is written with Guid.Empty, which clears
        /// the link at that level.
        /// </summary>
        public void ChangeTemplateLink(EKChartRelationFlag relationFlag, bool isAdd)
        {
            // An empty template is never linked or unlinked.
            if (TradeModel.IsEmptyTemplate()) return;

            Guid tempId = isAdd ? TradeModel.RelationItem.KChartTemplateId : Guid.Empty;
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            if (relationFlag == EKChartRelationFlag.QuotesType)
            {
                // The market-type link does not need an instrument code and is handled before the
                // code check; RelationItem is left unchanged here.
                if (QuotesType != null) moduleService.UpdateKChartTemplateRelation(QuotesType, tempId);
                return;
            }

            // Category, exchange and classification links all come from the current instrument, so
            // with no instrument code there is nothing to link.
            if (string.IsNullOrEmpty(CurCodeID.code)) return;

            //设置模板ID
            KChartRelationItem item = new KChartRelationItem() { KChartTemplateId = tempId };
            // Each level carries the fields of the wider levels as well, so a classification link
            // also holds the category and exchange.
            switch (relationFlag)
            {
                case EKChartRelationFlag.BigCategory:
                    item.Category = CurCodeID.category;
                    moduleService.UpdateKChartTemplateRelation(item);
                    break;
                case EKChartRelationFlag.Exchange:
                    item.Category = CurCodeID.category;
                    item.Exchange = CurCodeID.exch;
                    moduleService.UpdateKChartTemplateRelation(item);
                    break;
                case EKChartRelationFlag.Breeding:
                    item.Category = CurCodeID.category;
                    item.Exchange = CurCodeID.exch;
                    item.ClassifyID = GoodsPropertyService.Instance.GetCodeClassificationID(CurCodeID).ToString();
                    item.ClassifyName = GoodsPropertyService.Instance.GetCodeClassification(CurCodeID);
                    moduleService.UpdateKChartTemplateRelation(item);
                    break;
            }
            // Only an add replaces RelationItem; a removal leaves the chart's own template id as
            // it was.
            if (isAdd) TradeModel.RelationItem = item;
        }

        #endregion

        #region 头寸计算

        private void PositionCalculation_Executed()
        {
            if (ViewAction.CurrentKLineGraph == null) return;

            TradeGoodsModel tradeGoods = TradeModel.ReadTradeGoods(ViewAction.CurrentKLineGraph.LayerId);
            var posiServer = ServiceLocator.Current.GetInstance<IPositionCalculationService>();
            // The instrument code must be set before the control is built, because its ViewModel
            // is only created once the position-calculation control loads.
            posiServer.SetCodeID(tradeGoods.GoodsSetting.GoodsKey); //设置商品代码
            PositionCalculationUC uc = new PositionCalculationUC();
            var viewModel = uc.ViewModel;
            //必须先设置商品代码，因为ViewModel就是从头寸计算控件加载后才生成
            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            service.DialogUserControl(uc, new FormOptions("头寸计算", uc.Size, true));
        }

        #endregion

        #region 策略单元导入导出

        private void ImportTradeUnit_Executed()
        {
            OpenFileDialog openTradeUnit = new OpenFileDialog() { Multiselect = false };
            openTradeUnit.Title = "导入策略单元";
            openTradeUnit.Filter = "策略单元文件(*.xml)|*.xml";
            openTradeUnit.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            if (openTradeUnit.ShowDialog() != DialogResult.OK) return;

            string dlgFilename = openTradeUnit.FileName;
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(dlgFilename);
            TradeUnitModel tradeUnit = XmlSerialize.Deserialize<TradeUnitModel>(dlgFilename, "TradeUnit", true);
            if (tradeUnit == null)
            {
                ShowMessage(string.Format("文件： '{0}' 不是有效的策略单元文件，请检查后再试！", dlgFilename));
                return;
            }

            // A unit with no version number comes from an older format with no per-instrument
            // trade settings; these are migrated before the import.
            if (string.IsNullOrEmpty(tradeUnit.UnitVersion))
            {
                //早期的策略单元不包含每一个商品的交易属性，现在统一迁移到看盘窗口
                ServiceLocator.Current.GetInstance<IGoodsSettingService>().MigrateGoodsTradeSetting(tradeUnit);
            }
            ImportTradeUnit(tradeUnit);
        }

        private void ExportTradeUnit_Executed()
        {
            //添加本单元中包含的策略
            List<string> lsFormulars = new List<String>();
            // The default file name joins the strategy codes, then the main instrument code and
            // its range description, with underscores.
            foreach (var l in TradeModel.ReadAllFormular())
            {
                lsFormulars.Add(l.Code);
            }
            //添加主商品
            TradeGoodsModel g = TradeModel.ReadTradeGoods(MasterLineLayerId);
            if (g != null)
            {
                lsFormulars.Add(g.Code);
                lsFormulars.Add(g.GoodsSetting.DataRangeSetting.DataRange.TermDescEx);
            }

            //自动生成一个不存在的文件名
            string fileName = (lsFormulars.Count > 0) ? string.Join("_", lsFormulars) : m_strGroupName;
            int temp = 1;
            string filename1 = fileName;
            string fullName = Path.Combine(DefineHelper.Instance.LastWorkSpaceDirPath, filename1 + ".xml");
            // Counting starts from 2, so if "A.xml" exists the next tries are "A_2.xml", "A_3.xml"
            // and so on until a free name is found.
            while (File.Exists(fullName))
            {
                filename1 = string.Format("{0}_{1}", fileName, ++temp);
                fullName = Path.Combine(DefineHelper.Instance.LastWorkSpaceDirPath, filename1 + ".xml");
            }
            fileName = filename1;

            //将策略单元模型 序列化供 资费等处使用
            SaveFileDialog exportTradeUnit = new SaveFileDialog()
            {
                FileName = fileName,
                Filter = "策略单元文件(*.xml)|*.xml",
                InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath,
                Title = "导出策略单元"
            };
            if (exportTradeUnit.ShowDialog() != DialogResult.OK) return;

            string dlgFilename = exportTradeUnit.FileName;
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(dlgFilename);
            TradeUnitModel tradeUnit = TradeModel.ConvertToTradeUnit(true); 
            // A file name changed in the dialog is taken as a new unit name.
            tradeUnit.UnitName = Path.GetFileNameWithoutExtension(dlgFilename); //用户修改文件名称就认为修改了单元名称
            ServiceLocator.Current.GetInstance<IGoodsSettingService>().SaveTradeUnit(tradeUnit, dlgFilename);
        }

        #endregion

        #region 添加到自选组合

        private void AddToCustomQuote_Executed(CustomQuoteItem customQuoteItem)
        {
            if (ViewAction.CurrentKLineGraph == null || customQuoteItem == null) return;
            List<NativeCodeID> list = new List<NativeCodeID>();
            list.Add(ViewAction.CurrentKLineGraph.GoodsCode);
            CustomQuoteHelper.AddToCustomQuoteGroup(customQuoteItem.ID, list);
        }
        #endregion

        #region 策略管理命令

        private void EditorTactics_Executed()
        {
            if (ViewAction.CurrentIndicatorGraph == null) return;
            EditorTactics(ViewAction.CurrentIndicatorGraph.Indicatorinfo.Code);
        }

        public void EditorTactics(string code)
        {
            TradeFormularModel f = TradeModel.ReadTradeFormular(code);
            // Strategies without a master setting cannot be opened for editing, so the call is
            // ignored.
            if (f == null || f.TacticSetting.Master == null) return;
            OnDoubleClickStrategyName(f);
        }

        /// <summary>
        /// 从K线草图中删除
        /// </summary>
        private void DeleteTatics_Executed()
        {
            if (ViewAction.CurrentIndicatorGraph == null) return;
            var strCode = ViewAction.CurrentIndicatorGraph.Indicatorinfo.Code;

            bool isCurrentWorkspace;
            // A non-empty error text means the strategy may not be deleted; isCurrentWorkspace is
            // read only when the text is empty.
            var errorTipString = GetDeleteStrategyError(strCode,out isCurrentWorkspace);
            if (!string.IsNullOrEmpty(errorTipString))
            {
                MessageBox.Show(errorTipString, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // A formula that exists only in this workspace cannot be restored after deletion, so
            // the prompt warns about that.
            if (isCurrentWorkspace)
            {
                errorTipString = string.Format("公式[{0}]仅限本工作区可用，删除后不可恢复，是否继续删除？", strCode);
            }
            else
            {
                errorTipString = "您确定要删除选中的公式[" + strCode + "]吗？";
            }

            if (MessageBox.Show(errorTipString, "删除确认",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                DeleteStrategy(strCode);

                // The workspace is marked as changed only when the deletion is confirmed.
                WorkspaceIsChanged = true;
            }
        }

        #endregion

        #region 报单相关命令

        private void QuickSend_Executed()
        {
            //QuickSend快捷下单中不在跳出下单界面
        }

        private void CombiSend_Executed()
        {
            if (ViewAction.CurrentKLineGraph == null) return;
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPlaceOrder(ViewAction.CurrentKLineGraph.Owner, ViewAction.CurrentKLineGraph.GoodsCode);
        }

        private void EnableBatchSend_Executed()
        {
            if (ViewAction.CurrentKLineGraph == null) return;
            List<NativeCodeID> lst = new List<NativeCodeID>();
            lst.Add(ViewAction.CurrentKLineGraph.GoodsCode);
            ServiceLocator.Current.GetInstance<IModuleService>().
                ShowBatchOrder(ViewAction.CurrentKLineGraph.Owner, lst);
        }

        private void AppendToBatchSend_Executed()
        {
            if (ViewAction.CurrentKLineGraph == null) return;
            List<NativeCodeID> lst = new List<NativeCodeID>();
            lst.Add(ViewAction.CurrentKLineGraph.GoodsCode);
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAddToBatchOrder(null,lst);
        }

        #endregion

        #region 导出调试信息

        private void ExportDebugInfo_Executed()
        {
        }

        private void OutKLineData(TradeGoodsModel _TradeGoods)
        {
            String FilePath = Path.Combine(_ExportDebugInfoViewModel.OutPath,
                                           String.Format("{0}_{1}.csv", _TradeGoods.ID, _TradeGoods.Code));
            // An existing file is removed first; the writer below also overwrites, because its
            // append flag is false.
            File.Delete(FilePath);
            string TitleStr = "时间,开盘价,最高价,最低价,收盘价,成交量,持仓量";
            // Prices are written with the "F" format, which uses the current culture's default of
            // two decimals.
            string DataFormat = "{0:yyyy/MM/dd HH:mm:ss.fff},{1:F},{2:F},{3:F},{4:F},{5},{6}";

            List<NativeKLineData> KLineDatas = m_TradeSolutionService.ReadLayerKLineData(_TradeGoods.ID);
            using (StreamWriter sw = new StreamWriter(FilePath, false, System.Text.Encoding.UTF8))
            {
                sw.WriteLine(TitleStr);
                foreach (NativeKLineData val in KLineDatas)
                {
                    // Bar times are stored as long values and converted to DateTime with
                    // milliseconds for the output.
                    DateTime RefDateTime = val.Time.LongDateToDateTimeWithMS();
                    sw.WriteLine(DataFormat, RefDateTime, val.OpenPrice, val.HighPrice, val.LowPrice, val.ClosePrice,
                                 val.Vol, val.OpenInt);
                }
            }
        }

        private void OutStrategyData(TradeGoodsModel _TradeGoods, bool symble, bool plot, bool commentary)
        {
            //获取图层下面所有的公式输出
            NativeStrategyPrintData StrategyPrintData = m_TradeSolutionService.ReadStrategyPrintData(_TradeGoods.ID);
            List<NativeKLineData> KLineDatas = m_TradeSolutionService.ReadLayerKLineData(_TradeGoods.ID);
            int kLineCount = KLineDatas.Count;
            // With no bars there is no time to map any index onto, so nothing is written; this
            // return also keeps lastIndex from being -1.
            if (kLineCount == 0) return;
            int lastIndex = kLineCount - 1;
            if (symble)
            {
                Dictionary<long, NativeTradeSignal[]> tradeSignals = new Dictionary<long, NativeTradeSignal[]>();
                foreach (var item in StrategyPrintData.tradeSignals)
                {
                    // Each signal's key is used as a bar index; an index past the last bar is
                    // clamped to the last bar, so a signal reported beyond the loaded data is
                    // still written against the newest bar's time instead of throwing.
                    int index = (int)item.Key;
                    if (index >= kLineCount)
                        index = lastIndex;
                    // Dictionary.Add throws if two indexes map to the same bar time, which happens
                    // when more than one key is clamped to the last bar.
                    tradeSignals.Add(KLineDatas[index].Time, item.Value);
                }
                string filename1 = Path.Combine(_ExportDebugInfoViewModel.OutPath,
                                                String.Format("{0}_{1}_Strategy.csv", _TradeGoods.ID, _TradeGoods.Code));
                OutStrategySymble(filename1, tradeSignals);
            }
            if (plot)
            {
                Dictionary<long, Dictionary<string, Dictionary<String, NativePlotItem>>> plotitems =
                    new Dictionary<long, Dictionary<string, Dictionary<string, NativePlotItem>>>();
                //此处索引为K线图数据时间
                foreach (var item in StrategyPrintData.plotItems)
                {
                    // Plot keys are bar indexes like the signal keys; out-of-range indexes are
                    // clamped to the last bar, so the same duplicate-time rule applies to the Add
                    // below.
                    int index = (int)item.Key;
                    if (index >= kLineCount)
                        index = lastIndex;
                    plotitems.Add(KLineDatas[index].Time, item.Value);
                }
                string filename2 = Path.Combine(_ExportDebugInfoViewModel.OutPath,
                                                String.Format("{0}_{1}_Plot.csv", _TradeGoods.ID, _TradeGoods.Code));
                OutStrategyPlot(filename2, plotitems);
            }
            if (commentary)
            {
                Dictionary<long, Dictionary<string, string[]>> commentarys =
                    new Dictionary<long, Dictionary<string, string[]>>();
                foreach (var item in StrategyPrintData.allcommentarys)
                {
                    // Commentary keys follow the same index-to-time mapping; with 10 bars, indexes
                    // 9, 10 and 15 all become the time of bar 9.
                    int index = (int)item.Key;
                    if (index >= kLineCount)
                        index = lastIndex;
                    commentarys.Add(KLineDatas[index].Time, item.Value);
                }
                string filename3 = Path.Combine(_ExportDebugInfoViewModel.OutPath,
                                                String.Format("{0}_{1}_Commentary.csv", _TradeGoods.ID, _TradeGoods.Code));
                OutStrategyCommentary(filename3, commentarys);
            }
        }

        private void OutStrategySymble(string filename, Dictionary<long, NativeTradeSignal[]> tradeSignals)
        {
            File.Delete(filename);
            string TitleStr = "Direct,Position,DealTime,Price,Quantity,OpenDeals,StrategyName";
            string DataFormat = "{0},{1},{2:yyyy/MM/dd HH:mm:ss.fff},{3:F},{4},{5},{6}";
            CTradeSolutionSpi.CLayerTradeSignal LayerTradeSignal = new CTradeSolutionSpi.CLayerTradeSignal();
            // Per-bar signals are turned into a flat list of trades before writing; each row
            // carries its open deals as one text field.
            List<TradeSignal> tradeSignalList = LayerTradeSignal.HandleBarTradeSignal(tradeSignals);
            using (StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
            {
                sw.WriteLine(TitleStr);
                foreach (TradeSignal val in tradeSignalList)
                {
                    sw.WriteLine(DataFormat, val.direct, val.psType, val.dealTime.LongDateToDateTimeWithMS(),
                                 val.avgPrice, val.quantity, FormartOpenDealDesc(val.openDeals), val.strategyName);
                }
            }
        }

        /// <summary>
        /// Builds "time(flag)" entries separated by commas and drops the trailing comma; an empty
        /// dictionary gives an empty string. The embedded commas split this field into extra CSV
        /// columns.
        /// </summary>
        private String FormartOpenDealDesc(Dictionary<long, bool> openDeals)
        {
            // The capacity is only a size hint of about 50 characters per entry.
            StringBuilder OpenDesc = new StringBuilder(openDeals.Count * 50);
            foreach (var openDeal in openDeals)
            {
                OpenDesc.AppendFormat("{0:yyyy/MM/dd HH:mm:ss fff}({1})", openDeal.Key.LongDateToDateTimeWithMS(),
                                      openDeal.Value);
                OpenDesc.Append(",");
            }
            if (OpenDesc.Length > 0)
                OpenDesc.Remove(OpenDesc.Length - 1, 1);
            return OpenDesc.ToString();
        }

        private void OutStrategyPlot(string filename,
            Dictionary<long, Dictionary<string, Dictionary<string, NativePlotItem>>> plotitems)
        {
            File.Delete(filename);
            string TitleStr = "DealTime,StrategyName,PlotName,DataType,DataValue,Locator,Color";
            string DataFormat = "{0:yyyy/MM/dd HH:mm:ss.fff},{1},{2},{3},{4},{5},{6}";

            using (StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
            {
                sw.WriteLine(TitleStr);
                List<long> LKLineDateTimes = plotitems.Keys.ToList();
                // Dictionary order is not defined, so keys are sorted to write rows in time order.
                LKLineDateTimes.Sort();
                foreach (long LKLineDateTime in LKLineDateTimes)
                {
                    var ValueAry = plotitems[LKLineDateTime];
                    DateTime RefDateTime = LKLineDateTime.LongDateToDateTimeWithMS();
                    foreach (var val in ValueAry)
                    {
                        foreach (var val1 in val.Value)
                        {
                            string ValType = "", ValVal = "";
                            // Any other item type is written with empty type and value fields.
                            switch (val1.Value.nType)
                            {
                                case NativePlotItemType.Bool:
                                    ValType = "Bool";
                                    ValVal = val1.Value.bBoolValue.ToString();
                                    break;
                                case NativePlotItemType.Numeric:
                                    ValType = "Numeric";
                                    ValVal = val1.Value.dDoubleValue.ToString();
                                    break;
                                case NativePlotItemType.String:
                                    ValType = "String";
                                    ValVal = val1.Value.strStringValue;
                                    break;
                            }
                            sw.WriteLine(DataFormat, RefDateTime, val.Key, val1.Key, ValType, ValVal,
                                         (int)val1.Value.dLocator, val1.Value.nColor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This overload takes comments without strategy names and writes an empty strategy column.
        /// </summary>
        private void OutStrategyCommentary(string filename, Dictionary<long, string[]> commentarys)
        {
            File.Delete(filename);
            string TitleStr = "DealTime,StrategyName,Commentary";
            string DataFormat = "{0:yyyy/MM/dd HH:mm:ss.fff},{1},{2}";
            using (StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
            {
                sw.WriteLine(TitleStr);
                List<long> LKLineDateTimes = commentarys.Keys.ToList();
                LKLineDateTimes.Sort();
                foreach (long LKLineDateTime in LKLineDateTimes)
                {
                    var ValueAry = commentarys[LKLineDateTime];
                    DateTime RefDateTime = LKLineDateTime.LongDateToDateTimeWithMS();
                    foreach (var val in ValueAry)
                    {
                        sw.WriteLine(DataFormat, RefDateTime, string.Empty, val);
                    }
                }
            }
        }

        /// <summary>
        /// Comments are grouped by bar time and then by strategy name; each comment becomes one
        /// row.
        /// </summary>
        private void OutStrategyCommentary(string filename,
                                           Dictionary<long, Dictionary<string, string[]>> commentarys)
        {
            File.Delete(filename);
            string TitleStr = "DealTime,StrategyName,Commentary";
            string DataFormat = "{0:yyyy/MM/dd HH:mm:ss.fff},{1},{2}";
            using (StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
            {
                sw.WriteLine(TitleStr);
                List<long> LKLineDateTimes = commentarys.Keys.ToList();
                LKLineDateTimes.Sort();
                foreach (long LKLineDateTime in LKLineDateTimes)
                {
                    var ValueAry = commentarys[LKLineDateTime];
                    DateTime RefDateTime = LKLineDateTime.LongDateToDateTimeWithMS();
                    foreach (var val in ValueAry)
                    {
                        foreach (string comment in val.Value)
                        {
                            sw.WriteLine(DataFormat, RefDateTime, val.Key, comment);
                        }
                    }
                }
            }
        }
        #endregion

        #region IDocumentContent

        public IDocumentOwner DocumentOwner { get; set; }
        public void OnClose(CancelEventArgs e) { }
        public void OnDestroy()
        { }

        public object Title { get; private set; }

        #endregion

        #region 指定添加策略，指定策略+商品 的右键菜单事件的执行命令委托

        private void AddTactic()
        {
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Tactic, OnTacticInserted, true,
                false, false);
        }

        private void AddTacticAndGoods()
        {
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Goods | ESearchType.Tactic, AppendGoodsTactic_Inserted, 
                true, false,false);
        }

        //插入策略处理事件
        private void OnTacticInserted(object sender, InsertedEventArgs e)
        {
            // An empty or missing insert list does nothing.
            if (e.InsertTacticItems == null || e.InsertTacticItems.Count == 0) return;
            HandleInsertTacticItems(e);
        }

        /// <summary>
        ///替换策略参数
        /// </summary>
        /// <param name="lsTactics">替换为的策略参数</param>
        /// <param name="lsSelects">当前选择策略参数</param>
        private Boolean ResetTacticParameters(List<CTacticSetting> lsTactics,
            List<CTacticsParameterSelect> lsSelects)
        {
            Boolean bResult = false;
            foreach (var item in lsSelects)
            {
                if (item.bSelected)
                {
                    // Matching by strategy code and parameter name is ordinal and case-sensitive;
                    // selections with no matching strategy or parameter are skipped.
                    var tmpSetting = lsTactics.FirstOrDefault(c => String.Compare(c.Master.Code, item.strTacticCode) == 0);
                    if (tmpSetting != null)
                    {
                        CTacticsParameter tmpParameter = tmpSetting.Parameters.Find(
                            c => String.Compare(c.Name, item.Parameter.Name) == 0);
                        if (tmpParameter != null)
                        {
                            if (String.Compare(tmpParameter.Value, item.Parameter.Value) != 0)
                            {
                                tmpParameter.Value = item.Parameter.Value;
                                bResult = true;
                            }
                        }
                    }
                }
            }
            return bResult;
        }
        
        /// <summary>
        /// 指定增加商品 执行事件
        /// </summary>
        private void AddGoods()
        {
            ClientHelper.ShowInsertGoodsTactic(ESearchType.Goods, OnGoodsInserted, true, 
                false, false);
        }
        /// <summary>
        /// 指定添加商品回调方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGoodsInserted(object sender, InsertedEventArgs e)
        {
            AppendChildGoods(e.InsertGoodsItems);
        }


        /// <summary>
        /// 添加图表数据源。添加成功后，会自动联机加载数据
        /// </summary>
        /// <param name="insertGoodsItems">添加的商品序列</param>
        /// <param name="appendDisplayModel">添加图表源的显示模式（叠加、新图层）</param>
        public void AppendChildGoods(List<GoodsItem> insertGoodsItems,
            EDataSourceDisplayMode appendDisplayModel = EDataSourceDisplayMode.On)
        {
            if (insertGoodsItems == null || insertGoodsItems.Count == 0) return;

            // With no current chart layer or layer data, the new instruments get a default data
            // range; otherwise they share the main layer's range setting.
            DataRangeSetting mainGoodsDataRangeSetting = null;
            if (ViewAction.CurrentKLineGraph == null)
                mainGoodsDataRangeSetting = new DataRangeSetting();
            else
            {
                TradeGoodsModel g = TradeModel.ReadTradeGoods(ViewAction.CurrentKLineGraph.LayerId);
                if (g == null)
                    mainGoodsDataRangeSetting = new DataRangeSetting();
                else
                    mainGoodsDataRangeSetting = g.GoodsSetting.DataRangeSetting;
            }

            AppendChildGoods(insertGoodsItems, mainGoodsDataRangeSetting,appendDisplayModel);
            // The workspace is marked as changed even when the call above adds nothing.
            WorkspaceIsChanged = true;
        }

        #endregion
    }
}
