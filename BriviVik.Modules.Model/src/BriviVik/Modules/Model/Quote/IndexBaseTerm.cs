/*
 * Base periods for index calculation, each member's value being its length in milliseconds.
 */
using System;
using CyvaNix;

namespace BriviVik.Modules.Model.Quote
{
    [Serializable]
    public enum IndexBaseTerm
    {
        /// <summary>
        /// 60000 ms is one minute, so Minutes5 is 300000.
        /// </summary>
        [EnumDescription("1分钟")]
        Minutes1 = 60000,
        [EnumDescription("5分钟")]
        Minutes5 = 60000 * 5,
        [EnumDescription("15分钟")]
        Minutes15 = 60000 * 15,
        [EnumDescription("30分钟")]
        Minutes30 = 60000 * 30,
    }
}
