using System;
using torsafen;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 合约属性：包装引擎的 NativeCodeProperty，期权计算值由调用方写入
    /// </summary>
    public class ContractPropertyEntity : ObservableEntity
    {
        public ContractPropertyEntity() : this(new NativeCodeProperty())
        {
        }

        public ContractPropertyEntity(NativeCodeID codeId) : this(new NativeCodeProperty { codeId = codeId })
        {
        }

        public ContractPropertyEntity(NativeCodeProperty codeProperty)
        {
            NativeCodeProperty = codeProperty;
        }

        public NativeCodeProperty NativeCodeProperty { get; set; }

        public NativeCodeID CodeID => NativeCodeProperty.codeId;
        public string Code => NativeCodeProperty.codeId.code;
        public string Exch => NativeCodeProperty.codeId.exch.ToString();
        public string StrSymbolName => NativeCodeProperty.symbolName;
        public int DecDigits => NativeCodeProperty.decDigits;
        // 价格指数：小数位数的负数（两位小数为 -2）
        public int NPriceExponent => -NativeCodeProperty.decDigits;
        public double FBigPointValue => NativeCodeProperty.bigPointValue;
        public int NContractUnit => NativeCodeProperty.contractUnit;
        public int HandShares => NativeCodeProperty.handShares;
        public double FMarginRate => NativeCodeProperty.marginRate;
        // 最小变动价位 = 最小变动单位 / 报价放大倍数
        public double PriceTick => NativeCodeProperty.priceScale * NativeCodeProperty.minMove;
        public double ContractValue => NContractUnit * FBigPointValue;

        public string Category { get; set; }
        public string CategoryEx { get; set; }
        public string CategoryName { get; set; }
        public string StrExpiredDate { get; set; }
        // 到期日：引擎给出的是 Unix 毫秒
        public DateTime ExpiredDate => NativeCodeProperty.futureProperty == null ? DateTime.MinValue : CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(NativeCodeProperty.futureProperty.expiredUtcTime);
        public string StrRelativeCode { get; set; }
        public string TargetName { get; set; }
        public NativeCodeID? TargetCodeID { get; set; }
        // 同一标的、到期与行权价的看涨看跌期权为一对
        public string OptionPairID => CodeID.category == NativeCategory.CategoryOptions && NativeCodeProperty.optionProperty != null
            ? $"{NativeCodeProperty.futureProperty?.relativeSymbol}|{NativeCodeProperty.futureProperty?.expiredUtcTime}|{NativeCodeProperty.optionProperty.strikePrice}" : null;
        public bool OptionIsAOrM { get; set; }
        public int ValidDays { get; set; }
        public bool IsExpired { get; set; }
        public bool IsTB000 => NativeCodeProperty.futureProperty?.codeType == NativeFutureCodeType.FCT000;
        public bool IsTB888 => NativeCodeProperty.futureProperty?.codeType == NativeFutureCodeType.FCT888;
        public bool? IsTBMainCode { get; set; }

        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value); }
        }

        // 期权理论值（由期权计算写入）
        public double AbstractPrice { get; set; }
        public double InnerValue { get; set; }
        public double TimeValue { get; set; }
        public double InnerVol { get; set; }
        public double Delta { get; set; }
        public double Gamma { get; set; }
        public double Theta { get; set; }
        public double Vega { get; set; }
        public double Rho { get; set; }
    }
}
