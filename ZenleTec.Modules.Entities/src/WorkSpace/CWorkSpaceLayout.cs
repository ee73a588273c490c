/*
 * Holds a work space's name, mode, size and latest index for XML storage under a WorkSpace root,
 * with save and load helpers. The creation path and creation time are not written.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using BriviVik.Common;

namespace ZenleTec.Modules.Entities.WorkSpace
{
    [XmlRoot("WorkSpace")]
    public class CWorkSpaceLayout
    {
        public CWorkSpaceLayout()
        {
            // Defaults: created now, mode Main, and a latest index of -1.
            this.CreatedDateTime = DateTime.Now;
            this.Mode = EWorkSpaceMode.Main;
            this.nWorkSpaceLastestIndex = -1;
        }

        /// <summary>
        /// 工作空间名称
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// 工作空间模式
        /// </summary>
        [XmlAttribute]
        public EWorkSpaceMode Mode { get; set; }

        /// <summary>
        /// CreatePath and CreatedDateTime carry XmlIgnore, so neither is written to XML.
        /// </summary>
        [XmlIgnore]
        public string CreatePath { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [XmlIgnore]
        public DateTime CreatedDateTime { get; set; }

        [XmlAttribute]
        public double Width { get; set; }

        [XmlAttribute]
        public double Height { get; set; }
        
        /// <summary>
        /// 工作空间当前最大序号
        /// </summary>
        [XmlAttribute]
        public int nWorkSpaceLastestIndex { get; set; }

        public static void Serializer(CWorkSpaceLayout instance, string filename)
        {
            XmlSerialize.Serializer(instance, filename, true);
            XmlSerializer serializer = new XmlSerializer(typeof(CWorkSpaceLayout));
            XmlTextWriter writer = new XmlTextWriter(filename, Encoding.UTF8);
            writer.Formatting = Formatting.Indented;
            writer.Indentation = 2;
            writer.WriteStartDocument();
            // The output wraps the WorkSpace root in an App element; Deserialize passes the
            // WorkSpace root name so the reader can find it.
            writer.WriteStartElement("App");

            try
            {
                serializer.Serialize(writer, instance);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The finally block closes the App element and the writer whether or not Serialize
                // threw, and any exception is still passed on.
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
        }
        public static CWorkSpaceLayout Deserialize(string filename)
        {
            // Loading is delegated to XmlSerialize with the root name WorkSpace, which matches the
            // XmlRoot name.
            return XmlSerialize.Deserialize<CWorkSpaceLayout>(filename, "WorkSpace", true);
        }
    }
}
