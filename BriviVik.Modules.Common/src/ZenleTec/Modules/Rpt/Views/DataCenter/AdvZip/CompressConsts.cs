/*
 * Holds the metadata entry name and archive suffix shared by Compressor and Decompressor, and
 * derives an archive password from a token.
 */
namespace ZenleTec.Modules.Rpt.Views.DataCenter.AdvZip
{
    using CyvaNix.Common;

    public static class CompressConsts
    {
        public const string Metadata = "metadata";
        public const string TBCompressFormat = ".tb.zip";

        public static string MetadataEntry => Metadata;

        internal static string GetPasswordFromToken(string token)
        {
            return DesEncrypt.GetEncryptPwd(token);
        }
    }
}
