/*
 * Display settings for one label field: whether it is checked, which EDisplayField it is, and how
 * its font color is chosen. The color is held as a System.Drawing.Color kept out of XML, and
 * FontColorHtml converts it to and from a string through NormalCommon. CopyFrom and Clone produce
 * another item with the same settings.
 */
using DevExpress.Mvvm;
using System;
using BriviVik.Entities.Enums;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.KChart
{
    public class LabelFieldItem : BindableBase, ICloneable
    {
        private bool isChecked = false;

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
            }
        }

        private EDisplayField field;

        public EDisplayField Field
        {
            get { return field; }
            set { field = value; }
        }


        public string FieldDesc
        {
            get
            { return this.field.GetDescription(); }
        }

        private bool userFluctuationColor = false;

        /// <summary>
        /// Raises notifications for itself and for EnableSelectColor, its inverse; no other
        /// property here notifies.
        /// </summary>
        public bool UserFluctuationColor
        {
            get { return userFluctuationColor; }
            set
            {
                userFluctuationColor = value;
                RaisePropertyChanged(()=> UserFluctuationColor);
                RaisePropertyChanged(() => EnableSelectColor);
            }
        }

        public bool EnableSelectColor
        {
            get { return !userFluctuationColor; }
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
        /// The getter turns the current color into a string and the setter parses one back, so this
        /// string carries the color wherever WfFontColor is ignored.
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
        /// Goes through the setters, so UserFluctuationColor raises its notifications on the target
        /// even when the value is unchanged.
        /// </summary>
        public void CopyFrom(LabelFieldItem initLabelField)
        {
            this.IsChecked = initLabelField.IsChecked;
            this.Field = initLabelField.Field;
            this.UserFluctuationColor = initLabelField.UserFluctuationColor;
            this.IsCustomColor = initLabelField.IsCustomColor;
            this.IsDefaultColor = initLabelField.IsDefaultColor;
            this.WfFontColor = initLabelField.WfFontColor;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
