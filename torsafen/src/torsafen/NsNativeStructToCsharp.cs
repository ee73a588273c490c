using System;
using System.Collections.Generic;
using torsafen;

namespace torsafen {

	//内码。
	public struct NativeCodeID : IComparable<NativeCodeID> {

		public long id;
		public string code;
		public NativeExchange exch;
		public NativeCategory category;

		public NativeCodeID(string code, NativeExchange exch, long id) {
			this.code = code;
			this.exch = exch;
			this.id = id;
			// Every value built with this constructor is tagged as futures, so IsStockOption
			// returns false until category is set by hand.
			this.category = NativeCategory.CategoryFutures;
		}

		//role:获取hash值;
		//ret:hash值;
		public override int GetHashCode() {
			String str;
			// An id of 0 means no numeric code, so the hash falls back to the code string. Hashing
			// stays consistent with CompareTo only where equal ids, or equal codes with id 0, are
			// treated as equal.
			if (id == 0 && null != code) {
				str = code;
				return str.GetHashCode();
			} else {
				return id.GetHashCode();
			}
		}

		//role: ReferenceCode
		//ret: code
		public override string ToString() {
			return code;
		}

		//判断是否是沪深交易所的期权。
		public bool IsStockOption() {
			// This is true only for the options category on SZSE or SSE; options on any other
			// exchange give false.
			if ((NativeCategory.CategoryOptions == category) &&
				(exch == NativeExchange.SZSE || exch == NativeExchange.SSE)) {

				return true;
			} else {
				return false;
			}
		}

		public int CompareTo(NativeCodeID rhs) {
			// Two nonzero equal ids compare as equal whatever their code, exchange or category. An
			// id of 0 never matches here and falls through to the field-by-field order.
			if (rhs.id != 0 && rhs.id == id) { return 0; }
			// The order is exchange, then category, then code, and each test compares rhs against
			// this, so the sort runs in descending order of these fields.
			if (rhs.exch == this.exch) {
				if (rhs.category == this.category) {
					// A null code on rhs sorts this entry after it, and a null on this sorts it
					// first, so a null code never reaches string.CompareTo.
					if (null == rhs.code) { return 1; }
					if (null == this.code) { return -1; }
					return rhs.code.CompareTo(code);
				}
				return rhs.category.CompareTo(category);
			} else {
				return rhs.exch.CompareTo(exch);
			}
		}
	}

	//标记信息。
	public class NativeMarkSymbolInfo {
		//路标层index;
		public int layerId;
		//ID
		public NativeCodeID codeId;
	}

	//路标层数据。
	public class NativePlotValue {
		//路标层index;
		public int layerId;
		//值。
		public double value;
	}

	//路标层文本数据。
	public class NativePlotString {
		//路标层index;
		public int layerId;
		//值。
		public string value;
	}

	//保证金率详情。
	public class NativeMarginRateDetail {
		//类型。
		public FeeModelType modelType;
		//多头保证金率。
		public double longMargin;
		//空头保证金率。
		public double shortMargin;

		//构造函数。
		public NativeMarginRateDetail() {
			// The rates start at 0, so an unfilled detail charges no margin rather than holding
			// garbage.
			longMargin = 0;
			shortMargin = 0;
		}
    }

	//保证金率。
	public class NativeMarginRate {
		//内码标识。
		public NativeCodeID codeId;
		//保证金详情。
		public NativeMarginRateDetail detail;
	}

	//手续费率详情。
	public class NativeCommissionRateDetail {
		//手续费模式。
		public FeeModelType modelType;
		//开仓手续费。
		public double open;
		//平仓手续费。
		public double close;
		//平今仓手续费。
		public double closeToday;

		//构造函数。
		public NativeCommissionRateDetail() {
			// The fees start at 0, so an unfilled detail adds no commission.
			this.open = 0;
			this.close = 0;
			this.closeToday = 0;
		}
	}

	//手续费率。
	public class NativeCommissionRate {
		//内码。
		public NativeCodeID codeId;
		//详情。
		public NativeCommissionRateDetail detail;
    }

	//回测品种配置参数。
	public class NativeInstrumentTradeSetting {
		//资金利率。
		public double dInterestRate;

		//滑点类型。
		public int nSlippageType;
		//滑点。
		public double dSlippage;

		//保证金详情。
		public NativeMarginRateDetail marginRate;
		//手续费详情。
		public NativeCommissionRateDetail commissionRate;
	}

	//开始和结束时间。
	public class BeginEndTime {

		//开始时间。
		public long nBeginTime;
		//结束时间。
		public long nEndTime;

		//构造初始化。
		public BeginEndTime(long beginTime, long endTime) {
			this.nBeginTime = beginTime;
			this.nEndTime = endTime;
		}
	}

	//输入光标的位置。
	public class CursorPos {
		//光标的位置（行）。
		public int nCursorRow;
		//光标的位置（列）。
		public int nCursorColumn;
	}

	//策略标识。
	public class CNativeStrategyKey {
		//创建者。
		public string author;
		//策略名称。
		public string strName;
		//策略类别。
		public NativeStrategyType type;
	}

	/**
	*行号列号匹配的查询信息。
	*@date  : 20150723
	*/
	public class NativeQueryResult {
		//行号
		public int nLineNum;
		//列号
		public int nColumnNum;
		//匹配的文本
		public string strContent;
		//对应的策略Key
		public CNativeStrategyKey strategyKey;
	}

	//单行编译错误提示信息。
	public class NativeLineErrorMsg {
		//错误或者提示的行号。
		public int nLineNum;
		//策略名。
		public NativeStrategyType eStrategyType;
		//策略代码。
		public string strStrategyCode;
		//提示消息编号。
		public int nMsgNum;
		//提示消息。
		public string strMsg;
	}

	//编译信息。
	public class NativeCompilerError {
		//错误提示信息数组。
		public List<NativeLineErrorMsg> arrayErrMsg = new List<NativeLineErrorMsg>();
		//警告提示信息数组。
		public List<NativeLineErrorMsg> arrayWarnMsg = new List<NativeLineErrorMsg>();
		//作者。
		public string author = "";
    }

	//响应处理结果。
	public class NativeError {
		//错误码:0为成功,非0失败 由枚举 NativeErrCode 给出具体错误;
		public NativeErrCode no;
		//错误信息: API调用相关的说明;
		public string note;

		//构造函数。
		public NativeError(NativeErrCode errNo, string errMsg) { this.no = errNo; this.note = errMsg; }
		/// <summary>
		/// The parameterless constructor starts out as success, so a caller that reports an error
		/// must set no.
		/// </summary>
		public NativeError() { this.no = NativeErrCode.EN_OK; this.note = "成功"; }
		/// <summary>
		/// This is true only for EN_OK. Any other code, including one built with the two-argument
		/// constructor, counts as failure.
		/// </summary>
		public bool Succcess { get { return (NativeErrCode.EN_OK == no ? true : false); } }
    }

	//用户注册参数。
	public class NativeReqSignupField {
		//会员标识;
		public string userId;
		//会员密码;
		public string passwd;
		//接口版本:52;
		public string version;
		//姓名;
		public string name;
		//性别:0:男,1:女;
		public sbyte gender;
		//生日:YYYYMMDD;
		public string birthday;
		//国家;
		public string country;
		//地域;
		public string region;
		//电话;
		public string tel;
		//邮箱;
		public string email;
		//即时通讯账号;
		public string im;
		//地址;
		public string address;
		//邮编;
		public string postCode;
		//证件类别;
		public sbyte cardType;
		//证件号码,与证件类型配置使用;
		public string cardNo;
		//备注:个性签名;
		public string record;
		//公司;
		public string company;
		//职位;
		public string position;
		//IP地址:客户端IP地址;
		public string ip;
	}
	//用户登陆参数。
	public class NativeLoginReq {
		//会员标识;
		public string userId;
		//会员密码;
		public string passwd;
		//接口版本:52;
		public string version;
    }
	//用户登出参数。
	public class NativeReqLogoutField {
		//会员标识;
		public string userId;
		//会员密码;
		public string passwd;
		//平台类型;
		public NativePlatformType platformType;
		//接口版本:52;
		public string version;
    }

	//会员权限参数。
	public class NativeReqUserPrivilegeField {
		//会员标识;
		public string userId;
		//会员密码;
		public string passwd;
		//平台类型;
		public NativePlatformType platformType;
		//协议版本,默认为空;
		public string version;
    }
	//账户权限参数。
	public class NativeReqTradeAccountPrivilegeField {
		//交易账户标识;
		public string tradeId;
		//交易通道;
		public int comdId;
		public override bool Equals(object src) {
			if (null == src) { return false; }
			// The direct cast throws InvalidCastException when src is a different type rather than
			// returning false.
			NativeReqTradeAccountPrivilegeField lhs = (NativeReqTradeAccountPrivilegeField)src;
			// The string == operator compares tradeId by value, and two null tradeIds count as
			// equal.
			if (this.tradeId == lhs.tradeId && this.comdId == lhs.comdId) { return true; }
			return false;
		}
		public override int GetHashCode() {
			// The hash joins the same two fields that Equals uses, with a separator between them.
			// A null tradeId adds as an empty string, so "@5" hashes the same as an empty tradeId
			// with comdId 5.
			return (tradeId + "@" + comdId.ToString()).GetHashCode();
		}
	}
	//权限详情对象。
	public class NativePrivilegeField {
		//权限类型：对应NativePrivilegeType;
		public NativePrivilegeType type;
		//标识码;
		public string code;
		//权限描述;
		public string description;
		//权限值;
		public long value;
		//限制开始时间:yyyymmddhhmmss;
		public long openTime;
		//限制结束时间:yyyymmddhhmmss;
		public long expireTime;
		//是否可用:false:不可用 true:可用;
		public bool valid;
		//收费方式:收费方式;
		public string useType;
		//备注;
		public string note;
		public NativePrivilegeField() {
			this.valid = false;
		}
	}
	//会员权限响应对象。
	public class NativeRspUserPrivilegeField {
		//会员标识;
		public string userId;
		//平台类型;
		public NativePlatformType platformType;
		//版本号: 默认-1;
		public string version;
		//功能权限等;
		public NativePrivilegeField[] functions;    //obj array
    }
	//账户权限响应对象。
	public class NativeRspTradeAccountPrivilegeField {
		//交易账户标识;
		public string tradeId;
		//交易通道;
		public int comdId;
		//版本号: 默认-1;
		public string version;
		//功能权限等;
		public NativePrivilegeField[] functions;    //obj array

		public void reset(NativeRspTradeAccountPrivilegeField src) {
			if (null != src) {
				this.tradeId = src.tradeId;
				this.comdId = src.comdId;
				this.version = src.version;
				// The functions array is shared by reference with src, not copied, so a later
				// change to an element shows through both objects. A null src leaves every field
				// unchanged.
				this.functions = src.functions;
			}
		}
	}

	//行情链接状态。
	public class NativeQuoteStatus {
		//状态值.
		//NSS_Closed  = 0, 连接已经断开，或者未连接
		//NSS_Logining= 1, 连接正在登录
		//NSS_Logined = 2, 完成登录动作
		//NSS_Ready   = 3, 行情服务准备好
		//NSS_Error   = 4  发生错误
		public NativeServerStatus status;
		//错误信息。
		public NativeError err;
	}

	//行情链接参数
	public class NativeQuoteChannel {
		//通道名称.
		public string name;
		//通道建议服务的市场.
		public NativeServiceType serviceType;
		//数据源协议类型的大类.
		public NativeQSrcSrvType interfaceType;
		//链接支持的市场. from NativeMarketType
		public List<NativeMarketType> supportMarkets;
		//通道的ID.
		public string brokerID;
		//链接地址，可以包括ip:port.
		public string address;
		//用户名称。.
		public string user;
		//用户密码.
		public string password;
		//是否是交易用户的通道.
		public bool isUserChannel;
		//状态,使用枚举值from NativeServerStatus.
		public NativeServerStatus status;
	}

	//服务器标识
	public class NativeServerID {
		//服务类型from NativeServiceType.
		public NativeServiceType service_type;
		//市场类型from NativeMarketType.
		public List<NativeMarketType> market_type;
		//通道ID,只有实时行情的通道ID必须大于0,这里是brokerid.
		public long id;
	}

	//行情数据截取。
	public class NativeDataRange {
		//内码标识。
		public NativeCodeID CodeID;
		//K线类型。
		public uint Term;
		//数据范围类型。
		public NativeDataRangeType RangeType;
		//数据范围数量。
		public long RangeValue;
		//数据范围单位。
		public long RangeUnit;
		//备用标志。
		public int flag;
	}

	/**
	*查询请求的参数。
	*@date  : 20150602
	*/
	public class NativeMDQuery {
		//内码标识。
		public NativeCodeID codeID;
		//开始时间。
		public long nBeginTime;
		//结束时间。
		public long nEndTime;
		//请求的最大条数。
		public long nMaxCount;
		//备用参数。
		public int nFlag;
	}

	/**
	*获取K线数据时的K线类型。
	*@date  : 20150724
	*/
	public class NativeKlineCode {
		//内码标识。
		public NativeCodeID codeID;
		//K线类型。
		public NativeTimeType timeType;
	}

	/**
	*清除K线的条件信息。
	*@date  : 20151210
	*/
	public class NativeDelKlineInfo {
		public NativeDelKlineType delType;
		public long time;
	}

	/**
	*一分钟的K线数据。
	*@date  : 20150724
	*/
	public class NativeKLineData {
		//时间。
		public long Time;
		//总成交量。
		public long Vol;
		//开盘价格。
		public double OpenPrice;
		//最高价格。
		public double HighPrice;
		//最低价格。
		public double LowPrice;
		//收盘价格;
		public double ClosePrice;
		//成交金额;
		public double TurnOver;
		//增仓;
		public long OpenInt;
	}
	//行情数据。
	public class NativeQuoteData {
		//名称
		public string Abbreviation;
		//代码
		public string Code;
		//交易所代码码
		public string ExchangeId;
		//品种代码
		public string BigCategory;
		//相对昨结算比例.
		public double ChangeS;
		//相对昨收盘比例.
		public double ChangeC;
		//相对昨收盘涨跌.
		public double Change;
		//结算价.
		public double SettlementPrice;
		//昨持仓.
		public double PreOpenInt;
		//成交额.
		public double DealAmount;
		//涨停价.
		public double UpLimitPrice;
		//跌停价.
		public double DownLimitPrice;
		//内盘
		public double InVol;
		//外盘
		public double OutVol;
		//开仓(买开+卖开)
		public double OpenVol;
		//平仓(买平+卖平)
		public double CloseVol;
		//总成交量.
		public long Volume;
		//持仓.
		public double OpenInterest;
		//实仓数.
		public double OpenIntDiff;
		//委买价.
		public double BidPrice;
		//委买量.
		public long BidVol;
		//委卖价.
		public double AskPrice;
		//委卖量.
		public long AskVol;
		//均价.
		public double AvePrice;
		//高价.
		public double HighPrice;
		//低价.
		public double LowPrice;
		//今开盘.
		public double OpenPrice;
		//昨结算.
		public double PreSettlementPrice;
		//昨收盘.
		public double PreClosePrice;
		//成交量.
		public long NewVol;
		//涨跌幅
		public double ChangePercentage_S;
		//涨跌幅
		public double ChangePercentage_C;
		//成交价.
		public double LastPrice;
		//行情时间.
		public long Time;
	}

	//买卖价量。
	public class NativeBidAsk {
		//是买价。
		public double bid;
		//是卖价。
		public double ask;
		//是买量，大于0时有数据。
		public int bidVol;
		//卖量，大于0时有数据。
		public int askVol;
	}

	//五档行情数据。
	public class NativeDepthMarketData {
		//底层内码。
		public NativeCodeID codeId;

		//时间
		public long time;
		//今开
		public double open;
		//成交
		public double last;
		//最高
		public double high;
		//最低
		public double low;
		//现量
		public long volume;
		//总量
		public long totalVol;
		//持仓
		public double openInt;
		//均价
		public double avgPrice;
		//成交额
		public double totalTurnOver;
		//内盘
		public double insideVol;
		//外盘
		public double outsideVol;
		//今开仓
		public double todayEntryVol;
		//今平仓
		public double todayExitVol;
		//今收
		public double todayClose;
		//结算 股票是0
		public double settlePrice;
		//涨跌
		public double tickChg;
		//状态
		public int status;
		//确定属性是否显示
		public int displayFlag;
		//转换到其他时区所需要的偏移量
		public int timeOffset;
		//涨停 有异常停牌时为0
		public double upperLimit;
		//跌停 有异常停牌时为0
		public double lowerLimit;
		//昨结算 股票是0
		public double preSettlePrice;
		//昨收
		public double preClosePrice;
		//昨持仓量 股票是0
		public double preOpenInt;
		//成交额
		public double turnOver;

		//买卖盘对应档
		public List<NativeBidAsk> bidAsks;
	}

	//Tick数据（商品期货、金融期货以及股票）
	public class NativeTickDeepLevel {
		//是否被清除了。
		public bool bCleared;
		//确定属性是否显示
		public int displayFlag;
		//转换到其他时区所需要的偏移量
		public int timeOffset;
		//状态包括 (NST_Closed        = 0,收盘,无法交易
		//NS_Auctiong       = 1, 集合竞价
		//NST_Pausing    = 2, 暂停中
		//NST_Resuming     = 3, 恢复中
		//NST_Trading      = 4  交易中)
		public int status;

		//唯一标识
		public long id;
		//昨结算
		public double preSettlePrice;
		//昨收
		public double preClosePrice;
		//昨持仓量
		public long preOpenInt;
		//涨停
		public double upperLimit;
		//跌停
		public double lowerLimit;
		//结算
		public double settlePrice;
		//今开
		public double open;
		//今收
		public double todayClose;
		//成交
		public double last;
		//总量
		public long totalVol;
		//持仓
		public long openInt;
		//增仓
		public double OpenIntChg;
		//仓额
		public double openIntAmount;
		//成交额
		public double totalTurnOver;
		//均价
		public double avgPrice;
		//最高
		public double high;
		//最低
		public double low;
		//时间
		public long time;
		//现量
		public long tickVol;

		//赋值为涨跌
		public double tickChg;

		//买盘对应档
		public List<NativeBidAsk> bidAsks;

		//委比
		public double CommitteeThan;
		//委卖
		public double CommitteeSent;
		//今开仓
		public double TodayEntryVol;
		//今平仓
		public double TodayExitVol;
		//内盘
		public long InsideVol;
		//外盘
		public long OutSideVol;
		//增仓幅度
		public double OpenIntChgRange;
	}

	//分时。
	public class NativeTimeSale {
		//时间。
		public long time;
		//价格。
		public double price;
		//均价.
		public double avgPrice;
		//成交额。
		public double turnOver;
		//量。
		public long volume;

		//持仓量。
		public long openInt;
		//增量。
		public long openIntChg;
		//展期收益。
		public double rollover;
	}

	//成交明细。
	public class NativeDealList {
		//成交时间。
		public long time;
		//成交价。
		public double price;
		//成交量。
		public long volume;
		//持仓量。
		public long openInt;
		//增减仓量。
		public long openIntChg;
		//多空标志。
		public long flag;

		//构造函数。
		public NativeDealList() {
			// A flag of 0 is the default when no long or short side is given.
			this.flag = 0;
		}
	}

	//请求数据类型。
	public class NativeTimeSalesReq {
		//对应的内码。
		public NativeCodeID codeid;
		//起始时间。
		public long baseTime;
		//请求天数。
		public int days;
		//是否显示开市时间，1为是，0为否，缺省为0。
		public int flag;
		//中间值类型。
		public NativeTimeSalesCenterType centerType;
	}

	//结算标志。
	public class NativeSellteData {
		//昨结算。
		public double dPreSellteData;
		//昨收。
		public double dPreCloseData;
	}

	//期货内码属性。
	public class NativeFutureProperty {
		//期货类别。
		public NativeFutureCodeType codeType;
		//相对合约。
		public string relativeSymbol;
		//到期时间，utc时间。
		public long expiredUtcTime;
		//品种名称。
		public string categoryName;
	}

	//股票内码属性。
	public class NativeStockProperty {
		//一手股数。
		public int sharesPerHand;
		//数量单位类型。
		public NativeQunantityUnitType unitType;
	}

	//期权内码属性。
	public class NativeOptionProperty {
		//期权类别。
		public NativeOptionType opType;
		//期权类型。
		public NativeOptionStyle opStyle;
		//行权价。
		public double strikePrice;
	}

	//一个交易时间段。
	public class NativeTimePeriod {
		//起始时间。
		public int nBeginTime;

		//结束时间。
		public int nEndTime;
	}

	//一个交易日期段
	public class NativeDatePeriod {
		public int begin;
		public int end;
	}

	//开市时间段,所有开市时间的集合。
	public class NativeTradingTimePeriods {
		//所有开市时间的数组。
		public NativeTimePeriod[] timePeriods;
	}

	/*
	UTC时区下时段，使用utc时间。
	*/
	public class NativeUtcTimePeriod {
		//开始时间。
		public long begin;
		//结束时间。
		public long end;
	}

	//中间值的交易时间分段
	public class NativeTimeSalesPeriod {
		//时间段。
		public List<NativeUtcTimePeriod> periods;
		public int tradingDate;
		public NativeTimeSalesPeriod() {
			// A tradingDate of 0 stands for "not set". The periods list is not created here, so it
			// stays null until someone assigns it.
			tradingDate = 0;
		}
	}

	//分时数据应答包的包头。
	public class NativeTimeSalesRsp {
		//值为1时返回数据是实时数据，否则返回数据是收盘数据;
		public int flag;
		//分时数据的中间值。
		public double centerPrice;
		//返回的数据每天的交易时间段数组。
		public List<NativeTimeSalesPeriod> periods;

		public NativeTimeSalesRsp() {
			// The response starts in closing-data mode with a centre price of 0. The periods list
			// stays null until it is filled.
			this.flag = 0;
			this.centerPrice = 0;
		}
		public bool isRealTimeMode() {
			// Only a flag of exactly 1 counts as real-time; 0 and every other value mean closing
			// data.
			return (0x01 == this.flag? true:false);
		}
	}

	//内码表的内码属性。
	public class NativeMiniCodeProp {
		//一手股数，如果是期货值为1。
		public int handShares;
		//小数位数。
		public int decDigits,
		//最小变动单位。
		minMove,
		//合约乘数。
		contractUnit,
		//交易方式。 0x00000001表示从右往左第1位数, 分别代表：
		//第1位：是否支持国际期货交易权限;
		//第2位：是否支持国际期货平今仓权限;
		//第3位：是否支持外汇交易权限;
		//第4位-第16位：保留;
		//第17位：用户属性，0自定义，1非用户属性;
		//第18位-第32位：保留;
		tradeType,
		//商品分类，0表示商品(包括股票)，1表示指数，2表示虚拟货币合约（参见Constant_Codes.h中分类定义）。
		classification;
		//时区。
		public NativeTimeZone timeZone;
		//期货类别（具体又分三种类型实逐月、虚拟月和永续合约）。
		public NativeFutureCodeType codeType;
		//品种大类交易所。
		public NativeExchange categoryExch;
		//到期时间,UTC时间。
		public long expiredUtcTime;
		//大点价值。
		public double bigPointValue;
		//代码标识。
		public NativeCodeID codeId;
		//品种类型。
		public string categoryCode;

		//用户自定义合约方法(交易方式是否标记自定义码表标识位)。
		public bool isUserCode() {
			// This uses the same bit-17 test as NativeCodeProperty.isUserCode, so the two stay in
			// agreement for the same tradeType value.
			byte flg = (byte)((tradeType >> 16) & 0x01);
			return (0 != flg);
		}

		//构造函数。
		public NativeMiniCodeProp() {
			// handShares starts at 1 to match the rule that futures use 1 share per lot. The other
			// numeric fields start at 0, and the category exchange starts as unknown.
			this.handShares = 1;
			this.decDigits = 0;
			this.minMove = 0;
			this.contractUnit = 0;
			this.tradeType = 0;
			this.classification = 0;
			this.categoryExch = NativeExchange.UnknownExchange;
			this.bigPointValue = 0;
		}
	}

	//代码标识及属性。
	public class NativeCodeProperty {
		//代码标识。
		public NativeCodeID codeId;
		//代码简称。
		public string symbolName;
		//代码描述。
		public string symbolDetail;
		//开市时间的集合。
		public string dealTimes;
		//上市日期，utc时间。
		public long openUtcTime;
		//代码时区。
		public NativeTimeZone region;
		//代码币种类型。
		public NativeMoneyMark currencyID;
		//最小报价单位,比如，价格放大了100倍，则该值为：100。
		public double priceScale;
		//小数位数。
		public int decDigits;
		//最小变动单位。
		public int minMove;
		//合约乘数。
		public double bigPointValue;
		//合约单位。
		public int contractUnit;
		//交易方式。
		public int tradeType;
		//合约保证金率--打包上来的百分比数值。
		public double marginRate;
		//合约保证金标识用来指定保证金收取方式等其他信息。
		public int marginMode;

		// 以上数据，对于所有商品都有效。
		// 当合约类型为国内期货时，有如下数据有效。
		// 当合约类型为国外期货时，没有如下数据。

		//交易日分界线,该值除去100000,个位数十位数和百位数：
		//第0位=0,表示隔夜交易时无周末结算标志,当第0位=1,且第1位=0,第2位=0表示隔夜交易时将周五合并到周六周日结算;
		//当第0位=1,且第1位=0,第2位=1表示周日无交易周日不交易则不合并到周五结算(由程序处理理解);
		//当第0位=1,且第1位=1,第2位=0表示隔夜交易时将周一合并到周日结算,该情况极少出现;
		//当第0位=1,且第1位=1,第2位=1表示隔夜交易时周日不合并周六结算;
		//第4位=1,表示该品种有夜交易;
		//第3位=1,表示该品种跨夜交易,此时第4位应同时为1;
		//第2位=1,且第1位=0,表示周四到周五有一个前日交易日字段;
		//第1位=1,且第0位=0,表示周六到周日有一个前日交易日字段;
		//第1位与第0位同时不为零表示周四与周五，周六与周日公用一个前日交易日字段(由程序处理理解);
		//注:第5位只有直接取该字段时往前挪了5位的数据才可以作用,取该字段不挪位5位的数据无意义;
		public int tradingDayDiv;

		//期货内码扩展属性。
		public NativeFutureProperty futureProperty;
		//期权内码扩展属性。
		public NativeOptionProperty optionProperty;

		//当日的交易时间段数组(可以知道具体有多少时间段)。
		public NativeTradingTimePeriods tradingTimePeriods;

		//基数股数,默认为1。
		public int baseShares;
		//一手股数,默认为1。
		public int handShares;
		//数量差值,默认为1。
		public int incrementalShares;

		//交易单位。
		public NativeQunantityUnitType unitType;

		//用户自定义合约方法(交易方式是否标记自定义码表标识位)。
		public bool isUserCode() {
			// Bit 17, counting from 1, sits at shift 16; a tradeType of 0x00010000 returns true.
			// An arithmetic shift on a negative value still isolates only this bit because of the
			// mask.
			byte flg = (byte)((tradeType >> 16) & 0x01);
			return (0 != flg);
		}

	    //获取期货的换日类型。
	    public NativeNightTradeType nightType(){
		    // Only the last five decimal digits are read as flags; with tradingDayDiv 200005 the
		    // key is 5, bit 0x8 is clear and bit 0x4 is set, so the result is type 2. A key of 0,
		    // or any key with 0x8 set, gives NT_NIGHT_NONE.
		    int key = tradingDayDiv % 100000;
		    if (key != 0 && (key & 0x0008) == 0) {
			    // The casts to NativeNightTradeType assume its members 1 and 2 match the "bit 0x4
			    // clear" and "bit 0x4 set" cases, so renumbering that enum changes this result.
			    byte type = ((key & 0x0004) == 0) ? (byte)1 : (byte)2;
			    return (NativeNightTradeType)type;
		    }
		    return NativeNightTradeType.NT_NIGHT_NONE;
	    }

	    //设置期货换交易日类型。
	    public void setNightType(NativeNightTradeType type) {
		    // Integer division then multiplication clears the lower five decimal digits and keeps
		    // the higher part; 312345 becomes 300000 before the new flags are added.
		    int key = tradingDayDiv / 100000 * 100000;
		    tradingDayDiv = key;
		    // FRIDAY sets 0x1 and SUNDAY sets 0x1|0x4, so nightType reads them back as 1 and 2.
		    // Any other type leaves the lower digits at zero, which reads back as NT_NIGHT_NONE.
		    if (type == NativeNightTradeType.NT_NIGHT_FRIDAY) { tradingDayDiv = key + 0x0001; }
		    else if (type == NativeNightTradeType.NT_NIGHT_SUNDAY) { tradingDayDiv = key + 0x0005; }
	    }

		//构造函数。
		public NativeCodeProperty() {
			// The share counts start at 1 and the unit starts as lots, so quantity maths has
			// sensible defaults before any real property data arrives.
			this.baseShares = 1;
			this.handShares = 1;
			this.incrementalShares = 1;
			this.unitType = NativeQunantityUnitType.QU_HAND;
		}
	}

	//类别标识。
	public class NativeCategoryID {
		//大类。
		public NativeCategory BigCategory;
		//交易所。
		public NativeExchange ExchangeID;
		//类别代码。
		public string CategoryCode;
		//类别名称。
		public string CategoryName;
	}

	//代码标识及名称。
	public class NativeCodeName {
		//代码标识。
		public NativeCodeID CodeID;
		//代码名称。
		public string CodeName;
	}

	//结果返回状态。
	public class NativeTradeStatus {
		//状态码;
		public NativeAccountStatus no;
		//错误信息: API调用相关的说明;
		public string note;

		//构造函数。
		public NativeTradeStatus(NativeAccountStatus errNo, string errMsg) { this.no = errNo; this.note = errMsg; }
	}

	//券商代码
	public class NativeBrokerCode {
		//券商代码标识;
		public uint id;
		//交易服务代码;
		public int tradeType;
		//券商名称;
		public string name;
	}

	//账号标识
	public class NativeAccountID {
		//账号ID下标:取值范围1-10000;
		public int index;
		//券商代码标识;
		public NativeBrokerCode BrokerCode;
		//账户姓名,字母,数字,汉字;
		public string UserName;
		//账号1~30位;
		public string UserCode;
	}

	//账号标识
	public class NativeInvestorAccountID {
		//账号ID下标:取值范围1-10000;
		public int index;
		//账号下标(资金账号下标);
		public int AccountIndex;
		//券商代码标识;
		public NativeBrokerCode BrokerCode;
		//账户姓名,字母,数字,汉字;
		public string UserName;
		//账号1~30位;
		public string UserCode;
		//币种;
		public NativeMoneyMark MoneyMark;
		//市场分类;
		public NativeMarketType MarketType;
		//投机标识;
		public NativeHedgeFlag Hedge;
		//付款方式;
		public string payType;
	}

	//通道ID
	public class NativeChannelID {
		//编号。
		public uint id;
		//通道名称。
		public string name;
	}

	//客户端终端信息
	public class NativeEndpointInfo {
		//客户端IP。
		public string ClientIP;
		//客户端MAC。
		public string ClientMAC;
	}

	//账号描述。
	public class NativeAccountChannel {
		//账号标识。
		public NativeAccountID id;
		//账号默认通道Id。
		public NativeChannelID defaultChannelId;
		//客户端信息。
		public NativeEndpointInfo ep;
		//密码。
		public string password;
		//客户端描述信息,可选项。
		public string UserProductInfo;
		//是否保存密码。
		public bool isSavePassword;
		//是否自动登陆。
		public bool isAutoLogin;
	}

	//账户登录。
	public class NativeAccountLoginField {
		//账号标识;
		public NativeAccountID AccountID;
		//通道ID;
		public NativeChannelID ChannelID;
		//密码;
		public string pwd;
		//是否保存密码。
		public bool isSavePassword;
	}

	//修改登录密码。
	public class NativeAccountPwdField {
		//账号标识;
		public NativeAccountID id;
		//旧密码;
		public string lastpwd;
		//新密码;
		public string newtpwd;
		//通道ID;
		public NativeChannelID ChannelID;
		//风控;
		public string pin;
	}

	//持仓详情信息。
	public class NativeAccountPosition {
		//代码标识;
		public NativeCodeID Code;
		//总持仓;
		public long TotalPosition;

		//普通代码昨仓。
		public long TotalYesPosition;
		//普通代码今仓。
		public long TotalTodayPosition;

		//普通代码总持仓均价。
		public double TotalAvgPrice;
		//普通代码总持仓浮动盈亏。
		public double TotalFloatProfit;

		//多头持仓数量.
		public long BuyPosition;
		//多头-今仓.
		public long BuyTodayPosition;
		//多头可用持仓,股票没用到这个字段。
		public long BuyAvailableQty;
		//多头冻结持仓,股票没用到这个字段。
		public long BuyFrozenQty;
		//多头持仓均价.
		public double BuyAvgPrice;
		//多头持仓的浮动盈亏。
		public double BuyFloatProfit;

		//多头-已平数量。
		public long LongClose;

		//空头持仓数量。
		public long SellPosition;
		//空头-今仓。
		public long SellTodayPosition;
		//空头可用持仓,股票没用到这个字段。
		public long SellAvailableQty;
		//空头冻结持仓,股票没用到这个字段。
		public long SellFrozenQty;
		//空头持仓均价。
		public double SellAvgPrice;
		//空头持仓的浮动盈亏。
		public double SellFloatProfit;

		//空头-已平数量。
		public long ShortClose;

		//持仓合计的当前市值。
		public double CurrentPrice;
		//多头当前市值，等于 最新价*多头持仓量。
		public double LongMarketValue;
		//空头当前市值，等于 最新价*空头持仓量。
		public double ShortMarketValue;
		//净杠杆。
		public double netLever;
		//杠杆率。
		public double leverRate;
	}

	//交易资金账户。
	public class NativeInvestorAccount {
		//可用资金 = 总资金-已用资金。
		public double Available;
		//可取出资金。
		public double WithdrawQuota;
		//冻结保证金。
		public double FrozenMargin;
		//冻结交易资金。
		public double FrozenCash;
		//当前保证金总额。
		public double CurrMargin;
		//入金。
		public double Deposit;
		//出金。
		public double Withdraw;
		//手续费 = 开仓手续费+平仓手续费+平今仓手续费（按数值四舍五入,保留两位小数。
		public double Commission;
		//冻结手续费。
		public double FrozenCommission;
		//平仓盈亏。
		public double CloseProfit;
		//持仓盈亏。
		public double PositionProfit;
		//上次剩余金额 =上次结算准备金金额。
		public double PreBalance;

		//动态权益。
		public double DynamicAmount;
		//维持金额。
		public double MaintainAmount;
		//杠杆值。
		public double NetLever;
		//杠杆率。
		public double LeverRate;
		//风险度。
		public double Risk;
	}

	public class NativeSourceID {
		public long id;//源ID;
		public string name;//源名称;
		/// <summary>
		/// An id of -1 means no source has been assigned, so a real id must never be negative.
		/// </summary>
		public NativeSourceID() { id = -1; }//构造函数;
	}
}
