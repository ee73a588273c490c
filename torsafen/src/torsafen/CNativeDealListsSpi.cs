/*
 * Callback contract for deal lists: errors, resets, and batches of NativeDealList with an int
 * flags value.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace torsafen
{
    public interface CNativeDealListsSpi
    {
        // Methods
        void onError(NativeError error);
        void onReset();
        void onDealLists(List<NativeDealList> dealLists, int flags);
    }
}
