using System.Collections.Generic;
using BriviVik.Entities.Enums;
using BriviVik.Modules.KChart.Views.Chart;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// k线图主程序事件
    /// </summary>
    public interface IKChartFormAction
    {
        /// <summary>
        /// The user control that these actions drive.
        /// </summary>
        KChartGraphUserControl View { get; }

        /// <summary>
        /// 当前的单品图
        /// </summary>
        CKLineGraph CurrentKLineGraph { get; }

        /// <summary>
        /// 当前指标图
        /// </summary>
        CIndicatorGraph CurrentIndicatorGraph { get; }

        /// <summary>
        /// 交易信号
        /// </summary>
        CSignalGraph SignalGraph { get; }

        /// <summary>
        /// 加入主商品
        /// </summary>
        /// <param name="layerid"></param>
        /// <param name="seq"></param>
        /// <param name="goods"></param>
        /// <param name="digits"></param>
        /// <param name="tradeGoodsSource"></param>
        void InsertMasterInstrument(int layerid, int seq,
            DataRangeSetting goods, int digits, eTradeGoodsSource tradeGoodsSource);

        /// <summary>
        /// 切换主商品
        /// </summary>
        /// <param name="layerid"></param>
        /// <param name="seq"></param>
        /// <param name="goods"></param>
        /// <param name="digits"></param>
        /// <param name="tradeGoodsSource"></param>
        int SwitchMasterInstrument(int layerid, int seq,
            DataRangeSetting goods, int digits, eTradeGoodsSource tradeGoodsSource);

        /// <summary>
        /// 加入子商品
        /// </summary>
        /// <param name="layerid"></param>
        /// <param name="seq"></param>
        /// <param name="goods"></param>
        /// <param name="digits"></param>
        void InsertChildInstrument(int layerid, int seq, DataRangeSetting goods, int digits);

        /// <summary>
        /// Changes the goods shown on an existing layer, unlike Switch, which also takes seq,
        /// digits and source.
        /// </summary>
        void ChangeInstrument(int layerid, DataRangeSetting goods);

        /// <summary>
        /// Applies a line style setting to one layer's K-lines.
        /// </summary>
        void SetKLineStyle(int layerid, GoodsLineSetting setting);

        /// <summary>
        /// 设置坐标类型
        /// </summary>
        /// <param name="coorDinateType"></param>
        /// <param name="isLeft"></param>
        void SetCoordinateType(ECoordinateType coorDinateType, bool isLeft = true);

        /// <summary>
        /// 删除商品
        /// </summary>
        /// <param name="layerid"></param>
        void DeleteInstrument(int layerid);

        /// <summary>
        /// 加入指标
        /// </summary>
        /// <param name="tacticsetting"></param>
        void InsertStrategy(CTacticSetting tacticsetting);

        /// <summary>
        /// Bulk form of InsertStrategy for a list of tactic settings.
        /// </summary>
        void InsertStrategyes(List<CTacticSetting> lsTactics);

        /// <summary>
        /// 重新加载历史数据
        /// </summary>
        /// <returns></returns>
        void ReloadStrategy();

        /// <summary>
        /// 清除指标
        /// </summary>
        void ClearStrategyes();

        /// <summary>
        /// 删除指标
        /// </summary>
        /// <param name="code"></param>
        void DeleteStrategy(string code);

        /// <summary>
        /// 查找图层
        /// </summary>
        /// <param name="layerid"></param>
        /// <returns></returns>
        CKLineGraph ReadKlineGraph(int layerid);

        /// <summary>
        /// 查找指标图层
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        CIndicatorGraph ReadIndicatorGraph(string code);

        /// <summary>
        /// Commentary graph lookup. Unlike ReadIndicatorGraph, it takes no code.
        /// </summary>
        CIndicatorGraph ReadCommentaryGraph();

        /// <summary>
        /// Clears indicator data only. K-line data goes through ClearKLineData.
        /// </summary>
        void ClearIndicatorData();

        void ClearKLineData();

        void Close();

        /// <summary>
        /// 获取页面配置
        /// </summary>
        /// <returns></returns>
        PageSettingModel GetPageSettingsModel();

        /// <summary>
        /// 设置自定义坐标范围
        /// </summary>
        /// <param name="isCalc"></param>
        void SetCustomCoordinateRange(bool isCalc = false);

        /// <summary>
        /// 应用页面配置
        /// </summary>
        /// <returns></returns>
        void ApplyPageSettings(PageSettingModel pageSettingModel);

        /// <summary>
        /// 设置条件状态
        /// </summary>
        void ApplyTermCheckStatus();

        /// <summary>
        /// Crosshair lock toggle, and the auto-trade status pushed in from the native layer.
        /// </summary>
        void SetCrossLock();
        void UpdateAutoTradeStatus(torsafen.NativeAutoTradeStatus autoTradeStatus);
        /// <summary>
        /// Source and layer id of the master K-line graph, as set by Insert or
        /// SwitchMasterInstrument.
        /// </summary>
        eTradeGoodsSource MasterKLineGraphSource { get; }
        int MasterLineLayerId { get; }

        /// <summary>
        /// Pushes a changed formula list to the strategies on the chart.
        /// </summary>
        void UpdateStrategySetting(List<TradeFormularModel> formularList);
    }

    /// <summary>
    /// Generic settings-change callback carrying the new value.
    /// </summary>
    public delegate void SettingChangedDelegate<T>(T e);
}
