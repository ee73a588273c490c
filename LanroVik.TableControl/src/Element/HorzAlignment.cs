namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// Defines a column's horizontal alignment.
    /// </summary>	
    public enum HorzAlignment
    {
        /// <summary>
        /// Default leaves alignment to the inherited or built-in setting.
        /// </summary>
        Default = 0,
        Near = 1,
        Center = 2,
        Far = 3
    }

}
