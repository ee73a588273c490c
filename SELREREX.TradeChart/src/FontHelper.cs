/*
 * Builds GDI+ Font objects from a family name, a size and a LabelFontStyle, mapping the style to
 * FontStyle flags and optionally adding underline and strikeout. GetDefaultFont and the shared
 * Font9 instance both use the constant family name, and AddUnderLineToFont derives an underlined
 * copy of an existing font.
 */
using System.Drawing;
using System.Drawing.Text;
using BriviVik.Entities.Enums;

namespace SELREREX.TradeChart
{
    public static class FontHelper
    {

        const string defaultFamily = "微软雅黑";

        public static Font GetDefaultFont(int fontSize)
        {
            // A zero style value is passed. Any style not matched by CreateFont's switch leaves
            // the font regular.
            return CreateFont(defaultFamily, fontSize, 0);
        }

        /// <summary>
        /// 创建字体 
        /// </summary>
        /// <param name="familyName">字体名称</param>
        /// <param name="fontSize">字体大小</param>
        /// <param name="FStyle">字体呈现类型 -- 普通 加粗 倾斜</param>
        /// <param name="isUnderLine">是否包含下划线</param>
        /// <param name="isDeleteLine">是否包含删除线</param>
        /// <param name="unit">字体大小单位</param>
        /// <returns>新创建的字体</returns>
        public static Font CreateFont(string familyName, int fontSize, LabelFontStyle FStyle, bool isUnderLine = false, bool isDeleteLine = false, GraphicsUnit unit = GraphicsUnit.Point)
        {
            // Only Bold, BoldItalic and Italic change the base style. Every other LabelFontStyle
            // value stays regular before the underline and strikeout flags are ORed in.
            FontStyle tgStyle = System.Drawing.FontStyle.Regular;

            //默认为常规设置               
            switch (FStyle)
            {
                case LabelFontStyle.Bold:
                    tgStyle = System.Drawing.FontStyle.Bold;
                    break;
                case LabelFontStyle.BoldItalic:
                    tgStyle = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic;
                    break;
                case LabelFontStyle.Italic:
                    tgStyle = System.Drawing.FontStyle.Italic;
                    break;
            }

            if (isUnderLine)
                tgStyle = tgStyle | System.Drawing.FontStyle.Underline;

            if (isDeleteLine)
                tgStyle = tgStyle | System.Drawing.FontStyle.Strikeout;

            return new Font(familyName, fontSize, tgStyle, unit);
        }

        /// <summary>
        /// A static field initializer, so one Font instance is created when the type initializes
        /// and is shared by every caller.
        /// </summary>
        public static Font Font9 = GetDefaultFont(9);
        
       
        /// <summary>
        /// 增加下划线
        /// </summary>
        /// <param name="oFont"></param>
        /// <returns></returns>
        public static Font AddUnderLineToFont(Font oFont)
        {
            // Across all eight combinations of bold, italic and strikeout, the result keeps the
            // flags the font already has and adds underline.
            System.Drawing.FontStyle tgStyle = System.Drawing.FontStyle.Regular;
            //加粗，删除线，倾斜
            if (oFont.Bold && oFont.Italic && oFont.Strikeout)
            {
                tgStyle = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Strikeout;
            }
            else
            {
                if (oFont.Italic && oFont.Strikeout)
                {
                    tgStyle = System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Strikeout;
                }
                else
                {
                    if (oFont.Bold && oFont.Italic)
                    {
                        tgStyle = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline;
                    }
                    else
                    {
                        if (oFont.Bold && oFont.Strikeout)
                        {
                            tgStyle = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Strikeout;
                        }
                        else
                        {
                            if (oFont.Bold)
                            {
                                tgStyle = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline;
                            }
                            else
                            {
                                if (oFont.Italic)
                                {
                                    tgStyle = System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline;
                                }
                                else
                                {
                                    //只有删除线
                                    if (oFont.Strikeout)
                                    {
                                        tgStyle = System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Strikeout;
                                    }
                                    else
                                    {
                                        tgStyle = System.Drawing.FontStyle.Underline;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The size is passed without a unit, so this constructor treats oFont.Size as points
            // whatever unit the source font used.
            return new Font(oFont.FontFamily, oFont.Size, tgStyle);
        }

    }
}
