/*
 * Holds selected workspaces. The list constructor copies the caller's list, so later additions
 * there do not appear here. The empty constructor leaves the list null.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.WorkSpace;

namespace ZenleTec.Modules.Interfaces.WorkSpaces
{
    public class WorkSapceSelectedEventArgs : EventArgs
    {
        public WorkSapceSelectedEventArgs()
        {

        }

        public WorkSapceSelectedEventArgs(List<CWorkSpace> workSpaces)
        {
            this.SelectedWorkSpaces = new List<CWorkSpace>(workSpaces);
        }

        public List<CWorkSpace> SelectedWorkSpaces { get; set; }
    }
}
