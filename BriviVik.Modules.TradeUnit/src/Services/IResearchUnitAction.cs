/*
 * Declares the kinds of actions a strategy research unit can carry, and the contract each research
 * unit action follows. An action runs with a thread count, can be cancelled, finished and
 * disposed, and reports its cancel and finish state. It compares itself with a research unit model
 * and takes callbacks for progress, layer, data-layer, layer-setting and message notifications.
 */
using System;
using ZenleTec.Modules.Entities.StrategyResearch;
using torsafen;
using ZenleTec.Services.Model.NativeSpi;
using ZenleTec.Modules.Entities.Rpt;
using DevExpress.Utils;
using ZenleTec.Modules.Entities.TradeUnit;
using DevExpress.XtraEditors;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 策略研究单元操作类型
    /// </summary>
    enum eResearchActionType
    {
        /// <summary>
        /// Values start at zero and rise by one in declared order.
        /// </summary>
        LayerSettingNotify = 0,
        DataLayerNotify,
        LayerProgressNotify,
        ProgressNotify,
        ParallelExec,
        LoadTradeUnit,
        SyncData,
        DisposeNativeArgOptimize,
        MsgNotify,
    }

    public interface IResearchUnitAction
    {
        void Do(int threadnum);

        void Cancel();

        void Dispose();

        bool IsCancel { get; }

        bool IsFinished { get; }

        bool IsSame(ResearchUnitModel researchUnitModel);

        void DoFinish();

        void RegistorProgress(Action<ResearchUnitProgressEventArgs> actionProgress);

        void RegistorDataLayerNotify(Action<ResearchUnitDataLayerNotifyEventArgs> actionDataLayerNotify);

        void RegistorLayerProgressNotify(Action<ResearchUnitLayerProgressNotifyEventArgs> actionLayerProgressNotify);

        void RegistorLayerSettingNotify(Action<ResearchUnitLayerSettingNotifyEventArgs> actionLayerSettingNotify);

        void RegistorMsgNotify(Action< ResearchUnitMsgNotifyEventArgs> actionMsgNotify);

        bool CanCancel();
    }
}
