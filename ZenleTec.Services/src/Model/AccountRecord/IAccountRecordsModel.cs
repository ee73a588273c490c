/*
 * Contract for account records that expose a goods code, a key ID and the ETraderCreateSource that
 * created them.
 */
namespace ZenleTec.Services.Model.AccountRecord
{
    public interface IAccountRecordsModel
    {
        /// <summary>
        /// 商品代码
        /// </summary>
        string GoodsCode { get; }
        string KeyID { get; }
        ETraderCreateSource CreateSource { get; }
    }
}
