/*
 * Turns quote-mark symbol requests into stock unit models, hands them to a StockUnitActionManager,
 * and relays that manager's progress to its own listeners as QuoteMarkSymbolProgressEventArgs.
 * Exec builds the model and records it in a dictionary keyed by the request, so a request already
 * in flight is ignored. A background loop started by the constructor calls the manager's Do every
 * 200 ms. Each progress report from the manager is forwarded, and on error or completion the
 * request is dropped from both the manager and the dictionary. Close stops the loop, and the loop
 * is only ever started in the constructor.
 */
using System;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Interfaces.Common;
using System.Collections.Generic;
using BriviVik.Modules.Services;
using torsafen;
using System.Threading;
using ZenleTec.Modules.Entities.StockUnit;
using System.Threading.Tasks;
using ZenleTec.Services;
using Microsoft.Practices.ServiceLocation;
using CyvaNix;

using DevExpress.Mvvm;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Rpt;
using DevExpress.Mvvm.POCO;

namespace BriviVik.Common.StockUnit
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IMarkSymbolService))]
    public class MarkSymbolService : IMarkSymbolService
    {

        /// <summary>
        /// Carries three kinds of report: notes with only Note set, step counts with Current and
        /// Total, and a 0/0 report raised by Remove when an entry is dropped.
        /// </summary>
        public event EventHandler<QuoteMarkSymbolProgressEventArgs> StockRunProgress;
        private Task serviceTask;

        /// <summary>
        /// Holds the requests in flight, each paired with the model sent to the action manager, so
        /// Remove can find the model for a request.
        /// </summary>
        private Dictionary<QuoteMarkSymbolInfo, StockUnitModel> dicQuoteMarkTask = new Dictionary<QuoteMarkSymbolInfo, StockUnitModel>();
        private StockUnitActionManager stockUnitActionManager = new StockUnitActionManager();
        /// <summary>
        /// The polling loop starts as soon as the instance is built. Because the export is shared,
        /// one loop serves every importer.
        /// </summary>
        public MarkSymbolService()
        {
            this.Cancel = false;
            CreateServiceTask();
        }
        private void CreateServiceTask()
        {
            stockUnitActionManager.StockRunProgress += HandleStockRunProgress;
            // The loop runs on a pool thread, so progress events and the Remove calls they trigger
            // arrive off the caller's thread, so the dictionary is used only under its lock.
            serviceTask = Task.Run(() =>
            {
                while (!this.Cancel)
                {
                    // After the loop ends it calls Cancel on the manager once, so the manager is
                    // shut down only after Close has set the flag.
                    stockUnitActionManager.Do();
                    Thread.Sleep(200);
                }
                stockUnitActionManager.Cancel();
            });
        }

        /// <summary>
        /// The manager's Tag carries the request that Exec stored, which links a unit back to its
        /// dictionary key.
        /// </summary>
        private void HandleStockRunProgress(object sender, StockDataGroupProgressEventArgs e)
        {
            QuoteMarkSymbolInfo quoteMarkSymbolInfo = null;
            if (e.Unit.Tag != null)
            {
                quoteMarkSymbolInfo = e.Unit.Tag as QuoteMarkSymbolInfo;
            }
            if (e.IsError)
            {
                // An error is reported as a full bar (Current equals Total) with IsError set, so a
                // listener can close its progress display. The request is then dropped.
                StockRunProgress?.Invoke(this, new QuoteMarkSymbolProgressEventArgs()
                {
                    Current = e.Total,
                    Total = e.Total,
                    QuoteMark = quoteMarkSymbolInfo,
                    IsError = true
                });
                this.stockUnitActionManager.Remove(e.Unit);
                this.Remove(quoteMarkSymbolInfo);
            }
            else
            {
                StockRunProgress?.Invoke(this, new QuoteMarkSymbolProgressEventArgs()
                {
                    Current = e.Current,
                    Total = e.Total,
                    QuoteMark = quoteMarkSymbolInfo,
                });
                // When Current reaches Total, for example 5 of 5, the unit counts as done. Remove
                // then raises a further 0/0 report for the same request.
                if (e.Current >= e.Total)
                {
                    this.stockUnitActionManager.Remove(e.Unit);
                    this.Remove(quoteMarkSymbolInfo);
                }
            }
        }

        /// <summary>
        /// The loop reads this flag and Close sets it. Once it is true, the loop exits after at
        /// most one more Do call and a 200 ms sleep.
        /// </summary>
        private bool Cancel
        {
            get;
            set;
        }

        /// <summary>
        /// Building the model can be slow and raises progress notes, so it runs outside the lock.
        /// The key is checked again before Add: if two calls race with the same request, both may
        /// build a model, but only the first one is kept and run.
        /// </summary>
        public void Exec(QuoteMarkSymbolInfo quoteMarkSymbolInfo)
        {
            lock (this.dicQuoteMarkTask)
            {
                if (this.dicQuoteMarkTask.ContainsKey(quoteMarkSymbolInfo))
                {
                    return;
                }
            }
            StockUnitModel stockUnitModel = ConvertToStockUnitModel(quoteMarkSymbolInfo);
            stockUnitModel.Tag = quoteMarkSymbolInfo;
            lock (this.dicQuoteMarkTask)
            {
                if (this.dicQuoteMarkTask.ContainsKey(quoteMarkSymbolInfo))
                {
                    return;
                }
                this.dicQuoteMarkTask.Add(quoteMarkSymbolInfo, stockUnitModel);
            }
            ReportProgress(quoteMarkSymbolInfo, "开始创建单元...");
            this.stockUnitActionManager.Exec(stockUnitModel);
        }
        /// <summary>
        /// A null request is answered with false without taking the lock.
        /// </summary>
        public bool Exists(QuoteMarkSymbolInfo quoteMarkSymbolInfo)
        {
            if (quoteMarkSymbolInfo == null)
            {
                return false;
            }
            lock (this.dicQuoteMarkTask)
            {
                return this.dicQuoteMarkTask.ContainsKey(quoteMarkSymbolInfo);
            }
        }
        /// <summary>
        /// The dictionary is changed inside the lock, but the manager call and the event are raised
        /// outside it. Nothing happens when the request is not in the dictionary.
        /// </summary>
        public void Remove(QuoteMarkSymbolInfo quoteMarkSymbolInfo)
        {
            StockUnitModel stockUnitModel = null;
            lock (this.dicQuoteMarkTask)
            {
                if (this.dicQuoteMarkTask.TryGetValue(quoteMarkSymbolInfo, out stockUnitModel))
                {
                    this.dicQuoteMarkTask.Remove(quoteMarkSymbolInfo);
                }
            }
            if (stockUnitModel != null)
            {
                this.stockUnitActionManager.Remove(stockUnitModel);
                StockRunProgress?.Invoke(this, new QuoteMarkSymbolProgressEventArgs()
                {
                    Current = 0,
                    Total = 0,
                    QuoteMark = quoteMarkSymbolInfo
                });
            }
        }

        /// <summary>
        /// Unsubscribing first stops any further progress events reaching listeners. The wait is
        /// capped at 3 s, and the task reference is cleared even if the loop has not yet finished.
        /// </summary>
        public void Close()
        {
            this.stockUnitActionManager.StockRunProgress -= HandleStockRunProgress;
            Cancel = true;
            if (this.serviceTask != null && !this.serviceTask.IsCompleted)
            {
                this.serviceTask.Wait(3000);
                this.serviceTask = null;
            }
        }
        /// <summary>
        /// Builds one unit with a single fixed data-source group. The group takes its tactics from
        /// the request and its program-trade settings from the global system settings. How the
        /// codes are placed depends on NewUnitFlag, and any other flag value leaves the group with
        /// no goods.
        /// </summary>
        public StockUnitModel ConvertToStockUnitModel(QuoteMarkSymbolInfo quoteMarkSymbolInfo)
        {
            StockUnitModel stockUnitModel = new StockUnitModel();
            stockUnitModel.LogicalOptertionSetting = quoteMarkSymbolInfo.LogicalOperator;

            stockUnitModel.QuoteMarkSetting = new QuoteMarkOutInfo()
            {
                CustQuoteDataAddMode = quoteMarkSymbolInfo.CustQuoteDataAddMode,
                IsPushMobile = quoteMarkSymbolInfo.IsPushMobile,
                RemarkDesc = quoteMarkSymbolInfo.RemarkDesc,
                RemarkID = quoteMarkSymbolInfo.RemarkID,
                ScreenResultOutMode = quoteMarkSymbolInfo.ScreenResultOutMode,
                SelectedCustQuoteType = quoteMarkSymbolInfo.SelectedCustQuoteType,
            };

            string group_name = "分组1";

            stockUnitModel.DataSourceGroups.Add(group_name);

            var group_unit_goods = new StockUnitGoodsModel(null, group_name);

            group_unit_goods.Tactics = new ScreenTacticsGroupCollection(quoteMarkSymbolInfo.Tactics);
            
            group_unit_goods.ProgramTradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.GetProgramTradeSetting());
            
            stockUnitModel.Goods.Add(group_unit_goods);

            if (quoteMarkSymbolInfo.NewUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                #region 每只加一个单元商品  
                if (quoteMarkSymbolInfo.ListCodeID.Count > 0)
                {
                    // IDs are numbered one after another from the group's next sequence value.
                    // With three codes and a starting value of 7, the main goods gets 7 and its
                    // children get 8 and 9.
                    var seq = group_unit_goods.ReadNextSeq();

                    StockGoodsModel group_unit_goods_main = new StockGoodsModel(new GoodsSettingModel(quoteMarkSymbolInfo.GoodsSetting)) { ID = seq++ };
                    //第一个为单位分组的主群商品
                    group_unit_goods_main.GoodsSetting.DataRangeSetting.DataRange.GoodsKey = new ZenleTec.Services.Model.GoodsProperty.GoodsKey(quoteMarkSymbolInfo.ListCodeID[0]);
                    group_unit_goods.AddStockGoodsModel(group_unit_goods_main);

                    // The first code is the main goods, so it raises no note. With three codes,
                    // the notes read (1/3) and (2/3), for the second and third codes.
                    for (int i = 1; i < quoteMarkSymbolInfo.ListCodeID.Count; i++)
                    {
                        NativeCodeID codeID = quoteMarkSymbolInfo.ListCodeID[i];
                        StockGoodsModel unit_goods_child = new StockGoodsModel(new GoodsSettingModel(quoteMarkSymbolInfo.GoodsSetting)) { ID = seq++ };
                        unit_goods_child.GoodsSetting.DataRangeSetting.DataRange.GoodsKey = new ZenleTec.Services.Model.GoodsProperty.GoodsKey(codeID);
                        group_unit_goods_main.AdddChild(unit_goods_child);
                        this.ReportProgress(quoteMarkSymbolInfo, string.Format("添加商品 {0} ({1}/{2})", codeID.GetCodeExch(), i, quoteMarkSymbolInfo.ListCodeID.Count));
                    }
                }
                #endregion 每只加一个单元商品
            }
            else if (quoteMarkSymbolInfo.NewUnitFlag == EBatchNewUnitFlag.BatchLayer)
            {
                #region 单元多品种
                // Every code becomes a sibling goods directly under the group. The count is
                // incremented before formatting, so three codes give notes (1/3), (2/3) and (3/3).
                int count = 0;
                var seq = group_unit_goods.ReadNextSeq();
                foreach (var codeID in quoteMarkSymbolInfo.ListCodeID)
                {
                    StockGoodsModel unit_goods_child = new StockGoodsModel(new GoodsSettingModel(quoteMarkSymbolInfo.GoodsSetting)) { ID = seq++ };
                    unit_goods_child.GoodsSetting.DataRangeSetting.DataRange.GoodsKey = new ZenleTec.Services.Model.GoodsProperty.GoodsKey(codeID);
                    //一起创建时，将商品加到分组下
                    group_unit_goods.AddStockGoodsModel(unit_goods_child);
                    this.ReportProgress(quoteMarkSymbolInfo, string.Format("添加商品 {0} ({1}/{2})", codeID.GetCodeExch(), ++count, quoteMarkSymbolInfo.ListCodeID.Count));
                }
                #endregion 单元多品种
            }

            return stockUnitModel;
        }

        #region private methods

        /// <summary>
        /// These notes leave Current and Total at their defaults. The note text is prefixed with
        /// the request's Name in brackets.
        /// </summary>
        private void ReportProgress(QuoteMarkSymbolInfo quoteMarkSymbolInfo, string note)
        {
            StockRunProgress?.Invoke(this, new QuoteMarkSymbolProgressEventArgs()
            {
                QuoteMark = quoteMarkSymbolInfo,
                Note = $"[{quoteMarkSymbolInfo.Name}] {note}"
            });
        }
        #endregion private methods
    }
}
