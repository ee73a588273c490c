/*
 * Exposes native helpers as instance methods: two implied-volatility calculations, a time
 * conversion, and text encryption and decryption. Each forwards to Module1, and DoubleTimeToInt64
 * first handles negative and zero input itself.
 */
using brivivik;

namespace torsafen
{ 
    public partial class CNativeCommon
    {
        public double Option_ImVolatility(double option_price, double s0, double k, double tbtdays, double tbr, double maxV, double dv, double flag, double baryear)
        {
            return Module1.Option_ImVolatility(option_price, s0, k, tbtdays, tbr, maxV, dv, flag, baryear);
        }

        public double ImpliedVolatility(double DaysLeft, double StrikePr, double AssetPr, double Rate100, double MktVal, NativeOptionType type, NativeOptionStyle style)
        {
            // The enums are cast to the native IOptionType and IOptionStyle, so their underlying
            // values must match member for member.
            return Module1.ImpliedVolatility(DaysLeft, StrikePr, AssetPr, Rate100, MktVal, (brivivik.IOptionType)type, (brivivik.IOptionStyle)style);
        }

        public long DoubleTimeToInt64(double time)
        {
            // A negative time returns long.MaxValue and zero returns 0, neither reaching native
            // code. Only positive values are converted, using the default time zone.
            if (time < 0)
                return long.MaxValue;
            if (time == 0)
                return 0;
            return Module1.DoubleTimeToInt64(time, TBTimeZone.timezone_default);
        }

        public string GetEncrypt(string text)
        {
            return Module1.Encrypt(text);
        }

        public string GetDecrypt(string text)
        {
            return Module1.Decrypt(text);
        }
    }
}
