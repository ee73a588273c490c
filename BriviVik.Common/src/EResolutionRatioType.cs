/*
 * Screen resolution choices; each value equals the pixel width in its name.
 */
namespace BriviVik.Common
{
    public enum EResolutionRatioType
    {
        P1280X720 = 1280,
        P1366X768 = 1366,
        P1920X1080 = 1920,
        P3840X2160 = 3840
    }
}
