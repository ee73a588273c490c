/*
 * Represents one operand of a stock-selection condition: either a literal value of type Number,
 * held as text in ShowValue, or a strategy plot identified by strategy code, authority and plot
 * name. ResetShowValue rebuilds ShowValue whenever the type or plot changes, while SetNumberValue
 * checks the text against PlotType before accepting it. The EqualStrategy methods match strategy
 * operands by code and authority, and GetNativeShowValue produces the engine text from the code
 * rather than the description. The properties are plain auto properties, so changing them raises
 * no change notification.
 */
using DevExpress.Mvvm;
using System;
using System.Xml.Serialization;
using CyvaNix;
using ZenleTec.Modules.Entities.Tactic;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    /////////////////////////////////////////////////////////////////
    /// <summary>
    /// 获取选股条件方程
    /// </summary>
    public class CSelectStockConditionFunction : BindableBase
    {
        /// <summary>
        /// ConditionFunctionType is left at its default value; unless that is Number, ShowValue
        /// becomes "." because the strategy fields are still null.
        /// </summary>
        public CSelectStockConditionFunction()
        {
            PlotType = ETacPlotType.PlotNumeric;
            ResetShowValue();
        }

        /// <summary>
        /// strategyCode is stored in StrategyName and strategyName in StrategyDesc; the display
        /// text is rebuilt from them.
        /// </summary>
        public CSelectStockConditionFunction(string strategyCode, string strategyName, string strategyAuth, string plotName, ETacPlotType plottype)
        {
            ConditionFunctionType = EConditionFunctionType.Strategy;
            StrategyName = strategyCode;
            StrategyDesc = strategyName;
            StrategyAuth = strategyAuth;
            PlotName = plotName;
            PlotType = plottype;
            ResetShowValue();
        }

        /// <summary>
        /// ShowValue is copied as it stands rather than rebuilt, matching CopyFrom.
        /// </summary>
        public CSelectStockConditionFunction(CSelectStockConditionFunction src)
        {
            ConditionFunctionType = src.ConditionFunctionType;
            StrategyName = src.StrategyName;
            StrategyDesc = src.StrategyDesc;
            StrategyAuth = src.StrategyAuth;
            PlotName = src.PlotName;
            PlotType = src.PlotType;
            ShowValue = src.ShowValue;
        }

        /// <summary>
        /// ShowValue is copied as is rather than rebuilt, so it stays consistent with the source's
        /// type.
        /// </summary>
        public void CopyFrom(CSelectStockConditionFunction src)
        {
            ConditionFunctionType = src.ConditionFunctionType;
            StrategyName = src.StrategyName;
            StrategyDesc = src.StrategyDesc;
            StrategyAuth = src.StrategyAuth;
            PlotName = src.PlotName;
            PlotType = src.PlotType;
            ShowValue = src.ShowValue;
        }

        /// <summary>
        /// For a number this replaces any entered value with the type's default, e.g. "0" for a
        /// numeric plot, so calling it after SetNumberValue discards the user's text.
        /// </summary>
        public void ResetShowValue ()
        {
            if (IsNumber)
            {
                ShowValue = GetDefaultValue();
            }
            else
            {
                // A strategy plot shows as description-or-code dot plot, e.g. "双均线.MA1".
                ShowValue = this.StrategyShow + "." + PlotName;
            }
        }

        /// <summary>
        /// Invalid text for the current PlotType is ignored and the previous value kept.
        /// </summary>
        public void SetNumberValue(string showvalue)
        {
            // Switching to Number leaves the strategy fields in place, but EqualStrategy and
            // EqualStrategyPlot then return false through their type check.
            if (IsValueValid(showvalue))
            {
                ConditionFunctionType = EConditionFunctionType.Number;
                ShowValue = showvalue;
            }
        }

        /// <summary>
        /// Does the same as the five-argument constructor, so any earlier number text is replaced
        /// by the strategy display text.
        /// </summary>
        public void SetPlotValue (string strategyCode, string strategyName, string strategyAuth, string plotName, ETacPlotType plottype)
        {
            ConditionFunctionType = EConditionFunctionType.Strategy;
            StrategyName = strategyCode;
            StrategyDesc = strategyName;
            StrategyAuth = strategyAuth;
            PlotName = plotName;
            PlotType = plottype;
            ResetShowValue();
        }

        /// <summary>
        /// rht must be non-null; only this object's type is checked, not rht's, and plot names are
        /// not compared.
        /// </summary>
        public bool EqualStrategy(CSelectStockConditionFunction rht)
        {
            return EqualStrategy(rht.StrategyName, rht.StrategyAuth);
        }

        /// <summary>
        /// Only Strategy-type operands can match; comparison is ordinal and case-sensitive, and two
        /// nulls match.
        /// </summary>
        public bool EqualStrategy (string strategyName, string strategyAuth)
        {
            return ConditionFunctionType == EConditionFunctionType.Strategy &&
                    string.Compare(StrategyName, strategyName) == 0 &&
                    string.Compare(StrategyAuth, strategyAuth) == 0;
        }

        /// <summary>
        /// Same as EqualStrategy but also requires an exact plot-name match, e.g. "MA1" does not
        /// match "ma1".
        /// </summary>
        public bool EqualStrategyPlot (string strategyName, string strategyAuth, string plot)
        {
            return ConditionFunctionType == EConditionFunctionType.Strategy &&
                    string.Compare(StrategyName, strategyName) == 0 &&
                    string.Compare(StrategyAuth, strategyAuth) == 0 &&
                    string.Compare(PlotName, plot) == 0;
        }

        [XmlIgnore]
        public bool IsNumber
        {
            get
            {
                return ConditionFunctionType == EConditionFunctionType.Number;
            }
        }


        [XmlAttribute]
        public EConditionFunctionType ConditionFunctionType
        {
            get;
            set;
        }

        // 选股策略编码
        [XmlAttribute]
        public string StrategyName
        {
            get;
            set;
        }

        // 选股策略名称
        [XmlAttribute]
        public string StrategyDesc
        {
            get;
            set;
        }

        /// <summary>
        /// A null or empty description falls back to the strategy code, which may itself be null.
        /// </summary>
        [XmlIgnore]
        public string StrategyShow
        {
            get
            {
                if (!string.IsNullOrEmpty(StrategyDesc))
                {
                    return StrategyDesc;
                }
                return StrategyName;
            }
        }

        [XmlAttribute]
        // 选股策略权限
        public string StrategyAuth
        {
            get;
            set;
        }

        // 指标名称
        [XmlAttribute]
        public string PlotName
        {
            get;
            set;
        }

        /// <summary>
        /// Decides the default value, which text SetNumberValue accepts, and the type word sent in
        /// parameter lists.
        /// </summary>
        [XmlAttribute]
        public ETacPlotType PlotType
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the literal text for a number and the display text for a strategy plot; both are
        /// saved as an attribute.
        /// </summary>
        [XmlAttribute]
        public string ShowValue
        {
            get;
            set;
        }

        /// <summary>
        /// The engine gets the strategy code, not the description, e.g. "MA.MA1".
        /// </summary>
        public string GetNativeShowValue()
        {
            // A number is sent exactly as typed, without any reformatting.
            if (IsNumber)
            {
                return ShowValue;
            }
            return StrategyName + "." + PlotName;
        }

        public string GetValueTypeParam()
        {
            // E.g. PlotNumeric gives "numeric", PlotBool "bool", PlotTag "tag".
            return PlotType.ToString().Replace("Plot", "").ToLower();
        }

        /// <summary>
        /// Any type other than numeric or bool, including tag, defaults to an empty string.
        /// </summary>
        public string GetDefaultValue()
        {
            switch(PlotType)
            {
                case ETacPlotType.PlotNumeric:
                    return "0";
                case ETacPlotType.PlotBool:
                    return "false";
                case ETacPlotType.PlotString:
                default:
                    break;
            }
            return "";
        }

        /// <summary>
        /// Tag values and any other PlotType accept any text, including null.
        /// </summary>
        public bool IsValueValid(string value)
        {
            // Numeric text is parsed by double.TryParse under the current culture, so "1.5" passes
            // and "abc" fails; bool accepts only "true" or "false", ignoring case.
            switch(PlotType)
            {
                case ETacPlotType.PlotNumeric:
                    double d;
                    return double.TryParse(value, out d);
                case ETacPlotType.PlotBool:
                    bool b;
                    return bool.TryParse(value, out b);
            }
            return true;
        }
    }
    /////////////////////////////////////////////////////////////////
}
