/*
 * Names a strategy and keeps the print strings given for it, both set only through the
 * constructor.
 */
namespace ZenleTec.Modules.Entities.KChart
{
    public class StrategyPrint
    {
        public StrategyPrint(string strategyName, string[] printList)
        {
            StrategyName = strategyName;
            PrintList = printList;
        }

        public string StrategyName { get; private set; }
        public string[] PrintList { get; private set; }
    }
}
