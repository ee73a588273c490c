/*
 * Names a source and holds its categories of codes. IsEmpty compares by name, so any Source built
 * with the EmptyName string counts as empty, not just those made by CreateEmpty.
 */
namespace ZenleTec.Modules.Rpt.Views
{
    using System.Collections.Generic;

    public class Source
	{
		/// <summary>
		/// 指定空的来源名称，当来源下匹配的代码为空时使用
		/// </summary>
		public const string EmptyName = "(无)";
		public static Source CreateEmpty()
		{
			return new Source(EmptyName);
		}
		public static bool IsEmpty(string name)
		{
			return name == EmptyName;
		}
		public Source(string name)
		{
			this.Name = name;
		}
		/// <summary>
		/// 来源分类下名称
		/// </summary>
		public string Name { get; }
		/// <summary>
		/// 子代码分类
		/// </summary>
		public IEnumerable<Category> Categories { get; set; }
	}
}
