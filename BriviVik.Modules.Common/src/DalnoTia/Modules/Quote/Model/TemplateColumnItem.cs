/*
 * Describes one grid column of a quote template, identified by its FieldName. Items come from the
 * full constructor, the copy constructor or factories that store the field name in the form a
 * ColumnFieldType converts it to. Two shared comparers define identity (field name) and content
 * (field name, caption, visibility). CopyContent moves exactly the content fields between two
 * items of the same identity.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using BriviVik.Modules.Common.Model;

namespace DalnoTia.Modules.Quote.Model
{
	// 目前已知的模板中涉及到的栏位定义信息如下:
	//	自定义模板中的栏位定义
	//		分组定义
	//			分组的列定义
	//		见本结构
	// 我们可以同时使用TemplateColumnItem统一表述这些不同结构中的同构东西，若这样的话
	// 目前的自定义模板的栏位定义中只能用到它的父类成员，而其它结构则会只用到它新定义的
	// 成员
	public class TemplateColumnItem: ColumnItemBase
	{
		/// <summary>
		/// Derived from FieldName and marked XmlIgnore, so it is never serialized on its own and
		/// changes whenever FieldName does.
		/// </summary>
		[XmlIgnore] public string Id
		{
			get
			{
				return FieldName;
			}
		}

		public TemplateColumnItem() { }

		public TemplateColumnItem(string caption, string fieldName, ColumnSource columnSource, 
			int visibleIndex, EHeaderHorzAlignment hAlignment, EFixedStyle fixedStyle,
			bool visible, int maxWidth, int width, bool allowBestFit, bool allowFilter, SortOrder sortOrder)
				:base(caption, fieldName, columnSource, visibleIndex, hAlignment, fixedStyle, visible, maxWidth, width, allowBestFit, allowFilter, sortOrder)
			{
				
			}

		/// <summary>
		/// Copies twelve properties one by one. The strings are immutable, so the copy can be
		/// edited without affecting the source.
		/// </summary>
		public TemplateColumnItem(TemplateColumnItem source)
		{
			if(source == null) throw new System.ArgumentNullException("source");

			Source = source.Source;
			Caption = source.Caption;
			FieldName = source.FieldName;
			VisibleIndex = source.VisibleIndex;
			HeaderHAlign = source.HeaderHAlign;
			FixedStyle = source.FixedStyle;
			IsVisible = source.IsVisible;
			MaxWidth = source.MaxWidth;
			Width = source.Width;
			AllowBestFit = source.AllowBestFit;
			AllowFilter = source.AllowFilter;
			SortOrder = source.SortOrder;
		}

		internal ColumnFieldType GetColumnType()
		{
			return ColumnFieldType.Parse(FieldName);
		}

		public bool IsIndex
		{
			get
			{
				return FileNameExtensions.IsFieldNameAttachedToIndex(FieldName);
			}
		}

		/// <summary>
		/// 判断2个 TemplateColumItem实例在 Id上相等
		/// 因为 Equals方法的名称在语义上应该使用 Content这一点来判断相等,
		/// 所以故意取了另一个名称(用与区分),它其实等价于 IdEquals
		/// </summary>
		public static readonly IEqualityComparer<TemplateColumnItem> IdComparer = new IdEqualityComparer();
		/// <summary>
		/// 判断2个 TemplateColumItem实例在 Content上相等
		/// </summary>
		public static readonly IEqualityComparer<TemplateColumnItem> ContentComparer = new ContentEqualityComparer();

		private class IdEqualityComparer: IEqualityComparer<TemplateColumnItem>
		{
			public bool Equals(TemplateColumnItem x, TemplateColumnItem y)
			{
				// Both comparers throw on a null item, unlike the default comparers, so any
				// collection used with them (Distinct, Contains, dictionary keys) must hold no
				// nulls.
				if(x == null) throw new System.ArgumentNullException("x");
				if(y == null) throw new System.ArgumentNullException("y");

				// Ordinal string equality, so "Price" and "price" are different columns. FieldName
				// must also be non-null for GetHashCode, which hashes it directly.
				return x.Id == y.Id;
			}
			public int GetHashCode(TemplateColumnItem obj)
			{
				if(obj == null)  throw new System.ArgumentNullException("obj");

				return obj.Id.GetHashCode();
			}
        }

		private class ContentEqualityComparer: IEqualityComparer<TemplateColumnItem>
		{
			public bool Equals(TemplateColumnItem x, TemplateColumnItem y)
			{
				if(x == null) throw new System.ArgumentNullException("x");
				if(y == null) throw new System.ArgumentNullException("y");

				// Only Id, Caption and IsVisible count, so items that differ just in width, order
				// or alignment are content-equal.
				return x.Id == y.Id
					   && x.Caption == y.Caption
					   && x.IsVisible == y.IsVisible
					   ;
			}
			public int GetHashCode(TemplateColumnItem obj)
			{
				if(obj == null) throw new System.ArgumentNullException("obj");

				// Hashes the same three fields in the same order as Equals, multiplying the
				// running value before adding each, so content-equal items hash alike.
				var hashCode = -598873093;
				hashCode = hashCode * -1521134295 + obj.Id.GetHashCode();
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(obj.Caption);
                hashCode = hashCode * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(obj.IsVisible);
				return hashCode;
			}
        }

		#region "预定义的栏位项, 可用这里定义的字段结合普通栏位定义的字段来描述一套行情视图"
		    public static TemplateColumnItem CreateCommonPredefinedItem(
				string caption,
				string fieldName,
				EHeaderHorzAlignment hAlignment = EHeaderHorzAlignment.Default,
				EFixedStyle fixedStyle = EFixedStyle.None,
				bool visible = true,
				int maxWidth = 0,
				int width = 75,
				bool allowBestFit = true,
				bool allowFilter = false,
				SortOrder sortOrder = SortOrder.None
			)
			{
				// Fixes the field type to Common and the source to None, and passes everything
				// else through with the same defaults.
				return CreatePredefinedItem(
						ColumnFieldType.Common,
						caption,
						fieldName,
						hAlignment, fixedStyle,
						visible, maxWidth, width,
						allowBestFit, allowFilter, sortOrder,
						ColumnSource.None
					);
			}

			public static TemplateColumnItem CreatePredefinedItem(
					ColumnFieldType fieldType,
					string caption,
					string fieldName,
				    EHeaderHorzAlignment hAlignment = EHeaderHorzAlignment.Default,
				    EFixedStyle fixedStyle = EFixedStyle.None,
				    bool visible = true,
				    int maxWidth = 0,
				    int width = 75,
				    bool allowBestFit = true,
				    bool allowFilter = false,
				    SortOrder sortOrder = SortOrder.None,
					ColumnSource columnSource = ColumnSource.None
				)
			{
				if(fieldType == null) throw new System.ArgumentNullException(nameof(fieldType));

				// The name is stored in the form fieldType.Convert returns, with visibleIndex -1.
				// The initializer then sets Source to fieldType.Source after the constructor has
				// run, so that is the value Source holds on return, whatever columnSource was.
				return new TemplateColumnItem(
						caption,
						fieldType.Convert(fieldName),
						columnSource,
						-1,
						hAlignment,
						fixedStyle,
						visible,
						maxWidth,
						width,
						allowBestFit,
						allowFilter,
						sortOrder
					){Source=fieldType.Source};
			}
		#endregion

		public void CopyContent(TemplateColumnItem from)
		{
			if(from == null) throw new System.ArgumentNullException(nameof(from));
			// Requiring equal Ids stops CopyContent from turning one column into another. Only
			// Caption and IsVisible move, so afterwards the fields ContentComparer checks match.
			if(from.Id != Id)  throw new System.NotSupportedException("CopyContent的两个对象Id(`"+Id+"`和`"+from.Id+"`)必须相同");

			Caption = from.Caption;
			IsVisible = from.IsVisible;
		}
	}
}
