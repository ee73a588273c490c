using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using CyvaNix.Common;

namespace CyvaNix.Converter
{
    /// <summary>
    /// 属性表里的枚举: 以 EnumDescription 的文字显示与选择.
    /// </summary>
    public class EnumTypeConvert : EnumConverter
    {
        public EnumTypeConvert(Type type) : base(type)
        {
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Enum)
            {
                return NormalCommon.GetDescription((Enum)value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                var hit = Enum.GetValues(EnumType).Cast<Enum>().FirstOrDefault(c => NormalCommon.GetDescription(c) == text);
                if (hit != null)
                {
                    return hit;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
