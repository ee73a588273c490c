/*
 * XML root type that serializes a list of QuotesType items as a QuotesTypes element, with one
 * QuotesType child per item.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 序列化对象
    /// </summary>
    [XmlRoot("PlateSerializer")]
    public class PlateSerializer
    {
        public PlateSerializer()
        {
            // Created non-null so an empty plate still serializes, and items can be added without
            // a null check.
            QuotesTypes = new List<QuotesType>();
        }

        [XmlArray("QuotesTypes")]
        [XmlArrayItem("QuotesType")]
        public List<QuotesType> QuotesTypes { get; set; }
    }
}
