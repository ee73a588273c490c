/*
 * Holds the editable list of element colors behind the color settings control. ColorSetItems is
 * built on first read from ElementColors, each entry seeded with the current theme color, and one
 * entry is exposed as SelectedColorSetItem for the picker. Apply writes every entry's color into
 * ThemeColors and applies it; Save applies and then persists. Restore resets the theme to
 * defaults, rebuilds the list and reselects the same element.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Common.Theme;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Setting.QuoteSettings
{
    /// <summary>
    /// 颜色字体设置数据集
    /// </summary>
    public class ColorFontSettingsViewModel : BindableBase
    {
        /// <summary>
        /// Built lazily by InitColorSetItem; the entries are the objects the picker edits.
        /// </summary>
        private List<ColorSetItem> colorSetItems;
        private ColorSetItem selectedColorSetItem;

        /// <summary>
        /// 颜色设置列表
        /// </summary>
        public List<ColorSetItem> ColorSetItems
        {
            get
            {
                // The first read builds the list, so callers never see null.
                if (this.colorSetItems == null)
                    InitColorSetItem();
                return this.colorSetItems;
            }
        }

        /// <summary>
        /// 界面元素颜色
        /// </summary>
        public Tuple<string, EElementColor>[] ElementColors => NormalCommon.EnumToList<EElementColor>()
            .Where(it => it.Item2 != EElementColor.SellDark
                         && it.Item2 != EElementColor.BuyLight
                         && it.Item2 != EElementColor.AmtBig
                         && it.Item2 != EElementColor.AmtVeryBig).ToArray();

        /// <summary>
        /// 当前颜色设置
        /// </summary>
        public ColorSetItem SelectedColorSetItem
        {
            get
            {
                // The placeholder uses SellDark, which ElementColors excludes, so it never matches
                // a list entry; a restore while it is selected leaves it in place.
                if (this.selectedColorSetItem == null)
                    this.selectedColorSetItem = new ColorSetItem(EElementColor.SellDark, string.Empty, Color.Empty);

                return this.selectedColorSetItem;
            }
            private set
            {
                this.selectedColorSetItem = value;
                // Raising change notification lets the bound picker refresh for the new item.
                RaisePropertiesChanged();
            }
        }

        /// <summary>
        /// 初始化界面颜色设置
        /// </summary>
        private void InitColorSetItem()
        {
            // An existing list is cleared and refilled in place, not replaced.
            if (this.colorSetItems == null)
                this.colorSetItems = new List<ColorSetItem>();
            else
            {
                this.colorSetItems.Clear();
            }
            // ElementColors omits SellDark, BuyLight, AmtBig and AmtVeryBig, so those elements get
            // no entry and Apply never writes them. The property also builds a new array on every
            // read.
            Array.ForEach(this.ElementColors.Select(x => x.Item2).ToArray(), x =>
            {
                // Text stays empty, and the color comes from the theme's current value for that
                // element.
                this.colorSetItems.Add(new ColorSetItem(x, string.Empty, ThemeColors.GetElementColor(x)));
            });
        }

        /// <summary>
        /// 选择颜色项
        /// </summary>
        /// <param name="elementColor"></param>
        internal void SelectColorSetItem(EElementColor elementColor)
        {
            // The first match wins; if no entry has the id, the current selection stays unchanged.
            foreach (var colorSetItem in this.ColorSetItems)
            {
                if (colorSetItem.ElemntID == elementColor)
                {
                    SelectedColorSetItem = colorSetItem;
                    return;
                }
            }
        }

        /// <summary>
        /// 选择颜色项
        /// </summary>
        /// <param name="colorSetItem"></param>
        internal void SelectColorSetItem(ColorSetItem colorSetItem)
        {
            SelectedColorSetItem = colorSetItem;
        }

        /// <summary>
        /// 保存界面元素颜色设置
        /// </summary>
        internal void SaveElementColors()
        {
            // Applying first means the saved settings include the edits made in this view.
            ApplyElementColors();
            ThemeColors.SaveColorSettings();
        }

        /// <summary>
        /// 应用配置
        /// </summary>
        internal void ApplyElementColors()
        {
            foreach (var colorSetItem in this.ColorSetItems)
            {
                // Only elements that have an entry are written here; the excluded ones keep their
                // theme values.
                ThemeColors.SetElementColor(colorSetItem.ElemntID, colorSetItem.Color);
            }
            ThemeColors.ApplyColorSettings();
        }

        /// <summary>
        /// 恢复默认系统颜色配置
        /// </summary>
        internal void RestoreDefaultColorSettings()
        {
            // The theme must be reset before rebuilding, so that InitColorSetItem reads the
            // default colors.
            ThemeColors.InitDefaultElementColorSettings();
            this.InitColorSetItem();
            // The rebuild creates new item objects, so the old selection no longer belongs to the
            // list. Selecting again by id points the picker at the new entry that holds the
            // default color.
            this.SelectColorSetItem(this.SelectedColorSetItem.ElemntID);
            ThemeColors.ApplyColorSettings();
        }
    }

    /// <summary>
    /// 颜色设置参数
    /// </summary>
    public class ColorSetItem
    {
        /// <summary>
        /// 颜色设置参数
        /// </summary>
        /// <param name="elemntID">元素id</param>
        /// <param name="text">文本</param>
        /// <param name="color">颜色</param>
        public ColorSetItem(EElementColor elemntID, string text, Color color)
        {
            // A plain holder; Color is changed in place through the picker binding.
            ElemntID = elemntID;
            Text = text;
            Color = color;
        }

        /// <summary>
        /// 元素id
        /// </summary>
        public EElementColor ElemntID { get; set; }

        /// <summary>
        /// 名称文本
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 颜色
        /// </summary>
        public Color Color { get; set; }
    }
}
