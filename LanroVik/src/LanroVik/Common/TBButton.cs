namespace LanroVik.Common
{
    /// <summary>
    /// The client's flat button, as ButtonEx.
    /// </summary>
    public class TBButton : ButtonEx
    {
    }
}
