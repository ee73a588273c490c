/*
 * Data item holding a type tag, defaulting to the class name, and a list of tips.
 */
using System.Collections.Generic;

namespace DalnoTia.Modules.Account.ViewModel.SubItems
{
    public class AccountListTipsMapItem
    {
        public string Type { get; set; } = "AccountListTipsMapItem";
        public List<Tips> DiffStyleTips { get; set; } = new List<Tips>();
    }
}
