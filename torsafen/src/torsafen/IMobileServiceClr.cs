/*
 * Drives a mobile message service: reset from four strings, push or mock an AppMessageClr, read
 * status by ref, stop.
 */
using System.Runtime.CompilerServices;

namespace torsafen
{
    public interface IMobileServiceClr
    {
        // Methods
        void reset(string userName, string key, string email, string keyid);
        void pushMessage(AppMessageClr json);
        void getServerStatus(ref MobileServerStatusClr status);
        void stop();
        void mock(AppMessageClr appMsg);
    }
}
