/*
 * Sums strategy-monitor position and profit figures into group, category, goods and account rows,
 * and holds the monitor's query, timer and menu-selection state. CTacticMonitorSummaryItem is the
 * leaf record, built either from plain position numbers or from native unit-strategy and
 * account-profit data. Rows derived from CTacticMonitorItemBase add up these figures through
 * AddData, taking them from leaves or from other rows. A refresh needs the order ClearData, then
 * AddData (and AddAccountDynamicAmount for ratio denominators), then RaiseChanges, because the
 * summed fields are plain properties that do not notify on their own. ToMobileData copies a row's
 * current figures into a mobile transfer object.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using torsafen;
using BriviVik.Entities;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.Trade
{
    public class TacticMonitorModel : BindableBase
    {
        /// <summary>
        /// Sets the defaults: querying enabled, only logged-in accounts, a 5-second timer interval,
        /// and empty selection dictionaries so every selection lookup returns true. Setting
        /// IsQueryEnable here does not reach EnableChangedAction, because that callback is still
        /// null at this point.
        /// </summary>
        public TacticMonitorModel()
        {
            LoadStatusDesc = string.Empty;
            IsQueryEnable = true;
            IsOnlyloginAccount = true;
            TimerIntervalSec = 5;
            DtGroupSelects = new Dictionary<string, bool>();
            DtCategorySelects = new Dictionary<string, bool>();
            DtGoodsSelects = new Dictionary<GoodsKey, bool>();
            DtAccountSelects = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Each model starts with the Pointed summary type and PointedValue 1.
        /// </summary>
        public TradingDayOption TradingDayOption { get; set; } = new TradingDayOption()
        {
            SummaryType = EDaySummaryType.Pointed,
            PointedValue = 1,
        };
        
        #region 具体显示的数据项
        /// <summary>
        /// These are summary rows of each kind, labelled with a fixed caption through Code,
        /// GoodsKey.Goods or Desc. Like any row, they can collect totals through AddData.
        /// </summary>
        public CTacticMonitorGroup GroupSummary { get; set; } = new CTacticMonitorGroup() { Code = "汇总" };
        public CTacticMonitorCategory CategorySummary { get; set; } = new CTacticMonitorCategory() { Code = "汇总" };
        public CTacticMonitorGoods GoodsSummary { get; set; } = new CTacticMonitorGoods() { GoodsKey =new GoodsKey(){ Goods="汇总"} };
        public CTacticMonitorAccount AccountSummary { get; set; } = new CTacticMonitorAccount() { Desc="汇总"};
        #endregion

        public string TaskID { get; set; }

        public string LoadStatusDesc {
            get { return GetProperty(() => LoadStatusDesc); }
            set
            {
                SetProperty(() => LoadStatusDesc, value);
            }
        }
        /// <summary>
        /// Called from the IsQueryEnable setter with the new value. It stays null unless a caller
        /// assigns it.
        /// </summary>
        public Action<bool> EnableChangedAction { get; set; }
        public bool IsQueryEnable {
            get { return GetProperty(() => IsQueryEnable); }
            set
            {
                SetProperty(() => IsQueryEnable, value);
                // This runs after SetProperty on every assignment, even when the value is
                // unchanged, so a subscriber can be called several times in a row with the same
                // flag.
                if (EnableChangedAction != null)
                    EnableChangedAction(value);
            }
        }
        public bool IsOnlyloginAccount {
            get { return GetProperty(() => IsOnlyloginAccount); }
            set
            {
                SetProperty(() => IsOnlyloginAccount, value);
            }
        }
        public bool EnableTimer {
            get { return GetProperty(() => EnableTimer); }
            set
            {
                SetProperty(() => EnableTimer, value);
            }
        }
        public int TimerIntervalSec {
            get { return GetProperty(() => TimerIntervalSec); }
            set
            {
                SetProperty(() => TimerIntervalSec, value);
            }
        }

        /// <summary>
        /// A plain flag with no change notification, unlike the bound properties above.
        /// </summary>
        public bool IsDataReseting { get; set; }

        #region 菜单选择
        public Dictionary<string, bool> DtGroupSelects { get; set; }
        public Dictionary<string, bool> DtCategorySelects { get; set; }
        public Dictionary<GoodsKey, bool> DtGoodsSelects { get; set; }
        public Dictionary<string, bool> DtAccountSelects { get; set; }

        /// <summary>
        /// A key with no entry counts as selected, and only a stored false deselects it. For
        /// example, after DtGroupSelects["X"] = false, IsGroupSelect("X") returns false while
        /// IsGroupSelect("Y") still returns true. The category, goods and account lookups below use
        /// the same rule.
        /// </summary>
        public bool IsGroupSelect(string group) => !DtGroupSelects.ContainsKey(group) || DtGroupSelects[group] ? true : false;
        public bool IsCategorySelect(string category) => !DtCategorySelects.ContainsKey(category) || DtCategorySelects[category] ? true : false;
        public bool IsGoodsSelect(GoodsKey goods) => !DtGoodsSelects.ContainsKey(goods) || DtGoodsSelects[goods] ? true : false;
        public bool IsAccountSelect(string account) => !DtAccountSelects.ContainsKey(account) || DtAccountSelects[account] ? true : false;
        #endregion
    }


    // model数据
    #region CTacticMonitorXXX
    public class CTacticMonitorItemBase : BindableBase
    {
        public CTacticMonitorItemBase() { }

        // operate base values
        public void AddData(CTacticMonitorSummaryItem dataItem)
        {
            SysVolumeLong +=       dataItem.nPositionLong;
            SysVolumeShort +=       dataItem.nPositionShort;
            MarketValueLong +=      dataItem. dPositionValueLong;
            MarketValueShort +=     dataItem. dPositionValueShort;
            PositionProfit +=       dataItem. PositionProfit;
            DayProfit +=            dataItem. DayProfit;
            DayActProfit +=         dataItem. DayActProfit;
            DayActOpenAmount +=     dataItem. DayActOpenAmount;
            TotalProfit +=          dataItem. TotalProfit;
            SlideAmount +=          dataItem. SlideAmount;
            TheoryFillAmount +=     dataItem. TheoryFillAmount;
            TradedVolumn +=         dataItem.TradedVolumn;
            TotalSlideValue +=      dataItem.TotalSlideValue;
        }
        /// <summary>
        /// Adds another row's totals into this one field by field. It covers the same thirteen
        /// fields as the leaf overload, so a summary row can be built from rows instead of leaves.
        /// </summary>
        public void AddData(CTacticMonitorItemBase src)
        {
            SysVolumeLong +=          src.SysVolumeLong;
            SysVolumeShort +=          src.SysVolumeShort;
            MarketValueLong +=         src.MarketValueLong;
            MarketValueShort +=        src.MarketValueShort;
            PositionProfit +=          src.PositionProfit;
            DayProfit +=               src.DayProfit;
            DayActProfit +=            src.DayActProfit;
            DayActOpenAmount +=        src.DayActOpenAmount;
            TotalProfit +=             src.TotalProfit;
            SlideAmount +=             src.SlideAmount;
            TheoryFillAmount +=        src.TheoryFillAmount;
            TradedVolumn +=            src.TradedVolumn;
            TotalSlideValue +=         src.TotalSlideValue;
        }
        /// <summary>
        /// Resets exactly the thirteen fields that both AddData overloads add to. It must run
        /// before a new round of AddData; otherwise the totals keep growing from one refresh to the
        /// next.
        /// </summary>
        public void ClearBaseData()
        {
            MarketValueLong = 0;
            MarketValueShort = 0;
            SysVolumeLong = 0;
            SysVolumeShort = 0;
            PositionProfit = 0;
            DayProfit = 0;
            DayActProfit = 0;
            DayActOpenAmount =0;
            TotalProfit = 0;
            SlideAmount = 0;
            TheoryFillAmount = 0;
            TotalSlideValue = 0;
            TradedVolumn = 0;
        }

        /// <summary>
        /// The summed properties are plain auto-properties, so bound views update only after this
        /// call. It raises the profit fields and the derived Show* names but no volume fields; the
        /// goods and account rows raise those in their own RaiseChanges.
        /// </summary>
        public void RaiseBaseChanges()
        {
            RaisePropertyChanged("ShowMarketValueLong");
            RaisePropertyChanged("ShowMarketValueShort");
            RaisePropertyChanged("PositionProfit");
            RaisePropertyChanged("DayProfit");
            RaisePropertyChanged("DayActProfit");
            RaisePropertyChanged("ShowDiffRadio");
            RaisePropertyChanged("TotalProfit");
            RaisePropertyChanged("ShowDiffSlide");
        }

        public bool IsSelected {
            get { return GetProperty(() => IsSelected); }
            set { SetProperty(() => IsSelected, value); }
        }
        public double MarketValueLong { get; set; }
        public double MarketValueShort { get; set; }
        /// <summary>
        /// Divides the stored market value by 10,000 for display without changing it; for example,
        /// 1,250,000 shows as 125.
        /// </summary>
        public double ShowMarketValueLong => MarketValueLong / 10000.0;
        public double ShowMarketValueShort => MarketValueShort / 10000.0;

        /// <summary>
        /// The net position is long volume minus short volume and can be negative; for example, 3
        /// long and 5 short give -2.
        /// </summary>
        public long PositionNet => SysVolumeLong - SysVolumeShort;
        public long SysVolumeLong { get; set; }
        public long SysVolumeShort { get; set; }

        public double PositionProfit { get; set; }
        public double DayProfit { get; set; }
        public double DayActProfit { get; set; }
        public double DayActOpenAmount { get; set; }
        /// <summary>
        /// The numerator is the actual day profit minus the reported day profit, scaled by 10,000.
        /// Division by DayActOpenAmount, including the case where it is zero, is left to
        /// NormalCommon.GetDoubleDivResult.
        /// </summary>
        public double ShowDiffRadio => NormalCommon.GetDoubleDivResult((DayActProfit - DayProfit) * 10000.0, DayActOpenAmount);
        public double TotalProfit { get; set; }

        public double SlideAmount{ get; set; }
        public double TheoryFillAmount { get; set; }
        /// <summary>
        /// Follows the same pattern for slide: SlideAmount times 10,000, passed with
        /// TheoryFillAmount to GetDoubleDivResult.
        /// </summary>
        public double ShowDiffSlide => NormalCommon.GetDoubleDivResult(SlideAmount * 10000.0, TheoryFillAmount);

        public double TotalSlideValue { get; set; }
        public double TradedVolumn { get; set; }

        // 平均每手的滑点值 = 总滑点 / 总成交手数
        public double SlideValue
        {
            get
            {
                // Zero traded volume returns 0.0 instead of dividing by zero. Otherwise, for
                // example, a TotalSlideValue of 30 over a TradedVolumn of 12 gives 2.5.
                if (TradedVolumn == 0) return 0.0;
                return TotalSlideValue / (TradedVolumn * 1.0);
            }
        }
    }

    public class CTacticMonitorGroup : CTacticMonitorItemBase
    {
        public string Code { get; set; }

        /// <summary>
        /// Compares gross market value (long plus short) with the combined dynamic amount of the
        /// distinct accounts added to this row's CTotalDynamicAmount.
        /// </summary>
        public double Ratio => NormalCommon.GetDoubleDivResult(MarketValueLong + MarketValueShort, m_TotalDynamicAmount.TotalDynamicAmount);

        public CTotalDynamicAmount TotalDynamicAmount => m_TotalDynamicAmount;
        /// <summary>
        /// Each row has its own accumulator, so a group counts an account's dynamic amount once
        /// even when many leaves from that account fall into it.
        /// </summary>
        private CTotalDynamicAmount m_TotalDynamicAmount = new CTotalDynamicAmount();
        
        public void ClearData()
        {
            // Clearing the account set lets the same accounts be added again on the next refresh,
            // because AddAccountDynamicAmount ignores keys it already holds.
            m_TotalDynamicAmount.ClearData();
            ClearBaseData();
        }

        /// <summary>
        /// Ratio is raised here because the base method knows nothing of it; group rows raise no
        /// volume names.
        /// </summary>
        public void RaiseChanges()
        {
            RaisePropertyChanged("Ratio");
            RaiseBaseChanges();
        }

        /// <summary>
        /// Copies the current computed values, including Ratio and the scaled market values, into a
        /// new mobile object. Later changes to the row do not reach an object that was already
        /// built, so call this after the row is fully summed.
        /// </summary>
        public MobileStrategyMonitorGroup ToMobileData()
        {
            MobileStrategyMonitorGroup data = new MobileStrategyMonitorGroup() {
                Code =Code,
                Ratio =Ratio,
                ShowMarketValueLong =ShowMarketValueLong,
                ShowMarketValueShort=ShowMarketValueShort,
                DayActProfit =DayActProfit,
                DayProfit =DayProfit,
                PositionProfit =PositionProfit,
                TotalProfit =TotalProfit,
            };
            return data;
        }
    }

    public class CTacticMonitorCategory : CTacticMonitorItemBase
    {
        public string Code { get; set; }

        public double Ratio => NormalCommon.GetDoubleDivResult(MarketValueLong + MarketValueShort, m_TotalDynamicAmount.TotalDynamicAmount);

        public CTotalDynamicAmount TotalDynamicAmount => m_TotalDynamicAmount;
        /// <summary>
        /// Follows the same accumulator and reset rules as CTacticMonitorGroup: one dynamic amount
        /// per account key until ClearData runs.
        /// </summary>
        private CTotalDynamicAmount m_TotalDynamicAmount = new CTotalDynamicAmount();

        public void ClearData()
        {
            m_TotalDynamicAmount.ClearData();
            ClearBaseData();
        }

        public void RaiseChanges()
        {
            RaisePropertyChanged("Ratio");
            RaiseBaseChanges();
        }

        public MobileStrategyMonitorCatalog ToMobileData()
        {
            MobileStrategyMonitorCatalog data = new MobileStrategyMonitorCatalog()
            {
                Code = Code,
                Ratio = Ratio,
                ShowMarketValueLong = ShowMarketValueLong,
                ShowMarketValueShort = ShowMarketValueShort,
                DayActProfit = DayActProfit,
                DayProfit = DayProfit,
                PositionProfit = PositionProfit,
                TotalProfit = TotalProfit,
            };
            return data;
        }
    }

    public class CTacticMonitorGoods : CTacticMonitorItemBase
    {
        public GoodsKey GoodsKey{ get; set; }
        /// <summary>
        /// Code reads GoodsKey.Goods, so GoodsKey must be assigned before Code or ToMobileData is
        /// used; both dereference it.
        /// </summary>
        public string Code => GoodsKey.Goods;
        public string Name { get; set; }
        public string Category { get; set; }
        public double ChangePercent_C { get; set; }

        public double Ratio => NormalCommon.GetDoubleDivResult(MarketValueLong + MarketValueShort, m_TotalDynamicAmount.TotalDynamicAmount);

        public CTotalDynamicAmount TotalDynamicAmount => m_TotalDynamicAmount;
        private CTotalDynamicAmount m_TotalDynamicAmount = new CTotalDynamicAmount();

        public void ClearData()
        {
            m_TotalDynamicAmount.ClearData();
            ClearBaseData();
        }

        /// <summary>
        /// Adds the long and short volume notifications that RaiseBaseChanges does not raise, then
        /// raises the base names.
        /// </summary>
        public void RaiseChanges()
        {
            RaisePropertyChanged("Ratio");
            RaisePropertyChanged("SysVolumeLong");
            RaisePropertyChanged("SysVolumeShort");
            RaisePropertyChanged("ManualVolumeLong");
            RaisePropertyChanged("ManualVolumeShort");
            RaiseBaseChanges();
        }

        public MobileStrategyMonitorGoods ToMobileData()
        {
            MobileStrategyMonitorGoods data = new MobileStrategyMonitorGoods()
            {
                CodeID =GoodsKey.ConvertToCodeID().id,
                Code =Code,
                Name =Name,
                Category =Category,
                ChangePercent_C =ChangePercent_C,
                Ratio =Ratio,
                ShowMarketValueLong =ShowMarketValueLong,
                ShowMarketValueShort =ShowMarketValueShort,
                SysVolumeLong =SysVolumeLong,
                SysVolumeShort =SysVolumeShort,
                DayActProfit =DayActProfit,
                DayProfit =DayProfit,
                DayActOpenAmount =DayActOpenAmount,
                ShowDiffRadio =ShowDiffRadio,
                ShowDiffSlide =ShowDiffSlide,
                PositionProfit =PositionProfit,
                TotalProfit =TotalProfit,

                TotalSlideValue= TotalSlideValue,
                TradedVolumn= TradedVolumn,
                SlideValue= SlideValue,
            };
            return data;
        }
    }

    public class CTacticMonitorAccount : CTacticMonitorItemBase
    {
        public string Desc { get; set; }
        public string Key { get; set; }
        /// <summary>
        /// DynamicAmount and WinLose are set directly rather than by AddData, and ClearData leaves
        /// them as they are.
        /// </summary>
        public double DynamicAmount { get; set; }
        public double ShowDynamicAmount => DynamicAmount / 10000.0;

        public double WinLose { get; set; }
        public double ShowWinLose => WinLose / 10000.0;
        /// <summary>
        /// NetRatio uses long minus short market value, and TotalRatio uses long plus short, both
        /// over this account's own DynamicAmount. For example, long 300,000 and short 100,000 give
        /// numerators of 200,000 and 400,000.
        /// </summary>
        public double NetRatio => NormalCommon.GetDoubleDivResult(NetMarketValue,DynamicAmount);
        public double TotalRatio => NormalCommon.GetDoubleDivResult(MarketValueLong + MarketValueShort , DynamicAmount);
        public double NetMarketValue => MarketValueLong - MarketValueShort;

        public void ClearData()
        {
            // Only the base figures are reset here. An account row keeps no set of account keys,
            // because its denominator is its own DynamicAmount.
            ClearBaseData();
        }
        
        public void RaiseChanges()
        {
            RaisePropertyChanged("NetRatio");
            RaisePropertyChanged("TotalRatio");
            RaisePropertyChanged("SysVolumeLong");
            RaisePropertyChanged("SysVolumeShort");
            RaisePropertyChanged("ManualVolumeLong");
            RaisePropertyChanged("ManualVolumeShort");
            RaiseBaseChanges();
        }

        /// <summary>
        /// Key, Desc and the ratio values are copied as computed at call time; ShowWinLose and
        /// ShowDynamicAmount are copied already divided by 10,000.
        /// </summary>
        public MobileStrategyMonitorAccount ToMobileData()
        {
            MobileStrategyMonitorAccount data = new MobileStrategyMonitorAccount()
            {
                Key =Key,
                Desc =Desc,
                ShowWinLose =ShowWinLose,
                ShowDynamicAmount =ShowDynamicAmount,
                NetRatio =NetRatio,
                TotalRatio =TotalRatio,
                ShowMarketValueLong =ShowMarketValueLong,
                ShowMarketValueShort =ShowMarketValueShort,
                SysVolumeLong =SysVolumeLong,
                SysVolumeShort =SysVolumeShort,
                DayActProfit =DayActProfit,
                DayProfit =DayProfit,
                DayActOpenAmount =DayActOpenAmount,
                ShowDiffRadio =ShowDiffRadio,
                ShowDiffSlide =ShowDiffSlide,
                PositionProfit =PositionProfit,
                TotalProfit =TotalProfit,
            };
            return data;
        }
    }
    #endregion

    public class CTotalDynamicAmount
    {
		// 这个字典用来防止账户重复显示，造成的DynamicAmmount重复计算
        public Dictionary<string, double> DtAccountAmounts { get; private set; } = new Dictionary<string, double>();

        public CTotalDynamicAmount() { TotalDynamicAmount = 0.0; }

        public void ClearData()
        {
            DtAccountAmounts.Clear();
            TotalDynamicAmount = 0.0;
        }
        public void AddAccountDynamicAmount(string accountKey, double dDynamicAmount)
        {
            // The first amount for each key wins, and a later call with the same key is ignored
            // even if the amount differs. For example, adding A=100, then B=50, then A=120 leaves
            // TotalDynamicAmount at 150. A null key makes Dictionary.ContainsKey throw
            // ArgumentNullException.
            if (DtAccountAmounts.ContainsKey(accountKey)) return;
            DtAccountAmounts.Add(accountKey, dDynamicAmount);
            TotalDynamicAmount += dDynamicAmount;
        }
        public double TotalDynamicAmount { get; private set; }
    }

    // 数据节点
    public class CTacticMonitorSummaryItem
    {
        /// <summary>
        /// Used when the group, category or goods name is null or empty, so the constructors never
        /// store null or empty values in those three fields. Unnamed items therefore gather under
        /// one shared key when grouped by name.
        /// </summary>
        public const string EmptyCategory = "无";
        public const string BaseAccountCode = "虚拟账户";

        public double TheoryFillAmount;

        /// <summary>
        /// This constructor takes positions and position values only. The profit, slide, rate and
        /// equity fields keep their defaults, and BaseRateMul is 1.0.
        /// </summary>
        public CTacticMonitorSummaryItem(string group,string category, GoodsKey goods, string goodsName, string accountKey, string account, long positionLong,
            long positionShort, double positionValueLong,double positionValueShort)
        {
            GroupName   = string.IsNullOrEmpty(group) ? EmptyCategory : group;
            Category = string.IsNullOrEmpty(category) ? EmptyCategory : category;

            Goods       = goods;
            GoodsName   = string.IsNullOrEmpty(goodsName) ? EmptyCategory : goodsName;
            TradeAccountKey   = accountKey;
            TradeAccount = account;
            BaseRateMul = 1.0;
            nPositionLong      =positionLong;
            nPositionShort     =positionShort;
            dPositionValueLong = positionValueLong;
            dPositionValueShort = positionValueShort;
        }

        /// <summary>
        /// Builds a leaf from native strategy data for one trade unit. It copies the position and
        /// profit figures, and for accounts that are not the base account it adds the rate
        /// multiplier and the actual-profit figures.
        /// </summary>
        public CTacticMonitorSummaryItem(
            int unitid,
            string group, 
            string category, 
            GoodsKey goods, 
            string goodsName,
            string accountKey,
            string account,
            bool bBase, 
            NativeTradeUnitStrategy nativeData, 
            double dRate, 
            double dBaseRate, 
            double dEquity,
            bool bBaseHaveData,
            NativeAccountProfit accountProfit)
        {
            UnitID = unitid;
            GroupName = string.IsNullOrEmpty(group) ? EmptyCategory : group;
            Category = string.IsNullOrEmpty(category) ? EmptyCategory : category;

            Goods = goods;
            GoodsName =  string.IsNullOrEmpty(goodsName) ? EmptyCategory : goodsName; ;
            TradeAccountKey = accountKey;
            TradeAccount = account;
            IsBaseAccount = bBase;
            Rate =dRate;
            Equity = dEquity;

            // Only the first entry of positionInfos is read, so nativeData must carry at least one
            // entry.
            NativePositionInfo posInfo = nativeData.positionInfos[0];
            BaseRateMul  = 1.0; 
            nPositionLong        = posInfo.longPos;
            nPositionShort       = posInfo.shortPos;
            dPositionValueLong   = posInfo.longPosValue;
            dPositionValueShort  = posInfo.shortPosValue;
            // The native fields whose names end in Rate are stored as PositionProfit, DayProfit
            // and TotalProfit exactly as they arrive; neither Rate nor BaseRateMul is applied to
            // them here.
            PositionProfit = nativeData.dPositionProfitRate;
            DayProfit = nativeData.dTodayProfitRate;
            TotalProfit = nativeData.dTotalProfitRate;
            TradingDay = nativeData.tradingDay;

            // Base accounts keep BaseRateMul at 1.0 and leave the actual-profit and slide fields
            // at zero, even when accountProfit is supplied.
            if (!bBase)
            {
                // The multiplier is dBaseRate relative to this account's rate; for example,
                // dBaseRate 2 and dRate 0.5 give 4. If NormalCommon.IsZero treats dRate as zero,
                // dBaseRate is used alone to avoid dividing by zero.
                BaseRateMul = NormalCommon.IsZero(dRate) ? dBaseRate : dBaseRate / dRate;
                // Without account profit data, the actual profit, open amount, slide and
                // traded-volume fields stay zero, and AddData then adds them as zeros.
                if (accountProfit != null)
                {
                    DayActProfit = accountProfit.dActProfit;
                    DayActOpenAmount = accountProfit.dActOpenAmount;
                    SlideAmount = accountProfit.slideAmount;
                    TheoryFillAmount = accountProfit.theoryFillAmount;
                    TotalSlideValue = accountProfit.totalSlide;
                    TradedVolumn = accountProfit.tradeNum;
                }
            }
        }
        public int UnitID { get; set; }
        public bool IsBaseAccount { get; set; }
        public string GroupName { get; set; }
        public string Category { get; set; }
        public string TradeAccountKey{ get; set; }
        public string TradeAccount { get; set; }
        public GoodsKey Goods { get; set; }
        public string GoodsName { get; set; }
        public double Equity { get; set; }
        public double Rate { get; set; }  
        public double BaseRateMul { get; set; } 
        public double PositionProfit { get; set; }
        public double DayProfit { get; set; }
        public double DayActProfit { get; set; }
        public double DayActOpenAmount { get; set; }
        public double SlideAmount { get; set; }
        public double TotalProfit { get; set; }
        public int TradingDay { get; set; }
        public long nPositionLong { get; set; }
        public long nPositionShort { get; set; }
        public double dPositionValueLong { get; set; }
        public double dPositionValueShort { get; set; }
        public double TotalSlideValue { get; set; }
        public double TradedVolumn { get; set; }
    }

    public class CTacticMonitorGoodsArg
    {
        public string strName { get; set; }
        public double ChangePercent_C { get; set; }
        public double PriceMulti { get; set; }  // 放大因子
    }
    // 数据过程（主要分析估值数据）
    public class CTacticMonitorAccountArg
    {
        public CTacticMonitorAccountArg() { }

        public string Desc { get; set; }
        public double DynamicAmount { get; set; }
        public double WinLose { get; set; }
        // 人工增加的持仓信息 ,  基准账户有全量基准品种的持仓数据，非基准账户基准品种也可能会有几个auditEntry,auditOrder为上次自然日未审核的持仓
        public Dictionary<GoodsKey, CTacticMonitorManualPosMul> DtManualPositons { get; set; } = new Dictionary<GoodsKey, CTacticMonitorManualPosMul>();
    }

    /// <summary>
    /// Pairs a manual position with a base-rate multiplier that is fixed at construction. PosInfo
    /// is assigned separately and stays null until it is set.
    /// </summary>
    public class CTacticMonitorManualPosMul
    {
        public CTacticMonitorManualPosMul(double mul) { BaseRateMul = mul;  }
        public NativeMonitorPosInfo PosInfo {get; set; }
        public double BaseRateMul { get; set; }
    }
}
