/*
 * Holds a bitmap with an integer ID and a source string. The ID doubles as a line style: LineStyle
 * casts the same stored integer to and from ETacticsLineStyle, so setting either property changes
 * both.
 */
using System.Drawing;
using System.Xml.Serialization;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.Tactic
{
    /// <summary>
    /// 图像信息类
    /// </summary>
    public class CTBImageInfo
    {
        public CTBImageInfo(int id, string imagesource, Bitmap image)
        {
            ID = id;
            ImageSource = imagesource;
            Image = image;
        }

        public int ID { get; set; }

        public ETacticsLineStyle LineStyle
        {
            get { return (ETacticsLineStyle)ID; }
            set 
            {
                ID = (int)value;
            }
        }

        public string ImageSource { get; set; }

        public Bitmap Image { get; set; }
    }
}
