/*
 * Splits column descriptions into an unchosen list (hidden) and a chosen list (visible, ordered by
 * SortIndex), both bindable. ExchangeHelper moves items between the two lists and UpDownHelper
 * swaps neighbours in the chosen list, and both work directly on the parent's lists, renumbering
 * SortIndex as they go. Every property change on an item adds it to a Key-based set exposed as
 * ChangedItems. Save renumbers the chosen items 0..n-1 and sets Succeed; Reset reloads the
 * defaults and marks all of them changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BriviVik.Modules.TradeUnit.ViewModels.ColumnEditor
{
    public sealed class ColumnEditorViewModel : Common.ViewModels.ViewModelCore
    {
        private readonly Func<IEnumerable<ColumnInfoViewModel>> defaultGetter;

        private readonly ExchangeHelper exchangeHelper;

        private readonly UpDownHelper upDownHelper;

        /// <summary>
        /// Items are compared by Key, so a column changed many times appears once in ChangedItems.
        /// </summary>
        private readonly HashSet<ColumnInfoViewModel> changedItems = new HashSet<ColumnInfoViewModel>(InfoEqualityComparer.Default);

        public ColumnEditorViewModel(IEnumerable<ColumnInfoViewModel> items, Func<IEnumerable<ColumnInfoViewModel>> defaultGetter)
        {
            UnchosenItems = new BindingList<ColumnInfoViewModel>();
            ChosenItems = new BindingList<ColumnInfoViewModel>();

            this.defaultGetter = defaultGetter;

            // The lists must exist before InitItems fills them, and the helpers reach them through
            // the parent properties, not through copies.
            InitItems(items);

            exchangeHelper = new ExchangeHelper(this);
            upDownHelper = new UpDownHelper(this);
        }

        private void InitItems(IEnumerable<ColumnInfoViewModel> items)
        {
            var unchosenItems = new List<ColumnInfoViewModel>();
            var chosenItems = new List<ColumnInfoViewModel>();

            foreach (var item in items)
            {
                // Subscribing before any moves means every SortIndex or Visible change made later
                // by the helpers is recorded.
                item.PropertyChanged += Item_PropertyChanged;
                if (item.Visible)
                {
                    chosenItems.Add(item);
                }
                else
                {
                    unchosenItems.Add(item);
                }
            }

            // Only chosen items are ordered; unchosen items keep the order of the input sequence.
            chosenItems.Sort((a, b) => a.SortIndex - b.SortIndex);

            // The existing BindingList instances are cleared and refilled rather than replaced,
            // because the properties have no setter and bindings hold these instances.
            UnchosenItems.Clear();
            foreach (var item in unchosenItems)
            {
                UnchosenItems.Add(item);
            }

            ChosenItems.Clear();
            foreach (var item in chosenItems)
            {
                ChosenItems.Add(item);
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            changedItems.Add((ColumnInfoViewModel)sender);
        }

        public BindingList<ColumnInfoViewModel> UnchosenItems { get; }

        public BindingList<ColumnInfoViewModel> ChosenItems { get; }

        public bool Succeed { get; private set; } = false;

        public IEnumerable<ColumnInfoViewModel> ChangedItems => changedItems;

        /// <summary>
        /// Inserts and removals can leave gaps or a non-zero start in SortIndex; here values such
        /// as 3, 5, 6 become 0, 1, 2 in list order.
        /// </summary>
        public void Save()
        {
            NormalizeChosenItems();
            Succeed = true;
        }

        private void NormalizeChosenItems()
        {
            for (int i = 0; i < ChosenItems.Count; i++)
            {
                ChosenItems[i].SortIndex = i;
            }
        }

        public void Reset()
        {
            // InitItems subscribes to these default items and NormalizeChosenItems may change
            // their SortIndex, which adds them to changedItems before it is cleared.
            var items = defaultGetter();
            InitItems(items);
            NormalizeChosenItems();

            // 默认值全部记录。因为没记录也不影响服务器使用默认值
            changedItems.Clear();
            foreach (var item in items)
            {
                changedItems.Add(item);
            }
        }

        public void ChooseItem(ColumnInfoViewModel select, ColumnInfoViewModel before)
        {
            exchangeHelper.ChooseItem(select, before);
        }

        public void UnchooseItem(ColumnInfoViewModel select)
        {
            exchangeHelper.UnchooseItem(select);
        }

        public bool CanChosenItemUp(ColumnInfoViewModel item)
        {
            return upDownHelper.CanUp(item);
        }

        public bool CanChosenItemDown(ColumnInfoViewModel item)
        {
            return upDownHelper.CanDown(item);
        }

        public void UpChosenItem(ColumnInfoViewModel item)
        {
            upDownHelper.Up(item);
        }

        public void DownChosenItem(ColumnInfoViewModel item)
        {
            upDownHelper.Down(item);
        }

        internal sealed class ExchangeHelper
        {
            private readonly ColumnEditorViewModel _parent;

            private BindingList<ColumnInfoViewModel> _unchosen => _parent.UnchosenItems;

            private BindingList<ColumnInfoViewModel> _chosen => _parent.ChosenItems;

            public ExchangeHelper(ColumnEditorViewModel parent)
            {
                _parent = parent;
            }

            public void ChooseItem(ColumnInfoViewModel select, ColumnInfoViewModel before)
            {
                ColumnInfoViewModel findItem;

                // A null item, one that cannot be chosen, or one not found in the unchosen list
                // makes the call do nothing.
                if (select == null
                    || !select.CanChoose()
                    || !UnchosenItemsRemove(select, out findItem)) return;

                if (before == null)
                {
                    ChosenItemsAdd(findItem);
                }
                else
                {
                    ChosenItemsInsert(findItem, before);
                }

                bool UnchosenItemsRemove(ColumnInfoViewModel item, out ColumnInfoViewModel finditem)
                {
                    finditem = null;
                    var index = _unchosen.IndexOf(item);
                    if (index < 0) return false;
                    finditem = _unchosen[index];
                    _unchosen.RemoveAt(index);

                    return true;
                }

                void ChosenItemsAdd(ColumnInfoViewModel item)
                {
                    if (_chosen.Contains(item)) return;

                    if (_chosen.Count > 0)
                    {
                        // Appends after the last chosen item: if its SortIndex is 4, the new item
                        // gets 5.
                        item.SortIndex = _chosen[_chosen.Count - 1].SortIndex + 1;
                    }
                    else
                    {
                        item.SortIndex = 0;
                    }
                    item.Visible = true;
                    _chosen.Add(item);
                }

                void ChosenItemsInsert(ColumnInfoViewModel item, ColumnInfoViewModel beforeitem)
                {
                    if (_chosen.Contains(item)) return;

                    var index = _chosen.IndexOf(beforeitem);
                    // A before item that is not in the chosen list sends the new item to the
                    // front.
                    if (index < 0) index = 0;

                    // Shifts the items from the insert position onward down by one: with SortIndex
                    // 0, 1, 2 and insertion at index 1, they become 0, 2, 3 and the new item takes
                    // 1.
                    for (var i = index; i < _chosen.Count; i++)
                    {
                        var c = _chosen[i];
                        int sortIndex = c.SortIndex + 1;
                        c.SortIndex = sortIndex;
                    }
                    item.SortIndex = index;
                    item.Visible = true;

                    _chosen.Insert(index, item);
                }
            }

            public void UnchooseItem(ColumnInfoViewModel select)
            {
                ColumnInfoViewModel finditem;

                if (select == null
                    || !select.CanUnchoose()
                    || !ChosenItemsRemove(select, out finditem)) return;

                UnchosenItemsAdd(finditem);

                bool ChosenItemsRemove(ColumnInfoViewModel item, out ColumnInfoViewModel findItem)
                {
                    findItem = null;
                    var index = _chosen.IndexOf(item);
                    if (index < 0) return false;
                    // The stored instance, not the argument, is what moves to the unchosen list.
                    findItem = _chosen[index];
                    _chosen.RemoveAt(index);
                    // Closes the gap left by the removal: removing index 1 from 0, 1, 2 leaves 0,
                    // 1.
                    for (var i = index; i < _chosen.Count; i++)
                    {
                        var c = _chosen[i];
                        int sortIndex = c.SortIndex - 1;
                        c.SortIndex = sortIndex;
                    }

                    return true;
                }

                void UnchosenItemsAdd(ColumnInfoViewModel item)
                {
                    if (_unchosen.Contains(item)) return;
                    // Hidden items carry SortIndex -1, so they are never mixed into the chosen
                    // order.
                    item.SortIndex = -1;
                    item.Visible = false;

                    _unchosen.Add(item);
                }
            }
        }

        private class UpDownHelper
        {
            private readonly ColumnEditorViewModel parent;

            private BindingList<ColumnInfoViewModel> _chosen => parent.ChosenItems;

            public UpDownHelper(ColumnEditorViewModel parent)
            {
                this.parent = parent;
            }

            public bool CanUp(ColumnInfoViewModel item)
            {
                return CanUp(_chosen.IndexOf(item));
            }

            /// <summary>
            /// An index of -1 (item not chosen) or 0 fails; otherwise neither the item nor the one
            /// above it may be locked.
            /// </summary>
            private bool CanUp(int index)
            {
                return index > 0 &&
                    _chosen[index].CanUp() &&
                    _chosen[index - 1].CanDown();
            }

            public bool CanDown(ColumnInfoViewModel item)
            {
                return CanDown(_chosen.IndexOf(item));
            }

            private bool CanDown(int index)
            {
                // The index >= 0 check rejects items that are not in the chosen list; the last
                // item cannot move down.
                return index >= 0 && index < _chosen.Count - 1 &&
                    _chosen[index].CanDown() &&
                    _chosen[index + 1].CanUp();
            }

            public void Up(ColumnInfoViewModel item)
            {
                var index = _chosen.IndexOf(item);

                if (!CanUp(index)) return;

                Switch(index - 1, index);
            }

            public void Down(ColumnInfoViewModel item)
            {
                var index = _chosen.IndexOf(item);

                if (!CanDown(index)) return;

                Switch(index, index + 1);
            }

            /// <summary>
            /// Only neighbours are swapped; the arguments are put in order first, and any other
            /// pair is ignored.
            /// </summary>
            private void Switch(int a, int b)
            {
                if (a == b) return;
                if (a > b)
                {
                    var temp = a;
                    a = b;
                    b = temp;
                }
                if (b - a != 1) return;

                var va = _chosen[a];
                var vb = _chosen[b];

                // SortIndex values are swapped together with the positions, so the list order and
                // the numbers stay in step.
                var tsi = va.SortIndex;
                va.SortIndex = vb.SortIndex;
                vb.SortIndex = tsi;

                // Removing the lower item and inserting it at the upper index swaps the pair: [A,
                // B] becomes [B, A].
                _chosen.RemoveAt(b);
                _chosen.Insert(a, vb);
            }
        }

        private sealed class InfoEqualityComparer : IEqualityComparer<ColumnInfoViewModel>
        {
            public static readonly IEqualityComparer<ColumnInfoViewModel> Default = new InfoEqualityComparer();
            public bool Equals(ColumnInfoViewModel x, ColumnInfoViewModel y)
            {
                return x.Key.Equals(y.Key);
            }

            public int GetHashCode(ColumnInfoViewModel obj)
            {
                return obj.Key.GetHashCode();
            }
        }
    }
}
