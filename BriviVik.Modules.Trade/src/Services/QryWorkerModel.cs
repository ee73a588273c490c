/*
 * Holds plain state objects for trade monitoring queries, with no logic of their own. A worker
 * model bundles a monitor model with one of two inputs, either a module dictionary or a list of
 * tree-unit and service pairs, plus an error string and a query result. Two smaller classes pair a
 * service with a layer count and track layered-query progress.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace ZenleTec.Modules.Trade.Services
{
    internal class BackGroundWorkerModel
    {
        /// <summary>
        /// The unused input, DtModules, is set to an empty dictionary, so readers need no null
        /// check.
        /// </summary>
        public BackGroundWorkerModel(TacticMonitorModel model, List<Tuple<TradeTreeUnitModel, IProgramTradeService>> calcTradeUnitLis)
        {
            SummaryModel = model;
            StrError = string.Empty;
            DtModules = new Dictionary<string, List<object>>();
            CalcTradeUnitLis = calcTradeUnitLis;
        }

        /// <summary>
        /// Mirrors the other constructor: CalcTradeUnitLis starts as an empty list. Neither
        /// constructor sets QueryResult, so it stays null until assigned.
        /// </summary>
        public BackGroundWorkerModel(TacticMonitorModel model, Dictionary<string, List<object>> dtModules)
        {
            SummaryModel = model;
            StrError = string.Empty;
            DtModules = dtModules;
            CalcTradeUnitLis = new List<Tuple<TradeTreeUnitModel, IProgramTradeService>>();
        }

        public TacticMonitorModel SummaryModel { get; set; }
        public Dictionary<string, List<object>> DtModules { get; set; }
        public List<Tuple<TradeTreeUnitModel, IProgramTradeService>> CalcTradeUnitLis { get; set; }
        public string StrError { get; set; }
        public CTacticMonitorQueryResult QueryResult { get; set; }
    }


    /// <summary>
    /// 分层查询的类
    /// </summary>
    internal class CalLayerModel
    {
        /// <summary>
        /// Both values are stored as given, with no range check on count.
        /// </summary>
        public CalLayerModel(IProgramTradeService service, int count)
        {
            iService = service;
            LayerCount = count;
        }

        public IProgramTradeService iService { get; set; }
        public int LayerCount { get; set; }
    }

    internal class QueryLayerModel
    {
        /// <summary>
        /// 分层查询结果是否结束
        /// </summary>
        public bool QryFinished { get; set; }

        public int QryProgress { get; set; }
        public int OldQryProgress { get; set; }
        public int AllLayerCount { get; set; }
    }
}
