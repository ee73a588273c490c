/*
 * Turns native optimization reports into grid rows. Each CArgOptimalData constructor copies the
 * outline metrics through its base class. It then writes parameter values and extra target metrics
 * into the numbered dParameter0..dParameter99 properties by reflection. The strategy-report
 * constructor also keeps the strategy parameter groups in m_StrategyArgParams, which EqualParam,
 * GetStrategyStartArgParams and GetUnitParams read later; the portfolio constructor fills
 * MapSrcWeight instead and leaves that list empty. Slot order comes from lsStartParams, a list of
 * "strategy.param" keys, and target metrics always follow the highest slot used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using ZenleTec.Modules.Entities.Tactic;
using System.Reflection;
using ZenleTec.Modules.Entities.TradeUnit;
using BriviVik.Base;
using System.Linq.Expressions;

namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// 优化数据
    /// </summary>
    public class CArgOptimalData : CSlidingArgOptimizeData
	{
		#region -- 投资组合报告 --
		/// <summary>
		/// Source weights keyed by the name UnitNameBaseModel.GetFileName derives from each report
		/// key. Only the portfolio constructor sets it, so it is null after the other two
		/// constructors. A later entry with the same derived name overwrites the earlier weight.
		/// </summary>
		public Dictionary<string, double> MapSrcWeight { get; private set; }

		/// <summary>
		/// Strategy parameter groups captured by the summary-report constructor. EqualParam and the
		/// two Get...Params methods iterate it, so while it is empty they return true or an empty
		/// list.
		/// </summary>
		private List<NativeStrategyArgParam> m_StrategyArgParams = new List<NativeStrategyArgParam>();
		/// <summary>
		/// Only creates the empty child collection; every dParameter slot stays 0 and MapSrcWeight
		/// stays null.
		/// </summary>
		public CArgOptimalData()
		{
			Childs = new System.Collections.ObjectModel.ObservableCollection<CSlidingArgOptimizeData>();
        }

        /// <summary>
        /// 策略优化构造
        /// </summary>
        /// <param name="rhs"></param>
        /// <param name="lsStartParams"></param>
        /// <param name="lsExTargets"></param>
        public CArgOptimalData(NativeSummaryReport rhs, List<string> lsStartParams, List<string> lsExTargets)
            : base(rhs)
        {
            Childs = new System.Collections.ObjectModel.ObservableCollection<CSlidingArgOptimizeData>();

            // nIndex is the slot for the current parameter, and nmaxIndex keeps the highest slot
            // written so the extra targets can be appended after it; both start at -1 so that the
            // first auto-numbered slot is 0.
            int nIndex = -1;
            int nmaxIndex = -1;
            double result = 0;
            // The runtime type is used for the property lookup, so the numbered properties are
            // found whether this object is this class or a subclass.
            var dclass = this.GetType();
            m_StrategyArgParams.Clear();
            var mapOptValue = rhs.outlineData.dUserOptimizeValue;
            foreach (NativeStrategyArgParam arg in rhs.parameters)
            {
                m_StrategyArgParams.Add(arg);

                #region 参数优化
                foreach (NativeStrategyParam param in arg.@params)
                {
                    // Only numeric parameters take part; a non-numeric one consumes no slot in
                    // either numbering mode.
                    if (COptimizeParameter.IsNumricType(param.dataType))
                    {
                        var key = string.Format("{0}.{1}", arg.strategy_name, param.strName);

                        // Without a start list every numeric parameter takes the next slot in
                        // report order, even if its default value fails to parse below, which
                        // keeps slot numbers aligned with parameter order.
                        if (lsStartParams == null)
                        {
                            nIndex++;
                        }
                        else
                        {
                            // With a start list the slot is the key's position in that list, and
                            // an unlisted key gets -1 and is skipped. Example: start list
                            // ["A.len","A.k"] with strategy A having numeric len = "20" and k =
                            // "1.5" gives dParameter0 = 20, dParameter1 = 1.5 and nmaxIndex = 1.
                            nIndex = lsStartParams.IndexOf(key);
                        }
                        if (nIndex >= 0)
                        {
                            nmaxIndex = Math.Max(nIndex, nmaxIndex);

                            //设置目标值
                            if (double.TryParse(param.defaultValue, out result))
                            {
                                // Past dParameter99 there is no property, GetProperty returns null
                                // and the value is dropped without error.
                                var item = dclass.GetProperty(string.Format("dParameter{0}", nIndex));
                                if (item != null)
                                {
                                    item.SetValue(this, result);
                                }
                            }
                        }
                    }
                }
                #endregion 参数优化
            }
            // Continuing the example: with nmaxIndex = 1 and lsExTargets ["P","Q"], where only Q
            // is in the optimize-value map, Q goes to dParameter2. A missing key consumes no slot,
            // and if no parameter matched the targets start at dParameter0.
            nIndex = nmaxIndex;
            foreach (string opKey in lsExTargets)
            {
                if (mapOptValue.ContainsKey(opKey))
                {
                    var item = dclass.GetProperty(string.Format("dParameter{0}", ++nIndex));
                    if (item != null)
                    {
                        item.SetValue(this, mapOptValue[opKey]);
                    }
                }
            }
        }

        /// <summary>
        /// 投资组合构造
        /// </summary>
        /// <param name="rhs"></param>
        /// <param name="lsStartParams"></param>
        /// <param name="lsExTargets"></param>
        public CArgOptimalData(NativePosOptimizeReport rhs, List<string> lsStartParams, List<string> lsExTargets)
            : base(rhs)
        {
            NameBaseModel.UnitName = "投资报告单元";
            Childs = new System.Collections.ObjectModel.ObservableCollection<CSlidingArgOptimizeData>();

            int nIndex = -1;
            int nmaxIndex = -1;
            double result = 0;
            var dclass = this.GetType();
            MapSrcWeight = new Dictionary<string, double>();
			var mapOptValue = rhs.stOutlineReportData.dUserOptimizeValue;
			// Each source weight is one column. It is always stored in MapSrcWeight and is written
			// to dParameter{slot} when a slot is chosen, using the same numbering rules as the
			// strategy constructor with the derived name as the key.
			foreach (var kv in rhs.mapSrcWeight)
			{
				// The derived name serves both as the MapSrcWeight key and as the name looked up
				// in lsStartParams.
				var key = UnitNameBaseModel.GetFileName(kv.Key);
				MapSrcWeight[key] = kv.Value;
				if (lsStartParams == null)
				{
					nIndex++;
				}
				else
				{
					nIndex = lsStartParams.IndexOf(key);
				}
				if (nIndex >= 0)
				{
					nmaxIndex = Math.Max(nIndex, nmaxIndex);
					result = kv.Value;

					//设置目标值
					var item = dclass.GetProperty(string.Format("dParameter{0}", nIndex));
					if (item != null)
					{
						item.SetValue(this, result);
					}
				}
			}
			// Extra target metrics follow the highest weight slot, the same way as in the strategy
			// constructor.
			nIndex = nmaxIndex;

			foreach(string opKey in lsExTargets)
			{
				if (mapOptValue.ContainsKey(opKey))
				{
					var item = dclass.GetProperty(string.Format("dParameter{0}", ++nIndex));
					if (item != null)
					{
						item.SetValue(this, mapOptValue[opKey]);
					}
				}
			}
		}

        /// <summary>
        /// 判断参数是否等于启动值
        /// </summary>
        /// <param name="StrategyArgSettings"></param>
        /// <param name="lsStartParams"></param>
        public bool EqualParam(List<StrategyArgSetting> StrategyArgSettings, List<string> lsStartParams)
        {
            // Returns false at the first listed numeric parameter whose parsed default differs
            // from the setting's Orignal under exact double comparison. It skips strategies
            // without a matching setting, parameters not in lsStartParams, parameters that are
            // missing or non-numeric in the setting, and defaults that fail to parse.
            double result = 0;
            foreach (NativeStrategyArgParam strategy in m_StrategyArgParams)
            {
                // Find picks the first setting with this strategy name, so among duplicate names
                // only the first is compared.
                StrategyArgSetting settings = StrategyArgSettings.Find(c => c.StrategyName == strategy.strategy_name);
                if (settings == null) continue;
                foreach (NativeStrategyParam param in strategy.@params)
                {
                    var key = string.Format("{0}.{1}", strategy.strategy_name, param.strName);
                    if (!lsStartParams.Contains(key)) continue;
                    COptimizeParameter p = settings.OptimizeParameters.Find(c => c.Name == param.strName);
                    if (p == null || !p.IsNumric)
                    {
                        continue;
                    }
                    if (double.TryParse(param.defaultValue, out result))
                    {
                        if (p.Orignal != result)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 判断参数是否等于启动值
        /// </summary>
        /// <param name="unitStrategyArgSettings"></param>
        /// <param name="lsStartParams"></param>
        public bool EqualParam(Dictionary<string, List<StrategyArgSetting>>  unitStrategyArgSettings, List<string> lsStartParams)
        {
            double result = 0;
            foreach (NativeStrategyArgParam strategy in m_StrategyArgParams)
            {
                // Stored names are read as "unit.strategy": the part before the dot picks the
                // unit's settings list and the part after picks the strategy. A name that splits
                // into other than two parts, such as "U1.A.B" or "A", is skipped.
                var aryResult = strategy.strategy_name.Split('.');
                if (aryResult.Length != 2 || !unitStrategyArgSettings.ContainsKey(aryResult[0]))
                {
                    continue;
                }

                StrategyArgSetting settings = unitStrategyArgSettings[aryResult[0]].Find(c => c.StrategyName == aryResult[1]);
                if (settings == null) continue;
                // The parameter key keeps the full "unit.strategy.param" form, and the comparison
                // rules match the other overload.
                foreach (NativeStrategyParam param in strategy.@params)
                {
                    var key = string.Format("{0}.{1}", strategy.strategy_name, param.strName);
                    if (!lsStartParams.Contains(key)) continue;
                    COptimizeParameter p = settings.OptimizeParameters.Find(c => c.Name == param.strName);
                    if (p == null || !p.IsNumric)
                    {
                        continue;
                    }
                    if (double.TryParse(param.defaultValue, out result))
                    {
                        if (p.Orignal != result)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 是否最优
        /// </summary>
        public bool IsBestParam
        {
            get {
                // The value lives in the base class's expression-keyed property store rather than
                // in a field here.
                return GetProperty(() => IsBestParam);
            }
            set {
                SetProperty(() => IsBestParam, value);
                // StrSeq is computed from IsBestParam, so its change is announced here as well;
                // otherwise a bound view would keep the old text.
                RaisePropertyChanged("StrSeq");
            }
        }

        /// <summary>
        /// 组合序号
        /// </summary>
        public string StrSeq
        {
            get
            {
                // Example: with Seq = 3 this returns "3", or "3*" when IsBestParam is true.
                if (!IsBestParam)
                {
                    return Seq.ToString();
                }
                else
                {
                    return Seq.ToString() + "*";
                }
            }
        }
        public int Seq { get; set; }

        /// <summary>
        /// 子数据
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CSlidingArgOptimizeData> Childs { get; set; }

		/// <summary>
		/// One hundred numbered slots that the constructors fill by name through reflection. The
		/// "dParameter{n}" names must stay exactly as they are, because a renamed or removed slot
		/// is skipped with no error.
		/// </summary>
		public double dParameter0 { get; set; }
        public double dParameter1 { get; set; }
        public double dParameter2 { get; set; }
        public double dParameter3 { get; set; }
        public double dParameter4 { get; set; }
        public double dParameter5 { get; set; }
        public double dParameter6 { get; set; }
        public double dParameter7 { get; set; }
        public double dParameter8 { get; set; }
        public double dParameter9 { get; set; }
        public double dParameter10 { get; set; }
        public double dParameter11 { get; set; }
        public double dParameter12 { get; set; }
        public double dParameter13 { get; set; }
        public double dParameter14 { get; set; }
        public double dParameter15 { get; set; }
        public double dParameter16 { get; set; }
        public double dParameter17 { get; set; }
        public double dParameter18 { get; set; }
        public double dParameter19 { get; set; }
        public double dParameter20 { get; set; }
        public double dParameter21 { get; set; }
        public double dParameter22 { get; set; }
        public double dParameter23 { get; set; }
        public double dParameter24 { get; set; }
        public double dParameter25 { get; set; }
        public double dParameter26 { get; set; }
        public double dParameter27 { get; set; }
        public double dParameter28 { get; set; }
        public double dParameter29 { get; set; }
        public double dParameter30 { get; set; }
        public double dParameter31 { get; set; }
        public double dParameter32 { get; set; }
        public double dParameter33 { get; set; }
        public double dParameter34 { get; set; }
        public double dParameter35 { get; set; }
        public double dParameter36 { get; set; }
        public double dParameter37 { get; set; }
        public double dParameter38 { get; set; }
        public double dParameter39 { get; set; }
        public double dParameter40 { get; set; }
        public double dParameter41 { get; set; }
        public double dParameter42 { get; set; }
        public double dParameter43 { get; set; }
        public double dParameter44 { get; set; }
        public double dParameter45 { get; set; }
        public double dParameter46 { get; set; }
        public double dParameter47 { get; set; }
        public double dParameter48 { get; set; }
        public double dParameter49 { get; set; }
        public double dParameter50 { get; set; }
        public double dParameter51 { get; set; }
        public double dParameter52 { get; set; }
        public double dParameter53 { get; set; }
        public double dParameter54 { get; set; }
        public double dParameter55 { get; set; }
        public double dParameter56 { get; set; }
        public double dParameter57 { get; set; }
        public double dParameter58 { get; set; }
        public double dParameter59 { get; set; }
        public double dParameter60 { get; set; }
        public double dParameter61 { get; set; }
        public double dParameter62 { get; set; }
        public double dParameter63 { get; set; }
        public double dParameter64 { get; set; }
        public double dParameter65 { get; set; }
        public double dParameter66 { get; set; }
        public double dParameter67 { get; set; }
        public double dParameter68 { get; set; }
        public double dParameter69 { get; set; }
        public double dParameter70 { get; set; }
        public double dParameter71 { get; set; }
        public double dParameter72 { get; set; }
        public double dParameter73 { get; set; }
        public double dParameter74 { get; set; }
        public double dParameter75 { get; set; }
        public double dParameter76 { get; set; }
        public double dParameter77 { get; set; }
        public double dParameter78 { get; set; }
        public double dParameter79 { get; set; }
        public double dParameter80 { get; set; }
        public double dParameter81 { get; set; }
        public double dParameter82 { get; set; }
        public double dParameter83 { get; set; }
        public double dParameter84 { get; set; }
        public double dParameter85 { get; set; }
        public double dParameter86 { get; set; }
        public double dParameter87 { get; set; }
        public double dParameter88 { get; set; }
        public double dParameter89 { get; set; }
        public double dParameter90 { get; set; }
        public double dParameter91 { get; set; }
        public double dParameter92 { get; set; }
        public double dParameter93 { get; set; }
        public double dParameter94 { get; set; }
        public double dParameter95 { get; set; }
        public double dParameter96 { get; set; }
        public double dParameter97 { get; set; }
        public double dParameter98 { get; set; }
        public double dParameter99 { get; set; }

        public List<NativeStrategyArgParam> GetStrategyStartArgParams(List<string> lsStartParams)
        {
            // Builds a new NativeStrategyArgParam for each stored strategy, with the same path,
            // name and nMaxBarBack but only the parameters whose "strategy.param" key is in
            // lsStartParams, or all of them when the list is null. A strategy with no listed
            // parameter is still returned, with an empty params array.
            List<NativeStrategyArgParam> arglist = new List<NativeStrategyArgParam>();
            foreach (NativeStrategyArgParam strategy in m_StrategyArgParams)
            {
                List<NativeStrategyParam> paramlist = new List<NativeStrategyParam>();
                if (lsStartParams == null)
                {
                    paramlist.AddRange(strategy.@params);
                }
                else
                {
                    foreach (NativeStrategyParam param in strategy.@params)
                    {
                        var key = string.Format("{0}.{1}", strategy.strategy_name, param.strName);
                        if (lsStartParams.Contains(key))
                        {
                            paramlist.Add(param);
                        }
                    }
                }

                arglist.Add(new NativeStrategyArgParam()
                {
                    nMaxBarBack = strategy.nMaxBarBack,
                    @params = paramlist.ToArray(),
                    strategy_path = strategy.strategy_path,
                    strategy_name = strategy.strategy_name
                });
            }
            return arglist;
        }

		/// <summary>
		/// 获取当前投资单元指定的参数
		/// </summary>
		/// <param name="unitKey"></param>
		/// <param name="lsStartParams"></param>
		/// <returns></returns>
		public List<NativeStrategyArgParam> GetUnitParams(string unitKey, List<string> lsStartParams)
		{
			List<NativeStrategyArgParam> arglist = new List<NativeStrategyArgParam>();
			// The trailing dot keeps unit "U1" from matching a strategy named "U10.X".
			var prefix = unitKey + ".";
			int nLen = prefix.Length;
			foreach (NativeStrategyArgParam strategy in m_StrategyArgParams)
			{
				if (strategy.strategy_name.StartsWith(prefix))
				{
					List<NativeStrategyParam> paramlist = new List<NativeStrategyParam>();
					if (lsStartParams == null)
					{
						paramlist.AddRange(strategy.@params);
					}
					else
					{
						foreach (NativeStrategyParam param in strategy.@params)
						{
							var key = string.Format("{0}.{1}", strategy.strategy_name, param.strName);

							if (lsStartParams.Contains(key))
							{
								paramlist.Add(param);
							}
						}
					}
					// The returned name has the unit prefix removed: with unitKey "U1", "U1.MA"
					// comes back as "MA". Filtering still uses the full "U1.MA.param" key.
					arglist.Add(new NativeStrategyArgParam()
					{
						nMaxBarBack = strategy.nMaxBarBack,
						@params = paramlist.ToArray(),
						strategy_path = strategy.strategy_path,
						strategy_name = strategy.strategy_name.Substring(nLen)
					});
				}
			}
			return arglist;
		}
		#endregion -- 投资组合报告 --
	}

    /// <summary>
    /// 滑点优化结果数据
    /// </summary>
    public class CSlidingArgOptimizeData : COutlineRptData
    {
        public CSlidingArgOptimizeData()  {}

        /// <summary>
        /// Copies identity and time range from the summary report. The begin and end times pass
        /// through the same NormalCommon helper, strTime keeps the formatted begin, and TimeDesc
        /// joins both as "begin - end".
        /// </summary>
        public CSlidingArgOptimizeData(NativeSummaryReport rhs) : base(rhs.outlineData)
        {
            Key = rhs.key;
            Index = rhs.index;
            BeginTime = rhs.begin_time;
            EndTime = rhs.end_time;
            strTime = CyvaNix.Common.NormalCommon.UnixMillTimeToSecFormatString(BeginTime, true);
            TimeDesc = string.Format("{0} - {1}", strTime, CyvaNix.Common.NormalCommon.UnixMillTimeToSecFormatString(EndTime, true));
        }

        /// <summary>
        /// Portfolio reports supply only outline data, so Key, Index, the times and TimeDesc keep
        /// their defaults.
        /// </summary>
        public CSlidingArgOptimizeData(NativePosOptimizeReport rhs) : base(rhs.stOutlineReportData)
        {
        }

        /// <summary>
        /// 唯一键值
        /// </summary>
        public long Key { get; set; }

        /// <summary>
        /// 索引(用于区分优化值、基线数据、均匀版/极端版等)
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public long BeginTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public long EndTime { get; set; }

        /// <summary>
        /// 时间区间
        /// </summary>
        public string TimeDesc { get; set; }
    }
}
