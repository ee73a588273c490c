using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BriviVik.Modules.KChart.Views
{
	partial class KChartGoodsSettingUC
	{
		private class PageLoadFlags
		{
			public void SetAll(bool loaded)
			{
				DataRangePageLoaded = loaded;
				PropertyPageLoaded = loaded;
				TradePageLoaded = loaded;
				DelegatePageLoaded = loaded;
				StylePageLoaded = loaded;
			}
			public bool DataRangePageLoaded { get; set; }
			public bool PropertyPageLoaded { get; set; }
			public bool TradePageLoaded { get; set; }
			public bool DelegatePageLoaded { get; set; }
			public bool StylePageLoaded { get; set; }
		}
	}
}
