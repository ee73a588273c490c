/*
 * Gives chart code one entry point to the native trade-solution engine that sits behind each
 * KLineDataNotify. AddKLineChart creates a CNativeTradeSolution, stores it in the notifier's
 * KLineInstance and registers the notifier as its observer. Later strategy, refresh,
 * trade-setting, account-binding and layer-mapping calls all go through that instance, so
 * AddKLineChart must run first. RemoveKLineChart clears the instance again. Tick-chart methods
 * forward to their K-line counterparts. Results come back as strings: an empty string means
 * success, and anything else is an error text built by GetDescFromBool or ErrorMsg.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenleTec.Services.Model.Quote;
using torsafen;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Services.Chart
{
    /// <summary>
    /// 图表操作接口实现类
    /// 和本地dll相关的功能调用都交由chart完成
    /// </summary>
    public class ChartService : IDisposable
    {
        /// <summary>
        /// Set by Close so that Release runs only once, however often Close or Dispose is called.
        /// </summary>
        private bool m_isDisposed = false;

        //声明一个静态变量来保存类的实例  
        private static ChartService m_Instance = new ChartService();

        /// <summary>
        /// 构造函数
        /// </summary>
        public ChartService()
        {
        }

        /// <summary>  
        /// 获取唯一实例  
        /// </summary>  
        public static ChartService Instance
        {
            // Returns the instance built by the static field initializer. The constructor is
            // public, so other instances can still be created beside this one.
            get { return m_Instance; }
        }

        /// <summary>
        /// 关闭接口，对象被销毁前必须调用
        /// </summary>
        public void Close()
        {
            // A second Close, including one reached through Dispose, returns here without calling
            // Release again.
            if (m_isDisposed)
            {
                return;
            }
            // The flag is set before Release runs, so a Close reached again from inside Release
            // also stops at the guard.
            m_isDisposed = true;
            Release();

        }

        /// <summary>
        /// 初始化chart
        /// </summary>
        /// <returns>错误描述</returns>
        public string Init()
        {
            return string.Empty;
        }

        /// <summary>
        /// 释放chart,在系统退出时调用
        /// </summary>
        /// <returns>错误描述</returns>
        public string Release()
        {
            return string.Empty;
        }
        ///<summary>添加K线图
        /// 
        ///</summary>
        ///<param name="klineDataNotify">K线图标识
        ///
        /// </param>
        ///<param name="DataRange">K线图数据范围
        /// 
        ///</param>
        /// <returns>错误描述</returns>
        public string AddKLineChart(DataRange DataRange, KLineDataNotify klineDataNotify)
        {
            // Each call builds a new native instance and replaces any instance the notifier
            // already held.
            klineDataNotify.KLineInstance = new torsafen.CNativeTradeSolution();
            // Registering the notifier as observer routes native callbacks such as
            // OnKlineDataUpdate to it, and it re-raises them as DataNotify events.
            klineDataNotify.KLineInstance.RegObserver(klineDataNotify);
            bool bResult = true;
            return GetDescFromBool(bResult);

        }

        ///<summary>添加K线图标的品种
        /// 
        ///</summary>
        ///<param name="klineDataNotify">图表对象
        ///
        /// </param>
        ///<param name="codeid">商品标识
        /// 
        ///</param>
        /// <returns>错误描述</returns>
        public string AddKLineGoods(KLineDataNotify klineDataNotify, GoodsKey codeid)
        {
            NativeDataRange range = new NativeDataRange();
            bool bResult = true;
            if (bResult)
            {
                range.CodeID = codeid.ConvertToCodeID();
                bResult = true;
            }

            return GetDescFromBool(bResult);
        }
        ///<summary>添加分时图
        ///
        ///</summary>
        ///<param name="DataRange">所要加入的数据范围
        ///
        /// </param>
        /// <returns>错误描述</returns>
        public string AddTickChart(DataRange DataRange, KLineDataNotify klineDataNotify)
        {
            // Tick charts use exactly the same native setup as K-line charts.
            return AddKLineChart(DataRange, klineDataNotify);
        }
        ///<summary>
        ///为指定的分时图添加商品
        ///
        ///</summary>
        ///<param name="codeid">要指定添加的商品
        ///
        /// </param> 
        /// <returns>错误描述</returns>
        public string AddTickGoods(KLineDataNotify klineDataNotify, GoodsKey codeid)
        {
            return AddKLineGoods(klineDataNotify, codeid);
        }
        ///<summary>移除K线图
        /// 
        ///</summary>
        ///<param name="klineDataNotify">K线图标识
        ///
        /// </param>
        /// <returns>错误描述</returns>
        public string RemoveKLineChart(KLineDataNotify klineDataNotify)
        {
            // After this, every method that dereferences KLineInstance (InsertTactic,
            // RefreshKLineChart, SetKLineTradeSetting and others) throws NullReferenceException
            // until AddKLineChart runs again.
            klineDataNotify.KLineInstance = null;

            return string.Empty;
        }
        ///<summary>移除K线图标的品种
        /// 
        ///</summary>
        ///<param name="klineDataNotify">图表对象
        ///
        /// </param>
        ///<param name="codeid">商品标识
        /// 
        ///</param>
        /// <returns>错误描述</returns>
        public string RemoveKLineGoods(KLineDataNotify klineDataNotify, GoodsKey codeid)
        {
            bool bResult = true;
            return GetDescFromBool(bResult);
        }

        ///<summary>
        ///移除分时图
        ///</summary>
        ///<param name="klineDataNotify">图表对象
        ///
        /// </param>
        /// <returns>错误描述</returns>
        public string RemoveTickChart(KLineDataNotify klineDataNotify)
        {
            return RemoveKLineChart(klineDataNotify);
        }
        ///<summary>
        ///移除分时图的品种
        ///</summary>
        ///<param name="klineDataNotify">图表对象
        ///
        /// </param>
        /// <returns>错误描述</returns>
        public string RemoveTickGoods(KLineDataNotify klineDataNotify, GoodsKey codeid)
        {
            return RemoveKLineGoods(klineDataNotify, codeid);
        }

        //开平仓信号过滤
        public string SetGoodsTradeSetting(KLineDataNotify klineDataNotify, GoodsKey goods, NativeInstrumentTradeSetting setting)
        {
            bool bResult = true;
            return GetDescFromBool(bResult);
        }

        public string InsertTactic(KLineDataNotify klineDataNotify, string tacticCode, string author, List<NativeStrategyParam> lsParams, string dllPath, int nBarBack)
        {
            NativeStrategyInfo strategyInfo = new NativeStrategyInfo();
            strategyInfo.name = tacticCode;
            strategyInfo.author = author;
            strategyInfo.nMaxBarBack = nBarBack;
            strategyInfo.@params = lsParams;
            strategyInfo.dllPath = dllPath;
            // Needs KLineInstance set by AddKLineChart; otherwise this line throws
            // NullReferenceException.
            bool ret = klineDataNotify.KLineInstance.InsertStrategy(strategyInfo);
            return GetDescFromBool(ret);
        }

        public string RemoveTactic(KLineDataNotify klineDataNotify, string tacticCode)
        {
            // The strategy is looked up by the same code that InsertTactic stored as its name.
            bool ret = klineDataNotify.KLineInstance.RemoveStrategy(tacticCode);
            return GetDescFromBool(ret);
        }

        // 当软件运行周期改变，如从5min切换到10min时，将调用这整函数
        public string SwitchKLine(KLineDataNotify klineDataNotify, DataRange DataRange)
        {
            bool bResult = true;
            return GetDescFromBool(bResult);
        }

        public string SwitchTick(KLineDataNotify klineDataNotify, DataRange DataRange)
        {
            return SwitchKLine(klineDataNotify, DataRange);
        }

        ///<summary>
        ///刷新K线图的某个品种的数据
        ///
        ///</summary>
        ///<param name="klineDataNotify">图表对象
        ///
        /// </param>
        ///<param name="refreshRange">刷新选项
        ///
        /// </param>
        /// <returns>错误描述</returns>
        public string RefreshKLineChart(KLineDataNotify klineDataNotify, NativeRefreshRange refreshRange)
        {
            // Maps the native bool result to the string convention: true gives "", false gives the
            // failure text.
            bool bResult = klineDataNotify.KLineInstance.ReFreshData(0, refreshRange);
            return GetDescFromBool(bResult);
        }

        ///<summary>
        ///刷新分时图的某个品种的数据
        ///
        ///</summary>
        ///<param name="klineDataNotify">图表对象
        ///
        /// </param>
        ///<param name="refreshRange">刷新选项
        ///
        /// </param>
        /// <returns>错误描述</returns>
        public string RefreshTickChart(KLineDataNotify klineDataNotify, NativeRefreshRange refreshRange)
        {
            return RefreshKLineChart(klineDataNotify, refreshRange);
        }

        ///<summary>
        ///刷新
        ///</summary>
        ///<param name="refreshRange"></param>
        ///
        /// <returns>错误描述</returns>
        public string RefreshAllKChart(NativeRefreshRange refreshRange)
        {
            return string.Empty;
        }
        #region 辅助函数

        /// <summary>
        /// Converts a bool into the service's result convention. For example, ReFreshData returning
        /// false yields the fixed failure message, and true yields string.Empty, which callers
        /// treat as success.
        /// </summary>
        private string GetDescFromBool(bool bResult)
        {
            if (!bResult)
            {
                return "对图表操作失败";
            }
            return string.Empty;
        }

        #endregion

        /// <summary>
        /// 设置交易解决方案。包括本地/服务器
        /// </summary>
        /// <param name="tradeSetting"></param>
        public void SetKLineTradeSetting(KLineDataNotify klineDataNotify, NativeStrategyTradeSetting tradeSetting)
        {
            klineDataNotify.KLineInstance.SetTradeSetting(tradeSetting);
        }

        public string SetKlineTradeAccountBinding(KLineDataNotify klineDataNotify, List<NativeTradeAccountBindingInfo> lsAccountInfos)
        {
            // ToArray copies the list into the array the native call takes, and a null list throws
            // ArgumentNullException. The native error is then turned into text by ErrorMsg.
            return ErrorMsg.GetFormatErrorMsg(klineDataNotify.KLineInstance.SetTradeAccountBinding(lsAccountInfos.ToArray<NativeTradeAccountBindingInfo>()));
        }

        public string SetKLineLayerMapping(KLineDataNotify klineDataNotify, List<NativeLayerMappingInfo> lsMappingInfos)
        {
            return ErrorMsg.GetFormatErrorMsg(klineDataNotify.KLineInstance.SetLayerMapping(lsMappingInfos.ToArray<NativeLayerMappingInfo>()));
        }

        ///<summary>
        ///接口销毁方法
        ///使用IDisposable接口，销毁对象时先调用Close接口，然后调用Dispose方法
        ///</summary>
        public void Dispose()
        {
            // Dispose goes through Dispose(bool) to Close, so it shares the single-release guard
            // with an explicit Close.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The disposing flag makes no difference, because both paths end in the same Close.
            Close();
        }
    }
}
