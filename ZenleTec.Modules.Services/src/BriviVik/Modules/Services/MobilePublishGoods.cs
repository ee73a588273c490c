using System.Collections.Generic;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Services
{
    /// <summary>
    /// 选股池多任务推送的消息体(一个任务一个)
    /// </summary>
    public class MobilePublishGoodsBody
    {
        public string TaskId { get; set; }
        public bool IsOveride { get; set; }
        public bool IsFinished { get; set; }
        public List<MobilePublishGoodsItem> Datas { get; } = new List<MobilePublishGoodsItem>();
    }

    /// <summary>
    /// 选股池多任务推送的一条结果(任务号和覆盖标志在消息体上)
    /// </summary>
    public class MobilePublishGoodsItem
    {
        public MobilePublishGoodsItem(MobileScreenGoodsResultItem item)
        {
            CodeID = item.CodeID;
            GoodsCode = item.GoodsCode;
            GoodsAbbr = item.GoodsAbbr;
            TacticDesc = item.TacticDesc;
            Seq = item.Seq;
            CreateDateTimett = item.CreateDateTimett;
        }

        public long CodeID { get; set; }
        public string GoodsCode { get; set; }
        public string GoodsAbbr { get; set; }
        public string TacticDesc { get; set; }
        public int Seq { get; set; }
        public long CreateDateTimett { get; set; }
    }
}
