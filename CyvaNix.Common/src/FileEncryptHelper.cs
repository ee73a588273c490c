/*
 * Encrypts or decrypts a whole file with DES, streaming it through a CryptoStream in 1 MiB chunks
 * and reporting progress through events. Encrypt and Decrypt share one shape: check the source,
 * delete any existing destination, derive key and IV from the password through MD5, then copy
 * through the transform. OnProgress receives the fraction of source bytes read so far, and
 * OnComplete fires once the source is exhausted. Decrypt reverses Encrypt only with the same
 * password, since both derive the key identically.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CyvaNix.Common
{
    public class FileEncryptHelper
    {
        /// <summary>
        /// The value rises from above 0 to 1.0 and is measured against the source file's length.
        /// </summary>
        public event EventHandler<double> OnProgress;
        public event EventHandler<EventArgs> OnComplete;
        /// <summary>
        /// 引发进度条更新事件
        /// </summary>
        /// <param name="p"></param>
        private void FireProgress(double p)
        {
            OnProgress?.Invoke(this, p);
        }

        private void FireComplete()
        {
            OnComplete?.Invoke(this, EventArgs.Empty);
        }
        //加密
        public bool Encrypt(string srcfilename, string destfilename, string pwd)
        {
            if (!File.Exists(srcfilename))
            {
                return false;
            }
            FileInfo fileInfo = new FileInfo(srcfilename);
            var allLen = fileInfo.Length;
            var count = (double)0;
            if (File.Exists(destfilename))
            {
                File.Delete(destfilename);
            }

            DESCryptoServiceProvider dp = new DESCryptoServiceProvider();
            // The key is the first 8 characters of the lowercase hex MD5 digest. These encode to 8
            // bytes, the DES key and block size, and the same bytes serve as the IV.
            var key = MD5(pwd).Substring(0, 8);
            dp.Key = Encoding.Default.GetBytes(key);
            dp.IV = Encoding.Default.GetBytes(key);

            var max = 1024 * 1024;
            byte[] buffer = new byte[max];
            using (FileStream fs =
                  new FileStream(srcfilename, FileMode.Open, FileAccess.Read, FileShare.Read, 2097152 /*2048k*/, false))
            {
                using (FileStream fsOut =
                   new FileStream(destfilename, FileMode.Create, FileAccess.Write, FileShare.Read, 8192, false))
                {
                    using (CryptoStream cs = new CryptoStream(fsOut, dp.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        while (true)
                        {
                            var len = fs.Read(buffer, 0, buffer.Length);
                            // An empty source lands here on the first read, so OnComplete fires
                            // with no OnProgress and the division below never sees a zero length.
                            // OnComplete is raised before FlushFinalBlock writes the last block.
                            if (len == 0)
                            {
                                FireComplete();
                                break;
                            }
                            count += len;
                            // For a 3 MiB file, with each read filling the 1 MiB buffer, this
                            // reports 1/3, then 2/3, then 1.0.
                            FireProgress((count / allLen));
                            cs.Write(buffer, 0, len);
                        }
                        // Writes the final padded block; without it the output would lack its last
                        // bytes.
                        cs.FlushFinalBlock();
                    }
                }
            }
            return true;
        }
        //解密
        public bool Decrypt(string srcfilename, string destfilename, string pwd)
        {
            if (!File.Exists(srcfilename))
            {
                return false;
            }
            FileInfo fileInfo = new FileInfo(srcfilename);
            var allLen = fileInfo.Length;
            var count = (double)0;
            if (File.Exists(destfilename))
            {
                File.Delete(destfilename);
            }

            DESCryptoServiceProvider dp = new DESCryptoServiceProvider();
            var key = MD5(pwd).Substring(0, 8);
            dp.Key = Encoding.Default.GetBytes(key);
            dp.IV = Encoding.Default.GetBytes(key);
            var max = 1024 * 1024;
            byte[] buffer = new byte[max];
            using (FileStream fs =
                new FileStream(srcfilename, FileMode.Open, FileAccess.Read, FileShare.Read, 2097152/*2048k*/, false))
            {
                using (FileStream fsOut =
                   new FileStream(destfilename, FileMode.Create, FileAccess.Write, FileShare.Read, 8192, false))
                {
                    using (CryptoStream cs = new CryptoStream(fsOut, dp.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        while (true)
                        {
                            var len = fs.Read(buffer, 0, buffer.Length);
                            if (len == 0)
                            {
                                FireComplete();
                                break;
                            }

                            count += len;
                            // Progress here is measured against the encrypted file's length, which
                            // is padded to a multiple of 8 bytes.
                            FireProgress((count / allLen));
                            cs.Write(buffer, 0, len);
                        }

                        // Removes the padding that Encrypt added, so the output returns to the
                        // original plaintext length.
                        cs.FlushFinalBlock();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the 32-character lowercase hex MD5 of the string's bytes. PadLeft keeps leading
        /// zeros, so byte 0x0A becomes "0a" rather than "a".
        /// </summary>
        public string MD5(string strPlain)
        {
            var bs = Encoding.Default.GetBytes(strPlain);
            bs = new MD5CryptoServiceProvider().ComputeHash(bs);
            var s = new StringBuilder();
            foreach (byte b in bs)
            {
                s.Append(b.ToString("x").PadLeft(2, '0'));
            }

            return s.ToString();
        }
    }
}
