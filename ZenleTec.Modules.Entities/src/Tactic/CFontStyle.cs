/*
 * Holds a serializable copy of a System.Drawing.Font's name, size, style, unit, GDI character set
 * and vertical flag. The constructor or CopyFrom fills it from a Font, and ConverToSystemFont
 * turns it back into a new Font. FontMode has no XmlAttribute, so XmlSerializer writes it as a
 * child element while the other five values become attributes.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.Tactic
{
    /// <summary>
    /// 图形的字体信息
    /// </summary>
    [Serializable]
    public class CFontStyle
    {
        /// <summary>
        /// ctor
        /// </summary>
        public CFontStyle()
        {
            // Until a Font is copied in, this describes a 12-point, regular, horizontal font
            // measured in points, with GDI character set 1 and an empty name.
            FontName = string.Empty;
            FontSize = 12;

            FontMode = System.Drawing.FontStyle.Regular;
            graphicsUnit = System.Drawing.GraphicsUnit.Point;
            gdiCharSet = 1;
            gdiVerticalFont = false;
        }
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="src"></param>
        public CFontStyle(Font src)
        {
            // Every value is read from src, so src must not be null.
            FontName = src.Name;
            FontSize = src.Size;

            FontMode = src.Style;
            graphicsUnit = src.Unit;
            gdiCharSet = src.GdiCharSet;
            gdiVerticalFont = src.GdiVerticalFont;
        }

        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="src"></param>
        public void CopyFrom(Font src)
        {
            // Does the same copy as the Font constructor, but into an existing instance that
            // bindings or settings may already hold.
            FontName = src.Name;
            FontSize = src.Size;

            FontMode = src.Style;
            graphicsUnit = src.Unit;
            gdiCharSet = src.GdiCharSet;
            gdiVerticalFont = src.GdiVerticalFont;
        }

        /// <summary>
        /// 字体名
        /// </summary>
        [XmlAttribute]
        public string FontName { get; set; }

        /// <summary>
        /// 字号
        /// </summary>
        [XmlAttribute]
        public float FontSize { get; set; }

        /// <summary>
        /// 字体样式
        /// </summary>
        public System.Drawing.FontStyle FontMode { get; set; }

        /// <summary>
        /// 字体单元
        /// </summary>
        [XmlAttribute]
        public GraphicsUnit graphicsUnit { get; set; }

        /// <summary>
        /// 字符组
        /// </summary>
        [XmlAttribute]
        public byte gdiCharSet { get; set; }

        /// <summary>
        /// true: 垂直  false: 水平
        /// </summary>
        [XmlAttribute]
        public bool gdiVerticalFont { get; set; }

        /// <summary>
        /// 转换成系统字体类
        /// </summary>
        /// <returns></returns>
        public Font ConverToSystemFont()
        {
            // Builds a new Font on each call, so the caller owns it and, as with any Font, should
            // dispose it. The values go in the order that Font's six-argument constructor takes
            // them.
            return new Font(FontName, FontSize, FontMode, graphicsUnit, gdiCharSet, gdiVerticalFont);
        }
    }
}
