/*
 * Holds the result of locating a point in the table: the kind of hit and its detail, the row and
 * column handles, a start column, the neighboring column used by resize hits, and the point
 * itself. A new instance starts with both kinds at None and both handles at -1.
 */
using System;
using System.Drawing;

namespace LanroVik.TableControl.Model
{
    public class HitTestInfo
    {
        public HitTestInfo()
        {
            Type = HitTestType.None;
            DetailType = HitTestDetailType.None;
            RowHandle = -1;
            ColHandle = -1;
        }


        public HitTestType Type { get; set; }
        public HitTestDetailType DetailType { get; set; }
        public int RowHandle { get; set; }
        public int ColHandle { get; set; }
        public int ColStart { get; set; }
        public int AdjacentColHandle { get; set; }
        public Point HitPoint { get; set; }
        /// <summary>
        /// True only for a Cell hit.
        /// </summary>
        public bool InRow
        {
            get
            {
                return Type == HitTestType.Cell;
            }
        }
        /// <summary>
        /// Returns ColHandle for a ColumnRisizeRight hit and AdjacentColHandle for every other
        /// detail type.
        /// </summary>
        public int GetOkColHandle()
        {
            if (DetailType == HitTestDetailType.ColumnRisizeRight)
            {
                return ColHandle;
            }
            else
            {
                return AdjacentColHandle;
            }
        }
    }
}
