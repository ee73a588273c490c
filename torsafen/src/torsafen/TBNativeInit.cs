using brivivik;


namespace torsafen
{
    /// <summary>
    /// Declares no fields or methods, so instances carry no state.
    /// </summary>
    public partial class TBNativeInit
    {
    }
}
