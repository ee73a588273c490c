/*
 * Declares a hiding hook that receives cancelable event arguments.
 */
using System.ComponentModel;

namespace BriviVik.Common.Interface
{
    /// <summary>
    /// Implementers can set e.Cancel through CancelEventArgs.
    /// </summary>
    public interface IHiding
    {
        //待办列表需要临时隐藏 
        void Hiding(CancelEventArgs e);
    }
}
