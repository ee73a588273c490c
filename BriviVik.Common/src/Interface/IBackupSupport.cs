/*
 * Contract for showing a backup feature, with a host Form passed in.
 */
using System.Windows.Forms;

namespace BriviVik.Common.Interface
{
    public interface IBackupSupport
    {
        void Show(Form host);
    }
}
