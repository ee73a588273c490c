/*
 * Models for privilege queries. PrivilegeQryResult carries the enable, timeout and value of a
 * query, plus an expiry held as a long. PrivilegeInfo turns one native privilege field into values
 * ready for display. Both convert the expiry through NormalCommon: PrivilegeQryResult does it on
 * the first ExpireDate read, and PrivilegeInfo does it once in its constructor, where it also
 * works out the expired flag and the days left against today.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using ZenleTec.Services.Model.Trade;
using CyvaNix;
using CyvaNix.Common;
using torsafen;

namespace ZenleTec.Services.Model.Authen
{
    public class PrivilegeQryResult
    {
        public PrivilegeQryResult()
        {
        }

        public PrivilegeQryResult(bool enable)
        {
            Enable = enable;
        }

        public PrivilegeQryResult(bool timeout, bool enable)
            : this(enable)
        {
            TimeOut = timeout;
        }

        public PrivilegeQryResult(bool enable, long value, long expireTime)
            :this(enable)
        {
            Value = value;
            ExpireTime = expireTime;
        }

        public bool TimeOut { get; set; }
        public bool Enable { get; set; }
        public long Value { get; set; }
        public long ExpireTime { get; set; }

        /// <summary>
        /// Cache filled from ExpireTime on the first ExpireDate read and returned on every later
        /// read, so changing ExpireTime afterwards does not change ExpireDate.
        /// </summary>
        private string expireDate;//到期日期
        public string ExpireDate
        {
            get
            {
                //为了减少转换，直接保存为一种格式
                if (null == expireDate)
                {
                    var t1 = NormalCommon.DateEndTimettToDateTime(ExpireTime);
                    var t2 = NormalCommon.DateTimeToDateFormatString(t1, true);
                    expireDate = t2;
                }
                return expireDate;
            }
        }
    }

    public class PrivilegeInfo
    {
        public PrivilegeInfo(NativePrivilegeField nativeField)
        {
            Type = nativeField.type;
            TypeDesc = nativeField.code;
            Description = nativeField.note;
            CalcModel = nativeField.useType;
            Valid = nativeField.valid;
            Value = nativeField.value;

            var t1 = NormalCommon.DateEndTimettToDateTime(nativeField.expireTime);
            ExpireTime = t1;
            // An expiry in 1970 or earlier is shown as an empty string rather than as a date.
            ExpireTimeDesc = ExpireTime.Year <= 1970 ? string.Empty : NormalCommon.DateTimeToDateFormatString(ExpireTime, true);
            var today = System.DateTime.Today;
            Expired = today > ExpireTime;
            // today is midnight, so an expiry later today is not expired and has 0 days left. An
            // expiry two days and twelve hours ahead gives 2, because TimeSpan.Days drops the part
            // day.
            RemainderDay = Expired?0:(int)(ExpireTime-today).Days;
        }

        public torsafen.NativePrivilegeType Type { get; set; }
        public string TypeDesc { get; set; }
        public string Description { get; set; }
        public string CalcModel { get; set; }
        public bool Valid { get; set; }
        public bool Expired {get; set; }
        public System.DateTime ExpireTime { get; set; }
        public string ExpireTimeDesc { get; set; }
        public int RemainderDay { get; set; }
        public long Value { get; set; }

        /// <summary>
        /// Reports only Valid, returning 有 when true and 无 when false, whatever Expired says.
        /// </summary>
        public string GetDescription()
        {
            if (Valid)
                return "有";

            return "无";
        }
    }
}
