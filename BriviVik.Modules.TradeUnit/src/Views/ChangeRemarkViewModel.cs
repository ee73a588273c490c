using DevExpress.Mvvm;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Interfaces;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// Dialog view model that carries a trade unit's name and remark. Only the remark raises change
    /// notification through the DevExpress property store; the name is a plain auto-property set by
    /// the caller.
    /// </summary>
    [Export(typeof(ChangeRemarkViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ChangeRemarkViewModel :DocumentModuleViewModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        [ImportingConstructor]
        public ChangeRemarkViewModel()
        {

        }
        /// <summary>
        /// 交易单位名称
        /// </summary>
        public string TradeUnitName
        {
            get;
            set;
        }

        /// <summary>
        /// 交易单位备注
        /// </summary>
        public string TradeUnitRemark
        {
            get { return GetProperty(() => TradeUnitRemark); }
            set { SetProperty(() => TradeUnitRemark, value); }
        }
    }
}
