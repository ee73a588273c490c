/*
 * Saves and loads a named list of work spaces as XML. Serializer writes the room inside an App
 * wrapper element, and Deserialize skips forward to the WorkRoom element so it can read files with
 * that wrapper. WorkRoomModel only carries the currently selected room.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.WorkSpace
{
    public class WorkRoomModel
    {
        public CWorkRoom SelectWorkRoom { get; set; }
    }
    /// <summary>
    /// 工作室
    /// </summary>
    [Serializable]
    [XmlRoot("WorkRoom")]
    public class CWorkRoom
    {
        public CWorkRoom()
        {
            this.Name = string.Empty;
            this.WorkSpaces = new List<CWorkSpace>();
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlArray("WorkSpaces")]
        [XmlArrayItem("WorkSpace")]
        public List<CWorkSpace> WorkSpaces { get; set; }

        public static void Serializer(CWorkRoom instance, string filename)
        {
            // Any exception here is passed on, so callers learn that the file was not written.
            try
            {
                // A directory at the target path is removed first so the file can be created
                // there. Directory.Delete without recursion throws if that directory is not empty.
                if (Directory.Exists(filename))
                {
                    Directory.Delete(filename);
                }

                XmlSerializer serializer = new XmlSerializer(typeof(CWorkRoom));
                XmlTextWriter writer = new XmlTextWriter(filename, Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.Indentation = 2;
                writer.WriteStartDocument();
                // The App element wraps the serialized WorkRoom root; Deserialize steps past it
                // with ReadToFollowing.
                writer.WriteStartElement("App");

                serializer.Serialize(writer, instance);

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            catch
            {
                throw;
            }
        }
        public static CWorkRoom Deserialize(string filename)
        {
            // A missing file yields null rather than an exception.
            if (!File.Exists(filename))
            {
                return null;
            }

            CWorkRoom item = null;

            XmlSerializer serializer = new XmlSerializer(typeof(CWorkRoom));
            XmlTextReader reader = null;
            try
            {
                reader = new XmlTextReader(new StreamReader(filename, Encoding.UTF8));
                // DTDs are ignored and no resolver is set, so no external resource is fetched
                // while reading.
                reader.DtdProcessing = DtdProcessing.Ignore;
                reader.XmlResolver = null;
                // If no WorkRoom element is found, item stays null.
                if (reader.ReadToFollowing("WorkRoom"))
                {
                    item = serializer.Deserialize(reader) as CWorkRoom; 
                }
            }
            catch
            {
                // Any read or format error also yields null, so callers cannot tell a corrupt file
                // from a missing one.
                item = null;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return item;
        }
    }
}
