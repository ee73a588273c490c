using System;
using System.ComponentModel;
using DevExpress.Mvvm;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 策略雷达创建数据源分组: 分组名, 确定时由 OkAction 校验(可取消).
    /// </summary>
    public class ScreenGoodsCreateGroupViewModel : BindableBase
    {
        /// <summary>分组名</summary>
        public string GroupName { get; set; }

        [Browsable(false)]
        public Action<CancelEventArgs> OkAction { get; set; }
    }
}
