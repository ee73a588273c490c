using System.Collections.ObjectModel;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.Common.Interface
{
    /// <summary>
    /// 组联动接口
    /// </summary>
    public interface IGanged
    {
        /// <summary>
        /// 收到其它窗口发送过来的联动消息
        /// </summary>
        /// <param name="gangedMsg"></param>
        void ReceiveGangedMsg(GangedMsg gangedMsg);

        /// <summary>
        /// 发送联动消息到其它窗口
        /// </summary>
        /// <param name="gangedMsg"></param>
        void SendGangedMsg(GangedMsg gangedMsg);

        /// <summary>
        /// 组号列表
        /// </summary>
        ObservableCollection<GroupID> GroupIds { get; }
    }
}
