/*
 * Event arguments carrying the list of changed short-selling target entities in one settable
 * property.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Services
{
     public class MarginTargetDataArgs:EventArgs
     {
          /// <summary>
          /// 变化的融券合约实体对象
          /// </summary>
          public List<MarginTargetEntity> ChangedMTEList { get; set; }
     }
}
