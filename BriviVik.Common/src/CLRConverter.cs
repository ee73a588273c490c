/*
 * Turns a native algorithm-trade record into a goods algorithm-trade setting by deserializing its
 * algoParams JSON into a template setting and wrapping that in a template object.
 */
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.Trade;
using ZenleTec.Services.Trade;
using torsafen;
using tagAlgorithmTradeTemplateSetting = ZenleTec.Modules.Entities.Trade.CTBAlgorithmTrade.tagAlgorithmTradeTemplateSetting;

namespace BriviVik.Common
{
    public static class CLRConverter
    {
        public static GoodsAlgorithmTradeSetting ConvertToNativeAutoTradeAlgoSettingInfo(NativeAutoTradeAlgoSettingInfo info)
        {
            // Null input or empty parameters yield a bare setting whose HaveInited is not set to
            // true.
            if (info == null || string.IsNullOrEmpty(info.algoParams))
            {
                return new GoodsAlgorithmTradeSetting();
            }

            var tempTemplate = new CAlgorithmTradeTemplate((tagAlgorithmTradeTemplateSetting)CyvaNix.Common.JsonHelper.DeserializeObject(info.algoParams, typeof(tagAlgorithmTradeTemplateSetting)));
            // Assigned after construction, so startFlag decides bCanAlgoTrade over any value the
            // constructor gave it.
            tempTemplate.bCanAlgoTrade = info.startFlag;

            return new GoodsAlgorithmTradeSetting() { Template = tempTemplate, HaveInited = true };

        }
    }
}
