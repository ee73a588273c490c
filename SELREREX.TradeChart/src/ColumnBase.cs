/*
 * Gives ITBColumn a default body for every member: each read, write, append, Rearrange, Remove and
 * SetDefault throws NotImplementedException until a subclass overrides it, so a column supports
 * only what its own type implements. NumbericColumn, for example, overrides no ExtensionMarkData
 * or DateTime member, so those calls on it throw.
 */
using System;
using System.Collections.Generic;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart {
  public abstract class ColumnBase : ITBColumn {
    /// <summary>
    /// A plain auto-property here; subclasses replace it with one backed by their list.
    /// </summary>
    public virtual int Capacity { get; set; }//redundant, for inherit
    /// <summary>
    /// Get-only auto-property, so it reads 0 unless overridden.
    /// </summary>
    public virtual int Count { get; }
    /// <summary>
    /// Subclasses set this in their constructors, and CTable reads it to skip Key and NULL columns
    /// when testing for empty rows.
    /// </summary>
    public virtual EColumnDataType DataType { get; protected set; }

    /// <summary>
    /// In the subclasses, count is a target length: cells are added until Count reaches it.
    /// </summary>
    public virtual void AppendDefault(int count) { throw new NotImplementedException(); }

    public virtual void AppendObject(object val) { throw new NotImplementedException(); }

    public virtual void AppendObject(double val) { throw new NotImplementedException(); }

    public virtual void AppendObject(int val) { throw new NotImplementedException(); }

    public virtual void AppendObject(long val) { throw new NotImplementedException(); }

    public virtual void AppendObject(DateTime val) { throw new NotImplementedException(); }

    public virtual void AppendObject(ExtensionMarkData val) { throw new NotImplementedException(); }

    public virtual void AppendTableDataRow(TableDataRow val) { throw new NotImplementedException(); }

    public virtual bool IsDefault(int index) { throw new NotImplementedException(); }

    public virtual double ReadDateTime(int index) { throw new NotImplementedException(); }

    public virtual double ReadDouble(int index) { throw new NotImplementedException(); }

    public virtual ExtensionMarkData ReadExtension(int index) { throw new NotImplementedException(); }

    public virtual int ReadInt32(int index) { throw new NotImplementedException(); }

    public virtual long ReadLong(int index) { throw new NotImplementedException(); }

    public virtual object ReadObject(int index) { throw new NotImplementedException(); }

    public virtual TableDataRow ReadTableDataRow(int index) { throw new NotImplementedException(); }

    /// <summary>
    /// Implementations build a new list holding the cells at the given indexes in list order, which
    /// is how CTable sorts and compacts rows.
    /// </summary>
    public virtual void Rearrange(List<int> indexList) { throw new NotImplementedException(); }

    public virtual void Remove(int rowIndex) { throw new NotImplementedException(); }

    public virtual void SetDefault() { throw new NotImplementedException(); }

    public virtual void SetObject(int index, object val) { throw new NotImplementedException(); }

    public virtual void SetObject(int index, double val) { throw new NotImplementedException(); }

    public virtual void SetObject(int index, int val) { throw new NotImplementedException(); }

    public virtual void SetObject(int index, long val) { throw new NotImplementedException(); }

    public virtual void SetObject(int index, DateTime val) { throw new NotImplementedException(); }

    public virtual void SetObject(int index, ExtensionMarkData val) { throw new NotImplementedException(); }

    public virtual void SetTableDataRow(int index, TableDataRow val) { throw new NotImplementedException(); }
  }
}
