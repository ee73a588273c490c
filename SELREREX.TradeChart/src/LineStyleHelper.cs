/*
 * Maps an ELineStyle to a dash pattern array for a GDI+ pen, where null means a solid line and the
 * numbers give alternating dash and gap lengths in multiples of the pen width.
 */
namespace SELREREX.TradeChart
{
    using BriviVik.Entities.Enums;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// LineDrawStyleUtils字线形【线宽，画线类型，左右线形样式】，
    /// 满足K线图的要求
    ///            10           5        4       5
    /// _____________________________________________________
    /// </summary>
    public static class LineStyleHelper
    {
       
        /// <summary>
        /// 根据线型，得到画线style
        /// </summary>
        /// <param name="ctLineStype"></param>
        /// <returns></returns>
        public static float[] CtLineStyleToValue(ELineStyle ctLineStype)
        {
            
            float[] value = new float[0];
            switch (ctLineStype)
            {
                case ELineStyle.LineType_Solid:
                case ELineStyle.Custom:
                case ELineStyle.None:
                    // Solid, Custom and None all return null, so callers must treat null as "leave
                    // the pen solid".
                    value = null; //实线
                    break;
                case ELineStyle.LineType_Dashed:
                    value = new float[] { 3, 3 };
                    break;
                case ELineStyle.Dot:
                    // Dot uses the 10, 5, 4, 5 pattern drawn in the class comment. Styles not
                    // listed here return an empty array rather than null.
                    value = new float[] { 10, 5, 4, 5 };
                    break;
                case ELineStyle.LineType_Dash_DianHua:
                    value = new float[] { 20, 5 };
                    break;
            }

            return value;
        }      
    }
}
