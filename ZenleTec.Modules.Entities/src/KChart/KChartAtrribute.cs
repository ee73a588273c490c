/*
 * Fixed value 4, used elsewhere as initial capacity for per-layer collections.
 */
namespace ZenleTec.Modules.Entities.KChart
{
    /// <summary>
    /// K线属性
    /// </summary>
    public class KChartAtrribute
    {
        static public int LayerLimit { get { return 4; } }
    }
}
