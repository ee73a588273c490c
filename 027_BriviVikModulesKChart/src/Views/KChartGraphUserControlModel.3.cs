using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using torsafen;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Log;

namespace BriviVik.Modules.KChart.Views
{
    public partial class KChartGraphUserControlModel : BaseGangedViewModel, IDocumentContent, IKChartGraphInstance
    {
        #region 交易单元

        /// <summary>
        /// 批量插入品种
        /// </summary>
        /// <param name="listGoodsSetting"></param>
        public void BatchInsertInstrument(List<GoodsSettingModel> listGoodsSetting)
        {
            if (listGoodsSetting.Count == 0) return;
            List<TradeGoodsModel> list_TradeGoods = new List<TradeGoodsModel>(listGoodsSetting.Count);
            GoodsSettingModel goodsSetting = listGoodsSetting[0];
            //插入master，必须先执行
            int layerId = m_TradeSolutionService.GetNewLayerIndex();
            // A negative index means no layer is available. The batch is abandoned before anything
            // is added to the model or view.
            if (layerId < 0)
            {
                this.ShowMessage("插入合约失败!");
                return;
            }
            #region 恢复存储，批量合约过滤一个
            // If the new master's layer already holds goods, the whole batch is dropped, so
            // restoring a stored chart can never overwrite an existing layer. The layer index
            // obtained above is not handed back in that case.
            var exists = TradeModel.ReadTradeGoods(layerId);
            if (exists != null)
            {
                Logger.Error(string.Format("KChart Exist GoodsID:{0}, OldGoods:{1},{2}, NewGoods:{3}, SolutionID:{4}",
                    exists.ID, exists.Code, exists.Abbr, goodsSetting.GoodsCode, TradeModel.SolutionID));
                return;
            }
            #endregion 恢复存储
            // The first entry is always the master, and masterLayerIndex records its layer.
            // SwitchInstrument later compares against it to decide whether the chart-wide code ID
            // must follow a switch.
            masterLayerIndex = layerId;
            TradeGoodsModel _TradeGoods = new TradeGoodsModel(goodsSetting)
            {
                ID = layerId,
                LayerIndex = layerId
            };
            list_TradeGoods.Add(_TradeGoods);
            _TradeGoods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = this.TradeQuoteType;
            this.TradeModel.AddTradeGoods(_TradeGoods);

            this.m_CurCodeID = _TradeGoods.GoodsSetting.DataRangeSetting.DataRange.GoodsKey.ConvertToCodeID();
            // The master is drawn at once instead of through the queue, so it exists before any
            // queued slave insert runs.
            if (this.ViewAction != null && goodsSetting.IsDisplay)
            {
                this.ViewAction.InsertMasterInstrument(layerId, _TradeGoods.Seq, goodsSetting.DataRangeSetting, _TradeGoods.Digits, _TradeGoods.Source);
                this.ViewAction.SetKLineStyle(layerId, goodsSetting.GoodsLineSetting);
            }
            //插入slavers
            int bglimit = TradeModel.DisplayGoodsCount;
            for (int i = 1; i < listGoodsSetting.Count; i++)
            {
                GoodsSettingModel item = listGoodsSetting[i];

                // 免费合约添加个数控制
                if (item.Display == EDataSourceDisplayMode.On)
                {
                    // bglimit starts at the count already displayed and grows by one per visible
                    // slave. Once it exceeds ChildGraphLimit, later visible slaves are kept in the
                    // model but marked Hidden. For example, with a limit of 3 and 2 already shown,
                    // slaves three and four stay visible, and the fifth and later become Hidden.
                    if (bglimit > ChildGraphLimit)
                    {
                        item.Display = EDataSourceDisplayMode.Off;
                    }
                    else
                        bglimit++;
                }

                int layerId1 = m_TradeSolutionService.GetNewLayerIndex();
                if (layerId1 >= 0)
                {
                    TradeGoodsModel tradegoods = new TradeGoodsModel(item)
                    {
                        ID = layerId1,
                        LayerIndex = layerId1
                    };
                    tradegoods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = this.TradeQuoteType;
                    // This is read before AddTradeGoods so it reflects only layers that existed
                    // earlier. The queued action uses it to decide whether this goods becomes the
                    // master graph or a child graph.
                    var is_haveShow = TradeModel.IsHaveShowLayer();
                    this.TradeModel.AddTradeGoods(tradegoods);

                    if (item.Display == EDataSourceDisplayMode.On)
                    {
                        // Drawing is deferred through the view-action queue, so the graph updates
                        // run later. That is why is_haveShow is captured now and not re-read
                        // inside the lambda.
                        m_ViewActionQueue.Enqueue(() =>
                            {
                                if (!is_haveShow)
                                {
                                    this.ViewAction.InsertMasterInstrument(tradegoods.ID, tradegoods.Seq, item.DataRangeSetting, tradegoods.Digits, tradegoods.Source);
                                }
                                else
                                {
                                    this.ViewAction.InsertChildInstrument(tradegoods.ID, tradegoods.Seq, item.DataRangeSetting, tradegoods.Digits);
                                }
                                this.ViewAction.SetKLineStyle(tradegoods.ID, item.GoodsLineSetting);
                            });
                    }

                    list_TradeGoods.Add(tradegoods);
                }
            }
            //服务端处理
            m_TradeSolutionService.InsertChildInstrument(list_TradeGoods);
        }

        private void InternalInsertChildInstrument(DataRangeSetting goods, EDataSourceDisplayMode displaymode)
        {
            var goodsSetting = m_GoodsSettingService.GetGoodsSettingModelFromDefault(goods.DataRange.GoodsKey, false);
            goodsSetting.DataRangeSetting = goods;
            goodsSetting.Display = displaymode;
            // When the master graph comes from the service, a new instrument replaces the master
            // instead of being stacked as a child.
            if (this.ViewAction.MasterKLineGraphSource == eTradeGoodsSource.User)
            {
                this.SwitchMasterInstrument(goodsSetting);
            }
            else
            {
                this.InsertChildInstrument(goodsSetting);
            }
        }

        /// <summary>
        /// 切换MasterInstrument
        /// </summary>
        /// <param name="goodsSetting"></param>
        public void SwitchMasterInstrument(GoodsSettingModel goodsSetting)
        {
            int layerId = m_TradeSolutionService.GetNewLayerIndex();
            if (layerId < 0)
            {
                return;
            }
            int seq = layerId;
            TradeGoodsModel _TradeGoods = new TradeGoodsModel(goodsSetting)
            {
                ID = layerId,
                LayerIndex = layerId
            };
            _TradeGoods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = this.TradeQuoteType;
            this.TradeModel.AddTradeGoods(_TradeGoods);
            // 显示图层进行切换
            if (goodsSetting.Display == EDataSourceDisplayMode.On)
            {
                // Every strategy is removed from the view before the master switch and re-added
                // afterwards, so the strategies are redrawn against the new master graph.
                var temp = new List<CTacticSetting>();
                //显示策略切换
                foreach (var formular in this.TradeModel.ReadAllFormular())
                {
                    temp.Add(formular.TacticSetting);
                    ViewAction.DeleteStrategy(formular.Code);
                }
                //显示品种切换
                var switchResult = this.ViewAction.SwitchMasterInstrument(_TradeGoods.ID, _TradeGoods.Seq, goodsSetting.DataRangeSetting, _TradeGoods.Digits, goodsSetting.Source);
                this.ViewAction.SetKLineStyle(layerId, goodsSetting.GoodsLineSetting);

                //如果图层需要切换
                var temp2 = this.TradeModel.ReadTradeGoods(switchResult);
                if (temp2 != null)
                {
                    // 刷新线段显示
                    this.ViewAction.SetKLineStyle(switchResult, temp2.GoodsSetting.GoodsLineSetting);
                }
                this.ViewAction.InsertStrategyes(temp);
            }
            //服务端处理
            m_TradeSolutionService.InsertChildInstrument(_TradeGoods, () =>
            {
                //成功
            }, () =>
            {
                //失败   
                this.TradeModel.DeleteTradeGoods(_TradeGoods.ID);
                if (goodsSetting.Display == EDataSourceDisplayMode.On)
                {
                    m_ViewActionQueue.Enqueue(() =>
                    {
                        this.ViewAction.DeleteInstrument(_TradeGoods.ID);
                    });
                }

                m_ViewActionQueue.Enqueue(() =>
                {
                    this.ShowMessage("插入合约失败!");
                });
            });
        }

        /// <summary>
        /// 插入子Instrument
        /// </summary>
        /// <param name="_GoodsSetting"></param>
        /// <param name="refid"></param>
        [Command(false)]
        public void InsertChildInstrument(GoodsSettingModel _GoodsSetting, string refid = "")
        {
            int layerId = m_TradeSolutionService.GetNewLayerIndex();
            if (layerId < 0)
            {
                return;
            }
            int seq = layerId;
            TradeGoodsModel _TradeGoods = new TradeGoodsModel(_GoodsSetting)
            {
                ID = layerId,
                LayerIndex = layerId
            };
            _TradeGoods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = this.TradeQuoteType;
            // An empty refid leaves RefID at whatever value the TradeGoodsModel constructor gave
            // it.
            if (!string.IsNullOrEmpty(refid))
            {
                _TradeGoods.RefID = refid;
            }

            // This is captured before AddTradeGoods. With no shown layer yet, this goods is drawn
            // as the master graph, not as a child.
            bool is_haveShow = TradeModel.IsHaveShowLayer();
            this.TradeModel.AddTradeGoods(_TradeGoods);
            if (_GoodsSetting.Display == EDataSourceDisplayMode.On)
            {
                m_ViewActionQueue.Enqueue(() =>
                {
                    if (!is_haveShow)
                    {
                        this.ViewAction.InsertMasterInstrument(_TradeGoods.ID, _TradeGoods.Seq, _GoodsSetting.DataRangeSetting, _TradeGoods.Digits, _TradeGoods.Source);
                    }
                    else
                    {
                        this.ViewAction.InsertChildInstrument(_TradeGoods.ID, _TradeGoods.Seq, _GoodsSetting.DataRangeSetting, _TradeGoods.Digits);
                    }
                    this.ViewAction.SetKLineStyle(layerId, _GoodsSetting.GoodsLineSetting);
                });
            }
            //服务端处理
            m_TradeSolutionService.InsertChildInstrument(_TradeGoods, () =>
            {
                //成功
            }, () =>
            {
                //失败   
                this.TradeModel.DeleteTradeGoods(_TradeGoods.ID);
                if (_GoodsSetting.Display == EDataSourceDisplayMode.On)
                {
                    m_ViewActionQueue.Enqueue(() =>
                    {
                        this.ViewAction.DeleteInstrument(_TradeGoods.ID);
                    });
                }

                m_ViewActionQueue.Enqueue(() =>
                {
                    this.ShowMessage("插入合约失败!");
                });
            });
        }

        /// <summary>
        /// 切换Instrument
        /// </summary>
        /// <param name="layerId"></param>
        public void SwitchInstrument(int layerId, DataRangeSetting goods, KChartGoodsDataSetting kChartGoodsDataSetting, GoodsTradeSetting goodstradesetting, GoodsDelegateSetting goodsDelegateSetting)
        {
            TradeGoodsModel tradegoods = this.TradeModel.ReadTradeGoods(layerId);
            if (tradegoods == null)
            {
                return;
            }
            // Goods supplied by the service cannot be switched from here, and neither can missing
            // layers.
            if (tradegoods.Source == eTradeGoodsSource.User)
            {
                return;
            }

            // Copies of the old settings are taken before any change, because the failure callback
            // restores them once the model has already been overwritten.
            NativeCodeID  oldCodeID = tradegoods.GoodsSetting.DataRangeSetting.DataRange.GoodsKey.ConvertFrom();
            DataRangeSetting oldDataRangeSetting = new DataRangeSetting(tradegoods.GoodsSetting.DataRangeSetting);
            KChartGoodsDataSetting oldKChartGoodsDataSetting = new KChartGoodsDataSetting(tradegoods.GoodsSetting.KChartGoodsDataSetting);
            GoodsTradeSetting oldGoodsTradeSetting = new GoodsTradeSetting(tradegoods.GoodsSetting.TradeSetting);
            GoodsDelegateSetting oldGoodsDelegateSetting = new GoodsDelegateSetting(tradegoods.GoodsSetting.DelegateSetting);
            // The chart-wide code ID only follows the switch for the master layer or for a chart
            // holding at most one goods. Rollback applies the same test, so both sides stay
            // consistent.
            if (layerId == masterLayerIndex || this.TradeModel.TradeGoodsCount < 2)
            {
                this.CurCodeID = goods.DataRange.GoodsKey.ConvertFrom();
                this.SendKlineCodeId(this.CurCodeID);
            }
            // The model changes first, so RefreshTermCheckStatus and the view read the new
            // settings. The server is told last.
            this.TradeModel.ChangeInstrument(layerId, goods);
            this.TradeModel.ChangeKChartGoodsDataSetting(layerId, kChartGoodsDataSetting);
            this.TradeModel.ChangeInstrumentTradeSetting(layerId, goodstradesetting);
            this.TradeModel.ChangeInstrumentDelegateSetting(layerId, goodsDelegateSetting);

            this.RefreshTermCheckStatus(ViewAction.CurrentKLineGraph);
            this.ViewAction.ChangeInstrument(layerId, goods);
            //服务端处理
            m_TradeSolutionService.SwitchInstrument(layerId, goods, kChartGoodsDataSetting, goodstradesetting, goodsDelegateSetting, () =>
            {
                //成功
            }, () =>
            {
                //失败   
                this.TradeModel.ChangeInstrument(layerId, oldDataRangeSetting);
                this.TradeModel.ChangeKChartGoodsDataSetting(layerId, oldKChartGoodsDataSetting);
                this.TradeModel.ChangeInstrumentTradeSetting(layerId, oldGoodsTradeSetting);
                this.TradeModel.ChangeInstrumentDelegateSetting(layerId, oldGoodsDelegateSetting);
            
                // The model is restored immediately, but the code ID, time-type notice and graph
                // restore are queued behind any view work already pending.
                m_ViewActionQueue.Enqueue(() =>
                    {
                        if (layerId == masterLayerIndex || this.TradeModel.TradeGoodsCount < 2)
                        {
                            this.CurCodeID = oldCodeID;
                            this.SendKlineCodeId(this.CurCodeID);

                            this.FireTimeTypeChanged();
                        }
                        this.ViewAction.ChangeInstrument(layerId, oldDataRangeSetting);
                    });
            });

        }

        public void ChangeInstrument(int layerId, DataRangeSetting goods, KChartGoodsDataSetting kChartGoodsDataSetting)
        {
            TradeGoodsModel tradegoods = this.TradeModel.ReadTradeGoods(layerId);
            if (tradegoods == null || tradegoods.Source == eTradeGoodsSource.User)
            {
                return;
            }
            // 保存改变前的K线数据配置
            var oldKChartGoodsDataSetting = new KChartGoodsDataSetting(tradegoods.GoodsSetting.KChartGoodsDataSetting);
            var oldDataRangeSetting = new DataRangeSetting(tradegoods.GoodsSetting.DataRangeSetting);
            this.TradeModel.ChangeInstrument(layerId, goods);
            this.TradeModel.ChangeKChartGoodsDataSetting(layerId, kChartGoodsDataSetting);
            this.RefreshTermCheckStatus(ViewAction.CurrentKLineGraph);

            // Nothing is redrawn or sent to the server when neither the data range nor the K-line
            // data settings differ from the old ones. The model has still been written with the
            // new values.
            if (!oldDataRangeSetting.DataRange.CheckChange(goods.DataRange, EDataRangeCopyFlag.All) && !oldKChartGoodsDataSetting.CheckChange(kChartGoodsDataSetting))
                return;

            this.ViewAction.ChangeInstrument(layerId, goods);
            //服务端处理
            m_TradeSolutionService.ChangeInstrument(layerId, goods, kChartGoodsDataSetting, () =>
            {
                //成功
            }, () =>
            {
                //失败   
                this.TradeModel.ChangeInstrument(layerId, oldDataRangeSetting);
                this.TradeModel.ChangeKChartGoodsDataSetting(layerId, oldKChartGoodsDataSetting);
                m_ViewActionQueue.Enqueue(() =>
                {
                    this.ViewAction.ChangeInstrument(layerId, oldDataRangeSetting);
                });
            });
        }

        /// <summary>
        /// 切换复权状态
        /// </summary>
        public void ChangeFormerRights()
        {
            List<TradeGoodsModel> listTradeGoodss = this.TradeModel.ReadAllTradeGoods();
            if (listTradeGoodss.Count == 0)
                return;

            // The new state is the opposite of the first goods' state, and it is then forced onto
            // every goods. Mixed states therefore collapse to one value.
            bool fomerRights = !listTradeGoodss[0].GoodsSetting.KChartGoodsDataSetting.FormerRights;

            Logger.Info(string.Format("K线:{0}, 统一切换为后复权状态:{1},SolutionID:{2}", Title, fomerRights
                , TradeModel.SolutionID));
            
            foreach (TradeGoodsModel item in listTradeGoodss)
            {
                item.GoodsSetting.KChartGoodsDataSetting.FormerRights = fomerRights;
            }

            m_TradeSolutionService.ChangeFormerRights(listTradeGoodss);
        }

        public void InsertOrDeleteRights(string code)
        {
            List<TradeGoodsModel> listTradeGoodss = this.TradeModel.ReadAllTradeGoods();
            if (listTradeGoodss.Count == 0)
                return;

            // A formula whose code is already present acts as a toggle-off. Adjustment is always
            // cleared on every goods. The formula itself is removed only when the first goods was
            // not adjusted beforehand.
            if (TradeModel.CheckTradeFormular(code))
            {
                //恢复非复权
                bool fomerRights = listTradeGoodss[0].GoodsSetting.KChartGoodsDataSetting.FormerRights;

                foreach (TradeGoodsModel goodsItem in listTradeGoodss)
                {
                    goodsItem.GoodsSetting.KChartGoodsDataSetting.FormerRights = false;
                }

                m_TradeSolutionService.ChangeFormerRights(listTradeGoodss);

                // fomerRights holds the state from before the reset above, not the current state.
                if (fomerRights)
                {
                    Logger.Info(string.Format("K线:{0}, 统一切换为后复权状态:false, SolutionID:{1}", Title, TradeModel.SolutionID));
                    ViewAction.View.UpdateBarItemStatus();
                }
                else
                {
                    DeleteStrategy(code);

                    Logger.Info(string.Format("K线:{0}, 移除后复权状态及公式;{1}, SolutionID:{2}", Title, code, TradeModel.SolutionID));
                }
            }
            else
            {
                Logger.Info(string.Format("K线:{0}, 统一切换为后复权状态:true, 添加公式:{1}, SolutionID:{2}", Title, code, TradeModel.SolutionID));

                // If the formula is absent, adjustment is turned on for all goods before the
                // formula is inserted.
                foreach (TradeGoodsModel goodsItem in listTradeGoodss)
                {
                    goodsItem.GoodsSetting.KChartGoodsDataSetting.FormerRights = true;
                }

                m_TradeSolutionService.ChangeFormerRights(listTradeGoodss);

                this.InsertStrategyesByCode(code);
            }
        }

        public bool CheckIsRights(string code)
        {
            List<TradeGoodsModel> listTradeGoodss = this.TradeModel.ReadAllTradeGoods();
            // An empty chart always reports false, whatever formulas exist.
            if (listTradeGoodss.Count == 0)
                return false;

            return TradeModel.CheckTradeFormular(code);
        }

        /// <summary>
        /// 交易设置
        /// </summary>
        /// <param name="layerId"></param>
        /// <param name="tradeSetting"></param>
        public void ChangeInstrumentTradeSetting(int layerId, GoodsTradeSetting tradeSetting)
        {
            TradeGoodsModel tradegoods = this.TradeModel.ReadTradeGoods(layerId);
            if (tradegoods == null || tradegoods.Source == eTradeGoodsSource.User)
            {
                return;
            }
            // Only the trade setting is rolled back on failure. Nothing is redrawn, since this
            // setting does not affect the graph.
            GoodsTradeSetting oldGoodsTradeSetting = new GoodsTradeSetting(tradegoods.GoodsSetting.TradeSetting);
            this.TradeModel.ChangeInstrumentTradeSetting(layerId, tradeSetting);

            //服务端处理
            m_TradeSolutionService.ChangeInstrumentTradeSetting(layerId, tradeSetting, () =>
            {
                //成功
            }, () =>
            {
                //失败   
                this.TradeModel.ChangeInstrumentTradeSetting(layerId, oldGoodsTradeSetting);
            });
        }

        /// <summary>
        /// 线段显示设置
        /// </summary>
        /// <param name="layerid"></param>
        /// <param name="goodsLineSetting"></param>
        public void ChangeInstrumentGoodsLineSetting(int layerid,GoodsLineSetting goodsLineSetting)
        {
            // This writes to the model and the view only. No server call is made, so there is also
            // no rollback.
            TradeModel.ChangeInstrumentGoodsLineSetting(layerid,goodsLineSetting);
            ViewAction.SetKLineStyle(layerid, goodsLineSetting);
        }

        private void RefreshTitle()
        {
            ViewAction.View.UpdateBarItemStatus();
            if (null == this.m_window)
            {
                return;
            }
            this.m_ViewActionQueue.Enqueue(() =>
                {
                    bool b = IsStartEnable();

                    // The EndsWith checks stop the title from being rewritten when the suffix
                    // already matches the state.
                    if (!m_window.Text.EndsWith("(已启动)") && b)
                    {
                        m_window.Text = string.Format("{0}{1}", this.Title, " (已启动)");
                    }
                    else if (!m_window.Text.EndsWith("(未启动)") && !b)
                    {
                        m_window.Text = string.Format("{0}{1}", this.Title, " (未启动)");
                    }
                });
        }

        /// <summary>
        /// 删除基础Instrument
        /// </summary>
        /// <param name="layerId"></param>
        [Command(false)]
        public void DeleteInstrument(int layerId)
        {
            TradeGoodsModel tradeGoodsModel = this.TradeModel.ReadTradeGoods(layerId);
            if (tradeGoodsModel == null)
            {
                return;
            }
            // The model and the graph are removed before the server replies. On failure both are
            // rebuilt in the queue.
            this.TradeModel.DeleteTradeGoods(layerId);
            this.ViewAction.DeleteInstrument(layerId);
            //服务端处理
            m_TradeSolutionService.DeleteInstrument(layerId, () =>
            {
                //成功
            }, () =>
            {
                //失败   
                m_ViewActionQueue.Enqueue(() =>
                    {
                        // IsHaveShowLayer is read before the goods is re-added. This decides
                        // whether the restored goods becomes the master graph or a child graph.
                        bool is_haveshow =  this.TradeModel.IsHaveShowLayer();
                        this.TradeModel.AddTradeGoods(tradeGoodsModel);                        
                        if (tradeGoodsModel.GoodsSetting.Display == EDataSourceDisplayMode.On)
                        {
                            if (is_haveshow)
                            {
                                this.ViewAction.InsertChildInstrument(layerId, tradeGoodsModel.Seq, tradeGoodsModel.GoodsSetting.DataRangeSetting, tradeGoodsModel.Digits);
                            }
                            else
                            {
                                this.ViewAction.InsertMasterInstrument(layerId, tradeGoodsModel.Seq, tradeGoodsModel.GoodsSetting.DataRangeSetting, tradeGoodsModel.Digits, tradeGoodsModel.Source);
                            }
                            this.ViewAction.SetKLineStyle(layerId, tradeGoodsModel.GoodsSetting.GoodsLineSetting);
                        }                        
                    });                
            });
        }

        /// <summary>
        /// 清除基础Instrument
        /// </summary>
        public void ClearChildInstrument()
        {
            List<TradeGoodsModel> list = this.TradeModel.ReadAllTradeGoods();
            if (list.Count > 0)
            {
                // The first goods, the master, is kept. Only the slaves are cleared.
                list.RemoveAt(0);
            }
            if (list == null || list.Count < 1)
                return;

            //逆序处理
            list.Reverse();
            List<int> listlayerId = new List<int>();
            foreach (TradeGoodsModel item in list)
            {
                this.TradeModel.DeleteTradeGoods(item.ID);
                this.ViewAction.DeleteInstrument(item.ID);
                listlayerId.Add(item.ID);
            }
            //服务端处理
            m_TradeSolutionService.ClearChildInstrument(listlayerId, () =>
            {
                //成功
            }, () =>
            {
                //失败   
                Logger.Info(string.Format("{0} at ClearChildInstrument Failure! SolutionID:{1}",
                    this.Title, this.TradeModel.SolutionID));
            });
        }

        public void ImportTradeUnit(TradeUnitModel model)
        {
            if (model == null || model.Goods.Count < 1)
                return;

            //启动还是未启动
            this.StartOrStop(false);

            this.WorkspaceIsChanged = true;

            //清除所有公式
            this.ClearStrategyes(false);
            //清除所有子品种
            this.ClearChildInstrument();

            //设置通用属性
            this.SetChartTradeSetting(model.StrategyTradeSetting.TradeSetting);

            TradeGoodsModel mainGoods = model.Goods[0];

            //恢复master
            var checkList = this.TradeModel.ReadAllTradeGoods();
            // An existing master is reused in place, with its mapping, algo, display, line and
            // instrument settings overwritten. A new master is inserted only when the chart is
            // empty.
            if (checkList.Count != 0)
            {
                TradeGoodsModel firstGoods = checkList.First();
                firstGoods.GoodsSetting.MappingSetting.CopyFrom(mainGoods.GoodsSetting.MappingSetting);
                this.SetLayerMappingsToCore();
                firstGoods.GoodsSetting.AlgoTradeSetting.CopyFrom(mainGoods.GoodsSetting.AlgoTradeSetting, true);
                this.SetAlgoSettingsToCore();

                // change show status
                if (firstGoods.GoodsSetting.IsDisplay != mainGoods.GoodsSetting.IsDisplay)
                {
                    firstGoods.GoodsSetting.IsDisplay = mainGoods.GoodsSetting.IsDisplay;
                    m_ViewActionQueue.Enqueue(() =>
                        {
                            if (mainGoods.GoodsSetting.IsDisplay)
                            {
                                this.ViewAction.InsertMasterInstrument(firstGoods.ID, firstGoods.Seq, mainGoods.GoodsSetting.DataRangeSetting, mainGoods.Digits, mainGoods.Source);
                            }
                            else
                            {
                                this.ViewAction.DeleteInstrument(firstGoods.ID);
                            }
                        });
                }

                this.ChangeInstrumentGoodsLineSetting(firstGoods.ID, mainGoods.GoodsSetting.GoodsLineSetting);

                this.SwitchInstrument(firstGoods.ID, mainGoods.GoodsSetting.DataRangeSetting, mainGoods.GoodsSetting.KChartGoodsDataSetting,
                            mainGoods.GoodsSetting.TradeSetting, mainGoods.GoodsSetting.DelegateSetting);
            }
            else
            {
                this.InsertMasterInstrument(mainGoods.GoodsSetting);
            }

            //恢复slavers
            int bgcount = mainGoods.GoodsSetting.IsDisplay ? 1: 0;
            for (int i = 1; i < model.Goods.Count; i++)
            {
                TradeGoodsModel item = model.Goods[i];
                // Only base-sourced slaves are imported. Service-sourced goods in the unit are
                // skipped.
                if (item.Source == eTradeGoodsSource.User)
                {
                    //显示个数超过限制，则标记为隐藏
                    var config = new GoodsSettingModel(item.GoodsSetting);

                    config.Display = bgcount > ChildGraphLimit ? EDataSourceDisplayMode.Off : item.GoodsSetting.Display;
                    if(config.IsDisplay)
                        bgcount ++;

                    this.InsertChildInstrument(config);
                }
            }
            this.RefreshTermCheckStatus(ViewAction.CurrentKLineGraph);

            //恢复公式
            if (model.Formulars.Count > 0)
            {
                List<CTacticSetting> listTacticSetting = new List<CTacticSetting>(model.Formulars.Count);                
                foreach (TradeFormularModel item in model.Formulars)
                {
                    CTacticSetting tactic = new CTacticSetting(item.TacticSetting);
                    // The goods bound to each imported formula are cleared, so the formula
                    // attaches to this chart's goods instead of those saved in the unit.
                    tactic.GoodsCollection.Clear();
                    listTacticSetting.Add(tactic);
                }
                this.InsertStrategyes(listTacticSetting);
            }
            //启动还是未启动
            this.StartOrStop(true);
        }

        #endregion


        /// <summary>
        /// 只读形式获取来回公式
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public CTacticSetting GetTacticSettingByCode(string code)
        {
            var TacticManagerService =
                Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ITacticManagerService>();

            // Strategies that are missing or not compiled yield null, and callers then insert
            // nothing.
            var tactic = TacticManagerService.GetStrategy(code, true, "");
            if (tactic == null || (!tactic.IsCompile))
            {
                return null;
            }
            return new CTacticSetting(tactic,true);
        }

        /// <summary>
        /// 按代码插入公式
        /// </summary>
        /// <param name="code"></param>
        public void InsertStrategyesByCode(string code)
        {
            CTacticSetting tactic = GetTacticSettingByCode(code);
            if (tactic == null)
            {
                return;
            }
            this.InsertStrategyes(new List<CTacticSetting>() { tactic });
        }

        /// <summary>
        /// 推广判断
        /// </summary>
        /// <param name="lsGoods"></param>
        /// <returns></returns>
        public static bool CheckShowPromotion(List<GoodsKey> lsGoods)
        {
            List<Tuple<string, string>> tupleList = lsGoods.Select(c => new Tuple<string, string>("code", c.GoodsEx)).ToList();
            // The check succeeds only if the module service accepts every goods code sent. A false
            // result is logged and blocks the load.
            if (Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>().CheckShowPromotion(tupleList))//自制k线合约提取
            {
                return true;
            }
            else
            {
                Logger.Info("推广未完成，加载合约失败");
                return false;
            }
        }

        /// <summary>
        /// 推广判断
        /// </summary>
        /// <param name="lsTactics"></param>
        /// <returns></returns>
        public static bool CheckShowPromotion(List<CTacticSetting> lsTactics)
        {
            // Only non-user strategies that have a master are checked. An empty filtered list is
            // still passed to the service.
            List<Tuple<string, string>> tupleList = lsTactics.Where(c => c.Master != null && !c.Master.IsUserType).Select(c => new Tuple<string, string>("strategy", c.StrategyCode)).ToList();
            if (Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>().CheckShowPromotion(tupleList))
            {
                return true;
            }
            else
            {
                Logger.Info("推广未完成，加载公式失败");
                return false;
            }
        }
    }
}
