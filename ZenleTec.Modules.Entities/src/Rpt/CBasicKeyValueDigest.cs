/*
 * Holds a list of key-value data, starting empty, with one publish timestamp and one data
 * timestamp.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.Rpt
{
    //数据摘要
    public class CBasicKeyValueDigest
    {
        public long PublishTime { get; set; }

        public long DataTime { get; set; }

        public List<CBasicKeyValueData> Datas { get; set; } = new List<CBasicKeyValueData>();
    }
}
