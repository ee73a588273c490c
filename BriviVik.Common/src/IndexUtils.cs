/*
 * Holds shared chart line styles. LineColorList gives 16 opaque ARGB colours, the first eight
 * plain (black, white, yellow and so on) and the rest mixed shades, and DashArrayList gives four
 * dash patterns filled in by the static constructor. Both are public mutable static lists, so a
 * change made by any caller is seen by every other. Callers pick a style by index, so the valid
 * ranges are 0 to 15 for colours and 0 to 3 for patterns.
 */
using System.Collections.Generic;
using System.Drawing;

namespace BriviVik.Common
{
    /// <summary>
    /// K 线线型颜色定义
    /// </summary>
    public class IndexUtils
    {
        /// <summary>
        /// DashArrayList 为线的样式
        /// </summary>
        public static List<List<double>> DashArrayList = new List< List<double>>();

        /// <summary>
        /// LineColorList 为线条颜色列表
        /// </summary>
        public static  List< Color> LineColorList = new List<Color>(){
                                    System.Drawing.Color.FromArgb(255, 0, 0, 0),//黑色
                                    System.Drawing.Color.FromArgb(255, 255, 255, 255),//白色
                                    System.Drawing.Color.FromArgb(255, 255, 255, 0),//黄色
                                    System.Drawing.Color.FromArgb(255, 0, 255, 255),//浅蓝
                                    System.Drawing.Color.FromArgb(255, 255, 0, 255),//紫色
                                    System.Drawing.Color.FromArgb(255, 255, 0, 0),//红色
                                    System.Drawing.Color.FromArgb(255, 0, 255, 0)  ,// 绿色
                                    System.Drawing.Color.FromArgb(255, 0, 0, 255),//蓝色

                                    System.Drawing.Color.FromArgb(255, 227, 124, 0)   ,//导数红1
                                    System.Drawing.Color.FromArgb(255, 175, 41, 46)   ,//导数红2
                                    System.Drawing.Color.FromArgb(255, 72, 20, 120) ,// 导数绿1
                                    System.Drawing.Color.FromArgb(255, 0, 58, 105)	   ,//导数蓝1
                                    System.Drawing.Color.FromArgb(255, 0, 121, 107)	   ,//导数蓝2
                                    System.Drawing.Color.FromArgb(255, 152, 134, 0)	  ,//棕
                                    System.Drawing.Color.FromArgb(255, 109, 64, 97)	  ,//紫色
                                    System.Drawing.Color.FromArgb(255, 203, 94, 155)	//粉色

                                                    };




        /// <summary>
        /// 静态方法初始化
        /// </summary>
        static IndexUtils()
        {
            //线的样式
            List<double> lineStyle1 = new List<double>();
            // Index 0 is an empty pattern, with no dash or gap lengths at all.
            DashArrayList.Add(lineStyle1);

            List<double> lineStyle2 = new List<double>();
            // Index 1 repeats 3, 2, read in the usual dash-array way as a dash of 3 and then a gap
            // of 2.
            lineStyle2.Add(3);
            lineStyle2.Add(2);
            lineStyle2.Add(3);
            lineStyle2.Add(2);
            DashArrayList.Add(lineStyle2);

            List<double> lineStyle3 = new List<double>();

            // Index 2 uses the shorter 2, 1 pair, giving a denser dash than index 1.
            lineStyle3.Add(2);
            lineStyle3.Add(1);
            lineStyle3.Add(2);
            lineStyle3.Add(1);
            DashArrayList.Add(lineStyle3);

            List<double> lineStyle4 = new List<double>();
            // Index 3 mixes lengths (a dash of 5, gap 2, dash 1, gap 2), so long and short dashes
            // alternate.
            lineStyle4.Add(5);
            lineStyle4.Add(2);
            lineStyle4.Add(1);
            lineStyle4.Add(2);
            DashArrayList.Add(lineStyle4);
        }
    }
}
