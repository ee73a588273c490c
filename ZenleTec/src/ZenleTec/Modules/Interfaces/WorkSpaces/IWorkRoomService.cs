/*
 * Declares the work room contract: listing work rooms, passing in selected workspaces, and a
 * WorkSapceSelected event.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.WorkSpace;

namespace ZenleTec.Modules.Interfaces.WorkSpaces
{
    /// <summary>
    /// 工作室职责
    /// </summary>
    public interface IWorkRoomService
    {
        List<CWorkRoom> GetWorkRooms();

        void SetSelectedWorkSpaces(List<CWorkSpace> WorkSpaces);

        event EventHandler<WorkSapceSelectedEventArgs> WorkSapceSelected;
    }
}
