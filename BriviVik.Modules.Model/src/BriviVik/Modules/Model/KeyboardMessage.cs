/*
 * A message that carries a native code ID and the object that sent it; the sender is fixed at
 * construction, and only subclasses can replace it.
 */
using torsafen;

namespace BriviVik.Modules.Model
{
    public class KeyboardMessage
    {        
        public NativeCodeID NativeCodeID { get; set; }

        /// <summary>
        /// 发送者
        /// </summary>
        public object Sender { get; protected set; }

        public KeyboardMessage(object sender)
        {
            Sender = sender;
        }
    }
}
