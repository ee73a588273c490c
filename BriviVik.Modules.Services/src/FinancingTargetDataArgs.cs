using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Services
{
     /// <summary>
     /// 融资合约更新通知事件参数
     /// </summary>
     public class FinancingTargetDataArgs : EventArgs
     {
          /// <summary>
          /// 变化的融资合约实体对象
          /// </summary>
          public List<FinancingTargetEntity> ChangedFTEList { get; set; }
     }
}
