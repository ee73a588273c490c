using torsafen;

namespace ZenleTec.Modules.Entities.Sys
{
    public class RefreshRange
    {
        public RefreshRange()
        {
            // Defaults to a range counted in days, 15 days. RefreshBarSamples is 100 and applies
            // to the bar count type.
            RefreshType = torsafen.NativeRefreshType.eLatestDays;
            RefreshBarSamples = 100;
            RefreshDays = 15;
        }

        /// <summary>
        /// Compares only the three configured fields, by value.
        /// </summary>
        public bool EqualValues(RefreshRange src)
        {
            return this.RefreshType == src.RefreshType
                && this.RefreshBarSamples == src.RefreshBarSamples
                && this.RefreshDays == src.RefreshDays;
        }

        public void CopyFrom(RefreshRange src)
        {
            this.RefreshType = src.RefreshType;
            this.RefreshBarSamples = src.RefreshBarSamples;
            this.RefreshDays = src.RefreshDays;
        }

        /// <summary>
        /// 设定一个刷新范围
        /// <para>行情最大历史刷新范围:天数还是个数</para>
        /// </summary>
        public NativeRefreshType RefreshType
        {
            get;
            set;
        }

        /// <summary>
        /// 行情历史刷新范围个数
        /// </summary>
        public int RefreshBarSamples
        {
            get;
            set;
        }

        /// <summary>
        /// 行情历史刷新范围天数
        /// </summary>
        public int RefreshDays
        {
            get;
            set;
        }

        /// <summary>
        /// The stored type is passed on with its count: the bar count for the bar type, otherwise
        /// the day count.
        /// </summary>
        public NativeRefreshRange ConvertToNativeRefreshRange()
        {
            return new NativeRefreshRange()
            {

                refresh_type = RefreshType,
                value = RefreshType == NativeRefreshType.eLatestBars ? RefreshBarSamples : RefreshDays,
            };

        }
    }
}
