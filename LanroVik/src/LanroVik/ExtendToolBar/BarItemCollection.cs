/*
 * Holds a bar's items in a List and keeps each item's Owner and the bar's ReCalcLayout flag in
 * step with additions and removals. When a bar is given, the constructor hooks the bar's
 * Items_CollectionChanged to this collection's event. Add, AddRange and Remove flag relayout and
 * then raise the event, while Clear recurses into child collections and flags relayout without
 * raising it. These methods hide the List methods rather than override them, so calls through a
 * List<BarItemBase> reference skip this bookkeeping.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace LanroVik.ExtendToolBar
{
	/// <summary>
	/// BarItem项的集合，继承List<BarItemBase>.
	/// </summary>
	public class BarItemCollection : List<BarItemBase>
	{
		private bool visible = true;
		private BarBase owner;
		private CollectionChangeEventHandler collectionChanged;

		public event CollectionChangeEventHandler CollectionChanged
		{
			add { this.collectionChanged += value; }
			remove { this.collectionChanged -= value; }
		}

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		public BarItemCollection(BarBase bar)
		{
			owner = bar;
			if (bar != null)
			{
				this.CollectionChanged += owner.Items_CollectionChanged;
			}
		}

		/// <summary>
		/// Needs a non-null owner, because the owner's ReCalcLayout is set directly.
		/// </summary>
		public void Add(BarItemBase item)
		{
			base.Add(item);
			item.Owner = owner;
			owner.ReCalcLayout = true;
			this.OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, item));
		}

		public void AddRange(IEnumerable<BarItemBase> barItems)
		{
			if (barItems == null)
			{
				return;
			}

			foreach (var item in barItems)
			{
				// Owners are assigned before the items are added, so they are already owned when
				// the event fires.
				item.Owner = owner;
			}
			owner.ReCalcLayout = true;
			base.AddRange(barItems);
			OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, barItems));
		}

		public void Remove(BarItemBase item)
		{
			base.Remove(item);
			item.Items.CollectionChanged -= owner.Items_CollectionChanged;
			item.Owner = null;
			owner.ReCalcLayout = true;
			this.OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, item));
		}

		public void Clear()
		{
			foreach (var item in this)
			{
				// Reading item.Items creates a child collection if none exists, and each child
				// level is cleared recursively.
				item.Items.Clear();
				item.Items.CollectionChanged -= owner.Items_CollectionChanged;
				item.Owner = null;
			}
			base.Clear();
			owner.ReCalcLayout = true;
		}

		protected virtual void OnCollectionChanged(CollectionChangeEventArgs e)
		{
			if (this.collectionChanged != null)
			{
				this.collectionChanged(this, e);
			}
		}

		/// <summary>
		/// Clears first, while owner is still set, because Clear dereferences owner.
		/// </summary>
		public void Dispose()
		{
			this.Clear();
			CollectionChanged -= owner.Items_CollectionChanged;
			this.owner = null;
		}
	}
}
