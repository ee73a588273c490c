using System.Windows.Forms;

namespace BriviVik.Base.Controls
{
    /// <summary>
    /// Implemented by dialog children that can veto closing from OK or Cancel.
    /// </summary>
    public interface ICanOkCancelChild
    {
        /// <summary>
        /// 点确认，返回true时才会关
        /// </summary>
        bool WhenOk();
        /// <summary>
        /// 点取消，返回true时才会关
        /// </summary>
        bool WhenCancel();
    }
}
