using System.Drawing;

namespace TBMarket
{
    /// <summary>
    /// 本程序的菜单与工具栏文字和图标. 图标文件不在, 以所用尺寸的空白位图代替.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank(int size)
        {
            return new Bitmap(size, size);
        }

        public static string Error => "错误";

        // 工作区
        public static string open => "打开工作区";
        public static string New => "新建工作区";
        public static string Save => "保存工作区";
        public static string AddModule => "添加组件";
        public static string zudingtu => "在当前工作区添加组件";
        public static string AddWorkspace => "新建工作区";
        public static string OpenWorkspace => "打开工作区";
        public static string WorkpaceApplications => "系统应用";

        // 行情
        public static string QH_Quotes => "期货行情";
        public static string ZS_IndexQuotes => "指数行情";
        public static string Q_TQuote => "T型报价";
        public static string KLine_Charts => "K线图";
        public static string nav_12 => "K线图";
        public static string nav_15 => "系统应用";

        // 策略
        public static string FormulaManager => "公式管理";
        public static string pattern => "模式生成器";
        public static string InvestmentAnalysis => "投资分析";
        public static string menu_17 => "公式管理";
        public static string menu_18 => "事件发送器";
        public static string menu_07 => "模式生成器";
        public static string nav_23 => "组合报告";

        // 账户
        public static string bar_12 => "交易登录";
        public static string AccountTransparency => "账户查询";
        public static string ModeMonitoring => "模式监控";
        public static string menu_11 => "交易登录";
        public static string menu_12 => "账户查询";
        public static string PTJK_Supervision => "模式监控";

        // 交易
        public static string menu_37 => "超级下单";
        public static string menu_32_quick => "快速下单";
        public static string menu_trader => "交易师";
        public static string menu_mode_run => "模式运行";
        public static string menu_33 => "普通下单";
        public static string menu_Order => "盘口下单";
        public static string menu_36 => "批量下单";

        // 系统
        public static string SystemSettings => "系统设置";
        public static string DataCenter => "数据中心";
        public static string DataSettings => "数据设置";
        public static string MobileBinding => "手机绑定";
        public static string menu_13 => "系统设置";
        public static string menu_42 => "数据中心";
        public static string menu_43 => "手机绑定";

        // 帮助
        public static string menu_22 => "帮助文档";
        public static string menu_23 => "函数说明";
        public static string menu_23_fun => "基础函数";
        public static string menu_23_python => "Python接口";
        public static string menu_26 => "在线客服";
        public static string menu_31 => "居间人说明";
        public static string menu_32 => "机构说明";
        public static string menu_27 => "问题反馈";
        public static string menu_24 => "检查更新";
        public static string menu_302 => "软件激活";
        public static string menu_25 => "关于我们";

        public static Bitmap bar_01_16 => Blank(16);
        public static Bitmap bar_02_16 => Blank(16);
        public static Bitmap bar_03_16 => Blank(16);
        public static Bitmap bar_04_16 => Blank(16);
        public static Bitmap bar_28_16 => Blank(16);
        public static Bitmap bar_42_16 => Blank(16);
        public static Bitmap bar_mode_16 => Blank(16);
        public static Bitmap nav_icon_kuai_su_16 => Blank(16);
        public static Bitmap nav_icon_zuhe_16 => Blank(16);
        public static Bitmap bar_10_24 => Blank(24);
        public static Bitmap bar_11_24 => Blank(24);
        public static Bitmap bar_12_24 => Blank(24);
        public static Bitmap bar_13_24 => Blank(24);
        public static Bitmap bar_15_24 => Blank(24);
        public static Bitmap bar_34_24 => Blank(24);
        public static Bitmap bar_35_24 => Blank(24);
        public static Bitmap bar_37_24 => Blank(24);
        public static Bitmap bar_38_24 => Blank(24);
        public static Bitmap bar_40_24 => Blank(24);
        public static Bitmap nav_04_24 => Blank(24);
        public static Bitmap system_app_24 => Blank(24);
        public static Bitmap T_quote_24 => Blank(24);
        public static Bitmap DropDownBtn => Blank(10);
    }
}
