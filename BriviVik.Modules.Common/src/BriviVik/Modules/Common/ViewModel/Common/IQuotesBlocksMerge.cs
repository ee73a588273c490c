namespace BriviVik.Modules.Common.ViewModel.Common
{
    /// <summary>
    /// 条件板块合并接口。
    /// 提供条件板块所包含的集合运算类型枚举。
    /// </summary>
    public interface IQuotesBlocksMerge
    {
        /// <summary>
        /// 选择合并条件板块列表的一项
        /// </summary>
        /// <param name="index"></param>
        void SelectMergeBlock(int index);

        /// <summary>
        /// 设置符合开关量表达式
        /// </summary>
        /// <param name="expr"></param>
        void SetMergeExpression(string expr);

        /// <summary>
        /// 计算完成后关闭
        /// </summary>
        void Close();
    }
}
