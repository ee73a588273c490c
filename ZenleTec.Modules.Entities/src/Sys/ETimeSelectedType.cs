/*
 * Direction of a time selection: Forward (0) or Backward (1).
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Sys
{
    public enum ETimeSelectedType
    {
        Forward,
        Backward
    }
}
