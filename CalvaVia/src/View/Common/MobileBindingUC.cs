using BelriVia.Core.View.Bind;

namespace CalvaVia.View
{
    /// <summary>
    /// 移动端绑定: the bind QR code of the authentication service (not a login one), polled until the
    /// mobile side has scanned it, inside the dialog the main form opens.
    /// </summary>
    public class MobileBindingUC : QrCodeUC
    {
        public MobileBindingUC() : base(false, false)
        {
        }
    }
}
