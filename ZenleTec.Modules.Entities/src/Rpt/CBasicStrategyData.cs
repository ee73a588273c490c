/*
 * Represents one dated row of a basic strategy table as bindable UI state. The caller's key values
 * fill up to twenty string columns, strParameter0 to strParameter19, and each column is found by
 * its name through reflection. Columns, Expand and the time descriptions go through BindableBase's
 * GetProperty/SetProperty, so views are notified of each change. CopyDataFrom refreshes a row from
 * another row, SetIndexString writes one column, and GetPropertyData maps a column name back to
 * its key value by its numeric suffix. Because a missed lookup is skipped, renaming a
 * strParameterN property stops that column being filled without any error.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CyvaNix.Common;
using System.Runtime.CompilerServices;

namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// 基本策略表其他交易日期的行数据信息
    /// </summary>
    public class CBasicStrategyData : BindableBase
    {
        /// <summary>
        /// 最大扩展列数
        /// </summary>
        public const int MaxValueCount = 20;

        /// <summary>
        /// Builds one dated row from its key values; only the first MaxValueCount (20) values fill
        /// the strParameterN columns, the rest stay in KeyValues only. bSlice is stored in
        /// IsSliceData.
        /// </summary>
        public CBasicStrategyData(long dataTime, long publishTime, List<CBasicKeyValueData> lsKeyValues, CBasicStrategyData parent,bool bSlice)
        {
            // KeyValues keeps the caller's list itself, not a copy, so later changes to that list
            // show through KeyValues but never update the columns.
            KeyValues = lsKeyValues;
            Time = dataTime;
            PublishTime = publishTime;
            PublishTimeDesc = CyvaNix.Common.NormalCommon.UnixMillTimeToMillSecFormatString(PublishTime, false);
            ParentData = parent;
            IsSliceData = bSlice;
            DataTimeDesc= CyvaNix.Common.NormalCommon.UnixMillTimeToMillSecFormatString(dataTime, false);
            // Caps the filled column count: with 25 key values, nValueCount becomes 20.
            nValueCount = lsKeyValues.Count;
            if( nValueCount > MaxValueCount)
            {
                nValueCount = MaxValueCount;
            }
            Type type = this.GetType();
            for( int i =0;i< nValueCount; ++i)
            {
                // The name is built from the index, so index 3 targets strParameter3; a name that
                // finds no property is skipped instead of throwing.
                PropertyInfo propi = type.GetProperty(string.Format("strParameter{0}", i));
                if (propi != null)
                {
                    propi.SetValue(this, lsKeyValues[i].Value);
                }
            }
        }
        /// <summary>
        /// 复制src的信息到当前
        /// </summary>
        /// <param name="src"></param>
        public void CopyDataFrom(CBasicStrategyData src)
        {
            // ParentData and Expand are not copied and keep their current values.
            IsSliceData = src.IsSliceData;
            Time=src.Time;
            // The list is copied, so the two rows do not share one list, but the
            // CBasicKeyValueData items inside it are shared.
            KeyValues = new List<CBasicKeyValueData>(src.KeyValues);
            DataTimeDesc = src.DataTimeDesc;
            PublishTime=src.PublishTime;
            PublishTimeDesc = src.PublishTimeDesc;
            nValueCount = src.nValueCount;
            Type type = this.GetType();
            // Only the first src.nValueCount columns are written; any column beyond that keeps the
            // text it already had.
            for (int i = 0;i<nValueCount;++i)
            {
                PropertyInfo propi = type.GetProperty(string.Format("strParameter{0}", i));
                if (propi != null)
                {
                    propi.SetValue(this, propi.GetValue(src));
                }
            }

        }

        /// <summary>
        /// Writes one column by index without touching KeyValues or nValueCount, so the column text
        /// can differ from the key value at that index.
        /// </summary>
        public void SetIndexString(int nIndex,string strValue)
        {
            // An index of 20 or more is ignored. A negative index builds a name such as
            // strParameter-1, which finds no property and is also ignored.
            if(nIndex>=MaxValueCount)
            {
                return;
            }
            PropertyInfo propi = this.GetType().GetProperty(string.Format("strParameter{0}", nIndex));
            if (propi != null)
            {
                propi.SetValue(this, strValue);
            }
        }

        public CBasicKeyValueData GetPropertyData( string strProperty)
        {
            string strPreStr= "strParameter";
            int n = -1;
            // Expects a column name such as strParameter7: the text after the 12-character prefix
            // is parsed to 7, and KeyValues[7] is returned. A shorter name makes Substring throw.
            // A non-numeric suffix gives null. Bounds are checked against KeyValues rather than
            // MaxValueCount, so strParameter25 returns the 26th key value when one exists.
            if(int.TryParse(strProperty.Substring(strPreStr.Length), out n)&&n>=0&&n<KeyValues.Count)
            {
                return KeyValues[n];
            }
            return null;
        }
        public string GetPropertyString(string strProperty)
        {
            // Reads any public property by name: a value that is not a string gives null, and an
            // unknown name gives an empty string.
            PropertyInfo propi = this.GetType().GetProperty(strProperty);
            if (propi != null)
            {
                return propi.GetValue(this) as string;
            }
            return string.Empty;
        }

        public bool Expand { get => GetProperty(() => Expand); set => SetProperty(() => Expand, value); }

        public bool IsSliceData { get; set; } //是否切片数据

        public List<CBasicKeyValueData> KeyValues { get; private set; }

        /// <summary>
        /// Number of columns filled from KeyValues, from 0 to MaxValueCount; SetIndexString does
        /// not change it.
        /// </summary>
        public int nValueCount { get; private set; }

        /// <summary>
        /// Set only by the constructor; CBasicStrategyTreeData passes null, so a tree node has no
        /// parent.
        /// </summary>
        public CBasicStrategyData ParentData { get; private set; }
        /// <summary>
        /// 数据时间
        /// </summary>
        public long Time { get; private set; }
        /// <summary>
        /// 数据时间描述
        /// </summary>
        public string DataTimeDesc
        {
            get => GetProperty(() => DataTimeDesc);
            set => SetProperty(() => DataTimeDesc, value);
        }
        /// <summary>
        /// 数据发布时间
        /// </summary>
        public long PublishTime { get; private set; }
        /// <summary>
        /// 数据发布时间描述
        /// </summary>
        public string PublishTimeDesc
        {
            get => GetProperty(() => PublishTimeDesc);
            set => SetProperty(() => PublishTimeDesc, value);
        }
        /// <summary>
        /// 策略属性数据1
        /// </summary>
        public string strParameter0
        {
            // Each strParameterN is stored in BindableBase under its own name, and the constructor
            // and the helpers reach these properties only through that name.
            get => GetProperty(() => strParameter0);
            set => SetProperty(() => strParameter0, value);
        }
        public string strParameter1
        {
            get => GetProperty(() => strParameter1);
            set => SetProperty(() => strParameter1, value);
        }
        public string strParameter2
        {
            get => GetProperty(() => strParameter2);
            set => SetProperty(() => strParameter2, value);
        }
        public string strParameter3
        {
            get => GetProperty(() => strParameter3);
            set => SetProperty(() => strParameter3, value);
        }
        public string strParameter4
        {
            get => GetProperty(() => strParameter4);
            set => SetProperty(() => strParameter4, value);
        }
        public string strParameter5
        {
            get => GetProperty(() => strParameter5);
            set => SetProperty(() => strParameter5, value);
        }
        public string strParameter6
        {
            get => GetProperty(() => strParameter6);
            set => SetProperty(() => strParameter6, value);
        }
        public string strParameter7
        {
            get => GetProperty(() => strParameter7);
            set => SetProperty(() => strParameter7, value);
        }
        public string strParameter8
        {
            get => GetProperty(() => strParameter8);
            set => SetProperty(() => strParameter8, value);
        }
        public string strParameter9
        {
            get => GetProperty(() => strParameter9);
            set => SetProperty(() => strParameter9, value);
        }
        public string strParameter10
        {
            get => GetProperty(() => strParameter10);
            set => SetProperty(() => strParameter10, value);
        }
        public string strParameter11
        {
            get => GetProperty(() => strParameter11);
            set => SetProperty(() => strParameter11, value);
        }
        public string strParameter12
        {
            get => GetProperty(() => strParameter12);
            set => SetProperty(() => strParameter12, value);
        }
        public string strParameter13
        {
            get => GetProperty(() => strParameter13);
            set => SetProperty(() => strParameter13, value);
        }
        public string strParameter14
        {
            get => GetProperty(() => strParameter14);
            set => SetProperty(() => strParameter14, value);
        }
        public string strParameter15
        {
            get => GetProperty(() => strParameter15);
            set => SetProperty(() => strParameter15, value);
        }
        public string strParameter16
        {
            get => GetProperty(() => strParameter16);
            set => SetProperty(() => strParameter16, value);
        }
        public string strParameter17
        {
            get => GetProperty(() => strParameter17);
            set => SetProperty(() => strParameter17, value);
        }
        public string strParameter18
        {
            get => GetProperty(() => strParameter18);
            set => SetProperty(() => strParameter18, value);
        }
        public string strParameter19
        {
            get => GetProperty(() => strParameter19);
            set => SetProperty(() => strParameter19, value);
        }
    }
}
