// Stand-in for the native engine behind CNativeStrategy (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace torsafen
{
    partial class CNativeStrategy
    {
        /// <summary>The entry of the stand-in store this strategy points at (by its id).</summary>
        private StrategyStore.Entry Entry
        {
            get { return StrategyStore.Find(GetID()); }
        }

        // 025_ZenleTecModulesEntities/src/Tactic/TacticImport.cs:94, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:54
        public string GetCode()
        {
            return Entry.Key.strName;
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:62, 002_ZenleTecModulesTacticViews/src/ZenleTec/Modules/Tactic/Services/TacticManagerService.cs:2738
        public string GetContent()
        {
            return Entry.Content;
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:66, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:114
        public long GetCreateDateTime()
        {
            return Entry.Created;
        }

        // 030_ZenleTecModulesRpt/src/Services/StrategyCreatorService.cs:174, 023_BriviVik/src/BriviVik/Modules/Common/ClientHelper.cs:1165
        public string[] GetDependPlotFormulas()
        {
            return new string[0];
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:55, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:106
        public torsafen.CNativeStrategyExtend GetExtendInfo()
        {
            return new CNativeStrategyExtend { verify = true, author = Entry.Key.author, strategyName = Entry.Key.strName };
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:89, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:131
        public string GetGroupName()
        {
            return Entry.Group;
        }

        // 002_ZenleTecModulesTacticViews/src/ZenleTec/Modules/Tactic/Services/FuncInsightService.cs:138
        public torsafen.CNativeStrategyKey GetKey()
        {
            var key = Entry.Key;
            return new CNativeStrategyKey { author = key.author, strName = key.strName, type = key.type };
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:67, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:115
        public long GetModifyDateTime()
        {
            return Entry.Modified;
        }

        // 025_ZenleTecModulesEntities/src/Tactic/TacticImport.cs:95, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:68
        public string GetName()
        {
            return Entry.Name;
        }

        // 025_ZenleTecModulesEntities/src/Rpt/COptimizeSetting.cs:144
        public string[] GetOptimizeTargets()
        {
            return new string[0];
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CTacticSetting.cs:256, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:87
        // The plots the text outputs, one per PlotNumeric/PlotBool/PlotString("Name", ...) call, e.g. 均线's MA1..MA4.
        public torsafen.NativePlotSetting[] GetPlotInfo()
        {
            return System.Text.RegularExpressions.Regex.Matches(Entry.Content ?? string.Empty, @"\bPlot(Numeric|Bool|String)\s*\(\s*""([^""]+)""")
                .Cast<System.Text.RegularExpressions.Match>().GroupBy(m => m.Groups[2].Value).Select(g => new NativePlotSetting
                {
                    strName = g.Key, isShow = true, nLineWidth = 1,
                    ePlotType = (NativePlotType)Enum.Parse(typeof(NativePlotType), "EPlotType_" + g.First().Groups[1].Value),
                }).ToArray();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:69
        public string GetRemark()
        {
            return Entry.Remark;
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CTacticSetting.cs:261, 002_ZenleTecModulesTacticViews/src/TacticSettingViewModel.cs:167
        public torsafen.NativeSignalSetting[] GetSignalSettingInfo()
        {
            return new NativeSignalSetting[0];
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CTacticSetting.cs:234, 002_ZenleTecModulesTacticViews/src/TacticSettingViewModel.cs:155
        public torsafen.NativeStrategyParam[] GetStrategyParam()
        {
            return StrategyStore.Params(Entry.Content);
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CTacticSetting.cs:240, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/SetParamRangeViewModel.cs:159
        public torsafen.NativeStrategyParamOptimize[] GetStrategyParamOptimize()
        {
            return new NativeStrategyParamOptimize[0];
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:73, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:119
        public torsafen.NativeStrategyType GetStrategyType()
        {
            return Entry.Key.type;
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:75
        public torsafen.NativeTBLReturnType GetTBLReturnType()
        {
            return Entry.ReturnType;
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CTacticSetting.cs:268, 002_ZenleTecModulesTacticViews/src/TacticSettingViewModel.cs:174
        public torsafen.NativeTradeLineSetting GetTradeLineSettingInfo()
        {
            return Entry.TradeLine;
        }

        // 030_ZenleTecModulesRpt/src/Services/StockSelectService.cs:752
        public bool HasCheckPickStockFunc()
        {
            return false;
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:77, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:122
        // A pick formula calls a system function of the group 选股函数.
        public bool HasPickStockFunc()
        {
            return SystemFunctions.Declares.Any(d => d.strGroupName == "选股函数" && Regex.IsMatch(Entry.Content ?? string.Empty, @"\b" + d.strName + @"\s*\(", RegexOptions.IgnoreCase));
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:76, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:121
        public bool HasTradeFunc()
        {
            return Regex.IsMatch(Entry.Content, @"\b(Buy|Sell|SellShort|BuyToCover)\s*\(", RegexOptions.IgnoreCase);
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:78, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:123
        public bool IsCompiled()
        {
            return Entry.Compiled;
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:63, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:127
        public bool IsEncrypted()
        {
            return false;
        }

        // 025_ZenleTecModulesEntities/src/Tactic/TacticImport.cs:96, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:81
        public bool IsInvisible()
        {
            return false;
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:80, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:124
        public bool IsNoContent()
        {
            return Entry.NoContent;
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:71, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:117
        public bool IsOrderLineFormula()
        {
            return false;
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:84, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:128
        public bool IsShowAbsScale()
        {
            return false;
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:83
        public bool IsShowInMain()
        {
            return Entry.ShowInMain;
        }

        // 002_ZenleTecModulesTacticViews/src/ZenleTec/Modules/Tactic/Services/TacticManagerService.cs:2743, 002_ZenleTecModulesTacticViews/src/ZenleTec/Modules/Tactic/Services/TacticManagerService.cs:2762
        public void SetContent(string arg0)
        {
            Entry.Content = arg0 ?? string.Empty;
            Entry.Compiled = false;
        }

        // 002_ZenleTecModulesTacticViews/src/TacticSettingViewModel.cs:203, 023_BriviVik/src/BriviVik/Modules/KChart/Views/TacticParamItemsViewModel.cs:588
        public void UpdateParam(torsafen.NativeStrategyParam[] arg0)
        {
            throw new NotSupportedException();
        }

        // 002_ZenleTecModulesTacticViews/src/TacticSettingViewModel.cs:215, 027_BriviVikModulesKChart/src/Views/StrategySettingViewModel.cs:633
        public void UpdatePlotInfo(torsafen.NativePlotSetting[] arg0)
        {
            throw new NotSupportedException();
        }

        // 002_ZenleTecModulesTacticViews/src/TacticSettingViewModel.cs:227, 027_BriviVikModulesKChart/src/Views/StrategySettingViewModel.cs:642
        public void UpdateSignalSettingInfo(torsafen.NativeSignalSetting[] arg0)
        {
            throw new NotSupportedException();
        }

        // 002_ZenleTecModulesTacticViews/src/TacticSettingViewModel.cs:235, 027_BriviVikModulesKChart/src/Views/StrategySettingViewModel.cs:624
        public void UpdateTradeLineSettingInfo(torsafen.NativeTradeLineSetting arg0)
        {
            Entry.TradeLine = arg0;
        }
    }
}
