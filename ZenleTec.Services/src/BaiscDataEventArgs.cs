/*
 * Carries one basic-data callback's progress, queue position, data list and request id to
 * OnBasicDataAction subscribers.
 */
using System.Collections.Generic;
using torsafen;

namespace ZenleTec.Services
{
    public class BaiscDataEventArgs
    {
        public bool IsFinish { get; set; }
        public int Percent { get; set; }
        public int QueuePos { get; set; }
        public List<NativeCodeData> Datas { get; set; }
        public int ReqId { get; set; }
    }
}
