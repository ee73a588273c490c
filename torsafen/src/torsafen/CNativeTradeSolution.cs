using System;

namespace torsafen
{
    /// <summary>
    /// A trade solution (trade plan) of the native engine: the instruments, strategies and settings a
    /// trade unit, a research unit or a K-line chart runs. Its calls end in the engine
    /// (stubs/torsafen.Engine).
    /// </summary>
    public partial class CNativeTradeSolution : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Parameter optimisation of a trade solution, created for one solution type either on an existing
    /// solution or on a profile and its optimisation settings.
    /// </summary>
    public partial class CNativeArgOptimize : IDisposable
    {
        private readonly NativeTradeSolutionType m_type;
        private readonly CNativeTradeSolution m_tradeSolution;
        private readonly NativeTradeSlnProfile m_profile;
        private readonly NativeArgOptProfile m_argProfile;

        public CNativeArgOptimize(NativeTradeSolutionType type, CNativeTradeSolution tradeSolution)
        {
            m_type = type;
            m_tradeSolution = tradeSolution;
        }

        public CNativeArgOptimize(NativeTradeSolutionType type, NativeTradeSlnProfile profile, NativeArgOptProfile argProfile)
        {
            m_type = type;
            m_profile = profile;
            m_argProfile = argProfile;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Batch optimisation: a queue of optimisation tasks, each reported by task id through a
    /// CNativeMultiArgOptimizeSpi; the tasks and reports are kept under the optimisation-report folder.
    /// </summary>
    public partial class CNativeMultiArgOptimize : IDisposable
    {
        private readonly string m_optimizeRptArgs;

        public CNativeMultiArgOptimize(string optimizeRptArgs)
        {
            m_optimizeRptArgs = optimizeRptArgs;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>Report of a combination (portfolio) of strategy reports.</summary>
    public partial class CNativeReportCombo : IDisposable
    {
        private readonly NativeReportWorkType m_workType;

        public CNativeReportCombo(NativeReportWorkType workType)
        {
            m_workType = workType;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>Report of a combination of sources, kept by the portfolio report.</summary>
    public partial class TBNativeCombinationReport : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
