using System.Linq;

namespace System.Windows.Forms
{
    /// <summary>
    /// Keyboard-focus look-ups for views.
    /// </summary>
    public static class ControlExtensions
    {
        /// <summary>
        /// The innermost control with keyboard focus in the active form, or null when no form of
        /// this application is active.
        /// </summary>
        public static Control GetFocusedControl()
        {
            // Without a window manager (Mono under Xvfb) no form is reported active: the form that holds
            // the focus is then taken.
            Control control = Form.ActiveForm ?? Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.ContainsFocus);
            while (control is ContainerControl container && container.ActiveControl != null)
            {
                control = container.ActiveControl;
            }
            return control;
        }

        /// <summary>
        /// True when the control or one of its children has keyboard focus.
        /// </summary>
        public static bool HasFocused(this Control control)
        {
            return control.ContainsFocus;
        }
    }
}
