/*
 * Carries a list of tips plus a Type string whose default is the class's own name; it holds data
 * only.
 */
using System;
using System.Collections.Generic;
using BriviVik.Common;
using BriviVik.Modules.Entities;

namespace DalnoTia.Modules.Account.ViewModel.SubItems
{
    public class PositionListTipsMapItem
    {
        public string Type { get; set; } = "PositionListTipsMapItem";
        /// <summary>
        /// 不用样式提示集合
        /// </summary>
        public List<Tips> DiffStyleTips { get; set; } = new List<Tips>();
    }
}
