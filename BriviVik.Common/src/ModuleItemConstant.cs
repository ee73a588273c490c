/*
 * Builds a fixed catalogue of window descriptors once, when the class is first touched, and hands
 * out the same shared objects to every caller. Each ModuleItem names its view as a "type,assembly"
 * string and carries a title, a help key, a pack-URI image, a resource photo, a default size, an
 * optional privilege and display flags. ModuleType objects group items, and each item holds a
 * reference to its group. Page wrappers put an earlier view item into Parameters, and some also
 * copy that item's title or privilege. GetMonitoresViewPage chooses between two of these wrappers,
 * and MainPages collects a fixed set of entries last, after every entry it lists has been built.
 */
using System.Collections.Generic;
using System.Windows;
using torsafen;
using BriviVik.Modules.Model;
using CyvaNix;

namespace BriviVik.Common
{
	/// <summary>
	/// Static catalogue of the client's windows, pages and setting groups. C# runs static field
	/// initializers in the order they appear in the file. Any field that reads another field must
	/// therefore come after it. Otherwise it sees null, or an empty value for the path strings, and
	/// no error is raised.
	/// </summary>
	public class ModuleItemConstant
	{
		/// <summary>
		/// Picks the monitor page by mode: false gives MonitoresViewPage and true gives
		/// PatternMonitoresViewPage. Both fields are declared further down. That is fine here,
		/// because a method call can only happen after every static initializer has run.
		/// </summary>
		public static ModuleItem GetMonitoresViewPage(bool isSmart)
		{
			// The local is assigned on both branches, so it is definitely assigned at the return
			// and no default is needed.
			ModuleItem result;
			// The test is negated, so the first branch is the isSmart == false case. A caller that
			// passes true never reaches MonitoresViewPage.
			if (!isSmart)
			{
				// MonitoresViewPage holds MonitoresView as its single parameter, so the caller
				// gets the wrapper, not the bare view item.
				result = MonitoresViewPage;
			}
			else
			{
				// PatternMonitoresViewPage matches MonitoresViewPage in image, size and flags. The
				// two differ only in title and in which view item they wrap.
				result = PatternMonitoresViewPage;
			}
			// Callers receive the shared static instance rather than a copy, so any change to its
			// properties is seen by every other user of that entry.
			return result;
		}

		/// <summary>
		/// This prefix must stay above every field that joins it with a relative image path. If it
		/// were moved below them, each joined ModuleImage would quietly become the relative part
		/// alone, for example "Resources/Navigation/message.png".
		/// </summary>
		public static readonly string ComponentResourcesPath = "pack://application:,,,/BriviVik.Common;component/";

		/// <summary>
		/// "readonly" only stops the field from being reassigned. The ModuleItem itself is one
		/// shared mutable object for the whole process.
		/// </summary>
		public static readonly ModuleItem MessageNoticeUC = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Common.MessageNoticeUC,BelriVia.Core",
			ModuleTitle = "消息与公告",
			HelpKeyWord = "xitongjichu_message",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/message.png",
			ModulePhoto = Resources.message,
			Width = 950,
			Height = 600
		};

		/// <summary>
		/// It shares the help key, image, photo and 950 by 600 size with MessageNoticeUC, and
		/// differs in ModuleClass and title. Neither item sets a ModuleType, so that property keeps
		/// ModuleItem's default.
		/// </summary>
		public static readonly ModuleItem QueryHistoryMsgUC = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Common.QueryHistoryMsgUC,BelriVia.Core",
			ModuleTitle = "消息中心",
			HelpKeyWord = "xitongjichu_message",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/message.png",
			ModulePhoto = Resources.message,
			Width = 950,
			Height = 600
		};

		/// <summary>
		/// This group must be declared before the data-settings items that point to it. If it came
		/// later, their ModuleType would be captured as null.
		/// </summary>
		public static ModuleType ModuleTypeDataSettings = new ModuleType
		{
			ModuleTitle = Resources.DataSettings,
			ModuleImage = Resources.DataSet
		};

		/// <summary>
		/// ModuleImage is an empty string rather than a pack URI, so ComponentResourcesPath is not
		/// involved. No size, photo or help key is set, and those keep ModuleItem's defaults.
		/// </summary>
		public static readonly ModuleItem BackupSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeDataSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.Setting.DataSettings.DataSettingsBackupUC,BriviVik.Modules.Smart",
			ModuleTitle = Resources.BackupString,
			ModuleImage = ""
		};

		/// <summary>
		/// All four data-settings items hold the same ModuleTypeDataSettings object. Changing a
		/// property on that object shows through every one of them.
		/// </summary>
		public static readonly ModuleItem RestoreSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeDataSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.Setting.DataSettings.DataSettingsRestoreUC,BriviVik.Modules.Smart",
			ModuleTitle = Resources.RestoreString,
			ModuleImage = ""
		};

		/// <summary>
		/// It follows the same shape as BackupSettings: a settings class from the data-settings
		/// namespace, a resource title and an empty image.
		/// </summary>
		public static readonly ModuleItem ExportLogSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeDataSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.Setting.DataSettings.ExportUC,BriviVik.Modules.Smart",
			ModuleTitle = Resources.ExportLogString,
			ModuleImage = ""
		};

		/// <summary>
		/// The title comes from Resource.CleanCacheString, a different class from the Resources
		/// used by its three neighbours. string.Empty and "" are the same value, so the image
		/// matches theirs.
		/// </summary>
		public static readonly ModuleItem CleanCacheSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeDataSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.Setting.DataSettings.CleanUC,BriviVik.Modules.Smart",
			ModuleTitle = Resource.CleanCacheString,
			ModuleImage = string.Empty
		};

		/// <summary>
		/// CustomPage joins this path with ComponentResourcesPath, so both must stay above
		/// CustomPage.
		/// </summary>
		public static readonly string CustomPageImage = "Resources/Navigation/nav_03_32.png";

		/// <summary>
		/// This is a composite format string with a single {0} slot. Callers must pass exactly one
		/// argument, and a missing argument makes string.Format throw a FormatException.
		/// </summary>
		public static readonly string NoPrivilegeMsg = "您没有[{0}]功能权限,请前往官网购买";

		/// <summary>
		/// These category objects are captured by reference into every ModuleItem declared after
		/// them. They are not readonly, so reassigning one later leaves the existing items pointing
		/// at the old object.
		/// </summary>
		public static ModuleType ModuleTypeQuote = new ModuleType("行情");

		/// <summary>
		/// It is built through the ModuleType constructor with a title string. The data-settings
		/// and settings groups instead use an object initializer that sets both title and image.
		/// </summary>
		public static ModuleType ModuleTypeStrategy = new ModuleType("策略");

		/// <summary>
		/// Trade entries such as BlackAndWhiteName, TradeLogin and the order panels point at this
		/// object.
		/// </summary>
		public static ModuleType ModuleTypeTrade = new ModuleType("交易");

		/// <summary>
		/// Account entries such as AccountManage, the list views and PatternPagesView point at this
		/// object.
		/// </summary>
		public static ModuleType ModuleTypeAccount = new ModuleType("账户");

		/// <summary>
		/// Tool views such as TacticView, the creator views and the monitor views point at this
		/// object.
		/// </summary>
		public static ModuleType ModuleTypeFunc = new ModuleType("功能");

		/// <summary>
		/// The group entries from GroupAllQuoteMG through QuotesGroup point at this object, so all
		/// of them share one ModuleType.
		/// </summary>
		public static ModuleType ModuleTypeGroup = new ModuleType("组合组件");

		/// <summary>
		/// Some group entries have no ModuleClass. Only title, image and size are set, so the item
		/// cannot name a view type.
		/// </summary>
		public static readonly ModuleItem GroupAllQuoteMG = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeGroup,
			ModuleTitle = "行情数据",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_24_32.png",
			ModulePhoto = Resources.nav_04_32,
			Width = 1200,
			Height = 400
		};

		/// <summary>
		/// It shares ModuleType, image, photo and the 1200 by 400 size with GroupCustomQuote, and
		/// the two differ only in title. Like GroupAllQuoteMG, it sets no ModuleClass.
		/// </summary>
		public static readonly ModuleItem GroupExchQuote = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeGroup,
			ModuleTitle = "交易所行情",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_04_32.png",
			ModulePhoto = Resources.nav_04_32,
			Width = 1200,
			Height = 400
		};

		/// <summary>
		/// Its fields match GroupExchQuote except for ModuleTitle. Changing the shared icon means
		/// editing both entries and GroupAllQuoteMG's photo.
		/// </summary>
		public static readonly ModuleItem GroupCustomQuote = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeGroup,
			ModuleTitle = "自选组行情",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_04_32.png",
			ModulePhoto = Resources.nav_04_32,
			Width = 1200,
			Height = 400
		};

		/// <summary>
		/// ModuleClass throughout holds "namespace-qualified type name,assembly name". The part
		/// after the comma must match the assembly that actually contains the type.
		/// </summary>
		public static readonly ModuleItem AccountPosition = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeGroup,
			ModuleClass = "DalnoTia.Modules.Account.View.Group.AccountPosition,DalnoTia.Modules.Account",
			ModuleTitle = "显示持仓",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_19_32.png",
			ModulePhoto = Resources.nav_19_32,
			Width = 1200,
			Height = 450
		};

		/// <summary>
		/// No ModuleImage or ModulePhoto is set here, unlike the neighbouring group entries.
		/// </summary>
		public static readonly ModuleItem ComprehensiveQuery = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeGroup,
			ModuleClass = "DalnoTia.Modules.Account.View.Group.ComprehensiveQuery,DalnoTia.Modules.Account",
			ModuleTitle = "账户查询",
			HelpKeyWord = "zhanghuheganggan_accounttestanaly",
			Width = 1200,
			Height = 650
		};

		/// <summary>
		/// AccountPagesPage wraps this instance and repeats its help key and nav_32_32 image by
		/// value. The two are not linked, so editing one does not update the other.
		/// </summary>
		public static readonly ModuleItem AccountPages = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeGroup,
			ModuleClass = "DalnoTia.Modules.Account.View.Group.AccountPages,DalnoTia.Modules.Account",
			ModuleTitle = "账户透视",
			HelpKeyWord = "zhanghuhelishi_accounttestanaly",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_32_32.png",
			ModulePhoto = Resources.nav_32_32,
			Width = 1200,
			Height = 650
		};

		/// <summary>
		/// It uses the same nav_32_32 image and 1200 by 650 size as AccountPages but has its own
		/// help key. TradeSimulatorPage takes its title from here during initialization.
		/// </summary>
		public static readonly ModuleItem TradeSimulator = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeGroup,
			ModuleClass = "DalnoTia.Modules.Account.View.Simulator.TradeSimulatorView,DalnoTia.Modules.Account",
			ModuleTitle = "模拟柜台",
			HelpKeyWord = "moniguitai_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_32_32.png",
			ModulePhoto = Resources.nav_32_32,
			Width = 1200,
			Height = 650
		};

		/// <summary>
		/// This field and the two AccountManage fields below are not readonly. Reassigning one does
		/// not update a page that already captured the earlier instance in its Parameters.
		/// </summary>
		public static ModuleItem HighFrequencyAnalysis = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeGroup,
			ModuleClass = "DalnoTia.Modules.Account.View.Group.HighFrequencyAnalysis,DalnoTia.Modules.Account",
			ModuleTitle = "高频分析",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_33_32.png",
			ModulePhoto = Resources.nav_33_32,
			Width = 1200,
			Height = 650
		};

		/// <summary>
		/// This group view is filed under ModuleTypeAccount, while most neighbouring group views
		/// use ModuleTypeGroup. Its height of 450 matches AccountPosition, not the 650 used by the
		/// other account groups.
		/// </summary>
		public static ModuleItem AccountManage = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeAccount,
			ModuleClass = "DalnoTia.Modules.Account.View.Group.AccountManage,DalnoTia.Modules.Account",
			ModuleTitle = "账户管理",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_31_32.png",
			ModulePhoto = Resources.nav_31_32,
			Width = 1200,
			Height = 450
		};

		/// <summary>
		/// It shares its title, icon and size with AccountManage. Only ModuleClass tells the two
		/// apart.
		/// </summary>
		public static ModuleItem AccountManageTypeOne = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeAccount,
			ModuleClass = "DalnoTia.Modules.Account.View.Group.AccountManageTypeOne,DalnoTia.Modules.Account",
			ModuleTitle = "账户管理",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_31_32.png",
			ModulePhoto = Resources.nav_31_32,
			Width = 1200,
			Height = 450
		};

		/// <summary>
		/// Parameters holds a single false. SuperOrderPage wraps this exact instance.
		/// </summary>
		public static readonly ModuleItem SuperOrderGroup = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeGroup,
			ModuleClass = "DalnoTia.Modules.Account.View.Group.SuperOrder,DalnoTia.Modules.Account",
			Parameters = new object[]
			{
				false
			},
			ModuleTitle = "综合下单",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/place_order_32.png",
			ModulePhoto = Resources.place_order_32,
			Width = 1200,
			Height = 650
		};

		/// <summary>
		/// Unlike SuperOrderGroup, it passes no Parameters array. HandicapOrderPage wraps this
		/// exact instance, so it must stay declared above that page.
		/// </summary>
		public static readonly ModuleItem HandicapOrderGroup = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeGroup,
			ModuleClass = "DalnoTia.Modules.Account.View.Group.HandicapOrder,DalnoTia.Modules.Account",
			ModuleTitle = "盘口下单",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/place_order_32.png",
			ModulePhoto = Resources.place_order_32,
			Width = 1200,
			Height = 650
		};

		/// <summary>
		/// Privilege 112 is repeated on FormQuotePage, which wraps this item. The two values are
		/// kept equal by hand and are not read from each other.
		/// </summary>
		public static readonly ModuleItem QuotesGroup = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeGroup,
			ModuleClass = "DalnoTia.Modules.Quote.View.Group.QuotesGroup,DalnoTia.Modules.Quote",
			ModuleTitle = "行情报价",
			HelpKeyWord = "hangqingbaojia_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_04_32.png",
			PrivilegeType = (NativePrivilegeType)112,
			IsAllowShowCopy = false,
			Width = 1200,
			Height = 650
		};

		/// <summary>
		/// The bar_12_24 image and photo are also used by TradeLogin and RptTimer. The 800 by 540
		/// size is this window's default.
		/// </summary>
		public static readonly ModuleItem BlackAndWhiteName = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Common.View.Common.BlackAndWhiteListUC,BriviVik.Modules.Common",
			ModuleTitle = "黑白名单",
			HelpKeyWord = "heibaimingdan_tradelogin",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_12_24.png",
			ModulePhoto = Resources.bar_12_24,
			Width = 800,
			Height = 540
		};

		/// <summary>
		/// It shares the image and the 540 height with BlackAndWhiteName but is 1200 wide. Both are
		/// grouped under ModuleTypeTrade.
		/// </summary>
		public static readonly ModuleItem TradeLogin = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.Account.TradeLogin,BriviVik.Modules.Smart",
			ModuleTitle = "账户登录",
			HelpKeyWord = "zhanghuheganggan_tradelogin",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_12_24.png",
			ModulePhoto = Resources.bar_12_24,
			Width = 1200,
			Height = 540
		};

		/// <summary>
		/// QuoteCustom and QuoteUC share a title, parameters and privilege, and differ only in
		/// ModuleClass. The parameter is read from QuotesTypeHelper when this class is first
		/// initialized.
		/// </summary>
		public static readonly ModuleItem QuoteCustom = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQuote,
			ModuleClass = "DalnoTia.Modules.Quote.View.Future.FuturesQuotes,DalnoTia.Modules.Quote",
			ModuleTitle = "自定义行情",
			HelpKeyWord = "hangqingbaojia_home",
			Parameters = new object[]
			{
				QuotesTypeHelper.DefaultCustomQuotesType
			},
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_04_32.png",
			ModulePhoto = Resources.nav_04_32,
			PrivilegeType = (NativePrivilegeType)112,
			Width = 1200,
			Height = 400
		};

		/// <summary>
		/// Its object array is a separate instance from QuoteCustom's, so replacing an element in
		/// one leaves the other unchanged. Both start with the DefaultCustomQuotesType value read
		/// when the class was initialized.
		/// </summary>
		public static readonly ModuleItem QuoteUC = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQuote,
			ModuleClass = "DalnoTia.Modules.Quote.View.QuotesUC,DalnoTia.Modules.Quote",
			ModuleTitle = "自定义行情",
			HelpKeyWord = "hangqingbaojia_home",
			Parameters = new object[]
			{
				QuotesTypeHelper.DefaultCustomQuotesType
			},
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_04_32.png",
			ModulePhoto = Resources.nav_04_32,
			PrivilegeType = (NativePrivilegeType)112,
			Width = 1200,
			Height = 400
		};

		/// <summary>
		/// It has no Parameters array, unlike QuoteCustom and QuoteUC, but shares their privilege
		/// value 112, their image and their 1200 by 400 size.
		/// </summary>
		public static readonly ModuleItem Quotes = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQuote,
			ModuleClass = "DalnoTia.Modules.Quote.View.Group.Quotes,DalnoTia.Modules.Quote",
			ModuleTitle = "报价",
			HelpKeyWord = "hangqingbaojia_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_04_32.png",
			ModulePhoto = Resources.nav_04_32,
			PrivilegeType = (NativePrivilegeType)112,
			Width = 1200,
			Height = 400
		};

		/// <summary>
		/// ModuleImage points to T_quote_32.png while ModulePhoto is nav_04_32, so the two icons
		/// differ. MainPages lists this instance directly rather than through FormIndexQuotePage.
		/// </summary>
		public static readonly ModuleItem IndexQuotesGroup = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQuote,
			ModuleClass = "DalnoTia.Modules.Quote.View.Group.IndexQuotesGroup,DalnoTia.Modules.Quote",
			ModuleTitle = "指数报价",
			HelpKeyWord = "hangqingbaojia_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/T_quote_32.png",
			ModulePhoto = Resources.nav_04_32,
			PrivilegeType = (NativePrivilegeType)112,
			Width = 1200,
			Height = 400
		};

		/// <summary>
		/// MainPages lists this group directly, and FormTQuotePage also wraps it, so one shared
		/// instance is reachable both ways.
		/// </summary>
		public static readonly ModuleItem OptionQuotesGroup = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQuote,
			ModuleClass = "DalnoTia.Modules.Quote.View.Group.OptionQuotesGroup,DalnoTia.Modules.Quote",
			ModuleTitle = "T型报价",
			HelpKeyWord = "hangqingbaojia_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/T_quote_32.png",
			ModulePhoto = Resources.T_quote_32,
			PrivilegeType = (NativePrivilegeType)112,
			Width = 1200,
			Height = 400
		};

		/// <summary>
		/// Title, help key, images, privilege, group and size all match OptionQuotesGroup. Only
		/// ModuleClass tells the two entries apart.
		/// </summary>
		public static readonly ModuleItem OptionQuotes = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQuote,
			ModuleClass = "DalnoTia.Modules.Quote.View.Option.OptionQuotes,DalnoTia.Modules.Quote",
			ModuleTitle = "T型报价",
			HelpKeyWord = "hangqingbaojia_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/T_quote_32.png",
			ModulePhoto = Resources.T_quote_32,
			PrivilegeType = (NativePrivilegeType)112,
			Width = 1200,
			Height = 400
		};

		/// <summary>
		/// SuperChart and TimeSharingChart load the same ModuleClass. Their Parameters arrays
		/// (true,false against false,true), together with title, help key and privilege, are what
		/// turn it into the K-line view or the time-sharing view. Swapping the two flags swaps the
		/// behaviour.
		/// </summary>
		public static readonly ModuleItem SuperChart = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQuote,
			ModuleClass = "BriviVik.Modules.KChart.Views.Chart.SuperChart,BriviVik.Modules.KChart",
			Parameters = new object[]
			{
				true,
				false
			},
			ModuleTitle = "K线",
			HelpKeyWord = "chaojitubiao_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_05_32.png",
			ModulePhoto = Resources.nav_05_32,
			PrivilegeType = (NativePrivilegeType)114,
			Width = 1000,
			Height = 600
		};

		/// <summary>
		/// The flags here are the reverse of SuperChart's, and the privilege differs (108 against
		/// 114).
		/// </summary>
		public static readonly ModuleItem TimeSharingChart = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQuote,
			ModuleClass = "BriviVik.Modules.KChart.Views.Chart.SuperChart,BriviVik.Modules.KChart",
			Parameters = new object[]
			{
				false,
				true
			},
			ModuleTitle = "分时图",
			HelpKeyWord = "fenshitu_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_06_32.png",
			ModulePhoto = Resources.nav_06_32,
			PrivilegeType = (NativePrivilegeType)108,
			Width = 1000,
			Height = 600
		};

		/// <summary>
		/// It is filed under ModuleTypeStrategy although its class sits beside SuperChart's. It
		/// shares SuperChart's privilege 114 and 1000 by 600 size but passes no flags.
		/// </summary>
		public static readonly ModuleItem BlankChart = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeStrategy,
			ModuleClass = "BriviVik.Modules.KChart.Views.Chart.BlankChart,BriviVik.Modules.KChart",
			ModuleTitle = "空白图表",
			HelpKeyWord = "kongbaihuabu_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/blank_chart_32.png",
			ModulePhoto = Resources.blank_chart_32,
			PrivilegeType = (NativePrivilegeType)114,
			Width = 1000,
			Height = 600
		};

		/// <summary>
		/// default(NativeCodeID) fills the constructor argument with the struct's zero value. No
		/// contract is selected at this point.
		/// </summary>
		public static readonly ModuleItem DealReport = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQuote,
			ModuleClass = "BriviVik.Modules.Smart.Views.Chart.DealReport,BriviVik.Modules.Smart",
			Parameters = new object[]
			{
				default(NativeCodeID)
			},
			ModuleTitle = "成交明细",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_07_32.png",
			ModulePhoto = Resources.nav_07_32,
			Width = 1200,
			Height = 710
		};

		/// <summary>
		/// It takes the same zero NativeCodeID parameter as DealReport but opens as a narrow 250 by
		/// 710 panel. HandicapDetails and TickDetails use the same size.
		/// </summary>
		public static readonly ModuleItem DealDetails = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQuote,
			ModuleClass = "BriviVik.Modules.KChart.Views.Chart.DealDetails,BriviVik.Modules.KChart",
			Parameters = new object[]
			{
				default(NativeCodeID)
			},
			ModuleTitle = "盘口明细",
			HelpKeyWord = "fenshitu_handicap",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_08_32.png",
			ModulePhoto = Resources.nav_08_32,
			Width = 250,
			Height = 710
		};

		/// <summary>
		/// Two true flags are passed. This is a separate view class from the chart entries, so
		/// their flag meanings are not shared.
		/// </summary>
		public static readonly ModuleItem HandicapDetails = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQuote,
			ModuleClass = "BriviVik.Modules.Smart.Views.Trade.Future.HandicapUC,BriviVik.Modules.Smart",
			Parameters = new object[]
			{
				true,
				true
			},
			ModuleTitle = "虚拟盘口",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_09_32.png",
			ModulePhoto = Resources.nav_09_32,
			Width = 250,
			Height = 710
		};

		/// <summary>
		/// It reuses DealReport's nav_07_32 image at the narrow width. The NativeCodeID struct is
		/// boxed into the object array, so each item holds its own boxed copy.
		/// </summary>
		public static readonly ModuleItem TickDetails = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQuote,
			ModuleClass = "BriviVik.Modules.Smart.Views.TickDetails,BriviVik.Modules.Smart",
			Parameters = new object[]
			{
				default(NativeCodeID)
			},
			ModuleTitle = "分笔成交明细",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_07_32.png",
			ModulePhoto = Resources.nav_07_32,
			Width = 250,
			Height = 710
		};

		/// <summary>
		/// The 420 by 430 size is the default window size. No privilege or platform flag is set, so
		/// both keep ModuleItem's defaults.
		/// </summary>
		public static readonly ModuleItem TradeQuickOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.PlaceOrders.TradeQuickOrder,BriviVik.Modules.Smart",
			ModuleTitle = "快速下单",
			HelpKeyWord = "shoudongjiaoyi_quickorder",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_10_32.png",
			ModulePhoto = Resources.nav_10_32,
			Width = 420,
			Height = 430
		};

		/// <summary>
		/// The nav_11_32 image and the 295 width are shared with the three order panels that
		/// follow. Their heights are 320 here, then 288, 360 and 285.
		/// </summary>
		public static readonly ModuleItem NormalPlaceOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.PlaceOrders.NormalIndexOrder,BriviVik.Modules.Smart",
			ModuleTitle = "普通下单",
			HelpKeyWord = "shoudongjiaoyi_ordinaryorder",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_11_32.png",
			ModulePhoto = Resources.nav_11_32,
			Width = 295,
			Height = 320
		};

		/// <summary>
		/// It keeps the ordinary-order layout at 295 by 288 but has its own help key, separate from
		/// NormalPlaceOrder's.
		/// </summary>
		public static readonly ModuleItem FutureTraderPlaceOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.Trade.TraderFutureUC,BriviVik.Modules.Smart",
			ModuleTitle = "期货交易师",
			HelpKeyWord = "qihuojiaoyishi_ordinaryorder",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_11_32.png",
			ModulePhoto = Resources.nav_11_32,
			Width = 295,
			Height = 288
		};

		/// <summary>
		/// It reuses NormalPlaceOrder's help key shoudongjiaoyi_ordinaryorder, so both windows open
		/// the same help entry.
		/// </summary>
		public static readonly ModuleItem StockNormalPlaceOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.Trade.StockNormalOrderUC,BriviVik.Modules.Smart",
			ModuleTitle = "股票普通交易",
			HelpKeyWord = "shoudongjiaoyi_ordinaryorder",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_11_32.png",
			ModulePhoto = Resources.nav_11_32,
			Width = 295,
			Height = 360
		};

		/// <summary>
		/// It has its own help key and the shortest height (285) of the four 295-wide order panels.
		/// </summary>
		public static readonly ModuleItem StockTraderPlaceOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.Trade.TraderStockUC,BriviVik.Modules.Smart",
			ModuleTitle = "股票交易师",
			HelpKeyWord = "gupiaojiaoyishi_ordinaryorder",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_11_32.png",
			ModulePhoto = Resources.nav_11_32,
			Width = 295,
			Height = 285
		};

		/// <summary>
		/// This entry differs from SuperOrderGroup: it has a different ModuleClass, is filed under
		/// ModuleTypeTrade, and has no Parameters array. Its 1280 width is the largest set anywhere
		/// in this class.
		/// </summary>
		public static readonly ModuleItem SuperOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.Trade.SuperOrderUC,BriviVik.Modules.Smart",
			ModuleTitle = "超级下单",
			HelpKeyWord = "shoudongjiaoyi_superorder",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/bar_42_32.png",
			ModulePhoto = Resources.bar_42_32,
			Width = 1280,
			Height = 594
		};

		/// <summary>
		/// The title is not unique. HandicapOrderGroup, HandicapOrderPage and HandicapPlaceOrder
		/// use the same title, so lookups must go by field or ModuleClass, not by title.
		/// </summary>
		public static readonly ModuleItem HandicapOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.PlaceOrders.HandicapIndexOrder,BriviVik.Modules.Smart",
			ModuleTitle = "盘口下单",
			HelpKeyWord = "shoudongjiaoyi_handicaporder",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_12_32.png",
			ModulePhoto = Resources.nav_12_32,
			Width = 355,
			Height = 790
		};

		/// <summary>
		/// It has the same title, help key and image as HandicapOrder. Its ModuleClass comes from
		/// another assembly, and its width is 500 against 355.
		/// </summary>
		public static readonly ModuleItem HandicapPlaceOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "DalnoTia.Modules.Trader.View.Handicap.HandicapOrderUC,DalnoTia.Modules.Trader",
			ModuleTitle = "盘口下单",
			HelpKeyWord = "shoudongjiaoyi_handicaporder",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_12_32.png",
			ModulePhoto = Resources.nav_12_32,
			Width = 500,
			Height = 790
		};

		/// <summary>
		/// The 1260 by 400 size gives a wide, short window. No platform limit is set, unlike
		/// ModePlaceOrder just below.
		/// </summary>
		public static readonly ModuleItem BatchOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.PlaceOrders.BatchIndexOrder,BriviVik.Modules.Smart",
			ModuleTitle = "批量下单",
			HelpKeyWord = "shoudongjiaoyi_batchorder",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_13_32.png",
			ModulePhoto = Resources.nav_13_32,
			Width = 1260,
			Height = 400
		};

		/// <summary>
		/// IsPlatformTypeLimit is set to true here. Entries that leave it out keep ModuleItem's
		/// default for that property.
		/// </summary>
		public static readonly ModuleItem ModePlaceOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.PlaceOrders.ModeIndexOrder,BriviVik.Modules.Smart",
			ModuleTitle = "新建模式运行",
			HelpKeyWord = "shoudongjiaoyi_modeorder",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_15_32.png",
			ModulePhoto = Resources.nav_15_32,
			Width = 1200,
			Height = 400,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// It is paired with AdjustPositionByAccPlaceOrder. Both are 410 wide and carry the
		/// platform limit, with heights of 370 here and 290 there.
		/// </summary>
		public static readonly ModuleItem AdjustPositionByCodeIDPlaceOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.PlaceOrders.AdjustPositionIndexOrder,BriviVik.Modules.Smart",
			ModuleTitle = "合约调仓",
			HelpKeyWord = "shoudongjiaoyi_contracttransfer",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_16_32.png",
			ModulePhoto = Resources.nav_16_32,
			Width = 410,
			Height = 370,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// It has the same width and platform flag as AdjustPositionByCodeIDPlaceOrder, but its own
		/// image nav_17_32 and its own help key.
		/// </summary>
		public static readonly ModuleItem AdjustPositionByAccPlaceOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.PlaceOrders.AccPositionIndexOrder,BriviVik.Modules.Smart",
			ModuleTitle = "账户调仓",
			HelpKeyWord = "shoudongjiaoyi_accounttransfer",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_17_32.png",
			ModulePhoto = Resources.nav_17_32,
			Width = 410,
			Height = 290,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// No help key is set. The nav_30_32 image is shared with TraderOrder, MarginOrder,
		/// RiskControlPlaceOrder and SingleAccTrader.
		/// </summary>
		public static readonly ModuleItem ProfessionalOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.ProfessionalOrder,BriviVik.Modules.Smart",
			ModuleTitle = "专业下单板",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_30_32.png",
			ModulePhoto = Resources.nav_30_32,
			Width = 260,
			Height = 420
		};

		/// <summary>
		/// IsCloseAsHide is set here and on MarginOrder, SingleAccTrader, TacticViewPage and
		/// F10DetailsPage.
		/// </summary>
		public static readonly ModuleItem TraderOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.PlaceOrders.TraderIndex,BriviVik.Modules.Smart",
			ModuleTitle = "交易师",
			HelpKeyWord = "shoudongjiaoyi_traderorder",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_30_32.png",
			ModulePhoto = Resources.nav_30_32,
			Width = 535,
			IsCloseAsHide = true,
			Height = 360
		};

		/// <summary>
		/// Like TraderOrder, IsCloseAsHide is true, but the window is 410 wide against 535.
		/// </summary>
		public static readonly ModuleItem MarginOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.Trade.MarginOrderUC,BriviVik.Modules.Smart",
			ModuleTitle = "融资融券",
			HelpKeyWord = "rongzirongquan_traderorder",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_30_32.png",
			ModulePhoto = Resources.nav_30_32,
			Width = 410,
			IsCloseAsHide = true,
			Height = 360
		};

		/// <summary>
		/// It sets IsPlatformTypeLimit but not IsCloseAsHide, unlike TraderOrder and MarginOrder,
		/// and it has no help key.
		/// </summary>
		public static readonly ModuleItem RiskControlPlaceOrder = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.Common.RiskControlPlaceOrder,BriviVik.Modules.Smart",
			ModuleTitle = "风控下单",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_30_32.png",
			ModulePhoto = Resources.nav_30_32,
			Width = 760,
			Height = 350,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// It reuses TraderOrder's help key shoudongjiaoyi_traderorder and hides on close, at 1200
		/// by 350.
		/// </summary>
		public static readonly ModuleItem SingleAccTrader = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTrade,
			ModuleClass = "BriviVik.Modules.Smart.Views.SingleAccount.SingleAccTraderUC,BriviVik.Modules.Smart",
			ModuleTitle = "单账户下单",
			HelpKeyWord = "shoudongjiaoyi_traderorder",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_30_32.png",
			ModulePhoto = Resources.nav_30_32,
			Width = 1200,
			IsCloseAsHide = true,
			Height = 350
		};

		/// <summary>
		/// Parameters carries the enum value TradeAccDisplayType.Grid, boxed into the object array.
		/// It is the only account list here that is given a display type.
		/// </summary>
		public static readonly ModuleItem AccountList = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeAccount,
			ModuleClass = "DalnoTia.Modules.Account.View.DataList.AccountList,DalnoTia.Modules.Account",
			ModuleTitle = "资金账户",
			HelpKeyWord = "zhanghuheganggan_tradeaccount",
			Parameters = new object[]
			{
				TradeAccDisplayType.Grid
			},
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_18_32.png",
			ModulePhoto = Resources.nav_18_32,
			Width = 1000,
			Height = 400
		};

		/// <summary>
		/// It shares its help key with CodeTypePositionList. This list and the other account lists
		/// around it all default to 1000 by 400.
		/// </summary>
		public static readonly ModuleItem PositionList = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeAccount,
			ModuleClass = "DalnoTia.Modules.Account.View.DataList.PositionList,DalnoTia.Modules.Account",
			ModuleTitle = "持仓列表",
			HelpKeyWord = "zhanghuheganggan_catpositionlist",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_19_32.png",
			ModulePhoto = Resources.nav_19_32,
			Width = 1000,
			Height = 400
		};

		/// <summary>
		/// It shares the help key shoudongjiaoyi-style delegation entry
		/// zhanghuheganggan_delegationlist with OrderTradeList.
		/// </summary>
		public static readonly ModuleItem OrderList = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeAccount,
			ModuleClass = "DalnoTia.Modules.Account.View.DataList.OrderList,DalnoTia.Modules.Account",
			ModuleTitle = "委托列表",
			HelpKeyWord = "zhanghuheganggan_delegationlist",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_20_32.png",
			ModulePhoto = Resources.nav_20_32,
			Width = 1000,
			Height = 400
		};

		/// <summary>
		/// The nav_21_32 image is also used by TradeFinishedDetail.
		/// </summary>
		public static readonly ModuleItem TradeList = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeAccount,
			ModuleClass = "DalnoTia.Modules.Account.View.DataList.TradeList,DalnoTia.Modules.Account",
			ModuleTitle = "成交列表",
			HelpKeyWord = "zhanghuheganggan_dealslist",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_21_32.png",
			ModulePhoto = Resources.nav_21_32,
			Width = 1000,
			Height = 400
		};

		/// <summary>
		/// It reuses OrderList's help key but has its own image, nav_36_32.
		/// </summary>
		public static readonly ModuleItem OrderTradeList = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeAccount,
			ModuleClass = "DalnoTia.Modules.Account.View.DataList.OrderTradeList,DalnoTia.Modules.Account",
			ModuleTitle = "委托成交",
			HelpKeyWord = "zhanghuheganggan_delegationlist",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_36_32.png",
			ModulePhoto = Resources.nav_36_32,
			Width = 1000,
			Height = 400
		};

		/// <summary>
		/// The nav_22_32 image appears only on this entry in the class.
		/// </summary>
		public static readonly ModuleItem CodeTypePositionList = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeAccount,
			ModuleClass = "DalnoTia.Modules.Account.View.DataList.CodeTypePositionListUc,DalnoTia.Modules.Account",
			ModuleTitle = "分类持仓",
			HelpKeyWord = "zhanghuheganggan_catpositionlist",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_22_32.png",
			ModulePhoto = Resources.nav_22_32,
			Width = 1000,
			Height = 400
		};

		/// <summary>
		/// AccountAnalysisPage wraps it and repeats its help key and image by value. The view is
		/// 1080 by 720, while the page is 1200 by 650.
		/// </summary>
		public static readonly ModuleItem AccountAnalysis = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeAccount,
			ModuleClass = "BriviVik.Modules.Smart.Views.Account.AccountAnalysis,BriviVik.Modules.Smart",
			ModuleTitle = "投资分析",
			HelpKeyWord = "zhanghuheganggan_accountanalysis",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_24_32.png",
			ModulePhoto = Resources.nav_24_32,
			Width = 1080,
			Height = 720
		};

		/// <summary>
		/// No help key is set. Its image nav_21_32 matches TradeList.
		/// </summary>
		public static readonly ModuleItem TradeFinishedDetail = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeAccount,
			ModuleClass = "BriviVik.Modules.Smart.Views.PlaceOrders.TradeFinishedDetail,BriviVik.Modules.Smart",
			ModuleTitle = "成交提示",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_21_32.png",
			ModulePhoto = Resources.nav_21_32,
			Width = 880,
			Height = 600
		};

		/// <summary>
		/// IsAllowShowCopy is false. TacticViewPage wraps this item and adds IsCloseAsHide, which
		/// this item does not set.
		/// </summary>
		public static readonly ModuleItem TacticView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "ZenleTec.Modules.Tactic.Views.TacticUC,BriviVik.Modules.Tactic",
			ModuleTitle = "公式管理",
			HelpKeyWord = "gongshijichu_formulamanage",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_25_32.png",
			ModulePhoto = Resources.nav_25_32,
			Width = 1000,
			Height = 600,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// The help key is copied from TacticView, so it points to the formula-management help key.
		/// </summary>
		public static readonly ModuleItem F10DetailsView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "ZenleTec.Modules.Sys.Views.F10DetailsUC,BriviVik.Modules.Sys",
			ModuleTitle = "个股资料",
			HelpKeyWord = "gongshijichu_formulamanage",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_25_32.png",
			ModulePhoto = Resources.nav_25_32,
			Width = 1000,
			Height = 600,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// Privilege 111 and IsPlatformTypeLimit are repeated on BatchOptimizePage by value, not
		/// read from here, so the two entries have to be edited together.
		/// </summary>
		public static readonly ModuleItem BatchOptimizeView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "BriviVik.Modules.Rpt.Views.BatchOptimizeUC,BriviVik.Modules.Rpt",
			ModuleTitle = "策略优化",
			HelpKeyWord = "celueyouhua_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_26_32.png",
			ModulePhoto = Resources.nav_26_32,
			Width = 1000,
			Height = 600,
			IsAllowShowCopy = false,
			PrivilegeType = (NativePrivilegeType)111,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// The assembly name after the comma ends in .DC, and BasicDataQueryResultView names the
		/// same assembly.
		/// </summary>
		public static readonly ModuleItem BasicDataCenterView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "ZenleTec.Modules.Rpt.Views.DataCenterUC,BriviVik.Modules.Rpt.DC",
			ModuleTitle = "数据中心",
			HelpKeyWord = "jichushujuzhongxin_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_26_32.png",
			ModulePhoto = Resources.nav_26_32,
			Width = 1000,
			Height = 600,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// StrategyCreatorView, PatternCreatorView, StrategyPatternCreatorView and SelectStockView
		/// share the assembly ending in .Creator, the bar_34_24 image and the 1200 by 760 size.
		/// </summary>
		public static readonly ModuleItem StrategyCreatorView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "ZenleTec.Modules.Rpt.Views.StrategyCreatorUC,BriviVik.Modules.Rpt.Creator",
			ModuleTitle = "策略生成器",
			HelpKeyWord = "celueshengchengqi_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_34_24.png",
			ModulePhoto = Resources.bar_34_24,
			Width = 1200,
			Height = 760,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// It differs from StrategyCreatorView only in ModuleClass, title and help key.
		/// </summary>
		public static readonly ModuleItem PatternCreatorView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "ZenleTec.Modules.Rpt.Views.PatternCreatorUC,BriviVik.Modules.Rpt.Creator",
			ModuleTitle = "模式生成器",
			HelpKeyWord = "moshieshengchengqi_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_34_24.png",
			ModulePhoto = Resources.bar_34_24,
			Width = 1200,
			Height = 760,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// It differs from StrategyCreatorView only in ModuleClass, title and help key.
		/// StrategyPatternCreatorPage wraps it.
		/// </summary>
		public static readonly ModuleItem StrategyPatternCreatorView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "ZenleTec.Modules.Rpt.Views.StrategyPatternCreatorUC,BriviVik.Modules.Rpt.Creator",
			ModuleTitle = "生成器",
			HelpKeyWord = "shengchengqi_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_34_24.png",
			ModulePhoto = Resources.bar_34_24,
			Width = 1200,
			Height = 760,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// Of the four views in the .Creator assembly, this is the only one that sets a
		/// PrivilegeType (173).
		/// </summary>
		public static readonly ModuleItem SelectStockView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "ZenleTec.Modules.Rpt.Views.StockSelectUC,BriviVik.Modules.Rpt.Creator",
			ModuleTitle = "策略选股",
			HelpKeyWord = "celuexuangu_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_34_24.png",
			ModulePhoto = Resources.bar_34_24,
			Width = 1200,
			Height = 760,
			IsAllowShowCopy = false,
			PrivilegeType = (NativePrivilegeType)173
		};

		/// <summary>
		/// It has its own assembly, ending in .GeneralEvent. The SendEvents24 image and photo are
		/// reused by GeneralEventManagerPage.
		/// </summary>
		public static readonly ModuleItem GeneralEventManagerView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "ZenleTec.Modules.Rpt.Views.GeneralEventManagerUC,BriviVik.Modules.Rpt.GeneralEvent",
			ModuleTitle = "事件发送器",
			HelpKeyWord = "shijianfasongguanli_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/SendEvents24.png",
			ModulePhoto = Resources.SendEvents24,
			Width = 1200,
			Height = 760,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// Its help key celuexuangu_home is also SelectStockView's. Privilege 133 is repeated on
		/// ScreenGoodsPage by value.
		/// </summary>
		public static readonly ModuleItem ScreenGoodsView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeStrategy,
			ModuleClass = "BriviVik.Modules.TradeUnit.Views.ScreenGoodsForm,BriviVik.Modules.TradeUnit",
			ModuleTitle = "策略雷达",
			HelpKeyWord = "celuexuangu_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_15_32.png",
			ModulePhoto = Resources.bar_15_32,
			Width = 1000,
			Height = 600,
			IsAllowShowCopy = false,
			PrivilegeType = (NativePrivilegeType)133,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// The type namespace and the assembly after the comma follow different naming. Both must
		/// match where the type really lives.
		/// </summary>
		public static readonly ModuleItem StrategyRunManagerView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeStrategy,
			ModuleClass = "BriviVik.Modules.TradeUnit.Views.TacticRunManagerView,DalnoTia.Modules.Account",
			ModuleTitle = "策略运行管理",
			HelpKeyWord = "celueyunxinguanli_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_27_32.png",
			ModulePhoto = Resources.nav_27_32,
			Width = 1000,
			Height = 600,
			IsAllowShowCopy = false,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// Privilege 128 is repeated on StrategyResearchPage. The page shows nav_27_32, while this
		/// view uses bar_14_32.
		/// </summary>
		public static readonly ModuleItem StrategyResearchView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeStrategy,
			ModuleClass = "BriviVik.Modules.TradeUnit.Views.StrategyResearchView,BriviVik.Modules.TradeUnit",
			ModuleTitle = "策略研究",
			HelpKeyWord = "celueyanjiu_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_14_32.png",
			ModulePhoto = Resources.bar_14_32,
			Width = 1000,
			Height = 600,
			IsAllowShowCopy = false,
			PrivilegeType = (NativePrivilegeType)128,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// It shares the nav_27_32 image, platform flag and 1000 by 600 size with
		/// StrategyRunManagerView, but sets no privilege.
		/// </summary>
		public static readonly ModuleItem TradeUnitView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeStrategy,
			ModuleClass = "BriviVik.Modules.TradeUnit.Views.TradeUnitView,BriviVik.Modules.TradeUnit",
			ModuleTitle = "策略交易",
			HelpKeyWord = "celjiaoyi_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_27_32.png",
			ModulePhoto = Resources.nav_27_32,
			Width = 1000,
			Height = 600,
			IsAllowShowCopy = false,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// It is filed under ModuleTypeAccount. PatternPagesViewPage, which is in MainPages, wraps
		/// it and takes its title. It shares that title with PatternUnitView.
		/// </summary>
		public static readonly ModuleItem PatternPagesView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeAccount,
			ModuleClass = "DalnoTia.Modules.Account.View.Group.PatternPages,DalnoTia.Modules.Account",
			ModuleTitle = "模式运行",
			HelpKeyWord = "moshijiankongzujian_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_28_32.png",
			ModulePhoto = Resources.nav_28_32,
			Width = 1000,
			Height = 600,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// It has the same title as PatternPagesView, but its own ModuleClass and help key, and it
		/// is filed under ModuleTypeStrategy.
		/// </summary>
		public static readonly ModuleItem PatternUnitView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeStrategy,
			ModuleClass = "BriviVik.Modules.TradeUnit.Views.PatternUnitView,BriviVik.Modules.TradeUnit",
			ModuleTitle = "模式运行",
			HelpKeyWord = "moshiyunxing_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_28_32.png",
			ModulePhoto = Resources.nav_28_32,
			Width = 1000,
			Height = 600,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// It uses the common nav_28_32 image and 1000 by 600 size of the pattern views and is
		/// filed under ModuleTypeFunc.
		/// </summary>
		public static readonly ModuleItem PatternUnitConstituteUC = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "BriviVik.Modules.TradeUnit.Views.PatternUnitConstituteUC,BriviVik.Modules.TradeUnit",
			ModuleTitle = "模式运行监控",
			HelpKeyWord = "moshiyunxing_monitorconstitute",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_28_32.png",
			ModulePhoto = Resources.nav_28_32,
			Width = 1000,
			Height = 600,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// It sets IsPlatformTypeLimit but not IsAllowShowCopy, unlike most of its pattern
		/// neighbours. Its image is nav_15_32, matching ModePlaceOrder.
		/// </summary>
		public static readonly ModuleItem PatternUnitModRunConstituteUC = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeStrategy,
			ModuleClass = "BriviVik.Modules.TradeUnit.Views.PatternUnitModRunConstituteUC,BriviVik.Modules.TradeUnit",
			ModuleTitle = "模式运行列表",
			HelpKeyWord = "moshiyunxingliebiao_monitormodrun",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_15_32.png",
			ModulePhoto = Resources.nav_15_32,
			Width = 1000,
			Height = 600,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// It shares its title with PatternHighFreqConstituteUC. The group, ModuleClass, help key
		/// and flags differ.
		/// </summary>
		public static readonly ModuleItem PatternHighFreqAlgoAgentConstituteUC = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeStrategy,
			ModuleClass = "BriviVik.Modules.TradeUnit.Views.PatternHighFreqAlgoAgentConstituteUC,BriviVik.Modules.TradeUnit",
			ModuleTitle = "算法代理",
			HelpKeyWord = "moshigaopinjiaoyi_monitoralgoagent",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_28_32.png",
			ModulePhoto = Resources.nav_28_32,
			Width = 1000,
			Height = 600,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// PatternHighFreqConstitutePage reads this ModuleTitle during initialization, so a title
		/// change here carries over to that page.
		/// </summary>
		public static readonly ModuleItem PatternHighFreqConstituteUC = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "BriviVik.Modules.TradeUnit.Views.PatternHighFreqConstituteUC,BriviVik.Modules.TradeUnit",
			ModuleTitle = "算法代理",
			HelpKeyWord = "suanfadaili_monitorconstitute",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_28_32.png",
			ModulePhoto = Resources.nav_28_32,
			Width = 1000,
			Height = 600,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// Privilege 109 and the platform flag are repeated by value on PositionMonitorViewPage,
		/// which MainPages lists.
		/// </summary>
		public static readonly ModuleItem PositionMonitorView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "ZenleTec.Modules.Trade.Views.PositionMonitorUC,BriviVik.Modules.Trade",
			ModuleTitle = "头寸监控",
			HelpKeyWord = "celjiaoyi_positionmonitor",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_28_32.png",
			ModulePhoto = Resources.nav_28_32,
			Width = 1000,
			Height = 600,
			IsAllowShowCopy = false,
			PrivilegeType = (NativePrivilegeType)109,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// Its 900 height is the tallest in this group. AlgorithmTradePage wraps it under a
		/// different title, 算法中心, against 算法交易 here.
		/// </summary>
		public static readonly ModuleItem FmAlgorithmTradeCenter = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "ZenleTec.Modules.Trade.Views.FmAlgorithmTradeCenter,BriviVik.Modules.Trade",
			ModuleTitle = "算法交易",
			HelpKeyWord = "shoudongjiaoyi_center",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_29_32.png",
			ModulePhoto = Resources.nav_29_32,
			Width = 1000,
			Height = 900,
			IsAllowShowCopy = false,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// This view is 650 by 604. TradeAssistantViewPage repeats privilege 106 and the platform
		/// flag, and opens larger at 1200 by 690.
		/// </summary>
		public static readonly ModuleItem TradeAssistantView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "ZenleTec.Modules.Trade.Views.TradeAssistantUC,BriviVik.Modules.Trade",
			ModuleTitle = "交易助手",
			HelpKeyWord = "celjiaoyi_tradeassistant",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_07_01_32.png",
			ModulePhoto = Resources.bar_07_01_32,
			Width = 650,
			Height = 604,
			IsAllowShowCopy = false,
			PrivilegeType = (NativePrivilegeType)106,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// It reuses TradeAssistantView's bar_07_01_32 image. No page wrapper in this class refers
		/// to it.
		/// </summary>
		public static readonly ModuleItem EnchangePositionOrderView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "DalnoTia.Modules.Quote.View.SubItems.ExchangPositionOrder,DalnoTia.Modules.Quote",
			ModuleTitle = "交易所持仓排名",
			HelpKeyWord = "jiaoyisuopeiming_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_07_01_32.png",
			ModulePhoto = Resources.bar_07_01_32,
			Width = 1200,
			Height = 600,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// The capitalcurve_32 image and photo appear only here. It carries the platform flag like
		/// the other strategy run views.
		/// </summary>
		public static readonly ModuleItem RTimeChart = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeStrategy,
			ModuleClass = "BriviVik.Modules.TradeUnit.Views.RealTimeCapitalUserControl,BriviVik.Modules.TradeUnit",
			ModuleTitle = "实时资金曲线",
			HelpKeyWord = "shishizijinquxian_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/capitalcurve_32.png",
			ModulePhoto = Resources.capitalcurve_32,
			Width = 1000,
			Height = 600,
			IsAllowShowCopy = false,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// Its help key celuetongjibaobiao_home is also used by TradeSummaryRptView.
		/// TacticMonitorViewPage wraps it in a FormPage host.
		/// </summary>
		public static readonly ModuleItem TacticMonitorView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "ZenleTec.Modules.Trade.Views.TacticMonitorUC,BriviVik.Modules.Trade",
			ModuleTitle = "策略监控",
			HelpKeyWord = "celuetongjibaobiao_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_34_32.png",
			ModulePhoto = Resources.nav_34_32,
			Width = 1200,
			Height = 600,
			IsAllowShowCopy = false,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// It is reached through MonitoresViewPage, which GetMonitoresViewPage returns when isSmart
		/// is false.
		/// </summary>
		public static readonly ModuleItem MonitoresView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "BriviVik.Modules.TradeUnit.Views.MonitoresUC,BriviVik.Modules.TradeUnit",
			ModuleTitle = "监控器",
			HelpKeyWord = "jiankongqipages_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_28_32.png",
			ModulePhoto = Resources.nav_28_32,
			Width = 1200,
			Height = 600,
			IsAllowShowCopy = false,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// It is reached through PatternMonitoresViewPage, which GetMonitoresViewPage returns when
		/// isSmart is true.
		/// </summary>
		public static readonly ModuleItem PatternMonitoresView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "BriviVik.Modules.TradeUnit.Views.PatternMonitoresUC,BriviVik.Modules.TradeUnit",
			ModuleTitle = "模式监控器",
			HelpKeyWord = "moshijiankongpages_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_28_32.png",
			ModulePhoto = Resources.nav_28_32,
			Width = 1200,
			Height = 600,
			IsAllowShowCopy = false,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// The image file TacticSummaryRptView32.png is named differently from the entry, and
		/// ModulePhoto uses the matching resource.
		/// </summary>
		public static readonly ModuleItem TradeSummaryRptView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeStrategy,
			ModuleClass = "BriviVik.Modules.TradeUnit.Views.TradeSummaryRptView,BriviVik.Modules.TradeUnit",
			ModuleTitle = "策略统计表",
			HelpKeyWord = "celuetongjibaobiao_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/TacticSummaryRptView32.png",
			ModulePhoto = Resources.TacticSummaryRptView32,
			Width = 1200,
			Height = 600,
			IsAllowShowCopy = false,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// Privilege 153 and the platform flag are repeated on QuantReadTapeViewPage, not read from
		/// here.
		/// </summary>
		public static readonly ModuleItem QuantReadTapeView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeStrategy,
			ModuleClass = "ZenleTec.Modules.Rpt.Views.QuantReadTapeUC,BriviVik.Modules.Rpt",
			ModuleTitle = "量化看盘",
			HelpKeyWord = "lianghuakanpan_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_35_32.png",
			ModulePhoto = Resources.nav_35_32,
			Width = 1200,
			Height = 600,
			IsAllowShowCopy = false,
			PrivilegeType = (NativePrivilegeType)153,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// Page wrappers from here onward put an earlier view item in Parameters. That item must be
		/// declared above the page, or the array holds null.
		/// </summary>
		public static ModuleItem TradeAssistantViewPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.TradeAssistantView
			},
			ModuleTitle = "交易助手",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_07_01_32.png",
			ModulePhoto = Resources.bar_07_01_32,
			Width = 1200,
			Height = 690,
			IsAllowShowCopy = false,
			PrivilegeType = (NativePrivilegeType)106,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// The page title is the quotes title "行情报价", not the title of the wrapped SuperOrderGroup.
		/// </summary>
		public static ModuleItem SuperOrderPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.SuperOrderGroup
			},
			ModuleTitle = "行情报价",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/place_order_32.png",
			ModulePhoto = Resources.place_order_32,
			Width = 1200,
			Height = 500,
			IsAllowShowCopy = false,
			IsCloseNotPopSave = true
		};

		/// <summary>
		/// It has the same host, size and IsCloseNotPopSave flag as SuperOrderPage. Its title
		/// matches the wrapped HandicapOrderGroup.
		/// </summary>
		public static ModuleItem HandicapOrderPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.HandicapOrderGroup
			},
			ModuleTitle = "盘口下单",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/place_order_32.png",
			ModulePhoto = Resources.place_order_32,
			Width = 1200,
			Height = 500,
			IsAllowShowCopy = false,
			IsCloseNotPopSave = true
		};

		/// <summary>
		/// It is static but not readonly. MainPages captured this instance when the list was built,
		/// so reassigning the field later would not change the list.
		/// </summary>
		public static ModuleItem TacticViewPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.TacticView
			},
			ModuleTitle = "公式管理",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_25_32.png",
			ModulePhoto = Resources.nav_25_32,
			Width = 1200,
			Height = 650,
			IsCloseAsHide = true,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// Its layout and flags match TacticViewPage, including IsCloseAsHide. Only the wrapped
		/// view and the title differ.
		/// </summary>
		public static ModuleItem F10DetailsPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.F10DetailsView
			},
			ModuleTitle = "个股资料",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_25_32.png",
			ModulePhoto = Resources.nav_25_32,
			Width = 1200,
			Height = 650,
			IsCloseAsHide = true,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// BatchOptimizePage repeats the wrapped view's privilege 111 and platform flag by value,
		/// so both entries must be kept in step.
		/// </summary>
		public static ModuleItem BatchOptimizePage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.BatchOptimizeView
			},
			ModuleTitle = "策略优化",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_26_32.png",
			ModulePhoto = Resources.nav_26_32,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false,
			PrivilegeType = (NativePrivilegeType)111,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// This page is built on FormPage, while most wrappers use FormSysPage. The host class
		/// differs between the two.
		/// </summary>
		public static ModuleItem StrategyRunManagerPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.StrategyRunManagerView
			},
			ModuleTitle = "策略运行管理",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_27_32.png",
			ModulePhoto = Resources.nav_27_32,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// Size and image are copied by value from StrategyCreatorView, not read from it.
		/// </summary>
		public static ModuleItem StrategyCreatorPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.StrategyCreatorView
			},
			ModuleTitle = "策略生成器",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_34_24.png",
			ModulePhoto = Resources.bar_34_24,
			Width = 1200,
			Height = 760,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// Its size and image match PatternCreatorView but are written out again, not read from
		/// that item.
		/// </summary>
		public static ModuleItem PatternCreatorPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.PatternCreatorView
			},
			ModuleTitle = "模式生成器",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_34_24.png",
			ModulePhoto = Resources.bar_34_24,
			Width = 1200,
			Height = 760,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// Its size and image match StrategyPatternCreatorView but are written out again, not read
		/// from that item.
		/// </summary>
		public static ModuleItem StrategyPatternCreatorPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.StrategyPatternCreatorView
			},
			ModuleTitle = "生成器",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_34_24.png",
			ModulePhoto = Resources.bar_34_24,
			Width = 1200,
			Height = 760,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// Title and privilege are read from SelectStockView at initialization. If SelectStockView
		/// were moved below this field, this line would throw a NullReferenceException during type
		/// initialization and make the whole class unusable.
		/// </summary>
		public static ModuleItem SelectStockViewPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.SelectStockView
			},
			ModuleTitle = ModuleItemConstant.SelectStockView.ModuleTitle,
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_34_24.png",
			ModulePhoto = Resources.bar_34_24,
			Width = 1200,
			Height = 760,
			IsAllowShowCopy = false,
			PrivilegeType = ModuleItemConstant.SelectStockView.PrivilegeType
		};

		/// <summary>
		/// It repeats the wrapped view's title and SendEvents24 icons by value.
		/// </summary>
		public static ModuleItem GeneralEventManagerPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.GeneralEventManagerView
			},
			ModuleTitle = "事件发送器",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/SendEvents24.png",
			ModulePhoto = Resources.SendEvents24,
			Width = 1200,
			Height = 760,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// It comes last in MainPages, which is built only after this field is set.
		/// </summary>
		public static ModuleItem BasicDataCenterPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.BasicDataCenterView
			},
			ModuleTitle = "数据中心",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_26_32.png",
			ModulePhoto = Resources.nav_26_32,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// It names its own view class, with no Parameters and no ModuleType, so it is not a page
		/// wrapper even though it sits among them.
		/// </summary>
		public static ModuleItem RptTimer = new ModuleItem
		{
			ModuleClass = "BriviVik.Modules.Rpt.Views.RptTimerUC,BriviVik.Modules.Rpt",
			ModuleTitle = "定时报告",
			HelpKeyWord = "dingshibaogao_sys",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/bar_12_24.png",
			ModulePhoto = Resources.bar_12_24,
			Width = 600,
			Height = 440
		};

		/// <summary>
		/// It uses a FormPage host. The page shows nav_27_32, while the wrapped ScreenGoodsView
		/// uses bar_15_32.
		/// </summary>
		public static ModuleItem ScreenGoodsPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.ScreenGoodsView
			},
			ModuleTitle = "策略雷达",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_27_32.png",
			ModulePhoto = Resources.nav_27_32,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false,
			PrivilegeType = (NativePrivilegeType)133,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// Privilege 128 and the platform flag are repeated from StrategyResearchView, in a
		/// FormPage host.
		/// </summary>
		public static ModuleItem StrategyResearchPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.StrategyResearchView
			},
			ModuleTitle = "策略研究",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_27_32.png",
			ModulePhoto = Resources.nav_27_32,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false,
			PrivilegeType = (NativePrivilegeType)128,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// Reads PatternPagesView.ModuleTitle, so PatternPagesView must stay above this field.
		/// </summary>
		public static ModuleItem PatternPagesViewPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.PatternPagesView
			},
			ModuleTitle = ModuleItemConstant.PatternPagesView.ModuleTitle,
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_28_32.png",
			ModulePhoto = Resources.nav_28_32,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// Reads PatternHighFreqConstituteUC.ModuleTitle and has the same ordering requirement.
		/// </summary>
		public static ModuleItem PatternHighFreqConstitutePage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.PatternHighFreqConstituteUC
			},
			ModuleTitle = ModuleItemConstant.PatternHighFreqConstituteUC.ModuleTitle,
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_28_32.png",
			ModulePhoto = Resources.nav_28_32,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// MainPages lists this wrapper, so it must stay declared above that list.
		/// </summary>
		public static ModuleItem PositionMonitorViewPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.PositionMonitorView
			},
			ModuleTitle = "头寸监控",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_28_32.png",
			ModulePhoto = Resources.nav_28_32,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false,
			PrivilegeType = (NativePrivilegeType)109,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// It uses a FormPage host, like StrategyRunManagerPage, and sets no privilege.
		/// </summary>
		public static ModuleItem TacticMonitorViewPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.TacticMonitorView
			},
			ModuleTitle = "策略监控",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_34_32.png",
			ModulePhoto = Resources.nav_34_32,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// GetMonitoresViewPage reads this field on every call, so if this non-readonly field is
		/// reassigned, later calls return the new object.
		/// </summary>
		public static ModuleItem MonitoresViewPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.MonitoresView
			},
			ModuleTitle = "监控器",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_28_32.png",
			ModulePhoto = Resources.nav_28_32,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// This is the isSmart == true result of GetMonitoresViewPage, and it is reassignable in
		/// the same way as MonitoresViewPage.
		/// </summary>
		public static ModuleItem PatternMonitoresViewPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.PatternMonitoresView
			},
			ModuleTitle = "模式监控器",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_28_32.png",
			ModulePhoto = Resources.nav_28_32,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// Privilege 153 is repeated from QuantReadTapeView, in a FormPage host.
		/// </summary>
		public static ModuleItem QuantReadTapeViewPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.QuantReadTapeView
			},
			ModuleTitle = "量化看盘",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_35_32.png",
			ModulePhoto = Resources.nav_35_32,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false,
			PrivilegeType = (NativePrivilegeType)153,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// Its 900 height matches FmAlgorithmTradeCenter. MainPages lists this wrapper.
		/// </summary>
		public static ModuleItem AlgorithmTradePage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.FmAlgorithmTradeCenter
			},
			ModuleTitle = "算法中心",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_29_32.png",
			ModulePhoto = Resources.nav_29_32,
			Width = 1200,
			Height = 900,
			IsAllowShowCopy = false,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// The image path uses "Toolbar" with a lowercase b, while other entries use "ToolBar". The
		/// photo is nav_33_32, whereas the image file is named bar_33_32.png.
		/// </summary>
		public static ModuleItem HighFrequencyAnalysisPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.HighFrequencyAnalysis
			},
			ModuleTitle = "高频分析",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Toolbar/bar_33_32.png",
			ModulePhoto = Resources.nav_33_32,
			Width = 1200,
			Height = 650
		};

		/// <summary>
		/// The help key and image are repeated from AccountAnalysis, but the page size is 1200 by
		/// 650.
		/// </summary>
		public static ModuleItem AccountAnalysisPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.AccountAnalysis
			},
			ModuleTitle = "投资分析",
			HelpKeyWord = "zhanghuheganggan_accountanalysis",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_24_32.png",
			ModulePhoto = Resources.nav_24_32,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// It sets IsCloseNotPopSave but leaves IsAllowShowCopy unset, unlike most wrappers, so
		/// that property keeps its default.
		/// </summary>
		public static ModuleItem AccountPagesPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.AccountPages
			},
			ModuleTitle = "账户透视",
			HelpKeyWord = "zhanghuhelishi_accounttestanaly",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_32_32.png",
			ModulePhoto = Resources.nav_32_32,
			Width = 1200,
			Height = 650,
			IsCloseNotPopSave = true
		};

		/// <summary>
		/// Reads TradeSimulator.ModuleTitle, so TradeSimulator must stay above this field.
		/// </summary>
		public static ModuleItem TradeSimulatorPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormSysPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.TradeSimulator
			},
			ModuleTitle = ModuleItemConstant.TradeSimulator.ModuleTitle,
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_32_32.png",
			ModulePhoto = Resources.nav_32_32,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false,
			IsCloseNotPopSave = true
		};

		/// <summary>
		/// It is the first entry in MainPages. It is readonly, unlike most page wrappers above it,
		/// so the field cannot be pointed at another object.
		/// </summary>
		public static readonly ModuleItem FormQuotePage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.QuotesGroup
			},
			ModuleTitle = "行情报价",
			HelpKeyWord = "hangqingbaojia_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_04_32.png",
			ModulePhoto = Resources.nav_04_32,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false,
			IsCloseNotPopSave = true,
			PrivilegeType = (NativePrivilegeType)112
		};

		/// <summary>
		/// It has no IsCloseNotPopSave, unlike FormQuotePage and FormIndexQuotePage. Its help key
		/// txingbaojia_home differs from the wrapped group's.
		/// </summary>
		public static readonly ModuleItem FormTQuotePage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.OptionQuotesGroup
			},
			ModuleTitle = "T型报价",
			HelpKeyWord = "txingbaojia_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/T_quote_32.png",
			ModulePhoto = Resources.T_quote_32,
			PrivilegeType = (NativePrivilegeType)112,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// The help key zhishubaojia_home differs from IndexQuotesGroup's. MainPages holds
		/// IndexQuotesGroup itself, not this wrapper.
		/// </summary>
		public static readonly ModuleItem FormIndexQuotePage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.IndexQuotesGroup
			},
			ModuleTitle = "指数报价",
			HelpKeyWord = "zhishubaojia_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_04_32.png",
			ModulePhoto = Resources.nav_04_32,
			PrivilegeType = (NativePrivilegeType)112,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false,
			IsCloseNotPopSave = true
		};

		/// <summary>
		/// No ModulePhoto is set on this item, unlike its page wrapper below.
		/// </summary>
		public static readonly ModuleItem UserWorkspaces = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFunc,
			ModuleClass = "CalvaVia.View.Common.UserWorkspace,CalvaVia",
			Parameters = new object[]
			{
				true
			},
			ModuleTitle = "系统应用",
			HelpKeyWord = "xitongyingyong_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/system_app_16.png",
			IsAllowShowCopy = false,
			Width = 1200,
			Height = 650
		};

		/// <summary>
		/// It adds ModulePhoto and repeats the title, help key and image of UserWorkspaces by
		/// value.
		/// </summary>
		public static readonly ModuleItem UserWorkspacesPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormPage,BelriVia.Core",
			Parameters = new object[]
			{
				ModuleItemConstant.UserWorkspaces
			},
			ModuleTitle = "系统应用",
			HelpKeyWord = "xitongyingyong_home",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/ToolBar/system_app_16.png",
			ModulePhoto = Resources.system_app_16,
			Width = 1200,
			Height = 650,
			IsAllowShowCopy = false
		};

		/// <summary>
		/// IsUserCustom is set only on this entry. There is no Parameters array and no size.
		/// </summary>
		public static readonly ModuleItem CustomPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormPage,BelriVia.Core",
			ModuleTitle = Resources.CustomPage,
			ModuleImage = ComponentResourcesPath + CustomPageImage,
			ModulePhoto = Resources.nav_01_32,
			IsUserCustom = true
		};

		/// <summary>
		/// There is no Parameters array and no size.
		/// </summary>
		public static readonly ModuleItem OpenCustomPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormPage,BelriVia.Core",
			ModuleTitle = Resources.OpenCustomPage,
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_02_32.png",
			ModulePhoto = Resources.nav_02_32
		};

		/// <summary>
		/// No ModuleType and no image are set. It names a type in the assembly ending in .DC.
		/// </summary>
		public static readonly ModuleItem BasicDataQueryResultView = new ModuleItem
		{
			ModuleClass = "ZenleTec.Modules.Rpt.Views.BasicDataQueryResultView,BriviVik.Modules.Rpt.DC",
			ModuleTitle = "基础数据查询结果",
			HelpKeyWord = "jichushujuchaxun_rst",
			Width = 1120,
			Height = 600
		};

		/// <summary>
		/// It is a result window with the 1120 by 600 size that is also used by
		/// BasicDataQueryResultView and TradeUnitTimeApplyHistoryView.
		/// </summary>
		public static readonly ModuleItem SlidingOptimizeResulView = new ModuleItem
		{
			ModuleClass = "BriviVik.Modules.Rpt.Views.SlidingOptimizeResultUC,BriviVik.Modules.Rpt",
			ModuleTitle = "递进优化结果",
			HelpKeyWord = "yidongchuangkouyouhua_rst",
			Width = 1120,
			Height = 600,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// Its title matches AccountAnalysis. PortfolioReportViewPage copies most of its display
		/// fields, so it must stay above that page.
		/// </summary>
		public static readonly ModuleItem PortfolioReportView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeStrategy,
			ModuleClass = "BriviVik.Modules.Rpt.Views.PortfolioReportUC,BriviVik.Modules.Rpt",
			ModuleTitle = "投资分析",
			HelpKeyWord = "touzizuhebaogao_rpt",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_24_32.png",
			ModulePhoto = Resources.nav_24_32,
			Width = 1200,
			Height = 760
		};

		/// <summary>
		/// It sets IsCloseNotSave, a different property from the IsCloseNotPopSave used by the page
		/// wrappers, and privilege 110.
		/// </summary>
		public static readonly ModuleItem MulStrategyReportsView = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeStrategy,
			ModuleClass = "BriviVik.Modules.Rpt.Views.MulStrategyReportsUC,BriviVik.Modules.Rpt",
			ModuleTitle = "策略报告",
			HelpKeyWord = "celuebaogao_rpt",
			IsCloseNotSave = true,
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/nav_24_32.png",
			ModulePhoto = Resources.nav_24_32,
			Width = 1200,
			Height = 760,
			PrivilegeType = (NativePrivilegeType)110
		};

		/// <summary>
		/// Every display field is copied from PortfolioReportView when this class is initialized,
		/// so PortfolioReportView must stay above. A later change to the view's properties is not
		/// reflected here. PortfolioReportView sets no PrivilegeType, so this copies that
		/// property's default.
		/// </summary>
		public static readonly ModuleItem PortfolioReportViewPage = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Page.FormPage,BelriVia.Core",
			HelpKeyWord = "touzizuhebaogao_home",
			Parameters = new object[]
			{
				ModuleItemConstant.PortfolioReportView
			},
			ModuleTitle = ModuleItemConstant.PortfolioReportView.ModuleTitle,
			ModuleImage = ModuleItemConstant.PortfolioReportView.ModuleImage,
			ModulePhoto = ModuleItemConstant.PortfolioReportView.ModulePhoto,
			Width = ModuleItemConstant.PortfolioReportView.Width,
			Height = ModuleItemConstant.PortfolioReportView.Height,
			PrivilegeType = ModuleItemConstant.PortfolioReportView.PrivilegeType
		};

		/// <summary>
		/// It is a result window with no ModuleType, carrying the platform flag.
		/// </summary>
		public static readonly ModuleItem TradeUnitTimeApplyHistoryView = new ModuleItem
		{
			ModuleClass = "BriviVik.Modules.TradeUnit.Views.TradeUnitTimeApplyHistoryUC,BriviVik.Modules.TradeUnit",
			ModuleTitle = "定时优化应用参数记录",
			HelpKeyWord = "yingyongcanshu_rpt",
			Width = 1120,
			Height = 600,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// It sets IsCloseNotSave like MulStrategyReportsView, but has no image or group.
		/// </summary>
		public static readonly ModuleItem StrategyDetailView = new ModuleItem
		{
			ModuleClass = "ZenleTec.Modules.Rpt.Views.StrategyDetailUC,BriviVik.Modules.Rpt",
			ModuleTitle = "详细报告",
			HelpKeyWord = "celuebaobiao_rpt",
			IsCloseNotSave = true,
			Width = 1200,
			Height = 600
		};

		/// <summary>
		/// It sets both IsCloseNotSave and the platform flag, at 1200 by 600.
		/// </summary>
		public static readonly ModuleItem OptimizeResultView = new ModuleItem
		{
			ModuleClass = "BriviVik.Modules.Rpt.Views.OptimizeResultView,BriviVik.Modules.Rpt",
			ModuleTitle = "参数优化报告",
			HelpKeyWord = "celueyouhuajie_rpt",
			IsCloseNotSave = true,
			Width = 1200,
			Height = 600,
			IsPlatformTypeLimit = true
		};

		/// <summary>
		/// No image or ModuleType is set. The default size is 720 by 500.
		/// </summary>
		public static readonly ModuleItem Settings = new ModuleItem
		{
			ModuleClass = "BelriVia.Core.View.Setting,BelriVia.Core",
			ModuleTitle = "系统设置",
			HelpKeyWord = "xitongjichu_systemset",
			Width = 720,
			Height = 500
		};

		/// <summary>
		/// The ServerConnecting image and photo appear only on this entry. Its help key sits under
		/// the system set, like Settings.
		/// </summary>
		public static readonly ModuleItem QuoteServerUC = new ModuleItem
		{
			ModuleClass = "BriviVik.Modules.Common.View.QuoteServer.QuoteServerUC,BriviVik.Modules.Common",
			ModuleTitle = "行情服务器",
			HelpKeyWord = "xitongjichu_quoteset",
			ModuleImage = ModuleItemConstant.ComponentResourcesPath + "Resources/Navigation/ServerConnecting.png",
			ModulePhoto = Resources.ServerConnecting,
			Width = 800,
			Height = 480
		};

		/// <summary>
		/// These setting groups must be declared above the settings items that reference them.
		/// </summary>
		public static ModuleType ModuleTypeBaseSettings = new ModuleType
		{
			ModuleTitle = Resources.BaseSettings,
			ModuleImage = Resources.BaseSet
		};

		/// <summary>
		/// It reuses the QouteSet image, the same one used by ModuleTypeQouteSettings. Only
		/// FacadeSettings points at this group.
		/// </summary>
		public static ModuleType ModuleTypeFace = new ModuleType
		{
			ModuleTitle = Resources.FacadeSettings,
			ModuleImage = Resources.QouteSet
		};

		/// <summary>
		/// Its title resource is also used as the title of PermissionSettings.
		/// </summary>
		public static ModuleType ModuleTypePermission = new ModuleType
		{
			ModuleTitle = Resources.PermissionSettings,
			ModuleImage = Resources.PermissionSet
		};

		/// <summary>
		/// The security group reuses the DataSet image, the same one used by
		/// ModuleTypeDataSettings.
		/// </summary>
		public static ModuleType ModuleTypeSecurity = new ModuleType
		{
			ModuleTitle = Resources.SecuritySettings,
			ModuleImage = Resources.DataSet
		};

		/// <summary>
		/// Five trade settings items, from AlgoCenterSettings to QuickCoverPositionSettings, share
		/// this object.
		/// </summary>
		public static ModuleType ModuleTypeTradeSettings = new ModuleType
		{
			ModuleTitle = Resources.TradeSettings,
			ModuleImage = Resources.TradeSet
		};

		/// <summary>
		/// The identifier is spelled Qoute and must be used as written. Six quote settings items
		/// point at it.
		/// </summary>
		public static ModuleType ModuleTypeQouteSettings = new ModuleType
		{
			ModuleTitle = Resources.QouteSettings,
			ModuleImage = Resources.QouteSet
		};

		/// <summary>
		/// The title resource GeneralSettings is also used by GenericSettingsTerminal.
		/// </summary>
		public static readonly ModuleItem GenericSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeBaseSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.Setting.BaseSettings.GenericSettingUC,BriviVik.Modules.Smart",
			ModuleTitle = Resources.GeneralSettings,
			ModuleImage = ""
		};

		/// <summary>
		/// The title is a literal string, not a resource. The class is in the core assembly.
		/// </summary>
		public static readonly ModuleItem UserInfo = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeBaseSettings,
			ModuleClass = "BelriVia.Core.View.Common.UserInfoUC,BelriVia.Core",
			ModuleTitle = "用户信息",
			ModuleImage = ""
		};

		/// <summary>
		/// It has the base settings group, a resource title and an empty image, like its
		/// neighbours.
		/// </summary>
		public static readonly ModuleItem SoundSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeBaseSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.Setting.BaseSettings.SoundSettingsUC,BriviVik.Modules.Smart",
			ModuleTitle = Resources.SoundSettings,
			ModuleImage = ""
		};

		/// <summary>
		/// Its title comes from Resources.KeyboardShortcut.
		/// </summary>
		public static readonly ModuleItem KeyboardSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeBaseSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.Setting.BaseSettings.KeyboardShortcutUC,BriviVik.Modules.Smart",
			ModuleTitle = Resources.KeyboardShortcut,
			ModuleImage = ""
		};

		/// <summary>
		/// It is grouped under ModuleTypeFace, and its title comes from Resources.ThemeSettings.
		/// </summary>
		public static readonly ModuleItem FacadeSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeFace,
			ModuleClass = "BriviVik.Modules.Smart.Views.FacadeSettings,BriviVik.Modules.Smart",
			ModuleTitle = Resources.ThemeSettings,
			ModuleImage = ""
		};

		/// <summary>
		/// It uses the same Resources.PermissionSettings string as the ModuleTypePermission group
		/// title.
		/// </summary>
		public static readonly ModuleItem PermissionSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypePermission,
			ModuleClass = "BriviVik.Modules.Smart.Views.Setting.PermissionSettings.PermissionSettingsUC,BriviVik.Modules.Smart",
			ModuleTitle = Resources.PermissionSettings,
			ModuleImage = ""
		};

		/// <summary>
		/// It uses the same Resources.SecuritySettings string as the ModuleTypeSecurity group
		/// title.
		/// </summary>
		public static readonly ModuleItem SecuritySettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeSecurity,
			ModuleClass = "BriviVik.Modules.Smart.Views.SecuritySettings,BriviVik.Modules.Smart",
			ModuleTitle = Resources.SecuritySettings,
			ModuleImage = ""
		};

		/// <summary>
		/// It is grouped under base settings, although its class sits in the data-settings
		/// namespace.
		/// </summary>
		public static readonly ModuleItem ChangPwd = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeBaseSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.Setting.DataSettings.ChangPwdUC,BriviVik.Modules.Smart",
			ModuleTitle = Resources.ChangPwd,
			ModuleImage = ""
		};

		/// <summary>
		/// It is the first of five items that share ModuleTypeTradeSettings.
		/// </summary>
		public static readonly ModuleItem AlgoCenterSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTradeSettings,
			ModuleClass = "ZenleTec.Modules.Trade.Views.TradeCenter.AlgoCenterSettingUC,BriviVik.Modules.Trade",
			ModuleTitle = Resources.AlgoCenterSetting,
			ModuleImage = ""
		};

		/// <summary>
		/// Its class lives in the assembly also named by F10DetailsView.
		/// </summary>
		public static readonly ModuleItem RiskManageSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTradeSettings,
			ModuleClass = "ZenleTec.Modules.Sys.Views.RiskManagementUC,BriviVik.Modules.Sys",
			ModuleTitle = Resources.RiskManage,
			ModuleImage = ""
		};

		/// <summary>
		/// Its class lives in the same assembly as the trade unit views above.
		/// </summary>
		public static readonly ModuleItem ProgramTradeSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTradeSettings,
			ModuleClass = "BriviVik.Modules.TradeUnit.Views.ProgramTradeSysSettingUC,BriviVik.Modules.TradeUnit",
			ModuleTitle = Resources.ProgramTrade,
			ModuleImage = ""
		};

		/// <summary>
		/// It has the trade settings group, a resource title and an empty image.
		/// </summary>
		public static readonly ModuleItem AllTradeSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTradeSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.Setting.TradeSettings.AllTradeSettingsUC,BriviVik.Modules.Smart",
			ModuleTitle = Resources.AllTradeSettings,
			ModuleImage = ""
		};

		/// <summary>
		/// It has the trade settings group, a resource title and an empty image.
		/// </summary>
		public static readonly ModuleItem MutiAccTradeSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTradeSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.Setting.TradeSettings.MutiAccTradeSettingsUC,BriviVik.Modules.Smart",
			ModuleTitle = Resources.MutiAccTradeSettings,
			ModuleImage = ""
		};

		/// <summary>
		/// It is the last item that uses ModuleTypeTradeSettings.
		/// </summary>
		public static readonly ModuleItem QuickCoverPositionSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeTradeSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.QuickCoverPositionSettings,BriviVik.Modules.Smart",
			ModuleTitle = Resources.QuickCoverPositionSettings,
			ModuleImage = ""
		};

		/// <summary>
		/// It is the first of six items that share ModuleTypeQouteSettings.
		/// </summary>
		public static readonly ModuleItem QuoteSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQouteSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.Setting.QuoteSettings.QuoteSettingsUC,BriviVik.Modules.Smart",
			ModuleTitle = Resources.QuoteSettings,
			ModuleImage = ""
		};

		/// <summary>
		/// Its title comes from Resources.TimeSaleSettings.
		/// </summary>
		public static readonly ModuleItem TimeSaleSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQouteSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.Setting.QuoteSettings.TimeSaleSettingsUC,BriviVik.Modules.Smart",
			ModuleTitle = Resources.TimeSaleSettings,
			ModuleImage = ""
		};

		/// <summary>
		/// Its title comes from Resources.KLineSettings.
		/// </summary>
		public static readonly ModuleItem KLineSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQouteSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.Setting.QuoteSettings.KLineSettingsUC,BriviVik.Modules.Smart",
			ModuleTitle = Resources.KLineSettings,
			ModuleImage = ""
		};

		/// <summary>
		/// It is a quote settings item with an empty image, like its neighbours.
		/// </summary>
		public static readonly ModuleItem CustomQuoteSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQouteSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.CustomQuoteSettings,BriviVik.Modules.Smart",
			ModuleTitle = Resources.CustomQuoteSettings,
			ModuleImage = ""
		};

		/// <summary>
		/// Its title is a literal string, unlike the resource titles around it.
		/// </summary>
		public static readonly ModuleItem CustomFieldSetting = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQouteSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.CustomQuoteFields,BriviVik.Modules.Smart",
			ModuleTitle = "自定义分组",
			ModuleImage = ""
		};

		/// <summary>
		/// It is the last quote settings item before GenericSettingsTerminal and MainPages.
		/// </summary>
		public static readonly ModuleItem GlobalContractSettings = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeQouteSettings,
			ModuleClass = "BriviVik.Modules.Smart.Views.CommoditySettings,BriviVik.Modules.Smart",
			ModuleTitle = Resources.GlobalContractSettings,
			ModuleImage = ""
		};

		/// <summary>
		/// It shares its title with GenericSettings. ModuleClass points to a different type and
		/// assembly.
		/// </summary>
		public static readonly ModuleItem GenericSettingsTerminal = new ModuleItem
		{
			ModuleType = ModuleItemConstant.ModuleTypeBaseSettings,
			ModuleClass = "MarketAnalysis.View.Setting.GenericSettingUC,SELREREX.MarketAnalysis",
			ModuleTitle = Resources.GeneralSettings,
			ModuleImage = ""
		};

		/// <summary>
		/// The list holds the same shared instances as the fields, in the given order, and it is
		/// built last so every entry is already set. It mixes page wrappers with two group items
		/// (IndexQuotesGroup and OptionQuotesGroup) that are not page wrappers. The list itself is
		/// mutable, so Add or Remove changes it for every caller.
		/// </summary>
		public static readonly List<ModuleItem> MainPages = new List<ModuleItem>
		{
			ModuleItemConstant.FormQuotePage,
			ModuleItemConstant.IndexQuotesGroup,
			ModuleItemConstant.OptionQuotesGroup,
			ModuleItemConstant.TacticViewPage,
			ModuleItemConstant.BatchOptimizePage,
			ModuleItemConstant.PatternPagesViewPage,
			ModuleItemConstant.PositionMonitorViewPage,
			ModuleItemConstant.AlgorithmTradePage,
			ModuleItemConstant.PortfolioReportViewPage,
			ModuleItemConstant.AccountPagesPage,
			ModuleItemConstant.TradeSimulatorPage,
			ModuleItemConstant.BasicDataCenterPage
		};
	}
}
