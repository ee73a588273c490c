namespace BriviVik.Common.Interface
{
    /// <summary>
    /// Pair of hooks for a form gaining and losing activation.
    /// </summary>
    public interface IActivate
    {
        /// <summary>
        /// Form是否激活
        /// </summary>
        void Activated();

        /// <summary>
        /// Form不同显示的时候
        /// </summary>
        void Deactivate();
    }
}
