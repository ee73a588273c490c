/*
 * Form-close hooks: Closing can cancel through CancelEventArgs, and Closed receives an integer
 * reason.
 */
using System.ComponentModel;

namespace BriviVik.Common.Interface
{
    public interface IClosing
    {
        void Closing(CancelEventArgs e);

        void Closed(int closeReason);
    }
}
