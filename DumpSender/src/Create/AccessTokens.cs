using DumpSender.Settings;
using BriviVik.Base.Oss;

namespace DumpSender.Create
{
    /// <summary>
    /// Holds the storage token for uploads: the one set from -sc, or the built-in one when none was
    /// set.
    /// </summary>
    static class AccessTokens
    {
        static readonly string Id = "Qis3UTVNVXlMUWxUV1RQbG1hMFpYb04rUjNCQWN5dFRHVFZ4R0RZT0JFTUlLd2JwOXI5TG13PT0=";
        static readonly string Secret = "Qis3JZMIKWdGTR1cBOXDqPF4ZYSYYBToODpSPDavUOAyq83vHwvLfkFaP323LMyLI3mILIGsLFj7M7ybNOf2KN==";
        static readonly string Endpoint = "Qis3UTVNVXlMUW16b1BENFNHS1N3NzVmaW9DczFZbkxqMlR4RDRKbG84dUFyNDdPT1hPMEZJemNtU0QwMEUyVA==";
        static readonly string Bucket = "Qis3UTVNVXlMUW5vZTRqOGg4dzZoK1JncXlMdzJieC8=";

        static AccessToken setedToken = null;

        public static AccessToken Create()
        {
            return new AccessToken(Id, Secret, Endpoint, Bucket);
        }

        public static AccessToken GetSetedToken()
        {
            // A null set token, including one cleared by SetAccessToken(null), falls back to a
            // fresh built-in token.
            return setedToken ?? Create();
        }

        public static void SetAccessToken(AccessToken token)
        {
            setedToken = token;
        }
    }
}
