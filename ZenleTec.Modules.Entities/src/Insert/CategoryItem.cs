/*
 * Presents a NativeCategoryID as an ISearchItem. Code is built from the exchange and the category
 * code through GoodsKey.GetGoodsEx, and setting Code stores only the part before the first dot as
 * CategoryCode. Name maps to CategoryName, Group and Time are kept on the item, and the spelling
 * fields and IsEquals stay out of XML.
 */
namespace ZenleTec.Modules.Entities.Insert
{
    using System.Xml.Serialization;
    using ZenleTec.Modules.Entities;
    using ZenleTec.Services.Model.GoodsProperty;
    using torsafen;


    /// <summary>
    /// 分类实体类
    /// </summary>
    public class CategoryItem : ISearchItem 
    {
        /// <summary>
        /// 构建函数
        /// </summary>
        public CategoryItem()
        {
            // Starts with an empty category id so that the Code and Name accessors have an object
            // to work on.
            CategoryID = new NativeCategoryID();
        }

        /// <summary>
        /// 构建函数
        /// </summary>
        /// <param name="CategoryId"></param>
        public CategoryItem(NativeCategoryID CategoryId)
        {
            // Stores the given id itself, not a copy.
            this.CategoryID = CategoryId;
        }

        /// <summary>
        /// 构建函数
        /// </summary>
        public CategoryItem(CategoryItem categoryItem)
        {
            // Builds a new NativeCategoryID from the source's four fields, so edits to this item's
            // category do not touch categoryItem's. Group, Time and the other item fields are not
            // copied.
            this.CategoryID = new NativeCategoryID()
            {
                BigCategory = categoryItem.CategoryID.BigCategory,
                CategoryCode = categoryItem.CategoryID.CategoryCode,
                CategoryName = categoryItem.CategoryID.CategoryName,
                ExchangeID = categoryItem.CategoryID.ExchangeID,
            };
        }

        /// <summary>
        /// 分类Group
        /// </summary>
        public NativeCategoryID CategoryID { get; set; }

        /// <summary>
        /// 品种代码
        /// </summary>
        public string Code
        {
            get
            {
                // Combines ExchangeID and CategoryCode through GoodsKey.GetGoodsEx each time the
                // property is read.
                return GoodsKey.GetGoodsEx(CategoryID.ExchangeID, CategoryID.CategoryCode);
            }
            set
            {
                // Cuts at the first dot only when that dot is past index 0: "ab.XY" stores "ab",
                // while "ab" and ".XY" are stored whole. The part after the dot is dropped rather
                // than written to ExchangeID, and a null value throws.
                int iSplitIndex = value.IndexOf('.');
                this.CategoryID.CategoryCode = iSplitIndex > 0 ? value.Substring(0, iSplitIndex) : value;
            }
        }

        /// <summary>
        /// 品种名称
        /// </summary>
        public string Name
        {
            get { return this.CategoryID.CategoryName; }
            set { this.CategoryID.CategoryName = value; }
        }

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
        /// 分组名称转简拼
        /// </summary>
        [XmlIgnore]
        public string CNSpellGroup { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public string Time { get; set; }

        /// <summary>
        /// 是否进行查询
        /// </summary>
        [XmlIgnore]
        public bool IsEquals { get; set; }
    }
}
