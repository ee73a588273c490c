/*
 * Wraps one stock unit model for an execution run. It keeps the caller's model, a copy made at
 * construction, cancel, finish and error flags, and a result manager of its own.
 */
using ZenleTec.Modules.Entities.StockUnit;

namespace BriviVik.Common.StockUnit
{
    public class StockUnitTaskEventArgs
    {
        public StockUnitTaskEventArgs(StockUnitModel stockUnitModel)
        {
            this.DataObject = stockUnitModel;
            // The copy is made once here, so later changes to DataObject do not reach SyncInfo.
            this.SyncInfo = new StockUnitModel(stockUnitModel, false);
        }
        public StockUnitModel DataObject
        {
            get;
            private set;
        }
        public StockUnitModel SyncInfo
        {
            get;
            private set;
        }

        public bool Cancel
        {
            get;
            set;
        }
        public bool Finished
        {
            get;
            set;
        }

        public ScreenExecResultManager ExecResultManager
        {
            get;
            // Each instance starts with its own result manager, so results are never shared
            // between tasks.
            set;
        } = new ScreenExecResultManager();

        public bool IsError { get; set; }
    }
}
