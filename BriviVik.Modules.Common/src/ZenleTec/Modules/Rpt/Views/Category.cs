/*
 * Names one category and holds the codes that belong to it.
 */
namespace ZenleTec.Modules.Rpt.Views
{
    using System.Collections.Generic;

    public class Category
	{
		public string Name { get; set; }
		/// <summary>
		/// 这一类代码分类
		/// </summary>
		/// <remarks>是自己的代码</remarks>
		public IEnumerable<Code> Codes { get; set; }
	}
}
