/*
 * Tree node for one research unit. The constructor copies display values from a ResearchUnitModel,
 * builds one child node per entry in its Childs, and stores its own handlers in the unit's
 * callback slots. From then on, tactic, name, status, progress, data-range, layer-setting, message
 * and reset notifications flow into this node. Each handler updates both the bindable display
 * properties here and the data in DataObject.Main and DataObject.Childs. Layer index 0 stands for
 * the main code and layer n for child n-1, so Goods[i] and Childs[i] must stay aligned. ClearData
 * undoes the subscriptions and empties the children.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.NativeSpi;
using CyvaNix.Common;
using CyvaNix.Log;
using torsafen;

namespace ZenleTec.Modules.Entities.StrategyResearch
{
	public class ResearchTreeUnitModel : ResearchTreeGoodsModel
	{
		/// <summary>
		/// Source of child UIIDs: it is pre-incremented, so the first child gets 1, and it is never
		/// reset, so ids keep growing after the children are cleared.
		/// </summary>
		private int goodsid;

		/// <summary>
		/// Maps each child's data model to its tree node so that a GoodsModel is added at most
		/// once; every removal from Goods must also remove its key here, or re-adding that model is
		/// silently skipped.
		/// </summary>
		private Dictionary<ResearchGoodsModel, ResearchTreeGoodsModel> tradeGoodsDictionary =
			new Dictionary<ResearchGoodsModel, ResearchTreeGoodsModel>();

		public ResearchTreeUnitModel(ResearchUnitModel tradeunit)
			: base(tradeunit, tradeunit.Main)
		{
			this.ID = tradeunit.ID;

			//自增代码编号
			this.SeqModel = tradeunit.SeqModel;
			// SeqModel is the unit's own instance, so Seq is copied now and kept in step by
			// SeqModel_PropertyChanged; ClearData unsubscribes it.
			this.Seq = this.SeqModel.Seq;
			this.SeqModel.PropertyChanged += SeqModel_PropertyChanged;

			//已经保存过的交易单元
			this.GroupName = tradeunit.GroupName;
			this.UnitName = tradeunit.UnitName;
			this.TotalNum = tradeunit.OptimizeViewInfo.TotalNum;
			this.TaskStateDesc = NormalCommon.GetDesciption(tradeunit.UnitStatus);

			// Must exist before AddSubGoods runs, because AddSubGoods reads Goods.Count.
			this.Goods = new ObservableCollection<ResearchTreeGoodsModel>();
			//交易单元=主体+子项
			foreach (var goods in tradeunit.Childs)
			{
				// Children are appended in Childs order, which gives the positional Goods[i] to
				// Childs[i] match that UpdateChildBar relies on.
				this.AddSubGoods(new ResearchTreeGoodsModel(tradeunit, goods));
			}

			//监听交易策略改变
			tradeunit.OnTacticAction = this.OnTacticChanging;
			// The handler is assigned before this call, so any notification the call raises
			// already reaches this node; the same order holds for the name handler below.
			tradeunit.CallTacticChanged();

			//监听名字的改变
			tradeunit.OnNameAction = this.OnNameChanging;
			tradeunit.CallNameChanged();

			//监听状态的改变
			tradeunit.OnStatuAction = this.OnStatuChanging;

			//进度改变
			tradeunit.OnProgressAction = this.OnProgress;

			//数据准备完毕改变
			tradeunit.OnDataLayerNotifyAction = this.OnDataLayerNotify;

			//数据层改变
			tradeunit.OnLayerProgressNotifyAction = this.OnLayerProgressNotify;

			//图层配置改变
			tradeunit.OnLayerSettingNotifyAction = this.OnLayerSettingNotify;

			//消息
			tradeunit.OnMsgNotifyAction = this.OnMsgNotify;

			//数据重置
			tradeunit.OnDataResetAction = this.OnDataReset;

			// 手动刷新下进度（修复序列交易单元导入后消息不显示问题）
			tradeunit.CallProgressChanged();

			// Gives 0 when the unit has no main code, otherwise the number of Childs plus one.
			this.RefreshGoodsCount();
		}

		void SeqModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.Seq = SeqModel.Seq;
		}

		/// <summary>
		/// Clears every callback slot the constructor set, so the unit no longer calls into a
		/// discarded node, then clears base state and the children.
		/// </summary>
		public override void ClearData()
		{
			var tradeunit = this.DataObject;

			//停止监听
			this.SeqModel.PropertyChanged -= SeqModel_PropertyChanged;

			tradeunit.OnTacticAction = null;
			tradeunit.OnNameAction = null;
			tradeunit.OnStatuAction = null;
			tradeunit.OnProgressAction = null;

			tradeunit.OnDataLayerNotifyAction = null;
			tradeunit.OnLayerProgressNotifyAction = null;
			tradeunit.OnLayerSettingNotifyAction = null;
			tradeunit.OnDataResetAction = null;
			tradeunit.OnMsgNotifyAction = null;

			base.ClearData();

			this.tradeGoodsDictionary.Clear();
			// Removes from the front once per item, so the collection raises a separate remove
			// notification for each child instead of a single reset.
			for (int i = 0, len = this.Goods.Count; i < len; i++)
			{
				this.Goods.RemoveAt(0);
			}
		}

		/// <summary>
		/// Zeroes bar counts in both the view nodes and the unit's data models; Main is
		/// null-checked because a unit may have no main code.
		/// </summary>
		private void OnDataReset()
		{
			//清除交易单元数据
			this.BarCount = 0;
			//清除交易标的数据
			foreach (var goodsmodel in Goods)
			{
				goodsmodel.BarCount = 0;
			}

			//修改交易单元数据模型
			if (DataObject.Main != null) DataObject.Main.BarCount = 0;
			//修改交易标的数据模型
			foreach (var goodsmodel in DataObject.Childs)
			{
				goodsmodel.BarCount = 0;
			}
		}

		#region 图层相关

		/// <summary>
		/// Entry 0 of LayerSettingList is the main code and entry n is child n-1. Each entry either
		/// updates an existing goods setting in place or produces a new LayerGoodsSettingModel. New
		/// layers become the main code if none exists and are otherwise appended as children. When
		/// no new layer appears, surplus children are trimmed from the end instead.
		/// </summary>
		private void OnLayerSettingNotify(ResearchUnitActionLayerSetting eventArgs)
		{
			Logger.Info(string.Format("ResearchUnit_OnLayerSettingNotify: {0},开始重新构建图层", DataObject.ShowName));

			//交易策略
			if (eventArgs.StrategyTradeSetting != null)
			{
				// The strategy setting is applied first because the report calculation setting is
				// then updated from the already-updated TacticTradeSetting.
				DataObject.TacticTradeSetting.Update(eventArgs.StrategyTradeSetting);

				DataObject.ReportCalcSetting.Update(DataObject.TacticTradeSetting);
			}

			//图层配置
			var listLayerSetting = eventArgs.LayerSettingList;
			// A null list leaves the layers untouched; only the strategy update above has taken
			// effect.
			if (listLayerSetting == null) return;

			int nSetCount = listLayerSetting.Count;
			List<LayerGoodsSettingModel> listLayerGoodsSetting =
				new List<LayerGoodsSettingModel>(nSetCount);

			List<LayerGoodsSettingModel> listStrategyLayerGoodsSetting =
				new List<LayerGoodsSettingModel>(nSetCount);
			for (int i = 0; i < nSetCount; i++)
			{
				// Pre-sized with nulls so that each parallel worker only assigns its own index and
				// never calls Add on a shared list; a null slot means that layer updated an
				// existing goods entry.
				listStrategyLayerGoodsSetting.Add(null);
			}

			//子项数量
			//如果当前公式图层数量小于现有交易标的的数量，则需要删除
			int nSubCount = DataObject.GoodsCount;
			//添加或修改交易标的
			var nsetValue = Parallel.For(0, nSetCount, (int index) =>
			 {
				 UpdateLayerSetting(index, listLayerSetting, listStrategyLayerGoodsSetting);
			 });

			// Compacts the new layers in index order, which keeps the main-first, children-after
			// ordering.
			for (int i = 0; i < nSetCount; i++)
			{
				var layerGoodsSetting = listStrategyLayerGoodsSetting[i];
				if (layerGoodsSetting != null) listLayerGoodsSetting.Add(layerGoodsSetting);
			}

			//如果没有子项目，则删除
			if (listLayerGoodsSetting.Count == 0)
			{
				// Worked example: GoodsCount 4, Goods holds 3 children and nSetCount is 0. Then
				// nDelCount is 4, the loop removes children 2, 1 and 0 and leaves nDelCount at 1,
				// and that leftover clears the main code as well. With nSetCount 2 instead, only
				// children 2 and 1 go.
				if (nSubCount > nSetCount)
				{
					int nDelCount = nSubCount - nSetCount;
					List<ResearchTreeGoodsModel> listRemove = new List<ResearchTreeGoodsModel>();
					for (int i = Goods.Count - 1; nDelCount > 0 && i >= 0; i--, nDelCount--)
					{
						listRemove.Add(Goods[i]);
						// Removes by the same index as Goods[i]; walking from the end keeps the
						// lower indices valid in both lists.
						DataObject.Childs.RemoveAt(i);
					}

					//删除
					foreach (var goods in listRemove)
					{
						this.Goods.Remove(goods);
						tradeGoodsDictionary.Remove(goods.GoodsModel);
					}

					//清空
					if (nDelCount > 0)
					{
						// A count left over after every child is gone means the layer list no
						// longer covers the main code either.
						DataObject.Main = null;
						ClearGoodsInfo();
					}
				}

				//已无子项则显主码
				if (DataObject.Main != null)
				{
					//主码的交割设置
					this.TermDesc = DataObject.Main.TermDesc;
				}
				else
				{
					this.TermDesc = string.Empty;
					// With no main code the node falls back to the User source and an empty
					// delivery description.
					this.Source = eTradeGoodsSource.User;
				}

				//更新子项数
				RefreshGoodsCount();

				//备份内存数据
				DataObject.MemmoryDataLayerInfo = DataObject.DataLayerInfo;

				Logger.Info(string.Format("ResearchUnit_OnLayerSettingNotify: {0},结束重新构建图层----没有公式产生图层", DataObject.ShowName));

				return;
			}

			ResearchUnitModel model = DataObject;

			//构建主码
			if (model.Main == null)
			{
				// The first new layer becomes the main code and is taken out of the list so that
				// it is not added again as a child.
				var first = listLayerGoodsSetting.FirstOrDefault();
				if (first == null) return;

				listLayerGoodsSetting.RemoveAt(0);

				model.Main = new ResearchGoodsModel(new GoodsSettingModel(first.GoodsSetting));
				model.Main.ID = first.LayerId;

				model.Main.RefreshDesc();
				// Points this node at the new main model so that it shows the main code's data.
				this.GoodsModel = model.Main;
			}
			else
			{
				//交割
				this.TermDesc = DataObject.Main.TermDesc;
			}

			//修改交易单元数据模型
			var newgoods = new List<ResearchGoodsModel>(model.Childs);
			int oldgoodscount = model.Childs.Count;
			foreach (var item in listLayerGoodsSetting)
			{
				newgoods.Add(null);
			}

			for (int i = 0; i < listLayerGoodsSetting.Count; i++)
			{
				var layerGoodsSetting = listLayerGoodsSetting[i];
				var goodsModel = new ResearchGoodsModel(layerGoodsSetting.GoodsSetting);
				goodsModel.ID = layerGoodsSetting.LayerId;

				newgoods[i + oldgoodscount] = goodsModel;

				//修改交易单元界面模型
				this.AddSubGoods(new ResearchTreeGoodsModel(model, goodsModel));
			}

			// Childs is replaced as a whole only after every new model and node exists.
			model.Childs = newgoods;

			RefreshGoodsCount();

			//备份内存数据
			DataObject.MemmoryDataLayerInfo = DataObject.DataLayerInfo;

			Logger.Info(string.Format("ResearchUnit_OnLayerSettingNotify: {0},结束重新构建图层----公式产生图层", DataObject.ShowName));
		}

		#endregion

		/// <summary>
		/// Expects at least one entry in DataLayerInfoList: entry 0 is the main code and entry j is
		/// child j-1.
		/// </summary>
		private void OnDataLayerNotify(ResearchUnitActionDataRange eventArgs)
		{
			Logger.Info(string.Format("ResearchUnit_OnDataLayerNotify: {0}, 开始更新Bar起止", DataObject.ShowName));

			//对于正在加载的Bar，需要显示进度：同交易单元中的逻辑

			//修改交易单元界面模型
			var bLoadingData = this.DataObject.UnitStatus == EResearchUnitStatus.LoadingData;
			this.BarCount = Convert.ToUInt32(eventArgs.DataLayerInfoList[0].barCount);
			this.StartTime = NormalCommon.UnixMillTimeToSecFormatString(eventArgs.DataLayerInfoList[0].beginBarTime);
			this.EndTime = NormalCommon.UnixMillTimeToSecFormatString(eventArgs.DataLayerInfoList[0].endBarTime);

			//已完成的Bar，不显示进度，只显示BarCount等内容
			double dataprogress = eventArgs.DataLayerInfoList[0].dataProgress;
			// Progress text shows only while the unit is loading data and the value is strictly
			// between 0 and 1; 0 or a finished 1 clears it.
			if (bLoadingData && dataprogress > 0 && dataprogress < 1)
			{
				this.Progress = dataprogress.ToString("P0");  //百分数有两位数（如32%）， 取整（如32.12%变为32%）
			}
			else
			{
				this.Progress = string.Empty;
			}

			Logger.Info(string.Format("ResearchUnit_OnDataLayerNotify: {0}, 进度:{1}, {2}, bLoadingData:{3}", DataObject.ShowName, Progress, dataprogress, bLoadingData));

			//修改交易单元数据模型
			if (DataObject.Main != null)
			{
				DataObject.Main.BarCount = BarCount;
				DataObject.Main.StartDate = StartTime;
				DataObject.Main.EndDate = EndTime;
				DataObject.Main.GoodsSetting.DataRangeSetting.FinishedStart = eventArgs.DataLayerInfoList[0].beginBarTime;
				DataObject.Main.GoodsSetting.DataRangeSetting.FinishedEnd = eventArgs.DataLayerInfoList[0].endBarTime;
			}

			List<BarUpdateInfo> childBarInfos = new List<BarUpdateInfo>();
			// Pairs child i with entry i+1 and stops at whichever list runs out first. With 4
			// entries and 2 children it yields (0,1) and (1,2).
			for (int i = 0, j = 1; (j < eventArgs.DataLayerInfoList.Count) && (i < DataObject.Childs.Count); i++, j++)
			{
				childBarInfos.Add(new BarUpdateInfo() { OldIndex = i, NewIndex = j, EventArgs = eventArgs, IsLoadingData = bLoadingData });
			}

			try
			{
				// Each task writes only its own Goods[i] and Childs[i]; any exception is logged
				// and swallowed, so children already updated keep their new values.
				System.Threading.Tasks.Parallel.ForEach(childBarInfos, (BarUpdateInfo bar) =>
				{
					this.UpdateChildBar(bar.OldIndex, bar.NewIndex, bar.EventArgs, bar.IsLoadingData);
				});
			}
			catch (System.Exception ex)
			{
				Logger.Info("System.Threading.Tasks.Parallel.ForEach ex:" + ex.Message);
			}

			Logger.Info(string.Format("ResearchUnit_OnDataLayerNotify: {0}, 结束更新Bar起止", DataObject.ShowName));
		}

		private void OnLayerProgressNotify(OptimizeLayerProgressNotifyEventArgs layerProgressNotifyEventArgs)
		{
			Logger.Info(string.Format("ResearchUnit_OnLayerProgressNotify: {0}, 图层:{1} 开始更新Bar起止", DataObject.ShowName, layerProgressNotifyEventArgs.LayerIndex));

			//对于正在加载的Bar，需要显示进度：同交易单元中的逻辑

			//修改交易单元界面模型
			var bLoadingData = this.DataObject.UnitStatus == EResearchUnitStatus.LoadingData;
			// Layer 0 updates this node and the main code; any other layer is routed to a child by
			// position.
			if (layerProgressNotifyEventArgs.LayerIndex == 0)//主码
			{
				this.BarCount = Convert.ToUInt32(layerProgressNotifyEventArgs.KLineDataInfo.nTotalBar);
				this.StartTime = NormalCommon.UnixMillTimeToSecFormatString(layerProgressNotifyEventArgs.KLineDataInfo.nKlineBeginTime);
				this.EndTime = NormalCommon.UnixMillTimeToSecFormatString(layerProgressNotifyEventArgs.KLineDataInfo.nKlineEndTime);

				//已完成的Bar，不显示进度，只显示BarCount等内容
				double dataprogress = layerProgressNotifyEventArgs.KLineDataInfo.dKlineReqProgress;
				if (bLoadingData && dataprogress > 0 && dataprogress < 1)
				{
					this.Progress = dataprogress.ToString("P0");  //百分数有两位数（如32%）， 取整（如32.12%变为32%）
				}
				else
				{
					this.Progress = string.Empty;
				}

				//修改交易单元数据模型
				if (DataObject.Main != null)
				{
					DataObject.Main.BarCount = BarCount;
					DataObject.Main.StartDate = StartTime;
					DataObject.Main.EndDate = EndTime;
					DataObject.Main.GoodsSetting.DataRangeSetting.FinishedStart = layerProgressNotifyEventArgs.KLineDataInfo.nKlineBeginTime;
					DataObject.Main.GoodsSetting.DataRangeSetting.FinishedEnd = layerProgressNotifyEventArgs.KLineDataInfo.nKlineEndTime;
				}
			}
			else
			{
				this.UpdateChildBar(layerProgressNotifyEventArgs, bLoadingData);
			}
		}

		/// <summary>
		/// Only Goods.Count is checked, so Childs is assumed to be at least as long. The chained
		/// assignments put one value into both the view node and the data model.
		/// </summary>
		private void UpdateChildBar(int i, int j, ResearchUnitActionDataRange eventArgs, bool bLoadingData)
		{
			if (i >= Goods.Count || i < 0)
				return;
			//修改交易单元界面模型
			Goods[i].BarCount = DataObject.Childs[i].BarCount = Convert.ToUInt32(eventArgs.DataLayerInfoList[j].barCount);
			Goods[i].StartTime = DataObject.Childs[i].StartDate = NormalCommon.UnixMillTimeToSecFormatString(eventArgs.DataLayerInfoList[j].beginBarTime);
			Goods[i].EndTime = DataObject.Childs[i].EndDate = NormalCommon.UnixMillTimeToSecFormatString(eventArgs.DataLayerInfoList[j].endBarTime);
			DataObject.Childs[i].GoodsSetting.DataRangeSetting.FinishedStart = eventArgs.DataLayerInfoList[j].beginBarTime;
			DataObject.Childs[i].GoodsSetting.DataRangeSetting.FinishedEnd = eventArgs.DataLayerInfoList[j].endBarTime;
			double dataprogress = eventArgs.DataLayerInfoList[j].dataProgress;
			if (bLoadingData && dataprogress > 0 && dataprogress < 1)
			{
				Goods[i].Progress = dataprogress.ToString("P0");
			}
			else
			{
				Goods[i].Progress = string.Empty;
			}
		}

		private void UpdateChildBar(OptimizeLayerProgressNotifyEventArgs layerProgressNotifyEventArgs, bool bLoadingData)
		{
			// Layer indices are shifted by one because layer 0 is the main code: LayerIndex 3
			// updates Goods[2], and out-of-range indices are ignored.
			int i = layerProgressNotifyEventArgs.LayerIndex - 1;
			if (i >= Goods.Count || i < 0)
				return;
			Goods[i].BarCount = DataObject.Childs[i].BarCount = Convert.ToUInt32(layerProgressNotifyEventArgs.KLineDataInfo.nTotalBar);
			Goods[i].StartTime = DataObject.Childs[i].StartDate = NormalCommon.UnixMillTimeToSecFormatString(layerProgressNotifyEventArgs.KLineDataInfo.nKlineBeginTime);
			Goods[i].EndTime = DataObject.Childs[i].EndDate = NormalCommon.UnixMillTimeToSecFormatString(layerProgressNotifyEventArgs.KLineDataInfo.nKlineEndTime);
			DataObject.Childs[i].GoodsSetting.DataRangeSetting.FinishedStart = layerProgressNotifyEventArgs.KLineDataInfo.nKlineBeginTime;
			DataObject.Childs[i].GoodsSetting.DataRangeSetting.FinishedEnd = layerProgressNotifyEventArgs.KLineDataInfo.nKlineEndTime;
			double dataprogress = layerProgressNotifyEventArgs.KLineDataInfo.dKlineReqProgress;
			if (bLoadingData && dataprogress > 0 && dataprogress < 1)
			{
				Goods[i].Progress = dataprogress.ToString("P0");
			}
			else
			{
				Goods[i].Progress = string.Empty;
			}
		}

		/// <summary>
		/// 接收消息
		/// </summary>
		private void OnMsgNotify(OptimizeMsgEventArgs eventArgs)
		{
			this.Detail = eventArgs.Msg;
		}

		/// <summary>
		/// Runs inside Parallel.For, once per layer index. If the unit already has a goods setting
		/// for this index, it is updated and the matching node refreshes (index 0 is this node,
		/// index n is Goods[n-1]). Otherwise a new layer model is written into the caller's slot
		/// for this index.
		/// </summary>
		private void UpdateLayerSetting(int index, List<NativeLayerSetting> listLayerSetting, List<LayerGoodsSettingModel> listLayerGoodsSetting)
		{
			var layerSetting = listLayerSetting[index];

			//更新
			if (DataObject.UpdateGoodsSettingModel(index, layerSetting.codeSeq, layerSetting))
			{
				if (index == 0)
				{
					RefreshGoodsInfo();
				}
				else
				{
					this.Goods[index - 1].RefreshGoodsInfo();
				}
			}
			else
			{
				//是指数类型(公式生成的是指数)，否则是单边品种(主力、次主力)
				//此处判断的是是否单边行情，因此指数公式图层添加的时候，设置flag等于1；国内期货逐步弃用，而国外期货交割月份有标识
				//因此底层在添加公式图层的时候，flagtype能区分出单边行情类型
				var source = layerSetting.layerFlag.IsSingleQuoteFlagType(NativeLayerFlagType.LAYERFLAG_NONE)
					? eTradeGoodsSource.User
					: eTradeGoodsSource.Formular;

				//增加公式图层
				LayerGoodsSettingModel layerGoodsSetting = new LayerGoodsSettingModel
				{
					LayerId = layerSetting.codeSeq,    //公式图层向底层传递的是 index，插入到图层位置

					GoodsSetting = new GoodsSettingModel(layerSetting.dataRange, layerSetting.instrumentTradeSetting, layerSetting.deviation_mapping, layerSetting.priceOffset, new GoodsAlgorithmTradeSetting(), source, layerSetting.layerFlag)
				};
				// Writes only this index's slot, which is what makes the parallel call above work
				// without locking.
				listLayerGoodsSetting[index] = layerGoodsSetting;
			}
		}

		#region 交易单元传入配置

		/// <summary>
		///     代码编号，编号唯一
		/// </summary>
		public int ID { get; set; }

		/// <summary>
		///     自增代码编号，不唯一。必须连续
		/// </summary>
		public int Seq
		{
			get { return GetProperty(() => Seq); }
			set { SetProperty(() => Seq, value); }
		}

		/// <summary>
		///     自增代码编号(实体，监听用)
		/// </summary>
		public ResearchGoodsSeqModel SeqModel
		{
			get { return GetProperty(() => SeqModel); }
			set { SetProperty(() => SeqModel, value); }
		}

		/// <summary>
		///     交易单元所属的分组
		/// </summary>
		public string GroupName
		{
			get { return GetProperty(() => GroupName); }
			set { SetProperty(() => GroupName, value); }
		}

		/// <summary>
		///     交易单元名称
		/// </summary>
		public string UnitName
		{
			get { return GetProperty(() => UnitName); }
			set { SetProperty(() => UnitName, value); }
		}

		/// <summary>
		///     交易标的的数量
		/// </summary>
		public int GoodsCount
		{
			get { return GetProperty(() => GoodsCount); }
			set { SetProperty(() => GoodsCount, value); }
		}

		/// <summary>
		///     策略描述
		/// </summary>
		public string TacticDesc
		{
			get { return GetProperty(() => TacticDesc); }
			set { SetProperty(() => TacticDesc, value); }
		}
		#endregion

		#region 子树

		/// <summary>
		///     交易标的
		/// </summary>
		public ObservableCollection<ResearchTreeGoodsModel> Goods { get; set; }

		/// <summary>
		/// A duplicate GoodsModel is ignored and consumes no UIID. An index that is negative or
		/// past the end appends: with 3 children, index 5 appends and index 0 inserts first.
		/// </summary>
		public void AddSubGoods(ResearchTreeGoodsModel tradeTreeGoodsModel, int index = -1)
		{
			if (this.tradeGoodsDictionary.ContainsKey(tradeTreeGoodsModel.GoodsModel))
				return;

			tradeTreeGoodsModel.UIID = ++this.goodsid;
			tradeGoodsDictionary.Add(tradeTreeGoodsModel.GoodsModel, tradeTreeGoodsModel);

			if (index < 0 || index >= this.Goods.Count)
			{
				this.Goods.Add(tradeTreeGoodsModel);
			}
			else
			{
				this.Goods.Insert(index, tradeTreeGoodsModel);
			}
		}

		/// <summary>
		/// Updates only the view list and the lookup; DataObject.Childs is left for the caller to
		/// keep in step.
		/// </summary>
		public void RemoveSubGoods(ResearchGoodsModel goodsModel)
		{
			if (!this.tradeGoodsDictionary.ContainsKey(goodsModel))
				return;

			this.Goods.Remove(this.tradeGoodsDictionary[goodsModel]);
			this.tradeGoodsDictionary.Remove(goodsModel);
		}

		public void RemoveSubGoods(List<ResearchGoodsModel> listRemoveGoodsModel)
		{
			foreach (var goodsModel in listRemoveGoodsModel)
			{
				if (!this.tradeGoodsDictionary.ContainsKey(goodsModel))
					continue;

				this.Goods.Remove(this.tradeGoodsDictionary[goodsModel]);

				this.tradeGoodsDictionary.Remove(goodsModel);
			}
		}

		public void ClearSubGoods()
		{
			this.tradeGoodsDictionary.Clear();
			for (int i = 0, len = this.Goods.Count; i < len; i++)
			{
				this.Goods.RemoveAt(0);
			}
		}

		/// <summary>
		/// Formula-sourced child nodes are removed from the view only. If the main code itself
		/// comes from a formula, all children, Childs and Main are cleared as well.
		/// </summary>
		public void ClearFormularGoods()
		{
			foreach (var goodsModel in this.Goods.Where(c => c.Source == eTradeGoodsSource.Formular)
				.ToList())
			{
				this.Goods.Remove(goodsModel);
				this.tradeGoodsDictionary.Remove(goodsModel.GoodsModel);
			}

			if (DataObject != null && DataObject.Main != null && DataObject.Main.Source == eTradeGoodsSource.Formular)
			{
				DataObject.Childs.Clear();
				this.ClearSubGoods();
				DataObject.Main = null;
			}

			this.RefreshGoodsCount();
		}

		/// <summary>
		/// Example: a main code with 3 Childs gives 4.
		/// </summary>
		public void RefreshGoodsCount()
		{
			this.GoodsCount = (this.DataObject == null || this.DataObject.Main == null) ? 0
				: this.DataObject.Childs.Count + 1;
		}
		#endregion

		#region 状态改变

		private void OnTacticChanging(string desc)
		{
			this.TacticDesc = desc;
		}
		/// <summary>
		/// Writes the total both to this node and to the unit's OptimizeViewInfo so that both stay
		/// equal.
		/// </summary>
		private void OnStatuChanging(ResearchUnitStatusInfo unitStatusInfo)
		{
			this.TaskStateDesc = unitStatusInfo.UnitStatusDesc;
			this.TotalNum = this.DataObject.OptimizeViewInfo.TotalNum = unitStatusInfo.OptTotalNum;
		}

		/// <summary>
		/// Builds the status text from a progress notification. A waiting task with positive
		/// progress is promoted to LoadingData, and that status is stored on the unit, where the
		/// data-range handlers read it to decide whether to show per-layer progress. For example,
		/// progress 0.4567 with QueuePos 0 is formatted with P2, while a queued task with zero
		/// progress shows its queue position instead.
		/// </summary>
		private void OnProgress(ResearchUnitActionGoodsItem model)
		{
			if (model.TaskStatus == EResearchUnitStatus.Cancel
				|| model.TaskStatus == EResearchUnitStatus.Finished)
			{
				Logger.Info(string.Format("ResearchUnit_OnProgress: {0}, 任务状态:{1}", DataObject.ShowName, model.TaskStatus));
			}

			this.TargetDesc = model.Dest;

			if (model.TaskStatus == EResearchUnitStatus.Wait && model.Progress > 0)
			{
				model.TaskStatus = EResearchUnitStatus.LoadingData;
			}

			this.DataObject.UnitStatus = model.TaskStatus;

			if (model.TaskStatus == EResearchUnitStatus.LoadingData)
			{
				if (model.QueuePos == 0)
				{
					this.TaskStateDesc = string.Format("{0}({1:P2})", model.StatusDesc, model.Progress);
				}
				else
				{
					if (NormalCommon.IsZero(model.Progress))
					{
						this.TaskStateDesc = string.Format("{0}(排队{1})", model.StatusDesc, model.QueuePos);
					}
					else
					{
						this.TaskStateDesc = string.Format("{0}({1:P2})", model.StatusDesc, model.Progress);
					}
				}
			}
			else if (model.TaskStatus == EResearchUnitStatus.BasicData)
			{
				if (model.QueuePos == 0)
				{
					this.TaskStateDesc = string.Format("{0}({1:P2})", model.StatusDesc, model.Progress);
				}
				else
				{
					if (NormalCommon.IsZero(model.Progress))
					{
						this.TaskStateDesc = string.Format("{0}(排队{1})", model.StatusDesc, model.QueuePos);
					}
					else
					{
						this.TaskStateDesc = string.Format("{0}({1:P2})", model.StatusDesc, model.Progress);
					}
				}
			}
			else if (model.TaskStatus == EResearchUnitStatus.Running)
			{
				// Reads the previous notification's total, because TotalNum is overwritten only
				// after this branch.
				if (TotalNum == 0)
				{
					this.TaskStateDesc = string.Format("{0}(0%)", model.StatusDesc);
				}
				else
				{
					this.TaskStateDesc = string.Format("{0}({1:P2})", model.StatusDesc, model.Progress);
				}
			}
			else
			{
				//清空进度
				foreach (var goods in GetDataLoadingModels())
				{
					goods.Progress = string.Empty;
				}

				this.TaskStateDesc = model.StatusDesc;
			}

			this.TotalNum = this.DataObject.OptimizeViewInfo.TotalNum = model.TotalNum;

			//用时
			this.ElapsedDesc = model.Elapsed;
			//剩余
			this.LeaveDesc = model.LeaveDesc;
			//创建时间
			this.CreateTimeDesc = model.CreateDate;
			//图层数量
			this.LayerRunNum = model.LayerRunNum;
		}

		/// <summary>
		/// 返回正在显示进度的模型
		/// </summary>
		/// <returns></returns>
		private List<ResearchTreeGoodsModel> GetDataLoadingModels()
		{
			List<ResearchTreeGoodsModel> listModels = new List<ResearchTreeGoodsModel>();

			//主码的显示
			if (!string.IsNullOrEmpty(Progress))
			{
				listModels.Add(this);
			}

			//交易标的显示
			listModels.AddRange(this.Goods.Where(c => !string.IsNullOrEmpty(c.Progress)));

			return listModels;
		}

		private void OnNameChanging(string group, string name)
		{
			this.GroupName = group;
			this.UnitName = name;
		}

		#endregion

		/// <summary>
		/// Carries the arguments for one child update so that each parallel task gets its own old
		/// and new index pair.
		/// </summary>
		private class BarUpdateInfo
		{
			public int OldIndex { get; set; }

			public int NewIndex { get; set; }

			public ResearchUnitActionDataRange EventArgs { get; set; }

			public bool IsLoadingData { get; set; }
		}
	}
}
