namespace torsafen
{
    /// <summary>
    /// Common base of the callback classes (CNative*Spi) that the native engine calls back; it
    /// declares no members of its own.
    /// </summary>
    public interface INativeBaseSpi
    {
    }
}
