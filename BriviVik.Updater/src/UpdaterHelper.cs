/*
 * Static helpers used on both sides of an update. CheckForUpdate and the assembly readers build an
 * UpdateInfo from the entry assembly's attributes. The updater uses the Base64/gzip/XML decoder to
 * read its argument, GetFileName to name the downloaded package, and the directory helpers to
 * replace and clean the installed files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Net.Security;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace BriviVik.Updater
{
	public static class UpdaterHelper
	{
		/// <summary>
		/// Returns the first matching attribute declared on the assembly itself, or null when there
		/// is none.
		/// </summary>
		public static Attribute GetAttribute(Assembly assembly, Type attributeType)
		{
			object[] customAttributes = assembly.GetCustomAttributes(attributeType, inherit: false);
			if (customAttributes.Length == 0)
			{
				return null;
			}
			return (Attribute)customAttributes[0];
		}

		/// <summary>
		/// Falls back to the assembly's simple name when no title attribute exists, and returns
		/// empty when there is no entry assembly.
		/// </summary>
		public static string GetAppName(Assembly assembly = null)
		{
			if (assembly == null)
			{
				assembly = Assembly.GetEntryAssembly();
				if (assembly == null)
				{
					return string.Empty;
				}
			}
			var assemblyTitleAttribute = (AssemblyTitleAttribute)GetAttribute(assembly, typeof(AssemblyTitleAttribute));
			if (assemblyTitleAttribute == null)
			{
				return assembly.GetName().Name;
			}
			return assemblyTitleAttribute.Title;
		}

		/// <summary>
		/// Uses the same fallback as GetAppName, so a missing description gives the assembly name,
		/// not an empty title.
		/// </summary>
		public static string GetAppDescription(Assembly assembly = null)
		{
			if (assembly == null)
			{
				assembly = Assembly.GetEntryAssembly();
				if (assembly == null)
				{
					return string.Empty;
				}
			}
			var assemblyDescriptionAttribute = (AssemblyDescriptionAttribute)GetAttribute(assembly, typeof(AssemblyDescriptionAttribute));
			if (assemblyDescriptionAttribute == null)
			{
				return assembly.GetName().Name;
			}
			return assemblyDescriptionAttribute.Description;
		}
		/// <summary>
		/// Reads ProductVersion from the file's version resource, not the assembly version. Returns
		/// null when there is no entry assembly.
		/// </summary>
		public static string GetInstalledVersion(Assembly assembly = null)
		{
			if (assembly == null)
			{
				assembly = Assembly.GetEntryAssembly();
				if (assembly == null)
				{
					return null;
				}
			}
			var versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
			return versionInfo.ProductVersion;
		}

		/// <summary>
		/// Builds the UpdateInfo from local data only; no request is sent. RegistryLocation
		/// example: company Co and name App give Software\Co\App\Updater, and with no company the
		/// result is Software\App\Updater.
		/// </summary>
		public static UpdateInfo CheckForUpdate(string appCastURL, string noticeUrl)
		{
			var updateInfo = new UpdateInfo();
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			var assemblyCompanyAttribute = (AssemblyCompanyAttribute)GetAttribute(entryAssembly, typeof(AssemblyCompanyAttribute));
			updateInfo.AppName = GetAppName(entryAssembly);
			string companyName = ((assemblyCompanyAttribute == null) ? "" : assemblyCompanyAttribute.Company);
			updateInfo.RegistryLocation = ((!string.IsNullOrEmpty(companyName)) ? $"Software\\{companyName}\\{updateInfo.AppName}\\Updater" : $"Software\\{updateInfo.AppName}\\Updater");
			updateInfo.InstalledVersion = GetInstalledVersion(entryAssembly);
			updateInfo.DownloadURL = appCastURL;
			updateInfo.ChangeLogURL = noticeUrl;
			updateInfo.AppTitle = GetAppDescription(entryAssembly);
			return updateInfo;
		}

		/// <summary>
		/// A relative text is resolved against baseUri: pkg.zip against a base ending in /a/b.xml
		/// gives the absolute URI ending in /a/pkg.zip. Other text passes through unchanged, and a
		/// missing node gives an empty string.
		/// </summary>
		private static string GetURL(Uri baseUri, XmlNode xmlNode)
		{
			string url = ((xmlNode == null) ? "" : xmlNode.InnerText);
			if (!string.IsNullOrEmpty(url) && Uri.IsWellFormedUriString(url, UriKind.Relative))
			{
				var uri = new Uri(baseUri, url);
				if (uri.IsAbsoluteUri)
				{
					url = uri.AbsoluteUri;
				}
			}
			return url;
		}

		/// <summary>
		/// For HTTP(S), a HEAD request is sent with caching and redirects off, and a 301 or 302
		/// with a Location header recurses on that URL. Otherwise the name comes from
		/// Content-Disposition, or else from the last segment of the URL path; other schemes use
		/// only the path.
		/// </summary>
		public static string GetFileName(string url)
		{
			string fileName = string.Empty;
			var uri = new Uri(url);
			if (uri.Scheme.Equals(Uri.UriSchemeHttp) || uri.Scheme.Equals(Uri.UriSchemeHttps))
			{
				var httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
				httpWebRequest.CachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
				httpWebRequest.Method = "HEAD";
				httpWebRequest.AllowAutoRedirect = false;
				var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
				if (httpWebResponse.StatusCode.Equals(HttpStatusCode.Found) || httpWebResponse.StatusCode.Equals(HttpStatusCode.Moved) || httpWebResponse.StatusCode.Equals(HttpStatusCode.MovedPermanently))
				{
					if (httpWebResponse.Headers["Location"] != null)
					{
						fileName = httpWebResponse.Headers["Location"];
						httpWebResponse.Close();
						fileName = GetFileName(fileName);
						return fileName;
					}
				}
				string contentDisposition = httpWebResponse.Headers["content-disposition"];
				httpWebResponse.Close();
				if (!string.IsNullOrEmpty(contentDisposition))
				{
					// Example: attachment; filename="u.zip"; size=1 becomes "u.zip"; size=1, then
					// "u.zip" after cutting at the semicolon, then u.zip once trimmed and
					// unquoted.
					int filenameIndex = contentDisposition.IndexOf("filename=", StringComparison.CurrentCultureIgnoreCase);
					if (filenameIndex >= 0)
					{
						fileName = contentDisposition.Substring(filenameIndex + "filename=".Length);
						int separatorIndex = fileName.IndexOf(';');
						if (separatorIndex >= 0)
						{
							fileName = fileName.Substring(0, separatorIndex);
						}
						fileName = fileName.Trim();
					}
					if (fileName.StartsWith("\"") && fileName.EndsWith("\""))
					{
						fileName = fileName.Substring(1, fileName.Length - 2);
					}
				}
			}
			if (string.IsNullOrEmpty(fileName))
			{
				fileName = Path.GetFileName(uri.LocalPath);
			}
			return fileName;
		}

		/// <summary>
		/// Clears the read-only flag before deleting, because deleting a read-only file throws.
		/// Subfolders are emptied depth first and then removed.
		/// </summary>
		public static void EmptyDirectory(string dirName)
		{
			var directoryInfo = new DirectoryInfo(dirName);
			FileInfo[] files = directoryInfo.GetFiles();
			foreach (FileInfo fileInfo in files)
			{
				fileInfo.IsReadOnly = false;
				fileInfo.Delete();
			}
			DirectoryInfo[] directories = directoryInfo.GetDirectories();
			foreach (DirectoryInfo subDirectory in directories)
			{
				EmptyDirectory(subDirectory.FullName);
				subDirectory.Delete();
			}
		}

		/// <summary>
		/// Does nothing when the folder does not exist, so callers need no existence check.
		/// </summary>
		public static void DeleteDirectory(string dirName)
		{
			if (Directory.Exists(dirName))
			{
				EmptyDirectory(dirName);
				Directory.Delete(dirName);
			}
		}

		/// <summary>
		/// Copies the files first, then recurses into subfolders. copySubDirs also serves as
		/// CopyTo's overwrite flag, so with false any existing file fails. A failed file is
		/// recorded by name only, comma-separated (for example a.dll,b.exe), and the copy goes on;
		/// only directory errors throw.
		/// </summary>
		public static void DirectoryCopy(string sourceDirName, string destDirName, ref string failedFiles, bool copySubDirs = true)
		{
			var directoryInfo = new DirectoryInfo(sourceDirName);
			// A missing source is created, so copying it gives an empty destination instead of an
			// error.
			if (!Directory.Exists(sourceDirName))
			{
				Directory.CreateDirectory(sourceDirName);
			}
			DirectoryInfo[] directories = directoryInfo.GetDirectories();
			if (!Directory.Exists(destDirName))
			{
				Directory.CreateDirectory(destDirName);
			}
			FileInfo[] files = directoryInfo.GetFiles();
			foreach (FileInfo fileInfo in files)
			{
				string destFileName = Path.Combine(destDirName, fileInfo.Name);
				try
				{
					fileInfo.CopyTo(destFileName, copySubDirs);
				}
				catch
				{
					failedFiles = (string.IsNullOrEmpty(failedFiles) ? (failedFiles + fileInfo.Name) : (failedFiles + "," + fileInfo.Name));
				}
			}
			if (!copySubDirs)
			{
				return;
			}
			foreach (DirectoryInfo subDirectory in directories)
			{
				string destSubDirName = Path.Combine(destDirName, subDirectory.Name);
				DirectoryCopy(subDirectory.FullName, destSubDirName, ref failedFiles, copySubDirs);
			}
		}

		/// <summary>
		/// Reverses the argument encoding in three steps: Base64 to bytes, gunzip, then parse the
		/// UTF-8 XML into T.
		/// </summary>
		public static T XMLDeserializeAndDecompressFromBase64<T>(string base64Instance)
		{
			return XmlDeserializer<T>(DecompressString(Convert.FromBase64String(base64Instance)));
		}

		public static T XmlDeserializer<T>(string strXml)
		{
			// Empty text gives default(T), which for UpdateInfo is null; this is how UpdateWindow
			// can receive a null UpdateInfo.
			if (string.IsNullOrEmpty(strXml))
			{
				return default(T);
			}
			using (var reader = XmlReader.Create(new StringReader(strXml)))
			{
				var serializer = new XmlSerializer(typeof(T));
				try
				{
					return (T)serializer.Deserialize(reader);
				}
				catch (Exception ex)
				{
					throw ex;
				}
				finally
				{
					reader.Close();
				}
			}
		}

		public static string DecompressString(byte[] data)
		{
			return Encoding.UTF8.GetString(DecompressBytes(data));
		}

		public static byte[] DecompressBytes(byte[] data)
		{
			// Empty input returns an empty array without touching GZipStream, and DecompressString
			// turns that into an empty string.
			if (data.Length == 0)
			{
				return new byte[0];
			}
			var memoryStream = new MemoryStream();
			memoryStream.Write(data, 0, data.Length);
			memoryStream.Position = 0L;
			var gzipStream = new GZipStream(memoryStream, CompressionMode.Decompress, leaveOpen: true);
			using (var decompressedStream = new MemoryStream())
			{
				var buffer = new byte[4096];
				int bytesRead = -1;
				// Reads 4096-byte chunks until Read returns 0. Input that is not gzip data throws
				// InvalidDataException.
				bytesRead = gzipStream.Read(buffer, 0, buffer.Length);
				while (bytesRead > 0)
				{
					decompressedStream.Write(buffer, 0, bytesRead);
					bytesRead = gzipStream.Read(buffer, 0, buffer.Length);
				}
				gzipStream.Close();
				return decompressedStream.ToArray();
			}
		}
	}
}
