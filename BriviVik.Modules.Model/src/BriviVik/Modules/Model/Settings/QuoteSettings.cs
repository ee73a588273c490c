/*
 * Holds quote display and data-loading options, the nested K-line commodity settings, and a
 * small-capital filter. None of its properties raise change notifications. CommoditySettings is
 * created on first read. SmallOpenCapital turns a threshold entered in units of one hundred
 * million into an absolute amount, or into null when filtering is off.
 */
namespace BriviVik.Modules.Model.Settings
{
    /// <summary>
    /// 行情设置
    /// </summary>
    public class QuoteSettings
    {
        public bool TickRiceUsePreClosePrice { get; set; } = true;

        /// <summary>
        /// 行情数据读取频率
        /// </summary>
        public int ReadBaseDataRate { get; set; } = 60000;

        /// <summary>
        /// 是否允许读取基础数据
        /// </summary>
        public bool IsEnableReadBaseData { get; set; }

        /// <summary>
        /// 是否自动生成行情基础数据文件
        /// </summary>
        public bool IsAutoWriteBaseData { get; set; }

        private CommoditySettingsEntity commoditySettings;
        public int RefreshSortInterval { get; set; }

        /// <summary>
        /// K线商品设置
        /// </summary>
        public CommoditySettingsEntity CommoditySettings
        {
            get
            {
                // Because of lazy creation, a value missing after loading still reads as a default
                // entity. Assigning null resets it to a fresh default on the next read.
                if (commoditySettings == null)
                {
                    commoditySettings = new CommoditySettingsEntity();
                }
                return commoditySettings;
            }
            set
            {
                commoditySettings = value;
            }
        }


        private string kLineStatisticsFields;
        /// <summary>
        /// K线统计字段
        /// </summary>
        public string KLineStatisticsFields
        {
            get { return kLineStatisticsFields; }
            set { kLineStatisticsFields = value; }
        }

        /// <summary>
        /// 当前选中的分时字号类型
        /// </summary>
        public TBFontSize FQSelectedSizeType { get; set; } = TBFontSize.Less;

        /// <summary>
        /// 当前选中的分时横版字号类型
        /// </summary>
        public TBFontSize FQSelectedSizeTypeT { get; set; } = TBFontSize.Less;

        /// <summary>
        /// 分时字体是否加粗
        /// </summary>
        public bool FQFontIsBold { get; set; }

        /// <summary>
        /// 横版分时字体是否加粗
        /// </summary>
        public bool FQFontIsBoldT { get; set; }

        /// <summary>
        /// 是否过滤小流入资本
        /// </summary>
        public bool FilterSmallOpenCapital { get; set; } = true;

        /// <summary>
        /// 资本大于等于（单位：亿）
        /// </summary>
        public double CapitalNotLowThan { get; set; } = 1;

        /// <summary>
        /// 小资金流入数值
        /// </summary>
        public double? SmallOpenCapital
        {
            get
            {
                // With the filter off, the result is null, meaning no filter, rather than a zero
                // threshold.
                if (!FilterSmallOpenCapital)
                {
                    return null;
                }
                // For example, CapitalNotLowThan 1 gives 100000000, and 2.5 gives 250000000.
                return CapitalNotLowThan * OneHundredMillion;
            }
        }

        /// 一亿
        /// <summary>
        /// 一亿
        /// </summary>
        public const double OneHundredMillion = 100000000;

        /// <summary>
        /// 自动列宽每一列要增加的宽度
        /// </summary>
        public int BestFitAllColumnsAddWidth { get; set; } = 10;
    }
}
