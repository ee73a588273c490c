/*
 * Static helpers shared by the trading client, in four groups. Lookup tables turn order, position,
 * price-type and volume-rule enums into display text and back. Formatters turn market numbers and
 * times into strings and show a dash for values they treat as missing or invalid. Color pickers
 * map price moves, trade sides and limit hits to theme colors. Loaders and savers move per-user
 * XML and CSV settings between disk and SysGlobals. ApplyAllQuotesCustomFieldSetting does its work
 * on a background task, and each new call cancels the previous run through the shared
 * cancelSource; it reads SysGlobals.QuotesCustomFieldSettings and loads that from disk first while
 * it is still null. Other shared state is built lazily on first use: clientMessageTypeMap and the
 * cached index refresh file path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Interface;
using BriviVik.Common.Theme;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Entities.Bind;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Quote;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Services.DAL;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Services;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using CyvaNix.Log;
using FutureBiz = torsafen.FutureBiz;

namespace BriviVik.Common
{
    /// <summary>
    /// Description: CommonHelper
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>
        /// 确认提问(确定/取消), 选确定时为 true
        /// </summary>
        public static bool Confirm(this object owner, string message)
        {
            // Shows a modal WinForms box titled with Resources.Confirm, OK and Cancel buttons and
            // the question icon, and blocks until it is answered; any way of closing the box other
            // than OK counts as false.
            return System.Windows.Forms.MessageBox.Show(message, Resources.Confirm, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Source for the current ApplyAllQuotesCustomFieldSetting run. Each call cancels and
        /// disposes the previous source before replacing it, so an earlier run stops at its next
        /// cancellation check.
        /// </summary>
        private static CancellationTokenSource cancelSource;
        /// <summary>
        /// Suffix of every per-workspace index settings file name. FormatQuotesIndexSettingFileName
        /// appends it and GetAllQuotesIndexSettings searches for it, so both depend on this one
        /// value.
        /// </summary>
        private const string QuotesIndexSettingFileTail = "_Indexs.xml";
        /// <summary>
        /// Thresholds used by TurnOverFormatString and TryTurnOverFormatString: a magnitude
        /// strictly above OneHundredMillion gets the 亿 suffix, and one strictly above TenThousand
        /// gets the 万 suffix.
        /// </summary>
        public static readonly double OneHundredMillion = 100000000;
        public static readonly double TenThousand = 10000;
        /// <summary>
        /// Placeholder text the formatters return for values they filter out.
        /// GetGridControlDefaultLayoutFileName also strips this text from names, and
        /// DoubleFormatUnitString turns it back into 0.00.
        /// </summary>
        public static readonly string ZERO_TEXT = "-";
        /// <summary>
        /// Bare file name only; QuoteIndexRefreshSettingsFile joins it with the user settings
        /// folder once and keeps the joined path in quoteIndexRefreshSettingsFile.
        /// </summary>
        private const string QuoteIndexRefreshFileName = "QuoteAutoRefreshIndexSetting.xml";
        private static string quoteIndexRefreshSettingsFile;

        #region 成员
        #region 通知组

        /// <summary>
        /// 通知组
        /// </summary>
        public static List<GroupEntity> Groups = new List<GroupEntity>
        {
            new GroupEntity
            {
                // Nine ganged groups share one title resource and differ only by ID, their
                // one-based IdStr text and the fully opaque color used to mark members of each
                // group.
                ID = GroupID.GangedGroup1,
                IdStr = "1",
                Title = Resources.GangedGroupTitle,
                GpColor = Color.FromArgb(255, 240, 128, 128)
            },
            new GroupEntity
            {
                ID = GroupID.GangedGroup2,
                IdStr = "2",
                Title = Resources.GangedGroupTitle,
                GpColor = Color.FromArgb(255, 0, 128, 0)
            },
            new GroupEntity
            {
                ID = GroupID.GangedGroup3,
                IdStr = "3",
                Title = Resources.GangedGroupTitle,
                GpColor = Color.FromArgb(255, 255, 140, 0)
            },
            new GroupEntity
            {
                ID = GroupID.GangedGroup4,
                IdStr = "4",
                Title = Resources.GangedGroupTitle,
                GpColor = Color.FromArgb(255, 255, 0, 0)
            },
            new GroupEntity
            {
                ID = GroupID.GangedGroup5,
                IdStr = "5",
                Title = Resources.GangedGroupTitle,
                GpColor = Color.FromArgb(255, 153, 50, 204)
            },
            new GroupEntity
            {
                ID = GroupID.GangedGroup6,
                IdStr = "6",
                Title = Resources.GangedGroupTitle,
                GpColor = Color.FromArgb(255, 50, 205, 50)
            },
            new GroupEntity
            {
                ID = GroupID.GangedGroup7,
                IdStr = "7",
                Title = Resources.GangedGroupTitle,
                GpColor = Color.FromArgb(255, 30, 144, 255)
            },
            new GroupEntity
            {
                ID = GroupID.GangedGroup8,
                IdStr = "8",
                Title = Resources.GangedGroupTitle,
                GpColor = Color.FromArgb(255, 160, 82, 45)
            },
            new GroupEntity
            {
                ID = GroupID.GangedGroup9,
                IdStr = "9",
                Title = Resources.GangedGroupTitle,
                GpColor = Color.FromArgb(255, 218, 112, 214)
            }
        };
        #endregion

        /// <summary>
        /// Rebuilt on every read from SystemConfig.TBUserSettingsFile, so it follows that folder.
        /// The file is seeded from the default settings file by LoadQuotesCustomFieldSettings when
        /// it doesn't exist yet.
        /// </summary>
        public static string QuotesCustomFieldSettingFile => $"{SystemConfig.TBUserSettingsFile}\\QuotesCustomFieldSetting.XML";

        /// <summary>
        /// 大陆期货交易所
        /// </summary>
        public static List<NativeExchange> InlandFuturesExchangePlaces = new List<NativeExchange>()
        {
            NativeExchange.DCE,
            NativeExchange.ZCE,
            NativeExchange.SHFE,
            NativeExchange.CFFE,
            NativeExchange.INE,
        };

        /// <summary>
        /// 大陆证券交易所
        /// </summary>
        public static List<NativeExchange> InlandStocksExchangePlaces = new List<NativeExchange>()
        {
            NativeExchange.SZSE,
            NativeExchange.SSE,
        };

        /// <summary>
        /// 海外交易所
        /// </summary>
        public static List<NativeExchange> OverseasExchangePlaces = new List<NativeExchange>()
        {
            NativeExchange.CBOT,
            NativeExchange.CME,
            NativeExchange.NYMEX,
            NativeExchange.COMEX,
            NativeExchange.SGX,
            NativeExchange.HKEX,
            NativeExchange.HKEX,
            NativeExchange.EUREX,
            NativeExchange.LME,
            NativeExchange.OSE,
            NativeExchange.TOCOM,
            NativeExchange.BMD,
        };

        /// <summary>
        /// 交易方向
        /// </summary>
        private static Dictionary<FutureBiz.Direct, string> TBDirectMap = new Dictionary<FutureBiz.Direct, string>
        {
            {FutureBiz.Direct.Buy, "买入"},
            {FutureBiz.Direct.Sell, "卖出"},
            {FutureBiz.Direct.MarginBuying, "融资买入"},
            {FutureBiz.Direct.ShortSelling, "融券卖出"},
            {FutureBiz.Direct.SecurityReimbursement, "买券还券"},
            {FutureBiz.Direct.SellingReimbursement, "卖券还款"},
            {FutureBiz.Direct.ReturnSec, "现券还券"},
            {FutureBiz.Direct.ReturnFund, "现金还款"},
            {FutureBiz.Direct.ScripIssue, "送股"},
            {FutureBiz.Direct.RationShare, "配股"},
            {FutureBiz.Direct.UnknownDirect, ""}
        };

        /// <summary>
        /// Display text per position type. Open and OpenAuto share Resources.PTOpen, so
        /// GetPositionTypeByText can't tell them apart and returns whichever of the two it
        /// enumerates last.
        /// </summary>
        private static Dictionary<FutureBiz.PositionType, string> TBPositionTyepMap = new Dictionary<FutureBiz.PositionType, string>
        {
            {FutureBiz.PositionType.Open, Resources.PTOpen},
            {FutureBiz.PositionType.Cover, Resources.PTCover},
            {FutureBiz.PositionType.CoverToday, Resources.PTCoverToday},
            {FutureBiz.PositionType.CoverCloseYesterday, Resources.PTCoverCloseYesterday},
            {FutureBiz.PositionType.CoverAutoOpenClose, Resources.PTCoverAutoOpenClose},
            {FutureBiz.PositionType.OpenAuto, Resources.PTOpen},
            {FutureBiz.PositionType.UnknownPositionType, Resources.UnknownPositionType}
        };

        /// <summary>
        /// Display text per order status. GetOrderStatusText indexes this map without checking the
        /// key, so a status that is not listed here throws KeyNotFoundException there.
        /// </summary>
        private static Dictionary<FutureBiz.OrderStatus, string> TBOrderStatusMap = new Dictionary<FutureBiz.OrderStatus, string>
        {
            {FutureBiz.OrderStatus.Uncommitted, Resources.Uncommitted},
            {FutureBiz.OrderStatus.Unfilled, Resources.Unfilled},
            {FutureBiz.OrderStatus.Filled, Resources.Filled},
            {FutureBiz.OrderStatus.PartiallyFilled, Resources.PartiallyFilled},
            {FutureBiz.OrderStatus.PartiallyCancelled, Resources.PartiallyCancelled},
            {FutureBiz.OrderStatus.Cancelled, Resources.Cancelled},
            {FutureBiz.OrderStatus.UnknownStatus, Resources.UnknownStatus},
            {FutureBiz.OrderStatus.SysCancelled, Resources.SysCancelled}
        };

        /// <summary>
        /// Display text per aim type. GetAimTypeText also indexes without a key check, and
        /// GetAimTypeByName scans the values in the other direction.
        /// </summary>
        private static Dictionary<FutureBiz.AimType, string> TBAimTypeMap =
            new Dictionary<FutureBiz.AimType, string>
            {
                {FutureBiz.AimType.Hedging, Resources.Hedging},
                {FutureBiz.AimType.Speculate, Resources.Speculate},
                {FutureBiz.AimType.Arbitrage, Resources.Arbitrage},
                {FutureBiz.AimType.MarketMaker, Resources.MarketMaker},
                {FutureBiz.AimType.UnknownAimType, Resources.UnknownAimType}
            };

        /// <summary>
        ///     成交回报的双开、双平、换开等那几个类型的
        /// </summary>
        private static Dictionary<NativeFutureType, string> dealFutureTypeMap = new Dictionary<NativeFutureType, string>
        {
            {NativeFutureType.FT_DOUBLE_OPEN, "双开"},
            {NativeFutureType.FT_DOUBLE_CLOSE, "双平"},
            {NativeFutureType.FT_LONG_CHANGE, "多换"},
            {NativeFutureType.FT_SHORT_CHANGE, "空换"},
            {NativeFutureType.FT_LONG_OPEN, "多开"},
            {NativeFutureType.FT_SHORT_OPEN, "空开"},
            {NativeFutureType.FT_LONG_CLOSE, "多平"},
            {NativeFutureType.FT_SHORT_CLOSE, "空平"},
            {NativeFutureType.FT_UNKNOWN, "未知"}
        };

        /// <summary>
        /// 价格类型
        /// </summary>
        private static Dictionary<PlaceOrderPriceType, string> placeOrderPriceTypeMap =
            new Dictionary<PlaceOrderPriceType, string>
            {
                {PlaceOrderPriceType.UpperLimitPrice, "涨停价"},
                {PlaceOrderPriceType.BidOnePrice, "买一价"},
                {PlaceOrderPriceType.LastPrice, "最新价"},
                {PlaceOrderPriceType.AskOnePrice, "卖一价"},
                {PlaceOrderPriceType.LowerLimitPrice, "跌停价"},
                {PlaceOrderPriceType.AppointPrice, "指定价"},
                {PlaceOrderPriceType.OpponentPrice, "对手价"},
                {PlaceOrderPriceType.RestingPrice, "挂单价"},
                {PlaceOrderPriceType.MarketPrice, "市价"},
                {PlaceOrderPriceType.OtStkOwnBest, "本方最优价(深)"},
                {PlaceOrderPriceType.OtStkOpponetBest, "对手最优价(深)"},
                {PlaceOrderPriceType.OtStkBestToCancel, "最优五档即时成交剩余撤单(沪深)"},
                {PlaceOrderPriceType.OtStkBestToLimit, "最优五档即时成交剩余转限价(沪深)"},
                {PlaceOrderPriceType.OtStkTotalFilledOrCancel, "全成交或撤单(深)"},
                {PlaceOrderPriceType.OtStkFixPrice, "盘后固定价交易(沪)"},
                {PlaceOrderPriceType.OtFutrFiveLevelToCancel, "五档市价(中金所)"},
                {PlaceOrderPriceType.OtFutrFiveLevelToLimit, "五档市价转限价(中金所)"},
                {PlaceOrderPriceType.OtFutrOneLevelToCancel, "最优价(中金所)"},
                {PlaceOrderPriceType.OtFutrOneLevelToLimit, "最优价转限价(中金所)"}
            };

        /// <summary>
        /// Read only by CheckOrderIsCanCancel, which answers purely by membership in this set; a
        /// HashSet keeps that lookup constant time.
        /// </summary>
        private static readonly HashSet<FutureBiz.OrderStatus> canCancelOrderStatus = new HashSet<FutureBiz.OrderStatus>
        {
            FutureBiz.OrderStatus.Filled,
            FutureBiz.OrderStatus.Cancelled,
            FutureBiz.OrderStatus.PartiallyCancelled,
            FutureBiz.OrderStatus.SysCancelled
        };

        /// <summary>
        /// 委托数量的规则类型
        /// </summary>
        public static Dictionary<ETraderVolumeRule, string> placeOrderRuleTypeMap =
            new Dictionary<ETraderVolumeRule, string>
            {
                { ETraderVolumeRule.UserDefVolume, "股" },
                { ETraderVolumeRule.FixedAmount, "元" },
                { ETraderVolumeRule.AdjustAccByMargin, "元" },
                { ETraderVolumeRule.MarketValue, "元" },
                { ETraderVolumeRule.Equity, "元" },
                { ETraderVolumeRule.AdjustByDeposit, "元" },
                { ETraderVolumeRule.AdjustByTotalMarket, "元" },
                { ETraderVolumeRule.AdjustByMarketLong, "元" },
                { ETraderVolumeRule.AdjustByMarketShort, "元" },
                { ETraderVolumeRule.AdjustAccByTotalMarket, "元" },
                { ETraderVolumeRule.Lever, "倍" },
                { ETraderVolumeRule.AdjustByLever, "倍" },
                { ETraderVolumeRule.AdjustAccByLever, "倍" },
                { ETraderVolumeRule.AdjustByNetLever, "倍" },
                { ETraderVolumeRule.AdjustByNetLeverLong, "倍" },
                { ETraderVolumeRule.AdjustByNetLeverShort, "倍" },
                { ETraderVolumeRule.Adjust, "" },
                { ETraderVolumeRule.FixedCapitalRatio, "%" },
                { ETraderVolumeRule.UserDefRatio, "%" },
                { ETraderVolumeRule.UserPosRatio, "%" },
                { ETraderVolumeRule.OverWeightByPercent, "%" },
                { ETraderVolumeRule.OverWeightByPercentNet, "%" },
                { ETraderVolumeRule.OverWeightByPercentLong, "%" },
                { ETraderVolumeRule.OverWeightByPercentShort, "%" },
                { ETraderVolumeRule.UnderWeightByPercent, "%" },
                { ETraderVolumeRule.UnderWeightByPercentNet, "%" },
                { ETraderVolumeRule.UnderWeightByPercentLong, "%" },
                { ETraderVolumeRule.UnderWeightByPercentShort, "%" },
                { ETraderVolumeRule.BackhandByPercent, "%" },
                { ETraderVolumeRule.BackhandByPercentNet, "%" },
                { ETraderVolumeRule.BackhandByPercentLong, "%" },
                { ETraderVolumeRule.BackhandByPercentShort, "%" },
                { ETraderVolumeRule.AdjustByRiskRatio, "%" },
                { ETraderVolumeRule.AdjustAccByRisk, "%" },
                { ETraderVolumeRule.AvailableFunds, "%" },
                { ETraderVolumeRule.AvailableBuyVolume, "%" },
                { ETraderVolumeRule.AvailableSellVolume, "%" },
                { ETraderVolumeRule.AvailableOpenVolume, "%" },
                { ETraderVolumeRule.AvailableCloseNet, "%" },
                { ETraderVolumeRule.AvailableCloseLong, "%" },
                { ETraderVolumeRule.AvailableCloseShort, "%" },
                { ETraderVolumeRule.AdjustAccByCustom, " " },
                { ETraderVolumeRule.AdjustByCustom, " " }
            };

        #endregion

        /// <summary>
        /// 委托方向映射
        /// </summary>
        private static Dictionary<WeightDirect, string> weightDirectMap = new Dictionary<WeightDirect, string>()
        {
            { WeightDirect.Long, "多" },
            {WeightDirect.Short, "空" }
        };

        /// <summary>
        /// Stock wording for the two WeightDirect values. GetWeightDirectStr uses it instead of
        /// weightDirectMap when bStock is true.
        /// </summary>
        private static Dictionary<WeightDirect, string> weightDirectStockMap = new Dictionary<WeightDirect, string>()
        {
            { WeightDirect.Long, "买入" },
            {WeightDirect.Short, "卖出" }
        };

        /// <summary>
        /// Starts empty and is filled from every ENotifyMsgType name by InitClientMessageTypeMap on
        /// the first NotifyMsgTypeToText call.
        /// </summary>
        private static Dictionary<ENotifyMsgType, string> clientMessageTypeMap =
            new Dictionary<ENotifyMsgType, string>();

        #region 应用行情自定义字段设置

        /// <summary>
        /// 应用行情自定义字段设置
        /// </summary>
        /// <param name="isPrompt"></param>
        public static void ApplyAllQuotesCustomFieldSetting(bool isPrompt = false)
        {
            // Runs asynchronously: the method returns at once and the work goes on a pool thread,
            // so callers must not expect the marks to be applied when it returns.
            Logger.Info("ApplyAllQuotesCustomFieldSetting Start");
            // Only the latest call should finish. The previous run's source is cancelled and
            // disposed before a new one is made, and the old task keeps its own reference in
            // runSource.
            if (cancelSource != null)
            {
                cancelSource.Cancel();
                cancelSource.Dispose();
            }
            cancelSource = new CancellationTokenSource();
            var runSource = cancelSource;
            // Passing the token to Task.Run means a run cancelled before it is scheduled never
            // starts its body.
            Task.Run(() =>
            {
                // Runs before the field loops, so whatever custom quote state it prepares is in
                // place when GetCustomQuotesByCode reads SysGlobals.CustomQuoteList below.
                CustomQuoteHelper.CheckCustomQuote();
                // Every QuoteCustomField value is paired with every first-step type, so there are
                // fields × types calls. For example, 3 fields and 5 first-step types make 15 calls
                // to ApplyQuotesCustomFieldSetting.
                Array fields = Enum.GetValues(typeof(QuoteCustomField));
                // The first-step types come from the server list; the null and true arguments are
                // passed to QuotesTypeHelper as they are.
                List<QuotesType> fstList = QuotesTypeHelper.GetSeverQuoteTypeList(null, true);
                foreach (QuoteCustomField field in fields)
                {
                    foreach (QuotesType firstStepType in fstList)
                    {
                        // This reads the source captured for this run, so a later call that
                        // replaces cancelSource still stops this run.
                        if (runSource.IsCancellationRequested)
                        {
                            return;
                        }
                        // The run's source is passed down so the per-code loop inside can also
                        // stop partway through one type.
                        ApplyQuotesCustomFieldSetting(field, firstStepType, runSource);
                    }
                }
            }, cancelSource.Token).ContinueWith(t =>
            {
                // The cancellation check again reads this run's source at the moment the
                // continuation runs, so the completion message is sent only if no newer request
                // has cancelled.
                if (false == runSource.IsCancellationRequested)
                {
                    // Broadcasts through the DevExpress Messenger on the QuotesCustomFieldSetting
                    // ID so listeners can refresh after all marks are written; the int 0 is the
                    // payload.
                    Messenger.Default.Send(0, CyvaNix.Common.MessageIDs.QuotesCustomFieldSetting);
                    // The confirmation box is shown only for callers that asked for it with
                    // isPrompt, such as a user-triggered apply.
                    if (isPrompt)
                    {
                        CyvaNix.Common.ClientMessage.ShowMessage("提示", (ENotifyMsgType.G_MSG_MESSAGE_BOX),
                            (ENotifyMsgLevel.Commonly), "行情分类设置完成");
                    }
                    Logger.Info("ApplyAllQuotesCustomFieldSetting Finished");
                }
                // The continuation was registered with the same token. If cancellation lands
                // before it starts, the continuation is skipped entirely, so for that run neither
                // this line nor the messages above it are produced.
                Logger.Info("ApplyAllQuotesCustomFieldSetting End");
            }, cancelSource.Token);
        }

        /// <summary>
        /// For one custom field and one first-step type, builds each code's mark and stores it
        /// through AddOrUpdateCodeCustomType. The mark lists, joined by commas, the names of the
        /// second-step categories the code falls into. A null mark is stored when the field has no
        /// setting for this type or when nothing matched.
        /// </summary>
        private static void ApplyQuotesCustomFieldSetting(QuoteCustomField quoteCustomField, QuotesType firstStepType
            , CancellationTokenSource tokenSource)
        {
            // Lazy load, so this still works when nothing loaded the settings earlier. After the
            // load the list is never null, because LoadQuotesCustomFieldSettings replaces null
            // with an empty list.
            if (SysGlobals.QuotesCustomFieldSettings == null)
            {
                LoadQuotesCustomFieldSettings();
            }
            // The server list can contain a null type; it is skipped without writing any mark.
            if (firstStepType == null)
            {
                return;
            }
            List<QuotesType> secondStepTypes = null;
            bool isCustomQuotes = false;
            string typeMark = null;
            // Entries carrying this name are excluded from the mark in both lookups below.
            string allText = "全部";
            // Finds the setting for this field whose first-step type has the same NativeSecDataID.
            // Find returns the first match, or null when the field has no setting for this type.
            var quotesCustomFieldSetting =
                SysGlobals.QuotesCustomFieldSettings.Where(it => it.QuoteField == quoteCustomField).ToList()
                    .Find(it => it.FirstQuotesType != null
                                && it.FirstQuotesType.NativeSecDataID == firstStepType.NativeSecDataID);
            // Without a setting, secondStepTypes stays null and every code under this type gets a
            // null mark.
            if (quotesCustomFieldSetting != null)
            {
                secondStepTypes = quotesCustomFieldSetting.SecondQuoteTypes;
                // Decided once per setting: if any second-step type is Custom, each code's custom
                // quote memberships are gathered in the loop below.
                isCustomQuotes =
                    quotesCustomFieldSetting.SecondQuoteTypes.Any(it => it.Type == EQuotesType.Custom);
            }

            List<NativeSecData> customQuotesByCodes = null;
            // Records codes already handled, so a code listed under several child categories is
            // written only once for this field. List.Contains makes each check a linear scan.
            List<long> totalCodeIDs = new List<long>();
            // The walk goes over the child categories of the first-step type, then over each
            // child's codes.
            var myCategory = FinanceInfoService.Instance.GetCategoryChildrenByParentID(firstStepType.NativeSecDataID);
            foreach (var item in myCategory)
            {
                var curCategoryIDs = FinanceInfoService.Instance.GetCategoryCodesByParentID(item.id);
                // An empty child category is only logged; the loop goes on with the next child.
                if (curCategoryIDs.Count < 1)
                {
                    Logger.Info(string.Format($"{nameof(ApplyAllQuotesCustomFieldSetting)} " + "NO CodeIDs:{0}", item.name));
                }
                foreach (var codeID in curCategoryIDs)
                {
                    // Checked for every code, so a newer ApplyAllQuotesCustomFieldSetting call
                    // stops this run quickly. Codes already written by this run keep their marks.
                    if (tokenSource != null && tokenSource.IsCancellationRequested)
                    {
                        return;
                    }
                    if (!totalCodeIDs.Contains(codeID))
                    {
                        totalCodeIDs.Add(codeID);
                        // No setting for this field and type means a null mark.
                        if (secondStepTypes == null)
                        {
                            typeMark = null;
                        }
                        else
                        {
                            // All property entries for this code; the non-custom second-step types
                            // are matched against their parentId.
                            var allPropertyListEx = FinanceInfoService.Instance.GetSecDataByCode(codeID);
                            if (isCustomQuotes)
                            {
                                // Built only when some second-step type is Custom. That is also
                                // the only case in which the Custom branch below reads it, so it
                                // isn't null there.
                                customQuotesByCodes = GetCustomQuotesByCode(codeID);
                            }
                            // Starts empty rather than null so Contains and += work. It is turned
                            // back into null after the loop if nothing matched.
                            typeMark = string.Empty;
                            foreach (var secondQuoteType in secondStepTypes)
                            {
                                NativeSecData itemEx = null;
                                // Custom types match the code's custom quote items by group name,
                                // because GetCustomQuotesByCode puts the group name into parentId.
                                // Other types match property entries whose parentId is the type's
                                // NativeSecDataID.
                                if (isCustomQuotes && secondQuoteType.Type == EQuotesType.Custom)
                                {
                                    itemEx = customQuotesByCodes.Find(it => it.parentId == secondQuoteType.CustomGroup
                                                                            && it.name != allText);
                                }
                                else
                                {
                                    itemEx = allPropertyListEx.Find(it => it.parentId == secondQuoteType.NativeSecDataID
                                                                          && it.name != allText);
                                }
                                // Contains is tested against the joined text, so each matched name
                                // is appended once. Matches A, B and A again give the mark A,B.
                                if (itemEx != null && typeMark.Contains(itemEx.name) == false)
                                {
                                    typeMark += string.IsNullOrEmpty(typeMark) ? itemEx.name : "," + itemEx.name;
                                }
                            }
                            // A setting that matched nothing stores null, not an empty string, so
                            // both cases look the same to readers of the mark.
                            if (string.IsNullOrEmpty(typeMark))
                            {
                                typeMark = null;
                            }
                        }
                        // Written for every newly seen code, null marks included, so a code that
                        // no longer matches has its earlier mark replaced.
                        DataManager.Instance.DataCenter.MarketDataDeepLevelData.AddOrUpdateCodeCustomType(codeID, quoteCustomField, typeMark);
                    }
                }
            }
        }

        /// <summary>
        /// 通过行情CodeID 获取自选行情名称与自选行情类别
        /// </summary>
        public static List<NativeSecData> GetCustomQuotesByCode(long codeId)
        {
            // Each custom quote item that lists the code yields one entry: name is the item's
            // title and parentId is the owning group's name. Callers can then match these entries
            // the same way as category entries. A code in no item gives an empty list, and a code
            // in two items gives two entries.
            List<NativeSecData> result = new List<NativeSecData>();
            foreach (CustomQuoteGroup customQuoteGroup in SysGlobals.CustomQuoteList)
            {
                foreach (CustomQuoteItem customQuoteItem in customQuoteGroup.CustomQuoteItems)
                {
                    // FindIndex compares by id only, so the same id under another exchange or code
                    // text still counts as a member.
                    if (customQuoteItem.CodeList.FindIndex(it => it.id == codeId) >= 0)
                    {
                        result.Add(new NativeSecData { name = customQuoteItem.Title, parentId = customQuoteGroup.Name });
                    }
                }
            }
            return result;
        }

        public static void DeleteQuotesCustomFieldSettings()
        {
            // Removes the user copy; the next LoadQuotesCustomFieldSettings copies the default
            // file back in.
            FileHelper.DeleteFile(QuotesCustomFieldSettingFile);
        }

        public static void LoadQuotesCustomFieldSettings()
        {
            // On first use, or after DeleteQuotesCustomFieldSettings, the user file is seeded from
            // the default settings file before it is read.
            if (File.Exists(QuotesCustomFieldSettingFile) == false)
            {
                FileHelper.FileCopy(SystemConfig.DefaultQuotesCustomFieldSettingFile, QuotesCustomFieldSettingFile,
                    false);
            }
            // This replaces the global list outright, so any unsaved in-memory edits are lost.
            SysGlobals.QuotesCustomFieldSettings =
                Serializer.XmlDeserializerFromFile<List<QuotesCustomFieldSetting>>(QuotesCustomFieldSettingFile);
            // When the deserializer returns null, an empty list is stored, so later Where and Find
            // calls on the global list don't fail.
            if (SysGlobals.QuotesCustomFieldSettings == null)
            {
                SysGlobals.QuotesCustomFieldSettings = new List<QuotesCustomFieldSetting>();
            }
        }

        public static void SaveQuotesCustomFieldSettings(List<QuotesCustomFieldSetting> quotesCustomFieldSettings)
        {
            // A null argument is ignored, so this method never sets the global list to null.
            if (quotesCustomFieldSettings == null)
            {
                return;
            }
            // The in-memory list is updated before the write, so readers see the new settings even
            // if writing the file then throws.
            SysGlobals.QuotesCustomFieldSettings = quotesCustomFieldSettings;
            Serializer.XmlSerializerToFile(quotesCustomFieldSettings, QuotesCustomFieldSettingFile);
        }

        #endregion

        /// <summary>
        /// 根据行列是买卖五价的区间选择对应的切换颜色
        /// </summary>
        /// <param name="value"></param>
        public static Color PureDataToColor(this IComparable value, double signValue)
        {
            // A nonzero signValue colors the value by its sign in the dark palette. A zero
            // signValue passes null for isDarkText, which makes DataToColor return the gray dark
            // text color.
            if (0 != signValue)
            {
                return DataToColor(value, true);
            }
            return DataToColor(value, null);
        }

        /// <summary>
        /// Companion to PureDataToColor for a second text: black when signValue is nonzero, the
        /// default gray text color when it is zero.
        /// </summary>
        public static Color PureDataToSecondColor(double signValue)
        {
            if (0 != signValue)
            {
                return Color.Black;
            }
            return ThemeColors.ColorDefaultGrayText;
        }

        /// <summary>
        /// True exactly when the gray branches of PureDataToColor and PureDataToSecondColor apply.
        /// </summary>
        public static bool NeedToSecondColor(double signValue)
        {
            return 0 == signValue;
        }

        #region 行情指标设置

        public static bool CheckQuotesIndexSetting(string workspace, QuotesType quotesType)
        {
            // A null quotesType produces a null path, and File.Exists returns false for null, so
            // the answer is then false.
            var file = GetQuoteIndexSettingsFile(workspace, quotesType);
            return File.Exists(file);
        }

        private static string FormatQuotesIndexSettingFileName(string workspace, string id)
        {
            // Plain concatenation with no separator: workspace ws and id 12 give ws12_Indexs.xml.
            return workspace + id + QuotesIndexSettingFileTail;
        }

        public static IEnumerable<QuotesIndexSetting> GetAllQuotesIndexSettings(this string workspace)
        {
            // Reads every file in the user settings folder whose name matches
            // workspace*_Indexs.xml and deserializes each one. ToArray performs the reads now
            // rather than when the caller enumerates.
            var all = Directory.EnumerateFiles(SystemConfig.TBUserSettingsFile, GetSearchPattern())
                .Select(x => Serializer.XmlDeserializerFromFile<QuotesIndexSetting>(x))
                .ToArray();
            return all;

            // Local function; it captures workspace from the enclosing call.
            string GetSearchPattern() => workspace + "*" + QuotesIndexSettingFileTail;
        }

        private static string GetQuoteIndexSettingsFile(string workspace, QuotesType quotesType)
        {
            // Without a quote type there is no file name; callers get null.
            if (quotesType == null)
            {
                return null;
            }
            // The tag is NativeSecDataID when that is set, otherwise CustomQuotesID, otherwise an
            // empty string.
            string tag = string.IsNullOrEmpty(quotesType.NativeSecDataID)
                ? quotesType.CustomQuotesID == null ? string.Empty : quotesType.CustomQuotesID
                : quotesType.NativeSecDataID;
            // The file always lives directly in SystemConfig.TBUserSettingsFile.
            return Path.Combine(SystemConfig.TBUserSettingsFile, FormatQuotesIndexSettingFileName(workspace, tag));
        }

        public static QuotesIndexSetting LoadQuotesIndexSetting(string workspace, QuotesType quotesType)
        {
            var file = GetQuoteIndexSettingsFile(workspace, quotesType);
            // A null result is returned as is, before any migration is attempted.
            var quotesIndexSetting = Serializer.XmlDeserializerFromFile<QuotesIndexSetting>(file);
            if (quotesIndexSetting == null)
            {
                return null;
            }

            // Upgrades the object in place from its v1 layout to v2. When a conversion happened,
            // the file is rewritten at once, so the upgrade runs only once per file.
            var migrationRs = QuotesIndexSettingMigrations.TryConvertFromV1ToV2(quotesIndexSetting);
            if (migrationRs)
            {
                Logger.Info("指标计算：执行迁移配置 v1.0 -> v2.0，旧配置将使用默认数值返回值");
                Serializer.XmlSerializerToFile(quotesIndexSetting, file);
            }

            return quotesIndexSetting;
        }

        public static void SaveQuotesIndexSetting(string workspace, QuotesIndexSetting quotesIndexSetting)
        {
            // Settings without a QuotesType have no file name and are not saved.
            if (quotesIndexSetting == null || quotesIndexSetting.QuotesType == null)
            {
                return;
            }
            var file = GetQuoteIndexSettingsFile(workspace, quotesIndexSetting.QuotesType);
            // Written as UTF-16 through Encoding.Unicode.
            Serializer.XmlSerializerToFile(quotesIndexSetting, file, System.Text.Encoding.Unicode);
        }

        /// <summary>
        /// Built on first access and then cached, so a later change to
        /// SystemConfig.TBUserSettingsFile doesn't move this path.
        /// </summary>
        private static string QuoteIndexRefreshSettingsFile => quoteIndexRefreshSettingsFile ??
                                                               (quoteIndexRefreshSettingsFile =
                                                                   Path.Combine(SystemConfig.TBUserSettingsFile,
                                                                       QuoteIndexRefreshFileName));


        public static QuoteIndexRefreshSetting LoadQuotesIndexRefreshSetting()
        {
            // Returns the deserializer's result unchanged; there is no default fallback here,
            // unlike the custom field settings.
            return Serializer.XmlDeserializerFromFile<QuoteIndexRefreshSetting>(QuoteIndexRefreshSettingsFile);
        }

        public static void SaveQuotesIndexRefreshSetting(QuoteIndexRefreshSetting setting)
        {
            if (setting == null)
            {
                return;
            }

            // A null setting is ignored; otherwise the file is written as UTF-16.
            Serializer.XmlSerializerToFile(setting, QuoteIndexRefreshSettingsFile, System.Text.Encoding.Unicode);
        }

        #endregion

        /// <summary>
        /// TitleBar显示字符为BelriVia:[版本号]－[测试版][智盈版/专业版/旗舰版][(类型扩展)][-版本扩展]
        /// </summary>
        public static string VersionInfo
        {
            get
            {
                // Reads the version data on every access; nothing is cached.
                var nativeSoftVersion = AppHelper.SoftVersion;
                string versionEx = DefineHelper.Instance.VerExInfo;
                // Joins the version number, the description of the version type and, when
                // VerExInfo is not empty, that text in parentheses. Number N, type T and extra X
                // give N T(X); an empty extra gives N T.
                return    nativeSoftVersion.versionNo + " " +
                        nativeSoftVersion.versionType.ConvertToDescription() +
                        (versionEx.Length <= 0 ? string.Empty : "(" + versionEx + ")");

            }
        }

        /// <summary>
        /// 系统枚举转索菲亚字符串
        /// </summary>
        public static string LanguageToString(Language language)
        {
            // Chinese is also the result for any language the switch doesn't list.
            string tempLangStr = "zh-CN";
            switch (language)
            {
                case Language.Chinese:
                    tempLangStr = "zh-CN";
                    break;
                case Language.English:
                    tempLangStr = "en";
                    break;
                case Language.Traditional:
                    tempLangStr = "zh-TW";
                    break;
            }
            return tempLangStr;
        }
        public static List<ModuleItem> GetHotModulesData()
        {
            // A new list is built on each call; its items are the ModuleItemConstant entries
            // themselves.
            List<ModuleItem> moduleItemList = new List<ModuleItem>()
            {
                ModuleItemConstant.FormQuotePage,
                ModuleItemConstant.TacticViewPage,
                ModuleItemConstant.BatchOptimizePage,
                ModuleItemConstant.MonitoresViewPage,
                ModuleItemConstant.PatternMonitoresViewPage,
                ModuleItemConstant.AlgorithmTradePage,
                ModuleItemConstant.PortfolioReportViewPage,
                ModuleItemConstant.AccountPagesPage,
                ModuleItemConstant.SuperOrderPage
            };
            return moduleItemList;
        }

        /// <summary>
        /// 加载功能模块
        ///     1. 所有系统模块。
        ///     2. 所有工作空间模块。
        /// </summary>
        /// <param name="addMainPages"></param>
        /// <param name="addUserPages"></param>
        /// <param name="isSystemPages"></param>
        /// <param name="addOpenModule"></param>
        /// <returns></returns>
        public static List<ModuleItem> LoadModules(bool addMainPages = true, bool addUserPages = true,
            bool? isSystemPages = false, bool addOpenModule = false)
        {
            Logger.Info(
                $"CommonHelper.LoadModules({addMainPages}, {addUserPages}, {isSystemPages}, {addOpenModule}) Start...");
            // The parts are added in a fixed order: system pages first, then workspace pages, then
            // the optional custom entries at the front.
            var moduleItems = new List<ModuleItem>();

            // 1. 所有系统模块。
            if (addMainPages)
            {
                // Added only when addMainPages is set.
                moduleItems.AddRange(ModuleItemConstant.MainPages);
            }

            // 2. 所有工作空间模块。
            if (addUserPages)
            {
                // isSystemPages is passed through unchanged to the workspace cache reader.
                var all = WorkspaceFolderCacheManager.Instance.ReadWorkspaceCaches(isSystemPages);
                foreach (var item in all)
                {
                    // Workspace entries whose title matches a system page are skipped, so a page
                    // isn't listed twice.
                    if (MainPageCacheManager.Instance.Contain(item.ModuleTitle))
                    {
                        continue;
                    }

                    moduleItems.Add(item.ConvertTo());
                }
            }

            if (addOpenModule)
            {
                // Both entries go to the front. OpenCustomPage is inserted first and CustomPage
                // second, which leaves CustomPage at index 0 and OpenCustomPage at index 1.
                moduleItems.Insert(0, ModuleItemConstant.OpenCustomPage);
                moduleItems.Insert(0, ModuleItemConstant.CustomPage);
            }

            // Runs last so the inserted entries are marked as well: any item whose title isn't a
            // system page is flagged as user custom.
            foreach (var item in moduleItems)
            {
                item.IsUserCustom = !MainPageCacheManager.Instance.Contain(item.ModuleTitle);
            }

            Logger.Info(
                $"CommonHelper.LoadModules({addMainPages}, {addUserPages}, {isSystemPages}, {addOpenModule}) End");
            return moduleItems;
        }

        //通过TBPageViewModel中PageDockAttr生成ModuleItem
        public static ModuleItem GetPageModuleItem(PageDockAttr pageAttr)
        {
            var pageName = pageAttr.PageTitle;

            // 系统模块里面找到则直接返回。
            var result = MainPageCacheManager.Instance.Get(pageName);
            if (result == null)
            {
                // 工作空间模块找到则返回。
                if (WorkspaceAbstractionManager.Instance.TryGetItemByName(pageName, out var item))
                {
                    // Found in the workspace: ConvertTo turns the workspace record into a
                    // ModuleItem.
                    result = item.ConvertTo();
                }
                else
                {
                    // Not found anywhere: a blank item, which the lines below fill from the
                    // attribute.
                    result = new ModuleItem();
                }
            }

            // Whatever was found, these five fields are overwritten from the page attribute, so
            // the attribute takes precedence over cached values.
            result.IsUserCustom = pageAttr.IsUserCustom;
            result.ModuleClass = pageAttr.PageClassName;
            result.ModuleTitle = pageAttr.PageTitle;
            result.ModuleImage = pageAttr.PageIcon;
            result.IsLock = pageAttr.IsLock;
            return result;
        }

        /// <summary>
        /// 获取该Group分组
        /// </summary>
        /// <param name="basePath">WorkSpaceFolder路径</param>
        /// <param name="groupPath">该workspace的全路径</param>
        /// <returns></returns>
        public static string GetGroupName(string basePath, string groupPath)
        {
            string result = string.Empty;
            // GetFullPath normalizes basePath, and the +1 skips the separator after it. For
            // example, base C:\W (length 4) gives start 5, and group path C:\W\G1 yields G1. A
            // group path no longer than start yields an empty string.
            int start = System.IO.Path.GetFullPath(basePath).Length + 1;
            if (groupPath.Length > start)
            {
                result = groupPath.Substring(start);
            }
            return result;
        }

        /// <summary>
        /// 获取该Group分组
        /// </summary>
        /// <param name="startIndex">WorkSpaceFolder路径生成的index</param>
        /// <param name="groupPath">该workspace的全路径</param>
        /// <returns></returns>
        public static string GetGroupName(int startIndex, string groupPath)
        {
            string result = string.Empty;
            // Same as the overload above, with the start index computed once by the caller.
            if (groupPath.Length > startIndex)
            {
                result = groupPath.Substring(startIndex);
            }
            return result;
        }

        /// <summary>
        /// 获取过滤后的所有ModuleType
        /// </summary>
        /// <param name="moduleList"></param>
        /// <returns></returns>
        public static List<ModuleType> GetModuleTypeList(List<ModuleItem> moduleList)
        {
            // Keyed by ModuleTitle so each type appears once, and the first ModuleType seen for a
            // title is the one kept. A null list gives an empty result.
            var moduleTypeDic = new Dictionary<string, ModuleType>();
            if (moduleList == null)
            {
                return moduleTypeDic.Values.ToList();
            }
            foreach (ModuleItem moduleItem in moduleList)
            {
                // Every item must have a non-null ModuleType, since its title is read directly.
                if (moduleTypeDic.ContainsKey(moduleItem.ModuleType.ModuleTitle) == false)
                {
                    moduleTypeDic.Add(moduleItem.ModuleType.ModuleTitle, moduleItem.ModuleType);
                }
            }
            return moduleTypeDic.Values.ToList();
        }

        /// <summary>
        /// 通过指定的ModuleType过滤选中的ModuleItem
        /// </summary>
        /// <param name="moduleType"></param>
        /// <param name="moduleList"></param>
        /// <returns></returns>
        public static List<ModuleItem> SelectedModuleItems(ModuleType moduleType, List<ModuleItem> moduleList)
        {
            if (moduleList == null)
            {
                return new List<ModuleItem>();
            }
            if (moduleType == null)
            {
                // A null type means no filter, and the input list itself is returned, not a copy.
                return moduleList;
            }
            // Types match by ModuleTitle, not by reference.
            return moduleList.Where(item => item.ModuleType.ModuleTitle == moduleType.ModuleTitle).ToList();
        }

        public static string GetCodeIDSymbolName(this NativeCodeID codeId)
        {
            // Returns the contract's symbol name when a contract property entry exists; otherwise
            // it returns the raw code text.
            ContractPropertyEntity cpe = DataManager.Instance.DataCenter.ContractPropertyData
                     .GetContractPropertyEntity(codeId.id, true, false);
            if (cpe != null) return cpe.StrSymbolName;
            return codeId.code;
        }

        public static string NormalizeCode(NativeExchange exch, string code)
        {
            // Produces code.EXCH with the enum member name, so code ABC on SHFE gives ABC.SHFE.
            return $"{code}.{exch}";
        }

        public static void LoadMsgSettings()
        {
            // A null result is replaced by a new MsgSettingModel.
            SysGlobals.GlMsgSettings = Serializer.XmlDeserializerFromFile<MsgSettingModel>(SystemConfig.MsgSettingsFile);
            if (SysGlobals.GlMsgSettings == null)
            {
                SysGlobals.GlMsgSettings = new MsgSettingModel();
            }
            // When no settings file exists yet, the update-type settings are initialized on the
            // fresh object.
            if (File.Exists(SystemConfig.MsgSettingsFile) == false)
            {
                SysGlobals.GlMsgSettings.MsgUpdateTypeSetting.CheckInitTypes();
            }
            // Filter keys are rebuilt from the stored filter string on every load.
            SysGlobals.GlMsgSettings.MsgFilter.MsgFilterKeys =
                CsvHelper.GetMsgFilterKeys(SysGlobals.GlMsgSettings.MsgFilter.MsgFilterStr);
        }

        /// <summary>
        /// 去除没有code的Code
        /// </summary>
        /// <param name="codeList"></param>
        /// <returns></returns>
        public static List<NativeCodeID> DistinctCodeList(List<NativeCodeID> codeList)
        {
             // Distinct uses NativeCodeID equality and keeps the first occurrence in order;
             // entries with id 0 are then dropped.
             return codeList.Distinct().Where(it => it.id != 0).ToList();
        }

        /// <summary>
        /// 获取昨价
        /// </summary>
        /// <param name="preClosePrice"></param>
        /// <param name="preSettlePrice"></param>
        /// <param name="openPrice"></param>
        /// <param name="userValueType"></param>
        public static double GetPrePrice(double preClosePrice, double preSettlePrice, double openPrice, CenterValueTypeEnum userValueType = CenterValueTypeEnum.SETTLEPRICE)
        {
            // Any other CenterValueTypeEnum value leaves 0.0. GetFluctionSpread returns zero for
            // such a reference.
            double prePrice = 0.0;
            switch(userValueType)
            {
                case CenterValueTypeEnum.CLOSEPRICE:
                    prePrice = preClosePrice;
                    break;
                case CenterValueTypeEnum.SETTLEPRICE:
                    prePrice = preSettlePrice;
                    break;
                case CenterValueTypeEnum.OPENPRICE:
                    prePrice = openPrice;
                    break;
            }
            return prePrice;
        }

        public static decimal GetFluction(NativeCodeID codeID, double last, double preClosePrice, double preSettlePrice,
            double openPrice, CenterValueTypeEnum userValueType = CenterValueTypeEnum.SETTLEPRICE)
        {
            var prePrice = GetPrePrice(preClosePrice, preSettlePrice, openPrice, userValueType);
            // With a tick entity, the tick computes the change itself; the fallback below runs
            // only when there is none.
            var tick = codeID.GetTickDeepLevelEntity();
            if (tick != null)
            {
                return (decimal)tick.GetFluction(last, prePrice);
            }

            // The fallback subtracts the reference from last and parses the double's text into a
            // decimal: 3520 and 3500 give 20. A last of 0 gives 0, and so does a difference whose
            // text doesn't parse, such as NaN or Infinity.
            if (last.Equals(0) || !decimal.TryParse((last - prePrice).ToString(), out var result))
            {
                result = new decimal(0d);
            }

            return result;
        }

        public static decimal GetFluctionSpread(NativeCodeID codeID, double last, double preClosePrice, double preSettlePrice,
            double openPrice, CenterValueTypeEnum userValueType = CenterValueTypeEnum.SETTLEPRICE)
        {
            var prePrice = GetPrePrice(preClosePrice, preSettlePrice, openPrice, userValueType);
            var tick = codeID.GetTickDeepLevelEntity();
            if (tick != null)
            {
                return (decimal)tick.GetFluctionSpread(last, prePrice);
            }

            // Same text round trip for the reference price; text that doesn't parse gives 0.
            if (!decimal.TryParse(prePrice.ToString(), out var preP))
            {
                preP = new decimal(0d);
            }

            // The relative change is the change divided by the reference: 20 / 3500 ≈ 0.005714. A
            // reference of 0 or less returns 0 instead of dividing.
            if (preP > decimal.Zero)
            {
                return GetFluction(codeID, last, preClosePrice, preSettlePrice, openPrice, userValueType) / preP;
            }
            return decimal.Zero;
        }

        // 欧美合约工具 - 加载回报设置
        public static void LoadBenchmarkInterest()
        {
            // Built fresh each call; it fully replaces the global dictionary at the end.
            var list = new List<AccBenchmarkInterest>();
            var accounts = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList();
            // Reads per-account rates from the system CSV. A null import adds no rows, which
            // leaves an empty dictionary.
            var accList = CsvHelper.ImportCSV<AccBenchmarkInterestExport>(SystemConfig.SysBenchmarkInterestsFile);
            if (accList != null)
            {
                foreach (var item in accList)
                {
                    var newItem = new AccBenchmarkInterest();
                    // Rows are matched to the current trade accounts by tradeId; rows with no
                    // matching account are skipped.
                    var t = accounts.Where(it => it.GetTradeAccount().tradeId == item.TradeId);
                    if (t == null || t.Count() <= 0)
                    {
                        continue;
                    }
                    // When several accounts share the tradeId, the first one is used.
                    newItem.TradeAccount = t.FirstOrDefault().GetTradeAccount();
                    newItem.BenchmarkInterest = item.BenchmarkInterest;
                    list.Add(newItem);
                }
            }            
            // ToDictionary throws ArgumentException if two rows resolve to the same TradeAccount
            // key.
            SysGlobals.GlAccBenchmarkInterestDic = list.ToDictionary(it => it.TradeAccount);
        }

        public static List<CodeTypeBenchmarkPrice> GetAllCodeTypeBenchmarkPrice()
        {
            var result = new List<CodeTypeBenchmarkPrice>();
            // Reads the shared code dictionary of the market data center; every entry is examined.
            var infos = DataManager.Instance.DataCenter.MarketDataDeepLevelData.CodeDics.Values;
            if(infos == null)
            {
                return result;
            }

            // Only codes that ContractPropertyData.IsTB888 accepts produce entries.
            foreach(var tick in infos.Where(tick => DataManager.Instance.DataCenter.ContractPropertyData.IsTB888(tick.CodeID.id)))
            {
                var cpe = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(tick.CodeID.id, true, false);
                // A code without a contract entry or a category is skipped, since CodeType would
                // be empty.
                if (cpe == null || string.IsNullOrEmpty(cpe.Category))
                {
                    continue;
                }

                var item = new CodeTypeBenchmarkPrice();
                item.CodeType = cpe.Category;
                item.SymbolName = cpe.StrSymbolName;
                // The benchmark starts at the previous close, the same value as PreClosePrice,
                // before UpdateDifference runs on the filled item.
                item.BenchmarkPrice = tick.PreClosePrice;
                item.Code = cpe.StrRelativeCode;
                // The exchange name on the contract is converted back into the NativeExchange
                // enum.
                item.Exch = CNativeEnumConvert.NameToNativeExchange(cpe.Exch);
                item.PreClosePrice = tick.PreClosePrice;
                item.CustomField1 = tick.CustomField1;
                // Called only after all fields are set, so it sees the final benchmark and prices.
                item.UpdateDifference();
                result.Add(item);
            }
            return result;
        }

        public static List<CodeTypeBenchmarkPrice> GetAllStockBenchmarkPrice()
        {
            var result = new List<CodeTypeBenchmarkPrice>();
            var infos = DataManager.Instance.DataCenter.MarketDataDeepLevelData.CodeDics.Values;
            if (infos == null)
            {
                return result;
            }

            // Stock contracts only. Unlike the method above, a missing category is allowed and
            // Code is used instead of StrRelativeCode.
            foreach(var tick in infos.Where(tick => tick.CodeID.IsStockContract()))
            {
                var cpe = tick.CodeID.GetContractPropertyEntity();
                if (cpe == null)
                {
                    continue;
                }

                var item = new CodeTypeBenchmarkPrice();
                item.CodeType = cpe.Category;
                item.SymbolName = cpe.StrSymbolName;
                item.BenchmarkPrice = tick.PreClosePrice;
                // The plain contract code here, where the contract-type version uses
                // StrRelativeCode.
                item.Code = cpe.Code;
                item.Exch = CNativeEnumConvert.NameToNativeExchange(cpe.Exch);
                item.PreClosePrice = tick.PreClosePrice;
                item.CustomField1 = tick.CustomField1;
                item.UpdateDifference();
                result.Add(item);
            }
            return result;
        }

        public static void SendRefreshBoCodeTypeItemMsg(List<BoCP> codeIdList, MsgAction action = MsgAction.Update,
            bool IsSyncDirect = false, bool isDefWeight = false)
        {
            // Packs the list and flags into one message.
            var message = new BoCodeTypeItemMessage();
            message.BoCpList = codeIdList;
            message.Action = action;
            message.IsSyncDirect = IsSyncDirect;
            message.IsDefWeight = isDefWeight;
            // Broadcast through the DevExpress Messenger on the BoCodeType ID; only receivers
            // registered for that ID get it.
            Messenger.Default.Send(message, MessageIDs.BoCodeType);
        }

        /// <summary>
        /// 处理异常交易所查询返回的Double.Infinity值
        /// </summary>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public static double ConvertDoubleValue(double dValue)
        {
            double tempValue = dValue;
            // NaN and both infinities become 0; every other value, double.MaxValue included,
            // passes through unchanged.
            if (double.IsInfinity(dValue) || double.IsNaN(dValue))
            {
                tempValue = 0;
            }
            return tempValue;
        }

        /// <summary>
        /// TB后台返回时间 12位转11位，此前为UTC+8 亲测有效
        /// </summary>
        /// <param name="value"></param>
        /// <param name="type">类型</param>
        public static object TBLongDateToDateTime(IComparable value, string type)
        {
            Int64 tempInt = 0;
            // Convert.ToInt64 throws for values it can't convert, so value must be numeric or
            // numeric text.
            tempInt = Convert.ToInt64(value);
            // A zero time shows the dash placeholder instead of a date.
            if (tempInt == 0)
            {
                return ZERO_TEXT;
            }

            if (!string.IsNullOrEmpty(type))
            {
                // For type MS the value is in milliseconds and is divided by 1000 with integer
                // division, so 12345678999 becomes 12345678. Any other type is used as it is.
                if (type.Equals("MS"))
                {
                    tempInt = tempInt / 1000;
                }
            }

            // ClientUtils does the actual conversion from the long value.
            return ClientUtils.LongDateToDateTime(tempInt);
        }
        /// <summary>
        /// 行情数据转化为字符串格式，滤除无效值
        /// </summary>
        /// <param name="value"></param>
        public static string FormatNumberString(this IComparable value, NativeCodeID? codeId = null, bool showZero = false, short moreDigit = 0)
        {
            // The result starts as the placeholder, or 0 with showZero, and keeps that value when
            // the input is filtered out or no contract data is found.
            string result = ZERO_TEXT;
            if (showZero)
            {
                result = "0";
            }
            if (codeId == null)
            {
                // Without a contract, a double that is not NaN, an infinity or one of the double
                // extremes is shown with one decimal.
                if (value is double)
                {
                    double tempVal = (double)value;
                    if (0.Equals(tempVal) == false && double.IsNaN(tempVal) == false && double.IsInfinity(tempVal) == false
                        && tempVal.Equals(double.MinValue) == false && tempVal.Equals(double.MaxValue) == false)
                    {
                        result = tempVal.ToString("F1");
                    }
                }
                else if (value != null)
                {
                    // Other types go through their text into a decimal; text that doesn't parse
                    // becomes 0 and keeps the default. N1 adds group separators, so 12345.67 gives
                    // 12,345.7.
                    Decimal decimalv;
                    Decimal.TryParse(value.ToString(), out decimalv);
                    if (decimalv != decimal.Zero)
                    {
                        result = decimalv.ToString("N1");
                    }
                }
            }
            else
            {
                var cpe = codeId.Value.GetContractPropertyEntity();
                if (cpe == null)
                {
                    return result;
                }
                // The number of decimals is -NPriceExponent, so an exponent of -2 gives two
                // decimals. Only a zero or negative exponent is formatted; a positive one keeps
                // the default.
                int digit = cpe.NPriceExponent;
                if (digit <= 0)
                {
                    //整数部分 几位
                    //小数部分 点几位
                    if (moreDigit > 0)
                    {
                        // moreDigit adds decimals: exponent -2 with moreDigit 1 gives digit -3 and
                        // the format F3.
                        digit = (short)(digit - moreDigit);
                    }
                    if (value is double)
                    {
                        double tempVal = (double)value;
                        if (0.Equals(tempVal) == false && double.IsNaN(tempVal) == false && double.IsInfinity(tempVal) == false
                            && tempVal.Equals(double.MinValue) == false && tempVal.Equals(double.MaxValue) == false)
                        {
                            // The same invalid-value filter as the contract-free branch, but with
                            // the contract's precision.
                            result = ((double)value).ToString("F" + (-digit));
                        }
                        else if (showZero)
                        {
                            result = "0";
                        }
                    }
                    else
                    {
                        // Values that are not doubles are unboxed as decimal here and always
                        // formatted, including zero.
                        result = ((decimal)value).ToString("N" + (-digit));
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// 行情数据转化为平儿字符串格式，滤除无效值
        /// </summary>
        /// <param name="dValue"></param>
        public static string FormatNumberString(double dValue, ContractPropertyEntity cpe, bool showZero = false)
        {
            // Double overload with a contract entry already in hand: same rules as the contract
            // branch above, without moreDigit.
            string result = showZero ? "0" : ZERO_TEXT;
            if (cpe == null)
            {
                return result;
            }

            int digit = cpe.NPriceExponent;
            if (digit <= 0)
            {
                if (0.Equals(dValue) == false && double.IsNaN(dValue) == false && double.IsInfinity(dValue) == false
                        && dValue.Equals(double.MinValue) == false && dValue.Equals(double.MaxValue) == false)
                {
                    result = dValue.ToString("F" + (-digit));
                }
                else if (showZero)
                {
                    result = "0";
                }
            }

            return result;
        }

        public static string FormatNumberString(decimal dValue, ContractPropertyEntity cpe, bool showZero = false)
        {
            // Decimal overload: any value, zero included, is formatted with -NPriceExponent
            // decimals and group separators.
            string result = showZero ? "0" : ZERO_TEXT;
            if (cpe == null)
            {
                return result;
            }

            // Only a missing contract or a positive exponent leaves the default text.
            int digit = cpe.NPriceExponent;
            if (digit <= 0)
            {
                //整数部分 几位
                //小数部分 点几位
                result = dValue.ToString("N" + (-digit));
            }

            return result;
        }

        /// <summary>
        /// 行情数据转化为指定有效值保留及修正格式，滤除无效值
        /// </summary>
        /// <param name="dValue"></param>
        public static string FormatNumberStringZero(double dValue, bool zeroShowLine, ContractPropertyEntity cpe)
        {
            // Flags NaN, infinities and the double extremes; with zeroShowLine set, such values
            // return the placeholder at once.
            bool isZero = 0.Equals(dValue) || double.IsNaN(dValue) || double.IsInfinity(dValue) || dValue.Equals(double.MinValue)
                          || dValue.Equals(double.MaxValue);
            if (zeroShowLine && isZero)
            {
                return ZERO_TEXT;
            }

            // Otherwise the value is formatted with showZero left false.
            return FormatNumberString(dValue, cpe);
        }

        public static string FormatNumberString(this IComparable value, bool? showZero = false, short digit = 0)
        {
            string result = ZERO_TEXT;

            // A null showZero shows nothing for filtered values, true shows zero at the requested
            // precision (digit 2 gives 0.00), and false shows the placeholder.
            if (showZero == null)
            {
                result = string.Empty;
            }
            else if (showZero.Value)
            {
                result = 0.ToString(string.Format("F{0}", digit));
            }

            if (value is double)
            {
                double tempVal = (double)value;
                // Zero is tested with ClientUtils.DoubleEquals rather than exact equality. Valid
                // doubles use F with digit decimals, so 1234.5 with digit 2 gives 1234.50.
                if (ClientUtils.DoubleEquals(tempVal, 0) == false && double.IsNaN(tempVal) == false && double.IsInfinity(tempVal) == false
                    && tempVal.Equals(double.MinValue) == false && tempVal.Equals(double.MaxValue) == false)
                {
                    result = tempVal.ToString(string.Format("F{0}", digit));
                }
            }
            else
            {
                // Values that are not doubles parse through their text, so value must not be null.
                // A nonzero result uses N with group separators: 1234.5 with digit 2 gives
                // 1,234.50.
                Decimal decimalv;
                Decimal.TryParse(value.ToString(), out decimalv);
                if (decimalv != decimal.Zero)
                {
                    result = decimalv.ToString(string.Format("N{0}", digit));
                }
            }
            return result;
        }

        /// <summary>
        /// 修正理论价格
        /// </summary>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public static string FormatTheoryPriceString(double dValue)
        {
            // Negative theoretical prices show the placeholder; zero and positive values use the
            // default ToString.
            if (dValue < 0)
            {
                return ZERO_TEXT;
            }
          
            return dValue.ToString();
        }

        /// <summary>
        /// 转度点
        /// </summary>
        public static string FormatSlidePointString(double? dValue)
        {
            if (dValue != null)
            {
                // A null value shows the placeholder; otherwise the value is fixed to two fraction
                // digits by MathExtensions.
                return MathExtensions.ToFixedFraction(dValue.Value, 2);
            }

            return ZERO_TEXT;
        }

        /// <summary>
        /// 转百分点
        /// </summary>
        public static string FormatSlidePercentageString(double? dValue)
        {
            if (dValue != null)
            {
                // The value goes through MathExtensions.ToPercentagePercentage before it is fixed
                // to two decimals.
                return MathExtensions.ToFixedFraction(MathExtensions.ToPercentagePercentage(dValue.Value), 2);
            }

            return ZERO_TEXT;
        }


        public static string TurnOverFormatString0(IComparable value, NativeCodeID? codeId = null, short? digit = null, bool showZero = false)
        {
            // A null digit means no extra decimals.
            short moreDigit = 0;

            if (digit != null)
            {
                moreDigit = digit.Value;
            }
            object formatValue = null;
            // The two branches differ only in whether a contract is passed. The object result
            // becomes text through string.Format.
            if (codeId == null)
            {
                formatValue = TurnOverFormatString1(value, null, showZero, moreDigit);
                return string.Format("{0}", formatValue);
            }
            else
            {
                formatValue = TurnOverFormatString1(value, codeId.Value, showZero, moreDigit);
                return string.Format("{0}", formatValue);
            }

        }

        /// <summary>
        /// 行情数据转化为字符串格式，滤除无效值
        /// </summary>
        /// <param name="value"></param>
        public static object TurnOverFormatString1(IComparable value, NativeCodeID? codeId = null, bool showZero = false, short moreDigit = 0)
        {
            // Like FormatNumberString, but a value that TryTurnOverFormatString can shorten with 万
            // or 亿 is shortened first.
            object result = ZERO_TEXT;
            object turnOverStr = null;

            if (showZero)
            {
                result = "0";
            }

            if (codeId == null)
            {
                if (value is double)
                {
                    double tempVal = (double)value;
                    if (0.Equals(tempVal) == false && double.IsNaN(tempVal) == false && double.IsInfinity(tempVal) == false
                        && tempVal.Equals(double.MinValue) == false && tempVal.Equals(double.MaxValue) == false)
                    {
                        // 25000 gives 2.50万 and 123456789 gives 1.23亿; magnitudes up to 10000 fall
                        // back to F1.
                        if (TryTurnOverFormatString(value, ref turnOverStr))
                        {
                            result = string.Format("{0}", turnOverStr);
                        }
                        else
                        {
                            result = tempVal.ToString("F1");
                        }
                    }
                }
                else
                {
                    Decimal decimalv;
                    Decimal.TryParse(value.ToString(), out decimalv);
                    if (decimalv != decimal.Zero)
                    {
                        if (TryTurnOverFormatString(value, ref turnOverStr))
                        {
                            result = string.Format("{0}", turnOverStr);
                        }
                        else
                        {
                            result = decimalv.ToString("N1");
                        }
                    }
                }
            }
            else
            {
                // With a contract, the zero and invalid-value filter is not applied. A zero double
                // fails the unit test and is printed as plain digits, for example 0.00 for
                // exponent -2.
                var cpe = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeId.Value.id, true, false);
                if (cpe == null)
                {
                    return result;
                }

                // Same precision rule as FormatNumberString: -NPriceExponent decimals, plus
                // moreDigit.
                int digit = cpe.NPriceExponent;
                if (digit <= 0)
                {
                    //成交量转亿，万处理分 价格，数量，成交量
                    //成交量
                    if (moreDigit > 0)
                    {
                        digit = (short)(digit - moreDigit);
                    }
                    // Doubles are tried in unit form first and otherwise use F with the contract
                    // precision.
                    if (value is double)
                    {
                        if (TryTurnOverFormatString(value, ref turnOverStr))
                        {
                            result = string.Format("{0}", turnOverStr);
                        }
                        else
                            result = ((double)value).ToString("F" + (-digit));
                    }
                    else
                    {
                        if (TryTurnOverFormatString(value, ref turnOverStr))
                        {
                            result = string.Format("{0}", turnOverStr);
                        }
                        else
                            result = ((decimal)value).ToString("N" + (-digit));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 行情成交回报转化为字符串格式，滤除无效值
        /// </summary>
        /// <param name="value"></param>
        public static string HLTick(NativeTimeType value, string orgTxt)
        {
            string result = string.Empty;

            // For tick (T1) charts, the labels 最高 and 最低 become 申卖 and 申买. Other text, and every
            // other time type, comes back unchanged.
            switch (value)
            {
                case NativeTimeType.T1:
                    //卖出 = 最高
                    result = orgTxt;
                    switch (orgTxt)
                    {
                        case "最高":
                            result = "申卖";
                            break;
                        case "最低":
                            result = "申买";
                            break;
                    }
                    break;

                default:
                    result = orgTxt;
                    break;
            }

            return result;
        }

        public static string OpenIntCaption(NativeCodeID codeId)
        {
            // Stocks label this column 成交额; everything else is labeled 持仓量.
            if (codeId.IsStockContract())
            {
                return "成交额";
            }

            return "持仓量";
        }

        /// <summary>
        /// 指标悬浮显示
        /// </summary>
        /// <param name="tooltipItem"></param>
        /// <returns></returns>
        public static string IndexTooltipInfo(IndexTooltip tooltipItem)
        {
            // A null tooltip gives empty text.
            if (tooltipItem == null)
            {
                return string.Empty;
            }

            // With no value, only the shape ID is shown.
            if (string.IsNullOrEmpty(tooltipItem.Value))
            {
                return tooltipItem.ShapeID;
            }
            return string.Format("  {0}", tooltipItem.ShapeID, tooltipItem.Value);
        }

        public static string GetTradeTimeSpanText(TradeTimeSpan timeSpan)
        {
            string result = string.Empty;
            // Single-character unit labels; any span that is not listed gives an empty string.
            switch (timeSpan)
            {
                case TradeTimeSpan.Min1:
                    result = "分";
                    break;

                case TradeTimeSpan.Day1:
                    result = "日";
                    break;

                case TradeTimeSpan.Week1:
                    result = "周";
                    break;

                case TradeTimeSpan.Month1:
                    result = "月";
                    break;

                case TradeTimeSpan.Month3:
                    result = "季";
                    break;

                case TradeTimeSpan.Year1:
                    result = "年";
                    break;
                default:
                    result = "";
                    break;
            }

            return result;
        }

        public static string GetTimeTypeDescription(NativeTimeType tType, bool isAbbr = false)
        {
            string result = string.Empty;

            // Unlisted time types give an empty string.
            switch (tType)
            {
                case NativeTimeType.T1:
                    result = "Tick";
                    break;

                case NativeTimeType.S10:
                    result = "10秒";
                    break;

                case NativeTimeType.M1:
                    result = "1分钟";
                    break;

                case NativeTimeType.M5:
                    result = "5分钟";
                    break;

                case NativeTimeType.M15:
                    result = "15分钟";
                    break;

                case NativeTimeType.M30:
                    result = "30分钟";
                    break;

                case NativeTimeType.H1:
                    result = "1小时";
                    break;

                case NativeTimeType.H4:
                    result = "4小时";
                    break;

                // isAbbr changes only the day, week and month labels, for example 日线 instead of
                // 1日.
                case NativeTimeType.D1:
                    result = isAbbr ? "日线" : "1日";
                    break;

                case NativeTimeType.W1:
                    result = isAbbr ? "周线" : "1周";
                    break;

                case NativeTimeType.MON1:
                    result = isAbbr ? "月线" : "1月";
                    break;

            }

            return result;
        }

        /// <summary>
        /// object为空的时候为""。
        /// </summary>
        /// <param name="numValue"></param>
        /// <param name="showLine">为空的时候为'-'</param>
        /// <returns></returns>
        public static object NumericToEmptyString(object numValue, bool showLine = true)
        {
            string tempEmptyStr = ZERO_TEXT;
            // Null always gives the placeholder, whatever showLine says.
            if (numValue == null)
            {
                return tempEmptyStr;
            }
            object tempOut = numValue;
            if (numValue is double)
            {
                double tempObjDbl = (double)numValue;
                // With showLine false, a double zero is returned as the number itself. NaN,
                // infinities and the extremes still become the placeholder.
                if (showLine == false && tempObjDbl.Equals(0d))
                {
                    tempOut = numValue;
                }
                else if (tempObjDbl.Equals(0d)
                || double.IsNaN(tempObjDbl) || double.IsInfinity(tempObjDbl)
                || tempObjDbl.Equals(double.MinValue) || tempObjDbl.Equals(double.MaxValue))
                {
                    // The other doubles are returned unchanged as the original boxed value.
                    tempOut = tempEmptyStr;
                }
            }
            else
            {
                // Values that are not doubles parse through their text, and text that doesn't
                // parse counts as zero, so with showLine such a value also becomes the
                // placeholder. Otherwise the original object is returned unchanged.
                Decimal decimalv = 0.00M;
                decimal.TryParse(numValue.ToString(), out decimalv);
                if (decimalv == decimal.Zero && showLine)
                {
                    tempOut = tempEmptyStr;
                }
            }
            return tempOut;
        }

        public static string TurnOverFormatString(IComparable value, bool showLine = true)
        {
            // Values that are not doubles skip unit shortening and get only the placeholder rule
            // of NumericToEmptyString, always with showLine true.
            if ((value is double) == false)
            {
                return NumericToEmptyString(value).ToString();
            }

            double dblTemp;
            string turnOverStr;
            double dValue = (double)value;
            // double.MaxValue is treated as no data.
            if (dValue.Equals(double.MaxValue))
            {
                return ZERO_TEXT;
            }

            // The thresholds are strict: 123456789 gives 1.23亿, 25000 gives 2.50万, and exactly
            // 10000 falls through to the plain branch.
            if (Math.Abs(dValue) > OneHundredMillion)
            {
                dblTemp = Convert.ToDouble(dValue / OneHundredMillion);
                turnOverStr = String.Format("{0:F2}亿", dblTemp);
            }
            else if (Math.Abs(dValue) > TenThousand)
            {
                dblTemp = Convert.ToDouble(dValue / TenThousand);
                turnOverStr = String.Format("{0:F2}万", dblTemp);
            }
            else
            {
                // When NumericToEmptyString returns the double, F2 applies, so 12.3 gives 12.30.
                // When it returns the placeholder string, the format has no effect and the dash is
                // shown.
                turnOverStr = String.Format("{0:F2}", NumericToEmptyString(value, showLine));
            }

            return turnOverStr;
        }

        public static bool TryTurnOverFormatString(IComparable value, ref object turnOverStr)
        {
            try
            {
                bool rs = false;
                double dblTemp;
                double dValue = Convert.ToDouble(value);
                if (Math.Abs(dValue) > OneHundredMillion)
                {
                    dblTemp = Convert.ToDouble(dValue / OneHundredMillion);
                    turnOverStr = String.Format("{0:F2}亿", dblTemp);
                    rs = true;
                }
                else if (Math.Abs(dValue) > TenThousand)
                {
                    dblTemp = Convert.ToDouble(dValue / TenThousand);
                    turnOverStr = String.Format("{0:F2}万", dblTemp);
                    rs = true;
                }
                else
                {
                    // Magnitudes up to 10000 return false with empty text, so callers format those
                    // values themselves.
                    turnOverStr = string.Empty;
                    rs = false;
                }
                return rs;
            }
            catch
            {
                // A conversion failure never reaches the caller; it simply reads as "no unit
                // form".
                return false;
            }
        }

        public static string DoubleFormatUnitString(double value)
        {
            string formatString = string.Empty;
            try
            {
                // Runs the double through the unit formatter; a thrown exception is logged as a
                // warning and gives 0.00.
                formatString = TurnOverFormatString(value).ToString();
            }
            catch (Exception e)
            {
                formatString = "0.00";
                Logger.Warn(e.Message);
            }
            // A placeholder result, from double.MaxValue or a zero value, also ends as 0.00, so
            // this method never returns the dash.
            if (formatString == ZERO_TEXT)
            {
                formatString = "0.00";
            }
            return formatString;
        }

        public static string GetFontSizeText(TBFontSize fs)
        {
            // Unlisted sizes give 未知.
            string text = "未知";
            switch (fs)
            {
                case TBFontSize.Maximum:
                    text = "最大";
                    break;

                case TBFontSize.More:
                    text = "较大";
                    break;

                case TBFontSize.Middle:
                    text = "中";
                    break;

                case TBFontSize.Less:
                    text = "较小";
                    break;

                case TBFontSize.Minimum:
                    text = "最小";
                    break;
            }

            return text;
        }

        /// <summary>
        /// 根据交易所code获取交易所名称
        /// </summary>
        /// <param name="exch"></param>
        /// <returns></returns>
        public static string GetExchangePlaceName(NativeExchange exch)
        {
            // The display name comes from the enum's description through CNativeEnumConvert.
            return CNativeEnumConvert.ConvertToDescription(exch);
        }

        /// <summary>
        /// 获取所有交易所的列表（除了NativeExchange.Unknown）
        /// </summary>
        /// <returns></returns>
        public static List<NativeExchange> GetAllExchangePlaceList()
        {
            List<NativeExchange> exchs = new List<NativeExchange>();
            // Walks every enum name, leaves out UnknownExchange and parses each remaining name
            // back to its value.
            Array arrays = Enum.GetNames(typeof(NativeExchange));
            foreach (string item in arrays)
            {
                if (item != NativeExchange.UnknownExchange.ToString())
                {
                    NativeExchange tmpExch = (NativeExchange)Enum.Parse(typeof(NativeExchange), item);
                    exchs.Add(tmpExch);
                }
            }
            return exchs;
        }

        /// <summary>
        /// 持仓变化的获取－－－为空则给0.00%
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string OpenIntChgRangeToEmptyString(IComparable value)
        {
            // Takes a ratio and returns a percent string: P2 multiplies by 100, so 0.0123 shows as
            // 1.23% (the exact spacing of the sign depends on the culture). Null and invalid
            // values give 0.00%.
            string emptyStr = "0.00%";
            if (value == null)
            {
                return emptyStr;
            }

            if (value is double)
            {
                var tempObjDbl = (double)value;
                if (0.Equals(tempObjDbl) == false
                    && double.IsNaN(tempObjDbl) == false && double.IsInfinity(tempObjDbl) == false
                    && tempObjDbl.Equals(double.MinValue) == false && tempObjDbl.Equals(double.MaxValue) == false)
                {
                    // Only doubles that pass the NaN, infinity and extreme-value checks are
                    // formatted.
                    emptyStr = tempObjDbl.ToString("P2");
                }
            }
            else
            {
                Decimal decimalv;
                Decimal.TryParse(value.ToString(), out decimalv);
                if (decimalv != decimal.Zero)
                {
                    emptyStr = decimalv.ToString("P2");
                }
            }
            return emptyStr;
        }

        /// <summary>
        /// 获取交易方向字符串
        /// </summary>
        /// <param name="direct"></param>
        /// <returns></returns>
        public static string GetDirectText(this FutureBiz.Direct direct)
        {
            // An unmapped direction gives an empty string, and UnknownDirect is mapped to an empty
            // string as well.
            if (TBDirectMap.ContainsKey(direct) == false)
            {
                return string.Empty;
            }
            return TBDirectMap[direct];
        }

        public static FutureBiz.Direct GetDirectByText(string directText)
        {
            // Reverse lookup by scanning the values. With no match the result is Buy; with several
            // matches the one enumerated last wins. An empty string maps back to UnknownDirect.
            var result = TBDirectMap.Where(x => x.Value == directText);
            FutureBiz.Direct direct = FutureBiz.Direct.Buy;
            foreach (var item in result)
            {
                direct = item.Key;
            }
            return direct;
        }

        /// <summary>
        /// 获取开平仓的字符串
        /// </summary>
        /// <param name="positionType"></param>
        /// <returns></returns>
        public static string GetPositionTypeText(this FutureBiz.PositionType positionType)
        {
            // An unmapped position type gives an empty string instead of throwing.
            if (TBPositionTyepMap.ContainsKey(positionType) == false)
            {
                return string.Empty;
            }
            return TBPositionTyepMap[positionType];
        }

        public static FutureBiz.PositionType GetPositionTypeByText(string positionTypeText)
        {
            // No match gives UnknownPositionType.
            var result = TBPositionTyepMap.Where(x => x.Value == positionTypeText);
            FutureBiz.PositionType positionType = FutureBiz.PositionType.UnknownPositionType;
            foreach (var item in result)
            {
                positionType = item.Key;
            }
            return positionType;
        }

        /// <summary>
        /// 获取委托状态字符串
        /// </summary>
        /// <param name="orderStatus"></param>
        /// <returns></returns>
        public static string GetOrderStatusText(this FutureBiz.OrderStatus orderStatus)
        {
            // Indexes the map without a key check, so an unmapped status throws
            // KeyNotFoundException.
            return TBOrderStatusMap[orderStatus];
        }

        public static FutureBiz.OrderStatus GetOrderStatusByText(string orderStatusText)
        {
            // No match gives UnknownStatus.
            var result = TBOrderStatusMap.Where(x => x.Value == orderStatusText);
            FutureBiz.OrderStatus orderStatus = FutureBiz.OrderStatus.UnknownStatus;
            foreach (var item in result)
            {
                orderStatus = item.Key;
            }
            return orderStatus;
        }

        public static string GetAimTypeText(this FutureBiz.AimType aimType)
        {
            // Indexes without a key check, like GetOrderStatusText.
            return TBAimTypeMap[aimType];
        }

        public static FutureBiz.AimType GetAimTypeByName(string aimTypeText)
        {
            // No match gives UnknownAimType.
            var result = TBAimTypeMap.Where(x => x.Value == aimTypeText);
            FutureBiz.AimType aimType = FutureBiz.AimType.UnknownAimType;
            
            foreach (var item in result)
            {
                aimType = item.Key;
            }
            return aimType;
        }
        public static string GetDealFutureTypeString(NativeFutureType futureType)
        {
            // Unmapped types show their enum name rather than empty text.
            if (dealFutureTypeMap.ContainsKey(futureType) == false)
            {
                return futureType.ToString();
            }
            return dealFutureTypeMap[futureType];
        }

        public static NativeFutureType GetDealFutureType(string futureType)
        {
            // No match gives FT_UNKNOWN.
            var result = dealFutureTypeMap.Where(x => x.Value == futureType);
            NativeFutureType currFutureType = NativeFutureType.FT_UNKNOWN;
            foreach (var item in result)
            {
                currFutureType = item.Key;
            }
            return currFutureType;
        }

        public static string GetPriceTypeString(PlaceOrderPriceType placeOrderPriceType)
        {
            // Unmapped price types show their enum name.
            if (placeOrderPriceTypeMap.ContainsKey(placeOrderPriceType) == false)
            {
                return placeOrderPriceType.ToString();
            }
            return placeOrderPriceTypeMap[placeOrderPriceType];
        }
        public static PlaceOrderPriceType GetPriceType(string placeOrderPriceType)
        {
            // No match gives OtStkOwnBest.
            var result = placeOrderPriceTypeMap.Where(x => x.Value == placeOrderPriceType);
            PlaceOrderPriceType currType = PlaceOrderPriceType.OtStkOwnBest;
            foreach (var item in result)
            {
                currType = item.Key;
            }
            return currType;
        }

        public static string GetSignalTradeString(FutureBiz.Direct direct, FutureBiz.PositionType psType)
        {
            string signalTradeType = string.Empty;
            // Only plain Buy or Sell combined with Open or Cover maps to a signal name.
            // CoverToday, CoverCloseYesterday and the other position types, and every other
            // direction, give an empty string.
            if (direct == FutureBiz.Direct.Buy && psType == FutureBiz.PositionType.Open)
            {
                signalTradeType = "Buy";
            }
            else if (direct == FutureBiz.Direct.Buy && psType == FutureBiz.PositionType.Cover)
            {
                signalTradeType = "BuyToCover";
            }
            else if (direct == FutureBiz.Direct.Sell && psType == FutureBiz.PositionType.Open)
            {
                signalTradeType = "SellShort";
            }
            else if (direct == FutureBiz.Direct.Sell && psType == FutureBiz.PositionType.Cover)
            {
                signalTradeType = "Sell";
            }
            return signalTradeType;
        }

        public static bool CheckOrderIsCanCancel(FutureBiz.OrderStatus orderStatus)
        {
            // True exactly for the statuses listed in canCancelOrderStatus.
            return canCancelOrderStatus.Contains(orderStatus);
        }
        #region 定时登录初始化/////////////

        public static void InitAutoLoginLogoutTime()
        {

            // Fills only empty settings, using the same defaults SetLoginLogoutTime starts from,
            // so times the user saved are kept.
            if (string.IsNullOrEmpty(SysGlobals.GlSysSettings.SysTradeSettings.LoginTime1))
            {
                SysGlobals.GlSysSettings.SysTradeSettings.LoginTime1 = "08:50:00";
            }

            if (string.IsNullOrEmpty(SysGlobals.GlSysSettings.SysTradeSettings.LogoutTime1))
            {
                SysGlobals.GlSysSettings.SysTradeSettings.LogoutTime1 = "15:30:00";
            }

            if (string.IsNullOrEmpty(SysGlobals.GlSysSettings.SysTradeSettings.LoginTime2))
            {
                SysGlobals.GlSysSettings.SysTradeSettings.LoginTime2 = "20:50:00";
            }

            if (string.IsNullOrEmpty(SysGlobals.GlSysSettings.SysTradeSettings.LogoutTime2))
            {
                // The second logout falls after midnight, so its clock time is earlier than its
                // login.
                SysGlobals.GlSysSettings.SysTradeSettings.LogoutTime2 = "02:31:00";
            }

            if (string.IsNullOrEmpty(SysGlobals.GlSysSettings.SysTradeSettings.StockLoginTime))
            {
                SysGlobals.GlSysSettings.SysTradeSettings.StockLoginTime = "09:00:00";
            }

            if (string.IsNullOrEmpty(SysGlobals.GlSysSettings.SysTradeSettings.StockLogoutTime))
            {
                SysGlobals.GlSysSettings.SysTradeSettings.StockLogoutTime = "15:10:00";
            }
            // Applies the now-complete settings to the scheduler.
            SetLoginLogoutTime();
        }

        public static void SetLoginLogoutTime()
        {
            // Defaults used when a setting is empty; they match the values InitAutoLoginLogoutTime
            // writes.
            TimeSpan tLogin1 = new TimeSpan(8, 50, 0);
            TimeSpan tLogout1 = new TimeSpan(15, 30, 0);
            TimeSpan tLogin2 = new TimeSpan(20, 50, 0);
            TimeSpan tLogout2 = new TimeSpan(2, 31, 0);
            TimeSpan tLogin3 = new TimeSpan(9, 0, 0);
            TimeSpan tLogout3 = new TimeSpan(15, 10, 0);

            if (string.IsNullOrEmpty(SysGlobals.GlSysSettings.SysTradeSettings.LoginTime1) == false)
            {
                // TimeSpan.TryParse sets the out value to TimeSpan.Zero when parsing fails, so
                // text that is not a valid time replaces the default with 00:00:00. The same holds
                // for the five parses below.
                TimeSpan.TryParse(SysGlobals.GlSysSettings.SysTradeSettings.LoginTime1, out tLogin1);
            }

            if (string.IsNullOrEmpty(SysGlobals.GlSysSettings.SysTradeSettings.LogoutTime1) == false)
            {
                TimeSpan.TryParse(SysGlobals.GlSysSettings.SysTradeSettings.LogoutTime1, out tLogout1);
            }

            if (string.IsNullOrEmpty(SysGlobals.GlSysSettings.SysTradeSettings.LoginTime2) == false)
            {
                TimeSpan.TryParse(SysGlobals.GlSysSettings.SysTradeSettings.LoginTime2, out tLogin2);
            }

            if (string.IsNullOrEmpty(SysGlobals.GlSysSettings.SysTradeSettings.LogoutTime2) == false)
            {
                TimeSpan.TryParse(SysGlobals.GlSysSettings.SysTradeSettings.LogoutTime2, out tLogout2);
            }

            if (string.IsNullOrEmpty(SysGlobals.GlSysSettings.SysTradeSettings.StockLoginTime) == false)
            {
                TimeSpan.TryParse(SysGlobals.GlSysSettings.SysTradeSettings.StockLoginTime, out tLogin3);
            }

            if (string.IsNullOrEmpty(SysGlobals.GlSysSettings.SysTradeSettings.StockLogoutTime) == false)
            {
                TimeSpan.TryParse(SysGlobals.GlSysSettings.SysTradeSettings.StockLogoutTime, out tLogout3);
            }

            // The three enable flags are read as they are and passed alongside the times.
            var isEnableTemplate1 = SysGlobals.GlSysSettings.SysTradeSettings.EnableTemplate1;
            var isEnableTemplate2 = SysGlobals.GlSysSettings.SysTradeSettings.EnableTemplate2;
            var isEnableTemplate3 = SysGlobals.GlSysSettings.SysTradeSettings.EnableTemplate3;

            // Three login and logout pairs plus three enable flags go to AutoLoginLogout in one
            // call; the third pair comes from the stock times.
            SysGlobals.AutoLoginLogout.SetTime(tLogin1, tLogout1, tLogin2, tLogout2, tLogin3, tLogout3, isEnableTemplate1,
                isEnableTemplate2, isEnableTemplate3);
        }

        #endregion //end 定时登录 START TIME/////////////

        public static void ClearDirtyContractProperty()
        {
            // With no custom quote list, or in real-trade mode, nothing is pruned; the helper is
            // only stopped.
            if (SysGlobals.CustomQuoteList == null || SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsRealTrade)
            {
                CustomQuoteHelper.Stop();
                return;
            }
            foreach (var customQuoteGroup in SysGlobals.CustomQuoteList)
            {
                foreach (var customQuoteItem in customQuoteGroup.CustomQuoteItems)
                {
                    if (customQuoteItem.CodeList != null)
                    {
                        // Walks backwards so RemoveAt doesn't shift entries that have not been
                        // visited yet.
                        for (int i = customQuoteItem.CodeList.Count - 1; i >= 0; i--)
                        {
                           var cpeOfCodeId = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(customQuoteItem.CodeList[i].id, false, false);
                            // Only codes whose contract entry reports IsExpired are removed; codes
                            // with no entry are kept.
                            if (cpeOfCodeId?.IsExpired ?? false)
                            {
                                customQuoteItem.CodeList.RemoveAt(i);
                            }
                        }
                    }
                }
            }
            // Saves the pruned list first and only then stops the helper.
            CustomQuoteHelper.SaveCustomQuote();
            CustomQuoteHelper.Stop();
        }

        public static NativeCodeID GetCodeIdInList(NativeCodeID codeId, IList<TickDeepLevelModel> tickModelList, bool isNext)
        {
            // A default NativeCodeID is the not-found result on every failure path.
            var resultId = new NativeCodeID();
            if (tickModelList == null || tickModelList.Count <= 0)
            {
                return resultId;
            }
            // +1 moves to the next row and -1 to the previous one.
            int adjust = isNext ? 1 : -1;

            var oldCodeList = tickModelList.Where(it => it.TickEntity.CodeID.Equals(codeId));
            // Index values are 1-based positions. When codeId is not in the list, the start index
            // is 1, so next gives the item at 2 and previous gives nothing.
            int index = oldCodeList.FirstOrDefault() != null ? oldCodeList.FirstOrDefault().Index : 1;
            index += adjust;
            // There is no wrap-around: on a list of 5 items, next from index 5 asks for 6 and
            // returns the default id.
            if (index >= 1 && index <= tickModelList.Count)
            {
                oldCodeList = tickModelList.Where(it => it.Index == index);
                if (oldCodeList.Count() > 0)
                {
                    resultId = oldCodeList.FirstOrDefault().TickEntity.CodeID;
                }
            }
            return resultId;
        }

        public static void CheckMsgCount()
        {
            var msgTip = SysGlobals.GlMsgSettings.MsgTip;
            // Prunes stored messages either by age in days or by count, depending on the saved tip
            // settings.
            if (msgTip.SaveType == MsgSaveType.ByTime)
            {
                ClientMessageDAL.DeleteMsgByDays(msgTip.SaveDays);
            }
            else
            {
                ClientMessageDAL.DeleteMsgByNumber(msgTip.SaveNumber);
            }
        }

        public static string GetGridControlDefaultLayoutFileName(string classFullName)
        {
            string fileName = string.Empty;
            // Strips dots, the dash placeholder and spaces, so A.B-C D becomes ABCD.
            fileName = classFullName.Replace(".", "");
            fileName = fileName.Replace(ZERO_TEXT, "");
            fileName = fileName.Replace(" ", "");
            return fileName;
        }

        public static bool CompareXmlString(string strXml1, string strXml2)
        {
            // A null or empty string on either side returns false before any comparison.
            if (string.IsNullOrEmpty(strXml1) || string.IsNullOrEmpty(strXml2))
            {
                return false;
            }

            // Both strings lose all whitespace, and the comparison then ignores case.
            var strNew1 = System.Text.RegularExpressions.Regex.Replace(strXml1, @"[\s]", "");
            var strNew2 = System.Text.RegularExpressions.Regex.Replace(strXml2, @"[\s]", "");
            return string.Compare(strNew1, strNew2, StringComparison.OrdinalIgnoreCase) != 0;
        }

        /// <summary>
        /// 用于确定多合约行情的标题展示
        /// </summary>
        /// <param name="codeList"></param>
        /// <param name="msg"></param>
        /// <param name="tooltip"></param>
        public static void GetCodeStr(List<NativeCodeID> codeList, out string msg, out string tooltip)
        {
            msg = string.Empty;
            tooltip = string.Empty;
            if (codeList != null && codeList.Count > 0)
            {
                // The codes are taken in list order.
                var codes = codeList.ToArray().Select(it => it.code);
                // msg holds at most 10 codes. With 12 codes, msg shows the first 10 followed by
                // ..., while the tooltip below lists all 12.
                if (codeList.Count > 10)
                {
                    var showCodes = codes.Take(10);
                    msg = string.Format("{0}...", string.Join(",", showCodes));
                }
                else
                {
                    msg = string.Join(",", codes);
                }

                // The tooltip always lists every code.
                tooltip = string.Join(",", codes);
            }
        }
        public static List<ISearchItem> GetQuotesTypeSearchItems()
        {
            QuotesType otherType;
            List<QuotesType> firstStepTypes;
            List<QuotesType> secondStepTypes = new List<QuotesType>();
            List<QuotesType> thirdStepTypes = new List<QuotesType>();
            List<ISearchItem> searchItems = new List<ISearchItem>();
            // Fills firstStepTypes with the types of the quote type tree.
            QuotesTypeHelper.GetQuotesTypeTreeData(out firstStepTypes, out otherType, false);
            foreach (QuotesType quotesType in firstStepTypes)
            {
                // A type that is nobody's ParentID is a leaf. Only leaves become search items,
                // each named by its Title.
                if (firstStepTypes.Find(it => it.ParentID == quotesType) == null)
                {
                    thirdStepTypes.Add(quotesType);
                }
                else
                {
                    secondStepTypes.Add(quotesType);
                }
            }
            foreach (QuotesType quotesType in thirdStepTypes)
            {
                // Each item wraps the QuotesType it came from.
                QuotesTypeSearchItem searchItem = new QuotesTypeSearchItem(quotesType);
                searchItem.Name = quotesType.Title;
                searchItems.Add(searchItem);
            }
            return searchItems;
        }

        public static List<ISearchItem> GetFunctionSearchItems()
        {
            // Resolves IModuleService through the service locator on every call; that service
            // builds the items.
            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            return service.GetFunctionSearchItems();
        }

        public static string GetAccountCommentFile()
        {
            // Recomputed on each call from the user settings folder.
            return $"{SystemConfig.TBUserSettingsFile}\\AccountComment.xml";
        }

        public static void LoadAccountComments()
        {
            // The deserializer's result is passed on as is, null included.
            List<AccountComment> accComments =
                Serializer.XmlDeserializerFromFile<List<AccountComment>>(GetAccountCommentFile());
            DataManager.Instance.DataCenter.TradeAccountData.SetAccoutComments(accComments);
        }

        /// <summary>
        /// 保存账户备注
        /// </summary>
        /// <param name="accountComments"></param>
        public static void SaveAccountComment(List<AccountComment> accountComments)
        {
            string saveFile = GetAccountCommentFile();
            // Written as UTF-16, like the other user settings saved here.
            Serializer.XmlSerializerToFile(accountComments, saveFile, System.Text.Encoding.Unicode);
        }

        public static NativeCodeID GetPreCodeID()
        {
            // The flags are passed to SysGlobals as given.
            var codeID = SysGlobals.GetDefaultCodeID(false, true);
            // Only a default code without code text is resolved further; a code with text is
            // returned directly.
            if (string.IsNullOrEmpty(codeID.code))
            {
                var category = codeID.category;
                var exchange = NativeExchange.UnknownExchange;
                exchange = codeID.exch;

                var response = new List<GoodsKey>();
                // A non-empty return string from the service signals an error. An error or an
                // empty result is logged, and the default code is returned unchanged.
                if (!string.IsNullOrEmpty(GoodsPropertyService.Instance.GetCodeIdsByExchange(category,
                        exchange,
                        NativeCodeIDType.kAll,
                        response)) || response.Count == 0)
                {
                    Logger.Info($"读取合约属性出错！");
                }
                else
                {
                    // Sorted by Goods. The first code ending in 000 wins, then the first ending in
                    // 888, then the first code overall.
                    response = response.OrderBy(item => item.Goods).ToList();
                    foreach (var info in response)
                    {
                        if (info.Goods.EndsWith("000"))
                        {
                            codeID = info.ConvertToCodeID();
                            return codeID;
                        }
                    }

                    foreach (var info in response)
                    {
                        if (info.Goods.EndsWith("888"))
                        {
                            codeID = info.ConvertToCodeID();
                            return codeID;
                        }
                    }

                    // No 000 or 888 code: the first code in sorted order is used.
                    codeID = response[0].ConvertToCodeID();
                }
            }

            return codeID;
        }

        public static string GetRandomAuthCode(int count)
        {
            // Returns count characters drawn from digits and letters, upper-cased before they are
            // returned.
            byte[] bytes = new byte[count];
            int num = 0;
            // A cryptographic generator supplies the bytes; it is disposed when the loop ends.
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[1];
                for (int i = 0; i < count; i++)
                {
                    do
                    {
                        do
                        {
                            // Bytes of 222 or more are discarded. Since 222 is 3 × 74, the
                            // remaining values 0 to 221 spread evenly over the 74 remainders.
                            random.GetBytes(buffer);
                        }
                        while (buffer[0] >= 222);
                        // 48 plus a value from 0 to 73 covers ASCII 48 to 121: digits at 48–57,
                        // A–Z at 65–90 and a–y at 97–121. The outer loop draws again for 58–64 and
                        // 91–96, the punctuation between those runs.
                        num = 48 + buffer[0] % 74;
                        bytes[i] = Convert.ToByte(num);
                    }
                    while (((num >= 58) && (num <= 64)) || ((num >= 91) && (num <= 96)));    //跳过特殊符号    
                }
            }
            // ToUpper maps a–y onto A–Y, so the result holds only digits and upper-case letters.
            return System.Text.Encoding.ASCII.GetString(bytes).ToUpper();
        }
        /// <summary>
        /// 重置服务器配置
        /// </summary>
        public static void ResetMobileService()
        {
            // InitAndGet returns the auth code record for the current user name and credential.
            // Its code, email and ID are passed to the mobile service reset.
            var authCodeInfo = PersisterExtensions.GetAuthCodePersister().InitAndGet(SysGlobals.CurrentUser.UserName, SysGlobals.CurrentUser.GetPwdToCore());
            DataManager.Instance.MobileServiceClr.reset(SysGlobals.CurrentUser.UserName, authCodeInfo.AuthCode, authCodeInfo.Email, authCodeInfo.AuthId);
        }

        /// <summary>
        /// 根据传入的Code获取对应的规则 显示文本
        /// </summary>
        /// <param name="placeOrderRuleType"></param>
        /// <returns></returns>
        public static string GetStockOrderRuleTypeToUnit(ETraderVolumeRule placeOrderRuleType, bool isStock)
        {
            string result = string.Empty;
            // Volume rules get 股 for stocks and 手 otherwise. Other rules use
            // placeOrderRuleTypeMap, whose indexer throws KeyNotFoundException for a rule that is
            // not in the map.
            if (PlaceOrderRuleTypeList.IsVolume(placeOrderRuleType))
            {
                result = isStock ? "股" : "手";
            }
            else
            {
                result = placeOrderRuleTypeMap[placeOrderRuleType];
            }
            return result;
        }

        /// <summary>
        /// 根据传入的Code获取对应的规则 显示文本
        /// </summary>
        /// <param name="placeOrderRuleType">单位类型</param>
        /// <param name="codeID"></param>
        /// <returns></returns>
        public static string GetStockOrderRuleTypeToUnit(ETraderVolumeRule placeOrderRuleType, NativeCodeID codeID)
        {
            string result = string.Empty;
            // Same as above, but the volume unit comes from the contract through GetUnitName.
            if (PlaceOrderRuleTypeList.IsVolume(placeOrderRuleType))
            {
                result = CommonHelper.GetUnitName(codeID);
            }
            else
            {
                result = placeOrderRuleTypeMap[placeOrderRuleType];
            }
            return result;
        }

        /// <summary>
        /// 获取单位显示文本
        /// </summary>
        /// <param name="placeOrderRuleType"></param>
        /// <param name="codeID"></param>
        /// <returns></returns>
        public static string GetOrderRuleTypeToUnitText(ETraderVolumeRule placeOrderRuleType, NativeCodeID codeID)
        {
            string result = string.Empty;
            // Returns a unit plus what it is measured against, for example 元(保证金).
            switch (placeOrderRuleType)
            {
                case ETraderVolumeRule.FixedAmount:
                case ETraderVolumeRule.AdjustByDeposit:
                case ETraderVolumeRule.AdjustAccByMargin:
                    result = "元(保证金)";
                    break;
                case ETraderVolumeRule.MarketValue:
                    result = "元(市值)";
                    break;
                case ETraderVolumeRule.AdjustByTotalMarket:
                case ETraderVolumeRule.AdjustAccByTotalMarket:
                    result = "元(总市值)";
                    break;
                case ETraderVolumeRule.AdjustByMarketLong:
                    result = "元(净多市值)";
                    break;
                case ETraderVolumeRule.AdjustByMarketShort:
                    result = "元(净空市值)";
                    break;

                case ETraderVolumeRule.FixedCapitalRatio:
                case ETraderVolumeRule.AdjustByRiskRatio:
                case ETraderVolumeRule.AdjustAccByRisk:
                    result = "%(风险度)";
                    break;
                case ETraderVolumeRule.OverWeightByPercent:
                    result = "%(加仓)";
                    break;
                case ETraderVolumeRule.OverWeightByPercentNet:
                    result = "%(加净仓)";
                    break;
                case ETraderVolumeRule.OverWeightByPercentLong:
                    result = "%(加多仓)";
                    break;
                case ETraderVolumeRule.OverWeightByPercentShort:
                    result = "%(加空仓)";
                    break;

                case ETraderVolumeRule.UnderWeightByPercent:
                    result = "%(减仓)";
                    break;
                case ETraderVolumeRule.UnderWeightByPercentNet:
                    result = "%(减净仓)";
                    break;
                case ETraderVolumeRule.UnderWeightByPercentLong:
                    result = "%(减多仓)";
                    break;
                case ETraderVolumeRule.UnderWeightByPercentShort:
                    result = "%(减空仓)";
                    break;

                case ETraderVolumeRule.BackhandByPercent:
                    result = "%(反手)";
                    break;
                case ETraderVolumeRule.BackhandByPercentNet:
                    result = "%(反净仓)";
                    break;
                case ETraderVolumeRule.BackhandByPercentLong:
                    result = "%(反多仓)";
                    break;
                case ETraderVolumeRule.BackhandByPercentShort:
                    result = "%(反空仓)";
                    break;

                case ETraderVolumeRule.Lever:
                case ETraderVolumeRule.AdjustByNetLever:
                case ETraderVolumeRule.AdjustByNetLeverLong:
                case ETraderVolumeRule.AdjustByNetLeverShort:
                case ETraderVolumeRule.AdjustByLever:
                case ETraderVolumeRule.AdjustAccByLever:
                    result = "倍(杠杆)";
                    break;

                case ETraderVolumeRule.UserDefRatio:
                    result = "%(总资金)";
                    break;
                case ETraderVolumeRule.AvailableFunds:
                    result = "%(可用)";
                    break;
                case ETraderVolumeRule.AvailableBuyVolume:
                    result = "%(可买)";
                    break;
                case ETraderVolumeRule.AvailableSellVolume:
                    result = "%(可卖)";
                    break;
                case ETraderVolumeRule.AvailableOpenVolume:
                    result = "%(可开)";
                    break;
                case ETraderVolumeRule.AvailableCloseNet:
                    result = "%(可平净)";
                    break;
                case ETraderVolumeRule.AvailableCloseLong:
                    result = "%(可平多)";
                    break;
                case ETraderVolumeRule.AvailableCloseShort:
                    result = "%(可平空)";
                    break;

                case ETraderVolumeRule.AdjustByCustom:
                case ETraderVolumeRule.AdjustAccByCustom:
                    result = " (自定义)";
                    break;

                default:
                    // Rules not listed above, such as UserDefVolume, use the contract's unit name.
                    result = CommonHelper.GetUnitName(codeID);
                    break;
            }
            return result;
        }

        /// <summary>
        /// 获取规则显示文本
        /// </summary>
        /// <param name="placeOrderRuleType"></param>
        /// <param name="codeID"></param>
        /// <returns></returns>
        public static string GetOrderRuleTypeRuleText(ETraderVolumeRule placeOrderRuleType, NativeCodeID codeID)
        {
            string result = string.Empty;
            // The switch picks the name of what the rule is measured against; "(...)" is appended
            // on return.
            switch (placeOrderRuleType)
            {
                case ETraderVolumeRule.FixedAmount:
                case ETraderVolumeRule.AdjustByDeposit:
                case ETraderVolumeRule.AdjustAccByMargin:
                    result = "保证金";
                    break;
                case ETraderVolumeRule.MarketValue:
                    result = "市值";
                    break;
                case ETraderVolumeRule.AdjustByTotalMarket:
                case ETraderVolumeRule.AdjustAccByTotalMarket:
                    result = "总市值";
                    break;
                case ETraderVolumeRule.AdjustByMarketLong:
                    result = "净多市值";
                    break;
                case ETraderVolumeRule.AdjustByMarketShort:
                    result = "净空市值";
                    break;

                case ETraderVolumeRule.FixedCapitalRatio:
                case ETraderVolumeRule.AdjustByRiskRatio:
                case ETraderVolumeRule.AdjustAccByRisk:
                    result = "风险度";
                    break;
                case ETraderVolumeRule.OverWeightByPercent:
                    result = "加仓";
                    break;
                case ETraderVolumeRule.OverWeightByPercentNet:
                    result = "净仓";
                    break;
                case ETraderVolumeRule.OverWeightByPercentLong:
                    result = "多仓";
                    break;
                case ETraderVolumeRule.OverWeightByPercentShort:
                    result = "空仓";
                    break;

                case ETraderVolumeRule.UnderWeightByPercent:
                    result = "减仓";
                    break;
                case ETraderVolumeRule.UnderWeightByPercentNet:
                    result = "净仓";
                    break;
                case ETraderVolumeRule.UnderWeightByPercentLong:
                    result = "多仓";
                    break;
                case ETraderVolumeRule.UnderWeightByPercentShort:
                    result = "空仓";
                    break;

                case ETraderVolumeRule.BackhandByPercent:
                    result = "反手";
                    break;
                case ETraderVolumeRule.BackhandByPercentNet:
                    result = "净仓";
                    break;
                case ETraderVolumeRule.BackhandByPercentLong:
                    result = "多仓";
                    break;
                case ETraderVolumeRule.BackhandByPercentShort:
                    result = "空仓";
                    break;

                case ETraderVolumeRule.Lever:
                case ETraderVolumeRule.AdjustByLever:
                case ETraderVolumeRule.AdjustAccByLever:
                    result = "杠杆";
                    break;
                case ETraderVolumeRule.AdjustByNetLever:
                    result = "净杠杆";
                    break;
                case ETraderVolumeRule.AdjustByNetLeverLong:
                    result = "净多杠杆";
                    break;
                case ETraderVolumeRule.AdjustByNetLeverShort:
                    result = "净空杠杆";
                    break;

                case ETraderVolumeRule.UserDefRatio:
                    result = "总资金";
                    break;
                case ETraderVolumeRule.AvailableFunds:
                    result = "可用资金";
                    break;
                case ETraderVolumeRule.AvailableBuyVolume:
                    result = "可买";
                    break;
                case ETraderVolumeRule.AvailableSellVolume:
                    result = "可卖";
                    break;
                case ETraderVolumeRule.AvailableOpenVolume:
                    result = "可开";
                    break;
                case ETraderVolumeRule.AvailableCloseNet:
                    result = "可平净";
                    break;
                case ETraderVolumeRule.AvailableCloseLong:
                    result = "可平多";
                    break;
                case ETraderVolumeRule.AvailableCloseShort:
                    result = "可平空";
                    break;
                case ETraderVolumeRule.AdjustByPosition:
                    result = "持仓";
                    break;
                case ETraderVolumeRule.AdjustByNetPosition:
                    result = "净持仓";
                    break;
                case ETraderVolumeRule.AdjustByNetPositionLong:
                    result = "净多持仓";
                    break;
                case ETraderVolumeRule.AdjustByNetPositionShort:
                    result = "净空持仓";
                    break;

                case ETraderVolumeRule.Custom:
                case ETraderVolumeRule.AdjustByCustom:
                case ETraderVolumeRule.AdjustAccByCustom:
                    result = "自定义";
                    break;

                default:
                    result = "数量";
                    break;
            }
            // Every result gets (...) appended: FixedAmount gives 保证金(...) and an unlisted rule
            // gives 数量(...).
            return result + "(...)";
        }

        /// <summary>
        /// 根据合约获取数量单位
        /// </summary>
        /// <param name="codeID"></param>
        /// <returns></returns>
        public static string GetUnitName(NativeCodeID codeID)
        {
            // Without contract data, the unit follows the contract kind: 股 for stocks, 手
            // otherwise.
            var cpe = codeID.GetContractPropertyEntity();
            if (cpe == null)
            {
                string strUnitName = codeID.IsStockContract() ? "股" : "手";
                strUnitName = strUnitName == null ? "" : strUnitName;
                return strUnitName;
            }
            // With contract data, the unit type's description is used, or empty text when there is
            // none.
            return cpe.NativeCodeProperty.unitType.ConvertToDescription() == null
                ? ""
                : cpe.NativeCodeProperty.unitType.ConvertToDescription();
        }

        /// <summary>
        /// 获取下单规则显示文本
        /// </summary>
        /// <param name="placeOrderRuleType"></param>
        /// <param name="isStock"></param>
        /// <param name="isSubstring"></param>
        /// <returns></returns>
        public static string GetPlaceOrderRuleTypeToStr(ETraderVolumeRule placeOrderRuleType, bool isStock = false,
            bool isSubstring = false)
        {
            // The enum description comes from NormalCommon.
            string ruleDescription = NormalCommon.GetDesciption(placeOrderRuleType);
            // isSubstring drops the first character when the text is longer than one character, so
            // a three-character description keeps its last two.
            if (isSubstring && ruleDescription.Length > 1)
            {
                ruleDescription = ruleDescription.Substring(1);
            }

            return ruleDescription;
        }

        /// <summary>
        ///     获取委托方向映射多空
        /// </summary>
        /// <param name="weightDirect"></param>
        /// <param name="bStock"></param>
        /// <returns></returns>
        public static string GetWeightDirectStr(WeightDirect weightDirect, bool bStock = false)
        {
            string result = string.Empty;
            try
            {
                // A direction missing from the chosen map throws KeyNotFoundException, which is
                // logged and turns into an empty string.
                result = bStock ? weightDirectStockMap[weightDirect] : weightDirectMap[weightDirect];
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return result;
        }

        private static void InitClientMessageTypeMap()
        {
            var arrays = Enum.GetNames(typeof(ENotifyMsgType));
            // Cleared first so that rebuilding doesn't hit keys left from an earlier build.
            clientMessageTypeMap.Clear();
            foreach (var item in arrays)
            {
                ENotifyMsgType tempEnum = ENotifyMsgType.G_MSG_NONE;
                // Each name parses back to its own member, and that member's description becomes
                // its display text.
                Enum.TryParse<ENotifyMsgType>(item, out tempEnum);
                clientMessageTypeMap.Add(tempEnum, tempEnum.ConvertToDescription());
            }
        }

        /// <summary>
        /// 获取消息类型（TBSErver返回的值　不定义了）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string NotifyMsgTypeToText(int? value)
        {
            // Builds the map on first use.
            if (clientMessageTypeMap.Any() == false)
            {
                InitClientMessageTypeMap();
            }

            string rs = string.Empty;
            // A null value gives empty text.
            if (value == null || string.IsNullOrEmpty(string.Format("{0}", value)))
            {
                return String.Empty;
            }
            // Any int is cast to the enum; a number with no enum member is not in the map and
            // gives empty text.
            ENotifyMsgType tempValue = (ENotifyMsgType)value.Value;
            if (clientMessageTypeMap.ContainsKey(tempValue))
            {
                rs = clientMessageTypeMap[tempValue];
            }
            return rs;
        }

        /// <summary>
        /// 基于深拷贝数据（克隆）实现创建帐户列表
        /// </summary>
        /// <param name="tradeAccounts"></param>
        /// <returns></returns>
        public static List<TradeAccountEntity> CloneTradeAccountEntityList(List<TradeAccountEntity> tradeAccounts)
        {
            var cloneTradeAccounts = new List<TradeAccountEntity>();
            if (tradeAccounts != null)
            {
                foreach (var item in tradeAccounts)
                {
                    // Each element is cloned separately. If Clone returns something other than a
                    // TradeAccountEntity, the as cast adds null. A null input gives an empty list.
                    cloneTradeAccounts.Add((item.Clone() as TradeAccountEntity));
                }
            }
            return cloneTradeAccounts;
        }

        public static void SaveBaseDataStatus(List<QuotesType> qtList)
        {
            // A null list is ignored; otherwise the list is written as UTF-16 to the base data
            // status file.
            if (qtList == null)
            {
                return;
            }
            Serializer.XmlSerializerToFile(qtList, SystemConfig.BaseDataStatusFile, System.Text.Encoding.Unicode);
        }

        public static List<QuotesType> LoadBaseDataStatus()
        {
            // Returns the deserializer's result unchanged.
            return Serializer.XmlDeserializerFromFile<List<QuotesType>>(SystemConfig.BaseDataStatusFile);
        }

        /// <summary>
        /// 获取模块实例
        /// </summary>
        /// <param name="pageModuleItem"></param>
        /// <returns></returns>
        public static object CreateInstance(ModuleItem pageModuleItem, params object[] args)
        {
            string className = string.Empty;
            try
            {
                object rsModuleInstance = null;
                if (pageModuleItem == null)
                {
                    return rsModuleInstance;
                }
                className = pageModuleItem.ModuleClass;
                // Type.GetType needs an assembly-qualified name for types outside the calling
                // assembly and the core library, and returns null when it can't resolve the name.
                var rsModuleType = Type.GetType(pageModuleItem.ModuleClass);
                if (null == rsModuleType)
                {
                    // When the stored class name doesn't resolve, a fixed table of substring
                    // checks replaces it with a type in another assembly, and the first check that
                    // matches wins. The new name is written back into pageModuleItem, so the
                    // caller's item keeps it.
                    if (string.IsNullOrEmpty(pageModuleItem.ModuleClass) == false)
                    {
                        if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.Group.AccountPosition"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Account.View.Group.AccountPosition,DalnoTia.Modules.Account";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.Group.ComprehensiveQuery"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Account.View.Group.ComprehensiveQuery,DalnoTia.Modules.Account";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.Group.HighFrequencyAnalysis"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Account.View.Group.HighFrequencyAnalysis,DalnoTia.Modules.Account";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.Group.AccountManage"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Account.View.Group.AccountManage,DalnoTia.Modules.Account";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.Group.SuperOrder"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Account.View.Group.SuperOrder,DalnoTia.Modules.Account";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.Group.QuotesGroup"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Quote.View.Group.QuotesGroup,DalnoTia.Modules.Quote";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.FuturesQuotes,DalnoTia"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Quote.View.Future.FuturesQuotes,DalnoTia.Modules.Quote";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.Group.Quotes,DalnoTia"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Quote.View.Group.Quotes,DalnoTia.Modules.Quote";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.Group.OptionQuotesGroup,DalnoTia"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Quote.View.Group.OptionQuotesGroup,DalnoTia.Modules.Quote";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.Option.OptionQuotes,DalnoTia"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Quote.View.Option.OptionQuotes,DalnoTia.Modules.Quote";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.DataList.AccountList,DalnoTia"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Account.View.DataList.AccountList,DalnoTia.Modules.Account";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.DataList.PositionList,DalnoTia"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Account.View.DataList.PositionList,DalnoTia.Modules.Account";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.DataList.OrderList,DalnoTia"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Account.View.DataList.OrderList,DalnoTia.Modules.Account";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.DataList.TradeList,DalnoTia"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Account.View.DataList.TradeList,DalnoTia.Modules.Account";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.DataList.OrderTradeList,DalnoTia"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Account.View.DataList.OrderTradeList,DalnoTia.Modules.Account";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.DataList.CodeTypePositionListUc,DalnoTia"))
                        {
                            pageModuleItem.ModuleClass =
                              "DalnoTia.Modules.Account.View.DataList.CodeTypePositionListUc,DalnoTia.Modules.Account";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Modules.DataList.ModelTradingList,DalnoTia"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Account.View.DataList.ModelTradingList,DalnoTia.Modules.Account";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.SubItems.ExchangPositionOrder,BriviVik"))
                        {
                            pageModuleItem.ModuleClass =
                                "DalnoTia.Modules.Quote.View.SubItems.ExchangPositionOrder,DalnoTia.Modules.Quote";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Page.FormSysPage"))
                        {
                            pageModuleItem.ModuleClass =
                                "CalvaVia.View.Page.FormSysPage,CalvaVia";
                        }
                        else if (pageModuleItem.ModuleClass.Contains("BriviVik.View.Page.FormPage"))
                        {
                            pageModuleItem.ModuleClass =
                                "CalvaVia.View.Page.FormPage,CalvaVia";
                        }
                    }
                    // Second attempt with the rewritten name; a null result here means no instance
                    // is made.
                    rsModuleType = Type.GetType(pageModuleItem.ModuleClass);
                }

                if (rsModuleType != null)
                {
                    // Explicit args take priority. With none, the item's stored Parameters are
                    // passed, and a null array there selects the parameterless constructor.
                    rsModuleInstance = Activator.CreateInstance(rsModuleType,
                        args != null && args.Count() > 0 ? args : pageModuleItem.Parameters);
                }
                return rsModuleInstance;
            }
            catch (Exception ex)
            {
                // Any failure, including a constructor that throws, is logged with the class name
                // before and after rewriting, and null is returned.
                Logger.Error(string.Format("对象创建失败:{0},org:{1},new:{2}", ex.Message, className,
                    pageModuleItem.ModuleClass));
                return null;
            }
        }

        public static List<string> FormatStrategyKeyList(List<CNativeStrategyKey> listStrategyKey)
        {
            List<string> ret = new List<string>();
            // The author is appended in parentheses when present, so name S by author A gives
            // S(A).
            foreach (var item in listStrategyKey)
            {
                if (string.IsNullOrEmpty(item.author))
                {
                    ret.Add(item.strName);
                }
                else
                {
                    ret.Add(item.strName + $"({item.author})");
                }
            }

            return ret;
        }

        public static string GetUserAccessToken()
        {
            // The raw token response is fetched outside the try block, so only parsing errors are
            // caught below.
            var info = DataManager.Instance.AuthenService.getAuthAccessToken();
            try
            {
                var result = JsonHelper.DeserializeObject<AccessTokenRes>(info);
                // An error message in the response is only logged; a token, if present, is still
                // returned.
                var errMsg = result?.error?.message;
                if (!string.IsNullOrEmpty(errMsg))
                {
                    Logger.Info("GetUserAccessToken:" + errMsg);
                }
                // Returns null when the response has no result or no token; a parse failure
                // returns an empty string instead.
                return result?.result?.access_token;
            }
            catch
            {
                return string.Empty;
            }
        }

        public static void ExploerUrlWithUserToken(string url, List<string> lsParams = null, bool withToken = false)
        {
            // Builds the query string. The caller's list is copied before anything is added, so
            // the caller's list is never changed.
            string getParam()
            {
                if (lsParams == null)
                {
                    lsParams = new List<string>();
                }
                else
                {
                    lsParams = new List<string>(lsParams);
                }
                // Parameters a=1 with token T give a=1&product_id=<id>&access_token=T.
                lsParams.Add("product_id=" + ImageConsts.BrokerInfo.Id);
                if (withToken)
                {
                    var token = GetUserAccessToken();
                    // A missing token is left out rather than sent empty.
                    if (!string.IsNullOrEmpty(token))
                    {
                        lsParams.Add("access_token=" + token);
                    }
                }
                // The parameters are joined with & only; values are used as given, without
                // encoding.
                return string.Join("&", lsParams);
            }
            ClientUtils.ExploerUrl(url, getParam());
        }

        /// <summary>
        /// 浏览器打开商城界面
        /// </summary>
        public static void ExploerShopUrl(EShopUrlCategory urlCategory = EShopUrlCategory.none,
            List<string> lsParams = null)
        {
            // Always opens the /buy page of the shop URL.
            var url = DefineHelper.Instance.UrlInfo.ShopUrl + "/buy";
            if (urlCategory != EShopUrlCategory.none)
            {
                if (lsParams == null)
                {
                    lsParams = new List<string>();
                }
                else
                {
                    lsParams = new List<string>(lsParams);
                }

                // The enum member name is the query value, so model gives category=model.
                lsParams.Add($"category={urlCategory}");
            }

            // The shop is always opened with the access token requested.
            ExploerUrlWithUserToken(url, lsParams, true);
        }

        public static void ExploerCloudUrl(List<string> lsParams)
        {
            // Opens the configured jump URL with the caller's parameters and the access token.
            ExploerUrlWithUserToken(AppConfig.Instance.JumpShopUrl, lsParams, true);
        }

        /// <summary>
        /// 刷新时也有变化的需要处理的
        /// </summary>
        /// <returns></returns>
        public static Color TickToColor(this double price, TickDeepLevelEntity tick, bool isDarkText = false, bool isPreSettlePrice = false,
            bool setLimit = true)
        {
            Color retColor = Color.Empty;
            if (tick == null)
            {
                return ThemeColors.GetElementColor(EElementColor.QuoteNormalText);
            }
            // Picks the reference price: the previous settlement when isPreSettlePrice is set,
            // otherwise the previous close or settlement, whichever the quote settings choose.
            var preP = 0.0;
            if (isPreSettlePrice)
            {
                preP = tick.PreSettlePrice;
            }
            else
            {
                preP = SysGlobals.GlSysSettings.SysQuoteSettings.TickRiceUsePreClosePrice
                ? tick.PreClosePrice
                : tick.PreSettlePrice;
            }

            //异常值的处理（如0.0  1.7e308）
            if (price > preP)
            {
                // A price above the reference gets the up color and one below gets the down color;
                // reference 3500 and price 3520 give the up color. An equal price leaves the color
                // empty for now.
                retColor = isDarkText
                    ? ThemeColors.GetElementColor(EElementColor.TextUpRedDark)
                    : ThemeColors.GetElementColor(EElementColor.QuoteTextUp);
            }
            else if (price < preP)
            {
                retColor = isDarkText
                    ? ThemeColors.GetElementColor(EElementColor.TextDownGreenDark)
                    : ThemeColors.GetElementColor(EElementColor.QuoteTextDown);
            }

            // A hit on a limit price overrides the up or down color; both limits are rounded with
            // the tick's GetRound before the comparison. A price for which EqualsZero is true is
            // never matched against the limits.
            if (setLimit && price.EqualsZero() == false)
            {
                if (price.DoubleEquals(tick.GetRound(tick.UpperLimit)) ||
                    price.DoubleEquals(tick.GetRound(tick.LowerLimit)))
                {
                    retColor = ThemeColors.GetElementColor(isDarkText ? EElementColor.TextDefaultBlack : EElementColor.QuoteHighLightText);
                }
            }

            // Still empty means the price equals the reference, shown as normal text.
            if (retColor.IsEmpty)
            {
                retColor = ThemeColors.GetElementColor(isDarkText ? EElementColor.QuoteNormalTextDark : EElementColor.QuoteNormalText);
            }

            return retColor;
        }

        public static Color TickToBgColor(IComparable value, TickDeepLevelEntity tick)
        {
            // The null-conditional call skips the cast entirely when tick is null. Otherwise value
            // must box a double or the cast throws. The value is rounded with GetRound.
            double? vln = tick?.GetRound((double)value);
            if (vln.HasValue && vln.Value.EqualsZero() == false)
            {
                // A rounded value equal to the rounded upper limit gets the high background, and
                // one equal to the lower limit gets the low background; zero and all other values
                // get Transparent.
                if (vln.Equals(tick.GetRound(tick.UpperLimit)))
                {
                    return ThemeColors.GetElementColor(EElementColor.QuoteHighBg);
                }
                if (vln.Equals(tick.GetRound(tick.LowerLimit)))
                {
                    return ThemeColors.GetElementColor(EElementColor.QuoteLowBg);
                }
            }
            return Color.Transparent;
        }

        /// <summary>
        /// The sign decides the color in the dark-text palette: positive is up, negative is down,
        /// zero is default black.
        /// </summary>
        public static Color DataToColor(this double value)
        {
            if (value > 0)
            {
                return ThemeColors.GetElementColor(EElementColor.TextUpRedDark); //"#f21622"
            }

            if (value < 0)
            {
                return ThemeColors.GetElementColor(EElementColor.TextDownGreenDark); //"#11a328"
            }

            return ThemeColors.GetElementColor(EElementColor.TextDefaultBlack); //"#1a1a1a"
        }


        /// <summary>
        /// true is up, false is down and null is the normal text color, each taken from the dark or
        /// the quote palette according to isDarkText.
        /// </summary>
        public static Color DataToColor(bool? value, bool isDarkText)
        {
            if (value == true)
            {
                return isDarkText
                   ? ThemeColors.GetElementColor(EElementColor.TextUpRedDark) //"#f21622"
                   : ThemeColors.GetElementColor(EElementColor.QuoteTextUp);
            }
            if (value == false)
            {
                return isDarkText
                  ? ThemeColors.GetElementColor(EElementColor.TextDownGreenDark) //"#11a328"
                  : ThemeColors.GetElementColor(EElementColor.QuoteTextDown);
            }

            return ThemeColors.GetElementColor(isDarkText ? EElementColor.QuoteNormalTextDark : EElementColor.QuoteNormalText);
        }

        /// <summary>
        /// Buy-side directions get the up color and sell-side directions the down color, as IsBuy
        /// and IsSell decide; anything else gets normal text.
        /// </summary>
        public static Color DataToColor(this FutureBiz.Direct direct, bool isDarkText = true)
        {
            if (direct.IsBuy())
            {
                return ThemeColors.GetElementColor((isDarkText ? EElementColor.TextUpRedDark : EElementColor.QuoteTextUp));
            }
            else if (direct.IsSell())
            {
                return ThemeColors.GetElementColor((isDarkText ? EElementColor.TextDownGreenDark : EElementColor.QuoteTextDown));
            }

            return ThemeColors.GetElementColor(isDarkText ? EElementColor.QuoteNormalTextDark : EElementColor.QuoteNormalText);
        }

        /// <summary>
        /// Opening types are red, closing types green and others default black, always in the dark
        /// palette.
        /// </summary>
        public static Color DataToColor(this FutureBiz.PositionType psType)
        {
            if (psType.IsOpen())
            {
                return ThemeColors.GetElementColor(EElementColor.TextUpRedDark);
            }
            else if (psType.IsClose())
            {
                return ThemeColors.GetElementColor(EElementColor.TextDownGreenDark);
            }
            return ThemeColors.GetElementColor(EElementColor.TextDefaultBlack);
        }

        /// <summary>
        /// A null isDarkText returns the gray dark text color regardless of the value.
        /// </summary>
        public static Color DataToColor(double value, bool? isDarkText)
        {
            if (isDarkText == null)
            {
                return ThemeColors.GetElementColor(EElementColor.TextDefaultGrayDark);
            }
            Color tempColorTp;

            if (value > 0)
            {
                tempColorTp = isDarkText.Value
                    ? ThemeColors.GetElementColor(EElementColor.TextUpRedDark)
                    : ThemeColors.GetElementColor(EElementColor.QuoteTextUp);
            }
            else if (value < 0)
            {
                tempColorTp = isDarkText.Value
                    ? ThemeColors.GetElementColor(EElementColor.TextDownGreenDark)
                    : ThemeColors.GetElementColor(EElementColor.QuoteTextDown);
            }
            else
            {
                tempColorTp = ThemeColors.GetElementColor(isDarkText.Value ? EElementColor.QuoteNormalTextDark : EElementColor.QuoteNormalText);
            }

            return tempColorTp;
        }

        public static Color DataToColor(IComparable value, bool? isDarkText, bool isCleared=false)
        {
            Color theColor = Color.Empty;
            // A null isDarkText gives gray before the value is examined; PureDataToColor passes
            // null for a zero signValue to get exactly this color.
            if (isDarkText == null)
            {
                return ThemeColors.GetElementColor(EElementColor.TextDefaultGrayDark);
            }
            Color tempColor;
            Color tempColorTp;
            // The up and down colors are picked once for the palette, and then the value's runtime
            // type chooses between them.
            if (isDarkText.Value)
            {
                tempColor = ThemeColors.GetElementColor(EElementColor.TextUpRedDark);
                tempColorTp = ThemeColors.GetElementColor(EElementColor.TextDownGreenDark);
            }
            else
            {
                tempColor = ThemeColors.GetElementColor(EElementColor.QuoteTextUp);
                tempColorTp = ThemeColors.GetElementColor(EElementColor.QuoteTextDown);
            }

            // Enum values are tested before the numeric branch, because an enum would otherwise be
            // parsed as a number.
            if (value is FutureBiz.Direct)
            {
                FutureBiz.Direct wayValue = (FutureBiz.Direct)value;
                if (wayValue.IsBuy())
                {
                    theColor = tempColor;
                }
                else if (wayValue.IsSell())
                {
                    theColor = tempColorTp;
                }
            }
            else if (value is FutureBiz.PositionType)
            {
                FutureBiz.PositionType psType = (FutureBiz.PositionType)value;
                if (psType.IsOpen())
                {
                    theColor = tempColor;
                }
                else if (psType.IsClose())
                {
                    theColor = tempColorTp;
                }
            }
            else if (value is bool)
            {

                // A bool value: true is up, false is down.
                theColor = (bool)value ? tempColor : tempColorTp;
            }
            else if (value != null)
            {
                Decimal decimalv;
                // Numbers are rounded to six decimals through text before the sign test, so
                // 0.0000001 becomes 0.000000 and counts as zero. Text that doesn't parse also
                // counts as zero.
                Decimal.TryParse(string.Format("{0:F6}", value), out decimalv);
                if (decimalv > decimal.Zero)
                {
                    // isCleared swaps in the cleared up, down and normal colors, and it applies
                    // only in this numeric branch.
                    theColor = isCleared
                        ? ThemeColors.GetElementColor(EElementColor.QuoteTextUpCleared)
                        : tempColor;
                }
                else if (decimalv < decimal.Zero)
                {
                    theColor =isCleared
                        ? ThemeColors.GetElementColor(EElementColor.QuoteTextDownCleared )
                        : tempColorTp;
                }
                else
                {
                    if (isCleared)
                    {
                        theColor = ThemeColors.GetElementColor(EElementColor.QuoteNormalTextCleared);
                    }
                }
            }

            // Directions or position types that are on neither side, and zero without isCleared,
            // fall back to normal text.
            if (theColor.IsEmpty)
            {
                theColor = ThemeColors.GetElementColor(isDarkText == true ? EElementColor.QuoteNormalTextDark : EElementColor.QuoteNormalText);
            }
            return theColor;
        }

        /// <summary>
        /// null gives Transparent. true and false pick the two custom-field colors (the false one
        /// carries Even in its name), each with a cleared variant.
        /// </summary>
        public static Color CustomFieldForeColor(bool? isFlag, bool isCleared=false)
        {
            var forsColor = Color.Transparent;
            if (isFlag == null)
            {
                return forsColor;
            }

            if (isFlag.Value)
            {
                if (isCleared)
                {
                    forsColor = ThemeColors.GetElementColor(EElementColor.QuoteCustomFieldCleared);
                }
                else
                {
                    forsColor = ThemeColors.GetElementColor(EElementColor.QuoteCustomField);
                }                    
            }
            else
            {
                if (isCleared)
                {
                    forsColor = ThemeColors.GetElementColor(EElementColor.QuoteCustomFieldEvenCleared);
                }
                else
                {
                    forsColor = ThemeColors.GetElementColor(EElementColor.QuoteCustomFieldEven);
                }
            }

            return forsColor;
        }

        public static Color KlineToColor(TooltipObject kline)
        {
            if (kline == null)
            {
                // A null bar gets the up wick color.
                return ThemeColors.UpWickColor;
            }
            // Open below close is up and open above close is down. When DoubleEquals reports open
            // and close equal, the bar gets normal text.
            if (!kline.Open.DoubleEquals(kline.Close))
            {
                return kline.Open < kline.Close ? ThemeColors.UpWickColor : ThemeColors.DownWickColor;
            }

            return ThemeColors.GetElementColor(EElementColor.QuoteNormalText);
        }

        public static Color IndexTooltipColor(IndexTooltip tooltipItem)
        {
            if (tooltipItem != null)
            {
                // The tooltip's own shape color is used; without a tooltip, the default white text
                // color is used.
                return tooltipItem.ShapeColor;
            }
            return ThemeColors.TextDefaultWhite;
        }

        /// <summary>
        /// Shape of the token JSON read by GetUserAccessToken: an optional error object and a
        /// result holding access_token. The property names follow the JSON field names.
        /// </summary>
        private class AccessTokenRes
        {
            public BindErrorResData error { get; set; }

            public AccessTokenResData result { get; set; }
        }

        private class AccessTokenResData
        {
            public string access_token { get; set; }
        }

        /// <summary>
        /// Member names are sent as text in the shop URL's category parameter, so renaming a member
        /// changes the URL; none means no category is added.
        /// </summary>
        public enum EShopUrlCategory
        {
            none = 0,
            privilege = 1,
            model = 2,
            workspace = 3,
            stockpick = 4,
            userinfo = 5,
            traderinfo = 6,
            boolpay = 7,
        }
    }
}
