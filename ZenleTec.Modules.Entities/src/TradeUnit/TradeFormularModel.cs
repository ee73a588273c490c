/*
 * Defines two types. TradeFormularModel wraps a tactic setting together with its layer; it is
 * written to XML through the Layer attribute and the TacticSetting element. Its Code and Author
 * are not serialized but are copied from the setting's Master each time TacticSetting is assigned.
 * StrategyCodeKey pairs a code with an author and compares by value, so it can serve as a
 * dictionary key.
 */
using System.Xml.Serialization;
using DevExpress.Mvvm.POCO;
using ZenleTec.Modules.Entities.Tactic;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 策略模型
    /// </summary>
    public class TradeFormularModel : DevExpress.Mvvm.BindableBase
    {
        private CTacticSetting m_TacticSetting;

        /// <summary>
        /// A parameterless constructor is needed by XmlSerializer to create the object before it
        /// assigns TacticSetting and Layer.
        /// </summary>
        public TradeFormularModel()
        {
        }

        public TradeFormularModel(CTacticSetting tacticsetting)
        {
            this.TacticSetting = tacticsetting;
        }

        /// 克隆
        public TradeFormularModel(TradeFormularModel src)
        {
            // Builds a new CTacticSetting from the source's setting. Going through the setter also
            // copies Code and Author.
            this.TacticSetting = new CTacticSetting(src.TacticSetting);
            this.Layer = src.Layer;
        }

        /// <summary>
        /// 所在图层
        /// </summary>
        [XmlAttribute]
        public int Layer { get; set; }

        /// <summary>
        /// 参数
        /// </summary>
        [XmlElement]
        public CTacticSetting TacticSetting
        {
            get
            {
                return this.m_TacticSetting;
            }
            set
            {
                // The value must be non-null and must have a Master, because Code and Author are
                // read from it right away.
                this.m_TacticSetting = value;
                this.Code = this.m_TacticSetting.Master.Code;
                this.Author = this.m_TacticSetting.Master.Author;
            }
        }

        #region 代码索引字段
        /// <summary>
        /// 策略代码
        /// </summary>
        [XmlIgnore]
        public string Code { get; set; }

        /// <summary>
        /// 作者
        /// </summary>
        [XmlIgnore]
        public string Author { get; set; }
        #endregion
    }

    public class StrategyCodeKey
    {
        #region 代码索引字段
        /// <summary>
        /// 策略代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 作者
        /// </summary>
        private string author = string.Empty;
        public string Author
        {
            get { return author; }
            set
            {
                // A null author is stored as an empty string, so Author is never null.
                if (null == value)
                {
                    author = string.Empty;
                    return;
                }
                author = value;
            }
        }
        #endregion

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var item = obj as StrategyCodeKey;
            if (item != null)
            {
                // Two keys are equal when both Code and Author match as ordinary string equality.
                return this.Code == item.Code && this.Author == item.Author;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Equal keys give equal hashes, because both parts come from the fields that Equals
            // compares. Code must be non-null before hashing.
            return this.Code.GetHashCode() & this.Author.GetHashCode();
        }
    }
}
