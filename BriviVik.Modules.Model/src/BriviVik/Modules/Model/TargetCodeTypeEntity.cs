/*
 * Bindable, cloneable row that pairs a commodity or contract code with its weight and the derived
 * normalized weight, base lever, lever and market value. Setters store and notify without an
 * equality check, except MarketValue, which only stores a value that differs. Clone gives a
 * separate instance carrying the same values.
 */
using System;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    public class TargetCodeTypeEntity : ObservableEntity,ICloneable
    {
        private string customField1;

        /// <summary>
        /// 商品或合约代码
        /// </summary>
        public string CustomField1
        {
            get { return customField1; }
            set
            {
                customField1 = value;
                RaisePropertyChanged("CustomField1");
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
        public double NormalizedWeight
        {
            get { return normalizedWeight; }
            set
            {
                normalizedWeight = value;
                RaisePropertyChanged("NormalizedWeight");
            }
        }

        private double baseLever;
        /// <summary>
        /// 基础杠杆(归一化)
        /// </summary>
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
        public double MarketValue
        {
            get { return marketValue; }
            set
            {
                // Exact double comparison: assigning the value already stored returns without
                // touching the field.
                if (value == marketValue)
                {
                    return;
                }
                marketValue = value;
            }
        }


        /// <summary>
        /// Fills the new object's backing fields directly in the initializer, so building the copy
        /// raises no change notifications. The result is typed object, and callers cast it back.
        /// </summary>
        public object Clone()
        {
            return new TargetCodeTypeEntity()
            {
                customField1 = this.customField1,
                weight = this.weight,
                normalizedWeight = this.normalizedWeight,
                baseLever = this.BaseLever,
                lever = this.lever,
                marketValue = this.marketValue,
            };
        }
    }
}
