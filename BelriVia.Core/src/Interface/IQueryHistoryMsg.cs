using System.Collections.Generic;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;

namespace BelriVia.Core.Interface
{
    /// <summary>
    /// Contract for a user control listing client messages: returning the selected ones, opening
    /// display settings, and sorting.
    /// </summary>
    public interface IQueryHistoryMsg: IUserControl
    {
        // 获取选中的消息（高亮点击的消息）
        List<ClientMsgEntity> GetSelMsgList(bool isFocusRow=false);

        // 显示设置
        void ShowMsgSettings();

        // 排序
        void SortMsgList();
    }
}
