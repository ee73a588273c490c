/*
 * Builds a TacticSummaryAttribute that carries only the start and end dates of a
 * TacticSummaryModel. LoadTradeModel in the report view models deserializes this type from XML.
 */
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views
{
    public static class TacticSummaryExtension
    {
        public static TacticSummaryAttribute ConvertToRealTimeCapitalAttribute(this TacticSummaryModel tacticSummaryModel)
        {
            TacticSummaryAttribute attribute = new TacticSummaryAttribute()
            {
                StartDate = tacticSummaryModel.StartDate,
                EndDate = tacticSummaryModel.EndDate
            };
            return attribute;
        }
    }
}
