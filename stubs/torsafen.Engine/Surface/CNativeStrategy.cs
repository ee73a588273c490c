// Stand-in for the native engine behind CNativeStrategy (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class CNativeStrategy
    {
        // 025_ZenleTecModulesEntities/src/Tactic/TacticImport.cs:94, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:54
        public string GetCode()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:62, 002_ZenleTecModulesTacticViews/src/ZenleTec/Modules/Tactic/Services/TacticManagerService.cs:2738
        public string GetContent()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:66, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:114
        public long GetCreateDateTime()
        {
            throw new NotSupportedException();
        }

        // 030_ZenleTecModulesRpt/src/Services/StrategyCreatorService.cs:174, 023_BriviVik/src/BriviVik/Modules/Common/ClientHelper.cs:1165
        public string[] GetDependPlotFormulas()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:55, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:106
        public torsafen.CNativeStrategyExtend GetExtendInfo()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:89, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:131
        public string GetGroupName()
        {
            throw new NotSupportedException();
        }

        // 002_ZenleTecModulesTacticViews/src/ZenleTec/Modules/Tactic/Services/FuncInsightService.cs:138
        public torsafen.CNativeStrategyKey GetKey()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:67, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:115
        public long GetModifyDateTime()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/TacticImport.cs:95, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:68
        public string GetName()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Rpt/COptimizeSetting.cs:144
        public string[] GetOptimizeTargets()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CTacticSetting.cs:256, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:87
        public torsafen.NativePlotSetting[] GetPlotInfo()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:69
        public string GetRemark()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CTacticSetting.cs:261, 002_ZenleTecModulesTacticViews/src/TacticSettingViewModel.cs:167
        public torsafen.NativeSignalSetting[] GetSignalSettingInfo()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CTacticSetting.cs:234, 002_ZenleTecModulesTacticViews/src/TacticSettingViewModel.cs:155
        public torsafen.NativeStrategyParam[] GetStrategyParam()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CTacticSetting.cs:240, 029_ZenleTec/src/ZenleTec/Modules/Rpt/Views/SetParamRangeViewModel.cs:159
        public torsafen.NativeStrategyParamOptimize[] GetStrategyParamOptimize()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:73, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:119
        public torsafen.NativeStrategyType GetStrategyType()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:75
        public torsafen.NativeTBLReturnType GetTBLReturnType()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CTacticSetting.cs:268, 002_ZenleTecModulesTacticViews/src/TacticSettingViewModel.cs:174
        public torsafen.NativeTradeLineSetting GetTradeLineSettingInfo()
        {
            throw new NotSupportedException();
        }

        // 030_ZenleTecModulesRpt/src/Services/StockSelectService.cs:752
        public bool HasCheckPickStockFunc()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:77, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:122
        public bool HasPickStockFunc()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:76, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:121
        public bool HasTradeFunc()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:78, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:123
        public bool IsCompiled()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:63, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:127
        public bool IsEncrypted()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/TacticImport.cs:96, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:81
        public bool IsInvisible()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:80, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:124
        public bool IsNoContent()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:71, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:117
        public bool IsOrderLineFormula()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:84, 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:128
        public bool IsShowAbsScale()
        {
            throw new NotSupportedException();
        }

        // 025_ZenleTecModulesEntities/src/Tactic/CFuncModel.cs:83
        public bool IsShowInMain()
        {
            throw new NotSupportedException();
        }

        // 002_ZenleTecModulesTacticViews/src/ZenleTec/Modules/Tactic/Services/TacticManagerService.cs:2743, 002_ZenleTecModulesTacticViews/src/ZenleTec/Modules/Tactic/Services/TacticManagerService.cs:2762
        public void SetContent(string arg0)
        {
            throw new NotSupportedException();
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
            throw new NotSupportedException();
        }
    }
}
