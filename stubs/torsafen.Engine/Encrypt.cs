// Stand-in for the native engine's string encryption behind CNativeCommon.GetEncrypt/GetDecrypt
// (the C++ half of torsafen is not here): a plain reversible AES encryption with the engine's own key,
// giving base64 text.
using System;
using System.Security.Cryptography;
using System.Text;

internal static partial class Module1
{
    private static readonly byte[] engineKey = Encoding.ASCII.GetBytes("torsafen.engine.stand-in.key.32b");

    private static string Transform(string text, bool encrypt)
    {
        if (string.IsNullOrEmpty(text))
            return string.Empty;
        using (var aes = Aes.Create())
        {
            aes.Key = engineKey;
            aes.IV = new byte[16];
            var transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor();
            byte[] input = encrypt ? Encoding.UTF8.GetBytes(text) : Convert.FromBase64String(text);
            byte[] output = transform.TransformFinalBlock(input, 0, input.Length);
            return encrypt ? Convert.ToBase64String(output) : Encoding.UTF8.GetString(output);
        }
    }

    internal static string Encrypt(string text) { return Transform(text, true); }

    internal static string Decrypt(string text) { return Transform(text, false); }
}
