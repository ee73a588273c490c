/*
 * Holds a GoodsTradeSetting for the view to bind to, along with flags that choose which title
 * control and which sections the view shows, and enum lists for its drop-downs. Init stores the
 * caller's model and the auto-trade visibility. It then sets the check-title and label-title flags
 * as a pair depending on bEnableCheckTitle. Finally it loads CurrentPercent from the global
 * default trade setting rather than from the model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanroVik;
using BriviVik.Common;
using static BriviVik.Common.SysGlobals;
using ZenleTec.Modules.Entities.Account;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// 商品交易设置子窗体VM
    /// </summary>
    [Export(typeof(GoodsTradeSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class GoodsTradeSettingViewModel : TBViewModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        [ImportingConstructor]
        public GoodsTradeSettingViewModel()
            :base()
        {
            // Gives TradeSetting a non-null value before Init supplies the real model.
            TradeSetting = new GoodsTradeSetting();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="model">数据</param>
        /// <param name="bEnableCheckTitle">是否可以启用title为Check</param>
        /// <param name="bAutoVisible">是否显示自动交易控件</param>
        public void Init(GoodsTradeSetting model, bool bEnableCheckTitle, bool bAutoVisible)
        {
            // Stores the caller's object, so edits in the view change that model directly.
            TradeSetting = model;
            AutoTradeSettingVisible = bAutoVisible;
            //文本框
            if (bEnableCheckTitle)
            {
                // The two title flags are always set opposite to each other, so exactly one of the
                // two title controls is visible.
                CheckTitleVisible = true;
                LableTitleVisible = false;
            }
            else
            {
                // Set only in this branch; in the check-title branch EnableTestSetting keeps its
                // previous value, which is false on a new instance.
                EnableTestSetting = true;
                CheckTitleVisible = false;
                LableTitleVisible = true;
            }
            // Read from the global system settings on each Init, overwriting any earlier
            // CurrentPercent value; the passed model is not consulted.
            CurrentPercent = BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent;
        }

        /// <summary>
        /// 自动交易试仓手数
        /// </summary>
        public int CurrentPercent
        {
            get { return GetProperty(() => CurrentPercent); }
            set { SetProperty(() => CurrentPercent, value); }
        }

        /// <summary>
        /// 交易设置模型
        /// </summary>
        public GoodsTradeSetting TradeSetting
        {
            get { return GetProperty(() => TradeSetting); }
            set { SetProperty(() => TradeSetting, value); }
        }

        /// <summary>
        /// 手工开关(试交易控件)
        /// </summary>
        public bool EnableTestSetting
        {
            get { return GetProperty(() => EnableTestSetting); }
            set { SetProperty(() => EnableTestSetting, value); }
        }

        /// <summary>
        /// 是否显示自动交易控件
        /// </summary>
        public bool AutoTradeSettingVisible
        {
            get { return GetProperty(() => AutoTradeSettingVisible); }
            set { SetProperty(() => AutoTradeSettingVisible, value); }
        }

        /// <summary>
        /// checkTilte控件是否可见
        /// </summary>
        public bool CheckTitleVisible
        {
            get { return GetProperty(() => CheckTitleVisible); }
            set { SetProperty(() => CheckTitleVisible, value); }
        }

        /// <summary>
        /// LablelTitle控件是否可见
        /// </summary>
        public bool LableTitleVisible
        {
            get { return GetProperty(() => LableTitleVisible); }
            set { SetProperty(() => LableTitleVisible, value); }
        }

        #region 枚举类型下拉集合

        /// <summary>
        /// 是否免手续费
        /// </summary>
        public IList<KeyValuePair<Enum, string>> ServiceCharges
        {
            // Each of these drop-down lists is rebuilt from its enum type on every read.
            get { return NormalCommon.ToList(typeof(ETradeSimulatorCommissionFlag)); }
        }

        /// <summary>
        /// 保值标志
        /// </summary>
        public IList<KeyValuePair<Enum, string>> SecurityCharge
        {
            get { return NormalCommon.ToList(typeof(ETradeSimulatorMarginFlag)); }
        }

        /// <summary>
        /// 滑点类型
        /// </summary>
        public IList<KeyValuePair<Enum, string>> SlipPointTypes
        {
            get { return NormalCommon.ToList(typeof(ETradeSlipPoint)); }
        }

        #endregion
    }
}
