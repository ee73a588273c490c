/*
 * Adapts a CBasicDataSettingKey to ISearchItem. Code and Name forward to the key's Code and Desc,
 * while Group, Time, the spelling fields and IsEquals live on the item, the last three outside
 * XML.
 */
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Entities.Insert
{
    /// <summary>
    /// 商品指标key实体类
    /// </summary>
    public class BasicKeyItem : ISearchItem
    {
        public BasicKeyItem()
        {
            // Creates an empty key so that the forwarding Code and Name properties have an object
            // to use.
            this.BasicKey = new CBasicDataSettingKey();
        }
        public BasicKeyItem(CBasicDataSettingKey basicKey)
        {
            // Keeps the given key itself, not a copy; a null argument makes Code and Name throw.
            this.BasicKey = basicKey;
        }

        /// <summary>
        /// 基础数据KEY实体类属性
        /// </summary>
        public CBasicDataSettingKey BasicKey { get; set; }

        /// <summary>
        ///key代码
        /// </summary>
        public string Code
        {
            get { return this.BasicKey.Code; }
            set
            {
                this.BasicKey.Code = value;
            }
        }

        /// <summary>
        /// key名称
        /// </summary>
        public string Name
        {
            get { return this.BasicKey.Desc; }
            set
            {
                this.BasicKey.Desc = value;
            }
        }

        /// <summary>
        /// key组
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
        /// key时间
        /// </summary>
        public string Time { get; set; }

        /// <summary>
        /// 获取是否点击搜索按钮
        /// </summary>
        [XmlIgnore]
        public bool IsEquals { get; set; }
    }
}
