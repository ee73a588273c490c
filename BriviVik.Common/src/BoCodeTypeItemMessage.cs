using System.Collections.Generic;
using BriviVik.Modules.Model;

namespace BriviVik.Common
{
    /// <summary>
    /// 篮子合约变动的消息(MessageIDs.BoCodeType), 由 CommonHelper.SendRefreshBoCodeTypeItemMsg 发出
    /// </summary>
    public class BoCodeTypeItemMessage
    {
        public List<BoCP> BoCpList { get; set; }

        public MsgAction Action { get; set; }

        public bool IsSyncDirect { get; set; }

        public bool IsDefWeight { get; set; }
    }
}
