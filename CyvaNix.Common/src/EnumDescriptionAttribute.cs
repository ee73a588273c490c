using System;

namespace CyvaNix
{
    /// <summary>
    /// 枚举值的说明文字，由 NormalCommon.GetDesciption 读取
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute(string desc)
        {
            Desc = desc;
        }

        public string Desc { get; private set; }
    }
}
