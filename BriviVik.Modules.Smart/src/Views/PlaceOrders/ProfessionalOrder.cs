using BriviVik.Common;
using BriviVik.Modules.Smart.Views.PlaceOrders;

namespace BriviVik.Modules.Smart.Views
{
    /// <summary>
    /// 专业下单板：普通下单的期货与股票表单，以本模块的标题与尺寸打开
    /// </summary>
    public class ProfessionalOrder : NormalIndexOrder
    {
        public ProfessionalOrder()
        {
            ModuleItemInfo = ModuleItemConstant.ProfessionalOrder;
        }
    }
}
