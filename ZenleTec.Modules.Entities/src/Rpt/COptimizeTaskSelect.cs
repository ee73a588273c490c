/*
 * Collects the selected layers of one report task and converts them into a native layer-index
 * request or a goods list. The task itself stands for its main layer at index 0, and each
 * TradeGoodsModel in Layers stands for one of its goods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class COptimizeTaskSelect
    {
        public COptimizeTaskSelect(COptimizeRptArgs unit)
        {
            Unit = unit;
            Layers = new List<IOptimizeLayerData>();
        }

        public COptimizeRptArgs Unit { get; set; }
        public List<IOptimizeLayerData> Layers { get; set; }

        public void AddLayerData(IOptimizeLayerData data)
        {
            // A layer already present is not added again.
            if (!Layers.Contains(data))
            {
                Layers.Add(data);
            }
        }


        public NativeTaskLayers ConvertToNativeLayer()
        {
            var layer = new NativeTaskLayers();
            layer.task_id = Unit.TaskID;
            var layerIndexList = new List<uint>();
            foreach (var d in Layers)
            {
                // The task object represents layer 0.
                if (Unit == d)
                {
                    layerIndexList.Add(0);
                }
                else
                {
                    int index = Unit.TradeUnitConfig.Goods.IndexOf(d as TradeGoodsModel);
                    // Goods not found in the task give -1 and are dropped. So is an index of 0,
                    // because layer 0 is selected only through the task object.
                    if (index > 0) { layerIndexList.Add((uint)index); }
                }
            }
            // Indexes are sent in ascending order, whatever order the layers were selected in.
            layerIndexList.Sort();
            layer.layerIndexs = layerIndexList.ToArray();
            return layer;
        }

        public List<TradeGoodsModel> GetSelectGoods()
        {
            List<TradeGoodsModel> goodsList = new List<TradeGoodsModel>();
            foreach (var d in Layers)
            {
                if (Unit == d)
                {
                    goodsList.Add(Unit.TradeUnitConfig.Goods[0]);
                }
                else
                {
                    // Entries that are not TradeGoodsModel become null in the list.
                    goodsList.Add(d as TradeGoodsModel);
                }
            }
            return goodsList;
        }
    public TradeGoodsModel GetFirstSelectGoods()
        {
            // With no selection, or a first entry that is not a TradeGoodsModel, the result is
            // null.
            var firstLayer = Layers.FirstOrDefault();
            if (firstLayer == Unit)
            {
                return Unit.TradeUnitConfig.Goods[0];
            }
            return firstLayer as TradeGoodsModel;
        }
    }
}
