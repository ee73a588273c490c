/*
 * Bundles a layer index, native code id and kline data info in get-only properties fixed at
 * construction.
 */
using torsafen;

namespace ZenleTec.Modules.Interfaces.KChart
{
	public class KlineDataProgressInfo
	{
		public KlineDataProgressInfo(ulong layerIndex, NativeCodeID codeID, NativeKlineDataInfo nativeKlineDataInfo)
		{
			LayerIndex = layerIndex;
			CodeID = codeID;
			NativeKlineDataInfo = nativeKlineDataInfo;
		}

		public ulong LayerIndex { get; }
		public NativeCodeID CodeID { get; }
		public NativeKlineDataInfo NativeKlineDataInfo { get; }
	}
}
