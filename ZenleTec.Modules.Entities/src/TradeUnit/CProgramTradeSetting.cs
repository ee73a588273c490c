/*
 * Holds the program-trading settings for an operation unit: which order directions to ignore,
 * extra order and notification options, the unit's initial capital, and a container that groups
 * all three. The three leaf classes extend BindableBase, so each property goes through
 * GetProperty/SetProperty and raises change notification. Each class offers two ways to copy. The
 * copy constructor builds new objects, while CopyFrom writes into the existing instances, so
 * anything bound to them stays attached and sees the new values. XmlSerializer attributes store
 * the flags and capital as XML attributes and the three sub-settings as child elements.
 */
using System.Xml.Serialization;
using DevExpress.Mvvm;
using torsafen;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 程序交易忽略设置
    /// </summary>
    public class CProgramTradeIgnoreSetting : BindableBase
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor; all four flags start false.
        /// </summary>
        public CProgramTradeIgnoreSetting(){}

        /// <summary>
        /// Copies each flag into a new instance; src must not be null.
        /// </summary>
        public CProgramTradeIgnoreSetting(CProgramTradeIgnoreSetting src)
        {
            IgnoreBuy = src.IgnoreBuy;
            IgnoreSell = src.IgnoreSell;
            IgnoreSellShort = src.IgnoreSellShort;
            IgnoreBuyToCover = src.IgnoreBuyToCover;
        }

        [XmlAttribute]
        public bool IgnoreBuy
        {
            get { return GetProperty(() => IgnoreBuy); }
            set { SetProperty(() => IgnoreBuy, value); }
        }
        [XmlAttribute]
        public bool IgnoreSell
        {
            get { return GetProperty(() => IgnoreSell); }
            set { SetProperty(() => IgnoreSell, value); }
        }
        [XmlAttribute]
        public bool IgnoreSellShort
        {
            get { return GetProperty(() => IgnoreSellShort); }
            set { SetProperty(() => IgnoreSellShort, value); }
        }
        [XmlAttribute]
        public bool IgnoreBuyToCover
        {
            get { return GetProperty(() => IgnoreBuyToCover); }
            set { SetProperty(() => IgnoreBuyToCover, value); }
        }

        /// <summary>
        /// Assigns through the bindable setters, so any flag that changes raises a notification on
        /// this existing instance.
        /// </summary>
        public void CopyFrom(CProgramTradeIgnoreSetting src)
        {
            IgnoreBuy = src.IgnoreBuy;
            IgnoreSell = src.IgnoreSell;
            IgnoreSellShort = src.IgnoreSellShort;
            IgnoreBuyToCover = src.IgnoreBuyToCover;
        }

        /// <summary>
        /// Maps each flag by name onto the native ignore structure; the order of the initializer
        /// does not matter.
        /// </summary>
        public NativeIgnoreAutoTrade ConvertToNative()
        {
            return new NativeIgnoreAutoTrade()
            {
                isIgnoreBuy = IgnoreBuy,
                isIgnoreBuyToCover = IgnoreBuyToCover,
                isIgnoreSell = IgnoreSell,
                isIgnoreSellShort = IgnoreSellShort
            };
        }
    }

    /// <summary>
    /// 程序交易附加设置
    /// </summary>
    public class CProgramTradeExSetting : BindableBase
    {
        public CProgramTradeExSetting() {}

        public CProgramTradeExSetting(CProgramTradeExSetting src)
        {
            OrderUserConfirm = src.OrderUserConfirm;
            StrategyShowDialog = src.StrategyShowDialog;
            SendMsgToApp = src.SendMsgToApp;
        }

        [XmlAttribute]
        public bool OrderUserConfirm
        {
            get { return GetProperty(() => OrderUserConfirm); }
            set { SetProperty(() => OrderUserConfirm, value); }
        }
        [XmlAttribute]
        public bool StrategyShowDialog
        {
            get { return GetProperty(() => StrategyShowDialog); }
            set { SetProperty(() => StrategyShowDialog, value); }
        }
        [XmlAttribute]
        public bool SendMsgToApp
        {
            get { return GetProperty(() => SendMsgToApp); }
            set { SetProperty(() => SendMsgToApp, value); }
        }

        public void CopyFrom(CProgramTradeExSetting src)
        {
            OrderUserConfirm = src.OrderUserConfirm;
            StrategyShowDialog = src.StrategyShowDialog;
            SendMsgToApp = src.SendMsgToApp;
        }
    }

    /// <summary>
    /// 程序交易独立设置
    /// </summary>
    public class CTradeUnitTradeSetting : BindableBase
    {
        public CTradeUnitTradeSetting()
        {
            // A newly created unit starts with an initial capital of 20000000; on deserialization
            // the stored attribute, if present, overwrites it after this constructor runs.
            IniMargin = 20000000;
        }

        public CTradeUnitTradeSetting(CTradeUnitTradeSetting src)
        {
            IniMargin = src.IniMargin;
        }

        /// <summary>
        /// 初始权益
        /// </summary>
        [XmlAttribute]
        public double IniMargin
        {
            get { return GetProperty(() => IniMargin); }
            set { SetProperty(() => IniMargin, value); }
        }

        public void CopyFrom(CTradeUnitTradeSetting src)
        {
            IniMargin = src.IniMargin;
        }

        /// <summary>
        /// Compares only the initial capital, using NormalCommon.IsZero on the difference with
        /// tolerance 1e-06 rather than exact double equality.
        /// </summary>
        public bool EqualValues(CTradeUnitTradeSetting src)
        {
            return NormalCommon.IsZero(IniMargin - src.IniMargin, 1e-06);
        }

        /// <summary>
        /// Takes the initial capital from the native strategy setting's dInitCapital field.
        /// </summary>
        public void Update(NativeStrategyTradeSetting src)
        {
            IniMargin = src.dInitCapital;
        }

        public void Update(CTacticTradeSetting tacticTradeSetting)
        {
            IniMargin = tacticTradeSetting.IniMargin;
        }
    }


    /// <summary>
    /// 客户端（程序化交易）操作单元交易设置
    /// </summary>
    public class CProgramTradeSetting
    {
        /// <summary>
        /// The constructor creates all three sub-settings, so CopyFrom and Update can dereference
        /// them. A deserialized instance that lacks one of the elements still keeps the default
        /// object.
        /// </summary>
        public CProgramTradeSetting()
        {
            IgnoreSetting = new CProgramTradeIgnoreSetting();
            ExSetting = new CProgramTradeExSetting();
            UnitSetting = new CTradeUnitTradeSetting();
        }

        /// <summary>
        /// Makes a deep copy: each sub-setting is rebuilt through its own copy constructor, so the
        /// copy shares no bindable objects with src.
        /// </summary>
        public CProgramTradeSetting(CProgramTradeSetting src)
        {
            IgnoreSetting = new CProgramTradeIgnoreSetting(src.IgnoreSetting);
            ExSetting = new CProgramTradeExSetting(src.ExSetting);
            UnitSetting = new CTradeUnitTradeSetting(src.UnitSetting);
        }
        [XmlElement]
        public CProgramTradeIgnoreSetting IgnoreSetting { get; set; }

        [XmlElement] public CProgramTradeExSetting ExSetting { get; set; }
        [XmlElement]
        public CTradeUnitTradeSetting UnitSetting { get; set; }

        /// <summary>
        /// Copies into the existing child objects rather than replacing them. Both this instance
        /// and src must have non-null children.
        /// </summary>
        public void CopyFrom(CProgramTradeSetting src)
        {
            IgnoreSetting.CopyFrom(src.IgnoreSetting);
            ExSetting.CopyFrom(src.ExSetting);
            UnitSetting.CopyFrom(src.UnitSetting);
        }

        /// <summary>
        /// Only the unit's initial capital is refreshed from the tactic setting; the ignore and
        /// extra settings are left unchanged.
        /// </summary>
        public void Update(CTacticTradeSetting tacticTradeSetting)
        {
            UnitSetting.Update(tacticTradeSetting);
        }
    }
}
