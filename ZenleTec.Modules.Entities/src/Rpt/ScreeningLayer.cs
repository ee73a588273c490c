/*
 * Defines a named screening layer with its condition text and rules description, held as bindable
 * properties written as XML attributes. The named constructor sets both texts to empty strings.
 * The parameterless one leaves them null for the serializer to fill. The copy constructor copies
 * all three strings.
 */
using System.Xml.Serialization;
using DevExpress.Mvvm;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class ScreeningLayer : BindableBase
    {
        public ScreeningLayer()
        { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">策略名称</param>
        public ScreeningLayer(string name)
        {
            LayerName = name;

            // Empty strings rather than null, so a newly created layer has text values to bind and
            // display from the start.
            ScreeningConditions = "";
            RulesDescription = "";
        }

        /// <summary>
        /// 拷贝构造函数
        /// </summary>
        /// <param name="src">rhs</param>
        public ScreeningLayer(ScreeningLayer src) 
        {
            LayerName = src.LayerName;
            
            ScreeningConditions = src.ScreeningConditions;
            RulesDescription = src.RulesDescription;
        }

        [XmlAttribute]
        public string LayerName
        {
            get { return GetProperty<string>(() => LayerName); }
            set { SetProperty<string>(() => LayerName, value); }
        }

        [XmlAttribute]
        public string ScreeningConditions
        {
            get { return GetProperty<string>(() => ScreeningConditions); }
            set { SetProperty<string>(() => ScreeningConditions, value); }
        }

        [XmlAttribute]
        public string RulesDescription
        {
            get { return GetProperty<string>(() => RulesDescription); }
            set { SetProperty<string>(() => RulesDescription, value); }
        }
    }
}
