/*
 * Adds chart queries to IUserControl: a shared control object, whether the K-line theme is on, and
 * the crosshair's time and price.
 */
using System;
using BriviVik.Common.Interface;

namespace BriviVik.Modules.Common.Interface
{
    public interface ITradeChart : IUserControl
    {
        object GetShareUc();

        /// <summary>
        /// 是否K线主题
        /// </summary>
        bool GetIsKline();

        DateTime GetCrosshairTime();

        double GetCrosshairPrice();
    }
}
