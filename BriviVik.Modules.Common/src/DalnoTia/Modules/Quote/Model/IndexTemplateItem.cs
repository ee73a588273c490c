/*
 * Describes a quote-index template holding one QuotesIndexSettingCluster. Each constructor assigns
 * a fresh Guid, and the copy constructor also takes the given name and builds Setting through
 * CreateCopyBaseOn with the supplied resolver. A shared Null instance with Guid.Empty lets the
 * static helpers treat a null reference as that instance.
 */
using System;
using BriviVik.Base;
using BriviVik.Modules.Model.Quote;
using BriviVik.Modules.Model.Templates;

namespace DalnoTia.Modules.Quote.Model
{
	public class IndexTemplateItem: TemplateBase
	{
		public override string Type { get; set; } = nameof(IndexTemplateItem);

		public QuotesIndexSettingCluster Setting { get; set; }

		public IndexTemplateItem()
		{
			Id = Guid.NewGuid();
			Setting = new QuotesIndexSettingCluster();
		}

		// 副本构造函数
		public IndexTemplateItem(IndexTemplateItem source, string name, NameResolverBase groupNameResolver)
		{
			if(source == null) throw new ArgumentNullException(nameof(source));
			if(string.IsNullOrWhiteSpace(name)) throw new ArgumentException("name must not be empty", nameof(name));

			Id = Guid.NewGuid();
			Name = name;
			Setting = QuotesIndexSettingCluster.CreateCopyBaseOn(source.Setting, groupNameResolver);
		}
		/// <summary>
		///     Null Object Pattern实现
		/// </summary>
		private const string NullName = "(无)";
		private static readonly Guid NullId = Guid.Empty;
		/// <summary>
		/// The default constructor runs first and allocates a Setting, then the initializer
		/// replaces its fresh Guid with Guid.Empty.
		/// </summary>
		public static readonly IndexTemplateItem Null = new IndexTemplateItem { Id = Guid.Empty, Name = NullName };

		public static string TryGetNameOrNull(IndexTemplateItem item)
		{
			return (item ?? Null).Name;
		}
		public static Guid TryGetIdOrNull(IndexTemplateItem item)
		{
			return (item ?? Null).Id;
		}

		public static bool IsNull(IndexTemplateItem item)
		{
			// Only the reference is checked, so a different instance whose Id is Guid.Empty does
			// not count as Null.
			return item == null || ReferenceEquals(item, Null);
		}
		public static bool IsSameId(IndexTemplateItem item1, IndexTemplateItem item2)
		{
			item1 = item1 ?? Null;
			item2 = item2 ?? Null;
			return item1.Id == item2.Id;
		}
	}
}
