namespace DalnoTia.Modules.Account.Properties
{
    /// <summary>
    /// 本程序集的界面文字(列标题与菜单).
    /// </summary>
    internal static class Resource
    {
        public static string DelegateIndexString => "序号";
        public static string CommissionChargeString => "手续费";
        public static string TheoryPriceString => "理论价格";
        public static string SlidePointString => "滑点";
        public static string SlideDifferenceString => "滑价差";
        public static string FilterCodeString => "筛选合约";
    }
}
