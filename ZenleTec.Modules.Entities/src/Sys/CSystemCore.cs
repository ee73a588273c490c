/*
 * Two sizing values with their defaults: a quote queue length of 300 and 2 days of pre-allocated
 * history. CopyFrom copies both values, and QuoteQueueLen is unsigned.
 */
namespace ZenleTec.Modules.Entities.Sys
{
    public sealed class CSystemCore
    {
        public CSystemCore()
        {
            //行情队列长度
            QuoteQueueLen = 300;
            //预分配历史行情天数
            PreAllocDays = 2;
        }

        //行情队列长度
        public uint QuoteQueueLen { get; set; }

        //预分配历史行情天数
        public int PreAllocDays { get; set; }

        public void CopyFrom(CSystemCore src)
        {
            this.QuoteQueueLen = src.QuoteQueueLen;
            this.PreAllocDays = src.PreAllocDays;
        }

    
    }
}
