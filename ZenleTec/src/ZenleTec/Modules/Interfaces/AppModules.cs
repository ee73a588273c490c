/*
 * Fixed string keys for the application's modules, plus a small type that pairs a key with a
 * caption. Each AppModules property is get-only and returns a literal identical to its own name,
 * so the keys cannot be reassigned at run time. Renaming a property does not change its key text,
 * so stored or compared keys still match after such a rename. ModuleInfo holds no logic.
 */
namespace ZenleTec.Modules.Interfaces
{
    public static class AppModules
    {
        public static string Main { get { return "Main"; } }

        public static string IDE_Main { get { return "IDE_Main"; } }

        public static string Worksheet { get { return "Worksheet"; } }

        public static string QuoteChart { get { return "QuoteChart"; } }

        public static string TimesChart { get { return "TimesChart"; } }

        //K线图
        public static string KChart { get { return "KChart"; } }

        //客户自定义商品图
        public static string PChart { get { return "PChart"; } }

        //自然图(无数据填充时间轴)
        public static string NChart { get { return "NChart"; } }

        //期现货联动图表
        public static string FChart { get { return "FChart"; } }

        //新手功能向导
        public static string TradeHelper { get { return "TradeHelper"; } }

        //TradeEasy同步QST单元交易报单
        public static string TradeMonitor { get { return "TradeMonitor"; } }
        
        //批量仓位
        public static string BatchProfit { get { return "BatchProfit"; } }

        //组合看盘
        public static string CombiReport { get { return "CombiReport"; } }

        //策略管理
        public static string TacticsManager { get { return "TacticsManager"; } }

        //新手向导----函数
        public static string NewUserFunc { get { return "NewUserFunc"; } }

        //新手向导----策略
        public static string NewUserTactic { get { return "NewUserTactic"; } }

        //策略导入导出
        public static string InExTactics { get { return "InExTactics"; } }

        public static string Module2 { get { return "Module2"; } }
    }

    /// <summary>
    /// Key is free text; nothing here ties it to one of the AppModules values, and both properties
    /// start null.
    /// </summary>
    public class ModuleInfo
    {
        public string Key { get; set; }
        public string Caption { get; set; }
    }
}
