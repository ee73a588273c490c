using System.Drawing;

namespace BriviVik.Common
{
    /// <summary>
    /// 本程序集的界面文字与图标. 图标文件不在, 以所用尺寸的空白位图代替.
    /// </summary>
    public static class Resources
    {
        private static Bitmap Blank(int size)
        {
            return new Bitmap(size, size);
        }

        public static string AlgoCenterSetting => "算法中心设置";
        public static string All => "全部";
        public static string Confirm => "确认";
        public static string AllTradeSettings => "交易设置";
        public static string Arbitrage => "套利";
        public static string BackupString => "备份";
        public static Bitmap BaseSet => Blank(32);
        public static string BaseSettings => "基础设置";
        public static string Cancelled => "已撤单";
        public static string ChangPwd => "修改密码";
        public static string CustomPage => "工作区";
        public static string CustomQuoteSettings => "自选设置";
        public static Bitmap DataSet => Blank(32);
        public static string DataSettings => "数据设置";
        public static string ExportLogString => "导出日志";
        public static string FacadeSettings => "外观设置";
        public static string Filled => "全部成交";
        public static string GangedGroupTitle => "联动分组";
        public static string GeneralSettings => "通用设置";
        public static string GlobalContractSettings => "合约设置";
        public static string Hedging => "套保";
        public static string KLineSettings => "K线设置";
        public static string KeyboardShortcut => "快捷键";
        public static string MarketMaker => "做市";
        public static string MutiAccTradeSettings => "多账户交易设置";
        public static string OpenCustomPage => "打开工作区";
        public static string PTCover => "平仓";
        public static string PTCoverAutoOpenClose => "自动开平";
        public static string PTCoverCloseYesterday => "平昨";
        public static string PTCoverToday => "平今";
        public static string PTOpen => "开仓";
        public static string PartiallyCancelled => "部成部撤";
        public static string PartiallyFilled => "部分成交";
        public static Bitmap PermissionSet => Blank(32);
        public static string PermissionSettings => "权限设置";
        public static string ProgramTrade => "程序化交易";
        public static string Prompt => "提示";
        public static Bitmap QouteSet => Blank(32);
        public static string QouteSettings => "行情设置";
        public static string QuickCoverPositionSettings => "快捷平仓设置";
        public static string QuoteSettings => "报价设置";
        public static string RestoreString => "恢复";
        public static string RiskManage => "风险管理";
        public static string SecuritySettings => "安全设置";
        public static Bitmap SendEvents24 => Blank(24);
        public static Bitmap ServerConnecting => Blank(32);
        public static string SoundSettings => "声音设置";
        public static string Speculate => "投机";
        public static string SysCancelled => "系统撤单";
        public static Bitmap T_quote_32 => Blank(32);
        public static Bitmap TacticSummaryRptView32 => Blank(32);
        public static string ThemeSettings => "主题设置";
        public static string TimeSaleSettings => "分时设置";
        public static Bitmap TradeSet => Blank(32);
        public static string TradeSettings => "交易设置";
        public static string Uncommitted => "未报";
        public static string Unfilled => "未成交";
        public static string UnknownAimType => "未知";
        public static string UnknownPositionType => "未知";
        public static string UnknownStatus => "未知";
        public static Bitmap bar_07_01_32 => Blank(32);
        public static Bitmap bar_07_01_24 => Blank(24);
        public static Bitmap bar_07_02_24 => Blank(24);
        public static Bitmap bar_12_24 => Blank(24);
        public static Bitmap bar_14_32 => Blank(32);
        public static Bitmap bar_15_32 => Blank(32);
        public static Bitmap bar_34_24 => Blank(24);
        public static Bitmap bar_42_32 => Blank(32);
        public static Bitmap blank_chart_32 => Blank(32);
        public static Bitmap capitalcurve_32 => Blank(32);
        public static Bitmap message => Blank(32);
        public static Bitmap nav_01_32 => Blank(32);
        public static Bitmap nav_02_32 => Blank(32);
        public static Bitmap nav_03_32 => Blank(32);
        public static Bitmap nav_04_32 => Blank(32);
        public static Bitmap nav_05_32 => Blank(32);
        public static Bitmap nav_06_32 => Blank(32);
        public static Bitmap nav_07_32 => Blank(32);
        public static Bitmap nav_08_32 => Blank(32);
        public static Bitmap nav_09_32 => Blank(32);
        public static Bitmap nav_10_32 => Blank(32);
        public static Bitmap nav_11_32 => Blank(32);
        public static Bitmap nav_12_32 => Blank(32);
        public static Bitmap nav_13_32 => Blank(32);
        public static Bitmap nav_15_32 => Blank(32);
        public static Bitmap nav_16_32 => Blank(32);
        public static Bitmap nav_17_32 => Blank(32);
        public static Bitmap nav_18_32 => Blank(32);
        public static Bitmap nav_19_32 => Blank(32);
        public static Bitmap nav_20_32 => Blank(32);
        public static Bitmap nav_21_32 => Blank(32);
        public static Bitmap nav_22_32 => Blank(32);
        public static Bitmap nav_24_32 => Blank(32);
        public static Bitmap nav_25_32 => Blank(32);
        public static Bitmap nav_26_32 => Blank(32);
        public static Bitmap nav_27_32 => Blank(32);
        public static Bitmap nav_28_32 => Blank(32);
        public static Bitmap nav_29_32 => Blank(32);
        public static Bitmap nav_30_32 => Blank(32);
        public static Bitmap nav_31_32 => Blank(32);
        public static Bitmap nav_32_32 => Blank(32);
        public static Bitmap nav_33_32 => Blank(32);
        public static Bitmap nav_34_32 => Blank(32);
        public static Bitmap nav_35_32 => Blank(32);
        public static Bitmap nav_36_32 => Blank(32);
        public static Bitmap place_order_32 => Blank(32);
        public static Bitmap plot_cw => Blank(32);
        public static Bitmap plot_def => Blank(32);
        public static Bitmap plot_dp => Blank(32);
        public static Bitmap plot_fk => Blank(32);
        public static Bitmap plot_gb => Blank(32);
        public static Bitmap plot_gd => Blank(32);
        public static Bitmap plot_jg => Blank(32);
        public static Bitmap plot_js => Blank(32);
        public static Bitmap plot_jz => Blank(32);
        public static Bitmap plot_kulian => Blank(32);
        public static Bitmap plot_mb => Blank(32);
        public static Bitmap plot_nx => Blank(32);
        public static Bitmap plot_sc => Blank(32);
        public static Bitmap plot_sq => Blank(32);
        public static Bitmap plot_ss => Blank(32);
        public static Bitmap plot_wc => Blank(32);
        public static Bitmap plot_wz => Blank(32);
        public static Bitmap plot_xiaolian => Blank(32);
        public static Bitmap plot_xinghao => Blank(32);
        public static Bitmap plot_yq => Blank(32);
        public static Bitmap plot_zg => Blank(32);
        public static Bitmap plot_zj => Blank(32);
        public static Bitmap plot_zk => Blank(32);
        public static Bitmap plot_zx => Blank(32);
        public static Bitmap plot_zy => Blank(32);
        public static Bitmap system_app_16 => Blank(16);
    }

    /// <summary>
    /// 本程序集的提示文字.
    /// </summary>
    public static class Resource
    {
        public static string QuotesTypeCustom => "自选";
        public static string MultiLogin1String => "多账户登录1";
        public static string MultiLogin2String => "多账户登录2";
        public static string CleanCacheString => "清理缓存";
    }
}
