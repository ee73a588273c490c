/*
 * Callback contract for depth data: single NativeTickDeepLevel quotes, full snapshots as lists,
 * history periods and progress reports.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace torsafen
{
    public interface CNativeDepthSpi
    {
        // Methods
        void onQuote(NativeTickDeepLevel level);
        void onSnapshot(List<NativeTickDeepLevel> levels);
        void onHistoryPeriod(NativeDatePeriod period);
        void onProgress(NativeSnapshotProgress progress);
    }
}
