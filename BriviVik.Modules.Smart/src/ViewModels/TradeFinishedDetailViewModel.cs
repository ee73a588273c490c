/*
 * Shows filled trades one at a time in a detail dialog, with up and down buttons to step through
 * them, newest first. On load it sets SysGlobals.OrderFinishFlag and fills TradeEntityList from
 * the trade data centre, filtered by the chosen account or by the ganged accounts. It then selects
 * the first row and subscribes to trade changes. Cleanup clears the flag, removes the subscription
 * and writes the show-order-fill-info option back to the trade settings. Trade change events are
 * only forwarded through OnTradeDataChanged; the list is rebuilt when TradeDataChanged is called,
 * and the dialog asks to close once no trades remain.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Mvvm;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using CyvaNix.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Services;

namespace BriviVik.Modules.Smart.ViewModels
{
    public class TradeFinishedDetailViewModel : BaseGangedViewModel
    {
        #region 事件
        /// <summary>
        /// The trade change handler only forwards its arguments here; the list changes only when
        /// TradeDataChanged is called.
        /// </summary>
        public Action<TradeDataArgs> OnTradeDataChanged;
        #endregion
        #region 数据属性

        private DelegateCommand upOrderCmd;
        private DelegateCommand downOrderCmd;
        private DelegateCommand showOrderFillInfoCommand;
        public BindingList<TradeEntity> TradeEntityList { get; } = new BindingList<TradeEntity>();
        private bool upEnable;                        //向上按钮可用
        /// <summary>
        /// The initial values match a first-row selection; SetEnable replaces both once the list
        /// has rows.
        /// </summary>
        private bool downEnable = true;                       //向下按钮可用
        /// <summary>
        /// When set, only this account's trades are shown and the ganged account list is ignored.
        /// </summary>
        public TradeAccountInfo ChoseTradeAccountInfo;      //帐户对象
        private bool isShowOrderFillInfo;//警报信息
        private TradeEntity selectTradeEntity;

        private string header;

        private string tradeNo;
        #endregion
        #region 命令属性

        public DelegateCommand UpOrderCmd => upOrderCmd ?? (upOrderCmd = new DelegateCommand(UpOrderCmdExecute));

        public DelegateCommand DownOrderCmd => downOrderCmd ?? (downOrderCmd = new DelegateCommand(DownOrderCmdExecute));

        public DelegateCommand ShowOrderFillInfoCommand => showOrderFillInfoCommand ?? (showOrderFillInfoCommand =
                                                               new DelegateCommand(ShowOrderFillInfoCommandExecute));

        #endregion
        #region 重写属性

        public bool UpEnable
        {
            get { return upEnable; }
            set
            {
                upEnable = value;
                RaisePropertyChanged();
            }
        }
        public bool DownEnable
        {
            get { return downEnable; }
            set { downEnable = value; RaisePropertyChanged(); }
        }
        public bool IsShowOrderFillInfo
        {
            get { return isShowOrderFillInfo; }
            set { isShowOrderFillInfo = value; RaisePropertyChanged(); }
        }

        public TradeEntity SelectTradeEntity
        {
            get
            {
                // A missing selection falls back to the first row, or to a blank trade when there
                // are no rows, so the getter never returns null. This fallback raises no change
                // notification and leaves Header and TradeNo untouched.
                if (selectTradeEntity == null)
                {
                    selectTradeEntity = TradeEntityList.FirstOrDefault();
                }
                return selectTradeEntity ?? (selectTradeEntity = new TradeEntity(new torsafen.FutureBiz.Trade(), DataManager.Instance.NativeCodeProperty));
            }
            set
            {
                selectTradeEntity = value;
                RaisePropertyChanged();
                // For a trade with TradeId 12 the header becomes "[12]", then the direction text,
                // then the fill suffix.
                if (selectTradeEntity == null) return;
                var direct = CommonHelper.GetDirectText(selectTradeEntity.Direct);
                Header = $"[{selectTradeEntity.TradeId}]{direct}成交";
                TradeNo = selectTradeEntity.TradeNo;
            }
        }

        /// <summary>
        /// These read through the SelectTradeEntity getter, so they work even before any trade is
        /// selected.
        /// </summary>
        public string CoventDirect => CommonHelper.GetDirectText(SelectTradeEntity.Direct);

        public string CoventPsType => CommonHelper.GetPositionTypeText(SelectTradeEntity.PsType);

        public string CoventCodeID => ConvertValue(SelectTradeEntity.CodeID);

        public string Header
        {
            get { return header; }
            set
            {
                header = value; RaisePropertyChanged();
            }
        }

        public string TradeNo
        {
            get { return tradeNo; }
            set
            {
                tradeNo = value; RaisePropertyChanged();
            }
        }

        #endregion

        #region 构造函数/Ctor

        public TradeFinishedDetailViewModel(IUserControl view) : base(view)
        {
        }

        #endregion

        #region 重写方法/OverrideMethod

        public override void Cleanup()
        {
            base.Cleanup();
            // Clearing the flag undoes what InitOnLoad set. The command call then saves the
            // current IsShowOrderFillInfo value into the trade settings.
            SysGlobals.OrderFinishFlag = false;
            ShowOrderFillInfoCommandExecute();
            DataManager.Instance.DataCenter.TradeData.TradeDataChanged -= TradeData_TradeDataChanged;
        }

        public override void InitOnLoad()
        {
            void InitData()
            {
                SysGlobals.OrderFinishFlag = true;
                FilterData();
                SetSelectTradeEntity();
                IsShowOrderFillInfo = SysGlobals.GlSysSettings.SysTradeSettings.IsShowOrderFillInfo;
            }
            base.InitOnLoad();
            // RefreshIsShowOrderInfo ignores every setting id on this channel except
            // IsShowOrderInfo.
            Messenger.Default.Register(this, MessageIDs.RefreshSysSettings, (Action<string>)RefreshIsShowOrderInfo);
            DataManager.Instance.DataCenter.TradeData.TradeDataChanged += TradeData_TradeDataChanged;
            InitData();
        }

        protected override int GetPageCode() => SysGlobals.CurrentPageCode;

        #endregion

        #region 自定义方法/Method

        //刷新显示订单状态的信息
        private void RefreshIsShowOrderInfo(string fieldCode)
        {
            if (!fieldCode.Equals(MessageIDs.SettingIds.IsShowOrderInfo)) return;
            IsShowOrderFillInfo = SysGlobals.GlSysSettings.SysTradeSettings.IsShowOrderFillInfo;
        }
        
        private void SetSelectTradeEntity()
        {
            SelectTradeEntity = TradeEntityList.FirstOrDefault();
            SetEnable(SelectTradeEntity);
        }


        /// <summary>
        /// Stock contracts get the share unit label; all other contracts get the lot label.
        /// </summary>
        private string ConvertValue(NativeCodeID codeID) => codeID.IsStockContract() ? "股" : "手";
        
        private List<TradeAccountEntity> GetGangedTradeAccounts()
        {
            List<TradeAccountEntity> tradeAccounts = GetGangedMsg()?.TradeAccounts;
            // Falls back to every trade account only when the ganged message gives an empty list.
            // If the message or its list is null, null is returned and FilterHandler applies no
            // account filter.
            if (tradeAccounts?.Count == 0)
                tradeAccounts = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList();
            return tradeAccounts;
        }
      
        /// <summary>
        /// 过滤数据
        /// </summary>
        private void FilterData()
        {
            var tradeAccounts = GetGangedTradeAccounts();
            var teList = DataManager.Instance.DataCenter.TradeData.GetTradeEntityList();
            for (int i = 0; i < teList.Count; i++)
            {
                // Removing at i shifts the next item into slot i, so i is decremented to examine
                // it.
                if (!FilterHandler(teList[i],tradeAccounts))
                {
                    teList.RemoveAt(i);
                    i--;
                }
            }
            // Newest trades come first, so the first row selected afterwards is the latest fill.
            var list = teList.OrderByDescending(item => item.TradeTime).ToList();
            using (TradeEntityList.BatchUpdate())
            {
                list.ForEach(x => { TradeEntityList.Add(x); });
            }
        }

        private bool FilterHandler(TradeEntity teEntity, List<TradeAccountEntity> tradeAccounts)
        {
            // A chosen account decides alone: a mismatch rejects and a match accepts. With no
            // chosen account, the trade must belong to one of the ganged accounts. With neither,
            // every trade passes.
            var result = true;
            var nullable = FilterByChoseTradeAccountInfo(teEntity);
            if (nullable == false)
                return false;
            if (nullable == null)
            {
                if (tradeAccounts != null)
                {
                    result = tradeAccounts.Any(o => o.TradeAccountIDEquals(teEntity.TradeAccount));
                }
            }
            return result;
        }
        /// <summary>
        /// 过滤左联中的账户
        /// </summary>
        /// <param name="tradeEntity"></param>
        /// <returns></returns>
        private bool? FilterByChoseTradeAccountInfo(TradeEntity tradeEntity)
        {
            if (ChoseTradeAccountInfo == null)
            {
                return null;
            }
            if (!ChoseTradeAccountInfo.TradeAccountEntity.TradeAccountIDEquals(tradeEntity.TradeAccount))
            {
                return false;
            }
            return true;
        }

        //成交数据更新
        private void TradeData_TradeDataChanged(object sender, TradeDataArgs e)
        {
            //刷新数据
            OnTradeDataChanged?.Invoke(e);
        }

        public void TradeDataChanged(TradeDataArgs e)
        {
            //刷新数据
            RefreshTradeData(e.ChangedTEList, e.Action == DataCollectionChangedAction.Remove);
            // When the last trade is removed or filtered out, the dialog closes itself with a true
            // result.
            if (!TradeEntityList.Any()) 
                OnClosingRequest(new DialogEventArgs(true)); //如果成交单都没有则关闭本界面.
        }

        /// <summary>
        /// 刷新成交数据
        /// </summary>
        /// <param name="teList"></param>
        /// <param name="isRemove"></param>
        private void RefreshTradeData(List<TradeEntity> teList, bool isRemove)
        {
            var isRefsh = false;//用于新增数据通知
            var isRefshOne = false;//用于明细刷新数据的通知

            var tradeAccounts = GetGangedTradeAccounts();
            // All the work is done on a snapshot copy, so TradeEntityList is changed only inside
            // the batch update below.
            var list = TradeEntityList.ToList();

            foreach (var te in teList)
            {
                // Recomputed for each changed trade; a trade that no longer passes the filter is
                // removed just like a deleted one.
                isRefsh = FilterHandler(te, tradeAccounts);//如果过滤器符合，则显示 或者清除数据
                isRefshOne = false;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].Equals(te))
                    {
                        // A matching row is dropped on a remove action or a failed filter.
                        // Otherwise its trade data is replaced in place and its symbol name is
                        // looked up again.
                        if (isRemove || !isRefsh)
                        {
                            list.Remove(list[i]);
                        }
                        else
                        {
                            list[i].SetTrade(te.GetTrade());
                            list[i].CodeSymbolName = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeIDSymbolName(list[i].CodeID);
                        }
                        isRefshOne = true;
                        break;
                    }
                }
                // A trade that passes the filter but was not in the list is new. It goes to the
                // head, though the TradeTime sort that follows decides its final position.
                if (isRefshOne == false && isRefsh)//如果明细刷新数据的通知标识与过滤器为false,则证明该数据可以添加
                {
                    list.Insert(0, te);
                }
            }
            //过滤本地数据
            list = list.OrderByDescending(item => item.TradeTime).ToList();
            using (TradeEntityList.BatchUpdate())
            {
                // Replaces every row of TradeEntityList with the updated snapshot.
                TradeEntityList.Clear();
                list.ForEach(x => { TradeEntityList.Add(x); });
            }
            // Every refresh moves the selection back to the newest row and recomputes the
            // navigation buttons.
            SetSelectTradeEntity();
        }

        /// <summary>
        /// 根据当前选择的成交单设置向上按钮和向下按钮的状态
        /// </summary>
        /// <param name="tradeEntity">当前选择的成交单</param>
        void SetEnable(TradeEntity tradeEntity)
        {
            // With three rows, the first gives Up off and Down on, the middle both on, and the
            // last Up on and Down off. A single row disables both, and an empty list or a null
            // selection leaves the flags unchanged.
            if (TradeEntityList.Count <= 0) return;
            if (tradeEntity == null) return;
            if (TradeEntityList.Count == 1)
            {
                UpEnable = false;
                DownEnable = false;
                return;
            }
            //第一条
            if (TradeEntityList[0].Equals(tradeEntity))
            {
                UpEnable = false;
                DownEnable = true;
                return;
            }
            //最后一条
            if (TradeEntityList[TradeEntityList.Count - 1].Equals(tradeEntity))
            {
                UpEnable = true;
                DownEnable = false;
                return;
            }
            UpEnable = true;
            DownEnable = true;
        }

        //显示成交汇报警报前委托信息
        void ShowOrderFillInfoCommandExecute()
        {
            // Writes the current IsShowOrderFillInfo value into the global trade settings and
            // saves them.
            SysGlobals.GlSysSettings.SysTradeSettings.IsShowOrderFillInfo = isShowOrderFillInfo;
            SysGlobals.SaveSysTradeSettings();
        }
        #endregion
        #region 命令方法/CommandMethod

        void UpOrderCmdExecute()
        {
            NavigateRecorder(false);
        }

        void DownOrderCmdExecute()
        {
            NavigateRecorder(true);
        }

        /// <summary>
        /// 浏览委托记录
        /// </summary>
        void NavigateRecorder(bool? isDown)
        {
            // Down means a higher index, which is an older trade since rows are sorted newest
            // first. From index 2 of three rows, down gives 3, which is past the end, so nothing
            // changes; a selection not in the list also does nothing.
            if (TradeEntityList.Count <= 0 || !isDown.HasValue) return;
            int index = TradeEntityList.IndexOf(SelectTradeEntity);
            if (index < 0) return;

            if (isDown.Value) index++; else index--;
            if ((isDown.Value && index > TradeEntityList.Count - 1) || (!isDown.Value && index < 0)) return;

            SelectTradeEntity = TradeEntityList[index];
            SetEnable(SelectTradeEntity);
        }

        #endregion
    }
}
