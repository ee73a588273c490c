using System.Collections.Generic;
using System.Data;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 回测策略服务使用
    /// </summary>
    public class StockSelectRunningInfo
    {
        /// <summary>
        /// 是否运行中，设置为false，则命令行回测结束
        /// </summary>
        public bool IsRunning { get; set; }

        /// <summary>
        /// 是否选股中
        /// </summary>
        public bool IsPickResultGeting { get; set; }

        /// <summary>
        /// 是否生成回测报告
        /// </summary>
        public bool IsRunReport { get; set; }

        /// <summary>
        /// 回测最上层目录
        /// </summary>
        public string RunRootDir { get; set; }

        /// <summary>
        /// 当前回测状态
        /// </summary>
        public string RunStatu { get; set; }

        /// <summary>
        /// 当前回测状态
        /// </summary>
        public string RunStatuDesc { get; set; }

        /// <summary>
        /// 成功周数
        /// </summary>
        public int SucessCount { get; set; }

        /// <summary>
        /// 成功保存到文件中
        /// </summary>
        public string SucessFile { get; set; }

        /// <summary>
        /// 成功保存到文件中(回测报告使用)
        /// </summary>
        public string SucessReportFile { get; set; }

        /// <summary>
        /// 结果报告数据
        /// </summary>
        public StockSelectResultDetailModel ResultDetailModel { get; set; }

        /// <summary>
        /// 选中品种代码串
        /// </summary>
        public Dictionary<long, QuotesType> DtGoodsQuotes { get; set; }

        /// <summary>
        /// 回测分组
        /// </summary>
        public List<TradeGoodsModel> PickLayerModels { get; set; }

        /// <summary>
        /// Report-side grouping, kept separate from PickLayerModels so picking and report
        /// generation can hold different layer lists.
        /// </summary>
        public List<TradeGoodsModel> ReportLayerModels { get; set; }

        /// <summary>
        /// 是否仅使用本地数据
        /// </summary>
        public bool IsOnlyLocalData { get; set; }

        /// <summary>
        /// 选股服务
        /// </summary>
        public object ServiceObj { get; set; }

        /// <summary>
        /// 策略交易单元ID
        /// </summary>
        public int UnitID { get; set; }

        /// <summary>
        /// 选股模型
        /// </summary>
        public StockSelectModel RunModel { get; set; }

        /// <summary>
        /// 状态变更调用(回测使用)
        /// </summary>
        public System.Action StatuChangedAction { get; set; }

        /// <summary>
        /// 分组快持仓状态(分组运算时计算)
        /// </summary>
        public System.Action GroupStatuChangedAction { get; set; }
    }

    /// <summary>
    /// Result of one backtest run; DtQuoteGoodsDatas is keyed first by board, then by goods key, so
    /// one goods can appear under several boards.
    /// </summary>
    public class StockSelectResultDetailModel
    {
        /// <summary>
        /// 选中品种主键
        /// </summary>
        public Dictionary<long, QuotesType> DtGoodsQuotes { get; set; }

        /// <summary>
        /// 回测分组
        /// </summary>
        public List<TradeGoodsModel> PickLayerModels { get; set; }

        /// <summary>
        /// 回测数据
        /// key1:板块
        /// key2:品种主键
        /// </summary>
        public Dictionary<QuotesType, Dictionary<long, StockSelectResultGoodsData>> DtQuoteGoodsDatas { get; set; }

        /// <summary>
        /// 回测结果数据集
        /// </summary>
        public DataTable Datas { get; set; }

        /// <summary>
        /// 数据保存文件
        /// </summary>
        public string SucessFile { get; set; }

        /// <summary>
        /// 回测数据定义集合
        /// </summary>
        public List<object> Columns { get; set; }
    }

    /// <summary>
    /// 回测结果品种范围
    /// </summary>
    public class StockSelectResultGoodsData
    {
        /// <summary>
        /// Copies GoodsEx onto the new item and resolves its display name at once, so the row list
        /// starts empty and the layer list is shared by reference with the caller.
        /// </summary>
        public StockSelectResultGoodsData(GoodsKey goods, List<TradeGoodsModel> layers)
        {
            GoodsItem = new ZenleTec.Modules.Entities.Insert.GoodsItem(goods);
            GoodsItem.GoodsEx = goods.GoodsEx;
            var tmpName = string.Empty;
            // tmpName only satisfies the ref parameter; its value is not read afterwards.
            GoodsItem.Name = GoodsPropertyService.Instance.GetCodeNameByCodeID(goods, ref tmpName);

            Rows = new List<StockSelectResultRowData>();
            LayerModels = layers;
        }

        public ZenleTec.Modules.Entities.Insert.GoodsItem GoodsItem { get; set; }

        public List<StockSelectResultRowData> Rows { get; set; }

        public List<TradeGoodsModel> LayerModels { get; set; }
    }

    /// <summary>
    /// 回测结果品种结果
    /// </summary>
    public class StockSelectResultRowData
    {
        /// <summary>
        /// Index is the row position within a goods' result; Data holds the raw column values in
        /// the order of the result columns.
        /// </summary>
        public StockSelectResultRowData(int index, object[] data)
        {
            Index = index;
            Data = data;
        }

        public int Index { get; set; }

        public object[] Data { get; set; }
    }
}
