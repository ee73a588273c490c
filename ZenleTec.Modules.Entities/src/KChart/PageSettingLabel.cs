/*
 * Bindable font and field-list settings for the label shown on a K-line chart. Scalar setters
 * store the value and raise PropertyChanged. The FieldItemList setter notifies only when the whole
 * list is replaced, not when items inside it are edited. CopyFrom and Clone treat that list
 * differently: CopyFrom leaves both objects holding one list, while Clone builds a new list from
 * cloned items.
 */
using System;
using System.Collections.Generic;
using BriviVik.Entities.Enums;
using DevExpress.Mvvm;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.KChart
{
    /// <summary>
    /// K线图标签设置
    /// </summary>
    public class PageSettingLabel : BindableBase, ICloneable
    {
        /// <summary>
        /// 字体
        /// </summary>
        private string fontName = NormalCommon.AppFontFamily;
        /// <summary>
        /// 字体
        /// </summary>
        public string FontName
        {
            // The field starts from NormalCommon.AppFontFamily, and GetDefPageSettingLabel never
            // sets FontName, so default labels keep that font.
            get { return fontName; }
            set
            {
                fontName = value;
                RaisePropertyChanged(() => FontName);
            }
        }

        /// <summary>
        /// 字形
        /// </summary>
        private LabelFontStyle fStyle;
        /// <summary>
        /// 字形
        /// </summary>
        public LabelFontStyle FStyle
        {
            get { return fStyle; }
            set
            {
                fStyle = value;
                RaisePropertyChanged(() => FStyle);
            }
        }
        /// <summary>
        /// 字号
        /// </summary>
        private int fontSize = 9;
        /// <summary>
        /// 字号
        /// </summary>
        public int FontSize
        {
            get { return fontSize; }
            set
            {
                fontSize = value;
                RaisePropertyChanged(() => FontSize);
            }
        }
        /// <summary>
        /// 下划线
        /// </summary>
        private bool isUnderLine = true;
        /// <summary>
        /// 下划线
        /// </summary>
        public bool IsUnderLine
        {
            // The field starts true, but GetDefPageSettingLabel sets it to false, so only a label
            // made with plain new and never assigned keeps underline on.
            get { return isUnderLine; }
            set
            {
                isUnderLine = value;
                RaisePropertyChanged(() => IsUnderLine);
            }
        }
        /// <summary>
        /// 删除线
        /// </summary>
        private bool isDeleteLine;
        /// <summary>
        /// 删除线
        /// </summary>
        public bool IsDeleteLine
        {
            get { return isDeleteLine; }
            set
            {
                isDeleteLine = value;
                RaisePropertyChanged(() => IsDeleteLine);
            }
        }
        /// <summary>
        /// 标签字段项
        /// </summary>
        private List<LabelFieldItem> fieldItemList;
        /// <summary>
        /// 标签字段项
        /// </summary>
        public List<LabelFieldItem> FieldItemList
        {
            get { return fieldItemList; }
            set
            {
                fieldItemList = value;
                RaisePropertyChanged(() => FieldItemList);
            }
        }


        /// <summary>
        /// Scalars go through the setters, so each raises PropertyChanged on this instance, and a
        /// null initLabel throws at the first read. After this call both objects point at the same
        /// FieldItemList, so adding, removing or editing an item through one is seen through the
        /// other.
        /// </summary>
        public void CopyFrom(PageSettingLabel initLabel)
        {
            FontName = initLabel.FontName;
            FStyle = initLabel.FStyle;
            FontSize = initLabel.FontSize;
            IsUnderLine = initLabel.IsUnderLine;
            IsDeleteLine = initLabel.IsDeleteLine;
            //浅拷贝会改变
            FieldItemList = initLabel.FieldItemList;
        }
        public object Clone()
        {
            // The new label first takes the field initializers, then every property is overwritten
            // below. Its setters fire PropertyChanged, but nothing is subscribed to the new object
            // yet.
            PageSettingLabel initLabel = new PageSettingLabel();
            initLabel.FontName = this.FontName;
            initLabel.FStyle = this.FStyle;
            initLabel.FontSize = this.FontSize;
            initLabel.IsUnderLine = this.IsUnderLine;
            initLabel.IsDeleteLine = this.IsDeleteLine;
            // A null list stays null in the copy rather than becoming an empty list.
            if (this.FieldItemList != null)
            {
                initLabel.FieldItemList = new List<LabelFieldItem>();
                foreach (var fieldItem in this.FieldItemList)
                {
                    // The list itself is new. Each element is whatever LabelFieldItem.Clone
                    // returns, cast with as, so a result of another type would be added as null.
                    initLabel.FieldItemList.Add(fieldItem.Clone() as LabelFieldItem);
                }
            }

            return initLabel;
        }
    }
}
