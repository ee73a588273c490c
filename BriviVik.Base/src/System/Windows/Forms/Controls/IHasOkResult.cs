/*
 * Exposes whether a dialog view was closed by confirming rather than cancelling.
 */
namespace System.Windows.Forms.Controls
{
    public interface IHasOkResult
    {
        bool Ok { get; }
    }
}
