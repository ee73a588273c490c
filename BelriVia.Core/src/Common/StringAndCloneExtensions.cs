using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace BelriVia.Core
{
    public static class StringAndCloneExtensions
    {
        /// <summary>
        /// 只含英文字母、数字和下划线（软件账户名的规则）。
        /// </summary>
        public static bool IsValidEnglishCode(this string code)
        {
            return !string.IsNullOrEmpty(code) && Regex.IsMatch(code, "^[A-Za-z0-9_]+$");
        }

        /// <summary>
        /// 经 XML 序列化复制出的一个独立副本（与保存到文件的内容相同）。
        /// </summary>
        public static T DeepClone<T>(this T obj)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, obj);
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
