/*
 * Three strings stored as XML attributes; the parameterless constructor leaves all of them null
 * for deserialization to fill, and the other sets all three.
 */
namespace ZenleTec.Modules.Entities.KChart
{
    public class CTemplateApplyDescription
    {
        public CTemplateApplyDescription() { }

        public CTemplateApplyDescription(string desc, string parameter, string type)
        {
            Description = desc;
            ParameterDesc = parameter;
            TypeDesc = type;
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Description { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string ParameterDesc { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string TypeDesc { get; set; }
    }
}
