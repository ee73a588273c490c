using System.Collections.Generic;
using BriviVik.Modules.Common.Model;

namespace BriviVik.Modules.Model.Templates
{
    /// <summary>
    /// 表格布局模板,有列配置信息.
    /// </summary>
    public class GridLayout : LayoutBase
    {
        /// <summary>
        /// Columns are stored in list order. The intended display order comes from each column's
        /// VisibleIndex and Index.
        /// </summary>
        public string Font { get; set; }
        public string Foreground { get; set; } 
        /// <summary>
        /// This override hides LayoutBase's value, so Type reads "GridLayout" for this class.
        /// </summary>
        public override string Type { get; set; } = nameof(GridLayout);

        public List<HeaderItemModel> Columns { get; set; } = new List<HeaderItemModel>();
    } // end class GridLayout

    /// <summary>
    /// 列表布局的基类
    /// </summary>
    public abstract class LayoutBase : DataBase
    {
        public override string Type { get; set; } = nameof(LayoutBase);
    } // end class LayoutBase
} // namespace BriviVik.Modules.Model.Templates
