using CyvaNix.Converter;

namespace ZenleTec.Modules.Tactic.Views.Converters
{
    /// <summary>
    /// 函数返回值类型在属性表中以其说明文字显示.
    /// </summary>
    public class TacticsFuncRetTypeToStringConverter : EnumTypeConvert
    {
        public TacticsFuncRetTypeToStringConverter() : base(typeof(ETacticsFuncRetType))
        {
        }
    }
}
