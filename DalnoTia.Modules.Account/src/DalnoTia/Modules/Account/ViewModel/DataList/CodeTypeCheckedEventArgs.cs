using System;
using System.Collections.Generic;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    /// <summary>
    /// 品种选中事件参数
    /// </summary>
    public class CodeTypeCheckedEventArgs : EventArgs
    {
        /// <summary>
        /// 选中的品种列表，全部选中时为空
        /// </summary>
        public List<string> CheckedCodeTypeList { get; set; }
    }
}
