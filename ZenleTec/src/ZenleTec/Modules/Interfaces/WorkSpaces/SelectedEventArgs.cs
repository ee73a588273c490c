/*
 * Event data pairing a selected flag with a function type. The empty constructor sets the type to
 * None and leaves Selected false, and both properties stay writable afterwards.
 */
using System;
using ZenleTec.Modules.Entities.WorkSpace;

namespace ZenleTec.Modules.Interfaces.WorkSpaces
{
    public class SelectedEventArgs : EventArgs
    {
        public SelectedEventArgs()
        {
            FuncationType = EFuncationType.None;
        }

        public SelectedEventArgs(bool isSelected, EFuncationType type)
        {
            this.Selected = isSelected;
            this.FuncationType = type;
        }

        public EFuncationType FuncationType { get; set; }

        public bool Selected { get; set; }
    }
}
