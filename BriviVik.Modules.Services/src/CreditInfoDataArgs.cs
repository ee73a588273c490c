/*
 * Event arguments carrying the list of collateral entities that changed.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Services
{
     public class CreditInfoDataArgs:EventArgs
     {
          /// <summary>
          /// 变化的抵押物对象列表
          /// </summary>
          public List<CreditInfoEntity> ChangedCIEList { get; set; }
     }
}
