using System.Drawing;

namespace BriviVik.Modules.TradeUnit.Properties
{
    /// <summary>
    /// 本程序集的界面文字与图标. 图标文件不在, 以所用尺寸的空白位图代替.
    /// </summary>
    internal static class Resources
    {
        public static string ColumnEditorCaptionString => "列编辑";
        public static string FormTitleFormatString => "{0}";
        public static Bitmap Tradeunit => new Bitmap(16, 16);
        public static string DuplicateNameFormat2String => "{0}: 参数重名 {1}\r\n";
        public static Bitmap Addtatics => new Bitmap(16, 16);
        public static Bitmap AppendSubGoods => new Bitmap(16, 16);
        public static Bitmap AppendToCustom => new Bitmap(16, 16);
        public static Bitmap BatchInsertTask => new Bitmap(16, 16);
        public static Bitmap Delete => new Bitmap(16, 16);
        public static Bitmap DeleteSelected => new Bitmap(16, 16);
        public static Bitmap ExportTask => new Bitmap(16, 16);
        public static Bitmap GangedGroup => new Bitmap(16, 16);
        public static Bitmap ImplementSelection => new Bitmap(16, 16);
        public static Bitmap LockAuto => new Bitmap(16, 16);
        public static Bitmap LockRun => new Bitmap(16, 16);
        public static Bitmap Profit => new Bitmap(16, 16);
        public static Bitmap ReOptimize => new Bitmap(16, 16);
        public static Bitmap RefreshSetting => new Bitmap(16, 16);
        public static Bitmap SaveAsPlate => new Bitmap(16, 16);
        public static Bitmap SelectAll => new Bitmap(16, 16);
        public static Bitmap StartAutoTrade => new Bitmap(16, 16);
        public static Bitmap StartTradeUnit => new Bitmap(16, 16);
        public static Bitmap StopAutoTrade => new Bitmap(16, 16);
        public static Bitmap StopTradeUnit => new Bitmap(16, 16);
        public static Bitmap TacticTradeSetting1 => new Bitmap(16, 16);
        public static Bitmap TimeScreenGoods1 => new Bitmap(16, 16);
        public static Bitmap TradeUnitManager => new Bitmap(16, 16);
        public static Bitmap TradeUnitTimeOptimize => new Bitmap(16, 16);
        public static Bitmap UnLockTrade => new Bitmap(16, 16);
        public static Bitmap bar_15_16 => new Bitmap(16, 16);
        public static Bitmap bar_15_161 => new Bitmap(16, 16);
        public static Bitmap capitalcurve_16 => new Bitmap(16, 16);
        public static Bitmap nav_icon_kgoods_setting_16 => new Bitmap(16, 16);
        // 与公共资源相同的图标
        public static Bitmap BatchNew => BriviVik.Common.Resources.BatchNew;
        public static Bitmap BatchSetting => BriviVik.Common.Resources.BatchSetting;
        public static Bitmap Close => BriviVik.Common.Resources.Close;
        public static Bitmap DataSourceSetting => BriviVik.Common.Resources.DataSourceSetting;
        public static Bitmap Export => BriviVik.Common.Resources.Export;
        public static Bitmap GroupReName => BriviVik.Common.Resources.GroupReName;
        public static Bitmap Import => BriviVik.Common.Resources.Import;
        public static Bitmap KChart => BriviVik.Common.Resources.KChart;
        public static Bitmap OptimizeParamsSet => BriviVik.Common.Resources.OptimizeParamsSet;
        public static Bitmap OptimizeReport => BriviVik.Common.Resources.OptimizeReport;
        public static Bitmap OptimizeReport_Clear => BriviVik.Common.Resources.OptimizeReport_Clear;
        public static Bitmap OptimizeReport_Filter => BriviVik.Common.Resources.OptimizeReport_Filter;
        public static Bitmap TacticSetting => BriviVik.Common.Resources.TacticSetting;
        public static Bitmap maximize_b_16 => BriviVik.Common.Resources.maximize_b_16;
        public static Bitmap restore_b_16 => BriviVik.Common.Resources.restore_b_16;
        public static Icon SS01 => BriviVik.Common.Resources.SS01;
        public static Icon SS03 => BriviVik.Common.Resources.SS03;
        public static Icon SS04 => BriviVik.Common.Resources.SS04;
        public static Icon SS05 => BriviVik.Common.Resources.SS05;
    }
}
