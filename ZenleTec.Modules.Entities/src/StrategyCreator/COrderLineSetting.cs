/*
 * Describes one line drawn over a K-line chart: a strategy name and description, a line name, a
 * layer, whether it extends left or right, a colour and the points it passes through.
 * ConvertToNative copies every field into a CNativeOrderLineSetting and turns each COrderLinePos
 * into a CNativeOrderLinePos, so the native object holds the same points in the same order.
 * COrderLinePos is one point: a long time value X and an absolute price Y.
 */
using System.Collections.Generic;
using System.Linq;
using torsafen;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    /// <summary>
    /// K线附图的线颜色配置
    /// 创建自定义调整
    /// </summary>
    public class COrderLineSetting
    {
        public COrderLineSetting()
        {
            // Starting with an empty list means ConvertToNative gives an empty vecPos array for a
            // line with no points, instead of failing on a null list.
            PosItems = new List<COrderLinePos>();
        }
        #region  StrategyName 模式名称
        /// <summary>
        /// 模式名称
        /// </summary>
        public string StrategyName { get; set; }
        #endregion

        #region StrategyDesc 模式描述
        /// <summary>
        /// 模式描述
        /// </summary>
        public string StrategyDesc { get; set; }
        #endregion

        #region LineName 线名称
        /// <summary>
        /// 线名称
        /// </summary>
        public string LineName { get; set; }
        #endregion

        #region LayerIndex 位于图层的顺序1-2
        /// <summary>
        /// 位于图层的顺序1-2
        /// </summary>
        public int LayerIndex { get; set; }
        #endregion

        #region LeftExtLine 是否 向K线左侧延伸
        /// <summary>
        /// 是否 向K线左侧延伸
        /// </summary>
        public bool LeftExtLine { get; set; }
        #endregion

        #region RightExtLine 是否 向K线右侧延伸，延伸时，为射线效果
        /// <summary>
        /// 是否 向K线右侧延伸，延伸时，为射线效果
        /// </summary>
        public bool RightExtLine { get; set; }
        #endregion

        #region RGB 线段颜色
        /// <summary>
        ///   线段颜色
        /// </summary>
        public int RGB { get; set; }
        #endregion

        #region PosItems 配置
        /// <summary>
        /// 位置列表
        /// </summary>
        public List<COrderLinePos> PosItems { get; set; }
        #endregion
        /// <summary>
        /// 转换到本地格式
        /// </summary>
        /// <returns></returns>
        public CNativeOrderLineSetting ConvertToNative()
        {
            // A fresh native object is built on each call; if PosItems has been set to null, the
            // LINQ Select throws ArgumentNullException.
            return new CNativeOrderLineSetting()
            {
                strategyName = StrategyName,
                strategyDescribe = StrategyDesc,
                name = LineName,
                layer = LayerIndex,
                bLeftExtLine = LeftExtLine,
                bRightExtLine = RightExtLine,
                rgb = RGB,
                vecPos = PosItems.Select(c => c.ConvertToNative()).ToArray()
            };
        }
    }

    /// <summary>
    ///  线上的点
    /// </summary>
    public class COrderLinePos
    {
        #region  X 时间
        /// <summary>
        /// 时间
        /// </summary>
        public long X;
        #endregion

        #region Y 绝对价格
        /// <summary>
        /// 绝对价格
        /// </summary>
        public double Y;
        #endregion

        /// <summary>
        /// 转换到本地对象
        /// </summary>
        /// <returns></returns>
        public CNativeOrderLinePos ConvertToNative()
        {
            // Copies the two fields unchanged, so a point (x 1000, y 3.5) becomes native x 1000, y
            // 3.5.
            return new CNativeOrderLinePos() { x = X, y = Y };
        }
    }
}
