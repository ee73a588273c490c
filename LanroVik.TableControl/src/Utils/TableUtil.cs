/*
 * Static helpers for building fonts with combined style flags and for testing ETableElementStates
 * bit flags.
 */
using System.Drawing;
using LanroVik.TableControl.Element;
using System.Windows.Forms;

namespace LanroVik.TableControl.Utils
{
    public class TableUtil
    {
        /// <summary>
        /// Uses a fixed family name at the given size in points with a regular style.
        /// </summary>
        public static Font GetDefaultFont(int fontSize)
        {
            return TableUtil.CreateFont("微软雅黑", fontSize, FontStyle.Regular);
        }

        /// <summary>
        /// The style flags are OR'ed together, so Bold with isUnderLine true gives Bold|Underline,
        /// and the size is read in the given unit, points by default.
        /// </summary>
        internal static Font CreateFont(string familyName, int fontSize, FontStyle FStyle, bool isUnderLine = false, bool isDeleteLine = false, GraphicsUnit unit = GraphicsUnit.Point)
        {
            FontStyle fstyle = FontStyle.Regular;

            fstyle = fstyle | FStyle;
            if (isUnderLine)
            {
                fstyle = fstyle | FontStyle.Underline;
            }
            if (isDeleteLine)
            {
                fstyle = fstyle | FontStyle.Strikeout;
            }

            return new Font(familyName, fontSize, fstyle, unit);
        }

        /// <summary>
        /// True when all bits of testStates are set in state; an empty testStates is always
        /// included.
        /// </summary>
        internal static bool IsIncludeByState(ETableElementStates state, ETableElementStates testStates)
        {
            return ((state & testStates) == testStates);
        }

        /// <summary>
        /// True when none of the bits of testStates are set in state; an empty testStates is always
        /// excluded.
        /// </summary>
        internal static bool IsExcludeByState(ETableElementStates state, ETableElementStates testStates)
        {
            return ((state & testStates) == 0);
        }
    }
}
