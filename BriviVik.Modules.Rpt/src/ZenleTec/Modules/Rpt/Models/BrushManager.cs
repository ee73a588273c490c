using System.Collections.Generic;
using System.Drawing;

namespace ZenleTec.Modules.Rpt.Models
{
    /// <summary>
    /// 报表表格绘制用的画刷，按颜色缓存；画刷归缓存所有，调用方不释放。
    /// </summary>
    public class BrushManager
    {
        public static BrushManager Instance { get; } = new BrushManager();

        private readonly Dictionary<Color, SolidBrush> m_brushes = new Dictionary<Color, SolidBrush>();

        public Brush ReadBrush(Color color)
        {
            lock (m_brushes)
            {
                if (!m_brushes.TryGetValue(color, out var brush))
                {
                    m_brushes.Add(color, brush = new SolidBrush(color));
                }
                return brush;
            }
        }
    }
}
