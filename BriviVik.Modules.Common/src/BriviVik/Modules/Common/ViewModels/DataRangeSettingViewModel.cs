/*
 * Holds the state for a K-chart data range settings dialog, exported through MEF with a new
 * instance for each import. The constructor fills in default settings objects and a child
 * GoodsDataRangeSettingViewModel. Init then replaces the settings with new instances built from
 * the ones passed in and hands the range settings to the child. It also sets the visibility and
 * enable flags. Enum values are exposed as key/text lists for selection controls, and a tip is
 * given for the current cut-trade-time flag.
 */
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using LanroVik;
using DevExpress.Mvvm;

namespace BriviVik.Modules.Common.ViewModels
{
    /// <summary>
    /// NonShared creation means each import receives its own instance.
    /// </summary>
    [Export(typeof(DataRangeSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DataRangeSettingViewModel : TBViewModel
    {
        [ImportingConstructor]
        public DataRangeSettingViewModel()
        {
            // Defaults keep bindings non-null until Init is called.
            DataRangeSetting = new DataRangeSetting();
            KChartGoodsDataSetting = new KChartGoodsDataSetting();
            GoodsDataRangeSettingViewModel = new GoodsDataRangeSettingViewModel();
        }

        public void Init(DataRangeSetting dataRangeSetting, KChartGoodsDataSetting kChartGoodsDataSetting)
        {
            DataRangeSetting = new DataRangeSetting(dataRangeSetting);
            KChartGoodsDataSetting = new KChartGoodsDataSetting(kChartGoodsDataSetting);
            // The child receives the same DataRangeSetting instance held here, so both view models
            // edit one object.
            GoodsDataRangeSettingViewModel.Init(DataRangeSetting, false, false, false, "周期范围设置");
            EnableKChartDataRangeSetting = true;
            CheckTitleVisible = false;
            LableTitleVisible = true;
        }

        public DataRangeSetting DataRangeSetting { get; set; }
        public KChartGoodsDataSetting KChartGoodsDataSetting { get; set; }
        public GoodsDataRangeSettingViewModel GoodsDataRangeSettingViewModel { get; set; }

        public IList<KeyValuePair<Enum, string>> KChartDataRanges
        {
            // A new list is built from the enum on every read.
            get { return NormalCommon.ToList(typeof(EKChartDataRange)); }
        }

        public IList<KeyValuePair<Enum, string>> KCutTradeTimeFlags
        {
            get { return NormalCommon.ToList(typeof(EKCutTradeTimeFlag)); }
        }
        public string GetKCutTradeTimeFlagTip()
        {
            // Text for the flag currently selected in KChartGoodsDataSetting.
            return KChartGoodsDataSetting.KCutTradeTimeFlagToTip(this.KChartGoodsDataSetting.KCutTradeTimeFlag);
        }


        /// <summary>
        /// Stored and change-notified through GetProperty/SetProperty; Init turns it on.
        /// </summary>
        public bool EnableKChartDataRangeSetting
        {
            get { return GetProperty(() => EnableKChartDataRangeSetting); }
            set { SetProperty(() => EnableKChartDataRangeSetting, value); }
        }
        public bool CheckTitleVisible
        {
            get { return GetProperty(() => CheckTitleVisible); }
            set { SetProperty(() => CheckTitleVisible, value); }
        }
        public bool LableTitleVisible
        {
            get { return GetProperty(() => LableTitleVisible); }
            set { SetProperty(() => LableTitleVisible, value); }
        }

    }
}
