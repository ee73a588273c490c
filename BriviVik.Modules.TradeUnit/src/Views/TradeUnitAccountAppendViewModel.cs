/*
 * Backs a list of trade-unit account bindings with a select-all header checkbox. Init orders the
 * list so logged-in accounts come first and flags them. The check commands and the AllSelect
 * setter keep the header and the row selections in step, sharing the isSetting flag so a change
 * from one side is not echoed back. When GetVisibleItemsFunc is set, only the items it returns are
 * counted or changed; otherwise the whole collection is.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LanroVik;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Trade;
namespace BriviVik.Modules.TradeUnit.Views
{
    public class TradeUnitAccountAppendViewModel : TBViewModel
    {
        /// <summary>
        /// True while a select state is being applied; the commands and SetItemsSelectState return
        /// early while it is set, so the header and the items do not re-trigger each other.
        /// </summary>
        private bool isSetting = false;

        public TradeUnitAccountAppendViewModel()
        {
            AccountRateSettingItems = new ObservableCollection<CTradeUnitAccountBinding>();
            InitCheckCommands();
        }

        public void Init(List<CTradeUnitAccountBinding> lsInfos)
        {
            AccountRateSettingItems = new ObservableCollection<CTradeUnitAccountBinding>(lsInfos);
            var l = TradeService.Instance.GetAllLoginInvestorAccount();
            l.Sort((a, b) =>
            {
                return a.Desc.CompareTo(b.Desc);
            });

            // cIndex is the last front slot filled. For example, with items [X, Y, Z] and
            // logged-in accounts sorted as [Z, X], Z moves from 2 to 0 giving [Z, X, Y], and X
            // already sits at 1. Accounts without a login keep their relative order after those
            // with one.
            int cIndex = -1;
            foreach (var account in l)
            {
                var index = AccountRateSettingItems.FindIndex(c => c.AccountID.Equals(account));
                if (index >= 0)
                {
                    cIndex++;
                    if (index != cIndex)
                    {
                        AccountRateSettingItems.Move(index, cIndex);
                    }
                    AccountRateSettingItems[cIndex].AccountID.bLogined = true;
                }
            }
        }

        public ObservableCollection<CTradeUnitAccountBinding> AccountRateSettingItems { get; set; }

        public Func<List<CTradeUnitAccountBinding>> GetVisibleItemsFunc { get; set; }
        public Action RefreshSelectAllAction { get; set; }

        public bool AllSelect
        {
            get { return GetProperty(() => AllSelect); }
            set
            {
                SetProperty(() => AllSelect, value);
                SetItemsSelectState(value);
            }
        }

        public DelegateCommand UnCheckedCommand { get; set; }

        public DelegateCommand CheckedCommand { get; set; }

        public void InitCheckCommands()
        {
            CheckedCommand = new DelegateCommand(Checked_Executed);
            UnCheckedCommand = new DelegateCommand(UnChecked_Executed);
        }

        private void Checked_Executed()
        {
            if (isSetting)
            {
                return;
            }
            var items = GetVisibleItemsFunc == null ? AccountRateSettingItems.ToList() : GetVisibleItemsFunc();
            if (items.Count < 1)
            {
                return;
            }
            bool isAllSelect = true;
            // AllSelect becomes true only if no item being considered is unselected.
            if (items.FindIndex(c => !c.Selected) >= 0)
            {
                isAllSelect = false;
            }
            SetAllSelectState(isAllSelect);
        }

        private void UnChecked_Executed()
        {
            if (isSetting)
            {
                return;
            }
            SetAllSelectState(false);
        }

        private void SetAllSelectState(bool isSelect)
        {
            isSetting = true;
            // isSetting is raised first, so this assignment updates only the header and does not
            // push the value back onto the items.
            AllSelect = isSelect;
            RefreshSelectAllAction?.Invoke();
            isSetting = false;

        }

        private void SetItemsSelectState(bool isSelect)
        {
            if (isSetting == true)
            {
                return;
            }
            var items = GetVisibleItemsFunc == null ? AccountRateSettingItems.ToList() : GetVisibleItemsFunc();

            isSetting = true;
            bool isChanged = false;
            foreach (var item in items)
            {
                // This is set for any item in the list, so with a non-empty list the header state
                // is always re-derived from the items afterwards.
                isChanged = true;
                if (item.Selected != isSelect)
                {
                    item.Selected = isSelect;
                }
            }
            isSetting = false;
            if (isChanged)
            {
                Checked_Executed();
            }
        }
    }

}
