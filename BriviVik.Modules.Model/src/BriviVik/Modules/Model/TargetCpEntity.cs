/*
 * Bindable, cloneable target row for one commodity: its code id and weight as entered, plus values
 * set elsewhere (normalized weight, base lever, lever, market value, lot count, direction). Those
 * later members carry XmlIgnore, so XML serialization writes CodeID and Weight. Code is not
 * written because its setter is private, and it is rebuilt whenever CodeID is assigned.
 * TargetCpEntityExport and StockTargetCpEntityExport are flat export rows whose ExportName
 * attributes supply the column titles.
 */
using System;
using System.Xml.Serialization;
using BriviVik.Modules.Entities;
using torsafen;
using CyvaNix.Common;

namespace BriviVik.Modules.Model
{
    [Serializable]
    public class TargetCpEntity : ObservableEntity, ICloneable
    {
        private NativeCodeID codeID;

        /// <summary>
        /// 商品编码
        /// </summary>
        public NativeCodeID CodeID
        {
            get { return codeID; }
            set
            {
                codeID = value;
                RaisePropertyChanged("CodeID");
                // Reads code from the new value, so CodeID must not be assigned null; on every
                // assignment Code and its notification follow CodeID.
                Code = codeID.code;
            }
        }

        private string code;

        public string Code
        {
            get { return code; }
            private set
            {
                code = value;
                RaisePropertyChanged("Code");
            }
        }

        private double weight;
        /// <summary>
        /// 权重
        /// </summary>
        public double Weight
        {
            get { return weight; }
            set
            {
                weight = value;
                RaisePropertyChanged("Weight");
            }
        }

        private double normalizedWeight;
        /// <summary>
        /// 权重计算结果后再生成的权重(归一化)
        /// </summary>
        [XmlIgnore]
        public double NormalizedWeight
        {
            get { return normalizedWeight; }
            set
            {
                normalizedWeight = value;
                RaisePropertyChanged("NormalizedWeight");
            }
        }

        private double baseLever = 0;
        /// <summary>
        /// 基础杠杆(归一化)
        /// </summary>
        [XmlIgnore]
        public double BaseLever
        {
            get { return baseLever; }
            set
            {
                baseLever = value;
                RaisePropertyChanged("BaseLever");
            }
        }

        private double lever;
        /// <summary>
        /// 杠杆(归一化)
        /// </summary>
        [XmlIgnore]
        public double Lever
        {
            get { return lever; }
            set
            {
                lever = value;
                RaisePropertyChanged("Lever");
            }
        }

        private double marketValue;

        /// <summary>
        /// 市值(算法结果)
        /// </summary>
        [XmlIgnore]
        public double MarketValue
        {
            get { return marketValue; }
            set
            {
                // Exact double comparison: the same value returns early without a notification.
                if (value == marketValue)
                {
                    return;
                }
                marketValue = value;
                RaisePropertyChanged("MarketValue");
            }
        }

        private int orderNum;
        /// <summary>
        /// 手数
        /// </summary>
        [XmlIgnore]
        public int OrderNum
        {
            get { return orderNum; }
            set
            {
                orderNum = value;
                RaisePropertyChanged("OrderNum");
            }
        }

        private WeightDirect direct;
        [XmlIgnore]
        public WeightDirect Direct
        {
            get { return direct; }
            set
            {
                direct = value;
                RaisePropertyChanged("Direct");
            }
        }


        private string customField1;
        [XmlIgnore]
        public string CustomField1
        {
            get { return customField1; }
            set { customField1 = value; }
        }
        /// <summary>
        /// Copies every backing field, including code, so the copy's Code matches its codeID
        /// without calling the CodeID setter; because the setters are bypassed, no notifications
        /// are raised.
        /// </summary>
        public object Clone()
        {
            return new TargetCpEntity()
            {
                code = this.code,
                codeID = this.codeID,
                weight = this.weight,
                normalizedWeight = this.normalizedWeight,
                baseLever = this.baseLever,
                lever = this.lever,
                marketValue = this.marketValue,
                orderNum= this.orderNum,
                direct = this.direct,
                customField1 = this.customField1
            };
        }
    }
}

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// Export row for lot-based targets; Code is a long here rather than the string held by
    /// TargetCpEntity.
    /// </summary>
    public class TargetCpEntityExport
    {
        /// <summary>
        /// 商品
        /// </summary>
        [ExportName("商品")]
        public long Code { get; set; }


        /// <summary>
        /// 权重
        /// </summary>
        [ExportName("权重")]
        public double Weight { get; set; }

        /// <summary>
        /// 手数
        /// </summary>
        [ExportName("手数")]
        public int OrderNum { get; set; }
    }
}

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// Same shape as TargetCpEntityExport; only the OrderNum heading differs, counting shares
    /// instead of lots.
    /// </summary>
    public class StockTargetCpEntityExport
    {
        /// <summary>
        /// 商品
        /// </summary>
        [ExportName("商品")]
        public long Code { get; set; }


        /// <summary>
        /// 权重
        /// </summary>
        [ExportName("权重")]
        public double Weight { get; set; }

        /// <summary>
        /// 股数
        /// </summary>
        [ExportName("股数")]
        public int OrderNum { get; set; }
    }
}
