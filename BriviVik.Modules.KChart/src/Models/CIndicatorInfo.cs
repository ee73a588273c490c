using ZenleTec.Modules.Entities.Tactic;
using System.Collections.Generic;

namespace BriviVik.Modules.KChart.Models
{
    /// <summary>
    /// 指标信息
    /// </summary>
    public class CIndicatorInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CIndicatorInfo()
        {
            // Defaults for a new indicator: empty parameters, own sub-graph, auto scale, no
            // signals, code editable.
            ParamString = new Dictionary<string, string>();
            ShowMode = ETacticShowMode.Child;
            ScaleMode = ETacticScaleMode.AutoScale;
            HasSignal = false;
            // Lines, Symbles, Deal and LayerIndexList are not set here and stay null until
            // assigned, so callers must check them before use.
            IsCodeCanEdit = true;
        }

        /// <summary>
        /// 显示类型
        /// </summary>
        public ETacticShowMode ShowMode { get; set; }

        /// <summary>
        /// 坐标类型
        /// </summary>
        public ETacticScaleMode ScaleMode { get; set; }

        /// <summary>
        /// 是否显示指标信号
        /// </summary>
        public bool HasSignal { get; set; }

        /// <summary>
        /// 是否以K线定位
        /// </summary>
        public bool IsSightLess { get; set; }

        /// <summary>
        /// Code是否变更
        /// </summary>
        public bool IsCodeCanEdit { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 参数
        /// </summary>
        public Dictionary<string, string> ParamString { get; set; }

        /// <summary>
        /// 线
        /// </summary>
        public List<CTacticsLineType> Lines { get; set; }

        /// <summary>
        /// 符号
        /// </summary>
        public List<CTacticsSymbleSetting> Symbles { get; set; }

        /// <summary>
        /// 盈亏
        /// </summary>
        public CTacticsDeal Deal { get; set; }

        /// <summary>
        /// 副图层id
        /// </summary>
        public List<int> LayerIndexList { get; set; }
    }
}
