/*
 * Plain data shapes for a cloud account service. The request classes turn themselves into JSON
 * with Newtonsoft.Json, and their JsonProperty attributes replace the property names with quoted
 * numeric keys. The response classes have the matching shape for reading a reply: a data string,
 * an error message and an error number. AccessInfo groups a host, a relative URL, request and
 * response text, and a form. CloudRspResult pairs a parsed reply with a form.
 */
using System.IO.Compression;
using System.Windows.Forms;

using torsafen;
using BriviVik.Modules.Entities;
using ICSharpCode.SharpZipLib.Zip;
using System.Drawing.Imaging;

namespace BriviVik.Modules.Smart.ViewModels {
    /// <summary>
    /// Unset string properties are written as JSON null. ProductId and PrdBrokerId default to 0, so
    /// they are written as 0 when never assigned.
    /// </summary>
    internal class OpenAccReq {
        [Newtonsoft.Json.JsonProperty(PropertyName ="5002")] //BrokerId期货公司索引
        public string BrokerId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "2006")] //PhoneNumber手机号码
        public string PhoneNumber { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "5003")] //Password密码
        public string Password { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "2100")] //投顾再销售平台编号 string UID
        public string Uid { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "2017")] //验证码
        public string VerifyCode { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "5020")] //期货席位
        public int Seat { get; set; } //期货席位

        [Newtonsoft.Json.JsonProperty(PropertyName = "2101")] //产品ID
        public int ProductId { get; set; } = 0;

        [Newtonsoft.Json.JsonProperty(PropertyName = "2102")] //产品期货公司ID
        public int PrdBrokerId { get; set; } = 0;

        [Newtonsoft.Json.JsonProperty(PropertyName = "5022")] //用户姓名
        public string InvestorName { get; set; }

        /// <summary>
        /// The output keys come from the JsonProperty attributes, not the C# names, so BrokerId is
        /// written under "5002".
        /// </summary>
        public string toJson() //编码
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }

    internal class AccessInfo {
        public string Host { get; set; }
        public string RelativeUrl { get; set; }
        public string ReqData { get; set; }
        public string RspData { get; set; }
        public System.Windows.Forms.Form form { get; set; }
    }

    /// <summary>
    /// Every field defaults to an empty string, so an unset field serializes as "" rather than
    /// null, unlike OpenAccReq.
    /// </summary>
    internal class SendCaptchaReq {
        [Newtonsoft.Json.JsonProperty(PropertyName = "2006")] //PhoneNumber手机号码
        public string PhoneNumber { get; set; } = string.Empty;

        [Newtonsoft.Json.JsonProperty(PropertyName = "5000")] //Account账户
        public string Account { get; set; } = string.Empty;

        [Newtonsoft.Json.JsonProperty(PropertyName = "5002")] //BrokerId期货公司索引
        public string BrokerId { get; set; } = string.Empty;

        public string toJson() //编码
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
    internal class CloudRspResult {
        public CloudRspData RspData { get; set; }
        public Form UIForm { get; set; }
    }
    /// <summary>
    /// Being a struct, a copy taken from a property or a collection is independent, and changing it
    /// does not change the source.
    /// </summary>
    internal struct SendCaptchaRspData {
        public string biz_no { get; set; }
        public string phone { get; set; }
        public double expireIn { get; set; }
    }

    internal class CloudRspData {
        public string data { get; set; }
        public string error_msg { get; set; }
        public int error_no { get; set; }
    }
    /// <summary>
    /// Same fields as CloudRspData, but the strings start empty, so a reply that omits them leaves
    /// "" instead of null.
    /// </summary>
    internal class PostRspData {
        public string data { get; set; } = string.Empty;
        public string error_msg { get; set; } = string.Empty;
        public int error_no { get; set; }
    }
    /// <summary>
    /// AccountId is read from the JSON key "5000", while status keeps its own name as its key.
    /// </summary>
    internal class RegRspData {
        [Newtonsoft.Json.JsonProperty(PropertyName = "5000")] //UID
        public string AccountId { get; set; }

        public int status { get; set; }
    }

    /// <summary>
    /// 云注册返回的 RegRspData.status；0 为普通成功(服务端编号未见于代码，1 为假定)
    /// </summary>
    internal enum CpsRegRetStaus {
        GiveCloudStratergyNeedBuy = 1
    }
}
