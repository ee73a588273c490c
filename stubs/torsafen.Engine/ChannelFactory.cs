// Stand-in for ChannelFactory of the native engine (the C++ half of torsafen is not here), which switches the
// session of a trade unit between uses.
namespace torsafen
{
    /// <summary>
    /// Switches the session of a trade unit between uses. The stand-in's trade units load their trade
    /// contracts when they are inserted, whatever the session is used for, so there is nothing to switch.
    /// </summary>
    public static class ChannelFactory
    {
        public static void ChangeSession(int tradeUnitId, NativeSessionType type)
        {
        }
    }
}
