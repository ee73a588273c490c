/*
 * Message types passed from CapitalCurveSpi to pollers: MsgType says how to read MsgContent, which
 * CapitalCurveSpi fills with a CurveSpiDataMsgModel for data, a string for messages and nothing
 * for clear.
 */
using System.Collections.Generic;
using torsafen;

namespace BriviVik.Modules.TradeUnit.Services
{
    public class CurveSpiMsgModel
    {
        public eCurveSpiMsgType MsgType { get; set; }
        public object MsgContent { get; set; }
    }

    public class CurveSpiDataMsgModel
    {
        public CurveSpiDataMsgModel(Dictionary<NativeInvestorAccountID, List<NativeCapitalCurveData>> datas, List<NativeCapitalCurveTarget> targets)
        {
            // Keeps the references received, so this model and the caller share the same
            // collections.
            DataList = datas;
            TargetList = targets;
        }
        public Dictionary<NativeInvestorAccountID, List<NativeCapitalCurveData>> DataList { get; set; }
        public List<NativeCapitalCurveTarget> TargetList { get; set; }
    }
}
