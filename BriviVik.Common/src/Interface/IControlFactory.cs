/*
 * Factory contract that builds a UserControl chosen by an integer index.
 */
using System.Windows.Forms;

namespace BriviVik.Common.Interface
{
    public interface IControlFactory
    {
        UserControl Create(int index);
    }
}
