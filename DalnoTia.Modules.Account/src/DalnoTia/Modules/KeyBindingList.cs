using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalnoTia.Modules
{
    /// <summary>
    /// 按键(Equals/GetHashCode)查找行的绑定列表: TryGetValue 以一个临时的键对象找到列表里的那一行.
    /// </summary>
    public class KeyBindingList<T> : BindingList<T>
    {
        private readonly Dictionary<T, T> index = new Dictionary<T, T>();

        public bool TryGetValue(T key, out T value)
        {
            if (key == null)
            {
                value = default(T);
                return false;
            }
            return index.TryGetValue(key, out value);
        }

        /// <summary>
        /// 收集改动, 在作用域结束时一次做完, 只发一次列表重置通知.
        /// </summary>
        public RefreshScope<KeyBindingList<T>, T> CreateRefreshScope()
        {
            return new RefreshScope<KeyBindingList<T>, T>(this);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            this.index[item] = item;
        }

        protected override void SetItem(int index, T item)
        {
            this.index.Remove(this[index]);
            base.SetItem(index, item);
            this.index[item] = item;
        }

        protected override void RemoveItem(int index)
        {
            this.index.Remove(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            index.Clear();
        }
    }

    /// <summary>
    /// 批量刷新作用域: Add 记下对列表的操作, Dispose 时关掉逐条通知做完全部操作, 再重置绑定.
    /// </summary>
    public class RefreshScope<TList, T> : IDisposable where TList : BindingList<T>
    {
        private readonly TList list;
        private readonly List<Action<TList>> actions = new List<Action<TList>>();

        public RefreshScope(TList list)
        {
            this.list = list;
        }

        public void Add(Action<TList> action)
        {
            actions.Add(action);
        }

        public void Dispose()
        {
            if (actions.Count == 0)
                return;
            var raise = list.RaiseListChangedEvents;
            list.RaiseListChangedEvents = false;
            try
            {
                foreach (var action in actions)
                    action(list);
            }
            finally
            {
                list.RaiseListChangedEvents = raise;
                actions.Clear();
            }
            if (raise)
                list.ResetBindings();
        }
    }
}
