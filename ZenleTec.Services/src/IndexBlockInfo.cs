/*
 * Pairs a display name with the basic-data key of one index group, as built by
 * FinanceInfoService.GetIndexBlockInfos.
 */
namespace ZenleTec.Services
{
    /// <summary>
    /// 指数组
    /// </summary>
    public class IndexBlockInfo
    {
        public IndexBlockInfo(string blockName, string blockKey)
        {
            BlockName = blockName;
            BlockKey = blockKey;
        }
        public string BlockName { get; set; }
        public string BlockKey { get; set; }
    }
}
