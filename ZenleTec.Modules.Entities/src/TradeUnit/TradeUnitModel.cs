/*
 * Describes one trade unit as an XML-serializable model: its goods, strategy formulas, strategy
 * and program trade settings and lock flags, plus runtime-only state marked XmlIgnore, such as ID
 * and load status. A unit is built empty, cloned from another unit or a pattern unit, or assembled
 * from a native optimization task or trade solution. Those native sources are converted goods by
 * goods and strategy by strategy into TradeGoodsModel and TradeFormularModel entries. The IsStatu*
 * flags compare the load status by enum order, and setting the status to anything but
 * LS_FLAG_TO_RUN clears IsSampleRangeSetting. The remaining helpers look up goods and build
 * default unit or group names from the first goods or the strategy codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;
using ZenleTec.Services.Model.GoodsProperty;
namespace ZenleTec.Modules.Entities.TradeUnit
{
    [XmlRootAttribute("TradeUnit")]
    public class TradeUnitModel : UnitNameBaseModel
    {
        /// <summary>
        /// Callback from this unit's ID to a name; ReadSolumnName uses it, and it is left out of
        /// the XML.
        /// </summary>
        [XmlIgnore]
        public Func<int, string> ReadSolumnNameFunc { get; set; }
        [XmlAttribute]
        public string UnitVersion { get; set; }

        [XmlIgnore]
        public static Version UsedUnitVersion { get; private set; } = new Version(1, 0, 0, 0);

        /// <summary>
        /// Builds an empty unit with load status LS_FLAG_TO_RUN; the strategy trade setting is
        /// constructed with this instance as its argument.
        /// </summary>
        public TradeUnitModel()
        {
            Goods = new List<TradeGoodsModel>();
            Formulars = new List<TradeFormularModel>();
            Expand = false;
            RefUnitID = "";
            StrategyTradeSetting = new CTradeUnitStrategyTradeSetting(this);
            ProgramTradeSetting = new CProgramTradeSetting();
            NativeLoadStatus = NativeLoadStatus.LS_FLAG_TO_RUN;
        }
        /// <summary>
        /// Same as the parameterless constructor but also assigns ID, which is otherwise left at 0.
        /// </summary>
        public TradeUnitModel(int id)
        {
            Goods = new List<TradeGoodsModel>();
            Formulars = new List<TradeFormularModel>();
            ID = id;
            Expand = false;
            RefUnitID = "";
            StrategyTradeSetting = new CTradeUnitStrategyTradeSetting(this);
            ProgramTradeSetting = new CProgramTradeSetting();
            NativeLoadStatus = NativeLoadStatus.LS_FLAG_TO_RUN;
        }
        /// <summary>
        /// Makes a deep copy of another unit: each goods and formula is rebuilt through its own
        /// copy constructor, and with onlyCopyUser set only goods whose Source is User are taken.
        /// ID is not copied and RefUnitID is reset to an empty string.
        /// </summary>
        public TradeUnitModel(TradeUnitModel src, bool onlyCopyUser = false)
        {
            UnitVersion = src.UnitVersion;
            NativeLoadStatus = src.NativeLoadStatus;
            GroupName = src.GroupName;
            UnitName = src.UnitName;
            Remark = src.Remark;
            Goods = new List<TradeGoodsModel>();
            if (onlyCopyUser)
            {
                foreach (TradeGoodsModel item in src.Goods)
                {
                    if (item.Source == eTradeGoodsSource.User)
                    {
                        Goods.Add(new TradeGoodsModel(item));
                    }
                }
            }
            else
            {
                foreach (TradeGoodsModel item in src.Goods)
                {
                    Goods.Add(new TradeGoodsModel(item));
                }
            }
            Formulars = new List<TradeFormularModel>();
            foreach (TradeFormularModel item in src.Formulars)
            {
                Formulars.Add(new TradeFormularModel(item));
            }
            Expand = src.Expand;
            RefUnitID = "";
            StrategyTradeSetting = new CTradeUnitStrategyTradeSetting(src.StrategyTradeSetting);
            ProgramTradeSetting = new CProgramTradeSetting(src.ProgramTradeSetting);
            // Assigned after cloning, so the cloned strategy setting names this new unit as its
            // TradeUnit.
            StrategyTradeSetting.TradeUnit = this;
            TradeLock = src.TradeLock;
            RunLock = src.RunLock;
        }
        /// <summary>
        /// Builds a unit from a pattern unit the same way as the unit copy constructor, except that
        /// UnitVersion is not taken over.
        /// </summary>
        public TradeUnitModel(PatternUnitModel src, bool onlyCopyUser = false)
        {
            NativeLoadStatus = src.NativeLoadStatus;
            GroupName = src.GroupName;
            UnitName = src.UnitName;
            Remark = src.Remark;
            Goods = new List<TradeGoodsModel>();
            if (onlyCopyUser)
            {
                foreach (TradeGoodsModel item in src.Goods)
                {
                    if (item.Source == eTradeGoodsSource.User)
                    {
                        Goods.Add(new TradeGoodsModel(item));
                    }
                }
            }
            else
            {
                foreach (TradeGoodsModel item in src.Goods)
                {
                    Goods.Add(new TradeGoodsModel(item));
                }
            }
            Formulars = new List<TradeFormularModel>();
            foreach (TradeFormularModel item in src.Formulars)
            {
                Formulars.Add(new TradeFormularModel(item));
            }
            Expand = src.Expand;
            RefUnitID = "";
            StrategyTradeSetting = new CTradeUnitStrategyTradeSetting(src.StrategyTradeSetting);
            ProgramTradeSetting = new CProgramTradeSetting(src.ProgramTradeSetting);
            StrategyTradeSetting.TradeUnit = this;
            TradeLock = src.TradeLock;
            RunLock = src.RunLock;
        }
        /// <summary>
        /// Unlike the copy constructors, this one shares objects with src. The User goods are added
        /// by reference after RemoveNoPersitInfo is called on them, which changes src's goods as
        /// well. Formulas, both trade settings and RefUnitID are reused as they are, and goods of
        /// any other source are dropped.
        /// </summary>
        public TradeUnitModel(TradeUnitModel src, int type)
        {
            NativeLoadStatus = src.NativeLoadStatus;
            GroupName = src.GroupName;
            UnitName = src.UnitName;
            Remark = src.Remark;
            Goods = new List<TradeGoodsModel>();
            foreach (TradeGoodsModel item in src.Goods)
            {
                if (item.Source == eTradeGoodsSource.User)
                {
                    item.RemoveNoPersitInfo();
                    Goods.Add(item);
                }
            }
            Formulars = new List<TradeFormularModel>();
            foreach (TradeFormularModel item in src.Formulars)
            {
                Formulars.Add(item);
            }
            Expand = src.Expand;
            RefUnitID = src.RefUnitID;
            StrategyTradeSetting = src.StrategyTradeSetting;
            ProgramTradeSetting = src.ProgramTradeSetting;
            TradeLock = src.TradeLock;
            RunLock = src.RunLock;
        }

        /// <summary>
        /// Builds a unit from an optimization task. Each instrument of the task's solution profile
        /// becomes a goods entry, and the profile's strategy trade setting replaces the default one
        /// when it is present. Formulas come only from the first optimization layer of
        /// optimizeSetting.
        /// </summary>
        public TradeUnitModel(NativeOptTaskProfile taskArg, Rpt.COptimizeSetting optimizeSetting, String group, String name)
        {
            NativeLoadStatus = NativeLoadStatus.LS_FLAG_TO_RUN;
            Expand = false;
            RefUnitID = "";
            GroupName = group;
            UnitName = name;
            Goods = new List<TradeGoodsModel>();
            // A null or empty instrument list leaves Goods empty.
            if (taskArg.sln_profile.instrumentInfos != null && taskArg.sln_profile.instrumentInfos.Length > 0)
            {
                foreach (var item in taskArg.sln_profile.instrumentInfos)
                {
                    var goodsModel = new TradeGoodsModel();
                    goodsModel.GoodsSetting = new GoodsSettingModel
                    {
                        DataRangeSetting = new DataRangeSetting
                        {
                            DataRange = new DataRange(item.dataRange)
                        },
                        KChartGoodsDataSetting = new KChartGoodsDataSetting(item.dataRange.flag, item.layerFlag),
                        TradeSetting = new GoodsTradeSetting(item.instrumentTradeSetting),
                        Source = item.layerFlag.IsSingleQuoteFlagType(NativeLayerFlagType.LAYERFLAG_USER_SET) ? eTradeGoodsSource.User : eTradeGoodsSource.User,
                    };
                    goodsModel.GoodsSetting.DataRangeSetting.SampleSettingFromDataRange();
                    goodsModel.RefreshDesc();
                    Goods.Add(goodsModel);
                }
            }

            StrategyTradeSetting = new CTradeUnitStrategyTradeSetting(this);
            if (taskArg.sln_profile.stratTradeSetting != null)
            {
                StrategyTradeSetting.TradeSetting = new CTacticTradeSetting(taskArg.sln_profile.stratTradeSetting);
            }
            ProgramTradeSetting = new CProgramTradeSetting();
            Formulars = new List<TradeFormularModel>();
            // With no optimization layers, Formulars stays empty; layers after the first are not
            // read.
            var firstLayer = optimizeSetting.OptimizeLayers.FirstOrDefault();
            if (firstLayer != null)
            {
                foreach (var item in firstLayer.StrategyArgSettings)
                {
                    var tacticSetting = new CTacticSetting();
                    tacticSetting.Master.Code = item.StrategyName;
                    tacticSetting.Master.Author = item.StrategyAuthor;
                    // Each parameter is stored twice: as a CTacticsParameter holding its string
                    // value, and as a COptimizeParameter copy in OriginalParamters.
                    foreach (var paramter in item.OptimizeParameters)
                    {
                        tacticSetting.Parameters.Add(new CTacticsParameter
                        {
                            Name = paramter.Name,
                            DataType = paramter.DataType,
                            Value = paramter.StrValue,
                        });

                        tacticSetting.OriginalParamters.Add(new COptimizeParameter(paramter));
                    }
                    Formulars.Add(new TradeFormularModel(tacticSetting));
                }
            }
        }

        /// <summary>
        /// 从回测单元创建实盘单元
        /// </summary>
        /// <param name="solution"></param>
        public TradeUnitModel(CNativeTradeSolution solution)
			: base(solution.GetName())
		{
            // Goods stay empty when GetDataLayers returns false or leaves the array null. Each
            // converted goods is marked Selected, which the optimization-task constructor does not
            // do.
            NativeLoadStatus = NativeLoadStatus.LS_FLAG_TO_RUN;
            Expand = false;
            RefUnitID = "";
            Goods = new List<TradeGoodsModel>();
            NativeDataLayer[] layers = null;
            if (solution.GetDataLayers(ref layers))
            {
                if (layers != null)
                {
                    foreach (var item in layers)
                    {
                        var goodsModel = new TradeGoodsModel();
                        goodsModel.GoodsSetting = new GoodsSettingModel
                        {
                            DataRangeSetting = new DataRangeSetting
                            {
                                DataRange = new DataRange(item.dataRange)
                            },
                            KChartGoodsDataSetting = new KChartGoodsDataSetting(item.dataRange.flag, item.layerFlag),
                            TradeSetting = new GoodsTradeSetting(item.instrumentTradeSetting),
                            Source = item.layerFlag.IsSingleQuoteFlagType(NativeLayerFlagType.LAYERFLAG_USER_SET) ? eTradeGoodsSource.User : eTradeGoodsSource.User,
                        };
                        goodsModel.GoodsSetting.DataRangeSetting.SampleSettingFromDataRange();
                        goodsModel.RefreshDesc();
                        goodsModel.Selected = true;
                        Goods.Add(goodsModel);
                    }
                }
            }
            StrategyTradeSetting = new CTradeUnitStrategyTradeSetting(this);
            NativeStrategyTradeSetting setting = null;
            // The default strategy trade setting built just above is replaced only when the
            // solution yields a non-null setting.
            solution.GetTradeSetting(ref setting);
            if (setting != null)
            {
                StrategyTradeSetting.TradeSetting = new CTacticTradeSetting(setting);
            }
            ProgramTradeSetting = new CProgramTradeSetting();
            Formulars = new List<TradeFormularModel>();
            List<NativeStrategyInfo> infoList = new List<NativeStrategyInfo>();
            if (solution.GetStrategySetting(ref infoList))
            {
                if (infoList != null)
                {
                    // Each strategy becomes a formula whose Enabled flag follows bShouldRunning
                    // and whose MaxBarBack is copied. Each parameter is kept both as a
                    // CTacticsParameter and as a COptimizeParameter that carries the strategy name
                    // and author.
                    foreach (NativeStrategyInfo item in infoList)
                    {
                        var tacticSetting = new CTacticSetting();
                        tacticSetting.Enabled = item.bShouldRunning;
                        tacticSetting.Master.Code = item.name;
                        tacticSetting.Master.MaxBarBack = item.nMaxBarBack;
                        foreach (var param in item.@params)
                        {
                            tacticSetting.Parameters.Add(new CTacticsParameter(param));
                            tacticSetting.OriginalParamters.Add(new COptimizeParameter(item.name, item.author, param.strName, param.defaultValue, param.dataType, param.strNotes, param.enumList.ToList()));
                        }
                        Formulars.Add(new TradeFormularModel(tacticSetting));
                    }
                }
            }
        }

        /// <summary>
        /// Prefers the name that ReadSolumnNameFunc returns for this ID; a missing callback or a
        /// null or empty result falls back to ShowName.
        /// </summary>
        public string ReadSolumnName()
        {
            var solutionName = ReadSolumnNameFunc?.Invoke(ID);
            if (string.IsNullOrEmpty(solutionName))
            {
                return ShowName;
            }
            return solutionName;
        }

        /// <summary>
        /// Not serialized, so a unit read back from XML has ID 0 until it is assigned.
        /// </summary>
        [XmlIgnore]
        public int ID { get; set; }

        [XmlAttribute]
        public string Remark { get; set; }

        [XmlIgnore]
        public bool Loaded => true;

        [XmlIgnore]
        public bool IsNeedSysncPosition { get; set; }

        /// <summary>
        /// Starts at LS_FLAG_TO_RUN, so a deserialized unit, whose status is not stored in XML,
        /// begins in that state.
        /// </summary>
        NativeLoadStatus nativeLoadStatus = NativeLoadStatus.LS_FLAG_TO_RUN;
        [XmlIgnore]
        public NativeLoadStatus NativeLoadStatus
        {
            get => nativeLoadStatus;
            set
            {
                nativeLoadStatus = value;

                // Any status other than LS_FLAG_TO_RUN clears IsSampleRangeSetting; setting
                // LS_FLAG_TO_RUN again does not restore it.
                if (value != NativeLoadStatus.LS_FLAG_TO_RUN)
                {
                    IsSampleRangeSetting = false;
                }
            }
        }

        /// <summary>
        /// This flag and the two after it compare NativeLoadStatus by the numeric order of its enum
        /// members, so reordering those members changes their results.
        /// </summary>
        [XmlIgnore]
        public bool IsStatuLoaded
        {
            get
            {
                return NativeLoadStatus > NativeLoadStatus.LS_FLAG_FORMULAR_LOADED;
            }
        }

        [XmlIgnore]
        public bool IsStatuWait
        {
            get
            {
                return NativeLoadStatus < NativeLoadStatus.LS_FLAG_ONINIT; ;
            }
        }

        [XmlIgnore]
        public bool IsStatuLoading
        {
            get
            {
                // Inclusive range from LS_FLAG_GOODS_LOADING to LS_FLAG_FORMULAR_LOADED;
                // IsStatuLoaded begins just above that upper bound.
                return NativeLoadStatus >= NativeLoadStatus.LS_FLAG_GOODS_LOADING && NativeLoadStatus <= NativeLoadStatus.LS_FLAG_FORMULAR_LOADED;
            }
        }

        [XmlIgnore]
        public bool IsStatuAuto
        {
            get
            {
                // True for exactly two statuses, whatever their order in the enum.
                return NativeLoadStatus == NativeLoadStatus.LS_FLAG_AUTO_TRADE || NativeLoadStatus == NativeLoadStatus.LS_FLAG_TRADE_CONFIRM;
            }
        }

        [XmlIgnore]
        public bool IsSampleRangeSetting { get; set; }

        [XmlIgnore]
        public bool Removed { get; set; }

        [XmlIgnore]
        public int TradingDay { get; set; }

        [XmlAttribute]
        public bool TradeLock { get; set; }
        [XmlAttribute]
        public bool RunLock { get; set; }

        [XmlAttribute]
        public bool Expand { get; set; }

        [XmlAttribute]
        public string RefUnitID { get; set; }

        [XmlArray("Goods")]
        [XmlArrayItem("G")]
        public List<TradeGoodsModel> Goods { get; set; }

        [XmlArray("Formular")]
        [XmlArrayItem("F")]
        public List<TradeFormularModel> Formulars { get; set; }

        [XmlElement]
        public CTradeUnitStrategyTradeSetting StrategyTradeSetting { get; set; }

        [XmlElement]
        public CProgramTradeSetting ProgramTradeSetting { get; set; }

        /// <summary>
        /// Applies one setting to both the strategy trade setting and the program unit setting;
        /// UpdateTradeSetting does the same for a native setting.
        /// </summary>
        public void CopyTacticTradeSetting(CTacticTradeSetting tacticTradeSetting)
        {
            StrategyTradeSetting.TradeSetting.CopyFrom(tacticTradeSetting, null);
            ProgramTradeSetting.UnitSetting.Update(tacticTradeSetting);
        }

        public void UpdateTradeSetting(NativeStrategyTradeSetting tradeSetting)
        {
            StrategyTradeSetting.TradeSetting.Update(tradeSetting);
            ProgramTradeSetting.UnitSetting.Update(tradeSetting);
        }

        /// <summary>
        /// Returns every goods whose data range key compares equal to goodskey; the list is empty,
        /// not null, when nothing matches.
        /// </summary>
        public List<TradeGoodsModel> FindGoods(GoodsKey goodskey)
        {
            return Goods.FindAll(c =>
            {
                return c.GoodsSetting.DataRangeSetting.DataRange.GoodsKey.CompareTo(goodskey) == 0;
            });
        }

        /// <summary>
        /// Matching is left to EqualsGoodsAndTerm on each goods setting, and every match is
        /// returned.
        /// </summary>
        public List<TradeGoodsModel> FindGoods(GoodsSettingModel setting)
        {
            return Goods.FindAll(c =>
            {
                return c.GoodsSetting.EqualsGoodsAndTerm(setting);
            });
        }

        public List<TradeFormularModel> ReadTradeFormularList()
        {
            // Keeps only formulas whose tactic setting reports AvailabOptimizing, in their
            // Formulars order.
            return Formulars.Where(c => c.TacticSetting.AvailabOptimizing).ToList();
        }

        /// <summary>
        /// Gives one entry per goods, in list order, written as "(code,term)" from the code and the
        /// data range's TermDescEx.
        /// </summary>
        public List<string> GetGoodsAndTerms()
        {
            var lsInfo = new List<string>();
            foreach (var item in Goods)
            {
                lsInfo.Add($"({item.Code},{item.GoodsSetting.DataRangeSetting.DataRange.TermDescEx})");
            }
            return lsInfo;
        }

        /// <summary>
        /// Keys goods by ID; Dictionary.Add throws ArgumentException if two goods share an ID.
        /// </summary>
        public Dictionary<int, TradeGoodsModel> CreateGoodsDic()
        {
            var dic = new Dictionary<int, TradeGoodsModel>();
            foreach (var item in Goods)
            {
                dic.Add(item.ID, item);
            }
            return dic;
        }

        /// <summary>
        /// The result follows the order of opgoodsidlist and skips IDs that match no goods. A
        /// repeated ID yields the same goods again: [3, 9, 3] with only goods 3 present gives
        /// [goods 3, goods 3].
        /// </summary>
        public List<TradeGoodsModel> ReadSelectedGoodsList(List<int> opgoodsidlist)
        {
            var dic = CreateGoodsDic();
            var lsGoods = new List<TradeGoodsModel>();
            foreach (var item in opgoodsidlist)
            {
                if (dic.ContainsKey(item))
                {
                    lsGoods.Add(dic[item]);
                }
            }
            return lsGoods;
        }

        /// <summary>
        /// This helper and the naming helpers below it that read goods look only at the first goods
        /// and return EmptyName when Goods is empty; this one joins that goods' code and TermDescEx
        /// with an underscore.
        /// </summary>
        public string GetNewUnitNameByGoodsAndTerm()
        {
            var firstgoods = Goods.FirstOrDefault();
            if (firstgoods == null)
            {
                return EmptyName;
            }
            return $"{firstgoods.Code}_{firstgoods.GoodsSetting.DataRangeSetting.DataRange.TermDescEx}";
        }

        /// <summary>
        /// Like GetNewUnitNameByGoodsAndTerm but uses the goods abbreviation in place of the code.
        /// </summary>
        public string GetNewUnitNameByGoodsNameAndTerm()
        {
            var firstgoods = Goods.FirstOrDefault();
            if (firstgoods == null)
            {
                return EmptyName;
            }
            return $"{firstgoods.Abbr}_{firstgoods.GoodsSetting.DataRangeSetting.DataRange.TermDescEx}";
        }

        public string GetNewUnitNameByCategory()
        {
            var firstgoods = Goods.FirstOrDefault();
            if (firstgoods == null)
            {
                return EmptyName;
            }
            return firstgoods.CodeType;
        }

        public string GetNewUnitNameByTactics()
        {
            // Names the unit from its formula codes in Formulars order, through
            // GetUnitNameByTactics.
            return GetUnitNameByTactics(Formulars.Select(c => c.Code).ToList());
        }

        /// <summary>
        /// Joins at most the first three codes with "_": [A, B, C, D] gives "A_B_C" and [A] gives
        /// "A". An empty list yields EmptyName, or an empty string when bReturnEmpty is set.
        /// </summary>
        public static string GetUnitNameByTactics(List<string> lsCodes, bool bReturnEmpty = false)
        {
            if (lsCodes.Count <= 0)
            {
                if (bReturnEmpty)
                {
                    return string.Empty;
                }
                else
                {
                    return EmptyName;
                }
            }
            if (lsCodes.Count > 3)
            {
                return string.Join("_", lsCodes.GetRange(0, 3));
            }
            return string.Join("_", lsCodes);
        }

        public string GetNewGroupNameByGoodsCode()
        {
            var firstgoods = Goods.FirstOrDefault();
            if (firstgoods == null)
            {
                return EmptyName;
            }
            return firstgoods.Code;
        }

        public string GetNewGroupNameByGoodsName()
        {
            var firstgoods = Goods.FirstOrDefault();
            if (firstgoods == null)
            {
                return EmptyName;
            }
            return firstgoods.Abbr;
        }

        public string GetNewGroupNameByCategory()
        {
            var firstgoods = Goods.FirstOrDefault();
            if (firstgoods == null)
            {
                return EmptyName;
            }
            return firstgoods.CodeType;
        }

        /// <summary>
        /// Placeholder that the naming helpers return when there is no goods or strategy code to
        /// build a name from.
        /// </summary>
        public const string EmptyName = "无";
    }
}
