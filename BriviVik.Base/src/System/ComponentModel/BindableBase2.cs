using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace System.ComponentModel
{
    /// <summary>
    /// Raises PropertyChanged when SetProperty stores a different value.
    /// </summary>
    public abstract class BindableBase2 : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, string propertyName) => SetProperty(ref storage, value, null, propertyName);

        /// <summary>
        /// The callback runs after the value is stored and before PropertyChanged.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, Action changedCallback, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            changedCallback?.Invoke();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    public static class BindingListExtensions
    {
        /// <summary>
        /// Holds back list-changed events until the scope is disposed, then raises one reset; with
        /// clear the list is emptied inside that scope.
        /// </summary>
        public static IDisposable BatchUpdate<T>(this BindingList<T> list, bool clear = false)
        {
            return DisposeMaker.Make(() =>
            {
                list.RaiseListChangedEvents = false;
                if (clear)
                    list.Clear();
            }, () =>
            {
                list.RaiseListChangedEvents = true;
                list.ResetBindings();
            });
        }
    }
}
