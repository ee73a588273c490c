/*
 * Base view model for trade lists that keeps a bindable row list and a dictionary from trade
 * record to row entity in step. Subclasses supply event wiring, initial loading and filtering;
 * InitOnLoad runs the first two once, and linked account-selection messages re-run filtering only
 * after that. RefreshTradeData applies change batches: rows are updated in place, appended, or
 * flagged IsNeedDelete and swept from the list. A row passes the filter when it matches
 * ChoseTradeAccount if that is set, otherwise any account in the supplied list.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Common;
using BriviVik.Modules.Services;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    public class TradeListViewModel : BaseGangedViewModel
    {
        /// <summary>成交数据源</summary>
        public BindingList<TradeEntity> TradeEntityList
        {
            get
            {
                return tradeEntityList;
            }
            set
            {
                tradeEntityList = value;
                RaisePropertyChanged("TradeEntityList");
            }
        }

        /// <summary>
        /// Maps each shown trade record to its row entity; RefreshTradeData uses it to tell updates
        /// from additions and to find stored rows to flag for removal.
        /// </summary>
        protected ConcurrentDictionary<Trade, TradeEntity> tradeEntityDic = new ConcurrentDictionary<Trade, TradeEntity>();
        private BindingList<TradeEntity> tradeEntityList = new BindingList<TradeEntity>();

        private bool inited;
        private ITradeList view;

        public TBTradeCompement TradeCompement { get; set; } = TBTradeCompement.Trade;

        public TBTradeRegion TradeRegion { get; set; }

        public NativeTradeAccountID ChoseTradeAccount;

        private EDisplayType displayType;

        public EDisplayType DisplayType
        {
            get
            {
                return displayType;
            }
            set
            {
                displayType = value;
                RaisePropertyChanged("DisplayType");
                // The chosen display type is written back to the global trade settings only when
                // it differs, so assigning the saved value causes no write.
                if (displayType != SysGlobals.GlSysSettings.SysTradeSettings.DataListDisplayType)
                {
                    SysGlobals.GlSysSettings.SysTradeSettings.DataListDisplayType = displayType;
                }
            }
        }

        private DelegateCommand<TradeEntity> selectTradeCmd;

        public DelegateCommand<TradeEntity> SelectTradeCmd => selectTradeCmd ?? (selectTradeCmd = new DelegateCommand<TradeEntity>(SelectTradeCmdExecute));

        private DelegateCommand<object> restoreDefaultLayoutCmd;

        public DelegateCommand<object> RestoreDefaultLayoutCmd => restoreDefaultLayoutCmd ?? (restoreDefaultLayoutCmd = new DelegateCommand<object>(RestoreDefaultLayoutCmdExecute));

        private bool m_bHistory;

        public bool IsHistory => m_bHistory;

        public TradeListViewModel(ITradeList view, bool bHistory)
            : base(view)
        {
            m_bHistory = bHistory;
            this.view = view;
            this.DisplayType = this.GetDefaultDisplayType();
        }

        protected virtual void InitEvent()
        {

        }

        protected virtual void LoadTradeData()
        {

        }

        protected virtual void FilterData(List<TradeAccountEntity> tradeAccounts)
        {

        }

        public virtual void SetData(List<TradeEntity> lsDatas)
        {

        }

        public override void InitOnLoad()
        {
            // This guard makes loading one-shot, so a repeated load neither re-subscribes handlers
            // nor reloads data.
            if (inited)
                return;
            InitEvent();
            LoadTradeData();

            inited = true;
        }

        public override void Cleanup()
        {
            base.Cleanup();

            tradeEntityDic.Clear();
        }

        public TradeEntity GetTradeEntity(int dataSourceRowIndex)
        {
            // Out-of-range indices, such as -1 or Count, give null instead of throwing.
            if (dataSourceRowIndex >= tradeEntityList.Count || dataSourceRowIndex < 0)
            {
                return null;
            }
            return tradeEntityList[dataSourceRowIndex];
        }

        protected void BindDataSource(List<TradeEntity> tradeEntities)
        {
            // The rows replace the ones shown.
            using (TradeEntityList.BatchUpdate(true))
            {
                tradeEntities.ForEach(it => TradeEntityList.Add(it));
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshTradeData(List<TradeEntity> teList, bool isRemove)
        {
            if (IsCleaned)
                return;

            TradeEntity old = null;
            bool isReady = false;
            bool needRemove = false;
            int i;

            GangedMsg gangedMsg = GetGangedMsg();

            Trade tra;
            if (isRemove)
            {
                #region 批量删除

                // Both the incoming entity and the stored one for the same trade are flagged,
                // since the row in the list is the stored instance, which may differ from the
                // incoming one; the sweep below removes whichever is present.
                foreach (var te in teList)
                {
                    te.IsNeedDelete = true;
                    tra = te.GetTrade();
                    tradeEntityDic.TryRemove(tra, out old);
                    if (old != null)
                        old.IsNeedDelete = true;
                }

                #endregion
            }
            else
            {
                foreach (var te in teList)
                {
                    te.IsNeedDelete = false;
                    tra = te.GetTrade();
                    isReady = FilterHandler(te, gangedMsg.TradeAccounts);
                    // A trade that no longer passes the filter is dropped from the dictionary and
                    // its stored row flagged; a trade never shown is simply skipped.
                    if (!isReady)
                    {
                        tradeEntityDic.TryRemove(tra, out old);
                        if (old != null)
                        {
                            old.IsNeedDelete = true;
                            needRemove = true;
                        }
                        continue;
                    }

                    if (isReady)
                    {
                        // Known trades are updated in place on the stored row, so the list keeps
                        // its position; only new trades are appended.
                        if (tradeEntityDic.ContainsKey(tra))
                        {
                            tradeEntityDic[tra].SetTrade(te.GetTrade());
                        }
                        else
                        {
                            TradeEntityList.Add(te);
                            tradeEntityDic.AddOrUpdate(tra, te, (key, oldValue) => te);
                        }
                    }

                }
            }

            if (isRemove || needRemove)
            {
                // Walking backwards keeps RemoveAt from shifting rows not yet checked; with
                // flagged rows at 1 and 2 of 3, removing 2 and then 1 leaves row 0.
                for (i = TradeEntityList.Count - 1; i >= 0; i--)
                {
                    if (TradeEntityList[i].IsNeedDelete)
                    {
                        TradeEntityList.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// With no chosen account and tradeAccounts null the trade passes; with an empty list it
        /// fails, as Any finds no match.
        /// </summary>
        protected bool FilterHandler(TradeEntity teEntity, List<TradeAccountEntity> tradeAccounts)
        {
            bool ret = true;

            bool? filterResult = FilterByChoseTradeAccountInfo(teEntity);

            if (filterResult == false)
            {
                return false;
            }

            if (filterResult == null && tradeAccounts != null)
            {
                // 全部账号或账号组
                ret = tradeAccounts.Any(o => o.TradeAccountIDEquals(teEntity.TradeAccount));
                return ret;
            }

            return ret;
        }

        // 账号筛选
        private bool? FilterByChoseTradeAccountInfo(TradeEntity tradeEntity)
        {
            // Null means no single account is chosen, which tells FilterHandler to fall back to
            // the account list.
            if (ChoseTradeAccount == null)
            {
                return null;
            }
            if (!ChoseTradeAccount.Equals(tradeEntity.TradeAccount))
            {
                return false;
            }
            return true;
        }

        protected override void DataGridExportCSVFileCmdExecute(object dataGridObj)
        {
            this.view?.ExportToCsvFile();
        }

        private void SelectTradeCmdExecute(TradeEntity tradeEntity)
        {
            if (tradeEntity == null)
            {
                return;
            }
            // Selecting a row sends its code id on through SendCodeId; a null row does nothing.
            SendCodeId(tradeEntity.CodeID);
        }

        private void RestoreDefaultLayoutCmdExecute(object obj)
        {
            this.view?.RestoreDefaultLayout();
        }

        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            // Messages arriving before InitOnLoad are ignored, and only account-selection messages
            // trigger refiltering.
            if (!this.inited)
            {
                return;
            }
            GangedType gangedType = gangedMsg.GangedType;
            if (gangedType != GangedType.TradeAccount)
            {
                return;
            }
            FilterData(gangedMsg.TradeAccounts);
        }
    }
}
