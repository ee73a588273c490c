/*
 * Builds, once, a fixed catalog of predefined quote-grid columns and publishes it as a read-only
 * static sequence. The static constructor creates each column through one of two
 * TemplateColumnItem factories, in a deliberate order. It then stamps each item's VisibleIndex
 * with its position in that order. Consumers read the result through Items. Because the items are
 * shared reference objects, whatever a consumer changes on one of them is seen by every other
 * consumer. Nothing here reloads or rebuilds the list after type initialization.
 */
using BriviVik.Modules.Common.Model;
using BriviVik.Modules.Entities;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DalnoTia.Modules.Quote.Model
{
    /// <summary>
    /// Holds no instance state. The runtime runs the static constructor before the first read of
    /// Items, so the catalog is complete whenever it is observed. If any factory call in the
    /// constructor throws, the type fails to initialize, and every later access to Items throws a
    /// TypeInitializationException instead of returning a partial list. This class has no other
    /// members, so adding a column means adding an entry to the list literal in the constructor.
    /// </summary>
    public static class PredefinedTemplateColumnItems
    {
        /// <summary>
        /// Refers to the same List built in the constructor, typed as IEnumerable so callers only
        /// enumerate it. The field is readonly, so Items can't be pointed at another list after
        /// initialization. The elements themselves are mutable reference objects, however, because
        /// the constructor assigns VisibleIndex through the List indexer, which compiles only for a
        /// class. Its enumeration order is the literal order below, and each element's VisibleIndex
        /// matches its position in that order.
        /// </summary>
        public static readonly IEnumerable<TemplateColumnItem> Items;

        /// <summary>
        /// Runs exactly once, on first access to the type. It builds all entries, numbers them, and
        /// only then assigns Items, so no caller can see an unnumbered or half-built list. The
        /// three header texts from QuoteFieldName.GetFieldName for CustomField1, CustomField2 and
        /// CustomField3 are fetched at this moment only. Any later change in what that method
        /// returns does not reach the header string passed here. Entries that pass
        /// ColumnSource.DataPacket use CreatePredefinedItem with an explicit ColumnFieldType. All
        /// the others use CreateCommonPredefinedItem, which takes no type or source argument.
        /// </summary>
        static PredefinedTemplateColumnItems()
        {
            // The order of this literal is the display order, because the loop below turns each
            // position into VisibleIndex. Most CreateCommonPredefinedItem entries bind a dotted
            // "TickEntity." path, while SortIndex and Mark1 to Mark10 are bare names. Only the
            // first three entries pass EFixedStyle.Left. BasicData entries pass the same text as
            // header and key. ExData entries pass identifier-style keys such as StrikePrice. Every
            // entry passes SortOrder.None. The fifth argument is false for a subset, including the
            // Mark columns and the second BasicData block. "交易所" is the only entry that passes 0
            // as its seventh argument.
            List<TemplateColumnItem> list = new List<TemplateColumnItem>()
            {
                TemplateColumnItem.CreateCommonPredefinedItem("序号","SortIndex",EHeaderHorzAlignment.Default,EFixedStyle.Left,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("代码","TickEntity.Code",EHeaderHorzAlignment.Near,EFixedStyle.Left,true,200,80,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("名称","TickEntity.StrSymbolName",EHeaderHorzAlignment.Near,EFixedStyle.Left,true,200,120,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem(QuoteFieldName.GetFieldName(QuoteCustomField.CustomField1),"TickEntity.CustomField1",EHeaderHorzAlignment.Near,EFixedStyle.None,true,200,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("最新价","TickEntity.Last",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("涨跌","TickEntity.FluctuationC",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("涨幅%","TickEntity.FluctuationCSpread",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("涨跌S","TickEntity.Fluctuation",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("涨幅S%","TickEntity.FluctuationSpread",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("现手","TickEntity.TickVol",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("成交量","TickEntity.TotalVol",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("成交额","TickEntity.TurnOver",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("量比","TickEntity.QuantityRange",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("持仓量","TickEntity.OpenInt",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("持仓资金","TickEntity.OpenCapital",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("仓差","TickEntity.OpenIntChg",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("仓差率","TickEntity.OpenIntChgRange",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("当日盈亏","TickEntity.TodayProfit",EHeaderHorzAlignment.Near,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("净杠杆","TickEntity.NetLeverSort",EHeaderHorzAlignment.Near,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("净市值","TickEntity.NetMarketValue",EHeaderHorzAlignment.Near,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("净持仓","TickEntity.NetPosition",EHeaderHorzAlignment.Near,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("买价","TickEntity.Bid0",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("买量","TickEntity.BidVol0",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("卖价","TickEntity.Ask0",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("卖量","TickEntity.AskVol0",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("均价","TickEntity.AvgPrice",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("委比%","TickEntity.CommitteeThan",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("震幅%","TickEntity.StockAmplitude",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("最高","TickEntity.High",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("最低","TickEntity.Low",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("开盘","TickEntity.Open",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("昨收","TickEntity.PreClosePrice",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("昨结算","TickEntity.PreSettlePrice",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("涨停价","TickEntity.UpperLimit",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("跌停价","TickEntity.LowerLimit",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("今收","TickEntity.TodayClose",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("今结","TickEntity.SettlePrice",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("累计净值","TickEntity.TotalVolRadio",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData, "换手率", "换手率", EHeaderHorzAlignment.Far, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData, "A股总市值", "A股总市值", EHeaderHorzAlignment.Far, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData, "A股流通市值", "A股流通市值", EHeaderHorzAlignment.Far, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData, "市盈率", "市盈率", EHeaderHorzAlignment.Far, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData, "市净率", "市净率", EHeaderHorzAlignment.Far, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData, "每股收益", "每股收益", EHeaderHorzAlignment.Far, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData, "每股净资产", "每股净资产", EHeaderHorzAlignment.Far, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData, "加权净资产收益率", "加权净资产收益率", EHeaderHorzAlignment.Far, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData, "营业总收入", "营业总收入", EHeaderHorzAlignment.Far, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData, "营业总收入同比", "营业总收入同比", EHeaderHorzAlignment.Far, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData, "归母净利润", "归母净利润", EHeaderHorzAlignment.Far, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData, "归母净利润同比", "归母净利润同比", EHeaderHorzAlignment.Far, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData, "资产负债比率", "资产负债比率", EHeaderHorzAlignment.Far, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreateCommonPredefinedItem("交易所","TickEntity.Exch",EHeaderHorzAlignment.Near,EFixedStyle.None,false,0,0,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("状态","TickEntity.StatusDesc",EHeaderHorzAlignment.Center,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("更新时间","TickEntity.Time",EHeaderHorzAlignment.Far,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem(QuoteFieldName.GetFieldName(QuoteCustomField.CustomField2),"TickEntity.CustomField2",EHeaderHorzAlignment.Near,EFixedStyle.None,false,200,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem(QuoteFieldName.GetFieldName(QuoteCustomField.CustomField3),"TickEntity.CustomField3",EHeaderHorzAlignment.Near,EFixedStyle.None,false,200,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("标记1","Mark1",EHeaderHorzAlignment.Center,EFixedStyle.None,false,200,80,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("标记2","Mark2",EHeaderHorzAlignment.Center,EFixedStyle.None,false,200,80,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("标记3","Mark3",EHeaderHorzAlignment.Center,EFixedStyle.None,false,200,80,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("标记4","Mark4",EHeaderHorzAlignment.Center,EFixedStyle.None,false,200,80,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("标记5","Mark5",EHeaderHorzAlignment.Center,EFixedStyle.None,false,200,80,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("标记6","Mark6",EHeaderHorzAlignment.Center,EFixedStyle.None,false,200,80,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("标记7","Mark7",EHeaderHorzAlignment.Center,EFixedStyle.None,false,200,80,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("标记8","Mark8",EHeaderHorzAlignment.Center,EFixedStyle.None,false,200,80,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("标记9","Mark9",EHeaderHorzAlignment.Center,EFixedStyle.None,false,200,80,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("标记10","Mark10",EHeaderHorzAlignment.Center,EFixedStyle.None,false,200,80,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"营业利润","营业利润",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"非经营性净收益","非经营性净收益",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"利润总额","利润总额",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"净利润","净利润",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"未分配利润","未分配利润",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"每股未分配利润","每股未分配利润",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"销售毛利率","销售毛利率",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"总资产","总资产",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"流动资产","流动资产",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"固定资产","固定资产",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"无形资产","无形资产",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"总负债","总负债",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"流动负债","流动负债",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"非流动负债","非流动负债",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"股东权益","股东权益",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"股东权益比","股东权益比",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"每股公积金","每股公积金",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"总股本","总股本",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.BasicData,"流通A股","流通A股",EHeaderHorzAlignment.Far,EFixedStyle.None,false,0,75,true,false,System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.ExData, "到期日", "StrExpiredDate", EHeaderHorzAlignment.Default, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.ExData, "行权价", "StrikePrice", EHeaderHorzAlignment.Near, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.ExData, "标的名称", "TargetName", EHeaderHorzAlignment.Near, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.ExData, "标的最新价", "TargetPrice", EHeaderHorzAlignment.Far, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.ExData, "标的涨跌幅", "TargetFluctuationCSpread", EHeaderHorzAlignment.Far, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreatePredefinedItem(ColumnFieldType.ExData, "看涨/看跌", "OptionCallPut", EHeaderHorzAlignment.Default, EFixedStyle.None, true, 0, 75, true, false, System.Windows.Forms.SortOrder.None, ColumnSource.DataPacket),
                TemplateColumnItem.CreateCommonPredefinedItem("剩余天数","TickEntity.ValidDays",EHeaderHorzAlignment.Near,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("内在价值","TickEntity.InnerValue",EHeaderHorzAlignment.Near,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("时间价值","TickEntity.TimeValue",EHeaderHorzAlignment.Near,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("隐含波动率","TickEntity.InnerVol",EHeaderHorzAlignment.Near,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("Delta","TickEntity.Delta",EHeaderHorzAlignment.Near,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("Gamma","TickEntity.Gamma",EHeaderHorzAlignment.Near,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("Theta","TickEntity.Theta",EHeaderHorzAlignment.Near,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("Vega","TickEntity.Vega",EHeaderHorzAlignment.Near,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("Rho","TickEntity.Rho",EHeaderHorzAlignment.Near,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
                TemplateColumnItem.CreateCommonPredefinedItem("理论价","TickEntity.AbstractPrice",EHeaderHorzAlignment.Near,EFixedStyle.None,true,0,75,true,false,System.Windows.Forms.SortOrder.None),
            };

            // Numbers the entries by list position, so inserting, removing or moving an entry
            // above shifts the VisibleIndex of every entry after it. With the 101 entries above,
            // indexes run from 0 to 100: "序号" gets 0, "代码" 1, "名称" 2 and the CustomField1 header
            // 3, while "理论价" at the end gets 100. Any VisibleIndex the factories may have set is
            // overwritten here, so no factory value survives into Items.
            for (int i = 0; i < list.Count; i++)
            {
                // Assigns through the List indexer, which returns the reference stored in the
                // list. The number therefore lands on the same object that Items later exposes,
                // not on a copy. For example, the first BasicData entry "换手率" sits at position 38
                // and so ends up with VisibleIndex 38.
                list[i].VisibleIndex = i;
            }

            // Published last, after numbering is complete, so Items never refers to a list whose
            // VisibleIndex values are unset. Items holds the List itself rather than a copy. A
            // caller that casts it back to List can still add, remove or reorder entries, and
            // every other reader of Items would see that change.
            Items = list;
        }
    }
}
