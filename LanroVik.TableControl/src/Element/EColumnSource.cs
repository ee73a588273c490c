using System;

namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// Determine the source of a column.
    /// </summary>	
    public enum EColumnSource
    {
        /// <summary>
        /// Tells whether a column is predefined or bound by an index.
        /// </summary>
        Predefined = 0,
        Index = 1,
        TmpIndex = 2
    }

}
