/*
 * Carries the inputs for adding a capital curve data source: workspace, report name model, native
 * trade solution and goods list. It also defines the source item that is written to XML. Only
 * RefID and IsShow are XML attributes; ID, display name, goods text and status are ignored by
 * XmlSerializer and come back as defaults after loading.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.Rpt
{
    //为STrendSectionCrossView资金曲线提供数据源的对象。

    public class CAddDataSrcArg
    {
        public CAddDataSrcArg(string workSpace, UnitNameBaseModel nameBaseModel,
            torsafen.CNativeTradeSolution tradesolution, List<TradeGoodsModel> listGoods)
        {
            this.WorkSpace = workSpace;
            BaseName = nameBaseModel;
            Tradesolution = tradesolution;
            ListGoods = listGoods;
        }
        //工作空间
        public string WorkSpace { get; set; }
        //报告名称类型以及主体名
        public UnitNameBaseModel BaseName { get; set; }
        //交易方案
        public torsafen.CNativeTradeSolution Tradesolution { get; set; }
        //品种
        public List<TradeGoodsModel> ListGoods { get; set; }
    }
    public class CapitalCurveDataSourceItem
    {
        [XmlAttribute]
        //对应其中TradeUnitReportBase类
        public string RefID { get; set; }
        //对应CapitalCurveModel.ID
        [XmlIgnore]
        public int ID { get; set; }
        [XmlIgnore]
        public string ShowName { get; set; }
        [XmlIgnore]
        public string GoodsDesc { get; set; }
        [XmlIgnore]
        public EDataSourceStatus Status { get; set; }
        /// <summary>
        /// Starts true, so an element without this attribute loads as shown.
        /// </summary>
        [XmlAttribute]
        public bool IsShow { get; set; } = true;

        /// <summary>
        /// Two items are equal when their RefID strings match, including when both are null; any
        /// other object type falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CapitalCurveDataSourceItem)
            {
                CapitalCurveDataSourceItem b = (CapitalCurveDataSourceItem)obj;
                return RefID == b.RefID;
            }
            return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            if (string.IsNullOrEmpty(RefID))
                return base.GetHashCode();
            return this.RefID.GetHashCode();
        }
    }
}
