using System.Collections.Generic;
using System.Linq;
using LanroVik;
using torsafen;

namespace BriviVik.Modules.Common.ViewModel.Common
{
    /// <summary>
    /// 头寸比例优化设置：每个策略单元一行（固定权重或优化区间），加上优化方式、宽度、深度、小数位数与优化目标。
    /// </summary>
    public class WeightOptimizeViewModel : TBViewModel
    {
        public WeightOptimizeViewModel()
        {
            Title = "头寸优化";
            OptimizeFlags = System.Enum.GetValues(typeof(NativeOptimizeFlag)).Cast<NativeOptimizeFlag>()
                .Select(it => new KeyValuePair<NativeOptimizeFlag, string>(it, CNativeEnumConvert.ConvertToDescription(it))).ToList();
        }

        public string Title { get; set; }

        public List<WeightOptimizeInfo> WeightInfo { get; private set; } = new List<WeightOptimizeInfo>();

        public List<KeyValuePair<NativeOptimizeFlag, string>> OptimizeFlags { get; private set; }

        public NativeOptimizeFlag OptFlag { get; set; }

        /// <summary>
        /// 等比（几何），否则等差（算术）
        /// </summary>
        public bool IsDengBi { get; set; }

        public int OptWidth { get; set; }

        public int OptDepth { get; set; }

        public int Precision { get; set; }

        public bool IsStaticWeight { get; set; }

        /// <summary>
        /// mapSrcWeight 为各单元当前权重；setting 中有区间的单元启用区间（setting 可为 null）。
        /// </summary>
        public void Init(Dictionary<NativeGroupKey, double> mapSrcWeight, NativePosOptimizeSetting setting, bool isDynamicWeigh)
        {
            var optSetting = setting ?? new NativePosOptimizeSetting();
            WeightInfo = new List<WeightOptimizeInfo>();
            foreach (var pair in mapSrcWeight ?? new Dictionary<NativeGroupKey, double>())
            {
                var info = new WeightOptimizeInfo(pair.Key, pair.Value);
                NativeArgSetting arg;
                if (optSetting.mapSrcWeight != null && optSetting.mapSrcWeight.TryGetValue(pair.Key, out arg))
                {
                    info.EnableRange = true;
                    info.Min = arg.minValue;
                    info.Max = arg.maxValue;
                }
                WeightInfo.Add(info);
            }
            OptFlag = optSetting.optFlag;
            IsDengBi = optSetting.optType == NativePosOptType.Geometric;
            OptWidth = (int)optSetting.optWidth;
            OptDepth = (int)optSetting.optDepth;
            Precision = (int)optSetting.precision;
            IsStaticWeight = !isDynamicWeigh;
        }

        /// <summary>
        /// 只有启用区间的单元进入优化区间表。
        /// </summary>
        public NativePosOptimizeSetting GetSetting()
        {
            var setting = new NativePosOptimizeSetting
            {
                optFlag = OptFlag,
                optType = IsDengBi ? NativePosOptType.Geometric : NativePosOptType.Arithmetic,
                optWidth = (uint)OptWidth,
                optDepth = (uint)OptDepth,
                precision = (uint)Precision
            };
            foreach (var info in WeightInfo.Where(it => it.EnableRange))
            {
                setting.mapSrcWeight[info.GroupKey] = new NativeArgSetting { minValue = info.Min, maxValue = info.Max };
            }
            return setting;
        }

        public Dictionary<NativeGroupKey, double> WeightDictionary
        {
            get { return WeightInfo.ToDictionary(it => it.GroupKey, it => it.Weight); }
        }

        public NativeWeighType GetWeighType()
        {
            return IsStaticWeight ? NativeWeighType.eStaticWeigh : NativeWeighType.eDynamicWeigh;
        }
    }
}
