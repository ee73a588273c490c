/*
 * Holds the sources under which codes are grouped into categories.
 */
namespace ZenleTec.Modules.Rpt.Views
{
    using System.Collections.Generic;

    public class AccountInfo
	{
		public IEnumerable<Source> Sources { get; set; }
	}
}
