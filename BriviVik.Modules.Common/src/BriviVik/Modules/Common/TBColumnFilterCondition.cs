namespace BriviVik.Modules.Common
{
    public class TBColumnFilterCondition
    {
        /// <summary>
        /// 类型
        /// </summary>
        public ETBFilterColumnType FilterType { get; set; }


        /// <summary>
        /// 是否开启
        /// </summary>
        public bool IsRuning { get; set; }



        /// <summary>
        /// 是否启用条件过滤
        /// </summary>
        public bool EnableFilter { get; set; } = true;

        /// <summary>
        /// 列位置索引
        /// </summary>
        public int VisibleIndex { get; set; } = -1;

        

    }
}
