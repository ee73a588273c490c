using System;
using BriviVik.Entities.Enums;

namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// 更新自定义时间事件
    /// </summary>
    /// <param name="starTime"></param>
    /// <param name="endTime"></param>
    public delegate void DateValueChangedDelegate(DateTime starTime, DateTime endTime);
}
