// Stand-in for DevExpress.Mvvm.BindableBase (DevExpress MVVM library): written from the client's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace DevExpress.Mvvm
{
    /// <summary>Keeps property values by name and raises PropertyChanged only when a value really changes.</summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        readonly Dictionary<string, object> propertyBag = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// .NET's property descriptors follow INotifyPropertyChanged, so a control bound to a view model shows each
        /// change; Mono's Windows Forms bindings follow only "&lt;Property&gt;Changed" events. Where the runtime is
        /// Mono, every INotifyPropertyChanged type is given those events, raised from its PropertyChanged.
        /// </summary>
        static BindableBase()
        {
            if (Type.GetType("Mono.Runtime") != null)
                TypeDescriptor.AddProvider(new ChangedEventsProvider(TypeDescriptor.GetProvider(typeof(object))), typeof(object));
        }

        sealed class ChangedEventsProvider : TypeDescriptionProvider
        {
            public ChangedEventsProvider(TypeDescriptionProvider parent) : base(parent) { }

            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                var descriptor = base.GetTypeDescriptor(objectType, instance);
                return typeof(INotifyPropertyChanged).IsAssignableFrom(objectType) ? new Descriptor(descriptor) : descriptor;
            }

            sealed class Descriptor : CustomTypeDescriptor
            {
                public Descriptor(ICustomTypeDescriptor parent) : base(parent) { }
                public override EventDescriptorCollection GetEvents() { return WithChangedEvents(base.GetEvents()); }
                public override EventDescriptorCollection GetEvents(Attribute[] attributes) { return WithChangedEvents(base.GetEvents(attributes)); }

                EventDescriptorCollection WithChangedEvents(EventDescriptorCollection events)
                {
                    var added = GetProperties().Cast<PropertyDescriptor>().Where(p => events.Find(p.Name + "Changed", false) == null)
                        .Select(p => (EventDescriptor)new ChangedEvent(p.Name));
                    return new EventDescriptorCollection(events.Cast<EventDescriptor>().Concat(added).ToArray(), true);
                }
            }

            /// <summary>
            /// "&lt;Property&gt;Changed": raised when the component's PropertyChanged names the property (or none). A binding
            /// through a nested member ("MyUser.UserName") is moved to the new object when its manager's current one is
            /// replaced, as .NET's binding does.
            /// </summary>
            sealed class ChangedEvent : EventDescriptor
            {
                readonly Dictionary<Delegate, Tuple<object, PropertyChangedEventHandler>> handlers = new Dictionary<Delegate, Tuple<object, PropertyChangedEventHandler>>();
                readonly string property;
                public ChangedEvent(string property) : base(property + "Changed", null) { this.property = property; }
                public override Type ComponentType { get { return typeof(INotifyPropertyChanged); } }
                public override Type EventType { get { return typeof(EventHandler); } }
                public override bool IsMulticast { get { return true; } }

                public override void AddEventHandler(object component, Delegate value)
                {
                    Hook(component, value);
                    var manager = (value.Target as System.Windows.Forms.Binding)?.BindingManagerBase;
                    if (manager != null && manager.Current == component)
                        manager.CurrentChanged += (s, e) =>
                        {
                            Tuple<object, PropertyChangedEventHandler> hooked;
                            lock (handlers) handlers.TryGetValue(value, out hooked);
                            var current = manager.Current;
                            if (hooked == null || hooked.Item1 == current || !(current is INotifyPropertyChanged)) return;
                            RemoveEventHandler(hooked.Item1, value);
                            Hook(current, value);
                            ((EventHandler)value)(current, EventArgs.Empty);
                        };
                }

                void Hook(object component, Delegate value)
                {
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == property)
                            ((EventHandler)value)(s, EventArgs.Empty);
                    };
                    lock (handlers) handlers[value] = Tuple.Create(component, handler);
                    ((INotifyPropertyChanged)component).PropertyChanged += handler;
                }

                public override void RemoveEventHandler(object component, Delegate value)
                {
                    Tuple<object, PropertyChangedEventHandler> hooked;
                    lock (handlers)
                        if (handlers.TryGetValue(value, out hooked) && hooked.Item1 == component) handlers.Remove(value);
                        else hooked = null;
                    if (hooked != null) ((INotifyPropertyChanged)component).PropertyChanged -= hooked.Item2;
                }
            }
        }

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
