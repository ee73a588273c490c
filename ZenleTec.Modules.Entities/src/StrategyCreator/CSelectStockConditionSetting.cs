/*
 * Holds one stock-selection condition row: a sequence number, a bar count and a single left-hand
 * plot operand, edited through bindings and stored as XML. The sequence and the operand's plot
 * type derive the row's label and default expression. SetPlotValue changes the operand and then
 * raises the notifications that refresh the derived display properties. GetParamStrList flattens
 * the row into strings.
 */
using DevExpress.Mvvm;
using System.Xml.Serialization;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Tactic;
using CyvaNix;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    ///////////////////////////////////////////////////////////
    /// <summary>
    /// 选股条件公式编辑
    /// </summary>
    public class CSelectStockConditionSetting : BindableBase, IBindModel
    {
        /// <summary>
        /// Starts with a numeric MA plot operand, so LeftValue is non-null after construction; the
        /// getters below rely on that.
        /// </summary>
        public CSelectStockConditionSetting()
        {
            LeftValue = new CSelectStockConditionFunction("MA", "双均线", "", "MA1", ETacPlotType.PlotNumeric);
        }

        /// <summary>
        /// Gives the copy its own CSelectStockConditionFunction built from src.LeftValue, which
        /// must be non-null.
        /// </summary>
        public CSelectStockConditionSetting (CSelectStockConditionSetting src)
        {
            ImageDelete = src.ImageDelete;
            Seq = src.Seq;
            ReturnBar = src.ReturnBar;
            LeftValue = new CSelectStockConditionFunction(src.LeftValue);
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

        [XmlIgnore]
        public string SeqDesc
        {
            get
            {
                return GetSeqDesc(Seq);
            }
        }

        /// <summary>
        /// Default expression for the row, e.g. Seq 3 with a numeric plot gives "#3 &gt; 0".
        /// </summary>
        [XmlIgnore]
        public string StrInit
        {
            get
            {
                return GetSeqAndTypeInitStr(Seq, LeftValue.PlotType);
            }
        }

        [XmlAttribute]
        public int ReturnBar
        {
            get
            {
                return GetProperty(() => ReturnBar);
            }
            // Negative values are rejected by writing back the current value, e.g. assigning -1
            // while ReturnBar is 5 leaves it at 5.
            set
            {
                SetProperty(() => ReturnBar, value >= 0 ? value : ReturnBar);
            }
        }

        [XmlElement]
        public CSelectStockConditionFunction LeftValue
        {
            get;
            set;
        }

        [XmlIgnore]
        public string LeftShowValue
        {
            get
            {
                return LeftValue.ShowValue;
            }
        }
        #endregion

        /// <summary>
        /// PlotNumeric and any unlisted plot type share the numeric label.
        /// </summary>
        [XmlIgnore]
        public string PlotTypeDesc
        {
            get
            {
                switch (LeftValue.PlotType)
                {
                    case ETacPlotType.PlotString:
                        return "字符串型";
                    case ETacPlotType.PlotBool:
                        return "布尔型";
                    case ETacPlotType.PlotNumeric:
                    default:
                        break;
                }
                return "数值型";
            }
        }

        /// <summary>
        /// Only the left operand exists, so bLeft false changes nothing and returns a non-empty
        /// failure message; success returns an empty string.
        /// </summary>
        public string SetPlotValue(bool bLeft, string strategyCode, string strategyName, string strategyAuth, string plotName, ETacPlotType plottype)
        {
            if (bLeft)
            {
                LeftValue.SetPlotValue(strategyCode, strategyName, strategyAuth, plotName, plottype);
                RaiseShowValueChanged(true);
                return string.Empty;
            }
            return "指标类型不一致，修改失败";
        }

        /// <summary>
        /// LeftShowValue is always refreshed, but PlotTypeDesc only when bLeft is true, since only
        /// the left operand's plot type feeds it.
        /// </summary>
        public void RaiseShowValueChanged(bool bLeft)
        {
            RaisePropertyChanged("LeftShowValue");
            if (bLeft)
            {
                RaisePropertyChanged("PlotTypeDesc");
            }
        }

        /// <summary>
        /// Literal numbers are left out, so the result holds LeftValue or is empty.
        /// </summary>
        public List<CSelectStockConditionFunction> GetConditionFunctions()
        {
            List<CSelectStockConditionFunction> vals = new List<CSelectStockConditionFunction>(2);
            if(!LeftValue.IsNumber)
            {
                vals.Add(LeftValue);
            }
            return vals;
        }

        /// <summary>
        /// The order is fixed: sequence label, strategy name, plot name, ReturnBar, then the
        /// operand's value-type parameter.
        /// </summary>
        public List<string> GetParamStrList()
        {
            return new List<string> {
                SeqDesc,
                LeftValue.StrategyName,
                LeftValue.PlotName,
                ReturnBar.ToString(),
                LeftValue.GetValueTypeParam(),
            };
        }

        public static string GetSeqDesc(int seq)
        {
            return string.Format("#{0}", seq);
        }

        /// <summary>
        /// String plots test for a non-empty value ("#3 != ''") and numeric plots for a positive
        /// one ("#3 &gt; 0"), while bool or unlisted plot types use the bare label "#3".
        /// </summary>
        public static string GetSeqAndTypeInitStr(int seq, ETacPlotType plotType)
        {
            string strInit = GetSeqDesc(seq);
            switch(plotType)
            {
                case ETacPlotType.PlotString:
                    return strInit + " != ''";
                case ETacPlotType.PlotNumeric:
                    return strInit + " > 0";
                case ETacPlotType.PlotBool:
                default:
                    break;
            }
            return strInit;
        }
    }
    ///////////////////////////////////////////////////////////
}
