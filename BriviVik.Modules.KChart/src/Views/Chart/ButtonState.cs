namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// 按钮状态
    /// </summary>
    public enum ButtonState
    {
        /// <summary>
        /// 默认，没有事件作用到它上
        /// </summary>
        Normal = 0,

        /// <summary>
        /// 鼠标悬浮再上面且未按下
        /// </summary>
        Hover = 1,

        /// <summary>
        /// 鼠标悬浮再上面且已按下
        /// </summary>
        Press = 2
    }
}
