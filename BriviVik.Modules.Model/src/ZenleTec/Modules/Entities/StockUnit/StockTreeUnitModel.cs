/*
 * Builds the root row of a stock-unit tree: the node itself wraps the unit's Main goods model
 * through the base constructor. Goods holds one row per child goods model, paired by position with
 * the unit's tactics groups. Tactics groups left over after the children go through UpdateNode,
 * which fills a row lacking a tactics group or appends a placeholder row numbered from 80000000
 * up. A dictionary distinct from the base class's maps goods models to rows in Goods, and the
 * unit's group-progress callback drives Status and UnintCount until ClearData unhooks it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.StockUnit
{
    public class StockTreeUnitModel : StockTreeGoodsModel
    {
        /// <summary>
        /// Lowest ID ReadNextTempID ever returns.
        /// </summary>
        private const int tempIDStart = 80000000;

        /// <summary>
        /// Goods-model index for rows in Goods; private to this class and separate from the base
        /// class's index of Childs.
        /// </summary>
        private Dictionary<StockGoodsModel, StockTreeGoodsModel> tradeGoodsDictionary = new Dictionary<StockGoodsModel, StockTreeGoodsModel>();

        /// <summary>
        /// With three children and two tactics groups, rows 1 and 2 get groups 0 and 1 and row 3
        /// gets none. With one child and three groups, groups 1 and 2 go to UpdateNode; row 1
        /// already has its Tactics bit, so each becomes a new placeholder row.
        /// </summary>
        public StockTreeUnitModel(StockUnitGoodsModel tradeunit) : base(tradeunit, tradeunit.Main)
        {
            //基础数据
            this.SeqModel = tradeunit.SeqModel;
            this.GroupName = tradeunit.Group;

            var tacticsGroups = tradeunit.Tactics.GetTacticsGroupList();
            var groupCount = tacticsGroups.Count;
            int index = 0;
            this.Goods = new ObservableCollection<StockTreeGoodsModel>();
            foreach (var child in tradeunit.Childs)
            {
                ScreenTacticsGroup tactics = null;
                if (index < groupCount)
                {
                    tactics = tacticsGroups[index++];
                }
                this.AddSubGoods(new StockTreeGoodsModel(tradeunit, child, tactics));
            }

            for (; index < groupCount; index++)
            {
                var screenTactics = tacticsGroups[index];
                UpdateNode(screenTactics);
            }

            tradeunit.OnDataGroupProgressNotifyAction = HandleDataGroupProgressNotify;
            tradeunit.RefreshStatus();
        }

        public int ID { get; set; }

        /// <summary>
        /// Declared again here, so it is separate from the base IsTmp; code holding a
        /// StockTreeGoodsModel reference reads the base one.
        /// </summary>
        public bool IsTmp { get; set; }

        public StockGoodsSeqModel SeqModel
        {
            get { return GetProperty(() => SeqModel); }
            set { SetProperty(() => SeqModel, value); }
        }


        public string GroupName
        {
            get { return GetProperty(() => GroupName); }
            set { SetProperty(() => GroupName, value); }
        }



        public ObservableCollection<StockTreeGoodsModel> Goods { get; set; }

        /// <summary>
        /// Duplicates by goods model are ignored, while rows without a model are always appended.
        /// Sets the row's GoodsCount to its model's child count plus one, or 0 with no model, and
        /// leaves ParentID at -1.
        /// </summary>
        public void AddSubGoods(StockTreeGoodsModel tradeTreeGoodsModel)
        {
            if (tradeTreeGoodsModel.GoodsModel != null)
            {
                if (tradeGoodsDictionary.ContainsKey(tradeTreeGoodsModel.GoodsModel))
                {
                    return;
                }
                tradeGoodsDictionary.Add(tradeTreeGoodsModel.GoodsModel, tradeTreeGoodsModel);
            }
            Goods.Add(tradeTreeGoodsModel);
            tradeTreeGoodsModel.GoodsCount = tradeTreeGoodsModel.GoodsModel == null ? 0 : tradeTreeGoodsModel.GoodsModel.Childs.Count + 1;
        }

        public void RemoveSubGoods(StockTreeGoodsModel tradeTreeGoodsModel)
        {
            Goods.Remove(tradeTreeGoodsModel);

            if (tradeTreeGoodsModel.GoodsModel != null)
            {
                if (!tradeGoodsDictionary.ContainsKey(tradeTreeGoodsModel.GoodsModel))
                {
                    return;
                }
                tradeGoodsDictionary.Remove(tradeTreeGoodsModel.GoodsModel);
            }


        }
        /// <summary>
        /// Enumerable.First throws InvalidOperationException when no row has this ID.
        /// </summary>
        public StockTreeGoodsModel ReadSubGoods(int goodsid)
        {
            return Goods.First(c => c.GoodsID == goodsid);
        }

        /// <summary>
        /// Finds the row only through the dictionary, so rows without a goods model cannot be
        /// removed this way.
        /// </summary>
        public void RemoveSubGoods(StockGoodsModel goodsModel)
        {
            if (tradeGoodsDictionary.ContainsKey(goodsModel))
            {
                Goods.Remove(tradeGoodsDictionary[goodsModel]);
                tradeGoodsDictionary.Remove(goodsModel);
            }

        }

        public void ClearSubGoods()
        {
            tradeGoodsDictionary.Clear();
            Goods.Clear();
        }

        /// <summary>
        /// The progress hook is released before base.ClearData sets DataObject to null, since it is
        /// reached through DataObject. Goods is then emptied one row at a time, giving one removal
        /// notification per row.
        /// </summary>
        public override void ClearData()
        {
            DataObject.OnDataGroupProgressNotifyAction = null;
            base.ClearData();
            tradeGoodsDictionary.Clear();
            for (int i = 0, n = Goods.Count; i < n; i++)
            {
                Goods.RemoveAt(0); //直接移除
            }
        }

        /// <summary>
        /// An error takes precedence over everything else. A stopped run stores Total in UnintCount
        /// and clears Status. A running one shows Current/Total as a whole percent, so 3 of 8 gives
        /// about 38%; with Total 0, Status is cleared instead of dividing.
        /// </summary>
        private void HandleDataGroupProgressNotify(StockDataGroupProgressEventArgs eventArgs)
        {
            if (eventArgs.IsError)
            {
                Status = "执行出错";
                return;
            }

            if (!eventArgs.IsRunning)
            {
                UnintCount = eventArgs.Total;
                Status = string.Empty;
                return;
            }

            if (eventArgs.Total != 0)
            {
                Status = $"进度:{(1.0 * eventArgs.Current / eventArgs.Total):P0}";
                return;
            }
            Status = string.Empty;




        }


        #region 刷新节点信息
        /// <summary>
        /// 刷新
        /// </summary>
        public void RefreshGoodsCount()
        {
        }

        /// <summary>
        /// 刷新从节点
        /// </summary>
        /// <param name="stockGoodsModel"></param>
        public void UpdateNode(StockGoodsModel stockGoodsModel)
        {
            bool isFound = false;
            foreach (var child in Goods)
            {
                // The first row without the Goods bit takes the model, and setting
                // child.GoodsModel runs the base setter, which copies fields and hooks callbacks.
                // Only when every row already has a model is a new row appended.
                if ((child.DataMode & EStockTreeGoodsDataMode.Goods) != EStockTreeGoodsDataMode.Goods) //可以用
                {
                    child.DataMode |= EStockTreeGoodsDataMode.Goods;
                    //更新
                    child.GoodsModel = stockGoodsModel;
                    if (!tradeGoodsDictionary.ContainsKey(child.GoodsModel))
                    {
                        tradeGoodsDictionary.Add(child.GoodsModel, child);
                    }

                    isFound = true;
                    break;
                }
            }

            if (!isFound) //无需要的
            {
                AddSubGoods(new StockTreeGoodsModel(DataObject, stockGoodsModel));
            }
        }



        //内部
        public StockTreeGoodsModel UpdateNode(ScreenTacticsGroup tacticsgroup)
        {
            bool isFound = false;
            foreach (var child in Goods)
            {
                // Mirrors the goods overload for the Tactics bit and returns the row used. A new
                // placeholder row gets the ReadNextTempID value as both GoodsID and TempID.
                if ((child.DataMode & EStockTreeGoodsDataMode.Tactics) != EStockTreeGoodsDataMode.Tactics) //可以用的
                {
                    child.DataMode |= EStockTreeGoodsDataMode.Tactics;
                    //更新
                    child.TacticsGroup = tacticsgroup;
                    isFound = true;
                    return child;
                }
            }

            if (!isFound) //无需要的
            {
                int tempid = ReadNextTempID();

                var tmpItem = new StockTreeGoodsModel(DataObject, tacticsgroup)
                {GoodsID = tempid, TempID = tempid};

                AddSubGoods(tmpItem);

                return tmpItem;
            }
            return this;
        }

        /// <summary>
        /// The result is one past the largest GoodsID in Goods, raised to tempIDStart if lower. IDs
        /// 3 and 7 give 8, so 80000000 is returned; with a row already at 80000000 the result is
        /// 80000001; an empty Goods yields 80000000.
        /// </summary>
        private int ReadNextTempID()
        {
            int nextSeq = 1;
            if (Goods.Count > 0)
            {
                nextSeq = Goods.Max(c => c.GoodsID) + 1;
            }
            if (nextSeq < tempIDStart)
            {
                return tempIDStart;
            }

            return nextSeq;


        }


        //内部
        public void UpdateNode(StockGoodsModel stockGoodsModel, ScreenTacticsGroup tacticsgroup)
        {
            //明细
            UpdateNode(stockGoodsModel);

            // The goods model and the tactics group each go to the first row free for them, which
            // need not be the same row.
            UpdateNode(tacticsgroup);

        }

        /// <summary>
        /// Removes the first row, then moves its goods model to a row with no goods or to a new
        /// row at the end.
        /// </summary>
        public void ReCreateRootNode()
        {
            if (Goods.Count == 0)
            {
                ReCreateChildTactcisGroup();
                return;  //无需删除
            }

            var rootItem = Goods[0];

            // RemoveSubGoods drops the row from Goods and the dictionary first, so UpdateNode
            // below cannot hand the model back to the removed row.
            RemoveSubGoods(rootItem);

            if (rootItem.GoodsModel != null)
            {
                UpdateNode(rootItem.GoodsModel);
            }

            ReCreateChildTactcisGroup();
        }
        public void ReCreateChildTactcisGroup()
        {
        }
        #endregion
    }
}
