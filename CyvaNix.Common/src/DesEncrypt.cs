/*
 * Wraps a native encrypt/decrypt pair for stored passwords and adds helpers that decide whether a
 * string is already encrypted by trying to decrypt it, taking an empty result to mean plain text.
 * GetBackupMD5 derives a DES key from the MD5 of its input and encrypts a fixed string with it.
 * MD5 returns a lowercase hex digest.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Forms;



namespace CyvaNix.Common
{
    public class DesEncrypt
    {
        /// <summary>
        /// 加密系统的唯一入口
        /// </summary>
        /// <param name="strPwd">原始密码</param>
        /// <returns>加密密码</returns>
        public static String GetEncryptPwd(String strPwd)
        {
            return new torsafen.CNativeCommon().GetEncrypt(strPwd);
        }

        /// <summary>
        /// 解密系统唯一入口，数据库存储的密码是加密的
        /// </summary>
        /// <param name="strPwd"></param>
        /// <returns></returns>
        public static String GetDecryptPwd(String strPwd)
        {
            // A null input is passed on as an empty string.
            if (strPwd == null)
                strPwd = string.Empty;
            return new torsafen.CNativeCommon().GetDecrypt(strPwd);
        }

        /// <summary>
        /// 验证是否加密，对已知的加密串进行二次解密
        /// 必须判断，因为数据库中存储的密码是加密的，配置文件存储的密码可能是加密的也可能是非加密的
        /// </summary>
        /// <param name="strPwd"></param>
        /// <returns></returns>
        public static String CheckGetDecryptStr(String org)
        {
            // Decrypts again while each step gives a non-empty result and returns the last
            // non-empty value, so a value encrypted twice comes back as plain text; if the first
            // attempt is empty, org is returned unchanged.
            String strPwd = GetDecryptPwd(org);
            if (string.IsNullOrEmpty(strPwd))
            {
                strPwd = org;
            }
            else
            {
                //若解密后是加密的字符串，解密成功，将明文返回
                String temp = CheckGetDecryptStr(strPwd);
                if (!string.IsNullOrEmpty(temp))
                    strPwd = temp;
            }

            return strPwd;
        }

        /// <summary>
        /// 获取加密字符,对未知的加密串进行判断
        /// </summary>
        /// <param name="strPwd"></param>
        /// <returns></returns>
        public static String CheckGetEncryptStr(String org)
        {
            // A non-empty decryption means org is already encrypted, so it is returned as is;
            // otherwise it is encrypted, so the result is never encrypted twice.
            String strPwd = GetDecryptPwd(org);
            if (string.IsNullOrEmpty(strPwd))
            {
                strPwd = GetEncryptPwd(org);
            }
            else
            {
                strPwd = org;
            }

            return strPwd;
        }

        /// <summary>
        /// 返回账号的备份，année+密原始密码码拼接后MD5，BASE64
        /// </summary>
        /// <param name="strMixture">原始密码解密拼接后的字符串</param>
        /// <returns>加密字符串</returns>
        public static String GetBackupMD5(String input)
        {
            DESCryptoServiceProvider cryptograph = new DESCryptoServiceProvider();

            // The first 8 hex characters of the MD5 serve as both key and IV, giving the 8 bytes
            // DES needs, so the output depends only on input.
            string md5Str = MD5(input).Substring(0, 8);

            cryptograph.Key = Encoding.Default.GetBytes(md5Str);
            cryptograph.IV = Encoding.Default.GetBytes(md5Str);

            // The fixed 6-byte plaintext fits one 8-byte block, so with the default padding the
            // result is 8 bytes, or 12 Base64 characters.
            byte[] byt = Encoding.Default.GetBytes("tbback");

            string result = "";
            using (MemoryStream ms = new MemoryStream())
            using (CryptoStream cs = new CryptoStream(ms, cryptograph.CreateEncryptor(), CryptoStreamMode.Write))
            {
                cs.Write(byt, 0, byt.Length);
                cs.FlushFinalBlock();
                ms.Position = 0;
                result = Convert.ToBase64String(ms.ToArray());
            }

            return result;

        }

        /// <summary>
        /// 加密入口
        /// </summary>
        /// <param name="strPlain"></param>
        /// <returns></returns>
        /// 
        public static string MD5(string strPlain)
        {
            byte[] Original = Encoding.Default.GetBytes(strPlain);
            MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();
            #region 原MD5
            byte[] Result = MD5.ComputeHash(Original);
            StringBuilder strBuilder = new StringBuilder();
            #endregion

            for (int i = 0; i < Result.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, padded so 0x0a gives "0a", for 32
                // characters in all; the input bytes come from Encoding.Default.
                strBuilder.Append(Result[i].ToString("x").PadLeft(2, '0'));
            }

            return strBuilder.ToString();

        }
    }
}
