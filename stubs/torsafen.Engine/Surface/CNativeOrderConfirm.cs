// Stand-in for the native engine behind CNativeOrderConfirm (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeOrderConfirm
    {
        public torsafen.NativeError sendOrder(System.Collections.Generic.List<torsafen.NativeOrderConfirm> orderConfirms, torsafen.NativePriceOffset priceOffset)
        {
            throw new NotSupportedException();
        }
    }
}
