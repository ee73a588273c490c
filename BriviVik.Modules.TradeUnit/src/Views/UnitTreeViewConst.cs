/*
 * Declares node kinds for the unit tree view and, in the services namespace, trade-unit Spi event
 * kinds and curve Spi message kinds, each numbered from zero.
 */
using DevExpress.Utils;

namespace BriviVik.Modules.TradeUnit.Views
{
    enum eNodeType
    {
        NodeType_Unit = 0,
        NodeType_Goods,
        NodeType_Child,
    }
}

namespace BriviVik.Modules.TradeUnit.Services
{
    #region Spi

    public enum eTradUnitSpiEventType
    {
        None,
        LayerSetting,
        QuoteUpdate,
        StrategyUpdate,
    }

    public enum eCurveSpiMsgType
    {
        eCurveSpiMsgType_Data = 0,
        eCurveSpiMsgType_Msg,
        eCurveSpiMsgType_Clear,
    }

    #endregion
}
