/*
 * Models one order condition: in custom mode a left operand, an operator and a right operand, and
 * otherwise a list of system functions. RefreshContext builds the display text from the operands,
 * and ConvertToNative turns the condition into the engine's expression form, choosing its shape by
 * SelectCustomCondition. The copy constructor deep-copies the operands and system functions, while
 * CopyFrom writes into the existing LeftValue and RightValue objects and refills SysFuncs. Only
 * Seq, Context and Description go through BindableBase property storage and so notify bindings
 * when set; the other properties are plain auto properties.
 */
using DevExpress.Mvvm;
using System.Xml.Serialization;
using System.Linq;
using CyvaNix;
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    ///////////////////////////////////////////////////////////
    /// <summary>
    /// 获取条件公式
    /// </summary>
    public class COrderConditionSetting : BindableBase, IBindModel
    {
        /// <summary>
        /// Both operands and SysFuncs are created non-null because CopyFrom, RefreshContext and the
        /// system-function branch of ConvertToNative use them without null checks; OperatorType
        /// stays unknown until one is chosen.
        /// </summary>
        public COrderConditionSetting()
        {
            OperatorType = torsafen.NativeOrderOperatorType.EOrder_UnKnown;
            LeftValue = new COrderConditionFunction();
            RightValue = new COrderConditionFunction();
            SysFuncs = new List<COrderConditionFunction>();
            // New conditions start in custom mode.
            SelectCustomCondition = true;
        }

        /// <summary>
        /// ImageDelete is copied by reference, so both objects share one byte array; the operands
        /// and every system function are cloned.
        /// </summary>
        public COrderConditionSetting (COrderConditionSetting src)
        {
            ImageDelete = src.ImageDelete;
            Seq = src.Seq;
            Context = src.Context;
            Description = src.Description;
            OperatorType = src.OperatorType;
            LeftValue = new COrderConditionFunction(src.LeftValue);
            RightValue = new COrderConditionFunction(src.RightValue);
            SysFuncs = new List<COrderConditionFunction>();
            foreach(COrderConditionFunction func in src.SysFuncs)
            {
                SysFuncs.Add(new COrderConditionFunction(func));
            }
            EnableLayerIndex = src.EnableLayerIndex;
            LayerIndex = src.LayerIndex;
            SelectCustomCondition = src.SelectCustomCondition;
        }

        /// <summary>
        /// src and its SysFuncs must be non-null; SysFuncs keeps its list object but gets fresh
        /// clones of the source's functions.
        /// </summary>
        public void CopyFrom (COrderConditionSetting src)
        {
            ImageDelete = src.ImageDelete;
            Seq = src.Seq;
            Context = src.Context;
            Description = src.Description;
            OperatorType = src.OperatorType;
            // Copies into the existing operands, so LeftValue and RightValue must already be
            // non-null.
            LeftValue.CopyFrom(src.LeftValue);
            RightValue.CopyFrom(src.RightValue);
            SysFuncs.Clear();
            foreach (COrderConditionFunction func in src.SysFuncs)
            {
                SysFuncs.Add(new COrderConditionFunction(func));
            }
            EnableLayerIndex = src.EnableLayerIndex;
            LayerIndex = src.LayerIndex;
            SelectCustomCondition = src.SelectCustomCondition;
        }


        #region sealed
        /// <summary>
        /// Excluded from XML, so it is not saved with the condition.
        /// </summary>
        [XmlIgnore]
        public byte[] ImageDelete
        {
            get; set;
        }

        /// <summary>
        /// Seq becomes the native expression id in ConvertToNative.
        /// </summary>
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
        /// Display text for the condition, normally produced by RefreshContext; it is saved as an
        /// attribute, so the stored text can differ from the operands until RefreshContext runs
        /// again.
        /// </summary>
        [XmlAttribute]
        public string Context
        {
            get
            {
                return GetProperty(() => Context);
            }
            set
            {
                SetProperty(() => Context, value);
            }
        }

        [XmlAttribute]
        public string Description
        {
            get
            {
                return GetProperty(() => Description);
            }
            set
            {
                SetProperty(() => Description, value);
            }
        }

        /// <summary>
        /// Not saved to XML; system-function choices are lost across save and load and must be
        /// repopulated.
        /// </summary>
        [XmlIgnore]
        public List<COrderConditionFunction> SysFuncs
        {
            get;
            set;
        }

        /// <summary>
        /// Has no XmlAttribute, so the serializer writes it as a child element; in system-function
        /// mode it is copied into each function before conversion.
        /// </summary>
        public bool EnableLayerIndex
        {
            get;
            set;
        }

        // 副图层索引
        [XmlAttribute]
        public uint LayerIndex
        {
            get;
            set;
        }

        // 是否选择自定义条件，true-自定义条件，false-系统函数
        [XmlAttribute]
        public bool SelectCustomCondition
        {
            get;
            set;
        }

        /// <summary>
        /// Serialized as a nested element carrying the operand's own attributes and parameter list.
        /// </summary>
        [XmlElement]
        public COrderConditionFunction LeftValue
        {
            get;
            set;
        }

        [XmlAttribute]
        public torsafen.NativeOrderOperatorType OperatorType
        {
            get;
            set;
        }

        [XmlElement]
        public COrderConditionFunction RightValue
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Context does not follow operand or operator changes on its own, so this must be called
        /// after them; a number operand with no parameters adds an empty piece, since string.Format
        /// writes null as empty.
        /// </summary>
        public void RefreshContext()
        {
            // E.g. "MA.MA1 > 10", using the operator's display description.
            Context = string.Format("{0} {1} {2}", LeftValue.GetNameDesc(), torsafen.CNativeEnumConvert.ConvertToDescription(OperatorType), RightValue.GetNameDesc());
        }

        public torsafen.CNativeExpressionSetting ConvertToNative ()
        {
            // Seq is cast to uint, so a negative Seq wraps to a large id.
            if (SelectCustomCondition)
            {
                // Custom mode sends both operands with the chosen operator; a null operand becomes
                // a null native value through the null-conditional call.
                return new torsafen.CNativeExpressionSetting
                {
                    id = (uint)Seq,
                    leftValue = LeftValue?.ConvertToNative(),
                    type = OperatorType,
                    rightValue = RightValue?.ConvertToNative(),
                };
            }
            else
            {
                // The condition's layer settings are pushed into every system function before
                // conversion, overwriting their own values.
                foreach(var func in SysFuncs)
                {
                    // This changes the stored system functions themselves, not copies, so their
                    // layer values stay changed after the call.
                    func.EnableLayerIndex = EnableLayerIndex;
                    func.LayerIndex = LayerIndex;
                }
                // A system function is sent as the right side alone with Equal as the operator;
                // only the first function is used, and an empty list sends a null right side.
                return new torsafen.CNativeExpressionSetting
                {
                    id = (uint)Seq,
                    leftValue = null,
                    type = torsafen.NativeOrderOperatorType.EOrder_EQ,
                    rightValue = SysFuncs.FirstOrDefault()?.ConvertToNative(),
                };
            }
        }
    }
    ///////////////////////////////////////////////////////////
}
