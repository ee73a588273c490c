using ZenleTec.Modules.Entities.Trade;
using torsafen;

namespace ZenleTec.Modules.Trade.Services
{
    /// <summary>
    /// Maps status codes from the native engine onto the application's trade enums. Every method
    /// returns a value for any input, so unknown native codes never throw.
    /// </summary>
    public static class StatusConvertHelper
    {
        public static EEntryOrExit TransNativeCloseFlag(NativeCloseFlag nativeCloseFlag)
        {
            switch (nativeCloseFlag)
            {
                case NativeCloseFlag.NCF_AUTOOpen :
                    return EEntryOrExit.entry;
                case NativeCloseFlag.NCF_CLOSETODAY :
                    return EEntryOrExit.close;
                case NativeCloseFlag.NCF_CLOSEYESTERDAY  :
                    return EEntryOrExit.closeYestoday;
                case NativeCloseFlag.NCF_CLOSE :
                    // NCF_CLOSE maps to closeTodayLeftting, not to close; close comes only from
                    // NCF_CLOSETODAY.
                    return EEntryOrExit.closeTodayLeftting;
                case NativeCloseFlag.NCF_None :
                    return EEntryOrExit.none;
                // Unlisted flags are reported as none, the same as NCF_None.
                default:
                    return EEntryOrExit.none;
            }
        }
        
        public static EAlgorithmRunState TransNativeAlgoStatus(NativeAlgoStatus algoStatus)
        {
            switch (algoStatus)
            {
                case NativeAlgoStatus.NAS_Running:
                    return EAlgorithmRunState.running;
                case NativeAlgoStatus.NAS_Failed:
                    return EAlgorithmRunState.failed;
                case NativeAlgoStatus.NAS_Suspended:
                    return EAlgorithmRunState.suspended;
                case NativeAlgoStatus.NAS_Removed:
                    return EAlgorithmRunState.removed;
                case NativeAlgoStatus.NAS_Completed:
                    return EAlgorithmRunState.completed;
                // NAS_NONE and any unlisted state both map to init, so an unknown state looks like
                // an algorithm that has not started.
                case NativeAlgoStatus.NAS_NONE:
                    return EAlgorithmRunState.init;
                default:
                    return EAlgorithmRunState.init;
            }
        }

        public static EOrderStatus TransNativeOrderStatus(NativeOrderStatus orderStatus)
        {
            switch (orderStatus)
            {
                case NativeOrderStatus.NAOS_AllCanceled:
                    return EOrderStatus.allCanceled;
                case NativeOrderStatus.NAOS_PartFilledAlreadySent:
                    return EOrderStatus.partFilledAlreadySent;
                case NativeOrderStatus.NAOS_CanceledAlreadySent:
                    return EOrderStatus.canceledAlreadySent;
                case NativeOrderStatus.NAOS_Sent:
                    return EOrderStatus.sent;
                case NativeOrderStatus.NAOS_Waiting:
                    return EOrderStatus.Waiting;
                case NativeOrderStatus.NAOS_Completed:
                    return EOrderStatus.completed;
                case NativeOrderStatus.NAOS_Withdrawed_Part_Filled:
                    return EOrderStatus.withdrawdPartFilled;
                case NativeOrderStatus.NAOS_Withdrawed_No_Filled:
                    return EOrderStatus.withdrawdNoFilled;
                // Unlisted order states fall back to Waiting, so an unknown state reads as a
                // pending order rather than a finished one.
                default:
                    return EOrderStatus.Waiting;
            }
        }

        public static EAccelerateExtend TransNativeAlgoSpeed(NativeAlgoSpeed speed)
        {
            switch (speed)
            {
                case NativeAlgoSpeed.NAC_OFF:
                    return EAccelerateExtend.OFF;
                case NativeAlgoSpeed.NAC_Fast:
                    return EAccelerateExtend.Fast;
                case NativeAlgoSpeed.NAC_Middle:
                    return EAccelerateExtend.Middle;
                case NativeAlgoSpeed.NAC_Slow:
                    return EAccelerateExtend.Slow;
                // Unlisted speeds fall back to OFF, the same as NAC_OFF.
                default:
                    return EAccelerateExtend.OFF;
            }
        }



    }
}
