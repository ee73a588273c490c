/*
 * Callbacks for quote channel status and for errors, each carrying a NativeError.
 */
using System.Runtime.CompilerServices;

namespace torsafen
{
    public interface CNativeQuoteStatusSpi
    {
        // Methods
        void onStatus(NativeQuoteChannel channel, NativeError error);
        void onError(string message, NativeError error);
    }
}
