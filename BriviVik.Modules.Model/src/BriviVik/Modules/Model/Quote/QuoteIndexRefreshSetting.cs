/*
 * Holds the on/off switch, refresh period and enabled quote types for periodic index refreshing.
 */
using System.Collections.Generic;

namespace BriviVik.Modules.Model.Quote
{
	public class QuoteIndexRefreshSetting
	{
		public string Version { get; set; } = "v1.0";

		public bool Enabled { get; set; }

		public double Period { get; set; } = 100000;

		public List<QuotesType> EnabledSectors { get; set; }
	}
}
