using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace torsafen
{
  /**
   * @brief   原生交易解决方案策略配置
   * @ingroup NativeTB
   */
  public class NativeTradeSlnProfile
  {
    /**
     * @brief   策略交易配置
     */
    public NativeStrategyTradeSetting stratTradeSetting;

    /**
     * @brief   合约信息集合
     */
    public NativeInstrumentInfo[] instrumentInfos;
  };
  /**
   * @brief   原生统一交易解决方案配置
   * @ingroup NativeTB
   */
  public class NativeTradeSlnSetting
  {
    /**
     * @brief   策略统一交易配置
     */
    public NativeStrategyTradeSetting stratTradeSetting;

    /**
     * @brief   品种交易统一配置集合
     */
    public NativeInstrumentTradeSetting[] instrumentTradeSettings;
  };
  /**
   * @brief   原生参数优化状态
   * @ingroup NativeTB
   */
  public class NativeMultiOptStatus
  {
    /**
     * @brief   优化进度
     */
    public NativeOptimizeStatus status;

    /**
     * @brief   总优化参数组
     */
    public long total_count;

    /**
     * @brief   已测试参数组
     */
    public long tested_count;

    /**
     * @brief   已使用时间
     */
    public long time_used;

    /**
     * @brief   进度
     */
    public double progress;

    /// <summary>
    /// Only status and the two counters are set here. time_used and progress stay at their zero
    /// defaults, so a new instance reads as waiting with nothing tested.
    /// </summary>
    public NativeMultiOptStatus()
    {
      status = NativeOptimizeStatus.ARG_OPT_WAIT;
      total_count = 0;
      tested_count = 0;
    }
  };
  /**
   * @brief   参数优化任务基本信息
   * @ingroup NativeTB
   */
  public class NativeOptTaskBasicProfile
  {
    /**
     * @brief   参数优化任务信息
     */
    public NativeArgOptTaskInfo task_info;

    /**
     * @brief   优化任务状态
     */
    public NativeMultiOptStatus opt_status;
  };
  /**
   * @brief   原生参数优化策略配置信息
   * @ingroup NativeTB
   */
  public class NativeOptTaskProfile
  {
    /**
     * @brief   参数优化任务基本信息
     */
    public NativeOptTaskBasicProfile basic_profile;

    /**
     * @brief   参数优化配置
     */
    public NativeArgOptProfile opt_profile;

    /**
     * @brief   交易解决方案配置
     */
    public NativeTradeSlnProfile sln_profile;
  };
  /**
   *@brief 原生策略名称
   *@ingroup NativeTB
   */
  public class NativeStrategyName
  {
    /**
     *@brief 策略名称
     */
    public string strategy_name;

    /**
     *@brief 策略绝对路径
     */
    public string strategy_path;
  };
  /**
   *@brief 原生层号类型
   *@ingroup NativeTB
   */
  public class NativeTaskLayers
  {
    /**
     *@brief 任务id
     */
    public string task_id;

    /**
     *@brief 层号索引(层号索引从1到700,1代表层号1)
     */
    public uint[] layerIndexs;
  };
  /**
   * @brief	周期设置
   * @ingroup NativeTB
   */
  public class NativePeriodSetting
  {
     /**
     *@brief 数据周期
     */
    public uint nTerm;
  
    /**
     * @brief   取值范围类型
     */
    public NativeDataRangeType eRangeType;

    /**
     * @brief   取样值
     */
    public long nRangeValue;

    /**
     * @brief   取样单位
     */
    public long nRangeUnit;

    /**
     * @brief  标志位:bit0-表示数据周期,bit1-表示取值范围类型,bit2-取样值,bit3,取样单位
     */
    public int flag;
  } ;
    /**
   * @brief   原生品种配置设置
   * @ingroup NativeTB
   */
  public class NativeInstrumentInfoSetting
  {
    /**
     * @brief   是否设置用户品种K线切分开关
     */
    public bool isSettingKCut;

    /**
     * @brief   是否设置用户品种数据周期
     */
    public bool isSettingCCData;

    /**
     * @brief   是否设置用户品种周期
     */
    public bool isSettingPeriod;

    /**
     * @brief   是否设置用户品种取值范围
     */
    public bool isSettingRange;

    /**
     * @brief   是否设置用户品种日夜盘开关
     */
    public bool isSettingDayOrNight;

    /**
     * @brief   是否设置用户品种换月开关
     */
    public bool isSettingRollover;

    /**
     * @brief   是否设置用户品种实时行情
     */
    public bool isSettingRealTimeQuote;

    /**
     * @brief   用户品种数据周期
     */
    public NativePeriodSetting dataRange;

    /**
     * @brief   是否设置用户品种费率
     */
    public bool isTradeRate;

    /**
     * @brief   是否设置用户品种手续费
     */
    public bool isTradeCommission;

    /**
     * @brief   是否设置用户品种滑点
     */
    public bool isTradeSlipPoint;

    /**
     * @brief   品种交易统一配置
     */
    public NativeInstrumentTradeSetting tradeSetting;

    /**
     * @brief   策略交易统一配置
     */
    public NativeStrategyTradeSetting strategyTradeSetting;
  };

  /**
   *@brief 过滤策略类型
   *@ingroup NativeTB
   */
  public class NativeFilterSetting
  {
    /**
     *@brief 过滤绩效状态类型
     */
    public bool isOptFlag;

    /**
     *@brief 绩效状态标识
     */
    public string strOptFlag;

    /**
     *@brief 过滤模板
     */
    public bool isTemplate;

    /**
     *@brief 过滤模板名称数组
     */
    public string[] templates;
  };
  /**
   *@brief 自动优化组合条件类型
   *@ingroup NativeTB
   */
  public class NativeCombinationOptSetting {
    /**
     *@brief 绩效状态标识
     */
    public string strOptFlag;

    /**
     *@brief 设置的线程数目
     */
    public int threadNum;
    /**
     *@brief 展示最优优化结果的数目
     */
    public int bestShowNum;
    /**
     *@brief 优化任务名称列表
     */
    public string[] filter_list;
  };
  /**
   *@brief 自动优化组合条件类型
   *@ingroup NativeTB
   */
  public class NativeCombinationOptRule{
    /**
     *@brief 计算的起始序号
     */
    public int startSeq;

    /**
     *@brief 组合优化的数目
     */
    public int combinationCount;

    /**
     *@brief 组合优化的数据存储位置
     */
    public string dir;

    /**
     *@brief 从哪个工作空间获取的优化结果
     */
    public string srcWorkspace;

    /**
     *@brief 组合优化的任务名称
     */
    public string taskName;
  };

  /**
   *@brief 原生组合绩效参数
   *@ingroup NativeTB
   */
  public class NativeCombinationOptReport
  {
    /**
     *@brief 组合绩效参数
     */
    public NativeOutlineReport summaryReport;

     /**
     *@brief 组合绩效参数分组
     */
    public List<KeyValuePair<NativeStrategyArgParam[],NativeGroupKey>> reports;
  }
  /**
   * @brief   原生任务基本信息
   * @ingroup NativeTB
   */
  public class NativeTaskInfo
  {
    /**
     * @brief   任务id
     */
    public string task_id;

    /**
     * @brief   任务中的策略配置信息
     */
    public NativeStrategyName[] infos;
  };
   /**
  *@brief   策略配置信息
  *@ingroup NativeTB
  */
  public class NativeAutoTradeStatusSetting
  {
    /**
     * @brief  运行策略实例id
     */ 
    public int id;
    /**
     * @brief  自动交易开关状态
     */  
     public bool status;
    /**
     * @brief  交易信号手动发送模式
     */  
     public bool manual;
      
  }

  /**
  * @brief   技术线净值信息
  * @ingroup NativeTB
  */
  public class NativeBenchMarkAccRate
  {
    /**
    * @brief   技术线净值定义权益
    */
    public double equity;

    /**
    * @brief   技术线净值定义比率
    */
    public double rate;
  }

  /**
  * @brief   账户设置信息
  * @ingroup NativeTB
  */
  public class NativeAccountSetting
  {
    /**
    * @brief   基准净值
    */
    public NativeBenchMarkAccRate benchAccRate;

    /**
    * @brief   交易账户绑定信息集合
    */
    public List<NativeTradeAccountBindingInfo> tradeAccBindingInfos;
  }

  /**
   * @brief   策略挂载账户设置
   * @ingroup NativeTB
   */
  public class NativeStrategyAccountSetting
  {
    /**
     * @brief   策略实例id
     */
    public int id;

    /**
     * @brief   账户设置信息
     */
    public NativeAccountSetting accountSetting;
  }

  /**
   * @brief   策略实例设置结构
   * @ingroup NativeTB
   */
  public class NativeStrategySetting
  {
    /**
     * @brief   实例中的交易单元 id 集合
     */
    public int[] tradeUnitIds;

    /**
     * @brief   统一交易策略配置
     */
    public NativeStrategyTradeSetting strategyTradeSetting;
  }
  /**
   *@brief 自动化优化模块的择优结果
   *@ingroup NativeTB
   */
  public class NativeAutoSelectorReport {
    /**
     *@brief 择优规则运算的结果序列
     */
    public List<double> vdColumValueSequence;
    /**
     *@brief 交易单元ID
     */
    public int nID;
  };
  /**
  *@brief 择优结果结构
  *@ingroup NativeTB
  */
  public class NativeSelectResult
  {
    /**
    *@brief 成功标志
    */
    public bool blSuccess;
    /**
    *@brief 错误信息
    */
    public string strErrorInfo;
  };
  /**
  * @brief   忽略策略交易信号
  * @ingroup NativeTB
  */
  public class NativeIgnoreAutoTrade
  {
    /**
    * @brief 多开
    */
    public bool isIgnoreBuy;

    /**
    * @brief 多平
    */
    public bool isIgnoreSell;

    /**
    * @brief 空开
    */
    public bool isIgnoreSellShort;

    /**
    * @brief 空平
    */
    public bool isIgnoreBuyToCover;
  }

  /**
   * @brief   策略运行状态
   * @ingroup NativeTB Data
   */
  public class NativeAutoTradeStatus
  {
    /**
     * @brief   是否运行自动交易
     */
    public int tradeFlag;

    /**
     * @brief   排队指令
     */
    public int queuePos;

    /**
     * @brief   加载状态
     */
    public NativeLoadStatus loadStatus;

    /**
     * @brief   备注
     */
    public string note;
  }

  /**
  * @brief 品种持仓数据
  * @ingroup NativeTB Data
  */
  public class NativePositionInfo
  {
    /**
    * @brief 品种代码的唯一标识
    */
    public int codeSeqId;

    /**
    * @brief 品种多头手数
    */
    public long longPos;

    /**
    * @brief 品种空头手数
    */
    public long shortPos;

    /**
    * @brief 品种多头持仓市值
    */
    public double longPosValue;

    /**
    * @brief 品种空头持仓市值
    */
    public double shortPosValue;

    /**
    * @brief 占比（品种持仓市值 / 总资金）
    */
    public double dRatios;

    /**
    * @brief 持仓均价
    */
    public double dLastEntryPrice;

    public NativeTradeStatusType tradeStatusType;
  }

  /**
   * @brief 交易单元的策略数据
   * @ingroup NativeTB Data
   */
  public class NativeTradeUnitStrategy
  {
    /**
    * @brief 品种持仓数据数组
    */
    public NativePositionInfo[] positionInfos;

    /**
    * @brief 交易日期，YYYYMMDD
    */
    public int tradingDay;

    /**
    * @brief 当日收益率
    */
    public double dTodayProfitRate;

    /**
    * @brief 持仓盈亏率
    */
    public double dPositionProfitRate;

    /**
    * @brief 总收益率
    */
    public double dTotalProfitRate;

    /**
    * @brief 最大回撤率
    */
    public double dMaxDrawDownRate;
  }

  /**
   * @brief 账户信息收益
   * @ingroup NativeTB Data
   */
  public class NativeAccountProfit
  {
    /**
    * @brief 账户的唯一标识
    */
    public NativeInvestorAccountID id;

    /**
    * @brief 成交订单笔数
    */
    public long tradeNum;

    /**
    * @brief 账户的已实现盈亏
    */
    public double dActProfit;

    /**
    * @brief 账户的已实现开仓金额
    */
    public double dActOpenAmount;

    /**
    * 总滑点成本
    */
    public double totalSlide;

    /**
    * 滑点详情
    */
    public double slideAmount;

    /**
    * 理论成交金额
    */
    public double theoryFillAmount;

    /**
    * @brief 交易单元的数据
    */
    public NativeTradeUnitStrategy strategyData;
  }

  /**
   * @brief 交易单元的数据
   * @ingroup NativeTB Data
   */
  public class NativeTradeUnitSourceData
  {
    /**
    * 代码唯一标识
    */
    public int codeSeq;

    /**
    * K线根数
    */
    public uint barCount;

    /**
    * K线起始时间
    */
    public long beginTime;

    /**
    * K线结束时间
    */
    public long endTime;

    /**
    * K线数据更新时间
    */

    public long updateTime;

    /**
    * 多头持仓手数
    */
    public long longPos;

    /**
    * 空头持仓手数
    */
    public long shortPos;

    /**
    * 涨跌百分比
    */
    public double changePercentageC;

    /**
    * 最新价格
    */
    public double lastPrice;

    /**
    * K线数据请求进度
    */
    public double klineReqProgress;

    /**
    * 多头持仓市值
    */
    public double longPosValue;

    /**
    * 空头持仓市值
    */
    public double shortPosValue;

    /**
    * 持仓比
    */
    public double ratios;
    /**
    * 持仓均价
    */

    public double lastEntryPrice;
    public NativeTradeStatusType tradeStatusType;
  }

  /**
   * @brief 交易单元的数据
   * @ingroup NativeTB Data
   */
  public class NativeTradeUnitData
  {

    /**
    * @brief 每个合约的交易数据
    */
    public List<NativeTradeUnitSourceData> sourceData;

    /**
    * @brief 交易日期
    */
    public int tradingDay;

    /**
    * @brief 当日收益率
    */
    public double todayProfitRate;

    /**
    * @brief 持仓盈亏率
    */
    public double positionProfitRate;

    /**
    * @brief 总收益率
    */
    public double totalProfitRate;

    /**
    * @brief 最大回撤率
    */
    public double maxDrawDownRate;
  }

  /**
   * @brief 交易单元的收益数据
   * @ingroup NativeTB Data
   */
  public class NativeProfitData
  {
    /**
    * @brief 持仓盈亏
    */
    public double dPositionProfit;

    /**
    * @brief 当日盈亏
    */
    public double dTodayProfit;

    /**
    * @brief 当日实际盈亏
    */
    public double dTodayActProfit;

    /**
    * @brief 本周收益
    */
    public double dWeekProfit;

    /**
    * @brief 本月收益
    */
    public double dMonthProfit;

    /**
    * @brief 总收益
    */
    public double dTotalProfit;

    /**
    * @brief 最大回撤
    */
    public double dMaxDrawDown;

    /**
    * @brief 更新时间
    */
    public long nTime;

    /**
    * @brief 更新价格
    */
    public double dPrice;
  }

  /**
   * @brief 交易单元的层号信息
   * @ingroup NativeTB Data
   */
  public class NativeLayerPosition
  {
    /**
    * @brief 品种信息
    */
    public string code;

    /**
    * @brief 多头持仓
    */
    public string longPos;

    /**
    * @brief 空头持仓
    */
    public string shortPos;
  }

  /**
   * @brief 计算后的信号
   * @ingroup NativeTB Data
   */
  public class NativeShowSingal
  {
    /**
    * @brief 品种信息
    */
    public string code;

    /**
    * @brief 时间
    */
    public string time;

    /**
    * @brief 买卖方向
    */
    public string buyOrSell;

    /**
    * @brief 开平方向
    */
    public string entryOrExit;

    /**
    * @brief 大小
    */
    public string size;

    /**
    * @brief 价格
    */
    public string price;

    /**
    * @brief 公式名
    */
    public string formula;
  }

  /**
   * @brief 交易单元的资金
   * @ingroup NativeTB Data
   */
  public class NativeUnitCapital
  {
    /**
    * @brief 初始资金
    */
    public double initCapital;

    /**
    * @brief 占用保证金
    */
    public double usedMargin;

    /**
    * @brief 当前资金
    */
    public double currentCapital;

    /**
    * @brief 平仓盈亏金额
    */
    public double netProfit;

    /**
    * @brief 持仓盈亏金额
    */
    public double positionProfit;

    /**
    * @brief 总盈亏汇总
    */
    public double totalProfit;

    /**
    * @brief 当前权益
    */
    public double currentEquity;

    /**
     * @brief 最大回撤
     */
    public double maxDrawDown;

    /**
     * @brief 最大回撤比率
     */
    public double maxDrawDownRatio;

    /**
    * @brief 层号信息
    */
    public List<NativeLayerPosition> layerPositions;

    /**
    * @brief 信号备注
    */
    public List<List<NativeShowSingal>> showSingals;

  }

    /**
   * @brief 品种单天持仓数据
   * @ingroup NativeTB Data
   */
  public class NativeDayPosition
  {
    /**
    * @brief 交易日期
    */
    public int tradingDay;

    /**
    * @brief 多头持仓
    */
    public string longPos;

    /**
    * @brief 空头持仓
    */
    public string shortPos;

    /// <summary>
    /// tradingDay is set to 0, the same as its field default. longPos and shortPos stay null.
    /// </summary>
    public NativeDayPosition()
    {
      tradingDay = 0;
    }
  }

  /**
   * @brief 品种的层号单天持仓数据
   * @ingroup NativeTB Data
   */
  public class NativeLayerDayPosition
  {
    /**
    * @brief 品种信息
    */
    public string code;

    /**
    * @brief 品种单天持仓持仓
    */
    public List<NativeDayPosition> dayPositions;
  }

    /**
   * @brief 交易单元单天的资金数据
   * @ingroup NativeTB Data
   */
  public class NativeDayCapital
  {
    /**
    * @brief 交易日期
    */
    public int tradingDay;

    /**
    * @brief 初始资金
    */
    public double initCapital;

    /**
    * @brief 占用保证金
    */
    public double usedMargin;

    /**
    * @brief 当前资金
    */
    public double currentCapital;

    /**
    * @brief 平仓盈亏金额
    */
    public double netProfit;

    /**
    * @brief 持仓盈亏金额
    */
    public double positionProfit;

    /**
    * @brief 总盈亏汇总
    */
    public double totalProfit;

    /**
    * @brief 当前权益
    */
    public double currentEquity;

    /**
     * @brief 最大回撤
     */
    public double maxDrawDown;

    /**
     * @brief 最大回撤比率
     */
    public double maxDrawDownRatio;

    /// <summary>
    /// tradingDay is set to 0, the same as its field default. All amounts also start at 0.
    /// </summary>
    public NativeDayCapital()
    {
      tradingDay = 0;
    }
  }

    /**
   * @brief 交易单元历史的资金数据
   * @ingroup NativeTB Data
   */
  public class NativeUnitHisCapital
  {
    /**
    * @brief 每天的数据
    */
    public List<NativeDayCapital> capitals;

    /**
    * @brief 品种的带层号的持仓
    */
    public List<NativeLayerDayPosition> layerPositions;

    /**
    * @brief 信号备注
    */
    public List<List<NativeShowSingal>> showSingals;
  }

  /**
   * @brief 品种比率关系
   * @ingroup NativeTB
   */
  public class NativeInstrumentRate
  {
    /**
     * @brief   关联于该比率的品种
     */
    public NativeCodeID code;

    /**
     * @brief   比率
     */
    public double rate;
  }

  /**
   * @brief   偏离映射结构
   * @ingroup NativeTB
   */
  public class NativeDeviationMapping
  {
    /**
     * @brief   偏离映射类型
     */
    public NativeLayerMappingType map_type;

    /**
     * @brief   品种比率集合
     */
    public NativeInstrumentRate[] to_code_rates;
  }

  /**
   * @brief   委托价格偏离结构
   * @ingroup NativeTB
   */
  public class NativeEntrustmentDeviation
  {
    /**
     * @brief   委价偏离类型
     */
    public NativeEntrustmentDeviationType type;

    /**
     * @brief   委价偏离值
     */
    public int deviation;
  }

  /**
  * @brief   配置订单线坐标信息结构
  * @ingroup NativeTB
  */
  public class CNativeOrderLinePos
  {
    /**
    * @brief 自变量
    */
    public long x;
    /**
    * @brief 单变量
    */
    public double y;
  }

  /**
   * @brief   原生订单线设置结构
   * @ingroup NativeTB
   */
  public class CNativeOrderLineSetting
  {
    /**
    * @brief 基础策略名称
    */
    public string strategyName;
    /**
    * @brief 基础策略描述
    */
    public string strategyDescribe;
    /**
     * @brief 订单线名称
     */
    public string name;
    /**
    * @brief 层号
    */
    public int layer;
    /**
    * @brief 向左延长线
    */
    public bool bLeftExtLine;
    /**
    * @brief 向右延长线
    */
    public bool bRightExtLine;
    /**
    * @brief RGB值
    */
    public int rgb;
    /**
    * @brief 坐标点
    */
    public CNativeOrderLinePos[] vecPos;
  }

  /**
  * @brief   配置条件判定函数基本信息结构
  * @ingroup NativeTB
  */
  public class CNativeOrderConditionFunction
  {
    /**
    * @brief 类型
    */
    public NativeConditionFunctionType type;
    /**
    * @brief 函数名称
    */
    public string name;
    /**
    * @brief 参数
    */
    public string plotName;
    /**
    * @brief 常数值
    */
    public double num;
    /**
    * @brief 是否有层号
    */
    public bool setLayer;
    /**
    * @brief 层号
    */
    public uint unLayer;
    /**
    * @brief 参数
    */
    public List<NativeStrategyParam> arrayParams;

    /// <summary>
    /// setLayer starts false, so unLayer is not marked as set. arrayParams stays null.
    /// </summary>
    public CNativeOrderConditionFunction()
    {
      setLayer = false;
    }
  }

  /**
   * @brief   原生表达式设置结构
   * @ingroup NativeTB
   */
  public class CNativeExpressionSetting
  {
    /**
    * @brief 表达式ID
    */
    public uint id;
    /**
    * @brief 左值
    */
    public CNativeOrderConditionFunction leftValue;
    /**
    * @brief 关系运算符
    */
    public NativeOrderOperatorType type;
    /**
    * @brief 右值
    */
    public CNativeOrderConditionFunction rightValue;
  }

  /**
   * @brief   配置计算公式结构
   * @ingroup NativeTB
   */
  public class NativeLayerMappingInfo
  {
    /**
     * @brief   层号映射类型
     */
    public NativeLayerMappingType type;

    /**
     * @brief   层号
     */
    public int from_layer;

    /**
     * @brief 映射品种比率集合
     */
    public NativeInstrumentRate[] to_code_rates;
  }

  /**
   * @brief 委托价格是否使用价格偏离量的信息
   * @ingroup  NativeTB
   */
  public class NativePriceOffset
  {
    /**
     * @brief 委托价格是否使用价格偏离量
     */
    public bool usePriceOffset;
    /**
     * @brief 价格偏离量
     */
    public int OffsetPrice;
  }
  /**
   * @brief   原生下单模型交易设置
   * @ingroup NativeTB
   */
  public class CNativeOrderTradeSetting
  {
    /**
    * @brief 仓位变化方向
    */
    public NativeOrderChangeMode orderMode;
    /**
    * @brief tb文件上下文环境
    */
    public string tbContext;
    /**
    * @brief 委托价格表达式
    */
    public CNativeExpressionSetting priceRule;
    /**
    * @brief 开平仓手数表达式
    */
    public CNativeExpressionSetting volRule;
    /**
    * @brief 是否设置时间条件
    */
    public bool setTimeLimit;
    /**
    * @brief 价格
    */
    public double price;
    /**
    * @brief 起始时间
    */
    public long beginTime;
    /**
    * @brief 结束时间
    */
    public long endTime;
    /**
    * @brief 是否设置层号
    */
    public bool setLayer;
    /**
    * @brief 层号
    */
    public uint unLayer;

    /// <summary>
    /// setLayer starts false, so unLayer only carries a layer once setLayer is switched on.
    /// priceRule and volRule stay null.
    /// </summary>
    public CNativeOrderTradeSetting()
    {
      setLayer = false;
      // setTimeLimit starts true, unlike every other set flag in these classes. A new instance
      // therefore reports a time limit while beginTime and endTime are still 0.
      setTimeLimit = true;
    }
  }

  /**
   * @brief   原生开平仓条件设置结构
   * @ingroup NativeTB
   */
  public class CNativeOrderConditionSettingSet
  {
    /**
    * @brief 判定方向
    */
    public NativeOrderChangeMode conditionMode;
    /**
    * @brief 条件
    */
    public List<CNativeExpressionSetting> conditionSetting;
  }

  /**
  * @brief   数据区间结构
  * @ingroup NativeTB
  */
  public class CNativeDataRange
  {
    /**
    * @brief 起始数
    */
    public int startData;
    /**
    * @brief 结束数
    */
    public int endData;
  }

  /**
   * @brief   原生软件产品信息结构
   * @ingroup NativeTB
   */
  public class CNativeSoftProductInfo
  {
    /**
    * @brief 软件产品ID
    */
    public int productId;
    /**
    * @brief 支持的平台
    */
    public string platform;
    /**
    * @brief 版本类型
    */
    public string versionType;
  }

  /**
   * @brief   原生策略描述信息
   * @ingroup NativeTB
   */
  public class CNativeExtendRuleProperty
  {
    /**
    * @brief 规则文件是否有效
    */
    public bool IsValid;
    /**
    * @brief 授权类型
    */
    public int AuthType;
    /**
    * @brief 交易开始K线
    */
    public int SignalBeginBar;
    /**
    * @brief 数据周期
    */
    public long Term;
    /**
    * @brief 是否使用普通周期
    */
    public bool NormalTerm;
    /**
    * @brief 状态
    */
    public int Status;
    /**
    * @brief 是否加密
    */
    public bool Verify;
    /**
    * @brief 失效时间
    */
    public long ExpireTime;
    /**
    * @brief 规则作者
    */
    public string Author;
    /**
    * @brief 支持的交易账户
    */
    public List<string> AccountList;
    /**
    * @brief 支持数据源交易
    */
    public bool EnableDataSource;
    /**
    * @brief 支持交易
    */
    public bool EnableTrade;
    /**
    * @brief 标志位
    */
    public int Flag;
    /**
    * @brief 授权订单id
    */
    public string orderId;

    /**
    * @brief 支持的软件产品信息
    */
    public List<CNativeSoftProductInfo> support;

    /**
    * @brief 组名
    */
    public string groupName;
    /**
    * @brief 规则类型
    */
    public NativeRuleStyleType styleType;
    /**
    * @brief 规则标志
    */
    public int ruleFlag;
    public CNativeExtendRuleProperty()
    {
      // These two lists are created here so that callers can add to them directly. All other list
      // fields in this file stay null until assigned.
      AccountList = new List<string>();
      support = new List<CNativeSoftProductInfo>();
      Flag = 0;
      // This default marks a new rule as permanently authorized until a real expiry is written.
      ExpireTime = 3471264000000;  //默认永久授权
      // New rules default to the trade style, and Flag and ruleFlag start with no bits set.
      styleType = NativeRuleStyleType.ERuleStyle_Trade;
      ruleFlag = 0;
    }
  }
  /**
   * @brief   原生交易模型描述信息
   * @ingroup NativeTB
   */
  public class CNativeTradeRuleProperty
  {
    /**
    * @brief 策略类型
    */
    public NativeTradeRuleType RuleType;

    /**
    * @brief 策略名称
    */
    public string StrategyName;
    /**
    * @brief 策略备注
    */
    public string StrategyDesc;
    /**
    * @brief 数据周期
    */
    public string TermDesc;
    /**
    * @brief 样本值
    */
    public long SampleValue;
    /**
    * @brief 修改时间
    */
    public long ModifyTime;
    /**
    * @brief 数据类型
    */
    public NativeRuleDataType DataType;
    /**
    * @brief 执行类别
    */
    public int VisualType;
    /**
    * @brief 扩展信息
    */
    public CNativeExtendRuleProperty ExtProperty;

    /// <summary>
    ///策略是否过期
    /// </summary>
    /// <returns>
    /// 0、正常
    /// 1、过期
    /// </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool isExpired()
    {
      // ExtProperty must be set before this is called, otherwise it throws a
      // NullReferenceException. Shift binds tighter than &, so this reads bit 1 of Status: Status
      // 2 or 3 gives true, and 0 or 1 gives false.
      return (ExtProperty.Status >> 1 & 1) != 0;
    }

    /// <summary>
    /// 策略是否绑定账户
    /// </summary>
    /// <returns>
    /// 0、没有绑定
    /// 1、绑定
    /// </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool isLimitedAccount()
    {
      // Reads bit 3 of ExtProperty.Flag, the same bit that NativeImportSetting.isLimitedAccount
      // reads from its flag. For example, Flag 8 gives true and Flag 7 gives false. A null
      // ExtProperty throws here as well.
      return (ExtProperty.Flag >> 3 & 1) != 0;
    }

    /// <summary>
    /// ExtProperty is left null, so isExpired and isLimitedAccount throw until a
    /// CNativeExtendRuleProperty is assigned.
    /// </summary>
    public CNativeTradeRuleProperty() { }
  }

  /**
   * @brief   原生获取交易策略属性结构
   * @ingroup NativeTB
   */
  public class CNativeOrderTradeRulerSet
  {
    /**
    * @brief 交易策略名称
    */
    public string strategyName;
    /**
    * @brief 交易策略描述
    */
    public string strategyDescribe;
    /**
    * @brief 初始资金
    */
    public double initCapital;
    /**
    * @brief 数据范围
    */
    public bool setDataRange;
    /**
    * @brief 数据范围
    */
    public CNativeDataRange dataRange;
    /**
    * @brief 交易费率设置
    */
    public NativeCommissionRateDetail commissionDetail;
    /**
    * @brief 交易滑点类型
    */
    public int nSlippageType;
    /**
    * @brief 交易滑点值
    */
    public double dSlippage;
    /**
    * @brief 下单次数限制
    */
    public int tradeCount;
    /**
    * @brief 最大开仓手数
    */
    public int maxEntry;
    /**
    * @brief 是否设置初始资金
    */
    public bool setCapital;
    /**
    * @brief 是否设置交易费率
    */
    public bool setCommission;
    /**
    * @brief 是否设置交易滑点
    */
    public bool setSlippage;
    /**
    * @brief 是否设置下单次数
    */
    public bool setTradeCount;
    /**
    * @brief 是否设置最大开仓手数
    */
    public bool setMaxEntry;
    public bool withStop;

    /**
    * @brief 是否设置起始交易点
    */
    public bool setBeginBar;
    /**
    * @brief 起始交易点
    */
    public int beginMaxBar;
    /**
    * @brief 交易设置
    */
    public List<CNativeOrderTradeSetting> tradeSetting;

    /**
    * @brief 开平仓条件配置
    */
    public List<CNativeOrderConditionSettingSet> orderRulers;

    /// <summary>
    /// Every set flag starts false, so none of initCapital, commissionDetail, dSlippage,
    /// tradeCount, maxEntry or beginMaxBar is marked as set by default. The tradeSetting and
    /// orderRulers lists stay null.
    /// </summary>
    public CNativeOrderTradeRulerSet()
    {
      setDataRange = false;
      maxEntry = 0;
      setCapital = false;
      setCommission = false;
      setSlippage = false;
      setMaxEntry = false;
      setTradeCount = false;
      withStop = false;
      setBeginBar = false;
      beginMaxBar = 0;
    }
  }

  /**
   * @brief   原生实施规则结构
   * @ingroup NativeTB
   */
  public class NativeImplementRule
  {
    /**
    * @brief 实施规则类型
    */
    public NativeImplementRuleType type;
    /**
    * @brief 价格规则值
    */
    public double value;
    /**
    * @brief 超价点偏移
    */
    public double offset;
  }

  /**
  * @brief   下单模型条件数据结构
  * @ingroup NativeTB
  */
  public class NativeModelConditionData
  {
    /**
    * @brief 条件类型
    */
    public NativeSystemConditionType condType;

    /**
    * @brief 参数列表
    */
    public List<NativeStrategyParam> paraList;
  }

  /**
  * @brief   原生下单模型条件结构
  * @ingroup NativeTB
  */
  public class NativeOrderModelCondition
  {
    /**
    * @brief 下单类型
    */
    public NativeOrderChangeMode orderType;
    /**
    * @brief 下单条件列表
    */
    public List<NativeModelConditionData> conditions;

    /**
    * @brief 补充条件列表
    */
    public List<NativeModelConditionData> plusConditions;

    /**
    * @brief 委托单价格结构
    */
    public NativeImplementRule priceRule;

    /**
    * @brief 委托单结构 base class
    */
    public ValueType orderRule;

    public NativeOrderModelCondition()
    {
      // orderRule is typed as ValueType, so any struct stored here is boxed, and a reader has to
      // unbox it to its exact struct type. It is null until a rule is assigned.
      orderRule = null;
    }
  }

  /**
   * @brief   交易单元id及品种seq
   * @ingroup NativeTB
   */
  public class NativeTradeUnitID
  {
    /**
     * @brief id 交易单元标识
     */
    public int id;

    /**
     * @brief codeSeqs 品种信息在内核的唯一标识
     */
    public int[] codeSeqs;
  }

  /**
   * @brief  交易单元配置设置
   * @ingroup NativeTB
   */
  public class NativeTradeUnitBreedSetting
  {
    /**
    * @brief   交易单元id
    */
    public NativeTradeUnitID[] ids;

    /**
    * @brief   是否设置用户品种K线切分开关
    */
    public bool isSettingKCut;

    /**
    * @brief   是否设置用户品种数据周期
    */
    public bool isSettingCCData;

    /**
    * @brief   是否设置用户品种周期
    */
    public bool isSettingPeriod;

    /**
    * @brief   是否设置用户品种取值范围
    */
    public bool isSettingRange;

    /**
    * @brief   是否设置用户品种日夜盘开关
    */
    public bool isSettingDayOrNight;

    /**
    * @brief   是否设置用户品种换月开关
    */
    public bool isSettingRollover;

    /**
    * @brief   是否设置用户品种实时行情
    */
    public bool isSettingRealTimeQuote;

    /**
    * @brief   用户品种取值范围
    */
    public NativeDataRange dataRange;


    /**
    * @brief   是否设置用户品种费率
    */
    public bool isTradeRate;

    /**
    * @brief   是否设置用户品种手续费
    */
    public bool isTradeCommission;

    /**
    * @brief   是否设置用户品种滑点
    */
    public bool isTradeSlipPoint;

    /**
    * @brief   品种交易统一配置
    */
    public NativeInstrumentTradeSetting tradeSetting;

    /**
    * @brief   是否设置偏离映射
    */
    public bool isDeviation_mapping;

    /**
    * @brief   偏离映射
    */
    public NativeDeviationMapping deviationMapping;

    /**
    * @brief   是否设置委托偏离
    */
    public bool isEntrustment_deviation;

    /**
    * @brief   委价偏离
    */
    public NativeEntrustmentDeviation entrustmentDeviation;
  }

    /**
   * @brief 单层号的委价调整
   * @ingroup NativeTB
   */
  public class NativeOrderPriceOffset
  {
    /**
     * @brief 层号
     */
    public int layerId;

    /**
     * @brief 委托价格偏离项
     */
    public NativeEntrustmentDeviation entrustmentDeviation;
  }

  /**
  * @brief 交易单元id的忽略
  * @ingroup NativeTB
  */
  public class NativeTradeUnitIgnoreAutoTrade
  {
    /**
    * @brief 交易单元id数组
    */
    public int[] tradeUnitIds;

    /**
    * @brief 忽略交易
    */
    public NativeIgnoreAutoTrade ignore;

  }

  /**
   * @brief 原生算法委托
   * @ingroup NativeTB
   */
  public class NativeAlgoOrder
  {
    //! 订单索引
    public long index;

    //交易账户会话 ID
    public NativeInvestorAccountID id;

    //! 品种唯一标识
    public NativeCodeID codeId;

    //! 委托发生来源 ID
    public NativeSourceID createSrcId;

    //! 数据日期
    public int tradingDay;

    //! 下单数量
    public long volume;

    //! 成交数量
    public long fillVolume;

    //! 创建时间戳，系统时间，TB_TIME
    public long createTimestamp;

    //! 撤销时间戳，系统时间，TB_TIME
    public long cancelTimestamp;

    //! 委托价格
    public double price;

    //! 理论成交价格
    public double theoryPrice;

    //! 合约因子
    public double volumeMultiple;

    //! 成交金额
    public double fillAmount;

    //! 价格类型
    public NativePriceType priceType;

    //! 开平方向
    public NativeCloseFlag combOffsetFlag;

    //! 买卖投保
    public NativeHedgeFlag hedge;

    //! 买卖方向
    public NativeSide side;

    //! 算法类型
    public int algoType;

    //! 算法状态
    public NativeAlgoStatus status;

    //! 算法拆单速度
    public NativeAlgoSpeed speed;

    //! 错误信息
    public string note;

    //! 算法参数
    public string algoParams;

    //! 算法详情
    public NativeAlgoDetailStatus detailStatus;
  }
  /**
   * @brief 原生算法交易设置
   * @ingroup NativeTB
   */
  public class NativeAutoTradeAlgoSettingInfo
  {
    //! 算法交易开关
    public bool startFlag;

    //! 代码唯一标识
    public int codeSeq;

    //! 算法类型
    public int algoType;

    //! 算法参数
    public string algoParams;
  }
  /**
   * @brief 原生算法委托下单请求确认
   * @ingroup NativeTB
   */
  public class NativeOrderConfirm
  {
    //! 算法委托请求信息
    public NativeOrderReq orderInfo;

    //! 算法配置信息
    public NativeAutoTradeAlgoSettingInfo algoSetting;
  }

  /**
   * @brief 原生层号对应的配置
   * @ingroup NativeTB
   */
  public class NativeLayerSetting
  {
    /**
    * @brief   代码唯一标识
    */
    public int codeSeq;

    /**
    * @brief   层号: 从左到右按顺序重复 8 次 (1 << 0~7)
    */
    public int layerFlag;

    /**
    * @brief   取值范围
    */
    public NativeDataRange dataRange;

    /**
    * @brief   交易设置信息
    */
    public NativeInstrumentTradeSetting instrumentTradeSetting;

    /**
    * @brief   偏离映射类型
    */
    public NativeDeviationMapping deviation_mapping;

    /**
    * @brief   委托价格偏离信息
    */
    public NativeEntrustmentDeviation priceOffset;

    /**
    * @brief   算法配置信息
    */
    public NativeAutoTradeAlgoSettingInfo algoSetting;
  }
  /**
   * @brief 原生算法设置
   * @ingroup NativeTB
   */
  public class NativeTradeUnitAlgoSetting
  {
    //! 交易单元 id
    public int tradeUnitId;

    //! 算法配置
    public List<NativeAutoTradeAlgoSettingInfo> settings;
  }

  /**
   * @brief 原生指标模板关联信息
   * @ingroup NativeTB
   */
  public class NativeTemplateRelation
  {
    /**
     * @brief json类型指标模板数据
     */
    public string jsonTemplate;
    /**
     * @brief 该模板所支持的格式化文件类型
     */
    public string[] products;
  }

  /**
   *@brief key关系的参数
   *@ingroup NativeTB
   */
  public class NativeKeyValue4String
  {
    /**
     *@brief key值
     */
    public string key;

    /**
     *@brief value值
     */
    public string value;
  }

  /**
   *@brief key关系的参数
   *@ingroup NativeTB
   */
  public class NativeKeyValue4Numeric
  {
    /**
     *@brief key值
     */
    public string key;

    /**
     *@brief value值
     */
    public double value;
  }
  /**
   *@brief key关系的参数
   *@ingroup NativeTB
   */
  public class Native2dKeyValue4String
  {
    /**
     *@brief name值
     */
    public string name;

    /**
     *@brief value值
     */
    public List<NativeKeyValue4String> value;
  }

  /**
   *@brief key关系的参数
   *@ingroup NativeTB
   */
  public class Native2dKeyValue4Numeric
  {
    /**
     *@brief name值
     */
    public string name;

    /**
     *@brief value值
     */
    public List<NativeKeyValue4Numeric> value;
  }
  /**
   * @brief 交易策略打印的数据
   * @ingroup NativeTB
   */
  public class NativeStrategyPrintData
  {
    /**
     * @brief 交易信号
     */
    public Dictionary<long, NativeTradeSignal[]> tradeSignals;

    /**
     * @brief 输出备注
     */
    public Dictionary<long, Dictionary<string, string[]>> allcommentarys;

     /**
     * @brief 输出图形
     */
    public Dictionary<long, Dictionary<string, Dictionary<string, NativePlotItem>>> plotItems;
  }

    /**
   * @brief 配置文件的数据
   * @ingroup NativeTB
   */
  public class NativeConfigFileData
  {
    /**
     * @brief 值类型的配置文件节类型
     */
    public string nativeSection;
    /**
     * @brief 值类型的配置文件键
     */
    public string nativeKey;
    /**
     * @brief 值类型的配置文件值
     */
    public string nativeValue;
  }

    /**
   * @brief 二级板级分类数据
   * @ingroup NativeTB
   */
  public class NativeSecData
  {
    /**
     * @brief 该分类唯一id标识
     */
    public string id;
    /**
     * @brief 该分类的名字
     */
    public string name;
    /**
     * @brief 该分类的父分类的id标识
     */
    public string parentId;
  }

  /**
   * @brief 支持时间的数据
   * @ingroup NativeTB
   */
  public class NativeBasicData
  {
    /**
     * @brief 更新时间
     */
    public long utcPubTimestamp;

    /**
     * @brief 被更新时时间
     */
    public long utcTimestamp;
  
    /**
     * @brief 值类型
     */
    public int type;

    /**
     * @brief 普通文件数据格式的数据
     */
    public string value;

    /**
     * @brief 文件列数据的数据类型
     */
    public List<string> value1D;

    /**
     * @brief 文件行列数据的数据类型
     */
    public List<List<string>> value2D;
  }

    /**
   * @brief 对应key的数据
   * @ingroup NativeTB
   */
  public class NativeKeyData
  {
    /**
     * @brief key标识
     */
    public string key;
    /**
     * @brief key对应的所有数据
     */
    public List<NativeBasicData> value;
  }

    /**
   * @brief 该代码的数据数据
   * @ingroup NativeTB
   */
  public class NativeCodeData
  {
    /**
     * @brief 代码标识
     */
    public string code;
    /**
     * @brief 代码所有key的数据
     */
    public List<NativeKeyData> data;
  }

    /**
   * @brief 数字数组类型的数据
   * @ingroup NativeTB
   */
  public class NativeNumericArrayBasicData
  {
    /**
     * @brief 该数据发布时间
     */
    public long utcPubTimestamp;

    /**
     * @brief 该数据更新时间
     */
    public long utcTimestamp;

    /**
     * @brief 数据内容
     */
    public List<double> value;
  }

      /**
   * @brief 一个key所有数据
   * @ingroup NativeTB
   */
  public class NativeNumericArrayKeyData
  {
    /**
     * @brief key标识
     */
    public string key;
    /**
     * @brief key对应的数据
     */
    public List<NativeNumericArrayBasicData> value;
  }

      /**
   * @brief 一个代码所有数据
   * @ingroup NativeTB
   */
  public class NativeNumericArrayCodeData
  {
    /**
     * @brief 代码标识
     */
    public string code;
    /**
     * @brief 代码对应的数据
     */
    public List<NativeNumericArrayKeyData> data;
  }

  /**
   *@brief key基本信息
   *@ingroup NativeTB
   */
  public class NativeBasicDataKeyInfo
  {
    /**
    *@brief key的名字
    */
    public string key;

    /**
    *@brief key的子集
    */
    public List <string> subKeys;

    /**
    *@brief key的隐藏标志位
    */
    public int flags;

    /**
    *@brief 值的类型
    */
    public string valueType;

    /**
    *@brief 描述信息
    */
    public string description;

    /**
    *@brief 是否是复合代码格式的数据
    */
    [return: MarshalAs(UnmanagedType.U1)]
    public bool isMultipleCode()
    {
      // Always the exact complement of isSingleCode, so a key with neither bit 32 nor bit 512 set
      // counts as multiple-code.
      return !isSingleCode();
    }
    /**
    *@brief 是否是单代码格式的数据
    */
    [return: MarshalAs(UnmanagedType.U1)]
    public bool isSingleCode()
    {
      // True when bit 5 (value 32) or bit 9 (value 512) of flags is set. For example, flags 32,
      // 512 or 544 give true, and flags 0 or 16 give false.
      if ((flags & 32) == 0 && (flags & 512) == 0)
        return false;
      return true;
    }
  }

  /**
   *@brief 代码基本信息
   *@ingroup NativeTB
   */
  public class NativeBasicDataCodeInfo
  {
    /**
    *@brief 代码
    */
    public string code;

    /**
    *@brief 代码描述
    */
    public string description;
  }

  /**
   *@brief 分组基本信息
   *@ingroup NativeTB
   */
  public class NativeBasicDataGroupInfo
  {
    /**
    *@brief 分组的名字
    */
    public string group;

    /**
    *@brief 分组描述
    */
    public string description;

    /**
    *@brief 分组的标签
    */
    public string tag;
    
    /**
    *@brief 分组标签对应的优先级
    */
    public int tagPrio;
  }

  /**
   *@brief 数据基本信息
   *@ingroup NativeTB
   */
  public class NativeBasicDataInfo
  {
    /**
    *@brief 单数据分组
    */
    public List<NativeBasicDataGroupInfo > groupInfos;

    /**
    *@brief key信息
    */
    public List<NativeBasicDataKeyInfo> keyInfos;

    /**
    *@brief 代码信息
    */
    public List<NativeBasicDataCodeInfo> codeInfos;
  }


    /**
   *@brief k线数据情况
   *@ingroup NativeTB
   */
  public class NativeKlineDataInfo
  {
    /**
     *@brief k线起始时间
     */
    public long nKlineBeginTime;
    /**
     *@brief k线起始时间
     */
    public long nKlineEndTime;
    /**
     *@brief k线总共条数
     */
    public uint nTotalBar;
    /**
     *@brief k线数据的进度
     */
    public double dKlineReqProgress;
  }

  /**
  * @brief   原生交易员会话ID标识
  * @ingroup NativeTB
  */
  public struct NativeInterLoginId
  {
    //! 会话id
    public string id;

    //! 交易员账户hash值
    public int hashCode;

    /// <summary>
    /// A struct constructor must assign every field before it returns, so both fields are set here.
    /// </summary>
    public NativeInterLoginId(string uid, int _hashCode)
    {
      id = uid;
      hashCode = _hashCode;
    }

    /// <summary>
    /// Only GetHashCode is overridden. Equals keeps the default struct field comparison, so two
    /// values with the same hashCode but different id hash alike yet are not equal.
    /// </summary>
    public override int GetHashCode()
    {
      return (hashCode);
    }
  }

  /**
  * @brief   原生交易账户id
  * @ingroup NativeTB
  */
  [Serializable]
  public class NativeTradeAccountID
  {
    /**
     * @brief 交易员账户ID
     */
    public NativeInterLoginId userId;

    /**
     * @brief 交易账号
     */
    public string tradeId;

    /**
     * @brief 交易员账户类型
     */
    public string userName;

    /**
    * @brief 交易账户hash值
    */
    public int hashCode;

    /**
    * @brief 交易账户类型
    */
    public NativeMarketType marketType;

    /// <summary>
    /// hashCode is taken from the caller and is not derived from tradeId or userId, so the caller
    /// decides which accounts count as equal.
    /// </summary>
    public NativeTradeAccountID(NativeInterLoginId userId, string tradeId, string name, int hashCode, NativeMarketType marketType)
    {
      this.userId = userId;
      this.tradeId = tradeId;
      this.userName = name;
      this.hashCode = hashCode;
      this.marketType = marketType;
    }
    public NativeTradeAccountID()
    {
      // userId is a struct field, so its hashCode is assigned in place. Its id stays null, and
      // tradeId and userName stay null too.
      this.userId.hashCode = 0;
      this.hashCode = 0;
      this.marketType = NativeMarketType.UnknowMarket;
    }
    /// <summary>
    /// hashCode is stored as given, never computed from the account fields. Callers must supply the
    /// same value for the same account, or dictionary lookups and Equals will treat the account as
    /// different.
    /// </summary>
    public override int GetHashCode()
    {
      return (hashCode);
    }

    /// <summary>
    /// The return value is marshaled as a one-byte boolean instead of the default four-byte BOOL.
    /// The other bool-returning methods in this file carry the same attribute.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj)
    {
      // A null argument always gives false; this runs before the cast below so that the cast can't
      // throw.
      if (null == obj)
      {
        return false;
      }

      // The class does not overload ==, so this is a reference check that short-cuts comparing an
      // instance with itself.
      if (this == obj)
      {
        return true;
      }

      // An exact runtime type match is required, so an instance of a subclass never equals a base
      // instance, even with the same hashCode.
      if (this.GetType() != obj.GetType())
      {
        return false;
      }

      NativeTradeAccountID other = (NativeTradeAccountID)obj;

      // Equality rests on hashCode alone. Two instances with the same hashCode are equal even when
      // tradeId, userName, userId or marketType differ. GetHashCode returns that same field, which
      // keeps Equals and GetHashCode consistent. Any change to one must be matched in the other.
      return (this.hashCode == other.GetHashCode());
    }

  }

  //!  @brief 品种收益详情
  public class NativeCodeProfit
  {
    public NativeCodeID codeId;		   // 品种ID
    public double codeProfit;			     // 品种交易收益
    public double totalCodeProfit;		 // 品种持仓收益
    public double typeProfit;			     // 当日品种交易总收益
    public double totalTypeProfit;		 // 当日品种持仓总收益
    public double typeProfitPercent;		 // 品种收益占比
    public double typeNetValue;			     // 品种净值  

    /// <summary>
    /// codeId is not set and keeps the default value of its type.
    /// </summary>
    public NativeCodeProfit()
    {
      codeProfit = 0;
      totalCodeProfit = 0;
      typeProfit = 0;
      totalTypeProfit = 0;
      typeProfitPercent = 0;
      typeNetValue = 0;
    }
  }
  //!  @brief 交易账户绩效结构体
  public class NativeTimeSpanProfit
  {
    public NativeTradeAccountID userId;    //账户ID           
    public long insertDate;		    // 插入当前绩效记录的时间         
    public double current_equity;	    // 昨日权益           
    public double close_equity;		    // 今日权益       
    public double netValue;		    // 交易日净值
    public double cycleProfit;		    // 静态盈亏（交易盈亏）       
    public double dPositionValue;	    // 持仓市值       
    public double cycleProfitPercent;	    // 本周期收益       
    public double totalProfit;		    // 本周期总收益（静态收益+动态收益）       
    public double dProfitRetracement;	    // 相对昨日净值的收益回撤率，结算时会更新       
    public double dNetValueRetracement;   // 净值回撤率取最近一年的值，结算时会更新       
    public double currentRetreat;	    // 当前回撤(根据上一个账户快照的交易日账户状态更新)      
    public double maxRetreat;		    // 最大回撤（根据上一个账户快照的交易日账户状态更新）       
    public long maxRetreatTime;		    // 最大回撤发生时间（根据上一个账户快照的交易日账户状态更新）       
    public double dNetLever;		    // 净杠杆(根据上一个账户快照的交易日账户状态更新)       
    public double dEquit;		    // 总权益      
    public double dCommission;		    // 当日手续费总额       
    public double dTotalCommission;	    // 累积手续费总额       
    public double dDeposit;		    // 入金   
    public double dWithdraw;		    // 出金

    public List<NativeCodeProfit> codeProfits;

    public NativeTimeSpanProfit()
    {
      insertDate = 0;
      current_equity = 0.0;
      close_equity = 0.0;
      // netValue starts at 1.0 while every other amount starts at 0.0. NativeNetValueProfit, by
      // contrast, starts its netValue at 0.0. userId and codeProfits stay null.
      netValue = 1.0;
      cycleProfit = 0.0;
      dPositionValue = 0.0;
      cycleProfitPercent = 0.0;
      totalProfit = 0.0;
      dProfitRetracement = 0.0;
      dNetValueRetracement = 0.0;
      currentRetreat = 0.0;
      maxRetreat = 0.0;
      maxRetreatTime = 0;
      dNetLever = 0.0;
      dEquit = 0.0;
      dCommission = 0.0;
      dTotalCommission = 0.0;
      dDeposit = 0.0;
      dWithdraw = 0.0;
    }
  }
  //!  @brief 交易账户绩效净值结构体
  public class NativeNetValueProfit
  {
    public long tradeDate;          //交易日期       
    public double netValue;		    // 交易日净值
    public double totalProfit;		    // 静态盈亏（交易盈亏）       
    public double dPositionValue;

    /// <summary>
    /// Every field is set to its zero default, including netValue, unlike NativeTimeSpanProfit,
    /// which starts at 1.0.
    /// </summary>
    public NativeNetValueProfit()
    {
      tradeDate = 0;
      netValue = 0.0;
      totalProfit = 0.0;
      dPositionValue = 0.0;
    }
  }

  ///!  @brief 品种净值
  public class NativeCodeTypeNetValueProfit
  {
    public string codeType;
    //品种对应的净值数据
    public List<NativeNetValueProfit> datas;
  }

  /// !@brief 账户绩效报告
  public class NativeAccountReport
  {
    /// !@brief 账户历史绩效
    public List<NativeTimeSpanProfit> vstAccountDateProfit;
    /// !@brief 品种历史净值
    public List<NativeCodeTypeNetValueProfit> vstVarietDateisProfit;
  }
  /// !@brief 交易单元的综合绩效报告
  public class NativeSettlementSheetStatus
  {
    public NativeDataStatus eDataStatus;
    public List<long> vnLossDate;
  }
  /// !@brief 进程回调事件器
  public class CNativeTaskCallBacker
  {
    /// <summary>
    /// The base implementation ignores every status. Subclasses override this to receive task
    /// status and error results.
    /// </summary>
    public virtual void onStatus(int nTaskId,NativeError stRet) { }
  }
  /// !@brief 账户动态收益任务参数
   public class NativeSettlementSheetTaskInfo
  {
    public NativeQueryType queryType;
    public long beginTime;
    public long endTime;
    public NativeTradeAccountID stAccount;
  }
  /// !@brief 品种配置信息
  public class NativeGoodSetting
  {
    public float fMarginRatio;	//保证金率
    /// <summary>
    /// dInterestRate is an annual rate stored as a fraction. For example, 4.4% is stored as 0.044.
    /// </summary>
    public double dInterestRate;	//利率（年化），例如，4.4%，则此值为0.044
    public bool cCommOnlyClose;	//平仓手续费
    public bool cNoCommIfCloseToday;	//平当日不收手续费
    public sbyte cCommType;	//手续费类型
    /// <summary>
    /// fCommValue is a fraction, not a percentage. For example, a rate of 3 per ten thousand is
    /// stored as 0.0003.
    /// </summary>
    public float fCommValue;			//手续费费率小数值，0.0003，而非0.03（为3%0）
    public sbyte cSlideCalType;	//点数滑动还是比例滑动计算
    public float fSlideValue;	//滑点，点数或比值
    public double dMinMove;	//最小变动单位
    public int nConMultiplier;//	合约乘数
  }
  /// !@brief 基准
  public class NativeNetValue
  {
    public long dTime;
    public double dNetValue;
  }
  public class NativeMultiNetValue
  {
    public NativeNetValueType type;
    public List<NativeNetValue> values;
  }
  /// !@brief 个股筛选使用的股票财务数据
  public class NativeStockFinancialData
  {
    public double profitPerShare;                     //每股收益
    public double netAssetPerShare;                   //每股净资产
    public double accumulationFundPerShare;           //每股公积金
    public double undistributedProfitPerShare;        //每股未分配利润	
    public double weightedNetAssetProfitRate;         //净资产利润率	
    public double salesGrossProfit;                   //销售毛利率	
    public double businessTotalIncomeYOY;             //营业总收入同比增长	
    public double parentCompanyNetProfitYOY;          //归属母公司股东的净利润同比增长	
    public double assetsDebtRate;                     //资产负债比率	
    public double shareHolderEquityRate;              //股东权益比率	
    public double businessTotalIncome;                //营业总收入	
    public double totalProfit;                        //利润总额	
    public double netProfit;                          //净利润	
    public double parentCompanyNetProfit;             //归属母公司股东的净利润	
    public double nonOperationalNetProfit;            //扣非净利润	
    public double businessProfit;                     //营业利润	
    public double undistributedProfit;                //未分配利润	
    public double totalAssets;                        //资产总计	
    public double totalDebt;                          //负债合计	
    public double shareHolderEquity;                  //股东权益合计	
    public double currentAssets;                      //流动资产合计	
    public double currentDebt;                        //流动负债合计	
    public double nonCurrentDebt;                     //非流动负债合计	
    public double fixedAssets;                        //固定资产	
    public double intangibleAssets;                   //无形资产	
    public double totalCapital;                       //股本	
    public double circulatedAShares;                  //流通A股
    public double parentCompanyNetProfitPeriod;       //利润表中的归属于母公司股东的净利润
  }
  ///! @brief 交易类型分组
  public class NativeTradeTypeSetting
  {
    public bool setOrderType;
    public int orderType;
    public bool setCreateSrcId;
    public long createSrcId;
    /// <summary>
    /// Both set flags start false, so orderType and createSrcId are not marked as set until these
    /// are switched on.
    /// </summary>
    public NativeTradeTypeSetting() { setOrderType = false; setCreateSrcId = false; }
  }
  /// !@brief 分页
  public class NativePageInfo
  {
    public long beginId;
    public long endId;
  }
  /// !@brief 分页
  public class NativeSearchArg
  {
    public int searchColumn;
    public string searchWord;
    public uint count;
    public bool regex;
    public bool asc;
    /// <summary>
    /// A new search argument defaults to a plain, descending match. searchWord is null and count is
    /// 0.
    /// </summary>
    public NativeSearchArg() { regex = false; asc = false; }
        
  }
  /// !@brief 导出
  public class NativeExportSetting
  {
    public int flag;
    public string desc;
  }
  ///!@brief 导入
  public class NativeImportSetting
  {
    public int flag;
    public string author;
    public List<string> accountList;
    public string desc;
    public long expireDate;

    /// <summary>
    /// 是否为加密文件
    /// </summary>
    /// <returns>
    /// 0、非加密文件
    /// 1、加密文件
    /// </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool isSigned()
    {
      // Bit 0 of flag. For example, flag 1 or 5 gives true and flag 4 gives false.
      return (flag & 1) != 0;
    }

    /// <summary>
    /// 是否为超级权限
    /// </summary>
    /// <returns>
    /// 0、普通授权
    /// 1、超级权限
    /// </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool isSuperAuthority()
    {
      // Bit 1 of flag. Shift binds tighter than &, so flag 2 or 3 gives true and flag 1 gives
      // false.
      return (flag >> 1 & 1) != 0;
    }

    /// <summary>
    /// 是否可编辑
    /// </summary>
    /// <returns>
    /// 0、可用编辑
    /// 1、不可编辑
    /// </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool isNoEditing()
    {
      // Bit 2 of flag. A true result means editing is not allowed. For example, flag 5 gives true
      // here and also true from isSigned.
      return (flag >> 2 & 1) != 0;
    }

    /// <summary>
    /// 是否限制账户使用
    /// </summary>
    /// <returns>
    /// 0、可用使用
    /// 1、不可使用
    /// </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool isLimitedAccount()
    {
      // Bit 3 of flag, the same bit tested by CNativeTradeRuleProperty.isLimitedAccount. For
      // example, flag 8 gives true and flag 7 gives false.
      return (flag >> 3 & 1) != 0;
    }
  
  }
  ///!@brief 账户快照数据
  public class NativeDataPair
  {
    public string key;
    public string value;
  }
  ///!@brief 数据快照进度
  public class NativeSnapshotProgress
  {
    public int send;
    public int total;
    public double progress;
    public string note;
  }
  ///!@brief 单任务类型
  public class NativeInvestTaskInfo
  {
    /// <summary>
    /// 获取数据类型
    /// </summary>
    public int reportFlags;
    /// <summary>
    /// 开启的任务类型 默认 0 表示参数优化和绩效报告;
    /// flags = 0x01:表示绩效报告任务状态，服务端会自动创建绩效报告，无需用户创建任务，推送过程中会自动计算；
    /// flags = 0x02:表示自动交易任务,策略实例运行过之后，自动创建该任务。
    /// </summary>
    public int flags;
    /// <summary>
    /// 层号标识
    /// </summary>
    public int layerFlag;
    /// <summary>
    /// 交易账户id 类型NativeTradeAccountID
    /// </summary>
    public NativeTradeAccountID accountID;
    /// <summary>
    /// 数据长度
    /// </summary>
    public NativeDataRange dataRange;
    /// <summary>
    /// 品种交易统一配置
    /// </summary>
    public NativeInstrumentTradeSetting goodSetting;
    /// <summary>
    /// 用户分组标识
    /// </summary>
    public NativeGroupKey groupKey;
    /// <summary>
    /// 数据源
    /// </summary>
    public List<string> sources;

    public double dMaxCash;
    /// <summary>
    /// All three flag fields start at 0. The constructor gives dMaxCash a nonzero default, while
    /// accountID, dataRange, goodSetting, groupKey and sources stay null.
    /// </summary>
    public NativeInvestTaskInfo() { reportFlags = 0; flags = 0; layerFlag= 0; dMaxCash = 20000000;}
  }
  ///!@brief 绩效报告类型
  public class NativeReportTaskInfo
  {
    /// <summary>
    /// 通用类型:YieldStat
    /// </summary>
    public NativeEReportType reportType;
    /// <summary>
    /// 起始时间
    /// </summary>
    public long nBeginTime;
    /// <summary>
    /// 结尾时间
    /// </summary>
    public long nEndTime;
    /// <summary>
    /// 绩效报告计算设置
    /// </summary>
    public NativeCalcSetting calcSetting;
  }
  ///! @brief 交易记录
  public class NativeTradeRecord
  {
    public string code;
    public long nTime;
    public NativeSignalType eSignalType;
    public double dTradePrice;
    public long nTradeSize;
    public double dCommission;
  };
  public class NativeAnyData
  {
    public NativeTBLDataType type;
    public object content;
    /// <summary>
    /// type keeps the zero value of NativeTBLDataType and content stays null. Content is typed only
    /// as object, with type as the only tag stored beside it.
    /// </summary>
    public NativeAnyData()
    {
      
    }
  }
}
