namespace BriviVik.Modules.Model
{
    /// <summary>
    /// 加入批量下单的一个成分品种
    /// </summary>
    public class BoCP
    {
        /// <summary>
        /// 品种
        /// </summary>
        public torsafen.NativeCodeID BoCodeID { get; set; }

        /// <summary>
        /// 基准杠杆，负数为空头
        /// </summary>
        public double BaseLevel { get; set; }
    }
}
