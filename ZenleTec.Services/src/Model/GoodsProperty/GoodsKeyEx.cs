
namespace ZenleTec.Services.Model.GoodsProperty
{
    /// <summary>
    /// 商品键值对象
    /// </summary>
    public class GoodsKeyEx
    {
        /// <summary>
        /// 商品标识
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// Equals is not overridden, so two instances with the same ID are not equal as keys.
        /// </summary>
        public bool IsUser { get; set; }
    }
}
