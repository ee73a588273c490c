/*
 * Holds one code/name/author pair of a condition line; all three strings are written as XML
 * attributes.
 */
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    public class CStrategyCreatorLinePairItem
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// reading.
        /// </summary>
        public CStrategyCreatorLinePairItem()
        {
        }

        public CStrategyCreatorLinePairItem(string code, string name, string author = "")
        {
            Author = author;
            Code = code;
            Name = name;
        }

        #region Author 指标和策略名称
        [XmlAttribute]
        public string Author { get; set; }
        #endregion

        #region Code 指标和策略名称
        [XmlAttribute]
        public string Code { get; set; }
        #endregion

        #region Name 指标/策略名称
        [XmlAttribute]
        public string Name { get; set; }
        #endregion

        #region Obj 指标/策略 对应的描述一起
        /// <summary>
        /// XmlIgnore keeps this runtime object out of the XML, so it is null after deserialization.
        /// </summary>
        [XmlIgnore]
        public object Obj { get; set; }
        #endregion
    }

}
