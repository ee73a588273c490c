/*
 * Style settings for one line-and-text field: font name, FStyle, size, underline and IsDeleteLine
 * flags, the LineStyle float array, width and color. Defaults are NormalCommon's app font family,
 * size 9, width 1 and black. No property raises change notifications. CopyFrom overwrites one
 * item's settings from another, while Clone returns a shallow memberwise copy.
 */
using System;
using BriviVik.Entities.Enums;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.KChart
{
    public class LineTextFieldItem: ICloneable
    {
        private ELineTextField lineTextField;

        public ELineTextField LineTextField
        {
            get { return lineTextField; }
            set { lineTextField = value; }
        }

        public string LineTextFieldDesc
        {
            get
            { return lineTextField.GetDescription(); }
        }

        private string fontName = NormalCommon.AppFontFamily;

        public string FontName
        {
            get { return fontName; }
            set { fontName = value; }
        }

        private LabelFontStyle fStyle;

        public LabelFontStyle FStyle
        {
            get { return fStyle; }
            set { fStyle = value; }
        }

        private int fontSize = 9;

        public int FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }

        private bool isUnderLine;

        public bool IsUnderLine
        {
            get { return isUnderLine; }
            set { isUnderLine = value; }
        }

        private bool isDeleteLine;

        public bool IsDeleteLine
        {
            get { return isDeleteLine; }
            set { isDeleteLine = value; }
        }

        /// <summary>
        /// An array reference: CopyFrom and Clone both leave the copy pointing at the same array,
        /// so changing an element through one changes it for the other.
        /// </summary>
        private float[] lineStyle;

        public float[] LineStyle
        {
            get { return lineStyle; }
            set { lineStyle = value; }
        }

        /// <summary>
        /// 从EndLineStyle获取的编号 -1:自定义线型不显示线型编号
        /// </summary>
        public int LineStyleID { get; set; }

        /// <summary>
        /// Starts at 1; assignments are not range-checked.
        /// </summary>
        private int lineWidth = 1;

        public int LineWidth
        {
            get { return lineWidth; }
            set { lineWidth = value; }
        }

        private bool isCustomColor;

        public bool IsCustomColor
        {
            get { return isCustomColor; }
            set { isCustomColor = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsDefaultColor { get; set; } = true;

        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color WfFontColor { get { return wffontColor; } set { wffontColor = value; } }
        private System.Drawing.Color wffontColor = System.Drawing.Color.Black;

        /// <summary>
        /// Converts the color to and from a string via NormalCommon; WfFontColor and IsDefaultColor
        /// are XmlIgnore'd, so this is the only color value written when the item is serialized as
        /// XML.
        /// </summary>
        public string FontColorHtml
        {
            get
            {
                return NormalCommon.WinFormColorToHtmlColor(this.WfFontColor);
            }
            set
            {
                this.WfFontColor = NormalCommon.HtmlColorToWinFormColor(value);
            }
        }

        /// <summary>
        /// Overwrites the target in place, so existing references to the target see the source's
        /// style.
        /// </summary>
        public void CopyFrom(LineTextFieldItem initLineText)
        {
            this.LineTextField = initLineText.LineTextField;
            this.FontName = initLineText.FontName;
            this.FStyle = initLineText.FStyle;
            this.FontSize = initLineText.FontSize;
            this.IsUnderLine = initLineText.IsUnderLine;
            this.IsDeleteLine = initLineText.IsDeleteLine;
            this.LineStyle = initLineText.LineStyle;
            this.LineWidth = initLineText.LineWidth;
            this.IsCustomColor = initLineText.IsCustomColor;
            this.IsDefaultColor = initLineText.IsDefaultColor;
            this.WfFontColor = initLineText.WfFontColor;
        }

        /// <summary>
        /// Value fields are duplicated; the LineStyle array and strings are shared with the
        /// original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
