/*
 * Turns native capital curve callbacks into CurveSpiMsgModel entries on a ConcurrentQueue, so the
 * thread raising callbacks and the thread polling TryGetData stay apart. OnData wraps the data and
 * targets, OnMessege wraps the text, and clear empties pending messages before queuing a Clear
 * marker. Messages come out one at a time in arrival order.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using torsafen;

namespace BriviVik.Modules.TradeUnit.Services
{
    public class CapitalCurveSpi:CNativeCapitalCurveSpi
    {
        public override void OnData(Dictionary<NativeInvestorAccountID,List<NativeCapitalCurveData>> datas, List<NativeCapitalCurveTarget> targets)
        {
            spiMsgQueue.Enqueue(new CurveSpiMsgModel() { MsgType = eCurveSpiMsgType.eCurveSpiMsgType_Data, MsgContent = new CurveSpiDataMsgModel(datas, targets) });
        }

        public override void OnMessege(string msg)
        {
            spiMsgQueue.Enqueue(new CurveSpiMsgModel() { MsgType = eCurveSpiMsgType.eCurveSpiMsgType_Msg, MsgContent = msg });
        }

        public override void clear()
        {
            // Pending entries are discarded before the marker, so none of them reach the consumer
            // after the clear.
            while (spiMsgQueue.TryDequeue(out _))
            {
            }
            spiMsgQueue.Enqueue(new CurveSpiMsgModel() { MsgType = eCurveSpiMsgType.eCurveSpiMsgType_Clear });
        }

        public bool TryGetData(out CurveSpiMsgModel msgModel)
        {
            // Quick exit; another consumer can still empty the queue before TryDequeue, which the
            // else branch covers.
            if (spiMsgQueue.IsEmpty)
            {
                msgModel = null;
                return false;
            }
            if (spiMsgQueue.TryDequeue(out var data))
            {
                msgModel = data;
                return true;
            }
            else
            {
                msgModel = null;
                return false;
            }
        }

        public bool IsHaveData => !spiMsgQueue.IsEmpty;

        private ConcurrentQueue<CurveSpiMsgModel> spiMsgQueue = new ConcurrentQueue<CurveSpiMsgModel>();
    }
}
