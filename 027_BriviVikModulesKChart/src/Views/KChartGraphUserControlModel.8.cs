using System;
using System.Collections.Generic;
using System.Linq;

using DevExpress.Mvvm;

using torsafen;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// K线视图的视图模型
    /// </summary>
    public partial class KChartGraphUserControlModel : BaseGangedViewModel, IDocumentContent, IKChartGraphInstance
    {
        public static bool EnableBatchGoodsSetting = true;

        private void SetWindowCaption()
        {
            // When there is no cached unit, the caption becomes null.
            var caption = this.cacheUnitName?.GroupName;
            this.m_window.Text = caption;
            this.Title = caption;
        }

        #region 引入新品种

        private void AppendChildGoods(List<GoodsItem> lsGoods, DataRangeSetting setting, EDataSourceDisplayMode displayModel = EDataSourceDisplayMode.Off)
        {
            StartOrStop(false);

            var intBackGroundcount = TradeModel.DisplayGoodsCount;
            var model = EDataSourceDisplayMode.Off;
            foreach (var goodsitem in lsGoods)
            {
                var dateRangeSetting = new DataRangeSetting(setting);
                dateRangeSetting.DataRange.GoodsKey = new GoodsKey(goodsitem.CodeID);
                // The count starts from the graphs already shown and is compared with <=, so one
                // more background layer than ChildGraphLimit can be admitted. Layers past that, or
                // all of them when InterfaceAgent is requested, are added as interface-agent
                // layers.
                if (intBackGroundcount <= ChildGraphLimit &&
                    displayModel != EDataSourceDisplayMode.On)
                {
                    model = EDataSourceDisplayMode.Off;
                    intBackGroundcount += 1;
                }
                else
                {
                    model = EDataSourceDisplayMode.On;
                }
                InternalInsertChildInstrument(dateRangeSetting, model);
            }

            StartOrStop(true);
        }

        /// <summary>
        /// 批量添加子品种
        /// </summary>
        private void AppendChildGoods(List<GoodsSettingModel> lsGoods)
        {
            var intBackGroundcount = TradeModel.DisplayGoodsCount;

            var lsTradeGoods = new List<TradeGoodsModel>();

            foreach (var _GoodsItem in lsGoods)
            {
                if (_GoodsItem.Display == EDataSourceDisplayMode.Off)
                {
                    // A layer asked for as a background agent is demoted to an interface agent
                    // once the shown count passes ChildGraphLimit. The caller's settings object is
                    // changed in place.
                    if (intBackGroundcount > ChildGraphLimit)
                    {
                        _GoodsItem.Display = EDataSourceDisplayMode.On;
                    }
                    else
                    {
                        intBackGroundcount += 1;
                    }
                }

                var layerIndex = m_TradeSolutionService.GetNewLayerIndex();

                // When no free layer index is available the instrument is skipped. It is neither
                // added to the model nor sent to the solution service.
                if (layerIndex < 0)
                {
                    continue;
                }

                var _TradeGoods = new TradeGoodsModel(_GoodsItem) { ID = layerIndex, LayerIndex = layerIndex };

                _TradeGoods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = this.TradeQuoteType;

                // This is read before the layer is added, so the first visible background layer
                // becomes the master instrument and the rest become children.
                bool bHaveShowLayer = this.TradeModel.IsHaveShowLayer();

                TradeModel.AddTradeGoods(_TradeGoods);

                if (_GoodsItem.Display == EDataSourceDisplayMode.Off)
                {
                    // View inserts are queued rather than run here, so they happen after the model
                    // and the solution service hold the new layers. Interface-agent layers get no
                    // view layer at all.
                    m_ViewActionQueue.Enqueue(() =>
                    {
                        if (!bHaveShowLayer)
                        {
                            ViewAction.InsertMasterInstrument(_TradeGoods.ID, _TradeGoods.Seq, _GoodsItem.DataRangeSetting, _TradeGoods.Digits, _TradeGoods.Source);
                        }
                        else
                        {
                            ViewAction.InsertChildInstrument(_TradeGoods.ID, _TradeGoods.Seq, _GoodsItem.DataRangeSetting, _TradeGoods.Digits);
                        }
                        ViewAction.SetKLineStyle(_TradeGoods.ID, _GoodsItem.GoodsLineSetting);
                    });
                }
                lsTradeGoods.Add(_TradeGoods);
            }

            m_TradeSolutionService.InsertChildInstrument(lsTradeGoods);
        }

        #endregion 引入新品种

        /// <summary>
        /// K线子图个数上限
        /// </summary>
        public static int ChildGraphLimit
        {
            get
            {
                if (SysGlobals.GlSysSettings == null || SysGlobals.GlSysSettings.SysTradeSettings == null)
                {
                    return 3;
                }
                // A configured limit counts the master graph, so one is taken off for child
                // graphs. For example, a limit of 4 gives 3 children. Values below 1 fall back to
                // 3, and so do values above 16 unless running as the terminal build.
                if (SysGlobals.GlSysSettings.SysTradeSettings.DisplayGraphLimit >= 1 &&
                    (SysGlobals.GlSysSettings.SysTradeSettings.DisplayGraphLimit <= 16 ||
                    AppHelper.IsCydaVik))
                {
                    return SysGlobals.GlSysSettings.SysTradeSettings.DisplayGraphLimit - 1;
                }
                return 3;
            }
        }

        /// <summary>
        /// 应用修改时间周期，将其周期保存到KChart数据编辑服务
        /// </summary>
        /// <param name="dataRangeSetting"></param>
        public void ApplyTermChanged(DataRangeSetting dataRangeSetting)
        {
            IGoodsSettingService service = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IGoodsSettingService>();

            if (service != null)
            {
                service.CopyToCommoditySettingsEntity(dataRangeSetting, this.CommoditySettings, EDataRangeCopyFlag.Term);
                this.FireTimeTypeChanged();
            }
        }

        /// <summary>
        /// 变更周期
        /// </summary>
        /// <param name="tType"></param>
        public void ChangeTerm(NativeTimeType tType)
        {
            switch (tType)
            {
                case NativeTimeType.S10:
                    this.ChangeTerm(false, ETerm.Tick, 1);
                    break;

                // This enum value maps to a 10-second period, not 15.
                case NativeTimeType.EnumTimeTypeSecond15:
                    this.ChangeTerm(false, ETerm.Seconds, 10);
                    break;

                case NativeTimeType.M1:
                    this.ChangeTerm(false, ETerm.Minitus, 1);
                    break;

                case NativeTimeType.M5:
                    this.ChangeTerm(false, ETerm.Minitus, 5);
                    break;

                case NativeTimeType.M15:
                    this.ChangeTerm(false, ETerm.Minitus, 15);
                    break;

                case NativeTimeType.M30:
                    this.ChangeTerm(false, ETerm.Minitus, 30);
                    break;

                case NativeTimeType.H1:
                    this.ChangeTerm(false, ETerm.Hour, 1);
                    break;

                case NativeTimeType.H4:
                    this.ChangeTerm(false, ETerm.Hour, 4);
                    break;

                case NativeTimeType.D1:
                    this.ChangeTerm(false, ETerm.Day, 1);
                    break;

                case NativeTimeType.W1:
                    this.ChangeTerm(false, ETerm.Week, 1);
                    break;

                case NativeTimeType.MON1:
                    this.ChangeTerm(false, ETerm.Month, 1);
                    break;

                // The default value of NativeTimeType opens the batch goods setting instead of
                // changing the period.
                case default(NativeTimeType):
                    KLineBatchGoodsSetting_Executed();
                    break;
            }
        }
        /// <summary>
        /// 变更周期
        /// </summary>
        public void ChangeTerm(bool enablenvalue, ETerm term, int termvale)
        {
            if (this.ViewAction.CurrentKLineGraph == null)
            {
                return;
            }

            // Period changes are blocked for formula-generated layers. Calculation is resumed and
            // the period check marks are reset before returning, so the pause never stays in
            // effect.
            this.CloseInsertGoodsTactic();

            /* 支持自动暂停和启动 */
            this.StartOrStop(false);

            TradeGoodsModel tradeGoods = this.TradeModel.ReadTradeGoods(this.ViewAction.CurrentKLineGraph.LayerId);

            if (tradeGoods.Source == eTradeGoodsSource.Formular)
            {
                CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("图层:{0}-{1}({2}),是公式产生的图层，不可以切换周期!", tradeGoods.Code, tradeGoods.TermDesc, tradeGoods.Abbr));

                /* 恢复自动暂停和启动 */
                this.StartOrStop(true);

                this.ViewAction.ApplyTermCheckStatus();
                return;
            }
            DataRangeSetting dateRangeSetting = new DataRangeSetting(tradeGoods.GoodsSetting.DataRangeSetting);

            dateRangeSetting.DataRange.EnableNValue = enablenvalue;
            dateRangeSetting.DataRange.Term = term;
            // When the N value is enabled, the layer keeps its own NValue and the given value is
            // ignored.
            if (!enablenvalue)
            {
                dateRangeSetting.DataRange.NValue = termvale;
            }

            this.ChangeInstrument(tradeGoods.ID, dateRangeSetting, tradeGoods.GoodsSetting.KChartGoodsDataSetting);

            // The commodity-wide period is updated only when the current graph is the master layer
            // and goods-change handling is on.
            if (this.ViewAction.CurrentKLineGraph.LayerId == masterLayerIndex && this.IsHandleGoodsChanged)
            {
                this.ApplyTermChanged(dateRangeSetting);
            }

            /* 恢复自动暂停和启动 */
            this.StartOrStop(true);

            this.WorkspaceIsChanged = true;
        }

        private void DeleteInstrument(List<TradeGoodsModel> listTradeGoods)
        {
            foreach (TradeGoodsModel tradeGoods in listTradeGoods)
            {
                var layerIndex = tradeGoods.LayerIndex;

                this.TradeModel.DeleteTradeGoods(layerIndex);

                this.ViewAction.DeleteInstrument(layerIndex);

                m_htRefreshLayer.Remove(layerIndex);
            }

            m_TradeSolutionService.RemoveAllIntrument();
        }

        /// <summary>
        ///   生成一套新的图
        /// </summary>
        /// <param name="bUseMainGoodsDataRange"></param>
        /// <param name="lsOldGoods"></param>
        /// <param name="lsGoods"></param>
        private string CoverGoods(List<TradeGoodsModel> lsOldGoods, List<GoodsSettingModel> lsGoods, bool bUseMainGoodsDataRange)
        {
            // DeleteAll is set only when a replacement set follows, so the deletes below can tell
            // a full swap apart from a plain clear.
            this.TradeModel.DeleteAll = lsGoods.Count > 0;
            this.DeleteInstrument(lsOldGoods);

            this.ViewAction.SignalGraph.ClearData();
            this.ViewAction.ClearIndicatorData();
            this.ViewAction.ClearKLineData();
            m_htRefreshLayer.Clear();

            // With nothing to add, the chart is left empty after the clears above, and strategies
            // are not reinserted.
            if (lsGoods.Count < 1)
            {
                return string.Empty;
            }
            var lsOldTactics = new List<CTacticSetting>();

            // The current strategies are captured and removed before the new instruments are
            // added, then reinserted afterwards, so they are rebuilt against the new master layer.
            foreach (var formula in this.TradeModel.ReadAllFormular())
            {
                lsOldTactics.Add(formula.TacticSetting);
                this.ViewAction.DeleteStrategy(formula.Code);
                ViewAction.ClearKLineData();
            }
            GoodsSettingModel goodsSetting = lsGoods.First();

            // The first goods in the list becomes the current code and the source of the
            // commodity-wide period.
            m_CurCodeID = goodsSetting.GoodsKey.ConvertToCodeID();

            AppendChildGoods(lsGoods);

            this.ViewAction.InsertStrategyes(lsOldTactics);

            if (this.IsHandleGoodsChanged)
            {
                IGoodsSettingService service = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IGoodsSettingService>();

                if (service != null)
                {
                    DataRangeSetting dateRangeSetting = new DataRangeSetting(goodsSetting.DataRangeSetting);
                    dateRangeSetting.DataRange.GoodsKey = new GoodsKey(goodsSetting.DataRangeSetting.DataRange.GoodsKey);
                    service.CopyToCommoditySettingsEntity(dateRangeSetting, this.CommoditySettings, EDataRangeCopyFlag.Term | EDataRangeCopyFlag.Term | EDataRangeCopyFlag.Range);
                    this.FireTimeTypeChanged();
                }
            }

            // A single instrument skips restoring the display settings of strategy goods.
            if (lsGoods.Count == 1)
            {
                this.RefreshTermCheckStatus(this.ViewAction.CurrentKLineGraph);
                return string.Empty;
            }
            else
            {
                this.TradeModel.RestoreTacticGoodsDisplaySetting();
            }

            this.RefreshTermCheckStatus(this.ViewAction.CurrentKLineGraph);

            return string.Empty;
        }


        #region K线策略

        //KChart -> 指标 + 策略
        private void ApplyToKChart(ETacticInsertFlag InsertFlag, CKChartTemplate template)
        {
            // Goods are replaced only when both the chart and the template hold instruments. An
            // empty template never clears the chart.
            if (template.KChartTemplateType == EKChartCopyFlag.None)
            {
                return;
            }
            if ((template.KChartTemplateType & EKChartCopyFlag.KChart) == EKChartCopyFlag.KChart)
            {
                var lsOldGoods = this.TradeModel.ReadAllTradeGoods();
                var lsGoods = template.GoodsSettings.Where(c => c.Source == eTradeGoodsSource.User).ToList();

                if (lsOldGoods.Count > 0 && lsGoods.Count > 0)
                {
                    this.CoverGoods(lsOldGoods, lsGoods, false);
                }
            }

            //策略
            if ((template.KChartTemplateType & EKChartCopyFlag.Tactics) == EKChartCopyFlag.Tactics)
            {
                var lsAllTactics = template.TacticSettings;
                // None means overwrite. All strategies are cleared and the template set is
                // inserted. An empty template therefore leaves no strategies.
                if (InsertFlag == ETacticInsertFlag.ClearOld)
                {
                    //覆盖
                    this.ClearStrategyes(false);
                    var lsNewTactics = BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.GetNewTacticSettings(lsAllTactics);
                    if (lsNewTactics.Count > 0)
                    {
                        this.InsertStrategyes(lsNewTactics);
                    }
                    return;
                }
                else if (InsertFlag == ETacticInsertFlag.Delete_NotExist)
                {
                    var lsOldFormulas = this.TradeModel.ReadAllFormular().FindAll(c => lsAllTactics.Any(t => BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.IsTheSameTactic(c.TacticSetting, t)));
                    foreach (var item in lsOldFormulas)
                    {
                        this.DeleteStrategy(item.Code);
                    }
                }
                else if (InsertFlag == ETacticInsertFlag.Insert_SwapSame)
                {
                    var lsNewTactics = BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.GetNewTacticSettings(lsAllTactics);
                    var lsOldFormulas = this.TradeModel.ReadAllFormular().FindAll(c => lsNewTactics.Any(t => BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.IsTheSameTactic(c.TacticSetting, t)));

                    foreach (var item in lsOldFormulas)
                    {
                        this.DeleteStrategy(item.Code);
                    }
                    if (lsNewTactics.Count > 0)
                    {
                        this.InsertStrategyes(lsNewTactics);
                    }
                    return;
                }
                else if (InsertFlag == ETacticInsertFlag.Insert_OnlyNew)
                {
                    //只插入新增的
                    var lsOldFormulas = this.TradeModel.ReadAllFormular();
                    var lsNewTactics = BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.GetNewTacticSettings(lsAllTactics.Where(c => !lsOldFormulas.Any(old => BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.IsTheSameTactic(old.TacticSetting, c))).ToList());

                    if (lsNewTactics.Count > 0)
                    {
                        this.InsertStrategyes(lsNewTactics);
                    }
                }
                else
                {
                    // Any other flag re-inserts fresh copies of only the template strategies
                    // already on the chart. The existing ones are not removed first.
                    var lsOldFormulas = this.TradeModel.ReadAllFormular();

                    var lsOldTactics = lsAllTactics.FindAll(c => lsOldFormulas.Any(old => BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.IsTheSameTactic(old.TacticSetting, c)));

                    var lsNewTactics = BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.GetNewTacticSettings(lsOldTactics);
                    if (lsNewTactics.Count > 0)
                    {
                        this.InsertStrategyes(lsNewTactics);
                    }
                }
            }
        }
        #endregion

        #region 启动停止与自动启动

        #region 重新加载策略
        private void HandleReLoadTactics(object sender, ReLoadTacticEventArgs arg)
        {
            if (arg.Tactics == null || arg.Tactics.Count < 1)
            {
                return;
            }
            var lsFromulas = this.TradeModel.ReadAllFormular();
            if (lsFromulas.Count < 1)
            {
                return;
            }

            // Keys are compared with the native strategy key comparer. A later duplicate key in
            // the event replaces an earlier one.
            var dtTactics = new Dictionary<CNativeStrategyKey, CFuncModel>(new CNativeStrategyKeyComparer());

            foreach (var item in arg.Tactics)
            {
                dtTactics[item.NativeStrategyKey] = item;
            }

            var lsExistFormulas = lsFromulas.Where(c => dtTactics.ContainsKey(c.TacticSetting.Master.NativeStrategyKey)).ToList();

            if (lsExistFormulas.Count < 1)
            {
                return;
            }

            // On removal, only the chart strategies named in the event are deleted.
            if (arg.IsRemove)
            {
                foreach (var formula in lsExistFormulas)
                {
                    this.DeleteStrategy(formula.Code);
                }
            }
            else
            {
                var lsNewTactics = new List<CTacticSetting>();
                // The full list is rebuilt in chart order. Changed strategies become fresh copies
                // that keep the old enabled flag and any parameter values whose names still match.
                // Unchanged ones are kept as they are, so clearing and reinserting all of them
                // keeps the order.
                foreach (var formula in lsFromulas)
                {
                    CFuncModel funcInfo;
                    if (dtTactics.TryGetValue(formula.TacticSetting.Master.NativeStrategyKey, out funcInfo))
                    {
                        var _NewTactic = new CTacticSetting(funcInfo, true);
                        _NewTactic.Enabled = formula.TacticSetting.Enabled;

                        //恢复子件的属性值
                        foreach (var param in _NewTactic.Parameters)
                        {
                            var oldparam = formula.TacticSetting.Parameters.Find(c => string.Compare(c.Name, param.Name) == 0);

                            if (oldparam != null)
                            {
                                param.Value = oldparam.Value;
                            }
                        }
                        lsNewTactics.Add(_NewTactic);
                    }
                    else
                    {
                        lsNewTactics.Add(formula.TacticSetting);
                    }
                }
                // The clear and reinsert are queued and run through the view action queue, not
                // inline.
                this.m_ViewActionQueue.Enqueue(() =>
                {
                    this.ClearStrategyes(false);

                    this.InsertStrategyes(lsNewTactics);

                    this.WorkspaceIsChanged = true;
                });
            }
        }
        #endregion
        /// <summary>
        /// 是否自动启动模式以及自动启动了
        /// </summary>
        /// <returns></returns>
        public bool IsStartEnable()
        {
            return m_startEnable;
        }

        public void StartOrStop(bool start)
        {
            if (!start)
            {
                this.m_TradeSolutionService.PauseStrategy();
                return;
            }

            // Once the promotion checks have passed, later starts run directly. The flag is never
            // reset here, so the checks run at most until they first succeed.
            if (this.m_startEnable)
            {
                this.m_TradeSolutionService.StartStrategy();
                return;
            }
            else //是否弹促销广告
            {
                // Both the instrument keys and the strategy settings must pass the promotion
                // check. Otherwise calculation stays paused.
                if (CheckShowPromotion(this.TradeModel.ReadAllTradeGoods().Where(c => c.Source == eTradeGoodsSource.User).Select(c => c.GoodsSetting.GoodsKey).ToList())
            && CheckShowPromotion(this.TradeModel.ReadAllFormular().Select(c => c.TacticSetting).ToList()))
                {
                    this.m_startEnable = true;
                    this.m_TradeSolutionService.StartStrategy();
                }
            }
        }
        #endregion

        #region 图层创建状态
        internal bool LayerCreated { get; private set; }

        internal void ResetLayerCreated()
        {
            LayerCreated = false;
        }
        #endregion

        #region 增长采样数目
        /// <summary>
        /// 增加采样数目并重新加载数据
        /// </summary>
        /// <returns></returns>
        public bool ReloadByChangeDataRange()
        {
            var lsGoods = this.TradeModel.ReadAllTradeGoods();
            if (!this.IsAllowDataRangeZoom(lsGoods))
            {
                return false;
            }
            this.ChangeSampleCount += 1;

            // Strategy calculation is paused while every layer is reloaded, then resumed once at
            // the end. Resuming may run the promotion check.
            this.StartOrStop(false);
            foreach (var goods in lsGoods)
            {
                var dateRangeSetting = new DataRangeSetting(goods.GoodsSetting.DataRangeSetting);

                // The sample count grows by 1000 per accepted zoom on top of the original count.
                // For example, with an original count of 2000, the third zoom asks for 2000 + 3 *
                // 1000 = 5000 bars.
                dateRangeSetting.SampleValue = this.OrgSampleCount + this.ChangeSampleCount * 1000;
                dateRangeSetting.SampleSettingToDataRange();

                this.ChangeInstrument(goods.ID, dateRangeSetting, goods.GoodsSetting.KChartGoodsDataSetting);
            }
            this.StartOrStop(true);
            return true;
        }
        #endregion          

        #region 键盘操作，增加增加采样技术
        /// <summary>
        /// 是否允许数据区间放大
        /// </summary>
        /// <returns></returns>
        private bool IsAllowDataRangeZoom(List<TradeGoodsModel> lsGoods)
        {
            //是否频繁触发
            var isFrequent = DateTime.Now.Subtract(this.lastPressKeyTime) < SysGlobals.MouseWheelRepeatTime;
            const int repaireCount = 100;
            // The timestamp is updated before the checks, so even a refused call restarts the
            // repeat window.
            lastPressKeyTime = DateTime.Now;

            // Zoom is refused on a repeat within the mouse-wheel repeat time, with no layers, in
            // auto status, when the first layer is not a last-N range, or when the chart already
            // holds 100 or more bars fewer than that range asks for. In that last case the
            // previous request has not been filled yet. Only the first layer is checked, and it
            // stands for all layers.
            if (isFrequent || lsGoods.Count < 1 || this.TradeModel.IsStatuAuto ||
                lsGoods[0].GoodsSetting.DataRangeSetting.DataRange.RangeType != NativeDataRangeType.SAMPLESIZE ||
                this.ViewAction.View.KLineChart.tradeChart.DataSource.Default.RowCount + repaireCount < lsGoods[0].GoodsSetting.DataRangeSetting.DataRange.RangeValue)
            {
                return false;
            }
            // Two qualifying calls are needed per zoom. The first only arms the flag and returns
            // false, and the second returns true and disarms it. Any refused call in between
            // leaves the flag as it was.
            if (!this.isReadyZoom)
            {
                this.isReadyZoom = true;
                return false;
            }
            this.isReadyZoom = false;
            return true;
        }
        #endregion
    }
}
