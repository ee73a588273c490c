/*
 * Keeps a per-instance map from URL type to address, seeded with defaults; SetUrl stores addresses
 * after GetNetUrl trims their trailing slashes, and GetUrl reads them back.
 */
using System.Collections.Generic;

namespace CyvaNix.Common
{
    public class UrlInfo
    {
        Dictionary<EUrlType, string> m_dtUrls = new Dictionary<EUrlType, string> {
            {EUrlType.Official, "http://www.vendor.example"},
            {EUrlType.Shop, "http://shop.vendor.example"},
            {EUrlType.Dist, "http://dist.vendor.example"},
            {EUrlType.tb18, "http://www.forum.example"},
            {EUrlType.WechatCb, "https://wechatcb.vendor.example"},
            {EUrlType.JumpApp, "http://www.vendor.example/api/website/jumper/redirect/mb_app"},
            {EUrlType.JumpShop, "http://www.vendor.example/api/website/jumper/redirect/shop2buy"},
            {EUrlType.JumpResetPwd, "http://www.vendor.example/api/website/jumper/redirect/reset_sim_pwd"}
        };
        public string ShopUrl { get { return GetUrl(EUrlType.Shop); } }
        
        public void SetUrl(EUrlType urlType, string url) {
            url = GetNetUrl(url);
            // A null, empty or slash-only input leaves the existing entry unchanged.
            if (string.IsNullOrEmpty(url)) return;
            m_dtUrls[urlType] = url;
        }
        public string GetUrl(EUrlType urlType = EUrlType.Official) {
            string url;
            // Types missing from the map resolve to the Official address.
            if (m_dtUrls.TryGetValue(urlType, out url)) return url;
            return m_dtUrls[EUrlType.Official];
        }
        public static string GetNetUrl(string url) {
            if (string.IsNullOrEmpty(url)) return string.Empty;
            int len = getSubLength();
            if (len <= 0) return string.Empty;
            // The input has no trailing slash, so it is returned unchanged.
            if (len == url.Length) return url;
            return url.Substring(0, len);

            // Returns the length through the last non-slash character: for "abc//" it skips
            // indexes 4 and 3 and returns 3, giving "abc". An all-slash string returns 0.
            int getSubLength() {
                for (var i = url.Length - 1; i >= 0; --i) {
                    if (url[i] != '/') return i + 1;
                }
                return 0;
            }
        }
    }
}
