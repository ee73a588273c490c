/*
 * View model for the period range settings dialog, exported through MEF as non-shared so each
 * import receives its own instance. The constructor installs empty settings so the properties are
 * usable before Init. Init then replaces them with new objects built from the caller's settings,
 * passes that DataRangeSetting to the injected goods settings view model and sets the three
 * display flags. The enum lists and the tip text are computed on every read from the current
 * settings.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using LanroVik;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// 周期范围设置ViewModel
    /// </summary>
    [Export(typeof(DataRangeSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DataRangeSettingViewModel : TBViewModel
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        [ImportingConstructor]
        public DataRangeSettingViewModel(GoodsDataRangeSettingViewModel goodsDataRangeSettingViewModel)
        {
            // Defaults keep DataRangeSetting and KChartGoodsDataSetting non-null, so bindings and
            // GetKCutTradeTimeFlagTip can run before Init is called.
            DataRangeSetting = new DataRangeSetting();
            KChartGoodsDataSetting = new KChartGoodsDataSetting();
            GoodsDataRangeSettingViewModel = goodsDataRangeSettingViewModel;
        }
        #endregion

        #region 接口
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(DataRangeSetting dataRangeSetting, KChartGoodsDataSetting kChartGoodsDataSetting)
        {
            //基础数据设置
            DataRangeSetting = new DataRangeSetting(dataRangeSetting);
            // New instances are built from the arguments; the DataRangeSetting created here is the
            // one handed to GoodsDataRangeSettingViewModel below, so both view models work on the
            // same object, and calling Init again swaps in fresh ones.
            KChartGoodsDataSetting = new KChartGoodsDataSetting(kChartGoodsDataSetting);

            //商品数据设置
            GoodsDataRangeSettingViewModel.Init(DataRangeSetting, false, false, false, "周期范围设置");

            // These flags are set on every Init, overwriting earlier values: the range setting is
            // enabled, the check title hidden and the label title shown.
            EnableKChartDataRangeSetting = true;
            CheckTitleVisible = false;
            LableTitleVisible = true;
        }
        #endregion

        #region 基础数据
        /// <summary>
        /// 界面对应的报价单位数据
        /// </summary>
        public DataRangeSetting DataRangeSetting { get; set; }

        /// <summary>
        /// 界面对应的商品属性
        /// </summary>
        public KChartGoodsDataSetting KChartGoodsDataSetting { get; set; }

        /// <summary>
        /// 商品数据设置界面对应的ViewModel
        /// </summary>
        public GoodsDataRangeSettingViewModel GoodsDataRangeSettingViewModel { get; set; }
        #endregion

        #region KChart图表数据
        /// <summary>
        /// K线图表数据范围列表
        /// </summary>
        public IList<KeyValuePair<System.Enum, string>> KChartDataRanges
        {
            get
            {
                // NormalCommon.ToList builds a new list of enum values and their texts from
                // EKChartDataRange on each read.
                return NormalCommon.ToList(typeof(EKChartDataRange));
            }
        }

        /// <summary>
        /// K线图表的切割交易日标志列表
        /// </summary>
        public IList<KeyValuePair<System.Enum, string>> KCutTradeTimeFlags
        {
            get
            {
                return NormalCommon.ToList(typeof(EKCutTradeTimeFlag));
            }
        }

        /// <summary>
        /// 获取切割交易时间标志的提示
        /// </summary>
        /// <returns></returns>
        public string GetKCutTradeTimeFlagTip()
        {
            // The tip follows whatever flag KChartGoodsDataSetting holds at call time, so it
            // reflects edits made after Init.
            return KChartGoodsDataSetting.KCutTradeTimeFlagToTip(KChartGoodsDataSetting.KCutTradeTimeFlag);
        }
        #endregion

        #region 是否启用K线图表数据范围
        /// <summary>
        /// 是否启用K线图表数据范围
        /// </summary>
        public bool EnableKChartDataRangeSetting
        {
            get
            {
                // The value is read and written through TBViewModel's GetProperty and SetProperty,
                // keyed by the property expression rather than a backing field; the other two
                // flags work the same way.
                return GetProperty(() => EnableKChartDataRangeSetting);
            }
            set
            {
                SetProperty(() => EnableKChartDataRangeSetting, value);
            }
        }
        #endregion

        #region CheckTitle的显示
        /// <summary>
        /// CheckTitle的显示
        /// </summary>
        public bool CheckTitleVisible
        {
            get
            {
                return GetProperty(() => CheckTitleVisible);
            }
            set
            {
                SetProperty(() => CheckTitleVisible, value);
            }
        }
        #endregion

        #region LableTitle的显示
        /// <summary>
        /// LableTitle的显示
        /// </summary>
        public bool LableTitleVisible
        {
            get
            {
                return GetProperty(() => LableTitleVisible);
            }
            set
            {
                SetProperty(() => LableTitleVisible, value);
            }
        }
        #endregion
    }
}
