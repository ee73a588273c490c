using System;
namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// Defines a value that is used in plot chart
    /// </summary>
    public interface IIndexValue : IComparable
    {
        // The format will used in plot char displaying
        EPlotValueFormat Format { get; }
    }
}
