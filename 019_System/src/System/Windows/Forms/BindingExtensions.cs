namespace System.Windows.Forms
{
    public static class BindingExtensions
    {
        /// <summary>
        /// Binds a property of the control to a member of the data source (a view model or a
        /// BindingSource); a format string, when given, formats the shown value.
        /// </summary>
        public static Binding AddBinding(this Control control, string propertyName, object dataSource, string dataMember, string formatString = null)
        {
            var binding = new Binding(propertyName, dataSource, dataMember, true, DataSourceUpdateMode.OnPropertyChanged);
            if (formatString != null)
            {
                binding.FormatString = formatString;
            }
            control.DataBindings.Add(binding);
            return binding;
        }
    }
}
