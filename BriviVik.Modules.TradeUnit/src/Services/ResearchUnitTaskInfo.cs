/*
 * Holds the latest event arguments of each kind for one research-unit task, with layer-progress
 * arguments kept in a dictionary under integer keys.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.StrategyResearch;

namespace BriviVik.Modules.TradeUnit.Services
{
    public class ResearchUnitTaskInfo
    {
        public ResearchUnitTaskEventArgs ExecTaskEventArgs { get; set; }
        public ResearchUnitProgressEventArgs ProgressTaskEventArgs { get; set; }
        public ResearchUnitDataLayerNotifyEventArgs DataLayerNotifyEventArgs { get; set; }
        public ResearchUnitLayerSettingNotifyEventArgs LayerSettingNotifyEventArgs { get; set; }
        public Dictionary<int, ResearchUnitLayerProgressNotifyEventArgs> LayerProgressNotifyEventArgs { get; set; }
        public ResearchUnitMsgNotifyEventArgs MsgNotifyEventArgs { get; set; }
    }
}
