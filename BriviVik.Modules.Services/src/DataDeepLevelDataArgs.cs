/*
 * Event arguments carrying a list of tick depth-level entities in one settable property.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Services
{
     public class DataDeepLevelDataArgs : EventArgs
     {
          public List<TickDeepLevelEntity> TickEntitys { get; set; }
     }

}
