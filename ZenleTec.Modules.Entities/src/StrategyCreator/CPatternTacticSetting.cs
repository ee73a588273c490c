/*
 * Wraps a CTacticSetting as a sequenced, bindable row for candlestick-pattern strategies, exposing
 * the wrapped setting's strategy code and parameter descriptions as read-only pass-throughs. Only
 * Seq and TacticSetting are written to XML.
 */
using DevExpress.Mvvm;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.Tactic;
using CyvaNix;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    ///////////////////////////////////////////////////////////
    /// <summary>
    /// K线形态策略
    /// </summary>
    public class CPatternTacticSetting : BindableBase, IBindModel
    {
        public CPatternTacticSetting()
        {
            TacticSetting = new CTacticSetting();
        }

        /// <summary>
        /// Shares src rather than copying it, so edits through this wrapper change the caller's
        /// CTacticSetting.
        /// </summary>
        public CPatternTacticSetting (CTacticSetting src)
        {
            TacticSetting = src;
        }

        /// <summary>
        /// Builds a separate CTacticSetting from the source through its copy constructor instead of
        /// sharing it.
        /// </summary>
        public CPatternTacticSetting (CPatternTacticSetting src)
        {
            ImageDelete = src.ImageDelete;
            Seq = src.Seq;
            TacticSetting = new CTacticSetting(src.TacticSetting);
        }

        /// <summary>
        /// Replaces TacticSetting with a newly constructed one, so references to the previous
        /// setting no longer follow this row.
        /// </summary>
        public void CopyFrom(CPatternTacticSetting src)
        {
            ImageDelete = src.ImageDelete;
            Seq = src.Seq;
            TacticSetting = new CTacticSetting(src.TacticSetting);
        }


        #region sealed
        [XmlIgnore]
        public byte[] ImageDelete
        {
            get; set;
        }

        [XmlAttribute]
        public int Seq
        {
            get
            {
                return GetProperty(() => Seq);
            }
            set
            {
                SetProperty(() => Seq, value);
            }
        }

        /// <summary>
        /// These pass-throughs return null while TacticSetting is null instead of throwing.
        /// </summary>
        [XmlIgnore]
        public string StrategyCode
        {
            get
            {
                return TacticSetting?.StrategyCode;
            }
        }

        [XmlIgnore]
        public string ParamDesc
        {
            get
            {
                return TacticSetting?.ParamDesc;
            }
        }

        [XmlIgnore]
        public string MustParamDesc
        {
            get
            {
                return TacticSetting?.MustParamDesc;
            }
        }

        [XmlElement]
        public CTacticSetting TacticSetting
        {
            get;
            set;
        }
        #endregion
    }
    ///////////////////////////////////////////////////////////
}
