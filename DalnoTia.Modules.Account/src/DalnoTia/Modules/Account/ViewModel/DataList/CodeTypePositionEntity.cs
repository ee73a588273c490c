using torsafen;
using BriviVik.Modules.Entities;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    /// <summary>
    /// 品种持仓列表的一行: 一个品种(代码类型)的杠杆与盈亏汇总, 由 CodeTypePosition 填充.
    /// </summary>
    public class CodeTypePositionEntity : ObservableEntity
    {
        private bool isChecked;
        private string codeType;
        private double netAbsLever;
        private double totalLever;
        private double leverWeight;
        private double todayProfit;
        private double profitRatio;
        private double todayProfitType;
        private double todayProfitAccount;
        private double amassProfit;
        private double totalMarketValue;

        public CodeTypePositionEntity()
        {
        }

        public CodeTypePositionEntity(CodeTypePosition info)
        {
            SetPositionSizeInfo(info);
        }

        /// <summary>
        /// 已不在最新数据中, 刷新后将被删除
        /// </summary>
        public bool IsNeedDelete { get; set; }

        public bool IsChecked { get => isChecked; set => SetProperty(ref isChecked, value); }

        public string CodeType { get => codeType; set => SetProperty(ref codeType, value); }

        public double NetAbsLever { get => netAbsLever; set => SetProperty(ref netAbsLever, value); }

        public double TotalLever { get => totalLever; set => SetProperty(ref totalLever, value); }

        public double LeverWeight { get => leverWeight; set => SetProperty(ref leverWeight, value); }

        public double TodayProfit { get => todayProfit; set => SetProperty(ref todayProfit, value); }

        public double ProfitRatio { get => profitRatio; set => SetProperty(ref profitRatio, value); }

        public double TodayProfitType { get => todayProfitType; set => SetProperty(ref todayProfitType, value); }

        public double TodayProfitAccount { get => todayProfitAccount; set => SetProperty(ref todayProfitAccount, value); }

        public double AmassProfit { get => amassProfit; set => SetProperty(ref amassProfit, value); }

        public double TotalMarketValue { get => totalMarketValue; set => SetProperty(ref totalMarketValue, value); }

        public void SetPositionSizeInfo(CodeTypePosition info)
        {
            CodeType = info.codeType;
            NetAbsLever = info.netAbsLever;
            TotalLever = info.totalLever;
            LeverWeight = info.leverWeight;
            TodayProfit = info.todayProfit;
            ProfitRatio = info.profitRatio;
            TodayProfitType = info.todayProfitType;
            TodayProfitAccount = info.todayProfitAccount;
            AmassProfit = info.amassProfit;
            TotalMarketValue = info.totalMarketValue;
        }
    }
}
