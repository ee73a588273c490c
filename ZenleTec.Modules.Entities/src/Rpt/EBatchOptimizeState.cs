namespace ZenleTec.Modules.Entities.Rpt
{
    //批量优化器状态
    public enum EBatchOptimizeState
    {
        /// <summary>
        /// 优化器未运行
        /// </summary>
        Stop = 0,
        /// <summary>
        /// 优化器正在运行
        /// </summary>
        Start = 1,
        /// <summary>
        /// 优化器暂停运行
        /// </summary>
        Pause = 2,
    }
}
