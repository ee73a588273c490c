using System.Collections.Generic;
using BriviVik.Modules.TradeUnit.Services;
using Xunit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace Tests.TradeUnit
{
    public class TradeUnitLoadTaskTests
    {
        private class RecordingLoadAction : ITradeUnitLoadAction
        {
            public List<int> Loaded { get; } = new List<int>();

            public void DoLoad(TradeUnitModel unit, TradeUnitModel localUnit)
            {
                Loaded.Add(unit.ID);
            }
        }

        // The service only queues a unit's goods and formulas on the load task; Run loads them,
        // in queue order, leaving out a cancelled request and a unit removed meanwhile.
        [Fact]
        public void RunLoadsQueuedUnitsExceptCancelledAndRemoved()
        {
            var action = new RecordingLoadAction();
            var task = new TradeUnitLoadTask();
            task.EnqueueTradeUnitLoad(new TradeUnitLoadEventArgs(new TradeUnitModel(1), new TradeUnitModel(), action));
            task.EnqueueTradeUnitLoad(new TradeUnitLoadEventArgs(new TradeUnitModel(2), new TradeUnitModel(), action) { IsCancel = true });
            task.EnqueueTradeUnitLoad(new TradeUnitLoadEventArgs(new TradeUnitModel(3) { Removed = true }, new TradeUnitModel(), action));
            task.EnqueueTradeUnitLoad(new TradeUnitLoadEventArgs(new TradeUnitModel(4), new TradeUnitModel(), action));

            task.Run();

            Assert.Equal(new List<int> { 1, 4 }, action.Loaded);
        }
    }
}
