using System.ComponentModel.Composition;
using LanroVik;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 策略优化---单元重命名：调用方先填好，对话框返回后读 UnitRenameFlag 和 Name。
    /// </summary>
    [Export(typeof(AskUnitRenameViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AskUnitRenameViewModel : TBViewModel
    {
        /// <summary>
        /// 只选一个单元时显示原名和新名输入框
        /// </summary>
        public bool SingleVisible { get; set; }
        public EUnitRenameFlag UnitRenameFlag { get; set; }
        public string OldName { get; set; }
        public string Name { get; set; }
        public string GroupName { get; set; }
        public string TaskName { get; set; }
    }
}
