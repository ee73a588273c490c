/*
 * Static factories for picker options. Each call builds a new list, so callers can change the
 * result without affecting other callers. Every image entry pairs an integer with a pack URI and
 * the matching embedded resource from Properties.Resources. Line widths run from 1 to 7 and line
 * styles from 0 to 5. Signals and prices are numbered 1 to 4, while their file names run 2 to 5.
 * GetSignalFlagList instead pairs each ETacticsSignalFlag value with its display text.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Properties;

namespace ZenleTec.Modules.Entities.Tactic
{
    public class ImageConstInfos
    {
        #region 线宽集合
        /// <summary>
        /// The leading number equals the file's suffix, from LineWidth1 through LineWidth7, giving
        /// seven entries.
        /// </summary>
        public static List<CTBImageInfo> GetLineWidthList()
        {
            return new List<CTBImageInfo>()
            {
                new CTBImageInfo(1,"/BriviVik.Modules.EntitiesEx;component/Resources/LineWidth1.bmp",ZenleTec.Modules.Entities.Properties.Resources.LineWidth1),
                new CTBImageInfo(2,"/BriviVik.Modules.EntitiesEx;component/Resources/LineWidth2.bmp",ZenleTec.Modules.Entities.Properties.Resources.LineWidth2),
                new CTBImageInfo(3,"/BriviVik.Modules.EntitiesEx;component/Resources/LineWidth3.bmp",ZenleTec.Modules.Entities.Properties.Resources.LineWidth3),
                new CTBImageInfo(4,"/BriviVik.Modules.EntitiesEx;component/Resources/LineWidth4.bmp",ZenleTec.Modules.Entities.Properties.Resources.LineWidth4),
                new CTBImageInfo(5,"/BriviVik.Modules.EntitiesEx;component/Resources/LineWidth5.bmp",ZenleTec.Modules.Entities.Properties.Resources.LineWidth5),
                new CTBImageInfo(6,"/BriviVik.Modules.EntitiesEx;component/Resources/LineWidth6.bmp",ZenleTec.Modules.Entities.Properties.Resources.LineWidth6),
                new CTBImageInfo(7,"/BriviVik.Modules.EntitiesEx;component/Resources/LineWidth7.bmp",ZenleTec.Modules.Entities.Properties.Resources.LineWidth7),
            };
        }
        #endregion
        #region 信号集合
        /// <summary>
        /// Numbered 1 to 4 while the files are BUY2 to BUY5, so each number is the file suffix
        /// minus one. The return type is IList, unlike the List returned by the line factories.
        /// </summary>
        public static IList<CTBImageInfo> GetSignalList()
        {
            return new List<CTBImageInfo>()
            {
                new CTBImageInfo(1,"/BriviVik.Modules.EntitiesEx;component/Resources/DRW_SIGNAL_BUY2_SMALL.png",ZenleTec.Modules.Entities.Properties.Resources.DRW_SIGNAL_BUY2_SMALL),
                new CTBImageInfo(2,"/BriviVik.Modules.EntitiesEx;component/Resources/DRW_SIGNAL_BUY3_SMALL.png",ZenleTec.Modules.Entities.Properties.Resources.DRW_SIGNAL_BUY3_SMALL),
                new CTBImageInfo(3,"/BriviVik.Modules.EntitiesEx;component/Resources/DRW_SIGNAL_BUY4_SMALL.png",ZenleTec.Modules.Entities.Properties.Resources.DRW_SIGNAL_BUY4_SMALL),
                new CTBImageInfo(4,"/BriviVik.Modules.EntitiesEx;component/Resources/DRW_SIGNAL_BUY5_SMALL.png",ZenleTec.Modules.Entities.Properties.Resources.DRW_SIGNAL_BUY5_SMALL),

            };
        }
        #endregion
        #region 价格集合
        /// <summary>
        /// Same offset as the signal list: PRICE2 to PRICE5 map to the numbers 1 to 4.
        /// </summary>
        public static IList<CTBImageInfo> GetPriceList()
        {
            return new List<CTBImageInfo>()
            {
              new CTBImageInfo(1,"/BriviVik.Modules.EntitiesEx;component/Resources/DRW_PRICE2_SMALL.png",ZenleTec.Modules.Entities.Properties.Resources.DRW_PRICE2_SMALL),
              new CTBImageInfo(2,"/BriviVik.Modules.EntitiesEx;component/Resources/DRW_PRICE3_SMALL.png",ZenleTec.Modules.Entities.Properties.Resources.DRW_PRICE3_SMALL),
              new CTBImageInfo(3,"/BriviVik.Modules.EntitiesEx;component/Resources/DRW_PRICE4_SMALL.png",ZenleTec.Modules.Entities.Properties.Resources.DRW_PRICE4_SMALL),
              new CTBImageInfo(4,"/BriviVik.Modules.EntitiesEx;component/Resources/DRW_PRICE5_SMALL.png",ZenleTec.Modules.Entities.Properties.Resources.DRW_PRICE5_SMALL)
            };
        }
        #endregion
        #region 线型集合
        /// <summary>
        /// The only list here that starts at 0: Solid is 0, Dot 1, Dash 2, DashDot 3, Hollow 4 and
        /// Fill 5.
        /// </summary>
        public static List<CTBImageInfo> GetLineStyleList()
        {
            return new List<CTBImageInfo>()
            {
                new CTBImageInfo(0,"/BriviVik.Modules.EntitiesEx;component/Resources/LineStyle_Solid.bmp",ZenleTec.Modules.Entities.Properties.Resources.LineStyle_Solid),
                new CTBImageInfo(1,"/BriviVik.Modules.EntitiesEx;component/Resources/LineStyle_Dot.bmp",ZenleTec.Modules.Entities.Properties.Resources.LineStyle_Dot),
                new CTBImageInfo(2,"/BriviVik.Modules.EntitiesEx;component/Resources/LineStyle_Dash.bmp",ZenleTec.Modules.Entities.Properties.Resources.LineStyle_Dash),
                new CTBImageInfo(3,"/BriviVik.Modules.EntitiesEx;component/Resources/LineStyle_DashDot.bmp",ZenleTec.Modules.Entities.Properties.Resources.LineStyle_DashDot),
                new CTBImageInfo(4,"/BriviVik.Modules.EntitiesEx;component/Resources/LineStyle_Hollow.bmp",ZenleTec.Modules.Entities.Properties.Resources.LineStyle_Hollow),
                new CTBImageInfo(5,"/BriviVik.Modules.EntitiesEx;component/Resources/LineStyle_Fill.bmp",ZenleTec.Modules.Entities.Properties.Resources.LineStyle_Fill)
            };
        }
        #endregion
        #region 信号内容标注集合
        /// <summary>
        /// The four flags come in the order None, ShowName, ShowTradeNum, ShowAll, each paired with
        /// its display label.
        /// </summary>
        public static IList<KeyValuePair<ETacticsSignalFlag, string>> GetSignalFlagList()
        {
            return new List<KeyValuePair<ETacticsSignalFlag, string>>()
            {
              new KeyValuePair<ETacticsSignalFlag,string>(ETacticsSignalFlag.None,"无标记"),
              new KeyValuePair<ETacticsSignalFlag,string>(ETacticsSignalFlag.ShowName,"显示名称"),
              new KeyValuePair<ETacticsSignalFlag,string>(ETacticsSignalFlag.ShowTradeNum,"显示数量"),
              new KeyValuePair<ETacticsSignalFlag,string>(ETacticsSignalFlag.ShowAll,"全部显示")
            };
        }
        #endregion
    }
}
