using System;
using torsafen;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 品种分类:交易所下某大类的一个类别(合约树、添加品种类型的节点)
    /// </summary>
    public class CategoryEntity : ICloneable
    {
        /// <summary>
        /// 类别名称，空时合约直接挂在交易所下
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// 类别代码
        /// </summary>
        public string CategoryID { get; set; }

        public NativeExchange Exch { get; set; }

        /// <summary>
        /// 大类
        /// </summary>
        public NativeCategory Catalog { get; set; }

        public Guid UID { get; set; }

        public Guid ParentID { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
