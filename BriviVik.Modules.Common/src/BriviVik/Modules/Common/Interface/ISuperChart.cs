namespace BriviVik.Modules.Common.Interface
{
    /// <summary>
    /// 超级图表
    /// </summary>
    public interface ISuperChart
    {
        /// <summary>
        /// 触发十字光标指向改变事件
        /// </summary>
        /// <param name="time"></param>
        void RaiseCrosshairIndexChanged(double time);
    }
}
