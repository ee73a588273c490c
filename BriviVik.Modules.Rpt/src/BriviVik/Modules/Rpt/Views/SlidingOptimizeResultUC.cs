using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using FixedStyle = DevExpress.XtraGrid.Columns.FixedStyle;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Specialized;
using System.Windows.Forms;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Rpt.Views;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using BriviVik.Modules.Rpt.Views;
using BriviVik.Modules.Services;
using ZenleTec.Services.Model.GoodsProperty;
using BriviVik.Modules.Entities;

using CyvaNix.Common;
using CyvaNix.Log;

using System.Threading.Tasks;

namespace BriviVik.Modules.Rpt.Views
{
	public partial class SlidingOptimizeResultUC : BaseUserControl, ICleanup, IWorkspacePart, IOptmizeResultView
	{
		#region Members
		/// <summary>
		/// Filled by the collection change handlers and drained by Timer_Tick on the UI thread.
		/// ConcurrentQueue lets the handlers enqueue from whatever thread raises the event.
		/// </summary>
		internal ConcurrentQueue<CombiRptChangeInfo> UnitsChangeQueue { get; private set; } = new ConcurrentQueue<CombiRptChangeInfo>();
		/// <summary>
		/// Drained after the structural queue in every tick. An update for a row that is not in the
		/// cache yet is skipped.
		/// </summary>
		internal ConcurrentQueue<CombiRptPropertyChangeInfo> PropertyChangeQueue { get; private set; } = new ConcurrentQueue<CombiRptPropertyChangeInfo>();
		/// <summary>
		/// DevExpress控件的刷新耗时还有很大的优化余地,这里需要控制耗时
		/// </summary>
		Stopwatch watchRefresh = new Stopwatch();
		/// <summary>
		/// Holds the nine N columns in creation order: N1 average, loss, gain, then N2 and N3.
		/// RefreshNColsTexts maps setting keys onto them by this order.
		/// </summary>
		private List<TreeListColumn> m_NCols = new List<TreeListColumn>();
		BindingSource m_bsVM = new BindingSource();
		Timer timer;
		SlidingTreeListUIHelper treeListUIHelper;
		/// <summary>
		/// Keyed by the CSlidingArgOptimizeData.Key of each top-level row. The row's children are
		/// kept in its Childs, keyed by Index.
		/// </summary>
		Dictionary<long, SlidingCombiRptListNodeInfo> htCacheTreeListNode = new Dictionary<long, SlidingCombiRptListNodeInfo>();
		private bool m_unload = false;
		bool m_loaded = false;
		#endregion
		
		#region UI Method
		public SlidingOptimizeResultUC()
		{
			InitializeComponent();
			barDockControlTop.Visible = false;

			ModuleItemInfo = ModuleItemConstant.SlidingOptimizeResulView.Clone() as ModuleItem;

			ControlModel = new OptimizeResultViewModel();

			if (!DesignMode)
			{
				CreateColumns();
				BindData();
			}

			// The 250 ms tick drives queue draining. It starts here but does no work until OnLoad.
			timer = new Timer { Interval = 250 };
			timer.Tick += Timer_Tick;
			timer.Start();

			ControlAutoSize();
		}

		private void ControlAutoSize()
		{
			ControlAppearance.ControlAutoSize(this, false, true, false, false);
		}

		/// <summary>
		/// This is a WinForms timer, so ticks run on the UI thread, and that is where queued
		/// changes reach the tree. The timer is stopped while working and restarted in finally, so
		/// the 250 ms interval counts from the end of each batch, and draining goes on after a
		/// logged exception. Nothing is processed until OnLoad has set m_loaded.
		/// </summary>
		private void Timer_Tick(object sender, EventArgs e)
		{
			if (!m_loaded)
				return;
			timer.Stop();

			try
			{
				HandleNodeChange();
				HandlePropertyChanged();
			}
			catch (Exception ex)
			{
				Logger.Error("SlidingOptimizeResultUC.Timer_Tick 发生异常:", ex);
			}
			finally
			{
				timer.Start();
			}
		}

		#region 列处理
		private TreeListColumn CreateColumn(string filename, string caption, int visibleindex, int width)
		{
			TreeListColumn tc = new TreeListColumn();
			tlSpace.Columns.Add(tc);
			SetColumn(tc, filename, caption, visibleindex, width);
			return tc;
		}

		private void SetColumn(TreeListColumn treeListColumn, string filename, string caption, int visibleindex, int width)
		{
			treeListColumn.Caption = caption;
			treeListColumn.FieldName = filename;
			treeListColumn.Name = $"col{filename}";
			treeListColumn.OptionsColumn.AllowEdit = false;
			treeListColumn.OptionsColumn.AllowMove = false;
			treeListColumn.Visible = true;
			treeListColumn.VisibleIndex = visibleindex++;
			treeListColumn.Width = width;
		}

		private TreeListColumn CreateSummaryColumn(string filename, string caption, int visibleindex, int width)
		{
			TreeListColumn tc = new TreeListColumn();
			tlSpace.Columns.Add(tc);
			tc.Caption = caption;
			tc.FieldName = filename;
			tc.Name = $"col{filename}";
			tc.OptionsColumn.AllowEdit = false;
			tc.OptionsColumn.AllowMove = false;
			tc.SummaryFooter = SummaryItemType.Custom;
			tc.SummaryFooterStrFormat = "{0}";
			tc.Visible = true;
			tc.VisibleIndex = visibleindex++;
			tc.Width = width;

			return tc;
		}

		/// <summary>
		/// The cell text uses FormatString "N" plus digit, and the footer uses the same precision,
		/// for example "{0:N2}" for a digit of 2. Because SummaryFooter is Custom, the footer value
		/// itself comes from GetCustomSummaryValue.
		/// </summary>
		private TreeListColumn CreateNumericSummaryColumn(string filename, string caption, int visibleindex, int width, int digit)
		{
			TreeListColumn tc = new TreeListColumn();
			tlSpace.Columns.Add(tc);
			tc.AppearanceCell.Options.UseTextOptions = true;
			tc.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
			tc.Caption = caption;
			tc.FieldName = filename;
			tc.Format.FormatString = $"N{digit}";
			tc.Format.FormatType = FormatType.Numeric;
			tc.Name = $"col{filename}";
			tc.OptionsColumn.AllowEdit = false;
			tc.OptionsColumn.AllowMove = false;
			tc.SummaryFooter = SummaryItemType.Custom;
			tc.SummaryFooterStrFormat = "{0:N" + digit + "}";
			tc.Visible = true;
			tc.VisibleIndex = visibleindex++;
			tc.Width = width;

			return tc;
		}

		/// <summary>
		/// Seq must stay the first column: Columns[0] is frozen, it shows glyph 0, and
		/// HandleRefreshOptimizeColumns inserts right after it at index 1.
		/// </summary>
		private void CreateColumns()
		{
			int iVisibleIndex = 0;
			((ISupportInitialize)tlSpace).BeginInit();
			tlSpace.OptionsView.AutoWidth = false;

			//Seq
			var col = CreateColumn("Seq", "序号", iVisibleIndex++, 80);
			col.ImageIndex = 0;

			//递进时间段列表
			CreateColumn("TimeDesc", "时间段", iVisibleIndex++, 240);

			CreateNumericSummaryColumn("dInitCapital", "初始资金", iVisibleIndex++, 100, 2);
			CreateNumericSummaryColumn("dNetValue", "净值", iVisibleIndex++, 70, 4);
			CreateNumericSummaryColumn("dNetProfit", "净利润", iVisibleIndex++, 100, 2);
			CreateNumericSummaryColumn("dAnnualYieldRate", "年化收益率%", iVisibleIndex++, 80, 2);
			CreateNumericSummaryColumn("dMaxAvgPositionLever", "最大开仓杠杆", iVisibleIndex++, 70, 4);
			CreateNumericSummaryColumn("dMaxAvgPositionValue", "最大开仓市值", iVisibleIndex++, 100, 2);
			CreateNumericSummaryColumn("dMaxRetracement", "最大回撤值", iVisibleIndex++, 60, 2);
			CreateNumericSummaryColumn("dNetValueMaxRetracementRate", "最大回撤率%", iVisibleIndex++, 70, 2);
			CreateNumericSummaryColumn("dSharpRatio", "夏普比率", iVisibleIndex++, 70, 4);
			CreateNumericSummaryColumn("dRevenueRiskRatio", "年化收益风险比", iVisibleIndex++, 70, 4);
			CreateNumericSummaryColumn("dAdjustProfitRiskRate", "调整收益风险比", iVisibleIndex++, 70, 4);

			CreateNumericSummaryColumn("nTradeCount", "交易次数", iVisibleIndex++, 70, 0);
			CreateNumericSummaryColumn("dWinRate", "胜率%", iVisibleIndex++, 60, 2);
			CreateNumericSummaryColumn("dAvgNetProfit", "平均利润", iVisibleIndex++, 80, 2);
			CreateNumericSummaryColumn("dAvgNetProfitRateByOpenValue", "平均利润率%", iVisibleIndex++, 80, 2);
			CreateNumericSummaryColumn("dTotalGain", "总盈利", iVisibleIndex++, 60, 2);
			CreateNumericSummaryColumn("dTotalLoss", "总亏损", iVisibleIndex++, 60, 2);
			CreateNumericSummaryColumn("dGainLossRate", "盈亏比", iVisibleIndex++, 60, 4);
			CreateNumericSummaryColumn("dProfitFactor", "盈利因子", iVisibleIndex++, 60, 4);
			CreateNumericSummaryColumn("dGainRateFactorByOpenValue", "盈利率因子", iVisibleIndex++, 70, 4);
			CreateNumericSummaryColumn("dGainLossRateRatioByOpenValue", "盈亏率比", iVisibleIndex++, 60, 4);
			CreateNumericSummaryColumn("dOddsRateByOpenValue", "胜算率%", iVisibleIndex++, 70, 2);
			CreateNumericSummaryColumn("dDayAvgYieldRate", "日均收益率%%", iVisibleIndex++, 100, 2);
			CreateNumericSummaryColumn("dDayMaxLossRate", "日最大亏损率%%", iVisibleIndex++, 100, 2);
			CreateNumericSummaryColumn("dDayMaxGainRate", "日最大盈利率%%", iVisibleIndex++, 100, 2);
			CreateNumericSummaryColumn("dWeekAvgYieldRate", "周均收益率%%", iVisibleIndex++, 100, 2);
			CreateNumericSummaryColumn("dWeekMaxLossRate", "周最大亏损率%%", iVisibleIndex++, 100, 2);
			CreateNumericSummaryColumn("dWeekMaxGainRate", "周最大盈利率%%", iVisibleIndex++, 100, 2);
			CreateNumericSummaryColumn("dMonthAvgYieldRate", "月均收益率%%", iVisibleIndex++, 100, 2);
			CreateNumericSummaryColumn("dMonthMaxLossRate", "月最大亏损率%%", iVisibleIndex++, 100, 2);
			CreateNumericSummaryColumn("dMonthMaxGainRate", "月最大盈利率%%", iVisibleIndex++, 100, 2);
			CreateNumericSummaryColumn("dTradeCost", "交易成本", iVisibleIndex++, 90, 2);
			CreateNumericSummaryColumn("nTradeDays", "交易日数", iVisibleIndex++, 60, 0);

			m_NCols.Add(CreateNumericSummaryColumn("dN1AvgYieldRate", "近1平均收益率%%", iVisibleIndex++, 100, 2));
			m_NCols.Add(CreateNumericSummaryColumn("dN1MaxLossRate", "近1最大亏损率%%", iVisibleIndex++, 100, 2));
			m_NCols.Add(CreateNumericSummaryColumn("dN1MaxGainRate", "近1最大盈利率%%", iVisibleIndex++, 100, 2));
			m_NCols.Add(CreateNumericSummaryColumn("dN2AvgYieldRate", "近2平均收益率%%", iVisibleIndex++, 100, 2));
			m_NCols.Add(CreateNumericSummaryColumn("dN2MaxLossRate", "近2最大亏损率%%", iVisibleIndex++, 100, 2));
			m_NCols.Add(CreateNumericSummaryColumn("dN2MaxGainRate", "近2最大盈利率%%", iVisibleIndex++, 100, 2));
			m_NCols.Add(CreateNumericSummaryColumn("dN3AvgYieldRate", "近3平均收益率%%", iVisibleIndex++, 100, 2));
			m_NCols.Add(CreateNumericSummaryColumn("dN3MaxLossRate", "近3最大亏损率%%", iVisibleIndex++, 100, 2));
			m_NCols.Add(CreateNumericSummaryColumn("dN3MaxGainRate", "近3最大盈利率%%", iVisibleIndex++, 100, 2));

			tlSpace.Columns[0].Fixed = FixedStyle.Left;
			((ISupportInitialize)tlSpace).EndInit();
		}

		/// <summary>
		/// Captions come from the setting keys by position. Extra keys are ignored, and columns
		/// beyond the number of keys keep their caption and visibility. All mapped columns are
		/// shown or hidden together by EnableLatestSettings. Nothing changes while
		/// CalcSettingBackup is null.
		/// </summary>
		private void RefreshNColsTexts()
		{
			if (ControlModel?.CalcSettingBackup == null)
			{
				return;
			}

			List<string> keys = ControlModel.CalcSettingBackup.GetLatestSettingKeys();
			bool enable = ControlModel.CalcSettingBackup.EnableLatestSettings;
			for (int i = 0; i < m_NCols.Count && i < keys.Count; i++)
			{
				m_NCols[i].Caption = keys[i];
				m_NCols[i].Visible = enable;
			}
		}

		/// <summary>
		/// The arguments are the counts from before the change, because the view model already
		/// holds the new columns. Optimize columns sit right after Seq, so the old ones are removed
		/// by taking index 1 repeatedly. Target columns sit at the end and are removed from the
		/// last index. Example: with 3 old optimize columns, index 1 is removed three times and
		/// TimeDesc moves back to index 1.
		/// </summary>
		private void HandleRefreshOptimizeColumns(int oldoptimizecolumnscount, int oldtargetcolcount)
		{
			//移除优化列,注意:旧值
			if (oldoptimizecolumnscount > 0)
			{
				while (oldoptimizecolumnscount > 0)
				{
					tlSpace.Columns.RemoveAt(1);
					--oldoptimizecolumnscount;
				}
			}

			if (oldtargetcolcount > 0)
			{
				while (oldtargetcolcount > 0)
				{
					tlSpace.Columns.RemoveAt(tlSpace.Columns.Count - 1);
					--oldtargetcolcount;
				}
			}


			var vm = ControlModel;

			int visibleindex = 1;
			// "N" plus OptimizeColDigit. For example, a digit of 3 gives "N3", and 1.23456 is
			// shown as 1.235.
			string N = $"N{ControlModel.OptimizeColDigit}";

			// New columns are inserted from index 1 upward in the order of OptimizeColumns, with
			// Key as the caption and Value as the field name. They push TimeDesc and the metric
			// columns to the right.
			foreach (var kv in vm.OptimizeColumns)
			{
				var col = tlSpace.Columns.Insert(visibleindex);
				SetColumn(col, kv.Value, kv.Key, visibleindex++, 80);
				col.Format.FormatString = N;
				col.Format.FormatType = FormatType.Numeric;
				// The test runs after visibleindex++, so only the columns placed at indexes 1 to 4
				// are frozen with Seq. With 6 optimize columns, 4 are frozen and 2 scroll.
				if (visibleindex < 6)
					col.Fixed = FixedStyle.Left;
			}

			//按重新排列的列名再次生成数据字段
			treeListUIHelper.RefreshDt(tlSpace, vm.OptimizeColumns, null);
		}

		#endregion

		public void RefreshTotal()
		{
		}

		void HandleCloseView()
		{
			// The caption binding goes through m_bsVM to the view model and is cleared before the
			// document is removed.
			this.barStatusItem.DataBindings.Clear();
			AppHelper.CMainForm.RemoveDocumentByControl(this);
		}

		public void SetCurrentRow(int nRow)
		{
		}

		#endregion

		#region BindingEvent 把事件变成线程稳定的(主UI线程)
		#region 属性绑定

		private void BindData()
		{
			m_bsVM.DataSource = ControlModel;

			treeListUIHelper = new SlidingTreeListUIHelper(tlSpace);
			barStatusItem.AutoSize = BarStaticItemSize.Spring;

			barStatusItem.DataBindings.Add(
				  "Caption"
				, m_bsVM
				, "LoadStatusInfo"
				, false
				, DataSourceUpdateMode.OnPropertyChanged
				);

			// Double-click is left free for opening reports instead of expanding rows.
			tlSpace.OptionsBehavior.AllowExpandOnDblClick = false;
			tlSpace.OptionsBehavior.ReadOnly = true;
			tlSpace.OptionsBehavior.AutoScrollOnSorting = false;	//修正点击栏位标题进行排序 自动滚动到第一行, 由于用户界面是从第2行开始的,体验不爽
			tlSpace.OptionsView.AutoWidth = false;					//支持冻结列
			tlSpace.OptionsSelection.KeepSelectedOnClick = false;
			tlSpace.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
			tlSpace.OptionsSelection.MultiSelect = true;
			tlSpace.OptionsSelection.EnableAppearanceFocusedCell = false;	//选中的单元格无蓝色边框
			tlSpace.OptionsSelection.SelectNodesOnRightClick = false;		//允许右键菜单生效
			tlSpace.OptionsMenu.EnableColumnMenu = false;
			tlSpace.OptionsMenu.EnableFooterMenu = false;
			tlSpace.OptionsView.ShowIndicator = false;
			tlSpace.FixedLineWidth = 1;

			tlSpace.CustomDrawEmptyArea += (sender, e) =>
			{
				TreeList tree = sender as TreeList;

				int top = e.EmptyRows.Y;
				int xleft = e.EmptyRows.X;
				int xright = e.EmptyRows.X + e.EmptyRows.Width;
				int bottom = e.EmptyRows.Height + e.EmptyRows.Y;

				Pen p = Pens.LightGray;


				int right = 0;
				int dataSrcCellIndex = 0;

				//遍历找到进入回测的那个分割栏位
				foreach (ColumnInfo colinfo in tree.ViewInfo.ColumnsInfo.Columns)
				{
					if (colinfo.Column != null && colinfo.Column.FieldName == "strDataSrc")
					{
						right = colinfo.Bounds.Right;
						dataSrcCellIndex = colinfo.CellIndex;
					}
				}

				foreach (ColumnInfo colinfo in tree.ViewInfo.ColumnsInfo.Columns)
				{
					int x = colinfo.Bounds.X - 1;
					// Columns are visited left to right, so the loop stops at the first one that
					// starts past the empty area.
					if (x > xright)
						break;
					if (colinfo.Column == null || colinfo.CellIndex <= dataSrcCellIndex || x >= right)
					{
						e.Cache.Graphics.DrawLine(p, x, top, x, bottom);
					}
				}
				// Suppresses the default painting of the empty area, so the lines drawn above are
				// all that appears there.
				e.Handled = true;
			};

			tlSpace.GetCustomSummaryValue += TlSpace_GetCustomSummaryValue;		//结束行自定义值
			tlSpace.NodeCellStyle += TlSpace_NodeCellStyle;						//设置指定单元格的格式

			tlSpace.CustomDrawFooterCell += TlSpace_CustomDrawFooterCell;		//用绘制来解决手动修改footer时的样式

			tlSpace.MouseDoubleClick += TlSpace_MouseDoubleClick;

			tlSpace.BeforeExpand += TlSpace_BeforeExpand;

			tlSpace.MouseUp += TlSpace_MouseUp;

			//数据变更
			ControlModel.CombiRptList.CollectionChanged += CombiRptList_CollectionChanged;
		}
		#endregion tlSpace 结点变化的绑定(技术指标,资金曲线,参数值,线段法)
		/// <summary>
		/// Applies queued row and child changes in arrival order inside one unbound load, for about
		/// 200 ms per tick at most. Row and child changes share one FIFO queue, so a row's Add is
		/// applied before its children's Adds. A child Add whose parent key is not cached yet is
		/// ignored.
		/// </summary>
		private void HandleNodeChange()
		{
			if (!UnitsChangeQueue.TryDequeue(out CombiRptChangeInfo changeInfo))
			{
				return;
			}

			watchRefresh.Restart();
			tlSpace.BeginUnboundLoad();
			try
			{
			while (true)
			{
				switch (changeInfo.NodeType)
				{
					case eNodeType.NodeType_Total:
						HandleCombiRptNodeChange(changeInfo.EventData);
						break;
					case eNodeType.NodeType_Detail:
						HandleGoodsNodeChanged(changeInfo.EventData);
						break;
				}
				// The stopwatch is paused while the exit test runs and resumed below, so only the
				// time spent applying changes counts against the 200 ms budget.
				watchRefresh.Stop();
				// The time check comes first on purpose. Once 200 ms are spent, the loop breaks
				// without calling TryDequeue, so no change that was taken off the queue is
				// dropped. With the operands swapped, one item would be dequeued and then lost.
				// Whatever is left is handled on the next tick.
				if (watchRefresh.ElapsedMilliseconds > 200 || !UnitsChangeQueue.TryDequeue(out changeInfo))    //加载耗时较长时先显示,剩余的下次再处理
					break;
				watchRefresh.Start();
			}
			}
			finally
			{
				tlSpace.EndUnboundLoad();
			}
		}


		/// <summary>
		/// Drains the whole property queue with no time budget, inside BeginUpdate/EndUpdate, so
		/// the tree repaints once per batch.
		/// </summary>
		private void HandlePropertyChanged()
		{
			if (!PropertyChangeQueue.TryDequeue(out CombiRptPropertyChangeInfo changeInfo))
			{
				return;
			}
			tlSpace.BeginUpdate();
			do
			{
				HandlePropertyChanged(changeInfo.Sender, changeInfo.EventData);
			} while (PropertyChangeQueue.TryDequeue(out changeInfo));

			tlSpace.EndUpdate();
		}

		/// <summary>
		/// Subscriptions are made here, on the raising thread, while the tree change itself is
		/// queued for the UI thread. Reset is queued like any other action, and its unsubscribing
		/// happens when the queue is drained, through the cache. Other actions are logged and still
		/// queued, but HandleCombiRptNodeChange applies nothing for them.
		/// </summary>
		void CombiRptList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (var item in e.NewItems)
					{
						if (item is ZenleTec.Modules.Entities.Rpt.CArgOptimalData)
						{
							(item as CArgOptimalData).PropertyChanged += CombiRptList_PropertyChanged;
							(item as CArgOptimalData).Childs.CollectionChanged += TreeGoods_CollectionChanged;
							foreach (CSlidingArgOptimizeData child in (item as CArgOptimalData).Childs)
								child.PropertyChanged += TreeGoods_PropertyChanged;
						}
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					foreach (var item in e.OldItems)
					{
						if (item is ZenleTec.Modules.Entities.Rpt.CArgOptimalData)
						{
							(item as CArgOptimalData).PropertyChanged -= CombiRptList_PropertyChanged;
							(item as CArgOptimalData).Childs.CollectionChanged -= TreeGoods_CollectionChanged;
							foreach (CSlidingArgOptimizeData child in (item as CArgOptimalData).Childs)
								child.PropertyChanged -= TreeGoods_PropertyChanged;
						}
					}
					break;
				case NotifyCollectionChangedAction.Reset:
					break;
				default:
					Logger.Info($"SlidingOptimizeResul.CombiRptList_CollectionChanged :{e.Action} NoHandled");
					break;
			}
			UnitsChangeQueue.Enqueue(new CombiRptChangeInfo { NodeType = eNodeType.NodeType_Total, EventData = e });
		}

		/// <summary>
		/// Keeps htCacheTreeListNode in step with CombiRptList. Keys come from
		/// CSlidingArgOptimizeData.Key, so every top-level item is cast to that type. A key that is
		/// already cached is not added a second time.
		/// </summary>
		void HandleCombiRptNodeChange(NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (object item in e.NewItems)
					{
						if (item is ZenleTec.Modules.Entities.Rpt.CArgOptimalData)
						{
							CArgOptimalData modelchanged = item as CArgOptimalData;
							if (!htCacheTreeListNode.ContainsKey((modelchanged as CSlidingArgOptimizeData).Key))
							{
								TreeListNode node = tlSpace.AppendNode(
									treeListUIHelper.ConvertToRowData(modelchanged)
									, null
									, modelchanged
									);
								var _newinfo = new SlidingCombiRptListNodeInfo { Key = (modelchanged as CSlidingArgOptimizeData).Key, Data = modelchanged, Node = node };
								htCacheTreeListNode.Add((modelchanged as CSlidingArgOptimizeData).Key, _newinfo);
								// Child rows are not built here. Each child is only recorded with
								// Node null, and HasChildren shows the expand button so that
								// BeforeExpand can build the children on first expand. A repeated
								// Index keeps the first record.
								foreach (CSlidingArgOptimizeData child in modelchanged.Childs)
								{
									if (!_newinfo.Childs.ContainsKey(child.Index))
									{
										_newinfo.Childs.Add(child.Index, new SlidingTreeGoodsListNodeInfo { Data = child, Node = null });
									}
								}

								//有子项时显示展开按钮
								node.HasChildren = modelchanged.Childs.Count > 0;
							}

						}
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					foreach (object item in e.OldItems)
					{
						if (item is ZenleTec.Modules.Entities.Rpt.CArgOptimalData)
						{
							CArgOptimalData modelchanged = item as CArgOptimalData;
							if (htCacheTreeListNode.ContainsKey((modelchanged as CSlidingArgOptimizeData).Key))
							{
								SlidingCombiRptListNodeInfo info = htCacheTreeListNode[(modelchanged as CSlidingArgOptimizeData).Key];

								info.Node.Tag = null;
								tlSpace.Nodes.Remove(info.Node);
								htCacheTreeListNode.Remove((modelchanged as CSlidingArgOptimizeData).Key);
							}
						}
					}
					break;
				// Reset arguments carry no OldItems, so the cache is the only record of what was
				// subscribed. Handlers are removed through it before the tree and the cache are
				// cleared.
				case NotifyCollectionChangedAction.Reset:
					{
						foreach (SlidingCombiRptListNodeInfo info in htCacheTreeListNode.Values)
						{
							info.Data.PropertyChanged -= CombiRptList_PropertyChanged;
							info.Data.Childs.CollectionChanged -= TreeGoods_CollectionChanged;
							foreach (KeyValuePair<int, SlidingTreeGoodsListNodeInfo> gData in info.Childs)
							{
								gData.Value.Data.PropertyChanged -= TreeGoods_PropertyChanged;
								gData.Value.Node = null;
							}
							info.Node = null;
						}
						tlSpace.Nodes.Clear();
						htCacheTreeListNode.Clear();

						break;
					}
			}
		}

		/// <summary>
		/// Same pattern for the child lists: subscribe here, apply the tree change later from the
		/// queue. Reset lands in the logged branch, and HandleGoodsNodeChanged ignores its queued
		/// change.
		/// </summary>
		private void TreeGoods_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (var item in e.NewItems)
					{
						if (item is ZenleTec.Modules.Entities.Rpt.CSlidingArgOptimizeData)
						{
							(item as CSlidingArgOptimizeData).PropertyChanged += TreeGoods_PropertyChanged;
						}
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					foreach (var item in e.OldItems)
					{
						if (item is ZenleTec.Modules.Entities.Rpt.CSlidingArgOptimizeData)
						{
							(item as CSlidingArgOptimizeData).PropertyChanged -= TreeGoods_PropertyChanged;
						}
					}
					break;
				default:
					Logger.Info($"SlidingOptimizeResul.TreeGoods_CollectionChanged :{e.Action} NoHandled");
					break;
			}
			UnitsChangeQueue.Enqueue(new CombiRptChangeInfo { NodeType = eNodeType.NodeType_Detail, EventData = e });
		}

		/// <summary>
		/// A child finds its parent through the shared Key and is identified within that parent by
		/// Index. A child whose parent is not cached, or whose Index is already recorded, is
		/// ignored. Until the parent has been expanded, only the record is kept, with Node null.
		/// </summary>
		private void HandleGoodsNodeChanged(NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (var item in e.NewItems)
					{
						if (item is ZenleTec.Modules.Entities.Rpt.CSlidingArgOptimizeData)
						{
							CSlidingArgOptimizeData model = item as CSlidingArgOptimizeData;
							if (htCacheTreeListNode.ContainsKey(model.Key))
							{
								SlidingCombiRptListNodeInfo combiInfo = htCacheTreeListNode[model.Key];
								TreeListNode msnode = null;
								if (!combiInfo.Node.HasChildren)
								{
									// Set even when no child node is built, so a row that started
									// without children gets an expand button.
									combiInfo.Node.HasChildren = true;
								}
								if (!combiInfo.Childs.ContainsKey(model.Index))
								{
									if (combiInfo.IsLoadChild)
									{
										// A child inserted at position 0 is moved to the top. An
										// insert at any other position is appended at the end
										// rather than placed at NewStartingIndex.
										if (e.NewStartingIndex == 0)
										{
											msnode = combiInfo.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(model));
											tlSpace.SetNodeIndex(msnode, e.NewStartingIndex);
											msnode.Tag = model;
										}
										else
										{
											msnode = combiInfo.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(model));
											msnode.Tag = model;
										}
									}
									combiInfo.Childs.Add(model.Index, new SlidingTreeGoodsListNodeInfo { Data = model, Node = msnode });
								}
							}
						}
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					foreach (var item in e.OldItems)
					{
						if (item is ZenleTec.Modules.Entities.Rpt.CSlidingArgOptimizeData)
						{
							CSlidingArgOptimizeData model = item as CSlidingArgOptimizeData;
							if (htCacheTreeListNode.ContainsKey(model.Key))
							{
								SlidingCombiRptListNodeInfo combiRptInfo = htCacheTreeListNode[model.Key];
								if (combiRptInfo.Childs.ContainsKey(model.Index))
								{
									TreeListNode node = combiRptInfo.Childs[model.Index].Node;
									if (node != null)
									{
										node.Tag = null;
										combiRptInfo.Node.Nodes.Remove(node);
									}
									combiRptInfo.Childs.Remove(model.Index);
								}
							}
						}
					}
					break;
				default:
					Logger.Info($"SlidingOptimizeResul.TreeGoods_CollectionChanged :{e.Action} NoHandled");
					break;
			}
		}

		private void CombiRptList_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			PropertyChangeQueue.Enqueue(new CombiRptPropertyChangeInfo { Sender = sender, EventData = e });
		}

		private void TreeGoods_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			PropertyChangeQueue.Enqueue(new CombiRptPropertyChangeInfo { Sender = sender, EventData = e });
		}

		#region 各种类型改变,都可以用TreeListHelper中提供的组件方程,我是想提供属性动态类型的字典,指定属性,可以设置
		/// <summary>
		/// Property names double as column field names, so SetValue(e.PropertyName, …) writes into
		/// the column of the same name. A property without a case here is ignored. Updates are
		/// skipped for rows missing from the cache and for children whose node was never built
		/// because the parent has not been expanded. Such children are converted from their Data
		/// when BeforeExpand builds them.
		/// </summary>
		private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender is ZenleTec.Modules.Entities.Rpt.CArgOptimalData)
			{
				CArgOptimalData model = sender as CArgOptimalData;
				if (!htCacheTreeListNode.ContainsKey((model as CSlidingArgOptimizeData).Key))
					return;
				TreeListNode node = htCacheTreeListNode[(model as CSlidingArgOptimizeData).Key].Node;

				switch (e.PropertyName)
				{
					case CArgOptimalData.PropertyNames.Seq:
						node.SetValue(e.PropertyName, model.Seq);
						break;
					case COutlineRptData.PropertyNames.dInitCapital:
						node.SetValue(e.PropertyName, model.dInitCapital);
						break;
					case COutlineRptData.PropertyNames.dNetValue:
						node.SetValue(e.PropertyName, model.dNetValue);
						break;
					case COutlineRptData.PropertyNames.dNetProfit:
						node.SetValue(e.PropertyName, model.dNetProfit);
						break;
					case COutlineRptData.PropertyNames.dAnnualYieldRate:
						node.SetValue(e.PropertyName, model.dAnnualYieldRate);
						break;
					case COutlineRptData.PropertyNames.dMaxAvgPositionLever:
						node.SetValue(e.PropertyName, model.dMaxAvgPositionLever);
						break;
					case COutlineRptData.PropertyNames.dMaxAvgPositionValue:
						node.SetValue(e.PropertyName, model.dMaxAvgPositionValue);
						break;
					case COutlineRptData.PropertyNames.dMaxRetracement:
						node.SetValue(e.PropertyName, model.dMaxRetracement);
						break;
					case COutlineRptData.PropertyNames.dNetValueMaxRetracementRate:
						node.SetValue(e.PropertyName, model.dNetValueMaxRetracementRate);
						break;
					case COutlineRptData.PropertyNames.dSharpRatio:
						node.SetValue(e.PropertyName, model.dSharpRatio);
						break;
					case COutlineRptData.PropertyNames.dRevenueRiskRatio:
						node.SetValue(e.PropertyName, model.dRevenueRiskRatio);
						break;
					case COutlineRptData.PropertyNames.dAdjustProfitRiskRate:
						node.SetValue(e.PropertyName, model.dAdjustProfitRiskRate);
						break;
					case COutlineRptData.PropertyNames.nTradeCount:
						node.SetValue(e.PropertyName, model.nTradeCount);
						break;
					case COutlineRptData.PropertyNames.dWinRate:
						node.SetValue(e.PropertyName, model.dWinRate);
						break;
					case COutlineRptData.PropertyNames.dAvgNetProfit:
						node.SetValue(e.PropertyName, model.dAvgNetProfit);
						break;
					case COutlineRptData.PropertyNames.dAvgNetProfitRateByOpenValue:
						node.SetValue(e.PropertyName, model.dAvgNetProfitRateByOpenValue);
						break;
					case COutlineRptData.PropertyNames.dTotalGain:
						node.SetValue(e.PropertyName, model.dTotalGain);
						break;
					case COutlineRptData.PropertyNames.dTotalLoss:
						node.SetValue(e.PropertyName, model.dTotalLoss);
						break;
					case COutlineRptData.PropertyNames.dGainLossRate:
						node.SetValue(e.PropertyName, model.dGainLossRate);
						break;
					case COutlineRptData.PropertyNames.dProfitFactor:
						node.SetValue(e.PropertyName, model.dProfitFactor);
						break;
					case COutlineRptData.PropertyNames.dGainRateFactorByOpenValue:
						node.SetValue(e.PropertyName, model.dGainRateFactorByOpenValue);
						break;
					case COutlineRptData.PropertyNames.dGainLossRateRatioByOpenValue:
						node.SetValue(e.PropertyName, model.dGainLossRateRatioByOpenValue);
						break;
					case COutlineRptData.PropertyNames.dOddsRateByOpenValue:
						node.SetValue(e.PropertyName, model.dOddsRateByOpenValue);
						break;
					case COutlineRptData.PropertyNames.dDayAvgYieldRate:
						node.SetValue(e.PropertyName, model.dDayAvgYieldRate);
						break;
					case COutlineRptData.PropertyNames.dWeekAvgYieldRate:
						node.SetValue(e.PropertyName, model.dWeekAvgYieldRate);
						break;
					case COutlineRptData.PropertyNames.dMonthAvgYieldRate:
						node.SetValue(e.PropertyName, model.dMonthAvgYieldRate);
						break;
					case COutlineRptData.PropertyNames.dDayMaxLossRate:
						node.SetValue(e.PropertyName, model.dDayMaxLossRate);
						break;
					case COutlineRptData.PropertyNames.dWeekMaxLossRate:
						node.SetValue(e.PropertyName, model.dWeekMaxLossRate);
						break;
					case COutlineRptData.PropertyNames.dMonthMaxLossRate:
						node.SetValue(e.PropertyName, model.dMonthMaxLossRate);
						break;
					case COutlineRptData.PropertyNames.dDayMaxGainRate:
						node.SetValue(e.PropertyName, model.dDayMaxGainRate);
						break;
					case COutlineRptData.PropertyNames.dWeekMaxGainRate:
						node.SetValue(e.PropertyName, model.dWeekMaxGainRate);
						break;
					case COutlineRptData.PropertyNames.dMonthMaxGainRate:
						node.SetValue(e.PropertyName, model.dMonthMaxGainRate);
						break;
					case COutlineRptData.PropertyNames.dN1AvgYieldRate:
						node.SetValue(e.PropertyName, model.dN1AvgYieldRate);
						break;
					case COutlineRptData.PropertyNames.dN2AvgYieldRate:
						node.SetValue(e.PropertyName, model.dN2AvgYieldRate);
						break;
					case COutlineRptData.PropertyNames.dN3AvgYieldRate:
						node.SetValue(e.PropertyName, model.dN3AvgYieldRate);
						break;
					case COutlineRptData.PropertyNames.dN1MaxLossRate:
						node.SetValue(e.PropertyName, model.dN1MaxLossRate);
						break;
					case COutlineRptData.PropertyNames.dN2MaxLossRate:
						node.SetValue(e.PropertyName, model.dN2MaxLossRate);
						break;
					case COutlineRptData.PropertyNames.dN3MaxLossRate:
						node.SetValue(e.PropertyName, model.dN3MaxLossRate);
						break;
					case COutlineRptData.PropertyNames.dN1MaxGainRate:
						node.SetValue(e.PropertyName, model.dN1MaxGainRate);
						break;
					case COutlineRptData.PropertyNames.dN2MaxGainRate:
						node.SetValue(e.PropertyName, model.dN2MaxGainRate);
						break;
					case COutlineRptData.PropertyNames.dN3MaxGainRate:
						node.SetValue(e.PropertyName, model.dN3MaxGainRate);
						break;
					case COutlineRptData.PropertyNames.dTradeCost:
						node.SetValue(e.PropertyName, model.dTradeCost);
						break;
					case COutlineRptData.PropertyNames.nTradeDays:
						node.SetValue(e.PropertyName, model.nTradeDays);
						break;
				}
			}
			else if (sender is ZenleTec.Modules.Entities.Rpt.CSlidingArgOptimizeData)
			{
				CSlidingArgOptimizeData tradeUnit = sender as CSlidingArgOptimizeData;
				if (!htCacheTreeListNode.ContainsKey(tradeUnit.Key))
					return;
				SlidingCombiRptListNodeInfo combiInfo = htCacheTreeListNode[tradeUnit.Key];
				if (!combiInfo.Childs.ContainsKey(tradeUnit.Index))
					return;
				TreeListNode node = combiInfo.Childs[tradeUnit.Index].Node;
				if (node == null)
					return;
				switch (e.PropertyName)
				{
					case COutlineRptData.PropertyNames.dInitCapital:
						node.SetValue(e.PropertyName, tradeUnit.dInitCapital);
						break;
					case COutlineRptData.PropertyNames.dNetValue:
						node.SetValue(e.PropertyName, tradeUnit.dNetValue);
						break;
					case COutlineRptData.PropertyNames.dNetProfit:
						node.SetValue(e.PropertyName, tradeUnit.dNetProfit);
						break;
					case COutlineRptData.PropertyNames.dAnnualYieldRate:
						node.SetValue(e.PropertyName, tradeUnit.dAnnualYieldRate);
						break;
					case COutlineRptData.PropertyNames.dMaxAvgPositionLever:
						node.SetValue(e.PropertyName, tradeUnit.dMaxAvgPositionLever);
						break;
					case COutlineRptData.PropertyNames.dMaxAvgPositionValue:
						node.SetValue(e.PropertyName, tradeUnit.dMaxAvgPositionValue);
						break;
					case COutlineRptData.PropertyNames.dMaxRetracement:
						node.SetValue(e.PropertyName, tradeUnit.dMaxRetracement);
						break;
					case COutlineRptData.PropertyNames.dNetValueMaxRetracementRate:
						node.SetValue(e.PropertyName, tradeUnit.dNetValueMaxRetracementRate);
						break;
					case COutlineRptData.PropertyNames.dSharpRatio:
						node.SetValue(e.PropertyName, tradeUnit.dSharpRatio);
						break;
					case COutlineRptData.PropertyNames.dRevenueRiskRatio:
						node.SetValue(e.PropertyName, tradeUnit.dRevenueRiskRatio);
						break;
					case COutlineRptData.PropertyNames.dAdjustProfitRiskRate:
						node.SetValue(e.PropertyName, tradeUnit.dAdjustProfitRiskRate);
						break;
					case COutlineRptData.PropertyNames.nTradeCount:
						node.SetValue(e.PropertyName, tradeUnit.nTradeCount);
						break;
					case COutlineRptData.PropertyNames.dWinRate:
						node.SetValue(e.PropertyName, tradeUnit.dWinRate);
						break;
					case COutlineRptData.PropertyNames.dAvgNetProfit:
						node.SetValue(e.PropertyName, tradeUnit.dAvgNetProfit);
						break;
					case COutlineRptData.PropertyNames.dAvgNetProfitRateByOpenValue:
						node.SetValue(e.PropertyName, tradeUnit.dAvgNetProfitRateByOpenValue);
						break;
					case COutlineRptData.PropertyNames.dTotalGain:
						node.SetValue(e.PropertyName, tradeUnit.dTotalGain);
						break;
					case COutlineRptData.PropertyNames.dTotalLoss:
						node.SetValue(e.PropertyName, tradeUnit.dTotalLoss);
						break;
					case COutlineRptData.PropertyNames.dGainLossRate:
						node.SetValue(e.PropertyName, tradeUnit.dGainLossRate);
						break;
					case COutlineRptData.PropertyNames.dProfitFactor:
						node.SetValue(e.PropertyName, tradeUnit.dProfitFactor);
						break;
					case COutlineRptData.PropertyNames.dGainRateFactorByOpenValue:
						node.SetValue(e.PropertyName, tradeUnit.dGainRateFactorByOpenValue);
						break;
					case COutlineRptData.PropertyNames.dGainLossRateRatioByOpenValue:
						node.SetValue(e.PropertyName, tradeUnit.dGainLossRateRatioByOpenValue);
						break;
					case COutlineRptData.PropertyNames.dOddsRateByOpenValue:
						node.SetValue(e.PropertyName, tradeUnit.dOddsRateByOpenValue);
						break;
					case COutlineRptData.PropertyNames.dDayAvgYieldRate:
						node.SetValue(e.PropertyName, tradeUnit.dDayAvgYieldRate);
						break;
					case COutlineRptData.PropertyNames.dWeekAvgYieldRate:
						node.SetValue(e.PropertyName, tradeUnit.dWeekAvgYieldRate);
						break;
					case COutlineRptData.PropertyNames.dMonthAvgYieldRate:
						node.SetValue(e.PropertyName, tradeUnit.dMonthAvgYieldRate);
						break;
					case COutlineRptData.PropertyNames.dDayMaxLossRate:
						node.SetValue(e.PropertyName, tradeUnit.dDayMaxLossRate);
						break;
					case COutlineRptData.PropertyNames.dWeekMaxLossRate:
						node.SetValue(e.PropertyName, tradeUnit.dWeekMaxLossRate);
						break;
					case COutlineRptData.PropertyNames.dMonthMaxLossRate:
						node.SetValue(e.PropertyName, tradeUnit.dMonthMaxLossRate);
						break;
					case COutlineRptData.PropertyNames.dDayMaxGainRate:
						node.SetValue(e.PropertyName, tradeUnit.dDayMaxGainRate);
						break;
					case COutlineRptData.PropertyNames.dWeekMaxGainRate:
						node.SetValue(e.PropertyName, tradeUnit.dWeekMaxGainRate);
						break;
					case COutlineRptData.PropertyNames.dMonthMaxGainRate:
						node.SetValue(e.PropertyName, tradeUnit.dMonthMaxGainRate);
						break;
					case COutlineRptData.PropertyNames.dN1AvgYieldRate:
						node.SetValue(e.PropertyName, tradeUnit.dN1AvgYieldRate);
						break;
					case COutlineRptData.PropertyNames.dN2AvgYieldRate:
						node.SetValue(e.PropertyName, tradeUnit.dN2AvgYieldRate);
						break;
					case COutlineRptData.PropertyNames.dN3AvgYieldRate:
						node.SetValue(e.PropertyName, tradeUnit.dN3AvgYieldRate);
						break;
					case COutlineRptData.PropertyNames.dN1MaxLossRate:
						node.SetValue(e.PropertyName, tradeUnit.dN1MaxLossRate);
						break;
					case COutlineRptData.PropertyNames.dN2MaxLossRate:
						node.SetValue(e.PropertyName, tradeUnit.dN2MaxLossRate);
						break;
					case COutlineRptData.PropertyNames.dN3MaxLossRate:
						node.SetValue(e.PropertyName, tradeUnit.dN3MaxLossRate);
						break;
					case COutlineRptData.PropertyNames.dN1MaxGainRate:
						node.SetValue(e.PropertyName, tradeUnit.dN1MaxGainRate);
						break;
					case COutlineRptData.PropertyNames.dN2MaxGainRate:
						node.SetValue(e.PropertyName, tradeUnit.dN2MaxGainRate);
						break;
					case COutlineRptData.PropertyNames.dN3MaxGainRate:
						node.SetValue(e.PropertyName, tradeUnit.dN3MaxGainRate);
						break;
					case COutlineRptData.PropertyNames.dTradeCost:
						node.SetValue(e.PropertyName, tradeUnit.dTradeCost);
						break;
					case COutlineRptData.PropertyNames.nTradeDays:
						node.SetValue(e.PropertyName, tradeUnit.nTradeDays);
						break;
				}
			}
		}

		private void RemoveControlEventHandler()
		{
			timer.Tick -= Timer_Tick;
			timer.Stop();

			tlSpace.GetCustomSummaryValue -= TlSpace_GetCustomSummaryValue;     //结束行自定义值
			tlSpace.NodeCellStyle -= TlSpace_NodeCellStyle;						//设置指定单元格的格式

			tlSpace.CustomDrawFooterCell -= TlSpace_CustomDrawFooterCell;		//用绘制来解决手动修改footer时的样式

			tlSpace.MouseDoubleClick -= TlSpace_MouseDoubleClick;

			tlSpace.BeforeExpand -= TlSpace_BeforeExpand;

			tlSpace.MouseUp -= TlSpace_MouseUp;

			ControlModel.CombiRptList.CollectionChanged -= CombiRptList_CollectionChanged;
		}

		/// <summary>
		/// Builds a row's child nodes once, on its first expand, from the records gathered so far.
		/// After that, IsLoadChild makes HandleGoodsNodeChanged add later children directly.
		/// Storing the node in each record lets property updates reach it. Children appear in the
		/// Childs dictionary's enumeration order.
		/// </summary>
		private void TlSpace_BeforeExpand(object sender, BeforeExpandEventArgs e)
		{
			if (e.Node == null || e.Node.Tag == null || !(e.Node.Tag is CArgOptimalData))
				return;

			CArgOptimalData model = e.Node.Tag as CArgOptimalData;

			if (!htCacheTreeListNode.ContainsKey((model as CSlidingArgOptimizeData).Key))
				return;

			SlidingCombiRptListNodeInfo info = htCacheTreeListNode[(model as CSlidingArgOptimizeData).Key];

			if (!info.IsLoadChild)
			{
				tlSpace.BeginUnboundLoad();
				foreach (var subNode in info.Childs)
				{
					TreeListNode child = info.Node.Nodes.Add(treeListUIHelper.ConvertToRowData(subNode.Value.Data));
					child.Tag = subNode.Value.Data;
					subNode.Value.Node = child;
				}
				tlSpace.EndUnboundLoad();
				info.IsLoadChild = true;
			}
		}

		/// <summary>
		/// Only a left click on the Seq header matters. The 16-pixel strip starting 2 pixels in
		/// from the header's left edge holds the expand glyph.
		/// </summary>
		private void TlSpace_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;

			if (ControlModel == null)
				return;

			Point pointerPosition = new Point(e.X, e.Y);
			TreeListHitInfo hitinfo = tlSpace.CalcHitInfo(pointerPosition);

			if (hitinfo.Column == null)
				return;

			//子栏位的菜单 激发的相关事件 依然会到这里
			if (hitinfo.HitInfoType != HitInfoType.Column)
				return;

			if (string.Compare(hitinfo.Column.FieldName, CArgOptimalData.PropertyNames.Seq) == 0)
			{
				ColumnInfo colInfo = tlSpace.ViewInfo.ColumnsInfo[hitinfo.Column];
				Rectangle rect = new Rectangle(colInfo.Bounds.Left + 2, colInfo.Bounds.Top, 16, colInfo.Bounds.Height);
				if (rect.Contains(pointerPosition))
				{
					// A click on the glyph turns sorting off for Seq and toggles expand-all. A
					// click anywhere else on that header turns sorting back on.
					hitinfo.Column.OptionsColumn.AllowSort = false;

					ControlModel.ExpandAllTradeUnitCommand.Execute(null);
					if (ControlModel.IsExpand)
					{
						// In imgMain, image 1 is Expand.png and image 0 is Collapse.png.
						hitinfo.Column.ImageIndex = 1;
						tlSpace.ExpandAll();
					}
					else
					{
						hitinfo.Column.ImageIndex = 0;
						tlSpace.CollapseAll();
					}
				}
				else
				{
					hitinfo.Column.OptionsColumn.AllowSort = true;
				}
			}
		}

		private void SetExpandImage(bool expand)
		{
		}

		/// <summary>
		/// 双击表格行调节出快捷方法
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TlSpace_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;

			if (ControlModel == null)
				return;

			// A double-click on the footer opens the total report. On a row, only hits on the
			// empty area or the select image open that row's report, so a double-click on a data
			// cell opens nothing.
			TreeListHitTest hitInfo = tlSpace.ViewInfo.GetHitTest(e.Location);
			if (hitInfo.HitInfoType == HitInfoType.SummaryFooter)
			{
				ControlModel.ShowSlidingDetailRpt(ControlModel.TotalReportData);
			}
			else if (hitInfo.RowInfo != null)
			{
				if (hitInfo.HitInfoType == HitInfoType.Empty || hitInfo.HitInfoType == HitInfoType.SelectImage)
				{
					if (hitInfo.Node == null || hitInfo.Node.Tag == null)
						return;
					ControlModel.ShowSlidingDetailRpt(hitInfo.Node.Tag);//当前行代表的内容就是一个单位测结果
				}
			}
		}

		#region 设置结束行的样式和内容
		private void TlSpace_GetCustomSummaryValue(object sender, GetCustomSummaryValueEventArgs e)
		{
			// Without TotalReportData, every footer cell stays empty.
			if (ControlModel == null)
				return;
			if (ControlModel.TotalReportData == null)
				return;

			string fieldName = e.Column.FieldName;
			switch (fieldName)
			{
				case CArgOptimalData.PropertyNames.Seq:
					e.CustomValue = string.Empty;
					break;
				case "TimeDesc":
					e.CustomValue = "汇总";
					break;
				case COutlineRptData.PropertyNames.dInitCapital:
					e.CustomValue = ControlModel.TotalReportData.dInitCapital;
					break;
				case COutlineRptData.PropertyNames.dNetValue:
					e.CustomValue = ControlModel.TotalReportData.dNetValue;
					break;
				case COutlineRptData.PropertyNames.dNetProfit:
					e.CustomValue = ControlModel.TotalReportData.dNetProfit;
					break;
				case COutlineRptData.PropertyNames.dAnnualYieldRate:
					e.CustomValue = ControlModel.TotalReportData.dAnnualYieldRate;
					break;
				case COutlineRptData.PropertyNames.dMaxAvgPositionLever:
					e.CustomValue = ControlModel.TotalReportData.dMaxAvgPositionLever;
					break;
				case COutlineRptData.PropertyNames.dMaxAvgPositionValue:
					e.CustomValue = ControlModel.TotalReportData.dMaxAvgPositionValue;
					break;
				case COutlineRptData.PropertyNames.dMaxRetracement:
					e.CustomValue = ControlModel.TotalReportData.dMaxRetracement;
					break;
				case COutlineRptData.PropertyNames.dNetValueMaxRetracementRate:
					e.CustomValue = ControlModel.TotalReportData.dNetValueMaxRetracementRate;
					break;
				case COutlineRptData.PropertyNames.dSharpRatio:
					e.CustomValue = ControlModel.TotalReportData.dSharpRatio;
					break;
				case COutlineRptData.PropertyNames.dRevenueRiskRatio:
					e.CustomValue = ControlModel.TotalReportData.dRevenueRiskRatio;
					break;
				case COutlineRptData.PropertyNames.dAdjustProfitRiskRate:
					e.CustomValue = ControlModel.TotalReportData.dAdjustProfitRiskRate;
					break;

				case COutlineRptData.PropertyNames.nTradeCount:
					e.CustomValue = ControlModel.TotalReportData.nTradeCount;
					break;
				case COutlineRptData.PropertyNames.dWinRate:
					e.CustomValue = ControlModel.TotalReportData.dWinRate;
					break;
				case COutlineRptData.PropertyNames.dAvgNetProfit:
					e.CustomValue = ControlModel.TotalReportData.dAvgNetProfit;
					break;
				case COutlineRptData.PropertyNames.dAvgNetProfitRateByOpenValue:
					e.CustomValue = ControlModel.TotalReportData.dAvgNetProfitRateByOpenValue;
					break;


				case COutlineRptData.PropertyNames.dTotalGain:
					e.CustomValue = ControlModel.TotalReportData.dTotalGain;
					break;
				case COutlineRptData.PropertyNames.dTotalLoss:
					e.CustomValue = ControlModel.TotalReportData.dTotalLoss;
					break;
				case COutlineRptData.PropertyNames.dGainLossRate:
					e.CustomValue = ControlModel.TotalReportData.dGainLossRate;
					break;
				case COutlineRptData.PropertyNames.dProfitFactor:
					e.CustomValue = ControlModel.TotalReportData.dProfitFactor;
					break;
				case COutlineRptData.PropertyNames.dGainRateFactorByOpenValue:
					e.CustomValue = ControlModel.TotalReportData.dGainRateFactorByOpenValue;
					break;
				case COutlineRptData.PropertyNames.dGainLossRateRatioByOpenValue:
					e.CustomValue = ControlModel.TotalReportData.dGainLossRateRatioByOpenValue;
					break;
				case COutlineRptData.PropertyNames.dOddsRateByOpenValue:
					e.CustomValue = ControlModel.TotalReportData.dOddsRateByOpenValue;
					break;


				case COutlineRptData.PropertyNames.dDayAvgYieldRate:
					e.CustomValue = ControlModel.TotalReportData.dDayAvgYieldRate;
					break;
				case COutlineRptData.PropertyNames.dWeekAvgYieldRate:
					e.CustomValue = ControlModel.TotalReportData.dWeekAvgYieldRate;
					break;
				case COutlineRptData.PropertyNames.dMonthAvgYieldRate:
					e.CustomValue = ControlModel.TotalReportData.dMonthAvgYieldRate;
					break;
				case COutlineRptData.PropertyNames.dDayMaxLossRate:
					e.CustomValue = ControlModel.TotalReportData.dDayMaxLossRate;
					break;
				case COutlineRptData.PropertyNames.dWeekMaxLossRate:
					e.CustomValue = ControlModel.TotalReportData.dWeekMaxLossRate;
					break;
				case COutlineRptData.PropertyNames.dMonthMaxLossRate:
					e.CustomValue = ControlModel.TotalReportData.dMonthMaxLossRate;
					break;
				case COutlineRptData.PropertyNames.dDayMaxGainRate:
					e.CustomValue = ControlModel.TotalReportData.dDayMaxGainRate;
					break;
				case COutlineRptData.PropertyNames.dWeekMaxGainRate:
					e.CustomValue = ControlModel.TotalReportData.dWeekMaxGainRate;
					break;
				case COutlineRptData.PropertyNames.dMonthMaxGainRate:
					e.CustomValue = ControlModel.TotalReportData.dMonthMaxGainRate;
					break;
				case COutlineRptData.PropertyNames.dN1AvgYieldRate:
					e.CustomValue = ControlModel.TotalReportData.dN1AvgYieldRate;
					break;
				case COutlineRptData.PropertyNames.dN2AvgYieldRate:
					e.CustomValue = ControlModel.TotalReportData.dN2AvgYieldRate;
					break;
				case COutlineRptData.PropertyNames.dN3AvgYieldRate:
					e.CustomValue = ControlModel.TotalReportData.dN3AvgYieldRate;
					break;
				case COutlineRptData.PropertyNames.dN1MaxLossRate:
					e.CustomValue = ControlModel.TotalReportData.dN1MaxLossRate;
					break;
				case COutlineRptData.PropertyNames.dN2MaxLossRate:
					e.CustomValue = ControlModel.TotalReportData.dN2MaxLossRate;
					break;
				case COutlineRptData.PropertyNames.dN3MaxLossRate:
					e.CustomValue = ControlModel.TotalReportData.dN3MaxLossRate;
					break;
				case COutlineRptData.PropertyNames.dN1MaxGainRate:
					e.CustomValue = ControlModel.TotalReportData.dN1MaxGainRate;
					break;
				case COutlineRptData.PropertyNames.dN2MaxGainRate:
					e.CustomValue = ControlModel.TotalReportData.dN2MaxGainRate;
					break;
				case COutlineRptData.PropertyNames.dN3MaxGainRate:
					e.CustomValue = ControlModel.TotalReportData.dN3MaxGainRate;
					break;
				case COutlineRptData.PropertyNames.dTradeCost:
					e.CustomValue = ControlModel.TotalReportData.dTradeCost;
					break;
				case COutlineRptData.PropertyNames.nTradeDays:
					e.CustomValue = ControlModel.TotalReportData.nTradeDays;
					break;
				default:
					// Columns not listed above are looked up by field name in ExTargetColumns and
					// filled from dUserOptimizeValue under the matching Key. Any other field, an
					// optimize column for example, is left without a footer value.
					var ind = ControlModel.ExTargetColumns.FindIndex(c => { return (c.Value == e.Column.FieldName); });
					if (ind >= 0)
					{
						e.CustomValue = ControlModel.TotalReportData.dUserOptimizeValue[ControlModel.ExTargetColumns[ind].Key];
					}
					break;
			}
		}

		/// <summary>
		/// 单元格颜色
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TlSpace_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
		{
			// Negative values are shown green and positive values red. Values within the tolerance
			// of zero keep the default colour. The cell value is cast straight to double, so every
			// column in these cases must hold a double.
			string fieldName = e.Column.FieldName;
			switch (fieldName)
			{
				case CArgOptimalData.PropertyNames.Seq:
					break;
				case COutlineRptData.PropertyNames.dNetValue:
					{
						// Net value is compared with 1. For example, 0.98 gives -0.02 and shows
						// green, while 1.03 gives 0.03 and shows red.
						double dValue = (double)e.Node.GetValue(e.Column.AbsoluteIndex) - 1;
						if (!dValue.IsZero(0.00001))
						{
							if (dValue < 0)
							{
								e.Appearance.ForeColor = Color.Green;
							}
							else
							{
								e.Appearance.ForeColor = Color.Red;
							}
						}
					}
					break;
				case COutlineRptData.PropertyNames.dMaxAvgPositionLever:
				case COutlineRptData.PropertyNames.dSharpRatio:
				case COutlineRptData.PropertyNames.dRevenueRiskRatio:
				case COutlineRptData.PropertyNames.dAdjustProfitRiskRate:
					{
						double dValue = (double)e.Node.GetValue(e.Column.AbsoluteIndex);
						// The tolerance differs by group: 0.00001 here, 0.001 for the N2 columns
						// below, and 0.0001 for the factor columns.
						if (!dValue.IsZero(0.00001))
						{
							if (dValue < 0)
							{
								e.Appearance.ForeColor = Color.Green;
							}
							else
							{
								e.Appearance.ForeColor = Color.Red;
							}
						}
					}
					break;
				case COutlineRptData.PropertyNames.dNetProfit:
				case COutlineRptData.PropertyNames.dAnnualYieldRate:
				case COutlineRptData.PropertyNames.dMaxAvgPositionValue:
				case COutlineRptData.PropertyNames.dMaxRetracement:
				case COutlineRptData.PropertyNames.dNetValueMaxRetracementRate:
				case COutlineRptData.PropertyNames.dAvgNetProfit:
				case COutlineRptData.PropertyNames.dAvgNetProfitRateByOpenValue:
				case COutlineRptData.PropertyNames.dDayAvgYieldRate:
				case COutlineRptData.PropertyNames.dWeekAvgYieldRate:
				case COutlineRptData.PropertyNames.dMonthAvgYieldRate:
				case COutlineRptData.PropertyNames.dN1AvgYieldRate:
				case COutlineRptData.PropertyNames.dN2AvgYieldRate:
				case COutlineRptData.PropertyNames.dN3AvgYieldRate:
					{
						double dValue = (double)e.Node.GetValue(e.Column.AbsoluteIndex);
						if (!dValue.IsZero(0.001))
						{
							if (dValue < 0)
							{
								e.Appearance.ForeColor = Color.Green;
							}
							else
							{
								e.Appearance.ForeColor = Color.Red;
							}
						}
					}
					break;
				case COutlineRptData.PropertyNames.dProfitFactor:
				case COutlineRptData.PropertyNames.dGainRateFactorByOpenValue:
					{
						double dValue = (double)e.Node.GetValue(e.Column.AbsoluteIndex);
						if (!dValue.IsZero(0.0001))
						{
							if (dValue < 0)
							{
								e.Appearance.ForeColor = Color.Green;
							}
							else
							{
								e.Appearance.ForeColor = Color.Red;
							}
						}
					}
					break;
				case COutlineRptData.PropertyNames.dTotalGain:
				case COutlineRptData.PropertyNames.dTotalLoss:
				case COutlineRptData.PropertyNames.dTradeCost:
				case COutlineRptData.PropertyNames.dDayMaxLossRate:
				case COutlineRptData.PropertyNames.dWeekMaxLossRate:
				case COutlineRptData.PropertyNames.dMonthMaxLossRate:
				case COutlineRptData.PropertyNames.dDayMaxGainRate:
				case COutlineRptData.PropertyNames.dWeekMaxGainRate:
				case COutlineRptData.PropertyNames.dMonthMaxGainRate:
				case COutlineRptData.PropertyNames.dN1MaxLossRate:
				case COutlineRptData.PropertyNames.dN2MaxLossRate:
				case COutlineRptData.PropertyNames.dN3MaxLossRate:
				case COutlineRptData.PropertyNames.dN1MaxGainRate:
				case COutlineRptData.PropertyNames.dN2MaxGainRate:
				case COutlineRptData.PropertyNames.dN3MaxGainRate:
				case COutlineRptData.PropertyNames.dOddsRateByOpenValue:

				// These columns fall through with no colour and keep the default foreground.
				case COutlineRptData.PropertyNames.nTradeCount:
				case COutlineRptData.PropertyNames.dWinRate:
				case COutlineRptData.PropertyNames.dGainLossRate:
				case COutlineRptData.PropertyNames.dGainLossRateRatioByOpenValue:
				case COutlineRptData.PropertyNames.nTradeDays:
				case COutlineRptData.PropertyNames.dInitCapital:
					break;
			}
		}


		private void FormatNumbericColor(long dataValue, GetCustomNodeCellStyleEventArgs e)
		{
			if (dataValue == 0)
			{
				e.Appearance.ForeColor = Color.Black;
			}
			else if (dataValue < 0)
			{
				e.Appearance.ForeColor = Color.Green;
			}
			else
			{
				e.Appearance.ForeColor = Color.Red;
			}
		}
		private void FormatNumbericColor(double dataValue, int digit, GetCustomNodeCellStyleEventArgs e)
		{
			if (NormalCommon.RoundIsZero(dataValue, digit))
			{
				e.Appearance.ForeColor = Color.Black;
			}
			else if (dataValue < 0)
			{
				e.Appearance.ForeColor = Color.Green;
			}
			else
			{
				e.Appearance.ForeColor = Color.Red;
			}
		}
		/// <summary>
		/// 用绘制来解决手动修改footer时的样式
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TlSpace_CustomDrawFooterCell(object sender, CustomDrawFooterCellEventArgs e)
		{
			// Handled is set for every column at the end. So each column that needs a footer must
			// fill its background, draw its right border and draw its text in a case here; a
			// column not listed gets nothing painted. Colours follow the same sign rules and
			// tolerances as the cells, but they are worked out from the formatted text, such as
			// "1,234.56". double.TryParse accepts the current culture's group separators in that
			// text.
			double dValue = 0;
			switch (e.Column.FieldName)
			{
				case CArgOptimalData.PropertyNames.Seq:
					{
						System.Drawing.Pen p = System.Drawing.Pens.LightGray;
						e.Cache.FillRectangle(Color.White, e.Bounds);
						e.Cache.Graphics.DrawLine(p, e.Bounds.Right, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom);
						e.Appearance.ForeColor = Color.Black;
						e.Cache.DrawString(e.Text, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), e.Bounds, e.Appearance.GetStringFormat());
					}
					break;
				case COutlineRptData.PropertyNames.dNetValue:
					{
						System.Drawing.Pen p = System.Drawing.Pens.LightGray;
						e.Cache.FillRectangle(Color.White, e.Bounds);
						e.Cache.Graphics.DrawLine(p, e.Bounds.Right, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom);
						// Unparsable text becomes 1 here and 0 in the other cases, so both land on
						// zero and are drawn black.
						if (!double.TryParse(e.Text, out dValue))
							dValue = 1;
						dValue -= 1;
						if (!dValue.IsZero(0.00001))
						{
							if (dValue < 0)
							{
								e.Appearance.ForeColor = Color.Green;
							}
							else
							{
								e.Appearance.ForeColor = Color.Red;
							}
						}
						else
						{
							e.Appearance.ForeColor = System.Drawing.Color.Black;
						}
						e.Cache.DrawString(e.Text, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), e.Bounds, e.Appearance.GetStringFormat());
					}
					break;
				case COutlineRptData.PropertyNames.dMaxAvgPositionLever:
				case COutlineRptData.PropertyNames.dSharpRatio:
				case COutlineRptData.PropertyNames.dRevenueRiskRatio:
				case COutlineRptData.PropertyNames.dAdjustProfitRiskRate:
					{
						System.Drawing.Pen p = System.Drawing.Pens.LightGray;
						e.Cache.FillRectangle(Color.White, e.Bounds);
						e.Cache.Graphics.DrawLine(p, e.Bounds.Right, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom);
						if (!double.TryParse(e.Text, out dValue))
							dValue = 0;
						if (!dValue.IsZero(0.00001))
						{
							if (dValue < 0)
							{
								e.Appearance.ForeColor = Color.Green;
							}
							else
							{
								e.Appearance.ForeColor = Color.Red;
							}
						}
						else
						{
							e.Appearance.ForeColor = System.Drawing.Color.Black;
						}
						e.Cache.DrawString(e.Text, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), e.Bounds, e.Appearance.GetStringFormat());
					}
					break;
				case COutlineRptData.PropertyNames.dNetProfit:
				case COutlineRptData.PropertyNames.dAnnualYieldRate:
				case COutlineRptData.PropertyNames.dMaxAvgPositionValue:
				case COutlineRptData.PropertyNames.dMaxRetracement:
				case COutlineRptData.PropertyNames.dNetValueMaxRetracementRate:
				case COutlineRptData.PropertyNames.dAvgNetProfit:
				case COutlineRptData.PropertyNames.dAvgNetProfitRateByOpenValue:
				case COutlineRptData.PropertyNames.dDayAvgYieldRate:
				case COutlineRptData.PropertyNames.dWeekAvgYieldRate:
				case COutlineRptData.PropertyNames.dMonthAvgYieldRate:
				case COutlineRptData.PropertyNames.dN1AvgYieldRate:
				case COutlineRptData.PropertyNames.dN2AvgYieldRate:
				case COutlineRptData.PropertyNames.dN3AvgYieldRate:
					{
						System.Drawing.Pen p = System.Drawing.Pens.LightGray;
						e.Cache.FillRectangle(Color.White, e.Bounds);
						e.Cache.Graphics.DrawLine(p, e.Bounds.Right, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom);
						if (!double.TryParse(e.Text, out dValue))
							dValue = 0;
						if (!dValue.IsZero(0.001))
						{
							if (dValue < 0)
							{
								e.Appearance.ForeColor = Color.Green;
							}
							else
							{
								e.Appearance.ForeColor = Color.Red;
							}
						}
						else
						{
							e.Appearance.ForeColor = System.Drawing.Color.Black;
						}
						e.Cache.DrawString(e.Text, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), e.Bounds, e.Appearance.GetStringFormat());
					}
					break;
				case COutlineRptData.PropertyNames.dProfitFactor:
				case COutlineRptData.PropertyNames.dGainRateFactorByOpenValue:
					{
						System.Drawing.Pen p = System.Drawing.Pens.LightGray;
						e.Cache.FillRectangle(Color.White, e.Bounds);
						e.Cache.Graphics.DrawLine(p, e.Bounds.Right, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom);
						if (!double.TryParse(e.Text, out dValue))
							dValue = 0;
						if (!dValue.IsZero(0.0001))
						{
							if (dValue < 0)
							{
								e.Appearance.ForeColor = Color.Green;
							}
							else
							{
								e.Appearance.ForeColor = Color.Red;
							}
						}
						else
						{
							e.Appearance.ForeColor = System.Drawing.Color.Black;
						}
						e.Cache.DrawString(e.Text, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), e.Bounds, e.Appearance.GetStringFormat());
					}
					break;
				case COutlineRptData.PropertyNames.dTotalGain:
				case COutlineRptData.PropertyNames.dTotalLoss:
				case COutlineRptData.PropertyNames.dTradeCost:
				case COutlineRptData.PropertyNames.dDayMaxLossRate:
				case COutlineRptData.PropertyNames.dWeekMaxLossRate:
				case COutlineRptData.PropertyNames.dMonthMaxLossRate:
				case COutlineRptData.PropertyNames.dDayMaxGainRate:
				case COutlineRptData.PropertyNames.dWeekMaxGainRate:
				case COutlineRptData.PropertyNames.dMonthMaxGainRate:
				case COutlineRptData.PropertyNames.dN1MaxLossRate:
				case COutlineRptData.PropertyNames.dN2MaxLossRate:
				case COutlineRptData.PropertyNames.dN3MaxLossRate:
				case COutlineRptData.PropertyNames.dN1MaxGainRate:
				case COutlineRptData.PropertyNames.dN2MaxGainRate:
				case COutlineRptData.PropertyNames.dN3MaxGainRate:
				case COutlineRptData.PropertyNames.dOddsRateByOpenValue:

				case COutlineRptData.PropertyNames.nTradeCount:
				case COutlineRptData.PropertyNames.dWinRate:
				case COutlineRptData.PropertyNames.dGainLossRate:
				case COutlineRptData.PropertyNames.dGainLossRateRatioByOpenValue:
				case COutlineRptData.PropertyNames.nTradeDays:
				case COutlineRptData.PropertyNames.dInitCapital:
					{
						System.Drawing.Pen p = System.Drawing.Pens.LightGray;
						e.Cache.FillRectangle(Color.White, e.Bounds);
						e.Cache.Graphics.DrawLine(p, e.Bounds.Right, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom);
						e.Appearance.ForeColor = System.Drawing.Color.Black;
						e.Cache.DrawString(e.Text, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), e.Bounds, e.Appearance.GetStringFormat());
					}
					break;
			}

			e.Handled = true;
		}
		#endregion

		#endregion

		#region BarContent

		#region ICleanup Members

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// If OnLoad is raised again, the wiring and the column build are not repeated.
			// m_loaded also opens the gate in Timer_Tick.
			if (m_loaded)
				return;

			LoadToolBarImage();

			var frmMain = FindForm();

			m_loaded = true;

			OptimizeResultViewModel c = ControlModel;

			c.RefreshTotalAction = RefreshTotal;
			c.SetCurrentRowAction = SetCurrentRow;
			c.CloseViewAction = HandleCloseView;

			c.RefreshOptimizeColumns = HandleRefreshOptimizeColumns;
			// Nothing needs removing on the first build, hence 0, 0. Later calls come through
			// RefreshOptimizeColumns with the old counts.
			HandleRefreshOptimizeColumns(0, 0);	//此时没有设置,绑定的Action,所以手动刷新一下生成数据字段

			c.RefreshNColTextsAction = RefreshNColsTexts;
			RefreshNColsTexts();
		}

		/// <summary>
		/// 这个时机很重要
		/// </summary>
		private void LoadToolBarImage()
		{
			barBtnOpen.ImageOptions.Image = Resources.KChart;
			barBtnClose.ImageOptions.Image = Resources.OptimizeReport_Close;
		}

		public override void Cleanup()
		{
			// A second call does nothing.
			if (m_unload)
				return;
			m_unload = true;

			base.Cleanup();

			// RemoveControlEventHandler reads ControlModel.CombiRptList, so it must run before
			// ControlModel is set to null.
			RemoveControlEventHandler();

			if (this.ControlModel != null)
			{
				var c = this.ControlModel;
				//视图层的方法属于UI 逻辑,这里允许它是强依赖,需要断开引用
				c.RefreshTotalAction = null;
				c.SetCurrentRowAction = null;
				c.CloseViewAction = null;

				c.RefreshOptimizeColumns = null;
				c.RefreshNColTextsAction = null;

				this.ControlModel = null;
			}
			m_bsVM.Dispose();

			Task.Run(() => GC.Collect());
		}


		#endregion


		#region TbZoomModule Members

		public bool WorkspaceIsChanged
		{
			get
			{
				return false;
			}
		}

		#region 作为工作面板,保存恢复UC的Layout

		public string GetWorkspaceSetting(string workspaceName)
		{
			return string.Empty;
		}

		public void SaveWorkspaceSetting(string workspaceName)
		{
		}

		public void LoadWorkspaceSetting(string settingsXml)
		{
		}
		#endregion

		#endregion

		#region 工具条按钮点击事件

		private void barBtnSave_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (ControlModel == null)
				return;

			ControlModel.SaveCommand.Execute(null);
		}

		private void barBtnImport_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (ControlModel != null)
			{

			}
		}

		private void barBtnExport_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (ControlModel != null)
			{

			}
		}

		private void barBtnOpen_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (ControlModel == null)
				return;

			if (tlSpace.FocusedNode == null)
				return;

			if (tlSpace.FocusedNode.Tag == null)
				return;

			// Reference comparison, so only the total report object itself is skipped.
			if (tlSpace.FocusedNode.Tag == ControlModel.TotalReportData)
				return;

			// Top-level rows pass null as the parent tag, and child rows pass their parent row's
			// model.
			TradeUnitModel tradeUnitModel = ControlModel.GetUnitModel(tlSpace.FocusedNode.ParentNode == null ? null : tlSpace.FocusedNode.ParentNode.Tag, tlSpace.FocusedNode.Tag);
			if (tradeUnitModel == null)
				return;

			//打开"当前行"对应的单交易单元的视图
			ServiceLocator.Current.GetInstance<IModuleService>().ShowKChartUserControl(tradeUnitModel, eTradeQuoteType.ByGoodsSetting, false);
		}

		private void barBtnDelete_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (ControlModel != null)
			{

			}
		}

		private void barBtnClear_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (ControlModel == null)
				return;
			ControlModel.ClearCommand.Execute(null);
		}

		private void barBtnClose_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (ControlModel == null)
				return;
			ControlModel.CloseCommand.Execute(null);
		}

		//设置权重的指标 
		private void barBtnSetWeight_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (ControlModel == null)
				return;
			ControlModel.SetWeightCommand.Execute(null);
		}

		#endregion

		#endregion

		#endregion

		private void barBtnCreateReport_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (ControlModel == null)
				return;
			ControlModel.CreateReportCommand.Execute(null);
		}

		private void btnSaveAsDefault_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (ControlModel == null)
				return;
			ControlModel.SaveAsDefaultCommand.Execute(null);
		}

		public OptimizeResultViewModel ControlModel
		{
			get;
			set;
		}
	}
}
