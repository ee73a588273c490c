namespace BriviVik.Modules.Model
{
    /// <summary>
    /// How a target is expressed. None is last, so the default value is Weight.
    /// </summary>
    public enum TargetTypeOpt
    {
        /// <summary>
        /// 权重
        /// </summary>
        Weight,

        /// <summary>
        /// 水平
        /// </summary>
        BaseLevel,

        /// <summary>
        /// 没有指定
        /// </summary>
        None
    }
}
