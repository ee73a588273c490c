/*
 * Stores a default optimization target, thread count and shown-result count as XML attributes, and
 * copies them to and from a COptimizeSetting, which takes the target as the integer code in
 * nTarget.
 */
using System.Xml.Serialization;
using torsafen;
using CyvaNix;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class CDefaultOptimizeSetting
    {
        public CDefaultOptimizeSetting()
        {
            Target = NativeOptimizeFlag.eGainLossRate;
            // The default thread count follows the machine's logical processor count.
            ThreadNum = CyvaNix.Common.NormalCommon.GetLogicalProcessorsCount();
            ShowNum = 5000;
        }

        public CDefaultOptimizeSetting(CDefaultOptimizeSetting src)
        {
            Target = src.Target;
            ThreadNum = src.ThreadNum;
            ShowNum = src.ShowNum;
        }
        public void CopyFrom(COptimizeSetting src)
        {
            Target = (NativeOptimizeFlag)(src.nTarget);
            ThreadNum = src.ThreadNum;
            ShowNum = src.ShowNum;
        }
        public void CopyTo(COptimizeSetting dest)
        {
            // The nTarget setter also rewrites the Target string, falling back to eGainLossRate
            // for an out-of-range code.
            dest.nTarget = (int)Target;
            dest.ThreadNum = ThreadNum;
            dest.ShowNum = ShowNum;
        }

        [XmlAttribute]
        public NativeOptimizeFlag Target { get; set; }

        [XmlAttribute]
        public int ThreadNum { get; set; }
        [XmlAttribute]
        public int ShowNum { get; set; }
    }
}
