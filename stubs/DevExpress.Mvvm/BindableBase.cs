// Stand-in for DevExpress.Mvvm.BindableBase (DevExpress MVVM library): written from the client's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace DevExpress.Mvvm
{
    /// <summary>Keeps property values by name and raises PropertyChanged only when a value really changes.</summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        readonly Dictionary<string, object> propertyBag = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        static string GetPropertyName<T>(Expression<Func<T>> expression)
        {
            var body = expression.Body as MemberExpression;
            if (body == null && expression.Body is UnaryExpression unary)
                body = unary.Operand as MemberExpression;
            if (body == null)
                throw new ArgumentException("The expression must name a property.", nameof(expression));
            return body.Member.Name;
        }

        protected T GetProperty<T>(Expression<Func<T>> expression)
        {
            return GetPropertyCore<T>(GetPropertyName(expression));
        }

        protected bool SetProperty<T>(Expression<Func<T>> expression, T value)
        {
            string propertyName = GetPropertyName(expression);
            if (EqualityComparer<T>.Default.Equals(GetPropertyCore<T>(propertyName), value))
                return false;
            propertyBag[propertyName] = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected bool SetProperty<T>(ref T storage, T value, string propertyName, Action changedCallback)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            changedCallback?.Invoke();
            return true;
        }

        protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> expression, Action changedCallback = null)
        {
            return SetProperty(ref storage, value, GetPropertyName(expression), changedCallback);
        }

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            return SetProperty(ref storage, value, propertyName, null);
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> expression)
        {
            RaisePropertyChanged(GetPropertyName(expression));
        }

        protected void RaisePropertiesChanged(params string[] propertyNames)
        {
            if (propertyNames == null || propertyNames.Length == 0)
            {
                RaisePropertyChanged(string.Empty);
                return;
            }
            foreach (string propertyName in propertyNames)
                RaisePropertyChanged(propertyName);
        }

        T GetPropertyCore<T>(string propertyName)
        {
            object value;
            return propertyBag.TryGetValue(propertyName, out value) ? (T)value : default(T);
        }
    }
}
