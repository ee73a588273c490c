/*
 * Operating mode chosen by the first command-line word: init, mix, collect.
 */
namespace DumpSender.Settings
{
    enum RunMode
    {
        Init,
        Mix,
        Collect
    }
}
