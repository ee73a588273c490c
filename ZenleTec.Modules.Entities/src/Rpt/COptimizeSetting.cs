/*
 * Holds one strategy's parameter-optimization setup (target, thread and result counts, parameter
 * layers, auto-selection filters and sliding settings) and converts it to and from
 * torsafen.NativeArgOptProfile. The target is kept as the serialized Target string and as an int
 * code in nTarget. Codes below the NativeOptimizeFlag member count name a standard flag, and
 * higher codes index userOptimizeTargetLists, which GetUserOptimizeTargets rebuilds from the
 * tactics in the first layer. Because that list gives high codes their meaning, the copying
 * constructors, the native-profile constructor and CopyFrom rebuild it before assigning nTarget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services;
using ZenleTec.Services.Tactic;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class COptimizeSetting : UnitNameBaseModel
    {
        /// <summary>
        /// Filled once by GetDefaultOptFlagIntList and shared by every instance; null means it is
        /// not yet built.
        /// </summary>
        static IList<KeyValuePair<int,string>> OptimizeFlagList=null;
        /// <summary>
        /// Base result column names; their 33 entries follow the order of the first 33 values
        /// returned by ConverToOptimizeKeyDatas.
        /// </summary>
        public static List<string> OptimizekeyWords = new List<string> { "初始资金", "净值", "净利润", "年化收益率%", "最大开仓杠杆", "最大开仓市值",
                                    "最大回撤值", "最大回撤率%", "夏普比率", "年化收益风险比", "调整收益风险比", "交易次数", "胜率%",
                                    "平均利润", "平均利润率%", "总盈利", "总亏损", "盈亏比", "盈利因子", "盈利率因子", "盈亏率比", "胜算率%",
                                    "日均收益率%%", "日最大亏损率%%", "日最大盈利率%%", "周均收益率%%", "周最大亏损率%%", "周最大盈利率%%", "月均收益率%%", "月最大亏损率%%",
                                    "月最大盈利率%%", "交易成本", "交易日数" };
        /// <summary>
        /// Creates every nested object so that CopyFrom, which copies into existing instances, and
        /// the userOptimizeTargetLists property, which reads through UserOptTargetsEx, have
        /// something to work on.
        /// </summary>
        public COptimizeSetting()
        {
            Code = string.Empty;
            ThreadNum = 5;
            ShowNum = 5000;
            OptimizeLayers = new List<OptimizeLayer>();
            AutoOptimizeSettings = new CAutoOptimizeSettings();
            UserOptTargetsEx = new CUserOptTargetsEx();
            SlidingArgsSetting = new CSlidingArgsSetting();
        }

        /// <summary>
        /// Deep-copies the layers and nested settings. UserOptTargetsEx is created fresh, not
        /// copied, and its list is then rebuilt from the copied layers.
        /// </summary>
        public COptimizeSetting(COptimizeSetting src)
            : base(src)
        {
            Code = src.Code;
            UserOptTargetsEx = new CUserOptTargetsEx();
            ThreadNum = src.ThreadNum;
            ShowNum = src.ShowNum;
            OptimizeLayers = new List<OptimizeLayer>();
            foreach (OptimizeLayer src_layer in src.OptimizeLayers)
            {
                OptimizeLayers.Add(new OptimizeLayer(src_layer));
            }

            AutoOptimizeSettings = new CAutoOptimizeSettings(src.AutoOptimizeSettings);
            SlidingArgsSetting = new CSlidingArgsSetting(src.SlidingArgsSetting);
            EnableWeight = src.EnableWeight;
            // This must run before nTarget is assigned, because the setter resolves user-target
            // codes against the list built here.
            GetUserOptimizeTargets(OptimizeLayers.FirstOrDefault());
            nTarget = src.nTarget;
        }
        /// <summary>
        /// Builds the setting from a native profile; each entry of arg_infos becomes one layer.
        /// </summary>
        public COptimizeSetting(torsafen.NativeArgOptProfile optProfile) : base(optProfile.group_key)
        {
            Code = optProfile.strategy_name;
            UserOptTargetsEx = new CUserOptTargetsEx();
            ThreadNum = optProfile.thread_num;
            ShowNum = optProfile.best_show_num;
            OptimizeLayers = new List<OptimizeLayer>();
            int layercount = 0;
            foreach (torsafen.NativeStrategyArgSetting[] args in optProfile.arg_infos)
            {
                ++layercount;
                // Layers are numbered from 1 in the order of arg_infos, so the third array becomes
                // "第3层".
                string layerName = string.Format("第{0}层", layercount);
                OptimizeLayers.Add(new OptimizeLayer(layerName, args));
            }

            AutoOptimizeSettings = new CAutoOptimizeSettings();
            AutoOptimizeSettings.AutoSelectTemplateName = optProfile.filter_name;
            // Auto-selection is switched on only when the profile carries templates; with an empty
            // array it keeps the default from CAutoOptimizeSettings.
            if (optProfile.filter_templates.Length != 0)
            {
                AutoOptimizeSettings.bAutoSelectParamters = true;
            }
            List<string> templates = new List<string>();
            foreach (string template in optProfile.filter_templates)
            {
                templates.Add(template);
            }
            AutoOptimizeSettings.ResetTemplateTexts(templates);
            SlidingArgsSetting = new CSlidingArgsSetting(optProfile.sliding_Setting);
            GetUserOptimizeTargets(OptimizeLayers.FirstOrDefault());
            // The profile carries the target as text, either a flag description or a user target
            // name. GetTargetNum turns it back into a code using the list built just above.
            nTarget = GetTargetNum(optProfile.str_opt_flag, userOptimizeTargetLists);
        }
        /// <summary>
        /// Copies into the existing nested objects instead of replacing them, so references held
        /// elsewhere to AutoOptimizeSettings or SlidingArgsSetting stay valid.
        /// </summary>
        public void CopyFrom(COptimizeSetting src)
        {
            CopyNameFrom(src);

            Code = src.Code;
            ThreadNum = src.ThreadNum;
            ShowNum = src.ShowNum;
            OptimizeLayers.Clear();
            foreach (OptimizeLayer src_layer in src.OptimizeLayers)
            {
                OptimizeLayers.Add(new OptimizeLayer(src_layer));
            }
            AutoOptimizeSettings.CopyFrom(src.AutoOptimizeSettings);
            SlidingArgsSetting.CopyFrom(src.SlidingArgsSetting);
            EnableWeight = src.EnableWeight;
            // Rebuilds the user target list from this object's own first layer before nTarget is
            // assigned, for the same reason as in the copy constructor.
            GetUserOptimizeTargets(OptimizeLayers.FirstOrDefault());
            nTarget = src.nTarget;
        }

        /// <summary>
        /// Callers pass only the first layer, so user targets come from the strategies in that
        /// layer. A null layer leaves the list empty.
        /// </summary>
        public void GetUserOptimizeTargets(OptimizeLayer layer)
        {
            userOptimizeTargetLists.Clear();
            List<KeyValuePair<string, string>> userOptlist = new List<KeyValuePair<string, string>>();
            if (layer!=null)
            {
                // Each strategy is identified by its name and author pair, which
                // GetUserOptimizeList uses to look up the tactic.
                userOptlist.AddRange(layer.StrategyArgSettings.Select(c=> { return new KeyValuePair<string,string>(c.StrategyName,c.StrategyAuthor); }));
            }

            userOptimizeTargetLists = GetUserOptimizeList(userOptlist);
        }

        /// <summary>
        /// Looks up each name and author pair as a user-formula tactic and gathers its optimize
        /// targets in order. Pairs with no matching tactic add nothing.
        /// </summary>
        public static List<string> GetUserOptimizeList(List<KeyValuePair<string, string>> Strategylist)
        {
            List<string> userList = new List<string>();
            var tacticService = TacticService.Instance;
            // One key object is reused for every lookup, with only its name and author changed on
            // each pass.
            torsafen.CNativeStrategyKey key = new torsafen.CNativeStrategyKey { type = torsafen.NativeStrategyType.EStrategyType_UserFormula };
            foreach (var item in Strategylist)
            {
                key.strName = item.Key;
                key.author = item.Value;
                var tactic = tacticService.GetTactic(key);
                if (tactic != null)
                {
                    var tacticusrlist = tactic.GetOptimizeTargets();
                    for (int j = 0; j < tacticusrlist.Length; j++)
                    {
                        userList.Add(tacticusrlist[j]);
                    }
                }
            }
            // Keeps each name only where it first appears, so ["a","b","a"] becomes ["a","b"], and
            // user-target codes stay stable as index positions.
            userList = userList.Where((x, n) => userList.FindIndex(z => z == x) == n).ToList();

            return userList;
        }

        [XmlIgnore]
        public CUserOptTargetsEx UserOptTargetsEx { get; set; }
        /// <summary>
        /// Reads and writes straight through UserOptTargetsEx, so that object must be non-null.
        /// </summary>
        [XmlIgnore]
        public List<string> userOptimizeTargetLists
        {
            get { return UserOptTargetsEx.userOptTargetList; }
            set { UserOptTargetsEx.userOptTargetList = value; }
        }
        /// <summary>
        /// Lists every NativeOptimizeFlag as a code and description pair, built on the first call
        /// and cached.
        /// </summary>
        public static IList<KeyValuePair<int,string>> GetDefaultOptFlagIntList()
        {
            if (OptimizeFlagList == null)
            {
                OptimizeFlagList = new List<KeyValuePair<int, string>>();
                foreach (var item in NativeEnumCommon.NativeEnumToList(typeof(torsafen.NativeOptimizeFlag),EDesciptionType.Desciption))
                {
                    OptimizeFlagList.Add(new KeyValuePair<int,string>((int)(torsafen.NativeOptimizeFlag)(item.Key),item.Value));
                }
            }
            // Returns a copy so callers can change the list without altering the cached one.
            return new List<KeyValuePair<int, string>>(OptimizeFlagList);
        }
      
        [XmlAttribute]
        public string Code { get; set; }
        /// <summary>
        /// The serialized form of the target: either a NativeOptimizeFlag name or a user target
        /// name.
        /// </summary>
        [XmlAttribute]
        public string Target { get; set; }
        [XmlIgnore]
        private int ntarget = -1;
        /// <summary>
        /// Once resolved, the cached code wins. Assigning Target directly does not clear it, so
        /// after the first read only the nTarget setter changes the result.
        /// </summary>
        [XmlIgnore]
        public int nTarget
        {
            get
            {
                if (ntarget >= 0)
                {
                    return ntarget;
                }
                // An empty or missing Target resolves to eGainLossRate.
                if (string.IsNullOrEmpty(Target))
                {
                    ntarget = (int)torsafen.NativeOptimizeFlag.eGainLossRate;
                    return ntarget;
                }
                torsafen.NativeOptimizeFlag targetTemp;
                // A Target that parses as a flag name yields that flag's numeric value.
                if (Enum.TryParse(Target, out targetTemp))
                {
                    ntarget = (int)targetTemp;
                    return ntarget;
                }

                // If a tactic's target name is held, its code follows the standard flags. For
                // example, with N flag members and the list ["X","Y"], Target "Y" resolves to N+1.
                var index = userOptimizeTargetLists.IndexOf(Target);
                if (index>=0)
                {
                    ntarget = GetMaxTargetCount()+index;
                    return ntarget;
                }
                // A name that is found nowhere also falls back to eGainLossRate.
                ntarget = (int)torsafen.NativeOptimizeFlag.eGainLossRate;
                return ntarget;
            }
            set
            {
                // GetTargetStr may rewrite value through ref when it is out of range, so the
                // cached code always matches the stored Target.
                Target = GetTargetStr(ref value, userOptimizeTargetLists);
                ntarget = value;
                RaisePropertyChanged("nTarget");

            }
        }
        /// <summary>
        /// Cached count of NativeOptimizeFlag members; zero or less means it is not yet computed.
        /// </summary>
        [XmlIgnore]
        static int MaxTargetCount = -1;
        public static int GetMaxTargetCount()
        {
            if (MaxTargetCount <= 0)
            {
                MaxTargetCount = Enum.GetValues(typeof(torsafen.NativeOptimizeFlag)).GetLength(0);
            }
            return MaxTargetCount;
        }
        /// <summary>
        /// Turns a code into the text stored in Target, and through ref resets codes it cannot map
        /// to eGainLossRate.
        /// </summary>
        public static string GetTargetStr(ref int target, List<string> users)
        {
            Array list = Enum.GetValues(typeof(torsafen.NativeOptimizeFlag));
            if (target < 0)
            {
               target= (int)torsafen.NativeOptimizeFlag.eGainLossRate;
               return torsafen.NativeOptimizeFlag.eGainLossRate.ToString();
            }

            int standardcount = list.GetLength(0);
            // Standard codes pick the flag at that position in Enum.GetValues and return its
            // member name.
            if (target < standardcount)
            {
                return ((torsafen.NativeOptimizeFlag)list.GetValue(target)).ToString();
            }
            // For example, with 20 flag members and two user targets, code 21 returns users[1],
            // and code 22 falls to the reset below.
            if (target < standardcount + users.Count)
            {
                return users[target - standardcount];
            }
            target=(int)torsafen.NativeOptimizeFlag.eGainLossRate;
            return torsafen.NativeOptimizeFlag.eGainLossRate.ToString();
        }
        /// <summary>
        /// Like GetTargetStr, but returns the flag's description text instead of its name, and
        /// never changes the code passed in. This is the form sent to the native profile.
        /// </summary>
        public static string GetTargetDesc(int target, List<string> users)
        {
            Array list = Enum.GetValues(typeof(torsafen.NativeOptimizeFlag));
            int standardcount = list.GetLength(0);
            if (target < standardcount)
            {

                return torsafen.CNativeEnumConvert.ConvertToDescription((torsafen.NativeOptimizeFlag)list.GetValue(target));
            }
            else
            {
                if (target < standardcount + users.Count)
                {
                    return users[target - standardcount];
                }
            }
            return torsafen.CNativeEnumConvert.ConvertToDescription(torsafen.NativeOptimizeFlag.eGainLossRate);
        }
        /// <summary>
        /// Inverse of GetTargetDesc: user target names are checked first, and any other text is
        /// converted as a flag description.
        /// </summary>
        public static int GetTargetNum(string targetDesc,List<string> users)
        {
            var index = users.IndexOf(targetDesc);
            if (index>=0)
            {
                return Enum.GetValues(typeof(torsafen.NativeOptimizeFlag)).GetLength(0) + index;
            }
            return (int)torsafen.CNativeEnumConvert.ConvertToOptimizeFlag(targetDesc);
        }
        [XmlAttribute]
        public int ThreadNum { get; set; }
        [XmlAttribute]
        public int ShowNum { get; set; }
        [XmlAttribute]
        public bool EnableWeight { get; set; }
        [XmlElement("AutoOptimizeSettings")]
        public CAutoOptimizeSettings AutoOptimizeSettings { get; set; }
        [XmlElement]
        public CSlidingArgsSetting SlidingArgsSetting { get; set; }

        [XmlArray("OptimizeLayer")]
        [XmlArrayItem("Layer")]
        public List<OptimizeLayer> OptimizeLayers { get; set; }

        /// <summary>
        /// Copies the base column names and then lets each latest setting append its own, leaving
        /// the static list unchanged.
        /// </summary>
        public static List<string> GetOptimizekeyWords(ReportLatestSetting[] latestSettings)
        {
            List<string> lsWords = new List<string>(OptimizekeyWords);
            latestSettings.ForEach(x =>
            {
                x.AddColNames(lsWords);
            });
            return lsWords;
        }

        /// <summary>
        /// Same as the overload above, but for native latest settings, whose value and unit are
        /// passed to ReportLatestSetting.AddColNames.
        /// </summary>
        public static List<string> GetOptimizekeyWords(torsafen.NativeLatestSetting[] latestSettings)
        {
            List<string> lsWords = new List<string>(OptimizekeyWords);
            latestSettings.ForEach(x =>
            {
                ReportLatestSetting.AddColNames(lsWords, x.value, x.unit);
            });
            return lsWords;
        }

        /// <summary>
        /// Flattens a report's results into one list. The first 33 values follow OptimizekeyWords,
        /// and nine more period values follow them.
        /// </summary>
        public static List<double> ConverToOptimizeKeyDatas(COutlineRptData argOptimalData)
        {
            return new List<double>() {argOptimalData.dInitCapital,
                                argOptimalData.dNetValue,
                                argOptimalData.dNetProfit,
                                argOptimalData.dAnnualYieldRate,
                                argOptimalData.dMaxAvgPositionLever,
                                argOptimalData.dMaxAvgPositionValue,
                                argOptimalData.dMaxRetracement,
                                argOptimalData.dNetValueMaxRetracementRate,
                                argOptimalData.dSharpRatio,
                                argOptimalData.dRevenueRiskRatio,
                                argOptimalData.dAdjustProfitRiskRate,
                                (double)argOptimalData.nTradeCount,
                                argOptimalData.dWinRate,
                                argOptimalData.dAvgNetProfit,
                                argOptimalData.dAvgNetProfitRateByOpenValue,
                                argOptimalData.dTotalGain,
                                argOptimalData.dTotalLoss,
                                argOptimalData.dGainLossRate,
                                argOptimalData.dProfitFactor,
                                argOptimalData.dGainRateFactorByOpenValue,
                                argOptimalData.dGainLossRateRatioByOpenValue,
                                argOptimalData.dOddsRateByOpenValue,
                                argOptimalData.dDayAvgYieldRate,
                                argOptimalData.dDayMaxLossRate,
                                argOptimalData.dDayMaxGainRate,
                                argOptimalData.dWeekAvgYieldRate,
                                argOptimalData.dWeekMaxLossRate,
                                argOptimalData.dWeekMaxGainRate,
                                argOptimalData.dMonthAvgYieldRate,
                                argOptimalData.dMonthMaxLossRate,
                                argOptimalData.dMonthMaxGainRate,
                                argOptimalData.dTradeCost,
                                (double)argOptimalData.nTradeDays,
                    #region v2
                                argOptimalData.dN1AvgYieldRate,
                                argOptimalData.dN1MaxLossRate,
                                argOptimalData.dN1MaxGainRate,
                                argOptimalData.dN2AvgYieldRate,
                                argOptimalData.dN2MaxLossRate,
                                argOptimalData.dN2MaxGainRate,
                                argOptimalData.dN3AvgYieldRate,
                                argOptimalData.dN3MaxLossRate,
                                argOptimalData.dN3MaxGainRate,
                    #endregion
            };
        }
        /// <summary>
        /// Builds the native profile sent to the optimizer from this setting, the workspace name
        /// and the report settings.
        /// </summary>
        public torsafen.NativeArgOptProfile ConvertToNativeArgOptimize(string workSpaceName, ReportCalcSetting setting, CTacticTradeSetting tacticTradeSetting=null)
        {
            torsafen.NativeArgOptProfile optProfile = new torsafen.NativeArgOptProfile();
            optProfile.strategy_name = this.Code;
            optProfile.group_key = ConvertToNativeName(workSpaceName);
            // The target is sent as description text or a user target name, which GetTargetNum
            // reads back in the native-profile constructor.
            optProfile.str_opt_flag = GetTargetDesc(nTarget, userOptimizeTargetLists);
            optProfile.thread_num = this.ThreadNum;
            optProfile.best_show_num = this.ShowNum;
            List<torsafen.NativeStrategyArgSetting> StrategyArgSettings = new List<torsafen.NativeStrategyArgSetting>();
            List<torsafen.NativeStrategyArgSetting[]> optimedArgs = new List<torsafen.NativeStrategyArgSetting[]>();
            // Each layer becomes one native array. The shared list is cleared for every layer, and
            // ToArray takes a snapshot, so arrays from earlier layers are not affected.
            foreach (OptimizeLayer layportatem in this.OptimizeLayers)
            {
                StrategyArgSettings.Clear();
                foreach (var reportitem in layportatem.StrategyArgSettings)
                {

                    StrategyArgSettings.Add(reportitem.ConvertToNativeStrategyArgSetting());
                }
                optimedArgs.Add(StrategyArgSettings.ToArray());
            }
            optProfile.arg_infos = optimedArgs.ToArray();
            // original_settings is always sent as an empty array.
            optProfile.original_settings = new List<torsafen.NativeStrategyArgSetting>().ToArray();
            // Filter name and templates are sent only when auto-selection is enabled; otherwise
            // empty values are sent.
            if (AutoOptimizeSettings.bAutoSelectParamters)
            {
                optProfile.filter_name = AutoOptimizeSettings.AutoSelectTemplateName;
                optProfile.filter_templates = AutoOptimizeSettings.TemplateTexts.ToArray();
            }
            else
            {
                optProfile.filter_name = string.Empty;
                optProfile.filter_templates = new List<string>().ToArray();
            }
            optProfile.report_setting = setting.ToNativeReport();
            // When a tactic trade setting is given, its IniMargin replaces the maximum cash from
            // the report settings.
            if (tacticTradeSetting!=null)
            {
                optProfile.report_setting.dMaxCash = tacticTradeSetting.IniMargin;
            }

            // The filter columns are the base names, then the latest-setting column names, then
            // the user targets.
            optProfile.filter_list = GetOptimizekeyWords(setting.LatestSettings).Concat(userOptimizeTargetLists).ToList().ToArray();
            optProfile.sliding_Setting = SlidingArgsSetting.ConvertToNativeSlidingArgsSetting();
            return optProfile;
        }
    }
}
