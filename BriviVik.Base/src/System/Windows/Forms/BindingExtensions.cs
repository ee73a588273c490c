namespace System.Windows.Forms
{
    public static class BindingExtensions
    {
        /// <summary>
        /// Binds a property of the control to a member of the data source (a view model or a
        /// BindingSource); a format string, when given, formats the shown value. The member takes the control's
        /// changes, except those of Enabled and Visible.
        /// </summary>
        public static Binding AddBinding(this Control control, string propertyName, object dataSource, string dataMember, string formatString = null)
        {
            // A control's Enabled or Visible only shows the member: it is not written back (under Mono both read false
            // while a modal dialog disables the window, which turned the bound flag off).
            var binding = new Binding(propertyName, dataSource, dataMember, true,
                propertyName == "Enabled" || propertyName == "Visible" ? DataSourceUpdateMode.Never : DataSourceUpdateMode.OnPropertyChanged);
            if (formatString != null)
            {
                binding.FormatString = formatString;
            }
            control.DataBindings.Add(binding);
            return binding;
        }
    }
}
