namespace BriviVik.Modules.TradeUnit.Views
{
    internal class StockUnitChangeInfo
    {
        /// <summary>
        /// 节点类型
        /// </summary>
        public eNodeType NodeType { get; set; }

        /// <summary>
        /// 事件参数
        /// </summary>
        public System.Collections.Specialized.NotifyCollectionChangedEventArgs EventData { get; set; }
    }

    /// <summary>
    /// 股票组合 属性变化信息
    /// </summary>
    internal class StockUnitPropertyChangeInfo
    {
        /// <summary>
        /// 节点类型
        /// </summary>
        public eNodeType NodeType { get; set; }

        /// <summary>
        /// 对象
        /// </summary>
        public object Sender { get; set; }

        /// <summary>
        /// 事件参数
        /// </summary>
        public System.ComponentModel.PropertyChangedEventArgs EventData { get; set; }
    }

    /// <summary>
    /// 筛选进度信息
    /// </summary>
    internal class ScreenGoodsProgressInfo
    {
        /// <summary>
        /// 函数名称
        /// </summary>
        public string ProcName { get; set; }
        /// <summary>
        /// 当前
        /// </summary>
        private int current = 0;
        public int Current
        {
            get { return this.current; }
            set { this.current = value; }
        }
        /// <summary>
        /// 进度最大值
        /// </summary>
        public int Total { get; set; }
        /// <summary>
        /// 倍乘次数
        /// </summary>
        public int Times { get; set; } = 1;

        public void Step()
        {
            // Increments atomically, so Step may be called from several threads; the Current
            // setter does not.
            System.Threading.Interlocked.Increment(ref current);
        }

        public bool IsFinish
        {
            get
            {
                // Done once current times Times reaches Total, e.g. 25 steps with Times 4 finish a
                // Total of 100.
                return this.current * this.Times >= this.Total;
            }
        }
    }
}
