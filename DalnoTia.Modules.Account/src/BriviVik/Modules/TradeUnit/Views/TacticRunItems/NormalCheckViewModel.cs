/*
 * Keeps a list of check items and a select-all flag in step, and raises OnFilter whenever the
 * selection that filtering depends on changes. SetDatas replaces the list and works out the
 * select-all state. The checked and unchecked commands react to one item being toggled. Setting
 * AllSelect pushes its value to every item. The shared isSetting flag blocks re-entry while one
 * side is writing the other, so select-all and item changes don't echo back into each other.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views.TacticRunItems
{
    public class NormalCheckViewModel : ViewModelBase
    {
        public NormalCheckViewModel()
        {
            UnCheckedCommand = new DelegateCommand(UnChecked_Executed);
            CheckedCommand = new DelegateCommand(Checked_Executed);
        }

        /// <summary>
        /// 过滤筛选发生变化
        /// </summary>
        public event EventHandler<EventArgs> OnFilter;

        /// <summary>
        /// 代表集合中的子元素是否全部选中,该属性也用于区分allcheckbox的显示
        /// </summary>
        public bool AllSelect
        {
            get { return GetProperty(() => AllSelect); }
            set
            {
                SetProperty(() => AllSelect, value);
                // SetItemsSelectState returns at once while isSetting is true, so assignments made
                // by SetAllSelectState or OnlyCheckOne change only the flag and leave the items
                // alone.
                SetItemsSelectState(value);
            }
        }

        /// <summary>
        /// 数据集
        /// </summary>
        public BindingList<NormalCheckItem> CheckItems { get; set; } = new BindingList<NormalCheckItem>();

        public DelegateCommand UnCheckedCommand { get; set; }

        public DelegateCommand CheckedCommand { get; set; }

        /// <summary>
        /// 刷新选中，不触发过滤
        /// </summary>
        public Action RefreshSelectAllAction { get; set; }

        /// <summary>
        /// Passing false for fireSelect loads the items without raising OnFilter.
        /// </summary>
        public void SetDatas(List<NormalCheckItem> normalCheckItems, bool fireSelect)
        {
            using (CheckItems.BatchUpdate(true))
            {
                CheckItems.Clear();
                foreach (NormalCheckItem model in normalCheckItems)
                {
                    CheckItems.Add(model);
                }
            }

            //重置全选同步选中状态
            bool isSelectAll = true;
            // Select-all is true only when no item is unselected, so an empty list gives true;
            // items [selected, unselected] give false.
            if (normalCheckItems.FindIndex(c => c.IsSelected == false) >= 0)
            {
                isSelectAll = false;
            }
            SetAllSelectState(isSelectAll);

            if (fireSelect)
            {
                OnSelectChange();
            }
        }

        /// <summary>
        /// 设置选中某个选项并取消其他所有选项的选中状态
        /// </summary>
        public void OnlyCheckOne(NormalCheckItem data)
        {
            // This call is ignored while another select-all or item update is still running.
            if (isSetting)
            {
                return;
            }
            var modelList = CheckItems.ToList();
            if (modelList.Count < 1)
            {
                return;
            }
            isSetting = true;

            bool isFireSelect = false;
            // Any item other than data clears this, so select-all ends true only when the list
            // holds data alone; with three items it ends false.
            var selectAll = true;

            foreach (var item in modelList)
            {
                if (item == data)
                {
                    if (!item.IsSelected)
                    {
                        item.IsSelected = true;
                        isFireSelect = true;
                    }
                    continue;
                }
                selectAll = false;
                if (item.IsSelected)
                {
                    item.IsSelected = false;
                    isFireSelect = true;
                }
            }

            // isSetting is true here, so the setter changes only the flag and does not rewrite the
            // items just set.
            if (AllSelect != selectAll)
            {
                AllSelect = selectAll;
            }

            isSetting = false;

            // OnFilter fires only if some item's state really changed, and only after isSetting
            // has been cleared.
            if (isFireSelect)
            {
                OnSelectChange();
            }
        }

        /// <summary>
        /// Runs after an item is checked and works out select-all again from every item, since this
        /// may have been the last unchecked one.
        /// </summary>
        private void Checked_Executed()
        {
            if (isSetting)
            {
                return;
            }

            var modelList = CheckItems.ToList();
            if (modelList.Count < 1)
            {
                return;
            }

            bool isSelectAll = true;
            if (modelList.FindIndex(c => c.IsSelected == false) >= 0)
            {
                isSelectAll = false;
            }
            SetAllSelectState(isSelectAll);

            OnSelectChange();
        }

        /// <summary>
        /// One unchecked item means not all are selected, so the flag is cleared without scanning
        /// the list.
        /// </summary>
        private void UnChecked_Executed()
        {
            if (isSetting)
            {
                return;
            }
            SetAllSelectState(false);
            OnSelectChange();
        }

        /// <summary>
        /// Set while one side writes the other: select-all writes the items, or an item writes
        /// select-all.
        /// </summary>
        private bool isSetting;//阻塞全选和allcheck相互干扰

        /// <summary>
        /// Changes only the flag and asks the view to redraw the select-all box; the items are not
        /// touched and OnFilter is not raised here.
        /// </summary>
        private void SetAllSelectState(bool isSelect)
        {
            isSetting = true;

            AllSelect = isSelect;

            RefreshSelectAllAction?.Invoke();
            
            isSetting = false;
        }

        /// <summary>
        /// 设置集合中所有子项的选中状态
        /// </summary>
        /// <param name="isSelect"></param>
        private void SetItemsSelectState(bool isSelect)
        {
            if (isSetting)
            {
                return;
            }
            //全选和antcheckbox相互干扰，先阻塞干扰。
            var modelList = CheckItems.ToList();
            isSetting = true;
            foreach (var model in modelList)
            {
                if (model.IsSelected == isSelect)
                {
                    continue;
                }
                model.IsSelected = isSelect;
            }
            isSetting = false;

            // Raised even when every item already had the requested state.
            OnSelectChange();
        }

        /// <summary>
        /// 发出选中状态变化通知事件以过滤
        /// </summary>
        private void OnSelectChange()
        {
            OnFilter?.Invoke(this, EventArgs.Empty);
        }
    }
}
