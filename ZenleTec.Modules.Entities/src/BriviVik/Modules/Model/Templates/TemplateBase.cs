using System;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model.Templates
{
    /// <summary>
    /// 常规数模板基类
    /// </summary>
    public abstract class TemplateBase : DataBase
    {
        /// <summary>
        /// 拥有者
        /// </summary>
        public TemplateOwner Owner { get; set; }

        /// <summary>
        /// 模板类型
        /// </summary>
        public override string Type { get; set; } = nameof(TemplateBase);

        /// <summary>
        /// 启用
        /// </summary>
        public bool Enable { get; set; } = true;

    } // class TemplateBase

    /// <summary>
    /// 所有数据持久类的基类
    /// </summary>
    public abstract class DataBase
    {
        /// <summary>
        /// 唯一标识
        /// </summary>
        public virtual Guid Id { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public abstract string Type { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Null, empty or whitespace names throw. Setting the current name again returns early, so
        /// Edition only moves on a real rename.
        /// </summary>
        public virtual void EditName(string newName)
        {
            if (string.IsNullOrWhiteSpace(newName))
                throw new ArgumentException("name must not be empty", nameof(newName));

            if (Name == newName)
                return;

            Name = newName;
            // Any change to Edition makes the system treat the object as needing a save.
            ++Edition; // eidt name.
        }

        /// <summary>
        /// 编辑版本号
        /// 用于比较是否有更改,
        /// 结构上的编辑版本
        /// 这个值变化系统则认为需要保存
        /// </summary>
        public virtual long Edition { get; set; } = 10000;

        /// <summary>
        /// 模版的版本号
        /// 用于模版定义上的版本
        /// 当需要强制重新加载某的模版时
        /// 递增这个属性
        /// </summary>
        public virtual string Version { get; set; } = "v0.1";

    } // class DataBase


} // namespace
