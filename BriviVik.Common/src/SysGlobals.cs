/*
 * Holds process-wide static state for the desktop trading client: loaded settings, the logged-in
 * user and trade accounts, the current workspace page, timers, hotkeys and small caches. Each
 * settings section (facade, general, sound, quote, trade, benchmark prices, form sizes) is read
 * from its XML file into GlSysSettings or a private dictionary, falls back to a new default object
 * when the read yields null, and is written back by a matching Save method. Trade cost defaults
 * are built in a fixed order. GetRatesAndMargins queries rates, DefaultInit turns them into
 * BasicsSettingsList, and CheckGoodsCategorySettings then replaces or merges the saved category
 * settings with that list. Several members are created lazily on first read, and only
 * trade-settings saving is serialized by a lock.
 */
using HotkeyManagement.Win;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using torsafen;
using CyvaNix.Common;
using CyvaNix.Log;
using CyvaNix.Sound;
using ZenleTec.Modules.Entities.Account;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.GoodsProperty;

namespace BriviVik.Common
{
    /// <summary>
    /// 全局对象类
    /// </summary>
    public class SysGlobals
    {
        /// <summary>
        /// Separator for K-line statistics field names. GetDefaultStatisticsFields joins names with
        /// it, and GetStatisticsFields splits the saved string on it.
        /// </summary>
        public const string SPLIT_STRING = "|";

        /// <summary>
        /// The constructor arguments are days, hours, minutes, seconds and milliseconds, so this is
        /// 100 milliseconds.
        /// </summary>
        public static readonly TimeSpan KeyRepeatTime = new TimeSpan(0, 0, 0, 0, 100);

        /// <summary>
        /// Same constructor layout as above, so this is 300 milliseconds.
        /// </summary>
        public static readonly TimeSpan MouseWheelRepeatTime = new TimeSpan(0, 0, 0, 0, 300);

      

        /// <summary>
        /// Maps a control's GetHashCode value to how many times GetControlLoadedFlag has seen it.
        /// ResetControlLoadedFlag removes the entry so the next load counts as the first again.
        /// </summary>
        private static Dictionary<int, int> controlIsLoaded = new Dictionary<int, int>();
        /// <summary>
        /// Dock layout manager codes registered as popup pages. Add does no duplicate check, but
        /// Contains still answers correctly with repeats.
        /// </summary>
        private static List<int> popupPageList = new List<int>();

        /// <summary>
        /// 全局的刷新计数器
        /// </summary>
        public static Timer GlobalRefreshTimer = new Timer { Interval = 1000 };

        /// <summary>
        /// 定时刷新基础数据
        /// </summary>
        public static Timer RefreshBaseDataTimer = new Timer { Interval = 60000 };

        /// <summary>
        /// 系统全局设置
        /// </summary>
        public static SysSettings GlSysSettings { get; private set; } = new SysSettings();

        public static bool OrderFinishFlag = false;

        public static bool ShowSyncDatas = false;

        /// <summary>
        /// 当前的工作区页面code,1-系统,2-工作区1,3-工作区2,.....
        /// </summary>
        private static int currentPageCode;

        /// <summary>
        /// 期货-基准价设置[商品CodeType], Dictionary[ExchageCategory=>CodeTypeBenchmarkPrice]
        /// </summary>
        private static Dictionary<string, CodeTypeBenchmarkPrice> glCodeTypeBenchmarkPriceDic;

        /// <summary>
        /// 股票 - 基准价设置[商品Code], Dictionary[ExchageCode=>CodeTypeBenchmarkPrice]
        /// </summary>
        private static Dictionary<string, CodeTypeBenchmarkPrice> glStockBenchmarkPriceDic;

        /// <summary>
        /// 指数接口
        /// </summary>
        private static CustomQuote.CustomQuoteCollection customQuoteList;

        /// <summary>
        /// 登录帐户信息
        /// </summary>
        private static UserEntity currentUser;

        /// <summary>
        /// 已经登录的交易用户集合, Key:"{1}_{2}_{3}".FormatStr(TradeAccID.userID, TradeAccID.broker, TradeAccID.account)
        /// </summary>
        private static Dictionary<string, TradeUserEntity> loggedTradeUsers;

        /// <summary>
        /// 标识IP
        /// </summary>
        private static string publicIP;

        /// <summary>
        /// 头寸点击模块和交易组件通信用
        /// </summary>
        public static ModuleItem CurrentModuleItem { get; set; }
        /// <summary>
        /// Stored as a plain object, so readers must cast it to whatever type the setter stored.
        /// </summary>
        public static object CurrentModule { get; set; }

        /// <summary>
        /// 全局信息提示对象
        /// </summary>
        private static MsgSettingModel glMsgSettings;

        /// <summary>
        /// Created and hooked on the first read of KeyHook and reused afterwards.
        /// </summary>
        private static KeyboardHook keyHook;

        /// <summary>
        /// 当前的工作区页面code,0-系统,1-工作区1,2-工作区2,.....
        /// </summary>
        public static int CurrentPageCode
        {
            get { return currentPageCode; }
            set
            {
                // Assigning the current value returns early, so CurrentPageCodeChanged fires only
                // on a real change. For example, setting 2 twice in a row raises the event once.
                if (value == currentPageCode)
                {
                    return;
                }

                // The field is updated before the event is raised, so handlers that read
                // CurrentPageCode see the new page.
                currentPageCode = value;
                OnCurrentPageCodeChanged();//刷新系统大图标所在菜单条,以隐藏或显示图标
            }
        }


        #region 是否是弹出窗体
        /// <summary>
        /// Marks a page as popup. Nothing in this class ever removes a code once added.
        /// </summary>
        public static void SetPageIsPopup(int dockLayoutManagerCode)
        {
            popupPageList.Add(dockLayoutManagerCode);
        }

        /// <summary>
        /// Linear search over the registered codes. It returns false for any code never passed to
        /// SetPageIsPopup.
        /// </summary>
        public static bool GetPageIsPopup(int dockLayoutManagerCode)
        {
            return popupPageList.Contains(dockLayoutManagerCode);
        }
        #endregion

        /// <summary>
        /// 工作区菜单绑定类
        /// </summary>
        public static IWorkspaceList CurrentUserWorkspace { get; set; }

        /// <summary>
        /// 用户工作区路径
        /// </summary>
        public static string CurrentUserWsPath { get; set; }

        /// <summary>
        /// 系统工作区路径
        /// </summary>
        public static string CurrentSystemWsPath { get; set; }

        /// <summary>
        /// 期货账户 - 资金费率[TradeAccID, AccBenchmarkInterest]
        /// </summary>
        public static Dictionary<NativeTradeAccountID, AccBenchmarkInterest> GlAccBenchmarkInterestDic { get; set; }

        /// <summary>
        /// 报价系统指数接口
        /// </summary>
        public static CustomQuote.CustomQuoteCollection CustomQuoteList
        {
            get
            {
                return customQuoteList;
            }
            set
            {
                // The old collection is disposed only when it exists and a different instance
                // (including null) replaces it. Reassigning the same instance keeps it alive.
                if (customQuoteList != null)
                {
                    if (value != customQuoteList)
                    {
                        customQuoteList.Dispose();
                    }
                }

                customQuoteList = value;
            }
        }

        /// <summary>
        /// 当前用户 : 从CurrentUserService中获取
        /// </summary>
        public static UserEntity CurrentUser
        {
            // The getter never returns null. Assigning null only makes the next read create a
            // fresh empty UserEntity.
            get { return currentUser ?? (currentUser = new UserEntity()); }
            set { currentUser = value; }
        }

        /// <summary>
        /// 已经登录的交易用户集合
        /// <para>如果集合数量>1, 则证明是资金汇总子帐户</para>
        /// <para>Key:"{1}_{2}_{3}".FormatStr(TradeAccID.userID, TradeAccID.broker, TradeAccID.account)</para>
        /// </summary>
        public static Dictionary<string, TradeUserEntity> LoggedTradeUsers
        {
            // Created empty on first read and has no setter. Callers add and remove trade users
            // directly on the returned dictionary.
            get { return loggedTradeUsers ?? (loggedTradeUsers = new Dictionary<string, TradeUserEntity>()); }
        }

        /// <summary>
        /// 报价个性化字段
        /// </summary>
        public static List<QuotesCustomFieldSetting> QuotesCustomFieldSettings { get; set; }

        /// <summary>
        /// 标识IP
        /// </summary>
        public static string PublicIP
        {
            get
            {
                // An empty result counts as "not yet known", so a failed or empty lookup is
                // retried on the next read instead of being cached.
                if (string.IsNullOrEmpty(publicIP))
                {
                    // When SystemConfig.AppType is "-1" the address is fetched as a response
                    // string from a web endpoint. Every other app type uses the loopback address.
                    publicIP = "-1" == SystemConfig.AppType ? ClientUtils.GetResponseString("http://www.vendor.example/ip/client.html") : "127.0.0.1";
                }

                return publicIP;
            }
        }

        /// <summary>
        /// 系统是否有新的版本
        /// </summary>
        public static bool? HasNewVersion { get; set; }

        /// <summary>
        /// 系统布局信息
        /// </summary>
        public static SystemLayout SysLayout { get; set; }

        private static CAutoLoginLogout autoLoginLogout = null;

        /// <summary>
        /// 自动登录登出
        /// </summary>
        public static CAutoLoginLogout AutoLoginLogout
        {
            // Built from the trade account file path on first access. Later reads return the same
            // instance even if SystemConfig.AllTradeAccFile changes.
            get { return autoLoginLogout ?? (autoLoginLogout = new CAutoLoginLogout(SystemConfig.AllTradeAccFile)); }
        }

        /// <summary>
        /// 全局信息展示配置
        /// </summary>
        public static MsgSettingModel GlMsgSettings
        {
            // Lazily creates a default MsgSettingModel, so the getter does not return null after a
            // null assignment.
            get { return glMsgSettings ?? (glMsgSettings = new MsgSettingModel()); }
            set { glMsgSettings = value; }
        }


        /// <summary>
        /// These two templates only fix category and exchange. Their code stays empty in this
        /// class, so GetDefaultCodeID always falls through to the contract scan for futures.
        /// </summary>
        private static NativeCodeID defaultCodeID = new NativeCodeID() { category = NativeCategory.CategoryFutures, exch = NativeExchange.CFFE };
        private static NativeCodeID defaultCodeID1 = new NativeCodeID() { category = NativeCategory.CategoryFutures, exch = NativeExchange.CFFE };
        
        /// <summary>
        /// Picks a default contract. For stocks it takes the first stock contract on the SSE
        /// template exchange. For futures with isIndex it takes the first contract whose property
        /// IsTB888, otherwise the first that is neither IsTB000 nor IsTB888. The order returned by
        /// GetAllCodeID decides which contract wins.
        /// </summary>
        public static NativeCodeID GetDefaultCodeID(bool isStock = false, bool isIndex = true)
        {
            var retCode = default(NativeCodeID);
            if (isStock)
                retCode = new NativeCodeID() { category = NativeCategory.CategoryStocks, exch = NativeExchange.SSE };
            else
                retCode = isIndex ? defaultCodeID : defaultCodeID1;

            // The scan runs only while the chosen template has no code. It walks every contract
            // known to the data center.
            if (string.IsNullOrEmpty(retCode.code))
            {
                var lst = DataManager.Instance.DataCenter.ContractPropertyData.GetAllCodeID();

                foreach (var codeid in lst)
                {
                    // Contracts on any other exchange than the template's are skipped before any
                    // property lookup.
                    if (codeid.exch != retCode.exch)
                        continue;

                    if (isStock)
                    {
                        if (!codeid.IsStockContract()) continue;
                        // For stocks the result is rebuilt from the contract's numeric id rather
                        // than copying the scanned code ID.
                        retCode = CodeIDExtensions.GetCodeID(codeid.id);
                        break;
                    }
                    else
                    {
                        var contractproperty = codeid.GetContractPropertyEntity();

                        // Example: with isIndex false, a contract flagged IsTB888 is rejected and
                        // the scan moves on to the next contract on the same exchange.
                        if ((isIndex && contractproperty.IsTB888) || (!isIndex && !contractproperty.IsTB000 && !contractproperty.IsTB888))
                        {
                            retCode = contractproperty.CodeID;
                            break;
                        }
                    }
                }
            }

            // If nothing matched, the template itself comes back with its category and exchange
            // set and an empty code.
            return retCode;
        }
        
        /// <summary>
        /// 当前的工作区页面code,1-系统,2-工作区1,3-工作区2,.....
        /// </summary>
        public static event EventHandler CurrentPageCodeChanged;

        /// <summary>
        /// 切换工作区
        /// </summary>
        public static void OnCurrentPageCodeChanged()
        {
            // Handlers are invoked with a null sender and null arguments, so they must read
            // CurrentPageCode themselves rather than use the event parameters.
            if (CurrentPageCodeChanged != null)
            {
                CurrentPageCodeChanged(null, null);
            }
        }

        /// <summary>
        /// 加载登录前相关的系统设置
        /// </summary>
        public static void LoadInitSysSettings()
        {
            // Runs before login and only loads facade settings. Any failure is logged and shown to
            // the user with the full exception text instead of being rethrown.
            try
            {
                CyvaNix.Log.Logger.Info("LoadInitSysSettings Start");

                // GlSysSettings starts non-null from its initializer. This check matters only if
                // something inside the class has set it to null.
                if (GlSysSettings == null)
                {
                    GlSysSettings = new SysSettings();
                }

                LoadFacadeSettings();

                CyvaNix.Log.Logger.Info("LoadInitSysSettings End");
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("SysGlobals.LoadInitSysSettings 发生异常.", ex);
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_NONE, ENotifyMsgLevel.Error, "系统配置加载异常:\r\n{0}！".FormatStr(ex));
            }
        }

        /// <summary>
        /// 加载、初始化全局设置
        /// </summary>
        public static void LoadAndInitGeneralSettings()
        {
            try
            {
                CyvaNix.Log.Logger.Info("LoadAndInitGeneralSettings Start");

                // General settings must be loaded first, because the next lines read
                // RefreshDataInterval from them.
                LoadGeneralSettings();
                DataManager.Instance.SettingDirPath = SystemConfig.SettingDirPath;
                // The refresh interval from general settings becomes the data center's
                // WindowIdleTime.
                DataManager.Instance.DataCenter.WindowIdleTime = GlSysSettings.SysBaseSettings.SysGeneralSettins.RefreshDataInterval;

                CyvaNix.Log.Logger.Info("LoadAndInitGeneralSettings End");
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("SysGlobals.LoadAndInitGeneralSettings 发生异常.", ex);
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_NONE, ENotifyMsgLevel.Error, "系统配置加载异常:\r\n{0}！".FormatStr(ex));
            }
        }

        /// <summary>
        /// 加载系统各类配置
        /// </summary>
        public static void LoadSysSettings()
        {
            // Has no try/catch, so a failure in any loader propagates to the caller and stops the
            // remaining loads.
            CyvaNix.Log.Logger.Info("LoadSysSettings Start");

            //启动时要保证声音配置存在，相当于[系统设置]根节点第一次点击
            LoadSysSoundSettings();

            CyvaNix.Log.Logger.Info("LoadSysQuoteSettings...");
            // Quote settings are loaded before trade settings. Neither depends on the other in
            // this class.
            LoadSysQuoteSettings();

            CyvaNix.Log.Logger.Info("LoadSysTradeSettings...");
            LoadSysTradeSettings();

            // Must follow LoadSysTradeSettings, because it copies TradeUnitCodeType out of the
            // freshly loaded trade settings into GoodsPropertyService.
            GoodsPropertyService.Instance.TradeUnitCodeType = SysGlobals.GlSysSettings.SysTradeSettings.TradeUnitCodeType;

            CyvaNix.Log.Logger.Info("LoadSysSettings End");
        }

        /// <summary>
        /// Rebuilt from scratch by DefaultInit. It holds the three big categories whose exchanges
        /// get default cost entries.
        /// </summary>
        public static List<NativeCategory> BigCategoryList { get; set; }
        /// <summary>
        /// Default trading cost entries produced by DefaultInit and consumed by
        /// CheckGoodsCategorySettings.
        /// </summary>
        public static List<CategoryTradeSetting> BasicsSettingsList { get; set; }

        /// <summary>
        /// Queries rates and margins, then builds the defaults. On a query error it shows a message
        /// box and returns, leaving BigCategoryList and BasicsSettingsList as they were, which is
        /// null if DefaultInit never ran.
        /// </summary>
        public static void BasicDataInit()
        {
            string strerror;
            List<NativeCommissionRate> lsRates;
            List<NativeMarginRate> lsMargins;
           
            strerror = GetRatesAndMargins(out lsRates,out lsMargins);   
            if (!string.IsNullOrEmpty(strerror))
            {              
                MessageBox.Show(strerror, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }    
            DefaultInit(lsRates, lsMargins);
        }

      

        /// <summary>
        /// Returns an empty string on success or an error text on failure. On failure the out lists
        /// may already hold part of the data collected before the exception.
        /// </summary>
        public static string GetRatesAndMargins(out List<NativeCommissionRate> lsRates, out List<NativeMarginRate> lsMargins)
        {
            string strerror;
            strerror = string.Empty;
            lsRates = new List<NativeCommissionRate>();
            lsMargins = new List<NativeMarginRate>();
            try
            {               
                // Walks every value of the category enum. Categories not matched by either branch
                // below contribute nothing.
                foreach (NativeCategory category in Enum.GetValues(typeof(NativeCategory)))
                {
                    if (category == NativeCategory.CategoryFutures
                        || category == NativeCategory.CategoryFutures
                        || category == NativeCategory.CategoryOptions)
                    {
                        // Futures and options take product-level commission and margin rates.
                        lsRates.AddRange(DataManager.Instance.NativeCommon.getProductCommissionRates(category));
                        lsMargins.AddRange(DataManager.Instance.NativeCommon.getProductMarginRates(category));
                    }

                    if (category == NativeCategory.CategoryStocks
                      || category == NativeCategory.CategoryStocks)
                    {
                        // Stocks take classified rates instead of product-level ones.
                        lsRates.AddRange(DataManager.Instance.NativeCommon.getClassifiedCommissionRates(category));
                        lsMargins.AddRange(DataManager.Instance.NativeCommon.getClassifiedMarginRates(category));
                    }
                }               
                return strerror;
            }
            catch (Exception)
            {
                // The exception itself is discarded. Only this fixed message reaches
                // BasicDataInit.
                strerror = "配置查询失败";
                return strerror;
            }     
        }

        /// <summary>
        /// Fills the identity fields shared by every default entry. An exchange value of -1 gives
        /// an empty exchange name and an empty middle part in Key.
        /// </summary>
        private static void SetCategoryDefaultSetting(CategoryTradeSetting categoryDefault,
                                                                         NativeCategory item, NativeExchange defaultitem)
        {
            categoryDefault.Category = new NativeCategoryID() { BigCategory = item, ExchangeID = defaultitem, CategoryCode= "默认" };
            categoryDefault.BigCategory = item;
            categoryDefault.ExchangeID = defaultitem;
            // ConvertToDescription is skipped for -1, so that placeholder value never needs a
            // description.
            categoryDefault.ExchangeName = (int)defaultitem == -1 ? string.Empty : (defaultitem).ConvertToDescription();
            categoryDefault.BigCategoryDesc = item.ConvertToDescription();
            // Key joins the category description, the exchange description and the setting's own
            // CategoryCode. DefaultInit overwrites both Key and CategoryCode for sub-category
            // entries after this call.
            categoryDefault.Key = item.ConvertToDescription() + "." + ((int)defaultitem == -1 ? string.Empty : defaultitem.ConvertToDescription()) + "."+ categoryDefault.CategoryCode;
            // SortKey follows the Category object built above, not Key.
            categoryDefault.SortKey = categoryDefault.Category.GetKeyString();
            // Only stock entries get these fixed defaults: 100 for both margins and 10 for each
            // commission. Other categories keep the CategoryTradeSetting defaults.
            if (item == NativeCategory.CategoryStocks
             || item == NativeCategory.CategoryStocks)              
            {
                categoryDefault.DefaultTradeSetting.LongMargin = 100;
                categoryDefault.DefaultTradeSetting.ShortMargin = 100;
                categoryDefault.DefaultTradeSetting.CommissionOpen = 10;
                categoryDefault.DefaultTradeSetting.CommissionClose = 10;
                categoryDefault.DefaultTradeSetting.CommissionCloseToday = 10;
            }
        }

        /// <summary>
        /// Stock rates are identified by their numeric id turned into a string. All other rates use
        /// their code. This value becomes the rate entry's Category.CategoryCode.
        /// </summary>
        private static string getStocksCategoryCodeId(NativeCommissionRate rateitem)
        {
            return (rateitem.codeId.category == NativeCategory.CategoryStocks
                  || rateitem.codeId.category == NativeCategory.CategoryStocks) ? 
                                rateitem.codeId.id.ToString() : rateitem.codeId.code;
        }

        /// <summary>
        /// Builds BasicsSettingsList in two passes. First it adds default entries for every
        /// exchange and sub-category of the three big categories. Then it overlays the queried
        /// rates. The list is finally sorted by Key.
        /// </summary>
        public static void DefaultInit(List<NativeCommissionRate> lsRates,List<NativeMarginRate> lsMargins)
        {
            try
            {
                BigCategoryList = new List<NativeCategory>();               
                BasicsSettingsList = new List<CategoryTradeSetting>();
                BigCategoryList.Add(NativeCategory.CategoryFutures);
                BigCategoryList.Add(NativeCategory.CategoryStocks);
                BigCategoryList.Add(NativeCategory.CategoryOptions);
                // Scale factor for rate-model fees.
                const double commissionRatioScale = 10000;
                // Ratio-model values are scaled for display. A commission ratio of 0.00005 becomes
                // 0.5, and a margin ratio of 0.12 becomes 12.
                const double marginRatioScale = 100;

                foreach (var category in BigCategoryList)
                {
                    List<NativeExchange> lsexchange;
                    
                    lsexchange = new List<NativeExchange>();
                    // The service fills the passed list with the exchanges belonging to the big
                    // category.
                    GoodsPropertyService.Instance.GetExchangsByBigCategory(category, lsexchange);

                    foreach (NativeExchange exchange in lsexchange)
                    {
                        #region 子类别交易成本初始化设置
                        // Non-stock categories get one entry per exchange sub-category. Stocks get
                        // only the exchange-level entry added further down.
                        if (category != NativeCategory.CategoryStocks
                            && category != NativeCategory.CategoryStocks)
                        {
                            List<NativeCategoryID> lscategory;
                            
                            lscategory = new List<NativeCategoryID>();
                            GoodsPropertyService.Instance.GetExchangeCategorys(exchange, category,lscategory);

                            foreach (NativeCategoryID catid in lscategory)
                            {
                                CategoryTradeSetting categoryDefault;
                                
                                categoryDefault = new CategoryTradeSetting();
                                SetCategoryDefaultSetting(categoryDefault, category, exchange);
                                // The code and Key are replaced after SetCategoryDefaultSetting,
                                // so each sub-category entry's Key ends with its own code instead
                                // of the setting's default code.
                                categoryDefault.CategoryCode = catid.CategoryCode;
                                categoryDefault.Key = category.ConvertToDescription() + "." + ((int)exchange == -1 ? string.Empty : exchange.ConvertToDescription())+ "."+catid.CategoryCode;
                                // A new NativeCategoryID is copied from the service's item, so
                                // later changes to the entry do not touch the service's list.
                                categoryDefault.Category = new NativeCategoryID() { BigCategory = catid.BigCategory, ExchangeID = catid.ExchangeID, CategoryCode = catid.CategoryCode };
                                BasicsSettingsList.Add(categoryDefault);
                            }
                        }
                        #endregion

                        #region 交易所默认交易成本设置
                        // Every exchange of every big category also gets one exchange-level
                        // default entry, whose Category code is "默认".
                        CategoryTradeSetting exchangeDefault;

                        exchangeDefault = new CategoryTradeSetting();
                        SetCategoryDefaultSetting(exchangeDefault, category, exchange);
                        BasicsSettingsList.Add(exchangeDefault);
                        #endregion
                    }
                }

                HashSet<NativeExchange> hsexchange;
                           
                // The set ends up holding every declared NativeExchange value. The exchange check
                // below only drops rates whose exch is outside the enum.
                hsexchange = new HashSet<NativeExchange>();
                foreach (NativeExchange exchange in Enum.GetValues(typeof(NativeExchange)))
                {
                    if (!hsexchange.Contains(exchange))
                        hsexchange.Add(exchange);
                }
               
                #region 初始化期货费率
                // Each rate becomes a full CategoryTradeSetting. Stock rates are appended, while
                // other rates replace the default entries with an equal category.
                foreach (NativeCommissionRate commissionRate in lsRates)
                {
                    CategoryTradeSetting CategoryRate;
                   
                    if (hsexchange.Contains(commissionRate.codeId.exch))
                    {
                        // Ratio-model commissions are flagged as percentage fees, and all others
                        // as fixed amounts. In the ratio branch the scaled value is also written
                        // back into the rate's detail, so the caller's lists come back changed.
                        // Rounding uses two decimals away from zero, so 0.125 becomes 0.13.
                        CategoryRate = new CategoryTradeSetting()
                        {
                            Category =
                                new NativeCategoryID()
                                {
                                    BigCategory = commissionRate.codeId.category,
                                    ExchangeID = commissionRate.codeId.exch,
                                    CategoryCode = getStocksCategoryCodeId(commissionRate),
                                },
                            DefaultTradeSetting = new GoodsTradeSetting()
                            {
                                CommissionFlag = commissionRate.detail.modelType == FeeModelType.Ratio
                                ? ETradeSimulatorCommissionFlag.PercentOfTotalAccount
                                : ETradeSimulatorCommissionFlag.AccountByNum,

                                CommissionOpen = Math.Round((commissionRate.detail.modelType != FeeModelType.Ratio ?
                                    commissionRate.detail.open :
                                    (commissionRate.detail.open = commissionRate.detail.open * commissionRatioScale)), 2, MidpointRounding.AwayFromZero),
                                CommissionClose = Math.Round((commissionRate.detail.modelType != FeeModelType.Ratio ?
                                    commissionRate.detail.close :
                                     (commissionRate.detail.close = commissionRate.detail.close * commissionRatioScale)), 2, MidpointRounding.AwayFromZero),
                                CommissionCloseToday = Math.Round((commissionRate.detail.modelType != FeeModelType.Ratio ?
                                    commissionRate.detail.closeToday :
                                    (commissionRate.detail.closeToday = commissionRate.detail.closeToday * commissionRatioScale)), 2, MidpointRounding.AwayFromZero)
                            },
                            BigCategory = commissionRate.codeId.category,
                            ExchangeID = commissionRate.codeId.exch,
                            ExchangeName = (int)commissionRate.codeId.exch == -1 ? string.Empty : commissionRate.codeId.exch.ConvertToDescription(),
                            BigCategoryDesc = commissionRate.codeId.category.ConvertToDescription(),
                            CategoryCode = commissionRate.codeId.code,
                        };
                        // Key uses Category.CategoryCode, which for stocks is the numeric id,
                        // while the CategoryCode property holds codeId.code.
                        CategoryRate.SortKey = CategoryRate.Category.GetKeyString();
                        CategoryRate.Key = CategoryRate.Category.BigCategory.ConvertToDescription() + "." + ((int)CategoryRate.Category.ExchangeID == -1 ? string.Empty : CategoryRate.Category.ExchangeID.ConvertToDescription()) + "." + CategoryRate.Category.CategoryCode;

                        // Matches the margin on exchange, big category and codeId.code, and only
                        // the first match is used. Without a match the margins stay at the
                        // GoodsTradeSetting defaults.
                        NativeMarginRate marginrate = lsMargins.FirstOrDefault(c => c.codeId.exch == CategoryRate.ExchangeID && c.codeId.category == CategoryRate.BigCategory && string.Compare(CategoryRate.CategoryCode, c.codeId.code) == 0);
                        if (null != marginrate)
                        {
                            // Margin values follow the same rule as commissions. Ratio values are
                            // multiplied by 100, written back into the margin detail and rounded
                            // to two decimals.
                            CategoryRate.DefaultTradeSetting.MarginFlag = marginrate.detail.modelType == FeeModelType.Ratio ?
                                                                      ETradeSimulatorMarginFlag.PercentOfTotalAccount :
                                                                       ETradeSimulatorMarginFlag.AccountByNum;
                            CategoryRate.DefaultTradeSetting.LongMargin = Math.Round((marginrate.detail.modelType != FeeModelType.Ratio ?
                                marginrate.detail.longMargin :
                                (marginrate.detail.longMargin = marginrate.detail.longMargin * marginRatioScale)), 2, MidpointRounding.AwayFromZero);
                            CategoryRate.DefaultTradeSetting.ShortMargin = Math.Round((marginrate.detail.modelType != FeeModelType.Ratio ?
                                marginrate.detail.shortMargin :
                                (marginrate.detail.shortMargin = marginrate.detail.shortMargin * marginRatioScale)), 2, MidpointRounding.AwayFromZero);
                        }

                        // Stock entries always end with both margins set to 100, overriding any
                        // matched margin, and are added as new entries.
                        if (commissionRate.codeId.category == NativeCategory.CategoryStocks
                            || commissionRate.codeId.category == NativeCategory.CategoryStocks)
                        {
                            CategoryRate.DefaultTradeSetting.LongMargin = 100;
                            CategoryRate.DefaultTradeSetting.ShortMargin = 100;
                            BasicsSettingsList.Add(CategoryRate);
                        }
                        else //合并
                        {
                            // Walks backwards so removing an item does not skip the next one. The
                            // appended rate sits beyond the current index and is not revisited. A
                            // rate with no equal default entry is dropped, and one matching
                            // several entries is added once per match.
                            for (int it = BasicsSettingsList.Count - 1; it >= 0; it--)
                            {
                                if (NativeCategoryIDEquals(CategoryRate.Category,BasicsSettingsList[it].Category))
                                {
                                    BasicsSettingsList.Remove(BasicsSettingsList[it]);
                                    BasicsSettingsList.Add(CategoryRate);                                   
                                }
                            }
                        }
                    }                  
                }
                #endregion

                //排序
                BasicsSettingsList.Sort((a, b) => a.Key.CompareTo(b.Key));
            }
            catch (Exception)
            {
                // The exception is not logged, and BigCategoryList and BasicsSettingsList keep
                // whatever was built before the failure.
                CyvaNix.Log.Logger.Error("品种交易成本设置初始化失败");
            }
        }

        /// <summary>
        /// Set by CheckGoodsCategorySettings to the merged list, which also becomes the saved
        /// category settings.
        /// </summary>
        public static List<CategoryTradeSetting> MergeSettingsList { get; set; }
        /// <summary>
        /// Copy of the saved category settings taken at the start of a merge.
        /// </summary>
        public static List<CategoryTradeSetting> m_srcList { get; set; }

        /// <summary>
        /// 是否相等
        /// </summary>
        /// <returns></returns>
        private static bool NativeCategoryIDEquals(NativeCategoryID obj1, NativeCategoryID obj2)
        {
            // Two category IDs are equal only when big category, code, name and exchange all
            // match. Neither argument is checked for null.
            return obj1.BigCategory == obj2.BigCategory &&
                        obj1.CategoryCode == obj2.CategoryCode &&
                        obj1.CategoryName ==obj2.CategoryName &&
                        obj1.ExchangeID == obj2.ExchangeID;            
        }

        /// <summary>
        /// Must run after DefaultInit and LoadSysTradeSettings. An empty Version means no saved
        /// settings were read, so they are replaced by the defaults. Otherwise the saved entries
        /// are kept and defaults are added only for categories not already present. Both paths save
        /// the trade settings.
        /// </summary>
        public static void CheckGoodsCategorySettings()
        {           
            try
            {
                if (string.IsNullOrEmpty(GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.Version))//未读取到保存的配置文件
                {
                    ClientMessage.ShowMessage(@"提示", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Warning, @"品种交易成本设置更新，即将恢复默认配置。");
                    // The existing list is cleared and refilled in place, and the version is
                    // stamped so the next start takes the merge path.
                    GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.CategoryTradeSettings.Clear();
                    GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.CategoryTradeSettings.AddRange(BasicsSettingsList);
                    GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.Version = CategoryTradeSysSetting.UsedVersion.ToString();
                    SaveSysTradeSettings();
                }
                else    //保留原始合约交易设置
                {
                    var srcList = GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.CategoryTradeSettings;
                    MergeSettingsList = new List<CategoryTradeSetting>();
                    // The saved entries are copied first, so on any category clash the user's
                    // saved entry wins over the default.
                    m_srcList = new List<CategoryTradeSetting>(srcList);
                    m_srcList.ForEach(it => { MergeSettingsList.Add(it); });                    
                    var tempList = new List<CategoryTradeSetting>();
                    foreach (var temp in BasicsSettingsList)
                    {
                        tempList.Add(temp);
                    }
                    foreach (var item in tempList)
                    {
                        // A default is added only when no merged entry has an equal category.
                        // Defaults with a null Category are skipped.
                        if (item.Category != null && MergeSettingsList.FindIndex(x => (NativeCategoryIDEquals(item.Category, x.Category))) < 0)
                        {                       
                            MergeSettingsList.Add(item);                           
                        }
                    }
                    // Sorting by Key uses culture-sensitive string comparison, the same order
                    // DefaultInit produces.
                    MergeSettingsList.Sort((a, b) => a.Key.CompareTo(b.Key));
                    GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.CategoryTradeSettings = MergeSettingsList;
                    SaveSysTradeSettings();
                }                              
            }
            catch(Exception ex)
            {
                // Failures are only logged. The saved category settings stay as they were if the
                // error came before the assignment.
                CyvaNix.Log.Logger.Error("加载商品交易成本设置失败：" + ex.ToString());
            }
        }
          
        /// <summary>
        /// 保存期货基准价配置
        /// </summary>
        /// <param name="benchmarkPriceList"></param>
        public static void SaveFutureBenchmarkPriceSettings(List<CodeTypeBenchmarkPrice> benchmarkPriceList)
        {
            // The file is written before the dictionary is rebuilt. Duplicate exchange and
            // code-type keys make ToDictionary throw after the file already holds the new list.
            Serializer.XmlSerializerToFile(benchmarkPriceList, SystemConfig.SysCodeTypeBenchmarkPriceFile, Encoding.Unicode);
            // Keys are normalized from exchange and code type, matching the non-stock lookup in
            // GetSettingBenchmarkPrice.
            glCodeTypeBenchmarkPriceDic = benchmarkPriceList.ToDictionary(it => CommonHelper.NormalizeCode(it.Exch, it.CodeType));
        }
        /// <summary>
        /// 保存股票基准价配置
        /// </summary>
        /// <param name="benchmarkPriceList"></param>
        public static void SaveStockBenchmarkPriceSettings(List<CodeTypeBenchmarkPrice> benchmarkPriceList)
        {
            Serializer.XmlSerializerToFile(benchmarkPriceList, SystemConfig.SysStockBenchmarkPriceFile, Encoding.Unicode);
            // Stock entries are keyed by exchange and individual code rather than by code type.
            glStockBenchmarkPriceDic = benchmarkPriceList.ToDictionary(it => CommonHelper.NormalizeCode(it.Exch, it.Code));
        }
        /// <summary>
        /// 加载期货基准价配置
        /// </summary>
        public static void LoadSysBenchmarkPriceSettings()
        {
            var benchmarkPriceList = Serializer.XmlDeserializerFromFile<List<CodeTypeBenchmarkPrice>>(SystemConfig.SysCodeTypeBenchmarkPriceFile);
            // A missing or unreadable file gives an empty dictionary rather than null, so lookups
            // then return 0.
            glCodeTypeBenchmarkPriceDic = benchmarkPriceList != null ? benchmarkPriceList.ToDictionary(it => CommonHelper.NormalizeCode(it.Exch, it.CodeType)) : new Dictionary<string, CodeTypeBenchmarkPrice>();
        }
        /// <summary>
        /// 加载股票基准价配置
        /// </summary>
        public static void LoadStockBenchmarkPriceSettings()
        {
            var benchmarkPriceList = Serializer.XmlDeserializerFromFile<List<CodeTypeBenchmarkPrice>>(SystemConfig.SysStockBenchmarkPriceFile);
            // Same fallback as the futures loader, for the stock benchmark file.
            glStockBenchmarkPriceDic = benchmarkPriceList != null ? benchmarkPriceList.ToDictionary(it => CommonHelper.NormalizeCode(it.Exch, it.Code)) : new Dictionary<string, CodeTypeBenchmarkPrice>();
        }
        /// <summary>
        /// 获取基准价配置
        /// </summary>
        /// <param name="contractProperty"></param>
        /// <returns></returns>
        public static double GetSettingBenchmarkPrice(ContractPropertyEntity contractProperty)
        {
            // Returns 0 for a null contract or when no benchmark is configured. Stocks look up by
            // exchange and code, and everything else by exchange and category. Each dictionary is
            // loaded from its file on first use.
            double retVal = 0;
            if (contractProperty == null) return retVal;
            string key;
            if (contractProperty.CodeID.IsStockContract())
            {
                // The exchange name is converted to the enum before normalizing, so the key is
                // built the same way the Save methods build theirs.
                key = CommonHelper.NormalizeCode(CNativeEnumConvert.NameToNativeExchange(contractProperty.Exch), contractProperty.Code);
                if (glStockBenchmarkPriceDic == null) LoadStockBenchmarkPriceSettings();
                if (glStockBenchmarkPriceDic.ContainsKey(key))
                    retVal = glStockBenchmarkPriceDic[key].BenchmarkPrice;
            }
            else
            {
                key = CommonHelper.NormalizeCode(CNativeEnumConvert.NameToNativeExchange(contractProperty.Exch), contractProperty.Category);
                if (glCodeTypeBenchmarkPriceDic == null) LoadSysBenchmarkPriceSettings();
                if (glCodeTypeBenchmarkPriceDic.ContainsKey(key))
                    retVal = glCodeTypeBenchmarkPriceDic[key].BenchmarkPrice;
            }
            return retVal;
        }


        #region 外观设置
        /// <summary>
        /// When the file loads, the theme is always reset to Default, so a saved theme does not
        /// survive a restart. A missing file gives a fresh FacadeSettings.
        /// </summary>
        public static void LoadFacadeSettings()
        {
            GlSysSettings.SysFacadeSettings = Serializer.XmlDeserializerFromFile<FacadeSettings>(SystemConfig.SysFacadeSettingsFile);
            if (GlSysSettings.SysFacadeSettings == null)
            {
                GlSysSettings.SysFacadeSettings = new FacadeSettings();
            }
            else
            {
                GlSysSettings.SysFacadeSettings.SysThemeType = ThemeType.Default;
            }
        }

        public static void SaveFacadeSettings(FacadeSettings facadeSettings)
        {
            // A null argument is ignored, and neither memory nor the file changes.
            if (facadeSettings == null)
            {
                return;
            }

            // Memory is updated before the write, so a failed write still leaves the new settings
            // in use for this session.
            GlSysSettings.SysFacadeSettings = facadeSettings;
            Serializer.XmlSerializerToFile(facadeSettings, SystemConfig.SysFacadeSettingsFile, Encoding.Unicode);
        }
        #endregion


        #region 系统基础设置
        /// <summary>
        /// 加载系统通用设置
        /// </summary>
        public static void LoadGeneralSettings()
        {
            // A null read, for example a missing file, falls back to default GeneralSettings
            // below.
            GlSysSettings.SysBaseSettings.SysGeneralSettins = Serializer.XmlDeserializerFromFile<GeneralSettings>(SystemConfig.SysGeneralSettinsFile);
            if (GlSysSettings.SysBaseSettings.SysGeneralSettins == null)
            {
                GlSysSettings.SysBaseSettings.SysGeneralSettins = new GeneralSettings();
            }
        }

        public static void SaveSysGeneralSettings(GeneralSettings generalSettings)
        {
            // Ignores null, then replaces the in-memory settings and writes them via the
            // parameterless overload.
            if (generalSettings == null) return;
            GlSysSettings.SysBaseSettings.SysGeneralSettins = generalSettings;

            SaveSysGeneralSettings();
        }
        public static void SaveSysGeneralSettings()
        {
            // Writes whatever GeneralSettings object is currently held. It does nothing when none
            // has been loaded.
            if (GlSysSettings.SysBaseSettings.SysGeneralSettins == null) return;
            Serializer.XmlSerializerToFile(GlSysSettings.SysBaseSettings.SysGeneralSettins, SystemConfig.SysGeneralSettinsFile, Encoding.Unicode);
        }
        #endregion

        #region 系统参数

        #region 声音配置
        /// <summary>
        /// 加载声音配置
        /// </summary>
        public static void LoadSysSoundSettings()
        {
            // Loads saved sounds and brings them up to the default sound list before handing them
            // to SoundHelper.
            GlSysSettings.SysBaseSettings.SysSoundSettings = Serializer.XmlDeserializerFromFile<SoundSettings>(SystemConfig.SysSoundSettingsFile);
            if (GlSysSettings.SysBaseSettings.SysSoundSettings == null)
            {
                GlSysSettings.SysBaseSettings.SysSoundSettings = new SoundSettings();
            }

            var needSoundList = GlSysSettings.SysBaseSettings.SysSoundSettings.SoundList;
            // A rebuild happens only when fewer sounds are saved than defaults exist. For example,
            // 3 saved out of 5 defaults gives 5 items, 3 of them with custom values. Saved sounds
            // whose SoundID has no default are dropped, and lists at least as long as the defaults
            // are kept as saved.
            if (needSoundList.Count < SoundHelper.DefSoundList.Count)
            {
                var newSoundList = new List<SoundItem>(SoundHelper.DefSoundList.Count);
                foreach (var defSnd in SoundHelper.DefSoundList)
                {
                    // Each default is cloned, so applying custom values never changes
                    // SoundHelper's default list.
                    var newSnd = defSnd.Clone() as SoundItem;
                    var matchSnd = needSoundList.Find(c => string.Compare(c.SoundID, defSnd.SoundID) == 0);
                    if (matchSnd != null)
                    {
                        newSnd.UpdateCustom(matchSnd);
                    }

                    newSoundList.Add(newSnd);
                }

                // Cleared and refilled in place, so the list held by SysSoundSettings is the one
                // updated.
                needSoundList.Clear();
                needSoundList.AddRange(newSoundList);
            }

            // SoundHelper always receives the final list, whether or not it was rebuilt.
            SoundHelper.SetSoundList(needSoundList);
        }
        /// <summary>
        /// 保存声音配置
        /// </summary>
        /// <param name="soundSettings"></param>
        public static void SaveSysSoundSettings(SoundSettings soundSettings)
        {
            // Ignores null. Otherwise it replaces the in-memory sound settings and writes them,
            // without passing them to SoundHelper.
            if (soundSettings == null) return;
            GlSysSettings.SysBaseSettings.SysSoundSettings = soundSettings;

            Serializer.XmlSerializerToFile(soundSettings, SystemConfig.SysSoundSettingsFile, Encoding.Unicode);
        }
        #endregion

        #endregion

        #region 交易设置
        /// <summary>
        /// 加载系统交易设置
        /// </summary>
        public static void LoadSysTradeSettings()
        {
            // The upgrade check runs only when a saved file was read. A missing file simply gives
            // fresh TradeSettings.
            GlSysSettings.SysTradeSettings = Serializer.XmlDeserializerFromFile<TradeSettings>(SystemConfig.SysTradeSettingsFile);
            if (GlSysSettings.SysTradeSettings == null)
            {
                GlSysSettings.SysTradeSettings = new TradeSettings();
            }
            else
            {
                UpgradeDefaultSetting();
            }

            #region Functions

            // Replaces the K-line display setting with a new GoodsLineSetting when the installed
            // version is older than the version in the check and the saved K-line type is not
            // Hollow.
            void UpgradeDefaultSetting()
            {
                //1.3.0.5 以下版本需要升级缺省值
                var installedVersion = NormalCommon.GetInstalledVersion();
                if (Version.TryParse(installedVersion, out var installed) ? installed < new Version(1, 3, 0, 5) : string.Compare(installedVersion, "1.3.0.5") < 0)
                {
                    if (GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.GoodsLineSetting.KLineType != EKLineType.Hollow)
                    {
                        GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.GoodsLineSetting = new GoodsLineSetting();
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Serializes concurrent SaveSysTradeSettings calls so two threads never write the trade
        /// settings file at once.
        /// </summary>
        static object m_tradeSettingSaveLocker = new object();
        /// <summary>
        /// 保存系统交易设置
        /// </summary>
        /// <param name="tradeSettings"></param>
        public static void SaveSysTradeSettings(TradeSettings tradeSettings)
        {
            // Ignores null, then replaces the in-memory trade settings before writing them under
            // the lock.
            if (tradeSettings == null) return;
            GlSysSettings.SysTradeSettings = tradeSettings;

            SaveSysTradeSettings();
        }

        public static void SaveSysTradeSettings()
        {
            if (GlSysSettings.SysTradeSettings == null) return;

            // Write errors are logged and swallowed, so callers cannot tell whether the save
            // succeeded.
            lock (m_tradeSettingSaveLocker)
            {
                try
                {
                    Serializer.XmlSerializerToFile(GlSysSettings.SysTradeSettings, SystemConfig.SysTradeSettingsFile, Encoding.Unicode);
                }
                catch (Exception ex)
                {
                    CyvaNix.Log.Logger.Error("保存 系统设置->交易设置 出错", ex);
                }
            }
        }
        #endregion

        #region 报价设置
        /// <summary>
        /// 加载系统报价设置
        /// </summary>
        public static void LoadSysQuoteSettings()
        {
            // A null read falls back to default QuoteSettings.
            GlSysSettings.SysQuoteSettings = Serializer.XmlDeserializerFromFile<QuoteSettings>(SystemConfig.SysQuoteSettingsFile);
            if (GlSysSettings.SysQuoteSettings == null)
            {
                GlSysSettings.SysQuoteSettings = new QuoteSettings();
            }
        }
        /// <summary>
        /// 保存系统报价设置
        /// </summary>
        /// <param name="quoteSettings"></param>
        public static void SaveSysQuoteSettings(QuoteSettings quoteSettings)
        {
            // Ignores null. Otherwise it replaces the in-memory quote settings and writes them.
            if (quoteSettings == null) return;
            GlSysSettings.SysQuoteSettings = quoteSettings;

            SaveSysQuoteSettings();
        }


        public static void SaveSysQuoteSettings()
        {
            // Writes the currently held quote settings, and does nothing when none are loaded.
            if (GlSysSettings.SysQuoteSettings == null) return;
            Serializer.XmlSerializerToFile(GlSysSettings.SysQuoteSettings, SystemConfig.SysQuoteSettingsFile, Encoding.Unicode);
        }
        #endregion

        #region 交易设置
        /// <summary>
        /// 是否显示交易下单弹窗提示
        /// </summary>
        /// <param name="isShowOrderDialog"></param>
        public static void SetIsShowOrderDialogSetting(bool isShowOrderDialog)
        {
            // Returns early when the value is unchanged, so the trade settings file is rewritten
            // only on an actual change. The same pattern is used by the three setters below.
            if (GlSysSettings.SysTradeSettings.IsShowOrderPromptBox == isShowOrderDialog) { return; }

            GlSysSettings.SysTradeSettings.IsShowOrderPromptBox = isShowOrderDialog;
            SaveSysTradeSettings();
        }
        /// <summary>
        /// 是否检测超平仓
        /// </summary>
        /// <param name="isCheckOverClose"></param>
        public static void SetIsCheckOverCloseSetting(bool isCheckOverClose)
        {
            if (GlSysSettings.SysTradeSettings.IsCheckOverClose == isCheckOverClose) { return; }

            GlSysSettings.SysTradeSettings.IsCheckOverClose = isCheckOverClose;
            SaveSysTradeSettings();
        }
        /// <summary>
        /// 是否打开交易组件跳转下单面板
        /// </summary>
        /// <param name="isJump2Order"></param>
        public static void SetIsJump2OrderSetting(bool isJump2Order)
        {
            if (GlSysSettings.SysTradeSettings.IsJump2Order == isJump2Order) { return; }

            GlSysSettings.SysTradeSettings.IsJump2Order = isJump2Order;
            SaveSysTradeSettings();
        }

        /// <summary>
        /// 默认账户不加载下单历史, 默认为不加载下单历史
        /// </summary>
        public static void SetIsIgnoreHistorySetting(bool isIgnoreHistory)
        {
            if (GlSysSettings.SysTradeSettings.IsIgnoreHistory == isIgnoreHistory) { return; }

            GlSysSettings.SysTradeSettings.IsIgnoreHistory = isIgnoreHistory;
            SaveSysTradeSettings();
        }

        #endregion

        /// <summary>
        /// 保存最后关闭的工作区的索引值
        /// </summary>
        /// <param name="pageTitle"></param>
        public static void SaveLastPageIndex(string pageTitle, List<string> lastPagesTitle)
        {
            // Titles are resolved through the signed workspace cache. The last workspace becomes
            // null when its title is unknown, and unknown titles in the list are skipped. The
            // general settings file is rewritten every time.
            SignedWorkSpaceSetting ws = SignedWorkspaceCacheManager.Instance.Get(pageTitle);
            if (ws != null)
            {
                GlSysSettings.SysBaseSettings.SysGeneralSettins.LastWorkSpace = new WorkspaceKey() { Group = ws.GroupName, Name = ws.Name, IsSystem = ws.IsSystem };
            }
            else
            {
                GlSysSettings.SysBaseSettings.SysGeneralSettins.LastWorkSpace = null;
            }

            // The previous list is cleared in place before refilling, in the order of the titles
            // passed in.
            GlSysSettings.SysBaseSettings.SysGeneralSettins.LastWorkSpaceList.Clear();
            foreach (var titile in lastPagesTitle)
            {
                ws = SignedWorkspaceCacheManager.Instance.Get(titile);
                if (ws != null)
                {
                    GlSysSettings.SysBaseSettings.SysGeneralSettins.LastWorkSpaceList.Add(new WorkspaceKey() { Group = ws.GroupName, Name = ws.Name, IsSystem = ws.IsSystem });
                }
            }
            SaveSysGeneralSettings();
        }

        /// <summary>
        /// 获取统计字段的项目列表
        /// </summary>
        public static List<ItemEntity> GetStatisticsFields()
        {
            // Builds one item per DescriptionAttribute on the public fields of KLineStatistics.
            // Fields without the attribute contribute nothing, and reflection does not guarantee
            // field order.
            List<ItemEntity> itemList = new List<ItemEntity>();
            foreach (var field in typeof(KLineStatistics).GetFields())
            {
                var attrs = field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attrs != null)
                {
                    foreach (DescriptionAttribute attr in attrs)
                    {
                        itemList.Add(new ItemEntity() { Text = attr.Description });
                    }
                }
            }

            var strFields = GlSysSettings.SysQuoteSettings.KLineStatisticsFields;
            // An empty saved setting means every field is checked.
            if (string.IsNullOrEmpty(strFields))
            {
                foreach (var field in itemList)
                {
                    field.IsChecked = true;
                }
            }
            else
            {
                // Empty pieces are dropped, and a field is checked only on an exact text match.
                // For example, "A|B|" checks A and B and leaves the rest unchecked.
                string[] arrAttr = strFields.Split(new string[] { SPLIT_STRING }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var field in itemList)
                {
                    field.IsChecked = arrAttr.Any(item => item == field.Text);
                }
            }
            return itemList;
        }

        /// <summary>
        /// 获取默认K线统计字段
        /// </summary>
        public static string GetDefaultStatisticsFields()
        {
            // Joins every field text with a trailing separator, such as "A|B|", regardless of
            // checked state. The result splits back cleanly in GetStatisticsFields.
            string defaultStatisticsFields = "";
            var itemList = GetStatisticsFields();
            foreach (var field in itemList)
            {
                defaultStatisticsFields = defaultStatisticsFields + field.Text + SPLIT_STRING;
            }
            return defaultStatisticsFields;
        }

        /// <summary>
        /// 只能用于嵌套到工作区中，并且只能生产一个实例的控件
        /// 判断控件的实例 是否已经加载过
        /// <para>如果已经加载过则返回true, 则Load过控件Load事件，应直接return</para>
        /// <para>否则返回false, 未Load过控件Load事件，继续执行Load过控件方法</para>
        /// </summary>
        /// <param name="controlObj">控件对象</param>
        /// <returns>是否已经加载过</returns>
        public static bool GetControlLoadedFlag(object controlObj)
        {
            // A null control returns false and is not recorded.
            if (controlObj == null)
            {
                return false;
            }

            // Entries are keyed by hash code, not identity, so two controls with equal hash codes
            // share one entry.
            int hashcode = controlObj.GetHashCode();
            if (controlIsLoaded.ContainsKey(hashcode))
            {
                // Later loads return true and bump the count. The first load records 1 and returns
                // false.
                controlIsLoaded[hashcode] = controlIsLoaded[hashcode] + 1;
                return true;
            }
            else
            {
                controlIsLoaded.Add(hashcode, 1);
                return false;
            }
        }

        /// <summary>
        /// 删除控件加载次数记录
        /// </summary>
        /// <param name="controlObj"></param>
        public static void ResetControlLoadedFlag(object controlObj)
        {
            // Unlike GetControlLoadedFlag, a null argument is not checked here. Removing an
            // unknown control does nothing.
            int hashcode = controlObj.GetHashCode();
            if (controlIsLoaded.ContainsKey(hashcode))
            {
                controlIsLoaded.Remove(hashcode);
            }
        }

        /// <summary>
        /// 快捷键管理
        /// </summary>
        public static ShortcutKey ShortcutKey { get; private set; }

        /// <summary>
        /// 初始化快捷键
        /// </summary>
        public static void InitShortcutKey(Form mainForm)
        {
            // Only the first call creates the manager. InitHotKeys runs on the thread pool, so
            // hotkeys may not be registered yet when this returns.
            if (ShortcutKey == null)
            {
                ShortcutKey = new ShortcutKey(mainForm);
                Task.Run(() =>
                {
                    ShortcutKey.InitHotKeys();
                });
            }
        }

        public static KeyboardHook KeyHook
        {
            get
            {
                // The hook is created and installed once, on first read of KeyHook.
                if (keyHook == null)
                {
                    keyHook = new KeyboardHook();
                    keyHook.SetHook();
                }
                return keyHook;
            }
        }

        #region 预加载用户配置

        /// <summary>
        /// Loads both benchmark price dictionaries, then enumerates the settings directories under
        /// each data folder whose name starts with "users". Any exception is swallowed. If a
        /// benchmark load failed, GetSettingBenchmarkPrice reloads that dictionary when it is still
        /// null.
        /// </summary>
        public static void PreviewLoadSettings()
        {
            try
            {
                LoadSysBenchmarkPriceSettings();//加载基准价配置
                LoadStockBenchmarkPriceSettings();//加载股票基准价配置

                var dirs = Directory.EnumerateDirectories(SystemConfig.DataPrefix);
                foreach (var dir in dirs)
                {
                    if (Path.GetFileName(dir).StartsWith("users"))
                    {
                        foreach (var userDir in Directory.EnumerateDirectories(dir))
                        {
                            // Only the child directory whose name equals SystemConfig.SettingsDir
                            // is enumerated.
                            if (Path.GetFileName(userDir) == SystemConfig.SettingsDir)
                            {
                                var files = Directory.EnumerateFiles(userDir);//预读
                                var sufilDirs = Directory.EnumerateDirectories(userDir);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 模块使用统计
        /// <summary>
        /// 头寸工作区操作记录
        /// </summary>
        public static void OpreateModule(ModuleItem moduleItem, OperateType operateType)
        {
            // CurrentUser never returns null, so in practice only a null module stops the record.
            if (moduleItem == null || CurrentUser == null) { return; }

            // The usage record is stamped with local time and the current user name.
            var moduleUsage = new ModuleUsageInfo()
            {
                UserName = CurrentUser.UserName,
                ModuleInfo = moduleItem.ModuleTitle,
                OperateType = operateType,
                OperateTime = DateTime.Now
            };

            // The insert runs on the thread pool and the returned task is not awaited, so its
            // failures never reach the caller.
            Task.Run(() => { return ModuleUsageDAL.InsertModuleUsage(moduleUsage); });
        }
        /// <summary>
        /// 每天发送模块使用统计数据(访问量)
        /// </summary>
        public static void SendModuleUsageData()
        {
            // Reads today's usage counts for the current user and returns early when there are
            // none.
            if (CurrentUser == null) { return; }

            //获取模块使用统计数据(访问量)
            var moduleUsage = ModuleUsageDAL.GetModuleUsageCounts(CurrentUser.UserName, DateTime.Today);
            if (moduleUsage.UsageCount.Count == 0) { return;}

            // Serializes the counts with DataContractJsonSerializer, which writes UTF-8 by
            // default.
            var serializer = new DataContractJsonSerializer(typeof(ModuleUsageData));
            MemoryStream ms = new MemoryStream();
            serializer.WriteObject(ms, moduleUsage);
            // Copies the whole stream into a buffer from position 0 and decodes it as UTF-8 to get
            // the JSON text.
            byte[] json = new byte[ms.Length];
            ms.Position = 0;
            ms.Read(json, 0, (int)ms.Length);
            ms.Close();
            var jsonString = Encoding.UTF8.GetString(json);
        }
        #endregion

        #region 窗体设置

        /// <summary>
        /// Maps a form type string to its saved size. It stays null until the first load or save.
        /// </summary>
        private static Dictionary<string, FormSetting> formSettingsDic;

        /// <summary>
        /// 加载窗体默认尺寸
        /// </summary>
        public static void LoadFormSettings()
        {
            // Reuses the dictionary when it exists. Only the first entry for each FormType in the
            // file is kept.
            if (formSettingsDic == null)
            {
                formSettingsDic = new Dictionary<string, FormSetting>();
            }
            else
            {
                formSettingsDic.Clear();
            }
            var settingList = Serializer.XmlDeserializerFromFile<List<FormSetting>>(SystemConfig.FormSettingsFile);
            if (settingList != null)
            {
                foreach (var setting in settingList)
                {
                    if (!formSettingsDic.ContainsKey(setting.FormType))
                    {
                        formSettingsDic[setting.FormType] = setting;
                    }
                }
            }
        }

        /// <summary>
        /// 保存窗体设置(窗体大小不是最大化，非无边框、固定框，不小于宽140，高40，则保存)
        /// </summary>
        public static void SaveFormSetting(FormWindowState windowState, FormBorderStyle formBorderStyle, int formWidth, int formHeight, string formType, string formText = "")
        {
            // Saves only a non-maximized form with a sizable border whose size is at least 140 by
            // 40 scaled by the DPI factors. For example, with ScaleX 1.5 the minimum width is 210.
            if (windowState == FormWindowState.Maximized ||
                (formBorderStyle != FormBorderStyle.Sizable && formBorderStyle != FormBorderStyle.SizableToolWindow) ||
                formWidth < Win32Helper.ScaleX * 140 || formHeight < Win32Helper.ScaleY * 40)
            {
                return;
            }

            // When no form type is given, the form's caption text is used as the key.
            if (string.IsNullOrEmpty(formType))
            {
                formType = formText;
            }
            SaveFormSetting(formWidth, formHeight, formType);
        }

        private static void SaveFormSetting(int formWidth, int formHeight, string formType)
        {
            // Nothing is stored before login. The dictionary update and full file rewrite run on
            // the thread pool, so the last write to finish wins.
            if(!DefineHelper.Instance.IsLogined) { return; }

            Task.Run(() =>
            {
                if (formSettingsDic == null) { LoadFormSettings(); }

                formSettingsDic[formType] = new FormSetting { FormType = formType, Width = formWidth, Height = formHeight };
                Serializer.XmlSerializerToFile(formSettingsDic.Values.ToList(), SystemConfig.FormSettingsFile, Encoding.Unicode);
            });
        }

        /// <summary>
        /// 默认账户不加载窗体设置, 默认为加载窗体设置
        /// </summary>
        public static FormSetting GetFormSetting(Form form, string formType = "")
        {

            // Returns null before login or for a null form. Otherwise the key is formType, or the
            // form's caption when formType is empty.
            if (!DefineHelper.Instance.IsLogined)
            {
                return null;
            }

            if (formSettingsDic == null)
            {
                LoadFormSettings();
            }

            if (form == null)
            {
                return null;
            }

            FormSetting formSetting = null;
            var formFullName = string.IsNullOrEmpty(formType) ? form.Text : formType;
            if (formSettingsDic.ContainsKey(formFullName))
            {
                formSetting = formSettingsDic[formFullName];
            }
            return formSetting;
        }
        #endregion

        #region 标记点图标
        /// <summary>
        /// Maps lowercase icon keys to their resource images. Filled on the first call to
        /// GetPlotIconDic.
        /// </summary>
        private static Dictionary<string, Image> plotIconDic;

        /// <summary>
        /// Registers the resource images under 25 lowercase keys, including "default", which
        /// GetPlotIconDic uses as its fallback.
        /// </summary>
        private static void LoadingPlotIcon()
        {
            if (plotIconDic == null)
            {
                plotIconDic = new Dictionary<string, Image>();
            }
            else
            {
                plotIconDic.Clear();
            }

            plotIconDic.Add("default", Resources.plot_def);
            plotIconDic.Add("cuowu", Resources.plot_cw);
            plotIconDic.Add("dengpao", Resources.plot_dp);
            plotIconDic.Add("jiesuo", Resources.plot_fk);
            plotIconDic.Add("guanbi", Resources.plot_gb);
            plotIconDic.Add("yuanquan", Resources.plot_yq);
            plotIconDic.Add("suoding", Resources.plot_gd);
            plotIconDic.Add("jiage", Resources.plot_jg);
            plotIconDic.Add("jianshao", Resources.plot_js);
            plotIconDic.Add("jinzhi", Resources.plot_jz);
            plotIconDic.Add("mubiao", Resources.plot_mb);
            plotIconDic.Add("nixiang", Resources.plot_nx);
            plotIconDic.Add("shoucang", Resources.plot_sc);
            plotIconDic.Add("xiangshang", Resources.plot_sq);
            plotIconDic.Add("sousuo", Resources.plot_ss);
            plotIconDic.Add("zhengque", Resources.plot_wc);
            plotIconDic.Add("yiwen", Resources.plot_wz);
            plotIconDic.Add("renminbi", Resources.plot_zg);
            plotIconDic.Add("zengjia", Resources.plot_zj);
            plotIconDic.Add("xiangxia", Resources.plot_zk);
            plotIconDic.Add("zhengxiang", Resources.plot_zx);
            plotIconDic.Add("jingshi", Resources.plot_zy);
            plotIconDic.Add("xinghao", Resources.plot_xinghao);
            plotIconDic.Add("xiaolian", Resources.plot_xiaolian);
            plotIconDic.Add("kulian", Resources.plot_kulian);
        }
        
        /// <summary>
        /// Lowercases the key before lookup. An empty or unknown key falls back to the "default"
        /// icon. Each call returns a new PlotIconInfo that shares the cached Image.
        /// </summary>
        public static PlotIconInfo GetPlotIconDic(string iconKey)
        {
            PlotIconInfo defaultPlotIconInfo = null;
            var defaultPlotIconName = "default";
            if (plotIconDic == null)
            {
                LoadingPlotIcon();
            }
            defaultPlotIconInfo = new PlotIconInfo();
            var plotIconName = string.IsNullOrEmpty(iconKey) ? defaultPlotIconName : iconKey.ToLower();
            if (plotIconDic.ContainsKey(plotIconName))
            {
                defaultPlotIconInfo.PlotIcon = plotIconDic[plotIconName];
                defaultPlotIconInfo.PlotIconName = plotIconName;
            }
            else
            {
                defaultPlotIconInfo.PlotIcon = plotIconDic[defaultPlotIconName];
                defaultPlotIconInfo.PlotIconName = defaultPlotIconName;
            }
            return defaultPlotIconInfo;
        }
            #endregion
        }
}
