/*
 * Presents one commodity built from a ContractPropertyEntity. The constructor and
 * SetContractPropertyEntity follow the same path. They keep a reference to the source, copy its
 * code, name, exchange, price tick, category and expiry into notifying properties, and derive the
 * contract multiplier. That path does not fill the margin and fee strings, the ExchName and
 * BigCategoryName texts, or the two fee model fields, so whoever builds the entity must set them
 * separately. Properties tagged ExportName carry a header text with them.
 */
using CyvaNix.Common;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    public class CommodityEntity : ObservableEntity
    {
        /// <summary>
        /// These are public fields, not properties, so assigning them raises no change
        /// notification. Nothing in this class sets or reads them.
        /// </summary>
        public torsafen.FeeModelType MarginFeeModelType;
        public torsafen.FeeModelType FeeModelType;

        /// <summary>
        /// 构造函数(从ContractPropertyEntity生成)
        /// </summary>
        /// <param name="contractPropertyEntity"></param>
        public CommodityEntity(ContractPropertyEntity contractPropertyEntity)
        {
            // A null argument is ignored. The entity then keeps its defaults: null strings, a zero
            // multiplier and tick, and a null source reference.
            this.SetContractPropertyEntity(contractPropertyEntity);
        }

        /// <summary>
        /// Holds the last non-null source passed to SetContractPropertyEntity.
        /// GetContractPropertyEntity returns it as is.
        /// </summary>
        private ContractPropertyEntity contractPropertyEntity;
        /// <summary>
        /// 返回ContractPropertyEntity
        /// </summary>
        /// <returns></returns>
        public ContractPropertyEntity GetContractPropertyEntity()
        {
            return contractPropertyEntity;
        }

        /// <summary>
        /// 从ContractPropertyEntity赋值到CommodityEntity
        /// </summary>
        /// <param name="contractPropertyEntity"></param>
        public void SetContractPropertyEntity(ContractPropertyEntity contractPropertyEntity)
        {
            // Null is skipped rather than clearing anything. Calling this with null on a filled
            // entity keeps the previous values and source.
            if (contractPropertyEntity == null)
                return;
            this.contractPropertyEntity = contractPropertyEntity;
            // Each assignment goes through a property setter, so one call raises seven change
            // notifications in this order. The values are read from the source only here.
            Code = contractPropertyEntity.Code;
            StrSymbolName = contractPropertyEntity.StrSymbolName;
            Exch = contractPropertyEntity.CodeID.exch;
            // The multiplier is the contract unit times the big point value. For example, a unit
            // of 10 and a point value of 5 give 50.
            ContractValue = contractPropertyEntity.NContractUnit * contractPropertyEntity.FBigPointValue;
            NMinMove = contractPropertyEntity.PriceTick;
            BigCategory = contractPropertyEntity.CodeID.category;
            StrExpiredDate = contractPropertyEntity.StrExpiredDate;
        }        

        private string code;

        /// <summary>
        /// 商品代码
        /// </summary>
        [ExportName("商品代码")]
        public string Code
        {
            get { return code; }
            set
            {
                code = value;
                RaisePropertyChanged("Code");
            }
        }
        private string strSymbolName;
        /// <summary>
        /// 名称
        /// </summary>
        [ExportName("商品名称")]
        public string StrSymbolName
        {
            get { return strSymbolName; }
            set
            {
                strSymbolName = value;
                RaisePropertyChanged("StrSymbolName");
            }
        }
        /// <summary>
        /// Exch has no ExportName. The exchange text tagged for export is ExchName, which this
        /// class never fills from Exch.
        /// </summary>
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

        /// <summary>
        /// 交易所
        /// </summary>
        [ExportName("交易所")]
        public string ExchName { get; set; }

        private double contractValue = 0;

        /// <summary>
        /// 合约乘数
        /// </summary>
        [ExportName("合约乘数")]
        public double ContractValue
        {
            get { return contractValue; }
            set
            {
                contractValue = value;
                RaisePropertyChanged("ContractValue");
            }
        }

        private double nMinMove = 0;

        /// <summary>
        /// 最小变动
        /// </summary>
        [ExportName("最小变动")]
        public double NMinMove
        {
            get { return nMinMove; }
            set
            {
                nMinMove = value;
                RaisePropertyChanged("NMinMove");
            }
        }
        /// <summary>
        /// Like Exch, this has no ExportName. BigCategoryName holds the tagged text and must be set
        /// separately.
        /// </summary>
        private torsafen.NativeCategory bigCategory;

        /// <summary>
        /// 类型
        /// </summary>
        public torsafen.NativeCategory BigCategory
        {
            get { return bigCategory; }
            set
            {
                bigCategory = value;
                RaisePropertyChanged("BigCategory");
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        [ExportName("类型")]
        public string BigCategoryName { get; set; }

        private string strExpiredDate;

        /// <summary>
        /// 到期日
        /// </summary>
        [ExportName("到期日")]
        public string StrExpiredDate
        {
            get { return strExpiredDate; }
            set
            {
                strExpiredDate = value;
                RaisePropertyChanged("StrExpiredDate");
            }
        }

        /// <summary>
        /// The margin and fee values are held as text, not numbers. Only callers set them, and each
        /// setter raises its own notification.
        /// </summary>
        private string longMargin;

        /// <summary>
        /// 多头保证金
        /// </summary>
        [ExportName("多头保证金率")]
        public string LongMargin
        {
            get { return longMargin; }
            set
            {
                longMargin = value;
                RaisePropertyChanged("LongMargin");
            }
        }
        private string shortMargin;

        /// <summary>
        /// 空头保证金
        /// </summary>
        [ExportName("空头保证金率")]
        public string ShortMargin
        {
            get { return shortMargin; }
            set
            {
                shortMargin = value;
                RaisePropertyChanged("ShortMargin");
            }
        }

        private string openFeeRate;

        /// <summary>
        /// 开仓手续费率
        /// </summary>
        [ExportName("开仓手续费率")]
        public string OpenFeeRate
        {
            get { return openFeeRate; }
            set
            {
                openFeeRate = value;
                RaisePropertyChanged("OpenFeeRate");
            }
        }

        private string closeFeeRate;

        /// <summary>
        /// 平仓手续费率
        /// </summary>
        [ExportName("平仓手续费率")]
        public string CloseFeeRate
        {
            get { return closeFeeRate; }
            set
            {
                closeFeeRate = value;
                RaisePropertyChanged("CloseFeeRate");
            }
        }

        private string closeTodayFeeRate;

        /// <summary>
        /// 平今手续费率
        /// </summary>
        [ExportName("平今手续费率")]
        public string CloseTodayFeeRate
        {
            get { return closeTodayFeeRate; }
            set
            {
                closeTodayFeeRate = value;
                RaisePropertyChanged("CloseTodayFeeRate");
            }
        }
    }
}
