/*
 * Holds commentary lines for one layer and bar.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Interfaces.KChart
{
	public class CStrategyCommentary
	{
		public CStrategyCommentary(ulong layerindex, long barindex)
		{
			// In an unchecked context, a ulong above long.MaxValue turns negative after this cast.
			LayerIndex = (long)layerindex;
			DealTime = barindex;
			CommentaryList = new List<string>();
		}

		public long LayerIndex { get; set; }
		public long DealTime { get; set; }

		public List<string> CommentaryList { get; set; }
	}
}
