namespace LanroVik.ExtendToolBar
{
    /// <summary>
    /// Specifies the mouse event type.
    /// </summary>
    internal enum BarItemEventType
    {
        /// <summary>
        /// The mouse event kinds an item can receive, from button up to double click.
        /// </summary>
        MouseUp,
        MouseDown,
        MouseMove,
        MouseEnter,
        MouseLeave,
        Click,
        DoubleClick
    }
}
