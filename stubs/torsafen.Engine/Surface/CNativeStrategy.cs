// Stand-in for the native engine behind CNativeStrategy (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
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

        public string GetCode()
        {
            return Entry.Key.strName;
        }

        public string GetContent()
        {
            return Entry.Content;
        }

        public long GetCreateDateTime()
        {
            return Entry.Created;
        }

        public string[] GetDependPlotFormulas()
        {
            return new string[0];
        }

        public torsafen.CNativeStrategyExtend GetExtendInfo()
        {
            return new CNativeStrategyExtend { verify = true, author = Entry.Key.author, strategyName = Entry.Key.strName };
        }

        public string GetGroupName()
        {
            return Entry.Group;
        }

        public torsafen.CNativeStrategyKey GetKey()
        {
            var key = Entry.Key;
            return new CNativeStrategyKey { author = key.author, strName = key.strName, type = key.type };
        }

        public long GetModifyDateTime()
        {
            return Entry.Modified;
        }

        public string GetName()
        {
            return Entry.Name;
        }

        public string[] GetOptimizeTargets()
        {
            return new string[0];
        }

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

        public string GetRemark()
        {
            return Entry.Remark;
        }

        public torsafen.NativeSignalSetting[] GetSignalSettingInfo()
        {
            return new NativeSignalSetting[0];
        }

        public torsafen.NativeStrategyParam[] GetStrategyParam()
        {
            return StrategyStore.Params(Entry.Content);
        }

        public torsafen.NativeStrategyParamOptimize[] GetStrategyParamOptimize()
        {
            return new NativeStrategyParamOptimize[0];
        }

        public torsafen.NativeStrategyType GetStrategyType()
        {
            return Entry.Key.type;
        }

        public torsafen.NativeTBLReturnType GetTBLReturnType()
        {
            return Entry.ReturnType;
        }

        public torsafen.NativeTradeLineSetting GetTradeLineSettingInfo()
        {
            return Entry.TradeLine;
        }

        public bool HasCheckPickStockFunc()
        {
            return false;
        }

        // A pick formula calls a system function of the group 选股函数.
        public bool HasPickStockFunc()
        {
            return SystemFunctions.Declares.Any(d => d.strGroupName == "选股函数" && Regex.IsMatch(Entry.Content ?? string.Empty, @"\b" + d.strName + @"\s*\(", RegexOptions.IgnoreCase));
        }

        public bool HasTradeFunc()
        {
            return Regex.IsMatch(Entry.Content, @"\b(Buy|Sell|SellShort|BuyToCover)\s*\(", RegexOptions.IgnoreCase);
        }

        public bool IsCompiled()
        {
            return Entry.Compiled;
        }

        public bool IsEncrypted()
        {
            return false;
        }

        public bool IsInvisible()
        {
            return false;
        }

        public bool IsNoContent()
        {
            return Entry.NoContent;
        }

        public bool IsOrderLineFormula()
        {
            return false;
        }

        public bool IsShowAbsScale()
        {
            return false;
        }

        public bool IsShowInMain()
        {
            return Entry.ShowInMain;
        }

        public void SetContent(string content)
        {
            Entry.Content = content ?? string.Empty;
            Entry.Compiled = false;
        }

        public void UpdateParam(torsafen.NativeStrategyParam[] strategyParams)
        {
            throw new NotSupportedException();
        }

        public void UpdatePlotInfo(torsafen.NativePlotSetting[] plotSettings)
        {
            throw new NotSupportedException();
        }

        public void UpdateSignalSettingInfo(torsafen.NativeSignalSetting[] signalSettings)
        {
            throw new NotSupportedException();
        }

        public void UpdateTradeLineSettingInfo(torsafen.NativeTradeLineSetting tradeLineSetting)
        {
            Entry.TradeLine = tradeLineSetting;
        }
    }
}
