/*
 * Describes one editable column (immutable key, title, order, width, visibility and lock) and the
 * rules the column editor applies to it. A locked column cannot be hidden or moved, while any
 * column can be chosen.
 */
using DevExpress.Mvvm;

namespace BriviVik.Modules.TradeUnit.ViewModels.ColumnEditor
{
    public sealed class ColumnInfoViewModel : BindableBase
    {
        const int MaxWidth = 2000;

        public ColumnInfoViewModel(string key, string title, int sortIndex, int width, bool visible)
        {
            Key = key;
            Title = title;
            SortIndex = sortIndex;
            Width = width;
            Lock = false;
            Visible = visible;
        }

        public ColumnInfoViewModel(string key, string title, int sortIndex, int width)
            : this(key, title, sortIndex, width, true)
        {
        }

        /// <summary>
        /// Lock has a private setter, so this factory is the only place a locked column is made,
        /// and it is always visible.
        /// </summary>
        public static ColumnInfoViewModel CreateLockOne(string key, string title, int sortIndex, int width)
        {
            return new ColumnInfoViewModel(key, title, sortIndex, width, true)
            {
                Lock = true
            };
        }

        /// <summary>
        /// Key never changes; the editor's comparer uses it to decide whether two items are the
        /// same column.
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// Properties stored through GetProperty/SetProperty raise PropertyChanged, which the
        /// editor uses to record changes.
        /// </summary>
        public string Title { get => GetProperty(() => Title); set => SetProperty(() => Title, value); }

        public int SortIndex { get => GetProperty(() => SortIndex); set => SetProperty(() => SortIndex, value); }

        public int Width { get => GetProperty(() => Width); set => SetProperty(() => Width, value); }

        public bool Visible { get => GetProperty(() => Visible); set => SetProperty(() => Visible, value); }

        /// <summary>
        /// Lock is a plain property and raises no change notification.
        /// </summary>
        public bool Lock { get; private set; }
    }

    internal static class ColumnInfoViewModelExtensions
    {
        public static bool CanUnchoose(this ColumnInfoViewModel vm) => !vm.Lock;

        public static bool CanChoose(this ColumnInfoViewModel vm) => true;

        public static bool CanUp(this ColumnInfoViewModel vm) => !vm.Lock;

        public static bool CanDown(this ColumnInfoViewModel vm) => !vm.Lock;
    }

    internal sealed class ColumnInfoManager
    {
        /// <summary>
        /// Returns the sequence it receives, without changing order or widths.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<ColumnInfoViewModel> ArrangeSortIndexAndWidth(System.Collections.Generic.IEnumerable<ColumnInfoViewModel> source)
        {
            return source;
        }
    }
}
