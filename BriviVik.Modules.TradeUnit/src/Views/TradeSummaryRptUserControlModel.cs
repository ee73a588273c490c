/*
 * View model for the flat version of the summary report. Its lifecycle matches the grouped report:
 * it takes the service from the locator, sets itself as the completion callback, starts a
 * calculation through InitQueryArg or Query, rebuilds its nodes in OnQueryComplete, and ends with
 * Close. The difference is that each result row becomes a direct child of the root, in the order
 * the service returns them, with its workspace kept on the row.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using CyvaNix.Common;

using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    public class TradeSummaryRptUserControlModel
    {

        private ITacticSummaryRptService m_TacticSummaryRptService = ServiceLocator.Current.GetInstance<ITacticSummaryRptService>();

        public ZenleTec.Modules.Entities.TradeUnit.TacticSummaryModel TradeMode { get; set; } = new ZenleTec.Modules.Entities.TradeUnit.TacticSummaryModel();


        public VirtualNode NodeDataSource { get; private set; } = new VirtualNode();

        public TradeSummaryRptUserControlModel()
        {            
            // Assigning the callback here means any earlier subscriber to the same service
            // instance no longer receives results.
            m_TacticSummaryRptService.CompleteAction = OnQueryComplete;
        }


        /// <summary>
        /// The first run widens the range to start in 1970 and end at the current time. It passes
        /// the trade service and units on to the service.
        /// </summary>
        public void InitQueryArg(ZenleTec.Modules.Interfaces.TradeUnit.IProgramTradeService programTradeService, List<TradeTreeUnitModel> lsUnits)
        {
            TradeMode.StartDate = new DateTime(1970, 1, 1);
            TradeMode.EndDate = DateTime.Now;
            TradeMode.LoadStatusDesc = "正在查询...";
            TradeMode.IsQueryEnable = false;
            NodeDataSource.Clear();
            m_TacticSummaryRptService.BeginCalculate(TradeMode, programTradeService, lsUnits);
        }

        public void Query()
        {
            TradeMode.LoadStatusDesc = "正在查询...";
            TradeMode.IsQueryEnable = false;
            NodeDataSource.Clear();
            // Later runs send only TradeMode; the trade service and unit list are passed as null.
            m_TacticSummaryRptService.BeginCalculate(TradeMode, null, null);
        }


        private void OnQueryComplete(List<TacticSummaryItemModel> lsDatas,string errorMsg)
        {
            // An error message re-enables querying, shows an error box and leaves the cleared list
            // empty.
            if (string.IsNullOrEmpty(errorMsg) == false)
            {
                TradeMode.IsQueryEnable = true;
                ClientMessage.ShowMessage("组合报告查询", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, errorMsg);
                return;
            }

            VirtualNode virtualParentNode = NodeDataSource;

            foreach (TacticSummaryItemModel model in lsDatas)
            {
                string workSpace = model.WorkSpace;
                // Null becomes empty so that every row shows a string in its workspace column.
                if (string.IsNullOrEmpty(workSpace))
                    workSpace = string.Empty;
                ProjectNode node = new ProjectNode
                {
                    WorkSpace = workSpace,
                    TradeAccount = model.TradeAccount,
                    UnitName = model.UnitName,
                    GoodsCode = model.GoodsCode,
                    FormularDesc = model.FormularDesc,
                    Equity = model.Equity,
                    Rate = model.Rate,
                    PositionProfit = model.PositionProfit,
                    DayProfit = model.DayProfit,
                    WeekProfit = model.WeekProfit,
                    MonthProfit = model.MonthProfit,
                    TotalProfit = model.TotalProfit,
                    MaxRetreat = model.MaxRetreat,
                    BarEndTime = model.BarEndTime,
                    BarClose = model.BarClose,
                };
                // There is no grouping step, so rows that share a workspace appear as separate
                // entries with WorkSpace kept on each one.
                virtualParentNode.Add(node);
            }
            // The query button becomes usable again only after every row has been added.
            TradeMode.IsQueryEnable = true;
        }

        public void Close()
        {
            m_TacticSummaryRptService.EndCalculate();
        }


        public void LoadTradeModel(string settingsXml)
        {
            // If deserialization yields null, the method returns and the current dates stay as
            // they are. Otherwise both dates are copied and the status text is cleared, without
            // starting a query.
            TacticSummaryAttribute attribute = Serializer.XmlDeserializer<TacticSummaryAttribute>(settingsXml);

            TacticSummaryModel tacticSummaryModel = new TacticSummaryModel();
           
            if (attribute == null) return;

            TradeMode.StartDate = attribute.StartDate;
            TradeMode.EndDate = attribute.EndDate;
            TradeMode.LoadStatusDesc = string.Empty;
        }
    }
}
