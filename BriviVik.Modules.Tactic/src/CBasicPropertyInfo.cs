/*
 * Presents a CFuncModel through objects whose properties carry the System.ComponentModel
 * attributes (Category, DisplayName, ReadOnly, Description, TypeConverter) that property-grid
 * style editors read to group, label and lock fields. SetOrignal must be called before anything
 * reads a property, because every getter goes straight through m_FuncModel. The two edit classes
 * write changes into the held model and raise PropertyChanged with the changed property's name.
 * The two read-only classes show the same fields with ReadOnly(true) and no setters. The function
 * classes add a return type, mapped to and from torsafen.NativeTBLReturnType; the formula classes
 * add show mode and scale mode instead.
 */
using System.ComponentModel;
using ZenleTec.Modules.Entities.Tactic;

namespace ZenleTec.Modules.Tactic.Views
{
    public class CBasicPropertyInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Model every derived property reads and writes. It stays null until SetOrignal is called,
        /// and no getter checks for null, so reading any property before then throws
        /// NullReferenceException.
        /// </summary>
        protected CFuncModel m_FuncModel;

        /// <summary>
        /// Only stores the reference and raises no PropertyChanged, so a view already bound to this
        /// object is not told that the model was swapped.
        /// </summary>
        public void SetOrignal(CFuncModel func)
        {
            m_FuncModel = func;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers pass the property name as a literal string, so renaming a property also means
        /// changing the string passed by its setter.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Editable view of a function: Name, RetDataType, EncryType and Remark have setters that write
    /// through to the model, and every other property is get-only and marked ReadOnly.
    /// </summary>
    public class CEditFuncPropertyInfo : CBasicPropertyInfo
    {
        [Category("函数属性")]
        [DisplayName("简称")]
        [ReadOnly(true)]
        public string Code => m_FuncModel.Code;

        [Category("函数属性")]
        [DisplayName("名称")]
        public string Name
        {
            get { return m_FuncModel.Name; }
            set
            {
                m_FuncModel.Name = value;
                OnPropertyChanged("Name");
            }
        }

        [Category("函数属性")]
        [DisplayName("类型")]
        [ReadOnly(true)]
        public string TypeDesc => m_FuncModel.TypeDesc;

        [Category("函数属性")]
        [DisplayName("返回值类型")]
        [TypeConverter(typeof(Converters.TacticsFuncRetTypeToStringConverter))]
        public ETacticsFuncRetType RetDataType
        {
            // Translates the model's native return type into ETacticsFuncRetType. Any value other
            // than the four listed falls into default and is shown as Bool. If the user then picks
            // Bool, the setter stores ReturnType_Bool, replacing the original value.
            get
            {
                switch (m_FuncModel.TacticsFuncRetType)
                {
                    case torsafen.NativeTBLReturnType.ReturnType_Bool:
                        return ETacticsFuncRetType.Bool;
                    case torsafen.NativeTBLReturnType.ReturnType_Integer:
                        return ETacticsFuncRetType.Integer;
                    case torsafen.NativeTBLReturnType.ReturnType_Numeric:
                        return ETacticsFuncRetType.Numeric;
                    case torsafen.NativeTBLReturnType.ReturnType_String:
                        return ETacticsFuncRetType.String;
                    default:
                        return ETacticsFuncRetType.Bool;
                }
            }
            // The switch has no default, so a value outside the four enum members leaves the model
            // unchanged. PropertyChanged is still raised afterwards.
            set
            {
                switch (value)
                {
                    case ETacticsFuncRetType.Bool:
                        m_FuncModel.TacticsFuncRetType = torsafen.NativeTBLReturnType.ReturnType_Bool;
                        break;
                    case ETacticsFuncRetType.Numeric:
                        m_FuncModel.TacticsFuncRetType = torsafen.NativeTBLReturnType.ReturnType_Numeric;
                        break;
                    case ETacticsFuncRetType.String:
                        m_FuncModel.TacticsFuncRetType = torsafen.NativeTBLReturnType.ReturnType_String;
                        break;
                    case ETacticsFuncRetType.Integer:
                        m_FuncModel.TacticsFuncRetType = torsafen.NativeTBLReturnType.ReturnType_Integer;
                        break;
                }

                // Raised on every set, even when the new value equals the current one.
                OnPropertyChanged("RetDataType");
            }
        }

        [Category("函数属性")]
        [DisplayName("有源码")]
        [ReadOnly(true)]
        public string IsHaveCode => m_FuncModel.strIsHaveCode;

        /// <summary>
        /// EnumTypeConvert controls how the ETacticEncry values appear in the editor. The setter
        /// writes the chosen value straight into the model.
        /// </summary>
        [Description("选择可以切换加锁或不加锁")]
        [Category("函数属性")]
        [DisplayName("加锁")]
        [TypeConverter(typeof(CyvaNix.Converter.EnumTypeConvert))]
        public ETacticEncry EncryType
        {
            get { return m_FuncModel.EncryType; }
            set
            {
                m_FuncModel.EncryType = value;
                OnPropertyChanged("EncryType");
            }
        }

        [Category("函数属性")]
        [DisplayName("只读")]
        [ReadOnly(true)]
        public string IsReadOnlyDesc => m_FuncModel.IsReadOnlyDesc;

        [Category("函数属性")]
        [DisplayName("编译成功")]
        [ReadOnly(true)]
        public string IsCompile => m_FuncModel.strIsCompileEx;

        [Category("函数属性")]
        [DisplayName("修改时间")]
        [ReadOnly(true)]
        public string ModifiedTimeDesc => m_FuncModel.ModifiedTimeDesc;

        [Category("函数属性")]
        [DisplayName("来源")]
        [ReadOnly(true)]
        public string Author => m_FuncModel.Author;

        [Category("函数属性")]
        [DisplayName("注释")]
        public string Remark
        {
            get { return m_FuncModel.Remark; }
            set
            {
                m_FuncModel.Remark = value;
                OnPropertyChanged("Remark");
            }
        }
    }

    /// <summary>
    /// Read-only view of a function. It has the same fields and category as CEditFuncPropertyInfo,
    /// but with no setters, so it never raises PropertyChanged.
    /// </summary>
    public class CReadOnlyFuncPropertyInfo : CBasicPropertyInfo
    {
        [Category("函数属性")]
        [DisplayName("简称")]
        [ReadOnly(true)]
        public string Code => m_FuncModel.Code;

        [Category("函数属性")]
        [DisplayName("名称")]
        [ReadOnly(true)]
        public string Name => m_FuncModel.Name;

        [Category("函数属性")]
        [DisplayName("类型")]
        [ReadOnly(true)]
        public string TypeDesc => m_FuncModel.TypeDesc;

        /// <summary>
        /// ReadOnly(true) keeps the editor from offering the drop-down that the TypeConverter would
        /// otherwise provide.
        /// </summary>
        [Category("函数属性")]
        [DisplayName("返回值类型")]
        [TypeConverter(typeof(Converters.TacticsFuncRetTypeToStringConverter))]
        [ReadOnly(true)]
        public ETacticsFuncRetType RetDataType
        {
            // Same mapping as the editable getter, with unknown values shown as Bool. Both copies
            // must change together or the two views will disagree.
            get
            {
                switch (m_FuncModel.TacticsFuncRetType)
                {
                    case torsafen.NativeTBLReturnType.ReturnType_Bool:
                        return ETacticsFuncRetType.Bool;
                    case torsafen.NativeTBLReturnType.ReturnType_Integer:
                        return ETacticsFuncRetType.Integer;
                    case torsafen.NativeTBLReturnType.ReturnType_Numeric:
                        return ETacticsFuncRetType.Numeric;
                    case torsafen.NativeTBLReturnType.ReturnType_String:
                        return ETacticsFuncRetType.String;
                    default:
                        return ETacticsFuncRetType.Bool;
                }
            }
        }

        [Category("函数属性")]
        [DisplayName("有源码")]
        [ReadOnly(true)]
        public string IsHaveCode => m_FuncModel.strIsHaveCode;

        [Category("函数属性")]
        [DisplayName("只读")]
        [ReadOnly(true)]
        public string IsReadOnlyDesc => m_FuncModel.IsReadOnlyDesc;

        [Category("函数属性")]
        [DisplayName("编译成功")]
        [ReadOnly(true)]
        public string IsCompile => m_FuncModel.strIsCompileEx;

        [Category("函数属性")]
        [DisplayName("修改时间")]
        [ReadOnly(true)]
        public string ModifiedTimeDesc => m_FuncModel.ModifiedTimeDesc;

        [Category("函数属性")]
        [DisplayName("来源")]
        [ReadOnly(true)]
        public string Author => m_FuncModel.Author;

        [Category("函数属性")]
        [DisplayName("注释")]
        [ReadOnly(true)]
        public string Remark => m_FuncModel.Remark;
    }

    /// <summary>
    /// Editable view of a formula under its own category. It drops RetDataType and adds ShowMode
    /// and ScaleMode, which are writable like Name, EncryType and Remark.
    /// </summary>
    public class CEditFormularPropertyInfo : CBasicPropertyInfo
    {
        [Category("公式属性")]
        [DisplayName("简称")]
        [ReadOnly(true)]
        public string Code => m_FuncModel.Code;

        [Category("公式属性")]
        [DisplayName("名称")]
        public string Name
        {
            get { return m_FuncModel.Name; }
            set
            {
                m_FuncModel.Name = value;
                OnPropertyChanged("Name");
            }
        }

        [Category("公式属性")]
        [DisplayName("类型")]
        [ReadOnly(true)]
        public string TypeDesc => m_FuncModel.TypeDesc;

        /// <summary>
        /// The chosen ETacticShowMode is written to the model and then announced via
        /// PropertyChanged. The attribute text describes it as main-chart versus sub-chart display.
        /// </summary>
        [Description("选择可以切换主图或子图显示")]
        [Category("公式属性")]
        [DisplayName("显示方式")]
        [TypeConverter(typeof(CyvaNix.Converter.EnumTypeConvert))]
        public ETacticShowMode ShowMode
        {
            get { return m_FuncModel.ShowMode; }
            set
            {
                m_FuncModel.ShowMode = value;
                OnPropertyChanged("ShowMode");
            }
        }

        /// <summary>
        /// Same write-then-notify pattern as ShowMode, for the absolute-or-relative coordinate
        /// choice named in the Description.
        /// </summary>
        [Description("选择可以切换图形以绝对坐标或相对坐标的方式显示")]
        [Category("公式属性")]
        [DisplayName("坐标类型")]
        [TypeConverter(typeof(CyvaNix.Converter.EnumTypeConvert))]
        public ETacticScaleMode ScaleMode
        {
            get { return m_FuncModel.ScaleMode; }
            set
            {
                m_FuncModel.ScaleMode = value;
                OnPropertyChanged("ScaleMode");
            }
        }

        [Category("公式属性")]
        [DisplayName("有源码")]
        [ReadOnly(true)]
        public string IsHaveCode => m_FuncModel.strIsHaveCode;

        [Description("选择可以切换加锁或不加锁")]
        [Category("公式属性")]
        [DisplayName("加锁")]
        [TypeConverter(typeof(CyvaNix.Converter.EnumTypeConvert))]
        public ETacticEncry EncryType
        {
            get { return m_FuncModel.EncryType; }
            set
            {
                m_FuncModel.EncryType = value;
                OnPropertyChanged("EncryType");
            }
        }

        [Category("公式属性")]
        [DisplayName("只读")]
        [ReadOnly(true)]
        public string IsReadOnlyDesc => m_FuncModel.IsReadOnlyDesc;

        [Category("公式属性")]
        [DisplayName("编译成功")]
        [ReadOnly(true)]
        public string IsCompile => m_FuncModel.strIsCompileEx;

        [Category("公式属性")]
        [DisplayName("修改时间")]
        [ReadOnly(true)]
        public string ModifiedTimeDesc => m_FuncModel.ModifiedTimeDesc;

        [Category("公式属性")]
        [DisplayName("来源")]
        [ReadOnly(true)]
        public string Author => m_FuncModel.Author;

        [Category("公式属性")]
        [DisplayName("注释")]
        public string Remark
        {
            get { return m_FuncModel.Remark; }
            set
            {
                m_FuncModel.Remark = value;
                OnPropertyChanged("Remark");
            }
        }
    }

    /// <summary>
    /// Read-only counterpart of CEditFormularPropertyInfo. Every property, including ShowMode and
    /// ScaleMode, is an expression-bodied getter marked ReadOnly.
    /// </summary>
    public class CReadOnlyFormularPropertyInfo : CBasicPropertyInfo
    {
        [Category("公式属性")]
        [DisplayName("简称")]
        [ReadOnly(true)]
        public string Code => m_FuncModel.Code;

        [Category("公式属性")]
        [DisplayName("名称")]
        [ReadOnly(true)]
        public string Name => m_FuncModel.Name;

        [Category("公式属性")]
        [DisplayName("类型")]
        [ReadOnly(true)]
        public string TypeDesc => m_FuncModel.TypeDesc;

        [Category("公式属性")]
        [DisplayName("显示方式")]
        [TypeConverter(typeof(CyvaNix.Converter.EnumTypeConvert))]
        [ReadOnly(true)]
        public ETacticShowMode ShowMode => m_FuncModel.ShowMode;

        [Category("公式属性")]
        [DisplayName("坐标类型")]
        [TypeConverter(typeof(CyvaNix.Converter.EnumTypeConvert))]
        [ReadOnly(true)]
        public ETacticScaleMode ScaleMode => m_FuncModel.ScaleMode;

        [Category("公式属性")]
        [DisplayName("有源码")]
        [ReadOnly(true)]
        public string IsHaveCode => m_FuncModel.strIsHaveCode;

        [Category("公式属性")]
        [DisplayName("只读")]
        [ReadOnly(true)]
        public string IsReadOnlyDesc => m_FuncModel.IsReadOnlyDesc;

        [Category("公式属性")]
        [DisplayName("编译成功")]
        [ReadOnly(true)]
        public string IsCompile => m_FuncModel.strIsCompileEx;

        [Category("公式属性")]
        [DisplayName("修改时间")]
        [ReadOnly(true)]
        public string ModifiedTimeDesc => m_FuncModel.ModifiedTimeDesc;

        [Category("公式属性")]
        [DisplayName("来源")]
        [ReadOnly(true)]
        public string Author => m_FuncModel.Author;

        [Category("公式属性")]
        [DisplayName("注释")]
        [ReadOnly(true)]
        public string Remark => m_FuncModel.Remark;
    }
}
