/*
 * Tracks quote subscription counts per goods against a maximum; adding and removing report success
 * as a bool.
 */
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Interfaces
{
	public interface IGoodsQuoteSubService
	{
		int MaxValue { get; }

		void InitMaxValue();

		bool AddGoodsSubTimes(GoodsKey goods, bool bTry = true);

		bool DelGoodsSubTimes(GoodsKey goods);
	}
}
