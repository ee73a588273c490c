using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Mvvm;
using torsafen;
using LanroVik;
using BriviVik.Base;
using BriviVik.Common;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Interface;
using BriviVik.Common.Quote;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using Microsoft.Practices.ServiceLocation;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 策略交易模块-ViewModel
    /// </summary>
    public partial class ProgramTradeViewModel : BaseDocumentGangedViewModel
    {
        /// <summary>
        /// Collects the distinct goods keys of the selected contracts that hold a position on the
        /// side chosen in the dialog. Long takes precedence over short, and net is used only when
        /// neither is enabled. Keys keep first-seen order across units.
        /// </summary>
        private List<GoodsKey> ReadPositionGoodsList(List<CTradeUnitSelectedGoodsEx> listSelectedGoods, AddToCustQuoteViewModel custQuoteViewModel)
        {
            Dictionary<GoodsKey, bool> dicGoods = new Dictionary<GoodsKey, bool>();
            List<GoodsKey> listGoodsKey = new List<GoodsKey>();
            if (custQuoteViewModel.EnableLongPosition)
            {
                foreach (CTradeUnitSelectedGoodsEx selItem in listSelectedGoods)
                {
                    Dictionary<int, GoodsKey> dicIdGoods = ReadGoodsKeyDicOnTradeUnit(selItem.TradeUnit);
                    foreach (TradeBaseModel treeUnitModel in selItem.SelectedGoodsList)
                    {
                        // A contract is skipped when its GoodsID is not among the unit's own
                        // goods, so selected rows without a matching goods entry never reach the
                        // quote list.
                        if (treeUnitModel.PositionLong != 0 && dicIdGoods.ContainsKey(treeUnitModel.GoodsID))
                        {
                            GoodsKey goodsKey = dicIdGoods[treeUnitModel.GoodsID];
                            // The same contract held by several units is added only once; the
                            // dictionary gives constant-time lookup while the list keeps the
                            // order.
                            if (!dicGoods.ContainsKey(goodsKey))
                            {
                                dicGoods.Add(goodsKey, true);
                                listGoodsKey.Add(goodsKey);
                            }
                        }
                    }
                }
            }
            else if (custQuoteViewModel.EnableShortPosition)
            {
                foreach (CTradeUnitSelectedGoodsEx selItem in listSelectedGoods)
                {
                    Dictionary<int, GoodsKey> dicIdGoods = ReadGoodsKeyDicOnTradeUnit(selItem.TradeUnit);
                    foreach (TradeBaseModel treeUnitModel in selItem.SelectedGoodsList)
                    {
                        // Same rule as the long branch, testing the short position instead.
                        if (treeUnitModel.PositionShort != 0 && dicIdGoods.ContainsKey(treeUnitModel.GoodsID))
                        {
                            GoodsKey goodsKey = dicIdGoods[treeUnitModel.GoodsID];
                            if (!dicGoods.ContainsKey(goodsKey))
                            {
                                dicGoods.Add(goodsKey, true);
                                listGoodsKey.Add(goodsKey);
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (CTradeUnitSelectedGoodsEx selItem in listSelectedGoods)
                {
                    Dictionary<int, GoodsKey>  dicIdGoods = ReadGoodsKeyDicOnTradeUnit(selItem.TradeUnit);
                    
                    foreach (TradeBaseModel treeUnitModel in selItem.SelectedGoodsList)
                    {
                        // Net position, so a contract whose long and short cancel to zero is left
                        // out.
                        if (treeUnitModel.PositionNet != 0 && dicIdGoods.ContainsKey(treeUnitModel.GoodsID))
                        {
                            GoodsKey goodsKey = dicIdGoods[treeUnitModel.GoodsID];
                            if (!dicGoods.ContainsKey(goodsKey))
                            {
                                dicGoods.Add(goodsKey, true);
                                listGoodsKey.Add(goodsKey);
                            }
                        }
                    }
                }
            }
            
            return listGoodsKey;
        }

        /// <summary>
        /// Maps goods ID to goods key for one unit. When IDs repeat, the first goods entry wins and
        /// later ones are ignored instead of throwing.
        /// </summary>
        private Dictionary<int, GoodsKey> ReadGoodsKeyDicOnTradeUnit(TradeUnitModel tradeUnit)
        {
            Dictionary<int, GoodsKey> dicIdGoods = new Dictionary<int, GoodsKey>();
            foreach (TradeGoodsModel goodsModel in tradeUnit.Goods)
            {
                if (!dicIdGoods.ContainsKey(goodsModel.ID))
                {
                    dicIdGoods.Add(goodsModel.ID, goodsModel.GoodsSetting.GoodsKey);
                }
            }
            return dicIdGoods;
        }
        /// <summary>
        /// 添加到指定的报价列表
        /// </summary>
        private void AddToCustomQuoteGroup(string customQuoteId, List<GoodsKey> listGoods)
        {
            // 1 添加到本地
            List<NativeCodeID> codeIDs = new List<NativeCodeID>();
            // Kept parallel to codeIDs so the comment lookup below covers exactly the codes being
            // added.
            List<long> codeIDLongs = new List<long>();
            Dictionary<long, string> addCodes = new Dictionary<long, string>();

            foreach (GoodsKey lGoods in listGoods)
            {
                codeIDs.Add(lGoods.ConvertToCodeID());
                codeIDLongs.Add(lGoods.nCodeID);
                // Dictionary.Add throws on a repeated nCodeID, so listGoods must not contain two
                // keys with the same code id.
                addCodes.Add(lGoods.nCodeID, "交易单元");
            }
            // The codes go into the quote group first; the remark is written afterwards.
            CustomQuoteHelper.AddToCustomQuoteGroup(customQuoteId, codeIDs);
            // 2 添加其他备注
            var markList = CodeMarkHelper.GetCodeComments(codeIDLongs);

            // Only the codes added here get mark slot 1 set. Other entries returned by
            // GetCodeComments are saved back as returned.
            foreach (var item in markList)
            {
                if (addCodes.ContainsKey(item.CodeID))
                {
                    item.SetMark(1, addCodes[item.CodeID]);
                }
            }
            CodeMarkHelper.SaveCodeComments(markList);
        }
        private bool BatchInsertOptimizeTask_CanExecuted()
        {
            return true;
        }
        private void BatchInsertOptimizeTask_Executed()
        {
            // Aborts without a message of its own; the permission query shows any prompt.
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(NativePrivilegeType.PSA_BATCHOPTIMIZE, true).Enable)
            {
                return;
            }

            // Only loaded units are queued. Units that are selected but not yet loaded are dropped
            // before counting, so they never show up as failures.
            List<TradeUnitModel> lstTradeUnitModels = ReadSelectedTradeUnit(false, false).Where(c => c.Loaded).ToList();
            if (lstTradeUnitModels.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            IBatchOptimizeService batchOptimizeService = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            ITacticManagerService tacticManagerService = ServiceLocator.Current.GetInstance<ITacticManagerService>();

            int nSuccess = 0;
            bool bEmptyKline = false;
            bool bEmptyTatic = false;
            bool bErrTactic = false;
            bool bInsertFailed = false;
            foreach (TradeUnitModel unitModel in lstTradeUnitModels)
            {
                // Each check below marks one failure reason and moves to the next unit, so one bad
                // unit does not stop the batch.
                if (unitModel.Goods.Count() == 0)
                {
                    bEmptyKline = true;
                    continue;
                }

                // Only formulas flagged as available for optimizing are checked and queued. A unit
                // with formulas but none flagged counts as having no strategy.
                List<TradeFormularModel> lstTradeStrategys = unitModel.Formulars.Where(c => c.TacticSetting.AvailabOptimizing).ToList();
                if (lstTradeStrategys.Count == 0)
                {
                    bEmptyTatic = true;
                    continue;
                }
                bool bTestErrTactic = false;
                foreach (TradeFormularModel lstStrategy in lstTradeStrategys)
                {
                    // One unresolvable strategy disqualifies the whole unit, not just that
                    // formula.
                    if (tacticManagerService.GetStrategy(lstStrategy.Code, true, lstStrategy.TacticSetting.Master.Author) == null)
                    {
                        bTestErrTactic = true;
                        break;
                    }
                }
                if (bTestErrTactic)
                {
                    bErrTactic = true;
                    continue;
                }
                //  读单元配置
                using (CNativeTradeSolution cnativeTradeSolution=  m_ProgramTradeService.ReadTradeSolution(unitModel))
                {
                    COptimizeSetting  optimizeSetting = batchOptimizeService.GetOptimizeSetting(unitModel);
                    if (optimizeSetting == null)
                    {
                        // A unit without an optimize setting is skipped without setting any flag.
                        // It still lowers nSuccess, so the partial-failure message can list fewer
                        // reasons than skipped units, or none at all.
                        continue;
                    }
                    //  设置单元参数
                    COptimizeRptArgs pOptimizeArgs = new COptimizeRptArgs(unitModel.GroupName, unitModel.UnitName,
                        unitModel.Goods, cnativeTradeSolution,
                        optimizeSetting, BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting, unitModel.StrategyTradeSetting.TradeSetting);
                    // Applies the unit's own trade setting on top of the global report calc
                    // setting passed to the constructor.
                    pOptimizeArgs.ReportCalcSetting.Update(unitModel.StrategyTradeSetting.TradeSetting);

                    if (batchOptimizeService.PushTasksFast(pOptimizeArgs, true))
                    {
                        nSuccess++;
                    }
                    else
                    {
                        bInsertFailed = true;
                    }
                }
            }
            // Saved once after the loop, even when no task was pushed.
            batchOptimizeService.SaveTaskProfile();
            List<string> lstErr = new List<string>();
            if (bEmptyKline)
            {
                lstErr.Add("无合约数据");
            }
            if (bEmptyTatic)
            {
                lstErr.Add("无交易策略");
            }
            if (bErrTactic)
            {
                lstErr.Add("策略无效");
            }
            if (bInsertFailed)
            {
                lstErr.Add("调用新建优化任务失败");
            }

            // Worked example: 5 loaded units, 3 pushed, gives the partial message; 0 pushed gives
            // the full failure message; 5 pushed gives success.
            if (nSuccess == 0)
            {
                MessageBoxService.ShowMessage(string.Format("新建优化任务失败，原因：{0}", string.Join( ",",lstErr)), "提示",
                        MessageButton.OK, MessageIcon.Information);
            }
            else if(lstTradeUnitModels.Count != nSuccess)
            {
                MessageBoxService.ShowMessage(string.Format("部分新建优化任务失败，原因：{0}", string.Join(",", lstErr)), "提示",
                      MessageButton.OK, MessageIcon.Information);
            }
            else
            {
                MessageBoxService.ShowMessage("已新建优化任务！", "提示",
                   MessageButton.OK, MessageIcon.Information);
            }


        }

        #region 性能测试报告

        /// <summary>
        /// 性能测试报告_校验
        /// </summary>
        /// <returns></returns>
        private bool ProfitTest_CanExecuted()
        {
            return true;
        }

        /// <summary>
        /// Opens one portfolio report for all selected loaded units. The formula checks run only on
        /// the current unit; the author-conflict check covers every selected unit.
        /// </summary>
        private void ProfitTest_Executed()
        {
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(NativePrivilegeType.PSA_PERFORMTEST, true).Enable)
            {
                return;
            }

            // Both flags are required: Loaded for data and IsStatuLoaded for status.
            if (CurrentTradeUnit == null || !CurrentTradeUnit.DataObject.Loaded || !CurrentTradeUnit.DataObject.IsStatuLoaded)
            {
                this.MessageBoxService.ShowMessage("请选择加载完成的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            List<TradeFormularModel> lstTradeFormularModels = CurrentTradeUnit.DataObject.Formulars.Where(c => c.TacticSetting.AvailabOptimizing).ToList();
            if (lstTradeFormularModels.Count == 0)
            {
                this.MessageBoxService.ShowMessage("不存在有效的交易策略性能测试报告，请检查公式应用！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            ITacticManagerService tacticManagerService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            foreach (TradeFormularModel lstTradeFormularModel in lstTradeFormularModels)
            {
                // The first missing strategy stops the report, and its code is named in the
                // message.
                if (tacticManagerService.GetStrategy(lstTradeFormularModel.Code, true, lstTradeFormularModel.TacticSetting.Master.Author) == null)
                {
                    this.MessageBoxService.ShowMessage(string.Format("{0}已从公式列表中删除，不允许性能测试报告！",
                        lstTradeFormularModel.Code), "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
            }

            // This is a deferred query. Count() and the Select below each re-run
            // ReadSelectedTradeTreeUnits and the filter.
            IEnumerable<TradeTreeUnitModel> lstTradeTreeUnitModels = ReadSelectedTradeTreeUnits(false).Where(c => c.DataObject.Loaded);

            // Formula code maps to the set of authors seen so far. Two authors under one code
            // block the report, because the combined report cannot tell them apart.
            Dictionary<string, HashSet<string>> dicUnitCodeAuthors = new Dictionary<string, HashSet<string>>();
            bool bHasDifferentFormulaUnits = false;
            foreach (TradeTreeUnitModel treeUnitModel in lstTradeTreeUnitModels)
            {
                foreach (TradeFormularModel formularModel in treeUnitModel.DataObject.Formulars)
                {
                    HashSet<String> lstAuthors = null;
                    if (dicUnitCodeAuthors.ContainsKey(formularModel.Code))
                    {
                        lstAuthors = dicUnitCodeAuthors[formularModel.Code];
                    }
                    else
                    {
                        lstAuthors = new HashSet<string>();
                        dicUnitCodeAuthors.Add(formularModel.Code, lstAuthors);
                    }
                    if (!lstAuthors.Contains(formularModel.Author))
                    {
                        lstAuthors.Add(formularModel.Author);
                    }
                    if (lstAuthors.Count > 1)
                    {
                        bHasDifferentFormulaUnits = true;
                        // Break leaves only the inner loop. The flag is already set, and the outer
                        // loop finishes without changing the result.
                        break;
                    }
                }
            }
            if (bHasDifferentFormulaUnits)
            {
                this.MessageBoxService.ShowMessage("不允许有不同来源，相同名称的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }


            // Checked after the conflict scan; an empty selection passes that scan trivially.
            if (lstTradeTreeUnitModels.Count() < 1)
            {
                this.MessageBoxService.ShowMessage("未选择有效单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            ServiceLocator.Current.GetInstance<IModuleService>().ShowOnlyPortfolioReport(new CombiRptLoadDataArgs()
            {
                ReportSource = EReportSource.PortfolioReport,
                WorkSpace = ProgramTradeService.WorkSpaceName,
                ExInfos = lstTradeTreeUnitModels.Select(c => new CAddDataSrcArg(ProgramTradeService.WorkSpaceName,
                    c.DataObject, ProgramTradeService.ReadTradeSolution(c.DataObject), c.DataObject.Goods)).ToList()
            });
        }
        #endregion


        private void LayerDetailData_Executed()
        {
            // The second argument differs from the optimize path's ReadSelectedTradeUnit(false,
            // false); only loaded units are passed on.
            List<CTradeUnitSelectedGoods> lstSelectedTradeUnit = ReadTradeUnitSelectedGoods(false, true).Where(c => c.TradeUnit.Loaded).ToList();
            if (lstSelectedTradeUnit.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择加载完成的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<LayerDataTreeUnitModel> items = m_ProgramTradeService.GetLayerDetailDatas(lstSelectedTradeUnit);
            // A null or empty result from the service is shown as a retrieval failure.
            if (items == null || items.Count < 1)
            {
                this.MessageBoxService.ShowMessage("获取数据失败！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            TradeUnitLayerDataUC layerDataView = new TradeUnitLayerDataUC();
            layerDataView.ViewModel.Init(items);
            // Non-modal, resizable window that shows in the taskbar.
            FormOptions encyFormOptions = new FormOptions(layerDataView.ViewModel.Title as string)
            {
                ShowMinimizeBox = true,
                ShowMaximizeBox = true,
                ShowInTaskbar = true,
                NoResize = false,
                ShowDialog = false,
                FormSize = new Size((int)(872 * Win32Helper.ScaleX), (int)(590 * Win32Helper.ScaleY)),
                StartPosition = FormStartPosition.CenterScreen
            };
            ServiceLocator.Current.GetInstance<IModuleService>().ShowUserControl(layerDataView, encyFormOptions);
        }


        /// <summary>
        /// 导出资金曲线
        /// </summary>
        private void ExportCapital_Executed()
        {
            List<TradeUnitModel> tradeUnits = ReadSelectedTradeUnit(false, true);
            tradeUnits = tradeUnits.Where(c => c.Loaded).ToList();
            if (tradeUnits.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择加载完成的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // ToDictionary throws if two selected units share an ID.
            Dictionary<int, TradeUnitModel> ids = tradeUnits.ToDictionary(c => c.ID);
            TradeUnitModel firstUnit = tradeUnits.First();
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // The default name comes from the first selected unit only, even when several are
            // exported.
            saveFileDialog.FileName = firstUnit.FileName + "策略单元";
            saveFileDialog.Filter = "策略单元资金文件(*.csv)|*.csv";
            saveFileDialog.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            saveFileDialog.Title = "导出策略单元资金";

            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Remembered so the next dialog opens in the same folder.
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(saveFileDialog.FileName);

            try
            {
                //  按分组_单元导出多个文件
                ExportUnitHisCapitals(saveFileDialog.FileName, ids);
            }
            catch (Exception ee)
            {
                // Errors are only logged; the user gets no message.
                CyvaNix.Log.Logger.Error("导出策略单元资金出错", ee);
            }
        }
        /// <summary>
        /// Writes three CSV files next to strFilePath: capital, layer positions and layer signals,
        /// each named from its base name plus a suffix. Row i of nativeUnitCapitals is read as the
        /// result for nativeIds[i], so the service must fill the array in the same order and
        /// length.
        /// </summary>
        private void ExportUnitCapitals(String strFilePath, Dictionary<int, TradeUnitModel> ids)
        {
            string dirPath = Path.GetDirectoryName(strFilePath);
            string fileName = Path.GetFileNameWithoutExtension(strFilePath);
            NativeUnitCapital[] nativeUnitCapitals = null;
            // Fixes one key order that is used both for the native call and for the indexed loops
            // below.
            int[] nativeIds = ids.Keys.ToArray();

            m_ProgramTradeService.getUnitCapitals(nativeIds, ref  nativeUnitCapitals);
            #region 导出资金
            string unitCapitalPath = Path.Combine(dirPath, fileName + "_资金数据.csv");
            // FileMode.Truncate requires an existing file and throws otherwise.
            FileCommon.FileIsExits(unitCapitalPath);
            // Each file has its own try, so a failure in one still lets the next file be written.
            try
            {
                List<string> lstHeaders = new List<string>() { "分组", "单元名", "初始资金", "占用保证金", "可用资金", "平仓盈亏", "浮动盈亏", "总盈亏", "动态权益", "最大回撤", "最大回撤比率" };
                FileStream fs1 = new FileStream(unitCapitalPath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                fs1.SetLength(0);//首先把文件清空了。
                // Encoding.Default is the system ANSI code page, which spreadsheet tools on the
                // same machine read directly for the Chinese headers.
                StreamWriter sw1 = new StreamWriter(fs1, Encoding.Default);
                sw1.WriteLine(string.Join(",", lstHeaders));//先写表头

                // Values are written unquoted, so each field is expected to contain no comma.
                for (int i = 0; i < nativeIds.Length; i++)
                {
                    TradeUnitModel overviewModel;
                    if (ids.TryGetValue(nativeIds[i], out overviewModel))
                    {
                        NativeUnitCapital unitCapital = nativeUnitCapitals[i];
                        sw1.WriteLine(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}",
                            overviewModel.GroupName, overviewModel.UnitName,
                            unitCapital.initCapital, unitCapital.usedMargin, unitCapital.currentCapital,
                            unitCapital.netProfit, unitCapital.positionProfit, unitCapital.totalProfit,
                            unitCapital.currentEquity, unitCapital.maxDrawDown, unitCapital.maxDrawDownRatio));
                    }
                }

                sw1.Close();
                fs1.Close();
            }
            catch
            {
            }
            #endregion
            #region 导出图层持仓
            string unitPositionPath = Path.Combine(dirPath, fileName + "_图层持仓.csv");
            FileCommon.FileIsExits(unitPositionPath);
            try
            {
                List<string> lstHeaders = new List<string>() { "分组", "单元名", "合约", "多头持仓", "空头持仓" };
                FileStream fs2 = new FileStream(unitPositionPath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                fs2.SetLength(0);//首先把文件清空了。
                StreamWriter sw2 = new StreamWriter(fs2, Encoding.Default);
                sw2.WriteLine(string.Join(",", lstHeaders));//先写表头

                for (int i = 0; i < nativeIds.Length; i++)
                {
                    TradeUnitModel overviewModel;
                    if (ids.TryGetValue(nativeIds[i], out overviewModel))
                    {
                        NativeUnitCapital unitCapital = nativeUnitCapitals[i];
                        // A unit with no layer positions writes no rows, not even its names.
                        if (unitCapital.layerPositions != null)
                        {
                            foreach (NativeLayerPosition layerPosition in unitCapital.layerPositions)
                            {
                                sw2.WriteLine(overviewModel.GroupName + "," + overviewModel.UnitName + "," +
                                            layerPosition.code + "," + layerPosition.longPos + "," + layerPosition.shortPos);
                            }
                        }
                    }
                }

                sw2.Close();
                fs2.Close();
            }
            catch
            {
            }
            #endregion
            #region 导出图层信号
            string unitSingalPath = Path.Combine(dirPath, fileName + "_图层信号.csv");
            FileCommon.FileIsExits(unitSingalPath);
            try
            {
                List<string> lstHeaders = new List<string>() { "分组", "单元名", "图层", "合约", "时间", "买卖方向", "开平方向", "交易数量", "价格", "公式" };
                FileStream fs3 = new FileStream(unitSingalPath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                fs3.SetLength(0);//首先把文件清空了。
                StreamWriter sw3 = new StreamWriter(fs3, Encoding.Default);
                sw3.WriteLine(string.Join(",", lstHeaders));//先写表头

                for (int i = 0; i < nativeIds.Length; i++)
                {
                    TradeUnitModel overviewModel;
                    if (ids.TryGetValue(nativeIds[i], out overviewModel))
                    {
                        NativeUnitCapital unitCapital = nativeUnitCapitals[i];
                        // The layer number is the position of the list in showSingals, starting at
                        // 0.
                        int index = 0;
                        if (unitCapital.showSingals != null)
                        {
                            foreach (List<NativeShowSingal> nativeShowSingals in unitCapital.showSingals)
                            {
                                foreach (NativeShowSingal nativeShowSingal in nativeShowSingals)
                                {
                                    sw3.WriteLine(string.Format("{0},{1},{2}, {3},{4},{5},{6},{7},{8},{9}",
                                        overviewModel.GroupName, overviewModel.UnitName, index, nativeShowSingal.code, nativeShowSingal.time,
                                        nativeShowSingal.buyOrSell, nativeShowSingal.entryOrExit, nativeShowSingal.size,
                                        nativeShowSingal.price, nativeShowSingal.formula));
                                }
                                // Incremented per layer even when that layer has no signals, so
                                // the numbers stay aligned with the layer positions.
                                index++;
                            }
                        }
                    }
                }

                sw3.Close();
                fs3.Close();
            }
            catch
            {

            }
            #endregion
        }
    }
}
