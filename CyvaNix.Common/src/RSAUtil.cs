/*
 * Wraps BouncyCastle RSA with PKCS#1 v1.5 padding for short UTF-8 strings, taking keys from PEM
 * files or from base64 DER text. Each public method parses a key and hands it to the internal
 * RSAEncrypt or RSADecrypt, which run one block operation and convert through base64. Any
 * exception in a public method becomes an empty string.
 */
using Org.BouncyCastle.Security;
using System;
using System.IO;
using System.Text;

namespace CyvaNix.Common
{
	/// <summary>
	/// RSA 加密解密
	/// </summary>
	public class RSAUtil
	{
		/// <summary>
		/// 公钥加密文件
		/// </summary>
		/// <param name="str">待加密的字符串</param>
		/// <param name="encryptKeyFile">publicKey.pem文件路径</param>
		/// <returns></returns>
		public static string RSAEncryptByKeyFile(string str, string encryptKeyFile)
		{
			try
			{
				Org.BouncyCastle.Crypto.AsymmetricKeyParameter asymmetricKeyParameter;

				var pr = new Org.BouncyCastle.OpenSsl.PemReader(File.OpenText(encryptKeyFile));
				// The PEM must hold an X.509 certificate, so any other object fails the cast and
				// ends in the catch.
				var key = (Org.BouncyCastle.X509.X509Certificate)pr.ReadObject();
				asymmetricKeyParameter = key.GetPublicKey();
				return RSAEncrypt(str, asymmetricKeyParameter);
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// 私钥解密文件
		/// </summary>
		/// <param name="str">待解密的字符串</param>
		/// <param name="decryptKeyFile">privateKey.pem路径</param>
		/// <returns></returns>
		public static string RSADecryptByKeyFile(string str, string decryptKeyFile)
		{
			try
			{
				Org.BouncyCastle.Crypto.AsymmetricKeyParameter asymmetricKeyParameter;

				var pr = new Org.BouncyCastle.OpenSsl.PemReader(File.OpenText(decryptKeyFile));
				// The PEM must parse to a key pair, as a traditional RSA private key PEM does, and
				// only its private half is used.
				var o = (Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair)pr.ReadObject();
				asymmetricKeyParameter = o.Private;
                return RSADecrypt(str, asymmetricKeyParameter);
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}



		/// <summary>
		/// 加密
		/// </summary>
		/// <param name="str"></param>
		/// <param name="encryptKey"></param>
		/// <returns></returns>
		public static string RSAEncrypt(string str, string encryptKey)
		{
			// The key text is parsed by PrivateKeyFactory, so this encrypts with a private key;
			// RSADecrypt(string, string) with the matching public key reverses it.
			try
			{
				//encryptKey是文本密钥
				var asymmetricKeyParameter = PrivateKeyFactory.CreateKey(Convert.FromBase64String(encryptKey));
				

				return RSAEncrypt(str, asymmetricKeyParameter);
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// 解密
		/// </summary>
		/// <param name="str">加密的字符串</param>
		/// <param name="decryptKey">解密key,为公钥base64字符串</param>
		/// <returns></returns>
		public static string RSADecrypt(string str, string decryptKey)
		{
			try
			{
				var asymmetricKeyParameter = PublicKeyFactory.CreateKey(Convert.FromBase64String(decryptKey));
			

				return RSADecrypt(str, asymmetricKeyParameter);
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}


		#region RSA Base 
		internal static string RSAEncrypt(string str, Org.BouncyCastle.Crypto.AsymmetricKeyParameter asymmetricKeyParameter)
		{
			var buf = Encoding.UTF8.GetBytes(str);

			Org.BouncyCastle.Crypto.Encodings.Pkcs1Encoding encoding = new Org.BouncyCastle.Crypto.Encodings.Pkcs1Encoding(new Org.BouncyCastle.Crypto.Engines.RsaEngine());
			encoding.Init(true, asymmetricKeyParameter);
			// ProcessBlock handles one block only: PKCS#1 v1.5 padding takes 11 bytes, so a
			// 2048-bit key accepts at most 256 - 11 = 245 UTF-8 bytes, and longer input throws.
			return Convert.ToBase64String(encoding.ProcessBlock(buf, 0, buf.Length));
		}
		internal static string RSADecrypt(string str, Org.BouncyCastle.Crypto.AsymmetricKeyParameter asymmetricKeyParameter)
		{
			// The input must be base64 of exactly one cipher block, as RSAEncrypt produces.
			var buf = Convert.FromBase64String(str);
			Org.BouncyCastle.Crypto.Encodings.Pkcs1Encoding encoding = new Org.BouncyCastle.Crypto.Encodings.Pkcs1Encoding(new Org.BouncyCastle.Crypto.Engines.RsaEngine());
			encoding.Init(false, asymmetricKeyParameter);
			var result = encoding.ProcessBlock(buf, 0, buf.Length);
			var resultStr = Encoding.UTF8.GetString(result);
			return resultStr;
		} 
		#endregion
	}
}
