/*
 * Describes a system template as a list of column definitions plus a list of index-setting groups.
 * The copy constructor gives the copy a new Id and the given name. It copies each column through
 * the TemplateColumnItem copy constructor and each group through CreateFullCopy, and turns a null
 * source list into an empty one. As with the index template, a shared Null instance with
 * Guid.Empty backs the static helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Model.Quote;
using BriviVik.Modules.Model.Templates;

namespace DalnoTia.Modules.Quote.Model
{
	public class SystemTemplateItem: TemplateBase
	{
		public override string Type { get; set; } = nameof(SystemTemplateItem);
		/// <summary>
		///     序列化(后的属性名应该是Columns)必须保留List&lt;T&gt;类型特征(不能使用其它更抽象的类型如ICollection&lt;T&gt;),
		///     避免真正序列化出来的是只有接口成员的XML(&lt;ArrayOfTemplateColumnItem&gt;).
		/// </summary>
		public List<TemplateColumnItem> Columns { get; set; }
		/// <summary>
		///     序列化(后的属性名应该是Groups)必须保留List&lt;T&gt;类型特征(不能使用其它更抽象的类型如ICollection&lt;T&gt;),
		///     避免真正序列化出来的是只有接口成员的XML(&lt;ArrayOfQuotesIndexSettingGroup&gt;).
		/// </summary>
		public List<QuotesIndexSettingGroup> Groups { get; set; }

		public SystemTemplateItem()
		{
			Id = Guid.NewGuid();
			Columns = new List<TemplateColumnItem>();
			Groups = new List<QuotesIndexSettingGroup>();
		}
		
		// 副本构造函数
		public SystemTemplateItem(SystemTemplateItem source, string name)
		{
			if(source == null) throw new ArgumentNullException(nameof(source));
			if(string.IsNullOrWhiteSpace(name)) throw new ArgumentException("name must not be empty", nameof(name));

			Id = Guid.NewGuid();
			Name = name;
			// The copy's columns are new objects, so editing them leaves the source's items alone.
			// Type keeps its initializer value rather than the source's.
			Columns = source.Columns?.Select(x => new TemplateColumnItem(x))
				                 .ToList() ??
			          new List<TemplateColumnItem>();
			Groups = source.Groups?
				               .Select(x => QuotesIndexSettingGroup.CreateFullCopy(x))
				               .ToList() ??
			         new List<QuotesIndexSettingGroup>();
		}


		/// <summary>
		///     Null Object Pattern实现
		/// </summary>
		private const string NullName = "(无)";
		/// <summary>
		/// Unlike a default instance, Null has null Columns and Groups, replacing the empty lists
		/// its constructor allocated, so code reading them must check for null.
		/// </summary>
		public static readonly SystemTemplateItem Null = new SystemTemplateItem { Id = Guid.Empty, Name = NullName, Groups=null, Columns=null };

		public static string TryGetNameOrNull(SystemTemplateItem item)
		{
			return (item ?? Null).Name;
		}
		public static Guid TryGetIdOrNull(SystemTemplateItem item)
		{
			return (item ?? Null).Id;
		}

		public static bool IsNull(SystemTemplateItem item)
		{
			return item == null || ReferenceEquals(item, Null);
		}
		public static bool IsSameId(SystemTemplateItem item1, SystemTemplateItem item2)
		{
			item1 = item1 ?? Null;
			item2 = item2 ?? Null;
			return item1.Id == item2.Id;
		}
	}
}
