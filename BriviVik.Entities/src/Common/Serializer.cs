using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace BriviVik.Common
{
    /// <summary>
    /// XML 序列化: 字符串、文件, 以及更新程序启动参数(gzip 压缩后的 base64, BriviVik.Updater 读回).
    /// </summary>
    public static class Serializer
    {
        private static readonly ConcurrentDictionary<Type, XmlSerializer> serializers = new ConcurrentDictionary<Type, XmlSerializer>();

        /// <summary>
        /// 同一类型只生成一次 XmlSerializer(生成代价大, 启动时预先调用).
        /// </summary>
        public static XmlSerializer GetXmlSerializer(Type type)
        {
            return serializers.GetOrAdd(type, t => new XmlSerializer(t));
        }

        public static string XmlSerializer<T>(T obj)
        {
            using (var writer = new StringWriter())
            {
                GetXmlSerializer(typeof(T)).Serialize(writer, obj);
                return writer.ToString();
            }
        }

        /// <summary>
        /// 空串得 default(T).
        /// </summary>
        public static T XmlDeserializer<T>(string strXml)
        {
            if (string.IsNullOrEmpty(strXml))
            {
                return default(T);
            }
            using (var reader = XmlReader.Create(new StringReader(strXml)))
            {
                return (T)GetXmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        public static void XmlSerializerToFile<T>(T obj, string fileName, Encoding encoding = null)
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(fileName));
            Directory.CreateDirectory(dir);
            using (var writer = new StreamWriter(fileName, false, encoding ?? Encoding.UTF8))
            {
                GetXmlSerializer(typeof(T)).Serialize(writer, obj);
            }
        }

        /// <summary>
        /// 文件不存在或内容无法解析时得 default(T), 调用方据此用默认设置.
        /// </summary>
        public static T XmlDeserializerFromFile<T>(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return default(T);
            }
            try
            {
                using (var reader = XmlReader.Create(File.OpenRead(fileName), new XmlReaderSettings { CloseInput = true }))
                {
                    return (T)GetXmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("Serializer.XmlDeserializerFromFile " + fileName, ex);
                return default(T);
            }
        }

        /// <summary>
        /// XML(UTF-8) 经 gzip 压缩后转 base64, 即 UpdaterHelper.XMLDeserializeAndDecompressFromBase64 的逆过程.
        /// </summary>
        public static string XMLSerializeAndCompressToBase64<T>(T obj)
        {
            var data = Encoding.UTF8.GetBytes(XmlSerializer(obj));
            using (var memoryStream = new MemoryStream())
            {
                using (var gzipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
                {
                    gzipStream.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }
    }
}
