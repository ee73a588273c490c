/*
 * Holds the state of a batch optimization run and two task counters, and derives from them a
 * status label, a counts summary and three button-enable flags. The derived properties have no
 * storage of their own, so the setters of the state and of each counter raise change notifications
 * for them. This keeps bound views in step.
 */
using DevExpress.Mvvm;


namespace ZenleTec.Modules.Entities.Rpt
{
    public class BatchOptimizeModel : BindableBase
    {
        /// <summary>
        /// Both counters start at zero, so the summary text shows zero counts before any update
        /// arrives.
        /// </summary>
        public BatchOptimizeModel()
        {
            RunningNum = 0;
            FinishedNum = 0;
        }
        public string BatchOptimizeStateDesc
        {
            get
            {
                // Pause, Stop and any state not listed share the default branch, so only Start
                // yields the running label.
                switch (BatchOptimizeState)
                {
                    case EBatchOptimizeState.Start:
                        return "运行中";
                    case EBatchOptimizeState.Pause:
                    case EBatchOptimizeState.Stop:
                    default:
                        return "已停止";
                }
            }
        }
        public string BatchOptimizeTaskDesc 
        {
            get { return $"未完成任务:{RunningNum}    已完成任务:{FinishedNum}"; }
        }
        public bool EnableStart
        {
            get { return BatchOptimizeState != EBatchOptimizeState.Start; }
        }
        public bool EnablePause
        {
            get { return BatchOptimizeState == EBatchOptimizeState.Start; }
        }
        /// <summary>
        /// True in both Start and Stop. False only while paused.
        /// </summary>
        public bool EnableStop
        {
            get { return BatchOptimizeState != EBatchOptimizeState.Pause; }
        }

        public EBatchOptimizeState BatchOptimizeState
        {
            get { return GetProperty(()=>BatchOptimizeState); }
            set 
            {
                SetProperty(()=>BatchOptimizeState, value);

                // Without these notifications, views bound to the derived properties would keep
                // their old values after a state change.
                RaisePropertyChanged(()=>BatchOptimizeStateDesc);
                RaisePropertyChanged(()=>EnableStart);
                RaisePropertyChanged(()=>EnablePause);
                RaisePropertyChanged(()=>EnableStop);
                
            }
        }
        public int RunningNum 
        { 
            get { return GetProperty(()=>RunningNum); }
            // The summary is notified by its string name because it formats both counters.
            set { SetProperty(()=>RunningNum,value); RaisePropertyChanged("BatchOptimizeTaskDesc"); }
        }
        public int FinishedNum
        { 
            get { return GetProperty(()=>FinishedNum); }
            set { SetProperty(()=>FinishedNum,value); RaisePropertyChanged("BatchOptimizeTaskDesc"); }
        }
    }
}
