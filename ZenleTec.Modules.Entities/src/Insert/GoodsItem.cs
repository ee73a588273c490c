/*
 * Presents a GoodsKey with a display name as an ISearchItem. The key is serialized as the CodeID
 * element and Name as an attribute, while Code is an XmlIgnore view of CodeID.Goods. GoodsEx is a
 * separate stored string that is not derived from CodeID.
 */
namespace ZenleTec.Modules.Entities.Insert
{
    using System.Xml.Serialization;

    using ZenleTec.Modules.Entities;
    using ZenleTec.Services.Model.GoodsProperty;

    using torsafen;
    /// <summary>
    /// 品种实体类
    /// </summary>
    public class GoodsItem : ISearchItem
    {
        /// <summary>
        /// 构造fn
        /// </summary>
        public GoodsItem()
        {
            // Creates an empty key, so Code can be read and set at once.
            this.CodeID = new GoodsKey();
        }

        /// <summary>
        /// 带所有参数的构造函数
        /// </summary>
        /// <param name="codeid"></param>
        public GoodsItem(GoodsKey codeid)
        {
            // Stores a new GoodsKey built from codeid, not codeid itself.
            this.CodeID = new GoodsKey(codeid);
        }

        /// <summary>
        /// 带所有参数的构造函数
        /// </summary>
        /// <param name="name"></param>
        /// <param name="codeid"></param>
        public GoodsItem(GoodsKey codeid, string name)
        {
            // Unlike the single-argument constructor, this keeps codeid itself, so setting Code
            // later changes the caller's key.
            this.CodeID = codeid;
            this.Name = name;
        }

        /// <summary>
        /// Native标准品种item的转换构造函数
        /// </summary>
        /// <param name="goods"></param>
        public GoodsItem(NativeCodeName goods)
        {
            // Copies the native code into a new GoodsKey and takes the display name from CodeName.
            this.CodeID = new GoodsKey(goods.CodeID);
            this.Name = goods.CodeName;
        }

        /// <summary>
        /// 品种代码
        /// </summary>
        [XmlElement]
        public GoodsKey CodeID { get; set; }

        /// <summary>
        /// 品种代码
        /// </summary>
        [XmlIgnore]
        public string Code { get { return this.CodeID.Goods; } set { this.CodeID.Goods = value; } }

        /// <summary>
        /// 品种代码.交易所
        /// </summary>
        [XmlIgnore]
        public string GoodsEx { get; set; }

        /// <summary>
        /// 品种名称
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// 分组名称
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// 选项名称转简拼
        /// </summary>
        [XmlIgnore]
        public string CNSpellName { get; set; }

        /// <summary>
        /// 选项分组转简拼
        /// </summary>
        [XmlIgnore]
        public string CNSpellGroup { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public string Time { get; set; }

        /// <summary>
        /// 获取是否点击搜索按钮
        /// </summary>
        [XmlIgnore]
        public bool IsEquals { get; set; }
    }
}
