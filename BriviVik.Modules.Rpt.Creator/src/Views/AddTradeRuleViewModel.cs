/*
 * Backs a dialog that edits one order-trade rule, keeping all edits in its own OrderTradeSetting
 * instance. The constructor seeds that instance from the program-wide default and builds the
 * volume-type choices. LoadSetting must run next: it applies the rule's values and market type,
 * trims or disables choices, builds the order-mode list, stores the tactic settings that have
 * lines, and builds the price lists. Price selections are ints: keys below FROM_PLOTFUNC are
 * NativePriceMode values, and higher keys name a "MasterCode.LineCode" tactic line. LoadPriceTypes
 * turns stored models into these keys, and GetPriceTypes writes the selected keys back.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using LanroVik;
using BriviVik.Common;
using torsafen;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.StrategyCreator;
using System;
using System.Linq.Expressions;


namespace ZenleTec.Modules.Rpt.Views
{
    public class AddTradeRuleViewModel : TBViewModel
    {
        #region 构造函数

        /// <summary>
        /// Tactic settings with at least one line, set by LoadSetting; InitPriceList numbers their
        /// lines and GetFuncModel looks up a master code here to fill in a line-based price
        /// function.
        /// </summary>
        List<CTacticSetting> m_lsTacticSettings = new List<CTacticSetting>();

        public AddTradeRuleViewModel()
        {
            // Starts from a new instance filled by CopyFrom from the program-wide default;
            // LoadSetting overwrites it with the rule's own values when one is given.
            OrderTradeSetting = new COrderTradeSetting();
            OrderTradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.OrderTradeSetting);

            // Only volume modes with an entry here are offered; enum values without one are left
            // out of ValueTypeList.
            Dictionary<NativeRuleVolumeModeType, string> dicVolumeTypeDesc = new Dictionary<NativeRuleVolumeModeType, string>()
            {
                {NativeRuleVolumeModeType.UserDefVolume, Resources.PlaceOrderRuleTypeUserDefVolume},
                {NativeRuleVolumeModeType.FixedCapitalRatio, Resources.PlaceOrderRuleTypeFixedCapitalRatio},
                {NativeRuleVolumeModeType.FixedAmount, Resources.PlaceOrderRuleTypeFixedAmount },
                {NativeRuleVolumeModeType.MarketValue, Resources.PlaceOrderRuleTypeMarketValue },
                {NativeRuleVolumeModeType.Lever, Resources.PlaceOrderRuleTypeLever},
                {NativeRuleVolumeModeType.UserDefRatio, Resources.StockOrderRuleTypeUserDefRatio},
                {NativeRuleVolumeModeType.FixedOriginal, CNativeEnumConvert.ConvertToDescription(NativeRuleVolumeModeType.FixedOriginal)},

            };

            ValueTypeList = new List<KeyValuePair<Enum, string>>();
            // Enum.GetValues returns values sorted by underlying value, so ValueTypeList follows
            // that order, not the order of the dictionary above.
            foreach (NativeRuleVolumeModeType eItem in Enum.GetValues(typeof(NativeRuleVolumeModeType)))
            {
                if (dicVolumeTypeDesc.ContainsKey(eItem))
                {
                    ValueTypeList.Add(new KeyValuePair<Enum, string>(eItem, dicVolumeTypeDesc[eItem]));
                }
            }
            // Enabled by default; LoadSetting turns it off for the ScreenGoods market.
            EnableOrderSettings = true;
        }


        /// <summary>
        /// 加载设置
        /// </summary>
        public void LoadSetting(COrderTradeSetting src, List<CTacticSetting> lsSettings,EStrategyCreatorMarketType markeyType,bool onlyBuySell=false,bool onlyShortCover=false)
        {
            // A null source keeps the defaults copied in the constructor.
            if(src!=null)
            { 
                OrderTradeSetting.CopyFrom(src);
            }

            OrderTradeSetting.MarketType = markeyType;

            if (markeyType == EStrategyCreatorMarketType.Future)
            {
                // Both calls use index 1, so the second and third entries of the constructor-built
                // list are dropped; RemoveAt throws if the list has fewer than three entries.
                ValueTypeList.RemoveAt(1);
                ValueTypeList.RemoveAt(1);
            }
            else if (markeyType == EStrategyCreatorMarketType.ScreenGoods)
            {
                EnableOrderSettings = false;
            }

            // Runs after OrderTradeSetting is loaded, because it checks the loaded OrderMode
            // against the new list.
            InitOrderModelList(markeyType,onlyBuySell,onlyShortCover);

            // lsSettings must not be null, since Where throws on a null source; settings with no
            // lines are dropped because they would add no price entries.
            m_lsTacticSettings = new List<CTacticSetting>(lsSettings.Where(c => c.Lines.Count > 0));
            // Must follow the assignment above, because the price lists get one extra entry for
            // each line of the stored settings.
            InitPriceList();
        }

        #endregion

        #region 下单通用属性

        #region 单内容属性

        /// <summary>
        /// 单子内容属性
        /// </summary>
        public COrderTradeSetting OrderTradeSetting
        {
            get;
            private set;
        }

        /// <summary>
        /// 价格类型，
        /// </summary>
        public IList<KeyValuePair<int, string>> PriceTypeList
        {
            get; set;
        }

        /// <summary>
        /// 左边计算表达式价格类型
        /// </summary>
        public IList<KeyValuePair<int, string>> LeftPriceTypeList
        {
            get; set;
        }

        /// <summary>
        /// 右边价格表达式类型
        /// </summary>
        public IList<KeyValuePair<int, string>> RightPriceTypeList
        {
            get; set;
        }

        /// <summary>
        /// 委托数量类型
        /// </summary>
        public IList<KeyValuePair<Enum, string>> ValueTypeList
        {
            get; set;
        }

        /// <summary>
        /// 委托模式
        /// </summary>
        public IList<KeyValuePair<Enum, string>> OrderModelList
        {
            get; set;
        }

        /// <summary>
        /// 委托数量类型
        /// </summary>
        public NativeRuleVolumeModeType ValueType
        {
            get { return OrderTradeSetting.VolumeType; }
            set
            {
                // Also notifies the unit text and resets the parameter name to the default for the
                // new mode, so any parameter name already entered is replaced.
                OrderTradeSetting.VolumeType = value;

                RaisePropertyChanged("ValueTypeUnitDesc");

                //默认值
                ValueParamName = COrderTradeSetting.GetDefaultVolumeParamName(value);
            }
        }

        /// <summary>
        /// 数量类型单位描述
        /// </summary>
        public string ValueTypeUnitDesc
        {
            get
            {
                if (COrderTradeSetting.PlaceOrderRuleTypeMap.ContainsKey(this.ValueType))
                {
                    return COrderTradeSetting.PlaceOrderRuleTypeMap[this.ValueType];
                }
                else
                {
                    // Volume modes missing from PlaceOrderRuleTypeMap show no unit.
                    return "";
                }
            }
        }

        /// <summary>
        /// 数量类型参数
        /// </summary>
        public string ValueParamName
        {
            get { return OrderTradeSetting.VolumeParamName; }
            set
            {
                OrderTradeSetting.VolumeParamName = value;
                RaisePropertyChanged("ValueParamName");
            }
        }

        /// <summary>
        /// 挂价类型
        /// </summary>
        public int PriceType
        {
            get { return GetProperty(() => PriceType); }
            set
            {

                // EnablePriceExTypes depends on PriceType, so the bound view is told to re-read
                // it.
                SetProperty(() => PriceType, value);
                RaisePropertyChanged("EnablePriceExTypes");
            }
        }

        /// <summary>
        /// 挂价类型参数是否可用
        /// </summary>
        public bool EnablePriceParam
        {
            // Fixed at false, so PriceParamVisible is also always false and GetPriceTypes always
            // writes the main price model.
            get { return false; }
        }

        /// <summary>
        /// 价格是否可用
        /// </summary>
        public bool PriceParamVisible
        {
            get { return EnableOrderSettings && EnablePriceParam; }
        }

        /// <summary>
        /// 左右价格类型是否可用
        /// </summary>
        public bool EnablePriceExTypes
        {
            get
            {
                //挂价模式下左右价格
                return EnableOrderSettings && (PriceType == (int)NativePriceMode.FROM_MAX || PriceType == (int)NativePriceMode.FROM_MIN);
            }
        }

        /// <summary>
        /// 是否启用委托设置
        /// </summary>
        public bool EnableOrderSettings
        {
            get
            {
                return GetProperty(() => EnableOrderSettings);
            }
            set
            {
                SetProperty(() => EnableOrderSettings, value);
                // Both computed flags include EnableOrderSettings, so each is re-raised when it
                // changes.
                RaisePropertyChanged("EnablePriceExTypes");
                RaisePropertyChanged("PriceParamVisible");
            }
        }

        /// <summary>
        /// 左价格价格类型
        /// </summary>
        public int LeftPriceType
        {
            get { return GetProperty(() => LeftPriceType); }
            set { SetProperty(() => LeftPriceType, value); }
        }

        /// <summary>
        /// 右价格价格类型
        /// </summary>
        public int RightPriceType
        {
            get { return GetProperty(() => RightPriceType); }
            set { SetProperty(() => RightPriceType, value); }
        }


        #endregion

        /// <summary>
        /// 加载挂价参数类型
        /// </summary>
        public void LoadPriceTypes()
        {
            // Needs LoadSetting to have built PriceTypeList, which GetNPriceModel searches for
            // line-based models.
            PriceType = GetNPriceModel(OrderTradeSetting.PriceModel, OrderTradeSetting.PriceValue);
            LeftPriceType = GetNPriceModel(OrderTradeSetting.LeftPriceModel, OrderTradeSetting.LeftValue);
            RightPriceType = GetNPriceModel(OrderTradeSetting.RightPriceModel, OrderTradeSetting.RightValue);
        }
        /// <summary>
        /// 转换挂价参数类型
        /// </summary>
        public void GetPriceTypes()
        {
            // Always taken while EnablePriceParam is false.
            if (!EnablePriceParam)
            {
                OrderTradeSetting.PriceModel = GetPriceModel(PriceType);
                // GetFuncModel changes the function object in place, so the price value is updated
                // without being reassigned.
                GetFuncModel(PriceType, OrderTradeSetting.PriceValue);
            }

            // Left and right are converted whether or not the FROM_MAX/FROM_MIN expression is in
            // use.
            OrderTradeSetting.LeftPriceModel = GetPriceModel(LeftPriceType);
            GetFuncModel(LeftPriceType, OrderTradeSetting.LeftValue);
            OrderTradeSetting.RightPriceModel = GetPriceModel(RightPriceType);
            GetFuncModel(RightPriceType, OrderTradeSetting.RightValue);
        }

        #endregion

        #region 方法

        /// <summary>
        /// 初始化下单模式列表
        /// </summary>
        private void InitOrderModelList(EStrategyCreatorMarketType markeyType,bool onlyBuySell,bool onlyShortCover)
        {
            OrderModelList = new List<KeyValuePair<Enum, string>>();
            // Futures get only buy and sell; screening gets one entry; other markets get open and
            // close entries for long or short, narrowed by the two flags, with onlyBuySell checked
            // first.
            if (markeyType == EStrategyCreatorMarketType.Future)
            {
                OrderModelList.Add(new KeyValuePair<Enum, string>(NativeOrderChangeMode.PC_Buy, "买入"));
                OrderModelList.Add(new KeyValuePair<Enum, string>(NativeOrderChangeMode.PC_Sell, "卖出"));
            }
            else if (markeyType == EStrategyCreatorMarketType.ScreenGoods)
            {
                OrderModelList.Add(new KeyValuePair<Enum, string>(NativeOrderChangeMode.PC_Buy, "选股"));
            }
            else
            {
                if (onlyBuySell)
                {
                    OrderModelList.Add(new KeyValuePair<Enum, string>(NativeOrderChangeMode.PC_Buy, "买入开仓"));
                    OrderModelList.Add(new KeyValuePair<Enum, string>(NativeOrderChangeMode.PC_Sell, "卖出平仓"));
                }
                else if (onlyShortCover)
                {
                    OrderModelList.Add(new KeyValuePair<Enum, string>(NativeOrderChangeMode.PC_SellShort, "卖出开仓"));
                    OrderModelList.Add(new KeyValuePair<Enum, string>(NativeOrderChangeMode.PC_BuyToCover, "买入平仓"));
                }
                else
                {
                    OrderModelList.Add(new KeyValuePair<Enum, string>(NativeOrderChangeMode.PC_Buy, "买入开仓"));
                    OrderModelList.Add(new KeyValuePair<Enum, string>(NativeOrderChangeMode.PC_SellShort, "卖出开仓"));
                    OrderModelList.Add(new KeyValuePair<Enum, string>(NativeOrderChangeMode.PC_BuyToCover, "买入平仓"));
                    OrderModelList.Add(new KeyValuePair<Enum, string>(NativeOrderChangeMode.PC_Sell, "卖出平仓"));
                }
            }

            // Each branch adds at least one entry, so index 0 exists; a loaded mode that is not
            // offered, such as PC_SellShort on a Future rule, becomes the first entry, here
            // PC_Buy.
            if(OrderModelList.FindIndex(c=>(NativeOrderChangeMode)c.Key==OrderTradeSetting.OrderMode)<0)
            {
                OrderTradeSetting.OrderMode = (NativeOrderChangeMode)OrderModelList[0].Key;
            }
        }

        /// <summary>
        /// 初始化价格类型
        /// </summary>
        private void InitPriceList()
        {
            PriceTypeList = new List<KeyValuePair<int, string>>();
            LeftPriceTypeList = new List<KeyValuePair<int, string>>();
            RightPriceTypeList = new List<KeyValuePair<int, string>>();


            // Values come in ascending order, and the loop stops at FROM_PLOTFUNC, so that mode
            // and every mode sorted after it are left out.
            foreach (NativePriceMode eMode in Enum.GetValues(typeof(NativePriceMode)))
            {
                //不使用第7个
                if (eMode == NativePriceMode.FROM_PLOTFUNC)
                {
                    break;
                }

                var item = new KeyValuePair<int, string>((int)eMode, CNativeEnumConvert.ConvertToDescription(eMode));

                PriceTypeList.Add(item);

                //表达式中可用的
                if (eMode < NativePriceMode.FROM_MAX)
                {
                    LeftPriceTypeList.Add(item);
                    RightPriceTypeList.Add(item);
                }
            }

            // Line entries are numbered after the last built-in key: if that key were 5, the first
            // line would get 6, the next 7, and so on across all settings in order.
            var startNumber = PriceTypeList.Last().Key + 1;
            //加入线及系数
            foreach (var setting in m_lsTacticSettings)
            {
                foreach (var pSeriesMaster in setting.Lines)
                {
                    // The text "MasterCode.LineCode" is also the lookup key, split by GetFuncModel
                    // and rebuilt by GetNPriceModel.
                    var item = new KeyValuePair<int, string>(startNumber++, $"{setting.Master.Code}.{pSeriesMaster.Code}");
                    PriceTypeList.Add(item);
                    LeftPriceTypeList.Add(item);
                    RightPriceTypeList.Add(item);
                }
            }
        }

        /// <summary>
        /// 获取挂价类型
        /// </summary>
        private NativePriceMode GetPriceModel(int nModel)
        {
            // Every key at or above FROM_PLOTFUNC is a tactic line and maps to FROM_PLOTFUNC;
            // smaller keys are cast back to their own mode.
            NativePriceMode eMode = NativePriceMode.FROM_PLOTFUNC;

            if (nModel < (int)eMode)
            {
                eMode = (NativePriceMode)nModel;
            }

            return eMode;
        }

        /// <summary>
        /// 获取挂价方式方法
        /// </summary>
        private void GetFuncModel(int nModel, COrderConditionFunction funcModel)
        {
            if (nModel < (int)NativePriceMode.FROM_PLOTFUNC)
            {
                // A built-in mode needs no function, so the name, plot and parameters are cleared
                // and the type set to Number.
                funcModel.ConditionFunctionType = EConditionFunctionType.Number;
                funcModel.Name = string.Empty;
                funcModel.PlotName = string.Empty;
                funcModel.ParamItems.Clear();
                return;
            }



            var kvItem = PriceTypeList.FirstOrDefault(c => c.Key == nModel);

            // The text is split at its first '.', so a master code containing a dot would be split
            // inside the code; text with no dot leaves funcModel unchanged.
            var n = kvItem.Value.IndexOf('.');
            if (n < 0)
                return;

            var strCode = kvItem.Value.Substring(0, n);
            var strFieldName = kvItem.Value.Substring(n + 1);

            // string.Compare with two arguments is culture-sensitive and case-sensitive; the first
            // setting with a matching master code is used, and if none matches funcModel is left
            // unchanged.
            var tacticSetting = m_lsTacticSettings.FirstOrDefault(c => string.Compare(c.Master.Code, strCode) == 0);
            if (tacticSetting == null)
                return;

            // Draw-line masters and strategy masters are given different function types; every
            // parameter of the setting is added as a new CTacticsParameter.
            funcModel.ConditionFunctionType = tacticSetting.Master.IsFromDrawLine ? EConditionFunctionType.DrawLine : EConditionFunctionType.Strategy;
            funcModel.Name = strCode;
            funcModel.PlotName = strFieldName;
            funcModel.ParamItems.Clear();
            foreach (var p in tacticSetting.Parameters)
            {
                funcModel.ParamItems.Add(new CTacticsParameter(p));
            }
        }

        /// <summary>
        /// 获取价格类型
        /// </summary>
        private int GetNPriceModel(NativePriceMode eModel, COrderConditionFunction funcModel)
        {
            // Reverses GetPriceModel and GetFuncModel: built-in modes keep their own value as the
            // key.
            if (eModel < NativePriceMode.FROM_PLOTFUNC)
            {
                return (int)eModel;
            }

            var strDesc = $"{funcModel.Name}.{funcModel.PlotName}";

            // For Name "MA" and PlotName "L1" this finds the entry "MA.L1"; if no entry matches,
            // FirstOrDefault gives a default pair, so the key returned is 0.
            return PriceTypeList.FirstOrDefault(c => string.Compare(c.Value, strDesc) == 0).Key;
        }
        #endregion
    }
}
