/*
 * Sound settings contract whose one member shows a file dialog.
 */
using BriviVik.Modules.Model;

namespace BriviVik.Modules.Smart.Interface
{
    /// <summary>
    /// 声音设置
    /// </summary>
    public interface ISoundSettings
    {
        void ShowFileDialog();
    }
}
