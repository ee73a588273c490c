namespace ZenleTec.Modules.Entities.WorkSpace
{
    public enum EChartFunction
    {
        /// <summary>
        /// Chart interaction mode. None is 0.
        /// </summary>
        None = 0,
        Times = 1,//选中图表，就可以强制弹出时间
        Prices = 2,//选中图表，在选中图表块中强制弹出价格
        K = 3,//全局函数，且采用K事件形式
        Position = 4,//建仓模式
        EmptySpace = 5,//啥也不选
        Obsolete = 6,//作废过时缓存数据
        F = 7,//函数帮助快捷键
        NoDocument = 8,//双击工作区空白处，返回空白，
        TacticsManager = 9,//视图中键 F9 控制策略管理窗口
    }
}
