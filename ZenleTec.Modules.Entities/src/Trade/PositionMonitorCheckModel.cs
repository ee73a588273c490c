/*
 * Holds the filter state for a position monitor menu. It provides check items for accounts,
 * categories and goods that a UI can bind to, and dictionaries that record which keys were
 * checked. The item classes share PositionMonitorCheckItem, whose IsSelected raises change
 * notifications through BindableBase. The model's lookup methods treat any key missing from its
 * dictionary as checked, so every key passes until a false entry is stored for it.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.ComponentModel;
using BriviVik.Entities;
using ZenleTec.Services.Model;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;

namespace ZenleTec.Modules.Entities.Trade
{
    public class CheckState : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        bool m_checked;
        public CheckState() { Checked = false; }
        public bool Checked {
            get { return m_checked; }
            // The event is raised on every assignment, including one that stores the same value,
            // because the new value is not compared with the old one first.
            set { m_checked = value; OnNotifyPropertyChanged("Checked"); }
        }
        void OnNotifyPropertyChanged(string info)
        {
            // With no subscribers the event field is null, so this check keeps the raise from
            // throwing a NullReferenceException.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
    }
    // 品种菜单项
    public class PositionMonitorCheckItem : BindableBase
    {
        public PositionMonitorCheckItem() { }
        /// <summary>
        /// Items built from a code start selected, while the parameterless constructor leaves
        /// IsSelected false.
        /// </summary>
        public PositionMonitorCheckItem(string code)
        {
            Code = code;
            IsSelected = true;
        }

        public bool IsSelected {
            get { return GetProperty(() => IsSelected); }
            set { SetProperty(() => IsSelected, value); }
        }
        public string Code { get; set; }
    }
    public class PositionMonitorAccountCheckItem : PositionMonitorCheckItem
    {
        public InvestorAccountID Key { get; set; }
        public PositionMonitorAccountCheckItem() { }
    }
    public class PositionMonitorCategoryCheckItem : PositionMonitorCheckItem
    {
        public PositionMonitorCategoryCheckItem() { }
    }
    public class PositionMonitorGoodsCheckItem : PositionMonitorCheckItem
    {
        public GoodsKey Key { get; set; }
        public PositionMonitorGoodsCheckItem(){}
    }

    // 品种菜单的Datas
    public class PositionMonitorCheckModel
    {
        public bool IsQuerying { get; set; }
        public bool IsDataReseting { get; set; }

        public List<PositionMonitorAccountCheckItem> AccountItems { get; set; } = new List<PositionMonitorAccountCheckItem>();
        public List<PositionMonitorCategoryCheckItem> CategoryItems { get; set; } = new List<PositionMonitorCategoryCheckItem>();
        public List<PositionMonitorGoodsCheckItem> GoodsItems { get; set; } = new List<PositionMonitorGoodsCheckItem>();

        public Dictionary<InvestorAccountID, bool> DtAccountChecks { get; set; } = new Dictionary<InvestorAccountID, bool>();
        public Dictionary<string, bool> DtCategoryChecks { get; set; } = new Dictionary<string, bool>();
        public Dictionary<GoodsKey, bool> DtGoodsChecks { get; set; } = new Dictionary<GoodsKey, bool>();

        /// <summary>
        /// A missing key counts as checked, so an account seen for the first time passes the filter
        /// and only a stored false excludes it. For example, an empty dictionary gives true, and
        /// {A: false} gives false for A but true for B. All three lookups follow this rule.
        /// </summary>
        public bool IsAccountChecked(InvestorAccountID account) => !DtAccountChecks.ContainsKey(account) || DtAccountChecks[account] ? true : false;
        public bool IsCategoryChecked(string category) => !DtCategoryChecks.ContainsKey(category) || DtCategoryChecks[category] ? true : false;
        public bool IsGoodsChecked(GoodsKey goods) => !DtGoodsChecks.ContainsKey(goods) || DtGoodsChecks[goods] ? true : false;
    }
}
