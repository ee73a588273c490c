/*
 * One table row: a list of cell values plus state flags, starting Visible. Selected reads and
 * toggles one flag in State. UpdateDataByNoNull merges another row's values in place without
 * growing the list. The three typed list methods create the value list when it is missing and
 * append to it.
 */
namespace SELREREX.TradeChart.Common
{
    using System;
    using System.Collections.Generic;

    public class TableDataRow
    {
        /// <summary>
        /// 行数据
        /// </summary>
        public List<object> DataRowItem { get; set; }

        public TableDataRow()
        {
            State = ETableElementStates.Visible;
        }

        public ETableElementStates State { get; internal set; }

        public bool Selected
        {
            get
            {
                return (State & ETableElementStates.Selected) != 0;
            }

            set
            {
                // Setting the current value again leaves State untouched.
                if (((State & ETableElementStates.Selected) != 0) != value)
                {
                    if (value)
                    {
                        State |= ETableElementStates.Selected;
                    }
                    else
                    {
                        State &= ~ETableElementStates.Selected;
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites cells position by position where the source value is non-null, never past
        /// this row's own length. Own [1,2,3] with source [null,5,6,7] becomes [1,5,6]. A null
        /// source, or a row with no values, leaves everything as it is.
        /// </summary>
        public void UpdateDataByNoNull(TableDataRow dataRow)
        {
            if (dataRow != null && dataRow.DataRowItem != null)
            {
                for (int i = 0; i < dataRow.DataRowItem.Count; i++)
                {
                    if (DataRowItem != null && i < DataRowItem.Count)
                    {
                        if (dataRow.DataRowItem[i] != null)
                        {
                            DataRowItem[i] = dataRow.DataRowItem[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends rather than replaces: existing items stay, and the strings follow them. A null
        /// list changes nothing and does not even create the value list.
        /// </summary>
        public void UpdateStringListData(List<string> list)
        {
            if (list == null)
            {
                return;
            }

            if (DataRowItem == null)
            {
                DataRowItem = new List<object>();
            }

            for (int i = 0; i < list.Count; i++)
            {
                // Every non-null string is appended, whatever nulls came before it.
                if (DataRowItem != null)
                {
                    if (list[i] != null)
                    {
                        DataRowItem.Add(list[i]);
                    }
                }
            }
        }

        public void UpdateNumericListData(List<double> list)
        {
            if (list == null)
            {
                return;
            }

            if (DataRowItem == null)
            {
                DataRowItem = new List<object>();
            }

            // Each value is appended after the existing items. The list grows by one on every
            // pass, so the index check passes each time: existing [a] with [1.5, 2.5] becomes [a,
            // 1.5, 2.5], with the values stored boxed as double.
            for (int i = 0; i < list.Count; i++)
            {
                if (DataRowItem != null && i <= DataRowItem.Count)
                {
                    DataRowItem.Add(list[i]);
                }
            }
        }

        public void UpdateIntListData(List<int> list)
        {
            if (list == null)
            {
                return;
            }

            if (DataRowItem == null)
            {
                DataRowItem = new List<object>();
            }

            // Same append as UpdateNumericListData, with the values stored boxed as int.
            for (int i = 0; i < list.Count; i++)
            {
                if (DataRowItem != null && i <= DataRowItem.Count)
                {
                    DataRowItem.Add(list[i]);
                }
            }
        }
    }
}
