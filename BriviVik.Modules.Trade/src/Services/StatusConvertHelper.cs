/*
 * Translates status values from the native torsafen enums into this module's trade entity enums,
 * with one static method each for the open/close flag, the algorithm run state, the order status
 * and the algorithm speed. Each method is a single switch with no shared state, so the calls are
 * independent and can be made in any order. Every switch ends in a default branch, so an unlisted
 * native value yields a fallback result instead of an exception.
 */
using ZenleTec.Modules.Entities.Trade;
using torsafen;

namespace ZenleTec.Modules.Trade.Services
{
    public static class StatusConvertHelper
    {
        /// <summary>
        /// Both open flags return Entry, so plain and automatic opens cannot be told apart in the
        /// result, while each close flag keeps a value of its own.
        /// </summary>
        public static EEntryOrExit TransNativeCloseFlag(NativeCloseFlag nativeCloseFlag)
        {
            switch (nativeCloseFlag)
            {
                case NativeCloseFlag.COMBOFFSET_OPEN :
                case NativeCloseFlag.COMBOFFSET_OPEN_AUTO :
                    return EEntryOrExit.Entry;
                case NativeCloseFlag.COMBOFFSET_CLOSE_TODAY :
                    return EEntryOrExit.ExitToday;
                case NativeCloseFlag.COMBOFFSET_CLOSE_YESTERDAY  :
                    return EEntryOrExit.ExitYesterday;
                case NativeCloseFlag.COMBOFFSET_CLOSE :
                    return EEntryOrExit.Exit;
                // COMBOFFSET_CLOSE_AUTO gets its own ExitAuto value, unlike COMBOFFSET_OPEN_AUTO,
                // which shares Entry with the plain open flag.
                case NativeCloseFlag.COMBOFFSET_CLOSE_AUTO :
                    return EEntryOrExit.ExitAuto;
                case NativeCloseFlag.COMBOFFSET_UNKNOWN :
                    return EEntryOrExit.Unknown;
                // Unlisted flags are reported as Unknown, the same as COMBOFFSET_UNKNOWN.
                default:
                    return EEntryOrExit.Unknown;
            }
        }
        
        /// <summary>
        /// Five native states map one-to-one onto run states of the same name; for example,
        /// ALGO_STATUS_PAUSE returns Pause.
        /// </summary>
        public static EAlgorithmRunState TransNativeAlgoStatus(NativeAlgoStatus algoStatus)
        {
            switch (algoStatus)
            {
                case NativeAlgoStatus.ALGO_STATUS_RUNNING:
                    return EAlgorithmRunState.Running;
                case NativeAlgoStatus.ALGO_STATUS_CANCELED:
                    return EAlgorithmRunState.Canceled;
                case NativeAlgoStatus.ALGO_STATUS_PAUSE:
                    return EAlgorithmRunState.Pause;
                case NativeAlgoStatus.ALGO_STATUS_DELETED:
                    return EAlgorithmRunState.Deleted;
                case NativeAlgoStatus.ALGO_STATUS_FINISHED:
                    return EAlgorithmRunState.Finished;
                // ALGO_STATUS_NONO and any unlisted state both map to None, so an unknown state looks like
                // an algorithm that has not started.
                case NativeAlgoStatus.ALGO_STATUS_NONO:
                    return EAlgorithmRunState.None;
                default:
                    return EAlgorithmRunState.None;
            }
        }

        /// <summary>
        /// Each of the eight listed native states maps to the OrderStatus_ value with the matching
        /// suffix; for example, OS_CANCELED_FILL gives OrderStatus_CANCELED_FILL.
        /// </summary>
        public static EOrderStatus TransNativeOrderStatus(NativeOrderStatus orderStatus)
        {
            switch (orderStatus)
            {
                case NativeOrderStatus.OS_CANCELED:
                    return EOrderStatus.OrderStatus_CANCELED;
                case NativeOrderStatus.OS_PARTIAl_FILL:
                    return EOrderStatus.OrderStatus_PARTIAl_FILL;
                case NativeOrderStatus.OS_CANCELED_FILL:
                    return EOrderStatus.OrderStatus_CANCELED_FILL;
                case NativeOrderStatus.OS_NEW_DONE:
                    return EOrderStatus.OrderStatus_NEW_DONE;
                case NativeOrderStatus.OS_NEW_REQUEST:
                    return EOrderStatus.OrderStatus_NEW_REQUEST;
                case NativeOrderStatus.OS_ALL_FILL:
                    return EOrderStatus.OrderStatus_ALL_FILL;
                case NativeOrderStatus.OS_NEW_REJECT:
                    return EOrderStatus.OrderStatus_NEW_REJECT;
                // OS_NULL has its own OrderStatus_NULL result, which differs from the default
                // branch below.
                case NativeOrderStatus.OS_NULL:
                    return EOrderStatus.OrderStatus_NULL;
                // Unlisted order states fall back to OrderStatus_NEW_REQUEST, so an unknown state reads as a
                // pending order rather than a finished one.
                default:
                    return EOrderStatus.OrderStatus_NEW_REQUEST;
            }
        }

        /// <summary>
        /// The four native speed levels keep their order in the result: NORMAL gives Normal, FAST
        /// gives SpeedUp, FASTER gives Emergent and FASTEST gives Immediately.
        /// </summary>
        public static EAccelerateExtend TransNativeAlgoSpeed(NativeAlgoSpeed speed)
        {
            switch (speed)
            {
                case NativeAlgoSpeed.ALGO_SPEED_NORMAL:
                    return EAccelerateExtend.Normal;
                case NativeAlgoSpeed.ALGO_SPEED_FAST:
                    return EAccelerateExtend.SpeedUp;
                case NativeAlgoSpeed.ALGO_SPEED_FASTER:
                    return EAccelerateExtend.Emergent;
                case NativeAlgoSpeed.ALGO_SPEED_FASTEST:
                    return EAccelerateExtend.Immediately;
                // Unlisted speeds fall back to Normal, the same as ALGO_SPEED_NORMAL.
                default:
                    return EAccelerateExtend.Normal;
            }
        }



    }
}
