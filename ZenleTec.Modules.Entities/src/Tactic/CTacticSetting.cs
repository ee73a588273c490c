/*
 * Holds one strategy instance's settings, tied to a CFuncModel in Master: runtime parameters, plot
 * lines, signal symbol styles, the trade line, optimisation ranges, goods, warning options and a
 * weight. Settings are built in one of three ways: from defaults, as a copy of another setting, or
 * from a function model whose NativeStrategy supplies parameters, plot info, signal settings and
 * the trade line. CopyFrom and CopyCommon overwrite different subsets of an existing instance.
 * Goods clones are wired to TacticGoods_PropertyChanged so the all-shown flag follows each IsShow
 * change. XmlSerializer attributes decide what is persisted, and Equals compares code, parameter
 * values, lines, symbols and deal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using CyvaNix.Common;

using torsafen;

namespace ZenleTec.Modules.Entities.Tactic
{
    /// <summary>
    /// Derives from BindableBase, so only Enabled and IsSelectedAllGoodsByDisplayStatus raise
    /// change notifications through GetProperty/SetProperty; the derived description strings are
    /// refreshed by hand through UpdateValueByParameter.
    /// </summary>
    public class CTacticSetting : DevExpress.Mvvm.BindableBase
    {
        /// <summary>
        /// Master becomes a new empty CFuncModel rather than null, so the Availab* getters and
        /// StrategyCode see an object here.
        /// </summary>
        public CTacticSetting()
        {
            Master = new CFuncModel();
            Loaded = false;
            GoodsCollection = new CTacticGoodsCollection();
            LayerDisplaySettings = new List<CTacticLayerDisplaySetting>();
            Parameters = new List<CTacticsParameter>();
            Lines = new List<CTacticsLineType>();
            Deal = new CTacticsDeal();
            // Builds the same four default symbols as InitSymbles: array index fixes the signal
            // type, style IDs are index + 1, and the first two are yellow while the last two are
            // violet; e.g. index 2 is SellShort, violet, style 3.
            Symbles = new CTacticsSymbleSetting[4];
            for (int i = 0; i < 4; i++)
            {
                Symbles[i] = new CTacticsSymbleSetting();
                if (i < 2)
                {
                    Symbles[i].SymbleStyleColor = System.Drawing.Color.Yellow;
                    Symbles[i].PriceStyleColor = System.Drawing.Color.Yellow;
                }
                else
                {
                    Symbles[i].SymbleStyleColor = System.Drawing.Color.Violet;
                    Symbles[i].PriceStyleColor = System.Drawing.Color.Violet;
                }
                Symbles[i].SymbleStyleID = i + 1;
                Symbles[i].PriceStyleID = i + 1;
            }
            Symbles[0].SymbleID = ETacticsSymbleType.Buy;
            Symbles[1].SymbleID = ETacticsSymbleType.Sell;
            Symbles[2].SymbleID = ETacticsSymbleType.SellShort;
            Symbles[3].SymbleID = ETacticsSymbleType.BuyToCover;

            Attached = false;
            Enabled = true;
            bShow = true;
            dWeight = 1d;

            // Goes through the EnableAlarmOnce setter, which stores -1 in WarnTimes.
            EnableAlarmOnce = false;
            OriginalParamters = new List<COptimizeParameter>();
            IsInstance = false;

            SerVarRefCount = -1;
        }

        /// <summary>
        /// Deep copy of signals, trade line, plot lines, parameters and optimisation ranges;
        /// Master, Loaded, goods, layers and warning fields are left untouched. Assumes src.Symbles
        /// holds no null entries, or the copy constructor throws.
        /// </summary>
        public void CopyFrom(CTacticSetting src)
        {
            // The copy holds at most four symbols: a source with 6 entries yields the first 4, and
            // a source with 2 yields an array of length 2.
            this.Symbles = new CTacticsSymbleSetting[Math.Min(4, src.Symbles.Length)];
            for (int i = 0; i < this.Symbles.Length; i++)
            {
                this.Symbles[i] = new CTacticsSymbleSetting(src.Symbles[i]);
            }

            this.Deal = new CTacticsDeal(src.Deal);

            this.Lines = new List<CTacticsLineType>();
            foreach (CTacticsLineType item in src.Lines)
            {
                this.Lines.Add(new CTacticsLineType(item));
            }

            // Unlike the copy constructor, which resets Attached to false, this keeps the source's
            // Attached value.
            this.Attached = src.Attached;
            this.Enabled = src.Enabled;
            this.bShow = src.bShow;
            this.dWeight = src.dWeight;

            {
                // The list is filled locally and then assigned in one step, so Parameters is never
                // seen half-filled.
                var cList = new List<CTacticsParameter>();
                foreach (var item in src.Parameters)
                {
                    cList.Add(new CTacticsParameter(item));
                }
                this.Parameters = cList;
            }
            {
                List<COptimizeParameter> cList = new List<COptimizeParameter>();
                foreach (var item in src.OriginalParamters)
                {
                    cList.Add(new COptimizeParameter(item));
                }
                this.OriginalParamters = cList;
            }
            this.IsInstance = src.IsInstance;
        }

        /// <summary>
        /// Like CopyFrom, but it skips null source symbols and copies the warning fields;
        /// Parameters, Lines, Attached, Enabled and bShow keep their current values.
        /// </summary>
        public void CopyCommon(CTacticSetting src)
        {
            this.Symbles = new CTacticsSymbleSetting[Math.Min(4, src.Symbles.Length)];
            for (int i = 0; i < this.Symbles.Length; i++)
            {
                // A null source entry leaves the matching slot of the new array null rather than
                // filled with a default.
                if (src.Symbles[i] == null)
                {
                    continue;
                }
                this.Symbles[i] = new CTacticsSymbleSetting(src.Symbles[i]);
            }

            this.Deal = new CTacticsDeal(src.Deal);

            this.EnableWarn = src.EnableWarn;
            // This copies through the WarnTimes mapping, so a source WarnTimes of 3 reads as false
            // and is stored here as -1.
            this.EnableAlarmOnce = src.EnableAlarmOnce;
            this.WarnSettingID = src.WarnSettingID;
            this.WarnType = src.WarnType;

            this.dWeight = src.dWeight;

            {
                List<COptimizeParameter> cList = new List<COptimizeParameter>();
                foreach (var item in src.OriginalParamters)
                {
                    cList.Add(new COptimizeParameter(item));
                }
                this.OriginalParamters = cList;
            }
            this.IsInstance = src.IsInstance;
        }

        /// <summary>
        /// Master is shared by reference, not cloned, while symbols, deal, parameters, lines, goods
        /// and optimisation ranges get fresh copies. Layer settings start empty and Attached starts
        /// false.
        /// </summary>
        public CTacticSetting(CTacticSetting src)
        {
            this.Master = src.Master;
            this.Loaded = src.Loaded;
            this.GoodsCollection = new CTacticGoodsCollection();
            this.LayerDisplaySettings = new List<CTacticLayerDisplaySetting>();
            this.Parameters = new List<CTacticsParameter>();
            this.Lines = new List<CTacticsLineType>();

            this.Symbles = new CTacticsSymbleSetting[Math.Min(4, src.Symbles.Length)];

            for (int i = 0; i < this.Symbles.Length; i++)
            {
                if (src.Symbles[i] == null) continue;
                this.Symbles[i] = new CTacticsSymbleSetting(src.Symbles[i]);
            }
            this.Deal = new CTacticsDeal(src.Deal);
            foreach (CTacticsParameter item in src.Parameters)
            {
                this.Parameters.Add(new CTacticsParameter(item));
            }
            foreach (CTacticsLineType item in src.Lines)
            {
                this.Lines.Add(new CTacticsLineType(item));
            }

            // Each goods item is cloned and subscribed, so toggling IsShow on a clone updates this
            // instance's all-shown flag; the source's goods are left alone.
            foreach (var item in src.GoodsCollection.ReadGoodsList())
            {
                var clone = new CTacticGoods(item);
                clone.PropertyChanged += TacticGoods_PropertyChanged;
                this.GoodsCollection.Add(clone);
            }

            this.Attached = false;

            this.Enabled = src.Enabled;
            this.bShow = src.bShow;
            this.dWeight = src.dWeight;

            this.EnableWarn = src.EnableWarn;
            this.EnableAlarmOnce = src.EnableAlarmOnce;
            this.WarnSettingID = src.WarnSettingID;

            this.OriginalParamters = new List<COptimizeParameter>();
            foreach (var item in src.OriginalParamters)
            {
                this.OriginalParamters.Add(new COptimizeParameter(item));
            }
            this.IsInstance = src.IsInstance;

            // Computed only after all goods are added; with no goods it gives false.
            IsSelectedAllGoodsByDisplayStatus = ReadAllGoodsDisplayStatus();
        }

        /// <summary>
        /// Master is stored by reference. With bCopyParam false, Parameters and OriginalParamters
        /// stay empty, but plot lines, symbols and the deal still load.
        /// </summary>
        public CTacticSetting(CFuncModel tactics, bool bCopyParam = true)
        {
            this.Master = tactics;
            this.Loaded = false;
            this.GoodsCollection = new CTacticGoodsCollection();
            this.LayerDisplaySettings = new List<CTacticLayerDisplaySetting>();
            this.Parameters = new List<CTacticsParameter>();
            this.Lines = new List<CTacticsLineType>();
            this.Deal = new CTacticsDeal();

            this.Attached = false;

            this.Enabled = true;
            this.bShow = true;
            this.dWeight = 1d;
            this.OriginalParamters = new List<COptimizeParameter>();


            // With no NativeStrategy, Symbles is never assigned here and Deal stays at its
            // default, so the check below installs the four default symbols.
            if (tactics.NativeStrategy != null)
            {
                if (bCopyParam)
                {
                    foreach (var item in tactics.NativeStrategy.GetStrategyParam())
                    {
                        Parameters.Add(new CTacticsParameter(item));
                    }

                    // A default value that does not parse falls back to the range minimum; e.g.
                    // defaultValue "abc" with dMin 5 gives 5.
                    double dval = 0;
                    foreach (var item in tactics.NativeStrategy.GetStrategyParamOptimize())
                    {
                        if (!double.TryParse(item.param.defaultValue, out dval))
                        {
                            dval = item.dMin;
                        }
                        // Master.Code and Master.Author are read from tactics, which was just
                        // stored in Master; every entry is created with the numeric data type
                        // whatever the source parameter's type.
                        OriginalParamters.Add(new COptimizeParameter(
                            Master.Code, Master.Author, item.param.strName, dval, item.param.strNotes, item.param.enumList.ToList(),
                            item.dMin, item.dMax, item.dStep, true, NativeTBLDataType.DataType_Numeric));
                    }
                }

                foreach (var item in tactics.NativeStrategy.GetPlotInfo())
                {
                    Lines.Add(new CTacticsLineType(item));
                }
                List<CTacticsSymbleSetting> lsSymbleSetting = new List<CTacticsSymbleSetting>();
                foreach (var item in tactics.NativeStrategy.GetSignalSettingInfo())
                {
                    lsSymbleSetting.Add(new CTacticsSymbleSetting(item));
                }
                // The array size matches what the strategy reports and may differ from four; an
                // empty report is caught by the fallback below.
                Symbles = lsSymbleSetting.ToArray();
                Deal = new CTacticsDeal(tactics.NativeStrategy.GetTradeLineSettingInfo());

            }

            if (Symbles == null || Symbles.Length == 0)
            {
                InitSymbles();
            }
        }



        /// <summary>
        /// Stores a clone, so later changes to the caller's object do not reach the collection; the
        /// all-shown flag is not recomputed here, and RefreshAllGoodsDisplayStatus does that.
        /// </summary>
        public void AddTacticGoods(CTacticGoods tacticGoods)
        {
            var clone = new CTacticGoods(tacticGoods);
            clone.PropertyChanged += TacticGoods_PropertyChanged;
            GoodsCollection.Add(clone);
        }

        /// <summary>
        /// Reacts only to IsShow changes; other goods properties leave the flag as it is.
        /// </summary>
        private void TacticGoods_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CTacticGoods.IsShow))
            {
                IsSelectedAllGoodsByDisplayStatus = ReadAllGoodsDisplayStatus();
            }
        }

        public void RefreshAllGoodsDisplayStatus()
        {
            IsSelectedAllGoodsByDisplayStatus = ReadAllGoodsDisplayStatus();
        }

        /// <summary>
        /// Returns false for an empty collection and stops at the first hidden item; e.g. three
        /// goods with one hidden gives false, and three shown gives true.
        /// </summary>
        private bool ReadAllGoodsDisplayStatus()
        {
            if (GoodsCollection.Count == 0)
            {
                return false;
            }
            foreach (var item in GoodsCollection.ReadGoodsList())
            {
                if (!item.IsShow)
                {
                    return false;
                }

            }
            return true;
        }

        public bool IsSelectedAllGoodsByDisplayStatus
        {
            get { return GetProperty(() => IsSelectedAllGoodsByDisplayStatus); }
            set { SetProperty(() => IsSelectedAllGoodsByDisplayStatus, value); }
        }

        /// <summary>
        /// Same defaults as the parameterless constructor: Buy and Sell in yellow, SellShort and
        /// BuyToCover in violet, style IDs 1 to 4.
        /// </summary>
        private void InitSymbles()
        {
            Symbles = new CTacticsSymbleSetting[4];
            for (int i = 0; i < 4; i++)
            {
                Symbles[i] = new CTacticsSymbleSetting();
                if (i < 2)
                {
                    Symbles[i].SymbleStyleColor = System.Drawing.Color.Yellow;
                    Symbles[i].PriceStyleColor = System.Drawing.Color.Yellow;
                }
                else
                {
                    Symbles[i].SymbleStyleColor = System.Drawing.Color.Violet;
                    Symbles[i].PriceStyleColor = System.Drawing.Color.Violet;
                }
                Symbles[i].SymbleStyleID = i + 1;
                Symbles[i].PriceStyleID = i + 1;
            }
            Symbles[0].SymbleID = ETacticsSymbleType.Buy;
            Symbles[1].SymbleID = ETacticsSymbleType.Sell;
            Symbles[2].SymbleID = ETacticsSymbleType.SellShort;
            Symbles[3].SymbleID = ETacticsSymbleType.BuyToCover;
        }





        /// <summary>
        /// Not persisted; CopyFrom, CopyCommon and the copy constructor carry it over in memory.
        /// </summary>
        [XmlIgnore]
        public bool IsInstance { get; set; }

        [XmlIgnore]
        public bool Attached { get; set; }

        [XmlAttribute]
        public bool Enabled { get { return GetProperty(() => Enabled); } set { SetProperty(() => Enabled, value); } }

        /// <summary>
        /// 是否已经被加载程序
        /// </summary>
        [XmlAttribute]
        public bool Loaded { get; set; }

        [XmlAttribute]
        public bool bShow { get; set; }

        /// <summary>
        /// Mirrors bShow; the trading and optimising variants below also require a Master with the
        /// matching capability.
        /// </summary>
        [XmlIgnore]
        public bool Availab
        {
            get
            {
                return bShow;
            }
        }
        [XmlIgnore]
        public bool AvailabTrading
        {
            get
            {
                return bShow && Master != null && Master.IsHasTradeFunc;
            }
        }

        [XmlIgnore]
        public bool AvailabOptimizing
        {
            get
            {
                return bShow && Master != null && Master.CanOptimize;
            }
        }

        /// <summary>
        /// Not written to XML, so goods must be filled again after loading, e.g. through
        /// AddTacticGoods.
        /// </summary>
        [XmlIgnore]
        public CTacticGoodsCollection GoodsCollection { get; set; }


        [XmlArray("Layers"), XmlArrayItem("Layer")]
        public List<CTacticLayerDisplaySetting> LayerDisplaySettings { get; set; }


        /// <summary>
        /// 功能模型
        /// </summary>
        [XmlElement("Master")]
        public CFuncModel Master { get; set; }


        /// <summary>
        /// These three getters return null when Master is null.
        /// </summary>
        [XmlIgnore]
        public string StrategyCode
        {
            get
            {
                return Master?.Code;
            }
        }

        [XmlIgnore]
        public string StrategyName
        {
            get
            {
                return Master?.Name;
            }
        }

        [XmlIgnore]
        public string StrategyDesc
        {
            get
            {
                return Master?.Desc;
            }
        }

        /// <summary>
        /// 运行参数集合
        /// </summary>
        [XmlArray("Parameters"), XmlArrayItem("Parameter")]
        public List<CTacticsParameter> Parameters { get; set; }

        [XmlIgnore]
        public string ParamDesc
        {
            get
            {
                // Values joined with a comma and space; e.g. values "5" and "10" give "5, 10".
                return string.Join(", ", Parameters.Select(c => c.Value));
            }
        }
        [XmlIgnore]
        public string CodeParamsDesc
        {
            get
            {
                // Reads Master.Code directly, so Master must be set; e.g. code "MA" with values 5
                // and 10 gives "MA(5,10)".
                return string.Format("{0}({1})", Master.Code, string.Join(",", Parameters.Select(c => { return c.Value; })));
            }
        }
        [XmlIgnore]
        public string MustParamDesc
        {
            get
            {
                // Only parameters flagged as required appear, each as its Desc (notes, or the name
                // when notes are empty), joined with ";".
                return string.Join(";", Parameters.Where(c => c.IsMust).Select(c => c.Desc));
            }
        }

        /// <summary>
        /// 参数值变更后，刷新由参数得出的显示值
        /// </summary>
        public void UpdateValueByParameter()
        {
            // The names passed here must match the property names exactly, or bound views keep
            // showing the old text.
            RaisePropertiesChanged("ParamDesc", "CodeParamsDesc", "MustParamDesc");
        }
        /// <summary>
        /// 线集合
        /// </summary>
        [XmlArray("Lines"), XmlArrayItem("Line")]
        public List<CTacticsLineType> Lines { get; set; }


        /// <summary>
        /// 交易配置
        /// </summary>
        [XmlElement("Deal")]
        public CTacticsDeal Deal { get; set; }

        /// <summary>
        /// 信号集合
        /// </summary>
        [XmlArray("Symbles"), XmlArrayItem("Symble")]
        public CTacticsSymbleSetting[] Symbles { get; set; }




        /// <summary>
        /// The XML element name differs from the property name; existing saved files depend on the
        /// element name.
        /// </summary>
        [XmlArray("OptimizeParamters"), XmlArrayItem("OptimizeParamter")]
        public List<COptimizeParameter> OriginalParamters { get; set; }





        [XmlAttribute]
        public bool EnableWarn { get; set; }
        [XmlAttribute]
        public int WarnType { get; set; }
        [XmlAttribute]
        public int WarnSettingID { get; set; }

        [XmlIgnore]
        public bool EnableMessengerWarn
        {
            get
            {
                // WarnSettingID 2 is the only value read as true; setting false writes 0 even if
                // it held another value before, e.g. 1 becomes 0.
                return WarnSettingID == 2;
            }
            set
            {
                if (value) WarnSettingID = 2; else WarnSettingID = 0;
            }
        }



        [XmlAttribute]
        public int WarnTimes { get; set; }

        [XmlIgnore]
        public bool EnableAlarmOnce
        {
            get
            {
                // True only when WarnTimes is exactly 1; setting false always writes -1.
                return WarnTimes == 1;
            }
            set
            {
                if (value) WarnTimes = 1; else WarnTimes = -1;
            }
        }



        [XmlAttribute]
        public int SerVarRefCount { get; set; }





        /// <summary>
        /// Starts at 1 in both the default and function-model constructors.
        /// </summary>
        [XmlAttribute]
        public double dWeight { get; set; }



        /// <summary>
        /// 检查源参数与当前参数值是否更改
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public bool CheckParameterValueChange(CTacticSetting src)
        {
            // Checks in one direction only: each parameter here must exist by name in src with an
            // equal value string, while extra parameters in src are ignored. Names and values are
            // compared with string.Compare, which is case-sensitive.
            foreach (CTacticsParameter _Param in Parameters)
            {
                var p = src.Parameters.Find(c => string.Compare(c.Name, _Param.Name) == 0);
                if (p == null)
                {
                    return true;
                }
                if (string.Compare(p.Value, _Param.Value) != 0)
                {
                    return true;
                }
            }

            return false;
        }

        public override bool Equals(object obj)//重写Equals方法
        {
            // Objects of other types fall back to the base comparison. Otherwise both Masters must
            // be set with equal codes, and the parameter values, lines, symbols and deal must
            // match.
            if (!(obj is CTacticSetting))
            {
                return base.Equals(obj);
            }

            CTacticSetting src = obj as CTacticSetting;
            if(src == null)
            {
                return false;
            }
            if(this.Master == null || src.Master == null)
            {
                return false;
            }
            if (string.Compare(this.Master.Code, src.Master.Code) != 0)
            {
                return false;
            }
           
            if (CheckParameterValueChange(src))
            {
                return false;
            }

            // Lines and symbols are looked up in src by code or signal type and compared with the
            // types' != operator; entries that exist only in src are not checked.
            foreach (CTacticsLineType _LineType in Lines)
            {
                var t = src.Lines.Find(c => string.Compare(c.Code, _LineType.Code) == 0);
                if (t == null)
                {
                    return false;
                }
                if (t != _LineType)
                {
                    return false;
                }
            }
            foreach (CTacticsSymbleSetting _Symble in Symbles)
            {
                var t = src.Symbles.FirstOrDefault(c => c.SymbleID == _Symble.SymbleID);
                if (t == null)
                {
                    return false;
                }
                if (t != _Symble)
                {
                    return false;
                }
            }
            if (this.Deal != src.Deal)
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();//返回指定类型实例的哈希代码。
        }

        /// <summary>
        /// Converts each parameter in list order through ConvertToDPR, so the result has the same
        /// count and order as Parameters.
        /// </summary>
        public List<torsafen.NativeStrategyParam> GetNativeParams()
        {
            var _Ret = new List<torsafen.NativeStrategyParam>();
            foreach (CTacticsParameter _Param in Parameters)
            {
                _Ret.Add(_Param.ConvertToDPR());
            }
            return _Ret;
        }

        /// <summary>
        /// Produces one entry per parameter, in order. For a numeric type, a saved range with the
        /// same name and data type keeps its strategy name, author, numeric range config and step
        /// flag, but takes the current value parsed to double and the current notes and enums. Any
        /// other case builds a fresh entry from Master's code and author with the value string, so
        /// Master must be set.
        /// </summary>
        public List<COptimizeParameter> GetOptimizeParameters()
        {
            var _Ret = new List<COptimizeParameter>();
            foreach (var item in Parameters)
            {
                COptimizeParameter opp = null;
                if (COptimizeParameter.IsNumricType(item.DataType))
                {
                    opp = OriginalParamters.Find(c => string.Compare(c.Name, item.Name) == 0 && c.DataType == item.DataType);
                }
                if (opp == null)
                {
                    opp = new COptimizeParameter(Master.Code, Master.Author, item.Name, item.Value, item.DataType, item.Notes, item.Enums);
                }
                else
                {
                    opp = new COptimizeParameter(opp.StrategyName, opp.StrategyAuthor,
                                            item.Name, NormalCommon.GetDoubleFromString(item.Value), item.Notes, item.Enums, opp.NumericArgConfig, opp.EnabledStep, item.DataType);

                }
                _Ret.Add(opp);

            }
            return _Ret;
        }
    }
}
