// Stand-in for DevExpress XtraGrid's dotted field names ("CapitalEntity.FutureBalance": a property of a property of the row),
// written from the callers (039 account list columns), no vendor code.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>The property a field name names in a row: a plain name, or a dotted path through nested properties.</summary>
    internal sealed class FieldPath : PropertyDescriptor
    {
        private readonly PropertyDescriptor outer, inner;
        private FieldPath(PropertyDescriptor outer, PropertyDescriptor inner, string name) : base(name, null) { this.outer = outer; this.inner = inner; }

        public static PropertyDescriptor Find(PropertyDescriptorCollection props, string name)
        {
            var pd = props?.Find(name ?? "", false);
            int dot = name == null ? -1 : name.IndexOf('.');
            if (pd != null || dot < 0 || props == null) return pd;
            var outer = props.Find(name.Substring(0, dot), false);
            var inner = outer == null ? null : Find(TypeDescriptor.GetProperties(outer.PropertyType), name.Substring(dot + 1));
            return inner == null ? null : new FieldPath(outer, inner, name);
        }

        public override Type ComponentType { get { return outer.ComponentType; } }
        public override Type PropertyType { get { return inner.PropertyType; } }
        public override bool IsReadOnly { get { return inner.IsReadOnly; } }
        public override object GetValue(object component) { var o = component == null ? null : outer.GetValue(component); return o == null ? null : inner.GetValue(o); }
        public override void SetValue(object component, object value) { var o = outer.GetValue(component); if (o != null) inner.SetValue(o, value); }
        public override bool CanResetValue(object component) { return false; }
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) { return false; }
    }
}
