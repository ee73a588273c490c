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
            Control control = Form.ActiveForm;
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
