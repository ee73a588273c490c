/*
 * Keeps a list of stock groups and lets callers test, add and remove groups by name. The list is
 * XML-serialized as a ListGroup element with one G element per group, and each group's name is
 * written as an attribute. A group holds only its name, so the copy constructor duplicates the
 * collection by creating new group objects with the same names.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.StockUnit;

namespace ZenleTec.Modules.Entities.StockUnit
{
    /// <summary>
    /// 自选股组集合
    /// </summary>
    public class StockGroupCollection
    {

        /// <summary>
        /// The list is created here because the property has no initializer. XmlSerializer also
        /// needs this parameterless constructor.
        /// </summary>
        public StockGroupCollection()
        {
            this.ListGroup = new List<StockGroupModel>();
        }


        public StockGroupCollection(StockGroupCollection src)
        {
            this.ListGroup = new List<StockGroupModel>();

            foreach (StockGroupModel item in src.ListGroup)
            {
                this.ListGroup.Add(new StockGroupModel()
                {
                    Name = item.Name
                });
            }
        }



        /// <summary>
        /// 自选股组列表
        /// </summary>
        [XmlArray("ListGroup")]
        [XmlArrayItem("G")]
        public List<StockGroupModel> ListGroup { get; set; }


        /// <summary>
        /// 判断该组是否存在
        /// </summary>
        /// <param name="groupname"></param>
        /// <returns></returns>
        public bool Exists(string groupname)
        {
            // Names are compared with string equality, so the match is exact and case-sensitive.
            return this.ListGroup.Exists(c => c.Name == groupname);
        }

        /// <summary>
        /// 添加自选组
        /// </summary>
        /// <param name="groupname"></param>
        public void Add(string groupname)
        {
            // There is no duplicate check here. Call Exists first, because Remove deletes only the
            // first group with a given name.
            this.ListGroup.Add(new StockGroupModel()
            {
                Name = groupname
            });
        }

        /// <summary>
        /// 删除自选组
        /// </summary>
        /// <param name="groupname"></param>
        public void Remove(string groupname)
        {
            var index = this.ListGroup.FindIndex(c => c.Name == groupname);
            if (index == -1) return;
            this.ListGroup.RemoveAt(index);
        }

        /// <summary>
        /// 组的数量
        /// </summary>
        public int Count { get { return this.ListGroup.Count; } }
    }


    /// <summary>
    /// 自选股组
    /// </summary>
    public class StockGroupModel
    {
        /// <summary>
        /// 自选股组名称
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }
    }
}
