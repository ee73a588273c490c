using CyvaNix.Common;

namespace BelriVia.Core.View.Bind
{
    /// <summary>
    /// 隐私政策 / 服务协议：两份文本在官网上，这里给出其地址。
    /// </summary>
    public class TipUC : PromptUC
    {
        public TipUC(bool isPrivate)
        {
            var url = DefineHelper.Instance.UrlInfo.GetUrl(EUrlType.Official) + (isPrivate ? "/privacy.html" : "/service.html");
            AddText((isPrivate ? "隐私政策" : "服务协议") + "全文请见：");
            AddLink(url);
            AddClose();
        }
    }
}
