using System;

namespace torsafen
{
    /// <summary>
    /// Performance report of a strategy or a group, handed to CNativeReportComboSpi.onPerformReport;
    /// the receiver disposes it.
    /// </summary>
    public partial class CNativePerformReport : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
