/*
 * Represents one commodity's benchmark price together with its contract, exchange, name and
 * previous close, as a change-notifying row for binding. Each setter stores the value and raises a
 * notification under the property's own name. Difference is not recomputed on its own, so callers
 * run UpdateDifference after changing PreClosePrice or BenchmarkPrice. Clone builds a new row
 * property by property. CodeTypeBenchmarkPriceExport is the flat shape that carries exchange,
 * commodity and benchmark price under export column names.
 */
using System;
using BriviVik.Modules.Entities;
using System.Xml.Serialization;
using torsafen;
using CyvaNix.Common;

namespace BriviVik.Modules.Model.Settings
{
    public class CodeTypeBenchmarkPrice : ObservableEntity, ICloneable
    {
        private string codeType;
        /// <summary>
        /// 商品代码
        /// </summary>
        public string CodeType
        {
            get { return codeType; }
            set 
            {
                codeType = value;
                RaisePropertyChanged("CodeType");
            }
        }

        /// <summary>
        /// Input to Difference. Changing it leaves Difference as it was until UpdateDifference
        /// runs.
        /// </summary>
        private double benchmarkPrice;
        /// <summary>
        /// 基准价格
        /// </summary>
        public double BenchmarkPrice
        {
            get { return benchmarkPrice; }
            set
            {
                benchmarkPrice = value;
                RaisePropertyChanged("BenchmarkPrice");
            }
        }

        private string code;
        /// <summary>
        /// 合约代码
        /// </summary>
        public string Code
        {
            get { return code; }
            set
            {
                code = value;
                RaisePropertyChanged("Code");
            }
        }

        private torsafen.NativeExchange exch;
        /// <summary>
        /// 交易所
        /// </summary>
        public torsafen.NativeExchange Exch
        {
            get { return exch; }
            set
            {
                exch = value;
                RaisePropertyChanged("Exch");
            }
        }

        private torsafen.NativeCodeID mainCodeId;
        /// <summary>
        /// 合约id
        /// </summary>
        public torsafen.NativeCodeID MainCodeID
        {
            get { return mainCodeId; }
            set
            {
                mainCodeId = value;
                RaisePropertyChanged("MainCodeID");
            }
        }

        private string symbolName;
        /// <summary>
        /// 合约名称
        /// </summary>
        public string SymbolName
        {
            get { return symbolName; }
            set
            {
                symbolName = value;
                RaisePropertyChanged("SymbolName");
            }
        }

        /// <summary>
        /// The other input to Difference. As with BenchmarkPrice, assigning it does not refresh
        /// Difference.
        /// </summary>
        private double preClosePrice;
        /// <summary>
        /// 昨收价
        /// </summary>
        public double PreClosePrice
        {
            get { return preClosePrice; }
            set
            {
                preClosePrice = value;
                RaisePropertyChanged("PreClosePrice");
            }
        }

        private string customField1;
        /// <summary>
        /// 自定义字段1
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

        // 参考价格
        #region 参考价格
        private double difference;
        /// <summary>
        /// 涨跌
        /// </summary>
        public double Difference
        {
            get { return difference; }
            set
            {
                difference = value;
                RaisePropertyChanged("Difference");
            }
        }
        #endregion

        /// <summary>
        /// 更新涨跌，涨跌 = 昨收价 - 基准价
        /// </summary>
        public void UpdateDifference()
        {
            // Previous close minus benchmark. For example, PreClosePrice 105 and BenchmarkPrice
            // 100 give Difference 5, and a close of 98 gives -2. The value is assigned through the
            // property, so the Difference notification is raised.
            this.Difference = this.PreClosePrice - this.BenchmarkPrice;
        }

        public object Clone()
        {
            // Copies all nine properties through their setters into a fresh object. Difference is
            // copied as stored, not recalculated, so if the source had not been updated since its
            // prices changed, the clone carries the same out-of-date value.
            return new CodeTypeBenchmarkPrice()
            {
                CodeType = CodeType,
                BenchmarkPrice = BenchmarkPrice,
                Code = Code,
                Exch = Exch,
                MainCodeID = MainCodeID,
                SymbolName = SymbolName,
                PreClosePrice = PreClosePrice,
                CustomField1 = CustomField1,
                Difference = Difference
            };
        }
    }

    /// <summary>
    /// 商品基准价格导出实体
    /// </summary>
    public class CodeTypeBenchmarkPriceExport
    {
        /// <summary>
        /// 交易所
        /// </summary>
        [ExportName("交易所")]
        public NativeExchange Exch { get; set; }

        /// <summary>
        /// 商品
        /// </summary>
        [ExportName("商品")]
        public string CodeType { get; set; }

        /// <summary>
        /// 基准价格
        /// </summary>
        [ExportName("基准价格")]
        public double BenchmarkPrice { get; set; }
    }
}
