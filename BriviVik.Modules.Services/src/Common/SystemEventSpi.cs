/*
 * Receives native system callbacks and relays them to the DataManager given at construction, which
 * holds all the state this class touches. OnEvent first runs any step for the event type (marking
 * soft login done, or answering a soft reset), then clears the pending entry, notifies subscribers
 * and logs failures. Event types outside the switch go straight to clearing and notifying.
 * Code-property callbacks pass through to the matching DataManager delegates, and nothing is
 * raised when none is subscribed.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Services.Futures;
using torsafen;

namespace BriviVik.Modules.Services.Common
{
    public class SystemEventSpi : CNativeSystemEventSpi
    {
        private DataManager dataManager;

        /// <summary>
        /// A null DataManager makes every later callback throw, since each one dereferences it.
        /// </summary>
        public SystemEventSpi(DataManager dataManager)
        {
            this.dataManager = dataManager;
        }

        public override void OnEvent(int reqId, NativeSystemEventType systemEventType, NativeError nativeError)
        {
            // Logs only failed events, after the handlers have run.
            void ErrorLog()
            {
                if (!nativeError.Succcess)
                {
                    CyvaNix.Log.Logger.Error($"{nameof(OnEvent)} {systemEventType} {nativeError.note}({nativeError.no})");
                }
            }

            switch (systemEventType)
            {
                case NativeSystemEventType.SE_AfterSoftLogin:
                    AfterSoftLogin(reqId, nativeError);
                    break;
                case NativeSystemEventType.SE_SoftReset:
                    // SoftResetOther differs from SoftReset only by the flag passed to
                    // RspSoftReset.
                    OnReset(nativeError, false);
                    break;
                case NativeSystemEventType.SE_SoftResetOther:
                    OnReset(nativeError, true);
                    break;
            }
            // The pending entry for this event type is cleared before subscribers are told,
            // whatever the outcome.
            dataManager.SystemEventInfoDic.TryRemove(systemEventType, out bool _);
            dataManager.OnNativeSystemEvent?.Invoke(systemEventType, nativeError);
            ErrorLog();
        }

        private void AfterSoftLogin(int reqId, NativeError nativeError)
        {
            // Set whatever nativeError says, so a failed soft login still marks the flag.
            dataManager.IsAfterSoftLogin = true;
        }

        private void OnReset(NativeError nativeError, bool bResetOther)
        {
            dataManager.RspSoftReset(bResetOther);
        }

        public override void OnUpdateCodeProperty(List<NativeCategory> lsCategorys)
        {
            // Null or empty category lists are dropped without notifying.
            if (lsCategorys == null || lsCategorys.Count < 1)
            {
                return;
            }
            dataManager.OnUpdateCodeProperty?.Invoke(lsCategorys);
        }

        public override void OnUserCodePropertyChange(NativeCodeID codeID, bool bInsert)
        {
            // Forwarded without filtering, unlike OnUpdateCodeProperty, with bInsert passed as
            // received.
            dataManager.OnUserCodePropertyChange?.Invoke(codeID, bInsert);
        }
    }
}
