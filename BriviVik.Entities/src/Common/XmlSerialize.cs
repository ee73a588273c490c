using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace BriviVik.Common
{
    /// <summary>
    /// Reads and writes the client's settings files (users, templates, trade units, layouts ...) as
    /// XML. It lives here, in the lowest part that names BriviVik.Common, so that every part that
    /// keeps its settings this way can reach it.
    /// </summary>
    public static class XmlSerialize
    {
        /// <summary>
        /// Writes the object as UTF-8 XML. With omitNamespaces the root carries no xsi/xsd
        /// namespace declarations.
        /// </summary>
        public static void Serializer<T>(T obj, string filename, bool omitNamespaces = false)
        {
            string dir = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            var serializer = new XmlSerializer(typeof(T));
            using (var writer = new StreamWriter(filename, false, Encoding.UTF8))
            {
                if (omitNamespaces)
                {
                    var ns = new XmlSerializerNamespaces();
                    ns.Add(string.Empty, string.Empty);
                    serializer.Serialize(writer, obj, ns);
                }
                else
                {
                    serializer.Serialize(writer, obj);
                }
            }
        }

        /// <summary>
        /// Reads the object from the first element with the given name: the document root, or an
        /// element inside it (a workspace layout is written wrapped in an "App" element); either
        /// namespace form is read. A file without that element gives the default. For a missing file
        /// the callers that pass true check for null (imported files); the others use the object at
        /// once (settings of a new user), so they get a new one.
        /// </summary>
        public static T Deserialize<T>(string filename, string rootName, bool nullIfMissing = false)
        {
            if (!File.Exists(filename))
            {
                return nullIfMissing ? default(T) : Activator.CreateInstance<T>();
            }
            var serializer = new XmlSerializer(typeof(T), new XmlRootAttribute(rootName));
            using (var reader = XmlReader.Create(File.OpenRead(filename), new XmlReaderSettings { CloseInput = true }))
            {
                return reader.ReadToFollowing(rootName) ? (T)serializer.Deserialize(reader) : default(T);
            }
        }
    }
}
