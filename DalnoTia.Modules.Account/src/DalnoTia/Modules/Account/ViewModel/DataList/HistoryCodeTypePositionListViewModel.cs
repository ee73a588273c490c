/*
 * Builds the history per-code-type position list from capital, trade and position lists supplied
 * through SetData, not from live data. The three list references are swapped together under one
 * lock. ReadCodeTypePositionList copies them under that same lock, so it works on one consistent
 * set. When no account is explicitly chosen, the selected accounts come from the linked message,
 * or else from the distinct accounts found in the stored positions.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using torsafen;
using System.Linq;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    /// <summary>
    /// 历史代码类别持仓列表ViewModel
    /// </summary>
    public class HistoryCodeTypePositionListViewModel : CodeTypePositionListViewModel
    {
        /// <summary>
        /// Guards the three list fields below so they are always read and written as a set.
        /// </summary>
        private object m_dataLock = new object();
        private List<CapitalEntity> m_lsCapitals = new List<CapitalEntity>();
        private List<TradeEntity> m_lsTrades = new List<TradeEntity>();
        private List<PositionSizeEntity> m_lsDatas = new List<PositionSizeEntity>();

        /// <summary>
        /// 实例化历史代码类别持仓列表ViewModel
        /// </summary>
        /// <param name="view"></param>
        public HistoryCodeTypePositionListViewModel(IDataList view) : base(view) {
            TradeRegion = ZenleTec.Modules.Entities.TradeUnit.TBTradeRegion.History;
        }

        /// <summary>
        /// 设置历史数据
        /// </summary>
        /// <param name="lsCapitals"></param>
        /// <param name="lsTrades"></param>
        /// <param name="lsDatas"></param>
        public override void SetData(List<CapitalEntity> lsCapitals, List<TradeEntity> lsTrades, List<PositionSizeEntity> lsDatas)
        {
            // Only the references are replaced here; no recalculation is triggered.
            lock (this.m_dataLock)
            {
                this.m_lsCapitals = lsCapitals;
                this.m_lsTrades = lsTrades;
                this.m_lsDatas = lsDatas;
            }
        }

        /// <summary> 
        /// 获取选中交易账号列表
        /// <param name="tradeAccList"> 交易账号列表</param>
        protected override void GetSelectedTradeAccounts(ref List<NativeTradeAccountID> tradeAccList)
        {
            // An explicitly chosen account overrides any linked selection.
            if(this.ChoseTradeAccount==null)
            {
                List<TradeAccountEntity> gangedDatas = this.GetGangedMsg().TradeAccounts;
                if (gangedDatas == null)
                {
                    List<NativeTradeAccountID> lsTradeAccounts = new List<NativeTradeAccountID>();
                    foreach (PositionSizeEntity entity in this.m_lsDatas)
                    {
                        lsTradeAccounts.Add(entity.GetTradeAccountID());
                    }
                    // Builds one account entity per distinct account id, so several positions of
                    // one account give one entry.
                    gangedDatas = lsTradeAccounts.Distinct().Select(c => { return new TradeAccountEntity(c); }).ToList();
                }
                GetSelectedTradeAccounts(gangedDatas, ref tradeAccList);
            }
            else
            {
                tradeAccList = new List<NativeTradeAccountID> { this.ChoseTradeAccount };
            }
           
        }
        protected override List<CodeTypePosition> ReadCodeTypePositionList(List<NativeTradeAccountID> tradeAccIdList)
        {
            List<CodeTypePosition> codeTypePositions = new List<CodeTypePosition>();

            List<CapitalEntity> lsCapitals = null;
            List<TradeEntity> lsTrades = null;
            List<PositionSizeEntity> lsDatas = null;
            // Takes a snapshot under the lock, then calculates outside it, so a concurrent SetData
            // cannot mix old and new lists.
            lock (this.m_dataLock)
            {
                lsCapitals = this.m_lsCapitals;
                lsTrades = this.m_lsTrades;
                lsDatas = this.m_lsDatas;
            }

            if(lsDatas.Count>0)
            {
                List<PositionSizeEntity> lsPositions = new List<PositionSizeEntity>();
                Dictionary<long, double> codeMultipliers = new Dictionary<long, double>();


                foreach (PositionSizeEntity entity in lsDatas)
                {
                    // Only positions passing the covered, historical-covered and not-filled
                    // display filters are used.
                    if (PositionSizeData.IsEnablePosData(entity, IsShowCoveredPosition, IsShowCoveredHisPosition, IsShowNotFill))
                    {
                        lsPositions.Add(entity);
                        // The contract lookup runs once per code id. The multiplier is the
                        // contract unit times the big point value: unit 10 and big point value 1
                        // give 10, and a contract that is not found gives 0.
                        if (!codeMultipliers.ContainsKey(entity.CodeID.id))
                        {
                            ContractPropertyEntity contract = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(entity.CodeID.id, true, false);
                            codeMultipliers[entity.CodeID.id] = contract != null ? contract.NContractUnit * contract.FBigPointValue : 0;
                        }
                    }
                }

                // All capitals and trades are passed, but only the filtered positions are.
                codeTypePositions = CalcCodeTypePosition.GetCodeTypePositions(lsCapitals, lsPositions, lsTrades, codeMultipliers);
            }
            return codeTypePositions;
        }
    }
}
