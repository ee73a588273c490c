/*
 * Describes one work space entry of a room as XML attributes: a name, a relative path, a creation
 * date and an absolute path flagged by bAbsolutePath.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.WorkSpace
{
    public class CWorkSpace
    {
        public CWorkSpace()
        {
            this.bAbsolutePath = false;
            this.AbsolutePath = string.Empty;
        }

        /// <summary>
        /// The selection state is not written to XML.
        /// </summary>
        [XmlIgnore]
        public bool Selected { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string RelativelyPath { get; set; }

        /// <summary>
        /// Stored as xs:date, so the time of day is dropped on save.
        /// </summary>
        [XmlAttribute(DataType = "date")]
        public DateTime CreatedDateTime { get; set; }

        public string CreatedDateTimeDesc
        {
            get
            {
                // The slashes are replaced by the current culture's date separator.
                return CreatedDateTime.ToString("yyyy/MM/dd");
            }
        }

        [XmlAttribute]
        public bool bAbsolutePath { get; set; }
        /// <summary>
        /// 绝对路径
        /// </summary>
        [XmlAttribute]
        public string AbsolutePath { get; set; }

    }
}
