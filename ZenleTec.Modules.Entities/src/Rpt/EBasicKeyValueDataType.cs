/*
 * Key-value data shape: single, one- or two-dimensional, numbered from 1.
 */
namespace ZenleTec.Modules.Entities.Rpt
{
    public enum EBasicKeyValueDataType
    {
        Value = 1,
        Value1D = 2,
        Value2D = 3,
    }
}
