/*
 * Declares a message-history view that returns selected ClientMsgEntity items, optionally only the
 * focused row, and can show settings and sort its list.
 */
using System.Collections.Generic;

using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Smart.Interface
{
    public interface IQueryHistoryMsg : IUserControl
    {
        List<ClientMsgEntity> GetSelMsgList(bool isFocusRow = false);

        void ShowMsgSettings();

        void SortMsgList();
    }
}
