namespace LanroVik.ExtendToolBar
{
    /// <summary>
    /// Specifies the stype for button item.
    /// </summary>
    public enum BarItemDrawStype
    {
        /// <summary>
        /// Specifies standard button item.
        /// </summary>
        Standard,

        /// <summary>
        /// Specifes button item that only has caption text.
        /// </summary>
        Caption,

        /// <summary>
        /// Specifies button item that only has image.
        /// </summary>
        Image,

        /// <summary>
        /// Specifies button item that only has caption text and image.
        /// </summary>
        CaptionImage
    }

    /// <summary>
    /// Specifies the state for button item.
    /// </summary>
    public enum BarItemState
    {
        /// <summary>
        /// The drawing state of a bar item: idle, under the mouse, or pressed.
        /// </summary>
        Normal,
        Hover,
        Press
    }

    /// <summary>
    /// Specifies the type of MoreItem
    /// </summary>
    public enum MoreItemType
    {
        /// <summary>
        /// Specifies arrow
        /// </summary>
        Arrow,

        /// <summary>
        /// Specifies menu
        /// </summary>
        Menu
    }

    /// <summary>
    /// Only two directions exist here, unlike EDirection, which also has left and right.
    /// </summary>
    public enum ButtonDirection
    {
        /// <summary>
        /// 向上
        /// </summary>
        Up,
        /// <summary>
        /// 向下
        /// </summary>
        Down
    }
}
