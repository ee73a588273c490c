/*
 * Turns one symbol's native property record, plus upper and lower limit prices from the caller,
 * into string display properties for a property panel. Init formats numbers and converts enum
 * fields to description text, pulls classification and local trading hours from
 * GoodsPropertyService, and derives region text from CodeProperty helpers. A null record resets
 * the panel through ClearData instead. Both paths end by invoking RefreshPropertyAction when it is
 * set, after every field has its new value, so the host view reads a complete state.
 */
using System.ComponentModel.Composition;
using LanroVik;

namespace BriviVik.Modules.KChart.Views
{
    [Export(typeof(GoodsPropertyViewModel))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class GoodsPropertyViewModel : TBViewModel
    {
        [ImportingConstructor]
        public GoodsPropertyViewModel()
        {
            // RefreshPropertyAction is not yet assigned during construction, so this call only
            // sets the empty defaults and fires no callback.
            ClearData();
        }

        #region 外部动作
        /// <summary>
        /// 刷新属性动作
        /// </summary>
        public System.Action RefreshPropertyAction { get; set; }
        #endregion

        #region 公共函数定义

        /// <summary>
        /// 初始化商品属性
        /// </summary>
        /// <param name="codeProperty"></param>
        public void Init(torsafen.NativeCodeProperty codeProperty, double upperLimit, double lowerLimit)
        {
            // A null record shows an empty panel; ClearData runs the refresh callback itself, so
            // the early return skips nothing the host needs.
            if (codeProperty == null)
            {
                ClearData();
                return;
            }
            GoodsName = codeProperty.symbolName;
            // Enum fields of the native record are shown as description text from
            // CNativeEnumConvert, not as raw numbers.
            Exchange = torsafen.CNativeEnumConvert.ConvertToDescription(codeProperty.codeId.exch);
            Currency = torsafen.CNativeEnumConvert.ConvertToDescription(codeProperty.currencyID);
            // Classification and, further down, local deal times are looked up from the
            // GoodsPropertyService singleton by the record's codeId.
            Classification = ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetCodeClassification(codeProperty.codeId);
            DecDigits = codeProperty.decDigits.ToString();
            // The displayed tick is priceScale times minMove, printed with up to eight decimals
            // and no trailing zeros: a scale of 0.01 and minMove of 5 give "0.05", and a product
            // of 1 gives "1".
            MinMove = (codeProperty.priceScale * codeProperty.minMove).ToString("0.########");
            PointValue = codeProperty.bigPointValue.ToString();
            BaseShares = codeProperty.baseShares.ToString();
            IncrementalShares = codeProperty.incrementalShares.ToString();
            UnitTypeDesc = torsafen.CNativeEnumConvert.ConvertToDescription(codeProperty.unitType);
            TradeUnit = codeProperty.contractUnit.ToString();
            MarginRate = codeProperty.marginRate.ToString();
            // The expiry time stored in the record's futureProperty is turned into a date string
            // by the NormalCommon helper.
            ExpiredDate = CyvaNix.Common.NormalCommon.UnitMillTimeToTimeTtDateString(codeProperty.futureProperty.expiredUtcTime);
            RelativeGoods = codeProperty.futureProperty.relativeSymbol;
            DealTimes = codeProperty.dealTimes;
            // Local trading hours are shown only when the symbol's region differs from the local
            // time zone that CNativeEnumConvert reports.
            LocalDealTimesVisible = torsafen.CNativeEnumConvert.LocalTimeZone() != codeProperty.region;
            if (LocalDealTimesVisible)
            {
                // Only refreshed when visible; while hidden, LocalDealTimes keeps whatever text it
                // held before.
                LocalDealTimes = ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetGoodsLocalDealTimes(codeProperty.codeId);
            }
            // Limit prices come from the caller, not from the record, and use the default
            // double-to-string format, so 3520.5 shows as "3520.5".
            UpperLimit = upperLimit.ToString();
            LowerLimit = lowerLimit.ToString();
            RegionDesc = ZenleTec.Modules.Entities.Sys.CodeProperty.GetRegionDesc(codeProperty.region);
            RegionLocalOffset = ZenleTec.Modules.Entities.Sys.CodeProperty.GetRegionLocalOffset(codeProperty.region);
            // Runs last so the host sees every property already updated.
            if (RefreshPropertyAction != null)
            {
                //刷新主界面属性显示
                RefreshPropertyAction();
            }
        }
        #endregion

        #region 界面成员定义
        /// <summary>
        /// 商品名称
        /// </summary>
        public string GoodsName
        {
            // Every display value, numbers included, is held as a string so the view binds text
            // directly; all conversion happens in Init.
            get { return GetProperty(() => GoodsName); }
            set { SetProperty(() => GoodsName, value); }
        }
        /// <summary>
        /// 交易所
        /// </summary>
        public string Exchange
        {
            get { return GetProperty(() => Exchange); }
            set { SetProperty(() => Exchange, value); }
        }
        /// <summary>
        /// 商品分类
        /// </summary>
        public string Classification
        {
            get { return GetProperty(() => Classification); }
            set { SetProperty(() => Classification, value); }
        }
        /// <summary>
        /// 标示币种
        /// </summary>
        public string Currency
        {
            get { return GetProperty(() => Currency); }
            set { SetProperty(() => Currency, value); }
        }
        /// <summary>
        /// 显示小数位
        /// </summary>
        public string DecDigits
        {
            get { return GetProperty(() => DecDigits); }
            set { SetProperty(() => DecDigits, value); }
        }
        /// <summary>
        /// 最小变动值
        /// </summary>
        public string MinMove
        {
            get { return GetProperty(() => MinMove); }
            set { SetProperty(() => MinMove, value); }
        }
        /// <summary>
        /// 每点价值
        /// </summary>
        public string PointValue
        {
            get { return GetProperty(() => PointValue); }
            set { SetProperty(() => PointValue, value); }
        }
        /// <summary>
        /// 单位起点
        /// </summary>
        public string BaseShares
        {
            get { return GetProperty(() => BaseShares); }
            set { SetProperty(() => BaseShares, value); }
        }
        /// <summary>
        /// 增减单位
        /// </summary>
        public string IncrementalShares
        {
            get { return GetProperty(() => IncrementalShares); }
            set { SetProperty(() => IncrementalShares, value); }
        }
        /// <summary>
        /// 股数单位
        /// </summary>
        public string UnitTypeDesc
        {
            get { return GetProperty(() => UnitTypeDesc); }
            set { SetProperty(() => UnitTypeDesc, value); }
        }
        /// <summary>
        /// 每手份量
        /// </summary>
        public string TradeUnit
        {
            get { return GetProperty(() => TradeUnit); }
            set { SetProperty(() => TradeUnit, value); }
        }
        /// <summary>
        /// 保证金比
        /// </summary>
        public string MarginRate
        {
            get { return GetProperty(() => MarginRate); }
            set { SetProperty(() => MarginRate, value); }
        }
        /// <summary>
        /// 到期日
        /// </summary>
        public string ExpiredDate
        {
            get { return GetProperty(() => ExpiredDate); }
            set { SetProperty(() => ExpiredDate, value); }
        }
        /// <summary>
        /// 相关合约
        /// </summary>
        public string RelativeGoods
        {
            get { return GetProperty(() => RelativeGoods); }
            set { SetProperty(() => RelativeGoods, value); }
        }
        /// <summary>
        /// 交易时间
        /// </summary>
        public string DealTimes
        {
            get { return GetProperty(() => DealTimes); }
            set { SetProperty(() => DealTimes, value); }
        }
        /// <summary>
        /// 当地时间显示开关
        /// </summary>
        public bool LocalDealTimesVisible
        {
            // Drives whether the local trading time row is shown; Init sets it by comparing
            // regions, and ClearData sets it to false.
            get { return GetProperty(() => LocalDealTimesVisible); }
            set { SetProperty(() => LocalDealTimesVisible, value); }
        }
        /// <summary>
        /// 当地交易时间
        /// </summary>
        public string LocalDealTimes
        {
            get { return GetProperty(() => LocalDealTimes); }
            set { SetProperty(() => LocalDealTimes, value); }
        }
        /// <summary>
        /// 停板上限
        /// </summary>
        public string UpperLimit
        {
            get { return GetProperty(() => UpperLimit); }
            set { SetProperty(() => UpperLimit, value); }
        }
        /// <summary>
        /// 停板下限
        /// </summary>
        public string LowerLimit
        {
            get { return GetProperty(() => LowerLimit); }
            set { SetProperty(() => LowerLimit, value); }
        }
        /// <summary>
        /// 区域名称
        /// </summary>
        public string RegionDesc
        {
            get { return GetProperty(() => RegionDesc); }
            set { SetProperty(() => RegionDesc, value); }
        }
        /// <summary>
        /// 区域时差
        /// </summary>
        public string RegionLocalOffset
        {
            get { return GetProperty(() => RegionLocalOffset); }
            set { SetProperty(() => RegionLocalOffset, value); }
        }
        #endregion

        #region 私有函数
        /// <summary>
        /// 清除全部数据
        /// </summary>
        private void ClearData()
        {
            GoodsName = string.Empty;
            Exchange = string.Empty;
            Classification = string.Empty;
            Currency = string.Empty;
            DecDigits = string.Empty;
            MinMove = string.Empty;
            PointValue = string.Empty;
            BaseShares = string.Empty;
            IncrementalShares = string.Empty;
            // The unit label gets a fixed non-empty default instead of an empty string, so the
            // unit column still shows a label with no symbol loaded.
            UnitTypeDesc = "手";
            TradeUnit = string.Empty;
            MarginRate = string.Empty;
            ExpiredDate = string.Empty;
            RelativeGoods = string.Empty;
            DealTimes = string.Empty;
            LocalDealTimesVisible = false;
            LocalDealTimes = string.Empty;
            UpperLimit = string.Empty;
            LowerLimit = string.Empty;
            // Notifies the host after the reset; during construction the action is still null, so
            // nothing fires there.
            if (RefreshPropertyAction != null)
            {
                //刷新主界面属性显示
                RefreshPropertyAction();
            }
        }
        #endregion
    }
}
