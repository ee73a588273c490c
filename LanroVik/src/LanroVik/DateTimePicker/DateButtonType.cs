namespace LanroVik.DateTimePicker
{
    /// <summary>
    /// 按钮类型
    /// </summary>
    public enum DateButtonType
    {
        /// <summary>
        /// 向左
        /// </summary>
        Left,

        /// <summary>
        /// 向右
        /// </summary>
        Right,

        /// <summary>
        /// 向上
        /// </summary>
        Up,

        /// <summary>
        /// 向下
        /// </summary>
        Down,

        /// <summary>
        /// 双重向左
        /// </summary>
        DLeft,

        /// <summary>
        /// 双重向右
        /// </summary>
        DRight
    }
}
