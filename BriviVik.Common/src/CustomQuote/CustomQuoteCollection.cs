using System;
using System.Collections.Generic;
using BriviVik.Modules.Model;

namespace BriviVik.Common.CustomQuote
{
    /// <summary>
    /// 自定义行情的全部分组, 整体存入自定义行情文件(SystemConfig.CustomQuoteFile)
    /// </summary>
    public class CustomQuoteCollection : List<CustomQuoteGroup>, IDisposable
    {
        /// <summary>
        /// SysGlobals.CustomQuoteList 换成新集合时调用, 放开旧集合所持的分组
        /// </summary>
        public void Dispose()
        {
            Clear();
        }
    }
}
