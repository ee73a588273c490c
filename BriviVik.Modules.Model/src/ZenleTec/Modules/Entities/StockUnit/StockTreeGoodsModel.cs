/*
 * Wraps a goods model as a bindable tree node whose children are built from the model's plate
 * goods list and its child goods models, recursing through the same constructor. Assigning
 * GoodsModel copies its display fields into the node and hooks the model's callback slots. After
 * that, quote, range, progress, status, plate-list and layer notifications rewrite both the node
 * and the model. AddChild and RemoveChild keep Childs, a goods-model-to-node dictionary and the
 * formula-layer list in step. DataMode flags record whether a goods model, a tactics group or both
 * are attached.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;
using torsafen;

namespace ZenleTec.Modules.Entities.StockUnit
{
    public class StockTreeGoodsModel : BindableBase
    {
        /// <summary>
        /// This class never writes it; StockTreeUnitModel fills it with the group total when a
        /// data-group run stops.
        /// </summary>
        public int UnintCount
        {
            get { return GetProperty(() => UnintCount); }
            set { SetProperty(() => UnintCount, value); }
        }


        //每次状态更新
        public string Status
        {
            get { return GetProperty(() => Status); }
            set { SetProperty(() => Status, value); }
        }

        /// <summary>
        /// Holds only the percentage part of Status, e.g. "40%" for tradeFlag 40;
        /// HandleStatusUpdateNotify sets and clears both together.
        /// </summary>
        public string StatusProcess
        {
            get { return GetProperty(() => StatusProcess); }
            set { SetProperty(() => StatusProcess, value); }
        }

        /// <summary>
        /// Builds a node for a goods model only; DataMode ends as Goods, or None when goodsmodel is
        /// null.
        /// </summary>
        public StockTreeGoodsModel(StockUnitGoodsModel tradeunit, StockGoodsModel goodsmodel) : this(tradeunit, goodsmodel, null)
        {

        }

        /// <summary>
        /// Builds a node for a tactics group only: GoodsModel stays null and DataMode ends as
        /// Tactics.
        /// </summary>
        public StockTreeGoodsModel(StockUnitGoodsModel tradeunit, ScreenTacticsGroup tacticsgroup)
            : this(tradeunit, null, tacticsgroup)
        {

        }

        /// <summary>
        /// Children added with Source Formular, kept so HandleClearFormularLayerAction can remove
        /// exactly those from Childs.
        /// </summary>
        internal List<StockTreeGoodsModel> FormularChilds { get; set; } = new List<StockTreeGoodsModel>();



        /// <summary>
        /// GoodsID of the node that added this one through AddChild; -1 means no parent, which
        /// IsHaveParent reads.
        /// </summary>
        public int ParentID { get; set; } = -1;

        /// <summary>
        /// Stays -1 except on placeholder rows StockTreeUnitModel creates for tactics groups, where
        /// it equals the temporary GoodsID.
        /// </summary>
        public int TempID { get; set; } = -1;

        /// <summary>
        /// Indexes children by their goods model so AddChild ignores a second node for the same
        /// model; children with no goods model are not indexed.
        /// </summary>
        private Dictionary<StockGoodsModel, StockTreeGoodsModel> tradeGoodsDictionary = new Dictionary<StockGoodsModel, StockTreeGoodsModel>();


        public StockTreeGoodsModel(StockUnitGoodsModel tradeunit, StockGoodsModel goodsmodel, ScreenTacticsGroup tacticsgroup)
        {
            // Set before anything else, because the GoodsModel and TacticsGroup setters below call
            // DataObject.RefreshStatus.
            DataObject = tradeunit;
            DataMode = EStockTreeGoodsDataMode.None;
            Childs = new ObservableCollection<StockTreeGoodsModel>();    //子节点

            if (goodsmodel != null)
            {
                // m_GoodsModel is still null here, so the Expand setter does not write back to the
                // model; the GoodsModel setter copies Expand again anyway.
                Expand = goodsmodel.Expand;
                GoodsModel = goodsmodel;

                // This description holds only until a parent's AddChild overwrites SourceDesc with
                // its own label.
                if (GoodsModel.GoodsType == eScreenGoodsType.Plate)
                {
                    SourceDesc = "板块";
                }
                else
                {
                    SourceDesc = "合约组";
                }

                DataMode = EStockTreeGoodsDataMode.Goods;

                if (GoodsModel.GoodsType == eScreenGoodsType.Plate)
                {
                    // Plate goods come first in Childs and are flagged IsTmp and IsPlateGoods;
                    // AddChild labels them from IsPlateGoods.
                    foreach (var plategoodsitem in GoodsModel.Plate.PlateGoodsList)
                    {
                        StockTreeGoodsModel newtreemodel = new StockTreeGoodsModel(DataObject, plategoodsitem)
                        {IsTmp = true, IsPlateGoods = true };
                        AddChild(newtreemodel);
                    }
                }

                // Each child goods model gets its own node, which recursively builds that model's
                // plate goods and children.
                foreach (var child in GoodsModel.Childs)
                {
                    AddChild(new StockTreeGoodsModel(tradeunit, child));
                }

            }
            if (tacticsgroup != null)
            {
                TacticsGroup = tacticsgroup;
                // The OR keeps the Goods flag, so a node built with both a goods model and a
                // tactics group has both bits set.
                DataMode |= EStockTreeGoodsDataMode.Tactics;
            }


        }

        /// <summary>
        /// Samples the goods setting's data range first, then pushes the resulting show value into
        /// both node and model via SetRangeShowValues.
        /// </summary>
        public void RefreshRangeShowValues()
        {
            GoodsModel.GoodsSetting.DataRangeSetting.SampleSettingFromDataRange();
            SetRangeShowValues(GoodsModel.GoodsSetting.DataRangeSetting.GetShowValue());
        }
        public void SetRangeShowValues(DataRangeShowValue showValue)
        {

            // Each line writes the same value to the model and the bound property; BarCount is
            // cast to uint, and UpdateTime is cleared until a quote or progress callback refills
            // it.
            GoodsModel.BarCount = BarCount = (uint)showValue.BarCount;
            GoodsModel.StartDate = StartTime = showValue.StartDate;
            GoodsModel.EndDate = EndTime = showValue.EndDate;
            GoodsModel.UpdateTime = UpdateTime = string.Empty;
        }

        #region 基础数据



        /// <summary>
        /// 基础数据model
        /// </summary>
        public StockGoodsModel GoodsModel
        {
            get { return m_GoodsModel; }
            set
            {

                // Reference-equality guard: assigning the current model again neither raises
                // change nor re-hooks callbacks or calls RefreshStatus. Any new value is
                // dereferenced at once, so it must not be null; RemoveGoodsModel is how a node
                // drops its model.
                if (m_GoodsModel == value)
                {
                    return; //避免主动调用的时候重新设置
                }
                m_GoodsModel = value;
                RaisePropertyChanged(nameof(GoodsModel));



                #region 基础模型信息

                Expand = m_GoodsModel.Expand;
                GoodsID = m_GoodsModel.ID;
                GoodsCode = m_GoodsModel.Code;
                GoodsAbbr = m_GoodsModel.Abbr;
                TermDesc = m_GoodsModel.TermDesc;
                GoodsCodeType = m_GoodsModel.CodeType;
                Progress = m_GoodsModel.Progress;
                PositionLong = m_GoodsModel.PositionLong;
                PositionShort = m_GoodsModel.PositionShort;

                // Each assignment replaces the model's single callback slot, so the node most
                // recently given this model is the one its notifications update.
                m_GoodsModel.OnQuoteAction = HandleQuoting;
                m_GoodsModel.OnTermAction = HandleTermChanging;
                m_GoodsModel.OnRangeAction = HandleRangeChanging;

                m_GoodsModel.OnDataProgressAction = HandleDataProgressAction;
                m_GoodsModel.OnUpdatePlateGoodsListAction = HandleUpdatePlateGoodsListAction;

                m_GoodsModel.OnStatusUpdateNotifyAction = HandleStatusUpdateNotify;
                //关联事件类业务
                m_GoodsModel.OnLayerSettingNotifyAction = HandleLayerSettingNotify;
                m_GoodsModel.OnClearFormularLayerAction = HandleClearFormularLayerAction;

                //关联属性业务
                Source = m_GoodsModel.Source;

                //数据范围
                RefreshRangeShowValues();


                #endregion

                DataObject.RefreshStatus();
            }
        }

        /// <summary>
        /// Responds to a strategy's layer list. Existing children keyed by LayerID get the new
        /// GoodsSetting, and layers with no child become new goods models and temp formula nodes.
        /// Settings whose Source is not Formular are skipped. The unit's trade setting is updated
        /// before any of this, and the log line is written even when nothing is added.
        /// </summary>
        private void HandleLayerSettingNotify(List<LayerGoodsSettingModel> layerGoodsSettings, NativeStrategyTradeSetting setting)
        {
            int count = layerGoodsSettings.Count;
            var newSetting = new List<LayerGoodsSettingModel>(count);
            DataObject.ProgramTradeSetting.UnitSetting.Update(setting);

            Dictionary<int, StockGoodsModel> layerDic = new Dictionary<int, StockGoodsModel>();

            // Only the first child per LayerID is indexed, so when two children share a layer only
            // that first one receives updated settings.
            foreach (var goods in GoodsModel.Childs)
            {
                if (!layerDic.ContainsKey(goods.LayerID))
                {
                    layerDic.Add(goods.LayerID, goods);
                }
            }
            foreach (var setItem in layerGoodsSettings)
            {
                if (setItem.GoodsSetting.Source == eTradeGoodsSource.None)
                    continue;

                if (setItem.GoodsSetting.Source != eTradeGoodsSource.Formular)
                {
                    continue;
                }

                if (layerDic.ContainsKey(setItem.LayerId))
                {
                    layerDic[setItem.LayerId].GoodsSetting = setItem.GoodsSetting;
                    continue;
                }

                newSetting.Add(setItem);
            }

            CyvaNix.Log.Logger.Info($"StockUnit_OnLayerSettingNotify: {DataObject.SeqModel.Seq},根据策略重新构建图层数量:{count}");

            if (newSetting.Count == 0) //无需要更新的
                return;
            // IDs are handed out consecutively from one ReadNextSeq call: if it returns 5 and two
            // layers are new, they get IDs 5 and 6.
            int goodsId = GoodsModel.ReadNextSeq();
            foreach (var item in newSetting)
            {
                StockGoodsModel newGoods = new StockGoodsModel(item.GoodsSetting)
                {ID = goodsId};
                newGoods.LayerID = item.LayerId;
                GoodsModel.AdddChild(newGoods);
                // Source is set in the initializer after the constructor copied it from the model,
                // so the node is Formular regardless; AddChild then labels it and adds it to
                // FormularChilds.
                StockTreeGoodsModel treeGoodsModel = new StockTreeGoodsModel(DataObject, newGoods)
                { IsTmp=true,Source= eTradeGoodsSource.Formular };
                AddChild(treeGoodsModel);
                goodsId++;
            }





        }


        /// <summary>
        /// Only the three listed load states show progress. For example, tradeFlag 40 with seq 3
        /// yields StatusProcess "40%" and a Status holding "(40%)" plus the formula-group suffix,
        /// while seq -1 omits the suffix. Any other state clears both strings.
        /// </summary>
        private void HandleStatusUpdateNotify(int seq, NativeAutoTradeStatus status)
        {
            if (status.loadStatus == NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE
                || status.loadStatus == NativeLoadStatus.LS_FLAG_TRADE_CONFIRM
                || status.loadStatus == NativeLoadStatus.LS_FLAG_AUTO_TRADE)
            {
                StatusProcess = $"{status.tradeFlag}%";
                if (seq != -1)
                    Status = $"{status.loadStatus.GetDescription()}({status.tradeFlag}%)---公式组:{seq}";
                else
                    Status = $"{status.loadStatus.GetDescription()}({status.tradeFlag}%)";
                return;
            }
            Status = string.Empty;
            StatusProcess = string.Empty;
        }

        /// <summary>
        /// Rebuilds the children from scratch when the plate list changes. ClearChilds empties
        /// Childs and the dictionary, so every plate good and child goods model is re-added in the
        /// same order the constructor uses.
        /// </summary>
        private void HandleUpdatePlateGoodsListAction()
        {
            ClearChilds();
            foreach (var plategoodsitem in GoodsModel.Plate.PlateGoodsList)
            {
                StockTreeGoodsModel newTreeGoodsModel = new StockTreeGoodsModel(DataObject, plategoodsitem)
                {IsTmp = true, IsPlateGoods = true };
                AddChild(newTreeGoodsModel);
            }
            foreach (var item in GoodsModel.Childs)
            {
                var newGoodsItem = new StockTreeGoodsModel(DataObject, item);
                AddChild(newGoodsItem);
            }
        }

        #endregion

        /// <summary>
        /// Setting always forces Expand true and refreshes the unit status, even when the value is
        /// null as in RemoveTacticsGroup.
        /// </summary>
        public ScreenTacticsGroup TacticsGroup
        {
            get { return m_TacticsGroup; }
            set
            {
                m_TacticsGroup = value;

                Expand = true;

                RefreshTacticInfo();
            }
        }

        public bool IsEmptyGoodsModel
        {
            get
            {
                return m_GoodsModel == null;
            }
        }



        /// <summary>
        /// Recopies display fields from the current model without re-hooking callbacks; Expand,
        /// Progress and the position fields are not copied here. Requires a non-null model.
        /// </summary>
        public void RefreshGoodsInfo()
        {
            GoodsID = m_GoodsModel.ID;
            GoodsCode = m_GoodsModel.Code;
            GoodsAbbr = m_GoodsModel.Abbr;
            TermDesc = m_GoodsModel.TermDesc;
            GoodsCodeType = m_GoodsModel.CodeType;
            Source = m_GoodsModel.Source;
            RefreshRangeShowValues();
            DataObject.RefreshStatus();
        }

        public void RefreshTacticInfo()
        {

            DataObject.RefreshStatus();
        }


        StockGoodsModel m_GoodsModel;

        ScreenTacticsGroup m_TacticsGroup;
        /// <summary>
        /// Resets bound goods fields to empty, -1 or 0; the goods model itself is left untouched.
        /// </summary>
        public void ClearGoodsInfo()
        {
            TermDesc = string.Empty;
            GoodsAbbr = string.Empty;
            GoodsCode = string.Empty;
            GoodsCodeType = string.Empty;
            GoodsID = -1;
            StartTime = string.Empty;
            EndTime = string.Empty;
            BarCount = 0;
            UpdateTime = string.Empty;
            PositionLong = 0;
            PositionShort = 0;
        }

        /// <summary>
        /// Drops the model hooks and the unit reference. Afterwards any path that calls
        /// DataObject.RefreshStatus throws, so the node is not meant to be reused.
        /// </summary>
        public virtual void ClearData()
        {

            ClearGoodsModel();
            DataObject = null;
        }

        /// <summary>
        /// Clears the listed callback slots on the model before forgetting it, so the model stops
        /// writing into this node through them.
        /// </summary>
        void ClearGoodsModel()
        {
            if (m_GoodsModel != null)
            {
                m_GoodsModel.OnTermAction = null;
                m_GoodsModel.OnRangeAction = null;
                m_GoodsModel.OnQuoteAction = null;

                m_GoodsModel.OnDataProgressAction = null;
                m_GoodsModel.OnUpdatePlateGoodsListAction = null;
                m_GoodsModel.OnStatusUpdateNotifyAction = null;
                m_GoodsModel.OnLayerSettingNotifyAction = null;
            }


            m_GoodsModel = null;
        }

        //绑定对象--
        public StockUnitGoodsModel DataObject { get; private set; }




        /// <summary>
        /// 交易来源
        /// </summary>
        public eTradeGoodsSource Source
        {
            get { return GetProperty(() => Source); }
            set { SetProperty(() => Source, value); }
        }

        /// <summary>
        /// 交易来源
        /// </summary>
        public string SourceDesc
        {
            get { return GetProperty(() => SourceDesc); }
            set { SetProperty(() => SourceDesc, value); }
        }


        public bool IsPlateGoods { get; set; }

        public EStockTreeGoodsDataMode DataMode { get; set; }



        /// <summary>
        /// Range callback: mirrors bar count and dates into node and model, and clears UpdateTime.
        /// </summary>
        private void HandleRangeChanging(uint barCount, string strartDate, string endDate)
        {
            m_GoodsModel.BarCount = BarCount = barCount;
            m_GoodsModel.StartDate = StartTime = strartDate;
            m_GoodsModel.EndDate = EndTime = endDate;
            m_GoodsModel.UpdateTime = UpdateTime = string.Empty;
        }

        /// <summary>
        /// A null or empty term is ignored, keeping the previous TermDesc.
        /// </summary>
        private void HandleTermChanging(string termDesc)
        {
            if (!string.IsNullOrEmpty(termDesc))
            {
                m_GoodsModel.TermDesc = TermDesc = termDesc;
            }
        }

        /// <summary>
        /// Removes every formula-layer child from Childs and the dictionary, then empties the list.
        /// RemoveChild does not modify FormularChilds, so the foreach never sees the list change
        /// mid-loop.
        /// </summary>
        private void HandleClearFormularLayerAction()
        {
            //清除公式组图层 1.子节点移除

            foreach (var item in FormularChilds)
            {
                RemoveChild(item);
            }
            FormularChilds.Clear(); //清空链表

        }

        /// <summary>
        /// Progress text is cleared when NormalCommon.RoundIsZero(1 - klineReqProgress, 2) holds;
        /// otherwise it is formatted with P0, so 0.456 gives about 46%. Times arrive as Unix
        /// milliseconds and are converted by NormalCommon. In SAMPLESIZE range mode EndDate is left
        /// unchanged, so UpdateTime then repeats the previous EndTime.
        /// </summary>
        private void HandleDataProgressAction(NativeTradeUnitSourceData tradeUnitSourceData)
        {
            if (NormalCommon.RoundIsZero(1 - tradeUnitSourceData.klineReqProgress, 2))
            {
                m_GoodsModel.Progress = Progress = string.Empty;
            }
            else
            {
                m_GoodsModel.Progress = Progress = string.Format("{0:P0}", tradeUnitSourceData.klineReqProgress);
            }


            m_GoodsModel.BarCount = BarCount = tradeUnitSourceData.barCount;
            m_GoodsModel.StartDate = StartTime = NormalCommon.UnixMillTimeToSecFormatString(tradeUnitSourceData.beginTime);
            if (m_GoodsModel.GoodsSetting.DataRangeSetting.RangeType != NativeDataRangeType.SAMPLESIZE)
            {
                m_GoodsModel.EndDate = EndTime = NormalCommon.UnixMillTimeToSecFormatString(tradeUnitSourceData.endTime);
            }

            m_GoodsModel.UpdateTime = UpdateTime = EndTime;
        }

        /// <summary>
        /// Quote callback, like the progress handler but taking ready values. UpdateTime always
        /// takes model.EndDate, even in SAMPLESIZE mode where EndTime is kept.
        /// </summary>
        private void HandleQuoting(StockUnitActionGoodsItem model)
        {
            m_GoodsModel.BarCount = BarCount = model.BarCount;
            m_GoodsModel.Progress = Progress = model.Progress;
            m_GoodsModel.StartDate = StartTime = model.StartDate;

            if (m_GoodsModel.GoodsSetting.DataRangeSetting.RangeType != NativeDataRangeType.SAMPLESIZE)
            {
                m_GoodsModel.EndDate = EndTime = model.EndDate;
            }

            m_GoodsModel.UpdateTime = UpdateTime = model.EndDate;

            m_GoodsModel.PositionLong = PositionLong = model.PositionLong;
            m_GoodsModel.PositionShort = PositionShort = model.PositionShort;
        }

        #region 交易数据绑定



        public int GoodsID
        {
            get { return GetProperty(() => GoodsID); }
            set { SetProperty(() => GoodsID, value); }
        }

        /// <summary>
        /// True once AddChild has set ParentID; rows added through StockTreeUnitModel.AddSubGoods
        /// keep -1.
        /// </summary>
        public bool IsHaveParent
        {
            get
            {
                return ParentID != -1; //有父亲
            }
        }

        /// <summary>
        /// 是否展开
        /// </summary>
        public bool Expand
        {
            get { return GetProperty(() => Expand); }
            // Writes through to an attached goods model, so a node rebuilt later from the same
            // model starts with the same expansion state.
            set
            {
                SetProperty(() => Expand, value);
                if (m_GoodsModel != null)
                {
                    m_GoodsModel.Expand = value;
                }
            }
        }
        /// <summary>
        /// 代码
        /// </summary>
        public string GoodsCode
        {
            get { return GetProperty(() => GoodsCode); }
            set { SetProperty(() => GoodsCode, value); }
        }

        /// <summary>
        /// 简称
        /// </summary>
        public string GoodsAbbr
        {
            get { return GetProperty(() => GoodsAbbr); }
            set { SetProperty(() => GoodsAbbr, value); }
        }

        /// <summary>
        /// 周期
        /// </summary>
        public string TermDesc
        {
            get { return GetProperty(() => TermDesc); }
            set { SetProperty(() => TermDesc, value); }
        }

        /// <summary>
        /// 代码类型
        /// </summary>
        public string GoodsCodeType
        {
            get { return GetProperty(() => GoodsCodeType); }
            set { SetProperty(() => GoodsCodeType, value); }
        }

        /// <summary>
        /// 总数
        /// </summary>
        public uint BarCount
        {
            get { return GetProperty(() => BarCount); }
            set { SetProperty(() => BarCount, value); }
        }

        /// <summary>
        /// Kline更新状态
        /// </summary>
        public string Progress
        {
            get { return GetProperty(() => Progress); }
            set { SetProperty(() => Progress, value); }
        }

        /// <summary>
        /// 总数
        /// </summary>
        public int GoodsCount
        {
            get { return GetProperty(() => GoodsCount); }
            set { SetProperty(() => GoodsCount, value); }
        }



        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartTime
        {
            get { return GetProperty(() => StartTime); }
            set { SetProperty(() => StartTime, value); }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public string EndTime
        {
            get { return GetProperty(() => EndTime); }
            set { SetProperty(() => EndTime, value); }
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        public string UpdateTime
        {
            get { return GetProperty(() => UpdateTime); }
            set { SetProperty(() => UpdateTime, value); }
        }

        /// <summary>
        /// 多头持仓
        /// </summary>
        public long PositionLong
        {
            get { return GetProperty(() => PositionLong); }
            set { SetProperty(() => PositionLong, value); }
        }
        /// <summary>
        /// 空头持仓
        /// </summary>
        public long PositionShort
        {
            get { return GetProperty(() => PositionShort); }
            set { SetProperty(() => PositionShort, value); }
        }


        /// <summary>
        /// 是否为临时节点
        /// </summary>
        public bool IsTmp { get; set; }


        #endregion
        /// <summary>
        /// 子节点
        /// </summary>
        public ObservableCollection<StockTreeGoodsModel> Childs { get; set; }

        /// <summary>
        /// Clears the Goods bit so StockTreeUnitModel.UpdateNode can reuse this row for another
        /// model. It then unhooks and drops the model and blanks the bound fields; Childs are left
        /// in place.
        /// </summary>
        public void RemoveGoodsModel()
        {
            //移除
            if ((DataMode & EStockTreeGoodsDataMode.Goods) == EStockTreeGoodsDataMode.Goods)
            {
                DataMode &= ~EStockTreeGoodsDataMode.Goods;

            }
            ClearGoodsModel();
            RaisePropertyChanged(nameof(GoodsModel));

            ClearGoodsInfo();
        }

        /// <summary>
        /// Clearing the Tactics bit lets StockTreeUnitModel.UpdateNode(ScreenTacticsGroup) pick
        /// this row again; setting TacticsGroup to null still forces Expand true.
        /// </summary>
        public void RemoveTacticsGroup()
        {
            if ((DataMode & EStockTreeGoodsDataMode.Tactics) == EStockTreeGoodsDataMode.Tactics)
            {
                DataMode &= ~EStockTreeGoodsDataMode.Tactics;

            }
            TacticsGroup = null;
        }

        #region 增加节点


        /// <summary>
        /// A second node for an already indexed goods model is dropped silently. The child's
        /// ParentID becomes this node's GoodsID, and its SourceDesc becomes "公式", "板块合约" or "用户"
        /// depending on Source and IsPlateGoods. GoodsCount counts this node's goods model children
        /// plus one, not Childs: a model with two children gives 3, plate goods are not counted,
        /// and no model gives 0.
        /// </summary>
        public void AddChild(StockTreeGoodsModel tradeTreeGoodsModel)
        {
            if (tradeTreeGoodsModel.GoodsModel != null)
            {
                if (tradeGoodsDictionary.ContainsKey(tradeTreeGoodsModel.GoodsModel))
                {
                    return;
                }
                tradeGoodsDictionary.Add(tradeTreeGoodsModel.GoodsModel, tradeTreeGoodsModel);
            }


            tradeTreeGoodsModel.ParentID = GoodsID;

            if (tradeTreeGoodsModel.Source == eTradeGoodsSource.Formular)
            {
                tradeTreeGoodsModel.SourceDesc = "公式";
                Childs.Add(tradeTreeGoodsModel);
            }
            else
            {
                tradeTreeGoodsModel.SourceDesc = tradeTreeGoodsModel.IsPlateGoods ? "板块合约" : "用户";
                Childs.Add(tradeTreeGoodsModel);
            }

            if (tradeTreeGoodsModel.Source == eTradeGoodsSource.Formular)
            {

                FormularChilds.Add(tradeTreeGoodsModel); //图层节点

            }
            GoodsCount = GoodsModel == null ? 0 : GoodsModel.Childs.Count + 1;
        }

        /// <summary>
        /// Removes the node from Childs first. If its goods model is not indexed, the method
        /// returns before GoodsCount is recomputed.
        /// </summary>
        public void RemoveChild(StockTreeGoodsModel tradeTreeGoodsModel)
        {
            Childs.Remove(tradeTreeGoodsModel);

            if (tradeTreeGoodsModel.GoodsModel != null)
            {
                if (!tradeGoodsDictionary.ContainsKey(tradeTreeGoodsModel.GoodsModel))
                {
                    return;
                }
                tradeGoodsDictionary.Remove(tradeTreeGoodsModel.GoodsModel);
            }

            GoodsCount = GoodsModel == null ? 0 : GoodsModel.Childs.Count + 1;
        }

        /// <summary>
        /// Removes from the front one at a time, so observers get one removal notification per
        /// child rather than a reset. n is fixed before the loop because Childs shrinks as it runs.
        /// </summary>
        public void ClearChilds()
        {
            tradeGoodsDictionary.Clear();
            for (int i = 0, n = Childs.Count; i < n; i++)
            {
                Childs.RemoveAt(0); //直接移除
            }
        }


        #endregion
    }
}
