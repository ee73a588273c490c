/*
 * Adapts a CBasicDataSettingCode to the ISearchItem shape. Code and Name read and write the
 * wrapped object's Code and Desc, while Group and Time are stored on the item itself. The spelling
 * fields and IsEquals are XmlIgnore, so XML holds only the wrapped object, Code, Name, Group and
 * Time.
 */
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Entities.Insert
{
    /// <summary>
    /// 商品指标实体类
    /// </summary>
    public class BasicCodeItem : ISearchItem
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public BasicCodeItem()
        {
            // Creates an empty wrapped object, so Code and Name can be read and set straight away
            // without a null check.
            this.BasicCode = new CBasicDataSettingCode();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="basicCode"></param>
        public BasicCodeItem(CBasicDataSettingCode basicCode)
        {
            // Keeps the given object itself, so writes through Code and Name change it for every
            // other holder; a null argument makes later Code or Name access throw.
            this.BasicCode = basicCode;
        }

        /// <summary>
        /// 基础数据Code实体类属性
        /// </summary>
        public CBasicDataSettingCode BasicCode { get; set; }

        /// <summary>
        /// 代码
        /// </summary>
        public string Code
        {
            get { return this.BasicCode.Code; }
            set
            {
                this.BasicCode.Code = value;
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return this.BasicCode.Desc; }
            set
            {
                this.BasicCode.Desc = value;
            }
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
