/*
 * Presents a CFuncModel as an ISearchItem. Code is forwarded to the model's Code, and Group and
 * Time are copied from the model when the item is built. The spelling fields and IsEquals are
 * XmlIgnore.
 */
using ZenleTec.Modules.Entities.Tactic;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.Insert
{
    /// <summary>
    /// 策略实体类
    /// </summary>
    public class TacticItem : ISearchItem
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tactic"></param>
        public TacticItem(CFuncModel tactic)
        {
            // This is the only constructor, so every item needs a tactic; there is no
            // parameterless constructor.
            this.Tactic = tactic;
            // GroupName and ModifiedTimeDesc are read once here, so later changes on the model do
            // not update Group or Time; a null tactic throws at this point.
            this.Group = tactic.GroupName;
            this.Time = tactic.ModifiedTimeDesc;
        }

        /// <summary>
        /// Tactic实体类属性
        /// </summary>
        public CFuncModel Tactic { get; set; }

        /// <summary>
        /// 代码
        /// </summary>
        public string Code
        {
            get { return this.Tactic.Code; }
            set { this.Tactic.Code = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return this.Tactic.Desc; }
            set { this.Tactic.Name = value; }
        }

        /// <summary>
        /// 组
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public string Time { get; set; }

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
        /// 获取是否点击搜索按钮
        /// </summary>
        [XmlIgnore]
        public bool IsEquals { get; set; }
    }
}
