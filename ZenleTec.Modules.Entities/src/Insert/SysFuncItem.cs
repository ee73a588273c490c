/*
 * Presents a CNativeStrategyDeclare as an ISearchItem. Code and Name read and write the
 * declaration's strName and strCommentary. The other search fields are stored on the item, and the
 * spelling fields and IsEquals are left out of XML.
 */
namespace ZenleTec.Modules.Entities.Insert
{
    using System.Xml.Serialization;
    using ZenleTec.Modules.Entities;
    using torsafen;
    /// <summary>
    /// 系统策略实体类
    /// </summary>
    public class SysFuncItem : ISearchItem 
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SysFuncItem()
        {
             // Creates an empty declaration, so Code and Name work before any data is set.
             this.Declare = new CNativeStrategyDeclare();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="declare"></param>
        public SysFuncItem(CNativeStrategyDeclare declare)
        {
            // Keeps the given declaration itself, so writes through Code and Name change it; a
            // null argument makes those accessors throw.
            this.Declare = declare;
        }

        /// <summary>
        /// Native系统策略属性
        /// </summary>
        public CNativeStrategyDeclare Declare { get; set; }

        /// <summary>
        /// 代码
        /// </summary>
        public string Code
        {
            get { return this.Declare.strName; }
            set { this.Declare.strName = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return this.Declare.strCommentary; }
            set { this.Declare.strCommentary = value; }
        }

        /// <summary>
        /// 组
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// 选项名称转简拼
        /// </summary>
        [XmlIgnore]
        public string CNSpellName { get; set; }

        /// <summary>
        /// 选项分组名称转简拼
        /// </summary>
        [XmlIgnore]
        public string CNSpellGroup { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public string Time { get; set; }

        /// <summary>
        /// 获取是否点击搜索按钮
        /// </summary>
        [XmlIgnore]
        public bool IsEquals { get; set; }
    }
}
