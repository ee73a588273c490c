namespace LanroVik.TableControl.Element {
    /// <summary>
    /// It determines the mode that sort data to the column.
    /// </summary>	
    public enum ColumnSortMode {
        /// <summary>
        /// Default, Value and DisplayText sort by a built-in key; Custom defers to a handler.
        /// </summary>
        Default = 0,
        Value = 1,
        DisplayText = 2,
        Custom = 3
    }



}
