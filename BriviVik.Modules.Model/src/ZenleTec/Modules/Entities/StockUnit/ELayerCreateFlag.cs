using System;

namespace ZenleTec.Modules.Entities.StockUnit
{
    /// <summary>板块中层级关系的建立方式</summary>
    [Serializable]
    public enum ELayerCreateFlag
    {
        /// <summary>单层级</summary>
        Single,
        /// <summary>多层级</summary>
        Multi
    }
}
