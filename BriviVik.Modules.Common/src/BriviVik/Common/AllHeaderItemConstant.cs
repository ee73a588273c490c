/*
 * Builds one catalog of quote-grid column definitions and hands it out as a lookup keyed first by
 * template type and then by each column's FieldName. Every column is a public static
 * HeaderItemModel created during static initialization from the const path strings at the bottom
 * of the class. The private constructor runs once through the double-checked Instance getter,
 * files each column under its FieldName and stores the result under HTQuote in a shared static
 * dictionary. GetAllHeaderItems only returns that shared dictionary, so Instance must be read at
 * least once before it is called, or callers get an empty map. Column paths follow fixed prefixes:
 * TickEntity., BasicData., ExData., Mark and Remark.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using BriviVik.Modules.Common.Model;
using BriviVik.Modules.Entities;

namespace BriviVik.Common
{
    /// <summary>
    /// The data lives in static members. The singleton instance has no fields of its own; it exists
    /// so that its constructor performs the one-time registration into dicHeaderItems. Reading
    /// Instance is therefore what fills the catalog, and the returned object carries nothing else.
    /// </summary>
    public class AllHeaderItemConstant
    {
        /// <summary>
        /// Monitor used only by the Instance getter. It is private, so no outside code can take the
        /// same lock. Because it is static readonly, every caller locks the same object.
        /// </summary>
        private static readonly object lockManager = new object();
        /// <summary>
        /// The outer key is the template type and the inner key is a column's FieldName. Only the
        /// constructor writes to it, and only the HTQuote key. Until the first Instance access it
        /// holds no entries. It is static, so it is the same object for every caller, whether or
        /// not they hold the instance.
        /// </summary>
        private static readonly Dictionary<EHeaderTemplateType, Dictionary<string, HeaderItemModel>> dicHeaderItems = new Dictionary<EHeaderTemplateType, Dictionary<string, HeaderItemModel>>();
        /// <summary>
        /// Lazily creates the single instance with double-checked locking. Readers never block once
        /// it exists, and the constructor, with its Add into dicHeaderItems, runs at most once per
        /// successful creation.
        /// </summary>
        public static AllHeaderItemConstant Instance
        {
            get
            {
                // This is the fast path. Once instance is set, callers return without taking the
                // lock.
                if (instance == null)
                {

                    // Several threads can pass the first null check together. The lock lets only
                    // one of them reach the constructor at a time.
                    lock (lockManager)
                    {
                        // This second check is needed. A thread that waited on the lock while
                        // another built the instance sees it here and skips construction. A second
                        // construction would call dicHeaderItems.Add with HTQuote again, and that
                        // would throw ArgumentException because the key already exists.
                        if (instance == null)
                        {
                            // The assignment happens only after the constructor completes. If the
                            // constructor throws, instance stays null, the exception leaves the
                            // getter, and the next access runs the constructor again.
                            instance = new AllHeaderItemConstant();
                        }
                    }
                }
                // After the first successful creation, every caller receives this same object.
                // Nothing in the class resets it.
                return instance;
            }
        }
        /// <summary>
        /// Registers every column declared in this class, 102 in all, into one map. A new column
        /// must be both declared as a field and given its own Add call here, or it never appears in
        /// the catalog. Dictionary.Add throws ArgumentException on a repeated key, so two columns
        /// whose FieldName values match make the first Instance access fail.
        /// </summary>
        private AllHeaderItemConstant()
        {
            // The map is built as a local and attached to the shared dictionary only at the end. A
            // duplicate key thrown midway therefore leaves dicHeaderItems unchanged.
            Dictionary<string, HeaderItemModel> headerItems = new Dictionary<string, HeaderItemModel>();
            // The key is the FieldName the HeaderItemModel reports, not the numeric argument,
            // which repeats across some columns. The Add calls follow the grouping of the
            // declarations below. Dictionary enumeration order is not guaranteed by its contract,
            // so callers should not rely on it to reproduce this sequence.
            headerItems.Add(gcSortIndex.FieldName, gcSortIndex);
            headerItems.Add(gcCode.FieldName, gcCode);
            headerItems.Add(gcStrSymbolName.FieldName, gcStrSymbolName);
            headerItems.Add(gcCustomField1.FieldName, gcCustomField1);
            headerItems.Add(gcLast.FieldName, gcLast);
            headerItems.Add(gcFluctuationC.FieldName, gcFluctuationC);
            headerItems.Add(gcFluctuationCSpread.FieldName, gcFluctuationCSpread);
            headerItems.Add(gcFluctuation.FieldName, gcFluctuation);
            headerItems.Add(gcFluctuationSpread.FieldName, gcFluctuationSpread);
            headerItems.Add(gcTickVol.FieldName, gcTickVol);
            headerItems.Add(gcTotalVol.FieldName, gcTotalVol);
            headerItems.Add(gcTurnOver.FieldName, gcTurnOver);
            headerItems.Add(gcQuantityRange.FieldName, gcQuantityRange);
            headerItems.Add(gcOpenInt.FieldName, gcOpenInt);
            headerItems.Add(gcOpenCapital.FieldName, gcOpenCapital);
            headerItems.Add(gcOpenIntChg.FieldName, gcOpenIntChg);
            headerItems.Add(gcOpenIntChgRange.FieldName, gcOpenIntChgRange);
            headerItems.Add(gcTodayProfit.FieldName, gcTodayProfit);
            headerItems.Add(gcNetLeverSort.FieldName, gcNetLeverSort);
            headerItems.Add(gcNetMarketValue.FieldName, gcNetMarketValue);
            headerItems.Add(gcNetPosition.FieldName, gcNetPosition);
            headerItems.Add(gcBid0.FieldName, gcBid0);
            headerItems.Add(gcBidVol0.FieldName, gcBidVol0);
            headerItems.Add(gcAsk0.FieldName, gcAsk0);
            headerItems.Add(gcAskVol0.FieldName, gcAskVol0);
            headerItems.Add(gcAvgPrice.FieldName, gcAvgPrice);
            headerItems.Add(gcCommitteeThan.FieldName, gcCommitteeThan);
            headerItems.Add(gcStockAmplitude.FieldName, gcStockAmplitude);
            headerItems.Add(gcHigh.FieldName, gcHigh);
            headerItems.Add(gcLow.FieldName, gcLow);
            headerItems.Add(gcOpen.FieldName, gcOpen);
            headerItems.Add(gcPreClosePrice.FieldName, gcPreClosePrice);
            headerItems.Add(gcPreSettlePrice.FieldName, gcPreSettlePrice);
            headerItems.Add(gcUpperLimit.FieldName, gcUpperLimit);
            headerItems.Add(gcLowerLimit.FieldName, gcLowerLimit);
            headerItems.Add(gcTodayClose.FieldName, gcTodayClose);
            headerItems.Add(gcSettlePrice.FieldName, gcSettlePrice);
            headerItems.Add(gcBaseDataField1.FieldName, gcBaseDataField1);
            headerItems.Add(gcBaseDataField2.FieldName, gcBaseDataField2);
            headerItems.Add(gcBaseDataField3.FieldName, gcBaseDataField3);
            headerItems.Add(gcBaseDataField4.FieldName, gcBaseDataField4);
            headerItems.Add(gcBaseDataField5.FieldName, gcBaseDataField5);
            headerItems.Add(gcBaseDataField6.FieldName, gcBaseDataField6);
            headerItems.Add(gcBaseDataField7.FieldName, gcBaseDataField7);
            headerItems.Add(gcBaseDataField8.FieldName, gcBaseDataField8);
            headerItems.Add(gcBaseDataField9.FieldName, gcBaseDataField9);
            headerItems.Add(gcBaseDataField10.FieldName, gcBaseDataField10);
            headerItems.Add(gcBaseDataField11.FieldName, gcBaseDataField11);
            headerItems.Add(gcBaseDataField12.FieldName, gcBaseDataField12);
            headerItems.Add(gcBaseDataField13.FieldName, gcBaseDataField13);
            headerItems.Add(gcExch.FieldName, gcExch);
            headerItems.Add(gcStatusDesc.FieldName, gcStatusDesc);
            headerItems.Add(gcTime.FieldName, gcTime);

            // The second and third custom columns are registered after the time column, not next
            // to the first custom column.
            headerItems.Add(gcCustomField2.FieldName, gcCustomField2);
            headerItems.Add(gcCustomField3.FieldName, gcCustomField3);

            // The ten mark columns and the remark column are added as one block. Their path
            // strings are built from Mark_Prefix plus a number and from Remark_Prefix alone.
            headerItems.Add(gcMark1.FieldName, gcMark1);
            headerItems.Add(gcMark2.FieldName, gcMark2);
            headerItems.Add(gcMark3.FieldName, gcMark3);
            headerItems.Add(gcMark4.FieldName, gcMark4);
            headerItems.Add(gcMark5.FieldName, gcMark5);
            headerItems.Add(gcMark6.FieldName, gcMark6);
            headerItems.Add(gcMark7.FieldName, gcMark7);
            headerItems.Add(gcMark8.FieldName, gcMark8);
            headerItems.Add(gcMark9.FieldName, gcMark9);
            headerItems.Add(gcMark10.FieldName, gcMark10);
            headerItems.Add(gcRemark.FieldName, gcRemark);

            //A股
            headerItems.Add(gcBaseDataField14.FieldName, gcBaseDataField14); //营业利润
            // This is the second financial group, entries 14 to 32, registered after the remark
            // column. Each of these nineteen entries needs a FieldName distinct from every other
            // entry in the map.
            headerItems.Add(gcBaseDataField15.FieldName, gcBaseDataField15);//非经营性净收益
            headerItems.Add(gcBaseDataField16.FieldName, gcBaseDataField16);//利润总额
            headerItems.Add(gcBaseDataField17.FieldName, gcBaseDataField17);//净利润
            headerItems.Add(gcBaseDataField18.FieldName, gcBaseDataField18);//未分配利润
            headerItems.Add(gcBaseDataField19.FieldName, gcBaseDataField19);//每股未分配利润
            headerItems.Add(gcBaseDataField20.FieldName, gcBaseDataField20);//销售毛利率
            headerItems.Add(gcBaseDataField21.FieldName, gcBaseDataField21);//总资产
            headerItems.Add(gcBaseDataField22.FieldName, gcBaseDataField22);//流动资产
            headerItems.Add(gcBaseDataField23.FieldName, gcBaseDataField23);//固定资产
            headerItems.Add(gcBaseDataField24.FieldName, gcBaseDataField24);//无形资产
            headerItems.Add(gcBaseDataField25.FieldName, gcBaseDataField25);//总负债
            headerItems.Add(gcBaseDataField26.FieldName, gcBaseDataField26);//流动负债
            headerItems.Add(gcBaseDataField27.FieldName, gcBaseDataField27);//非流动负债
            headerItems.Add(gcBaseDataField28.FieldName, gcBaseDataField28);//股东权益
            headerItems.Add(gcBaseDataField29.FieldName, gcBaseDataField29);//股东权益比
            headerItems.Add(gcBaseDataField30.FieldName, gcBaseDataField30);//每股公积金
            headerItems.Add(gcBaseDataField31.FieldName, gcBaseDataField31);//总股本
            headerItems.Add(gcBaseDataField32.FieldName, gcBaseDataField32);//流通A股

            //期权
            headerItems.Add(gcStrExpiredDate.FieldName, gcStrExpiredDate);
            // The option columns follow. The first six use ExData. paths and the remaining five
            // use TickEntity. paths.
            headerItems.Add(gcStrikePrice.FieldName, gcStrikePrice);
            headerItems.Add(gcTargetName.FieldName, gcTargetName);
            headerItems.Add(gcTargetPrice.FieldName, gcTargetPrice);
            headerItems.Add(gcTargetFluctuationCSpread.FieldName, gcTargetFluctuationCSpread);
            headerItems.Add(gcOptionCallPut.FieldName, gcOptionCallPut);
            headerItems.Add(gcValidDays.FieldName, gcValidDays);
            headerItems.Add(gcInnerValue.FieldName, gcInnerValue);
            headerItems.Add(gcTimeValue.FieldName, gcTimeValue);
            headerItems.Add(gcInnerVol.FieldName, gcInnerVol);
            headerItems.Add(gcTotalVolRadio.FieldName, gcTotalVolRadio);

            //希腊字符1
            headerItems.Add(gcDelta.FieldName, gcDelta);
            // The Greek columns and the single price column after them close the list.
            // gcAbstractPrice is the last entry added before the map is stored.
            headerItems.Add(gcGamma.FieldName, gcGamma);
            headerItems.Add(gcTheta.FieldName, gcTheta);
            headerItems.Add(gcVega.FieldName, gcVega);
            headerItems.Add(gcRho.FieldName, gcRho);

            //希腊字符2
            headerItems.Add(gcAbstractPrice.FieldName, gcAbstractPrice);
            // Only the HTQuote template is populated. Looking up any other EHeaderTemplateType in
            // the returned map finds nothing: TryGetValue returns false and the indexer throws
            // KeyNotFoundException.
            dicHeaderItems.Add(EHeaderTemplateType.HTQuote, headerItems);
        }

        /// <summary>
        /// Static, and it does not touch Instance, so it never triggers registration by itself.
        /// Called before any Instance access, it returns the still-empty dictionary. It returns the
        /// live shared object rather than a copy, so an Add or Remove by one caller is visible to
        /// all others. The HeaderItemModel values are the same objects as the public static fields.
        /// </summary>
        public static Dictionary<EHeaderTemplateType, Dictionary<string, HeaderItemModel>> GetAllHeaderItems()
        {
            return dicHeaderItems;
        }

        #region 公共列=====================================================
        //默认序号列
        public static HeaderItemModel gcSortIndex = new HeaderItemModel("序号", Name_SortIndex, ColumnSource.Local, Name_SortIndex, 0, EHeaderHorzAlignment.Center, EFixedStyle.Left);
        //基本列代码
        public static HeaderItemModel gcCode = new HeaderItemModel("代码", Name_TickEntity_Code, ColumnSource.Local, Name_TickEntity_Code, 1, EHeaderHorzAlignment.Default, EFixedStyle.Left, true, 200, 80, false);
        //基本列名称
        public static HeaderItemModel gcStrSymbolName = new HeaderItemModel("名称", Name_TickEntity_StrSymbolName, ColumnSource.Local, Name_TickEntity_StrSymbolName, 2, EHeaderHorzAlignment.Default, EFixedStyle.Left, true, 200, 120, false);
        //自定义1
        public static HeaderItemModel gcCustomField1 = new HeaderItemModel(QuoteFieldName.GetFieldName(QuoteCustomField.CustomField1), Name_TickEntity_CustomField1, ColumnSource.Local, Name_TickEntity_CustomField1, 3, EHeaderHorzAlignment.Default, EFixedStyle.None, true, 200, 50, false);
        //最新价
        public static HeaderItemModel gcLast = new HeaderItemModel("最新价", Name_TickEntity_Last, ColumnSource.Local, Name_TickEntity_Last, 4, EHeaderHorzAlignment.Far);
        //涨跌
        public static HeaderItemModel gcFluctuationC = new HeaderItemModel("涨跌", Name_TickEntity_FluctuationC, ColumnSource.Local, Name_TickEntity_FluctuationC, 5, EHeaderHorzAlignment.Far);
        //涨幅
        public static HeaderItemModel gcFluctuationCSpread = new HeaderItemModel("涨幅%", Name_TickEntity_FluctuationCSpread, ColumnSource.Local, Name_TickEntity_FluctuationCSpread, 6, EHeaderHorzAlignment.Far);
        //涨跌S
        public static HeaderItemModel gcFluctuation = new HeaderItemModel("涨跌S", Name_TickEntity_Fluctuation, ColumnSource.Local, Name_TickEntity_Fluctuation, 7, EHeaderHorzAlignment.Far, EFixedStyle.None, false);
        //涨幅S%
        public static HeaderItemModel gcFluctuationSpread = new HeaderItemModel("涨幅S%", Name_TickEntity_FluctuationSpread, ColumnSource.Local, Name_TickEntity_FluctuationSpread, 8, EHeaderHorzAlignment.Far);
        //现手
        public static HeaderItemModel gcTickVol = new HeaderItemModel("现手", Name_TickEntity_TickVol, ColumnSource.Local, Name_TickEntity_TickVol, 9, EHeaderHorzAlignment.Far);
        //成交量
        public static HeaderItemModel gcTotalVol = new HeaderItemModel("成交量", Name_TickEntity_TotalVol, ColumnSource.Local, Name_TickEntity_TotalVol, 10, EHeaderHorzAlignment.Far);
        //成交额
        public static HeaderItemModel gcTurnOver = new HeaderItemModel("成交额", Name_TickEntity_TurnOver, ColumnSource.Local, Name_TickEntity_TurnOver, 11, EHeaderHorzAlignment.Far);
        //量比
        public static HeaderItemModel gcQuantityRange = new HeaderItemModel("量比", Name_TickEntity_QuantityRange, ColumnSource.Local, Name_TickEntity_QuantityRange, 12, EHeaderHorzAlignment.Far);
        //持仓量
        public static HeaderItemModel gcOpenInt = new HeaderItemModel("持仓量", Name_TickEntity_OpenInt, ColumnSource.Local, Name_TickEntity_OpenInt, 13, EHeaderHorzAlignment.Far);
        //持仓资金
        public static HeaderItemModel gcOpenCapital = new HeaderItemModel("持仓资金", Name_TickEntity_OpenCapital, ColumnSource.Local, Name_TickEntity_OpenCapital, 14, EHeaderHorzAlignment.Far);
        //仓差
        public static HeaderItemModel gcOpenIntChg = new HeaderItemModel("仓差", Name_TickEntity_OpenIntChg, ColumnSource.Local, Name_TickEntity_OpenIntChg, 15, EHeaderHorzAlignment.Far);
        //仓差率
        public static HeaderItemModel gcOpenIntChgRange = new HeaderItemModel("仓差率", Name_TickEntity_OpenIntChgRange, ColumnSource.Local, Name_TickEntity_OpenIntChgRange, 16, EHeaderHorzAlignment.Far);
        //当日盈亏
        public static HeaderItemModel gcTodayProfit = new HeaderItemModel("当日盈亏", Name_TickEntity_TodayProfit, ColumnSource.Local, Name_TickEntity_TodayProfit, 17, EHeaderHorzAlignment.Default, EFixedStyle.None, false);
        //净杠杆
        public static HeaderItemModel gcNetLeverSort = new HeaderItemModel("净杠杆", Name_TickEntity_NetLeverSort, ColumnSource.Local, Name_TickEntity_NetLeverSort, 18, EHeaderHorzAlignment.Default, EFixedStyle.None, false);
        //净市值
        public static HeaderItemModel gcNetMarketValue = new HeaderItemModel("净市值", Name_TickEntity_NetMarketValue, ColumnSource.Local, Name_TickEntity_NetMarketValue, 19, EHeaderHorzAlignment.Default, EFixedStyle.None, false);
        //净持仓
        public static HeaderItemModel gcNetPosition = new HeaderItemModel("净持仓", Name_TickEntity_NetPosition, ColumnSource.Local, Name_TickEntity_NetPosition, 20, EHeaderHorzAlignment.Default, EFixedStyle.None, false);
        //买价
        public static HeaderItemModel gcBid0 = new HeaderItemModel("买价", Name_TickEntity_Bid0, ColumnSource.Local, Name_TickEntity_Bid0, 21, EHeaderHorzAlignment.Far);
        //买量
        public static HeaderItemModel gcBidVol0 = new HeaderItemModel("买量", Name_TickEntity_BidVol0, ColumnSource.Local, Name_TickEntity_BidVol0, 22, EHeaderHorzAlignment.Far);
        //卖价
        public static HeaderItemModel gcAsk0 = new HeaderItemModel("卖价", Name_TickEntity_Ask0, ColumnSource.Local, Name_TickEntity_Ask0, 23, EHeaderHorzAlignment.Far);
        //卖量
        public static HeaderItemModel gcAskVol0 = new HeaderItemModel("卖量", Name_TickEntity_AskVol0, ColumnSource.Local, Name_TickEntity_AskVol0, 24, EHeaderHorzAlignment.Far);
        //均价
        public static HeaderItemModel gcAvgPrice = new HeaderItemModel("均价", Name_TickEntity_AvgPrice, ColumnSource.Local, Name_TickEntity_AvgPrice, 25, EHeaderHorzAlignment.Far);
        //委比
        public static HeaderItemModel gcCommitteeThan = new HeaderItemModel("委比%", Name_TickEntity_CommitteeThan, ColumnSource.Local, Name_TickEntity_CommitteeThan, 26, EHeaderHorzAlignment.Far);
        //震幅
        public static HeaderItemModel gcStockAmplitude = new HeaderItemModel("震幅%", Name_TickEntity_StockAmplitude, ColumnSource.Local, Name_TickEntity_StockAmplitude, 27, EHeaderHorzAlignment.Far);
        //最高
        public static HeaderItemModel gcHigh = new HeaderItemModel("最高", Name_TickEntity_High, ColumnSource.Local, Name_TickEntity_High, 28, EHeaderHorzAlignment.Far);
        //最低
        public static HeaderItemModel gcLow = new HeaderItemModel("最低", Name_TickEntity_Low, ColumnSource.Local, Name_TickEntity_Low, 29, EHeaderHorzAlignment.Far);
        //开盘
        public static HeaderItemModel gcOpen = new HeaderItemModel("开盘", Name_TickEntity_Open, ColumnSource.Local, Name_TickEntity_Open, 30, EHeaderHorzAlignment.Far);
        //昨收
        public static HeaderItemModel gcPreClosePrice = new HeaderItemModel("昨收", Name_TickEntity_PreClosePrice, ColumnSource.Local, Name_TickEntity_PreClosePrice, 31, EHeaderHorzAlignment.Far);
        //昨结算
        public static HeaderItemModel gcPreSettlePrice = new HeaderItemModel("昨结算", Name_TickEntity_PreSettlePrice, ColumnSource.Local, Name_TickEntity_PreSettlePrice, 32, EHeaderHorzAlignment.Far);
        //涨停价
        public static HeaderItemModel gcUpperLimit = new HeaderItemModel("涨停价", Name_TickEntity_UpperLimit, ColumnSource.Local, Name_TickEntity_UpperLimit, 33, EHeaderHorzAlignment.Far);
        //跌停价
        public static HeaderItemModel gcLowerLimit = new HeaderItemModel("跌停价", Name_TickEntity_LowerLimit, ColumnSource.Local, Name_TickEntity_LowerLimit, 34, EHeaderHorzAlignment.Far);
        //今收
        public static HeaderItemModel gcTodayClose = new HeaderItemModel("今收", Name_TickEntity_TodayClose, ColumnSource.Local, Name_TickEntity_TodayClose, 35, EHeaderHorzAlignment.Far);
        //今结
        public static HeaderItemModel gcSettlePrice = new HeaderItemModel("今结", Name_TickEntity_SettlePrice, ColumnSource.Local, Name_TickEntity_SettlePrice, 36, EHeaderHorzAlignment.Far);
        
        //基本面列
        //财务基本列，财务列头定义示例
        public static HeaderItemModel gcBaseDataField1 = new HeaderItemModel("换手率", Name_BasicData1, ColumnSource.Local, null, 37, EHeaderHorzAlignment.Far);
        /// <summary>
        /// The financial columns pass null as the fourth argument, where the tick columns repeat
        /// their path string. Their path is a BasicData. constant rather than a TickEntity. one.
        /// Counting from the field above, their numeric argument runs 37 through 49.
        /// </summary>
        public static HeaderItemModel gcBaseDataField2 = new HeaderItemModel("A股总市值", Name_BasicData2, ColumnSource.Local, null, 38, EHeaderHorzAlignment.Far);
        public static HeaderItemModel gcBaseDataField3 = new HeaderItemModel("A股流通市值", Name_BasicData3, ColumnSource.Local, null, 39, EHeaderHorzAlignment.Far);
        public static HeaderItemModel gcBaseDataField4 = new HeaderItemModel("市盈率", Name_BasicData4, ColumnSource.Local, null, 40, EHeaderHorzAlignment.Far);
        public static HeaderItemModel gcBaseDataField5 = new HeaderItemModel("市净率", Name_BasicData5, ColumnSource.Local, null, 41, EHeaderHorzAlignment.Far);
        public static HeaderItemModel gcBaseDataField6 = new HeaderItemModel("每股收益", Name_BasicData6, ColumnSource.Local, null, 42, EHeaderHorzAlignment.Far);
        public static HeaderItemModel gcBaseDataField7 = new HeaderItemModel("每股净资产", Name_BasicData7, ColumnSource.Local, null, 43, EHeaderHorzAlignment.Far);
        public static HeaderItemModel gcBaseDataField8 = new HeaderItemModel("加权净资产收益率", Name_BasicData8, ColumnSource.Local, null, 44, EHeaderHorzAlignment.Far);
        public static HeaderItemModel gcBaseDataField9 = new HeaderItemModel("营业总收入", Name_BasicData9, ColumnSource.Local, null, 45, EHeaderHorzAlignment.Far);
        public static HeaderItemModel gcBaseDataField10 = new HeaderItemModel("营业总收入同比", Name_BasicData10, ColumnSource.Local, null, 46, EHeaderHorzAlignment.Far);
        public static HeaderItemModel gcBaseDataField11 = new HeaderItemModel("归母净利润", Name_BasicData11, ColumnSource.Local, null, 47, EHeaderHorzAlignment.Far);
        public static HeaderItemModel gcBaseDataField12 = new HeaderItemModel("归母净利润同比", Name_BasicData12, ColumnSource.Local, null, 48, EHeaderHorzAlignment.Far);
        public static HeaderItemModel gcBaseDataField13 = new HeaderItemModel("资产负债比率", Name_BasicData13, ColumnSource.Local, null, 49, EHeaderHorzAlignment.Far);
        //========================共用列，只是一个特殊列，暂时放在，公共列中=======================
        public static HeaderItemModel gcExch = new HeaderItemModel("交易所", Name_TickEntity_Exch, ColumnSource.Local, Name_TickEntity_Exch, 50, EHeaderHorzAlignment.Default, EFixedStyle.None, false, 200, 75, true, true);
        /// <summary>
        /// gcStatusDesc takes 50 as its numeric argument, the same as gcExch above. The custom
        /// field columns below reuse 39 and 40 from the financial group. This value is not unique
        /// across columns, and this class keys its map on FieldName instead. gcExch is the only
        /// column here given a twelfth constructor argument.
        /// </summary>
        public static HeaderItemModel gcStatusDesc = new HeaderItemModel("状态", Name_TickEntity_StatusDesc, ColumnSource.Local, Name_TickEntity_StatusDesc, 50, EHeaderHorzAlignment.Near);
        /// <summary>
        /// Like every field here, this is public and not readonly. Reassigning a field after
        /// Instance has run does not change the object already stored in the map. Changing a
        /// property on the object itself is seen through both.
        /// </summary>
        public static HeaderItemModel gcTime = new HeaderItemModel("更新时间", Name_TickEntity_Time, ColumnSource.Local, Name_TickEntity_Time, 51, EHeaderHorzAlignment.Far);
        //自定义2
        public static HeaderItemModel gcCustomField2 = new HeaderItemModel(QuoteFieldName.GetFieldName(QuoteCustomField.CustomField2), Name_TickEntity_CustomField2, ColumnSource.Local, Name_TickEntity_CustomField2, 39, EHeaderHorzAlignment.Default, EFixedStyle.None, false, 200, 50, false);
        //自定义3
        public static HeaderItemModel gcCustomField3 = new HeaderItemModel(QuoteFieldName.GetFieldName(QuoteCustomField.CustomField3), Name_TickEntity_CustomField3, ColumnSource.Local, Name_TickEntity_CustomField3, 40, EHeaderHorzAlignment.Default, EFixedStyle.None, false, 200, 50, false);
        //标记1
        public static HeaderItemModel gcMark1 = new HeaderItemModel("标记1", Mark_Prefix + 1, ColumnSource.Local, Mark_Prefix + 1, 52, EHeaderHorzAlignment.Near, EFixedStyle.None, false, 200, 80, false);
        //标记2
        public static HeaderItemModel gcMark2 = new HeaderItemModel("标记2", Mark_Prefix + 2, ColumnSource.Local, Mark_Prefix + 2, 53, EHeaderHorzAlignment.Near, EFixedStyle.None, false, 200, 80, false);
        //标记3
        public static HeaderItemModel gcMark3 = new HeaderItemModel("标记3", Mark_Prefix + 3, ColumnSource.Local, Mark_Prefix + 3, 54, EHeaderHorzAlignment.Near, EFixedStyle.None, false, 200, 80, false);
        //标记4
        public static HeaderItemModel gcMark4 = new HeaderItemModel("标记4", Mark_Prefix + 4, ColumnSource.Local, Mark_Prefix + 4, 55, EHeaderHorzAlignment.Near, EFixedStyle.None, false, 200, 80, false);
        //标记5
        public static HeaderItemModel gcMark5 = new HeaderItemModel("标记5", Mark_Prefix + 5, ColumnSource.Local, Mark_Prefix + 5, 56, EHeaderHorzAlignment.Near, EFixedStyle.None, false, 200, 80, false);
        //标记6
        public static HeaderItemModel gcMark6 = new HeaderItemModel("标记6", Mark_Prefix + 6, ColumnSource.Local, Mark_Prefix + 6, 57, EHeaderHorzAlignment.Near, EFixedStyle.None, false, 200, 80, false);
        //标记7
        public static HeaderItemModel gcMark7 = new HeaderItemModel("标记7", Mark_Prefix + 7, ColumnSource.Local, Mark_Prefix + 7, 58, EHeaderHorzAlignment.Near, EFixedStyle.None, false, 200, 80, false);
        //标记8
        public static HeaderItemModel gcMark8 = new HeaderItemModel("标记8", Mark_Prefix + 8, ColumnSource.Local, Mark_Prefix + 8, 59, EHeaderHorzAlignment.Near, EFixedStyle.None, false, 200, 80, false);
        //标记9
        public static HeaderItemModel gcMark9 = new HeaderItemModel("标记9", Mark_Prefix + 9, ColumnSource.Local, Mark_Prefix + 9, 60, EHeaderHorzAlignment.Near, EFixedStyle.None, false, 200, 80, false);
        //标记10
        public static HeaderItemModel gcMark10 = new HeaderItemModel("标记10", Mark_Prefix + 10, ColumnSource.Local, Mark_Prefix + 10, 61, EHeaderHorzAlignment.Near, EFixedStyle.None, false, 200, 80, false);
        //备注
        public static HeaderItemModel gcRemark = new HeaderItemModel("备注", Remark_Prefix, ColumnSource.Local, Remark_Prefix, 62, EHeaderHorzAlignment.Near, EFixedStyle.None, false, 200, 80, false);

        #endregion

        #region A股特有列=======================================
       
        //财务基本列，财务列头定义示例
        public static HeaderItemModel gcBaseDataField14 = new HeaderItemModel("营业利润", Name_BasicData14, ColumnSource.Local, null, 60, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//营业利润
        /// <summary>
        /// Unlike the first financial group, the second group passes EFixedStyle.None and false
        /// explicitly, while the first stops at the alignment argument. Its numeric argument runs
        /// 60 to 78, which overlaps the 60 to 62 used by the last marks and the remark column.
        /// </summary>
        public static HeaderItemModel gcBaseDataField15 = new HeaderItemModel("非经营性净收益", Name_BasicData15, ColumnSource.Local, null, 61, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//非经营性净收益
        public static HeaderItemModel gcBaseDataField16 = new HeaderItemModel("利润总额", Name_BasicData16, ColumnSource.Local, null, 62, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//利润总额
        public static HeaderItemModel gcBaseDataField17 = new HeaderItemModel("净利润", Name_BasicData17, ColumnSource.Local, null, 63, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//净利润
        public static HeaderItemModel gcBaseDataField18 = new HeaderItemModel("未分配利润", Name_BasicData18, ColumnSource.Local, null, 64, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//未分配利润
        public static HeaderItemModel gcBaseDataField19 = new HeaderItemModel("每股未分配利润", Name_BasicData19, ColumnSource.Local, null, 65, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//每股未分配利润
        public static HeaderItemModel gcBaseDataField20 = new HeaderItemModel("销售毛利率", Name_BasicData20, ColumnSource.Local, null, 66, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//销售毛利率
        public static HeaderItemModel gcBaseDataField21 = new HeaderItemModel("总资产", Name_BasicData21, ColumnSource.Local, null, 67, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//总资产
        public static HeaderItemModel gcBaseDataField22 = new HeaderItemModel("流动资产", Name_BasicData22, ColumnSource.Local, null, 68, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//流动资产
        /// <summary>
        /// Each Name_BasicDataN used here is declared among the constants below with the same index
        /// N. Keep the field number and the constant number in step when adding a column.
        /// </summary>
        public static HeaderItemModel gcBaseDataField23 = new HeaderItemModel("固定资产", Name_BasicData23, ColumnSource.Local, null, 69, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//固定资产
        public static HeaderItemModel gcBaseDataField24 = new HeaderItemModel("无形资产", Name_BasicData24, ColumnSource.Local, null, 70, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//无形资产
        public static HeaderItemModel gcBaseDataField25 = new HeaderItemModel("总负债", Name_BasicData25, ColumnSource.Local, null, 71, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//总负债
        public static HeaderItemModel gcBaseDataField26 = new HeaderItemModel("流动负债", Name_BasicData26, ColumnSource.Local, null, 72, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//流动负债
        public static HeaderItemModel gcBaseDataField27 = new HeaderItemModel("非流动负债", Name_BasicData27, ColumnSource.Local, null, 73, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//非流动负债
        public static HeaderItemModel gcBaseDataField28 = new HeaderItemModel("股东权益", Name_BasicData28, ColumnSource.Local, null, 74, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//股东权益
        public static HeaderItemModel gcBaseDataField29 = new HeaderItemModel("股东权益比", Name_BasicData29, ColumnSource.Local, null, 75, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//股东权益比
        public static HeaderItemModel gcBaseDataField30 = new HeaderItemModel("每股公积金", Name_BasicData30, ColumnSource.Local, null, 76, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//每股公积金
        public static HeaderItemModel gcBaseDataField31 = new HeaderItemModel("总股本", Name_BasicData31, ColumnSource.Local, null, 77, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//总股本
        /// <summary>
        /// The last financial column. The nineteen declarations from gcBaseDataField14 to here
        /// mirror the nineteen Add calls in the constructor, in the same order.
        /// </summary>
        public static HeaderItemModel gcBaseDataField32 = new HeaderItemModel("流通A股", Name_BasicData32, ColumnSource.Local, null, 78, EHeaderHorzAlignment.Far, EFixedStyle.None, false);//流通A股

        #endregion

        #region 期权特有列======================================
        //期权
        public static HeaderItemModel gcStrExpiredDate = new HeaderItemModel("到期日", ExtenedData_Prefix + "StrExpiredDate", ColumnSource.Local, "StrExpiredDate", 79, EHeaderHorzAlignment.Center);
        /// <summary>
        /// ExtenedData_Prefix + "StrikePrice" concatenates to ExData.StrikePrice. The fourth
        /// argument keeps the bare name StrikePrice without the prefix. Several option calls end at
        /// the numeric argument and leave the later arguments to whatever HeaderItemModel supplies.
        /// </summary>
        public static HeaderItemModel gcStrikePrice = new HeaderItemModel("行权价", ExtenedData_Prefix + "StrikePrice", ColumnSource.Local, "StrikePrice", 80);
        public static HeaderItemModel gcTargetName = new HeaderItemModel("标的名称", ExtenedData_Prefix + "TargetName", ColumnSource.Local, "TargetName", 81);
        public static HeaderItemModel gcTargetPrice = new HeaderItemModel("标的最新价", ExtenedData_Prefix + "TargetPrice", ColumnSource.Local, "TargetPrice", 82, EHeaderHorzAlignment.Far);
        public static HeaderItemModel gcTargetFluctuationCSpread = new HeaderItemModel("标的涨跌幅", ExtenedData_Prefix + "TargetFluctuationCSpread", ColumnSource.Local, "TargetFluctuationCSpread", 83, EHeaderHorzAlignment.Far);
        public static HeaderItemModel gcOptionCallPut = new HeaderItemModel("看涨/看跌", ExtenedData_Prefix + "OptionCallPut", ColumnSource.Local, "OptionCallPut", 84, EHeaderHorzAlignment.Center);
        /// <summary>
        /// From this column on, the option columns read TickEntity. paths and pass the same path
        /// twice, as the common tick columns do. None of them passes an alignment.
        /// </summary>
        public static HeaderItemModel gcValidDays = new HeaderItemModel("剩余天数", Name_TickEntity_ValidDays, ColumnSource.Local, Name_TickEntity_ValidDays, 85);
        public static HeaderItemModel gcInnerValue = new HeaderItemModel("内在价值", Name_TickEntity_InnerValue, ColumnSource.Local, Name_TickEntity_InnerValue, 86);
        public static HeaderItemModel gcTimeValue = new HeaderItemModel("时间价值", Name_TickEntity_TimeValue, ColumnSource.Local, Name_TickEntity_TimeValue, 87);
        public static HeaderItemModel gcInnerVol = new HeaderItemModel("隐含波动率", Name_TickEntity_InnerVol, ColumnSource.Local, Name_TickEntity_InnerVol, 88);
        /// <summary>
        /// gcTotalVolRadio and gcDelta below both take 89 as their numeric argument.
        /// </summary>
        public static HeaderItemModel gcTotalVolRadio = new HeaderItemModel("累计净值", Name_TickEntity_TotalVolRadio, ColumnSource.Local, Name_TickEntity_TotalVolRadio, 89);

        //希腊字符1
        public static HeaderItemModel gcDelta = new HeaderItemModel("Delta", Name_TickEntity_Delta, ColumnSource.Local, Name_TickEntity_Delta, 89);
        /// <summary>
        /// The Greek columns use numeric arguments 89 to 93. gcAbstractPrice follows with 94, the
        /// highest value in this class.
        /// </summary>
        public static HeaderItemModel gcGamma = new HeaderItemModel("Gamma", Name_TickEntity_Gamma, ColumnSource.Local, Name_TickEntity_Gamma, 90);
        public static HeaderItemModel gcTheta = new HeaderItemModel("Theta", Name_TickEntity_Theta, ColumnSource.Local, Name_TickEntity_Theta, 91);
        public static HeaderItemModel gcVega = new HeaderItemModel("Vega", Name_TickEntity_Vega, ColumnSource.Local, Name_TickEntity_Vega, 92);
        public static HeaderItemModel gcRho = new HeaderItemModel("Rho", Name_TickEntity_Rho, ColumnSource.Local, Name_TickEntity_Rho, 93);
        //希腊字符2
        public static HeaderItemModel gcAbstractPrice = new HeaderItemModel("理论价", Name_TickEntity_AbstractPrice, ColumnSource.Local, Name_TickEntity_AbstractPrice, 94);


        #endregion

        /// <summary>
        /// Volatile so that the unlocked read in Instance pairs with the write made under the lock.
        /// It has no initializer, so it is null until the getter assigns it, whatever position it
        /// has among the static fields.
        /// </summary>
        private static volatile AllHeaderItemConstant instance;
        /// <summary>
        /// BasicData_Prefix matches the start of every Name_BasicData constant below. Those
        /// constants spell the prefix out literally instead of concatenating it, so changing this
        /// value does not change them.
        /// </summary>
        public const string BasicData_Prefix = "BasicData.";
        public const string IndexData_Prefix = "IndexData.";
        /// <summary>
        /// Option columns append a property name to this prefix at the call site. For example,
        /// gcTargetName gets ExData.TargetName, while its fourth argument is just TargetName.
        /// </summary>
        public const string ExtenedData_Prefix = "ExData.";
        /// <summary>
        /// Mark_Prefix has no separator. Mark_Prefix + 3 yields Mark3 and Mark_Prefix + 10 yields
        /// Mark10. Remark_Prefix is used unchanged as the whole path of the remark column.
        /// </summary>
        public const string Mark_Prefix = "Mark";
        public const string Remark_Prefix = "Remark";
        public const string CustomField_Prefix = "CustomField";
        /// <summary>
        /// SortIndex has no TickEntity. prefix. gcSortIndex uses it for both of its path arguments.
        /// </summary>
        public const string Name_SortIndex = "SortIndex";
        /// <summary>
        /// TickEntity. names are dotted paths. Each one is passed twice to its column, as the
        /// second and fourth constructor arguments.
        /// </summary>
        public const string Name_TickEntity_Code = "TickEntity.Code";
        public const string Name_TickEntity_StrSymbolName = "TickEntity.StrSymbolName";
        /// <summary>
        /// The three custom field paths pair with captions from QuoteFieldName.GetFieldName. That
        /// call is evaluated once, when this class's static fields are initialized, not each time a
        /// caption is read.
        /// </summary>
        public const string Name_TickEntity_CustomField1 = "TickEntity.CustomField1";
        public const string Name_TickEntity_CustomField2 = "TickEntity.CustomField2";
        public const string Name_TickEntity_CustomField3 = "TickEntity.CustomField3";
        /// <summary>
        /// These are public const values. C# copies a const into any other assembly that reads it
        /// at that assembly's compile time. After changing one, recompile every assembly that uses
        /// it, or those assemblies keep the old string.
        /// </summary>
        public const string Name_TickEntity_Last = "TickEntity.Last";
        public const string Name_TickEntity_FluctuationC = "TickEntity.FluctuationC";
        public const string Name_TickEntity_FluctuationCSpread = "TickEntity.FluctuationCSpread";
        public const string Name_TickEntity_Fluctuation = "TickEntity.Fluctuation";
        public const string Name_TickEntity_FluctuationSpread = "TickEntity.FluctuationSpread";
        public const string Name_TickEntity_TickVol = "TickEntity.TickVol";
        public const string Name_TickEntity_TotalVol = "TickEntity.TotalVol";
        public const string Name_TickEntity_TurnOver = "TickEntity.TurnOver";
        public const string Name_TickEntity_QuantityRange = "TickEntity.QuantityRange";
        public const string Name_TickEntity_OpenInt = "TickEntity.OpenInt";
        public const string Name_TickEntity_OpenCapital = "TickEntity.OpenCapital";
        public const string Name_TickEntity_OpenIntChg = "TickEntity.OpenIntChg";
        public const string Name_TickEntity_OpenIntChgRange = "TickEntity.OpenIntChgRange";
        public const string Name_TickEntity_TodayProfit = "TickEntity.TodayProfit";
        public const string Name_TickEntity_NetLeverSort = "TickEntity.NetLeverSort";
        public const string Name_TickEntity_NetMarketValue = "TickEntity.NetMarketValue";
        public const string Name_TickEntity_NetPosition = "TickEntity.NetPosition";
        public const string Name_TickEntity_Bid0 = "TickEntity.Bid0";
        public const string Name_TickEntity_BidVol0 = "TickEntity.BidVol0";
        public const string Name_TickEntity_Ask0 = "TickEntity.Ask0";
        public const string Name_TickEntity_AskVol0 = "TickEntity.AskVol0";
        public const string Name_TickEntity_AvgPrice = "TickEntity.AvgPrice";
        public const string Name_TickEntity_CommitteeThan = "TickEntity.CommitteeThan";
        public const string Name_TickEntity_StockAmplitude = "TickEntity.StockAmplitude";
        public const string Name_TickEntity_High = "TickEntity.High";
        public const string Name_TickEntity_Low = "TickEntity.Low";
        public const string Name_TickEntity_Open = "TickEntity.Open";
        public const string Name_TickEntity_PreClosePrice = "TickEntity.PreClosePrice";
        public const string Name_TickEntity_PreSettlePrice = "TickEntity.PreSettlePrice";
        public const string Name_TickEntity_UpperLimit = "TickEntity.UpperLimit";
        public const string Name_TickEntity_LowerLimit = "TickEntity.LowerLimit";
        public const string Name_TickEntity_TodayClose = "TickEntity.TodayClose";
        public const string Name_TickEntity_SettlePrice = "TickEntity.SettlePrice";
      
        //基本面
        public const string Name_BasicData1 = "BasicData.换手率";
        /// <summary>
        /// Each BasicData path embeds the same text as its column's display caption. For example,
        /// Name_BasicData4 carries the caption string passed to gcBaseDataField4. The two are
        /// separate literals, so editing one does not update the other.
        /// </summary>
        public const string Name_BasicData2 = "BasicData.A股总市值";
        public const string Name_BasicData3 = "BasicData.A股流通市值";
        public const string Name_BasicData4 = "BasicData.市盈率";
        public const string Name_BasicData5 = "BasicData.市净率";
        public const string Name_BasicData6 = "BasicData.每股收益";
        public const string Name_BasicData7 = "BasicData.每股净资产";
        public const string Name_BasicData8 = "BasicData.加权净资产收益率";
        public const string Name_BasicData9 = "BasicData.营业总收入";
        public const string Name_BasicData10 = "BasicData.营业总收入同比";
        public const string Name_BasicData11 = "BasicData.归母净利润";
        public const string Name_BasicData12 = "BasicData.归母净利润同比";
        public const string Name_BasicData13 = "BasicData.资产负债比率";

        /// <summary>
        /// Paths 14 to 32 serve the second financial group. The numbering continues from 13, so
        /// Name_BasicDataN always pairs with gcBaseDataFieldN.
        /// </summary>
        public const string Name_BasicData14 = "BasicData.营业利润";
        public const string Name_BasicData15 = "BasicData.非经营性净收益";
        public const string Name_BasicData16 = "BasicData.利润总额";
        public const string Name_BasicData17 = "BasicData.净利润";
        public const string Name_BasicData18 = "BasicData.未分配利润";
        public const string Name_BasicData19 = "BasicData.每股未分配利润";
        public const string Name_BasicData20 = "BasicData.销售毛利率";
        public const string Name_BasicData21 = "BasicData.总资产";
        public const string Name_BasicData22 = "BasicData.流动资产";
        public const string Name_BasicData23 = "BasicData.固定资产";
        public const string Name_BasicData24 = "BasicData.无形资产";
        public const string Name_BasicData25 = "BasicData.总负债";
        public const string Name_BasicData26 = "BasicData.流动负债";
        public const string Name_BasicData27 = "BasicData.非流动负债";
        public const string Name_BasicData28 = "BasicData.股东权益";
        public const string Name_BasicData29 = "BasicData.股东权益比";
        public const string Name_BasicData30 = "BasicData.每股公积金";
        public const string Name_BasicData31 = "BasicData.总股本";
        public const string Name_BasicData32 = "BasicData.流通A股";
        
        /// <summary>
        /// These constants are declared after the fields that use them. That works because const
        /// values are compile-time constants. Static fields are initialized in textual order, so if
        /// these were changed to static readonly, the column fields above would read null for them.
        /// </summary>
        public const string Name_TickEntity_Exch = "TickEntity.Exch";
        public const string Name_TickEntity_Time = "TickEntity.Time";
        public const string Name_TickEntity_StatusDesc = "TickEntity.StatusDesc";
        //期权字段列
  
        public const string Name_TickEntity_ValidDays = "TickEntity.ValidDays";
        public const string Name_TickEntity_InnerValue = "TickEntity.InnerValue";
        public const string Name_TickEntity_TimeValue = "TickEntity.TimeValue";
        public const string Name_TickEntity_InnerVol = "TickEntity.InnerVol";
        public const string Name_TickEntity_TotalVolRadio = "TickEntity.TotalVolRadio";//累计净值(累计成交量/交易单位)
        //希腊字母
        public const string Name_TickEntity_Delta = "TickEntity.Delta";
        /// <summary>
        /// The Greek paths Delta through Rho back gcDelta through gcRho. A new column whose
        /// FieldName equals that of an existing column would make the constructor's Add throw on
        /// the duplicate key.
        /// </summary>
        public const string Name_TickEntity_Gamma = "TickEntity.Gamma";
        public const string Name_TickEntity_Theta = "TickEntity.Theta";
        public const string Name_TickEntity_Vega = "TickEntity.Vega";
        public const string Name_TickEntity_Rho = "TickEntity.Rho";
        /// <summary>
        /// This is the last path constant. gcAbstractPrice uses it for both path arguments, and its
        /// column is the final entry in the HTQuote map.
        /// </summary>
        public const string Name_TickEntity_AbstractPrice = "TickEntity.AbstractPrice";
    }
}
