using System;
using Newtonsoft.Json;

namespace ZenleTec.Modules.Trade.Services
{
    /// <summary>
    /// 对象与json串互转（算法交易模板、算法中心参数传给交易引擎时使用）
    /// </summary>
    public static class ObjectToJsonStringHelper
    {
        public static string ObjectToString(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static object JsonToObject(string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type);
        }
    }
}
