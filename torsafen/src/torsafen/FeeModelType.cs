/*
 * Fee models as int: Ratio is 0, Unit is 1, UnknownType is 2.
 */
using System.Runtime.CompilerServices;

namespace torsafen
{
    public enum FeeModelType : int
    {
        // Fields
        Ratio = 0,
        Unit = 1,
        UnknownType = 2,
    }
}
