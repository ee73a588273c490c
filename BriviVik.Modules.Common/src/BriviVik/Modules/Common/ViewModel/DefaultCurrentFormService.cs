/*
 * Wraps a WinForms form so callers can close it through ICurrentFormService without holding a
 * reference to the form itself.
 */
using System.Windows.Forms;
using BriviVik.Modules.Common.Interface;


namespace BriviVik.Modules.Common.ViewModel
{
    public class DefaultCurrentFormService : ICurrentFormService
    {
        readonly Form form;

        public DefaultCurrentFormService( Form form)
        {
            this.form = form;
        }

        public void Close()
        {
            form.Close();
        }
    }
}
