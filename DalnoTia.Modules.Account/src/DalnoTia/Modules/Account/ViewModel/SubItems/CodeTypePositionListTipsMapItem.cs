/*
 * Carries a list of tips plus a Type string whose default is the class's own name; nothing is
 * computed.
 */
using System;
using System.Collections.Generic;
using BriviVik.Common;

namespace DalnoTia.Modules.Account.ViewModel.SubItems
{
    public class CodeTypePositionListTipsMapItem
    {
        public string Type { get; set; } = "CodeTypePositionListTipsMapItem";
        /// <summary>
        /// 不用样式提示集合
        /// </summary>
        public List<Tips> DiffStyleTips { get; set; } = new List<Tips>();
    }
}
