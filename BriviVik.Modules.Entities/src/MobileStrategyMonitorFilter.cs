/*
 * Wraps a strategy monitor filter response. Data is created on construction and holds a task id,
 * an error message and four result lists.
 */
using System.Collections.Generic;

namespace BriviVik.Modules.Entities
{
   public class MobileStrategyMonitorFilterResponse
   {
      public MobileStrategyMonitorFilterResult Data { get; set; } = new MobileStrategyMonitorFilterResult();
   }

   public class MobileStrategyMonitorFilterResult
   {

       /// <summary>
       /// 返回任务ID 
       /// </summary>
       public string TaskID { get; set; }
        /// <summary>
        /// 返回错误原因
        /// </summary>
        public string ErrMsg { get; set; }

        /// <summary>
        /// The four lists have no initializers, so each is null until assigned.
        /// </summary>
        public List<MobileStrategyMonitorGroup> GroupList { get; set; }
        public List<MobileStrategyMonitorCatalog> CatalogList { get; set; }
        public List<MobileStrategyMonitorGoods> GoodsList { get; set; }
        public List<MobileStrategyMonitorAccount> AccountList { get; set; }

    }

}
