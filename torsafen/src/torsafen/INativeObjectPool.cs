/*
 * Generic pool contract: GetObject hands out an elemType, ReleaseObject takes one back; Capacity
 * and Count are read-only.
 */
using System.Runtime.CompilerServices;

namespace torsafen
{
    public interface INativeObjectPool<elemType>
    {
        // Properties
        int Capacity
        {
            get;
        }
        int Count
        {
            get;
        }

        // Methods
        void ReleaseObject(elemType item);
        elemType GetObject();
    }
}
