/*
 * Lists the UI color themes, with Default numbered zero.
 */
using System.Resources;

namespace BriviVik.Common
{
    public enum ThemeType
    {
        Default = 0,
        Dark = 1,
        White = 2,
    }
}
