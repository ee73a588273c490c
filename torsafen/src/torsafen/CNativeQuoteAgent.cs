/*
 * Implements IQuoteAgentClr with an empty constructor, and CTradeServiceClr creates it on first
 * request.
 */
using brivivik;
using StandardLayouts;


namespace torsafen
{
    /**
     * 实时行情Agent
     */     
    public partial class CNativeQuoteAgent : IQuoteAgentClr
    {
        public CNativeQuoteAgent(){}

    }
}
