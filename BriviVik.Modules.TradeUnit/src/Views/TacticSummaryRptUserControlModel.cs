/*
 * View model for a summary report that groups rows by workspace. It gets the report service from
 * the service locator and registers OnQueryComplete as that service's completion callback. It
 * starts a calculation either through InitQueryArg, which supplies the trade service and units, or
 * through Query, which passes nulls. Both entry points disable querying, show a status text and
 * clear the node tree before calling BeginCalculate. The callback rebuilds the tree and enables
 * querying again. LoadTradeModel restores the date range from XML settings, and Close ends the
 * calculation.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Interfaces.TradeUnit;
using CyvaNix.Common;

using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;


namespace BriviVik.Modules.TradeUnit.Views
{
    public class TacticSummaryRptUserControlModel
    {

        /// <summary>
        /// The constructor overwrites this service's CompleteAction, so results go to whichever
        /// view model assigned it last.
        /// </summary>
        private ITacticSummaryRptService m_TacticSummaryRptService = ServiceLocator.Current.GetInstance<ITacticSummaryRptService>();


        /// <summary>
        /// The same object is passed to every BeginCalculate call, so the service reads the date
        /// range from it and the UI reads the status and enable flag from it.
        /// </summary>
        public ZenleTec.Modules.Entities.TradeUnit.TacticSummaryModel TradeMode { get; set; } = new ZenleTec.Modules.Entities.TradeUnit.TacticSummaryModel();


        /// <summary>
        /// Root of the result tree: it holds one group node per workspace, and each data row sits
        /// under its group.
        /// </summary>
        public VirtualNode NodeDataSource { get; private set; } = new VirtualNode();

        public TacticSummaryRptUserControlModel()
        {
            m_TacticSummaryRptService.CompleteAction = OnQueryComplete;
        }


        /// <summary>
        /// The range is reset to span from 1970 to the current time. This is the only entry point
        /// here that hands the service a trade service and a unit list.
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
            // Null is passed for both the trade service and the unit list, so only TradeMode's
            // current dates and state go to the service.
            m_TacticSummaryRptService.BeginCalculate(TradeMode, null, null);
        }


        /// <summary>
        /// On error the query button is enabled again, as in the flat report.
        /// </summary>
        private void OnQueryComplete(List<TacticSummaryItemModel> lsDatas, string errorMsg)
        {
            // On error the tree stays empty, because the calling method cleared it before
            // starting.
            if (string.IsNullOrEmpty(errorMsg) == false)
            {
                TradeMode.IsQueryEnable = true;
                ClientMessage.ShowMessage("组合报告查询", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, errorMsg);
                return;
            }

            VirtualNode virtualParentNode = NodeDataSource;

            // Maps each workspace name to its group node. For rows with workspaces "A", "B", "A",
            // this builds two groups: A with two children and B with one.
            Dictionary<string, ProjectNode> dicIdx2Node = new Dictionary<string, ProjectNode>();
            ProjectNode node = null;
            foreach (TacticSummaryItemModel model in lsDatas)
            {
                string workSpace = model.WorkSpace;
                // A null workspace becomes the empty string, because Dictionary throws on a null
                // key. Rows with a null or empty workspace therefore share one group.
                if (string.IsNullOrEmpty(workSpace))
                    workSpace = string.Empty;
                node = new ProjectNode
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

                // The workspace already has a group, so the row is attached to that existing group
                // instead of creating a new one.
                if (dicIdx2Node.ContainsKey(workSpace))
                {
                    // Each child's WorkSpace is blanked because its parent group node already
                    // shows the workspace name.
                    node.WorkSpace = string.Empty;
                    dicIdx2Node[workSpace].Childs.Add(node);
                    continue;
                }
                // First row for this workspace: a group node is created, added to the root and
                // registered before the row is attached to it.
                ProjectNode virtualParentNode_WS = new ProjectNode
                {
                    WorkSpace = workSpace
                };
                virtualParentNode.Add(virtualParentNode_WS);
                dicIdx2Node.Add(workSpace, virtualParentNode_WS);
                
                node.WorkSpace = string.Empty;
                virtualParentNode_WS.Childs.Add(node);
            }
            // Querying is enabled again only after the whole tree has been built.
            TradeMode.IsQueryEnable = true;
        }

        public void Close()
        {
            // Stops the service's calculation. BeginCalculate must be called again to get new
            // results.
            m_TacticSummaryRptService.EndCalculate();
        }


        /// <summary>
        /// Restores only the saved date range and clears the status text. It does not start a
        /// query, and null deserialized settings leave TradeMode unchanged.
        /// </summary>
        public void LoadTradeModel(string settingsXml)
        {
            TacticSummaryAttribute attribute = Serializer.XmlDeserializer<TacticSummaryAttribute>(settingsXml);

            TacticSummaryModel tacticSummaryModel = new TacticSummaryModel();
            if (attribute == null) return;

            TradeMode.StartDate = attribute.StartDate;
            TradeMode.EndDate = attribute.EndDate;
            TradeMode.LoadStatusDesc = string.Empty;
        }

    }
}
