/*
 * Bit-valued run modes; Log sets both the Collect and Mix bits, giving 3.
 */
namespace DumpSender.Settings
{
    internal enum RunMode
    {
        Init = 0,
        Mix = 1 << 0,
        Collect = 1 << 1,
        Log = 1 << 1 | Mix
    }
}
