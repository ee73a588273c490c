#define TRACE

using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

using SELREREX.TradeChart.Common;

using LanroVik.Forms;

using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using ZenleTec.Modules.Entities.StockUnit;

namespace BriviVik.Modules.TradeUnit.Views {
	public partial class ScreenGoodsForm : BaseUserControl, ICleanup, IWorkspacePart {

		#region 股票组处理

		/// <summary>
		/// 选择时查找是否有合并单元
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TlSpace_MouseClick(object sender, MouseEventArgs e) {
			if(e.Button != MouseButtons.Left) return;

			System.Drawing.Point hitPoint = new System.Drawing.Point(e.X, e.Y);
			TreeListHitInfo hit = tlSpace.CalcHitInfo(hitPoint);
			if(hit.Column == null) return;

			if(hit.HitInfoType == HitInfoType.Column) {
				//判断是否点中了展开列
				if(string.Compare(hit.Column.FieldName, "GroupName") == 0) {
					// The expand-all toggle is a 16-pixel-wide strip starting 2 pixels inside the
					// GroupName header's left edge. Sorting is switched off for that click so it
					// does not also re-sort the column, and is switched back on for clicks
					// elsewhere on the header.
					ColumnInfo ci = tlSpace.ViewInfo.ColumnsInfo[hit.Column];
					Rectangle r = new Rectangle(ci.Bounds.Left + 2, ci.Bounds.Top, 16, ci.Bounds.Height);
					if(r.Contains(hitPoint)) {
						hit.Column.OptionsColumn.AllowSort = false;
						ViewModel.UnitViewModel.ExpandAllTradeUnitCommand.Execute(null);
						// IsExpand is read after the command runs, so the header image and tree
						// state follow the toggled value: image 1 means expanded, image 0
						// collapsed.
						if(ViewModel.UnitViewModel.IsExpand) {
							hit.Column.ImageIndex = 1;
							tlSpace.ExpandAll();
						} else {
							hit.Column.ImageIndex = 0;
							tlSpace.CollapseAll();
						}
					} else
						hit.Column.OptionsColumn.AllowSort = true;
				}
			} else if(hit.HitInfoType == HitInfoType.RightEdgeCell || hit.HitInfoType == HitInfoType.Cell) {
				// Clicking a unit row selects or deselects all its cached goods with it. For a
				// selected unit this only happens while the unit is collapsed.
				if(hit.Node == null || hit.Node.Tag == null || hit.Node.Tag is StockTreeUnitModel == false) return;
				//反选
				StockTreeUnitModel dataObject = hit.Node.Tag as StockTreeUnitModel;
				if(htCacheTreeListNode.ContainsKey(dataObject.DataObject.RefUnitID) == false) return;
				var nodeInfo = htCacheTreeListNode[dataObject.DataObject.RefUnitID];
				// Cached child entries are used only when IsLoadChild is set; otherwise they
				// return early.
				if(nodeInfo.IsLoadChild == false) return;
				if(hit.Node.Selected) {
					if(hit.Node.Expanded == false) {
						tlSpace.BeginSelection();
						foreach(var childItem in nodeInfo.Childs.ReadChildList()) {
							tlSpace.Selection.Add(childItem.Node);
						}
						tlSpace.EndSelection();
					}
				} else {
					tlSpace.BeginSelection();
					foreach(var childItem in nodeInfo.Childs.ReadChildList()) {
						tlSpace.Selection.Remove(childItem.Node);
					}
					tlSpace.EndSelection();
				}
			}
		}

		private void TlSpace_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e) {
			if(e.Node == null || e.Node.Tag == null) {
				ViewModel.UnitViewModel.CurrentTradeUnit = null;
			} else {
				ViewModel.UnitViewModel.CurrentTradeUnit = e.Node.Tag as StockTreeGoodsModel;
			}
		}

		private void TlSpace_SelectionChanged(object sender, System.EventArgs e) {
			// The selection list and the expand-state map are rebuilt from scratch on every
			// change. Each RefUnitID is recorded once, the first selected node winning. For a
			// goods row the parent's expanded state is stored.
			ViewModel.UnitViewModel.SelectedTradeUnits.Clear();
			htSelectedTradeUnit.Clear();

			for(int i = 0; i < tlSpace.Selection.Count; i++) {
				TreeListNode node = tlSpace.Selection[i];
				if(node.Tag != null && node.Tag is StockTreeGoodsModel) {
					StockTreeGoodsModel dataObject = (node.Tag as StockTreeGoodsModel);
					ViewModel.UnitViewModel.SelectedTradeUnits.Add(dataObject);
					if(node.Tag is StockTreeUnitModel) {
						if(htSelectedTradeUnit.ContainsKey(dataObject.DataObject.RefUnitID) == false) {
							htSelectedTradeUnit.Add(dataObject.DataObject.RefUnitID, node.Expanded);
						}
					} else {
						if(htSelectedTradeUnit.ContainsKey(dataObject.DataObject.RefUnitID) == false) {
							htSelectedTradeUnit.Add(dataObject.DataObject.RefUnitID, node.ParentNode.Expanded);
						}
					}

					if(node.Tag is StockTreeUnitModel && htCacheTreeListNode.ContainsKey(dataObject.DataObject.RefUnitID)) {
						TreeUnitListNodeInfo nodeInfo = htCacheTreeListNode[dataObject.DataObject.RefUnitID];
						// When child nodes have not been loaded, a selected unit still reports all
						// its cached goods as selected.
						if(nodeInfo.IsLoadChild == false) {
							foreach(TreeGoodsListNodeInfo childItem in nodeInfo.Childs.ReadChildList()) {
								ViewModel.UnitViewModel.SelectedTradeUnits.Add(childItem.Data);
							}
						}
					}
				}
			}
		}

		private void TlSpace_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e) {
			string fieldName = e.Column.FieldName;
			switch(fieldName) {
				case "GroupName":
				HandleCustomDrawGroupName(e);
				break;
				case "GoodsCode":
				HandleCustomDrawGoodsCode(e);
				break;
			}
		}

		private void HandleCustomDrawGroupName(CustomDrawNodeCellEventArgs e) {
			if(e.Node == null || e.Node.Tag == null) return;
			if((e.Node.Tag is StockTreeUnitModel) == false) return;
			StockTreeUnitModel data = e.Node.Tag as StockTreeUnitModel;

			Rectangle bounds = e.Bounds;
			Font font = e.Appearance.Font;
			Brush foreBrush = e.Appearance.GetForeBrush(e.Cache);
			e.Appearance.FontStyleDelta = System.Drawing.FontStyle.Bold;
			StringFormat stringFormat = e.Appearance.GetStringFormat();

			// The group count sits right-aligned in green; the name gets the remaining width less
			// 2 pixels of padding. Example: a 100-pixel cell and a 14-pixel count leave 84 pixels
			// for the name.
			if(data.UnintCount > 0) {
				string unitCount = data.UnintCount.ToString();
				SizeF size = e.Cache.Graphics.MeasureString(unitCount, font, e.Bounds.Width, stringFormat);
				int paddingRight = 2;
				int width = (int)size.Width;
				Rectangle unitRect = new Rectangle(e.Bounds.Left + e.Bounds.Width - width, e.Bounds.Top, width, e.Bounds.Height);
				bounds = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - width - paddingRight, e.Bounds.Height);

				e.Cache.DrawString(e.CellText, font, foreBrush, bounds, stringFormat);
				e.Cache.DrawString(unitCount, this.goodsTreeListUIHelper.MemoFont, Brushes.Green, unitRect, stringFormat);
			} else {
				e.Cache.DrawString(e.CellText, font, foreBrush, bounds, stringFormat);
			}
			// Handled is set in both branches so the default text is not drawn on top.
			e.Handled = true;
		}

		private void HandleCustomDrawGoodsCode(CustomDrawNodeCellEventArgs e) {
			if(e.Node == null || e.Node.Tag == null) return;
			//单元格已经被处理
			if(e.Node.Tag is StockTreeUnitModel) return;
			StockTreeGoodsModel data = e.Node.Tag as StockTreeGoodsModel;
			if(data.GoodsModel == null) return;

			int childCount = data.GoodsCount;
			// For a plate, the count is its plate entries plus its children; otherwise GoodsCount
			// is used.
			if(data.GoodsModel.GoodsType == ZenleTec.Modules.Entities.TradeUnit.eScreenGoodsType.Plate) {
				childCount = data.GoodsModel.Plate.Count + data.GoodsModel.Childs.Count;
			}
			string unitCount = childCount.ToString();

			StringFormat stringFormat = e.Appearance.GetStringFormat();
			e.Appearance.FontStyleDelta = System.Drawing.FontStyle.Bold;
			Font font = e.Appearance.Font;
			SizeF size = e.Cache.Graphics.MeasureString(unitCount, font, e.Bounds.Width, stringFormat);
			int paddingRight = 2;
			int width = (int)size.Width;
			Rectangle unitRect = new Rectangle(e.Bounds.Left + e.Bounds.Width - width, e.Bounds.Top, width, e.Bounds.Height);
			Rectangle boundsRect = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - width - paddingRight, e.Bounds.Height);

			Brush foreBrush = e.Appearance.GetForeBrush(e.Cache);
			e.Cache.DrawString(e.CellText, font, foreBrush, boundsRect, stringFormat);

			// Counts are drawn only on top-level goods: a plate shows any count above zero, other
			// goods only a count above 1, so a single item shows no number.
			if(data.IsHaveParent == false) {
				if(data.GoodsModel.GoodsType == ZenleTec.Modules.Entities.TradeUnit.eScreenGoodsType.Plate) {
					if(childCount > 0) e.Cache.DrawString(unitCount, this.goodsTreeListUIHelper.MemoFont, Brushes.Green, unitRect, stringFormat);
				} else {
					if(childCount > 1) e.Cache.DrawString(unitCount, this.goodsTreeListUIHelper.MemoFont, Brushes.Green, unitRect, stringFormat);
				}
			}
			e.Handled = true;
		}

		#endregion

		#region 策略组

		private void tlTactics_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e) {
			if(e.Column == null) return;
			string fieldName = e.Column.FieldName;
			if(fieldName == "FormularSeq") {
				e.Appearance.FontStyleDelta = FontStyle.Bold;
			}
		}

		#region 编辑和删除处理

		private void tlTactics_MouseDoubleClick(object sender, MouseEventArgs e) {
			if(e.Button != MouseButtons.Left) return;

			System.Drawing.Point hitPoint = new System.Drawing.Point(e.X, e.Y);
			TreeListHitInfo hit = tlTactics.CalcHitInfo(hitPoint);
			if(hit.Column == null) return;

			if(hit.HitInfoType == HitInfoType.RightEdgeCell || hit.HitInfoType == HitInfoType.Cell) {
				//设置数据
				if(string.Compare(hit.Column.FieldName, "FormularSeq") == 0 || string.Compare(hit.Column.FieldName, "FormularCodeDesc") == 0) {
					// Each editable column syncs the current selection into the view model before
					// running its command, so the command acts on the row that was double-clicked.
					this.HandleTacticsSelection();
					ViewModel.TacticViewModel.TacticsSettingCommand.Execute(null);
					//修改条件
				} else if(string.Compare(hit.Column.FieldName, "FormularConditionDesc") == 0) {
					this.HandleTacticsSelection();
					ViewModel.TacticViewModel.ModifyConditionCommand.Execute(null);
				} else if(string.Compare(hit.Column.FieldName, "DataSourceGroup") == 0) {
					this.HandleTacticsSelection();
					ViewModel.TacticViewModel.SetGroupCommand.Execute(null);
				}
			}
		}

		#endregion

		#endregion

		#region 界面刷新

		private void HandleNodeChange() {
			HandleGoodsTreeList_NodeChange();
			HandleTacticsTreeList_NodeChange();
		}
		private void HandleGoodsTreeList_NodeChange() {
			StockUnitChangeInfo eventArgs;
			if(UnitsChangeQueue.TryDequeue(out eventArgs) == false) {
				return;
			}

			// The batch stops once the queue is empty or processing has taken more than 200 ms;
			// anything left stays queued for the next refresh tick, so one tick never blocks the
			// UI for long. Stop and Start around each dequeue keep the time spent waiting out of
			// the budget.
			watchRefresh.Restart();
			// BeginUnboundLoad and EndUnboundLoad bracket the whole batch so the tree rebuilds
			// once, not once per change.
			tlSpace.BeginUnboundLoad();
			while(true) {
				switch(eventArgs.NodeType) {
					case eNodeType.NodeType_Unit:
					HandleUnitNodeChange(eventArgs.EventData);
					break;
					case eNodeType.NodeType_Goods:
					HandleGoodsNodeChanged(eventArgs.EventData);
					break;
					case eNodeType.NodeType_Child:
					HandleChildNodeChanged(eventArgs.EventData);
					break;
				}

				watchRefresh.Stop();
				if(watchRefresh.ElapsedMilliseconds > 200) {
					break;
				} else {
					if(UnitsChangeQueue.TryDequeue(out eventArgs) == false) {
						break;
					} else {
						watchRefresh.Start();
					}
				}
			}
			tlSpace.EndUnboundLoad();
		}

		private void HandleTacticsTreeList_NodeChange() {
			StockUnitChangeInfo eventArgs;
			if(TacticsChangeQueue.TryDequeue(out eventArgs) == false) {
				return;
			}

			// Same 200 ms budget as the goods tree; this shares the watchRefresh stopwatch, so
			// Restart here discards the goods tree's elapsed time.
			watchRefresh.Restart();
			tlTactics.BeginUnboundLoad();
			while(true) {
				// Only unit-level changes reach the strategy tree; other node types are dequeued
				// and dropped.
				switch(eventArgs.NodeType) {
					case eNodeType.NodeType_Unit:
					HandleTacticsGroupNodeChange(eventArgs.EventData);
					break;
				}

				watchRefresh.Stop();
				if(watchRefresh.ElapsedMilliseconds > 200) {
					break;
				} else {
					if(TacticsChangeQueue.TryDequeue(out eventArgs) == false) {
						break;
					} else {
						watchRefresh.Start();
					}
				}
			}
			tlTactics.EndUnboundLoad();
		}

		private void HandlePropertyChanged() {
			HandleGoodsTreeList_PropertyChanged();
			HandleTacticsTreeList_PropertyChanged();
		}

		private void HandleGoodsTreeList_PropertyChanged() {
			StockUnitPropertyChangeInfo eventchanged;
			if(PropertyChangeQueue.TryDequeue(out eventchanged) == false) {
				return;
			}
			// Unlike node changes, property changes have no time budget: every queued item is
			// drained inside one BeginUpdate/EndUpdate pair.
			tlSpace.BeginUpdate();
			do {
				switch(eventchanged.NodeType) {
					case eNodeType.NodeType_Unit:
					case eNodeType.NodeType_Goods:
					HandlePropertyChanged(eventchanged.Sender, eventchanged.EventData);
					break;
					case eNodeType.NodeType_Child:
					HandleChildPropertyChanged(eventchanged.Sender, eventchanged.EventData);
					break;
				}
			} while(PropertyChangeQueue.TryDequeue(out eventchanged) == true);
			tlSpace.EndUpdate();
		}

		private void HandleTacticsTreeList_PropertyChanged() {
			StockUnitPropertyChangeInfo eventchanged;
			if(TacticsPropertyChangeQueue.TryDequeue(out eventchanged) == false) {
				return;
			}
			tlTactics.BeginUpdate();
			do {
				switch(eventchanged.NodeType) {
					case eNodeType.NodeType_Unit:
					case eNodeType.NodeType_Goods:
					HandleTacticsGroupPropertyChanged(eventchanged.Sender, eventchanged.EventData);
					break;
				}
			} while(TacticsPropertyChangeQueue.TryDequeue(out eventchanged) == true);
			tlTactics.EndUpdate();
		}

		#endregion

		private void StockUnits_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			switch(e.Action) {
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
				foreach(var itemData in e.NewItems) {
					StockTreeUnitModel unit = itemData as StockTreeUnitModel;
					if(unit != null) {
						unit.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.TradeUnit_PropertyChanged);
						unit.Goods.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TreeGoods_CollectionChanged);
						foreach(var goods in unit.Goods) {
							goods.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.TradeGoods_PropertyChanged);
							goods.Childs.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TreeChild_CollectionChanged);
							foreach(var child in goods.Childs) {
								child.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.TradeChild_PropertyChanged);
							}
						}
					}
				}
				break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
				foreach(var itemData in e.OldItems) {
					StockTreeUnitModel unit = itemData as StockTreeUnitModel;
					if(unit != null) {
						unit.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TradeUnit_PropertyChanged);
						unit.Goods.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TreeGoods_CollectionChanged);
						foreach(var goods in unit.Goods) {
							goods.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TradeGoods_PropertyChanged);
							goods.Childs.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TreeChild_CollectionChanged);
							foreach(var child in goods.Childs) {
								child.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TradeChild_PropertyChanged);
							}
						}
					}
				}
				break;
				// Reset carries no item lists, so unhooking is done when the queued Reset is
				// processed, using the cached node entries.
				case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
				break;
				default:
				CyvaNix.Log.Logger.Info(string.Format("TradeUnit.TradeUnits_CollectionChanged :{0} NoHandled", e.Action));
				break;
			}

			// Handlers are wired here at notification time, but tree nodes are built later from
			// the queue, so the tree may briefly lag the model. Every action, Reset and unhandled
			// ones included, is queued.
			UnitsChangeQueue.Enqueue(new StockUnitChangeInfo() {
				NodeType = eNodeType.NodeType_Unit,
				EventData = e
			});
		}

		private void HandleUnitNodeChange(System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			switch(e.Action) {
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
				foreach(var itemData in e.NewItems) {
					StockTreeUnitModel unit = itemData as StockTreeUnitModel;
					if(unit != null) {
						// Units are keyed by RefUnitID; a second add with the same RefUnitID is
						// ignored.
						if(htCacheTreeListNode.ContainsKey(unit.DataObject.RefUnitID) == false) {
							TreeListNode unitRowData = this.tlSpace.AppendNode(this.goodsTreeListUIHelper.ConvertToRowData(unit), null, unit);

							TreeUnitListNodeInfo unitListNodeInfo = new TreeUnitListNodeInfo() {
								ID = unit.ID,
								Data = unit,
								Node = unitRowData,
								IsLoadChild = unit.Expand
							};
							htCacheTreeListNode.Add(unit.DataObject.RefUnitID, unitListNodeInfo);

							if(unit.Goods.Count != 0) {
								// A collapsed unit gets no goods nodes yet: its goods and their
								// children are cached with Node null, and HasChildren forces the
								// expand button to show anyway. IsLoadChild records whether child
								// nodes really exist.
								if(unit.Expand == false) {
									unitRowData.HasChildren = unit.Goods.Count > 0;
									foreach(var goodsItem in unit.Goods.ToList()) {
										// Goods are keyed by GoodsID, so a duplicate ID within one
										// unit is added only once.
										if(unitListNodeInfo.Childs.ContainsKey(goodsItem.GoodsID) == false) {
											var goodsListNodeInfo = new TreeGoodsListNodeInfo() {
												Data = goodsItem,
												Node = null
											};
											unitListNodeInfo.Childs.Add(goodsItem.GoodsID, goodsListNodeInfo);
											foreach(var childItem in goodsItem.Childs) {
												var childListInfo = new TreeGoodsListNodeInfo() {
													Data = childItem,
													Node = null
												};
												goodsListNodeInfo.Childs.Add(childItem.GoodsID, childListInfo);
											}
										}
									}
								} else {
									foreach(var goodsItem in unit.Goods.ToList()) {
										if(unitListNodeInfo.Childs.ContainsKey(goodsItem.GoodsID) == false) {
											TreeListNode goodsRowData = this.tlSpace.AppendNode(goodsTreeListUIHelper.ConvertToRowData(goodsItem), unitRowData, goodsItem);
											var goodsListNodeInfo = new TreeGoodsListNodeInfo() {
												Data = goodsItem,
												Node = goodsRowData
											};
											unitListNodeInfo.Childs.Add(goodsItem.GoodsID, goodsListNodeInfo);
										}
									}
									unitRowData.Expand();
								}
							}
						}
					}
				}
				break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
				foreach(var itemData in e.OldItems) {
					StockTreeUnitModel unit = itemData as StockTreeUnitModel;
					if(unit != null) {
						if(htCacheTreeListNode.ContainsKey(unit.DataObject.RefUnitID)) {
							TreeUnitListNodeInfo unitListNodeInfo = htCacheTreeListNode[unit.DataObject.RefUnitID];
							// Clearing Tag before removal lets any draw or selection handler that
							// still sees the node bail out on the null Tag.
							unitListNodeInfo.Node.Tag = null;
							tlSpace.Nodes.Remove(unitListNodeInfo.Node);
							htCacheTreeListNode.Remove(unit.DataObject.RefUnitID);
						}
					}
				}
				break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
				// Detach handlers from every cached unit and its goods before clearing, so removed
				// models no longer raise events into this view. Node references are nulled so no
				// entry keeps a removed tree node.
				foreach(var itemInfo in htCacheTreeListNode.Values) {
					itemInfo.Data.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TradeUnit_PropertyChanged);
					itemInfo.Data.Goods.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TreeGoods_CollectionChanged);
					foreach(var goodsItem in itemInfo.Childs.ReadChildList()) {
						goodsItem.Data.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TradeGoods_PropertyChanged);
						goodsItem.Node = null;
					}
					itemInfo.Node = null;
				}
				tlSpace.Nodes.Clear();
				htCacheTreeListNode.Clear();
				break;
			}
		}
		/// <summary>
		/// Keeps handlers attached to goods and their children as goods come and go, then queues
		/// the change as a goods-level node change for the timed refresh.
		/// </summary>
		private void TreeGoods_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			switch(e.Action) {
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
				foreach(var itemData in e.NewItems) {
					StockTreeGoodsModel goods = itemData as StockTreeGoodsModel;
					if(goods != null) {
						goods.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.TradeGoods_PropertyChanged);
						goods.Childs.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TreeChild_CollectionChanged);
						foreach(var child in goods.Childs) {
							child.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.TradeChild_PropertyChanged);
						}
					}
				}
				break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
				foreach(var itemData in e.OldItems) {
					StockTreeGoodsModel goods = itemData as StockTreeGoodsModel;
					if(goods != null) {
						goods.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TradeGoods_PropertyChanged);
						goods.Childs.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TreeChild_CollectionChanged);
						foreach(var child in goods.Childs) {
							child.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.TradeChild_PropertyChanged);
						}
					}
				}
				break;
				default:
				CyvaNix.Log.Logger.Info(string.Format("StockUnit.TreeGoods_CollectionChanged :{0} NoHandled", e.Action));
				break;
			}

			UnitsChangeQueue.Enqueue(new StockUnitChangeInfo() {
				NodeType = eNodeType.NodeType_Goods,
				EventData = e
			});
		}
	}
}
