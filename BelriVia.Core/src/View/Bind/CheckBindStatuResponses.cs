/*
 * Plain data shapes for the JSON sent and received over the native social-invoke calls. One is a
 * bind-status query holding a source number and a social id; the others are replies. The lowercase
 * property names are the JSON keys that serialization writes and deserialization matches, so
 * renaming a property changes the wire format. Each reply type can carry an error object beside
 * its payload, so callers test error before reading data.
 */
using System.Collections.Generic;

namespace BelriVia.Core.View.Bind
{
    public class CheckBindStatuReq
    {
        public CheckBindStatuReq() { }

        /// <summary>
        /// Maps type to source and unionId to social; checkNewWechart builds it from a scanned QR
        /// result's source and unionid.
        /// </summary>
        public CheckBindStatuReq(int type, string unionId)
        {
            source = type;
            social = unionId;
        }


        public int source { get; set; }
        public string social { get; set; }
    }

    public class CheckBindStatuResponseBindData
    {
        public string social { get; set; }
        public int source { get; set; }
        public long bind_time { get; set; }
    }
    public class CheckBindStatuResponseData
    {
        public List<CheckBindStatuResponseBindData> binds { get; set; }
        public string user { get; set; }
    }
    public class CheckBindStatuResponse
    {
        public int code { get; set; }
        /// <summary>
        /// The payload can arrive under data or under result; the binding check reads only
        /// data.user, which names an account that already owns the queried social id.
        /// </summary>
        public CheckBindStatuResponseData data { get; set; }
        public CheckBindStatuResponseData result { get; set; }
        public string message { get; set; }

        public BriviVik.Modules.Entities.Bind.BindErrorResData error { get; set; }
    }

    public class WechatSubScribeResponse
    {
        public WechatSubScribeData result { get; set; }
        public BriviVik.Modules.Entities.Bind.BindErrorResData error { get; set; }
        
    }
    public class WechatSubScribeData
    {
        public int subscribe { get; set; }
    }
    public class SocialCacheUserResponse
    {
        public SocialCacheUserResponseData data { get; set; }

        public int result { get; set; }
        public string message { get; set; }

        public BriviVik.Modules.Entities.Bind.BindErrorResData error { get; set; }
        
    }

    public class SocialCacheUserResponseData
    {
        public string user { get; set; }
        public string openid { get; set; }
        public int source { get; set; }
        public string social { get; set; }
        public string access_token { get; set; }
        public string headimgurl { get; set; }
        public string nickname { get; set; }
    }
}
