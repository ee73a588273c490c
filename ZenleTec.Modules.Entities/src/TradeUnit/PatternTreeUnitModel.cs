/*
 * Tree view-model node for one pattern unit: it holds the unit's child goods nodes and exposes run
 * status from the attached DataObject. Children live both in the observable Goods collection, for
 * binding, and in a dictionary keyed by GoodsID, for lookups. The add, remove and clear methods
 * change both under objLock, so the two stay in step. The constructor registers UpdateStatus as
 * the unit's UpdateStatusAction, so status reports arrive through UpdateStatus and then the
 * AutoTradeStatus setter. That setter stores the status on DataObject, recomputes StatusEx and
 * moves RunStatu. Status members fall back to fixed values when DataObject is null.
 */
using ZenleTec.Services;
using ZenleTec.Services.Model.TradeAccount;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using torsafen;
using CyvaNix.Common;
using System.Linq;
using System.Text;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public class PatternTreeUnitModel : PatternBaseModel
    {
        /// <summary>
        /// Guards Goods and tradeGoodsDictionary together. The child loops in RefreshStatusEx,
        /// ClearTradeStrategyDatas and the other methods take it too, so their iteration never
        /// overlaps an add or remove made through these methods.
        /// </summary>
        object objLock = new object();

        private ObservableCollection<PatternTreeGoodsModel> goodsEx = new ObservableCollection<PatternTreeGoodsModel>();
        public ObservableCollection<PatternTreeGoodsModel> GoodsEx
        {
            get
            {
                return goodsEx;
            }
            set
            {
                goodsEx = value;
            }
        }

        /// <summary>
        /// Indexes the children in Goods by GoodsID. Because both hold the same nodes, each GoodsID
        /// appears at most once among the children.
        /// </summary>
        ConcurrentDictionary<int, PatternTreeGoodsModel> tradeGoodsDictionary =
            new ConcurrentDictionary<int, PatternTreeGoodsModel>();
       
        public PatternTreeUnitModel(PatternUnitModel PatternUnit)
            : base(PatternUnit)
        {
            this.Goods = new ObservableCollection<PatternTreeGoodsModel>();
            this.IgnoreOption = string.Empty;
            this.DBaseAccountTotalLong = 0.0;
            this.DBaseAccountTotalShort = 0.0;
            this.StatusProcess = string.Empty;
            this.PatternUnitPostionStatus = EPatternUnitGoodsPostionStatus.None;
            // Replaces any handler set earlier, so only the most recently built node for this unit
            // receives status updates.
            PatternUnit.UpdateStatusAction = this.UpdateStatus;
        }

        public int ID { get; set; }

        public int Seq
        {
            get
            {
                return GetProperty(() => Seq);
            }
            set
            {
                SetProperty(() => Seq, value);
            }
        }

        public string GroupName
        {
            get
            {
                return GetProperty(() => GroupName);
            }
            set
            {
                SetProperty(() => GroupName, value);
            }
        }

        public string UnitName
        {
            get
            {
                return GetProperty(() => UnitName);
            }
            set
            {
                SetProperty(() => UnitName, value);
            }
        }

        /// <summary>
        /// Example: GroupName "G" and UnitName "U" give "G_U"; only UnitName "U" gives "U"; neither
        /// gives an empty string. A set GroupName with an empty UnitName gives "G_".
        /// </summary>
        public string FileName
        {
            get
            {
                if (!string.IsNullOrEmpty(GroupName))
                {
                    return $"{GroupName}_{UnitName}";
                }
                else if (!string.IsNullOrEmpty(UnitName))
                {
                    return UnitName;
                }
                return "";
            }
        }

        public string Remark
        {
            get
            {
                return GetProperty(() => Remark);
            }
            set
            {
                SetProperty(() => Remark, value);
            }
        }

        /// <summary>
        /// Counts DataObject.Goods, not this node's Goods collection, and gives 0 when no
        /// DataObject is attached.
        /// </summary>
        public void RefreshGoodsCount()
        {
            this.GoodsCount = this.DataObject == null ? 0 : DataObject.Goods.Count;
        }

        public string StatusProcess
        {
            get
            {
                return GetProperty(() => StatusProcess);
            }
            set
            {
                SetProperty(() => StatusProcess, value);

                // In the init, trade-confirm and basic-data-loading states StatusEx mirrors
                // StatusProcess, so StatusEx is refreshed on every change.
                this.RefreshStatusEx();
            }
        }

        /// <summary>
        /// The status is always applied. The note is kept unless the status is
        /// LS_FLAG_NOT_AUTO_TRADE with an empty note, so falling back to not-auto-trade without a
        /// note leaves the previous note showing.
        /// </summary>
        public void UpdateStatus(NativeLoadStatus statu, string note)
        {
            AutoTradeStatus = statu;
            if (statu != NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE || !string.IsNullOrEmpty(note))
            {
                AutoTradeStatusNote = note;
            }
        }

        public NativeLoadStatus AutoTradeStatus
        {
            get
            {
                return this.DataObject != null ? DataObject.NativeLoadStatus : NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE;
            }
            set
            {
                // Stores the status only when a DataObject is attached.
                if (this.DataObject != null)
                    DataObject.NativeLoadStatus = value;
                // Runs after the store because RefreshStatusEx switches on the getter, which reads
                // the new value back from DataObject.
                RefreshStatusEx();

                if (this.DataObject != null)
                {
                    // While waiting, FINISH and ERROR end the run as Complete or Error. Any other
                    // status moves RunStatu to Wait unless it is already Complete, so a finished
                    // run is not reopened.
                    if (IsStatuWait)
                    {
                        if (value == NativeLoadStatus.LS_FLAG_FINISH)
                        {
                            this.RunStatu = EPatternRunStatu.Complete;
                        }
                        else if (value == NativeLoadStatus.LS_FLAG_ERROR)
                        {
                            this.RunStatu = EPatternRunStatu.Error;
                        }
                        else if (this.RunStatu != EPatternRunStatu.Complete)
                        {
                            this.RunStatu = this.RunStatu == EPatternRunStatu.Running ? EPatternRunStatu.Wait : EPatternRunStatu.Wait;
                        }
                    }
                    else
                    {
                        // Outside the wait state the run becomes Running. StartTime is stamped
                        // only on that change, so repeated statuses while running keep the first
                        // start time.
                        if (this.RunStatu != EPatternRunStatu.Running)
                        {
                            this.RunStatu = EPatternRunStatu.Running;
                            this.StartTime = DateTime.Now;
                        }
                    }
                }

                RaisePropertyChanged("AutoTradeStatus");
                // RunStatuDesc is derived from StatusEx and the status, so its notification is
                // raised here too.
                RaisePropertyChanged("RunStatuDesc");
            }
        }

        public string AutoTradeStatusNote
        {
            get
            {
                return this.DataObject?.AutoTradeStatusNote;
            }
            set
            {
                // Without a DataObject the note is dropped and no change is raised.
                if (this.DataObject != null)
                {
                    this.DataObject.AutoTradeStatusNote = value;
                    RaisePropertyChanged("AutoTradeStatusNote");
                }
            }
        }

        public string RunStatuDesc
        {
            get
            {
                // Example: for LS_FLAG_NO_ACCOUNT, RefreshStatusEx sets StatusEx to a single
                // space. That is not empty, so the load-status description is shown instead of the
                // RunStatu description.
                if (string.IsNullOrEmpty(this.StatusEx))
                {
                    return NormalCommon.GetDesciption(this.RunStatu);
                }
                else
                {
                    return string.Format("{0} {1}", CNativeEnumConvert.ConvertToDescription(this.AutoTradeStatus), this.StatusEx);
                }
            }
        }

        public bool RunStatuCanStart
        {
            get
            {
                return this.DataObject != null && this.DataObject.RunStatuCanStart;
            }
        }

        public bool RunStatuRunning
        {
            get
            {
                return this.DataObject != null && this.DataObject.RunStatuRunning;
            }
        }

        public bool RunStatuComplete
        {
            get
            {
                return this.DataObject != null && this.DataObject.RunStatuComplete;
            }
        }

        public EPatternRunStatu RunStatu
        {
            get
            {
                // Reads Wait when no DataObject is attached, and the setter then does nothing.
                // This property raises no change notification in either case.
                return this.DataObject != null ? DataObject.RunStatu : EPatternRunStatu.Wait;
            }
            set
            {
                if (this.DataObject != null)
                    this.DataObject.RunStatu = value;
            }
        }

        public bool AutoStarting
        {
            get
            {
                return this.DataObject != null && this.DataObject.IsStatuAuto;
            }
        }

        public bool IsStatuLoaded
        {
            get
            {
                return this.DataObject != null && this.DataObject.IsStatuLoaded;
            }
        }

        public bool IsStatuWait
        {
            get
            {
                // Unlike the other status flags, this one is true when no DataObject is attached.
                return this.DataObject == null || this.DataObject.IsStatuWait;
            }
        }

        public EPatternUnitGoodsPostionStatus PatternUnitPostionStatus
        {
            get
            {
                return GetProperty(() => PatternUnitPostionStatus);
            }
            set
            {
                SetProperty(() => PatternUnitPostionStatus, value);
            }
        }

        public void RefreshAutoTradeStatusWithAccounts(List<InvestorAccountID> allLogined = null)
        {

        }

        /// <summary>
        /// Recomputes StatusEx from the current AutoTradeStatus. It is called from the
        /// AutoTradeStatus and StatusProcess setters.
        /// </summary>
        public override void RefreshStatusEx()
        {
            switch (AutoTradeStatus)
            {
                case NativeLoadStatus.LS_FLAG_NO_ACCOUNT:
                    this.StatusEx = " ";
                    break;
                case NativeLoadStatus.LS_FLAG_ONINIT:
                case NativeLoadStatus.LS_FLAG_TRADE_CONFIRM:
                case NativeLoadStatus.LS_FLAG_BASIC_DATA_LOADING:
                    this.StatusEx = this.StatusProcess;
                    break;
                case NativeLoadStatus.LS_FLAG_LOCK_RUN:
                case NativeLoadStatus.LS_FLAG_TO_RUN:
                case NativeLoadStatus.LS_FLAG_GOODS_LOADING:
                    this.StatusEx = string.Empty;
                    break;
                case NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE:
                case NativeLoadStatus.LS_FLAG_AUTO_TRADE:
                    this.StatusEx = string.Empty;

                    // In the not-auto-trade and auto-trade states, progress text is cleared on
                    // this node and, under objLock, on every child.
                    this.Progress = string.Empty;

                    lock (objLock)
                    {
                        foreach (var goods in this.Goods)
                        {
                            goods.Progress = string.Empty;
                        }
                    }

                    break;
                default:
                    this.StatusEx = string.Empty;
                    break;
            }
        }

        public bool EnableAlgorithm
        {
            get
            {
                return GetProperty(() => EnableAlgorithm);
            }
            set
            {
                SetProperty(() => EnableAlgorithm, value);
            }
        }

        public string Status
        {
            get
            {
                return GetProperty(() => Status);
            }
            set
            {
                SetProperty(() => Status, value);
            }
        }

        public string IgnoreOption
        {
            get
            {
                return GetProperty(() => IgnoreOption);
            }
            set
            {
                SetProperty(() => IgnoreOption, value);
            }
        }

        public string PatternDataTypeDesc
        {
            get
            {
                return this.DataObject != null ? DataObject.PatternDataTypeDesc : string.Empty;
            }
        }

        public DateTime CreateTime
        {
            get
            {
                return this.DataObject != null ? DataObject.CreateTime : DateTime.MinValue;
            }
        }

        public string VolumeDesc
        {
            get
            {
                return this.DataObject != null ? DataObject.VolumeDesc : "-";
            }
        }

        public DateTime StartTime
        {
            get
            {
                return this.DataObject != null ? DataObject.StartTime : DateTime.MinValue;
            }
            set
            {
                if (this.DataObject != null)
                {
                    this.DataObject.StartTime = value;
                    RaisePropertyChanged("StartTime");
                }
            }
        }

        public string AccountDesc
        {
            get
            {
                return GetProperty(() => AccountDesc);
            }
            set
            {
                SetProperty(() => AccountDesc, value);
            }
        }

        public void RefreshAccountDesc()
        {
            // Lists the selected account bindings as Code-Rate joined by ", ": codes X and Y with
            // rates 1 and 2 give "X-1, Y-2". DataObject must be attached, since it is
            // dereferenced.
            this.AccountDesc = string.Join(", ", DataObject.StrategyTradeSetting.AccountBindingList.Where(c => c.Selected).Select(c => $"{c.AccountID.Code}-{c.Rate}"));
        }

        public double TodayProfit
        {
            get
            {
                return GetProperty(() => TodayProfit);
            }
            set
            {
                SetProperty(() => TodayProfit, value);
            }
        }

        public double PositionProfit
        {
            get
            {
                return GetProperty(() => PositionProfit);
            }
            set
            {
                SetProperty(() => PositionProfit, value);
            }
        }

        public double TotalProfit
        {
            get
            {
                return GetProperty(() => TotalProfit);
            }
            set
            {
                SetProperty(() => TotalProfit, value);
            }
        }

        public double MaxRetreat
        {
            get
            {
                return GetProperty(() => MaxRetreat);
            }
            set
            {
                SetProperty(() => MaxRetreat, value);
            }
        }

        public string Formular
        {
            get
            {
                return GetProperty(() => Formular);
            }
            set
            {
                SetProperty(() => Formular, value);
            }
        }

        public ObservableCollection<PatternTreeGoodsModel> Goods { get; set; }

        /// <summary>
        /// A GoodsID that is already present is ignored. An index outside 0..Count-1 appends: with
        /// 3 children, index 1 inserts at position 1, while index 3 or -1 appends.
        /// </summary>
        public void AddSubGoods(PatternTreeGoodsModel PatternTreeGoodsModel, int index = -1)
        {
            lock (objLock)
            {
                if (tradeGoodsDictionary.ContainsKey(PatternTreeGoodsModel.GoodsID))
                {
                    return;
                }

                tradeGoodsDictionary.TryAdd(PatternTreeGoodsModel.GoodsID, PatternTreeGoodsModel);

                if (index < 0 || index >= Goods.Count)
                {
                    Goods.Add(PatternTreeGoodsModel);
                }
                else
                {
                    Goods.Insert(index, PatternTreeGoodsModel);
                }
            }
        }

        /// <summary>
        /// Unknown IDs are ignored. A known node is removed from both the dictionary and Goods.
        /// </summary>
        public void RemoveSubGoods(int goodsID)
        {
            lock (objLock)
            {
                if (!tradeGoodsDictionary.ContainsKey(goodsID))
                {
                    return;
                }

                var val = tradeGoodsDictionary[goodsID];
                tradeGoodsDictionary.TryRemove(goodsID, out val);
                Goods.Remove(val);
            }
        }

        /// <summary>
        /// Checks this node's own GoodsID before the children, and returns null when neither
        /// matches.
        /// </summary>
        public PatternBaseModel ReadGoods(int goodsID)
        {
            if (goodsID == GoodsID)
            {
                return this;
            }
            else
            {
                return ReadSubGoods(goodsID);
            }
        }

        /// <summary>
        /// The lock keeps the ContainsKey check and the read consistent with concurrent AddSubGoods
        /// and RemoveSubGoods calls.
        /// </summary>
        public PatternTreeGoodsModel ReadSubGoods(int goodsID)
        {
            lock (objLock)
            {
                if (!tradeGoodsDictionary.ContainsKey(goodsID))
                {
                    return null;
                }
                return tradeGoodsDictionary[goodsID];
            }
        }

        public string ReadAllSubGoodsDebugInfo()
        {
            var info = new StringBuilder();
            lock (objLock)
            {
                foreach (var x in Goods)
                {
                    // Each child adds "id(code_term), ", so the result ends with a trailing
                    // separator and is empty when there are no children.
                    info.AppendFormat("{0}({1}_{2}), ", x.GoodsID, x.GoodsCode, x.TermDesc);
                }
            }
            return info.ToString();
        }

        public List<PatternTreeGoodsModel> ReadAllGoods()
        {
            lock (objLock)
            {
                // Returns a copy, so callers can iterate it without holding objLock.
                return Goods.ToList();
            }
        }

        public void ClearSubGoods()
        {
            lock (objLock)
            {
                tradeGoodsDictionary.Clear();
                // Iterates a copy because removing from the collection being enumerated would
                // throw. Each Remove raises its own change notification, unlike the single reset
                // that Clear raises.
                foreach (var x in Goods.ToList())
                {
                    Goods.Remove(x);
                }
            }
        }

        /// <summary>
        /// Zeroes the unit's profit and position figures. On the children, only the base-account
        /// and position fields are reset.
        /// </summary>
        public void ClearTradeStrategyDatas()
        {
            this.MaxRetreat = 0;
            this.PositionProfit = 0;
            this.TodayProfit = 0;
            this.TotalProfit = 0;
            this.BaseAccountRatio = 0;
            this.DBaseAccountTotalLong = 0;
            this.DBaseAccountTotalShort = 0;
            this.PositionLong = 0;
            this.PositionShort = 0;

            lock (objLock)
            {
                foreach (var x in Goods)
                {
                    x.BaseAccountRatio = 0;
                    x.DBaseAccountTotalLong = 0;
                    x.DBaseAccountTotalShort = 0;
                    x.PositionLong = 0;
                    x.PositionShort = 0;
                }
            }
        }

        public void SetAllGoodsAlgoDescFalse(string strFalse)
        {
            this.EnableAlgoDesc = strFalse;
            lock (objLock)
            {
                foreach (var x in Goods)
                {
                    x.EnableAlgoDesc = strFalse;
                }
            }
        }

        /// <summary>
        /// Appends the children to listGoods under objLock; listGoods must not be null.
        /// </summary>
        public void CopyGoods(List<PatternBaseModel> listGoods)
        {
            lock (objLock)
            {
                listGoods.AddRange(Goods);
            }
        }
    }
}
