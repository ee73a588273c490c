/*
 * Turns an arbitrary string into a workspace name by swapping each reserved character for a
 * full-width or similar-looking substitute and then trimming. For example, "a/b.c" becomes
 * "a∕b．c"; null or empty input returns an empty string.
 */
using System;
using System.Text;

namespace BriviVik.Common.Workspaces
{
	public static class WorkspaceNameExtensions
	{
		public static string NormalizeToWorkspaceName(this string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return string.Empty;
			}
			var sb = new StringBuilder(name);
			replaceChars.Value.ForEach(tuple =>
				{
					sb.Replace(tuple.Item1, tuple.Item2);
				});
			return sb.Trim().ToString();
		}

		/// <summary>
		/// Built on first use and shared afterwards. Note that the double quote maps to a right
		/// single quotation mark rather than a full-width quote.
		/// </summary>
		private static readonly Lazy<Tuple<char, char>[]> replaceChars = new Lazy<Tuple<char, char>[]>(() =>
		{
			return new[]
			{
				Tuple.Create('\\', '＼'),
				Tuple.Create('/', '∕'),
				Tuple.Create(':', '：'),
				Tuple.Create('*', '＊'),
				Tuple.Create('?', '？'),
				Tuple.Create('\"', '’'),
				Tuple.Create('<', '＜'),
				Tuple.Create('>', '＞'),
				Tuple.Create('|', '∣'),
				Tuple.Create('.', '．'),
				Tuple.Create('#', '＃'),
				Tuple.Create('@', '＠'),
			};
		});
	}
}
