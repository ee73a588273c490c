/*
 * A serializable description of one code table. It covers the table's name, how new units are
 * created, the target codes, the tactic groups and goods settings. It also holds the output mode,
 * the custom quote options and the mobile-push remarks. CopyFrom copies another instance field by
 * field, building new collection and settings objects instead of sharing the source's. It leaves
 * the target code list untouched unless the caller asks for it.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    /// <summary>
    /// A fresh instance starts with an empty tactic group collection and Append mode, while
    /// ListCodeID, GoodsSetting and SelectedCustQuoteType start null.
    /// </summary>
    [Serializable]
    public class QuoteMarkSymbolInfo
    {
        /// <summary>
        /// 编码表的名称，XML节点
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 新建类型
        /// </summary>
        /// <remarks>
        /// <see cref="EBatchNewUnitFlag"/>
        /// </remarks>
        public EBatchNewUnitFlag NewUnitFlag { get; set; }

        /// <summary>
        /// 标的清单，每个标的对象格式：商品代码，商品类型(股票，期货),期货合约月份
        /// </summary>
        public List<NativeCodeID> ListCodeID { get; set; }

        /// <summary>
        /// 策略组
        /// </summary>
        public ScreenTacticsGroupCollection Tactics { get; set; } = new ScreenTacticsGroupCollection();

        /// <summary>
        /// 商品设置信息
        /// </summary>
        private GoodsSettingModel goodsSetting;
        /// <summary>
        /// Backed by an explicit field with no extra logic, so it behaves like an auto-property.
        /// </summary>
        public GoodsSettingModel GoodsSetting
        {
            get { return goodsSetting; }
            set { goodsSetting = value; }
        }

        /// <summary>
        /// 逻辑运算符，此项独立出来主要用于编码表导出(XML)
        /// </summary>
        public string LogicalOperator { get; set; }

        /// <summary>
        /// 结果输出格式
        /// </summary>
        /// <remarks>
        /// <see cref="ScreenResultOutMode"/>
        /// </remarks>
        public ScreenResultOutMode ScreenResultOutMode { get; set; }
        
        /// <summary>
        /// 自定义行情类型
        /// </summary>
        public QuotesType SelectedCustQuoteType { get; set; }

        /// <summary>
        /// 自定义行情数据添加方式
        /// </summary>
        /// <remarks>
        /// <see cref="ScreenResultCustQuoteDataAddMode"/>
        /// </remarks>
        public ScreenResultCustQuoteDataAddMode CustQuoteDataAddMode { get; set; } = ScreenResultCustQuoteDataAddMode.Append;

        /// <summary>
        /// 推送手机的备注ID
        /// </summary>
        public ECodeMarkID RemarkID { get; set; }
        
        /// <summary>
        /// 推送手机的备注名称，如果备注ID设定为自定义，需要提供这个
        /// </summary>
        public string RemarkDesc  { get; set; }

        /// <summary>
        /// 是否推送手机
        /// </summary>
        public bool IsPushMobile { get; set; }

        /// <summary>
        /// src must not be null; the first read, src.Name, throws otherwise. With the default
        /// ignoreCodeIDs = true, ListCodeID keeps its current value.
        /// </summary>
        public void CopyFrom(QuoteMarkSymbolInfo src, bool ignoreCodeIDs = true)
        {
            Name = src.Name;
            NewUnitFlag = src.NewUnitFlag;
            // With ignoreCodeIDs false, the list becomes a new copy of the source's list, so later
            // edits on either side stay separate. A null source list leaves the current one in
            // place.
            if (!ignoreCodeIDs && src.ListCodeID != null)
                ListCodeID = new List<NativeCodeID>(src.ListCodeID);
            Tactics = new ScreenTacticsGroupCollection(src.Tactics);
            // A source without a GoodsSetting leaves the current one in place rather than clearing
            // it.
            if (src.GoodsSetting != null)
                GoodsSetting = new GoodsSettingModel(src.GoodsSetting);
            LogicalOperator = src.LogicalOperator;
            ScreenResultOutMode = src.ScreenResultOutMode;
            // A null source type clears this field, unlike GoodsSetting. Otherwise the field takes
            // the clone, or null if Clone returns something that is not a QuotesType.
            SelectedCustQuoteType = src.SelectedCustQuoteType?.Clone() as QuotesType;
            CustQuoteDataAddMode = src.CustQuoteDataAddMode;
            RemarkID = src.RemarkID;
            RemarkDesc = src.RemarkDesc;
            IsPushMobile = src.IsPushMobile;
        }
    }
}
