using System;

namespace BriviVik.Modules.Services
{
    /// <summary>
    /// 选中账户页事件参数：页序号及实时页的子页序号(-1为不选子页)
    /// </summary>
    public class SelectedPageEventArgs : EventArgs
    {
        public int TabIndex { get; set; }

        public int ChildIndex { get; set; } = -1;
    }
}
