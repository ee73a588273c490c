// Stand-in for DevExpress WinForms (DevExpress.Data): sort/summary enums, summary and selection events,
// real-time and PLINQ data sources; no vendor code, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
    public enum CustomSummaryProcess { Start, Calculate, Finalize }
    public enum CollectionChangeActionEx { Add, Remove, Refresh }

    public class CustomSummaryEventArgs : EventArgs
    {
        public CustomSummaryEventArgs() { }
        public CustomSummaryEventArgs(int rowHandle, bool isTotalSummary, CustomSummaryProcess process, object item, object fieldValue)
        {
            RowHandle = rowHandle; IsTotalSummary = isTotalSummary; SummaryProcess = process; Item = item; FieldValue = fieldValue;
        }
        public int RowHandle { get; set; }
        public bool IsTotalSummary { get; set; }
        public bool IsGroupSummary { get { return !IsTotalSummary; } }
        public CustomSummaryProcess SummaryProcess { get; set; }
        public object Item { get; set; }
        public object FieldValue { get; set; }
        public object TotalValue { get; set; }
        public bool TotalValueReady { get; set; }
        public object Row { get; set; }
        public int GroupRowHandle { get; set; }
        public int GroupLevel { get; set; }
        /// <summary>The field of the summary item being calculated.</summary>
        public string GetFieldName() { return Item == null ? null : TypeDescriptor.GetProperties(Item)["FieldName"]?.GetValue(Item) as string; }
    }

    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs() : this(CollectionChangeAction.Refresh, int.MinValue) { }
        public SelectionChangedEventArgs(CollectionChangeAction action, int controllerRow) { Action = action; ControllerRow = controllerRow; }
        public CollectionChangeAction Action { get; private set; }
        public int ControllerRow { get; private set; }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    /// <summary>A row value the server-mode source has not delivered yet.</summary>
    public sealed class NotLoadedObject
    {
        public static readonly NotLoadedObject Instance = new NotLoadedObject();
        private NotLoadedObject() { }
        public override string ToString() { return ""; }
    }

    public class CurrencyDataController
    {
        public static bool DisableThreadingProblemsDetection { get; set; }
    }

    /// <summary>Reads one property of the rows a real-time source wraps.</summary>
    public class RealTimePropertyDescriptor : PropertyDescriptor
    {
        private readonly PropertyDescriptor source;

        public RealTimePropertyDescriptor(PropertyDescriptor source) : base(source.Name, null) { this.source = source; }

        public override Type ComponentType { get { return typeof(RealTimeProxyForObject); } }
        public override bool IsReadOnly { get { return true; } }
        public override Type PropertyType { get { return source.PropertyType; } }
        public override bool CanResetValue(object component) { return false; }
        public override void ResetValue(object component) { }
        public override void SetValue(object component, object value) { }
        public override bool ShouldSerializeValue(object component) { return false; }

        public override object GetValue(object component)
        {
            var proxy = component as RealTimeProxyForObject;
            if (proxy == null) return component == null ? null : source.GetValue(component);
            object v;
            return proxy.Content.TryGetValue(this, out v) ? v : null;
        }

        internal object Read(object row) { return source.GetValue(row); }
    }

    /// <summary>A snapshot of one row of a real-time source: property values keyed by descriptor.</summary>
    public class RealTimeProxyForObject : ICustomTypeDescriptor
    {
        private readonly PropertyDescriptorCollection properties;

        public RealTimeProxyForObject(object row, PropertyDescriptorCollection properties)
        {
            this.properties = properties;
            Row = row;
            var content = new Dictionary<RealTimePropertyDescriptor, object>();
            foreach (RealTimePropertyDescriptor p in properties) content[p] = p.Read(row);
            Content = content;
        }

        public object Row { get; private set; }
        public Dictionary<RealTimePropertyDescriptor, object> Content { get; private set; }

        AttributeCollection ICustomTypeDescriptor.GetAttributes() { return AttributeCollection.Empty; }
        string ICustomTypeDescriptor.GetClassName() { return GetType().Name; }
        string ICustomTypeDescriptor.GetComponentName() { return null; }
        TypeConverter ICustomTypeDescriptor.GetConverter() { return null; }
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return null; }
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return null; }
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return null; }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return EventDescriptorCollection.Empty; }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return EventDescriptorCollection.Empty; }
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() { return properties; }
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes) { return properties; }
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }
    }

    /// <summary>Rows that can be bound with their property descriptors.</summary>
    public class TypedRowList : ArrayList, ITypedList
    {
        private readonly PropertyDescriptorCollection properties;
        public TypedRowList(IEnumerable rows, PropertyDescriptorCollection properties) { this.properties = properties; foreach (var r in rows) Add(r); }
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) { return properties; }
        public string GetListName(PropertyDescriptor[] listAccessors) { return ""; }
    }

    /// <summary>
    /// Wraps a list that other threads change: each GetList() takes a snapshot of the rows as
    /// <see cref="RealTimeProxyForObject"/> values, so the grid never reads a row while it changes.
    /// </summary>
    public class RealTimeSource : Component, IListSource
    {
        private object dataSource;

        public RealTimeSource() { }
        public RealTimeSource(IContainer container) { container?.Add(this); }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (dataSource is IBindingList old) old.ListChanged -= OnSourceListChanged;
                if (dataSource is System.Collections.Specialized.INotifyCollectionChanged oldCollection) oldCollection.CollectionChanged -= OnSourceCollectionChanged;
                dataSource = value;
                if (dataSource is IBindingList now) now.ListChanged += OnSourceListChanged;
                else if (dataSource is System.Collections.Specialized.INotifyCollectionChanged collection) collection.CollectionChanged += OnSourceCollectionChanged;
                OnChanged();
            }
        }

        public string DisplayableProperties { get; set; }
        public bool UseWeakEventHandler { get; set; }
        public bool IgnoreItemEvents { get; set; }
        public bool ContainsListCollection { get { return false; } }
        public event EventHandler Changed;
        private bool suspended;

        /// <summary>Stops passing changes of the source on, until Resume.</summary>
        public void Suspend() { suspended = true; }
        public void Resume() { suspended = false; OnChanged(); }

        private void OnSourceListChanged(object sender, ListChangedEventArgs e)
        {
            if (IgnoreItemEvents && e.ListChangedType == ListChangedType.ItemChanged) return;
            OnChanged();
        }

        private void OnSourceCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) { OnChanged(); }

        protected void OnChanged() { if (!suspended) Changed?.Invoke(this, EventArgs.Empty); }

        public IList GetList()
        {
            var list = dataSource as IList ?? (dataSource as IListSource)?.GetList();
            var rows = new List<object>();
            if (list != null) { lock (list.SyncRoot) foreach (var r in list) rows.Add(r); }
            else if (dataSource is IEnumerable e) rows.AddRange(e.Cast<object>());
            var props = GetProperties(list, rows);
            return new TypedRowList(rows.Select(r => new RealTimeProxyForObject(r, props)), props);
        }

        private PropertyDescriptorCollection GetProperties(IList list, List<object> rows)
        {
            PropertyDescriptorCollection source = list is ITypedList typed ? typed.GetItemProperties(null)
                : rows.Count > 0 ? TypeDescriptor.GetProperties(rows[0]) : ItemProperties(dataSource);
            var names = string.IsNullOrEmpty(DisplayableProperties) ? null
                : new HashSet<string>(DisplayableProperties.Split(';').Select(n => n.Trim()));
            var result = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor p in source)
                if (names == null || names.Contains(p.Name)) result.Add(new RealTimePropertyDescriptor(p));
            return new PropertyDescriptorCollection(result.ToArray());
        }

        private static PropertyDescriptorCollection ItemProperties(object source)
        {
            var t = source?.GetType();
            var item = t?.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return item != null ? TypeDescriptor.GetProperties(item.GetGenericArguments()[0]) : new PropertyDescriptorCollection(null);
        }
    }
}

namespace DevExpress.Data.PLinq
{
    /// <summary>Raised to ask for the rows to show.</summary>
    public class GetEnumerableEventArgs : EventArgs
    {
        public IEnumerable Source { get; set; }
        public bool AreSourceRowsThreadSafe { get; set; }
        public object Tag { get; set; }
    }

    /// <summary>Asks its GetEnumerable handlers for the rows each time the grid reads them.</summary>
    public class PLinqInstantFeedbackSource : Component, IListSource
    {
        public PLinqInstantFeedbackSource() { }
        public PLinqInstantFeedbackSource(IContainer container) { container?.Add(this); }

        public event EventHandler<GetEnumerableEventArgs> GetEnumerable;
        public event EventHandler<GetEnumerableEventArgs> DismissEnumerable;
        public event EventHandler Changed;
        public string DefaultSorting { get; set; }
        public int DegreeOfParallelism { get; set; }
        public bool ContainsListCollection { get { return false; } }

        public void Refresh() { Changed?.Invoke(this, EventArgs.Empty); }

        public IList GetList()
        {
            var e = new GetEnumerableEventArgs();
            GetEnumerable?.Invoke(this, e);
            var rows = new ArrayList();
            if (e.Source != null)
            {
                var col = e.Source as ICollection;
                if (col != null) { lock (col.SyncRoot) foreach (var r in e.Source) rows.Add(r); }
                else foreach (var r in e.Source) rows.Add(r);
            }
            DismissEnumerable?.Invoke(this, e);
            return rows;
        }
    }
}

namespace DevExpress.Data.Async.Helpers
{
    /// <summary>The read-only copy of a row that an instant-feedback grid hands out; OriginalRow is the source row.</summary>
    public class ReadonlyThreadSafeProxyForObjectFromAnotherThread
    {
        public readonly object OriginalRow;
        public ReadonlyThreadSafeProxyForObjectFromAnotherThread(object originalRow) { OriginalRow = originalRow; }
    }
}

namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator
    {
        public static CriteriaOperator Parse(string criteria, params object[] parameters) { return new OperandValue(criteria); }
        public static string ToString(CriteriaOperator op) { return op?.ToString(); }
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue(object value) { Value = value; }
        public object Value { get; set; }
        public override string ToString() { return Convert.ToString(Value); }
    }
}

namespace DevExpress.Data.Utils { public static class SafeProcess { public static void Start(string fileName) { System.Diagnostics.Process.Start(fileName); } } }
namespace DevExpress.Data.Mask { public class MaskSettings { } }
namespace DevExpress.Data.ExpressionEditor { public class ExpressionEditorContext { } }
