/*
 * Defines the XML shape of a version-compatibility list and reads and writes it as UTF-8 XML under
 * a "root" element. Each entry pairs a software version and a database version with its own list
 * of compatible software/database pairs. Deserialize reads from a stream and falls back to an
 * empty collection instead of returning null. Serialize writes the collection to a file path as
 * indented XML. ResourceConst is a separate holder for fixed directory-name strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Text;

namespace TBResource
{
    public class ResourceConst
    {
        public const string ToolBarDir = "ToolBar";
        public const string ShortCutDir = "ShortCut";
        public const string BackgroundDir = "BackgroundImage";
        public const string LoginDir = "Login";
        public const string XsltDir = "Xslt";
    }

	#region 序列化兼容版本关系
	/// <summary>
	/// 兼容版本操作
	/// </summary>
	[Serializable]
	[XmlRoot("root")]
	public class VersionCompatibleColllection
	{
        /// <summary>
        /// The property exposes this list through a getter only, so the serializer adds
        /// deserialized items to this existing instance rather than replacing it.
        /// </summary>
        List<CMainVersion> m_alVersionRelations = new List<CMainVersion>();
		public VersionCompatibleColllection()
		{
		}
         [XmlArray("VersionRelations"), XmlArrayItem("VersionRelation")]
        public List<CMainVersion> VersionRelations
        {
            get { return m_alVersionRelations; }
        }

		/// <summary>
		/// 反序列化
		/// </summary>
		public static VersionCompatibleColllection Deserialize(Stream _Stream)
		{
			VersionCompatibleColllection instance = null;
			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(VersionCompatibleColllection));
			System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(new StreamReader(_Stream, Encoding.UTF8));
			// With no resolver, external resources that the XML refers to are not fetched while it
			// is read.
			reader.XmlResolver = null;
			// The reader is moved to the first "root" element before deserializing; if there is
			// none, or the XML before it is malformed, instance stays null and the empty fallback
			// below is used.
			try
			{
				if (reader.ReadToFollowing("root"))
				{
					// The "as" cast gives null if the result is some other type, which then leads
					// to the empty fallback below.
					instance = (serializer.Deserialize(reader) as VersionCompatibleColllection);
				}
			}
			catch
			{
				instance = null;
			}
			// Closing the reader also closes the StreamReader and, with it, the stream the caller
			// passed in.
			reader.Close();
			if (instance == null)
			{
				//决不允许返回为空的情况
				instance = new VersionCompatibleColllection();
			}
			return instance;
		}
		/// <summary>
		/// 序列化
		/// </summary>
		public static void Serialize(VersionCompatibleColllection instance, string filename)
		{
			// A directory at the target path is deleted so that a file can be created there;
			// without the recursive flag, Delete throws if that directory has contents.
			if (System.IO.Directory.Exists(filename))
			{
				//先删除
				System.IO.Directory.Delete(filename);
			}

			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(VersionCompatibleColllection));//type表示序列化的类
			// The writer creates the file, or overwrites an existing one, at the given path.
			System.Xml.XmlTextWriter tw = new System.Xml.XmlTextWriter(filename, Encoding.UTF8);//file表示文件路径
			tw.Formatting = System.Xml.Formatting.Indented;
			tw.Indentation = 2;
			// WriteStartDocument writes the XML declaration before the serializer writes the root
			// element.
			tw.WriteStartDocument();
			serializer.Serialize(tw, instance);
			tw.WriteEndDocument();
			tw.Close();
		}
	}
	#endregion

	#region 兼容版本关系
	/// <summary>
	/// 主版本信息
	/// </summary>
    [Serializable]
	public class CMainVersion
	{
		/// <summary>
		/// Empty-string defaults keep both attributes present in written XML, since the serializer
		/// leaves out attributes whose value is null.
		/// </summary>
		public CMainVersion()
		{
			this.SoftVersion = string.Empty;//软件小版本
			this.DBVersion = string.Empty;//数据库版本
            this.CompatibleVersions = new List<CCompatibleVersion>();
		}
		/// <summary>
		/// 版本号
		/// </summary>
        [XmlAttribute("SoftVersion")]
		public string SoftVersion
        {
            set;
            get;
        }
		/// <summary>
		/// 数据库版本
		/// </summary>
        [XmlAttribute("DBVersion")]
		public string DBVersion
        {
            get;
            set;
        }
		/// <summary>
		/// 兼容版本链表
		/// </summary>
        [XmlArray("CompatibleVersions"), XmlArrayItem("CompatibleVersion")]
        public List<CCompatibleVersion> CompatibleVersions
        {
            get;
            set;
        }
	}

	/// <summary>
	/// 兼容版本类
	/// </summary>
    [Serializable]
	public class CCompatibleVersion
	{
		public CCompatibleVersion()
		{
			SoftVersion = string.Empty;
			DBVersion = string.Empty;
		}
        [XmlAttribute("SoftVersion")]
        public string SoftVersion { get; set; }

        [XmlAttribute("DBVersion")]
		public string DBVersion { get; set; }
	}
	#endregion
}
