/*
 * Keeps user controls in int-indexed slots: AddOrUpdateUI fills a slot, and SwitchUI selects one
 * by the same index.
 */
using System.Windows.Forms;

namespace BriviVik.Common.Interface
{
    public interface ISwitchUI
    {
        void AddOrUpdateUI(int index,UserControl userControl);
        void SwitchUI(int index);
    }
}
