/*
 * Holds one account's benchmark equity as a bindable row, plus a flat export shape. Assigning
 * TradeAccount also refreshes the read-only TradeId copy and raises notifications for both, so
 * bound views see the account name change together with the account. AccBenchmarkInterestExport
 * carries only the id and the value, under export column names.
 */
using System;
using BriviVik.Modules.Entities;
using System.Xml.Serialization;
using torsafen;
using CyvaNix.Common;
using BriviVik.Entities.Enums;
using ZenleTec.Modules.Entities.Tactic;

namespace BriviVik.Modules.Model.Settings
{
    [Serializable]
    public class AccBenchmarkInterest : ObservableEntity
    {
        private NativeTradeAccountID tradeAccount;

        /// <summary>
        /// 账户
        /// </summary>
        public NativeTradeAccountID TradeAccount
        {
            get { return tradeAccount; }
            set
            {
                tradeAccount = value;
                RaisePropertyChanged("TradeAccount");

                // TradeId is a snapshot taken here rather than read through the account. A null
                // account gives an empty string, and a later change to the account's tradeId field
                // does not show up until TradeAccount is assigned again.
                tradeId = tradeAccount == null ? string.Empty : tradeAccount.tradeId;
                RaisePropertyChanged("TradeId");
            }
        }

        private string tradeId;
        /// <summary>
        /// 账户名
        /// </summary>
        public string TradeId
        {
            get { return tradeId; }
        }

        private double benchmarkInterest;
        /// <summary>
        /// 基准权益
        /// </summary>
        public double BenchmarkInterest
        {
            get { return benchmarkInterest; }
            set
            {
                benchmarkInterest = value;
                RaisePropertyChanged("BenchmarkInterest");
            }
        }
    }

    /// <summary>
    /// 账户基准权益导出实体
    /// </summary>
    public class AccBenchmarkInterestExport
    {
        /// <summary>
        /// 账户
        /// </summary>
        [ExportName("账户")]
        public string TradeId { get; set; }

        /// <summary>
        /// 基准权益（万元）
        /// </summary>
        [ExportName("基准权益（万元）")]
        public double BenchmarkInterest { get; set; }
    }
}
