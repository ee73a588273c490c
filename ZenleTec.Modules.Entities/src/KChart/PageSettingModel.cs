/*
 * Gathers the four setting groups of a K-line chart page and supplies their default values. The
 * constructor fills every group from the static GetDef factories. Each factory call builds fresh
 * objects and lists, so two default models never share a settings instance. The factories are
 * public, so a caller can build one group without building a whole model. Clone asks each group to
 * copy itself: the general group uses MemberwiseClone, the label and style groups build new lists
 * of cloned items, and the coordinate group uses its own Clone.
 */
using System.Collections.Generic;
using System.Drawing;
using BriviVik.Entities.Enums;

namespace ZenleTec.Modules.Entities.KChart
{
    /// <summary>
    /// The model's own properties raise no PropertyChanged, so replacing a whole group is not
    /// announced. Only the general and label groups notify on their own.
    /// </summary>
    public class PageSettingModel
    {
        /// <summary>
        /// 是否是全局变量
        /// </summary>
        public bool IsGlobal { get; set; }

        /// <summary>
        /// 是否是window颜色,如果是window颜色，需要用0xff000000+rgb
        /// </summary>
        public bool IsWinformColor { get; set; }
        /// <summary>
        /// k线图基本设置
        /// </summary>
        public PageSettingGeneral GeneralSetting { get; set; }
        /// <summary>
        /// 坐标设置
        /// </summary>
        public PageSettingCoordinate CoordinateSetting { get; set; }
        /// <summary>
        /// 标签设置
        /// </summary>
        public PageSettingLabel LabelSetting { get; set; }
        /// <summary>
        /// 样式设置
        /// </summary>
        public PageSettingStyle StyleSetting { get; set; }

        /// <summary>
        /// The order of these calls does not matter, because each factory is independent and
        /// returns a new object. A model made with new therefore has all four groups present, which
        /// Clone depends on because it calls Clone on each group without a null check.
        /// </summary>
        public PageSettingModel()
        {
            GeneralSetting = GetDefPageSettingGeneral();
            CoordinateSetting = GetDefPageSettingCoordinate();
            LabelSetting = GetDefPageSettingLabel();
            StyleSetting = GetDefPageSettingStyle();
        }
        /// <summary>
        /// 获取默认K线图基本设置
        /// </summary>
        /// <returns></returns>
        public static PageSettingGeneral GetDefPageSettingGeneral()
        {
            // ShowOpenLongLine and ShowOpenShortLine are not listed, so they stay false, like
            // ShowCloseLine, ShowPercentBase and ShowStrategyParamsValue. Five switches start on.
            return new PageSettingGeneral()
            {
                ShowTimeGridLine = true,
                ShowPriceGridLine = true,
                ShowCloseLine = false,
                ShowSplitLine = true,
                ShowHScrollBar = true,
                ShowHighLowFlag = true,
                ShowPercentBase = false,
                ShowStrategyParamsValue = false
            };
        }

        /// <summary>
        /// 获取默认坐标设置
        /// </summary>
        /// <returns></returns>
        public static PageSettingCoordinate GetDefPageSettingCoordinate()
        {
            return new PageSettingCoordinate()
            {
                LeftCoordinateType = ECoordinateType.Disable,
                RightCoordinateType = ECoordinateType.Price,
                AxisWidth = 80,
                RightSpace = 50,
                AxisType = EAxisType.Linear
            };
        }

        /// <summary>
        /// 获取默认标签设置
        /// </summary>
        /// <returns></returns>
        public static PageSettingLabel GetDefPageSettingLabel()
        {
            // The field list comes from a fresh GetLabelFieldItemList call, so each default label
            // owns its own items. Editing one page's fields leaves other defaults unchanged.
            return new PageSettingLabel()
            {
                FontSize = 9,
                FStyle = LabelFontStyle.Normal,
                IsDeleteLine = false,
                IsUnderLine = false,
                FieldItemList = GetLabelFieldItemList()
            };
        }
        /// <summary>
        /// 获取标签字段项列表
        /// </summary>
        /// <returns></returns>
        public static List<LabelFieldItem> GetLabelFieldItemList()
        {
            // Ten entries in display order, all checked. Only Open, High and Low set
            // UserFluctuationColor true; the rest set it false. Every colour uses alpha 255, so it
            // is fully opaque. For example, FromArgb(255,0,255,255) is cyan for LastTime and
            // (255,255,255,0) is yellow for Price.
            return new List<LabelFieldItem>()
            {
                new LabelFieldItem(){Field = EDisplayField.CodeSeq, IsChecked = true,UserFluctuationColor = false,
                    WfFontColor=Color.FromArgb(255,255,255,255)},
                new LabelFieldItem(){Field = EDisplayField.CodeName, IsChecked = true, UserFluctuationColor = false,
                    WfFontColor=Color.FromArgb(255,255,255,255)},
                new LabelFieldItem(){Field = EDisplayField.LastTime, IsChecked = true,UserFluctuationColor = false,
                    WfFontColor=Color.FromArgb(255,0,255,255)},
                new LabelFieldItem(){Field = EDisplayField.Price, IsChecked = true, UserFluctuationColor = false,
                    WfFontColor=Color.FromArgb(255,255,255,0)},
                new LabelFieldItem(){Field = EDisplayField.Open, IsChecked = true,UserFluctuationColor = true,
                    WfFontColor=Color.FromArgb(255,255,0,0)},
                new LabelFieldItem(){Field = EDisplayField.High, IsChecked = true,UserFluctuationColor = true,
                    WfFontColor=Color.FromArgb(255,255,0,0)},
                new LabelFieldItem(){Field = EDisplayField.Low, IsChecked = true,UserFluctuationColor = true,
                    WfFontColor=Color.FromArgb(255,255,0,0)},
                new LabelFieldItem(){Field = EDisplayField.CurrVol, IsChecked = true,UserFluctuationColor = false,
                    WfFontColor=Color.FromArgb(255,255,255,255)},
                new LabelFieldItem(){Field = EDisplayField.CurrAmount,  IsChecked = true, UserFluctuationColor = false,
                    WfFontColor=Color.FromArgb(255,255,255,255)},
                new LabelFieldItem(){Field = EDisplayField.dfOpenInterest, IsChecked = true, UserFluctuationColor = false,
                    WfFontColor=Color.FromArgb(255,255,255,255)}
            };
        }

        /// <summary>
        /// 获取默认样式设置
        /// </summary>
        /// <returns></returns>
        public static PageSettingStyle GetDefPageSettingStyle()
        {
            return new PageSettingStyle()
            {
                LineTextFieldList = GetDefLineTextFieldItemList()
            };
        }
        /// <summary>
        /// 获取线文本字段项列表
        /// </summary>
        /// <returns></returns>
        public static List<LineTextFieldItem> GetDefLineTextFieldItemList()
        {
            // Builds thirteen entries, one for each ELineTextField value named below, each as a
            // new object so the returned list can be edited freely. Properties that are not set
            // keep LineTextFieldItem's own defaults. For instance, the Backgroud entry sets only
            // its colour, an opaque near-black (11,11,11).
            List<LineTextFieldItem> fieldList = new List<LineTextFieldItem>();
            fieldList.Add(new LineTextFieldItem() { LineTextField = ELineTextField.Backgroud, WfFontColor = Color.FromArgb(255, 11, 11, 11) });
            fieldList.Add(new LineTextFieldItem() { LineTextField = ELineTextField.AxisLine, FontSize = 9, WfFontColor = Color.FromArgb(255, 255, 255, 255) });
            fieldList.Add(new LineTextFieldItem() { LineTextField = ELineTextField.BaseLine, FontSize = 9, WfFontColor = Color.FromArgb(255, 255, 255, 0) });
            fieldList.Add(new LineTextFieldItem() { LineTextField = ELineTextField.PriceGridLine, FontSize = 9, WfFontColor = Color.FromArgb(255, 255, 255, 255) });
            // Line2, Line3, OpenLong and OpenShort each get their own new {3,2,3,2} array, so
            // changing one entry's LineStyle array in place does not alter the others. Of these
            // four, only OpenLong leaves IsCustomColor unset.
            fieldList.Add(new LineTextFieldItem()
            {
                LineTextField = ELineTextField.Line2,
                LineWidth = 1,
                LineStyle = new float[] { 3, 2, 3, 2 },
                IsCustomColor = true,
                WfFontColor = Color.FromArgb(255, 45, 45, 45)
            });
            fieldList.Add(new LineTextFieldItem()
            {
                LineTextField = ELineTextField.Line3,
                LineWidth = 1,
                LineStyle = new float[] { 3, 2, 3, 2 },
                IsCustomColor = true,
                WfFontColor = Color.FromArgb(255, 109, 109, 109)
            });
            fieldList.Add(new LineTextFieldItem()
            {
                LineTextField = ELineTextField.OpenLong,
                LineWidth = 1,
                LineStyle = new float[] { 3, 2, 3, 2 },
                WfFontColor = Color.FromArgb(255, 0, 255, 255)
            });
            fieldList.Add(new LineTextFieldItem()
            {
                LineTextField = ELineTextField.OpenShort,
                LineWidth = 1,
                LineStyle = new float[] { 3, 2, 3, 2 },
                IsCustomColor = true,
                WfFontColor = Color.FromArgb(255, 255, 0, 0)
            });
            // The five colour entries from here on set width 1 and set LineStyle to null
            // explicitly. ltfRaiseColor and ltfParallelColor use the same grey, (60,60,60).
            fieldList.Add(new LineTextFieldItem() { LineTextField = ELineTextField.ltfRaiseColor, LineWidth = 1, LineStyle = null, WfFontColor = Color.FromArgb(255, 60, 60, 60) });
            fieldList.Add(new LineTextFieldItem() { LineTextField = ELineTextField.ltfDropColor, LineWidth = 1, LineStyle = null, WfFontColor = Color.FromArgb(255, 0, 255, 255) });
            fieldList.Add(new LineTextFieldItem() { LineTextField = ELineTextField.ltfUpColor, LineWidth = 1, LineStyle = null, WfFontColor = Color.FromArgb(255, 0, 255, 0) });
            fieldList.Add(new LineTextFieldItem() { LineTextField = ELineTextField.ltfDownColor, LineWidth = 1, LineStyle = null, WfFontColor = Color.FromArgb(255, 0, 0, 255) });
            fieldList.Add(new LineTextFieldItem() { LineTextField = ELineTextField.ltfParallelColor, LineWidth = 1, LineStyle = null, WfFontColor = Color.FromArgb(255, 60, 60, 60) });
            return fieldList;
        }

        /// <summary>
        /// The new model first runs the constructor, which creates a full set of defaults, and then
        /// the initializer overwrites the four groups with copies from this model. Each group must
        /// be non-null, or the Clone call on it throws NullReferenceException. Each as cast gives
        /// null for a group whose Clone returns a different type.
        /// </summary>
        public PageSettingModel Clone()
        {
            return new PageSettingModel()
            {
                IsWinformColor = this.IsWinformColor,
                GeneralSetting = this.GeneralSetting.Clone() as PageSettingGeneral,
                CoordinateSetting = this.CoordinateSetting.Clone() as PageSettingCoordinate,
                LabelSetting = this.LabelSetting.Clone() as PageSettingLabel,
                StyleSetting = this.StyleSetting.Clone() as PageSettingStyle,
            };
        }
    }
}
