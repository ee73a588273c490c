/*
 * Builds a real-time capital curve model from its saved attribute. Each referenced trade unit is
 * fetched from the instance service and wrapped in a capital unit, together with the sequence
 * numbers of its selected goods, then added as a data source. Creating or removing units is not
 * supported and throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities.RealTime;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 实时资金曲线单元加载服务
    /// </summary>
    [Export(typeof(ITradeRealTimeCapitalSerivce))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TradeRealTimeCapitalService :ITradeRealTimeCapitalSerivce
    {
        //实例服务
        IInstanceService instanceService = ServiceLocator.Current.GetInstance<IInstanceService>();

        #region 加载资金单元
        /// <summary>
        /// 加载数据（Model -> Unit）
        /// </summary>
        public RealTimeCapitalUnitModel LoadCapitalUnit(RealTimeCapitalAttribute realTimeCapitalAttribute)
        {
            RealTimeCapitalUnitModel realTimeCapitalUnitModel = new RealTimeCapitalUnitModel()
            {
                Internal = realTimeCapitalAttribute.Internal,
                IsShowVol=realTimeCapitalAttribute.IsShowVol                
            };

            //通过instns服务来加载数据委托
            foreach (var item in realTimeCapitalAttribute.TradeUnitList)
            {
                this.instanceService.ReadInstance(item.RefUnitID, out object instance);
                var unit = instance as TradeUnitModel;
                // A unit that cannot be read is only logged, and the loop still builds a capital
                // unit around the null unit.
                if (unit == null)
                {
                    CyvaNix.Log.Logger.Info($"实例服务---策略单元:{item.Desc}({item.RefUnitID}) 当前没有加载");
                }

                var tradeCapitalUnit = new TradeCapitalUnitModel(unit);
                // With a null unit, every goods entry gets CodeSeq -1.
                tradeCapitalUnit.CapitalGoodsList = ReadGoodsSeqList(unit, item.CapitalGoodsList);
                realTimeCapitalUnitModel.AddDataSource(tradeCapitalUnit);
            }

            return realTimeCapitalUnitModel;
        }

        /// <summary>
        /// 按商品引用ID找出策略单元中商品的序号（单元未加载或找不到商品时为 -1）
        /// </summary>
        private List<GoodsCapitalModel> ReadGoodsSeqList(TradeUnitModel unit, List<RealTimeCapitalGoodsAttribute> goodsList)
        {
            // For example, a Flag matching a good whose ID is 3 gives CodeSeq 3, and a Flag with
            // no matching RefID gives -1; only the first matching good is used.
            return goodsList.Select(c => new GoodsCapitalModel
            {
                RefGoodsID = c.Flag,
                Desc = c.Desc,
                CodeSeq = unit?.Goods.FirstOrDefault(d => d.RefID == c.Flag)?.ID ?? -1
            }).ToList();
        }
        #endregion

        #region 创建单元(不支持)
        /// <summary>
        /// Present only to satisfy the interface; every call throws NotSupportedException.
        /// </summary>
        public void CreateUnit()
        {
            throw new NotSupportedException();
        }
        #endregion

        #region 移除单元(不支持)
        public void RemoveUnit()
        {
            throw new NotSupportedException();
        }
        #endregion


    }
}
