using System.Collections.Generic;
using System.Linq;
using LanroVik;
using torsafen;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 投资分析--添加数据：选中的交易账户、合约及资金设置。每个账户（或账户下每组合约）成为一个报告单元。
    /// </summary>
    public class TradeDataLoadModel : TBViewModel
    {
        public TradeDataLoadModel(NativeTradingDataReqFlag reqFlag)
        {
            SelectedRecordType = reqFlag;
            DataRangeSetting = new DataRangeSetting();
            GoodsDataSetting = new KChartGoodsDataSetting();
            SourceItems = new List<string>();
            DisAccountItems = new List<NativeTradeAccountID>();
            DtAccountItems = new Dictionary<string, NativeTradeAccountID>();
            InitCapital = 100;
            Accounts = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountIDs() ?? new List<NativeTradeAccountID>();
            CodeIDs = new List<NativeCodeID>();
        }

        /// <summary>
        /// 可选的账户（本机的交易账户，或调用方给定的账户）
        /// </summary>
        public List<NativeTradeAccountID> Accounts { get; private set; }

        /// <summary>
        /// 只取这些合约的数据，空则按账户的全部成交
        /// </summary>
        public List<NativeCodeID> CodeIDs { get; private set; }

        /// <summary>
        /// 初始资金，单位：万元
        /// </summary>
        public double InitCapital { get; set; }

        public bool IsUseAccountCapital { get; set; }

        public NativeTradingDataReqFlag SelectedRecordType { get; set; }

        public int IntFlags { get; set; }

        public BatchLayerFlag LayerFlag { get; set; }

        public KChartGoodsDataSetting GoodsDataSetting { get; set; }

        public DataRangeSetting DataRangeSetting { get; set; }

        public List<string> SourceItems { get; set; }

        public List<NativeTradeAccountID> DisAccountItems { get; set; }

        /// <summary>
        /// 选中的账户，以账户号为键
        /// </summary>
        public Dictionary<string, NativeTradeAccountID> DtAccountItems { get; private set; }

        public bool IsResultOK { get; set; }

        public bool IsSelectCsvData { get; set; }

        public bool IsDownloading { get; set; }

        public void InitLocalTradeData(List<NativeTradeAccountID> lsAccounts, List<NativeCodeID> lsCodeIDs)
        {
            Accounts = lsAccounts;
            CodeIDs = lsCodeIDs ?? new List<NativeCodeID>();
            foreach (var account in lsAccounts)
            {
                SelectAccount(account, true);
            }
        }

        public void SelectAccount(NativeTradeAccountID account, bool selected)
        {
            if (selected)
                DtAccountItems[account.tradeId] = account;
            else
                DtAccountItems.Remove(account.tradeId);
        }

        /// <summary>
        /// 多账户方式：每个选中账户一个单元
        /// </summary>
        public List<KeyValuePair<string, List<NativeTradeAccountID>>> GetAccountUnits()
        {
            return DtAccountItems.Select(c => new KeyValuePair<string, List<NativeTradeAccountID>>(c.Key, new List<NativeTradeAccountID> { c.Value })).ToList();
        }

        /// <summary>
        /// 按合约方式：给定合约按叠加方式分成的单元
        /// </summary>
        public List<KeyValuePair<string, List<GoodsKey>>> GetGoodsUnits()
        {
            return GetGoodsUnits(LayerFlag, CodeIDs.Select(c => new GoodsKey(c)).ToList());
        }

        /// <summary>
        /// 某账户的单元：每个账户取同样的合约
        /// </summary>
        public List<KeyValuePair<string, List<GoodsKey>>> GetGoodsUnits(List<KeyValuePair<string, List<GoodsKey>>> goodsUnits, string accountKey)
        {
            return goodsUnits;
        }

        /// <summary>
        /// 批量添加时每个合约一个单元，其余方式全部合约叠加为一个单元（以合约代码相连为名）。
        /// </summary>
        public static List<KeyValuePair<string, List<GoodsKey>>> GetGoodsUnits(BatchLayerFlag layerFlag, List<GoodsKey> goods)
        {
            if (layerFlag == BatchLayerFlag.BatchUnit)
            {
                return goods.Select(c => new KeyValuePair<string, List<GoodsKey>>(c.Goods, new List<GoodsKey> { c })).ToList();
            }
            if (goods.Count == 0)
            {
                return new List<KeyValuePair<string, List<GoodsKey>>>();
            }
            return new List<KeyValuePair<string, List<GoodsKey>>> { new KeyValuePair<string, List<GoodsKey>>(string.Join("+", goods.Select(c => c.Goods)), goods) };
        }
    }
}
