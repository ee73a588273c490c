/*
 * Backs a position grid. It filters position rows from the shared data center by account kind,
 * chosen contracts, chosen account, custom code type and flat or unfilled rules, keeps them in a
 * bindable list and totals them into one summary row. Linked-view messages and several property
 * setters call LoadPositionData, which derived classes supply. RefreshPositionData merges
 * incremental updates into the list under a lock and recomputes the summary. Commands open related
 * views, send linked-view messages, toggle check marks or pass selected contracts to batch-order
 * and custom-quote services. Column tips load from XML into static fields shared by every
 * instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using DevExpress.Mvvm;
using CyvaNix.Common;
using torsafen.FutureBiz;
using BriviVik.Common;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Model;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Rpt.Views;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Trade;
using System.ComponentModel.Composition;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using DalnoTia.Modules.Account.ViewModel.SubItems;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
	public partial class PositionListViewModel : BaseGangedViewModel
	{
		#region Tips相关
		/// <summary>
		///     字段说明字典
		/// </summary>
		public Dictionary<string, string> ChineseExplaineDic { set; get; }

		/// <summary>
		///     初始化字段说明字典
		/// </summary>
        public void InitTipsDic()
        {
            // The tips map is static, so once any instance has loaded it, later instances skip the
            // file. Style names are therefore added to StyleNameList only on that one successful
            // load.
            if (positionListTipsMapItem != null)
                return;
            // A missing file leaves the map null, so the next construction tries to read it again.
            var path = System.IO.Path.Combine(AppConfig.Instance.AppTipsXmlPath, "PositionListTipsDic.xml");
            if (!System.IO.File.Exists(path))
                return;

            positionListTipsMapItem = Serializer.XmlDeserializerFromFile<PositionListTipsMapItem>(path);
            if (positionListTipsMapItem == null)
                return;

            // StyleNameList lets DiffStyleTip check whether the current display style has its own
            // tip set before searching DiffStyleTips.
            foreach (var item in positionListTipsMapItem.DiffStyleTips)
                StyleNameList.Add(item.Name);
        }

        /// <summary>
        ///     如果存在对应的样式Tips，则替换字典，如果不存在则用默认的
        /// </summary>
        public void DiffStyleTip()
        {
            // The style is matched by enum name. If DisplayType's name is in StyleNameList, that
            // entry's TipItems are used; otherwise the entry named after EDisplayType.Normal is
            // used. Each FieldName maps to its ColumnTip, and ToDictionary throws if one style
            // repeats a FieldName.
            var displayText = DisplayType.ToString();
            // With nothing loaded, ChineseExplaineDic keeps whatever value it already had, which
            // starts out null.
            if (positionListTipsMapItem == null)
                return;
            if (StyleNameList == null)
                return;
            if (StyleNameList.Contains(displayText))
                ChineseExplaineDic = positionListTipsMapItem.DiffStyleTips
                    .Where(a => a.Name == displayText).FirstOrDefault()
                    .TipItems.ToDictionary(a => a.FieldName, a => a.ColumnTip);
            else
                ChineseExplaineDic = positionListTipsMapItem.DiffStyleTips
                    .Where(a => a.Name == EDisplayType.Normal.ToString()).FirstOrDefault()
                    .TipItems.ToDictionary(a => a.FieldName, a => a.ColumnTip);
        }

        /// <summary>
        ///     Tips映射
        /// </summary>
        private static PositionListTipsMapItem positionListTipsMapItem = null;

        /// <summary>
        /// Static and shared by all instances. Only InitTipsDic fills it.
        /// </summary>
        private static List<string> StyleNameList { set; get; } = new List<string>();

        #endregion
	}

	public partial class PositionListViewModel : BaseGangedViewModel
	{
		/// <summary>
		///     持仓汇总设置
		/// </summary>
		[XmlIgnore]
		public PositionSizeEntity PositionSizeSummary = new PositionSizeEntity(DataManager.Instance.NativeCodeProperty);

		/// <summary>
		/// Backing store for the grid. In-place Add and Remove raise the BindingList's own
		/// ListChanged events; replacing the whole list goes through the setter below.
		/// </summary>
		private BindingList<PositionSizeEntity> positionSizeList = new BindingList<PositionSizeEntity>();

		/// <summary>
		///     真正等于客户端显示的持仓列表
		/// </summary>
        [XmlIgnore]
		public BindingList<PositionSizeEntity> PositionSizeList
		{
			get
			{
				return positionSizeList;
			}
			set
			{
				positionSizeList = value;
				// Raised so bindings attach to the new list instance rather than the old one.
				RaisePropertyChanged("PositionSizeList");
			}
		}

		/// <summary>
		///     当前持仓类型
		/// </summary>
		public TBTradeCompement TradeCompement { get; set; } = TBTradeCompement.Position ;

        /// <summary>
        /// Per-instance lock that serialises edits to PositionSizeList in RefreshPositionData and
        /// BindDataSource.
        /// </summary>
        private object objLock = new object();
	}

	public partial class PositionListViewModel : BaseGangedViewModel
	{
		/// <summary>
		/// Each get re-reads the view's current selection and caches it. With no view it returns
		/// the last cached list, which is null if no selection was ever read.
		/// </summary>
		[XmlIgnore]
		public List<PositionSizeEntity> SelectedPositionSizes
		{
			get
			{
				if (_view != null)
				{
					_selectedPositionSizes = _view.GetSelectedRows(false);
				}

				return _selectedPositionSizes;
			}
		}

		/// <summary>
		/// Stores the view, account mode and history flag, then sets DisplayType before InitTipsDic
		/// runs. Through its setter, that assignment also writes the global display setting when
		/// the two differ.
		/// </summary>
		public PositionListViewModel(IPositionList view, EShowTradeAccountMode showTradeAccountMode, bool bHistory) : base(view)
		{
			m_bHistory = bHistory;
			_view = view;
			ShowTradeAccountMode = showTradeAccountMode;

			DisplayType = DisplayTypeExtensions.GetDefaultDisplayType(this);
			InitTipsDic();
		}

		/// <summary>
		/// Hook for subclasses; InitOnLoad calls it before subscribing and loading.
		/// </summary>
		protected virtual void InitEvent()
		{
		}

		/// <summary>
		/// No-op here; derived classes supply the behaviour.
		/// </summary>
		public virtual void SetData(List<PositionSizeEntity> lsDatas, SourceMode scMode )
		{
		}

		/// <summary>
		/// The base class always reports Local.
		/// </summary>
		public virtual SourceMode SourceMode
		{
			get
			{
				return SourceMode.Local;
			}
		}

		/// <summary>
		/// Empty here. InitOnLoad, ReceiveGangedMsg, FilterPositionByCustomCodeType and several
		/// filter property setters call it to rebuild the list.
		/// </summary>
		protected virtual void LoadPositionData()
		{
		}

		/// <summary>
		/// Runs once per instance. Events are wired, the custom-field message is subscribed, data
		/// loads, and only then is _inited set, which ReceiveGangedMsg checks before reacting to
		/// any message.
		/// </summary>
		public override void InitOnLoad()
		{
			if (_inited)
			{
				return;
			}

			InitEvent();
			// The int payload is ignored; the handler pushes the global code-type setting onto the
			// current rows.
			Messenger.Default.Register<int>(this, MessageIDs.QuotesCustomFieldSetting, RefreshPositionSizeCodeType);

			LoadPositionData();
			_inited = true;
		}

		public override void Cleanup()
		{
			base.Cleanup();
			// Removes the custom-field subscription added in InitOnLoad.
			Messenger.Default.Unregister<int>(this, MessageIDs.QuotesCustomFieldSetting);
		}

		public PositionSizeEntity GetPositionSizeEntity(int dataSourceRowIndex)
		{
			// Out-of-range indexes return null instead of throwing. With 5 rows, index 5 or -1
			// gives null.
			if (dataSourceRowIndex >= PositionSizeList.Count || dataSourceRowIndex < 0)
			{
				return null;
			}

			return PositionSizeList[dataSourceRowIndex];
		}

		/// <summary>
		///     过滤合约范围
		/// </summary>
		/// <param name="tradeAccountList"></param>
		public void HandleAccountFilter(List<TradeAccountEntity> tradeAccountList)
		{
			// The full data-center list is first cut by account kind, then by FilterHandler using
			// the passed accounts. The summary is built from the filtered rows before they are
			// bound.
			var psList = FilterPositionSizeList(DataManager.Instance.DataCenter.PsData.GetPositionList());
			var bindingList = new List<PositionSizeEntity>();
			foreach (var pse in psList)
			{
				if (FilterHandler(pse, tradeAccountList))
				{
					bindingList.Add(pse);
				}
			}

			// The summary reflects only the rows filtered here, not everything already in
			// PositionSizeList.
			UpdateSummaries(bindingList);
            BindDataSource(bindingList);
        }

		/// <summary>
		///     更新持仓汇总数据
		/// </summary>
		/// <param name="summaryList"></param>
		protected void UpdateSummaries(List<PositionSizeEntity> summaryList)
		{
			// A null list sets only TradeId to "0"; every other total keeps its previous value.
			if (summaryList == null)
			{
				PositionSizeSummary.TradeId = "0";
				return;
			}

			// All totals are zeroed before summing. An empty list therefore leaves them at zero,
			// with TradeId "0/0".
			PositionSizeSummary.HoldProfit = 0;
			PositionSizeSummary.FloatingProfit = 0;
			PositionSizeSummary.TotalPosition = 0;
			PositionSizeSummary.Margin = 0;
			PositionSizeSummary.NetPosition = 0;
			PositionSizeSummary.NetMarketValue = 0;
			PositionSizeSummary.TotalMarketValue = 0;
			PositionSizeSummary.NetAbsLever = 0;
			PositionSizeSummary.TotalLever = 0;
			PositionSizeSummary.LongTotal = 0;
			PositionSizeSummary.LongMarketValue = 0;
			PositionSizeSummary.LongLever = 0;
			PositionSizeSummary.LongProfit = 0;
			PositionSizeSummary.LongTodayPosition = 0;
			PositionSizeSummary.ShortTotal = 0;
			PositionSizeSummary.ShortMarketValue = 0;
			PositionSizeSummary.ShortLever = 0;
			PositionSizeSummary.ShortProfit = 0;
			PositionSizeSummary.ShortTodayPosition = 0;
			PositionSizeSummary.TodayProfit = 0;
			PositionSizeSummary.InitialPosition = 0;
			PositionSizeSummary.FillAmount = 0;
			PositionSizeSummary.CommissionCharge = 0;
			PositionSizeSummary.TodayPosition = 0;
			PositionSizeSummary.TodayProfitC = 0;
			PositionSizeSummary.TodayProfitS = 0;
			PositionSizeSummary.CloseProfitC = 0;
			PositionSizeSummary.CloseProfitS = 0;
			PositionSizeSummary.CloseProfitO = 0;
			PositionSizeSummary.FloatProfitO = 0;
			PositionSizeSummary.FloatProfitP = 0;
			PositionSizeSummary.CancelTimes = 0;
			PositionSizeSummary.LongAvailablePosition = 0;
			PositionSizeSummary.ShortAvailablePosition = 0;
			PositionSizeSummary.RefMarketValue = 0;
			PositionSizeSummary.RefProfit = 0;
			PositionSizeSummary.LongFrozenClose = 0;
			PositionSizeSummary.FillVolume = 0;
			PositionSizeSummary.Risk = 0;
			PositionSizeSummary.YestodayPosition = 0;
			PositionSizeSummary.LongShortAvailablePosition = 0;

			// These sums are kept apart because the summary stores them as ratios, not totals.
			double sumSlideAmount = 0;
			double sumTheoryFillAmount = 0;
			double sumSlidePointValue = 0;
			double sumFillVolume = 0;
			long holdingCount = 0;

			foreach (var pse in summaryList)
			{
				// Null rows are skipped but still counted in summaryList.Count, the denominator of
				// TradeId.
				if (pse == null)
				{
					continue;
				}

				// Counts rows holding a position. Totals of 5, 0 and -2 give holdingCount 2, so
				// TradeId becomes "2/3".
				if (pse.TotalPosition != 0)
				{
					holdingCount++;
				}

				PositionSizeSummary.HoldProfit += pse.HoldProfit;
				PositionSizeSummary.FloatingProfit += pse.FloatingProfit;
				PositionSizeSummary.TotalPosition += pse.TotalPosition;
				PositionSizeSummary.Margin += pse.Margin;
				PositionSizeSummary.NetPosition += pse.NetPosition;
				PositionSizeSummary.NetMarketValue += pse.NetMarketValue;
				PositionSizeSummary.TotalMarketValue += pse.TotalMarketValue;
				PositionSizeSummary.NetAbsLever += pse.NetAbsLever;
				PositionSizeSummary.TotalLever += pse.TotalLever;
				PositionSizeSummary.LongTotal += pse.LongTotal;
				PositionSizeSummary.ShortTotal += pse.ShortTotal;
				PositionSizeSummary.LongMarketValue += pse.LongMarketValue;
				PositionSizeSummary.ShortMarketValue += pse.ShortMarketValue;
				PositionSizeSummary.LongLever += pse.LongLever;
				PositionSizeSummary.ShortLever += pse.ShortLever;
				PositionSizeSummary.LongProfit += pse.LongProfit;
				PositionSizeSummary.ShortProfit += pse.ShortProfit;
				PositionSizeSummary.LongTodayPosition += pse.LongTodayPosition;
				PositionSizeSummary.ShortTodayPosition += pse.ShortTodayPosition;
				PositionSizeSummary.LongAvailablePosition += pse.LongAvailablePosition;
				PositionSizeSummary.ShortAvailablePosition += pse.ShortAvailablePosition;
				PositionSizeSummary.TodayProfit += pse.TodayProfit;
				PositionSizeSummary.InitialPosition += pse.InitialPosition;
				PositionSizeSummary.FillAmount += pse.FillAmount;
				PositionSizeSummary.CommissionCharge += pse.CommissionCharge;
				PositionSizeSummary.TodayPosition += pse.TodayPosition;
				PositionSizeSummary.TodayProfitC += pse.TodayProfitC;
				PositionSizeSummary.TodayProfitS += pse.TodayProfitS;
				PositionSizeSummary.CloseProfitC += pse.CloseProfitC;
				PositionSizeSummary.CloseProfitS += pse.CloseProfitS;
				PositionSizeSummary.CloseProfitO += pse.CloseProfitO;
				PositionSizeSummary.FloatProfitO += pse.FloatProfitO;
				PositionSizeSummary.FloatProfitP += pse.FloatProfitP;
				PositionSizeSummary.CancelTimes += pse.CancelTimes;
				PositionSizeSummary.RefMarketValue += pse.RefMarketValue;
				PositionSizeSummary.RefProfit += pse.RefProfit;
				PositionSizeSummary.LongFrozenClose += pse.LongFrozenClose;
				PositionSizeSummary.FillVolume += pse.FillVolume;
				PositionSizeSummary.Risk += pse.Risk;
				// Summed as absolute values, so rows with 4 and -4 add to 8; every other field is
				// summed with its sign.
				PositionSizeSummary.YestodayPosition += Math.Abs(pse.YestodayPosition);
				PositionSizeSummary.LongShortAvailablePosition += pse.LongShortAvailablePosition;

				sumSlideAmount += pse.SlideAmount;
				sumTheoryFillAmount += pse.TheoryFillAmount;
				sumSlidePointValue += pse.SlidePointValue;
				// Same values as the FillVolume total, kept as a double for the slide point ratio
				// below.
				sumFillVolume += pse.FillVolume;
			}

			// 有持仓的数量/总数量
			PositionSizeSummary.TradeId = string.Format("{0}/{1}", holdingCount, summaryList.Count);

			// Capital of the linked accounts; empty when none are linked, which makes the two
			// ratios below 0.
			List<CapitalEntity> capitalList = GetAccCaptialList();
			PositionSizeSummary.NetLever = GetSumNetLever(capitalList, PositionSizeSummary);
			// The mean of the two levers, e.g. TotalLever 1.2 and NetLever 0.4 give 0.8.
			PositionSizeSummary.PosLever = (PositionSizeSummary.TotalLever + PositionSizeSummary.NetLever) / 2;
			PositionSizeSummary.TodayProfitAccRatio = GetSumTodayProfitAccRatio(capitalList, PositionSizeSummary);
			// Volume-weighted slide point. A slide point value sum of 30 over fill volume 10 gives
			// 3; zero volume gives 0.
			PositionSizeSummary.SlidePointValue = sumFillVolume == 0 ? 0 : sumSlidePointValue / sumFillVolume;
			// Slide amount as a share of the theoretical fill amount; a zero denominator gives 0.
			PositionSizeSummary.SlideDifferenceValue = sumTheoryFillAmount == 0 ? 0 : sumSlideAmount / sumTheoryFillAmount;
		}

		/// <summary>
		///     汇总净杠杆
		/// </summary>
		/// <param name="capitalList"></param>
		/// <param name="sumPositionSize"></param>
		/// <returns></returns>
		private double GetSumNetLever(List<CapitalEntity> capitalList, PositionSizeEntity sumPositionSize)
		{
			// Net exposure over total balance. Long 600,000 minus short 200,000 over a balance of
			// 1,000,000 gives 0.4. An empty list sums to 0 and also returns 0.
			double totalBalance = capitalList.Sum(it => it.Balance);
			if (ClientUtils.EqualsZero(totalBalance))
			{
				return 0;
			}

			return (sumPositionSize.LongMarketValue - sumPositionSize.ShortMarketValue) / totalBalance;
		}

		/// <summary>
		///     汇总当日盈亏占账户比例
		/// </summary>
		/// <param name="capitalList"></param>
		/// <param name="sumPositionSize"></param>
		/// <returns></returns>
		private double GetSumTodayProfitAccRatio(List<CapitalEntity> capitalList, PositionSizeEntity sumPositionSize)
		{
			// The base is Balance plus Withdraw minus PreCloseProfit over all accounts. With
			// 1,000,000 + 50,000 − 50,000 = 1,000,000 and a TodayProfit of 20,000, the ratio is
			// 0.02.
			double baseBalance = capitalList.Sum(it => it.Balance + it.Withdraw - it.PreCloseProfit);
			double ratio = sumPositionSize.TodayProfit / baseBalance;
			// Dividing a double by a zero base gives NaN or infinity instead of an exception; both
			// are reported as 0, which covers an empty capital list.
			if (double.IsNaN(ratio) || double.IsInfinity(ratio))
			{
				return 0;
			}

			return ratio;
		}

		/// <summary>
		///     获取当前联动账户的资金列表
		/// </summary>
		/// <returns></returns>
		private List<CapitalEntity> GetAccCaptialList()
		{
			var capitalList = new List<CapitalEntity>();
			GangedMsg gangedMsg = GetGangedMsg();
			// No linked accounts means no capital lookup, and an empty list is returned.
			if (gangedMsg.TradeAccounts == null || gangedMsg.TradeAccounts.Count == 0)
			{
				return capitalList;
			}

			capitalList = DataManager.Instance.DataCenter.CapitalData.GetCapitalList(gangedMsg.TradeAccounts);
			return capitalList;
		}

		/// <summary>
		///     过滤账户类型
		/// </summary>
		/// <param name="listPositionSizeList"></param>
		/// <returns></returns>
		protected List<PositionSizeEntity> FilterPositionSizeList(List<PositionSizeEntity> listPositionSizeList)
		{
			// The Stock flag admits stock accounts and the Future flag admits all other accounts.
			// With both set every row passes; with neither, none do.
			bool showRealMode = (ShowTradeAccountMode & EShowTradeAccountMode.Stock) == EShowTradeAccountMode.Stock;
			bool isShowSimulated = (ShowTradeAccountMode & EShowTradeAccountMode.Future) == EShowTradeAccountMode.Future;
            List<PositionSizeEntity> result = new List<PositionSizeEntity>();

			foreach (var pse in listPositionSizeList)
			{

                bool isStockAcc = TradeAccountEntity.GetIsStockAccount(pse.GetTradeAccountID());
                if (showRealMode == false && isStockAcc == true)
                {
                    continue;
                }

                if (isShowSimulated == false && isStockAcc == false)
                {
                    continue;
                }

                result.Add(pse);
			}

			return result;
		}

		/// <summary>
		///     更新持仓列表
		/// </summary>
		/// <param name="pseList"></param>
		/// <param name="isRemove"></param>
		public void RefreshPositionData(List<PositionSizeEntity> pseList, bool isRemove)
		{
			// Each incoming row is matched to a shown row by PositionSizeRecord.Equals. A match is
			// removed when isRemove is set or the row no longer passes the filter, and overwritten
			// otherwise. Unmatched rows that pass are appended. The summary is then rebuilt from
			// the whole list.
			bool showRealMode = (ShowTradeAccountMode & EShowTradeAccountMode.Stock) == EShowTradeAccountMode.Stock;
			bool isShowSimulated = (ShowTradeAccountMode & EShowTradeAccountMode.Future) == EShowTradeAccountMode.Future;

			bool isRemoved = false;
			bool isChoseFiltered = false;

			GangedMsg gangedMsg = GetGangedMsg();
			foreach (var pse in pseList)
			{
				isRemoved = false;
				// The filter is judged against the accounts in the current linked message.
				isChoseFiltered = FilterHandler(pse, gangedMsg.TradeAccounts);
				PositionSizeRecord psRecord = pse.GetPositionSizeInfo();
                // The lock is taken per incoming row, so each search-and-update cannot interleave
                // with BindDataSource.
                lock(objLock)
                {
                    // Scans from the end and stops at the first match, so at most one shown row
                    // changes per incoming row.
                    for (int i = PositionSizeList.Count - 1; i >= 0; i--)
                    {
                        PositionSizeEntity listPse = PositionSizeList[i];
                        if (listPse == null)
                        {
                            continue;
                        }

                        PositionSizeRecord listPSRecord = listPse.GetPositionSizeInfo();
                        if (listPSRecord == null)
                        {
                            continue;
                        }

                        if (listPSRecord.Equals(psRecord))
                        {
                            if (isRemove || isChoseFiltered == false)
                            {
                                PositionSizeList.Remove(listPse);
                            }
                            else
                            {
                                //如果不和原先持仓那行数据判等的话，那会导致持仓那里有两行相同合约的两行数据
                                listPse.SetPositionSizeInfo(psRecord);
                                // The display name is recomputed from CodeID after the record is
                                // copied in.
                                listPse.CodeSymbolName = CommonHelper.GetCodeIDSymbolName(listPse.CodeID);
                            }

                            // Marks the row as matched, whether removed or updated, so it is not
                            // appended below.
                            isRemoved = true;
                            break;
                        }
                    }

                    // Incoming rows have not passed FilterPositionSizeList, so the account-kind
                    // rule is repeated here; continue moves on to the next incoming row.
                    if (isRemoved == false && isChoseFiltered == true)
                    {
                        if (!showRealMode && TradeAccountEntity.GetIsStockAccount(pse.GetTradeAccountID()))
                        {
                            continue;
                        }
                        if (!isShowSimulated && !TradeAccountEntity.GetIsStockAccount(pse.GetTradeAccountID()))
                        {
                            continue;
                        }
                        // The list receives what TBMemberwiseClone returns, not pse itself; later
                        // calls match against that entity through its PositionSizeRecord.
                        PositionSizeList.Add(pse.TBMemberwiseClone() as PositionSizeEntity);
                    }
                }
			}

			// The summary is built from a snapshot taken outside the lock.
			UpdateSummaries(PositionSizeList.ToList());
		}

		/// <summary>
		///     刷新持仓列表SizeCodeType
		/// </summary>
		private void RefreshPositionSizeCodeType(int msg)
		{
			// Applies the global code-type setting to a snapshot of the shown rows when the
			// custom-field message arrives.
			DataManager.Instance.DataCenter.PsData.SetPositionSizeCodeType(SysGlobals.GlSysSettings.SysTradeSettings.PositionSizeCodeType, PositionSizeList.ToList());
		}

		public override void ReceiveGangedMsg(GangedMsg gangedMsg)
		{
			// Messages are dropped until InitOnLoad has finished its first load.
			if (_inited == false)
			{
				return;
			}

			switch (gangedMsg.GangedType)
			{
				case GangedType.CodeID:

					// A contract change reloads only when a code or account filter is already
					// active. It then narrows the code filter to the single contract, and the
					// setter refreshes FilterInfo.
					if (ChoseCodeList != null || ChoseTradeAccount != null)
					{
						ChoseCodeList = new List<NativeCodeID>
						{
							gangedMsg.ContractCodeId
						};

						LoadPositionData();
					}

					break;

				case GangedType.TradeAccount:
					// An account change always reloads.
					LoadPositionData();
					break;

				default:
					break;
			}
		}

        /// <summary>
        /// The lower-case parameter is the source; the PositionSizeList property is the target the
        /// lambda adds to.
        /// </summary>
        protected void BindDataSource(List<PositionSizeEntity> positionSizeList)
        {
            lock(objLock)
            {
                // All adds run inside one BatchUpdate scope. The using block ends it even if an
                // Add throws. The rows replace the ones shown.
                using (PositionSizeList.BatchUpdate(true))
                {
                    positionSizeList.ForEach(it => PositionSizeList.Add(it));
                }
            }
        }

		#region Filter

		/// <summary>
		///     持仓过滤器
		/// </summary>
		/// <param name="psEntity"></param>
		/// <param name="tradeAccounts"></param>
		/// <returns></returns>
		protected bool FilterHandler(PositionSizeEntity psEntity, List<TradeAccountEntity> tradeAccounts)
		{
			// Checks run in a fixed order: code list, then (outside history mode) chosen account
			// or linked accounts, then code type, flat positions and unfilled rows. The first
			// failing check returns false. A row passes only if every enabled check passes.
			bool isFilter = true;
			bool? isContained = IsExistCodeList(psEntity.CodeID);
			// Null means no code filter is set. False means a filter exists and this code is not
			// in it, so an empty list rejects every row.
			if (isContained == false)
			{
				return false;
			}

			// History mode skips both account checks.
			if (m_bHistory == false)
			{
				bool? filterByCompAcc = FilterByChoseTradeAccount(psEntity);
				if (filterByCompAcc == false)
				{
					return false;
				}

				// 如果为空，那么默认匹配所有;如果不为空那么依次匹配直到成功
				if (filterByCompAcc == null && tradeAccounts != null)
				{
					// Linked accounts are consulted only when no single account is chosen. A null
					// list applies no account filter, while an empty list rejects every row
					// because Any is false.
					isFilter = tradeAccounts.Any(o => o.TradeAccountIDEquals(psEntity.GetPositionSizeInfo().tradeAcc));
					if (isFilter == false)
					{
						return isFilter;
					}
				}
			}
             
			// 选择显示指定代码类型条件下匹配
			if (IsShowCodeTypePosition)
			{
				// Applied only when showing by code type; otherwise custom types are not
				// consulted.
				isFilter = isFilter && IsExistCodeTypeList(psEntity.CodeID);
				if (isFilter == false)
				{
					return isFilter;
				}
			}

			// 是否显示持平仓位
			if (isShowCoveredPosition == false)
			{
				// With flat rows hidden, a row needs a nonzero TotalPosition and a positive long
				// or short total in its record.
				isFilter = isFilter && (psEntity.TotalPosition != 0 && (psEntity.GetPositionSizeInfo().Long.total > 0 || psEntity.GetPositionSizeInfo().Short.total > 0));
				if (isFilter == false)
				{
					return isFilter;
				}
			}

			if (IsShowNotFill == false)
			{
				// With unfilled rows hidden, a row is kept if TotalPosition or InitialPosition is
				// nonzero.
				isFilter = isFilter && (psEntity.TotalPosition != 0 || psEntity.InitialPosition != 0);
				return isFilter;
			}

			return isFilter;
		}

		/// <summary>
		///     按选择账户过滤
		/// </summary>
		/// <param name="psEntity"></param>
		/// <returns></returns>
		private bool? FilterByChoseTradeAccount(PositionSizeEntity psEntity)
		{
			// Three states: null when no account is chosen, false on mismatch, true on match.
			if (ChoseTradeAccount == null)
			{
				return null;
			}

			if (ChoseTradeAccount.Equals(psEntity.GetPositionSizeInfo().tradeAcc) == false)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		///     判断指定代码是否在已选中的代码列表
		/// </summary>
		/// <param name="codeId"></param>
		/// <returns></returns>
		private bool? IsExistCodeList(NativeCodeID codeId)
		{
			// Compares only the code member, so ids that differ elsewhere but share a code count
			// as a match.
			bool? isExist = null;

			if (ChoseCodeList == null)
			{
				return isExist;
			}

			foreach (var it in ChoseCodeList)
			{
				if (it.code == codeId.code)
				{
					isExist = true;
					break;
				}
			}

			// Once a list exists, "not found" collapses from null to false.
			return isExist == true ? true : false;
		}

		/// <summary>
		///     判断指定代码自定义类型是否在已选中的代码自定义类型
		/// </summary>
		/// <param name="codeId"></param>
		/// <returns></returns>
		private bool IsExistCodeTypeList(NativeCodeID codeId)
		{
			// A null list places no restriction on code type.
			if (choseCodeTypeList == null)
			{
				return true;
			}

			CodeCustomTypeEntity cusEntity = DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetCodeCustomType(codeId.id);
			// A contract without a custom-type entity passes only if the list holds a null or
			// empty entry.
			if (cusEntity == null)
			{
				if (choseCodeTypeList.Exists(c => string.IsNullOrEmpty(c)))
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			// SelectedCodeType.FieldID decides which custom field is compared. Any other field ID
			// matches nothing and ends in false.
			foreach (var it in choseCodeTypeList)
			{
				switch (SelectedCodeType.FieldID)
				{
					case QuoteCustomField.CustomField1:
						if (cusEntity.CustomField1 == it)
						{
							return true;
						}
						break;

					case QuoteCustomField.CustomField2:
						if (cusEntity.CustomField2 == it)
						{
							return true;
						}
						break;

					case QuoteCustomField.CustomField3:
						if (cusEntity.CustomField3 == it)
						{
							return true;
						}
						break;

					default:
						break;
				}
			}

			return false;
		}

		/// <summary>
		///     添加合约到客户分组
		/// </summary>
		/// <param name="customQuoteId"></param>
		/// <param name="pseList"></param>
		private void AddToCustomQuoteGroup(object customQuoteId, IList<PositionSizeEntity> pseList)
		{
			if (pseList == null)
			{
				return;
			}

			// One code per row in selection order, duplicates included. The group id is passed as
			// its string form.
			var selectedCodeIds = new List<NativeCodeID>();
			foreach (var pse in pseList)
			{
				selectedCodeIds.Add(pse.CodeID);
			}

			CustomQuoteHelper.AddToCustomQuoteGroup($"{customQuoteId}", selectedCodeIds, false, false, true);
		}

		/// <summary>
		///     过滤指定代码持仓,包含三种null(不过滤), 0(没有选中的代码) , 大于0(选中指定代码)
		/// </summary>
		/// <param name="codeIdList"></param>
		/// <param name="choseTradeAcc"></param>
		/// <returns></returns>
		private string GetFilterInfo(List<NativeCodeID> codeIdList, NativeTradeAccountID choseTradeAcc)
		{
			// Codes are joined with ", ". Codes A and B with no account give "持仓列表  —  商品:【A, B】".
			// With an account, the account text is followed directly by that already formatted
			// code text.
			string title = "持仓列表";
			string filterInfo = string.Empty;

			if (codeIdList != null && codeIdList.Count > 0)
			{
				int it = 0;
				foreach (var codeId in codeIdList)
				{
					filterInfo += codeId.code;
					// it++ compares before incrementing, so the separator goes after every code
					// except the last.
					if (it++ != codeIdList.Count() - 1)
					{
						filterInfo += ", ";
					}
				}

				// 如果有选中合约则加上合约信息
				filterInfo = string.Format("{0}  —  商品:【{1}】", title, filterInfo);

				// 如果有选中账户则加上账户信息
				filterInfo = choseTradeAcc == null
					? filterInfo
					: string.Format("{0}  —  账户:{1}{2}", title, choseTradeAcc.tradeId, filterInfo);


				return filterInfo;
			}

			// With no codes and no account the result is empty, which the FilterInfo getter
			// replaces with the bare title.
			filterInfo = choseTradeAcc == null
				? filterInfo
				: string.Format("{0}  —  账户:{1}", title, choseTradeAcc.tradeId);

			return filterInfo;
		}

		/// <summary>
		///     根据自定义类型过滤持仓
		/// </summary>
		/// <param name="codeTypeList"></param>
		public void FilterPositionByCustomCodeType(List<string> codeTypeList)
		{
			// Sets the list and reloads at once. SetFilterCodeTypeList below only sets it, so the
			// caller must trigger a load.
			choseCodeTypeList = codeTypeList;
			LoadPositionData();
		}

		/// <summary>
		///     设置过滤类型，未触发过滤过程
		/// </summary>
		/// <param name="codeTypeList"></param>
		public void SetFilterCodeTypeList(List<string> codeTypeList)
		{
			choseCodeTypeList = codeTypeList;
		}

		#endregion

		#region Cmd

		/// <summary>
		/// Does nothing without a row or a view.
		/// </summary>
		private void ShowCoverPositionCmdExecute(PositionSizeEntity pse)
		{
			if (pse == null || _view == null)
			{
				return;
			}

			_view.ShowCoverPosition(pse);
		}

		private void ShowPositionCalculatorCmdExecute(PositionSizeEntity pse)
		{
			if (pse == null || _view == null)
			{
				return;
			}

			_view.ShowPositionCalculator(pse.CodeID);
		}

		private void ShowBatchOrderCmdExecute()
		{
			if (SelectedPositionSizes == null)
			{
				return;
			}

			// Codes are taken from the live selection in order, duplicates kept.
			var codeIds = new List<NativeCodeID>();
			foreach (var c in SelectedPositionSizes)
			{
				codeIds.Add(c.CodeID);
			}

			if (_view != null)
                _view.ShowBatchOrder(codeIds);
		}

		/// <summary>
		/// The first selected row drives the action and must have contract properties. If no
		/// accounts are linked, all available accounts are broadcast first. Then come the code id,
		/// a CodeID message with the distinct codes of all selected rows, and an Extra message
		/// carrying the first row.
		/// </summary>
		private void SelectPositionSizeCmdExecute()
		{
			List<PositionSizeEntity> selectedPositionSizes = _view.GetSelectedRows(false);
			if (selectedPositionSizes == null || selectedPositionSizes.Count <= 0)
			{
				return;
			}

			PositionSizeEntity selectedPositionSize = selectedPositionSizes.FirstOrDefault();

            if (selectedPositionSize == null)
            {
				return;
			}
            var codePropertyEntityByCodeId = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(selectedPositionSize.CodeID.id);
            if (codePropertyEntityByCodeId == null)
            {
				return;
			}

			// The same message object is reused and its GangedType changed between sends, so each
			// send carries the type set just before it.
			GangedMsg gangedMsg = GetGangedMsg();

			if (gangedMsg.TradeAccounts == null || gangedMsg.TradeAccounts.Count == 0)
			{
				var availableTradeAccList = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList();

				if (availableTradeAccList.Count > 0)
				{
					gangedMsg.TradeAccounts = availableTradeAccList;
					gangedMsg.GangedType = GangedType.TradeAccount;
					SendGangedMsg(gangedMsg);
				}
			}

            SendCodeId(selectedPositionSize.CodeID, false);

            gangedMsg.ContractCodeIds = selectedPositionSizes.Select(c => c.CodeID).Distinct().ToList();
			gangedMsg.GangedType = GangedType.CodeID;
			SendGangedMsg(gangedMsg);

			gangedMsg.GangedType = GangedType.Extra;
			gangedMsg.Extra = selectedPositionSize;
			SendGangedMsg(gangedMsg);
		}

        private void CheckAllPositionCmdExecute(bool? isChecked)
        {
            // Null flips each row's long and short marks separately; a value sets both marks to
            // it.
            if(isChecked == null)
            {
                foreach (var it in PositionSizeList)
                {
                    it.LongChecked = !it.LongChecked;
                    it.ShortChecked = !it.ShortChecked;
                }
            }
            else
            {
                foreach (var it in PositionSizeList)
                {
                    it.LongChecked = (bool)isChecked;
                    it.ShortChecked = (bool)isChecked;
                }
            }

        }
		/// <summary>
		/// Sets only the long mark on every row.
		/// </summary>
		private void CheckAllLongPositionCmdExecute(bool isChecked)
		{
			foreach (var it in PositionSizeList)
			{
				it.LongChecked = isChecked;
			}
		}

		/// <summary>
		/// Sets only the short mark on every row.
		/// </summary>
		private void CheckAllShortPositionCmdExecute(bool isChecked)
		{
			foreach (var it in PositionSizeList)
			{
				it.ShortChecked = isChecked;
			}
		}

		private void AddCustomQuoteCmdExecute(object customQuoteId)
		{
			AddToCustomQuoteGroup(customQuoteId, SelectedPositionSizes);
		}

		private void AddToBatchOrderCmdExecute()
		{
			if (SelectedPositionSizes == null)
			{
				return;
			}

			var bosecList = new List<BoCP>();

			// Rows of the same contract merge into one entry whose BaseLevel is their summed
			// NetLever; 0.1 and 0.2 give 0.3.
			foreach (var g in SelectedPositionSizes.GroupBy(it => it.CodeID))
			{
				var item = new BoCP
				{
					BoCodeID = g.Key,
					BaseLevel = g.Sum(it => it.NetLever)
				};

				bosecList.Add(item);
			}

			// The final argument is false here and true in the weight variant below.
			ServiceLocator.Current.GetInstance<IModuleService>().AddToBatchOrder(bosecList, AppHelper.MainForm, true, false);
		}

		private void AddToBatchOrderWeightCmdExecute()
		{
			if (SelectedPositionSizes == null)
			{
				return;
			}

			// One entry per selected row, carrying only the contract id.
			var bocpList = new List<BoCP>();

			foreach (var pse in SelectedPositionSizes)
			{
				bocpList.Add(new BoCP
				{
					BoCodeID = pse.CodeID,
				});
			}

			ServiceLocator.Current.GetInstance<IModuleService>().AddToBatchOrder(bocpList, AppHelper.MainForm, true, true);
		}

		private void ShowKLineChartExecute()
		{
			if (_view == null)
			{
				return;
			}

			// The same view call serves both charts: true here, false for time sharing below.
			_view.ShowKLineChart(true);
		}

		private void ShowTimeSharingExecute()
		{
			if (_view == null)
			{
				return;
			}

			_view.ShowKLineChart(false);
		}

		private void ShowPlaceOrderExecute()
		{
			if (_view == null)
			{
				return;
			}

			_view.ShowPlaceOrder();
		}

		/// <summary>
		/// Empty; the command does nothing.
		/// </summary>
		private void ShowHistoryPostionCmdExecute()
        {
        }

        /// <summary>
        /// Builds a trade unit that runs the "orderReview" strategy on the row's contract and
        /// account, then shows it as a chart. A missing or uncompiled strategy stops it with an
        /// error box before anything is built.
        /// </summary>
        public void ShowHistoryK(bool bOrderHistory, PositionSizeEntity positionSizeEntity)
        {
            CFuncModel orderHistoryFunc = null;
            if (bOrderHistory == true)
            {
                orderHistoryFunc = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetStrategy("orderReview", true);
                if (orderHistoryFunc == null)
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, "公式获取失败");
                    return;
                }

                if (orderHistoryFunc.IsCompile == false)
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, "公式orderReview未编译!");
                    return;
                }
            }

            var baseModel = new TradeUnitModel();

            baseModel.GroupName = "orderReview";
            var strTacticSetting = new CTacticSetting(orderHistoryFunc,true);
            baseModel.Formulars.Add(new TradeFormularModel(strTacticSetting));

            // A string parameter named createSrcId, if present, is set to "[]".
            var param = strTacticSetting.Parameters.FirstOrDefault(c => c.Name == "createSrcId" && c.DataType == NativeTBLDataType.DataType_String);
            if (param != null)
            {
                param.Value = "[" + "]";
            }
            //添加账户设置
            var tradeSetting = baseModel.StrategyTradeSetting;
            //添加账户
            NativeTradeAccountID tradeAccountID = positionSizeEntity.GetTradeAccountID();
            IEnumerable<InvestorAccountID> list = TradeService.Instance.GetAllInvestorAccount(true);
            foreach (InvestorAccountID item in list)
            {
                // The first investor account whose AccountIndex equals the row's user id hash code
                // is bound and selected; with no match, no account is bound.
                if (item.AccountIndex == tradeAccountID.userId.hashCode)
                {
                    var accountBind = new CTradeUnitAccountBinding(item);
                    accountBind.Selected = true;
                    tradeSetting.AccountBindingList.Add(accountBind);
                    break;
                }
            }
            //添加商品
            var tradeGoods = new TradeGoodsModel();
            baseModel.Goods.Add(tradeGoods);
            tradeGoods.GoodsSetting.DataRangeSetting.DataRange.GoodsKey = new GoodsKey(positionSizeEntity.CodeID);
            // The range is a sample size: 1000 bars of one-day term, converted into the data range
            // by SampleSettingToDataRange after these settings are made.
            tradeGoods.GoodsSetting.DataRangeSetting.RangeType = NativeDataRangeType.SAMPLESIZE;
            tradeGoods.GoodsSetting.DataRangeSetting.DataRange.Term = ETerm.Day;
            tradeGoods.GoodsSetting.DataRangeSetting.DataRange.NValue = 1;
            tradeGoods.GoodsSetting.DataRangeSetting.SampleValue = 1000;
            tradeGoods.GoodsSetting.DataRangeSetting.SampleSettingToDataRange();
            // 设置公式图表名字
            baseModel.UnitName = tradeGoods.GoodsSetting.GoodsCode + "_" + tradeGoods.GoodsSetting.DataRangeSetting.DataRange.TermDescEx;
            ServiceLocator.Current.GetInstance<IModuleService>().ShowKChartUserControl(baseModel, eTradeQuoteType.ByGoodsSetting);
        }

        /// <summary>
        /// Does nothing without a view.
        /// </summary>
        protected override void DataGridExportCSVFileCmdExecute(object dataGridObj)
		{
			if (_view == null)
			{
				return;
			}

			(_view as IDataList).ExportToCsvFile();
		}

		private void RestoreDefaultLayoutCmdExecute(object obj)
		{
			if (_view == null)
			{
				return;
			}

			(_view as IDataList).RestoreDefaultLayout();
		}

		#endregion
	}

	public partial class PositionListViewModel : BaseGangedViewModel
	{
		#region Field

		/// <summary>
		/// Set by InitOnLoad; gates ReceiveGangedMsg.
		/// </summary>
		private bool _inited;

        /// <summary>
        /// 界面接口
        /// </summary>
		private IPositionList _view;
		/// <summary>
		/// Backing text for FilterInfo; empty means the bare title is shown.
		/// </summary>
		private string filterInfo = string.Empty;
		private List<PositionSizeEntity> _selectedPositionSizes;
		/// <summary>
		/// Null means no code-type restriction; set by the two code-type filter methods.
		/// </summary>
		private List<string> choseCodeTypeList;
		private DelegateCommand<PositionSizeEntity> _showCoverPositionCmd;
		private DelegateCommand<PositionSizeEntity> _showPositionCalculatorCmd;
		private DelegateCommand _showBatchOrderCmd;
		private DelegateCommand _selectPositionSizeCmd;
		private DelegateCommand<bool?> _checkAllPositionCmd;
		private DelegateCommand<bool> _checkAllLongPositionCmd;
		private DelegateCommand<bool> _checkAllShortPositionCmd;
		private DelegateCommand<object> _addCustomQuoteCmd;
		private DelegateCommand _addToBatchOrderCmd;
		private DelegateCommand _addToBatchOrderWeightCmd;
		private DelegateCommand _showKLineChartCmd;
		private DelegateCommand _showTimeSharingCmd;
		private DelegateCommand _showHistoryPostionCmd;
		private DelegateCommand _showPlaceOrderCmd;
		private DelegateCommand<object> _restoreDefaultLayoutCmd;
		/// <summary>
		/// When true, FilterHandler skips account filtering.
		/// </summary>
		private bool m_bHistory;

		#endregion

		#region Propertys

		/// <summary>
		/// Each command is created on first get and the same instance is returned afterwards.
		/// </summary>
		public DelegateCommand<PositionSizeEntity> ShowCoverPositionCmd
		{
			get
			{
				return _showCoverPositionCmd ?? (_showCoverPositionCmd = new DelegateCommand<PositionSizeEntity>(ShowCoverPositionCmdExecute));
			}
		}

		public DelegateCommand<PositionSizeEntity> ShowPositionCalculatorCmd
		{
			get
			{
				return _showPositionCalculatorCmd ?? (_showPositionCalculatorCmd = new DelegateCommand<PositionSizeEntity>(ShowPositionCalculatorCmdExecute));
			}
		}

		public DelegateCommand ShowBatchOrderCmd
		{
			get
			{
				return _showBatchOrderCmd ?? (_showBatchOrderCmd = new DelegateCommand(ShowBatchOrderCmdExecute));
			}
		}

		public DelegateCommand SelectPositionSizeCmd
		{
			get
			{
				return _selectPositionSizeCmd ?? (_selectPositionSizeCmd = new DelegateCommand(SelectPositionSizeCmdExecute));
			}
		}

		public DelegateCommand<bool?> CheckAllPositionCmd
		{
			get
			{
				return _checkAllPositionCmd ?? (_checkAllPositionCmd = new DelegateCommand<bool?>(CheckAllPositionCmdExecute));
			}
		}

		public DelegateCommand<bool> CheckAllLongPositionCmd
		{
			get
			{
				return _checkAllLongPositionCmd ?? (_checkAllLongPositionCmd = new DelegateCommand<bool>(CheckAllLongPositionCmdExecute));
			}
		}

		public DelegateCommand<bool> CheckAllShortPositionCmd
		{
			get
			{
				return _checkAllShortPositionCmd ?? (_checkAllShortPositionCmd = new DelegateCommand<bool>(CheckAllShortPositionCmdExecute));
			}
		}

		public DelegateCommand<object> AddCustomQuoteCmd
		{
			get
			{
				return _addCustomQuoteCmd ?? (_addCustomQuoteCmd = new DelegateCommand<object>(AddCustomQuoteCmdExecute));
			}
		}

		public DelegateCommand AddToBatchOrderCmd
		{
			get
			{
				return _addToBatchOrderCmd ?? (_addToBatchOrderCmd = new DelegateCommand(AddToBatchOrderCmdExecute));
			}
		}

		public DelegateCommand AddToBatchOrderWeightCmd
		{
			get
			{
				return _addToBatchOrderWeightCmd ?? (_addToBatchOrderWeightCmd = new DelegateCommand(AddToBatchOrderWeightCmdExecute));
			}
		}

		public DelegateCommand ShowKLineChartCmd
		{
			get
			{
				return _showKLineChartCmd ?? (_showKLineChartCmd = new DelegateCommand(ShowKLineChartExecute));
			}
		}

		public DelegateCommand ShowTimeSharingCmd
		{
			get
			{
				return _showTimeSharingCmd ?? (_showTimeSharingCmd = new DelegateCommand(ShowTimeSharingExecute));
			}
		}
		public DelegateCommand ShowHistoryPostionCmd
		{
			get
			{
                return _showHistoryPostionCmd ?? (_showHistoryPostionCmd = new DelegateCommand(ShowHistoryPostionCmdExecute));
			}
		}

		public DelegateCommand ShowPlaceOrderCmd
		{
			get
			{
				return _showPlaceOrderCmd ?? (_showPlaceOrderCmd = new DelegateCommand(ShowPlaceOrderExecute));
			}
		}

		public DelegateCommand<object> RestoreDefaultLayoutCmd
		{
			get
			{
				return _restoreDefaultLayoutCmd ?? (_restoreDefaultLayoutCmd = new DelegateCommand<object>(RestoreDefaultLayoutCmdExecute));
			}
		}

		#endregion
	}

	public partial class PositionListViewModel
	{
		/// <summary>
		/// Null means no code filter; an empty list filters out every row.
		/// </summary>
		private List<NativeCodeID> choseCodeList;

		/// <summary>
		///     当前选中代码列表
		/// </summary>
		public List<NativeCodeID> ChoseCodeList
		{
			get
			{
				return choseCodeList;
			}
			set
			{
				choseCodeList = value;
				// Refreshes the title only; it does not reload data.
				FilterInfo = GetFilterInfo(choseCodeList, choseTradeAccount);
			}
		}

		private NativeTradeAccountID choseTradeAccount;

		/// <summary>
		///     当前选中账户
		/// </summary>
		public NativeTradeAccountID ChoseTradeAccount
		{
			get
			{
				return choseTradeAccount;
			}
			set
			{
				choseTradeAccount = value;
				FilterInfo = GetFilterInfo(choseCodeList, choseTradeAccount);
			}
		}

		/// <summary>
		///     过滤合约筛选条件提示
		/// </summary>
		public string FilterInfo
		{
			get
			{
				// Substitutes the title when empty and stores it back without raising a change.
				filterInfo = string.IsNullOrEmpty(filterInfo) ? "持仓列表" : filterInfo;
				return filterInfo;
			}
			set
			{
				filterInfo = value;
				RaisePropertyChanged("FilterInfo");
			}
		}

		/// <summary>
		///     持平/持仓布局
		/// </summary>
		private bool isShowCoveredPosition = true;

		/// <summary>
		///     持平/持仓设置关联属性
		/// </summary>
		[XmlIgnore]
		public bool IsShowCoveredPosition
		{
			get
			{
				return isShowCoveredPosition;
			}
			// Reloads at once, so the flat-position rule in FilterHandler takes effect
			// immediately.
			set
			{
				isShowCoveredPosition = value;
				RaisePropertyChanged("IsShowCoveredPosition");

				LoadPositionData();
			}
		}

		/// <summary>
		///     是否在布局上显示无持仓
		/// </summary>
		private bool isShowNotFill = true;

		/// <summary>
		///     无持仓设置关联属性
		/// </summary>
		[XmlIgnore]
		public bool IsShowNotFill
		{
			get
			{
				return isShowNotFill;
			}
			// Reloads at once for the unfilled-row rule.
			set
			{
				isShowNotFill = value;
				RaisePropertyChanged("IsShowNotFill");

				LoadPositionData();
			}
		}

		/// <summary>
		///     是否显示指定代码类型
		/// </summary>
		private bool isShowCodeTypePosition;

		/// <summary>
		///     指定代码类型设置关联属性
		/// </summary>
		[XmlIgnore]
		public bool IsShowCodeTypePosition
		{
			get
			{
				return isShowCodeTypePosition;
			}
			// Unlike the two flags above, this setter does not reload.
			set
			{
				isShowCodeTypePosition = value;
				RaisePropertyChanged("IsShowCodeTypePosition");
			}
		}

		/// <summary>
		///     所有修改开始时间
		/// </summary>
		private bool isAllModifyStartDate;

		public bool IsAllModifyStartDate
		{
			get
			{
				return isAllModifyStartDate;
			}
			set
			{
				isAllModifyStartDate = value;
				RaisePropertyChanged("IsAllModifyStartDate");
			}
		}

		/// <summary>
		///     自定义字段集合
		/// </summary>
		private List<QuoteFieldName> quoteFieldNames;

		public List<QuoteFieldName> QuoteFieldNames
		{
			get
			{
				// Built once from GetQuoteFieldNameList on first read.
				return quoteFieldNames ?? (quoteFieldNames = QuoteFieldName.GetQuoteFieldNameList());
			}
			set
			{
				quoteFieldNames = value;
				RaisePropertyChanged("QuoteFieldName");
			}
		}

		/// <summary>
		///     当前标志位
		/// </summary>
		private QuoteFieldName selectedCodeType;

		public QuoteFieldName SelectedCodeType
		{
			get
			{
				// Looks up the globally configured code type. If nothing matches it stays null,
				// and the lookup repeats on the next get.
				if (selectedCodeType == null)
				{
					selectedCodeType = QuoteFieldNames.Find((it) => it.FieldID == SysGlobals.GlSysSettings.SysTradeSettings.PositionSizeCodeType);
				}

				return selectedCodeType;
			}
			set
			{
				// A non-null value is written to the global setting and pushed to the data center.
				// The list then reloads even for null.
				selectedCodeType = value;
				RaisePropertyChanged("SelectedCodeType");
				if (selectedCodeType != null)
				{
					SysGlobals.GlSysSettings.SysTradeSettings.PositionSizeCodeType = selectedCodeType.FieldID;
					DataManager.Instance.DataCenter.PsData.SetPositionSizeCodeType(selectedCodeType.FieldID);
				}
				LoadPositionData();
			}
		}

		/// <summary>
		///     交易区域
		/// </summary>
		public TBTradeRegion TradeRegion{ get; set; }

		/// <summary>
		///     显示样式
		/// </summary>
		[XmlIgnore]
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

				// The global display setting is written only when it differs from the new value.
				if (displayType != SysGlobals.GlSysSettings.SysTradeSettings.DataListDisplayType)
				{
					SysGlobals.GlSysSettings.SysTradeSettings.DataListDisplayType = displayType;
				}
			}
		}

		private EDisplayType displayType;

		/// <summary>
		///     持仓账户显示模式
		/// </summary>
		public EShowTradeAccountMode ShowTradeAccountMode
		{
			// Set only by the constructor; FilterPositionSizeList and RefreshPositionData read its
			// Stock and Future flags.
			get; private set;
		}

		public bool IsHistory
		{
			get
			{
				return m_bHistory;
			}
		}
	}
}
