/*
 * Wraps one named strategy attribute, with the key stored as Code. When it is built from a
 * NativeBasicData record, it copies both timestamps and casts the record's numeric type to
 * EBasicKeyValueDataType. It then turns the payload into the Value string, and any type value
 * outside the two array cases takes the record's plain value. The source record stays reachable
 * through NativeData.
 */
using System;
using System.Linq;
using torsafen;

namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// 基本策略表明细属性信息
    /// </summary>
    public class CBasicKeyValueData
    {
        public CBasicKeyValueData(string key)
        {
            Code = key;
        }
        public CBasicKeyValueData( string key, NativeBasicData data):this(key)
        {
            NativeData = data;
            PublishTime = data.utcPubTimestamp;
            DataTime = data.utcTimestamp;
            ValueType = (EBasicKeyValueDataType)data.type;
            switch(ValueType)
            {
                case EBasicKeyValueDataType.Value1D:
                    {
                        // A one-dimensional array {1,2,3} becomes "[1,2,3]".
                        Value = string.Format("[{0}]", string.Join(",", data.value1D));
                    }
                    break;
                case EBasicKeyValueDataType.Value2D:
                    {
                        // Rows are joined with no separator, so {{1,2},{3}} becomes "[[1,2][3]]",
                        // with no comma between rows.
                        Value = string.Format("[{0}]",string.Join("",data.value2D.Select(c=>string.Format("[{0}]", string.Join(",",c)))));
                    }
                    break;
                default:
                    {
                        Value = data.value;
                    }
                    break;
            }
        }

        /// <summary>
        /// 属性简称
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 属性值
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 数据发布时间戳，精确到毫秒
        /// </summary>
        public long PublishTime { get; set; }

        /// <summary>
        /// 数据时间戳，精确到毫秒
        /// </summary>
        public long DataTime { get; set; }

        /// <summary>
        /// 数据类型
        /// </summary>
        public EBasicKeyValueDataType ValueType { get; set; }

        /// <summary>
        /// 原始数据
        /// </summary>
        public NativeBasicData NativeData { get; set; }
    }
}
