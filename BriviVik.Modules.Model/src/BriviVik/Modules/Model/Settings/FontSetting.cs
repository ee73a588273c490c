/*
 * Describes a font choice (family, style, size, underline and strike-through) as a
 * change-notifying object whose values XML serialization writes as attributes. Two static
 * properties supply the option lists for pickers: styles taken from the LabelFontStyle enum, and
 * sizes 5 through 29. Each setter stores the value and raises a notification under the property's
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Entities.Enums;
using CyvaNix.Common;
using System.Xml.Serialization;
using BriviVik.Modules.Entities;
namespace BriviVik.Modules.Model.Settings
{
    /// <summary>
    /// 字体设置实体类
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(LabelFontStyle))]
    public class FontSetting : ObservableEntity
    {
        /// <summary>
        /// 字体名
        /// </summary>
        private string fontName = NormalCommon.AppFontFamily;
        /// <summary>
        /// The backing field defaults to the application font family, read when the object is
        /// constructed.
        /// </summary>
        [XmlAttribute]
        public string FontName
        {
            get { return fontName; }
            set 
            {
                fontName = value;
                RaisePropertyChanged("FontName");
            }
        }

        private LabelFontStyle fStyle;
        /// <summary>
        /// 字体样式
        /// </summary>
        [XmlAttribute]
        public LabelFontStyle FStyle
        {
            get { return fStyle; }
            set 
            {
                fStyle = value;
                RaisePropertyChanged("FStyle");
            }
        }

        /// <summary>
        /// 字体样式列表
        /// </summary>
        public static Tuple<string,LabelFontStyle>[] FontStyles
        {
            get
            {
                // Builds a new array on every read. Each tuple pairs a display string with an enum
                // value, as EnumToList produces them.
                return NormalCommon.EnumToList<LabelFontStyle>().ToArray();
            }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        private int fontSize = 9;
        [XmlAttribute]
        public int FontSize
        {
            get { return fontSize; }
            set 
            {
                fontSize = value;
                RaisePropertyChanged("FontSize");
            }
        }

        /// <summary>
        /// 字体行大小
        /// </summary>
        public static Tuple<string, int>[] FontSizes
        {
            get
            {
                List<Tuple<string, int>> items = new List<Tuple<string, int>>();
                // The upper bound is exclusive, which gives 25 entries from 5 to 29. Each entry
                // pairs the number's text with the number, and the default size 9 falls inside
                // this range. A new array is built on every read.
                for (int index = 5; index < 30; index++)
                {
                    items.Add(new Tuple<string, int>(index.ToString(), index));
                }
                return items.ToArray();
            }
        }

        /// <summary>
        /// 是否添加下滑线
        /// </summary>
        private bool isUnderLine = true;
        /// <summary>
        /// Underline defaults to on, while strike-through defaults to off.
        /// </summary>
        [XmlAttribute]
        public bool IsUnderLine
        {
            get { return isUnderLine; }
            set 
            {
                isUnderLine = value;
                RaisePropertyChanged("IsUnderLine");
            }
        }

        /// <summary>
        /// 是否添加删除线
        /// </summary>
        private bool isDeleteLine;
        [XmlAttribute]
        public bool IsDeleteLine
        {
            get { return isDeleteLine; }
            set 
            {
                isDeleteLine = value;
                RaisePropertyChanged("IsDeleteLine");
            }
        }
    }
}
